// Stand-in for Microsoft.Windows.Shell.SystemParameters2 (WPF Shell Integration Library): tells
// whether desktop composition (glass) is on, asking the desktop window manager.
using System;
using System.Runtime.InteropServices;

namespace Microsoft.Windows.Shell
{
    public class SystemParameters2
    {
        private static readonly SystemParameters2 current = new SystemParameters2();

        private SystemParameters2()
        {
        }

        public static SystemParameters2 Current
        {
            get { return current; }
        }

        /// <summary>True when desktop composition is enabled; false where there is no desktop window manager.</summary>
        public bool IsGlassEnabled
        {
            get
            {
                try
                {
                    bool enabled;
                    return DwmIsCompositionEnabled(out enabled) == 0 && enabled;
                }
                catch (DllNotFoundException)
                {
                    return false;
                }
                catch (EntryPointNotFoundException)
                {
                    return false;
                }
            }
        }

        [DllImport("dwmapi.dll", PreserveSig = true)]
        private static extern int DwmIsCompositionEnabled([MarshalAs(UnmanagedType.Bool)] out bool pfEnabled);
    }
}
