using System;

using Android.App;
using Android.Content.PM;
using Android.Support.V4.App;
using Android.Support.V4.Content;

namespace SolleZa.Droid.Managers
{
    /// <summary>
    /// Asks for runtime permissions for one activity and reports the answer to a callback. The
    /// activity hands its OnRequestPermissionsResult on to this class.
    /// </summary>
    public class PermissionManager
    {
        /// <summary>
        /// GrantResult when the user refused before and the reason should be shown first.
        /// </summary>
        public const Permission ShowRationale = (Permission)1;

        const int RequestCode = 100;

        public class PermissionResult
        {
            public string[] Permissions { get; set; }

            public Permission GrantResult { get; set; }
        }

        readonly Activity activity;
        Action<PermissionResult> callback;

        public PermissionManager(Activity activity)
        {
            this.activity = activity;
        }

        /// <summary>
        /// True when the permission is already granted; otherwise the callback gets the answer
        /// later, or ShowRationale at once.
        /// </summary>
        public bool Start(string permission, Action<PermissionResult> callback)
        {
            if (ContextCompat.CheckSelfPermission(activity, permission) == Permission.Granted)
                return true;

            if (ActivityCompat.ShouldShowRequestPermissionRationale(activity, permission))
                callback(new PermissionResult { Permissions = new[] { permission }, GrantResult = ShowRationale });
            else
                RequestPermissions(new[] { permission }, callback);

            return false;
        }

        public void RequestPermissions(string[] permissions, Action<PermissionResult> callback)
        {
            this.callback = callback;
            ActivityCompat.RequestPermissions(activity, permissions, RequestCode);
        }

        public void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
            if (requestCode != RequestCode || callback == null)
                return;

            // Granted only when every asked permission was granted; an empty answer is a denial.
            var granted = grantResults.Length > 0 && Array.TrueForAll(grantResults, r => r == Permission.Granted);
            callback(new PermissionResult { Permissions = permissions, GrantResult = granted ? Permission.Granted : Permission.Denied });
        }
    }
}
