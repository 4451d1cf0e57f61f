/*
 * Runs the menu spawner, the inventory example scripts and assorted object helpers through short
 * engine runs, then checks transforms, meshes, materials and labels. The static helpers at the top
 * are shared with HelpersRulesTests. Cameras fixes a 200 px screen and camera layout, and Press
 * turns a world point on the z 0 plane into a mouse event at the matching pixel and steps once.
 * Near compares vectors within 0.01, and TreeMenuItem builds a counting label with a minus box
 * beside it. Clicking tests call Cameras before Press, because Press's pixel mapping relies on
 * that screen and camera.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>The menu item spawner, the inventory UI examples and the object helpers.</summary>
public class HelpersTests : EngineTest
{
	/// <summary>Three cameras at z -10 facing +z; with a square 200 px screen and a 90° view, world (x, y, 0) is at screen (100 + 10x, 100 + 10y).</summary>
	internal static Camera[] Cameras()
	{
		// At 90 degrees the half-height visible at distance 10 is 10 units across 100 px, which
		// gives the 10 px per unit that Press uses.
		Screen.width = Screen.height = 200;
		Camera[] cameras = new Camera[3];
		for (int i = 0; i < 3; i++) {
			cameras[i] = Scenes.Make("Camera" + i).AddComponent<Camera>();
			cameras[i].transform.position = new Vector3(0, 0, -10);
			cameras[i].fieldOfView = 90;
		}
		return cameras;
	}

	internal static void Press(bool down, float x, float y)
	{
		// For example, world (3, 0) becomes pixel (130, 100). The step lets the click be handled
		// before the caller asserts.
		Engine.MouseButton(down, new Vector3(100 + 10 * x, 100 + 10 * y, 0));
		Engine.Step();
	}

	internal static void Near(Vector3 expected, Vector3 actual)
	{
		// A distance tolerance instead of exact equality absorbs float error from rotations and
		// mesh maths. The message shows both vectors.
		Assert.True(Vector3.Distance(expected, actual) < 0.01f, "expected " + expected + " but was " + actual);
	}

	/// <summary>A "Tree MenuItem" with a counting label at the origin and a minus button at x 3.</summary>
	internal static SpawnPrefabOnClick TreeMenuItem()
	{
		// The Prefabs/Tree asset builds a GameObject named Tree, which the click tests find by
		// that name.
		Engine.Asset("Prefabs/Tree", () => new GameObject("Tree"));
		GameObject item = Scenes.Make("Tree MenuItem");
		SpawnPrefabOnClick spawner = Scenes.Make("Label", item).AddComponent<SpawnPrefabOnClick>();
		// The label starts as "Tree ", and the count extends it to text such as "Tree x1".
		spawner.GetComponent<TextMesh>().text = "Tree ";
		Scenes.Box("Minus", item, new Vector3(3, 0, 0), Vector3.one).AddComponent<RemovePrefabOnClick>();
		return spawner;
	}

	[Fact]
	public void ClicksOnAMenuItemSpawnAndRemoveItsPrefabAndKeepTheLabel()
	{
		Camera first = Cameras()[0];
		// With the first camera moved to (0, 5, 0), the spawned tree must appear 10 units in front
		// of it at (0, 5, 10).
		first.transform.position = new Vector3(0, 5, 0);
		SpawnPrefabOnClick spawner = TreeMenuItem();
		TextMesh label = spawner.GetComponent<TextMesh>();

		Press(true, 0, 0);
		Assert.Equal(1, spawner.Count);
		Assert.Equal("Tree x1", label.text);
		GameObject tree = GameObject.Find("Tree");
		Assert.NotNull(tree);
		Near(new Vector3(0, 5, 10), tree.transform.position);

		// The minus box at x 3, which is pixel (130, 100).
		Press(true, 3, 0);
		Assert.Equal(0, spawner.Count);
		Assert.Equal("Tree x0", label.text);
		Assert.Null(GameObject.Find("Tree"));
	}

	[Fact]
	public void EquippedItemsMoveThroughTheHeldItemBetweenSlots()
	{
		InvBaseItem sword = new InvBaseItem { id = 7, name = "Sword", slot = InvBaseItem.Slot.Weapon };
		sword.attachment = Engine.Asset("SwordModel", () => Scenes.Make("SwordModel"));
		Scenes.Make("Database").AddComponent<InvDatabase>().items.Add(sword);
		GameObject hero = Scenes.Make("Hero");
		InvAttachmentPoint hand = Scenes.Make("RightHand", hero).AddComponent<InvAttachmentPoint>();
		hand.slot = InvBaseItem.Slot.Weapon;
		InvEquipment equipment = hero.AddComponent<InvEquipment>();
		hero.AddComponent<EquipItems>().itemIDs = new int[] { 7 };
		UIEquipmentSlot weaponSlot = Scenes.Make("WeaponSlot").AddComponent<UIEquipmentSlot>();
		weaponSlot.equipment = equipment;
		weaponSlot.slot = InvBaseItem.Slot.Weapon;
		UIStorageSlot bagSlot = Scenes.Make("BagSlot").AddComponent<UIStorageSlot>();
		bagSlot.storage = Scenes.Make("Bag").AddComponent<UIItemStorage>();
		bagSlot.slot = 2;
		// heldItem is static and shared between tests, so it is cleared before the step in which
		// EquipItems equips id 7 and the sword model appears under RightHand.
		UIItemSlot.heldItem = null;
		Engine.Step();

		InvGameItem equipped = equipment.GetItem(InvBaseItem.Slot.Weapon);
		Assert.Same(sword, equipped.baseItem);
		Assert.Equal(7, equipped.id);
		Assert.Null(hero.GetComponent<EquipItems>());
		Assert.StartsWith("SwordModel", hand.transform.GetChild(0).name);

		// Clicking the filled weapon slot lifts its item into heldItem and empties the slot. The
		// model under the hand goes only after a step.
		weaponSlot.SendMessage("OnClick");
		Assert.Same(equipped, UIItemSlot.heldItem);
		Assert.Null(equipment.GetItem(InvBaseItem.Slot.Weapon));
		Engine.Step();
		Assert.Equal(0, hand.transform.childCount);
		// Clicking the empty bag slot drops the held item into storage index 2.
		bagSlot.SendMessage("OnClick");
		Assert.Null(UIItemSlot.heldItem);
		Assert.Same(equipped, bagSlot.storage.GetItem(2));
	}

	[Fact]
	public void ASourceRotatesItsGroupThroughAmplifierAndFilters()
	{
		RotationSynchronizer source = Scenes.Make("Source").AddComponent<RotationSynchronizer>();
		source.group = 2001;
		source.isSource = true;
		source.EmitAmplifier = new Vector3(1, 2, 0);
		source.transform.rotation = Quaternion.Euler(0, 30, 40);
		RotationSynchronizer yawOnly = Scenes.Make("YawOnly").AddComponent<RotationSynchronizer>();
		yawOnly.group = 2001;
		yawOnly.ReceiveFilter = new Vector3(0, 1, 0);
		yawOnly.transform.rotation = Quaternion.Euler(10, 0, 0);
		RotationSynchronizer other = Scenes.Make("Other").AddComponent<RotationSynchronizer>();
		other.group = 2002;
		other.ReceiveFilter = Vector3.one;
		// The source's (0, 30, 40) times the amplifier (1, 2, 0) emits (0, 60, 0). YawOnly takes
		// only y and keeps its own x of 10, which gives (10, 60, 0). Other is in group 2002 and
		// gets nothing, and the source itself is unchanged.
		Engine.Run(2);

		Near(new Vector3(0, 30, 40), source.transform.eulerAngles);
		Near(new Vector3(10, 60, 0), yawOnly.transform.eulerAngles);
		Near(Vector3.zero, other.transform.eulerAngles);
	}

	[Fact]
	public void SpinningDrillingAndMovingObjectsTurnAndAdvance()
	{
		GameManager.instance.player = Scenes.Make("Player");
		SpinningObject spinner = Scenes.Make("Spinner").AddComponent<SpinningObject>();
		spinner.anglePerFrame = 10;
		DrillingObject drill = Scenes.Make("Drill").AddComponent<DrillingObject>();
		drill.anglePerFrame = 5;
		drill.transform.position = new Vector3(0, 0, 50);
		MovingForwardObject mover = Scenes.Make("Mover").AddComponent<MovingForwardObject>();
		mover.transform.position = new Vector3(0, 0, 10);
		// Over three steps the spinner turns 10 a step about z, reaching 30. The drill at z 50
		// turns 5 a step about y, reaching 15. The mover moves back on z by 2 × deltaTime per
		// step.
		Engine.Run(3);

		Near(new Vector3(0, 0, 30), spinner.transform.eulerAngles);
		Near(new Vector3(0, 15, 0), drill.transform.eulerAngles);
		Near(new Vector3(0, 0, 10 - 3 * 2 * Time.deltaTime), mover.transform.position);
	}

	[Fact]
	public void UniformScalerBakesScalesIntoMeshesAndColliders()
	{
		GameObject root = Scenes.Make("Root");
		GameObject wide = Scenes.Make("Wide", root);
		wide.transform.localScale = new Vector3(2, 1, 1);
		wide.AddComponent<MeshFilter>().sharedMesh = Scenes.BoxMesh(Vector3.one);
		BoxCollider box = wide.AddComponent<BoxCollider>();
		box.center = new Vector3(0.5f, 0, 0);
		GameObject tall = Scenes.Make("Tall", wide);
		tall.transform.localPosition = new Vector3(1, 0, 0);
		tall.transform.localScale = new Vector3(1, 3, 1);
		tall.AddComponent<MeshFilter>().sharedMesh = Scenes.BoxMesh(Vector3.one);
		root.AddComponent<UniformScalerRecursive>();
		Engine.Step();

		// The hierarchy must stay intact while scales are baked in. Wide's (2, 1, 1) doubles its
		// mesh, box size and box centre, from 0.5 to 1. Tall keeps its world place at x 2 and its
		// world scale 2×3×1 in its mesh, and ends with unit lossy scale.
		Assert.Same(root.transform, wide.transform.parent);
		Assert.Same(wide.transform, tall.transform.parent);
		Near(Vector3.one, wide.transform.localScale);
		Near(Vector3.one, tall.transform.lossyScale);
		Near(new Vector3(2, 1, 1), wide.GetComponent<MeshFilter>().sharedMesh.bounds.size);
		Near(new Vector3(2, 1, 1), box.size);
		Near(new Vector3(1, 0, 0), box.center);
		Near(new Vector3(2, 3, 1), tall.GetComponent<MeshFilter>().sharedMesh.bounds.size);
		Near(new Vector3(2, 0, 0), tall.transform.position);
	}

	[Fact]
	public void StartupHelpersSetMaterialsAnimationsParticlesAndSpawns()
	{
		Material shared = new Material();
		GameObject prefab = Engine.Asset("Prefabs/Rock", () => new GameObject("Rock"));
		var controller = new RuntimeAnimatorController().AddState("Base Layer.Idle", 10f);
		Animator[] animators = new Animator[2];
		Renderer[] renderers = new Renderer[2];
		// The objects are built inside the scene factory, so their start-up code runs when T
		// loads.
		Engine.AddScene("T", () => {
			GameObject queued = Scenes.Make("Queued");
			queued.AddComponent<MeshRenderer>().sharedMaterial = shared;
			queued.AddComponent<SetRenderQueue>().renderQueue = 3100;
			for (int i = 0; i < 2; i++) {
				GameObject moth = Scenes.Make("Moth" + i);
				animators[i] = moth.AddComponent<Animator>();
				animators[i].runtimeAnimatorController = controller;
				moth.AddComponent<anim_randStartTime>();
				renderers[i] = moth.AddComponent<MeshRenderer>();
				renderers[i].sharedMaterial = shared;
				moth.AddComponent<anim_randUVOffset>();
			}
			GameObject sparks = Scenes.Make("Sparks");
			sparks.AddComponent<anim_setParticleSpawnColor>().particleColor = Color.magenta;
			Scenes.Make("Emitter", sparks).AddComponent<ParticleSystem>();
			Scenes.Make("Settings").AddComponent<util_setTargetFrameRate>();
			Scenes.Make("Loader").AddComponent<LoadPrefab>().prefabs = new GameObject[] { prefab };
		});
		Application.LoadLevel("T");
		Engine.Run(2);

		// The renderer must get its own material at queue 3100 while the shared material stays at
		// 2000.
		Assert.Equal(3100, GameObject.Find("Queued").GetComponent<Renderer>().sharedMaterial.renderQueue);
		Assert.Equal(2000, shared.renderQueue);
		Assert.Equal(60, Application.targetFrameRate);
		Assert.NotNull(GameObject.Find("Rock(Clone)"));
		// Random start times must put both moths past 0.01 and at different times. Their UV
		// offsets must be non-zero and differ, and land on per-renderer copies, since the shared
		// material's offset stays zero.
		float t0 = animators[0].GetCurrentAnimatorStateInfo(0).normalizedTime;
		Assert.True(t0 > 0.01f && t0 != animators[1].GetCurrentAnimatorStateInfo(0).normalizedTime);
		Vector2 offset = renderers[0].sharedMaterial.GetTextureOffset("_MainTex");
		Assert.NotEqual(Vector2.zero, offset);
		Assert.NotEqual(offset, renderers[1].sharedMaterial.GetTextureOffset("_MainTex"));
		Assert.Equal(Vector2.zero, shared.GetTextureOffset("_MainTex"));

		// The colour is applied only when setParticleColor is sent, and it must reach the
		// ParticleSystem on the child Emitter.
		GameObject.Find("Sparks").SendMessage("setParticleColor");
		Assert.Equal(Color.magenta, GameObject.Find("Emitter").GetComponent<ParticleSystem>().startColor);
	}

	[Fact]
	public void MeshColliderGetsAnInsideOutCopyOfTheMesh()
	{
		GameObject pipe = Scenes.Make("Pipe");
		Mesh mesh = new Mesh();
		mesh.vertices = new Vector3[] { Vector3.zero, Vector3.right, Vector3.up };
		mesh.normals = new Vector3[] { Vector3.back, Vector3.back, Vector3.back };
		mesh.triangles = new int[] { 0, 1, 2 };
		pipe.AddComponent<MeshFilter>().sharedMesh = mesh;
		MeshCollider collider = pipe.AddComponent<MeshCollider>();
		pipe.AddComponent<OnStartUpdateMeshCollider>();
		Engine.Step();

		// The collider's copy reverses the winding from 0,1,2 to 1,0,2 and flips the normals from
		// back to forward. The rendered mesh must keep the original triangle and normals.
		Assert.Equal(new int[] { 1, 0, 2 }, collider.sharedMesh.triangles);
		Assert.Equal(Vector3.forward, collider.sharedMesh.normals[2]);
		Mesh rendered = pipe.GetComponent<MeshFilter>().sharedMesh;
		Assert.NotSame(rendered, collider.sharedMesh);
		Assert.Equal(new int[] { 0, 1, 2 }, rendered.triangles);
		Assert.Equal(Vector3.back, rendered.normals[2]);
	}

	[Fact]
	public void PersistentHelpersSurviveASceneLoadOncePerName()
	{
		// A unique name, so keepers left by other tests cannot match this one by name.
		string name = "Keeper" + Guid.NewGuid().ToString("N");
		Indestructible[] keepers = new Indestructible[2];
		FPSHelper fps = null;
		Engine.AddScene("A", () => {
			keepers[0] = Scenes.Make(name).AddComponent<Indestructible>();
			fps = Scenes.Make("FPS").AddComponent<FPSHelper>();
		});
		Engine.AddScene("B", () => keepers[1] = Scenes.Make(name).AddComponent<Indestructible>());
		Application.LoadLevel("A");
		// Sixty steps in A give FPSHelper time to measure before B loads.
		Engine.Run(60);
		Application.LoadLevel("B");
		Engine.Run(2);

		Assert.True(keepers[0] && fps);
		// The B copy with the same name must be gone, leaving the first keeper as the one found by
		// name.
		Assert.False(keepers[1]);
		Assert.Same(keepers[0].gameObject, GameObject.Find(name));
		Assert.InRange(fps.lastFPS, 50, 52);
	}

	[Fact]
	public void ScreenHelpersAnchorShowTheVersionAndRecentreOnTouch()
	{
		Camera eye = Scenes.Make("Eye").AddComponent<Camera>();
		eye.transform.position = new Vector3(1, 0, 0);
		DiveGUI gui = Scenes.Make("Gui").AddComponent<DiveGUI>();
		gui.camera = eye;
		gui.isRightCamera = true;
		gui.PercentFromRight = 0.4f;
		gui.PercentFromBottom = 0.3f;
		gui.FixedFromLeft = 0.1f;
		gui.FixedFromBottom = 0.2f;
		TextMesh version = Scenes.Make("Version").AddComponent<TextMesh>();
		version.gameObject.AddComponent<DisplayVersionNumber>();
		GameObject rig = Scenes.Make("Rig");
		rig.AddComponent<SwitchRotationOnClick>();
		Scenes.Make("Head", rig).AddComponent<CardboardHead>().transform.localRotation = Quaternion.Euler(20, 30, 10);
		Engine.Run(2);
		Engine.Touch(TouchPhase.Began, Vector2.zero);
		Engine.Step();

		// The right-eye anchor is expected at viewport (0.7, 0.3) at depth 0.25, shifted by the
		// fixed (0.1, 0.2).
		Near(eye.ViewportToWorldPoint(new Vector3(0.7f, 0.3f, 0.25f)) + new Vector3(0.1f, 0.2f, 0), gui.transform.position);
		Near(new Vector3(1, 720f / 768f, 1), gui.transform.localScale);
		Assert.Equal(typeof(DisplayVersionNumber).Assembly.GetName().Version.ToString(), version.text);
		// A Began touch counters the head's yaw 30 and roll 10, reported as 330 and 350. The pitch
		// of 20 is not countered.
		Near(new Vector3(0, 330, 350), rig.transform.eulerAngles);
	}

	[Fact]
	public void ChildcareHelperFindsSleepsAndClearsChildren()
	{
		GameObject parent = Scenes.Make("Parent");
		GameObject favorite = Scenes.Make("favorite", parent);
		GameObject deep = Scenes.Make("Deep", Scenes.Make("Middle", parent));
		Assert.Same(deep, ChildcareHelper.FindChild(parent, "Deep"));
		Assert.Null(ChildcareHelper.FindChild(parent, "Missing"));

		// Sleeping the first level hides Deep through its inactive Middle parent. Passing false
		// wakes the first level again.
		ChildcareHelper.SleepFirstLevelOfChildren(parent);
		Assert.False(favorite.activeSelf || deep.activeInHierarchy);
		ChildcareHelper.SleepFirstLevelOfChildren(parent, false);
		Assert.True(favorite.activeSelf && deep.activeInHierarchy);

		// The child named favorite survives DestroyChildren, while Middle and its Deep child are
		// destroyed after a step.
		ChildcareHelper.DestroyChildren(parent);
		Engine.Step();
		Assert.Equal(new GameObject[] { favorite }, ChildcareHelper.ReturnFirstLevelOfChildren(parent));
		Assert.False(deep);
	}
}
