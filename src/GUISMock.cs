using UnityEngine;
using System.Reflection;


[ExecuteInEditMode]
public class GUISMock : MonoBehaviour {
	
	public AspectRatio CurrentAspectRatio;
	public float Width;
	public float Height;
	
	public GUISBase GuiScreen;
	
	//Draw elements automatically by reflection :)
	void Mock(object o){
		//Lets find some field
		FieldInfo[] fields = o.GetType().GetFields();
	
		foreach( FieldInfo field in fields ){
			//And if field is base
			if(field.FieldType==typeof(GUIBaseSetup)){
				//Get its setup
				GUIBaseSetup setup = field.GetValue( o ) as GUIBaseSetup;
				
				//And draw :)
				GUI.Label( setup.Position.GetPosition(CurrentAspectRatio), setup.Content, setup.Style );
			}
		}
	}
	
	void CalculateAspectRatio(){
		float aspectRatio = ((float)Screen.width/Screen.height);
		
		// A tolerance of 0.05 catches near matches, e.g. 1366x768 gives 1.779, close enough to
		// 16:9 at 1.778.
		if( Mathf.Abs( aspectRatio-(16f/9f) ) < 0.05f ){
			CurrentAspectRatio = AspectRatio.A16_9;
			Width=1280;
			Height=720;
		}
		else if( Mathf.Abs( aspectRatio-(16f/10f) ) < 0.05f ){
			CurrentAspectRatio = AspectRatio.A16_10;
			Width=1280;
			Height=800;
		}
		else {
			CurrentAspectRatio = AspectRatio.A4_3;
			Width=1024;
			Height=768;
		}
	}
	
	void OnGUI () {
		CalculateAspectRatio();
		
		//We resize GUI, once
		Matrix4x4 originalMatrix = GUI.matrix;
	
		Matrix4x4 resizeMatrix = GUI.matrix;
		// Positions are authored in the reference size, e.g. a 1920x1080 screen scales a 1280x720
		// layout by 1.5 on both axes.
		Vector3 resizeVector = new Vector3( Screen.width/Width, Screen.height/Height, 1 );
		GUI.matrix = resizeMatrix * Matrix4x4.Scale( resizeVector );
		
		//Draw if we have guiscreen
		if(GuiScreen!=null){
			Mock( GuiScreen );
		}
		
		//And return back to original
		GUI.matrix=originalMatrix;
	}
}
