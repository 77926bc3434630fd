/*
 * Asset holding ten entries, each a texture with its texture size and its size on screen.
 */
using UnityEngine;
using System;

public class DigitGui : ScriptableObject {
    [Serializable]
    public class DigitData {
        public Texture2D Texture;
        public float TextureWidth;
        public float TextureHeight;
        public float GuiWidth;
        public float GuiHeight;
    }

    public DigitData[] Data = new DigitData[10];
}
