using System.Collections.Generic;
using UnityEngine;

public class MessageListener : MonoBehaviour
{
	/// <summary>
	/// Broadcast reaches every listener registered in Awake. Deactivating or destroying the object
	/// removes it. Disabling only the component throws.
	/// </summary>
	private static List<MessageListener> listeners = new List<MessageListener>();

	public static void Broadcast(string methodName, object value)
	{
		// A copy, as a receiver may deactivate or destroy listeners; those it removes hear no more.
		foreach (var listener in listeners.ToArray())
		{
			if (listeners.Contains(listener))
				listener.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
		}
	}

	protected virtual void Awake()
	{
		listeners.Add(this);
	}

	protected virtual void OnDisable()
	{
		if (!enabled)
		{
			throw new System.InvalidOperationException("Message listeners should never be disabled.");
		}

		listeners.Remove(this);
	}
}
