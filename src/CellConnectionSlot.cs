using UnityEngine;

/// <summary>
/// Half of a cell edge, shared by the two cells beside it. Holds the module that fills it (a cabin
/// part's ExtraConnectionsSlots) and the optional visible connector cube.
/// </summary>
public class CellConnectionSlot
{
	public readonly GameObject Connector;
	public ShipModuleSB Module;

	public CellConnectionSlot(GameObject connectorObject)
	{
		Connector = connectorObject;
	}
}
