/*
 * A window with no behaviour beyond its XAML that follows the dispose pattern: Dispose() and the
 * finalizer both call an empty Dispose(bool), and Dispose() suppresses finalization.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Galritra.Data;
using Galritra;
using Galritra.PenSensorDir;


namespace Etype_CentreSurface
{
    /// <summary>
    /// Interaction logic for StatusMsgWindow.xaml
    /// </summary>
    public partial class StatusMsgWindow : Window,IDisposable
    {
        public StatusMsgWindow()
        {
            InitializeComponent();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }


        /// <summary>
        /// Hook for subclasses: disposing is true when called from Dispose() and false when called
        /// from the finalizer.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
        }

        /// <summary>
        /// Disposes when finalized.
        /// </summary>
        ~StatusMsgWindow()
        {
            Dispose(false);
        }
    }
}
