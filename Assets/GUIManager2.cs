/// <summary>
/// Main GUI.
/// </summary>
using UnityEngine;
using UnityEngine.UI;
public class GUIManager2 : MonoBehaviour {

	public Text text;

	/// <summary>
	/// Awake sets this, so other scripts can reach it through Instance from their Start onward.
	/// </summary>
	private static GUIManager2 instance;

	public enum MainStates
	{
		Main,
		Quit,
		Game,
		PauseSitting,
		GameOver,
		Sitting
	}

	public MainStates currentState;
	public GameObject MainScreen;
	public GameObject GameOverScreen;
	public GameObject PauseScreen;
	public GameObject SittingScreen;

	public GameObject pause;

	/// <summary>
	/// Update copies this into positionText on every frame.
	/// </summary>
	public int positionInteger;
	public Text positionText;
	
	public GameObject PauseBtn;

	public GameObject SettingsScreen;
	public GameObject soundOffButton;
	public GameObject soundOnButton;
	/// <summary>
	/// 1 means the sound source is enabled and 0 means it is disabled; the value is saved under the
	/// PlayerPrefs key "soundSwitch".
	/// </summary>
	public int soundSwitch;
						
	public GameObject CarsoundOffButton;
	public GameObject CarsoundOnButton;
	/// <summary>
	/// Uses the same 1 and 0 encoding for musicSound, saved under the key "CarsoundSwitch".
	/// </summary>
	public int CarsoundSwitch;
	
	public string shareUrl;
	public string storeUrl;

	public static GUIManager2 Instance
	{
		get{
			return instance;
		}
	}

	void Awake () {
		instance = this;

	}
	// Use this for initialization
	void Start () 
	{
		currentState = MainStates.Main;
		AdsAPI.Instance.HeyZapShowBanner(true);
	}
		
	// Update is called once per frame
	void Update ()
	{	
		positionText.text=positionInteger.ToString();
		// Only PauseSitting, GameOver and Sitting do anything here. Each first checks whether its
		// screen is already active, so the screens switch once when the state is entered rather
		// than on every frame.
		switch (currentState) {
				case MainStates.Main:
						break;
				case MainStates.Quit:
						break;
				case MainStates.Game:
						break;
				case MainStates.PauseSitting:
						if (PauseScreen.activeSelf == false) {
								PauseBtn.SetActive (false);
								PauseScreen.SetActive (true);
								GameOverScreen.SetActive (false);
								MainScreen.SetActive (false);
								SettingsScreen.SetActive(false);
						}		
						break;
				case MainStates.GameOver:
						if (GameOverScreen.activeSelf == false) {
							// Because of the activeSelf check, one ad request is made each time
							// GameOver is entered.
							AdsAPI.Instance.ShowRandomAd ();
							GameOverScreen.SetActive (true);
							PauseScreen.SetActive (false);
							SittingScreen.SetActive (false);
						}
						break;
			case MainStates.Sitting:
						if (SittingScreen.activeSelf == false)  {
								SittingScreen.SetActive (true);
								GameOverScreen.SetActive (false);
							    PauseScreen.SetActive (false);
							    MainScreen.SetActive(false);
							    GameOverScreen.SetActive(false);
						}
						break;
		}
	}



	public void OnRateclicked()
	{
		SoundManager2.Instance.PlaybuttonSound ();
		Application.OpenURL (storeUrl);
		Debug.Log (storeUrl);

	}

	public void OnPauseClicked()
	{
		AdsAPI.Instance.ShowRandomAd ();
		currentState = MainStates.PauseSitting;
		SoundManager2.Instance.PlaybuttonSound ();
		// A timeScale of 0 stops time-scaled motion, but Update keeps running, so the pause screen
		// still appears on the next frame.
		Time.timeScale = 0f;
	}
	public void OnResumeClicked()
	{
		SoundManager2.Instance.PlaybuttonSound ();
		// Reloads the active scene by name, which throws away its current state.
		Application.LoadLevel (Application.loadedLevelName);
		Time.timeScale = 0f;
	}
	public void OnSittingClicked()
	{
		SoundManager2.Instance.PlaybuttonSound ();
		currentState = MainStates.Sitting;
	}

	public void OnplayClicked()
	{
		SoundManager2.Instance.PlaybuttonSound ();
		// Restores normal time and hides the pause screen directly here, because Update's Main
		// case does nothing.
		Time.timeScale = 1f;
		currentState = MainStates.Main;
		PauseScreen.SetActive (false);
		PauseBtn.SetActive (true);
	}

	public void OnSoundOnClicked()
	{
		SoundManager2.Instance.PlaybuttonSound ();
		// Turns the sound source off, stores 0 and swaps which of the two buttons is visible. Save
		// then writes the setting to disk at once.
		SoundManager2.Instance.soundSource.enabled = false;
		soundSwitch = 0;
		soundOnButton.SetActive (false);
		soundOffButton.SetActive (true);
		PlayerPrefs.SetInt("soundSwitch",soundSwitch);
		PlayerPrefs.Save();
	}

	public void OnSoundOffClicked()
	{
		SoundManager2.Instance.PlaybuttonSound ();
		// Does the reverse of the handler above: it enables the source and stores 1.
		SoundManager2.Instance.soundSource.enabled = true;
		soundSwitch = 1;
		soundOnButton.SetActive (true);
		soundOffButton.SetActive (false);
		PlayerPrefs.SetInt("soundSwitch",soundSwitch);
		PlayerPrefs.Save();
	}

	public void OnCarSoundOnClicked()
	{
		SoundManager2.Instance.PlaybuttonSound ();
		// Follows the same pattern for musicSound, storing 0 here and 1 in the handler below.
		SoundManager2.Instance.musicSound.enabled = false;
		CarsoundSwitch = 0;
		CarsoundOnButton.SetActive (false);
		CarsoundOffButton.SetActive (true);
		PlayerPrefs.SetInt("CarsoundSwitch",CarsoundSwitch);
		PlayerPrefs.Save();
								
	}
							
	public void OnCarSoundOffClicked()
	{
		SoundManager2.Instance.PlaybuttonSound ();
		SoundManager2.Instance.musicSound.enabled = true;
		CarsoundSwitch = 1;
		CarsoundOnButton.SetActive (true);
		CarsoundOffButton.SetActive (false);
		PlayerPrefs.SetInt("CarsoundSwitch",CarsoundSwitch);
		PlayerPrefs.Save();
	}
	
	public void OnBackButtonClicked()
	{
		SoundManager2.Instance.PlaybuttonSound ();
		currentState = MainStates.Main;
		// Leaves Sitting for Main by hiding the screen here, because Update does not hide it, and
		// sets time back to normal.
		SittingScreen.SetActive (false);
		PauseBtn.SetActive (true);
		Time.timeScale = 1f;
			
	}

	public void OnBackbtnCliked()
	{
		SoundManager2.Instance.PlaybuttonSound ();
		// Going back to PauseSitting lets Update show the pause screen again, as long as that
		// screen is inactive.
		currentState = MainStates.PauseSitting;
	}

	public void OnrestartClicked()
	{
		SoundManager2.Instance.PlaybuttonSound ();
		// Reloads the current scene by name to start it over.
		Application.LoadLevel (Application.loadedLevelName);
	}

	public void OnMianmenuClicked()
	{
		SoundManager2.Instance.PlaybuttonSound ();
		Application.LoadLevel ("WorldSelectionScene");
	}


	}
