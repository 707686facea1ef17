using UnityEngine;

// one touch button of the mobile user interface (MUI)
public class getMUIEvents : MonoBehaviour {
	// hooks read by BBHelicopterScript while touched
	[HideInInspector] public float isOVER_moveForward_button_NOF = 0.0f;
	[HideInInspector] public float isOVER_moveBack_button_NOF = 0.0f;
	[HideInInspector] public float isOVER_moveRight_button_NOF = 0.0f;
	[HideInInspector] public float isOVER_moveLeft_button_NOF = 0.0f;
	
	public float accelerationDeviceInclinationVerticalFactor = 1.0f;
	
	// AUTOMATIC ADD - started on the target when touched
	public GameObject target;
	public string functionName = "";
	
	void OnMouseDown () {
		setOver(1.0f);
		if(target != null && functionName != "")
			target.SendMessage(functionName, SendMessageOptions.DontRequireReceiver);
	}
	
	void OnMouseUp () {
		setOver(0.0f);
	}
	
	void setOver (float over) {
		switch(gameObject.name)
		{
		case "MUI_MoveForwardNOF": isOVER_moveForward_button_NOF = over; break;
		case "MUI_MoveBack": isOVER_moveBack_button_NOF = -over; break;
		case "MUI_MoveRight": isOVER_moveRight_button_NOF = over; break;
		case "MUI_MoveLeftNOF": isOVER_moveLeft_button_NOF = -over; break;
		}
		if(functionName == "MUI_Shoot")
			PlayerPrefs.SetFloat("isOVER_shoot_button", over);
	}
}
