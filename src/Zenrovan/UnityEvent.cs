/*
 * Concrete subclasses of UnityEvent for common argument types, most with one parameter and one
 * with two. Each is a non-generic class marked Serializable, so a component field of that type can
 * be serialized and wired up in the Inspector. None of them adds anything beyond its base.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Zenrovan
{
	[ System.Serializable ]
	public class UnityBoolEvent : UnityEvent< bool >
	{
	}

	[ System.Serializable ]
	public class UnityFloatEvent : UnityEvent< float >
	{
	}

	[ System.Serializable ]
	public class UnityIntEvent : UnityEvent< int >
	{
	}

	[ System.Serializable ]
	public class UnityStringEvent : UnityEvent< string >
	{
	}

	[ System.Serializable ]
	public class UnitySystemObjectEvent : UnityEvent< System.Object >
	{
	}

	/// <summary>
	/// Object here is UnityEngine.Object through the using directive, unlike the System.Object
	/// event above.
	/// </summary>
	[ System.Serializable ]
	public class UnityObjectEvent : UnityEvent< Object >
	{
	}

	[ System.Serializable ]
	public class UnityGameObjectEvent : UnityEvent< GameObject >
	{
	}

	[ System.Serializable ]
	public class UnityTransformEvent : UnityEvent< Transform >
	{
	}

	[ System.Serializable ]
	public class UnityVector2Event : UnityEvent< Vector2 >
	{
	}

	[ System.Serializable ]
	public class UnityVector3Event : UnityEvent< Vector3 >
	{
	}
	
	[ System.Serializable ]
	public class UnityQuaternionEvent : UnityEvent< Quaternion >
	{
	}

	[ System.Serializable ]
	public class UnityComponentEvent : UnityEvent< Component >
	{
	}

	[ System.Serializable ]
	public class UnityColliderEvent : UnityEvent< Collider >
	{
	}

	[ System.Serializable ]
	public class UnityColliderEvent2D : UnityEvent< Collider2D >
	{
	}

	[ System.Serializable ]
	public class UnityRaycastHitEvent : UnityEvent< RaycastHit >
	{
	}

	// Multiple parameter versions
	[ System.Serializable ]
	public class UnityComponentFloatEvent : UnityEvent< Component, float >
	{
	}
}
