/*
 * Runs the river game play: the camera and player scroll upward each frame, the player is tested
 * against shapes built from the collision scene, and pickups or obstacles change the score.
 * Keyboard input and up to three optional devices (kinect, wii, move) write into one PlayerState,
 * in that order, so a later started device overwrites the earlier values; that state then sets the
 * player's tilt, height and sideways speed. Devices are started on a 90-frame retry cycle while
 * their GlobalData option is on, stopped when it is turned off, and shut down on destroy. Escape
 * opens or closes a MainMenu popup and pauses the screen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FlatRedBall;
using FlatRedBall.Instructions;
using FlatRedBall.Graphics.Animation;
using FlatRedBall.Graphics;
using FlatRedBall.Math;
using FlatRedBall.Math.Geometry;
using FlatRedBall.Screens;
using RiverGame.Entities;
using RiverGame.Screens;
using FlatRedBall.Input;
using FlatRedBall.Localization;
using FlatRedBall.Audio;
using FlatRedBall.Content.Polygon;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework;
using System.Threading;

namespace RiverGame.Screens
{
    public partial class GameScreen
    {
        /// <summary>
        /// Alias of GameScreenBackgroundCollision, set in BuildAndPlacePolygons.
        /// </summary>
        Scene CollidableBackgroundSprites;
        /// <summary>
        /// One rectangle per collision sprite; collected items are removed from it during play.
        /// </summary>
        PositionedObjectList<Polygon> CollisionPolygons;
        /// <summary>
        /// Obstacles already charged a point, so each rock, tree or dirt costs only once.
        /// </summary>
        PositionedObjectList<Polygon> OldCollisions;
        Kinect kinect;
        Wii wii;
        Move move;
        /// <summary>
        /// Counts frames; reset to 0 whenever it reaches 90 to retry device start-up.
        /// </summary>
        int FrameCounter;
        /// <summary>
        /// Shared input state: keyboard and devices write it, ActuateCurrentState and the drawing
        /// code read it.
        /// </summary>
        PlayerState PlayerState;
        bool updateMoveThreadQuit;
        public Thread updateMoveThread;
        public static uint update_delay;
        Screen LoadedPopup;
        /// <summary>
        /// Player Y after the frame's scroll step; the player is put back to it after collision
        /// checks.
        /// </summary>
        float Y_BeforeCollision;

        /// <summary>
        /// Running score; can go below zero, since obstacles subtract points.
        /// </summary>
        int mScoreForTeam0 = 0;
        /// <summary>
        /// True only while the matching device has started; controls whether its input is read and
        /// whether it is shut down.
        /// </summary>
        bool InitKinect = false;
        bool InitWii = false;
        bool InitMove = false;

        private void CustomInitialize()
        {
            // Restarts the 90-frame device retry cycle.
            FrameCounter = 0;
            update_delay = 16;
            updateMoveThreadQuit = false;
            Console.WriteLine("Initial X:" + SpriteManager.Camera.X);
            Console.WriteLine("Initial Y:" + SpriteManager.Camera.Y);
            Console.WriteLine("Initial Z:" + SpriteManager.Camera.Z);
            // Seeds the stored Y before the first frame's scroll step updates it.
            Y_BeforeCollision = PlayerInstance.Y;
            OldCollisions = new PositionedObjectList<Polygon>();
            // Camera Z is set to 25 and the player to Z 2, matching the tallest layer given to
            // sprites in BuildAndPlacePolygons.
            SpriteManager.Camera.Z = 25f;
            PlayerInstance.Z = 2f;
            PlayerState.Crouching = false;
            PlayerState.HandLeftDown = false;
            PlayerState.HandLeftUp = false;
            PlayerState.HandRightDown = false;
            PlayerState.HandRightUp = false;
            PlayerState.LeaningLeft = false;
            PlayerState.LeaningRight = false;
            // Must run after the collision scene is added, because it reads that scene's sprites
            // and sets their Z.
            BuildAndPlacePolygons();
            kinect = new Kinect();
            wii = new Wii();
            move = new Move();
            // No device starts here; the first attempt happens when FrameCounter reaches 90 in
            // CustomActivity.
            InitKinect = false;
            InitWii = false;
            InitMove = false;
        }

        /// <summary>
        /// Each sprite gets a rectangle of its ScaleX by ScaleY, attached so it follows the sprite,
        /// and a Z by name: water 0, chest, tree and heart 2, everything else 1.
        /// </summary>
        public void BuildAndPlacePolygons()
        {
            CollidableBackgroundSprites = GameScreenBackgroundCollision;
            CollisionPolygons = new PositionedObjectList<Polygon>();
            foreach (Sprite sprite in CollidableBackgroundSprites.Sprites)
            {
                Polygon polygon = Polygon.CreateRectangle(sprite.ScaleX, sprite.ScaleY);
                polygon.AttachTo(sprite, false);
                if (!sprite.Name.StartsWith("water"))
                {
                    sprite.Z = 1f;
                    if (sprite.Name.StartsWith("chest") || sprite.Name.StartsWith("tree") || sprite.Name.StartsWith("heart"))
                    {
                        sprite.Z = 2f;
                    }
                }
                else
                {
                    sprite.Z = 0f;
                }
                // Copying the name lets CustomActivity pick the rule for a polygon by prefix.
                polygon.Name = sprite.Name;
                CollisionPolygons.Add(polygon);
            }
        }

        private void CustomActivity(bool firstTimeCalled)
        {
            // Counts even while paused, so device retries keep going during the popup.
            FrameCounter++;
            if (!IsPaused && !PlayerState.StopMoving)
            {
                // Camera and player move up together by 0.01 per frame, so the player holds its
                // place on screen.
                SpriteManager.Camera.Y += 0.01f;
                PlayerInstance.Y += 0.01f;
                Y_BeforeCollision = PlayerInstance.Y;
            }

            // Iterates a copy, so removing a collected polygon inside the loop does not disturb
            // the enumeration.
            foreach (Polygon polygon in CollisionPolygons.ToArray())
            {
                bool isColliding = false;
                bool isLeftOfObject = false;
                bool isRightOfObject = false;
                // Water polygons are never collided with.
                if (!polygon.Parent.Name.StartsWith("water"))
                {
                    isColliding = PlayerInstance.Body.CollideAgainstMove(polygon, 0f, 1f);
                }
                if (isColliding)
                {
                    // Side test uses the polygon's bounding radius; for a polygon at X 10 with
                    // radius 2, a player at 12.5 is right of it, at 7.5 left, and at 11 neither,
                    // so no pickup happens.
                    if (PlayerInstance.Body.X > polygon.X + polygon.BoundingRadius)
                    {
                        isRightOfObject = true;
                    }
                    else if (PlayerInstance.Body.X < polygon.X - polygon.BoundingRadius)
                    {
                        isLeftOfObject = true;
                    }
                    else
                    {
                        isRightOfObject = false;
                        isLeftOfObject = false;
                    }

                    // Obstacle penalties: one point off the first time each rock, tree or dirt
                    // polygon is hit.
                    if (polygon.Name.StartsWith("rock") && !OldCollisions.Contains(polygon))
                    {
                        OldCollisions.Add(polygon);
                        AssignPoint(-1);
                    }
                    if (polygon.Name.StartsWith("tree") && !OldCollisions.Contains(polygon))
                    {
                        AssignPoint(-1);
                        OldCollisions.Add(polygon);
                    }
                    if (polygon.Name.StartsWith("dirt") && !OldCollisions.Contains(polygon))
                    {
                        AssignPoint(-1);
                        OldCollisions.Add(polygon);
                    }

                    // Stars need the raised hand on the side facing the star, worth 2 points; the
                    // sprite and its polygon are then removed so it cannot be collected again.
                    if (polygon.Name.StartsWith("star"))
                    {
                        if (isLeftOfObject)
                        {
                            if (PlayerState.HandRightUp)
                            {
                                AssignPoint(2);
                                SpriteManager.RemoveSprite((Sprite)polygon.Parent);
                                CollisionPolygons.Remove(polygon);
                            }
                        }
                        else if (isRightOfObject)
                        {
                            if (PlayerState.HandLeftUp)
                            {
                                AssignPoint(2);
                                SpriteManager.RemoveSprite((Sprite)polygon.Parent);
                                CollisionPolygons.Remove(polygon);
                            }
                        }
                    }
                    // Chests need a crouch plus the lowered hand facing the chest, worth 2 points.
                    if (polygon.Name.StartsWith("chest"))
                    {
                        if (isLeftOfObject)
                        {
                            if (PlayerState.Crouching && PlayerState.HandRightDown)
                            {
                                AssignPoint(2);
                                SpriteManager.RemoveSprite((Sprite)polygon.Parent);
                                CollisionPolygons.Remove(polygon);
                            }
                        }
                        else if (isRightOfObject)
                        {
                            if (PlayerState.Crouching && PlayerState.HandLeftDown)
                            {
                                AssignPoint(2);
                                SpriteManager.RemoveSprite((Sprite)polygon.Parent);
                                CollisionPolygons.Remove(polygon);
                            }
                        }
                    }
                    // Hearts work like stars but are worth 5 points.
                    if (polygon.Name.StartsWith("heart"))
                    {
                        if (isLeftOfObject)
                        {
                            if (PlayerState.HandRightUp)
                            {
                                AssignPoint(5);
                                SpriteManager.RemoveSprite((Sprite)polygon.Parent);
                                CollisionPolygons.Remove(polygon);
                            }
                        }
                        else if (isRightOfObject)
                        {
                            if (PlayerState.HandLeftUp)
                            {
                                AssignPoint(5);
                                SpriteManager.RemoveSprite((Sprite)polygon.Parent);
                                CollisionPolygons.Remove(polygon);
                            }
                        }
                    }
                }
            }
            // Discards any vertical change made to the player during the collision loop, so only
            // the scroll step moves the player up or down.
            PlayerInstance.Y = Y_BeforeCollision;

            // First press pauses the screen and opens a MainMenu popup; the next press unpauses
            // and destroys it.
            if (InputManager.Keyboard.KeyPushed(Keys.Escape))
            {
                if (LoadedPopup == null)
                {
                    PauseThisScreen();
                    LoadedPopup = LoadPopup(typeof(MainMenu).FullName, false);
                }
                else if (LoadedPopup != null)
                {
                    UnpauseThisScreen();
                    LoadedPopup.Destroy();
                    LoadedPopup = null;
                }
            }

            // Order sets priority: a started device later in this list overwrites what the earlier
            // ones wrote this frame.
            KeyBoardMove();
            KinectMove();
            WiiMove();
            MoveMove();

            if (PlayerState.LeaningRight)
            {
                PlayerInstance.RotationZ = 12f;
            }
            else if (PlayerState.LeaningLeft)
            {
                PlayerInstance.RotationZ = 0.5f;
            }
            else
            {
                PlayerInstance.RotationZ = 0f;
            }

            // Player height shows the pose: half when crouching, 1.5 with a hand up, else 1.
            if (PlayerState.Crouching)
            {
                PlayerInstance.Sprite.ScaleY = 0.5f;
            }
            else if (PlayerState.HandLeftUp || PlayerState.HandRightUp)
            {
                PlayerInstance.Sprite.ScaleY = 1.5f;
            }
            else
            {
                PlayerInstance.Sprite.ScaleY = 1f;
            }

            // Every 90 frames, each device whose option is on and that has not started is tried
            // again; a failed start stays false and is retried next cycle.
            if (FrameCounter == 90)
            {
                FrameCounter = 0;
                if (!InitKinect && GlobalData.UseKinect)
                {
                    InitKinect = kinect.Initialize();
                }
                if (!InitWii && GlobalData.UseWii)
                {
                    InitWii = wii.Initialize();
                }
                if (!InitMove && GlobalData.UseMove)
                {
                    move.Initialize();
                    // Unlike the other two, move reports success through its init field rather
                    // than a return value.
                    InitMove = move.init;
                }
            }

            // A device is shut down when its option is turned off, and its Init flag is cleared so
            // that turning the option on again starts it anew.
            if (!GlobalData.UseKinect && InitKinect)
            {
                kinect.Uninitialize();
                InitKinect = false;
            }
            if (InitWii && !GlobalData.UseWii)
            {
                wii.Uninitialize();
                InitWii = false;
            }
            if (InitMove && !GlobalData.UseMove)
            {
                move.Uninitialize();
                InitMove = false;
            }
            // Runs last, so the sideways speed uses the state after every input source has written
            // it.
            ActuateCurrentState();
        }

        /// <summary>
        /// Left lean wins when both flags are set; speed is 5 units to the side or 0.
        /// </summary>
        private void ActuateCurrentState()
        {
            if (PlayerState.LeaningLeft)
            {
                PlayerInstance.XVelocity = -5f;
            }
            else if (PlayerState.LeaningRight)
            {
                PlayerInstance.XVelocity = 5f;
            }
            else
            {
                PlayerInstance.XVelocity = 0f;
            }
        }

        /// <summary>
        /// Up raises both hands, Down lowers both, and neither clears every hand and crouch flag,
        /// so keyboard poses last only while the key is held.
        /// </summary>
        private void KeyBoardMove()
        {
            if (InputManager.Keyboard.KeyDown(Keys.Up))
            {
                PlayerState.TakeUpperLeft();
                PlayerState.TakeUpperRight();
            }
            else if (InputManager.Keyboard.KeyDown(Keys.Down))
            {
                PlayerState.TakeLowerLeft();
                PlayerState.TakeLowerRight();
            }
            else
            {
                PlayerState.Crouching = false;
                PlayerState.HandLeftUp = false;
                PlayerState.HandRightUp = false;
                PlayerState.HandLeftDown = false;
                PlayerState.HandRightDown = false;
            }

            if (InputManager.Keyboard.KeyDown(Keys.Right))
            {
                PlayerState.LeanRight();
            }
            else if (InputManager.Keyboard.KeyDown(Keys.Left))
            {
                PlayerState.LeanLeft();
            }
            else
            {
                PlayerState.Stop();
            }

            // P toggles StopMoving once per push, which halts or resumes the upward scroll.
            if (PlayerState.StopMoving && InputManager.Keyboard.KeyPushed(Keys.P))
            {
                PlayerState.StopMoving = false;
            }
            else if (!PlayerState.StopMoving && InputManager.Keyboard.KeyPushed(Keys.P))
            {
                PlayerState.StopMoving = true;
            }
        }

        /// <summary>
        /// Copies every pose and lean flag from the kinect state, replacing the keyboard's values
        /// for this frame.
        /// </summary>
        public void KinectMove()
        {
            if (InitKinect)
            {
                PlayerState.LeaningLeft = kinect.State.LeaningLeft;
                PlayerState.LeaningRight = kinect.State.LeaningRight;
                PlayerState.HandLeftUp = kinect.State.LeftHandUp;
                PlayerState.HandLeftDown = kinect.State.LeftHandDown;
                PlayerState.HandRightUp = kinect.State.RightHandUp;
                PlayerState.HandRightDown = kinect.State.RightHandDown;
                PlayerState.Crouching = kinect.State.BentDown;
            }
        }

        public void WiiMove()
        {
            if (InitWii)
            {
                PlayerState.LeaningLeft = wii.State.LeaningLeft;
                PlayerState.LeaningRight = wii.State.LeaningRight;

                // Each remote action sets crouch and both up and down for its hand. A right-hand
                // check that is false leaves the crouch that the left hand set.
                if (wii.State.LeftHandAction)
                {
                    PlayerState.Crouching = true;
                    PlayerState.HandLeftDown = true;
                    PlayerState.HandLeftUp = true;
                }
                else
                {
                    PlayerState.Crouching = false;
                    PlayerState.HandLeftDown = false;
                    PlayerState.HandLeftUp = false;
                }

                if (wii.State.RightHandAction)
                {
                    PlayerState.Crouching = true;
                    PlayerState.HandRightUp = true;
                    PlayerState.HandRightDown = true;
                }
                else
                {
                    PlayerState.Crouching = wii.State.LeftHandAction;
                    PlayerState.HandRightUp = false;
                    PlayerState.HandRightDown = false;
                }
            }
        }

        /// <summary>
        /// The move state is refreshed before reading; it can set StopMoving but never clears it,
        /// leaving that to the P key.
        /// </summary>
        public void MoveMove()
        {
            if (InitMove)
            {
                move.updateState();
                MoveState moveState = move.MoveState;
                if (moveState.StopMoving)
                {
                    PlayerState.StopMoving = true;
                }
                PlayerState.LeaningLeft = moveState.LeaningLeft;
                PlayerState.LeaningRight = moveState.LeaningRight;
                PlayerState.HandLeftUp = moveState.LeftHandUp;
                PlayerState.HandLeftDown = moveState.LeftHandDown;
                PlayerState.HandRightUp = moveState.RightHandUp;
                PlayerState.HandRightDown = moveState.RightHandDown;
                PlayerState.Crouching = moveState.BentDown;
            }
        }

        /// <summary>
        /// Also copies the total to the score entity so the display matches.
        /// </summary>
        private void AssignPoint(int amount)
        {
            mScoreForTeam0 += amount;
            ScoreInstance.Score1 = mScoreForTeam0;
        }

        /// <summary>
        /// Every device that is still started is shut down here.
        /// </summary>
        private void CustomDestroy()
        {
            if (InitKinect)
            {
                kinect.Uninitialize();
            }
            if (InitWii)
            {
                wii.Uninitialize();
            }
            if (InitMove)
            {
                move.Uninitialize();
            }
        }

        private static void CustomLoadStaticContent(string contentManagerName)
        {
        }

        /// <summary>
        /// Ok leaves this screen for MainMenu.
        /// </summary>
        void OnOkCancelInstanceOkClick(FlatRedBall.Gui.IWindow callingWindow)
        {
            MoveToScreen(typeof(MainMenu).FullName);
        }

        /// <summary>
        /// Cancel only hides the dialog by switching back to GameScreenVisible.
        /// </summary>
        void OnOkCancelInstanceCancelClick(FlatRedBall.Gui.IWindow callingWindow)
        {
            CurrentState = VariableState.GameScreenVisible;
        }

    }
}
