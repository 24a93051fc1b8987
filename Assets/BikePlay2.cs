/*
 * Drives a motorbike Rigidbody along a chain of waypoints. Awake picks a difficulty level from
 * PlayerPrefs, and Start finds the scene objects and waypoints. Each Update, once
 * PlayerCar_Script.start is set, it does four things: it steers toward the current waypoint,
 * brakes when the bearing is too wide for the level, leans the body, and sets motor torque, engine
 * pitch and rider animations. FixedUpdate only adjusts angular drag and adds recovery torque,
 * using the CurSpeed value from the last Update. The static lap, waypoint and ring counters are
 * shared by every instance and are also changed by the trigger callbacks.
 */
using UnityEngine;

[System.Serializable]
public class BikePlay2 : MonoBehaviour {
	public Transform CoM;
	
/// <summary>
/// Rigidbody speed times 3. Update writes it and FixedUpdate reads it.
/// </summary>
private float CurSpeed;
private float MaxSpeed = 400;

	private float MinSpeed ;
	int[] Gears = new int[7]{15,30,60,120,240,350,400} ;
private int CurGear;
float Torque = 40;
float MaxTorque = 1000;
 float Freno = -20;
 public WheelCollider WheelF;
 public WheelCollider WheelR;
 public Transform WFmesh;
  public Transform WRmesh;
 public float SteerAngle;
 float RotVal1;
 float RotVal2;
	Transform toCenter;
 public Transform toLeft;
 public Transform toRight;
 float SteerInput;
 public float CurrentSpeed ;
 public bool brakeApply;
 public	bool anim;
	bool animLeft;
	public Transform man;
	
	
	public int level=1;

	/// <summary>
	/// Static, so every bike shares these. Awake resets currentWaypoint and laps but leaves CollNo
	/// and pointNo unchanged.
	/// </summary>
	public static int pointNo;
	public static int laps;
	public static int CollNo;
	private GameObject waypointContainer;
	private Transform[] waypoints;

	public static int currentWaypoint;
	
	public AudioSource bikeSound;
	public bool adShown;
	// Use this for initialization
	void Start () {
		adShown = false;
		GetComponent<Rigidbody>().centerOfMass=CoM.localPosition;
		GetComponent<Rigidbody>().interpolation=RigidbodyInterpolation.Interpolate;
		toCenter=GameObject.Find("center").transform;  
		toLeft = GameObject.Find("left").transform;
		toRight = GameObject.Find("right").transform;
	
		waypointContainer = GameObject.Find("WayPointsContainer");
		bikeSound = GetComponent<AudioSource>();
		GetWaypoints();
	}

	/// <summary>
	/// The level comes from the "Level&lt;world&gt;Selected" key for the saved world, and Knockout
	/// mode forces level 3. Update can raise it again from the "good" key.
	/// </summary>
	void Awake()
	{
		int w=UnityEngine.PlayerPrefs.GetInt("World");
		level=UnityEngine.PlayerPrefs.GetInt("Level"+w +"Selected");
		if(UnityEngine.PlayerPrefs.GetInt("Knockout")==1)
			level=3;
		currentWaypoint=0;
		laps=0;
		if(UnityEngine.PlayerPrefs.GetInt("SoundOff")==1)
			GetComponent<AudioSource>().Stop();
		else
			GetComponent<AudioSource>().Play();
	}
	
	void FixedUpdate () {
		// Above speed 50, angular drag is 8 with the front wheel grounded and 3 in the air.
		if(CurSpeed>50 && WheelF.isGrounded){
			GetComponent<Rigidbody>().angularDrag=8;
			
			
		}else
		if(CurSpeed>50 && !WheelF.isGrounded){
			new WaitForSeconds(1.5f);			GetComponent<Rigidbody>().angularDrag=3;
		}
		
		
		// With both wheels down and the bike tilted past 45°, device tilt adds strong roll torque
		// to right it. Otherwise angular drag is held at 8.
		if(WheelF.isGrounded && WheelR.isGrounded){
			if(Vector3.Angle(Vector3.up,transform.up)>45 && Input.acceleration.x!=0)
					GetComponent<Rigidbody>().AddRelativeTorque(Vector3.forward* 5000 *Input.acceleration.x);
					else
			GetComponent<Rigidbody>().angularDrag=8;
		}
		else{
			// In the air, the D and A keys roll the bike back or forward at a fixed 150.
			if(Input.GetKey(KeyCode.D))
				GetComponent<Rigidbody>().AddRelativeTorque(Vector3.back* 150);
			if(Input.GetKey(KeyCode.A))
				GetComponent<Rigidbody>().AddRelativeTorque(Vector3.forward* 150);

		}

	}

	/// <summary>
	/// Any contact with an object named "Mesh" cancels spin and motor torque. Update sets the
	/// torque again on the next frame.
	/// </summary>
	void OnCollisionEnter(Collision collision){
		foreach(ContactPoint contact in collision.contacts)
			if(contact.otherCollider.name.Equals ("Mesh")){
				GetComponent<Rigidbody>().angularDrag=0;
				GetComponent<Rigidbody>().angularVelocity=Vector3.zero;
				WheelR.motorTorque=0;
				GetComponent<Rigidbody>().centerOfMass=CoM.localPosition;
			}
	}
	public float lean;
	public Quaternion origin;
	public Quaternion destination;
	public float speed =0.01f;

	void Update () {
	
		// Checked every frame, so a "good" value above 5 or above 2 overrides the level chosen in
		// Awake.
		if(UnityEngine.PlayerPrefs.GetInt("good")>5)
			level=3;
		else if(UnityEngine.PlayerPrefs.GetInt("good")>2)
			level=2;

		if(PlayerCar_Script.start){
		NavigateTowardsWaypoint();
	
		
		CurrentSpeed = GetComponent<Rigidbody>().velocity.magnitude;
		origin=transform.rotation;
		
		toCenter.rotation = Quaternion.identity;
		destination=toCenter.rotation;
		toLeft.rotation = Quaternion.Euler(new Vector3(0,50,toLeft.rotation.eulerAngles.x));
		toRight.rotation = Quaternion.Euler(new Vector3(0,-50,toRight.rotation.eulerAngles.x));

		lean=0;
			// lean restarts at 0 each frame, so the Slerp factor is 4·deltaTime. At 60 fps that is
			// about 0.067, moving the body roughly 6.7% toward the target per frame.
			speed =4;
		GetComponent<Rigidbody>().angularVelocity=GetComponent<Rigidbody>().angularVelocity*0.5f;
		
		if(SteerInput < -0.005  || Input.GetAxis ("Horizontal") >=-0.0015){
			// For SteerInput 0.5, yaw is the current heading plus 7.5° and roll is −25°.
			Vector3 leanAngles=new Vector3(0,transform.rotation.eulerAngles.y+15*SteerInput ,0-SteerInput *50);
			toLeft.rotation = Quaternion.Euler(leanAngles);
			
			destination=toLeft.rotation;
		}
		else if(SteerInput > 0.005  || Input.GetAxis ("Horizontal") <= 0.0015){
			
			Vector3 leanAngles=new Vector3(0,transform.rotation.eulerAngles.y+15*SteerInput ,0-SteerInput*50);
			toRight.rotation = Quaternion.Euler(leanAngles);
			
			destination=toRight.rotation;
		}
		
		else
		{	
			
			toCenter.rotation = Quaternion.Euler(new Vector3(0,transform.rotation.eulerAngles.y,0));
			
			destination=toCenter.rotation;
		}
		lean+=Time.deltaTime*speed;
			transform.rotation = Quaternion.Slerp(origin,destination, lean);
		
		
		// Each later speed band overwrites the earlier one, so pitch restarts near 1 at each band
		// edge. At CurSpeed 45 it is 1+5·2/15 ≈ 1.67. Torque is always 75 below the rpm limit.
		CurSpeed = GetComponent<Rigidbody>().velocity.magnitude*3f;
		if(WheelR.rpm<MaxSpeed){
		if(CurSpeed>0){
			CurGear=1;
			WheelR.motorTorque= 75;
				bikeSound.pitch=1+CurSpeed*2/15;
		};
		if(CurSpeed>15){
			CurGear=2;
			WheelR.motorTorque= 75;
				bikeSound.pitch=1+(CurSpeed-15)*2/15;
		};
		if(CurSpeed>30){
			CurGear=3;
			WheelR.motorTorque= 75;
				bikeSound.pitch=1+(CurSpeed-30)*2/15;
		}
		
		
		if(CurSpeed>40){
			CurGear=4;
			WheelR.motorTorque= 75;
				bikeSound.pitch=1+(CurSpeed-40)*2/15;
		}
		if(CurSpeed>60){
			CurGear=4;
			WheelR.motorTorque= 75;
				bikeSound.pitch=1+(CurSpeed-60)*2/20;
		}
		}
		else
			WheelR.motorTorque= 0;
		
		
		// Braking replaces the 75 drive torque with −50, but only once rear rpm is above 15.
		if(brakeApply && WheelR.rpm >15)
		WheelR.motorTorque=-50;
		// && binds tighter than ||, so the lap count only matters in Knockout mode. Either
		// race_mode value stops the bike on its own.
		if(CoinAct.race_mode.Equals("GameOver")
		 || CoinAct.race_mode.Equals("LevelComplete")
		 || UnityEngine.PlayerPrefs.GetInt("Knockout")==1 && laps >= 3){
			if(!adShown){
				adShown = true;
			}
			WheelR.brakeTorque=200;
		}
		
		
		// SteerInput lies between −1 and 1, so the front wheel turns at most ±30°.
		WheelF.steerAngle= 30 *  SteerInput;
	
	// SteerInput*10 > 0.4 means SteerInput > 0.04. The anim flag keeps the clip from restarting
	// every frame; animLeft lets a turn to the other side start its own clip.
	if(SteerInput  * 10 > 0.4 && (!anim || animLeft)){
		anim=true;
		animLeft=false;
		GetComponent<Animation>().Play("SteerRight");
		man.GetComponent<Animation>().Play("TurnRight");
	}
	else
		if(SteerInput*10 < -0.4 && (!anim || !animLeft)){
			anim=true;
			animLeft=true;
			GetComponent<Animation>().Play("SteerLeft");
			man.GetComponent<Animation>().Play("TurnLeft");
		}
		else
			if(SteerInput*10 > -0.4 && SteerInput*10 < 0.4){
				anim=false;
				GetComponent<Animation>().Play("Idle");
				man.GetComponent<Animation>().Play("Idle");
			}
		}
	}
	
	public virtual void  GetWaypoints (){
		var children = waypointContainer.GetComponentsInChildren<Transform>();
		
		// GetComponentsInChildren includes the container itself, hence the −1. Deeper descendants
		// are included too.
		waypoints = new Transform[children.Length - 1];
		
		int childIndex = 0;
		pointNo=children.Length-1;
		 foreach(Transform child in children) {
			if (child!=waypointContainer.transform){
				waypoints[childIndex] = child;
				childIndex++;
			}
		 } 
	}
	
	
	
	public virtual void  NavigateTowardsWaypoint (){
		// Find the direction the the current waypoint is in
		Vector3 relativeWaypointPosition = transform.InverseTransformPoint (new Vector3(waypoints[currentWaypoint].position.x,transform.position.y,waypoints[currentWaypoint].position.z));

		// The ratio is the sine of the bearing to the waypoint, times 100. The limits 15, 30 and
		// 45 allow about 8.6°, 17.5° and 26.7° before braking, so higher levels brake less.
		if(level==1){
			if(relativeWaypointPosition.x / relativeWaypointPosition.magnitude*100 < 15  && relativeWaypointPosition.x / relativeWaypointPosition.magnitude*100 >-15)
				brakeApply=false;
			else
				brakeApply=true;
		}
		else if(level==2){
			if(relativeWaypointPosition.x / relativeWaypointPosition.magnitude*100 < 30  && relativeWaypointPosition.x / relativeWaypointPosition.magnitude*100 >-30)
				brakeApply=false;
			else
				brakeApply=true;
		}
		else{
			if(relativeWaypointPosition.x / relativeWaypointPosition.magnitude*100 < 45  && relativeWaypointPosition.x / relativeWaypointPosition.magnitude*100 >-45)
				brakeApply=false;
			else
				brakeApply=true;
		}
		// Uses the waypoint position flattened to the bike's height, so height differences do not
		// affect steering.
		SteerInput = relativeWaypointPosition.x / relativeWaypointPosition.magnitude;
		
		// A waypoint counts as reached within 2 units. The one named "point"+pointNo wraps the
		// index back to 0.
		if(relativeWaypointPosition.magnitude<2){
			if(waypoints[currentWaypoint].name.Equals("point"+pointNo))
				currentWaypoint=0;
			else
				currentWaypoint++;
		}
	}
	
	/// <summary>
	/// Matched by object name, so every entry into a finishLine or ring trigger adds to the shared
	/// count.
	/// </summary>
	void OnTriggerEnter(Collider  collider){
		if(collider.name.Equals("finishLine")){
			laps++;
		}
		if(collider.name.Equals("ring")){
			CollNo++;
		}
	}
}
