/*
 * Shared asset holding tutorial progress: an array of steps with completion flags, indexed by
 * TutorialStepName values, plus the current step. Completing or undoing a step recomputes the
 * current step as the first incomplete entry from index 1 and broadcasts it through the global
 * event. SetTutorialStep sets and broadcasts a step directly without touching the flags. Index 0
 * matches Default and is skipped by the scan and by CompleteTutorialUpTo, so array entries line up
 * with enum values by position.
 */
using System;
using UnityEngine;
using Zenrovan.Events;
 
[CreateAssetMenu(menuName = "Scriptable Object/Tutorial/Tutorial Data")]
public class TutorialData : ScriptableObject
{
    public enum TutorialStepName
    {
        Default,
        Prologue1_1,  // 1
        Prologue1_2,  // 2
        Prologue1_3,  // 3
        Prologue1_4,  // 4
        Prologue1_5,  // 5

        Prologue2_1,  // 6
        Prologue2_2,  // 7
        Prologue2_3,  // 8
        Prologue2_4,  // 9

        C1L1_1,       // 10
        C1L1_2,       // 11
        C1L1_3,       // 12
        C1L1_4,       // 13
        C1L1_5,       // 14
        C1L1_6,       // 15
        C1L1_7,       // 16
        C1L1_8,       // 17
        C1L1_END,    // 18

        C5L1_1,       // 19
        C5L1_2,       // 20
        C5L1_END,     // 21

        C7L1_1,       // 22
        C7L1_2,       // 23
        C7L1_3,       // 24
        C7L1_4,       // 25
        C7L1_END,     // 26
    }

    [Serializable]
    public class TutorialStep
    {
        public string description;
        public bool complete;
    }

    [SerializeField] private TutorialStep[] tutorialSteps;
    public TutorialStepName CurrentStep { get; private set; }

    [SerializeField] private GlobalEvent onTutorialStepChange;

    public void ResetTutorials()
    {
        // Clears the flags and current step without raising the step-change event.
        CurrentStep = TutorialStepName.Default;
        for (int i = 0; i < tutorialSteps.Length; i++)
        {
            tutorialSteps[i].complete = false;
        }
    }

    public void SetTutorialStep(TutorialStepName name)
    {
        SetTutorialStep((int)name);
    }

    public void SetTutorialStep(int tutorialStep)
    {
        // Any int is cast without a range check, and the event carries the raw int.
        CurrentStep = (TutorialStepName) tutorialStep;

        onTutorialStepChange.InvokeGlobal(tutorialStep);
    }

    public void UndoCompleteTutorial(TutorialStepName name)
    {
        UndoCompleteTutorial((int)name);
    }

    public void UndoCompleteTutorial(int tutorialStep)
    {
        tutorialSteps[tutorialStep].complete = false;

        onTutorialStepChange.InvokeGlobal(GetNextTutorialStep());
    }

    public void CompleteTutorial(TutorialStepName name)
    {
        CompleteTutorial((int)name);
    }

    /// <summary>
    /// Marks a step complete without recomputing CurrentStep or raising the event.
    /// </summary>
    public void CompleteTutorialStop(int tutorialStep)
    {
        tutorialSteps[tutorialStep].complete = true;
    }
    
    public void CompleteTutorial(int tutorialStep)
    {
        tutorialSteps[tutorialStep].complete = true;

        onTutorialStepChange.InvokeGlobal(GetNextTutorialStep());
    }
         
    public void CompleteTutorialUpTo(TutorialStepName name)
    {
        CompleteTutorialUpTo((int)name);
    }
    
    public void CompleteTutorialUpTo(int tutorialStep)
    {
        // Marks steps 1 through tutorialStep inclusive, so C1L1_1 (10) completes steps 1 to 10 and
        // the next step reported is 11 unless later steps are already done.
        for (int i = 1; i <= tutorialStep; i++)
        {
            tutorialSteps[i].complete = true;
        }

        onTutorialStepChange.InvokeGlobal(GetNextTutorialStep());
    }

    public int GetNextTutorialStep()
    {
        // Sets CurrentStep as a side effect. If steps 1 to 3 are complete and 4 is not,
        // CurrentStep becomes Prologue1_4 and 4 is returned. With everything complete, it returns
        // 0 and resets to Default.
        for (int i = 1; i < tutorialSteps.Length; i++)
        {
            if (!tutorialSteps[i].complete)
            {
                CurrentStep = (TutorialStepName) i;
                return i;
            }
        }

        CurrentStep = TutorialStepName.Default;
        return 0;
    }

    public void Completed(TutorialStepName name)
    {
        Completed((int)name);
    }

    public bool Completed(int step)
    {
        return tutorialSteps[step].complete;
    }

    public bool InTutorial()
    {
        return CurrentStep != TutorialStepName.Default;
    }
}
