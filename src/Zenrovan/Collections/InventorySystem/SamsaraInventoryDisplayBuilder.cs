/*
 * Keeps one display object per inventory item and wires their UI navigation into a vertical loop.
 * Each display is instantiated from a prefab under the placeholder with the same index. From Awake
 * until OnDestroy it listens to the inventory's onStateChanged and onClear events, rebuilding or
 * destroying the displays in response.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Zenrovan.Collections.InventorySystem
{
    using Navigation = UnityEngine.UI.Navigation;
    using Selectable = UnityEngine.UI.Selectable;

    public class SamsaraInventoryDisplayBuilder : MonoBehaviour
    {
        [Tooltip("The inventory to display items for")]
        [SerializeField]
        private Inventory inventory;
        
        [Tooltip("The prefab for the display objects")]
        [SerializeField]
        private GameObject displayPrefab;

        [SerializeField]
        private List<GameObject> placeholders;
        
        [SerializeField]
        private GameObject[] dynamicObjects;
        
        private List<GameObject> displays = new List<GameObject>();
        
        private void Awake()
        {
            inventory.onStateChanged += UpdateDisplays;
            inventory.onClear += ClearDisplays;
        }

        private void OnDestroy()
        {
            inventory.onStateChanged -= UpdateDisplays;
            inventory.onClear -= ClearDisplays;
        }

        private void ClearDisplays()
        {
            foreach (var d in displays)
            {
                Destroy(d);
            }
            displays.Clear();
        }
        
        private void UpdateDisplays()
        {
            // Surplus displays are removed from the end: with 5 displays and 3 items, indices 3
            // and 4 are destroyed and RemoveRange(3, 2) drops them.
            if (inventory.Items.Count < displays.Count)
            {
                for (int i = inventory.Items.Count; i < displays.Count; i++) { Destroy(displays[i]); }
                displays.RemoveRange(inventory.Items.Count, displays.Count - inventory.Items.Count);
            }
            
            for (int i = 0; i < inventory.Items.Count; i++)
            {
                // Items beyond the placeholder count get no display.
                if (i >= placeholders.Count) { return; }
                
                // Add any new displays if need be
                GameObject displayParent;
                if (i >= displays.Count)
                {
                    // Passing false places the prefab by its local layout under the placeholder
                    // rather than keeping its world position, and the scale is then forced to one.
                    displayParent = Instantiate(displayPrefab, placeholders[i].transform, false);
                    displayParent.GetComponent<RectTransform>().localScale = Vector3.one;
                    displays.Add(displayParent);
                }
                else
                {
                    displayParent = displays[i];
                }

                // Refresh display
                foreach (var component in displayParent.GetComponentsInChildren<InventoryComponent>(true))
                {
                    component.Initialize(inventory, inventory.Items[i].Key);
                }
            }

            // Each display root needs a Selectable. Up and down wrap around: with three displays,
            // index 0 goes up to 2 and index 2 goes down to 0, and a single display points to
            // itself both ways.
            for (int i = 0; i < displays.Count; i++)
            {
                Selectable current = displays[i].GetComponent<Selectable>();
                Navigation nav = current.navigation;

                if (i == 0)
                {
                    nav.selectOnUp = displays[displays.Count - 1].GetComponent<Selectable>();
                }
                else
                {
                    nav.selectOnUp = displays[i - 1].GetComponent<Selectable>();
                }

                if (i == displays.Count - 1)
                {
                    nav.selectOnDown = displays[0].GetComponent<Selectable>();
                }
                else
                {
                    nav.selectOnDown = displays[i + 1].GetComponent<Selectable>();
                }

                // Navigation is a struct, so the edited copy must be assigned back for the change
                // to take effect.
                current.navigation = nav;
            }
        }
    }
}
