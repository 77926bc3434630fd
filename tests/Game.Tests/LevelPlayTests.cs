/*
 * Checks level mechanics by building trigger zones, bodies and a kinematic ship, then stepping
 * frames. Wind areas push bodies, and a trigger can switch their force while the ship is inside. A
 * mass trigger moves a lift toward a target position, and mementos save and restore trigger and
 * joint state. Also covered are a tractor beam with a door proxy, and layer-based collision
 * ignoring. Gravity is off on every body built here, so any velocity seen comes from the component
 * under test.
 */
using UnityEngine;
using Xunit;

public class LevelPlayTests
{
	public LevelPlayTests()
	{
		Engine.Reset();
	}

	/// <summary>
	/// A box-collider body with gravity off, so any change in velocity comes from the component
	/// under test.
	/// </summary>
	static GameObject Body(string name, Vector3 position, float mass)
	{
		var go = new GameObject(name);
		go.transform.position = position;
		go.AddComponent<BoxCollider>();
		var body = go.AddComponent<Rigidbody>();
		body.useGravity = false;
		body.mass = mass;
		return go;
	}

	static GameObject Ship(Vector3 position)
	{
		var ship = Body("Ship", position, 1);
		// Kinematic, so the ship sits where the test places it and is moved only by setting its
		// position.
		ship.rigidbody.isKinematic = true;
		ship.AddComponent<ShipIdentifier>();
		return ship;
	}

	static GameObject Zone(string name, Vector3 position, Vector3 size)
	{
		var zone = new GameObject(name);
		zone.transform.position = position;
		var box = zone.AddComponent<BoxCollider>();
		// A trigger collider: bodies pass through it and are only reported as inside.
		box.isTrigger = true;
		box.size = size;
		return zone;
	}

	[Fact]
	public void Trigger_ToggleWindForce_SwitchesTheWindAreasPushOnWhileAShipIsInside()
	{
		var wind = Zone("Wind", Vector3.zero, new Vector3(10, 10, 10)).AddComponent<WindArea>();
		var crate = Body("Crate", Vector3.zero, 1).rigidbody;
		var toggle = Zone("Toggle", new Vector3(20, 0, 0), Vector3.one).AddComponent<Trigger_ToggleWindForce>();
		toggle.TargetObject = wind;
		toggle.NewWindForce = new Vector3(5, 0, 0);
		var ship = Ship(new Vector3(40, 0, 0));

		// The ship is still outside the toggle zone, so the wind area has no force and the crate
		// stays still.
		Engine.Step(5);
		Assert.Equal(Vector3.zero, crate.velocity);

		ship.transform.position = new Vector3(20, 0, 0);
		Engine.Step(5);
		Assert.True(crate.velocity.x > 0.1f);
		Assert.Equal(0, crate.velocity.y, 4);

		ship.transform.position = new Vector3(40, 0, 0);
		Engine.Step();
		// With gravity off and the ship gone, the force is switched off, so the crate keeps the
		// speed it had.
		Vector3 left = crate.velocity;
		Engine.Step(5);
		Assert.Equal(left, crate.velocity);
	}

	[Fact]
	public void WindArea_DoesNotPushABodyShelteredByABlockerUpwind()
	{
		var wind = Zone("Wind", Vector3.zero, new Vector3(10, 10, 10)).AddComponent<WindArea>();
		wind.strength = new Vector3(5, 0, 0);
		var sheltered = Body("Sheltered", Vector3.zero, 1).rigidbody;
		var open = Body("Open", new Vector3(0, 3, 0), 1).rigidbody;
		// The kinematic wall at x -2 lies upwind of the sheltered body for wind along +x. The open
		// body at y 3 is outside its shadow.
		Body("Wall", new Vector3(-2, 0, 0), 1).rigidbody.isKinematic = true;

		Engine.Step(5);

		Assert.Equal(Vector3.zero, sheltered.velocity);
		Assert.True(open.velocity.x > 0.1f);
	}

	static Trigger_Level_11_MassToY Scale(out Rigidbody lift)
	{
		// The lift starts at the origin with mass 2. The tests compare this to the mass of bodies
		// inside the scale.
		lift = new GameObject("Lift").AddComponent<Rigidbody>();
		lift.isKinematic = true;
		lift.mass = 2;
		var scale = Zone("Scale", new Vector3(10, 0, 0), new Vector3(2, 2, 2)).AddComponent<Trigger_Level_11_MassToY>();
		scale.TargetObject = lift;
		scale.targetPosition = new Vector3(0, 4, 0);
		scale.InterpolationSpeed = 1;
		scale.CoolDownTime = 0.1f;
		return scale;
	}

	[Fact]
	public void Trigger_Level_11_MassToY_MovesItsTargetTowardTheTargetPositionWhileEnoughMassIsInside()
	{
		Rigidbody lift;
		Scale(out lift);
		var crate = Body("Crate", new Vector3(30, 0, 0), 2);
		Engine.Step(5);
		Assert.Equal(Vector3.zero, lift.position);

		crate.transform.position = new Vector3(10, 0, 0);
		Engine.Step(20);
		float rising = lift.position.y;
		// After 20 frames the lift should be on its way but not yet at the target 4.
		Assert.True(rising > 0.5f && rising < 4);
		Engine.Step(60);
		Assert.Equal(4, lift.position.y, 3);

		crate.transform.position = new Vector3(30, 0, 0);
		Engine.Step(70);
		Assert.Equal(0, lift.position.y, 3);
	}

	[Fact]
	public void Trigger_Level_11_MassToY_WithLessMassThanItsTargetMovesItOnlyPartWay()
	{
		Rigidbody lift;
		Scale(out lift);
		Body("Crate", new Vector3(10, 0, 0), 1);

		Engine.Step(80);

		// 1 mass unit of the lift's 2 takes it to y 2, half of targetPosition's 4.
		Assert.Equal(2, lift.position.y, 3);
	}

	[Fact]
	public void Trigger_Level_11_MassToYMemento_RestoresTheTriggersMoveAfterAChange()
	{
		Rigidbody lift;
		var scale = Scale(out lift);
		var memento = scale.gameObject.AddComponent<Trigger_Level_11_MassToYMemento>();
		var crate = Body("Crate", new Vector3(10, 0, 0), 2);
		Engine.Step(20);
		float saved = lift.position.y;
		memento.SaveMemento();

		crate.transform.position = new Vector3(30, 0, 0);
		Engine.Step(20);
		Assert.True(lift.position.y < saved);

		memento.LoadMemento();
		// After loading, the lift resumes rising from at least the saved height, although the
		// crate is still outside the zone.
		Engine.Step();
		Assert.True(lift.position.y >= saved);
		Engine.Step(60);
		Assert.Equal(4, lift.position.y, 3);
	}

	[Fact]
	public void ConfigurableJointMemento_RelocksTheLock2DJointThatTrigger_UnLock2DFreed()
	{
		var crate = Body("Crate", new Vector3(30, 0, 0), 1);
		crate.AddComponent<Lock2D>();
		var unlock = Zone("Unlock", Vector3.zero, Vector3.one).AddComponent<Trigger_UnLock2D>();
		unlock.TriggerObject = crate;
		Engine.Step();
		// The joint and its memento are read only after a step, which gives Lock2D a frame to set
		// them up.
		var joint = crate.GetComponent<ConfigurableJoint>();
		var memento = crate.GetComponent<ConfigurableJointMemento>();
		memento.SaveMemento();

		crate.transform.position = Vector3.zero;
		Engine.Step();
		Assert.Equal(ConfigurableJointMotion.Free, joint.zMotion);

		memento.LoadMemento();
		// LoadMemento restores the locked motions at once, without a further step.
		Assert.Equal(ConfigurableJointMotion.Locked, joint.zMotion);
		Assert.Equal(ConfigurableJointMotion.Locked, joint.angularXMotion);
		Assert.Equal(ConfigurableJointMotion.Locked, joint.angularYMotion);
	}

	[Fact]
	public void TractorBeam_PullMarksTheTargetAsPulledUntilRelease()
	{
		var ship = new GameObject("Ship");
		ship.AddComponent<Rigidbody>().useGravity = false;
		var effect = new GameObject("Effect").AddComponent<LineRenderer>();
		var module = new GameObject("Beam");
		module.transform.parent = ship.transform;
		module.AddComponent<ShipModule>().OffsetRotation = Quaternion.identity;
		// The beam is bound to space. The crate 5 units below is pulled upward, so its y velocity
		// is expected to be positive while the key is held.
		module.GetComponent<ShipModule>().SetKeyBinding("space");
		var beam = module.AddComponent<TractorBeam>();
		beam.Effect = effect;
		beam.HasPush = false;
		beam.CatchSound = module.AddComponent<AudioSource>();

		var crate = Body("Crate", new Vector3(0, -5, 0), 1);
		crate.AddComponent<TractorBeamAffected>();
		var door = new GameObject("Door");
		door.AddComponent<HingeJoint>();
		door.AddComponent<DisableOnTractorBeamProxy>().TriggerObject = crate;
		Engine.Step();
		// The door's motor is on while nothing is pulled, and goes off only while the crate is
		// held by the beam.
		Assert.True(door.hingeJoint.useMotor);

		Engine.HoldKey(KeyCode.Space);
		Engine.Step(3);
		Assert.False(door.hingeJoint.useMotor);
		Assert.True(crate.rigidbody.velocity.y > 0);

		Engine.ReleaseKey(KeyCode.Space);
		Engine.Step(2);
		Assert.True(door.hingeJoint.useMotor);
	}

	class Contacts : MonoBehaviour
	{
		public int count;
		/// <summary>
		/// Counts each OnCollisionStay call, so any ongoing contact makes the count positive.
		/// </summary>
		void OnCollisionStay(Collision c) { count++; }
	}

	[Fact]
	public void AddIgnore_StopsCollisionsWithTheLayersOfItsMaskEvenForCollidersMadeLater()
	{
		var probe = Body("Probe", Vector3.zero, 1);
		probe.layer = 8;
		var contacts = probe.AddComponent<Contacts>();
		// The value is a layer mask: 1 << 9 means layer 9.
		probe.AddComponent<AddIgnore>().ignoreLayer = 1 << 9;
		Engine.Step();

		// Made after AddIgnore has already run, yet its layer-9 contact with the probe is still
		// ignored.
		Body("Rock", new Vector3(0, 0.5f, 0), 1).layer = 9;
		Engine.Step(3);
		Assert.Equal(0, contacts.count);

		Body("Crate", new Vector3(0, -0.5f, 0), 1).layer = 10;
		Engine.Step(3);
		Assert.True(contacts.count > 0);

		// A collider registered under an overridden layer counts as being on that layer.
		var decoy = Body("Decoy", new Vector3(0.5f, 0, 0), 1);
		var ignore = decoy.AddComponent<AddIgnore>();
		ignore.ignoreLayer = (1 << 9) | (1 << 10);
		ignore.overrideMyLayer = true;
		// The decoy counts as layer 9, which the probe ignores. Its own mask of layers 9 and 10
		// covers the overlapping rock and crate, so it gets no contacts at all.
		ignore.overriddenMyLayer = 1 << 9;
		var decoyContacts = decoy.AddComponent<Contacts>();
		Engine.Step(3);
		Assert.Equal(0, decoyContacts.count);
	}
}
