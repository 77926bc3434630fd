using UnityEngine;

/// <summary>
/// A Header label with a grid of tool items below it; its height follows the grid's rows.
/// </summary>
public class GarlavexToolGroup : BaseWidget {
    public GarlavexLabel Header;
    public GarlavexWidgetGrid Grid;

    const float HeaderHeight = 24;

    public GarlavexToolGroup() {
        Header = new GarlavexLabel();
        Grid = new GarlavexWidgetGrid();
    }

    public override void Update() {
        Header.Update();
        Grid.Update();
    }

    public override void UpdateGUI() {
        Header.position = new Rect(0, 0, width, HeaderHeight);
        Grid.position = new Rect(0, HeaderHeight, width, 0);
        Grid.height = Grid.GetClientSize(width).height;
        height = HeaderHeight + Grid.height;

        GUI.BeginGroup(position);
        Header.UpdateGUI();
        // The grid draws its items from the origin of the current group.
        GUI.BeginGroup(Grid.position);
        Grid.UpdateGUI();
        GUI.EndGroup();
        GUI.EndGroup();
    }
}
