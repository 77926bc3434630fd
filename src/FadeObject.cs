/*
 * Fades or shrinks an object away after a delay, then destroys it. Update first counts up to
 * FadeDelay, then advances LerpPosition by FadeSpeed per second; for example, a 5 s delay and a
 * speed of 0.25 give a 4 s fade, about 9 s in all. Without Shrink, every child renderer blends
 * from FadeFromMaterial toward FadeToMaterial. With Shrink, Start detaches the children into a
 * list, and the first frame after the delay records their scales and removes their colliders. Each
 * frame then scales them toward zero. When LerpPosition reaches 1, KillObject destroys the
 * children and this object.
 */
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("Animators/Fade Object")]
public class FadeObject : MonoBehaviour {
    public float FadeDelay = 5.0f;
    public float FadeSpeed = 0.25f;
    public Material FadeFromMaterial;
    public Material FadeToMaterial;
    public bool Shrink = false;
    public GameObject ParticleSpawn;
    internal Renderer[] Renderers;
    internal float LerpPosition = 0.0f;
    internal float FadeDelayTimer = 0.0f;
    internal Dictionary<Transform, ScaleData> scales = new Dictionary<Transform, ScaleData>();
    internal List<GameObject> children = new List<GameObject>();
    internal bool physicsDisabled = false;

    void Awake() {
        Renderers = GetComponentsInChildren<Renderer>();

        if(FadeFromMaterial != null) {
            foreach(Renderer r in Renderers) {
                r.material = FadeFromMaterial;
            }
        } else if (!Shrink) {
            Debug.Log("Please assign a fade from material!");
            
        }

        if(FadeToMaterial == null && !Shrink) {
            Debug.Log("Please assign a fade to material!");
        }
    }
    void Start() {
        if(Shrink) {
            SaveAndDetachChildren();
        }
    }

    void SaveAndDetachChildren() {
        // Children are gathered before DetachChildren, because childCount is zero afterwards and
        // they could no longer be found through this transform.
        for(int i = 0;i < gameObject.transform.childCount;i++) {
            children.Add(gameObject.transform.GetChild(i).gameObject);
        }
        gameObject.transform.DetachChildren();
    }

    /// <summary>
    /// Holds one detached child's pose at the start of the shrink.
    /// </summary>
    internal class ScaleData {
        public Vector3 Position;
        public Vector3 Scale;
        public Quaternion Rotation;
    }

    void SaveScales() {
        foreach(GameObject child in children) {
            ScaleData scale = new ScaleData();
            scale.Position = child.transform.rigidbody.position;
            scale.Rotation = child.transform.rigidbody.rotation;
            scale.Scale = child.transform.localScale;
            // Entries are keyed by transform, and ScaleObject looks them up by the same key, so
            // this must run before the first ScaleObject call.
            scales[child.transform] = scale;
        }
    }

    void DisablePhysics() {
        foreach(GameObject child in children) {
            Destroy(child.collider);
        }
    }

    void ScaleObject() {
        foreach(GameObject child in children) {
            ScaleData scale = scales[child.transform];
            // The lerp starts from the saved scale, not the current one, so the shrink is linear:
            // at LerpPosition 0.5 a saved scale of 2 becomes 1.
            Vector3 NewScale = Vector3.Lerp(scale.Scale,Vector3.zero, LerpPosition);
            child.transform.localScale = NewScale;
        }
    }

    void KillObject() {
        if(Shrink) {
            if(ParticleSpawn != null) {
                foreach(GameObject child in children) {
                    // Inactive children get no particle effect, but the loop below still destroys
                    // them.
                    if(child.active) {
                        Instantiate(ParticleSpawn, child.transform.position, Quaternion.identity);
                    }
                }
            }
            foreach(GameObject child in children) {
                Destroy(child);
            }
            children.Clear();
        }
        Destroy(gameObject);
    }

    void FadeObjects() {
        if(FadeFromMaterial != null && FadeToMaterial != null) {
            foreach(Renderer r in Renderers) {
                // r.material is the renderer's own material, so each renderer fades separately.
                r.material.Lerp(FadeFromMaterial,FadeToMaterial, LerpPosition);
            }
        }
    }

    void Update() {
        // No fading happens until the delay has passed.
        if(FadeDelayTimer < FadeDelay) {
            FadeDelayTimer += Time.deltaTime;
            return;
        }

        LerpPosition += FadeSpeed * Time.deltaTime;
        if(Shrink) {
            // The flag makes the pose snapshot and collider removal run only once, on the first
            // frame after the delay.
            if(!physicsDisabled) {
                SaveScales();
                DisablePhysics();
                physicsDisabled = true;
            }
            ScaleObject();
        } else {
            FadeObjects();
        }
        if(LerpPosition >= 1.0f) {
            KillObject();
        }
    }
}
