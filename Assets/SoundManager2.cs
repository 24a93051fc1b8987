using UnityEngine;
/// <summary>
/// Sound controller: plays the button sound, and applies the sound settings that GUIManager2 saves.
/// </summary>
public class SoundManager2 : MonoBehaviour {

	// Effects; its clip is the button sound.
	public AudioSource soundSource;
	public AudioSource musicSound;

	private static SoundManager2 instance;

	public static SoundManager2 Instance
	{
		get{
			return instance;
		}
	}

	void Awake () {
		instance = this;

	}

	// Applies the choices saved under "soundSwitch" and "CarsoundSwitch"; on when nothing is saved.
	void Start ()
	{
		soundSource.enabled = PlayerPrefs.GetInt ("soundSwitch", 1) == 1;
		musicSound.enabled = PlayerPrefs.GetInt ("CarsoundSwitch", 1) == 1;
	}

	public void PlaybuttonSound ()
	{
		soundSource.Play ();
	}
}
