using System;
using UnityEngine;

/// <summary>
/// The ship-builder side of a module: its snap directions (turned with Rotation), the grid cell it
/// sits in and how it is drawn. Cabins get one per cabin part (ShipCabin.Awake).
/// </summary>
public class ShipModuleSB : MonoBehaviour
{
	public enum Status
	{
		Snapped,
		Valid,
		Invalid,
		GrabHover,
		CloneHover
	}

	public ShipModuleBlueprint Blueprint;
	/// <summary>
	/// The directions the module snaps to at its current Rotation.
	/// </summary>
	public SnapDirection[] SnapDirections = new SnapDirection[0];
	public SlotPosition[] ExtraConnectionsSlots = new SlotPosition[0];
	public int GUISortOrder;
	public string Tooltip = string.Empty;
	public bool RequireKeyBinding;
	public Status RenderStatus;

	[HideInInspector]
	public ShipCabin Cabin;
	[HideInInspector]
	public GridCell AttachedCell;

	private SnapDirection[] unrotatedDirections;
	private Rotation45 rotation;

	public bool IsCabin
	{
		get { return Cabin != null; }
	}

	/// <summary>
	/// Turns the module, its snap directions and its blueprint; shows the "Model" child for straight
	/// and the "Model45" child for diagonal rotations.
	/// </summary>
	public Rotation45 Rotation
	{
		get { return rotation; }
		set
		{
			if (unrotatedDirections == null)
			{
				unrotatedDirections = SnapDirections;
			}

			rotation = ShipModuleBlueprint.Clamp(value);
			SnapDirections = new SnapDirection[unrotatedDirections.Length];
			for (int i = 0; i < SnapDirections.Length; i++)
			{
				SnapDirections[i] = (SnapDirection)(((int)unrotatedDirections[i] + (int)rotation) % 8);
			}

			if (Blueprint != null)
			{
				Blueprint.Rotation = rotation;
			}

			transform.localRotation = ShipModuleBlueprint.GetVisualRotation(rotation);
			bool diagonal = ((int)rotation & 1) == 1;
			SetChildActive("Model", !diagonal);
			SetChildActive("Model45", diagonal);
		}
	}

	public bool RequiresDirection(SnapDirection direction)
	{
		return Array.IndexOf(SnapDirections, direction) >= 0;
	}

	/// <summary>
	/// Places the module and its ghost (the marker of where it would snap), both in the local space
	/// of the module's parent.
	/// </summary>
	public void SetPosition(Vector3 position, Vector3 ghostPosition)
	{
		transform.localPosition = position;
		var ghost = transform.FindChild("Ghost");
		if (ghost != null)
		{
			ghost.position = transform.parent != null ? transform.parent.position + ghostPosition : ghostPosition;
		}
	}

	/// <summary>
	/// Shows or hides the module's own renderers and its ghost.
	/// </summary>
	public void SetVisible(bool real, bool ghost)
	{
		foreach (var childName in new[] { "Model", "Model45" })
		{
			var child = transform.FindChild(childName);
			if (child != null)
			{
				foreach (Renderer renderer in child.GetComponentsInChildren(typeof(Renderer), true))
				{
					renderer.enabled = real;
				}
			}
		}

		SetChildActive("Ghost", ghost);
	}

	public void DestroyGhost()
	{
		var ghost = transform.FindChild("Ghost");
		if (ghost != null)
		{
			DestroyImmediate(ghost.gameObject);
		}
	}

	public void DestroySelf()
	{
		Destroy(gameObject);
	}

	private void Awake()
	{
		SetChildActive("Ghost", false);
	}

	private void SetChildActive(string childName, bool active)
	{
		var child = transform.FindChild(childName);
		if (child != null)
		{
			child.gameObject.active = active;
		}
	}
}
