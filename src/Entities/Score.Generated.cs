/*
 * Shows an integer score as a Text object that moves with this positioned object. Construction
 * loads static content, creates the text, then sets the score to 0 and the text position in
 * PostInitialize. It optionally puts the text on a layer and attaches it, after which
 * CustomInitialize runs. Writing Score1 updates the displayed string at once, Activity defers to
 * CustomActivity, and Destroy removes the text before CustomDestroy.
 */
using System;
using FlatRedBall;
using FlatRedBall.Graphics;

namespace RiverGame.Entities
{
    /// <summary>
    /// The HUD: Score1 shown as text at the top left of a pixel layer.
    /// </summary>
    public partial class Score : FlatRedBall.PositionedObject, FlatRedBall.Graphics.IDestroyable
    {
        #region Fields
        /// <summary>
        /// Shared by every Score, overwritten by the constructor and LoadStaticContent.
        /// </summary>
        public static string ContentManagerName
        {
            get;
            set;
        }

        private FlatRedBall.Graphics.Text ScoreText;
        /// <summary>
        /// Backing value for Score1; the text is rewritten only through that setter.
        /// </summary>
        private int mScore1;

        private static bool HasBeenLoadedWithGlobalContentManager = false;
        private static object mLockObject = new object();
        private static bool mHasRegisteredUnload = false;
        private static bool IsStaticContentLoaded = false;

        #endregion

        #region Properties

        public int Score1
        {
            get
            {
                return mScore1;
            }
            set
            {
                // The text is regenerated on every write: 1250 shows "1250" and -5 shows "-5".
                // Writing the same value again still rewrites the text.
                mScore1 = value;
                ScoreText.DisplayText = value.ToString();
            }
        }

        #endregion

        protected FlatRedBall.Graphics.Layer LayerProvidedByContainer = null;

        public Score(string contentManagerName, bool addToManagers) :
                base()
        {
            ContentManagerName = contentManagerName;

            InitializeEntity(addToManagers);
        }

        /// <summary>
        /// ScoreText has to exist before PostInitialize writes Score1 and the text position.
        /// </summary>
        protected virtual void InitializeEntity(bool addToManagers)
        {
            LoadStaticContent(ContentManagerName);
            ScoreText = new FlatRedBall.Graphics.Text();
            ScoreText.Name = "ScoreText";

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
            CustomInitialize();
        }

        public virtual void Activity()
        {
            CustomActivity();
        }

        public virtual void Destroy()
        {
            FlatRedBall.SpriteManager.RemovePositionedObject(this);

            if (ScoreText != null)
            {
                FlatRedBall.Graphics.TextManager.RemoveText(ScoreText);
            }

            CustomDestroy();
        }

        public virtual void PostInitialize()
        {
            // The display shows "0" from the start; -450, 330 are set on the text before it is
            // attached.
            Score1 = 0;
            ScoreText.X = -450f;
            ScoreText.Y = 330f;
        }

        public virtual void AddToManagersBottomUp(FlatRedBall.Graphics.Layer layerToAddTo)
        {
            FlatRedBall.Graphics.TextManager.AddToLayer(ScoreText, layerToAddTo);
            // AttachTo with true derives the text's offset from its own position and the Score's
            // position at that moment; a text that already has a parent keeps it.
            if (ScoreText.Parent == null)
            {
                ScoreText.AttachTo(this, true);
            }
        }

        public virtual void ConvertToManuallyUpdated()
        {
            // Positions are brought up to date before the engine stops updating them.
            this.ForceUpdateDependenciesDeep();
            FlatRedBall.SpriteManager.ConvertToManuallyUpdated(this);
            FlatRedBall.SpriteManager.ConvertToManuallyUpdated(ScoreText);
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
                    // Only a non-global manager gets the unload callback, registered once per load
                    // cycle.
                    if (!mHasRegisteredUnload && ContentManagerName != FlatRedBallServices.GlobalContentManager)
                    {
                        FlatRedBallServices.GetContentManagerByName(ContentManagerName).AddUnloadMethod("ScoreStaticUnload", UnloadStaticContent);
                        mHasRegisteredUnload = true;
                    }
                }

                // Custom static loading runs once per cycle, after registration.
                CustomLoadStaticContent(contentManagerName);
            }
        }
        /// <summary>
        /// Resets the flags so the next load runs registration and CustomLoadStaticContent again.
        /// </summary>
        public static void UnloadStaticContent()
        {
            IsStaticContentLoaded = false;

            mHasRegisteredUnload = false;
        }
    }
}
