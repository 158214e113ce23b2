/*
 * Serialises layer-switch presses from the surface and carries out what follows a layer change:
 * the VCA and multi-bus pop-out groups, the graphic EQ window and re-enabling the faders.
 * LayerProcessor admits a press only when HardwareEnableMap allows it and queues it in
 * myLayerList, starting InputChangelayer straight away only when it is the sole entry.
 * AssignMentSet_Status_Function later removes the finished entry, drops stale ones and posts the
 * newest to UpdateLayerChange through the dispatcher. The queue, the pop-out flags and
 * GEQLayerActive are shared across these methods, and the head of myLayerList stands for the
 * change in progress.
 */
using System;
using System.Windows.Media;
using System.Windows.Threading;
using Etype_MainSurface;
using System.Collections;
using System.Windows;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Galritra;
using System.Collections.Generic;
using static Galritra.Objects.StateVariablesIds.StateVariableIDs;


namespace Galritra.Objects
{
    public partial class LayerControllerObj : SurfaceObject
    {
        /// <summary>
        /// Finishes the layer change at the head of myLayerList and picks the next one. With one
        /// entry it removes it and re-enables the faders. With two it removes the head and starts
        /// the remaining one. With more it keeps only the newest press.
        /// </summary>
        public void AssignMentSet_Status_Function()
        {
            try
            {
                var layer = LayerCtlSvIds.sw_layer_Reset;
                // A null queue means LayerProcessor has never queued a press, so only fader and
                // pop-out housekeeping runs. GoToUsed is a one-shot flag cleared here, and while
                // it is set AutoBusFollowMode is skipped.
                if (myLayerList == null)
                {
                    if (MySurfaceDM.GoToUsed)
                    {
                        EnableFader();
                        TestVcaPopOutStatus();
                        MySurfaceDM.GoToUsed = false;

                    }
                    else
                    {
                        TestVcaPopOutStatus();
                        AutoBusFollowMode();
                        EnableFader();
                    }


                    return;
                }

                Logger.Write($"AssignMentSet_Status_Function MyList Count {myLayerList.Count}");

                
                // The fader-disable timer is stopped before any branch below re-enables the
                // faders.
                FaderDisableTimer.Stop();

                if (myLayerList.Count == 0)
                {
                    EnableFader();
                    TestVcaPopOutStatus();
                    
                    
                }
                else
                {
                    // The single entry is the change that just finished. Removing it empties the
                    // queue, so the next press in LayerProcessor runs at once.
                    if (myLayerList.Count == 1)
                    {
                        layer = (LayerCtlSvIds)myLayerList.Dequeue();
                        Logger.Write($"myLayerList.Dequeue {layer}");
                        EnableFader();
                        TestVcaPopOutStatus();
                    }
                    else
                    {
                        layer = (LayerCtlSvIds)myLayerList.Dequeue();
                        if (myLayerList.Count == 1)
                        {
                            // Peek rather than Dequeue leaves this entry at the head, so the next
                            // call removes it through the single-entry branch.
                            layer = (LayerCtlSvIds)myLayerList.Peek();
                            Logger.Write($"myLayerList.Peek {layer}");
                            EnableFader();
                            Dispatcher.BeginInvoke(DispatcherPriority.Normal,
                               new UpdateUiInputChangelayer(UpdateLayerChange), layer);
                        }
                        else
                        {
                            // Presses queued while a change ran are thrown away. For example,
                            // [A,B,C,D] after A finished: A is removed above, the loop removes B
                            // and C until one entry is left, and D is peeked and started.
                            short shiftCount = 0;
                            do
                            {
                                layer = (LayerCtlSvIds)myLayerList.Dequeue();

                                if (layer == LayerCtlSvIds.sw_InputLayer)
                                {
                                    if (shiftCount > 0)
                                    {
                                        shiftCount--;
                                    }
                                }
                                else if (layer == LayerCtlSvIds.sw_VCALayer)
                                {
                                    if (shiftCount <
                                        (ushort)(BaseObject.MaxOutputChannels + BaseObject.MaxInputChannels -
                                                 BaseObject.NumberOfLayerFaders + BaseObject.MaxMixChannels +
                                                 BaseObject.NumberOfExtraSlots +
                                                 MySurfaceDM.ScreenOffsett))
                                    {
                                        shiftCount++;
                                    }
                                }


                            } while (myLayerList.Count > 1);

                            layer = (LayerCtlSvIds)myLayerList.Peek();
                            EnableFader();
                            Dispatcher.BeginInvoke(DispatcherPriority.Normal,
                                new UpdateUiInputChangelayer(UpdateLayerChange), layer);
                        }
                    }
                }
            }
            catch (Exception E)
            {
                // On any exception the stack trace is logged and the faders are re-enabled, so a
                // failed change cannot leave them locked.
                Logger.Write($"AssignMentSet_Status_Function {E.StackTrace}");
                EnableFader();
                
            }
        }

        /// <summary>
        /// Dispatcher target for a queued layer, so the next change runs on this object's UI thread
        /// rather than inside the completion call.
        /// </summary>
        private void UpdateLayerChange(ushort NewSvType)
        {
            InputChangelayer(NewSvType, false);
        }



        
        /// <summary>
        /// the first time this is called on the matching console type the surface is moved into
        /// multi bus follow mode: the follow switch is set on, the GEQ layer switches are disabled
        /// and the multi bus pop out group is shown
        /// </summary>
        private void AutoBusFollowMode()
        {
            // Only the CT1 console type auto-enters multi-bus follow mode.
            if (BaseObject.DALRIVIK_Consoletype == BaseObject.eDALRIVIK_ConsoleType.CT1)
            {
                // FollowModeAutoUp latches, so this setup runs once; later calls leave whatever
                // follow mode the user has chosen.
                if (FollowModeAutoUp == false)
                {
                    FollowModeAutoUp = true;
                    MySurfaceDM.MultiBusPopout = true;
                    this.FollowSv.Data = BaseObject.Switch_ON;
                    FollowSv.NotifySubscriber();
                    EnableGEQLayerSwitches(false);
                    // Every fader's mapping is switched off before the multi-bus group is shown.
                    for (int i = 0; i < faderArray.Length; i++)
                    {
                        faderArray[i].UpdateMap(Switch_OFF);
                    }
                    FollowSw.updateSwitchStatus(Switch_ON);
                    BusFollowMode = FollowModes.FadersFollowMultiBus;
                    
                    // 255 is the same value written to the pop-out group properties elsewhere in
                    // this file; it is passed on to EnableMultiBusPopOutgroup.
                    BUS_PopoutChannel = 255;
                    BUS_PopoutActive = false;
                    MultiBus_PopoutActive = true;
                    MySurfaceDM.DisplayMultiBusPopOutgroup(MySurfaceDM.ShowUserGroups);
                    MySurfaceDM.EnableMultiBusPopOutgroup(BUS_PopoutChannel);
                    MultiBusRowFunction(0);
                }
                  
            }
        }

        /// <summary>
        /// One-shot: a pending ActivateVcaPopOut request is consumed here and turned into an active
        /// VCA pop-out group.
        /// </summary>
        private void TestVcaPopOutStatus()
        {
            if (ActivateVcaPopOut)
            {
                ActivateVcaPopOut = false;
                
                VCA_PopoutActive = true;
                MySurfaceDM.DisplayVcaPopOutgroup();
                
               
            }
            
        }
        #region GEQ selected Bus To Update UI
        
        /// <summary>
        /// Slides the GEQ window vertically to newpos and syncs the GEQ switch LED with isShownval.
        /// channel is used only when showing.
        /// </summary>
        public void ShiftGEQWindowPosition(double newpos, bool isShownval, int channel)
        {
            SettingsLibView.CollapseSettingsLib(LorroFen.SettingsLibItem.Types.GRAPHIC_EQUALIZER, MySurfaceDM.GEQExtendedWnd.Dispatcher);
            // Places the window's horizontal centre 960 pixels right of the multi-channel window's
            // left edge.
            MySurfaceDM.GEQExtendedWnd.Left = MySurfaceDM.MyMultiChannelWindow.Left + 960 - MySurfaceDM.GEQExtendedWnd.Width / 2;
            
            if (isShownval) 
            {
                MySurfaceDM.GEQExtendedWnd.SetToSelectedIndex(channel);
                MySurfaceDM.MyMultiChannelWindow.MoveOutOfViewWindowsInOutputChannelsNonGEQwindows(); 
            }
            // 0.2 s animation on Window.Top. IsShown and the switch LED are updated at once,
            // before the animation ends.
            var ani = new System.Windows.Media.Animation.DoubleAnimation(newpos,
                new Duration(TimeSpan.FromSeconds(0.2)));
            
            
            MySurfaceDM.GEQExtendedWnd.BeginAnimation(System.Windows.Window.TopProperty, ani);

            MySurfaceDM.GEQExtendedWnd.IsShown = isShownval;

            if (!isShownval)
            {
                GEQSw.updateSwitchStatus(Switch_OFF);
            }
            else
            {
                GEQSw.updateSwitchStatus(Switch_ON);
            }
        }

        /// <summary>
        /// PropertyChanged handler. It reacts only when the GEQ control's first visible band index
        /// actually changes, and then re-runs the GEQ layer through LayerProcessor if that layer is
        /// showing.
        /// </summary>
        public void GEQ_SelectedChannelChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            
            if (e.PropertyName == "GEQ_FirstBandIndexInTheBox_Value")
            {
                if (GEQ_SELECTEDINDEX != MySurfaceDM.GEQExtendedWnd.GEQCtrl.GEQ_FirstBandIndexInTheBox_Value)
                {
                    GEQ_SELECTEDINDEX = MySurfaceDM.GEQExtendedWnd.GEQCtrl.GEQ_FirstBandIndexInTheBox_Value;
                    if (GEQLayerActive)
                    {
                        // Going through LayerProcessor subjects the refresh to the enable map and
                        // duplicate check, so it is dropped if swGEQLayer is already queued.
                        LayerProcessor((ushort)LayerCtlSvIds.swGEQLayer);
                    }

                }
            }

        }

        /// <summary>
        /// Refreshes a single fader after the GEQ window shifts left or right, but only while the
        /// GEQ layer is active.
        /// </summary>
        public void GEQ_FaderUpdate(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "GEQ_UpdateFadersAfterLeftRightShift_Value")
            {
                int index = MySurfaceDM.GEQExtendedWnd.IndexToUpdateFaders;
                // Only the 16 strips from CurrentOutputStripIndex to CurrentOutputStripIndex+15
                // are on the faders; other indexes are ignored.
                if (index < CurrentOutputStripIndex) return;
                if (index > CurrentOutputStripIndex + 15) return;
                // Maps the strip to the id that many steps after swGEQLayer. E.g.
                // CurrentOutputStripIndex 32 and index 35 give swGEQLayer+3.
                ushort svdex = (ushort)(index - CurrentOutputStripIndex + (ushort)LayerCtlSvIds.swGEQLayer);
                if (GEQLayerActive)
                {
                    SelectFunction(svdex);

                }

            }
        }
        #endregion
        
        #region Main Layer Section

        /// <summary>
        /// Returns the state variable registered in SvMap for this id, or the type's default when
        /// the id is absent.
        /// </summary>
        public override StateVars getSV(ushort SvNumber)
        {
            SvMap.TryGetValue((LayerCtlSvIds)SvNumber, out var ret);
            return ret;

        }

        /// <summary>
        /// Entry point for a layer switch press. It is ignored while RunningFlag is false or when
        /// HardwareEnableMap lacks the id or holds false for it.
        /// </summary>
        public void LayerProcessor(ushort SwitchSvid)
        {
            var layer = LayerCtlSvIds.sw_layer_Reset;
            if (!RunningFlag)
            {
                return;
            }

            HardwareEnableMap.TryGetValue((LayerCtlSvIds)SwitchSvid, out var test);
            //some switchID's must be rejected when the pop up is enabled
            if (!test)
            {
                return;
            }

            // The queue is created lazily on the first accepted press, so it starts empty and no
            // duplicate check is needed.
            if (myLayerList == null)
            {
                myLayerList = new Queue();
            }
            else
            {
                //the reset switch is always queued, any other switch already in the queue is ignored
                if (SwitchSvid != (ushort)LayerCtlSvIds.sw_layer_Reset)
                {
                    foreach (var V in myLayerList)
                    {
                        if ((LayerCtlSvIds)SwitchSvid == (LayerCtlSvIds) V)
                        {
                            return;
                        }
                    }
                }
            }

            myLayerList.Enqueue((LayerCtlSvIds)SwitchSvid);
            // Only a press that lands in an empty queue starts a change here. Later presses wait
            // for AssignMentSet_Status_Function to pick them up.
            if (myLayerList.Count == 1)
            {
                layer = (LayerCtlSvIds)myLayerList.Peek();
                
                InputChangelayer((ushort)layer, false);
            }
            else
            {
                // More than five waiting entries are treated as stuck: the queue is logged and
                // emptied, including the change currently in progress.
                if (myLayerList.Count > 5)
                {
                    Logger.Write($"InputChangelayer Q Count Kill {myLayerList.Count}");
                    myLayerList.Clear();
                }
            }
        }

        #endregion


        #region  Window offset change layer
        /// <summary>
        /// Hides the VCA display window before a layer change. Returns false, and empties the layer
        /// queue, only when that window is shown with the VCA keyboard up, which blocks the change.
        /// </summary>
        public bool InputChangelayerExtracted()
        {
            if (MySurfaceDM.vcaDisplayWnd.IsShown)
            {
                if (!MySurfaceDM.vcaSetupWndMain.IsVcaKeyBoardUp)
                {
                    // In alt-screen mode 1 with a VCA pop-out channel set, the opposite surface's
                    // pop-out group is reset to 255: a left-hand surface writes the Right
                    // property, otherwise the Left one.
                    if (MySurfaceDM.UserOption_VcaPopOut_Alt_Screen_mode == 1 && VCA_PopoutChannel != (ushort)255)
                    {
                        if (MySurfaceDM.IsThistheLefthandSurface)
                        {
                            MySurfaceDM.RightVcaPopoutGroup_Property = 255;
                            MySurfaceDM.RightVcaPopoutGroup_Notify();
                        }
                        else
                        {
                            MySurfaceDM.LeftVcaPopoutGroup_Property = 255;
                            MySurfaceDM.LeftVcaPopoutGroup_Notify();
                        }
                    }

                    // Invoke blocks until the window has been hidden on its own dispatcher thread.
                    MySurfaceDM.vcaDisplayWnd.Dispatcher.Invoke(() =>
                    {
                        MySurfaceDM.vcaDisplayWnd.IsShown = false;
                        MySurfaceDM.vcaDisplayWnd.MoveVCADisplayWnd(false);
                    });

                    // The dummy fader set is built on a background task that is not awaited, so
                    // this method returns before it finishes.
                    System.Threading.Tasks.Task.Factory.StartNew(() => { createAssignmentDummyFaderSet(); });
                    if (!ActivateVcaPopOut)
                    {
                        // When no pop-out is pending, a saved offset exists and the current offset
                        // has dropped to zero, the VCA layer is turned off and the current layer
                        // is re-activated.
                        if (MySurfaceDM.SavedScreenOffsett > 0)
                        {
                            if (MySurfaceDM.ScreenOffsett < (ushort)1)
                            {
                                //when offset goes back below one stop the process so offset has to go above 1 to activate the vca popout
                                VcaLayerActive = false;
                                ActivateCurrentLayer(false);

                            }
                        }
                    }
                }
                else
                {
                    myLayerList.Clear();
                    return false;
                }
            }

            return true;
        }
        /// <summary>
        /// Leaves the GEQ layer if it is active: clears the fader mappings, re-activates every
        /// custom hardware set that has one, and slides the GEQ window off screen, which also turns
        /// the GEQ switch off.
        /// </summary>
        private void InputChangelayerTestGEQ()
        {
            if (GEQLayerActive)
            {
                GEQLayerActive = false;
                for (int i = 0; i < faderArray.Length; i++)
                {
                    faderArray[i].UpdateMap(Switch_OFF);
                }
                foreach (var item in CustomHardwareList)
                {
                    item.CustomSet?.ActivateSet();
                }
                MySurfaceDM.GEQExtendedWnd.Dispatcher.Invoke(() =>
                {
                    ShiftGEQWindowPosition(Galritra.MainScreen.GEQWindowOffScreen, false, 0);
                });
            }

        }

        /// <summary>
        /// Switches to the input layer with the given meter mode, leaving the VCA and GEQ layers,
        /// and scrolls to ChannelIndex.
        /// </summary>
        public void ProcessInputChangeLayer(int MeterMode, ushort ChannelIndex )
        {
            MainSurfaceDm.meterMods = MeterMode;
            InputLayerActive = true;
            VcaLayerActive = false;
            InputChangelayerTestGEQ();
            // In either bus-follow mode the scroll keeps BusFollowIndex; otherwise 0 is passed in
            // its place.
            if ((BusFollowMode == FollowModes.FaderFollowOutputs) ||
                (BusFollowMode == FollowModes.FadersFollowMultiBus))
            {
                ScrollToNewIpChanel(ChannelIndex, BusFollowIndex, false, true);
            }
            else
            {
                ScrollToNewIpChanel(ChannelIndex, 0, false, true);
            }
        }

        /// <summary>
        /// Closes an active VCA pop-out group and clears the selected switch.
        /// </summary>
        private void testForVcaPopupAndClear()
        {
            if (VCA_PopoutActive)
            {
                VCA_PopoutActive = false;
                MySurfaceDM.HideVcaPopoutgroup();
                MySurfaceDM.DisableVcaPopOutgroup(true);
                ClearSelectedSwitch();
                // When the pop-out came from the remote surface, this surface's own group property
                // is reset to 255 and notified, and the remote flag is cleared.
                if (MySurfaceDM.IsThistheLefthandSurface && RemoteVcaPopupActive)
                {
                    //send update to other VCA_PopoutChannel;
                    MySurfaceDM.LeftVcaPopoutGroup_Property = 255;
                    MySurfaceDM.LeftVcaPopoutGroup_Notify();
                    RemoteVcaPopupActive = false;
                } else if (!MySurfaceDM.IsThistheLefthandSurface && RemoteVcaPopupActive)
                {
                    //send update to other VCA_PopoutChannel;
                    MySurfaceDM.RightVcaPopoutGroup_Property = 255;
                    MySurfaceDM.RightVcaPopoutGroup_Notify();
                    RemoteVcaPopupActive = false;
                }
            }
        }
        #endregion
        #region System Control Helpers

        /// <summary>
        /// Mirrors one channel-slot switch onto the debug window: data 0 paints the slot green, any
        /// other value makes it transparent.
        /// </summary>
        private void UpdateSwitch(Etype_MainSurface.DebugWindow r, LayerCtlSvIds SvID)
        {
            byte state = ((StateVarsSwitch)getSV((ushort)SvID)).Data;
            SolidColorBrush onBrush = new SolidColorBrush(Colors.Green);
            SolidColorBrush offBrush = new SolidColorBrush(Colors.Transparent);
            SolidColorBrush brush = state == 0 ? onBrush : offBrush;

            // Only the 16 channel-slot ids have a control. Any other id reads its state but
            // changes nothing on the window.
            switch (SvID)
            {
                case LayerCtlSvIds.sw_ChannelSlot_1:
                    r.ChannelSlot_1.Background = brush;
                    break;
                case LayerCtlSvIds.sw_ChannelSlot_2:
                    r.ChannelSlot_2.Background = brush;
                    break;
                case LayerCtlSvIds.sw_ChannelSlot_3:
                    r.ChannelSlot_3.Background = brush;
                    break;
                case LayerCtlSvIds.sw_ChannelSlot_4:
                    r.ChannelSlot_4.Background = brush;
                    break;
                case LayerCtlSvIds.sw_ChannelSlot_5:
                    r.ChannelSlot_5.Background = brush;
                    break;
                case LayerCtlSvIds.sw_ChannelSlot_6:
                    r.ChannelSlot_6.Background = brush;
                    break;
                case LayerCtlSvIds.sw_ChannelSlot_7:
                    r.ChannelSlot_7.Background = brush;
                    break;
                case LayerCtlSvIds.sw_ChannelSlot_8:
                    r.ChannelSlot_8.Background = brush;
                    break;
                case LayerCtlSvIds.sw_ChannelSlot_9:
                    r.ChannelSlot_9.Background = brush;
                    break;
                case LayerCtlSvIds.sw_ChannelSlot_10:
                    r.ChannelSlot_10.Background = brush;
                    break;
                case LayerCtlSvIds.sw_ChannelSlot_11:
                    r.ChannelSlot_11.Background = brush;
                    break;
                case LayerCtlSvIds.sw_ChannelSlot_12:
                    r.ChannelSlot_12.Background = brush;
                    break;
                case LayerCtlSvIds.sw_ChannelSlot_13:
                    r.ChannelSlot_13.Background = brush;
                    break;
                case LayerCtlSvIds.sw_ChannelSlot_14:
                    r.ChannelSlot_14.Background = brush;
                    break;
                case LayerCtlSvIds.sw_ChannelSlot_15:
                    r.ChannelSlot_15.Background = brush;
                    break;
                case LayerCtlSvIds.sw_ChannelSlot_16:
                    r.ChannelSlot_16.Background = brush;
                    break;
            }
        }
        #endregion
    }
}
