using System;
using System.Collections.Generic;
using UnityEngine;

// Keeps the marks up to date when the component is changed in the editor.
// Will also update during runtime, because that doesn't break anything.
[ExecuteInEditMode]
[AddComponentMenu("Ship builder/Cabin Part")]
public class ShipCabinPart : MonoBehaviour
{
    /*
     * Variables for the Unity Inspector in editor mode
     * */

    public SnapDirection[] SnapDirections;
    public SlotPosition[] ExtraConnectionsSlots;
    public bool FillAllConnectionSlots;

    public UnityPoint Offset;

    // The module connected to this cabin part at runtime. This is set by the cabin prefab.
    [HideInInspector]
    public ShipModuleSB Module;

    private SnapDirection[] oldSnapDirections;
    private SlotPosition[] oldExtraConnectionsSlots;
    private GameObject[] markers;
    private ShipCabin cabinParent;

    private static UnityEngine.Object snapMarkerAsset;

    // Call Update on script re-compile once
    // When Unity play button is pressed it will call Start (in editor mode), and set it to false
    private bool clearedAllMarkers = true;

    void Update()
    {
        if (Application.isPlaying == false)
        {
            EditorUpdate();
        }
    }

    private void EditorUpdate()
    {
        // The limit is 8 because the markers array has 8 slots indexed by SnapDirection. This only
        // logs an error and does not stop.
        if (SnapDirections.Length > 8)
        {
            Debug.LogError("Max " + 8 + " snap points are supported");
        }
        if (ExtraConnectionsSlots.Length > 8)
        {
            Debug.LogError("Max " + 8 + " extra connections slots are supported");
        }

        if (snapMarkerAsset == null)
        {
            snapMarkerAsset = Resources.Load("ShipModules/EditorMode/SnapMarker");
        }
        
        if (markers == null)
        {
            markers = new GameObject[8];
        }

        if (cabinParent == null)
        {
            // Assumes the parent has a ShipCabin. If it does not, cabinParent stays null and the
            // DisableMarkers check throws.
            cabinParent = (ShipCabin) transform.parent.GetComponent(typeof(ShipCabin));
        }

        if (FillAllConnectionSlots)
        {
            if (ExtraConnectionsSlots.Length != 8)
            {
                // The array is replaced only when its length is wrong. It is then filled with slot
                // values 0 to 7 in order.
                ExtraConnectionsSlots = new SlotPosition[8];
            }

            for (int i = 0; i < ExtraConnectionsSlots.Length; i++)
            {
                ExtraConnectionsSlots[i] = (SlotPosition) i;
            }
        }

        if (cabinParent.DisableMarkers)
        {
            ClearMarkers();
            clearedAllMarkers = true;
        }
        else
        {
            CreateMarkers();
            clearedAllMarkers = false;
        }

        Vector3 offset = transform.parent.position;
        // Offset is in half units. Example: an Offset x of 1.5 puts the part at local x 3.
        offset.x = Offset.x * 2;
        offset.y = Offset.y * 2;
        // Position x and y come from Offset, and z is forced to 0.
        offset.z = 0;
        transform.localPosition = offset;
    }

    private void CreateMarkers()
    {
        // After the markers have been cleared, they are rebuilt even if the directions did not
        // change.
        bool forceUpdate = clearedAllMarkers;
        
        // Check if the snap directions array has changed length (which means that a new direction has been added or removed) or if
        // the snap directions contents has changed.
        if (oldSnapDirections != null && oldSnapDirections.Length == SnapDirections.Length)
        {
            for (int i = 0; i < SnapDirections.Length; i++)
            {
                if (oldSnapDirections[i] != SnapDirections[i])
                {
                    forceUpdate = true;
                }
            }
        }
        else
        {
            forceUpdate = true;
        }

        if (forceUpdate)
        {
            ClearMarkers();

            // Markers are stored by direction value, so two equal directions leave only the last
            // one in its slot.
            markers = new GameObject[8];

            foreach (SnapDirection direction in SnapDirections)
            {
                GameObject marker = UnityEngine.Object.Instantiate(snapMarkerAsset) as GameObject;

                marker.transform.rotation = GetMarkerRotation(direction);
                marker.transform.parent = this.transform;
                marker.transform.localPosition = Vector3.zero;
                markers[(int) direction] = marker;
            }

            // Store the snap directions variable in another variable
            // Then we have something to compare to when we get called the next time
            oldSnapDirections = new SnapDirection[SnapDirections.Length];
            SnapDirections.CopyTo(oldSnapDirections, 0);
        }


        // This compares array references, not contents, so it is true whenever a new array or a
        // separate copy is held.
        if (oldExtraConnectionsSlots != ExtraConnectionsSlots)
        {
            oldExtraConnectionsSlots = new SlotPosition[ExtraConnectionsSlots.Length];
            ExtraConnectionsSlots.CopyTo(oldExtraConnectionsSlots, 0);
        }
    }

    private Quaternion GetMarkerRotation(SnapDirection direction)
    {
        // Multiplied by 45 because we're converting from an enum to an angle
        return Quaternion.Euler(0, 0, 45 * (int) direction);
    }

    private void ClearMarkers()
    {
        // Markers are found through their SnapMarker component, so anything else under this part
        // is kept.
        Component[] childComponents = this.GetComponentsInChildren(typeof(SnapMarker));
        foreach (Component child in childComponents)
        {
            DestroyImmediate(child.gameObject);
        }
    }
}
