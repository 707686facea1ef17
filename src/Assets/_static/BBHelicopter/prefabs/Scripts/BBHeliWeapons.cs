/*
 * A hitscan machine gun with an aim overlay. While isMachineGunActive and canShoot hold, Update
 * fires on the B key, or when the isOVER_shoot_button preference equals 1, at most once per
 * weapon_Fire_Delay seconds. Each shot raycasts along the emitter's forward axis, spawns the
 * impact prefab and sends ApplyDamage upward from the hit collider. A target with the destructible
 * tag is also replaced by smoke and an explosion. cameraAIM toggles the crosshair that OnGUI
 * draws.
 */
using UnityEngine;

public class BBHeliWeapons : MonoBehaviour {

	public GameObject gun_Emitter_Object;//Particle system for our blaster
	public float weapon_Fire_Delay;// Rate-of-fire
	/// <summary>
	/// Starts at 0 and counts up only while both gates pass, so the first shot waits
	/// weapon_Fire_Delay seconds of active time.
	/// </summary>
	private float weapon_Fire_Timer;	// float to keep track of our fire rate	;
	
	public GameObject bullet_Impact_Prefab;
	public bool isMachineGunActive = false;
	public bool canShoot = false;
	
	private bool MUIShoot = false;
	
	public GameObject smoke;
	public GameObject bigExplosion;
	
	public float damage = 5.0f;
	public string objectDestructibleTag = "destructible";
	
	
	public Texture2D _aimTEX;
	private bool _enableAIM;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
		if(!isMachineGunActive)
			return;
		

		
		if(!canShoot)
			return;
		
		MUIShoot = PlayerPrefs.GetFloat("isOVER_shoot_button") == 1.0f;
		
		// Emission is cleared every frame and turned back on only in a frame that fires.
		gun_Emitter_Object.particleEmitter.emit = false;
		
		if (Input.GetKeyDown("b") || MUIShoot) {				// shoot button
			
			// is rate of fire - so we can shoot the next time
			if (weapon_Fire_Timer >= weapon_Fire_Delay) 
			{
				weapon_Fire_Timer = 0;
				
				if(gun_Emitter_Object.audio.isPlaying == false)
					gun_Emitter_Object.audio.Play();
				
				gun_Emitter_Object.particleEmitter.emit = true;
				RaycastHit hit;
				if ( Physics.Raycast( gun_Emitter_Object.transform.position, gun_Emitter_Object.transform.forward, out hit) ) {
					
					Instantiate(bullet_Impact_Prefab,hit.point,Quaternion.LookRotation(hit.normal));
					
					hit.collider.SendMessageUpwards("ApplyDamage", damage, SendMessageOptions.DontRequireReceiver);
					
					if(hit.collider.tag == objectDestructibleTag )
					{
						Instantiate(smoke,hit.collider.gameObject.transform.position, Quaternion.identity);
						Instantiate(bigExplosion,hit.collider.gameObject.transform.position, Quaternion.identity);
						Destroy(hit.collider.gameObject);
					}
				} 
				
			}
		}
		
		weapon_Fire_Timer += Time.deltaTime;
		
	}
	
	private void _canShoot(bool canS)
	{
		canShoot = canS;
	}
	
	
	// ------------ AIM managing 
	void OnGUI() {
		// custom camera AIM
		
		if(_enableAIM) {
			GUI.DrawTexture(new Rect(Screen.width/2 - 50, Screen.height/2 - 50, 100, 100), _aimTEX, ScaleMode.ScaleToFit, true, 0f);
		}
	}
	
	void cameraAIM(bool isAIM) {
		if(isAIM) {
			_enableAIM = true;
		} else {
			_enableAIM = false;
		}
	}
	
	
	
	
}
