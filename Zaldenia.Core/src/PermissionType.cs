using System;

namespace Zaldenia.Core
{
    /// <summary>
    /// Permissions a view model can ask the platform for; Storage is read and write together.
    /// </summary>
    [Flags]
    public enum PermissionType
    {
        None = 0,
        Camera = 1,
        ReadStorage = 2,
        WriteStorage = 4,
        Storage = ReadStorage | WriteStorage,
        Location = 8,
        WriteContacts = 16,
        WriteSettings = 32,
        Photos = 64
    }
}
