/*
 * Drives a graphic-EQ editing window that belongs to one output strip's top controls and can be
 * moved from strip to strip. The constructor subscribes to bus-name changes from the multichannel
 * window and to band-offset changes from the EQ control. The left/right buttons and
 * SetToSelectedIndex all go through ShiftToSelectedIndex, which deactivates the shared single-GEQ
 * assignment set, remaps it to this window, renames it and reactivates it on the new strip. Each
 * strip change then briefly enlarges the channel name by animating its font size.
 */
using Galritra;
using Galritra.Objects;
using MelriRa.GUIControls;
using LorroFen;
using SharedResources;
using SharedUserControls;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using static Galritra.Objects.BaseObject;

namespace Etype_MainSurface
{
    /// <summary>
    /// Interaction logic for GraphicEQExtendedWnd.xaml
    /// </summary>
    public partial class GraphicEQExtendedWnd : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// Owning output strip; its main surface gives access to the shared GEQ object, the layer
        /// controller and the dispatcher.
        /// </summary>
        TopControlsOutputChannels topctrls = null;
        public bool IsShown = false;
        bool gEQ_UpdateFadersAfterLeftRightshift_Value = false;
        /// <summary>
        /// Strip index of the most recent successful shift; it stays unchanged when a shift is
        /// refused.
        /// </summary>
        public int IndexToUpdateFaders = 0;

        public event PropertyChangedEventHandler PropertyChanged;

        public GraphicEQExtendedWnd(TopControlsOutputChannels tpct)
        {
            InitializeComponent();
            topctrls = tpct;

            // Bus renames reach the window through this subscription, and BusNamePropertyChanged
            // filters them by property name.
            topctrls.myMainSurfaceDm.MyMultiChannelWindow.PropertyChanged += this.
                                                    BusNamePropertyChanged;
            IsShown = false;
            // The handler is attached before the band offset is set, so a change notification
            // raised by that assignment reaches it.
            GEQCtrl.PropertyChanged += GEQ_SelectedChannelChanged;
            GEQCtrl.GEQ_FirstBandIndexInTheBox_Value = 0;
        }

        private void NotifyUpdate(string fieldName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(fieldName));
            }
        }

        public void HighLightBandIndex(int index, bool highlighted)
        {
            this.GEQCtrl.HiglihtRectangleTipIndex(index, highlighted);
        }

        /// <summary>
        /// Refreshes the header only for "BusNameUpdated", using the name stored at this window's
        /// strip index; a null entry leaves the current text unchanged.
        /// </summary>
        public void BusNamePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "BusNameUpdated")
            {
                if (MainSurfaceDm.BusNamesArr[topctrls.topctrlsclas.StripIndex] != null)
                {
                    string buname = MainSurfaceDm.BusNamesArr[topctrls.topctrlsclas.StripIndex].ToString();
                    ChannelNameText.Content = buname;
                }
            }
        }

        /// <summary>
        /// Setting this raises a change notification, which the left/right handlers use after a
        /// shift.
        /// </summary>
        public bool GEQ_UpdateFadersAfterLeftRightshift_Value
        {
            get { return gEQ_UpdateFadersAfterLeftRightshift_Value; }
            set
            {
                gEQ_UpdateFadersAfterLeftRightshift_Value = value;
                this.NotifyUpdate("GEQ_UpdateFadersAfterLeftRightShift_Value");
            }

        }

        /// <summary>
        /// Relabels the 16 visible band labels, lbl0 to lbl15, whenever the first visible band
        /// changes. For example, a first band of 4 writes band names 4 to 19 into lbl0 to lbl15, so
        /// GEQBandLables needs at least firstband + 16 entries.
        /// </summary>
        public void GEQ_SelectedChannelChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "GEQ_FirstBandIndexInTheBox_Value")
            {
                double firstband = this.GEQCtrl.GEQ_FirstBandIndexInTheBox_Value;//dynamically changing knobs
                int lastband = (int)(firstband + 15);
                String test = "lbl";
                string temp2;
                int j = 0;

                for (int i = (int)firstband; i <= lastband; i++)
                {
                    temp2 = test + j.ToString();
                    ((Label)this.FindName(temp2)).Content = BaseObject.GEQBandLables[i];
                    j++;
                }
            }

        }
        /// <summary>
        /// Order matters: the rename reads StripIndex before it is overwritten, so it receives the
        /// old and new channel names, and activation comes last so the set only goes live on the
        /// new strip.
        /// </summary>
        public void ShiftToSelectedIndex(int selectedindex)
        {
            this.topctrls.myMainSurfaceDm.GEQobj.SingleGEQAssignementSet.DeActivateSet();
            this.topctrls.myMainSurfaceDm.GEQobj.MapSVIdsToWndObjMap(this);

            this.topctrls.myMainSurfaceDm.GEQobj.SingleGEQAssignementSet.RenameAudioChannel
                                                                      (BaseObject.getSystemOutputChannelNames
                                                     ((ushort)this.topctrls.myMainSurfaceDm.GEQobj.SingleGEQAssignementSet.StripIndex), BaseObject.getSystemOutputChannelNames((ushort)selectedindex));

            this.topctrls.myMainSurfaceDm.GEQobj.SingleGEQAssignementSet.StripIndex = selectedindex;
            this.topctrls.myMainSurfaceDm.GEQobj.SingleGEQAssignementSet.ActivateSet();

        }
        private void OnOneRight(object sender, RoutedEventArgs e)
        {
            SettingsLibView.CollapseSettingsLib(SettingsLibItem.Types.GRAPHIC_EQUALIZER, Dispatcher);
            // Moves one strip right, within two limits: the last output or mix channel and the 16
            // strips of the current layer. With CurrentOutputStripIndex 8, strips 8 to 23 are
            // allowed, so from 23 the candidate 24 is refused.
            int currentIndexPlus = (this.topctrls.myMainSurfaceDm.GEQobj.SingleGEQAssignementSet.StripIndex + 1);

            if (currentIndexPlus > (MaxOutputChannels + MaxMixChannels - 1))
                return;
            if (currentIndexPlus >= this.topctrls.myMainSurfaceDm.LayerController.CurrentOutputStripIndex+16)
                return;
            ShiftToSelectedIndex(currentIndexPlus);
            this.IndexToUpdateFaders = currentIndexPlus;
            // Grows the font from 20 to 30 over 0.25 s, then AutoReverse brings it back, so the
            // flash lasts half a second.
            DoubleAnimation animation = new DoubleAnimation(30, new Duration(TimeSpan.FromSeconds(0.25)));
            animation.From = 20;
            animation.To = 30.0;
            animation.AutoReverse = true;
            //flash the channel name
            ChannelNameText.BeginAnimation(Control.FontSizeProperty, animation);
            ChannelNameText.FontWeight = System.Windows.FontWeights.Normal;
            //flash the slider difference
            this.GEQ_UpdateFadersAfterLeftRightshift_Value = true;
            
        }
        /// <summary>
        /// Accepts any index from 0 up to the output, mix and extra-slot total minus one, with no
        /// check against the current layer. Unlike the arrow buttons, it does not set the
        /// fader-update flag.
        /// </summary>
        public void SetToSelectedIndex(int stripind)
        {
            if (stripind > (MaxOutputChannels + MaxMixChannels + NumberOfExtraSlots - 1))
                return;
            if (stripind < 0)
                return;

            ShiftToSelectedIndex(stripind);
            this.IndexToUpdateFaders = stripind;
            // Invoke runs synchronously on the main surface's dispatcher, including the 20 ms
            // sleep before a 0.2 s flash.
            this.topctrls.myMainSurfaceDm.Dispatcher.Invoke(() =>
            {
                DoubleAnimation animation = new DoubleAnimation(30, new Duration(TimeSpan.FromSeconds(0.2)));
                animation.From = 20;
                animation.To = 30.0;
                animation.AutoReverse = true;
                System.Threading.Thread.Sleep(20);
                //flash the channel name
                ChannelNameText.BeginAnimation(Control.FontSizeProperty, animation);
                ChannelNameText.FontWeight = System.Windows.FontWeights.Normal;
            });
           
        }
        private void OnOneLeft(object sender, RoutedEventArgs e)
        {
            SettingsLibView.CollapseSettingsLib(SettingsLibItem.Types.GRAPHIC_EQUALIZER, Dispatcher);
            // Mirror of OnOneRight: it stops at strip 0 and at the first strip of the current
            // layer.
            int currentIndexMinus = (this.topctrls.myMainSurfaceDm.GEQobj.SingleGEQAssignementSet.StripIndex - 1);

            if (currentIndexMinus < 0)
                return;
            if (currentIndexMinus < this.topctrls.myMainSurfaceDm.LayerController.CurrentOutputStripIndex)
                return;
            ShiftToSelectedIndex(currentIndexMinus);
            this.IndexToUpdateFaders = currentIndexMinus;

            DoubleAnimation animation = new DoubleAnimation(30, new Duration(TimeSpan.FromSeconds(0.25)));
            animation.From = 20;
            animation.To = 30.0;
            animation.AutoReverse = true;
            //flash the channel name
            ChannelNameText.BeginAnimation(Control.FontSizeProperty, animation);
            ChannelNameText.FontWeight = System.Windows.FontWeights.Normal;

            this.GEQ_UpdateFadersAfterLeftRightshift_Value = true;
            
        }
        private void OnbtnSettingsLibClick(object sender, RoutedEventArgs e)
        {
            // A negative strip index means no channel is assigned, so no dialog opens.
            int channelNo = topctrls.myMainSurfaceDm.GEQobj.SingleGEQAssignementSet.StripIndex;
            if (channelNo < 0) return;
            SettingsLibVM channelSettingsDialog = SettingsLibVM.Factory(topctrls.myMainSurfaceDm, SettingsLibItem.Types.GRAPHIC_EQUALIZER);
            
            // Only the three indices MinOutputChannels, +1 and +2 get their own type; every other
            // index, including mix channels, is treated as a front output.
            if (channelNo == MinOutputChannels)
            {
                channelSettingsDialog.CurrentChannelType = SettingsLibManager.ChannelType.FRONT_FILL_OUTPUT;
            }
            else if (channelNo == (MinOutputChannels + 1))
            {
                channelSettingsDialog.CurrentChannelType = SettingsLibManager.ChannelType.SIDE_OUTPUT;
            }
            else if (channelNo == (MinOutputChannels + 2))
            {
                channelSettingsDialog.CurrentChannelType = SettingsLibManager.ChannelType.REAR_OUTPUT;
            }
            else
            {
                channelSettingsDialog.CurrentChannelType = SettingsLibManager.ChannelType.FRONT_OUTPUT;
            }
            channelSettingsDialog.MyOffsetX = (int)Math.Truncate(710.0);
            channelSettingsDialog.MyOffsetY = MainScreen.GEQSettingsLibY;
            // The channel number is set last, after type and offsets, just before the dialog is
            // shown.
            channelSettingsDialog.CurrentChannelNo = channelNo;
            channelSettingsDialog.ShowSettingsDialog();
        }
        private void DumpKey(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Every key event is marked handled, so no key routes past this handler; the switch
            // has only a default branch.
            e.Handled = true;
            switch (e.Key)
            {
                default:
                    return;
            }
        }
    }
}
