using UnityEngine;
using UnityEngine.UI;

using Veltalin.InputSystem.UIRepresentation;

namespace Veltalin.InputSystem.UIDebugRepresentation
{
    /// <summary>
    /// Text readout of the stick values. It skips the base image and alpha handling entirely.
    /// </summary>
    public class UIDebugJoystickRef : UIJoystickReference
    {
        [SerializeField]
        private Text horiText;
        [SerializeField]
        private Text vertiText;

        /// <summary>
        /// Empty on purpose: the base version reads the stick and background images, which this
        /// variant may not assign.
        /// </summary>
        protected override void OnScriptEnable() { }

        /// <summary>
        /// Empty for the same reason: the base hides the images, which this variant may not assign.
        /// </summary>
        public override void EnableViusals(bool _enable) { }

        public override void ResetStickPosition()
        {
            horiText.text = string.Empty;
            vertiText.text = string.Empty;
        }

        public override void UpdateStickPosition(Vector2 _pos)
        {
            // The concatenation formats the numbers with the current culture's default float
            // formatting.
            horiText.text = string.Empty + _pos.x;
            vertiText.text = string.Empty + _pos.y;
        }
    }
}
