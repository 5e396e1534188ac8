// Stand-in of Unity's Input System: actions bound to gamepad controls, and the pad itself (Gamepad),
// whose controls the host sets by name.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.InputSystem
{
    public class InputAction
    {
        internal static readonly List<InputAction> all = new List<InputAction>();
        internal readonly string control;
        bool enabled;

        public event Action<CallbackContext> performed, canceled;

        public InputAction(string name = null, string binding = null)
        {
            control = binding?.Substring(binding.IndexOf('/') + 1);
            all.Add(this);
        }

        public void Enable() => enabled = true;
        public void Disable() => enabled = false;

        internal void Set(Vector2 value)
        {
            if (enabled) (value.x == 0 && value.y == 0 ? canceled : performed)?.Invoke(new CallbackContext(value));
        }

        public struct CallbackContext
        {
            readonly Vector2 value;
            internal CallbackContext(Vector2 value) => this.value = value;

            // A stick reads as Vector2, a trigger or button as float.
            public T ReadValue<T>() where T : struct => (T)(typeof(T) == typeof(Vector2) ? (object)value : value.x);
        }
    }

    public static class Gamepad
    {
        // Raises performed (non-zero) or canceled (zero) on each enabled action bound to the control.
        public static void Set(string control, float x, float y = 0)
        {
            foreach (var action in InputAction.all.Where(a => a.control == control).ToList()) action.Set(new Vector2(x, y));
        }
    }
}
