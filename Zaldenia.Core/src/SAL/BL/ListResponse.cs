using System.Collections.Generic;

namespace Zaldenia.Core.SAL.BL
{
    /// <summary>
    /// A list as the framework's services and embedded data files send it.
    /// </summary>
    public class ListResponse<T>
    {
        public List<T> List { get; set; }
    }
}
