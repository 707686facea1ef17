using UnityEngine;

/// <summary>
/// Every object that touches or leaves the platform gets the message; objects without isFlying
/// ignore it.
/// </summary>
public class BBPlatformCheck : MonoBehaviour {

	// Use this for initialization
	void Start () {	
	}
	
	// tells the helicopter that lands on it, or leaves it, whether it is flying
	void OnCollisionEnter (Collision collision) {
		collision.gameObject.SendMessage("isFlying", false, SendMessageOptions.DontRequireReceiver);
	}
	
	void OnCollisionExit (Collision collision) {
		collision.gameObject.SendMessage("isFlying", true, SendMessageOptions.DontRequireReceiver);
	}
}
