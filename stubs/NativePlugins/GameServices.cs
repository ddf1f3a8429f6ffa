// Stand-in for the Voxel Busters GameServices: a local player and in-memory achievements, no server.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace VoxelBusters.NativePlugins
{
	public class GameServices
	{
		public LocalUser LocalUser { get; } = new LocalUser();

		readonly Dictionary<string, double> progress = new Dictionary<string, double>();

		public void ReportProgressWithGlobalID(string globalID, double progressPercent, Action<bool, string> onCompletion)
		{
			progress[globalID] = progressPercent;
			Debug.Log("Achievement " + globalID + ": " + progressPercent + "%");
			onCompletion?.Invoke(true, null);
		}

		/// <summary>Prints the recorded achievements.</summary>
		public void ShowAchievementsUI(Action<string> onCompletion)
		{
			Debug.Log("Achievements: " + progress.Count);
			foreach (var kv in progress) Debug.Log("Achievement " + kv.Key + ": " + kv.Value + "%");
			onCompletion?.Invoke(null);
		}
	}

	/// <summary>The device's player.</summary>
	public class LocalUser
	{
		public bool IsAuthenticated { get; private set; }

		/// <summary>Signs in at once and calls back with success.</summary>
		public void Authenticate(Action<bool, string> onCompletion)
		{
			IsAuthenticated = true;
			onCompletion?.Invoke(true, null);
		}

		public override string ToString() => "LocalUser (authenticated: " + IsAuthenticated + ")";
	}
}
