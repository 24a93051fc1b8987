/// <summary>
/// The dialogs PlayerCar_Script shows when its run stops.
/// </summary>
public enum eDialogs
{
	Success,
	Crashed,
	TimeOver,
	Paused
}
