/*
 * Forces garbage collections on a schedule set by an inspector mode. In SMOOTH mode Update
 * collects every memoryManagementRate-th frame. In STAGGERED mode Awake first makes a large batch
 * of throwaway arrays, and Update then collects on every frame while ApplicationManager.paused is
 * true. NONE does nothing.
 */
using UnityEngine;

namespace Zenrovan.Utility
{
    /// <summary>
    /// Manages the applications memory.
    /// </summary>
    public class MemoryManagement : MonoBehaviour
    {
        [SerializeField]
        [Tooltip("The different modes for memory management, use smooth for games that go a long period without pausing (ie. FPS, Racer) Use the staggered mode for games that pause often, note that this mode requires that you either call ApplicationManager.Pause or call System.GC.Collect() yourself")]
        MemeoryManagementMode memoryManagementMode;
        [SerializeField]
        [Tooltip("The memory management rate in fps")]
        int memoryManagementRate = 30;
        [Tooltip("The size of the memory heap when using staggered memory")]
        [SerializeField]
        int memoryHeapSize = 1024;
        
        //Awake is called when the object is loaded
        void Awake()
        {
            if (memoryManagementMode == MemeoryManagementMode.STAGGERED)
            {
                InitializeStaggeredMemory();                
            }
        }

        // Update is called once per frame
        void Update()
        {
            ManageMemory();
        }

        /// <summary>
        /// Initializes staggered memory
        /// </summary>
        void InitializeStaggeredMemory()
        {
            // Nothing holds these arrays once the method returns, so they become garbage straight
            // away; the allocation itself is their only effect.
            object[] stallMemory = new object[memoryHeapSize];
            for(int i = 0; i < memoryHeapSize; i++)
            {
                stallMemory[i] = new byte[memoryHeapSize];
            }
            stallMemory = null;
        }

        /// <summary>
        /// Manages the heap memory of the game
        /// </summary>
        void ManageMemory()
        {
            switch (memoryManagementMode)
            {
                case MemeoryManagementMode.SMOOTH:
                    if (Time.frameCount % memoryManagementRate == 0)
                    {
                        System.GC.Collect();
                    }
                    break;
                case MemeoryManagementMode.STAGGERED:
                    // Collects on every frame for as long as the flag stays true, not once per
                    // pause.
                    if (ApplicationManager.paused)
                    {
                        System.GC.Collect();
                    }
                    break;
            }
        }
        
        public enum MemeoryManagementMode
        {
            /// <summary>
            /// NONE is the first value, so a freshly added component does nothing until another
            /// mode is chosen.
            /// </summary>
            NONE, SMOOTH, STAGGERED
        }
    }
}
