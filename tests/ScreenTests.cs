/*
 * Checks the GUIManager2 screen flow, SoundManager2's sound switches and the camera image effects
 * in the race scene. Race sets a Leadbolt key before the first frame and caches the manager and
 * the button sound. Click calls a handler directly, asserts that the button sound started and runs
 * a frame. The effect tests read Host.blits, the recorded Graphics.Blit calls, to check each
 * material and how one effect's output feeds the next.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ScreenTests
{
	static GUIManager2 gui;
	static AudioSource buttonSound;

	// The race scene, with a Leadbolt key so that one ad is one show.
	static void Race()
	{
		Scene.Race();
		AdsAPI.Instance.leadBoltID = "leadbolt-key";
		Host.Frame();
		gui = GUIManager2.Instance;
		buttonSound = SoundManager2.Instance.soundSource;
	}

	/// <summary>
	/// An ad counts as either a Heyzap interstitial show or a Leadbolt loadModule, since AdsAPI
	/// sends each shown ad to one of the two.
	/// </summary>
	static int AdsShown() => Scene.Ads("HZInterstitialAd.show default") + Scene.Ads("AppTrackerAndroid.loadModule inapp");

	// A button's handler, called as the UI would, and the frame after it; each one plays the button sound.
	static void Click(Action handler)
	{
		// The sound is stopped first, so the isPlaying check proves that this handler started it.
		buttonSound.Stop();
		handler();
		Assert.True(buttonSound.isPlaying);
		Host.Frame();
	}

	[Fact]
	public void ScreenFlow()
	{
		Race();
		int ads = AdsShown();
		Click(gui.OnPauseClicked);
		Assert.True(gui.PauseScreen.activeSelf);
		Assert.False(gui.MainScreen.activeSelf || gui.GameOverScreen.activeSelf || gui.SettingsScreen.activeSelf || gui.PauseBtn.activeSelf);
		Assert.Equal(0, Time.timeScale);
		// Pausing sets timeScale to 0, hides every other screen and the pause button, and shows
		// one ad.
		Assert.Equal(ads + 1, AdsShown());

		Click(gui.OnplayClicked);
		Assert.Equal(1, Time.timeScale);
		Assert.False(gui.PauseScreen.activeSelf);
		Assert.True(gui.PauseBtn.activeSelf);

		Click(gui.OnSittingClicked);
		Assert.True(gui.SittingScreen.activeSelf);
		Assert.False(gui.MainScreen.activeSelf || gui.PauseScreen.activeSelf);
		// One back handler closes the settings into the Main state; the other reopens the pause
		// screen.
		Click(gui.OnBackButtonClicked);
		Assert.False(gui.SittingScreen.activeSelf);
		Assert.Equal(GUIManager2.MainStates.Main, gui.currentState);
		Click(gui.OnBackbtnCliked);
		Assert.True(gui.PauseScreen.activeSelf);

		ads = AdsShown();
		// Setting the state directly is enough: within a second the game-over screen replaces the
		// others and one ad is shown.
		gui.currentState = GUIManager2.MainStates.GameOver;
		Host.Run(1);
		Assert.True(gui.GameOverScreen.activeSelf);
		Assert.False(gui.PauseScreen.activeSelf || gui.SittingScreen.activeSelf);
		Assert.Equal(ads + 1, AdsShown());

		gui.positionInteger = 3;
		// positionText follows positionInteger on the next frame.
		Host.Frame();
		Assert.Equal("3", gui.positionText.text);

		Click(gui.OnRateclicked);
		Assert.Equal(gui.storeUrl, Host.url);

		// A second is run first so that the level clock is well above 0.1 when restart reloads
		// Level1 and resets it.
		Host.Run(1);
		Click(gui.OnrestartClicked);
		Assert.Equal("Level1", Application.loadedLevelName);
		Assert.True(Time.timeSinceLevelLoad < 0.1f);
		Host.Run(1);
		Click(gui.OnResumeClicked);
		// Resume also restarts the level clock, yet timeScale stays at 0.
		Assert.True(Time.timeSinceLevelLoad < 0.1f);
		Assert.Equal(0, Time.timeScale);

		Click(gui.OnMianmenuClicked);
		Assert.Equal("WorldSelectionScene", Application.loadedLevelName);
	}

	[Fact]
	public void SoundSettingsSwitchSaveAndApplyAtTheNextStart()
	{
		Race();
		var car = SoundManager2.Instance.musicSound;
		Click(gui.OnSoundOnClicked);
		// OnSoundOnClicked disables the button source, swaps which button is shown and saves 0.
		// The Off handler reverses all three and saves 1.
		Assert.False(buttonSound.enabled || gui.soundOnButton.activeSelf);
		Assert.True(gui.soundOffButton.activeSelf);
		Assert.Equal(0, PlayerPrefs.GetInt("soundSwitch"));
		buttonSound.enabled = true;
		Click(gui.OnSoundOffClicked);
		Assert.True(buttonSound.enabled && gui.soundOnButton.activeSelf);
		Assert.False(gui.soundOffButton.activeSelf);
		Assert.Equal(1, PlayerPrefs.GetInt("soundSwitch"));

		Click(gui.OnCarSoundOnClicked);
		Assert.False(car.enabled || gui.CarsoundOnButton.activeSelf);
		Assert.True(gui.CarsoundOffButton.activeSelf);
		Assert.Equal(0, PlayerPrefs.GetInt("CarsoundSwitch"));
		Click(gui.OnCarSoundOffClicked);
		Assert.True(car.enabled && gui.CarsoundOnButton.activeSelf);
		Assert.False(gui.CarsoundOffButton.activeSelf);
		Assert.Equal(1, PlayerPrefs.GetInt("CarsoundSwitch"));

		// The next start applies what was saved.
		PlayerPrefs.SetInt("soundSwitch", 0);
		// The new manager gets both sources before its first frame. That frame applies the saved
		// soundSwitch 0 and the CarsoundSwitch 1 left by the clicks above.
		var next = new GameObject("SoundManager2").AddComponent<SoundManager2>();
		next.soundSource = next.gameObject.AddComponent<AudioSource>();
		next.musicSound = next.gameObject.AddComponent<AudioSource>();
		Host.Frame();
		Assert.False(next.soundSource.enabled);
		Assert.True(next.musicSound.enabled);
	}

	[Fact]
	public void CameraEffectsSetTheirMaterialAndBlit()
	{
		Race();
		var camera = GameObject.Find("Main Camera");
		var grayscale = camera.GetComponent<GrayscaleEffect>();
		grayscale.rampOffset = 0.3f;
		camera.GetComponent<EdgeDetectEffect>().threshold = 0.5f;
		Host.Frame();
		// Three blits are expected in camera order: grayscale, then colour correction, then edge
		// detection. Each takes the previous one's destination as its source.
		Assert.Equal(3, Host.blits.Count);
		var (source, destination, material) = Host.blits[0];
		Assert.Same(grayscale.textureRamp, material.GetTexture("_RampTex"));
		Assert.Equal(0.3f, material.GetFloat("_RampOffset"));
		Assert.Same(grayscale.shader, material.shader);
		Assert.Same(destination, Host.blits[1].source);
		Assert.Same(camera.GetComponent<ColorCorrectionEffect>().textureRamp, Host.blits[1].material.GetTexture("_RampTex"));
		// A threshold of 0.5 set on the component is expected to reach the material as _Treshold
		// 0.25.
		Assert.Equal(0.25f, Host.blits[2].material.GetFloat("_Treshold"));

		// Destroyed when disabled, made anew on the next use.
		grayscale.enabled = false;
		// Disabling destroys the material, so the old reference compares equal to null through
		// UnityEngine.Object's equality. The next frame makes a new material.
		Assert.True(material == null);
		grayscale.enabled = true;
		Host.Frame();
		Assert.True(Host.blits[0].material != null);
		Assert.NotSame(material, Host.blits[0].material);
	}

	[Fact]
	public void EffectTurnsItselfOffWithoutShaderOrImageEffects()
	{
		Scene.Race();
		var camera = GameObject.Find("Main Camera");
		camera.GetComponent<GrayscaleEffect>().shader = null;
		var edges = camera.AddComponent<EdgeDetectEffect>();
		edges.shader = new Shader { isSupported = false };
		Host.Frame();
		// Missing shader and unsupported shader both make the effect disable itself on its first
		// frame without blitting. That leaves two blits from the remaining effects.
		Assert.False(camera.GetComponent<GrayscaleEffect>().enabled || edges.enabled);
		Assert.Equal(2, Host.blits.Count);

		// With image effects unsupported, a component given a shader still turns itself off.
		SystemInfo.supportsImageEffects = false;
		var colors = camera.AddComponent<ColorCorrectionEffect>();
		colors.shader = new Shader();
		Host.Frame();
		Assert.False(colors.enabled);
	}
}
