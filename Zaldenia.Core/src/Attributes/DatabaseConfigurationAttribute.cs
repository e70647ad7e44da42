using System;

namespace Zaldenia.Core.Attributes
{
    /// <summary>
    /// Names the app's database file; placed on any class of the core assembly.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class DatabaseConfigurationAttribute : Attribute
    {
        public DatabaseConfigurationAttribute(string databaseName, bool storeDateTimeAsTicks)
        {
            DatabaseName = databaseName;
            StoreDateTimeAsTicks = storeDateTimeAsTicks;
        }

        public string DatabaseName { get; }

        /// <summary>
        /// When false, dates are stored as ISO 8601 text.
        /// </summary>
        public bool StoreDateTimeAsTicks { get; }
    }
}
