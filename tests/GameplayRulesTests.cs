using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class GameplayRulesTests : GameplayTest
{
	/// <summary>A rock of the example's kind centred on the flight line, that far ahead of the player.</summary>
	Obstacle RockAhead(float distance, ObstacleType type, string name = "Boulder")
	{
		GameObject holder = Scenes.Make("Holder");
		holder.transform.position = Ahead(distance) - Vector3.right;
		return Scenes.Rock(holder, name, type);
	}

	[Fact]
	public void SteeringIntoAWallStopsShortOfItAndSlidesOn()
	{
		StartRun();
		// A yaw of 90 turns the gaze to +x, so the player steers toward the right wall.
		Scenes.Look(0, 90);
		// The first 30 frames bring the player up against the wall, and the next 10 frames measure
		// sliding only: 10 frames of 0.02 s must still carry it about 2 further along z while x
		// stays fixed.
		Engine.Run(30);
		float z = Lamper.transform.position.z;
		Engine.Run(10);

		// The pipe's right wall starts at x 3.
		Assert.Equal(3f - Lamper.WallAvoidanceDistance, Lamper.transform.position.x, 4);
		Assert.InRange(Lamper.transform.position.z - z, 1.9f, 2.1f);
	}

	[Fact]
	public void TheLookCharacterSteersOffAWallAlongTheTunnel()
	{
		Engine.AddLayer("Wall");
		// The tunnel runs along +x, and the character faces it at yaw 90, while the head looks 30°
		// off toward +z. The wall box is 0.2 thick and centred at z 0.6, so its face is at z 0.5;
		// it is put on the Wall layer so that the layer exists for the steering check.
		GameManager.instance.TunnelDirection = Vector3.right;
		LookLamper lamper = Scenes.Make("Lamper").AddComponent<LookLamper>();
		lamper.transform.rotation = Quaternion.Euler(0, 90, 0);
		lamper.CameraHolder = Scenes.Make("Head");
		lamper.CameraHolder.transform.rotation = Quaternion.Euler(0, 60, 0);
		Scenes.Box("Wall", null, new Vector3(0, 0, 0.6f), new Vector3(10, 10, 0.2f)).layer = LayerMask.NameToLayer("Wall");
		lamper.MoveLamper();

		// After a 0.2 step along x, the gaze, 30° off the tunnel, meets the wall 1 away at depth
		// cos 30°; the target lies the depth still missing from 2 further along the tunnel: x 2.2.
		Vector3 target = new Vector3(2.2f, 0, 0.5f);
		// One MoveLamper call must equal a single step of at most 0.12 from the point reached
		// after the move along the tunnel, (0.2, 0, 0), toward the target.
		Assert.True(Vector3.Distance(Vector3.MoveTowards(new Vector3(0.2f, 0, 0), target, 0.12f), lamper.transform.position) < 0.001f);
	}

	[Fact]
	public void FollowCameraStopsAndStartsFollowingOnRequest()
	{
		GameObject player = Scenes.Make("Player", null, "Player");
		FollowCamera follow = Scenes.Make("Camera").AddComponent<FollowCamera>();
		// With a follow distance of 2, a player at z 5 puts the camera at z 3 after one step.
		follow.followDistance = 2;
		player.transform.position = new Vector3(0, 0, 5);
		Engine.Step();
		Assert.Equal(3f, follow.transform.position.z, 4);

		follow.stopFollowPlayer();
		player.transform.position = new Vector3(0, 0, 10);
		Engine.Step();
		// While following is stopped, the player's jump to z 10 leaves the camera at 3.
		Assert.Equal(3f, follow.transform.position.z, 4);

		follow.startFollowPlayer();
		Engine.Step();
		// Once restarted, a single step reaches 10 − 2 = 8, so the camera follows without lag.
		Assert.Equal(8f, follow.transform.position.z, 4);
	}

	[Theory]
	[InlineData("LamperOriginal")]
	[InlineData("LamperLook")]
	public void ForwardSpeedGrowsUntilItPassesMaxSpeedLeavingTheBoostOut(string character)
	{
		StartRun(character);
		// The boost is set high to show that it never counts toward forwardSpeed and does not
		// speed up its growth.
		Lamper.speedBoost = 5;
		float speed = Lamper.forwardSpeed;
		Engine.Run(50);
		// Each frame adds 0.02 / 40 = 0.0005, so 50 frames add 0.025.
		Assert.Equal(speed + 50 * 0.02f / 40, Lamper.forwardSpeed, 4);

		// With MaxSpeed set just above the current speed, growth may pass it by at most one
		// frame's 0.0005 and then stops.
		Lamper.MaxSpeed = Lamper.forwardSpeed + 0.0001f;
		Engine.Run(50);
		Assert.InRange(Lamper.forwardSpeed, Lamper.MaxSpeed, Lamper.MaxSpeed + 0.02f / 40);
	}

	/// <summary>
	/// Fixed rocks kill even with both power-ups. Hard ones are crushed only with the hard
	/// power-up, while Soft ones and Spider ones are crushed only with the soft power-up.
	/// </summary>
	[Theory]
	[InlineData(ObstacleType.Fixed, true, true, true)]
	[InlineData(ObstacleType.Hard, false, true, false)]
	[InlineData(ObstacleType.Hard, true, false, true)]
	[InlineData(ObstacleType.Soft, true, false, false)]
	[InlineData(ObstacleType.Soft, false, true, true)]
	[InlineData(ObstacleType.Spider, true, true, false)]
	[InlineData(ObstacleType.Spider, false, true, true)]
	public void ObstaclesKillUnlessTheRightPowerUpCrushesThem(ObstacleType type, bool soft, bool hard, bool kills)
	{
		StartRun();
		Lamper.SoftPowerUp = soft;
		Lamper.HardPowerUp = hard;
		Obstacle rock = RockAhead(1.1f, type);
		Engine.Run(20);

		// A crush leaves the player alive, marks the rock, plays one Crush sound and records no
		// KilledBy event; a kill gives the opposite on all four.
		Assert.Equal(!kills, GameManager.instance.isAlive);
		Assert.Equal(!kills, rock.crushed);
		Assert.Equal(kills ? 0 : 1, PlayerSounds().FindAll(clip => clip.name == "Crush").Count);
		Assert.Equal(kills, DesignEventNames().Contains("KilledBy:Boulder"));
	}

	[Fact]
	public void PowerUpPickupsLastTheirDuration()
	{
		StartRun();
		// At 0.02 s a frame, 2 s is 100 frames from pickup. Both pickups happen within the first
		// 20 frames, so both are still running 80 frames later and have ended within 30 frames
		// more.
		Lamper.SoftPowerUpDuration = 2;
		Lamper.HardPowerUpDuration = 2;
		Scenes.Box("Soft", null, Ahead(1.1f), Vector3.one, true).tag = "SoftPowerUp";
		Scenes.Box("Hard", null, Ahead(2.5f), Vector3.one, true).tag = "HardPowerUp";
		GameObject particles = Lamper.ParticleSystemsHolder;
		RunUntil(() => Lamper.SoftPowerUp && Lamper.HardPowerUp, 20);
		// Children 0 and 1 of the particle holder are the effects for the two power-ups, and they
		// follow the power-up flags on and off.
		Assert.True(particles.transform.GetChild(0).gameObject.activeSelf && particles.transform.GetChild(1).gameObject.activeSelf);

		Engine.Run(80);
		Assert.True(Lamper.SoftPowerUp && Lamper.HardPowerUp);
		RunUntil(() => !Lamper.SoftPowerUp && !Lamper.HardPowerUp, 30);
		Assert.False(particles.transform.GetChild(0).gameObject.activeSelf || particles.transform.GetChild(1).gameObject.activeSelf);

		// Death reports how many of each were picked up.
		RockAhead(1.1f, ObstacleType.Fixed);
		Engine.Run(20);
		Assert.Contains(new KeyValuePair<string, float?>("PowerUp:Soft", 1), GameAnalyticsSDK.GameAnalytics.DesignEvents);
		Assert.Contains(new KeyValuePair<string, float?>("PowerUp:Hard", 1), GameAnalyticsSDK.GameAnalytics.DesignEvents);
	}

	[Fact]
	public void ACoinSwitchedOffWhileUsedCanBeCollectedOnceSwitchedOnAgain()
	{
		StartRun();
		GameObject coin = Scenes.Coin(Scenes.Make("CoinStrip"), Vector3.zero);
		coin.transform.position = Ahead(1.1f);
		RunUntil(() => GameManager.instance.coins == 1, 20);
		// The coin is switched off for one frame and back on, then put in front of the player
		// again; the count must rise from 1 to 2.
		coin.SetActive(false);
		Engine.Step();
		coin.SetActive(true);
		coin.transform.position = Ahead(1.1f);
		RunUntil(() => GameManager.instance.coins == 2, 20);
	}

	[Fact]
	public void ACoinComboBoostsAndShieldsThePlayerThroughObstaclesForItsDuration()
	{
		StartRun();
		Lamper.SpeedBoostDuration = 1;
		GameObject strip = Scenes.Make("CoinStrip");
		// Three coins at local z 0, 1 and 2 on one strip make the combo, collected within 30
		// frames. The Fixed rock at 6 ahead lies inside the shield's time, so the player must pass
		// it alive without crushing it.
		strip.transform.position = Ahead(1.1f);
		for (int c = 0; c < 3; c++) {
			Scenes.Coin(strip, new Vector3(0, 0, c));
		}
		Obstacle rock = RockAhead(6f, ObstacleType.Fixed);
		GameObject shield = ChildcareHelper.FindChild(Lamper.gameObject, "Shield");
		RunUntil(() => GameManager.instance.coins == 3, 30);

		Assert.True(Lamper.invincibility && shield.activeSelf);
		// The combo multiplies the final score by 1.08 over the distance score.
		Assert.Equal(1.08f, Lamper.ScoreFinal / Lamper.ScoreDistance, 4);
		Assert.Contains(Lamper.powerUp, PlayerSounds());
		Engine.Run(20);
		Assert.True(Lamper.speedBoost > 5f);
		Assert.True(GameManager.instance.isAlive);
		Assert.False(rock.crushed);

		// SpeedBoostDuration of 1 s is 50 frames, so the shield has dropped within these 40
		// frames. On ending it plays powerDown and brings the boost back to 0.
		RunUntil(() => !Lamper.invincibility, 40);
		Assert.False(shield.activeSelf);
		Assert.Contains(Lamper.powerDown, PlayerSounds());
		Assert.Equal(0f, Lamper.speedBoost, 3);
	}

	[Fact]
	public void AWebCatchesThePlayerAndItsSpidersCloseIn()
	{
		StartRun();
		Obstacle web = RockAhead(1.1f, ObstacleType.Spider, "Web");
		// The web is a Spider-type rock tagged Web. Its spider child starts 2 up and 2 right of
		// it.
		web.tag = "Web";
		GameObject spider = Scenes.Make("Spider", web.gameObject, "Obstacle");
		spider.transform.localPosition = new Vector3(2, 2, 0);
		web.gameObject.AddComponent<Web>();
		float spiderZ = spider.transform.position.z;
		Engine.Run(40);

		Assert.True(GameManager.instance.caughtInWeb);
		Assert.False(GameManager.instance.isAlive);
		Assert.Contains("KilledBy:Web", DesignEventNames());
		Vector3 player = Lamper.transform.position;
		// Only x and y move to the player's position; the spider keeps its own z. The stub's
		// Vector3 equality allows a small tolerance, so near values pass.
		Assert.Equal(new Vector3(player.x, player.y, spiderZ), spider.transform.position);
	}

	[Fact]
	public void APoolHandsOutOnlySequencesAtHomeAndTakesObstaclesBackWhereTheyWere()
	{
		LoadExampleScene("Loading");
		GameObject pool = Scenes.Make("Pool");
		// Pool > Sequence0 > Step0 > Rock is the layout the listener reads. Each sequence is given
		// out as its steps' obstacle arrays, so [0][0] is the rock.
		GameObject step = Scenes.Make("Step0", Scenes.Make("Sequence0", pool));
		Obstacle rock = Scenes.Rock(step, "Rock", ObstacleType.Hard);
		rock.transform.localRotation = Quaternion.Euler(0, 0, 30);
		ObstacleSequenceLogicListener listener = pool.AddComponent<ObstacleSequenceLogicListener>();

		GameObject[][] sequence = listener.GetRandomObstacleSequenceFromPool();
		Assert.Same(rock.gameObject, sequence[0][0]);
		// The only sequence is already handed out, so a second request gets null.
		Assert.Null(listener.GetRandomObstacleSequenceFromPool());

		rock.transform.parent = Scenes.Make("SpawnPoint").transform;
		rock.transform.localPosition = new Vector3(5, 5, 5);
		rock.transform.localRotation = Quaternion.identity;
		rock.gameObject.SetActive(false);
		// The rock is moved, turned back to identity, reparented and switched off before its
		// return. The asserts then check that the return restores its step parent, local (1, 0,
		// 0), the 30° z turn and its active state, and makes the sequence available again.
		listener.ReturnToPool(rock.gameObject);

		Assert.Same(step.transform, rock.transform.parent);
		Assert.Equal(new Vector3(1, 0, 0), rock.transform.localPosition);
		Assert.Equal(30f, rock.transform.localEulerAngles.z, 3);
		Assert.True(rock.gameObject.activeSelf);
		Assert.NotNull(listener.GetRandomObstacleSequenceFromPool());
	}

	[Fact]
	public void DebugKeysJumpToAThemedPipeAndOnlyItsChosenDecorWakes()
	{
		StartRun();
		PipeController controller = Object.FindObjectOfType<PipeController>();
		GameObject decor = Scenes.Make("LavaDecor");
		GameObject ember = Scenes.Make("Ember", decor);
		decor.AddComponent<ActiveInChosenPipe>().ChosenPipeTag = "LavaPipe";

		// Keys 1, 4, 3 and 2 are pressed in that order and must select Grass, Lava, Earth and Ice.
		// After each key the player must sit within 0.5 past the new pipe's start.
		KeyCode[] keys = { KeyCode.Alpha1, KeyCode.Alpha4, KeyCode.Alpha3, KeyCode.Alpha2 };
		string[] themes = { "GrassPipe", "LavaPipe", "EarthPipe", "IcePipe" };
		for (int i = 0; i < keys.Length; i++) {
			Engine.PressKey(keys[i]);
			Engine.Step();
			Assert.Equal(themes[i], controller.currentPipe.tag);
			Assert.InRange(Lamper.transform.position.z - controller.currentPipe.GetPipeBeginZPosition(), 0f, 0.5f);
			bool lava = themes[i] == "LavaPipe";
			// The decor's child wakes only while the current pipe has the LavaPipe tag, and sleeps
			// again within 5 frames of any other theme.
			RunUntil(() => ember.activeSelf == lava, 5);
		}
	}

	[Fact]
	public void AwayObjectsSleepUntilASleepActionFindsThemNearThePlayer()
	{
		StartRun();
		GameObject far = Scenes.Make("Far");
		// At 85 ahead the child is switched off within 3 frames; at 35 ahead it wakes within 200
		// frames.
		far.transform.position = Ahead(25 + 60);
		GameObject child = Scenes.Make("Thing", far);
		far.AddComponent<SleepWhenAwayFromPlayer>();
		Engine.Run(3);
		Assert.False(child.activeSelf);

		far.transform.position = Ahead(25 + 10);
		RunUntil(() => child.activeSelf, 200);
	}

	[Fact]
	public void MoveObstaclesLaysChildrenOutOnceByOffset()
	{
		GameObject row = Scenes.Make("Row");
		row.transform.position = new Vector3(1, 2, 3);
		Transform[] children = new Transform[3];
		for (int i = 0; i < children.Length; i++) {
			children[i] = Scenes.Make("Child", row).transform;
		}
		row.AddComponent<MoveObstacles>().Offset = new Vector3(0, 0, 5);
		Engine.Step();
		// Child i lands at the row's position plus (i + 1) times the offset: z 3 + 5, 3 + 10 and 3
		// + 15.
		Assert.Equal(new[] { new Vector3(1, 2, 8), new Vector3(1, 2, 13), new Vector3(1, 2, 18) }, System.Array.ConvertAll(children, c => c.position));

		children[0].position = Vector3.zero;
		Engine.Step();
		// Moving child 0 afterwards sticks, so the layout is applied only once.
		Assert.Equal(Vector3.zero, children[0].position);
	}

	[Fact]
	public void SwitchingSongsFadesTheOldSongOutBeforeTheNewOneFadesIn()
	{
		AudioClip first = new AudioClip("First", 30f);
		AudioClip second = new AudioClip("Second", 30f);
		SongSwitcher switcher = Scenes.Make("SongSwitcher").AddComponent<SongSwitcher>();
		switcher.song = first;
		AudioSource source = AudioManager.instance.GetComponent<AudioSource>();
		Engine.Run(26);
		Assert.Same(first, source.clip);
		Assert.True(source.isPlaying);
		// After 26 frames the first song is fading in through 0.2–0.3 toward 0.5. The exact check
		// against 0.5 relies on fades ending exactly at their target.
		Assert.InRange(source.volume, 0.2f, 0.3f);
		RunUntil(() => source.volume == 0.5f, 30);

		AudioManager.instance.SwitchSongs(second, 0.8f);
		Engine.Run(12);
		// Twelve frames after the switch, the old song is still playing and fading down through
		// 0.2–0.3. Only then does the clip change, and the new song rises to the requested 0.8.
		Assert.Same(first, source.clip);
		Assert.InRange(source.volume, 0.2f, 0.3f);
		RunUntil(() => source.clip == second, 30);
		RunUntil(() => source.volume == 0.8f, 60);
	}

	[Fact]
	public void AnAudioFadeEndsExactlyAtItsTargetAndThenCallsBack()
	{
		AudioSource source = Scenes.Make("Speaker").AddComponent<AudioSource>();
		int calls = 0;
		AudioManager.instance.StartCoroutine(AudioManager.AudioFade(source, 1f, 0.3f, 0.25f, () => calls++));
		Engine.Run(6);
		// After 6 frames the volume is partway from 1 to 0.3 and the callback has not run yet.
		Assert.InRange(source.volume, 0.4f, 0.9f);
		Assert.Equal(0, calls);
		Engine.Run(20);
		// By frame 26 the volume equals 0.3 exactly, and the callback has run once, not once per
		// frame.
		Assert.Equal(0.3f, source.volume);
		Assert.Equal(1, calls);
	}

	[Fact]
	public void PipeMusicSwitcherCrossFadesBetweenThemedAndTreasureMusic()
	{
		AudioSource themed = Scenes.Make("PipeMusic").AddComponent<AudioSource>();
		GameObject child = Scenes.Make("TreasureMusic", themed.gameObject);
		AudioSource treasure = child.AddComponent<AudioSource>();
		PipeMusicSwitcher switcher = child.AddComponent<PipeMusicSwitcher>();
		switcher.grassMusic = new AudioClip("Grass", 30f);
		switcher.treasureMusic = new AudioClip("Treasure", 30f);
		// The themed source sits on the parent and the treasure source on the child that holds the
		// switcher. One step lets the components start before the first switch.
		Engine.Step();

		switcher.switchSongs("GrassPipe");
		Engine.Run(10);
		Assert.True(themed.isPlaying);
		Assert.Same(switcher.grassMusic, themed.clip);
		Assert.Same(switcher.treasureMusic, treasure.clip);
		Assert.InRange(themed.volume, 0.1f, 0.4f);
		// During the crossfade the two volumes always add up to 0.5, and after 25 frames they
		// settle at 0.5 and 0.
		Assert.Equal(0.5f, themed.volume + treasure.volume, 3);
		Engine.Run(15);
		Assert.Equal(new[] { 0.5f, 0f }, new[] { themed.volume, treasure.volume });

		switcher.switchSongs("TreasurePipe");
		Engine.Run(25);
		Assert.True(treasure.isPlaying);
		Assert.Same(switcher.grassMusic, themed.clip);
		// Switching to the treasure pipe reverses the volumes but leaves the grass clip on the
		// themed source.
		Assert.Equal(new[] { 0f, 0.5f }, new[] { themed.volume, treasure.volume });
	}

	[Fact]
	public void Alpha0GoesBackToTheMainMenuThroughLoading()
	{
		StartRun();
		List<string> scenes = new List<string>();
		Engine.PressKey(KeyCode.Alpha0);
		// Scene names are recorded in the order first seen, so passing through Loading on the way
		// to MainMenu shows up as the middle entry.
		RunUntil(() => {
			if (!scenes.Contains(Application.loadedLevelName)) {
				scenes.Add(Application.loadedLevelName);
			}
			return Application.loadedLevelName == "MainMenu";
		}, 100);
		Assert.Equal(new[] { "Gameplay", "Loading", "MainMenu" }, scenes);
	}

	[Fact]
	public void GazingAtTheSecretRockForThreeSecondsTogglesDebugMode()
	{
		LoadExampleScene("MainMenu");
		GameObject rock = Scenes.Box("SecretRock", null, new Vector3(5, 1, 0), Vector3.one);
		rock.AddComponent<MeshRenderer>();
		rock.AddComponent<SecretRock>();
		// The rock at (5, 1, 0) is in view at yaw 90. Gazing for 100 frames (2 s) and then looking
		// away for 100 frames must not toggle, so the gaze time starts over once the gaze leaves
		// the rock.
		Scenes.Look(0, 90);
		Engine.Run(100);
		Scenes.Look(0, 0);
		Engine.Run(100);
		Assert.False(GameManager.instance.DebugMode);

		Scenes.Look(0, 90);
		Engine.Run(140);
		Assert.False(GameManager.instance.DebugMode);
		// 140 frames (2.8 s) is still short of the threshold, and the toggle comes within the next
		// 20 frames, at 3 s (150 frames). The rock then turns red.
		RunUntil(() => GameManager.instance.DebugMode, 20);
		Assert.Equal(Color.red, rock.GetComponent<Renderer>().material.color);
	}
}
