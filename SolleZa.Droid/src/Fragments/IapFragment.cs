/*
 * OnCreate opens the billing connection and attaches the purchase handlers once it connects.
 * OnActivityCreated wires the remove-ads, donation and instructions buttons, and the two purchase
 * buttons buy through Buy. OnActivityResult passes billing results back to the connection,
 * OnProductPurchased applies each purchase and reports it, and OnDestroy closes the connection.
 */
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;

using SolleZa.Common;
using SolleZa.Droid.Activities;
using SolleZa.Droid.Helpers;
using SolleZa.Droid.Views;
using SolleZa.Models;
using SolleZa.Resourses;
using Xamarin.InAppBilling;

namespace SolleZa.Droid.Fragments
{
    /// <summary>
    /// The second settings tab: remove ads, donations (DonationDialog) and the instructions again.
    /// Purchases go through Google Play billing; a paid one is sent to the server as a receipt.
    /// </summary>
    public class IapFragment : TKFragment
    {
        /// <summary>
        /// Maps each button in the donation dialog to the product it buys; a new donation needs
        /// both a button id and an entry here.
        /// </summary>
        static readonly Dictionary<int, string> donationProducts = new Dictionary<int, string>
        {
            { Resource.Id.donation_once_1900, Global.IAP_Donation_Once_1900 },
            { Resource.Id.donation_once_3900, Global.IAP_Donation_Once_3900 },
            { Resource.Id.donation_once_4900, Global.IAP_Donation_Once_4900 },
            { Resource.Id.donation_once_9900, Global.IAP_Donation_Once_9900 },
            { Resource.Id.donation_once_29000, Global.IAP_Donation_Once_29000 },
            { Resource.Id.donation_once_49000, Global.IAP_Donation_Once_49000 },
            { Resource.Id.donation_once_99000, Global.IAP_Donation_Once_99000 },
        };

        private InAppBillingServiceConnection billingConnection;
        private Button removeAdsButton;

        #region Overrides

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // The app's Google Play licence key is kept in five parts.
            var publicKey = Global.GoogleAppLicenseKey_1 + Global.GoogleAppLicenseKey_2 + Global.GoogleAppLicenseKey_3 + Global.GoogleAppLicenseKey_4 + Global.GoogleAppLicenseKey_5;
            // The handlers hang on BillingHandler, so they are attached in OnConnected rather than
            // here.
            billingConnection = new InAppBillingServiceConnection(Activity, publicKey);
            billingConnection.OnConnected += () =>
            {
                billingConnection.BillingHandler.OnProductPurchased += OnProductPurchased;
                // A failed purchase only shows a short toast; the response code and product id are
                // not used.
                billingConnection.BillingHandler.OnProductPurchasedError += (response, productId) =>
                    Toast.MakeText(Activity, AppResources.Failure, ToastLength.Short).Show();
            };
            billingConnection.Connect();
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle bundle)
        {
            return inflater.Inflate(Resource.Layout.IapView, container, false);
        }

        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);
            Activity.Title = AppResources.Settings;

            removeAdsButton = View.FindViewById<Button>(Resource.Id.removeAdsButton);
            // Disabled when ads are already removed, so that product cannot be bought twice.
            removeAdsButton.Enabled = !Global.RemoveBanner;
            removeAdsButton.Click += (s, e) => Buy(Global.IAP_Remove_AD_4900);

            View.FindViewById<Button>(Resource.Id.donationButton).Click += (s, e) =>
            {
                var dialog = new DonationDialog(Activity);
                dialog.Show();
                // Each foreach iteration has its own product variable, so every button buys its
                // own product id.
                foreach (var product in donationProducts)
                    ((Button)dialog.Window.FindViewById(product.Key)).Click += (s_, e_) =>
                    {
                        // The dialog closes before the purchase flow starts.
                        dialog.Dismiss();
                        Buy(product.Value);
                    };
            };

            View.FindViewById<Button>(Resource.Id.instructionsButton).Click += (s, e) =>
            {
                var intent = new Intent(Activity, typeof(InstructionsActivity));
                intent.PutExtra(InstructionsActivity.HiddenCancelButton, false);
                // The result comes back to OnActivityResult, which keeps it away from the billing
                // handler.
                StartActivityForResult(intent, SettingsActivity.REQ_INSTRUCTION);
            };
        }

        public override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            // A request made by a fragment comes back with the fragment's index above REQ_MASK.
            if (requestCode % SettingsActivity.REQ_MASK != SettingsActivity.REQ_INSTRUCTION)
                billingConnection.BillingHandler?.HandleActivityResult(requestCode, resultCode, data);
        }

        public override void OnResume()
        {
            base.OnResume();

            new SolleZa.Droid.Managers.GAManager(Activity).SendScreen(Global.ScreenName_Settings_Settings);
        }

        public override void OnDestroy()
        {
            // Disconnects before base.OnDestroy, so the billing service is released together with
            // the fragment.
            billingConnection.Disconnect();
            base.OnDestroy();
        }

        #endregion

        private void Buy(string productId)
        {
            // A tap before the connection is up does nothing; no developer payload is sent.
            if (billingConnection.Connected)
                billingConnection.BillingHandler.BuyProduct(productId, ItemType.Product, string.Empty);
        }

        private async void OnProductPurchased(Purchase purchase)
        {
            // Only the remove-ads product changes the app; every other product is a donation.
            if (purchase.ProductId == Global.IAP_Remove_AD_4900)
            {
                Global.RemoveBanner = true;
                // The banner sits in the activity that made it, the main screen.
                GoogleAdsHelper.RemoveBanner(GoogleAdsHelper.AdView?.Context as Activity ?? Activity);
                // Disabled at once, matching the state that OnActivityCreated sets from
                // Global.RemoveBanner.
                removeAdsButton.Enabled = false;
            }
            else
            {
                // A donation is consumed so that it can be given again.
                billingConnection.BillingHandler.ConsumePurchase(purchase);
            }

            // Both kinds of purchase are reported with the device id, product id and purchase
            // token, after the purchase has been applied.
            await RequestManager.Instance.SendReceipt(new AosReceipt { DeviceId = Global.Device.Id, ProductId = purchase.ProductId, PurchaseToken = purchase.PurchaseToken });
        }
    }
}
