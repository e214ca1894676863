/*
 * Describes where to spawn, either as a fixed point or as a transform whose position is read live;
 * a default Target counts as empty and the constructors mark it filled, while equality compares
 * transforms when either side has one and positions otherwise.
 */
using UnityEngine;

namespace Zenrovan {
	/// <summary>
	/// Spawn target that has a position and a potential transform to follow
	/// </summary>
	public struct Target {

		private Vector3 _position;

		private Transform _target;

		private bool _notEmpty;

		public Target (Transform target) {
			_notEmpty = true;
			_target = target;

			// Position just simply needs a starting point
			_position = target.position;
		}

		public Target (Vector3 targetPosition)
{
			_notEmpty = true;
			_target = null;

			_position = targetPosition;
		}

		public Vector3 Position {
			get {
				// Unity's bool check treats a destroyed transform as missing, so the position
				// captured at construction or Set is returned instead.
				return _target ? _target.position : _position;
			}
		}

		public Transform Transform {
			get {
				return _target;
			}
		}

		/// <summary>
		/// Basically a read-only property that returns the SpawnPoints forward direction as a vector
		/// </summary>
		public Vector3 Forward {
			get {
				// With no transform this returns the stored position itself rather than a
				// direction.
				return Transform ? Transform.forward : Position;
			}
		}

		public static Target Empty {
			get {
				return default (Target);
			}
		}

		public bool IsEmpty {
			get {
				return !_notEmpty;
			}
		}

		public static bool operator ==(Target a, Target b) {
			if (System.Object.ReferenceEquals (a, b)) {
				return true;
			}

			if (((object)a == null) || ((object)b == null)) {
				return false;
			}

			return a.Transform || b.Transform ? (a.Transform == b.Transform) : a.Position == b.Position;
		}

		public static bool operator !=(Target a, Target b) {
			return !(a == b);
		}

		public override bool Equals (object obj) {
			return obj is Target && (Target)obj == this;
		}

		public override int GetHashCode () {
			return Transform ? Transform.GetHashCode () : Position.GetHashCode ();
		}

		/// <summary>
		/// The Set methods change the target but never the empty flag, so an Empty target stays
		/// empty after Set.
		/// </summary>
		public void Set (Transform target) {
			_target = target;
			_position = target.position;
		}

		public void Set (Vector3 targetPosition) {
			_target = null;
			_position = targetPosition;
		}

		/// <summary>
		/// Returns the average velocity you would take to get to a spawn point from a given position, mostly used in conjunction with the pool manager
		/// </summary>
		/// <param name="transform">The starting position</param>
		public Vector3 DesiredVelocity (Transform transform) {
			// Displacement from the given transform to the target: a target at (5, 0, 0) and a
			// transform at (1, 0, 0) give (4, 0, 0).
			return (Position) - transform.position;
		}
	}
}
