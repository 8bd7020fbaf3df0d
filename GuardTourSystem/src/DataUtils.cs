namespace GuardTourSystem
{
    /// <summary>
    /// Values shared across the program.
    /// </summary>
    public static class DataUtils
    {
        /// <summary>
        /// Set by Program.Main's dongle check: true when the new dongle answered.
        /// </summary>
        public static bool IsNewDog;
    }
}
