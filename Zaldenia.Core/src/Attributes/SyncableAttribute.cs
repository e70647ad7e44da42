/*
 * Marks a class as a table to sync from the CMS, optionally under a different server table name
 * and with date-based incremental updates instead of full reloads.
 */
using System;

namespace Zaldenia.Core.Attributes
{
    [AttributeUsage(AttributeTargets.Class)]
    public class SyncableAttribute : Attribute
    {
        /// <summary>
        /// An empty or whitespace name makes the lowercased class name apply instead.
        /// </summary>
        public SyncableAttribute(String TableName = "", bool UpdateByDate = false)
        {
            _TableName = TableName;
            _UpdateByDate = UpdateByDate;
        }

        private String _TableName;

        public String TableName
        {
            get
            {
                return _TableName;
            }
        }

        private bool _UpdateByDate;
        public bool UpdateByDate
        {
            get
            {
                return _UpdateByDate;
            }
        }
    }
}
