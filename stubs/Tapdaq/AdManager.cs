// Stand-in for the Tapdaq AdManager: ads are "ready" once loaded and "shown" as a printed line, no ad network.
using UnityEngine;

namespace Tapdaq
{
	public static class AdManager
	{
		static bool interstitialReady, rewardedReady;

		/// <summary>The configuration is "loaded" at once.</summary>
		public static void Init() => TDCallbacks.RaiseConfigLoaded();

		public static void LoadInterstitial() => interstitialReady = true;

		public static bool IsInterstitialReady() => interstitialReady;

		public static void ShowInterstitial()
		{
			if (!interstitialReady) { TDCallbacks.RaiseAdNotAvailable(); return; }
			interstitialReady = false;
			Debug.Log("Tapdaq: interstitial ad shown");
			TDCallbacks.RaiseAdClosed();
		}

		public static void LoadRewardedVideo() => rewardedReady = true;

		public static bool IsRewardedVideoReady() => rewardedReady;

		/// <summary>Shows the ready video, watched to the end: the reward is valid.</summary>
		public static void ShowRewardVideo()
		{
			if (!rewardedReady) { TDCallbacks.RaiseAdNotAvailable(); return; }
			rewardedReady = false;
			Debug.Log("Tapdaq: rewarded video shown");
			TDCallbacks.RaiseRewardValidated();
			TDCallbacks.RaiseAdClosed();
		}
	}
}
