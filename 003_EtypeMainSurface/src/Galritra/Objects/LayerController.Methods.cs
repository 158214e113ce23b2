/*
 * Turns one layer-control press, given as a ushort cast to LayerCtlSvIds, into changes of the
 * surface's shared layer state and fader assignments. A first switch lets VCA, GEQ, FADER_POPOUT,
 * ACTIVATE_LAYER, DEACTIVATE_LAYER, ScrollLeft and ScrollRight straight through, and admits every
 * other id only when InputChangelayerExtracted() returns true. A second switch then updates shared
 * flags such as RunningFlag, BusFollowMode, InputLayerActive, VcaLayerActive, GEQLayerActive,
 * Alt33_48, Alt65_80 and MainSurfaceDm.meterMods. It then hands off to the createAssignment
 * builders, ScrollToNewIpChanel, ScrollToNewOpChanel or processInputIndexChange. Many branches
 * fall back to createAssignmentDummyFaderSet, and an exception is logged and answered the same
 * way.
 */
#pragma warning disable 1591
using System;
using System.Linq.Expressions;
using System.Runtime.InteropServices;
using System.Windows;
using Microsoft.Expression.Drawing;
using LorroFen;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using Galritra;
using Galritra.Objects;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Etype_MainSurface;
using Galritra.Objects.StateVariablesIds;
using static Galritra.Objects.StateVariablesIds.StateVariableIDs;

namespace Galritra.Objects
{
    /// Extracte part of the method to reduce switch complexity
    public partial class LayerControllerObj
    {
        /// <summary>
        ///  This method is accessed every time an option on the "Input Layer" or "Output Layer" menu of the surface is pressed
        /// </summary>      
        public void InputChangelayer(ushort layerOffset, bool StartupFlag = false)
        {
            #region Loading Startup

            // Runs before the gate and outside the try block, so a startup call marks
            // LeftSurfaceRunningSv as Switch_ON and notifies its subscribers even when the press
            // is rejected by the gate below.
            if (StartupFlag == true)
            {
                MySurfaceDM.LeftSurfaceRunningSv.Data = Switch_ON;
                MySurfaceDM.LeftSurfaceRunningSv.NotifySubscriber();
            }

            #endregion

            // From here on an exception in any case is logged together with the id and answered
            // with a dummy fader set. Work queued with Task.Factory.StartNew or
            // Dispatcher.BeginInvoke runs later, outside this block, so its exceptions never reach
            // that handler.
            try
            {
                // Gate switch. The four ids listed break out and proceed. In the default branch
                // the && chain short-circuits for DEACTIVATE_LAYER, ScrollLeft and ScrollRight, so
                // they proceed without InputChangelayerExtracted being called. Any other id calls
                // it, and the press is abandoned when it returns false.
                switch ((LayerCtlSvIds)layerOffset)
                {
                    case LayerCtlSvIds.VCA:
                    case LayerCtlSvIds.GEQ:
                    case LayerCtlSvIds.FADER_POPOUT:
                    case LayerCtlSvIds.ACTIVATE_LAYER:
                        break;
                    default:
                        if (layerOffset != (ushort)LayerCtlSvIds.DEACTIVATE_LAYER
                            && layerOffset != (ushort)LayerCtlSvIds.ScrollLeft
                            && layerOffset != (ushort)LayerCtlSvIds.ScrollRight
                            && !InputChangelayerExtracted())
                        {
                            // A rejected press returns before FaderDisableTimer is started and
                            // before anything is logged, so nothing is changed beyond the startup
                            // notification above.
                            return;
                        }
                        break;
                }


                // Started for every press that passes the gate, including presses that later
                // return early from the GEQ or VCA cases.
                FaderDisableTimer.Start();
                bool inputLayerStart = InputLayerActive; // Save input Layer state to detect if it changed

                // The id is logged by its enum name; an offset with no matching LayerCtlSvIds
                // member prints as its plain number.
                Logger.Write(string.Format("InputChangelayer Switch {0}", (LayerCtlSvIds)layerOffset));

                // Cases that test RunningFlag mostly answer a false flag with a dummy fader set,
                // while GEQ does nothing at all. FOLLOWBUSVCAON, FOLLOW_NONE to FOLLOW_8, the BUS
                // and MIX ids, GEQRESET, VCA, SET_ME_TO_VCA_END_MODE, the swipe id and the scroll
                // ids do not test it.
                switch ((LayerCtlSvIds)layerOffset) // Which menu option is activated
                {
                    #region Bus GEQ follow & Bus popout
                    /// Bus GEQ Follow on

                    case LayerCtlSvIds.FOLLOWGEQ:
                        // When a specific GEQ is followed (_FollowGEQProperty not 255), the faders
                        // are emptied and handed to a GEQ assignment. Otherwise the on-screen GEQ
                        // loses focus and the faders go back to the bus VCA set or to the input
                        // strips. Both branches clear RunningFlag before building, so later
                        // presses of the RunningFlag cases only build dummy sets until something
                        // sets the flag true again.
                        if (RunningFlag == true)
                        {
                            if (_FollowGEQProperty != 255) /// Checks if a  specific GEQ is being followed
                            {
                                clearChannelOpenLeds();
                                DisableFaders();
                                MySurfaceDM.LowerEncoderCtrl.setEncoderModes(EncoderControllerModes.INACTIVE, null, CurrentStripIndex, false, "");

                                // First map table, chosen from meterMods: 4 gives map 1, 5 gives
                                // map 2 and any other value gives map 0. For example, meterMods 5
                                // maps every fader with 2.
                                for (int Index = 0; Index < faderArray.Length; Index++)
                                {
                                    faderArray[Index].UpdateMap((byte)(Etype_MainSurface.MainSurfaceDm.meterMods == 4
                                                    ? 1
                                                    : (Etype_MainSurface.MainSurfaceDm.meterMods == 5 ? 2 : 0)));
                                    // LEDs are cleared with the same index as the faders, so
                                    // OnSwitchArray must be at least as long as faderArray or the
                                    // indexer throws into the catch below.
                                    OnSwitchArray[Index].ClearSwitchLed();
                                }

                                RunningFlag = false;

                                // The GEQ assignment's strip is the followed GEQ number shifted
                                // past the mix channels. With _FollowGEQProperty 3 and
                                // MaxMixChannels 16 it is strip 19.
                                createAssignmentAndRunGEQ((ushort)FollowGEQFreqProperty, (ushort)(_FollowGEQProperty + MaxMixChannels), 0);
                            }
                            else
                            { /// Otherwise on screen GEQ will be followed in "PFL and PANS follow mode"
                                // Unfocusing the on-screen GEQ dims it to 0.4 opacity and hides
                                // both Done markers. It only runs while the GEQ is in focus, so a
                                // second press leaves it as it is.
                                if (MySurfaceDM.BusBarMultiInfo.GEQ_InFocus)
                                {
                                    MySurfaceDM.BusBarMultiInfo.GEQ_InFocus = false;
                                    MySurfaceDM.BusBarMultiInfo.BusGraphicEQ.MainGEQ.Opacity = 0.4;
                                    MySurfaceDM.BusBarMultiInfo.BusGraphicEQ.LeftDone.Visibility = Visibility.Hidden;
                                    MySurfaceDM.BusBarMultiInfo.BusGraphicEQ.RightDone.Visibility = Visibility.Hidden;
                                }

                                for (int Index = 0; Index < faderArray.Length; Index++)
                                {
                                    // Second map table: meterMods 4 gives 0, 5 gives 2 and any
                                    // other value gives 1. It is the reverse of the first table
                                    // for 4 and for the default; meterMods 6 gives 1 here but 0
                                    // there.
                                    faderArray[Index].UpdateMap(Etype_MainSurface.MainSurfaceDm.meterMods == 4 ? (byte)0 : (Etype_MainSurface.MainSurfaceDm.meterMods == 5 ? (byte)2 : (byte)1));
                                }

                                RunningFlag = false;
                                // A bus VCA follow (FollowBusVCAProperty not 255) wins. Channel
                                // layer switches are disabled and the bus VCA fader set is built.
                                // Otherwise the faders return to the input strips at
                                // CurrentStripIndex with BusFollowIndex.
                                if (FollowBusVCAProperty != 255)
                                {
                                    EnableChannelLayerSwitches(false);
                                    clearChannelOpenLeds();
                                    DisableFaders();
                                    createAssignmentAndRunBusVcaFaderSet(false);
                                }
                                else
                                {
                                    ScrollToNewIpChanel(CurrentStripIndex, BusFollowIndex, false, true);
                                }
                            }
                        }
                        else
                        {
                            // With RunningFlag false the press only builds a dummy fader set and
                            // leaves all follow state untouched.
                            createAssignmentDummyFaderSet();
                        }

                        break;
                    /// Bus GEQ Follow off
                    case LayerCtlSvIds.FOLLOWGEQOFF:
                        // Mirrors FOLLOWGEQ with the focus handling moved. Here the specific-GEQ
                        // branch brings the on-screen GEQ into focus, and the other branch leaves
                        // focus as it is.
                        if (RunningFlag == true)
                        {
                            if (_FollowGEQProperty != 255)  /// Checks if a  specific GEQ is being followed
                            {
                                ///If GEQ is visible....In focus
                                if (!MySurfaceDM.BusBarMultiInfo.GEQ_InFocus)
                                {
                                    // Bringing the GEQ into focus sets full opacity, shows both
                                    // Done markers and hides the pan status. It runs only when the
                                    // GEQ was out of focus.
                                    MySurfaceDM.BusBarMultiInfo.GEQ_InFocus = true;
                                    MySurfaceDM.BusBarMultiInfo.BusGraphicEQ.MainGEQ.Opacity = 1.0;
                                    MySurfaceDM.BusBarMultiInfo.BusGraphicEQ.LeftDone.Visibility = Visibility.Visible;
                                    MySurfaceDM.BusBarMultiInfo.BusGraphicEQ.RightDone.Visibility = Visibility.Visible;
                                    MySurfaceDM.BusBarMultiInfo.HidePanStatus();
                                }

                                clearChannelOpenLeds();
                                DisableFaders();
                                MySurfaceDM.LowerEncoderCtrl.setEncoderModes(EncoderControllerModes.INACTIVE, null, CurrentStripIndex, false, "");


                                for (int Index = 0; Index < faderArray.Length; Index++)
                                {
                                    // Uses the first map table (4 gives 1, 5 gives 2, others 0),
                                    // as the specific-GEQ branch of FOLLOWGEQ does.
                                    faderArray[Index].UpdateMap(Etype_MainSurface.MainSurfaceDm.meterMods == 4
                                                    ? (byte)1
                                                    : (Etype_MainSurface.MainSurfaceDm.meterMods == 5 ? (byte)2 : (byte)0));

                                    OnSwitchArray[Index].ClearSwitchLed();
                                }

                                RunningFlag = false;
                                createAssignmentAndRunGEQ((ushort)FollowGEQFreqProperty, (ushort)(_FollowGEQProperty + MaxMixChannels), 0);
                            }
                            else
                            { /// Otherwise it will follow an "on screen" GEQ in "PFL and PANS follow mode"
                                for (int Index = 0; Index < faderArray.Length; Index++)
                                {
                                    // Uses the second map table. Unlike the specific-GEQ loop,
                                    // this loop does not clear the on switch LEDs.
                                    faderArray[Index].UpdateMap(Etype_MainSurface.MainSurfaceDm.meterMods == 4 ? (byte)0 : (Etype_MainSurface.MainSurfaceDm.meterMods == 5 ? (byte)2 : (byte)1));
                                    
                                }

                                RunningFlag = false;
                                if (FollowBusVCAProperty != 255)
                                {
                                    EnableChannelLayerSwitches(false);
                                    clearChannelOpenLeds();
                                    DisableFaders();
                                    createAssignmentAndRunBusVcaFaderSet(false);
                                }
                                else
                                {
                                    ScrollToNewIpChanel(CurrentStripIndex, BusFollowIndex, false, true);
                                }
                            }
                        }
                        else
                        {
                            createAssignmentDummyFaderSet();
                        }

                        break;
                    /// Bus popout on old console is show all
                    /// Show all on current screen on a 40 faders
                    /// On the new console the left and right two faders
                    /// are virtual faders and have to open assignment window
                    /// then pick a bus to assign to
                    case LayerCtlSvIds.SHOW_GEQ:
                        // Toggles ShowGEQProperty, with the Bus GEQ button at 0.5 or 1.0 opacity.
                        // Turning it off also tears down a visible GEQ and re-routes the faders
                        // much as FOLLOWGEQ does. Turning it on creates the GEQ only when a bus is
                        // selected, and always ends with a dummy fader set.
                        if (RunningFlag == true)
                        {
                            if (MySurfaceDM.BusBarMultiInfo.ShowGEQProperty)
                            {
                                MySurfaceDM.BusBarMultiInfo.ShowGEQProperty = false;
                                MySurfaceDM.BusBarMultiInfo.Bus_GEQ_btn.Opacity = 0.5;

                                // The null-conditional test is false when BusGraphicEQ is null or
                                // not Visible; in either case the press ends with a dummy fader
                                // set.
                                if (MySurfaceDM.BusBarMultiInfo.BusGraphicEQ?.Visibility == Visibility.Visible)
                                {
                                    MySurfaceDM.BusBarMultiInfo.KillGEQ();

                                    // The followed GEQ is set to 255 through
                                    // MySurfaceDM.LayerController right after the GEQ is killed,
                                    // before the branch test below reads _FollowGEQProperty.
                                    MySurfaceDM.LayerController.FollowGEQProperty = 255;

                                    if (_FollowGEQProperty != 255)  /// Checks if a  specific GEQ is being followed
                                    {
                                        clearChannelOpenLeds();
                                        DisableFaders();
                                        MySurfaceDM.LowerEncoderCtrl.setEncoderModes(EncoderControllerModes.INACTIVE, null, CurrentStripIndex, false, "");

                                        for (int Index = 0; Index < faderArray.Length; Index++)
                                        {
                                            // For a 48-bus column every fader gets map 0 whatever
                                            // meterMods is. Otherwise the first table applies (4
                                            // gives 1, 5 gives 2, others 0).
                                            faderArray[Index].UpdateMap(ThisIs48BusColumn
                                                                ? (byte)0
                                                                : (Etype_MainSurface.MainSurfaceDm.meterMods == 4 ? (byte)1 : (Etype_MainSurface.MainSurfaceDm.meterMods == 5 ? (byte)2 : (byte)0)));
                                            OnSwitchArray[Index].ClearSwitchLed();
                                        }

                                        RunningFlag = false;


                                        createAssignmentAndRunGEQ((ushort)FollowGEQFreqProperty, (ushort)(_FollowGEQProperty + MaxMixChannels), 0);
                                    }
                                    else
                                    { /// Otherwise GEQ Focus will be followed 

                                        for (int Index = 0; Index < faderArray.Length; Index++)
                                        {
                                            faderArray[Index].UpdateMap(Etype_MainSurface.MainSurfaceDm.meterMods == 4
                                                            ? (byte)0
                                                            : (Etype_MainSurface.MainSurfaceDm.meterMods == 5 ? (byte)2 : (byte)1));
                                        }

                                        RunningFlag = false;
                                        if (FollowBusVCAProperty != 255)
                                        {
                                            EnableChannelLayerSwitches(false);
                                            clearChannelOpenLeds();
                                            DisableFaders();
                                            createAssignmentAndRunBusVcaFaderSet(false);
                                        }
                                        else
                                        {
                                            ScrollToNewIpChanel(CurrentStripIndex, BusFollowIndex, false, true);
                                        }
                                    }
                                }
                                else
                                {
                                    createAssignmentDummyFaderSet();
                                }
                            }
                            else
                            {
                                // Turning the GEQ on. The GEQ is created on the side given by
                                // leftsideProperty only when SelectedBusProperty is not 255, and a
                                // dummy fader set follows in either case.
                                MySurfaceDM.BusBarMultiInfo.ShowGEQProperty = true;
                                MySurfaceDM.BusBarMultiInfo.Bus_GEQ_btn.Opacity = 1.0;

                                if (MySurfaceDM.BusBarMultiInfo.SelectedBusProperty != 255)
                                {
                                    MySurfaceDM.BusBarMultiInfo.CreateGEQ(MySurfaceDM.BusBarMultiInfo.leftsideProperty, MySurfaceDM);
                                }
                                createAssignmentDummyFaderSet();
                            }
                        }
                        else
                        {
                            createAssignmentDummyFaderSet();
                        }

                        break;

                    // Toggles CollapsedBusMode, with the Collapse button at 0.5 or 1.0 opacity.
                    // Both directions then republish BUS_PopoutChannel to Selected_Bus and notify
                    // its subscribers when it is not 255. FindEncoderMode is called only after
                    // both values are updated, and a dummy fader set ends the press.
                    case LayerCtlSvIds.COLLAPSE:
                        if (RunningFlag == true)
                        {
                            if (MySurfaceDM.CollapsedBusMode == true)
                            {
                                MySurfaceDM.CollapsedBusMode = false;
                                MySurfaceDM.BusBarMultiInfo.Collapse_Bus_btn.Opacity = 0.5;
                                if (BUS_PopoutChannel != 255)
                                {
                                    MySurfaceDM.Selected_Bus.Data = (byte)BUS_PopoutChannel;
                                    MySurfaceDM.Selected_Bus.NotifySubscriber();
                                }
                            }
                            else
                            {
                                MySurfaceDM.CollapsedBusMode = true;
                                MySurfaceDM.BusBarMultiInfo.Collapse_Bus_btn.Opacity = 1.0;
                                if (BUS_PopoutChannel != 255)
                                {
                                    MySurfaceDM.Selected_Bus.Data = (byte)BUS_PopoutChannel;
                                    MySurfaceDM.Selected_Bus.NotifySubscriber();
                                }
                            }

                            MySurfaceDM.LowerEncoderCtrl.FindEncoderMode();
                            createAssignmentDummyFaderSet();
                        }
                        else
                        {
                            createAssignmentDummyFaderSet();
                        }
                        break;
                    /// Channel Fader Bus VCA Follow on for the selected Bus
                    case LayerCtlSvIds.FOLLOWBUSVCAON:
                        // Does not test RunningFlag. When a bus VCA is followed but Selected_Bus
                        // is 255, the press does nothing. When no bus VCA is followed, channel
                        // layer switches are re-enabled and the faders return to the input strips.
                        if (_FollowBusVCAProperty != 255)
                        {
                            if (MySurfaceDM.Selected_Bus.Data != 255)
                            {
                                EnableChannelLayerSwitches(false);
                                clearChannelOpenLeds();
                                DisableFaders();
                                createAssignmentAndRunBusVcaFaderSet(false);
                            }
                        }
                        else
                        {
                            EnableChannelLayerSwitches(true);
                            ScrollToNewIpChanel(CurrentStripIndex, BusFollowIndex, false, true);
                        }

                        break;
                    /// Channel Fader Bus VCA Follow off for the selected Bus
                    case LayerCtlSvIds.FOLLOWBUSVCAOFF:
                        // Toggles BusVcaProperty in either direction. Switching it off sets
                        // FollowBusVCAProperty to 255; switching it on sets it to 0 and first
                        // drops a focused GEQ follow if there is one. Each path builds faders only
                        // when Selected_Bus is not 255, and a dummy set otherwise.
                        if (RunningFlag == true)
                        {
                            if (MySurfaceDM.BusBarMultiInfo.BusVcaProperty)
                            {
                                MySurfaceDM.BusBarMultiInfo.BusVcaProperty = false;
                                MySurfaceDM.BusBarMultiInfo.Bus_VCA_btn.Opacity = 0.5;

                                MySurfaceDM.LayerController.FollowBusVCAProperty = 255;

                                if (MySurfaceDM.Selected_Bus.Data != 255)
                                {
                                    EnableChannelLayerSwitches(true);
                                    ScrollToNewIpChanel(CurrentStripIndex, BusFollowIndex, false, true);
                                }
                                else
                                {
                                    createAssignmentDummyFaderSet();
                                }
                            }
                            else
                            {
                                // When the GEQ is both shown and in focus, it is unfocused, its
                                // follow is set to 255 and the faders are rebuilt here. Execution
                                // then carries on into the bus VCA lines below, so such a press
                                // builds a second assignment straight after the first.
                                if (MySurfaceDM.BusBarMultiInfo.ShowGEQProperty &&
                                    MySurfaceDM.BusBarMultiInfo.GEQ_InFocus)
                                {
                                    MySurfaceDM.BusBarMultiInfo.GEQ_InFocus = false;
                                    MySurfaceDM.BusBarMultiInfo.BusGraphicEQ.MainGEQ.Opacity = 0.4;
                                    MySurfaceDM.BusBarMultiInfo.BusGraphicEQ.LeftDone.Visibility = Visibility.Hidden;
                                    MySurfaceDM.BusBarMultiInfo.BusGraphicEQ.RightDone.Visibility = Visibility.Hidden;
                                    MySurfaceDM.LayerController.FollowGEQProperty = 255;

                                    if (MySurfaceDM.Selected_Bus.Data != 255)
                                    {
                                        EnableChannelLayerSwitches(true);
                                        ScrollToNewIpChanel(CurrentStripIndex, BusFollowIndex, false, true);
                                    }
                                    else
                                    {
                                        createAssignmentDummyFaderSet();
                                    }
                                }

                                MySurfaceDM.BusBarMultiInfo.BusVcaProperty = true;
                                MySurfaceDM.BusBarMultiInfo.Bus_VCA_btn.Opacity = 1;

                                // The != 255 tests in this method take the value 0 as a followed
                                // bus VCA, the same as any other value below 255.
                                MySurfaceDM.LayerController.FollowBusVCAProperty = 0;

                                if (MySurfaceDM.Selected_Bus.Data != 255)
                                {
                                    EnableChannelLayerSwitches(false);
                                    clearChannelOpenLeds();
                                    DisableFaders();
                                    createAssignmentAndRunBusVcaFaderSet(false);
                                }
                                else
                                {
                                    createAssignmentDummyFaderSet();
                                }
                            }
                        }
                        else
                        {
                            createAssignmentDummyFaderSet();
                        }

                        break;
                    /// The following 4 start up the "following a region"
                    case LayerCtlSvIds.FOLLOW_NONE:
                        // Returns to the saved starting input channel and bus number and passes
                        // LocalscrollCall as the scroll flag. No channel count is checked.
                        EnableFollowLayerSwitches(true);
                        ScrollToNewIpChanel((ushort)LocalStartingChannel, (ushort)LocalStartingBusNumber, LocalscrollCall, true);
                        break;
                    // FOLLOW_n needs at least 16 times n input channels, and otherwise the press
                    // does nothing, not even a dummy set. ProcessInputChangeLayer gets (n-1)/2
                    // rounded down and 16 times (n-1); FOLLOW_3 gives 1 and 32. Both Alt flags are
                    // set true. Only FOLLOW_1 and FOLLOW_2 also call AutoBusFollowMode, and
                    // FOLLOW_4 is handled differently.
                    case LayerCtlSvIds.FOLLOW_1:
                        if (MaxInputChannels >= 16)
                        {
                            EnableFollowLayerSwitches(true);
                            ProcessInputChangeLayer(0, 0);
                            Alt33_48 = true;
                            Alt65_80 = true;
                            AutoBusFollowMode();
                        }
                        break;
                    case LayerCtlSvIds.FOLLOW_2:
                        if (MaxInputChannels >= 32)
                        {
                            EnableFollowLayerSwitches(true);
                            ProcessInputChangeLayer(0, 16);
                            Alt33_48 = true;
                            Alt65_80 = true;
                            AutoBusFollowMode();
                        }
                        break;
                    case LayerCtlSvIds.FOLLOW_3:
                        if (MaxInputChannels >= 48)
                        {
                            EnableFollowLayerSwitches(true);
                            ProcessInputChangeLayer(1, 32);
                            Alt33_48 = true;
                            Alt65_80 = true;
                        }
                        break;
                    case LayerCtlSvIds.FOLLOW_4:
                        // On the four listed 66iX32 console types, presses alternate through
                        // Alt65_80. A press with the flag true starts at 48 and clears the flag,
                        // and the next press starts at 64 and sets it. Any other case that sets
                        // Alt65_80 true makes the next press start at 48 again. Other consoles
                        // always start at 64.
                        if (MaxInputChannels >= 64)
                        {
                            if (Alt65_80 && (CDC_Consoletype == eCDC_ConsoleType.CDC_Console66iX32 || CDC_Consoletype == eCDC_ConsoleType.CDC_Console66iX32XT ||
                                CDC_Consoletype == eCDC_ConsoleType.CDC_Console66iX32Host || CDC_Consoletype == eCDC_ConsoleType.CDC_Console66iX32RX32HX))
                            {
                                Alt65_80 = false;
                                EnableFollowLayerSwitches(true);
                                ProcessInputChangeLayer(1, 48);
                            }
                            else
                            {
                                Alt65_80 = true;
                                EnableFollowLayerSwitches(true);
                                ProcessInputChangeLayer(1, 64);
                            }
                            Alt33_48 = true;
                        }
                        break;
                    case LayerCtlSvIds.FOLLOW_5:
                        if (MaxInputChannels >= 80)
                        {
                            EnableFollowLayerSwitches(true);
                            ProcessInputChangeLayer(2, 64);
                            Alt33_48 = true;
                            Alt65_80 = true;
                        }
                        break;
                    case LayerCtlSvIds.FOLLOW_6:
                        if (MaxInputChannels >= 96)
                        {
                            EnableFollowLayerSwitches(true);
                            ProcessInputChangeLayer(2, 80);
                            Alt33_48 = true;
                            Alt65_80 = true;
                        }
                        break;
                    case LayerCtlSvIds.FOLLOW_7:
                        if (MaxInputChannels >= 112)
                        {
                            EnableFollowLayerSwitches(true);
                            ProcessInputChangeLayer(3, 96);
                            Alt33_48 = true;
                            Alt65_80 = true;
                        }
                        break;
                    case LayerCtlSvIds.FOLLOW_8:
                        if (MaxInputChannels >= 128)
                        {
                            EnableFollowLayerSwitches(true);
                            ProcessInputChangeLayer(3, 112);
                            Alt33_48 = true;
                            Alt65_80 = true;
                        }
                        break;
                    #endregion                  
                    #region Output Layer Function
                    /// Groups individual faders for either to bus of mix together 
                    /// in order to better manage setting common parameters for BCF ease of use
                    case LayerCtlSvIds.BUS1_16:
                        // Output layer for the first bus block. Follow switches are disabled and
                        // GEQ and channel switches enabled. CurrentOutputStripIndex becomes 3
                        // minus GlobalBusOffset (offset 1 gives 2), and both Alt flags are reset
                        // to true before BusFollowMode picks the branch.
                        EnableFollowLayerSwitches(false);
                        EnableGEQLayerSwitches(true);
                        EnableChannelLayerSwitches(true);
                        clearChannelOpenLeds();
                        CurrentOutputStripIndex = (ushort)(3 - GlobalBusOffset);

                        Alt33_48 = true;
                        Alt65_80 = true;

                        testForVcaPopupAndClear();

                        // Leaving multi-bus follow. The assignment is cleared and renamed, follow
                        // is switched off, the popout channel is set to 255, the multi-bus popout
                        // group is hidden and disabled, and the faders move to the output strips.
                        if (BusFollowMode == FollowModes.FadersFollowMultiBus)
                        {
                            for (int IndexT = 0; IndexT < faderArray.Length; IndexT++)
                            {
                                // This remap reads meterMods before it is set to 4 a few lines
                                // below, so the map comes from the previous layer's value.
                                faderArray[IndexT].UpdateMap((byte)(Etype_MainSurface.MainSurfaceDm.meterMods == 4 ? 1 : (Etype_MainSurface.MainSurfaceDm.meterMods == 5 ? 2 : 0)));
                            }

                            // The shared FaderLayerAssignment is deactivated and emptied before it
                            // is renamed, so it stays empty and inactive under the new name.
                            FaderLayerAssignment.DeActivateSet();
                            FaderLayerAssignment.ClearSet();
                            FaderLayerAssignment.Name = "Multi Bus BusFollow";
                            FollowSw.updateSwitchStatus(0);
                            BusFollowMode = FollowModes.NofollowMode;
                            BUS_PopoutChannel = 255;
                            StateVars popoutChanneL = null; // no Bus_PopoutChannel SV exists anywhere (no ID, nothing creates one): nothing to notify
                            var sv = popoutChanneL as StateVarsByte;

                            if (sv != null)
                            {
                                popoutChanneL.NotifySubscriber();
                            }
                            MySurfaceDM.HideMultiBusPopoutgroup();
                            MySurfaceDM.DisableMuitlBusPopOutgroup();
                            _BUS_PopoutActive = false;

                            MainSurfaceDm.meterMods = 4;
                            InputLayerActive = false;

                            VcaLayerActive = false;
                            ScrollToNewOpChanel((ushort)(3 - GlobalBusOffset), 0, false, true);
                        }
                        else if (BusFollowMode == FollowModes.FaderFollowOutputs)
                        {
                            // In single-bus follow the press stays on the input layer and points
                            // the follow at the buses from index 0, using layer A's popout
                            // channel. InputLayerActive becomes true here, unlike in the other two
                            // branches.
                            InputLayerActive = true;
                            EnableFollowLayerSwitches(true);
                            BusFollowIndex = 0;
                            MySurfaceDM.SelectBusPopOutgroup(BUS_PopoutChannelLayerA);
                            BUS_PopoutChannel = BUS_PopoutChannelLayerA;

                            // If layer A's channel is 255, a follow-bus fader set is built from
                            // BUS_PopoutChannelSelectedIndex, the popout is marked active and
                            // InfoSelectFunction(0) runs. Otherwise BUS_PopoutChannel is put back
                            // to 255 and InfoSelectFunction gets the channel plus 73, so layer A
                            // channel 2 gives 75.
                            if (BUS_PopoutChannel == 255)
                            {
                                createAssFollowBusRunFaderSet(BusFollowIndex, BUS_PopoutChannelSelectedIndex);

                                MySurfaceDM.EnableBusPopOutgroup(BusFollowIndex);
                                _BUS_PopoutActive = true;
                                InfoSelectFunction(0);
                            }
                            else
                            {
                                BUS_PopoutChannel = 255;

                                InfoSelectFunction((ushort)((BUS_PopoutChannelLayerA + 73)));
                                MySurfaceDM.EnableBusPopOutgroup(BusFollowIndex);
                            }
                        }
                        else
                        {
                            // With no follow mode, the faders move to the output strips starting
                            // at 3 minus GlobalBusOffset, with the input and VCA layers marked
                            // inactive.
                            MainSurfaceDm.meterMods = 4;
                            InputLayerActive = false;
                            VcaLayerActive = false;
                            ScrollToNewOpChanel((ushort)(3 - GlobalBusOffset), 0, false, true);
                        }
                        break;
                    case LayerCtlSvIds.BUS17_32:
                        EnableFollowLayerSwitches(false);
                        EnableGEQLayerSwitches(true);
                        EnableChannelLayerSwitches(true);
                        clearChannelOpenLeds();

                        // The second block's first strip depends on the output count: 24 outputs
                        // give 16, 30 give 13 and any other count gives 19, each minus
                        // GlobalBusOffset. With 30 outputs and offset 0 the index is 13.
                        if (MaxOutputChannels == 24)
                        {
                            CurrentOutputStripIndex = (ushort)(16 - GlobalBusOffset);
                        }
                        else if (MaxOutputChannels == 30)
                        {
                            CurrentOutputStripIndex = (ushort)(13 - GlobalBusOffset);
                        }
                        else
                        {
                            CurrentOutputStripIndex = (ushort)(19 - GlobalBusOffset);
                        }

                        Alt33_48 = true;
                        Alt65_80 = true;

                        testForVcaPopupAndClear();

                        if (BusFollowMode == FollowModes.FadersFollowMultiBus)
                        {
                            for (int IndexT = 0; IndexT < faderArray.Length; IndexT++)
                            {
                                faderArray[IndexT].UpdateMap((byte)(Etype_MainSurface.MainSurfaceDm.meterMods == 4 ? 1 : (Etype_MainSurface.MainSurfaceDm.meterMods == 5 ? 2 : 0)));
                            }

                            FaderLayerAssignment.DeActivateSet();
                            FaderLayerAssignment.ClearSet();
                            FaderLayerAssignment.Name = "Multi Bus BusFollow";
                            FollowSw.updateSwitchStatus(0);
                            BusFollowMode = FollowModes.NofollowMode;
                            BUS_PopoutChannel = 255;
                            StateVars popoutChanneL = null; // no Bus_PopoutChannel SV exists anywhere (no ID, nothing creates one): nothing to notify
                            var sv = popoutChanneL as StateVarsByte;

                            if (sv != null)
                            {
                                popoutChanneL.NotifySubscriber();
                            }
                            MySurfaceDM.HideMultiBusPopoutgroup();
                            MySurfaceDM.DisableMuitlBusPopOutgroup();
                            _BUS_PopoutActive = false;
                            MainSurfaceDm.meterMods = 4;
                            InputLayerActive = false;
                            VcaLayerActive = false;

                            // The scroll target repeats the CurrentOutputStripIndex choice made
                            // above for 24, 30 or any other output count.
                            if (MaxOutputChannels == 24)
                            {
                                ScrollToNewOpChanel((ushort)(16 - GlobalBusOffset), 0, false, true);
                            }
                            else if (MaxOutputChannels == 30)
                            {
                                ScrollToNewOpChanel((ushort)(13 - GlobalBusOffset), 0, false, true);
                            }
                            else
                            {
                                ScrollToNewOpChanel((ushort)(19 - GlobalBusOffset), 0, false, true);
                            }
                        }
                        else if (BusFollowMode == FollowModes.FaderFollowOutputs)
                        {
                            InputLayerActive = true;
                            EnableFollowLayerSwitches(true);
                            // The same single-bus follow as BUS1_16, but for the buses from index
                            // 16, using layer B's popout channel.
                            BusFollowIndex = 16;

                            MySurfaceDM.SelectBusPopOutgroup(BUS_PopoutChannelLayerB);
                            BUS_PopoutChannel = BUS_PopoutChannelLayerB;

                            if (BUS_PopoutChannel == 255)
                            {
                                createAssFollowBusRunFaderSet(BusFollowIndex, BUS_PopoutChannelSelectedIndex);

                                MySurfaceDM.EnableBusPopOutgroup(BusFollowIndex);
                                _BUS_PopoutActive = true;
                                InfoSelectFunction(0);
                            }
                            else
                            {
                                BUS_PopoutChannel = 255;
                                InfoSelectFunction((ushort)((BUS_PopoutChannelLayerB + 73)));
                                MySurfaceDM.EnableBusPopOutgroup(BusFollowIndex);
                            }
                        }
                        else
                        {
                            MainSurfaceDm.meterMods = 4;
                            InputLayerActive = false;
                            VcaLayerActive = false;
                            if (MaxOutputChannels == 24)
                            {
                                ScrollToNewOpChanel((ushort)(16 - GlobalBusOffset), 0, false, true);
                            }
                            else if (MaxOutputChannels == 30)
                            {
                                ScrollToNewOpChanel((ushort)(13 - GlobalBusOffset), 0, false, true);
                            }
                            else
                            {
                                ScrollToNewOpChanel((ushort)(19 - GlobalBusOffset), 0, false, true);
                            }
                        }
                        break;
                    // Unlike the first two blocks, this case does not reset the Alt flags on
                    // entry. Its branches read Alt33_48 to alternate between two targets on
                    // repeated presses.
                    case LayerCtlSvIds.BUS33_48:
                        EnableFollowLayerSwitches(false);
                        EnableGEQLayerSwitches(true);
                        EnableChannelLayerSwitches(true);
                        clearChannelOpenLeds();

                        CurrentOutputStripIndex = (ushort)(35 - GlobalBusOffset);

                        testForVcaPopupAndClear();

                        if (BusFollowMode == FollowModes.FadersFollowMultiBus)
                        {
                            for (int IndexT = 0; IndexT < faderArray.Length; IndexT++)
                            {
                                faderArray[IndexT].UpdateMap((byte)(Etype_MainSurface.MainSurfaceDm.meterMods == 4 ? 1 : (Etype_MainSurface.MainSurfaceDm.meterMods == 5 ? 2 : 0)));
                            }

                            FaderLayerAssignment.DeActivateSet();
                            FaderLayerAssignment.ClearSet();
                            FaderLayerAssignment.Name = "Multi Bus BusFollow";
                            FollowSw.updateSwitchStatus(0);
                            BusFollowMode = FollowModes.NofollowMode;
                            BUS_PopoutChannel = 255;
                            StateVars popoutChanneL = null; // no Bus_PopoutChannel SV exists anywhere (no ID, nothing creates one): nothing to notify
                            var sv = popoutChanneL as StateVarsByte;

                            if (sv != null)
                            {
                                popoutChanneL.NotifySubscriber();
                            }
                            MySurfaceDM.HideMultiBusPopoutgroup();
                            MySurfaceDM.DisableMuitlBusPopOutgroup();
                            _BUS_PopoutActive = false;

                            // This branch sets meterMods to 5, where the other output layer cases
                            // set 4.
                            MainSurfaceDm.meterMods = 5;
                            InputLayerActive = false;
                            VcaLayerActive = false;
                            // With 48 outputs this always goes to strip 35. Otherwise presses
                            // alternate: Alt33_48 true goes to 35 and clears it; false goes to 49
                            // for 62 outputs or 43 for others, and sets it. All values are minus
                            // GlobalBusOffset.
                            if (MaxOutputChannels == 48)
                            {
                                ScrollToNewOpChanel((ushort)(35 - GlobalBusOffset), 0, false, true);
                            }
                            else if (Alt33_48)
                            {
                                Alt33_48 = false;
                                Alt65_80 = true;
                                ScrollToNewOpChanel((ushort)(35 - GlobalBusOffset), 0, false, true);
                            }
                            else
                            {
                                Alt33_48 = true;
                                Alt65_80 = true;
                                if (MaxOutputChannels == 62)
                                {
                                    ScrollToNewOpChanel((ushort)(49 - GlobalBusOffset), 0, false, true);
                                }
                                else
                                {
                                    ScrollToNewOpChanel((ushort)(43 - GlobalBusOffset), 0, false, true);
                                }
                            }
                        }
                        else if (BusFollowMode == FollowModes.FaderFollowOutputs)
                        {
                            // In single-bus follow with 56 outputs, presses alternate between the
                            // buses from index 32 with layer C and the buses from index 40 with
                            // layer D. Any other count always takes index 32 and layer C, clears
                            // Alt33_48 and leaves Alt65_80 as it is.
                            InputLayerActive = true;
                            ushort buschannel = 255;
                            EnableFollowLayerSwitches(true);
                            if (MaxOutputChannels == 56)
                            {
                                if (Alt33_48)
                                {
                                    Alt33_48 = false;
                                    Alt65_80 = true;
                                    BusFollowIndex = 32;
                                    buschannel = BUS_PopoutChannelLayerC;
                                }
                                else
                                {
                                    Alt33_48 = true;
                                    Alt65_80 = true;
                                    BusFollowIndex = 40;
                                    buschannel = BUS_PopoutChannelLayerD;
                                }
                            }
                            else
                            {
                                Alt33_48 = false;
                                buschannel = BUS_PopoutChannelLayerC;
                                BusFollowIndex = 32;
                            }

                            // From here on the block matches the layer A and B cases, using
                            // whichever channel was chosen above; InfoSelectFunction gets that
                            // channel plus 73.
                            MySurfaceDM.SelectBusPopOutgroup(buschannel);
                            BUS_PopoutChannel = buschannel;

                            if (BUS_PopoutChannel == 255)
                            {
                                createAssFollowBusRunFaderSet(BusFollowIndex, BUS_PopoutChannelSelectedIndex);

                                MySurfaceDM.EnableBusPopOutgroup(BusFollowIndex);
                                _BUS_PopoutActive = true;
                                InfoSelectFunction(0);
                            }
                            else
                            {
                                BUS_PopoutChannel = 255;
                                InfoSelectFunction((ushort)((buschannel + 73)));
                                MySurfaceDM.EnableBusPopOutgroup(BusFollowIndex);
                            }
                        }
                        else
                        {
                            // With no follow mode, 24, 40 and 48 outputs go to a fixed strip (18,
                            // 27 or 35, minus GlobalBusOffset). Other counts alternate like the
                            // multi-bus branch, with 54 outputs taking 41 as the second target.
                            // With 62 outputs, offset 0 and Alt33_48 true, presses go to 35, then
                            // 49, then 35.
                            MainSurfaceDm.meterMods = 5;
                            InputLayerActive = false;
                            VcaLayerActive = false;

                            if (MaxOutputChannels == 24)
                            {
                                ScrollToNewOpChanel((ushort)(18 - GlobalBusOffset), 0, false, true);
                            }
                            else if (MaxOutputChannels == 40)
                            {
                                ScrollToNewOpChanel((ushort)(27 - GlobalBusOffset), 0, false, true);
                            }
                            else if (MaxOutputChannels == 48)
                            {
                                ScrollToNewOpChanel((ushort)(35 - GlobalBusOffset), 0, false, true);
                            }
                            else if (Alt33_48)
                            {
                                Alt33_48 = false;
                                Alt65_80 = true;
                                ScrollToNewOpChanel((ushort)(35 - GlobalBusOffset), 0, false, true);
                            }
                            else
                            {
                                Alt33_48 = true;
                                Alt65_80 = true;
                                if (MaxOutputChannels == 62)
                                {
                                    ScrollToNewOpChanel((ushort)(49 - GlobalBusOffset), 0, false, true);
                                }
                                else if (MaxOutputChannels == 54)
                                {
                                    ScrollToNewOpChanel((ushort)(41 - GlobalBusOffset), 0, false, true);
                                }
                                else
                                {
                                    ScrollToNewOpChanel((ushort)(43 - GlobalBusOffset), 0, false, true);
                                }
                            }
                        }
                        break;
                    // Runs only when the console has mix channels; with MaxMixChannels 0 the press
                    // changes nothing. Unlike the BUS cases it leaves the GEQ layer switches
                    // alone. In single-bus follow it turns the follow off instead of moving it.
                    case LayerCtlSvIds.MIX17_32:
                        if (MaxMixChannels != 0)
                        {
                            EnableFollowLayerSwitches(false);
                            EnableChannelLayerSwitches(true);

                            clearChannelOpenLeds();

                            testForVcaPopupAndClear();

                            if (BusFollowMode == FollowModes.FadersFollowMultiBus)
                            {
                                for (int IndexT = 0; IndexT < faderArray.Length; IndexT++)
                                {
                                    faderArray[IndexT].UpdateMap((byte)(Etype_MainSurface.MainSurfaceDm.meterMods == 4 ? 1 : (Etype_MainSurface.MainSurfaceDm.meterMods == 5 ? 2 : 0)));
                                }

                                FaderLayerAssignment.DeActivateSet();
                                FaderLayerAssignment.ClearSet();
                                FaderLayerAssignment.Name = "Multi Bus BusFollow";
                                FollowSw.updateSwitchStatus(0);
                                BusFollowMode = FollowModes.NofollowMode;
                                BUS_PopoutChannel = 255;

                                StateVars popoutChanneL = null; // no Bus_PopoutChannel SV exists anywhere (no ID, nothing creates one): nothing to notify
                                var sv = popoutChanneL as StateVarsByte;

                                if (sv != null)
                                {
                                    popoutChanneL.NotifySubscriber();
                                }
                                MySurfaceDM.HideMultiBusPopoutgroup();
                                MySurfaceDM.DisableMuitlBusPopOutgroup();
                                _BUS_PopoutActive = false;

                                MainSurfaceDm.meterMods = 4;
                                InputLayerActive = false;
                                VcaLayerActive = false;

                                // The mix strips start at GlobalBusOffset itself, so offset 0
                                // scrolls to strip 0.
                                ScrollToNewOpChanel((ushort)(GlobalBusOffset), 0, false, true);
                            }
                            else if (BusFollowMode == FollowModes.FaderFollowOutputs)
                            {
                                // Leaving single-bus follow: the follow switch goes off, the bus
                                // popout group is hidden and disabled, and the popout channel
                                // becomes 255 with the popout inactive.
                                FollowSw.updateSwitchStatus(0);
                                BusFollowMode = FollowModes.NofollowMode;

                                MySurfaceDM.HideBusPopoutgroup();
                                MySurfaceDM.DisableBusPopOutgroup();

                                BUS_PopoutChannel = 255;
                                _BUS_PopoutActive = false;
                                MainSurfaceDm.meterMods = 4;
                                InputLayerActive = false;
                                VcaLayerActive = false;
                                ScrollToNewOpChanel((ushort)(GlobalBusOffset), 0, false, true);
                            }
                            else
                            {
                                MainSurfaceDm.meterMods = 4;
                                InputLayerActive = false;
                                VcaLayerActive = false;
                                ScrollToNewOpChanel((ushort)(GlobalBusOffset), 0, false, true);
                            }
                        }
                        break;
                    // Same as MIX17_32, but with no check on MaxMixChannels, and every branch
                    // scrolls to 40 minus GlobalBusOffset.
                    case LayerCtlSvIds.MIX33_48:
                        EnableFollowLayerSwitches(false);
                        EnableChannelLayerSwitches(true);
                        clearChannelOpenLeds();

                        testForVcaPopupAndClear();
                        if (BusFollowMode == FollowModes.FadersFollowMultiBus)
                        {
                            for (int IndexT = 0; IndexT < faderArray.Length; IndexT++)
                            {
                                faderArray[IndexT].UpdateMap((byte)(Etype_MainSurface.MainSurfaceDm.meterMods == 4 ? 1 : (Etype_MainSurface.MainSurfaceDm.meterMods == 5 ? 2 : 0)));
                            }

                            FaderLayerAssignment.DeActivateSet();
                            FaderLayerAssignment.ClearSet();
                            FaderLayerAssignment.Name = "Multi Bus BusFollow";
                            FollowSw.updateSwitchStatus(0);
                            BusFollowMode = FollowModes.NofollowMode;
                            BUS_PopoutChannel = 255;
                            StateVars popoutChanneL = null; // no Bus_PopoutChannel SV exists anywhere (no ID, nothing creates one): nothing to notify
                            var sv = popoutChanneL as StateVarsByte;

                            if (sv != null)
                            {
                                popoutChanneL.NotifySubscriber();
                            }
                            MySurfaceDM.HideMultiBusPopoutgroup();
                            MySurfaceDM.DisableMuitlBusPopOutgroup();
                            _BUS_PopoutActive = false;

                            
                            MainSurfaceDm.meterMods = 4;
                            InputLayerActive = false;
                            VcaLayerActive = false;

                            ScrollToNewOpChanel((ushort)(40 - GlobalBusOffset), 0, false, true);
                        }
                        else if (BusFollowMode == FollowModes.FaderFollowOutputs)
                        {
                            FollowSw.updateSwitchStatus(0);
                            BusFollowMode = FollowModes.NofollowMode;

                            MySurfaceDM.HideBusPopoutgroup();
                            MySurfaceDM.DisableBusPopOutgroup();

                            BUS_PopoutChannel = 255;
                            _BUS_PopoutActive = false;
                            MainSurfaceDm.meterMods = 4;
                            InputLayerActive = false;
                            VcaLayerActive = false;
                            ScrollToNewOpChanel((ushort)(40 - GlobalBusOffset), 0, false, true);
                        }
                        else
                        {
                            MainSurfaceDm.meterMods = 4;
                            InputLayerActive = false;
                            VcaLayerActive = false;
                            ScrollToNewOpChanel((ushort)(40 - GlobalBusOffset), 0, false, true);
                        }
                        break;
                    #endregion
                    #region GEQ
                    /// Restarts the current GEQ assignment window for the appropriate strip selection
                    case LayerCtlSvIds.GEQRESET:
                        // LEDs are cleared and faders disabled on every press. The GEQ assignment
                        // is rebuilt from the saved index, starting strip and switch only when the
                        // GEQ layer is active, so otherwise the faders stay disabled.
                        clearChannelOpenLeds();
                        DisableFaders();
                        if (GEQLayerActive)
                        {
                            createAssignmentAndRunGEQ((ushort)GEQ_SELECTEDINDEX, GEQ_startingnumber, GEQ_Selectedswitch);
                        }

                        break;
                    /// Opens and closes the GEQ main "ribbon" window or the main GEQ surface assigment window
                    /// The "ribbon" is now the "GEQ Follow" function group
                    case LayerCtlSvIds.GEQ:
                        // Opens or closes the GEQ assignment window according to GEQSw's status.
                        // With RunningFlag false the press does nothing. With the VCA layer active
                        // it only refreshes assignment status on a task.
                        if (RunningFlag)
                        {
                            clearChannelOpenLeds();
                            if (!VcaLayerActive)
                            {
                                // While the input layer is showing and the GEQ layer is not, the
                                // press only refreshes assignment status on a task and returns.
                                // That return skips the press-and-hold check after the switch.
                                if ((!GEQLayerActive && InputLayerActive) || (VcaLayerActive))
                                {
                                    Task.Factory.StartNew(() =>
                                    {
                                        AssignMentSet_Status_Function();
                                    });
                                    return;
                                }


                                /// Open GEQ Assignment window
                                if (GEQSw.getSwitchStatus() == 0)
                                {
                                    // Opening: the current output strip and selected switch are
                                    // saved as the GEQ start, faders and custom column sets are
                                    // deactivated, and the GEQ assignment is built. If the layer
                                    // was already active, these steps are skipped and only the
                                    // window is repositioned.
                                    if (!GEQLayerActive)
                                    {
                                        GEQLayerActive = true;
                                        GEQ_startingnumber = CurrentOutputStripIndex;
                                        // A SelectedIndex of 255 is replaced by 0 before it is
                                        // saved, so the GEQ starts on the first switch.
                                        if (SelectedIndex == 255)
                                            SelectedIndex = 0;
                                        GEQ_Selectedswitch = SelectedIndex;
                                        DisableFaders();
                                        // Columns without a CustomSet are skipped by the
                                        // null-conditional call; the loop below re-activates them
                                        // the same way on close.
                                        foreach (CustomHardware customColumn in CustomHardwareList)
                                        {
                                            customColumn.CustomSet?.DeActivateSet();
                                        }

                                        for (int IndexT = 0; IndexT < faderArray.Length; IndexT++)
                                        {
                                            faderArray[IndexT].UpdateMap((byte)(Etype_MainSurface.MainSurfaceDm.meterMods == 4 ? 1 : (Etype_MainSurface.MainSurfaceDm.meterMods == 5 ? 2 : 0)));
                                        }
                                        
                                        createAssignmentAndRunGEQ((ushort)GEQ_SELECTEDINDEX, GEQ_startingnumber, GEQ_Selectedswitch);
                                    }
                                        // Dispatcher.Invoke runs on the window's UI thread and
                                        // blocks until it is done, so the 10 ms sleep also delays
                                        // this method. The window is placed for strip
                                        // CurrentOutputStripIndex plus SelectedIndex; 16 and 3
                                        // give 19.
                                        MySurfaceDM.GEQExtendedWnd.Dispatcher.Invoke(() =>
                                        {
                                            Thread.Sleep(10);
                                            ushort currentStrip =
                                                (ushort)(CurrentOutputStripIndex + SelectedIndex);
                                            ShiftGEQWindowPosition(MainScreen.GEQWindowOnScreen,
                                                true, currentStrip);
                                        });
                                }
                                else /// Close GEQ Assignment window
                                {
                                    // Closing: when the multi-channel window's left strip is at or
                                    // past MaxInputChannels, the faders get the second map table
                                    // and the output layer is scrolled again. In every case the
                                    // custom column sets are re-activated and the window is moved
                                    // off screen.
                                    GEQLayerActive = false;
                                    if (MySurfaceDM.MyMultiChannelWindow.LeftStripIndex >= MaxInputChannels)
                                    {
                                        for (int IndexT = 0; IndexT < faderArray.Length; IndexT++)
                                        {
                                            faderArray[IndexT].UpdateMap((byte)(Etype_MainSurface.MainSurfaceDm.meterMods == 4 ? 0 : (Etype_MainSurface.MainSurfaceDm.meterMods == 5 ? 2 : 1)));
                                        }

                                        // This call passes false as its last argument, where the
                                        // output layer keys pass true.
                                        ScrollToNewOpChanel(CurrentOutputStripIndex, 0, false, false);
                                    }

                                    foreach (CustomHardware customColumn in CustomHardwareList)
                                    {
                                        customColumn.CustomSet?.ActivateSet();
                                    }
                                    MySurfaceDM.GEQExtendedWnd.Dispatcher.Invoke(() =>
                                    {
                                        ShiftGEQWindowPosition(MainScreen.GEQWindowOffScreen, false, 0);
                                    });
                                }
                            }
                            else
                            {

                                Task.Factory.StartNew(() =>
                                {
                                    AssignMentSet_Status_Function();
                                });
                            }


                        }

                        break;
                    #endregion
                    #region VCA Group
                    // Pressing VCA while it is off ends any bus follow and enters the VCA layer.
                    // Pressing it while it is on queues a return to the input strips.
                    case LayerCtlSvIds.VCA:
                        if (!VcaLayerActive)
                        {
                            testForVcaPopupAndClear();
                            clearChannelOpenLeds();

                            // Whichever bus follow mode is on is ended before the GEQ test below.
                            // A press that then returns early because the GEQ layer is active has
                            // still ended bus follow.
                            if (BusFollowMode == FollowModes.FaderFollowOutputs)
                            {
                                FollowSw.updateSwitchStatus(0);
                                BusFollowMode = FollowModes.NofollowMode;

                                MySurfaceDM.HideBusPopoutgroup();
                                MySurfaceDM.DisableBusPopOutgroup();
                                _BUS_PopoutActive = false;
                            }
                            //check to see if multibus follow bus switch is active and deactivate
                            if (BusFollowMode == FollowModes.FadersFollowMultiBus)
                            {
                                for (int Index = 0; Index < faderArray.Length; Index++)
                                {
                                    faderArray[Index].UpdateMap(Etype_MainSurface.MainSurfaceDm.meterMods == 4 ? (byte)0 : (Etype_MainSurface.MainSurfaceDm.meterMods == 5 ? (byte)2 : (byte)1));
                                }

                                FollowSw.updateSwitchStatus(0);
                                BusFollowMode = FollowModes.NofollowMode;

                                MySurfaceDM.HideMultiBusPopoutgroup();
                                MySurfaceDM.DisableMuitlBusPopOutgroup();
                                _BUS_PopoutActive = false;
                            }

                            if (GEQLayerActive)
                            {

                                Task.Factory.StartNew(() =>
                                {
                                    AssignMentSet_Status_Function();
                                });
                                return;
                            }

                            // Entering the VCA layer: meterMods becomes 6, the input layer flag is
                            // cleared and the VCA flag is set, so the move-channel visibility
                            // update is passed true.
                            MainSurfaceDm.meterMods = 6;
                            InputLayerActive = false;
                            VcaLayerActive = true;

                            MySurfaceDM.UpdateMoveChannelVisibilityFunction(VcaLayerActive, false);
                            //Check for Pressandholdmode
                            if (PressandHoldSelectActive)
                            {
                                SelectModeDeactivation(false);
                            }
                            //Check if Screen iswasclass and deactivate it
                            if (MySurfaceDM.ScreenOffsett > 0)
                            {
                                // A screen offset above 0 is saved to SavedScreenOffsett before
                                // the current layer is deactivated.
                                MySurfaceDM.SavedScreenOffsett = MySurfaceDM.ScreenOffsett;
                                DeActivateCurrentLayer(false);
                            }

                            // The VCA fader set is built after the faders are disabled; then the
                            // selected switch and all encoders are blanked.
                            DisableFaders();
                            createAssignmentAndRunVcaFaderSet(false);
                            ClearSelectedSwitch();
                            SetallEncoderstoBlank();
                            // The VCA display is moved in only when it is not already shown. An
                            // open FX window is hidden first, then all input windows are moved and
                            // the VCA window is placed, with 10 ms sleeps on the UI thread between
                            // the steps, and IsShown is set at the end.
                            if (!MySurfaceDM.vcaDisplayWnd.IsShown)
                            {
                                if (MySurfaceDM.SingleFXUnit.IsShown)
                                {

                                    MySurfaceDM.vcaDisplayWnd.Dispatcher.Invoke(() =>
                                    {
                                        MySurfaceDM.SingleFXUnit.ShowFxWindow(false);
                                    });
                                }
                                MySurfaceDM.vcaDisplayWnd.Dispatcher.Invoke(() =>
                                {
                                    Thread.Sleep(10);
                                    MySurfaceDM.MyMultiChannelWindow.MoveTOTALLY_ALL_InputWindows();
                                    Thread.Sleep(10);
                                    MySurfaceDM.vcaDisplayWnd.MoveVCADisplayWnd(true);
                                    MySurfaceDM.vcaDisplayWnd.IsShown = true;

                                });


                            }
                        }
                        else
                        {
                            // Leaving VCA is queued with BeginInvoke at ApplicationIdle, so it
                            // runs after this method returns and VcaLayerActive is still true at
                            // the check after the switch. The delegate calls
                            // InputChangelayerExtracted again, clears the VCA flag and reloads the
                            // input strips at CurrentStripIndex.
                            UIUpdateDelegate = () =>
                            {
                                InputChangelayerExtracted();
                                VcaLayerActive = false;
                                processInputIndexChange(CurrentStripIndex, false, true);
                            };
                            Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle,
                                                    new Action(UIUpdateDelegate));
                        }

                        break;
                    #endregion
                    #region Pfl Fader follow
                    // Toggles bus follow according to FollowSv. For an input strip outside the VCA
                    // layer and VCA popout, MultiBusPopout chooses between multi-bus and
                    // single-bus follow. Otherwise, and after either of those, assignment status
                    // is refreshed on a task. With RunningFlag false the follow switch is cleared
                    // and a dummy set is built.
                    case LayerCtlSvIds.FADER_POPOUT:
                        if (RunningFlag == true)
                        {
                            clearChannelOpenLeds();

                            if (CurrentStripIndex < MaxInputChannels && !VcaLayerActive && !VCA_PopoutActive)
                            {//Multi Bus show

                                if (MySurfaceDM.MultiBusPopout)
                                {
                                    // Multi-bus follow on: every fader gets map 0 whatever
                                    // meterMods is and the mode becomes FadersFollowMultiBus. The
                                    // multi-bus popout group is shown for the user groups, row A's
                                    // bus row is selected, and the output layer and VCA keys show
                                    // OffFollowColour.
                                    if (FollowSv.Data == Switch_ON)
                                    {   //Multi Bus Follow is on
                                        EnableGEQLayerSwitches(false);
                                        for (int Index = 0; Index < faderArray.Length; Index++)
                                        {
                                            faderArray[Index].UpdateMap((byte)0);
                                        }

                                        FollowSw.updateSwitchStatus(1);
                                        BusFollowMode = FollowModes.FadersFollowMultiBus;
                                        StateVars popoutChanneL = null; // no Bus_PopoutChannel SV exists anywhere (no ID, nothing creates one): nothing to notify
                                        var sv = popoutChanneL as StateVarsByte;

                                        if (sv != null)
                                        {
                                            popoutChanneL.NotifySubscriber();
                                        }

                                        BUS_PopoutChannel = 255;
                                        BUS_PopoutActive = false;
                                        MultiBus_PopoutActive = true;
                                        MySurfaceDM.DisplayMultiBusPopOutgroup(MySurfaceDM.ShowUserGroups);
                                        MySurfaceDM.EnableMultiBusPopOutgroup(BUS_PopoutChannel);
                                        MultiBusRowFunction((int)LayerCtlSvIds.RowABus);

                                        OutputLayerSw1_16.updateSwitchStatus((byte)OffFollowColour);
                                        OutputLayerSw17_32.updateSwitchStatus((byte)OffFollowColour);
                                        OutputLayerSw33_48.updateSwitchStatus((byte)OffFollowColour);
                                        VcaLayerSw.updateSwitchStatus((byte)OffFollowColour);
                                    }
                                    else
                                    {// Multi Bus Follow is off

                                        // Multi-bus follow off: switches are re-enabled and the
                                        // assignment is cleared. The popout channel and layer A's
                                        // channel are both reset to 255, and the multi-bus group
                                        // is hidden, reset and disabled.
                                        EnableChannelLayerSwitches(true);
                                        EnableGEQLayerSwitches(true);
                                        FaderLayerAssignment?.DeActivateSet();
                                        FaderLayerAssignment?.ClearSet();
                                        FollowSw.updateSwitchStatus(0);
                                        BusFollowMode = FollowModes.NofollowMode;

                                        BUS_PopoutChannel = 255;
                                        BUS_PopoutChannelLayerA = 255;

                                        MySurfaceDM.HideMultiBusPopoutgroup();
                                        MySurfaceDM.ResetBusPopOutgroup();

                                        MultiBus_PopoutActive = false;
                                        MySurfaceDM.DisableMuitlBusPopOutgroup();
                                        // Only the on switches outside the screen offset are
                                        // reset. The offset is skipped at the start when the
                                        // custom screen is on the left, and at the end otherwise.
                                        // With ScreenOffsett 8 and 40 slots that is indexes 8 to
                                        // 39 on the left side, or 0 to 31 on the right.
                                        int left = 0;
                                        int right = 0;
                                        if (MySurfaceDM.CustomScreenSideIsLeft)
                                        {
                                            left = MySurfaceDM.ScreenOffsett;

                                        }
                                        else
                                        {
                                            right = MySurfaceDM.ScreenOffsett;
                                        }
                                        for (int index = left; index < NumberOfMultiChannelSlots - right; index++)
                                        {
                                            OnSwitchArray[index].SetupSwitchColours(
                                                SwitchDrv.SwitchColours.HALFWHITE, SwitchDrv.SwitchColours.Black);
                                            OnSwitchArray[index].putSwitchStatus(0);
                                        }

                                        // The input strips are reloaded only when no
                                        // press-and-hold select is active.
                                        if (!PressandHoldSelectActive)
                                        {
                                            ScrollToNewIpChanel(CurrentStripIndex, CurrentBusIndex, true, true);
                                        }
                                    }
                                }
                                else
                                {
                                    // GEQ layer switches are disabled on both single-bus paths,
                                    // including when follow is turned off.
                                    EnableGEQLayerSwitches(false);
                                    // Single-bus follow on: the second map table is applied, the
                                    // assignment is cleared and renamed, and the mode becomes
                                    // FaderFollowOutputs. The popout channel is taken from layer
                                    // A, the bus group is shown and enabled from index 0, and the
                                    // input strips are reloaded.
                                    if (FollowSv.Data == Switch_ON)
                                    {
                                        for (int Index = 0; Index < faderArray.Length; Index++)
                                        {
                                            faderArray[Index].UpdateMap((byte)(Etype_MainSurface.MainSurfaceDm.meterMods == 4 ? 0 : (Etype_MainSurface.MainSurfaceDm.meterMods == 5 ? 2 : 1)));
                                        }

                                        FaderLayerAssignment.DeActivateSet();
                                        FaderLayerAssignment.ClearSet();
                                        FaderLayerAssignment.Name = "Multi Bus BusFollow";
                                        FollowSw.updateSwitchStatus(1);
                                        BusFollowMode = FollowModes.FaderFollowOutputs;
                                        BUS_PopoutChannel = BUS_PopoutChannelLayerA; ;
                                        MySurfaceDM.DisplayBusPopOutgroup();
                                        MySurfaceDM.EnableBusPopOutgroup(0);
                                        _BUS_PopoutActive = true;

                                        BusFollowIndex = 0;
                                        ScrollToNewIpChanel(CurrentStripIndex, CurrentBusIndex, false, true);

                                        // On the iX8 the scroll keys carry the follow colours,
                                        // left off and right on. Other consoles light the 1-16
                                        // output layer key and set the other output keys and the
                                        // VCA key to OffFollowColour.
                                        if (CDC_Consoletype == eCDC_ConsoleType.CDC_iX8)
                                        {
                                            ScrollLeftSw.updateSwitchStatus((byte)OffFollowColour);
                                            ScrollRightSw.updateSwitchStatus((byte)OnFollowColour);
                                        }
                                        else
                                        {
                                            OutputLayerSw1_16.updateSwitchStatus((byte)OnFollowColour);
                                            OutputLayerSw17_32.updateSwitchStatus((byte)OffFollowColour);
                                            OutputLayerSw33_48.updateSwitchStatus((byte)OffFollowColour);
                                            VcaLayerSw.updateSwitchStatus((byte)OffFollowColour);
                                        }


                                    }
                                    else
                                    {

                                        // Single-bus follow off: the assignment is cleared and the
                                        // bus popout group hidden and disabled. A fixed 16 on
                                        // switches are reset to half white over black, not the
                                        // slot range used in the multi-bus path.
                                        FaderLayerAssignment.DeActivateSet();
                                        FaderLayerAssignment.ClearSet();
                                        FaderLayerAssignment.Name = "Multi Bus BusFollow";
                                        FollowSw.updateSwitchStatus(0);
                                        BusFollowMode = FollowModes.NofollowMode;
                                        BUS_PopoutChannel = 255;
                                        _BUS_PopoutActive = false;
                                        MySurfaceDM.HideBusPopoutgroup();
                                        MySurfaceDM.DisableBusPopOutgroup();

                                        for (int index = 0; index < 16;
                                            index++)
                                        {
                                            OnSwitchArray[index].SetupSwitchColours(
                                                SwitchDrv.SwitchColours.HALFWHITE, SwitchDrv.SwitchColours.Black);

                                            OnSwitchArray[index].putSwitchStatus(0);
                                        }

                                        if (!PressandHoldSelectActive)
                                        {
                                            ScrollToNewIpChanel(CurrentStripIndex, CurrentBusIndex, true, true);
                                        }
                                    }
                                }

                                // Both paths end by refreshing assignment status on a task that
                                // this method does not wait for.
                                Task.Factory.StartNew(() =>
                                {
                                    AssignMentSet_Status_Function();
                                });
                            }
                            else
                            {

                                Task.Factory.StartNew(() =>
                                {
                                    AssignMentSet_Status_Function();
                                });                               
                            }

                        }
                        else
                        {
                            // With RunningFlag false the follow switch is put to 0 directly and a
                            // dummy set is built.
                            FollowSw.putSwitchStatus(0);
                            createAssignmentDummyFaderSet();
                        }

                        break;
                    #endregion    
                    #region Activate and DeActivate Custom Layer
                    // Activates the custom layer named by ActivateSv's string data, and only while
                    // running and outside the VCA layer; otherwise a dummy set is built. If
                    // ActivateSv is not a StateVarsString, the cast throws and the catch below
                    // builds the dummy set.
                    case LayerCtlSvIds.ACTIVATE_LAYER:
                        if (RunningFlag == true)
                        {
                            if (!VcaLayerActive)
                            {
                                // The layer name comes from this controller's own
                                // LayerCtrlSetCustomActiveSV.
                                StateVars ActivateLayerSvStateVar = ActivateSv;

                                ActivateLayerFunction(((StateVarsString)ActivateLayerSvStateVar).Data);
                            }
                            else
                            {
                                createAssignmentDummyFaderSet();
                            }
                        }
                        else
                        {
                            createAssignmentDummyFaderSet();
                        }

                        break;
                    // Same as ACTIVATE_LAYER, but with DeActivateSv and true as the second
                    // argument. This id passes the gate without InputChangelayerExtracted being
                    // called.
                    case LayerCtlSvIds.DEACTIVATE_LAYER:
                        if (RunningFlag == true)
                        {
                            if (!VcaLayerActive)
                            {
                                StateVars DeActivateLayerSvStateVar = DeActivateSv;

                                DeActivateLayerFunction(((StateVarsString)DeActivateLayerSvStateVar).Data, true);
                            }
                            else
                            {
                                createAssignmentDummyFaderSet();
                            }
                        }
                        else
                        {
                            createAssignmentDummyFaderSet();
                        }

                        break;
                    #endregion
                    // Only the left-hand surface handles this id; the other surface builds a dummy
                    // set. The VCA layer is marked off and GoToUsed is set before the jump.
                    case LayerCtlSvIds.SET_ME_TO_VCA_END_MODE:
                        if (MySurfaceDM.IsThistheLefthandSurface)
                        {
                            VcaLayerActive = false;
                            MySurfaceDM.GoToUsed = true;
                            
                            var localMapping = ((MainSurfaceDm)Parent).I_O_MappingObj;

                            // Values below MaxInputChannels are translated through the parent's
                            // I/O mapping, and larger values are used as strip indexes as they
                            // are. With 48 inputs, 5 is mapped and 60 is passed unchanged. Parent
                            // must be a MainSurfaceDm, or the cast throws into the catch.
                            ushort arg = GoToLayerSv.Data;
                            if (arg < MaxInputChannels)
                            {
                                arg = localMapping.getMappedInputIndex(GoToLayerSv.Data);
                            }
                            processInputIndexChange(arg, false, true);
                        }
                        else
                        {
                            createAssignmentDummyFaderSet();
                        }
                        break;
                    case LayerCtlSvIds.PROCESSINGSCREEN_SwipeSv:
                        // Jumps straight to the strip held in ScreenSwipeSv. This id gets here
                        // only when InputChangelayerExtracted returned true at the gate.
                        processInputIndexChange(ScreenSwipeSv.Data, false, true);
                        break;
                    #region Move Display
                    case LayerCtlSvIds.ScrollLeft: /// Move console faders & meters one strip to the left
                        if (!VcaLayerActive)
                        {
                            // The step is 8 strips, or 1 with shift on, multiplied by any pending
                            // ScrollCounter, which is then reset. Shift off and a counter of 3
                            // give 24.
                            int iScrollspan = 8;
                            if (IsShiftOn)
                            {
                                iScrollspan = 1;
                            }
                            if (ScrollCounter > 0)
                            {
                                iScrollspan = iScrollspan * ScrollCounter;
                                ScrollCounter = 0;
                            }

                            // On the iX8 in single-bus follow with the input layer showing,
                            // scrolling left moves the follow to the buses from index 0 and layer
                            // A instead of moving strips. If the follow is already there, nothing
                            // happens and the step is discarded.
                            if (InputLayerActive && BusFollowMode == FollowModes.FaderFollowOutputs && CDC_Consoletype == eCDC_ConsoleType.CDC_iX8)
                            {
                                if (BusFollowIndex != 0)
                                {
                                    BusFollowIndex = 0;
                                    MySurfaceDM.SelectBusPopOutgroup(BUS_PopoutChannelLayerA);
                                    BUS_PopoutChannel = BUS_PopoutChannelLayerA;
                                    if (BUS_PopoutChannel == 255)
                                    {
                                        createAssFollowBusRunFaderSet(BusFollowIndex, BUS_PopoutChannelSelectedIndex);
                                        MySurfaceDM.EnableBusPopOutgroup(BusFollowIndex);
                                        _BUS_PopoutActive = true;
                                        InfoSelectFunction(0);
                                    }
                                    else
                                    {
                                        BUS_PopoutChannel = 255;
                                        InfoSelectFunction((ushort)((BUS_PopoutChannelLayerA + 73)));
                                        MySurfaceDM.EnableBusPopOutgroup(BusFollowIndex);
                                    }
                                    AssignMentSet_Status_Function();
                                }
                            }
                            else if (CurrentStripIndex > 0)
                            {
                                int temp = CurrentStripIndex;
                                ushort newStrip = 0;

                                // The move stops at strip 0: strip 5 with a step of 8 gives -3,
                                // which becomes 0.
                                temp = temp - iScrollspan;

                                if (temp >= 0)
                                {
                                    newStrip = (ushort)temp;
                                }
                                else
                                {
                                    newStrip = 0;
                                }

                                processInputIndexChange(newStrip, false, true);
                            }
                            else
                            {
                                // At strip 0 there is no room to move, so only assignment status
                                // is refreshed, here synchronously rather than on a task.
                                AssignMentSet_Status_Function();
                            }

                        }
                        else
                        {
                            AssignMentSet_Status_Function();
                        }

                        break;
                    case LayerCtlSvIds.ScrollRight: /// Move console faders & meters one strip to the right

                        // Uses the same step rules as ScrollLeft. On the iX8 follow path the
                        // follow moves to the buses from index 16 and layer B.
                        if (!VcaLayerActive)
                        {
                            int iScrollspan = 8;
                            if (IsShiftOn)
                            {
                                iScrollspan = 1;
                            }

                            if (ScrollCounter > 0)
                            {
                                iScrollspan = iScrollspan * ScrollCounter;
                                ScrollCounter = 0;
                            }
                            ushort newStrip = 0;
                            if (InputLayerActive && BusFollowMode == FollowModes.FaderFollowOutputs && CDC_Consoletype == eCDC_ConsoleType.CDC_iX8)
                            {
                                if (BusFollowIndex != 16)
                                {
                                    BusFollowIndex = 16;

                                    MySurfaceDM.SelectBusPopOutgroup(BUS_PopoutChannelLayerB);
                                    BUS_PopoutChannel = BUS_PopoutChannelLayerB;

                                    if (BUS_PopoutChannel == 255)
                                    {
                                        createAssFollowBusRunFaderSet(BusFollowIndex, BUS_PopoutChannelSelectedIndex);

                                        MySurfaceDM.EnableBusPopOutgroup(BusFollowIndex);
                                        _BUS_PopoutActive = true;
                                        InfoSelectFunction(0);
                                    }
                                    else
                                    {
                                        BUS_PopoutChannel = 255;

                                        InfoSelectFunction((ushort)((BUS_PopoutChannelLayerB + 73)));
                                        MySurfaceDM.EnableBusPopOutgroup(BusFollowIndex);
                                    }
                                    AssignMentSet_Status_Function();
                                }

                            }

                            else if (CurrentStripIndex == (MaxInputChannels - NumberOfLayerFaders) + MySurfaceDM.ScreenOffsett)
                            {
                                // When the view sits exactly at MaxInputChannels minus
                                // NumberOfLayerFaders plus ScreenOffsett, the next press jumps to
                                // strip MaxInputChannels. With 48 inputs, 16 layer faders and
                                // offset 0, that is 32 to 48. A step that passes 32 without
                                // landing on it does not jump.
                                newStrip = (ushort)(MaxInputChannels);
                                processInputIndexChange(newStrip, false, true);
                            }
                            else if (CurrentStripIndex < (MaxOutputChannels + MaxInputChannels - NumberOfLayerFaders) + MaxMixChannels + NumberOfExtraSlots + MySurfaceDM.ScreenOffsett)
                            {
                                // Otherwise the step is capped at outputs + inputs - layer faders
                                // + mix + extra slots + screen offset. With 24 outputs, 48 inputs,
                                // 16 layer faders and no mix, extra slots or offset the cap is 56,
                                // so 50 plus 8 gives 56.
                                int temp = CurrentStripIndex;
                                temp = temp + iScrollspan;

                                if (temp <= (MaxOutputChannels + MaxInputChannels - NumberOfLayerFaders) + MaxMixChannels + NumberOfExtraSlots +
                                     MySurfaceDM.ScreenOffsett)
                                {
                                    newStrip = (ushort)temp;
                                }
                                else
                                {
                                    newStrip = (ushort)(MaxOutputChannels + MaxInputChannels - NumberOfLayerFaders + MaxMixChannels + NumberOfExtraSlots
                                                + MySurfaceDM.ScreenOffsett);
                                }

                                processInputIndexChange(newStrip, false, true);
                            }
                            else
                            {
                                // At or beyond the cap, only assignment status is refreshed.
                                AssignMentSet_Status_Function();
                            }
                        }
                        else
                        {
                            AssignMentSet_Status_Function();
                        }

                        break;
                    #endregion
                    default:

                        // Ids from RowA to RowABus inclusive select a multi-bus row. Any other
                        // unlisted id is logged as invalid and gets a dummy set. Such ids get here
                        // only when InputChangelayerExtracted returned true at the gate.
                        if (layerOffset >= (ushort)LayerCtlSvIds.RowA && layerOffset <= (ushort)LayerCtlSvIds.RowABus)
                        {
                            MultiBusRowFunction(layerOffset);

                        }
                        else
                        {
                            Logger.Write("Invalid Layer Case");
                            createAssignmentDummyFaderSet();
                        }

                        break;
                }

                // Any case that changed InputLayerActive ends an active press-and-hold select.
                // Early returns skip this check, and changes made by queued work come after it.
                if (inputLayerStart != InputLayerActive)
                {
                    if (PressandHoldSelectActive)
                    {
                        SelectModeDeactivation(false);
                    }
                }
            }
            catch (Exception e)
            {
                // The exception text and the id's enum name are both logged before the dummy fader
                // set is built.
                Logger.Write(e.ToString());
                Logger.Write(string.Format("Exception       InputChangelayer Switch {0}", (LayerCtlSvIds)layerOffset));
                createAssignmentDummyFaderSet();
            }
        }
    }
}
