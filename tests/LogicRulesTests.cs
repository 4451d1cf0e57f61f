/*
 * Checks the rules under the stage and entity framework. The tests cover quitting with no next
 * stage, when logic events and analytics pass, and SearchHelper's fallbacks. They also cover how
 * an Entity validates its child hierarchy and names animator states, and how the menu's progress
 * bars fill and empty. Most tests build a small scene with Engine.AddScene or bare GameObjects,
 * subscribe to the Logic's LogicEvent, and drive Animators or the view for a bounded number of
 * steps. Then they compare what was raised or loaded.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>The rules the stage flow and the menu rest on: termination, logic events, search, entities, bars.</summary>
public class LogicRulesTests : EngineTest
{
	[Fact]
	public void ANullNextStageEndsTheGame()
	{
		LoadExampleScene("Logo");
		Object.FindObjectOfType<LogoStage>().NextStage = null;
		// With NextStage cleared, the logo stage must quit without loading anything, so the level
		// is still Logo when HasQuit becomes true.
		RunUntil(() => Engine.HasQuit, 600);
		Assert.Equal("Logo", Application.loadedLevelName);
	}

	[Fact]
	public void TheLogoAnimationEventLoadsTheMainMenu()
	{
		Scenes.Register();
		// LoadNextScene is sent by message name. One step lets the load of MainMenu take effect.
		new GameObject("Logo").AddComponent<LoadSceneOnLogoFinish>().SendMessage("LoadNextScene");
		Engine.Step();
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void LogicEventsReachTheLogicOnlyAfterInitiate()
	{
		Logic logic = new GameObject("Logic").AddComponent<LogoLogic>();
		Dictionary<string, object> untyped = new Dictionary<string, object>();
		// Before Initiate the empty dictionary is accepted without error. After Initiate the same
		// dictionary must be rejected with UnityException.
		logic.RaiseLogicEvent(untyped);
		logic.Initiate(new Dictionary<string, object>());
		Assert.Throws<UnityException>(() => logic.RaiseLogicEvent(untyped));
	}

	[Theory]
	[InlineData("Notification", "Scene:Notification:Go")]
	[InlineData(Entity.StateTransitionStarted, null)]
	[InlineData(null, null)]
	public void StagesReportOnlyNotificationsAndActions(string type, string reported)
	{
		Engine.AddScene("Scene", () => { });
		Engine.LoadFirstScene();
		Dictionary<string, object> info = new Dictionary<string, object>();
		if (type != null) {
			info["Type"] = type;
			info[type] = "Go";
		}
		// A Notification whose value is Go, in scene Scene, is logged as Scene:Notification:Go. A
		// state-transition type, or an info without Type, logs nothing.
		new GameObject("Stage").AddComponent<LogoStage>().LogAnalytic(info);
		Assert.Equal(reported == null ? new string[0] : new[] { reported }, DesignEventNames());
	}

	[Theory]
	[InlineData("tag")]
	[InlineData("name")]
	[InlineData("any")]
	[InlineData("none")]
	public void SearchTriesTagThenNameThenAnyObject(string where)
	{
		GameObject self = new GameObject("Self");
		LogoStage expected = null;
		// For tag, a tagged, a named and an unrelated stage all exist and the tagged one wins. For
		// name there is no tagged stage, for any only Elsewhere has one, and for none the result
		// is null. Both overloads must agree.
		if (where != "none") {
			expected = new GameObject("Elsewhere").AddComponent<LogoStage>();
			GameObject named = new GameObject("Stage");
			GameObject tagged = new GameObject("Tagged");
			tagged.tag = "Stage";
			if (where != "any") {
				expected = named.AddComponent<LogoStage>();
			}
			if (where == "tag") {
				expected = tagged.AddComponent<LogoStage>();
			}
		}
		Assert.Same(expected, SearchHelper.SafeSearchComponent<Stage>("Stage"));
		Assert.Same(expected, SearchHelper.SafeSearchComponent<Stage>("Stage", self));
	}

	// Children are given as a path below the entity; null means no Animator on the entity.
	[Theory]
	[InlineData(null, "no State")]
	[InlineData("", "must have one child")]
	[InlineData("mesh", "starting with buffer_grp")]
	[InlineData("buffer_grp", "ONE and ONLY ONE")]
	[InlineData("buffer_grp/mesh", "starting with pivot_grp")]
	[InlineData("buffer_grp/pivot_grp", "at least one group")]
	[InlineData("buffer_grp/pivot_grp/mesh_grp", "not a known group")]
	[InlineData("buffer_grp/pivot_grp/anim_grp", "does not contain Animator")]
	public void AnEntityRejectsABadHierarchy(string children, string message)
	{
		new GameObject("Logic").AddComponent<LogoLogic>();
		GameObject root = new GameObject("Thing");
		if (children != null) {
			root.AddComponent<Animator>();
			GameObject parent = root;
			// Each segment becomes a child of the previous one, so "buffer_grp/pivot_grp" makes a
			// chain of two below the root.
			foreach (string name in children.Split('/', StringSplitOptions.RemoveEmptyEntries)) {
				parent = Scenes.Make(name, parent);
			}
		}
		Entity entity = root.AddComponent<Entity>();
		// Groups are built by reflection, which wraps their exceptions.
		Exception e = Record.Exception(() => entity.Initiate());
		if (e is TargetInvocationException) {
			e = e.InnerException;
		}
		Assert.IsType<UnityException>(e);
		Assert.Contains(message, e.Message);
	}

	[Fact]
	public void AnEntityNamesKnownAndUnknownStatesForLogic()
	{
		Engine.AddScene("Scene", () => {
			Scenes.Make("Logic").AddComponent<LogoLogic>();
			GameObject thing = Scenes.Make("Thing");
			thing.AddComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController()
				.AddState("Base Layer.Static")
				.AddState("Base Layer.Spin")
				.AddState("Base Layer.Dance")
				.AddTransition("Base Layer.Static", "Base Layer.Spin", "ToSpin", null, 0.5f)
				.AddTransition("Base Layer.Spin", "Base Layer.Dance", "ToDance", null, 0.5f);
			Entity entity = thing.AddComponent<Entity>();
			entity.signalLogic = true;
			entity.AdditionalKnownSignals = new[] { new Entity.KnownSignal { name = "Spinning", triggerName = "Base Layer.Spin" } };
			entity.AdditionalKnownTransitions = new[] { new Entity.KnownTransition { name = "SpinUp", transitionName = "ToSpin" } };
			// ToSpin and Base Layer.Spin have the names SpinUp and Spinning. The Spin-to-Dance
			// transition and the Dance state have none, so they must be reported as ToUnknown and
			// Unknown.
			Scenes.Make("static_grp", Scenes.Make("pivot_grp", Scenes.Make("buffer_grp", thing)));
		});
		Engine.LoadFirstScene();
		List<string> events = new List<string>();
		Object.FindObjectOfType<Logic>().LogicEvent += info => events.Add(info["Type"] + ":" + info["StateName"]);
		Object.FindObjectOfType<Entity>().Enter();
		Engine.Run(120);
		string started = Entity.StateTransitionStarted + ":", completed = Entity.StateTransitionCompleted + ":";
		Assert.Equal(new[] { started + "SpinUp", completed + "Spinning", started + "ToUnknown", completed + "Unknown" }, events);
	}

	static RuntimeAnimatorController SpinController(string spinTrigger, string staticTrigger)
	{
		return new RuntimeAnimatorController()
			.AddState("Base Layer.Static")
			.AddState("Base Layer.Spin")
			.AddTransition("Base Layer.Static", "Base Layer.Spin", "ToSpin", spinTrigger)
			.AddTransition("Base Layer.Spin", "Base Layer.Static", "ToStatic", staticTrigger);
	}

	[Fact]
	public void AnEntityPollsWhileInSceneAndCascadesIntoNestedPivots()
	{
		Animator nested = null;
		Engine.AddScene("Scene", () => {
			Scenes.Make("Logic").AddComponent<LogoLogic>();
			GameObject thing = Scenes.Make("Thing");
			thing.AddComponent<Animator>().runtimeAnimatorController = SpinController("spin", "stop");
			thing.AddComponent<Entity>().signalLogic = true;
			GameObject parentGroup = Scenes.Make("parentanim_grp", Scenes.Make("pivot_grp", Scenes.Make("buffer_grp", thing)));
			parentGroup.AddComponent<Animator>().runtimeAnimatorController = SpinController("Base Layer.Spin", null);
			nested = Scenes.Make("anim_grp", Scenes.Make("pivot_grp", parentGroup)).AddComponent<Animator>();
			// The test never triggers the nested Animator itself. Its reaching Spin shows the
			// root's state was passed down through parentanim_grp.
			nested.runtimeAnimatorController = SpinController("Base Layer.Spin", null);
		});
		Engine.LoadFirstScene();
		Entity entity = Object.FindObjectOfType<Entity>();
		Animator root = entity.GetComponent<Animator>();
		List<int> states = new List<int>();
		Object.FindObjectOfType<Logic>().LogicEvent += info => {
			if ((string)info["Type"] == Entity.StateTransitionCompleted) {
				states.Add((int)info["StateId"]);
			}
		};
		int spin = Animator.StringToHash("Base Layer.Spin"), still = Animator.StringToHash("Base Layer.Static");
		entity.Enter();
		root.SetTrigger("spin");
		Engine.Run(20);
		Assert.Equal(spin, nested.GetCurrentAnimatorStateInfo(0).nameHash);

		// Switched off and on again while in scene, it polls again.
		entity.gameObject.SetActive(false);
		Engine.Step();
		entity.gameObject.SetActive(true);
		root.SetTrigger("stop");
		Engine.Run(20);
		// Completions for Spin and then Static both arrive, so polling resumed after the entity
		// was switched back on.
		Assert.Equal(new[] { spin, still }, states);
	}

	[Fact]
	public void TheStartBarFillsOnlyWhileLookedAtAndFiresOnce()
	{
		LoadExampleScene("MainMenu");
		int starts = 0;
		string destination = null;
		Object.FindObjectOfType<Logic>().LogicEvent += info => {
			if ((string)info["Type"] == "Action" && (string)info["Action"] == "Start") {
				starts++;
				destination = (string)info["Destination"];
			}
		};
		StartProgressBar bar = Object.FindObjectOfType<StartProgressBar>();
		// The Start event must carry this destination.
		bar.sceneToLoad = "Elsewhere";
		Transform fill = bar.foreground.transform;
		// Looking at the bar fills it part way in 50 steps, and looking away for 20 steps drains
		// some back. Looking at it again for 300 steps fills it to 1 and raises Start exactly
		// once.
		Scenes.Look(20, 0);
		Engine.Run(50);
		float part = fill.localScale.x;
		Assert.InRange(part, 0.3f, 0.7f);

		Scenes.Look(0, 30);
		Engine.Run(20);
		Assert.True(fill.localScale.x < part);

		Scenes.Look(20, 0);
		Engine.Run(300);
		Assert.Equal(1f, fill.localScale.x);
		Assert.Equal(1, starts);
		Assert.Equal("Elsewhere", destination);
	}

	[Fact]
	public void AnotherBarsSelectionEmptiesACharacterBar()
	{
		LoadExampleScene("MainMenu");
		Engine.Step();
		Logic logic = Object.FindObjectOfType<Logic>();
		CharacterSelectProgressbar original = GameObject.Find("Level1").GetComponentInChildren<CharacterSelectProgressbar>();
		CharacterSelectProgressbar other = GameObject.Find("Level2").GetComponentInChildren<CharacterSelectProgressbar>();
		Transform fill = original.foreground.transform;
		// The original character's bar is full after a few steps.
		Engine.Run(5);
		Assert.Equal(1f, fill.localScale.x);

		logic.RaiseLogicEvent(Selected(original.gameObject));
		Engine.Run(10);
		Assert.Equal(1f, fill.localScale.x);

		// Selecting the other bar must drain this one to zero within 110 steps, while re-selecting
		// the original above kept it full.
		logic.RaiseLogicEvent(Selected(other.gameObject));
		Engine.Run(110);
		Assert.Equal(0f, fill.localScale.x);
	}

	/// <summary>
	/// Builds the Selected notification the bars listen for, with the chosen bar's GameObject under
	/// Selected.
	/// </summary>
	static Dictionary<string, object> Selected(GameObject bar)
	{
		Dictionary<string, object> info = new Dictionary<string, object>();
		info["Type"] = "Notification";
		info["Notification"] = "Selected";
		info["Selected"] = bar;
		return info;
	}
}
