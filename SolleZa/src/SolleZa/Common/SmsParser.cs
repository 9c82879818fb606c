/*
 * Pulls money amounts out of a text message and joins them into an addition expression. Parse
 * first lets RegexSeletor strip text that must not count and choose an amount pattern for the
 * currency in Settings. It collects every match into moneyList and, if nothing matches, retries
 * with a pattern for numbers with two decimals. CreateExpression then keeps the digits of each
 * amount and joins them with "+". moneyList is never cleared, so a second Parse on the same
 * instance adds to the amounts of the first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace SolleZa.Common
{
    public class SmsParser
    {
        private static readonly string HYUNDAICARD = "[Web발신]\r\n[현대카드M3] 승인\r\n홍* 동님\r\n9,520원 일시불\r\n11번가(1599-0110)\r\n누적850,285원 \r\n10:51\r\n[Web발신]\r\n    [현대카드M3]\r\n    승인\r\n홍* 동님\r\n5,000원 일시불\r\n김밥나라\r\n누적855,285원 \r\n20:05";

        private static readonly string SHINHANCARD = "[Web발신]\r\n신한카드승인 홍*동(1*2*) 09/09 20:12 (일시불)90,000원 유한회사온달 누적258,300원\r\n[Web발신]\r\n신한카드승인 홍*동(1*2*) 09/12 09:24 (일시불)2,500원 김밥까페 강  누적260,800원";

        private static readonly string KBCARD = "[Web발신]\r\nKB국민카드 1*2*\r\n홍*동님\r\n12/06 21:26\r\n90,000원\r\nG마켓\r\n누적 856,517원\r\n[Web발신]\r\nKB국민카드 1*2*\r\n홍*동님\r\n03/25 00:36\r\n93,000원\r\nG마켓\r\n누적 129,278원";

        private static readonly string CITIFOREIGN = "The balance of account no.123456789 as at 17/10/11 is SGD 1250.00. To amend your alerts login to www.google.com";

        private List<string> moneyList = new List<string>();

        public SmsParser()
        {
        }

        /// <summary>
        /// Walks from the given match through every following one and stores each matched text;
        /// through ref, the caller's variable ends on the last, failed match.
        /// </summary>
        private void Parse(ref Match result)
        {
            while (result.Success)
            {
                moneyList.Add(result.Value);
                result = result.NextMatch();
            }
        }

        public bool Parse(string body)
        {
            // Replace must run before matching, so that a KRW running total such as "누적850,285원"
            // is already gone and only the charges are found.
            body = RegexSeletor.Instance.Replace(body);
            var pattern = RegexSeletor.Instance.Select();

            var result = Regex.Match(body, pattern);
            bool isSucceed = result.Success;
            if (result.Success)
            {
                Parse(ref result);
            }
            else
            {
                // Matches amounts with exactly two decimals, with or without comma groups, such as
                // "1250.00" in "SGD 1250.00". An account number or a date in such a text has no
                // ".dd" part and is skipped.
                pattern = "(((\\d{1,3},)+\\d{3})|\\d+)\\.\\d{2}";
                result = Regex.Match(body, pattern);
                isSucceed = result.Success;
                if (result.Success)
                {
                    Parse(ref result);
                }
            }
            return isSucceed;
        }

        /// <summary>
        /// Returns null when nothing was collected. For KRW matches "9,520원" and "5,000원" it
        /// returns "9520+5000".
        /// </summary>
        public string CreateExpression()
        {
            if (moneyList.Count <= 0)
            {
                return null;
            }
            var sb = new StringBuilder();
            for (int i = 0; i < moneyList.Count; i++)
            {
                // Every digit run in the entry is kept and joined with commas removed, so
                // "1,250.00" becomes "1250.00" and the "원" suffix is dropped. An entry with no
                // digits adds nothing.
                var matchResult = Regex.Match(moneyList[i], "\\d+((\\.|,)\\d+)*");
                string value = null;
                while (matchResult.Success)
                {
                    value += matchResult.Value.Replace(",", "");
                    matchResult = matchResult.NextMatch();
                }

                if (value != null)
                {
                    sb.Append(value);
                    if ((i + 1) != moneyList.Count)
                    {
                        sb.Append("+");
                    }
                }
            }

            return sb.ToString();
        }
    }

    internal class RegexSeletor
    {
        private static object _lock = new object();

        private static RegexSeletor _instance;

        public static RegexSeletor Instance
        {
            get
            {
                if (_instance == null)
                {
                    lock (_lock)
                    {
                        if (_instance == null)
                            _instance = new RegexSeletor();
                    }
                }
                return _instance;
            }
        }

        /// <summary>
        /// Reads Settings.Instance.CurrencyInfo, which must already be set; otherwise Select and
        /// Replace throw here.
        /// </summary>
        private string ISOCurrencySymbol
        {
            get
            {
                return Settings.Instance.CurrencyInfo.ISOCurrencySymbol;
            }
        }

        private RegexSeletor()
        {
        }

        /// <summary>
        /// The KRW pattern finds any amount ending in "원" anywhere in the text. The USD and default
        /// patterns are anchored with ^ and $ and no Multiline option, so they match only when the
        /// whole text is a single amount; otherwise Parse falls back to its own pattern.
        /// </summary>
        public string Select()
        {
            var pattern = "";
            switch (ISOCurrencySymbol)
            {
                case "KRW":
                    pattern = @"(\d{1,3}(\,\d{3})*|(\d+))(\.\d{0,2})?원";
                    break;
                case "USD":
                    pattern = @"^\$?(\d{1,3}(\,\d{3})*|(\d+))(\.\d{0,2})?$";
                    break;
                default:
                    pattern = @"^[+-]?[0-9]{1,3}(?:[0-9]*(?:[.,][0-9]{2})?|(?:,[0-9]{3})*(?:\.[0-9]{2})?|(?:\.[0-9]{3})*(?:,[0-9]{2})?)$";
                    break;
            }
            return pattern;
        }

        /// <summary>
        /// Only KRW changes the text: each "누적" running total is deleted so that it is not taken
        /// for a charge. Every other currency returns the body unchanged.
        /// </summary>
        public string Replace(string body)
        {
            var replaced = body;
            switch (ISOCurrencySymbol)
            {
                case "KRW":
                    var pattern = @"누적\s?(\d{1,3}(\,\d{3})*|(\d+))(\.\d{0,2})?원";
                    replaced = Regex.Replace(body, pattern, "");
                    break;
                case "USD":
                    break;
            }
            return replaced;
        }
    }
}
