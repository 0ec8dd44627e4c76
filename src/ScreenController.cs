using UnityEngine;

//This is a script that is meant to be placed on an object containing a CanvasGroup component. It handles enabling and disabling the objects as needed, including a partial enable/disable code for the paused menu.
public class ScreenController : MonoBehaviour
{
    //the screen type should be set in the Editor
    public ScreenType screenType;
    
    public bool isScreenActive;

    //first button that should be highlighted when the screen appears
    public GameObject firstSelectedElement;
    
    //assigned in the Inspector for speed
    [SerializeField] private CanvasGroup canvasGroup;
    
    public void FullEnableScreen()
    {
        canvasGroup.alpha = 1f;
        canvasGroup.interactable = true; 
        canvasGroup.blocksRaycasts = true;
        // The flag drives ToggleScreen, so changing alpha some other way puts it out of step.
        isScreenActive = true;
    }

    /// <summary>
    /// Shown but not clickable, for a screen drawn under another, such as the paused menu.
    /// </summary>
    public void PartialEnableScreen()
    {
        canvasGroup.alpha = 1f;
        canvasGroup.interactable = false;
        canvasGroup.blocksRaycasts = false;
        isScreenActive = true;
    }

    public void DisableScreen()
    {
        canvasGroup.alpha = 0f;
        canvasGroup.interactable = false;
        canvasGroup.blocksRaycasts = false;
        isScreenActive = false;
    }

    public void ToggleScreen()
    {
        if (isScreenActive)
        {
            DisableScreen();
        }
        else
        {
            // Toggling always turns on fully, never partially.
            FullEnableScreen();
        }
    }
}
