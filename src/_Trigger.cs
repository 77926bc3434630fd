/*
 * On any trigger entry, calls OnTrigger on each listener in Listeners in array order; a null array
 * does nothing.
 */
using UnityEngine;

[AddComponentMenu("Temp/Trigger")]
public class _Trigger : MonoBehaviour {
    public _EventReceiver[] Listeners;
    protected virtual void Awake() {

    }

    void OnTriggerEnter(Collider other) {
        if (Listeners == null) return;
        foreach(_EventReceiver listener in Listeners) {
            listener.OnTrigger();
        }
    }
}
