/*
 * Sets this renderer's material _Color to color once at start.
 */
using UnityEngine;
public class SetColor : MonoBehaviour
{
    public Color color;
    public Material material;

    void Start()
    {
        renderer.material.SetColor("_Color", color);
    }

    void Update()
    {

    }
}
