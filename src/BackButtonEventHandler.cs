/*
 * Quits the game when Escape is released, unless a different object holds focus through SetFocuse.
 * The focus is a static field, so all instances share it and any of them can set or clear it.
 */
using UnityEngine;
using UnityEngine.Events;

public class BackButtonEventHandler : MonoBehaviour
{
    private static GameObject focusedObject;
    
    public UnityEvent onBackKeyPressed;
    
    private void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            // If another object is focused, dont quit
            if (focusedObject != null && gameObject != focusedObject)
            {
                return;
            }
            
            NotificationManager.QuitGame();
        }
    }

    public void SetFocuse(GameObject objectToFocus)
    {
        NotificationManager.mLog($"SetFocuse={objectToFocus.name}");
        focusedObject = objectToFocus;
    }

    public void ClearFocus()
    {
        focusedObject = null;
    }
}
