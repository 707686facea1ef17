/*
 * Chooses between a 2D camera and a set of 3D follow cameras for the object it sits on, and
 * switches among them. Start fills missing references by scene object name and turns off the side
 * not in use. In 3D it also points the follow component at this object and records the follow
 * camera's starting pose. MUI_changeCamera, run on the C key, cycles the 3D views and tells
 * sibling components whether the aim view is on. changeCameraBeforeDIE arrives by message, brings
 * the first camera back and sends restartLevel; a second later, executeChange detaches the follow
 * target and restores the saved pose.
 */
using UnityEngine;
using System.Collections;

public class BBCamerasControl : MonoBehaviour
{
	public bool is2DGame;
	public Camera camera2D;
	public GameObject[] Cameras;
	public int totCameras = 3;
	/// <summary>
	/// Index into Cameras of the shown view; it starts at 0, the follow camera that Start enables.
	/// </summary>
	int currentCamera;
	private Vector3 cameraFollowStartPos;
	private Quaternion cameraFollowStartRot;
	
	private NewSmoothFollow _NSF;
	
	void Start()
	{
		if(is2DGame)
		{
			if(camera2D == null)
				camera2D = GameObject.Find("camera2D").GetComponent<Camera>();
			
			if(Cameras[0] == null)
				Cameras[0] = GameObject.Find("SharedCameraFollow");
			
			Cameras[0].SetActive(false);
		}
		else
		{
			if(camera2D == null)
				camera2D = GameObject.Find("camera2D").GetComponent<Camera>();
			camera2D.gameObject.SetActive(false);

			if(Cameras[0] == null)
				Cameras[0] = GameObject.Find("SharedCameraFollow");
			
			_NSF = Cameras[0].GetComponent<NewSmoothFollow>();
			_NSF.target = this.gameObject.transform;
			Cameras[0].SetActive(true);
			
			cameraFollowStartPos = Cameras[0].transform.position;
			cameraFollowStartRot = Cameras[0].transform.rotation;
		}
	}
	void Update ()
	{
		if(!is2DGame)
		{
			if(Input.GetKeyDown(KeyCode.C))
			{
				MUI_changeCamera();
			}
		}
	}
	
	// function to change camera
	void MUI_changeCamera()
	{
		if(!is2DGame)
		{
			currentCamera++;
			// Wraps at totCameras, so with the default 3 the index runs 1, 2, 0. Cameras needs at
			// least totCameras entries for the lookup below.
			if(currentCamera == totCameras)
			{
				currentCamera = 0;
			}
			foreach(GameObject ob in Cameras)
			{
				ob.SetActive(false);
			}
			Cameras[currentCamera].SetActive(true);
		
			// AUTOMATIC ADD - handle camera descriptions manually if needed (is not part of camera system - just a hint)
			if(currentCamera == 3)
				this.gameObject.SendMessage("cameraAIM", true , SendMessageOptions.DontRequireReceiver);
			else
				this.gameObject.SendMessage("cameraAIM", false , SendMessageOptions.DontRequireReceiver);

		}
	}
	
	void changeCameraBeforeDIE()
	{
		if(!is2DGame)
		{
			if(Cameras != null)
			{
				foreach(GameObject ob in Cameras)
				{
					if(ob != null)
						ob.SetActive(false);
				}
			}
			if(Cameras[0] != null)
				Cameras[0].SetActive(true);

			
			// The coroutine logs and then waits one second, so the pose reset comes after the
			// restartLevel message below.
			StartCoroutine("executeChange");
			
			_NSF.gameObject.SendMessage("restartLevel");
		}
		else
		{
			camera2D.gameObject.SendMessage("restartLevel");
		}
	}
	
	// internal - private
	private IEnumerator executeChange()
	{
		Debug.Log("CAMERA check 4 BIS");
		yield return new WaitForSeconds(1f);
		
		_NSF.MUIPanel.SetActive(false);
		_NSF.MUICompleto.SetActive(false);
		
		Debug.Log("CAMERA check 5");
		if(_NSF != null)
			_NSF.target = null;
		Debug.Log("CAMERA check 6");
		if(Cameras[0] != null)
			Cameras[0].transform.position = cameraFollowStartPos;
		Debug.Log("CAMERA check 7");
		if(Cameras[0] != null)
			Cameras[0].transform.rotation = cameraFollowStartRot;
		Debug.Log("CAMERA check 8");
		
	}
}
