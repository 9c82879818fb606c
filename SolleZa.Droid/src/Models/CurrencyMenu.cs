namespace SolleZa.Droid.Models
{
    /// <summary>
    /// A row of the currency side menu: the currency, its rate from the base currency, and the
    /// current result converted.
    /// </summary>
    public class CurrencyMenu
    {
        public string Name { get; set; }

        public string Symbol { get; set; }

        public int ImageResId { get; set; }

        public double Rate { get; set; }

        public double CurrentValue { get; set; }
    }
}
