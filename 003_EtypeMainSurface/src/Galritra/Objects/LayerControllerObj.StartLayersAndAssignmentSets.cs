/*
 * Builds and rebuilds the assignment sets that bind surface controls to mixer channels for each
 * layer, and routes incoming state-variable messages for the layer controller. StartLayers runs
 * once the core is ready: it picks the surface side from the process name, activates the current
 * layer and starts the window-creation timer. Most createAssignment methods follow one order: take
 * the set's mutex, then deactivate and clear the existing AssignmentSet or create it, add
 * assignments per channel slot, activate the set and release the mutex. The fader builders share
 * FaderLayerAssignment and its mutex, the bus builders share CentreBusLayerAssignment, and the
 * set's Name records which fader layout it currently holds. EntryPointMessage decodes data
 * messages into their state variable and calls any handler registered for that SV ID.
 */
namespace Galritra.Objects
{
    using System;
    using System.Linq;
    using Microsoft.Practices.EnterpriseLibrary.Logging;
    using Etype_MainSurface;
    using System.Threading;
    using System.Runtime;
    using Galritra.Messages;
    using Galritra.Objects.StateVariablesIds;
    using static Galritra.Messages.Message;
    using static Galritra.Objects.StateVariablesIds.StateVariableIDs;
    using MainWindow = Etype_MainSurface.MainWindow;

    /// <summary>
    /// The layer controller collate all the mouv m and surface specific tasks.
    /// All the layers can run on both Port A and B at the same time.  Most layers need to have its own mouv mID.  but most actions can be done within this class.
    /// </summary>
    public partial class LayerControllerObj : SurfaceObject
    {
        /// <summary>
        /// This method is activated when the prj Core is ready for us.
        /// </summary>
        private void StartLayers()
        {
            //Handle the Running Flag
            RunningFlag = true;
            // Only the CS1003 console type gets a flash pattern on the mute-all switch, with
            // LED_FAST_PHASE_1 as the on state and LED_OFF as the off state. Other console types
            // leave that switch as it is.
            if (CDC_Consoletype == eCDC_ConsoleType.CS1003)
                MuteAllSw.SetupFlashOnOff(SwitchDrv.SwitchFlash.LED_FAST_PHASE_1, SwitchDrv.SwitchFlash.LED_OFF);

            // The running flag is published through the state variable: Data is set first and
            // NotifySubscriber runs after it, so subscribers read the new value 1 when they are
            // told.
            MySurfaceDM.LeftSurfaceRunningSv.Data = 1;
            MySurfaceDM.LeftSurfaceRunningSv.NotifySubscriber();

            //First selct the surface you need, this will setup the mapping table.
            if ((MainWindow.LargeScreenSurface.MyMainWindows.ProcessParameters.IpProcessName == Globals.STR_RightSlaveSurfaceName) ||
                (MainWindow.LargeScreenSurface.MyMainWindows.ProcessParameters.IpProcessName == Globals.STR_RightMasterSurfaceName))
            {
                // Both right-hand process names, master and slave, select the same layer processor
                // argument. A process name that matches none of the four surface names calls
                // neither branch, and the layer processor is not set up here.
                LayerProcessor(4);
            }

            // The left-hand check is separate from the right-hand one rather than an else branch.
            // Because one process name cannot equal both a left and a right name, at most one
            // LayerProcessor call runs.
            if ((MainWindow.LargeScreenSurface.MyMainWindows.ProcessParameters.IpProcessName == Globals.STR_LeftMasterSurfaceName) ||
                (MainWindow.LargeScreenSurface.MyMainWindows.ProcessParameters.IpProcessName == Globals.STR_LeftSlaveSurfaceName))
            {
                // Both left-hand process names, master and slave, share this layer processor
                // argument.
                LayerProcessor(3);
            }

            //When the prj Core is up and running.  Start the layer manager.
            ActivateCurrentLayer(true);

            //Active Graphic Overlay Objects
            SwapControls(35);


            // The window creation timer is started under DispatcherLock, which is the same lock
            // object held on MySurfaceDM, so the start does not interleave with other code that
            // takes that lock.
            lock (MySurfaceDM.DispatcherLock)
            {
                MySurfaceDM.WindowCreateTimer.Start();
            }

            //Garbage Collect
            GC.Collect();
            // A full collection is followed by a wait for finalizers and then a second collection.
            // Objects whose finalizers have just run can only be reclaimed on a later pass, and
            // the second Collect is that pass.
            GC.WaitForPendingFinalizers();
            GC.Collect();
        }
        private static int dummytask()
        {
            int i = 0;

            return i + 1;
        }

        /// <summary>
        /// 
        /// Create Port A Assigment as 
        /// Assignment (
        /// Start        StartChannel,                          Start Channel
        /// Stop         1 /* DelayGain.MaxNumDelayChannels*/,   Number of Line To be Scrolled
        /// Step         0,                                     Starting Offset into the overlay array
        /// Size         1,                                     Number of channle to assign
        /// InstanceType 0,                                     Global Start value
        /// InstanceType 0,                                     Global Stop
        /// );
        /// 
        /// Create Port B Assigment as 
        /// Assignment (
        /// Start        StartChannel+4,   //Bus NUmber        Start Channel
        /// Stop         1,                1 Line To be Scrolled
        /// Step         1,                Channel Offset-1   Starting Offset into the overlay array
        /// Size         1,                Number of channle to assign
        /// InstanceType 5,                Global Start value
        /// InstanceType 5,                Global Stop
        /// );
        /// </summary>
        public void createAssFollowBusRunFaderSet(int StartingBusNumber, int ChannelNumber)
        {
            // mutexHeld becomes true only after WaitOne succeeds. The catch block uses it to
            // decide whether this thread owns FaderLayerAssignmentMutex and must release it.
            bool mutexHeld = false;
            try
            {
                // When audio is not running, the method does nothing at all. No mutex is taken and
                // the current fader set stays active unchanged.
                if (MySurfaceDM.AudioRunningFlag)
                {
                    // The wait gives up after five seconds. On that path the method logs and
                    // returns without rebuilding the fader set.
                    if (!FaderLayerAssignmentMutex.WaitOne(TimeSpan.FromSeconds(5)))
                    {
                        Logger.Write(string.Format("createAssFollowBusRunFaderSet Mutex timed out."));
                        FaderLayerAssignmentMutex.ReleaseMutex();
                        return;
                    }

                    mutexHeld = true;

                    // Parent is cast to MainSurfaceDm to reach both channel mapping objects. If
                    // Parent is some other type, the cast throws and the catch block logs the
                    // stack trace.
                    OutputOutputMappingObj myOutputMapping = ((MainSurfaceDm)Parent).O_O_MappingObj;
                    InputOutputMappingObj myInputMapping = ((MainSurfaceDm)Parent).I_O_MappingObj;

                    int NrChannelEntries;

                    // The first call creates the set. Later calls reuse the same object: it is
                    // deactivated and emptied instead of replaced, so any other holder of the
                    // FaderLayerAssignment reference keeps seeing the current set.
                    if (FaderLayerAssignment == null)
                    {
                        FaderLayerAssignment = new AssignmentSet("Fader Layer Assignments", MySurfaceDM);
                    }
                    else
                    {
                        FaderLayerAssignment.DeActivateSet();
                        FaderLayerAssignment.ClearSet();
                        // Resetting the name matters because createAssignmentAndRunVcaFaderSet
                        // compares the name with its own. Any name other than "VCA Layer
                        // Assignments" makes the next VCA call rebuild the faders.
                        FaderLayerAssignment.Name = "Fader Layer Assignments";
                    }

                    // The number of channel entries depends on the starting bus and on
                    // MaxOutputChannels. Bus 0 always uses every slot. For bus 16, a 24-output
                    // system drops 8 slots. For any other bus, 24 outputs drop 16 and 40 outputs
                    // drop 8. For example, with 40 slots, bus 32 and 24 outputs give 40 - 16 = 24
                    // entries.
                    if (StartingBusNumber == 0)
                        NrChannelEntries = BaseObject.NumberOfMultiChannelSlots;
                    else if (StartingBusNumber == 16)
                    {
                        // Only 24-output systems reduce the count for bus 16. Every other output
                        // size keeps the full slot count.
                        if (BaseObject.MaxOutputChannels == 24)
                            NrChannelEntries = (ushort)(BaseObject.NumberOfMultiChannelSlots - 8);
                        else
                            NrChannelEntries = BaseObject.NumberOfMultiChannelSlots;
                    }
                    else
                    {
                        if (BaseObject.MaxOutputChannels == 24)
                            NrChannelEntries = (ushort)(BaseObject.NumberOfMultiChannelSlots - 16);
                        else if (BaseObject.MaxOutputChannels == 40)
                            NrChannelEntries = (ushort)(BaseObject.NumberOfMultiChannelSlots - 8);
                        else
                            NrChannelEntries = BaseObject.NumberOfMultiChannelSlots;
                    }

                    // The extracted helper fills FaderLayerAssignment from both mappings, using
                    // NrChannelEntries as the channel count. That is why the count has to be
                    // worked out before this call.
                    createAssFollowBusRunFaderSetExtracted(StartingBusNumber, ChannelNumber, myOutputMapping, myInputMapping, NrChannelEntries);

                    // The faders are disabled after the set has been filled but before it is
                    // activated. Activation is the last step before the mutex is released.
                    DisableFaders();


                    FaderLayerAssignment.ActivateSet();

                    // On the normal path the mutex is released here. Any exception thrown before
                    // this line skips to the catch block, which releases the mutex only when
                    // mutexHeld is true.
                    FaderLayerAssignmentMutex.ReleaseMutex();
                }
            }
            catch (Exception ex)
            {
                // Only the stack trace is logged, not the exception message. The method then
                // returns normally and does not rethrow.
                Logger.Write(string.Format("createAssFollowBusRunFaderSet {0}", ex.StackTrace));
                if (mutexHeld) FaderLayerAssignmentMutex.ReleaseMutex();
            }


        } // createAssFollowBusRunFaderSet

        /// <summary>
        /// 
        /// Assignment (
        /// Start        StartChannel,   // Start Channel
        /// Stop         40*Rockconsole.MaxRocksOnThatConsole,       // Number of Line To be Scrolled
        /// Step         0,              // Starting Offset into the overlay array
        /// Size         8,              // Number of channle to assign
        /// InstanceType 0,              // Global Start value
        /// InstanceType 0               // Global Stop
        /// );
        /// 
        /// </summary>
        /// <param name="StartingChannelNumber"></params>
        public void createAssignmentAndRunInputFaderSet(int StartingChannelNumber)
        {
            // The input fader builder follows the same guard, wait and rebuild order as
            // createAssFollowBusRunFaderSet and shares the same FaderLayerAssignment and mutex.
            // Only the assignments it adds differ.
            bool mutexHeld = false;
            try
            {
                if (MySurfaceDM.AudioRunningFlag)
                {
                    if (!FaderLayerAssignmentMutex.WaitOne(TimeSpan.FromSeconds(5)))
                    {
                        Logger.Write(string.Format("createAssignmentAndRunInputFaderSet Mutex timed out."));
                        FaderLayerAssignmentMutex.ReleaseMutex();
                        return;
                    }

                    mutexHeld = true;

                    InputOutputMappingObj myInputMapping = ((MainSurfaceDm)Parent).I_O_MappingObj;


                    // The set name is set back to the generic fader name on reuse, so a later VCA
                    // call sees a different name and rebuilds.
                    if (FaderLayerAssignment == null)
                    {
                        FaderLayerAssignment = new AssignmentSet("Fader Layer Assignments", MySurfaceDM);
                    }
                    else
                    {
                        FaderLayerAssignment.DeActivateSet();
                        FaderLayerAssignment.ClearSet();
                        FaderLayerAssignment.Name = "Fader Layer Assignments";
                    }


                    // Every fader's map is reset with UpdateMap(0) before the new assignments are
                    // added. Faders that the new layer does not assign are therefore not left
                    // mapped to the previous layer.
                    for (int i = 0; i < faderArray.Length; i++)
                    {
                        faderArray[i].UpdateMap(0);
                    }

                    //This is creating the call up for the assignments.
                    createAssignmentAndRunInputFaderSetExtracted(StartingChannelNumber, myInputMapping);

                    // The status assignments are added after the channel assignments and before
                    // activation, so they go live together with the fader set. The set is passed
                    // by ref, so the helper is able to replace the reference itself.
                    AddAssignment_Status_to_Set(ref FaderLayerAssignment, false);

                    // Faders are disabled after the set is complete and before ActivateSet, the
                    // same order used by the other fader builders.
                    DisableFaders();

                    FaderLayerAssignment.ActivateSet();

                    FaderLayerAssignmentMutex.ReleaseMutex();
                }
            }
            catch (Exception ex)
            {
                Logger.Write(string.Format("createAssignmentAndRunInputFaderSet {0}", ex.StackTrace));
                if (mutexHeld) FaderLayerAssignmentMutex.ReleaseMutex();
            }
        } // createAssignmentAndRunInputFaderSet

        /// <summary>
        /// 
        /// Assignment (
        /// Start        StartChannel,   // Start Channel
        /// Stop         1,              // Number of Line To be Scrolled
        /// Step         InputBusAssignmentSType'Pos ,  // Starting Offset into the overlay array
        /// Size         1,              // Number of channle to assign
        /// InstanceType 0,              // Global Start value
        /// InstanceType 0               // Global Stop
        /// );
        /// 
        /// </summary>
        /// <param name="StartingChannelNumber"></params>
        public void createAssignmentAndRunInputBusses(int StartingChannelNumber)
        {
            // The input bus builder guards with CentreBusLayerAssignmentMutex rather than the
            // fader mutex. Bus sets and fader sets can therefore be rebuilt on different threads
            // at the same time.
            bool mutexHeld = false;
            try
            {
                if (MySurfaceDM.AudioRunningFlag)
                {
                    if (!CentreBusLayerAssignmentMutex.WaitOne(TimeSpan.FromSeconds(5)))
                    {
                        Logger.Write(string.Format("createAssignmentAndRunInputBusses Mutex timed out."));
                        CentreBusLayerAssignmentMutex.ReleaseMutex();
                        return;
                    }

                    mutexHeld = true;

                    // The GEQ selection and fader change handlers are attached while the bus mutex
                    // is held, once: each call takes off the previous call's handlers first.
                    MySurfaceDM.GEQExtendedWnd.GEQCtrl.PropertyChanged -= GEQ_SelectedChannelChanged;
                    MySurfaceDM.GEQExtendedWnd.PropertyChanged -= GEQ_FaderUpdate;
                    MySurfaceDM.GEQExtendedWnd.GEQCtrl.PropertyChanged += GEQ_SelectedChannelChanged;
                    MySurfaceDM.GEQExtendedWnd.PropertyChanged += GEQ_FaderUpdate;

                    InputOutputMappingObj myInputMapping = ((MainSurfaceDm)Parent).I_O_MappingObj;

                    // The bus set is created on first use. Later calls deactivate and clear the
                    // same object; they do not rename it.
                    if (CentreBusLayerAssignment == null)
                    {
                        CentreBusLayerAssignment = new AssignmentSet("Bus Layer Assignments", MySurfaceDM);
                    }
                    else
                    {
                        CentreBusLayerAssignment.DeActivateSet();
                        CentreBusLayerAssignment.ClearSet();
                    }

                    InputChannelCtrlObjBus.ChannelLinkData.GetLength(0);

                    // The loop covers NumberOfMultiChannelSlots minus ScreenOffsett slots. For
                    // example, 40 slots with an offset of 8 gives i = 0..31, which maps to input
                    // channels StartingChannelNumber through StartingChannelNumber + 31.
                    for (ushort i = 0; i < BaseObject.NumberOfMultiChannelSlots - MySurfaceDM.ScreenOffsett; i += 1)
                    {
                        // Slots whose mapped input channel is flagged UnusedChannel get no
                        // assignment. The set can therefore hold fewer entries than the slot
                        // count, and an all-unused range produces an empty set that is still
                        // activated.
                        if (myInputMapping.getMappedInputChannelFlag((ushort)(i + StartingChannelNumber)) == (ChannelModeTypeFlags)ChannelModeTypes.UnusedChannel)
                        {
                            continue;
                        }

                        // The control name is indexed by the physical slot (i +
                        // StartingChannelNumber). The displayed name comes from the mapped system
                        // input channel. All three numeric arguments are 0 and the control code is
                        // CC_InputBusGainControl.
                        CentreBusLayerAssignment.AddAssignment(BaseObject.InputChannelBusCltrNames[i + StartingChannelNumber], BaseObject.SystemInputChannelNames[myInputMapping.getMappedInputChannel((ushort)(i + StartingChannelNumber))],
                                                (ushort)(0),
                                                (ushort)(0),
                                                (ushort)(0),
                                                eConnectionControlCodes.CC_InputBusGainControl, eEventMode.Swop);
                    }
                    // The bus set is activated only after every slot has been added, so no partial
                    // layout goes live.
                    CentreBusLayerAssignment.ActivateSet();

                    CentreBusLayerAssignmentMutex.ReleaseMutex();
                }
            }
            catch (Exception ex)
            {
                Logger.Write(string.Format("createAssignmentAndRunInputBusses {0}", ex.StackTrace));
                if (mutexHeld) CentreBusLayerAssignmentMutex.ReleaseMutex();
            }
        } // createAssignmentAndRunInputBusses


        /// <summary>
        /// 
        /// 
        /// Channel_Control is a 2D array
        /// We are in here, giving one OutputChannel and 8 InputChannels which are Input trim controls
        /// 
        ///    for i in 0 .. Rockconsole.MaxInputChannels -1    loop
        ///       SurfaceOut.Create_Assignment ('E',Channel_Control(StartingChannelNumber,i),make_text(SystemInputChannelNames(MyInputMapping.getMappedInputChannel (i+StartingChannelNumber)),8),CC_InputChannelGainControl);
        ///    end loop;
        /// 
        /// </summary>
        /// <param name="StartingChannelNumber"></params>
        public void createAssignmentAndRunInputEqDynamics(int StartingChannelNumber)
        {
            // The EQ/dynamics builder shares EqDynamicsControlLayerAssignment and its mutex with
            // createAssignmentAndRunOutputEqDynamics. Whichever of the two runs last decides the
            // contents of the set.
            bool mutexHeld = false;
            try
            {
                if (MySurfaceDM.AudioRunningFlag)
                {
                    if (!EqDynamicsControlLayerAssignmentMutex.WaitOne(TimeSpan.FromSeconds(5)))
                    {
                        Logger.Write(string.Format("createAssignmentAndRunInputEqDynamics Mutex timed out."));
                        EqDynamicsControlLayerAssignmentMutex.ReleaseMutex();
                        return;
                    }

                    mutexHeld = true;

                    InputOutputMappingObj myInputMapping = ((MainSurfaceDm)Parent).I_O_MappingObj;


                    // The name "IP Gain Layer Assignments" is given only when the set is first
                    // created. A reused set keeps whatever name it already had, including the
                    // output one.
                    if (EqDynamicsControlLayerAssignment == null)
                    {
                        EqDynamicsControlLayerAssignment = new AssignmentSet("IP Gain Layer Assignments", MySurfaceDM);
                    }
                    else
                    {
                        EqDynamicsControlLayerAssignment.DeActivateSet();
                        EqDynamicsControlLayerAssignment.ClearSet();
                    }


                    // ScreenOffsett is cast to ushort before it is subtracted. The other builders
                    // subtract it without that cast.
                    for (ushort i = 0; i < BaseObject.NumberOfMultiChannelSlots - (ushort)MySurfaceDM.ScreenOffsett; i += 1)
                    {
                        // Unused channels are skipped, just as in the bus builder. Each used slot
                        // adds exactly one CC_InputChannelGainControl assignment, named from
                        // InputChannelCltrNames.
                        if (myInputMapping.getMappedInputChannelFlag((ushort)(i + StartingChannelNumber)) == (ChannelModeTypeFlags)ChannelModeTypes.UnusedChannel)
                        {
                            continue;
                        }

                        EqDynamicsControlLayerAssignment.AddAssignment(BaseObject.InputChannelCltrNames[i + StartingChannelNumber], BaseObject.SystemInputChannelNames[myInputMapping.getMappedInputChannel((ushort)(i + StartingChannelNumber))],
                                                (ushort)(0),
                                                (ushort)(0),
                                                (ushort)(0),
                                                eConnectionControlCodes.CC_InputChannelGainControl, eEventMode.Swop);
                    }

                    // The set is activated once, after the loop has finished filling it.
                    EqDynamicsControlLayerAssignment.ActivateSet();

                    EqDynamicsControlLayerAssignmentMutex.ReleaseMutex();
                }
            }
            catch (Exception ex)
            {
                Logger.Write(string.Format("createAssignmentAndRunInputEqDynamics {0}", ex.StackTrace));
                if (mutexHeld) EqDynamicsControlLayerAssignmentMutex.ReleaseMutex();
            }
        } // createAssignmentAndRunInputEqDynamics

        /// <summary>
        /// Create Port A.B.C.A.B.C Assignments4 as
        /// SurfaceOut.Create_Assignment (   'A',Top_Overview_Input_Enable(i,j),EMPTY_2LINES,'E',2,2,2, CC_InputChannelTopBottom,0,
        ///                                  std_level, std_level,
        ///                                  top_float(  (j*0.2) + 0.5  ), top_float(  1.5 ) * 2.0,0.2);
        /// 
        /// Create Port A(For Pan Left/Right) or B.C (Overview Mute and Solo Buttons which are PostFader)
        /// Assignment (
        ///  Start        StartChannel+4,   //Bus NUmber        // Start Channel
        ///  Stop         1,              // Number of Line To be Scrolled
        ///  Step         1,              // Starting Offset into the overlay array
        ///  Size         1,              // Number of channle to assign
        ///  InstanceType 5,              // Global Start value
        ///  InstanceType 5               // Global Stop
        ///  );
        /// </summary>
        /// <param name="StartingChannelNumber"></params>
        public void createAssignmentAndRunInputTopBottomSet(int StartingChannelNumber, bool PanDisabled = false)
        {
            // PanDisabled defaults to false. In that case gain entries use
            // CC_InputChannelTopBottom. When it is true they use CC_InputChannelTopBottomNoPan
            // instead.
            bool mutexHeld = false;
            try
            {
                if (MySurfaceDM.AudioRunningFlag)
                {
                    if (!TopBottomControlLayerAssignmentMutex.WaitOne(TimeSpan.FromSeconds(5)))
                    {
                        Logger.Write(string.Format("createAssignmentAndRunInputTopBottomSet Mutex timed out."));
                        TopBottomControlLayerAssignmentMutex.ReleaseMutex();
                        return;
                    }

                    mutexHeld = true;

                    InputOutputMappingObj myInputMapping = ((MainSurfaceDm)Parent).I_O_MappingObj;

                    if (TopBottomControlLayerAssignment == null)
                    {
                        TopBottomControlLayerAssignment = new AssignmentSet("Top-Bottom IP Gain Layer Assignments", MySurfaceDM);
                    }
                    else
                    {
                        TopBottomControlLayerAssignment.DeActivateSet();
                        TopBottomControlLayerAssignment.ClearSet();
                    }

                    eConnectionControlCodes CCValues = eConnectionControlCodes.CC_InputChannelTopBottom;
                    if (PanDisabled)
                        CCValues = eConnectionControlCodes.CC_InputChannelTopBottomNoPan;
                        
                    // Each slot can add up to two entries. It adds a gain entry when the channel
                    // is in use, plus a pan entry when the channel is the odd half of a stereo
                    // pair.
                    for (ushort i = 0; i < BaseObject.NumberOfMultiChannelSlots - MySurfaceDM.ScreenOffsett; i++)
                    {
                        // The gain entry is added for any flag except UnusedChannel. This includes
                        // the stereo odd channel, which therefore gets both entries.
                        if (myInputMapping.getMappedInputChannelFlag((ushort)(i + StartingChannelNumber)) != (ChannelModeTypeFlags)ChannelModeTypes.UnusedChannel)
                        {
                            TopBottomControlLayerAssignment.AddAssignment(BaseObject.InputChannelCltrNames[i + StartingChannelNumber], BaseObject.SystemInputChannelNames[myInputMapping.getMappedInputChannel((ushort)(i + StartingChannelNumber))],
                                                (ushort)(0), (ushort)(0), (ushort)(0), CCValues, eEventMode.Swop); // Gain
                        }
                        // This check is separate from the gain check rather than an else branch,
                        // so a StereoOddChannel slot falls through to both. For example, a slot
                        // mapped to channel 6 with this flag adds a gain entry named from channel
                        // 6 and a pan entry named from channel 7.
                        if (myInputMapping.getMappedInputChannelFlag((ushort)(i + StartingChannelNumber)) == (ChannelModeTypeFlags)ChannelModeTypes.StereoOddChannel)
                        {
                            // The mapped channel number is read once here and then offset by one,
                            // so the pan entry carries the partner channel's name.
                            int RemainderID = myInputMapping.getMappedInputChannel((ushort)(i + StartingChannelNumber));
                            // The pan entry reuses the same control name as the gain entry, with
                            // the values 2, 2, 2 and the CC_InputChannelStereoPanCut code.
                            TopBottomControlLayerAssignment.AddAssignment(BaseObject.InputChannelCltrNames[i + StartingChannelNumber], BaseObject.SystemInputChannelNames[RemainderID + 1],
                                                (ushort)(2), (ushort)(2), (ushort)(2), eConnectionControlCodes.CC_InputChannelStereoPanCut, eEventMode.Swop); // Pan
                        }
                    }

                    // Gain and pan entries go live together in a single activation.
                    TopBottomControlLayerAssignment.ActivateSet();

                    TopBottomControlLayerAssignmentMutex.ReleaseMutex();
                }
            }
            catch (Exception ex)
            {
                Logger.Write(string.Format("createAssignmentAndRunInputTopBottomSet {0}", ex.StackTrace));
                if (mutexHeld) TopBottomControlLayerAssignmentMutex.ReleaseMutex();
            }
        }

        /// <summary>
        /// Create Port A,B,C Assignments4 as
        /// SurfaceOut.Create_Assignment (   'A',Top_Overview_Input_Enable(i,j),TO_UNBOUNDED_STRING(EMTPY_2LINES),'B',2,2,2, CC_InputChannelTopBottom,0,
        ///                                  std_level, std_level,
        ///                                  top_float(  (j*0.2) + 0.5  ), top_float(  1.5 ) * 2.0,0.2);
        /// </summary>
        /// <param name="StartingChannelNumber"></params>
        public void createAssignmentAndRunOutputTopBottomSet(int StartingChannelNumber)
        {
            // When audio is running, this method only acquires
            // TopBottomControlLayerAssignmentMutex and releases it straight away. It waits with no
            // timeout and does not touch TopBottomControlLayerAssignment.
            if (MySurfaceDM.AudioRunningFlag)
            {
                TopBottomControlLayerAssignmentMutex.WaitOne();
                TopBottomControlLayerAssignmentMutex.ReleaseMutex();
            }
        }
        /// <summary>
        /// Create Port A TO Port A....for Input to OutputChannel Control.
        /// </summary>
        /// <param name="StartingChannelNumber"></params>
        public void createAssignmentAndRunOutputEqDynamics(int StartingChannelNumber)
        {
            bool mutexHeld = false;
            try
            {
                if (MySurfaceDM.AudioRunningFlag)
                {
                    if (!EqDynamicsControlLayerAssignmentMutex.WaitOne(TimeSpan.FromSeconds(5)))
                    {
                        Logger.Write(string.Format("createAssignmentAndRunOutputEqDynamics Mutex timed out."));
                        EqDynamicsControlLayerAssignmentMutex.ReleaseMutex();
                        return;
                    }

                    mutexHeld = true;

                    // Only the output-to-output mapping is needed here. Channel names are looked
                    // up through getScrollOrderOutputChannelNames.
                    OutputOutputMappingObj myOutputMapping = ((MainSurfaceDm)Parent).O_O_MappingObj;

                    if (EqDynamicsControlLayerAssignment == null)
                    {
                        // On first use the shared EQ/dynamics set is named "OP Gain Layer
                        // Assignments". A reused set is only cleared and keeps its existing name.
                        EqDynamicsControlLayerAssignment = new AssignmentSet("OP Gain Layer Assignments", MySurfaceDM);
                    }
                    else
                    {
                        EqDynamicsControlLayerAssignment.DeActivateSet();
                        EqDynamicsControlLayerAssignment.ClearSet();
                    }
                    // The number of rows in ChannelLinkData sets how many assignments each slot
                    // gets. Every slot adds one entry per row.
                    int ArrayLength = OutputChannelCtrlObj.ChannelLinkData.GetLength(0);

                    // Output slots are not filtered for unused channels. For example, 32 slots and
                    // a 3-row link table give 96 assignments.
                    for (ushort i = 0; i < BaseObject.NumberOfMultiChannelSlots - MySurfaceDM.ScreenOffsett; i++)
                    { 
                        {
                            for (int j = 0; j < ArrayLength; j++)
                            {
                                // Each row supplies the three numeric arguments, in column order
                                // 0, 2, 1. All rows for one slot share the same control name and
                                // displayed name.
                                EqDynamicsControlLayerAssignment.AddAssignment(BaseObject.getOutputChannelCltrNames((ushort)(i + StartingChannelNumber)), getScrollOrderOutputChannelNames(myOutputMapping.getMappedOutputChannel((ushort)(i + StartingChannelNumber))),
                                    (ushort)(OutputChannelCtrlObj.ChannelLinkData[j,0]),
                                                (ushort)(OutputChannelCtrlObj.ChannelLinkData[j,2]),
                                                (ushort)(OutputChannelCtrlObj.ChannelLinkData[j,1]),
                                                eConnectionControlCodes.CC_InputChannelStereoPanCut, eEventMode.Swop);
                            }
                        }
                    }

                    // The output EQ/dynamics entries become live in a single activation after
                    // every slot and row has been added.
                    EqDynamicsControlLayerAssignment.ActivateSet();

                    EqDynamicsControlLayerAssignmentMutex.ReleaseMutex();
                }
            }
            catch (Exception ex)
            {
                Logger.Write(string.Format("createAssignmentAndRunOutputEqDynamics {0}", ex.StackTrace));
                if (mutexHeld) EqDynamicsControlLayerAssignmentMutex.ReleaseMutex();
            }
        }

        /// <summary>
        /// Create Port Negative A or B or C
        /// Assignment (
        /// Start        StartChannel+4,   //Bus NUmber        // Start Channel
        /// Stop         1,              // Number of Line To be Scrolled
        /// Step         1,              // Starting Offset into the overlay array
        /// Size         1,              // Number of channle to assign
        /// InstanceType 5,              // Global Start value
        /// InstanceType 5               // Global Stop
        /// );
        /// </summary>
        /// <param name="StartingChannelNumber"></params>
        public void createAssignmentAndRunOutputBusses(int StartingChannelNumber)
        {
            bool mutexHeld = false;
            try
            {
                if (MySurfaceDM.AudioRunningFlag)
                {
                    if (!CentreBusLayerAssignmentMutex.WaitOne(TimeSpan.FromSeconds(5)))
                    {
                        Logger.Write(string.Format("createAssignmentAndRunOutputBusses Mutex timed out."));
                        CentreBusLayerAssignmentMutex.ReleaseMutex();
                        return;
                    }

                    mutexHeld = true;

                    // The output bus builder shares CentreBusLayerAssignment and its mutex with
                    // createAssignmentAndRunInputBusses, so it replaces whatever input bus layout
                    // was active before.
                    OutputOutputMappingObj myOutputMapping = ((MainSurfaceDm)Parent).O_O_MappingObj;

                    if (CentreBusLayerAssignment == null)
                    {
                        CentreBusLayerAssignment = new AssignmentSet("Bus Layer Assignments", MySurfaceDM);
                    }
                    else
                    {
                        CentreBusLayerAssignment.DeActivateSet();
                        CentreBusLayerAssignment.ClearSet();
                    }
                    // The row count of OutputChannelCtrlObjBus.ChannelLinkData is read once. Each
                    // slot then adds MaxOutputChannels × rows entries.
                    int ArrayLength = OutputChannelCtrlObjBus.ChannelLinkData.GetLength(0);

                    for (ushort i = 0; i < BaseObject.NumberOfMultiChannelSlots - MySurfaceDM.ScreenOffsett; i++)
                    {

                        // The inner output index k shifts every link value by k * 4. For example,
                        // k = 2 adds 8 to the row's column 0 and column 1 values, giving each
                        // output its own block of four.
                        for (int k = 0; k < BaseObject.MaxOutputChannels; k++)
                        {
                            for (int j = 0; j < ArrayLength; j++)
                            {
                                // The first numeric argument comes from column 0. The second and
                                // third both come from column 1, with the same k * 4 offset added
                                // to each.
                                CentreBusLayerAssignment.AddAssignment(BaseObject.getOutputChannelBusCltrNames((ushort)(i + StartingChannelNumber)), getScrollOrderOutputChannelNames(myOutputMapping.getMappedOutputChannel((ushort)(i + StartingChannelNumber))),
                                                (ushort)(OutputChannelCtrlObjBus.ChannelLinkData[j,0] + (k * 4)),
                                                (ushort)(OutputChannelCtrlObjBus.ChannelLinkData[j,1] + (k * 4)),
                                                (ushort)(OutputChannelCtrlObjBus.ChannelLinkData[j,1] + (k * 4)),
                                                eConnectionControlCodes.CC_InputChannelStereoPanCut, eEventMode.Swop);
                            }
                        }
                    }

                    // For example, 32 slots × 24 outputs × 2 rows adds 1536 entries, all activated
                    // here in one step.
                    CentreBusLayerAssignment.ActivateSet();

                    CentreBusLayerAssignmentMutex.ReleaseMutex();
                }
            }
            catch (Exception ex)
            {
                Logger.Write(string.Format("createAssignmentAndRunOutputBusses {0}", ex.StackTrace));
                if (mutexHeld) CentreBusLayerAssignmentMutex.ReleaseMutex();
            }
        }

        /// <summary>
        /// Create Port A TO Port A....for OutputChannel Faders Control.
        /// </summary>
        /// <param name="StartingChannelNumber"></params>
        public void createAssignmentAndRunOutputFaderSet(int StartingChannelNumber)
        {
            bool mutexHeld = false;
            try
            {
                if (MySurfaceDM.AudioRunningFlag)
                {
                    if (!FaderLayerAssignmentMutex.WaitOne(TimeSpan.FromSeconds(5)))
                    {
                        Logger.Write(string.Format("createAssignmentAndRunOutputFaderSet Mutex timed out."));
                        FaderLayerAssignmentMutex.ReleaseMutex();
                        return;
                    }

                    mutexHeld = true;

                    // The output fader builder shares FaderLayerAssignment and its mutex with the
                    // input, bus-follow and VCA fader builders.
                    OutputOutputMappingObj myOutputMapping = ((MainSurfaceDm)Parent).O_O_MappingObj;

                    if (FaderLayerAssignment == null)
                    {
                        // A set created here starts with the name "OP Fader Layer Assignments",
                        // but on reuse it is renamed to "Fader Layer Assignments". Either name
                        // differs from the VCA name, so the next VCA call rebuilds.
                        FaderLayerAssignment = new AssignmentSet("OP Fader Layer Assignments", MySurfaceDM);
                    }
                    else
                    {
                        FaderLayerAssignment.DeActivateSet();
                        FaderLayerAssignment.ClearSet();
                        FaderLayerAssignment.Name = "Fader Layer Assignments";
                    }
                    // Unlike the input and bus-follow fader builders, this one does not call
                    // DisableFaders before activating the set.
                    createAssignmentAndRunOutputFaderSetExtracted(StartingChannelNumber, myOutputMapping);

                    FaderLayerAssignment.ActivateSet();

                    FaderLayerAssignmentMutex.ReleaseMutex();
                }
            }
            catch (Exception ex)
            {
                Logger.Write(string.Format("createAssignmentAndRunOutputFaderSet {0}", ex.StackTrace));
                if (mutexHeld) FaderLayerAssignmentMutex.ReleaseMutex();
            }
        }


        /// <summary>
        /// createAssignmentAndRunVcaFaderSet all 24 Output Fader controls.
        /// This is used to always re-assignment the first set from the previous layout that the 
        /// Fader layout was configured for.
        /// </summary>
        /// <param name="Bypass">If this flag is not set, this call cost a measurable cost.  This is used when you need to restore the
        /// layout on the layer after it was changed by the layer state machine.</params>
        public void createAssignmentAndRunVcaFaderSet(bool Bypass = false)
        {
            // The VCA builder does not check AudioRunningFlag, so it also runs while audio is
            // stopped.
            bool mutexHeld = false;
            try
            {
                if (!FaderLayerAssignmentMutex.WaitOne(TimeSpan.FromSeconds(5)))
                {
                    // The log message on timeout carries the bus-follow method's name rather than
                    // this method's.
                    Logger.Write(string.Format("createAssFollowBusRunFaderSet Mutex timed out."));
                    FaderLayerAssignmentMutex.ReleaseMutex();
                    return;
                }

                mutexHeld = true;

                // On first use the set is always built, with the faders disabled before filling
                // and activation.
                if (FaderLayerAssignment == null)
                {
                    FaderLayerAssignment = new AssignmentSet("VCA Layer Assignments", MySurfaceDM);
                    DisableFaders();
                    createAssignmentAndRunVcaFaderSetExtracted();
                    FaderLayerAssignment.ActivateSet();
                }
                else
                {
                    // An existing set is rebuilt only when it holds some other layout or when
                    // Bypass is true. Calling this twice in a row with Bypass false leaves the
                    // second call doing nothing but taking and releasing the mutex.
                    if ((FaderLayerAssignment.Name != "VCA Layer Assignments") || (Bypass == true))
                    {
                        FaderLayerAssignment.DeActivateSet();
                        FaderLayerAssignment.ClearSet();
                        // Storing the VCA name is what lets the next call recognise this layout
                        // and skip the rebuild.
                        FaderLayerAssignment.Name = "VCA Layer Assignments";

                        DisableFaders();

                        createAssignmentAndRunVcaFaderSetExtracted();

                        FaderLayerAssignment.ActivateSet();
                    }
                }

                // Release happens on both the rebuild and skip paths, because it sits outside the
                // name check.
                FaderLayerAssignmentMutex.ReleaseMutex();
            }
            catch (Exception ex)
            {
                Logger.Write(string.Format("createAssignmentAndRunVcaFaderSet {0}", ex.StackTrace));
                if (mutexHeld) FaderLayerAssignmentMutex.ReleaseMutex();
            }


        } // createAssignmentAndRunVcaFaderSet



        /// <summary>
        /// createAssignmentAndRunBusVcaFaderSet all 24 Output Bus Fader controls.
        /// Assignment is used to always re-assignment the first set from the previous layout that the 
        /// Fader layout was configured for.
        /// </summary>
        /// <param name="Bypass">If this flag is not set, this call cost a measurable cost.
        /// This is used when you need to restore the layout on the layer after it was changed by the layer state machine.</params>
        public void createAssignmentAndRunBusVcaFaderSet(bool Bypass = false)
        {
            // The bus VCA builder has no name check. It always clears and rebuilds the set,
            // whatever layout was there before and whatever value Bypass has.
            bool mutexHeld = false;
            try
            {
                if (!FaderLayerAssignmentMutex.WaitOne(TimeSpan.FromSeconds(5)))
                {
                    Logger.Write(string.Format("createAssignmentAndRunBusVcaFaderSet Mutex timed out."));
                    FaderLayerAssignmentMutex.ReleaseMutex();
                    return;
                }

                mutexHeld = true;

                if (FaderLayerAssignment == null)
                {
                    FaderLayerAssignment = new AssignmentSet("BusVCA Layer Assignments", MySurfaceDM);
                }
                else
                {
                    FaderLayerAssignment.DeActivateSet();
                    FaderLayerAssignment.ClearSet();
                    // A reused set is renamed, so a later createAssignmentAndRunVcaFaderSet sees a
                    // non-VCA name and rebuilds.
                    FaderLayerAssignment.Name = "BusVCA Layer Assignments";
                }

                // The faders are disabled before the set is refilled, unlike the input fader
                // builder, which disables them after filling.
                DisableFaders();

                createAssignmentAndRunBusVcaFaderSetExtracted();

                FaderLayerAssignment.ActivateSet();

                FaderLayerAssignmentMutex.ReleaseMutex();
            }
            catch (Exception ex)
            {
                Logger.Write(string.Format("createAssignmentAndRunBusVcaFaderSet {0}", ex.StackTrace));
                if (mutexHeld) FaderLayerAssignmentMutex.ReleaseMutex();
            }
        } // createAssignmentAndRunBusVcaFaderSet

        public void createAssignmentAndRunGEQ(ushort StartingChannelNumber, ushort OutputIndex, ushort Selected)
        {
            // The GEQ builder rebuilds FaderLayerAssignment under syncLock rather than
            // FaderLayerAssignmentMutex. It also does not check AudioRunningFlag.
            lock (syncLock)
            {
                OutputOutputMappingObj myOutputMapping = ((MainSurfaceDm)Parent).O_O_MappingObj;

                if (FaderLayerAssignment == null)
                {
                    FaderLayerAssignment = new AssignmentSet("GEQ Layer Assignments", MySurfaceDM);
                }
                else
                {
                    FaderLayerAssignment.DeActivateSet();
                    FaderLayerAssignment.ClearSet();
                    FaderLayerAssignment.Name = "GEQ Layer Assignments";
                }


                // A Selected value of 255 is replaced with 0, so the extracted builder always
                // receives a selection index. For example, a call with 255 builds the same layout
                // as a call with 0.
                if (Selected == 255)
                {
                    Selected = 0;
                }

                createAssignmentAndRunGEQExtracted(StartingChannelNumber, OutputIndex, Selected, myOutputMapping);

                // Activation happens inside the lock, so a second GEQ call cannot clear the set
                // while the first is activating it.
                FaderLayerAssignment.ActivateSet();
            }
        }


        /// <summary>
        /// Assignment Copy Select Layer for Input Controls for Custom Assignment Sections.
        /// Assignment (
        ///; Start        Create_Assignment ('C',Channel_Control(StartingChannelNumber,0),       str(Input_Control_Switch_Auto_CSL),CC_CustomInputSelectAssSection),
        ///; Start        Create_Assignment ('C',Channel_Control(StartingChannelNumber,1),       str(Input_Control_Switch_Man_CSL ), CC_CustomInputSelectAssSection),
        ///;
        ///; Start        Create_Assignment ('C',Channel_Control(StartingChannelNumber,CSL_BYPASS'POS),       str(Input_Control_Switch_Byp_CSL ), CC_CustomInputSelectAssSection),
        ///
        /// Start        Create_Assignment ('C',Channel_Control(StartingChannelNumber,CSL_INPUT'POS),        str(Input_Control_Switch_Inp_CSL ),CC_CustomInputSelectAssSection),   
        ///; Start        Create_Assignment ('C',Channel_Control(StartingChannelNumber,CSL_SIDE_CHAIN'POS),   str(Input_Control_Switch_SdC_CSL ), CC_CustomInputSelectAssSection));
        /// </summary>
        /// <param name="StartingChannelNumber"></params>
        public void createAssignmentandRunInputCopySelect(ushort StartingChannelNumber)
        {
            // This builder takes no mutex or lock and does not check AudioRunningFlag. It writes
            // InputSelectAssignment directly.
            InputOutputMappingObj MyInputMapping = ((MainSurfaceDm)Parent).I_O_MappingObj;


            if (InputSelectAssignment == null)
            {
                InputSelectAssignment = new AssignmentSet("Copy Select Input Layer Assignments", MySurfaceDM);

            }
            else
            {
                InputSelectAssignment.DeActivateSet();
                InputSelectAssignment.ClearSet();
            }



            // The loop runs over the same slot range as the other builders:
            // NumberOfMultiChannelSlots minus ScreenOffsett.
            for (ushort i = 0; i < BaseObject.NumberOfMultiChannelSlots - MySurfaceDM.ScreenOffsett; i++)
            {
                // The switch-name index normally equals the slot. On a left-side custom screen it
                // is shifted by ScreenOffsett. For example, with an offset of 8, slot 0 uses
                // LayerSelectSwNames[8].
                int LayerSelectSwNamesIndex = i;
                if (MySurfaceDM.CustomScreenSideIsLeft)
                    LayerSelectSwNamesIndex = i + MySurfaceDM.ScreenOffsett;

                // Unused channels get no switches at all. Each used channel gets five switch
                // entries: auto, bypass, input, manual and side chain.
                if (MyInputMapping.getMappedInputChannelFlag((ushort)(i + StartingChannelNumber)) != (ChannelModeTypeFlags)ChannelModeTypes.UnusedChannel)
                {

                    //Copy select layer is using name send to input Channel
                    //the name send to is now dependent on the physical screen location.
                    //for example ws610 will map the first 54 channels starting from 4
                    //using std control surface layers.

                    //But this layer will use the input physical screen as a starting point to send it names too.
                    InputSelectAssignment.AddAssignment(BaseObject.LayerSelectSwNames[LayerSelectSwNamesIndex],
                        BaseObject.SystemInputChannelNames[MyInputMapping.getMappedInputChannel((ushort)(i + StartingChannelNumber))],
                                                (ushort)SwitchDrv.SwitchId.InputControlAutoRefClCSL,
                                                (ushort)eSwitchCtlVal.CSL_AUTO,
                                                (ushort)eSwitchCtlVal.CSL_AUTO,
                                                eConnectionControlCodes.CC_InputChannelStereoPanCut, eEventMode.Swop);

                    InputSelectAssignment.AddAssignment(BaseObject.LayerSelectSwNames[LayerSelectSwNamesIndex],
                        BaseObject.SystemInputChannelNames[MyInputMapping.getMappedInputChannel((ushort)(i + StartingChannelNumber))],
                                                (ushort)SwitchDrv.SwitchId.InputControlBypassRefClCSL,
                                                (ushort)eSwitchCtlVal.CSL_BYPASS,
                                                (ushort)eSwitchCtlVal.CSL_BYPASS,
                                                eConnectionControlCodes.CC_InputChannelStereoPanCut, eEventMode.Swop);

                    InputSelectAssignment.AddAssignment(BaseObject.LayerSelectSwNames[LayerSelectSwNamesIndex],
                        BaseObject.SystemInputChannelNames[MyInputMapping.getMappedInputChannel((ushort)(i + StartingChannelNumber))],
                                                (ushort)SwitchDrv.SwitchId.InputControlInputRefClCSL,
                                                (ushort)eSwitchCtlVal.CSL_INPUT,
                                                (ushort)eSwitchCtlVal.CSL_INPUT,
                                                eConnectionControlCodes.CC_InputChannelStereoPanCut, eEventMode.Swop);

                    InputSelectAssignment.AddAssignment(BaseObject.LayerSelectSwNames[LayerSelectSwNamesIndex],
                        BaseObject.SystemInputChannelNames[MyInputMapping.getMappedInputChannel((ushort)(i + StartingChannelNumber))],
                                                (ushort)SwitchDrv.SwitchId.InputControlManRefClCSL,
                                                (ushort)eSwitchCtlVal.CSL_MAN,
                                                (ushort)eSwitchCtlVal.CSL_MAN,
                                                eConnectionControlCodes.CC_InputChannelStereoPanCut, eEventMode.Swop);

                    InputSelectAssignment.AddAssignment(BaseObject.LayerSelectSwNames[LayerSelectSwNamesIndex],
                        BaseObject.SystemInputChannelNames[MyInputMapping.getMappedInputChannel((ushort)(i + StartingChannelNumber))],
                                                (ushort)SwitchDrv.SwitchId.InputControlSideChainRefClCSL,
                                                (ushort)eSwitchCtlVal.CSL_SIDE_CHAIN,
                                                (ushort)eSwitchCtlVal.CSL_SIDE_CHAIN,
                                                eConnectionControlCodes.CC_InputChannelStereoPanCut, eEventMode.Swop);

                }
            } // for

            // Activation is skipped while AssignActive is true. In that case the new set is filled
            // but stays inactive.
            if (!AssignActive)
            {
                InputSelectAssignment.ActivateSet();
            }
        }



        /// <summary>
        /// ; Assignment (
        ///; Start        Create_Assignment ('C',Channel_Control(StartingChannelNumber, MAN_CSL'POS ),     TO_ASCIIZ(Output_Control_Switch_Auto_CSL ),CC_CustomOutputSelectAssSection),
        ///; Start        Create_Assignment ('C',Channel_Control(StartingChannelNumber, AUTO_CSL'POS),      TO_ASCIIZ(Output_Control_Switch_Man_CSL),CC_CustomOutputSelectAssSection),
        ///;
        ///;
        ///; Start        Create_Assignment ('C',Channel_Control(StartingChannelNumber, DELAY_CSL'POS),     TO_ASCIIZ(Output_Control_Switch_Dly_CSL ),CC_CustomOutputSelectAssSection),
        ///; Start        Create_Assignment ('C',Channel_Control(StartingChannelNumber, OUTPUT_CSL'POS),    TO_ASCIIZ(Output_Control_Switch_Out_CSL ),CC_CustomOutputSelectAssSection)
        ///; 
        ///); 
        /// </summary>
        /// <param name="StartingChannelNumber"></params>
        public void createAssignmentandRunOutputCopySelect(ushort StartingChannelNumber)
        {
            // The output copy-select builder reuses InputSelectAssignment, so it replaces any
            // input copy-select layout. A newly created set takes the output name.
            OutputOutputMappingObj myOutputMapping = ((MainSurfaceDm)Parent).O_O_MappingObj;


            if (InputSelectAssignment == null)
            {
                InputSelectAssignment = new AssignmentSet("Copy Select Ouput Layer Assignments", MySurfaceDM);

            }
            else
            {
                InputSelectAssignment.DeActivateSet();
                InputSelectAssignment.ClearSet();
            }



            // Output slots are not filtered for unused channels. Every slot adds five switch
            // entries: bypass, auto, delay, output and side chain.
            for (ushort i = 0; i < BaseObject.NumberOfMultiChannelSlots - MySurfaceDM.ScreenOffsett; i++)
            {

                // The switch-name index is shifted by ScreenOffsett on a left-side custom screen,
                // exactly as in the input copy-select builder.
                int LayerSelectSwNamesIndex = i;
                if (MySurfaceDM.CustomScreenSideIsLeft)
                    LayerSelectSwNamesIndex = i + MySurfaceDM.ScreenOffsett;

                // The bypass entry takes its display name from getSystemOutputChannelNames. The
                // other four entries use getScrollOrderOutputChannelNames.
                InputSelectAssignment.AddAssignment(BaseObject.LayerSelectSwNames[LayerSelectSwNamesIndex],
                                BaseObject.getSystemOutputChannelNames(myOutputMapping.getMappedOutputChannel((ushort)(i + StartingChannelNumber))),
                                (ushort)SwitchDrv.SwitchId.OutputControlBypassRefClCSL,
                                (ushort)eSwitchCtlVal.CSL_BYPASS,
                                (ushort)eSwitchCtlVal.CSL_BYPASS,
                                eConnectionControlCodes.CC_InputChannelStereoPanCut, eEventMode.Swop);

                InputSelectAssignment.AddAssignment(BaseObject.LayerSelectSwNames[LayerSelectSwNamesIndex],
                    getScrollOrderOutputChannelNames(myOutputMapping.getMappedOutputChannel((ushort)(i + StartingChannelNumber))),
                                                (ushort)SwitchDrv.SwitchId.OutputControlAutoRefClCSL,
                                                (ushort)eSwitchCtlVal.CSL_AUTO,
                                                (ushort)eSwitchCtlVal.CSL_AUTO,
                                                eConnectionControlCodes.CC_InputChannelStereoPanCut, eEventMode.Swop);

                InputSelectAssignment.AddAssignment(BaseObject.LayerSelectSwNames[LayerSelectSwNamesIndex],
                    getScrollOrderOutputChannelNames(myOutputMapping.getMappedOutputChannel((ushort)(i + StartingChannelNumber))),
                                                (ushort)SwitchDrv.SwitchId.OutputControlDlyRefClCSL,
                                                (ushort)eSwitchCtlVal.CSL_DLY,
                                                (ushort)eSwitchCtlVal.CSL_DLY,
                                                eConnectionControlCodes.CC_InputChannelStereoPanCut, eEventMode.Swop);

                InputSelectAssignment.AddAssignment(BaseObject.LayerSelectSwNames[LayerSelectSwNamesIndex],
                    getScrollOrderOutputChannelNames(myOutputMapping.getMappedOutputChannel((ushort)(i + StartingChannelNumber))),
                                                (ushort)SwitchDrv.SwitchId.OutputControlOutRefClCSL,
                                                (ushort)eSwitchCtlVal.CSL_OUT,
                                                (ushort)eSwitchCtlVal.CSL_OUT,
                                                eConnectionControlCodes.CC_InputChannelStereoPanCut, eEventMode.Swop);

                InputSelectAssignment.AddAssignment(BaseObject.LayerSelectSwNames[LayerSelectSwNamesIndex],
                    getScrollOrderOutputChannelNames(myOutputMapping.getMappedOutputChannel((ushort)(i + StartingChannelNumber))),
                                                (ushort)SwitchDrv.SwitchId.OutputControlSideChainRefClCSL,
                                                (ushort)eSwitchCtlVal.CSL_SIDE_CHAIN,
                                                (ushort)eSwitchCtlVal.CSL_SIDE_CHAIN,
                                                eConnectionControlCodes.CC_InputChannelStereoPanCut, eEventMode.Swop);

            }

            // Unlike the input copy-select builder, this one activates the set regardless of
            // AssignActive.
            InputSelectAssignment.ActivateSet();
        }

        #region EntryPoint Handler

        /// Main entrypoint method for all DSP Messages
        ///
        /// A thread will be launched to handle all incomming messages and call these methods
        /// DecodeMessage will be called the message will be decoded and the parameters will
        /// be stored in the dictionary list of the a object parameterset.
        ///  
        /// One based parameter array containing type and state of the Parameter
        /// Index 0 isn't used.
        /// 
        ///  SvFunctionMap.TryGetValue(Index, out ...(METHOD)); 
        ///  will deturmen which callback the SV will be linked too .
        ///  
        /// <param name="message">Returns the message</param>
        /// <returns>
        /// Returns 0 for now, but can be used to return error states.. Not implemented
        /// </returns>
        public override ushort EntryPointMessage(Message message)
        {
            try
            {
                // Data messages (SV updates) are decoded and then passed to the handler registered for
                // their SV ID. DataFloatMsg messages are only decoded, with no handler call. Every
                // other type goes to the base class.
                if (message.MessageType == eMsgType.DataMsg)
                {
                    // The SV ID is looked up in SvMap. If the ID is missing, TryGetValue leaves sv
                    // as null, and that null is what DecodeMessage receives.
                    StateVars sv;
                    ushort messageSvArrayIndex = message.SvParamID;
                    SvMap.TryGetValue((StateVariableIDs.LayerCtlSvIds)messageSvArrayIndex, out sv);
                    base.DecodeMessage(message, sv);
                    CommandHandler myCText;
                    // A handler is called only when one is registered for this SV ID. IDs without
                    // a handler are decoded and nothing else happens.
                    SvFunctionMap.TryGetValue(messageSvArrayIndex, out myCText);
                    // The handler receives the raw SV ID and runs on the calling thread, inside
                    // this try block.
                    if (myCText != null) myCText(messageSvArrayIndex);
                    return 0;
                }

                else if (message.MessageType == eMsgType.DataFloatMsg)
                {
                    StateVars sv;
                    ushort messageSvArrayIndex = message.SvParamID;
                    SvMap.TryGetValue((StateVariableIDs.LayerCtlSvIds)messageSvArrayIndex, out sv);
                    base.DecodeMessage(message, sv);
                    return 0;
                }

                // Non-data message types go to the base class, and its return value is ignored.
                base.EntryPointMessage(message);
            }
            catch (Exception ex)
            {
                // Any exception, from decoding or from a registered handler, is logged with this
                // object's Name and the full exception. Processing then continues and 0 is
                // returned.
                Logger.Write(string.Format("Can't find SV in this LayerController object {0}", Name));
                Logger.Write(ex.ToString());
            }
            // Every path returns 0, including data messages, base-class messages and caught
            // exceptions.
            return 0;
        }

        #endregion
    }
}
