/*
 * A key that identifies what an object is. The identities that represent it register and
 * deregister themselves with it.
 */
using System.Collections.Generic;

namespace Zenrovan
{
    /// <summary> Key that defines what an object is </summary>
    public class Entity : Key
    {
        private List<IIdentity> identities = new List<IIdentity>();

        public void RegisterEntity(IIdentity identity)
        {
            if (!identities.Contains(identity))
            {
                identities.Add(identity);
            }
        }

        public void DeregisterEntity(IIdentity identity)
        {
            identities.Remove(identity);
        }

        /// <summary> If the given entity is this one </summary>
        public bool IsEntity(Entity entity)
        {
            return entity == this;
        }
    }
}
