/*
 * Draws a single tooltip box near the cursor. ShowTooltip measures the text and clamps the box
 * onto the screen, HideTooltip clears the flag, and OnGUI draws the box while the flag is set.
 */
using System;
using UnityEngine;

public class TimedTooltipRenderer : MonoBehaviour
{
	private bool tooltipVisible;

	private GlobalGUIData guiData;

	private GarlavexBox window;

	public bool TooltipVisible
	{
		get
		{
			return this.tooltipVisible;
		}
	}

	public void Initialize(GlobalGUIData guiData)
	{
		this.guiData = guiData;
		this.window = new GarlavexBox();
		this.window.content = new GUIContent();
		this.window.style = guiData.Skin.FindStyle(guiData.TooltipStyle);
	}

	public void ShowTooltip(string tooltip, Point position)
	{
		// Drops the first character, which is the global-tooltip prefix.
		this.window.content.text = tooltip.Substring(1);
		Vector2 size = this.window.style.CalcSize(this.window.content);
		// Width is capped at TooltipMaxWidth and height is measured at that width, rounded to
		// nearest. E.g. a natural width of 350 with a cap of 300 wraps the text into a 300-wide
		// box.
		int width = Math.Min((int)size.x, this.guiData.TooltipMaxWidth);
		int height = (int)(this.window.style.CalcHeight(this.window.content, width) + 0.5f);
		this.CalculatePosition(position, width, height);
		this.tooltipVisible = true;
	}

	public void HideTooltip()
	{
		this.tooltipVisible = false;
	}

	private void CalculatePosition(Point basePosition, int width, int height)
	{
		// Clamps each axis onto the screen. E.g. with screen width 800, x 700 and box width 200, x
		// becomes 600.
		Point point = basePosition + this.guiData.TooltipCursorOffset;
		if (point.x < 0)
		{
			this.window.x = 0f;
		}
		else if (point.x + width > GarlavexWidgetManager.Width)
		{
			this.window.x = GarlavexWidgetManager.Width - width;
		}
		else
		{
			this.window.x = point.x;
		}
		if (point.y < 0)
		{
			this.window.y = 0f;
		}
		else if (point.y + height > GarlavexWidgetManager.Height)
		{
			this.window.y = GarlavexWidgetManager.Height - height;
		}
		else
		{
			this.window.y = point.y;
		}
		this.window.width = width;
		this.window.height = height;
	}

	private void OnGUI()
	{
		// Lower depth draws on top, so the tooltip sits in front of almost all other GUI.
		GUI.depth = int.MinValue + 1;
		if (this.tooltipVisible)
		{
			this.window.UpdateGUI();
		}
	}
}
