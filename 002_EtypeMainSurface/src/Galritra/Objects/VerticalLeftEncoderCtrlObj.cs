/*
 * Drives the left-hand vertical bank of encoders on the main surface and decides what each knob
 * controls. The constructor creates the encoder objects, adds them to the device manager's handle
 * and name maps, and maps their hardware event ids to encoder names. setEncoderModes and
 * ShiftToStrip each take a static mutex, then rebuild and activate assignment sets that bind the
 * encoders to a window's controls for one strip: trim or gain, bus sends, EQ or FX.
 * FindEncoderMode picks the mode from the windows the device manager reports in position, and
 * SetOffset changes a bus offset before re-entering a mode. CurrentSet, MicGainCtrlAss and the
 * remembered windows carry state from one call to the next.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using MelriRa.GUIControls;
using Galritra;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using static Galritra.Objects.BaseObject;
using static Galritra.Objects.SurfaceObject;
using MainSurface = Etype_MainSurface;

namespace Galritra.Objects
{
    public class VerticalLeftEncoderCtrlObj : EncoderCtrlObj
    {
        /// <summary>
        /// Empty set that serves as CurrentSet after construction and again whenever the mode is
        /// set to None.
        /// </summary>
        private AssignmentSet AssBlank;
        /// <summary>
        /// Input bus window saved by setEncoderModes in Bus mode. ShiftToStrip case 1 reuses it, so
        /// that case needs Bus mode to have been entered for inputs first.
        /// </summary>
        private Window buseswnd;
        /// <summary>
        /// Output bus window saved by setEncoderModes in Bus mode. ShiftToStrip case 1 reuses it
        /// for outputs, so Bus mode must have been entered for outputs first.
        /// </summary>
        private Window buseswndOut;
        /// <summary>
        /// Set that currently owns the encoders. Each create helper receives the previous instance
        /// and returns the one that is then activated and stored here.
        /// </summary>
        private AssignmentSet CurrentSet;
        /// <summary>
        /// Second set, built and activated next to CurrentSet whenever trim or input gain is
        /// assigned. It is rebuilt each time in the same way.
        /// </summary>
        private AssignmentSet MicGainCtrlAss;
        /// <summary>
        /// Input gain window saved in Trim mode for inputs. ShiftToStrip reads its stereo setting,
        /// so Trim mode for inputs must come first.
        /// </summary>
        private Window localinputgainwnd;
        /// <summary>
        /// Output trim window saved when Trim mode is entered for an output strip.
        /// </summary>
        private Window localinputtrimwnd;
        /// <summary>
        /// Last window handed to setEncoderModes. This can be null, which is what FindEncoderMode
        /// passes for LayerSelect.
        /// </summary>
        private Window localwnd;
        private ushort m_CurrentChannelIndex;
        public bool ShiftStrip_InputGainData = true;
        /// <summary>
        /// Written at the start of setEncoderModes. HardwareEvent reads it to decide whether to
        /// forward an event.
        /// </summary>
        public EncoderControllerModes CurrentEncoderMode = EncoderControllerModes.None;
        /// <summary>
        /// Mutex for assignment of encorders on the left/right side panel
        /// </summary>
        private static readonly Mutex LeftEncoderAssignmentMutex = new Mutex();
        /// <summary>
        /// Sized to NumberofVerticalEncoders and filled in the constructor. The same array is
        /// passed to every assignment-set helper.
        /// </summary>
        private EncoderSwObj[] EncoderArray = new EncoderSwObj[BaseObject.NumberofVerticalEncoders];
        /// <summary>
        /// Selector written by ShiftStripData and read by ShiftToStrip. 0 rebuilds trim or gain, 1
        /// rebuilds buses and 4 rebuilds EQ. Any other value falls through the switch and changes
        /// nothing. It starts at 0.
        /// </summary>
        private int shiftstrip_datatype = 0;
        private bool BusesIn = false;

        /// <summary>
        /// The casts below need dm to be both a SurfaceDevice and a MainSurfaceDm. Otherwise the
        /// constructor throws InvalidCastException before any encoder is registered.
        /// </summary>
        public VerticalLeftEncoderCtrlObj(DeviceManager dm) : base(dm)
        {
            MyDeviceManager = dm;
            // Points each state var in SvMap back at this object as its parent.
            foreach (KeyValuePair<EncCtrlSvIds, StateVars> pair in SvMap)
            {
                StateVars sv = pair.Value;
                sv.Parent = this;
            }

            // The blank set is built before the encoders, so CurrentSet is never null once
            // construction returns.
            AssBlank = new AssignmentSet("Blank Set", (SurfaceDevice)MyDeviceManager);
            CurrentSet = AssBlank;

            for (int i = 0; i < BaseObject.NumberofVerticalEncoders; i++)
            {
                // The post-increment hands each encoder the current handle and then advances the
                // shared counter. For example, if currentHandle is 100, the first encoder gets
                // 100, the next gets 101, and so on.
                EncoderArray[i] = EncoderSwObj.Factory(dm, ((MainSurface.MainSurfaceDm)dm).currentHandle++, BaseObject.LeftEncoderNames[i]);
                ((MainSurface.MainSurfaceDm)dm).ObjectHandleMap.Add(EncoderArray[i].Handle, EncoderArray[i]);
                ((MainSurface.MainSurfaceDm)dm).ObjectNameMap.Add(EncoderArray[i].Name, EncoderArray[i]);
                // Fetches the encoder's switch state var with key 3 and sets its Data to 3. If the
                // key were missing, svsw would stay null and the cast assignment would throw.
                StateVars svsw;
                EncoderArray[i].SvMap.TryGetValue(3, out svsw);
                ((StateVarsSwitch)svsw).Data = 3;
                EncoderArray[i].ChangeInterval(600);
            }

            // Must run after the encoders exist. It adds the event-id-to-name entries to the
            // device's shared map.
            addHardwareEventsIn();
        }

        public ushort CurrentChannelIndex 
        { get => m_CurrentChannelIndex; set => m_CurrentChannelIndex = value; }

        /// <summary>
        /// STATE_VAR messages are decoded against this object's own SvMap. Any other message type
        /// goes to the base class. If the id is not in the map, sv is null and still reaches
        /// DecodeMessage. Exceptions are reported through Globals, and the method returns 0 in
        /// every case.
        /// </summary>
        public override ushort EntryPointMessage(Messages.Message message)
        {
            try
            {
                if (message.MessageType == Messages.Message.eMsgType.STATE_VAR)
                {
                    ushort svid = message.SvParamID;
                    SvMap.TryGetValue((EncCtrlSvIds)svid, out StateVars sv);
                    DecodeMessage(message, sv);
                }
                else
                {
                    base.EntryPointMessage(message);
                }
            }
            catch (Exception ex)
            {
                Globals.ReportMsgError(ex);
            }
            return 0;
        }

        /// <summary>
        /// Looks up the id in SvMap and returns null when it is absent. The log line carries no
        /// format arguments, so it does not include the missing id.
        /// </summary>
        public override StateVars getSV(ushort SvNumber)
        {
            SvMap.TryGetValue((EncCtrlSvIds)SvNumber, out StateVars sv);
            if (sv == null)
            {
                Logger.Write(string.Format("Can't find SV ", Array.Empty<object>()), MelriRa.Properties.ClassSettings.Default.ProcessName);
            }

            return sv;
        }

        /// <summary>
        /// Only Bus mode forwards the event, and it always goes to BusLeft, the input-side bus
        /// object, even when Bus mode was entered for an output strip. In every mode, including
        /// those that do nothing, the event id is logged afterwards.
        /// </summary>
        public override void HardwareEvent(byte[] DataBlock, HardwareEventIds HardwareID)
        {
            try
            {
                switch (CurrentEncoderMode)
                {
                    case EncoderControllerModes.Bus:
                        ((MainSurface.MainSurfaceDm)MyDeviceManager).BusLeft.HardwareEvent(DataBlock, HardwareID);
                        break;

                    case EncoderControllerModes.LayerSelect:
                        break;

                    case EncoderControllerModes.EQ:
                        break;

                    default:
                        break;
                }

                Logger.Write(string.Format("HardwareID {0}", HardwareID), MelriRa.Properties.ClassSettings.Default.ProcessName);
            }
            catch (Exception ex)
            {
                Globals.ReportMsgError(ex);
            }
        }

        /// <summary>
        /// Neither parameter is read. With no current set, a new, inactive dummy set is stored.
        /// Otherwise the existing set is deactivated and emptied but kept as CurrentSet, so later
        /// helpers receive that same instance.
        /// </summary>
        public void createAssignmentSetBlank(ushort LeftIndexChannel, bool IsOutput)
        {
            if (CurrentSet == null)
            {
                CurrentSet = new AssignmentSet("Dummy Assignment", (SurfaceDevice)MyDeviceManager);
                return;
            }
            else
            {
                CurrentSet.DeActivateSet();
                CurrentSet.ClearSet();
                return;
            }
        }

        /// <summary>
        /// Rebinds the left encoders to the window and strip for the requested mode, under
        /// LeftEncoderAssignmentMutex. FindEncoderMode, SetOffset and outside callers all come
        /// through here.
        /// </summary>
        public override void setEncoderModes(EncoderControllerModes EncoderMode, Window wnd, int stripindex, bool isoutput = false, string FXNum = "")
        {
            try
            {
                // Waits at most five seconds for the lock. On timeout, the exception is caught by
                // the outer handler, which only prints the stack trace, so the mode change is
                // skipped without the caller knowing.
                if (!LeftEncoderAssignmentMutex.WaitOne(TimeSpan.FromSeconds(5)))
                    throw new TimeoutException("LeftEncoderAssignmentMutex Mutex timed out.");
                try
                {
                    // The mode and window are stored before any set is built. HardwareEvent
                    // therefore sees the new mode even if a later step in this switch throws.
                    CurrentEncoderMode = EncoderMode;
                    localwnd = wnd;
                    switch (EncoderMode)
                    {
                        // Besides emptying the current set, None clears InputGainLeft's window
                        // object map and falls back to the blank set.
                        case EncoderControllerModes.None:
                            if (CurrentSet != null)
                            {
                                CurrentSet.DeActivateSet();
                                CurrentSet.ClearSet();
                            }
                            ((MainSurface.MainSurfaceDm)MyDeviceManager).InputGainLeft.WindObjMap.Clear();
                            CurrentSet = AssBlank;
                            break;
                        // Empties the current set in place and leaves the encoders unassigned.
                        case EncoderControllerModes.LayerSelect:
                            createAssignmentSetBlank((ushort)stripindex, isoutput);
                            break;
                        case EncoderControllerModes.Trim:
                            // Output strips use the trim object and an OutputTrimExtendedWnd.
                            // Input strips use InputGainLeft and an InputGainExtendedWnd. A window
                            // of the wrong type throws InvalidCastException inside the lock, and
                            // the finally still releases it.
                            if (isoutput)
                            {
                                localinputtrimwnd = wnd;
                                ((MainSurface.MainSurfaceDm)MyDeviceManager).inputTrimObjLeft.MapSVIdsToWndObjMap(wnd);
                               ((MainSurface.OutputTrimExtendedWnd)wnd).OutputTrimLargeCtrl.OutputTrim_SurfaceObjectSV_Value = ((MainSurface.MainSurfaceDm)MyDeviceManager).inputTrimObjLeft;

                                #region Stereo Mode

                                bool stereomode = ((MainSurface.MainSurfaceDm)MyDeviceManager).inputTrimObjLeft.stereovalue;
                                if (stereomode)
                                {
                                    // In stereo mode an even index is moved down to its odd
                                    // partner, so both channels of a pair drive the same strip.
                                    // For example, 4 becomes 3, and 3 stays 3.
                                    if ((stripindex % 2) == 0)
                                    {
                                        stripindex--;
                                    }
                                }

                                ((MainSurface.MainSurfaceDm)MyDeviceManager).inputTrimObjLeft.CurrentStripIndex = (ushort)stripindex;
                                ((MainSurface.OutputTrimExtendedWnd)wnd).SelectedChannel = stripindex;
                                #endregion
                                // The control set is built and activated before the main trim set,
                                // and both use the adjusted strip index.
                                MicGainCtrlAss = createAssignmentSetInputGainTrimCtrl(MicGainCtrlAss, ((MainSurface.MainSurfaceDm)MyDeviceManager).inputTrimObjLeft.Name, (ushort)stripindex, stereomode, isoutput, EncoderArray, BaseObject.LeftEncoderNames, "Left");
                                MicGainCtrlAss.ActivateSet();
                                CurrentSet = createAssignmentSetInputGainTrim(CurrentSet, ((MainSurface.MainSurfaceDm)MyDeviceManager).inputTrimObjLeft.Name, (ushort)stripindex, stereomode, isoutput, EncoderArray, BaseObject.LeftEncoderNames, "Left");
                                CurrentSet.ActivateSet();
                            }
                            else
                            {
                                localinputgainwnd = wnd;
                                ((MainSurface.MainSurfaceDm)MyDeviceManager).InputGainLeft.MapSVIdsToWndObjMap(wnd);
                                ((MainSurface.InputGainExtendedWnd)wnd).InputGainLarge.InputGain_SurfaceObjectSV_Value = ((MainSurface.MainSurfaceDm)MyDeviceManager).InputGainLeft;
                                // The input path reads stereo mode from InputGainLeft but does not
                                // adjust even indexes the way the output path does.
                                bool stereomode = ((MainSurface.MainSurfaceDm)MyDeviceManager).InputGainLeft.stereovalue;
                                ((MainSurface.MainSurfaceDm)MyDeviceManager).InputGainLeft.CurrentStripIndex = (ushort)stripindex;

                                MicGainCtrlAss = createAssignmentSetInputGainTrimCtrl(MicGainCtrlAss, ((MainSurface.MainSurfaceDm)MyDeviceManager).InputGainLeft.Name, (ushort)stripindex, stereomode, isoutput, EncoderArray, BaseObject.LeftEncoderNames, "Left");
                                MicGainCtrlAss.ActivateSet();

                                    CurrentSet = createAssignmentSetInputGainTrim(CurrentSet, ((MainSurface.MainSurfaceDm)MyDeviceManager).InputGainLeft.Name, (ushort)stripindex, stereomode, isoutput, EncoderArray, BaseObject.LeftEncoderNames, "Left");
                                    CurrentSet.ActivateSet();

                            }
                            break;
                        case EncoderControllerModes.Bus:
                            // For output strips, the encoder set gets BusLeftOutput's offset and
                            // its MapOffsetToIndex. The bus object's own BusesAssignementSet is
                            // built and activated after CurrentSet.
                            if (isoutput)
                            {
                                buseswndOut = wnd;
                                ((MainSurface.MainSurfaceDm)MyDeviceManager).BusLeftOutput.MapSVIdsToWndObjMap(wnd);

                                foreach (BusControlOutput bus in ((MainSurface.BusExtendedWndOutput)wnd).BusList)
                                    bus.Bus_SurfaceObjectSV_Value = ((MainSurface.MainSurfaceDm)MyDeviceManager).BusLeftOutput;

                                CurrentSet = createAssignmentSetBusEncoders(CurrentSet, BaseObject.getSystemOutputChannelNames((ushort)stripindex), (ushort)((MainSurface.MainSurfaceDm)MyDeviceManager).BusLeftOutput.Offset, true, EncoderArray, BaseObject.LeftEncoderNames, ((MainSurface.MainSurfaceDm)MyDeviceManager).BusLeftOutput.MapOffsetToIndex);
                                CurrentSet.ActivateSet();

                                ((MainSurface.MainSurfaceDm)MyDeviceManager).BusLeftOutput.CreateAssignementSetForBuses(((MainSurface.MainSurfaceDm)MyDeviceManager).BusLeftOutput.Name, BaseObject.getSystemOutputChannelNames((ushort)stripindex), wnd);
                                ((MainSurface.MainSurfaceDm)MyDeviceManager).BusLeftOutput.BusesAssignementSet.StripIndex = stripindex;
                                ((MainSurface.MainSurfaceDm)MyDeviceManager).BusLeftOutput.BusesAssignementSet.ActivateSet();
                            }
                            else
                            {
                                // For input strips, the order differs from the output path.
                                // BusLeft's BusesAssignementSet is built and given its strip index
                                // before the encoder set, but it is still activated last.
                                buseswnd = wnd;
                                ((MainSurface.MainSurfaceDm)MyDeviceManager).BusLeft.MapSVIdsToWndObjMap(wnd);

                                foreach (BusControl bus in ((MainSurface.BusExtendedWnd)wnd).BusList)
                                    bus.Bus_SurfaceObjectSV_Value = ((MainSurface.MainSurfaceDm)MyDeviceManager).BusLeft;

                                ((MainSurface.MainSurfaceDm)MyDeviceManager).BusLeft.CreateAssignementSetForBuses(((MainSurface.MainSurfaceDm)MyDeviceManager).BusLeft.Name, BaseObject.SystemInputChannelNames[stripindex], wnd);
                                ((MainSurface.MainSurfaceDm)MyDeviceManager).BusLeft.BusesAssignementSet.StripIndex = stripindex;

                                // The offset is cast to ushort here. Input names come from
                                // SystemInputChannelNames indexed by strip, so stripindex must lie
                                // within that array.
                                CurrentSet = createAssignmentSetBusEncoders(CurrentSet, BaseObject.SystemInputChannelNames[stripindex], (ushort)((MainSurface.MainSurfaceDm)MyDeviceManager).BusLeft.Offset, isOutput: false, EncoderArray, BaseObject.LeftEncoderNames);
                                CurrentSet.ActivateSet();
                                ((MainSurface.MainSurfaceDm)MyDeviceManager).BusLeft.BusesAssignementSet.ActivateSet();
                            }

                            break;
                        // EQ deactivates the old set before rebuilding it. Trim and Bus instead
                        // hand the active set straight to their create helpers.
                        case EncoderControllerModes.EQ:
                            if (CurrentSet != null)
                            {
                                CurrentSet.DeActivateSet();
                            }

                            if (isoutput)
                            {
                                ((MainSurface.MainSurfaceDm)MyDeviceManager).SingleEqOutput.MapSVIdsToWndObjMap(wnd);

                                // Every filter control in the EQ window is pointed at the output
                                // EQ object before the encoder set is built.
                                foreach (EQ_GenericFilter bus in ((MainSurface.EQSectionWindow)wnd).EQFilters)
                                    bus.SurfaceObjectSV_Value = ((MainSurface.MainSurfaceDm)MyDeviceManager).SingleEqOutput;

                                   // Uses the output EQ object's encoder offset and frequency
                                   // range. EQStripIndex is set before the set is activated.
                                   CurrentSet = createAssignmentSetEQOutput(CurrentSet, ((MainSurface.MainSurfaceDm)MyDeviceManager).SingleEqOutput.Name, BaseObject.getSystemOutputChannelNames((ushort)stripindex), ((MainSurface.MainSurfaceDm)MyDeviceManager).SingleEqOutput.EncoderOffset, EncoderArray, BaseObject.LeftEncoderNames, "Left", true, ((MainSurface.MainSurfaceDm)MyDeviceManager).SingleEqOutput.EQ_FREQUENCYRANGE_Value);
                                ((MainSurface.MainSurfaceDm)MyDeviceManager).SingleEqOutput.EQStripIndex = stripindex;
                                CurrentSet.ActivateSet();
                            }
                            else
                            {
                                ((MainSurface.MainSurfaceDm)MyDeviceManager).SingleEq.MapSVIdsToWndObjMap(wnd);

                                foreach (EQ_GenericFilter bus in ((MainSurface.EQSectionWindow)wnd).EQFilters)
                                    bus.SurfaceObjectSV_Value = ((MainSurface.MainSurfaceDm)MyDeviceManager).SingleEq;

                                // The input EQ set takes its frequency range from SingleEq.
                                CurrentSet = createAssignmentSetEQInput(CurrentSet, ((MainSurface.MainSurfaceDm)MyDeviceManager).SingleEq.Name, BaseObject.SystemInputChannelNames[stripindex],
                                    ((MainSurface.MainSurfaceDm)MyDeviceManager).SingleEq.EncoderOffset, EncoderArray, BaseObject.LeftEncoderNames, "Left", true, ((MainSurface.MainSurfaceDm)MyDeviceManager).SingleEq.EQ_FREQUENCYRANGE_Value);
                                ((MainSurface.MainSurfaceDm)MyDeviceManager).SingleEq.EQStripIndex = stripindex;
                                CurrentSet.ActivateSet();
                            }

                            break;
                        // The strip index is zero-padded to two digits, so 7 becomes "07" and 12
                        // stays "12". FXNum is passed as given, empty by default.
                        case EncoderControllerModes.FX:
                            String adjstripindex = String.Format("{0:00}", stripindex);
                            CurrentSet = createAssignmentSetFXLeft(CurrentSet, adjstripindex, FXNum, EncoderArray, BaseObject.LeftEncoderNames);
                            CurrentSet.ActivateSet();
                            break;
                    }
                }
                finally
                {
                    // Runs even when a branch throws, so the lock is freed before the outer catch
                    // prints the stack trace.
                    LeftEncoderAssignmentMutex.ReleaseMutex();
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.StackTrace);
            }
        }

        /// <summary>
        /// Chooses the mode for the left bank from what is on screen. A layer strip index at or
        /// above MaxInputChannels counts as an output strip. All three position queries always run.
        /// In each tuple, Item1 means in position, Item2 is the strip index and Item3 is the
        /// window.
        /// </summary>
        public override void FindEncoderMode()
        {
            bool onoutput = false;
            if (((MainSurface.MainSurfaceDm)MyDeviceManager).LayerController.CurrentStripIndex >= BaseObject.MaxInputChannels)
                onoutput = true;

            Tuple<bool, Int32, Window> onEQSurface = ((MainSurface.MainSurfaceDm)MyDeviceManager).IsEQChannelInPosition((int)EncoderDevSide.LeftSide, onoutput);
            Tuple<bool, Int32, Window> onTrimSurface = ((MainSurface.MainSurfaceDm)MyDeviceManager).IsMicGainInPosition((int)EncoderDevSide.LeftSide, onoutput);
            Tuple<bool, Int32, Window> onBusSendSurface = ((MainSurface.MainSurfaceDm)MyDeviceManager).IsBusSendInPosition((int)EncoderDevSide.LeftSide, onoutput);

            // The priority is EQ first, then trim or gain, then bus sends. Only the first match is
            // applied.
            if (onEQSurface.Item1)
            {
                setEncoderModes(EncoderControllerModes.EQ, onEQSurface.Item3, onEQSurface.Item2, onoutput);
            }
            else if (onTrimSurface.Item1)
            {
                setEncoderModes(EncoderControllerModes.Trim, onTrimSurface.Item3, onTrimSurface.Item2, onoutput);
            }
            else if (onBusSendSurface.Item1)
            {
                setEncoderModes(EncoderControllerModes.Bus, onBusSendSurface.Item3, onBusSendSurface.Item2, onoutput);
            }

            // Reached only when no window matched. LayerSelect then gets a null window and the
            // layer controller's strip index.
            if ((onEQSurface.Item1 == false) && (onTrimSurface.Item1 == false) && (onBusSendSurface.Item1 == false))
            { 
                setEncoderModes(EncoderControllerModes.LayerSelect, null, ((MainSurface.MainSurfaceDm)MyDeviceManager).LayerController.CurrentStripIndex, onoutput);
            }
        }

        /// <summary>
        /// Applies the same lock flag to every encoder in this bank.
        /// </summary>
        public override void LockEncoders(bool IsLocked)
        {
            foreach (EncoderSwObj encoder in EncoderArray)
            {
                encoder.IsLocked = IsLocked;
            }
        }

        /// <summary>
        /// Passes this bank's encoders, together with the caller's offset and classic flag, to the
        /// shared frequency update.
        /// </summary>
        public virtual void UpdateEQFrequency(bool IsClassic, int EncoderOffset)
        {
            UpdateEQFreqencyEncoders(EncoderArray, EncoderOffset, true, IsClassic);
        }

        /// <summary>
        /// Stores a new bus offset and, unless the current set's name contains "Input Gain",
        /// rebuilds the Bus assignment so the encoders follow the offset. It does not take the
        /// mutex itself; setEncoderModes does.
        /// </summary>
        public void SetOffset(int offs, bool isoutput, int Index, Window wnd = null)
        {
            if (isoutput)
            {
                ((MainSurface.MainSurfaceDm)MyDeviceManager).BusLeftOutput.Offset = offs;

                // For outputs, the rebuild also needs a window. Without one, only the offset
                // changes.
                if (!CurrentSet.Name.Contains("Input Gain"))
                {
                    if (wnd != null)
                    {
                        setEncoderModes(EncoderControllerModes.Bus, wnd, Index, true);
                    }
                }
            }
            else
            {
               
                ((MainSurface.MainSurfaceDm)MyDeviceManager).BusLeft.Offset = offs;
                // For inputs, the wnd argument is ignored and the saved left input bus window is
                // used. While an input gain set is current, FindEncoderMode re-derives the mode
                // instead.
                if (!CurrentSet.Name.Contains("Input Gain"))
                {
                    setEncoderModes(EncoderControllerModes.Bus, ((MainSurface.MainSurfaceDm)MyDeviceManager).busextendwnd_left, Index, isoutput: false);
                }
                else
                {
                    FindEncoderMode();
                }

            }
        }
        /// <summary>
        /// Adds nothing to the base setup and returns the next free handle that the base reports.
        /// </summary>
        public override ushort setupSubObjects(ushort StartingHandle, string Name)
        {
            ushort HandlePtr = StartingHandle;

            HandlePtr = base.setupSubObjects(HandlePtr, Name);
            return HandlePtr;
        }

        /// <summary>
        /// Only records the selector for the next ShiftToStrip call. It takes no lock.
        /// </summary>
        public override void ShiftStripData(int datatype)
        {
            shiftstrip_datatype = datatype;
        }

        /// <summary>
        /// Moves the current kind of assignment to another strip without a new window. It reuses
        /// the windows saved by setEncoderModes, under the same mutex and five-second timeout.
        /// </summary>
        public override void ShiftToStrip(int stripindex, bool output)
        {
            try
            {
                if (!LeftEncoderAssignmentMutex.WaitOne(TimeSpan.FromSeconds(5)))
                    throw new TimeoutException("LeftEncoderAssignmentMutex Mutex timed out.");
                try
                {
                    switch (shiftstrip_datatype)
                    {
                        case 0:
                            if (CurrentSet != null)
                            {
                                // Only a set with exactly this name is deactivated first. Any
                                // other current set stays active while the gain and trim sets are
                                // rebuilt.
                                if (CurrentSet.Name.Equals("Input Gain or Trim Assignment"))
                                    CurrentSet.DeActivateSet();
                            }

                            // The output path mirrors Trim mode, including moving even stereo
                            // indexes to their odd partner. The control set is always rebuilt. The
                            // main encoder set is rebuilt only when bus encoders are not allowed
                            // on the left, so otherwise the knobs keep their bus assignment.
                            if (output)
                            {
                                #region Stereo Mode

                                bool stereomode = ((MainSurface.MainSurfaceDm)MyDeviceManager).inputTrimObjLeft.stereovalue;
                                if (stereomode)
                                {
                                    if ((stripindex % 2) == 0)
                                    {
                                        stripindex--;
                                    }
                                }

                                ((MainSurface.MainSurfaceDm)MyDeviceManager).inputTrimObjLeft.CurrentStripIndex = (ushort)stripindex;
                                #endregion
                                MicGainCtrlAss = createAssignmentSetInputGainTrimCtrl(MicGainCtrlAss, ((MainSurface.MainSurfaceDm)MyDeviceManager).inputTrimObjLeft.Name, (ushort)stripindex, stereomode, output, EncoderArray, BaseObject.LeftEncoderNames, "Left");
                                MicGainCtrlAss.ActivateSet();
                                if (!((MainSurface.MainSurfaceDm)MyDeviceManager).AllowBusEncodersLeft)
                                {
                                    CurrentSet = createAssignmentSetInputGainTrim(CurrentSet, ((MainSurface.MainSurfaceDm)MyDeviceManager).inputTrimObjLeft.Name, (ushort)stripindex, stereomode, output, EncoderArray, BaseObject.LeftEncoderNames, "Left");
                                    CurrentSet.ActivateSet();
                                }
                                
                            }
                            else
                            {
                                // Stereo mode comes from the saved input gain window rather than
                                // from InputGainLeft, as it does in setEncoderModes.
                                bool stereomode = ((MainSurface.InputGainExtendedWnd)localinputgainwnd).InputGainLarge.StereoChannelModeValue;
                                ((MainSurface.MainSurfaceDm)MyDeviceManager).InputGainLeft.CurrentStripIndex = (ushort)stripindex;
                                MicGainCtrlAss = createAssignmentSetInputGainTrimCtrl(MicGainCtrlAss, ((MainSurface.MainSurfaceDm)MyDeviceManager).InputGainLeft.Name, (ushort)stripindex, stereomode, output, EncoderArray, BaseObject.LeftEncoderNames, "Left");
                                MicGainCtrlAss.ActivateSet();
                                if (!((MainSurface.MainSurfaceDm)MyDeviceManager).AllowBusEncodersLeft)
                                {
                                     CurrentSet = createAssignmentSetInputGainTrim(CurrentSet, ((MainSurface.MainSurfaceDm)MyDeviceManager).InputGainLeft.Name, (ushort)stripindex, stereomode, output, EncoderArray, BaseObject.LeftEncoderNames, "Left");
                                     CurrentSet.ActivateSet();
                                }
                                
                            }
                            break;

                        // The bus window's own assignment set is always rebuilt and activated. The
                        // encoder set follows the new strip only when bus encoders are allowed on
                        // the left.
                        case 1:
                            if (output)
                            {
                                ((MainSurface.MainSurfaceDm)MyDeviceManager).BusLeftOutput.MapSVIdsToWndObjMap(buseswndOut);

                                foreach (BusControlOutput bus in ((MainSurface.BusExtendedWndOutput)buseswndOut).BusList)
                                    bus.Bus_SurfaceObjectSV_Value = ((MainSurface.MainSurfaceDm)MyDeviceManager).BusLeftOutput;

                                ((MainSurface.MainSurfaceDm)MyDeviceManager).BusLeftOutput.CreateAssignementSetForBuses(((MainSurface.MainSurfaceDm)MyDeviceManager).BusLeftOutput.Name, BaseObject.getSystemOutputChannelNames((ushort)stripindex), buseswndOut);
                                ((MainSurface.MainSurfaceDm)MyDeviceManager).BusLeftOutput.BusesAssignementSet.StripIndex = stripindex;
                                if (((MainSurface.MainSurfaceDm)MyDeviceManager).AllowBusEncodersLeft)
                                {
                                    CurrentSet = createAssignmentSetBusEncoders(CurrentSet, BaseObject.getSystemOutputChannelNames((ushort)stripindex), (ushort)((MainSurface.MainSurfaceDm)MyDeviceManager).BusLeftOutput.Offset, true, EncoderArray, BaseObject.LeftEncoderNames, ((MainSurface.MainSurfaceDm)MyDeviceManager).BusLeftOutput.MapOffsetToIndex);
                                    CurrentSet.ActivateSet();
                                }
                                ((MainSurface.MainSurfaceDm)MyDeviceManager).BusLeftOutput.BusesAssignementSet.ActivateSet();
                            }
                            else
                            {
                                foreach (BusControl bus in ((MainSurface.BusExtendedWnd)buseswnd).BusList)
                                    bus.Bus_SurfaceObjectSV_Value = ((MainSurface.MainSurfaceDm)MyDeviceManager).BusLeft;

                                ((MainSurface.MainSurfaceDm)MyDeviceManager).BusLeft.CreateAssignementSetForBuses(((MainSurface.MainSurfaceDm)MyDeviceManager).BusLeft.Name, BaseObject.SystemInputChannelNames[stripindex], buseswnd);
                                ((MainSurface.MainSurfaceDm)MyDeviceManager).BusLeft.BusesAssignementSet.StripIndex = stripindex;
                                if (((MainSurface.MainSurfaceDm)MyDeviceManager).AllowBusEncodersLeft)
                                {
                                     CurrentSet = createAssignmentSetBusEncoders(CurrentSet, BaseObject.SystemInputChannelNames[stripindex], (ushort)((MainSurface.MainSurfaceDm)MyDeviceManager).BusLeft.Offset, isOutput: false, EncoderArray, BaseObject.LeftEncoderNames);
                                    CurrentSet.ActivateSet();
                                }
                                
                                ((MainSurface.MainSurfaceDm)MyDeviceManager).BusLeft.BusesAssignementSet.ActivateSet();
                            }

                            break;
                        // Same as EQ in setEncoderModes but without remapping the window or its
                        // filters. The old set is deactivated first.
                        case 4:
                            if (CurrentSet != null)
                            {
                                CurrentSet.DeActivateSet();
                            }

                            if (output)
                            {
                                CurrentSet = createAssignmentSetEQOutput(CurrentSet, ((MainSurface.MainSurfaceDm)MyDeviceManager).SingleEqOutput.Name, BaseObject.getSystemOutputChannelNames((ushort)stripindex), ((MainSurface.MainSurfaceDm)MyDeviceManager).SingleEqOutput.EncoderOffset, EncoderArray, BaseObject.LeftEncoderNames, "Left", true, ((MainSurface.MainSurfaceDm)MyDeviceManager).SingleEqOutput.EQ_FREQUENCYRANGE_Value);
                                ((MainSurface.MainSurfaceDm)MyDeviceManager).SingleEqOutput.EQStripIndex = stripindex;
                                CurrentSet.ActivateSet();
                            }
                            else
                            {
                                CurrentSet = createAssignmentSetEQInput(CurrentSet, ((MainSurface.MainSurfaceDm)MyDeviceManager).SingleEq.Name, BaseObject.SystemInputChannelNames[stripindex],
                                    ((MainSurface.MainSurfaceDm)MyDeviceManager).SingleEq.EncoderOffset, EncoderArray, BaseObject.LeftEncoderNames, "Left", true, ((MainSurface.MainSurfaceDm)MyDeviceManager).SingleEq.EQ_FREQUENCYRANGE_Value);
                                ((MainSurface.MainSurfaceDm)MyDeviceManager).SingleEq.EQStripIndex = stripindex;
                                CurrentSet.ActivateSet();
                            }

                            break;
                    }
                }
                finally
                {
                    // Released on every path out of the switch, including after an exception.
                    LeftEncoderAssignmentMutex.ReleaseMutex();
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.StackTrace);
            }
        }

        /// <summary>
        /// Maps two hardware id ranges onto the same twelve encoder names. The move id and the
        /// switch id of encoder i both name LeftEncoderNames[i]; for example, EncoderMoveEventID_LV07
        /// and EncoderSwEventID_LV07 both name index 6. Any id already in the map makes Add throw.
        /// </summary>
        public void addHardwareEventsIn()
        {
            // The map is owned by the device manager and keyed by event id. A second call, or a
            // second instance on the same device, would throw on the first duplicate key.
            Dictionary<HardwareEventIds, string> hwevents = ((SurfaceDevice)MyDeviceManager).HardwareEventMap;
            hwevents.Add(HardwareEventIds.EncoderMoveEventID_LV01, BaseObject.LeftEncoderNames[0]);
            hwevents.Add(HardwareEventIds.EncoderMoveEventID_LV02, BaseObject.LeftEncoderNames[1]);
            hwevents.Add(HardwareEventIds.EncoderMoveEventID_LV03, BaseObject.LeftEncoderNames[2]);
            hwevents.Add(HardwareEventIds.EncoderMoveEventID_LV04, BaseObject.LeftEncoderNames[3]);
            hwevents.Add(HardwareEventIds.EncoderMoveEventID_LV05, BaseObject.LeftEncoderNames[4]);
            hwevents.Add(HardwareEventIds.EncoderMoveEventID_LV06, BaseObject.LeftEncoderNames[5]);
            hwevents.Add(HardwareEventIds.EncoderMoveEventID_LV07, BaseObject.LeftEncoderNames[6]);
            hwevents.Add(HardwareEventIds.EncoderMoveEventID_LV08, BaseObject.LeftEncoderNames[7]);
            hwevents.Add(HardwareEventIds.EncoderMoveEventID_LV09, BaseObject.LeftEncoderNames[8]);
            hwevents.Add(HardwareEventIds.EncoderMoveEventID_LV10, BaseObject.LeftEncoderNames[9]);
            hwevents.Add(HardwareEventIds.EncoderMoveEventID_LV11, BaseObject.LeftEncoderNames[10]);
            hwevents.Add(HardwareEventIds.EncoderMoveEventID_LV12, BaseObject.LeftEncoderNames[11]);

            hwevents.Add(HardwareEventIds.EncoderSwEventID_LV01, BaseObject.LeftEncoderNames[0]);
            hwevents.Add(HardwareEventIds.EncoderSwEventID_LV02, BaseObject.LeftEncoderNames[1]);
            hwevents.Add(HardwareEventIds.EncoderSwEventID_LV03, BaseObject.LeftEncoderNames[2]);
            hwevents.Add(HardwareEventIds.EncoderSwEventID_LV04, BaseObject.LeftEncoderNames[3]);
            hwevents.Add(HardwareEventIds.EncoderSwEventID_LV05, BaseObject.LeftEncoderNames[4]);
            hwevents.Add(HardwareEventIds.EncoderSwEventID_LV06, BaseObject.LeftEncoderNames[5]);
            hwevents.Add(HardwareEventIds.EncoderSwEventID_LV07, BaseObject.LeftEncoderNames[6]);
            hwevents.Add(HardwareEventIds.EncoderSwEventID_LV08, BaseObject.LeftEncoderNames[7]);
            hwevents.Add(HardwareEventIds.EncoderSwEventID_LV09, BaseObject.LeftEncoderNames[8]);
            hwevents.Add(HardwareEventIds.EncoderSwEventID_LV10, BaseObject.LeftEncoderNames[9]);
            hwevents.Add(HardwareEventIds.EncoderSwEventID_LV11, BaseObject.LeftEncoderNames[10]);
            hwevents.Add(HardwareEventIds.EncoderSwEventID_LV12, BaseObject.LeftEncoderNames[11]);


        }
    }
}
