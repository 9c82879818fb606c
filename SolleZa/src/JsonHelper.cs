/*
 * Reads typed values out of non-generic dictionaries whose nested objects are expected as
 * Dictionary<string, object> or List<object>, and joins a collection into a bracketed array
 * string. The dictionary getters share one lookup, in which a null dictionary or a missing key
 * counts as no value. Most of them then convert with a fallback of 0, empty string, false, default
 * or null rather than throwing. GetInt, GetBool, GetFloat and GetEnum reuse GetLong or GetString,
 * and GetIntDictionary hands its value to ConvertToIntKeyDictionary. The class is static and keeps
 * no state.
 */
using System;
using System.Collections;
using System.Collections.Generic;


public static class JSonHelper
{
    /// <summary>
    /// 將Collection轉換成JSON格式
    /// </summary>
    /// <param name="collection"></param>
    /// <returns>要回傳的JSON string</returns>
    public static string GetArrayString(ICollection collection)
    {
        // Items are appended as their ToString text with a comma after each and no quoting, so
        // items 1 and 2 give "[1,2,"; the trailing comma is then cut to make "[1,2]".
        string strJson = "[";

        // A null or empty collection skips both the loop and the comma removal, giving "[]"; the
        // Count check keeps Remove from cutting the opening bracket.
        if (collection != null && collection.Count > 0)
        {
            foreach (var item in collection)
            {
                // Concatenation turns a null item into empty text, so items "a" and null give
                // "[a,]".
                strJson = strJson + item;
                strJson += ",";
            }

            strJson = strJson.Remove(strJson.Length - 1);
        }

        strJson += "]";

        return strJson;
    }

    /// <summary>
    /// 傳回取得的字串
    /// </summary>
    /// <param name="dictionary"></param>
    /// <param name="key"></param>
    /// <returns></returns>
    public static string GetString(IDictionary dictionary, string key)
    {
        object val = null;

        if (dictionary != null && dictionary.Contains(key))
        {
            val = dictionary[key];
        }

        // A missing key and a stored null both end as an empty string; any other value uses its
        // ToString.
        return val == null ? "" : val.ToString();
    }

    /// <summary>
    /// 傳回取得的數字
    /// </summary>
    /// <param name="dictionary"></param>
    /// <param name="key"></param>
    /// <returns></returns>
    public static long GetLong(IDictionary dictionary, string key)
    {
        object val = null;

        if (dictionary != null && dictionary.Contains(key))
        {
            val = dictionary[key];
        }

        if (val != null)
        {
            // Only boxed int or long values are taken directly; other numeric types such as double
            // or short fall through and yield 0.
            if (val.GetType() == typeof(int) || val.GetType() == typeof(long))
            {
                return Convert.ToInt64(val);
            }
            else if (val.GetType() == typeof(string))
            {
                long vl = 0;
                // Strings go through long.TryParse, so "42" gives 42, while "4.5", "12x" or an
                // out-of-range number gives 0.
                if (long.TryParse(val.ToString(), out vl))
                {
                    return vl;
                }
            }
        }

        return 0;
    }

    public static int GetInt(IDictionary dictionary, string key)
    {
        // Outside a checked context the narrowing keeps the low 32 bits, so 4294967297 becomes 1;
        // a missing or unparsable value gives 0.
        return (int)JSonHelper.GetLong(dictionary, key);
    }

    /// <summary>
    /// 傳回取得的布林值
    /// </summary>
    /// <param name="dictionary"></param>
    /// <param name="key"></param>
    /// <returns></returns>
    public static bool GetBool(IDictionary dictionary, string key)
    {
        string val = JSonHelper.GetString(dictionary, key);

        // The value's text is compared case-insensitively to "true", so a boxed true (text "True")
        // or "TRUE" gives true, and anything else, including a missing key, gives false.
        return val != null && val.ToLower() == "true";
    }

    /// <summary>
    /// 傳回取得的浮點數
    /// </summary>
    /// <param name="dictionary"></param>
    /// <param name="key"></param>
    /// <returns></returns>
    public static float GetFloat(IDictionary dictionary, string key)
    {
        float val;
        // On a failed parse TryParse leaves val at 0, so a missing key (empty string) or "abc"
        // returns 0; parsing follows the current culture.
        float.TryParse(JSonHelper.GetString(dictionary, key), out val);

        return val;
    }

    public static T GetEnum<T>(IDictionary dictionary, string key)
    {
        // A missing key reaches the string overload as an empty string, which ends as default(T).
        return GetEnum<T>(JSonHelper.GetString(dictionary, key));
    }

    public static T GetEnum<T>(string value)
    {
        try
        {
            // Enum.Parse is case-sensitive and also accepts numeric text, so "3" yields the value
            // 3 even when no member has it; any exception, including T not being an enum, is
            // swallowed.
            return (T)Enum.Parse(typeof(T), value);
        }
        catch
        {
            return default(T);
        }
    }

    public static Dictionary<string, object> GetDictionary(IDictionary dictionary, string key)
    {
        object val = null;

        if (dictionary != null && dictionary.Contains(key))
        {
            val = dictionary[key];
        }

        // The as cast yields null when the key is missing or the value is not a Dictionary<string,
        // object>.
        return val as Dictionary<string, object>;
    }

    public static Dictionary<int, object> GetIntDictionary(IDictionary dictionary, string key)
    {
        object val = null;

        if (dictionary != null && dictionary.Contains(key))
        {
            val = dictionary[key];
        }

        // A value that is not an ICollection becomes null here, and the converter returns null for
        // it.
        return ConvertToIntKeyDictionary(val as ICollection);
    }

    public static List<object> GetList(IDictionary dictionary, string key)
    {
        object val = null;

        if (dictionary != null && dictionary.Contains(key))
        {
            val = dictionary[key];
        }

        // Null unless the stored value is a List<object>; arrays and other list types are not
        // converted.
        return val as List<object>;
    }

    /// <summary>
    /// 轉型至key為int類型的Dictionary
    /// </summary>
    /// <param name="collection"></param>
    /// <returns></returns>
    public static Dictionary<int, object> ConvertToIntKeyDictionary(ICollection collection)
    {
        // Null in gives null out; a collection of any type other than the two handled below gives
        // an empty dictionary.
        if (collection == null)
        {
            return null;
        }

        Dictionary<int, object> converted = new Dictionary<int, object>();

        if (collection is Dictionary<string, object>)
        {
            foreach (KeyValuePair<string, object> pair in collection as Dictionary<string, object>)
            {
                int key = 0;
                // Keys that are not integers are skipped, so {"1": a, "x": b} becomes {1: a}; "1"
                // and "01" both parse to 1, and the second Add throws ArgumentException.
                if (int.TryParse(pair.Key, out key))
                {
                    converted.Add(key, pair.Value);
                }
            }
        }
        else if (collection is List<object>)
        {
            List<object> list = collection as List<object>;

            for (int i = 0; i < list.Count; i++)
            {
                // List positions become keys, so [a, b] becomes {0: a, 1: b}.
                converted.Add(i, list[i]);
            }
        }

        return converted;
    }
}
