/*
 * Drives a single-target attack on each interval update. If the target is in range and the
 * cooldown has passed, it freezes any Movement, fires the animator trigger and schedules damage on
 * the target's health. Damage lands after Delay, either through a coroutine or, when syncing is
 * on, through DamageAction entries checked every frame against an external time keeper. All tuning
 * comes from attackData by string key, with defaults, and subclasses reuse the protected keys when
 * overriding Attack.
 */
namespace Zenrovan.Behavioural
{
    using System;
    using System.Collections;
    using System.Collections.Generic;

    using Zenrovan.Audio;
    using Zenrovan.FauxPhysics;
    using Zenrovan.Navigation;
    using Zenrovan.Timing;

    using UnityEngine;

    [RequireComponent(typeof(Animator))]
    public class Damager : FastBehaviour, ITargeter
    {
        /// <summary>
        /// A pending hit on one health, executed once the time keeper's clock reaches time.
        /// </summary>
        public class DamageAction
        {
            public float time;
            public int damage;
            private IHealth health;

            public DamageAction(float time, int damage, IHealth health)
            {
                this.time = time;
                this.damage = damage;
                this.health = health;
            }

            public void Execute()
            {
                if (this.health != null)
                {
                    this.health.Hurt(this.damage);
                }
            }
        }

        [Tooltip("If attacks from this object should be synced")]
        [SerializeField]
        protected bool syncAttacks;

        [DisplayIf("syncAttacks", true)]
        [Tooltip("The time keeper object for syncing attacks")]
        [SerializeField]
        private UnityEngine.Object timeKeeperObject;

        [Tooltip("The attack data that controls how this component behaves")]
        [SerializeField]
        protected DataDictionary attackData;

        [Tooltip("The particle effec to play")]
        [SerializeField]
        protected ParticleSystem particleEffect;

        [Tooltip("The sounds to make when damage occurs")]
        [SerializeField]
        protected AudioCollection attackSounds;

        protected const string TRIGGER_KEY = "AnimatorTrigger";
        protected const string DAMAGE_DELAY_KEY = "DamageDelay";
        protected const string DAMAGE_KEY = "Damage";
        protected const string RANGE_KEY = "Range";
        protected const string ATTACK_RATE_KEY = "AttackRate";
        protected const string FORCE_KEY = "Force";

        protected const int DEFAULT_DAMAGE = 10;

        protected const int SCHEDULE_COUNT_MULTIPLIER = 2;
        protected const float DEFAULT_DAMAGE_DELAY = 1f;
        protected const float DEFAULT_RANGE = 1f;
        protected const float DEFAULT_ATTACK_RATE = 1f;

        private int animationHash;
        private float lastAttackTime;
        private Animator animator;
        private Movement movement;
        private ITimeKeeper timeKeeper;
        private List<DamageAction> damageSchedule;

        public Action onDamage;

        public float Delay { get; set; }
        public Target OurTarget { get; set; }

        private void Awake()
        {
            // The cast applies before the multiply: an attack rate of 1.5 gives (int)1.5 = 1,
            // times 2 = 2. This only sets the starting capacity, and the list still grows as
            // needed.
            this.damageSchedule = new List<DamageAction>((int)attackData.Get(ATTACK_RATE_KEY, DEFAULT_ATTACK_RATE) * SCHEDULE_COUNT_MULTIPLIER);
            this.Delay = attackData.Get(DAMAGE_DELAY_KEY, DEFAULT_DAMAGE_DELAY);
            this.movement = GetComponent<Movement>();
            this.animator = GetComponent<Animator>();
            // The trigger name is hashed once so Attack can set the trigger without string
            // lookups.
            this.animationHash = Animator.StringToHash(attackData.Get(TRIGGER_KEY, null as string));

            // Resolves the time keeper at runtime as well as when the editor validates.
            OnValidate();
        }


        private void OnValidate()
        {
            this.timeKeeper = timeKeeperObject.Validate<ITimeKeeper>(ref this.timeKeeperObject);
        }

        protected override void NewUpdate()
        {
            if(syncAttacks)
            {
                // Entries need not be in time order, so every entry is checked each frame.
                for(int i = 0; i < this.damageSchedule.Count; i++)
                {
                    if(this.damageSchedule[i].time <= this.timeKeeper.Time)
                    {
                        this.damageSchedule[i].Execute();
                        this.damageSchedule.RemoveAt(i);
                        this.onDamage?.Invoke();
                        // RemoveAt shifts the later entries down, so stepping back keeps the next
                        // entry from being skipped.
                        i--;
                    }
                }
            }
        }


        protected override void IntervalUpdate()
        {
            // Attacks only when a target exists and is in range. While in range but cooling down,
            // CanMove keeps whatever the last attack set.
            if (!OurTarget.IsEmpty && InRange(OurTarget.Position))
            {
                if (CooldownReady())
                {
                    // The cooldown is stamped before Attack, so overrides get the same spacing.
                    this.lastAttackTime = Time.time;

                    if (this.movement)
                    {
                        this.movement.CanMove = false;
                    }

                    Attack();
                }
            }
            else if (this.movement)
            {
                this.movement.CanMove = true;
            }
        }

        public void ClearTarget()
        {
            OurTarget = Target.Empty;
        }

        public virtual void Attack()
        {
            // Unity's bool test on a Transform is false for destroyed objects, so a destroyed
            // target yields no health and no damage.
            IHealth health = OurTarget.Transform ? OurTarget.Transform.GetComponent<IHealth>() : null;
            this.animator.SetTrigger(this.animationHash);

            if (health != null)
            {
                int damage = attackData.Get(DAMAGE_KEY, DEFAULT_DAMAGE);

                if(syncAttacks)
                {
                    // The deadline is on the time keeper's clock, not Time.time, so all synced
                    // attackers share one timeline.
                    this.damageSchedule.Add(new DamageAction(this.timeKeeper.Time + Delay, damage, health));
                }
                else
                {
                    StartCoroutine(ScheduleDamage(Delay, damage, health));
                }
            }
        }

        public bool InRange(Vector3 position)
        {
            float range = attackData.Get(RANGE_KEY, DEFAULT_RANGE);
            // The comparison is strict, so a target at exactly the range is out of range.
            return Vector3.Distance(transform.position, position) < range;
        }

        public bool CooldownReady()
        {
            // AttackRate acts as seconds between attacks: with a rate of 1 and the last attack at
            // 3.0, this is ready once Time.time passes 4.0.
            return (this.lastAttackTime + attackData.Get(ATTACK_RATE_KEY, DEFAULT_ATTACK_RATE) < Time.time);
        }

        private IEnumerator ScheduleDamage(float delay, int damage, IHealth health)
        {
            // WaitForSeconds uses scaled game time, unlike the synced path.
            yield return new WaitForSeconds(delay);

            if (health != null)
            {
                health.Hurt(damage);
            }

            this.onDamage?.Invoke();
        }
    }
}
