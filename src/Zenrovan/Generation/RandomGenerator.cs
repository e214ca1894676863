/*
 * Base for seeded generator assets. It holds a string seed and a System.Random built from a hash of
 * the seed's characters, so subclasses draw a repeatable sequence for a given seed in every run.
 */
namespace Zenrovan.Generation
{
    using UnityEngine;
    using System;

    public abstract class RandomGenerator : ScriptableObject
    {
        // The seed that is used to generate the map
        [Tooltip("The seed that is used to generate the map")]
        [SerializeField]
        protected string seed;
        // The generator that is used to create the map
        protected System.Random psuedoRandom;

        #region Unity Methods
        
        /// <summary>
        /// Generates a random seed on default load
        /// </summary>
        private void OnEnable()
        {
            // A null seed is replaced by a random one. In either case the generator is rebuilt
            // every time the asset is enabled, which restarts its sequence.
            if (seed == null)
                GenerateRandomSeed();
            psuedoRandom = new System.Random(SeedHash(seed));
        }

        #endregion

        /// <summary>
        /// Generates a random seed for our map
        /// </summary>
        public void GenerateRandomSeed()
        {
            // The new seed is the decimal text of a number from 0 up to, but not including,
            // int.MaxValue. The generator is rebuilt immediately so it matches the new seed.
            seed = UnityEngine.Random.Range(0, int.MaxValue).ToString();
            psuedoRandom = new System.Random(SeedHash(seed));
        }

        /// <summary>
        /// A hash of the seed's characters that is the same in every run, as string hash codes
        /// are not
        /// </summary>
        private static int SeedHash(string seed)
        {
            int hash = 17;
            foreach (char c in seed)
                hash = unchecked(hash * 31 + c);
            return hash;
        }
    }
}
