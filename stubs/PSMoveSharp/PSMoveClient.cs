// A small working replacement for the PSMoveSharp client of the Move.me server (not served by any
// registry): only what RiverGame's Move.cs and MoveState.cs call. It reads the server's packets over TCP, each
// a line of text giving, for the three controllers in turn, x y tracking_flags digitalbuttons:
//   0 0 1 16 0 0 1 0 0 0 1 0
// moveme-server.sh beside this file stands in for the Move.me server, which runs on a PS3.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading;

namespace PSMoveSharp
{
    public struct PSMoveSharpFloat4
    {
        public float x;
        public float y;
    }

    public struct PSMoveSharpPadData
    {
        public ushort digitalbuttons;
    }

    public struct PSMoveSharpGemState
    {
        public PSMoveSharpFloat4 pos;
        public int tracking_flags;
        public PSMoveSharpPadData pad;
    }

    public struct PSMoveSharpPointerState
    {
    }

    public struct PSMoveSharpSphereState
    {
    }

    public class PSMoveSharpCameraFrameState
    {
    }

    public class PSMoveSharpState
    {
        public uint packet_index;
        public PSMoveSharpGemState[] gemStates = new PSMoveSharpGemState[3];
    }

    public class PSMoveClientThreadedRead
    {
        TcpClient mClient;
        PSMoveSharpState mLatest = new PSMoveSharpState();
        object mLock = new object();

        /// <summary>
        /// Opens the connection; a refused one throws.
        /// </summary>
        public void Connect(string host, int port)
        {
            mClient = new TcpClient(host, port);
        }

        /// <summary>
        /// Reads the server's packets on its own thread, keeping the latest as the state.
        /// </summary>
        public void StartThread()
        {
            StreamReader reader = new StreamReader(mClient.GetStream());
            new Thread(() =>
            {
                try
                {
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        Read(line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries)
                            .Select(word => float.Parse(word, CultureInfo.InvariantCulture)).ToArray());
                    }
                }
                catch (IOException)
                {
                }
                catch (ObjectDisposedException)
                {
                }
            }) { IsBackground = true }.Start();
        }

        void Read(float[] values)
        {
            lock (mLock)
            {
                for (int i = 0; i < 3; i++)
                {
                    mLatest.gemStates[i].pos.x = values[4 * i];
                    mLatest.gemStates[i].pos.y = values[4 * i + 1];
                    mLatest.gemStates[i].tracking_flags = (int)values[4 * i + 2];
                    mLatest.gemStates[i].pad.digitalbuttons = (ushort)values[4 * i + 3];
                }
                mLatest.packet_index++;
            }
        }

        /// <summary>
        /// A copy of the latest state; packet_index is 0 before any packet.
        /// </summary>
        public PSMoveSharpState GetLatestState()
        {
            lock (mLock)
            {
                return new PSMoveSharpState { packet_index = mLatest.packet_index, gemStates = (PSMoveSharpGemState[])mLatest.gemStates.Clone() };
            }
        }

        public PSMoveSharpCameraFrameState GetLatestCameraFrameState()
        {
            return new PSMoveSharpCameraFrameState();
        }

        public void StopThread()
        {
            Close();
        }

        public void Close()
        {
            if (mClient != null)
            {
                mClient.Close();
            }
        }
    }
}

namespace PSMoveHost
{
    /// <summary>
    /// The host side of Move.me is the stand-in script moveme-server.sh; this namespace holds nothing else.
    /// </summary>
    class Placeholder
    {
    }
}
