/*
 * Immutable pair of a parent entity and a success flag, both fixed at construction.
 */
using CyveTo.Core.BL.Contracts;

namespace CyveTo.Core.BL.Helpers
{
    public class FetchPictureHelper<T> where T : Entity
    {
        public T Parent { get; }
        public bool Success { get; }

        public FetchPictureHelper(T parent, bool success)
        {
            Parent = parent;
            Success = success;
        }
    }
}
