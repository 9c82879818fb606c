using System;

using Android.App;
using Android.Runtime;

namespace SolleZa.Droid
{
    /// <summary>
    /// The application object. CurrentActivity is the activity in front, set by the activity
    /// when it resumes and cleared when it pauses; the dependencies use it to show ads.
    /// </summary>
    [Application]
    public class MainApplication : Application
    {
        public static Activity CurrentActivity { get; set; }

        public MainApplication(IntPtr handle, JniHandleOwnership transer) : base(handle, transer)
        {
        }
    }
}
