// Stand-in for Xamarin.InAppBilling (a billing service): connects and lists the asked products, answers every purchase unpaid.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Xamarin.InAppBilling.Utilities
{
	// Only needs to exist: a file names it in a using directive.
	internal static class NamespaceUtilities { }
}

namespace Xamarin.InAppBilling
{
	using Android.App;
	using Android.Content;

	public static class ReservedTestProductIDs
	{
		public const string Purchased = "android.test.purchased";
		public const string Canceled = "android.test.canceled";
		public const string Refunded = "android.test.refunded";
		public const string Unavailable = "android.test.item_unavailable";
	}

	public static class ItemType
	{
		public const string InAppPurchase = "inapp";
	}

	public class Product
	{
		public string ProductId { get; set; }
	}

	public class Purchase
	{
		public string ProductId { get; set; }
		public int PurchaseState { get; set; }
	}

	public enum InAppBillingErrorType
	{
		UnknownError,
		BillingNotSupported,
	}

	public delegate void InAppBillingErrorDelegate(InAppBillingErrorType error, string message);

	public class InAppBillingServiceConnection
	{
		public InAppBillingServiceConnection(Activity activity, string publicKey) { }

		public InAppBillingHandler BillingHandler { get; private set; }

		public event Action OnConnected;
#pragma warning disable CS0067 // the service never fails here
		public event InAppBillingErrorDelegate OnInAppBillingError;
#pragma warning restore CS0067

		/// <summary>
		/// Unlike the real library, which binds the billing service and raises OnConnected later,
		/// this stub creates the handler and raises OnConnected at once, inside Connect.
		/// </summary>
		public void Connect()
		{
			BillingHandler = new InAppBillingHandler();
			OnConnected?.Invoke();
		}

		public void Disconnect() { }
	}

	public class InAppBillingHandler
	{
		private readonly List<Purchase> m_purchases = new List<Purchase>();

		public event Action<int, string> BuyProductError;
		public event Action<int, Purchase, string, string> OnProductPurchased;
#pragma warning disable CS0067 // the service never raises these here
		public event Action<int, string> OnProductPurchasedError;
		public event Action<Purchase, string, string> OnPurchaseFailedValidation;
		public event Action<string> InAppBillingProcesingError;
#pragma warning restore CS0067

		/// <summary>
		/// Unlike the real query, this asks no store: it returns an already finished task holding a
		/// bare product for every asked id.
		/// </summary>
		public Task<IList<Product>> QueryInventoryAsync(IList<string> skuList, string itemType)
		{
			IList<Product> products = new List<Product>();
			foreach (string sku in skuList)
				products.Add(new Product { ProductId = sku });
			return Task.FromResult(products);
		}

		public IList<Purchase> GetPurchases(string itemType) { return new List<Purchase>(m_purchases); }

		public bool ConsumePurchase(Purchase purchase) { return m_purchases.Remove(purchase); }

		// Every purchase is answered unpaid: response 1, user cancelled.
		public void BuyProduct(Product product) { BuyProductError?.Invoke(1, product.ProductId); }

		public void HandleActivityResult(int requestCode, Result resultCode, Intent data) { }

		// For a test's own call only: the one way a purchase gets recorded.
		public void RecordPurchase(string productId)
		{
			var purchase = new Purchase { ProductId = productId, PurchaseState = 0 };
			m_purchases.Add(purchase);
			OnProductPurchased?.Invoke(0, purchase, "", "");
		}
	}
}
