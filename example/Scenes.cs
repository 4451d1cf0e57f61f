// The host's part: the layers, prefabs and scenes the engine would load, laid out as data in code
// with just the objects, names, tags and inspector values the game's components look up.
using System;
using System.Collections.Generic;
using DL;
using ParticlePlayground;
using UnityEngine;

/// <summary>
/// Builds, in code, every object the engine loads. Register adds the two layers, a character prefab
/// and a camera rig prefab for each name in Characters, and the four scenes. Each scene method then
/// creates its objects directly. Prefabs and scenes are put together from small helpers (Make, Box,
/// BoxMesh, Clip, BarParts, Coin, Rock) that add components and set the fields the game's
/// components read. Pipe looks up the "Wall" layer that Register adds. Look may be called at any
/// point and only turns a CardboardHead that the current scene holds.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// MainMenu indexes its two-entry yaws array with these positions, so the two lists must stay
	/// the same length. Character also picks LookLamper by the exact name "LamperLook".
	/// </summary>
	public static readonly string[] Characters = { "LamperOriginal", "LamperLook" };

	/// <summary>Registers the layers, the prefabs and the scenes in build order.</summary>
	public static void Register()
	{
		Engine.AddLayer("Wall");
		Engine.AddLayer("IgnorePhysics");
		foreach (string character in Characters) {
			// The factories run later, when the asset is asked for; each one captures the name
			// from its own pass of the loop.
			string name = character;
			// For example, "LamperLook" gives the paths "Prefabs/Lampers/LamperLook" and
			// "Prefabs/Cameras/LamperLookCamera", and the rig's root is named "LamperLookCamera".
			Engine.Asset("Prefabs/Lampers/" + name, () => Character(name));
			Engine.Asset("Prefabs/Cameras/" + name + "Camera", () => CameraRig(name + "Camera"));
		}
		Engine.AddScene("Logo", Logo);
		Engine.AddScene("MainMenu", MainMenu);
		Engine.AddScene("Loading", Loading);
		Engine.AddScene("Gameplay", Gameplay);
	}

	/// <summary>Turns the tracked head of the current scene, as the headset would.</summary>
	public static void Look(float pitch, float yaw)
	{
		// Logo and Loading build no head, so a look there is ignored. With several heads, only the
		// one found is turned.
		CardboardHead head = UnityEngine.Object.FindObjectOfType<CardboardHead>();
		if (head != null) {
			// The rotation is local, so it adds to the parent wrapper's or holder's rotation; roll
			// is always zero.
			head.transform.localRotation = Quaternion.Euler(pitch, yaw, 0);
		}
	}

	// ------------------------------------------------------------------ helpers

	public static GameObject Make(string name, GameObject parent = null, string tag = null)
	{
		GameObject go = new GameObject(name);
		if (parent != null) {
			// Passing false keeps the local values, so a new child starts at its parent's origin
			// with no rotation of its own.
			go.transform.SetParent(parent.transform, false);
		}
		// The tag is set only when one is given, so untagged objects keep the default tag.
		if (tag != null) {
			go.tag = tag;
		}
		return go;
	}

	/// <summary>
	/// Trigger boxes raise OnTriggerEnter and solid ones raise OnCollisionEnter; ColliderScript
	/// forwards both.
	/// </summary>
	public static GameObject Box(string name, GameObject parent, Vector3 localPosition, Vector3 size, bool trigger = false)
	{
		GameObject go = Make(name, parent);
		go.transform.localPosition = localPosition;
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = size;
		box.isTrigger = trigger;
		return go;
	}

	static Vector3 Ahead(float pitch, float yaw, float distance)
	{
		// Quaternion.Euler turns +z down by a positive pitch and right by a positive yaw. For
		// example, Ahead(0, 30, 6) is (3, 0, 5.196) and Ahead(20, 0, 5) is (0, -1.71, 4.70).
		return Quaternion.Euler(pitch, yaw, 0) * Vector3.forward * distance;
	}

	/// <summary>A mesh box of the given size around its centre.</summary>
	public static Mesh BoxMesh(Vector3 size)
	{
		Mesh mesh = new Mesh();
		Vector3 e = size * 0.5f;
		List<Vector3> corners = new List<Vector3>();
		for (int i = 0; i < 8; i++) {
			// Bits 0, 1 and 2 of i pick the sign of x, y and z. For example, i = 5 (binary 101)
			// gives (+e.x, -e.y, +e.z).
			corners.Add(new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z));
		}
		mesh.vertices = corners.ToArray();
		// Only the two end faces are triangulated: corners 0 to 3 at -z and 4 to 7 at +z. The four
		// sides carry no triangles.
		mesh.triangles = new int[] { 0, 2, 1, 1, 2, 3, 4, 5, 6, 5, 7, 6 };
		return mesh;
	}

	/// <summary>The logo's states; the entity's own animator enters on the "Enter" trigger, a group's on the cascaded state hash.</summary>
	public static RuntimeAnimatorController LogoController(string enterTrigger)
	{
		return new RuntimeAnimatorController()
			.AddState("Base Layer.Static")
			.AddState("Base Layer.Enter")
			.AddState("Base Layer.Exit")
			.AddTransition("Base Layer.Static", "Base Layer.Enter", "ToEnter", enterTrigger)
			.AddTransition("Base Layer.Enter", "Base Layer.Exit", "ToExit", null, 1f)
			.AddTransition("Base Layer.Exit", "Base Layer.Static", "ToStatic", null, 1f);
	}

	static AudioClip Clip(string name)
	{
		return new AudioClip(name, 2f);
	}

	/// <summary>A bar's parts: background, foreground and the two particle effects, as ProgressBar looks them up.</summary>
	static void BarParts(ProgressBar bar, bool playground)
	{
		GameObject go = bar.gameObject;
		bar.background = Make("Background", go);
		bar.foreground = Make("Foreground", go);
		bar.selectingParticleEffect = Make("Selecting", go);
		bar.selectedParticleEffect = Make("Selected", go);
		// Both effects start inactive.
		bar.selectingParticleEffect.SetActive(false);
		bar.selectedParticleEffect.SetActive(false);
		// Only the score panel's bars pass true.
		if (playground) {
			bar.selectingParticleEffect.AddComponent<PlaygroundParticlesC>();
			bar.selectedParticleEffect.AddComponent<PlaygroundParticlesC>();
		}
		bar.maxFill = 1f;
		bar.progressScaler = 10f;
	}

	// ------------------------------------------------------------------ prefabs

	public static GameObject Character(string name)
	{
		// The MainMenu models carry the same "Player" tag.
		GameObject character = Make(name, null, "Player");
		// The cast gives both branches of the conditional the common type Baselamper.
		Baselamper lamper = name == "LamperLook" ? (Baselamper)character.AddComponent<LookLamper>() : character.AddComponent<DefaultLamper>();
		character.AddComponent<Animator>();
		character.AddComponent<AudioSource>();
		character.AddComponent<BoxCollider>().size = new Vector3(0.5f, 0.5f, 0.5f);
		// The curve falls from 1 at time 0 to 0 at time 1.
		lamper.SpeedBoostDegrationCurve = new AnimationCurve(new Keyframe(0, 1), new Keyframe(1, 0));
		lamper.HitRadius = 0.5f;
		lamper.powerUp = Clip("PowerUp");
		lamper.powerDown = Clip("PowerDown");
		lamper.deathSound = Clip("Death");

		// Both power-up holders sit under this holder and start inactive, as does the
		// "Shield"-tagged child.
		lamper.ParticleSystemsHolder = Make("Particles", character);
		Make("SoftPowerUpParticleSystemHolder", lamper.ParticleSystemsHolder).SetActive(false);
		Make("HardPowerUpParticleSystemHolder", lamper.ParticleSystemsHolder).SetActive(false);
		Make("Shield", character, "Shield").SetActive(false);
		// A unit trigger around the character's centre; its ColliderScript passes whatever it
		// touches to the subscribed handlers.
		Box("Hitbox", character, Vector3.zero, Vector3.one, true).AddComponent<ColliderScript>();
		return character;
	}

	/// <summary>A holder whose first child is the head: camera, rig, gaze and the HUD the gameplay scene looks up.</summary>
	public static GameObject CameraRig(string name)
	{
		GameObject holder = Make(name);
		GameObject head = Make("Head", holder, "MainCamera");
		head.AddComponent<Camera>();
		head.AddComponent<AnalogueRadiusCamera>();
		head.AddComponent<GazeLogicSpeaker>();
		head.AddComponent<CardboardHead>();

		// The panels are tagged so the gameplay scene can find them by tag.
		GameObject coinPanel = Make("CoinPanel", head, "coinPanel");
		Make("CoinsText", coinPanel, "CoinsText").AddComponent<TextMesh>();
		GameObject distancePanel = Make("DistancePanel", head, "distancePanel");
		// The final tally runs after death, when the distance panel is hidden.
		Make("Score", head).AddComponent<ScoreTracker>();

		GameObject scorePanel = Make("ScorePanel", head, "scorePanel");
		Make("YouDied", scorePanel, "YouDied");
		Make("YourBest", scorePanel, "YourBest");
		// The up bar carries the message "Gameplay". The down bar carries "MainMenu" and has
		// LookUpToCharge turned off.
		MotionProgressBar up = Make("LookUp", scorePanel).AddComponent<MotionProgressBar>();
		BarParts(up, true);
		up.message = "Gameplay";
		MotionProgressBar down = Make("LookDown", scorePanel).AddComponent<MotionProgressBar>();
		BarParts(down, true);
		down.message = "MainMenu";
		down.LookUpToCharge = false;
		return holder;
	}

	// ------------------------------------------------------------------ scenes

	static GameObject StageWithLogic<TStage, TLogic>() where TStage : Stage where TLogic : Logic
	{
		// Every scene gets its stage through this helper: a root tagged "Stage" with the logic on
		// a child named "Logic".
		GameObject stage = Make("Stage", null, "Stage");
		stage.AddComponent<TStage>();
		Make("Logic", stage).AddComponent<TLogic>();
		return stage;
	}

	public static void Logo()
	{
		Make("Game").AddComponent<LamperGame>();

		// Only the Logo scene builds a GameManager, which the host reads when it stops.
		GameObject managers = Make("GameManager");
		GameManager manager = managers.AddComponent<GameManager>();
		// The direction is +z, the axis along which each pipe's mesh and walls run.
		manager.TunnelDirection = new Vector3(0, 0, 1);
		manager.QuitMessageHolder = Make("QuitMessageHolder", managers);
		manager.QuitMessageHolder.SetActive(false);
		managers.AddComponent<DeLogger>()._EnableDebug = true;

		StageWithLogic<LogoStage, LogoLogic>().GetComponent<LogoStage>().NextStage = "MainMenu";

		GameObject logo = Make("Logo");
		logo.AddComponent<Animator>().runtimeAnimatorController = LogoController("Enter");
		logo.AddComponent<LogoEntity>().signalLogic = true;
		// The nesting is buffer_grp, then pivot_grp, then anim_grp; only the innermost group gets
		// the second animator.
		GameObject group = Make("anim_grp", Make("pivot_grp", Make("buffer_grp", logo)));
		group.AddComponent<Animator>().runtimeAnimatorController = LogoController("Base Layer.Enter");

		GameObject flash = Make("Flash");
		flash.AddComponent<MeshRenderer>();
		flash.AddComponent<FlashLogicListener>();
	}

	public static void MainMenu()
	{
		GameObject wrapper = Make("MainCameraWrapper", null, "MainCameraWrapper");
		// The wrapper holds the eye at height 1. Its child head takes the rotation given by Look.
		wrapper.transform.position = new Vector3(0, 1, 0);
		GameObject head = Make("Head", wrapper, "MainCamera");
		head.AddComponent<Camera>();
		head.AddComponent<GazeLogicSpeaker>();
		head.AddComponent<CardboardHead>();

		StageWithLogic<MainMenuStage, MainMenuLogic>().GetComponent<MainMenuStage>().DiveCameraWrapper = wrapper;

		GameObject stand = Make("Stand");
		stand.transform.position = new Vector3(0, 0, 6);
		CharacterSelection selection = Make("CharacterSelection").AddComponent<CharacterSelection>();
		selection.characterStand = stand;
		float[] yaws = { -30f, 30f };
		for (int i = 0; i < Characters.Length; i++) {
			GameObject level = Make("Level" + (i + 1), selection.gameObject);
			GameObject model = Make(Characters[i], level, "Player");
			model.AddComponent<Animator>();
			// The model sits 6 ahead at its yaw. For i = 1 that is (0, 1, 0) plus Ahead(0, 30, 6),
			// or (3, 1, 5.196); i = 0 mirrors it to x = -3.
			model.transform.position = wrapper.transform.position + Ahead(0, yaws[i], 6);

			GameObject barObject = Make("ProgressBar", level);
			CharacterSelectProgressbar bar = barObject.AddComponent<CharacterSelectProgressbar>();
			barObject.AddComponent<AudioSource>();
			BarParts(bar, false);
			bar.selectionCollider = Box("Selection", barObject, Vector3.zero, Vector3.one);
			bar.selectionCollider.transform.position = wrapper.transform.position + Ahead(0, yaws[i], 5);
			bar.selectionCollider.transform.rotation = Quaternion.Euler(0, yaws[i], 0);
		}

		GameObject startObject = Make("StartProgressBar");
		StartProgressBar start = startObject.AddComponent<StartProgressBar>();
		startObject.AddComponent<AudioSource>();
		BarParts(start, false);
		start.selectionCollider = Box("Selection", startObject, Vector3.zero, Vector3.one);
		// The result is (0, 0.29, 4.70), so the start box is met by a gaze about 20 degrees below
		// level.
		start.selectionCollider.transform.position = wrapper.transform.position + Ahead(20, 0, 5);
		GameObject label = Make("StartLabel", startObject);
		label.AddComponent<TextMesh>().text = "Start";
		label.AddComponent<TranslateToLocalLanguage>();

		GameObject music = Make("MenuMusic");
		AudioSource song = music.AddComponent<AudioSource>();
		song.clip = Clip("MenuSong");
		song.loop = true;
		music.AddComponent<MenuMusicPlayer>();
	}

	public static void Loading()
	{
		StageWithLogic<LoadingStage, LoadingLogic>();
	}

	public static void Gameplay()
	{
		StageWithLogic<GamePlayStage, GamePlayLogic>();
		Make("PipeController").AddComponent<PipeController>();

		// The array position also sets where Pool places each theme.
		string[] themes = { "Ice", "Grass", "Earth", "Lava", "Treasure" };
		for (int i = 0; i < themes.Length; i++) {
			Pipe(themes[i]);
			Pool(themes[i], i);
		}

		Make("GameStage").AddComponent<GameStage>();
		Make("UIManager").AddComponent<UIManager>();
	}

	/// <summary>A pipe 100 long, walled in by four "Wall" boxes, with its spawn point holder and, last, its coin points.</summary>
	static void Pipe(string theme)
	{
		GameObject pipe = Make(theme + "Pipe", null, theme + "Pipe");
		pipe.AddComponent<ChunkedPipe>().Song = Clip(theme + "Song");
		GameObject mesh = Make("Mesh", pipe);
		// The mesh is 6 by 6 by 100 around the pipe's centre, so the pipe spans local z from -50
		// to 50.
		mesh.AddComponent<MeshFilter>().sharedMesh = BoxMesh(new Vector3(6, 6, 100));
		mesh.AddComponent<MeshRenderer>();
		int wall = LayerMask.NameToLayer("Wall");
		// The walls' inner faces are at 3 units, the mesh's half-width. The top and bottom walls
		// are 8 wide and cover the corners.
		Box("WallLeft", pipe, new Vector3(-3.5f, 0, 0), new Vector3(1, 8, 100)).layer = wall;
		Box("WallRight", pipe, new Vector3(3.5f, 0, 0), new Vector3(1, 8, 100)).layer = wall;
		Box("WallTop", pipe, new Vector3(0, 3.5f, 0), new Vector3(8, 1, 100)).layer = wall;
		Box("WallBottom", pipe, new Vector3(0, -3.5f, 0), new Vector3(8, 1, 100)).layer = wall;
		Make("ObstacleSpawnPoints", pipe, "ObstacleSpawnPoint").AddComponent<SpawnSpawnPoints>().distance = 12;
		GameObject coins = Make("CoinPoints", pipe);
		// This gives five coin points, at z -40, -20, 0, 20 and 40, each one unit below the axis.
		for (int z = -40; z <= 40; z += 20) {
			Make("CoinPoint", coins).transform.localPosition = new Vector3(0, -1, z);
		}
	}

	/// <summary>A theme's pool, far from the tunnel: sequences of steps of obstacles, coins and a power-up.</summary>
	static void Pool(string theme, int index)
	{
		GameObject pool = Make(theme + "Pool", null, theme + "ObstaclePool");
		// The pools are spread along x, from 100 for Ice to 500 for Treasure, at z -1000.
		pool.transform.position = new Vector3(100 * (index + 1), 0, -1000);
		pool.AddComponent<ObstacleSequenceLogicListener>();
		for (int s = 0; s < 3; s++) {
			GameObject sequence = Make("Sequence" + s, pool);
			for (int t = 0; t < 2; t++) {
				GameObject step = Make("Step" + t, sequence);
				// Outside Treasure, a step holds coins when s + t is odd (s0t1, s1t0, s2t1). The
				// remaining steps hold a Soft rock at s0t0, a Hard one at s1t1, and at s2t0 a
				// Fixed rock, or a web for Lava.
				if (theme == "Treasure" || (s + t) % 2 == 1) {
					for (int c = 0; c < 3; c++) {
						Coin(step, new Vector3(0, -1, 2 * c));
					}
				} else if (theme == "Lava" && s == 2) {
					Web(step);
				} else {
					Rock(step, theme + "Rock", s == 0 ? ObstacleType.Soft : s == 1 ? ObstacleType.Hard : ObstacleType.Fixed);
				}
			}
		}
		if (theme == "Treasure") {
			foreach (string kind in new string[] { "SoftPowerUp", "HardPowerUp" }) {
				// The holder is a direct child of the pool, so ObstacleSequenceLogicListener reads
				// it as a further sequence. Treasure thus has five sequences, each of two steps:
				// the tagged power-up, then one coin.
				GameObject powerUps = Make(kind + "s", pool);
				Box(kind, Make("Step0", powerUps), Vector3.zero, Vector3.one, true).tag = kind;
				Coin(Make("Step1", powerUps), Vector3.zero);
			}
		}
	}

	public static GameObject Coin(GameObject parent, Vector3 localPosition)
	{
		GameObject coin = Box("Coin", parent, localPosition, Vector3.one, true);
		coin.AddComponent<Coin>().CollectionSound = Clip("CoinSound");
		coin.AddComponent<Animator>();
		coin.AddComponent<AudioSource>();
		return coin;
	}

	public static Obstacle Rock(GameObject parent, string name, ObstacleType type)
	{
		// A solid 2 by 2 by 1 box, one unit right of the step's origin.
		GameObject rock = Box(name, parent, new Vector3(1, 0, 0), new Vector3(2, 2, 1));
		rock.AddComponent<Animator>();
		Obstacle obstacle = rock.AddComponent<Obstacle>();
		obstacle.Type = type;
		obstacle.SoundTriggers = new SoundGeneratingObject.SoundTrigger[] {
			new SoundGeneratingObject.SoundTrigger { TriggerName = Obstacle.CrushSoundKey, clip = Clip("Crush") },
			new SoundGeneratingObject.SoundTrigger { TriggerName = Obstacle.FlyBy, clip = Clip("FlyBy") }
		};
		return obstacle;
	}

	static void Web(GameObject step)
	{
		Obstacle web = Rock(step, "Web", ObstacleType.Spider);
		web.tag = "Web";
		web.gameObject.AddComponent<Web>();
		// The spider sits at (3, 2, 0) in step space. Being a grandchild of the step, it is not
		// recorded as an obstacle of its own and moves with the web.
		Make("Spider", web.gameObject, "Obstacle").transform.localPosition = new Vector3(2, 2, 0);
	}
}
