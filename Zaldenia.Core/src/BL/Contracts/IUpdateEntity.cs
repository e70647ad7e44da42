using System;

namespace Zaldenia.Core.BL.Contracts
{
    /// <summary>
    /// The server's last change date of a Cms table.
    /// </summary>
    public interface IUpdateEntity : IEntity
    {
        string Table { get; }
        DateTime EditDate { get; }
    }
}
