/*
 * Binds the right-hand column of vertical encoders on the main surface to one parameter group at a
 * time: input gain or output trim, bus sends, a single-channel EQ, or effect parameters. The
 * constructor builds one encoder switch object per encoder and registers each with the device
 * manager by handle and by name. It also maps the right-encoder hardware event IDs to encoder
 * names. setEncoderModes and ShiftToStrip tear down and rebuild the active assignment sets, and
 * both hold one static mutex while doing so. FindEncoderMode picks a mode from what the device
 * manager reports at position 1, and SetOffset and ShiftStripData store values that later rebuilds
 * read. Windows, strip indexes and the shift selector stored by one call are read back by later
 * calls, so callers must make those calls in the right order.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using System.Windows;
using MelriRa;
using MelriRa.GUIControls;
using MelriRa;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using MelriRa.Properties;



using System.Media;
using Galritra;
using Etype_MainSurface;



namespace Galritra.Objects
{
    /// <summary>
    /// Keeps the mode, the active assignment set and the last window used for each group as
    /// instance state. The encoder objects are created once and reused for every mode.
    /// </summary>
    public class VerticalRightEncoderCtrlObj : EncoderCtrlObj
    {


        // Current encoder controller mode
        public SurfaceObject.EncoderControllerModes CurrentEncoderMode = SurfaceObject.EncoderControllerModes.KNOBMODE_OFF;

        /// <summary>
        /// Empty set created in the constructor. CurrentSet starts as this set and falls back to it
        /// on KNOBMODE_OFF, so CurrentSet begins non-null and SetOffset can read its Name.
        /// </summary>
        private AssignmentSet AssBlank;
        /// <summary>
        /// Bus window last passed to the input branch of KNOBMODE_VBUS_SEND. ShiftToStrip case 1
        /// reuses it, so that mode must be set for an input strip before shifting.
        /// </summary>
        private Window buseswnd = null;
        /// <summary>
        /// Output counterpart of buseswnd, read by ShiftToStrip case 1 for output strips.
        /// </summary>
        private Window buseswndOut = null;
        /// <summary>
        /// Assignment set currently driving the encoders. Each rebuild passes the previous set to a
        /// create helper and stores the set it returns.
        /// </summary>
        private AssignmentSet CurrentSet;
        /// <summary>
        /// Second set built alongside CurrentSet in gain/trim modes and activated before it.
        /// </summary>
        private AssignmentSet MicGainCtrlAss;
        /// <summary>
        /// Assigned only by the input branch of KNOBMODE_INPUT_TRIM_EXTENDED. ShiftToStrip case 0
        /// reads the stereo flag from it for input strips; while it is null that read throws, and
        /// the catch there absorbs the exception.
        /// </summary>
        private Window localinputgainwnd = null;
        /// <summary>
        /// Output trim window last passed to KNOBMODE_INPUT_TRIM_EXTENDED.
        /// </summary>
        private Window outputtrimwnd = null;
        /// <summary>
        /// Window from the most recent setEncoderModes call, stored for every mode, including the
        /// null that FindEncoderMode passes by default.
        /// </summary>
        private Window localwnd = null;
        /// <summary>
        /// Backing field for CurrentChannelIndex; no range check is applied to it.
        /// </summary>
        private ushort m_CurrentChannelIndex;

        /// <summary>
        /// One encoder switch per vertical encoder, in the same order as RightEncoderNames; filled
        /// in the constructor.
        /// </summary>
        private EncoderSwObj[] EncoderArray = new EncoderSwObj[NumberofVerticalEncoders];

        /// <summary>
        /// Selects the branch ShiftToStrip takes: 0 for gain/trim, 1 for bus sends, 4 for EQ. Any
        /// other value makes ShiftToStrip do nothing. It starts at 0.
        /// </summary>
        int shiftstrip_datatype = 0;

        private bool BusesIn = false;


        /// <summary>
        /// dm must be a MainSurfaceDm, because it is cast to one for handle allocation and
        /// registration; any other type makes the constructor throw.
        /// </summary>
        public VerticalRightEncoderCtrlObj(DeviceManager dm) : base(dm)
        {
			// Set device memory
            MyDeviceManager = dm;

			#region State Variable Definitions
			// Now, create the attributes for the "States"
            foreach (KeyValuePair<EncCtrlSvIds, StateVars> kvp in SvMap)
            {
                // Points each state variable in the map back at this controller as its parent.
                StateVars sv = kvp.Value;
                sv.Parent = this;
            }


            #endregion

            // Create a blank set
            AssBlank = new AssignmentSet("Blank Set", MyDeviceManager);

            // Point each set to the blank set.
            CurrentSet = AssBlank;

            #region "SetupSubObjects"



            // Each encoder is built, registered by handle and by name, and set to isolated
            // momentary switch mode before the hardware event IDs are mapped.
            for (int i = 0; i < NumberofVerticalEncoders; i++)
            {
                // Handles come from the device manager's running counter, and post-increment
                // returns the current value before advancing it. If the counter is 100, the
                // encoders get 100, 101, 102 and so on, and later objects continue after the last
                // one.
                EncoderArray[i] = (EncoderSwObj.Factory(dm, ((MainSurfaceDm)dm).currentHandle++, RightEncoderNames[i]));
                ((MainSurfaceDm)dm).ObjectHandleMap.Add(EncoderArray[i].Handle, EncoderArray[i]);
                ((MainSurfaceDm)dm).ObjectNameMap.Add(EncoderArray[i].Name, EncoderArray[i]);

                // Knob mode
                StateVars sv;
                // Looks up the encoder's own switch-mode state variable and overwrites its data
                // byte, so each encoder's push switch acts as an isolated momentary switch.
                EncoderArray[i].SvMap.TryGetValue((ushort)StateVariablesIds.StateVariableIDs.SwitchSvIds.SwitchMode, out sv);
                StateVarsSwitch msv = (StateVarsSwitch)sv;
                msv.Data = (byte)SwitchObj.SwitchModes.IsolatedMomentary;
                ((SwitchObj)EncoderArray[i]).ChangeInterval(600);
            }



            #endregion

            // set global hardware events
            addHardwareEventsIn();



        }


        /// <summary>
        /// A plain stored value; setting it does not reassign any encoders.
        /// </summary>
        public ushort CurrentChannelIndex
        {
            get
            {
                return m_CurrentChannelIndex;
            }
            set
            {

                m_CurrentChannelIndex = value;
            }
        }

        /// <summary>
        /// Handle an incoming message
        /// </summary>
        public override UInt16 EntryPointMessage(Galritra.Messages.Message message)
        {
            // Every path returns 0, including after an exception, so the return value carries no
            // status.
            try
            {
                // Look for comm message

                if (message.MessageType == Galritra.Messages.Message.eMsgType.CommMessage)
                {
                    // For comm messages, the parameter ID is used as a key into this controller's
                    // SvMap. If no entry matches, sv stays null and is passed to DecodeMessage
                    // unchanged.
                    UInt16 SvNumber = message.SvParamID;

                    StateVars sv;
                    SvMap.TryGetValue((EncCtrlSvIds)SvNumber, out sv);

                    // Decode message
                    DecodeMessage(message, sv);

                }

                else
                {
                    // Messages that are not comm messages go to the base class handling.
                    base.EntryPointMessage(message);
                }
                return 0;
            }
            catch (Exception ex)
            {
                Globals.ReportMsgError(ex);
                return 0;
            }
        }

        /// <summary>
        /// Returns the state variable for SvNumber, or logs and returns null when the map has no
        /// such key, so callers must check for null.
        /// </summary>
        public override StateVars getSV(UInt16 SvNumber)
        {
            StateVars sv;
            SvMap.TryGetValue((EncCtrlSvIds)SvNumber, out sv);
            if (sv == null)
            {
                Logger.Write(string.Format("Can't find SV "), MelriRa.Properties.ClassSettings.Default.ProcessName);
            }
            return sv;
        }



        #region Hardware Event
        /// <summary>
        /// Only KNOBMODE_VBUS_SEND forwards raw hardware data, to the input bus object. Trim mode,
        /// EQ mode and every unlisted mode ignore the data here, and every event is logged with its
        /// ID whatever the mode.
        /// </summary>
        public override void HardwareEvent(byte[] DataBlock, HardwareEventIds HardwareID)
        {
            try
            {
                // Decode hardware event
                switch (CurrentEncoderMode)
                {
                    case SurfaceObject.EncoderControllerModes.KNOBMODE_VBUS_SEND:
                        ((MainSurfaceDm)MyDeviceManager).BusRight.HardwareEvent(DataBlock, HardwareID);
                        break;
                    case SurfaceObject.EncoderControllerModes.KNOBMODE_INPUT_TRIM:
                        break;
                    case SurfaceObject.EncoderControllerModes.KNOBMODE_SINGLE_OUTPUT_EQ:
                        break;
                }


                Logger.Write(string.Format("HardwareID {0}", HardwareID), MelriRa.Properties.ClassSettings.Default.ProcessName);

            }
            catch (Exception ex)
            {
                // Exceptions from the forward or the log are reported and swallowed, so
                // HardwareEvent does not pass an exception on to its caller.
                Globals.ReportMsgError(ex);
            }

        }
        #endregion Hardware Event

        #region Signaller
        /// <summary>
        /// Clear the current assignment set, or create a dummy one if there is none
        /// </summary>
        public void createAssignmentSetBlank(UInt16 LeftIndexChannel, bool IsOutput)
        {



            // When a set exists it is emptied in place, so CurrentSet keeps the same object; if
            // that object is AssBlank, the blank set itself is deactivated and cleared. A new
            // dummy set is made only when CurrentSet is null.
            if (CurrentSet == null)
            {
                CurrentSet = new AssignmentSet("Dummy Assignment", MyDeviceManager);
            }
            else
            {
                CurrentSet.DeActivateSet();
                CurrentSet.ClearSet();
            }

        }

        /// <summary>
        /// Rewires the right encoders for EncoderMode while holding the static mutex. Each case
        /// that uses the window casts wnd to the window type it expects. A wrong or null window
        /// throws inside the lock; the finally releases the mutex, and the outer catch only writes
        /// the stack trace.
        /// </summary>
        public override void setEncoderModes(SurfaceObject.EncoderControllerModes EncoderMode, Window wnd, int stripindex, bool isoutput, string FXNum = "")
        {
            try
            {
                // Only one thread can access encoder assignment at a time
                if (!RightEncoderAssignmentMutex.WaitOne(TimeSpan.FromSeconds(5)))
                {
                    // The throw comes before the inner try, so ReleaseMutex is not called on a
                    // mutex this thread never acquired. The timeout exception goes to the outer
                    // catch.
                    throw new TimeoutException("RightEncoderAssignmentMutex Mutex timed out.");
                }
                try
                {
                    // Mode and window are recorded before any case runs. So a mode without a case
                    // still changes CurrentEncoderMode and localwnd, and the new mode stays
                    // recorded even if a case throws.
                    CurrentEncoderMode = EncoderMode;

                    localwnd = wnd;
                    switch (EncoderMode)
                    {
                        // Deactivates and clears the current set, drops the input-gain window
                        // bindings, and falls back to the blank set, so later calls start from
                        // AssBlank.
                        case SurfaceObject.EncoderControllerModes.KNOBMODE_OFF:
                            if (CurrentSet != null)
                            {
                                CurrentSet.DeActivateSet();
                                CurrentSet.ClearSet();
                            }

                            // Force release of wnd combinations
                            ((MainSurfaceDm)MyDeviceManager).InputGainRight.WindObjMap.Clear();
                            CurrentSet = AssBlank;
                            break;
                        // Plain trim mode only empties the current set through
                        // createAssignmentSetBlank and builds nothing new. FindEncoderMode uses
                        // this mode as its default.
                        case SurfaceObject.EncoderControllerModes.KNOBMODE_INPUT_TRIM:
                            createAssignmentSetBlank((UInt16)stripindex, isoutput);
                            break;
                        // Output strips use the right trim object with an OutputTrimExtendedWnd,
                        // and input strips use the right input-gain object with an
                        // InputGainExtendedWnd. Both rebuild the control set first and CurrentSet
                        // second, activating each right after it is built.
                        case SurfaceObject.EncoderControllerModes.KNOBMODE_INPUT_TRIM_EXTENDED:
                            if (isoutput)
                            {
                                outputtrimwnd = wnd;
                                ((MainSurfaceDm)MyDeviceManager).inputTrimObjRight.MapSVIdsToWndObjMap(wnd);
                                ((OutputTrimExtendedWnd)wnd).OutputTrimLargeCtrl.OutputTrim_SurfaceObjectSV_Value = ((MainSurfaceDm)MyDeviceManager).inputTrimObjRight;
                                bool stereomode1 = ((MainSurfaceDm)MyDeviceManager).inputTrimObjRight.stereovalue;

                                // With no mix channels, a stereo output strip moves to the even
                                // first strip of its pair: 7 becomes 6, and 6 stays 6. When there
                                // are mix channels, the index passes through unchanged here,
                                // unlike in ShiftToStrip.
                                if (MaxMixChannels == 0) // odd changes
                                {
                                    if (stereomode1)
                                    {

                                        if ((stripindex & 1) == 1) stripindex--;
                                    }
                                    else
                                    {
                                        if (stereomode1)
                                            if ((stripindex % 2) == 0) stripindex--;
                                    }
                                }
                                ((MainSurfaceDm)MyDeviceManager).inputTrimObjRight.CurrentStripIndex = (UInt16)stripindex;
                                ((OutputTrimExtendedWnd)wnd).SelectedChannel = stripindex;
                                // Add output trim control
                                MicGainCtrlAss =
                                    createAssignmentSetInputGainTrimCtrl(MicGainCtrlAss, ((MainSurfaceDm)MyDeviceManager).inputTrimObjRight.Name,
                                                                (UInt16)stripindex, stereomode1, isoutput,
                                                                EncoderArray, RightEncoderNames,"Right");
                                MicGainCtrlAss.ActivateSet();
                                // Create assignment set
                                CurrentSet = createAssignmentSetInputGainTrim(CurrentSet, ((MainSurfaceDm)MyDeviceManager).inputTrimObjRight.Name,
                                                                (UInt16)stripindex, stereomode1, isoutput,
                                                                EncoderArray, RightEncoderNames, "Right");
                                CurrentSet.ActivateSet();
                            }
                            else
                            {
                                // Input strips keep the index they were given; no stereo pairing
                                // is applied on this side.
                                localinputgainwnd = wnd;
                                ((MainSurfaceDm)MyDeviceManager).InputGainRight.MapSVIdsToWndObjMap(wnd);
                                ((InputGainExtendedWnd)wnd).InputGainLarge.InputGain_SurfaceObjectSV_Value = ((MainSurfaceDm)MyDeviceManager).InputGainRight;
                                bool stereomode1 = ((MainSurfaceDm)MyDeviceManager).InputGainRight.stereovalue;
                                ((MainSurfaceDm)MyDeviceManager).InputGainRight.CurrentStripIndex = (UInt16)stripindex;
                                // Add icon control
                                MicGainCtrlAss =
                                    createAssignmentSetInputGainTrimCtrl(MicGainCtrlAss, ((MainSurfaceDm)MyDeviceManager).InputGainRight.Name,
                                                                (UInt16)stripindex, stereomode1, isoutput,
                                                                EncoderArray, RightEncoderNames, "Right");
                                MicGainCtrlAss.ActivateSet();
                                // Create assignment set
                                CurrentSet = createAssignmentSetInputGainTrim(CurrentSet, ((MainSurfaceDm)MyDeviceManager).InputGainRight.Name,
                                                                (UInt16)stripindex, stereomode1, isoutput,
                                                                EncoderArray, RightEncoderNames, "Right");
                                CurrentSet.ActivateSet();
                            }

                            break;
                        // Output strips use the output bus object and channel names from
                        // getSystemOutputChannelNames. Input strips use the input bus object and
                        // SystemInputChannelNames, so stripindex must be a valid index into that
                        // array.
                        case SurfaceObject.EncoderControllerModes.KNOBMODE_VBUS_SEND:
                            if (isoutput)
                            {
                                // Stored so that ShiftToStrip can rebuild bus assignments for
                                // another output strip without being given a window.
                                buseswndOut = wnd;
                                ((MainSurfaceDm)MyDeviceManager).BusRightOutput.MapSVIdsToWndObjMap(wnd);
                                // Assign BusControls to be assocated with a SVSurfaceObject
                                foreach (BusControlOutput bWnd in ((BusExtendedWndOutput)wnd).BusList)
                                {
                                    bWnd.Bus_SurfaceObjectSV_Value = ((MainSurfaceDm)MyDeviceManager).BusRightOutput;
                                }
                                // Create bus assignments
                                CurrentSet = createAssignmentSetBusEncoders(CurrentSet, getSystemOutputChannelNames((UInt16)stripindex),
                                                                               (UInt16)((MainSurfaceDm)MyDeviceManager).BusRightOutput.Offset, true, EncoderArray,
                                                                               RightEncoderNames, ((MainSurfaceDm)MyDeviceManager).BusRightOutput.MapOffsetToIndex);
                                // The encoder set is built with the bus object's current Offset
                                // and its MapOffsetToIndex, so an Offset written by SetOffset
                                // takes effect on the next rebuild. This set is activated before
                                // the bus window set is built and activated.
                                CurrentSet.ActivateSet();
                                // Create assignment set for buses
                                ((MainSurfaceDm)MyDeviceManager).BusRightOutput.CreateAssignementSetForBuses(((MainSurfaceDm)MyDeviceManager).BusRightOutput.Name,
                                                                                           getSystemOutputChannelNames((UInt16)stripindex), wnd);
                                ((MainSurfaceDm)MyDeviceManager).BusRightOutput.BusesAssignementSet.StripIndex = stripindex;
                                ((MainSurfaceDm)MyDeviceManager).BusRightOutput.BusesAssignementSet.ActivateSet();
                            }
                            else
                            {
                                // On the input side, the bus window set is built before the
                                // encoder set, and the encoder set gets a null offset map. The
                                // encoder set is still activated first.
                                buseswnd = wnd;
                                // Assign BusControls to be assocated with a SVSurfaceObject
                                foreach (BusControl bWnd in ((BusExtendedWnd)wnd).BusList)
                                {
                                    bWnd.Bus_SurfaceObjectSV_Value = ((MainSurfaceDm)MyDeviceManager).BusRight;
                                }
                                ((MainSurfaceDm)MyDeviceManager).BusRight.MapSVIdsToWndObjMap(wnd);
                                // Create assignment set for buses
                                ((MainSurfaceDm)MyDeviceManager).BusRight.CreateAssignementSetForBuses(((MainSurfaceDm)MyDeviceManager).BusRight.Name,
                                                                                        SystemInputChannelNames[stripindex], wnd);
                                ((MainSurfaceDm)MyDeviceManager).BusRight.BusesAssignementSet.StripIndex = stripindex;
                                // Create assignment set
                                CurrentSet = createAssignmentSetBusEncoders(CurrentSet, (SystemInputChannelNames[stripindex]),
                                                                               (UInt16)((MainSurfaceDm)MyDeviceManager).BusRight.Offset, false, EncoderArray,
                                                                               RightEncoderNames, null);


                                CurrentSet.ActivateSet();
                                ((MainSurfaceDm)MyDeviceManager).BusRight.BusesAssignementSet.ActivateSet();
                            }
                            break;
                        // The current set is only deactivated, not cleared, before the EQ set
                        // replaces it. Each filter window is bound to the single-EQ object for its
                        // side, and the encoder offset and frequency range come from that object.
                        case SurfaceObject.EncoderControllerModes.KNOBMODE_SINGLE_OUTPUT_EQ:
                            if (CurrentSet != null)
                            {
                                CurrentSet.DeActivateSet();
                            }
                            if (isoutput)
                            {
                                //set output per eq output
                                ((MainSurfaceDm)MyDeviceManager).SingleEqOutput.MapSVIdsToWndObjMap(wnd);
                                foreach (EQ_GenericFilter eqWnd in ((EQSectionWindow)wnd).EQFilters)
                                {
                                    // Register filters with SVSurfaceObject
                                    eqWnd.SurfaceObjectSV_Value = ((MainSurfaceDm)MyDeviceManager).SingleEqOutput;
                                }
                                // create output assignments
                                CurrentSet = createAssignmentSetEQOutput(CurrentSet, ((MainSurfaceDm)MyDeviceManager).SingleEqOutput.Name,
                                                                           getSystemOutputChannelNames((UInt16)stripindex),
                                                                           ((MainSurfaceDm)MyDeviceManager).SingleEqOutput.EncoderOffset,
                                                                           EncoderArray, RightEncoderNames, "Right", true, ((MainSurfaceDm)MyDeviceManager).SingleEqOutput.EQ_FREQUENCYRANGE_Value);
                                ((MainSurfaceDm)MyDeviceManager).SingleEqOutput.EQStripIndex = stripindex;

                                CurrentSet.ActivateSet();

                            }
                            else
                            {
                                ((MainSurfaceDm)MyDeviceManager).SingleEq.MapSVIdsToWndObjMap(wnd);
                                foreach (EQ_GenericFilter eqWnd in ((EQSectionWindow)wnd).EQFilters)
                                {
                                    // Register filters with SVSurfaceObject
                                    eqWnd.SurfaceObjectSV_Value = ((MainSurfaceDm)MyDeviceManager).SingleEq;
                                }
                                // create input assignments
                                CurrentSet = createAssignmentSetEQInput(CurrentSet, ((MainSurfaceDm)MyDeviceManager).SingleEq.Name,
                                                                          SystemInputChannelNames[stripindex],
                                                                          ((MainSurfaceDm)MyDeviceManager).SingleEq.EncoderOffset,
                                                                          EncoderArray, RightEncoderNames, "Right", true,
                                                                          ((MainSurfaceDm)MyDeviceManager).SingleEq.EQ_FREQUENCYRANGE_Value);
                                ((MainSurfaceDm)MyDeviceManager).SingleEq.EQStripIndex = stripindex;

                                CurrentSet.ActivateSet();
                            }

                            break;

                        // The strip index is formatted as a two-digit string, so 3 becomes "03"
                        // and 12 stays "12". It is passed on with the caller's FXNum text, and no
                        // window is used.
                        case SurfaceObject.EncoderControllerModes.KNOBMODE_FX_PARAM:
                            string s1String = string.Format("{0:00}", stripindex);
                            CurrentSet = createAssignmentSetFXRight(CurrentSet, s1String, FXNum, EncoderArray, RightEncoderNames);
                            CurrentSet.ActivateSet();
                            break;
                    }
                }
                finally
                {
                    RightEncoderAssignmentMutex.ReleaseMutex();
                }

            }
            catch (Exception ex)
            {
                // Only the stack trace is written to the console, and the exception does not reach
                // the caller.
                Console.WriteLine(ex.StackTrace);
            }
        }

        /// <summary>
        /// The mutex is static, so it serialises setEncoderModes and ShiftToStrip across every
        /// instance of this class, not just within one. A Mutex belongs to the thread that acquired
        /// it, so each release here happens on the thread that waited.
        /// </summary>
        private static readonly Mutex RightEncoderAssignmentMutex = new Mutex();


        /// <summary>
        /// Picks the mode from the layer controller's current strip, where strips at or past
        /// MaxInputChannels count as outputs; with 32 input channels, strip 32 is the first output.
        /// All three position-1 queries run before any is checked. An EQ hit wins over mic gain,
        /// which wins over bus send, and the winner's strip index and window are passed on. With no
        /// hit, plain trim mode is set with a null window.
        /// </summary>
        public override void FindEncoderMode()
        {
            bool isoutput = false;
            if (((MainSurfaceDm)MyDeviceManager).LayerController.CurrentStripIndex >= MaxInputChannels)
                isoutput = true;
            Tuple<bool, int, Window> eqitem = ((MainSurfaceDm)MyDeviceManager).IsEQChannelInPosition(1, isoutput);
            Tuple<bool, int, Window> micitem = ((MainSurfaceDm)MyDeviceManager).IsMicGainInPosition(1, isoutput);
            Tuple<bool, int, Window> busitem = ((MainSurfaceDm)MyDeviceManager).IsBusSendInPosition(1, isoutput);



            if (eqitem.Item1)
            {
                //takes precedence
                setEncoderModes(
                                             SurfaceObject.EncoderControllerModes.KNOBMODE_SINGLE_OUTPUT_EQ, eqitem.Item3, eqitem.Item2, isoutput);
                return;
            }

            if (micitem.Item1)// input or output
            {
                setEncoderModes(
                                            SurfaceObject.EncoderControllerModes.KNOBMODE_INPUT_TRIM_EXTENDED, micitem.Item3, micitem.Item2, isoutput);
                // Make it available for updates
                return;
            }
            if (busitem.Item1)// input or output
            {
                setEncoderModes(
                                            SurfaceObject.EncoderControllerModes.KNOBMODE_VBUS_SEND, busitem.Item3, busitem.Item2, isoutput);
                // Make it available for updates
                return;
            }
            // Default is blank
            setEncoderModes(SurfaceObject.EncoderControllerModes.KNOBMODE_INPUT_TRIM, null, ((MainSurfaceDm)MyDeviceManager).LayerController.CurrentStripIndex, isoutput);
       }


        #endregion Signaller




        /// <summary>
        /// Sets the lock flag on each encoder in the array; the assignment sets are left as they
        /// are.
        /// </summary>
        public override void LockEncoders(bool IsLocked)
        {


            foreach (EncoderSwObj enc in EncoderArray)
            {
                // Lock encoders
                enc.IsLocked = IsLocked;
            }



        }


        /// <summary>
        /// Passes this column's encoders and the given offset to the shared frequency update, with
        /// the third argument fixed to true.
        /// </summary>
        public virtual void UpdateEQFrequency(bool IsClassic, int EncoderOffset)
        {
            UpdateEQFreqencyEncoders(EncoderArray, EncoderOffset, true, IsClassic);
        }


        /// <summary>
        /// Stores a new bus offset, then rebuilds the bus assignments unless the current set's name
        /// contains "Input Gain". An output rebuild happens only when a window is passed. An input
        /// rebuild always uses the device manager's right extended bus window and ignores wnd. When
        /// the current set is a gain set, the input side calls FindEncoderMode instead, while the
        /// output side only stores the offset. CurrentSet must not be null, because its Name is
        /// read.
        /// </summary>
        public void SetOffset(int offs, bool Isoutput, int Index, Window wnd = null)
        {
            if (Isoutput)
            {
                ((MainSurfaceDm)MyDeviceManager).BusRightOutput.Offset = offs;
                if (!CurrentSet.Name.Contains("Input Gain"))
                {
                    if (wnd != null)
                    {
                        setEncoderModes(SurfaceObject.EncoderControllerModes.KNOBMODE_VBUS_SEND, wnd, Index, true);
                    }
                }
            }
            else
            {
                ((MainSurfaceDm)MyDeviceManager).BusRight.Offset = offs;
                if (!CurrentSet.Name.Contains("Input Gain"))
                    setEncoderModes(SurfaceObject.EncoderControllerModes.KNOBMODE_VBUS_SEND, ((MainSurfaceDm)MyDeviceManager).busextendwnd_right, Index, false);
                else
                    FindEncoderMode();
            }

        }




        /// <summary>
        /// Create sub objects
        /// </summary>
        public override UInt16 setupSubObjects(UInt16 StartingHandle, string Name)
        {



            // Sub-object handles come entirely from the base class; the method returns the next
            // free handle the base class reports.
            UInt16 currenthandle = StartingHandle;
            currenthandle = base.setupSubObjects(currenthandle, Name);


            return currenthandle;

        }

        /// <summary>
        /// Only stores the selector; nothing is rebuilt until ShiftToStrip runs.
        /// </summary>
        public override void ShiftStripData(int datatype)
        {
            shiftstrip_datatype = datatype;
        }

        /// <summary>
        /// Moves the current group's assignments to another strip, holding the same mutex as
        /// setEncoderModes. It chooses the branch by the selector from ShiftStripData, not by
        /// CurrentEncoderMode. It reuses windows stored by earlier setEncoderModes calls instead of
        /// taking one as an argument.
        /// </summary>
        public override void ShiftToStrip(int stripindex, bool output)
        {
            try
            {
                // Only one thread can access encoder assignment at a time
                if (!RightEncoderAssignmentMutex.WaitOne(TimeSpan.FromSeconds(5)))
                {
                    throw new TimeoutException("RightEncoderAssignmentMutex Mutex timed out.");
                }
                try
                {
                    switch (shiftstrip_datatype)
                    {
                        case 0:
                            if ((CurrentSet != null))
                            {
                                // Only a set with exactly this name is deactivated first; any
                                // other set stays active until it is replaced below.
                                if (CurrentSet.Name.Equals("Input Gain or Trim Assignment"))
                                    CurrentSet.DeActivateSet();
                            }
                            if (output)
                            {



                                // Output stereo state comes from the trim object, while input
                                // stereo state below comes from the stored input-gain window.
                                bool stereomode1 = ((MainSurfaceDm)MyDeviceManager).inputTrimObjRight.stereovalue;
                                // When stereo, the strip index moves to the pair's first strip counted
                                // after the mix channels, as in setEncoderModes. For example, 6
                                // becomes 5 with three mix channels, and 7 becomes 6 with none.
                                if (stereomode1)
                                    if (((stripindex - MaxMixChannels) % 2) == 1) stripindex--;
                                ((MainSurfaceDm)MyDeviceManager).inputTrimObjRight.CurrentStripIndex = (UInt16)stripindex;
                                // Add output trim control
                                MicGainCtrlAss =
                                    createAssignmentSetInputGainTrimCtrl(MicGainCtrlAss, ((MainSurfaceDm)MyDeviceManager).inputTrimObjRight.Name,
                                                                (UInt16)stripindex, stereomode1, output,
                                                                EncoderArray, RightEncoderNames,"Right");
                                // The control set is always rebuilt. CurrentSet is rebuilt only
                                // when bus encoders are not allowed on the right; otherwise the
                                // previous CurrentSet is left as it was.
                                MicGainCtrlAss.ActivateSet();
                                // Create assignment set
                                if (!((MainSurfaceDm)MyDeviceManager).AllowBusEncodersRight)
                                {
                                    CurrentSet = createAssignmentSetInputGainTrim(CurrentSet, ((MainSurfaceDm)MyDeviceManager).inputTrimObjRight.Name,
                                                                    (UInt16)stripindex, stereomode1, output,
                                                                    EncoderArray, RightEncoderNames, "Right");
                                    CurrentSet.ActivateSet();
                                }
                            }
                            else
                            {
                                // Needs localinputgainwnd from an earlier input
                                // KNOBMODE_INPUT_TRIM_EXTENDED call; no stereo pairing is applied
                                // to input strips here.
                                bool stereomode1 = ((InputGainExtendedWnd)localinputgainwnd).InputGainLarge.StereoChannelModeValue;
                                ((MainSurfaceDm)MyDeviceManager).InputGainRight.CurrentStripIndex = (UInt16)stripindex;

                                // Add icon control
                                MicGainCtrlAss =
                                    createAssignmentSetInputGainTrimCtrl(MicGainCtrlAss, ((MainSurfaceDm)MyDeviceManager).InputGainRight.Name,
                                                                (UInt16)stripindex, stereomode1, output,
                                                                EncoderArray, RightEncoderNames ,"Right");
                                MicGainCtrlAss.ActivateSet();
                                // Create assignment set
                                if (!((MainSurfaceDm)MyDeviceManager).AllowBusEncodersRight)
                                {
                                    CurrentSet = createAssignmentSetInputGainTrim(CurrentSet, ((MainSurfaceDm)MyDeviceManager).InputGainRight.Name,
                                                                    (UInt16)stripindex, stereomode1, output,
                                                                    EncoderArray, RightEncoderNames,"Right");
                                    CurrentSet.ActivateSet();
                                }

                            }
                            break;
                        // Deactivates and replaces the set. Unlike setEncoderModes, this case does
                        // not remap state variable IDs or rebind filter windows, so the bindings
                        // from the last EQ mode call stay in place.
                        case 4:
                            if (CurrentSet != null)
                            {
                                CurrentSet.DeActivateSet();
                            }
                            if (output)
                            {
                                //set output per eq output
                                // create output assignments
                                CurrentSet = createAssignmentSetEQOutput(CurrentSet, ((MainSurfaceDm)MyDeviceManager).SingleEqOutput.Name,
                                                                           getSystemOutputChannelNames((UInt16)stripindex),
                                                                           ((MainSurfaceDm)MyDeviceManager).SingleEqOutput.EncoderOffset,
                                                                           EncoderArray, RightEncoderNames, "Right", true, ((MainSurfaceDm)MyDeviceManager).SingleEqOutput.EQ_FREQUENCYRANGE_Value);
                                ((MainSurfaceDm)MyDeviceManager).SingleEqOutput.EQStripIndex = stripindex;

                                CurrentSet.ActivateSet();

                            }
                            else
                            {
                                // create input assignments
                                CurrentSet = createAssignmentSetEQInput(CurrentSet, ((MainSurfaceDm)MyDeviceManager).SingleEq.Name,
                                                                          SystemInputChannelNames[stripindex],
                                                                          ((MainSurfaceDm)MyDeviceManager).SingleEq.EncoderOffset,
                                                                          EncoderArray, RightEncoderNames, "Right", true, ((MainSurfaceDm)MyDeviceManager).SingleEq.EQ_FREQUENCYRANGE_Value);
                                ((MainSurfaceDm)MyDeviceManager).SingleEq.EQStripIndex = stripindex;

                                CurrentSet.ActivateSet();
                            }

                            break;
                        // Rebuilds and activates the bus window set for the new strip every time.
                        // CurrentSet is replaced with bus encoder assignments only when
                        // AllowBusEncodersRight is set, the reverse of the rule in case 0.
                        case 1:
                            // Needs buseswndOut from an earlier output KNOBMODE_VBUS_SEND call.
                            if (output)
                            {
                                ((MainSurfaceDm)MyDeviceManager).BusRightOutput.MapSVIdsToWndObjMap(buseswndOut);
                                // Assign BusControls to be assocated with a SVSurfaceObject
                                foreach (BusControlOutput bWnd in ((BusExtendedWndOutput)buseswndOut).BusList)
                                {
                                    bWnd.Bus_SurfaceObjectSV_Value = ((MainSurfaceDm)MyDeviceManager).BusRightOutput;
                                }
                                // Create assignment set for buses
                                ((MainSurfaceDm)MyDeviceManager).BusRightOutput.CreateAssignementSetForBuses(((MainSurfaceDm)MyDeviceManager).BusRightOutput.Name,
                                                                                          getSystemOutputChannelNames((UInt16)stripindex),
                                                                                           buseswndOut);
                                ((MainSurfaceDm)MyDeviceManager).BusRightOutput.BusesAssignementSet.StripIndex = stripindex;

                                // Create bus assignments
                                if (((MainSurfaceDm)MyDeviceManager).AllowBusEncodersRight)
                                {
                                    CurrentSet = createAssignmentSetBusEncoders(CurrentSet, getSystemOutputChannelNames((UInt16)stripindex),
                                                                                  (UInt16)((MainSurfaceDm)MyDeviceManager).BusRightOutput.Offset, true, EncoderArray,
                                                                                  RightEncoderNames, ((MainSurfaceDm)MyDeviceManager).BusRightOutput.MapOffsetToIndex);

                                    CurrentSet.ActivateSet();
                                }
                                ((MainSurfaceDm)MyDeviceManager).BusRightOutput.BusesAssignementSet.ActivateSet();

                            }
                            else
                            {
                                // Assign BusControls to be assocated with a SVSurfaceObject
                                foreach (BusControl bWnd in ((BusExtendedWnd)buseswnd).BusList)
                                {
                                    // Rebinds each bus control of the window stored by the last
                                    // input bus call. Unlike the output side above, the input side
                                    // does not remap state variable IDs here.
                                    bWnd.Bus_SurfaceObjectSV_Value = ((MainSurfaceDm)MyDeviceManager).BusRight;
                                }
                                // Create assignment set for buses
                                ((MainSurfaceDm)MyDeviceManager).BusRight.CreateAssignementSetForBuses(((MainSurfaceDm)MyDeviceManager).BusRight.Name,
                                                                                        SystemInputChannelNames[stripindex], buseswnd);
                                ((MainSurfaceDm)MyDeviceManager).BusRight.BusesAssignementSet.StripIndex = stripindex;
                                // Create bus assignments
                                if (((MainSurfaceDm)MyDeviceManager).AllowBusEncodersRight)
                                {
                                    CurrentSet = createAssignmentSetBusEncoders(CurrentSet, (SystemInputChannelNames[stripindex]),
                                                                                  (UInt16)((MainSurfaceDm)MyDeviceManager).BusRight.Offset, false, EncoderArray,
                                                                                  RightEncoderNames, null);

                                    CurrentSet.ActivateSet();
                                }
                                ((MainSurfaceDm)MyDeviceManager).BusRight.BusesAssignementSet.ActivateSet();
                            }
                            break;
                    }
                }
                finally
                {
                    // Released in finally, so an exception in any case frees the mutex before the
                    // outer catch writes the stack trace.
                    RightEncoderAssignmentMutex.ReleaseMutex();
                }

            }    
            catch (Exception ex)
            {
                Console.WriteLine(ex.StackTrace);
            }


        }


        /// <summary>
        /// Maps each right-encoder value-change hardware ID to an encoder name, so
        /// RightEncoderNames needs at least twelve entries. A second call throws, because
        /// Dictionary.Add rejects keys that are already present.
        /// </summary>
        public void addHardwareEventsIn()
        {
            Dictionary<HardwareEventIds, string> HardwareEventMap = MyDeviceManager.HardwareEventMap;

            HardwareEventMap.Add(HardwareEventIds.ENCODERS_R1_VALUE_CHANGE, RightEncoderNames[0]);
            HardwareEventMap.Add(HardwareEventIds.ENCODERS_R2_VALUE_CHANGE, RightEncoderNames[1]);
            HardwareEventMap.Add(HardwareEventIds.ENCODERS_R3_VALUE_CHANGE, RightEncoderNames[2]);
            HardwareEventMap.Add(HardwareEventIds.ENCODERS_R4_VALUE_CHANGE, RightEncoderNames[3]);
            HardwareEventMap.Add(HardwareEventIds.ENCODERS_R5_VALUE_CHANGE, RightEncoderNames[4]);
            HardwareEventMap.Add(HardwareEventIds.ENCODERS_R6_VALUE_CHANGE, RightEncoderNames[5]);
            HardwareEventMap.Add(HardwareEventIds.ENCODERS_R7_VALUE_CHANGE, RightEncoderNames[6]);
            HardwareEventMap.Add(HardwareEventIds.ENCODERS_R8_VALUE_CHANGE, RightEncoderNames[7]);
            HardwareEventMap.Add(HardwareEventIds.ENCODERS_R9_VALUE_CHANGE, RightEncoderNames[8]);
            HardwareEventMap.Add(HardwareEventIds.ENCODERS_R10_VALUE_CHANGE, RightEncoderNames[9]);
            HardwareEventMap.Add(HardwareEventIds.ENCODERS_R11_VALUE_CHANGE, RightEncoderNames[10]);
            HardwareEventMap.Add(HardwareEventIds.ENCODERS_R12_VALUE_CHANGE, RightEncoderNames[11]);
            // From here the IDs wrap around to the first name again: R13 gets the name of R1, R14
            // the name of R2, and so on through R24. So two hardware IDs resolve to each of the
            // twelve names.
            HardwareEventMap.Add(HardwareEventIds.ENCODERS_R13_VALUE_CHANGE, RightEncoderNames[0]);
            HardwareEventMap.Add(HardwareEventIds.ENCODERS_R14_VALUE_CHANGE, RightEncoderNames[1]);
            HardwareEventMap.Add(HardwareEventIds.ENCODERS_R15_VALUE_CHANGE, RightEncoderNames[2]);
            HardwareEventMap.Add(HardwareEventIds.ENCODERS_R16_VALUE_CHANGE, RightEncoderNames[3]);
            HardwareEventMap.Add(HardwareEventIds.ENCODERS_R17_VALUE_CHANGE, RightEncoderNames[4]);
            HardwareEventMap.Add(HardwareEventIds.ENCODERS_R18_VALUE_CHANGE, RightEncoderNames[5]);
            HardwareEventMap.Add(HardwareEventIds.ENCODERS_R19_VALUE_CHANGE, RightEncoderNames[6]);
            HardwareEventMap.Add(HardwareEventIds.ENCODERS_R20_VALUE_CHANGE, RightEncoderNames[7]);
            HardwareEventMap.Add(HardwareEventIds.ENCODERS_R21_VALUE_CHANGE, RightEncoderNames[8]);
            HardwareEventMap.Add(HardwareEventIds.ENCODERS_R22_VALUE_CHANGE, RightEncoderNames[9]);
            HardwareEventMap.Add(HardwareEventIds.ENCODERS_R23_VALUE_CHANGE, RightEncoderNames[10]);
            HardwareEventMap.Add(HardwareEventIds.ENCODERS_R24_VALUE_CHANGE, RightEncoderNames[11]);

        }
    }
}
