/*
 * Builds and runs the GameScreen: it loads three scenes, creates the OkCancel, Player and Score
 * entities and two pixel-coordinate layers, and passes the dialog's click events on to screen
 * events. Initialize loads static content, loads and names everything, hooks the click handlers,
 * runs PostInitialize and the base Initialize, and then, when asked, AddToManagers creates the
 * layers before placing content on them and calls CustomInitialize last. Activity updates the
 * entities unless paused, runs CustomActivity and manages the scenes every frame, and Destroy
 * takes the same pieces down. A VariableState value controls whether the dialog is shown.
 */
using FlatRedBall;
using FlatRedBall.Instructions;
using FlatRedBall.Graphics.Animation;
using FlatRedBall.Graphics;
using FlatRedBall.Screens;
using System;
using Microsoft.Xna.Framework.Input;
using RiverGame.Entities;

namespace RiverGame.Screens
{
    public partial class GameScreen : Screen
    {
        #region Fields

        /// <summary>
        /// Loaded in Initialize and added to the screen's own layer in AddToManagersBottomUp.
        /// </summary>
        FlatRedBall.Scene GameScreenBackground;
        /// <summary>
        /// The sprites of this scene become the collision shapes in BuildAndPlacePolygons.
        /// </summary>
        FlatRedBall.Scene GameScreenBackgroundCollision;
        FlatRedBall.Scene PlayerScene;
        /// <summary>
        /// Dialog whose Ok and Cancel clicks are handled here and raised again as the screen events
        /// below.
        /// </summary>
        OkCancel OkCancelInstance;
        /// <summary>
        /// Created in AddToManagers, not in Initialize, so it stays null until the screen is added
        /// to managers; Destroy checks for that.
        /// </summary>
        FlatRedBall.Graphics.Layer Layer2D;
        Player PlayerInstance;
        Score ScoreInstance;
        /// <summary>
        /// Layer for the score display, created alongside Layer2D.
        /// </summary>
        FlatRedBall.Graphics.Layer HudLayer;

        /// <summary>
        /// Set once any load uses the global content manager; after that, a load with another
        /// manager throws in LoadStaticContent.
        /// </summary>
        static bool HasBeenLoadedWithGlobalContentManager = false;
        /// <summary>
        /// Only read and written through the LoadingState property.
        /// </summary>
        static VariableState mLoadingState = VariableState.Uninitialized;

        #endregion

        #region Events

        /// <summary>
        /// Raised by OnOkCancelInstanceOkClickTunnel, after the screen's own Ok handler has run.
        /// </summary>
        public event FlatRedBall.Gui.WindowEvent OkCancelInstanceOkClick;

        public event FlatRedBall.Gui.WindowEvent OkCancelInstanceCancelClick;

        #endregion

        #region Enums

        /// <summary>
        /// Uninitialized matches no case in the CurrentState setter, so moving to it changes
        /// nothing but the stored value.
        /// </summary>
        public enum VariableState
        {
            Uninitialized,
            OkCancelVisible,
            GameScreenVisible
        }

        #endregion

        #region State Properties

        /// <summary>
        /// Backing value for CurrentState; assign through the property so that the dialog's
        /// visibility follows.
        /// </summary>
        VariableState mCurrentState = VariableState.Uninitialized;
        /// <summary>
        /// Reads and writes the dialog directly, so it throws if used before Initialize has created
        /// OkCancelInstance.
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

        #endregion

        #region Methods

        public GameScreen()
            : base("GameScreen")
        {
        }

        /// <summary>
        /// Order matters: static content first, then scenes and entities, then handlers, then
        /// PostInitialize, the base Initialize and, optionally, adding to managers.
        /// </summary>
        public override void Initialize(bool addToManagers)
        {
            // Runs first so that the global/non-global content-manager check throws before
            // anything is loaded.
            LoadStaticContent(ContentManagerName);
            GameScreenBackground = FlatRedBall.FlatRedBallServices.Load<FlatRedBall.Scene>(@"content/screens/gamescreenbackground.scnx", ContentManagerName);
            GameScreenBackgroundCollision = FlatRedBall.FlatRedBallServices.Load<FlatRedBall.Scene>(@"content/screens/gamescreenbackgroundcollision.scnx", ContentManagerName);
            PlayerScene = FlatRedBall.FlatRedBallServices.Load<FlatRedBall.Scene>(@"content/screens/playerscene.scnx", ContentManagerName);
            OkCancelInstance = new OkCancel(ContentManagerName, false);
            OkCancelInstance.Name = "OkCancelInstance";
            PlayerInstance = new Player(ContentManagerName, false);
            PlayerInstance.Name = "PlayerInstance";
            ScoreInstance = new Score(ContentManagerName, false);
            ScoreInstance.Name = "ScoreInstance";


            // Each click has two handlers; multicast delegates run in the order they were added,
            // so the screen's own handler runs before the event is passed on.
            OkCancelInstance.OkClick += OnOkCancelInstanceOkClick;
            OkCancelInstance.OkClick += OnOkCancelInstanceOkClickTunnel;
            OkCancelInstance.CancelClick += OnOkCancelInstanceCancelClick;
            OkCancelInstance.CancelClick += OnOkCancelInstanceCancelClickTunnel;

            // Sets visibility to true and then the GameScreenVisible state sets it back to false,
            // so the dialog starts hidden with its message text already set.
            PostInitialize();
            base.Initialize(addToManagers);
            // With false, nothing is drawn or managed until AddToManagers is called separately.
            if (addToManagers)
            {
                AddToManagers();
            }
        }

        public override void AddToManagers()
        {
            // The layers must exist before AddToManagersBottomUp, which places the dialog and the
            // score on them.
            Layer2D = FlatRedBall.SpriteManager.AddLayer();
            Layer2D.UsePixelCoordinates();
            HudLayer = FlatRedBall.SpriteManager.AddLayer();
            HudLayer.UsePixelCoordinates();
            AddToManagersBottomUp();
            // Runs last because it reads PlayerInstance.Y and the collision scene's sprites, which
            // must already be loaded and added.
            CustomInitialize();
        }

        public override void Activity(bool firstTimeCalled)
        {
            // While paused the three entities get no Activity call, but the scenes below are still
            // managed.
            if (!IsPaused)
            {

                OkCancelInstance.Activity();
                PlayerInstance.Activity();
                ScoreInstance.Activity();
            }
            base.Activity(firstTimeCalled);
            // CustomActivity runs even while paused, which lets its Escape handling unpause the
            // screen.
            if (!IsActivityFinished)
            {
                CustomActivity(firstTimeCalled);
            }
            GameScreenBackground.ManageAll();
            GameScreenBackgroundCollision.ManageAll();
            PlayerScene.ManageAll();
        }

        /// <summary>
        /// Each entity and layer is null-checked, since AddToManagers may never have run; the
        /// scenes are assumed loaded.
        /// </summary>
        public override void Destroy()
        {
            if (OkCancelInstance != null)
            {
                OkCancelInstance.Destroy();
            }
            if (Layer2D != null)
            {
                FlatRedBall.SpriteManager.RemoveLayer(Layer2D);
            }
            if (PlayerInstance != null)
            {
                PlayerInstance.Destroy();
            }
            if (ScoreInstance != null)
            {
                ScoreInstance.Destroy();
            }
            if (HudLayer != null)
            {
                FlatRedBall.SpriteManager.RemoveLayer(HudLayer);
            }

            // The argument is true only when the screen's content manager is not the global one.
            GameScreenBackground.RemoveFromManagers(ContentManagerName != FlatRedBall.FlatRedBallServices.GlobalContentManager);
            GameScreenBackgroundCollision.RemoveFromManagers(ContentManagerName != FlatRedBall.FlatRedBallServices.GlobalContentManager);
            PlayerScene.RemoveFromManagers(ContentManagerName != FlatRedBall.FlatRedBallServices.GlobalContentManager);
            base.Destroy();
            // Runs after the base Destroy; it shuts down any input devices still started.
            CustomDestroy();
        }

        public virtual void PostInitialize()
        {
            OkCancelInstanceVisible = true;
            this.CurrentState = VariableState.GameScreenVisible;
            OkCancelInstance.MessageLabelDisplayText = "Exit current game?";
        }

        /// <summary>
        /// The scenes, the player and the score use the base screen layer or HudLayer, while the
        /// dialog sits on the pixel-coordinate Layer2D.
        /// </summary>
        public virtual void AddToManagersBottomUp()
        {
            GameScreenBackground.AddToManagers(mLayer);
            GameScreenBackgroundCollision.AddToManagers(mLayer);
            PlayerScene.AddToManagers(mLayer);
            OkCancelInstance.AddToManagers(Layer2D);
            // The message text is set again after the dialog has been added to managers.
            OkCancelInstance.MessageLabelDisplayText = "Exit current game?";
            PlayerInstance.AddToManagers(mLayer);
            ScoreInstance.AddToManagers(HudLayer);
        }

        public virtual void ConvertToManuallyUpdated()
        {
            GameScreenBackground.ConvertToManuallyUpdated();
            GameScreenBackgroundCollision.ConvertToManuallyUpdated();
            PlayerScene.ConvertToManuallyUpdated();
            OkCancelInstance.ConvertToManuallyUpdated();
            PlayerInstance.ConvertToManuallyUpdated();
            ScoreInstance.ConvertToManuallyUpdated();
        }

        /// <summary>
        /// Loading with the global manager first and then another throws; the reverse order is
        /// allowed. Every entity's static content is loaded with the same manager.
        /// </summary>
        public static void LoadStaticContent(string contentManagerName)
        {
            if (contentManagerName == FlatRedBall.FlatRedBallServices.GlobalContentManager)
            {
                HasBeenLoadedWithGlobalContentManager = true;
            }
            else if (HasBeenLoadedWithGlobalContentManager)
            {
                throw new System.Exception("This type has been loaded with a Global content manager, then loaded with a non-global.  This can lead to a lot of bugs");
            }
            OkCancel.LoadStaticContent(contentManagerName);
            Player.LoadStaticContent(contentManagerName);
            Score.LoadStaticContent(contentManagerName);
            CustomLoadStaticContent(contentManagerName);
        }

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
        /// The setter stores the new value before switching on it, so handlers that read
        /// CurrentState already see the new state.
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
					case VariableState.OkCancelVisible:
                        
						OkCancelInstanceVisible = true;

		
						break;
					case VariableState.GameScreenVisible:
                        
						OkCancelInstanceVisible = false;

		
						break;
				}
			}
		}

        /// <summary>
        /// Nothing is blended here; the method only schedules StopStateInterpolation by name to run
        /// at the current time plus secondsToTake. For example, at time 10 with 0.5 seconds the
        /// state is set at 10.5. The returned instruction lets callers keep a handle on it.
        /// </summary>
        public MethodInstruction<GameScreen> InterpolateToState (VariableState stateToInterpolateTo, double secondsToTake)
        {
            switch(stateToInterpolateTo)
            {
                case VariableState.OkCancelVisible:
                    break;
                case VariableState.GameScreenVisible:
                    break;
            }


            MethodInstruction<GameScreen> instruction = 
                new MethodInstruction<GameScreen>(this, "StopStateInterpolation", 
                    new object[] { stateToInterpolateTo }, 
                    FlatRedBall.TimeManager.CurrentTime + secondsToTake);
            
            FlatRedBall.Instructions.InstructionManager.Add(instruction);
            
            return instruction;
        }

        /// <summary>
        /// Reached through the instruction from InterpolateToState; setting CurrentState applies
        /// the target state's visibility.
        /// </summary>
        public void StopStateInterpolation (VariableState stateToStop)
        {
            switch(stateToStop)
            {
                case VariableState.OkCancelVisible:
                    break;
                case VariableState.GameScreenVisible:
                    break;
            }

            CurrentState = stateToStop;
        }
        
        public void InterpolateBetween (VariableState firstState, VariableState secondState, float interpolationValue)
        {
            switch(firstState)
            {
                case VariableState.OkCancelVisible:
                    break;
                case VariableState.GameScreenVisible:
                    break;
            }

            switch(secondState)
            {
                case VariableState.OkCancelVisible:
                    break;
                case VariableState.GameScreenVisible:
                    break;
            }
        }

        /// <summary>
        /// Casts the number straight to the enum: 0 is Uninitialized, 1 OkCancelVisible, 2
        /// GameScreenVisible.
        /// </summary>
        public override void MoveToState(int state)
        {
            CurrentState = (VariableState)state;
        }

        /// <summary>
        /// The state is applied first, and only then its number is pushed onto the ScreenManager
        /// stack.
        /// </summary>
        public void PushState(VariableState state)
        {
            CurrentState = state;
            ScreenManager.PushStateToStack((int)CurrentState);
        }

        /// <summary>
        /// The null check skips raising when no outside code has subscribed.
        /// </summary>
        void OnOkCancelInstanceOkClickTunnel(FlatRedBall.Gui.IWindow callingWindow)
        {
            if (this.OkCancelInstanceOkClick != null)
            {
                OkCancelInstanceOkClick(callingWindow);
            }
        }

        void OnOkCancelInstanceCancelClickTunnel(FlatRedBall.Gui.IWindow callingWindow)
        {
            if (this.OkCancelInstanceCancelClick != null)
            {
                OkCancelInstanceCancelClick(callingWindow);
            }
        }
        #endregion

        private System.Object GetMember(string memberName)
        {
            return null;
        }

    }
}
