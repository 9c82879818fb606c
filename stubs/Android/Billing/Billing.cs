// Stand-in for Google Play in-app billing as the Xamarin.InAppBilling component offers it: a service connection
// made with the app's licence key, and a handler that buys, reports and consumes products. The store's purchase
// screen is an activity that answers at once: unpaid, unless a test called PlayStore.PayNext for that product.
// No licence key exists here and none is made: the store signs nothing, so nothing is checked against the key.
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;

namespace Xamarin.InAppBilling
{
	public static class ItemType
	{
		public const string Product = "inapp";
	}

	public static class BillingResult
	{
		public const int OK = 0, BillingUnavailable = 3, ItemAlreadyOwned = 7;
	}

	public class Purchase
	{
		public string ProductId { get; set; }
		public string PurchaseToken { get; set; }
	}

	public class InAppBillingServiceConnection : Java.Lang.Object
	{
		readonly Activity activity;

		// The key would check the store's signatures; this store signs nothing.
		public InAppBillingServiceConnection(Activity activity, string publicKey) { this.activity = activity; }

		public bool Connected { get; private set; }
		public BillingHandler BillingHandler { get; private set; }
		public event Action OnConnected;

		public void Connect()
		{
			if (Connected)
				return;
			Connected = true;
			BillingHandler = new BillingHandler(activity);
			StandIn.Loop.Post(() => OnConnected?.Invoke());
		}

		public void Disconnect()
		{
			Connected = false;
			BillingHandler = null;
		}
	}

	public class BillingHandler
	{
		internal const int PurchaseRequestCode = 1001;
		readonly Activity activity;

		internal BillingHandler(Activity activity) { this.activity = activity; }

		public event Action<Purchase> OnProductPurchased;
		public event Action<int, string> OnProductPurchasedError;

		// Opens the store's purchase screen; its answer comes back through the activity's OnActivityResult.
		public void BuyProduct(string productId, string itemType, string payload)
		{
			var intent = new Intent(activity, typeof(PurchaseActivity)).PutExtra(PurchaseActivity.ProductId, productId);
			activity.StartActivityForResult(intent, PurchaseRequestCode);
		}

		public void HandleActivityResult(int requestCode, Result resultCode, Intent data)
		{
			if (requestCode != PurchaseRequestCode || data == null)
				return;
			var productId = data.Extras.GetString(PurchaseActivity.ProductId);
			var response = data.Extras.GetInt(PurchaseActivity.ResponseCode, BillingResult.BillingUnavailable);
			if (resultCode == Result.Ok && response == BillingResult.OK)
				OnProductPurchased?.Invoke(new Purchase { ProductId = productId, PurchaseToken = data.Extras.GetString(PurchaseActivity.Token) });
			else
				OnProductPurchasedError?.Invoke(response, productId);
		}

		public bool ConsumePurchase(Purchase purchase) => PlayStore.Owned.Remove(purchase.ProductId);
	}

	public static class PlayStore
	{
		internal static readonly HashSet<string> PaidNext = new HashSet<string>(), Owned = new HashSet<string>();

		// Test-only: the next purchase of this product is answered paid.
		public static void PayNext(string productId) => PaidNext.Add(productId);
	}

	// The store's purchase screen.
	public class PurchaseActivity : Activity
	{
		internal const string ProductId = "productId", ResponseCode = "RESPONSE_CODE", Token = "purchaseToken";

		protected override void OnCreate(Bundle savedInstanceState)
		{
			var productId = Intent.Extras.GetString(ProductId);
			var data = new Intent(this, typeof(PurchaseActivity)).PutExtra(ProductId, productId);
			var response = !PlayStore.PaidNext.Remove(productId) ? BillingResult.BillingUnavailable
				: PlayStore.Owned.Add(productId) ? BillingResult.OK : BillingResult.ItemAlreadyOwned;
			data.PutExtra(ResponseCode, response);
			if (response == BillingResult.OK)
				data.PutExtra(Token, Guid.NewGuid().ToString("N"));
			StandIn.Print("billing: " + productId + (response == BillingResult.OK ? " paid" : " unpaid"));
			SetResult(response == BillingResult.OK ? Result.Ok : Result.Canceled, data);
			Finish();
		}
	}
}
