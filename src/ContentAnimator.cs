/*
 * Each Update advances the animation and copies its current frame into the style's normal
 * background; if either is null, nothing happens.
 */
using UnityEngine;

public class ContentAnimator {
    public GUIStyle content;
    public GUIAnimation animation;

    public ContentAnimator(GUIStyle style, GUIAnimation animation) {
        this.animation = animation;
        content        = style;
    }
    
    public void Update() {
        if (animation != null && content != null) {
            animation.Update();
            content.normal.background = animation.CurrentFrame;
        }
    }
}
