/*
 * Singleton that owns the ScreenControllers under it, keeps at most one screen shown and sets the
 * starting screen and control scheme on Start. Awake collects and disables the child screens
 * before Start picks one, so SwitchToScreen relies on Awake having run. While the start screen is
 * the fixed-angle game screen, the menu command toggles between gameplay controls with that screen
 * and menu controls with the inventory screen.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CanvasManager : MonoBehaviour
{
    #region Singleton
    private static CanvasManager _instance;
    public static CanvasManager Instance
    {
        get
        {
            return _instance;
        }
    }
    #endregion

    [Tooltip("What screen should be active when Start() is called?")]
    public ScreenType startScreenType;
    public ControlsType startControlsType;

    private List<ScreenController> screenControllerList;
    private ScreenController lastActivatedScreenController;

    public static System.Action updateInventoryUI;
    public static System.Action updateAmmoUI;
    public static System.Action triggerCooldownUIAnimation;
    public static System.Action triggerReloadUIAnimation;

    private void OnEnable()
    {
        InputManager.OnMenuCommand += OnMenuPress;
    }

    private void OnDisable()
    {
        InputManager.OnMenuCommand -= OnMenuPress;
    }

    private void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
            // Child screens are gathered once, so screens added later are never found by
            // SwitchToScreen.
            screenControllerList = GetComponentsInChildren<ScreenController>().ToList<ScreenController>();
            screenControllerList.ForEach(x => x.DisableScreen());
        }
        else
        {
            // On a duplicate, only this component is destroyed; its GameObject and the first
            // instance stay in place.
            Destroy(this);
        }
    }

    private void Start()
    {
        SwitchToScreen(startScreenType);
        SwitchToControls(startControlsType);
    }

    public void SwitchToScreen(ScreenType screenType)
    {
        // The previous screen is disabled even when the requested one is not found, which leaves
        // no screen shown.
        if (lastActivatedScreenController != null)
            lastActivatedScreenController.DisableScreen();

        // Find returns the first match, so duplicate ScreenTypes resolve to the earliest collected
        // child.
        var screen = screenControllerList.Find(x => x.screenType == screenType);

        if (screen != null)
        {
            screen.FullEnableScreen();
            InputManager.Instance.SetSelectedGameObject(screen.firstSelectedElement);
            lastActivatedScreenController = screen;
        }
        else
        {
            Debug.LogWarning("No screen of ScreenType " + screenType.ToString() + " found!");
        }
    }

    public void SwitchToControls(ControlsType controlsType)
    {
        if (controlsType != ControlsType.None)
        {
            InputManager.Instance.SetControls(controlsType);
        }
        else
        {
            Debug.LogWarning("Cannot switch to ControlType of None! Nothing happened!");
        }
    }

    public void OnMenuPress()
    {
        // Inventory toggle functionality

        if (startScreenType == ScreenType.GameFixedAngle)
        {
            if (InputManager.Instance.GetControlsType() == ControlsType.Gameplay)
            {
                InputManager.Instance.SwitchToMenuControls();
                SwitchToScreen(ScreenType.GameInventory);
            }
            else if (InputManager.Instance.GetControlsType() == ControlsType.Menu)
            {
                InputManager.Instance.SwitchToGameplayControls();
                SwitchToScreen(ScreenType.GameFixedAngle);
            }
        }
    }
}
