// Stand-in for the Voxel Busters Utility service and its RateMyApp: the review request prints its message.
using UnityEngine;

namespace VoxelBusters.NativePlugins
{
	public class Utility
	{
		public RateMyApp RateMyApp { get; } = new RateMyApp();
	}

	public class RateMyApp
	{
		IRateMyAppDelegate rateDelegate;

		public IRateMyAppDelegate Delegate { set { rateDelegate = value; } }

		/// <summary>Asks the delegate, lets it update the message, then "shows" the dialog as a printed line.</summary>
		public void AskForReviewNow()
		{
			if (rateDelegate != null)
			{
				if (!rateDelegate.CanShowRateMyAppDialog()) return;
				rateDelegate.OnBeforeShowingRateMyAppDialog();
			}
			Debug.Log("Rate my app: " + NPSettings.Utility.RateMyApp.Message);
		}
	}

	/// <summary>Implemented by the game: decides on and prepares the rating dialog.</summary>
	public interface IRateMyAppDelegate
	{
		bool CanShowRateMyAppDialog();
		void OnBeforeShowingRateMyAppDialog();
	}
}
