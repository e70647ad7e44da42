using System;

namespace Zaldenia.Core.Controllers
{
    /// <summary>
    /// A permission request; the platform calls Callback with the granted permissions, None when
    /// declined, and sets OnReRequestPermission to let the user grant them in the settings.
    /// </summary>
    public class RequestPermissionEventArgs : InteractionRequestEventArgs
    {
        public RequestPermissionEventArgs() : base(InteractionType.Permission) { }

        public PermissionType PermissionTypes { get; set; }
        public LocationType LocationType { get; set; }
        public Action<PermissionType> Callback { get; set; }
        public Action OnReRequestPermission { get; set; }
    }
}
