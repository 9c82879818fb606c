/*
 * Holds the latest currency rates, all quoted from USD, and converts an amount in one currency
 * into every other currency those rates cover. A single lazily created instance loads saved rates
 * and per-currency priorities from IUserPreference when built. SetCurrencyRates and
 * IncreasePriority save them again whenever they change them. The priorities order the shared
 * Settings.Instance.CurrencyInfos list, which GetCurrencyValues re-sorts on each call with higher
 * numbers first. NeedRequest tells callers whether fresh rates should be fetched.
 */
using System;
using System.Collections.Generic;
using SolleZa.Models;
using Xamarin.Forms;
using Newtonsoft.Json;
using SolleZa.Interfaces;


namespace SolleZa.Common
{
    public class CurrencyManager
    {
        private static object _lock = new object();
        private static CurrencyManager instance = null;

        /// <summary>
        /// Rates and time as loaded at startup; only LoadSavedCurrencyRates sets these, and
        /// NeedRequest judges age by them.
        /// </summary>
        private DateTime oldDataTimestamp;
        private List<CurrencyRate> oldData;

        /// <summary>
        /// Current rates; each Id is "USD" followed by the target symbol, and Rate is units of that
        /// currency per one USD.
        /// </summary>
        private DateTime dataTimestamp;
        private List<CurrencyRate> data;

        /// <summary>
        /// ISO symbol to priority; larger numbers sort earlier.
        /// </summary>
        private Dictionary<string, int> priorities = new Dictionary<string, int>();

        public static CurrencyManager Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (_lock)
                    {
                        if (instance == null)
                            instance = new CurrencyManager();
                    }
                }
                return instance;
            }
        }

        private CurrencyManager()
        {
            // Without CurrencyInfos nothing is loaded, leaving data null so GetCurrencyValues
            // returns an empty result.
            if (Settings.Instance.CurrencyInfos != null)
            {
                LoadSavedPriority();

                // 로딩된 저장 데이터가 없으면 Init Value대입
                if (priorities.Count < 1)
                {
                    // Defaults count down from the list size: with 5 currencies the first gets 5
                    // and the last 1, which keeps the list's own order.
                    for (int i = 0; i < Settings.Instance.CurrencyInfos.Count; ++i)
                    {
                        var currencyInfo = Settings.Instance.CurrencyInfos[i];
                        priorities.Add(currencyInfo.ISOCurrencySymbol, Settings.Instance.CurrencyInfos.Count - i);
                    }
                }

                LoadSavedCurrencyRates();
            }
        }

        void LoadSavedCurrencyRates()
        {
            string dataString = DependencyService.Get<IUserPreference>().GetString(Global.Key_CurrencyRates);
            if (!string.IsNullOrEmpty(dataString))
            {
                var savedData = JsonConvert.DeserializeObject<Dictionary<long, List<CurrencyRate>>>(dataString);
                // Keys are DateTime ticks. SaveCurrencyRates writes a single entry; if there were
                // more, the last one enumerated would win.
                foreach (var item in savedData)
                {
                    var dateTimestamp = item.Key;
                    var list = item.Value;

                    oldDataTimestamp = new DateTime(dateTimestamp);
                    oldData = list;

                    this.dataTimestamp = this.oldDataTimestamp;
                    this.data = this.oldData;
                }
            }
        }

        void SaveCurrencyRates()
        {
            var dict = new Dictionary<long, List<CurrencyRate>>();
            // The key is the save time in ticks, which LoadSavedCurrencyRates turns back into a
            // DateTime.
            dict.Add(DateTime.Now.Ticks, data);
            string dataString = JsonConvert.SerializeObject(dict);
            DependencyService.Get<IUserPreference>().SetString(Global.Key_CurrencyRates, dataString);
        }

        public void SetCurrencyRates(List<CurrencyRate> data)
        {
            // A null list is ignored and nothing is saved.
            if (data != null)
            {
                this.data = data;
                this.dataTimestamp = DateTime.Now;
                SaveCurrencyRates();
            }
        }

        public bool NeedRequest()
        {
            if (oldData == null)
                return true;

            TimeSpan interval  = DateTime.Now - oldDataTimestamp;

            // Rates more than 8 hours old, or none at all, call for a new request.
            if (interval.TotalHours > 8)
                return true;

            return false;
        }

        private void LoadSavedPriority()
        {
            string saveString = DependencyService.Get<IUserPreference>().GetString(Global.Key_CurrencyPriority);
            if (!string.IsNullOrEmpty(saveString))
            {
                Dictionary<string, int> dict = JsonConvert.DeserializeObject<Dictionary<string, int>>(saveString);
                priorities = dict;
            }
        }

        private void SavePriority()
        {
            string dataString = JsonConvert.SerializeObject(priorities);
            DependencyService.Get<IUserPreference>().SetString(Global.Key_CurrencyPriority, dataString);
        }

        public void IncreasePriority(string isoCurrencySymbol)
        {
            // Unknown symbols are not added to priorities, but the map is saved either way.
            if (priorities.ContainsKey(isoCurrencySymbol))
            {
                // A currency below 38 jumps to 38, and one already at or above it goes up by one,
                // so a priority of 3 becomes 38 and then 39.
                if (priorities[isoCurrencySymbol] < 38)
                {
                    priorities[isoCurrencySymbol] = 38;
                }
                else
                {
                    priorities[isoCurrencySymbol] = priorities[isoCurrencySymbol] + 1;
                }
            }

            SavePriority();
        }

        public struct CurrencyValue
        {
            public double Rate;
            public double TranslatedMoney;

            public static CurrencyValue Empty = new CurrencyValue()
            {
                Rate = 0,
                TranslatedMoney = 0
            };
        }

        public Dictionary<string, CurrencyManager.CurrencyValue> GetCurrencyValues(
            CurrencyInfo standardCurrencyInfo,
            double value)
        {
            Dictionary<string, CurrencyManager.CurrencyValue> dict = new Dictionary<string, CurrencyValue>();

            if (data == null)
                return dict;

            // ui에 표시되는 순서대로 우선선위를 부여한다.(바로 아래부터 배열에 추가되기 때문에)
            SortCurrencyInfosUsingPriority();

            // 다른 통화들은 USD를 기준으로 업데이트하기 때문에 임시로 변환.
            CurrencyValue standardValue = new CurrencyValue { TranslatedMoney = value };
            if (standardCurrencyInfo.ISOCurrencySymbol != "USD")
            {
                // For a non-USD base, the USD-to-base rate turns the amount into USD: with USDKRW
                // 1200 and value 1200, TranslatedMoney is 1 and Rate is 1200. If no such rate
                // exists, the amount is kept as given.
                var usdCurrencyRate = data.Find(cr => cr.Id == "USD" + standardCurrencyInfo.ISOCurrencySymbol);
                if (usdCurrencyRate != null)
                {
                    standardValue.TranslatedMoney = value / usdCurrencyRate.Rate;
                    standardValue.Rate = usdCurrencyRate.Rate;
                }
            }

            foreach (var currencyRate in data)
            {
                if (standardCurrencyInfo.ISOCurrencySymbol == "USD")
                {
                    // With a USD base the stored rate applies directly, and each key is the target
                    // symbol cut from the Id; Dictionary.Add throws if two Ids give the same key.
                    dict.Add(currencyRate.Id.Substring(3), new CurrencyValue { Rate = currencyRate.Rate, TranslatedMoney = value * currencyRate.Rate });
                }
                else
                {
                    var convertedValue = new CurrencyValue { TranslatedMoney = standardValue.TranslatedMoney * currencyRate.Rate };

                    // The base currency's own rate is reported under "USD" instead, with the rate
                    // inverted: 1/1200, so 1200 KRW shows as 1 USD.
                    if (standardCurrencyInfo.ISOCurrencySymbol == currencyRate.Id.Substring(3))
                    {
                        convertedValue.Rate = 1.0 / currencyRate.Rate;
                        convertedValue.TranslatedMoney = value * convertedValue.Rate;
                        dict.Add("USD", convertedValue);
                    }
                    else
                    {
                        // Cross rate through USD: with USDJPY 110 and USDKRW 1200, JPY gets
                        // 110/1200 ≈ 0.0917 per KRW, and TranslatedMoney is 1 × 110 = 110 JPY.
                        convertedValue.Rate = currencyRate.Rate / standardValue.Rate;
                        dict.Add(currencyRate.Id.Substring(3), convertedValue);
                    }
                }
            }
            return dict;
        }

        private void SortCurrencyInfosUsingPriority()
        {
            Settings.Instance.CurrencyInfos.Sort((CurrencyInfo x, CurrencyInfo y) =>
            {
                int xPriority = 0;
                int yPriority = 0;
                if (priorities.ContainsKey(x.ISOCurrencySymbol))
                {
                    xPriority = priorities[x.ISOCurrencySymbol];
                }
                if (priorities.ContainsKey(y.ISOCurrencySymbol))
                {
                    yPriority = priorities[y.ISOCurrencySymbol];
                }

                // Descending by priority, with missing entries counted as 0; List.Sort is not
                // stable, so equal priorities may swap.
                return yPriority - xPriority;
            });
        }
    }
}
