/*
 * Hides the renderer of any listed target object while it is inside the trigger: entering turns it
 * off and leaving turns it back on, and a flag can switch off each side.
 */
using UnityEngine;

[AddComponentMenu("Triggers/Toggle Renderer")]
public class Trigger_ToggleRenderer : MonoBehaviour 
{
	public GameObject[] targetObjects;
	public bool activateOnEnter = true;
	public bool deactvateOnExit = true;
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	
	private void ToggleTarget(GameObject targetObject, bool render)
	{
		targetObject.renderer.enabled = render;
	}
	
	private void OnTriggerEnter(Collider other)
	{
		if(!activateOnEnter)return;
		foreach(GameObject targetObj in targetObjects)
		{
			// Only the collider's own object counts, so a child collider of a target does not
			// match.
			if(targetObj != null)if(other.gameObject == targetObj)
			{
				ToggleTarget(targetObj, false);
			}	
		}
	}
	
	private void OnTriggerExit(Collider other)
	{
		if(!deactvateOnExit)return;
		foreach(GameObject targetObj in targetObjects)
		{
			if(targetObj != null)if(other.gameObject == targetObj)
			{
				ToggleTarget(targetObj, true);
			}	
		}
	}
}
