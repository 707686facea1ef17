/*
 * Flies a rigidbody helicopter from keyboard axes or on-screen MUI buttons. Update reads throttle
 * into v_2 and steps rotor_Velocity by 0.001 times v_2 per frame, or eases it toward the hover
 * value when v_2 is 0. It then clamps rotor_Velocity to 0..1 and derives tail rotor speed, fuel
 * use, altitude alarms and the altitude cap from it. FixedUpdate turns rotor_Velocity, v and h_2
 * into lift and torque. Start finds its helpers by scene name and picks MUI on mobile platforms
 * unless useMUIonEditor is set.
 */
using UnityEngine;

//added on the MUI script - getMUIEvents.cs to manage hooks and new functions used in this script

public class BBHelicopterScript : MonoBehaviour {
	//variables for 2D temporary implementation on script
	public bool is2DGame = false;
	public float maxAltitude2DGame = 50.0f;
	
	public GameObject main_Rotor_GameObject;
	public GameObject tail_Rotor_GameObject;
	
	/// <summary>
	/// Normalised main rotor throttle, kept in 0..1 by Update; it scales lift, torque, sound pitch,
	/// blade spin and fuel use.
	/// </summary>
	float rotor_Velocity;
	float rotor_Rotation;
	float tail_Rotor_Velocity;
	float tail_Rotor_Rotation;
	public float max_Rotor_Force = 22241.107f;//21355;
	public float max_Rotor_Velocity = 7200;
	public float max_tail_Rotor_Force = 15000; 
	public float max_Tail_Rotor_Velocity = 2200; 
	public float forward_Rotor_Torque_Multiplier = 0.5f;
	public float sideways_Rotor_Torque_Multiplier = 0.5f;
	public bool main_Rotor_Active = true;
	public bool tail_Rotor_Active = true;
	public float maxAltitude = 200.0f;
	public bool useMUI = true;		// use_mobileUserInterface
	public bool useMUIonEditor = false;
	/// <summary>
	/// Set by the isFlying message; while false under MUI, v and h are zeroed each frame, so the
	/// craft gets no pitch or yaw input.
	/// </summary>
	[HideInInspector] public bool _isFlying = false;
	[HideInInspector] public float v = 0.0f;
	[HideInInspector] public float h_2 = 0.0f;
	[HideInInspector] public float v_2 = 0.0f;// vertical axis power by view //vertical speed  to increase or decrease engine power
	[HideInInspector] public float h = 0.0f;			//        nose up or down
	
	public float fuel = 100.0f;
	public float fuelConsume = 0.001f;
	
	public float _speed = 5.0f;
	[HideInInspector] public float altitude = 0.0f;
	private Transform altitudeSensor;
	[HideInInspector] public float speed = 0.0f;
	[HideInInspector] public float aerodynamicForce = 0.0f;
	[HideInInspector] public float airplaneangley = 0.0f;
	[HideInInspector] public float airplaneanglex = 0.0f;
	[HideInInspector] public float airplaneanglez = 0.0f;
	
	public float landingAltitudeAlarm = 2.0f;	// height we gonna endup crashing
	
	TextMesh infoMessages;	// title text messages
	public MeshRenderer _lightRedGreen;
	public Material[] _greenRedMAT;
	
	// Non Faccio moveRight e moveLeft ma mi riferisco direttamente 
	private getMUIEvents _MUIEv_isOVER_moveRight_button_NOF;
	private getMUIEvents _MUIEv_isOVER_moveLeft_button_NOF;
	
	// Faccio forward e moveBack
	private getMUIEvents _MUIEv_isOVER_moveForward_button_NOF;
	private getMUIEvents _MUIEv_isOVER_moveBack_button_NOF;
	
	private bool keepLastY = false;
	
	// Engine Handling control
	private bool stopEngine = false;
	public bool atStartEngineIsStoped = false;
	
	// munipanel clearing 
	public GameObject MUI_Panel = null;
	
	private AudioSource alarmAS;
	
	// camera below view
	private bool showCameraUnderView = false;
	private GameObject cameraUnderView;
	
	public float powerFactor = 4;
	
	private bool hideDashBoard = true;
	
	void Start ()
	{
		hideDashBoard = true;
		_MUIEv_isOVER_moveBack_button_NOF = GameObject.Find("MUI_MoveBack").GetComponent<getMUIEvents>();
		_MUIEv_isOVER_moveForward_button_NOF = GameObject.Find("MUI_MoveForwardNOF").GetComponent<getMUIEvents>();
		_MUIEv_isOVER_moveLeft_button_NOF = GameObject.Find("MUI_MoveLeftNOF").GetComponent<getMUIEvents>();
		_MUIEv_isOVER_moveRight_button_NOF = GameObject.Find("MUI_MoveRight").GetComponent<getMUIEvents>();
		// While stopEngine is true, v_2 is -1, which lowers rotor_Velocity by 0.001 per frame
		// until it reaches 0.
		stopEngine = atStartEngineIsStoped;
		cameraUnderView = GameObject.Find("Camera_below");
		
			cameraUnderView.SetActive(false);
			alarmAS = GameObject.Find("_alarm").GetComponent<AudioSource>();
			_lightRedGreen = GameObject.Find("lightRedGreen").GetComponent<MeshRenderer>();
			_lightRedGreen.sharedMaterial = _greenRedMAT[0];
			altitudeSensor = GameObject.Find("altitudeSensor").GetComponent<Transform>();
			infoMessages = GameObject.Find("textMessageInfo").GetComponent<TextMesh>();
		
		
		if(MUI_Panel == null)
			MUI_Panel = GameObject.Find("MUI_Panel");
		
		// Leaving useMUIonEditor set keeps the Inspector value of useMUI; otherwise the platform
		// decides.
		if(useMUIonEditor)
		{
			
		}
		else // swap usemobileController for automatic console recognition
		{
			if (Application.platform == RuntimePlatform.Android || 
				Application.platform == RuntimePlatform.IPhonePlayer ||
				Application.platform == RuntimePlatform.BB10Player ||
				Application.platform == RuntimePlatform.WP8Player)
			{
				useMUI = true;
			}else
			{
				useMUI = false;
			}
		}
	}
	
	void FixedUpdate ()
	{
		Vector3 torqueValue = Vector3.zero;
		
		if(useMUI)
		{
			if(!_isFlying)
				v = 0.0f;
			// The right and left button values are summed and divided by 3 to give the sideways
			// input h_2.
			h_2 = (_MUIEv_isOVER_moveRight_button_NOF.isOVER_moveRight_button_NOF + _MUIEv_isOVER_moveLeft_button_NOF.isOVER_moveLeft_button_NOF)/3.0f;
		}
		else
		{
			v = Input.GetAxis ("Vertical");
			if(!is2DGame)
			{
				h_2 = Input.GetAxis ("Horizontal2");
   			}
		}		
		
		// Scaled below by max_Rotor_Force * rotor_Velocity, so with rotor_Velocity 0 the whole
		// control torque, including the y yaw term of 1, is zero.
		Vector3 controlTorque = new Vector3 (v * forward_Rotor_Torque_Multiplier, 1, -h_2 * sideways_Rotor_Torque_Multiplier*_speed);
		if (main_Rotor_Active)
		{
				torqueValue += controlTorque * max_Rotor_Force * rotor_Velocity; 
			rigidbody.AddRelativeForce (Vector3.up * max_Rotor_Force * rotor_Velocity);
			// Below 80 degrees of tilt the body is eased back toward level, keeping only its yaw,
			// and faster at higher throttle; past 80 degrees no levelling is applied.
			if (Vector3.Angle (Vector3.up, transform.up) < 80)
				transform.rotation =  Quaternion.Slerp (transform.rotation,Quaternion.Euler (0,transform.rotation.eulerAngles.y ,0 ),Time.deltaTime*rotor_Velocity*2);
		}
		if (tail_Rotor_Active)
			torqueValue -= Vector3.up * max_tail_Rotor_Force * tail_Rotor_Velocity;
		rigidbody.AddRelativeTorque (torqueValue);
	}
	
	// AUTOMATIC ADD - a new function that can be started from mobile commands (MUI)
	void MUI_keepQuote()
	{		
		// Toggles altitude hold. When on, it freezes world Y (in 2D also Z position and Y
		// rotation), sets the light material to index 1 and lifts any negative v to 0. When off,
		// it restores the unfrozen constraints and material 0.
		keepLastY = !keepLastY;
		
		if(keepLastY)
		{
			_lightRedGreen.sharedMaterial = _greenRedMAT[1];
			if(!is2DGame)
				rigidbody.constraints = RigidbodyConstraints.FreezePositionY;
			else
				rigidbody.constraints = RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezePositionY;
			if(v < 0)
				v = 0.0f;
		}
		else
		{
			_lightRedGreen.sharedMaterial = _greenRedMAT[0];
			if(!is2DGame)
				rigidbody.constraints = RigidbodyConstraints.None;
			else
				rigidbody.constraints = RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezePositionZ;
		}
	}
	
	void  Update ()
	{
		
		if (Input.GetKey ("escape"))
			Application.Quit();
		if (Input.GetKeyDown ("z"))
			MUI_keepQuote();
		if (Input.GetKeyDown ("l"))
			stopEngine = !stopEngine;
		if (Input.GetKeyDown ("h"))
		{
			showCameraUnderView = !showCameraUnderView;
			cameraUnderView.SetActive(showCameraUnderView);
		}
		
		//		 usato per l'altezza singola dell'elicottero
		RaycastHit hit;
		float distance = 0.0f;
		// If the downward ray hits nothing, altitude reads 0, which is below 0.3, so no alarm
		// starts.
		if (Physics.Raycast (altitudeSensor.position , -Vector3.up , out hit)){
			distance = hit.distance;
		}
		altitude = distance;
		
		// playere controllo distanza per allarme 
		if(altitude < landingAltitudeAlarm)
		{
			// Below 0.3 the craft counts as resting and the alarm is not started; between 0.3 and
			// landingAltitudeAlarm it is.
			if(altitude < 0.3f)
			{
			}
			else
			{
				if(!alarmAS.isPlaying)
				{
					alarmAS.Play();
				}
			}
		}
		
		airplaneangley = transform.eulerAngles.y;
		airplaneanglex = transform.eulerAngles.x;
		airplaneanglez = transform.eulerAngles.z;
		
		// Converts metres per second to miles per hour; for example, 10 m/s shows as 22.37.
		speed = rigidbody.velocity.magnitude * 2.237f;
		
		//		 degli effetti sonori rumore in base alla velocita dell' elicottero
		audio.pitch = rotor_Velocity;
		
		if (main_Rotor_Active)
			main_Rotor_GameObject.transform.rotation = transform.rotation * Quaternion.Euler (-90,rotor_Rotation,0);
		
		if (tail_Rotor_Active)
			tail_Rotor_GameObject.transform.rotation = transform.rotation * Quaternion.Euler ( tail_Rotor_Rotation,0,0);
		
		rotor_Rotation += max_Rotor_Velocity * rotor_Velocity * Time.deltaTime;
		tail_Rotor_Rotation += max_Tail_Rotor_Velocity * rotor_Velocity *Time.deltaTime;
		
		
		// The rotor_Velocity at which lift equals weight: with mass 1000, gravity 9.81 and the
		// default force 22241.1, it is about 0.44.
		float rotorForceRequiredAtEquillibrium = rigidbody.mass * Mathf.Abs (Physics.gravity.y) /max_Rotor_Force; // formula di equilibro per rotazione dell' elicottero
		float max_tail_Rotor_Velocity_requiredAtEquillibrium = (max_Rotor_Force * rotor_Velocity) / max_tail_Rotor_Force;
		
		// posso usare direttamente _MUIEvents 
		if(useMUI)
		{
			if(!stopEngine)
				v_2 = (_MUIEv_isOVER_moveForward_button_NOF.isOVER_moveForward_button_NOF + _MUIEv_isOVER_moveBack_button_NOF.isOVER_moveBack_button_NOF)/powerFactor;
			else
				v_2 = -1.0f;
			
			if(!_isFlying)
				h = 0.0f;
		}
		else
		{
			if(!stopEngine)
				v_2 = Input.GetAxis ("Vertical2")/powerFactor;
			else
				v_2 = -1.0f;
			   if(!is2DGame)
			 {
				h = Input.GetAxis ("Horizontal");
   			}
		}
		
		
		// Full input 1 with powerFactor 4 adds 0.00025 per frame. At zero input the step lerps
		// toward hover with factor dt squared times 15.
		if (v_2 != 0)
				rotor_Velocity += v_2 * 0.001f;
		else
			rotor_Velocity = Mathf.Lerp(rotor_Velocity, rotorForceRequiredAtEquillibrium, Time.deltaTime*Time.deltaTime*15);
		 
		tail_Rotor_Velocity = max_tail_Rotor_Velocity_requiredAtEquillibrium - h;
		
		
		if (rotor_Velocity > 1)
			rotor_Velocity = 1;
		else if (rotor_Velocity < 0)
			rotor_Velocity = 0;
		
		aerodynamicForce = rotor_Velocity;
		fuel -= fuelConsume * rotor_Velocity;
		
		// sistema messaggi per test/info
		if(fuel < 10)
		{
			if(infoMessages != null)
				infoMessages.text = "FUEL Alert: " + fuel;
			
			// play alarm
			if(!alarmAS.isPlaying)
			{
				alarmAS.Play();
			}
			
			// An empty tank sets stopEngine, which drives rotor_Velocity down to 0 in the
			// following frames.
			if(fuel < 0)
			{
				stopEngine = true;
			}
		}
		
		// Once throttle falls below 0.52, calling MUI_keepQuote again turns altitude hold off.
		if(keepLastY && aerodynamicForce < 0.52f)
		{
			MUI_keepQuote();
		}
		
		if(!is2DGame)
		{
			if(transform.position.y > maxAltitude)
			{
				// In 3D the craft is moved 20 below the cap when it crosses it; in 2D it is held
				// at the cap.
				transform.position = new Vector3(transform.position.x,maxAltitude-20,transform.position.z);
			}
		}
		else
		{
			if(transform.position.y > maxAltitude2DGame)
			{
				transform.position = new Vector3(transform.position.x,maxAltitude2DGame,transform.position.z);
			}
		}
	}
	
	void  isFlying (bool isFlying){
		_isFlying = isFlying;
		if(infoMessages != null)
			infoMessages.text = "Flying : " + isFlying;
		
		// Any component on this object that handles _canShoot, such as the weapon scripts, follows
		// the flying state.
		this.gameObject.SendMessage("_canShoot", isFlying, SendMessageOptions.DontRequireReceiver);
	}
}
