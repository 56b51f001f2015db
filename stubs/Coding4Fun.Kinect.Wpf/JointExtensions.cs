// A small working replacement for Coding4Fun.Kinect.Wpf (not served by any registry): ScaleTo only,
// written from its caller, RiverGame's Kinect.cs.
using System;
using Microsoft.Research.Kinect.Nui;

namespace Coding4Fun.Kinect.Wpf
{
    public static class JointExtensions
    {
        /// <summary>
        /// Maps skeleton X from -maxSkeletonX..maxSkeletonX onto 0..width and Y from maxSkeletonY..-maxSkeletonY
        /// onto 0..height (Y grows downward), clamped to the area.
        /// </summary>
        public static Joint ScaleTo(this Joint joint, int width, int height, float maxSkeletonX, float maxSkeletonY)
        {
            float x = (joint.Position.X + maxSkeletonX) / (2 * maxSkeletonX) * width;
            float y = (maxSkeletonY - joint.Position.Y) / (2 * maxSkeletonY) * height;
            joint.Position.X = Math.Clamp(x, 0, width);
            joint.Position.Y = Math.Clamp(y, 0, height);
            return joint;
        }
    }
}
