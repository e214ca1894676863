/*
 * Asset whose public methods forward a GameObject or Component to Unity lifetime calls, so they
 * can be targeted from serialized events.
 */
using UnityEngine;

namespace Zenrovan
{
    [CreateAssetMenu(menuName = "Scriptable Object/GameObject Tools")]
    public class GameObjectTools : ScriptableObject
    {
        public void SetAsDontDestroyOnLoad(GameObject target)
        {
            DontDestroyOnLoad(target);
        }

        public void DestroyObject(GameObject target)
        {
            Destroy(target);
        }

        public void DisableRoot(Component component)
        {
            // Deactivates the top of the component's hierarchy, not just its own object.
            component.transform.root.gameObject.SetActive(false);
        }
    }
}
