/*
 * Draws a scene-view icon for a tagged position. The icon asset's flags are used unless the
 * Visibility setting forces the icon on or off.
 */
using UnityEngine;

[AddComponentMenu("Tags/Locator")]
public class Locator : MonoBehaviour
{
	public enum VisibilityOption
	{
		FromIconSetup,
		AlwaysHidden,
		AlwaysVisible
	}

	public GizmoIcon Icon;
	public VisibilityOption Visibility;
	
	void OnDrawGizmos()
	{
		// An unassigned Icon draws the "Missing" icon unless the locator is hidden.
		if(Icon != null && (Visibility == VisibilityOption.AlwaysVisible || (Visibility == VisibilityOption.FromIconSetup && Icon.Visible && !Icon.OnlyVisibleOnSelect)))
			Gizmos.DrawIcon(transform.position, Icon.Icon);
		else if(Icon == null && Visibility != VisibilityOption.AlwaysHidden)
			Gizmos.DrawIcon(transform.position, "Missing");
	}

	/// <summary>
	/// Covers the FromIconSetup case with OnlyVisibleOnSelect. An AlwaysVisible locator is drawn
	/// only by OnDrawGizmos, so it is never drawn twice when selected.
	/// </summary>
	void OnDrawGizmosSelected()
	{
		if (Icon != null && Visibility == VisibilityOption.FromIconSetup && Icon.OnlyVisibleOnSelect && Icon.Visible)
		{
			Gizmos.DrawIcon(transform.position, Icon.Icon);
		}
	}
}
