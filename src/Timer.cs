using UnityEngine;

/// <summary>
/// Counts Time.time since construction or Reset, so elapsed time follows Time.timeScale.
/// </summary>
public class Timer
{
    internal float reset;

    public Timer()
    {
        Reset();
    }

    public void Reset()
    {
        reset = Time.time;
    }

    public float GetElapsed()
    {
        return Time.time - reset;
    }
}
