using UnityEngine;

//-----------------------------------------------------------------
// Allows animations and other scripts to specify remote variables
// that will be linked at runtime
//-----------------------------------------------------------------

public class RCom
{
	/// <summary>
	/// Names a component on a game object, to be linked at runtime.
	/// </summary>
	public GameObject GameObject;
	public string Component;
}

public class RVar
{
	public string Name;
	/// <summary>
	/// Holds a name plus a further RVar, so these links can be nested.
	/// </summary>
	public RVar Variable;
}
