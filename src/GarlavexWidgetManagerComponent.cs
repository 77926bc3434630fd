/*
 * Drives the static widget manager from the engine callbacks, and starts each instance with an
 * empty widget collection.
 */
using UnityEngine;

public class GarlavexWidgetManagerComponent : MonoBehaviour
{
    private void Awake(){
		GarlavexWidgetManager.Initialize();
		GarlavexWidgetManager.RemoveAllWidgets();
	}
	
	private void Start(){}
	
	private void Update(){
		GarlavexWidgetManager.Update();
	}
	
	private void OnGUI(){
		GUI.depth = 10;
		GarlavexWidgetManager.UpdateGUI();
	}	
}
