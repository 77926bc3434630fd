/*
 * In-game HUD that draws a centered countdown timer and, in the top-right corner, collected versus
 * total parts, all from digit textures. Game code reports progress through the static counters,
 * which Awake resets. OnGUI scales the GUI matrix so that layout is done in the widget manager's
 * virtual resolution. Numbers are split into digits, padded with leading zeros, measured with the
 * digit data's GUI sizes and then drawn one texture at a time.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

class IngameGui : MonoBehaviour
{
    public static bool Show = false;

    public DigitGui DigitTextures;

    public Texture2D MultiplierPicture;
    public UnitySize MultiplierSize;
    public float MarginTop;
    public float MarginLeft;
    public float MarginRight;

    public Texture2D CoinPicture;
    public float CoinsMarginTop;
    public UnityPoint CoinMultiplierPosition;

    public Texture2D PartPicture;
    public Texture2D PartDividerPicture;
    public RectOffset PartPicturePadding;
    public RectOffset PartDividerPadding;
    public UnityPoint PartMultiplierOffset;
    public float PartsMarginTop;

    public Texture TimerPicture;
    public Rect TimerPicturePosition = new Rect();

    public Texture TimeDivider;
    public RectOffset TimeDividerPadding;

    public float TimeDigitsOffsetY;

    [HideInInspector]
    public static int CollectedCoins = 0;
    [HideInInspector]
    public static int CollectedParts = 0;
    [HideInInspector]
    public static int TotalParts = 0;

    [HideInInspector]
    public static TimeSpan TimeLeft = TimeSpan.Zero;

    private void Awake()
    {
        // The counters are static and shared, so a new HUD instance starts from zero.
        Show = true;
        CollectedCoins = 0;
        CollectedParts = 0;
        TotalParts = 0;
    }
    
    private void OnGUI()
    {
        if (!Show)
        {
            return;
        }

        Matrix4x4 matrix = GUI.matrix;
        Matrix4x4 current = GUI.matrix;

        // This is the screen-to-virtual ratio: a 1920x1080 screen over a 1280x720 virtual size
        // scales by 1.5, so every rect below is in virtual units.
        Vector3 scale = new Vector3(Screen.width / GarlavexWidgetManager.Width, Screen.height / GarlavexWidgetManager.Height, 1);
        GUI.matrix = current * Matrix4x4.Scale(scale);

        TimeGUI();
        PartGUI();

        // Restores the saved matrix so that later GUI code is not scaled.
        GUI.matrix = matrix;
    }

    private void CoinGUI()
    {
        // Coins are shown times 100 and padded to four digits, so 7 coins draw as 0700.
        List<int> digits = ToDigits(4, CollectedCoins * 100);

        Rect coinRect = SizeOf(CoinPicture);
        Rect coinDigitsRect = SizeOf(digits);

        coinRect.x += MarginLeft;
        coinRect.y += MarginTop;

        // The digits start right after the coin picture, shifted by the same left margin.
        coinDigitsRect.x = coinRect.width;
        coinDigitsRect.x += MarginLeft;
        coinDigitsRect.y += MarginTop + CoinsMarginTop;

        // CoinMultiplierPosition is an offset from the corner of the coin digits.
        Rect multiplierRect = new Rect(CoinMultiplierPosition.x, CoinMultiplierPosition.y, MultiplierSize.Width, MultiplierSize.Height);
        multiplierRect.x += coinDigitsRect.x;
        multiplierRect.y += coinDigitsRect.y;

        GUI.Label(coinRect, CoinPicture, GUIStyle.none);
        DigitsGUI(coinDigitsRect, digits);
        GUI.Label(multiplierRect, MultiplierPicture, GUIStyle.none);
    }

    private void TimeGUI()
    {
        // Nothing is drawn while the game timer is hidden.
        if (!GameTimer.Visible)
        {
            return;
        }


        float center = GarlavexWidgetManager.Width / 2;

        Rect timerRect = TimerPicturePosition;
        // The picture's own x acts as an offset from the horizontally centered spot.
        timerRect.x += center - timerRect.width / 2;
        timerRect.y += MarginTop;

        TimeSpan time = GameTimer.ToTimeSpan();
        // Minutes and Seconds are TimeSpan components, so 3 min 7 s draws as 03 and 07, and any
        // hours are not shown.
        List<int>[] timeDigits = new List<int>[] { ToDigits(2, time.Minutes), ToDigits(2, time.Seconds) };


        Size digitSize = SizeOf(timeDigits[0]);
        // The divider step uses the size returned by TimeDividerPadding.Add, while deviderRect
        // keeps the bare texture size for drawing.
        Size dividerSize = TimeDividerPadding.Add(SizeOf(TimeDivider));

        Rect timeRect = new Rect();
        Rect deviderRect = SizeOf(TimeDivider);

        timeRect.x = center;
        timeRect.y = timerRect.y + timerRect.height + TimeDigitsOffsetY;
        // The width counts the minutes group twice plus one divider step, and the seconds group
        // advances by that same digit width.
        timeRect.width = digitSize.Width * 2 //digits
            + dividerSize.Width; //divider
        timeRect.height = digitSize.Height; //height

        // Shifts left by half the width so the digits are centered on the screen.
        timeRect.x -= timeRect.width / 2;
        deviderRect.y = timeRect.y + TimeDividerPadding.top;

        GUI.Label(timerRect, TimerPicture, GUIStyle.none);

        for (int i = 0; i < timeDigits.Length; i++)
        {
            //Time Dividers   
            DigitsGUI(timeRect, timeDigits[i]);
            timeRect.x += digitSize.Width;

            // A divider is placed after each group's digits plus its left padding, but it is drawn
            // only between groups, so none follows the seconds.
            deviderRect.x = timeRect.x + TimeDividerPadding.left;
            timeRect.x += dividerSize.Width;

            if (i != timeDigits.Length - 1)
            {
                GUI.Label(deviderRect, TimeDivider, GUIStyle.none);
            }
        }
    }

    private void PartGUI()
    {
        List<int> collectedPartDigits = ToDigits(2, CollectedParts);
        List<int> totalPartDigits = ToDigits(2, TotalParts);

        // Parts are laid out right to left from this edge.
        float rightEdge = GarlavexWidgetManager.Width - MarginRight;

        Rect partTexturePosition = SizeOf(PartPicture);
        Rect partDividerPosition = SizeOf(PartDividerPicture);

        Rect collectedDigitsPosition = SizeOf(collectedPartDigits);
        Rect totalDigitsPosition = collectedDigitsPosition;

        Rect multiplierPosition = new Rect(0, 0, MultiplierSize.Width, MultiplierSize.Height);

        Size partTextureSize = PartPicturePadding.Add(partTexturePosition);
        Size partDivideSize = PartDividerPadding.Add(partDividerPosition);
        Size partDigitsSize = collectedDigitsPosition;

        // The picture starts far enough left to fit itself, two digit groups of the collected
        // width, and the divider. With a right edge of 1260, a 40-wide picture, 20-wide groups and
        // a 10-wide divider, it starts at 1170.
        partTexturePosition.x = rightEdge - (partTextureSize.Width + partDigitsSize.Width * 2 + partDivideSize.Width);
        partTexturePosition.y = MarginTop + PartPicturePadding.top;

        collectedDigitsPosition.x = partTexturePosition.x + partTextureSize.Width;
        collectedDigitsPosition.y = MarginTop + PartsMarginTop;

        partDividerPosition.x = collectedDigitsPosition.x + partDigitsSize.Width + PartDividerPadding.left;
        partDividerPosition.y = collectedDigitsPosition.y + PartDividerPadding.top;

        totalDigitsPosition.x = partDividerPosition.x + partDivideSize.Width;
        totalDigitsPosition.y = collectedDigitsPosition.y;

        multiplierPosition.x = collectedDigitsPosition.x + PartMultiplierOffset.x;
        multiplierPosition.y = collectedDigitsPosition.y + PartMultiplierOffset.y;

        // The layout is computed on every pass but drawn only when there are parts to collect; 3
        // of 12 shows as 03 and 12.
        if (TotalParts != 0)
        {
            GUI.Label(partTexturePosition, PartPicture, GUIStyle.none);
            DigitsGUI(collectedDigitsPosition, collectedPartDigits);
            GUI.Label(partDividerPosition, PartDividerPicture, GUIStyle.none);
            DigitsGUI(totalDigitsPosition, totalPartDigits);
            GUI.Label(multiplierPosition, MultiplierPicture, GUIStyle.none);
        }
    }

    private void DigitsGUI(Rect rect, List<int> digits)
    {
        foreach (int digit in digits)
        {
            // The digit value indexes Data directly, so Data needs an entry for each of 0 to 9.
            Texture2D digitTexture = DigitTextures.Data[digit].Texture;
            rect.width = DigitTextures.Data[digit].TextureWidth;
            rect.height = DigitTextures.Data[digit].TextureHeight;

            GUI.Label(rect, digitTexture, GUIStyle.none);
            // Each texture is drawn at its own size but advanced by GuiWidth, so the spacing can
            // differ from the texture width.
            rect.x += DigitTextures.Data[digit].GuiWidth;
        }
    }

    private List<int> ToDigits(int number)
    {
        return ToDigits(number.ToString());
    }

    private List<int> ToDigits(string str)
    {
        List<int> result = new List<int>();

        foreach (char c in str)
        {
            // Only '0' to '9' are kept, so a minus sign is dropped: -5 gives [5].
            if(c >= '0' && c <= '9')
            {
                int digit = c - '0';
                result.Add(digit);
            }
        }

        return result;
    }

    private List<int> ToDigits(int requiredDigits, int number)
    {
        return ToDigits(requiredDigits, number.ToString());
    }

    private List<int> ToDigits(int requiredDigits, string number)
    {
        List<int> result = ToDigits(number);
        // Pads with leading zeros up to the count but never cuts: 5 with 2 gives [0, 5], and 123
        // with 2 gives [1, 2, 3].
        if (result.Count < requiredDigits)
        {
            int missingCount = requiredDigits - result.Count;
            for (int i = 0; i < missingCount; i++)
            {
                result.Insert(0, 0);
            }
        }
        return result;
    }

    private Rect SizeOf(List<int> digits)
    {
        Rect drawnPosition = new Rect();

        foreach (int digit in digits)
        {
            // Width is the sum of the GuiWidth values and height is the tallest GuiHeight; an
            // empty list gives a zero rect.
            drawnPosition.width += DigitTextures.Data[digit].GuiWidth;
            drawnPosition.height = Mathf.Max(drawnPosition.height, DigitTextures.Data[digit].GuiHeight);
        }

        return drawnPosition;
    }

    private Rect SizeOf(Texture texture)
    {
        Rect drawnPosition = new Rect();
        // Only the size is set; x and y stay zero for the caller to place.
        drawnPosition.width = texture.width;
        drawnPosition.height = texture.height;
        return drawnPosition;
    }
}
