// Stand-in for the Voxel Busters Billing service: a store that answers unpaid unless a test records a purchase.
using System;
using System.Collections.Generic;
using System.Linq;

namespace VoxelBusters.NativePlugins
{
	public class Billing
	{
		public static event Action<BillingProduct[], string> DidFinishRequestForBillingProductsEvent;
		public static event Action<BillingTransaction> DidFinishProductPurchaseEvent;
		public static event Action<BillingTransaction[], string> DidFinishRestoringPurchasesEvent;

		readonly List<string> purchased = new List<string>();

		/// <summary>Tests only: the store will treat this product as paid for.</summary>
		public void RecordPurchaseForTest(string productIdentifier)
		{
			if (!purchased.Contains(productIdentifier)) purchased.Add(productIdentifier);
		}

		/// <summary>Answers with the settings' products.</summary>
		public void RequestForBillingProducts(BillingProduct[] products)
		{
			// The products argument is ignored here: the event always carries the settings'
			// product list and no error, where the real service asks the store about the products
			// it is given.
			DidFinishRequestForBillingProductsEvent?.Invoke(NPSettings.Billing.Products, null);
		}

		public void BuyProduct(BillingProduct product)
		{
			BillingTransaction t = IsProductPurchased(product)
				? new BillingTransaction(product.ProductIdentifier, eBillingTransactionState.PURCHASED, null)
				: new BillingTransaction(product?.ProductIdentifier, eBillingTransactionState.FAILED, "Payment not completed");
			DidFinishProductPurchaseEvent?.Invoke(t);
		}

		public void RestorePurchases()
		{
			BillingTransaction[] ts = purchased.Select(id => new BillingTransaction(id, eBillingTransactionState.RESTORED, null)).ToArray();
			DidFinishRestoringPurchasesEvent?.Invoke(ts, null);
		}

		public BillingProduct GetStoreProduct(string productIdentifier) =>
			NPSettings.Billing.Products?.FirstOrDefault(p => p.ProductIdentifier == productIdentifier);

		public bool IsProductPurchased(BillingProduct product) =>
			product != null && purchased.Contains(product.ProductIdentifier);
	}
}
