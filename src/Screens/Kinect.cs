/*
 * Turns skeleton frames from the Kinect runtime into a set of pose flags. Initialize must be
 * called first: it starts skeletal tracking with smoothing and subscribes the frame handler, after
 * which each skeleton frame updates the joint fields and the KinectState returned by State. Every
 * pose flag is derived by comparing joint positions, scaled to a 1024 by 720 space, against fixed
 * pixel thresholds. Uninitialize shuts the runtime down.
 */
using System;
using System.Linq;
using Microsoft.Research.Kinect.Nui;
using Coding4Fun.Kinect.Wpf;
using RiverGame.Screens;

 namespace RiverGame.Screens
    {
        public class Kinect
        {
            /// <summary>
            /// Pose flags for one frame; each up/down hand pair can keep its previous values when
            /// the hand is between the two thresholds.
            /// </summary>
            public struct KinectState
            {
                public bool LeaningLeft;
                public bool LeaningRight;
                public bool LeftHandUp;
                public bool LeftHandDown;
                public bool RightHandUp;
                public bool RightHandDown;
                public bool BentDown;
            }

         /// <summary>
         /// Created with the object but not started until Initialize runs.
         /// </summary>
         Runtime nui = new Runtime();
         private Joint RightHand;
         private Joint LeftHand;
         private Joint Spine;
         private Joint Hip;
         private Joint ShoulderCenter;
         private Joint Knee;
         /// <summary>
         /// A struct, so the State getter hands back a copy, and the frame handler overwrites the
         /// fields it computes on every tracked frame.
         /// </summary>
         KinectState state;

       public KinectState State
       {
           get { return state; }
           set { state = value;}
       }
      

      /// <summary>
      /// Returns true only if every setup step finished; any exception is printed and swallowed,
      /// and one thrown before the subscription leaves no frame handler attached.
      /// </summary>
      public bool Initialize()
       {
           bool status = false;
           try
           {
                nui.Initialize(RuntimeOptions.UseSkeletalTracking);
                nui.SkeletonEngine.TransformSmooth = true;
                var parameters = new TransformSmoothParameters
                {
                    Smoothing = 0.75f,
                    Correction = 0.0f,
                    Prediction = 0.0f,
                    JitterRadius = 0.05f,
                    MaxDeviationRadius = 0.04f
                };
                nui.SkeletonEngine.SmoothParameters = parameters;
                nui.SkeletonFrameReady += new EventHandler<SkeletonFrameReadyEventArgs>(nui_SkeletonFrameReady);
                
                status = true;
           }

           catch (Exception)
           {
               Console.WriteLine("Kinect init failed");
           }

           return status;
        }

        private void nui_SkeletonFrameReady(object sender, SkeletonFrameReadyEventArgs e)
        {
            SkeletonFrame skeleton = e.SkeletonFrame;

            foreach(SkeletonData data in skeleton.Skeletons)
                    if (SkeletonTrackingState.Tracked == data.TrackingState)
                    {
                       
                    }
           
            SkeletonData tracked;
               // Only the first tracked skeleton is used; when none is tracked this is null and
               // the state keeps the previous frame's values.
               tracked = skeleton.Skeletons
                   .Where(s => s.TrackingState == SkeletonTrackingState.Tracked)
                   .FirstOrDefault();

               if (tracked != null)
               {

                 RightHand = tracked.Joints[JointID.HandRight].ScaleTo(1024, 720, .5f, .5f);
                 LeftHand = tracked.Joints[JointID.HandLeft].ScaleTo(1024, 720, .5f, .5f);
                 Spine = tracked.Joints[JointID.Spine].ScaleTo(1024, 720, .5f, .5f);
                 Hip = tracked.Joints[JointID.HipCenter].ScaleTo(1024, 720, .5f, .5f);
                 ShoulderCenter = tracked.Joints[JointID.ShoulderCenter].ScaleTo(1024, 720, .5f, .5f);
               

                 // Leaning needs the shoulder center more than 50 units sideways from the hip
                 // center: with hip X at 500, 560 means right, 440 means left, and 530 means
                 // neither.
                 if (( ShoulderCenter.Position.X > Hip.Position.X + 50))
                 {
                     state.LeaningRight = true;
                 }
                 else
                    state.LeaningRight = false;

                 if (( ShoulderCenter.Position.X < Hip.Position.X - 50))
                 {
                     state.LeaningLeft = true;
                 }
                 else
                    state.LeaningLeft = false;

                 // Y below 50 sets up and Y above 250 sets down; between them neither branch runs,
                 // so a hand moving from 30 to 150 still reads as up.
                 if (RightHand.Position.Y < 50)
                 {
                     state.RightHandUp = true;
                     state.RightHandDown = false;
                 }
                 else if (RightHand.Position.Y > 250)
                 {
                     state.RightHandUp = false;
                     state.RightHandDown = true;
                 }

                 if (LeftHand.Position.Y < 50)
                 {
                     state.LeftHandUp = true;
                     state.LeftHandDown = false;
                 }
                 else if (LeftHand.Position.Y > 250)
                 {
                     state.LeftHandUp = false;
                     state.LeftHandDown = true;
                 }

                 // Unlike the hand flags, this has no hold band and is recomputed on every tracked
                 // frame.
                 if (ShoulderCenter.Position.Y > 250)
                 {
                     state.BentDown = true;
                 }
                 else
                     state.BentDown = false;
               }
              
            }



        public void Uninitialize()
        {
            nui.Uninitialize();
        }

 
    }


    
}
