/*
 * Converts FollowableJoystick axes into a movement vector on the X/Z plane, scaled by a
 * caller-supplied speed and optionally by the joystick's drag velocity. While the joystick is
 * inactive, each call multiplies the previous vector by dampening, so decay depends on how often
 * the caller invokes it: 0.92 applied ten times leaves about 43%.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Veltalin.InputSystem
{
    public class InputDampening : BaseJoystickScript
    {
        [SerializeField]
        private FollowableJoystick joystick;

        [SerializeField]
        private bool additionalFollow;
        [SerializeField]
        private bool allowVelocity;
        [SerializeField]
        private float dampening = 0.92f;
        [SerializeField]
        private float followModification = 15f;

        private Vector3 moveVector = Vector3.zero;

        public float Horizontal { get { return moveVector.x; } }
        public float Vertical { get { return moveVector.z; } }
        public Vector3 InputVector { get { return moveVector; } }

        public override void ResetInput(bool _hardReset = true)
        {
            base.ResetInput(_hardReset);
            moveVector = Vector3.zero;
        }

        public void UpdateMovingVector(float _rotationSpeed)
        {
            GetMovingVector(_rotationSpeed);
        }

        public Vector3 GetMovingVector(float _rotationSpeed)
        {
            // Isn't allow to move, no outputs
            if (!allowMove) { return moveVector; }


            if (joystick.IsActive)
            {
                // Nudges the joystick anchor only when the joystick's own follow logic is idle.
                if(additionalFollow && !joystick.IsFollowing)
                {
                    joystick.ManipulatedFollow(followModification * ClampedVelocity());
                }

                moveVector.x = joystick.Horizontal * ClampedVelocity() * _rotationSpeed;
                moveVector.z = joystick.Vertical * ClampedVelocity() * _rotationSpeed;
            }
            else
            {
                moveVector *= dampening;
            }

            return moveVector;
        }

        private float ClampedVelocity()
        {
            // The upper bound 1.1 + Velocity is always above Velocity, so this yields the larger
            // of Velocity and 1: 0.6 gives 1, 1.3 gives 1.3.
            return allowVelocity ? Mathf.Clamp(joystick.Velocity, 1f, 1.1f + joystick.Velocity) : 1f;
        }
    }
}
