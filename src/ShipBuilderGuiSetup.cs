using UnityEngine;

/// <summary>
/// Settings asset of the ship builder's GUI (ShipBuilder.GuiSetup); nothing reads it.
/// </summary>
public class ShipBuilderGuiSetup : ScriptableObject
{
}
