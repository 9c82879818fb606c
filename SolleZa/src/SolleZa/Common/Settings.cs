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

        public bool UseNmode
        {
            get { return useNmode; }
            set
            {
                useNmode = value;
                DependencyService.Get<IUserPreference>().SetBool("UseNmode", value);
            }
        }

        public int PersonCount
        {
            get { return personCount; }
            set
            {
                personCount = value;
                DependencyService.Get<IUserPreference>().SetInt("PersonCount", value);
            }
        }

        public bool UseZeroSkip
        {
            get { return useZeroSkip; }
            set
            {
                useZeroSkip = value;
                DependencyService.Get<IUserPreference>().SetBool("UseZeroSkip", value);
            }
        }

        public int ZeroSkipCount
        {
            get { return zeroSkipCount; }
            set
            {
                zeroSkipCount = value;
                DependencyService.Get<IUserPreference>().SetInt("ZeroSkipCount", value);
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
                DependencyService.Get<IUserPreference>().SetString("BankName", value);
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
                DependencyService.Get<IUserPreference>().SetString("BankAccountNumber", value);
            }
        }

        public List<CurrencyInfo> CurrencyInfos { get; set; }

        public CurrencyInfo CurrencyInfo
        {
            get
            {
                if (currencyInfo != null)
                {
                    return currencyInfo;
                }

                var serializedData = DependencyService.Get<IUserPreference>().GetString("Key_RegionName");
                if (!string.IsNullOrEmpty(serializedData))
                {
                    currencyInfo = CurrencyInfo.Deserialize(serializedData);
                }
                return currencyInfo;
            }
            set
            {
                currencyInfo = value;
                DependencyService.Get<IUserPreference>().SetString("Key_RegionName", currencyInfo.Serialize());
            }
        }

        private Settings()
        {
        }

        private static Settings _instance;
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

        public void Load()
        {
            var userPreference = DependencyService.Get<IUserPreference>();

            useNmode = userPreference.GetBool("UseNmode");
            personCount = userPreference.GetInt("PersonCount");
            useZeroSkip = userPreference.GetBool("UseZeroSkip");
            zeroSkipCount = userPreference.GetInt("ZeroSkipCount");
            if (zeroSkipCount < 1)
            {
                zeroSkipCount = 1;
            }

            bankName = userPreference.GetString("BankName");
            bankAccountNumber = userPreference.GetString("BankAccountNumber");
        }
    }
}
