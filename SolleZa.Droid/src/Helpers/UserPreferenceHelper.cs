/*
 * Stores and reads single string, int, long and bool values by key in one private
 * shared-preferences file. Each call opens that file again through the application context, so it
 * can be used without an activity.
 */
using Android.App;
using Android.Content;

namespace SolleZa.Droid.Helpers
{
    public class UserPreferenceHelper
    {
        /// <summary>
        /// Every setter and getter uses this one file, so keys must be unique across all value
        /// types.
        /// </summary>
        const string PreferenceName = "MySharedPrefs";

        public static void SetString(string key, string value)
        {
            var editor = Application.Context.GetSharedPreferences(PreferenceName, FileCreationMode.Private).Edit();
            editor.PutString(key, value);
            // Commit writes to storage before returning, so a read right after sees the new value.
            editor.Commit();
        }

        public static string GetString(string key)
        {
            // A missing key gives "", so it can't be told apart from a stored empty string; the
            // other getters likewise return 0, 0L or false.
            return Application.Context.GetSharedPreferences(PreferenceName, FileCreationMode.Private).GetString(key, "");
        }

        public static void SetInt(string key, int value)
        {
            var editor = Application.Context.GetSharedPreferences(PreferenceName, FileCreationMode.Private).Edit();
            editor.PutInt(key, value);
            editor.Commit();
        }

        public static int GetInt(string key)
        {
            return Application.Context.GetSharedPreferences(PreferenceName, FileCreationMode.Private).GetInt(key, 0);
        }

        public static void SetLong(string key, long value)
        {
            var editor = Application.Context.GetSharedPreferences(PreferenceName, FileCreationMode.Private).Edit();
            editor.PutLong(key, value);
            editor.Commit();
        }

        public static long GetLong(string key)
        {
            return Application.Context.GetSharedPreferences(PreferenceName, FileCreationMode.Private).GetLong(key, 0L);
        }

        public static void SetBool(string key, bool value)
        {
            var editor = Application.Context.GetSharedPreferences(PreferenceName, FileCreationMode.Private).Edit();
            editor.PutBoolean(key, value);
            editor.Commit();
        }

        public static bool GetBool(string key)
        {
            return Application.Context.GetSharedPreferences(PreferenceName, FileCreationMode.Private).GetBoolean(key, false);
        }
    }
}
