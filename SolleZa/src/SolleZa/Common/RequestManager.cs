/*
 * Sends the app's model objects to server endpoints taken from Global.URL and turns the replies
 * back into models. Each call follows the same steps. The model's GetEncryptedJson gives the
 * request body and, through its out parameter, the value for the UNIQ-Authenticate header. The
 * reply's own header of that name is then passed with the body to BaseModel.GetDecryptedResponse,
 * and the entry under the expected key is deserialized with SnakeCaseContractResolver. Every
 * method creates and disposes its own HttpClient, catches all exceptions and returns null on any
 * failure, so callers test for null instead of catching.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using SolleZa.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace SolleZa.Common
{
    public class RequestManager
    {
        /// <summary>
        /// The same header name is written on each request and read back from each reply; the
        /// reply's value, not the one sent, goes to GetDecryptedResponse.
        /// </summary>
        private const string AuthHeader = "UNIQ-Authenticate";

        private static RequestManager instance;

        private static object _lock = new object();

        public static RequestManager Instance
        {
            get
            {
                // The second null check inside the lock stops two threads that both saw null from
                // each creating an instance.
                if (instance == null)
                {
                    lock (_lock)
                    {
                        if (instance == null)
                            instance = new RequestManager();
                    }
                }
                return instance;
            }
        }

        /// <summary>
        /// Private, so Instance is the only way to get the object.
        /// </summary>
        private RequestManager()
        {
        }

        #region Device 등록.

        /// <summary>
        /// On success, stores the server's Device in Global.Device and returns it. Returns null
        /// when the call throws, the reply has no "device" entry, or that entry deserializes to
        /// null.
        /// </summary>
        public async Task<Device> RegisterDevice(Device device)
        {
            Uri uri = new Uri(Global.URL.Device);
            using (var httpClient = new System.Net.Http.HttpClient())
            {
                try
                {
                    string AuthValue;
                    var content = new StringContent(device.GetEncryptedJson(out AuthValue), Encoding.UTF8, "application/json");
                    content.Headers.Add(AuthHeader, AuthValue);

                    var response = await httpClient.PostAsync(uri, content);
                    var responseString = await response.Content.ReadAsStringAsync();

                    // GetValues throws when the reply lacks this header, and the catch turns that
                    // into a null result.
                    AuthValue = response.Headers.GetValues(AuthHeader).FirstOrDefault();
                    var result = BaseModel.GetDecryptedResponse(responseString, AuthValue);
                    if (result != null && result.ContainsKey("device"))
                    {
                        var setting = new JsonSerializerSettings
                        {
                            ContractResolver = new SnakeCaseContractResolver(),
                        };
                        device = JsonConvert.DeserializeObject<Device>(result["device"].ToString(), setting);
                        if (device != null)
                        {
                            Global.Device = device;
                            return device;
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
            return null;
        }

        #endregion

        #region SmsBugReport

        /// <summary>
        /// Same sequence as RegisterDevice for a bug report, reading the "sms_bug_report" entry;
        /// nothing is stored globally.
        /// </summary>
        public async Task<SmsBugReport> SendSmsBugReport(SmsBugReport smsBugReport)
        {
            Uri uri = new Uri(Global.URL.SmsBugReport);
            using (var httpClient = new System.Net.Http.HttpClient())
            {
                try
                {
                    string AuthValue;
                    var content = new StringContent(smsBugReport.GetEncryptedJson(out AuthValue), Encoding.UTF8, "application/json");
                    content.Headers.Add(AuthHeader, AuthValue);

                    var response = await httpClient.PostAsync(uri, content);
                    var responseString = await response.Content.ReadAsStringAsync();

                    AuthValue = response.Headers.GetValues(AuthHeader).FirstOrDefault();
                    var result = BaseModel.GetDecryptedResponse(responseString, AuthValue);
                    if (result != null && result.ContainsKey("sms_bug_report"))
                    {
                        var setting = new JsonSerializerSettings
                        {
                            ContractResolver = new SnakeCaseContractResolver(),
                        };
                        smsBugReport = JsonConvert.DeserializeObject<SmsBugReport>(result["sms_bug_report"].ToString(), setting);
                        if (smsBugReport != null)
                        {
                            return smsBugReport;
                        }
                    }
                }
                catch (Exception)
                {

                }
            }
            return null;
        }

        #endregion

        #region Receipt 영수증 인증

        /// <summary>
        /// Posts an AosReceipt to Global.URL.AosReceipt and returns the reply's "aos_receipt"
        /// entry, or null on any failure.
        /// </summary>
        public async Task<AosReceipt> SendReceipt(AosReceipt aosReceipt)
        {
            Uri uri = new Uri(Global.URL.AosReceipt);
            using (var httpClient = new System.Net.Http.HttpClient())
            {
                try
                {
                    string AuthValue;
                    var content = new StringContent(aosReceipt.GetEncryptedJson(out AuthValue), Encoding.UTF8, "application/json");
                    content.Headers.Add(AuthHeader, AuthValue);

                    var response = await httpClient.PostAsync(uri, content);
                    var responseString = await response.Content.ReadAsStringAsync();

                    AuthValue = response.Headers.GetValues(AuthHeader).FirstOrDefault();
                    var result = BaseModel.GetDecryptedResponse(responseString, AuthValue);
                    if (result != null && result.ContainsKey("aos_receipt"))
                    {
                        var setting = new JsonSerializerSettings
                        {
                            ContractResolver = new SnakeCaseContractResolver(),
                        };
                        aosReceipt = JsonConvert.DeserializeObject<AosReceipt>(result["aos_receipt"].ToString(), setting);
                        if (aosReceipt != null)
                        {
                            return aosReceipt;
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
            return null;
        }

        /// <summary>
        /// Differs from the AosReceipt overload only in its URL and the "ios_receipt" key, so the
        /// argument's type picks the endpoint.
        /// </summary>
        public async Task<IosReceipt> SendReceipt(IosReceipt iosReceipt)
        {
            Uri uri = new Uri(Global.URL.IosReceipt);
            using (var httpClient = new System.Net.Http.HttpClient())
            {
                try
                {
                    string AuthValue;
                    var content = new StringContent(iosReceipt.GetEncryptedJson(out AuthValue), Encoding.UTF8, "application/json");
                    content.Headers.Add(AuthHeader, AuthValue);

                    var response = await httpClient.PostAsync(uri, content);
                    var responseString = await response.Content.ReadAsStringAsync();

                    AuthValue = response.Headers.GetValues(AuthHeader).FirstOrDefault();
                    var result = BaseModel.GetDecryptedResponse(responseString, AuthValue);
                    if (result != null && result.ContainsKey("ios_receipt"))
                    {
                        var setting = new JsonSerializerSettings
                        {
                            ContractResolver = new SnakeCaseContractResolver(),
                        };
                        iosReceipt = JsonConvert.DeserializeObject<IosReceipt>(result["ios_receipt"].ToString(), setting);
                        if (iosReceipt != null)
                        {
                            return iosReceipt;
                        }
                    }
                } catch (Exception)
                {

                }
            }
            return null;
        }

        /// <summary>
        /// Checks the receipt at VerifyReceiptiOS first. When that reply's status is 21007, the
        /// same receipt is sent to VerifyReceiptiOSTest and the second reply is returned instead;
        /// any other status returns the first reply as it is.
        /// </summary>
        public async Task<Dictionary<string, object>> VerityReceiptiOS(string receipt)
        {
            var result = await VerityReceiptiOS(Global.URL.VerifyReceiptiOS, receipt);
            int status = JSonHelper.GetInt(result, "status");
            if (status == 21007)
            {
                result = await VerityReceiptiOS(Global.URL.VerifyReceiptiOSTest, receipt);
            }
            return result;
        }

        /// <summary>
        /// Posts {"receipt-data": receipt} as plain JSON with no auth header and no decryption.
        /// Returns the whole reply as a dictionary, or null if the request or the parsing throws.
        /// </summary>
        public async Task<Dictionary<string, object>> VerityReceiptiOS(string url, string receipt)
        {
            Uri uri = new Uri(url);
            using (var httpClient = new System.Net.Http.HttpClient())
            {
                try
                {
                    var receiptData = new Dictionary<string, string>();
                    receiptData.Add("receipt-data", receipt);

                    var content = new StringContent(JsonConvert.SerializeObject(receiptData), Encoding.UTF8, "application/json");

                    var response = await httpClient.PostAsync(uri, content);
                    var responseString = await response.Content.ReadAsStringAsync();
                    return JsonConvert.DeserializeObject<Dictionary<string, object>>(responseString);
                }
                catch (Exception) {

                }
            }
            return null;
        }

        #endregion

        #region CurrencyRate 환율 정보

        /// <summary>
        /// Fetches the rate list with a GET. Returns null on failure or when "currency_rates" is
        /// missing.
        /// </summary>
        public async Task<List<CurrencyRate>> GetCurrencyRates()
        {
            Uri uri = new Uri(Global.URL.Currency);
            using (var httpClient = new System.Net.Http.HttpClient())
            {
                try
                {
                    // An empty CurrencyRate is encrypted only for the header value it produces;
                    // the encrypted body is discarded because a GET sends none.
                    var obj = new CurrencyRate();
                    string AuthValue;
                    obj.GetEncryptedJson(out AuthValue);
                    // The header goes on DefaultRequestHeaders because a GET has no content object
                    // to carry it; the client lives for this call only.
                    httpClient.DefaultRequestHeaders.Add(AuthHeader, AuthValue);

                    var response = await httpClient.GetAsync(uri);
                    var responseString = await response.Content.ReadAsStringAsync();

                    AuthValue = response.Headers.GetValues(AuthHeader).FirstOrDefault();
                    var result = BaseModel.GetDecryptedResponse(responseString, AuthValue);
                    if (result != null && result.ContainsKey("currency_rates"))
                    {
                        var setting = new JsonSerializerSettings
                        {
                            ContractResolver = new SnakeCaseContractResolver(),
                        };
                        var currencyRates = JsonConvert.DeserializeObject<List<CurrencyRate>>(result["currency_rates"].ToString(), setting);
                        if (currencyRates != null)
                        {
                            return currencyRates;
                        }
                    }
                }
                catch (Exception)
                {

                }
            }

            return null;
        }

        #endregion
    }
}
