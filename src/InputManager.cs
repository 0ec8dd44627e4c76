using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;

/// <summary>
/// Manages input from the player using the Input System (PlayerControls action maps).
/// </summary>
public class InputManager : MonoBehaviour
{
    /// <summary>
    /// InputManager uses a singleton pattern so that other scripts can access it
    /// through InputManager.Instance.
    /// </summary>
    private static InputManager _instance;
    public static InputManager Instance => _instance;

    private PlayerControls playerControls;
    private ControlsType currentControlsType;

    public EventSystem eventSystem;
    public InputMethodType inputMethodType;

    /// <summary>
    /// These static events outlive any instance; subscribers must remove their handlers themselves
    /// when they are destroyed.
    /// </summary>
    public static Action OnSelectCommand;
    public static Action OnJumpCommand;
    public static Action OnMenuCommand;
    public static Action OnKeyboardUsed;
    public static Action OnGamepadUsed;

    public void OnEnable()
    {
        // A duplicate destroyed in Awake has no controls.
        if (playerControls == null)
            return;

        // Jump is bound only in the Gameplay map, while Menu is bound in both maps, so the menu
        // event fires whichever map is active.
        playerControls.Gameplay.Jump.performed += DoJump;
        playerControls.Gameplay.Menu.performed += DoMenu;
        playerControls.Menu.Menu.performed += DoMenu;
        // Turns back on the map that was on when the manager was disabled.
        SetControls(currentControlsType);
    }

    public void OnDisable()
    {
        if (playerControls == null)
            return;

        // These must mirror the subscriptions in OnEnable exactly, or a disabled manager would
        // keep raising the static events.
        playerControls.Gameplay.Jump.performed -= DoJump;
        playerControls.Gameplay.Menu.performed -= DoMenu;
        playerControls.Menu.Menu.performed -= DoMenu;
        // Both maps go off with the manager, so a destroyed one's actions stop reading the devices.
        playerControls.Gameplay.Disable();
        playerControls.Menu.Disable();
    }

    private void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        }
        else
        {
            Destroy(this);
            return;
        }

        // PlayerControls is created only on the surviving instance, so OnEnable runs after Awake
        // on that object; neither map is enabled here, so input stays off until a Switch or
        // SetControls call.
        playerControls = new PlayerControls();
    }

    private void DoJump(InputAction.CallbackContext context)
    {
        OnJumpCommand?.Invoke();
    }

    private void DoMenu(InputAction.CallbackContext context)
    {
        OnMenuCommand?.Invoke();
    }

    public Vector2 GetMovement()
    {
        return playerControls.Gameplay.Movement.ReadValue<Vector2>();
    }

    public Vector2 GetAim()
    {
        return playerControls.Gameplay.Aim.ReadValue<Vector2>();
    }

    public Vector2 GetNavigation()
    {
        return playerControls.Menu.Navigation.ReadValue<Vector2>();
    }

    /// <summary>
    /// Switches the controls from the Gameplay action map to the Menu action map.
    /// </summary>
    public void SwitchToMenuControls()
    {
        // Disabling one map before enabling the other keeps both from reading input in the same
        // frame.
        playerControls.Gameplay.Disable();
        playerControls.Menu.Enable();
        currentControlsType = ControlsType.Menu;
    }
    /// <summary>
    /// Switches the controls from the Menu action map to the Gameplay action map.
    /// </summary>
    public void SwitchToGameplayControls()
    {
        playerControls.Menu.Disable();
        playerControls.Gameplay.Enable();
        currentControlsType= ControlsType.Gameplay;
    }
    
    public void SwitchToNoControls()
    {
        playerControls.Menu.Disable();
        playerControls.Gameplay.Disable();
        currentControlsType= ControlsType.None;
    }

    public void ToggleControls()
    {
        // Toggling looks only at the Menu map, so from the None state it switches to Menu, not
        // back to Gameplay.
        if (playerControls.Menu.enabled)
        {
            SwitchToGameplayControls();
        }
        else
        {
            SwitchToMenuControls();
        }
    }

    public void SetControls(ControlsType controlsType)
    {
        if (controlsType == ControlsType.Gameplay)
        {
            SwitchToGameplayControls();
        }
        else if (controlsType == ControlsType.Menu)
        {
            SwitchToMenuControls();
        }
        else
        {
            // Any value other than Gameplay or Menu, including None, turns off both maps.
            SwitchToNoControls();
        }
    }

    public ControlsType GetControlsType()
    {
        return currentControlsType;
    }

    public void SetSelectedGameObject(GameObject gameObject)
    {
        // Requires the eventSystem field to be assigned in the inspector.
        eventSystem.SetSelectedGameObject(gameObject);
    }

    public void SetKeyboardAsUsed()
    {
        inputMethodType = InputMethodType.KeyboardMouse;
    }

    public void SetGamepadAsUsed()
    {
        inputMethodType = InputMethodType.Gamepad;
    }

    public void SetNoInputAsUsed()
    {
        inputMethodType = InputMethodType.NoInput;
    }
}
