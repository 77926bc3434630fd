using UnityEngine;

/// <summary>
/// Draws an animated box behind a wrapped widget and forwards updates to both.
/// </summary>
public class GarlavexAnimated : BaseWidget {
    public BaseWidget widget;
    public GUIAnimation animation;

    ContentAnimator animator;
    GarlavexBox      box;

    public GarlavexAnimated(BaseWidget widget) : this(widget, null) { }
    public GarlavexAnimated(BaseWidget widget, GUIAnimation anim) : this(widget, anim, 8) { }

    public float padding = 8;

    public GarlavexAnimated(BaseWidget widget, GUIAnimation anim, float padding) {
        this.padding = padding;

        // Box contains the animation and is displayed around the widget
        box            = new GarlavexBox();
        // A fresh style so setting the animation frame does not change a shared skin style.
        box.style      = new GUIStyle(); // Create a new style
        box.content    = new GUIContent();
        animation      = anim;
        animator       = new ContentAnimator(box.style, animation);

        // Apply widget/content to window
        this.widget    = widget;
    }
    
    public override void UpdateGUI() {
        // Position the box around the widget 
        allowEvents    = false; // We don't want to take the events
        position       = widget.position;
        // The box extends padding past the widget on every side.
        box.position   = new Rect(position.x - padding, position.y - padding, position.width + padding * 2, position.height + padding * 2);
        allowEvents    = true;

        // Update the animation
        animator.animation = animation;

        // Draw the animated box, then the widget on top
        box.UpdateGUI();
        // Drawn after the box so the widget appears on top.
        widget.UpdateGUI();
    }

    public override void Update() {
        // Update content (animation)
        animator.Update();

        // Update children
        box.Update();
        widget.Update();
    }
}
