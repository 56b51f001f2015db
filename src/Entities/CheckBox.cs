/*
 * A toggle control made of a box sprite, a smaller mark sprite and a TextArial label, moved
 * together as one positioned object. Construction loads shared static content, creates the three
 * children, applies sizes and the Unchecked state in PostInitialize and optionally registers them
 * with the managers, where they are attached at fixed offsets. Activity, called each frame by the
 * owner, flips CurrentState when the box is clicked and then raises Click. The mark's visibility
 * depends on both Visible and CurrentState, and Destroy removes all three children.
 */
using System;
using FlatRedBall;
using FlatRedBall.Graphics;
using FlatRedBall.Gui;

namespace RiverGame.Entities
{
    /// <summary>
    /// A box with a mark shown while Checked and a label. A click flips the state and then raises Click.
    /// </summary>
    public class CheckBox : FlatRedBall.PositionedObject, FlatRedBall.Graphics.IDestroyable, FlatRedBall.Graphics.IVisible, FlatRedBall.Gui.IWindow
    {
        #region Enums

        /// <summary>
        /// Uninitialized is the state only until PostInitialize sets Unchecked; setting it later
        /// leaves the mark sprite as it was.
        /// </summary>
        public enum VariableState
        {
            Uninitialized,
            Checked,
            Unchecked
        }

        #endregion

        #region Fields
        /// <summary>
        /// Shared by every CheckBox; each constructor and LoadStaticContent call overwrites it.
        /// </summary>
        public static string ContentManagerName
        {
            get;
            set;
        }

        private FlatRedBall.Sprite BoxSprite;
        private FlatRedBall.Sprite MarkSprite;
        private RiverGame.Entities.TextArial TextArialInstance;

        /// <summary>
        /// Once a global load has happened it is never reset, so any later non-global load throws.
        /// </summary>
        private static bool HasBeenLoadedWithGlobalContentManager = false;
        private static object mLockObject = new object();
        private static bool mHasRegisteredUnload = false;
        private static bool IsStaticContentLoaded = false;

        /// <summary>
        /// Starts Uninitialized so that the Visible call in PostInitialize hides the mark before
        /// the real state is set.
        /// </summary>
        VariableState mCurrentState = VariableState.Uninitialized;

        #endregion

        #region Properties

        public string DisplayText
        {
            get
            {
                return TextArialInstance.DisplayText;
            }
            set
            {
                TextArialInstance.DisplayText = value;
            }
        }

        public VariableState CurrentState
        {
            get
            {
                return mCurrentState;
            }
            set
            {
                mCurrentState = value;
                // Checked copies mVisible into the mark so a hidden check box stays hidden;
                // Unchecked always hides it; Uninitialized changes nothing.
                switch (mCurrentState)
                {
                    case VariableState.Checked:
                        MarkSprite.Visible = mVisible;
                        break;
                    case VariableState.Unchecked:
                        MarkSprite.Visible = false;
                        break;
                }
            }
        }

        #endregion

        #region Events

        public event FlatRedBall.Gui.WindowEvent Click;

        #endregion

        public virtual bool Visible
        {
            get { return mVisible; }
            set
            {
                mVisible = value;
                BoxSprite.Visible = mVisible;
                // The mark is shown only when the control is visible and Checked; for example,
                // making an Unchecked box visible leaves the mark hidden.
                MarkSprite.Visible = mVisible && mCurrentState == VariableState.Checked;
                TextArialInstance.Visible = mVisible;
            }
        }
        protected bool mVisible = true;

        protected FlatRedBall.Graphics.Layer LayerProvidedByContainer = null;

        public CheckBox(string contentManagerName) :
                this(contentManagerName, true)
        {
        }

        public CheckBox(string contentManagerName, bool addToManagers) :
                base()
        {
            ContentManagerName = contentManagerName;

            InitializeEntity(addToManagers);
        }

        /// <summary>
        /// Children must exist before PostInitialize, since Visible and CurrentState write to them;
        /// managers are added last so the defaults are already in place.
        /// </summary>
        protected virtual void InitializeEntity(bool addToManagers)
        {
            LoadStaticContent(ContentManagerName);
            BoxSprite = new FlatRedBall.Sprite();
            BoxSprite.Name = "BoxSprite";
            MarkSprite = new FlatRedBall.Sprite();
            MarkSprite.Name = "MarkSprite";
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
            // Only the box sprite is hit-tested, so clicking the label does nothing, and a hidden
            // check box ignores clicks.
            if (mVisible && GuiManager.Cursor.PrimaryClick && GuiManager.Cursor.IsOn3D(BoxSprite))
            {
                // The state flips before Click is raised, so handlers read the new value; the flip
                // happens even when nothing is subscribed.
                CurrentState = mCurrentState == VariableState.Checked ? VariableState.Unchecked : VariableState.Checked;
                if (Click != null)
                {
                    Click(this);
                }
            }
        }

        public virtual void Destroy()
        {
            FlatRedBall.SpriteManager.RemovePositionedObject(this);

            if (BoxSprite != null)
            {
                FlatRedBall.SpriteManager.RemoveSprite(BoxSprite);
            }
            if (MarkSprite != null)
            {
                FlatRedBall.SpriteManager.RemoveSprite(MarkSprite);
            }
            if (TextArialInstance != null)
            {
                TextArialInstance.Destroy();
            }
        }

        public virtual void PostInitialize()
        {
            // Visible runs while the state is still Uninitialized, which hides the mark, and the
            // last line then sets Unchecked. Box scale 12 against mark scale 6 makes the mark half
            // the box's size.
            this.Visible = true;
            BoxSprite.ScaleX = 12f;
            BoxSprite.ScaleY = 12f;
            MarkSprite.ScaleX = 6f;
            MarkSprite.ScaleY = 6f;
            CurrentState = VariableState.Unchecked;
        }

        /// <summary>
        /// Moving the check box to the origin makes AttachTo with true store each child's position
        /// as its offset. Box and mark sit 120 units left of the check box and the label 10 units
        /// right, so the label begins 130 units right of the box centre. The saved position is
        /// restored afterwards, and a child that already has a parent keeps it.
        /// </summary>
        public virtual void AddToManagersBottomUp(FlatRedBall.Graphics.Layer layerToAddTo)
        {
            float oldXPosition = this.X;
            float oldYPosition = this.Y;
            float oldZPosition = this.Z;
            this.X = 0f;
            this.Y = 0f;
            this.Z = 0f;
            FlatRedBall.SpriteManager.AddToLayer(BoxSprite, layerToAddTo);
            BoxSprite.X = -120f;
            if (BoxSprite.Parent == null)
            {
                BoxSprite.AttachTo(this, true);
            }
            FlatRedBall.SpriteManager.AddToLayer(MarkSprite, layerToAddTo);
            MarkSprite.X = -120f;
            if (MarkSprite.Parent == null)
            {
                MarkSprite.AttachTo(this, true);
            }
            TextArialInstance.AddToManagers(layerToAddTo);
            TextArialInstance.X = 10f;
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
            // Positions of all children are computed before the engine stops updating them.
            this.ForceUpdateDependenciesDeep();
            FlatRedBall.SpriteManager.ConvertToManuallyUpdated(this);
            FlatRedBall.SpriteManager.ConvertToManuallyUpdated(BoxSprite);
            FlatRedBall.SpriteManager.ConvertToManuallyUpdated(MarkSprite);
            TextArialInstance.ConvertToManuallyUpdated();
        }

        public static void LoadStaticContent(string contentManagerName)
        {
            ContentManagerName = contentManagerName;
            // The check is by name; after a global load any non-global load throws.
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
                    // Only a non-global manager gets the unload callback, and only once per load
                    // cycle, so no duplicate callbacks are added.
                    if (!mHasRegisteredUnload && ContentManagerName != FlatRedBallServices.GlobalContentManager)
                    {
                        FlatRedBallServices.GetContentManagerByName(ContentManagerName).AddUnloadMethod("CheckBoxStaticUnload", UnloadStaticContent);
                        mHasRegisteredUnload = true;
                    }
                }

                // The label's static content is loaded with the same manager name.
                RiverGame.Entities.TextArial.LoadStaticContent(contentManagerName);
            }
        }
        /// <summary>
        /// Resets only the load flags so the next LoadStaticContent registers again.
        /// </summary>
        public static void UnloadStaticContent()
        {
            IsStaticContentLoaded = false;

            mHasRegisteredUnload = false;
        }
    }
}
