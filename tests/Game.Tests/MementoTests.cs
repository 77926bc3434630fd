/*
 * Checks that each trigger's memento component records the trigger's state on SaveMemento and puts
 * it back on LoadMemento. Every test builds bodies and trigger zones with the helpers imported
 * from TriggerTests and steps the simulated engine. It then saves every Memento in the scene,
 * changes that state by moving bodies or editing fields, loads, and checks that the triggers act
 * as they did at the save.
 */
using UnityEngine;
using Xunit;
using static TriggerTests;

public class MementoTests
{
	/// <summary>
	/// xUnit creates a new instance for each test, so Engine.Reset runs before every test and no
	/// objects or trigger state carry over from the previous one.
	/// </summary>
	public MementoTests()
	{
		Engine.Reset();
	}

	/// <summary>
	/// The force starts as up, so a trigger that sets it to right leaves a change the asserts can
	/// tell apart from the initial value.
	/// </summary>
	static ConstantForce Fan()
	{
		var fan = new GameObject("Fan").AddComponent<ConstantForce>();
		fan.force = Vector3.up;
		return fan;
	}

	/// <summary>
	/// Saves every Memento component the scene holds at the moment of the call; components added
	/// afterwards are not included.
	/// </summary>
	static void SaveAll()
	{
		foreach (Memento m in Object.FindObjectsOfType(typeof(Memento)))
			m.SaveMemento();
	}

	/// <summary>
	/// Loads every Memento found at call time, in whatever order FindObjectsOfType returns them.
	/// </summary>
	static void LoadAll()
	{
		foreach (Memento m in Object.FindObjectsOfType(typeof(Memento)))
			m.LoadMemento();
	}

	[Fact]
	public void J63_ForceAndWindMementosTakeTheZonesBackToTheSavedMoment()
	{
		var ship = Body("Ship", Away, true);
		// The mass is set before any trigger runs, so the mass-dependent trigger on f2 sees the
		// final value.
		ship.rigidbody.mass = 2;
		var other = Body("Other", Away * 2, true);
		var crate = Body("Crate", Away * 3);
		var zone = Zone(Vector3.zero);
		ConstantForce f1 = Fan(), f2 = Fan(), f3 = Fan();
		var push = zone.AddComponent<Trigger_ChangeConstantForce>();
		push.TriggerObject = ship;
		push.AffectedObject = f1.gameObject;
		push.ChangeToForce = Vector3.right;
		var heavy = zone.AddComponent<Trigger_ChangeConstantForceShipMass>();
		heavy.TargetObject = f2.gameObject;
		heavy.NewForce = Vector3.right;
		var multi = zone.AddComponent<Trigger_ChangeConstantForceMultiTrigger>();
		multi.TriggerObjects = new[] { ship, crate };
		multi.TargetObjects = new[] { f3.gameObject };
		multi.NewForce = Vector3.right;
		// The wind area sits 40 units up, apart from the trigger zone at the origin, and the leaf
		// is placed at the same spot so that it starts inside the area.
		var wind = Zone<WindArea>(new Vector3(0, 40, 0));
		var toggle = zone.AddComponent<Trigger_ToggleWindForce>();
		toggle.TargetObject = wind;
		toggle.NewWindForce = Vector3.right;
		zone.AddComponent<Trigger_ChangeConstantForceMemento>();
		zone.AddComponent<Trigger_ChangeConstantForceShipMassMemento>();
		zone.AddComponent<Trigger_ChangeConstantForceMultiTriggerMemento>();
		zone.AddComponent<Trigger_ToggleWindForceMemento>();
		wind.gameObject.AddComponent<WindAreaMemento>();
		var leaf = Body("Leaf", new Vector3(0, 40, 0));
		// One frame lets every component start before the ship moves; the save comes only after
		// the ship has entered.
		Engine.Step();

		MoveAndStep(ship, Vector3.zero);
		// The save happens while the ship is inside the zone, so it captures the state in which
		// every trigger has fired.
		SaveAll();
		// Leaving turns the wind back off, so the right-pointing strength checked after the load
		// can only come from the restored memento.
		MoveAndStep(ship, Away);
		Assert.Equal(Vector3.zero, wind.strength);
		LoadAll();
		// Ten frames give the restored triggers time to apply their forces again before the
		// checks.
		Engine.Step(10);
		Assert.Equal(Vector3.right, f1.force);
		Assert.Equal(Vector3.right, f2.force);
		Assert.Equal(Vector3.right, wind.strength);
		// The leaf stayed inside the area: the restored wind blows it again.
		float speed = leaf.rigidbody.velocity.x;
		Engine.Step();
		Assert.True(leaf.rigidbody.velocity.x > speed);

		// After the load the multi-trigger still reacts to its listed crate and sets f3.
		MoveAndStep(crate, Vector3.zero);
		Assert.Equal(Vector3.right, f3.force);
		// The other body is in no trigger's list, so entering and leaving must not toggle the
		// restored wind.
		MoveAndStep(other, Vector3.zero);
		MoveAndStep(other, Away * 2);
		Assert.Equal(Vector3.right, wind.strength);
	}

	[Fact]
	public void J64_PhysicsAndCollisionMementosUndoWhatTheTriggersDidSince()
	{
		var ship = Body("Ship", Away, true);
		var crate = Body("Crate", Away * 2);
		var wall = Body("Wall", new Vector3(0, 20, 0));
		wall.rigidbody.isKinematic = true;
		var zone = Zone(Vector3.zero);
		var lid = Body("Lid", new Vector3(0, 60, 0));
		lid.rigidbody.isKinematic = true;
		// With triggerOnlyOnce the lid is physicalized on the first entry only; the check after
		// the load shows that the memento lets it fire again.
		var once = zone.AddComponent<Trigger_Physicalize>();
		once.PhysicsObject = lid;
		once.triggerOnlyOnce = true;
		var box = Body("Box", new Vector3(0, 80, 0));
		box.rigidbody.isKinematic = true;
		var all = zone.AddComponent<Trigger_Physicalize_MultiTrigger>();
		all.triggerObjects = new[] { crate };
		all.PhysicsObject = box;
		// An empty array, so only the single PhysicsObject is released by this trigger.
		all.PhysicsObjects = new GameObject[0];
		var pass = zone.AddComponent<Trigger_CollideWithShip>();
		// The two collision triggers take the wall in different forms: one takes its collider, the
		// other its GameObject.
		pass.IgnoreObject = wall.collider;
		var shipPass = zone.AddComponent<Trigger_IgnoreCollisionWithShip>();
		shipPass.IgnoreObject = wall;
		var lamp = new GameObject("Lamp");
		lamp.active = false;
		var snap = zone.AddComponent<Trigger_SetPositionAndRotation>();
		snap.TriggerObject = crate;
		snap.ActivateObject = lamp;
		// The teleporter zone is 20 units below the origin, clear of the main zone, and moves only
		// the crate's rigidbody.
		var port = Zone<Trigger_TeleportObject>(new Vector3(0, -20, 0));
		port.Objects = new[] { crate.rigidbody };
		port.Destination1 = new Vector3(10, 0, 0);
		port.Destination2 = new Vector3(-10, 0, 0);
		port.gameObject.AddComponent<Trigger_TeleportObjectMemento>();
		zone.AddComponent<Trigger_PhysicalizeMemento>();
		zone.AddComponent<Trigger_Physicalize_MultiTriggerMemento>();
		zone.AddComponent<Trigger_CollideWithShipMemento>();
		zone.AddComponent<Trigger_IgnoreCollisionWithShipMemento>();
		zone.AddComponent<Trigger_SetPositionAndRotationMemento>();
		// A multi-trigger with no PhysicsObject, only PhysicsObjects.
		var plank = Body("Plank", new Vector3(0, 100, 0));
		plank.rigidbody.isKinematic = true;
		var key = Body("Key", Away * 3);
		var planks = Zone<Trigger_Physicalize_MultiTrigger>(new Vector3(0, -40, 0));
		planks.triggerObjects = new[] { key };
		planks.PhysicsObjects = new[] { plank };
		planks.gameObject.AddComponent<Trigger_Physicalize_MultiTriggerMemento>();
		var hits = crate.AddComponent<Hits>();
		var shipHits = ship.AddComponent<Hits>();
		Engine.Step();
		// The save comes before any trigger has fired, so loading should undo everything the moves
		// below cause.
		SaveAll();

		MoveAndStep(ship, Vector3.zero);
		MoveAndStep(ship, Away);
		MoveAndStep(crate, new Vector3(0, -20, 0));
		// The first teleport puts the crate at (10, -20, 0). The same position after the load
		// shows the teleporter's choice of destination was rewound.
		Assert.Equal(new Vector3(10, -20, 0), crate.transform.position);
		// A point just inside the zone: the crate triggers the multi-trigger, which frees the box,
		// and the position trigger, which turns on the lamp.
		MoveAndStep(crate, new Vector3(0, 0, 0.25f));
		Assert.False(lid.rigidbody.isKinematic);
		Assert.False(box.rigidbody.isKinematic);
		Assert.True(lamp.active);
		MoveAndStep(key, new Vector3(0, -40, 0));
		Assert.False(plank.rigidbody.isKinematic);

		LoadAll();
		// The load does not re-freeze the lid, so the test does it by hand. The check after the
		// ship re-enters therefore only shows that the once-only flag was reset.
		lid.rigidbody.isKinematic = true;
		Assert.True(box.rigidbody.isKinematic);
		Assert.True(plank.rigidbody.isKinematic);
		Assert.False(lamp.active);
		// One hit against the kinematic wall shows the crate collides with it again, so the
		// ignore-collision effect was undone.
		MoveAndStep(crate, new Vector3(0, 20, 0));
		Assert.Equal(1, hits.count);
		// The crate is moved away first so that only the ship touches the wall in the next check.
		MoveAndStep(crate, Away * 2);
		MoveAndStep(ship, new Vector3(0, 20, 0));
		Assert.Equal(1, shipHits.count);
		MoveAndStep(ship, Vector3.zero);
		Assert.False(lid.rigidbody.isKinematic);
		MoveAndStep(crate, new Vector3(0, -20, 0));
		Assert.Equal(new Vector3(10, -20, 0), crate.transform.position);
	}

	[Fact]
	public void J64_SettingMementosPutBackTheTargetsTheTriggersWorkOn()
	{
		var ship = Body("Ship", Away, true);
		var crate = Body("Crate", new Vector3(0, 20, 0));
		var gate = Body("Gate", new Vector3(0, 40, 0));
		gate.rigidbody.isKinematic = true;
		var joint = crate.AddComponent<ConfigurableJoint>();
		joint.zMotion = ConfigurableJointMotion.Locked;
		var vase = new GameObject("Vase").AddComponent<Breakable>();
		var zone = Zone(Vector3.zero);
		var freeze = zone.AddComponent<Trigger_UnPhysicalize>();
		freeze.PhysicsObject = crate;
		var unlock = zone.AddComponent<Trigger_UnLock2D>();
		unlock.TriggerObject = crate;
		var tune = zone.AddComponent<Trigger_SetImpactForceThreshold>();
		tune.TargetObject = vase;
		tune.NewImpactForceThreshold = 42;
		var any = zone.AddComponent<Trigger_Physicalize_MultiTriggerAny>();
		any.TriggerObjects = new[] { ship };
		any.TargetObjects = new[] { gate };
		zone.AddComponent<Trigger_UnPhysicalizeMemento>();
		zone.AddComponent<Trigger_UnLock2DMemento>();
		zone.AddComponent<Trigger_SetImpactForceThresholdMemento>();
		zone.AddComponent<Trigger_Physicalize_MultiTriggerAnyMemento>();
		Engine.Step();
		SaveAll();

		// Every target is cleared or changed after the save; the checks pass only if the load puts
		// the saved targets back.
		freeze.PhysicsObject = null;
		unlock.TriggerObject = null;
		tune.NewImpactForceThreshold = 7;
		// The array is changed in place. The gate still being released at the end shows the load
		// restores the array's contents, not just the field's reference.
		any.TargetObjects[0] = null;
		LoadAll();
		MoveAndStep(ship, Vector3.zero);

		Assert.True(crate.rigidbody.isKinematic);
		// The unlock trigger frees the joint's z motion, which was Locked before the ship entered.
		Assert.Equal(ConfigurableJointMotion.Free, joint.zMotion);
		// The threshold set to 7 after the save is back to the saved 42 when the trigger fires.
		Assert.Equal(42, vase.impactForceThreshold);
		Assert.False(gate.rigidbody.isKinematic);
	}

	[Fact]
	public void J65_SpawnerMementosRewindTheirTimersAndSettings()
	{
		var ball = Body("Ball", Away * 4);
		ball.AddComponent<CannonAmmo>();
		var cannon = Zone<Trigger_SpawnCannonAmmo>(Vector3.zero);
		cannon.spawnObject = ball;
		cannon.gameObject.AddComponent<Trigger_SpawnCannonAmmoMemento>();
		var rock = Body("Rock", Away * 5);
		rock.AddComponent<ParticleEmitter>();
		rock.AddComponent<CatapultAmmo>();
		var catapult = Zone<Trigger_SpawnCatapultAmmo>(new Vector3(0, 20, 0));
		catapult.spawnObject = rock;
		catapult.triggerObject = new GameObject("Arm");
		catapult.gameObject.AddComponent<Trigger_SpawnCatapultAmmoMemento>();
		var key = Body("Key", Away);
		// Trigger_SpawnObject is added by its type name, and its fields are set through
		// reflection.
		var drop = Zone(new Vector3(0, 40, 0)).AddComponent("Trigger_SpawnObject");
		drop.GetType().GetField("Trigger").SetValue(drop, key);
		drop.GetType().GetField("Spawn").SetValue(drop, new GameObject("Boulder"));
		drop.GetType().GetField("Offset").SetValue(drop, new Vector3(0, 5, 0));
		drop.gameObject.AddComponent<Trigger_SpawnObjectMemento>();
		Engine.Step();
		SaveAll();

		// Offset is zeroed after the save; the boulder at the end shows the load restored it.
		drop.GetType().GetField("Offset").SetValue(drop, Vector3.zero);
		// Forty-five frames run before the load. After it, no clone exists for 15 frames, and both
		// exist 40 frames later.
		Engine.Step(45);
		LoadAll();
		Engine.Step(15);
		Assert.Null(GameObject.Find("Ball(Clone)"));
		Assert.Null(GameObject.Find("Rock(Clone)"));
		Engine.Step(40);
		Assert.NotNull(GameObject.Find("Ball(Clone)"));
		Assert.NotNull(GameObject.Find("Rock(Clone)"));

		MoveAndStep(key, new Vector3(0, 40, 0));
		// The key enters the spawner at (0, 40, 0). The restored (0, 5, 0) offset places the clone
		// at (0, 45, 0).
		Assert.Equal(new Vector3(0, 45, 0), GameObject.Find("Boulder(Clone)").transform.position);
	}

	[Fact]
	public void J65_PresentationMementosRestoreSoundLightTextRendererFogAndHintState()
	{
		// The widget list is static and would otherwise keep widgets added by earlier tests.
		GarlavexWidgetManager.RemoveAllWidgets();
		var ship = Body("Ship", Away, true);
		ship.AddComponent<MeshRenderer>();
		var zone = Zone(Vector3.zero);
		var horn = zone.AddComponent<AudioSource>();
		// A clip 100 seconds long keeps the source playing through the whole test unless it is
		// stopped.
		horn.clip = new AudioClip { length = 100 };
		var sound = zone.AddComponent<Trigger_PlaySound>();
		sound.Source = horn;
		sound.TriggerObject = ship;
		var lamp = new GameObject("Lamp").AddComponent<Light>();
		var tint = zone.AddComponent<Trigger_SetLightColor>();
		// The light trigger fires on the ship's entry.
		tint.triggerByShip = true;
		tint.targetLight = lamp;
		tint.lightColor = Color.red;
		var text = new GameObject("Text").AddComponent<GUIText>();
		text.enabled = false;
		var large = zone.AddComponent<Trigger_ShowLargeText>();
		large.gText = text;
		var hide = zone.AddComponent<Trigger_ToggleRenderer>();
		hide.targetObjects = new[] { ship };
		RenderSettings.fogColor = Color.black;
		var fog = zone.AddComponent<Trigger_ToggleRenderSettings>();
		fog.NewFogColor = Color.white;
		zone.AddComponent<Trigger_Tutorial>();
		zone.AddComponent<Trigger_PlaySoundMemento>();
		zone.AddComponent<Trigger_SetLightColorMemento>();
		zone.AddComponent<Trigger_ShowLargeTextMemento>();
		zone.AddComponent<Trigger_ToggleRendererMemento>();
		zone.AddComponent<Trigger_ToggleRenderSettingsMemento>();
		zone.AddComponent<Trigger_TutorialMemento>();
		Engine.Step();
		SaveAll();

		// After five frames inside the zone the fog is partway through its fade. The fog and
		// tutorial mementos are saved again here, so their saved state is this mid-fade moment.
		MoveAndStep(ship, Vector3.zero, 5);
		zone.GetComponent<Trigger_ToggleRenderSettingsMemento>().SaveMemento();
		zone.GetComponent<Trigger_TutorialMemento>().SaveMemento();
		Assert.True(horn.isPlaying);
		Assert.Single(horn.playedOneShots);
		// The red channel runs from the black start towards white, so this value marks how far the
		// fade had got at the second save.
		float midFade = RenderSettings.fogColor.r;
		// The horn is stopped by hand, so playing after the load can only come from the trigger
		// firing again.
		horn.Stop();
		// Fifty frames outside the zone let the fade come almost to white.
		MoveAndStep(ship, Away, 50);
		Assert.True(RenderSettings.fogColor.r > 0.95f);
		// These edits after the save must all be undone by the load.
		tint.lightColor = Color.blue;
		large.enter = false;
		hide.targetObjects[0] = null;

		LoadAll();
		Engine.Step();
		// The fog returns to within 0.1 of the mid-fade value instead of staying near white.
		Assert.True(RenderSettings.fogColor.r < midFade + 0.1f);
		MoveAndStep(ship, Vector3.zero);
		Assert.True(horn.isPlaying);
		Assert.Equal(Color.red, lamp.color);
		Assert.True(text.enabled);
		Assert.False(ship.renderer.enabled);
		// Still a single one-shot after re-entering, so firing again after the load adds no second
		// one-shot.
		Assert.Single(horn.playedOneShots);
	}
}
