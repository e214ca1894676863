/*
 * Measures the distance from this object to a target on each interval update and passes it to
 * every configured detail level, which decides for itself whether to fire its enter or exit
 * events. The target falls back to the main camera when none is set, and levels can be looked up
 * by key through a dictionary built on first use.
 */
namespace Zenrovan.LOD
{
    using UnityEngine;
    using System.Collections.Generic;

    public class LODController : FastBehaviour
    {
        [Header("General")]
        [SerializeField]
        [Tooltip("If the LOD should respond to the players position by targeting them automatically with the \"Player\" tag")]
        private bool autoTargetPlayer;
        [SerializeField]
        [Tooltip("If the LOD should respond to the main camera position by targeting them automatically with the \"Main Camera\" tag")]
        private bool autoTargetMainCamera;
        [SerializeField]
        [Tooltip("If debug mode should be enabled")]
        private bool debug;
        [SerializeField]
        [Tooltip("The target to measure distances from, will use the main camera by default")]
        private Transform target;

        [Header("Levels")]
        [SerializeField]
        [Tooltip("The detail levels that will be checked, we use a dictionary so that other scripts can subscribe to events by the key")]
        private LODLevel[] detailLevels;

        private float distance;
        private Dictionary<string, LODLevel> sortedDetailLevels;

        public Transform Target
        {
            get
            {
                // Falls back to the main camera whenever no target is assigned, so a camera tagged
                // as main must exist in that case.
                if (!target) { target = Camera.main.transform; }
                return target;
            }
            set
            {
                target = value;
            }
        }

        private Dictionary<string, LODLevel> SortedDetailLevels
        {
            get
            {
                // Built once on first access; two levels with the same key make Add throw.
                if (sortedDetailLevels == null)
                {
                    sortedDetailLevels = new Dictionary<string, LODLevel>();
                    for (int i = 0; i < detailLevels.Length; ++i)
                    {
                        sortedDetailLevels.Add(detailLevels[i].key, detailLevels[i]);
                    }
                }
                return sortedDetailLevels;
            }
        }

        private void Awake()
        {
            // When both flags are set the main camera wins, since it is assigned second.
            if (autoTargetPlayer) { Target = GameObject.FindWithTag("Player").transform; }
            if (autoTargetMainCamera) { Target = GameObject.FindWithTag("MainCamera").transform; }
        }

        protected override void IntervalUpdate()
        {
            SetLOD();
        }

        private void OnDisable()
        {
            // Clearing each level means the first check after re-enabling runs a full check and
            // fires its current state again.
            for (int i = 0; i < detailLevels.Length; ++i)
            {
                detailLevels[i].Reset();
            }
        }

        public LODLevel GetLOD(string key)
        {
            // An unknown key throws KeyNotFoundException.
            return SortedDetailLevels[key];
        }

        public void SetLOD()
        {
            distance = Vector3.Distance(transform.position, Target.position);
            if (debug)
            {
                print("Distance from " + gameObject.name + " to LOD target is " + distance);
            }
            // Levels are checked independently, so overlapping ranges can leave several active at
            // once.
            for (int i = 0; i < detailLevels.Length; ++i)
            {
                detailLevels[i].Check(distance);
            }
        }
    }
}
