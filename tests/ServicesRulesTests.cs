/*
 * Checks the rules under the service components by driving them through the test engine. Each test
 * builds objects directly or through ServicesTests.Load, steps or runs frames, and then asserts on
 * the saved prefs, log files, the DeLogger text buffer, the recorded analytics events, the input
 * events raised, or the components' fields. DeLogger keeps its switches and buffer in static
 * state, so Dispose resets them after each test. The Gesture helper gives the gesture tests one
 * shared press, step and release sequence.
 */
using System;
using System.Collections.Generic;
using System.IO;
using AM;
using DL;
using GameAnalyticsSDK;
using UnityEngine;
using Xunit;

/// <summary>The rules under the service jobs: score table, analytics, logging, gestures, language, ads and displays.</summary>
public class ServicesRulesTests : EngineTest, IDisposable
{
	/// <summary>DeLogger's switches are static: put back the defaults the other tests run with.</summary>
	public void Dispose()
	{
		// The sensored-list test turns the untagged switch off and the other tests switch the echo
		// flags on, so each one is put back here; otherwise the next test would inherit them.
		DeLogger.UseSensoredDebugList = false;
		DeLogger.EnableUntaggedDebugInfo = true;
		DeLogger.DisplayDebugBox = false;
		DeLogger.LogDebug = DeLogger.DebugLog = false;
		DeLogger.content = string.Empty;
	}

	[Fact]
	public void InsertScoreKeepsTheTableDescendingSkipsLowScoresAndDropsTheLast()
	{
		ScoreManager manager = ScoreManager.instance;
		// Ten inserts fill every slot from 100 down to 10. The extra 10 then ties the lowest entry
		// and 5 is below it, and the table stays unchanged in both cases.
		for (int score = 100; score >= 10; score -= 10) {
			manager.InsertScore(score);
		}
		manager.InsertScore(10);
		manager.InsertScore(5);
		Assert.Equal(new[] { 100, 90, 80, 70, 60, 50, 40, 30, 20, 10 }, manager.GetAllScores());

		// 55 goes in after 60, everything below it moves down one place, and the old last entry,
		// 10, falls off the end.
		manager.InsertScore(55);
		Assert.Equal(new[] { 100, 90, 80, 70, 60, 55, 50, 40, 30, 20 }, manager.GetAllScores());
		// Each slot is also stored under its own "Score" plus index key, so index 5 holds the
		// inserted 55 and index 9 holds the 20 that moved down.
		Assert.Equal(55, PlayerPrefs.GetInt("Score5"));
		Assert.Equal(20, PlayerPrefs.GetInt("Score9"));
	}

	[Fact]
	public void ScoreManagerSurvivesSceneLoadsAndALaterCopyIsDestroyed()
	{
		ScoreManager first = ScoreManager.instance;
		first.InsertScore(40);
		ScoreManager copy = null;
		// The second ScoreManager is added inside a fresh scene load, so the load that survives
		// and the copy that is rejected happen in the same frame.
		ServicesTests.Load(() => copy = Scenes.Make("ScoreManager").AddComponent<ScoreManager>());

		Assert.Same(first, ScoreManager.instance);
		Assert.True(first != null);
		// UnityEngine.Object's overloaded == reports a destroyed object as null, while its C#
		// reference stays set, so Assert.Null would not detect the destroy.
		Assert.True(copy == null);
		Assert.Equal(40, ScoreManager.instance.GetAllScores()[0]);
	}

	[Fact]
	public void AnalysisEventLayersJoinAndCopiesAreIndependent()
	{
		AnalysisEvent ad = new AnalysisEvent("Ad");
		// The static AddLayer returns a new event named "Ad:Seen" and leaves the source event
		// named "Ad".
		AnalysisEvent seen = AnalysisEvent.AddLayer(ad, "Seen");
		Assert.Equal("Ad", ad.EventName);
		Assert.Equal("Ad:Seen", seen.EventName);

		AnalysisEvent valued = new AnalysisEvent("Board");
		valued.Value = 4;
		valued.Location = Vector3.one;
		// The instance AddLayer renames ad in place and returns it, so the chained "Hit" joins the
		// same event. The Value and Location of the event it takes in are not copied over.
		ad.AddLayer(valued).AddLayer("Hit");
		Assert.Equal("Ad:Board:Hit", ad.EventName);
		Assert.False(ad.ValueAssigned);
		Assert.False(ad.LocationAssigned);
	}

	[Fact]
	public void DesignValueIsSentOnlyWhenNoLocationIsAssigned()
	{
		AnalysisEvent valued = new AnalysisEvent("Valued");
		// Zero is still an assigned value, so it must be sent as 0 and not dropped as null.
		valued.Value = 0;
		AnalysisEvent placed = new AnalysisEvent("Placed");
		placed.Value = 2;
		placed.Location = Vector3.up;
		AnalysisManager.ReportDesign(valued);
		AnalysisManager.ReportDesign(placed);
		AnalysisManager.ReportDesign(new AnalysisEvent("Plain"));

		// The placed event carries a value but reports null because it has a location. The plain
		// event reports null because it has neither.
		Assert.Equal(new[] {
			new KeyValuePair<string, float?>("Valued", 0f),
			new KeyValuePair<string, float?>("Placed", null),
			new KeyValuePair<string, float?>("Plain", null)
		}, GameAnalytics.DesignEvents);
	}

	[Fact]
	public void SensoredDebugListPrintsOnlyAllowedTags()
	{
		ServicesTests.Load(() => {
			DeLogger logger = Scenes.Make("Logger").AddComponent<DeLogger>();
			// These fields are set inside the scene builder, and the test expects them to reach
			// DeLogger's static switches once the scene has loaded.
			logger._UseSensoredDebugList = true;
			// A duplicate keeps no later tag out.
			logger._SensoredDebugList = new[] { "SvcAllowed", "SvcAllowed", "SvcAllowedToo" };
			logger._EnableUntaggedDebugInfo = false;
			logger._DisplayDebugBox = true;
		});
		// A tag added with false is denied explicitly. "SvcUnlisted" is absent from both lists,
		// and "d" has no tag, which the untagged switch above shuts out.
		DeLogger.AddDebugList("SvcDenied", false);
		// The buffer is cleared after setup so that it holds only the five Debug calls below.
		DeLogger.content = string.Empty;

		DeLogger.Debug("a", "SvcAllowed");
		DeLogger.Debug("b", "SvcDenied");
		DeLogger.Debug("c", "SvcUnlisted");
		DeLogger.Debug("d");
		DeLogger.Debug("e", "SvcAllowedToo");
		Assert.Equal("SvcAllowed: a\nSvcAllowedToo: e\n", DeLogger.content);
	}

	static string[] LogFiles()
	{
		// Returns only the file names, so the interval test can compare them against the exact
		// expected name.
		return Array.ConvertAll(Directory.GetFiles(DeLogger.LogPath), Path.GetFileName);
	}

	[Theory]
	[InlineData(LoggingInterval.Hourly, "yyyyMMMMddHH")]
	[InlineData(LoggingInterval.Daily, "yyyyMMMMdd")]
	[InlineData(LoggingInterval.Monthly, "yyyyMMMM")]
	[InlineData(LoggingInterval.Yearly, "yyyy")]
	[InlineData(LoggingInterval.Unique, null)]
	public void LogFileIsNamedByInterval(LoggingInterval interval, string dateFormat)
	{
		new GameObject("Logger").AddComponent<DeLogger>();
		DeLogger.Interval = interval;
		DeLogger.Log("line", "SvcInterval");

		// Only one file may exist in the log folder. With Unique the name has no date part at all,
		// which gives just "Log.txt".
		Assert.Equal(new[] { "Log" + (dateFormat == null ? "" : DateTime.Now.ToString(dateFormat)) + ".txt" }, LogFiles());
	}

	[Fact]
	public void SeparatedTagGetsAFileOfItsOwn()
	{
		// The separation list repeats a tag to show that a duplicate does not keep the later
		// "SvcSeparateToo" from getting its own file.
		ServicesTests.Load(() => Scenes.Make("Logger").AddComponent<DeLogger>()._SeparationLogList = new[] { "SvcSeparate", "SvcSeparate", "SvcSeparateToo" });
		DeLogger.Interval = LoggingInterval.Yearly;
		DeLogger.Log("own", "SvcSeparate");
		DeLogger.Log("too", "SvcSeparateToo");
		DeLogger.Log("shared", "SvcShared");

		string year = DateTime.Now.ToString("yyyy");
		Assert.Contains("SvcSeparate: own", File.ReadAllText(Path.Combine(DeLogger.LogPath, "LogSvcSeparate" + year + ".txt")));
		Assert.Contains("SvcSeparateToo: too", File.ReadAllText(Path.Combine(DeLogger.LogPath, "LogSvcSeparateToo" + year + ".txt")));
		string shared = File.ReadAllText(Path.Combine(DeLogger.LogPath, "Log" + year + ".txt"));
		Assert.Contains("SvcShared: shared", shared);
		// Separated lines must go only to their own files, so the shared yearly file must not
		// contain their text.
		Assert.DoesNotContain("own", shared);
		Assert.DoesNotContain("too", shared);
	}

	[Fact]
	public void DebugAndLogEchoEachOtherOnce()
	{
		new GameObject("Logger").AddComponent<DeLogger>();
		DeLogger.Interval = LoggingInterval.Unique;
		// With both echo directions on, Debug writes a "DEBUG:" line to the file and Log adds a
		// "LOG:" line to the buffer. Each call must echo exactly once and not bounce back again.
		DeLogger.LogDebug = DeLogger.DebugLog = DeLogger.DisplayDebugBox = true;
		DeLogger.content = string.Empty;
		DeLogger.Debug("shown", "SvcEcho");
		DeLogger.Log("written", "SvcEcho");

		string[] lines = File.ReadAllLines(Path.Combine(DeLogger.LogPath, "Log.txt"));
		Assert.Equal(2, lines.Length);
		Assert.EndsWith("DEBUG: SvcEcho: shown", lines[0]);
		Assert.EndsWith("SvcEcho: written", lines[1]);
		// Two newline-terminated entries split into three parts, which is why one is subtracted.
		Assert.Equal(2, DeLogger.content.Split('\n').Length - 1);
		Assert.StartsWith("LOG: ", DeLogger.content.Split('\n')[1]);
	}

	/// <summary>Presses at one point and releases at another, by mouse or by touch; returns the input events raised.</summary>
	static List<object> Gesture<T>(bool mouse, Vector2 from, Vector2 to) where T : UIComponent
	{
		// The mouse flag is set before the scene loads, so the component sees it from its first
		// frame.
		Engine.MousePresent = mouse;
		T ui = null;
		ServicesTests.Load(() => {
			Scenes.Make("Head").AddComponent<Camera>();
			ui = Scenes.Make("Panel").AddComponent<T>();
		});
		List<object> types = new List<object>();
		ui.InputEvent += d => types.Add(d["InputEventType"]);
		if (mouse) {
			Engine.MouseButton(true, from);
			// Stepping between press and release puts the press in a frame of its own, before the
			// release is read.
			Engine.Step();
			Engine.MouseButton(false, to);
		} else {
			Engine.Touch(TouchPhase.Began, from);
			Engine.Step();
			Engine.Touch(TouchPhase.Ended, to);
		}
		Engine.Step();
		return types;
	}

	[Theory]
	[InlineData(10, 10, UIComponent.InputEventType.Click)]
	[InlineData(12, 10, UIComponent.InputEventType.Click)]
	[InlineData(13, 10, UIComponent.InputEventType.SwipeRight)]
	[InlineData(7, 10, UIComponent.InputEventType.SwipeLeft)]
	[InlineData(10, 4, UIComponent.InputEventType.SwipeDown)]
	[InlineData(13, 13, UIComponent.InputEventType.SwipeUp)]
	public void MouseReleaseIsAClickOrASwipeBeyondTwoPixels(float x, float y, UIComponent.InputEventType expected)
	{
		Assert.Equal(new object[] { expected }, Gesture<UIComponent>(true, new Vector2(10, 10), new Vector2(x, y)));
	}

	[Fact]
	public void TouchGivesTapsAndSwipes()
	{
		// A move of (1, -5) is mostly downward, so it is a swipe down. Engine.Reset then clears
		// the first scene before the second gesture.
		Assert.Equal(new object[] { UIComponent.InputEventType.SwipeDown }, Gesture<UIComponent>(false, new Vector2(0, 0), new Vector2(1, -5)));
		Engine.Reset();
		Assert.Equal(new object[] { UIComponent.InputEventType.Click }, Gesture<UIComponent>(false, new Vector2(4, 4), new Vector2(4, 4)));
	}

	[Fact]
	public void SwipeListenerRaisesTheSwipeDirection()
	{
		// A move of 20 to the left and 5 up is dominated by the horizontal part, which gives
		// SwipeLeft.
		List<object> types = Gesture<SwipeListener>(true, new Vector2(20, 0), new Vector2(0, 5));
		Assert.Equal(UIComponent.InputEventType.SwipeLeft, types[0]);
	}

	[Fact]
	public void LanguageCodesIncludeLegacyCodesAndFallBackToEnglish()
	{
		Application.systemLanguage = SystemLanguage.Japanese;
		Assert.Equal("JA", LanguageHelper.Get2LetterISOCodeFromSystemLanguage());
		Application.systemLanguage = SystemLanguage.Hebrew;
		// Hebrew maps to the legacy code "IW", and a language with no code (Unknown) falls back to
		// "EN".
		Assert.Equal("IW", LanguageHelper.Get2LetterISOCodeFromSystemLanguage());
		Application.systemLanguage = SystemLanguage.Unknown;
		Assert.Equal("EN", LanguageHelper.Get2LetterISOCodeFromSystemLanguage());
	}

	[Fact]
	public void UnsupportedLanguageFallsBackToEnglishTextFontAndMesh()
	{
		// The cached translation table is dropped so that this test's system language is read
		// afresh.
		ServicesTests.ForgetTranslations();
		Application.systemLanguage = SystemLanguage.French;
		Font english = Engine.Asset("UI/TranslationMaterials/Fonts/English", () => new Font());
		// A French font asset exists, yet the English font and mesh are expected, because the
		// language as a whole is unsupported and the text stays in English.
		Engine.Asset("UI/TranslationMaterials/Fonts/French", () => new Font());
		Mesh mesh = Engine.Asset("UI/TranslationMaterials/Meshs/LabelEnglish", () => new Mesh());
		TextMesh label = null;
		ServicesTests.Load(() => {
			label = Scenes.Make("Label").AddComponent<TextMesh>();
			label.text = "High Scores";
			label.gameObject.AddComponent<MeshFilter>();
			label.gameObject.AddComponent<TranslateToLocalLanguage>().SwitchMeshInMeshFilter = true;
		});

		Assert.Equal("High Scores", label.text);
		Assert.Same(english, label.font);
		Assert.Same(mesh, label.GetComponent<MeshFilter>().sharedMesh);
	}

	[Fact]
	public void StudioAndGameNamesAreMadeDistinctWithTrailingSpaces()
	{
		List<Studio> studios = new List<Studio> {
			new Studio("S", "1", new List<GameAnalyticsSDK.Game> { new GameAnalyticsSDK.Game("A"), new GameAnalyticsSDK.Game("A") }),
			new Studio("S", "2", null)
		};
		// Names that repeat get one trailing space each to keep them distinct. "-" leads the list
		// unless false is passed, and a null list gives "-" alone.
		Assert.Equal(new[] { "-", "S", "S " }, Studio.GetStudioNames(studios));
		Assert.Equal(new[] { "S", "S " }, Studio.GetStudioNames(studios, false));
		Assert.Equal(new[] { "-" }, Studio.GetStudioNames(null));
		Assert.Equal(new[] { "-", "A", "A " }, Studio.GetGameNames(0, studios));
		// The second studio has a null game list, so it yields only the "-" entry.
		Assert.Equal(new[] { "-" }, Studio.GetGameNames(1, studios));
	}

	[Fact]
	public void Md5SumKeepsTwoHexDigitsPerByte()
	{
		// The digest of "abc" contains the byte 0x01. It must print as "01", so without zero
		// padding the string would come out one character short.
		Assert.Equal("900150983cd24fb0d6963f7d28e17f72", MD5Wrapper.Md5Sum("abc"));
	}

	[Fact]
	public void FinishedJobEnablesAndDestroysOnlyForItsJob()
	{
		GameObject holder = new GameObject("Holder");
		GameObject target = new GameObject("Target");
		MeshRenderer renderer = holder.AddComponent<MeshRenderer>();
		renderer.enabled = false;
		ScoreBoard script = holder.AddComponent<ScoreBoard>();
		script.enabled = false;
		holder.AddComponent<EnableRendererOnJobFinish>().target = renderer;
		holder.AddComponent<EnableTargetOnJobFinish>().script = script;
		holder.AddComponent<DestroyObjectOnJobFinish>().target = target;

		// A job named "Other" must leave all three targets untouched. Only the "TextureLoad"
		// finish below acts on them.
		holder.SendMessage("Finished", "Other");
		Engine.Step();
		Assert.False(renderer.enabled || script.enabled || target == null);

		holder.SendMessage("Finished", "TextureLoad");
		Engine.Step();
		Assert.True(renderer.enabled && script.enabled && target == null);
	}

	static Dictionary<string, object> Target(GameObject target)
	{
		// Builds the notification event that tells the logic where the gaze now points. A null
		// target means the gaze points at nothing.
		return new Dictionary<string, object> { { "Type", "Notification" }, { "Notification", "Target" }, { "Target", target } };
	}

	[Fact]
	public void LookingElsewhereStopsAndEmptiesAFireflyAndLookingBackFillsItOnce()
	{
		FireFlyLogicListener first = null, second = null;
		GameObject fence = null;
		ServicesTests.Load(() => {
			Scenes.Make("Logic").AddComponent<MainMenuLogic>();
			GameObject flies = Scenes.Make("Fireflies");
			flies.AddComponent<MeshSelectorController>();
			first = ServicesTests.FireFly("First", flies, 0);
			second = ServicesTests.FireFly("Second", flies, 3);
			// The fence carries the "LookAway" tag and sits under the fireflies, so looking at it
			// counts as looking away from every fly.
			fence = Scenes.Make("Fence", flies, "LookAway");
		});
		Logic logic = UnityEngine.Object.FindObjectOfType<MainMenuLogic>();
		logic.Launch();
		Engine.Step();
		logic.RaiseLogicEvent(Target(first.gameObject));
		Engine.Run(40);
		Assert.True(first.stareProgressBar.fillPercent > 0);

		logic.RaiseLogicEvent(Target(second.gameObject));
		Engine.Run(40);
		// Switching the target to the second fly empties the first fly's bar, and after 40 frames
		// neither fly has filled far enough to be selected.
		Assert.Equal(0f, first.stareProgressBar.fillPercent);
		Assert.True(second.stareProgressBar.fillPercent > 0);
		Assert.False(first.selected || second.selected);

		logic.RaiseLogicEvent(Target(fence));
		Engine.Run(40);
		Assert.Equal(0f, second.stareProgressBar.fillPercent);

		logic.RaiseLogicEvent(Target(second.gameObject));
		// Targeting the same fly twice must not start a second fill, so the bar rises at the
		// single rate.
		logic.RaiseLogicEvent(Target(second.gameObject));
		Engine.Run(40);
		// 25 a second: one fill, not two.
		Assert.InRange(second.stareProgressBar.fillPercent, 20f, 21f);
	}

	[Fact]
	public void StareBarFillStepsFivePointsAFrameAndHidesWhenEmpty()
	{
		StareBarScaler bar = null;
		ServicesTests.Load(() => bar = ServicesTests.StareBar(Scenes.Make("Fly")));
		Engine.Step();
		// Child 1 is the fill, because StareBar creates Bar, Fill and Sparkle in that order.
		Transform fill = bar.transform.GetChild(1);
		bar.fillPercent = 40;
		Engine.Run(7);
		// The shown value moves 5 points a frame toward 40, so after 7 frames it reads 35 and the
		// fill scale is 0.35 × 0.67. One more frame reaches 40.
		Assert.Equal(0.35f * 0.67f, fill.localScale.x, 4);
		Engine.Step();
		Assert.Equal(0.4f * 0.67f, fill.localScale.x, 4);
		Assert.True(fill.GetComponent<Renderer>().enabled);

		bar.fillPercent = 0;
		// Eight frames of 5 points bring 40 down to 0, and an empty fill also has its renderer
		// turned off.
		Engine.Run(8);
		Assert.Equal(0f, fill.localScale.x);
		Assert.False(fill.GetComponent<Renderer>().enabled);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void HighScoreScrollUnrollsWhenLookedAtAndRollsBack(bool animated)
	{
		GameObject scroll = null;
		ServicesTests.Load(() => {
			Scenes.Make("Logic").AddComponent<MainMenuLogic>();
			scroll = Scenes.Make("Scroll");
			scroll.transform.position = new Vector3(0, 0, 5);
			scroll.AddComponent<HighScoreScroll>().MoveToOffset = new Vector3(0, 1, 3);
			GameObject paper = Scenes.Make("Paper", scroll);
			if (animated) {
				paper.AddComponent<Animator>();
			}
			paper.AddComponent<TextMesh>();
		});
		Engine.Step();
		Logic logic = UnityEngine.Object.FindObjectOfType<MainMenuLogic>();
		TextMesh text = scroll.GetComponentInChildren<TextMesh>();
		// The scroll text starts fully transparent until the scroll is looked at.
		Assert.Equal(0f, text.color.a);

		logic.RaiseLogicEvent(Target(scroll));
		RunUntil(() => text.color.a >= 1, 400);
		Assert.True(scroll.transform.position == new Vector3(0, 1, 3));
		// When there is no Animator the left side is trivially false. With one, the "open" flag
		// must be set.
		Assert.Equal(animated, animated && scroll.GetComponentInChildren<Animator>().GetBool("open"));

		// A null target means looking at nothing, which rolls the scroll back to its starting
		// position of z = 5.
		logic.RaiseLogicEvent(Target(null));
		RunUntil(() => scroll.transform.position == new Vector3(0, 0, 5), 400);
		Assert.Equal(0f, text.color.a);
		Assert.False(animated && scroll.GetComponentInChildren<Animator>().GetBool("open"));
	}

	[Fact]
	public void ResetScriptRestoresStartingProgress()
	{
		PlayerPrefs.SetInt("1Rank", 7);
		PlayerPrefs.SetInt("HighScore", 99);
		PlayerPrefs.SetInt("Lives", 3);
		// The reset runs on the object's first frame, so one step is enough.
		new GameObject("Reset").AddComponent<ResetScript>();
		Engine.Step();

		Assert.False(PlayerPrefs.HasKey("1Rank"));
		// Defaults of -1 prove that HighScore and Lives were written as 0 and not simply deleted,
		// unlike "1Rank".
		Assert.Equal(0, PlayerPrefs.GetInt("HighScore", -1));
		Assert.Equal(1000, PlayerPrefs.GetInt("Coin"));
		Assert.Equal(0, PlayerPrefs.GetInt("Lives", -1));
	}

	[Fact]
	public void SpeedAndMultiplierShowEveryFrequencyPlusTwoStepsAndBlankWithoutPlayer()
	{
		GameObject player = new GameObject("Player");
		// The player is inactive, yet its speed is still shown, because only a missing player
		// blanks the display.
		player.SetActive(false);
		player.AddComponent<DefaultLamper>().ForwardSpeed = 7;
		GameManager.instance.player = player;
		DisplaySpeed speed = new GameObject("Speed").AddComponent<DisplaySpeed>();
		speed.UpdateFrequency = 3;
		DisplayScoreMultiplier multiplier = new GameObject("Multiplier").AddComponent<DisplayScoreMultiplier>();
		multiplier.UpdateFrequency = 3;

		// With UpdateFrequency 3 the text stays blank for the first four frames and shows on the
		// fifth.
		Engine.Run(4);
		Assert.Equal("", speed.GetComponent<TextMesh>().text);
		Engine.Step();
		Assert.Equal("7", speed.GetComponent<TextMesh>().text);
		Assert.Equal("1", multiplier.GetComponent<TextMesh>().text);

		GameManager.instance.player = null;
		Engine.Run(5);
		Assert.Equal("", speed.GetComponent<TextMesh>().text);
		Assert.Equal("", multiplier.GetComponent<TextMesh>().text);
	}

	[Fact]
	public void CalibrationNeverCountsDuringSlowDrift()
	{
		CalibrationDisplay display = null;
		ServicesTests.Load(() => {
			display = Scenes.Make("Calibration").AddComponent<CalibrationDisplay>();
			display.numberMesh = Scenes.Make("Number", display.gameObject).AddComponent<TextMesh>();
		});
		for (int i = 0; i < 150; i++) {
			// The x component grows by 0.04 each frame. Every step counts as movement, so the
			// countdown keeps restarting and never gets past "5".
			Engine.Acceleration = new Vector3(0.04f * i, 0, -1);
			Engine.Step();
		}
		Assert.Equal("5", display.numberMesh.text);
	}
}
