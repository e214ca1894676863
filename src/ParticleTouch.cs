/*
 * On a pointer click it invokes onClick and emits emitAmount particles. It then moves the freshly
 * emitted ones to the x and y of the click's raycast hit, keeping this object's z.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class ParticleTouch : MonoBehaviour, IPointerClickHandler
{
    public ParticleSystem _particleSystem;

    public UnityEvent onClick;
    
    public int emitAmount = 1;

    public bool useParticleSystemTransform;
    
    private ParticleSystem.Particle[] _particles;

    private void Awake()
    {
        // The buffer is sized once to the maximum particle count, so GetParticles can copy every
        // live particle into it.
        _particles = new ParticleSystem.Particle[_particleSystem.main.maxParticles];
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        onClick.Invoke();
        
        _particleSystem.Emit(emitAmount);
        
        var num = _particleSystem.GetParticles(_particles);
        
        var count = 0;
        for (var i = 0; i < num; i++)
        {
            // A particle whose remaining lifetime still equals its start lifetime has not aged
            // yet, which marks it as just emitted.
            if (_particles[i].remainingLifetime == _particles[i].startLifetime)
            {
                var target = new Vector3(eventData.pointerCurrentRaycast.worldPosition.x,
                    eventData.pointerCurrentRaycast.worldPosition.y, transform.position.z);

                if (useParticleSystemTransform)
                {
                    // With this flag set, the world point is converted into the particle system's
                    // local space before it is assigned.
                    target = _particleSystem.transform.InverseTransformPoint(target);
                }

                _particles[i].position = target;

                _particleSystem.SetParticles(_particles, num);

                count++;

                // Stops once emitAmount particles have been moved, so older particles keep their
                // places.
                if (count == emitAmount) break;
            }
        }

        if (count < emitAmount)
        {
            for (var i = 0; i < emitAmount - count; i++)
            {
                _particles[i].position = eventData.pointerCurrentRaycast.worldPosition;
                _particleSystem.SetParticles(_particles, num);
            }
        }
    }
}
