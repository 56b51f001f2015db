#define SUPPORTS_UNLOAD

#if FRB_XNA || SILVERLIGHT
#define REQUIRES_PRIMARY_THREAD_LOADING
#endif
using System;
using FlatRedBall;
using FlatRedBall.Input;
using FlatRedBall.Instructions;
using FlatRedBall.AI.Pathfinding;
using FlatRedBall.Graphics;
using FlatRedBall.Graphics.Animation;
using FlatRedBall.Math.Geometry;
using FlatRedBall.Graphics.Particle;
using FlatRedBall.Graphics.Model;
using FlatRedBall.Math.Splines;
using FlatRedBall.Content.Scene;
using FlatRedBall.Content.Math.Geometry;
using FlatRedBall.Content.AnimationChain;
using FlatRedBall.Content.Polygon;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using FlatRedBall.Gui;
using RiverGame.Entities;
using RiverGame.Screens;

namespace RiverGame.Entities
{
    public class Options : FlatRedBall.PositionedObject, FlatRedBall.Graphics.IDestroyable, FlatRedBall.Graphics.IVisible
    {
        #region Fields
        // This is made static so that static lazy-loaded content can access it.
        public static new string ContentManagerName
        {
            get;
            set;
        }

        private RiverGame.Entities.Frame FrameInstance;
        private RiverGame.Entities.CheckBox KinectCheckBox;
        private RiverGame.Entities.CheckBox WiiCheckBox;
        private RiverGame.Entities.CheckBox MoveCheckBox;
        private RiverGame.Entities.Button BackButton;

        private static bool HasBeenLoadedWithGlobalContentManager = false;
        private static object mLockObject = new object();
        private static bool mHasRegisteredUnload = false;
        private static bool IsStaticContentLoaded = false;

        #endregion

        #region Properties

        public RiverGame.Entities.CheckBox.VariableState KinectCheckBoxCurrentState
        {
            get
            {
                return KinectCheckBox.CurrentState;
            }
            set
            {
                KinectCheckBox.CurrentState = value;
            }
        }
        public RiverGame.Entities.CheckBox.VariableState WiiCheckBoxCurrentState
        {
            get
            {
                return WiiCheckBox.CurrentState;
            }
            set
            {
                WiiCheckBox.CurrentState = value;
            }
        }
        public RiverGame.Entities.CheckBox.VariableState MoveCheckBoxCurrentState
        {
            get
            {
                return MoveCheckBox.CurrentState;
            }
            set
            {
                MoveCheckBox.CurrentState = value;
            }
        }

        #endregion

        #region Events

        public event FlatRedBall.Gui.WindowEvent BackButtonClick;

        public event FlatRedBall.Gui.WindowEvent KinectCheckBoxClick;

        public event FlatRedBall.Gui.WindowEvent WiiCheckBoxClick;

        public event FlatRedBall.Gui.WindowEvent MoveCheckBoxClick;

        #endregion

        public event EventHandler BeforeVisibleSet;
        public event EventHandler AfterVisibleSet;
        public virtual bool Visible
        {
            get { return mVisible; }
            set
            {
                if (BeforeVisibleSet != null) BeforeVisibleSet(this, null);
                mVisible = value;
                FrameInstance.Visible = mVisible;
                KinectCheckBox.Visible = mVisible;
                WiiCheckBox.Visible = mVisible;
                MoveCheckBox.Visible = mVisible;
                BackButton.Visible = mVisible;
                if (AfterVisibleSet != null) AfterVisibleSet(this, null);
            }
        }
        protected bool mVisible = true;

        protected FlatRedBall.Graphics.Layer LayerProvidedByContainer = null;

        public Options(string contentManagerName) : 
                this(contentManagerName, true)
        {
        }

        public Options(string contentManagerName, bool addToManagers) : 
                base()
        {
            ContentManagerName = contentManagerName;
            
            InitializeEntity(addToManagers);
        }

        private void OnBackButtonClickTunnel(FlatRedBall.Gui.IWindow callingWindow)
        {
            if (BackButtonClick != null)
            {
                BackButtonClick(callingWindow);
            }
        }

        private void OnKinectCheckBoxClickTunnel(FlatRedBall.Gui.IWindow callingWindow)
        {
            if (KinectCheckBoxClick != null)
            {
                KinectCheckBoxClick(callingWindow);
            }
        }

        private void OnWiiCheckBoxClickTunnel(FlatRedBall.Gui.IWindow callingWindow)
        {
            if (WiiCheckBoxClick != null)
            {
                WiiCheckBoxClick(callingWindow);
            }
        }

        private void OnMoveCheckBoxClickTunnel(FlatRedBall.Gui.IWindow callingWindow)
        {
            if (MoveCheckBoxClick != null)
            {
                MoveCheckBoxClick(callingWindow);
            }
        }

        /// <summary>
        /// Initialize the variables for this entity.
        /// </summary>
        protected virtual void InitializeEntity (bool addToManagers)
        {
            LoadStaticContent(ContentManagerName);
            FrameInstance = new RiverGame.Entities.Frame(ContentManagerName, false);
            FrameInstance.Name = "FrameInstance";
            KinectCheckBox = new RiverGame.Entities.CheckBox(ContentManagerName, false);
            KinectCheckBox.Name = "KinectCheckBox";
            WiiCheckBox = new RiverGame.Entities.CheckBox(ContentManagerName, false);
            WiiCheckBox.Name = "WiiCheckBox";
            MoveCheckBox = new RiverGame.Entities.CheckBox(ContentManagerName, false);
            MoveCheckBox.Name = "MoveCheckBox";
            BackButton = new RiverGame.Entities.Button(ContentManagerName, false);
            BackButton.Name = "BackButton";

            BackButton.Click += OnBackButtonClickTunnel;
            KinectCheckBox.Click += OnKinectCheckBoxClickTunnel;
            WiiCheckBox.Click += OnWiiCheckBoxClickTunnel;
            MoveCheckBox.Click += OnMoveCheckBoxClickTunnel;
            
            PostInitialize();
            if (addToManagers)
            {
                AddToManagers(null);
            }
            
        }

        public virtual void AddToManagers (FlatRedBall.Graphics.Layer layerToAddTo)
        {
            LayerProvidedByContainer = layerToAddTo;
            FlatRedBall.SpriteManager.AddPositionedObject(this);
            AddToManagersBottomUp(layerToAddTo);
            CustomInitialize();
        }
        public virtual void Activity()
        {
            FrameInstance.Activity();
            KinectCheckBox.Activity();
            WiiCheckBox.Activity();
            MoveCheckBox.Activity();
            BackButton.Activity();
            
            CustomActivity();
        }

        public virtual void Destroy()
        {
            FlatRedBall.SpriteManager.RemovePositionedObject(this);
            
            if (FrameInstance != null)
            {
                FrameInstance.Destroy();
            }
            if (KinectCheckBox != null)
            {
                KinectCheckBox.Destroy();
            }
            if (WiiCheckBox != null)
            {
                WiiCheckBox.Destroy();
            }
            if (MoveCheckBox != null)
            {
                MoveCheckBox.Destroy();
            }
            if (BackButton != null)
            {
                BackButton.Destroy();
            }
            
            CustomDestroy();
        }

        public virtual void PostInitialize ()
        {
            this.Visible = true;
            FrameInstance.ScaleX = 191f;
            FrameInstance.ScaleY = 200f;
            KinectCheckBox.Y = 80f;
            KinectCheckBox.Z = 1f;
            KinectCheckBox.DisplayText = "Kinect";
            WiiCheckBox.Y = 40f;
            WiiCheckBox.Z = 1f;
            WiiCheckBox.DisplayText = "Wii";
            MoveCheckBox.Y = 0f;
            MoveCheckBox.Z = 1f;
            MoveCheckBox.DisplayText = "Move";
            BackButton.DisplayText = "Back";
            BackButton.Y = -80f;
            BackButton.Z = 1f;
        }
        
        public virtual void AddToManagersBottomUp (FlatRedBall.Graphics.Layer layerToAddTo)
        {
            float oldXRotation= this.RotationX;
            float oldYRotation= this.RotationY;
            float oldZRotation= this.RotationZ;
            float oldXPosition= this.X;
            float oldYPosition= this.Y;
            float oldZPosition= this.Z;
            this.X = 0f;
            this.Y = 0f;
            this.Z = 0f;
            this.RotationX = 0f;
            this.RotationY = 0f;
            this.RotationZ = 0f;
            FrameInstance.AddToManagers(layerToAddTo);
            FrameInstance.ScaleX = 191f;
            FrameInstance.ScaleY = 200f;
            if (FrameInstance.Parent == null)
            {
                FrameInstance.AttachTo(this, true);
            }
            KinectCheckBox.AddToManagers(layerToAddTo);
            KinectCheckBox.Y = 80f;
            KinectCheckBox.Z = 1f;
            KinectCheckBox.DisplayText = "Kinect";
            if (KinectCheckBox.Parent == null)
            {
                KinectCheckBox.AttachTo(this, true);
            }
            WiiCheckBox.AddToManagers(layerToAddTo);
            WiiCheckBox.Y = 40f;
            WiiCheckBox.Z = 1f;
            WiiCheckBox.DisplayText = "Wii";
            if (WiiCheckBox.Parent == null)
            {
                WiiCheckBox.AttachTo(this, true);
            }
            MoveCheckBox.AddToManagers(layerToAddTo);
            MoveCheckBox.Y = 0f;
            MoveCheckBox.Z = 1f;
            MoveCheckBox.DisplayText = "Move";
            if (MoveCheckBox.Parent == null)
            {
                MoveCheckBox.AttachTo(this, true);
            }
            BackButton.AddToManagers(layerToAddTo);
            BackButton.DisplayText = "Back";
            BackButton.Y = -80f;
            BackButton.Z = 1f;
            if (BackButton.Parent == null)
            {
                BackButton.AttachTo(this, true);
            }
            this.X = oldXPosition;
            this.Y = oldYPosition;
            this.Z = oldZPosition;
            this.RotationX = oldXRotation;
            this.RotationY = oldYRotation;
            this.RotationZ = oldZRotation;
        }

        public virtual void ConvertToManuallyUpdated ()
        {
            this.ForceUpdateDependenciesDeep();
            FlatRedBall.SpriteManager.ConvertToManuallyUpdated(this);
            FrameInstance.ConvertToManuallyUpdated();
            KinectCheckBox.ConvertToManuallyUpdated();
            WiiCheckBox.ConvertToManuallyUpdated();
            MoveCheckBox.ConvertToManuallyUpdated();
            BackButton.ConvertToManuallyUpdated();
        }
        public static void LoadStaticContent (string contentManagerName)
        {
            ContentManagerName = contentManagerName;
            if (contentManagerName == FlatRedBallServices.GlobalContentManager)
            {
                HasBeenLoadedWithGlobalContentManager = true;
            }
            else if (HasBeenLoadedWithGlobalContentManager)
            {
                throw new System.Exception("This type has been loaded with a Global content manager, then loaded with a non-global.  This can lead to a lot of bugs");
            }

            if (IsStaticContentLoaded == false)
            {
                IsStaticContentLoaded = true;
                lock(mLockObject)
                {
                    if (!mHasRegisteredUnload && ContentManagerName != FlatRedBallServices.GlobalContentManager)
                    {
                        FlatRedBallServices.GetContentManagerByName(ContentManagerName).AddUnloadMethod("OptionsStaticUnload", UnloadStaticContent);
                        mHasRegisteredUnload = true;
                    }
                }

                RiverGame.Entities.Frame.LoadStaticContent(contentManagerName);
                RiverGame.Entities.CheckBox.LoadStaticContent(contentManagerName);
                RiverGame.Entities.Button.LoadStaticContent(contentManagerName);


                CustomLoadStaticContent(contentManagerName);



            }
        }
        public static void UnloadStaticContent ()
        {
            IsStaticContentLoaded = false;

            mHasRegisteredUnload = false;
        }

        #region Private Methods

        private void CustomInitialize()
        {
        }

        private void CustomActivity()
        {
        }

        private void CustomDestroy()
        {
        }

        private static void CustomLoadStaticContent(string contentManagerName)
        {
        }

        private object GetMember(string memberName)
        {
            return null;
        }


        #endregion


    }
}
