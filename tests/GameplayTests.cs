/*
 * Plays whole runs through the real scene flow and checks them from outside. GameplayTest.StartRun
 * goes from the main menu into Gameplay, first turning the head to the other character's bar when
 * needed, and keeps the spawned player's Baselamper in Lamper. The tests then advance the engine
 * with Engine.Run, Engine.Step or RunUntil, steer with Scenes.Look, and listen to GamePlayLogic's
 * LogicEvent. They assert on position, pools, music, score and design events. StartRun must come
 * before Lamper, Ahead or PlayerSounds are used, because all three read the stored player.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>A run started the player's way: the logo, the main menu's Start bar, then Gameplay.</summary>
public abstract class GameplayTest : EngineTest
{
	/// <summary>
	/// Set only by StartRun from GameManager.instance.player, so it is null until a run has
	/// started.
	/// </summary>
	protected Baselamper Lamper;

	/// <summary>
	/// For any name other than the default, the head turns 30 degrees and the run waits up to 400
	/// steps for the selection to read that exact name before the Start bar is used.
	/// </summary>
	protected void StartRun(string character = "LamperOriginal")
	{
		ToMainMenu();
		// The other character's bar stands to the right.
		if (character != "LamperOriginal") {
			Scenes.Look(0, 30);
			RunUntil(() => GameManager.instance.selectedLamper == character, 400);
		}
		StartFromMenu();
		// One step after starting, before the player is read from GameManager.instance.
		Engine.Step();
		Lamper = GameManager.instance.player.GetComponent<Baselamper>();
	}

	/// <summary>
	/// A point straight down the tunnel at the player's x and y: with the player at z 5, Ahead(10)
	/// gives z 15.
	/// </summary>
	protected Vector3 Ahead(float distance)
	{
		return Lamper.transform.position + Vector3.forward * distance;
	}

	/// <summary>
	/// The clips the player's AudioSource has recorded as one-shots; the death test looks its
	/// deathSound up in this list.
	/// </summary>
	protected List<AudioClip> PlayerSounds()
	{
		return Lamper.GetComponent<AudioSource>().playedOneShots;
	}
}

public class GameplayTests : GameplayTest
{
	[Fact]
	public void ThePlayerFliesDownTheTunnelSteeredByTheHeadWithTheCameraBehind()
	{
		StartRun();
		float startZ = Lamper.transform.position.z;
		// Ninety steps looking ahead, then ten with the head turned. The turn must steer the
		// player to x 1 while z advances about 20 units in total.
		Engine.Run(90);
		Scenes.Look(0, 30);
		Engine.Run(10);

		Vector3 position = Lamper.transform.position;
		Assert.InRange(position.z - startZ, 19.9f, 20.5f);
		Assert.Equal(1f, position.x, 2);
		// The stored distance is the float distance truncated toward zero, so 19.8 traveled is
		// stored as 19.
		Assert.Equal((int)Lamper.distanceTraveled, GameManager.instance.distance);
		Assert.True(GameManager.instance.distance >= 19);
		Assert.True(Lamper.forwardSpeed > 10f);
		Transform camera = Lamper.CameraHolder.transform;
		// The camera holder trails 2 units behind along the turned view. At a 30 degree turn that
		// is 2 × cos 30° ≈ 1.732 units back on z, checked to 3 decimals.
		Assert.Equal(position.z - 2f * Mathf.Cos(30 * Mathf.Deg2Rad), camera.position.z, 3);
	}

	[Fact]
	public void TheTunnelRingsThemedPipesFilledFromTheirPoolsAndSwitchesSongs()
	{
		StartRun();
		List<string> pipes = new List<string>();
		// Records each pipe the player enters, by the name in its PipeEntered notification, so the
		// whole order can be compared at the end.
		Object.FindObjectOfType<GamePlayLogic>().LogicEvent += info => {
			if ((string)info["Type"] == "Notification" && (string)info["Notification"] == "PipeEntered") {
				pipes.Add((string)info["Pipe"]);
			}
		};
		AudioSource music = AudioManager.instance.GetComponent<AudioSource>();
		GameObject grassPool = GameObject.FindGameObjectWithTag("GrassObstaclePool");
		// Counts grass obstacles still under the pool, inactive ones included. A count below the
		// starting one means some were laid out in the tunnel.
		System.Func<int> grassAtHome = () => grassPool.GetComponentsInChildren<Obstacle>(true).Length;
		int grassObstacles = grassAtHome();
		// Five spawn points for the pool's three two-step sequences: the step left over goes back.
		Transform grassPoints = GameObject.FindGameObjectWithTag("GrassPipe").GetComponentInChildren<SpawnSpawnPoints>().transform;
		for (int i = 0; i < 3; i++) {
			// DestroyImmediate, so the three spawn points are gone before the first pipe is laid
			// out rather than at the end of a step.
			Object.DestroyImmediate(grassPoints.GetChild(0).gameObject);
		}

		// Entering the second pipe must bring TreasureSong within 60 more steps. The third pipe is
		// Grass, and its obstacles must have left the pool by the time it is entered.
		RunUntil(() => pipes.Count == 2, 1000);
		RunUntil(() => music.clip.name == "TreasureSong", 60);
		RunUntil(() => pipes.Count == 3, 1000);
		Assert.True(grassAtHome() < grassObstacles, "no grass obstacle was laid out in the tunnel");
		// By the ninth pipe the ring has wrapped back to Ice, and every grass obstacle must be
		// home again.
		RunUntil(() => pipes.Count == 9, 1000);

		string[] ring = { "Ice", "Treasure", "Grass", "Treasure", "Earth", "Treasure", "Lava", "Treasure", "Ice" };
		Assert.Equal(System.Array.ConvertAll(ring, theme => theme + "Pipe"), pipes);
		Assert.Equal(grassObstacles, grassAtHome());
		Assert.Contains("Gameplay:Action:Sleep", DesignEventNames());
		ObstacleSequenceLogicListener grassSequences = grassPool.GetComponent<ObstacleSequenceLogicListener>();
		// Three draws in a row must each find a sequence, so all three sequences are available
		// again after the grass pipe.
		for (int i = 0; i < 3; i++) {
			Assert.NotNull(grassSequences.GetRandomObstacleSequenceFromPool());
		}
	}

	[Fact]
	public void ARunCollectsCoinsUntilAnObstacleKillsThePlayerAndTheDistanceIsStored()
	{
		StartRun();
		// A one-second shield, so the first rocks after the first coin combo hit.
		Lamper.SpeedBoostDuration = 1f;
		bool shielded = false;
		// Samples invincibility on every step, because a one-second shield would already be over
		// by the time of the death.
		RunUntil(() => {
			shielded |= Lamper.invincibility;
			return !GameManager.instance.isAlive;
		}, 500);

		Assert.True(shielded);
		Assert.True(GameManager.instance.coins >= 3);
		Assert.True(GameManager.instance.distance > 20);
		// The run's distance must be the first entry of the stored scores.
		Assert.Equal(GameManager.instance.distance, ScoreManager.instance.GetAllScores()[0]);
		Assert.Contains(Lamper.deathSound, PlayerSounds());
		List<string> events = DesignEventNames();
		Assert.Single(events, name => name.StartsWith("KilledBy:"));
		Assert.Contains("PowerUp:Soft", events);
		Assert.Contains("PowerUp:Hard", events);

		// The tally counts the few coins down to none in about 1.5 s and says so once.
		int tallies = 0;
		Object.FindObjectOfType<GamePlayLogic>().LogicEvent += info => {
			if ((string)info["Type"] == "Action" && (string)info["Action"] == "UpdateScore") {
				tallies++;
			}
		};
		// A hundred steps for the tally to finish. The score text must then show ScoreFinal
		// truncated, so 42.7 shows as "42".
		Engine.Run(100);
		Assert.Equal(((int)Lamper.ScoreFinal).ToString(), GameObject.Find("Score").GetComponent<TextMesh>().text);
		Assert.Equal(0, GameManager.instance.coins);
		Assert.Equal(1, tallies);
	}

	[Fact]
	public void MenuMusicFadesOutForTheRunWhoseFirstPipeSongFadesIn()
	{
		ToMainMenu();
		AudioSource menu = GameObject.Find("MenuMusic").GetComponent<AudioSource>();
		Engine.Run(51);
		Assert.InRange(menu.volume, 0.4f, 0.6f);
		Assert.True(menu.isPlaying);
		// Starting the run must first put the menu music back to full volume, so the fade-out
		// begins at 1 and is near half after 26 steps.
		StartFromMenu();
		Assert.Equal(1f, menu.volume);

		Engine.Run(26);
		Assert.InRange(menu.volume, 0.4f, 0.6f);
		// menu == null uses Unity's overloaded equality, which is true once the AudioSource has
		// been destroyed.
		RunUntil(() => menu == null, 30);
		AudioSource music = AudioManager.instance.GetComponent<AudioSource>();
		Assert.Equal("IceSong", music.clip.name);
		Assert.True(music.isPlaying);
		// Exact comparison: the song's fade-in must end on 0.5, not merely approach it.
		RunUntil(() => music.volume == 0.5f, 60);
	}

	[Fact]
	public void F3TogglesDebugObjectsAndEscapeAsksBeforeQuitting()
	{
		StartRun();
		GameObject panel = Scenes.Make("DebugPanel", null, "Debug");
		GameObject quitMessage = GameManager.instance.QuitMessageHolder;
		bool[] shown = new bool[3];
		for (int i = 0; i < shown.Length; i++) {
			// One step after each press lets the toggle take effect before the panel is read,
			// giving on, off, on.
			Engine.PressKey(KeyCode.F3);
			Engine.Step();
			shown[i] = panel.activeSelf;
		}
		Assert.Equal(new[] { true, false, true }, shown);
		Assert.True(GameManager.instance.DebugMode);

		Assert.False(quitMessage.activeSelf);
		// The first Escape only shows the quit prompt. The second, pressed while the prompt is
		// shown, quits.
		Engine.PressKey(KeyCode.Escape);
		Engine.Step();
		Assert.True(quitMessage.activeSelf);
		Assert.False(Engine.HasQuit);
		Engine.PressKey(KeyCode.Escape);
		Engine.Step();
		Assert.True(Engine.HasQuit);
	}
}
