/*
 * Keeps a static registry of joysticks so game code can reset or enable all of them at once
 * through Instance. Joysticks must register after this Awake has created the list. The list allows
 * duplicates, so a joystick registered twice is reset twice, and Remove drops one entry.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Veltalin.InputSystem
{
    public class InputManager : MonoBehaviour
    {
        public static InputManager Instance = null;

        [SerializeField]
        private bool isPersistant;
        private List<BaseJoystickScript> joysticks;

        private void Awake()
        {
            // With isPersistant set, a later manager leaves Instance on the existing one and
            // creates no list of its own.
            if(isPersistant && Instance != null) { return; }

            joysticks = new List<BaseJoystickScript>();
            Instance = this;
        }

        public void ResetJoysticks()
        {
            if(joysticks.Count > 0)
            {
                foreach(BaseJoystickScript _js in joysticks)
                {
                    _js.ResetInput();
                }
            }
        }

        public void EnableJoysticks(bool _enable)
        {
            if (joysticks.Count > 0)
            {
                foreach (BaseJoystickScript _js in joysticks)
                {
                    _js.EnableJoystick(_enable);
                }
            }
        }

        public void RegisterJoystick(BaseJoystickScript _joystick)
        {
            joysticks.Add(_joystick);
        }

        public void UnregisterJoystick(BaseJoystickScript _joystick)
        {
            joysticks.Remove(_joystick);
        }
    }
}
