/*
 * Exercises the edge rules of the menu, inventory, transform and child helpers in small hand-built
 * scenes instead of full game scenes. Objects come from Scenes.Make or Scenes.Box, and the camera,
 * click and tree-menu setup is borrowed from HelpersTests. Each test advances the engine a few
 * steps and asserts on the resulting state. Because UIItemSlot.heldItem is static, the slot test
 * assigns it itself before clicking.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The rules jobs 18, 19 and 20 rest on: branches and error paths of the menu, inventory and object helpers.</summary>
public class HelpersRulesTests : EngineTest
{
	[Fact]
	public void SpawnerCountRewritesLongerLabelsAndIgnoresNegatives()
	{
		HelpersTests.Cameras();
		SpawnPrefabOnClick spawner = HelpersTests.TreeMenuItem();
		TextMesh label = spawner.GetComponent<TextMesh>();
		// One step so the spawner has started before Count is set.
		Engine.Step();

		// Going from two digits down to one checks that the whole label is rewritten. The negative
		// value must leave both Count and the text at 9.
		spawner.Count = 10;
		Assert.Equal("Tree x10", label.text);
		spawner.Count = 9;
		spawner.Count = -1;
		Assert.Equal(9, spawner.Count);
		Assert.Equal("Tree x9", label.text);
	}

	[Fact]
	public void ALabelRebuildsItsColliderAfterEachChange()
	{
		Text text = Scenes.Make("Label").AddComponent<Text>();
		foreach (string content in new[] { "one", "two" }) {
			BoxCollider before = text.GetComponent<BoxCollider>();
			// Each change must swap in a new BoxCollider within two steps and leave exactly one,
			// so old colliders do not pile up.
			text.Content = content;
			Engine.Run(2);
			Assert.NotSame(before, text.GetComponent<BoxCollider>());
			Assert.Single(text.GetComponents<BoxCollider>());
		}
	}

	[Fact]
	public void ClickCountsEvenBehindAnotherCollider()
	{
		HelpersTests.Cameras();
		SpawnPrefabOnClick spawner = HelpersTests.TreeMenuItem();
		// A box at z -5 sits between the camera at z -10 and the label at the origin. The press at
		// the screen centre must still reach the label.
		Scenes.Box("Cover", null, new Vector3(0, 0, -5), Vector3.one);
		HelpersTests.Press(true, 0, 0);
		Assert.Equal(1, spawner.Count);
	}

	[Fact]
	public void ForwardOnClickMarchesTheCameraOnlyWhilePressedOnIt()
	{
		Camera camera = HelpersTests.Cameras()[0];
		ForwardOnClick button = Scenes.Box("Forward", null, Vector3.zero, Vector3.one).AddComponent<ForwardOnClick>();
		button.camera = camera.gameObject;
		button.speed = 0.5f;
		// Press at x 6 misses the box, so the camera must stay at z -10.
		HelpersTests.Press(true, 6, 0);
		Engine.Run(2);
		Assert.Equal(-10f, camera.transform.position.z);

		HelpersTests.Press(true, 0, 0);
		Engine.Run(3);
		HelpersTests.Press(false, 0, 0);
		Engine.Run(3);
		// Expected travel is 2 units. At speed 0.5 that matches four pressed steps, the press's
		// own step plus the three that follow, and none after release.
		Assert.Equal(-8f, camera.transform.position.z, 3);
	}

	[Fact]
	public void EquipItemsAddsEquipmentAndSkipsUnknownIds()
	{
		InvBaseItem helmet = new InvBaseItem { id = 8, slot = InvBaseItem.Slot.Head };
		Scenes.Make("Database").AddComponent<InvDatabase>().items.Add(helmet);
		GameObject hero = Scenes.Make("Hero");
		// Id 99 has no database entry and is skipped; id 8 is equipped, and the component is gone
		// after one step.
		hero.AddComponent<EquipItems>().itemIDs = new int[] { 99, 8 };
		Engine.Step();

		Assert.Same(helmet, hero.GetComponent<InvEquipment>().GetItem(InvBaseItem.Slot.Head).baseItem);
		Assert.Null(hero.GetComponent<EquipItems>());
	}

	[Fact]
	public void EquipRandomItemEquipsAnItemOfTheFirstDatabaseOnClick()
	{
		// The one database item must be chosen, with a random level inside its 4 to 6 range.
		InvBaseItem boots = new InvBaseItem { id = 3, slot = InvBaseItem.Slot.Feet, minItemLevel = 4, maxItemLevel = 6 };
		Scenes.Make("Database").AddComponent<InvDatabase>().items.Add(boots);
		EquipRandomItem button = Scenes.Make("Random").AddComponent<EquipRandomItem>();
		button.equipment = Scenes.Make("Hero").AddComponent<InvEquipment>();
		button.SendMessage("OnClick");

		InvGameItem item = button.equipment.GetItem(InvBaseItem.Slot.Feet);
		Assert.Same(boots, item.baseItem);
		Assert.InRange(item.itemLevel, 4, 6);
	}

	[Fact]
	public void SlotsWithoutEquipmentOrStorageHandTheHeldItemBack()
	{
		InvGameItem held = new InvGameItem(1, new InvBaseItem { slot = InvBaseItem.Slot.Body });
		UIItemSlot.heldItem = held;
		// With neither equipment nor storage assigned, clicking either slot must leave the same
		// item held.
		Scenes.Make("Equipment").AddComponent<UIEquipmentSlot>().SendMessage("OnClick");
		Scenes.Make("Storage").AddComponent<UIStorageSlot>().SendMessage("OnClick");
		Assert.Same(held, UIItemSlot.heldItem);
	}

	[Fact]
	public void AttachmentPointKeepsReplacesAndRemovesItsChild()
	{
		GameObject hat = Engine.Asset("Hat", () => Scenes.Make("Hat"));
		hat.transform.localScale = new Vector3(2, 2, 2);
		GameObject cape = Engine.Asset("Cape", () => Scenes.Make("Cape"));
		InvAttachmentPoint socket = Scenes.Make("Socket").AddComponent<InvAttachmentPoint>();
		socket.transform.position = new Vector3(1, 2, 3);
		socket.transform.rotation = Quaternion.Euler(0, 90, 0);

		// Attaching takes the socket's position and rotation but resets scale to one, even though
		// the hat is scaled by 2. Attaching the same prefab again returns the existing instance.
		GameObject first = socket.Attach(hat);
		Assert.Same(socket.transform, first.transform.parent);
		Near(new Vector3(1, 2, 3), first.transform.position);
		Near(new Vector3(0, 90, 0), first.transform.eulerAngles);
		Assert.Equal(Vector3.one, first.transform.localScale);
		Assert.Same(first, socket.Attach(hat));

		GameObject second = socket.Attach(cape);
		Assert.NotSame(first, second);
		// Attach(null) empties the socket. After a step both instances are destroyed, which
		// Unity's bool conversion reports as false.
		socket.Attach(null);
		Engine.Step();
		Assert.False(first || second);
		Assert.Equal(0, socket.transform.childCount);
	}

	[Fact]
	public void SyncSpriteRendererCopiesEachNewSprite()
	{
		GameObject icon = Scenes.Make("Icon");
		SpriteRenderer unity = icon.AddComponent<SpriteRenderer>();
		UI2DSprite ngui = icon.AddComponent<UI2DSprite>();
		icon.AddComponent<SyncSpriteRenderer>();
		// A different Sprite each time, so the copy must follow later changes and not only the
		// first sprite.
		unity.sprite = new Sprite();
		Engine.Step();
		Assert.Same(unity.sprite, ngui.nextSprite);
		unity.sprite = new Sprite();
		Engine.Step();
		Assert.Same(unity.sprite, ngui.nextSprite);
	}

	[Fact]
	public void RotationGroupDropsDestroyedMembersAndKeepsTheRest()
	{
		RotationSynchronizer[] members = new RotationSynchronizer[4];
		for (int i = 0; i < 4; i++) {
			members[i] = Scenes.Make("Member" + i).AddComponent<RotationSynchronizer>();
			members[i].group = 2003;
			members[i].ReceiveFilter = i == 0 ? Vector3.zero : Vector3.one;
			members[i].EmitAmplifier = Vector3.one;
		}
		members[0].isSource = true;
		Engine.Step();
		// The step above lets the group form first. Members 1 and 2 are then destroyed, and the
		// source's 45 degree yaw must still reach member 3. Member 0 has a zero filter, so it
		// receives nothing.
		UnityEngine.Object.Destroy(members[1]);
		UnityEngine.Object.Destroy(members[2]);
		Engine.Run(2);
		members[0].transform.rotation = Quaternion.Euler(0, 45, 0);
		Engine.Step();
		Near(new Vector3(0, 45, 0), members[3].transform.eulerAngles);
	}

	[Fact]
	public void DrillsAndMoversRestAwayFromThePlayerAndWalkersWalk()
	{
		GameManager.instance.player = Scenes.Make("Player");
		float[] away = { 150, -150, -50, 40 };
		Transform[] objects = new Transform[4];
		for (int i = 0; i < 4; i++) {
			GameObject go = Scenes.Make("Away" + i);
			go.transform.position = new Vector3(0, 0, away[i]);
			objects[i] = i < 2 ? go.AddComponent<DrillingObject>().transform : go.AddComponent<MovingForwardObject>().transform;
		}
		GameObject walker = Scenes.Make("Walking Spider");
		Animator legs = Scenes.Make("Legs", walker).AddComponent<Animator>();
		legs.runtimeAnimatorController = new RuntimeAnimatorController()
			.AddState("Base Layer.Idle").AddState("Base Layer.Walk")
			.AddTransition("Base Layer.Idle", "Base Layer.Walk", "ToWalk", "walk", -1f, 0f);
		walker.AddComponent<MovingForwardObject>();
		// Compared with HelpersTests, where a drill at z 50 turns and a mover at z 10 advances,
		// these distances from the player at the origin must leave position and rotation unchanged
		// for three steps. The walker's Legs must still reach Walk through the transition
		// triggered by "walk".
		Engine.Run(3);

		for (int i = 0; i < 4; i++) {
			Near(new Vector3(0, 0, away[i]), objects[i].position);
			Near(Vector3.zero, objects[i].eulerAngles);
		}
		Assert.Equal(Animator.StringToHash("Base Layer.Walk"), legs.GetCurrentAnimatorStateInfo(0).nameHash);
	}

	[Fact]
	public void ScaleFixCopiesASharedMeshAndCanLeaveTheCollider()
	{
		Mesh shared = Scenes.BoxMesh(Vector3.one);
		GameObject obj = Scenes.Make("Obj");
		obj.transform.localScale = new Vector3(1, 2, 3);
		obj.AddComponent<MeshFilter>().sharedMesh = shared;
		BoxCollider box = obj.AddComponent<BoxCollider>();
		// The filter ends up with a new 1×2×3 mesh that has the scale baked in, while the shared
		// original stays 1×1×1. With these arguments the box collider keeps size one and the scale
		// returns to one.
		NonUniformScaleFix.FixScale(obj, true, false);

		HelpersTests.Near(new Vector3(1, 2, 3), obj.GetComponent<MeshFilter>().sharedMesh.bounds.size);
		HelpersTests.Near(Vector3.one, shared.bounds.size);
		HelpersTests.Near(Vector3.one, box.size);
		HelpersTests.Near(Vector3.one, obj.transform.localScale);
	}

	[Fact]
	public void SwitchRotationOnClickIgnoresLaterTouchPhasesAndNeedsAHead()
	{
		GameObject rig = Scenes.Make("Rig");
		rig.AddComponent<SwitchRotationOnClick>();
		Scenes.Make("Head", rig).AddComponent<CardboardHead>().transform.localRotation = Quaternion.Euler(0, 30, 0);
		// A Moved touch must not turn the rig.
		Engine.Touch(TouchPhase.Moved, Vector2.zero);
		Engine.Step();
		HelpersTests.Near(Vector3.zero, rig.transform.eulerAngles);

		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		// Console output is captured and restored in finally, so a throwing step cannot leave
		// later tests writing into this StringWriter.
		Console.SetOut(log);
		try {
			// A rig with no CardboardHead below it only reports the missing camera.
			Scenes.Make("Headless").AddComponent<SwitchRotationOnClick>();
			Engine.Step();
		} finally {
			Console.SetOut(console);
		}
		Assert.Contains("VR Camera Not found", log.ToString());
	}

	[Fact]
	public void FindChildPrefersShallowNamesAndChildListsFollowActivity()
	{
		GameObject parent = Scenes.Make("Parent");
		GameObject branch = Scenes.Make("Branch", parent);
		Scenes.Make("Twin", branch);
		GameObject shallow = Scenes.Make("Twin", parent);
		GameObject asleep = Scenes.Make("Asleep", branch);
		asleep.SetActive(false);

		// Twin exists at depth two under Branch and at depth one under Parent, and the shallow one
		// must win. The active objects are Parent, Branch and both Twins, which gives 4 with the
		// parent and 3 without it. The inactive Asleep is counted only by the transform list.
		Assert.Same(shallow, ChildcareHelper.FindChild(parent, "Twin"));
		Assert.Equal(4, ChildcareHelper.ReturnAllActiveChildrenAndParent(parent).Length);
		Assert.DoesNotContain(parent, ChildcareHelper.ReturnAllActiveChildren(parent));
		Assert.Equal(3, ChildcareHelper.ReturnAllActiveChildren(parent).Length);
		Assert.Contains(asleep, ChildcareHelper.ReturnAllChildrenWithTransforms(parent));
	}

	/// <summary>
	/// Same 0.01 distance tolerance as HelpersTests.Near.
	/// </summary>
	static void Near(Vector3 expected, Vector3 actual)
	{
		HelpersTests.Near(expected, actual);
	}
}
