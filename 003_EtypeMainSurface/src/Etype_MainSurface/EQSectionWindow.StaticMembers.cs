/*
 * Declares the equalizer window's static members: two integer band bounds shared by every
 * instance, and two string dependency properties whose registered defaults apply until a value is
 * set.
 */
#region #using Directives

using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Galritra.Data;
using Galritra.Objects;
using MelriRa.GUIControls;
using Microsoft.Surface.Presentation.Controls;
using MelriRa;
using Galritra;
using Microsoft.Practices.EnterpriseLibrary.Logging;

#endregion //using

namespace Etype_MainSurface
{
    /// <summary>
    /// Window for Equalizer used in Strip Window
    /// </summary>

    public partial class EQSectionWindow
    {
        #region #Class/public variables (except properties)

        /// <summary>
        /// BandMax starts at 1 and BandMin at 0; being static and not readonly, one change affects
        /// all windows.
        /// </summary>
        private static int BandMax = 1;
        private static int BandMin = 0;

        #endregion //Class variables (except properties)


        #region #Properties

        /// <summary>
        /// Bindings and styles find this property by its registered name "Name_string", not by the
        /// field name.
        /// </summary>
        public static readonly DependencyProperty NameProperty =
            DependencyProperty.Register("Name_string", typeof(string), typeof(EQSectionWindow),
                new UIPropertyMetadata("CH/BUS :"));

        /// <summary>
        /// Registered as "ChName_string", with "TEST" as its default.
        /// </summary>
        public static readonly DependencyProperty ChNameProperty =
            DependencyProperty.Register("ChName_string", typeof(string), typeof(EQSectionWindow), 
                new UIPropertyMetadata("TEST"));

        #endregion //Properties
    }
}
