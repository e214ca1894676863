/*
 * Sensor contract exposing its current detections and an event raised when something of interest
 * is found.
 */
using UnityEngine;

namespace Zenrovan
{

	public interface ISensor
	{
		// Read only, do not modify the detections array
		InterestObject[] Detections { get;}

		// Broadcast our change in detection
		event StateChanged OnInterestFound;
	}
}
