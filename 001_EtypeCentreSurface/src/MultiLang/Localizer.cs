namespace MultiLang
{
    /// <summary>
    /// The MultiLang string lookup the centre surface's windows call (ResetWindow): the string
    /// "_&lt;id&gt;" of the MultiLang string table (010's ml_resources, in the UI culture that
    /// SelectLanguage sets), else the text the caller gives.
    /// </summary>
    public static class Localizer
    {
        public static string ml_string(int id, string text)
        {
            return MelriRa.ml_resources.MultiLang.ResourceManager.GetString("_" + id) ?? text;
        }
    }
}
