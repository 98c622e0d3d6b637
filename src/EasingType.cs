/// <summary>
/// Easing curves for path moves. Line, the default, is the plain constant-speed move.
/// </summary>
public enum EasingType
{
	Line,
	Step,
	Linear,
	Sine,
	Quadratic,
	Cubic,
	Quartic,
	Quintic
}
