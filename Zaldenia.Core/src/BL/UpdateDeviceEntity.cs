/*
 * Per-table row of the change date the device last took, keyed by table name.
 */
using System;
using SQLite;
using Zaldenia.Core.BL.Contracts;

namespace Zaldenia.Core.BL
{
    public class UpdateDeviceEntity : IUpdateDeviceEntity
    {
        /// <summary>
        /// The table name is the key, so each table has one row.
        /// </summary>
        [PrimaryKey]
        public string Table { get; set; }
        public DateTime EditDate { get; set; }
    }
}
