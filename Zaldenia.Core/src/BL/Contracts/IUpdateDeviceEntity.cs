using System;

namespace Zaldenia.Core.BL.Contracts
{
    /// <summary>
    /// The change date of a Cms table that the device last took.
    /// </summary>
    public interface IUpdateDeviceEntity : IEntity
    {
        string Table { get; set; }
        DateTime EditDate { get; set; }
    }
}
