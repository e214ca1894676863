/*
 * Integer hit points, with optional regeneration of one point per interval update. Hurt lowers the
 * value, and CheckHealth fires OnHealthDepleted once when it reaches zero or below, marks the
 * entity dead and clamps the value to between 0 and full. OnHealthChanged fires on every Hurt,
 * even after death. Full health is captured in Start from the serialized value.
 */
namespace Zenrovan.Behavioural
{
    using System;

    using UnityEngine;

    public class Health : FastBehaviour, IHealth
    {
        [Tooltip("The health for the entity")]
        [SerializeField]
        private int health = 100;

        [Tooltip("If the health should slowly regenerate")]
        [SerializeField]
        private bool regenerate;

        protected int fullHealth;
        private bool dead = false;

        public int HealthAmount => this.health;

        public float HealthPercent
        {
            get
            {
                // Before Start runs, fullHealth is 0, so this reports full health rather than
                // dividing by zero.
                if(this.fullHealth == 0)
                {
                    return 1;
                }

                // For example, 25 of 100 gives 0.25.
                return ((float)this.HealthAmount / this.fullHealth);
            }
        }

        public Action OnHealthDepleted { get; set; }
        public Action OnHealthChanged { get; set; }

        protected virtual void Start()
        {
            this.fullHealth = this.health;
        }

        protected override void IntervalUpdate()
        {
            if (!dead && this.regenerate)
            {
                this.health = Mathf.Clamp(this.health += (1), 0, fullHealth);
            }
        }

        public void Hurt(int damage)
        {
            this.health -= damage;
            CheckHealth();
        }

        public void Hurt(float damage)
        {
            // The cast truncates toward zero, so 2.9 damage removes 2 points.
            this.health -= (int)damage;
            CheckHealth();
        }

        private void CheckHealth()
        {
            if (!this.dead)
            {
                if (this.health <= 0)
                {
                    if (OnHealthDepleted != null)
                    {
                        OnHealthDepleted();
                    }

                    dead = true;
                }

                // Negative damage can heal, but never above full health.
                this.health = Mathf.Clamp(this.health, 0, fullHealth);
            }

            if (OnHealthChanged != null)
            {
                OnHealthChanged();
            }
        }
    }
}
