/*
 * Turns raw touches into a virtual joystick whose anchor can trail the finger. Each Update scans
 * the first two touches. It claims one finger that begins inside a pixel rectangle and not over a
 * UI element, and stores that finger's start point as the anchor (initialVector) and its latest
 * point as dragVector. The anchor-to-drag offset is clamped to MaxDistance and divided by it to
 * give inputVector, which feeds the axis properties and an optional UIJoystickReference. Past the
 * follow distance the anchor lerps toward the finger, and after release allowLiving lets that lerp
 * continue until the offset vanishes. Awake must run first, because it sets the pixel threshold
 * and converts the activation rectangle.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using Veltalin.InputSystem.UIRepresentation;

namespace Veltalin.InputSystem
{
    public class FollowableJoystick : BaseJoystickScript
    {
        [SerializeField, Tooltip("Only return '-1 | 0 | 1', if active\n Attention: only work with 'vectorCut' enabled")]
        private bool absoluteAxes;
        [SerializeField, Tooltip("Allow cutting the vector at threshold")]
        private bool vectorCut;
        [SerializeField, Tooltip("Allow stationary update (Touch only)")]
        private bool allowStationaryUpdate;

        [SerializeField, Tooltip("Allow threshold input"), Header("Input-Relevant")]
        private bool thresholded = true;
        [Range(1, 50), SerializeField, Tooltip("A multiply of threshold needed to follow the Input")]
        private float maxRange = 4.0f;
        [Range(0.0f, 1.0f), SerializeField, Tooltip("Percental addition of 'maxRange' required to follow")]
        private float followModifier = 0.43f;
        [Range(2, 50), SerializeField, Tooltip("Determs how fast the Input follows")]
        private float followSpeed = 6.0f;

        [Header("Follow-Behaviour"), SerializeField, Tooltip("Enable this to get a delta-tracking of the given input")]
        private bool rawFollow;
        /// <summary>
        /// Drag threshold in whole pixels, set once in Awake from the screen size; MaxDistance and
        /// every dead-zone check scale with it.
        /// </summary>
        private int inputThreshold;
        [SerializeField, Tooltip("Input is finishing the movement, when the player stops"), Header("Special-Features")]
        private bool allowLiving;
        [SerializeField, Tooltip("Input is not resetet, but won't finish movement by itself")]
        private bool handledExternal;
        /// <summary>
        /// Set by a soft reset when allowLiving is on and handledExternal is off, so Update keeps
        /// pulling the anchor after release; cleared once the offset drops to maxLivingDistance or
        /// less.
        /// </summary>
        private bool isLiving;

        /// <summary>
        /// Pixel distance at or below which the anchor counts as having caught up with the drag
        /// point.
        /// </summary>
        private const float maxLivingDistance = 0.05f;

        [SerializeField, Range(0, 1), Tooltip("Determs if the scaling uses width or height as reference.\n(0 = width; 1 = height)"), Header("Input-Manipulation")]
        private float screenThresholdMatch = 0.1f;
        [SerializeField, Range(0.1f, 20.0f), Tooltip("Determs the scale of DragThreshhold, depending on the match-ratio.\n(min = 1%; max = 20%)")]
        private float thresholdPercentageOfScreen = 1.5f;

        [SerializeField, Header("UI-Features"), Tooltip("Use this to give a fake feedback of a visual representated joystick")]
        private UIJoystickReference uiReference;

        [SerializeField, Tooltip("The offset (percentage) that is allowed.\n\n('0|0|1|1' = wholeScreen);\n('0|0|0.5|1' = left Half of the Screen);\n('0.5|0|0.5|1' = right Half of the Screen);"), Header("Activation-References")]
        private Rect screenLimitations = new Rect(0f, 0f, 1.0f, 1.0f);
        [SerializeField, Tooltip("Use this to let the joystick disapear if the input is locked")]
        private bool disapearOnInactivity = true;

        // in percent
        private float ThresholdPercentageOfScreen { get { return thresholdPercentageOfScreen / 100.0f; } }

        private void ChangeDragThreshold()
        {
            inputThreshold = (int)CalculatedPixelInPercentage();
        }

        /// <summary>
        /// Blends a width-based and a height-based pixel size by screenThresholdMatch. On 1920x1080
        /// with 1.5% and match 0.1: 1920*0.015*0.9 = 25.92 plus 1080*0.015*0.1 = 1.62 gives 27.54,
        /// which ChangeDragThreshold truncates to 27.
        /// </summary>
        private float CalculatedPixelInPercentage()
        {
            return ((Screen.width * (ThresholdPercentageOfScreen) * ScreenThresholdMatch(true))
                + (Screen.height * (ThresholdPercentageOfScreen) * ScreenThresholdMatch(false)));
        }

        /// <summary>
        /// Width gets 1 - match and height gets match, so the two weights always sum to 1.
        /// </summary>
        private float ScreenThresholdMatch(bool _width)
        {
            return _width ? 1.0f - screenThresholdMatch : screenThresholdMatch;
        }

        // Converted Values
        public float Horizontal { get { return absoluteAxes ? ConvertAxis(HorizontalRaw) : HorizontalRaw; } }

        // Normal Values
        public float HorizontalRaw { get { return InputDirection.x; } }

        // Converted Values
        public float Vertical { get { return absoluteAxes ? ConvertAxis(VerticalRaw) : VerticalRaw; } }

        // Normal Values
        public float VerticalRaw { get { return InputDirection.y; } }

        public Vector2 InputDirection { get { return inputVector; } }

        /// <summary>
        /// Anchor-to-drag distance as a fraction of MaxDistance; it is not clamped, so it can
        /// exceed 1 while the anchor lags behind the finger.
        /// </summary>
        public float Velocity { get { return InputDistance(dragVector) / MaxDistance(); } }

        private float FollowModifier { get { return (1.0f + followModifier); } }
        /// <summary>
        /// Raw offset from anchor to current drag point, before any clamping.
        /// </summary>
        private Vector2 Direction { get { return (dragVector - initialVector); } }
        public bool IsFollowing { get { return isFollowing; } }

        private Vector2 initialVector;
        private Vector2 dragVector;
        private Vector2 inputVector;
        private bool isFollowing;

        /// <summary>
        /// Scales normalized axes up by 1% so a deflection just under MaxDistance still reaches
        /// exactly 1 after clamping.
        /// </summary>
        private const float inputClampBonus = 1.01f;

        /// <summary>
        /// Finger id owning the joystick, or -1 when none.
        /// </summary>
        private int storedTouchId = -1;

        private void Awake()
        {
            ChangeDragThreshold();

            // Converts the fractional rectangle to pixels once so touch positions can be tested
            // directly; (0.5, 0, 0.5, 1) on 1920x1080 becomes x 960, width 960, the right half.
            // Later resolution changes are not picked up.
            screenLimitations.x = Screen.width * screenLimitations.x;
            screenLimitations.y = Screen.height * screenLimitations.y;
            screenLimitations.width = Screen.width * screenLimitations.width;
            screenLimitations.height = Screen.height * screenLimitations.height;
        }

        public override void EnableJoystick(bool _enable)
        {
            base.EnableJoystick(_enable);

            // Visuals are only toggled when disapearOnInactivity is set; otherwise they stay as
            // they are.
            if (disapearOnInactivity && uiReference != null)
            {
                uiReference.EnableViusals(_enable);
            }
        }

        /// <summary>
        /// A hard reset always clears anchor, drag and output. A soft reset, as from a lifted or
        /// cancelled touch, clears them only without allowLiving. With allowLiving the vectors stay
        /// so Update can ease the output to zero, unless handledExternal leaves that to
        /// ManipulatedFollow.
        /// </summary>
        public override void ResetInput(bool _hardReset = true)
        {
            base.ResetInput(_hardReset);

            isFollowing = false;
            storedTouchId = -1;

            if (_hardReset)
            {
                ResetVectors();
            }
            else
            {
                if (!allowLiving)
                {
                    ResetVectors();
                }
                else
                {
                    isLiving = !handledExternal;
                }
            }
        }

        private void Update()
        {
            if (!allowMove) { return; }

            // Living step: while no finger is down, pull the anchor toward the last drag point
            // each frame, shrinking the output until IsLiving clears everything.
            if (!isActive && allowLiving && !handledExternal && isLiving)
            {
                if(IsLiving())
                {
                    InitialVectorFollow(dragVector);
                    UpdateInputVector();
                }
            }

            // Touches are still scanned after the living step, so a new press can take over in the
            // same frame.
            TrackMovement();
        }

        private void ResetVectors()
        {
            initialVector = Vector2.zero;
            dragVector = Vector2.zero;
            inputVector = Vector2.zero;

            if (uiReference != null)
            {
                uiReference.ResetStickPosition();
            }

            isLiving = false;
        }

        /// <summary>
        /// Has side effects: updates isLiving and, once the offset is within maxLivingDistance,
        /// clears all vectors and recenters the UI.
        /// </summary>
        private bool IsLiving()
        {
            isLiving = InputDistance(dragVector) > maxLivingDistance;

            if (!isLiving)
            {
                ResetVectors();
            }

            return isLiving;
        }

        private void TrackMovement()
        {
            TrackMovementHandheld();
        }

        private void TrackMovementHandheld()
        {
            // No Touch iteration, if there is no input
            if (Input.touchCount <= 0) { return; }

            // Always track the first touch
            TryTrackCurrentTouch(Input.GetTouch(0));

            // Try to track a second touch; only if valid
            if (Input.touchCount <= 1) { return; }

            // Lets a second finger claim the joystick when the first did not, for example because
            // it started outside screenLimitations or over UI.
            TryTrackCurrentTouch(Input.GetTouch(1));
        }

        private void TryTrackCurrentTouch(Touch _touch)
        {
            // Once a finger owns the joystick, every other finger is ignored.
            if (isActive && _touch.fingerId != storedTouchId) { return; }

            if (_touch.phase == TouchPhase.Began && !EventSystem.current.IsPointerOverGameObject(_touch.fingerId) && TryToActivate(_touch.position))
            {
                // Without the dead zone, leftover living vectors are cleared first; with it, the
                // new press simply overwrites anchor and drag point.
                if (!thresholded) { ResetVectors(); }

                // The offset starts at zero; inputVector itself is only recomputed on the next
                // applied movement.
                initialVector = dragVector = _touch.position;

                storedTouchId = _touch.fingerId;
                isActive = true;
            }

            if (!isActive) { return; }

            if (_touch.phase == TouchPhase.Ended || _touch.phase == TouchPhase.Canceled)
            {
                // Soft reset, so allowLiving can let the output fade instead of snapping to zero.
                ResetInput(false);
                return;
            }

            if (_touch.phase == TouchPhase.Moved)
            {
                ApplyMovement(_touch.position);
                return;
            }

            // Stationary touches are skipped unless allowed; allowing them keeps the anchor
            // following while the finger rests.
            if (allowStationaryUpdate && _touch.phase == TouchPhase.Stationary)
            {
                ApplyMovement(_touch.position);
            }
        }

        private bool TryToActivate(Vector2 _screenPos)
        {
            return screenLimitations.Contains(_screenPos);
        }

        private void ApplyMovement(Vector2 _move)
        {
            // Dead zone: within inputThreshold pixels of the anchor the drag is pinned to the
            // anchor, giving zero output.
            if (thresholded && InputDistance(_move) < inputThreshold)
            {
                dragVector = initialVector; // Make input static
                UpdateInputVector();

                return;
            }

            // Delta mode: the anchor jumps to the previous drag point, so the output reflects only
            // movement since the last update.
            if (rawFollow) { initialVector = dragVector; } // Follow the Input
            else
            {
                // With a 27 px threshold and the defaults, MaxDistance is 108 and following starts
                // once the finger is 108 * 1.43 = 154.44 px away.
                if (InputDistance(_move) >= MaxDistance() * FollowModifier) { InitialVectorFollow(_move); } // if distance is 'followable'
                else { isFollowing = false; }
            }

            if (vectorCut)
            {
                // Per-axis dead zone: an axis offset under inputThreshold snaps to the anchor.
                // With threshold 27 and an offset of (40, 10), the drag becomes (40, 0) relative
                // to the anchor.
                dragVector.x = Mathf.Abs(_move.x - initialVector.x) < inputThreshold ? initialVector.x : _move.x;
                dragVector.y = Mathf.Abs(_move.y - initialVector.y) < inputThreshold ? initialVector.y : _move.y;
            }
            else
            {
                dragVector = _move;
            }

            UpdateInputVector();
        }

        private void UpdateInputVector()
        {
            // Clamping the magnitude first keeps diagonals inside the circle before each axis is
            // normalized.
            inputVector = Vector2.ClampMagnitude(Direction, MaxDistance());

            inputVector.x = ClampedInput(inputVector.x);
            inputVector.y = ClampedInput(inputVector.y);

            if (uiReference != null)
            {
                uiReference.UpdateStickPosition(inputVector);
            }
        }

        private float ClampedInput(float _input)
        {
            // Example: a clamped x of 107 with MaxDistance 108 gives 107 * 1.01 / 108 ≈ 1.0007,
            // clamped to 1.
            return Mathf.Clamp(_input * inputClampBonus / MaxDistance(), -1f, 1f);
        }

        private float MaxDistance()
        {
            return inputThreshold * maxRange;
        }

        private float InputDistance(Vector2 _currentDrag)
        {
            return Vector2.Distance(initialVector, _currentDrag);
        }

        private void InitialVectorFollow(Vector2 _currentDrag)
        {
            isFollowing = true;
            // Frame-rate dependent easing: each call closes deltaTime * followSpeed of the
            // remaining gap, e.g. 1/60 * 6 = 10%.
            initialVector = Vector2.Lerp(initialVector, _currentDrag, Time.deltaTime * followSpeed);
        }

        private float ConvertAxis(float _axisValue)
        {
            // Sign of the axis: 0 stays 0, positives give 1, negatives give -1.
            return _axisValue == 0.0f ? 0 : _axisValue > 0 ? 1 : -1;
        }

        /// <summary>
        /// External variant of the living pull, with the speed scaled by _manipulation; within
        /// maxLivingDistance the anchor snaps onto the drag point. inputVector and the UI are
        /// refreshed either way.
        /// </summary>
        public void ManipulatedFollow(float _manipulation)
        {
            if (InputDistance(dragVector) > maxLivingDistance)
            {
                initialVector = Vector2.Lerp(initialVector, dragVector, Time.deltaTime * followSpeed * _manipulation);
            }
            else if (initialVector != dragVector)
            {
                initialVector = dragVector;
            }

            UpdateInputVector();
        }
    }
}
