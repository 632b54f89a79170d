using UnityEngine;
using ELROREL.Core;

namespace Assets.Game.Scripts.PlayerLocal
{
    /// <summary>
    /// Player input.
    /// </summary>
    public class PlayerInput
    {
        /// <summary>
        /// Whether the key up.
        /// </summary>
        public bool keyUp;
        /// <summary>
        /// Whether the key down.
        /// </summary>
        public bool keyDown;
        /// <summary>
        /// Whether the key left.
        /// </summary>
        public bool keyLeft;
        /// <summary>
        /// Whether the key right.
        /// </summary>
        public bool keyRight;

        /// <summary>
        /// Whether the joystick control.
        /// </summary>
        public bool isJoystickControl;
        /// <summary>
        /// The joystick direction.
        /// </summary>
        public Vector3 joystickDirection;
        /// <summary>
        /// The joystick intensity.
        /// </summary>
        public float joystickIntensity;

        /// <summary>
        /// The control mode. The default is button mode
        /// </summary>
        public static ControlMode CurrentControlMode = ControlMode.Button;

        /// <summary>
        /// Initializes a new instance of the <see cref="Assets.Game.Scripts.PlayerLocal.PlayerInput"/> class.
        /// </summary>
        public PlayerInput(){}

        /// <summary>
        /// Reset this instance.
        /// </summary>
        public void Reset()
        {
            // Clears every held key and the joystick so no input carries over.
            keyUp = keyDown = keyLeft = keyRight = false;
            isJoystickControl = false;
            // CurrentControlMode is static and shared by all players, so Reset leaves it
            // unchanged.
            joystickDirection = Vector3.zero;
            joystickIntensity = 0;
        }
    }
}
