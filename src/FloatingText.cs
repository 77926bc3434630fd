/*
 * Floats text along velocity while fading it out over timeToLive seconds, then destroys it if
 * autoDestruct is set.
 */
using UnityEngine;

[AddComponentMenu("GUI/Floating Text")]
[RequireComponent(typeof(TextMesh))]
public class FloatingText : MonoBehaviour {
    public Color color = Color.white;
    public Vector3 velocity = Vector3.up;
    public float timeToLive = 1.0f;
    public bool autoDestruct = true;

    float timer;
    Color transparent;
    TextMesh textMesh;

    void Start () {
        textMesh = GetComponent(typeof(TextMesh)) as TextMesh;
        transparent = color;
        transparent.a = 0F;
    }

    void Update () {
        timer += Time.deltaTime;

        if (autoDestruct && timer > timeToLive) {
            Destroy(gameObject);
            return;
        }

        float progress = timer / timeToLive;
        Color c = Color.Lerp(color, transparent, progress);
        // Tripling alpha keeps text with alpha 1 fully opaque for the first two thirds. At
        // progress 2/3 the alpha is 1/3 × 3 = 1, and the visible fade happens only in the last
        // third.
        c.a = c.a * 3.0f;
        textMesh.renderer.material.color = c;

        transform.position += velocity * Time.deltaTime;
    }
}
