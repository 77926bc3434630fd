/*
 * Measures seconds of game time since the last Reset, using Time.time.
 */
using UnityEngine;

public class Timer
{
    internal float resetTime;

    public Timer()
    {
        Reset();
    }

    public void Reset()
    {
        resetTime = Time.time;
    }

    public float GetElapsed()
    {
        return Time.time - resetTime;
    }
}
