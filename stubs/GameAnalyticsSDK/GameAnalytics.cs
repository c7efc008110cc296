// Stands in for the GameAnalytics Unity SDK (GameAnalyticsSDK): prints each event and keeps it in Events.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace GameAnalyticsSDK
{
	public enum GAProgressionStatus { Start, Complete, Fail }

	public class GameAnalytics : MonoBehaviour
	{
		// Every event sent, as printed without the "GameAnalytics: " prefix (read by tests).
		public static List<string> Events = new List<string>();

		static void Record(string e)
		{
			Events.Add(e);
			Console.WriteLine("GameAnalytics: " + e);
		}

		public static void NewDesignEvent(string eventName) { Record("design " + eventName); }

		public static void NewDesignEvent(string eventName, float eventValue)
		{
			Record("design " + eventName + " " + eventValue.ToString(CultureInfo.InvariantCulture));
		}

		public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01)
		{
			Record("progression " + progressionStatus + " " + progression01);
		}
	}
}
