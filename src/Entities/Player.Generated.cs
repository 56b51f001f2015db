/*
 * Builds the player's sprite and a rectangle polygon, attaches both to the player, and handles
 * registration, per-frame updates and removal. At fixed points it hands off to the Custom methods
 * of the partial class. CustomInitialize runs after the sprite is on its layer, and CustomActivity
 * is the whole of Activity. CustomDestroy runs after removal, and CustomLoadStaticContent runs
 * once per static load cycle.
 */
using System;
using FlatRedBall;
using FlatRedBall.Graphics;
using FlatRedBall.Math.Geometry;

namespace RiverGame.Entities
{
    /// <summary>
    /// The player: a sprite one world unit in scale and a collision body of the same size.
    /// </summary>
    public partial class Player : FlatRedBall.PositionedObject, FlatRedBall.Graphics.IDestroyable
    {
        #region Fields
        /// <summary>
        /// Shared by every Player, overwritten by the constructor and LoadStaticContent.
        /// </summary>
        public static string ContentManagerName
        {
            get;
            set;
        }

        private static bool HasBeenLoadedWithGlobalContentManager = false;
        private static object mLockObject = new object();
        private static bool mHasRegisteredUnload = false;
        private static bool IsStaticContentLoaded = false;

        #endregion

        #region Properties

        /// <summary>
        /// Set only inside the class; outside code can read and change the sprite but not replace
        /// it.
        /// </summary>
        public FlatRedBall.Sprite Sprite
        {
            get;
            private set;
        }

        /// <summary>
        /// Built by CreateRectangle(1f, 1f) and attached in PostInitialize so it follows the
        /// player.
        /// </summary>
        public FlatRedBall.Math.Geometry.Polygon Body
        {
            get;
            private set;
        }

        #endregion

        protected FlatRedBall.Graphics.Layer LayerProvidedByContainer = null;

        public Player(string contentManagerName, bool addToManagers) :
                base()
        {
            ContentManagerName = contentManagerName;

            InitializeEntity(addToManagers);
        }

        /// <summary>
        /// Sprite and Body must exist before PostInitialize attaches them.
        /// </summary>
        protected virtual void InitializeEntity(bool addToManagers)
        {
            LoadStaticContent(ContentManagerName);
            Sprite = new FlatRedBall.Sprite();
            Sprite.Name = "PlayerSprite";
            Body = FlatRedBall.Math.Geometry.Polygon.CreateRectangle(1f, 1f);
            Body.Name = "Body";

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
            // Runs after the sprite is on its layer, so custom setup can rely on it being
            // registered.
            CustomInitialize();
        }

        public virtual void Activity()
        {
            CustomActivity();
        }

        public virtual void Destroy()
        {
            FlatRedBall.SpriteManager.RemovePositionedObject(this);

            if (Sprite != null)
            {
                FlatRedBall.SpriteManager.RemoveSprite(Sprite);
            }

            CustomDestroy();
        }

        /// <summary>
        /// Unlike the other entities here, children are attached in this method rather than when
        /// added to managers, so they follow the player even if AddToManagers is never called.
        /// </summary>
        public virtual void PostInitialize()
        {
            Sprite.ScaleX = 1f;
            Sprite.ScaleY = 1f;
            Sprite.AttachTo(this, false);
            Body.AttachTo(this, false);
        }

        public virtual void AddToManagersBottomUp(FlatRedBall.Graphics.Layer layerToAddTo)
        {
            // Only the sprite is put on a layer; it is already attached, so no parent check is
            // needed.
            FlatRedBall.SpriteManager.AddToLayer(Sprite, layerToAddTo);
        }

        public virtual void ConvertToManuallyUpdated()
        {
            this.ForceUpdateDependenciesDeep();
            FlatRedBall.SpriteManager.ConvertToManuallyUpdated(this);
            FlatRedBall.SpriteManager.ConvertToManuallyUpdated(Sprite);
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
                    // Registers once per load cycle and only for a non-global manager.
                    if (!mHasRegisteredUnload && ContentManagerName != FlatRedBallServices.GlobalContentManager)
                    {
                        FlatRedBallServices.GetContentManagerByName(ContentManagerName).AddUnloadMethod("PlayerStaticUnload", UnloadStaticContent);
                        mHasRegisteredUnload = true;
                    }
                }

                // Runs once per load cycle, after unload registration.
                CustomLoadStaticContent(contentManagerName);
            }
        }
        /// <summary>
        /// Clears the load flags so the next load repeats registration and CustomLoadStaticContent.
        /// </summary>
        public static void UnloadStaticContent()
        {
            IsStaticContentLoaded = false;

            mHasRegisteredUnload = false;
        }
    }
}
