// Stand-in for the GameAnalytics SDK (outside analytics service): design events are recorded and
// printed as log lines; no server is contacted.
using System.Collections.Generic;
using UnityEngine;

namespace GameAnalyticsSDK
{
	public static class GameAnalytics
	{
		/// <summary>Every design event sent, with its value when one was given.</summary>
		public static readonly List<KeyValuePair<string, float?>> DesignEvents = new List<KeyValuePair<string, float?>>();

		public static void NewDesignEvent(string eventName)
		{
			DesignEvents.Add(new KeyValuePair<string, float?>(eventName, null));
			Debug.Log("GameAnalytics design event: " + eventName);
		}

		public static void NewDesignEvent(string eventName, float eventValue)
		{
			DesignEvents.Add(new KeyValuePair<string, float?>(eventName, eventValue));
			Debug.Log("GameAnalytics design event: " + eventName + " = " + eventValue);
		}
	}

	/// <summary>A game of a studio's account, as Studio lists it.</summary>
	public class Game
	{
		public Game(string name)
		{
			Name = name;
		}

		public string Name { get; private set; }
	}
}
