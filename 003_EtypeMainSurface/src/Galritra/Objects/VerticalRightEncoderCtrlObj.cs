/*
 * Drives the right-hand bank of vertical encoders. The constructor builds one encoder switch
 * object per vertical encoder, registers it with the device manager, and maps both the TR and TL
 * hardware event ids to those encoders' names. setEncoderModes binds the encoders to whatever a
 * window shows: input gain or output trim, bus sends, input or output EQ, FX, or a blank pan set.
 * It records the mode and saves the window. ShiftStripData stores a data type, and ShiftToStrip
 * later rebuilds that function for another strip using the saved windows. Both of those methods
 * run under one static mutex, and CurrentSet holds the assignment set currently driving the
 * encoders.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Threading;

using Microsoft.Practices.EnterpriseLibrary.Logging;

using Galritra;
using Galritra.Messages;

using MelriRa;
using MelriRa.GUIControls;
using LorroFen;

using Etype_MainSurface;

namespace Galritra.Objects
{
    public class VerticalRightEncoderCtrlObj : EncoderCtrlObj
    {
        /// <summary>
        /// Static, so it is shared by every instance. It serializes setEncoderModes and
        /// ShiftToStrip. A wait longer than five seconds throws a TimeoutException, which the
        /// callers catch and only print.
        /// </summary>
        private static readonly Mutex RightEncoderAssignmentMutex = new Mutex();

        /// <summary>
        /// Empty set made in the constructor. CurrentSet starts as this set, and Clear mode returns
        /// to it.
        /// </summary>
        private AssignmentSet AssBlank;

        /// <summary>
        /// Bus send window for input strips, saved by setEncoderModes and reused by ShiftToStrip
        /// data type 1.
        /// </summary>
        private Window buseswnd;

        /// <summary>
        /// Bus send window for output strips, saved by setEncoderModes and reused by ShiftToStrip
        /// data type 1.
        /// </summary>
        private Window buseswndOut;

        /// <summary>
        /// Set at the start of every setEncoderModes call. HardwareEvent forwards input only while
        /// this is RightBusSend.
        /// </summary>
        public SurfaceObject.EncoderControllerModes CurrentEncoderMode;

        /// <summary>
        /// Assignment set now bound to the encoders. It is deactivated, cleared or replaced on each
        /// mode or strip change.
        /// </summary>
        private AssignmentSet CurrentSet;

        private EncoderSwObj[] EncoderArray = new EncoderSwObj[NumberofVerticalEncoders];

        /// <summary>
        /// Control assignment set for gain or trim, rebuilt alongside CurrentSet in both gain
        /// paths.
        /// </summary>
        private AssignmentSet MicGainCtrlAss;

        /// <summary>
        /// Input gain window saved by setEncoderModes. ShiftToStrip data type 0 casts it to
        /// InputGainExtendedWnd, so the input gain mode must have been set first.
        /// </summary>
        private Window localinputgainwnd;

        private Window outputtrimwnd;

        /// <summary>
        /// Last window passed to setEncoderModes, whatever the mode.
        /// </summary>
        private Window localwnd;

        private ushort m_CurrentChannelIndex;

        /// <summary>
        /// Chooses the ShiftToStrip case: 0 is gain or trim, 1 is buses, 4 is EQ. Any other value
        /// makes ShiftToStrip do nothing but take and release the mutex.
        /// </summary>
        private int shiftstrip_datatype;

        private bool BusesIn;

        public VerticalRightEncoderCtrlObj(DeviceManager dm) : base(dm)
        {
            base.MyDeviceManager = dm;

            // Points each state variable already in SvMap back at this object as its Parent.
            foreach (KeyValuePair<EncCtrlSvIds, StateVars> current in this.SvMap)
            {
                current.Value.Parent = this;
            }

            // The device manager is cast to SurfaceDevice here and to MainSurfaceDm below, so it
            // must be both.
            this.AssBlank = new AssignmentSet("Blank Set", (SurfaceDevice)base.MyDeviceManager);

            this.CurrentSet = this.AssBlank;

            for (int i = 0; i < NumberofVerticalEncoders; i++)
            {
                // currentHandle is post-incremented, so each encoder takes the next free handle
                // from the shared counter. Each encoder is also registered by handle and by name
                // so that lookups can find it.
                this.EncoderArray[i] = EncoderSwObj.Factory(dm, ((MainSurfaceDm)(base.MyDeviceManager)).currentHandle++, RightEncoderNames[i]);

                ((SurfaceDevice)dm).ObjectHandleMap.Add(this.EncoderArray[i].Handle, this.EncoderArray[i]);

                ((SurfaceDevice)dm).ObjectNameMap.Add(this.EncoderArray[i].Name, this.EncoderArray[i]);

                // Each encoder's SvMap must hold key 3 as a StateVarsSwitch. Otherwise the cast
                // yields null and setting Data throws. The switch's Data is then set to 3 and the
                // encoder interval to 600.
                StateVars sv;
                this.EncoderArray[i].SvMap.TryGetValue(3, out sv);
                ((StateVarsSwitch)sv).Data = 3;
                this.EncoderArray[i].ChangeInterval(600);
            }

            // Runs on every construction. Because it adds fixed keys to the shared event map, it
            // can succeed only once per device manager.
            addHardwareEventsIn();
        }

        public ushort CurrentChannelIndex
        {
            get
            {
                return this.m_CurrentChannelIndex;
            }
            set
            {
                this.m_CurrentChannelIndex = value;
            }
        }

        /// <summary>
        /// Same routing as the base pattern, but keyed by EncCtrlSvIds. A missing entry passes null
        /// to DecodeMessage. Errors are reported, and 0 is returned in every case.
        /// </summary>
        public override ushort EntryPointMessage(Message message)
        {
            try
            {
                if (message.MessageType == Message.eMsgType.msgTypeSysUpdate)
                {
                    ushort svParamID = message.SvParamID;
                    StateVars data;
                    this.SvMap.TryGetValue((EncCtrlSvIds)svParamID, out data);
                    base.DecodeMessage(message, data);
                }
                else
                {
                    base.EntryPointMessage(message);
                }
            }
            catch (Exception e)
            {
                Globals.ReportMsgError(e);
            }

            return 0; /*error*/
        }

        /// <summary>
        /// Returns null for numbers with no entry in SvMap.
        /// </summary>
        public override StateVars getSV(ushort SvNumber)
        {
            StateVars result;
            this.SvMap.TryGetValue((EncCtrlSvIds)SvNumber, out result);
            return result;
        }

        /// <summary>
        /// Only RightBusSend forwards the raw block to the device manager's BusRight object. The
        /// vertical pan, EQ and mic pan-gain modes ignore the event here. Every event is then
        /// logged with its id, unless forwarding threw first.
        /// </summary>
        public override void HardwareEvent(byte[] DataBlock, HardwareEventIds HardwareID)
        {
            try
            {
                switch (this.CurrentEncoderMode)
                {
                case SurfaceObject.EncoderControllerModes.RightBusSend:
                    ((MainSurfaceDm)(base.MyDeviceManager)).BusRight.HardwareEvent(DataBlock, HardwareID);
                    break;
                case SurfaceObject.EncoderControllerModes.RightVerticalPan:
                    break;
                case SurfaceObject.EncoderControllerModes.RightEQ:
                    break;
                case SurfaceObject.EncoderControllerModes.RightMicPanGain:
                    break;
                }

                Logger.Write(String.Format("HardwareID {0}", HardwareID), MelriRa.Properties.ClassSettings.Default.ProcessName);
            }
            catch (Exception e)
            {
                Globals.ReportMsgError(e);
            }
        }

        /// <summary>
        /// If no set exists, creates one named "Dummy Assignment". Otherwise it deactivates and
        /// clears the existing set in place, so CurrentSet keeps the same object but holds no
        /// assignments. The vertical pan mode uses this.
        /// </summary>
        public void createAssignmentSetBlank(ushort LeftIndexChannel, bool IsOutput)
        {
            bool flag = this.CurrentSet == null;
            if (flag)
            {
                this.CurrentSet = new AssignmentSet("Dummy Assignment", (SurfaceDevice)base.MyDeviceManager);
            }
            else
            {
                this.CurrentSet.DeActivateSet();
                this.CurrentSet.ClearSet();
            }
        }

        public override void setEncoderModes(SurfaceObject.EncoderControllerModes EncoderMode, Window wnd, int stripindex, bool isoutput, string FXNum = "")
        {
            try
            {
                // If the wait times out, the throw happens before the inner try, so the finally
                // never releases a mutex this thread does not own.
                if (!RightEncoderAssignmentMutex.WaitOne(TimeSpan.FromSeconds(5)))
                    throw new TimeoutException("RightEncoderAssignmentMutex Mutex timed out.");

                try
                {
                    // Mode and window are recorded before the switch. A mode with no case here,
                    // such as RightMicPanGain, only updates these two fields, and a failure later
                    // in a case leaves them already changed.
                    this.CurrentEncoderMode = EncoderMode;
                    this.localwnd = wnd;
                    MainSurfaceDm mainSurfaceDm;
                    switch (EncoderMode)
                    {
                        // Deactivates and clears the old set, empties InputGainRight's window
                        // object map, and falls back to the blank set.
                        case SurfaceObject.EncoderControllerModes.Clear:
                            if (this.CurrentSet != null)
                            {
                                this.CurrentSet.DeActivateSet();
                                this.CurrentSet.ClearSet();
                            }
                            mainSurfaceDm = (MainSurfaceDm)base.MyDeviceManager;
                            mainSurfaceDm.InputGainRight.WindObjMap.Clear();
                            this.CurrentSet = this.AssBlank;
                            break;
                        case SurfaceObject.EncoderControllerModes.RightVerticalPan:
                            this.createAssignmentSetBlank((ushort)stripindex, isoutput);
                            break;
                        case SurfaceObject.EncoderControllerModes.RightMicGain:
                            // Output trim path. It maps trim state variables onto the window's
                            // controls and binds the large trim control to inputTrimObjRight
                            // before the strip index is chosen.
                            if (isoutput)
                            {
                                this.outputtrimwnd = wnd;
                                ((MainSurfaceDm)(base.MyDeviceManager)).inputTrimObjRight.MapSVIdsToWndObjMap(wnd);
                                ((OutputTrimExtendedWnd)wnd).OutputTrimLargeCtrl.OutputTrim_SurfaceObjectSV_Value = ((MainSurfaceDm)(base.MyDeviceManager)).inputTrimObjRight;
                                bool stereovalue = ((MainSurfaceDm)(base.MyDeviceManager)).inputTrimObjRight.stereovalue;

                                // Index folding happens only when MaxMixChannels is 0. With stereo
                                // trim, an odd strip moves down to the even one, so 7 becomes 6
                                // and 6 stays 6. When mix channels exist, the index is kept as
                                // given.
                                if (MaxMixChannels.Equals(0))
                                {
                                    if (stereovalue)
                                    {
                                        if ((stripindex & 1) == 1) // odd
                                        {
                                            stripindex--;
                                        }
                                    }
                                    else if (stereovalue && stripindex % 2 == 0)
                                    {
                                        stripindex--;
                                    }
                                }

                                ((MainSurfaceDm)(base.MyDeviceManager)).inputTrimObjRight.CurrentStripIndex = (ushort)stripindex;
                                ((OutputTrimExtendedWnd)(wnd)).SelectedChannel = stripindex;
                                // The control set is built and activated first. CurrentSet is then
                                // rebuilt for the gain or trim encoders. Each builder receives the
                                // previous set, and its return value replaces it.
                                this.MicGainCtrlAss = this.createAssignmentSetInputGainTrimCtrl(this.MicGainCtrlAss, ((MainSurfaceDm)(base.MyDeviceManager)).inputTrimObjRight.Name, (ushort)stripindex, stereovalue, isoutput, this.EncoderArray, RightEncoderNames, "Right");
                                this.MicGainCtrlAss.ActivateSet();
                                this.CurrentSet = this.createAssignmentSetInputGainTrim(this.CurrentSet, ((MainSurfaceDm)(base.MyDeviceManager)).inputTrimObjRight.Name, (ushort)stripindex, stereovalue, isoutput, this.EncoderArray, RightEncoderNames, "Right");
                                this.CurrentSet.ActivateSet();
                            }
                            else
                            {
                                // Input gain path. The window is saved for ShiftToStrip, stereo
                                // comes from InputGainRight.stereovalue, and no index folding is
                                // done here.
                                this.localinputgainwnd = wnd;
                                ((MainSurfaceDm)(base.MyDeviceManager)).InputGainRight.MapSVIdsToWndObjMap(wnd);
                                ((InputGainExtendedWnd)wnd).InputGainLarge.InputGain_SurfaceObjectSV_Value = ((MainSurfaceDm)(base.MyDeviceManager)).InputGainRight;
                                bool stereovalue2 = ((MainSurfaceDm)(base.MyDeviceManager)).InputGainRight.stereovalue;
                                ((MainSurfaceDm)(base.MyDeviceManager)).InputGainRight.CurrentStripIndex = (ushort)stripindex;
                                this.MicGainCtrlAss = this.createAssignmentSetInputGainTrimCtrl(this.MicGainCtrlAss, ((MainSurfaceDm)(base.MyDeviceManager)).InputGainRight.Name, (ushort)stripindex, stereovalue2, isoutput, this.EncoderArray, RightEncoderNames, "Right");
                                this.MicGainCtrlAss.ActivateSet();
                                this.CurrentSet = this.createAssignmentSetInputGainTrim(this.CurrentSet, ((MainSurfaceDm)(base.MyDeviceManager)).InputGainRight.Name, (ushort)stripindex, stereovalue2, isoutput, this.EncoderArray, RightEncoderNames, "Right");
                                this.CurrentSet.ActivateSet();
                            }
                            break;
                        case SurfaceObject.EncoderControllerModes.RightBusSend:
                            // Output bus path. After mapping and binding, the encoder set is built
                            // from the output channel name, BusRightOutput.Offset and its
                            // MapOffsetToIndex. Then the separate buses assignment set for the
                            // window is created, given the strip index and activated.
                            if (isoutput)
                            {
                                this.buseswndOut = wnd;
                                ((MainSurfaceDm)base.MyDeviceManager).BusRightOutput.MapSVIdsToWndObjMap(wnd);
                                foreach (BusControlOutput Bus in ((BusExtendedWndOutput)wnd).BusList)
                                {
                                    Bus.Bus_SurfaceObjectSV_Value = ((MainSurfaceDm)base.MyDeviceManager).BusRightOutput;
                                }
                                this.CurrentSet = this.createAssignmentSetBusEncoders(this.CurrentSet, SurfaceObject.getSystemOutputChannelNames((ushort)stripindex), (ushort)((MainSurfaceDm)base.MyDeviceManager).BusRightOutput.Offset, isoutput, this.EncoderArray, RightEncoderNames, ((MainSurfaceDm)base.MyDeviceManager).BusRightOutput.MapOffsetToIndex);
                                this.CurrentSet.ActivateSet();
                                ((MainSurfaceDm)base.MyDeviceManager).BusRightOutput.CreateAssignementSetForBuses(((MainSurfaceDm)base.MyDeviceManager).BusRightOutput.Name, SurfaceObject.getSystemOutputChannelNames((ushort)stripindex), wnd);
                                ((MainSurfaceDm)base.MyDeviceManager).BusRightOutput.BusesAssignementSet.StripIndex = stripindex;
                                ((MainSurfaceDm)base.MyDeviceManager).BusRightOutput.BusesAssignementSet.ActivateSet();
                            }
                            else
                            {
                                // Input bus path. It binds each bus control, maps state variables,
                                // and creates the buses set before building the encoder set. It
                                // passes null instead of an offset map. stripindex must be a valid
                                // index into SystemInputChannelNames.
                                this.buseswnd = wnd;
                                foreach (BusControl Bus2 in ((BusExtendedWnd)wnd).BusList)
                                {
                                    Bus2.Bus_SurfaceObjectSV_Value = ((MainSurfaceDm)base.MyDeviceManager).BusRight;
                                }

                                ((MainSurfaceDm)base.MyDeviceManager).BusRight.MapSVIdsToWndObjMap(wnd);
                                ((MainSurfaceDm)base.MyDeviceManager).BusRight.CreateAssignementSetForBuses(((MainSurfaceDm)base.MyDeviceManager).BusRight.Name, SystemInputChannelNames[stripindex], wnd);
                                ((MainSurfaceDm)base.MyDeviceManager).BusRight.BusesAssignementSet.StripIndex = stripindex;
                                this.CurrentSet = this.createAssignmentSetBusEncoders(this.CurrentSet, SystemInputChannelNames[stripindex], (ushort)((MainSurfaceDm)base.MyDeviceManager).BusRight.Offset, isoutput, this.EncoderArray, RightEncoderNames, null);
                                this.CurrentSet.ActivateSet();
                                ((MainSurfaceDm)base.MyDeviceManager).BusRight.BusesAssignementSet.ActivateSet();
                            }
                            break;
                        // The old set is deactivated before the EQ set is rebuilt. The builders
                        // also get the EQ object's EncoderOffset and frequency range, and
                        // EQStripIndex records which strip the EQ shows.
                        case SurfaceObject.EncoderControllerModes.RightEQ:
                            if (this.CurrentSet != null)
                            {
                                this.CurrentSet.DeActivateSet();
                            }
                            if (isoutput)
                            {
                                ((MainSurfaceDm)base.MyDeviceManager).SingleEqOutput.MapSVIdsToWndObjMap(wnd);
                                foreach (EQ_GenericFilter EQF in ((EQSectionWindow)wnd).EQFilters)
                                {
                                    EQF.SurfaceObjectSV_Value = ((MainSurfaceDm)base.MyDeviceManager).SingleEqOutput;
                                }
                                this.CurrentSet = this.createAssignmentSetEQOutput(this.CurrentSet, ((MainSurfaceDm)base.MyDeviceManager).SingleEqOutput.Name, SurfaceObject.getSystemOutputChannelNames((ushort)stripindex), ((MainSurfaceDm)base.MyDeviceManager).SingleEqOutput.EncoderOffset, this.EncoderArray, RightEncoderNames, "Right", true, ((MainSurfaceDm)base.MyDeviceManager).SingleEqOutput.EQ_FREQUENCYRANGE_Value);
                                ((MainSurfaceDm)base.MyDeviceManager).SingleEqOutput.EQStripIndex = stripindex;
                                this.CurrentSet.ActivateSet();
                            }
                            else
                            {
                                ((MainSurfaceDm)base.MyDeviceManager).SingleEq.MapSVIdsToWndObjMap(wnd);
                                foreach (EQ_GenericFilter EQF2 in ((EQSectionWindow)wnd).EQFilters)
                                {
                                    EQF2.SurfaceObjectSV_Value = ((MainSurfaceDm)base.MyDeviceManager).SingleEq;
                                }

                                this.CurrentSet = this.createAssignmentSetEQInput(this.CurrentSet, ((MainSurfaceDm)base.MyDeviceManager).SingleEq.Name, SystemInputChannelNames[stripindex], ((MainSurfaceDm)base.MyDeviceManager).SingleEq.EncoderOffset, this.EncoderArray, RightEncoderNames, "Right", true, ((MainSurfaceDm)base.MyDeviceManager).SingleEq.EQ_FREQUENCYRANGE_Value);
                                ((MainSurfaceDm)base.MyDeviceManager).SingleEq.EQStripIndex = stripindex;
                                this.CurrentSet.ActivateSet();
                            }
                            break;
                        // The strip index is formatted as two digits, so 3 becomes "03" and 12
                        // stays "12". FXNum is passed through unchanged.
                        case SurfaceObject.EncoderControllerModes.RightBandFX:
                            {
                                string ccodes = String.Format("{0:00}", stripindex);
                                this.CurrentSet = this.createAssignmentSetFXRight(this.CurrentSet, ccodes, FXNum, this.EncoderArray, RightEncoderNames);
                                this.CurrentSet.ActivateSet();
                                break;
                            }
                    }
                }
                finally
                {
                    // The release sits in finally, so an exception inside any mode case does not
                    // leave the mutex held.
                    RightEncoderAssignmentMutex.ReleaseMutex();
                }
            }
            catch (Exception e)
            {
                // Exceptions, including the timeout, are only printed. Any sets already rebuilt
                // before the failure stay as they are.
                Console.WriteLine(e.StackTrace);
            }
        }

        /// <summary>
        /// A strip index at or above MaxInputChannels counts as output. If MaxInputChannels were
        /// 48, strip 48 would be the first output.
        /// </summary>
        public override void FindEncoderMode()
        {
            bool isoutput = false;
            if (((MainSurfaceDm)base.MyDeviceManager).LayerController.CurrentStripIndex >= MaxInputChannels)
            {
                isoutput = true;
            }

            // Each query returns a tuple. Item1 says whether that window is in position 1, Item2
            // is the strip index passed on, and Item3 is the window.
            var resultEQ = ((MainSurfaceDm)base.MyDeviceManager).IsEQChannelInPosition(1, isoutput);
            var resultMicGain = ((MainSurfaceDm)base.MyDeviceManager).IsMicGainInPosition(1, isoutput);
            var resultBusSend = ((MainSurfaceDm)base.MyDeviceManager).IsBusSendInPosition(1, isoutput);
            // Priority is EQ, then mic gain, then bus send. If none is in position 1, the encoders
            // fall back to vertical pan with no window at the current layer strip.
            if (resultEQ.Item1)
            {
                this.setEncoderModes(SurfaceObject.EncoderControllerModes.RightEQ, resultEQ.Item3, resultEQ.Item2, isoutput, "");
            }
            else if (resultMicGain.Item1)
            {
                this.setEncoderModes(SurfaceObject.EncoderControllerModes.RightMicGain, resultMicGain.Item3, resultMicGain.Item2, isoutput, "");
            }
            else if (resultBusSend.Item1)
            {
                this.setEncoderModes(SurfaceObject.EncoderControllerModes.RightBusSend, resultBusSend.Item3, resultBusSend.Item2, isoutput, "");
            }
            else
            {
                this.setEncoderModes(SurfaceObject.EncoderControllerModes.RightVerticalPan, null, ((MainSurfaceDm)base.MyDeviceManager).LayerController.CurrentStripIndex, isoutput);
            }
        }

        /// <summary>
        /// Sets the same lock state on every vertical encoder.
        /// </summary>
        public override void LockEncoders(bool IsLocked)
        {
            for (int i = 0; i < NumberofVerticalEncoders; i++)
            {
                this.EncoderArray[i].IsLocked = IsLocked;
            }
        }

        /// <summary>
        /// Passes this bank's encoders and the given offset to the shared base routine, with true
        /// as the fixed third argument.
        /// </summary>
        public virtual void UpdateEQFrequency(bool IsClassic, int EncoderOffset)
        {
            base.UpdateEQFreqencyEncoders(this.EncoderArray, EncoderOffset, true, IsClassic);
        }

        /// <summary>
        /// CurrentSet must not be null, because its Name is read on both paths. Calling
        /// setEncoderModes or FindEncoderMode from here takes the mutex, so SetOffset must not be
        /// called while this thread already holds it.
        /// </summary>
        public void SetOffset(int offs, bool Isoutput, int Index, Window wnd = null)
        {
            if (Isoutput) // buses based on output
            {
                ((MainSurfaceDm)(base.MyDeviceManager)).BusRightOutput.Offset = offs;
                // For outputs, the new offset is applied only when a window is supplied and the
                // gain or trim set is not showing. Otherwise the offset is just stored.
                if ((!this.CurrentSet.Name.Contains("Input Gain")) && (wnd != null))
                {
                    this.setEncoderModes(SurfaceObject.EncoderControllerModes.RightBusSend, wnd, Index, Isoutput);
                }
            }
            else // buses based on input
            {
                ((MainSurfaceDm)(base.MyDeviceManager)).BusRight.Offset = offs;
                // For inputs, a non-gain set is rebuilt as bus send on the device manager's right
                // bus window. While the gain set is showing, FindEncoderMode chooses the mode
                // again instead.
                if (!this.CurrentSet.Name.Contains("Input Gain"))
                {

                    this.setEncoderModes(SurfaceObject.EncoderControllerModes.RightBusSend, ((MainSurfaceDm)(base.MyDeviceManager)).busextendwnd_right, Index, Isoutput);
                }
                else
                {
                    this.FindEncoderMode();
                }
            }
        }

        public override ushort setupSubObjects(ushort StartingHandle, string Name)
        {
            // Adds nothing to the base setup and returns whatever next handle the base reports.
            ushort num = StartingHandle;
            num = base.setupSubObjects(num, Name);
            return num;
        }

        public override void ShiftStripData(int datatype)
        {
            // Only stored. It takes effect on the next ShiftToStrip call.
            this.shiftstrip_datatype = datatype;
        }

        public override void ShiftToStrip(int stripindex, bool output)
        {
            try
            {
                if (!RightEncoderAssignmentMutex.WaitOne(TimeSpan.FromSeconds(5)))
                    throw new TimeoutException("RightEncoderAssignmentMutex Mutex timed out.");

                try
                {
                    switch (this.shiftstrip_datatype)
                    {
                        case 0: // shift GAIN and TRIMmer
                            // Only a set with exactly this name is deactivated. Any other current
                            // set stays active until a builder replaces it.
                            if (this.CurrentSet != null && this.CurrentSet.Name.Equals("Input Gain or Trim Assignment"))
                            {
                                this.CurrentSet.DeActivateSet();
                            }

                            if (output) // Output Gain or Trim
                            {
                                bool stereovalue = ((MainSurfaceDm)(base.MyDeviceManager)).inputTrimObjRight.stereovalue;
                                // With stereo trim, the pair is addressed by its first strip counted
                                // after the mix channels, as in setEncoderModes; for example, 6
                                // becomes 5 with three mix channels, and 7 becomes 6 with none.
                                if (stereovalue && (stripindex - MaxMixChannels) % 2 == 1)
                                {
                                    stripindex--;
                                }
                                ((MainSurfaceDm)(base.MyDeviceManager)).inputTrimObjRight.CurrentStripIndex = (ushort)stripindex;
                                // The control set is always rebuilt for the new strip.
                                this.MicGainCtrlAss = this.createAssignmentSetInputGainTrimCtrl(this.MicGainCtrlAss, ((MainSurfaceDm)(base.MyDeviceManager)).inputTrimObjRight.Name, (ushort)stripindex, stereovalue, output, this.EncoderArray, RightEncoderNames, "Right");
                                this.MicGainCtrlAss.ActivateSet();

                                // When bus encoders are allowed on the right, CurrentSet is not
                                // rebuilt, so the encoders keep their current assignment.
                                if (!((MainSurfaceDm)(base.MyDeviceManager)).AllowBusEncodersRight) // with output mic and layer gain ctrl in use, rest is GAIN ONLY 
                                {
                                    this.CurrentSet = this.createAssignmentSetInputGainTrim(this.CurrentSet, ((MainSurfaceDm)(base.MyDeviceManager)).inputTrimObjRight.Name, (ushort)stripindex, stereovalue, output, this.EncoderArray, RightEncoderNames, "Right");
                                    this.CurrentSet.ActivateSet();
                                }
                            }
                            else
                            {
                                // Stereo comes from the saved input gain window's control, not
                                // from InputGainRight. If that window was never saved, this line
                                // throws, and the error is only printed.
                                bool StereoChannelModeValue = ((InputGainExtendedWnd)localinputgainwnd).InputGainLarge.StereoChannelModeValue;
                                ((MainSurfaceDm)(base.MyDeviceManager)).InputGainRight.CurrentStripIndex = (ushort)stripindex;
                                this.MicGainCtrlAss = this.createAssignmentSetInputGainTrimCtrl(this.MicGainCtrlAss, ((MainSurfaceDm)(base.MyDeviceManager)).InputGainRight.Name, (ushort)stripindex, StereoChannelModeValue, output, this.EncoderArray, RightEncoderNames, "Right");
                                this.MicGainCtrlAss.ActivateSet();

                                if (!((MainSurfaceDm)(base.MyDeviceManager)).AllowBusEncodersRight) // with output mic and layer gain ctrl in use, rest is GAIN ONLY 
                                {
                                    this.CurrentSet = this.createAssignmentSetInputGainTrim(this.CurrentSet, ((MainSurfaceDm)(base.MyDeviceManager)).InputGainRight.Name, (ushort)stripindex, StereoChannelModeValue, output, this.EncoderArray, RightEncoderNames, "Right");
                                    this.CurrentSet.ActivateSet();
                                }
                            }
                            break;
                        // The EQ is rebuilt for the new strip with the same builders as
                        // setEncoderModes, but the window's filters are not rebound and state
                        // variables are not remapped.
                        case 4: // EQ or EQOUTPUT
                            if (this.CurrentSet != null)
                            {
                                this.CurrentSet.DeActivateSet();
                            }

                            if (output) // EQ Output
                            {
                                this.CurrentSet = this.createAssignmentSetEQOutput(this.CurrentSet, ((MainSurfaceDm)(base.MyDeviceManager)).SingleEqOutput.Name, SurfaceObject.getSystemOutputChannelNames((ushort)stripindex), ((MainSurfaceDm)(base.MyDeviceManager)).SingleEqOutput.EncoderOffset, this.EncoderArray, RightEncoderNames, "Right", true, ((MainSurfaceDm)(base.MyDeviceManager)).SingleEqOutput.EQ_FREQUENCYRANGE_Value);
                                ((MainSurfaceDm)(base.MyDeviceManager)).SingleEqOutput.EQStripIndex = stripindex;
                                this.CurrentSet.ActivateSet();
                            }
                            else // EQ INPUT
                            {
                                this.CurrentSet = this.createAssignmentSetEQInput(this.CurrentSet, ((MainSurfaceDm)(base.MyDeviceManager)).SingleEq.Name, SystemInputChannelNames[stripindex], ((MainSurfaceDm)(base.MyDeviceManager)).SingleEq.EncoderOffset, this.EncoderArray, RightEncoderNames, "Right", true, ((MainSurfaceDm)(base.MyDeviceManager)).SingleEq.EQ_FREQUENCYRANGE_Value);
                                ((MainSurfaceDm)(base.MyDeviceManager)).SingleEq.EQStripIndex = stripindex;
                                this.CurrentSet.ActivateSet();
                            }
                            break;
                        // Relies on the bus windows saved by setEncoderModes. The select-button
                        // buses set is rebuilt and activated whether or not bus encoders are
                        // allowed.
                        case 1: // Buses
                            if (output) // Buses Output
                            {
                                ((MainSurfaceDm)base.MyDeviceManager).BusRightOutput.MapSVIdsToWndObjMap(this.buseswndOut);
                                foreach (BusControlOutput Bus in ((BusExtendedWndOutput)this.buseswndOut).BusList)
                                {
                                    Bus.Bus_SurfaceObjectSV_Value = ((MainSurfaceDm)base.MyDeviceManager).BusRightOutput;
                                }

                                ((MainSurfaceDm)base.MyDeviceManager).BusRightOutput.CreateAssignementSetForBuses(((MainSurfaceDm)base.MyDeviceManager).BusRightOutput.Name, SurfaceObject.getSystemOutputChannelNames((ushort)stripindex), this.buseswndOut);
                                ((MainSurfaceDm)base.MyDeviceManager).BusRightOutput.BusesAssignementSet.StripIndex = stripindex;

                                // When bus encoders are not allowed, CurrentSet is neither rebuilt
                                // nor deactivated here.
                                if (((MainSurfaceDm)base.MyDeviceManager).AllowBusEncodersRight)
                                {
                                    this.CurrentSet = this.createAssignmentSetBusEncoders(this.CurrentSet, SurfaceObject.getSystemOutputChannelNames((ushort)stripindex), (ushort)((MainSurfaceDm)base.MyDeviceManager).BusRightOutput.Offset, output, this.EncoderArray, RightEncoderNames, ((MainSurfaceDm)base.MyDeviceManager).BusRightOutput.MapOffsetToIndex);
                                    this.CurrentSet.ActivateSet();
                                }

                                ((MainSurfaceDm)base.MyDeviceManager).BusRightOutput.BusesAssignementSet.ActivateSet();

                            }
                            else // Buses Input
                            {
                                // The input path rebinds each bus control to BusRight and then
                                // rebuilds the buses set against the saved input window.
                                foreach (BusControl Bus in ((BusExtendedWnd)this.buseswnd).BusList)
                                {
                                    Bus.Bus_SurfaceObjectSV_Value = ((MainSurfaceDm)base.MyDeviceManager).BusRight;
                                }

                                ((MainSurfaceDm)base.MyDeviceManager).BusRight.CreateAssignementSetForBuses(((MainSurfaceDm)base.MyDeviceManager).BusRight.Name, SystemInputChannelNames[stripindex], this.buseswnd);
                                ((MainSurfaceDm)base.MyDeviceManager).BusRight.BusesAssignementSet.StripIndex = stripindex;

                                // allow buses or not 
                                if (((MainSurfaceDm)base.MyDeviceManager).AllowBusEncodersRight)
                                {
                                    // This builder takes no offset map, the same as the input path
                                    // in setEncoderModes.
                                    this.CurrentSet = this.createAssignmentSetBusEncoders(this.CurrentSet, SystemInputChannelNames[stripindex], (ushort)((MainSurfaceDm)base.MyDeviceManager).BusRight.Offset, output, this.EncoderArray, RightEncoderNames, null);
                                    this.CurrentSet.ActivateSet();
                                }

                                // always do buses select button
                                ((MainSurfaceDm)base.MyDeviceManager).BusRight.BusesAssignementSet.ActivateSet();
                            }
                            break;
                    }
                }
                finally
                {
                    // Released in finally on the same thread that acquired it, which a Mutex
                    // requires.
                    RightEncoderAssignmentMutex.ReleaseMutex();
                }
            }
            catch (Exception e)
            {
                // Failures, including a null saved window or a timeout, are only printed. Sets
                // built before the failure stay active.
                Console.WriteLine(e.StackTrace);
            }
        }

        // AUDIO CONTROL HARDWIRED ENCODERS
        public void addHardwareEventsIn()
        {
            // HardwareEventMap is a Dictionary, so Add throws ArgumentException if any of these
            // ids is already present. RightEncoderNames must hold at least 12 names.
            Dictionary<HardwareEventIds, string> hardwareEvents = ((SurfaceDevice)base.MyDeviceManager).HardwareEventMap;
            // The TR ids map in order to the first 12 right encoder names.
            hardwareEvents.Add(HardwareEventIds.DigitsEncEvtTR, RightEncoderNames[0]);
            hardwareEvents.Add(HardwareEventIds.DigitsInputsTR, RightEncoderNames[1]);
            hardwareEvents.Add(HardwareEventIds.Enc3EvtTR, RightEncoderNames[2]);
            hardwareEvents.Add(HardwareEventIds.Enc4EvtTR, RightEncoderNames[3]);
            hardwareEvents.Add(HardwareEventIds.Enc5EvtTR, RightEncoderNames[4]);
            hardwareEvents.Add(HardwareEventIds.Enc6EvtTR, RightEncoderNames[5]);
            hardwareEvents.Add(HardwareEventIds.Enc7EvtTR, RightEncoderNames[6]);
            hardwareEvents.Add(HardwareEventIds.Enc8EvtTR, RightEncoderNames[7]);
            hardwareEvents.Add(HardwareEventIds.Enc9EvtTR, RightEncoderNames[8]);
            hardwareEvents.Add(HardwareEventIds.Enc10EvtTR, RightEncoderNames[9]);
            hardwareEvents.Add(HardwareEventIds.Enc11EvtTR, RightEncoderNames[10]);
            hardwareEvents.Add(HardwareEventIds.Enc12EvtTR, RightEncoderNames[11]);

            // The TL ids map to the same 12 names, so events from both rows reach the same encoder
            // objects.
            hardwareEvents.Add(HardwareEventIds.DigitsEncEvtTL, RightEncoderNames[0]); // metering pots
            hardwareEvents.Add(HardwareEventIds.DigitsInputsTL, RightEncoderNames[1]); // metering pots
            hardwareEvents.Add(HardwareEventIds.Enc3EvtTL, RightEncoderNames[2]); // metering pots
            hardwareEvents.Add(HardwareEventIds.Enc4EvtTL, RightEncoderNames[3]); // metering pots
            hardwareEvents.Add(HardwareEventIds.Enc5EvtTL, RightEncoderNames[4]); // metering pots
            hardwareEvents.Add(HardwareEventIds.Enc6EvtTL, RightEncoderNames[5]); // metering pots
            hardwareEvents.Add(HardwareEventIds.Enc7EvtTL, RightEncoderNames[6]); // metering pots
            hardwareEvents.Add(HardwareEventIds.Enc8EvtTL, RightEncoderNames[7]); // metering pots
            hardwareEvents.Add(HardwareEventIds.Enc9EvtTL, RightEncoderNames[8]); // metering pots
            hardwareEvents.Add(HardwareEventIds.Enc10EvtTL, RightEncoderNames[9]); // metering pots
            hardwareEvents.Add(HardwareEventIds.Enc11EvtTL, RightEncoderNames[10]); // n/a
            hardwareEvents.Add(HardwareEventIds.Enc12EvtTL, RightEncoderNames[11]); // metering pots
        }
    }
}
