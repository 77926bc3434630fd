/*
 * Destroys objects entering this trigger when their name is KillTarget's name plus "(Clone)", the
 * suffix Instantiate gives copies. With no KillTarget, it does nothing.
 */
using UnityEngine;

public class Killer : MonoBehaviour
{
    public GameObject KillTarget = null;

    // Use this for initialization
    private void Start()
    {

    }

    void OnTriggerEnter(Collider other)
    {
        if (KillTarget == null)
            return;
        if (other.gameObject.name == KillTarget.name + "(Clone)")
            Destroy(other.gameObject);
    }

    private void Update()
    {

    }
}
