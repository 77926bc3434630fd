/*
 * Shows a GUI tooltip only after the cursor has rested for a delay. Windows call CheckTooltip
 * during Repaint, which queues reset requests. Update applies only the newest request, which
 * restarts the delay and hides the renderer. Once the delay runs out, Update shows the tooltip
 * through TimedTooltipRenderer if it starts with the prefix and is not marked to skip. The static
 * members all work through a single static instance.
 */
using System.Collections.Generic;
using UnityEngine;

public class TimedTooltip : MonoBehaviour
{
	private struct ResetData
	{
		public string Tooltip;

		public Point Position;

		public int WindowID;

		public ResetData(string tooltip, Point position, int windowID)
		{
			this.Tooltip = tooltip;
			this.Position = position;
			this.WindowID = windowID;
		}
	}

	public static readonly char TooltipPrefix = '#';

	public static readonly char TooltipSkipSign = '¤';

	/// <summary>
	/// Tooltips that start with TooltipPrefix are shown; those starting with TooltipPrefix followed
	/// by TooltipSkipSign are recognised but never shown.
	/// </summary>
	public static readonly string TooltipSkip = TimedTooltip.TooltipPrefix.ToString() + TimedTooltip.TooltipSkipSign.ToString();

	private static GlobalGUIData guiData;

	private static TimedTooltip instance;

	public TimedTooltipRenderer TooltipRenderer;

	private string activeTooltip;

	private float activateDelay;

	private Point activatePosition;

	private int activateID;

	private List<TimedTooltip.ResetData> resetBuffer;

	private static bool tooltipVisible
	{
		get
		{
			if (TimedTooltip.instance == null)
			{
				return false;
			}
			return TimedTooltip.instance.TooltipRenderer.TooltipVisible;
		}
	}

	public static bool IsGlobalTooltip(string tooltip)
	{
		return tooltip.Length >= 1 && tooltip[0] == TimedTooltip.TooltipPrefix;
	}

	public static bool ShouldSkipTooltip(string tooltip)
	{
		return tooltip.Length >= 2 && tooltip[0] == TimedTooltip.TooltipPrefix && tooltip[1] == TimedTooltip.TooltipSkipSign;
	}

	public static void CheckTooltip(int windowID)
	{
		if (TimedTooltip.instance == null)
		{
			return;
		}
		if (Event.current.type == EventType.Repaint)
		{
			// While a tooltip is shown, only the window that activated it can replace it, and only
			// when its text has changed; while hidden, any cursor movement restarts the delay.
			if (TimedTooltip.tooltipVisible)
			{
				if (GUI.tooltip != TimedTooltip.instance.activeTooltip && TimedTooltip.instance.activateID == windowID)
				{
					TimedTooltip.instance.ResetTooltip(windowID);
				}
			}
			else if (Cursor.GUIPosition != TimedTooltip.instance.activatePosition)
			{
				TimedTooltip.instance.ResetTooltip(windowID);
			}
		}
	}

	private void Awake()
	{
		if (TimedTooltip.guiData == null)
		{
			TimedTooltip.guiData = (Resources.Load("Data/GlobalGUIData", typeof(GlobalGUIData)) as GlobalGUIData);
		}
		TimedTooltip.instance = this;
		this.resetBuffer = new List<TimedTooltip.ResetData>();
	}

	private void Start()
	{
		Utility.EnsureOneInstance<TimedTooltip>();
		this.TooltipRenderer.Initialize(TimedTooltip.guiData);
		this.ResetTooltip(new TimedTooltip.ResetData(string.Empty, new Point(0, 0), -1));
	}

	private void Update()
	{
		// Several windows may queue resets in one frame; only the last one queued is applied, and
		// the rest are dropped.
		if (this.resetBuffer.Count > 0)
		{
			int index = this.resetBuffer.Count - 1;
			this.ResetTooltip(this.resetBuffer[index]);
		}
		this.resetBuffer.Clear();
		// Holding any mouse button clears the tooltip.
		if (Input.GetMouseButton(0) || Input.GetMouseButton(1) || Input.GetMouseButton(2))
		{
			this.ResetTooltip(new TimedTooltip.ResetData(string.Empty, Point.zero, -1));
		}
		this.activateDelay -= Time.deltaTime;
		if (this.activateDelay <= 0f && !TimedTooltip.tooltipVisible && TimedTooltip.IsGlobalTooltip(this.activeTooltip) && !TimedTooltip.ShouldSkipTooltip(this.activeTooltip))
		{
			this.TooltipRenderer.ShowTooltip(this.activeTooltip, this.activatePosition);
		}
	}

	private void ResetTooltip(int windowID)
	{
		// Captures the tooltip text and cursor position at repaint time; Update applies them
		// later.
		this.resetBuffer.Add(new TimedTooltip.ResetData(GUI.tooltip, Cursor.GUIPosition, windowID));
	}

	private void ResetTooltip(TimedTooltip.ResetData data)
	{
		// Restarting the delay here means the tooltip appears only after TolltipDelay seconds with
		// no further reset.
		this.activateDelay = TimedTooltip.guiData.TolltipDelay;
		this.activeTooltip = data.Tooltip;
		this.activatePosition = data.Position;
		this.activateID = data.WindowID;
		this.TooltipRenderer.HideTooltip();
	}
}
