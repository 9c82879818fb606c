/*
 * Builds the optional-functions settings tab: a currency picker, a zero-skip switch whose
 * skip-count picker slides in and out, and bank name and account number fields. OnCreateView only
 * inflates the layout; OnActivityCreated then loads each control from Settings.Instance and
 * attaches handlers that write every change straight back to it, so there is no separate save
 * step. Activity results are ignored, and each resume reports the screen through GAManager.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.OS;
using Android.Views;
using Android.Widget;

using SolleZa.Common;
using SolleZa.Droid.Activities.Adapters;
using SolleZa.Droid.Views;

namespace SolleZa.Droid.Fragments
{
    public class NbbangFragment : TKFragment
    {
        private Switch useZeroSkipSwitch;
        private Spinner skipCountSpinner;
        private View skipCountContainer;

        #region Constructors

        public NbbangFragment()
        {
        }
        
        #endregion

        #region Overrides

        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);
            Activity.Title = Title;

            // Currency
            if (Settings.Instance.CurrencyInfos != null)
            {
                // The adapter holds a list ordered by ISOCurrencySymbol, and the saved currency is
                // looked up in that same ordered Data so the spinner index matches.
                var adapter = new CurrencyAdapter(Activity, Settings.Instance.CurrencyInfos.OrderBy(c => c.ISOCurrencySymbol).ToList());

                var currencySpinner = View.FindViewById<Spinner>(Resource.Id.currency_spinner);
                currencySpinner.Adapter = adapter;
                if (Settings.Instance.CurrencyInfo != null)
                {
                    var index = adapter.Data.FindIndex(item => item.ISOCurrencySymbol == Settings.Instance.CurrencyInfo.ISOCurrencySymbol);
                    // A saved currency missing from the list gives -1 and leaves the spinner at
                    // its default position.
                    if (index >= 0)
                        currencySpinner.SetSelection(index);
                }
                currencySpinner.ItemSelected += (s, e) =>
                    {
                        // The selected position is read back through the sorted adapter, and the
                        // whole currency info is stored.
                        var selectedCurrency = (currencySpinner.Adapter as CurrencyAdapter)[e.Position];
                        Settings.Instance.CurrencyInfo = selectedCurrency;
                    };
            }

            // Use Zero Skip Switch
            skipCountContainer = View.FindViewById<ViewGroup>(Resource.Id.skipCountContainer);
            useZeroSkipSwitch = View.FindViewById<Switch>(Resource.Id.useZeroSkipSwitch);
            // Click fires after the switch has toggled, so Checked is already the new state here.
            useZeroSkipSwitch.Click += (s, e) =>
                {
                    var switchView = s as Switch;
                    if (switchView.Checked)
                    {
                        // Showing: the container is made visible first, then slides down from one
                        // switch height above its place to 0 while fading in, over 500 ms.
                        var translationAnimation = Android.Animation.ObjectAnimator.OfFloat(skipCountContainer, "translationY", -switchView.Height, 0);
                        var fadeInAnimation = Android.Animation.ObjectAnimator.OfFloat(skipCountContainer, "alpha", 0, 1);

                        var animationSet = new Android.Animation.AnimatorSet();
                        animationSet.SetDuration(500);
                        animationSet.PlayTogether(translationAnimation, fadeInAnimation);
                        skipCountContainer.Visibility = Android.Views.ViewStates.Visible;

                        animationSet.Start();
                    }
                    else
                    {
                        var translationAnimation = Android.Animation.ObjectAnimator.OfFloat(skipCountContainer, "translationY", 0, -switchView.Height);
                        var fadeOutAnimation = Android.Animation.ObjectAnimator.OfFloat(skipCountContainer, "alpha", 1, 0);

                        var animationSet = new Android.Animation.AnimatorSet();
                        animationSet.SetDuration(200);
                        animationSet.PlayTogether(translationAnimation, fadeOutAnimation);
                        // Hiding takes 200 ms and sets Gone only when the animation ends, so the
                        // fade-out stays visible.
                        animationSet.AnimationEnd += (s_, e_) => skipCountContainer.Visibility = Android.Views.ViewStates.Gone;

                        animationSet.Start();
                    }

                    Settings.Instance.UseZeroSkip = switchView.Checked;
                };
            // Setting Checked from code raises no Click, so the initial state is applied without
            // animation by setting visibility directly.
            useZeroSkipSwitch.Checked = Settings.Instance.UseZeroSkip;
            if (useZeroSkipSwitch.Checked)
                skipCountContainer.Visibility = ViewStates.Visible;
            else
                skipCountContainer.Visibility = ViewStates.Gone;

            var arrayList = new List<string>();
            for (int i = 0; i < 10; i++)
            {
                // i runs 0 to 9, giving 10, 100, up to 10^10; for i = 2 the amount is 1000 before
                // comma formatting, then it is inserted into the NumberCiphers text.
                var amount = DisplayHelper.GetStringWithComma((Math.Pow(10, (i + 1))).ToString());
                arrayList.Add(string.Format(SolleZa.Resourses.AppResources.NumberCiphers, amount));
            }

            var adapterZeroSkip = new ArrayAdapter<string>(Activity, Resource.Layout.support_simple_spinner_dropdown_item, arrayList);
            skipCountSpinner = View.FindViewById<Spinner>(Resource.Id.skipCountSpinner);
            skipCountSpinner.Adapter = adapterZeroSkip;

            // A saved count of N (1 to 10) maps to position N - 1, and the handler stores position
            // + 1 back, so position 0, labelled with 10, stores 1; a count of 0 or less leaves the
            // first entry selected.
            if (Settings.Instance.ZeroSkipCount > 0)
                skipCountSpinner.SetSelection(Settings.Instance.ZeroSkipCount - 1);
            skipCountSpinner.ItemSelected += (s, e) =>
            {
                Settings.Instance.ZeroSkipCount = e.Position + 1;
            };

            // Bank Info
            var bankingNameEditText = View.FindViewById<EditText>(Resource.Id.bankingNameEditText);
            // Saved text is restored only when not blank; afterwards every edit writes the full
            // text back.
            if (!string.IsNullOrWhiteSpace(Settings.Instance.BankName))
                bankingNameEditText.Text = Settings.Instance.BankName;
            bankingNameEditText.AfterTextChanged += (s, e) =>
            {
                var editText = s as EditText;
                Settings.Instance.BankName = editText.EditableText.ToString();
            };

            var accountNumberEditText = View.FindViewById<EditText>(Resource.Id.accountNumberEditText);
            if (!string.IsNullOrWhiteSpace(Settings.Instance.BankAccountNumber))
                accountNumberEditText.Text = Settings.Instance.BankAccountNumber;
            accountNumberEditText.AfterTextChanged += (s, e) =>
            {
                var editText = s as EditText;
                Settings.Instance.BankAccountNumber = editText.EditableText.ToString();
            };
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle bundle)
        {
            return inflater.Inflate(Resource.Layout.NbbangView, container, false);
        }

        /// <summary>
        /// Results forwarded from SettingsActivity are ignored by this tab.
        /// </summary>
        public override void OnActivityResult(int requestCode, Android.App.Result resultCode, Android.Content.Intent data)
        {
        }

        public override void OnResume()
        {
            base.OnResume();

            // Reported on every resume, not only on first creation.
            new SolleZa.Droid.Managers.GAManager(Activity).SendScreen(Global.ScreenName_Settings_OptionalFunction);
        }

        #endregion

        #region Properties
        
        /// <summary>
        /// Shown as the activity title once the tab's activity is created.
        /// </summary>
        public string Title { get { return SolleZa.Resourses.AppResources.OptionalFunctions; } }

        #endregion
    }
}
