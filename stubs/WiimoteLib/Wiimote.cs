// A small working replacement for WiimoteLib (not served by any registry): only what RiverGame's Wii.cs
// calls. The remotes, nunchuk and balance board are devices these machines lack: they stand in from a file
// of reports named by the environment variable WII_REPORTS, one report a line, the remote's name first:
//   left nunchuk 1.4                  (the nunchuk's accelerometer Y, in g)
//   board balance 30 30 10 10         (the board's TopLeft TopRight BottomLeft BottomRight, in kg)
// Each name is one remote, found in the order it first appears. With no file named, or no remote in it,
// FindAllWiimotes throws WiimoteNotFoundException as with no remote paired.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;

namespace WiimoteLib
{
    public enum ExtensionType
    {
        None,
        Nunchuk,
        Balance
    }

    public enum InputReport
    {
        IRAccel,
        IRExtensionAccel
    }

    public class WiimoteException : Exception
    {
        public WiimoteException(string message) : base(message)
        {
        }
    }

    public class WiimoteNotFoundException : WiimoteException
    {
        public WiimoteNotFoundException(string message) : base(message)
        {
        }
    }

    public struct Point3F
    {
        public float Y;
    }

    public struct PointF
    {
        public float X;
    }

    public struct AccelState
    {
        public Point3F Values;
    }

    public struct NunchukState
    {
        public AccelState AccelState;
    }

    public struct BalanceBoardSensorsF
    {
        public float TopLeft;
        public float TopRight;
        public float BottomLeft;
        public float BottomRight;
    }

    public struct BalanceBoardState
    {
        public BalanceBoardSensorsF SensorValuesKg;
        public float WeightKg;
        public PointF CenterOfGravity;
    }

    public class WiimoteState
    {
        public bool Extension;
        public ExtensionType ExtensionType;
        public NunchukState NunchukState;
        public BalanceBoardState BalanceBoardState;
    }

    public class WiimoteChangedEventArgs : EventArgs
    {
        public WiimoteState WiimoteState;
    }

    public class WiimoteExtensionChangedEventArgs : EventArgs
    {
        public bool Inserted;
    }

    public class WiimoteCollection : IEnumerable<Wiimote>
    {
        List<Wiimote> mWiimotes = new List<Wiimote>();

        public void FindAllWiimotes()
        {
            string file = Environment.GetEnvironmentVariable("WII_REPORTS");
            string[][] reports = string.IsNullOrEmpty(file) ? new string[0][] : File.ReadAllLines(file)
                .Select(line => line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries))
                .Where(words => words.Length > 1).ToArray();
            foreach (IGrouping<string, string[]> remote in reports.GroupBy(words => words[0]))
            {
                mWiimotes.Add(new Wiimote(remote.ToArray()));
            }
            if (mWiimotes.Count == 0)
            {
                throw new WiimoteNotFoundException("No Wiimotes found in HID device list.");
            }
        }

        public IEnumerator<Wiimote> GetEnumerator()
        {
            return mWiimotes.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class Wiimote
    {
        /// <summary>
        /// The board's width in centimetres, across which its centre of gravity is given.
        /// </summary>
        const float BoardWidth = 43.3f;

        string[][] mReports;
        volatile bool mConnected;

        public Guid ID { get; } = Guid.NewGuid();
        public WiimoteState WiimoteState { get; } = new WiimoteState();

        public event EventHandler<WiimoteChangedEventArgs> WiimoteChanged;
        public event EventHandler<WiimoteExtensionChangedEventArgs> WiimoteExtensionChanged;

        internal Wiimote(string[][] reports)
        {
            mReports = reports;
            WiimoteState.ExtensionType = (ExtensionType)Enum.Parse(typeof(ExtensionType), reports[0][1], true);
            WiimoteState.Extension = WiimoteState.ExtensionType != ExtensionType.None;
        }

        /// <summary>
        /// Raises WiimoteExtensionChanged once for a remote with an extension, then WiimoteChanged for each of
        /// its reports in order, about 100 a second, on its own thread.
        /// </summary>
        public void Connect()
        {
            mConnected = true;
            new Thread(() =>
            {
                if (WiimoteState.Extension && WiimoteExtensionChanged != null)
                {
                    WiimoteExtensionChanged(this, new WiimoteExtensionChangedEventArgs { Inserted = true });
                }
                foreach (string[] report in mReports)
                {
                    if (!mConnected)
                    {
                        return;
                    }
                    Read(report.Skip(2).Select(word => float.Parse(word, CultureInfo.InvariantCulture)).ToArray());
                    if (WiimoteChanged != null)
                    {
                        WiimoteChanged(this, new WiimoteChangedEventArgs { WiimoteState = WiimoteState });
                    }
                    Thread.Sleep(10);
                }
            }) { IsBackground = true }.Start();
        }

        void Read(float[] values)
        {
            if (WiimoteState.ExtensionType == ExtensionType.Nunchuk)
            {
                WiimoteState.NunchukState.AccelState.Values.Y = values[0];
                return;
            }
            BalanceBoardState board = WiimoteState.BalanceBoardState;
            board.SensorValuesKg = new BalanceBoardSensorsF { TopLeft = values[0], TopRight = values[1], BottomLeft = values[2], BottomRight = values[3] };
            board.WeightKg = values.Sum();
            float right = values[1] + values[3];
            float left = values[0] + values[2];
            board.CenterOfGravity.X = board.WeightKg == 0 ? 0 : (right - left) / board.WeightKg * BoardWidth / 2;
            WiimoteState.BalanceBoardState = board;
        }

        /// <summary>
        /// The stand-in's remotes have no LEDs.
        /// </summary>
        public void SetLEDs(int leds)
        {
        }

        /// <summary>
        /// The stand-in's remotes report what their file gives, whatever the report type.
        /// </summary>
        public void SetReportType(InputReport type, bool continuous)
        {
        }

        public void Disconnect()
        {
            mConnected = false;
        }
    }
}
