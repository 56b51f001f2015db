/*
 * Builds and runs the main menu screen. Initialize loads static content, creates three buttons, an
 * exit confirmation dialog and an options panel, and wires each entity event to a local handler
 * followed by a tunnel that re-raises it as a public event. It then applies default values in
 * PostInitialize and, when asked, adds everything to three pixel-coordinate layers. CurrentState
 * is the shared switch that decides which entities are visible, and most click handlers only
 * change it. Activity updates the entities each frame unless paused, and Destroy tears down the
 * entities and layers.
 */
#region Using Statements
using System;
// Generated Usings
using FlatRedBall;
using FlatRedBall.Instructions;
using FlatRedBall.Gui;
using FlatRedBall.Input;
using FlatRedBall.IO;
using FlatRedBall.Graphics.Animation;
using FlatRedBall.Graphics;

using RiverGame.Entities;
using RiverGame.Screens;

using Matrix = Microsoft.Xna.Framework.Matrix;
using FlatRedBall.Localization;
using RiverGame;
using FlatRedBall.Math;
using FlatRedBall.Screens;

using FlatRedBall.Math.Geometry;
using FlatRedBall.Math.Splines;
#endregion

namespace RiverGame.Screens
{
    public class MainMenu : Screen
    {
        #region Enums
        // Generated Enums
        public enum VariableState
        {
            /// <summary>
            /// Uninitialized is the default value; assigning it to CurrentState changes no
            /// visibility because the setter's switch has no case for it.
            /// </summary>
            Uninitialized = 0, 
            MainButtonsVisible = 1, 
            ExitOkCancelVisible = 2, 
            OptionsVisible = 3
        }

        #endregion // GeneratedEnums

        #region Fields
        
        /// <summary>
        /// Static, so it is shared by every MainMenu instance; once a load through the global
        /// content manager sets it true, nothing here resets it, and later non-global loads throw.
        /// </summary>
        private static bool HasBeenLoadedWithGlobalContentManager = false;
        /// <summary>
        /// Static value kept only through LoadingState; nothing in this class reads it to change
        /// visibility.
        /// </summary>
        private static VariableState mLoadingState = VariableState.Uninitialized;
        
        /// <summary>
        /// Backing field for CurrentState; only the setter writes it, so the stored state and
        /// entity visibility stay in step.
        /// </summary>
        VariableState mCurrentState = VariableState.Uninitialized; 
        
        /// <summary>
        /// Entities are created in Initialize without being added to managers; they join Layer2D or
        /// their own layer only in AddToManagersBottomUp.
        /// </summary>
        RiverGame.Entities.Button StartGameButton;
        RiverGame.Entities.Button OptionsButton;
        RiverGame.Entities.Button ExitGame;
        /// <summary>
        /// Layers stay null until AddToManagers runs, which is why Destroy checks them before
        /// removing.
        /// </summary>
        FlatRedBall.Graphics.Layer Layer2D;
        RiverGame.Entities.OkCancel OkCancelInstance;
        FlatRedBall.Graphics.Layer OkCancelLayer;
        RiverGame.Entities.Options OptionsInstance;
        FlatRedBall.Graphics.Layer OptionsLayer;
        #endregion // Fields

        #region Delegates and Events

	// Generate Events 
		public event WindowEvent ExitGameClick;
		public event WindowEvent OptionsButtonClick;
		public event WindowEvent OkCancelInstanceOkClick;
		public event WindowEvent OkCancelInstanceCancelClick;
		public event WindowEvent StartGameButtonClick;
		public event WindowEvent OptionsInstanceBackButtonClick;
		public event WindowEvent OptionsInstanceKinectCheckBoxClick;
		public event WindowEvent OptionsInstanceMoveCheckBoxClick;
		public event WindowEvent OptionsInstanceWiiCheckBoxClick;

        #endregion // DelegatesAndEvents
        
        #region Properties
		/// <summary>
		/// Forwards straight to the entity's Visible; the CurrentState setter uses these four
		/// wrappers to show or hide entities.
		/// </summary>
		public bool OkCancelInstanceVisible
		{ 
			get
			{
				return OkCancelInstance.Visible;
			}
			set
			{
				OkCancelInstance.Visible = value;
			}
		}
		public bool StartGameButtonVisible
		{ 
			get
			{
				return StartGameButton.Visible;
			}
			set
			{
				StartGameButton.Visible = value;
			}
		}
		public bool ExitGameVisible
		{ 
			get
			{
				return ExitGame.Visible;
			}
			set
			{
				ExitGame.Visible = value;
			}
		}
		public bool OptionsInstanceVisible
		{ 
			get
			{
				return OptionsInstance.Visible;
			}
			set
			{
				OptionsInstance.Visible = value;
			}
		}

        #endregion // Properties 

        #region Constructor and Initialize
        public MainMenu()
            : base("MainMenu")
        {
        }
		
        /// <summary>
        /// Static content is loaded before any entity is constructed so it is ready first. Entities
        /// are passed false, so nothing joins the engine's managers until AddToManagers, which runs
        /// only when addToManagers is true.
        /// </summary>
        public override void Initialize(bool addToManagers)
        {
            LoadStaticContent(ContentManagerName);
            StartGameButton = new RiverGame.Entities.Button(ContentManagerName, false);
            StartGameButton.Name = "StartGameButton";
            OptionsButton = new RiverGame.Entities.Button(ContentManagerName, false);
            OptionsButton.Name = "OptionsButton";
            ExitGame = new RiverGame.Entities.Button(ContentManagerName, false);
            ExitGame.Name = "ExitGame";
            OkCancelInstance = new RiverGame.Entities.OkCancel(ContentManagerName, false);
            OkCancelInstance.Name = "OkCancelInstance";
            OptionsInstance = new RiverGame.Entities.Options(ContentManagerName, false);
            OptionsInstance.Name = "OptionsInstance";
            
            // Each event gets the screen's own handler first and the tunnel second, and a
            // multicast delegate calls them in that order. Outside subscribers to the public
            // events therefore see the screen already updated, e.g. CurrentState is already
            // ExitOkCancelVisible when ExitGameClick fires.
            ExitGame.Click += OnExitGameClick;
            ExitGame.Click += OnExitGameClickTunnel;
            OptionsButton.Click += OnOptionsButtonClick;
            OptionsButton.Click += OnOptionsButtonClickTunnel;
            OkCancelInstance.OkClick += OnOkCancelInstanceOkClick;
            OkCancelInstance.OkClick += OnOkCancelInstanceOkClickTunnel;
            OkCancelInstance.CancelClick += OnOkCancelInstanceCancelClick;
            OkCancelInstance.CancelClick += OnOkCancelInstanceCancelClickTunnel;
            StartGameButton.Click += OnStartGameButtonClick;
            StartGameButton.Click += OnStartGameButtonClickTunnel;
            OptionsInstance.BackButtonClick += OnOptionsInstanceBackButtonClick;
            OptionsInstance.BackButtonClick += OnOptionsInstanceBackButtonClickTunnel;
            OptionsInstance.KinectCheckBoxClick += OnOptionsInstanceKinectCheckBoxClick;
            OptionsInstance.KinectCheckBoxClick += OnOptionsInstanceKinectCheckBoxClickTunnel;
            OptionsInstance.MoveCheckBoxClick += OnOptionsInstanceMoveCheckBoxClick;
            OptionsInstance.MoveCheckBoxClick += OnOptionsInstanceMoveCheckBoxClickTunnel;
            OptionsInstance.WiiCheckBoxClick += OnOptionsInstanceWiiCheckBoxClick;
            OptionsInstance.WiiCheckBoxClick += OnOptionsInstanceWiiCheckBoxClickTunnel;

            // PostInitialize runs before base.Initialize and before any layer exists, so it can
            // only set values on the entities themselves.
            PostInitialize();
            base.Initialize(addToManagers);
            if (addToManagers)
            {
                AddToManagers();
            }
        }

        /// <summary>
        /// Creates the three layers, each in pixel coordinates, before AddToManagersBottomUp needs
        /// them; CustomInitialize runs only here, so it is skipped when Initialize got
        /// addToManagers false.
        /// </summary>
        public override void AddToManagers()
        {
            Layer2D = FlatRedBall.SpriteManager.AddLayer();
            Layer2D.UsePixelCoordinates();
            OkCancelLayer = FlatRedBall.SpriteManager.AddLayer();
            OkCancelLayer.UsePixelCoordinates();
            OptionsLayer = FlatRedBall.SpriteManager.AddLayer();
            OptionsLayer.UsePixelCoordinates();
            
            AddToManagersBottomUp();
            CustomInitialize();
        }
		
        /// <summary>
        /// Entity activity runs only while not paused; base.Activity runs every frame either way,
        /// and CustomActivity is skipped once IsActivityFinished is set.
        /// </summary>
        public override void Activity(bool firstTimeCalled)
        {
            if (!IsPaused)
            {
                
                StartGameButton.Activity();
                OptionsButton.Activity();
                ExitGame.Activity();
                OkCancelInstance.Activity();
                OptionsInstance.Activity();
            
            }
            else
            {
            }
            base.Activity(firstTimeCalled);
            if (!IsActivityFinished)
            {
                CustomActivity(firstTimeCalled);
            }


        }

        /// <summary>
        /// Every field is null-checked because Destroy may follow a partial setup; for example, the
        /// layers stay null when AddToManagers was never called. CustomDestroy runs after
        /// base.Destroy.
        /// </summary>
        public override void Destroy()
        {
            if (StartGameButton != null)
            {
                StartGameButton.Destroy();
            }
            if (OptionsButton != null)
            {
                OptionsButton.Destroy();
            }
            if (ExitGame != null)
            {
                ExitGame.Destroy();
            }
            if (Layer2D != null)
            {
                FlatRedBall.SpriteManager.RemoveLayer(Layer2D);
            }
            if (OkCancelInstance != null)
            {
                OkCancelInstance.Destroy();
            }
            if (OkCancelLayer != null)
            {
                FlatRedBall.SpriteManager.RemoveLayer(OkCancelLayer);
            }
            if (OptionsInstance != null)
            {
                OptionsInstance.Destroy();
            }
            if (OptionsLayer != null)
            {
                FlatRedBall.SpriteManager.RemoveLayer(OptionsLayer);
            }

            base.Destroy();
            CustomDestroy();
        }

        /// <summary>
        /// Sets all four wrappers true, then CurrentState immediately overrides them, since
        /// MainButtonsVisible hides OkCancelInstance and OptionsInstance. The Y offsets stack the
        /// buttons 40 apart: Start at 0, Options at -40, Exit at -80.
        /// </summary>
        public virtual void PostInitialize()
        {
            OkCancelInstanceVisible = true;
            StartGameButtonVisible = true;
            ExitGameVisible = true;
            OptionsInstanceVisible = true;
            CurrentState = VariableState.MainButtonsVisible;
            StartGameButton.DisplayText = "Start";
            OptionsButton.DisplayText = "Options";
            OptionsButton.Y = -40f;
            ExitGame.DisplayText = "Exit Game";
            ExitGame.Y = -80f;
            OkCancelInstance.MessageLabelDisplayText = "Exit game?";
        } // PostInitialize
        /// <summary>
        /// Adds the three buttons to Layer2D and each dialog to its own layer, reapplying text and
        /// Y offsets once the entities have joined the managers.
        /// </summary>
        public virtual void AddToManagersBottomUp()
        {
            StartGameButton.AddToManagers(Layer2D);
            StartGameButton.DisplayText = "Start";
            OptionsButton.AddToManagers(Layer2D);
            OptionsButton.DisplayText = "Options";
            OptionsButton.Y = -40f;
            ExitGame.AddToManagers(Layer2D);
            ExitGame.DisplayText = "Exit Game";
            ExitGame.Y = -80f;
            OkCancelInstance.AddToManagers(OkCancelLayer);
            OkCancelInstance.MessageLabelDisplayText = "Exit game?";
            OptionsInstance.AddToManagers(OptionsLayer);
        } // AddToManagersBottomUp
        /// <summary>
        /// Hands each entity over to manual updating; the layers are not touched.
        /// </summary>
        public virtual void ConvertToManuallyUpdated()
        {
            StartGameButton.ConvertToManuallyUpdated();
            OptionsButton.ConvertToManuallyUpdated();
            ExitGame.ConvertToManuallyUpdated();
            OkCancelInstance.ConvertToManuallyUpdated();
            OptionsInstance.ConvertToManuallyUpdated();
        }
        /// <summary>
        /// Keyed only by content manager name. Example: a first call with the global manager name
        /// sets the flag, and a later call with any other name throws before any entity content
        /// loads. The child entity types load their content after the check, then
        /// CustomLoadStaticContent runs.
        /// </summary>
        public static void LoadStaticContent(string contentManagerName)
        {
            if (contentManagerName == FlatRedBall.FlatRedBallServices.GlobalContentManager)
            {
                HasBeenLoadedWithGlobalContentManager = true;
            }
            else if (HasBeenLoadedWithGlobalContentManager)
            {
                throw new Exception("This type has been loaded with a Global content manager, then loaded with a non-global.  This can lead to a lot of bugs");
            }
            RiverGame.Entities.Button.LoadStaticContent(contentManagerName);
            RiverGame.Entities.OkCancel.LoadStaticContent(contentManagerName);
            RiverGame.Entities.Options.LoadStaticContent(contentManagerName);
            CustomLoadStaticContent(contentManagerName);
        }
        #endregion
    
        #region State Interpolation

        public static VariableState LoadingState
        {
            get
            {
                return mLoadingState;
            }
            set
            {
                mLoadingState = value;
            }
        }

        /// <summary>
        /// The setter stores the value first, then sets visibility: MainButtonsVisible shows the
        /// Start and Exit buttons, ExitOkCancelVisible shows only the dialog, and OptionsVisible
        /// shows only the options panel. OptionsButton appears in no case, so it keeps its own
        /// visibility in every state. Uninitialized or an out-of-range value changes nothing.
        /// </summary>
        public VariableState CurrentState
        {
            get
            {
                return mCurrentState;
            }
            set
            {
                mCurrentState = value;
                switch(mCurrentState)
                {
                    case VariableState.MainButtonsVisible:
                        OkCancelInstanceVisible = false;
                        StartGameButtonVisible = true;
                        ExitGameVisible = true;
                        OptionsInstanceVisible = false;
                        break;
                    case VariableState.ExitOkCancelVisible:
                        OkCancelInstanceVisible = true;
                        StartGameButtonVisible = false;
                        ExitGameVisible = false;
                        OptionsInstanceVisible = false;
                        break;
                    case VariableState.OptionsVisible:
                        OkCancelInstanceVisible = false;
                        StartGameButtonVisible = false;
                        ExitGameVisible = false;
                        OptionsInstanceVisible = true;
                        break;
                }
                
            }
        }

        /// <summary>
        /// Builds a MethodInstruction that calls StopStateInterpolation with the target state at
        /// CurrentTime plus secondsToTake and queues it with InstructionManager, so the state
        /// switches all at once at that time. Example: at time 10 with 0.5 seconds, CurrentState
        /// becomes the target at 10.5. The returned instruction is the same object that was queued.
        /// </summary>
        public MethodInstruction<MainMenu> InterpolateToState (VariableState stateToInterpolateTo, double secondsToTake)
        {
            switch(stateToInterpolateTo)
            {
                case VariableState.MainButtonsVisible: 
                    break;
                case VariableState.ExitOkCancelVisible: 
                    break;
                case VariableState.OptionsVisible: 
                    break;
            }
            
     
            // The method to call is given as a name string, so renaming StopStateInterpolation
            // without updating this string would leave the instruction pointing at a missing name.
            var instruction = new FlatRedBall.Instructions.MethodInstruction<MainMenu>( 
                this, "StopStateInterpolation", new object[]{stateToInterpolateTo}, FlatRedBall.TimeManager.CurrentTime + secondsToTake);
            FlatRedBall.Instructions.InstructionManager.Add(instruction);
            return instruction;
        }



        /// <summary>
        /// Applies the final state through CurrentState, so its visibility rules take effect.
        /// </summary>
        public void StopStateInterpolation(VariableState stateToStop)
        {
            switch(stateToStop)
            {
                case VariableState.MainButtonsVisible: 
                    break;
                case VariableState.ExitOkCancelVisible: 
                    break;
                case VariableState.OptionsVisible: 
                    break;
            }
            CurrentState = stateToStop;
        }

        public void InterpolateBetween (VariableState firstState, VariableState secondState, float interpolationValue)
        {
            switch(firstState)
            {
                case VariableState.MainButtonsVisible: 
                    break;
                case VariableState.ExitOkCancelVisible: 
                    break;
                case VariableState.OptionsVisible: 
                    break;
            }
            switch(secondState)
            {
                case VariableState.MainButtonsVisible: 
                    break;
                case VariableState.ExitOkCancelVisible: 
                    break;
                case VariableState.OptionsVisible: 
                    break;
            }
            
        }

        /// <summary>
        /// Casts the int straight to VariableState with no range check; a value outside 0–3 is
        /// stored, but the setter changes no visibility.
        /// </summary>
        public override void MoveToState(int state)
        {
            CurrentState = (VariableState)state;
        }
        /// <summary>
        /// Sets the state before pushing, so the int pushed to ScreenManager's stack is the value
        /// just applied.
        /// </summary>
        public void PushState (VariableState state)
        {
            CurrentState = state;
            ScreenManager.PushStateToStack((int)CurrentState);
        }
        
        #endregion // StateInterpolation
        
        private object GetMember(string memberName)
        {
            return null;
        }

        #region Custom Code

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

        #region Event Handlers

        /// <summary>
        /// Tunnel handlers re-raise the entity event through the matching public event; the null
        /// check is needed because an event with no subscribers is null.
        /// </summary>
        private void OnExitGameClickTunnel(IWindow callingWindow)
        {
            if (ExitGameClick != null)
            {
                ExitGameClick(callingWindow);
            }
        }

        private void OnExitGameClick(IWindow callingWindow)
        {
            CurrentState = VariableState.ExitOkCancelVisible;
        }

        private void OnOptionsButtonClickTunnel(IWindow callingWindow)
        {
            if (OptionsButtonClick != null)
            {
                OptionsButtonClick(callingWindow);
            }
        }

        /// <summary>
        /// Switches to the options panel, then marks a checkbox Checked for each of the Kinect, Wii
        /// and Move flags that is true. A false flag leaves its checkbox state as it was.
        /// </summary>
        private void OnOptionsButtonClick(IWindow callingWindow)
        {
            CurrentState = VariableState.OptionsVisible;
            if (GlobalData.UseKinect)
            {
                OptionsInstance.KinectCheckBoxCurrentState = RiverGame.Entities.CheckBox.VariableState.Checked;
            }
            if (GlobalData.UseWii)
            {
                OptionsInstance.WiiCheckBoxCurrentState = RiverGame.Entities.CheckBox.VariableState.Checked;
            }
            if (GlobalData.UseMove)
            {
                OptionsInstance.MoveCheckBoxCurrentState = RiverGame.Entities.CheckBox.VariableState.Checked;
            }
        }

        private void OnOkCancelInstanceOkClickTunnel(IWindow callingWindow)
        {
            if (OkCancelInstanceOkClick != null)
            {
                OkCancelInstanceOkClick(callingWindow);
            }
        }

        /// <summary>
        /// Confirming the exit dialog ends the game through the engine's Game instance.
        /// </summary>
        private void OnOkCancelInstanceOkClick(IWindow callingWindow)
        {
            FlatRedBall.FlatRedBallServices.Game.Exit();
        }

        private void OnOkCancelInstanceCancelClickTunnel(IWindow callingWindow)
        {
            if (OkCancelInstanceCancelClick != null)
            {
                OkCancelInstanceCancelClick(callingWindow);
            }
        }

        /// <summary>
        /// Cancel returns to the main buttons.
        /// </summary>
        private void OnOkCancelInstanceCancelClick(IWindow callingWindow)
        {
            CurrentState = VariableState.MainButtonsVisible;
        }

        private void OnStartGameButtonClickTunnel(IWindow callingWindow)
        {
            if (StartGameButtonClick != null)
            {
                StartGameButtonClick(callingWindow);
            }
        }

        /// <summary>
        /// Moves to GameScreen, named by its full type name.
        /// </summary>
        private void OnStartGameButtonClick(IWindow callingWindow)
        {
            MoveToScreen(typeof(GameScreen).FullName);
        }

        private void OnOptionsInstanceBackButtonClickTunnel(IWindow callingWindow)
        {
            if (OptionsInstanceBackButtonClick != null)
            {
                OptionsInstanceBackButtonClick(callingWindow);
            }
        }

        private void OnOptionsInstanceBackButtonClick(IWindow callingWindow)
        {
            CurrentState = VariableState.MainButtonsVisible;
        }

        private void OnOptionsInstanceKinectCheckBoxClickTunnel(IWindow callingWindow)
        {
            if (OptionsInstanceKinectCheckBoxClick != null)
            {
                OptionsInstanceKinectCheckBoxClick(callingWindow);
            }
        }

        /// <summary>
        /// Flips GlobalData.UseKinect on each click; the Move and Wii handlers below do the same
        /// for their flags.
        /// </summary>
        private void OnOptionsInstanceKinectCheckBoxClick(IWindow callingWindow)
        {
            if (GlobalData.UseKinect)
            {
                GlobalData.UseKinect = false;
            }
            else
            {
                GlobalData.UseKinect = true;
            }
        }

        private void OnOptionsInstanceMoveCheckBoxClickTunnel(IWindow callingWindow)
        {
            if (OptionsInstanceMoveCheckBoxClick != null)
            {
                OptionsInstanceMoveCheckBoxClick(callingWindow);
            }
        }

        private void OnOptionsInstanceMoveCheckBoxClick(IWindow callingWindow)
        {
            if (GlobalData.UseMove)
            {
                GlobalData.UseMove = false;
            }
            else
            {
                GlobalData.UseMove = true;
            }
        }

        private void OnOptionsInstanceWiiCheckBoxClickTunnel(IWindow callingWindow)
        {
            if (OptionsInstanceWiiCheckBoxClick != null)
            {
                OptionsInstanceWiiCheckBoxClick(callingWindow);
            }
        }

        private void OnOptionsInstanceWiiCheckBoxClick(IWindow callingWindow)
        {
            if (GlobalData.UseWii)
            {
                GlobalData.UseWii = false;
            }
            else
            {
                GlobalData.UseWii = true;
            }
        }

        #endregion
    }
}
