/*
 * Drives a player car through WheelColliders, steers it with an on-screen wheel turned by touch,
 * times the run, counts lives lost to collisions, and shows end-of-run dialogs drawn with
 * immediate-mode GUI and slid in with LeanTween. Start picks the time limit from the scene index,
 * loads textures and lays out every rectangle as a fraction of the screen size. Update reads
 * touches through TouchTracker objects, turns the steering wheel, applies torque, steering and
 * gear changes, and handles pause. OnGUI calls showGUI, which advances the timer, turns the flags
 * isCrashed, levelCompleted, timeOver and isPaused into one dialog, and draws the driving
 * controls. State is also shared through the string CoinAct.race_mode and through static fields
 * such as isSteering, rect and currentWaypoint.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class PlayerCar_Script : MonoBehaviour
{
	public WheelCollider FrontLeftWheel;
	public WheelCollider FrontRightWheel;
	public WheelCollider BackLeftWheel;
	public WheelCollider BackRightWheel;
	/// <summary>
	/// Indexed by CurrentGear, and Update divides EngineTorque by the current entry, so it must
	/// hold at least one element.
	/// </summary>
	public float[] GearRatio;
	/// <summary>
	/// Index into GearRatio, changed only by ShiftGears.
	/// </summary>
	private int CurrentGear;
	public float EngineTorque;
	/// <summary>
	/// ShiftGears looks for a higher gear when EngineRPM reaches this value (3000) and a lower one
	/// at MinEngineRPM (1500).
	/// </summary>
	private float MaxEngineRPM;
	private float MinEngineRPM;
	private float EngineRPM;
	public AudioClip CarAccelerationClip;
	public AudioClip CrashClip;
	private bool isCrashed;
	private bool levelCompleted;
	private bool timeOver;
	public GUIStyle crashButtonsGUI;
	private bool isPaused;
	public bool ShowAds;
	[NonSerialized]
	public static bool isSteering;
	public Rect steeringArea;
	[NonSerialized]
	public static Rect movementBtnsRect;
	public Rect btnForwardRect;
	public Rect btnBackwardRect;
	public Rect btnBrakeRect;
	public Rect tglbtnParkingRect;
	public GUIStyle tglbtnStyle;
	private Texture ForwardButtonNormalText;
	private Texture ForwardButtonActiveText;
	private Texture BrakeButtonNormalText;
	private Texture BrakeButtonActiveText;
	private Texture ParkingToggleBtn;
	private Texture ReverseToggleBtn;
	public bool ForwardButtonPressed;
	public bool BackwardButtonPressed;
	public bool BrakeButtonPressed;
	public bool isParkingGear;
	public float rotAngle;
	public Texture2D steeringTexture;
	private Vector2 size;
	public Vector2 pos;
	[NonSerialized]
	public static Rect rect;
	public Vector2 pivot;
	/// <summary>
	/// Scales the motor torque on both front wheels.
	/// </summary>
	public float yAxis;
	/// <summary>
	/// Set only by SetWheelRotation as wheelAngle / 125; Update multiplies it by 10 to get the
	/// steer angle.
	/// </summary>
	public float xAxis;
	public GUIStyle textStyle;
	/// <summary>
	/// Holds whole seconds elapsed since level load plus one, rewritten by showGUI while play is
	/// running and frozen while paused.
	/// </summary>
	private int startTime;
	/// <summary>
	/// Time limit in seconds; the seconds left are timeDuration - startTime.
	/// </summary>
	private double timeDuration;
	public ArrayList trackers;
	public Hashtable trackerLookup;
	/// <summary>
	/// Lets each dialog start its slide-in tween once; Start sets it back to true.
	/// </summary>
	private bool firstStart;
	private float animationTime;
	public Texture2D Star;
	public Texture2D StarActive;
	public Texture2D DialogTexture;
	public Texture2D TitleTexture;
	private float w;
	private float h;
	private LTRect Star1Rect;
	private LTRect Star2Rect;
	private LTRect Star3Rect;
	private LTRect Star1ActiveRect;
	private LTRect Star2ActiveRect;
	private LTRect Star3ActiveRect;
	private LTRect DialogBoxRect;
	private LTRect DialogBoxFRect;
	private LTRect DialogBoxPRect;
	private LTRect LevelsMenuRect;
	private LTRect LevelsMenuFRect;
	private LTRect LevelsMenuPRect;
	private LTRect RestartLevelRect;
	private LTRect NextLevelRect;
	private LTRect NextLevelPRect;
	private LTRect RestartLevelFRect;
	private LTRect ResumeRect;
	private LTRect ResumePRect;
	private LTRect GroupRect;
	private LTRect CameraRect;
	private LTRect PausedRect;
	public GUIStyle LevelsButtonStyle;
	public GUIStyle RestartButtonStyle;
	public GUIStyle ResumeButtonStyle;
	public GUIStyle NextButtonStyle;
	public GUIStyle CameraButtonStyle;
	public Texture2D NormalViewTex;
	public Texture2D BirdViewTex;
	public Texture2D HudViewTex;
	[NonSerialized]
	public static bool CameraViewChanged;
	public int Etimer;
	/// <summary>
	/// Copy of startTime taken when the game is paused, used to extend timeDuration on resume.
	/// </summary>
	public int timer;
	private GameObject BrakeIndicators;
	/// <summary>
	/// Clamp for wheelAngle in either direction, in degrees, so the wheel can turn more than a full
	/// circle.
	/// </summary>
	public float maximumAngle;
	public Vector2 deltaPivot;
	/// <summary>
	/// Degrees per second at which the wheel returns to centre when not steered.
	/// </summary>
	public float wheelFreeSpeed;
	public float wheelAngle;
	public Vector2 wheelCenter;
	public float wheelTempAngle;
	public Vector2 touchPosition;
	public bool Pause;
	public GUITexture Chances;
	public Texture three;
	public Texture two;
	public Texture one;
	public Texture zero;
	public int TotalChance;
	/// <summary>
	/// Time.time of the last RedBlock hit that cost a life.
	/// </summary>
	public float lastTime;
	/// <summary>
	/// Makes the interstitial show at most once per car instance, whether the run ended in a crash
	/// or any other way.
	/// </summary>
	public bool isDeathAds;
	public Texture timeBar;
	public GUITexture level;
	public GUIText level_No;
	public GUIText text;
	[NonSerialized]
	public static float time;
	public GUIText timeText;
	[NonSerialized]
	public static int count;
	[NonSerialized]
	public static string timeStr;
	public int pointNo;
	[NonSerialized]
	public static int currentWaypoint;
	private GameObject waypointContainer;
	private Transform[] waypoints;
	[NonSerialized]
	public static bool start;

	public PlayerCar_Script()
	{
		EngineTorque = 500f;
		MaxEngineRPM = 3000f;
		MinEngineRPM = 1500f;
		isParkingGear = true;
		size = new Vector2(280, 280);
		timeDuration = 90;
		trackers = new ArrayList();
		trackerLookup = new Hashtable();
		firstStart = true;
		animationTime = 0.4f;
		w = Screen.width;
		h = Screen.height;
		maximumAngle = 500f;
		deltaPivot = Vector2.zero;
		wheelFreeSpeed = 350f;
		isDeathAds = true;
	}

	public virtual void Awake()
	{
		startTime = (int)Time.time;
	}

	public virtual void Start()
	{
		waypointContainer = GameObject.Find("WayPointsContainer");
		GetWaypoints();
		start = true;
		int loadedLevel = Application.loadedLevel;
		// Time limit per scene build index: 90 s for 13, 14 and 21 to 24, 60 s for the other
		// listed indexes; any other index keeps the 90 s set in the constructor.
		if (loadedLevel == 1)
		{
			timeDuration = 60;
		}
		else if (loadedLevel == 2)
		{
			timeDuration = 60;
		}
		else if (loadedLevel == 3)
		{
			timeDuration = 60;
		}
		else if (loadedLevel == 4)
		{
			timeDuration = 60;
		}
		else if (loadedLevel == 5)
		{
			timeDuration = 60;
		}
		else if (loadedLevel == 6)
		{
			timeDuration = 60;
		}
		else if (loadedLevel == 7)
		{
			timeDuration = 60;
		}
		else if (loadedLevel == 8)
		{
			timeDuration = 60;
		}
		else if (loadedLevel == 9)
		{
			timeDuration = 60;
		}
		else if (loadedLevel == 10)
		{
			timeDuration = 60;
		}
		else if (loadedLevel == 11)
		{
			timeDuration = 60;
		}
		else if (loadedLevel == 12)
		{
			timeDuration = 60;
		}
		else if (loadedLevel == 13)
		{
			timeDuration = 90;
		}
		else if (loadedLevel == 14)
		{
			timeDuration = 90;
		}
		else if (loadedLevel == 15)
		{
			timeDuration = 60;
		}
		else if (loadedLevel == 16)
		{
			timeDuration = 60;
		}
		else if (loadedLevel == 17)
		{
			timeDuration = 60;
		}
		else if (loadedLevel == 18)
		{
			timeDuration = 60;
		}
		else if (loadedLevel == 19)
		{
			timeDuration = 60;
		}
		else if (loadedLevel == 20)
		{
			timeDuration = 60;
		}
		else if (loadedLevel == 21)
		{
			timeDuration = 90;
		}
		else if (loadedLevel == 22)
		{
			timeDuration = 90;
		}
		else if (loadedLevel == 23)
		{
			timeDuration = 90;
		}
		else if (loadedLevel == 24)
		{
			timeDuration = 90;
		}
		// Resets run state, including the static CameraViewChanged, which would otherwise keep its
		// value across scene loads.
		firstStart = true;
		isCrashed = false;
		levelCompleted = false;
		timeOver = false;
		isPaused = false;
		CameraViewChanged = false;
		ShowAds = false;
		ParkingToggleBtn = (Texture)Resources.Load("parking");
		ReverseToggleBtn = (Texture)Resources.Load("reverse");
		BrakeButtonNormalText = (Texture)Resources.Load("brakes-off");
		BrakeButtonActiveText = (Texture)Resources.Load("brakes-on");
		ForwardButtonNormalText = (Texture)Resources.Load("accel-off");
		ForwardButtonActiveText = (Texture)Resources.Load("accel-on");
		steeringTexture = (Texture2D)Resources.Load("Steering");
		BrakeIndicators = GameObject.Find("BackLights");
		GameObject.Find("StartEngineAudioSource").audio.Play();
		// Scaling the projection's x by -1 flips the mirror camera's image horizontally, as a
		// rear-view mirror shows it.
		transform.FindChild("MirrorCamera").gameObject.SetActive(false);
		Matrix4x4 projectionMatrix = transform.FindChild("MirrorCamera").camera.projectionMatrix;
		projectionMatrix *= Matrix4x4.Scale(new Vector3(-1, 1, 1));
		transform.FindChild("MirrorCamera").camera.projectionMatrix = projectionMatrix;
		// The centre of mass is in local space; setting its y to 0.2 fixes how high the car's mass
		// sits.
		Vector3 centerOfMass = rigidbody.centerOfMass;
		centerOfMass.y = 0.2f;
		rigidbody.centerOfMass = centerOfMass;
		UpdateSettings();
		Screen.orientation = ScreenOrientation.LandscapeLeft;
		w = Screen.width;
		h = Screen.height;
		// Sizes are fractions of the screen: with w = 1280 each inactive star is 0.06 * 1280 =
		// 76.8 pixels square.
		Star1Rect = new LTRect(0.38f * w, 0.285f * h, 0.06f * w, 0.06f * w);
		Star2Rect = new LTRect(0.48f * w, 0.3f * h, 0.06f * w, 0.06f * w);
		Star3Rect = new LTRect(0.58f * w, 0.285f * h, 0.06f * w, 0.06f * w);
		// Active stars start very large (0.9 * w square) and near the bottom of the screen;
		// ShowDialog hides and repositions them.
		Star1ActiveRect = new LTRect(-0.4f * w, 0.99f * h, 0.9f * w, 0.9f * w);
		Star2ActiveRect = new LTRect(-0.4f * w, 0.99f * h, 0.9f * w, 0.9f * w);
		Star3ActiveRect = new LTRect(-0.4f * w, 0.99f * h, 0.9f * w, 0.9f * w);
		CameraRect = new LTRect(0.9f * w, 0.01f * h, 0.09f * w, 0.09f * w);
		steeringArea = new Rect(0, 0, 400, h);
		movementBtnsRect = new Rect(0.6f * w, 0.35f * h, 0.4f * w, 0.7f * h);
		btnForwardRect = new Rect(0.88f * w, 0.7f * h, 0.1f * w, 0.25f * h);
		btnBrakeRect = new Rect(0.735f * w, 0.75f * h, 0.125f * w, 0.18f * h);
		btnBackwardRect = new Rect(0.67f * w, 0.88f * h, 0.1f * w, 0.1f * h);
		tglbtnParkingRect = new Rect(0.89f * w, 0.25f * h, 0.08f * w, 0.25f * w);
		// The dialog group starts at 0.8 * w, mostly off the right edge, and is tweened to x = 0
		// when a dialog opens.
		GroupRect = new LTRect(0.8f * w, 0, w, h);
		// Centred box: x = 0.5w - 0.25w = 0.25w; with h = 720, y = 360 - 288 = 72 and height 576.
		DialogBoxRect = new LTRect(0.5f * w - 0.5f * (0.5f * w), 0.5f * h - 0.5f * (0.8f * h), 0.5f * w, 0.8f * h);
		DialogBoxPRect = new LTRect(0.5f * w - 0.5f * (0.5f * w), 0.5f * h - 0.5f * (0.7f * h), 0.5f * w, 0.7f * h);
		DialogBoxFRect = new LTRect(0.5f * w - 0.5f * (0.5f * w), 0.5f * h - 0.5f * (0.55f * h), 0.5f * w, 0.55f * h);
		// Buttons along the bottom of their dialog box: Levels, Restart and Next in the Success box, Levels and
		// Restart in the Crashed and TimeOver one.
		LevelsMenuRect = new LTRect(0.3f * w, 0.7f * h, 0.12f * w, 0.12f * h);
		RestartLevelRect = new LTRect(0.44f * w, 0.7f * h, 0.12f * w, 0.12f * h);
		NextLevelRect = new LTRect(0.58f * w, 0.7f * h, 0.12f * w, 0.12f * h);
		LevelsMenuFRect = new LTRect(0.32f * w, 0.6f * h, 0.12f * w, 0.12f * h);
		RestartLevelFRect = new LTRect(0.56f * w, 0.6f * h, 0.12f * w, 0.12f * h);
		deltaPivot = Vector2.zero;
		// Steering angles are measured around this centre, taken from the pivot that
		// UpdateSettings computed.
		wheelCenter = pivot;
		three = Resources.Load("three") as Texture;
		two = Resources.Load("two") as Texture;
		one = Resources.Load("one") as Texture;
		zero = Resources.Load("zero") as Texture;
		TotalChance = 3;
	}

	public virtual void Update()
	{
		Debug.Log("DALta yam razai alaka");
		NavigateTowardsWaypoint();
		// Normal driving runs until race_mode contains "LevelComplete"; after that every wheel
		// gets 800 brake torque.
		if (!CoinAct.race_mode.Contains("LevelComplete"))
		{
			// Drag grows with speed, e.g. 25 m/s gives a drag of 0.1.
			rigidbody.drag = rigidbody.velocity.magnitude / 250;
			// Average rear-wheel rpm times the current ratio; it must be computed before
			// ShiftGears reads it.
			EngineRPM = (BackRightWheel.rpm + BackLeftWheel.rpm) / 2 * GearRatio[CurrentGear];
			ShiftGears();
			// Front-wheel drive: with ratio 2 and yAxis 1, torque is 500 / 2 = 250; a higher ratio
			// gives less torque.
			FrontLeftWheel.motorTorque = EngineTorque / GearRatio[CurrentGear] * yAxis;
			FrontRightWheel.motorTorque = EngineTorque / GearRatio[CurrentGear] * yAxis;
			FrontLeftWheel.steerAngle = 10 * xAxis;
			FrontRightWheel.steerAngle = 10 * xAxis;
			// Brake torque is cleared every driving frame.
			FrontLeftWheel.brakeTorque = 0;
			FrontRightWheel.brakeTorque = 0;
			BackLeftWheel.brakeTorque = 0;
			BackRightWheel.brakeTorque = 0;
			// Clamping z to [0, 0] always yields 0, so the car's roll is reset each frame and only
			// pitch and yaw stay.
			Vector3 eulerAngles = new Vector3(transform.rotation.eulerAngles.x, transform.rotation.eulerAngles.y, Mathf.Clamp(transform.rotation.eulerAngles.z, 0, 0));
			Quaternion rotation = transform.rotation;
			rotation.eulerAngles = eulerAngles;
			transform.rotation = rotation;
			Debug.Log(transform.rotation.eulerAngles.z);
			// Each tracker is cleaned first; any tracker whose isDirty is false after the touch
			// pass below gets ended.
			foreach (TouchTracker tracker in trackers)
			{
				tracker.Clean();
			}
			int i = 0;
			Touch[] touches = Input.touches;
			while (i < touches.Length)
			{
				// Hashtable returns null for an unknown key, so a new finger starts a tracker
				// through BeginTracking.
				TouchTracker tracker = trackerLookup[touches[i].fingerId] as TouchTracker;
				if (tracker != null)
				{
					tracker.Update(touches[i]);
				}
				else
				{
					tracker = BeginTracking(touches[i]);
				}
				if (touches[i].phase == TouchPhase.Ended)
				{
					EndTracking(tracker);
				}
				i++;
			}
			// Stale trackers go into a separate list because EndTracking removes from trackers,
			// and changing an ArrayList during its foreach throws.
			ArrayList staleTrackers = new ArrayList();
			foreach (TouchTracker tracker in trackers)
			{
				if (!tracker.isDirty)
				{
					staleTrackers.Add(tracker);
				}
			}
			foreach (TouchTracker tracker in staleTrackers)
			{
				EndTracking(tracker);
			}
			// Escape toggles pause. Resuming adds the paused time to the limit: paused with
			// startTime 20 and resumed at 35 s adds 15 seconds.
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				isPaused = !isPaused;
				if (isPaused)
				{
					isPaused = true;
					timer = startTime;
					transform.rigidbody.Sleep();
				}
				else if (!isPaused)
				{
					isPaused = false;
					CameraViewChanged = false;
					timeDuration += Time.timeSinceLevelLoad - timer;
				}
			}
			if (PlayerCar_Script.isSteering)
			{
				// Touch positions have their origin at the bottom left and GUI positions at the
				// top left, so y is flipped to match wheelCenter.
				touchPosition = new Vector2(touchPosition.x, Screen.height - touchPosition.y);
				// Vector2.Angle is unsigned (0 to 180) from straight up, so which side of the
				// centre the finger is on sets the direction.
				float fingerAngle = Vector2.Angle(Vector2.up, touchPosition - wheelCenter);
				// A finger within 20 pixels of the centre does not turn the wheel.
				if (!(Vector2.Distance(touchPosition, wheelCenter) <= 20f))
				{
					if (!(touchPosition.x <= wheelCenter.x))
					{
						// Right of centre the change is subtracted: fingerAngle 60 after 50 gives
						// wheelAngle -= 10.
						wheelAngle -= fingerAngle - wheelTempAngle;
					}
					else
					{
						wheelAngle += fingerAngle - wheelTempAngle;
					}
				}
				if (!(wheelAngle <= maximumAngle))
				{
					wheelAngle = maximumAngle;
				}
				else if (!(wheelAngle >= -maximumAngle))
				{
					wheelAngle = -maximumAngle;
				}
				SetWheelRotation(wheelAngle);
				// Kept so the next frame turns the wheel only by the change in finger angle.
				wheelTempAngle = fingerAngle;
			}
			else if (!Mathf.Approximately(0, wheelAngle))
			{
				// Without a finger, the wheel returns to 0 by up to wheelFreeSpeed * deltaTime,
				// e.g. 350 * 0.02 = 7 degrees; a step larger than what is left snaps it to 0
				// instead of overshooting.
				float step = wheelFreeSpeed * Time.deltaTime;
				if (!(Mathf.Abs(step) <= Mathf.Abs(wheelAngle)))
				{
					wheelAngle = 0;
				}
				else
				{
					if (!(wheelAngle <= 0))
					{
						wheelAngle -= step;
					}
					else
					{
						wheelAngle += step;
					}
				}
				SetWheelRotation(wheelAngle);
			}
		}
		else
		{
			FrontLeftWheel.brakeTorque = 800;
			FrontRightWheel.brakeTorque = 800;
			BackLeftWheel.brakeTorque = 800;
			BackRightWheel.brakeTorque = 800;
		}
	}

	/// <summary>
	/// Both values come from the wheelAngle field: wheelAngle 250 gives xAxis 2 and a 20 degree
	/// steer angle in Update.
	/// </summary>
	public virtual void SetWheelRotation(float WheelAngle)
	{
		rotAngle = wheelAngle;
		xAxis = wheelAngle / 125;
	}

	/// <summary>
	/// A RedBlock hit costs a life only if 1.5 s have passed since the last counted one, e.g. hits
	/// at 10.0 s and 11.0 s count once. The third counted hit sets GameOver; touching "win" sets
	/// LevelComplete.
	/// </summary>
	public virtual void OnCollisionEnter(Collision collision)
	{
		if (collision.gameObject.name == "RedBlock")
		{
			float sinceLastHit = Time.time - lastTime;
			if (!(sinceLastHit < 1.5f))
			{
				TotalChance--;
				lastTime = Time.time;
				if (TotalChance == 2)
				{
					Chances.texture = two;
				}
				else if (TotalChance == 1)
				{
					Chances.texture = one;
				}
				else if (TotalChance == 0)
				{
					isCrashed = true;
					CoinAct.race_mode = "GameOver";
					Chances.texture = zero;
					if (isDeathAds)
					{
						HZInterstitialAd.show(string.Empty);
						isDeathAds = false;
					}
				}
			}
		}
		if (collision.gameObject.name == "win")
		{
			levelCompleted = true;
			CoinAct.race_mode = "LevelComplete";
		}
	}

	/// <summary>
	/// At or above MaxEngineRPM it takes the lowest gear whose front-right rpm times ratio stays
	/// under the maximum; at or below MinEngineRPM, the highest gear that stays above the minimum.
	/// If no gear fits, the gear stays the same; both checks can run in one call.
	/// </summary>
	public virtual void ShiftGears()
	{
		int gear;
		if (!(EngineRPM < MaxEngineRPM))
		{
			gear = CurrentGear;
			for (int i = 0; i < GearRatio.Length; i++)
			{
				if (!(FrontRightWheel.rpm * GearRatio[i] >= MaxEngineRPM))
				{
					gear = i;
					break;
				}
			}
			CurrentGear = gear;
		}
		if (!(EngineRPM > MinEngineRPM))
		{
			gear = CurrentGear;
			for (int i = GearRatio.Length - 1; i >= 0; i--)
			{
				if (!(FrontRightWheel.rpm * GearRatio[i] <= MinEngineRPM))
				{
					gear = i;
					break;
				}
			}
			CurrentGear = gear;
		}
	}

	/// <summary>
	/// With w = 1280 and h = 720 the wheel square is (25.6, 388.8, 320, 320) and its pivot, the
	/// centre, is (185.6, 548.8).
	/// </summary>
	public virtual void UpdateSettings()
	{
		pos = new Vector2(150, h - 150);
		rect = new Rect(0.02f * w, 0.54f * h, 0.25f * w, 0.25f * w);
		pivot = new Vector2(rect.xMin + rect.width * 0.5f, rect.yMin + rect.height * 0.5f);
	}

	/// <summary>
	/// Draws only while GUIManager2 is in its Main state; Etimer then holds the seconds left.
	/// </summary>
	public virtual void OnGUI()
	{
		if (GUIManager2.Instance.currentState == GUIManager2.MainStates.Main)
		{
			showGUI();
			Etimer = (int)(timeDuration - startTime);
		}
	}

	/// <summary>
	/// Each branch draws inside GroupRect, so its buttons move with the group's slide-in tween.
	/// </summary>
	public virtual void ShowDialog(eDialogs dialog)
	{
		CameraViewChanged = true;
		if (dialog == eDialogs.Success)
		{
			GUI.BeginGroup(GroupRect.rect);
			GUI.DrawTexture(DialogBoxRect.rect, TitleTexture);
			if (GUI.Button(LevelsMenuRect.rect, string.Empty, LevelsButtonStyle))
			{
				if (!ShowAds)
				{
					ShowAds = true;
				}
				Application.LoadLevel("MainMenu");
			}
			if (GUI.Button(RestartLevelRect.rect, string.Empty, RestartButtonStyle))
			{
				Application.LoadLevel(Application.loadedLevelName);
			}
			if (GUI.Button(NextLevelRect.rect, string.Empty, NextButtonStyle))
			{
				Application.LoadLevel(Application.loadedLevel + 1);
			}
			GUI.DrawTexture(Star1Rect.rect, Star);
			GUI.DrawTexture(Star2Rect.rect, Star);
			GUI.DrawTexture(Star3Rect.rect, Star);
			GUI.DrawTexture(Star1ActiveRect.rect, StarActive);
			GUI.DrawTexture(Star2ActiveRect.rect, StarActive);
			GUI.DrawTexture(Star3ActiveRect.rect, StarActive);
			GUI.EndGroup();
			// The slide-in runs once per dialog showing; when it completes, LeanTween calls
			// AnimateStar with 1.
			if (firstStart)
			{
				firstStart = false;
				LeanTween.move(GroupRect, new Vector2(0 * w, 0 * h), 1f, new object[]
				{
					"ease",
					LeanTweenType.easeOutBack,
					"onComplete",
					new Action<int>(AnimateStar),
					"onCompleteParam",
					1
				});
				// Zero-duration tweens hide the active stars and place them at once: x = 0.25w -
				// 0.45w puts the centre of the 0.9w square at 0.25w, and the y offset puts it at
				// 0.4h.
				LeanTween.alpha(Star1ActiveRect, 0, 0, new object[]
				{
					"ease",
					LeanTweenType.easeOutQuad
				});
				LeanTween.move(Star1ActiveRect, new Vector2(0.25f * w - 0.45f * w, 0.4f * h - 0.45f * w), 0, new object[]
				{
					"ease",
					LeanTweenType.easeOutQuad
				});
				LeanTween.alpha(Star2ActiveRect, 0, 0, new object[]
				{
					"ease",
					LeanTweenType.easeOutQuad
				});
				LeanTween.move(Star2ActiveRect, new Vector2(0.44f * w - 0.45f * w, 0.4f * h - 0.45f * w), 0, new object[]
				{
					"ease",
					LeanTweenType.easeOutQuad
				});
				LeanTween.alpha(Star3ActiveRect, 0, 0, new object[]
				{
					"ease",
					LeanTweenType.easeOutQuad
				});
				LeanTween.move(Star3ActiveRect, new Vector2(0.63f * w - 0.45f * w, 0.4f * h - 0.45f * w), 0, new object[]
				{
					"ease",
					LeanTweenType.easeOutQuad
				});
			}
			// Alpha is set back to fully opaque after the dialog is drawn.
			Color color = GUI.color;
			color.a = 1f;
			GUI.color = color;
		}
		else if (dialog == eDialogs.Crashed)
		{
			GUI.BeginGroup(GroupRect.rect);
			if (GUI.Button(LevelsMenuFRect.rect, string.Empty, LevelsButtonStyle))
			{
				Application.LoadLevel("MainMenu");
			}
			if (GUI.Button(RestartLevelFRect.rect, string.Empty, RestartButtonStyle))
			{
				Application.LoadLevel(Application.loadedLevelName);
			}
			GUI.EndGroup();
			if (firstStart)
			{
				firstStart = false;
				LeanTween.move(GroupRect, new Vector2(0 * w, 0 * h), 1f, new object[]
				{
					"ease",
					LeanTweenType.easeOutBack,
					"onComplete",
					new Action<int>(AnimateStar),
					"onCompleteParam",
					1
				});
			}
		}
		else if (dialog == eDialogs.TimeOver)
		{
			GUI.BeginGroup(GroupRect.rect);
			if (GUI.Button(LevelsMenuFRect.rect, string.Empty, LevelsButtonStyle))
			{
				// From the time-over dialog, the levels button loads WorldSelectionScene; from the
				// crash dialog it loads MainMenu.
				Application.LoadLevel("WorldSelectionScene");
			}
			if (GUI.Button(RestartLevelFRect.rect, string.Empty, RestartButtonStyle))
			{
				Application.LoadLevel(Application.loadedLevelName);
			}
			GUI.EndGroup();
			if (firstStart)
			{
				firstStart = false;
				LeanTween.move(GroupRect, new Vector2(0 * w, 0 * h), 1f, new object[]
				{
					"ease",
					LeanTweenType.easeOutBack,
					"onComplete",
					new Action<int>(AnimateStar),
					"onCompleteParam",
					1
				});
			}
		}
		else if (dialog == eDialogs.Paused)
		{
			// The pause dialog draws an empty group and only starts the slide-in.
			GUI.BeginGroup(GroupRect.rect);
			GUI.EndGroup();
			if (firstStart)
			{
				firstStart = false;
				LeanTween.move(GroupRect, new Vector2(0 * w, 0 * h), 1f, new object[]
				{
					"ease",
					LeanTweenType.easeOutBack,
					"onComplete",
					new Action<int>(AnimateStar),
					"onCompleteParam",
					1
				});
			}
		}
	}

	/// <summary>
	/// Completion callback of the slide-in tweens; its body is empty.
	/// </summary>
	public virtual void AnimateStar(int anim)
	{
	}

	public virtual void showGUI()
	{
		GUI.Button(CameraRect.rect, string.Empty, CameraButtonStyle);
		if (!isCrashed && !levelCompleted && !isPaused)
		{
			// At 59.3 s since load startTime becomes 60, so a 60 s limit reaches 0 there and the
			// run is over.
			startTime = (int)(Time.timeSinceLevelLoad + 1);
			// The run is over when no seconds are left.
			if (timeDuration - startTime <= 0)
			{
				timeOver = true;
				CoinAct.race_mode = "GameOver";
			}
		}
		else
		{
			if (isDeathAds)
			{
				HZInterstitialAd.show(string.Empty);
				isDeathAds = false;
			}
		}
		// Time-over and crash dialogs need the other end flags unset; the success dialog shows
		// whenever the level is completed, unless the game is also paused with neither other flag
		// set.
		if (timeOver && !isCrashed && !levelCompleted)
		{
			transform.rigidbody.Sleep();
			ShowDialog(eDialogs.TimeOver);
		}
		if (isCrashed && !timeOver && !levelCompleted)
		{
			transform.rigidbody.Sleep();
			ShowDialog(eDialogs.Crashed);
		}
		if (isPaused && !timeOver && !levelCompleted && !isCrashed)
		{
			transform.rigidbody.Sleep();
			ShowDialog(eDialogs.Paused);
		}
		if (levelCompleted && !isCrashed && !timeOver && !isPaused || (levelCompleted && isCrashed || levelCompleted && timeOver))
		{
			transform.rigidbody.Sleep();
			// Sets the next build index's "LockedLevel" key to 1 and saves it on every GUI pass
			// while the success dialog shows.
			PlayerPrefs.SetInt("LockedLevel" + (Application.loadedLevel + 1), 1);
			PlayerPrefs.Save();
			ShowDialog(eDialogs.Success);
		}
		UpdateSettings();
		// Driving controls and the steering wheel are drawn only while play is running.
		if (!levelCompleted && !isCrashed && !timeOver && !isPaused)
		{
			if (ForwardButtonPressed)
			{
				GUI.DrawTexture(btnForwardRect, ForwardButtonActiveText);
			}
			else
			{
				GUI.DrawTexture(btnForwardRect, ForwardButtonNormalText);
			}
			if (BrakeButtonPressed)
			{
				BrakeIndicators.SetActive(true);
				GUI.DrawTexture(btnBrakeRect, BrakeButtonActiveText);
			}
			else
			{
				BrakeIndicators.SetActive(false);
				GUI.DrawTexture(btnBrakeRect, BrakeButtonNormalText);
			}
			if (isParkingGear)
			{
				GUI.DrawTexture(tglbtnParkingRect, ParkingToggleBtn);
			}
			else
			{
				GUI.DrawTexture(tglbtnParkingRect, ReverseToggleBtn);
			}
			// Rotates the GUI by rotAngle around the pivot, the centre of rect, so the wheel
			// texture spins in place.
			GUIUtility.RotateAroundPivot(rotAngle, pivot);
			Matrix4x4 matrix = GUI.matrix;
			GUI.DrawTexture(PlayerCar_Script.rect, steeringTexture);
			GUI.matrix = matrix;
		}
	}

	/// <summary>
	/// Registers the tracker both in the list, for per-frame passes, and in the lookup by fingerId.
	/// </summary>
	public virtual TouchTracker BeginTracking(Touch touch)
	{
		TouchTracker tracker = new TouchTracker(touch, transform);
		trackers.Add(tracker);
		trackerLookup[touch.fingerId] = tracker;
		Debug.LogError("BeginTrack");
		return tracker;
	}

	public virtual void EndTracking(TouchTracker tracker)
	{
		tracker.End();
		trackers.Remove(tracker);
		// The lookup entry is set to null rather than removed, which reads the same as a missing
		// key, so a reused fingerId starts a new tracker.
		trackerLookup[tracker.fingerId] = null;
	}

	public virtual int GetFontSize(int Ratio)
	{
		// Integer division, e.g. a height of 720 with Ratio 20 gives 36.
		return Mathf.Min(Screen.width, Screen.height) / Ratio;
	}

	public virtual void GetWaypoints()
	{
		// GetComponentsInChildren includes the container's own transform, hence the array is one
		// shorter; pointNo and count end up equal to the number of waypoints.
		Component[] transforms = waypointContainer.GetComponentsInChildren(typeof(Transform));
		waypoints = new Transform[transforms.Length - 1];
		count = 0;
		pointNo = transforms.Length - 1;
		foreach (Component component in transforms)
		{
			Transform waypoint = (Transform)component;
			if (waypoint != waypointContainer.transform)
			{
				waypoints[count] = waypoint;
				count++;
			}
		}
	}

	public virtual void NavigateTowardsWaypoint()
	{
		// The first transform other than the container that lies under 10 units away, and not at
		// exactly 0, sets currentWaypoint from its name after the first five characters.
		Component[] transforms = waypointContainer.GetComponentsInChildren(typeof(Transform));
		foreach (Component component in transforms)
		{
			Transform waypoint = (Transform)component;
			if (!(waypoint == waypointContainer.transform) && !(Vector3.Distance(waypoint.position, transform.position) >= 10) && !(Vector3.Distance(waypoint.position, transform.position) <= 0))
			{
				currentWaypoint = UnityBuiltins.parseInt(waypoint.name.Substring(5));
				break;
			}
		}
	}
}
