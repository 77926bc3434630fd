/// <summary>
/// Small enumerations shared by the game: GUI update order, key binding kinds, ship parts, tooltip
/// kinds, 45-degree rotation steps, aspect ratios and eight-way slot and snap directions.
/// </summary>
public enum GUIUpdateOrder
{
    Cursor = int.MinValue,
    TooltipRender = int.MinValue + 1,
    WidgetManager = 10
}

public enum KeyBindingType
{
    Code = 0,
    Axis = 1
}

public enum ShipPart
{
    Cabin,
    Module,
    Tool
}

public enum TooltipType
{
    Toolbar,
    GridModule,
    GUIModule,
}

public enum Rotation45
{
    /// <summary>
    /// Value times 45 gives the angle in degrees, e.g. _135 is 3.
    /// </summary>
    _0 = 0,        //  __
    _45 = 1,       //  |/
    _90 = 2,       //  __
    _135 = 3,      //  \|
    _180 = 4,      //  \/
    _225 = 5,      //   |\
    _270 = 6,      //  /|
    _315 = 7       //  /\
}
public enum AspectRatio
{
    A4_3 = 0,     // 800x600
    A16_10 = 1,   // 1280x800
    A16_9 = 2,    // 1440x810
    /// <summary>
    /// Equals 3, the count of ratios above it.
    /// </summary>
    AspectRatioCount
}

public enum SlotPosition
{
    RightTop = 0,
    TopRight = 1,
    TopLeft = 2,
    LeftTop = 3,
    LeftBottom = 4,
    BottomLeft = 5,
    BottomRight = 6,
    RightBottom = 7
}

public enum SnapDirection
{
    Right = 0,
    TopRight = 1,
    Top = 2,
    TopLeft = 3,
    Left = 4,
    BottomLeft = 5,
    Bottom = 6,
    BottomRight = 7
}
