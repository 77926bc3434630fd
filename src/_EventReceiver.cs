using UnityEngine;

//--------------------------------------------------------------------
// Base receiver class
//--------------------------------------------------------------------
[AddComponentMenu("Temp/EventReceiver")]
public class _EventReceiver : MonoBehaviour
{
	//--------------------------------------------------------------------
	protected virtual void Awake()
	{
		
	}

	//--------------------------------------------------------------------
	// Called by the emitter to trigger an event
	//--------------------------------------------------------------------
	public virtual void OnTrigger()
	{
	}
}
