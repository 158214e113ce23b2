/*
 * Turns a click on one swap-window tile into a one-step raise of the real strip control that the
 * tile mirrors. SwapWindow creates one holder per tile, sets Index, InputChannel, IsCustom and
 * DisplayedControlType, and shows the holder's canvas. The MouseDown handler hooked in the
 * constructor reads those four values on each click. It uses them to pick the custom-layer strip
 * controller or the regular one, and the input or output part of the strip, then calls PanUp,
 * InputGainUp or OutputTrimUp on it.
 */
using Galritra.Objects;
using System;
using System.CodeDom;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Xml.XPath;
using MelriRa.GUIControls;
using LorroFen;
using Microsoft.Expression.Drawing;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using MelriRa.Properties;



namespace Etype_MainSurface
{
    public class CanvasControlHolder
    {
        private int index;
        private bool inputChannel;
        private int displayedControlType;

        /// <summary>
        /// Cast to MainSurfaceDm on every click; a device manager of another type makes the cast
        /// throw, which the handler's catch logs.
        /// </summary>
        private DeviceManager mydm;
        /// <summary>
        /// Public so SwapWindow can size it, place it and paint it with a VisualBrush; the
        /// Background it gets there is what makes the otherwise empty canvas hit-testable.
        /// </summary>
        public Canvas canvasHolder;

        /// <summary>
        /// When true, Index is a slot in the custom-layer StripController; when false, it goes to
        /// the regular controller's accessors.
        /// </summary>
        public bool IsCustom;

        public CanvasControlHolder(DeviceManager dm)
        {

            mydm = dm;

            canvasHolder = new Canvas();

            // MouseDown fires for any mouse button, so every button press raises the control by
            // one step.
            canvasHolder.MouseDown += new MouseButtonEventHandler(leftrightctrl_MouseDown1);
        }

        public int Index
        {
            get { return index; }
            set { index = value; }
        }
        public int DisplayedControlType
        {
            get { return displayedControlType; }
            set { displayedControlType = value; }
        }
        public bool InputChannel
        {
            get { return inputChannel; }
            set { inputChannel = value; }
        }



       /// <summary>
        /// Doing click on the user control window holding the swap controls - therefore have to pass message onto the actual fader control
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <remarks></remarks>
        private void leftrightctrl_MouseDown1(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (this.IsCustom)
                {
                    if (DisplayedControlType == (int)SwapWindow.ControlTypes.PanLeftRight)
                    {
                        // The regular controller's output accessor adds its output start slot to
                        // Index, while the custom controller's CUSTOM accessor uses Index as the
                        // slot itself.
                        if (InputChannel)
                        {
                            ((MainSurfaceDm)mydm).MyMultiChannelWindow.CustomStripController.SingleBottomControl(Index).PanUp();
                        }
                        else
                        {
                            ((MainSurfaceDm)mydm).MyMultiChannelWindow.CustomStripController.SingleBottomControlOutputCUSTOM(Index).PanUp();
                        }
                    }
                    // Value 0 is InputGain; this branch always uses the input top control,
                    // whatever InputChannel holds.
                    if (DisplayedControlType == 0)
                    {
                        ((MainSurfaceDm)mydm).MyMultiChannelWindow.CustomStripController.SingleTopControl(Index).InputGainUp();

                    }
                    // PanLeftRight + 1 is 2, the OutputTrimControl value of
                    // SwapWindow.DisplaySwappedControlTypes.
                    if (DisplayedControlType == (int)SwapWindow.ControlTypes.PanLeftRight + 1)
                    {
                        ((MainSurfaceDm)mydm).MyMultiChannelWindow.CustomStripController.SingleTopControlOutputCUSTOM(Index).OutputTrimUp();
                    }
                }
                else
                {
                    if (DisplayedControlType == (int)SwapWindow.ControlTypes.PanLeftRight)
                    {
                        if (InputChannel)
                        {
                            ((MainSurfaceDm)mydm).MyMultiChannelWindow.myStripController.SingleBottomControl(Index).PanUp();

                        }
                        else
                        {

                            ((MainSurfaceDm)mydm).MyMultiChannelWindow.myStripController.SingleBottomControlOutput(Index).PanUp();
                        }
                    }
                    if (DisplayedControlType == 0)
                    {
                        ((MainSurfaceDm)mydm).MyMultiChannelWindow.myStripController.SingleTopControl(Index).InputGainUp();

                    }
                    if (DisplayedControlType == (int)SwapWindow.ControlTypes.PanLeftRight + 1)
                    {

                        ((MainSurfaceDm)mydm).MyMultiChannelWindow.myStripController.SingleTopControlOutput(Index).OutputTrimUp();
                    }
                }


            }
            catch (Exception ex)
            {
                // Any exception, such as an index past the strip array or a null strip in that
                // slot, is logged with the tile index under the ProcessName category and not
                // rethrown.
                Logger.Write(string.Format("Exception {0}, index was:{1}", ex, Index), ClassSettings.Default.ProcessName);
            }

        }
    }
}
