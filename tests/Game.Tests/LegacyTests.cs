using UnityEngine;
using Xunit;
using static TriggerTests;

public class LegacyTests
{
	public LegacyTests()
	{
		Engine.Reset();
	}

	[Fact]
	public void J90_OldThrusterPushesAlongItsAxisAndLightsItsJet()
	{
		var ship = new GameObject("Ship");
		ship.AddComponent<Rigidbody>().useGravity = false;
		var jet = new GameObject("Jet");
		jet.transform.parent = ship.transform;
		jet.AddComponent<ParticleEmitter>();
		var thruster = ship.AddComponent<OldThruster>();
		thruster.AxisMapping = "Thrust";
		thruster.Strength = 50;
		// A negative axis value gives neither push nor jet, so the thruster only acts forward.
		Engine.SetAxis("Thrust", -1);
		Engine.Step();
		Assert.Equal(Vector3.zero, ship.rigidbody.velocity);
		Assert.False(jet.GetComponent<ParticleEmitter>().emit);

		Engine.SetAxis("Thrust", 1);
		Engine.Step();
		Assert.True(ship.rigidbody.velocity.y > 0);
		Assert.True(jet.GetComponent<ParticleEmitter>().emit);

		// Without its jet it still pushes.
		Object.Destroy(jet);
		Engine.Step();
		float speed = ship.rigidbody.velocity.y;
		Engine.Step();
		Assert.True(ship.rigidbody.velocity.y > speed);
	}

	[Fact]
	public void J91_TempTriggerFreesTheLockedBodiesOfItsListeners()
	{
		var rock = new GameObject("Rock");
		var locker = rock.AddComponent<_MovementLocker>();
		// The body is already kinematic straight after AddComponent, before any frame is stepped.
		Assert.True(rock.rigidbody.isKinematic);
		var trigger = Zone<_Trigger>(Vector3.zero);
		trigger.Listeners = new _EventReceiver[] { locker };
		var ball = Body("Ball", Away);
		Engine.Step();

		MoveAndStep(ball, Vector3.zero);
		Assert.False(rock.rigidbody.isKinematic);
	}

	[Fact]
	public void J92_TestComponentsMoveWithArrowKeysAndStretchEachFrame()
	{
		var ufo = new GameObject("UFO");
		ufo.AddComponent<Controls>().Speed = 10;
		ufo.AddComponent<ScaleMesh>();
		Engine.HoldKey(KeyCode.RightArrow);
		Engine.Step(5);
		Engine.ReleaseKey(KeyCode.RightArrow);
		// Five more frames after release check that movement stops while the stretch still reaches
		// 2.
		Engine.Step(5);

		Assert.Equal(1, ufo.transform.position.x, 3);
		Assert.Equal(2, ufo.transform.localScale.x, 3);
	}

	[Fact]
	public void J92_SpaceRollsTheCameraAQuarterTurnWhileAGhostStandsInForTheFrozenObject()
	{
		var camera = new GameObject("Main Camera");
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		var roller = new GameObject("Roller").AddComponent<RotateCamera>();
		roller.freezeWithMe = new GameObject("Box");
		roller.ghost = new GameObject("Ghost");
		roller.ghost.active = false;
		Engine.Step();

		Engine.PressKey(KeyCode.Space);
		// Twenty frames into the roll the ghost stands in and the frozen object is inactive. By
		// frame 60 the turn is finished and both are switched back.
		Engine.Step(20);
		Assert.True(roller.ghost.active);
		Assert.False(roller.freezeWithMe.active);
		Engine.Step(40);

		// A quarter turn about z takes the camera's right to world up.
		Vector3 right = camera.transform.rotation * Vector3.right;
		Assert.Equal(0f, right.x, 2);
		Assert.Equal(1f, right.y, 2);
		Assert.False(roller.ghost.active);
		Assert.True(roller.freezeWithMe.active);
	}
}
