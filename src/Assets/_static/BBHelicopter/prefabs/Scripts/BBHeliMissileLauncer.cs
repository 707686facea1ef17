/*
 * Fires one missile at a time from one of three launch points, on the space key or on a MUI_Shoot
 * message. Both paths need canShoot and isLaucherActive. missileFired blocks new shots during the
 * 0.4 s delay. _canShoot, sent by the flight script, sets canShoot.
 */
using UnityEngine;
using System.Collections;

public class BBHeliMissileLauncer : MonoBehaviour {
	public GameObject missile;
	public bool canShoot = true;
	public AudioClip missileSound;
	public GameObject missileLaunchPoint_1;
	public GameObject missileLaunchPoint_2;
	public GameObject missileLaunchPoint_3;
	public bool isLaucherActive;
	
	 bool missileFired;
	
	// AUTOMATIC ADD - a new function that can be started from mobile commands (MUI)
	void MUI_Shoot ()
	{
		if(canShoot && isLaucherActive && !missileFired)
			StartCoroutine (MissileFire ());
	}
	
	void Update () {
		if(Input.GetKeyDown("space") && canShoot && isLaucherActive && !missileFired)
			StartCoroutine (MissileFire ());
		
	}
	
	IEnumerator  MissileFire ()
	{
		missileFired = true;
		
		yield return new WaitForSeconds (0.4f);
			Vector3 positionT = missileLaunchPoint_1.transform.position;
			// The upper bound is exclusive, so rnd is 1, 2 or 3, one per launch point.
			int rnd = Random.Range(1, 4);
			switch (rnd)
			{
			case 1:
				positionT = missileLaunchPoint_1.transform.position;
				break;
			case 2:
				positionT = missileLaunchPoint_2.transform.position;
				break;
			case 3:
				positionT = missileLaunchPoint_3.transform.position;
				break;
			}
			Instantiate (missile, positionT , transform.rotation);
			// for missile sound
			audio.PlayOneShot(missileSound, 1.0f / audio.volume);
			missileFired = false;
	}
	
	
	private void _canShoot(bool canS)
	{
		canShoot = canS;
	}
	
}
