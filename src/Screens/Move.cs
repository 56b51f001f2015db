/*
 * Keeps one connection to a motion-controller server through PSMoveSharp's threaded client, and
 * turns the newest controller packet into posture flags on a MoveState. Initialize connects using
 * GlobalData.MoveIP and GlobalData.MovePort; if that fails, it clears GlobalData.UseMove. After a
 * connection, each updateState call reads the client's latest state and writes into moveState. Gem
 * slot 0 is the left hand, slot 1 the right hand and slot 2 the center. Pressing the left
 * controller's button bit 16 stores each tracked controller's current position as its baseline.
 * Later frames compare positions against that baseline with fixed thresholds. The connection
 * fields and the packet counter are static, so every Move instance shares them.
 */
using System;
using System.Net;

using System.Net.Sockets;
using WiimoteLib;
using PSMoveSharp;
using Microsoft.Win32;

using FlatRedBall;
using FlatRedBall.Graphics;
using FlatRedBall.Instructions;
using FlatRedBall.Audio;
using FlatRedBall.Graphics.Animation;
using FlatRedBall.Graphics.Particle;
using FlatRedBall.Math.Geometry;
using FlatRedBall.Input;
using FlatRedBall.Screens;
using RiverGame.Entities;

namespace RiverGame.Screens
{
    public class Move
    {


        #region PreviousCode
        /// <summary>
        /// Shared by every instance. client_connect creates it, and updateState and
        /// client_disconnect use it, so updateState needs a successful connect first.
        /// </summary>
        public static PSMoveClientThreadedRead moveClient;
        /// <summary>
        /// Checked by client_connect and Initialize so that a live connection is not opened again.
        /// It is set only after both Connect and StartThread succeed.
        /// </summary>
        public static bool client_connected = false;
        public static bool client_paused = false;
        public static int selected_move = 0;
        public static int selected_nav = 0;
        public static uint update_delay;
        public static bool[] reset_enabled;
        public static bool image_paused;
        public static uint image_update_delay;
        public static bool sliced_image_paused;
        public static uint sliced_image_update_delay;

        // Other

        public bool init = false;

        /// <summary>
        /// Packet index of the last state updateState handled. It starts at 0, so a first state
        /// that also carries index 0 is skipped until the index changes.
        /// </summary>
        private static uint processed_packet_index = 0;
        private static ushort[] last_buttons = new ushort[] { 0, 0, 0, 0 };
        private static ClientCalibrationStep[] calibration_step = new ClientCalibrationStep[] {ClientCalibrationStep.Left,
                                        ClientCalibrationStep.Left, ClientCalibrationStep.Left, ClientCalibrationStep.Left};
        public enum ClientCalibrationStep
        {
            Left = 0,
            Right = 1,
            Bottom = 2,
            Top = 3,
            Done = 4
        }
        #endregion





        private MoveControllerPosition LeftHand;

        private MoveControllerPosition RightHand;

        private MoveControllerPosition Center;

        private PSMoveSharpGemState GemLeft;
        private PSMoveSharpGemState GemRight;
        private PSMoveSharpGemState GemCenter;

       

        private string adress;

        public string Adress
        {
            get { return adress; }
            set { adress = value; }
        }


       private int port;


        /// <summary>
        /// Receives every result updateState produces. The constructor leaves it at its default, so
        /// callers assign it through MoveState before updating.
        /// </summary>
        private MoveState moveState;
        public MoveState MoveState
        {
            get { return moveState; }
            set { moveState = value; }
        }

       public int Port
        {
            get { return port; }
            set { port = value; }
        }




       /// <summary>
       /// These fields are static, so constructing another Move resets them for all instances. That
       /// includes client_connected, which makes that instance's Initialize connect again.
       /// </summary>
       public Move()
        {
             init = false;
             client_connected = false;
             client_paused = false;
             selected_move = 0;
             selected_nav = 0;
             update_delay = 16;
             reset_enabled = new bool[] { true, true, true, true };
             image_paused = true;
             image_update_delay = 32;
             sliced_image_paused = true;
             sliced_image_update_delay = 32;
            for (int i = 0; i < 4;i++)
             {
                 reset_enabled[i] = true;
             }

            LeftHand = new MoveControllerPosition();
            RightHand = new MoveControllerPosition();
            Center = new MoveControllerPosition();
        }

 
       /// <summary>
       /// Handles at most one packet per distinct packet_index. It copies positions into moveState,
       /// then either calibrates baselines or derives the Up/Down, BentDown and Leaning flags by
       /// comparing current positions against those baselines.
       /// </summary>
       public void updateState()
        {
            PSMoveSharpState state = moveClient.GetLatestState();
            PSMoveSharpCameraFrameState camera_state = moveClient.GetLatestCameraFrameState();

            // check if something has changed so my code only runs once each update
            // rather than potentially hundreds at a time, or randomly once per many updates
            if (processed_packet_index != state.packet_index)
            {
                // The index is stored before the packet is processed, so later calls that see the
                // same packet do nothing.
                processed_packet_index = state.packet_index;

                // Save the controller states

                moveState.ControllerLeftHand.GemState = state.gemStates[0];
                // The left hand is copied without looking at its tracking flags, unlike the other
                // two slots.
                moveState.ControllerLeftHand.Position.Current_X = state.gemStates[0].pos.x;
                moveState.ControllerLeftHand.Position.Current_Y = state.gemStates[0].pos.y;

      

                // An untracked right controller keeps its previous GemState and position, so its
                // flags below are computed from stale data or skipped.
                if (state.gemStates[1].tracking_flags != 0)
                {
                    moveState.ControllerRightHand.GemState = state.gemStates[1];
                    moveState.ControllerRightHand.Position.Current_X = state.gemStates[1].pos.x;
                    moveState.ControllerRightHand.Position.Current_Y = state.gemStates[1].pos.y;
                    // The center check sits inside the right-hand check, so a tracked center is
                    // ignored whenever the right controller is untracked.
                    if (state.gemStates[2].tracking_flags != 0)
                    {
                        moveState.ControllerCenter.GemState = state.gemStates[2];
                        moveState.ControllerCenter.Position.Current_X = state.gemStates[2].pos.x;
                        moveState.ControllerCenter.Position.Current_Y = state.gemStates[2].pos.y;

                        
                    }
                }


                // Check to see if the triangle has been pushed
                if ((moveState.ControllerLeftHand.GemState.pad.digitalbuttons & 16) != 0)
                {
                    // Button bit 16 takes the current positions as the new baselines. On this
                    // frame the posture flags keep their previous values, because the else branch
                    // does not run.
                    moveState.ControllerLeftHand.Position.Initial_X = state.gemStates[0].pos.x;
                    moveState.ControllerLeftHand.Position.Initial_Y = state.gemStates[0].pos.y;



                    Console.WriteLine("Triangle pushed, calibrated LeftHandto Initial position with x,y:" + state.gemStates[0].pos.x + "," + state.gemStates[0].pos.y);

                    if (state.gemStates[1].tracking_flags != 0)
                    {
                        Console.WriteLine("calibrated RightHand");
                        moveState.ControllerRightHand.Position.Initial_X = state.gemStates[1].pos.x;
                        moveState.ControllerRightHand.Position.Initial_Y = state.gemStates[1].pos.y;
                    }
                    // Unlike the update above, this calibration checks the center on its own, so
                    // the center can get a baseline while the right controller is untracked.
                    if (state.gemStates[2].tracking_flags != 0)
                    {
                        Console.WriteLine("calibrated Center");
                        moveState.ControllerCenter.Position.Initial_X = state.gemStates[2].pos.x;
                        moveState.ControllerCenter.Position.Initial_Y = state.gemStates[2].pos.y;
                    }

                        Console.WriteLine("Triangle pushed, calibrated to Initial position with x,y:" + state.gemStates[0].pos.x + "," + state.gemStates[0].pos.y);
                }
                else    // check for movement from the Initial position of the Left Arm
                {

                    // The dead zone is ±200 around the baseline. With Initial_Y 100, a Current_Y
                    // of 350 sets Up, -150 sets Down, and 300 clears both because the comparison
                    // is strict.
                    if (moveState.ControllerLeftHand.Position.Current_Y > moveState.ControllerLeftHand.Position.Initial_Y + 200)
                    {
                        moveState.LeftHandUp = true;
                        moveState.LeftHandDown = false;
                    }
                    else if (moveState.ControllerLeftHand.Position.Current_Y < moveState.ControllerLeftHand.Position.Initial_Y - 200)
                    {
                        moveState.LeftHandDown = true;
                        moveState.LeftHandUp = false;
                    }
                    else
                    {
                        moveState.LeftHandDown = false;
                        moveState.LeftHandUp = false;
                    }


                    // The right hand uses the same ±200 rule, but only while slot 1 reports
                    // tracking.
                    if (state.gemStates[1].tracking_flags != 0)
                    {
                        if (moveState.ControllerRightHand.Position.Current_Y > moveState.ControllerRightHand.Position.Initial_Y + 200)
                        {
                            moveState.RightHandUp = true;
                            moveState.RightHandDown = false;
                        }
                        else if (moveState.ControllerRightHand.Position.Current_Y < moveState.ControllerRightHand.Position.Initial_Y - 200)
                        {
                            moveState.RightHandDown = true;
                            moveState.RightHandUp = false;
                        }
                        else
                        {
                            moveState.RightHandDown = false;
                            moveState.RightHandUp = false;
                        }


                        if (state.gemStates[2].tracking_flags != 0)
                        {
                            Console.WriteLine("CenterCurrentY:" + moveState.ControllerCenter.Position.Current_Y);
                            Console.WriteLine("CenterinitialY:" + moveState.ControllerCenter.Position.Initial_Y);
                            Console.WriteLine("CenterCurrentX:" + moveState.ControllerCenter.Position.Current_X);
                            Console.WriteLine("CenterinitialX:" + moveState.ControllerCenter.Position.Initial_X);
                            // BentDown is set when Y drops more than 100 below the baseline. With
                            // Initial_Y 0, a Current_Y of -101 sets it and -100 clears it.
                            if (moveState.ControllerCenter.Position.Current_Y < moveState.ControllerCenter.Position.Initial_Y - 100)
                            {

                                moveState.BentDown = true;
                            }
                            else
                            {

                                moveState.BentDown = false;
                            }



                            // With Initial_X 50, a Current_X of -60 sets LeaningLeft and 160 sets
                            // LeaningRight, each clearing the other. Both are cleared while X stays
                            // within 100 of the calibrated value.
                            if (moveState.ControllerCenter.Position.Current_X < moveState.ControllerCenter.Position.Initial_X - 100)
                            {
                                moveState.LeaningLeft = true;
                                moveState.LeaningRight = false;
                            }
                            else if (moveState.ControllerCenter.Position.Current_X > moveState.ControllerCenter.Position.Initial_X + 100)
                            {
                                moveState.LeaningRight = true;
                                moveState.LeaningLeft = false;
                            }
                            else
                            {
                                moveState.LeaningRight = false;
                                moveState.LeaningLeft = false;
                            }
                        }
                    }
                } 

                // Button bit 16 calibrates and bit 64 sets StopMoving. This check runs on
                // calibration frames too, and this method only ever sets the flag to true, never
                // back to false.
                if ((moveState.ControllerLeftHand.GemState.pad.digitalbuttons & 64) != 0)
                {
                    moveState.StopMoving = true;
                }
            }
        }


        


        // For Move 

        public static void client_connect(string server_address, int server_port)
        {
            moveClient = new PSMoveClientThreadedRead();
            if (!client_connected)
            {
                try
                {


                    // Only the first resolved address is used. An unresolvable name, an empty
                    // result or a refused connection all end in the catch, leaving
                    // client_connected false and passing the error on to the caller.
                    moveClient.Connect(Dns.GetHostAddresses(server_address)[0].ToString(), server_port);
                    // The reader thread starts only after Connect returns. client_connected is set
                    // last, so a failure at either step leaves it false.
                    moveClient.StartThread();

                    client_connected = true;
                }
                catch
                {
                    client_connected = false;
                    // The exception is rethrown so the caller decides how to handle it. Initialize
                    // catches it and disables Move use.
                    throw;
                }
            }
        }

        public static void client_disconnect()
        {
            try
            {
                // The paused flag is cleared before the shutdown calls. If StopThread or Close
                // throws, the method returns without clearing client_connected.
                client_paused = false;
                moveClient.StopThread();
                moveClient.Close();
            }
            catch
            {
                return;
            }

            client_connected = false;
        }

        /// <summary>
        /// Does nothing, and leaves init unchanged, if a connection already exists. On success it
        /// sets init. On any failure it writes a console message, sets GlobalData.UseMove to false
        /// and clears init, without rethrowing.
        /// </summary>
        public void Initialize()
        {
            if (!client_connected)
            {
                try
                {
                    client_connect(GlobalData.MoveIP, GlobalData.MovePort);
                    init = true;
                    Console.WriteLine("Move connected");
                }

                catch(Exception ex)
                {
                    Console.WriteLine("Move connect failed");
                    GlobalData.UseMove = false;
                    init = false;
                }

            }
        }


        /// <summary>
        /// Delegates to client_disconnect. Any exception from stopping or closing the client is
        /// caught there, and this method does not see it.
        /// </summary>
        public void Uninitialize()
        {
            // Disconnect the Move from the pc server
            client_disconnect();
        }
    }
}
