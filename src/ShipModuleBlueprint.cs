using System;
using UnityEngine;

// Holds data about what a ship module is and what direction the module is rotated.
// The data can be instantiated into a module for the ship builder or for the game.
public class ShipModuleBlueprint : IEquatable<ShipModuleBlueprint>
{
    private const string InGamePrefix       = "InGame/";
    private const string ShipBuilderPrefix  = "Shipbuilder/";

    private string theme;
    private string name;
    private KeyBinding keyBinding;
    private string oldKeyBinding;
    public Rotation45 Rotation;


    public ShipModuleBlueprint(string theme, string name)
        : this(theme, name, string.Empty, Rotation45._0)
    {
    }

    public ShipModuleBlueprint(string theme, string name, Rotation45 rotation)
        : this(theme, name, string.Empty, rotation)
    {
    }

    // Common constructor called by other constructors
    public ShipModuleBlueprint(string theme, string name, string oldKeyBinding, Rotation45 rotation)
    {
        this.theme = theme;
        this.name = name;
        this.oldKeyBinding = oldKeyBinding;
        this.Rotation = rotation;

        keyBinding = KeyBinding.None;
    }

    // Copy constructor
    public ShipModuleBlueprint(ShipModuleBlueprint source)
        : this(source.theme, source.name, source.oldKeyBinding, source.Rotation)
    {
        keyBinding = source.keyBinding;
    }




    // Equals (IEquatable<ShipModuleBlueprint>) implementation
    bool IEquatable<ShipModuleBlueprint>.Equals(ShipModuleBlueprint other)
    {
        // This compares oldKeyBinding but not keyBinding. ModuleEquals compares only theme and
        // name.
        return theme        == other.theme      &&
               name         == other.name       &&
               oldKeyBinding    == other.oldKeyBinding  &&
               Rotation     == other.Rotation;
    }



    /*
     * Variables
     * */

    public string Theme
    {
        get
        {
            return theme;
        }
    }

    public string Name
    {
        get
        {
            return name;
        }
    }

    // Key binding
    public string OldKeyBinding
    {
        get
        {
            return oldKeyBinding;
        }

        set
        {
            oldKeyBinding = value;
        }
    }

    // Key binding
    public KeyBinding KeyBinding
    {
        get
        {
            return keyBinding;
        }

        set
        {
            keyBinding = value;
        }
    }

    // Name in the Resources folder when the module is instantiated in-game
    public string InGameName
    {
        get
        {
            return Theme + "/" + InGamePrefix + Name;
        }
    }

    // Name in the Resources folder when the module is instantiated for the Ship builder
    public string ShipBuilderName
    {
        get
        {
            return Theme + "/" + ShipBuilderPrefix + Name;
        }
    }



    /*
     * Helper/Private methods
    */

    // Can be used to create copies of other ShipModuleBlueprints.
    public ShipModuleBlueprint Clone()
    {
        return new ShipModuleBlueprint(this);
    }

    // Needed to workaround Unity prefab rotation bug
    public static Quaternion GetVisualRotation(Rotation45 rotation)
    {
        bool isDiagonal = (rotation & Rotation45._45) == Rotation45._45;

        if (isDiagonal)
        {
            // Example: value 5 gives (2+1)*90 = 270 degrees. The odd value's extra 45 degrees is
            // not part of this result.
            return Quaternion.Euler(0, 0, ((int) rotation / 2 + 1) * 90);
        }
        else
        {
            return Quaternion.Euler(0, 0, (int) rotation / 2 * 90);
        }
    }

    // Clamps values to range [0:7]. This is used (for example) in the GUI where users can rotate by 5 using the keyboard and then get the value 12,
    // but this should really be wrapped to 4 instead.
    public static Rotation45 Clamp(Rotation45 rotation)
    {
        // This wraps rather than clamps. Example: 12 becomes 4 and -1 becomes 7.
        while ((int) rotation < 0)
        {
            rotation += 8;
        }

        while ((int) rotation >= 8)
        {
            rotation -= 8;
        }

        return rotation;
    }

    public ShipPart GetShipPartType()
    {
        // The checks run in order, so a name containing both "Cabin" and "Module" counts as a
        // Cabin.
        if (name.Contains("Cabin"))
        {
            return ShipPart.Cabin;
        }
        if (name.Contains("Module"))
        {
            return ShipPart.Module;
        }
        if (name.Contains("Tool") || name.Contains("Rocket"))
        {
            return ShipPart.Tool;
        }

        // Names that match none of the words throw instead of returning a default.
        throw new Exception("Unknown module type");
    }




    /*
     * Creation of actual ship modules (as opposed to the pure metadata stored in the ShipModuleBlueprint class) 
    */

    // Creates the prefab as an instance in the scene and attaches the ShipModuleBlueprint to it
    public ShipModuleSB CreateShipBuilderModule()
    {
        return CreateShipBuilderModule(null);
    }

    public ShipModuleSB CreateShipBuilderModule(Transform parent)
    {
        // Example: theme "Standard" and name "Cabin1" load
        // "ShipModules/Standard/Shipbuilder/Cabin1".
        string prefabName = "ShipModules/" + ShipBuilderName;
        UnityEngine.Object prefab = Resources.Load(prefabName);

        GameObject module = UnityEngine.Object.Instantiate(prefab, Vector3.zero, Quaternion.identity) as GameObject;
        ShipModuleSB moduleScript = module.GetComponent(typeof(ShipModuleSB)) as ShipModuleSB;

        // Each instance gets its own copy, so later changes to this blueprint do not reach it.
        moduleScript.Blueprint = Clone();
        if (parent != null)
        {
            moduleScript.transform.parent = parent;
        }
        // Rotation is set after parenting, so the rotation setter runs on a module that is already
        // in place.
        moduleScript.Rotation = Rotation;

        return moduleScript;
    }

    public ShipCabin CreateShipBuilderCabin()
    {
        return CreateShipBuilderCabin(null);
    }

    public ShipCabin CreateShipBuilderCabin(Transform parent)
    {
        string prefabName = "ShipModules/" + ShipBuilderName;
        UnityEngine.Object prefab = Resources.Load(prefabName);

        GameObject module = UnityEngine.Object.Instantiate(prefab, Vector3.zero, Quaternion.identity) as GameObject;
        ShipCabin cabin = module.GetComponent(typeof(ShipCabin)) as ShipCabin;

        if (parent != null)
        {
            cabin.transform.parent = parent;
        }
        cabin.Blueprint = new ShipModuleBlueprint(this);

        return cabin;
    }

    // Creates the prefab as an instance in the scene and attaches the ShipModuleBlueprint to it
    public ShipModule CreateInGameModule(Transform parent)
    {
        string prefabName = "ShipModules/" + InGameName;
        UnityEngine.Object prefab = Resources.Load(prefabName);

        GameObject module = UnityEngine.Object.Instantiate(prefab, Vector3.zero, Quaternion.identity) as GameObject;
        ShipModule moduleScript = module.GetComponent(typeof(ShipModule)) as ShipModule;

        moduleScript.Blueprint = Clone();
        moduleScript.transform.parent = parent;
        moduleScript.SetKeyBinding(oldKeyBinding);
        moduleScript.SetRotation(Rotation);

        bool isDiagonal = (Rotation & Rotation45._45) == Rotation45._45;
        if (isDiagonal)
        {
            // Unity rotates all modules the same way. This means all ships can use the same code to fix the rotation.
            moduleScript.OffsetRotation = Quaternion.Euler(0, 0, -45);
        }
        else
        {
            moduleScript.OffsetRotation = Quaternion.identity;
        }

        return moduleScript;
    }

    
    // Checks wether two instances of a module is of the same type, 
    // NOT wether they're at the same location.
    public bool ModuleEquals(ShipModuleBlueprint other)
    {
        return this.theme            == other.theme         && 
               this.name             == other.name;
    }
}
