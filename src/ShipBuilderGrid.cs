/*
 * Holds a 21 by 21 array of GridCell objects for the ship builder and converts between grid cells,
 * local and world positions, screen pixels and GUI units, with cell (10,10) centred on the grid's
 * transform. On Awake it builds snap points at cell corners and edge midpoints, plus connection
 * slots on cell edges, and hands each cell eight of each, so neighbouring cells reference the same
 * objects. Modules enter through the snap, attach and restore methods, which check the position
 * and then delegate to the cell. AddCabin clears the grid and fills the cabin's cells, while Clear
 * destroys the cabin and every module. ShipBuilderGridGraph reads the cells array directly.
 */
using UnityEngine;
using System;

public class ShipBuilderGrid : MonoBehaviour
{
	/// <summary>
	/// Cell counts and cell sizes in local units; the grid spans 42 by 42 units centred on the
	/// transform, so its lower-left corner sits 21 units left of and below the transform position.
	/// </summary>
	public const int Width = 21;
	public const int Height = 21;
	public const float CellWidth = 2;
	public const float CellHeight = 2;
	
	/// <summary>
	/// Cell that the cabin's origin lands on; with 21 cells per side, (10,10) is the centre cell,
	/// whose local position from GetLocalPositionFromGrid is (0,0).
	/// </summary>
	public readonly Point CabinPosition = new Point(10, 10);
	/// <summary>
	/// Template cloned for visible connector markers; Initialize deactivates it after any clones
	/// are made, so it must be assigned even when UseVisibleConnectors is false.
	/// </summary>
	public GameObject ConnectorCube;
	/// <summary>
	/// Read in Awake to decide whether marker objects are created at all, and in Update to show or
	/// hide them; turning it on after Awake shows nothing because no markers exist.
	/// </summary>
	public bool UseVisibleConnectors;

	/// <summary>
	/// Indexed [x, y] with x in 0..Width-1 and y in 0..Height-1; every public method here checks
	/// IsValidPosition before indexing, except UnsafeSnapModule.
	/// </summary>
	internal GridCell[,] cells;
	internal ShipCabin cabin;
	/// <summary>
	/// Created in Initialize as a child at local (0,0,0); AddCabin reparents the cabin under it.
	/// </summary>
	internal GameObject shipPartsFolder;
	private GameObject connectorsParent;
	
	public bool CanSnap(Point gridPosition, ShipModuleSB module)
	{
		if (!IsValidPosition(gridPosition))
		{
			return false;
		}
		
		return cells[gridPosition.x, gridPosition.y].CanSnapModule(module);
	}

	public bool CanAttach(Point gridPosition, ShipModuleSB module)
	{
		if (!IsValidPosition(gridPosition))
		{
			return false;
		}
		
		return cells[gridPosition.x, gridPosition.y].CanAttachModule(module);
	}

	/// <summary>
	/// Places the module only if the cell's SnapModule, called with false, reports success; when
	/// setPositionsAndStatus is set, both position arguments get the cell centre and the module is
	/// marked Snapped.
	/// </summary>
	public bool SnapModule(Point gridPosition, ShipModuleSB module, bool setPositionsAndStatus)
	{
		if (!IsValidPosition(gridPosition))
		{
			return false;
		}
		
		var cell = cells[gridPosition.x, gridPosition.y];
		if (!cell.SnapModule(module, false))
		{
			return false;
		}
		
		if (setPositionsAndStatus)
		{
			var position = GetLocalPositionFromGrid(gridPosition);
			module.SetPosition(position, position);
			module.RenderStatus = ShipModuleSB.Status.Snapped;
		}

		return true;
	}

	/// <summary>
	/// Unlike SnapModule, the cell's CanAttachModule is the gate, and the cell's SnapModule is then
	/// called with true and its result ignored; position and status are set as in SnapModule.
	/// </summary>
	public bool AttachModule(Point gridPosition, ShipModuleSB module, bool setPositionsAndStatus)
	{
		if (!IsValidPosition(gridPosition))
		{
			return false;
		}
		
		var cell = cells[gridPosition.x, gridPosition.y];
		if (!cell.CanAttachModule(module))
		{
			return false;
		}
		
		cell.SnapModule(module, true);
		
		if (setPositionsAndStatus)
		{
			var position = GetLocalPositionFromGrid(gridPosition);
			module.SetPosition(position, position);
			module.RenderStatus = ShipModuleSB.Status.Snapped;
		}

		return true;
	}

	/// <summary>
	/// Skips the bounds check and the cell's can-snap test, so the caller must pass a valid
	/// position; an out-of-range one throws IndexOutOfRangeException from the array.
	/// </summary>
	public void UnsafeSnapModule(Point gridPosition, ShipModuleSB module, bool setPositionsAndStatus)
	{
		cells[gridPosition.x, gridPosition.y].SnapModule(module, true);
		
		if (setPositionsAndStatus)
		{
			var position = GetLocalPositionFromGrid(gridPosition);
			module.SetPosition(position, position);
			module.RenderStatus = ShipModuleSB.Status.Snapped;
		}
	}

	/// <summary>
	/// Puts a module back into its cell without touching its position or status; an invalid
	/// position throws instead of returning false.
	/// </summary>
	public void RestoreModule(Point gridPosition, ShipModuleSB module)
	{
		if (!IsValidPosition(gridPosition))
		{
			throw new Exception("A module that are being restored should always have a valid position");
		}
		
		cells[gridPosition.x, gridPosition.y].SnapModule(module, true);
	}
	
	/// <summary>
	/// Clear runs first, so any earlier cabin and all modules are destroyed and the grid holds one
	/// cabin. Each part goes into the cell at CabinPosition plus its offset; an offset of (-11,0)
	/// gives x = -1 and throws. The cabin object then moves under shipPartsFolder at the centre
	/// cell's local position.
	/// </summary>
	public void AddCabin(ShipCabin cabin)
	{
		Clear();
		
		foreach (var cabinPart in cabin.CabinParts)
		{
			var position = CabinPosition + cabinPart.Offset;
			if (!IsValidPosition(position))
			{
				throw new Exception("Invalid cabin size");
			}
			
			cells[position.x, position.y].SnapModule(cabinPart.Module, true);
		}
		
		var localPosition = GetLocalPositionFromGrid(CabinPosition);
		cabin.transform.parent = shipPartsFolder.transform;
		cabin.transform.localPosition = localPosition;
		
		// The parameter shadows the field, so the qualifier is needed to store it.
		this.cabin = cabin;
	}

	public ShipModuleSB RemoveModule(Point gridPosition, bool deleteGameObject)
	{
		return RemoveModule(gridPosition, deleteGameObject, false);
	}

	/// <summary>
	/// Finds the cell through the module itself rather than a position; returns false when the
	/// module is in no cell or is a cabin part. The GameObject is destroyed before the cell is
	/// emptied.
	/// </summary>
	public bool RemoveModule(ShipModuleSB module, bool deleteGameObject)
	{
		if (module.AttachedCell == null || module.IsCabin)
		{
			return false;
		}
		
		if (deleteGameObject)
		{
			module.DestroySelf();		
		}
		
		module.AttachedCell.RemoveModule();
		return true;
	}

	/// <summary>
	/// Shared by both public removal paths and Clear, and only Clear passes removeCabinParts as
	/// true. Returns the removed module, or null when the position is invalid, the cell is empty or
	/// the module is a protected cabin part.
	/// </summary>
	private ShipModuleSB RemoveModule(Point gridPosition, bool deleteGameObject, bool removeCabinParts)
	{
		if (!IsValidPosition(gridPosition))
		{
			return null;
		}
		
		var cell = cells[gridPosition.x, gridPosition.y];
		var module = cell.Module;
		
		if (module == null)
		{
			return null;
		}
		
		if (module.IsCabin && !removeCabinParts)
		{
			return null;
		}
		
		if (deleteGameObject)
		{
			module.DestroySelf();
		}
		
		cell.RemoveModule();
		return module;
	}
	
	/// <summary>
	/// Destroys the cabin object, then sweeps all 441 cells, removing and destroying every module,
	/// cabin parts included.
	/// </summary>
	public void Clear()
	{
		if (cabin != null)
		{
			Destroy(cabin.gameObject);
			cabin = null;
		}
		
		for (int x = 0; x < Width; x++)
		{
			for (int y = 0; y < Height; y++)
			{
				var position = new Point(x, y);
				RemoveModule(position, true, true);
			}
		}
	}
	
	public static bool IsValidPosition(Point gridPosition)
	{
		if (gridPosition.x < 0 || gridPosition.x >= Width ||
			gridPosition.y < 0 || gridPosition.y >= Height)
		{
			return false;
		}
		
		return true;
	}

	/// <summary>
	/// Converts a screen pixel to a cell by way of world space, measuring from LowerLeftCorner.
	/// That corner uses only the transform position, so the grid's rotation and scale are not taken
	/// into account. Results outside 0..20 are returned unchanged for callers to test with
	/// IsValidPosition.
	/// </summary>
	public Point GetGridPosition(Point screenPosition)
	{
		var camera = Camera.main;
		var worldPosition = camera.ScreenToWorldPoint(new Vector3(screenPosition.x, screenPosition.y));
		var localPosition = worldPosition - LowerLeftCorner();

		int x = (int)(localPosition.x / CellWidth);
		int y = (int)(localPosition.y / CellHeight);
		// Casting to int truncates toward zero, so small negative offsets would land in cell 0;
		// the decrement moves them out. For example, local x = -0.5 gives (int)(-0.25) = 0, then
		// -1.
		if (localPosition.x < 0)
		{
			x--;
		}
		if (localPosition.y < 0)
		{
			y--;
		}

		return new Point(x, y);
	}
	
	/// <summary>
	/// Gives a cell's centre relative to the grid transform: the lower-left corner (-21,-21), plus
	/// the cell's offset, plus half a cell. For (10,10), -21 + 20 + 1 = 0 on each axis; for (0,0)
	/// the result is (-20,-20).
	/// </summary>
	public static Vector3 GetLocalPositionFromGrid(Point gridPosition)
	{
		var lowerLeft = new Vector3(-CellWidth * Width / 2, -CellHeight * Height / 2);
		var worldOffset = GetWorldOffset(gridPosition);
		var localPosition = lowerLeft + worldOffset;
		return localPosition + new Vector3(CellWidth/2, CellHeight/2);
	}

	public Vector3 GetLocalPositionFromScreen(Point screenPosition)
	{
		var camera = Camera.main;
		var worldPosition = camera.ScreenToWorldPoint(new Vector3(screenPosition.x, screenPosition.y));
		// Forcing the grid's z makes the returned local offset lie in the grid plane with z = 0.
		worldPosition.z = transform.position.z;
		return worldPosition - transform.position;
	}
	
	public Vector3 GetWorldPosition(Point gridPosition)
	{
		return transform.position + GetLocalPositionFromGrid(gridPosition);
	}
	
	public Vector3 GetScreenFromGrid(Point gridPosition)
	{
		var worldPosition = GetWorldPosition(gridPosition);
		var screenPosition = Camera.main.WorldToScreenPoint(worldPosition);
		
		return screenPosition;
	}

	/// <summary>
	/// Screen pixels grow upward in y while GUI coordinates grow downward, so y is flipped before
	/// both axes are scaled to GarlavexWidgetManager's size. For example, on an 800x600 screen,
	/// pixel (400,150) becomes 0.5 of that width and 0.75 of that height.
	/// </summary>
	public Vector3 GetGuiPositionFromGrid(Point gridPosition)
	{
		var guiPosition = GetScreenFromGrid(gridPosition);
		guiPosition.x = guiPosition.x / Screen.width * GarlavexWidgetManager.Width;
		guiPosition.y = (Screen.height - guiPosition.y) / Screen.height * GarlavexWidgetManager.Height;
		return guiPosition;
	}
	
	public Vector3 LowerLeftCorner()
	{
		var midle = transform.position;
		var halfSize = new Vector3(CellWidth * Width / 2, CellHeight * Height / 2);
		return midle - halfSize;
	}

	public static Vector3 GetWorldOffset(Point gridOffset)
	{
		var offset = new Vector3(gridOffset.x * CellWidth, gridOffset.y * CellHeight);
		return offset;
	}

	private void Awake()
	{
		Initialize();
	}

	/// <summary>
	/// Runs every frame, so changing UseVisibleConnectors at runtime toggles the markers made at
	/// Awake.
	/// </summary>
	private void Update()
	{
		if (UseVisibleConnectors && connectorsParent != null)
		{
			connectorsParent.SetActiveRecursively(true);
		}
		else if (connectorsParent != null)
		{
			connectorsParent.SetActiveRecursively(false);
		}
	}

	/// <summary>
	/// Slots and snap points must exist before CreateCells, which hands each cell references into
	/// those arrays; shipPartsFolder is made afterward and must exist before AddCabin.
	/// </summary>
	private void Initialize()
	{
		cells = new GridCell[Width, Height];
		
		// CreateConnectionSlots
		CellSnapPoint[,] topToBottomConnectors, leftToRightConnectors;
		CellConnectionSlot[,] topToBottomSlots, leftToRightSlots;
		CreateConnectionSlots(out topToBottomSlots, out leftToRightSlots);
		CreateConnectors(out topToBottomConnectors, out leftToRightConnectors);
		
		CreateCells(topToBottomSlots, leftToRightSlots, topToBottomConnectors, leftToRightConnectors);
		
		shipPartsFolder = new GameObject("ShipParts");
		shipPartsFolder.transform.parent = transform;
		shipPartsFolder.transform.localPosition = Vector3.zero;
		ConnectorCube.SetActiveRecursively(false);
	}
	
	/// <summary>
	/// Slots sit on cell edges, two per edge. Top-to-bottom slots are 42 columns by 22 rows on
	/// horizontal edges, and left-to-right slots are 22 by 42 on vertical edges. Each slot gets a
	/// rotated ConnectorCube clone only when markers are on, otherwise a null object.
	/// </summary>
	private void CreateConnectionSlots(out CellConnectionSlot[,] topToBottomSlots, out CellConnectionSlot[,] leftToRightSlots)
	{
		if (UseVisibleConnectors)
		{
			connectorsParent = new GameObject("_Helpers");
			connectorsParent.transform.parent = transform;
			connectorsParent.transform.localPosition = Vector3.zero;
		}
		topToBottomSlots = new CellConnectionSlot[Width * 2, Height + 1];
		leftToRightSlots = new CellConnectionSlot[Width + 1, Height * 2];
		
		int width = topToBottomSlots.GetLength(0);
		int height = topToBottomSlots.GetLength(1);
		
		Vector3 position;
		var lowerLeft = LowerLeftCorner();
		position.z = transform.position.z;

		for (int i = 0; i < width; i++)
		{
			// Steps of 0.5 and 1 place the two slots at a quarter and three quarters of each
			// 2-unit edge; for example, i = 3 sits 3.5 units right of the lower-left corner, in
			// the second cell.
			position.x = lowerLeft.x + 0.5f + 1f * i;
			
			for (int j = 0; j < height; j++)
			{
				// Rows land on horizontal cell edges, so row j is the bottom edge of cell row j
				// and the top edge of row j-1.
				position.y = lowerLeft.y + CellHeight * j;
				
				GameObject connectorObject = null;
				if (UseVisibleConnectors)
				{
					connectorObject = (GameObject)Instantiate(ConnectorCube, position, Quaternion.Euler(0, 0, 90));
					connectorObject.transform.parent = connectorsParent.transform;
				}
				
				topToBottomSlots[i, j] = new CellConnectionSlot(connectorObject);
			}
		}
		
		width = leftToRightSlots.GetLength(0);
		height = leftToRightSlots.GetLength(1);
		for (int i = 0; i < width; i++)
		{
			position.x = lowerLeft.x + CellWidth * i;

			for (int j = 0; j < height; j++)
			{
				position.y = lowerLeft.y + 0.5f + 1f * j;
				
				GameObject connectorObject = null;
				if (UseVisibleConnectors)
				{
					connectorObject = (GameObject)Instantiate(ConnectorCube, position, Quaternion.identity);
					connectorObject.transform.parent = connectorsParent.transform;
				}
				
				leftToRightSlots[i, j] = new CellConnectionSlot(connectorObject);
			}
		}
	}
	
	/// <summary>
	/// Snap points sit at every corner and edge midpoint. Top-to-bottom points are 43 by 22, where
	/// even x indexes are corners and odd x indexes are midpoints of horizontal edges.
	/// Left-to-right points are 22 by 43, with the same split on y. The alternate flag marks the
	/// even, corner positions.
	/// </summary>
	private void CreateConnectors(out CellSnapPoint[,] topToBottomConnectors, out CellSnapPoint[,] leftToRightConnectors)
	{
		topToBottomConnectors = new CellSnapPoint[Width * 2 + 1, Height + 1];
		leftToRightConnectors = new CellSnapPoint[Width + 1, Height * 2 + 1];
		
		int width = topToBottomConnectors.GetLength(0);
		int height = topToBottomConnectors.GetLength(1);
		for (int x = 0; x < width; x++)
		{
			var alternate = (x & 1) == 0;
			for (int y = 0; y < height; y++)
			{
				topToBottomConnectors[x, y] = new CellSnapPoint(alternate);
			}
		}
		
		width = leftToRightConnectors.GetLength(0);
		height = leftToRightConnectors.GetLength(1);
		for (int x = 0; x < width; x++)
		{
			for (int y = 0; y < height; y++)
			{
				var alternate = (y & 1) == 0;
				leftToRightConnectors[x, y] = new CellSnapPoint(alternate);
			}
		}
		
		ConnectDiagonalConnectors(topToBottomConnectors, leftToRightConnectors);
	}
	
	/// <summary>
	/// Every grid corner has one point in each array; linking the two lets a corner reached from
	/// either array act as one snap point.
	/// </summary>
	private void ConnectDiagonalConnectors(CellSnapPoint[,] topToBottomConnectors, CellSnapPoint[,] leftToRightConnectors)
	{
		int width = topToBottomConnectors.GetLength(0);
		int height = topToBottomConnectors.GetLength(1);
		for (int x = 0; x < width; x++)
		{
			// True means x is even, and odd columns break out at once. Each even
			// top-to-bottom point is linked to the left-to-right point at the same grid corner,
			// e.g. (4,3) to (2,6).
			bool isEven = (x & 1) == 0;
			for (int y = 0; y < height; y++)
			{
				if (!isEven)
				{
					break;
				}
				
				var center = topToBottomConnectors[x, y];
				var outside = leftToRightConnectors[x / 2, y * 2];
				CellSnapPoint.Connect(center, outside);
			}
		}
	}
	
	/// <summary>
	/// Builds all 441 cells, each given eight snap points and eight slots drawn from the shared
	/// arrays.
	/// </summary>
	private void CreateCells(CellConnectionSlot[,] topToBottomSlots, CellConnectionSlot[,] leftToRightSlots,
		CellSnapPoint[,] topToBottomConnectors, CellSnapPoint[,] leftToRightConnectors)
	{
		for (int x = 0; x < Width; x++)
		{
			for (int y = 0; y < Height; y++)
			{
				var position = new Point(x, y);
				var connectors = GetConnectors(position, topToBottomConnectors, leftToRightConnectors);
				var slots = GetConnectionSlots(position, topToBottomSlots, leftToRightSlots);

				cells[x, y] = new GridCell(connectors, slots, position);
			}
		}
	}
	
	/// <summary>
	/// Collects the cell's eight snap points counter-clockwise from the right edge midpoint: right,
	/// top-right, top, top-left, left, bottom-left, bottom, bottom-right. Because the arrays are
	/// shared, entry 0 of cell (x,y) is the same object as entry 4 of cell (x+1,y). Its top-right
	/// entry 1 is entry 5 of cell (x+1,y+1) and is linked to entry 3 of cell (x+1,y).
	/// </summary>
	private CellSnapPoint[] GetConnectors(Point gridPosition,
		CellSnapPoint[,] topToBottomConnectors, CellSnapPoint[,] leftToRightConnectors)
	{
		if (!IsValidPosition(gridPosition))
		{
			throw new Exception("Invalid position");
		}
		
		var x = gridPosition.x;
		var y = gridPosition.y;

		var connectors = new CellSnapPoint[8];
		connectors[0] = leftToRightConnectors[x + 1, y * 2 + 1];
		connectors[1] = topToBottomConnectors[x * 2 + 2, y + 1];
		connectors[2] = topToBottomConnectors[x * 2 + 1, y + 1];
		connectors[3] = leftToRightConnectors[x + 0, y * 2 + 2];
		connectors[4] = leftToRightConnectors[x + 0, y * 2 + 1];
		connectors[5] = topToBottomConnectors[x * 2 + 0, y + 0];
		connectors[6] = topToBottomConnectors[x * 2 + 1, y + 0];
		connectors[7] = leftToRightConnectors[x + 1, y * 2 + 0];
		return connectors;
	}
	
	/// <summary>
	/// Follows the same ordering idea, but each edge has two slots, so entries pair up: 0 and 7 on
	/// the right edge, 1 and 2 on the top, 3 and 4 on the left, 5 and 6 on the bottom. Entry 0 of
	/// cell (x,y) is entry 3 of cell (x+1,y), and its entries 1 and 2 are entries 6 and 5 of cell
	/// (x,y+1).
	/// </summary>
	private CellConnectionSlot[] GetConnectionSlots(Point gridPosition,
		CellConnectionSlot[,] topToBottomSlots, CellConnectionSlot[,] leftToRightSlots)
	{
		if (!IsValidPosition(gridPosition))
		{
			throw new Exception("Invalid position");
		}
		
		var x = gridPosition.x;
		var y = gridPosition.y;

		var slots = new CellConnectionSlot[8];
		slots[0] = leftToRightSlots[x + 1, y * 2 + 1];
		slots[1] = topToBottomSlots[x * 2 + 1, y + 1];
		slots[2] = topToBottomSlots[x * 2 + 0, y + 1];
		slots[3] = leftToRightSlots[x + 0, y * 2 + 1];
		slots[4] = leftToRightSlots[x + 0, y * 2 + 0];
		slots[5] = topToBottomSlots[x * 2 + 0, y + 0];
		slots[6] = topToBottomSlots[x * 2 + 1, y + 0];
		slots[7] = leftToRightSlots[x + 1, y * 2 + 0];
		return slots;
	}
}
