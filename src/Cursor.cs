/*
 * Draws a software mouse cursor and hides the system one, with only a single instance allowed per
 * scene. Update copies the mouse into a static position clamped to the screen. OnGUI draws the
 * texture that the static CursorType selects at that point, at the lowest GUI depth so it is drawn
 * above other GUI. Position uses bottom-up screen coordinates and GUIPosition uses top-down GUI
 * coordinates.
 */
using UnityEngine;

public class Cursor : MonoBehaviour {
    public enum Type {
        Normal,
        Clone,
        Group,
        GroupClone,
    }

    public GUIStyle CursorStyle;

    public Texture2D NormalCursor;
    public Texture2D CloneCursor;
    public Texture2D GroupCursor;
    public Texture2D GroupCloneCursor;

    public static Type CursorType;
    public static bool Visible;
    static Cursor activeInstance;
    static Vector2 realPosition;

    public static Point Position {
        get { return new Point(realPosition); }
        set {
            realPosition.x =  value.x;
            realPosition.y =  value.y;
            ClampPosition();
        }
    }
    public static Point GUIPosition {
        // Flips y between the two systems: with a screen height of 600, a mouse y of 100 gives a
        // GUI y of 500.
        get { return new Point((int) realPosition.x, Screen.height - (int) realPosition.y); }
        set {
            realPosition.x =  value.x;
            // Unlike the Position setter, this one does not clamp.
            realPosition.y = -(value.y - Screen.height);
        }
    }
    
    /// <summary>
    /// Depends on Awake having set activeInstance. Any CursorType not matched below draws the
    /// normal texture.
    /// </summary>
    public static void DrawCursor() {
        if (!Visible) { return; }

        Texture2D tex;

        if (CursorType == Type.Clone) {
            tex = activeInstance.CloneCursor;
        } else if (CursorType == Type.Group) {
            tex = activeInstance.GroupCursor;
        } else if (CursorType == Type.GroupClone) {
            tex = activeInstance.GroupCloneCursor;
        } else {
            tex = activeInstance.NormalCursor;
        }

        Rect rect = new Rect(GUIPosition.x, GUIPosition.y, tex.width, tex.height);
        GUI.Label(rect, tex, activeInstance.CursorStyle);
    }

    void Awake() {
        if (activeInstance != null) {
            throw new System.Exception("Can only have one instance of the Cursor class in each scene");
        }
        
        activeInstance  = this;
        Screen.showCursor = false;
    }

    /// <summary>
    /// Keeps the position within 0 to width - 1 and 0 to height - 1.
    /// </summary>
    private static void ClampPosition() {
        if (realPosition.x < 0) {
            realPosition.x = 0;
        } else if (realPosition.x >= Screen.width) {
            realPosition.x = Screen.width - 1;
        }
        if (realPosition.y < 0) {
            realPosition.y = 0;
        } else if (realPosition.y >= Screen.height) {
            realPosition.y = Screen.height - 1;
        }
    }

    void Update() {
        Position = new Point(Input.mousePosition);
    }

    void OnGUI() {
        GUI.depth = int.MinValue;
        DrawCursor();
    }
}
