/*
 * Wraps the window handle behind a WPF visual in a Windows Forms IWin32Window, so the visual can
 * be passed where Windows Forms code expects one.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Interop;

namespace Etype_AutoSurface
{
    public static class WpfExtensions
    {
        private class OldWindow : System.Windows.Forms.IWin32Window
        {
            private readonly IntPtr _handle;

            public OldWindow(IntPtr handle)
            {
                _handle = handle;
            }

            #region IWin32Window Members

            IntPtr System.Windows.Forms.IWin32Window.Handle
            {
                get { return _handle; }
            }

            #endregion
    }

        public static System.Windows.Forms.IWin32Window GetIWin32Window(this Visual visual)
        {
            // The visual must be connected to a window, because the handle is read from its
            // HwndSource.
            var source = PresentationSource.FromVisual(visual) as HwndSource;
            return new OldWindow(source.Handle);
        }
    }
}
