using UnityEngine;



public class BBGetScreenShoot : MonoBehaviour {
	public int progr;
	public string levelName = "level_1";
	// Use this for initialization
	void Start () {
		progr = 0;
	}
	
	// Update is called once per frame
	void Update () {
		
		if(Input.GetKeyUp(KeyCode.J))
		{
			// Take a shot immediately 
			Application.CaptureScreenshot("Screenshot_" + levelName + "_" + progr + ".png");
			// The counter gives each capture its own file name. It restarts at 0 every run.
			progr++;
		}
		
	}
}
