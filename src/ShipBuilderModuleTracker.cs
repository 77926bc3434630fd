using System;
using System.Collections.Generic;
using UnityEngine;

public class ShipBuilderModuleTracker
{
    // If true, it will disable the module count tracking. This should be used when playing shipbuilder in a
    // single player campaign because then it doesn't make as much sense to have a fixed amount of available
    // modules.
    private bool unlimitedModules;

    // Module containers, indexed by module ID
    private Dictionary<string, Module> availableModules = new Dictionary<string, Module>();
    /// <summary>
    /// Keyed the same way as availableModules, but entries are created with a total of 0 and are
    /// never counted; only GetModuleList and HideModules read them.
    /// </summary>
    private Dictionary<string, Module> unlimitedModulesList = new Dictionary<string, Module>();

    public ShipBuilderModuleTracker()
    {
        // Going through the setter also runs HideModules, which at this point only touches the
        // empty available list.
        UnlimitedModules = false;

        // Make sure to add all standard modules to the unlimited list, because there's no way to ensure that we've
        // collected all standard modules during runtime.
        foreach (string moduleName in Profiles.ModuleNames)
        {
            // Every name in Profiles.ModuleNames is instantiated under the "Standard" theme, so
            // each ID here has the form "Standard:<name>".
            ShipModuleBlueprint blueprint = new ShipModuleBlueprint("Standard", moduleName);
            ShipModuleSB module = blueprint.CreateShipBuilderModule(Profiles.ModuleTrackerFolder.transform);
            module.transform.localPosition = Vector3.zero;
            // The instances are kept across scene loads; the tracker holds them for its whole
            // lifetime.
            UnityEngine.Object.DontDestroyOnLoad(module);
            Module container = new Module(0, module);
            // Dictionary.Add throws if Profiles.ModuleNames yields the same name twice.
            unlimitedModulesList.Add(GetID(module), container);
        }

        // This is neccessary because we use SetActiveRecursivly to hide the modules, but we could have added a new
        // module to the tracker after setting it to unlimited modules.
        HideModules();
    }

    public bool UnlimitedModules
    {
        get
        {
            return unlimitedModules;
        }

        set
        {
            unlimitedModules = value;
            // Every assignment, even to the same value, re-applies visibility to both module
            // lists.
            HideModules();
        }
    }

    // Add a module to the tracker with the specified number of available modules. The module has to be a prefab
    // file and shouldn't be instantiated.
    // 
    // Returns a Module instance that represents the module that was added to the tracker.
    public Module AddModule(ShipModuleSB module, int totalAvailable)
    {
        string moduleID = GetID(module);

        if (availableModules.ContainsKey(moduleID))
        {
            // IDs are "<theme>:<name>", so two prefabs with the same theme and name count as the
            // same module.
            throw new ArgumentException(string.Concat("Can't add a module twice (", moduleID, ")."), "module");
        }

        // The tracker keeps the module across scene loads until Clear destroys it.
        UnityEngine.Object.DontDestroyOnLoad(module);
        Module container = new Module(totalAvailable, module);
        availableModules.Add(moduleID, container);

        return container;
    }

    // Returns a Module instance for the specified module, or null if no instance was found.
    public Module FindModule(ShipModuleSB shipModule)
    {
        string moduleID = GetID(shipModule);

        if (availableModules.ContainsKey(moduleID))
        {
            return availableModules[moduleID];
        }

        return null;
    }

    // Resets all modules in the tracker to tbe default total available amount
    public void Reset()
    {
        foreach (Module module in availableModules.Values)
        {
            module.Reset();
        }
    }

    // Resets all modules in the tracker to tbe default total available amount
    public void Reset(ShipBlueprint shipBlueprint)
    {
        // Both counters go back to TotalAvailable first, so the subtraction below starts from a
        // full pool.
        Reset();

        // If we reset for an empty blueprint then usedModules will be empty also
        if (UnlimitedModules == false)
        {
            Dictionary<string, int> usedModules = new Dictionary<string, int>();
            // Root entries of the blueprint are skipped, so the root never uses up stock.
            CountModuleUsage(shipBlueprint, usedModules);

            if (!CanAffordCheck(usedModules))
            {
                // The throw comes after Reset() has already run, so the counts are left at full
                // totals, not at their earlier values.
                throw new ArgumentException("Can't afford the specified ship");
            }

            foreach (KeyValuePair<string, int> pair in usedModules)
            {
                // Indexing cannot miss here because CanAffordCheck already returned false for any
                // ID not in availableModules.
                availableModules[pair.Key].CurrentAvailable -= pair.Value;
            }
            // Copies the reduced CurrentAvailable into ExpectedAvailable so that both start equal.
            // Example: total 3, blueprint uses 1, both become 2.
            DiscardChanges();
        }
    }

    // Clear the dictionary of ship modules. This should maybe be the only method used when clearing the
    // shipbuilder, instead of creating a new instance.
    public void Clear()
    {
        foreach (Module module in availableModules.Values)
        {
            // Only modules in availableModules are destroyed. The unlimited list keeps its
            // instances.
            module.ShipModule.DestroySelf();
        }
        availableModules.Clear();
    }



    // Get a unique ID for the specified ship module.
    // The ID will simply look like this: "<theme>:<name>"
    public static string GetID(ShipModuleSB module)
    {
        if (module == null)
        {
            throw new ArgumentNullException("module");
        }

        // Example: theme "Standard" and name "Cabin1" give "Standard:Cabin1". CountModuleUsage
        // builds the same string by hand, so both must keep this format.
        return module.Blueprint.Theme + ":" + module.Blueprint.Name;
    }

    // Get the total number of the specified module available.
    // If the specified module can't be found in the tracker it will return 0.
    public int GetTotalModuleCount(ShipModuleSB module)
    {
        Module info = FindModule(module);

        return info == null ? 0 : info.TotalAvailable;
    }

    // Get the expected number of the specified module available.
    // If the module can't be found (should never happen), a ArgumentException is thrown.
    public int GetExpectedCount(ShipModuleSB module)
    {
        if (UnlimitedModules)
        {
            // In unlimited mode the tracker is not looked up and the answer is always 1.
            return 1;
        }

        Module info = FindModule(module);
        if (info == null)
        {
            // This is thrown only in limited mode for a module that was never added.
            throw new ArgumentException(string.Concat("Module '", module.Blueprint.Name, "' not present in tracker."));
        }

        return info.ExpectedAvailable;
    }

    // Create a list of all the modules in the tracker
    public List<Module> GetModuleList()
    {
        List<Module> moduleList;

        if (UnlimitedModules)
        {
            moduleList = new List<Module>(unlimitedModulesList.Values);
        }
        else
        {
            moduleList = new List<Module>(availableModules.Values);
        }

        // The sort is List.Sort, which is not stable, so modules with equal GUISortOrder may come
        // out in any order.
        moduleList.Sort(ByGUIOrder);

        return moduleList;
    }

    private int ByGUIOrder(Module a, Module b)
    {
        return a.ShipModule.GUISortOrder.CompareTo(b.ShipModule.GUISortOrder);
    }

    // Changes the expected available field for the specified module by the 
    // specified amount and returns the new value.
    public int ChangeExpectedAvailable(ShipModuleSB module, int amountToChange)
    {
        if (UnlimitedModules)
        {
            // int.MaxValue signals that there is no limit, and ExpectedAvailable is left
            // unchanged.
            return int.MaxValue;
        }

        return ChangeExpectedAvailable(GetID(module), amountToChange);
    }

    public int ChangeExpectedAvailable(string modueID, int amountToChange)
    {
        if (UnlimitedModules)
        {
            return int.MaxValue;
        }

        // No bounds are applied, so the value may go negative. CanAffordExpected reads a negative
        // value as unaffordable.
        return availableModules[modueID].ExpectedAvailable += amountToChange;
    }



    // Applies the changes that was made to the CurrentAvailable fields.
    // 
    // Example: If the module "StandardCabin1" has 3 available, but the shipbuilder was loaded with 1 instance of 
    // the module and then the 1 instance was deleted then modules.CurrentAvailable will be 1. (Because we've deleted
    // 1 instance of the module). If we now add addModules as true we'll add 1 instance of modules to the tracker
    // so that the module count once again becomes 3.
    public void ChangeCurrentAvailable(ShipModuleCollection modules, bool addModulesToPool)
    {
        if (UnlimitedModules == false)
        {
            foreach (ShipModuleCollection.Node module in modules)
            {
                if (addModulesToPool)
                {
                    // Each node counts as one module. An ID that was never added throws
                    // KeyNotFoundException.
                    availableModules[GetID(module.Module)].CurrentAvailable += 1;
                }
                else
                {
                    availableModules[GetID(module.Module)].CurrentAvailable -= 1;
                }
            }

            // Pending expected changes are overwritten so that they match the new current counts.
            DiscardChanges();
        }
    }



    // Checks if it's possible to build the current designed ship with the current amount of usable modules.
    public bool CanAffordExpected()
    {
        if (UnlimitedModules)
        {
            return true;
        }

        foreach (Module container in availableModules.Values)
        {
            // Only ExpectedAvailable is checked, so a design is affordable when no module is
            // overdrawn.
            if (container.ExpectedAvailable < 0)
            {
                return false;
            }
        }

        return true;
    }

    // Checks if it's possible to build the passed ship using the modules specified in its design.
    public bool CanAfford(ShipBlueprint shipBlueprint)
    {
        if (UnlimitedModules)
        {
            return true;
        }

        Dictionary<string, int> usedModules = new Dictionary<string, int>();
        CountModuleUsage(shipBlueprint, usedModules);

        return CanAffordCheck(usedModules);
    }

    // Checks if it's possible to build the passed ShipModuleCollection using the modules specified in its design.
    // ShipModuleCollection is a lower level version of ShipBlueprint
    public bool CanAfford(ShipModuleCollection collection)
    {
        if (UnlimitedModules)
        {
            return true;
        }

        Dictionary<string, int> usedModules = new Dictionary<string, int>();

        foreach (ShipModuleCollection.Node node in collection)
        {
            string moduleID = GetID(node.Module);

            // Unlike CountModuleUsage, every node is counted here, including any root node.
            if (usedModules.ContainsKey(moduleID))
            {
                usedModules[moduleID] += 1;
            }
            else
            {
                usedModules.Add(moduleID, 1);
            }
        }

        return CanAffordCheck(usedModules);
    }

    // Common code from CanAfford(ShipBlueprint shipBlueprint) and CanAfford(ShipModuleCollection collection)
    private bool CanAffordCheck(Dictionary<string, int> usedModules)
    {
        foreach (KeyValuePair<string, int> pair in usedModules)
        {
            // A module the tracker does not know makes the ship unaffordable rather than throwing.
            if (availableModules.ContainsKey(pair.Key) == false)
            {
                return false;
            }
            // Usage is compared with TotalAvailable, not CurrentAvailable. Example: total 3, usage
            // 3 passes even if current is 0.
            if (pair.Value > availableModules[pair.Key].TotalAvailable)
            {
                return false;
            }
        }
        return true;
    }

    private static void CountModuleUsage(ShipBlueprint shipBlueprint, Dictionary<string, int> usedModules)
    {
        foreach (ShipBlueprint.ModuleBlueprint blueprint in shipBlueprint)
        {
            if (blueprint.IsRoot)
            {
                continue;
            }

            // This must match the format from GetID, or the lookups in Reset and CanAffordCheck
            // will miss.
            string moduleID = blueprint.Blueprint.Theme + ":" + blueprint.Blueprint.Name;

            if (usedModules.ContainsKey(moduleID))
            {
                usedModules[moduleID] += 1;
            }
            else
            {
                usedModules.Add(moduleID, 1);
            }
        }
    }



    // Applies the changes made to the ships after the confirmation to change the current fleet of ships that is 
    // designed.
    public void ApplyChanges()
    {
        if (UnlimitedModules == false)
        {
            foreach (Module container in availableModules.Values)
            {
                // Apply sets each module's CurrentAvailable to its ExpectedAvailable.
                container.Apply();
            }
        }
    }

    // Discards the changes made to the ships after the user chooses not to change the current fleet of ships that 
    // is designed.
    public void DiscardChanges()
    {
        if (UnlimitedModules == false)
        {
            foreach (Module container in availableModules.Values)
            {
                // Discard sets each module's ExpectedAvailable back to its CurrentAvailable.
                container.Discard();
            }
        }
    }



    // Show the modules and make sure that the module rotation is correct for its current placement.
    private void HideModules()
    {
        // Exactly one of the two lists is shown at a time.
        bool standard;
        bool unlimited;

        if (UnlimitedModules)
        {
            standard = false;
            unlimited = true;
        }
        else
        {
            standard = true;
            unlimited = false;
        }

        foreach (Module module in availableModules.Values)
        {
            module.ShipModule.gameObject.SetActiveRecursively(standard);

            if (standard)
            {
                // Assigning the property to itself makes its setter run again on the module, now
                // that it is active.
                module.ShipModule.Rotation = module.ShipModule.Rotation;
            }
        }

        foreach (Module module in unlimitedModulesList.Values)
        {
            module.ShipModule.gameObject.SetActiveRecursively(unlimited);

            if (unlimited)
            {
                module.ShipModule.Rotation = module.ShipModule.Rotation;
            }
        }
    }



    /*
     * Embedded classes
     * */

    // This class represents a List entry of all the ships modules and its amount of available modules.
    public class Module
    {
        private int totalAvailable;
        private int currentAvailable;
        private ShipModuleSB shipModule;
        /// <summary>
        /// A public field that is not clamped. It holds the pending count until Apply or Discard.
        /// </summary>
        public int ExpectedAvailable;

        public Module(int totalAvailable, ShipModuleSB module)
        {
            this.totalAvailable = totalAvailable;
            // Must run after totalAvailable is set, because it reads it through TotalAvailable.
            CurrentAvailable = TotalAvailable;
            ExpectedAvailable = TotalAvailable;
            shipModule = module;
        }

        // The total number of the module that is available to the player
        // If the TotalAvailable is 3 then the player will get 3 of the 
        // module when starting the shipbuilder.
        public int TotalAvailable
        {
            get
            {
                return totalAvailable;
            }
        }

        // The number of modules currently available.
        // Example: If player starts the shipbuilder with 1 instance of a ship that has all modules in 
        // the tracker with a module having 2 available we'll get CurrentAvailable to become 1.
        // The player can now add 1 instance of the module, at which point CurrentAvailable will be 0.
        public int CurrentAvailable
        {
            get
            {
                return currentAvailable;
            }

            set
            {
                currentAvailable = value;
            }
        }

        // The module itself.
        public ShipModuleSB ShipModule
        {
            get
            {
                return shipModule;
            }
        }



        // Reset the number of available ship modules
        public void Reset()
        {
            CurrentAvailable = TotalAvailable;
            ExpectedAvailable = TotalAvailable;
        }

        // Applies the changes made to the ships after the confirmation to change the
        // current fleet of ships that is designed.
        public void Apply()
        {
            // This commits the pending count. Reset still returns both to TotalAvailable.
            CurrentAvailable = ExpectedAvailable;
        }

        // Discards the changes made to the ships after the user chooses not to change the
        // current fleet of ships that is designed.
        public void Discard()
        {
            ExpectedAvailable = CurrentAvailable;
        }
    }
}
