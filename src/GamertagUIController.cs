/*
 * Exposes a TextMeshPro text field for the inspector; Start does no work.
 */
using TMPro;
using UnityEngine;

public class GamertagUIController : MonoBehaviour
{
    public TextMeshProUGUI text;

    private void Start()
    {
    }
}
