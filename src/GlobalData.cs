namespace RiverGame
{
    /// <summary>
    /// Settings shared by the screens: which devices steer the player, and where the Move.me server is.
    /// </summary>
    public static class GlobalData
    {
        public static bool UseKinect = false;
        public static bool UseWii = false;
        public static bool UseMove = false;

        public static string MoveIP = "127.0.0.1";
        public static int MovePort = 7899;
    }
}
