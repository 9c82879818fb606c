/*
 * Holds user settings in memory and writes each change straight through to the IUserPreference
 * service from DependencyService, under keys in Global. Load copies stored values into the fields
 * and must run before the getters show saved data; until then they return the field defaults
 * (zeroSkipCount 1, empty bank strings). Load does not touch CurrencyInfo, which is read from
 * storage on first use. The single instance comes from Instance.
 */
using SolleZa.Interfaces;
using SolleZa.Models;
using System.Collections.Generic;
using System.Text;
using Xamarin.Forms;

namespace SolleZa.Common
{
    public class Settings
    {
        private static readonly object _lock = new object();

        /// <summary>
        /// This setter and the ones like it update the field and persist the value at once, so the
        /// stored value never lags the in-memory one.
        /// </summary>
        public bool UseNmode
        {
            get { return useNmode; }
            set
            {
                useNmode = value;
                DependencyService.Get<IUserPreference>().SetBool(Global.Key_UseNmode, value);
            }
        }

        public int PersonCount
        {
            get { return personCount; }
            set
            {
                personCount = value;
                DependencyService.Get<IUserPreference>().SetInt(Global.Key_PersonCount, value);
            }
        }

        public bool UseZeroSkip
        {
            get { return useZeroSkip; }
            set
            {
                useZeroSkip = value;
                DependencyService.Get<IUserPreference>().SetBool(Global.Key_UseZeroSkip, value);
            }
        }

        public int ZeroSkipCount
        {
            get { return zeroSkipCount; }
            set
            {
                zeroSkipCount = value;
                DependencyService.Get<IUserPreference>().SetInt(Global.Key_ZeroSkipCount, value);
            }
        }

        /// <summary>
        /// 계좌 은행 이름.
        /// </summary>
        public string BankName
        {
            get { return bankName; }
            set
            {
                bankName = value;
                DependencyService.Get<IUserPreference>().SetString(Global.Key_BankName, value);
            }
        }

        /// <summary>
        /// 계좌 번호.
        /// </summary>
        public string BankAccountNumber
        {
            get { return bankAccountNumber; }
            set
            {
                bankAccountNumber = value;
                DependencyService.Get<IUserPreference>().SetString(Global.Key_BankAccountNumber, value);
            }
        }

        /// <summary>
        /// Kept in memory only: unlike the other properties, it is neither saved nor loaded here.
        /// </summary>
        public List<CurrencyInfo> CurrencyInfos { get; set; }

        public CurrencyInfo CurrencyInfo
        {
            get
            {
                // Cached after the first read that finds stored data. When nothing is stored it
                // stays null, and storage is read again on the next access.
                if (currencyInfo != null)
                {
                    return currencyInfo;
                }

                // The whole CurrencyInfo is stored in serialized form under Key_RegionName.
                var serializedData = DependencyService.Get<IUserPreference>().GetString(Global.Key_RegionName);
                if (!string.IsNullOrEmpty(serializedData))
                {
                    currencyInfo = CurrencyInfo.Deserialize(serializedData);
                }
                return currencyInfo;
            }
            set
            {
                currencyInfo = value;
                // The value must not be null, because it is serialized right away to be saved.
                DependencyService.Get<IUserPreference>().SetString(Global.Key_RegionName, currencyInfo.Serialize());
            }
        }

        private Settings()
        {
        }

        private static Settings _instance;
        /// <summary>
        /// Starts at 1, the same floor that Load enforces.
        /// </summary>
        private int zeroSkipCount = 1;

        private bool useNmode;
        private int personCount;
        private bool useZeroSkip;

        private string bankName = "";
        private string bankAccountNumber = "";

        private CurrencyInfo currencyInfo;

        public static Settings Instance
        {
            get
            {
                // Taking the lock on every access makes sure only one instance is created, even
                // when the first accesses happen at the same time.
                lock (_lock)
                {
                    if (_instance == null)
                    {
                        _instance = new Settings();
                    }
                    return _instance;
                }
            }
        }

        /// <summary>
        /// Reads every saved setting except CurrencyInfo straight into the fields, bypassing the
        /// setters, so nothing is written back while loading.
        /// </summary>
        public void Load()
        {
            var userPreference = DependencyService.Get<IUserPreference>();

            useNmode = userPreference.GetBool(Global.Key_UseNmode);
            personCount = userPreference.GetInt(Global.Key_PersonCount);
            useZeroSkip = userPreference.GetBool(Global.Key_UseZeroSkip);
            zeroSkipCount = userPreference.GetInt(Global.Key_ZeroSkipCount);
            // A stored count below 1, such as 0, is raised to 1.
            if (zeroSkipCount < 1)
            {
                zeroSkipCount = 1;
            }

            bankName = userPreference.GetString(Global.Key_BankName);
            bankAccountNumber = userPreference.GetString(Global.Key_BankAccountNumber);
        }
    }
}
