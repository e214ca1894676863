/*
 * Forwards block destruction during rewinding to OnDestroyBlock; other hooks stay empty.
 */
using UnityEngine;
using Zenrovan.Collections.InventorySystem;

namespace Zenrovan {
    [System.Serializable]
    public class BlockRewindingState : BaseBlockState {
        public override void OnDestroy () {
            blockController.OnDestroyBlock();
        }
    }

}
