/*
 * Debug component that must be the only one of its kind in the scene. It flips the global
 * coroutine break flag from the Pause key or from an on-screen checkbox.
 */
using UnityEngine;

public class ScriptDebugger : MonoBehaviour
{
    public static void EnsureOneInstance<T>() where T : MonoBehaviour
    {
        int count = GetInstanceCount<T>();
        if (count > 1)
        {
            throw new System.Exception("More than one " + typeof(T).Name + " object in the scene.");
        }
    }

    public static int GetInstanceCount<T>() where T : MonoBehaviour
    {
        Object[] objects = FindObjectsOfType(typeof(T));
        return objects.Length;
    }

    void Start()
    {
        EnsureOneInstance<ScriptDebugger>();
    }

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Pause))
		{
			CoroutineUtility.Coroutine.BreakAll = !CoroutineUtility.Coroutine.BreakAll;
		}
	}

	void OnGUI()
	{
		// Writes the toggle's result back on every GUI event, so a key press and a click both end
		// up in the same flag.
		CoroutineUtility.Coroutine.BreakAll = GUILayout.Toggle(CoroutineUtility.Coroutine.BreakAll, "Break all");
	}
}
