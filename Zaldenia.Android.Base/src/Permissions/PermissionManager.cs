using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content.PM;
using Android.Support.V4.App;
using Android.Support.V4.Content;
using Zaldenia.Android.Base.Util.Logging;

namespace Zaldenia.Android.Base.Permissions
{
    /// <summary>
    /// Checks and requests runtime permissions for one activity and reports the outcome through
    /// OnPermissionChanged.
    /// </summary>
    public class PermissionManager
    {
        private const int RequestCode = 9100;

        private readonly Activity _activity;
        private List<string> _requested = new List<string>();

        public event EventHandler<PermissionArgs> OnPermissionChanged;

        public PermissionManager(Activity activity)
        {
            _activity = activity;
        }

        public PermissionStatus CheckPermission(string permission)
        {
            return ContextCompat.CheckSelfPermission(_activity, permission) == Permission.Granted ? PermissionStatus.Granted : PermissionStatus.Declined;
        }

        /// <summary>
        /// Asks the user for the permissions not granted yet; when all are granted already, the
        /// result is raised at once.
        /// </summary>
        public void CheckPermissions(List<string> permissions)
        {
            _requested = permissions.ToList();
            var missing = _requested.Where(p => CheckPermission(p) != PermissionStatus.Granted).ToArray();

            if (missing.Length == 0)
            {
                OnPermissionChanged?.Invoke(this, new PermissionArgs(_requested, PermissionStatus.Granted));
                return;
            }

            Logger.Log(nameof(PermissionManager), "Requesting " + string.Join(", ", missing));
            ActivityCompat.RequestPermissions(_activity, missing, RequestCode);
        }

        /// <summary>
        /// Reports Granted with every requested permission that is now granted (also the ones
        /// granted before), or Declined when none is.
        /// </summary>
        public void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
            if (requestCode != RequestCode)
            {
                return;
            }

            var granted = permissions.Where((p, i) => i < grantResults.Length && grantResults[i] == Permission.Granted)
                .Union(_requested.Where(p => CheckPermission(p) == PermissionStatus.Granted))
                .ToList();

            OnPermissionChanged?.Invoke(this, new PermissionArgs(granted, granted.Count > 0 ? PermissionStatus.Granted : PermissionStatus.Declined));
        }

        public class PermissionArgs : EventArgs
        {
            public IList<string> Permissions { get; }
            public PermissionStatus Status { get; }

            public PermissionArgs(IList<string> permissions, PermissionStatus status)
            {
                Permissions = permissions;
                Status = status;
            }
        }

        public enum PermissionStatus
        {
            Granted,
            Declined
        }
    }
}
