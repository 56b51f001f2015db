namespace RiverGame
{
    /// <summary>
    /// The game names no global content file, so Initialize only records that it ran.
    /// </summary>
    public static class GlobalContent
    {
        public static bool IsInitialized
        {
            get;
            private set;
        }

        public static void Initialize()
        {
            IsInitialized = true;
        }
    }
}
