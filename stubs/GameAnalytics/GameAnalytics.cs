// Stand-in for the GameAnalytics SDK: each event is printed as one line instead of being sent.
using UnityEngine;

namespace GameAnalyticsSDK
{
	public enum GAProgressionStatus { Start, Complete }

	public static class GameAnalytics
	{
		/// <summary>
		/// Does nothing in this stub, whereas the real SDK initialises itself from its settings.
		/// </summary>
		public static void Initialize() { }

		public static void NewDesignEvent(string eventName) => Debug.Log("GameAnalytics design: " + eventName);

		public static void NewDesignEvent(string eventName, float value) => Debug.Log("GameAnalytics design: " + eventName + " " + value);

		public static void NewBusinessEvent(string currency, int amount, string itemType, string itemId, string cartType) =>
			Debug.Log("GameAnalytics business: " + currency + " " + amount + " " + itemType + " " + itemId + " " + cartType);

		public static void NewProgressionEvent(GAProgressionStatus status, string progression) =>
			Debug.Log("GameAnalytics progression: " + status + " " + progression);
	}
}
