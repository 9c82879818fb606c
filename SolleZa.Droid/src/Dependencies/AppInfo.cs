/*
 * Implements IAppInfo for the shared code, answering from the application context, UIHelper's
 * screen size and the TKInstallation record.
 */
using System;

using Android.App;

using SolleZa.Droid.Common;
using SolleZa.Droid.Dependencies;
using SolleZa.Droid.Helpers;
using SolleZa.Interfaces;

[assembly: Xamarin.Forms.Dependency(typeof(AppInfo))]
namespace SolleZa.Droid.Dependencies
{
    public class AppInfo : IAppInfo
    {
        public string AppVersion()
        {
            var context = Application.Context;
            // Returns the version name of this app's own package; flags 0 asks for no extra
            // package data.
            return context.PackageManager.GetPackageInfo(context.PackageName, 0).VersionName;
        }

        public int Width() { return UIHelper.ScreenWidth; }

        public int Height() { return UIHelper.ScreenHeight; }

        public string ApplicationName()
        {
            return Application.Context.Resources.GetString(Resource.String.ApplicationName);
        }

        /// <summary>
        /// Reads whatever TKInstallation.CheckInstalledDateTime stored.
        /// </summary>
        public DateTime InstalledDate() { return TKInstallation.Instance(Application.Context).InstalledDate; }

        public string UID() { return TKInstallation.Instance(Application.Context).UID; }

        public string PackageName() { return Application.Context.PackageName; }
    }
}
