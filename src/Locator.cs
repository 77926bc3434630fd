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
		// Every other case draws the "Missing" icon, including AlwaysHidden and an unassigned
		// Icon.
		if(Icon != null && (Visibility == VisibilityOption.AlwaysVisible || (Visibility == VisibilityOption.FromIconSetup && Icon.Visible && !Icon.OnlyVisibleOnSelect)))
			Gizmos.DrawIcon(transform.position, Icon.Icon);
		else
			Gizmos.DrawIcon(transform.position, "Missing");
	}

	void OnDrawGizmosSelected()
	{
		// Select-only icons are drawn only while the object is selected.
		if (Icon != null && Visibility == VisibilityOption.FromIconSetup && Icon.OnlyVisibleOnSelect && Icon.Visible)
		{
			Gizmos.DrawIcon(transform.position, Icon.Icon);
		}
	}
}
