/*
 * Gives GUI sizes as a screen fraction with a floor. For example, MinX(0.1, 100) on an
 * 800-pixel-wide screen returns 100, not 80.
 */
using UnityEngine;

public static class Aid
{
    // Methods for GUI min size
    public static float MinX(float percent, float real)
    {
        float percentValue = Screen.width * (percent);
        return (percentValue > real) ? percentValue : real;
    }
    public static float MinY(float percent, float real)
    {
        float percentValue = Screen.height * (percent);
        return (percentValue > real) ? percentValue : real;
    }
}
