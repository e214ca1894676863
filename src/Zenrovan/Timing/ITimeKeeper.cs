/*
 * Anything that exposes a running time value as a float.
 */
namespace Zenrovan.Timing
{
	/// <summary>
	/// TimeKeepers provide access to their time, from start of level when this object is enabled to whatever.
	/// </summary>
	public interface ITimeKeeper
	{
		float Time{get;}
	}
}
