/*
 * Static helpers that create a GameObject with one component, count or limit the instances of a
 * component type, and format times.
 */
using System;
using UnityEngine;

public class Utility
{
    /// <summary>
    /// The constructor is private, so other classes cannot create this class.
    /// </summary>
    Utility()
    {
    }

    public static T CreateComponent<T>(string name, Transform parent) where T : Behaviour
    {
        GameObject gameObject = new GameObject(name);
        gameObject.transform.parent = parent;
        return gameObject.AddComponent<T>();
    }

    public static T CreateComponent<T>(string name) where T : Behaviour
    {
        GameObject gameObject = new GameObject(name);
        return gameObject.AddComponent<T>();
    }

    public static void EnsureOneInstance<T>() where T : MonoBehaviour
    {
        if (GetInstanceCount<T>() > 1)
        {
            // Zero instances pass; only a count above one throws.
            throw new Exception("More than one " + typeof(T).Name + " object in the scene.");
        }
    }

    public static int GetInstanceCount<T>() where T : MonoBehaviour
    {
        UnityEngine.Object[] objects = UnityEngine.Object.FindObjectsOfType(typeof(T));
        return objects.Length;
    }

    public static string FormatTime(TimeSpan time)
    {
        // Minutes are floored from TotalMinutes, so they can pass 59, and milliseconds drop to
        // hundredths: 1 min 23.456 s gives 01:23.45.
        return String.Format("{0:00}:{1:00}.{2:00}", Math.Floor(time.TotalMinutes), time.Seconds, (time.Milliseconds/10));
    }
}
