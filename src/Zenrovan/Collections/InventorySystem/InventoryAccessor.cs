/*
 * Takes its item out of the inventory, hands the item's prefab to the spawners beside it, and
 * tells whether any of the item are left.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Zenrovan.Collections.InventorySystem
{
    /// <summary> Removes its item from the inventory and reports its stock </summary>
    public class InventoryAccessor : InventoryComponent
    {
        [SerializeField, Tooltip("Methods to invoke when the item is in stock")]
        private UnityEvent onPopulated;
        [SerializeField, Tooltip("Methods to invoke when none of the item are left")]
        private UnityEvent onEmptied;

        public override void Initialize(Inventory inventory, PrefabConnection key)
        {
            foreach (IPrefabReferencer referencer in GetComponents<IPrefabReferencer>())
            {
                referencer.Prefab = key.Prefab;
            }

            base.Initialize(inventory, key);
        }

        public void RemoveItem()
        {
            inventory.RemoveItem(key);
        }

        public override void InventoryUpdated()
        {
            if (inventory.GetCount(key) > 0)
            {
                onPopulated.Invoke();
            }
            else
            {
                onEmptied.Invoke();
            }
        }
    }
}
