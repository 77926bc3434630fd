using System.Collections.Generic;

/// <summary>
/// Linear undo history of whole ship snapshots. activeIndex points at the current snapshot and is
/// -1 only while the history is empty.
/// </summary>
public class ShipBuilderHistory
{
	private List<ShipBlueprint> history;
	private int activeIndex;
	
	public ShipBuilderHistory(ShipBlueprint startShip)
		: this()
	{
		Do(startShip);
	}
	
	public ShipBuilderHistory ()
	{
		history = new List<ShipBlueprint>();
		activeIndex = -1;
	}
	
	public ShipBlueprint CurrentBlueprint
	{
		// Throws while the history is empty, because the index is then -1.
		get { return history[activeIndex]; }
	}
	
	public int UndoCount
	{
		// Undo can go back as far as entry 0, so with 3 entries and the index at 2, two undos
		// remain.
		get { return activeIndex; }
	}
	
	public int RedoCount
	{
		get { return history.Count - activeIndex - 1; }
	}
	
	public int ActiveIndex
	{
		get { return activeIndex; }
	}
	
	/// <summary>
	/// Performs an action with parameter blueprint and adds it to the history.
	/// If there is something to redo those steps are removed.
	/// </summary>
	public void Do(ShipBlueprint ship)
	{
		if(RedoCount > 0)
		{
			// A new action drops every redo step after the current one.
			history.RemoveRange(activeIndex + 1, RedoCount);
		}
		history.Add(ship);
		activeIndex = history.Count - 1;
	}
	
	public void Undo()
	{
		if(activeIndex > 0)
		{
			activeIndex--;
		}
	}
	
	public void Redo()
	{
		if(RedoCount > 0)
		{
			activeIndex++;
		}
	}
	
	public void UndoAll()
	{
		// The index stays at -1 while the history is empty.
		if(history.Count > 0)
		{
			activeIndex = 0;
		}
	}
	
	public void RedoAll()
	{
		activeIndex += RedoCount;
	}
	
	public void Clear()
	{
		history.Clear();
		activeIndex = -1;
	}
}
