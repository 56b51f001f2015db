/*
 * A panel made of one sprite that moves with this positioned object and whose size is read and
 * written through ScaleX and ScaleY. Construction loads static content, creates the sprite and
 * makes it visible. Unless told not to, it then adds the sprite to the managers and attaches it.
 * Activity has no body, and Destroy removes the object and its sprite.
 */
using System;
using FlatRedBall;
using FlatRedBall.Graphics;

namespace RiverGame.Entities
{
    /// <summary>
    /// The panel behind a dialog; ScaleX and ScaleY are its half size in pixels.
    /// </summary>
    public class Frame : FlatRedBall.PositionedObject, FlatRedBall.Graphics.IDestroyable, FlatRedBall.Graphics.IVisible
    {
        #region Fields
        /// <summary>
        /// Shared by every Frame and overwritten by each constructor and LoadStaticContent call.
        /// </summary>
        public static string ContentManagerName
        {
            get;
            set;
        }

        private FlatRedBall.Sprite FrameSprite;

        private static bool HasBeenLoadedWithGlobalContentManager = false;
        private static object mLockObject = new object();
        private static bool mHasRegisteredUnload = false;
        private static bool IsStaticContentLoaded = false;

        #endregion

        #region Properties

        /// <summary>
        /// Forwards to the sprite; PostInitialize sets no default, so the sprite keeps its own
        /// scale until a caller sets one.
        /// </summary>
        public float ScaleX
        {
            get
            {
                return FrameSprite.ScaleX;
            }
            set
            {
                FrameSprite.ScaleX = value;
            }
        }
        /// <summary>
        /// Same forwarding as ScaleX for the vertical half size; for example, ScaleY 100 gives a
        /// panel 200 units tall.
        /// </summary>
        public float ScaleY
        {
            get
            {
                return FrameSprite.ScaleY;
            }
            set
            {
                FrameSprite.ScaleY = value;
            }
        }

        #endregion

        /// <summary>
        /// Forwards only to the sprite, the frame's single child.
        /// </summary>
        public virtual bool Visible
        {
            get { return mVisible; }
            set
            {
                mVisible = value;
                FrameSprite.Visible = mVisible;
            }
        }
        protected bool mVisible = true;

        protected FlatRedBall.Graphics.Layer LayerProvidedByContainer = null;

        public Frame(string contentManagerName) :
                this(contentManagerName, true)
        {
        }

        public Frame(string contentManagerName, bool addToManagers) :
                base()
        {
            ContentManagerName = contentManagerName;

            InitializeEntity(addToManagers);
        }

        /// <summary>
        /// The sprite is created before PostInitialize because Visible writes to it.
        /// </summary>
        protected virtual void InitializeEntity(bool addToManagers)
        {
            LoadStaticContent(ContentManagerName);
            FrameSprite = new FlatRedBall.Sprite();
            FrameSprite.Name = "FrameSprite";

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
        }

        public virtual void Destroy()
        {
            FlatRedBall.SpriteManager.RemovePositionedObject(this);

            if (FrameSprite != null)
            {
                FlatRedBall.SpriteManager.RemoveSprite(FrameSprite);
            }
        }

        public virtual void PostInitialize()
        {
            this.Visible = true;
        }

        /// <summary>
        /// Unlike Button and CheckBox, the frame is not moved to the origin here; AttachTo with
        /// false keeps the sprite's relative position unchanged, so no save and restore of position
        /// is needed.
        /// </summary>
        public virtual void AddToManagersBottomUp(FlatRedBall.Graphics.Layer layerToAddTo)
        {
            FlatRedBall.SpriteManager.AddToLayer(FrameSprite, layerToAddTo);
            if (FrameSprite.Parent == null)
            {
                FrameSprite.AttachTo(this, false);
            }
        }

        public virtual void ConvertToManuallyUpdated()
        {
            // Dependencies are updated first so the sprite's final position is computed before the
            // engine stops updating it.
            this.ForceUpdateDependenciesDeep();
            FlatRedBall.SpriteManager.ConvertToManuallyUpdated(this);
            FlatRedBall.SpriteManager.ConvertToManuallyUpdated(FrameSprite);
        }

        public static void LoadStaticContent(string contentManagerName)
        {
            ContentManagerName = contentManagerName;
            // The check is by name; a global load marks the type for good, and a later non-global
            // load throws.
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
                    // Registered once per load cycle and only for a non-global manager, so
                    // unloading that manager resets the flags through UnloadStaticContent.
                    if (!mHasRegisteredUnload && ContentManagerName != FlatRedBallServices.GlobalContentManager)
                    {
                        FlatRedBallServices.GetContentManagerByName(ContentManagerName).AddUnloadMethod("FrameStaticUnload", UnloadStaticContent);
                        mHasRegisteredUnload = true;
                    }
                }
            }
        }
        /// <summary>
        /// Leaves HasBeenLoadedWithGlobalContentManager set.
        /// </summary>
        public static void UnloadStaticContent()
        {
            IsStaticContentLoaded = false;

            mHasRegisteredUnload = false;
        }
    }
}
