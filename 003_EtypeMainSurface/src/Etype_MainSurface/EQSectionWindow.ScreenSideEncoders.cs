/*
 * Moves this EQ window's encoder control to the encoder controller on a chosen screen side. The
 * window's current controller runs FindEncoderMode before the new one is looked up by name in the
 * main surface's object map. The new controller is then stored in the same field, and its mode is
 * copied into this window before it is switched to EQ-strip mode for this window's strip.
 */
using System.Text;
using System.Windows;
using System.Windows.Controls;
using Galritra;
using Galritra.Data;
using Microsoft.Surface;
using Microsoft.Surface.Presentation;
using Microsoft.Surface.Presentation.Controls;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Galritra.Objects;
using Galritra.Objects.StateVariablesIds;
using Microsoft.Expression.Drawing.Core;
using static Galritra.Objects.SurfaceObject;


namespace Etype_MainSurface
{
    public partial class EQSectionWindow : System.Windows.Window
    {
        /// <summary>
        /// Side is cast to a ScreenPositions value, and a value that matches none of the four cases
        /// changes nothing.
        /// </summary>
        public void ChangeScreenSideEncoders(byte Side)
        {
            BaseObject myObject = null;
            switch ((StateVariableIDs.ScreenPositions)Side)
            {
                case StateVariableIDs.ScreenPositions.Top:
                    // Top is the only case that closes no side controls first. FindEncoderMode is
                    // called on the controller assigned before this call, because the field is
                    // overwritten two lines later.
                    myHorizontalEncoderCtrlObj.FindEncoderMode();
                    topctrls.myMainSurfaceDm.ObjectNameMap.TryGetValue("Upper Encoder Controller", out myObject);
                    myHorizontalEncoderCtrlObj = (EncoderCtrlObj)myObject;
                    // This is read before setEncoderModes switches the controller to EQStrip, so
                    // CurrentEncoderMode holds the controller's mode from before the switch.
                    CurrentEncoderMode = myHorizontalEncoderCtrlObj.CurrentEncoderMode;
                    myHorizontalEncoderCtrlObj.setEncoderModes(EncoderControllerModes.EQStrip, this, SingleEq.EQStripIndex, IsOutput);
                    break;
                case StateVariableIDs.ScreenPositions.Bottom:
                    // Bottom, Left and Right first close that side's controls through topctrls.
                    // Then each runs the same steps as Top with its own controller name.
                    topctrls.CloseBottomControls();
                    myHorizontalEncoderCtrlObj.FindEncoderMode();
                    topctrls.myMainSurfaceDm.ObjectNameMap.TryGetValue("Bottom Encoder Controller", out myObject);
                    myHorizontalEncoderCtrlObj = (EncoderCtrlObj)myObject;
                    CurrentEncoderMode = myHorizontalEncoderCtrlObj.CurrentEncoderMode;
                    myHorizontalEncoderCtrlObj.setEncoderModes(EncoderControllerModes.EQStrip, this, SingleEq.EQStripIndex, IsOutput);
                    break;
                case StateVariableIDs.ScreenPositions.Left:
                    topctrls.CloseLeftControls();
                    myHorizontalEncoderCtrlObj.FindEncoderMode();
                    topctrls.myMainSurfaceDm.ObjectNameMap.TryGetValue("Left Encoder Controller", out myObject);
                    myHorizontalEncoderCtrlObj = (EncoderCtrlObj)myObject;
                    CurrentEncoderMode = myHorizontalEncoderCtrlObj.CurrentEncoderMode;
                    myHorizontalEncoderCtrlObj.setEncoderModes(EncoderControllerModes.EQStrip, this, SingleEq.EQStripIndex, IsOutput);
                    break;
                case StateVariableIDs.ScreenPositions.Right:
                    topctrls.CloseRightControls();
                    myHorizontalEncoderCtrlObj.FindEncoderMode();
                    topctrls.myMainSurfaceDm.ObjectNameMap.TryGetValue("Right Encoder Controller", out myObject);
                    myHorizontalEncoderCtrlObj = (EncoderCtrlObj)myObject;
                    CurrentEncoderMode = myHorizontalEncoderCtrlObj.CurrentEncoderMode;
                    myHorizontalEncoderCtrlObj.setEncoderModes(EncoderControllerModes.EQStrip, this, SingleEq.EQStripIndex, IsOutput);
                    break;
            }
        }
    }
}
