using MelriRa;
using Galritra.Messages;
using Galritra.Objects.StateVariablesIds;
using Galritra;
using System.Collections.Generic;
using MelriRa.Properties;
using System.Windows;
using System.Windows.Controls;
using MelriRa.GUIControls;
using System;
using System.Diagnostics;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Etype_MainSurface;
using OutputChannelSvIds = Galritra.Objects.StateVariablesIds.StateVariableIDs.OutputChannelSvIds;

namespace Galritra.Objects
{
    /// <summary>
    /// Surface object for the output-channel dynamics section. Each setting has a Changed SV, which
    /// is written and notified when the hardware is used, and a Status SV, which is filled from DSP
    /// messages and drives the on-screen display.
    /// </summary>
    public class DynamicsObjOutput : SurfaceObject
    {
        //  SV IDs for this object start at 0 and continue sequentially
        //  When creating new SV's you should add them to the enum and increment. 
        //  You will also have to add them to the SvMap in the constructor below.
        public enum DynamicsSvIds : ushort
        {
            /// <summary>
            /// These values are the SvParamID numbers carried in messages, because incoming IDs are
            /// cast straight to this enum. Inserting an entry renumbers every entry after it.
            /// Appending is the only change that keeps existing IDs stable.
            /// </summary>
            ChannelName = 0,
            Dynamics_SideChain_FreqChangedSV,
            Dynamics_SideChain_CutBoostChangedSV,
            Dynamics_SideChain_QChangedSV,
            Dynamics_SideChain_InOutChangedSV,
            Dynamics_SideChain_ShelfChangedSV,
            Dynamics_SideChain_HIGH_ShelfChangedSV,
            Dynamics_Compressor_RMSChangedSV,
            Dynamics_Compressor_InOutChangedSV,
            Dynamics_Compressor_ThresholdLevelChangedSV,
            Dynamics_Compressor_AttackTimeChangedSV,
            Dynamics_Compressor_RatioChangedSV,
            Dynamics_Compressor_KneeChangedSV,
            Dynamics_Compressor_VintageChangedSV,
            Dynamics_Compressor_HoldTimeChangedSV,
            Dynamics_Compressor_ReleaseTimeChangedSV,
            Dynamics_Compressor_MakeUpGainChangedSV,
            Dynamics_SideChain_FreqStatusSV,
            Dynamics_SideChain_CutBoostStatusSV,
            Dynamics_SideChain_QStatusSV,
            Dynamics_SideChain_InOutStatusSV,
            Dynamics_SideChain_ShelfStatusSV,
            Dynamics_SideChain_HIGH_ShelfStatusSV,
            Dynamics_Compressor_RMSStatusSV,
            Dynamics_Compressor_InOutStatusSV,
            Dynamics_Compressor_ThresholdLevelStatusSV,
            Dynamics_Compressor_AttackTimeStatusSV,
            Dynamics_Compressor_RatioStatusSV,
            Dynamics_Compressor_KneeStatusSV,
            Dynamics_Compressor_VintageStatusSV,
            Dynamics_Compressor_HoldTimeStatusSV,
            Dynamics_Compressor_ReleaseTimeStatusSV,
            Dynamics_Compressor_MakeUpGainStatusSV,
    }

        /// <summary>
        /// Signature for handlers in SvFunctionMap. The handler receives the ID that arrived, so
        /// one method can serve several IDs.
        /// </summary>
        public delegate void CommandHandler(DynamicsSvIds SvID);

        /// <summary>
        /// Matches UpdateSingleDynamicsControl so it can be queued through Dispatcher.BeginInvoke
        /// with its three arguments.
        /// </summary>
        private delegate void UpdateSingleDynamicsStatus(UserControl r, int objtype, DynamicsSvIds SvID);

        //This window is used to update surface controls (e.g. LCDS) associated with the objects when state variables 
        //are received from the DSP.
        //
        // Setting a meaningful name for this variable and creating one of these objects in the constructor of the user control
        // that hosts the GUI objects is recommended.
        public Window dynamics_wnd;

        //  Assignment Sets
        private AssignmentSet AssChannelOpDynamics;

        private DeviceManager MyDm;

        //  State Variables
        private StateVarsString ChannelSV;
        /// <summary>
        /// Changed SVs are written here from encoder and switch events and notified outward. They
        /// are not mapped to any display control.
        /// </summary>
        private StateVarsFreq Dynamics_SideChain_FreqChangedSV;
        private StateVarsGain Dynamics_SideChain_CutBoostChangedSV;
        private StateVarsQ Dynamics_SideChain_QChangedSV;
        private StateVarsSwitch Dynamics_SideChain_InOutChangedSV;
        private StateVarsSwitch Dynamics_SideChain_ShelfChangedSV;
        private StateVarsSwitch Dynamics_SideChain_HIGH_ShelfChangedSV;
        private StateVarsSwitch Dynamics_Gate_RMSChangedSV;
        private StateVarsSwitch Dynamics_Gate_InOutChangedSV;
        private StateVarsTime Dynamics_Gate_AttackTimeChangedSV;
        private StateVarsTime Dynamics_Gate_ReleaseTimeChangedSV;
        private StateVarsTime Dynamics_Gate_HoldTimeChangedSV;
        private StateVarsSwitch Dynamics_Compressor_RMSChangedSV;
        private StateVarsSwitch Dynamics_Compressor_InOutChangedSV;
        private StateVarsGain Dynamics_Compressor_ThresholdLevelChangedSV;
        private StateVarsTime Dynamics_Compressor_AttackTimeChangedSV;
        private StateVarsRatio Dynamics_Compressor_RatioChangedSV;
        private StateVarsSwitch Dynamics_Compressor_KneeChangedSV;
        private StateVarsSwitch Dynamics_Compressor_VintageChangedSV;
        private StateVarsTime Dynamics_Compressor_HoldTimeChangedSV;
        private StateVarsTime Dynamics_Compressor_ReleaseTimeChangedSV;
        private StateVarsGain Dynamics_Compressor_MakeUpGainChangedSV;
        /// <summary>
        /// Status SVs hold what the DSP last reported. HardwareEvent steps from these values, so an
        /// encoder turn always starts from the last confirmed value, not from the last requested
        /// one.
        /// </summary>
        private StateVarsFreq Dynamics_SideChain_FreqStatusSV;
        private StateVarsGain Dynamics_SideChain_CutBoostStatusSV;
        private StateVarsQ Dynamics_SideChain_QStatusSV;
        private StateVarsSwitch Dynamics_SideChain_InOutStatusSV;
        private StateVarsSwitch Dynamics_SideChain_ShelfStatusSV;
        private StateVarsSwitch Dynamics_SideChain_HIGH_ShelfStatusSV;
        private StateVarsSwitch Dynamics_Compressor_RMSStatusSV;
        private StateVarsSwitch Dynamics_Compressor_InOutStatusSV;
        private StateVarsGain Dynamics_Compressor_ThresholdLevelStatusSV;
        private StateVarsTime Dynamics_Compressor_AttackTimeStatusSV;
        private StateVarsRatio Dynamics_Compressor_RatioStatusSV;
        private StateVarsSwitch Dynamics_Compressor_KneeStatusSV;
        private StateVarsSwitch Dynamics_Compressor_VintageStatusSV;
        private StateVarsTime Dynamics_Compressor_HoldTimeStatusSV;
        private StateVarsTime Dynamics_Compressor_ReleaseTimeStatusSV;
        private StateVarsGain Dynamics_Compressor_MakeUpGainStatusSV;

        /// <summary>
        /// Index into MainSurfaceDm.BusNamesArr for the channel-name display. It must be within
        /// that array when a ChannelName message arrives.
        /// </summary>
        public int CurrentStripIndex { get; set; }

        //  State variable to method map.  
        //  Map StateVariable IDs to the methods that handle
        //  incoming state variables
        public Dictionary<DynamicsSvIds, CommandHandler> SvFunctionMap = new Dictionary<DynamicsSvIds,
            CommandHandler>();

        //  Individual state variable map.  
        //  Tell the object which state variables it contains.  Initialized in the constructor below
        public Dictionary<DynamicsSvIds, StateVars> SvMap = new Dictionary<DynamicsSvIds, StateVars>();

        // Map of user controls and their object state variables associated with the DynamicsObjOutput object.  
        // To associate user controls to this class, initialize the map below so it associates the SVIds with the specific user control.
        // The user control will be stuffed into the DynamicsObjOutput object and an event will be posted to the user control's main window
        // for processing.
        public Dictionary<DynamicsSvIds, object> WindObjMap = new Dictionary<DynamicsSvIds, object>();

        // Constructor
        public DynamicsObjOutput(DeviceManager dm)
            : base(dm)
        {
            // Fills both maps. Dictionary.Add throws on a duplicate key, so each ID may be listed
            // only once. An enum ID missing from SvMap makes getSV return null and leaves incoming
            // messages for it with no state variable.
            MyDm = dm;

            //  Put function handlers in the state variable to function map
            SvFunctionMap[DynamicsSvIds.Dynamics_Compressor_RMSStatusSV] = processSwitchReturn;
            SvFunctionMap[DynamicsSvIds.Dynamics_Compressor_KneeStatusSV] = processSwitchReturn;
            SvFunctionMap[DynamicsSvIds.Dynamics_Compressor_InOutStatusSV] = processSwitchReturn;
            SvFunctionMap[DynamicsSvIds.Dynamics_SideChain_InOutStatusSV] = processSwitchReturn;
            SvFunctionMap[DynamicsSvIds.Dynamics_SideChain_HIGH_ShelfStatusSV] = processSwitchReturn;
            SvFunctionMap[DynamicsSvIds.Dynamics_SideChain_ShelfStatusSV] = processSwitchReturn;

            //  Create State Variables and add them to the state variables map
            ChannelSV = new StateVarsString("Test Name", false, false);
            // Defaults used until the DSP reports. Encoder steps read the Status defaults below,
            // so those must be exact keys in the reverse lookup tables, or the step starts from
            // index 0.
            Dynamics_SideChain_FreqChangedSV = new StateVarsFreq(20f, false, false);
            Dynamics_SideChain_CutBoostChangedSV = new StateVarsGain(0f, false, false);
            Dynamics_SideChain_QChangedSV = new StateVarsQ(1f, false, false);
            Dynamics_SideChain_InOutChangedSV = new StateVarsSwitch(0, false, false);
            Dynamics_SideChain_ShelfChangedSV = new StateVarsSwitch(0, false, false);
            Dynamics_SideChain_HIGH_ShelfChangedSV = new StateVarsSwitch(0, false, false);
            Dynamics_Gate_RMSChangedSV = new StateVarsSwitch(0, false, false);
            Dynamics_Gate_InOutChangedSV = new StateVarsSwitch(0, false, false);
            Dynamics_Gate_AttackTimeChangedSV = new StateVarsTime(1f, false, false);
            Dynamics_Gate_ReleaseTimeChangedSV = new StateVarsTime(1f, false, false);
            Dynamics_Gate_HoldTimeChangedSV = new StateVarsTime(1f, false, false);
            Dynamics_Compressor_RMSChangedSV = new StateVarsSwitch(0, false, false);
            Dynamics_Compressor_InOutChangedSV = new StateVarsSwitch(0, false, false);
            Dynamics_Compressor_ThresholdLevelChangedSV = new StateVarsGain(0f, false, false);
            Dynamics_Compressor_AttackTimeChangedSV = new StateVarsTime(1f, false, false);
            Dynamics_Compressor_RatioChangedSV = new StateVarsRatio(1f, false, false);
            Dynamics_Compressor_KneeChangedSV = new StateVarsSwitch(0, false, false);
            Dynamics_Compressor_VintageChangedSV = new StateVarsSwitch(0, false, false);
            Dynamics_Compressor_HoldTimeChangedSV = new StateVarsTime(1f, false, false);
            Dynamics_Compressor_ReleaseTimeChangedSV = new StateVarsTime(1f, false, false);
            Dynamics_Compressor_MakeUpGainChangedSV = new StateVarsGain(0f, false, false);
            Dynamics_SideChain_FreqStatusSV = new StateVarsFreq(20f, false, false);
            Dynamics_SideChain_CutBoostStatusSV = new StateVarsGain(0f, false, false);
            Dynamics_SideChain_QStatusSV = new StateVarsQ(1f, false, false);
            Dynamics_SideChain_InOutStatusSV = new StateVarsSwitch(0, false, false);
            Dynamics_SideChain_ShelfStatusSV = new StateVarsSwitch(0, false, false);
            Dynamics_SideChain_HIGH_ShelfStatusSV = new StateVarsSwitch(0, false, false);
            Dynamics_Compressor_RMSStatusSV = new StateVarsSwitch(0, false, false);
            Dynamics_Compressor_InOutStatusSV = new StateVarsSwitch(0, false, false);
            Dynamics_Compressor_ThresholdLevelStatusSV = new StateVarsGain(0f, false, false);
            Dynamics_Compressor_AttackTimeStatusSV = new StateVarsTime(1f, false, false);
            Dynamics_Compressor_RatioStatusSV = new StateVarsRatio(1f, false, false);
            Dynamics_Compressor_KneeStatusSV = new StateVarsSwitch(0, false, false);
            Dynamics_Compressor_VintageStatusSV = new StateVarsSwitch(0, false, false);
            Dynamics_Compressor_HoldTimeStatusSV = new StateVarsTime(1f, false, false);
            Dynamics_Compressor_ReleaseTimeStatusSV = new StateVarsTime(1f, false, false);
            Dynamics_Compressor_MakeUpGainStatusSV = new StateVarsGain(0f, false, false);

            // Every DynamicsSvIds value except none is registered here, and the Parent loop below
            // runs over exactly these entries.
            SvMap.Add(DynamicsSvIds.ChannelName, ChannelSV);
            SvMap.Add(DynamicsSvIds.Dynamics_SideChain_FreqChangedSV, Dynamics_SideChain_FreqChangedSV);
            SvMap.Add(DynamicsSvIds.Dynamics_SideChain_CutBoostChangedSV, Dynamics_SideChain_CutBoostChangedSV);
            SvMap.Add(DynamicsSvIds.Dynamics_SideChain_QChangedSV, Dynamics_SideChain_QChangedSV);
            SvMap.Add(DynamicsSvIds.Dynamics_SideChain_InOutChangedSV, Dynamics_SideChain_InOutChangedSV);
            SvMap.Add(DynamicsSvIds.Dynamics_SideChain_ShelfChangedSV, Dynamics_SideChain_ShelfChangedSV);
            SvMap.Add(DynamicsSvIds.Dynamics_SideChain_HIGH_ShelfChangedSV, Dynamics_SideChain_HIGH_ShelfChangedSV);
            SvMap.Add(DynamicsSvIds.Dynamics_Compressor_RMSChangedSV, Dynamics_Compressor_RMSChangedSV);
            SvMap.Add(DynamicsSvIds.Dynamics_Compressor_InOutChangedSV, Dynamics_Compressor_InOutChangedSV);
            SvMap.Add(DynamicsSvIds.Dynamics_Compressor_ThresholdLevelChangedSV, Dynamics_Compressor_ThresholdLevelChangedSV);
            SvMap.Add(DynamicsSvIds.Dynamics_Compressor_AttackTimeChangedSV, Dynamics_Compressor_AttackTimeChangedSV);
            SvMap.Add(DynamicsSvIds.Dynamics_Compressor_RatioChangedSV, Dynamics_Compressor_RatioChangedSV);
            SvMap.Add(DynamicsSvIds.Dynamics_Compressor_KneeChangedSV, Dynamics_Compressor_KneeChangedSV);
            SvMap.Add(DynamicsSvIds.Dynamics_Compressor_VintageChangedSV, Dynamics_Compressor_VintageChangedSV);
            SvMap.Add(DynamicsSvIds.Dynamics_Compressor_HoldTimeChangedSV, Dynamics_Compressor_HoldTimeChangedSV);
            SvMap.Add(DynamicsSvIds.Dynamics_Compressor_ReleaseTimeChangedSV, Dynamics_Compressor_ReleaseTimeChangedSV);
            SvMap.Add(DynamicsSvIds.Dynamics_Compressor_MakeUpGainChangedSV, Dynamics_Compressor_MakeUpGainChangedSV);
            SvMap.Add(DynamicsSvIds.Dynamics_SideChain_FreqStatusSV, Dynamics_SideChain_FreqStatusSV);
            SvMap.Add(DynamicsSvIds.Dynamics_SideChain_CutBoostStatusSV, Dynamics_SideChain_CutBoostStatusSV);
            SvMap.Add(DynamicsSvIds.Dynamics_SideChain_QStatusSV, Dynamics_SideChain_QStatusSV);
            SvMap.Add(DynamicsSvIds.Dynamics_SideChain_InOutStatusSV, Dynamics_SideChain_InOutStatusSV);
            SvMap.Add(DynamicsSvIds.Dynamics_SideChain_ShelfStatusSV, Dynamics_SideChain_ShelfStatusSV);
            SvMap.Add(DynamicsSvIds.Dynamics_SideChain_HIGH_ShelfStatusSV, Dynamics_SideChain_HIGH_ShelfStatusSV);
            SvMap.Add(DynamicsSvIds.Dynamics_Compressor_RMSStatusSV, Dynamics_Compressor_RMSStatusSV);
            SvMap.Add(DynamicsSvIds.Dynamics_Compressor_InOutStatusSV, Dynamics_Compressor_InOutStatusSV);
            SvMap.Add(DynamicsSvIds.Dynamics_Compressor_ThresholdLevelStatusSV, Dynamics_Compressor_ThresholdLevelStatusSV);
            SvMap.Add(DynamicsSvIds.Dynamics_Compressor_AttackTimeStatusSV, Dynamics_Compressor_AttackTimeStatusSV);
            SvMap.Add(DynamicsSvIds.Dynamics_Compressor_RatioStatusSV, Dynamics_Compressor_RatioStatusSV);
            SvMap.Add(DynamicsSvIds.Dynamics_Compressor_KneeStatusSV, Dynamics_Compressor_KneeStatusSV);
            SvMap.Add(DynamicsSvIds.Dynamics_Compressor_VintageStatusSV, Dynamics_Compressor_VintageStatusSV);
            SvMap.Add(DynamicsSvIds.Dynamics_Compressor_HoldTimeStatusSV, Dynamics_Compressor_HoldTimeStatusSV);
            SvMap.Add(DynamicsSvIds.Dynamics_Compressor_ReleaseTimeStatusSV, Dynamics_Compressor_ReleaseTimeStatusSV);
            SvMap.Add(DynamicsSvIds.Dynamics_Compressor_MakeUpGainStatusSV, Dynamics_Compressor_MakeUpGainStatusSV);

            //  Set parent class & default state architecture for each SV
            foreach (var Sv in SvMap) { Sv.Value.Parent = this; }
        }

        //  Entry Point: 
        //  The Device Manager decodes incoming messages and sends traffic here specifically for this object
        override public ushort EntryPointMessage(Message message)
        {
            // Called by the device manager for messages addressed to this object. Return messages
            // decode, run any handler, then queue a display update. Notify messages decode and
            // queue the update without a handler. Other types go to the base class. Any exception
            // is logged, and the method always returns 0.
            try
            {
                if (message.MessageType == Message.eMsgType.DataMsg)
                {
                    ushort SvParamID = message.SvParamID;

                    //  Decode message to stateVariable
                    StateVars stateVar = null;
                    // The cast from ushort does not check the enum range. An unknown ID simply
                    // misses, and stateVar stays null.
                    SvMap.TryGetValue((DynamicsSvIds)SvParamID, out stateVar);

                    // Decode the message in this class
                    base.DecodeMessage(message, stateVar);

                    //  Process entry point message like setting/clearing switches
                    //	and storing off related data.
                    CommandHandler cmdHandler = null;
                    SvFunctionMap.TryGetValue((DynamicsSvIds)SvParamID, out cmdHandler);
                    // Only the six switch Status IDs have handlers. Every other ID skips this
                    // step.
                    if (null != cmdHandler)
                    {
                        // Found the command handler
                        cmdHandler((DynamicsSvIds)SvParamID);
                    }


                    //  Associate user control and update it.  i.e. Update the surface LCD display etc.
                    object obj;
                    WindObjMap.TryGetValue((DynamicsSvIds)SvParamID, out obj);
                    // The "as" step is a direct cast. A map value that is not a UserControl
                    // throws, and the exception is caught and logged below.
                    UserControl uc = (UserControl)obj;
                    int ot = ObjType;

                    if (null != uc) // If there is a user control set up to handle this SvID
                    {
                        // WPF controls may only be touched on their own thread, so the update is
                        // queued to the control's dispatcher and this thread does not wait. Only
                        // the ID is passed. The control shows whatever the SV holds when the
                        // queued call runs, which can be a newer value than this message carried.
                        uc.Dispatcher.BeginInvoke(new UpdateSingleDynamicsStatus(UpdateSingleDynamicsControl),
                                                    uc, ot, (DynamicsSvIds)SvParamID);
                    }
                }
                else if (message.MessageType == Message.eMsgType.DataFloatMsg)
                {
                    // Notify messages never run SvFunctionMap handlers. A switch status that
                    // arrives this way updates the display but does not re-arm its Changed SV.
                    ushort SvParamID = message.SvParamID;

                    //  Decode message to stateVariable
                    StateVars stateVar = null;
                    SvMap.TryGetValue((DynamicsSvIds)SvParamID, out stateVar);

                    // Decode the message in this class
                    base.DecodeMessage(message, stateVar);

                    //  Associate user control and update it.  i.e. Update the surface LCD display etc.
                    object obj;
                    WindObjMap.TryGetValue((DynamicsSvIds)SvParamID, out obj);
                    UserControl uc = (UserControl)obj;
                    int ot = ObjType;

                    if (null != uc) // If there is a user control set up to handle this SvID
                    {
                        uc.Dispatcher.BeginInvoke(new UpdateSingleDynamicsStatus(UpdateSingleDynamicsControl),
                                                    uc, ot, (DynamicsSvIds)SvParamID);
                    }
                }
                else { base.EntryPointMessage(message); }
            }
            catch (Exception e)
            {
                // The same text is logged for any exception in this method, not only for a missing
                // SV. The exception details follow on the next line.
                Logger.Write(string.Format("Can't find SV in this DynamicsObjOutput object {0}", Name), ClassSettings.Default.ProcessName);
                Logger.Write(string.Format(e.ToString()), ClassSettings.Default.ProcessName);
            }
            // The caller gets 0 whether the message was handled, passed to the base class, or
            // failed.
            return 0;
        }

        // Returns a refernce to the state variable
        override public StateVars getSV(ushort SvNumber)
        {
            // Returns null for any number not registered in SvMap.
            StateVars stateVar;
            SvMap.TryGetValue((DynamicsSvIds)SvNumber, out stateVar);
            return (stateVar);
        }


        //  Pass hardware events to the object
        public override void HardwareEvent(byte[] DataBlock, HardwareEventIds HardwareEvent)
        {
            // Each encoder case follows the same steps. First, look up the Status value's index in
            // a reverse table. Next, add or subtract the signed step count. Then clamp the result
            // to the table indices of the range ends and map it back to a value. Finally, store
            // that value in the Changed SV and notify. The Status SV is not written here, so the
            // display moves only when the DSP sends back a status.
            StateVars sv;
            StateVars sv2;
            uint dspValue;
            int tempDspValue;
            float tempOSValue;
            short deltaValue;

            uint MIN;
            uint MAX;
            switch (HardwareEvent)
            {
                case HardwareEventIds.Dynamics_SideChain_CutBoost_LCD:
                    // With no status received yet, the start point is the constructor default of 0
                    // dB.
                    SvMap.TryGetValue(DynamicsSvIds.Dynamics_SideChain_CutBoostChangedSV, out sv);
                    SvMap.TryGetValue(DynamicsSvIds.Dynamics_SideChain_CutBoostStatusSV, out sv2);

                    // Get the old DSP value
                    DspDriver.RevSurfaceBusGainMap.TryGetValue(((StateVarsGain)sv2).Data, out dspValue);
                    // The start index is moved into a signed int so that steps below zero can be
                    // detected before clamping.
                    tempDspValue = (int)dspValue;

                    // Calculate what DSP value we need to be
                    // Note we're subtracting because the dspvalue needs to get larger to subtract the OS Value
                    deltaValue = (short)((DataBlock[1] << 8) | DataBlock[0]);
                    // Here the index is higher for lower gain. A +2 step therefore moves the index
                    // down 2, toward +16 dB.
                    tempDspValue -= deltaValue;

                    // Run some checks that we haven't gone off the end of the values
                    DspDriver.RevSurfaceBusGainMap.TryGetValue(-16f, out MAX);
                    DspDriver.RevSurfaceBusGainMap.TryGetValue(16f, out MIN);
                    // Comparing an int with a uint converts both to long. A negative sum therefore
                    // compares below MIN and is clamped instead of wrapping to a large uint.
                    if (tempDspValue > MAX) { dspValue = MAX; } //Clipped at MAX
                    else if (tempDspValue < MIN) { dspValue = MIN; } // Clipped at MINOS
                    else { dspValue = (uint)tempDspValue; }

                    // Calculate the new OS value and let the Surface know what it is.
                    DspDriver.SurfaceBusGainMap.TryGetValue(dspValue, out tempOSValue);
                    ((StateVarsGain)sv).Data = tempOSValue;
                    // Only the Changed SV is sent out. The cut/boost display waits for the
                    // returned Dynamics_SideChain_CutBoostStatusSV.
                    sv.NotifySubscriber();
                    break;

                case HardwareEventIds.Dynamics_SideChain_Freq_LCD:

                    SvMap.TryGetValue(DynamicsSvIds.Dynamics_SideChain_FreqChangedSV, out sv);
                    SvMap.TryGetValue(DynamicsSvIds.Dynamics_SideChain_FreqStatusSV, out sv2);

                    // Get the old DSP value
                    DspDriver.RevSurfaceEqFreqMap.TryGetValue(((StateVarsFreq)sv2).Data, out dspValue);
                    tempDspValue = (int)dspValue;

                    // Calculate what DSP value we need to be
                    deltaValue = (short)((DataBlock[1] << 8) | DataBlock[0]);
                    // Added, not subtracted, because the index of 20000 Hz is taken as MAX. That
                    // means the index rises with frequency.
                    tempDspValue += deltaValue;

                    // Run some checks that we haven't gone off the end of the values
                    DspDriver.RevSurfaceEqFreqMap.TryGetValue(20000f, out MAX);
                    // Frequency is limited to 20 Hz through 20000 Hz, matching row 04 of
                    // DynamicMinMax.
                    DspDriver.RevSurfaceEqFreqMap.TryGetValue(20f, out MIN);
                    if (tempDspValue > MAX) { dspValue = MAX; } //Clipped at MAX
                    else if (tempDspValue < MIN) { dspValue = MIN; } // Clipped at MINOS
                    else { dspValue = (uint)tempDspValue; }

                    // Calculate the new OS value and let the Surface know what it is.
                    DspDriver.SurfaceEqFreqMap.TryGetValue(dspValue, out tempOSValue);
                    ((StateVarsFreq)sv).Data = tempOSValue;
                    sv.NotifySubscriber();
                    break;

                case HardwareEventIds.Dynamics_SideChain_Q_LCD:

                    SvMap.TryGetValue(DynamicsSvIds.Dynamics_SideChain_QChangedSV, out sv);
                    SvMap.TryGetValue(DynamicsSvIds.Dynamics_SideChain_QStatusSV, out sv2);

                    // Get the old DSP value
                    DspDriver.RevSurfaceEqQMap.TryGetValue(((StateVarsQ)sv2).Data, out dspValue);
                    tempDspValue = (int)dspValue;

                    // Calculate what DSP value we need to be
                    deltaValue = (short)((DataBlock[1] << 8) | DataBlock[0]);
                    tempDspValue += deltaValue;

                    // Run some checks that we haven't gone off the end of the values
                    MAX = (uint)(DspDriver.RevSurfaceEqQMap.Count - 1);
                    // MIN is 0, so the lower check catches only negative sums.
                    MIN = 0;
                    if (tempDspValue > MAX) { dspValue = MAX; } //Clipped at MAX
                    else if (tempDspValue < MIN) { dspValue = MIN; } // Clipped at MINOS
                    else { dspValue = (uint)tempDspValue; }

                    // Calculate the new OS value and let the Surface know what it is.
                    DspDriver.SurfaceEqQMap.TryGetValue(dspValue, out tempOSValue);
                    ((StateVarsQ)sv).Data = tempOSValue;
                    sv.NotifySubscriber();
                    break;

                case HardwareEventIds.Dynamics_Compressor_Ratio_LCD:

                    SvMap.TryGetValue(DynamicsSvIds.Dynamics_Compressor_RatioChangedSV, out sv);
                    SvMap.TryGetValue(DynamicsSvIds.Dynamics_Compressor_RatioStatusSV, out sv2);

                    // With no status received yet, the start point is the default ratio of 1.
                    DspDriver.RevSurfaceDynRatioMap.TryGetValue(((StateVarsRatio)sv2).Data, out dspValue);
                    tempDspValue = (int)dspValue;

                    deltaValue = (short)((DataBlock[1] << 8) | DataBlock[0]);
                    tempDspValue += deltaValue;

                    // Ratio is limited to the indices of 0 and 25 in the ratio table.
                    DspDriver.RevSurfaceDynRatioMap.TryGetValue(25f, out MAX);
                    DspDriver.RevSurfaceDynRatioMap.TryGetValue(0f, out MIN);
                    if (tempDspValue > MAX) { dspValue = MAX; } //Clipped at MAX
                    else if (tempDspValue < MIN) { dspValue = MIN; } // Clipped at MINOS
                    else { dspValue = (uint)tempDspValue; }

                    DspDriver.SurfaceDynRatioMap.TryGetValue(dspValue, out tempOSValue);
                    ((StateVarsRatio)sv).Data = tempOSValue;
                    sv.NotifySubscriber();
                    break;

                case HardwareEventIds.Dynamics_Compressor_ThresholdLevel_LCD:

                    // This case uses the 1 dB gain tables, not the bus gain tables used for
                    // cut/boost and make-up.
                    SvMap.TryGetValue(DynamicsSvIds.Dynamics_Compressor_ThresholdLevelChangedSV, out sv);
                    SvMap.TryGetValue(DynamicsSvIds.Dynamics_Compressor_ThresholdLevelStatusSV, out sv2);

                    // Get the old DSP value
                    DspDriver.RevSurfaceGain1dBMap.TryGetValue(((StateVarsGain)sv2).Data, out dspValue);
                    tempDspValue = (int)dspValue;

                    // Calculate what DSP value we need to be
                    // Note we're subtracting because the dspvalue needs to get larger to subtract the OS Value
                    deltaValue = (short)((DataBlock[1] << 8) | DataBlock[0]);
                    // Subtracted as in cut/boost. The index of -70 dB is the MAX, so a positive
                    // step raises the threshold.
                    tempDspValue -= deltaValue;

                    // Run some checks that we haven't gone off the end of the values
                    DspDriver.RevSurfaceGain1dBMap.TryGetValue(-70f, out MAX);
                    DspDriver.RevSurfaceGain1dBMap.TryGetValue(20f, out MIN);
                    if (tempDspValue > MAX) { dspValue = MAX; } //Clipped at MAX
                    else if (tempDspValue < MIN) { dspValue = MIN; } // Clipped at MINOS
                    else { dspValue = (uint)tempDspValue; }

                    // Calculate the new OS value and let the Surface know what it is.
                    DspDriver.SurfaceGain1dBMap.TryGetValue(dspValue, out tempOSValue);
                    ((StateVarsGain)sv).Data = tempOSValue;
                    sv.NotifySubscriber();
                    break;

                case HardwareEventIds.Dynamics_Compressor_Vintage_LCD:

                    // Vintage uses the local static tables instead of DspDriver. The Status value
                    // is a byte converted to a float key.
                    SvMap.TryGetValue(DynamicsSvIds.Dynamics_Compressor_VintageChangedSV, out sv);
                    SvMap.TryGetValue(DynamicsSvIds.Dynamics_Compressor_VintageStatusSV, out sv2);

                    // All the possible values exist in RevVintage. If Vintage Status is 5 then Max is 5, Min is 0
                    RevVintage.TryGetValue(5, out MAX);
                    RevVintage.TryGetValue(0, out MIN);
                    RevVintage.TryGetValue((float)((StateVarsSwitch)sv2).Data, out dspValue);

                    tempDspValue = (int)dspValue;

                    deltaValue = (short)((DataBlock[1] << 8) | DataBlock[0]);
                    tempDspValue += deltaValue;

                    if (tempDspValue > MAX) { dspValue = MAX; } //Clipped at MAX
                    else if (tempDspValue < MIN) { dspValue = MIN; } // Clipped at MINOS
                    else { dspValue = (uint)tempDspValue; }

                    // An index from 0 to 5 after clamping is always a key in Vintage.
                    Vintage.TryGetValue(dspValue, out tempOSValue);
                    ((StateVarsSwitch)sv).Data = (byte)tempOSValue;
                    sv.NotifySubscriber();
                    break;

                case HardwareEventIds.Dynamics_Compressor_AttackTime_LCD:

                    SvMap.TryGetValue(DynamicsSvIds.Dynamics_Compressor_AttackTimeChangedSV, out sv);
                    SvMap.TryGetValue(DynamicsSvIds.Dynamics_Compressor_AttackTimeStatusSV, out sv2);

                    DspDriver.RevSurfaceDynAttackTimeMap.TryGetValue(((StateVarsTime)sv2).Data, out dspValue);
                    tempDspValue = (int)dspValue;

                    deltaValue = (short)((DataBlock[1] << 8) | DataBlock[0]);
                    tempDspValue += deltaValue;

                    // Attack time is limited to the indices of 0.1 and 400 in the attack table.
                    DspDriver.RevSurfaceDynAttackTimeMap.TryGetValue(400f, out MAX);
                    DspDriver.RevSurfaceDynAttackTimeMap.TryGetValue(0.1f, out MIN);
                    if (tempDspValue > MAX) { dspValue = MAX; } //Clipped at MAX
                    else if (tempDspValue < MIN) { dspValue = MIN; } // Clipped at MINOS
                    else { dspValue = (uint)tempDspValue; }

                    DspDriver.SurfaceDynAttackTimeMap.TryGetValue(dspValue, out tempOSValue);
                    ((StateVarsTime)sv).Data = tempOSValue;
                    sv.NotifySubscriber();
                    break;

                case HardwareEventIds.Dynamics_Compressor_ReleaseTime_LCD:

                    SvMap.TryGetValue(DynamicsSvIds.Dynamics_Compressor_ReleaseTimeChangedSV, out sv);
                    SvMap.TryGetValue(DynamicsSvIds.Dynamics_Compressor_ReleaseTimeStatusSV, out sv2);

                    // Same steps as attack, with its own tables and limits.
                    DspDriver.RevSurfaceDynReleaseTimeMap.TryGetValue(((StateVarsTime)sv2).Data, out dspValue);
                    tempDspValue = (int)dspValue;

                    deltaValue = (short)((DataBlock[1] << 8) | DataBlock[0]);
                    tempDspValue += deltaValue;

                    // Release time is limited to the indices of 0.1 and 5000 in the release table.
                    DspDriver.RevSurfaceDynReleaseTimeMap.TryGetValue(5000f, out MAX);
                    DspDriver.RevSurfaceDynReleaseTimeMap.TryGetValue(0.1f, out MIN);
                    if (tempDspValue > MAX) { dspValue = MAX; } //Clipped at MAX
                    else if (tempDspValue < MIN) { dspValue = MIN; } // Clipped at MINOS
                    else { dspValue = (uint)tempDspValue; }

                    DspDriver.SurfaceDynReleaseTimeMap.TryGetValue(dspValue, out tempOSValue);
                    ((StateVarsTime)sv).Data = tempOSValue;
                    sv.NotifySubscriber();
                    break;

                case HardwareEventIds.Dynamics_Compressor_MakeUpGain_LCD:

                    SvMap.TryGetValue(DynamicsSvIds.Dynamics_Compressor_MakeUpGainChangedSV, out sv);
                    SvMap.TryGetValue(DynamicsSvIds.Dynamics_Compressor_MakeUpGainStatusSV, out sv2);

                    // Make-up gain shares the bus gain tables with side-chain cut/boost but has a
                    // narrower range.
                    DspDriver.RevSurfaceBusGainMap.TryGetValue(((StateVarsGain)sv2).Data, out dspValue);
                    tempDspValue = (int)dspValue;

                    deltaValue = (short)((DataBlock[1] << 8) | DataBlock[0]);
                    // Subtracted because the index of 0 dB is the MAX here. A positive step
                    // therefore raises the gain.
                    tempDspValue -= deltaValue;

                    // Make-up gain is limited to 0 dB through +20 dB, matching row 11 of
                    // DynamicMinMax.
                    DspDriver.RevSurfaceBusGainMap.TryGetValue(0f, out MAX);
                    DspDriver.RevSurfaceBusGainMap.TryGetValue(20f, out MIN);
                    if (tempDspValue > MAX) { dspValue = MAX; } //Clipped at MAX
                    else if (tempDspValue < MIN) { dspValue = MIN; } // Clipped at MINOS
                    else { dspValue = (uint)tempDspValue; }

                    DspDriver.SurfaceBusGainMap.TryGetValue(dspValue, out tempOSValue);
                    ((StateVarsGain)sv).Data = tempOSValue;
                    sv.NotifySubscriber();
                    break;

                case HardwareEventIds.Compressor_RMS:

                    // No value is computed for switches. processSwitchReturn already set the
                    // Changed SV to the inverse of the last reported status, so notifying it
                    // requests a toggle. Before any status arrives, it sends the constructor value
                    // 0.
                    SvMap.TryGetValue(DynamicsSvIds.Dynamics_Compressor_RMSChangedSV, out sv);
                    ((StateVarsSwitch)sv).NotifySubscriber();
                    break;

                case HardwareEventIds.Compressor_Knee:

                    SvMap.TryGetValue(DynamicsSvIds.Dynamics_Compressor_KneeChangedSV, out sv);
                    ((StateVarsSwitch)sv).NotifySubscriber();
                    break;

                case HardwareEventIds.Compressor_InOut:

                    SvMap.TryGetValue(DynamicsSvIds.Dynamics_Compressor_InOutChangedSV, out sv);
                    ((StateVarsSwitch)sv).NotifySubscriber();
                    break;

                case HardwareEventIds.SideChain_InOut:

                    SvMap.TryGetValue(DynamicsSvIds.Dynamics_SideChain_InOutChangedSV, out sv);
                    ((StateVarsSwitch)sv).NotifySubscriber();
                    break;

                case HardwareEventIds.SideChain_HIGHShelf:

                    SvMap.TryGetValue(DynamicsSvIds.Dynamics_SideChain_HIGH_ShelfChangedSV, out sv);
                    ((StateVarsSwitch)sv).NotifySubscriber();
                    break;

                case HardwareEventIds.SideChain_Shelf:

                    SvMap.TryGetValue(DynamicsSvIds.Dynamics_SideChain_ShelfChangedSV, out sv);
                    ((StateVarsSwitch)sv).NotifySubscriber();
                    break;
            }
        }

        //This method maps object SVIds to the user control that is to be updated.
        public void MapSVIdsToWndObjMap(Window wnd)
        {
            // Used to reference UpdateSingleDynamicsControl for like channel controls
            dynamics_wnd = wnd;

            // Reset the WindObjMap for this NEW REFERENCE
            WindObjMap.Clear();

            // The window must be a DynamicsExtendedOutput, or these casts throw; nothing in this
            // method catches them. The Clear above is needed because Add throws on an existing
            // key, so a second call would fail without it.
            WindObjMap.Add(DynamicsSvIds.ChannelName, ((DynamicsExtendedOutput)dynamics_wnd).ChannelNameText);
            // All Status IDs except ChannelName share one control. UpdateSingleDynamicsControl
            // picks the property to set from the ID.
            WindObjMap.Add(DynamicsSvIds.Dynamics_Compressor_ThresholdLevelStatusSV, ((DynamicsExtendedOutput)dynamics_wnd).DynamicsLargeCtrlOutput);
            WindObjMap.Add(DynamicsSvIds.Dynamics_Compressor_RatioStatusSV, ((DynamicsExtendedOutput)dynamics_wnd).DynamicsLargeCtrlOutput);
            WindObjMap.Add(DynamicsSvIds.Dynamics_Compressor_AttackTimeStatusSV, ((DynamicsExtendedOutput)dynamics_wnd).DynamicsLargeCtrlOutput);
            WindObjMap.Add(DynamicsSvIds.Dynamics_Compressor_HoldTimeStatusSV, ((DynamicsExtendedOutput)dynamics_wnd).DynamicsLargeCtrlOutput);
            WindObjMap.Add(DynamicsSvIds.Dynamics_Compressor_ReleaseTimeStatusSV, ((DynamicsExtendedOutput)dynamics_wnd).DynamicsLargeCtrlOutput);
            WindObjMap.Add(DynamicsSvIds.Dynamics_Compressor_MakeUpGainStatusSV, ((DynamicsExtendedOutput)dynamics_wnd).DynamicsLargeCtrlOutput);
            WindObjMap.Add(DynamicsSvIds.Dynamics_Compressor_RMSStatusSV, ((DynamicsExtendedOutput)dynamics_wnd).DynamicsLargeCtrlOutput);
            WindObjMap.Add(DynamicsSvIds.Dynamics_Compressor_InOutStatusSV, ((DynamicsExtendedOutput)dynamics_wnd).DynamicsLargeCtrlOutput);
            WindObjMap.Add(DynamicsSvIds.Dynamics_Compressor_KneeStatusSV, ((DynamicsExtendedOutput)dynamics_wnd).DynamicsLargeCtrlOutput);
            WindObjMap.Add(DynamicsSvIds.Dynamics_Compressor_VintageStatusSV, ((DynamicsExtendedOutput)dynamics_wnd).DynamicsLargeCtrlOutput);
            WindObjMap.Add(DynamicsSvIds.Dynamics_SideChain_FreqStatusSV, ((DynamicsExtendedOutput)dynamics_wnd).DynamicsLargeCtrlOutput);
            WindObjMap.Add(DynamicsSvIds.Dynamics_SideChain_CutBoostStatusSV, ((DynamicsExtendedOutput)dynamics_wnd).DynamicsLargeCtrlOutput);
            WindObjMap.Add(DynamicsSvIds.Dynamics_SideChain_QStatusSV, ((DynamicsExtendedOutput)dynamics_wnd).DynamicsLargeCtrlOutput);
            WindObjMap.Add(DynamicsSvIds.Dynamics_SideChain_InOutStatusSV, ((DynamicsExtendedOutput)dynamics_wnd).DynamicsLargeCtrlOutput);
            WindObjMap.Add(DynamicsSvIds.Dynamics_SideChain_ShelfStatusSV, ((DynamicsExtendedOutput)dynamics_wnd).DynamicsLargeCtrlOutput);
            WindObjMap.Add(DynamicsSvIds.Dynamics_SideChain_HIGH_ShelfStatusSV, ((DynamicsExtendedOutput)dynamics_wnd).DynamicsLargeCtrlOutput);
        }


        //  Process Switch state variables when they are changed.
        //  Add additional functions in here following the same pattern
        // Param: The state variable SendID
        public void processSwitchReturn(DynamicsSvIds SvID)
        {
            // Sets each switch's Changed SV to the opposite of the status just received. A status
            // of 1 gives 0, and any other value gives 1. Only IDs registered in SvFunctionMap
            // reach here. Any other ID falls through the switch unchanged.
            try
            {

                StateVars svTemp;

                switch (SvID)
                {
                    case DynamicsSvIds.Dynamics_Compressor_RMSStatusSV:
                        // SvMap holds the same instance as the field, so this lookup reads the
                        // value DecodeMessage just wrote.
                        SvMap.TryGetValue(DynamicsSvIds.Dynamics_Compressor_RMSStatusSV, out svTemp);
                        if (((StateVarsSwitch)svTemp).Data == 1) 
                        { 
                            Dynamics_Compressor_RMSChangedSV.Data = 0; 
                        }
                        else 
                        { 
                            Dynamics_Compressor_RMSChangedSV.Data = 1; 
                        }
                        break;
                    case DynamicsSvIds.Dynamics_Compressor_KneeStatusSV:
                        SvMap.TryGetValue(DynamicsSvIds.Dynamics_Compressor_KneeStatusSV, out svTemp);

                        if (((StateVarsSwitch)svTemp).Data == 1) 
                        { 
                            Dynamics_Compressor_KneeChangedSV.Data = 0; 
                        }
                        else 
                        { 
                            Dynamics_Compressor_KneeChangedSV.Data = 1; 
                        }
                        break;
                    case DynamicsSvIds.Dynamics_Compressor_InOutStatusSV:
                        SvMap.TryGetValue(DynamicsSvIds.Dynamics_Compressor_InOutStatusSV, out svTemp);

                        if (((StateVarsSwitch)svTemp).Data == 1) 
                        { 
                            Dynamics_Compressor_InOutChangedSV.Data = 0; 
                        }
                        else 
                        { 
                            Dynamics_Compressor_InOutChangedSV.Data = 1; 
                        }
                        break;
                    case DynamicsSvIds.Dynamics_SideChain_InOutStatusSV:
                        SvMap.TryGetValue(DynamicsSvIds.Dynamics_SideChain_InOutStatusSV, out svTemp);

                        if (((StateVarsSwitch)svTemp).Data == 1) 
                        { 
                            Dynamics_SideChain_InOutChangedSV.Data = 0; 
                        }
                        else 
                        { 
                            Dynamics_SideChain_InOutChangedSV.Data = 1; 
                        }
                        break;
                    case DynamicsSvIds.Dynamics_SideChain_HIGH_ShelfStatusSV:
                        SvMap.TryGetValue(DynamicsSvIds.Dynamics_SideChain_HIGH_ShelfStatusSV, out svTemp);

                        if (((StateVarsSwitch)svTemp).Data == 1) 
                        { 
                            Dynamics_SideChain_HIGH_ShelfChangedSV.Data = 0; 
                        }
                        else 
                        { 
                            Dynamics_SideChain_HIGH_ShelfChangedSV.Data = 1; 
                        }
                        break;
                    case DynamicsSvIds.Dynamics_SideChain_ShelfStatusSV:
                        SvMap.TryGetValue(DynamicsSvIds.Dynamics_SideChain_ShelfStatusSV, out svTemp);

                        if (((StateVarsSwitch)svTemp).Data == 1) 
                        { 
                            Dynamics_SideChain_ShelfChangedSV.Data = 0; 
                        }
                        else 
                        { 
                            Dynamics_SideChain_ShelfChangedSV.Data = 1; 
                        }
                        break;
                }

            }
            catch (Exception e)
            {
                Logger.Write(string.Format(e.ToString()), ClassSettings.Default.ProcessName);
            }
        }

        /// <summary>
        /// Runs on the control's UI thread through BeginInvoke. It reads each SV's Data at that
        /// moment, not at the time the message arrived. objtype is not read.
        /// </summary>
        private void UpdateSingleDynamicsControl(UserControl r, int objtype, DynamicsSvIds SvID)
        {

            switch (SvID)
            {
                // Once
                case (DynamicsSvIds.ChannelName):

                    // The label shows the ChannelName SV text. The control r shows the bus name
                    // from MainSurfaceDm instead.
                    string tempName = ChannelSV.Data;

                    ((DynamicsExtendedOutput)dynamics_wnd).lblIG.Text = tempName + " :  ";
                    // Throws if CurrentStripIndex is outside BusNamesArr. That exception is raised
                    // on the UI thread, outside the try in EntryPointMessage.
                    tempName = Etype_MainSurface.MainSurfaceDm.BusNamesArr[CurrentStripIndex].ToString();
                    ((TextControl)r).Content = tempName;
                    break;

                // Switches as LCD
                case DynamicsSvIds.Dynamics_Compressor_InOutStatusSV:
                    {
                        ((DynamicsControlLargeOutput)r).Compressor_InOut_Value = (int)Dynamics_Compressor_InOutStatusSV.Data;
                        break;

                    }// END CASE

                case DynamicsSvIds.Dynamics_Compressor_VintageStatusSV:
                    {
                        ((DynamicsControlLargeOutput)r).Compressor_Vintage_Value = (int)Dynamics_Compressor_VintageStatusSV.Data;
                        break;

                    }// END CASE

                case DynamicsSvIds.Dynamics_Compressor_KneeStatusSV:
                    {
                        ((DynamicsControlLargeOutput)r).Compressor_Knee_Value = (int)Dynamics_Compressor_KneeStatusSV.Data;
                        break;

                    }// END CASE

                case DynamicsSvIds.Dynamics_Compressor_RMSStatusSV:
                    {
                        ((DynamicsControlLargeOutput)r).Compressor_RMS_Value = (int)Dynamics_Compressor_RMSStatusSV.Data;
                        break;

                    }// END CASE
                // END Switches

                // UD LCDS
                case DynamicsSvIds.Dynamics_Compressor_ThresholdLevelStatusSV:
                    {
                        ((DynamicsControlLargeOutput)r).Compressor_ThresholdLevel_Value = (float)Dynamics_Compressor_ThresholdLevelStatusSV.Data;
                        break;

                    }// END CASE

                case DynamicsSvIds.Dynamics_Compressor_RatioStatusSV:
                    {
                        ((DynamicsControlLargeOutput)r).Compressor_Ratio_Value = (float)Dynamics_Compressor_RatioStatusSV.Data;
                        break;
                    }// END CASE

                case DynamicsSvIds.Dynamics_Compressor_AttackTimeStatusSV:
                    {
                        ((DynamicsControlLargeOutput)r).Compressor_AttackTime_Value = (float)Dynamics_Compressor_AttackTimeStatusSV.Data;
                        break;

                    }// END CASE

                case DynamicsSvIds.Dynamics_Compressor_ReleaseTimeStatusSV:
                    {
                        ((DynamicsControlLargeOutput)r).Compressor_ReleaseTime_Value = (float)Dynamics_Compressor_ReleaseTimeStatusSV.Data;
                        break;

                    }// END CASE

                case DynamicsSvIds.Dynamics_Compressor_HoldTimeStatusSV:
                    {
                        ((DynamicsControlLargeOutput)r).Compressor_HoldTime_Value = (float)Dynamics_Compressor_HoldTimeStatusSV.Data;
                        break;

                    }// END CASE

                case DynamicsSvIds.Dynamics_Compressor_MakeUpGainStatusSV:
                    {
                        ((DynamicsControlLargeOutput)r).Compressor_MakeUpGain_Value = (float)Dynamics_Compressor_MakeUpGainStatusSV.Data;
                        break;

                    }// END CASE
                // END UD LCDS

                // SWITCHES
                case DynamicsSvIds.Dynamics_SideChain_InOutStatusSV:
                    {
                        ((DynamicsControlLargeOutput)r).SideChain_InOut_Value = (int)Dynamics_SideChain_InOutStatusSV.Data;
                        break;

                    }// END CASE

                case DynamicsSvIds.Dynamics_SideChain_FreqStatusSV:
                    {
                        ((DynamicsControlLargeOutput)r).SideChain_FreqSV_Value = (float)Dynamics_SideChain_FreqStatusSV.Data;
                        break;

                    }// END CASE

                case DynamicsSvIds.Dynamics_SideChain_ShelfStatusSV:
                    {
                        ((DynamicsControlLargeOutput)r).SideChain_Shelf_Value = (int)Dynamics_SideChain_ShelfStatusSV.Data;
                        break;

                    }// END CASE

                case DynamicsSvIds.Dynamics_SideChain_HIGH_ShelfStatusSV:
                    {
                        ((DynamicsControlLargeOutput)r).SideChain_HIGH_Shelf_Value = (int)Dynamics_SideChain_HIGH_ShelfStatusSV.Data;
                        break;

                    }// END CASE
                // END SWITCHES

                // UD LCDS
                case DynamicsSvIds.Dynamics_SideChain_CutBoostStatusSV:
                    {
                        ((DynamicsControlLargeOutput)r).SideChain_CutBoost_Value = (float)Dynamics_SideChain_CutBoostStatusSV.Data;
                        break;

                    }// END CASE

                case DynamicsSvIds.Dynamics_SideChain_QStatusSV:
                    {
                        ((DynamicsControlLargeOutput)r).SideChain_Q_Value = (float)Dynamics_SideChain_QStatusSV.Data;
                        break;

                    }// END CASE

                // END UD LCDS
                default:	// ALL THE UPDATE CHANGED SV's
                    // Changed IDs and any ID without a case fall here. Only Status IDs and
                    // ChannelName are placed in WindObjMap, so Changed IDs do not reach this
                    // method through EntryPointMessage.
                    break;

            }// END SWITCH

        }// END Method


        private float[] Gate_AttackTime = new float[]
	{
		0.1f,		//ATTACK 1
		0.2f,		//ATTACK 2
		0.4f,		//ATTACK 3
		0.7f,		//ATTACK 4
		0.9f,		//ATTACK 5		
		1f,			//ATTACK 6

		2f,			//ATTACK 7
		4f,			//ATTACK 8
		8f,			//ATTACK 9
		10f,		//ATTACK 10
		12f,		//ATTACK 11
		14f,		//ATTACK 12
		16f,		//ATTACK 13
		18f,		//ATTACK 14
		20f,		//ATTACK 15
		22f,		//ATTACK 16
		24f,		//ATTACK 17
		26f,		//ATTACK 18
		28f,		//ATTACK 19
		30f,		//ATTACK 20
		32f,		//ATTACK 21
		34f,		//ATTACK 22
		36f,		//ATTACK 23
		38f,		//ATTACK 24
		40f,		//ATTACK 25
		42f,		//ATTACK 26
		44f,		//ATTACK 27
		46f,		//ATTACK 28
		48f,		//ATTACK 29
		50f,		//ATTACK 30
		52f,		//ATTACK 31
		54f,		//ATTACK 32
		56f,		//ATTACK 33
		58f,		//ATTACK 34
		60f,		//ATTACK 35

		70f,		//ATTACK 36
		80f,		//ATTACK 37
		90f,		//ATTACK 38
		100f,		//ATTACK 39
		110f,		//ATTACK 40
		120f,		//ATTACK 41
		140f,		//ATTACK 42
		160f,		//ATTACK 43
		180f,		//ATTACK 44
		200f,		//ATTACK 45
		220f,		//ATTACK 46
		240f,		//ATTACK 47
		260f,		//ATTACK 48
		280f,		//ATTACK 49
		300f,		//ATTACK 50
		320f,		//ATTACK 51
		340f,		//ATTACK 52
		360f,		//ATTACK 53
		380f,		//ATTACK 54
		400f		//ATTACK 55
	};



	private float[] Gate_HoldTime = new float[]
	{
		0.025f,		//HOLD 1
		0.045f,		//HOLD 2
		0.06f,		//HOLD 3
		0.075f,		//HOLD 4
		0.09f,		//HOLD 5
		0.095f,		//HOLD 6
		0.1f,		//HOLD 7
		0.125f,		//HOLD 8
		0.145f,		//HOLD 9
		0.16f,		//HOLD 10
		0.175f,		//HOLD 11
		0.19f,		//HOLD 12
		0.195f,		//HOLD 13
 		0.2f,		//HOLD 14
		0.225f,		//HOLD 15
		0.245f,		//HOLD 16
		0.26f,		//HOLD 17
		0.275f,		//HOLD 18
		0.29f,		//HOLD 19
		0.295f,		//HOLD 20
		0.5f,		//HOLD 21
		0.525f,		//HOLD 22
		0.545f,		//HOLD 23
		0.56f,		//HOLD 24
		0.575f,		//HOLD 25
		0.59f,		//HOLD 26
		0.595f,		//HOLD 27
		0.7f,		//HOLD 28
		0.725f,		//HOLD 29
		0.745f,		//HOLD 30
		0.76f,		//HOLD 31
		0.775f,		//HOLD 32
		0.79f,		//HOLD 33
		0.795f,		//HOLD 34
 		0.8f,		//HOLD 35
		0.825f,		//HOLD 36
		0.845f,		//HOLD 37
		0.86f,		//HOLD 38
		0.875f,		//HOLD 39
		0.89f,		//HOLD 40
		0.895f,		//HOLD 41
 		0.9f,		//HOLD 42
		0.925f,		//HOLD 43
		0.945f,		//HOLD 44
		0.96f,		//HOLD 45
		0.975f,		//HOLD 46
		0.99f,		//HOLD 47
		0.995f,		//HOLD 48
		1f,			//HOLD 49
		2f,			//HOLD 50
		3f,			//HOLD 51
		4f,			//HOLD 52
		5		    //HOLD 53
	};

	private float[] Gate_ReleaseTime = new float[]
	{
		0.005f, 	//RELEASE 1
		0.008f,		//RELEASE 2
		0.01f,		//RELEASE 3
		0.015f,		//RELEASE 4
		0.09f,		//RELEASE 5
		0.02f,		//RELEASE 6
		0.025f,		//RELEASE 7
		0.045f,		//RELEASE 8
		0.06f,		//RELEASE 9
		0.075f,		//RELEASE 10
		0.09f,		//RELEASE 11
		0.095f,		//RELEASE 12
		0.1f,		//RELEASE 13
		0.125f,		//RELEASE 14
		0.145f,		//RELEASE 15
		0.16f,		//RELEASE 16
		0.175f,		//RELEASE 17
		0.19f,		//RELEASE 18
		0.195f,		//RELEASE 19
		0.2f,		//RELEASE 20
		0.225f,		//RELEASE 21
		0.245f,		//RELEASE 22
		0.26f,		//RELEASE 23
		0.275f,		//RELEASE 24
		0.29f,		//RELEASE 25
		0.295f,		//RELEASE 26
		0.5f,		//RELEASE 27
		0.525f,		//RELEASE 28
		0.545f,		//RELEASE 29
		0.56f,		//RELEASE 30
		0.575f,		//RELEASE 31
		0.59f,		//RELEASE 32
		0.595f,		//RELEASE 33
		0.7f,		//RELEASE 34
		0.725f,		//RELEASE 35
		0.745f,		//RELEASE 36
		0.76f,		//RELEASE 37
		0.775f,		//RELEASE 38
		0.79f,		//RELEASE 39
		0.795f,		//RELEASE 40
		0.8f,		//RELEASE 41
		0.825f,		//RELEASE 42
		0.845f,		//RELEASE 43
		0.86f,		//RELEASE 44
		0.875f,		//RELEASE 45
		0.89f,		//RELEASE 46
		0.895f,		//RELEASE 47
		0.9f,		//RELEASE 48
		0.925f,		//RELEASE 49
		0.945f,		//RELEASE 50
		0.96f,		//RELEASE 51
		0.975f,		//RELEASE 52
		0.99f,		//RELEASE 53
		0.995f,		//RELEASE 54
		1f,			//RELEASE 55
		2f,			//RELEASE 56
		3f,			//RELEASE 57
		4f,			//RELEASE 58
		5		    //RELEASE 59
	};


    // In Hz
	private float[] SideChain_FreqScale = new float[]{
		20f,		//HZ 1
		20.6f,		//HZ 2
		21.2f,		//HZ 3
		21.8f,		//HZ 4
		22.4f,		//HZ 5
		23f,		//HZ 6
		23.6f,		//HZ 7
		24.3f,		//HZ 8
		25f,		//HZ 9
		25.8f,		//HZ 10
		26.5f,		//HZ 11
		27.2f,		//HZ 12
		28f,		//HZ 13
		29f,		//HZ 14
		30f,		//HZ 15
		30.7f,		//HZ 16
		31.5f,		//HZ 17
		32.5f,		//HZ 18
		33.5f,		//HZ 19
		34.5f,		//HZ 20
		35.5f,		//HZ 21
		36.5f,		//HZ 22
		37.5f,		//HZ 23
		38.7f,		//HZ 24
		40f,		//HZ 25
		41.2f,		//HZ 26
		42.5f,		//HZ 27
		43.7f,		//HZ 28
		45f,		//HZ 29
		46.2f,		//HZ 30
		47.5f,		//HZ 31
		48.7f,		//HZ 32
		50f,		//HZ 33
		51.5f,		//HZ 34
		53f,		//HZ 35
		54.5f,		//HZ 36
		56f,		//HZ 37
		58f,		//HZ 38
		60f,		//HZ 39
		61.5f,		//HZ 40
		63f,		//HZ 41
		65f,		//HZ 42
		67f,		//HZ 43
		69f,		//HZ 44
		71f,		//HZ 45
		73f,		//HZ 46
		75f,		//HZ 47
		77.5f,		//HZ 48
		80f,		//HZ 49
		82.5f,		//HZ 50
		85f,		//HZ 51
		87.5f,		//HZ 52
		90f,		//HZ 53
		92.5f,		//HZ 54
		95f,		//HZ 55
		97.5f,		//HZ 56
		100f,		//HZ 57
		103f,		//HZ 58
		106f,		//HZ 59
		109f,		//HZ 60
		112f,		//HZ 61
		115f,		//HZ 62
		118f,		//HZ 63
		122f,		//HZ 64
		125f,		//HZ 65
		128f,		//HZ 66
		132f,		//HZ 67
		136f,		//HZ 68
		140f,		//HZ 69
		145f,		//HZ 70
		150f,		//HZ 71
		155f,		//HZ 72
		160f,		//HZ 73
		165f,		//HZ 74
		170f,		//HZ 75
		175f,		//HZ 76
		180f,		//HZ 77
		185f,		//HZ 78
		190f,		//HZ 79
		195f,		//HZ 80
		200f,		//HZ 81
		206f,		//HZ 82
		212f,		//HZ 83
		218f,		//HZ 84
		224f,		//HZ 85
		230f,		//HZ 86
		236f,		//HZ 87
		243f,		//HZ 88
		250f,		//HZ 89
		258f,		//HZ 90
		265f,		//HZ 91
		272f,		//HZ 92
		280f,		//HZ 93
		290f,		//HZ 94
		300f,		//HZ 95
		307f,		//HZ 96
		315f,		//HZ 97
		325f,		//HZ 98
		335f,		//HZ 99
		345f,		//HZ 100
		355f,		//HZ 101
		365f,		//HZ 102
		375f,		//HZ 103
		387f,		//HZ 104
		400f,		//HZ 105
		412f,		//HZ 106
		425f,		//HZ 107
		437f,		//HZ 108
		450f,		//HZ 109
		462f,		//HZ 110
		475f,		//HZ 111
		487f,		//HZ 112
		500f,		//HZ 113
		515f,		//HZ 114
		530f,		//HZ 115
		545f,		//HZ 116
		560f,		//HZ 117
		580f,		//HZ 118
		600f,		//HZ 119
		615f,		//HZ 120
		630f,		//HZ 121
		650f,		//HZ 122
		670f,		//HZ 123
		690f,		//HZ 124
		710f,		//HZ 125
		730f,		//HZ 126
		750f,		//HZ 127
		775f,		//HZ 128
		800f,		//HZ 129
		825f,		//HZ 130
		850f,		//HZ 131
		875f,		//HZ 132
		900f,		//HZ 133
		925f,		//HZ 134
		950f,		//HZ 135
		975f,		//HZ 136
		1000f,		//HZ 137
		1030f,		//HZ 138
		1060f,		//HZ 139
		1090f,		//HZ 140
		1120f,		//HZ 141
		1150f,		//HZ 142
		1180f,		//HZ 143
		1220f,		//HZ 144
		1250f,		//HZ 145
		1280f,		//HZ 146
		1320f,		//HZ 147
		1360f,		//HZ 148
		1400f,		//HZ 149
		1450f,		//HZ 150
		1500f,		//HZ 151
		1550f,		//HZ 152
		1600f,		//HZ 153
		1650f,		//HZ 154
		1700f,		//HZ 155
		1750f,		//HZ 156
		1800f,		//HZ 157
		1850f,		//HZ 158
		1900f,		//HZ 159
		1950f,		//HZ 160
		2000f,		//HZ 161
		2060f,		//HZ 162
		2120f,		//HZ 163
		2180f,		//HZ 164
		2240f,		//HZ 165
		2300f,		//HZ 166
		2360f,		//HZ 167
		2430f,		//HZ 168
		2500f,		//HZ 169
		2580f,		//HZ 170
		2650f,		//HZ 171
		2720f,		//HZ 172
		2800f,		//HZ 173
		2900f,		//HZ 174
		3000f,		//HZ 175
		3070f,		//HZ 176
		3150f,		//HZ 177
		3250f,		//HZ 178
		3350f,		//HZ 179
		3450f,		//HZ 180
		3550f,		//HZ 181
		3650f,		//HZ 182
		3750f,		//HZ 183
		3870f,		//HZ 184
		4000f,		//HZ 185
		4120f,		//HZ 186
		4250f,		//HZ 187
		4370f,		//HZ 188
		4500f,		//HZ 189
		4620f,		//HZ 190
		4750f,		//HZ 191
		4870f,		//HZ 192
		5000f,		//HZ 193
		5150f,		//HZ 194
		5300f,		//HZ 195
		5450f,		//HZ 196
		5600f,		//HZ 197
		5800f,		//HZ 198
		6000f,		//HZ 199
		6150f,		//HZ 200
		6300f,		//HZ 201
		6500f,		//HZ 202
		6700f,		//HZ 203
		6900f,		//HZ 204
		7100f,		//HZ 205
		7300f,		//HZ 206
		7500f,		//HZ 207
		7750f,		//HZ 208
		8000f,		//HZ 209
		8250f,		//HZ 210
		8500f,		//HZ 211
		8750f,		//HZ 212
		9000f,		//HZ 213
		9250f,		//HZ 214
		9500f,		//HZ 215
		9750f,		//HZ 216
		10000f,		//HZ 217
		10300f,		//HZ 218
		10600f,		//HZ 219
		10900f,		//HZ 220
		11200f,		//HZ 221
		11500f,		//HZ 222
		11800f,		//HZ 223
		12200f,		//HZ 224
		12500f,		//HZ 225
		12800f,		//HZ 226
		13200f,		//HZ 227
		13600f,		//HZ 228
		14000f,		//HZ 229
		14500f,		//HZ 230
		15000f,		//HZ 231
		15500f,		//HZ 232
		16000f,		//HZ 233
		16500f,		//HZ 234
		17000f,		//HZ 235
		17500f,		//HZ 236
		18000f,		//HZ 237
		18500f,		//HZ 238
		19000f,		//HZ 239
		19500f,		//HZ 240
		20000f,		//HZ 241
		20600f		//HZ 242
	};

	private float[] SideChain_QScale = new float[]
	{
		1f,		//Q 1
		1.05f,	//Q 2
		1.1f,	//Q 3
		1.15f,	//Q 4
		1.2f,	//Q 5
		1.25f,	//Q 6
		1.3f,	//Q 7
		1.35f,	//Q 8
		1.4f, 	//Q 9
		1.45f,	//Q 10
		1.55f,	//Q 11
		1.6f,	//Q 12
		1.65f,	//Q 13
		1.7f,	//Q 14
		1.75f,	//Q 15
		1.8f,	//Q 16
		1.85f,	//Q 17
		1.9f, 	//Q 18
		1.95f,	//Q 19
		2f,		//Q 20
		2.05f,	//Q 21
		2.1f,	//Q 22
		2.15f,	//Q 23
		2.2f,	//Q 24
		2.25f,	//Q 25
		2.3f,	//Q 26
		2.35f,	//Q 27
		2.4f, 	//Q 28
		2.45f,	//Q 29
		2.55f,	//Q 30
		2.6f,	//Q 31
		2.65f,	//Q 32
		2.7f,	//Q 33
		2.75f,	//Q 34
		2.8f,	//Q 35
		2.85f,	//Q 36
		2.9f, 	//Q 37
		2.95f,	//Q 38
		3f		//Q 39
	};

    // Index Map of the Surface Encoder IDs to State Variable sv in Static Dynamics Code
	public OutputChannelSvIds[] DynamicsEncoder = new OutputChannelSvIds[]
	{
		OutputChannelSvIds.Bad_SvID,					// 0
		OutputChannelSvIds.Bad_SvID,					// 1
		OutputChannelSvIds.Bad_SvID,					// 2
        OutputChannelSvIds.Dynamics_SideChain_CutBoostChangedSV,		// 3
        OutputChannelSvIds.Dynamics_SideChain_FreqChangedSV,		// 4
        OutputChannelSvIds.Dynamics_SideChain_QChangedSV,			// 5
        OutputChannelSvIds.Dynamics_Compressor_RatioChangedSV,		// 6
        OutputChannelSvIds.Dynamics_Compressor_ThresholdLevelChangedSV,	// 7
        OutputChannelSvIds.Dynamics_Compressor_KneeChangedSV,		// 8
        OutputChannelSvIds.Dynamics_Compressor_AttackTimeChangedSV,	// 9
        OutputChannelSvIds.Dynamics_Compressor_ReleaseTimeChangedSV,	// 10
        OutputChannelSvIds.Dynamics_Compressor_MakeUpGainChangedSV,	// 11
		OutputChannelSvIds.Bad_SvID,					// 12
		OutputChannelSvIds.Bad_SvID,					// 13
		OutputChannelSvIds.Bad_SvID,					// 14
		OutputChannelSvIds.Bad_SvID						// 15
	};




    // Index Map of the Surface Encoder IDs to State Variable sv in Static Dynamics Code
    // Only supply this for Delta Go / Return Center
    public OutputChannelSvIds[] DynamicsEncoder_Reset = new OutputChannelSvIds[]
	{
		OutputChannelSvIds.No_Reset_SvID,					// 0
		OutputChannelSvIds.No_Reset_SvID,					// 1
		OutputChannelSvIds.No_Reset_SvID,					// 2
        OutputChannelSvIds.Dynamics_SideChain_CutBoostStatusSV,		// 3
        OutputChannelSvIds.Dynamics_SideChain_FreqStatusSV,		// 4
        OutputChannelSvIds.Dynamics_SideChain_QStatusSV,			// 5
        OutputChannelSvIds.Dynamics_Compressor_RatioStatusSV,		// 6
        OutputChannelSvIds.Dynamics_Compressor_ThresholdLevelStatusSV,	// 7
        OutputChannelSvIds.Dynamics_Compressor_KneeStatusSV,		// 8
        OutputChannelSvIds.Dynamics_Compressor_AttackTimeStatusSV,	// 9
        OutputChannelSvIds.Dynamics_Compressor_ReleaseTimeStatusSV,	// 10
        OutputChannelSvIds.Dynamics_Compressor_MakeUpGainStatusSV,	// 11
		OutputChannelSvIds.No_Reset_SvID,					// 12
		OutputChannelSvIds.No_Reset_SvID,					// 13
		OutputChannelSvIds.No_Reset_SvID,					// 14
		OutputChannelSvIds.No_Reset_SvID						// 15
	};


	/// <summary>
	/// One entry per encoder slot, 0 to 15. This array, DynamicsEncoder, DynamicsEncoder_Reset and
	/// DynamicMinMax are all indexed by the same slot number and must keep the same length and
	/// order. In DynamicMinMax, rows of { -255, -255 } mark slots with no range set there.
	/// </summary>
	public EncoderSwObj.EncoderModes[] DynamicEncoderModes = new EncoderSwObj.EncoderModes[]
	{
		EncoderSwObj.EncoderModes.Trim,		// 0
		EncoderSwObj.EncoderModes.Trim,		// 1
		EncoderSwObj.EncoderModes.Trim,		// 2
		EncoderSwObj.EncoderModes.Trim,		// 3
		EncoderSwObj.EncoderModes.Frequency,		// 4
		EncoderSwObj.EncoderModes.Q,		// 5
		EncoderSwObj.EncoderModes.DynRatio,		// 6
		EncoderSwObj.EncoderModes.THRESHOLD,	// 7
		EncoderSwObj.EncoderModes.KNEE,		// 8
		EncoderSwObj.EncoderModes.DynAttack,		// 9
		EncoderSwObj.EncoderModes.DynRelease,		// 10
		EncoderSwObj.EncoderModes.Trim,		// 11
		EncoderSwObj.EncoderModes.Trim,		// 12
		EncoderSwObj.EncoderModes.Trim,		// 13
		EncoderSwObj.EncoderModes.Trim,		// 14
		EncoderSwObj.EncoderModes.Trim		// 15
	};



    // Min/Max for Encoders etc (MAX = float[,1]	 MIN = float[,0])
    // Assign the real value per your range
    // Do not go out-of-range
	public float[,] DynamicMinMax = new float[,]
	{
		{ -255, -255 },    // 00
        { -255, -255 },    // 01
        { -255, -255 },    // 02
		{ -16, 16 },       // 03
        { 20, 20000 },     // 04
        { -255, -255 },    // 05
        { -255, -255 },    // 06
        { -70, 20 },       // 07
        { 0, 4 },          // 08
		{ -255, -255 },    // 09
		{ -255, -255 },    // 10
        { 0, 20 },         // 11
        { -255, -255 },    // 12
		{ -255, -255 },	   // 13
		{ -255, -255 },	   // 14
		{ -255, -255 }	   // 15
	};

    /// <summary>
    /// Index to Vintage value, used after clamping. It is static, so all instances share it, and
    /// changing it affects every channel.
    /// </summary>
    public static Dictionary<uint, float> Vintage = new Dictionary<uint, float>()
	{
		{0, 0},
		{1, 1},
		{2, 2},
		{3, 3},
		{4, 4},
		{5, 5},
	};

    /// <summary>
    /// Vintage value to index. Each key gives the index of the same number. The key 5 also gives
    /// MAX and the key 0 gives MIN in HardwareEvent.
    /// </summary>
    public static Dictionary<float, uint> RevVintage = new Dictionary<float, uint>()
	{
		{0, 0},
		{1, 1},
		{2, 2},
		{3, 3},
		{4, 4},
		{5, 5},
	};
    }// End Class
}// End ECO Surface Namespace
