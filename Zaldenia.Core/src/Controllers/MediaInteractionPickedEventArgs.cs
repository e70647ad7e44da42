using System;
using Zaldenia.Core.BL;

namespace Zaldenia.Core.Controllers
{
    /// <summary>
    /// A picked image; Location is where it was taken when the image records it, else null.
    /// </summary>
    public class MediaInteractionPickedEventArgs : EventArgs
    {
        public byte[] Bytes { get; set; }
        public Location Location { get; set; }
    }
}
