/*
 * Each typed getter and setter passes its key and value unchanged to UserPreferenceHelper and
 * keeps no state of its own. Because of that, the Instance object and any one that
 * DependencyService creates behave exactly the same.
 */
using SolleZa.Droid.Dependencies;
using SolleZa.Droid.Helpers;
using SolleZa.Interfaces;

[assembly: Xamarin.Forms.Dependency(typeof(UserPreference))]
namespace SolleZa.Droid.Dependencies
{
    /// <summary>
    /// IUserPreference over UserPreferenceHelper, so the shared code and the Android code read
    /// and write the same preferences.
    /// </summary>
    public class UserPreference : IUserPreference
    {
        static UserPreference instance;

        public static UserPreference Instance
        {
            // Created on first read and shared afterwards.
            get { return instance ?? (instance = new UserPreference()); }
        }

        public void SetString(string key, string value) { UserPreferenceHelper.SetString(key, value); }

        public string GetString(string key) { return UserPreferenceHelper.GetString(key); }

        public void SetInt(string key, int value) { UserPreferenceHelper.SetInt(key, value); }

        public int GetInt(string key) { return UserPreferenceHelper.GetInt(key); }

        public void SetLong(string key, long value) { UserPreferenceHelper.SetLong(key, value); }

        public long GetLong(string key) { return UserPreferenceHelper.GetLong(key); }

        public void SetBool(string key, bool value) { UserPreferenceHelper.SetBool(key, value); }

        public bool GetBool(string key) { return UserPreferenceHelper.GetBool(key); }
    }
}
