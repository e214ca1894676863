/*
 * Turns horizontal drags across the hub into a value on a CustomInput axis and, once a drag ends
 * on a different chapter, refocuses the chapter wheels. OnBeginDrag records the chapter in
 * StartChapter and zeroes the value, OnDrag accumulates pointer movement, and OnEndDrag zeroes the
 * axis and starts LoadBackground, which compares hubController.CurrentChapter with StartChapter.
 * Every axis write goes through SetInputValue, which flips the sign depending on the character
 * camera's roll.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Zenrovan.Events;
using Zenrovan.UserInput;
using Zenrovan;

public class HubSwipeControls : MonoBehaviour, IDragHandler, IBeginDragHandler, IEndDragHandler
{
    public string axis;
    private float lastValue = 0;

	[ReadOnly]
	public float value;

	public int StartChapter { get; set; }

	public CustomInput input;
	public HubController hubController;

	public Camera characterCamera;
	public GameObject leftTrigger;
	public GameObject rightTrigger;

	public GlobalEvent onChangeChapter;
	
	[SerializeField]
	private ChapterWheelController[] wheelControllers = null;

	[SerializeField]
	private Animator fadeAnimator = null;

	[SerializeField]
	private UnityEngine.UI.Text chapterDebugText;
	
	private void Start()
	{
	    SetInputValue();
	    // -1 matches no chapter index, so the LoadBackground started next treats the current
	    // chapter as a change and skips unfocusing an old wheel.
	    StartChapter = -1;
	    StartCoroutine(LoadBackground());

	    // Every wheel except the current chapter's is told it lost focus.
	    for (int i = 0; i < wheelControllers.Length; i++)
	    {
		if (i != hubController.CurrentChapter)
		{
		    wheelControllers[i].OnWheelLostFocus();
		}
	    }
	}

	public void OnDrag(PointerEventData data)
	{
	    // Uses the pointer's x as a fraction of screen width, so a drag across the full width adds
	    // 4 to value; moving from 0.25 to 0.5 of the width adds 1.
	    float t = Input.mousePosition.x / Screen.width;
	    float change = t - lastValue;
	    value += change  * 4;
	    SetInputValue();
	    lastValue = t;
	}
	
	public void OnBeginDrag(PointerEventData data)
	{
	    value = 0;
	    lastValue = Input.mousePosition.x / Screen.width;
	    SetInputValue();
	    // LoadBackground compares against this after the drag to decide whether the chapter
	    // changed.
	    StartChapter = hubController.CurrentChapter;
	}

	public void OnEndDrag(PointerEventData data)
	{
	    value = 0;
	    SetInputValue();
	    StartCoroutine(LoadBackground());
	}

	bool dragging = true; 
	
	public IEnumerator LoadBackground()
	{
	    if (hubController != null && hubController.CurrentChapter != StartChapter)
	    {
		int oldChapter = StartChapter;
		dragging = false;

		// The chapter switch takes effect half a second after the drag ends.
		yield return new WaitForSeconds(0.5f);
		
		if (oldChapter >= 0)
		{
		    wheelControllers[oldChapter].OnWheelLostFocus();
                }
		
		if (unloadCoroutine != null)
		{
		    yield return unloadCoroutine;
		}
		
		unloadCoroutine = null;

		
		wheelControllers[hubController.CurrentChapter].OnWheelFocus();

		onChangeChapter.InvokeGlobal(hubController.CurrentChapter);

		// Converts the index to a display number, so chapter 0 shows "C1".
		chapterDebugText.text = "C" + (hubController.CurrentChapter + 1);

		if (hubController.CurrentChapter == 0)
		{
		    leftTrigger.SetActive(false);
		}
		else
		{
		    leftTrigger.SetActive(true);
		}

		// The left trigger hides on chapter 0 and the right trigger on chapter 8; any other
		// chapter shows both.
		if (hubController.CurrentChapter == (6 + 2))
		{
		    rightTrigger.SetActive(false);
		}
		else
		{
		    rightTrigger.SetActive(true);
		}
	    }
	}
	
	public IEnumerator UnloadBackground()
	{
	    dragging = true;
	    if (hubController != null)
	    {
		for (int i = 0; i < wheelControllers.Length; i++)
		{
		    wheelControllers[i].OnWheelLostFocus();
		}
	    }
	    yield return null;
	}

	private int unloadChapter = -1;
	private Coroutine unloadCoroutine = null;

	private void SetInputValue()
	{
	    // Only an exact z angle of 0 passes value through unchanged; any other camera roll negates
	    // it.
	    if (characterCamera.transform.localEulerAngles.z == 0)
	    {
		input.SetAxis(axis, value);
	    }
	    else
	    {
		input.SetAxis(axis, -value);
	    }
	}
}
