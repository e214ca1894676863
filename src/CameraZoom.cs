/*
 * At scene start, on the first level of each group of eight, the camera starts at a narrow field
 * of view shifted by the player's position. After one second it tweens both the field of view and
 * the position back to their saved values.
 */
using System.Collections;
using Zenrovan.SceneUtility;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

public class CameraZoom : MonoBehaviour
{
    public SceneControls sceneControls;
    public Camera zoomCamera;
    public float delayStart = 2f;
    public float duration = 1f;
    public Ease easeType = Ease.Linear;
    
    void Start()
    {
        // Levels 1, 9 and 17 give remainder 1 and zoom, while levels 2 and 8 give 2 and 0 and do
        // not.
        if (sceneControls.GetSceneProperty<int>(sceneControls.CurrentScene, "LevelNumber") % 8 == 1)
        {
            StartCoroutine(StartZooming());   
        }
        
        
    }

    IEnumerator StartZooming()
    {
        
        float fieldOfView = zoomCamera.fieldOfView;
        Vector3 position = zoomCamera.transform.position;
        
        GameObject target = GameObject.FindGameObjectWithTag("Player Good");
        if (target == null)
        {
            target = GameObject.FindGameObjectWithTag("Player Evil");
        }
        
        zoomCamera.fieldOfView = 5;

        // Adds the player's position to the camera's, so a camera at (0,0,-10) with the player at
        // (3,2,0) starts at (3,2,-10).
        zoomCamera.transform.position += target.transform.position;

        yield return new WaitForSeconds(1);
        
        DOTween.To(() => zoomCamera.fieldOfView, x => zoomCamera.fieldOfView = x, fieldOfView, duration).SetEase(easeType);
        DOTween.To(() => zoomCamera.transform.position, x => zoomCamera.transform.position = x, position, duration).SetEase(easeType);
        
    }

    
}
