using UnityEngine;

[AddComponentMenu("Core/Kill Timer")]
public class KillTimer : MonoBehaviour
{
	public float timer = 0.0f;
	public float LifeTime = 1.0f;
	
	// Use this for initialization
	void Start()
	{
	}
	
	// Update is called once per frame
	void Update()
	{			
		// The object is destroyed on the first frame after more than LifeTime seconds have
		// accumulated.
		if(timer > LifeTime)
		{
			Destroy(this.gameObject);
			timer = 0;				
		}
		else
		{
			timer += Time.deltaTime;
		}
	}
}
