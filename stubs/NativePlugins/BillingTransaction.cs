// Stand-in for the Voxel Busters BillingTransaction and its state enums: the store's answer to a purchase or restore.
namespace VoxelBusters.NativePlugins
{
	public enum eBillingTransactionState { PURCHASED, FAILED, RESTORED }

	public enum eBillingTransactionVerificationState { SUCCESS, FAILED }

	public class BillingTransaction
	{
		public string ProductIdentifier { get; }
		public eBillingTransactionState TransactionState { get; }
		public eBillingTransactionVerificationState VerificationState { get; }
		public string Error { get; }

		internal BillingTransaction(string productIdentifier, eBillingTransactionState state, string error)
		{
			ProductIdentifier = productIdentifier;
			TransactionState = state;
			VerificationState = error == null ? eBillingTransactionVerificationState.SUCCESS : eBillingTransactionVerificationState.FAILED;
			Error = error;
		}
	}
}
