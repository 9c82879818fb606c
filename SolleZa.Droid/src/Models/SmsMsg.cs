using System;

namespace SolleZa.Droid.Models
{
    /// <summary>
    /// An inbox text message.
    /// </summary>
    public class SmsMsg
    {
        public string Address { get; set; }

        public DateTime Date { get; set; }

        public string Body { get; set; }

        public int ErrorCode { get; set; }
    }
}
