// A plain stand-in for the Kinect for Windows SDK beta and its sensor (not served by any registry; the
// sensor is a device these machines lack): only what RiverGame's Kinect.cs calls.
// The sensor stands in from a file of skeleton frames named by the environment variable KINECT_FRAMES:
// one frame a line, each joint as Name:x,y in skeleton space (metres), for example
//   HipCenter:0,0 Spine:0,0.2 ShoulderCenter:0.1,0.4 HandLeft:-0.3,0.45 HandRight:0.3,0.1
// Joints left out of a line stand at 0,0. With no file named, Initialize throws as with no sensor.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;

namespace Microsoft.Research.Kinect.Nui
{
    [Flags]
    public enum RuntimeOptions
    {
        UseSkeletalTracking = 8
    }

    public enum JointID
    {
        HipCenter,
        Spine,
        ShoulderCenter,
        HandLeft,
        HandRight
    }

    public enum SkeletonTrackingState
    {
        NotTracked,
        PositionOnly,
        Tracked
    }

    public struct Vector
    {
        public float X;
        public float Y;
    }

    public struct Joint
    {
        public JointID ID;
        public Vector Position;
    }

    public class SkeletonData
    {
        public SkeletonTrackingState TrackingState;
        public Dictionary<JointID, Joint> Joints = new Dictionary<JointID, Joint>();
    }

    public class SkeletonFrame
    {
        public SkeletonData[] Skeletons;
    }

    public class SkeletonFrameReadyEventArgs : EventArgs
    {
        public SkeletonFrame SkeletonFrame;
    }

    public struct TransformSmoothParameters
    {
        public float Smoothing;
        public float Correction;
        public float Prediction;
        public float JitterRadius;
        public float MaxDeviationRadius;
    }

    /// <summary>
    /// Kept as set; the stand-in does no smoothing.
    /// </summary>
    public class SkeletonEngine
    {
        public bool TransformSmooth;
        public TransformSmoothParameters SmoothParameters;
    }

    public class Runtime
    {
        volatile bool mStopped;

        public SkeletonEngine SkeletonEngine { get; } = new SkeletonEngine();

        public event EventHandler<SkeletonFrameReadyEventArgs> SkeletonFrameReady;

        /// <summary>
        /// Raises SkeletonFrameReady for each line of the frames file in order, about 30 a second, on its
        /// own thread.
        /// </summary>
        public void Initialize(RuntimeOptions options)
        {
            string file = Environment.GetEnvironmentVariable("KINECT_FRAMES");
            if (string.IsNullOrEmpty(file))
            {
                throw new InvalidOperationException("No Kinect sensor is connected.");
            }
            string[] lines = File.ReadAllLines(file);
            mStopped = false;
            new Thread(() =>
            {
                foreach (string line in lines)
                {
                    Thread.Sleep(33);
                    if (mStopped)
                    {
                        return;
                    }
                    if (line.Trim().Length > 0 && SkeletonFrameReady != null)
                    {
                        SkeletonFrameReady(this, new SkeletonFrameReadyEventArgs { SkeletonFrame = ParseFrame(line) });
                    }
                }
            }) { IsBackground = true }.Start();
        }

        static SkeletonFrame ParseFrame(string line)
        {
            SkeletonData skeleton = new SkeletonData { TrackingState = SkeletonTrackingState.Tracked };
            foreach (JointID id in Enum.GetValues(typeof(JointID)))
            {
                skeleton.Joints[id] = new Joint { ID = id };
            }
            foreach (string joint in line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] nameAndPlace = joint.Split(':');
                string[] place = nameAndPlace[1].Split(',');
                JointID id = (JointID)Enum.Parse(typeof(JointID), nameAndPlace[0]);
                skeleton.Joints[id] = new Joint
                {
                    ID = id,
                    Position = new Vector
                    {
                        X = float.Parse(place[0], CultureInfo.InvariantCulture),
                        Y = float.Parse(place[1], CultureInfo.InvariantCulture)
                    }
                };
            }
            return new SkeletonFrame { Skeletons = new[] { skeleton } };
        }

        public void Uninitialize()
        {
            mStopped = true;
        }
    }
}
