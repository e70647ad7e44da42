/*
 * Class-level attribute holding the CMS settings that are read at load time: the base server URL,
 * switches for table syncing and authentication, the database module type, table-name mappings,
 * and optional logging and request-signing hooks.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Zaldenia.Core.Attributes
{
    [AttributeUsage(AttributeTargets.Class)]
    public class CmsConfigurationAttribute : Attribute
    {
        public string CmsUrl {get;set;}

        public virtual string AuthenticateUrl
        {
            get
            {
                // Appends straight onto CmsUrl, so CmsUrl needs a trailing slash.
                return CmsUrl + "GetToken/";
            }
        }
        public bool DropTableOnUpdate { get; set; } = true;
        public bool ResetData { get; set; }
        public bool DisableAuthentication { get; set; }
        public Type DatabaseType { get; set; }
        public Dictionary<string, string> ApiTables { get; protected internal set; } = new Dictionary<string, string>();
        public Action<string> LogOutput { get; protected set; }
        public Func<string, Task<string>> SignRequestOverride { get; protected set; }
    }
}
