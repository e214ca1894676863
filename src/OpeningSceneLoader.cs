/*
 * The static flag outlives scene loads, so the opener scene is loaded additively only once per
 * run.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class OpeningSceneLoader : MonoBehaviour
{
    public static bool opened;

    private void Awake()
    {
        if (!opened)
        {
            SceneManager.LoadScene("PrologueOpener", LoadSceneMode.Additive);
            opened = true;
        }
    }
}
