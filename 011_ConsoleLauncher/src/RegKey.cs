namespace ConsoleLauncher
{
    /// <summary>
    /// Device interface GUIDs of the surface boards, as MainWindow reads them for its USB board
    /// monitors. The CDC5 to CDC7 branches of the MainWindow constructor replace several of them.
    /// </summary>
    public static class RegKey
    {
        public const string Fader_Surface = "58D07210-27C1-11DD-BD0B-0800200C9a66";
        public const string RightFader_Surface = "58D07210-27C1-11DD-BD0B-0800200C9a66";
        public const string Encoder_Surface = "58D07210-27C1-11DD-BD0B-0800200C9a68";
        public const string Master_Surface = "58D07210-27C1-11DD-BD0B-0800200C9a69";
        public const string IO_Backplane = "58D07210-27C1-11DD-BD0B-0800200C9a70";
        public const string PwrSw_Surface = "58D07210-27C1-11DD-BD0B-0800200C9a75";
        public const string WavesIOSurface = "58D07210-27C1-11DD-BD0B-0800200C9a83";
        public const string Connected_PowerBoard = "58D07210-27C1-11DD-BD0B-0800200C9a89";
        public const string LeftUser = "58D07210-27C1-11DD-BD0B-0800200C9a88";
        public const string RightUser = "58D07210-27C1-11DD-BD0B-0800200C9a88";
    }
}
