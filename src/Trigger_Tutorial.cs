using UnityEngine;

[AddComponentMenu("Triggers/Tutorial")]
public class Trigger_Tutorial : MessageListener 
{
	public  string message = "Hello world";
	public float width = 200.0f, height = 200.0f;
	public float xOffset, yOffset;
	public GUIStyle style;
	
	public bool useOnlyOnce;
	//Used when assigning this trigger to a specific level
	public bool OnlyIfNotCompletedLevel;
	public int Level;
	
	internal static Trigger_Tutorial current;
	internal GarlavexCenterWidgets center;
	internal GarlavexColor background;
	internal float timer;
	internal ValueTransformer tContainer;
	internal bool isUsed;
	internal int counter;

	protected override void Awake()
	{
		base.Awake();
	}
	protected override void OnDisable()
	{
		base.OnDisable();
	}
    /// <summary>
    /// Resets the counter when a ship is being created.
    /// </summary>
    void RepairPod_CreatingShip() 
	{
		counter = 0;
    }
	
	/// <summary>
	/// Builds the message box hidden, offset by fractions of the screen size. A '|' in the message
	/// becomes a line break.
	/// </summary>
	void Start () 
	{
		CreateValueTransform();
		
		
		GarlavexBox box = new GarlavexBox() {
			
			content = new GUIContent(message.Replace('|', '\n')),
			position = new Rect(0.0f, 0.0f, width, height),
			style= style
		};
		
		center = new GarlavexCenterWidgets() {
			position = new Rect(GarlavexWidgetManager.Width * xOffset, GarlavexWidgetManager.Height * yOffset ,GarlavexWidgetManager.Width, GarlavexWidgetManager.Height),
			enabled = false		
		};
		center.AddWidget(box);
		
		background = new GarlavexColor(center);
		GarlavexWidgetManager.AddWidget(background);

		if(OnlyIfNotCompletedLevel)
		{
			// Level is incremented before the check, so Profiles is asked about the inspector
			// value plus one. The object is disabled when that level is completed.
			Level = Level+1;
			if(Profiles.IsLevelCompleted(Level))
			this.gameObject.active = false;
		}
	}
	void CreateValueTransform()
	{
		
        // Both linear stages share the 0..3 range.
        tContainer = new ValueTransformer(new ValueTransformer.Range(0,3), 0);
		
		LinearTransformer tFadeInLinear = new LinearTransformer()
		{
			_EndValue = 1,
			_Size = 1
		};
		
		LinearTransformer tFadeOutLinear = new LinearTransformer()
		{
			_EndValue = 1,
			_Size = 4
		};
		tContainer.AddTransformer(tFadeInLinear);

		tContainer.AddTransformer(tFadeOutLinear);
	}
	
	/// <summary>
	/// While a ship is inside and the hint is not used up, it is the current hint and its box shows,
	/// faded in by the timer. Once no ship is inside, the timer falls back at the rate it rose and
	/// the box fades with it; at 0 it hides and a one-time hint is used up.
	/// </summary>
	void FixedUpdate()
	{
		bool usedUp = useOnlyOnce && isUsed;
		if(counter > 0 && !usedUp)
			current = this;
		else if(timer > 0)
		{
			timer = Mathf.Max(0, timer - Time.fixedDeltaTime*2);
			if(timer == 0 && useOnlyOnce)
				isUsed = true;
		}
		center.enabled = current == this && timer > 0 && !usedUp;
		background.color.a = tContainer.Transform(timer);
	}

	void OnTriggerStay(Collider other)
	{
		if(other.attachedRigidbody == null)
			return;
		if(other.attachedRigidbody.GetComponent(typeof(ShipIdentifier)) != null)
		{
			// Grows at twice the fixed rate while a ship stays inside, capped at 2.5.
			timer += Time.fixedDeltaTime*2;
			if(timer > 2.5f)timer = 2.5f;
		}
		
	}
	void OnTriggerEnter(Collider other)
	{
		if(other.attachedRigidbody != null)
		{
			ShipIdentifier ship = other.attachedRigidbody.gameObject.GetComponent(typeof(ShipIdentifier)) as ShipIdentifier;
			if(ship != null)
			{
				// counter tracks ship colliders inside. The sound plays only for the first of
				// them.
				counter++;
				if(counter==1 && (!useOnlyOnce || !isUsed))
				{
					audio.PlayOneShot(audio.clip, Sound.SoundVolume);
					
				}
			}
		}
	}
	
    void OnTriggerExit(Collider other)
	{
		if(other.attachedRigidbody != null)
		{
			ShipIdentifier ship = other.attachedRigidbody.gameObject.GetComponent(typeof(ShipIdentifier)) as ShipIdentifier;
			if(ship != null)
			{
				counter--;
			}
		}
	}



}
