/*
 * Enables, disables or destroys its GameObject depending on whether the ContainsAny check of the
 * loaded scene names against filter passes.
 */
namespace Zenrovan.SceneUtility
{
    using UnityEngine;

    public class SceneFilter : MonoBehaviour
    {
        private enum HandleFilterMethod
        {
            ENABLE, DISABLE, DONT_DESTROY, DESTROY
        }

        [SerializeField, Tooltip("All the scenes that we want to show this object in")]
        private string[] filter;
        [Tooltip("What to do when the filter passes true"), SerializeField]
        private HandleFilterMethod filterTrueMethod;

        private void Awake()
        {
            // Start is subscribed so the check reruns on every scene start, in addition to the one
            // call Unity makes itself; OnDestroy removes it again.
            SceneControls.onSceneStart += Start;
        }

        private void Start()
        {
            // ENABLE makes the object active only on a match and DISABLE only without one. DESTROY
            // removes the object on a match, while DONT_DESTROY keeps it only on a match and
            // destroys it otherwise.
            switch (filterTrueMethod)
            {
                case HandleFilterMethod.ENABLE:
                    gameObject.SetActive(SceneControls.LoadedSceneNames.ContainsAny(filter));
                    break;
                case HandleFilterMethod.DISABLE:
                    gameObject.SetActive(!SceneControls.LoadedSceneNames.ContainsAny(filter));
                    break;
                case HandleFilterMethod.DESTROY:
                    if (SceneControls.LoadedSceneNames.ContainsAny(filter))
                    {
                        Destroy(gameObject);
                    }
                    break;
                case HandleFilterMethod.DONT_DESTROY:
                    if (!SceneControls.LoadedSceneNames.ContainsAny(filter))
                    {
                        Destroy(gameObject);
                    }
                    break;
            }
        }

        private void OnDestroy()
        {
            SceneControls.onSceneStart -= Start;
        }
    }
}
