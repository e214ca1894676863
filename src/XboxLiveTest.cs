/*
 * Draws three 100-by-100 IMGUI buttons in a column at the right edge of the screen; clicking any
 * of them currently triggers nothing.
 */
using UnityEngine;

public class XboxLiveTest : MonoBehaviour
{
    private int count = 30;

    private void OnGUI()
    {
        // The x position Screen.width - 100 puts the column flush with the right edge; the y
        // positions step 0, 100, 200.
        if (GUI.Button(new Rect((float) (Screen.width - 100), 0.0f, 100f, 100f), "Game Progress"))
        {
        }
        if (GUI.Button(new Rect((float) (Screen.width - 100), 100f, 100f, 100f), "Minutes Played"))
        {
        }
        if (!GUI.Button(new Rect((float) (Screen.width - 100), 200f, 100f, 100f), "Sign in"))
            return;
    }

    private void SignInSuccess()
    {
    }
}
