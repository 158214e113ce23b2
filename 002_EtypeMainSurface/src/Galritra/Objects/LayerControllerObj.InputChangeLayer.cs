/*
 * Handles a layer-control request from the surface by turning one layer-control id into a change
 * of what the faders, switches, encoders and screen windows show. InputChangelayer first uses
 * InputChangelayerExtracted as a gate for most ids and starts FaderDisableTimer. A single switch
 * then picks the action: input and output bank changes, follow-bus and multi-bus modes, the bus
 * and GEQ views, the VCA layer, go-to and swipe jumps, and left/right scrolling. The cases share
 * controller state such as InputLayerActive, VcaLayerActive, GEQLayerActive, BusFollowMode, the
 * Alt33_48/Alt65_80 toggles and the BUS_PopoutChannel fields, so the order in which ids arrive
 * decides which branch each later id takes. Most paths end by building a fader assignment,
 * scrolling to a strip, or calling createAssignmentDummyFaderSet or AssignMentSet_Status_Function
 * when nothing is to change. Any exception is logged and also falls back to the dummy fader set.
 */
using System;
using System.Linq;
using System.Windows.Threading;
using System.Threading.Tasks;
using Galritra.Objects.StateVariablesIds;
using Galritra.Data;
using System.Windows;
using CDCDE;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using static Galritra.Objects.SurfaceObject;
using static Etype_MainSurface.DialogueScreenSidePassword;
using System.Threading;
namespace Galritra.Objects
{
    public partial class LayerControllerObj : SurfaceObject
    {
        /// <summary>
        /// Takes one layer-control id, a LayerCtlSvIds value passed as ushort, and reconfigures the
        /// surface for it. The id is compared against every case label, so an id that matches none
        /// goes to the default branch. StartupFlag only adds the running-state publish at the top;
        /// the rest of the method behaves the same whether it is set or not. Nothing is returned,
        /// so callers see the outcome only through the state it changes and the fader sets it
        /// builds.
        /// </summary>
        public void InputChangelayer(ushort layerOffset, bool StartupFlag = false)
        {
            // The startup publish sits outside the try block, so an exception thrown by the
            // running-state variable or its subscribers reaches the caller instead of the catch at
            // the end. The value is written and subscribers are notified before any layer work, so
            // they learn of the running state before the requested layer is processed.
            if (StartupFlag)
            {
                Console.WriteLine("Doing Startup layer {0}", layerOffset);
                MySurfaceDM.LeftSurfaceRunningSv.Data = 1;
                MySurfaceDM.LeftSurfaceRunningSv.NotifySubscriber();
            }
            try
            {
                // Seven ids bypass InputChangelayerExtracted: the VCA and GEQ layer toggles, the
                // follow switch, the output-layer activate and deactivate ids, and the two scroll
                // ids. Every other id, including the bank, bus and default-range ids, must first
                // get true back from that call. The VCA id calls it itself later, inside the
                // deferred restore when the VCA layer is turned off, and there its return value is
                // ignored.
                if(layerOffset!=(ushort)Galritra.Objects.StateVariablesIds.StateVariableIDs.LayerCtlSvIds.VcaLayerActive
                && layerOffset!= (ushort)Galritra.Objects.StateVariablesIds.StateVariableIDs.LayerCtlSvIds.GEQLayerVactive
                && layerOffset != (ushort)Galritra.Objects.StateVariablesIds.StateVariableIDs.LayerCtlSvIds.InputLayerActiveAlt2_17
                && layerOffset != (ushort)Galritra.Objects.StateVariablesIds.StateVariableIDs.LayerCtlSvIds.OutputLayerActive1_16
                && layerOffset != (ushort)Galritra.Objects.StateVariablesIds.StateVariableIDs.LayerCtlSvIds.OutputLayerActive17_32
                && layerOffset != (ushort)Galritra.Objects.StateVariablesIds.StateVariableIDs.LayerCtlSvIds.ScrollChannelLeft
                && layerOffset != (ushort)Galritra.Objects.StateVariablesIds.StateVariableIDs.LayerCtlSvIds.ScrollChannelRight)
                {
                    // A false result ends the call before FaderDisableTimer starts, before the log
                    // entry, before any case runs and before the select-mode check after the
                    // switch, so no surface state is touched for that id.
                    if (InputChangelayerExtracted() == false) { return; }
                }
                 
                // The timer is started for every id that gets past the gate, before the case is
                // chosen, so it is running even when the case later returns early, does nothing,
                // or throws into the catch.
                FaderDisableTimer.Start();
                // Snapshot of InputLayerActive taken before any case runs. After the switch it is
                // compared with the new value, and a change ends press-and-hold select mode. Cases
                // that leave with return (the GEQ and VCA paths that hand off to
                // AssignMentSet_Status_Function) and any exception skip that comparison.
                bool PreviousInputLayerActive = InputLayerActive;
                // The id is cast back to LayerCtlSvIds for the log text; a value that is not a
                // defined member of the enum is printed as its number.
                Logger.Write(string.Format("InputChangelayer Switch {0}", (StateVariableIDs.LayerCtlSvIds)layerOffset));
                // Each case label is a LayerCtlSvIds member cast to ushort. Many cases test
                // RunningFlag and, when it is false, only build the dummy fader set. Others call
                // AssignMentSet_Status_Function, directly or on a task, on paths where the faders
                // are not reassigned.
                switch (layerOffset)
                {
                       //Fader follow Multi Bus  StateVariableIDs.LayerCtlSvIds.MultiBus_DoneGEQSw
                    case (ushort)Galritra.Objects.StateVariablesIds.StateVariableIDs.LayerCtlSvIds.MultiBus_DoneGEQSw:
                        // While RunningFlag is false this case does no GEQ or bus work and only
                        // builds the dummy fader set.
                        if (RunningFlag)
                        {
                            Console.WriteLine("MultiBus_DoneGEQSw");
                            // 255 is the value the MultiBus_BusGEQSw case writes to
                            // FollowGEQProperty after killing the GEQ, and the value tested here.
                            // While _FollowGEQProperty holds anything else, the Done press keeps
                            // the faders on the GEQ. The GEQ fader assignment is rebuilt and run
                            // exactly as in the MultiBus_FreqGEQSw case, but the GEQ focus is left
                            // as it is.
                            if (_FollowGEQProperty != 255)
                            {
                                // The steps run in a fixed order that is repeated in every GEQ
                                // branch of this method. First the channel open LEDs are cleared,
                                // the faders disabled and the lower encoders blanked for
                                // CurrentStripIndex. Then each fader is switched to map 1 and its
                                // on-switch LED cleared, and only then is the GEQ assignment built
                                // and run. Map 1 is the one chosen on every GEQ path here; map 0
                                // is used on the bus VCA, follow and channel paths.
                                clearChannelOpenLeds();
                                DisableFaders();
                                MySurfaceDM.LowerEncoderCtrl.setEncoderModes(EncoderControllerModes.EncoderControllerModeBlank, null, CurrentStripIndex, false);
                                for (int i = 0; i < faderArray.Length; i++)
                                {
                                    faderArray[i].UpdateMap(1);
                                    OnSwitchArray[i].ClearSwitchLed();
                                }
                                // Worked example: with _FollowGEQProperty 2 and
                                // BaseObject.MaxMixChannels 16, the second argument is 18. The
                                // first argument is FollowGEQFreqProperty and the third is 0.
                                createAssignmentAndRunGEQ((ushort)FollowGEQFreqProperty, (ushort)(_FollowGEQProperty + BaseObject.MaxMixChannels), 0); //Make the bus CHannel number back into a channel number
                            }
                            else
                            {
                                // With no GEQ being followed, a focused GEQ is taken out of focus:
                                // GEQ_InFocus goes false, the main GEQ drops to 0.4 opacity and
                                // both Done buttons collapse. An unfocused GEQ is left alone.
                                if (MySurfaceDM.BusBarMultiInfo.GEQ_InFocus==true)
                                {
                                    MySurfaceDM.BusBarMultiInfo.GEQ_InFocus = false;

                                    //Make the GEQ look washed out again
                                    MySurfaceDM.BusBarMultiInfo.BusGraphicEQ.MainGEQ.Opacity = 0.4;
                                    MySurfaceDM.BusBarMultiInfo.BusGraphicEQ.LeftDone.Visibility = System.Windows.Visibility.Collapsed;
                                    MySurfaceDM.BusBarMultiInfo.BusGraphicEQ.RightDone.Visibility = System.Windows.Visibility.Collapsed; 
                                }

                                // All faders go back to map 0 before either the bus VCA set or the
                                // input scroll below is set up.
                                for (int i = 0; i < faderArray.Length; i++)
                                {
                                    faderArray[i].UpdateMap(0);
                                }
                                // FollowBusVCAProperty is written 0 when the bus VCA row is turned
                                // on and 255 when it is turned off, in the MultiBusVcaRow_6 case.
                                // When bus VCA follow is on, channel layer switches are disabled,
                                // LEDs cleared and faders disabled before the bus VCA fader set is
                                // rebuilt. When it is off, the faders scroll back to
                                // CurrentStripIndex with the current BusFollowIndex.
                                if (FollowBusVCAProperty != 255)
                                {
                                    //Get the view to a sane state first
                                    Console.WriteLine("");
                                    EnableChannelLayerSwitches(false);
                                    clearChannelOpenLeds();
                                    DisableFaders();
                                    createAssignmentAndRunBusVcaFaderSet(false);
                                }
                                else
                                {
                                    ScrollToNewIpChanel(CurrentStripIndex, BusFollowIndex, false);
                                }
                            }
                        }
                        else
                        {
                            createAssignmentDummyFaderSet();
                        }
                        break;

                        //Fader follow Multi Bus
                    case (ushort)Galritra.Objects.StateVariablesIds.StateVariableIDs.LayerCtlSvIds.MultiBus_FreqGEQSw:
                        // Same shape as the Done case with one difference. When a GEQ is followed,
                        // it is brought into focus before the faders are handed to it; when none
                        // is followed, the focus is left unchanged instead of being cleared.
                        if (RunningFlag)
                        {
                            Console.WriteLine("MultiBus_FreqGEQSw");

                            if (_FollowGEQProperty != 255)
                            {
                                // Focus is applied only when GEQ_InFocus is false; when it is
                                // already true, opacity, Done buttons and pan status are left as
                                // they are and only the fader steps below run.
                                if (MySurfaceDM.BusBarMultiInfo.GEQ_InFocus == false)
                                {
                                    MySurfaceDM.BusBarMultiInfo.GEQ_InFocus = true;

                                    //Make the GEQ look alive again
                                    MySurfaceDM.BusBarMultiInfo.BusGraphicEQ.MainGEQ.Opacity = 1;
                                    MySurfaceDM.BusBarMultiInfo.BusGraphicEQ.LeftDone.Visibility = System.Windows.Visibility.Visible;
                                    MySurfaceDM.BusBarMultiInfo.BusGraphicEQ.RightDone.Visibility = System.Windows.Visibility.Visible;
                                    MySurfaceDM.BusBarMultiInfo.HidePanStatus();
                                }


                                clearChannelOpenLeds();
                                DisableFaders();
                                MySurfaceDM.LowerEncoderCtrl.setEncoderModes(EncoderControllerModes.EncoderControllerModeBlank, null, CurrentStripIndex, false);
                                for (int i = 0; i < faderArray.Length; i++)
                                {
                                    faderArray[i].UpdateMap(1);
                                    OnSwitchArray[i].ClearSwitchLed();
                                }
                                createAssignmentAndRunGEQ((ushort)FollowGEQFreqProperty, (ushort)(_FollowGEQProperty + BaseObject.MaxMixChannels), 0); //Make the bus CHannel number back into a channel number
                            }
                            else
                            {
                                // No GEQ is followed, so the faders return to map 0. Then either
                                // the bus VCA fader set or the input scroll takes over, using the
                                // same FollowBusVCAProperty test as the Done case.
                                for (int i = 0; i < faderArray.Length; i++)
                                {
                                    faderArray[i].UpdateMap(0);
                                }
                                if (FollowBusVCAProperty != 255)
                                {
                                    //Get the view to a sane state first
                                    Console.WriteLine("");
                                    EnableChannelLayerSwitches(false);
                                    clearChannelOpenLeds();
                                    DisableFaders();
                                    createAssignmentAndRunBusVcaFaderSet(false);
                                }
                                else
                                {
                                    ScrollToNewIpChanel(CurrentStripIndex, BusFollowIndex, false);
                                }
                            }
                        }
                        else
                        {
                            createAssignmentDummyFaderSet();
                        }
                        break;

                        //Fader follow Multi Bus
                    case (ushort)Galritra.Objects.StateVariablesIds.StateVariableIDs.LayerCtlSvIds.MultiBus_BusGEQSw:
                        // Toggles whether the bus GEQ is shown. ShowGEQProperty flips and the GEQ
                        // button opacity mirrors it, 0.5 when hidden and 1 when shown.
                        if (RunningFlag)
                        {
                            
                            Console.WriteLine("MultiBus_BusGEQSw");
                            if (MySurfaceDM.BusBarMultiInfo.ShowGEQProperty == true)
                            {
                                MySurfaceDM.BusBarMultiInfo.ShowGEQProperty = false;
                                MySurfaceDM.BusBarMultiInfo.Bus_GEQ_btn.Opacity = 0.5;
                                // The null-conditional makes a missing BusGraphicEQ compare
                                // unequal to Visible. A null GEQ, like a hidden one, therefore
                                // sends the call to the dummy fader set without KillGEQ.
                                if (MySurfaceDM.BusBarMultiInfo.BusGraphicEQ?.Visibility == System.Windows.Visibility.Visible)
                                {
                                    // The GEQ is killed and FollowGEQProperty is set to 255
                                    // through the layer controller held by MySurfaceDM. The test
                                    // below then reads _FollowGEQProperty, not the property just
                                    // set. It picks between handing the faders to a GEQ and
                                    // restoring the bus VCA or input layout, with the same steps
                                    // as the Done case.
                                    MySurfaceDM.BusBarMultiInfo.KillGEQ();
                                    MySurfaceDM.LayerController.FollowGEQProperty = 255;

                                    if (_FollowGEQProperty != 255)
                                    {
                                        clearChannelOpenLeds();
                                        DisableFaders();
                                        MySurfaceDM.LowerEncoderCtrl.setEncoderModes(EncoderControllerModes.EncoderControllerModeBlank, null, CurrentStripIndex, false);
                                        for (int i = 0; i < faderArray.Length; i++)
                                        {
                                            faderArray[i].UpdateMap(1);
                                            OnSwitchArray[i].ClearSwitchLed();
                                        }
                                        createAssignmentAndRunGEQ((ushort)FollowGEQFreqProperty, (ushort)(_FollowGEQProperty + BaseObject.MaxMixChannels), 0); //Make the bus CHannel number back into a channel number
                                    }
                                    else
                                    {
                                        for (int i = 0; i < faderArray.Length; i++)
                                        {
                                            faderArray[i].UpdateMap(0);
                                        }
                                        if (FollowBusVCAProperty != 255)
                                        {
                                            //Get the view to a sane state first
                                            Console.WriteLine("");
                                            EnableChannelLayerSwitches(false);
                                            clearChannelOpenLeds();
                                            DisableFaders();
                                            createAssignmentAndRunBusVcaFaderSet(false);
                                        }
                                        else
                                        {
                                            ScrollToNewIpChanel(CurrentStripIndex, BusFollowIndex, false);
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
                                // Showing the GEQ creates it only when BusBarMultiInfo has a
                                // selected bus (SelectedBusProperty not 255), on the side given by
                                // leftsideProperty. The faders get the dummy set in either case,
                                // so this press does not hand them to the GEQ.
                                MySurfaceDM.BusBarMultiInfo.ShowGEQProperty = true;
                                MySurfaceDM.BusBarMultiInfo.Bus_GEQ_btn.Opacity = 1;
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
                    // Toggles collapsed bus mode. The collapse button is set to 0.5 opacity when
                    // the mode is turned off and 1 when turned on. With RunningFlag false, only
                    // the dummy fader set is built.
                    case (ushort)Galritra.Objects.StateVariablesIds.StateVariableIDs.LayerCtlSvIds.MultiBusRow_Collasped:
                        //Used to popout a Bus

                        if (RunningFlag)
                        {
                            Console.WriteLine("MultiBusRow_Collasped_Function");

                            if (MySurfaceDM.CollapsedBusMode == true)
                            {
                                MySurfaceDM.CollapsedBusMode = false;
                                MySurfaceDM.BusBarMultiInfo.Collapse_Bus_btn.Opacity = 0.5;
                                // Both directions re-send the current popout bus. When
                                // BUS_PopoutChannel is not 255 it is written to Selected_Bus and
                                // subscribers are notified, so they are told about the same bus
                                // again after CollapsedBusMode has changed.
                                if (BUS_PopoutChannel != 255)
                                { 
                                    MySurfaceDM.Selected_Bus.Data = (byte)BUS_PopoutChannel;
                                    MySurfaceDM.Selected_Bus.NotifySubscriber(); 
                                }
                            }
                            else
                            {
                                MySurfaceDM.CollapsedBusMode = true;
                                MySurfaceDM.BusBarMultiInfo.Collapse_Bus_btn.Opacity = 1;

                                if (BUS_PopoutChannel != 255)
                                {
                                    MySurfaceDM.Selected_Bus.Data = (byte)BUS_PopoutChannel;
                                    MySurfaceDM.Selected_Bus.NotifySubscriber();
                                }
                            }
                        

                            // After the mode change, the lower encoder controller is asked to find
                            // its mode again, and the faders are given the dummy set.
                            MySurfaceDM.LowerEncoderCtrl.FindEncoderMode(); 
                            createAssignmentDummyFaderSet();
                        }
                        else
                        {
                            createAssignmentDummyFaderSet();
                        }
                        break;
                        //Fader Follow Multi Bus 
                    case (ushort)Galritra.Objects.StateVariablesIds.StateVariableIDs.LayerCtlSvIds.MultiBusVcaRow_BusVCA:
                        // This case does not test RunningFlag. When bus VCA follow is on, the bus
                        // VCA fader set is rebuilt only if a bus is selected (Selected_Bus not
                        // 255); with no bus selected nothing is changed. When follow is off, the
                        // channel layer switches are enabled again and the faders scroll back to
                        // the input layout.
                        if (_FollowBusVCAProperty != 255)
                        {
                            if(MySurfaceDM.Selected_Bus.Data != 255)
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
                            ScrollToNewIpChanel(CurrentStripIndex, BusFollowIndex, false);
                        }
                        break;

                        //Fader Follow Multi Bus VCA
                    case (ushort)Galritra.Objects.StateVariablesIds.StateVariableIDs.LayerCtlSvIds.MultiBusVcaRow_6:
                        
                        if (RunningFlag)
                        {

                            Console.WriteLine("MultiBusRow_BusVCA_Function");
                            // Toggles the bus VCA row. Turning it off writes 255 to
                            // FollowBusVCAProperty and dims the button to 0.5. With a bus
                            // selected, it then re-enables the channel layer switches and scrolls
                            // back to the input layout; with no bus selected the faders get the
                            // dummy set.
                            if (MySurfaceDM.BusBarMultiInfo.BusVcaProperty == true)
                            {
                                MySurfaceDM.BusBarMultiInfo.BusVcaProperty = false;
                                MySurfaceDM.BusBarMultiInfo.Bus_VCA_btn.Opacity = 0.5;
                                MySurfaceDM.LayerController.FollowBusVCAProperty = 255;
                                if (MySurfaceDM.Selected_Bus.Data != 255)
                                {
                                    EnableChannelLayerSwitches(true);
                                    ScrollToNewIpChanel(CurrentStripIndex, BusFollowIndex, false);
                                    
                                }
                                else
                                {
                                    createAssignmentDummyFaderSet();
                                }

                            }
                            else
                            {
                               
                                // Turning the bus VCA row on while a shown GEQ is in focus first
                                // unfocuses it and writes 255 to FollowGEQProperty. It also hands
                                // the faders back to the input scroll or the dummy set. The steps
                                // after this block then run anyway, so that layout is replaced by
                                // the bus VCA set whenever a bus is selected.
                                if(MySurfaceDM.BusBarMultiInfo.ShowGEQProperty == true)
                                {
                                    if (MySurfaceDM.BusBarMultiInfo.GEQ_InFocus == true)
                                    {
                                        MySurfaceDM.BusBarMultiInfo.GEQ_InFocus = false;

                                        //Make the GEQ look washed out again
                                        MySurfaceDM.BusBarMultiInfo.BusGraphicEQ.MainGEQ.Opacity = 0.4;
                                        MySurfaceDM.BusBarMultiInfo.BusGraphicEQ.LeftDone.Visibility = System.Windows.Visibility.Collapsed;
                                        MySurfaceDM.BusBarMultiInfo.BusGraphicEQ.RightDone.Visibility = System.Windows.Visibility.Collapsed;
                                        MySurfaceDM.LayerController.FollowGEQProperty = 255;

                                        if (MySurfaceDM.Selected_Bus.Data != 255)
                                        {
                                            EnableChannelLayerSwitches(true);
                                            ScrollToNewIpChanel(CurrentStripIndex, BusFollowIndex, false);
                                        }
                                        else
                                        {
                                            createAssignmentDummyFaderSet();
                                        }

                                    }
                                }
                               
                                // FollowBusVCAProperty becomes 0, a value other than 255. That is
                                // what the Done, Freq, BusGEQ and BusVCA cases test to decide that
                                // the faders follow the bus VCA.
                                MySurfaceDM.BusBarMultiInfo.BusVcaProperty = true;
                                MySurfaceDM.BusBarMultiInfo.Bus_VCA_btn.Opacity = 1;
                                MySurfaceDM.LayerController.FollowBusVCAProperty = 0;
                                if (MySurfaceDM.Selected_Bus.Data != 255)
                                {
                                    //Get the view to a sane state first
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

                    //Input Layer 2 - StateVariableIDs.LayerCtlSvIds.InputLayer_2 
                    case (ushort)Galritra.Objects.StateVariablesIds.StateVariableIDs.LayerCtlSvIds.InputLayer_2:
                        {


                            // Input layer 2 has no fixed bank: it scrolls back to the stored
                            // LocalStartingChannel, LocalStartingBusNumber and LocalscrollCall
                            // values, after enabling the follow layer switches.
                            EnableFollowLayerSwitches(true);
                            ScrollToNewIpChanel(LocalStartingChannel, LocalStartingBusNumber, LocalscrollCall);
                            break;
                        }
                    //Input Layer 3 - StateVariableIDs.LayerCtlSvIds.InputLayer_3 
                    case (ushort)Galritra.Objects.StateVariablesIds.StateVariableIDs.LayerCtlSvIds.InputLayer_3:
                        {
                            // Input layers 3 to 10 share one rule: a layer acts only when
                            // BaseObject.MaxInputChannels reaches its threshold, and otherwise the
                            // case breaks with nothing changed. The thresholds run 16, 32, 48 and
                            // so on up to 128. Example: with 48 inputs, layers 3, 4 and 5 act and
                            // layers 6 to 10 are ignored.
                            if (BaseObject.MaxInputChannels >= 16)
                            {
                                EnableFollowLayerSwitches(true);

                                // The second argument is the first input of the bank, stepping by
                                // 16 from layer to layer (0, 16, 32 and so on). The first argument
                                // is 0 for starts 0 and 16, 1 for 32 and 48, 2 for 64 and 80, and
                                // 3 for 96 and 112. The 64 start chosen in input layer 6 is passed
                                // with 1.
                                ProcessInputChangeLayer(0, 0);
                                // Both alternate toggles are set true, so the next output layer 3
                                // press starts at its first alternative (strip 35 minus offset).
                                // Likewise, on the console type that alternates in input layer 6,
                                // the next press there starts at bank 48.
                                Alt33_48 = true;
                                Alt65_80 = true;
                                // AutoBusFollowMode is called after the bank change in input
                                // layers 3 and 4 only; the higher input layers do not call it.
                                AutoBusFollowMode();
                        }
                            break;
                        }
                    //Input Layer 4 - StateVariableIDs.LayerCtlSvIds.InputLayer_4 
                    case (ushort)Galritra.Objects.StateVariablesIds.StateVariableIDs.LayerCtlSvIds.InputLayer_4:
                        {
                            if (BaseObject.MaxInputChannels >= 32)
                            {
                                EnableFollowLayerSwitches(true);
                                ProcessInputChangeLayer(0, 16);
                                Alt33_48 = true;
                                Alt65_80 = true;

                                AutoBusFollowMode();
                        }
                            break;
                        }
                    //Input Layer 5 - StateVariableIDs.LayerCtlSvIds.InputLayer_5 
                    case (ushort)Galritra.Objects.StateVariablesIds.StateVariableIDs.LayerCtlSvIds.InputLayer_5:
                        {
                            if (BaseObject.MaxInputChannels >= 48)
                            {
                                EnableFollowLayerSwitches(true);
                                ProcessInputChangeLayer(1, 32);
                                Alt33_48 = true;
                                Alt65_80 = true;
                        }
                            break;
                        }
                    //Input Layer 6 - StateVariableIDs.LayerCtlSvIds.InputLayer_6 
                    case (ushort)Galritra.Objects.StateVariablesIds.StateVariableIDs.LayerCtlSvIds.InputLayer_6:
                        {
                            if (BaseObject.MaxInputChannels >= 64)
                            {
                                // The && binds tighter than ||, so Alt65_80 gates only the first
                                // console type; the other three listed types always take the 48
                                // branch. For the first type, presses alternate. With Alt65_80
                                // true the bank starts at 48 and the flag goes false; the next
                                // press starts at 64 and sets it true again. The other input
                                // layers and output layers 1 and 2 reset the flag to true.
                                if ((Alt65_80 && BaseObject.DALRIVIK_Consoletype == BaseObject.eDALRIVIK_ConsoleType.Alice_Cabernet_72) ||
                                    BaseObject.DALRIVIK_Consoletype == BaseObject.eDALRIVIK_ConsoleType.Alice_Merlot_72 || 
                                    BaseObject.DALRIVIK_Consoletype == BaseObject.eDALRIVIK_ConsoleType.Alice_72_Conca_FirstGen ||
                                    BaseObject.DALRIVIK_Consoletype == BaseObject.eDALRIVIK_ConsoleType.AliceFontana)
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
                                // Alt33_48 is reset whichever bank input layer 6 chose.
                                Alt33_48 = true;

                            }
                            break;
                        }
                    //Input Layer 7 - StateVariableIDs.LayerCtlSvIds.InputLayer_7 
                    case (ushort)Galritra.Objects.StateVariablesIds.StateVariableIDs.LayerCtlSvIds.InputLayer_7:
                        {
                            if (BaseObject.MaxInputChannels >= 80)
                            {
                                EnableFollowLayerSwitches(true);
                                ProcessInputChangeLayer(2, 64);
                                Alt33_48 = true;
                                Alt65_80 = true;
                            }
                            break;
                        }
                    //Input Layer 8 - StateVariableIDs.LayerCtlSvIds.InputLayer_8 
                    case (ushort)Galritra.Objects.StateVariablesIds.StateVariableIDs.LayerCtlSvIds.InputLayer_8:
                        {
                            if (BaseObject.MaxInputChannels >= 96)
                            {
                                EnableFollowLayerSwitches(true);
                                ProcessInputChangeLayer(2, 80);
                                Alt33_48 = true;
                                Alt65_80 = true;
                            }
                            break;
                        }
                    //Input Layer 9 - StateVariableIDs.LayerCtlSvIds.InputLayer_9 
                    case (ushort)Galritra.Objects.StateVariablesIds.StateVariableIDs.LayerCtlSvIds.InputLayer_9:
                        {
                            if (BaseObject.MaxInputChannels >= 112)
                            {
                                EnableFollowLayerSwitches(true);
                                ProcessInputChangeLayer(3, 96);
                                Alt33_48 = true;
                                Alt65_80 = true;
                            }
                            break;
                        }
                    //Input Layer 10 - StateVariableIDs.LayerCtlSvIds.InputLayer_10 
                    case (ushort)Galritra.Objects.StateVariablesIds.StateVariableIDs.LayerCtlSvIds.InputLayer_10:
                        {
                            if (BaseObject.MaxInputChannels >= 128)
                            {
                                EnableFollowLayerSwitches(true);
                                ProcessInputChangeLayer(3, 112);
                                Alt33_48 = true;
                                Alt65_80 = true;
                            }
                            break;
                        }

                    #region Output Layers
                    //Output Layer 1 - StateVariableIDs.LayerCtlSvIds.OutputLayer_1 
                    case (ushort)Galritra.Objects.StateVariablesIds.StateVariableIDs.LayerCtlSvIds.OutputLayer_1:
                        // Output layer 1 starts the same way as layers 2 and 3: follow layer
                        // switches off, GEQ and channel layer switches on, and channel open LEDs
                        // cleared. Follow layer switches are turned back on further down only in
                        // the follow-outputs branch.
                        EnableFollowLayerSwitches(false);
                        EnableGEQLayerSwitches(true);
                        EnableChannelLayerSwitches(true);
                        clearChannelOpenLeds();

                        // The bank start is 3 minus GlobalBusOffset, computed in int and cast to
                        // ushort: offset 0 gives strip 3, offset 2 gives strip 1. The same
                        // expression is used again for the scroll targets in this case.
                        CurrentOutputStripIndex = (ushort)(3 - BaseObject.GlobalBusOffset);
                        Alt33_48 = true;
                        Alt65_80 = true;


                        // The VCA popup test and clear runs before the follow mode is examined, so
                        // it happens on all three branches below. Output layers 2 to 5 and the VCA
                        // toggle call it at the same point.
                        testForVcaPopupAndClear();
                        //process followmode

                        if (BusFollowMode == FollowModes.FadersFollowMultiBus)
                        {
                            // Leaving multi-bus follow works as follows. The faders go back to map
                            // 0, and the fader layer assignment is deactivated, cleared and
                            // renamed. The follow switch goes off, BusFollowMode becomes
                            // NofollowMode, the popout channel is reset to 255, and the multi-bus
                            // popout group is hidden and disabled. The output bank is then shown
                            // as in the no-follow branch. Output layers 2 to 5 repeat this
                            // teardown.
                            Console.WriteLine("Multi Bus BusFollow");
                            for (int i = 0; i < faderArray.Length; i++) { faderArray[i].UpdateMap(0); }
                            FaderLayerAssignment.DeActivateSet();
                            FaderLayerAssignment.ClearSet();
                            FaderLayerAssignment.Name = "Multi Bus BusFollow";
                            FollowSw.updateSwitchStatus(0);
                            BusFollowMode = FollowModes.NofollowMode;
                            BUS_PopoutChannel = 255;
                           
                            MySurfaceDM.HideMultiBusPopoutgroup();
                            MySurfaceDM.DisableMuitlBusPopOutgroup();
                            _BUS_PopoutActive = false;
                            // meterMods is set through the MainSurfaceDm type name, so it is a
                            // static member shared by every surface instance. Layers 1, 2, 4 and 5
                            // set it to 4, layer 3 sets 5 and the VCA layer sets 6.
                            Etype_MainSurface.MainSurfaceDm.meterMods = 4;
                            InputLayerActive = false;
                            VcaLayerActive = false;
                            ScrollToNewOpChanel((ushort)(3 - BaseObject.GlobalBusOffset), 0, false);
                        }
                        else if (BusFollowMode == FollowModes.FaderFollowOutputs)
                        {
                            Console.WriteLine("BusFollow OutputLayer1_16");
                            // In follow-outputs mode the output layer only moves the follow bank,
                            // and the follow mode itself is kept. InputLayerActive is set true,
                            // the follow layer switches come back on, BusFollowIndex becomes 0 and
                            // the layer-A popout channel is selected.
                            InputLayerActive = true;
                            EnableFollowLayerSwitches(true);
                            BusFollowIndex = 0;
                            MySurfaceDM.SelectBusPopOutgroup(BUS_PopoutChannelLayerA); //Used buspop out channel + 73 
                                                                                       //Make sure this when the slection button is pressed we are in the right mode.
                            BUS_PopoutChannel = BUS_PopoutChannelLayerA;

                            // BUS_PopoutChannel has just been copied from BUS_PopoutChannelLayerA.
                            // If that is 255, the follow fader set is built from BusFollowIndex
                            // and BUS_PopoutChannelSelectedIndex, and InfoSelectFunction gets 0.
                            // Otherwise BUS_PopoutChannel goes back to 255 and InfoSelectFunction
                            // gets the layer's channel plus 73; layer channel 2, for example,
                            // gives 75. The popout group is enabled for BusFollowIndex on both
                            // paths.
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
                                InfoSelectFunction((ushort)(BUS_PopoutChannelLayerA + 73));
                                MySurfaceDM.EnableBusPopOutgroup(BusFollowIndex);
                            }
                        }
                        else
                        {
                            // Outside both follow modes, meters are set to 4, the input and VCA
                            // layers are marked inactive, and the faders scroll to the output
                            // bank.
                            Etype_MainSurface.MainSurfaceDm.meterMods = 4;
                            InputLayerActive = false;
                            VcaLayerActive = false;
                            ScrollToNewOpChanel((ushort)(3 - BaseObject.GlobalBusOffset), 0, false);
                        }
                        break;

                    case (ushort)Galritra.Objects.StateVariablesIds.StateVariableIDs.LayerCtlSvIds.OutputLayer_2:

                        EnableFollowLayerSwitches(false);
                        EnableGEQLayerSwitches(true);
                        EnableChannelLayerSwitches(true);
                        clearChannelOpenLeds();
                        // The bank start for output layer 2 depends on the output count: 24
                        // outputs give 16, 30 give 13, and any other count gives 19, each minus
                        // GlobalBusOffset. Example: 30 outputs with offset 1 give strip 12.
                        if (BaseObject.MaxOutputChannels == 24)
                        {
                            CurrentOutputStripIndex = (ushort)(16 - BaseObject.GlobalBusOffset);
                        }
                        else if (BaseObject.MaxOutputChannels == 30)
                        {
                            CurrentOutputStripIndex = (ushort)(13 - BaseObject.GlobalBusOffset);
                        }
                        else
                        {
                            CurrentOutputStripIndex = (ushort)(19 - BaseObject.GlobalBusOffset);
                        }
                        Alt33_48 = true;
                        Alt65_80 = true;
                        testForVcaPopupAndClear();
                        //process followmode

                        if (BusFollowMode == FollowModes.FadersFollowMultiBus)
                        {
                            Console.WriteLine("Multi Bus BusFollow");
                            for (int i = 0; i < faderArray.Length; i++) { faderArray[i].UpdateMap(0); }
                            FaderLayerAssignment.DeActivateSet();
                            FaderLayerAssignment.ClearSet();
                            FaderLayerAssignment.Name = "Multi Bus BusFollow";
                            FollowSw.updateSwitchStatus(0);
                            BusFollowMode = FollowModes.NofollowMode;
                            BUS_PopoutChannel = 255;
                            
                            MySurfaceDM.HideMultiBusPopoutgroup();
                            MySurfaceDM.DisableMuitlBusPopOutgroup();
                            _BUS_PopoutActive = false;
                            Etype_MainSurface.MainSurfaceDm.meterMods = 4;
                            InputLayerActive = false;
                            VcaLayerActive = false;
                            ScrollToNewOpChanel(CurrentOutputStripIndex, 0, false);
                        }
                        else if (BusFollowMode == FollowModes.FaderFollowOutputs)
                        {
                            Console.WriteLine("BusFollow OutputLayer17_32");
                            InputLayerActive = true;
                            // The follow bank for output layer 2 is index 16 with the layer-B
                            // popout channel; the popout steps below match output layer 1.
                            BusFollowIndex = 16;
                            EnableFollowLayerSwitches(true);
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
                                InfoSelectFunction((ushort)(BUS_PopoutChannelLayerB + 73));
                                MySurfaceDM.EnableBusPopOutgroup(BusFollowIndex);
                            }
                        }
                        else
                        {
                            Etype_MainSurface.MainSurfaceDm.meterMods = 4;
                            InputLayerActive = false;
                            VcaLayerActive = false;
                            // This chain repeats the bank choice made for CurrentOutputStripIndex
                            // at the top of the case, so the two must be changed together.
                            if(BaseObject.MaxOutputChannels == 24)
                            {
                                ScrollToNewOpChanel((ushort)(16 - BaseObject.GlobalBusOffset), 0, false);
                            }
                            else if (BaseObject.MaxOutputChannels == 30)
                            {
                                ScrollToNewOpChanel((ushort)(13 - BaseObject.GlobalBusOffset), 0, false);
                            }
                            else
                            {
                                ScrollToNewOpChanel((ushort)(19 - BaseObject.GlobalBusOffset), 0, false);
                            }
                               
                        }



                        break;
                    case (ushort)Galritra.Objects.StateVariablesIds.StateVariableIDs.LayerCtlSvIds.OutputLayer_3:

                        EnableFollowLayerSwitches(false);
                        EnableGEQLayerSwitches(true);
                        EnableChannelLayerSwitches(true);
                        clearChannelOpenLeds();
                        // Output layer 3 always sets CurrentOutputStripIndex to 35 minus
                        // GlobalBusOffset. Unlike layers 1 and 2, it does not reset Alt33_48 on
                        // entry, which is what lets repeated presses alternate between two banks.
                        CurrentOutputStripIndex = (ushort)(35- BaseObject.GlobalBusOffset);
                        testForVcaPopupAndClear();
                        //process followmode

                        if (BusFollowMode == FollowModes.FadersFollowMultiBus)
                        {
                            Console.WriteLine("Multi Bus BusFollow");
                            for (int i = 0; i < faderArray.Length; i++) { faderArray[i].UpdateMap(0); }
                            FaderLayerAssignment.DeActivateSet();
                            FaderLayerAssignment.ClearSet();
                            FaderLayerAssignment.Name = "Multi Bus BusFollow";
                            FollowSw.updateSwitchStatus(0);
                            BusFollowMode = FollowModes.NofollowMode;
                            BUS_PopoutChannel = 255;
                            
                            MySurfaceDM.HideMultiBusPopoutgroup();
                            MySurfaceDM.DisableMuitlBusPopOutgroup();
                            _BUS_PopoutActive = false;
                            Etype_MainSurface.MainSurfaceDm.meterMods = 5;
                            InputLayerActive = false;
                            VcaLayerActive = false;
                            
                            // Apart from the 48-output case, presses alternate on Alt33_48.
                            // Example with 62 outputs and offset 0: the first press (flag true)
                            // shows strip 35 and clears the flag, the second shows 49 and sets it,
                            // and the third shows 35 again. Other counts use 43 as the second
                            // bank. Alt65_80 is set true on both steps.
                            if (BaseObject.MaxOutputChannels == 48)
                            {
                                ScrollToNewOpChanel((ushort)(35 - BaseObject.GlobalBusOffset), 0, false);
                            }
                            else
                            {
                                //This adds an ALT scroll to 3rd and 4th layers
                                if (Alt33_48)
                                {
                                    Alt33_48 = false;
                                    Alt65_80 = true;
                                    ScrollToNewOpChanel((ushort)(35 - BaseObject.GlobalBusOffset), 0, false);
                                }
                                else
                                {
                                    Alt33_48 = true;
                                    Alt65_80 = true;
                                    if(BaseObject.MaxOutputChannels == 62)
                                    {
                                        ScrollToNewOpChanel((ushort)(49 - BaseObject.GlobalBusOffset), 0, false);
                                    }
                                    else
                                    {
                                        ScrollToNewOpChanel((ushort)(43 - BaseObject.GlobalBusOffset), 0, false);
                                    }
                                }
                            }
                            }
                        else if (BusFollowMode == FollowModes.FaderFollowOutputs)
                        {
                            Console.WriteLine("BusFollow OutputLayer33_48");
                            InputLayerActive = true;
                            ushort BUS_PopoutChannelToSelect = 255;
                            EnableFollowLayerSwitches(true);
                            // With 56 outputs, the follow bank alternates on Alt33_48 between
                            // index 32 with popout channel C and index 40 with popout channel D.
                            // Any other count always uses 32 with channel C and leaves Alt33_48
                            // false, which the alternation in the other branches reads as its
                            // second step.
                            if (BaseObject.MaxOutputChannels == 56)
                            {
                                //ALT scrolling for 3rd and 4th output layers
                                if (Alt33_48)
                                {
                                    Alt33_48 = false;
                                    Alt65_80 = true;
                                    BusFollowIndex = 32;
                                    BUS_PopoutChannelToSelect = BUS_PopoutChannelLayerC;
                                }
                                else
                                {
                                    Alt33_48 = true;
                                    Alt65_80 = true;
                                    BusFollowIndex = 40;
                                    BUS_PopoutChannelToSelect = BUS_PopoutChannelLayerD;
                                }


                            }
                            else
                            {
                                Alt33_48 = false;
                                BUS_PopoutChannelToSelect = BUS_PopoutChannelLayerC;
                                BusFollowIndex = 32;
                            }
                            // The chosen channel is selected and then handled as in output layers
                            // 1 and 2. A channel of 255 builds the follow fader set directly;
                            // anything else resets BUS_PopoutChannel and passes the channel plus
                            // 73 to InfoSelectFunction.
                            MySurfaceDM.SelectBusPopOutgroup(BUS_PopoutChannelToSelect);
                            BUS_PopoutChannel = BUS_PopoutChannelToSelect;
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
                                InfoSelectFunction((ushort)(BUS_PopoutChannelToSelect + 73));
                                MySurfaceDM.EnableBusPopOutgroup(BusFollowIndex);
                            }
                        }
                        else
                        {
                            Etype_MainSurface.MainSurfaceDm.meterMods = 5;
                            InputLayerActive = false;
                            VcaLayerActive = false;
                            // The no-follow bank is chosen by output count: 24 gives 18, 40 gives
                            // 27 and 48 gives 35, each minus GlobalBusOffset. Other counts
                            // alternate on Alt33_48 between 35 and a second bank: 49 for 62
                            // outputs, 41 for 54 outputs, and 43 otherwise. The multi-bus branch
                            // above has only the 48 and 62 special cases.
                            if (BaseObject.MaxOutputChannels == 24)
                            {
                                ScrollToNewOpChanel((ushort)(18 - BaseObject.GlobalBusOffset), 0, false);
                            }
                            else if (BaseObject.MaxOutputChannels == 40)
                            {
                                ScrollToNewOpChanel((ushort)(27 - BaseObject.GlobalBusOffset), 0, false);
                            }
                            else if (BaseObject.MaxOutputChannels == 48)
                            {
                                ScrollToNewOpChanel((ushort)(35 - BaseObject.GlobalBusOffset), 0, false);
                            }
                            else
                            {
                                //This adds an ALT scroll to 3rd and 4th layers
                                if (Alt33_48)
                                {
                                    Alt33_48 = false;
                                    Alt65_80 = true;
                                    ScrollToNewOpChanel((ushort)(35 - BaseObject.GlobalBusOffset), 0, false);
                                }
                                else
                                {
                                    Alt33_48 = true;
                                    Alt65_80 = true;
                                    if (BaseObject.MaxOutputChannels == 62)
                                    {
                                        ScrollToNewOpChanel((ushort)(49 - BaseObject.GlobalBusOffset), 0, false);
                                    }
                                    else if(BaseObject.MaxOutputChannels == 54)
                                    {
                                        ScrollToNewOpChanel((ushort)(41 - BaseObject.GlobalBusOffset), 0, false);
                                    }
                                    else
                                    {
                                        //old behaviour
                                        ScrollToNewOpChanel((ushort)(43 - BaseObject.GlobalBusOffset), 0, false);
                                    }

                                }

                            }

                        }



                        break;
                    case (ushort)Galritra.Objects.StateVariablesIds.StateVariableIDs.LayerCtlSvIds.OutputLayer_4:
                        // Output layer 4 is ignored entirely when BaseObject.MaxMixChannels is 0.
                        // Unlike layers 1 to 3 it does not enable the GEQ layer switches. All its
                        // branches scroll to GlobalBusOffset itself rather than to a start minus
                        // the offset.
                        if (BaseObject.MaxMixChannels != 0)
                        {
                            EnableFollowLayerSwitches(false);
                            EnableChannelLayerSwitches(true);
                            clearChannelOpenLeds();
                            testForVcaPopupAndClear();
                            //process followmode

                            if (BusFollowMode == FollowModes.FadersFollowMultiBus)
                            {
                                Console.WriteLine("Multi Bus BusFollow");
                                for (int i = 0; i < faderArray.Length; i++) { faderArray[i].UpdateMap(0); }
                                FaderLayerAssignment.DeActivateSet();
                                FaderLayerAssignment.ClearSet();
                                FaderLayerAssignment.Name = "Multi Bus BusFollow";
                                FollowSw.updateSwitchStatus(0);
                                BusFollowMode = FollowModes.NofollowMode;
                                BUS_PopoutChannel = 255;
                                
                                MySurfaceDM.HideMultiBusPopoutgroup();
                                MySurfaceDM.DisableMuitlBusPopOutgroup();
                                _BUS_PopoutActive = false;
                                Etype_MainSurface.MainSurfaceDm.meterMods = 4;
                                InputLayerActive = false;
                                VcaLayerActive = false;
                                ScrollToNewOpChanel((ushort)(BaseObject.GlobalBusOffset), 0, false);
                               
                            }
                            else if (BusFollowMode == FollowModes.FaderFollowOutputs)
                            {
                                // Follow-outputs mode is left here rather than kept. The follow
                                // switch goes off, BusFollowMode becomes NofollowMode, and the
                                // single-bus popout group is hidden and disabled with its channel
                                // reset to 255. Output layer 5 does the same.
                                FollowSw.updateSwitchStatus(0);
                                BusFollowMode = FollowModes.NofollowMode;
                                MySurfaceDM.HideBusPopoutgroup();
                                MySurfaceDM.DisableBusPopOutgroup();
                                BUS_PopoutChannel = 255;
                                _BUS_PopoutActive = false;
                                Etype_MainSurface.MainSurfaceDm.meterMods = 4;
                                InputLayerActive = false;
                                VcaLayerActive = false;
                                ScrollToNewOpChanel((ushort)(BaseObject.GlobalBusOffset), 0, false);
                                
                            }
                            else
                            {
                                Etype_MainSurface.MainSurfaceDm.meterMods = 4;
                                InputLayerActive = false;
                                VcaLayerActive = false;
                                ScrollToNewOpChanel((ushort)(BaseObject.GlobalBusOffset), 0, false);
                                
                            }
                        }

                        break;

                    case (ushort)Galritra.Objects.StateVariablesIds.StateVariableIDs.LayerCtlSvIds.OutputLayer_5:

                        // Output layer 5 has no mix-channel guard and scrolls to strip 40 minus
                        // GlobalBusOffset on every branch, leaving either follow mode on the way
                        // as layer 4 does.
                        EnableFollowLayerSwitches(false);
                        EnableChannelLayerSwitches(true);
                        clearChannelOpenLeds();
                        testForVcaPopupAndClear();
                        //process followmode

                        if (BusFollowMode == FollowModes.FadersFollowMultiBus)
                        {
                            Console.WriteLine("Multi Bus BusFollow");
                            for (int i = 0; i < faderArray.Length; i++) { faderArray[i].UpdateMap(0); }
                            FaderLayerAssignment.DeActivateSet();
                            FaderLayerAssignment.ClearSet();
                            FaderLayerAssignment.Name = "Multi Bus BusFollow";
                            FollowSw.updateSwitchStatus(0);
                            BusFollowMode = FollowModes.NofollowMode;
                            BUS_PopoutChannel = 255;
                           
                            MySurfaceDM.HideMultiBusPopoutgroup();
                            MySurfaceDM.DisableMuitlBusPopOutgroup();
                            _BUS_PopoutActive = false;
                            Etype_MainSurface.MainSurfaceDm.meterMods = 4;
                            InputLayerActive = false;
                            VcaLayerActive = false;
                            ScrollToNewOpChanel((ushort)(40 - BaseObject.GlobalBusOffset), 0, false);

                        }
                        else if (BusFollowMode == FollowModes.FaderFollowOutputs)
                        {
                            FollowSw.updateSwitchStatus(0);
                            BusFollowMode = FollowModes.NofollowMode;
                            MySurfaceDM.HideBusPopoutgroup();
                            MySurfaceDM.DisableBusPopOutgroup();
                            BUS_PopoutChannel = 255;
                            _BUS_PopoutActive = false;
                            Etype_MainSurface.MainSurfaceDm.meterMods = 4;
                            InputLayerActive = false;
                            VcaLayerActive = false;
                            ScrollToNewOpChanel((ushort)(40 - BaseObject.GlobalBusOffset), 0, false);

                        }
                        else
                        {
                            Etype_MainSurface.MainSurfaceDm.meterMods = 4;
                            InputLayerActive = false;
                            VcaLayerActive = false;
                            ScrollToNewOpChanel((ushort)(40 - BaseObject.GlobalBusOffset), 0, false);

                        }
                        break;
                    #endregion
                    //GEQ Layer4 -GEQLayervActive
                    case (ushort)Galritra.Objects.StateVariablesIds.StateVariableIDs.LayerCtlSvIds.ChangeGEQ:
                        {
                            //Basic Capability switch from one GEQ to another - Activated by selecting one of tghe certical GEQ buttons above the GEQ 
                            Console.WriteLine("ChangeGEQ");
                            // The faders are disabled and the channel open LEDs cleared even when
                            // no GEQ layer is active. The GEQ assignment is rebuilt only while
                            // GEQLayerActive is true, from the stored GEQ_SELECTEDINDEX,
                            // GEQ_startingnumber and GEQ_Selectedswitch.
                            clearChannelOpenLeds();
                            DisableFaders();

                            if (GEQLayerActive)
                            {
                                createAssignmentAndRunGEQ((ushort)GEQ_SELECTEDINDEX, GEQ_startingnumber, GEQ_Selectedswitch);
                            }                          
                            break;
                        }
                    case (ushort)Galritra.Objects.StateVariablesIds.StateVariableIDs.LayerCtlSvIds.GEQLayerVactive:
                        {
                            Console.WriteLine("GEQ Mode");
                            // GEQ layer toggle. With RunningFlag false nothing happens at all, not
                            // even the dummy fader set. With the VCA layer active, the request is
                            // handed to AssignMentSet_Status_Function on a task and the GEQ state
                            // is left alone.
                            if (RunningFlag)
                            {
                                clearChannelOpenLeds();
                                if (VcaLayerActive == false)
                                {
                                    if (GEQLayerActive == false)
                                    {
                                        // VcaLayerActive is already known to be false here, so
                                        // only InputLayerActive can trigger this. Turning the GEQ
                                        // on from an input layer is refused: the status function
                                        // is started on a task and the method returns, skipping
                                        // the select-mode check after the switch.
                                        if (InputLayerActive == true || VcaLayerActive == true)
                                        {
                                            Task.Factory.StartNew(() => AssignMentSet_Status_Function());
                                            return;
                                        }
                                    }

                                    // A switch status of 0 leads to the turn-on path and any other
                                    // status to the turn-off path. When GEQLayerActive is already
                                    // true on the turn-on path, the assignment is not rebuilt and
                                    // only the window position is refreshed.
                                    if (GEQSw.getSwitchStatus() == 0)
                                    {
                                        if (GEQLayerActive == false)
                                        {
                                            GEQLayerActive = true;
                                            Console.WriteLine("GEQ ON");
                                            // The GEQ starts at the current output bank. A
                                            // SelectedIndex of 255 is replaced by 0 before it is
                                            // stored, so in that case both GEQ_Selectedswitch and
                                            // the window channel below use 0.
                                            GEQ_startingnumber = CurrentOutputStripIndex;
                                            if (SelectedIndex == 255) { SelectedIndex = 0; }
                                            GEQ_Selectedswitch = SelectedIndex;

                                            DisableFaders();
                                            // While the GEQ owns the faders, every custom hardware
                                            // set is deactivated, and the off path reactivates
                                            // them. The null-conditional skips hardware that has
                                            // no set. Faders are disabled first and switched to
                                            // map 1 before the GEQ assignment is run.
                                            foreach (CustomHardware custom in CustomHardwareList)
                                            {
                                                custom.CustomSet?.DeActivateSet();
                                            }
                                            for (int i = 0; i < faderArray.Length; i++)
                                            {
                                                faderArray[i].UpdateMap(1);
                                            }
                                            createAssignmentAndRunGEQ((ushort)GEQ_SELECTEDINDEX, GEQ_startingnumber, GEQ_Selectedswitch);

                                        }

                                        // Dispatcher.Invoke runs the delegate on the GEQ window's
                                        // thread and blocks this call until it finishes, including
                                        // the 10 ms sleep. The channel is the output bank plus the
                                        // selected offset: bank 3 with SelectedIndex 5 gives
                                        // channel 8.
                                        MySurfaceDM.GEQExtendedWnd.Dispatcher.Invoke(() =>
                                        {
                                            System.Threading.Thread.Sleep(10);
                                            ushort chan = (ushort)(CurrentOutputStripIndex + SelectedIndex);
                                            ShiftGEQWindowPosition(Galritra.MainScreen.GEQWindowOnScreen, true, chan);

                                        });
                                    }
                                    else
                                    {
                                        // Turning the GEQ off restores the output faders only when
                                        // the multichannel window's left strip is at or beyond
                                        // MaxInputChannels. In that case the faders go back to map
                                        // 0 and scroll to CurrentOutputStripIndex. Below that
                                        // index the fader layout is not changed here.
                                        GEQLayerActive = false;
                                        Console.WriteLine("GEQ OFF");
                                        if (MySurfaceDM.MyMultiChannelWindow.LeftStripIndex >= BaseObject.MaxInputChannels)
                                        {
                                            for (int i = 0; i < faderArray.Length; i++)
                                            {
                                                faderArray[i].UpdateMap(0);
                                            }
                                            ScrollToNewOpChanel(CurrentOutputStripIndex, 0, false, false);
                                        }

                                        foreach (CustomHardware custom in CustomHardwareList)
                                        {
                                            custom.CustomSet?.ActivateSet();
                                        }
                                        // The GEQ window is moved to its off-screen position on
                                        // its own dispatcher, with channel 0.
                                        MySurfaceDM.GEQExtendedWnd.Dispatcher.Invoke(() =>
                                        {
                                            ShiftGEQWindowPosition(Galritra.MainScreen.GEQWindowOffScreen, false, 0);
                                        });



                                    }


                                }
                                else
                                {
                                    // While the VCA layer is active, the GEQ toggle is refused and
                                    // only the status function runs, on a task.
                                    Task.Factory.StartNew(() => AssignMentSet_Status_Function());
                                }
                            }
                            break;
                        }
                    case (ushort)Galritra.Objects.StateVariablesIds.StateVariableIDs.LayerCtlSvIds.VcaLayerActive:
                        {
                            // VCA layer toggle. Turning it on first tears down whichever follow
                            // mode is set. Follow-outputs hides its popout group, and multi-bus
                            // follow also puts the faders back on map 0. The two tests run in
                            // sequence and the first sets NofollowMode, so at most one teardown
                            // runs.
                            if (VcaLayerActive == false)
                            {

                                testForVcaPopupAndClear();
                                clearChannelOpenLeds();
                                if (BusFollowMode == FollowModes.FaderFollowOutputs)
                                {
                                    FollowSw.updateSwitchStatus(0);
                                    BusFollowMode = FollowModes.NofollowMode;
                                    MySurfaceDM.HideBusPopoutgroup();
                                    MySurfaceDM.DisableBusPopOutgroup();
                                    _BUS_PopoutActive = false;
                                }
                                if (BusFollowMode == FollowModes.FadersFollowMultiBus)
                                {
                                    for (int i = 0; i < faderArray.Length; i++)
                                    {
                                        faderArray[i].UpdateMap(0);
                                    }
                                    FollowSw.updateSwitchStatus(0);
                                    BusFollowMode = FollowModes.NofollowMode;
                                    MySurfaceDM.HideMultiBusPopoutgroup();
                                    MySurfaceDM.DisableMuitlBusPopOutgroup();
                                    _BUS_PopoutActive = false;
                                }
                                // If the GEQ layer is active, the VCA layer is not entered. The
                                // follow teardown above has already run; the status function is
                                // started on a task and the method returns without the post-switch
                                // check.
                                if (GEQLayerActive == true)
                                {
                                    Task.Factory.StartNew(() => AssignMentSet_Status_Function());
                                    return;
                                }
                                else
                                {
                                    Console.WriteLine("Output VcaLayer");
                                    // Entering VCA sets meters to 6, marks the input layer
                                    // inactive and the VCA layer active, and passes true to the
                                    // move-channel visibility update. A nonzero ScreenOffsett is
                                    // saved to SavedScreenOffsett before the current layer is
                                    // deactivated. The faders are disabled before the VCA fader
                                    // set is built, then the selected switch is cleared and all
                                    // encoders are blanked.
                                    Etype_MainSurface.MainSurfaceDm.meterMods = 6;
                                    InputLayerActive = false;
                                    VcaLayerActive = true;
                                    MySurfaceDM.UpdateMoveChannelVisibilityFunction(VcaLayerActive); //Turn off Move Channel function

                                    if (PressandHoldSelectActive)
                                    {
                                        SelectModeDeactivation(false);
                                    }
                                    if (MySurfaceDM.ScreenOffsett > 0)
                                    {
                                        MySurfaceDM.SavedScreenOffsett = MySurfaceDM.ScreenOffsett;
                                        DeActivateCurrentLayer(false);
                                    }
                                    DisableFaders();
                                    createAssignmentAndRunVcaFaderSet(false);
                                    ClearSelectedSwitch();
                                    SetallEncoderstoBlank();
                                    // The window moves run only when the VCA display is not
                                    // already shown. A shown single FX window is closed first.
                                    // Then, on the VCA window's dispatcher and 10 ms apart, all
                                    // input windows are moved and the VCA display is moved in.
                                    // IsShown is then set, so a repeat does not move them again.
                                    if (MySurfaceDM.vcaDisplayWnd.IsShown != true)
                                    {
                                        if (MySurfaceDM.SingleFXUnit.IsShown == true)
                                        {
                                            MySurfaceDM.vcaDisplayWnd.Dispatcher.Invoke(() =>
                                            {
                                                MySurfaceDM.SingleFXUnit.ShowFxWindow(false);
                                            });
                                        }
                                        //Move the windows off the screen 
                                        MySurfaceDM.vcaDisplayWnd.Dispatcher.Invoke(() =>
                                        {
                                            System.Threading.Thread.Sleep(10);
                                            MySurfaceDM.MyMultiChannelWindow.MoveTOTALLY_ALL_InputWindows();
                                            System.Threading.Thread.Sleep(10);
                                            MySurfaceDM.vcaDisplayWnd.MoveVCADisplayWnd(true);
                                            MySurfaceDM.vcaDisplayWnd.IsShown = true;
                                        });
                                    }

                                }
                            }
                            else  //if vca is already on - restore normal display.
                            {
                                // Leaving VCA is deferred: the delegate is queued with BeginInvoke
                                // at ApplicationIdle priority, so VcaLayerActive may still be true
                                // when this method returns. When the delegate runs,
                                // InputChangelayerExtracted runs first with its result ignored.
                                // Then the flag is cleared and the input layout at
                                // CurrentStripIndex is rebuilt.
                                UIUpdateDelegate = () => {
                                    InputChangelayerExtracted();
                                    VcaLayerActive = false;
                                    processInputIndexChange(CurrentStripIndex, false);
                                };
                                Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, UIUpdateDelegate);
                            }

                            break;
                        }

                    //Alice Input Layer 2 - StateVariableIDs.LayerCtlSvIds.InputLayerActiveAlt2_17 
                    case (ushort)Galritra.Objects.StateVariablesIds.StateVariableIDs.LayerCtlSvIds.InputLayerActiveAlt2_17:
                        {
                            // The follow switch. With RunningFlag false, FollowSw is put to 0 and
                            // the dummy set is built. Follow mode can change only while the
                            // current strip is below MaxInputChannels and neither the VCA layer
                            // nor a VCA popout is active; otherwise only the status function runs.
                            if (RunningFlag)
                            {
                                clearChannelOpenLeds();
                                if (CurrentStripIndex < BaseObject.MaxInputChannels && VcaLayerActive == false && VCA_PopoutActive == false)
                                {
                                    Console.WriteLine("Follow");
                                    // When MySurfaceDM.MultiBusPopout is set, the follow switch
                                    // turns multi-bus follow on or off according to FollowSv.
                                    // Otherwise it turns single-bus follow-outputs mode on or off.
                                    if (MySurfaceDM.MultiBusPopout == true)
                                    {
                                        Console.WriteLine("Multi bus popout");
                                        // Entering multi-bus follow disables the GEQ layer
                                        // switches, puts the faders on map 0 and lights the follow
                                        // switch. No popout channel is selected, and the multi-bus
                                        // popout group is displayed and enabled with 255. The
                                        // output layer and VCA switches are all given
                                        // OffFollowColour.
                                        if (FollowSv.Data == BaseObject.Switch_ON)
                                        {
                                            EnableGEQLayerSwitches(false);
                                            for (int i = 0; i < faderArray.Length; i++)
                                            {
                                                faderArray[i].UpdateMap(0);
                                            }

                                            FollowSw.updateSwitchStatus(1);
                                            BusFollowMode = FollowModes.FadersFollowMultiBus;
                                            BUS_PopoutChannel = 255;
                                            // BUS_PopoutActive here is the property, whereas the
                                            // other cases write the _BUS_PopoutActive field
                                            // directly.
                                            BUS_PopoutActive = false;
                                            MultiBus_PopoutActive = true;
                                            MySurfaceDM.DisplayMultiBusPopOutgroup(MySurfaceDM.ShowUserGroups);
                                            MySurfaceDM.EnableMultiBusPopOutgroup(BUS_PopoutChannel);

                                            //Show the window for the multi bus FADERs
                                            MultiBusRowFunction(0);
                                            Console.WriteLine("Into Multi Follow Mode Current I/P Channel {0}", CurrentStripIndex);
                                            OutputLayerSw1_16.updateSwitchStatus((byte)OffFollowColour);
                                            OutputLayerSw17_32.updateSwitchStatus((byte)OffFollowColour);
                                            OutputLayerSw33_48.updateSwitchStatus((byte)OffFollowColour);
                                            VcaLayerSw.updateSwitchStatus((byte)OffFollowColour);
                                        }
                                        else
                                        {
                                            //VERY IMPORTANT TO RESET everything.
                                            EnableChannelLayerSwitches(true);
                                            // Leaving multi-bus follow resets both the single and
                                            // the multi popout state. BUS_PopoutChannel and
                                            // BUS_PopoutChannelLayerA go to 255, so a later
                                            // follow-outputs press of output layer 1 takes the
                                            // branch that builds the follow fader set directly.
                                            // The null-conditionals let this path run when
                                            // FaderLayerAssignment is null.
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

                                            // The on-switch reset skips the slots used by the
                                            // custom screen. With 16 multichannel slots and
                                            // ScreenOffsett 4, a custom screen on the left resets
                                            // switches 4 to 15, and one on the right resets 0 to
                                            // 11.
                                            int offset = 0;
                                            int offset2 = 0;
                                            if (MySurfaceDM.CustomScreenSideIsLeft)
                                            {
                                                offset = MySurfaceDM.ScreenOffsett;
                                            }
                                            else
                                            {
                                                offset2 = MySurfaceDM.ScreenOffsett;
                                            }

                                            for (int i = offset; i < BaseObject.NumberOfMultiChannelSlots - offset2; i++)
                                            {
                                                OnSwitchArray[i].SetupSwitchColours(SwitchDrv.SwitchColours.GREEN,
                                                SwitchDrv.SwitchColours.Black);
                                                OnSwitchArray[i].putSwitchStatus(0);
                                            }
                                            // The input scroll is skipped while press-and-hold
                                            // select is active.
                                            if (PressandHoldSelectActive == false)
                                            {
                                                ScrollToNewIpChanel(CurrentStripIndex, CurrentBusIndex);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Entering single-bus follow disables the GEQ layer
                                        // switches and empties the fader layer assignment. It then
                                        // lights the follow switch, selects layer A's popout
                                        // channel and bank 0, shows the popout group and rescrolls
                                        // the input channel.
                                        EnableGEQLayerSwitches(false);
                                        if (FollowSv.Data == BaseObject.Switch_ON)
                                        {
                                            for (int i = 0; i < faderArray.Length; i++)
                                            {
                                                faderArray[i].UpdateMap(0);
                                            }
                                            FaderLayerAssignment.DeActivateSet();
                                            FaderLayerAssignment.ClearSet();
                                            FaderLayerAssignment.Name = "Multi Bus BusFollow";
                                            FollowSw.updateSwitchStatus(1);
                                            BusFollowMode = FollowModes.FaderFollowOutputs;
                                            BUS_PopoutChannel = BUS_PopoutChannelLayerA;
                                            MySurfaceDM.DisplayBusPopOutgroup();
                                            MySurfaceDM.EnableBusPopOutgroup(0);
                                            _BUS_PopoutActive = true;
                                            Console.WriteLine("Into Follow Mode Current I/P Channel {0}", CurrentStripIndex);
                                            BusFollowIndex = 0;
                                            ScrollToNewIpChanel(CurrentStripIndex, CurrentBusIndex, false);

                                            // On the console type tested here, follow banks are
                                            // changed with the scroll keys in the scroll cases, so
                                            // scroll-left gets OffFollowColour and scroll-right
                                            // OnFollowColour. Other types light the output layer
                                            // switches instead.
                                            if (BaseObject.DALRIVIK_Consoletype == BaseObject.eDALRIVIK_ConsoleType.Tango)
                                            {
                                                ScrollLeftSw.updateSwitchStatus((byte)OffFollowColour);
                                                ScrollRightSw.updateSwitchStatus((byte)OnFollowColour);


                                            }
                                            else
                                            {
                                                //Since paging is disabled in follow mode - make them always mimic the fader page
                                                OutputLayerSw1_16.updateSwitchStatus((byte)OnFollowColour);
                                                OutputLayerSw17_32.updateSwitchStatus((byte)OffFollowColour);
                                                OutputLayerSw33_48.updateSwitchStatus((byte)OffFollowColour);
                                                VcaLayerSw.updateSwitchStatus((byte)OffFollowColour);
                                            }
                                        }
                                        else
                                        {
                                            //Kill off the Output fader
                                            FaderLayerAssignment.DeActivateSet();
                                            FaderLayerAssignment.ClearSet();
                                            FaderLayerAssignment.Name = "Multi Bus BusFollow";
                                            // Leaving follow-outputs mode sets the follow switch
                                            // off and NofollowMode, clears the popout channel and
                                            // flag, and hides and disables the popout group. Only
                                            // the first 16 on-switches are reset here, without the
                                            // ScreenOffsett range used in the multi-bus reset.
                                            FollowSw.updateSwitchStatus(0);
                                            BusFollowMode = FollowModes.NofollowMode;
                                            BUS_PopoutChannel = 255;
                                            _BUS_PopoutActive = false;
                                            MySurfaceDM.HideBusPopoutgroup();
                                            MySurfaceDM.DisableBusPopOutgroup();
                                            for (int i = 0; i < 16; i++)
                                            {
                                                OnSwitchArray[i].SetupSwitchColours(SwitchDrv.SwitchColours.GREEN,
                                                SwitchDrv.SwitchColours.Black);
                                                OnSwitchArray[i].putSwitchStatus(0);
                                            }

                                            if (PressandHoldSelectActive == false)
                                            {
                                                ScrollToNewIpChanel(CurrentStripIndex, CurrentBusIndex);
                                            }
                                        }
                                    }

                                    // Whichever way the follow switch moved, the status function
                                    // is started on a task, so it may run after this method has
                                    // returned.
                                    Task.Factory.StartNew(() => AssignMentSet_Status_Function());
                                    
                                }
                                else
                                {
                                Task.Factory.StartNew(() => AssignMentSet_Status_Function());
                            }

                            }
                            else
                            {
                                FollowSw.putSwitchStatus(0);
                                createAssignmentDummyFaderSet();
                            }   
                            break;
                            
                        }
                    case (ushort)Galritra.Objects.StateVariablesIds.StateVariableIDs.LayerCtlSvIds.OutputLayerActive1_16:
                        {
                            // Output layer activate. With RunningFlag true and no VCA layer, the
                            // string state variable stored for this id in SvMap is passed to
                            // ActivateLayerFunction; otherwise the dummy set is built.
                            if (RunningFlag)
                            {
                                if (VcaLayerActive == false)
                                {
                                    StateVars DbTemp; ;
                                    // The TryGetValue result is not checked. A missing entry
                                    // leaves DbTemp null, the cast passes null through, and
                                    // reading Data throws a NullReferenceException; an entry of
                                    // another type throws InvalidCastException. Both are caught
                                    // below and end in the dummy fader set.
                                    SvMap.TryGetValue(StateVariableIDs.LayerCtlSvIds.OutputLayerActive1_16, out DbTemp);
                                    ActivateLayerFunction(((StateVarsString)DbTemp).Data);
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
                        }
                    case (ushort)Galritra.Objects.StateVariablesIds.StateVariableIDs.LayerCtlSvIds.OutputLayerActive17_32:
                        {
                            // Same pattern as the activate id, with the state variable for this id
                            // passed to DeActivateLayerFunction.
                            if (RunningFlag)
                            {
                                if (VcaLayerActive == false)
                                {
                                    StateVars DbTemp; ;
                                    SvMap.TryGetValue(StateVariableIDs.LayerCtlSvIds.OutputLayerActive17_32, out DbTemp);
                                    DeActivateLayerFunction(((StateVarsString)DbTemp).Data);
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
                        }

                    case (ushort)Galritra.Objects.StateVariablesIds.StateVariableIDs.LayerCtlSvIds.LayerActiveGoToUsed:
                        {
                            // Go-to jumps are applied only on the left-hand surface; the other
                            // surface gets the dummy set. VcaLayerActive is cleared and GoToUsed
                            // set before the jump.
                            if (MySurfaceDM.IsThistheLefthandSurface == true)
                            {
                                VcaLayerActive = false;
                                MySurfaceDM.GoToUsed = true;
                                InputOutputMappingObj mappingInstance;
                                // Parent is cast to MainSurfaceDm to reach its input/output
                                // mapping; a parent of another type throws into the catch below.
                                mappingInstance = ((Etype_MainSurface.MainSurfaceDm)Parent).I_O_MappingObj;
                                ushort result = GoToLayerSv.Data;
                                
                                // Only input targets are remapped. Example with 64 inputs: a
                                // GoToLayerSv value of 5 is replaced by getMappedInputIndex(5),
                                // while 70 is passed unchanged to processInputIndexChange.
                                if (result < BaseObject.MaxInputChannels) { result = mappingInstance.getMappedInputIndex((ushort)(GoToLayerSv.Data)); }
                                processInputIndexChange(result, false);

                            }
                            else
                            {
                                createAssignmentDummyFaderSet();
                            }
                            
                            break;
                        }
                    case (ushort)Galritra.Objects.StateVariablesIds.StateVariableIDs.LayerCtlSvIds.ScreenSwipeControlSv:
                        {
                            // A screen swipe jumps straight to the strip index held in
                            // ScreenSwipeSv, without RunningFlag or VCA checks.
                            processInputIndexChange(ScreenSwipeSv.Data, false);

                            break;
                        }
                    case (ushort)Galritra.Objects.StateVariablesIds.StateVariableIDs.LayerCtlSvIds.ScrollChannelLeft:
                        {
                            // Scrolling is ignored while the VCA layer is active; only the status
                            // function runs.
                            if (VcaLayerActive == false)
                            {
                                // The step is 8 strips, or 1 with shift on, multiplied by any
                                // pending ScrollCounter, which is then cleared. Example:
                                // ScrollCounter 3 gives 24, or 3 with shift.
                                int StripMoveLength = 8;

                                if (IsShiftOn)
                                {
                                    StripMoveLength = 1;
                                }
                                if (ScrollCounter > 0)
                                {
                                    StripMoveLength = (ushort)((ushort)StripMoveLength * ScrollCounter);
                                    ScrollCounter = 0;
                                }
                                // On the console type tested here, in follow-outputs mode with the
                                // input layer active, left scroll switches the follow bank to
                                // index 0 with layer A's popout channel. It uses the same popout
                                // steps as output layer 1. If the bank is already 0, only the
                                // status function runs.
                                if (InputLayerActive == true && BusFollowMode == FollowModes.FaderFollowOutputs && BaseObject.DALRIVIK_Consoletype == BaseObject.eDALRIVIK_ConsoleType.Tango)
                                {
                                    //Special scrolling for Tango when in bus follow mode...only has 2 screens.
                                    if (BusFollowIndex != 0)
                                    {
                                        BusFollowIndex = 0;
                                        MySurfaceDM.SelectBusPopOutgroup(BUS_PopoutChannelLayerA); //Used buspop out channel + 73 
                                                                                                   //Make sure this when the slection button is pressed we are in the right mode.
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
                                            InfoSelectFunction((ushort)(BUS_PopoutChannelLayerA + 73));
                                            MySurfaceDM.EnableBusPopOutgroup(BusFollowIndex);
                                        }
                                        AssignMentSet_Status_Function();
                                    }
                                    else
                                    {
                                        //Important to release the scroll lock as there is no need for a bank change
                                        AssignMentSet_Status_Function();
                                    }

                                }
                                else
                                {
                                    // Plain scroll left: the new start is the current strip minus
                                    // the step, floored at 0. Example: strip 20 with step 8 goes
                                    // to 12, and strip 5 goes to 0. At strip 0 no change is made.
                                    if (CurrentStripIndex > 0)
                                    {
                                        
                                        int newstripindex = CurrentStripIndex;
                                        ushort resultindex = 0;
                                        newstripindex -= StripMoveLength;
                                        if (newstripindex >= 0)
                                        {
                                            resultindex = (ushort)newstripindex;
                                        }
                                        else
                                        {
                                            resultindex = 0;
                                        }
                                        processInputIndexChange(resultindex, false);
                                    }
                                    else
                                    {
                                        //Important to release the scroll lock as there is no need for a bank change
                                        AssignMentSet_Status_Function();
                                    }
                                }
                            }
                            else
                            {
                                //Important to release the scroll lock as there is no need for a bank change
                                AssignMentSet_Status_Function();
                            }
                            break;
                        }

                    case (ushort)Galritra.Objects.StateVariablesIds.StateVariableIDs.LayerCtlSvIds.ScrollChannelRight:
                        {
                            if (VcaLayerActive == false)
                            {
                                // The step is worked out as for scroll left.
                                int StripMoveLength = 8;

                                if (IsShiftOn)
                                {
                                    StripMoveLength = 1;
                                }
                                if (ScrollCounter > 0)
                                {
                                    StripMoveLength = (ushort)(StripMoveLength * ScrollCounter);
                                    ScrollCounter = 0;
                                }
                                // On the tested console type in follow-outputs mode, right scroll
                                // moves the follow bank to index 16 with layer B's popout channel,
                                // using output layer 2's popout steps.
                                if (InputLayerActive == true && BusFollowMode == FollowModes.FaderFollowOutputs && BaseObject.DALRIVIK_Consoletype == BaseObject.eDALRIVIK_ConsoleType.Tango)
                                {
                                    //Special scrolling for Tango when in bus follow mode...only has 2 screens.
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
                                            InfoSelectFunction((ushort)(BUS_PopoutChannelLayerB + 73));
                                            MySurfaceDM.EnableBusPopOutgroup(BusFollowIndex);
                                        }
                                        AssignMentSet_Status_Function();
                                    }

                                }
                                else
                                {
                                       

                                    // Example: with 64 inputs, 16 layer faders and ScreenOffsett
                                    // 0, a press at strip 48 jumps to strip 64 (MaxInputChannels)
                                    // rather than stepping by 8.
                                    ushort result = 0;
                                    //New end stop for Piedmont - treat up to the last input slot as an input
                                    if (CurrentStripIndex == BaseObject.MaxInputChannels - BaseObject.NumberOfLayerFaders + MySurfaceDM.ScreenOffsett)
                                    {
                                        result = BaseObject.MaxInputChannels;
                                        processInputIndexChange(result, false);
                                    }
                                    else if (CurrentStripIndex < BaseObject.MaxOutputChannels + BaseObject.MaxInputChannels - BaseObject.NumberOfLayerFaders + BaseObject.MaxMixChannels + BaseObject.NumberOfExtraSlots + MySurfaceDM.ScreenOffsett)
                                    {
                                        // The last start strip is outputs plus inputs, minus layer
                                        // faders, plus mix channels, extra slots and
                                        // ScreenOffsett. Example: 48 + 64 - 16 + 16 + 4 + 0 = 116,
                                        // so from strip 112 a step of 8 is clamped to 116. At or
                                        // past 116, only the status function runs.
                                        int newstripindex = CurrentStripIndex;
                                      
                                        newstripindex += StripMoveLength;
                                        if(newstripindex > BaseObject.MaxOutputChannels + BaseObject.MaxInputChannels - BaseObject.NumberOfLayerFaders + BaseObject.MaxMixChannels + BaseObject.NumberOfExtraSlots + MySurfaceDM.ScreenOffsett){
                                            result = (ushort)(BaseObject.MaxOutputChannels + BaseObject.MaxInputChannels - BaseObject.NumberOfLayerFaders + BaseObject.MaxMixChannels + BaseObject.NumberOfExtraSlots + MySurfaceDM.ScreenOffsett);
                                        }
                                        else
                                        {
                                            result = (ushort)newstripindex;
                                        }                             


                                        processInputIndexChange(result, false); //input index start value
                                    }
                                    else
                                    {
                                        AssignMentSet_Status_Function();
                                    }
                                }
                            }
                            else
                            {
                                AssignMentSet_Status_Function();
                            }
                            break;
                        }


                    default:
                        {
                            // Ids from MultiBusCollapsedRow_217 up to but not including
                            // MultiBusRow_Collasped go to MultiBusRowFunction with the id itself.
                            // Any other unmatched id is logged as invalid and gets the dummy fader
                            // set.
                            if (layerOffset >= (ushort)Galritra.Objects.StateVariablesIds.StateVariableIDs.LayerCtlSvIds.MultiBusCollapsedRow_217
                                && layerOffset < (ushort)Galritra.Objects.StateVariablesIds.StateVariableIDs.LayerCtlSvIds.MultiBusRow_Collasped)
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
                }

                // A change of InputLayerActive in either direction ends press-and-hold select
                // mode.
                if ( PreviousInputLayerActive != InputLayerActive)
                {
                    if (PressandHoldSelectActive)
                    {
                        SelectModeDeactivation(false);
                    }
                }

            }
            catch (Exception Ex)
            {
                // Any exception from the gate, a case or its calls is logged with the id that
                // caused it, and the faders get the dummy set. State already changed by the case
                // before the throw stays changed.
                Logger.Write(Ex.ToString());
                Logger.Write(string.Format("Exception       InputChangelayer Switch {0}", (StateVariableIDs.LayerCtlSvIds)layerOffset));
                createAssignmentDummyFaderSet(); 
            }
        }
    }
}
