/*
 * Shows an inventory count as a pile of images. Each update activates the first count entries and
 * hides the rest. When count exceeds the list, it clones the first image to grow the pile, so at
 * least one image must be assigned.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Zenrovan.Collections.InventorySystem
{
    public class InventoryStack : InventoryComponent
    {
        [Tooltip("The collection of images in the stack")]
        [SerializeField]
        private List<GameObject> images = null;
        [Tooltip("The offset between images in the stack")]
        [SerializeField]
        private Vector3 offset;

        public override void InventoryUpdated()
        {
            // Update images in the stack
            var count = inventory.GetCount(key);
            for (var i = 0; i < images.Count; ++i)
            {
                if (i < count)
                {
                    images[i].SetActive(true);
                }
                else
                {
                    images[i].SetActive(false);
                }
            }

            for (var i = 0; i < count; ++i)
            {
                if (images.Count <= i)
                {
                    // Each clone is placed from images[0] by offset times its index, scaled by x
                    // scale. With offset (0,0.1,0), scale 2 and count 4 on a two-image list,
                    // clones land at +0.4 and +0.6 in y.
                    images.Add(Instantiate(images[0], images[0].transform.position + offset * i * transform.lossyScale.x, images[0].transform.rotation, transform));
                }
            }
        }
    }
}
