/*
 * Handles incoming control messages for the layer controller and turns layer-switch presses into
 * layer changes. EntryPointMessage decodes FUN and REQ messages into state variables, runs any
 * handler registered in SvFunctionMap for that id, and refreshes a debug window when one is
 * mapped. LayerProcessor queues switch presses in myLayerList and starts a layer change only for
 * the press that makes the queue length one; AssignMentSet_Status_Function later drains that
 * queue, drops stale presses and dispatches the newest one. Helper routines move the GEQ window,
 * close VCA pop-outs and build the copy-select assignment set for a run of output channels.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Threading.Tasks;
using System.Windows.Threading;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Galritra.Messages;
using Galritra.Objects.StateVariablesIds;
using LorroFen;
using Etype_MainSurface;
using Microsoft.Surface.Presentation.Controls;

namespace Galritra.Objects
{
	/// <summary>
	///  Description of LayerControllerObj.
	/// </summary>
	public partial class LayerControllerObj : SurfaceObject
	{
		#region Class Fields

        /// <summary>
        /// Set false by AutoBusFollowMode when it switches to the multi-bus pop-out, which sets
        /// MultiBus_PopoutActive true in its place.
        /// </summary>
        public bool BUS_PopoutActive { get; set; }
        public bool MultiBus_PopoutActive { get; set; }

        #endregion

        /*=================================================================================
         ===================================================================================
         PUBLIC FUNCTIONS Start
         ===================================================================================
         =================================================================================*/
        #region Public Functions
        
        
        public void createAssignmentandRunOutputCopySelect(ushort StartingChannelNumber)
        {
            // Maps each output position to the system output channel whose names feed the
            // assignments below; Parent must be a MainSurfaceDm or the cast throws.
            OutputOutputMappingObj MyOutOutMapObj = ((MainSurfaceDm)Parent).O_O_MappingObj;

            // The set is created once and then reused; on later calls it is deactivated and
            // emptied before refilling, so assignments for the previous channel run do not stay
            // alongside the new ones.
            if (InputSelectAssignment == null)
            {
                InputSelectAssignment = new AssignmentSet("Copy Select Ouput Layer Assignments", (Galritra.SurfaceDevice)MySurfaceDM);
            }
            else
            {
                InputSelectAssignment.DeActivateSet();
                InputSelectAssignment.ClearSet();
            }
            ushort idx;
            // One pass per multi-channel slot less the screen offset; for example with 16 slots
            // and an offset of 2, idx runs 0 to 13.
            for (idx = 0; idx < NumberOfMultiChannelSlots - MySurfaceDM.ScreenOffsett; idx++)
            {
                int idx_select = idx;
                // On a left-hand custom screen only the switch name is shifted by the offset (idx
                // 0 uses LayerSelectSwNames[2] when the offset is 2), while the output channel is
                // still taken from idx + StartingChannelNumber.
                if (MySurfaceDM.CustomScreenSideIsLeft)
                    idx_select = idx + MySurfaceDM.ScreenOffsett;

                // Each slot switch gets five write assignments for the same mapped output channel:
                // one from the system channel-name table and four from the scroll-order table,
                // each with its own parameter id and index pair.
                InputSelectAssignment.AddAssignment(LayerSelectSwNames[idx_select], getSystemOutputChannelNames(MyOutOutMapObj.getMappedOutputChannel((ushort)(idx + StartingChannelNumber))), 424, 5, 5, Message.eConnectionControlCodes.PEC_FUN_WRITE, Message.eEventMode.UpdateFinal);
                InputSelectAssignment.AddAssignment(LayerSelectSwNames[idx_select], getScrollOrderOutputChannelNames(MyOutOutMapObj.getMappedOutputChannel((ushort)(idx + StartingChannelNumber))), 420, 2, 2, Message.eConnectionControlCodes.PEC_FUN_WRITE, Message.eEventMode.UpdateFinal);
                InputSelectAssignment.AddAssignment(LayerSelectSwNames[idx_select], getScrollOrderOutputChannelNames(MyOutOutMapObj.getMappedOutputChannel((ushort)(idx + StartingChannelNumber))), 423, 4, 4, Message.eConnectionControlCodes.PEC_FUN_WRITE, Message.eEventMode.UpdateFinal);
                InputSelectAssignment.AddAssignment(LayerSelectSwNames[idx_select], getScrollOrderOutputChannelNames(MyOutOutMapObj.getMappedOutputChannel((ushort)(idx + StartingChannelNumber))), 421, 0, 0, Message.eConnectionControlCodes.PEC_FUN_WRITE, Message.eEventMode.UpdateFinal);
                InputSelectAssignment.AddAssignment(LayerSelectSwNames[idx_select], getScrollOrderOutputChannelNames(MyOutOutMapObj.getMappedOutputChannel((ushort)(idx + StartingChannelNumber))), 422, 1, 1, Message.eConnectionControlCodes.PEC_FUN_WRITE, Message.eEventMode.UpdateFinal);

            }
            // Activated only after every assignment has been added, so the set is not live while
            // half filled.
            InputSelectAssignment.ActivateSet();
        }

        /// <summary>
        ///  The main layer comm is hanlded by this part
        /// </summary>
        /// <param name="message">Msg</param>
        public override ushort EntryPointMessage(Message message)
        {
            // Any exception below, such as a failed cast, is logged with the object name and
            // swallowed; the method returns 0 in every case.
            try
            {
                // FUN messages are decoded, handled and mirrored to the debug window; REQ messages
                // are only decoded; every other type goes to the base class.
                if (message.MessageType == Message.eMsgType.FUN)
                {
                    // SvParamID is narrowed to ushort and used as the key into the state-variable,
                    // handler and debug-window maps.
                    ushort SVID = (ushort)message.SvParamID;

                    StateVars SV;
                    // TryGetValue leaves SV null for an unknown id, and that null is what
                    // DecodeMessage receives.
                    SvMap.TryGetValue((StateVariableIDs.LayerCtlSvIds)SVID, out SV);

                    base.DecodeMessage(message, SV);
                    CommandHandler Handler;
                    // The handler is looked up after DecodeMessage, so it sees the state variable
                    // as the message left it; ids with no handler skip this step.
                    SvFunctionMap.TryGetValue(SVID, out Handler);

                    if (Handler != null)
                    {
                        Handler(SVID);
                    }

                    object WindowsObj;
                    WindObjMap.TryGetValue((StateVariableIDs.LayerCtlSvIds)SVID, out WindowsObj);                   
                    // A missing map entry casts to null and skips the UI update; a mapped object
                    // that is not a DebugWindow throws here and ends in the catch.
                    DebugWindow DebugWindow = (DebugWindow)WindowsObj;
                    if (DebugWindow != null)
                    {
                        // BeginInvoke queues UpdateSwitch on the window's own thread, which WPF
                        // requires for changing its controls, and returns without waiting for it.
                        DebugWindow.Dispatcher.BeginInvoke(new UpdateSwitchStatus(UpdateSwitch), new object[]
                        { DebugWindow, (StateVariableIDs.LayerCtlSvIds)SVID });
                    }
                }
                else if (message.MessageType == Message.eMsgType.REQ)
                {
                    // Request messages are decoded against the state variable only; no handler or
                    // debug refresh runs for them.
                    ushort SVID = (ushort)message.SvParamID;

                    StateVars SV;
                    SvMap.TryGetValue((StateVariableIDs.LayerCtlSvIds)SVID, out SV);
                    base.DecodeMessage(message, SV);
                }
                else
                {
                    base.EntryPointMessage(message);
                }
            }
            catch (Exception e)
            {
                Logger.Write(string.Format("Can't find SV in this LayerController object {0}", Name));
                Logger.Write(string.Format(e.ToString()));
            }

            return 0x00;
        }
        
        /// <summary>
        /// Colours the debug slot matching one of the sixteen output switch ids; any other id
        /// matches no case and changes nothing.
        /// </summary>
        private void UpdateSwitch(DebugWindow DebugWindow, StateVariableIDs.LayerCtlSvIds SvID)
        {

            StateVars sv = getSV((ushort)SvID);
            byte value = ((Galritra.StateVarsSwitch)sv).Data;


            // Data 0 selects green and any non-zero value, such as 1, selects transparent, so a
            // lit slot means the switch data is zero.
            SolidColorBrush BrushGreen = new SolidColorBrush(System.Windows.Media.Colors.Green);
            SolidColorBrush BrushGrey = new SolidColorBrush(System.Windows.Media.Colors.Transparent);
            SolidColorBrush SelectionBrush;
            if (value == 0x00)
            {
                SelectionBrush = BrushGreen;
            }
            else
            {
                SelectionBrush = BrushGrey;
            }

            switch (SvID)
            {

                case StateVariableIDs.LayerCtlSvIds.Out_Switch1_ON_SV:
                    DebugWindow.ChannelSlot_1.Background = SelectionBrush;
                    break;
                case StateVariableIDs.LayerCtlSvIds.Out_Switch2_ON_SV:
                    DebugWindow.ChannelSlot_2.Background = SelectionBrush;
                    break;
                case StateVariableIDs.LayerCtlSvIds.Out_Switch3_ON_SV:
                    DebugWindow.ChannelSlot_3.Background = SelectionBrush;
                    break;
                case StateVariableIDs.LayerCtlSvIds.Out_Switch4_ON_SV:
                    DebugWindow.ChannelSlot_4.Background = SelectionBrush;
                    break;
                case StateVariableIDs.LayerCtlSvIds.Out_Switch5_ON_SV:
                    DebugWindow.ChannelSlot_5.Background = SelectionBrush;
                    break;
                case StateVariableIDs.LayerCtlSvIds.Out_Switch6_ON_SV:
                    DebugWindow.ChannelSlot_6.Background = SelectionBrush;
                    break;
                case StateVariableIDs.LayerCtlSvIds.Out_Switch7_ON_SV:
                    DebugWindow.ChannelSlot_7.Background = SelectionBrush;
                    break;
                case StateVariableIDs.LayerCtlSvIds.Out_Switch8_ON_SV:
                    DebugWindow.ChannelSlot_8.Background = SelectionBrush;
                    break;
                case StateVariableIDs.LayerCtlSvIds.Out_Switch9_ON_SV:
                    DebugWindow.ChannelSlot_9.Background = SelectionBrush;
                    break;
                case StateVariableIDs.LayerCtlSvIds.Out_Switch10_ON_SV:
                    DebugWindow.ChannelSlot_10.Background = SelectionBrush;
                    break;
                case StateVariableIDs.LayerCtlSvIds.Out_Switch11_ON_SV:
                    DebugWindow.ChannelSlot_11.Background = SelectionBrush;
                    break;
                case StateVariableIDs.LayerCtlSvIds.Out_Switch12_ON_SV:
                    DebugWindow.ChannelSlot_12.Background = SelectionBrush;
                    break;
                case StateVariableIDs.LayerCtlSvIds.Out_Switch13_ON_SV:
                    DebugWindow.ChannelSlot_13.Background = SelectionBrush;
                    break;
                case StateVariableIDs.LayerCtlSvIds.Out_Switch14_ON_SV:
                    DebugWindow.ChannelSlot_14.Background = SelectionBrush;
                    break;
                case StateVariableIDs.LayerCtlSvIds.Out_Switch15_ON_SV:
                    DebugWindow.ChannelSlot_15.Background = SelectionBrush;
                    break;
                case StateVariableIDs.LayerCtlSvIds.Out_Switch16_ON_SV:
                    DebugWindow.ChannelSlot_16.Background = SelectionBrush;
                    break;

            }
        }



        /// <summary>
        /// Consumes a pending pop-out request once: ActivateVcaPopOut is cleared before the group
        /// is shown so a later call does not show it again, and VCA_PopoutActive records that it is
        /// up.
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


        /// <summary>
        /// Drains the layer-press queue that LayerProcessor fills. With no queue it either finishes
        /// a GoTo or enters automatic bus follow; with a queue it removes the press that just
        /// completed and, if others wait, dispatches only the newest one. Faders are re-enabled on
        /// every path.
        /// </summary>
        public void AssignMentSet_Status_Function()
        {
            try
            {

                StateVariableIDs.LayerCtlSvIds SwApressed = StateVariableIDs.LayerCtlSvIds.NotSet;
           
                // A null queue means LayerProcessor has not created it yet, which this code treats
                // as the end of a reset.
                if (myLayerList != null)
                {
                              
                    Logger.Write(string.Format("AssignMentSet_Status_Function MyList Count {0}", myLayerList.Count));
                    // The fader-disable timer is stopped before any branch re-enables the faders.
                    FaderDisableTimer.Stop();
                    if (myLayerList.Count != 0x00)
                    {
                        // A single entry is the press just completed; it is removed and no further
                        // layer change starts.
                        if (myLayerList.Count == 0x01)
                        {
                            
                            SwApressed = (StateVariableIDs.LayerCtlSvIds)myLayerList.Dequeue();
                            Logger.Write(string.Format("myLayerList.Dequeue {0}", SwApressed));
                            EnableFader();
                            TestVcaPopOutStatus();
                        }
                        else
                        {
                            Console.WriteLine("More than one in MyLayerList");
                            // The head is the press that has just completed, so it is removed
                            // first.
                            SwApressed = (StateVariableIDs.LayerCtlSvIds)myLayerList.Dequeue();

                            // With two entries at the start one is left; it is peeked, not
                            // dequeued, so it stays at the head while its layer change runs and is
                            // removed on the next call here.
                            if (myLayerList.Count == 0x01)
                            {
                                SwApressed = (StateVariableIDs.LayerCtlSvIds)myLayerList.Peek();
                                Logger.Write(string.Format("myLayerList.Peek {0}", SwApressed));
                                if (SwApressed == StateVariableIDs.LayerCtlSvIds.Follow)
                                {
                                    Console.WriteLine("-------------------------------------------Process Follow");
                                }
                                EnableFader();
                                // Queued on the dispatcher so the next layer change starts after
                                // this handler returns, not inside it.
                                Dispatcher.BeginInvoke(DispatcherPriority.Normal,
                                        new UpdateUiInputChangelayer(UpdateLayerChange), SwApressed);

                            }
                            else
                            {
                                //we have more to q chuck it away
                                int j = 0;
                                // Every entry but the last is dropped: with queue A, B, C, D, A
                                // was removed above, B and C are removed here, and D is peeked and
                                // dispatched.
                                do
                                {
                                    SwApressed = (StateVariableIDs.LayerCtlSvIds)myLayerList.Dequeue();
                                    if (SwApressed == StateVariableIDs.LayerCtlSvIds.FDownArrow_SV)
                                    {
                                        if (j > 0)
                                        {
                                            j--;
                                        }
                                    }
                                    else if (SwApressed == StateVariableIDs.LayerCtlSvIds.FUpArrow_SV)
                                    {
                                        // j moves down on down-arrow presses and up on up-arrow
                                        // presses, kept between 0 and the output, input, mix and
                                        // extra slot counts less the layer faders plus the screen
                                        // offset.
                                        if (j < (MaxOutputChannels + MaxInputChannels - NumberOfLayerFaders+ MaxMixChannels + NumberOfExtraSlots + MySurfaceDM.ScreenOffsett))
                                        {
                                            j++;
                                        }
                                    }
                                    Console.WriteLine(">>>>>>>>>>>>>>>>>>>>>  Dropping {0}", SwApressed);
                                } while (myLayerList.Count > 1);

                                SwApressed = (StateVariableIDs.LayerCtlSvIds)myLayerList.Peek();
                                EnableFader();
                                Dispatcher.BeginInvoke(DispatcherPriority.Normal,
                                        new UpdateUiInputChangelayer(UpdateLayerChange), SwApressed);
                            }
                        }
                    }
                    else
                    {
                        // An existing but empty queue, for instance after LayerProcessor cleared
                        // an overfull one, only restores the faders and any pending VCA pop-out.
                        EnableFader();
                        TestVcaPopOutStatus();
                    }
                }
                else
                {
                    //we have finished a reset the buttons switch off
                    if (MySurfaceDM.GoToUsed)
                    {
                        EnableFader();
                        TestVcaPopOutStatus();
                        // GoToUsed is one-shot: it is reset here so the next completion with no
                        // queue takes the auto-follow path.
                        MySurfaceDM.GoToUsed = false;
                    }
                    else
                    {

                        TestVcaPopOutStatus();
                        // Need to focus on the channel selected
                        AutoBusFollowMode();
                        EnableFader();
                    }
                }


            }
            catch (Exception e)
            {
                Logger.Write(string.Format("AssignMentSet_Status_Function {0}", e.StackTrace));
                
                // Faders are re-enabled on failure too, so an exception does not leave them
                // disabled.
                EnableFader();
            }
        }


        /// <summary>
        /// Dispatcher target for queued presses; makes the same InputChangelayer call, with false,
        /// that LayerProcessor makes for a first press.
        /// </summary>
        private void UpdateLayerChange(ushort NewSvType)
        {
            InputChangelayer(NewSvType, false);
        }

        /// <summary>
        /// After a reset enter follow mode by default if possible
        /// </summary>
        private void AutoBusFollowMode()
        {
            // Runs only on an MB console and only once, because FollowModeAutoUp is set at once
            // and later calls skip the block.
            if ((CDC_Consoletype == eCDC_ConsoleType.MB) && (!FollowModeAutoUp))
            {
                FollowModeAutoUp = true;
                MySurfaceDM.MultiBusPopout = true;

                // The follow state is switched on and its subscribers notified, GEQ layer switches
                // disabled and every fader map reset to 0 before the multi-bus pop-out is shown.
                FollowSv.Data = Switch_ON;
                FollowSv.NotifySubscriber();
                EnableGEQLayerSwitches(false);
                for (int i = 0; i < faderArray.Length; i++)
                {
                    faderArray[i].UpdateMap(0x00);
                }
                FollowSw.updateSwitchStatus((byte)0x01);
                BusFollowMode = FollowModes.FadersFollowMultiBus;

                // 0xFF is the value this file uses for no selected pop-out channel, as in the
                // VCA_PopoutChannel check, and it is also passed to EnableMultiBusPopOutgroup.
                BUS_PopoutChannel = 0xFF;
                BUS_PopoutActive = false;
                MultiBus_PopoutActive = true;

                MySurfaceDM.DisplayMultiBusPopOutgroup(MySurfaceDM.ShowUserGroups);
                MySurfaceDM.EnableMultiBusPopOutgroup(BUS_PopoutChannel);//Output needs slot
                MultiBusRowFunction(0);
            }
        }

        /// <summary>
        /// The mouve function for the windows inside the StripWindow by localy standers
        ///  The console moves the whole window
        /// </summary>
        public void ShiftGEQWindowPosition(Double newpos, bool isShownval, int channel)
        {
            // Collapses the graphic-EQ settings library, then centres the GEQ window on the point
            // 960 pixels right of the multi-channel window's left edge: a 400-wide window with
            // that window at 0 gets Left 760.
            SettingsLibView.CollapseSettingsLib(SettingsLibItem.Types.GRAPHIC_EQUALIZER, MySurfaceDM.GEQExtendedWnd.Dispatcher);
            MySurfaceDM.GEQExtendedWnd.Left = MySurfaceDM.MyMultiChannelWindow.Left + 960 - MySurfaceDM.GEQExtendedWnd.Width / 2;
            // When showing, the window is set to the requested channel and the other output
            // windows are moved out of view first.
            if (isShownval)
            {
                MySurfaceDM.GEQExtendedWnd.SetToSelectedIndex(channel);
                MySurfaceDM.MyMultiChannelWindow.MoveOutOfViewWindowsInOutputChannelsNonGEQwindows();
            }
            // Only Top is animated, over 0.2 seconds, while Left was set at once; by WPF's default
            // the animation holds its end value, so later direct writes to Top do not show until
            // it is removed.
            DoubleAnimation Doubleanime = new DoubleAnimation(newpos, new Duration(TimeSpan.FromSeconds(0.2)));
            MySurfaceDM.GEQExtendedWnd.BeginAnimation(Window.TopProperty, Doubleanime);
            MySurfaceDM.GEQExtendedWnd.IsShown = isShownval;
            // The GEQ switch light follows the shown state: 1 when shown, 0 when hidden.
            if (!isShownval)
            {
                GEQSw.updateSwitchStatus((byte)0x00);
            }
            else
            {
                GEQSw.updateSwitchStatus((byte)0x01);
            }
        }

        /// <summary>
        /// Reacts only to changes of the first visible band index, stores it when it differs, and
        /// reprocesses the GEQ switch only while the GEQ layer is active.
        /// </summary>
        public void GEQ_SelectedChannelChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "GEQ_FirstBandIndexInTheBox_Value")
            {
                if (GEQ_SELECTEDINDEX != MySurfaceDM.GEQExtendedWnd.GEQCtrl.GEQ_FirstBandIndexInTheBox_Value)
                {
                    GEQ_SELECTEDINDEX = MySurfaceDM.GEQExtendedWnd.GEQCtrl.GEQ_FirstBandIndexInTheBox_Value;
                    if (GEQLayerActive)
                    {
                        // Going through LayerProcessor puts this through the same enable check and
                        // queue as a physical press.
                        LayerProcessor((ushort)StateVariableIDs.LayerCtlSvIds.GEQ);
                        Console.WriteLine("Selected Changed GEQ");
                    }
                }
            }
        }

        public void GEQ_FaderUpdate(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "GEQ_UpdateFadersAfterLeftRightShift_Value")
            {
                int SelectedIndex = MySurfaceDM.GEQExtendedWnd.IndexToUpdateFaders;
                // Only indices within the 16 strips starting at CurrentOutputStripIndex pass; with
                // CurrentOutputStripIndex 8, indices 8 to 23 are handled.
                if (SelectedIndex < CurrentOutputStripIndex || SelectedIndex > CurrentOutputStripIndex + 15)
                    return;
                // The id is the index's offset within the visible strips plus 57: index 10 with
                // CurrentOutputStripIndex 8 gives 59.
                ushort idx = (ushort)(SelectedIndex - CurrentOutputStripIndex + 57);
                Console.WriteLine("FaderUpdateGEQ");               
                if (GEQLayerActive)
                {
                    SelectFunction(idx);
                }
            }

        }

        /// <summary>
        /// Returns null, after logging, when the id is not in SvMap.
        /// </summary>
        public override StateVars getSV(ushort SvNumber)
        {
            StateVars t;
            SvMap.TryGetValue((StateVariableIDs.LayerCtlSvIds)SvNumber, out t);
            if (t == null)
                Logger.Write(string.Format("Can't find SV "));
            return t;
        }


        /// <summary>
        /// Entry point for a layer switch press. Presses are dropped while RunningFlag is off or
        /// when the switch is not enabled, and a press already waiting in the queue is ignored
        /// unless it is Flood_SV. Only the press that makes the queue length one starts
        /// InputChangelayer; later presses wait for AssignMentSet_Status_Function.
        /// </summary>
        public void LayerProcessor(ushort SwitchSvid)
        {
             StateVariableIDs.LayerCtlSvIds SwApressed = StateVariableIDs.LayerCtlSvIds.NotSet;

            Console.WriteLine("LayerProcesser {0}",(StateVariableIDs.LayerCtlSvIds)SwitchSvid);
            if (RunningFlag)
            {
                bool bValue;
                // TryGetValue gives false for ids missing from the map, so unknown switches count
                // as disabled and are dumped.
                HardwareEnableMap.TryGetValue((StateVariableIDs.LayerCtlSvIds)SwitchSvid, out bValue);
                if (!bValue)
                {
                    Console.WriteLine(
                        "---------------------------  >>>>>  Layer Switch Dumped {0}", (StateVariableIDs.LayerCtlSvIds)SwitchSvid);
                    //The Switch is disabled Dump it
                    return;
                }

                if (myLayerList == null)
                {
                    // The first press ever creates the queue, so there is nothing to check for
                    // duplicates.
                    myLayerList = new Queue();
                }
                else
                {
                    //flood switch goes through if nothing in q
                    if ((StateVariableIDs.LayerCtlSvIds)SwitchSvid != StateVariableIDs.LayerCtlSvIds.Flood_SV)
                    {
                        //My Channel up down button can get multi clicked together
                        //what id do is if in the queue ignore the click
                        foreach (StateVariableIDs.LayerCtlSvIds temp in myLayerList)
                        {
                            if ((StateVariableIDs.LayerCtlSvIds)SwitchSvid == temp)
                            {
                                Console.WriteLine("Already in Q {0} QSize {1}", (StateVariableIDs.LayerCtlSvIds)SwitchSvid, myLayerList.Count);
                                return;
                            }
                        }
                    }


                }
                myLayerList.Enqueue((StateVariableIDs.LayerCtlSvIds)SwitchSvid);
                Console.WriteLine("Number of items {0}",myLayerList.Count);
                // A queue of one means nothing was in progress; the press is peeked, not removed,
                // so it stays at the head until the completion handler dequeues it.
                if (myLayerList.Count == 1)
                {
                    SwApressed = (StateVariableIDs.LayerCtlSvIds)myLayerList.Peek();
                    Console.WriteLine("First item {0}",SwApressed);
                    InputChangelayer((ushort)SwApressed, false);
                }
                else
                {
                    // have to clear it
                    Console.WriteLine("More than Number of items {0}", myLayerList.Count);
                    // A sixth waiting press empties the whole queue, including the one in
                    // progress, and the completion handler then finds it empty.
                    if (myLayerList.Count > 5)
                    {
                        Logger.Write(string.Format("InputChangelayer Q Count Kill {0}", myLayerList.Count));
                        myLayerList.Clear();
                    }
                }
            }
        }

        /// <summary>
        /// Closes the VCA display window ahead of a layer change and says whether the change may go
        /// on. It returns false and empties the layer queue only when the VCA window is shown with
        /// its keyboard up; otherwise it returns true.
        /// </summary>
        public Boolean InputChangelayerExtracted()
        {
            if (MySurfaceDM.vcaDisplayWnd.IsShown)
            {
                if (!MySurfaceDM.vcaSetupWndMain.IsVcaKeyBoardUp)
                {
                    // In alternate-screen mode with a pop-out channel set, the opposite surface's
                    // group is cleared: a left-hand surface resets the right group and a
                    // right-hand surface the left.
                    if ((MySurfaceDM.UserOption_VcaPopOut_Alt_Screen_mode == 1) && (VCA_PopoutChannel != 0xFF))
                    {
                        if (MySurfaceDM.IsThistheLefthandSurface)
                        {
                            MySurfaceDM.RightVcaPopoutGroup_Property = 0xFF;
                            MySurfaceDM.RightVcaPopoutGroup_Notify();
                        }
                        else
                        {
                            MySurfaceDM.LeftVcaPopoutGroup_Property = 0xFF;
                            MySurfaceDM.LeftVcaPopoutGroup_Notify();
                        }

                    }
                    // Invoke waits for the window's thread to hide and move it, so the window is
                    // closed before the dummy fader set is started.
                    MySurfaceDM.vcaDisplayWnd.Dispatcher.Invoke(new Action(() =>
                    {
                        MySurfaceDM.vcaDisplayWnd.IsShown = false;
                        MySurfaceDM.vcaDisplayWnd.MoveVCADisplayWnd(false);
                    }));

                    // The dummy fader assignment set is built on a background task that is not
                    // awaited, so it can finish after this method returns.
                    System.Threading.Tasks.Task.Factory.StartNew(() => createAssignmentDummyFaderSet());
                    if (!ActivateVcaPopOut)
                    {
                        // The VCA layer is dropped only when no pop-out is pending and the screen
                        // had a saved offset but now has none.
                        if (MySurfaceDM.SavedScreenOffsett > 0)
                        {
                            if (MySurfaceDM.ScreenOffsett < 1)
                            {
                                VcaLayerActive = false;
                                ActivateCurrentLayer(false);
                            }
                        }
                    }
                }
                else
                {
                    // jump out if the keyboard is up
                    myLayerList.Clear();
                    // The queue was emptied just above, so the pending press is discarded instead
                    // of waiting at the head.
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Leaves GEQ mode if active: resets every fader map to 0, reactivates each custom hardware
        /// set that has one, then slides the GEQ window off screen and marks it hidden on the
        /// window's thread.
        /// </summary>
        private void InputChangelayerTestGEQ()
        {
            if (GEQLayerActive)
            {
                GEQLayerActive = false;
                for (int i = 0; i < faderArray.Length; i++)
                {
                    faderArray[i].UpdateMap(0x00);
                }
                //Hopefully this brings the faders out of gearing mode
                foreach (CustomHardware Hardware in CustomHardwareList)
                {
                    if (Hardware.CustomSet != null)
                        Hardware.CustomSet.ActivateSet();
                }

                MySurfaceDM.GEQExtendedWnd.Dispatcher.Invoke(new Action(() => ShiftGEQWindowPosition(MainScreen.GEQWindowOffScreen,false, 0)));
            }
        }




        /// <summary>
        /// Switches to the input layer with the given meter mode, leaving GEQ mode first, then
        /// scrolls to the input channel; in either follow mode BusFollowIndex is passed so faders
        /// keep following, otherwise 0.
        /// </summary>
        public void ProcessInputChangeLayer(int MeterMode, ushort ChannelIndex)
        {
            MainSurfaceDm.meterMods = MeterMode;
            InputLayerActive = true;
            VcaLayerActive = false;
            //If Is in GEQ Make Wind All Active
            InputChangelayerTestGEQ();

            //right here do we follow ......
            if (BusFollowMode == FollowModes.FaderFollowOutputs ||
                 BusFollowMode == FollowModes.FadersFollowMultiBus)
            {
                ScrollToNewIpChanel(ChannelIndex, BusFollowIndex, false,true);
            }
            else
            {
                ScrollToNewIpChanel(ChannelIndex, 0x00,false,true);
            }
        }

        /// <summary>
        /// Closes an active VCA pop-out by hiding and disabling the group and clearing the selected
        /// switch; when RemoteVcaPopupActive is set, the group property for this surface's own side
        /// is reset to 0xFF and notified, and the flag cleared.
        /// </summary>
        private void testForVcaPopupAndClear()
        {
            if (VCA_PopoutActive)
            {
                VCA_PopoutActive = false;
                MySurfaceDM.HideVcaPopoutgroup();
                MySurfaceDM.DisableVcaPopOutgroup(true);
                ClearSelectedSwitch();
                if (MySurfaceDM.IsThistheLefthandSurface && RemoteVcaPopupActive)
                {
                    MySurfaceDM.LeftVcaPopoutGroup_Property = 0xFF;
                    MySurfaceDM.LeftVcaPopoutGroup_Notify();
                    RemoteVcaPopupActive = false;
                }
                else if (!MySurfaceDM.IsThistheLefthandSurface && RemoteVcaPopupActive)
                {
                    MySurfaceDM.RightVcaPopoutGroup_Property = 0xFF;
                    MySurfaceDM.RightVcaPopoutGroup_Notify();
                    RemoteVcaPopupActive = false;
                }
            }
        }

        #endregion
    }

    // Class End
}
