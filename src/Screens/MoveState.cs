using Microsoft.Xna.Framework;
using FlatRedBall.Graphics;

using PSMoveHost;
using PSMoveSharp;

using WiimoteLib;

namespace RiverGame.Screens
{
    /// <summary>
    /// Per-player pose flags for the second motion system, along with the three tracked
    /// controllers.
    /// </summary>
    public struct MoveState
    {
        public bool LeaningLeft;
        public bool LeaningRight;
        public bool LeftHandUp;
        public bool LeftHandDown;
        public bool RightHandUp;
        public bool RightHandDown;
        public bool BentDown;

        public bool Initialized;
        public MoveController ControllerLeftHand;
        public MoveController ControllerRightHand;
        public MoveController ControllerCenter;

        public bool StopMoving;
    }

    /// <summary>
    /// Initial holds the calibration start point and Current the latest reading, so movement is the
    /// difference between them.
    /// </summary>
    public struct MoveControllerPosition
    {
        public float Initial_X;
        public float Initial_Y;
        public float Current_X;
        public float Current_Y;
    }

    /// <summary>
    /// Snapshot of one tracked controller; being a struct, it is copied whenever it is assigned.
    /// </summary>
    public struct MoveController
    {
        /// <summary>
        /// Current state of the colored gem.
        /// </summary>
        public PSMoveSharpGemState GemState;

        /// <summary>
        /// Current state of the lightsphere and pointer on the wireless controller.
        /// </summary>
        public PSMoveSharpPointerState PointerState;

        /// <summary>
        /// Current state of the lightsphere on the wireless controller.
        /// </summary>
        public PSMoveSharpSphereState SphereState;

        /// <summary>
        /// Current state of digital button and trigger pads.
        /// </summary>
        public PSMoveSharpPadData PadData;

        public MoveControllerPosition Position;
    }
}
