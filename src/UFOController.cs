/*
 * Controls a bone of a UFO skeleton and the good Zee's visibility. Start reads the scene's Chapter
 * and LevelNumber properties to decide whether Zee is abducted, and shows Zee only then. Update,
 * run again in LateUpdate, shrinks the bone to near zero during an abduction, pins its y to 0
 * after Interrupt, and hides Zee once Zee rises above world y 38.
 */
using Spine;
using Spine.Unity;
using UnityEngine;

public class UFOController : MonoBehaviour
{
    const string boneName = "caw";
    public SkeletonRenderer skeletonRenderer;
    public GameObject tapTrigger;
    public AudioClip beamAudio;
    public GameObject particle;
    public Zenrovan.SceneUtility.SceneControls sceneControls;
    public Transform goodZee;

    private Bone bone;
    bool interrupted;
    bool abductZee;

    private void Start()
    {
        int level = sceneControls.GetSceneProperty<int>(sceneControls.CurrentScene, "LevelNumber");
        abductZee = sceneControls.GetSceneProperty<int>(sceneControls.CurrentScene, "Chapter") == 5 &&
            level != 48;

        if (abductZee)
        {
            goodZee.gameObject.SetActive(true);
        }
        else
        {
            goodZee.gameObject.SetActive(false);
        }
    }

    private void Update()
    {
        if (abductZee)
        {
            if (bone == null)
            {
                if (string.IsNullOrEmpty(boneName)) return;

                this.bone = skeletonRenderer.skeleton.FindBone(boneName);

                // If the bone can't be found, returning here also skips the Zee height check for
                // this frame.
                if (bone == null) return;
            }

            bone.ScaleX = 0.0001f;
            bone.ScaleY = 0.0001f;
        }

        if (interrupted) 
        {
            if (bone == null)
            {
                if (string.IsNullOrEmpty(boneName)) return;

                this.bone = skeletonRenderer.skeleton.FindBone(boneName);

                if (bone == null) return;
            }

            // Actual calculation code
            bone.SetPosition(new Vector2(bone.X, 0f));
            bone.Update();
        }

        if (goodZee.position.y > 38)
        {
            goodZee.gameObject.SetActive(false);
        }
    }

    private void LateUpdate()
    {
        // Running the logic again after every Update keeps the bone changes in place even if the
        // skeleton was posed later in that pass.
        Update();
    }

    public void Interrupt()
    {
        interrupted = true;
        particle.SetActive(true);
    }

    public void EnableInterrupt()
    {
        tapTrigger.SetActive(true);
    }

    public void DisableInterrupt()
    {
        tapTrigger.SetActive(false);
        AudioSource[] audioSources = GetComponentsInChildren<AudioSource>();
        for (int i = 0; i < audioSources.Length; i++)
        {
            // Searches this object and its children and stops only the first source playing the
            // beam clip.
            if (audioSources[i].clip == beamAudio)
            {
                audioSources[i].Stop();
                break;
            }
        }
    }
}
