/*
 * Reports an achievement as fully complete to the native game services, using the chapter name at
 * a given index in DataManager.chapterName as the achievement's global ID.
 */
using UnityEngine;
using VoxelBusters.NativePlugins;
using VoxelBusters.Utility;

public class AchievementManagerScript : MonoBehaviour
{
	public void openAchievement(int index)
	{
		print("openAchivment  " + DataManager.chapterName[index]);
		ReportProgressWithGlobalID(DataManager.chapterName[index]);
	}

	/// <summary>
	/// Reports the achievement progress with achievement id.
	/// </summary>
	/// <param name="_achievementGID">Achievement GID.</param>
	private void ReportProgressWithGlobalID(string _achievementGID)
	{
		// Progress 100 marks the achievement as complete; the callback only logs the outcome and
		// any error text.
		NPBinding.GameServices.ReportProgressWithGlobalID(_achievementGID, 100, (bool _status, string _error) =>
		   {
			   if (_status)
			   {
				   print(string.Format("Request to report progress of achievement with GID= {0} finished successfully.", _achievementGID));
			   }
			   else
			   {
				   print(string.Format("Request to report progress of achievement with GID= {0} failed.", _achievementGID));
				   print(string.Format("Error= {0}.", _error));
			   }
		   });
	}
}
