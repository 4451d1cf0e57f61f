/*
 * Runs one test per service job on top of scenes built in the test engine. The shared helpers are
 * used by both test classes: Load registers a scene, loads it and runs its first frame; FireFly
 * and StareBar build firefly objects with their bars; Private and ForgetTranslations reach
 * non-public fields through reflection. Dispose turns off the static analysis switches that
 * AnalysisManagerInitialConditionController can set.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using AM;
using DL;
using UnityEngine;
using Xunit;

/// <summary>One test per job: high scores, fireflies, calibration, analytics, ads, language, gestures.</summary>
public class ServicesTests : EngineTest, System.IDisposable
{
	/// <summary>The analysis switches are static: the game runs with them off unless a controller sets them.</summary>
	public void Dispose()
	{
		AnalysisManager.LogAnalysisInfo = AnalysisManager.DebugAnalysisInfo = false;
	}

	/// <summary>Registers a scene built by the builder, loads it and runs the load frame.</summary>
	internal static void Load(System.Action build)
	{
		Engine.AddScene("T", build);
		Application.LoadLevel("T");
		// The step runs the load frame, so the built components have started by the time Load
		// returns.
		Engine.Step();
	}

	internal static object Private(object target, string field)
	{
		BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;
		// If the field does not exist, GetField returns null and the call throws, so a misspelt
		// name fails the test.
		return target.GetType().GetField(field, flags).GetValue(target);
	}

	/// <summary>Forgets the cached language table, as a new run would.</summary>
	internal static void ForgetTranslations()
	{
		// Setting the static table to null makes the next TranslateToLocalLanguage build it again
		// for the current system language.
		typeof(TranslateToLocalLanguage).GetField("dictionary", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
	}

	[Fact]
	public void HighScoresLastAcrossRunsAndTheBoardListsThem()
	{
		string folder = Application.persistentDataPath;
		ScoreManager.instance.InsertScore(30);
		ScoreManager.instance.InsertScore(50);
		// Quitting and then resetting the engine imitates a new run. The data path is restored so
		// that the saved scores are read back from the same folder.
		Application.Quit();

		Engine.Reset();
		Application.persistentDataPath = folder;
		TextMesh text = null;
		Load(() => {
			text = Scenes.Make("Board").AddComponent<TextMesh>();
			text.gameObject.AddComponent<ScoreBoard>();
		});
		// The extra step lets ScoreBoard write its text after the load frame.
		Engine.Step();

		// The board lists all ten slots, and slots that were never filled show 0.
		Assert.StartsWith("1) 50\n2) 30\n3) 0\n", text.text);
		Assert.EndsWith("10) 0\n", text.text);
	}

	/// <summary>A firefly with its click effect and a stare bar (bar, fill, sparkle), in front of the gaze at x.</summary>
	internal static FireFlyLogicListener FireFly(string name, GameObject parent, float x)
	{
		GameObject fly = Scenes.Box(name, parent, new Vector3(x, 0, 5), Vector3.one);
		// The fireflies are tagged "Player".
		fly.tag = "Player";
		FireFlyLogicListener listener = fly.AddComponent<FireFlyLogicListener>();
		listener.ParticleEffectOnClick = Scenes.Make("Effect", fly);
		// The bar is a child of the fly, placed 3 units above it.
		listener.stareProgressBar = StareBar(fly);
		return listener;
	}

	/// <summary>A stare bar above the parent: bar (with collider), fill and sparkle.</summary>
	internal static StareBarScaler StareBar(GameObject parent)
	{
		GameObject barObject = Scenes.Make("StareBar", parent);
		barObject.transform.localPosition = new Vector3(0, 3, 0);
		Scenes.Box("Bar", barObject, Vector3.zero, new Vector3(1, 0.2f, 0.2f)).AddComponent<MeshRenderer>();
		Scenes.Make("Fill", barObject).AddComponent<MeshRenderer>();
		GameObject sparkle = Scenes.Make("Sparkle", barObject);
		sparkle.AddComponent<ParticleSystem>();
		sparkle.AddComponent<MeshRenderer>();
		sparkle.AddComponent<Animator>();
		return barObject.AddComponent<StareBarScaler>();
	}

	[Fact]
	public void StaringAtAFireflySelectsItAndUnselectsTheOthers()
	{
		FireFlyLogicListener follow = null, other = null;
		Load(() => {
			Scenes.Make("Logic").AddComponent<MainMenuLogic>();
			Scenes.Make("Head").AddComponent<GazeLogicSpeaker>();
			GameObject flies = Scenes.Make("Fireflies");
			flies.AddComponent<MeshSelectorController>();
			// The other fly is at x 0 and the follow fly at x 3, and the test expects the fly at 0
			// to be the one the gaze selects.
			follow = FireFly("LamperFollow", flies, 3);
			other = FireFly("Other", flies, 0);
		});
		Logic logic = Object.FindObjectOfType<MainMenuLogic>();
		List<Dictionary<string, object>> events = new List<Dictionary<string, object>>();
		logic.LogicEvent += e => events.Add(e);
		logic.Launch();

		RunUntil(() => other.selected, 400);
		// Two more frames let the selection effects and the bar reach their final state before the
		// asserts.
		Engine.Run(2);

		Assert.False(follow.selected);
		Assert.False(follow.ParticleEffectOnClick.activeSelf);
		Assert.True(other.ParticleEffectOnClick.activeSelf);
		Assert.Equal(100f, other.stareProgressBar.fillPercent);
		// The private "copy" object is read through reflection, and the selected fly must have
		// switched it on.
		Assert.True(((GameObject)Private(other, "copy")).activeSelf);
		Assert.Contains(events, e => (string)e["Type"] == "Notification" && (string)e["Notification"] == "Selected" && (GameObject)e["Selected"] == other.gameObject);
	}

	[Fact]
	public void CalibrationCountsDownWhileStillRestartsOnMovementThenFinishes()
	{
		CalibrationDisplay display = null;
		Load(() => {
			display = Scenes.Make("Calibration").AddComponent<CalibrationDisplay>();
			display.numberMesh = Scenes.Make("Number", display.gameObject).AddComponent<TextMesh>();
		});
		Engine.Acceleration = new Vector3(0, 0, -1);
		// A steady reading of (0, 0, -1) counts as still, so the countdown reaches "3" within 150
		// frames.
		RunUntil(() => display.numberMesh.text == "3", 150);

		// A sudden jump to (1, 0, 0) is movement, which restarts the count at "5" on the very next
		// frame.
		Engine.Acceleration = new Vector3(1, 0, 0);
		Engine.Step();
		Assert.Equal("5", display.numberMesh.text);

		// When the countdown finishes, the display deactivates itself and marks the game as
		// calibrated.
		RunUntil(() => !display.gameObject.activeSelf, 300);
		Assert.True(GameManager.instance.calibrated);

		// A recalibration counts down from 5 again, in real seconds even while the game is paused.
		display.gameObject.SetActive(true);
		display.reset();
		Time.timeScale = 0;
		Engine.Run(60);
		Assert.Equal("4", display.numberMesh.text);
		Assert.True(display.gameObject.activeSelf);
	}

	[Fact]
	public void DesignEventsGoToAnalyticsAndTheLogFile()
	{
		Load(() => {
			GameObject managers = Scenes.Make("Managers");
			managers.AddComponent<DeLogger>()._interval = LoggingInterval.Unique;
			managers.AddComponent<AnalysisManagerInitialConditionController>();
		});
		// The layers join into "Ad:Board:Seen", and the value is set on the joined event itself.
		AnalysisEvent seen = new AnalysisEvent("Ad").AddLayer("Board").AddLayer(new AnalysisEvent("Seen"));
		seen.Value = 3;
		AnalysisManager.ReportDesign(seen);

		KeyValuePair<string, float?> sent = GameAnalyticsSDK.GameAnalytics.DesignEvents[0];
		Assert.Equal("Ad:Board:Seen", sent.Key);
		Assert.Equal(3f, sent.Value);
		// Every log file is read and joined, so the assert does not rely on which file name the
		// line went to.
		string log = string.Concat(System.Array.ConvertAll(Directory.GetFiles(DeLogger.LogPath), File.ReadAllText));
		Assert.Contains("AnalysisManager: Ad:Board:Seen| Value: 3", log);
	}

	class AdAddress : MonoBehaviour
	{
		public string url;

		/// <summary>
		/// Receives the address as a Load message sent to the board's object and keeps it for the
		/// assert.
		/// </summary>
		void Load(string address)
		{
			url = address;
		}
	}

	[Fact]
	public void AdRequestFallsBackToTheToolkitAndFocusLossIsReported()
	{
		FenteRa.FenteRa board = null;
		Load(() => {
			Scenes.Make("Head", null, "MainCamera").AddComponent<Camera>();
			board = Scenes.Make("Board").AddComponent<FenteRa.FenteRa>();
			board.gameObject.AddComponent<GetImageFromAd>();
			board.gameObject.AddComponent<AdAddress>();
		});
		// The ad request is expected to fall back to the toolkit's server, with the full 320x480
		// size and the English language code.
		RunUntil(() => board.Loaded, 10);
		string url = board.GetComponent<AdAddress>().url;
		Assert.StartsWith(VRAd.Toolkit.ServerAddress, url);
		Assert.Contains("dimension=full_320x480", url);
		Assert.Contains("language=EN", url);

		// The board's first Start made the reporter; a new engine needs it made again.
		Assert.NotNull(FenteRa.AdReporter.Instance);
		Engine.Focus(true);
		// Gaining focus reports nothing, and losing it reports exactly once.
		Assert.Empty(VRAd.Toolkit.Reported);
		Engine.Focus(false);
		Assert.Equal(new[] { "report" }, VRAd.Toolkit.Reported);
	}

	[Fact]
	public void LabelIsTranslatedToTheSystemLanguage()
	{
		ForgetTranslations();
		Application.systemLanguage = SystemLanguage.Japanese;
		// The Japanese font carries its own material, which the label's renderer must pick up as
		// well.
		Font font = Engine.Asset("UI/TranslationMaterials/Fonts/Japanese", () => new Font { material = new Material() });
		TextMesh label = null;
		Load(() => {
			label = Scenes.Make("StartLabel").AddComponent<TextMesh>();
			label.text = "Start";
			label.gameObject.AddComponent<MeshRenderer>();
			label.gameObject.AddComponent<TranslateToLocalLanguage>();
		});

		// "Start" has an entry in the table and is replaced, unlike the French case, where the
		// text is left alone.
		Assert.Equal("スタート", label.text);
		Assert.Same(font, label.font);
		Assert.Same(font.material, label.GetComponent<Renderer>().material);
	}

	[Fact]
	public void MouseDragBecomesASwipeEvent()
	{
		Engine.MousePresent = true;
		UIComponent ui = null;
		Load(() => {
			Scenes.Make("Head").AddComponent<Camera>();
			ui = Scenes.Make("Panel").AddComponent<UIComponent>();
		});
		List<object> types = new List<object>();
		ui.InputEvent += d => types.Add(d["InputEventType"]);

		Engine.MouseButton(true, new Vector3(10, 10, 0));
		Engine.Step();
		// A drag of 30 pixels straight up, far past the click range, raises a single SwipeUp.
		Engine.MouseButton(false, new Vector3(10, 40, 0));
		Engine.Step();

		Assert.Equal(new object[] { UIComponent.InputEventType.SwipeUp }, types);
	}
}
