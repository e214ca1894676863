/*
 * Damages every health component inside a sphere after a delay, then pushes each hit collider away
 * from the centre. Attack reads damage and force from the inherited attack data and starts a
 * coroutine. The coroutine waits, fills a reused collider buffer, sorts the hits nearest first and
 * hurts each one. It then plays the sound, particles and damage callback, and applies force to one
 * collider per frame.
 */
namespace Zenrovan.Behavioural
{
    using System.Collections;

    using UnityEngine;

    public class AreaDamager : Damager
    {
        [Tooltip("The layers to look for damageable components on")]
        [SerializeField]
        private LayerMask damageMask;

        /// <summary>
        /// Sized once in Awake from maxColliders and reused by every attack; the non-allocating
        /// query drops any colliders beyond its length.
        /// </summary>
        private Collider[] colliders;

        [Tooltip("The radius to look for health components to damage")]
        [SerializeField]
        [Header("Area Damage")]
        private float damageRadius = 1f;

        [Range(1, 100)]
        [Tooltip("The maximum amount of colliders we can find to damage")]
        [SerializeField]
        private int maxColliders = 20;

        private void Awake()
        {
            // Must run before the first Attack, since ScheduleDamage writes into this buffer.
            this.colliders = new Collider[this.maxColliders];
        }

        public override void Attack()
        {
            int damage = attackData.Get(DAMAGE_KEY, DEFAULT_DAMAGE);
            float force = attackData.Get(FORCE_KEY, 0f);
            // Unlike the base Attack, this fires no animator trigger and needs no target; only
            // Delay controls when the area hit lands.
            StartCoroutine(ScheduleDamage(Delay, damage, force));
        }

        private IEnumerator ScheduleDamage(float delay, int damage, float force)
        {
            yield return Yielder.Get(delay);

            int amount = Physics.OverlapSphereNonAlloc(transform.position, damageRadius, colliders, this.damageMask);
            // Only the first amount entries are sorted; the comparer pushes null entries to the
            // end.
            System.Array.Sort(colliders, 0, amount, System.Collections.Generic.Comparer<Collider>.Create(CompareColliderDistances));

            if(amount > colliders.Length)
            {
                Debug.LogWarning(name + " colliders array cannot take the handle of colliders that were found " + amount);
            }

            for(int i = 0; i < amount; i++)
            {
                IHealth health = colliders[i].GetComponent<IHealth>();
                if(health != null)
                {
                    health.Hurt(damage);
                }
            }

            attackSounds.PlayRandomWorldClip(this.transform);
            this.particleEffect.Play();
            this.onDamage?.Invoke();

            // Waits one frame before each collider, so the pushes are spread over as many frames
            // as there were hits.
            for(int i = 0; i < amount; i++)
            {
                yield return Yielder.NullYield;

                Zenrovan.FauxPhysics.IForceReceiver receiver = colliders[i].GetComponentInChildren<Zenrovan.FauxPhysics.IForceReceiver>();
                if(receiver != null)
                {
                    // Direction runs from this object to the collider, scaled by force: a collider
                    // 3 units east with force 5 gets (5,0,0) applied from this position.
                    receiver.ApplyForce(transform.position, (colliders[i].transform.position - transform.position).normalized * force);
                }
            }
        }

        /// <summary>
        /// Compares squared distances, which keeps the same order without a square root; a null
        /// collider sorts after any real one.
        /// </summary>
        private int CompareColliderDistances(Collider x, Collider y)
        {
            if(x == null)
            {
                return 1;
            }
            else if(y == null)
            {
                return -1;
            }
            else
            {
                var xDistance = (this.transform.position - x.transform.position).sqrMagnitude;
                var yDistance = (this.transform.position - y.transform.position).sqrMagnitude;
                return xDistance.CompareTo(yDistance);
            }
        }
    }
}
