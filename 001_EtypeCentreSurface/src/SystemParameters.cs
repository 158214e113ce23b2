using Galritra.Objects;

namespace Etype_CentreSurface
{
    /// <summary>
    /// Sizes of the centre surface's screens that the XAML binds (MenuExtensionCDC5.xaml).
    /// </summary>
    public static class SystemParameters
    {
        /// <summary>
        /// The height of the menu extension's panel: the window's own height
        /// (MenuExtensionCDC5: CentralScrenHeight * 2.25).
        /// </summary>
        public static double NDuMenuPanelSize
        {
            get { return BaseObject.CentralScrenHeight * 2.25; }
        }
    }
}
