/*
 * An asset that counts items by the PrefabConnection they spawn. An item keeps its place in the
 * list when its count falls to 0, so displays built for it stay; Empty forgets them all.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Zenrovan.Collections.InventorySystem
{
    /// <summary> A collection of items and their counts </summary>
    [CreateAssetMenu(menuName = "Scriptable Object/Inventory")]
    public class Inventory : ScriptableObject
    {
        /// <summary> One kind of item and how many there are </summary>
        public class Item
        {
            public PrefabConnection Key { get; set; }
            public int Count { get; set; }
        }

        private List<Item> items = new List<Item>();

        /// <summary> Raised when an item is added or removed </summary>
        public event StateChanged onStateChanged;

        /// <summary> Raised when the inventory is emptied </summary>
        public event StateChanged onClear;

        public List<Item> Items
        {
            get { return items; }
        }

        public void AddItem(PrefabConnection key)
        {
            Item item = items.Find(i => i.Key == key);
            if (item == null)
            {
                items.Add(item = new Item { Key = key });
            }

            item.Count++;
            onStateChanged?.Invoke();
        }

        public void RemoveItem(PrefabConnection key)
        {
            Item item = items.Find(i => i.Key == key);
            if (item != null && item.Count > 0)
            {
                item.Count--;
                onStateChanged?.Invoke();
            }
        }

        public int GetCount(PrefabConnection key)
        {
            Item item = items.Find(i => i.Key == key);
            return item == null ? 0 : item.Count;
        }

        public void Empty()
        {
            items.Clear();
            onClear?.Invoke();
        }
    }
}
