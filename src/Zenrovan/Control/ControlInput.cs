/*
 * Turns one named input axis into a vector for movement controls by scaling the axis value by
 * power and laying it along the configured direction. For example, GetAxis returning 0.5 with
 * power 2 and axis Vector3.left gives (-1, 0, 0).
 */
using UnityEngine;
using Zenrovan.UserInput;

namespace Zenrovan.Control
{
    [System.Serializable]
    public class ControlInput
    {
        [SerializeField]
        [Tooltip("The key used to get the axis from cross platform input")]
        private string axisKey = "Horizontal";
        [Tooltip("The axis that we are controlling")]
        [SerializeField]
        private Vector3 axis = Vector3.left;
        [SerializeField]
        [Tooltip("The sensitivity multiplier to apply to input")]
        private float power = 1;

        public Vector3 GetTranslatedInput(IInput input)
        {
            return input.GetAxis(axisKey) * power * axis;
        }
    }

}
