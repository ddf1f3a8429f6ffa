// Stand-in for the Voxel Busters NPBinding: the static entry to the plug-in's services.
using VoxelBusters.NativePlugins;

/// <summary>The plug-in's services, one object each.</summary>
public static class NPBinding
{
	public static Billing Billing { get; private set; }
	public static CloudServices CloudServices { get; private set; }
	public static GameServices GameServices { get; private set; }
	public static NetworkConnectivity NetworkConnectivity { get; private set; }
	public static Utility Utility { get; private set; }

	static NPBinding() { Reset(); }

	/// <summary>Host/tests: a fresh device — signed out, no recorded purchases, the cloud store re-read
	/// from CloudServices.StorePath on first use (its event armed again), no rating delegate.</summary>
	public static void Reset()
	{
		Billing = new Billing();
		CloudServices = new CloudServices();
		GameServices = new GameServices();
		NetworkConnectivity = new NetworkConnectivity();
		Utility = new Utility();
	}
}
