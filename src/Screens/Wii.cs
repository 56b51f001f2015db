/*
 * Finds and connects Wiimotes, then turns their change events into the lean and hand-action flags
 * of a WiiState that callers read through State. Initialize builds the collection, registers each
 * controller's handlers, connects it and sets its LEDs. From then on the handlers rewrite fields
 * of the shared state. Uninitialize walks the same collection, so Initialize must run first.
 */
using Microsoft.Xna.Framework;
using System;
using System.Collections.Generic;
using WiimoteLib;

namespace RiverGame.Screens
{
    public class Wii
    {

        #region Enums and Structs



        #endregion



        #region Events

        #endregion


        #region Fields

        // Wii Variables
        float wiiX;
        float wiiY;
        int counter;

        /// <summary>
        /// Written by the event handlers; as a struct, State hands callers a snapshot rather than a
        /// live view.
        /// </summary>
        WiiState state;


        // Wii

        WiimoteCollection mWC;
        Wiimote LeftHand;
        Wiimote RightHand;
        Wiimote Board;

        /// <summary>
        /// Filled during Initialize, keyed by each Wiimote's ID; a repeated ID overwrites the
        /// earlier entry.
        /// </summary>
        Dictionary<Guid, Wiimote> mWiimoteMap = new Dictionary<Guid, Wiimote>();

        #region Delegates

        private delegate void UpdateExtensionChangedDelegate(WiimoteExtensionChangedEventArgs args);
        private delegate void UpdateWiimoteStateDelegate(WiimoteChangedEventArgs args);

        #endregion

        #endregion


        public Wii()
        {

        }

        /// <summary>
        /// The getter returns a copy, so changing a field on the result leaves the stored flags
        /// unchanged; the setter replaces all four flags at once.
        /// </summary>
        public WiiState State
        {
            get { return state; }
            set { state = value; }
        }

        /// <summary>
        /// Returns true once the loop finishes, even when no Wiimote was found, because discovery
        /// errors are swallowed; false only if creating the collection or connecting a controller
        /// throws.
        /// </summary>
        public bool Initialize()
        {
            bool returnValue = false;

            counter = 0;
            wiiY = 0f;
            wiiX = 0f;
            // Clears every flag before any handler is attached.
            state = new WiiState();


            int ledCounter = 1;

            // Connect the Wiimotes


            try
            {
                mWC = new WiimoteCollection();
                // A failed search falls through to the loop instead of failing Initialize.
                try
                {
                    mWC.FindAllWiimotes();
                }
                catch (WiimoteNotFoundException)
                {
                }
                catch (WiimoteException)
                {
                }
                catch (Exception)
                {

                }



                foreach (Wiimote wm in mWC)
                {
                    mWiimoteMap[wm.ID] = wm;
                    // Change events are routed straight to UpdateWiimoteChanged.
                    wm.WiimoteChanged += new EventHandler<WiimoteChangedEventArgs>(UpdateWiimoteChanged);
                    wm.WiimoteExtensionChanged += new EventHandler<WiimoteExtensionChangedEventArgs>(wm_WiimoteExtensionChanged);
                    wm.Connect();
                    // ledCounter starts at 1 and rises per controller, so the first receives 1,
                    // the second 2, and so on.
                    wm.SetLEDs(ledCounter++);
                    Console.WriteLine("Init current WM extension type" + wm.WiimoteState.ExtensionType);

                }

                returnValue = true;


            }
            catch (Exception)
            {
                Console.WriteLine("Wiimote init failed");
                returnValue = false;
            }



            return returnValue;
        }
        /// <summary>
        /// On insertion, reports switch to include extension data so nunchuk and board readings
        /// arrive; on removal they fall back to IR and accelerometer only. Errors are logged, not
        /// rethrown.
        /// </summary>
        private void wm_WiimoteExtensionChanged(object sender, WiimoteExtensionChangedEventArgs e)
        {
            try
            {
                if (e.Inserted)
                    ((Wiimote)sender).SetReportType(InputReport.IRExtensionAccel, true);
                else
                    ((Wiimote)sender).SetReportType(InputReport.IRAccel, true);
            }
            catch
            {
                Console.WriteLine("Wii exception");
            }
        }
        private void wm_WiimoteChanged(object sender, WiimoteChangedEventArgs e)
        {
            Wiimote wm = mWiimoteMap[((Wiimote)sender).ID];
            UpdateWiimoteChanged(sender, e);


        }
        private void UpdateWiimoteChanged(object sender, WiimoteChangedEventArgs args)
        {
            WiimoteState ws = args.WiimoteState;
            Console.WriteLine("Extension:" + ws.Extension);
            switch (ws.ExtensionType)
            {
                case ExtensionType.Nunchuk:
                    {
                        // Y acceleration beyond ±1.0, e.g. -1.3 or 1.2, counts as an action; both
                        // hand flags are always set together from this one reading.
                        if (ws.NunchukState.AccelState.Values.Y < -1.0 || ws.NunchukState.AccelState.Values.Y > 1.0)
                        {
                            Console.WriteLine("LeftHandAction");
                            state.LeftHandAction = true;
                            state.RightHandAction = true;
                        }
                        else
                        {
                            state.LeftHandAction = false;
                            state.RightHandAction = false;

                        }
                    }
                    break;
                case ExtensionType.Balance:
                    {
                        try
                        {
                            // These side sums are only logged; the lean decision below uses the
                            // centre of gravity.
                            float leftSide = ws.BalanceBoardState.SensorValuesKg.BottomLeft + ws.BalanceBoardState.SensorValuesKg.TopLeft;
                            float rightSide = ws.BalanceBoardState.SensorValuesKg.TopRight + ws.BalanceBoardState.SensorValuesKg.BottomRight;
                            Console.WriteLine("left bottom+top:" + leftSide);
                            Console.WriteLine("right bottom+top:" + rightSide);

                            // Needs over 20 kg and a centre-of-gravity X beyond ±5; e.g. 60 kg at
                            // X = -7 leans left, while 60 kg at X = 3 clears both flags.
                            if (ws.BalanceBoardState.WeightKg > 20f && ws.BalanceBoardState.CenterOfGravity.X < -5f)
                            {
                                state.LeaningLeft = true;
                                state.LeaningRight = false;
                            }
                            else if (ws.BalanceBoardState.WeightKg > 20f && ws.BalanceBoardState.CenterOfGravity.X > 5f)
                            {
                                state.LeaningRight = true;
                                state.LeaningLeft = false;
                            }
                            else
                            {
                                state.LeaningRight = false;
                                state.LeaningLeft = false;
                            }



                        }
                        catch
                        {
                            Console.WriteLine("Wii board failed");
                        }


                    }
                    break;
                // Any other extension type leaves the state as it was.
                default:
                    break;
            }
        }


        /// <summary>
        /// mWC is only created in Initialize, which must have run before this.
        /// </summary>
        public void Uninitialize()
        {
            foreach (Wiimote wm in mWC)
                wm.Disconnect();
        }

    }
}
