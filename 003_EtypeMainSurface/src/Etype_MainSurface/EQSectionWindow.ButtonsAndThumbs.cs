/*
 * Handles the EQ window's buttons and the draggable filter thumbs on its graph canvas. Bypass and
 * flat clicks send two-byte hardware events, and the range button toggles Classic and tells
 * SingleEq about it. A drag runs in three steps: start highlights the dragged filter and shows the
 * data panel, delta turns the thumb's pixel centre into a frequency level and a gain value and
 * passes them to SingleEq.UpdateEncodersFromGraphMove, and completed restores opacity and snaps
 * the thumb back through UpdateThumbs. NotThumb is false during a drag and true after it. The
 * settings library button works out a channel type and number from current_index before showing
 * its dialog.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Galritra;
using Galritra.Objects;
using MelriRa.GUIControls;
using LorroFen;
using Galritra.Objects.StateVariablesIds;
using System.Windows.Threading;



namespace Etype_MainSurface
{
    /// <summary>
    /// Interaction logic for EQSectionWindow.xaml
    /// </summary>
    public partial class EQSectionWindow : Window
    {
        #region ByPass & Classic Button, R12
        private void OnClickByPass(object sender, RoutedEventArgs e)
        {
            // Two-byte payload: only the first byte is set, to 1, and the second stays 0.
            byte[] SendTheseBytes = new byte[2];
            SendTheseBytes[0] = 1;
           
            SingleEq.HardwareEvent(SendTheseBytes, BaseObject.HardwareEventIds.EQ_BypassLockFlag);
        }
        #endregion

        /// <summary>
        /// A Data of 0 shows the active state, with a gold button, no overlay and full graph
        /// opacity. Any nonzero value shows the bypass overlay and dims the graph to half opacity.
        /// </summary>
        public void UpdateBypass(byte Data)
        {
            if (Data == 0)
            {
                btnGeneralBypass.Background = Brushes.Gold;
                BypassCanvas.Visibility = Visibility.Hidden;
                GFQViewBox.Opacity = 1;
            }
            else
            {
                btnGeneralBypass.Background = Brushes.LightGray;
                BypassCanvas.Visibility = Visibility.Visible;
                GFQViewBox.Opacity = 0.5;
            }
        }
        private void OnClickFlat(object sender, RoutedEventArgs e)
        {
            byte[] SendTheseBytes = new byte[2];
            SendTheseBytes[0] = 1;
           
            SingleEq.HardwareEvent(SendTheseBytes, BaseObject.HardwareEventIds.EQ_FlatDefault);
        }
        #region Canvas Controls
        private void OnDragStarted(object sender, System.Windows.Controls.Primitives.DragStartedEventArgs e)//Drag Start Event Handler
        {
            // The Thumb's Tag holds a 1-based filter number, and decrementing it gives the 0-based
            // index into EQFilters that is compared with FilterType.
            byte Filter = Convert.ToByte(((System.Windows.Controls.Primitives.Thumb)sender).Tag);
            Filter--;
            // Only the control whose FilterType equals the dragged index stays fully opaque, and
            // every other filter is dimmed to 0.5.
            foreach (EQ_GenericFilter FilterControl in EQFilters)
            {
                if (FilterControl.FilterType == Filter)
                {
                    FilterControl.Opacity = 1;
                }
                else
                {
                    FilterControl.Opacity = 0.5;
                }
            }

            this.stckData.Visibility = System.Windows.Visibility.Visible;
            this.grpData.Content = EQFilters[Filter].FilterName;
            this.lblGain.Content = EQFilters[Filter].ValueString;
            MoveInformationAboveThumbs((System.Windows.Controls.Primitives.Thumb)sender);
            NotThumb = false;

        }
        private void OnDragDelta(object sender, System.Windows.Controls.Primitives.DragDeltaEventArgs e)//Drag Move Event Handler
        {
            byte Filter = Convert.ToByte(((System.Windows.Controls.Primitives.Thumb)sender).Tag);
            Filter--;
            bool Permission = false;
            // Despite its name, LeftPos is the thumb's vertical centre after this move, and VW is
            // its horizontal centre. Both deltas are truncated to int here.
            double LeftPos = Canvas.GetTop((Thumb)sender) + ((Thumb)sender).Height / 2 + (int)e.VerticalChange;
            double VW = Canvas.GetLeft((Thumb)sender) + ((Thumb)sender).Width / 2 + (int)e.HorizontalChange;
            // In J-type mode the horizontal centre must stay inside this filter's BandWidths
            // limits. In Classic mode it may go anywhere from 0 to GraphCanvas.Width.
            if (!Classic)
            { if (VW >= BandWidths[Filter, BandMin] && VW <= BandWidths[Filter, BandMax]) { Permission = true; } }
            else
            {
                if (VW > GraphCanvas.Width || VW < 0)
                {
                    Permission = false;
                }
                else { Permission = true; }
            }
            if (Permission)
            {
                Canvas.SetLeft((Thumb)sender, Canvas.GetLeft((Thumb)sender) + e.HorizontalChange);
                // The horizontal axis is logarithmic, with 240 px per decade starting at 20. A
                // centre at 0 gives 20, at 240 gives 200, and at 480 gives 2000.
                double Volts = VW / 240;
                int Level = (int)(20 * System.Math.Pow(10, Volts));
                // Skips values that truncate to 0. Those only occur for centres far left of 0, for
                // example -400 gives about 0.43, which truncates to 0.
                if (Level > 0)
                {
                    SingleEq.UpdateEncodersFromGraphMove((Galritra.Objects.BaseObject.EQFilterTypes)Filter, true, Level);
                }
            }
            this.lblGain.Content = EQFilters[Filter].ValueString;

            MoveInformationAboveThumbs((System.Windows.Controls.Primitives.Thumb)sender);

            // Cut filters move only horizontally, while all other filters also move vertically and
            // update their gain.
            switch (Filter)
            {
                case (byte)Galritra.Objects.BaseObject.EQFilterTypes.LOW_CUT:
                    break;
                case (byte)Galritra.Objects.BaseObject.EQFilterTypes.HIGH_CUT:
                    break;

                default:
                    // Canvas y grows downward, so this leaves when the centre is outside the
                    // vertical limits. The frequency move and label update above have already
                    // taken effect by then.
                    if (LeftPos > EQMaxMin.LeftAxisZeroPoint || LeftPos < EQMaxMin.LeftAxisMaxPoint)//top
                        return;
                    if (LeftPos < (EQMaxMin.LeftAxisZeroPoint) || LeftPos > (EQMaxMin.LeftAxisMaxPoint))
                    {
                        Canvas.SetTop((Thumb)sender, Canvas.GetTop((Thumb)sender) + e.VerticalChange);
                        // Gain is -(y - 280) / 7.733, rounded to one decimal. A y of 280 gives
                        // 0.0, about 202.67 gives 10.0, and about 357.33 gives -10.0.
                        float Volts = (float)Math.Round((0 - ((float)LeftPos - 280) / 7.733f), 1);
                        if (Volts >= 0)
                        {
                            SingleEq.UpdateEncodersFromGraphMove((Galritra.Objects.BaseObject.EQFilterTypes)Filter, false, Volts);
                        }
                        else
                        {
                            SingleEq.UpdateEncodersFromGraphMove((Galritra.Objects.BaseObject.EQFilterTypes)Filter, false, Volts);
                        }
                    }
                    this.lblGain.Content = EQFilters[Filter].ValueString;

                    MoveInformationAboveThumbs((System.Windows.Controls.Primitives.Thumb)sender);

                    break;
            }


        }
        private void OnDragCompleted(object sender, System.Windows.Controls.Primitives.DragCompletedEventArgs e)//Drag Completed Event Handler
        {
            byte Filter = Convert.ToByte(((System.Windows.Controls.Primitives.Thumb)sender).Tag);
            Filter--;
            // Hides the data panel and restores full opacity on every filter that OnDragStarted
            // dimmed.
            stckData.Visibility = System.Windows.Visibility.Hidden;

            foreach (EQ_GenericFilter FilterControl in EQFilters)
            {
                FilterControl.Opacity = 1;
            }
            NotThumb = true;
            // Snaps the thumb to the position stored for its filter values rather than leaving it
            // where the drag ended.
            UpdateThumbs(Filter);
        }
        private void UpdateThumbs(int thumb)
        {
            // Thumb names are 1-based (Thumb1, Thumb2, ...). If FindName finds nothing, no thumb
            // is moved.
            String ThumbName = "Thumb" + (thumb + 1).ToString();
            Object thisThumb = this.FindName(ThumbName);
            if (thisThumb != null)
            {
                switch (thumb)
                {
                    case (byte)Galritra.Objects.BaseObject.EQFilterTypes.LOW_CUT:
                    case (byte)Galritra.Objects.BaseObject.EQFilterTypes.HIGH_CUT:
                        //Convert Hz-grid into gWidth-grid
                        double fX = 240d * Math.Log10(EQFilters[thumb].FreqSV_Value / 20f);
                        if (fX < 0) fX = 0;
                        Canvas.SetLeft((Thumb)thisThumb, fX - ((Thumb)thisThumb).Width / 2);
                        // Cut filter thumbs are always pinned vertically at y = 280, the zero-gain
                        // line of the drag formula.
                        Canvas.SetTop((Thumb)thisThumb, (280) - ((Thumb)thisThumb).Height / 2);
                        break;
                    default:
                        // ThumbPositions and ThumbLefts hold centre coordinates, so half the thumb
                        // size is subtracted to get the top-left corner.
                        Canvas.SetTop((Thumb)thisThumb, ThumbPositions[thumb] - ((Thumb)thisThumb).Height / 2);
                        Canvas.SetLeft((Thumb)thisThumb, ThumbLefts[thumb] - ((Thumb)thisThumb).Width / 2);
                        break;
                }
            }
        }
        private void MoveInformationAboveThumbs(System.Windows.Controls.Primitives.Thumb thumbpos)
        {
            double left = Canvas.GetLeft(thumbpos);
            double top = Canvas.GetTop(thumbpos);
            // Clamps the anchor so the panel, which is centred over the thumb, cannot start left
            // of the canvas. It keeps at least 4 px of margin.
            if (left <= (stckData.Width / 2 + 4))
            { left = (stckData.Width / 2 + 4); }
            Canvas.SetLeft(stckData, left + thumbpos.Width / 2 - this.stckData.Width / 2);
            // The panel sits 60 px above the thumb's top edge.
            Canvas.SetTop(stckData, top - 60);
        }
        #endregion

        private void OnSlideClick(object sender, RoutedEventArgs e)
        {
            DoubleAnimation Slide_DoubleAnimation;
            // Showing makes the section visible and animates its Y offset to 0 over 0.2 s. Hiding
            // sets Hidden at once and animates the offset to -1150.
            if (DrawGraphSection.Visibility == Visibility.Hidden)
            {
                btnslidegraph.Content = "Hide\nGraph";
                DrawGraphSection.Visibility = Visibility.Visible;

                Slide_DoubleAnimation = new DoubleAnimation(0, new Duration(TimeSpan.FromSeconds(0.2)));
                borderTranslateTransform.BeginAnimation(TranslateTransform.YProperty, Slide_DoubleAnimation);
                this.Focus();
            }
            else
            {

                btnslidegraph.Content = "Show\nGraph";

                DrawGraphSection.Visibility = Visibility.Hidden;

                Slide_DoubleAnimation = new DoubleAnimation(-1150, new Duration(TimeSpan.FromSeconds(0.2)));
                borderTranslateTransform.BeginAnimation(TranslateTransform.YProperty, Slide_DoubleAnimation);
                this.Focus();
            }

        }

        /// <summary>
        /// Every assignment, even of the same value, relabels the button, stores the flag in
        /// SingleEq and recomputes the frequency encoder.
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
                SingleEq.UpdateEQFrequency(myHorizontalEncoderCtrlObj, value, SingleEq.EncoderOffset);
            }
        }
        /// <summary>
        /// Toggles through the Classic setter first, so the byte sent afterwards reflects the new
        /// state: 1 for Classic and 0 for J-type.
        /// </summary>
        private void FrequencySwitchRange()
        {
            if (Classic)
            {
                Classic = false;
            }
            else
            {
                Classic = true;
            }
            SingleEq.SwitchFrequencyRange(Convert.ToByte(Classic));
          
        }
        private void OnbtnClassicClick(object sender, RoutedEventArgs e)
        {
           FrequencySwitchRange();
        }

        #region SettingsLib

        private void OnbtnSettingsLibClick(object sender, RoutedEventArgs e)
        {
            SettingsLibVM VisModel = SettingsLibVM.Factory(MyDM, SettingsLibItem.Types.AudioItemEq);
            // Positions the dialog from this window's screen position before the channel data is
            // filled in.
            MoveSettingsLibDialog(VisModel);

            Galritra.Objects.InputOutputMappingObj InOutMapping = ((MainSurfaceDm)MyDM).I_O_MappingObj;
            int NewChannelNo = current_index;

            if (IsOutput)
            {
                // The three outputs starting at MinOutputChannels map to front fill, side and rear
                // in that order. Any other output index counts as a front output.
                if (NewChannelNo == BaseObject.MinOutputChannels)
                {
                    VisModel.CurrentChannelType = SettingsLibManager.ChannelType.FRONT_FILL_OUTPUT;
                }
                else if (NewChannelNo == BaseObject.MinOutputChannels + 1)
                {
                    VisModel.CurrentChannelType = SettingsLibManager.ChannelType.SIDE_OUTPUT;
                }
                else if (NewChannelNo == BaseObject.MinOutputChannels + 2)
                {
                    VisModel.CurrentChannelType = SettingsLibManager.ChannelType.REAR_OUTPUT;
                }
                else
                {
                    VisModel.CurrentChannelType = SettingsLibManager.ChannelType.FRONT_OUTPUT;
                }
            }
            else
            {
                VisModel.CurrentChannelType = SettingsLibManager.ChannelType.InputChannel;

                // Each input below current_index that is mapped as CONTROL_ROOM raises the number
                // by one. For example, with index 5 and inputs 1 and 3 mapped that way, the number
                // becomes 7.
                for (ushort i = 0; i < current_index; i++)
                {
                    if (InOutMapping.getMappedInputChannelFlag(i) == ChannelModeTypeFlags.CONTROL_ROOM)
                    {
                        NewChannelNo++;
                    }
                }
            }
            VisModel.CurrentChannelNo = NewChannelNo;
            VisModel.ShowSettingsDialog();
        }

        private void MoveSettingsLibDialog(SettingsLibVM settingsLibVM = null)
        {
            // With no view model passed in, a new one is built from the factory and only that
            // local object receives the offsets.
            if (settingsLibVM == null)
            {
                settingsLibVM = SettingsLibVM.Factory(MyDM, SettingsLibItem.Types.AudioItemEq);
            }

            int OffsetX;
            int OffsetY;
            GetSettingsLibDialogPos((StateVariableIDs.ScreenPositions)PositionOnScreen, out OffsetX, out OffsetY);
            settingsLibVM.MyOffsetX = OffsetX;
            settingsLibVM.MyOffsetY = OffsetY;

        }

        private void GetSettingsLibDialogPos(StateVariableIDs.ScreenPositions EQposition, out int x, out int y)
        {
            x = 0;
            y = 0;
            // Fixed dialog offsets for each window position. Any other position leaves both at 0.
            switch (EQposition)
            {
                case StateVariableIDs.ScreenPositions.LowerMiddle:
                    x = 710; y = 360;
                    break;
                case StateVariableIDs.ScreenPositions.MiddleLeft:
                    x = 710; y = 338;
                    break;
                case StateVariableIDs.ScreenPositions.MiddleRight:
                    x = 795; y = 317;
                    break;
                case StateVariableIDs.ScreenPositions.MiddleMiddle:
                    x = 625; y = 317;
                    break;
            }
        }
        #endregion

        private void OnClickOK(object sender, RoutedEventArgs e)
        {
         
            // The OK button only delegates to EqDone.
            this.EqDone();
           
        }



    }
}
