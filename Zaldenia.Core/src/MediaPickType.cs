using System;

namespace Zaldenia.Core
{
    /// <summary>
    /// Sources a picked image may come from; Gallery is the Library.
    /// </summary>
    [Flags]
    public enum MediaPickType
    {
        Camera = 1,
        Library = 2,
        Gallery = Library
    }
}
