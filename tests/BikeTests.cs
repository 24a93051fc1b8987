/*
 * Drives the AI bikes BikePlay1 and BikePlay2 in the race scene and checks steering, waypoints,
 * gear torque, sound pitch, braking, lap and ring counts and animations. The bike is handled as
 * dynamic so that both classes share one test body, and their static fields are read by reflection
 * through Static. Aim places the bike relative to a target and runs a frame, after which the
 * values the bike wrote to its wheel colliders are asserted.
 */
using System;
using UnityEngine;
using Xunit;

public class BikeTests
{
	// The bike of that class in the race scene, its first frame run.
	static dynamic Race(Type type, Action before = null)
	{
		// Scene.Race resets Host and runs before ahead of building, so PlayerPrefs set there are
		// already present when the bike first reads them.
		Scene.Race(before);
		Host.Frame();
		return GameObject.Find(type.Name).GetComponent<MonoBehaviour>();
	}

	/// <summary>
	/// Reads a public static field by name and unboxes it as an int.
	/// </summary>
	static int Static(Type type, string name) => (int)type.GetField(name).GetValue(null);

	// Puts the bike facing +z, distance away from the target, which it sees at the bearing whose sine is given,
	// then runs a frame.
	static void Aim(dynamic bike, float sine, Vector3 target = default, float distance = 10)
	{
		// Worked example: sine 0.2 and distance 10 put the bike at target minus (2, 0, 9.80), so
		// the target lies about 11.5 degrees to the right of +z.
		Transform transform = bike.transform;
		transform.rotation = Quaternion.identity;
		transform.position = target - new Vector3(sine, 0, (float)Math.Sqrt(1 - sine * sine)) * distance;
		Host.Frame();
	}

	// In the air, with the device held level, D rolls the bike one way and A the other.
	static void AirControl(dynamic bike)
	{
		// Both wheels are marked ungrounded so the airborne branch runs. The held set is cleared
		// between keys, so only one key is down during each 0.1 s run.
		bike.WheelF.isGrounded = bike.WheelR.isGrounded = false;
		foreach (var (key, sign) in new[] { (KeyCode.D, -1), (KeyCode.A, 1) })
		{
			Host.held.Clear();
			Host.held.Add(key);
			Host.Run(0.1f);
			Assert.Equal(sign, Math.Sign(bike.GetComponent<Rigidbody>().angularVelocity.z));
		}
	}

	[Fact]
	public void BikePlay1Races()
	{
		var bike = Race(typeof(BikePlay1));
		bike.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 3);
		Aim(bike, 0.2f);
		// The steer angle is 30 times the sine: 0.2 gives 6 here, and 0.5 gives 15 in the waypoint
		// test.
		Assert.Equal(6, bike.WheelF.steerAngle, 3);
		// 35 is BikePlay1's lowest-band torque at speed 3, as in the gear test data; BikePlay2
		// gives 75.
		Assert.Equal(35, bike.WheelR.motorTorque);
		AirControl(bike);
	}

	[Fact]
	public void BikePlay2Races()
	{
		var bike = Race(typeof(BikePlay2));
		bike.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 3);
		Aim(bike, -0.2f);
		Assert.Equal(-6, bike.WheelF.steerAngle, 3);
		Assert.Equal(75, bike.WheelR.motorTorque);
		AirControl(bike);
	}

	[Theory]
	[InlineData(typeof(BikePlay1))]
	[InlineData(typeof(BikePlay2))]
	public void LevelFromPlayerPrefsSetsTheBrakingAngle(Type type)
	{
		// Each case sets World to 2 plus one key before the build. Level2Selected 1 or 2 gives
		// level 1 or 2, and Knockout 1 gives level 3.
		foreach (var (key, value, level) in new[] { ("Level2Selected", 1, 1), ("Level2Selected", 2, 2), ("Knockout", 1, 3) })
		{
			var bike = Race(type, () =>
			{
				PlayerPrefs.SetInt("World", 2);
				PlayerPrefs.SetInt(key, value);
			});
			Assert.Equal(level, bike.level);
			// Braking starts once the sine passes 0.15 times the level. For level 2, a sine of
			// 0.29 leaves the brake off and 0.31 applies it.
			Aim(bike, (15 * level - 1) / 100f);
			Assert.False(bike.brakeApply);
			Aim(bike, (15 * level + 1) / 100f);
			Assert.True(bike.brakeApply);
		}
	}

	[Fact]
	public void GoodRaisesBikePlay2sLevelEveryFrame()
	{
		var bike = Race(typeof(BikePlay2));
		// The good preference is read every frame, not only at start: 3 raises BikePlay2 to level
		// 2 and 6 to level 3.
		foreach (var (good, level) in new[] { (3, 2), (6, 3) })
		{
			PlayerPrefs.SetInt("good", good);
			Host.Frame();
			Assert.Equal(level, bike.level);
		}
	}

	[Theory]
	[InlineData(typeof(BikePlay1))]
	[InlineData(typeof(BikePlay2))]
	public void SteersToTheWaypointTakesTheNextWithinTwoAndWrapsAfterTheLast(Type type)
	{
		var bike = Race(type);
		Aim(bike, 0.5f);
		Assert.Equal(15, bike.WheelF.steerAngle, 3);
		Assert.Equal(0, Static(type, "currentWaypoint"));
		// A distance of 1.9 is inside the switch distance of two, so the waypoint index moves from
		// 0 to 1.
		Aim(bike, 0, Vector3.zero, 1.9f);
		Assert.Equal(1, Static(type, "currentWaypoint"));

		Assert.Equal(8, Static(type, "pointNo"));
		// With the index set to 7 and pointNo at 8, reaching point8 wraps the index back to 0
		// instead of moving it to 8.
		type.GetField("currentWaypoint").SetValue(null, 7);
		Aim(bike, 0, GameObject.Find("point8").transform.position, 1.9f);
		Assert.Equal(0, Static(type, "currentWaypoint"));
	}

	[Theory]
	[InlineData(typeof(BikePlay1), 35, 40, 45, 50, 55, 800)]
	[InlineData(typeof(BikePlay2), 75, 75, 75, 75, 75, 400)]
	public void GearBandsSetTorqueAndPitchBySpeed(Type type, int torque1, int torque2, int torque3, int torque4, int torque5, int rpmCap)
	{
		var bike = Race(type);
		// Each band is (speed, expected torque, expected pitch). At speed 15 the pitch is 1 +
		// 10/15, about 1.6667, checked to four places.
		var bands = new[] { (3f, torque1, 2.2f), (7f, torque2, 1.8f), (11f, torque3, 1.4f), (15f, torque4, 1 + 10 / 15f), (21f, torque5, 1.3f) };
		// An rpm of 100 stays below both classes' caps, so the bands alone decide the torque.
		bike.WheelR.rpm = 100;
		foreach (var (speed, torque, pitch) in bands)
		{
			bike.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, speed);
			Aim(bike, 0);
			Assert.Equal(torque, bike.WheelR.motorTorque);
			Assert.Equal(pitch, bike.bikeSound.pitch, 4);
		}
		// At an rpm equal to the cap (800 for BikePlay1, 400 for BikePlay2), the torque is cut to
		// 0.
		bike.WheelR.rpm = rpmCap;
		Aim(bike, 0);
		Assert.Equal(0, bike.WheelR.motorTorque);

		// Braking reverses the torque while the wheel still turns forward.
		bike.WheelR.rpm = 16;
		// A sine of 0.9 is past every level's braking threshold. At rpm 16 the torque reverses to
		// -50, while at rpm 15 the top-band torque returns, so reverse braking needs rpm above 15.
		Aim(bike, 0.9f);
		Assert.Equal(-50, bike.WheelR.motorTorque);
		bike.WheelR.rpm = 15;
		Aim(bike, 0.9f);
		Assert.Equal(torque5, bike.WheelR.motorTorque);
	}

	[Theory]
	[InlineData(typeof(BikePlay1))]
	[InlineData(typeof(BikePlay2))]
	public void FinishLineCountsLapsAndRingsCountRings(Type type)
	{
		var bike = Race(type);
		int rings = Static(type, "CollNo");
		// finishLine triggers add a lap each and ring adds one to CollNo, while a name such as
		// wall changes neither.
		foreach (var name in new[] { "finishLine", "ring", "finishLine", "wall" })
			bike.gameObject.SendMessage("OnTriggerEnter", new GameObject(name).AddComponent<Collider>());
		Assert.Equal(2, Static(type, "laps"));
		Assert.Equal(rings + 1, Static(type, "CollNo"));
	}

	[Theory]
	[InlineData(typeof(BikePlay1))]
	[InlineData(typeof(BikePlay2))]
	public void RaceEndHoldsTheRearBrake(Type type)
	{
		// There are three ways to end the race. The player car hits win; or it hits RedBlock three
		// times, 1.6 s apart, which the crash test shows is far enough for each hit to count; or,
		// in Knockout, three finish lines are crossed.
		var endings = new Action[]
		{
			() => GameObject.Find("PlayerCar").SendMessage("OnCollisionEnter", new Collision(new GameObject("win"))),
			() =>
			{
				var block = new GameObject("RedBlock");
				for (int hit = 0; hit < 3; hit++)
				{
					Host.Run(1.6f);
					GameObject.Find("PlayerCar").SendMessage("OnCollisionEnter", new Collision(block));
				}
			},
			() =>
			{
				PlayerPrefs.SetInt("Knockout", 1);
				for (int lap = 0; lap < 3; lap++)
					GameObject.Find(type.Name).SendMessage("OnTriggerEnter", new GameObject("finishLine").AddComponent<Collider>());
			},
		};
		foreach (var end in endings)
		{
			var bike = Race(type);
			Host.Run(0.5f);
			// Half a second into the race the rear brake is still released; after any ending it is
			// expected to hold 200.
			Assert.Equal(0, bike.WheelR.brakeTorque);
			end();
			Host.Frame();
			Assert.Equal(200, bike.WheelR.brakeTorque);
		}
	}

	[Theory]
	[InlineData(typeof(BikePlay1))]
	[InlineData(typeof(BikePlay2))]
	public void OneSteerClipPerTurnOrSideAndIdleWhenCentred(Type type)
	{
		var bike = Race(type);
		Animation bikeAnimation = bike.GetComponent<Animation>(), rider = bike.man.GetComponent<Animation>();
		// Each entry is the bearing's sine and the bike and rider clips expected. Repeats on one
		// side keep the same clip playing, and side changes are tried both through centre and
		// directly.
		foreach (var (sine, clip, turn) in new[] { (0f, "Idle", "Idle"), (0.3f, "SteerRight", "TurnRight"), (0.3f, "SteerRight", "TurnRight"), (-0.3f, "SteerLeft", "TurnLeft"), (0f, "Idle", "Idle"), (-0.3f, "SteerLeft", "TurnLeft"), (-0.3f, "SteerLeft", "TurnLeft"), (0.3f, "SteerRight", "TurnRight") })
		{
			Aim(bike, sine);
			Assert.True(bikeAnimation.IsPlaying(clip));
			Assert.True(rider.IsPlaying(turn));
		}
	}
}
