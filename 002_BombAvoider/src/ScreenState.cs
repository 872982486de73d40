/// <summary>
/// Where a screen stands in its transition.
/// </summary>
public enum ScreenState
{
	TransitionOn,
	Active,
	TransitionOff,
	Hidden
}
