/*
 * Keeps the latest Touch for one finger together with the time and screen position where it began.
 * Callers can then read how long the finger has been down, how far a point is from its start, and
 * a movement delta rescaled to the frame time.
 */
using UnityEngine;

namespace Zenrovan.UserInput
{
	public class TouchInfo
	{
		public float startTime { get; private set; }
		public Vector2 startPosition { get; private set; }
		public Vector2 adjustedDeltaPosition { get; private set; }

		private Touch touchInfo;
		public Touch touch
		{
        	get { return touchInfo; }
        	set { touchInfo = value; }
		}

		public float lifeTime
		{
			get { return Time.time - startTime; }
		}

		// PUBLIC METHODS
		public TouchInfo (Touch touch)
		{
			startTime = Time.time;
			startPosition = touch.position;
			this.touch = touch;
		}

		public void Update (Touch touch)
		{
			this.touch = touch;
			// Rescales the touch's own delta to the current frame's duration: a delta of (10, 0)
			// over a touch deltaTime of 0.032 with Time.deltaTime 0.016 gives (5, 0).
			adjustedDeltaPosition = touch.deltaPosition * Time.deltaTime/touch.deltaTime;
		}

		public void Reset (Touch touch)
		{
			startTime = Time.time;
			startPosition = touch.position;
			this.touch = touch;
		}

		public float DistanceFromStartToPoint (Vector2 point)
		{
			return Vector2.Distance(startPosition, point);
		}
	}
}
