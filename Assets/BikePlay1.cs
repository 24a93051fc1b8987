/*
 * Drives a computer-controlled motorbike along a waypoint loop. Awake reads the chosen level and
 * sound setting from PlayerPrefs and resets the static lap and waypoint counters. Start sets the
 * centre of mass, finds the scene's lean helper objects and collects the waypoints, all of which
 * Update needs. Once PlayerCar_Script.start is true, each Update calls NavigateTowardsWaypoint to
 * set SteerInput and brakeApply, then leans the body, picks motor torque and engine pitch by
 * speed, and plays steering animations. FixedUpdate handles angular drag and roll torque, and
 * triggers count laps and rings in static fields.
 */
using UnityEngine;
using System;

[Serializable]
public class BikePlay1:MonoBehaviour
{
	public Transform CoM;
	private float CurSpeed;
	private float MaxSpeed = 400;
	private float MinSpeed;
	private int[] Gears = new int[7]{15,30,60,120,240,350,400};
	private int CurGear;
	private float Torque = 40;
	private float MaxTorque = 1000;
	private float Freno = -20;
	public WheelCollider WheelF;
	public WheelCollider WheelR;
	public Transform WFmesh;
	public Transform WRmesh;
	public float SteerAngle;
	private float RotVal1;
	private float RotVal2;
	private Transform toCenter;
	public Transform toLeft;
	public Transform toRight;
	private float SteerInput;
	public float CurrentSpeed;
	public bool brakeApply;
	public bool anim;
	private bool animLeft;
	public Transform man;
	public int level = 1;
	[NonSerialized]
	public static int pointNo;
	[NonSerialized]
	public static int laps;
	[NonSerialized]
	public static   int CollNo;
	public AudioSource bikeSound;
	private GameObject waypointContainer;
	private Transform[] waypoints;
	[NonSerialized]
	public static  int currentWaypoint;
	public bool adShown;
	public float lean;
	public Quaternion origin;
	public Quaternion destination;
	public float speed = 0.01f;


	// Use this for initialization
	void Start ()
	{
		
		adShown = false;



		// The CoM child's local position becomes the rigidbody's centre of mass, and
		// OnCollisionEnter sets it again after hitting "Mesh".
		GetComponent<Rigidbody>().centerOfMass = CoM.localPosition;
		GetComponent<Rigidbody>().interpolation = RigidbodyInterpolation.Interpolate;

		// The scene must contain objects named "center", "left" and "right", because their
		// rotations are the targets the body leans toward.
		toCenter = GameObject.Find ("center").transform;
		toLeft = GameObject.Find ("left").transform;
		toRight = GameObject.Find ("right").transform;

		waypointContainer = GameObject.Find ("WayPointsContainer");
		GetWaypoints ();

		
	
		bikeSound = GetComponent<AudioSource> ();


}

	void Awake()
	{

		// The key is built from the world id, so World 2 reads "Level2Selected". Knockout mode
		// forces level 3, which has the widest steering tolerance in NavigateTowardsWaypoint.
		int wid = PlayerPrefs.GetInt ("World");
		level = PlayerPrefs.GetInt ("Level" + wid + "Selected");
		if (PlayerPrefs.GetInt ("Knockout") == 1)
			level = 3;

		// These fields are static, so they keep their values across scene loads unless they are
		// reset here.
		currentWaypoint = 0;
		laps = 0;

		if (PlayerPrefs.GetInt ("SoundOff") == 1)
						GetComponent<AudioSource>().Stop ();
				else
			GetComponent<AudioSource>().Play();

	
	}
	
	void FixedUpdate ()
	{
			
				// Above a CurSpeed of 50, rotation is damped harder (8) with the front wheel down
				// than in the air (3).
				if (CurSpeed > 50 && WheelF.isGrounded) {
						GetComponent<Rigidbody>().angularDrag = 8;
				} else if (CurSpeed > 50 && !WheelF.isGrounded) {
						new WaitForSeconds (1.5f);
			GetComponent<Rigidbody>().angularDrag = 3;
				}
				if (WheelF.isGrounded && WheelR.isGrounded) {
						// On the ground, a tilt over 45° lets device tilt apply a roll torque. In
						// the air, the A and D keys roll the bike instead.
						if (Vector3.Angle (Vector3.up, transform.up) > 45) {

								if (Input.acceleration.x != 0) {
					GetComponent<Rigidbody>().AddRelativeTorque (Vector3.forward * 5000 * Input.acceleration.x);
								} else {
					GetComponent<Rigidbody>().angularDrag = 8;
								}
						} else {
					GetComponent<Rigidbody>().angularDrag = 8;
						}
				} else {

						if (Input.GetKey (KeyCode.D)) {
				GetComponent<Rigidbody>().AddRelativeTorque (Vector3.back * 150);
						}
						
						if (Input.GetKey (KeyCode.A)) {
				GetComponent<Rigidbody>().AddRelativeTorque (Vector3.forward * 150);
						}
				}
		}

	void OnCollisionEnter (Collision collision)
	{  
		foreach (ContactPoint contact in collision.contacts) {
						// Touching a collider named "Mesh" stops spin and rear drive.
						if (contact.otherCollider.name.Equals ("Mesh")) {
				GetComponent<Rigidbody>().angularDrag = 0;	
				GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
								WheelR.motorTorque = 0;	
				GetComponent<Rigidbody>().centerOfMass = CoM.localPosition;
								
						}
				}
	}

	// Update is called once per frame
	void Update ()
	{

			if (PlayerCar_Script.start) {
			
			
				NavigateTowardsWaypoint ();
			
				CurrentSpeed = GetComponent<Rigidbody>().velocity.magnitude;
		
			
			

				// lean is reset to 0 each frame, so the slerp below moves only deltaTime*0.2 of
				// the way. At 60 fps that is about 0.0033 of the gap per frame.
				origin = transform.rotation;
				toCenter.rotation = Quaternion.identity;
				destination = toCenter.rotation;
			
				toLeft.rotation = Quaternion.Euler (new Vector3 (0, 50, toLeft.rotation.eulerAngles.x));
				toRight.rotation = Quaternion.Euler (new Vector3 (0, -50, toRight.rotation.eulerAngles.x));
				lean = 0;
				speed = 0.2f;

		// Halving the angular velocity every frame keeps physics spin from fighting the scripted
		// lean.
		GetComponent<Rigidbody>().angularVelocity = GetComponent<Rigidbody>().angularVelocity * 0.5f;

				Vector3 leanAngles;
				if (SteerInput < -0.005f || Input.GetAxis ("Horizontal") < -0.0015f) {
						// SteerInput of -0.5 gives a yaw offset of -7.5° and a roll of +25°.
						leanAngles = new Vector3 (0, transform.rotation.eulerAngles.y + (15 * SteerInput), 0 - SteerInput * 50);
						toLeft.rotation = Quaternion.Euler (leanAngles);
						destination = toLeft.rotation;
				} else if (SteerInput > 0.005f || Input.GetAxis ("Horizontal") > 0.0015f) {
						leanAngles = new Vector3 (0, transform.rotation.eulerAngles.y + (15 * SteerInput), 0 - SteerInput * 50);
						toRight.rotation = Quaternion.Euler (leanAngles);
						destination = toRight.rotation;
				} else {
						toCenter.rotation = Quaternion.Euler (new Vector3 (0, transform.rotation.eulerAngles.y, 0));
						destination = toCenter.rotation;
				}

				lean += Time.deltaTime * speed;
				transform.rotation = Quaternion.Slerp (origin, destination, lean); 


				// CurSpeed is three times the rigidbody speed, and the speed bands below use this
				// scaled value.
				CurSpeed = GetComponent<Rigidbody>().velocity.magnitude * 3;
		
				// The bands are separate ifs checked in rising order, so the last one that matches
				// wins. At CurSpeed 45 the bike ends in gear 4 with torque 50 and pitch 1+(5*2)/15
				// ≈ 1.67. At 800 rpm or more, drive is cut.
				if (WheelR.rpm < 800) {
						if (CurSpeed > 0) {
								CurGear = 1;
								WheelR.motorTorque = 35;
					bikeSound.pitch = 1 + (CurSpeed * 2)/15;
						}
			
						if (CurSpeed > 15) {
								CurGear = 2;
								WheelR.motorTorque = 40;
					bikeSound.pitch = 1 + ((CurSpeed-15) * 2)/15;
						}
			
						if (CurSpeed > 30) {
								CurGear = 3;
								WheelR.motorTorque = 45;
					bikeSound.pitch = 1 + ((CurSpeed-30) * 2)/15;
						}
			
						if (CurSpeed > 40) {
								CurGear = 4;
								WheelR.motorTorque = 50;
					bikeSound.pitch = 1 + ((CurSpeed-40) * 2)/15;
						}
			
						if (CurSpeed > 60) {
								CurGear = 4;
								WheelR.motorTorque = 55;
					bikeSound.pitch = 1 + ((CurSpeed-60) * 2)/20;
						}

				} else {
						WheelR.motorTorque = 0;
				}

				// While the rear wheel still turns above 15 rpm, braking replaces the band torque
				// with a reverse torque.
				if (brakeApply && WheelR.rpm > 15) {
						WheelR.motorTorque = -50;
				}

				// A knockout race ends after 3 laps. A brake torque of 200 then holds the bike.
				if (CoinAct.race_mode.Equals ("GameOver") || CoinAct.race_mode.Equals ("LevelComplete") || (PlayerPrefs.GetInt ("Knockout") == 1 && laps >= 3)) {
						if (!adShown) {

								adShown = true;

						}

						WheelR.brakeTorque = 200;
				}

				// SteerInput lies in [-1,1], so the front wheel turns at most ±30°.
				WheelF.steerAngle = 30 * SteerInput;

				// The anim flag plays a turn animation once per turn until steer returns near
				// centre or turns to the other side (animLeft).
				if (SteerInput * 10 > 0.4f && (anim == false || animLeft)) { 
						anim = true;
						animLeft = false;
			GetComponent<Animation>().Play ("SteerRight");
						man.GetComponent<Animation>().Play ("TurnRight");
				} else if (SteerInput * 10 < -0.4f && (anim == false || !animLeft)) {  
						anim = true;
						animLeft = true;
			GetComponent<Animation>().Play ("SteerLeft");
						man.GetComponent<Animation>().Play ("TurnLeft");
				} else if (SteerInput * 10 > -0.4f && SteerInput * 10 < 0.4f) {
						anim = false;
			GetComponent<Animation>().Play ("Idle");
			man.GetComponent<Animation>().Play ("Idle");
				}   					
		}	
	
	}

	void GetWaypoints ()
	{

		// GetComponentsInChildren includes the container itself, which is why the array has one
		// slot fewer and the container is skipped.
		UnityScript.Lang.Array transforms = (UnityScript.Lang.Array)waypointContainer.GetComponentsInChildren (typeof(Transform));
		waypoints = new Transform[transforms.Count - 1];
		int nWaypointCount = 0;
		pointNo = transforms.Count - 1;
		foreach (Transform currentTransform in transforms) {
			if (currentTransform != waypointContainer.transform) {
				waypoints [nWaypointCount] = currentTransform;
				nWaypointCount++;
			}
		}
	}
	public void NavigateTowardsWaypoint ()
	{
	
	
		
		// The waypoint is raised to the bike's height, so only the horizontal offset affects
		// steering.
		Vector3 RelativeWaypointPosition = transform.InverseTransformPoint (new Vector3 (waypoints [currentWaypoint].position.x, transform.position.y, waypoints [currentWaypoint].position.z));

		if (level == 1) {
			// x/magnitude is the sine of the bearing to the waypoint. Level 1 brakes beyond ±0.15
			// (about 8.6°), level 2 beyond ±0.3 (about 17.5°), and other levels beyond ±0.45
			// (about 26.7°).
			if (RelativeWaypointPosition.x / RelativeWaypointPosition.magnitude * 100 < 15 && RelativeWaypointPosition.x / RelativeWaypointPosition.magnitude * 100 > -15) {
				brakeApply = false;
			}
			else
				brakeApply = true;
				
		
		}

		else
		if (level == 2) {
			if (RelativeWaypointPosition.x / RelativeWaypointPosition.magnitude * 100 < 30 && RelativeWaypointPosition.x / RelativeWaypointPosition.magnitude * 100 > -30) {
				brakeApply = false;
			}
			else
				brakeApply = true;
		}
		else
		{
			if (RelativeWaypointPosition.x / RelativeWaypointPosition.magnitude * 100 < 45 && RelativeWaypointPosition.x / RelativeWaypointPosition.magnitude * 100 > -45) {
				brakeApply = false;
			}
			else
				brakeApply = true;
		}


		SteerInput = RelativeWaypointPosition.x / RelativeWaypointPosition.magnitude;



		
		
		

		// Within 2 units the target advances. With 10 waypoints, reaching the one named "point10"
		// wraps back to index 0.
		if (RelativeWaypointPosition.magnitude < 2) {
								
				
			if (waypoints [currentWaypoint].name.Equals ("point" + pointNo))
				currentWaypoint = 0;
			else
				currentWaypoint++;
			
			
						
					
				}
			
				
		
	}
	
	void OnTriggerEnter (Collider collider)
	{
				
				// Laps and ring pickups are matched by the trigger's object name and stored in
				// static counters.
				if (collider.name.Equals ("finishLine")) {
			laps = laps+1;
				}
		if (collider.name.Equals ("ring")) {
						CollNo = CollNo + 1;
				}
		
		
		
	}
	
}
