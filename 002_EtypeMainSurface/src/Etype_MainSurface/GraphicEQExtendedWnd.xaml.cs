/*
 * Shows one output strip's graphic EQ in a larger window, with arrow buttons that step the EQ to
 * the neighbouring strip and a button that opens the settings library for it. The constructor
 * hooks two change sources. Bus renames from the multi-channel window update the channel name
 * label. Changes to the EQ control's first visible band relabel the sixteen band labels. Every
 * strip change goes through ShiftToSelectedIndex, which retargets the shared single-GEQ assignment
 * set. The caller then records IndexToUpdateFaders and bounces the channel name's font size. The
 * arrow handlers also raise the fader-update property for listeners.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.ComponentModel;
using SharedUserControls;
using Galritra.Properties;
using MelriRa;
using LorroFen;

using System.Windows.Media.Animation;
using System.Threading;

namespace Etype_MainSurface
{
    /// <summary>
    /// Interaction logic for GraphicEQExtendedWnd.xaml
    /// </summary>
    public partial class GraphicEQExtendedWnd : Window, INotifyPropertyChanged
    {

        //Event declaration of property change Listener
        public event PropertyChangedEventHandler PropertyChanged;



        // Top controls
        TopControlsOutputChannels topctrls;
        public bool IsShown = false;

        public GraphicEQExtendedWnd(TopControlsOutputChannels tpct)
        {
            InitializeComponent();
            topctrls = tpct;

            // Every PropertyChanged from the multi-channel window reaches BusNamePropertyChanged,
            // which ignores all names except "BusNameUpdated".
            topctrls.myMainSurfaceDm.MyMultiChannelWindow.PropertyChanged += new PropertyChangedEventHandler(BusNamePropertyChanged);
            IsShown = false;

            // The handler is attached before the first band index is set below, so a change raised
            // by that assignment fills the labels for bands 0 to 15.
            GEQCtrl.PropertyChanged += new PropertyChangedEventHandler(GEQ_SelectedChannelChanged);
            GEQCtrl.GEQ_FirstBandIndexInTheBox_Value = 0;
        }

        /// <summary>
        /// Raises PropertyChanged with the given name; with no subscribers the null check makes it
        /// do nothing.
        /// </summary>
        private void NotifyUpdate(string fieldName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(fieldName));
            }

        }

        public void HighLightBandIndex(int index, bool highlighted)
        {
            GEQCtrl.HiglihtRectangleTipIndex(index, highlighted);
        }


        /// <summary>
        /// Reads this window's strip entry from the static bus name array; a null entry leaves the
        /// label showing its previous name.
        /// </summary>
        public void BusNamePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "BusNameUpdated")
            {
                if (MainSurfaceDm.BusNamesArr[topctrls.topctrlsclas.StripIndex] != null)
                {
                    string BusName = MainSurfaceDm.BusNamesArr[topctrls.topctrlsclas.StripIndex].ToString();
                    ChannelNameText.Content = BusName;
                }

            }
        }

        // Added so the EQ value in the extend EQ window is not "befored" by the click event in the button.
        bool gEQ_UpdateFadersAfterLeftRightshift_Value = false;
        /// <summary>
        /// The setter notifies on every assignment, even when the value is unchanged, so setting
        /// true after each arrow shift reaches listeners each time.
        /// </summary>
        public bool GEQ_UpdateFadersAfterLeftRightshift_Value
        {
            get
            {
                return (gEQ_UpdateFadersAfterLeftRightshift_Value);
            }

            set
            {
                gEQ_UpdateFadersAfterLeftRightshift_Value = value;
                this.NotifyUpdate("GEQ_UpdateFadersAfterLeftRightShift_Value");
            }
        }

        /// <summary>
        /// Maps sixteen bands starting at the control's first visible index onto labels lbl0 to
        /// lbl15; for a first index of 8, bands 8 to 23 go to lbl0 to lbl15, and a fractional index
        /// such as 8.7 is truncated to 8.
        /// </summary>
        public void GEQ_SelectedChannelChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "GEQ_FirstBandIndexInTheBox_Value")
            {
                double FirstGEQIndiceTodisplay = GEQCtrl.GEQ_FirstBandIndexInTheBox_Value;
                // Adding 15 with an inclusive loop bound gives exactly sixteen bands, one per
                // label.
                int LastGEQIndiceToDisplay = (int)(FirstGEQIndiceTodisplay + 15);
                Object mylabel;
                string labelprefix = "lbl";
                string labelname = "";
                int j = 0;
                for (int i = (int)FirstGEQIndiceTodisplay; i <= LastGEQIndiceToDisplay; i++)
                {
                    labelname = labelprefix + j.ToString();
                    // FindName resolves names declared in the XAML, so every label lbl0 to lbl15
                    // must exist there for the cast below.
                    mylabel = this.FindName(labelname);
                    ((Label)mylabel).Content = Galritra.Objects.BaseObject.GEQBandLables[i];
                    j++;
                }
            }
        }


        /// <summary>
        /// The set is deactivated before retargeting and reactivated only after StripIndex changes,
        /// so it is never active while pointing at a half-updated strip.
        /// </summary>
        public void ShiftToSelectedIndex(int selectedindex)
        {
            // Deactivate the onscreen GEQ
            topctrls.myMainSurfaceDm.GEQobj.SingleGEQAssignementSet.DeActivateSet();
            topctrls.myMainSurfaceDm.GEQobj.MapSVIdsToWndObjMap(this);
            // The old name is read from StripIndex before the next line overwrites it, so this
            // order must be kept.
            topctrls.myMainSurfaceDm.GEQobj.SingleGEQAssignementSet.RenameAudioChannel(Galritra.Objects.BaseObject.getSystemOutputChannelNames((UInt16)(topctrls.myMainSurfaceDm.GEQobj.SingleGEQAssignementSet.StripIndex)), Galritra.Objects.BaseObject.getSystemOutputChannelNames((UInt16)(selectedindex)));
            topctrls.myMainSurfaceDm.GEQobj.SingleGEQAssignementSet.StripIndex = selectedindex;
            topctrls.myMainSurfaceDm.GEQobj.SingleGEQAssignementSet.ActivateSet();
        }

        /// <summary>
        /// Accepts indices 0 to MaxOutputChannels + MaxMixChannels + NumberOfExtraSlots - 1 and
        /// returns silently otherwise; unlike the arrow handlers it does not raise the fader-update
        /// property.
        /// </summary>
        public void SetToSelectedIndex(int stripind)
        {
            // check if in range. else return
            if (stripind > Galritra.Objects.BaseObject.MaxOutputChannels + Galritra.Objects.BaseObject.MaxMixChannels + Galritra.Objects.BaseObject.NumberOfExtraSlots - 1)
                return;

            // check if in range. else return
            if (stripind < 0)
                return;


            ShiftToSelectedIndex(stripind);
            IndexToUpdateFaders = stripind;

            // Invoke runs the bounce synchronously on the main surface dispatcher.
            topctrls.myMainSurfaceDm.Dispatcher.Invoke(() =>
            {
                double startValue = 30;
                // From and To set below replace the constructor's target; with AutoReverse the
                // size runs 20 to 30 in 0.2 s and back, 0.4 s in total.
                var animation = new DoubleAnimation(startValue, new Duration(TimeSpan.FromSeconds(0.2)));
                animation.From = 20;
                animation.To = 30;
                animation.AutoReverse = true;
                Thread.Sleep(20);
                this.ChannelNameText.BeginAnimation(Label.FontSizeProperty, animation);
                ChannelNameText.FontWeight = FontWeights.Normal;
            });


        }
        /// <summary>
        /// Last strip index chosen through this window, set after each successful shift.
        /// </summary>
        public int IndexToUpdateFaders = 0;


        /// <summary>
        /// The new index must stay below MaxOutputChannels + MaxMixChannels and inside the 16-strip
        /// bank starting at CurrentOutputStripIndex; out-of-range steps return after the settings
        /// library has already collapsed.
        /// </summary>
        private void OnOneRight(object sender, RoutedEventArgs e)
        {
            SettingsLibView.CollapseSettingsLib(SettingsLibItem.Types.GRAPHIC_EQUALIZER, this.Dispatcher);

            int NewCurrentGEQ = topctrls.myMainSurfaceDm.GEQobj.SingleGEQAssignementSet.StripIndex + 1;  // Current GEQ + 1

            // Check not out of range.
            if (NewCurrentGEQ > Galritra.Objects.BaseObject.MaxOutputChannels + Galritra.Objects.BaseObject.MaxMixChannels - 1)
                return;

            // With the bank starting at 16 and the current strip at 31, the candidate 32 reaches
            // 16 + 16 and is rejected.
            if (NewCurrentGEQ >= topctrls.myMainSurfaceDm.LayerController.CurrentOutputStripIndex + 16)
                return;

            ShiftToSelectedIndex(NewCurrentGEQ);
            IndexToUpdateFaders = NewCurrentGEQ;

            //Bounce effect
            double startValue = 30;
            var animation = new DoubleAnimation(startValue, new Duration(TimeSpan.FromSeconds(0.25)));
            animation.From = 20;
            animation.To = 30;
            animation.AutoReverse = true;
            ChannelNameText.BeginAnimation(Label.FontSizeProperty, animation);
            ChannelNameText.FontWeight = FontWeights.Normal;


            // Set last, after the shift, so listeners reading the strip index see the new strip.
            GEQ_UpdateFadersAfterLeftRightshift_Value = true;
        }

        private void OnOneLeft(object sender, RoutedEventArgs e)
        {
            SettingsLibView.CollapseSettingsLib(SettingsLibItem.Types.GRAPHIC_EQUALIZER, this.Dispatcher);

            int NewCurrentGEQ = topctrls.myMainSurfaceDm.GEQobj.SingleGEQAssignementSet.StripIndex - 1;  // Current GEQ - 1

            // Check not out of range.
            if (NewCurrentGEQ < 0)
                return;

            // With the bank starting at 16 and the current strip at 16, the candidate 15 lies
            // below the bank and is rejected.
            if (NewCurrentGEQ < topctrls.myMainSurfaceDm.LayerController.CurrentOutputStripIndex)
                return;

            ShiftToSelectedIndex(NewCurrentGEQ);
            IndexToUpdateFaders = NewCurrentGEQ;

            //bounce
            double startValue = 30;
            var animation = new DoubleAnimation(startValue, new Duration(TimeSpan.FromSeconds(0.25)));
            animation.From = 20;
            animation.To = 30;
            animation.AutoReverse = true;
            ChannelNameText.BeginAnimation(Label.FontSizeProperty, animation);
            ChannelNameText.FontWeight = FontWeights.Normal;

            GEQ_UpdateFadersAfterLeftRightshift_Value = true;
        }

        /// <summary>
        /// Picks the channel type by offset from MinOutputChannels: +0 is front fill, +1 side, +2
        /// rear, and every other strip is front. A negative strip index opens nothing.
        /// </summary>
        private void OnbtnSettingsLibClick(object sender, RoutedEventArgs e)
        {
            int channum = topctrls.myMainSurfaceDm.GEQobj.SingleGEQAssignementSet.StripIndex;

            if (channum < 0) return;

            SettingsLibVM SettingsVM = SettingsLibVM.Factory(topctrls.myMainSurfaceDm, SettingsLibItem.Types.GRAPHIC_EQUALIZER);

            if (channum == Galritra.Objects.BaseObject.MinOutputChannels)
                SettingsVM.CurrentChannelType = SettingsLibManager.ChannelType.FRONT_FILL_OUTPUT;

            else if (channum == Galritra.Objects.BaseObject.MinOutputChannels + 1)
                SettingsVM.CurrentChannelType = SettingsLibManager.ChannelType.SIDE_OUTPUT;

            else if (channum == Galritra.Objects.BaseObject.MinOutputChannels+2)
                SettingsVM.CurrentChannelType = SettingsLibManager.ChannelType.REAR_OUTPUT;

            else
                SettingsVM.CurrentChannelType = SettingsLibManager.ChannelType.FRONT_OUTPUT;


            // The horizontal offset is fixed at 710; the vertical one comes from the main screen
            // setting.
            SettingsVM.MyOffsetX = (int)Math.Truncate(710.0f);
            SettingsVM.MyOffsetY = Galritra.MainScreen.GEQSettingsLibY;
            SettingsVM.CurrentChannelNo = channum;

            SettingsVM.ShowSettingsDialog();
        }



        /// <summary>
        /// Marks every key event it receives as handled, which stops further routing of that event.
        /// </summary>
        private void DumpKey(object sender, KeyEventArgs e)
        {
            e.Handled = true;
            Key key = e.Key;
        }
    }
}
