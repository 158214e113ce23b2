/*
 * Event arguments carrying a UsbAction and a message string, both set by the constructor and
 * writable afterwards.
 */
using System;

namespace Etype_CentreSurface
{
    public class UsbKeyEventArgs : System.EventArgs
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
