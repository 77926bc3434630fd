/*
 * Widens the object's local X scale by 0.1 every frame, without limit.
 */
using UnityEngine;
public class ScaleMesh : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {
        Vector3 scale = transform.localScale;
        scale.x += .1f;
        transform.localScale = scale;
    }
}
