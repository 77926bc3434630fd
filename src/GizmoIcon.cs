/*
 * Editor asset that holds a gizmo icon name plus two visibility flags, which Locator reads when it
 * draws its gizmos.
 */
using UnityEngine;

public class GizmoIcon : ScriptableObject
{
	public bool OnlyVisibleOnSelect;
	public string Icon = string.Empty;
	public bool Visible = true;
}
