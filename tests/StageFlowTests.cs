using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>Stage flow, logo, character choice, starting a run and the death screen, each run from its start through the example's scenes.</summary>
public class StageFlowTests : EngineTest
{
	// The game initiates the first scene's stage, loads the scene its termination names
	// under "Next" and initiates the stage found there.
	[Fact]
	public void TheGameLoadsTheNextSceneAndInitiatesItsStage()
	{
		LoadExampleScene("Logo");
		Engine.Step();
		Game game = Game.GetInstance();
		Assert.True(game != null);
		Assert.Contains("Logo:Action:Enter", DesignEventNames());

		RunUntil(() => Application.loadedLevelName == "MainMenu", 600);
		Assert.True(game != null);
		Assert.Same(game, Game.GetInstance());
		List<string> events = DesignEventNames();
		Assert.True(events.IndexOf("Logo:Action:Start") < events.IndexOf("MainMenu:Action:Enter"));
	}

	// Enter → the entity's animator runs Enter, Exit, ToStatic, reported as logic events and
	// cascaded to anim_grp; the flash fades and says "Ready"; the logic starts; the stage ends.
	[Fact]
	public void TheLogoEntersAnimatesFadesAndStarts()
	{
		LoadExampleScene("Logo");
		List<string> events = new List<string>();
		Object.FindObjectOfType<LogoLogic>().LogicEvent += info => {
			string type = (string)info["Type"];
			events.Add(info.ContainsKey("StateName") ? (string)info["StateName"] : type + ":" + info[type]);
		};
		Animator group = GameObject.Find("anim_grp").GetComponent<Animator>();
		HashSet<int> groupStates = new HashSet<int>();
		RunUntil(() => {
			groupStates.Add(group.GetCurrentAnimatorStateInfo(0).nameHash);
			return Application.loadedLevelName == "MainMenu";
		}, 600);

		string[] expected = { "Action:Enter", "ToEnter", "Enter", "ToExit", "Exit", "ToStatic", "Notification:Return", "Notification:Ready", "Action:Start" };
		int at = -1;
		foreach (string e in expected) {
			int next = events.IndexOf(e, at + 1);
			Assert.True(next > at, e + " missing or out of order in " + string.Join(", ", events));
			at = next;
		}
		Assert.Contains(Animator.StringToHash("Base Layer.Enter"), groupStates);
	}

	// The default character stands on the stand; looking at the other character's bar
	// selects it, and the stand and GameManager follow.
	[Fact]
	public void LookingAtACharacterPutsItOnTheStand()
	{
		LoadExampleScene("MainMenu");
		Engine.Step();
		Transform stand = GameObject.Find("Stand").transform;
		Assert.Equal("LamperOriginal", GameManager.instance.selectedLamper);
		Assert.StartsWith("LamperOriginal", stand.GetChild(0).name);

		Scenes.Look(0, 30);
		RunUntil(() => GameManager.instance.selectedLamper == "LamperLook", 400);
		Assert.Equal(1, stand.childCount);
		Assert.StartsWith("LamperLook", stand.GetChild(0).name);
	}

	// The start bar ends the menu with the chosen prefabs and the wrapper's rotation; the
	// run instantiates the character at z 3 with its camera rig wired.
	[Fact]
	public void LookingAtStartBeginsARunWithTheChosenCharacter()
	{
		ToMainMenu();
		GameObject.Find("MainCameraWrapper").transform.rotation = Quaternion.Euler(0, 10, 0);
		StartFromMenu(-10);

		GameObject player = GameManager.instance.player;
		Assert.Equal("LamperOriginal", player.name);
		Assert.NotNull(player.GetComponent<DefaultLamper>());
		Assert.Equal(3f, player.transform.position.z, 3);
		GameObject head = player.GetComponent<Baselamper>().CameraHolder;
		Assert.Same(GameManager.instance.DiveCamera, head);
		Assert.Same(player, head.GetComponent<ICamera>().Target);
		Assert.Equal(10f, head.transform.parent.eulerAngles.y, 2);
	}

	// Death switches the HUD; looking up fills the bar whose choice is "Gameplay", and the
	// load goes through the Loading stage to a new run.
	[Fact]
	public void AfterDeathLookingUpGoesThroughLoadingToANewRun()
	{
		ToMainMenu();
		StartFromMenu();
		GameObject first = GameManager.instance.player;
		Engine.Run(10);
		first.GetComponent<Baselamper>().Die();
		Engine.Step();
		Assert.NotNull(GameObject.FindGameObjectWithTag("YouDied"));
		Assert.Null(GameObject.FindGameObjectWithTag("coinPanel"));

		Scenes.Look(-60, 0);
		List<string> scenes = new List<string> { "Gameplay" };
		RunUntil(() => {
			if (scenes[scenes.Count - 1] != Application.loadedLevelName) {
				scenes.Add(Application.loadedLevelName);
			}
			return scenes.Count == 3;
		}, 600);
		Assert.Equal(new[] { "Gameplay", "Loading", "Gameplay" }, scenes);
		Assert.True(GameManager.instance.isAlive);
		Assert.True(GameManager.instance.player != null);
		Assert.False(first != null);
	}
}
