/*
 * Abstract base component whose public methods flip its own object's active state or destroy a
 * passed object.
 */
using Zenrovan.SceneUtility;
using UnityEngine;

namespace Zenrovan
{
    public abstract class ComponentExtension : MonoBehaviour
    {
        public void ToggleGameObjectActive()
        {
            gameObject.SetActive(!gameObject.activeSelf);
        }

        public void DestroyNow(Object obj)
        {
            Destroy(obj);
        }
    }
}
