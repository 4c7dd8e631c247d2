/*
 * Gives visual feedback for a joystick by offsetting a stick image from its rest position and
 * fading the stick and background as deflection grows. The rest position and full alphas are
 * captured on first enable, so OnEnable must run before any update or reset. During a drag alpha
 * can only fall; a reset restores full alpha and recenters the stick.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Veltalin.InputSystem.UIRepresentation
{
    public class UIJoystickReference : MonoBehaviour
    {
        [SerializeField]
        private Image background;
        [SerializeField]
        private Image stick;

        private float maxBackgroundAlpha;
        private float maxStickAlpha;

        private Vector2 startVector;
        private bool restCaptured;

        [SerializeField]
        private float movementMultiplicator = 30f;

        /// <summary>
        /// Scratch color reused for every alpha write; as a struct, it is copied into the image on
        /// assignment.
        /// </summary>
        private Color useableColor = new Color();

        public virtual void EnableViusals(bool _enable)
        {
            background.enabled = _enable;
            stick.enabled = _enable;
        }

        private void OnEnable()
        {
            OnScriptEnable();
        }

        protected virtual void OnScriptEnable()
        {
            // The rest position and full alpha are captured on the first enable only, so a view
            // disabled while deflected or faded keeps them.
            if (restCaptured) { return; }

            restCaptured = true;
            startVector = stick.transform.localPosition;
            maxBackgroundAlpha = background.color.a;
            maxStickAlpha = stick.color.a;
        }

        public virtual void ResetStickPosition()
        {
            // Passing 0 with low values allowed sets each image back to its full captured alpha.
            SetAlpha(0f, true);
            stick.transform.localPosition = startVector;
        }

        public virtual void UpdateStickPosition(Vector2 _pos)
        {
            SetAlpha(GetLargestInput(_pos));
            // Input in [-1, 1] moves the stick up to movementMultiplicator local units per axis,
            // e.g. 0.5 gives 15.
            stick.transform.localPosition = startVector + _pos * movementMultiplicator;
        }

        private void SetAlpha(float _value, bool _allowLowValue = false)
        {
            SetImageAlpha(background, maxBackgroundAlpha, 1f - _value, _allowLowValue);
            SetImageAlpha(stick, maxStickAlpha, 1f - _value, _allowLowValue);
        }

        private void SetImageAlpha(Image _target, float _defaultAlpha, float _value, bool _allowLowValue)
        {
            useableColor.r = _target.color.r;
            useableColor.g = _target.color.g;
            useableColor.b = _target.color.b;
            useableColor.a = GetRightAlpha(_target.color.a, _defaultAlpha, _value, _allowLowValue);
            _target.color = useableColor;
        }

        private float GetRightAlpha(float _currentAlpha, float _default, float _value, bool _allowLowValue)
        {
            // Without _allowLowValue the lower of current and target alpha wins: with full alpha
            // 1, input 0.7 sets 0.3, and a later input of 0.2 (target 0.8) keeps 0.3.
            return (!_allowLowValue) && _currentAlpha < _default * _value ? _currentAlpha : _default * _value;
        }

        private float GetLargestInput(Vector2 _from)
        {
            return Mathf.Max(Mathf.Abs(_from.x), Mathf.Abs(_from.y));
        }
    }
}
