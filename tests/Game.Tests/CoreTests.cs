/*
 * Builds each scene by hand from new GameObjects and checks one game component per test through
 * Engine.Step, whose frames last 0.02 s each, so the time checks are counts of steps.
 */
using UnityEngine;
using Xunit;

public class CoreTests
{
	public CoreTests()
	{
		// Static engine state carries over between tests, so each test starts from a reset.
		Engine.Reset();
	}

	[Fact]
	public void LevelLoad_LoadsTheSceneWhoseIndexItHolds()
	{
		bool built = false;
		Engine.AddScene(3, "Level3", () => built = true);
		var loader = new GameObject("Loader");
		loader.AddComponent<LevelLoad>().LevelId = 3;

		// One step lets LevelLoad run and load scene 3, whose build sets built.
		Engine.Step();

		Assert.True(built);
		Assert.Equal(3, Application.loadedLevel);
		// Unity-style == makes a destroyed loader compare equal to null; loading the level removed
		// it.
		Assert.True(loader == null);
	}

	[Fact]
	public void GameTimer_CountsOnlyWhileRunningAndKeepsItsTotalAcrossPause()
	{
		new GameObject("Timer").AddComponent<GameTimer>();
		Engine.Step(10);
		float counted = GameTimer.TotalSeconds;
		// Ten 0.02 s steps make 0.2 s.
		Assert.Equal(0.2f, counted, 3);

		GameTimer.Pause();
		Engine.Step(5);
		Assert.Equal(counted, GameTimer.TotalSeconds);

		GameTimer.Resume();
		Engine.Step(5);
		// Five more steps add 0.1 s; the paused steps added nothing.
		Assert.Equal(counted + 0.1f, GameTimer.TotalSeconds, 3);
	}

	[Fact]
	public void Trigger_ChangeConstantForce_ChangesTheForceWhenItsObjectEntersAndRestoresItAfterTheDelay()
	{
		var affected = new GameObject("Affected");
		var force = affected.AddComponent<ConstantForce>();
		force.force = new Vector3(0, 1, 0);

		var ship = new GameObject("Ship");
		ship.AddComponent<BoxCollider>();
		ship.AddComponent<Rigidbody>().useGravity = false;
		ship.transform.position = new Vector3(10, 0, 0);

		var zone = new GameObject("Zone");
		zone.AddComponent<BoxCollider>().isTrigger = true;
		var trigger = zone.AddComponent<Trigger_ChangeConstantForce>();
		trigger.TriggerObject = ship;
		trigger.AffectedObject = affected;
		trigger.ChangeToForce = new Vector3(0, 5, 0);
		trigger.ExitDelay = 0.1f;
		Engine.Step();

		ship.transform.position = Vector3.zero;
		Engine.Step();
		Assert.Equal(new Vector3(0, 5, 0), force.force);

		ship.transform.position = new Vector3(10, 0, 0);
		// ExitDelay 0.1 s is five steps: three steps outside keep the force, thirteen restore it.
		Engine.Step(3);
		Assert.Equal(new Vector3(0, 5, 0), force.force);
		Engine.Step(10);
		Assert.Equal(new Vector3(0, 1, 0), force.force);

		// Coming back before the delay is over keeps the changed force.
		ship.transform.position = Vector3.zero;
		Engine.Step();
		ship.transform.position = new Vector3(10, 0, 0);
		Engine.Step(3);
		ship.transform.position = Vector3.zero;
		Engine.Step(10);
		Assert.Equal(new Vector3(0, 5, 0), force.force);
	}

	[Fact]
	public void KillTimer_DestroysItsObjectAfterItsLifeTime()
	{
		var shot = new GameObject("Shot");
		shot.AddComponent<KillTimer>().LifeTime = 0.1f;

		// A LifeTime of 0.1 s is five steps, so the shot is alive after three and gone after
		// eight.
		Engine.Step(3);
		Assert.False(shot == null);
		Engine.Step(5);
		Assert.True(shot == null);
		Assert.False(shot);
	}
}
