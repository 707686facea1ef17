/*
 * Destroys the helicopter after a hard enough hit from anything not tagged missile. When the
 * relative impact speed exceeds collisionFactor, it sets destroying and sends
 * changeCameraBeforeDIE. It then spawns the sound and explosion and removes the object 4.5 s
 * later. The destroying flag stops later contacts from repeating this.
 */
using UnityEngine;

public class BBHeliDamageControl : MonoBehaviour
{

	bool destroying;
	public GameObject selfExplosion;
	public GameObject explSound;
	public float collisionFactor = 1.0f;

	void Start ()
	{
		destroying = false;
		
	}
	
	void Update ()
	{
		
	}
	
	void  OnCollisionEnter(Collision collision){
		if (collision.collider.tag == "missile")
		{
		}
		else
		{
			if (destroying)
				return;
			
			Debug.Log ("collision : "+ collision.relativeVelocity.magnitude);
			if (collision.relativeVelocity.magnitude > collisionFactor)
			{
				
				destroying = true;
				this.gameObject.SendMessage("changeCameraBeforeDIE",  SendMessageOptions.DontRequireReceiver);
				
	
				ContactPoint contact = collision.contacts [0];
				
				
				if(explSound != null)
				{
					Instantiate(explSound,transform.position,Quaternion.identity);
				}
				
				
				if(selfExplosion != null)
				{
					// The explosion sits 2 units out along the first contact's normal.
					Instantiate(selfExplosion,contact.point + contact.normal*2.0f,Quaternion.identity);
				}
				
				Destroy (this.gameObject,4.5f);
			}
		}
	}
}
