/*
 * Turns a click on one tile of the swap view into a one-step change on the matching channel strip.
 * The owner sets Index, InputChannel, DisplayedControlType and IsCustom after construction; the
 * constructor only creates the Canvas and hooks up its MouseDown. On a click, IsCustom picks the
 * custom-layer or main-layer strip controller, DisplayedControlType picks the control to step, and
 * Index picks the strip.
 */
using System;
using System.Windows.Controls;
using System.Windows.Input;

using Galritra.Objects;
using Galritra.Data;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using System.Windows;

namespace Etype_MainSurface
{
    /// <summary>
    /// Holds a canvasholder and the index of the stripcontroller to manage what is displayed and how to react on clicks
    /// </summary>
    public class CanvasControlHolder
    {
        /// <summary>
        /// Strip position handed to the strip controller accessors. On the main layer, the output
        /// accessors add the controller's output offset to it. On the custom layer it is the raw
        /// slot of the item in the layer.
        /// </summary>
        int index = 0;
        bool inputChannel = false;
        /// <summary>
        /// 0 steps input gain, 1 steps pan and 2 steps output trim, matching the
        /// DisplaySwappedControlTypes values the swap window assigns; any other value makes a click
        /// do nothing.
        /// </summary>
        int displayedControlType;
        /// <summary>
        /// Cast to MainSurfaceDm in every branch of the click handler, so it must be one by the
        /// time a click arrives.
        /// </summary>
        private DeviceManager mydm;
        /// <summary>
        /// Public so the owner can size it, paint it with a brush and add it to its own canvas.
        /// </summary>
        public Canvas canvasHolder;
        /// <summary>
        /// When true, clicks go to CustomStripController, and output strips are found with the
        /// CUSTOM accessors, which use Index as a direct slot.
        /// </summary>
        public bool IsCustom = false;
        public CanvasControlHolder(DeviceManager dm)
        {
            mydm = dm;
            canvasHolder = new Canvas();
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
        /// Touch event on swapped controls
        /// use the appropriate strip controller
        /// there is are two strip controllers:
        /// one for the main surface and one for the custom surface
        /// depening on which is diplayed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void leftrightctrl_MouseDown1(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Each branch only steps up with PanUp, InputGainUp or OutputTrimUp. For pan,
                // InputChannel picks the input or output bottom control. Gain always goes to the
                // input top control and trim to the output top control.
                if (IsCustom)
                {
                    if (DisplayedControlType == 1)
                    {
                        if (InputChannel)
                            ((MainSurfaceDm)mydm).MyMultiChannelWindow.CustomStripController.SingleBottomControl(Index).PanUp();
                        else
                            ((MainSurfaceDm)mydm).MyMultiChannelWindow.CustomStripController.SingleBottomControlOutputCUSTOM(Index).PanUp();
                    }
                    if (DisplayedControlType == 0)
                    {
                        ((MainSurfaceDm)mydm).MyMultiChannelWindow.CustomStripController.SingleTopControl(Index).InputGainUp();
                    }
                    if (DisplayedControlType == 2)
                    {
                        ((MainSurfaceDm)mydm).MyMultiChannelWindow.CustomStripController.SingleTopControlOutputCUSTOM(Index).OutputTrimUp();
                    }
                }
                else
                {
                    if (DisplayedControlType == 1)
                    {
                        if (InputChannel)
                            ((MainSurfaceDm)mydm).MyMultiChannelWindow.myStripController.SingleBottomControl(Index).PanUp();
                        else
                            ((MainSurfaceDm)mydm).MyMultiChannelWindow.myStripController.SingleBottomControlOutput(Index).PanUp();
                    }
                    if (DisplayedControlType == 0)
                    {
                        ((MainSurfaceDm)mydm).MyMultiChannelWindow.myStripController.SingleTopControl(Index).InputGainUp();
                    }
                    if (DisplayedControlType == 2)
                    {
                        ((MainSurfaceDm)mydm).MyMultiChannelWindow.myStripController.SingleTopControlOutput(Index).OutputTrimUp();
                    }
                }
            }
            catch (Exception f)
            {
                // Any exception from the lookup or the step, such as an Index past the end of the
                // strip array or a slot with no strip, is logged together with Index and not
                // rethrown from the mouse event.
                Logger.Write(string.Format("Exception {0}, index was:{1}", f,Index), MelriRa.Properties.ClassSettings.Default.ProcessName);
            }
          
          
        }
      
    }
}
