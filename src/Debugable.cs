/*
 * Runs an endless breakable coroutine that logs and counts one work step per resume, and halts
 * between steps while BreakAll is set.
 */
using System.Collections;
using UnityEngine;

public class Debugable : MonoBehaviour
{
	int stepCount;

	void Start()
	{
		CoroutineUtility.Coroutine.StartBreakableCoroutine(this, WorkingThread());
	}

	IEnumerator WorkingThread() 
	{
		Debug.Log("Starting work");
		stepCount = 0;
		while(true)
		{
			Debug.Log("Work step");
			stepCount++;
			yield return new CoroutineUtility.BreakCoroutine();
		}
	}
}
