/*
 * Pairs an identity with an integer score of how interesting it is; the constructor stores its
 * priority argument as value.
 */
namespace Zenrovan
{
    using UnityEngine;

    public struct InterestObject
    {
        [Tooltip("The object represented by this interest")] [SerializeField]
        public IIdentity identity;
        [Tooltip("Represents how interesting this object is")] [SerializeField]
        public int value;
        public InterestObject(IIdentity identity, int priority)
        {
            this.identity = identity;
            value = priority;
        }
    }
}
