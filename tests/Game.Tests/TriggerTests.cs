/*
 * Exercises trigger-zone components by placing bodies in a simulated scene, advancing it with
 * Engine.Step and checking what each zone changed. The helpers build one of two kinds of object:
 * bodies, which are a box collider plus a gravity-free rigidbody and may carry ShipIdentifier, and
 * zones, which are a trigger box collider with the component under test. Bodies are teleported by
 * setting transform.position and then stepping, so any entry or exit is processed in the step that
 * follows. Each test steps once after setup, before any body moves, and then asserts after each
 * move.
 */
using UnityEngine;
using Xunit;

public class TriggerTests
{
	/// <summary>
	/// xUnit builds a new instance for every test, so this reset runs before each one and no
	/// objects or engine state carry over between tests.
	/// </summary>
	public TriggerTests()
	{
		Engine.Reset();
	}

	/// <summary>
	/// Start position for bodies, far from the zones, which all sit on the y axis. Multiples such
	/// as Away * 2 keep several bodies apart from each other as well.
	/// </summary>
	internal static readonly Vector3 Away = new Vector3(50, 0, 0);

	/// <summary>
	/// Gravity is off so a body stays wherever the test puts it between steps. The ship flag adds
	/// ShipIdentifier, which the ship-only zones below react to.
	/// </summary>
	internal static GameObject Body(string name, Vector3 at, bool ship = false)
	{
		var go = new GameObject(name);
		go.transform.position = at;
		go.AddComponent<BoxCollider>();
		go.AddComponent<Rigidbody>().useGravity = false;
		if (ship)
			go.AddComponent<ShipIdentifier>();
		return go;
	}

	internal static GameObject Zone(Vector3 at)
	{
		var go = new GameObject("Zone");
		go.transform.position = at;
		// Only the collider is a trigger; the zone has no rigidbody, so trigger events come from
		// the rigidbody on the body that enters.
		go.AddComponent<BoxCollider>().isTrigger = true;
		return go;
	}

	internal static T Zone<T>(Vector3 at) where T : Component
	{
		// Returns the added component rather than the GameObject, so the caller can set the zone's
		// fields directly.
		return Zone(at).AddComponent<T>();
	}

	/// <summary>
	/// The move is a teleport, not physics motion. frames lets the caller let delays and fades run
	/// on after the move.
	/// </summary>
	internal static void MoveAndStep(GameObject go, Vector3 to, int frames = 1)
	{
		go.transform.position = to;
		Engine.Step(frames);
	}

	/// <summary>
	/// Counts solid contacts, used to tell whether a collision was ignored.
	/// </summary>
	internal class Hits : MonoBehaviour
	{
		public int count;
		void OnCollisionEnter(Collision c) { count++; }
	}

	[Fact]
	public void J54_MultiTriggerForceNeedsEveryTriggerObjectInside()
	{
		var fan = new GameObject("Fan").AddComponent<ConstantForce>();
		fan.force = Vector3.up;
		var a = Body("A", Away);
		var b = Body("B", Away * 2);
		var zone = Zone<Trigger_ChangeConstantForceMultiTrigger>(Vector3.zero);
		zone.TriggerObjects = new[] { a, b };
		zone.TargetObjects = new[] { fan.gameObject };
		zone.NewForce = Vector3.right;
		// Lets the zone start before any body moves; every test does this.
		Engine.Step();

		// A alone is inside, so the force stays up. Once B joins, it turns right. When A leaves,
		// it goes back to up.
		MoveAndStep(a, Vector3.zero);
		Assert.Equal(Vector3.up, fan.force);
		MoveAndStep(b, Vector3.zero);
		Assert.Equal(Vector3.right, fan.force);
		MoveAndStep(a, Away);
		Assert.Equal(Vector3.up, fan.force);
	}

	[Fact]
	public void J54_ShipMassForceOnlyForAHeavyShipAndRestoredAfterTheDelay()
	{
		var fan = new GameObject("Fan").AddComponent<ConstantForce>();
		fan.force = Vector3.up;
		var zone = Zone<Trigger_ChangeConstantForceShipMass>(Vector3.zero);
		zone.TargetObject = fan.gameObject;
		zone.NewForce = Vector3.right;
		zone.ExitDelay = 0.1f;
		var ship = Body("Ship", Away, true);
		// At mass 0.5 the ship is light and its entry must leave the force unchanged.
		ship.rigidbody.mass = 0.5f;
		Engine.Step();

		MoveAndStep(ship, Vector3.zero);
		Assert.Equal(Vector3.up, fan.force);
		// Ten steps outside let the light visit end before the heavy pass starts.
		MoveAndStep(ship, Away, 10);

		ship.rigidbody.mass = 2;
		MoveAndStep(ship, Vector3.zero);
		Assert.Equal(Vector3.right, fan.force);
		// After three steps outside, the 0.1 exit delay has not yet run out; after thirteen it
		// has, and the old force is back.
		MoveAndStep(ship, Away, 3);
		Assert.Equal(Vector3.right, fan.force);
		Engine.Step(10);
		Assert.Equal(Vector3.up, fan.force);

		// A heavy ship back in before the delay is over keeps the new force.
		MoveAndStep(ship, Vector3.zero);
		// The exit lasts three steps, too few for the delay to end, and then ten steps inside keep
		// the new force.
		MoveAndStep(ship, Away, 3);
		MoveAndStep(ship, Vector3.zero, 10);
		Assert.Equal(Vector3.right, fan.force);
	}

	[Fact]
	public void J55_PhysicalizeReleasesTheBodyOnceAndUnPhysicalizeFreezesIt()
	{
		var crate = Body("Crate", new Vector3(0, 20, 0));
		// Kinematic means held in place until the release zone frees it.
		crate.rigidbody.isKinematic = true;
		var release = Zone<Trigger_Physicalize>(Vector3.zero);
		release.PhysicsObject = crate;
		release.setForce = new Vector3(0, 50, 0);
		release.triggerOnlyOnce = true;
		var freeze = Zone<Trigger_UnPhysicalize>(new Vector3(0, -20, 0));
		freeze.PhysicsObject = crate;
		var ship = Body("Ship", Away, true);
		Engine.Step();
		Assert.True(crate.rigidbody.isKinematic);

		// The ship enters the release zone, which makes the crate non-kinematic and gives it a
		// positive y velocity from setForce.
		MoveAndStep(ship, Vector3.zero);
		Assert.False(crate.rigidbody.isKinematic);
		Vector3 pushed = crate.rigidbody.velocity;
		Assert.True(pushed.y > 0);
		// Because of triggerOnlyOnce, a second entry leaves the velocity exactly as the first push
		// left it. Nothing else changes it, since gravity is off.
		MoveAndStep(ship, Away);
		MoveAndStep(ship, Vector3.zero);
		Assert.Equal(pushed, crate.rigidbody.velocity);

		// Entering the lower zone makes the crate kinematic again.
		MoveAndStep(ship, new Vector3(0, -20, 0));
		Assert.True(crate.rigidbody.isKinematic);
	}

	[Fact]
	public void J55_MultiTriggersReleaseTheirTargetsWhenTheRightBodiesEnter()
	{
		var lid = Body("Lid", new Vector3(0, 20, 0));
		lid.rigidbody.isKinematic = true;
		var plank = Body("Plank", new Vector3(0, 40, 0));
		plank.rigidbody.isKinematic = true;
		var all = Zone<Trigger_Physicalize_MultiTrigger>(Vector3.zero);
		var a = Body("A", Away);
		var b = Body("B", Away * 2);
		all.triggerObjects = new[] { a, b };
		all.PhysicsObject = lid;
		all.PhysicsObjects = new[] { plank };
		all.setMass = 3;
		var gate = Body("Gate", new Vector3(0, 60, 0));
		gate.rigidbody.isKinematic = true;
		var any = Zone<Trigger_Physicalize_MultiTriggerAny>(new Vector3(0, -20, 0));
		any.TriggerObjects = new[] { a, b };
		any.TargetObjects = new[] { gate };
		Engine.Step();

		// With only A inside, the lid stays held. With B also inside, both the single target and
		// the listed ones are freed and the lid's mass is set to 3.
		MoveAndStep(a, Vector3.zero);
		Assert.True(lid.rigidbody.isKinematic);
		MoveAndStep(b, Vector3.zero);
		Assert.False(lid.rigidbody.isKinematic);
		Assert.False(plank.rigidbody.isKinematic);
		Assert.Equal(3, lid.rigidbody.mass);

		// The any-zone frees the gate as soon as one listed body, B, is inside.
		Assert.True(gate.rigidbody.isKinematic);
		MoveAndStep(b, new Vector3(0, -20, 0));
		Assert.False(gate.rigidbody.isKinematic);

		// Once not all of them are inside, an entry gives the lid back its first mass.
		MoveAndStep(a, Away);
		MoveAndStep(b, Vector3.zero);
		Assert.Equal(1, lid.rigidbody.mass);
	}

	[Fact]
	public void J56_ZonesSetTheBreakableThresholdAndStartTheAmmoFuse()
	{
		var vase = new GameObject("Vase").AddComponent<Breakable>();
		var tune = Zone<Trigger_SetImpactForceThreshold>(Vector3.zero);
		tune.TargetObject = vase;
		tune.NewImpactForceThreshold = 42;
		// This zone is left unconfigured; entering it is enough to start the fuse on CannonAmmo.
		Zone<Trigger_ActivateDeathTimer>(new Vector3(0, 20, 0));
		var ball = Body("Ball", Away);
		var ammo = ball.AddComponent<CannonAmmo>();
		Engine.Step();

		MoveAndStep(ball, Vector3.zero);
		Assert.Equal(42, vase.impactForceThreshold);

		MoveAndStep(ball, new Vector3(0, 20, 0));
		// Still alive after 240 steps but destroyed by 260. Unity's overloaded == makes a
		// destroyed object compare equal to null.
		Engine.Step(240);
		Assert.False(ball == null);
		Engine.Step(20);
		Assert.True(ball == null);
	}

	[Fact]
	public void J57_CollideWithShipLetsBodiesPassItsObjectAndIgnoreCollisionWithShipLetsShips()
	{
		var wall = Body("Wall", new Vector3(0, 20, 0));
		wall.rigidbody.isKinematic = true;
		var pass = Zone<Trigger_CollideWithShip>(Vector3.zero);
		// This zone takes a Collider, while the ship zone below takes the GameObject.
		pass.IgnoreObject = wall.collider;
		var shipPass = Zone<Trigger_IgnoreCollisionWithShip>(new Vector3(0, -20, 0));
		shipPass.IgnoreObject = wall;
		var crate = Body("Crate", Away);
		var crateHits = crate.AddComponent<Hits>();
		var ship = Body("Ship", Away * 2, true);
		var shipHits = ship.AddComponent<Hits>();
		Engine.Step();

		// The crate passes through the pass zone and then lands on the wall with no contact. A
		// ship doing the same gets one hit, so only non-ship bodies pass the wall here.
		MoveAndStep(crate, Vector3.zero);
		MoveAndStep(crate, new Vector3(0, 20, 0));
		Assert.Equal(0, crateHits.count);
		MoveAndStep(crate, Away);
		MoveAndStep(ship, Vector3.zero);
		MoveAndStep(ship, new Vector3(0, 20, 0));
		Assert.Equal(1, shipHits.count);

		// After the ship passes through the lower zone, moving it back onto the wall adds no hit.
		MoveAndStep(ship, new Vector3(0, -20, 0));
		MoveAndStep(ship, new Vector3(0, 20, 0));
		Assert.Equal(1, shipHits.count);
	}

	[Fact]
	public void J58_SetPositionAndRotationSnapsTheBodyAndTeleportAlternatesDestinations()
	{
		var ball = Body("Ball", Away);
		var snap = Zone<Trigger_SetPositionAndRotation>(Vector3.zero);
		var lamp = new GameObject("Lamp");
		lamp.active = false;
		snap.TriggerObject = ball;
		snap.Position = new Vector3(0, 30, 0);
		snap.Rotation = new Vector3(0, 0, 90);
		snap.ActivateObject = lamp;
		Engine.Step();

		// Velocity is set before entry so the test can check that the snap clears it.
		ball.rigidbody.velocity = new Vector3(-5, 0, 0);
		MoveAndStep(ball, Vector3.zero);
		Assert.Equal(new Vector3(0, 30, 0), ball.transform.position);
		Assert.Equal(Vector3.zero, ball.rigidbody.velocity);
		Assert.Equal(90, ball.transform.rotation.eulerAngles.z, 2);
		Assert.True(lamp.active);
		// The lamp is on only in the step of the entry and is off one step later.
		Engine.Step();
		Assert.False(lamp.active);

		// No extra step is taken after adding this zone; the move below is its first entry.
		var port = Zone<Trigger_TeleportObject>(new Vector3(0, -20, 0));
		port.Objects = new[] { ball.rigidbody };
		port.Destination1 = new Vector3(10, 0, 0);
		port.Destination2 = new Vector3(-10, 0, 5);
		MoveAndStep(ball, new Vector3(0, -20, 0.25f));
		// Only x comes from the destination. y and z stay as they were, which the 0.25 z and the z
		// of 5 in Destination2 show. Each new entry switches between the two destinations.
		Assert.Equal(new Vector3(10, -20, 0.25f), ball.transform.position);
		MoveAndStep(ball, Away);
		MoveAndStep(ball, new Vector3(0, -20, 0.25f));
		Assert.Equal(new Vector3(-10, -20, 0.25f), ball.transform.position);
	}

	[Fact]
	public void J59_SpawnObjectCopiesItsPrefabAtTheOffsetWhenItsTriggerEnters()
	{
		var prefab = new GameObject("Boulder");
		var key = Body("Key", Away);
		// The component is added by type name and its fields are set through reflection, so the
		// test never names the type directly.
		var zone = Zone(Vector3.zero).AddComponent("Trigger_SpawnObject");
		zone.GetType().GetField("Trigger").SetValue(zone, key);
		zone.GetType().GetField("Spawn").SetValue(zone, prefab);
		zone.GetType().GetField("Offset").SetValue(zone, new Vector3(0, 5, 0));
		Engine.Step();

		MoveAndStep(key, Vector3.zero);
		// Unity names a copy after its source with "(Clone)" appended. With the zone at the
		// origin, the copy ends up at the offset.
		var copy = GameObject.Find("Boulder(Clone)");
		Assert.Equal(new Vector3(0, 5, 0), copy.transform.position);
	}

	[Fact]
	public void J59_CannonSpawnerRefillsOnlyWhenItsAmmoHasLeft()
	{
		// The source ball sits outside the zone.
		var ball = Body("Ball", Away * 4);
		ball.AddComponent<CannonAmmo>();
		var spawner = Zone<Trigger_SpawnCannonAmmo>(Vector3.zero);
		spawner.spawnObject = ball;
		// Forty-five steps give no copy yet; by step sixty there is one.
		Engine.Step(45);
		Assert.Single(Object.FindObjectsOfType(typeof(CannonAmmo)));
		Engine.Step(15);
		Assert.Equal(2, Object.FindObjectsOfType(typeof(CannonAmmo)).Length);

		// While the copy stays in the zone, no more are made. After it is moved out, a third ammo
		// object appears within two steps.
		Engine.Step(100);
		Assert.Equal(2, Object.FindObjectsOfType(typeof(CannonAmmo)).Length);
		var shot = GameObject.Find("Ball(Clone)");
		MoveAndStep(shot, Away, 2);
		Assert.Equal(3, Object.FindObjectsOfType(typeof(CannonAmmo)).Length);
	}

	[Fact]
	public void J59_CatapultSpawnsOnlyWhileItsArmIsBackAndAmmoCatchesFireAfterLeaving()
	{
		var rock = Body("Rock", Away * 4);
		rock.AddComponent<ParticleEmitter>();
		rock.AddComponent<MeshRenderer>();
		rock.AddComponent<CatapultAmmo>();
		var arm = new GameObject("Arm");
		var spawner = Zone<Trigger_SpawnCatapultAmmo>(Vector3.zero);
		spawner.spawnObject = rock;
		spawner.triggerObject = arm;
		// Rotated 30 degrees about z counts as the arm drawn back. It is held there for only one
		// step and then reset, and no copy appears in sixty steps with the arm at rest.
		arm.transform.rotation = Quaternion.AngleAxis(30, Vector3.forward);
		Engine.Step();
		arm.transform.rotation = Quaternion.identity;
		Engine.Step(60);
		Assert.Null(GameObject.Find("Rock(Clone)"));

		arm.transform.rotation = Quaternion.AngleAxis(30, Vector3.forward);
		Engine.Step(60);
		var shot = GameObject.Find("Rock(Clone)");
		// Inside the zone the shot does not emit. After it leaves and 260 steps pass, it emits and
		// its renderer is hidden.
		Assert.False(shot.GetComponent<ParticleEmitter>().emit);
		MoveAndStep(shot, Away, 260);
		Assert.True(shot.GetComponent<ParticleEmitter>().emit);
		Assert.False(shot.renderer.enabled);
	}

	[Fact]
	public void J60_KillZonesDeactivateWhatEntersAndKillerDestroysOnlyCopies()
	{
		Zone<Trigger_KillShip>(Vector3.zero);
		Zone<Trigger_KillZone>(new Vector3(0, 20, 0));
		var crate = Body("Crate", Away);
		var ship = Body("Ship", Away * 2, true);
		var rock = Body("Rock", Away * 3);
		var killer = Zone<Killer>(new Vector3(0, 40, 0));
		killer.KillTarget = rock;
		// A copy of the rock, so the Killer can be shown to tell copies from the rock itself.
		var copy = (GameObject)Object.Instantiate(rock);
		Engine.Step();

		// Here the kill zone deactivates the ship but leaves a plain crate active, while the
		// general kill zone deactivates the crate.
		MoveAndStep(crate, Vector3.zero);
		Assert.True(crate.active);
		MoveAndStep(ship, Vector3.zero);
		Assert.False(ship.active);
		MoveAndStep(crate, new Vector3(0, 20, 0));
		Assert.False(crate.active);

		// The original is moved in without a step of its own, so both rocks are inside during the
		// same step, but only the copy is destroyed.
		rock.transform.position = new Vector3(0, 40, 0);
		MoveAndStep(copy, new Vector3(0, 40, 0));
		Assert.True(copy == null);
		Assert.False(rock == null);
	}

	[Fact]
	public void J61_PresentationTriggersFollowTheShipInAndOut()
	{
		var ship = Body("Ship", Away, true);
		var sign = new GameObject("Sign");
		sign.active = false;
		var show = Zone<Trigger_ActiveSwitch>(Vector3.zero);
		show.triggerByShip = true;
		show.targetObject = sign;
		var lamp = new GameObject("Lamp").AddComponent<Light>();
		lamp.color = Color.white;
		// All four presentation triggers share one zone object, so a single entry fires them all.
		var tint = show.gameObject.AddComponent<Trigger_SetLightColor>();
		tint.triggerByShip = true;
		tint.targetLight = lamp;
		tint.lightColor = Color.red;
		var text = new GameObject("Text").AddComponent<GUIText>();
		text.enabled = false;
		show.gameObject.AddComponent<Trigger_ShowLargeText>().gText = text;
		var horn = new GameObject("Horn").AddComponent<AudioSource>();
		// A long clip, so isPlaying stays true through the check unless the source is stopped.
		horn.clip = new AudioClip { length = 100 };
		var sound = show.gameObject.AddComponent<Trigger_PlaySound>();
		sound.Source = horn;
		sound.TriggerObject = ship;
		Engine.Step();

		MoveAndStep(ship, Vector3.zero);
		Assert.True(sign.active);
		Assert.Equal(Color.red, lamp.color);
		Assert.True(text.enabled);
		Assert.True(horn.isPlaying);

		// After a manual stop, leaving and coming back in does not start the sound again. The
		// other three triggers undo their effects when the ship leaves.
		horn.Stop();
		MoveAndStep(ship, Away);
		Assert.False(sign.active);
		Assert.Equal(Color.white, lamp.color);
		Assert.False(text.enabled);
		MoveAndStep(ship, Vector3.zero);
		Assert.False(horn.isPlaying);
	}

	[Fact]
	public void J61_ToggleRendererHidesAListedObjectInsideAndRenderSettingsFadeThereAndBack()
	{
		var crate = Body("Crate", Away);
		crate.AddComponent<MeshRenderer>();
		Zone<Trigger_ToggleRenderer>(Vector3.zero).targetObjects = new[] { crate };
		RenderSettings.fogColor = Color.black;
		var fog = Zone<Trigger_ToggleRenderSettings>(new Vector3(0, 20, 0));
		fog.NewFogColor = Color.white;
		Engine.Step();

		// Inside the zone the listed crate is hidden. Moving on to the fog zone counts as leaving,
		// and it is shown again.
		MoveAndStep(crate, Vector3.zero);
		Assert.False(crate.renderer.enabled);
		MoveAndStep(crate, new Vector3(0, 20, 0));
		Assert.True(crate.renderer.enabled);
		// The fog colour changes gradually: partway after 5 steps, close to white after 55.
		Engine.Step(5);
		Assert.True(RenderSettings.fogColor.r > 0 && RenderSettings.fogColor.r < 1);
		Engine.Step(50);
		Assert.True(RenderSettings.fogColor.r > 0.95f);

		// A second entry fades the fog back toward the starting black within 60 steps.
		MoveAndStep(crate, Away);
		MoveAndStep(crate, new Vector3(0, 20, 0), 60);
		Assert.True(RenderSettings.fogColor.r < 0.05f);
	}
	[Fact]
	public void J62_TutorialHintSoundsForAShipAndItsCountStartsAgainWhenAShipIsRebuilt()
	{
		// Clears widgets that an earlier test may have left behind.
		GarlavexWidgetManager.RemoveAllWidgets();
		var zone = Zone(Vector3.zero);
		var speaker = zone.AddComponent<AudioSource>();
		speaker.clip = new AudioClip();
		zone.AddComponent<Trigger_Tutorial>();
		var ship = Body("Ship", Away, true);
		Engine.Step();

		MoveAndStep(ship, Vector3.zero);
		// One entry plays one one-shot. Broadcasting "RepairPod_CreatingShip" resets the count, so
		// the rebuilt ship's entry plays a second one.
		Assert.Single(speaker.playedOneShots);
		Object.Destroy(ship);
		MessageListener.Broadcast("RepairPod_CreatingShip", null);
		Engine.Step();

		MoveAndStep(Body("NewShip", Away, true), Vector3.zero);
		Assert.Equal(2, speaker.playedOneShots.Count);
	}

	[Fact]
	public void J62_AOneTimeTutorialHintShowsWhileAShipStaysThenFadesAwayForGood()
	{
		// The widget manager opens the profile store, kept under a HOME of the test's own.
		string home = TestSupport.ResetWithNewHome();
		new GameObject("GUI").AddComponent<GarlavexWidgetManagerComponent>();
		var zone = Zone(Vector3.zero);
		var speaker = zone.AddComponent<AudioSource>();
		speaker.clip = new AudioClip();
		var hint = zone.AddComponent<Trigger_Tutorial>();
		hint.useOnlyOnce = true;
		// timer is private, so it is read through reflection.
		var timer = typeof(Trigger_Tutorial).GetField("timer", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
		var ship = Body("Ship", Away, true);
		Engine.Step();
		Assert.False(TestSupport.WholeText.OnScreen("Hello world"));

		MoveAndStep(ship, Vector3.zero, 5);
		// After five steps inside, the timer has started to rise and the hint is on screen. After
		// a hundred more it holds at 2.5.
		Assert.InRange((float)timer.GetValue(hint), 0.01f, 0.5f);
		Assert.True(TestSupport.WholeText.OnScreen("Hello world"));
		Engine.Step(100);
		Assert.Equal(2.5f, (float)timer.GetValue(hint));

		// The timer falls back at the rate it rose, 2.5 in about 63 steps.
		MoveAndStep(ship, Away, 40);
		Assert.True(TestSupport.WholeText.OnScreen("Hello world"));
		Engine.Step(30);
		Assert.False(TestSupport.WholeText.OnScreen("Hello world"));

		// With useOnlyOnce set, a later entry shows no text and plays no further sound.
		MoveAndStep(ship, Vector3.zero, 20);
		Assert.False(TestSupport.WholeText.OnScreen("Hello world"));
		Assert.Single(speaker.playedOneShots);
		// Removes the home directory that ResetWithNewHome made for this test.
		System.IO.Directory.Delete(home, true);
	}
}
