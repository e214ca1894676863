/*
 * Turns contacts with surfaces whose physic material is in the damaging list into health loss, and
 * shows the lost health through a material's alpha. A new collision hurts once, in proportion to
 * how far its force goes past a minimum. A lasting contact at speed adds small amounts to a tally
 * each frame and hurts once the tally passes 1. Start caches the speed helper that the stay
 * handler reads and paints the starting tint.
 */
using System.Linq;
using UnityEngine;
using Zenrovan.Behavioural;

namespace Zenrovan.Vehicle
{
    [RequireComponent(typeof(Rigidbody))]
    public class VehicleHealth : Health
    {
        [Header("General")]
        [SerializeField, Tooltip("The materials that will cause damage to the vehicle")]
        PhysicMaterial[] damagingMaterials;

        [SerializeField, Tooltip("If we should debug this component")]
        bool debug;

        [Header("Shader Color")]
        [SerializeField, Tooltip("If shader damage should be applied")]
        bool applyShaderDamage;

        [SerializeField, Tooltip("The materail that is used to display damage")]
        Material damageMaterial;

        [SerializeField, Tooltip("The key to access the color in the material")]
        string materialColorKey = "_Color";

        [Header("Collsion Stay")]
        [SerializeField, Tooltip("The damage to apply on collision")]
        float collisionStayDamage = 1;

        [SerializeField, Tooltip("The min speed needed to cause damage")]
        float collisionStayDamageMinSpeed = 20f;

        [Header("Collision Enter")]
        [SerializeField, Tooltip("The damage to apply on collision")]
        float collisionEnterDamage = 100;

        [SerializeField, Tooltip("The min speed needed to cause damage")]
        float minCollisionForce = 200;

        [SerializeField, Tooltip("The min speed needed to cause damage")]
        float maxCollisionForce = 1000;

        RigidbodyExtension rBody;
        float damageTally;


        protected override void Start ()
        {
            base.Start();

            rBody = GetComponent<RigidbodyExtension>();

            ApplyShaderDamage();
        }

        void OnCollisionEnter(Collision collision)
        {
            // An empty damaging list logs an error on every collision event, and no damage is
            // taken.
            if(damagingMaterials.Length > 0)
            {
                float collisionForce = collision.GetForce();

                if(collisionForce > minCollisionForce && damagingMaterials.Contains(collision.collider.sharedMaterial))
                {
                    // With force 600, minimum 200, maximum 1000 and damage 100, this gives (400 /
                    // 1000) * 100 = 40. The divisor is the maximum and the result is not clamped,
                    // so a force of 1400 gives 120.
                    float damage = ((collisionForce - minCollisionForce) / maxCollisionForce) * collisionEnterDamage;
                    
                    Hurt(damage);

                    ApplyShaderDamage();

                    if (debug)
                    {
                        print("Collison force on " + name + " is " + collisionForce);
                    }
                }
            }
            else
            {
                Debug.LogError(name + " does not have any materials that will cause damage!");
            }
        }

        void OnCollisionStay(Collision collision)
        {
            if(damagingMaterials.Length > 0)
            {
                // Either the vehicle's own speed or the closing speed of the contact is enough to
                // pass the threshold.
                if (rBody.Speed > collisionStayDamageMinSpeed || collision.relativeVelocity.magnitude > collisionStayDamageMinSpeed)
                {
                    if (damagingMaterials.Contains(collision.collider.sharedMaterial))
                    {
                        // At 1 damage per second, the tally passes 1 after just over a second of
                        // contact.
                        damageTally += collisionStayDamage * Time.deltaTime;

                        if (damageTally > 1)
                        {
                            Hurt(damageTally);

                            ApplyShaderDamage();

                            // The whole tally, including any excess over 1, has already been
                            // applied, so nothing carries over.
                            damageTally = 0;
                        }
                    }
                }
            }
            else
            {
                Debug.LogError(name + " does not have any materials that will cause damage!");
            }
        }

        public void ApplyShaderDamage()
        {
            if(applyShaderDamage)
            {
                // Alpha rises as health falls: with HealthPercent 0.25 the alpha is 0.75.
                damageMaterial.SetColor(materialColorKey, new Color(1, 1, 1, 1 - HealthPercent));
            }
        }
    }
}
