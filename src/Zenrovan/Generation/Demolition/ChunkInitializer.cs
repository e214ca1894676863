/*
 * Drives a physics chunk from a demolished structure. Initialize shows it, then starts timed
 * coroutines that later switch off its colliders and destroy it, and that emit debris while it
 * keeps moving. Collisions above a force threshold play a random collision sound, with volume
 * scaled by force, and emit dust. Awake caches the components so other code can reach them through
 * the properties.
 */
namespace Zenrovan.Generation.Demolition
{
    using System.Collections;
    using Zenrovan.Audio;
    using Zenrovan.Generation;
    using Zenrovan.Particles;
    using UnityEngine;

    [RequireComponent(typeof(MeshRenderer))]
    [RequireComponent(typeof(Rigidbody))]
    [RequireComponent(typeof(MeshFilter))]
    public class ChunkInitializer : MonoBehaviour
    {
        #region Editor Fields
        [Tooltip("If we should debug this component")][SerializeField, Header("General")] private bool debug;
        [Tooltip("The time that the chunk stays alive for")] [SerializeField] private float aliveTime = 5f;
        [SerializeField, Tooltip("The sounds to make when colliding with something")] private AudioCollection collisionSounds;
        [Tooltip("The minimum force required for an effect")][SerializeField] private float minCollisionForce = 10f;
        [Tooltip("The setting to use when playing sounds")] [SerializeField] private AudioSetting audioSetting;
        [Tooltip("The dust particle system")][SerializeField, Header("Effects")] private GlobalParticleWorker dustSystem;
        [Tooltip("The debris particle system"), SerializeField] private GlobalParticleWorker debrisSystem;
        [Tooltip("The max force needed for full volume effects"), SerializeField, Header("Audio")] private float maxVolumeForce = 100f;
        [Tooltip("The rate at which to emit from the debris system"), SerializeField] private float debrisDropRate = 1f;
        [Tooltip("The min amount of movement required for debris"), SerializeField] private float minDebrisMoveAmount = 5f;
        #endregion

        #region Private Members
        /// <summary>
        /// Position at the last debris check, reset in Initialize and after each check so movement
        /// is measured per interval.
        /// </summary>
        private Vector3 lastPosition;
        #endregion

        #region Properties
        public Transform Transform { get; private set; }
        public MeshFilter MeshFilter { get; private set; }
        public MeshRenderer MeshRenderer { get; private set; }
        public Rigidbody Rigidbody { get; private set; }
        /// <summary>
        /// Neither collider is a required component, so either property may be null.
        /// </summary>
        public MeshCollider MeshColl { get; private set; }
        public BoxCollider BoxColl { get; private set; }
        #endregion

        #region Monobehaviour Methods

        private void Awake()
        {
            Transform = transform;
            MeshFilter = GetComponent<MeshFilter>();
            MeshRenderer = GetComponent<MeshRenderer>();
            Rigidbody = GetComponent<Rigidbody>();
            MeshColl = GetComponent<MeshCollider>();
            BoxColl = GetComponent<BoxCollider>();
        }

        private void OnCollisionEnter(Collision collision)
        {
            var force = collision.GetForce();

            // Play the collision sound
            if (force > minCollisionForce)
            {
                // Volume grows linearly up to maxVolumeForce: with the defaults a force of 50
                // gives 0.5, and any force of 100 or more gives full volume.
                float volume = Mathf.Clamp01(force / maxVolumeForce);

                // Play the sound based on the force
                var source = Singleton<AudioManager>.Instance.PlayWorldAudio(collisionSounds.RandomClip, transform.position, audioSetting);
                source.volume = volume;

                // Emit some dust
                dustSystem.Emit();
            }

            if (debug)
                Debug.Log($"Force applied to {name} = {force}");
        }
        #endregion

        #region Methods

        /// <summary>
        /// Activating comes first because Unity cannot start coroutines on an inactive GameObject.
        /// A zero aliveTime means this component never disables or destroys the chunk; a zero
        /// debrisDropRate means no debris.
        /// </summary>
        public void Initialize()
        {
            // Show this object
            gameObject.SetActive(true);

            // Store our position when we start
            lastPosition = Transform.position;

            // Attempt to disable the collider after a period of time
            if (aliveTime != 0)
                StartCoroutine(DisableCollider());

            // Attempt to start dropping the debris particle system
            if (debrisDropRate != 0)
                StartCoroutine(DropDebris());
        }

        /// <summary>
        /// With aliveTime 5 the colliders switch off after the first 5 seconds and the object is
        /// destroyed about 5 seconds later. StopAllCoroutines also ends the debris loop, so no
        /// debris is emitted in that second period.
        /// </summary>
        private IEnumerator DisableCollider()
        {
            yield return Yielder.Get(aliveTime);

            // Disable the collider
            if (MeshColl)
                MeshColl.enabled = false;
            if (BoxColl)
                BoxColl.enabled = false;

            // Destroy the game object with a delay
            Destroy(gameObject, aliveTime);

            // Stop the coroutines
            StopAllCoroutines();
        }

        /// <summary>
        /// Every debrisDropRate seconds it compares the distance travelled since the previous
        /// check; with the defaults, moving more than 5 units within a second emits debris. The
        /// loop runs until the coroutines are stopped or the object is destroyed.
        /// </summary>
        private IEnumerator DropDebris()
        {
            while (true)
            {
                yield return Yielder.Get(debrisDropRate);

                // If we moved any significant amount then drop a particle
                if ((Transform.position - lastPosition).magnitude > minDebrisMoveAmount)
                    debrisSystem.Emit();

                lastPosition = Transform.position;
            }
        }
        #endregion
    }
}
