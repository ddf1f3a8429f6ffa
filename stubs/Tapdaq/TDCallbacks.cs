// Stand-in for the Tapdaq TDCallbacks, TDAdEvent and TDVideoReward: the SDK's events and their arguments.
using System;

namespace Tapdaq
{
	public static class TDCallbacks
	{
		public static event Action TapdaqConfigLoaded;
		public static event Action<TDAdEvent> AdNotAvailable;
		public static event Action<TDAdEvent> AdClosed;
		public static event Action<TDVideoReward> RewardVideoValidated;

		internal static void RaiseConfigLoaded() => TapdaqConfigLoaded?.Invoke();
		internal static void RaiseAdNotAvailable() => AdNotAvailable?.Invoke(new TDAdEvent());
		internal static void RaiseAdClosed() => AdClosed?.Invoke(new TDAdEvent());
		internal static void RaiseRewardValidated() => RewardVideoValidated?.Invoke(new TDVideoReward { RewardValid = true });
	}

	/// <summary>An ad's event; the game reads nothing of it.</summary>
	public class TDAdEvent { }

	public class TDVideoReward
	{
		public bool RewardValid;
	}
}
