/*
 * When the base trigger accepts an entering collider, pushes that collider's Rigidbody2D with
 * springForce; with triggerOnceOnly it then disables this object's Collider2D.
 */
using UnityEngine;
using Zenrovan.FauxPhysics.Events;
using Zenrovan.FauxPhysics.Triggers;

public class SpringFloorTrigger : Trigger
{
    [SerializeField]
    private Vector2 springForce;
    [SerializeField]
    private bool triggerOnceOnly;

	protected override bool OnEnter(Component collider)
	{
        if (base.OnEnter(collider))
        {
            collider.GetComponent<Rigidbody2D>().AddForce(springForce);
            if(triggerOnceOnly)
            {
                GetComponent<Collider2D>().enabled = false;
            }
            return true;
        }
        return false;
	}
}
