/*
 * Breaks a physics object when a collision is hard enough. The impact force is checked on both
 * collision enter and stay, an optional message is broadcast, and the object is replaced either by
 * one prefab clone (Swap) or by a grid of scaled clones (Procedural). DoPhysicsStep gives each
 * clone's rigidbodies mass, optional explosion force and inherited velocity; it reads numClones,
 * which the caller sets, and the pre-impact velocity that FixedUpdate stores. Afterwards the
 * original, or destroyOnBreak, is deactivated, and the other body's velocity is restored from its
 * VelocityMiniDump.
 */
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

	/// <summary>
	/// Cleared after the first break, so any later collision callback on this object does nothing.
	/// </summary>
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

	/// <summary>
	/// Number of clones the body's mass is split over. SwapMethod sets it to 1 and ProceduralMethod
	/// to the grid count, both before DoPhysicsStep reads it.
	/// </summary>
	private int numClones;

	private void OnCollisionEnter(Collision collision)
	{
		this.BreakableCheck(collision);
	}

	private void OnCollisionStay(Collision collision)
	{
		this.BreakableCheck(collision);
	}

	private void FixedUpdate()
	{
		// Unity runs FixedUpdate before collision callbacks, so this holds the speed from just
		// before the impact.
		this.preLinearVelocity = base.rigidbody.velocity;
	}

	private void BreakableCheck(Collision collision)
	{
		// Relative speed times the other body's mass, or times 1 against a collider with no
		// rigidbody. E.g. speed 4 against a mass of 3 gives 12, which breaks the object only if
		// impactForceThreshold is below 12.
		float impactForce = collision.relativeVelocity.magnitude * ((collision.rigidbody != null) ? collision.rigidbody.mass : 1f);
		if (this.notYetCollided && impactForce > this.impactForceThreshold)
		{
			if (this.CallMethodBeforeDestroy)
			{
				// Sent to this object and its children with this component as the argument;
				// DontRequireReceiver means no error when nothing handles Method.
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
			// Deactivates destroyOnBreak when it is set, otherwise this object; nothing is
			// destroyed here.
			if (this.destroyOnBreak != null)
			{
				this.destroyOnBreak.SetActiveRecursively(false);
			}
			else
			{
				base.gameObject.SetActiveRecursively(false);
			}
			// For a non-kinematic other body with a VelocityMiniDump, replaces the velocity the
			// collision response left it with by the linear and angular velocity stored on that
			// component.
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
		GameObject clone = UnityEngine.Object.Instantiate(this.breakablePrefab, base.transform.position, base.transform.rotation) as GameObject;
		// Copies the local scale so the clone matches the original's size.
		clone.transform.localScale = base.transform.localScale;
		this.numClones = 1;
		this.DoPhysicsStep(clone, collision);
	}

	/// <summary>
	/// The mass is shared among the numClones clones (one in swap mode); only FromMassDistribution
	/// uses it. E.g. mass 8 split over 4 clones with 2 bodies each gives each body 1.
	/// </summary>
	private void DoPhysicsStep(GameObject clone, Collision collision)
	{
		Component[] bodies = clone.transform.GetComponentsInChildren(typeof(Rigidbody));
		float cloneMass = base.rigidbody.mass / this.numClones;
		int i = 0;
		int count = bodies.Length;
		while (i < count)
		{
			Rigidbody piece = (Rigidbody)bodies[i];
			piece.gameObject.active = false;
			piece.gameObject.active = true;
			// FromPrefab has no case, so each piece keeps the mass set in the prefab.
			switch (this.massDistributionMethod)
			{
			case Breakable.MassDistributionMethod.FromFixedMass:
				piece.mass = this.fixedMass;
				break;
			case Breakable.MassDistributionMethod.FromMassDistribution:
				piece.mass = cloneMass / bodies.Length;
				break;
			}
			if (this.useExplosionForce)
			{
				if (this.isExplosionForceCentroid)
				{
					// Centroid mode pushes from this body's centre with centroidForce; the radius
					// is the diagonal length of this collider's bounds.
					piece.AddExplosionForce(this.centroidForce, base.rigidbody.position, base.collider.bounds.size.magnitude);
				}
				else
				{
					// Otherwise the force equals the impact speed, and the blast originates at the
					// other object's position.
					piece.AddExplosionForce(collision.relativeVelocity.magnitude, collision.transform.position, base.collider.bounds.size.magnitude);
				}
			}
			// A kinematic original passes on no velocity. preserveVelocityFactor blends from the
			// pre-impact velocity (0) toward this body's velocity at the piece's position, which
			// includes spin (1). E.g. factor 0.5, pre-impact (4,0,0) and point velocity (0,0,0)
			// adds (2,0,0).
			if (!base.rigidbody.isKinematic)
			{
				piece.velocity += Vector3.Lerp(this.preLinearVelocity, base.rigidbody.GetPointVelocity(piece.position), this.preserveVelocityFactor);
			}
			i++;
		}
	}

	private void ProceduralMethod(Collision collision)
	{
		// Pieces per axis are rounded up so none exceeds desiredSize, with lossyScale taken as the
		// object's extent. E.g. scale x 5 with desired x 2 gives ceil(2.5) = 3 pieces, each 5/3 ≈
		// 1.67 wide.
		int countX = Mathf.CeilToInt(base.transform.lossyScale.x / this.desiredSize.x);
		int countY = Mathf.CeilToInt(base.transform.lossyScale.y / this.desiredSize.y);
		int countZ = Mathf.CeilToInt(base.transform.lossyScale.z / this.desiredSize.z);
		Vector3 pieceSize = new Vector3(base.transform.lossyScale.x / countX, base.transform.lossyScale.y / countY, base.transform.lossyScale.z / countZ);
		// Set before the loop so that every DoPhysicsStep call divides the mass by the full piece
		// count.
		this.numClones = countX * countY * countZ;
		for (int i = 0; i < countX; i++)
		{
			for (int j = 0; j < countY; j++)
			{
				for (int k = 0; k < countZ; k++)
				{
					Vector3 offset = new Vector3(pieceSize.x * i, pieceSize.y * j, pieceSize.z * k);
					// offset − lossyScale/2 + pieceSize/2 is the centre of cell (i,j,k) in a box
					// centred on the origin; rotating it and adding the position places that cell
					// on the original.
					Vector3 position = base.transform.position + base.transform.rotation * (offset - base.transform.lossyScale / 2f + pieceSize / 2f);
					GameObject clone = UnityEngine.Object.Instantiate(this.breakablePrefab, position, base.transform.rotation) as GameObject;
					clone.transform.localScale = pieceSize;
					this.DoPhysicsStep(clone, collision);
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
