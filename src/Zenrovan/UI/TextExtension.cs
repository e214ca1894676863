/*
 * Text subclass whose setters let UnityEvents show an int or a float, formatted with the current
 * culture.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Zenrovan.UI
{
    public class TextExtension : Text
    {
        public void SetIntValue(int value)
        {
            text = value.ToString();
        }

        public void SetFloatValue(float value)
        {
            text = value.ToString();
        }
    }
}
