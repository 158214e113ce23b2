/*
 * Runs the controls and drag graph of an EQ window. The bypass and flat buttons send two-byte
 * hardware events to SingleEq, and UpdateBypass shows the state that comes back in the graphics.
 * Dragging a thumb maps its horizontal centre to frequency on a log scale of 240 px per decade
 * from 20 Hz, and its vertical centre to gain around the 280 px line, and pushes both to SingleEq.
 * When a drag ends, the thumb snaps back to its stored position through UpdateThumbs. The Classic
 * property and the settings-library button set the frequency range, channel details and dialog
 * offsets.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Galritra.UtilityClasses;
using Galritra.Objects;
using Galritra.Objects.StateVariablesIds;
using LorroFen;
using EcoUtils;
using EcoSurface;
using Galritra;
using MelriRa.GUIControls;
using eCambriaTouch;
using MelriRa.GUIControls.Graphics.Line_Graph;

namespace Etype_MainSurface
{
    public partial class EQSectionWindow : Window
    {
        #region Control Functions

        private void OnClickByPass(object sender, RoutedEventArgs e)
        {
            byte[] Data = new byte[2];
            // Only the first byte is set to 1; the second byte stays zero.
            Data[0] = 1;
            SingleEq.HardwareEvent(Data,BaseObject.HardwareEventIds.PLAYBACK_EQ_BYPASS);
        }

        public void UpdateBypass(byte Data)
        {
            // Zero shows the normal EQ look: gold button, hidden overlay and a fully opaque graph.
            // Any nonzero value shows the overlay and dims the graph to half opacity.
            if (Data == (byte)0)  // Off == Bypass
            {
                //Turn Grapihcs to EQ
                btnGeneralBypass.Background = Brushes.Gold;
                BypassCanvas.Visibility = System.Windows.Visibility.Hidden;
                GFQViewBox.Opacity = 1;
            }
            else
            {

                //Turn Graphics to Flat
                btnGeneralBypass.Background = Brushes.LightGray;
                BypassCanvas.Visibility = System.Windows.Visibility.Visible;
                GFQViewBox.Opacity = 0.5;
            }
        }

        private void OnClickFlat(object sender, RoutedEventArgs e)
        {
            // Same two-byte layout as the bypass event, but sent with the flat-reset event id.
            byte[] Data = new byte[2];
            Data[0] = 1;
            SingleEq.HardwareEvent(Data,BaseObject.HardwareEventIds.PLAYBACK_EQ_FLATRESET);
        }
        #endregion
        #region Graphic Control

        private void OnDragStarted(object sender, DragStartedEventArgs e)
        {

            // The Tag holds a 1-based id, so subtracting 1 gives the index used for EQFilters and
            // for the FilterType comparison. For example, Tag "3" gives index 2.
            byte thumbID = Convert.ToByte(((Thumb)sender).Tag);
            thumbID -= 1;
            foreach (var item in EQFilters)
            {
                // The dragged filter's curve stays fully opaque and every other curve drops to
                // 0.5, so the active band stands out.
                if (item.FilterType == thumbID)
                {
                    item.Opacity = 1;
                }
                else
                    item.Opacity = 0.5;
            }

            stckData.Visibility = System.Windows.Visibility.Visible;
            grpData.Content = EQFilters[(int)thumbID].FilterName;
            lblGain.Content = EQFilters[(int)thumbID].ValueString;

            MoveInformationAboveThumbs((Thumb)sender);
            // Stays false while a drag is in progress; OnDragCompleted sets it back to true.
            NotThumb = false;
        }

        private void OnDragDelta(object sender, DragDeltaEventArgs e)
        {
            byte thumbID = Convert.ToByte(((Thumb)sender).Tag);
            thumbID -= 1;

            bool Freqmove = false;

            // Centre of the thumb after this step's change. The change is truncated to an int
            // here, but SetLeft and SetTop below add the untruncated change.
            double posfy = Canvas.GetTop((Thumb)sender) + (((Thumb)sender).Height / 2) + (int)e.VerticalChange;

            //Frequency
            double posfx = Canvas.GetLeft((Thumb)sender) + (((Thumb)sender).Width / 2) + (int)e.HorizontalChange;


            if (Classic == false)
            {
                // Outside Classic mode, a horizontal move is accepted only inside this filter's
                // own BandWidths range. In Classic mode, any position within the canvas width is
                // accepted.
                if (posfx >= BandWidths[thumbID, BandMin] && posfx <= BandWidths[thumbID, BandMax])
                    Freqmove = true;
            }
            else
            {
                if ((posfx > GraphCanvas.Width) || (posfx < 0))
                {
                    Freqmove = false;
                }
                else
                    Freqmove = true;

            }

            if(Freqmove == true)
            {
                Canvas.SetLeft((Thumb)sender, Canvas.GetLeft((Thumb)sender) + e.HorizontalChange);
                // Inverse of the mapping in UpdateThumbs: frequency = 20 * 10^(x/240), truncated
                // to int. For example, x=0 gives 20, x=240 gives 200 and x=720 gives 20000.
                double tmpcalc = posfx / 240;
                int FreqGraphvalue = (int)(20 * Math.Pow(10, tmpcalc));
                // The true flag marks this update as frequency; the gain path below passes false.
                if (FreqGraphvalue > 0)
                    SingleEq.UpdateEncodersFromGraphMove((BaseObject.EQFilterTypes) thumbID, true,FreqGraphvalue);
                lblGain.Content = EQFilters[(int)thumbID].ValueString;
                MoveInformationAboveThumbs((Thumb)sender);
            }  

            /*Gain*/
            if (thumbID != 0 && thumbID != 5)
            {
                // Gain is dragged only for filters other than indices 0 and 5, and only while the
                // centre stays within 136 to 424 px, which is 144 px either side of the 280 px
                // zero line.
                if ((posfy <= 424) && (posfy >= 136))
                {
                    if ((posfy >= 424) && (posfy <= 136))
                    {
                    }
                    else
                    {
                        Canvas.SetTop((Thumb)sender, Canvas.GetTop((Thumb)sender) + e.VerticalChange);
                        // Converts the pixel offset from 280 to gain at 7.733 px per unit,
                        // inverted so that moving up raises the gain. It is rounded to one
                        // decimal: y=136 gives 18.6, y=280 gives 0 and y=424 gives -18.6.
                        double tmpcalc = -1 * ((((float)posfy - 280) / 7.733));
                        float Data = (float)Math.Round(tmpcalc, 1);

                        if (Data >= 0)
                            SingleEq.UpdateEncodersFromGraphMove((BaseObject.EQFilterTypes) thumbID,false, Data);
                        else
                            SingleEq.UpdateEncodersFromGraphMove((BaseObject.EQFilterTypes) thumbID,false, Data);
                        
                        lblGain.Content = EQFilters[(int)thumbID].ValueString;
                        MoveInformationAboveThumbs((Thumb)sender);
                    }
                }              
            }
        }

        private void OnDragCompleted(object sender, DragCompletedEventArgs e)
        {
            byte thumbID = Convert.ToByte(((Thumb)sender).Tag);
            thumbID -= 1;
            // Hides the info panel and restores every curve to full opacity, undoing what
            // OnDragStarted changed.
            stckData.Visibility = System.Windows.Visibility.Hidden;
            foreach (var item in EQFilters)
            {
                item.Opacity = 1;
            }

            NotThumb = true;
            // Snaps the thumb to the position derived from stored data, not to where the pointer
            // released it.
            UpdateThumbs((int)thumbID);
        }

        private void UpdateThumbs(int thumb)
        {
            object myThumb;
            string cnvt = "Thumb";
            // Thumbs are found by name from the 1-based number, so index 2 looks up "Thumb3"; if
            // no element has that name, nothing moves.
            string name_J = cnvt + (thumb + 1).ToString();
            myThumb = this.FindName(name_J);
            if (myThumb != null)
            {
                if (thumb != 0 && thumb != 5)
                {
                    // ThumbPositions and ThumbLefts hold centre points, so half the thumb size is
                    // subtracted to get its top-left corner.
                    Canvas.SetTop((Thumb)myThumb, ThumbPositions[(int)thumb] - (((Thumb)myThumb).Height / 2));
                    Canvas.SetLeft((Thumb)myThumb,ThumbLefts[(int)thumb] - (((Thumb)myThumb).Width / 2));
                }
                else//Classic is always HPF or LPF
                {
                    // Frequency to x by 240*log10(f/20). For example, 1000 gives about 407.8.
                    // Frequencies below 20 give a negative x, which is clamped to 0.
                    double x = 240 * (Math.Log10(EQFilters[(int)thumb].FreqSV_Value / 20));
                    if (x<0) x = 0;
                    Canvas.SetLeft((Thumb)myThumb ,x - (((Thumb)myThumb).Width / 2));
                    // These thumbs stay vertically centred on the 280 px zero line.
                    Canvas.SetTop((Thumb)myThumb, 280 - (((Thumb)myThumb).Height / 2));
                }
            }
        }

        private void MoveInformationAboveThumbs(Thumb thumbpos)
        {
            double x = Canvas.GetLeft((Thumb)thumbpos);
            double y = Canvas.GetTop((Thumb)thumbpos);

            // Clamps x so the panel's left edge never sits left of 4 px plus half the thumb width.
            if (x <= (stckData.Width / 2) + 4)
                x = (stckData.Width / 2) + 4;

            Canvas.SetLeft((StackPanel)stckData, x + (thumbpos.Width / 2) - (stckData.Width / 2));
            // Places the panel 60 px above the thumb's top, centred on it horizontally.
            Canvas.SetTop((StackPanel)stckData, y - 60);

        }

        private void OnSlideClick(object sender, RoutedEventArgs e)
        {
            double dblTop = 0;
            // Visibility is the toggle state. Showing makes the section visible before sliding it
            // to 0. Hiding makes it hidden at once and slides the border to -1150. Each branch
            // then returns focus to the window.
            if (DrawGraphSection.Visibility == System.Windows.Visibility.Hidden)
            {
                //DrawGraphSection is hidden and needs to be shown
                btnslidegraph.Content = "Hide\nGraph";
                DrawGraphSection.Visibility = System.Windows.Visibility.Visible;

                dblTop = 0;

                DoubleAnimation da = new DoubleAnimation(dblTop, new Duration(TimeSpan.FromSeconds(.2)));
                borderTranslateTransform.BeginAnimation(TranslateTransform.YProperty, da);
                 
                this.Focus();
            } 
            else
            {
                //DrawGraphSection is shown and needs to be hidden
                btnslidegraph.Content = "Show\nGraph";
                DrawGraphSection.Visibility = System.Windows.Visibility.Hidden;

                dblTop = -1150;
                
                DoubleAnimation da = new DoubleAnimation(dblTop, new Duration(TimeSpan.FromSeconds(.2)));
                borderTranslateTransform.BeginAnimation(TranslateTransform.YProperty, da);
                this.Focus();
            }
        }

        /// <summary>
        /// The setter writes the backing field, then the button label, then
        /// SingleEq.EQ_FREQUENCYRANGE_Value, and finally the encoder control with
        /// SingleEq.EncoderOffset, so every one of them follows each assignment.
        /// </summary>
        public bool Classic
        {
            get { return __classic; }
            set
            {
                __classic = value;

                if (value)
                {
                    btnClassic.Content = "20kHz";
                }
                else
                {
                    btnClassic.Content = "J - Type";
                }

                SingleEq.EQ_FREQUENCYRANGE_Value = value;
                myHorizontalEncoderCtrlObj.UpdateEQFrequency(value, SingleEq.EncoderOffset);

            }
        }

        #endregion
        /// <summary>
        /// Flips Classic first, so that its setter updates the local state, and then sends the new
        /// value as a byte, where true is 1 and false is 0.
        /// </summary>
        private void FrequencySwitchRange()
        {

            if (Classic == true)
            {
                Classic = false;
            }
            else
            {
                Classic = true;
            }

            SingleEq.SwitchFrequencyRange(Convert.ToByte(Classic));

        }
        #region UI Events

        private void OnbtnClassicClick(object sender, RoutedEventArgs e)
        {
            FrequencySwitchRange();
        }

        private void OnbtnSettingsLibClick(object sender, RoutedEventArgs e)
        {
            // The dialog offsets are set on the view model before the channel type and number are
            // filled in.
            SettingsLibVM settingsLibVM = SettingsLibVM.Factory(MyDM, SettingsLibItem.Types.AudioItemEq);
            MoveSettingsLibDialog(settingsLibVM);

            InputOutputMappingObj i_o_MappingObj = (MyDM as MainSurfaceDm).I_O_MappingObj;
            int curr_ch_no = current_index;
            // For outputs, channel type follows the position relative to
            // BaseObject.MinOutputChannels: offsets 0, 1 and 2 give front fill, side and rear; any
            // other position gives front. The channel number stays at current_index.
            if (IsOutput)
            {
                if (curr_ch_no == BaseObject.MinOutputChannels)
                    settingsLibVM.CurrentChannelType = SettingsLibManager.ChannelType.FRONT_FILL_OUTPUT;
                else if (curr_ch_no == BaseObject.MinOutputChannels + 1)
                    settingsLibVM.CurrentChannelType = SettingsLibManager.ChannelType.SIDE_OUTPUT;
                else if (curr_ch_no == BaseObject.MinOutputChannels + 2)
                    settingsLibVM.CurrentChannelType = SettingsLibManager.ChannelType.REAR_OUTPUT;
                else
                    settingsLibVM.CurrentChannelType = SettingsLibManager.ChannelType.FRONT_OUTPUT;
            }
            else
            {
                settingsLibVM.CurrentChannelType = SettingsLibManager.ChannelType.InputChannel;
                // For inputs, one is added for each earlier channel whose mapped flag is
                // CHANNELMODE_END_S. For example, current_index 4 with one such channel before it
                // gives 5.
                for (ushort Ch = 0; Ch < current_index; Ch++)
                {
                    if (i_o_MappingObj.getMappedInputChannelFlag(Ch) == ChannelModeTypeFlags.CHANNELMODE_END_S)
                        curr_ch_no++;
                }
            }
            settingsLibVM.CurrentChannelNo = curr_ch_no;
            settingsLibVM.ShowSettingsDialog();
        }

        private void MoveSettingsLibDialog(SettingsLibVM settingsLibVM = null)
        {
            // With no argument, a view model is made through the same factory call that the
            // settings button uses.
            if (settingsLibVM == null)
                settingsLibVM = SettingsLibVM.Factory(MyDM, SettingsLibItem.Types.AudioItemEq);

            int offset_X = 0, offset_Y = 0;
            // PositionOnScreen is cast to a screen-position id to pick the dialog offset.
            GetSettingsLibDialogPos((StateVariableIDs.ScreenPositions)PositionOnScreen, out offset_X, out offset_Y);
            settingsLibVM.MyOffsetX = offset_X;
            settingsLibVM.MyOffsetY = offset_Y;
        }

        private void GetSettingsLibDialogPos(StateVariableIDs.ScreenPositions EQposition, out int x, out int y)
        {
            x = y = 0;
            // Only four positions have offsets; any other position leaves both at 0.
            switch (EQposition)
            {
                case StateVariableIDs.ScreenPositions.Column_6:
                    x = 710;
                    y = 360;
                    break;
                case StateVariableIDs.ScreenPositions.Focus_Row:
                    x = 710;
                    y = 338;
                    break;
                case StateVariableIDs.ScreenPositions.Column_7:
                    x = 795;
                    y = 317;
                    break;
                case StateVariableIDs.ScreenPositions.Column_5:
                    x = 625;
                    y = 317;
                    break;
            }
        }
        #endregion
        #region OKClick

        private void OnClickOK(object sender, RoutedEventArgs e)
        {
            // OK does no work of its own and hands everything to EqDone.
            EqDone();
        }

        #endregion

    }
}
