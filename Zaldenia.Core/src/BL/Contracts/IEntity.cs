namespace Zaldenia.Core.BL.Contracts
{
    /// <summary>
    /// A class stored as a database table.
    /// </summary>
    public interface IEntity
    {
    }
}
