/*
 * Runs a sequence of puzzle sections, one BlockPackage per section, indexed by currentSection
 * starting at 0. Start shows section 0, and each invocation of sectionFinishedEvent moves on to
 * the next section through AddSectionBlocks. AddSectionBlocks hides every package, points the
 * AutoCam at the new section, shows its world objects and, after a delay, hands out its blocks.
 * Setting up a section writes BlockController's static grid bounds, and OnDestroy writes fixed
 * values back, while the static Exist flag is set true in Start and false in OnDestroy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Zenrovan;
using Zenrovan.Collections.InventorySystem;
using Zenrovan.Events;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityStandardAssets.Cameras;

public class BlockInitializer : MonoBehaviour
{
    /// <summary>
    /// Serialized data for one section; the three override values become BlockController's grid
    /// bounds when the section is initialized.
    /// </summary>
    [Serializable]
    public class BlockPackage
    {
        public Transform sectionTransform;
        public GameObject trigger;
        public BlockController[] blockControllers;
        public GameObject[] worldObjects;
        public bool isLast;
        public float overrideGridMinX;
        public float overrideGridMaxX;
        public float overrideGridMinY;

        public void Hide()
        {
            trigger.SetActive(false);
            for (int i = 0; i < worldObjects.Length; i++)
                worldObjects[i].GetComponent<Animator>().SetBool("Showing", false);
        }

        /// <summary>
        /// Writes this section's grid bounds to the shared statics, then sets Showing on every
        /// world object. When isLast is set, the final world object is shown through
        /// DelayShowPortal instead, started on the given behaviour because this plain class has no
        /// StartCoroutine of its own.
        /// </summary>
        public void Initialize(MonoBehaviour behaviour)
        {
            BlockController.GridMaxX = overrideGridMaxX;
            BlockController.GridMinX = overrideGridMinX;
            BlockController.GridMinY = overrideGridMinY;

            trigger.SetActive(true);
            for (int i = 0; i < worldObjects.Length; i++)
            {
                if (i == worldObjects.Length-1 && isLast)
                    behaviour.StartCoroutine(DelayShowPortal());
                else
                    worldObjects[i].GetComponent<Animator>().SetBool("Showing", true);
            }
        }

        public void InitializeBlocks()
        {
            for (int i = 0; i < blockControllers.Length; i++)
            {
                BlockController controller = blockControllers[i];
                controller.Inventory.AddItem(controller.PrefabConnection);
                controller.OnDestroyEvent.Invoke();
            }
        }

        /// <summary>
        /// Fires the Visible trigger at once and sets Showing only 3.5 seconds later.
        /// </summary>
        public IEnumerator DelayShowPortal()
        {
            worldObjects[worldObjects.Length - 1].GetComponent<Animator>().SetTrigger("Visible");
            yield return new WaitForSeconds(3.5f);
            worldObjects[worldObjects.Length - 1].GetComponent<Animator>().SetBool("Showing", true);
        }
    }
    public static bool Exist;
    public Inventory blockInventory;
    public EventHandlerBasic sectionFinishedEvent;
    public BlockPackage[] blockPackages;
    public TutorialData tutorialData;
    private int currentSection = 0;
    
    private AutoCam autoCam;
    
    void Start()
    {
        Exist = true;
        autoCam = Camera.main.GetComponentInParent<AutoCam>();
        sectionFinishedEvent.Initialize(this);
        sectionFinishedEvent.onInvoke += OnSectionFinished;
        AddSectionBlocks(1);
        // Set after AddSectionBlocks, which clears it, so the flag ends up true once the first
        // section has been set up.
        autoCam.MoveInstantly = true;
    }

    void OnDestroy()
    {
        Exist = false;
        sectionFinishedEvent.Destroy();
        BlockController.GridMaxX = 9f;
        BlockController.GridMinX = -9f;
        BlockController.GridMinY = -7.13f;
    }

    private void OnSectionFinished()
    {
        NotificationManager.mLog("OnSectionFinished");
        // this fixed the problem
        EventSystem.current.SetSelectedGameObject(null);
        currentSection++;
        AddSectionBlocks(2);
    }

    /// <summary>
    /// Blocks are hidden and the inventory emptied before the packages are swapped, and the new
    /// blocks are only handed out after delayTime seconds: 1 from Start, 2 between sections.
    /// </summary>
    private void AddSectionBlocks(float delayTime)
    {
        autoCam.MoveInstantly = false;
        
        BlockController.HideAllBlocks();
        blockInventory.Empty();
        
        autoCam.SetTarget(blockPackages[currentSection].sectionTransform);

        for (int i = 0; i < blockPackages.Length; i++)
            blockPackages[i].Hide();        
        blockPackages[currentSection].Initialize(this);
        StartCoroutine(DelayInitializeBlockPackage(delayTime));
    }

    IEnumerator DelayInitializeBlockPackage(float delayTime)
    {
        yield return new WaitForSeconds(delayTime);
        blockPackages[currentSection].InitializeBlocks();
    }

    public void OnRewind()
    {
        if(currentSection == 0)
        {
            tutorialData.UndoCompleteTutorial(5);
        } else if (currentSection == 1)
        {
            tutorialData.UndoCompleteTutorial(9);
        }
    }
}
