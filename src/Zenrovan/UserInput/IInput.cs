/*
 * A source of user input with the shape of Unity's Input: mouse position, axes and buttons.
 */
using UnityEngine;

namespace Zenrovan.UserInput
{
    /// <summary> A source of user input </summary>
    public interface IInput
    {
        Vector3 mousePosition { get; }
        float GetAxis(string axis);
        float GetAxisRaw(string axis);
        bool GetButton(string buttonName);
        bool GetButtonDown(string buttonName);
        bool GetButtonUp(string buttonName);
    }
}
