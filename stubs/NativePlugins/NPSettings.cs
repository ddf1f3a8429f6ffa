// Stand-in for the Voxel Busters NPSettings: the plug-in's settings asset, filled in by the host.
using VoxelBusters.NativePlugins;

/// <summary>The plug-in's settings.</summary>
public static class NPSettings
{
	public static BillingSettings Billing { get; } = new BillingSettings();
	public static UtilitySettings Utility { get; } = new UtilitySettings();
}

namespace VoxelBusters.NativePlugins
{
	/// <summary>The store's product list, in the settings' order.</summary>
	public class BillingSettings
	{
		public BillingProduct[] Products { get; set; } = new BillingProduct[0];
	}

	public class UtilitySettings
	{
		public RateMyAppSettings RateMyApp { get; } = new RateMyAppSettings();
	}

	public class RateMyAppSettings
	{
		public string Message { get; set; } = "Enjoying the game? Please rate it.";
	}
}
