/*
 * Wraps a single Text object in a positioned object so other entities can attach and move a label
 * as one piece. Button and CheckBox create it without adding it to managers and add it themselves
 * from their own AddToManagersBottomUp, passing their layer. DisplayText and Visible forward to
 * the text, Activity has no body, and Destroy removes both the object and the text.
 */
using System;
using FlatRedBall;
using FlatRedBall.Graphics;

namespace RiverGame.Entities
{
    /// <summary>
    /// A line of text, drawn centred on the entity.
    /// </summary>
    public class TextArial : FlatRedBall.PositionedObject, FlatRedBall.Graphics.IDestroyable, FlatRedBall.Graphics.IVisible
    {
        #region Fields
        /// <summary>
        /// Shared by every TextArial and overwritten by each constructor and LoadStaticContent
        /// call, including those made by Button and CheckBox.
        /// </summary>
        public static string ContentManagerName
        {
            get;
            set;
        }

        private FlatRedBall.Graphics.Text TextInstance;

        private static bool HasBeenLoadedWithGlobalContentManager = false;
        private static object mLockObject = new object();
        private static bool mHasRegisteredUnload = false;
        private static bool IsStaticContentLoaded = false;

        #endregion

        #region Properties

        /// <summary>
        /// Forwards to the text and stores nothing itself, so it relies on the text created in
        /// InitializeEntity.
        /// </summary>
        public string DisplayText
        {
            get
            {
                return TextInstance.DisplayText;
            }
            set
            {
                TextInstance.DisplayText = value;
            }
        }

        #endregion

        public virtual bool Visible
        {
            get { return mVisible; }
            // The flag is kept so Visible can be read back; the text is updated on every set.
            set
            {
                mVisible = value;
                TextInstance.Visible = mVisible;
            }
        }
        protected bool mVisible = true;

        protected FlatRedBall.Graphics.Layer LayerProvidedByContainer = null;

        public TextArial(string contentManagerName) :
                this(contentManagerName, true)
        {
        }

        public TextArial(string contentManagerName, bool addToManagers) :
                base()
        {
            ContentManagerName = contentManagerName;

            InitializeEntity(addToManagers);
        }

        /// <summary>
        /// The text must exist before PostInitialize sets Visible on it.
        /// </summary>
        protected virtual void InitializeEntity(bool addToManagers)
        {
            LoadStaticContent(ContentManagerName);
            TextInstance = new FlatRedBall.Graphics.Text();
            TextInstance.Name = "TextInstance";

            PostInitialize();
            if (addToManagers)
            {
                AddToManagers(null);
            }
        }

        /// <summary>
        /// Containing entities call this with their layer, so the text lands on the same layer as
        /// their sprites.
        /// </summary>
        public virtual void AddToManagers(FlatRedBall.Graphics.Layer layerToAddTo)
        {
            LayerProvidedByContainer = layerToAddTo;
            FlatRedBall.SpriteManager.AddPositionedObject(this);
            AddToManagersBottomUp(layerToAddTo);
        }

        /// <summary>
        /// Left empty; containers call it every frame, so logic added here runs once per frame per
        /// label.
        /// </summary>
        public virtual void Activity()
        {
        }

        public virtual void Destroy()
        {
            FlatRedBall.SpriteManager.RemovePositionedObject(this);

            if (TextInstance != null)
            {
                FlatRedBall.Graphics.TextManager.RemoveText(TextInstance);
            }
        }

        public virtual void PostInitialize()
        {
            this.Visible = true;
        }

        public virtual void AddToManagersBottomUp(FlatRedBall.Graphics.Layer layerToAddTo)
        {
            // AttachTo with false keeps the text's relative position unchanged when it is attached
            // to the entity.
            FlatRedBall.Graphics.TextManager.AddToLayer(TextInstance, layerToAddTo);
            if (TextInstance.Parent == null)
            {
                TextInstance.AttachTo(this, false);
            }
        }

        public virtual void ConvertToManuallyUpdated()
        {
            this.ForceUpdateDependenciesDeep();
            FlatRedBall.SpriteManager.ConvertToManuallyUpdated(this);
            FlatRedBall.SpriteManager.ConvertToManuallyUpdated(TextInstance);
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
                    // The unload callback is registered once per load cycle, and only for a
                    // non-global manager.
                    if (!mHasRegisteredUnload && ContentManagerName != FlatRedBallServices.GlobalContentManager)
                    {
                        FlatRedBallServices.GetContentManagerByName(ContentManagerName).AddUnloadMethod("TextArialStaticUnload", UnloadStaticContent);
                        mHasRegisteredUnload = true;
                    }
                }
            }
        }
        /// <summary>
        /// Clears the flags so a later load registers the callback again.
        /// </summary>
        public static void UnloadStaticContent()
        {
            IsStaticContentLoaded = false;

            mHasRegisteredUnload = false;
        }
    }
}
