using UnityEngine;

// Marks a body that tractor beams may pull and push; the beams send it OnTractorBeamPull and
// OnTractorBeamRelease.
[AddComponentMenu("Physics/Tractor Beam Affected")]
public class TractorBeamAffected : MonoBehaviour
{
	// Pulled toward the beam's origin instead of at the hit point, so no torque is added.
	public bool useSimpleTractor;
	internal bool PulledByTractorBeam;

	void OnTractorBeamPull()
	{
		PulledByTractorBeam = true;
	}

	void OnTractorBeamRelease()
	{
		PulledByTractorBeam = false;
	}
}
