/*
 * Shakes the object's rotation around a rest rotation captured in Start, using Perlin noise whose
 * offset fades linearly to zero over the given duration.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CameraShake : MonoBehaviour
{
    private Vector3 originalRotation;
    public float shakeAmount = 5.0f;
    public float perlinSampleScale = 10.0f;
    
    public void Start()
    {
        originalRotation = transform.eulerAngles;
    }
    
    /// <summary>
    /// Restores the rest rotation and stops any running shake before starting a new one, so only
    /// one coroutine writes the angles. If the z-angle is more than 90 degrees from the rest value,
    /// the current rotation becomes the new rest rotation.
    /// </summary>
    public void Shake(float shakeDuration)
    {
        if(Mathf.Abs(transform.eulerAngles.z - originalRotation.z) > 90){
            originalRotation = transform.eulerAngles;
        }
        transform.eulerAngles = originalRotation;
        StopAllCoroutines();
        StartCoroutine(StartShake(shakeDuration));
    }

    IEnumerator StartShake(float shakeDuration)
    {
        float counter = 0f;

        while (counter < shakeDuration) {
            counter += Time.deltaTime;

            // Each axis lerps from rest plus noise toward rest as counter/shakeDuration goes from
            // 0 to 1. With shakeAmount 5, the offset starts within roughly ±2.5 degrees and
            // reaches zero at the end.
            float newRotationX = Mathf.Lerp(originalRotation.x
                + (Mathf.PerlinNoise(Time.time * perlinSampleScale, 0f) - 0.5f) * shakeAmount, originalRotation.x, counter/shakeDuration);
            float newRotationY = Mathf.Lerp(originalRotation.y 
                + (Mathf.PerlinNoise(0f, Time.time * perlinSampleScale) - 0.5f) * shakeAmount, originalRotation.y, counter/shakeDuration);
            float newRotationZ = Mathf.Lerp(originalRotation.z 
                + (Mathf.PerlinNoise(Time.time * perlinSampleScale, Time.time * perlinSampleScale) - 0.5f) * shakeAmount, originalRotation.z, counter/shakeDuration);

            transform.eulerAngles = new Vector3(newRotationX, newRotationY, newRotationZ);

            yield return null;
        }
    }
}
