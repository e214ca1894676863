/*
 * Rotates this arrow about Z so it points from an origin to a target in the world's XZ plane, and
 * hides itself when either one is missing. ContextChanged lets context listeners set or clear the
 * target and show or hide the arrow.
 */
using UnityEngine;

namespace Zenrovan.UI
{
	public class TargetPointer : MonoBehaviour, IContextListener
	{
		[ SerializeField ]
		[ Tooltip( "If we should use the player as the origin position" ) ]
		private bool usePlayerAsOrigin;

		[ SerializeField ]
		[ Tooltip( "The origin to measure direction from" ) ]
		private Transform origin;

		[ Tooltip( "The target that we are pointing towards" ) ]
		[ SerializeField ]
		private Transform target;

		public Transform Target
		{
			get
			{
				return target;
			}

			set
			{
				target = value;
			}
		}

		/// <summary>
		/// Z angle captured at Awake and added to every heading, so the arrow's starting
		/// orientation counts as the zero direction.
		/// </summary>
		private float defaultRotation;

		private void Awake()
		{
			if ( usePlayerAsOrigin )
			{
				origin = GameObject.FindGameObjectWithTag( "Player" ).transform;
			}

			defaultRotation = transform.eulerAngles.z;
		}

		private void Update()
		{
			if ( !target
				|| !origin )
			{
				// Remove the arrow
				gameObject.SetActive( false );

				return;
			}

			Vector3 dir = target.transform.position - origin.position;

			// Heading is measured from +Z toward +X: a target straight along +X gives 90, and one
			// along -Z gives 180.
			float degree = Mathf.Atan2 ( dir.x, dir.z ) * Mathf.Rad2Deg;

			transform.eulerAngles = new Vector3( transform.eulerAngles.x, transform.eulerAngles.y, degree + defaultRotation );
		}

		public void ContextChanged( object context )
		{
			// Disable if there is no data, else show
			gameObject.SetActive( context != null );

			if ( context == null )
			{
				target = null;

				return;
			}

			// A non-null context that is not a Transform still shows the arrow but keeps the
			// previous target.
			if ( context is Transform )
			{
				target = ( Transform )context;
			}
		}
	}
}
