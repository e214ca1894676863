/*
 * Hands out shared wait objects for coroutines so that repeated waits reuse instances instead of
 * allocating new ones. Fixed waits are single static instances. Timed waits are created once for
 * each distinct seconds value and then returned from a dictionary on every later request.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps a cached dictionary of common yield statements to avoid memory allocation.
/// </summary>
public static class Yielder
{
	/// <summary>
	/// Keyed by exact float, so two callers asking for 0.5f share one instance, while 0.5f and
	/// 0.50001f make two entries; entries are never removed.
	/// </summary>
	private static Dictionary<float, WaitForSeconds> timeYields = new Dictionary<float, WaitForSeconds>(100);
    private static WaitForEndOfFrame endOfFrame = new WaitForEndOfFrame();
    private static WaitForFixedUpdate fixedUpdate = new WaitForFixedUpdate();
    /// <summary>
    /// Always null; yielding null resumes the coroutine on the next frame.
    /// </summary>
    private static YieldInstruction nullYield = null;

    public static WaitForEndOfFrame EndOfFrame
    {
        get
        {
            return endOfFrame;
        }
    }

    public static WaitForFixedUpdate FixedUpdate
    {
        get
        {
            return fixedUpdate;
        }
    }

    public static YieldInstruction NullYield
    {
        get
        {
            return nullYield;
        }
    }

    /// <summary>
    /// Retrieves a WaitForSeconds for the specified period of seconds
    /// </summary>
    /// <param name="seconds">Number of seconds to wait</param>
    /// <returns>WaitForSeconds</returns>
    public static WaitForSeconds Get(float seconds)
	{
		// The first request for a value creates and stores the wait; Get(2f) called twice returns
		// the same object.
		if (!timeYields.ContainsKey(seconds))
		{
			timeYields.Add(seconds, new WaitForSeconds(seconds));
		}

		return timeYields[seconds];
	}
}
