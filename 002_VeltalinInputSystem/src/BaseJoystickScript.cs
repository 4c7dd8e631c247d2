using UnityEngine;

namespace Veltalin.InputSystem
{
    /// <summary>
    /// Base of every joystick script. It registers itself with the InputManager, so that all
    /// sticks can be reset or locked together.
    /// </summary>
    public abstract class BaseJoystickScript : MonoBehaviour
    {
        protected bool isActive;
        protected bool allowMove = true;

        public bool IsActive { get { return isActive; } }

        private void Start()
        {
            if (InputManager.Instance != null)
            {
                InputManager.Instance.RegisterJoystick(this);
            }
        }

        private void OnDestroy()
        {
            if (InputManager.Instance != null)
            {
                InputManager.Instance.UnregisterJoystick(this);
            }
        }

        /// <summary>
        /// A lock also hard-resets the input, so a locked stick gives no output.
        /// </summary>
        public virtual void EnableJoystick(bool _enable)
        {
            allowMove = _enable;

            if (!_enable)
            {
                ResetInput();
            }
        }

        public virtual void ResetInput(bool _hardReset = true)
        {
            isActive = false;
        }
    }
}
