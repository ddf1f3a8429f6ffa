// Stand-in for the Voxel Busters BillingProduct: one product of the store.
namespace VoxelBusters.NativePlugins
{
	public class BillingProduct
	{
		public string Name { get; }
		public string ProductIdentifier { get; }
		public float Price { get; }
		public string LocalizedPrice { get; }
		public string CurrencyCode { get; }

		public BillingProduct(string name, string productIdentifier, float price, string localizedPrice, string currencyCode)
		{
			Name = name; ProductIdentifier = productIdentifier; Price = price;
			LocalizedPrice = localizedPrice; CurrencyCode = currencyCode;
		}

		public override string ToString() => ProductIdentifier;
	}
}
