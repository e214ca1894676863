/// <summary>
/// Fade directions, alone or combined, each with a variant that waits for a collision.
/// </summary>
public enum FadeInOutStatus
{
	In, 
	Out, 
	InOut,
	In_OutAfterCollision,
	InAfterCollision,
	OutAfterCollision,
	InOutAfterCollision
}
