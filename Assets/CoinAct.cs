using UnityEngine;
using System;

/// <summary>
/// The race's mode: PlayerCar_Script sets "GameOver" or "LevelComplete" when its run ends, and the car and
/// the AI bikes read it.
/// </summary>
[Serializable]
public class CoinAct:MonoBehaviour
{
	[NonSerialized]
	public static string race_mode = "Racing";

	// Statics outlive scene loads, so each race starts racing again.
	void Awake ()
	{
		race_mode = "Racing";
	}
}
