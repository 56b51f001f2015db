/*
 * Screens are made from a type name by reflection and are run once a frame through RunActivity,
 * which tells Activity whether it is the first call. MoveToScreen only records the next screen's
 * name and marks the screen finished; whatever runs the screen acts on that. An owner runs its
 * popups from its own Activity, and a finished popup ends the owner with the popup's next screen.
 * Destroy tears down the popups first, then detaches from the owner, removes only a layer that
 * LoadPopup made, and unloads the named content manager.
 */
using System;
using System.Collections.Generic;
using FlatRedBall;
using FlatRedBall.Graphics;

namespace RiverGame.Screens
{
    /// <summary>
    /// The base of every screen: its content manager, pause, popups and the move to the next screen.
    /// </summary>
    public class Screen
    {
        #region Fields

        protected Layer mLayer;
        bool mMadeLayer;
        bool mHasRunActivity;
        Screen mOwner;
        List<Screen> mPopups = new List<Screen>();

        #endregion

        #region Properties

        public string ContentManagerName
        {
            get;
            private set;
        }

        public bool IsPaused
        {
            get;
            private set;
        }

        public bool IsActivityFinished
        {
            get;
            private set;
        }

        internal string NextScreen
        {
            get;
            private set;
        }

        #endregion

        public Screen(string contentManagerName)
        {
            ContentManagerName = contentManagerName;
        }

        internal static Screen Create(string screenTypeName)
        {
            // The type needs a public parameterless constructor. Screen has only the string
            // constructor, so each subclass has to declare one. A name that Type.GetType cannot
            // resolve gives null, and CreateInstance then throws.
            return (Screen)Activator.CreateInstance(Type.GetType(screenTypeName));
        }

        public virtual void Initialize(bool addToManagers)
        {
        }

        public virtual void AddToManagers()
        {
        }

        /// <summary>
        /// Runs each loaded popup; a popup that names the next screen moves this screen there.
        /// </summary>
        public virtual void Activity(bool firstTimeCalled)
        {
            // A copy is walked because a popup's Destroy removes the popup from mPopups. Later
            // popups still run after one finishes, so if two finish in the same frame, the last
            // one's NextScreen is the one kept.
            foreach (Screen popup in mPopups.ToArray())
            {
                popup.RunActivity();
                if (popup.IsActivityFinished)
                {
                    MoveToScreen(popup.NextScreen);
                }
            }
        }

        internal void RunActivity()
        {
            bool firstTimeCalled = !mHasRunActivity;
            mHasRunActivity = true;
            Activity(firstTimeCalled);
        }

        public virtual void Destroy()
        {
            foreach (Screen popup in mPopups.ToArray())
            {
                popup.Destroy();
            }
            if (mOwner != null)
            {
                mOwner.mPopups.Remove(this);
            }
            if (mMadeLayer)
            {
                SpriteManager.RemoveLayer(mLayer);
            }
            FlatRedBallServices.Unload(ContentManagerName);
        }

        public virtual void MoveToState(int state)
        {
        }

        public void PauseThisScreen()
        {
            IsPaused = true;
        }

        public void UnpauseThisScreen()
        {
            IsPaused = false;
        }

        public void MoveToScreen(string screenTypeName)
        {
            NextScreen = screenTypeName;
            IsActivityFinished = true;
        }

        /// <summary>
        /// Creates the screen and adds it to the managers over this one, on a new layer when asked.
        /// </summary>
        public Screen LoadPopup(string screenTypeName, bool useNewLayer)
        {
            Screen popup = Create(screenTypeName);
            if (useNewLayer)
            {
                popup.mLayer = SpriteManager.AddLayer();
                popup.mMadeLayer = true;
            }
            // Owner and layer are set before Initialize, so the popup's Initialize can already use
            // them. A finished popup is not destroyed here; it goes when its owner is destroyed.
            popup.mOwner = this;
            popup.Initialize(true);
            mPopups.Add(popup);
            return popup;
        }
    }
}
