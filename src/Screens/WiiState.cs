/*
 * Four flags set by Wii's event handlers: two lean, two hand-action.
 */
namespace RiverGame.Screens
{
    public struct WiiState
    {
        public bool LeaningLeft;
        public bool LeaningRight;
        public bool LeftHandAction;
        public bool RightHandAction;
    }
}
