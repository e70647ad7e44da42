using System;

namespace CyveTo.Core.Controllers
{
    /// <summary>
    /// Raised when secure storage holds no encryption key for an item.
    /// </summary>
    public class NoIdentityKeyException : Exception
    {
        public NoIdentityKeyException(string message)
            : base(message)
        {
        }
    }
}
