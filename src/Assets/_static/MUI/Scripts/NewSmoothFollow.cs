using UnityEngine;
using System.Collections;

// the follow camera: follows the target smoothly, from behind and above
public class NewSmoothFollow : MonoBehaviour {
	public Transform target;
	public float distance = 10.0f;
	public float height = 5.0f;
	public float damping = 3.0f;
	
	// MUI to hide after a crash
	public GameObject MUIPanel = null;
	public GameObject MUICompleto = null;
	
	void Start () {
		if(MUIPanel == null)
			MUIPanel = GameObject.Find("MUI_Panel");
		if(MUICompleto == null)
			MUICompleto = GameObject.Find("MUICompleto");
	}
	
	void LateUpdate () {
		if(target == null)
			return;
		Vector3 wantedPosition = target.position - target.forward * distance + Vector3.up * height;
		transform.position += (wantedPosition - transform.position) * (damping * Time.deltaTime);
		transform.rotation = Quaternion.LookRotation(target.position - transform.position);
	}
	
	// after a crash: once the helicopter is gone (4.5 s)
	void restartLevel () {
		StartCoroutine(reloadLevel());
	}
	
	IEnumerator reloadLevel () {
		yield return new WaitForSeconds(5.0f);
		Application.LoadLevel(Application.loadedLevel);
	}
}
