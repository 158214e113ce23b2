/*
 * Builds and rebuilds the assignment sets that connect surface controls (faders, bus controls,
 * EQ/dynamics, top-bottom controls and layer select switches) to system channel data sources, and
 * starts layer processing. Most builders follow one sequence: take the set's mutex with a
 * five-second limit, create the set if it is null or else deactivate and clear it, add assignments
 * in a loop over channel slots offset by the starting channel, activate the set and release the
 * mutex. The input, output, VCA, BusVCA and GEQ fader layers all share FaderLayerAssignment, so
 * each replaces whichever of them was built last, and its Name records which builder filled it.
 */
using System;
using System.Runtime;
using System.Threading;

using Galritra;
using Galritra.Messages;

using Etype_MainSurface;

using Microsoft.Practices.EnterpriseLibrary.Logging;
using Galritra.Objects;

namespace Galritra.Objects
{
    /// <summary>
    /// layer control Class
    /// </summary>
    public partial class LayerControllerObj : SurfaceObject
        
    {
        /// <summary>
        /// Brings the surface's layers up: marks the controller as running, publishes the running
        /// value, processes the input section that matches this process's name, activates the
        /// current layer, swaps in the main layer switches, starts the window creation timer and
        /// then forces a full garbage collection.
        /// </summary>
        private void StartLayers()
        {
            // The flag is set before any layer work, so code that reads RunningFlag sees the
            // controller as running while the layers are still being built.
            RunningFlag = true;

            // The flash setup of the mute-all switch is applied only on one-to-one consoles; other
            // console types leave it unchanged.
            if (BaseObject.CDC_Consoletype == BaseObject.eCDC_ConsoleType.OneToOne)
                MuteAllSw.SetupFlashOnOff(SwitchDrv.SwitchFlash.DoubleFlash, SwitchDrv.SwitchFlash.OffNow);

            // The value is stored before NotifySubscriber is called so that subscribers reading
            // LeftSurfaceRunningSv on notification see 1.
            MySurfaceDM.LeftSurfaceRunningSv.Data = 1;
            MySurfaceDM.LeftSurfaceRunningSv.NotifySubscriber();

            // Initialise all layers
            if (MainWindow.LargeScreenSurface.MyMainWindows.ProcessParameters.IpProcessName == Globals.STR_RightSlaveSurfaceName ||
                MainWindow.LargeScreenSurface.MyMainWindows.ProcessParameters.IpProcessName == Globals.STR_RightMasterSurfaceName)
            {
                // A right master or right slave process processes the right input section. Each of
                // the two tests compares the same process name, so a name that matches neither
                // group runs no LayerProcessor call, and the steps below still run.
                LayerProcessor((int)SrvOscSection.RightInputNum);
            }

            if (MainWindow.LargeScreenSurface.MyMainWindows.ProcessParameters.IpProcessName == Globals.STR_LeftMasterSurfaceName ||
                MainWindow.LargeScreenSurface.MyMainWindows.ProcessParameters.IpProcessName == Globals.STR_LeftSlaveSurfaceName)
            {
                // A left master or left slave process processes the left input section.
                LayerProcessor((int)SrvOscSection.LeftInputNum);
            }

            // Runs after LayerProcessor so the current layer is activated once the section has
            // been processed.
            ActivateCurrentLayer(true);

            // Swaps the controls of the main layer switch section as the last layer step, before
            // the timer is started.
            SwapControls((int)Globals.SectionNumber.MainLayerSwitches);

            // The timer is started while DispatcherLock is held, so the start is ordered against
            // other code that takes the same lock.
            lock (MySurfaceDM.DispatcherLock)
                MySurfaceDM.WindowCreateTimer.Start();  // Start after half second delay to allow dictionary entry to clear

            // The first collection finds unreachable objects, WaitForPendingFinalizers blocks
            // until their finalizers have run, and the second collection reclaims the memory that
            // the finalized objects still held.
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();
        }

        private static int dummytask()
        {
            int dummy = 0;

            dummy++;

            return dummy;
        }

        /// <summary>
        /// Rebuilds the shared fader layer so that faders follow a range of busses.
        /// StartingBusNumber and MaxOutputChannels decide where the range ends, the fill is handed
        /// to the extracted helper, and the set is activated with the faders disabled. The method
        /// does nothing unless audio is running.
        /// </summary>
        public void createAssFollowBusRunFaderSet(int StartingBusNumber, int ChannelNumber)
        {
            // Tracks whether this call currently owns FaderLayerAssignmentMutex, so the catch
            // block releases it only when it was acquired and not yet released.
            bool mutexHeld = false;
            try
            {
                // With audio stopped the whole body is skipped: no mutex is taken and the existing
                // set is left as it was, active or not.
                if (MySurfaceDM.AudioRunningFlag)
                {
                    Console.WriteLine($"{nameof(createAssFollowBusRunFaderSet)} <<<");

                    // WaitOne returns false when another thread has held the fader layer mutex for
                    // the full five seconds; in that case the method logs and returns without
                    // changing the set.
                    if (!FaderLayerAssignmentMutex.WaitOne(TimeSpan.FromSeconds(5)))
                    {
                        Logger.Write($"{nameof(createAssFollowBusRunFaderSet)} Mutex timed out.");
                        FaderLayerAssignmentMutex.ReleaseMutex();
                        return;
                    }

                    mutexHeld = true;

                    // Both maps come from the parent surface data model. If Parent is not a
                    // MainSurfaceDm, the as cast yields null and the member access throws, which
                    // the catch block logs.
                    OutputOutputMappingObj myOutMapObj = (Parent as MainSurfaceDm).O_O_MappingObj;
                    InputOutputMappingObj myInMapObj = (Parent as MainSurfaceDm).I_O_MappingObj;

                    // The first call creates the set; later calls reuse the same object after
                    // DeActivateSet and ClearSet, so the set is no longer active while its
                    // assignments are replaced.
                    if (FaderLayerAssignment == null)
                    {
                        Console.WriteLine($"Create Fader Assignment Bus {StartingBusNumber} Assignments for Start Channel {ChannelNumber}");
                        FaderLayerAssignment = new AssignmentSet("Fader Layer Assignments", MySurfaceDM);
                    }
                    else
                    {
                        FaderLayerAssignment.DeActivateSet();
                        FaderLayerAssignment.ClearSet();
                        // The name is reset because the VCA, BusVCA and GEQ builders store their
                        // own names in this shared set, and createAssignmentAndRunVcaFaderSet
                        // compares Name to decide whether it must rebuild.
                        FaderLayerAssignment.Name = "Fader Layer Assignments";
                        Console.WriteLine($"ReCreate Fader Assignment Bus {StartingBusNumber} Assignments for Start Channel {ChannelNumber}");
                    }

                    // The value depends on the starting bus and the number of output channels.
                    // With StartingBusNumber 0 the range always runs to NumberOfMultiChannelSlots.
                    // With 16 it ends 8 slots earlier on a 24-output system. With any other start
                    // it ends 16 slots earlier on 24 outputs and 8 earlier on 40 outputs. For
                    // example, with 24 outputs and StartingBusNumber 8 the result is
                    // NumberOfMultiChannelSlots - 16.
                    int LastBusNumber;

                    if (StartingBusNumber == 0)
                        LastBusNumber = BaseObject.NumberOfMultiChannelSlots;
                    else if (StartingBusNumber == 16)     // Bus A8 Input Connections Only
                    {
                        // On a 24-output system, starting at bus 16 the range is cut by 8 slots;
                        // on any other output count it runs to the full slot count.
                        if (BaseObject.MaxOutputChannels == 24)
                            LastBusNumber = BaseObject.NumberOfMultiChannelSlots - 8; // Ends on Bus 8
                        else
                            LastBusNumber = BaseObject.NumberOfMultiChannelSlots;
                    }
                    else
                    {
                        // For starts other than 0 and 16 the cut depends on output count: 16 slots
                        // for 24 outputs, 8 slots for 40 outputs, none otherwise.
                        if (BaseObject.MaxOutputChannels == 24)
                            LastBusNumber = BaseObject.NumberOfMultiChannelSlots - 16; // Ends on Bus 16
                        else if (BaseObject.MaxOutputChannels == 40)
                            LastBusNumber = BaseObject.NumberOfMultiChannelSlots - 8;  // Ends with A8
                        else
                            LastBusNumber = BaseObject.NumberOfMultiChannelSlots;       // Bus A16 Connection Only
                    }

                    // The helper receives both mapping objects and the computed end so it can fill
                    // FaderLayerAssignment while the mutex is still held.
                    createAssFollowBusRunFaderSetExtracted(StartingBusNumber, ChannelNumber, myOutMapObj, myInMapObj, LastBusNumber);

                    // Faders are disabled after the set is filled and before it is activated.
                    DisableFaders();

                    FaderLayerAssignment.ActivateSet();
                    // Cleared before ReleaseMutex, so if the release itself throws, the catch
                    // block does not try to release a second time.
                    mutexHeld = false;
                    FaderLayerAssignmentMutex.ReleaseMutex();

                    Console.WriteLine($"{nameof(createAssFollowBusRunFaderSet)} >>>");
                }
            }
            catch (Exception e)
            {
                // Only the stack trace is logged, not the exception message; any exception thrown
                // inside the try block ends up here.
                Logger.Write($"{nameof(createAssFollowBusRunFaderSet)} {e.StackTrace}");
                if (mutexHeld)
                    FaderLayerAssignmentMutex.ReleaseMutex();
            }
        }

        /// <summary>
        /// Rebuilds the shared fader layer for input channels starting at StartingChannelNumber.
        /// Every fader's map is reset, the extracted helper adds the channel assignments, status
        /// assignments are appended, and the set is activated with the faders disabled. The method
        /// does nothing unless audio is running.
        /// </summary>
        public void createAssignmentAndRunInputFaderSet(int StartingChannelNumber)
        {
            // Same ownership flag as in the other builders: set true after WaitOne succeeds and
            // false just before the normal release.
            bool mutexHeld = false;
            try
            {
                if (MySurfaceDM.AudioRunningFlag)
                {
                    Console.WriteLine($"{nameof(createAssignmentAndRunInputFaderSet)} <<<");

                    if (!FaderLayerAssignmentMutex.WaitOne(TimeSpan.FromSeconds(5)))
                    {
                        Logger.Write($"{nameof(createAssignmentAndRunInputFaderSet)} Mutex timed out.");
                        FaderLayerAssignmentMutex.ReleaseMutex();
                        return;
                    }

                    mutexHeld = true;

                    InputOutputMappingObj myInMapObj = (Parent as MainSurfaceDm).I_O_MappingObj;

                    // The first call creates the set under the fader layer name; later calls
                    // deactivate, clear and rename the existing set so that the VCA builder's name
                    // test sees a non-VCA layer.
                    if (FaderLayerAssignment == null)
                    {
                        Console.WriteLine($"Create Fader Assignment Layer Assignments for Start Channel {StartingChannelNumber}");
                        FaderLayerAssignment = new AssignmentSet("Fader Layer Assignments", MySurfaceDM);
                    }
                    else
                    {
                        FaderLayerAssignment.DeActivateSet();
                        FaderLayerAssignment.ClearSet();
                        FaderLayerAssignment.Name = "Fader Layer Assignments";
                        Console.WriteLine($"ReCreate Fader Assignment Layer Assignments for Start Channel {StartingChannelNumber}");
                    }

                    // Each fader in faderArray is given map 0 before the new assignments are
                    // added, so no fader keeps the map of the layer that was shown before.
                    for (int x = 0; x < faderArray.Length; x++)
                    {
                        faderArray[x].UpdateMap(0);
                    }

                    // The channel assignments are added through the extracted helper, using the
                    // input-to-output map.
                    createAssignmentAndRunInputFaderSetExtracted(StartingChannelNumber, myInMapObj);

                    // The set is passed by ref, so the helper works on the FaderLayerAssignment
                    // field itself. The status assignments are added after the channel assignments
                    // and before activation.
                    AddAssignment_Status_to_Set(ref FaderLayerAssignment, false);

                    DisableFaders();

                    FaderLayerAssignment.ActivateSet();
                    mutexHeld = false;
                    FaderLayerAssignmentMutex.ReleaseMutex();

                    Console.WriteLine($"{nameof(createAssignmentAndRunInputFaderSet)} >>>");
                }
            }
            catch (Exception e)
            {
                Logger.Write($"{nameof(createAssignmentAndRunInputFaderSet)} {e.StackTrace}");
                if (mutexHeld)
                    FaderLayerAssignmentMutex.ReleaseMutex();
            }
        }

        /// <summary>
        /// Rebuilds the centre bus layer for input channels. It rewires the GEQ change handlers,
        /// then adds one Range assignment from each mapped system input to the bus control of its
        /// slot, and activates the set under CentreBusLayerAssignmentMutex. The method does nothing
        /// unless audio is running.
        /// </summary>
        public void createAssignmentAndRunInputBusses(int StartingChannelNumber)
        {
            bool mutexHeld = false;
            try
            {
                if (MySurfaceDM.AudioRunningFlag)
                {
                    Console.WriteLine($"{nameof(createAssignmentAndRunInputBusses)} <<<");

                    // The centre bus set has its own mutex, so this can run alongside the
                    // fader-layer builders but not alongside createAssignmentAndRunOutputBusses,
                    // which rebuilds the same set.
                    if (!CentreBusLayerAssignmentMutex.WaitOne(TimeSpan.FromSeconds(5)))
                    {
                        Logger.Write($"{nameof(createAssignmentAndRunInputBusses)} Mutex timed out.");
                        CentreBusLayerAssignmentMutex.ReleaseMutex();
                        return;
                    }

                    mutexHeld = true;

                    // Each handler is removed before it is added. Removing a handler that is not
                    // subscribed has no effect, so after any number of calls each handler is
                    // subscribed exactly once.
                    MySurfaceDM.GEQExtendedWnd.GEQCtrl.PropertyChanged -= GEQ_SelectedChannelChanged;
                    MySurfaceDM.GEQExtendedWnd.PropertyChanged -= GEQ_FaderUpdate;
                    MySurfaceDM.GEQExtendedWnd.GEQCtrl.PropertyChanged += GEQ_SelectedChannelChanged;
                    MySurfaceDM.GEQExtendedWnd.PropertyChanged += GEQ_FaderUpdate;

                    InputOutputMappingObj myInMapObj = (Parent as MainSurfaceDm).I_O_MappingObj;

                    // The first call creates the set; later calls deactivate and clear the
                    // existing one. Its name is not reset here, unlike the fader layer set.
                    if (CentreBusLayerAssignment == null)
                    {
                        Console.WriteLine($"Create Input Buses Assignment Layer Assignments for Start Channel {StartingChannelNumber}");
                        CentreBusLayerAssignment = new AssignmentSet("Bus Layer Assignments", MySurfaceDM);
                    }
                    else
                    {
                        CentreBusLayerAssignment.DeActivateSet();
                        CentreBusLayerAssignment.ClearSet();
                        Console.WriteLine($"ReCreate Input Buses Assignment Layer Assignments for Start Channel {StartingChannelNumber}");
                    }

                    int channelLinkDataEntries = InputChannelCtrlObjBus.ChannelLinkData.GetLength(0);
                    // The loop covers NumberOfMultiChannelSlots - ScreenOffsett slots. Slot x uses
                    // channel x + StartingChannelNumber both for the destination name and for the
                    // map lookup. For example, with StartingChannelNumber 16, slot 0 routes the
                    // system input that channel 16 is mapped to into InputChannelBusCltrNames[16].
                    // A slot whose channel is Unassigned gets no assignment at all, so its control
                    // receives no data from this set.
                    for (ushort x = 0; x < BaseObject.NumberOfMultiChannelSlots - MySurfaceDM.ScreenOffsett; x++)          // For each channel required.
                    {
                        //Only create assignments for upstream mapped channels. 
                        if (myInMapObj.getMappedInputChannelFlag((ushort)(x + StartingChannelNumber)) != ChannelModeTypeFlags.Unassigned)
                            CentreBusLayerAssignment.AddAssignment(
                                                 BaseObject.InputChannelBusCltrNames[x + StartingChannelNumber],              // Control destination
                                                 BaseObject.SystemInputChannelNames[(int)myInMapObj.getMappedInputChannel((ushort)(x + StartingChannelNumber))], // Surface data Source
                                                 0,                                                                           // Starting Destination Address Extension                
                                                 0,                                                                           // Extension Range	                
                                                 0,                                                                           // Starting Source Address Extension
                                                 Message.eConnectionControlCodes.Range,                                       // Connection Mode
                                                 Message.eEventMode.ON_CHANGE);
                    }
                    // Activation happens only after every slot has been checked, so the set is
                    // never active while it is only partly filled.
                    CentreBusLayerAssignment.ActivateSet();
                    mutexHeld = false;
                    CentreBusLayerAssignmentMutex.ReleaseMutex();

                    Console.WriteLine($"{nameof(createAssignmentAndRunInputBusses)} >>>");
                }
            }
            catch (Exception e)
            {
                Logger.Write($"{nameof(createAssignmentAndRunInputBusses)} {e.StackTrace}");
                if (mutexHeld)
                    CentreBusLayerAssignmentMutex.ReleaseMutex();
            }
        }

        /// <summary>
        /// Rebuilds the EQ and dynamics layer for input channels. Each mapped input channel's
        /// control is fed from its mapped system input in RangeSelected mode. The set is guarded by
        /// EqDynamicsControlLayerAssignmentMutex and shared with
        /// createAssignmentAndRunOutputEqDynamics, so each build replaces the other.
        /// </summary>
        public void createAssignmentAndRunInputEqDynamics(int StartingChannelNumber)
        {
            bool mutexHeld = false;
            try
            {
                if (MySurfaceDM.AudioRunningFlag)
                {
                    Console.WriteLine($"{nameof(createAssignmentAndRunInputEqDynamics)} <<<");

                    // Shares its mutex with the output EQ/dynamics builder, because both fill
                    // EqDynamicsControlLayerAssignment.
                    if (!EqDynamicsControlLayerAssignmentMutex.WaitOne(TimeSpan.FromSeconds(5)))
                    {
                        Logger.Write($"{nameof(createAssignmentAndRunInputEqDynamics)} Mutex timed out.");
                        EqDynamicsControlLayerAssignmentMutex.ReleaseMutex();
                        return;
                    }

                    mutexHeld = true;

                    InputOutputMappingObj myInOutMapObj = (Parent as MainSurfaceDm).I_O_MappingObj;

                    // The first call creates the set; later calls deactivate and clear the
                    // existing set, whichever builder created it, and keep its current name.
                    if (EqDynamicsControlLayerAssignment == null)
                    {
                        Console.WriteLine($"Create Input Gain Assignment Layer Assignments for Start Channel {StartingChannelNumber}");
                        EqDynamicsControlLayerAssignment = new AssignmentSet("IP Gain Layer Assignments", MySurfaceDM);
                    }
                    else
                    {
                        EqDynamicsControlLayerAssignment.DeActivateSet();
                        EqDynamicsControlLayerAssignment.ClearSet();
                        Console.WriteLine($"ReCreate Input Gain Assignment Layer Assignments for Start Channel {StartingChannelNumber}");
                    }

                    // Same slot range as the bus builder: NumberOfMultiChannelSlots -
                    // ScreenOffsett slots, with channel x + StartingChannelNumber. Channels whose
                    // mapping flag is Unassigned are skipped.
                    for (ushort x = 0; x < BaseObject.NumberOfMultiChannelSlots - (ushort)MySurfaceDM.ScreenOffsett; x++)          // For each channel required.
                    {
                        //Only create assignments for upstream mapped channels. 
                        if (myInOutMapObj.getMappedInputChannelFlag((ushort)(x + StartingChannelNumber)) != ChannelModeTypeFlags.Unassigned)
                        {
                            // Differs from the bus layer only in the destination name array
                            // (InputChannelCltrNames) and the RangeSelected connection mode.
                            EqDynamicsControlLayerAssignment.AddAssignment(
                                                 BaseObject.InputChannelCltrNames[x + StartingChannelNumber],                                       // Control destination
                                                 BaseObject.SystemInputChannelNames[(int)myInOutMapObj.getMappedInputChannel((ushort)(x + StartingChannelNumber))],  // Surface data Source
                                                 0,                                                                                             // Starting Destination Address Extension                
                                                 0,                                                                                               // Extension Range	                
                                                 0,                                                                        // Starting Source Address Extension
                                                 Message.eConnectionControlCodes.RangeSelected,                                             // Connection Mode
                                                 Message.eEventMode.ON_CHANGE);
                        }
                    }

                    // Activated once the loop over all slots has finished, then the mutex is
                    // released.
                    EqDynamicsControlLayerAssignment.ActivateSet();
                    mutexHeld = false;
                    EqDynamicsControlLayerAssignmentMutex.ReleaseMutex();

                    Console.WriteLine($"{nameof(createAssignmentAndRunInputEqDynamics)} >>>");
                }
            }
            catch (Exception e)
            {
                Logger.Write($"{nameof(createAssignmentAndRunInputEqDynamics)} {e.StackTrace}");
                if (mutexHeld)
                    EqDynamicsControlLayerAssignmentMutex.ReleaseMutex();
            }
        }

        /// <summary>
        /// Rebuilds the top-bottom layer for input channels. Each mapped channel gets one
        /// assignment from its own system input, and each stereo-left channel gets a second
        /// assignment from the next system input. PanDisabled chooses the connection mode of the
        /// first assignment. The method does nothing unless audio is running.
        /// </summary>
        public void createAssignmentAndRunInputTopBottomSet(int StartingChannelNumber, bool PanDisabled = false)
        {
            bool mutexHeld = false;
            try
            {
                if (MySurfaceDM.AudioRunningFlag)
                {
                    Console.WriteLine($"{nameof(createAssignmentAndRunInputTopBottomSet)} <<<");

                    if (!TopBottomControlLayerAssignmentMutex.WaitOne(TimeSpan.FromSeconds(5)))
                    {
                        Logger.Write($"{nameof(createAssignmentAndRunInputTopBottomSet)} Mutex timed out.");
                        TopBottomControlLayerAssignmentMutex.ReleaseMutex();
                        return;
                    }

                    mutexHeld = true;

                    InputOutputMappingObj myInOutMapObj = (Parent as MainSurfaceDm).I_O_MappingObj;

                    // The first call creates the set without logging; later calls deactivate,
                    // clear and log.
                    if (TopBottomControlLayerAssignment == null)
                        TopBottomControlLayerAssignment = new AssignmentSet("Top-Bottom IP Gain Layer Assignments", MySurfaceDM);
                    else
                    {
                        TopBottomControlLayerAssignment.DeActivateSet();
                        TopBottomControlLayerAssignment.ClearSet();
                        Console.WriteLine($"Top-Bottom IP Gain Layer Assignments for Start Channel {StartingChannelNumber}");
                    }

                    // AbsSymmetrical by default; with PanDisabled true every per-channel
                    // assignment uses RelSelected instead. The second, stereo-left assignment
                    // always uses AbsSelected.
                    Message.eConnectionControlCodes cntrlCode = Message.eConnectionControlCodes.AbsSymmetrical;
                    if (PanDisabled)
                        cntrlCode = Message.eConnectionControlCodes.RelSelected;

                    // Loops over NumberOfMultiChannelSlots - ScreenOffsett slots. Both
                    // mapping-flag tests inside read channel x + StartingChannelNumber.
                    for (ushort x = 0; x < BaseObject.NumberOfMultiChannelSlots - MySurfaceDM.ScreenOffsett; x++)          // For each channel required.
                    {
                        //Only create assignments for upstream mapped channels. 
                        if (myInOutMapObj.getMappedInputChannelFlag((ushort)(x + StartingChannelNumber)) != ChannelModeTypeFlags.Unassigned)
                            TopBottomControlLayerAssignment.AddAssignment(
                                                 BaseObject.InputChannelCltrNames[x + StartingChannelNumber],                                       // Control destination
                                                 BaseObject.SystemInputChannelNames[(int)myInOutMapObj.getMappedInputChannel((ushort)(x + StartingChannelNumber))],  // Surface data Source
                                                 0,                                                                                               // Starting Destination Address Extension                
                                                 0,                                                                                               // Extension Range	                
                                                 0,                                                                        // Starting Source Address Extension
                                                  cntrlCode,                                                                                      // Connection Mode Absolute controller is attached to (paired with R) else relative select.
                                                 Message.eEventMode.ON_CHANGE);

                        // StereoLeft is not Unassigned, so a stereo-left channel always gets both
                        // the assignment above and this one. For example, if the channel maps to
                        // system input 6, this assignment takes its source from
                        // SystemInputChannelNames[7], with destination extension 2, range 2 and
                        // source extension 2.
                        if (myInOutMapObj.getMappedInputChannelFlag((ushort)(x + StartingChannelNumber)) == ChannelModeTypeFlags.StereoLeft)
                        {
                            // The mapped index is read once here so the source name can be taken
                            // from the entry right after it.
                            int indexNum = (int)myInOutMapObj.getMappedInputChannel((ushort)(x + StartingChannelNumber));
                            TopBottomControlLayerAssignment.AddAssignment(
                                                                          BaseObject.InputChannelCltrNames[x + StartingChannelNumber],    // Control destination (inpt Ch Pan Ctrl)
                                                                          BaseObject.SystemInputChannelNames[indexNum + 1],               // Surface data Source (Matching FT Input Controllers)
                                                                          2,                                                              // Starting Destination Address Extension                (gain)
                                                                          2,                                                              // Extension Range	                
                                                                          2,                                                              // Starting Source Address Extension
                                                                         Message.eConnectionControlCodes.AbsSelected,                     // Map local channel Eq Select of Left to this Right.
                                                                         Message.eEventMode.ON_CHANGE);
                        }
                    }

                    // Activated after both kinds of assignment have been added for every slot.
                    TopBottomControlLayerAssignment.ActivateSet();
                    mutexHeld = false;
                    TopBottomControlLayerAssignmentMutex.ReleaseMutex();

                    Console.WriteLine($"createAssignmentAndRunInputTopBottomSet >>>");
                }
            }
            catch (Exception e)
            {
                Logger.Write($"createAssignmentAndRunInputTopBottomSet {e.StackTrace}");
                if (mutexHeld)
                    TopBottomControlLayerAssignmentMutex.ReleaseMutex();
            }
        }

        public void createAssignmentAndRunOutputTopBottomSet(int StartingChannelNumber)
        {
            if (MySurfaceDM.AudioRunningFlag)
            {
                TopBottomControlLayerAssignmentMutex.WaitOne();
                TopBottomControlLayerAssignmentMutex.ReleaseMutex();
            }
        }

        /// <summary>
        /// Rebuilds the EQ and dynamics layer for output channels. For each slot it adds one
        /// AbsSelected assignment per row of OutputChannelCtrlObj.ChannelLinkData. Output channels
        /// are not filtered by mapping, so every slot gets its assignments. It shares
        /// EqDynamicsControlLayerAssignment and its mutex with the input EQ/dynamics builder.
        /// </summary>
        public void createAssignmentAndRunOutputEqDynamics(int StartingChannelNumber)
        {
            bool mutexHeld = false;
            try
            {
                if (MySurfaceDM.AudioRunningFlag)
                {
                    Console.WriteLine($"{nameof(createAssignmentAndRunOutputEqDynamics)} <<<");

                    if (!EqDynamicsControlLayerAssignmentMutex.WaitOne(TimeSpan.FromSeconds(5)))
                    {
                        Logger.Write($"{nameof(createAssignmentAndRunOutputEqDynamics)} Mutex timed out.");
                        EqDynamicsControlLayerAssignmentMutex.ReleaseMutex();
                        return;
                    }

                    mutexHeld = true;

                    // Output channels are resolved through the output-to-output map, not the input
                    // map used by the input builders.
                    OutputOutputMappingObj myOutMapObj = (Parent as MainSurfaceDm).O_O_MappingObj;

                    // The first call creates the set with an output name; later calls deactivate
                    // and clear the existing set and keep its current name.
                    if (EqDynamicsControlLayerAssignment == null)
                    {
                        Console.WriteLine($"Create Input Gain Assignment Layer Assignments for Start Channel {StartingChannelNumber}");
                        EqDynamicsControlLayerAssignment = new AssignmentSet("OP Gain Layer Assignments", MySurfaceDM);
                    }
                    else
                    {
                        EqDynamicsControlLayerAssignment.DeActivateSet();
                        EqDynamicsControlLayerAssignment.ClearSet();
                        Console.WriteLine($"ReCreate Input Gain Assignment Layer Assignments for Start Channel {StartingChannelNumber}");
                    }

                    // The number of rows in ChannelLinkData sets how many assignments each slot
                    // gets. For example, 3 rows over 16 slots give 48 assignments.
                    int channelLinkDataEntries = OutputChannelCtrlObj.ChannelLinkData.GetLength(0);
                    for (ushort x = 0; x < BaseObject.NumberOfMultiChannelSlots - MySurfaceDM.ScreenOffsett; x++)
                    {
                        for (int y = 0; y < channelLinkDataEntries; y++)
                        {
                            // The source name comes from getScrollOrderOutputChannelNames for the
                            // mapped output channel. Row y supplies the destination extension from
                            // column 0, the source extension from column 1 and the range from
                            // column 2.
                            EqDynamicsControlLayerAssignment.AddAssignment(
                                         BaseObject.getOutputChannelCltrNames((ushort)(x + StartingChannelNumber)),          // Control destination
                                         getScrollOrderOutputChannelNames(myOutMapObj.getMappedOutputChannel((ushort)(x + StartingChannelNumber))),               // Surface data Source
                                         OutputChannelCtrlObj.ChannelLinkData[y, 0],                                        // Starting Destination Address Extension
                                         OutputChannelCtrlObj.ChannelLinkData[y, 2],                                        // Extension Range
                                         OutputChannelCtrlObj.ChannelLinkData[y, 1],  // Starting Source Address Extension
                                         Message.eConnectionControlCodes.AbsSelected,                                       // Map local channel Eq Select to all channels.
                                         Message.eEventMode.ON_CHANGE);
                        }
                    }
                    // Activated after every slot and row has been added, then the mutex is
                    // released.
                    EqDynamicsControlLayerAssignment.ActivateSet();
                    mutexHeld = false;
                    EqDynamicsControlLayerAssignmentMutex.ReleaseMutex();

                    Console.WriteLine($"{nameof(createAssignmentAndRunOutputEqDynamics)} >>>");
                }
            }
            catch (Exception e)
            {
                Logger.Write($"{nameof(createAssignmentAndRunOutputEqDynamics)} {e.StackTrace}");
                if (mutexHeld)
                    EqDynamicsControlLayerAssignmentMutex.ReleaseMutex();
            }
        }

        /// <summary>
        /// Rebuilds the centre bus layer for output channels. For each slot, each output bus and
        /// each ChannelLinkData row it adds one AbsSelected assignment, with the extensions shifted
        /// by 4 for each bus. It shares CentreBusLayerAssignment and its mutex with
        /// createAssignmentAndRunInputBusses.
        /// </summary>
        public void createAssignmentAndRunOutputBusses(int StartingChannelNumber)
        {
            bool mutexHeld = false;
            try
            {
                if (MySurfaceDM.AudioRunningFlag)
                {
                    Console.WriteLine($"{nameof(createAssignmentAndRunOutputBusses)} <<<");

                    // The same mutex as the input bus builder, because both methods rebuild
                    // CentreBusLayerAssignment.
                    if (!CentreBusLayerAssignmentMutex.WaitOne(TimeSpan.FromSeconds(5)))
                    {
                        Logger.Write($"{nameof(createAssignmentAndRunOutputBusses)} Mutex timed out.");
                        CentreBusLayerAssignmentMutex.ReleaseMutex();
                        return;
                    }

                    mutexHeld = true;

                    OutputOutputMappingObj myOutMapObj = (Parent as MainSurfaceDm).O_O_MappingObj;

                    // The first call creates the bus set; later calls deactivate and clear the
                    // existing set, which may have been built for inputs.
                    if (CentreBusLayerAssignment == null)
                    {
                        Console.WriteLine($"Create Op Buses Assignment Layer Assignments for Start Channel {StartingChannelNumber}");
                        CentreBusLayerAssignment = new AssignmentSet("Bus Layer Assignments", MySurfaceDM);
                    }
                    else
                    {
                        CentreBusLayerAssignment.DeActivateSet();
                        CentreBusLayerAssignment.ClearSet();
                        Console.WriteLine($"ReCreate Input Buses Assignment Layer Assignments for Start Channel {StartingChannelNumber}");
                    }

                    int channelLinkDataEntries = OutputChannelCtrlObjBus.ChannelLinkData.GetLength(0);
                    // The number of assignments is slots × MaxOutputChannels × ChannelLinkData
                    // rows. Every combination is added, because output slots are not filtered by
                    // mapping.
                    for (ushort x = 0; x < BaseObject.NumberOfMultiChannelSlots - MySurfaceDM.ScreenOffsett; x++)          // For each channel required.
                        for (int y = 0; y < BaseObject.MaxOutputChannels; y++)  // For each output bus.
                            for (int z = 0; z < channelLinkDataEntries; z++)
                            {
                                // Each bus y moves all three extensions by y * 4. For example, a
                                // row whose column 0 is 10 gives a destination extension of 10 for
                                // bus 0 and 18 for bus 2. The range and the source extension both
                                // come from column 1. The ushort casts wrap any sum above 65535.
                                CentreBusLayerAssignment.AddAssignment(
                                     BaseObject.getOutputChannelBusCltrNames((ushort)(x + StartingChannelNumber)),          // Control destination
                                     getScrollOrderOutputChannelNames(myOutMapObj.getMappedOutputChannel((ushort)(x + StartingChannelNumber))),               // Surface data Source
                                     (ushort)(OutputChannelCtrlObjBus.ChannelLinkData[z, 0] + y * 4),                                        // Starting Destination Address Extension
                                     (ushort)(OutputChannelCtrlObjBus.ChannelLinkData[z, 1] + y * 4),                                        // Extension Range
                                     (ushort)(OutputChannelCtrlObjBus.ChannelLinkData[z, 1] + y * 4), // Starting Source Address Extension
                                     Message.eConnectionControlCodes.AbsSelected,                                                            // All Busses vca are linked. Only the selected Output Channel is relevant.
                                                                                                                                             // Source address can be used as the selected output channel index.
                                     Message.eEventMode.ON_CHANGE);
                            }

                    // Activated after all three loops have finished, then the mutex is released.
                    CentreBusLayerAssignment.ActivateSet();
                    mutexHeld = false;
                    CentreBusLayerAssignmentMutex.ReleaseMutex();

                    Console.WriteLine($"{nameof(createAssignmentAndRunOutputBusses)} >>>");
                }
            }
            catch (Exception e)
            {
                Logger.Write($"{nameof(createAssignmentAndRunOutputBusses)} {e.StackTrace}");
                if (mutexHeld)
                    CentreBusLayerAssignmentMutex.ReleaseMutex();
            }
        }

        /// <summary>
        /// Rebuilds the shared fader layer for output channels through the extracted helper, using
        /// the output-to-output map. Unlike the input fader builder it does not reset fader maps or
        /// disable faders before activating. The method does nothing unless audio is running.
        /// </summary>
        public void createAssignmentAndRunOutputFaderSet(int StartingChannelNumber)
        {
            bool mutexHeld = false;
            try
            {
                if (MySurfaceDM.AudioRunningFlag)
                {
                    Console.WriteLine($"{nameof(createAssignmentAndRunOutputFaderSet)} <<<");

                    if (!FaderLayerAssignmentMutex.WaitOne(TimeSpan.FromSeconds(5)))
                    {
                        Logger.Write($"{nameof(createAssignmentAndRunOutputFaderSet)} Mutex timed out.");
                        FaderLayerAssignmentMutex.ReleaseMutex();
                        return;
                    }

                    mutexHeld = true;

                    OutputOutputMappingObj myOutMapObj = (Parent as MainSurfaceDm).O_O_MappingObj;

                    // A newly created set is named "OP Fader Layer Assignments", while a rebuilt
                    // one is renamed "Fader Layer Assignments". Neither name matches the VCA name,
                    // so the next VCA call rebuilds in both cases.
                    if (FaderLayerAssignment == null)
                    {
                        Console.WriteLine($"Create Fader Assignment Layer Assignments for Start Channel {StartingChannelNumber}");
                        FaderLayerAssignment = new AssignmentSet("OP Fader Layer Assignments", MySurfaceDM);
                    }
                    else
                    {
                        FaderLayerAssignment.DeActivateSet();
                        FaderLayerAssignment.ClearSet();
                        FaderLayerAssignment.Name = "Fader Layer Assignments";
                        Console.WriteLine($"ReCreate Fader Assignment Layer Assignments for Start Channel {StartingChannelNumber}");
                    }

                    // The fill is handed to the helper while the mutex is still held; activation
                    // follows directly after it.
                    createAssignmentAndRunOutputFaderSetExtracted(StartingChannelNumber, myOutMapObj);

                    FaderLayerAssignment.ActivateSet();
                    mutexHeld = false;
                    FaderLayerAssignmentMutex.ReleaseMutex();

                    Console.WriteLine($"{nameof(createAssignmentAndRunOutputFaderSet)} >>>");
                }
            }
            catch (Exception e)
            {
                Logger.Write($"{nameof(createAssignmentAndRunOutputFaderSet)} {e.StackTrace}");
                if (mutexHeld)
                    FaderLayerAssignmentMutex.ReleaseMutex();
            }
        }

        /// <summary>
        /// Builds the VCA fader layer in the shared fader set. Unlike the channel builders it does
        /// not check AudioRunningFlag. It rebuilds only when the set does not exist, holds another
        /// layer (its Name differs), or Bypass is true. Otherwise the mutex is taken and released
        /// and the set is left active as it was. For example, two calls in a row without Bypass
        /// build the set once.
        /// </summary>
        public void createAssignmentAndRunVcaFaderSet(Boolean Bypass = false)
        {
            bool mutexHeld = false;
            try
            {
                if (!FaderLayerAssignmentMutex.WaitOne(TimeSpan.FromSeconds(5)))
                {
                    Logger.Write($"{nameof(createAssignmentAndRunVcaFaderSet)} Mutex timed out.");
                    FaderLayerAssignmentMutex.ReleaseMutex();
                    return;
                }

                mutexHeld = true;

                // Both branches do the same work in the same order: disable the faders, fill the
                // set with the extracted helper, then activate it. The second branch first
                // deactivates, clears and renames the existing set.
                if (FaderLayerAssignment == null)
                {
                    Console.WriteLine($"Create VCA Fader Assignment Layer Assignment");
                    FaderLayerAssignment = new AssignmentSet("VCA Layer Assignments", MySurfaceDM);

                    DisableFaders();

                    createAssignmentAndRunVcaFaderSetExtracted();

                    FaderLayerAssignment.ActivateSet();
                }
                else
                 if (FaderLayerAssignment.Name != "VCA Layer Assignments" || Bypass)
                {
                    Console.WriteLine($"ReCreate VCA Fader Assignment Layer Assignments");
                    FaderLayerAssignment.DeActivateSet();
                    FaderLayerAssignment.ClearSet();
                    FaderLayerAssignment.Name = "VCA Layer Assignments";

                    DisableFaders();

                    createAssignmentAndRunVcaFaderSetExtracted();

                    FaderLayerAssignment.ActivateSet();
                }

                // Reached on every path through the try block, including the one where no rebuild
                // was needed, so the mutex taken above is always released here.
                mutexHeld = false;
                FaderLayerAssignmentMutex.ReleaseMutex();
            }
            catch (Exception e)
            {
                Logger.Write($"{nameof(createAssignmentAndRunVcaFaderSet)} {e.StackTrace}");
                if (mutexHeld)
                    FaderLayerAssignmentMutex.ReleaseMutex();
            }
        }

        /// <summary>
        /// A new BusVCA set is created, filled and activated here; an existing set is rebuilt.
        /// </summary>
        public void createAssignmentAndRunBusVcaFaderSet(Boolean Bypass = false)
        {
            // Unlike the VCA builder there is no name test, so every successful call deactivates,
            // clears, renames and refills the shared set.
            bool mutexHeld = false;
            try
            {
                if (!FaderLayerAssignmentMutex.WaitOne(TimeSpan.FromSeconds(5)))
                {
                    Logger.Write($"{nameof(createAssignmentAndRunBusVcaFaderSet)} Mutex timed out.");
                    FaderLayerAssignmentMutex.ReleaseMutex();
                    return;
                }

                mutexHeld = true;

                if (FaderLayerAssignment == null)
                {
                    Console.WriteLine($"Create BusVCA Fader Assignment Layer Assignment");
                    FaderLayerAssignment = new AssignmentSet("BusVCA Layer Assignments", MySurfaceDM);
                }
                else
                {
                    Console.WriteLine($"ReCreate BusVCA Fader Assignment Layer Assignments");
                    FaderLayerAssignment.DeActivateSet();
                    FaderLayerAssignment.ClearSet();
                    FaderLayerAssignment.Name = "BusVCA Layer Assignments";
                }

                // Faders are disabled before the set is filled and activated, the same order as in
                // the VCA builder.
                DisableFaders();

                createAssignmentAndRunBusVcaFaderSetExtracted();

                FaderLayerAssignment.ActivateSet();

                mutexHeld = false;
                FaderLayerAssignmentMutex.ReleaseMutex();
            }
            catch (Exception e)
            {
                Logger.Write($"{nameof(createAssignmentAndRunBusVcaFaderSet)} {e.StackTrace}");
                if (mutexHeld)
                    FaderLayerAssignmentMutex.ReleaseMutex();
            }
        }
        
        /// <summary>
        /// Builds the GEQ layer in the shared fader set. It serialises through syncLock, not
        /// FaderLayerAssignmentMutex, so it is ordered only against other code that locks syncLock.
        /// It has no try/catch and no AudioRunningFlag check, so exceptions reach the caller; the
        /// lock statement still releases syncLock when that happens.
        /// </summary>
        public void createAssignmentAndRunGEQ(ushort StartingChannelNumber, ushort OutputIndex, ushort Selected)
        {
            lock (syncLock)
            {
                OutputOutputMappingObj myOutMapObj = (Parent as MainSurfaceDm).O_O_MappingObj;

                // The first call creates the set under the GEQ name; later calls deactivate, clear
                // and rename it. After the rename, the VCA builder rebuilds on its next call.
                if (FaderLayerAssignment == null)
                {
                    Console.WriteLine($"Create GEQ Fader Assignment Layer Assignment for Start Channel {StartingChannelNumber}");
                    FaderLayerAssignment = new AssignmentSet("GEQ Layer Assignments", MySurfaceDM);
                }
                else
                {
                    FaderLayerAssignment.DeActivateSet();
                    FaderLayerAssignment.ClearSet();
                    FaderLayerAssignment.Name = "GEQ Layer Assignments";
                    Console.WriteLine($"ReCreate GEQ Fader Assignment Layer Assignments for Start Channel {StartingChannelNumber}");
                }

                // A Selected value of 255 is passed on to the helper as 0; every other value is
                // passed unchanged.
                if (Selected == 255)
                    Selected = 0;

                createAssignmentAndRunGEQExtracted(StartingChannelNumber, OutputIndex, Selected, myOutMapObj);

                // Activated inside the lock, so the set is never handed over half-built to other
                // holders of syncLock.
                FaderLayerAssignment.ActivateSet();
            }

        }

        /// <summary>
        /// Builds the copy-select layer: for each mapped input channel it adds five AbsSelected
        /// assignments from that channel's system input to one layer select switch. It takes no
        /// lock and does not check AudioRunningFlag. It activates the set only when AssignActive is
        /// false.
        /// </summary>
        public void createAssignmentandRunInputCopySelect(ushort StartingChannelNumber)
        {
            InputOutputMappingObj myInMapObj = (Parent as MainSurfaceDm).I_O_MappingObj;

            // The first call creates the set; later calls deactivate and clear it. After this a
            // rebuilt set is inactive until the activation step at the end.
            if (InputSelectAssignment == null)
                InputSelectAssignment = new AssignmentSet("Copy Select Input Layer Assignments", MySurfaceDM);
            else
            {
                InputSelectAssignment.DeActivateSet();
                InputSelectAssignment.ClearSet();
            }

            // Loops over NumberOfMultiChannelSlots - ScreenOffsett slots. The channel lookups use
            // x + StartingChannelNumber, while the destination switch index y is computed
            // separately below.
            for (ushort x = 0; x < BaseObject.NumberOfMultiChannelSlots - MySurfaceDM.ScreenOffsett; x++)
            {
                int y = x;
                // When the custom screen side is left, the switch index is shifted by
                // ScreenOffsett. For example, with an offset of 8, slot 0 drives
                // LayerSelectSwNames[8]; otherwise slot 0 drives LayerSelectSwNames[0].
                if (MySurfaceDM.CustomScreenSideIsLeft) y = x + MySurfaceDM.ScreenOffsett;

                //Only create assignments for upstream mapped channels. 
                if (myInMapObj.getMappedInputChannelFlag((ushort)(x + StartingChannelNumber)) != ChannelModeTypeFlags.Unassigned)
                {
                    // The five assignments share the same switch and source. They differ only in
                    // the destination extension and the range/source extension pair given on each
                    // call.
                    InputSelectAssignment.AddAssignment(BaseObject.LayerSelectSwNames[y],                       // Control destination
                                        BaseObject.SystemInputChannelNames[(int)myInMapObj.getMappedInputChannel((ushort)(x + StartingChannelNumber))],  // Surface data Source
                                        587,                                                                         // Starting Destination Address Extension                Eq Control
                                        2,                                                                           // Extension Range	                
                                        2,                                                                           // Starting Source Address Extension
                                        Message.eConnectionControlCodes.AbsSelected,                                 // Connection Mode
                                        Message.eEventMode.ON_CHANGE);

                    InputSelectAssignment.AddAssignment(BaseObject.LayerSelectSwNames[y],                       // Control destination
                                        BaseObject.SystemInputChannelNames[(int)myInMapObj.getMappedInputChannel((ushort)(x + StartingChannelNumber))],  // Surface data Source
                                            591,                                                                         // Starting Destination Address Extension                Stereo Button Midi 5
                                            5,                                                                           // Extension Range	                
                                            5,                                                                           // Starting Source Address Extension
                                            Message.eConnectionControlCodes.AbsSelected,                                 // Connection Mode
                                            Message.eEventMode.ON_CHANGE);

                    InputSelectAssignment.AddAssignment(BaseObject.LayerSelectSwNames[y],                       // Control destination
                                        BaseObject.SystemInputChannelNames[(int)myInMapObj.getMappedInputChannel((ushort)(x + StartingChannelNumber))],  // Surface data Source
                                            590,                                                                         // Starting Destination Address Extension                MidSide Button Midi 4
                                            4,                                                                           // Extension Range	                
                                            4,                                                                           // Starting Source Address Extension
                                            Message.eConnectionControlCodes.AbsSelected,                                 // Connection Mode
                                            Message.eEventMode.ON_CHANGE);

                    InputSelectAssignment.AddAssignment(BaseObject.LayerSelectSwNames[y],                       // Control destination
                                        BaseObject.SystemInputChannelNames[(int)myInMapObj.getMappedInputChannel((ushort)(x + StartingChannelNumber))],  // Surface data Source
                                            588,                                                                         // Starting Destination Address Extension                XY Button Midi 0
                                            0,                                                                           // Extension Range	                
                                            0,                                                                           // Starting Source Address Extension
                                            Message.eConnectionControlCodes.AbsSelected,                                 // Connection Mode
                                            Message.eEventMode.ON_CHANGE);

                    InputSelectAssignment.AddAssignment(BaseObject.LayerSelectSwNames[y],                       // Control destination
                                        BaseObject.SystemInputChannelNames[(int)myInMapObj.getMappedInputChannel((ushort)(x + StartingChannelNumber))],  // Surface data Source
                                            589,                                                                         // Starting Destination Address Extension                LeftRight  Button Midi 1
                                            1,                                                                           // Extension Range	                
                                            1,                                                                           // Starting Source Address Extension
                                            Message.eConnectionControlCodes.AbsSelected,                                 // Connection Mode
                                            Message.eEventMode.ON_CHANGE);
                }
            }

            // When AssignActive is true the set is left built but inactive, because a rebuilt set
            // was deactivated above and a newly created one is only activated here.
            if (!AssignActive)
                InputSelectAssignment.ActivateSet();
        }
    }
}
