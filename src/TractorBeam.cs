using UnityEngine;
[RequireComponent (typeof (ShipModule))]
[AddComponentMenu("Ship/Tractor Beam")]
public class TractorBeam : MonoBehaviour {
/// <summary>
/// TractorBeam script for Super Duper Game. Put this script on any gameobject to create a tractor beam.
/// Remember to attach a tractor beam effect object to the Effect slot! The tractor beam effect
/// object's y-scale is used for deciding the effect's length, so the object's origin should be in its center.
/// Running the beam into a rigidbody will apply a force on the rigidbody and also on the ship, to simulate
/// a weight. Hitting a rigidbody without the script will only apply a force on the ship.
/// </summary>

	public LineRenderer Effect; //Effect object
	public float PullForce = 400; //Pull force
	public float PushForce = 800; //Push force
	public float Reach = 20; //Tractor beam's reach
	/// <summary>
	/// Reach shortened to where the beam leaves the ship's own colliders, so it does not hit the
	/// ship it is mounted on.
	/// </summary>
	private float actualReach = 20;
	public Color PullColor = Color.green; //The pulling beam's color
	public Color PushColor = Color.red; //The pushing beam's color

	internal Rigidbody pulled; //An internal reference for the pulled rigidbody
	public AudioClip PullSound;
	public AudioClip PushSound;
	public AudioClip HoldSound;
	string oldKeyBinding = string.Empty;
	
	public bool HasPush = true;
	public bool HasPull = true;
	private AudioSource pullAudioSource;
	private AudioSource pushAudioSource;
	private AudioSource holdAudioSource;
	
	Vector3 effectStart;
	Vector3 effectEnd;
	
	Quaternion offsetRotation;

	/**
	 * Gets made by tractor-beam.
	 */
	public AudioSource CatchSound;
	
	private bool HasPlayedSound;

	/// <summary>
	/// Which beam mode is active; FixedUpdate applies force only for Pull or Push.
	/// </summary>
	Button currentButton = Button.None;
	
	enum Button {
		None = -1,
		Pull = 0,
		Push = 1
	}
	
	// Initialization
	void Start () {
		actualReach = Reach;
		// Layer 2 keeps the beam module out of default raycasts, including its own.
		gameObject.layer = 2;
		pullAudioSource = (AudioSource)gameObject.AddComponent(typeof(AudioSource));
		pullAudioSource.clip = PullSound;
		pullAudioSource.playOnAwake = false;
		pullAudioSource.loop = true;
		// Rolloff of zero keeps the beam sounds at full volume regardless of camera distance.
		pullAudioSource.rolloffFactor = 0;
		
		pushAudioSource = (AudioSource)gameObject.AddComponent(typeof(AudioSource));
		pushAudioSource.clip = PushSound;
		pushAudioSource.playOnAwake = false;
		pushAudioSource.loop = true;
		pushAudioSource.rolloffFactor = 0;
		
		holdAudioSource = (AudioSource)gameObject.AddComponent(typeof(AudioSource));
		holdAudioSource.clip = HoldSound;
		holdAudioSource.playOnAwake = false;
		holdAudioSource.loop = true;
		holdAudioSource.rolloffFactor = 0;
		
		Effect = (LineRenderer)Instantiate(Effect);
		Effect.renderer.material.SetFloat("TractorBeamSpeed", 1.0f);
		Effect.transform.parent = transform;
		ShipModule shipModule = gameObject.GetComponent(typeof(ShipModule)) as ShipModule;
		offsetRotation = shipModule.OffsetRotation;
		// Runs once offsetRotation is known, so the reach is measured along the beam.
		FindActualReach();
		if (oldKeyBinding == string.Empty)
			oldKeyBinding = shipModule.OldKeyBinding;
	}
	
	void FindActualReach() {
		// Casts only against colliders under the ship's rigidbody and keeps the nearest hit within
		// Reach; with no hit, actualReach stays at Reach.
		Component[] cols = transform.parent.rigidbody.transform.GetComponentsInChildren(typeof(Collider)); 
		foreach (Collider col in cols)
		{
			// The same direction as the beam rays in Pull and Push.
			Ray ray = new Ray(transform.position, transform.rotation * offsetRotation * Vector3.down);
			RaycastHit hit;
			if (col.Raycast(ray, out hit, Reach))
			{
			   actualReach = Mathf.Min(hit.distance, actualReach);
			}
		}
	}

	void Update () {
		UpdateButtons();
		UpdateVolume();

		//Stretch effect to raycast distance
		effectStart = transform.position;
		Effect.SetPosition(0, effectStart);
		// effectEnd is an offset from the start, so the end point follows the module as it moves
		// between physics steps.
		Effect.SetPosition(1, effectStart + effectEnd);
		Effect.renderer.material.SetFloat("TractorBeamLength", effectEnd.magnitude);
	}
	
	//Update Volume based on options
	void UpdateVolume() {
		pullAudioSource.volume = Sound.SoundVolume;
		pushAudioSource.volume = Sound.SoundVolume;
		holdAudioSource.volume = Sound.SoundVolume;
	}

	void FixedUpdate() {
		if (currentButton == Button.Pull) {
			Pull();
			Effect.renderer.enabled = true;
		} else if(currentButton == Button.Push) {
			Push();
			Effect.renderer.enabled = true;
		} else {
			HideBeam();
		}
	}

	void UpdateButtons() {
		// Push takes the key when both modes are enabled; pull is reached only when HasPush is
		// false.
		if (HasPush) {
			if (Input.GetKeyDown(oldKeyBinding)) {
				StartPush();
			} else if (Input.GetKeyUp(oldKeyBinding)) {
					StopPush();
				currentButton = Button.None;
			}
		} else if (HasPull) {
			if (Input.GetKeyDown(oldKeyBinding)) {
				StartPull();
			} else if (Input.GetKeyUp(oldKeyBinding)) {
				StopPull();
				currentButton = Button.None;
			}
		}
	}
	
	void Pull() {
		//Cast ray
		RaycastHit hit;
		if (Physics.Raycast(transform.position, transform.rotation * offsetRotation * Vector3.down, out hit, actualReach))
		{
			//Find object? and get a TractorBeamAffected script or otherwise destroy the pulled object
			TractorBeamAffected tbScript = (TractorBeamAffected)hit.transform.gameObject.GetComponent (typeof(TractorBeamAffected));
			// Only objects carrying TractorBeamAffected and a rigidbody are pulled; anything else
			// the ray hits releases the current hold.
			if (tbScript != null && hit.rigidbody) { //Event
									// Catch and hold sounds start once per grab; HasPlayedSound is
									// cleared on release.
									if (!HasPlayedSound) {
											CatchSound.Play ();
											holdAudioSource.Play ();
											pullAudioSource.Stop ();
											HasPlayedSound = true;
									}
									
									Vector3 addedForceOnObject;

									if(tbScript.useSimpleTractor)
									{
										//Add force on direction.
										Vector3 direction = transform.position - tbScript.transform.position;
										// Simple mode pulls toward the object's center, so no
										// torque is added; the ship gets the equal and opposite
										// force.
										addedForceOnObject = direction.normalized * PullForce;
										hit.rigidbody.AddForce(addedForceOnObject);	
										if(transform.parent.rigidbody)
											transform.parent.rigidbody.AddForce(-addedForceOnObject);	
									}
									else
									{
										//Add force on distance.
										addedForceOnObject = (transform.position-hit.point).normalized * PullForce;
										hit.rigidbody.AddForceAtPosition(addedForceOnObject, hit.point);
										if (transform.parent.rigidbody)
											transform.parent.rigidbody.AddForceAtPosition(-addedForceOnObject, hit.point);
									}

									// Switching to a different rigidbody first releases the old
									// one, so each object gets matching pull and release messages.
									if (pulled != hit.rigidbody) { //Event
											if (pulled != null) { //Event
													//Do something when released
													pulled.SendMessage ("OnTractorBeamRelease", SendMessageOptions.DontRequireReceiver);
											}
											//Do something when pulled
											hit.transform.gameObject.SendMessage ("OnTractorBeamPull", SendMessageOptions.DontRequireReceiver);
											pulled = hit.rigidbody;
									}
			} else { //Event
					if (pulled != null) { //Event
							//Do something when released
							BeamReleased ();
					}
			}

			ShowBeam(transform.position, hit.point);
		} else { //Event
				ShowBeam(transform.position, transform.position + transform.rotation * offsetRotation * Vector3.down * actualReach);
			if (pulled != null) { //Event
					//Do something when released
					BeamReleased ();
			}
		}
		Effect.renderer.material.SetFloat("TractorBeamSpeed", 1.0f);
		Effect.renderer.material.color = PullColor;
	}
	
	void Push() {
		// A negative speed runs the beam material backwards to show pushing.
		Effect.renderer.material.SetFloat("TractorBeamSpeed", -2.0f);
		Effect.renderer.material.color = PushColor;
		//Cast ray
		RaycastHit hit;
		if (Physics.Raycast(transform.position, transform.rotation * offsetRotation * Vector3.down, out hit, actualReach))
		{
			if (hit.transform.gameObject.GetComponent (typeof(TractorBeamAffected)) && hit.rigidbody) {
				//Add force on distance.
				Vector3 addedForceOnObject = (hit.point-transform.position).normalized * PushForce;
				hit.rigidbody.AddForceAtPosition(addedForceOnObject, hit.point);
				if (transform.parent.rigidbody)
					transform.parent.rigidbody.AddForceAtPosition(-addedForceOnObject, hit.point);
			}
			ShowBeam(transform.position, hit.point);
		} else {
			ShowBeam(transform.position, transform.position + transform.rotation * offsetRotation * Vector3.down * actualReach);
		}
	}
	
	//Creates beam
	void ShowBeam(Vector3 from, Vector3 to) {
		//Update Tractor Beam position and size in update
		effectStart = from;
		effectEnd = to - from;
	}
	
	void HideBeam() {
		Effect.renderer.enabled = false;
	}
	
	void StartPush() {
		if (currentButton == Button.Pull) {
			StopPull();
		}
		pushAudioSource.Play();
		currentButton = Button.Push;
	}

	void StopPush() {
		pushAudioSource.Stop();
	}

	void StartPull() {
		if (currentButton == Button.Push) {
			StopPush();
		}
		pullAudioSource.Play();
		// Pulls once immediately so the grab and its sounds happen on key down, not on the next
		// physics step.
		Pull();
		currentButton = Button.Pull;
	}

	void StopPull() {
		if (pulled != null) { //Event
			//Do something when released
			pulled.SendMessage ("OnTractorBeamRelease", SendMessageOptions.DontRequireReceiver);
			pulled = null;
		}
		pullAudioSource.Stop();
		holdAudioSource.Stop();
		HasPlayedSound = false;
	}
	
	void BeamReleased() {
		//Do something when released
		pulled.SendMessage ("OnTractorBeamRelease", SendMessageOptions.DontRequireReceiver);
		pulled = null;
		holdAudioSource.Stop();
		pullAudioSource.Play();
		HasPlayedSound = false;
	}
}
