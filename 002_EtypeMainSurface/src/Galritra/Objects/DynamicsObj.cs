/*
 * Keeps one channel's dynamics settings (side chain, gate and compressor) as state variables keyed
 * by DynamicsSvIds, and keeps them in step with incoming messages, panel buttons and a
 * DynamicsExtended window. EntryPointMessage decodes a data message into the variable named by its
 * parameter ID, runs any reply handler found in SvFunctionMap, and queues
 * UpdateSingleDynamicsControl on the mapped control's UI dispatcher. For on/off switches,
 * processSwitchReturn sets each Changed variable to the inverse of its reported Status, and
 * HardwareEvent later notifies that Changed variable's subscribers, so a button press asks for the
 * opposite of the last report. Screens refresh only after MapSVIdsToWndObjMap has filled
 * WindObjMap, which starts empty.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Controls;
using MelriRa.GUIControls;
using System.Windows;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using MelriRa.Properties;

using Galritra.Messages;
using Galritra.Objects;
using Etype_MainSurface;


namespace Galritra.Objects
{
    /// <summary>
    /// Each setting is held twice, as a Changed variable and a Status variable of the same type,
    /// each under its own DynamicsSvIds key in SvMap. Status variables are the ones decoded from
    /// replies and drawn on screen. Changed variables are rewritten by processSwitchReturn and
    /// notified by HardwareEvent. The public maps and the window reference are shared state between
    /// the message path, the button path and the UI-thread refresh.
    /// </summary>
    public class DynamicsObj : SurfaceObject
    {
        /// <summary>
        /// This dynamic object will handle dynamic objects in the system.
        /// </summary>
        #region "Public Variables" 
        /// <summary>
        /// Define utility control of objects
        /// </summary>
        public enum DynamicsSvIds : ushort
        {
            /// <summary>
            /// Members take consecutive ushort values in the order listed: ChannelName is 0, the
            /// Changed IDs run from 1 to 23 and the Status IDs from 24 to 46. EntryPointMessage and
            /// getSV cast a raw ushort parameter ID straight to this enum, so inserting or
            /// reordering members changes which variable each incoming ID lands in.
            /// </summary>
            ChannelName = 0,
            Dynamics_SideChain_FreqChangedSV,
            Dynamics_SideChain_CutBoostChangedSV,
            Dynamics_SideChain_QChangedSV,
            Dynamics_SideChain_InOutChangedSV,
            Dynamics_SideChain_ShelfChangedSV,
            Dynamics_SideChain_HIGH_ShelfChangedSV,
            Dynamics_Gate_RMSChangedSV,
            Dynamics_Gate_InOutChangedSV,
            Dynamics_Gate_AttackTimeChangedSV,
            Dynamics_Gate_ReleaseTimeChangedSV,
            Dynamics_Gate_HoldTimeChangedSV,
            Dynamics_Gate_DepthChangedSV,
            /// <summary>
            /// Gate Depth (12) is listed before Gate Threshold (13) here, but the Status block
            /// lists Threshold before Depth.
            /// </summary>
            Dynamics_Gate_ThresholdChangedSV,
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
            Dynamics_Gate_RMSStatusSV,
            Dynamics_Gate_InOutStatusSV,
            Dynamics_Gate_AttackTimeStatusSV,
            Dynamics_Gate_ReleaseTimeStatusSV,
            Dynamics_Gate_HoldTimeStatusSV,
            /// <summary>
            /// Most Status IDs sit 23 above their Changed twin, for example SideChain_Freq 1 and
            /// 24. Gate Threshold and Depth break that offset: Gate_DepthChangedSV is 12, but 12 +
            /// 23 gives 35, which is Gate_ThresholdStatusSV. Gate_DepthStatusSV is 36.
            /// </summary>
            Dynamics_Gate_ThresholdStatusSV,
            Dynamics_Gate_DepthStatusSV,
            Dynamics_Compressor_RMSStatusSV,
            Dynamics_Compressor_InOutStatusSV,
            Dynamics_Compressor_ThresholdLevelStatusSV,
            Dynamics_Compressor_AttackTimeStatusSV,
            Dynamics_Compressor_RatioStatusSV,
            Dynamics_Compressor_KneeStatusSV,
            Dynamics_Compressor_VintageStatusSV,
            Dynamics_Compressor_HoldTimeStatusSV,
            Dynamics_Compressor_ReleaseTimeStatusSV,
            /// <summary>
            /// This is the highest value, 46. Any parameter ID above it casts to an undefined enum
            /// value, and none of the three maps holds an entry for such a value.
            /// </summary>
            Dynamics_Compressor_MakeUpGainStatusSV
        }

        /// <summary>
        /// Define utility control of objects
        /// </summary>
        public delegate void CommandHandler(DynamicsObj.DynamicsSvIds SvID);

        /// <summary>
        /// Vintage lookup
        /// </summary>
        public static Dictionary<uint, Single> Vintage = new Dictionary<uint, Single>()
        {
            { 0, 0.0F },
            { 1, 2.0F },
            { 2, 2.0F },
            { 3, 2.0F },
            { 4, 1.0F }
        };

        /// <summary>
        /// Vintage MAP
        /// </summary>
        public static Dictionary<Single, uint> RevVintage = new Dictionary<Single, uint>()
        {
            { 0.0F, 0 },
            { 1.0F, 2 },
            { 2.0F, 2 },
            { 3.0F, 2 },
            { 4.0F, 1 }
        };
        #endregion


        #region "Private Fields" 
        /// <summary>
        /// Mapping between SV and command handler 
        /// </summary>
        public Dictionary<DynamicsObj.DynamicsSvIds, DynamicsObj.CommandHandler> SvFunctionMap = new Dictionary<DynamicsObj.DynamicsSvIds, DynamicsObj.CommandHandler>();
        /// <summary>
        /// Mapping between SV ID and SV
        /// </summary>
        public Dictionary<DynamicsObj.DynamicsSvIds, StateVars> SvMap = new Dictionary<DynamicsObj.DynamicsSvIds, StateVars>();
        /// <summary>
        /// Mapping between SV ID and GUI object
        /// </summary>
        public Dictionary<DynamicsObj.DynamicsSvIds, Object> WindObjMap = new Dictionary<DynamicsObj.DynamicsSvIds, Object>();

        /// <summary>
        /// Dynamics window whose controls are updated
        /// </summary>
        public Window dynamics_wnd;

        /// <summary>
        ///  Bound or unbound to input the channel.
        /// </summary>
        AssignmentSet AssChannelIpDynamics;

        /// <summary>
        /// Name of this dynamics object's channel
        /// </summary>
        StateVarsString ChannelSV;

        /// <summary>
        /// Attack Time variable
        /// </summary>
        StateVarsTime Dynamics_Compressor_AttackTimeChangedSV;
        /// <summary>
        /// This is the Status half of the compressor attack pair. Both halves start at 1 and have
        /// their own SvMap IDs, 17 and 40. UpdateSingleDynamicsControl reads only this Status half
        /// when it sets Compressor_AttackTime_Value.
        /// </summary>
        StateVarsTime Dynamics_Compressor_AttackTimeStatusSV;

        /// <summary>
        /// Avoid container jitter time,to provide more muscular sound for percussion instrument or whole mixed sound 
        /// </summary>
        StateVarsTime Dynamics_Compressor_HoldTimeChangedSV;
        /// <summary>
        /// This is the compressor hold time as reported back. Like the other compressor times it
        /// starts at 1, while the gate times start at 2.
        /// </summary>
        StateVarsTime Dynamics_Compressor_HoldTimeStatusSV;
        /// <summary>
        /// Signal input and output
        /// </summary>
        StateVarsSwitch Dynamics_Compressor_InOutChangedSV;
        /// <summary>
        /// When a Compressor In/Out Status reply is decoded, processSwitchReturn writes the
        /// opposite value into the Changed switch above before the screen shows this one. A reply
        /// of 1 leaves the Changed switch at 0.
        /// </summary>
        StateVarsSwitch Dynamics_Compressor_InOutStatusSV;
        /// <summary>
        /// Softening knee effect
        /// </summary>
        StateVarsSwitch Dynamics_Compressor_KneeChangedSV;
        /// <summary>
        /// This value is drawn as Compressor_Knee_Value. Its inverse, held in the Changed switch,
        /// is what a BTN_E4_DYNAMICS_COMP_KNEE press notifies.
        /// </summary>
        StateVarsSwitch Dynamics_Compressor_KneeStatusSV;
        /// <summary>
        /// Simulation ancient equipment mode
        /// </summary>
        StateVarsSwitch Dynamics_Compressor_VintageChangedSV;
        /// <summary>
        /// Vintage Status is drawn on screen like the other switches. It has no entry in
        /// SvFunctionMap and no button case in HardwareEvent, so replies here do not rewrite the
        /// Changed vintage switch through EntryPointMessage.
        /// </summary>
        StateVarsSwitch Dynamics_Compressor_VintageStatusSV;
        /// <summary>
        /// Gain needed for compensating output
        /// </summary>
        StateVarsGain Dynamics_Compressor_MakeUpGainChangedSV;
        /// <summary>
        /// This is the make-up gain as reported. It starts at 0, as its Changed twin does, so both
        /// agree before any reply arrives.
        /// </summary>
        StateVarsGain Dynamics_Compressor_MakeUpGainStatusSV;
        /// <summary>
        /// output and input Ratio
        /// </summary>
        StateVarsRatio Dynamics_Compressor_RatioChangedSV;
        /// <summary>
        /// This is the ratio as reported. Both ratio variables start at 1, and the refresh passes
        /// this value to the control as a Single.
        /// </summary>
        StateVarsRatio Dynamics_Compressor_RatioStatusSV;
        /// <summary>
        /// When input singal < Threshould, start scaling down the gain of post station.
        /// </summary>
        StateVarsTime Dynamics_Compressor_ReleaseTimeChangedSV;
        /// <summary>
        /// This is the compressor release time as reported (ID 45). It is drawn as
        /// Compressor_ReleaseTime_Value.
        /// </summary>
        StateVarsTime Dynamics_Compressor_ReleaseTimeStatusSV;

        /// <summary>
        /// Method of detecting audio envelope
        /// </summary>
        StateVarsSwitch Dynamics_Compressor_RMSChangedSV;	//[OFF, ON]	default = OFF
        /// <summary>
        /// Compressor RMS Status is the first entry put into SvFunctionMap. A decoded value of 1
        /// here sets the Changed RMS switch above to 0, which a BTN_E1_DYNAMICS_COMP_RMS press then
        /// notifies.
        /// </summary>
        StateVarsSwitch Dynamics_Compressor_RMSStatusSV;		//[OFF, ON]	default = OFF
        /// <summary>
        /// When input signal <= Threshold, 
        /// dynamic processing output grade will raise, input signal won't be attenuated, 
        /// otherwise porpotional to Threshold
        /// </summary>
        StateVarsGain Dynamics_Compressor_ThresholdLevelChangedSV;
        /// <summary>
        /// This is the compressor threshold as reported (ID 39). It starts at 0 and goes to the
        /// control as a Single.
        /// </summary>
        StateVarsGain Dynamics_Compressor_ThresholdLevelStatusSV;
        /// <summary>
        /// The gate attack, release and hold variables, Changed and Status alike, all start at 2,
        /// twice the compressor time defaults.
        /// </summary>
        StateVarsTime Dynamics_Gate_AttackTimeChangedSV;
        StateVarsTime Dynamics_Gate_AttackTimeStatusSV;
        StateVarsGain Dynamics_Gate_DepthChangedSV;	//0.000000dB
        /// <summary>
        /// Gate Depth Status is ID 36, one above Gate Threshold Status. That is the reverse of the
        /// Changed pair's order, so do not derive one ID from the other by a fixed offset.
        /// </summary>
        StateVarsGain Dynamics_Gate_DepthStatusSV;
        /// <summary>
        /// purpose is to avoiding "jitter"state,
        /// which happened thanks to input signal is higher or lower than "threshold setting"
        /// </summary>
        StateVarsTime Dynamics_Gate_HoldTimeChangedSV;
        /// <summary>
        /// This is the gate hold time as reported. Its refresh case sets Gate_HoldTime_Value on the
        /// shared large control.
        /// </summary>
        StateVarsTime Dynamics_Gate_HoldTimeStatusSV;

        /// <summary>
        /// In the Gate In/Out pair, a BTN_B3_GATE_INOUT press notifies this Changed switch. A
        /// Status reply for ID 31 rewrites it through processSwitchReturn.
        /// </summary>
        StateVarsSwitch Dynamics_Gate_InOutChangedSV;
        StateVarsSwitch Dynamics_Gate_InOutStatusSV;
        /// <summary>
        /// Both gate release variables start at 2. Only the Status one (ID 33) is mapped to a
        /// screen control.
        /// </summary>
        StateVarsTime Dynamics_Gate_ReleaseTimeChangedSV;
        StateVarsTime Dynamics_Gate_ReleaseTimeStatusSV;
        /// <summary>
        /// In the Gate RMS pair, the BTN_B2_GATE_RMS button notifies this Changed switch. A Status
        /// reply of 1 for ID 30 sets it to 0, and any other reply sets it to 1.
        /// </summary>
        StateVarsSwitch Dynamics_Gate_RMSChangedSV;	//[OFF, ON]	default = OFF
        StateVarsSwitch Dynamics_Gate_RMSStatusSV;		//[OFF, ON]	default = OFF
        /// <summary>
        /// When singal input <= Threshold, then only output.
        /// </summary>
        StateVarsGain Dynamics_Gate_ThresholdChangedSV;
        /// <summary>
        /// This is the gate threshold as reported (ID 35). It is drawn as Gate_Threshold_Value.
        /// </summary>
        StateVarsGain Dynamics_Gate_ThresholdStatusSV;
        /// <summary>
        /// Both cut/boost variables start at 0, the middle of the range noted beside this field.
        /// </summary>
        StateVarsGain Dynamics_SideChain_CutBoostChangedSV;//[-16.000000dB, +16.000000dB]	default = 0.000000dB
        StateVarsGain Dynamics_SideChain_CutBoostStatusSV;
        // Frequnecy
        StateVarsFreq Dynamics_SideChain_FreqChangedSV;	//[20, +20000](Hz)	default = 20, taper = log
        StateVarsFreq Dynamics_SideChain_FreqStatusSV;	//[20, +20000](Hz)	default = 20, taper = log
        // band 4 gain construct sideChain
        StateVarsSwitch Dynamics_SideChain_HIGH_ShelfChangedSV;	//[OFF, ON]	default = OFF
        /// <summary>
        /// In the High Shelf pair, BTN_D4_SIDECHAIN_HIGH_SHELF notifies the Changed switch above,
        /// which was last set to the inverse of this Status value.
        /// </summary>
        StateVarsSwitch Dynamics_SideChain_HIGH_ShelfStatusSV;		//[OFF, ON]	default = OFF
        /// <summary>
        /// In the Side-chain In/Out pair, BTN_D3_SIDECHAIN_INOUT notifies this Changed switch.
        /// Replies for Status ID 27 reset it to the opposite of the reported state.
        /// </summary>
        StateVarsSwitch Dynamics_SideChain_InOutChangedSV;	//[OFF, ON]	default = OFF
        StateVarsSwitch Dynamics_SideChain_InOutStatusSV;		//[OFF, ON]	default = OFF
        /// <summary>
        /// Finess control of audio equalizer spectrum
        /// </summary>
        StateVarsQ Dynamics_SideChain_QChangedSV;//[0.05, +48]	default = 1, taper = log
        /// <summary>
        /// This is the Q as reported. Both Q variables start at 1, and the refresh passes this
        /// value to the control as a Single.
        /// </summary>
        StateVarsQ Dynamics_SideChain_QStatusSV;// = 1, taper = log
        /// <summary>
        /// In the Shelf pair, BTN_D1_SIDECHAIN_SHELF notifies this Changed switch. A Status reply
        /// for ID 28 sets it through processSwitchReturn.
        /// </summary>
        StateVarsSwitch Dynamics_SideChain_ShelfChangedSV;	//[OFF, ON]	default = OFF
        StateVarsSwitch Dynamics_SideChain_ShelfStatusSV;		//[OFF, ON]	default = OFF
        #endregion


        #region "Public Properties" 		
        // ctor
        public DynamicsObj(DeviceManager dm)
            : base(dm)
        {
            // The same device manager passed to the base constructor is also kept in the private
            // MyDm field.
            MyDm = dm;

            //map SV functions to SubSystem
            SvFunctionMap[DynamicsSvIds.Dynamics_Compressor_RMSStatusSV] = this.processSwitchReturn;
            // Only eight Status IDs get a reply handler here, all of them on/off switches. Every
            // other ID goes through decode and screen refresh alone in EntryPointMessage. The
            // indexer replaces an existing entry instead of throwing, so setting an ID twice keeps
            // the last handler.
            SvFunctionMap[DynamicsSvIds.Dynamics_Compressor_KneeStatusSV] = this.processSwitchReturn;
            SvFunctionMap[DynamicsSvIds.Dynamics_SideChain_ShelfStatusSV] = this.processSwitchReturn;
            SvFunctionMap[DynamicsSvIds.Dynamics_Compressor_InOutStatusSV] = this.processSwitchReturn;
            SvFunctionMap[DynamicsSvIds.Dynamics_SideChain_InOutStatusSV] = this.processSwitchReturn;
            SvFunctionMap[DynamicsSvIds.Dynamics_SideChain_HIGH_ShelfStatusSV] = this.processSwitchReturn;
            SvFunctionMap[DynamicsSvIds.Dynamics_Gate_InOutStatusSV] = this.processSwitchReturn;
            SvFunctionMap[DynamicsSvIds.Dynamics_Gate_RMSStatusSV] = this.processSwitchReturn;


            // This is the starting channel name. It stays in ChannelSV until a ChannelName message
            // decodes a new value.
            ChannelSV = new StateVarsString("Test Name", false, false);

            // Changed variables start at the same values as their Status twins below (frequency
            // 20, cut/boost 0, Q 1), so the two sides agree before any reply arrives.
            Dynamics_SideChain_FreqChangedSV = new StateVarsFreq(20f, false, false);	//[20, +20000](Hz)	default = 20, taper = log
            Dynamics_SideChain_CutBoostChangedSV = new StateVarsGain(0f, false, false);	//[-16.000000dB, +16.000000dB]	default = 0.000000dB
            Dynamics_SideChain_QChangedSV = new StateVarsQ(1f, false, false);	//[0.05, +48]	default = 1, taper = log


            // All switches start at 0. After that, processSwitchReturn sets each Changed switch
            // that has a handler to the inverse of each status report.
            Dynamics_SideChain_InOutChangedSV = new StateVarsSwitch(0, false, false);	//[OFF, ON]	default = OFF
            Dynamics_SideChain_ShelfChangedSV = new StateVarsSwitch(0, false, false);	//[OFF, ON]	default = OFF
            Dynamics_SideChain_HIGH_ShelfChangedSV = new StateVarsSwitch(0, false, false);	//[OFF, ON]	default = OFF


            Dynamics_Gate_RMSChangedSV = new StateVarsSwitch(0, false, false);	//[OFF, ON]	default = OFF
            Dynamics_Gate_InOutChangedSV = new StateVarsSwitch(0, false, false);	//[OFF, ON]	default = OFF



            // Gate times start at 2, while the compressor times further down start at 1.
            Dynamics_Gate_AttackTimeChangedSV = new StateVarsTime(2f, false, false);
            
            Dynamics_Gate_ReleaseTimeChangedSV = new StateVarsTime(2f, false, false);
            Dynamics_Gate_HoldTimeChangedSV = new StateVarsTime(2f, false, false);
            Dynamics_Gate_DepthChangedSV = new StateVarsGain(0f, false, false);	//0.000000dB
            Dynamics_Gate_ThresholdChangedSV = new StateVarsGain(0f, false, false);


            Dynamics_Compressor_RMSChangedSV = new StateVarsSwitch(0, false, false);	//[OFF, ON]	default = OFF
            Dynamics_Compressor_InOutChangedSV = new StateVarsSwitch(0, false, false);	//[OFF, ON]	default = OFF
            Dynamics_Compressor_ThresholdLevelChangedSV = new StateVarsGain(0f, false, false);
            // Compressor attack, hold and release start at 1, and the ratio also starts at 1.
            Dynamics_Compressor_AttackTimeChangedSV = new StateVarsTime(1f, false, false);
            Dynamics_Compressor_RatioChangedSV = new StateVarsRatio(1f, false, false);
            Dynamics_Compressor_KneeChangedSV = new StateVarsSwitch(0, false, false);	//[OFF, ON]	default = OFF
            Dynamics_Compressor_VintageChangedSV = new StateVarsSwitch(0, false, false);	//[OFF, ON]	default = OFF
            Dynamics_Compressor_HoldTimeChangedSV = new StateVarsTime(1f, false, false);
            Dynamics_Compressor_ReleaseTimeChangedSV = new StateVarsTime(1f, false, false);
            Dynamics_Compressor_MakeUpGainChangedSV = new StateVarsGain(0f, false, false);

            // Status variables are created with the same starting values as the Changed ones, so
            // the first screen refresh before any reply would show these defaults.
            Dynamics_SideChain_FreqStatusSV = new StateVarsFreq(20f, false, false);	//[20, +20000](Hz)	default = 20, taper = log
            Dynamics_SideChain_CutBoostStatusSV = new StateVarsGain(0f, false, false);	//[-16.000000dB, +16.000000dB]	default = 0.000000dB
            Dynamics_SideChain_QStatusSV = new StateVarsQ(1f, false, false);	//[0.05, +48]	default = 1, taper = log


            Dynamics_SideChain_InOutStatusSV = new StateVarsSwitch(0, false, false);	//[OFF, ON]	default = OFF
            Dynamics_SideChain_ShelfStatusSV = new StateVarsSwitch(0, false, false);	//[OFF, ON]	default = OFF
            Dynamics_SideChain_HIGH_ShelfStatusSV = new StateVarsSwitch(0, false, false);	//[OFF, ON]	default = OFF


            Dynamics_Gate_RMSStatusSV = new StateVarsSwitch(0, false, false);	//[OFF, ON]	default = OFF
            Dynamics_Gate_InOutStatusSV = new StateVarsSwitch(0, false, false);	//[OFF, ON]	default = OFF



            Dynamics_Gate_AttackTimeStatusSV = new StateVarsTime(2f, false, false);
            
            Dynamics_Gate_ReleaseTimeStatusSV = new StateVarsTime(2f, false, false);
            Dynamics_Gate_HoldTimeStatusSV = new StateVarsTime(2f, false, false);
            Dynamics_Gate_DepthStatusSV = new StateVarsGain(0f, false, false);	//0.000000dB
            Dynamics_Gate_ThresholdStatusSV = new StateVarsGain(0f, false, false);


            Dynamics_Compressor_RMSStatusSV = new StateVarsSwitch(0, false, false);	//[OFF, ON]	default = OFF
            Dynamics_Compressor_InOutStatusSV = new StateVarsSwitch(0, false, false);	//[OFF, ON]	default = OFF
            Dynamics_Compressor_ThresholdLevelStatusSV = new StateVarsGain(0f, false, false);
            Dynamics_Compressor_AttackTimeStatusSV = new StateVarsTime(1f, false, false);
            Dynamics_Compressor_RatioStatusSV = new StateVarsRatio(1f, false, false);
            Dynamics_Compressor_KneeStatusSV = new StateVarsSwitch(0, false, false);	//[OFF, ON]	default = OFF
            Dynamics_Compressor_VintageStatusSV = new StateVarsSwitch(0, false, false);	//[OFF, ON]	default = OFF
            Dynamics_Compressor_HoldTimeStatusSV = new StateVarsTime(1f, false, false);
            Dynamics_Compressor_ReleaseTimeStatusSV = new StateVarsTime(1f, false, false);
            Dynamics_Compressor_MakeUpGainStatusSV = new StateVarsGain(0f, false, false);


            // Dictionary.Add throws ArgumentException on a repeated key, so each ID may appear
            // only once. All 47 enum members are registered, which is why getSV finds every
            // defined ID. Every field must already be constructed at this point; otherwise null
            // would be stored and the Parent loop below would throw.
            SvMap.Add(DynamicsSvIds.ChannelName, ChannelSV);
            SvMap.Add(DynamicsSvIds.Dynamics_SideChain_FreqChangedSV, Dynamics_SideChain_FreqChangedSV);
            SvMap.Add(DynamicsSvIds.Dynamics_SideChain_CutBoostChangedSV, Dynamics_SideChain_CutBoostChangedSV);
            SvMap.Add(DynamicsSvIds.Dynamics_SideChain_QChangedSV, Dynamics_SideChain_QChangedSV);
            SvMap.Add(DynamicsSvIds.Dynamics_SideChain_InOutChangedSV, Dynamics_SideChain_InOutChangedSV);
            SvMap.Add(DynamicsSvIds.Dynamics_SideChain_ShelfChangedSV, Dynamics_SideChain_ShelfChangedSV);
            SvMap.Add(DynamicsSvIds.Dynamics_SideChain_HIGH_ShelfChangedSV, Dynamics_SideChain_HIGH_ShelfChangedSV);
            SvMap.Add(DynamicsSvIds.Dynamics_Gate_RMSChangedSV, Dynamics_Gate_RMSChangedSV);
            SvMap.Add(DynamicsSvIds.Dynamics_Gate_InOutChangedSV, Dynamics_Gate_InOutChangedSV);
            SvMap.Add(DynamicsSvIds.Dynamics_Gate_AttackTimeChangedSV, Dynamics_Gate_AttackTimeChangedSV);
            SvMap.Add(DynamicsSvIds.Dynamics_Gate_ReleaseTimeChangedSV, Dynamics_Gate_ReleaseTimeChangedSV);
            SvMap.Add(DynamicsSvIds.Dynamics_Gate_HoldTimeChangedSV, Dynamics_Gate_HoldTimeChangedSV);
            SvMap.Add(DynamicsSvIds.Dynamics_Gate_ThresholdChangedSV, Dynamics_Gate_ThresholdChangedSV);
            SvMap.Add(DynamicsSvIds.Dynamics_Gate_DepthChangedSV, Dynamics_Gate_DepthChangedSV);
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
            SvMap.Add(DynamicsSvIds.Dynamics_Gate_RMSStatusSV, Dynamics_Gate_RMSStatusSV);
            SvMap.Add(DynamicsSvIds.Dynamics_Gate_InOutStatusSV, Dynamics_Gate_InOutStatusSV);
            SvMap.Add(DynamicsSvIds.Dynamics_Gate_AttackTimeStatusSV, Dynamics_Gate_AttackTimeStatusSV);
            SvMap.Add(DynamicsSvIds.Dynamics_Gate_ReleaseTimeStatusSV, Dynamics_Gate_ReleaseTimeStatusSV);
            SvMap.Add(DynamicsSvIds.Dynamics_Gate_HoldTimeStatusSV, Dynamics_Gate_HoldTimeStatusSV);
            SvMap.Add(DynamicsSvIds.Dynamics_Gate_ThresholdStatusSV, Dynamics_Gate_ThresholdStatusSV);
            SvMap.Add(DynamicsSvIds.Dynamics_Gate_DepthStatusSV, Dynamics_Gate_DepthStatusSV);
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
        

           
         

            // This loop runs after every Add, so all 47 variables, Changed and Status alike, get
            // this object as their Parent. It walks SvMap rather than the fields, so a variable
            // left out of SvMap would get no Parent.
            foreach (KeyValuePair<DynamicsSvIds, StateVars> pair in SvMap)
            {
                StateVars sv = pair.Value;
                sv.Parent = this;
            }
        }


        /// <summary>
        /// This value indexes SystemInputChannelNames when the ChannelName control refreshes. It
        /// must be a valid index at that moment, or the update throws on the UI thread.
        /// </summary>
        public int CurrentStripIndex { get; set; }

        /// <summary>
        /// Bound or unbond dynamic object to the channel 
        /// </summary>
        public AssignmentSet SingleDynamicsAssignementSet
        {
            // This is a plain pass-through to the private field with no checks, so null can be
            // stored and read back.
            get { return AssChannelIpDynamics; }
            set { AssChannelIpDynamics = value; }
        }
        #endregion




        /// <summary>
        /// Entry dynamic object  point  message 
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        public override ushort EntryPointMessage(Message message)
        {
            // The UserControl cast, the handler call and the queuing all run inside one try. Any
            // exception is logged with this object's Name, and the method still returns 0. The
            // queued refresh runs later and falls outside this try.
            try
            {
                //parse message for this object only
                if (message.MessageType == Message.eMsgType.DataMsg)
                {
                    // For a DataMsg the order is decode, then reply handler, then refresh. This
                    // order lets the handler and the refresh both see the newly decoded value.
                    ushort SvParamID = message.SvParamID;
                    StateVars Sv;
                    // An ID with no SvMap entry leaves Sv null, and that null is still passed to
                    // DecodeMessage.
                    SvMap.TryGetValue((DynamicsObj.DynamicsSvIds)SvParamID, out Sv);
                    this.DecodeMessage(message, Sv);

                    CommandHandler svFunctionHandler;
                    // Only the eight switch Status IDs have handlers. For example, a
                    // Dynamics_Gate_InOutStatusSV (31) reply decoding to 1 sets
                    // Dynamics_Gate_InOutChangedSV to 0 before the refresh is queued.
                    SvFunctionMap.TryGetValue((DynamicsObj.DynamicsSvIds)SvParamID, out svFunctionHandler);
                    if (svFunctionHandler != null) //if there is one, invoke it.
                    {
                        svFunctionHandler((DynamicsObj.DynamicsSvIds)SvParamID);
                    }

                    Object WndObj;
                    // A missing entry gives null and skips the refresh. That happens for every
                    // Changed ID, and for every ID before MapSVIdsToWndObjMap has run.
                    WindObjMap.TryGetValue((DynamicsObj.DynamicsSvIds)SvParamID, out WndObj);

                    // A mapped value that is not a UserControl throws InvalidCastException here,
                    // and the catch below logs it.
                    UserControl GUIUpdateObj = (UserControl)WndObj;
                    Int32 ObjType = this.ObjType;
                    // BeginInvoke queues the update on the control's UI thread and returns at
                    // once. UpdateSingleDynamicsControl reads the variable's Data when it actually
                    // runs, so two quick messages for one ID can both display the later value.
                    if (GUIUpdateObj != null)
                    {
                        // Dispatch to main UI thread.
                        GUIUpdateObj.Dispatcher.BeginInvoke(new UpdateSingleDynamicsStatus(UpdateSingleDynamicsControl), GUIUpdateObj, ObjType, (DynamicsObj.DynamicsSvIds)SvParamID);
                    }
                }
                else if (message.MessageType == Message.eMsgType.DataFloatMsg)
                {
                    // A DataFloatMsg takes the same decode-and-refresh path but never consults
                    // SvFunctionMap. Switch handlers therefore do not run for float messages.
                    ushort SvParamID = message.SvParamID;
                    StateVars Sv;
                    SvMap.TryGetValue((DynamicsObj.DynamicsSvIds)SvParamID, out Sv);
                    this.DecodeMessage(message, Sv);

                    Object WndObj;
                    WindObjMap.TryGetValue((DynamicsObj.DynamicsSvIds)SvParamID, out WndObj);

                    UserControl GUIUpdateObj = (UserControl)WndObj;
                    // ObjType is read here only to be passed along with the control and ID to the
                    // queued update.
                    Int32 ObjType = this.ObjType;
                    if (GUIUpdateObj != null)
                    {
                        // Dispatch to main UI thread.
                        GUIUpdateObj.Dispatcher.BeginInvoke(new UpdateSingleDynamicsStatus(UpdateSingleDynamicsControl), GUIUpdateObj, ObjType, (DynamicsObj.DynamicsSvIds)SvParamID);
                    }
                }
                else
                {
                    //process all other messages in the base surface obhect
                    base.EntryPointMessage(message);	//Object specific
                }
            }
            catch (Exception ex)
            {
                // This first log line reports a missing state variable whatever the exception
                // actually was; the next line carries the full exception text.
                Logger.Write(string.Format("Can't find SV in this Dynamics object {0}", this.Name), ClassSettings.Default.ProcessName);
                Logger.Write(string.Format(ex.ToString(), new object[0]), ClassSettings.Default.ProcessName);
            }

            // The method always returns 0, so callers cannot tell a handled message from a logged
            // failure by the return value.
            return 0;
        }


        /// <summary>
        /// Get state variables by it's ID.
        /// </summary>
        /// <param name="SvNumber">state variable ID</param>
        /// <returns></returns>
        public override StateVars getSV(ushort SvNumber)
        {
            // The method returns the variable for any ID registered in the constructor. An
            // undefined ID writes a log line and returns null, so callers must check the result.
            StateVars sv = null;
            SvMap.TryGetValue((DynamicsObj.DynamicsSvIds)SvNumber, out sv);
            if (sv == null)
            {
                Logger.Write(string.Format("Can't find SV ", new object[0]), ClassSettings.Default.ProcessName);
            };
            return sv;
        }

        /// <summary>
        /// Process hardware event on dynamic object 
        /// </summary>
        /// <param name="DataBlock"></param>
        /// <param name="HardwareEvent"></param>
        public override void HardwareEvent(byte[] DataBlock, BaseObject.HardwareEventIds HardwareEvent)
        {
            // Only the eight button events below are handled; any other event leaves the switch
            // with no effect. HardwareEvent has no try, so an exception in a case goes back to the
            // caller.
            switch (HardwareEvent)
            {
                // Knee button: if the last Knee Status reply was 1,
                // Dynamics_Compressor_KneeChangedSV now holds 0, so this press notifies
                // subscribers with 0.
                case HardwareEventIds.BTN_E4_DYNAMICS_COMP_KNEE:
                    {
                        StateVars sv;
                        SvMap.TryGetValue(DynamicsSvIds.Dynamics_Compressor_KneeChangedSV, out sv);
                        StateVarsSwitch svSwitch = (StateVarsSwitch)sv;

                        // The lookup finds the Changed switch the constructor registered.
                        // Subscribers are notified with whatever value processSwitchReturn last
                        // left in it, or the starting 0 if no reply has come yet.
                        sv.NotifySubscriber();
                        break;
                    }
                // Compressor In/Out button: it pairs with Dynamics_Compressor_InOutStatusSV
                // replies, which set the value notified here.
                case HardwareEventIds.BTN_E3_DYNAMICS_COMP_INOUT:
                    {
                        StateVars sv;
                        SvMap.TryGetValue(DynamicsSvIds.Dynamics_Compressor_InOutChangedSV, out sv);
                        StateVarsSwitch svSwitch = (StateVarsSwitch)sv;

                        sv.NotifySubscriber();
                        break;
                    }
                // Compressor RMS button: with no RMS reply received yet, the Changed switch still
                // holds its starting 0.
                case HardwareEventIds.BTN_E1_DYNAMICS_COMP_RMS:
                    {
                        StateVars sv;
                        SvMap.TryGetValue(DynamicsSvIds.Dynamics_Compressor_RMSChangedSV, out sv);
                        StateVarsSwitch svSwitch = (StateVarsSwitch)sv;

                        sv.NotifySubscriber();
                        break;
                    }
                // Side-chain In/Out button: it notifies Dynamics_SideChain_InOutChangedSV, the
                // value the ID 27 reply handler last wrote.
                case HardwareEventIds.BTN_D3_SIDECHAIN_INOUT:
                    {
                        StateVars sv;
                        SvMap.TryGetValue(DynamicsSvIds.Dynamics_SideChain_InOutChangedSV, out sv);
                        StateVarsSwitch svSwitch = (StateVarsSwitch)sv;

                        sv.NotifySubscriber();
                        break;
                    }
                // High Shelf button: it pairs with Status ID 29 through processSwitchReturn.
                case HardwareEventIds.BTN_D4_SIDECHAIN_HIGH_SHELF:
                    {
                        StateVars sv;
                        SvMap.TryGetValue(DynamicsSvIds.Dynamics_SideChain_HIGH_ShelfChangedSV, out sv);
                        StateVarsSwitch svSwitch = (StateVarsSwitch)sv;

                        sv.NotifySubscriber();
                        break;
                    }
                // Gate In/Out button: it pairs with Status ID 31 through processSwitchReturn.
                case HardwareEventIds.BTN_B3_GATE_INOUT:
                    {
                        StateVars sv;
                        SvMap.TryGetValue(DynamicsSvIds.Dynamics_Gate_InOutChangedSV, out sv);
                        StateVarsSwitch svSwitch = (StateVarsSwitch)sv;

                        sv.NotifySubscriber();
                        break;
                    }
                // Shelf button: it pairs with Status ID 28 through processSwitchReturn.
                case HardwareEventIds.BTN_D1_SIDECHAIN_SHELF:
                    {
                        StateVars sv;
                        SvMap.TryGetValue(DynamicsSvIds.Dynamics_SideChain_ShelfChangedSV, out sv);
                        StateVarsSwitch svSwitch = (StateVarsSwitch)sv;

                        sv.NotifySubscriber();
                        break;
                    }
                // Gate RMS button: it pairs with Status ID 30 through processSwitchReturn.
                case HardwareEventIds.BTN_B2_GATE_RMS:
                    {
                        StateVars sv;
                        SvMap.TryGetValue(DynamicsSvIds.Dynamics_Gate_RMSChangedSV, out sv);

                        StateVarsSwitch svSwitch = (StateVarsSwitch)sv;

                        sv.NotifySubscriber();
                        break;
                    }
            }
        }

        /// <summary>
        /// Binds the Status variables to controls in the given window. The window must be a
        /// DynamicsExtended or the first cast throws. Clear runs first because Add throws on keys
        /// already present when a window is rebound. Only ChannelName and the Status IDs are
        /// mapped, so replies for Changed IDs never refresh the screen. All Status IDs
        /// share one large control, and UpdateSingleDynamicsControl picks the
        /// property to set by ID.
        /// </summary>
        public void MapSVIdsToWndObjMap(Window wnd)
        {
            // The window is kept for UpdateSingleDynamicsControl, which casts it back to
            // DynamicsExtended to write lblIG when the channel name refreshes.
            dynamics_wnd = wnd;
            WindObjMap.Clear();

            // ChannelNameText must be both a UserControl, because EntryPointMessage casts to that,
            // and a TextControl, because the ChannelName refresh casts to that.
            WindObjMap.Add(DynamicsSvIds.ChannelName, ((DynamicsExtended)wnd).ChannelNameText);

            // DynamicsLargeCtrl must be a DynamicsControlLarge, the type every Status case in
            // UpdateSingleDynamicsControl casts to. The gate, compressor and side-chain groups
            // together map all 23 Status IDs.
            WindObjMap.Add(DynamicsSvIds.Dynamics_Gate_AttackTimeStatusSV, ((DynamicsExtended)wnd).DynamicsLargeCtrl);
            WindObjMap.Add(DynamicsSvIds.Dynamics_Gate_HoldTimeStatusSV, ((DynamicsExtended)wnd).DynamicsLargeCtrl);
            WindObjMap.Add(DynamicsSvIds.Dynamics_Gate_ReleaseTimeStatusSV, ((DynamicsExtended)wnd).DynamicsLargeCtrl);
            WindObjMap.Add(DynamicsSvIds.Dynamics_Gate_RMSStatusSV, ((DynamicsExtended)wnd).DynamicsLargeCtrl);
            WindObjMap.Add(DynamicsSvIds.Dynamics_Gate_InOutStatusSV, ((DynamicsExtended)wnd).DynamicsLargeCtrl);
            WindObjMap.Add(DynamicsSvIds.Dynamics_Gate_DepthStatusSV, ((DynamicsExtended)wnd).DynamicsLargeCtrl);
            WindObjMap.Add(DynamicsSvIds.Dynamics_Gate_ThresholdStatusSV, ((DynamicsExtended)wnd).DynamicsLargeCtrl);

            // The compressor group maps ten Status IDs, including Vintage.
            WindObjMap.Add(DynamicsSvIds.Dynamics_Compressor_ReleaseTimeStatusSV, ((DynamicsExtended)wnd).DynamicsLargeCtrl);
            WindObjMap.Add(DynamicsSvIds.Dynamics_Compressor_AttackTimeStatusSV, ((DynamicsExtended)wnd).DynamicsLargeCtrl);
            WindObjMap.Add(DynamicsSvIds.Dynamics_Compressor_HoldTimeStatusSV, ((DynamicsExtended)wnd).DynamicsLargeCtrl);
            WindObjMap.Add(DynamicsSvIds.Dynamics_Compressor_MakeUpGainStatusSV, ((DynamicsExtended)wnd).DynamicsLargeCtrl);
            WindObjMap.Add(DynamicsSvIds.Dynamics_Compressor_RMSStatusSV, ((DynamicsExtended)wnd).DynamicsLargeCtrl);
            WindObjMap.Add(DynamicsSvIds.Dynamics_Compressor_InOutStatusSV, ((DynamicsExtended)wnd).DynamicsLargeCtrl);
            WindObjMap.Add(DynamicsSvIds.Dynamics_Compressor_ThresholdLevelStatusSV, ((DynamicsExtended)wnd).DynamicsLargeCtrl);
            WindObjMap.Add(DynamicsSvIds.Dynamics_Compressor_VintageStatusSV, ((DynamicsExtended)wnd).DynamicsLargeCtrl);
            WindObjMap.Add(DynamicsSvIds.Dynamics_Compressor_KneeStatusSV, ((DynamicsExtended)wnd).DynamicsLargeCtrl);
            WindObjMap.Add(DynamicsSvIds.Dynamics_Compressor_RatioStatusSV, ((DynamicsExtended)wnd).DynamicsLargeCtrl);

            // The side-chain group maps six Status IDs, completing the 23.
            WindObjMap.Add(DynamicsSvIds.Dynamics_SideChain_FreqStatusSV, ((DynamicsExtended)wnd).DynamicsLargeCtrl);
            WindObjMap.Add(DynamicsSvIds.Dynamics_SideChain_CutBoostStatusSV, ((DynamicsExtended)wnd).DynamicsLargeCtrl);
            WindObjMap.Add(DynamicsSvIds.Dynamics_SideChain_QStatusSV, ((DynamicsExtended)wnd).DynamicsLargeCtrl);
            WindObjMap.Add(DynamicsSvIds.Dynamics_SideChain_InOutStatusSV, ((DynamicsExtended)wnd).DynamicsLargeCtrl);
            WindObjMap.Add(DynamicsSvIds.Dynamics_SideChain_ShelfStatusSV, ((DynamicsExtended)wnd).DynamicsLargeCtrl);
            WindObjMap.Add(DynamicsSvIds.Dynamics_SideChain_HIGH_ShelfStatusSV, ((DynamicsExtended)wnd).DynamicsLargeCtrl);

        }



        #region "Command Functions"


        /// <summary>
        /// EntryPointMessage calls this after a switch Status reply is decoded. It reads that
        /// Status switch and writes the opposite value into the matching Changed switch: a status
        /// of 1 gives 0, and any other value, 0 included, gives 1. HardwareEvent later notifies
        /// that Changed switch, so each button press requests the state opposite to the last
        /// report.
        /// </summary>
        public void processSwitchReturn(DynamicsObj.DynamicsSvIds SvID)
        {
            // An SvID with no case does nothing. A failed cast or missing variable throws, is
            // logged below, and leaves the Changed value as it was.
            try
            {
                StateVars sv;
                switch (SvID)
                {
                    // The Status switch is read back through SvMap, while the Changed switch is
                    // written through its field. Both refer to objects the constructor created and
                    // registered.
                    case DynamicsSvIds.Dynamics_Compressor_RMSStatusSV:
                        {
                            SvMap.TryGetValue(DynamicsSvIds.Dynamics_Compressor_RMSStatusSV, out sv);
                            StateVarsSwitch svSwitch = (StateVarsSwitch)sv;

                            // For example, a Compressor RMS reply decoding to 1 sets
                            // Dynamics_Compressor_RMSChangedSV to 0, and a reply of 0 sets it to
                            // 1.
                            if (svSwitch.Data == 1)
                            {
                                Dynamics_Compressor_RMSChangedSV.Data = 0;
                            }
                            else
                            {
                                Dynamics_Compressor_RMSChangedSV.Data = 1;
                            }
                        }
                        break;
                    case DynamicsSvIds.Dynamics_Compressor_KneeStatusSV:
                        {
                            SvMap.TryGetValue(DynamicsSvIds.Dynamics_Compressor_KneeStatusSV, out sv);
                            StateVarsSwitch svSwitch = (StateVarsSwitch)sv;

                            if (svSwitch.Data == 1)
                            {
                                Dynamics_Compressor_KneeChangedSV.Data = 0;
                            }
                            else
                            {
                                Dynamics_Compressor_KneeChangedSV.Data = 1;
                            }
                            break;
                        }
                    // This case runs only when processSwitchReturn is called directly with the
                    // Vintage Status ID, because SvFunctionMap holds no entry for that ID.
                    case DynamicsSvIds.Dynamics_Compressor_VintageStatusSV:
                        {
                            SvMap.TryGetValue(DynamicsSvIds.Dynamics_Compressor_VintageStatusSV, out sv);
                            StateVarsSwitch svSwitch = (StateVarsSwitch)sv;

                            if (svSwitch.Data == 1)
                            {
                                Dynamics_Compressor_VintageChangedSV.Data = 0;
                            }
                            else
                            {
                                Dynamics_Compressor_VintageChangedSV.Data = 1;
                            }
                            break;
                        }
                    case DynamicsSvIds.Dynamics_Compressor_InOutStatusSV:
                        {
                            SvMap.TryGetValue(DynamicsSvIds.Dynamics_Compressor_InOutStatusSV, out sv);
                            StateVarsSwitch svSwitch = (StateVarsSwitch)sv;

                            if (svSwitch.Data == 1)
                            {
                                Dynamics_Compressor_InOutChangedSV.Data = 0;
                            }
                            else
                            {
                                Dynamics_Compressor_InOutChangedSV.Data = 1;
                            }
                            break;
                        }
                    case DynamicsSvIds.Dynamics_SideChain_InOutStatusSV:
                        {
                            SvMap.TryGetValue(DynamicsSvIds.Dynamics_SideChain_InOutStatusSV, out sv);
                            StateVarsSwitch svSwitch = (StateVarsSwitch)sv;

                            if (svSwitch.Data == 1)
                            {
                                Dynamics_SideChain_InOutChangedSV.Data = 0;
                            }
                            else
                            {
                                Dynamics_SideChain_InOutChangedSV.Data = 1;
                            }
                            break;
                        }
                    case DynamicsSvIds.Dynamics_SideChain_HIGH_ShelfStatusSV:
                        {
                            SvMap.TryGetValue(DynamicsSvIds.Dynamics_SideChain_HIGH_ShelfStatusSV, out sv);
                            StateVarsSwitch svSwitch = (StateVarsSwitch)sv;

                            if (svSwitch.Data == 1)
                            {
                                Dynamics_SideChain_HIGH_ShelfChangedSV.Data = 0;
                            }
                            else
                            {
                                Dynamics_SideChain_HIGH_ShelfChangedSV.Data = 1;
                            }
                            break;
                        }
                    case DynamicsSvIds.Dynamics_Gate_InOutStatusSV:
                        {
                            SvMap.TryGetValue(DynamicsSvIds.Dynamics_Gate_InOutStatusSV, out sv);
                            StateVarsSwitch svSwitch = (StateVarsSwitch)sv;

                            if (svSwitch.Data == 1)
                            {
                                Dynamics_Gate_InOutChangedSV.Data = 0;
                            }
                            else
                            {
                                Dynamics_Gate_InOutChangedSV.Data = 1;
                            }
                            break;
                        }
                    case DynamicsSvIds.Dynamics_SideChain_ShelfStatusSV:
                        {
                            SvMap.TryGetValue(DynamicsSvIds.Dynamics_SideChain_ShelfStatusSV, out sv);
                            StateVarsSwitch svSwitch = (StateVarsSwitch)sv;

                            if (svSwitch.Data == 1)
                            {
                                Dynamics_SideChain_ShelfChangedSV.Data = 0;
                            }
                            else
                            {
                                Dynamics_SideChain_ShelfChangedSV.Data = 1;
                            }
                            break;
                        }
                    case DynamicsSvIds.Dynamics_Gate_RMSStatusSV:
                        {
                            SvMap.TryGetValue(DynamicsSvIds.Dynamics_Gate_RMSStatusSV, out sv);
                            StateVarsSwitch svSwitch = (StateVarsSwitch)sv;

                            if (svSwitch.Data == 1)
                            {
                                Dynamics_Gate_RMSChangedSV.Data = 0;
                            }
                            else
                            {
                                Dynamics_Gate_RMSChangedSV.Data = 1;
                            }
                            break;
                        }
                    // Gate time, threshold and depth IDs are accepted and change nothing; none of
                    // them is bound to this method in SvFunctionMap.
                    case DynamicsSvIds.Dynamics_Gate_AttackTimeStatusSV:
                        break;

                    case DynamicsSvIds.Dynamics_Gate_ReleaseTimeStatusSV:
                        break;

                    case DynamicsSvIds.Dynamics_Gate_HoldTimeStatusSV:
                        break;

                    case DynamicsSvIds.Dynamics_Gate_ThresholdStatusSV:
                        break;

                    case DynamicsSvIds.Dynamics_Gate_DepthStatusSV:
                        break;
                }
            }
            catch (Exception ex)
            {
                Logger.Write(string.Format(ex.ToString(), new object[0]), ClassSettings.Default.ProcessName);
            }
        }




        #endregion //"Command Functions"


        #region "GUI Callbacks"
        /// <summary>
        /// The parameters match, in order, the three arguments EntryPointMessage hands to
        /// BeginInvoke.
        /// </summary>
        private delegate void UpdateSingleDynamicsStatus(UserControl r, int objtype, DynamicsObj.DynamicsSvIds SvID);
        /// <summary>
        /// This runs on the UI thread through BeginInvoke. It casts r to the control type the ID
        /// expects and copies the current Status value onto it. IDs with no case, including every
        /// Changed ID, do nothing. Exceptions here are not caught by EntryPointMessage, which has
        /// already returned.
        /// </summary>
        private void UpdateSingleDynamicsControl(UserControl r, int objtype, DynamicsObj.DynamicsSvIds SvID)
        {
            switch (SvID)
            {
                case DynamicsSvIds.ChannelName:
                    {
                        // For ChannelName, r must be a TextControl; MapSVIdsToWndObjMap maps this
                        // ID to ChannelNameText.
                        TextControl uc = (TextControl)r;
                        // The name shown is read from ChannelSV when the update runs, not taken
                        // from the message itself.
                        String inputName = ChannelSV.Data.ToString();


                        //"EDIT Dynamics "
                        uc.Content = inputName;

                        // Will also change "EDIT Compressor " widget to input channel name.
                        String SystemInputChannelName = SystemInputChannelNames[CurrentStripIndex];
                        // This drops the first six characters of the system name, so "Input 12"
                        // becomes "12" and the label reads "12 - ". A name shorter than six
                        // characters throws ArgumentOutOfRangeException. A name of exactly six
                        // characters leaves an empty string, and the label keeps its previous
                        // text.
                        String systemInputChannelPrefix = SystemInputChannelName.Remove(0, 6);
                        if (!String.IsNullOrEmpty(systemInputChannelPrefix))
                            ((DynamicsExtended)dynamics_wnd).lblIG.Text = systemInputChannelPrefix + " - ";

                        break;
                    }

                //
                ///// COMPRESSOR
                ///
                case DynamicsSvIds.Dynamics_Compressor_InOutStatusSV:
                    {
                        // Switch values are passed to the control as int; threshold, ratio, times,
                        // gains, frequency and Q are passed as Single.
                        DynamicsControlLarge uc = (DynamicsControlLarge)r;
                        uc.Compressor_InOut_Value = (int)Dynamics_Compressor_InOutStatusSV.Data;
                        break;
                    }
                case DynamicsSvIds.Dynamics_Compressor_KneeStatusSV:
                    {
                        DynamicsControlLarge uc = (DynamicsControlLarge)r;
                        // The knee state is shown as reported, not as the inverse held in the
                        // Changed switch.
                        uc.Compressor_Knee_Value = (int)Dynamics_Compressor_KneeStatusSV.Data;
                        break;
                    }

                case DynamicsSvIds.Dynamics_Compressor_VintageStatusSV:
                    {
                        DynamicsControlLarge uc = (DynamicsControlLarge)r;
                        // The vintage value is passed as int, like the on/off switches.
                        uc.Compressor_Vintage_Value = (int)Dynamics_Compressor_VintageStatusSV.Data;
                        break;
                    }
                case DynamicsSvIds.Dynamics_Compressor_RMSStatusSV:
                    {
                        DynamicsControlLarge uc = (DynamicsControlLarge)r;
                        uc.Compressor_RMS_Value = (int)Dynamics_Compressor_RMSStatusSV.Data;
                        break;
                    }

                case DynamicsSvIds.Dynamics_Compressor_ThresholdLevelStatusSV:
                    {
                        DynamicsControlLarge uc = (DynamicsControlLarge)r;
                        // The compressor threshold reaches the control as a Single read from the
                        // Status variable.
                        uc.Compressor_ThresholdLevel_Value = (Single)Dynamics_Compressor_ThresholdLevelStatusSV.Data;
                        break;
                    }
                case DynamicsSvIds.Dynamics_Compressor_RatioStatusSV:
                    {
                        DynamicsControlLarge uc = (DynamicsControlLarge)r;
                        uc.Compressor_Ratio_Value = (Single)Dynamics_Compressor_RatioStatusSV.Data;
                        break;
                    }
                case DynamicsSvIds.Dynamics_Compressor_AttackTimeStatusSV:
                    {
                        DynamicsControlLarge uc = (DynamicsControlLarge)r;
                        uc.Compressor_AttackTime_Value = (Single)Dynamics_Compressor_AttackTimeStatusSV.Data;
                        break;
                    }
                case DynamicsSvIds.Dynamics_Compressor_ReleaseTimeStatusSV:
                    {
                        DynamicsControlLarge uc = (DynamicsControlLarge)r;
                        uc.Compressor_ReleaseTime_Value = (Single)Dynamics_Compressor_ReleaseTimeStatusSV.Data;
                        break;
                    }
                case DynamicsSvIds.Dynamics_Compressor_HoldTimeStatusSV:
                    {
                        DynamicsControlLarge uc = (DynamicsControlLarge)r;
                        uc.Compressor_HoldTime_Value = (Single)Dynamics_Compressor_HoldTimeStatusSV.Data;
                        break;
                    }
                case DynamicsSvIds.Dynamics_Compressor_MakeUpGainStatusSV:
                    {
                        DynamicsControlLarge uc = (DynamicsControlLarge)r;
                        uc.Compressor_MakeUpGain_Value = (Single)Dynamics_Compressor_MakeUpGainStatusSV.Data;
                        break;
                    }

                /// GATE
                case DynamicsSvIds.Dynamics_Gate_AttackTimeStatusSV:
                    {
                        DynamicsControlLarge uc = (DynamicsControlLarge)r;
                        // The gate cases write to the same DynamicsControlLarge instance as the
                        // compressor cases, each setting its own property.
                        uc.Gate_AttackTime_Value = (Single)Dynamics_Gate_AttackTimeStatusSV.Data;
                        break;
                    }
                case DynamicsSvIds.Dynamics_Gate_HoldTimeStatusSV:
                    {
                        DynamicsControlLarge uc = (DynamicsControlLarge)r;
                        uc.Gate_HoldTime_Value = (Single)Dynamics_Gate_HoldTimeStatusSV.Data;
                        break;
                    }
                case DynamicsSvIds.Dynamics_Gate_ReleaseTimeStatusSV:
                    {
                        DynamicsControlLarge uc = (DynamicsControlLarge)r;
                        uc.Gate_ReleaseTime_Value = (Single)Dynamics_Gate_ReleaseTimeStatusSV.Data;
                        break;
                    }
                case DynamicsSvIds.Dynamics_Gate_RMSStatusSV:
                    {
                        DynamicsControlLarge uc = (DynamicsControlLarge)r;
                        uc.Gate_RMS_Value = (int)Dynamics_Gate_RMSStatusSV.Data;
                        break;
                    }
                case DynamicsSvIds.Dynamics_Gate_InOutStatusSV:
                    {
                        DynamicsControlLarge uc = (DynamicsControlLarge)r;
                        uc.Gate_InOut_Value = (int)Dynamics_Gate_InOutStatusSV.Data;
                        break;
                    }
                case DynamicsSvIds.Dynamics_Gate_DepthStatusSV:
                    {
                        DynamicsControlLarge uc = (DynamicsControlLarge)r;
                        // Gate depth is the only gain value converted to Int32 rather than Single
                        // before it is set.
                        uc.Gate_Depth_Value = (Int32)Dynamics_Gate_DepthStatusSV.Data;
                        break;
                    }
                case DynamicsSvIds.Dynamics_Gate_ThresholdStatusSV:
                    {
                        DynamicsControlLarge uc = (DynamicsControlLarge)r;
                        uc.Gate_Threshold_Value = (Single)Dynamics_Gate_ThresholdStatusSV.Data;
                        break;
                    }


                //
                ///// SIDE CHAIN
                ///
                case DynamicsSvIds.Dynamics_SideChain_InOutStatusSV:
                    {
                        DynamicsControlLarge uc = (DynamicsControlLarge)r;
                        // The side-chain In/Out state is shown as reported by Status ID 27.
                        uc.SideChain_InOut_Value = (int)Dynamics_SideChain_InOutStatusSV.Data;
                        break;
                    }
                case DynamicsSvIds.Dynamics_SideChain_FreqStatusSV:
                    {
                        DynamicsControlLarge uc = (DynamicsControlLarge)r;
                        // The side-chain frequency is shown from Status ID 24 as a Single.
                        uc.SideChain_FreqSV_Value = (Single)Dynamics_SideChain_FreqStatusSV.Data;
                        break;
                    }
                case DynamicsSvIds.Dynamics_SideChain_ShelfStatusSV:
                    {
                        DynamicsControlLarge uc = (DynamicsControlLarge)r;
                        uc.SideChain_Shelf_Value = (int)Dynamics_SideChain_ShelfStatusSV.Data;
                        break;
                    }
                case DynamicsSvIds.Dynamics_SideChain_HIGH_ShelfStatusSV:
                    {
                        DynamicsControlLarge uc = (DynamicsControlLarge)r;
                        uc.SideChain_HIGH_Shelf_Value = (int)Dynamics_SideChain_HIGH_ShelfStatusSV.Data;
                        break;
                    }
                case DynamicsSvIds.Dynamics_SideChain_CutBoostStatusSV:
                    {
                        DynamicsControlLarge uc = (DynamicsControlLarge)r;
                        // Cut/boost is shown from Status ID 25 as a Single.
                        uc.SideChain_CutBoost_Value = (Single)Dynamics_SideChain_CutBoostStatusSV.Data;
                        break;
                    }
                case DynamicsSvIds.Dynamics_SideChain_QStatusSV:
                    {
                        DynamicsControlLarge uc = (DynamicsControlLarge)r;
                        // Q is shown from Status ID 26 as a Single.
                        uc.SideChain_Q_Value = (Single)Dynamics_SideChain_QStatusSV.Data;
                        break;
                    }
            }
        }

        #endregion //"GUI Callbacks"

        /// <summary>
        /// This array holds 16 input-channel IDs, and BTN_ENC_E7_DYNAMICS_COMP_RMS appears at both
        /// index 0 and index 15. DynamicsEncoderReset, DynamicEncoderModes and DynamicMinMax also
        /// have 16 entries each. Keep the counts equal when editing any of them.
        /// </summary>
        public StateVariablesIds.StateVariableIDs.InputChannelSvIds[] DynamicsEncoder =
        {
            StateVariablesIds.StateVariableIDs.InputChannelSvIds.BTN_ENC_E7_DYNAMICS_COMP_RMS,
	        StateVariablesIds.StateVariableIDs.InputChannelSvIds.ENC_E3_DYNAMICS_COMP_ATTACK_TIME,		// Inc/Dec
	        StateVariablesIds.StateVariableIDs.InputChannelSvIds.ENC_E2_DYNAMICS_COMP_THRESHOLD,		// Inc/Dec
	        StateVariablesIds.StateVariableIDs.InputChannelSvIds.ENC_E4_DYNAMICS_COMP_RELEASE_TIME,	// Inc/Dec
	        StateVariablesIds.StateVariableIDs.InputChannelSvIds.ENC_E8_DYNAMICS_COMP_MAKE_UP_GAIN,	// Inc/Dec
	        StateVariablesIds.StateVariableIDs.InputChannelSvIds.ENC_F4_DYNAMICS_GATE_DEPTH,			// Inc/Dec
	        StateVariablesIds.StateVariableIDs.InputChannelSvIds.ENC_F2_DYNAMICS_GATE_ATTACK_TIME,		// Inc/Dec
	        StateVariablesIds.StateVariableIDs.InputChannelSvIds.ENC_F2_DYNAMICS_GATE_THRESHOLD,		// Inc/Dec
	        StateVariablesIds.StateVariableIDs.InputChannelSvIds.ENC_F3_DYNAMICS_GATE_RELEASE_TIME,	// Inc/Dec
	        StateVariablesIds.StateVariableIDs.InputChannelSvIds.BTN_ENC_E5_DYNAMICS_COMP_KNEE,	// Encoder Push
	        StateVariablesIds.StateVariableIDs.InputChannelSvIds.ENC_E6_DYNAMICS_COMP_RATIO,			// Inc/Dec
	        StateVariablesIds.StateVariableIDs.InputChannelSvIds.BTN_ENC_E6_DYNAMICS_COMP_VINTAGE,	// Encoder Push
	        StateVariablesIds.StateVariableIDs.InputChannelSvIds.ENC_F5_DYNAMICS_GATE_HOLD_TIME,		// Inc/Dec
	        StateVariablesIds.StateVariableIDs.InputChannelSvIds.ENC_GN_SIDECHAIN_CO_GAIN,			// Inc/Dec
	        StateVariablesIds.StateVariableIDs.InputChannelSvIds.ENC_B1_SIDECHAIN_F1_FREQUENCY,			// Inc/Dec
	        StateVariablesIds.StateVariableIDs.InputChannelSvIds.BTN_ENC_E7_DYNAMICS_COMP_RMS,	// Encoder Push
        };

        /// <summary>
        /// Entry i here is the RESET_ form of DynamicsEncoder[i], including the repeated COMP_RMS
        /// entry at indexes 0 and 15.
        /// </summary>
        public StateVariablesIds.StateVariableIDs.InputChannelSvIds[] DynamicsEncoderReset =
        {
            StateVariablesIds.StateVariableIDs.InputChannelSvIds.RESET_BTN_ENC_E7_DYNAMICS_COMP_RMS,
	        StateVariablesIds.StateVariableIDs.InputChannelSvIds.RESET_ENC_E3_DYNAMICS_COMP_ATTACK_TIME,
	        StateVariablesIds.StateVariableIDs.InputChannelSvIds.RESET_ENC_E2_DYNAMICS_COMP_THRESHOLD,
	        StateVariablesIds.StateVariableIDs.InputChannelSvIds.RESET_ENC_E4_DYNAMICS_COMP_RELEASE_TIME,
	        StateVariablesIds.StateVariableIDs.InputChannelSvIds.RESET_ENC_E8_DYNAMICS_COMP_MAKE_UP_GAIN,
	        StateVariablesIds.StateVariableIDs.InputChannelSvIds.RESET_ENC_F4_DYNAMICS_GATE_DEPTH,
	        StateVariablesIds.StateVariableIDs.InputChannelSvIds.RESET_ENC_F2_DYNAMICS_GATE_ATTACK_TIME,
	        StateVariablesIds.StateVariableIDs.InputChannelSvIds.RESET_ENC_F2_DYNAMICS_GATE_THRESHOLD,
	        StateVariablesIds.StateVariableIDs.InputChannelSvIds.RESET_ENC_F3_DYNAMICS_GATE_RELEASE_TIME,
	        StateVariablesIds.StateVariableIDs.InputChannelSvIds.RESET_BTN_ENC_E5_DYNAMICS_COMP_KNEE,
	        StateVariablesIds.StateVariableIDs.InputChannelSvIds.RESET_ENC_E6_DYNAMICS_COMP_RATIO,
	        StateVariablesIds.StateVariableIDs.InputChannelSvIds.RESET_BTN_ENC_E6_DYNAMICS_COMP_VINTAGE,
	        StateVariablesIds.StateVariableIDs.InputChannelSvIds.RESET_ENC_F5_DYNAMICS_GATE_HOLD_TIME,
	        StateVariablesIds.StateVariableIDs.InputChannelSvIds.RESET_ENC_GN_SIDECHAIN_CO_GAIN,
	        StateVariablesIds.StateVariableIDs.InputChannelSvIds.RESET_ENC_B1_SIDECHAIN_F1_FREQUENCY,
	        StateVariablesIds.StateVariableIDs.InputChannelSvIds.RESET_BTN_ENC_E7_DYNAMICS_COMP_RMS,
        };

        /// <summary>
        /// There are sixteen modes, one per position. Entry 9 (knee) uses EncSwModToggle and entry
        /// 11 (vintage) uses EncSwModVintage; the rest are min/max variants.
        /// </summary>
        public EncoderSwObj.EncoderModes[] DynamicEncoderModes =
        {
	        EncoderSwObj.EncoderModes.EncSwModMinMaxWrap,	// STATE_ENC_SW_DYNAMICS_COMP_RMS, 
	        EncoderSwObj.EncoderModes.EncSwModMinMaxWrap,    // STATE_ENC_SW_DYNAMICS_COMP_ATTACK_TIME,
	        EncoderSwObj.EncoderModes.EncSwModMinMax,		// STATE_ENC_SW_DYNAMICS_COMP_THRESHOLD, 
	        EncoderSwObj.EncoderModes.EncSwModMinMaxLog,    // STATE_ENC_SW_DYNAMICS_COMP_RELEASE_TIME 
	        EncoderSwObj.EncoderModes.EncSwModMinMaxLin,    // STATE_ENC_SW_DYNAMICS_COMP_MAKE_UP_GAIN
	        EncoderSwObj.EncoderModes.EncSwModMinMaxLinFine,    // STATE_ENC_SW_DYNAMICS_GATE_DEPTH, 
	        EncoderSwObj.EncoderModes.EncSwModMinMaxLogFine,    // STATE_ENC_SW_DYNAMICS_GATE_ATTACK_TIME
	        EncoderSwObj.EncoderModes.EncSwModMinMaxLogFine,	// STATE_ENC_SW_DYNAMICS_GATE_THRESHOLD, 
		    EncoderSwObj.EncoderModes.EncSwModMinMaxLin,		// STATE_ENC_SW_DYNAMICS_GATE_RELEASE_TIME, 
		    EncoderSwObj.EncoderModes.EncSwModToggle,	// STATE_ENC_SW_DYNAMICS_COMP_KNEE, 
		    EncoderSwObj.EncoderModes.EncSwModMinMaxLin,    // STATE_ENC_SW_DYNAMICS_COMP_RATIO
		    EncoderSwObj.EncoderModes.EncSwModVintage,	// STATE_ENC_SW_DYNAMICS_COMP_VINTAGE
		    EncoderSwObj.EncoderModes.EncSwModMinMaxLinFine,    // STATE_ENC_SW_DYNAMICS_GATE_HOLD_TIME, 
		    EncoderSwObj.EncoderModes.EncSwModMinMaxLogFine,		// STATE_ENC_SW_DYNAMICS_SIDECHAIN_CO_GAIN, 
		    EncoderSwObj.EncoderModes.EncSwModMinMaxWrap,    // STATE_ENC_SW_DYNAMICS_SIDECHAIN_F1_FREQUENCY
		    EncoderSwObj.EncoderModes.EncSwModMinMaxWrap		// STATE_ENC_SW_DYNAMICS_GATE_RMS, 
        };

        /// <summary>
        /// The sixteen {min, max} rows are read as DynamicMinMax[i, 0] and DynamicMinMax[i, 1]. Row
        /// 11 spans 0 to 4, the same span as the keys of the Vintage and RevVintage tables. Several
        /// rows hold -255.0f at both ends.
        /// </summary>
        public float[,] DynamicMinMax =
        {
            {-255.0f, -255.0f}, // 0 = DYNAMICS_BUTTON_COMP_RMS,
	        {-16.0f, 16.0f},    // 1 = DYNAMICS_ENCODER_COMP_ATTACK_TIME,
	        {20.0f, 20000.0f},  // 2 = DYNAMICS_ENCODER_COMP_THRESHOLD,
	        {-255.0f, -255.0f},	// 3 = DYNAMICS_ENCODER_COMP_RELEASE_TIME,
	        {-70.0f, 20.0f},    // 4 = DYNAMICS_ENCODER_COMP_MAKE_UP_GAIN,
	        {-255.0f, -255.0f},	// 5 = DYNAMICS_ENCODER_GATE_DEPTH,
	        {-255.0f, -255.0f},	// 6 = DYNAMICS_ENCODER_GATE_ATTACK_TIME,
	        {-255.0f, -255.0f},	// 7 = DYNAMICS_ENCODER_GATE_THRESHOLD,
	        {-80.0f, 0.0f},     // 8 = DYNAMICS_ENCODER_GATE_RELEASE_TIME,
	        {-255.0f, -255.0f},	// 9 = DYNAMICS_BUTTON_COMP_KNEE,
	        {-70.0f, 20.0f},    // 10 = DYNAMICS_ENCODER_COMP_RATIO,
	        {0.0f, 4.0f},       // 11 = DYNAMICS_BUTTON_COMP_VINTAGE, - Normal (0), Bluesy (2), Punchy (4)
	        {-255.0f, -255.0f},	// 12 = DYNAMICS_ENCODER_GATE_HOLD_TIME,
	        {-255.0f, -255.0f},	// 13 = DYNAMICS_ENCODER_SIDECHAIN_CO_GAIN,
	        {0.0f, 20.0f},      // 14 = DYNAMICS_ENCODER_SIDECHAIN_F1_FREQUENCY,
	        {-255.0f, -255.0f}	// 15 = DYNAMICS_BUTTON_GATE_F1_RMS,

        };

        #region "Private Members"
        /// <summary>
        /// This field holds the device manager given to the constructor, which is the only place in
        /// this class that assigns it.
        /// </summary>
        private DeviceManager MyDm;

        #endregion //"Private Members"


    }
}
