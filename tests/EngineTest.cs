using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The engine stand-in is one static engine: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of every test: the engine starts clean (no objects, scenes, assets or input, a new data
/// folder) and the analytics and ad stand-ins forget what they recorded.
/// </summary>
public abstract class EngineTest
{
	protected EngineTest()
	{
		Engine.Reset();
		GameAnalyticsSDK.GameAnalytics.DesignEvents.Clear();
		VRAd.Toolkit.Reported.Clear();
	}

	/// <summary>Registers the example's layers, prefabs and scenes and loads the named one as the player would.</summary>
	protected static void LoadExampleScene(string name)
	{
		Scenes.Register();
		if (name == "Logo") {
			Engine.LoadFirstScene();
		} else {
			Application.LoadLevel(name);
			Engine.Step();
		}
	}

	/// <summary>Starts from the logo and runs until the main menu is up.</summary>
	protected static void ToMainMenu()
	{
		LoadExampleScene("Logo");
		RunUntil(() => Application.loadedLevelName == "MainMenu", 600);
	}

	/// <summary>In the main menu, looks down at the Start bar (turned by yaw) until the run begins.</summary>
	protected static void StartFromMenu(float yaw = 0)
	{
		Scenes.Look(20, yaw);
		RunUntil(() => Application.loadedLevelName == "Gameplay", 600);
	}

	/// <summary>Runs frames until the condition holds; fails the test when it never does.</summary>
	protected static void RunUntil(Func<bool> condition, int maxFrames = 3000)
	{
		Assert.True(Engine.RunUntil(condition, maxFrames), "condition not reached within " + maxFrames + " frames");
	}

	/// <summary>The design event names recorded by the analytics stand-in, in order.</summary>
	protected static List<string> DesignEventNames()
	{
		return GameAnalyticsSDK.GameAnalytics.DesignEvents.ConvertAll(e => e.Key);
	}
}
