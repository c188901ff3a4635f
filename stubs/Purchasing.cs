// Stand-in for Unity IAP (UnityEngine.Purchasing) and its receipt validation: a store that answers
// every purchase unpaid unless a test's own call approved it. An approved purchase carries a Google
// Play receipt in Unity's JSON form; the validator refuses one that is not for the app's identifier.
// The tangle data holds no key, so no signature is checked.
using System.Text.Json;
using UnityEngine.Purchasing.Security;

namespace UnityEngine.Purchasing
{
	public enum ProductType
	{
		Consumable
	}

	public enum PurchaseProcessingResult
	{
		Complete
	}

	public enum InitializationFailureReason
	{
		PurchasingUnavailable
	}

	public enum PurchaseFailureReason
	{
		PaymentDeclined
	}

	public interface IStoreListener
	{
		void OnInitialized (IStoreController controller, IExtensionProvider extensions);

		void OnInitializeFailed (InitializationFailureReason error);

		PurchaseProcessingResult ProcessPurchase (PurchaseEventArgs args);

		void OnPurchaseFailed (Product product, PurchaseFailureReason failureReason);
	}

	public interface IStoreController
	{
		ProductCollection products { get; }

		void InitiatePurchase (Product product);
	}

	public interface IStoreExtension
	{
	}

	public interface IAppleExtensions : IStoreExtension
	{
		void RestoreTransactions (Action<bool> callback);
	}

	public interface IExtensionProvider
	{
		T GetExtension<T> () where T : IStoreExtension;
	}

	public class StandardPurchasingModule
	{
		public static StandardPurchasingModule Instance ()
		{
			return new StandardPurchasingModule ();
		}
	}

	public class ConfigurationBuilder
	{
		internal readonly List<Product> products = new List<Product> ();

		public static ConfigurationBuilder Instance (StandardPurchasingModule module)
		{
			return new ConfigurationBuilder ();
		}

		public ConfigurationBuilder AddProduct (string id, ProductType type)
		{
			products.Add (new Product { definition = new ProductDefinition { id = id, storeSpecificId = id } });
			return this;
		}
	}

	public class ProductDefinition
	{
		public string id, storeSpecificId;
	}

	public class Product
	{
		public ProductDefinition definition;
		public bool availableToPurchase = true;
		public string receipt;
	}

	public class ProductCollection
	{
		internal List<Product> all;

		public Product WithID (string id)
		{
			return all.Find (p => p.definition.id == id);
		}
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct { get; internal set; }
	}

	public static class UnityPurchasing
	{
		static readonly Dictionary<string, string> approved = new Dictionary<string, string> ();

		class Store : IStoreController, IExtensionProvider
		{
			internal IStoreListener listener;

			public ProductCollection products { get; internal set; }

			/// <summary>
			/// The outcome is delivered within this call and ProcessPurchase's result is ignored.
			/// Unity IAP reports a purchase later through the listener.
			/// </summary>
			public void InitiatePurchase (Product product)
			{
				string id = product.definition.id;
				if (!approved.Remove (id, out string packageName)) {
					Console.WriteLine ("Store: " + id + " unpaid");
					listener.OnPurchaseFailed (product, PurchaseFailureReason.PaymentDeclined);
					return;
				}
				Console.WriteLine ("Store: " + id + " paid");
				string order = Guid.NewGuid ().ToString ();
				string json = JsonSerializer.Serialize (new { packageName, productId = id, orderId = order });
				string payload = JsonSerializer.Serialize (new { json, signature = "" });
				product.receipt = JsonSerializer.Serialize (new { Store = "GooglePlay", TransactionID = order, Payload = payload });
				listener.ProcessPurchase (new PurchaseEventArgs { purchasedProduct = product });
			}

			public T GetExtension<T> () where T : IStoreExtension
			{
				return default (T);
			}
		}

		/// <summary>
		/// OnInitialized is called at once, before Initialize returns, and initialization never
		/// fails here. Unity IAP initializes asynchronously and can call OnInitializeFailed
		/// instead.
		/// </summary>
		public static void Initialize (IStoreListener listener, ConfigurationBuilder builder)
		{
			Console.WriteLine ("Store: initialised with " + string.Join (", ", builder.products.Select (p => p.definition.id)));
			var store = new Store { listener = listener, products = new ProductCollection { all = builder.products } };
			listener.OnInitialized (store, store);
		}

		/// <summary>
		/// For the tests alone: the next purchase of productId is paid, with a receipt for
		/// packageName.
		/// </summary>
		internal static void Approve (string productId, string packageName)
		{
			approved [productId] = packageName;
		}
	}

	/// <summary>
	/// Decodes JSON into dictionaries, lists, strings, doubles, bools and nulls.
	/// </summary>
	public static class MiniJson
	{
		public static object JsonDecode (string json)
		{
			using (var document = JsonDocument.Parse (json))
				return Convert (document.RootElement);
		}

		static object Convert (JsonElement e)
		{
			switch (e.ValueKind) {
			case JsonValueKind.Object:
				return e.EnumerateObject ().ToDictionary (p => p.Name, p => Convert (p.Value));
			case JsonValueKind.Array:
				return e.EnumerateArray ().Select (Convert).ToList ();
			case JsonValueKind.String:
				return e.GetString ();
			case JsonValueKind.Number:
				return e.GetDouble ();
			case JsonValueKind.True:
			case JsonValueKind.False:
				return e.GetBoolean ();
			default:
				return null;
			}
		}
	}
}

namespace UnityEngine.Purchasing.Security
{
	public interface IPurchaseReceipt
	{
	}

	public class GooglePlayReceipt : IPurchaseReceipt
	{
	}

	public class IAPSecurityException : Exception
	{
	}

	public static class GooglePlayTangle
	{
		public static byte[] Data ()
		{
			return new byte[0];
		}
	}

	public static class AppleTangle
	{
		public static byte[] Data ()
		{
			return new byte[0];
		}
	}

	public class CrossPlatformValidator
	{
		readonly string appId;

		public CrossPlatformValidator (byte[] googlePublicKey, byte[] appleRootCert, string appBundleId)
		{
			appId = appBundleId;
		}

		/// <summary>
		/// Throws IAPSecurityException unless the receipt is a Google Play receipt for the app.
		/// </summary>
		public IPurchaseReceipt[] Validate (string unityIAPReceipt)
		{
			try {
				var wrapper = (Dictionary<string, object>)MiniJson.JsonDecode (unityIAPReceipt);
				var payload = (Dictionary<string, object>)MiniJson.JsonDecode ((string)wrapper ["Payload"]);
				var json = (Dictionary<string, object>)MiniJson.JsonDecode ((string)payload ["json"]);
				if ((string)wrapper ["Store"] == "GooglePlay" && (string)json ["packageName"] == appId)
					return new IPurchaseReceipt[] { new GooglePlayReceipt () };
			} catch (Exception) {
				// a receipt that does not parse is refused below
			}
			throw new IAPSecurityException ();
		}
	}
}
