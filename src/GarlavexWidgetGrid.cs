/*
 * Lays child widgets out in fixed-size cells that fill left to right and wrap into rows, and draws
 * each child inside its own GUI group so it sees its cell at origin zero. Update only forwards to
 * each child, and GetClientSize repeats the same wrapping walk to measure the area the items
 * cover.
 */
using System.Collections.Generic;
using UnityEngine;
using Rect = UnityEngine.Rect;

public class GarlavexWidgetGrid : BaseWidget
{
	public readonly List<IGarlavexWidget> Items;
	public float ItemWidth;
	public float ItemHeight;
	public float ItemSpacing;

	public GarlavexWidgetGrid()
	{
		Items = new List<IGarlavexWidget>();

		ItemWidth = 64;
		ItemHeight = 64;
		ItemSpacing = 8;
	}

	public override void Update()
	{
		foreach (var item in Items)
		{
			item.Update();
		}
	}
	
	public override void UpdateGUI()
	{
		float x = 0, y = 0;
		
		foreach (var item in Items)
		{
			
			Rect rect = new Rect(x, y, ItemWidth, ItemHeight);
			
			x += ItemWidth + ItemSpacing;
			// The wrap test looks at the next cell, not the current one. With a width of 200,
			// cells of 64 and spacing of 8, items sit at x 0 and 72; x then reaches 144, and 144 +
			// 64 passes 200, so the third item starts a new row.
			if (x + ItemWidth >= position.width)
			{
				x = 0;
				y += ItemHeight + ItemSpacing;
			}
			
			GUI.BeginGroup(rect);
			{
				item.position = new Rect(0f, 0f, ItemWidth, ItemHeight);
				item.UpdateGUI();
				
				GUI.EndGroup();
			}
		}
	}
	
	public Rect GetClientSize(float width)
	{
		float x = 0, y = 0;
		Rect ret = new Rect();
		
		for (int i = 0; i < Items.Count; ++i)
		{
			ret.width = Mathf.Max(ret.width, x + ItemWidth);
			ret.height = Mathf.Max(ret.height, y + ItemHeight);
			
			x += ItemWidth + ItemSpacing;
			if (x + ItemWidth >= position.width)
			{
				x = 0;
				y += ItemHeight + ItemSpacing;
			}
		}
		
		return ret;
	}
}
