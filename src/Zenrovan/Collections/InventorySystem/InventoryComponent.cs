/*
 * A part of an item's display: it is given the inventory and the item it shows, and refreshes
 * itself each time it is given them again.
 */
using UnityEngine;

namespace Zenrovan.Collections.InventorySystem
{
    /// <summary> Shows or acts on one item of an inventory </summary>
    public abstract class InventoryComponent : MonoBehaviour
    {
        protected Inventory inventory;
        protected PrefabConnection key;

        public virtual void Initialize(Inventory inventory, PrefabConnection key)
        {
            this.inventory = inventory;
            this.key = key;
            InventoryUpdated();
        }

        /// <summary> Refreshes the component from the inventory </summary>
        public abstract void InventoryUpdated();
    }
}
