/*
 * Deserialized shape of a CMS list reply: error code, message and rows.
 */
using System.Collections.Generic;

namespace Zaldenia.Core.SAL.BL
{
    public class CmsListResponse<T>
    {
        public string Errorcode { get; set; }
        public string Message { get; set; }
        public List<T> List { get; set; }
    }
}
