/*
 * Wraps a background sprite and a TextArial label into one clickable control that the engine moves
 * as a single positioned object. Construction loads shared static content, builds both children
 * and applies defaults in PostInitialize. Unless told not to, it then registers everything with
 * the managers, where the children are attached to the button. Each frame the owner calls
 * Activity, which tests the cursor against the background sprite and raises Click. Setting
 * DisplayText resizes the background to fit, and Destroy removes the button and both children.
 */
using System;
using FlatRedBall;
using FlatRedBall.Graphics;
using FlatRedBall.Gui;

namespace RiverGame.Entities
{
    /// <summary>
    /// A labelled background sprite that raises Click when the cursor's primary click lands on it.
    /// </summary>
    public class Button : FlatRedBall.PositionedObject, FlatRedBall.Graphics.IDestroyable, FlatRedBall.Graphics.IVisible, FlatRedBall.Gui.IWindow
    {
        #region Fields
        /// <summary>
        /// Static, so every Button shares it: each constructor and LoadStaticContent call
        /// overwrites it with the latest name.
        /// </summary>
        public static string ContentManagerName
        {
            get;
            set;
        }

        private FlatRedBall.Sprite ButtonSprite;
        private RiverGame.Entities.TextArial TextArialInstance;

        /// <summary>
        /// Set once any load uses the global content manager and never cleared, so from then on a
        /// load with any other manager throws.
        /// </summary>
        private static bool HasBeenLoadedWithGlobalContentManager = false;
        private static object mLockObject = new object();
        private static bool mHasRegisteredUnload = false;
        /// <summary>
        /// Guards LoadStaticContent so unload registration and the label's static load run once per
        /// load cycle; UnloadStaticContent clears it.
        /// </summary>
        private static bool IsStaticContentLoaded = false;

        #endregion

        #region Properties

        /// <summary>
        /// The background is sized for the label.
        /// </summary>
        public string DisplayText
        {
            get
            {
                return TextArialInstance.DisplayText;
            }
            set
            {
                TextArialInstance.DisplayText = value;
                // Width grows by 6 per character on a base of 10: "Play" has 4 characters, so
                // ScaleX becomes 10 + 24 = 34, and an empty string leaves 10. The label text is
                // set before the width is computed.
                ButtonSprite.ScaleX = 10f + 6f * value.Length;
            }
        }

        #endregion

        #region Events

        public event FlatRedBall.Gui.WindowEvent Click;

        #endregion

        public virtual bool Visible
        {
            get { return mVisible; }
            // Pushes the flag to both children so hiding the button hides sprite and label
            // together; Activity also reads mVisible, so a hidden button never raises Click.
            set
            {
                mVisible = value;
                ButtonSprite.Visible = mVisible;
                TextArialInstance.Visible = mVisible;
            }
        }
        protected bool mVisible = true;

        protected FlatRedBall.Graphics.Layer LayerProvidedByContainer = null;

        public Button(string contentManagerName) :
                this(contentManagerName, true)
        {
        }

        public Button(string contentManagerName, bool addToManagers) :
                base()
        {
            ContentManagerName = contentManagerName;

            InitializeEntity(addToManagers);
        }

        /// <summary>
        /// Order matters: PostInitialize sets Visible, which writes to both children, so they must
        /// exist first; adding to managers comes last so the defaults are in place when they are
        /// registered.
        /// </summary>
        protected virtual void InitializeEntity(bool addToManagers)
        {
            LoadStaticContent(ContentManagerName);
            ButtonSprite = new FlatRedBall.Sprite();
            ButtonSprite.Name = "ButtonSprite";
            TextArialInstance = new RiverGame.Entities.TextArial(ContentManagerName, false);
            TextArialInstance.Name = "TextArialInstance";

            PostInitialize();
            if (addToManagers)
            {
                AddToManagers(null);
            }
        }

        public virtual void AddToManagers(FlatRedBall.Graphics.Layer layerToAddTo)
        {
            LayerProvidedByContainer = layerToAddTo;
            FlatRedBall.SpriteManager.AddPositionedObject(this);
            AddToManagersBottomUp(layerToAddTo);
        }

        public virtual void Activity()
        {
            TextArialInstance.Activity();
            // Click fires only when the button is visible, has a subscriber, the primary button
            // clicked this frame, and the cursor is over the background sprite; the label itself
            // is not hit-tested.
            if (mVisible && Click != null && GuiManager.Cursor.PrimaryClick && GuiManager.Cursor.IsOn3D(ButtonSprite))
            {
                Click(this);
            }
        }

        public virtual void Destroy()
        {
            FlatRedBall.SpriteManager.RemovePositionedObject(this);

            if (ButtonSprite != null)
            {
                FlatRedBall.SpriteManager.RemoveSprite(ButtonSprite);
            }
            if (TextArialInstance != null)
            {
                TextArialInstance.Destroy();
            }
        }

        public virtual void PostInitialize()
        {
            this.Visible = true;
            ButtonSprite.ScaleY = 16f;
        }

        /// <summary>
        /// The button is moved to the origin while children are attached, so any offset AttachTo
        /// derives from absolute positions equals the child's own position; the saved position is
        /// then restored. The Parent checks keep a child that already has a parent from being
        /// re-parented.
        /// </summary>
        public virtual void AddToManagersBottomUp(FlatRedBall.Graphics.Layer layerToAddTo)
        {
            float oldXPosition = this.X;
            float oldYPosition = this.Y;
            float oldZPosition = this.Z;
            this.X = 0f;
            this.Y = 0f;
            this.Z = 0f;
            FlatRedBall.SpriteManager.AddToLayer(ButtonSprite, layerToAddTo);
            if (ButtonSprite.Parent == null)
            {
                ButtonSprite.AttachTo(this, false);
            }
            TextArialInstance.AddToManagers(layerToAddTo);
            if (TextArialInstance.Parent == null)
            {
                TextArialInstance.AttachTo(this, true);
            }
            this.X = oldXPosition;
            this.Y = oldYPosition;
            this.Z = oldZPosition;
        }

        public virtual void ConvertToManuallyUpdated()
        {
            // Dependencies are brought up to date first so the children's final positions are
            // computed before the engine stops updating them.
            this.ForceUpdateDependenciesDeep();
            FlatRedBall.SpriteManager.ConvertToManuallyUpdated(this);
            FlatRedBall.SpriteManager.ConvertToManuallyUpdated(ButtonSprite);
            TextArialInstance.ConvertToManuallyUpdated();
        }

        public static void LoadStaticContent(string contentManagerName)
        {
            ContentManagerName = contentManagerName;
            // The global case is decided by comparing names, not manager objects.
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
                lock (mLockObject)
                {
                    // Registration happens only for a non-global manager, so unloading that
                    // manager calls UnloadStaticContent and the next load registers again.
                    if (!mHasRegisteredUnload && ContentManagerName != FlatRedBallServices.GlobalContentManager)
                    {
                        FlatRedBallServices.GetContentManagerByName(ContentManagerName).AddUnloadMethod("ButtonStaticUnload", UnloadStaticContent);
                        mHasRegisteredUnload = true;
                    }
                }

                RiverGame.Entities.TextArial.LoadStaticContent(contentManagerName);
            }
        }
        /// <summary>
        /// Clears only the load flags; HasBeenLoadedWithGlobalContentManager stays set.
        /// </summary>
        public static void UnloadStaticContent()
        {
            IsStaticContentLoaded = false;

            mHasRegisteredUnload = false;
        }
    }
}
