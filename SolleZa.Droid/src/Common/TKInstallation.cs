/*
 * On first run, CheckInstalledDateTime records a new GUID and the current UTC ticks in the
 * preferences, and UID and InstalledDate read them back, so it has to run before either of those
 * is read.
 */
using System;

using Android.Content;

using SolleZa.Common;
using SolleZa.Droid.Helpers;

namespace SolleZa.Droid.Common
{
    /// <summary>
    /// The install date (UTC) and a device UID, both kept in the preferences on the first run.
    /// </summary>
    public class TKInstallation
    {
        static TKInstallation instance;

        public static TKInstallation Instance(Context context)
        {
            return instance ?? (instance = new TKInstallation());
        }

        public void CheckInstalledDateTime()
        {
            // A missing or empty UID is replaced, while a stored one is kept, so later calls never
            // change it.
            if (string.IsNullOrEmpty(UserPreferenceHelper.GetString(Global.Key_Uid)))
                UserPreferenceHelper.SetString(Global.Key_Uid, Guid.NewGuid().ToString());

            // A stored 0 marks the date as unset; in that case the ticks of DateTime.UtcNow are
            // written.
            if (UserPreferenceHelper.GetLong(Global.Key_InstalledUtcDate) == 0)
                UserPreferenceHelper.SetLong(Global.Key_InstalledUtcDate, DateTime.UtcNow.Ticks);
        }

        public DateTime InstalledDate
        {
            // Rebuilt as UTC from the stored ticks; a stored 0 gives DateTime.MinValue.
            get { return new DateTime(UserPreferenceHelper.GetLong(Global.Key_InstalledUtcDate), DateTimeKind.Utc); }
        }

        public string UID
        {
            get { return UserPreferenceHelper.GetString(Global.Key_Uid); }
        }
    }
}
