/*
 * Typed setters and getters for string, int, long and bool values, each stored under a string key.
 */
namespace SolleZa.Interfaces
{
    public interface IUserPreference
    {
        void SetString(string key, string value);

        string GetString(string key);

        void SetInt(string key, int value);

        int GetInt(string key);

        void SetLong(string key, long value);

        long GetLong(string key);

        void SetBool(string key, bool value);

        bool GetBool(string key);
    }
}
