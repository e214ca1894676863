using UnityEngine;
using Zenrovan.Control;
using Zenrovan.Collections.InventorySystem;

namespace Zenrovan
{
    [System.Serializable]
    public class BlockUnselectedState : BaseBlockState
    {
        public override void IntervalUpdate()
        {
            // check to see if the block is stable
            blockController.CheckBlockStability();
        }

        public override void OnDestroy()
        {
            // call the OnDestroyBlock method of the controller
            blockController.OnDestroyBlock();
        }

    }

}
