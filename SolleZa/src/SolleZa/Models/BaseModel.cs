using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using SolleZa.Common;

namespace SolleZa.Models
{
    /// <summary>
    /// The app's wire encoding. A body is the snake_case JSON enciphered by XorCipher; its
    /// UNIQ-Authenticate value is "ticks:sha1(ticks + json)", and the ticks pick the cipher's
    /// shift. Requests and replies are encoded the same way.
    /// </summary>
    public class BaseModel
    {
        public string GetEncryptedJson(out string authValue)
        {
            var settings = new JsonSerializerSettings { ContractResolver = new SnakeCaseContractResolver() };
            return Encrypt(JsonConvert.SerializeObject(this, settings), out authValue);
        }

        public static string Encrypt(string json, out string authValue)
        {
            var ticks = DateTime.UtcNow.Ticks.ToString();
            authValue = ticks + ":" + CryptoHelper.CreateSHA1(ticks + json);
            return new XorCipher().Encrypt(json, Shift(ticks));
        }

        /// <summary>
        /// Null when the auth value is missing or does not match the deciphered text.
        /// </summary>
        public static string Decrypt(string body, string authValue)
        {
            var parts = (authValue ?? "").Split(':');
            if (parts.Length != 2)
            {
                return null;
            }

            var json = new XorCipher().Decrypt(body, Shift(parts[0]));
            return CryptoHelper.CreateSHA1(parts[0] + json) == parts[1] ? json : null;
        }

        public static Dictionary<string, object> GetDecryptedResponse(string body, string authValue)
        {
            var json = Decrypt(body, authValue);
            return json == null ? null : JsonConvert.DeserializeObject<Dictionary<string, object>>(json);
        }

        static int Shift(string ticks)
        {
            return (int)(long.Parse(ticks) % 61);
        }
    }
}
