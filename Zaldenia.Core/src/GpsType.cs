namespace Zaldenia.Core
{
    /// <summary>
    /// What GpsController delivers to its view model.
    /// </summary>
    public enum GpsType
    {
        Location
    }
}
