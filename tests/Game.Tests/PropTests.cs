/*
 * Tests for level props and effect components. Each test resets the engine and builds a few game
 * objects carrying the component under test. It then steps frames or sends engine messages, and
 * asserts positions, velocities, light intensity, volumes or which objects remain. Body, Zone,
 * Away and MoveAndStep come from TriggerTests through the static import. Ear is a MessageListener
 * that records the last Ping value, which lets the broadcast test see who was reached.
 */
using UnityEngine;
using Xunit;
using static TriggerTests;

public class PropTests
{
	public PropTests()
	{
		Engine.Reset();
	}

	internal class Ear : MessageListener
	{
		/// <summary>
		/// This stays null until a Ping arrives, so null means the listener was not reached.
		/// </summary>
		public object heard;
		public GameObject drop;
		/// <summary>
		/// Ping records the value, then deactivates drop if it is set. This lets a test remove
		/// another listener in the middle of a broadcast.
		/// </summary>
		void Ping(object value) { heard = value; if (drop != null) drop.SetActive(false); }
	}

	[Fact]
	public void J72_BobberSwingsItsObjectAroundTheStartPosition()
	{
		var buoy = new GameObject("Buoy");
		buoy.transform.position = new Vector3(0, 10, 0);
		var bob = buoy.AddComponent<Bobber>();
		bob.yStrength = 2;
		bob.ySpeed = Mathf.PI;
		Engine.Step(26);
		// From a start height of 10 with yStrength 2, the buoy is expected at 12 (10 + 2), and 50
		// frames later at 8 (10 − 2). Both checks are to one decimal place.
		Assert.Equal(12, buoy.transform.position.y, 1);
		Engine.Step(50);
		Assert.Equal(8, buoy.transform.position.y, 1);
	}

	[Fact]
	public void J72_AxisTransferCanMoveItsTargetInDepthAndTheLeftScrollerWrapsAtItsEnd()
	{
		var hinge = new GameObject("Hinge");
		hinge.AddComponent<HingeJoint>();
		var gate = Body("Gate", Away);
		var lever = new GameObject("Lever").AddComponent<AxisTransferSnapped>();
		lever.target = gate.transform;
		lever.snappers = new[] { hinge };
		lever.fromAxis = AxisTransferSnapped.AxisComponent.X;
		// Mapping X to Z means the lever's sideways movement shows up as a change in the gate's
		// depth.
		lever.toAxis = AxisTransferSnapped.AxisComponent.Z;
		var cloud = new GameObject("Cloud").AddComponent<MoveLeftConstant>();
		cloud.transform.position = new Vector3(10, 0, 0);
		cloud.Speed = 1;
		cloud.startX = 10;
		Engine.Step();

		lever.transform.position = new Vector3(2, 0, 0);
		Engine.Step(4);
		// Moving the lever 2 along X should move the gate 2 along Z from Away.
		Assert.Equal(Away + new Vector3(0, 0, 2), gate.transform.position);
		// After five steps in all at Speed 1, the cloud has gone from x 10 to 5.
		Assert.Equal(5, cloud.transform.position.x);
		// At endX 0 it goes back to startX.
		Engine.Step(7);
		// Over seven more steps x runs 4, 3, 2, 1, then reaches 0 and jumps back to 10, then goes
		// 9 and 8.
		Assert.Equal(8, cloud.transform.position.x);
	}

	[Fact]
	public void J73_AnimationSpeedGivesTheIdleClipARandomSpeedInRange()
	{
		var tree = new GameObject("Tree");
		var anim = tree.AddComponent<Animation>();
		tree.AddComponent<AnimationSpeed>();
		Engine.Step();
		// The component sets the "idle" state's speed on its first frame. The test expects a value
		// from 0.2 to 1.5 that is not the default 1.
		float speed = anim["idle"].speed;
		Assert.InRange(speed, 0.2f, 1.5f);
		Assert.NotEqual(1, speed);
	}

	[Fact]
	public void J74_LightStartsOutAndOnlyRocketFireLightsIt()
	{
		var torch = new GameObject("Torch");
		torch.AddComponent<BoxCollider>();
		// The object is inactive while its components are set up, so the light and its intensity
		// are in place before the script wakes on activation.
		torch.SetActive(false);
		var fire = torch.AddComponent<LightTriggerByFire>();
		fire.lightToTrigger = torch.AddComponent<Light>();
		fire.lightToTrigger.intensity = 2;
		torch.AddComponent<AudioSource>().clip = new AudioClip { length = 100 };
		torch.SetActive(true);
		// On activation the script turns the light off, so the torch starts dark.
		Assert.False(fire.lightToTrigger.enabled);

		// A particle hit from an untagged object does nothing. Only an object tagged "Rocket"
		// lights the torch and starts its sound.
		Engine.Send(torch, "OnParticleCollision", new GameObject("Spark"));
		Assert.False(fire.lightToTrigger.enabled);
		var rocket = new GameObject("Rocket");
		rocket.tag = "Rocket";
		Engine.Send(torch, "OnParticleCollision", rocket);
		Assert.True(fire.lightToTrigger.enabled);
		Assert.True(torch.GetComponent<AudioSource>().isPlaying);

		// It fades in to the intensity the scene gave it.
		Engine.Step(10);
		// Ten frames in, the intensity is part-way up. By 60 frames it has reached the 2 set
		// above.
		Assert.InRange(fire.lightToTrigger.intensity, 0.1f, 1.5f);
		Engine.Step(50);
		Assert.Equal(2f, fire.lightToTrigger.intensity);
	}

	[Fact]
	public void J75_FloatingTextRisesAndRemovesItselfAfterItsTime()
	{
		var label = new GameObject("Label");
		label.AddComponent<MeshRenderer>();
		var text = label.AddComponent<FloatingText>();
		text.timeToLive = 0.5f;
		Engine.Step(10);
		Assert.True(label.transform.position.y > 0.1f);
		Engine.Step(20);
		// Twenty frames later the object has been destroyed, and a destroyed Unity object compares
		// equal to null.
		Assert.True(label == null);
	}

	[Fact]
	public void J76_CollisionEffectSpawnsOnlyForHardImpacts()
	{
		var wall = Body("Wall", Vector3.zero);
		// The wall is kinematic so it stays in place when hit.
		wall.rigidbody.isKinematic = true;
		var effect = wall.AddComponent<CollisionEffect>();
		effect.spawnOnCollide = new GameObject("Sparks");
		var slow = Body("Slow", new Vector3(0, 1.05f, 0));
		slow.rigidbody.velocity = new Vector3(0, -5, 0);
		Engine.Step(2);
		// [1..] skips the wall's own Transform, which GetComponentsInChildren returns first. An
		// empty remainder means the slow hit at speed 5 spawned nothing.
		Assert.Empty(wall.GetComponentsInChildren<Transform>()[1..]);

		var fast = Body("Fast", new Vector3(0, -1.2f, 0));
		fast.rigidbody.velocity = new Vector3(0, 20, 0);
		Engine.Step();
		// A hit at speed 20 counts as hard, and the spawned copy becomes the wall's first child.
		Assert.Equal("Sparks(Clone)", wall.transform.GetChild(0).name);
	}

	[Fact]
	public void J77_BreakableSwapsForItsBrokenPrefabOnAHardHit()
	{
		var pot = Body("Pot", Vector3.zero);
		pot.rigidbody.isKinematic = true;
		pot.rigidbody.mass = 4;
		var breakable = pot.AddComponent<Breakable>();
		breakable.massDistributionMethod = Breakable.MassDistributionMethod.FromMassDistribution;
		breakable.impactForceThreshold = 10;
		breakable.breakablePrefab = Body("Shards", Away * 3);
		var ball = Body("Ball", new Vector3(0, 0.95f, 0));
		ball.rigidbody.mass = 2;
		ball.rigidbody.velocity = new Vector3(0, -2, 0);
		Engine.Step();
		// A 2-mass ball at speed 2 is too soft a hit for impactForceThreshold 10, so the pot stays
		// active.
		Assert.True(pot.active);

		// The ball is moved away first, then brought back below the pot moving upward at 10 for a
		// hard hit.
		MoveAndStep(ball, Away);
		ball.rigidbody.velocity = new Vector3(0, 10, 0);
		MoveAndStep(ball, new Vector3(0, -1.1f, 0));
		Assert.False(pot.active);
		// The pot is deactivated, and the shards copy is placed at the pot's position, not at the
		// prefab's Away * 3.
		Assert.Equal(Vector3.zero, GameObject.Find("Shards(Clone)").transform.position);
		// The one swapped-in copy takes the pot's mass.
		Assert.Equal(4f, GameObject.Find("Shards(Clone)").rigidbody.mass);
	}

	[Fact]
	public void J78_ForceFieldBouncesTheShipBackWithItsPushSpeed()
	{
		var field = Zone<ForceField>(Vector3.zero);
		field.PushSpeed = 7;
		field.bounceSound = field.gameObject.AddComponent<AudioSource>();
		field.bounceSound.clip = new AudioClip { length = 100 };
		var ship = Body("Ship", new Vector3(-1.02f, 0, 0), true);
		ship.rigidbody.velocity = new Vector3(3, 0, 0);
		Engine.Step(2);

		// The ship was moving at +3 toward the field and is sent back at −PushSpeed, −7, whatever
		// its incoming speed. The bounce sound starts.
		Assert.Equal(new Vector3(-7, 0, 0), ship.rigidbody.velocity);
		Assert.True(field.bounceSound.isPlaying);
	}

	[Fact]
	public void J79_EngineSoundFollowsSpeedAndSwitchesToTheReverseSource()
	{
		var cart = Body("Cart", Vector3.zero);
		var rev = cart.AddComponent<VelocityToVolumeRev>();
		rev.audioSource = new GameObject("Fore").AddComponent<Sound>();
		rev.audioSource.AudioSource = rev.audioSource.gameObject.AddComponent<AudioSource>();
		rev.audioSourceReverse = new GameObject("Back").AddComponent<Sound>();
		rev.audioSourceReverse.AudioSource = rev.audioSourceReverse.gameObject.AddComponent<AudioSource>();
		// One long clip is shared by both sources so that either can report isPlaying.
		rev.audioSource.AudioSource.clip = rev.audioSourceReverse.AudioSource.clip = new AudioClip { length = 100 };
		cart.rigidbody.velocity = new Vector3(2.5f, 0, 0);
		Engine.Step();
		// Moving forward at speed 2.5, the forward source plays at volume 0.5.
		Assert.Equal(0.5f, rev.audioSource.Volume, 3);
		Assert.True(rev.audioSource.AudioSource.isPlaying);

		cart.rigidbody.velocity = new Vector3(0, -10, 0);
		Engine.Step();
		// Downward motion at speed 10 counts as reverse here. The reverse source gets volume 1,
		// while the forward one drops to 0 and stops.
		Assert.Equal(1, rev.audioSourceReverse.Volume, 3);
		Assert.Equal(0, rev.audioSource.Volume);
		Assert.False(rev.audioSource.AudioSource.isPlaying);
	}

	[Fact]
	public void J80_DisableMeshRendererHidesItsObjectInGame()
	{
		var marker = new GameObject("Marker");
		marker.AddComponent<MeshRenderer>();
		marker.AddComponent<DisableMeshRenderer>();
		Engine.Step();
		// The component turns off its object's renderer on its first frame.
		Assert.False(marker.renderer.enabled);
	}

	[Fact]
	public void J81_NotificationsShowOneAfterAnotherInTheDisplayersText()
	{
		var display = new GameObject("Display").AddComponent<NotificationDisplayer>();
		// One frame lets the displayer start before the messages are broadcast.
		Engine.Step();
		NotificationMessage.Broadcast("First", 0.2f);
		NotificationMessage.Broadcast("Second", 0.2f);
		// Both messages are broadcast with 0.2. The first shows now, the second replaces it after
		// 25 frames, and after 25 more frames the text is disabled.
		Engine.Step(2);
		Assert.True(display.guiText.enabled);
		Assert.Equal("First", display.guiText.text);
		Engine.Step(25);
		Assert.Equal("Second", display.guiText.text);
		Engine.Step(25);
		Assert.False(display.guiText.enabled);
	}

	[Fact]
	public void J82_BroadcastReachesListenersUntilTheirObjectGoesAndDisablingOnlyThrows()
	{
		var ear = new GameObject("Ear").AddComponent<Ear>();
		var gone = new GameObject("Gone").AddComponent<Ear>();
		// An inactive object's listener hears nothing of the broadcast.
		gone.gameObject.SetActive(false);
		MessageListener.Broadcast("Ping", 5);
		Assert.Equal(5, ear.heard);
		Assert.Null(gone.heard);

		// Disabling the component alone does not stop it hearing broadcasts.
		ear.enabled = false;
		MessageListener.Broadcast("Ping", 6);
		Assert.Equal(6, ear.heard);

		// A listener that a receiver takes away during the broadcast hears no more of it.
		var late = new GameObject("Late").AddComponent<Ear>();
		ear.drop = late.gameObject;
		// ear deactivates Late's object while it handles this Ping, so this broadcast never
		// reaches Late.
		MessageListener.Broadcast("Ping", 7);
		Assert.Equal(7, ear.heard);
		Assert.Null(late.heard);
	}
}
