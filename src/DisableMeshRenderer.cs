using UnityEngine;

[AddComponentMenu("Disabler/Renderer")]
public class DisableMeshRenderer : MonoBehaviour
{
    /// <summary>
    /// Hides only this object's own renderer. Child renderers are untouched.
    /// </summary>
    void Start()
    {
        gameObject.renderer.enabled = false;
    }
	
    // Update is called once per frame
    void Update()
    {

    }
}
