/*
 * Three loading stages in order: not started, loading screen shown, done.
 */
using RiverGame.Performance;

namespace RiverGame.Screens
{
    public enum AsyncLoadingState
    {
        NotStarted,
        LoadingScreen,
        Done
    }
}
