/*
 * Plays collapse and strain effects for a fracturing structure. It listens to the FractureMesh's
 * onFracture event and, once the reported fracture count reaches minChunkRemoval, emits the
 * collapse particles and a random collapse sound. Separately, a coroutine polls an IHealth
 * resolved from the serialized healthObject and plays strain sounds while health stays low.
 */
namespace Zenrovan.Generation.Demolition
{
    using System.Collections;
    using Zenrovan.Audio;
    using Zenrovan.Generation;
    using Zenrovan.Particles;
    using UnityEngine;

    public class CollapseEffects : MonoBehaviour
    {
        #region Editor Fields
        [Tooltip("The fracture mesh object to respond to")]
        [SerializeField, Header("General")] private FractureMesh fractureMesh;
        [SerializeField, Tooltip("The health object that can affect how strong the structure is")] private Object healthObject;
        [Header("Collapse"), SerializeField, Tooltip("Effect played when this entire object is demolished")] private GlobalParticleWorker collapseEffect;
        [SerializeField, Tooltip("The sounds to make when entire building collapses")] private AudioCollection collapseSounds;
        [Tooltip("The minimum amount of chunks needed to be removed for the collapse to occur")]
        [SerializeField]
        private int minChunkRemoval = 5;
        [Header("Strain"), Tooltip("The sounds to make when building is barely standing")] [SerializeField] private AudioCollection strainSounds;
        [Tooltip("The health percent at which to start strain sounds"), Range(0f, 1f), SerializeField] private float strainHealth = 0.5f;
        [Tooltip("The rate at which to play strain sounds"), Range(2, 10), SerializeField] private float strainPlayRate = 3f;
        #endregion

        private IHealth health;

        #region Monobehaviour Methods

        private void Start()
        {
            // OnValidate is an editor callback, so calling it here also resolves health at runtime
            // before the strain coroutine reads it.
            OnValidate();
            fractureMesh.onFracture += PlayEffects;

            if (strainSounds != null)
                StartCoroutine(PlayStrainSounds());
        }

        private void OnValidate()
        {
            health = healthObject.Validate<IHealth>(ref healthObject);
        }

        private void OnDestroy()
        {
            // Removes the handler added in Start so the mesh stops calling into a destroyed
            // component.
            fractureMesh.onFracture -= PlayEffects;
        }

        #endregion

        #region Private Methods

        private void PlayEffects(int fractureCount)
        {
            // If we are collapsing then we should play the collapse effects
            if (fractureCount >= minChunkRemoval)
            {
                // Play the collapse AFX
                collapseEffect.Emit();
                collapseSounds.PlayRandomWorldClip(transform);
            }
        }

        private IEnumerator PlayStrainSounds()
        {
            // The check runs before the first wait, so a strain sound can play at Start. With the
            // defaults it plays every 3 seconds while health is below half, but not at exactly
            // 0.5.
            while (true)
            {
                // Play the strain sounds if health is low enough
                if (health.HealthPercent < strainHealth)
                    strainSounds.PlayRandomWorldClip(transform);

                yield return Yielder.Get(strainPlayRate);
            }
        }
        #endregion
    }
}
