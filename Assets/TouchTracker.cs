using System;
using UnityEngine;

/// <summary>
/// Follows one finger for PlayerCar_Script and sets the car's inputs from it until the touch ends: the
/// steering wheel when the touch began in steeringArea, else the button under it in movementBtnsRect.
/// </summary>
[Serializable]
public class TouchTracker
{
	public int fingerId;
	public bool isDirty;
	private PlayerCar_Script playerCar;
	private bool steering;
	private bool accelerating;
	private bool braking;
	// The brake holds the wheels as hard as the car does once its level is complete.
	private const float BrakeTorque = 800f;

	public TouchTracker(Touch touch, Transform car)
	{
		fingerId = touch.fingerId;
		playerCar = car.GetComponent<PlayerCar_Script>();
		// Rects have a top-left origin and touches a bottom-left one, so y is flipped to compare them.
		Vector2 point = new Vector2(touch.position.x, Screen.height - touch.position.y);
		if (playerCar.steeringArea.Contains(point))
		{
			steering = true;
			// The wheel turns from where this finger takes hold, not from where the last one let go.
			playerCar.wheelTempAngle = Vector2.Angle(Vector2.up, point - playerCar.wheelCenter);
		}
		else if (PlayerCar_Script.movementBtnsRect.Contains(point))
		{
			accelerating = playerCar.btnForwardRect.Contains(point);
			braking = playerCar.btnBrakeRect.Contains(point);
			// The toggle flips once per touch, when it begins.
			if (playerCar.tglbtnParkingRect.Contains(point))
			{
				playerCar.isParkingGear = !playerCar.isParkingGear;
			}
		}
		Update(touch);
	}

	public virtual void Clean()
	{
		isDirty = false;
	}

	public virtual void Update(Touch touch)
	{
		isDirty = true;
		if (steering)
		{
			// Screen coordinates: the car flips y itself.
			PlayerCar_Script.isSteering = true;
			playerCar.touchPosition = touch.position;
		}
		if (accelerating)
		{
			playerCar.ForwardButtonPressed = true;
			// Forward in the parking gear, backward in reverse.
			playerCar.yAxis = playerCar.isParkingGear ? 1 : -1;
		}
		if (braking)
		{
			// The car's Update has taken the brakes off before its touch pass.
			playerCar.BrakeButtonPressed = true;
			playerCar.yAxis = 0;
			playerCar.FrontLeftWheel.brakeTorque = BrakeTorque;
			playerCar.FrontRightWheel.brakeTorque = BrakeTorque;
			playerCar.BackLeftWheel.brakeTorque = BrakeTorque;
			playerCar.BackRightWheel.brakeTorque = BrakeTorque;
		}
	}

	// Lets go of what this touch held.
	public virtual void End()
	{
		if (steering)
		{
			PlayerCar_Script.isSteering = false;
		}
		if (accelerating)
		{
			playerCar.ForwardButtonPressed = false;
			playerCar.yAxis = 0;
		}
		if (braking)
		{
			playerCar.BrakeButtonPressed = false;
			playerCar.yAxis = 0;
		}
	}
}
