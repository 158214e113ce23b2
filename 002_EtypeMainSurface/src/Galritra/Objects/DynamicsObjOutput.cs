/*
 * Keeps this PC's copy of one output channel's dynamics settings (compressor and side-chain) and
 * moves values between hardware messages, surface encoders and switches, and a WPF window. Status
 * and select messages enter EntryPointMessage. There they are decoded into state-variable objects
 * looked up in SvMap, may run a per-ID handler from SvFunctionMap, and are then shown by queueing
 * UpdateSingleDynamicsControl on the mapped control's Dispatcher. Encoder and switch events enter
 * HardwareEvent, which derives a new value from the last reported status and publishes it through
 * a paired Changed state variable. The constructor fills SvMap and SvFunctionMap, while WindObjMap
 * stays empty until MapSVIdsToWndObjMap is given the window.
 */
namespace Galritra.Objects
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Threading;
    using MelriRa;
    using MelriRa.GUIControls;
    using Galritra.Messages;
    using MelriRa.Properties;
    using Galritra.Objects.StateVariablesIds.StateVariableIDs;
    using Etype_MainSurface;
    using Microsoft.Practices.EnterpriseLibrary.Logging;

    /// <summary>
    /// Furnishes dynamics capabilities for output channels
    /// </summary>
    /// <remarks>
    /// Each DynamicsObjOutput object instance represents a nominal 'dynamics object' as found in a traditional Etype stage system architecture.
    /// </remarks>
    public class DynamicsObjOutput : SurfaceObject
    {
        /// <summary>
        /// table of svid to Command Handler mappings. Used for shallow calculations.
        /// </summary>
        /// <remarks>
        /// Mappings to be defined
        /// </remarks>
        public Dictionary<DynamicsSvIds, CommandHandler> SvFunctionMap = new Dictionary<DynamicsSvIds, CommandHandler>();

        /// <summary>
        /// A table of svid to state variable mappings.  Used for shallow calculations
        /// </summary>
        /// <remarks>
        /// Mappings to be defined
        /// </remarks>
        public Dictionary<DynamicsSvIds, StateVars> SvMap = new Dictionary<DynamicsSvIds, StateVars>();

        /// <summary>
        /// A table of svid to GUI User Controls mappings.  Used to find the GUI User Control associated with the  SV being shallow calculated or sent from the FEs
        /// </summary>
        public Dictionary<DynamicsSvIds, object> WindObjMap = new Dictionary<DynamicsSvIds, object>();
          /// <summary>
        /// Encoder switch mode 
        /// </summary>
        public EncoderSwObj.EncoderModes[] DynamicEncoderModes = { EncoderSwObj.EncoderModes.EqualTransfer, EncoderSwObj.EncoderModes.EqualTransfer, EncoderSwObj.EncoderModes.EqualTransfer, EncoderSwObj.EncoderModes.EqualTransfer,   // Fill, Rotary Encoders, were 0, 3, 4
                                                                                          EncoderSwObj.EncoderModes.FixedAccMode,       //5
                                                                                          EncoderSwObj.EncoderModes.FixedAccMode,        //6
                                                                                          EncoderSwObj.EncoderModes.InputAccMode,        //7
                                                                                          EncoderSwObj.EncoderModes.FastFixedAccMode,    //8
                                                                                          EncoderSwObj.EncoderModes.InputAccMode,     //9
                                                                                          EncoderSwObj.EncoderModes.LinearMode,       //10
                                                                                          EncoderSwObj.EncoderModes.InputAccMode,     //11
                                                                                          EncoderSwObj.EncoderModes.EqualTransfer,    //12
                                                                                          EncoderSwObj.EncoderModes.EqualTransfer,    //13
                                                                                          EncoderSwObj.EncoderModes.EqualTransfer,    //14
                                                                                          EncoderSwObj.EncoderModes.EqualTransfer,    //15
                                                                                          EncoderSwObj.EncoderModes.EqualTransfer,    //16
                                                         };

        /// <summary>
        /// Min & Max values for Dynamics Encoder Click Rates
        /// </summary>
        public float[,] DynamicMinMax =             {    {-255,  -255 },
                                                               { -255, -255 },
                                                               { -255, -255 },
                                                               {-16, 16 },      // 5 Gate_Hshlf_Level
                                                               {20, 20000},     // 6 Gate_Hshlf_Freq
                                                               { -255, -255 },      
                                                               { -255, -255 },
                                                               {-70, 20 }, //9             Thld_Level
                                                               {0, 4 },    //10               Ratio
                                                               { -255, -255 },
                                                               { -255, -255 },
                                                               {0, 20 },      // 13        HoldTime
                                                               { -255, -255 },
                                                               { -255, -255 },
                                                               { -255, -255 },
                                                               { -255, -255 },      // 16
                                                    };

        /// <summary>
        /// Svs Sent From Hardware to Output Rotary Encoders
        /// </summary>
        public OutputChannelSvIds[] DynamicsEncoder = // 5 and 7 moved to DSP Fader SV's
                                                              {    OutputChannelSvIds.SW_NEXT_CHANNEL,     //I
                                                                   OutputChannelSvIds.SW_NEXT_CHANNEL,     //AC
                                                                   OutputChannelSvIds.SW_NEXT_CHANNEL,     //BC
                                                                   OutputChannelSvIds.ENCODER_SIDECHAIN_CUT_BOOST,   //2
                                                                   OutputChannelSvIds.ENCODER_SIDECHAIN_FREQ,   //1
                                                                                                                        //5 Gate_Hshlf_Level
                                                                                                                        //6 Gate_Hshlf_Freq
                                                                   OutputChannelSvIds.ENCODER_SIDECHAIN_Q,      //3  Q
                                                                   OutputChannelSvIds.ENCODER_COMP_THRESHOLD, //9
                                                                   OutputChannelSvIds.ENCODER_COMP_RATIO, //10
                                                                   OutputChannelSvIds.ENCODER_COMP_ATTACK, //11
                                                                   OutputChannelSvIds.ENCODER_COMP_RELEASE, //12
                                                                   OutputChannelSvIds.ENCODER_COMP_HOLD, //13
                                                                   OutputChannelSvIds.ENCODER_COMP_MAKE_UP_GAIN, //14
                                                                   OutputChannelSvIds.SW_NEXT_CHANNEL,    //I
                                                                   OutputChannelSvIds.SW_NEXT_CHANNEL,    //AC
                                                                   OutputChannelSvIds.SW_NEXT_CHANNEL,    //BC
                                                                   OutputChannelSvIds.SW_NEXT_CHANNEL,    //AB
                                                         };

        /// <summary>
        /// Svs Sent From Hardware to Output Rotary Encoders
        /// </summary>

        public OutputChannelSvIds[] DynamicsEncoder_Reset =// 5 and 7 moved to DSP Fader SV's
                                                              {    OutputChannelSvIds.SW_PREV_CHANNEL,     //I
                                                                 OutputChannelSvIds.SW_PREV_CHANNEL,     //AC
                                                                 OutputChannelSvIds.SW_PREV_CHANNEL,        //BC
                                                                      OutputChannelSvIds.ENCODER_SIDECHAIN_CUT_BOOST_RESET,           //2
                                                                 OutputChannelSvIds.ENCODER_SIDECHAIN_FREQ_RESET,        //1
                                                                                                                        //5 Gate_Hshlf_Level_Reset
                                                                                                                        //6 Gate_Hshlf_Freq_Reset
                                                                         OutputChannelSvIds.ENCODER_SIDECHAIN_Q_RESET,           //3
                                                                 OutputChannelSvIds.ENCODER_COMP_THRESHOLD_RESET,        //9
                                                                 OutputChannelSvIds.ENCODER_COMP_RATIO_RESET,           //10
                                                                 OutputChannelSvIds.ENCODER_COMP_ATTACK_RESET,           //11
                                                                 OutputChannelSvIds.ENCODER_COMP_RELEASE_RESET,          //12
                                                                 OutputChannelSvIds.ENCODER_COMP_HOLD_RESET,             //13
                                                                 OutputChannelSvIds.ENCODER_COMP_MAKE_UP_GAIN_RESET,     //14
                                                                 OutputChannelSvIds.SW_PREV_CHANNEL,    //I
                                                                 OutputChannelSvIds.SW_PREV_CHANNEL,    //AC
                                                                 OutputChannelSvIds.SW_PREV_CHANNEL,    //BC
                                                                 OutputChannelSvIds.SW_PREV_CHANNEL,    //AB
                                                         };

        /// <summary>
        /// Window passed to MapSVIdsToWndObjMap; it stays null until that call.
        /// UpdateSingleDynamicsControl casts it to DynamicsExtendedOutput to write the lblIG label
        /// when a ChannelName update runs.
        /// </summary>
        public Window dynamics_wnd;

        /// <summary>
        /// Index into MainSurfaceDm.BusNamesArr, read when a ChannelName update runs on the GUI
        /// thread. It has to be a valid index of that array before such a message arrives, because
        /// the lookup happens inside the dispatched update, outside EntryPointMessage's try block.
        /// </summary>
        public int CurrentStripIndex { get; set; }

        private AssignmentSet AssChannelOpDynamics;

        /// <summary>
        /// Receives the channel name decoded from messages under DynamicsSvIds.ChannelName. It
        /// starts as the placeholder text given in the constructor and is shown, followed by a
        /// colon separator, in the window's lblIG label.
        /// </summary>
        private StateVarsString ChannelSV;
        /// <summary>
        /// Settings come in pairs. A ...ChangedSV holds a value computed on this PC from encoder or
        /// switch input and is pushed out with NotifySubscriber. The matching ...StatusSV holds the
        /// value last decoded from a hardware status or select message, and that is what the GUI
        /// shows. HardwareEvent reads the Status member and writes the Changed one, so a Status
        /// member only moves when a message is decoded into it.
        /// </summary>
        private StateVarsTime Dynamics_Compressor_AttackTimeChangedSV;
        private StateVarsTime Dynamics_Compressor_AttackTimeStatusSV;
        private StateVarsTime Dynamics_Compressor_HoldTimeChangedSV;
        private StateVarsTime Dynamics_Compressor_HoldTimeStatusSV;
        private StateVarsSwitch Dynamics_Compressor_InOutChangedSV;
        private StateVarsSwitch Dynamics_Compressor_InOutStatusSV;
        private StateVarsSwitch Dynamics_Compressor_KneeChangedSV;
        private StateVarsSwitch Dynamics_Compressor_KneeStatusSV;
        private StateVarsSwitch Dynamics_Compressor_VintageChangedSV;
        private StateVarsSwitch Dynamics_Compressor_VintageStatusSV;
        private StateVarsGain Dynamics_Compressor_MakeUpGainChangedSV;
        private StateVarsGain Dynamics_Compressor_MakeUpGainStatusSV;
        private StateVarsRatio Dynamics_Compressor_RatioChangedSV;
        private StateVarsRatio Dynamics_Compressor_RatioStatusSV;
        private StateVarsTime Dynamics_Compressor_ReleaseTimeChangedSV;
        private StateVarsTime Dynamics_Compressor_ReleaseTimeStatusSV;
        private StateVarsSwitch Dynamics_Compressor_RMSChangedSV;
        private StateVarsSwitch Dynamics_Compressor_RMSStatusSV;
        private StateVarsGain Dynamics_Compressor_ThresholdLevelChangedSV;
        private StateVarsGain Dynamics_Compressor_ThresholdLevelStatusSV;
        private StateVarsTime Dynamics_Gate_AttackTimeChangedSV;
        private StateVarsTime Dynamics_Gate_HoldTimeChangedSV;
        private StateVarsSwitch Dynamics_Gate_InOutChangedSV;
        private StateVarsTime Dynamics_Gate_ReleaseTimeChangedSV;
        private StateVarsSwitch Dynamics_Gate_RMSChangedSV;
        private StateVarsGain Dynamics_SideChain_CutBoostChangedSV;
        private StateVarsGain Dynamics_SideChain_CutBoostStatusSV;
        private StateVarsFreq Dynamics_SideChain_FreqChangedSV;
        private StateVarsFreq Dynamics_SideChain_FreqStatusSV;
        private StateVarsSwitch Dynamics_SideChain_HIGH_ShelfChangedSV;
        private StateVarsSwitch Dynamics_SideChain_HIGH_ShelfStatusSV;
        private StateVarsSwitch Dynamics_SideChain_InOutChangedSV;
        private StateVarsSwitch Dynamics_SideChain_InOutStatusSV;
        private StateVarsQ Dynamics_SideChain_QChangedSV;
        private StateVarsQ Dynamics_SideChain_QStatusSV;
        private StateVarsSwitch Dynamics_SideChain_ShelfChangedSV;
        private StateVarsSwitch Dynamics_SideChain_ShelfStatusSV;
        private DeviceManager MyDm;


        /// <summary>
        /// Constructor for DynamicsObjOutput.
        /// </summary>
        /// <param name="dm">
        /// Parameter <c>dm</c> is reference to the main Device Manager </param>
        /// <remarks>
        /// Hardware State Variable Id's <see cref="DynamicsSvIds"/> are mapped into Dictionaries for fast access & execution.
        /// <list>1) <c>SvFunctionMap</c> - which is mapped to local CommandHandlers responsible for the specific hardware state variable being handled.
        ///</list><list>2) <c>SvMap</c> - which is mapped to the State Variable Objects that are the local copies of the hardware state variables 
        ///</list><list>3) <c>WindObjMap</c> - which is maped to the GUI User Controls that the hardware state variable are sent to after shallow calculation.
        ///</list>
        /// </remarks>
        public DynamicsObjOutput(DeviceManager dm)
            : base(dm)
        {

            MyDm = dm;

            // init svFunctionMap
            SvFunctionMap[DynamicsSvIds.Dynamics_Compressor_RMSStatusSV] = processSwitchReturn;
            // Only the six switch status IDs get a shallow-calculation handler, and all of them
            // share processSwitchReturn, which tells them apart by the ID it is called with. Every
            // other ID finds no entry, so EntryPointMessage goes straight from decoding to the GUI
            // update. The indexer is used here, so assigning the same key twice keeps the last
            // handler instead of throwing.
            SvFunctionMap[DynamicsSvIds.Dynamics_Compressor_KneeStatusSV] = processSwitchReturn;
            SvFunctionMap[DynamicsSvIds.Dynamics_Compressor_InOutStatusSV] = processSwitchReturn;
            SvFunctionMap[DynamicsSvIds.Dynamics_SideChain_InOutStatusSV] = processSwitchReturn;
            SvFunctionMap[DynamicsSvIds.Dynamics_SideChain_HIGH_ShelfStatusSV] = processSwitchReturn;
            SvFunctionMap[DynamicsSvIds.Dynamics_SideChain_ShelfStatusSV] = processSwitchReturn;


            //Create State Var Objects
            ChannelSV = new StateVarsString("Test Name", false, false);
            // Starting values are 20 for frequencies, 1 for Q, times and ratio, and 0 for gains
            // and switches. Until the first status message is decoded, an encoder step in
            // HardwareEvent starts from the Status copy of these values. For example, side-chain
            // frequency steps begin from the index the reverse frequency table holds for 20.
            Dynamics_SideChain_FreqChangedSV = new StateVarsFreq(20, false, false);
            Dynamics_SideChain_CutBoostChangedSV = new StateVarsGain(0, false, false);
            Dynamics_SideChain_QChangedSV = new StateVarsQ(1, false, false);
            Dynamics_SideChain_InOutChangedSV = new StateVarsSwitch(0, false, false);
            Dynamics_SideChain_ShelfChangedSV = new StateVarsSwitch(0, false, false);
            Dynamics_SideChain_HIGH_ShelfChangedSV = new StateVarsSwitch(0, false, false);
            Dynamics_Gate_RMSChangedSV = new StateVarsSwitch(0, false, false);
            Dynamics_Gate_InOutChangedSV = new StateVarsSwitch(0, false, false);
            Dynamics_Gate_AttackTimeChangedSV = new StateVarsTime(1, false, false);
            Dynamics_Gate_ReleaseTimeChangedSV = new StateVarsTime(1, false, false);
            Dynamics_Gate_HoldTimeChangedSV = new StateVarsTime(1, false, false);
            Dynamics_Compressor_RMSChangedSV = new StateVarsSwitch(0, false, false);
            Dynamics_Compressor_InOutChangedSV = new StateVarsSwitch(0, false, false);
            Dynamics_Compressor_ThresholdLevelChangedSV = new StateVarsGain(0, false, false);
            Dynamics_Compressor_AttackTimeChangedSV = new StateVarsTime(1, false, false);
            Dynamics_Compressor_RatioChangedSV = new StateVarsRatio(1, false, false);
            Dynamics_Compressor_KneeChangedSV = new StateVarsSwitch(0, false, false);
            Dynamics_Compressor_VintageChangedSV = new StateVarsSwitch(0, false, false);
            Dynamics_Compressor_HoldTimeChangedSV = new StateVarsTime(1, false, false);
            Dynamics_Compressor_ReleaseTimeChangedSV = new StateVarsTime(1, false, false);
            Dynamics_Compressor_MakeUpGainChangedSV = new StateVarsGain(0, false, false);
            // The Status copies get the same starting values as their Changed partners, so both
            // sides agree until the first status message is decoded.
            Dynamics_SideChain_FreqStatusSV = new StateVarsFreq(20, false, false);
            Dynamics_SideChain_CutBoostStatusSV = new StateVarsGain(0, false, false);
            Dynamics_SideChain_QStatusSV = new StateVarsQ(1, false, false);
            Dynamics_SideChain_InOutStatusSV = new StateVarsSwitch(0, false, false);
            Dynamics_SideChain_ShelfStatusSV = new StateVarsSwitch(0, false, false);
            Dynamics_SideChain_HIGH_ShelfStatusSV = new StateVarsSwitch(0, false, false);
            Dynamics_Compressor_RMSStatusSV = new StateVarsSwitch(0, false, false);
            Dynamics_Compressor_InOutStatusSV = new StateVarsSwitch(0, false, false);
            Dynamics_Compressor_ThresholdLevelStatusSV = new StateVarsGain(0, false, false);
            Dynamics_Compressor_AttackTimeStatusSV = new StateVarsTime(1, false, false);
            Dynamics_Compressor_RatioStatusSV = new StateVarsRatio(1, false, false);
            Dynamics_Compressor_KneeStatusSV = new StateVarsSwitch(0, false, false);
            Dynamics_Compressor_VintageStatusSV = new StateVarsSwitch(0, false, false);
            Dynamics_Compressor_HoldTimeStatusSV = new StateVarsTime(1, false, false);
            Dynamics_Compressor_ReleaseTimeStatusSV = new StateVarsTime(1, false, false);
            Dynamics_Compressor_MakeUpGainStatusSV = new StateVarsGain(0, false, false);

            //Integrate State Vars Into the Map
            SvMap.Add(DynamicsSvIds.ChannelName, ChannelSV);
            // SvMap ends up with 33 entries, one for every DynamicsSvIds member from ChannelName
            // (0) to Dynamics_Compressor_MakeUpGainStatusSV (32), so any ID in that range resolves
            // to a non-null state variable. Dictionary.Add throws ArgumentException on a repeated
            // key, so listing an ID twice here makes construction fail. The objects must already
            // be created above, otherwise null would be stored.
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
            // Status entries use IDs 17 to 32. EntryPointMessage decodes message payloads into
            // these objects, and HardwareEvent reads them as the starting point of every encoder
            // step.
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
            //Wire back to this object for change detect notification

            foreach (KeyValuePair<DynamicsSvIds, StateVars> values in SvMap)
            {
                // Runs after the last Add because only entries present in SvMap at this point get
                // Parent set to this object. A state variable added to SvMap later would not be
                // wired back here.
                StateVars svWork = values.Value;
                svWork.Parent = this;
            }
        }


        /// <summary>
        /// Single point of entry for all hardware messages.  
        /// </summary>
        /// <remarks>
        /// All hardware Pentium event messages enter the object here.
        /// First it does an SV lookup in SvMap, then calls the SurfaceObject.DecodeMessage to 
        /// associate the hardware data block in the message with the correct state variable.
        /// Then it calls a common handler for shallow calculations.  
        /// That common handler is in the SvFunctionMap dictionary table.  It is associated by 
        /// and set by each individual surface object during its construction. 
        /// After returning from the common handler, the  method notifies all subscribers of 
        /// the state variable change.  This notification is how a the GUI is notified of a 
        /// state variable change.  
        /// If a state variable change in response to a hardware event result in a trace or script,
        /// the trace/script will be done after within <see cref ="BaseObject.CallTording"/>
        /// </remarks>
        /// <param name="message">this is a reference to the entire message sent from the FE's</param>
        /// <returns>a zero</returns>
        public override UInt16 EntryPointMessage(Message message)
        {
            // One try block covers both message paths. A failed cast, decode or handler is logged
            // with this object's Name, and the method still returns 0. The GUI update itself is
            // queued with BeginInvoke and runs later on the control's thread, so an exception
            // thrown there does not reach this catch.
            try
            {
                // Order matters on the status path. The payload is decoded into the state variable
                // first; then the shallow-calculation handler runs and reads that freshly decoded
                // value; then the GUI is told. For example, a status of 1 for
                // Dynamics_Compressor_RMSStatusSV is stored, processSwitchReturn sets
                // Dynamics_Compressor_RMSChangedSV to 0, and the RMS display on the control is
                // refreshed.
                if (message.MessageType == Message.eMsgType.STATUS_MSG)
                {

                    // SvParamID is cast to DynamicsSvIds without a range check. A number above 32
                    // gives an enum value with no SvMap, SvFunctionMap or WindObjMap entry, so sv
                    // is null when handed to DecodeMessage and the later lookups find nothing.
                    ushort SvID = message.SvParamID;
                    StateVars sv;

                    SvMap.TryGetValue((DynamicsSvIds)SvID, out sv);
                    DecodeMessage(message, sv);

                    CommandHandler svworker;
                    // TryGetValue leaves svworker null when no handler is registered, which is the
                    // case for every ID except the six switch status IDs. The null check below
                    // therefore decides whether any shallow calculation runs.
                    SvFunctionMap.TryGetValue((DynamicsSvIds)SvID, out svworker);
                    if (svworker != null)
                    {
                        svworker((DynamicsSvIds)SvID);
                    }
                    //END SHALLOW CALCULATION

                    // NOTIFY LOCAL GUI

                    Object objwindobject;
                    // WindObjMap is empty until MapSVIdsToWndObjMap has run, and even then only
                    // ChannelName and the 16 Status IDs have controls. Messages for Changed IDs,
                    // or any message before mapping, update state but reach no control.
                    WindObjMap.TryGetValue((DynamicsSvIds)SvID, out objwindobject);
                    // The explicit cast passes null through unchanged. A mapped value that is not
                    // a UserControl would throw InvalidCastException, which the catch below logs.
                    UserControl osg = (UserControl)objwindobject;
                    int NewObj_objtype = this.ObjType;
                    // BeginInvoke queues UpdateSingleDynamicsControl on the control's own
                    // Dispatcher and returns at once, so this message thread never waits on the
                    // GUI. The queued update reads the state variable's Data when it runs, not
                    // now. If two status messages for the same ID arrive before the GUI thread
                    // catches up, both updates show the later value.
                    if (osg != null)
                    {
                        //get the Dispatcher from page itself
                        osg.Dispatcher.BeginInvoke(
                            new UpdateSingleDynamicsStatus(UpdateSingleDynamicsControl),
                            new object[] { osg, NewObj_objtype, (DynamicsSvIds)SvID });
                    }
                }
                else if (message.MessageType == Message.eMsgType.SELECT_MSG)
                {
                    // Select messages take the same decode-and-display path but skip
                    // SvFunctionMap. A select message for a switch status therefore updates the
                    // Status value and the GUI without recomputing the matching Changed value, and
                    // the next switch press publishes whatever processSwitchReturn last stored.
                    ushort SvID = message.SvParamID;
                    StateVars sv;

                    SvMap.TryGetValue((DynamicsSvIds)SvID, out sv);
                    DecodeMessage(message, sv);
                    Object objwindobject;
                    WindObjMap.TryGetValue((DynamicsSvIds)SvID, out objwindobject);
                    UserControl osg = (UserControl)objwindobject;
                    int NewObj_objtype = this.ObjType;
                    if (osg != null)
                    {
                        //get the Dispatcher from page itself
                        osg.Dispatcher.BeginInvoke(
                            new UpdateSingleDynamicsStatus(UpdateSingleDynamicsControl),
                            new object[] { osg, NewObj_objtype, (DynamicsSvIds)SvID });
                    }

                }
                else
                    base.EntryPointMessage(message);
            }
            catch (Exception e)
            {
                // Both lines go to the log category named by ClassSettings.Default.ProcessName.
                // The first line's text is the same whatever the exception was and only adds this
                // object's Name. The second line, the full exception text, is the one that tells
                // what actually failed.
                Logger.Write(String.Format("Can't find SV in this DynamicsObjOutput object {0}", Name), ClassSettings.Default.ProcessName);
                Logger.Write(String.Format(e.ToString()), ClassSettings.Default.ProcessName);
            }

            // Returns 0 on every path that reaches here, including after a logged exception, so
            // callers cannot use the result to tell success from failure.
            return 0;
        }



        /// <summary>
        /// Get the state variable associated with a certain ID
        /// </summary>
        /// <param name="SvNumber">
        /// Parameter <c>SvNumber</c> the ID of the state variable</param>   
        /// <returns>
        /// " A reference to State Variable with the id of SvNumber"
        /// First it does an SV lookup in SvMap, </returns>
        public override StateVars getSV(UInt16 SvNumber)
        {
            StateVars sv;

            // Casting a number outside 0 to 32 to the enum does not throw; it just finds no key
            // and leaves sv null.
            SvMap.TryGetValue((DynamicsSvIds)SvNumber, out sv);

            // A missing ID is only logged, without the ID in the text, and null is returned, so
            // callers must check the result. Every DynamicsSvIds member is in SvMap, so null only
            // comes back for numbers outside 0 to 32.
            if (sv == null)
            {
                Logger.Write(String.Format("Can't find SV "), ClassSettings.Default.ProcessName);
            }

            return sv;


        }



        /// <summary>
        /// This is a single point entry for all Hardware events
        /// </summary>
        /// <remarks>
        /// All Hardware events from the DSP whether they be buttons or switches are sent here.
        /// 
        /// </remarks>
        /// <param name="DataBlock">
        /// Parameter <c>DataBlock</c> is data block that came in the  hardware message packet</param>  
        /// <param name="HardwareEvent">
        /// Parameter <c>HardwareEvent</c> is a unique identifier for the message </param>  

        public override void HardwareEvent(Byte[] DataBlock, BaseObject.HardwareEventIds HardwareEvent)
        {

            // Encoder cases share one pattern. Each looks up the index of the current Status value
            // in a reverse table (value to index) and reads a signed step count from the data
            // block, adding or subtracting it. The index is clamped between two bounds that are
            // themselves looked up in the reverse table. It is then mapped back to a value with
            // the forward table, stored in the Changed variable and announced with
            // NotifySubscriber. Status is not changed here, so several clicks before a status
            // message each start from the same Status value.
            switch (HardwareEvent)
            {
                // Side-chain cut/boost works on the bus gain tables. The bounds are the indices
                // stored for +16 and -16, and the step is subtracted, so a positive count lowers
                // the index. Example: if the Status gain sits at index 40 and the encoder sends 3,
                // the index becomes 37, is kept between the bounds, and the gain SurfaceBusGainMap
                // holds for 37 becomes the new Changed value.
                case HardwareEventIds.ENCODER_SIDECHAIN_CUT_BOOST:
                    {
                        StateVars mySV;
                        SvMap.TryGetValue(DynamicsSvIds.Dynamics_SideChain_CutBoostChangedSV, out mySV);
                        StateVars workSV;
                        SvMap.TryGetValue(DynamicsSvIds.Dynamics_SideChain_CutBoostStatusSV, out workSV);

                        uint returnlevel;
                        float myreturnvalue;
                        int returnvalueint;
                        uint minlevel;
                        // TryGetValue leaves the out value at 0 when the key is missing. The keys
                        // are floats and need an exact match, so a Status value not present in the
                        // table makes the step start from index 0, and a missing bound becomes 0.
                        DspDriver.RevSurfaceBusGainMap.TryGetValue(
                                        16f,
                                        out minlevel);
                        uint maxlevel;
                        DspDriver.RevSurfaceBusGainMap.TryGetValue(
                                        -16f,
                                        out maxlevel);


                        DspDriver.RevSurfaceBusGainMap.TryGetValue(((StateVarsGain)workSV).Data, out returnlevel);

                        returnvalueint = (int)returnlevel;

                        // The step count is a little-endian signed 16-bit value. DataBlock[1] is
                        // the high byte, shifted into place and cast to short so the sign
                        // survives, and DataBlock[0] is then ORed in. For example, {0x03, 0x00}
                        // gives 3 and {0xFD, 0xFF} gives -3. DataBlock must hold at least two
                        // bytes for every encoder case.
                        short encc = (short)(DataBlock[1] << 8);
                        encc |= DataBlock[0];

                        // Subtracting means a positive count lowers the index here, as in the
                        // threshold and make-up gain cases. The frequency, Q, ratio, vintage,
                        // attack and release cases add instead.
                        returnvalueint -= encc;

                        // Comparing an int with a uint promotes both to long, so a negative result
                        // such as -5 is correctly below the bound instead of wrapping to a huge
                        // unsigned number. The cast to uint only happens in the final branch,
                        // after the value has passed both comparisons.
                        if (returnvalueint > maxlevel)
                        {
                            returnlevel = maxlevel;
                        }
                        else if (returnvalueint < minlevel)
                        {
                            returnlevel = minlevel;
                        }
                        else returnlevel = (uint)returnvalueint;


                        // The clamped index is turned back into a gain through the forward table.
                        // If that index has no entry, myreturnvalue is 0f.
                        DspDriver.SurfaceBusGainMap.TryGetValue(returnlevel, out myreturnvalue);
                        ((StateVarsGain)mySV).Data = myreturnvalue;
                        // NotifySubscriber publishes the new Changed value. The Status partner,
                        // and with it the GUI, changes only when a status or select message is
                        // later decoded for it.
                        mySV.NotifySubscriber();
                    }
                    break;
                // Side-chain frequency steps through the EQ frequency tables and adds the step,
                // keeping the index between the entries for 20 and 20000. Example: with Status 20
                // the start is the index of 20. A step of -4 falls below that bound and is clamped
                // to it, so the new value is whatever SurfaceEqFreqMap holds at that bound.
                case HardwareEventIds.ENCODER_SIDECHAIN_FREQ:
                    {
                        StateVars mySV;
                        SvMap.TryGetValue(DynamicsSvIds.Dynamics_SideChain_FreqChangedSV, out mySV);
                        StateVars workSV;
                        SvMap.TryGetValue(DynamicsSvIds.Dynamics_SideChain_FreqStatusSV, out workSV);

                        uint returnlevel;
                        float myreturnvalue;
                        int returnvalueint;
                        uint minlevel;
                        DspDriver.RevSurfaceEqFreqMap.TryGetValue(20f, out minlevel);
                        uint maxlevel;
                        DspDriver.RevSurfaceEqFreqMap.TryGetValue(20000f, out maxlevel);
                        DspDriver.RevSurfaceEqFreqMap.TryGetValue(((StateVarsFreq)workSV).Data, out returnlevel);
                        returnvalueint = (int)returnlevel;
                        short encc = (short)(DataBlock[1] << 8);
                        encc |= DataBlock[0];
                        returnvalueint += encc;
                        if (returnvalueint > maxlevel)
                        {
                            returnlevel = maxlevel;
                        }
                        else if (returnvalueint < minlevel)
                        {
                            returnlevel = minlevel;
                        }
                        else returnlevel = (uint)returnvalueint;
                        DspDriver.SurfaceEqFreqMap.TryGetValue(returnlevel, out myreturnvalue);
                        ((StateVarsFreq)mySV).Data = myreturnvalue;
                        mySV.NotifySubscriber();
                    }
                    break;
                // Q has no value-based bounds; the index is clamped to 0 through Count-1 of the
                // reverse Q table. This relies on the forward table having an entry for each of
                // those indices. If the reverse table had 40 entries, a result of 45 would become
                // 39 and a result of -2 would become 0.
                case HardwareEventIds.ENCODER_SIDECHAIN_Q:
                    {
                        StateVars mySV;
                        SvMap.TryGetValue(DynamicsSvIds.Dynamics_SideChain_QChangedSV, out mySV);
                        StateVars workSV;
                        SvMap.TryGetValue(DynamicsSvIds.Dynamics_SideChain_QStatusSV, out workSV);
                        uint returnlevel;
                        float myreturnvalue;
                        int returnvalueint;
                        DspDriver.RevSurfaceEqQMap.TryGetValue(((StateVarsQ)workSV).Data, out returnlevel);
                        returnvalueint = (int)returnlevel;
                        short encc = (short)(DataBlock[1] << 8);
                        encc |= DataBlock[0];
                        returnvalueint += encc;
                        if (returnvalueint > DspDriver.RevSurfaceEqQMap.Count - 1)
                        {
                            returnlevel = (uint)(DspDriver.RevSurfaceEqQMap.Count - 1);
                        }
                        else if (returnvalueint < 0)
                        {
                            returnlevel = 0;
                        }
                        else returnlevel = (uint)returnvalueint;
                        DspDriver.SurfaceEqQMap.TryGetValue(returnlevel, out myreturnvalue);
                        ((StateVarsQ)mySV).Data = myreturnvalue;
                        mySV.NotifySubscriber();
                    }
                    break;
                // Compressor ratio adds the step and keeps the index between the entries stored
                // for ratio 0 and ratio 25 in the reverse ratio table.
                case HardwareEventIds.ENCODER_COMP_RATIO:
                    {
                        StateVars mySV;
                        SvMap.TryGetValue(DynamicsSvIds.Dynamics_Compressor_RatioChangedSV, out mySV);
                        StateVars workSV;
                        SvMap.TryGetValue(DynamicsSvIds.Dynamics_Compressor_RatioStatusSV, out workSV);

                        uint returnlevel;
                        float myreturnvalue;
                        int returnvalueint;
                        uint minlevel;
                        DspDriver.RevSurfaceDynRatioMap.TryGetValue(
                                        0f,
                                        out minlevel);
                        uint maxlevel;
                        DspDriver.RevSurfaceDynRatioMap.TryGetValue(
                                        25f,
                                        out maxlevel);


                        DspDriver.RevSurfaceDynRatioMap.TryGetValue(((StateVarsRatio)workSV).Data, out returnlevel);

                        returnvalueint = (int)returnlevel;

                        short encc = (short)(DataBlock[1] << 8);
                        encc |= DataBlock[0];

                        returnvalueint += encc;

                        if (returnvalueint > maxlevel)
                        {
                            returnlevel = maxlevel;
                        }
                        else if (returnvalueint < minlevel)
                        {
                            returnlevel = minlevel;
                        }
                        else returnlevel = (uint)returnvalueint;


                        DspDriver.SurfaceDynRatioMap.TryGetValue(returnlevel, out myreturnvalue);
                        ((StateVarsRatio)mySV).Data = myreturnvalue;
                        mySV.NotifySubscriber();
                    }
                    break;
                // Threshold uses the 1 dB gain tables, with bounds taken from the entries for 20
                // and -70. It subtracts the step, the same direction as cut/boost, so an encoder
                // count of -2 raises the index by 2 before clamping.
                case HardwareEventIds.ENCODER_COMP_THRESHOLD:
                    {
                        StateVars mySV;
                        SvMap.TryGetValue(DynamicsSvIds.Dynamics_Compressor_ThresholdLevelChangedSV, out mySV);
                        StateVars workSV;
                        SvMap.TryGetValue(DynamicsSvIds.Dynamics_Compressor_ThresholdLevelStatusSV, out workSV);

                        uint returnlevel;
                        float myreturnvalue;
                        int returnvalueint;
                        uint minlevel;
                        DspDriver.RevSurfaceGain1dBMap.TryGetValue(
                                        20f,
                                        out minlevel);
                        uint maxlevel;
                        DspDriver.RevSurfaceGain1dBMap.TryGetValue(
                                        -70f,
                                        out maxlevel);


                        DspDriver.RevSurfaceGain1dBMap.TryGetValue(((StateVarsGain)workSV).Data, out returnlevel);

                        returnvalueint = (int)returnlevel;

                        short encc = (short)(DataBlock[1] << 8);
                        encc |= DataBlock[0];

                        returnvalueint -= encc;

                        if (returnvalueint > maxlevel)
                        {
                            returnlevel = maxlevel;
                        }
                        else if (returnvalueint < minlevel)
                        {
                            returnlevel = minlevel;
                        }
                        else returnlevel = (uint)returnvalueint;


                        DspDriver.SurfaceGain1dBMap.TryGetValue(returnlevel, out myreturnvalue);
                        ((StateVarsGain)mySV).Data = myreturnvalue;
                        mySV.NotifySubscriber();
                    }
                    break;

                // Vintage uses the small tables at the end of this class, so the numbers can be
                // traced. minlevel is RevVintage[5] = 5 and maxlevel is RevVintage[0] = 0; the
                // first test uses 5 as the upper limit and the second uses 0 as the lower.
                // Example: Status 4 with a step of +3 gives 7, clamped to 5, and Vintage[5] = 5.0
                // is stored as byte 5. Status 4 with a step of -6 gives -2, clamped to 0.
                case HardwareEventIds.ENCODER_COMP_VINTAGE:
                    {
                        StateVars mySV;
                        SvMap.TryGetValue(DynamicsSvIds.Dynamics_Compressor_VintageChangedSV, out mySV);
                        StateVars workSV;
                        SvMap.TryGetValue(DynamicsSvIds.Dynamics_Compressor_VintageStatusSV, out workSV);

                        uint returnlevel;
                        float myreturnvalue;
                        int returnvalueint;
                        uint minlevel;
                        RevVintage.TryGetValue(
                                        5,
                                        out minlevel);
                        uint maxlevel;
                        RevVintage.TryGetValue(
                                        0,
                                        out maxlevel);

                        // The switch byte is widened to float to look up RevVintage. Values 0 to 5
                        // are exact keys; anything else leaves the starting index at 0.
                        RevVintage.TryGetValue((float)((StateVarsSwitch)workSV).Data, out returnlevel);

                        returnvalueint = (int)returnlevel;

                        short encc = (short)(DataBlock[1] << 8);
                        encc |= DataBlock[0];

                        returnvalueint += encc;
                        int tmpsize = RevVintage.Count;
                        if (returnvalueint > minlevel)
                        {
                            returnlevel = minlevel;
                        }
                        else if (returnvalueint < maxlevel)
                        {
                            returnlevel = maxlevel;
                        }
                        else returnlevel = (uint)returnvalueint;


                        // The float from Vintage is cast back to byte for the switch state
                        // variable. All six values are whole numbers, so nothing is lost.
                        Vintage.TryGetValue(returnlevel, out myreturnvalue);
                        ((StateVarsSwitch)mySV).Data = (byte)myreturnvalue;
                        mySV.NotifySubscriber();
                    }
                    break;
                // Attack time adds the step. minlevel holds the index for 400 and maxlevel the
                // index for 0.1. The first test treats minlevel as the upper limit and the second
                // treats maxlevel as the lower limit, so the index stays between those two
                // entries.
                case HardwareEventIds.ENCODER_COMP_ATTACK:
                    {
                        StateVars mySV;
                        SvMap.TryGetValue(DynamicsSvIds.Dynamics_Compressor_AttackTimeChangedSV, out mySV);
                        StateVars workSV;
                        SvMap.TryGetValue(DynamicsSvIds.Dynamics_Compressor_AttackTimeStatusSV, out workSV);

                        uint returnlevel;
                        float myreturnvalue;
                        int returnvalueint;
                        uint minlevel;
                        DspDriver.RevSurfaceDynAttackTimeMap.TryGetValue(
                                        400f,
                                        out minlevel);
                        uint maxlevel;
                        DspDriver.RevSurfaceDynAttackTimeMap.TryGetValue(
                                        0.1f,
                                        out maxlevel);


                        DspDriver.RevSurfaceDynAttackTimeMap.TryGetValue(((StateVarsTime)workSV).Data, out returnlevel);

                        returnvalueint = (int)returnlevel;

                        short encc = (short)(DataBlock[1] << 8);
                        encc |= DataBlock[0];

                        returnvalueint += encc;
                        int tmpsize = DspDriver.RevSurfaceMicGainMap.Count;
                        if (returnvalueint > minlevel)
                        {
                            returnlevel = minlevel;
                        }
                        else if (returnvalueint < maxlevel)
                        {
                            returnlevel = maxlevel;
                        }
                        else returnlevel = (uint)returnvalueint;


                        DspDriver.SurfaceDynAttackTimeMap.TryGetValue(returnlevel, out myreturnvalue);
                        ((StateVarsTime)mySV).Data = myreturnvalue;
                        mySV.NotifySubscriber();
                    }
                    break;
                // Release time adds the step and keeps the index between the entries for 0.1 and
                // 5000 in the reverse release-time table.
                case HardwareEventIds.ENCODER_COMP_RELEASE:
                    {
                        StateVars mySV;
                        SvMap.TryGetValue(DynamicsSvIds.Dynamics_Compressor_ReleaseTimeChangedSV, out mySV);
                        StateVars workSV;
                        SvMap.TryGetValue(DynamicsSvIds.Dynamics_Compressor_ReleaseTimeStatusSV, out workSV);

                        uint returnlevel;
                        float myreturnvalue;
                        int returnvalueint;
                        uint minlevel;
                        DspDriver.RevSurfaceDynReleaseTimeMap.TryGetValue(
                                        0.1f,
                                        out minlevel);
                        uint maxlevel;
                        DspDriver.RevSurfaceDynReleaseTimeMap.TryGetValue(
                                        5000f,
                                        out maxlevel);


                        DspDriver.RevSurfaceDynReleaseTimeMap.TryGetValue(((StateVarsTime)workSV).Data, out returnlevel);

                        returnvalueint = (int)returnlevel;

                        short encc = (short)(DataBlock[1] << 8);
                        encc |= DataBlock[0];

                        returnvalueint += encc;
                        int tmpsize = DspDriver.RevSurfaceMicGainMap.Count;
                        if (returnvalueint > maxlevel)
                        {
                            returnlevel = maxlevel;
                        }
                        else if (returnvalueint < minlevel)
                        {
                            returnlevel = minlevel;
                        }
                        else returnlevel = (uint)returnvalueint;


                        DspDriver.SurfaceDynReleaseTimeMap.TryGetValue(returnlevel, out myreturnvalue);
                        ((StateVarsTime)mySV).Data = myreturnvalue;
                        mySV.NotifySubscriber();
                    }
                    break;
                // Make-up gain uses the bus gain tables, like cut/boost, and subtracts the step.
                // The index stored for 0 is tested as the upper limit and the index stored for 20
                // as the lower limit, so the result stays between those two entries.
                case HardwareEventIds.ENCODER_COMP_MAKE_UP_GAIN:
                    {
                        StateVars mySV;
                        SvMap.TryGetValue(DynamicsSvIds.Dynamics_Compressor_MakeUpGainChangedSV, out mySV);
                        StateVars workSV;
                        SvMap.TryGetValue(DynamicsSvIds.Dynamics_Compressor_MakeUpGainStatusSV, out workSV);

                        uint returnlevel;
                        float myreturnvalue;
                        int returnvalueint;
                        uint minlevel;
                        DspDriver.RevSurfaceBusGainMap.TryGetValue(
                                        0,
                                        out minlevel);
                        uint maxlevel;
                        DspDriver.RevSurfaceBusGainMap.TryGetValue(
                                        20,
                                        out maxlevel);


                        DspDriver.RevSurfaceBusGainMap.TryGetValue(((StateVarsGain)workSV).Data, out returnlevel);

                        returnvalueint = (int)returnlevel;

                        short encc = (short)(DataBlock[1] << 8);
                        encc |= DataBlock[0];

                        returnvalueint -= encc;

                        if (returnvalueint > minlevel)
                        {
                            returnlevel = minlevel;
                        }
                        else if (returnvalueint < maxlevel)
                        {
                            returnlevel = maxlevel;
                        }
                        else returnlevel = (uint)returnvalueint;


                        DspDriver.SurfaceBusGainMap.TryGetValue(returnlevel, out myreturnvalue);
                        ((StateVarsGain)mySV).Data = myreturnvalue;
                        mySV.NotifySubscriber();
                    }
                    break;

                // Switch presses carry no value and read nothing from DataBlock. The case only
                // publishes the Changed variable, whose Data processSwitchReturn already set to
                // the opposite of the last reported status. Example: the compressor RMS status
                // arrives as 1, the handler stores 0 in Dynamics_Compressor_RMSChangedSV, and the
                // next RMS press sends 0. Before any status message, the published value is the
                // initial 0.
                case HardwareEventIds.SW_COMP_RMS:
                    StateVars mySVrms;
                    SvMap.TryGetValue(DynamicsSvIds.Dynamics_Compressor_RMSChangedSV, out mySVrms);
                    StateVarsSwitch newpRms = (StateVarsSwitch)mySVrms;
                    mySVrms.NotifySubscriber();
                    break;
                case HardwareEventIds.SW_COMP_KNEE:
                    StateVars mySVknee;
                    SvMap.TryGetValue(DynamicsSvIds.Dynamics_Compressor_KneeChangedSV, out mySVknee);
                    StateVarsSwitch newpKnee = (StateVarsSwitch)mySVknee;
                    mySVknee.NotifySubscriber();
                    break;
                case HardwareEventIds.SW_COMP_IN_OUT:
                    StateVars mySVcmpinout;
                    SvMap.TryGetValue(DynamicsSvIds.Dynamics_Compressor_InOutChangedSV, out mySVcmpinout);
                    StateVarsSwitch newcmpinout = (StateVarsSwitch)mySVcmpinout;
                    mySVcmpinout.NotifySubscriber();
                    break;
                case HardwareEventIds.SW_SIDECHAIN_IN_OUT:
                    StateVars mySVsidechaininout;
                    SvMap.TryGetValue(DynamicsSvIds.Dynamics_SideChain_InOutChangedSV, out mySVsidechaininout);
                    StateVarsSwitch newsidechaininout = (StateVarsSwitch)mySVsidechaininout;
                    mySVsidechaininout.NotifySubscriber();
                    break;
                // The LO switch publishes the side-chain shelf variable and the SHELF switch
                // publishes the HIGH shelf variable. Both follow the same toggle scheme as the
                // compressor switches.
                case HardwareEventIds.SW_SIDECHAIN_LO:
                    StateVars mySVsidechainlo;
                    SvMap.TryGetValue(DynamicsSvIds.Dynamics_SideChain_ShelfChangedSV, out mySVsidechainlo);
                    StateVarsSwitch newsidechainlo = (StateVarsSwitch)mySVsidechainlo;
                    mySVsidechainlo.NotifySubscriber();
                    break;
                case HardwareEventIds.SW_SIDECHAIN_SHELF:
                    StateVars mySVsidechain_;
                    SvMap.TryGetValue(DynamicsSvIds.Dynamics_SideChain_HIGH_ShelfChangedSV, out mySVsidechain_);
                    StateVarsSwitch newsidechain_s = (StateVarsSwitch)mySVsidechain_;
                    mySVsidechain_.NotifySubscriber();
                    break;
                case HardwareEventIds.SW_SIDECHAIN_MID:
                    break;
                case HardwareEventIds.SW_SIDECHAIN_HI:
                    break;
            }
        }

        /// <summary>
        /// This method associates a GUI control to a particular hardware state variable
        /// </summary>
        /// <remarks>
        /// Called only from the main/parent Svs <see cref="Etype_MainSurface.MainSurface" />  
        /// and only during the startup initialization sequence.  
        /// This association is used to notify the GUI of a state variable change during 
        /// shallow calculation in EntryPointMessage.
        /// </remarks>
        /// <param name="wnd">
        /// <c>wnd</c> is a reference to the GUI object.</param>
        public void MapSVIdsToWndObjMap(Window wnd)
        {
            // Kept so UpdateSingleDynamicsControl can reach the window's lblIG label, which has no
            // entry in WindObjMap.
            dynamics_wnd = wnd;

            // Clearing first lets this be called again with a new window and have its entries
            // replaced. Add on a key that is still present would throw ArgumentException.
            WindObjMap.Clear();

            // wnd must be a DynamicsExtendedOutput, or each cast throws InvalidCastException. The
            // channel name maps to ChannelNameText, which UpdateSingleDynamicsControl later casts
            // to TextControl.
            WindObjMap.Add(DynamicsSvIds.ChannelName, ((DynamicsExtendedOutput)wnd).ChannelNameText);
            // All 16 Status IDs point at the same DynamicsLargeCtrlOutput control, and
            // UpdateSingleDynamicsControl chooses which property to set from the ID. No Changed ID
            // gets a control, so the GUI shows only values that arrive through status or select
            // messages.
            WindObjMap.Add(DynamicsSvIds.Dynamics_Compressor_ThresholdLevelStatusSV, ((DynamicsExtendedOutput)wnd).DynamicsLargeCtrlOutput);
            WindObjMap.Add(DynamicsSvIds.Dynamics_Compressor_RatioStatusSV, ((DynamicsExtendedOutput)wnd).DynamicsLargeCtrlOutput);
            WindObjMap.Add(DynamicsSvIds.Dynamics_Compressor_AttackTimeStatusSV, ((DynamicsExtendedOutput)wnd).DynamicsLargeCtrlOutput);
            WindObjMap.Add(DynamicsSvIds.Dynamics_Compressor_HoldTimeStatusSV, ((DynamicsExtendedOutput)wnd).DynamicsLargeCtrlOutput);
            WindObjMap.Add(DynamicsSvIds.Dynamics_Compressor_ReleaseTimeStatusSV, ((DynamicsExtendedOutput)wnd).DynamicsLargeCtrlOutput);
            WindObjMap.Add(DynamicsSvIds.Dynamics_Compressor_MakeUpGainStatusSV, ((DynamicsExtendedOutput)wnd).DynamicsLargeCtrlOutput);
            WindObjMap.Add(DynamicsSvIds.Dynamics_Compressor_RMSStatusSV, ((DynamicsExtendedOutput)wnd).DynamicsLargeCtrlOutput);
            WindObjMap.Add(DynamicsSvIds.Dynamics_Compressor_InOutStatusSV, ((DynamicsExtendedOutput)wnd).DynamicsLargeCtrlOutput);
            WindObjMap.Add(DynamicsSvIds.Dynamics_Compressor_KneeStatusSV, ((DynamicsExtendedOutput)wnd).DynamicsLargeCtrlOutput);
            WindObjMap.Add(DynamicsSvIds.Dynamics_Compressor_VintageStatusSV, ((DynamicsExtendedOutput)wnd).DynamicsLargeCtrlOutput);
            WindObjMap.Add(DynamicsSvIds.Dynamics_SideChain_FreqStatusSV, ((DynamicsExtendedOutput)wnd).DynamicsLargeCtrlOutput);
            WindObjMap.Add(DynamicsSvIds.Dynamics_SideChain_CutBoostStatusSV, ((DynamicsExtendedOutput)wnd).DynamicsLargeCtrlOutput);
            WindObjMap.Add(DynamicsSvIds.Dynamics_SideChain_QStatusSV, ((DynamicsExtendedOutput)wnd).DynamicsLargeCtrlOutput);
            WindObjMap.Add(DynamicsSvIds.Dynamics_SideChain_InOutStatusSV, ((DynamicsExtendedOutput)wnd).DynamicsLargeCtrlOutput);
            WindObjMap.Add(DynamicsSvIds.Dynamics_SideChain_ShelfStatusSV, ((DynamicsExtendedOutput)wnd).DynamicsLargeCtrlOutput);
            WindObjMap.Add(DynamicsSvIds.Dynamics_SideChain_HIGH_ShelfStatusSV, ((DynamicsExtendedOutput)wnd).DynamicsLargeCtrlOutput);
        }


        /// <summary>
        /// Shallow calculation for the six switch status IDs registered in SvFunctionMap. It reads
        /// the just-decoded Status switch and stores the opposite state in the matching Changed
        /// switch, ready for the next press handled in HardwareEvent. EntryPointMessage calls it
        /// after decoding; any other ID falls through the switch and does nothing.
        /// </summary>
        public void processSwitchReturn(DynamicsSvIds SvID)
        {

            // Exceptions are logged here and not rethrown, so EntryPointMessage still goes on to
            // queue the GUI update for the same message.
            try
            {
                StateVars mySV;
                switch (SvID)
                {
                    // Every case follows one rule: a Status of exactly 1 yields 0, and any other
                    // value, including 0 or an unexpected 2, yields 1.
                    case DynamicsSvIds.Dynamics_Compressor_RMSStatusSV:
                        SvMap.TryGetValue(DynamicsSvIds.Dynamics_Compressor_RMSStatusSV, out mySV);
                        StateVarsSwitch workSVcmpRms = (StateVarsSwitch)mySV;
                        // this is an internal message to the PC, no encoding needed

                        if (workSVcmpRms.Data == 1)
                        {
                            Dynamics_Compressor_RMSChangedSV.Data = 0;
                        }
                        else
                        {
                            Dynamics_Compressor_RMSChangedSV.Data = 1;
                        }
                        break;
                    case DynamicsSvIds.Dynamics_Compressor_KneeStatusSV:
                        SvMap.TryGetValue(DynamicsSvIds.Dynamics_Compressor_KneeStatusSV, out mySV);
                        StateVarsSwitch workSVcmpKnee = (StateVarsSwitch)mySV;
                        // this is an internal message to the PC, no encoding needed
                        if (workSVcmpKnee.Data == 1)
                        {
                            Dynamics_Compressor_KneeChangedSV.Data = 0;
                        }
                        else
                        {
                            Dynamics_Compressor_KneeChangedSV.Data = 1;
                        }
                        break;
                    case DynamicsSvIds.Dynamics_Compressor_InOutStatusSV:
                        SvMap.TryGetValue(DynamicsSvIds.Dynamics_Compressor_InOutStatusSV, out mySV);
                        StateVarsSwitch workSVcmpInOut = (StateVarsSwitch)mySV;
                        // this is an internal message to the PC, no encoding needed

                        if (workSVcmpInOut.Data == 1)
                        {
                            Dynamics_Compressor_InOutChangedSV.Data = 0;
                        }
                        else
                        {
                            Dynamics_Compressor_InOutChangedSV.Data = 1;
                        }
                        break;
                    case DynamicsSvIds.Dynamics_SideChain_InOutStatusSV:
                        SvMap.TryGetValue(DynamicsSvIds.Dynamics_SideChain_InOutStatusSV, out mySV);
                        StateVarsSwitch workSVsdcInOut = (StateVarsSwitch)mySV;
                        // this is an internal message to the PC, no encoding needed

                        if (workSVsdcInOut.Data == 1)
                        {
                            Dynamics_SideChain_InOutChangedSV.Data = 0;
                        }
                        else
                        {
                            Dynamics_SideChain_InOutChangedSV.Data = 1;
                        }
                        break;
                    // The HIGH shelf and plain shelf statuses feed different Changed variables,
                    // which the SW_SIDECHAIN_SHELF and SW_SIDECHAIN_LO presses publish
                    // respectively.
                    case DynamicsSvIds.Dynamics_SideChain_HIGH_ShelfStatusSV:
                        SvMap.TryGetValue(DynamicsSvIds.Dynamics_SideChain_HIGH_ShelfStatusSV, out mySV);
                        StateVarsSwitch workSVsdcHiShelf = (StateVarsSwitch)mySV;
                        // this is an internal message to the PC, no encoding needed

                        if (workSVsdcHiShelf.Data == 1)
                        {
                            Dynamics_SideChain_HIGH_ShelfChangedSV.Data = 0;
                        }
                        else
                        {
                            Dynamics_SideChain_HIGH_ShelfChangedSV.Data = 1;
                        }
                        break;
                    case DynamicsSvIds.Dynamics_SideChain_ShelfStatusSV:
                        SvMap.TryGetValue(DynamicsSvIds.Dynamics_SideChain_ShelfStatusSV, out mySV);
                        StateVarsSwitch workSVsdcShelf = (StateVarsSwitch)mySV;
                        // this is an internal message to the PC, no encoding needed

                        if (workSVsdcShelf.Data == 1)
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
                Logger.Write(String.Format(e.ToString()), ClassSettings.Default.ProcessName);
            }

        }


        /// <summary>
        /// Runs on the control's Dispatcher thread through BeginInvoke. It reads the current Data
        /// of the Status field named by the ID, not anything carried by the message. IDs without a
        /// case, which includes every Changed ID, leave the control untouched.
        /// </summary>
        private void UpdateSingleDynamicsControl(UserControl r, int objtype, DynamicsSvIds SvID)
        {
            switch (SvID)
            {
                // The channel name is split across two places. lblIG on the window gets the
                // decoded name followed by a colon separator. The mapped text control gets the bus
                // name from MainSurfaceDm.BusNamesArr at CurrentStripIndex; with CurrentStripIndex
                // 2, for example, it shows BusNamesArr[2].
                case DynamicsSvIds.ChannelName:
                    String xx = ChannelSV.Data.ToString();
                    ((DynamicsExtendedOutput)dynamics_wnd).lblIG.Text = xx + " :  ";
                    xx = MainSurfaceDm.BusNamesArr[CurrentStripIndex].ToString();
                    ((TextControl)r).Content = xx;
                    break;
                // Switch statuses (in/out, knee, RMS, shelf, vintage) are cast to int for the
                // control, while threshold, ratio, times, gains, frequency and Q are cast to
                // float. Each case sets exactly one property, which is how one control serves all
                // 16 Status IDs.
                case DynamicsSvIds.Dynamics_Compressor_InOutStatusSV:
                    String x24 = Dynamics_Compressor_InOutStatusSV.Data.ToString();
                    ((DynamicsControlLargeOutput)r).Compressor_InOut_Value = (int)Dynamics_Compressor_InOutStatusSV.Data;
                    break;
                // Vintage status has no handler in SvFunctionMap, so only this display step runs
                // for it. Its Changed value is set by the vintage encoder case instead.
                case DynamicsSvIds.Dynamics_Compressor_VintageStatusSV:
                    ((DynamicsControlLargeOutput)r).Compressor_Vintage_Value = (int)Dynamics_Compressor_VintageStatusSV.Data;
                    break;
                case DynamicsSvIds.Dynamics_Compressor_KneeStatusSV:
                    String x28 = Dynamics_Compressor_KneeStatusSV.Data.ToString();
                    ((DynamicsControlLargeOutput)r).Compressor_Knee_Value = (int)Dynamics_Compressor_KneeStatusSV.Data;
                    break;
                case DynamicsSvIds.Dynamics_Compressor_RMSStatusSV:
                    String x23 = Dynamics_Compressor_RMSStatusSV.Data.ToString();
                    ((DynamicsControlLargeOutput)r).Compressor_RMS_Value = (int)Dynamics_Compressor_RMSStatusSV.Data;
                    break;
                case DynamicsSvIds.Dynamics_Compressor_ThresholdLevelStatusSV:
                    String x25 = Dynamics_Compressor_ThresholdLevelStatusSV.Data.ToString();
                    ((DynamicsControlLargeOutput)r).Compressor_ThresholdLevel_Value = (float)Dynamics_Compressor_ThresholdLevelStatusSV.Data;
                    break;
                case DynamicsSvIds.Dynamics_Compressor_RatioStatusSV:
                    String x27 = Dynamics_Compressor_RatioStatusSV.Data.ToString();
                    ((DynamicsControlLargeOutput)r).Compressor_Ratio_Value = (float)Dynamics_Compressor_RatioStatusSV.Data;
                    break;
                case DynamicsSvIds.Dynamics_Compressor_AttackTimeStatusSV:
                    String x26 = Dynamics_Compressor_AttackTimeStatusSV.Data.ToString();
                    ((DynamicsControlLargeOutput)r).Compressor_AttackTime_Value = (float)Dynamics_Compressor_AttackTimeStatusSV.Data;
                    break;
                case DynamicsSvIds.Dynamics_Compressor_ReleaseTimeStatusSV:
                    String x31 = Dynamics_Compressor_ReleaseTimeStatusSV.Data.ToString();
                    ((DynamicsControlLargeOutput)r).Compressor_ReleaseTime_Value = (float)Dynamics_Compressor_ReleaseTimeStatusSV.Data;
                    break;
                case DynamicsSvIds.Dynamics_Compressor_HoldTimeStatusSV:
                    String x30 = Dynamics_Compressor_HoldTimeStatusSV.Data.ToString();
                    ((DynamicsControlLargeOutput)r).Compressor_HoldTime_Value = (float)Dynamics_Compressor_HoldTimeStatusSV.Data;
                    break;
                case DynamicsSvIds.Dynamics_Compressor_MakeUpGainStatusSV:
                    String x32 = Dynamics_Compressor_MakeUpGainStatusSV.Data.ToString();
                    ((DynamicsControlLargeOutput)r).Compressor_MakeUpGain_Value = (float)Dynamics_Compressor_MakeUpGainStatusSV.Data;
                    break;
                case DynamicsSvIds.Dynamics_SideChain_InOutStatusSV:
                    String x20 = Dynamics_SideChain_InOutStatusSV.Data.ToString();
                    ((DynamicsControlLargeOutput)r).SideChain_InOut_Value= (int)Dynamics_SideChain_InOutStatusSV.Data;
                    break;
                case DynamicsSvIds.Dynamics_SideChain_FreqStatusSV:
                    String x17 = Dynamics_SideChain_FreqStatusSV.Data.ToString();
                    ((DynamicsControlLargeOutput)r).SideChain_FreqSV_Value = (float)Dynamics_SideChain_FreqStatusSV.Data;
                    break;
                case DynamicsSvIds.Dynamics_SideChain_ShelfStatusSV:
                    String x21 = Dynamics_SideChain_ShelfStatusSV.Data.ToString();
                    ((DynamicsControlLargeOutput)r).SideChain_Shelf_Value = (int)Dynamics_SideChain_ShelfStatusSV.Data;
                    break;
                case DynamicsSvIds.Dynamics_SideChain_HIGH_ShelfStatusSV:
                    String x22 = Dynamics_SideChain_HIGH_ShelfStatusSV.Data.ToString();
                    ((DynamicsControlLargeOutput)r).SideChain_HIGH_Shelf_Value = (int)Dynamics_SideChain_HIGH_ShelfStatusSV.Data;
                    break;
                case DynamicsSvIds.Dynamics_SideChain_CutBoostStatusSV:
                    String x18 = Dynamics_SideChain_CutBoostStatusSV.Data.ToString();
                    ((DynamicsControlLargeOutput)r).SideChain_CutBoost_Value = (float)Dynamics_SideChain_CutBoostStatusSV.Data;
                    break;
                case DynamicsSvIds.Dynamics_SideChain_QStatusSV:
                    String x19 = Dynamics_SideChain_QStatusSV.Data.ToString();
                    ((DynamicsControlLargeOutput)r).SideChain_Q_Value = (float)Dynamics_SideChain_QStatusSV.Data;
                    break;
            }
        }

        /// <summary>
        /// State variable ids for this object
        /// </summary>
        public enum DynamicsSvIds : ushort
        {
            /// <summary>
            /// Members are numbered implicitly from ChannelName = 0, giving Changed IDs 1 to 16 and
            /// Status IDs 17 to 32. EntryPointMessage and getSV cast incoming ushort numbers
            /// straight to this enum, so inserting or reordering a member shifts which message ID
            /// reaches which state variable.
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
            /// <summary>
            /// Status IDs start here at 17, in the same order as the Changed IDs, so each Status ID
            /// equals its Changed partner plus 16; for example, frequency is 1 and 17, and make-up
            /// gain is 16 and 32.
            /// </summary>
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
        private float[] Gate_AttackTime =
                                {
                                      0.1F,0.2F,0.4F,0.7F,0.9F, 
                                      1f,2f,4f,8f,10f,
                                      12f,14f,16f,18f,
                                      20f,22f,24f,26f,
                                      28f,30f,32f,34f,
                                      36f,38f,40f,42f,
                                      44f,46f,48f,50f,
                                      52f,54f,56f,58f,
                                      60f,70f,80f,90f,
                                      100f,110f,120f,140f,160f,
                                      180f,200f,220f,240f,
                                      260f,280f,300f,320f,
                                      340f,360f,380f,
                                      400f,
                                };
        private float[] Gate_HoldTime =
                                {
                                0.025F,0.045F,0.06F,0.075F,0.09F,  
                                0.095F,0.1f,0.125f,0.145F,0.16F, 
                                0.175f,0.19f,0.195f,0.2F,0.225F, 
                                0.245f,0.26F,0.275f,0.29F,0.295F, 
                                0.5F,0.525F,0.545f,0.56F,0.575F, 
                                0.59f,0.595f,0.7f,0.725F,0.745f, 
                                0.76F,0.775f,0.79f,0.795f,0.8F,
                                0.825f,0.845F,0.86F,0.875F,0.89f,
                                0.895f,0.9f,0.925F,0.945F,0.96F,
                                0.975F,0.99f,0.995f,1f,2f, 
                                3f,4f,5f
                                };
        private float[] Gate_ReleaseTime =
                                {
                                0.005F,0.008F,0.01F,0.015F,0.09F,0.02F,
                                0.025F,0.045F,0.06F,0.075F,0.09F,
                                0.095F,0.1f,0.125f,0.145F,0.16F, 
                                0.175f,0.19f,0.195f,0.2F,0.225F, 
                                0.245f,0.26F,0.275f,0.29F,0.295F, 
                                0.5F,0.525F,0.545f,0.56F,0.575F, 
                                0.59f,0.595f,0.7f,0.725F,0.745f, 
                                0.76F,0.775f,0.79f,0.795f,0.8F,
                                0.825f,0.845F,0.86F,0.875F,0.89f,
                                0.895f,0.9f,0.925F,0.945F,0.96F,
                                0.975F,0.99f,0.995f,1f,2f, 
                                3f,4f,5f
                                };
        private float[] SideChain_FreqScale = new float[] {20F,20.6F,21.2F,21.8F,22.4F,
                                23F,23.6F,24.3F,25F,25.8F,
                                26.5F,27.2F,28F,29F,30F,
                                30.7F,31.5F,32.5F,33.5F,34.5F,
                                35.5F,36.5F,37.5F,38.7F,40F,
                                41.2F,42.5F,43.7F,45F,46.2F, 
                                47.5F,48.7F,50F,51.5F,53F,
                                54.5F,56F,58F,60F,61.5F,
                                63F,65F,67F,69F,71F,
                                73F,75F,77.5F,80F,82.5F,
                                85F,87.5F,90F,92.5F,95F,

                                97.5F,100F,103F,106F,109F,
                                112F,115F,118F,122F,125F,
                                128F,132F,136F,140F,145F,
                                150F,155F,160F,165F,170F,
                                175F,180F,185F,190F,195F,
                                200F,206F,212F,218F,224F,

                                230F,236F,243F,250F,258F,
                                265F,272F,280F,290F,300F,
                                307F,315F,325F,335F,345F,
                                355F,365F,375F,387F,400F,
                                412F,425F,437F,450F,462F,

                                475F,487F,500F,515F,530F,
                                545F,560F,580F,600F,615F,
                                630F,650F,670F,690F,710F,
                                730F,750F,775F,800F,825F,
                                850F,875F,900F,925F,950F,

                                975F,1000F,1030F,1060F,1090F,
                                1120F,1150F,1180F,1220F,1250F,
                                1280F,1320F,1360F,1400F,1450F,
                                1500F,1550F,1600F,1650F,1700F,
                                1750F,1800F,1850F,1900F,1950F,

                                2000F,2060F,2120F,2180F,2240F,
                                2300F,2360F,2430F,2500F,2580F,
                                2650F,2720F,2800F,2900F,3000F,
                                3070F,3150F,3250F,3350F,3450F,
                                3550F,3650F,3750F,3870F,4000F,
                                4120F,4250F,4370F,4500F,4620F,
                                
                                4750F,4870F,5000F,5150F,5300F,
                                5450F,5600F,5800F,6000F,6150F,
                                6300F,6500F,6700F,6900F,7100F,
                                7300F,7500F,7750F,8000F,8250F,
                                8500F,8750F,9000F,9250F,9500F,
                                9750F,10000F,10300F,10600F,10900F,
                                11200F,11500F,11800F,12200F,12500F,
                                12800F,13200F,13600F,14000F,14500F,
                                15000F,15500F,16000F,16500F,17000F,
                                17500F,18000F,18500F,19000F,19500F,
                                20000F,20600F /*nominal, vintage all similar*/
                                };
        private float[] SideChain_QScale = new float[] { 1f, 1.05f, 1.1f, 1.15f, 1.2f,
                                1.25f, 1.3f, 1.35f, 1.4f, 1.45f, 1.55f, 1.6f,
                                1.65f, 1.7f, 1.75f, 1.8f, 1.85f, 1.9f, 1.95f,
                                2f, 2.05f, 2.1f, 2.15f, 2.2f, 2.25f, 2.3f, 2.35f,
                                2.4f, 2.45f, 2.55f, 2.6f, 2.65f, 2.7f,
                                2.75f, 2.8f, 2.85f, 2.9f, 2.95f, 3.00f };


        /// <summary>
        /// Maps a vintage index to its switch value. This table and RevVintage are exact inverses,
        /// so each encoder step moves to a different value.
        /// </summary>
        public static Dictionary<uint, float> Vintage = new Dictionary<uint, float>()
        {
            {0, 0.0f },
            {1, 1.0f },
            {2, 2.0f },
            {3, 3.0f },
            {4, 4.0f },
            {5, 5.0f },
        };

        /// <summary>
        /// Inverse of Vintage, keyed by float because the vintage encoder case widens the switch
        /// byte to float before the lookup. Its keys 0 and 5 supply the clamp limits, so a new
        /// entry beyond 5 would stay unreachable by the encoder unless those lookups change too.
        /// </summary>
        public static Dictionary<float, uint> RevVintage = new Dictionary<float, uint>()
        {
            {0.0f, 0 },
            {1.0f, 1 },
            {2.0f, 2 },
            {3.0f, 3 },
            {4.0f, 4 },
            {5.0f, 5}
        };

        /// <summary>
        /// Signature for SvFunctionMap handlers. The ID is passed in so one method, such as
        /// processSwitchReturn, can serve several IDs.
        /// </summary>
        public delegate void CommandHandler(DynamicsSvIds SvID);

        /// <summary>
        /// Matches UpdateSingleDynamicsControl so it can be queued with Dispatcher.BeginInvoke. The
        /// object array built in EntryPointMessage must keep the order control, object type, ID,
        /// because the arguments are matched by position when the dispatcher invokes the delegate.
        /// </summary>
        private delegate void UpdateSingleDynamicsStatus(UserControl r, int objtype, DynamicsSvIds SvID);

    } // end class
} //end name space
