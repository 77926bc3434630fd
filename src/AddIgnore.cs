/*
 * Registers this object's collider with CollisionIgnoreManager against the layers in ignoreLayer,
 * using its own layer or the override mask turned into a layer index, e.g. mask 256 gives log2 =
 * 8.
 */
using UnityEngine;


public class AddIgnore : MonoBehaviour {
  public LayerMask ignoreLayer;

  public bool overrideMyLayer;
  public LayerMask overriddenMyLayer;

  void Start(){
    CollisionIgnoreManager singleton = CollisionIgnoreManager.GetSingleton();
    singleton.AddIgnore(collider,
      overrideMyLayer?Mathf.RoundToInt(Mathf.Log((uint)overriddenMyLayer.value, 2)):gameObject.layer,
      ignoreLayer.value);
  }
}
