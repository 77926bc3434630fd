/*
 * In play mode, gives each ShipCabinPart under this cabin its own child GameObject with a
 * ShipModuleSB that copies the part's snap directions and extra connection slots and points back
 * to this cabin. In the editor, ticking AddCabinPart adds one new CabinPart child at the cabin's
 * local origin.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class ShipCabin : MonoBehaviour
{
    public ShipModuleBlueprint Blueprint;



    /*
     * Variables for the Unity Inspector in editor mode
     * */

    [HideInInspector]
    public ShipCabinPart[] CabinParts;

    public bool AddCabinPart;

    public bool DisableMarkers;



    /*
     * Methods
     * */

    // Called when an instance of ShipCabin is created
    void Awake()
    {
        // ExecuteInEditMode makes Awake run in the editor too, so this return keeps module objects
        // from being created while editing.
        if (Application.isPlaying == false)
        {
            return;
        }
        
        Component[] parts = GetComponentsInChildren(typeof(ShipCabinPart));
        CabinParts = new ShipCabinPart[parts.Length];
        parts.CopyTo(CabinParts, 0);

        for (int i = 0; i < CabinParts.Length; i++)
        {
            GameObject module = new GameObject("ShipModule" + i);
            module.transform.parent = this.transform;
            ShipModuleSB shipModule = module.AddComponent(typeof(ShipModuleSB)) as ShipModuleSB;
            shipModule.Cabin = this;
            shipModule.SnapDirections = CabinParts[i].SnapDirections;
            shipModule.ExtraConnectionsSlots = CabinParts[i].ExtraConnectionsSlots;
            // Storing the module on the part lets each part reach the module that was built for
            // it.
            CabinParts[i].Module = shipModule;
        }
    }

    void Update()
    {
        if (Application.isPlaying == false)
        {
            EditorUpdate();
        }
    }

    private void EditorUpdate()
    {
        if (AddCabinPart == true)
        {
            GameObject cabinPart = new GameObject("CabinPart");
            cabinPart.AddComponent(typeof(ShipCabinPart));
            cabinPart.transform.parent = this.transform;
            cabinPart.transform.localPosition = Vector3.zero;

            // Clearing the flag makes the inspector checkbox work as a one-shot button; otherwise
            // a new part would be added on every editor update.
            AddCabinPart = false;
        }
    }
}
