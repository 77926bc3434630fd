/*
 * Stores four settings of the ConfigurableJoint on the same object when a memento is saved, and
 * puts them back on load. The joint is fetched in Awake, before base.Awake runs, since both save
 * and load read it.
 */
using UnityEngine;

[AddComponentMenu("Persistency/Memento/Configurable Joint Memento")]
[RequireComponent(typeof(ConfigurableJoint))]
public class ConfigurableJointMemento : Memento
{
	ConfigurableJoint target;

	// data: the joint settings that Lock2D sets and Trigger_UnLock2D frees
	ConfigurableJointMotion zMotion;
	ConfigurableJointMotion angularXMotion;
	ConfigurableJointMotion angularYMotion;
	bool configuredInWorldSpace;

	public override void Awake()
	{
		target = GetComponent(typeof(ConfigurableJoint)) as ConfigurableJoint;
		base.Awake();
	}
	public override void Start()
	{
		base.Start();
	}

	public override void LoadMemento()
	{
		// The base state is restored first, then the joint's settings.
		base.LoadMemento();
		target.zMotion = zMotion;
		target.angularXMotion = angularXMotion;
		target.angularYMotion = angularYMotion;
		target.configuredInWorldSpace = configuredInWorldSpace;
	}

	public override void SaveMemento()
	{
		zMotion = target.zMotion;
		angularXMotion = target.angularXMotion;
		angularYMotion = target.angularYMotion;
		configuredInWorldSpace = target.configuredInWorldSpace;
		// The joint's values are captured before the base save runs.
		base.SaveMemento();
	}
}
