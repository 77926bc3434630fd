/*
 * Spawns cannon ammo at this transform once the start delay has passed and no ammo is inside the
 * trigger, then waits the delay again.
 */
using UnityEngine;

[AddComponentMenu("Triggers/Spawn Cannon Ammo")]
public class Trigger_SpawnCannonAmmo : MonoBehaviour
{

    public GameObject spawnObject;
    internal bool inMe;
    internal float timer;
    internal float delay = 1.0f;
    // Use this for initialization
    void Start()
    {

    }

    void OnEnable()
    {
        timer = delay; 
    }
    void FixedUpdate()
    {
        if (timer > 0)
        { 
            timer = timer - Time.deltaTime;
            return;
        }
        if (inMe == false)
        {
            Instantiate(spawnObject, transform.position, transform.rotation);            
            timer = delay; 
        }
        // This is cleared each step and set again by OnTriggerStay, so it reflects only ammo that
        // is inside now.
        inMe = false;
    }

    void OnTriggerStay(Collider other)
    {
        if (other.gameObject.GetComponent(typeof(CannonAmmo)) != null)
        {     
                inMe = true;
        }
    }
}
