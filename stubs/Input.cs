// Stand-in for Unity's Input System package: action maps, actions bound to one control path each,
// and the host's gamepad (InputSystem.Set and Press). Not the package itself.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.InputSystem
{
    public class InputActionMap
    {
        private readonly List<InputAction> _actions = new List<InputAction>();

        public InputActionMap(string name)
        {
            this.name = name;
        }

        public string name { get; }

        public bool enabled { get; private set; }

        public InputAction AddAction(string name, string binding)
        {
            var action = new InputAction(name, binding);
            _actions.Add(action);
            return action;
        }

        public void Enable() => SetEnabled(true);

        public void Disable() => SetEnabled(false);

        private void SetEnabled(bool value)
        {
            enabled = value;
            _actions.ForEach(a => a.enabled = value);
        }
    }

    public class InputAction
    {
        internal static readonly List<InputAction> _all = new List<InputAction>();
        internal static readonly Dictionary<string, Vector2> _controlValues = new Dictionary<string, Vector2>();
        internal readonly string _binding;

        public InputAction(string name, string binding)
        {
            this.name = name;
            _binding = binding;
            _all.Add(this);
        }

        public string name { get; }

        public bool enabled { get; internal set; }

        public event Action<CallbackContext> performed;

        /// <summary>
        /// The bound control's value, read only while the action is enabled.
        /// </summary>
        public T ReadValue<T>() where T : struct => enabled && _controlValues.TryGetValue(_binding, out Vector2 value) ? (T)(object)value : default;

        internal void Perform() => performed?.Invoke(new CallbackContext());

        public struct CallbackContext
        {
        }
    }

    /// <summary>
    /// Stand-in only: the host's devices. A stick holds its value; a press raises performed on
    /// each action bound to it that was enabled when the press came.
    /// </summary>
    public static class InputSystem
    {
        public static void Set(string controlPath, Vector2 value) => InputAction._controlValues[controlPath] = value;

        public static void Press(string controlPath)
        {
            foreach (InputAction action in InputAction._all.Where(a => a.enabled && a._binding == controlPath).ToList())
                action.Perform();
        }
    }
}
