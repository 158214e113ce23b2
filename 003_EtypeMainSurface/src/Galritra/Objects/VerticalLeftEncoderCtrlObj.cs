using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using MelriRa.GUIControls;
using Galritra.Objects;
using Galritra;
using System.Windows;
using Galritra.Messages;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using MelriRa;
using System.Threading;
using Etype_MainSurface;

namespace Galritra.Objects
{
    /// <summary>
    /// This class is the controller object implementation for all the vertical encoders in this surface.
    /// It is a child of the encoder controller object which is a child of the switch object.
    /// </summary>
    public class VerticalLeftEncoderCtrlObj : EncoderCtrlObj
    {
        /// <summary>
        /// An empty set that stands in as CurrentSet when the encoders are assigned to nothing.
        /// </summary>
        AssignmentSet AssBlank = null;
        /// <summary>
        /// The set of encoders for this vertical strip of encoders
        /// </summary>
        private EncoderSwObj[] EncoderArray = new EncoderSwObj[BaseObject.NumberofVerticalEncoders];

        /// <summary>
        /// A reference to the input bus control window
        /// </summary>
        Window buseswnd = null;

        /// <summary>
        /// A reference to the output bus control window
        /// </summary>
        Window buseswndOut = null;

        /// <summary>
        /// Tells us what mode we're in. How should we assign the encoders?
        /// </summary>
        /// <remarks>
        /// <list type="bullet">
        /// <item>
        /// <term> None </term>
        /// <description> Blank             </description>
        /// </item>
        /// <item>
        /// <term> Trim </term>
        /// <description> Input Trim        </description>
        /// </item>
        /// <item>
        /// <term> StereoTrim </term>
        /// <description> Input Stereo Trim </description>
        /// </item>
        /// <item>
        /// <term> Assign </term>
        /// <description> Output Groups     </description>
        /// </item>
        /// </list>
        /// </remarks>
        public SurfaceObject.EncoderControllerModes CurrentEncoderMode;

        /// <summary>
        /// What we use to assign the encoders to this controller
        /// </summary>
        AssignmentSet CurrentSet = null;

        /// <summary>
        /// The physical switch state of the left encoder strip
        /// </summary>
        AssignmentSet MicGainCtrlAss = null;

        /// <summary>
        /// The input gain control should
        /// we shift the strip controller for the large encoders
        /// or the mic gain for the left encoder strip
        /// </summary>
        public bool ShiftStrip_InputGainData = true;

        /// <summary>
        /// A mutex to protect the left encoder array.
        /// </summary>
        static Mutex LeftEncoderAssignmentMutex = new Mutex();

        /// <summary>
        /// A reference to the local input gain window
        /// </summary>
        Window localinputgainwnd;
        /// <summary>
        /// A reference to the local input trim window
        /// </summary>
        Window localinputtrimwnd;
        /// <summary>
        /// A reference to the local window
        /// </summary>
        Window localwnd;

        /// <summary>
        /// The strip that the left and right encoders point at
        /// </summary>
        ushort m_CurrentChannelIndex;

        /// <summary>
        /// We need to know which type of object we are shifting
        /// Whether it is input gain, bus control, or EQ
        /// </summary>
        int shiftstrip_datatype;

        /// <summary>
        /// Whether the stereo mode is set
        /// </summary>
        bool BusesIn;

        /// <summary>
        /// VerticalLeftEncoderCtrlObj constructor
        /// </summary>
        /// <param name="dm">Reference to the device we are going to use</param>
        public VerticalLeftEncoderCtrlObj(DeviceManager dm)
            : base(dm)
        {
			MyDeviceManager = dm;
			// create each one of the state variables mapped by SvParam value
			foreach (KeyValuePair<EncCtrlSvIds, StateVars> svpair in SvMap)
			{
				// Every state variable reports to this controller as its parent.
				svpair.Value.Parent = this;
			}
            // The blank set is created first so CurrentSet is never null after construction.
            AssBlank = new AssignmentSet("Blank Set", (SurfaceDevice)MyDeviceManager);
            CurrentSet = AssBlank;

            // One encoder is created per vertical slot. The hardware event table below is fixed at
            // twelve, so the two counts must agree.
            for (int i = 0; i < (BaseObject.NumberofVerticalEncoders); i++)
            {
                // Each encoder takes the next handle from the device manager's counter, which is
                // post-incremented, so handles follow on from earlier objects. The encoder is then
                // entered into both lookup maps.
                EncoderArray[i] = EncoderSwObj.Factory(dm, ((MainSurfaceDm)(dm)).currentHandle++, BaseObject.LeftEncoderNames[i]);
                //When the object is created, we add it to the map using its handle as the key.
                ((MainSurfaceDm)dm).ObjectHandleMap.Add(EncoderArray[i].Handle, EncoderArray[i]);
                ((MainSurfaceDm)dm).ObjectNameMap.Add(EncoderArray[i].Name, EncoderArray[i]);
                // This relies on every encoder's SvMap holding a SWSTATUS entry. If the entry is
                // absent, temp stays null and the cast on the next line fails.
                StateVars temp;
                ((SwitchObj)EncoderArray[i]).SvMap.TryGetValue(Convert.ToUInt16(StateVariablesIds.StateVariableIDs.SwitchSvIds.Status), out temp);
                ((StateVarsSwitch)(temp)).Data = Convert.ToByte(SwitchDrv.SwitchData.On);// For now we will leave the power on
                ((SwitchObj)EncoderArray[i]).ChangeInterval(600);// max wait is default (600)
            }
            // Registers this strip's hardware events, which can happen only once per device
            // manager.
            addHardwareEventsIn();
        }

        /// <summary>
        /// Property of the current strip index so if I need to update the strip index to a controller that is not input/output gain
        /// </summary>
        public ushort CurrentChannelIndex
        {
            get { return m_CurrentChannelIndex; }
            set { m_CurrentChannelIndex = value; }
        }

        /// <summary>
        /// This is normally the way that messages are sent to a device via create command scripts in CDC.
        /// The messages are decoded to set data members of the objects like an SV parameter or an element 
        /// of an array or some other parameter type.
        /// </summary>
        /// <remarks>
        /// The message contains the id of an SV parameter and new data value.  The message also contains an ObjectHandle
        /// which is how the message finds its way to the correct object. In this case this is the only object this class
        /// has instantiated
        /// </remarks>
        /// <param name="message">The Event message to process</param>
        /// <returns>Always returns 0</returns>
        public override ushort EntryPointMessage(Message message)
        {
            try
            {
                if (message.MessageType == Message.eMsgType.SET_SV_DATA)
                {
                    ushort SvNumber = message.SvParamID;
                    StateVars sv;
                    // An unknown SV id leaves sv null, and that null is still handed to
                    // DecodeMessage.
                    SvMap.TryGetValue((EncCtrlSvIds)SvNumber, out sv);
                    DecodeMessage(message, sv);
                }
                else //if not SetSVData see if it is handled by the parent classes
                {
                    // Other message types go to the base class, and its return value is not passed
                    // on.
                    base.EntryPointMessage(message);
                }

            }
            catch (Exception ex)
            {
                // Errors are reported and swallowed, so callers always get 0 back.
                Globals.ReportMsgError(ex);

            }


            return (0);
        }

        /// <summary>
        /// The state var for the surface object
        /// </summary>
        /// <param name="SvNumber">The state var number</param>
        /// <returns>The state var</returns>
        public override StateVars getSV(ushort SvNumber)
        {
            // Returns null for an id that is not in SvMap.
            StateVars sv;
            SvMap.TryGetValue((EncCtrlSvIds)SvNumber, out sv);
            return sv;
        }

        /// <summary>
        /// When an encoder is shifted
        /// Then we shift the data members by the amount that the encoders are set to
        /// </summary>
        /// <param name="stripindex">The strip index</param>
        /// <param name="output">Whether or not it is an ouput channel</param>
		public override void ShiftToStrip(int stripindex, bool output)
		{
            try
            {
                // The mutex is static, so this wait and the one in setEncoderModes serialize
                // assignment across every instance of this controller. If the 5 s wait fails, the
                // TimeoutException is thrown before the inner try, so ReleaseMutex is never called
                // on a mutex this thread does not own. The outer catch then only prints the trace,
                // and the strip shift is dropped.
                if (!LeftEncoderAssignmentMutex.WaitOne(TimeSpan.FromSeconds(5)))
                {
                    throw new TimeoutException("LeftEncoderAssignmentMutex Mutex timed out.");
                }
                try
                {
                    // shiftstrip_datatype comes from ShiftStripData. Only 0 (gain or trim), 1
                    // (buses) and 4 (EQ) are handled, and any other value leaves the assignment
                    // unchanged. Until ShiftStripData is first called, the field is 0, so a shift
                    // acts on gain or trim.
                    switch (shiftstrip_datatype)
                    {
                        //Input Gain
                        case 0:
                            // Only a set named as the gain or trim set is deactivated here,
                            // because the other types rebuild through their own paths.
                            if (CurrentSet != null && CurrentSet.Name.Equals("Input Gain or Trim Assignment"))
                            {
                                CurrentSet.DeActivateSet();
                            }
                            if (output == true) //PSO-25 Output Trim
                            {
                                bool stereoMode = ((MainSurfaceDm)MyDeviceManager).inputTrimObjLeft.stereovalue;
                                // In stereo mode an even strip index is moved down to the odd
                                // index before it, so both members of a pair land on the same
                                // strip. For example, 6 becomes 5 and 5 stays 5.
                                if (stereoMode && (stripindex % 2 == 0))
                                {
                                    stripindex--;
                                }
                                ((MainSurfaceDm)MyDeviceManager).inputTrimObjLeft.CurrentStripIndex = (ushort)stripindex;


                                // The previous control set is passed in and replaced by the
                                // returned set, which is then activated.
                                MicGainCtrlAss = createAssignmentSetInputGainTrimCtrl(MicGainCtrlAss, ((MainSurfaceDm)MyDeviceManager).inputTrimObjLeft.Name, (ushort)stripindex, stereoMode, output, EncoderArray, BaseObject.LeftEncoderNames, "Left");
                                MicGainCtrlAss.ActivateSet();
                                // While AllowBusEncodersLeft is set, the encoders keep their bus
                                // assignment and only the gain or trim control set follows the
                                // strip.
                                if (!((MainSurfaceDm)MyDeviceManager).AllowBusEncodersLeft)
                                {
                                    CurrentSet = createAssignmentSetInputGainTrim(CurrentSet, ((MainSurfaceDm)MyDeviceManager).inputTrimObjLeft.Name, (ushort)stripindex, stereoMode, output, EncoderArray, BaseObject.LeftEncoderNames, "Left");
                                    CurrentSet.ActivateSet();
                                }
                            }
                            else if (output == false) //PSO-25 Input Gain
                            {
                                // This reads the stereo flag from the gain window's control, so
                                // localinputgainwnd must already hold an InputGainExtendedWnd. It
                                // is stored by setEncoderModes in input mode.
                                bool isstereo = ((InputGainExtendedWnd)localinputgainwnd).InputGainLarge.StereoChannelModeValue;
                                ((MainSurfaceDm)MyDeviceManager).InputGainLeft.CurrentStripIndex = (ushort)stripindex;

                                MicGainCtrlAss = createAssignmentSetInputGainTrimCtrl(MicGainCtrlAss, ((MainSurfaceDm)MyDeviceManager).InputGainLeft.Name, (ushort)stripindex, isstereo, output, EncoderArray, BaseObject.LeftEncoderNames, "Left");
                                MicGainCtrlAss.ActivateSet();
                                if (!((MainSurfaceDm)MyDeviceManager).AllowBusEncodersLeft)
                                {
                                    CurrentSet = createAssignmentSetInputGainTrim(CurrentSet, ((MainSurfaceDm)MyDeviceManager).InputGainLeft.Name, (ushort)stripindex, isstereo, output, EncoderArray, BaseObject.LeftEncoderNames, "Left");
                                    CurrentSet.ActivateSet();
                                }
                            }
                            break;

                        //Buses
                        case 1:
                            if (output == true)//PSO-25 Bus Outputs
                            {
                                ((MainSurfaceDm)MyDeviceManager).BusLeftOutput.MapSVIdsToWndObjMap(buseswndOut);

                                // buseswndOut must already hold a BusExtendedWndOutput stored by
                                // setEncoderModes in output bus mode.
                                foreach (BusControlOutput bc in ((BusExtendedWndOutput)(buseswndOut)).BusList)
                                {
                                    // Each bus control is pointed at the output bus object so that
                                    // touches on the window act on it.
                                    bc.Bus_SurfaceObjectSV_Value = ((MainSurfaceDm)MyDeviceManager).BusLeftOutput;
                                }

                                ((MainSurfaceDm)MyDeviceManager).BusLeftOutput.CreateAssignementSetForBuses(((MainSurfaceDm)MyDeviceManager).BusLeftOutput.Name, BaseObject.getSystemOutputChannelNames((ushort)stripindex), buseswndOut);
                                ((MainSurfaceDm)MyDeviceManager).BusLeftOutput.BusesAssignementSet.StripIndex = stripindex;

                                // This is the reverse of the gain case: the encoders are moved
                                // onto bus sends only while AllowBusEncodersLeft is set.
                                if (((MainSurfaceDm)MyDeviceManager).AllowBusEncodersLeft)
                                {
                                    CurrentSet = createAssignmentSetBusEncoders(CurrentSet, BaseObject.getSystemOutputChannelNames((ushort)stripindex), (ushort)((MainSurfaceDm)MyDeviceManager).BusLeftOutput.Offset, true, EncoderArray, BaseObject.LeftEncoderNames, ((MainSurfaceDm)MyDeviceManager).BusLeftOutput.MapOffsetToIndex);
                                    CurrentSet.ActivateSet();
                                }

                                ((MainSurfaceDm)MyDeviceManager).BusLeftOutput.BusesAssignementSet.ActivateSet();
                            }
                            else //PSO-25 Bus Inputs
                            {
                                // buseswnd must already hold a BusExtendedWnd stored by
                                // setEncoderModes in input bus mode.
                                foreach (BusControl bc in ((BusExtendedWnd)(buseswnd)).BusList)
                                {
                                    bc.Bus_SurfaceObjectSV_Value = ((MainSurfaceDm)MyDeviceManager).BusLeft;
                                }

                                ((MainSurfaceDm)MyDeviceManager).BusLeft.CreateAssignementSetForBuses(((MainSurfaceDm)MyDeviceManager).BusLeft.Name, BaseObject.SystemInputChannelNames[stripindex], buseswnd);
                                ((MainSurfaceDm)MyDeviceManager).BusLeft.BusesAssignementSet.StripIndex = stripindex;

                                if (((MainSurfaceDm)MyDeviceManager).AllowBusEncodersLeft)
                                {
                                    // The input bus set gets no offset-to-index map, while the
                                    // output set passes MapOffsetToIndex.
                                    CurrentSet = createAssignmentSetBusEncoders(CurrentSet, BaseObject.SystemInputChannelNames[stripindex], (ushort)((MainSurfaceDm)MyDeviceManager).BusLeft.Offset, false, EncoderArray, BaseObject.LeftEncoderNames, null);
                                    CurrentSet.ActivateSet();
                                }

                                ((MainSurfaceDm)MyDeviceManager).BusLeft.BusesAssignementSet.ActivateSet();
                            }
                            break;

                        // EQ
                        case 4:
                            // Whatever set is active is deactivated before the EQ set replaces it,
                            // so two sets never drive the encoders at once.
                            if (CurrentSet != null)
                            {
                                CurrentSet.DeActivateSet();
                            }
                            if (output == true) //PSO-25 EQ Output PSO-17 PSO-18
                            {
                                CurrentSet = createAssignmentSetEQOutput(CurrentSet, ((MainSurfaceDm)MyDeviceManager).SingleEqOutput.Name, BaseObject.getSystemOutputChannelNames((ushort)stripindex), ((MainSurfaceDm)MyDeviceManager).SingleEqOutput.EncoderOffset, EncoderArray, BaseObject.LeftEncoderNames, "Left", true, ((MainSurfaceDm)MyDeviceManager).SingleEqOutput.EQ_FREQUENCYRANGE_Value);
                                ((MainSurfaceDm)MyDeviceManager).SingleEqOutput.EQStripIndex = stripindex;
                                CurrentSet.ActivateSet();
                            }
                            else //PSO-25 EQ Input
                            {
                                CurrentSet = createAssignmentSetEQInput(CurrentSet, ((MainSurfaceDm)MyDeviceManager).SingleEq.Name, BaseObject.SystemInputChannelNames[stripindex], ((MainSurfaceDm)MyDeviceManager).SingleEq.EncoderOffset, EncoderArray, BaseObject.LeftEncoderNames, "Left", true, ((MainSurfaceDm)MyDeviceManager).SingleEq.EQ_FREQUENCYRANGE_Value);
                                ((MainSurfaceDm)MyDeviceManager).SingleEq.EQStripIndex = stripindex;
                                CurrentSet.ActivateSet();
                            }
                            break;
                    }
                }
                finally
                {
                    LeftEncoderAssignmentMutex.ReleaseMutex();
                }
            }
            catch (Exception e)
            {
                // Failures here, including the mutex timeout, are only written to the console and
                // leave the previous assignment in place.
                System.Console.WriteLine(e.StackTrace);
            }
		}

        /// <summary>
        /// Finds the strip based on channel type
        /// </summary>
        public override void FindEncoderMode()
        {
            bool output = false;// default to system outputs when project loads
            // Strip indices at or above MaxInputChannels are outputs, so the layer's current strip
            // decides input or output.
            if (((MainSurfaceDm)MyDeviceManager).LayerController.CurrentStripIndex >= BaseObject.MaxInputChannels)
            {
                output = true;
            }

            // This position index is passed to all three checks below.
            byte MainEQIndex = 2; // 0, 1, or 2

            Tuple<bool, int, Window> EQTuple = ((MainSurfaceDm)MyDeviceManager).IsEQChannelInPosition(MainEQIndex, output);
            Tuple<bool, int, Window> InputTuple = ((MainSurfaceDm)MyDeviceManager).IsMicGainInPosition(MainEQIndex, output);
            Tuple<bool, int, Window> BusTuple = ((MainSurfaceDm)MyDeviceManager).IsBusSendInPosition(MainEQIndex, output);

            // The checks run in priority order: EQ first, then mic gain, then bus sends, with
            // classic as the fallback when none is in position.
            if (EQTuple.Item1)
            {
                setEncoderModes(SurfaceObject.EncoderControllerModes.EQModeEncoderController, EQTuple.Item3, EQTuple.Item2, output, "");
            }
            else if (InputTuple.Item1)
            {
                setEncoderModes(SurfaceObject.EncoderControllerModes.InputEncoderController, InputTuple.Item3, InputTuple.Item2, output, "");
            }
            else if (BusTuple.Item1)
            {
                setEncoderModes(SurfaceObject.EncoderControllerModes.BussesEncoderController, BusTuple.Item3, BusTuple.Item2, output, "");
            }
            else
            {
                // Classic mode has no window, so null is passed and the layer's own strip index is
                // used.
                setEncoderModes(SurfaceObject.EncoderControllerModes.ClassicModeEncoderController, null, ((MainSurfaceDm)MyDeviceManager).LayerController.CurrentStripIndex, output, "");
            }
        }

        /// <summary>
        /// Shift the data within the state variables when the strip is shifted
        /// </summary>
        /// <param name="datatype">The type of data to be shifted. This is important because the surface
        /// will have more than one type of data objects displaying channel data.</param>
        public override void ShiftStripData(int datatype)
        {
            // The type is only stored and takes effect on the next ShiftToStrip.
            shiftstrip_datatype = datatype;
        }

        /// <summary>
        /// Locks the encoders so that you cannot rotate them to decrease/increase volume
        /// Used when reference channel is toggled
        /// </summary>
        /// <param name="IsLocked">Toggle to lock encoders</param>
        public override void LockEncoders(bool IsLocked)
        {
            // The lock applies to every encoder in this strip at once.
            foreach (EncoderSwObj item in EncoderArray)
            {
                item.IsLocked = IsLocked;
            }
        }

        /// <summary>
        /// Used to sync the frequencies of the encoders with the EQ boxes
        /// </summary>
        /// <param name="IsClassic">a toggle if it is classic or int he EQ wnd</param>
        /// <param name="EncoderOffset">Eq Encoder Offset</param>
        public virtual void UpdateEQFrequency(bool IsClassic, int EncoderOffset)
        {
            UpdateEQFreqencyEncoders(EncoderArray, EncoderOffset, true, IsClassic);
        }

        /// <summary>
        /// Sets the offsets of the bus outputs and encoders
        /// </summary>
        /// <param name="offs">Offsets of the outputs</param>
		public void SetOffset(int offs,bool isoutput,int Index,Window wnd=null)
        {
            // The offset is stored first so that the set rebuilt below picks it up.
            if (isoutput)
            {
                ((MainSurfaceDm)MyDeviceManager).BusLeftOutput.Offset = offs;

                // While the encoders show input gain or trim, a new output offset is stored but
                // the assignment is left alone. It is also left alone when no window is given.
                if (!CurrentSet.Name.Contains("Input Gain") && wnd != null)
                {
                    //We want this to resize
                    setEncoderModes(SurfaceObject.EncoderControllerModes.BussesEncoderController, wnd, Index, true, "");
                }
            }
            else
            {
                ((MainSurfaceDm)MyDeviceManager).BusLeft.Offset = offs;
                if (!CurrentSet.Name.Contains("Input Gain"))
                {
                    // The input bus path always uses the device manager's left bus window, not the
                    // wnd argument.
                    setEncoderModes(SurfaceObject.EncoderControllerModes.BussesEncoderController, ((MainSurfaceDm)MyDeviceManager).busextendwnd_left, Index, false, "");
                }
                else
                {
                    // While input gain is shown, the mode is worked out again from the layout
                    // instead of being forced to buses.
                    FindEncoderMode();
                }
            }
        }


        /// <summary>
        /// Create the assignment set
        /// </summary>
        /// <param name="LeftIndexChannel">the index to update the set with</param>
        /// <param name="IsOutput">Whether or not it is an output channel</param>
        public void createAssignmentSetBlank(ushort LeftIndexChannel, bool IsOutput)
        {
            // With no set yet, a placeholder is created. Otherwise the existing set is deactivated
            // and emptied but kept as the same object.
            if (CurrentSet == null)
            {
                CurrentSet = new AssignmentSet("Dummy Assignment", (SurfaceDevice)MyDeviceManager);
            }
            else
            {
                CurrentSet.DeActivateSet();
                CurrentSet.ClearSet();
            }
        }

        /// <summary>
        /// Set the modes of the encoders for use
        /// </summary>
        /// <param name="EncoderMode">What mode are the encoders in</param>
        /// <param name="wnd">The window reference</param>
        /// <param name="stripindex">The index of the strip we are trying to update</param>
        /// <param name="isoutput">whether it is an output channel or not</param>
        /// <param name="FXNum">The FX unit for the aux channel to use</param>
        public override void setEncoderModes(SurfaceObject.EncoderControllerModes EncoderMode, System.Windows.Window wnd, int stripindex, bool isoutput = false, string FXNum = "")
        {
            try
            {
                if (!LeftEncoderAssignmentMutex.WaitOne(TimeSpan.FromSeconds(5)))
                {
                    throw new TimeoutException("LeftEncoderAssignmentMutex Mutex timed out.");
                }
                try
                {
                    // The mode and window are stored before any assignment is attempted.
                    // HardwareEvent routes by CurrentEncoderMode even if building the set below
                    // throws.
                    CurrentEncoderMode = EncoderMode;
                    localwnd = wnd;

                    switch (EncoderMode)
                    {
                            //Doesn't assign to anything
                        case SurfaceObject.EncoderControllerModes.NoEncoderController:
                            if (CurrentSet != null)
                            {
                                CurrentSet.DeActivateSet();
                                CurrentSet.ClearSet();
                            }
                            ((MainSurfaceDm)MyDeviceManager).InputGainLeft.WindObjMap.Clear();
                            // The shared blank set becomes current again, so CurrentSet is not
                            // left null.
                            CurrentSet = AssBlank;
                            break;

                            //Classic: clears the assignment
                        case SurfaceObject.EncoderControllerModes.ClassicModeEncoderController:
                            // Classic mode empties the current set but does not replace it.
                            createAssignmentSetBlank((ushort)stripindex, isoutput);
                            break;

                            //Input Controller
                        case SurfaceObject.EncoderControllerModes.InputEncoderController:
                            {
                                if (isoutput)//PSO-25 Output Trim
                                {
                                    localinputtrimwnd = wnd;

                                    ((MainSurfaceDm)MyDeviceManager).inputTrimObjLeft.MapSVIdsToWndObjMap(wnd);
                                    ((OutputTrimExtendedWnd)(wnd)).OutputTrimLargeCtrl.OutputTrim_SurfaceObjectSV_Value = ((MainSurfaceDm)MyDeviceManager).inputTrimObjLeft;

                                    bool StereoMode = ((MainSurfaceDm)MyDeviceManager).inputTrimObjLeft.stereovalue;
                                    // The same stereo pairing as in ShiftToStrip applies: an even
                                    // index moves to the odd index before it.
                                    if (StereoMode && ((stripindex % 2) == 0))
                                    {
                                        stripindex--;
                                    }

                                    ((MainSurfaceDm)MyDeviceManager).inputTrimObjLeft.CurrentStripIndex = (ushort)stripindex;
                                    ((OutputTrimExtendedWnd)(wnd)).SelectedChannel = stripindex;

                                    MicGainCtrlAss = createAssignmentSetInputGainTrimCtrl(MicGainCtrlAss, ((MainSurfaceDm)MyDeviceManager).inputTrimObjLeft.Name, (ushort)stripindex, StereoMode, isoutput, EncoderArray, BaseObject.LeftEncoderNames, "Left");
                                    MicGainCtrlAss.ActivateSet();

                                    CurrentSet = createAssignmentSetInputGainTrim(CurrentSet, ((MainSurfaceDm)MyDeviceManager).inputTrimObjLeft.Name, (ushort)stripindex, StereoMode, isoutput, EncoderArray, BaseObject.LeftEncoderNames, "Left");
                                    CurrentSet.ActivateSet();
                                }
                                else //PSO-25 Input Gain
                                {
                                    // Stored here because ShiftToStrip reads its stereo flag
                                    // later.
                                    localinputgainwnd = wnd;

                                    ((MainSurfaceDm)MyDeviceManager).InputGainLeft.MapSVIdsToWndObjMap(wnd);
                                    ((InputGainExtendedWnd)(wnd)).InputGainLarge.InputGain_SurfaceObjectSV_Value = ((MainSurfaceDm)MyDeviceManager).InputGainLeft;

                                    // Unlike ShiftToStrip, the stereo flag here comes from the
                                    // gain object, not from its window.
                                    bool isstereo = ((MainSurfaceDm)MyDeviceManager).InputGainLeft.stereovalue;

                                    ((MainSurfaceDm)MyDeviceManager).InputGainLeft.CurrentStripIndex = (ushort)stripindex;

                                    MicGainCtrlAss = createAssignmentSetInputGainTrimCtrl(MicGainCtrlAss, ((MainSurfaceDm)MyDeviceManager).InputGainLeft.Name, (ushort)stripindex, isstereo, isoutput, EncoderArray, BaseObject.LeftEncoderNames, "Left");
                                    MicGainCtrlAss.ActivateSet();

                                    CurrentSet = createAssignmentSetInputGainTrim(CurrentSet, ((MainSurfaceDm)MyDeviceManager).InputGainLeft.Name, (ushort)stripindex, isstereo, isoutput, EncoderArray, BaseObject.LeftEncoderNames, "Left");
                                    CurrentSet.ActivateSet();
                                }
                            }
                            break;

                            //Bus Controller
                        case SurfaceObject.EncoderControllerModes.BussesEncoderController:
                            if (isoutput)//PSO-25 Bus Outputs
                            {
                                // Stored because ShiftToStrip rebuilds the output bus set against
                                // this window.
                                buseswndOut = wnd;
                                ((MainSurfaceDm)MyDeviceManager).BusLeftOutput.MapSVIdsToWndObjMap(wnd);

                                foreach (BusControlOutput bc in ((BusExtendedWndOutput)(wnd)).BusList)
                                {
                                    bc.Bus_SurfaceObjectSV_Value = ((MainSurfaceDm)MyDeviceManager).BusLeftOutput;
                                }

                                CurrentSet = createAssignmentSetBusEncoders(CurrentSet, BaseObject.getSystemOutputChannelNames((ushort)stripindex), (ushort)((MainSurfaceDm)MyDeviceManager).BusLeftOutput.Offset, true, EncoderArray, BaseObject.LeftEncoderNames, ((MainSurfaceDm)MyDeviceManager).BusLeftOutput.MapOffsetToIndex);
                                CurrentSet.ActivateSet();

                                ((MainSurfaceDm)MyDeviceManager).BusLeftOutput.CreateAssignementSetForBuses(((MainSurfaceDm)MyDeviceManager).BusLeftOutput.Name, BaseObject.getSystemOutputChannelNames((ushort)stripindex), wnd);
                                ((MainSurfaceDm)MyDeviceManager).BusLeftOutput.BusesAssignementSet.StripIndex = stripindex;
                                ((MainSurfaceDm)MyDeviceManager).BusLeftOutput.BusesAssignementSet.ActivateSet();
                            }
                            else //PSO-25 Bus Inputs
                            {
                                // Stored because ShiftToStrip rebuilds the input bus set against
                                // this window.
                                buseswnd = wnd;
                                ((MainSurfaceDm)MyDeviceManager).BusLeft.MapSVIdsToWndObjMap(wnd);

                                foreach (BusControl bc in ((BusExtendedWnd)(wnd)).BusList)
                                {
                                    bc.Bus_SurfaceObjectSV_Value = ((MainSurfaceDm)MyDeviceManager).BusLeft;
                                }

                                ((MainSurfaceDm)MyDeviceManager).BusLeft.CreateAssignementSetForBuses(((MainSurfaceDm)MyDeviceManager).BusLeft.Name, BaseObject.SystemInputChannelNames[stripindex], wnd);
                                ((MainSurfaceDm)MyDeviceManager).BusLeft.BusesAssignementSet.StripIndex = stripindex;

                                CurrentSet = createAssignmentSetBusEncoders(CurrentSet, BaseObject.SystemInputChannelNames[stripindex], (ushort)((MainSurfaceDm)MyDeviceManager).BusLeft.Offset, false, EncoderArray, BaseObject.LeftEncoderNames, null);

                                CurrentSet.ActivateSet();

                                ((MainSurfaceDm)MyDeviceManager).BusLeft.BusesAssignementSet.ActivateSet();
                            }
                            break;

                            //EQ Controller
                        case SurfaceObject.EncoderControllerModes.EQModeEncoderController:

                            // Whatever set is active is deactivated before the EQ set replaces it,
                            // so two sets never drive the encoders at once.
                            if (CurrentSet != null)
                            {
                                CurrentSet.DeActivateSet();
                            }

                            if (isoutput == true)  //PSO-25 EQ Output PSO-17 PSO-18
                            {
                                ((MainSurfaceDm)MyDeviceManager).SingleEqOutput.MapSVIdsToWndObjMap(wnd);

                                foreach (EQ_GenericFilter eqgf in ((EQSectionWindow)(wnd)).EQFilters)
                                {
                                    eqgf.SurfaceObjectSV_Value = ((MainSurfaceDm)MyDeviceManager).SingleEqOutput; // mapping needs to occur for the OnMouseAction within the control class
                                }
                                CurrentSet = createAssignmentSetEQOutput(CurrentSet, ((MainSurfaceDm)MyDeviceManager).SingleEqOutput.Name, BaseObject.getSystemOutputChannelNames((ushort)stripindex), ((MainSurfaceDm)MyDeviceManager).SingleEqOutput.EncoderOffset, EncoderArray, BaseObject.LeftEncoderNames, "Left", true, ((MainSurfaceDm)MyDeviceManager).SingleEqOutput.EQ_FREQUENCYRANGE_Value);
                                ((MainSurfaceDm)MyDeviceManager).SingleEqOutput.EQStripIndex = stripindex;
                            }
                            else //PSO-25 EQ Input
                            {
                                ((MainSurfaceDm)MyDeviceManager).SingleEq.MapSVIdsToWndObjMap(wnd);

                                foreach (EQ_GenericFilter eqgf in ((EQSectionWindow)(wnd)).EQFilters)
                                {
                                    eqgf.SurfaceObjectSV_Value = ((MainSurfaceDm)MyDeviceManager).SingleEq; // mapping needs to occur for the OnMouseAction within the control class
                                }
                                CurrentSet = createAssignmentSetEQInput(CurrentSet, ((MainSurfaceDm)MyDeviceManager).SingleEq.Name, BaseObject.SystemInputChannelNames[stripindex], ((MainSurfaceDm)MyDeviceManager).SingleEq.EncoderOffset, EncoderArray, BaseObject.LeftEncoderNames, "Left", true, ((MainSurfaceDm)MyDeviceManager).SingleEq.EQ_FREQUENCYRANGE_Value);
                                ((MainSurfaceDm)MyDeviceManager).SingleEq.EQStripIndex = stripindex;
                            }
                            // Both EQ branches leave a new CurrentSet, and it is activated once
                            // here.
                            CurrentSet.ActivateSet();
                            break;

                            //Aux Send Controller
                        case SurfaceObject.EncoderControllerModes.AuxSendController:
                            {
                                // The strip index is padded to at least two digits, so 7 gives
                                // "07" and 12 stays "12".
                                string index = string.Format("{0:00}", stripindex);

                                CurrentSet = createAssignmentSetFXLeft(CurrentSet, index, FXNum, EncoderArray, BaseObject.LeftEncoderNames);
                                CurrentSet.ActivateSet();
                            }
                            break;
                    }
            }
                finally
            {
                LeftEncoderAssignmentMutex.ReleaseMutex();
            }
        }
            catch (Exception e)
            {
                // Failures, including the mutex timeout, are only written to the console and leave
                // the previous assignment in place.
                System.Console.WriteLine(e.StackTrace);
            }
        }

        /// <summary>
        /// Allows for the mapping of the input getting to the proper method
        /// responsible for rerouting the incoming message to the "SV" associated
        /// with the given hardware event.
        /// </summary>
        /// <param name="DataBlock">A byte array containing the input data, starting with a 
        ///      sequence ID number, followed by the data and the CRC code.</param>
        /// <param name="HardwareID">This is an identifier code associated with a UART event.</param>
        public override void HardwareEvent(byte[] DataBlock, BaseObject.HardwareEventIds HardwareID)
        {
            try
            {
                // Only bus mode passes raw encoder events on, and it passes them to the BusLeft
                // object. The other modes only log them.
                switch (CurrentEncoderMode)
                {
                    case SurfaceObject.EncoderControllerModes.BussesEncoderController:
                        
                        
                        (MyDeviceManager as MainSurfaceDm).BusLeft.HardwareEvent(DataBlock, HardwareID);
                        //Busses on Left
                        
                        break;
                    case SurfaceObject.EncoderControllerModes.ClassicModeEncoderController:
                        //Classic
                        break;
                    case SurfaceObject.EncoderControllerModes.EQModeEncoderController:
                        //EQ
                        break;
                    case SurfaceObject.EncoderControllerModes.InputTrimEncoderController:
                        //Input Trim
                        break;
                    default:
                        break;
                }

                // Every event is logged, including those that the current mode ignores.
                Logger.Write(String.Format("HardwareID {0}", HardwareID), MelriRa.Properties.ClassSettings.Default.ProcessName);
            }
            catch (Exception ex)
            {
                // Errors are reported here and not rethrown to the caller.
                Globals.ReportMsgError(ex);
            }
        }

        /// <summary>
        /// The initial setup for the subobjects
        /// </summary>
        /// <param name="StartingHandle">The starting handle</param>
        /// <param name="Name">The name to set the object's name to</param>
        /// <returns></returns>
        public override ushort setupSubObjects(ushort StartingHandle, string Name)
        {
            ushort LastHandle = StartingHandle;
            // The base class assigns the handles and returns the last one it used.
            LastHandle = base.setupSubObjects(LastHandle, Name);

            return LastHandle;
        }

		/// <summary>
		/// Add all the Hardware events
		/// </summary>
		public void addHardwareEventsIn()
		{
			// HardwareEventMap is a Dictionary and Add throws ArgumentException on a duplicate
			// key. So these events can be registered only once per device manager.
			// LeftEncoderNames must hold at least twelve names.
			Dictionary<BaseObject.HardwareEventIds, string> evDict = ((SurfaceDevice)MyDeviceManager).HardwareEventMap;
			evDict.Add(BaseObject.HardwareEventIds.EVENT101, BaseObject.LeftEncoderNames[0]);
			evDict.Add(BaseObject.HardwareEventIds.EVENT102, BaseObject.LeftEncoderNames[1]);
			evDict.Add(BaseObject.HardwareEventIds.EVENT103, BaseObject.LeftEncoderNames[2]);
			evDict.Add(BaseObject.HardwareEventIds.EVENT104, BaseObject.LeftEncoderNames[3]);
			evDict.Add(BaseObject.HardwareEventIds.EVENT105, BaseObject.LeftEncoderNames[4]);
			evDict.Add(BaseObject.HardwareEventIds.EVENT106, BaseObject.LeftEncoderNames[5]);
			evDict.Add(BaseObject.HardwareEventIds.EVENT107, BaseObject.LeftEncoderNames[6]);
			evDict.Add(BaseObject.HardwareEventIds.EVENT108, BaseObject.LeftEncoderNames[7]);
			evDict.Add(BaseObject.HardwareEventIds.EVENT109, BaseObject.LeftEncoderNames[8]);
			evDict.Add(BaseObject.HardwareEventIds.EVENT110, BaseObject.LeftEncoderNames[9]);
			evDict.Add(BaseObject.HardwareEventIds.EVENT111, BaseObject.LeftEncoderNames[10]);
			evDict.Add(BaseObject.HardwareEventIds.EVENT112, BaseObject.LeftEncoderNames[11]);

			// A second range of event IDs maps to the same twelve encoder names, so an event from
			// either range reaches the same encoder.
			evDict.Add(BaseObject.HardwareEventIds.EVENT45, BaseObject.LeftEncoderNames[0]);
			evDict.Add(BaseObject.HardwareEventIds.EVENT46, BaseObject.LeftEncoderNames[1]);
			evDict.Add(BaseObject.HardwareEventIds.EVENT47, BaseObject.LeftEncoderNames[2]);
			evDict.Add(BaseObject.HardwareEventIds.EVENT48, BaseObject.LeftEncoderNames[3]);
			evDict.Add(BaseObject.HardwareEventIds.EVENT49, BaseObject.LeftEncoderNames[4]);
			evDict.Add(BaseObject.HardwareEventIds.EVENT50, BaseObject.LeftEncoderNames[5]);
			evDict.Add(BaseObject.HardwareEventIds.EVENT51, BaseObject.LeftEncoderNames[6]);
			evDict.Add(BaseObject.HardwareEventIds.EVENT52, BaseObject.LeftEncoderNames[7]);
			evDict.Add(BaseObject.HardwareEventIds.EVENT53, BaseObject.LeftEncoderNames[8]);
			evDict.Add(BaseObject.HardwareEventIds.EVENT54, BaseObject.LeftEncoderNames[9]);
			evDict.Add(BaseObject.HardwareEventIds.EVENT55, BaseObject.LeftEncoderNames[10]);
			evDict.Add(BaseObject.HardwareEventIds.EVENT56, BaseObject.LeftEncoderNames[11]);
		}
    }
}
