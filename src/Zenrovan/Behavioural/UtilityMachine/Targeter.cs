/*
 * Picks one target from a global sensor's detections and gives it to every ITargeter component on
 * the machine. Each update first makes sure it holds a lock on all targeters and stops at the
 * first one it cannot get. It then scores detections by their place in preferedTargets, breaking
 * ties by distance to the machine. Finally it sets each targeter's OurTarget to the winner, or to
 * Target.Empty when there is none.
 */
namespace Zenrovan.Behavioural.UtilityMachine
{
    using System.Collections.Generic;

    using UnityEngine;

    [CreateAssetMenu(menuName = "Scriptable Object/AI Controller/Targeter")]
    public class Targeter : AIController
    {
        [Tooltip("The key to access the global sensor")]
        [SerializeField]
        protected Key sensorKey;

        [SerializeField]
        [Tooltip("The prefered targets that we will aim for")]
        protected List<Entity> preferedTargets;

        private const int TARGET_PRIORITY = 1;

        protected ITargeter[] targeters;

        protected override void InitializeController()
        {
            // The priority equals the multiplier, which the machine compares when two controllers
            // want the same lock.
            SetPriority(this.priorityMultiplier);
            GetComponents(out targeters);
        }

        public override void LostLock(object obj)
        {

        }

        protected override void UpdateController()
        {
            for(int i = 0; i < targeters.Length; i++)
            {
                // Locks taken before the failing one stay held.
                if(!TryLock(targeters[i]))
                {
                    return;
                }
            }

            InterestObject priorityEnemy;

            if (GetPriorityTarget(out priorityEnemy))
            {
                for (int i = 0; i < targeters.Length; i++)
                {
                    targeters[i].OurTarget = new Target(priorityEnemy.identity.RepresentedObject.transform);
                }
            }
            else
            {
                for (int i = 0; i < targeters.Length; i++)
                {
                    targeters[i].OurTarget = Target.Empty;
                }
            }
        }

        protected bool GetPriorityTarget(out InterestObject priorityTarget)
        {
            priorityTarget = new InterestObject();

            Sensor enemySensor = GlobalSensor.GetSensor(this.sensorKey);

            float closestEnemyDistance = float.MaxValue;

            for (int i = 0; i < enemySensor.DetectionCount; i++)
            {
                // Stops at the first null identity, the kind Sensor leaves after its kept entries.
                if(enemySensor.Detections[i].identity == null)
                {
                    break;
                }

                InterestObject interest = enemySensor.Detections[i];

                if (IsInterestNotInteresting(interest, machine))
                {
                    continue;
                }

                float distance = Vector3.Distance(interest.identity.RepresentedObject.transform.position, machine.transform.position);
                interest.value = GetPriority(enemySensor.Detections[i]);

                // Any valid interest beats an empty result. After that, a higher score wins and
                // equal scores go to the nearer target.
                if (priorityTarget.identity == null ||
                    interest.value > priorityTarget.value ||
                    (interest.value == priorityTarget.value && distance < closestEnemyDistance))
                {
                    priorityTarget = interest;
                    closestEnemyDistance = distance;
                }
            }

            return priorityTarget.identity != null;
        }

        protected virtual bool IsInterestNotInteresting(InterestObject interest, UtilityMachine utilityMachine)
        {
            return interest.identity == null || !interest.identity.RepresentedObject || interest.identity.RepresentedObject == utilityMachine.gameObject;
        }

        private int GetPriority(InterestObject interest)
        {
            if(preferedTargets.Contains(interest.identity.Key))
            {
                // Ranks from the front: with three preferred entities, the first scores 3, the
                // second 2 and the third 1. Any other entity scores -1, so it can still be picked
                // when no preferred one is present.
                return preferedTargets.Count - preferedTargets.IndexOf(interest.identity.Key);
            }

            return -1;
        }
    }
}
