/*
 * Shows three check boxes and a Back button on a pixel-coordinate layer, and copies each check
 * box's state into a GlobalData flag. Initialize loads shared content, creates the entities and
 * wires each Click to a local handler and to a tunnel that re-raises a public event.
 * PostInitialize then sets positions and text, and AddToManagers runs if requested. AddToManagers
 * must create the layer before AddToManagersBottomUp hands it to each entity. Activity ticks the
 * entities only while the screen is not paused, Destroy tears them down with the layer, and the
 * Back button returns to MainMenu.
 */
using System;
using FlatRedBall;
using FlatRedBall.Screens;
using RiverGame.Entities;
using Microsoft.Xna.Framework;
using FlatRedBall.Input;
using FlatRedBall.IO;
using FlatRedBall.Graphics;

namespace RiverGame.Screens
{
	public class OptionsScreen : Screen
	{
        #region Entities

        /// <summary>
        /// All three check boxes use one class; a click on any of them sets one GlobalData flag and
        /// relabels that box.
        /// </summary>
        RiverGame.Entities.CheckBox UseKinectCheckBox;
        RiverGame.Entities.CheckBox UseWiiCheckBox;
        RiverGame.Entities.CheckBox UseMoveCheckBox;

        #endregion


        public OptionsScreen()
            : base("OptionsScreen")
		{
		}
        /// <summary>
        /// Assigned only in AddToManagers, so it stays null if Initialize ran with addToManagers
        /// false; Destroy checks for that before removing it.
        /// </summary>
        Layer Layer2D; 
        RiverGame.Entities.Button BackButtonInstance;
        /// <summary>
        /// These public events are raised by the tunnel handlers, so outside code can react to
        /// clicks without reaching the private entities.
        /// </summary>
        public event FlatRedBall.Gui.WindowEvent BackButtonInstanceClick;
        public event FlatRedBall.Gui.WindowEvent UseKinectCheckBoxClick;
        public event FlatRedBall.Gui.WindowEvent UseWiiCheckBoxClick;
        public event FlatRedBall.Gui.WindowEvent UseMoveCheckBoxClick;
        public override void Initialize(bool addToManagers)
        {
            // We always want to load static content first as some
            // objects may need to reference that content
            LoadStaticContent(ContentManagerName);

            UseKinectCheckBox = new RiverGame.Entities.CheckBox(ContentManagerName, false);
            UseKinectCheckBox.Name = "UseKinectCheckBox";
            UseWiiCheckBox = new RiverGame.Entities.CheckBox(ContentManagerName, false);
            UseWiiCheckBox.Name = "UseWiiCheckBox";
            UseMoveCheckBox = new RiverGame.Entities.CheckBox(ContentManagerName, false);
            UseMoveCheckBox.Name = "UseMoveCheckBox";
            BackButtonInstance = new RiverGame.Entities.Button(ContentManagerName, false);
            BackButtonInstance.Name = "BackButtonInstance";
            // Each Click gets two handlers: the screen's own reaction, and a tunnel that forwards
            // the click to the matching public event.
            BackButtonInstance.Click += OnBackButtonInstanceClick;
            BackButtonInstance.Click += OnBackButtonInstanceClickTunnel;
            UseKinectCheckBox.Click += OnUseKinectCheckBoxClick;
            UseKinectCheckBox.Click += OnUseKinectCheckBoxClickTunnel;
            UseWiiCheckBox.Click += OnUseWiiCheckBoxClick;
            UseWiiCheckBox.Click += OnUseWiiCheckBoxClickTunnel;
            UseMoveCheckBox.Click += OnUseMoveCheckBoxClick;
            UseMoveCheckBox.Click += OnUseMoveCheckBoxClickTunnel;


            // Positions and the button text are set here, before base.Initialize and before any
            // entity is added to managers.
            PostInitialize();

            base.Initialize(addToManagers);

            if (addToManagers)
            {
                AddToManagers();
            }
        }
        public override void AddToManagers()
        {
            // Layered UI
            Layer2D = SpriteManager.AddLayer();
            // Pixel coordinates make the Y offsets screen pixels, so the controls sit at 0, -40,
            // -80 and -120, 40 pixels apart.
            Layer2D.UsePixelCoordinates();



            // Needs Layer2D from the line above, because every entity is added onto that layer.
            AddToManagersBottomUp();
            // The custom hook runs last, after every entity is already on the managers.
            CustomInitialize();
        }
        public override void Activity(bool firstTimeCalled)
        {
            // While paused, the entities get no Activity calls, but base.Activity below still
            // runs.
            if (!IsPaused)
            {
                UseKinectCheckBox.Activity();
                UseWiiCheckBox.Activity();
                UseMoveCheckBox.Activity();
                BackButtonInstance.Activity();
            }
            else
            {
            }

            base.Activity(firstTimeCalled);

            // The custom per-frame logic is skipped once the base screen reports its activity as
            // finished.
            if (!IsActivityFinished)
            {
                CustomActivity(firstTimeCalled);
            }
        }
        public override void Destroy()
        {
            // The null checks let Destroy run even if Initialize stopped before creating every
            // entity, for instance when LoadStaticContent threw.
            if (UseKinectCheckBox != null)
                UseKinectCheckBox.Destroy();
            if (UseWiiCheckBox != null)
                UseWiiCheckBox.Destroy();
            if (UseMoveCheckBox != null)
                UseMoveCheckBox.Destroy();
            if (Layer2D != null)
                SpriteManager.RemoveLayer(Layer2D);

            if (BackButtonInstance != null)
                BackButtonInstance.Destroy();


            base.Destroy();
            // The custom teardown hook runs after base.Destroy, not before it.
            CustomDestroy();
        }
        public virtual void PostInitialize()
        {
            UseKinectCheckBox.Y = 0f;
            UseWiiCheckBox.Y = -40f;
            UseMoveCheckBox.Y = -80f;
            BackButtonInstance.DisplayText = "Back";
            BackButtonInstance.Y = -120f;
        }
        /// <summary>
        /// Sets the same positions and text as PostInitialize after each AddToManagers call, so a
        /// layout change has to be made in both places.
        /// </summary>
        public virtual void AddToManagersBottomUp()
        {
            UseKinectCheckBox.AddToManagers(Layer2D);
            UseKinectCheckBox.Y = 0f;
            UseWiiCheckBox.AddToManagers(Layer2D);
            UseWiiCheckBox.Y = -40f;
            UseMoveCheckBox.AddToManagers(Layer2D);
            UseMoveCheckBox.Y = -80f;
            BackButtonInstance.AddToManagers(Layer2D);
            BackButtonInstance.DisplayText = "Back";
            BackButtonInstance.Y = -120f;
        }
        /// <summary>
        /// Passes the conversion on to each of the four entities.
        /// </summary>
        public virtual void ConvertToManuallyUpdated()
        {
            UseKinectCheckBox.ConvertToManuallyUpdated();
            UseWiiCheckBox.ConvertToManuallyUpdated();
            UseMoveCheckBox.ConvertToManuallyUpdated();
            BackButtonInstance.ConvertToManuallyUpdated();
        }
        /// <summary>
        /// Static and shared by every instance. After one load with the global content manager,
        /// later loads with the global name still work, but a load with any other name throws
        /// before any content is loaded.
        /// </summary>
        public static void LoadStaticContent(string contentManagerName)
        {
            if (contentManagerName == FlatRedBallServices.GlobalContentManager)
            {
                HasBeenLoadedWithGlobalContentManager = true;
            }
            else if (HasBeenLoadedWithGlobalContentManager == true)
            {
                // Throw an exception here so that the user is aware of
                // the violation of a standard that can lead to stanbility problems.
                throw new System.Exception("This type has been loaded with a Global content manager, then loaded with a non-global.  This can lead to a lot of bugs");
            }
            // Loads the content both entity types need, then runs the custom static hook.
            RiverGame.Entities.CheckBox.LoadStaticContent(contentManagerName);
            RiverGame.Entities.Button.LoadStaticContent(contentManagerName);
            CustomLoadStaticContent(contentManagerName);
        }
        private object GetMember(string memberName)
        {
            switch(memberName)
            {
            }
            return null;
        }
		#region Methods

		private void CustomInitialize()
		{
			

		}

		private void CustomActivity(bool firstTimeCalled)
		{

		}

		private void CustomDestroy()
		{


		}

        private static void CustomLoadStaticContent(string contentManagerName)
        {


        }
		#endregion

        /// <summary>
        /// The null check skips the call when nothing has subscribed to the public event.
        /// </summary>
        private void OnBackButtonInstanceClickTunnel(FlatRedBall.Gui.IWindow callingWindow)
        {
            if(BackButtonInstanceClick != null)
            {
                BackButtonInstanceClick(callingWindow);
            }
        }
	
        private void OnBackButtonInstanceClick (FlatRedBall.Gui.IWindow callingWindow)
        {
            // Switches screens by the full type name of MainMenu.
            MoveToScreen(typeof(MainMenu).FullName);
        }
        private void OnUseKinectCheckBoxClickTunnel(FlatRedBall.Gui.IWindow callingWindow)
        {
            if(UseKinectCheckBoxClick != null)
            {
                UseKinectCheckBoxClick(callingWindow);
            }
        }
	
        private void OnUseKinectCheckBoxClick (FlatRedBall.Gui.IWindow callingWindow)
        {
            // Reads CurrentState as it is when this handler runs; any state other than Checked
            // counts as off, which clears the flag and sets the inactive label.
            if (UseKinectCheckBox.CurrentState == RiverGame.Entities.CheckBox.VariableState.Checked)
            {
                GlobalData.UseKinect = true;
                UseKinectCheckBox.DisplayText = "Kinect is active";
            }
            else
            {
                GlobalData.UseKinect = false;
                UseKinectCheckBox.DisplayText = "Kinect is not active";
            }

        }
        private void OnUseWiiCheckBoxClickTunnel(FlatRedBall.Gui.IWindow callingWindow)
        {
            if(UseWiiCheckBoxClick != null)
            {
                UseWiiCheckBoxClick(callingWindow);
            }
        }
	
        private void OnUseWiiCheckBoxClick (FlatRedBall.Gui.IWindow callingWindow)
        {
            // Follows the same pattern as the Kinect handler, but for the Wii flag and label.
            if (UseWiiCheckBox.CurrentState == RiverGame.Entities.CheckBox.VariableState.Checked)
            {
                GlobalData.UseWii = true;
                UseWiiCheckBox.DisplayText = "Wii is active";
            }
            else
            {
                GlobalData.UseWii = false;
                UseWiiCheckBox.DisplayText = "Wii is not active";
            }

        }
        private void OnUseMoveCheckBoxClickTunnel(FlatRedBall.Gui.IWindow callingWindow)
        {
            if(UseMoveCheckBoxClick != null)
            {
                UseMoveCheckBoxClick(callingWindow);
            }
        }
	
        private void OnUseMoveCheckBoxClick (FlatRedBall.Gui.IWindow callingWindow)
        {
            // Follows the same pattern as the Kinect handler, but for the Move flag and label.
            if (UseMoveCheckBox.CurrentState == RiverGame.Entities.CheckBox.VariableState.Checked)
            {
                GlobalData.UseMove = true;
                UseMoveCheckBox.DisplayText = "Move is active";

            }
            else
            {
                GlobalData.UseMove = false;
                UseMoveCheckBox.DisplayText = "Move is not active";
            }
        }

        /// <summary>
        /// Shared by all instances; it is never reset to false.
        /// </summary>
        static bool HasBeenLoadedWithGlobalContentManager = false;
	}
}
