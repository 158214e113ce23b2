/*
 * Closes the EQ section window and resets the shared EQ state on topctrls and the main surface, so
 * other code sees the EQ as hidden.
 */
using System.Windows;
using System.Windows.Controls;
using MelriRa;
using LorroFen;

namespace Etype_MainSurface
{
    /// <summary>
    /// Interaction logic for EQSectionWindow.xaml
    /// </summary>
    public partial class EQSectionWindow : Window
    {
        public void EqDone()
        {
            SettingsLibView.CollapseSettingsLib(SettingsLibItem.Types.AudioItemEq);
            Close();
            topctrls.EQSectionWndExists = false;
            topctrls.myMainSurfaceDm.MyMultiChannelWindow.middlemousedown = false;
            if (topctrls.myMainSurfaceDm.EQSectionDisplay != null)
            {
                topctrls.myMainSurfaceDm.EQSectionDisplay.IsShown = false;
                topctrls.myMainSurfaceDm.EQSectionDisplay.Close();
                // Nulling the display means a repeated call skips this block instead of closing it
                // twice.
                topctrls.myMainSurfaceDm.EQSectionDisplay = null;
            }
            topctrls.myMainSurfaceDm.LayerController.EQIsShown_InputChannels = false;
            topctrls.myMainSurfaceDm.LayerController.EQIsShown_OutputChannels = false;
            // Runs last, after every EQ flag above is cleared.
            myHorizontalEncoderCtrlObj.FindEncoderMode();
        }
    }
}
