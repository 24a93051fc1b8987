/*
 * Drives PlayerCar_Script through touches, the Escape key and collisions in the race scene. It
 * checks wheel torque and steering, the textures Host recorded as drawn, the timer and the
 * end-of-race dialogs. Race caches the car and its BackLights object in static fields, which
 * relies on the assembly-wide setting that runs tests one at a time. Touch presses inside a
 * button's rect and runs the frame that sees it; assertions then read component fields or
 * Scene.Drawn.
 */
using System;
using UnityEngine;
using Xunit;

public class PlayerCarTests
{
	static PlayerCar_Script car;
	static GameObject lights;

	static void Race()
	{
		Scene.Race();
		car = Scene.Get<PlayerCar_Script>("PlayerCar");
		lights = GameObject.Find("BackLights");
		Host.Frame();
	}

	static void Touch(TouchPhase phase, Rect button)
	{
		// The touch is centred horizontally and placed 90 percent of the way along the rect's
		// height.
		Host.Touch(1, phase, button.x + button.width / 2, button.y + button.height * 0.9f);
		Host.Frame();
	}

	[Fact]
	public void ButtonsDriveTheCar()
	{
		Race();
		Touch(TouchPhase.Began, car.btnForwardRect);
		Host.Frame();
		// Torque is 500 divided by the gear ratio. At rest the ratio is 4.31, giving about 116.009
		// on each front wheel.
		Assert.Equal(500 / 4.31f, car.FrontLeftWheel.motorTorque, 3);
		Assert.Equal(500 / 4.31f, car.FrontRightWheel.motorTorque, 3);
		Assert.True(Scene.Drawn("accel-on"));

		// The gear follows the wheels' rpm up, then down.
		foreach (var (rpm, ratio) in new[] { (800f, 2.71f), (400f, 4.31f) })
		{
			foreach (var wheel in new[] { car.FrontLeftWheel, car.FrontRightWheel, car.BackLeftWheel, car.BackRightWheel })
				wheel.rpm = rpm;
			Host.Frame();
			Assert.Equal(500 / ratio, car.FrontLeftWheel.motorTorque, 3);
		}
		Touch(TouchPhase.Ended, car.btnForwardRect);
		Host.Frame();
		Assert.Equal(0, car.FrontLeftWheel.motorTorque);

		// The parking toggle puts the car in reverse.
		Touch(TouchPhase.Ended, car.tglbtnParkingRect);
		Assert.True(Scene.Drawn("reverse"));
		Touch(TouchPhase.Began, car.btnForwardRect);
		Host.Frame();
		Assert.Equal(-500 / 4.31f, car.FrontLeftWheel.motorTorque, 3);
		Touch(TouchPhase.Ended, car.btnForwardRect);

		Touch(TouchPhase.Began, car.btnBrakeRect);
		// The brake button clears the throttle axis, puts 800 on all four wheels and turns the
		// back lights on. Releasing it undoes all three.
		Assert.Equal(0, car.yAxis);
		Assert.All(new[] { car.FrontLeftWheel, car.FrontRightWheel, car.BackLeftWheel, car.BackRightWheel }, w => Assert.Equal(800, w.brakeTorque));
		Assert.True(lights.activeSelf && Scene.Drawn("brakes-on"));
		Touch(TouchPhase.Ended, car.btnBrakeRect);
		Host.Frame();
		Assert.False(lights.activeSelf || car.BrakeButtonPressed);
		Assert.Equal(0, car.BackLeftWheel.brakeTorque);
	}

	[Fact]
	public void SteeringWheelTurnsWithTheFingerWithinItsLimitAndCentresItself()
	{
		Race();
		// Two turns round the wheel's pivot, starting at its right.
		for (int step = 0; step <= 27; step++)
		{
			// The angle falls 30 degrees per step, from 95 to -715 degrees over 28 touches at
			// radius 100 around the pivot, which is 2.25 turns. After each touch rotAngle must
			// stay within ±maximumAngle and xAxis must equal rotAngle / 125.
			double angle = (90 - 30 * step + 5) * Math.PI / 180;
			Host.Touch(1, step == 0 ? TouchPhase.Began : TouchPhase.Moved, car.pivot.x + 100 * (float)Math.Sin(angle), car.pivot.y + 100 * (float)Math.Cos(angle));
			Host.Frame();
			Assert.Equal(car.rotAngle / 125, car.xAxis);
			Assert.InRange(car.rotAngle, -car.maximumAngle, car.maximumAngle);
		}
		Host.Frame();
		// After the turns the wheel rests at its limit, and the front wheels steer 40 degrees.
		Assert.Equal(car.maximumAngle, car.rotAngle);
		Assert.Equal(40, car.FrontLeftWheel.steerAngle, 3);

		Host.touches.Clear();
		// With no touch, two seconds are enough for both the wheel and the steer angle to return
		// to 0.
		Host.Run(2);
		Assert.Equal(0, car.wheelAngle);
		Assert.Equal(0, car.FrontLeftWheel.steerAngle);
	}

	[Fact]
	public void EscapePausesAndResumesAndAddsThePauseToTheLimit()
	{
		Race();
		Host.Run(5);
		// Etimer counts whole seconds. Escape stops the car and hides accel-off, and ten paused
		// seconds leave the timer unchanged.
		int secondsLeft = car.Etimer;
		car.rigidbody.velocity = new Vector3(0, 0, 10);
		Host.pressed.Add(KeyCode.Escape);
		Host.Frame();
		Assert.Equal(0, car.rigidbody.velocity.magnitude);
		Assert.False(Scene.Drawn("accel-off"));
		Host.Run(10);
		Assert.Equal(secondsLeft, car.Etimer);

		Host.pressed.Add(KeyCode.Escape);
		Host.Run(0.5f);
		// After resuming, half a second lowers the timer by at most one.
		Assert.InRange(car.Etimer, secondsLeft - 1, secondsLeft);
		Assert.True(Scene.Drawn("accel-off"));
	}

	[Fact]
	public void ThirdCrashEndsTheRunInTheCrashedDialog()
	{
		Race();
		Host.Run(2);
		int ads = Scene.Ads("HZInterstitialAd.show default");
		var block = new GameObject("RedBlock");
		// A hit 0.5 s after the previous one does not cost a chance. Hits 1.5 s and 1.6 s later
		// do, so the texture reads two, two, one, zero.
		foreach (var (wait, chances) in new[] { (0f, "two"), (0.5f, "two"), (1.5f, "one"), (1.6f, "zero") })
		{
			Host.Run(wait);
			car.gameObject.SendMessage("OnCollisionEnter", new Collision(block));
			Assert.Equal(chances, car.Chances.texture.name);
		}
		Assert.Equal("GameOver", CoinAct.race_mode);
		Host.Run(1.5f);
		Assert.False(Scene.Drawn("accel-off"));
		// Within 1.5 s of game over exactly one more interstitial is shown.
		Assert.Equal(ads + 1, Scene.Ads("HZInterstitialAd.show default"));
		// A tap at 38 percent across and 66 percent down goes to MainMenu after a crash, but to
		// WorldSelectionScene after time runs out.
		Scene.Tap(0.38f, 0.66f);
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void WinShowsTheSuccessDialogUnlocksAndHoldsTheBrakes()
	{
		Race();
		car.gameObject.SendMessage("OnCollisionEnter", new Collision(new GameObject("win")));
		Host.Run(1.5f);
		Assert.Equal("LevelComplete", CoinAct.race_mode);
		Assert.Equal(1, PlayerPrefs.GetInt("LockedLevel2"));
		// Slid in from the right to its place.
		Assert.Contains(Host.drawn, d => d.texture == car.TitleTexture && d.rect.x == 0.25f * Screen.width);
		Assert.All(new[] { car.FrontLeftWheel, car.FrontRightWheel, car.BackLeftWheel, car.BackRightWheel }, w => Assert.Equal(800, w.brakeTorque));
		Scene.Tap(0.64f, 0.76f);
		Assert.Equal(2, Application.loadedLevel);
	}

	[Fact]
	public void RunPastTheTimeLimitShowsTheTimeOverDialog()
	{
		Race();
		// 58 seconds in 0.1 s steps are still inside the limit, and three more seconds pass it.
		Host.Run(58, 0.1f);
		Assert.True(Scene.Drawn("accel-off"));
		Host.Run(3, 0.1f);
		Assert.False(Scene.Drawn("accel-off"));
		Assert.Equal("GameOver", CoinAct.race_mode);
		Scene.Tap(0.38f, 0.66f);
		Assert.Equal("WorldSelectionScene", Application.loadedLevelName);
	}
}
