/*
 * Slides a UI element in from one side when it starts and out again on StartExit, staggered by its
 * sibling index. The side follows GameSettings.IsUIOptionLeft, reversed when opposite is set. The
 * resting x recorded in Start is the target of the enter tween and the origin of the exit tween.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;

public class LevelUIAnimation : MonoBehaviour
{
    private float originalPosX;
    public bool opposite;
    public float distance = 300f;
    public float delayBetweenButtons = 0.2f;
    public float duration = 0.5f;
    public Ease easeType = Ease.OutBack;
    [SerializeField] UnityEvent onEnterTweenComplete = null;
    [SerializeField] UnityEvent onExitTweenComplete  = null;

    IEnumerator Start()
    {
	transform.localEulerAngles = Vector3.zero;
	bool isLeft = GameSettings.IsUIOptionLeft;

	// The parent is shifted by distance here and shifted back after the frame ends, so Start
	// leaves its net position unchanged.
	if (isLeft != opposite)
	    transform.parent.Translate(-distance, 0, 0) ;
	else
	    transform.parent.Translate( distance, 0, 0) ;
	
	yield return new WaitForEndOfFrame();

	if (isLeft != opposite)
	    transform.parent.Translate(distance, 0, 0) ;
	else
	    transform.parent.Translate( -distance, 0, 0) ;

	originalPosX = transform.localPosition.x;
	StartEnter();
    }

    public void StartEnter ()
    {
	StartCoroutine(Enter());
    }

    IEnumerator Enter()
    {
	bool isLeft = GameSettings.IsUIOptionLeft;
	if (isLeft != opposite )
	    transform.Translate(- distance* transform.lossyScale.x, 0 ,0);
	else
	    transform.Translate( distance* transform.lossyScale.x, 0 ,0);
	
	// Stagger example: with delayBetweenButtons 0.2, sibling index 0 waits 0.2 s and index 2 waits
	// 0.6 s.
	yield return new WaitForSeconds((transform.GetSiblingIndex() + 1) * delayBetweenButtons);
	transform.DOLocalMoveX(originalPosX, duration, false).SetEase(easeType);
    }
    
    public void StartExit()
    {
	StartCoroutine(Exit());
    }

    IEnumerator Exit()
    {
	bool isLeft = GameSettings.IsUIOptionLeft;
	
	yield return new WaitForSeconds((transform.GetSiblingIndex() + 1) * delayBetweenButtons);

	if (isLeft != opposite )
	    transform.DOLocalMoveX(originalPosX - distance, duration, false).SetEase(easeType).OnComplete(ShowLevel);
	else
	    transform.DOLocalMoveX(originalPosX + distance, duration, false).SetEase(easeType).OnComplete(ShowLevel);
    }

    void ShowLevel()
    {
	onExitTweenComplete.Invoke();
    }
}
