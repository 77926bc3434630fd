/*
 * Shows a GUIText when a ship, meaning a rigidbody carrying a ShipIdentifier, enters the trigger
 * and hides it when one leaves; the enter and exit flags switch each side.
 */
using UnityEngine;

[AddComponentMenu("Triggers/Show Large Text")]
public class Trigger_ShowLargeText : MonoBehaviour
{

    public GUIText gText;
    public bool enter = true;
    public bool exit = true;
    // Use this for initialization

    void Start()
    {

    }

    // Update is called once per frame

    void Update()
    {
    }


    void OnTriggerEnter(Collider other)
    {
        if (enter == true)
            if (gText != null)
                if (other.attachedRigidbody != null)
                    if (other.attachedRigidbody.gameObject.GetComponent(typeof(ShipIdentifier)) != null)
                    {
                        // Turn GUITExt On
                        gText.enabled = true;
                    }
    }
    void OnTriggerExit(Collider other)
    {
        if (exit == true)
            if (gText != null)
                if (other.attachedRigidbody != null)
                    if (other.attachedRigidbody.gameObject.GetComponent(typeof(ShipIdentifier)) != null)
                    {
                        // Turn GUITExt Off
                        gText.enabled = false;
                    }
    }
}
