/*
 * Registers itself as the rate-my-app delegate on wake, always allows the dialog, and replaces its
 * message just before it appears.
 */
using UnityEngine;
using VoxelBusters.NativePlugins;

public class RateMyAppAdvanced:MonoBehaviour,IRateMyAppDelegate
{
	#region Unity Methods

	private void Awake ()
	{
		// Register delegate
		NPBinding.Utility.RateMyApp.Delegate	= this;
	}

	#endregion

	#region IRateMyAppDelegate Methods

	public bool CanShowRateMyAppDialog ()
	{
		return true;
	}

	public void OnBeforeShowingRateMyAppDialog ()
	{
		// Update message	
		NPSettings.Utility.RateMyApp.Message	= "My own localised message";
	}

	#endregion
}
