namespace EcoIndependentWindows
{
    public static class WindowPopup
    {
        /// <summary>
        /// The bus setup window shows its notices with Ok as the screen number, that is on
        /// screen 0, as the channel setup window does.
        /// </summary>
        public enum eMessageBoxResult
        {
            Ok = 0
        }
    }
}
