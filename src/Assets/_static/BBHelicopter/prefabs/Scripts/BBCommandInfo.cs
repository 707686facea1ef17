/*
 * Draws an IMGUI debug panel for the scene. A Restart button is always shown, and an optional
 * tilt-factor slider appears when activateTiltSliderCheck is set. The K key toggles a centred box.
 * Start reads the starting tilt value from the getMUIEvents component on MUI_MoveForward and finds
 * the mobile command root by name. OnGUI then writes the slider value back to that component on
 * every call. The box offers quality levels 0 to 3, a show/hide switch for the mobile commands, a
 * key reference and a return to startScene.
 */
using UnityEngine;

public class BBCommandInfo : MonoBehaviour {
	
	public GUISkin _skin;
	bool toggleViewCommand=false;
	private bool showSliderTilt = false;
	private float hSliderValueTiltFactor = 0.0f;
	public bool activateTiltSliderCheck = false;
	
	public GameObject MobileCommands = null;
	
	private getMUIEvents _getMUIEvents;


	public Rect windowRect = new Rect (20, 20, 400, 500);
	/// <summary>
	/// Starts true, so the centred box stays hidden until K is pressed once.
	/// </summary>
	bool hideGUI=true;
	
	void  Start (){
		if(activateTiltSliderCheck)
		{
			// Only looked up when the slider is enabled; OnGUI uses it under the same flag, so the
			// flag must not be turned on after Start.
			_getMUIEvents =  GameObject.Find("MUI_MoveForward").GetComponent<getMUIEvents>();
			hSliderValueTiltFactor = _getMUIEvents.accelerationDeviceInclinationVerticalFactor;
		}
		Debug.Log("Quality Level : "+ QualitySettings.GetQualityLevel());
		hideGUI=true;
		
		if(MobileCommands == null)
		{
			MobileCommands =  GameObject.Find("MUICompleto");
		}
	}
	
	void  Update (){
		if(Input.GetKeyDown("k"))
			hideGUI = !hideGUI;
	}
	void OnGUI () {
		if (GUI.Button( new Rect(10,Screen.height-35,150,25), "Restart")){
			// Reloads the current scene by its index, so every object in it starts over, including
			// this panel's hidden state.
			Application.LoadLevel(Application.loadedLevel);
		}
		
		if(activateTiltSliderCheck)
		{
			showSliderTilt = true;
			GUI.skin = _skin;
			if(showSliderTilt)
			{
				// Slider range is 0.5 to 2.0. The value is pushed to the component on every OnGUI
				// call, not only when it changes.
				hSliderValueTiltFactor = GUI.HorizontalSlider(new Rect(10f, 100f, 300f, 50f), hSliderValueTiltFactor, .5f, 2.0f);
				GUI.Label(new Rect(10f, 160f, 300f, 50f),"tilt factor value : " + hSliderValueTiltFactor);
			}
			_getMUIEvents.accelerationDeviceInclinationVerticalFactor = hSliderValueTiltFactor;
		}
		GUI.skin = _skin;
		
		if(hideGUI==false)
		{
			// Centres the box on screen using only windowRect's width and height; its x and y are
			// not used.
			GUILayout.BeginArea(new Rect(Screen.width/2 - windowRect.width/2, Screen.height/2 - windowRect.height/2, windowRect.width, windowRect.height));
			GUILayout.BeginVertical("box");
			{
				toggleViewCommand=GUILayout.Toggle (toggleViewCommand, "Show Command List");
				if (GUILayout.Button("Quality Level 0"))
				{
					QualitySettings.SetQualityLevel(0);
				}
				if (GUILayout.Button("Quality Level 1"))
				{
					QualitySettings.SetQualityLevel(1);
				}
				if (GUILayout.Button("Quality Level 2"))
				{
					QualitySettings.SetQualityLevel(2);
				}
				if (GUILayout.Button("Quality Level 3"))
				{
					QualitySettings.SetQualityLevel(3);
				}
				
				// toogle mobile commands
				if(MobileCommands != null)			
				{
					if(GUILayout.Button("Toggle Mobile Commands"))
					{
						if(MobileCommands.activeSelf)
						{
							MobileCommands.SetActive(false);
						}
						else
						{
							MobileCommands.SetActive(true);
						}
					}
				}
				
				if(toggleViewCommand)
				{
					// The key list appears only on non-touch platforms, even when the toggle is
					// on.
					if (Application.platform != RuntimePlatform.Android && 
						Application.platform != RuntimePlatform.IPhonePlayer &&
						Application.platform != RuntimePlatform.BB10Player)
					{
						GUILayout.Label("KEY - W - Power UP");
						GUILayout.Label("KEY - S - Power Down (Keep down stop engine)");
						GUILayout.Label("KEY - D - Tilted Rotation Right");
						GUILayout.Label("KEY - A - Tilted Rotation Left");
						GUILayout.Label("KEY - ARROWS - <UP Down Left Right> No Power But affect the flight behavior");
						GUILayout.Label("KEY - SPACE - Rocket Launcher");
						GUILayout.Label("KEY - B - Machine Gun");
						GUILayout.Label("KEY - X - Bomb");
						GUILayout.Label("KEY - C - Change Camera(Only 3D)");
						GUILayout.Label("KEY - Z - Keep Altitude (very useful for players satisfaction");
						GUILayout.Label("KEY - L - Start/Stop Engine");
						GUILayout.Label("KEY - K - Hide/Show DashBoard");
						GUILayout.Label("KEY - H - Hide/Show Camera UnderView");
						GUILayout.TextArea("Use W with care, if you keep it pressed for a long time the helicopter climbs too much in altitude");
						
					}
				}
				
				if (GUILayout.Button("Main Menu"))
				{
					Application.LoadLevel("startScene");
				}
			}
			GUILayout.EndVertical();
			GUILayout.EndArea();
			
		}
	}
	
	
}
