/*
 * Controls renderer visibility for this object and its children, with separate settings for play
 * and for the editor. In play, Start turns renderers off for HideInGame; otherwise it turns back
 * on those that HideInEditor hid, and InactivateInGame deactivates the whole hierarchy. In the
 * editor, OnDrawGizmos hides or restores renderers when HideInEditor changes, and it can outline
 * the box colliders in the hierarchy.
 */
using UnityEngine;

public class HideObjects : MonoBehaviour
{
    public bool HideInGame = false;
    public bool InactivateInGame = false;
    public bool HideInEditor = false;
    public bool DrawWireframe = false;
    /// <summary>
    /// This stays true while this script has renderers hidden for the editor, so OnDrawGizmos
    /// changes renderers only when HideInEditor flips, not on every redraw.
    /// </summary>
    private bool HasBeenHidden = false;

    public void Start()
    {
        if (HideInGame)
        {
            Renderer renderer;

            Component[] childRenderers = GetComponentsInChildren(typeof(Renderer));
            foreach (Component childComponent in childRenderers)
            {
                renderer = (Renderer)childComponent;
                renderer.enabled = false;
            }
        }
        else if (HideInEditor)
        {
            // This re-enables the renderers that OnDrawGizmos switches off while editing, so
            // HideInEditor alone leaves the objects visible in play.
            Renderer renderer;

            Component[] childRenderers = GetComponentsInChildren(typeof(Renderer));
            foreach (Component childComponent in childRenderers)
            {
                renderer = (Renderer)childComponent;
                renderer.enabled = true;
            }
        }

        if (InactivateInGame)
        {
            Transform childTransform;

            // The list includes this object's own Transform, so this GameObject is deactivated as
            // well as its children.
            Component[] childTransforms = GetComponentsInChildren(typeof(Transform));
            foreach (Component childComponent in childTransforms)
            {
                childTransform = (Transform)childComponent;
                childTransform.gameObject.active = false;
            }
        }
    }

    public void Update()
    {
    }

    public void OnDrawGizmos()
    {
        if (Application.isEditor)
        {
            if (!HasBeenHidden)
            {
                if (HideInEditor)
                {
                    Renderer renderer;

                    Component[] childRenderers = GetComponentsInChildren(typeof(Renderer));
                    foreach (Component childComponent in childRenderers)
                    {
                        renderer = (Renderer)childComponent;
                        renderer.enabled = false;
                    }

                    HasBeenHidden = true;
                }
            }
            else
            {
                if (!HideInEditor)
                {
                    Renderer renderer;

                    Component[] childRenderers = GetComponentsInChildren(typeof(Renderer));
                    foreach (Component childComponent in childRenderers)
                    {
                        renderer = (Renderer)childComponent;
                        renderer.enabled = true;
                    }

                    HasBeenHidden = false;
                }
            }

            if (DrawWireframe)
            {
                BoxCollider collider;

                Component[] colliders = GetComponentsInChildren(typeof(BoxCollider));
                foreach (Component childComponent in colliders)
                {
                    collider = (BoxCollider)childComponent;
                    // Each box is centred on the collider's transform position and sized by the
                    // collider's world-space bounds.
                    Gizmos.DrawWireCube(collider.transform.position, collider.bounds.size);
                }
            }
        }
    }
}
