/*
 * When the base trigger check accepts an exiting collider, turns target into a falling body by
 * making it non-static and adding a Rigidbody2D, then deactivates this trigger object.
 */
using UnityEngine;
using Zenrovan.FauxPhysics.Events;
using Zenrovan.FauxPhysics.Triggers;

public class FallingPlatformTrigger : Trigger
{
    [SerializeField]
    private GameObject target;

    protected override bool OnExit(Component collider)
    {
        if(base.OnEnter(collider))
        {
            target.isStatic = false;
            target.AddComponent<Rigidbody2D>();
            gameObject.SetActive(false);
            return true;
        }
        return false;
    }
}
