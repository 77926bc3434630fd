/*
 * Drops a leaf with a random height offset and idle animation phase, so that leaves do not move in
 * step. It blends its renderers from material1 to material2 and destroys the leaf once the blend
 * passes 1; a FadeSpeed of 0.1 takes about 10 seconds.
 */
using UnityEngine;

public class LeavesAnimation : MonoBehaviour {
    public Material material1;
    public Material material2;
    public float FallSpeed = 10.0f;
    public float FadeSpeed = 0.1f;
    internal Renderer[] Renderers;
    internal float LerpPosition = 0.0f;
    int LerpTimer = 0;
    void Start() {
        Renderers = GetComponentsInChildren<Renderer>();

        foreach(Renderer r in Renderers) {
            r.material = material1;
        }
        // The integer overload of Random.Range excludes the maximum, so the offset is a whole
        // number from -10 to 9.
        gameObject.transform.Translate(Vector3.up * Random.Range(-10,10),Space.World);
        animation["idle"].time = Random.Range(0.0f,animation["idle"].length);
    }
    void FixedUpdate() {
        gameObject.transform.Translate(Vector3.down * Time.deltaTime * FallSpeed,Space.World);
        LerpPosition += FadeSpeed * Time.deltaTime;
        // LerpPosition still builds up on every step, but the material lerp runs only on every
        // 11th fixed step, so no progress is lost.
        if(LerpTimer < 10) {
            LerpTimer++;
            return;
        }
        LerpTimer = 0;
        foreach(Renderer r in Renderers) {
            r.material.Lerp(material1,material2, LerpPosition);
        }
        if(LerpPosition > 1.0f) {
            Destroy(gameObject);
        }
    }
}
