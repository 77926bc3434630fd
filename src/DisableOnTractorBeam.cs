/*
 * Attaching this has no effect, since Start and Update are empty.
 */
using UnityEngine;

public class DisableOnTractorBeam : MonoBehaviour
{
	void Start ()
	{
	}
	
	void Update ()
	{
		
	}
}
