using CyveTo.Core.BL.Contracts;

namespace CyveTo.Core.BL
{
    /// <summary>
    /// A stored image; its Id names the picture calls and the cached files.
    /// </summary>
    public class Picture : ApiEntity
    {
    }
}
