/*
 * Event arguments that pair a UsbAction with a message string; the constructor sets both, and
 * their public setters can change them afterwards.
 */
using System;
using System.Windows;
using System.Windows.Threading;
using System.Diagnostics; //for EventLog
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Microsoft.Practices.EnterpriseLibrary.Logging.TraceListeners;
using System.Windows.Interop; //for Interop.HwndSource and this.Hwnd
using System.Management; //for ManagementEventWatcher, ManagementScope, ManagementQuery


namespace Etype_CentreSurface
{
    public class UsbKeyEventArgs : EventArgs
    {
        public UsbKeyEventArgs(UsbAction action, String s)
        {
            this.Action = action;
            this.Message = s;
        }

        public String Message { get; set; }

        public UsbAction Action { get; set; }
    }

}
