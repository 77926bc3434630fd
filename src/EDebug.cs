/*
 * Editor-only wrappers around Unity's Debug logging, line drawing and pause calls. Every method
 * checks Application.isEditor and forwards to the matching Debug method, so in a player build each
 * call does nothing. The format overloads run string.Format only inside that check, which means a
 * player build skips the formatting work. The context overloads pass the object on to Debug, so
 * the console entry can point at it.
 */
using UnityEngine;

//-----------------------------------------------------------------
// Class providing extended wrappers for UnitEngin.Debug.Log that 
// only have an effect when running in the editor
//-----------------------------------------------------------------
public static class EDebug
{
    public static void Log(string message)
    {
        if (Application.isEditor)
        {
            Debug.Log(message);
        }
    }

    /// <summary>
    /// Format and args follow string.Format rules, so a placeholder index past the end of args
    /// throws a FormatException, but only when running in the editor.
    /// </summary>
    public static void Log(string format, params object[] args)
    {
        if (Application.isEditor)
        {
            Debug.Log(string.Format(format, args));
        }
    }

    /// <summary>
    /// Context is passed second to Debug.Log, the reverse of this method's parameter order.
    /// </summary>
    public static void Log(Object context, string message)
    {
        if (Application.isEditor)
        {
            Debug.Log(message, context);
        }
    }

    public static void Log(Object context, string format, params object[] args)
    {
        if (Application.isEditor)
        {
            Debug.Log(string.Format(format, args), context);
        }
    }

    public static void LogWarning(string message)
    {
        if (Application.isEditor)
        {
            Debug.LogWarning(message);
        }
    }

    public static void LogWarning(string format, params object[] args)
    {
        if (Application.isEditor)
        {
            Debug.LogWarning(string.Format(format, args));
        }
    }

    public static void LogWarning(Object context, string message)
    {
        if (Application.isEditor)
        {
            Debug.LogWarning(message, context);
        }
    }

    public static void LogWarning(Object context, string format, params object[] args)
    {
        if (Application.isEditor)
        {
            Debug.LogWarning(string.Format(format, args), context);
        }
    }

    public static void LogError(string message)
    {
        if (Application.isEditor)
        {
            Debug.LogError(message);
        }
    }

    public static void LogError(string format, params object[] args)
    {
        if (Application.isEditor)
        {
            Debug.LogError(string.Format(format, args));
        }
    }

    public static void LogError(Object context, string message)
    {
        if (Application.isEditor)
        {
            Debug.LogError(message, context);
        }
    }

    public static void LogError(Object context, string format, params object[] args)
    {
        if (Application.isEditor)
        {
            Debug.LogError(string.Format(format, args), context);
        }
    }

    /// <summary>
    /// The ray is drawn from start to start + dir, so the length of dir sets the drawn length.
    /// </summary>
    public static void DrawRay(Vector3 start, Vector3 dir)
    {
        if (Application.isEditor)
        {
            Debug.DrawRay(start, dir);
        }
    }

    public static void DrawRay(Vector3 start, Vector3 dir, Color color)
    {
        if (Application.isEditor)
        {
            Debug.DrawRay(start, dir, color);
        }
    }

    /// <summary>
    /// Unlike DrawRay, end is an absolute position rather than an offset from start.
    /// </summary>
    public static void DrawLine(Vector3 start, Vector3 end)
    {
        if (Application.isEditor)
        {
            Debug.DrawLine(start, end);
        }
    }

    public static void DrawLine(Vector3 start, Vector3 end, Color color)
    {
        if (Application.isEditor)
        {
            Debug.DrawLine(start, end, color);
        }
    }

    /// <summary>
    /// Pauses play mode in the editor.
    /// </summary>
    public static void Break()
    {
        if (Application.isEditor)
        {
            Debug.Break();
        }
    }

    public static void DebugBreak()
    {
        if (Application.isEditor)
        {
            Debug.DebugBreak();
        }
    }
}
