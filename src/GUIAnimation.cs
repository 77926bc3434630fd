/*
 * Plays a looping texture animation by advancing a fractional frame counter with frame time and
 * truncating it to pick the current texture.
 */
using System;
using UnityEngine;

[Serializable]
public class GUIAnimation
{
        public Texture2D[] Frames;
        private float currentFrame = 0f;

        public float FPS = 10f;
        public bool Playing = true;

        public Texture2D CurrentFrame
        {
            get
            {
                // Truncates the fractional counter, so Frames must be set and non-empty before
                // this is read.
                return Frames[(int)currentFrame];
            }
        }

        public int Width
        {
            get
            {
                if (Frames == null || Frames.Length == 0)
                {
                    throw new InvalidOperationException("No frames was assigned to the animation");
                }
                // The size comes from the first frame only, so all frames are taken to share one
                // size.
                return Frames[0].width;
            }
        }

        public int Height
        {
            get
            {
                if (Frames == null || Frames.Length == 0)
                {
                    throw new InvalidOperationException("No frames was assigned to the animation");
                }
                return Frames[0].height;
            }
        }

        public GUIAnimation Clone()
        {
            GUIAnimation result = new GUIAnimation();
            result.currentFrame = currentFrame;
            result.FPS = FPS;
            // The array reference is shared, so the clone keeps its own playback position but uses
            // the same frame textures.
            result.Frames = Frames;
            result.Playing = Playing;
            return result;
        }

        public void Update()
        {
            if (Playing)
            {
                // At 10 FPS and 0.016 s per frame the counter grows by 0.16; with 4 frames, 3.9
                // becomes 4.06 and wraps to 0.06.
                currentFrame += FPS * Time.deltaTime;
                if (currentFrame >= Frames.Length)
                {
                    currentFrame -= Frames.Length;
                }
            }
        }
}
