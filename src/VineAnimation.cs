/*
 * Moves VineObject toward EndPos with a DOTween move of MoveTime seconds that is started anew on
 * every frame.
 */
using UnityEngine;
using DG.Tweening;

public class VineAnimation : MonoBehaviour
{
    public Transform VineObject;
    public Transform EndPos;
    public float MoveTime;

    void Start()
    {
        DOTween.Init(false, true, LogBehaviour.ErrorsOnly);
    }

    void Update()
    {
        VineObject.DOMove(new Vector3(EndPos.position.x, EndPos.position.y, EndPos.position.z), MoveTime, false);
    }
}
