using UnityEngine;

[RequireComponent(typeof(Weight))]
public class ShipModule : MonoBehaviour
{
    // Blueprint, containing all the static data about this specific module
    public ShipModuleBlueprint Blueprint;

    // The rotation this module has, as a result of the current SetRotation() method.
    [HideInInspector]
    public Quaternion OffsetRotation;

    protected MeshFilter meshFilter;

    public bool Cabin;

    // Key binding
    private KeyBinding keyBinding;
    private string oldKeyBinding;
    public string OldKeyBinding
    {
        get
        {
            return oldKeyBinding;
        }
    }

    // Key binding
    public KeyBinding KeyBinding
    {
        get
        {
            return keyBinding;
        }
    }

    void Awake()
    {
    }

    public void SetKeyBinding(KeyBinding keyBinding)
    {
        this.keyBinding = keyBinding;
    }

    public void SetKeyBinding(string keyBinding)
    {
        this.oldKeyBinding = keyBinding;
    }

    // Change the direction of the module to a 45 degree rotation    
    public void SetRotation(Rotation45 newRotation)
    {
        bool isDiagonal = (newRotation & Rotation45._45) == Rotation45._45;

        if (isDiagonal)
        {
            // Diagonal values round down to the next 90-degree step. Example: value 3 gives
            // (1+1)*90 = 180.
            transform.rotation = Quaternion.Euler(0, 0, ((int) newRotation / 2 + 1) * 90);
            if (Cabin == false)
            {
                // Non-cabin modules keep only the model for the current orientation and destroy
                // the other one. This assumes both "Model" and "Model45" children exist.
                Transform model = transform.FindChild("Model");
                Destroy(model.gameObject);
            }
        }
        else
        {
            transform.rotation = Quaternion.Euler(0, 0, (int) newRotation / 2 * 90);
            if (Cabin == false)
            {
                Transform model = transform.FindChild("Model45");
                Destroy(model.gameObject);
            }
        }
    }
}
