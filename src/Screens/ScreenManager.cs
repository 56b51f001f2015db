using System.Collections.Generic;

namespace RiverGame.Screens
{
    /// <summary>
    /// Runs the current screen each frame and moves to the screen that it names.
    /// </summary>
    public static class ScreenManager
    {
        static Screen mCurrentScreen;
        static List<int> mStateStack = new List<int>();

        public static Screen CurrentScreen
        {
            get { return mCurrentScreen; }
        }

        public static void Start(string screenTypeName)
        {
            mCurrentScreen = Screen.Create(screenTypeName);
            mCurrentScreen.Initialize(true);
        }

        public static void Activity()
        {
            mCurrentScreen.RunActivity();
            if (mCurrentScreen.IsActivityFinished)
            {
                mCurrentScreen.Destroy();
                Start(mCurrentScreen.NextScreen);
            }
        }

        /// <summary>
        /// Records a state on the back stack.
        /// </summary>
        public static void PushStateToStack(int state)
        {
            mStateStack.Add(state);
        }
    }
}
