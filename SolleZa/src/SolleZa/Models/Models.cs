/*
 * Plain data records for currency rates, for a device with its installed packages, for SMS bug
 * reports, and for Android and iOS store receipts; all of them except PackageInfo derive from
 * BaseModel.
 */
using System;

namespace SolleZa.Models
{
    /// <summary>
    /// Id is a string key here, while the other records use int ids.
    /// </summary>
    public class CurrencyRate : BaseModel
    {
        /// <summary>
        /// "USD" followed by the target code, e.g. "USDKRW".
        /// </summary>
        public string Id { get; set; }

        public double Rate { get; set; }
    }

    public class Device : BaseModel
    {
        public int Id { get; set; }

        public string DeviceType { get; set; }

        public string Uid { get; set; }

        public DateTime InstalledDate { get; set; }

        public PackageInfo[] PackageInfos { get; set; }
    }

    public class PackageInfo
    {
        public string AppVersion { get; set; }

        public string PackageName { get; set; }
    }

    public class SmsBugReport : BaseModel
    {
        public int Id { get; set; }

        public int DeviceId { get; set; }

        public string Sms { get; set; }
    }

    public class AosReceipt : BaseModel
    {
        public int Id { get; set; }

        public int DeviceId { get; set; }

        public string ProductId { get; set; }

        public string PurchaseToken { get; set; }
    }

    public class IosReceipt : BaseModel
    {
        public int Id { get; set; }

        public int DeviceId { get; set; }

        public string Receipt { get; set; }
    }
}
