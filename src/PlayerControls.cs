/*
 * Defines the game's input actions in code as two action maps, Gameplay and Menu. Each map wraps
 * an InputActionMap and binds one gamepad control to each action. Both maps bind the left stick
 * and the start button, so the map that is enabled decides whether those controls move the player
 * or navigate menus. Enable and Disable switch a whole map at once.
 */
using UnityEngine.InputSystem;

/// <summary>
/// The game's input actions, as the Input System generates them from the actions asset: the
/// Gameplay and Menu maps with their gamepad bindings. Both maps start disabled.
/// </summary>
public class PlayerControls
{
    public GameplayActions Gameplay { get; } = new GameplayActions();
    public MenuActions Menu { get; } = new MenuActions();

    public class GameplayActions
    {
        private readonly InputActionMap _map = new InputActionMap("Gameplay");

        public GameplayActions()
        {
            // These binding paths are the same control paths that Program's stick and press
            // commands set.
            Movement = _map.AddAction("Movement", "<Gamepad>/leftStick");
            Aim = _map.AddAction("Aim", "<Gamepad>/rightStick");
            Jump = _map.AddAction("Jump", "<Gamepad>/buttonSouth");
            Menu = _map.AddAction("Menu", "<Gamepad>/start");
        }

        public InputAction Movement { get; }
        public InputAction Aim { get; }
        public InputAction Jump { get; }
        public InputAction Menu { get; }
        public bool enabled => _map.enabled;

        public void Enable() => _map.Enable();
        public void Disable() => _map.Disable();
    }

    public class MenuActions
    {
        private readonly InputActionMap _map = new InputActionMap("Menu");

        public MenuActions()
        {
            Navigation = _map.AddAction("Navigation", "<Gamepad>/leftStick");
            Menu = _map.AddAction("Menu", "<Gamepad>/start");
        }

        public InputAction Navigation { get; }
        public InputAction Menu { get; }
        public bool enabled => _map.enabled;

        public void Enable() => _map.Enable();
        public void Disable() => _map.Disable();
    }
}
