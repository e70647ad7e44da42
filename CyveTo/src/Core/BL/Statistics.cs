namespace CyveTo.Core.BL
{
    /// <summary>
    /// Reply of the public statistics call; the app reads none of its fields.
    /// </summary>
    public class Statistics
    {
    }

    /// <summary>
    /// Item of condition/all; the app reads none of its fields.
    /// </summary>
    public class Condition
    {
    }
}
