/*
 * Shows a block as a hint. Entering locks the controller, swaps its renderer for the hint sprite,
 * fades the block in, and draws any mirrored renderer on the UI sorting layer at order 14 with its
 * mirror follower disabled. Destruction is forwarded to the controller's OnDestroyHint.
 */
using UnityEngine;
using Zenrovan.Collections.InventorySystem;

namespace Zenrovan
{
    [System.Serializable]
    public class BlockHintState : BaseBlockState
    {
        [SerializeField]
        private GameObject hintSprite;

        public override void Enter()
        {
            blockController.Lock();
            hintSprite.SetActive(true);
            blockController.BlockRenderer.gameObject.SetActive(false);

            blockController.HintBlockFadeIn();

            if (blockController.MirroredRenderer != null)
            {
                blockController.MirroredRenderer.sortingLayerName = "UI";
                blockController.MirroredRenderer.sortingOrder = 14;
            }

            if (blockController.MirrorTransform != null)
                blockController.MirrorTransform.enabled = false;
        }

        public override void OnDestroy()
        {
            // call the OnDestroyBlock method of the controller
            blockController.OnDestroyHint();
        }

    }

}
