/*
 * Checks a set of helper components and statics, each on a freshly reset engine, by stepping
 * frames and reading the resulting physics or state. Trigger zones, bodies, the far-away position
 * and the move-then-step helper come from TriggerTests. Several tests add a component to an
 * inactive object so its fields can be set before activation runs the component's setup.
 * Reflection reaches the private step counter and a non-public stream type.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;
using static TriggerTests;

public class HelperTests
{
	public HelperTests()
	{
		Engine.Reset();
	}

	/// <summary>
	/// Empty component, used only to count instances through Utility.
	/// </summary>
	internal class Host : MonoBehaviour
	{
	}

	[Fact]
	public void J83_CompositeColliderForwardsAChildsTriggerToTheParent()
	{
		var pit = new GameObject("Pit");
		pit.AddComponent<CompositeCollider>();
		pit.AddComponent<Trigger_KillZone>();
		var part = Zone(new Vector3(0, -20, 0));
		// The kill zone is a child collider, so the death can only reach the crate through the
		// parent's CompositeCollider.
		part.transform.parent = pit.transform;
		var crate = Body("Crate", Away);
		Engine.Step();

		MoveAndStep(crate, new Vector3(0, -20, 0));
		Assert.NotNull(part.GetComponent<CompositeColliderChild>());
		Assert.False(crate.active);
	}

	[Fact]
	public void J83_CompositeBuilderPutsTheMassAtItsBoxOnATurnedBodyWithTheBoxsScaledInertia()
	{
		var hull = new GameObject("Hull");
		// A 90° turn about z carries the plank's local (2,0,0) to world (0,2,0), so the centre of
		// mass is expected at x 0 and y 2.
		hull.transform.rotation = Quaternion.AngleAxis(90, Vector3.forward);
		hull.AddComponent<Rigidbody>().useGravity = false;
		hull.AddComponent<Weight>().weight = 12;
		var plank = new GameObject("Plank");
		plank.transform.parent = hull.transform;
		plank.transform.localPosition = new Vector3(2, 0, 0);
		plank.transform.localScale = new Vector3(2, 1, 1);
		plank.AddComponent<BoxCollider>();
		hull.AddComponent<CompositeBuilder>();
		Engine.Step();

		Assert.Equal(12, hull.rigidbody.mass);
		Assert.Equal(0, hull.rigidbody.worldCenterOfMass.x, 3);
		Assert.Equal(2, hull.rigidbody.worldCenterOfMass.y, 3);
		// 12 kg over a 2 x 1 x 1 box.
		Assert.Equal(new Vector3(2, 5, 5), hull.rigidbody.inertiaTensor);
	}

	[Fact]
	public void J84_StabilizatorLocksTheBodyToThePlaneWithAnAngularDrive()
	{
		var go = new GameObject("Plank");
		go.AddComponent<Rigidbody>();
		// Unity runs a component's Awake only once its object is active, so PositionSpring is set
		// before the joint is built with it.
		go.SetActive(false);
		var stabilizer = go.AddComponent<Stabilizator>();
		stabilizer.PositionSpring = 3;
		go.SetActive(true);

		var joint = go.GetComponent<ConfigurableJoint>();
		Assert.Equal(ConfigurableJointMotion.Locked, joint.zMotion);
		Assert.Equal(ConfigurableJointMotion.Locked, joint.angularXMotion);
		Assert.Equal(ConfigurableJointMotion.Locked, joint.angularYMotion);
		Assert.True(joint.configuredInWorldSpace);
		Assert.Equal(3, joint.angularYZDrive.positionSpring);
	}

	[Fact]
	public void J85_IgnoreCollisionSilencesItsListedPairsAndDisablePhysicsStripsTheChildren()
	{
		var wall = Body("Wall", Vector3.zero);
		wall.rigidbody.isKinematic = true;
		var ghost = Body("Ghost", new Vector3(0, 0.5f, 0));
		var hits = ghost.AddComponent<Hits>();
		ghost.SetActive(false);
		// The ignore list is set while the ghost is inactive, so the component sees it when
		// activation runs its setup. The ghost overlaps the wall by half a unit, so without the
		// ignore it would record hits.
		ghost.AddComponent<IgnoreCollision>().IgnoreCollisionWith = new[] { wall.collider };
		ghost.SetActive(true);
		Engine.Step(3);
		Assert.Equal(0, hits.count);

		var husk = new GameObject("Husk");
		var piece = Body("Piece", Away);
		piece.transform.parent = husk.transform;
		husk.AddComponent<DisablePhysics>().disablePhysics = true;
		Engine.Step();
		Assert.Null(piece.GetComponent<Rigidbody>());
		Assert.Null(piece.GetComponent<Collider>());
	}

	[Fact]
	public void J86_HelperStaticsFormatTimesMapDemoLevelsAndCountInstances()
	{
		// 83456 ms is 1 min 23.456 s. The expected "23.45" means the hundredths are cut off, not
		// rounded.
		Assert.Equal("01:23.45", Utility.FormatTime(TimeSpan.FromMilliseconds(83456)));
		Assert.Equal(8, Demo.ConvertToLevelID(4));
		Assert.Equal(3, Demo.ConvertFromLevelID(4));

		Utility.CreateComponent<Host>("A");
		Assert.Equal(1, Utility.GetInstanceCount<Host>());
		Utility.EnsureOneInstance<Host>();
		Utility.CreateComponent<Host>("B");
		// A second Host instance makes EnsureOneInstance throw.
		Assert.Throws<Exception>(() => Utility.EnsureOneInstance<Host>());
	}

	[Fact]
	public void J87_DebugableStepsOncePerFrameAndBreakAllHoldsItUntilReleased()
	{
		var debugable = new GameObject("Debugable").AddComponent<Debugable>();
		FieldInfo stepCount = typeof(Debugable).GetField("stepCount", BindingFlags.Instance | BindingFlags.NonPublic);
		Engine.Step(3);
		Assert.Equal(3, stepCount.GetValue(debugable));

		CoroutineUtility.Coroutine.BreakAll = true;
		Engine.Step();
		// Read after one step with BreakAll set, so the frame in which the flag takes effect is
		// not counted in the five held steps.
		int held = (int)stepCount.GetValue(debugable);
		Engine.Step(5);
		Assert.Equal(held, stepCount.GetValue(debugable));

		CoroutineUtility.Coroutine.BreakAll = false;
		Engine.Step(3);
		Assert.True((int)stepCount.GetValue(debugable) > held);
	}

	[Fact]
	public void J88_PlayerPrefsStreamKeepsWhatWasFlushedForTheNextStream()
	{
		TestSupport.NewHome();
		// The stream type is looked up by name in the game assembly, and CreateInstance with true
		// also accepts a non-public constructor.
		Type type = typeof(Demo).Assembly.GetType("PlayerPrefsStream");

		var first = (Stream)Activator.CreateInstance(type, true);
		first.Write(new byte[] { 7, 8, 9 }, 0, 3);
		first.Flush();

		// A new instance must read back what the first flushed, so the data outlives the stream
		// object that wrote it.
		var second = (Stream)Activator.CreateInstance(type, true);
		var read = new byte[3];
		Assert.Equal(3, second.Read(read, 0, 3));
		Assert.Equal(new byte[] { 7, 8, 9 }, read);
	}
}
