/*
 * Marks an object that the game's own flow destroys; BlockController looks it up. It has no
 * behaviour of its own.
 */
using UnityEngine;

namespace Zenrovan
{
    /// <summary> Marker for objects destroyed by the game </summary>
    public class Destroy : MonoBehaviour
    {
    }
}
