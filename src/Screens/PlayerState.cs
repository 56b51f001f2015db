/*
 * Holds one player's pose as flags changed only through its methods. Each method sets a flag and
 * clears its opposite, so the lean pair and each hand pair never both read true after a call. The
 * Take methods also set Crouching: the lower ones turn it on, the upper ones turn it off.
 */
using FlatRedBall;
using FlatRedBall.Input;
using FlatRedBall.Graphics;
using FlatRedBall.Graphics.Model;
using FlatRedBall.Math;
using FlatRedBall.Math.Geometry;
using FlatRedBall.IO;
using FlatRedBall.Screens;
using FlatRedBall.AI.Pathfinding;
using FlatRedBall.Math.Splines;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using RiverGame.Entities;

namespace RiverGame.Screens
{
    public struct PlayerState
    {
		internal bool LeaningLeft;
		internal bool LeaningRight;
		internal bool HandLeftUp;
		internal bool HandLeftDown;
		internal bool HandRightUp;
		internal bool HandRightDown;
        internal bool Crouching;
        /// <summary>
        /// None of this struct's methods set or clear this flag.
        /// </summary>
        internal bool StopMoving;

        public void TakeUpperLeft()
        {
                HandLeftUp = true;
                HandLeftDown = false;
                Crouching = false;

        }
        public void TakeUpperRight()
        {
            Crouching = false;
            HandRightUp = true;
            HandRightDown = false;

        }
        public void TakeLowerLeft()
        {
            Crouching = true;
            HandLeftDown = true;
            HandLeftUp = false;
        }
        public void TakeLowerRight()
        {
            Crouching = true;
            HandRightUp = false;
            HandRightDown = true;
        }
        /// <summary>
        /// Clears both lean flags, leaving the player centred; hand and crouch flags are left as
        /// they were.
        /// </summary>
        public void Stop()
        {
            LeaningRight = false;
            LeaningLeft = false;
        }
        public void LeanLeft()
        {
            LeaningRight = false;
            LeaningLeft = true;
        }
        public void LeanRight()
        {
            LeaningRight = true;
            LeaningLeft = false;
        }
	}
}
