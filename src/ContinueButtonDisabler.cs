using UnityEngine;
using UnityEngine.UI;

//Because the main menu is the only menu it is displayed on right at the start of the game. Only, it does not have permanent knowledge of whether the game is new or not (unlike most other singletons), because that would implicate saving that variable, which doesn't make much sense and it would be much more expensive.
//So, inside this script we get the current game state in the start() function, and then either disable the continue button if the game is in a new game state, or leave it active if this is not the case.
//This could be implemented in the start() function only because it's always used in the menu, we don't need to adapt it to function at other game states.
public class ContinueButtonDisabler : MonoBehaviour
{
    private void Start()
    {
        Button buttonComponent = GetComponent<Button>();

        if (buttonComponent != null)
        {
            // Only the NoSave state disables Continue; every other state leaves it usable.
            if (GameManager.Instance.CurrentGameState == GameState.NoSave)
            {
                buttonComponent.interactable = false;

                //here for button navigation purposes
                Button buttonAbove = buttonComponent.FindSelectableOnUp().gameObject.GetComponent<Button>();
                Button buttonBelow = buttonComponent.FindSelectableOnDown().gameObject.GetComponent<Button>();

                Navigation buttonAboveNavigation = buttonAbove.navigation;
                // The neighbours are linked to each other so keyboard or gamepad navigation skips
                // the disabled button.
                buttonAboveNavigation.selectOnDown = buttonBelow;
                // Navigation is a struct, so the changed copy must be assigned back.
                buttonAbove.navigation = buttonAboveNavigation;
                
                Navigation buttonBelowNavigation = buttonBelow.navigation;
                buttonBelowNavigation.selectOnUp = buttonAbove;
                buttonBelow.navigation = buttonBelowNavigation;
            }
            else
            {
                buttonComponent.interactable = true;
            }
        }
    }
}
