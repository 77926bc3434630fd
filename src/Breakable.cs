using System;
using UnityEngine;

[AddComponentMenu("Gameplay/Breakable")]
public class Breakable : MonoBehaviour
{
	public enum BreakableMethod
	{
		Swap,
		Procedural
	}

	public enum MassDistributionMethod
	{
		FromPrefab,
		FromFixedMass,
		FromMassDistribution
	}

	public GameObject destroyOnBreak;

	public GameObject breakablePrefab;

	public float impactForceThreshold;

	public float preserveVelocityFactor;

	public float fixedMass;

	internal bool notYetCollided = true;

	public float explosionForce;

	public Breakable.BreakableMethod breakableMethod;

	public Breakable.MassDistributionMethod massDistributionMethod;

	public bool useExplosionForce;

	public bool isExplosionForceCentroid;

	public float centroidForce;

	public Vector3 desiredSize;

	public bool CallMethodBeforeDestroy;

	public string Method;

	private Vector3 preLinearVelocity;

	private int numClones;

	private void OnCollisionEnter(Collision collision)
	{
		this.BreakableCheck(collision);
	}

	private void OnCollisionStay(Collision collision)
	{
		this.BreakableCheck(collision);
	}

	/// <summary>
	/// Velocity is recorded before the physics step, because by the time the collision callback
	/// runs the impact has already changed it.
	/// </summary>
	private void FixedUpdate()
	{
		this.preLinearVelocity = base.rigidbody.velocity;
	}

	private void BreakableCheck(Collision collision)
	{
		// Impact force is relative speed times the other body's mass, or times 1 against static
		// geometry. E.g. 6 m/s against a 3 kg body gives 18.
		float num = collision.relativeVelocity.magnitude * ((!(collision.rigidbody == null)) ? collision.rigidbody.mass : 1f);
		if (this.notYetCollided && num > this.impactForceThreshold)
		{
			// The broadcast runs before the pieces are spawned and this object is deactivated, so
			// receivers still see the intact object.
			if (this.CallMethodBeforeDestroy)
			{
				base.BroadcastMessage(this.Method, this, SendMessageOptions.DontRequireReceiver);
			}
			switch (this.breakableMethod)
			{
			case Breakable.BreakableMethod.Swap:
				this.SwapMethod(collision);
				break;
			case Breakable.BreakableMethod.Procedural:
				this.ProceduralMethod(collision);
				break;
			default:
				Debug.Log("Unknown breakable method: " + this.breakableMethod);
				break;
			}
			if (this.destroyOnBreak != null)
			{
				this.destroyOnBreak.SetActiveRecursively(false);
			}
			else
			{
				base.gameObject.SetActiveRecursively(false);
			}
			// If the other body carries a VelocityMiniDump, its stored velocities are restored so
			// the break does not slow it.
			if (collision.rigidbody != null && !collision.rigidbody.isKinematic)
			{
				VelocityMiniDump velocityMiniDump = collision.rigidbody.GetComponent(typeof(VelocityMiniDump)) as VelocityMiniDump;
				if (velocityMiniDump != null)
				{
					Vector3 velocity = velocityMiniDump.linearVelocity;
					Vector3 angularVelocity = velocityMiniDump.angularVelocity;
					collision.rigidbody.velocity = velocity;
					collision.rigidbody.angularVelocity = angularVelocity;
				}
			}
			this.notYetCollided = false;
		}
	}

	private void SwapMethod(Collision collision)
	{
		GameObject gameObject = UnityEngine.Object.Instantiate(this.breakablePrefab, base.transform.position, base.transform.rotation) as GameObject;
		gameObject.transform.localScale = base.transform.localScale;
		this.numClones = 1;
		this.DoPhysicsStep(gameObject, collision);
	}

	/// <summary>
	/// The mass is shared among the numClones clones (one in swap mode); only FromMassDistribution
	/// uses it. E.g. mass 8 split over 4 clones with 2 bodies each gives each body 1.
	/// </summary>
	private void DoPhysicsStep(GameObject clone, Collision collision)
	{
		Component[] componentsInChildren = clone.transform.GetComponentsInChildren(typeof(Rigidbody));
		float num = base.rigidbody.mass / (float)this.numClones;
		Component[] array = componentsInChildren;
		int i = 0;
		int num2 = array.Length;
		while (i < num2)
		{
			Rigidbody rigidbody = (Rigidbody)array[i];
			// Deactivating then reactivating the piece's object before its mass and force are set.
			rigidbody.gameObject.active = false;
			rigidbody.gameObject.active = true;
			switch (this.massDistributionMethod)
			{
			case Breakable.MassDistributionMethod.FromFixedMass:
				rigidbody.mass = this.fixedMass;
				break;
			case Breakable.MassDistributionMethod.FromMassDistribution:
				rigidbody.mass = num / (float)componentsInChildren.Length;
				break;
			}
			if (this.useExplosionForce)
			{
				if (this.isExplosionForceCentroid)
				{
					rigidbody.AddExplosionForce(this.centroidForce, base.rigidbody.position, base.collider.bounds.size.magnitude);
				}
				else
				{
					rigidbody.AddExplosionForce(collision.relativeVelocity.magnitude, collision.transform.position, base.collider.bounds.size.magnitude);
				}
			}
			// Pieces inherit a blend of the pre-impact velocity and the local point velocity at
			// their position, weighted by preserveVelocityFactor.
			if (!base.rigidbody.isKinematic)
			{
				rigidbody.velocity += Vector3.Lerp(this.preLinearVelocity, base.rigidbody.GetPointVelocity(rigidbody.position), this.preserveVelocityFactor);
			}
			i++;
		}
	}

	/// <summary>
	/// Cuts the scaled volume into a grid of pieces no larger than desiredSize on each axis. E.g.
	/// scale 3 with desiredSize 1.2 gives ceil(2.5) = 3 pieces of size 1 along that axis.
	/// </summary>
	private void ProceduralMethod(Collision collision)
	{
		int num = Mathf.CeilToInt(base.transform.lossyScale.x / this.desiredSize.x);
		int num2 = Mathf.CeilToInt(base.transform.lossyScale.y / this.desiredSize.y);
		int num3 = Mathf.CeilToInt(base.transform.lossyScale.z / this.desiredSize.z);
		Vector3 vector = new Vector3(base.transform.lossyScale.x / (float)num, base.transform.lossyScale.y / (float)num2, base.transform.lossyScale.z / (float)num3);
		this.numClones = num * num2 * num3;
		for (int i = 0; i < num; i++)
		{
			for (int j = 0; j < num2; j++)
			{
				for (int k = 0; k < num3; k++)
				{
					Vector3 vector2 = new Vector3(vector.x * (float)i, vector.y * (float)j, vector.z * (float)k);
					// Each cell centre is offset from the object's centre by half the scale minus
					// half a cell, then rotated with the object.
					Vector3 position = base.transform.position + base.transform.rotation * (vector2 - base.transform.lossyScale / 2f + vector / 2f);
					GameObject gameObject = UnityEngine.Object.Instantiate(this.breakablePrefab, position, base.transform.rotation) as GameObject;
					gameObject.transform.localScale = vector;
					this.DoPhysicsStep(gameObject, collision);
				}
			}
		}
	}

	private static void DebugLog(Collision collision, float impactForce)
	{
		Vector3 relativeVelocity = collision.relativeVelocity;
		if (relativeVelocity.magnitude > 5f && collision.rigidbody != null)
		{
			Debug.Log(string.Format("BREAKABLE: ImpactForce: {0}, RelativeVelocity: {1}, Mass: {2}", new object[]
			{
				impactForce,
				collision.relativeVelocity.magnitude,
				collision.rigidbody.mass
			}));
		}
	}
}
