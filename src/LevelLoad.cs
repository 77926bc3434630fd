using UnityEngine;

[AddComponentMenu("Core/Level Load")]
public class LevelLoad : MonoBehaviour
{	
	public int LevelId;
	
	// Use this for initialization
	void Start()
	{		
		// LevelId is a scene build index, and loading starts as soon as this component starts.
		Application.LoadLevel(LevelId);
	}
}
