/*
 * Base for a block's state objects: Initialize stores the owning BlockController for subclasses,
 * and every hook is an empty virtual method that states override as needed.
 */
using UnityEngine;

namespace Zenrovan {
    public abstract class BaseBlockState {
        protected BlockController blockController;

        public virtual void Initialize(BlockController controller) { 
            this.blockController = controller;
        }

        public virtual void IntervalUpdate() { 

        }

        public virtual void NewUpdate() {

        }

        public virtual void Enter () {

        }
        
        public virtual void Exit () {

        }

        public virtual void OnDestroy () {

        }
    }
}
