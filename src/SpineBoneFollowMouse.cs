/*
 * Points a Spine bone at the first selected block, or, when none is selected and SetMoving(true)
 * was called, at the good or evil character. Each frame the target is projected onto this object's
 * depth, converted into the bone's local space, clamped to radius and written to the bone with its
 * axes turned a quarter turn. The bone is found by boneName on first use and cached.
 */
using Zenrovan;
using Spine;
using Spine.Unity;
using UnityEngine;

public class SpineBoneFollowMouse : MonoBehaviour
{
    public float radius = 0.7f;
    public SkeletonRenderer skeletonRenderer;
    public string boneName;
    private Bone bone;

    private Camera mainCamera;
    private Transform cameraTransform;

    private Transform characterGood;
    private Transform characterEvil;

    private bool moving;

    private void Start()
    {
        mainCamera = Camera.main;
        cameraTransform = mainCamera.transform;

        GameObject tempGood = GameObject.FindGameObjectWithTag("Player Good");
        GameObject tempEvil = GameObject.FindGameObjectWithTag("Player Evil");

        if (tempGood != null)
        {
            characterGood = tempGood.transform;
        }
        if (tempEvil != null)
        {
            characterEvil = tempEvil.transform;
        }

    }

    private void Update()
    {
        Transform targetObjectTransform = null;

        for (int i = 0; i < BlockController.AllBlockControllers.Count; i++)
        {
            if (BlockController.AllBlockControllers[i].IsSelected)
            {
                targetObjectTransform = BlockController.AllBlockControllers[i].transform;
                break;
            }
        }

        // No target object
        if (targetObjectTransform == null)
        {
            if (moving)
            {
                // Above local y 0 the good character is followed; at 0 or below, the evil one.
                if (transform.localPosition.y > 0)
                {
                    targetObjectTransform = characterGood;
                }
                else
                {
                    targetObjectTransform = characterEvil;
                }
            }
            else
            {
                return;
            }
        }

        // We still got no target object
        if (targetObjectTransform == null)
        {
            return;
        }

        Vector3 targetScreenPoint = mainCamera.WorldToScreenPoint(targetObjectTransform.position);
        // The screen point goes back into world space at this object's z distance from the camera,
        // so the target lies in the skeleton's plane.
        Vector3 targetPoint = mainCamera.ScreenToWorldPoint(new Vector3(targetScreenPoint.x, targetScreenPoint.y, transform.position.z - cameraTransform.position.z));

        if (bone == null)
        {
            // With no bone name or no such bone the method returns, and it tries again next frame.
            if (string.IsNullOrEmpty(boneName)) return;

            this.bone = skeletonRenderer.skeleton.FindBone(boneName);

            if (bone == null) return;
        }

        // Actual calculation code
        var localPos = bone.WorldToLocal(this.transform.InverseTransformPoint(targetPoint));
        // Clamping keeps the bone within radius: with radius 0.7, (3, 4) of length 5 becomes
        // (0.42, 0.56).
        if (localPos.magnitude > radius)
        {
            localPos = localPos.normalized * radius;
        }
        // Writing (-y, x) turns the offset a quarter turn, so (0.42, 0.56) is set as (-0.56,
        // 0.42).
        bone.SetPosition(new Vector2(-localPos.y, localPos.x));
        bone.Update();
    }

    public void SetMoving(bool isMoving)
    {
        moving = isMoving;
    }
}
