/*
 * A Java object holding one calculation's expression and result strings.
 */
using System;

using Java.Lang;

namespace SolleZa.Droid.Activities.Models
{
    public class CalculationHistory : Java.Lang.Object
    {
        public string Expression { get; set; }

        public string Result { get; set; }
    }
}
