/// <summary>
/// Easing curves for path moves. Line is the plain constant-speed move.
/// </summary>
public enum EasingType
{
	Step,
	Linear,
	Sine,
	Quadratic,
	Cubic,
	Quartic,
	Quintic,
	Line
}
