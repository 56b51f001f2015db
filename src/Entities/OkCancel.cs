using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using FlatRedBall;
using FlatRedBall.Instructions;
using FlatRedBall.Content.Instructions;
using FlatRedBall.AI;
using FlatRedBall.Audio;
using FlatRedBall.Graphics;
using FlatRedBall.Graphics.Animation;
using FlatRedBall.Graphics.Model;
using FlatRedBall.Graphics.ModelAnimation;
using FlatRedBall.Graphics.Particle;
using FlatRedBall.Graphics.PostProcessing;
using FlatRedBall.Graphics.Texture;
using FlatRedBall.Input;
using FlatRedBall.Math;
using FlatRedBall.Math.Collision;
using FlatRedBall.Math.Path;
using FlatRedBall.Math.Splines;
using FlatRedBall.Math.Geometry;
using FlatRedBall.Localization;
using FlatRedBall.Performance.Measurement;
using FlatRedBall.Screens;
using FlatRedBall.Utilities;
using FlatRedBall.Debugging;
using Cursor = FlatRedBall.Gui.Cursor;
using GuiManager = FlatRedBall.Gui.GuiManager;
using FlatRedBall.Math.Statistics;
using FlatRedBall.Sounds;
using FlatRedBall.Graphics.Camera;
using FlatRedBall.Scripting;
using Microsoft.Xna.Framework.Input;
using Keys = Microsoft.Xna.Framework.Input.Keys;
using RiverGame.Entities;

#if FRB_MDX
using Model = Microsoft.DirectX.Direct3D.Mesh;
using Texture2D = Microsoft.DirectX.Direct3D.Texture;
#endif
namespace RiverGame.Entities
{
	public class OkCancel : PositionedObject, IDestroyable, IVisible
	{
		#region Fields
		static string mContentManagerName;
		
		static bool HasBeenLoadedWithGlobalContentManager = false;
		static object mLockObject = new object();

		private Frame FrameInstance;
		private Button OkButton;
		private Button CancelButton;
		private TextArial MessageLabel;

        protected bool mVisible=true;

        #endregion

        #region Properties

        protected FlatRedBall.Graphics.Layer LayerProvidedByContainer = null;

        public static string ContentManagerName
		{
			get { return mContentManagerName; }
			set { mContentManagerName = value; }
		}

		public string MessageLabelDisplayText
		{
			get {return MessageLabel.DisplayText;}
			set {MessageLabel.DisplayText = value;}
		}
		#endregion
		public event FlatRedBall.Gui.WindowEvent OkClick;
		public event FlatRedBall.Gui.WindowEvent CancelClick;
		#region Methods

		public OkCancel(string contentManagerName) 
			: this(contentManagerName, true)
		{
		}

		public OkCancel(string contentManagerName, bool addToManagers)
		{
			ContentManagerName = contentManagerName;
			
			InitializeEntity(addToManagers);
		}

		protected virtual void InitializeEntity(bool addToManagers)
		{
			LoadStaticContent(ContentManagerName);

			FrameInstance = new Frame(ContentManagerName, false);
			FrameInstance.Name = "FrameInstance";
			OkButton = new Button(ContentManagerName, false);
			OkButton.Name = "OkButton";
			CancelButton = new Button(ContentManagerName, false);
			CancelButton.Name = "CancelButton";
			MessageLabel = new TextArial(ContentManagerName, false);
			MessageLabel.Name = "MessageLabel";

			OkButton.Click += OnOkClickTunnel;
			CancelButton.Click += OnCancelClickTunnel;

			PostInitialize();
			if (addToManagers)
			{
				AddToManagers(null);
			}
		}

        public virtual void AddToManagers(Layer layerToAddTo)
        {
            LayerProvidedByContainer = layerToAddTo;
            SpriteManager.AddPositionedObject(this);
            AddToManagersBottomUp(layerToAddTo);
            CustomInitialize();
        }



        public virtual void Activity()
		{
            FrameInstance.Activity();
            OkButton.Activity();
            CancelButton.Activity();
            MessageLabel.Activity();
			
			CustomActivity();
		}

		public virtual void Destroy()
		{
            SpriteManager.RemovePositionedObject(this);

			if(FrameInstance != null)
			{
				FrameInstance.Destroy();

			}
			if(OkButton != null)
			{
				OkButton.Destroy();

			}
			if(CancelButton != null)
			{
				CancelButton.Destroy();

			}
			if(MessageLabel != null)
			{
				MessageLabel.Destroy();

			}
			CustomDestroy();
		}

		#region UI Tunneling

		        private void OnOkClickTunnel(FlatRedBall.Gui.IWindow callingWindow)
        {
            if (OkClick != null)
            {
                OkClick(callingWindow);
            }

        }
        private void OnCancelClickTunnel(FlatRedBall.Gui.IWindow callingWindow)
        {
            if (CancelClick != null)
            {
                CancelClick(callingWindow);
            }

        }
 

		#endregion


		#region Helper Methods

		#region Visible


        public event EventHandler BeforeVisibleSet;
        public event EventHandler AfterVisibleSet;

        public virtual bool Visible
		{
			get
			{
                return mVisible;

			}
			set
			{
                if (BeforeVisibleSet != null)
                {
                    BeforeVisibleSet(this, null);
                }
                mVisible = value;
                FrameInstance.Visible = mVisible;
                OkButton.Visible = mVisible;
                CancelButton.Visible = mVisible;
                MessageLabel.Visible = mVisible;
                if (AfterVisibleSet != null)
                {
                    AfterVisibleSet(this, null);
                }
			}
		}
        #endregion

		public virtual void PostInitialize()
		{
			Visible = true;
			MessageLabelDisplayText = "Change DisplayText";
			FrameInstance.ScaleX = 96f;
			FrameInstance.ScaleY = 64f;
			OkButton.DisplayText = "OK";
			OkButton.Z = 1f;
			CancelButton.DisplayText = "Cancel";
			CancelButton.Y = -40f;
			CancelButton.Z = 1f;
			MessageLabel.DisplayText = "Change DisplayText";
			MessageLabel.Y = 40f;
			MessageLabel.Z = 1f;
		}

		public virtual void AddToManagersBottomUp(FlatRedBall.Graphics.Layer layerToAddTo)
		{
            float oldXRotation = RotationX;
            float oldYRotation = RotationY;
            float oldZRotation = RotationZ;
            float oldX = X;
            float oldY = Y;
            float oldZ = Z;
            X = 0;
            Y = 0;
            Z = 0;
            RotationX = 0;
            RotationY = 0;
            RotationZ = 0;
			FrameInstance.AddToManagers(layerToAddTo);
			FrameInstance.ScaleX = 96f;
			FrameInstance.ScaleY = 64f;
			if (FrameInstance.Parent == null)
			{
				FrameInstance.AttachTo(this, true);
			}
			OkButton.AddToManagers(layerToAddTo);
			OkButton.DisplayText = "OK";
			OkButton.Z = 1f;
			if (OkButton.Parent == null)
			{
				OkButton.AttachTo(this, true);
			}
			CancelButton.AddToManagers(layerToAddTo);
			CancelButton.DisplayText = "Cancel";
			CancelButton.Y = -40f;
			CancelButton.Z = 1f;
			if (CancelButton.Parent == null)
			{
				CancelButton.AttachTo(this, true);
			}
			MessageLabel.AddToManagers(layerToAddTo);
			MessageLabel.DisplayText = "Change DisplayText";
			MessageLabel.Y = 40f;
			MessageLabel.Z = 1f;
			if (MessageLabel.Parent == null)
			{
				MessageLabel.AttachTo(this, true);
			}
            X = oldX;
            Y = oldY;
            Z = oldZ;
            RotationX = oldXRotation;
            RotationY = oldYRotation;
            RotationZ = oldZRotation;
		}

		
		public virtual void ConvertToManuallyUpdated()
		{
            this.ForceUpdateDependenciesDeep();
            SpriteManager.ConvertToManuallyUpdated(this);
			FrameInstance.ConvertToManuallyUpdated();
			OkButton.ConvertToManuallyUpdated();
			CancelButton.ConvertToManuallyUpdated();
			MessageLabel.ConvertToManuallyUpdated();
		}

		
		
		public static void LoadStaticContent(string contentManagerName)
		{
			ContentManagerName = contentManagerName;
			#region Load the content with the static content manager if it is the global manager
			if(contentManagerName == FlatRedBallServices.GlobalContentManager)
			{
				HasBeenLoadedWithGlobalContentManager = true;
			}
			else if(HasBeenLoadedWithGlobalContentManager)
			{
				throw new Exception("This type has been loaded with a Global content manager, then loaded with a non-global.  This can lead to a lot of bugs");
			}
			#endregion
			
			bool registerUnload = false;
			#region Not load content if immediately return
			if (IsStaticContentLoaded)
			{
				return;
			}
			IsStaticContentLoaded = true;
			#endregion

            lock(mLockObject)
            {
			    if (mHasRegisteredUnload == false && ContentManagerName != FlatRedBallServices.GlobalContentManager)
			    {
				    FlatRedBallServices.GetContentManagerByName(ContentManagerName).AddUnloadMethod("OkCancelStaticUnload", UnloadStaticContent);
				    mHasRegisteredUnload = true;
			    }
            }

			Frame.LoadStaticContent(contentManagerName);
			Button.LoadStaticContent(contentManagerName);
			TextArial.LoadStaticContent(contentManagerName);
			if (registerUnload && ContentManagerName != FlatRedBallServices.GlobalContentManager)
			{
                lock (mLockObject)
                {
				    if (mHasRegisteredUnload == false && ContentManagerName != FlatRedBallServices.GlobalContentManager)
				    {
					    FlatRedBallServices.GetContentManagerByName(ContentManagerName).AddUnloadMethod("OkCancelStaticUnload", UnloadStaticContent);
					    mHasRegisteredUnload = true;
				    }
                }
			}

			CustomLoadStaticContent(contentManagerName);
		}

		public static void UnloadStaticContent()
		{
			IsStaticContentLoaded = false;
            mHasRegisteredUnload = false;
			
		}

        static bool mHasRegisteredUnload = false;
        static bool IsStaticContentLoaded = false;

        #region Get Methods
	
		private object GetMember(string memberName)
		{
			return null;
		}
		#endregion

        #region Partial Methods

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


        #endregion

        #endregion

        #endregion

	}
	
	#region Extensions

    #region Entity Extensions

    public static class OkCancelExtensionMethods
    {

        public static void SetVisible(this PositionedObjectList<OkCancel> list, bool value)
        {
            for (int i = 0; i < list.Count; i++)
            {
                list[i].Visible = value;
            }
        }
    }

	#endregion
	#endregion


}
