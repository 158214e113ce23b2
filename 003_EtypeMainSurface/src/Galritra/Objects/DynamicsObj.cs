/*
 * Keeps the dynamics settings of one input strip as state variables: side-chain filter, gate and
 * compressor. It moves their values between device messages, hardware button events and a WPF
 * window. Each parameter has a Changed and a Status state variable, registered in SvMap under a
 * DynamicsSvIds key whose number is the SvParamID that incoming messages carry. EntryPointMessage
 * decodes a message into the matching state variable, runs any SvFunctionMap handler for CHANGED
 * messages, and queues a refresh of the control that WindObjMap links to that key.
 * processSwitchReturn writes the opposite of a new switch Status into its Changed twin, and
 * HardwareEvent notifies subscribers of a Changed switch. MapSVIdsToWndObjMap must be called with
 * the window before any control can be refreshed, because until then WindObjMap is empty.
 */
using System;
using System.Collections.Generic;
using System.Timers;
using System.Windows.Controls;
using System.Xml.Linq;

using Microsoft.Practices.EnterpriseLibrary.Logging;
using System.Xml.XPath;

using Galritra.Messages;
using Galritra.Objects.StateVariablesIds;
using Microsoft.Surface.Presentation;
using Etype_MainSurface;
using MelriRa.Properties;

namespace Galritra.Objects
{
    /// <summary>
    /// Derives from SurfaceObject, whose constructor receives the same DeviceManager, and overrides
    /// its message entry point, its state variable lookup by number and its hardware event hook.
    /// </summary>
    public class DynamicsObj : SurfaceObject
    {
        /// <summary>
        /// Window passed to MapSVIdsToWndObjMap; the ChannelName refresh casts it to
        /// DynamicsExtended to set the input label. It is assigned in the same call that fills
        /// WindObjMap, before any control is mapped.
        /// </summary>
        public System.Windows.Window dynamics_wnd;

        /// <summary>
        /// Backing field of SingleDynamicsAssignementSet; no other member of this class reads or
        /// writes it.
        /// </summary>
        AssignmentSet AssChannelIpDynamics;

        /// <summary>
        /// Each parameter has a Changed and a Status instance of the same StateVars subtype with
        /// the same start value. Status instances drive the window, while Changed switches are the
        /// ones processSwitchReturn writes and HardwareEvent notifies.
        /// </summary>
        StateVarsString ChannelSV;
        StateVarsTime Dynamics_Compressor_AttackTimeChangedSV;
        StateVarsTime Dynamics_Compressor_AttackTimeStatusSV;
        StateVarsTime Dynamics_Compressor_HoldTimeChangedSV;
        StateVarsTime Dynamics_Compressor_HoldTimeStatusSV;
        StateVarsSwitch Dynamics_Compressor_InOutChangedSV;
        StateVarsSwitch Dynamics_Compressor_InOutStatusSV;
        StateVarsSwitch Dynamics_Compressor_KneeChangedSV;
        StateVarsSwitch Dynamics_Compressor_KneeStatusSV;
        StateVarsSwitch Dynamics_Compressor_VintageChangedSV;
        StateVarsSwitch Dynamics_Compressor_VintageStatusSV;
        StateVarsGain Dynamics_Compressor_MakeUpGainChangedSV;
        StateVarsGain Dynamics_Compressor_MakeUpGainStatusSV;
        StateVarsRatio Dynamics_Compressor_RatioChangedSV;
        StateVarsRatio Dynamics_Compressor_RatioStatusSV;
        StateVarsTime Dynamics_Compressor_ReleaseTimeChangedSV;
        StateVarsTime Dynamics_Compressor_ReleaseTimeStatusSV;
        StateVarsSwitch Dynamics_Compressor_RMSChangedSV;
        StateVarsSwitch Dynamics_Compressor_RMSStatusSV;
        StateVarsGain Dynamics_Compressor_ThresholdLevelChangedSV;
        StateVarsGain Dynamics_Compressor_ThresholdLevelStatusSV;
        StateVarsTime Dynamics_Gate_AttackTimeChangedSV;
        StateVarsTime Dynamics_Gate_AttackTimeStatusSV;
        StateVarsGain Dynamics_Gate_DepthChangedSV;
        StateVarsGain Dynamics_Gate_DepthStatusSV;
        StateVarsTime Dynamics_Gate_HoldTimeChangedSV;
        StateVarsTime Dynamics_Gate_HoldTimeStatusSV;
        StateVarsSwitch Dynamics_Gate_InOutChangedSV;
        StateVarsSwitch Dynamics_Gate_InOutStatusSV;
        StateVarsTime Dynamics_Gate_ReleaseTimeChangedSV;
        StateVarsTime Dynamics_Gate_ReleaseTimeStatusSV;
        StateVarsSwitch Dynamics_Gate_RMSChangedSV;
        StateVarsSwitch Dynamics_Gate_RMSStatusSV;
        StateVarsGain Dynamics_Gate_ThresholdChangedSV;
        StateVarsGain Dynamics_Gate_ThresholdStatusSV;
        StateVarsGain Dynamics_SideChain_CutBoostChangedSV;
        StateVarsGain Dynamics_SideChain_CutBoostStatusSV;
        StateVarsFreq Dynamics_SideChain_FreqChangedSV;
        StateVarsFreq Dynamics_SideChain_FreqStatusSV;
        StateVarsSwitch Dynamics_SideChain_HIGH_ShelfChangedSV;
        StateVarsSwitch Dynamics_SideChain_HIGH_ShelfStatusSV;
        StateVarsSwitch Dynamics_SideChain_InOutChangedSV;
        StateVarsSwitch Dynamics_SideChain_InOutStatusSV;
        StateVarsQ Dynamics_SideChain_QChangedSV;
        StateVarsQ Dynamics_SideChain_QStatusSV;
        StateVarsSwitch Dynamics_SideChain_ShelfChangedSV;
        StateVarsSwitch Dynamics_SideChain_ShelfStatusSV;

        /// <summary>
        /// The same DeviceManager the constructor passes to the base class.
        /// </summary>
        DeviceManager MyDm;

        /// <summary>
        /// Index into BaseObject.SystemInputChannelNames used when the ChannelName refresh builds
        /// the label. It must be a valid index before such a refresh runs, or the indexer throws on
        /// the UI thread.
        /// </summary>
        public int CurrentStripIndex { get; set; }

        /// <summary>
        /// Handlers that EntryPointMessage runs after decoding a CHANGED message, keyed by the
        /// message's state variable ID. The constructor registers processSwitchReturn for eight
        /// switch Status IDs, and an ID without an entry simply skips this step.
        /// </summary>
        public Dictionary<DynamicsSvIds, CommandHandler> SvFunctionMap = new Dictionary<DynamicsSvIds, CommandHandler>();

        /// <summary>
        /// Holds every DynamicsSvIds value, ChannelName plus 23 Changed and 23 Status IDs, each
        /// mapped to the field of the same name. getSV and EntryPointMessage look state variables
        /// up only here, so a field that is not added cannot be reached by ID.
        /// </summary>
        public Dictionary<DynamicsSvIds, StateVars> SvMap = new Dictionary<DynamicsSvIds, StateVars>();

        /// <summary>
        /// Links an ID to the WPF control that shows it. It stays empty until MapSVIdsToWndObjMap
        /// runs, so until then no message queues a refresh.
        /// </summary>
        public Dictionary<DynamicsSvIds, object> WindObjMap = new Dictionary<DynamicsSvIds, object>();

        /// <summary>
        /// Sixteen encoder IDs, starting and ending with RESERVED1. DynamicsEncoderReset,
        /// DynamicEncoderModes and DynamicMinMax also have 16 entries, so one index picks one entry
        /// from each. For example, index 2 gives DYNAMICS_SIDECHAIN_FREQ,
        /// DYNAMICS_SIDECHAIN_FREQ_RESET, mode Freq and the pair 20 and 20000.
        /// </summary>
        public StateVariableIDs.InputChannelSvIds[] DynamicsEncoder = new StateVariableIDs.InputChannelSvIds[] { StateVariableIDs.InputChannelSvIds.RESERVED1, StateVariableIDs.InputChannelSvIds.DYNAMICS_SIDECHAIN_INOUT,
            StateVariableIDs.InputChannelSvIds.DYNAMICS_SIDECHAIN_FREQ, StateVariableIDs.InputChannelSvIds.DYNAMICS_SIDECHAIN_Q, StateVariableIDs.InputChannelSvIds.DYNAMICS_SIDECHAIN_CUT_BOOST,
            StateVariableIDs.InputChannelSvIds.DYNAMICS_SIDECHAIN_SHELF, StateVariableIDs.InputChannelSvIds.DYNAMICS_COMPRESS_IN_OUT, StateVariableIDs.InputChannelSvIds.DYNAMICS_COMPRESS_THRESH,
            StateVariableIDs.InputChannelSvIds.DYNAMICS_COMPRESS_ATTACK, StateVariableIDs.InputChannelSvIds.DYNAMICS_COMPRESS_RATIO, StateVariableIDs.InputChannelSvIds.DYNAMICS_GATE_IN_OUT,
            StateVariableIDs.InputChannelSvIds.DYNAMICS_GATE_THRESH, StateVariableIDs.InputChannelSvIds.DYNAMICS_COMPRESS_KNEE, StateVariableIDs.InputChannelSvIds.DYNAMICS_COMPRESS_VINTAGE,
            StateVariableIDs.InputChannelSvIds.DYNAMICS_COMPRESS_MAKEUP, StateVariableIDs.InputChannelSvIds.RESERVED1 };
        /// <summary>
        /// Reset counterpart of DynamicsEncoder in the same order, with the _RESET IDs and
        /// RESERVED2 at both ends.
        /// </summary>
        public StateVariableIDs.InputChannelSvIds[] DynamicsEncoderReset = new StateVariableIDs.InputChannelSvIds[] { StateVariableIDs.InputChannelSvIds.RESERVED2, StateVariableIDs.InputChannelSvIds.DYNAMICS_SIDECHAIN_INOUT_RESET,
            StateVariableIDs.InputChannelSvIds.DYNAMICS_SIDECHAIN_FREQ_RESET, StateVariableIDs.InputChannelSvIds.DYNAMICS_SIDECHAIN_Q_RESET, StateVariableIDs.InputChannelSvIds.DYNAMICS_SIDECHAIN_CUT_BOOST_RESET,
            StateVariableIDs.InputChannelSvIds.DYNAMICS_SIDECHAIN_SHELF_RESET, StateVariableIDs.InputChannelSvIds.DYNAMICS_COMPRESS_IN_OUT_RESET, StateVariableIDs.InputChannelSvIds.DYNAMICS_COMPRESS_THRESH_RESET,
            StateVariableIDs.InputChannelSvIds.DYNAMICS_COMPRESS_ATTACK_RESET, StateVariableIDs.InputChannelSvIds.DYNAMICS_COMPRESS_RATIO_RESET, StateVariableIDs.InputChannelSvIds.DYNAMICS_GATE_IN_OUT_RESET,
            StateVariableIDs.InputChannelSvIds.DYNAMICS_GATE_THRESH_RESET, StateVariableIDs.InputChannelSvIds.DYNAMICS_COMPRESS_KNEE_RESET, StateVariableIDs.InputChannelSvIds.DYNAMICS_COMPRESS_VINTAGE_RESET,
            StateVariableIDs.InputChannelSvIds.DYNAMICS_COMPRESS_MAKEUP_RESET, StateVariableIDs.InputChannelSvIds.RESERVED2 };
        /// <summary>
        /// Encoder mode per position; the reserved positions 0 and 15 use Dial, as do positions 1
        /// and 14.
        /// </summary>
        public EncoderSwObj.EncoderModes[] DynamicEncoderModes = new EncoderSwObj.EncoderModes[] { EncoderSwObj.EncoderModes.Dial, EncoderSwObj.EncoderModes.Dial, EncoderSwObj.EncoderModes.Freq,
            EncoderSwObj.EncoderModes.Fader, EncoderSwObj.EncoderModes.dB, EncoderSwObj.EncoderModes.Ms, EncoderSwObj.EncoderModes.Ratio, EncoderSwObj.EncoderModes.Ratio, EncoderSwObj.EncoderModes.dB,
            EncoderSwObj.EncoderModes.CompRatio, EncoderSwObj.EncoderModes.dB, EncoderSwObj.EncoderModes.Vintage, EncoderSwObj.EncoderModes.Ms, EncoderSwObj.EncoderModes.Ratio, EncoderSwObj.EncoderModes.Dial, EncoderSwObj.EncoderModes.Dial };
        /// <summary>
        /// Sixteen rows of two values, one row per encoder position. For example, row 4
        /// (DYNAMICS_SIDECHAIN_CUT_BOOST, mode dB) holds -70 and 20, and row 8
        /// (DYNAMICS_COMPRESS_ATTACK) holds -80 and 0.
        /// </summary>
        public float[,] DynamicMinMax = new float[,] { { -255, -255 }, { -16, 16 }, { 20, 20000 }, { -255, -255 }, { -70, 20 }, { -255, -255 }, { -255, -255 }, { -255, -255 }, { -80, 0 },
            { -255, -255 }, { -70, 20 }, { 0, 4 }, { -255, -255 }, { -255, -255 }, { 0, 20 }, { -255, -255 } };

        /// <summary>
        /// Members are numbered from 0 in declaration order: ChannelName is 0, the Changed IDs are
        /// 1 to 23 and the Status IDs are 24 to 46. EntryPointMessage casts the raw SvParamID
        /// straight to this enum, so inserting or reordering a member changes which state variable
        /// every later number addresses.
        /// </summary>
        public enum DynamicsSvIds : ushort
        {
            ChannelName,
            /// <summary>
            /// Changed block: side-chain frequency is 1, gate depth is 12, gate threshold is 13 and
            /// compressor make-up gain is 23.
            /// </summary>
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
            /// <summary>
            /// For most parameters the Status number is the Changed number plus 23, for example
            /// side-chain frequency 1 and 24. Gate threshold and depth are swapped in this block,
            /// at 35 and 36 against 13 and 12.
            /// </summary>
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
            Dynamics_Compressor_MakeUpGainStatusSV
            
        }

        /// <summary>
        /// Signature of SvFunctionMap handlers; each receives the ID of the message that triggered
        /// it.
        /// </summary>
        public delegate void CommandHandler(DynamicsSvIds SvID);

        /// <summary>
        /// Creates every state variable, registers each one in SvMap and sets up the switch
        /// handlers. WindObjMap is still empty when it returns.
        /// </summary>
        public DynamicsObj(DeviceManager dm)
            : base(dm)
        {
            MyDm = dm;

            // Only switch Status IDs get a handler: a CHANGED message for one of these eight makes
            // processSwitchReturn write the opposite value into the Changed twin. Compressor knee
            // status has no entry here, so its messages are only decoded and shown.
            SvFunctionMap[DynamicsSvIds.Dynamics_Compressor_RMSStatusSV] = processSwitchReturn;
            SvFunctionMap[DynamicsSvIds.Dynamics_Compressor_VintageStatusSV] = processSwitchReturn;
            SvFunctionMap[DynamicsSvIds.Dynamics_Compressor_InOutStatusSV] = processSwitchReturn;
            SvFunctionMap[DynamicsSvIds.Dynamics_Gate_RMSStatusSV] = processSwitchReturn;
            SvFunctionMap[DynamicsSvIds.Dynamics_Gate_InOutStatusSV] = processSwitchReturn;
            SvFunctionMap[DynamicsSvIds.Dynamics_SideChain_InOutStatusSV] = processSwitchReturn;
            SvFunctionMap[DynamicsSvIds.Dynamics_SideChain_HIGH_ShelfStatusSV] = processSwitchReturn;
            SvFunctionMap[DynamicsSvIds.Dynamics_SideChain_ShelfStatusSV] = processSwitchReturn;            

            // Start values: the channel name text, 20 for side-chain frequency, 1 for Q and ratio,
            // 0 for gains and switches, 2 for gate times and 1 for compressor times.
            ChannelSV = new StateVarsString("Test Name", false, false);

            Dynamics_SideChain_FreqChangedSV = new StateVarsFreq(20f, false, false);

            Dynamics_SideChain_CutBoostChangedSV = new StateVarsGain(0f, false, false);

            Dynamics_SideChain_QChangedSV = new StateVarsQ(1f, false, false);

            Dynamics_SideChain_InOutChangedSV = new StateVarsSwitch((byte)0, false, false);

            Dynamics_SideChain_ShelfChangedSV = new StateVarsSwitch((byte)0, false, false);

            Dynamics_SideChain_HIGH_ShelfChangedSV = new StateVarsSwitch((byte)0, false, false);

            Dynamics_Gate_RMSChangedSV = new StateVarsSwitch((byte)0, false, false);

            Dynamics_Gate_InOutChangedSV = new StateVarsSwitch((byte)0, false, false);

            Dynamics_Gate_AttackTimeChangedSV = new StateVarsTime(2f, false, false);

            Dynamics_Gate_ReleaseTimeChangedSV = new StateVarsTime(2f, false, false);

            Dynamics_Gate_HoldTimeChangedSV = new StateVarsTime(2f, false, false);

            Dynamics_Gate_DepthChangedSV = new StateVarsGain(0f, false, false);

            Dynamics_Gate_ThresholdChangedSV = new StateVarsGain(0f, false, false);

            Dynamics_Compressor_RMSChangedSV = new StateVarsSwitch((byte)0, false, false);

            Dynamics_Compressor_InOutChangedSV = new StateVarsSwitch((byte)0, false, false);

            Dynamics_Compressor_ThresholdLevelChangedSV = new StateVarsGain(0f, false, false);

            Dynamics_Compressor_AttackTimeChangedSV = new StateVarsTime(1f, false, false);

            Dynamics_Compressor_RatioChangedSV = new StateVarsRatio(1f, false, false);

            Dynamics_Compressor_KneeChangedSV = new StateVarsSwitch((byte)0, false, false);

            Dynamics_Compressor_VintageChangedSV = new StateVarsSwitch((byte)0, false, false);

            Dynamics_Compressor_HoldTimeChangedSV = new StateVarsTime(1f, false, false);

            Dynamics_Compressor_ReleaseTimeChangedSV = new StateVarsTime(1f, false, false);

            Dynamics_Compressor_MakeUpGainChangedSV = new StateVarsGain(0f, false, false);

            // Status instances repeat the start values of their Changed twins, so each pair reads
            // alike until a message arrives.
            Dynamics_SideChain_FreqStatusSV = new StateVarsFreq(20f, false, false);

            Dynamics_SideChain_CutBoostStatusSV = new StateVarsGain(0f, false, false);

            Dynamics_SideChain_QStatusSV = new StateVarsQ(1f, false, false);

            Dynamics_SideChain_InOutStatusSV = new StateVarsSwitch((byte)0, false, false);

            Dynamics_SideChain_ShelfStatusSV = new StateVarsSwitch((byte)0, false, false);

            Dynamics_SideChain_HIGH_ShelfStatusSV = new StateVarsSwitch((byte)0, false, false);

            Dynamics_Gate_RMSStatusSV = new StateVarsSwitch((byte)0, false, false);

            Dynamics_Gate_InOutStatusSV = new StateVarsSwitch((byte)0, false, false);

            Dynamics_Gate_AttackTimeStatusSV = new StateVarsTime(2f, false, false);

            Dynamics_Gate_ReleaseTimeStatusSV = new StateVarsTime(2f, false, false);

            Dynamics_Gate_HoldTimeStatusSV = new StateVarsTime(2f, false, false);

            Dynamics_Gate_DepthStatusSV = new StateVarsGain(0f, false, false);

            Dynamics_Gate_ThresholdStatusSV = new StateVarsGain(0f, false, false);

            Dynamics_Compressor_RMSStatusSV = new StateVarsSwitch((byte)0, false, false);

            Dynamics_Compressor_InOutStatusSV = new StateVarsSwitch((byte)0, false, false);

            Dynamics_Compressor_ThresholdLevelStatusSV = new StateVarsGain(0f, false, false);

            Dynamics_Compressor_AttackTimeStatusSV = new StateVarsTime(1f, false, false);

            Dynamics_Compressor_RatioStatusSV = new StateVarsRatio(1f, false, false);

            Dynamics_Compressor_KneeStatusSV = new StateVarsSwitch((byte)0, false, false);

            Dynamics_Compressor_VintageStatusSV = new StateVarsSwitch((byte)0, false, false);

            Dynamics_Compressor_HoldTimeStatusSV = new StateVarsTime(1f, false, false);

            Dynamics_Compressor_ReleaseTimeStatusSV = new StateVarsTime(1f, false, false);

            Dynamics_Compressor_MakeUpGainStatusSV = new StateVarsGain(0f, false, false);

            // Dictionary.Add throws ArgumentException on a repeated key, so each ID may be added
            // only once. The order of these calls does not affect lookups.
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
            // Runs after every Add so that each registered state variable refers back to this
            // object; a state variable added after the constructor would need its Parent set
            // separately.
            foreach (var item in SvMap) item.Value.Parent = this;
           
        }

        /// <summary>
        /// Exposes AssChannelIpDynamics without any checks, so null is accepted.
        /// </summary>
        public AssignmentSet SingleDynamicsAssignementSet { get { return AssChannelIpDynamics; } set { AssChannelIpDynamics = value; } }

        /// <summary>
        /// Returns 0 on every path, and exceptions are logged rather than thrown. CHANGED and
        /// Update messages are handled here, and every other message type goes to the base
        /// implementation.
        /// </summary>
        public override ushort EntryPointMessage(Message message)
        {
            try
            {
                // Trace: a CHANGED message with SvParamID 38 selects
                // Dynamics_Compressor_InOutStatusSV and runs processSwitchReturn, which sets the
                // compressor Changed switch to the opposite of the Status value. It then queues a
                // refresh of DynamicsLargeCtrl that copies the Status value into
                // Compressor_InOut_Value.
                if (message.MessageType == Message.eMsgType.CHANGED)
                {
                    
                    ushort svNumber = message.SvParamID;
                    StateVars sv;
                    // TryGetValue leaves sv null when the number has no entry, for example 47 or
                    // above, and sv is passed to DecodeMessage even then.
                    SvMap.TryGetValue((DynamicsSvIds)svNumber, out sv);

                    // Called before the handler and before the refresh is queued, so both read the
                    // state variable after DecodeMessage has written to it.
                    DecodeMessage(message, sv);

                    CommandHandler functionPntr;
                    // A missing key yields a null handler, which is skipped.
                    SvFunctionMap.TryGetValue((DynamicsSvIds)svNumber, out functionPntr);
                    if (functionPntr != null)
                    {
                        functionPntr.Invoke((DynamicsSvIds)svNumber); // call the response to the state variable
                    }
                    object uController;
                    // The cast to UserControl below accepts the null returned for a missing key.
                    // IDs with no control, including every Changed ID, are therefore decoded but
                    // never shown.
                    WindObjMap.TryGetValue((DynamicsSvIds)svNumber, out uController);
                    UserControl UController = (UserControl)uController;
                    // ObjType from the base class is passed through to the refresh as its objtype
                    // argument.
                    var y = ObjType;
                    // BeginInvoke(Delegate, params object[]) queues the refresh on the control's
                    // UI thread and returns at once. The refresh reads the state variable when it
                    // runs, so it shows the latest value, and any exception it throws is not
                    // caught by the catch below.
                    if (UController != null) UController.Dispatcher.BeginInvoke((Delegate)(new UpdateSingleDynamicsStatus(UpdateSingleDynamicsControl)), UController, y, (DynamicsSvIds)svNumber);
                }
                else if (message.MessageType == Message.eMsgType.Update)
                {

                    // Update messages take the same decode and refresh path but skip
                    // SvFunctionMap, so they never write a Changed switch.
                    ushort svNumber = message.SvParamID;
                    StateVars sv;
                    SvMap.TryGetValue((DynamicsSvIds)svNumber, out sv);

                    DecodeMessage(message, sv);

                    object uController;
                    WindObjMap.TryGetValue((DynamicsSvIds)svNumber, out uController);
                    UserControl UController = (UserControl)uController;
                    var y = ObjType;
                    if (UController != null) UController.Dispatcher.BeginInvoke((Delegate)(new UpdateSingleDynamicsStatus(UpdateSingleDynamicsControl)), UController, y, (DynamicsSvIds)svNumber);
                }
                else
                {
                    // The value returned by the base call is not passed on; this method still
                    // returns 0.
                    base.EntryPointMessage(message);
                }
            }
            catch (Exception e)
            {
                // Logs the object Name and then the full exception text; the message is then
                // dropped.
                Logger.Write(string.Format("Can't find SV in this Dynamics object {0}", Name), ClassSettings.Default.ProcessName);
                Logger.Write(string.Format(e.ToString()), ClassSettings.Default.ProcessName);
            }
            return 0;
        }

        /// <summary>
        /// TryGetValue yields null for an unknown number, so callers get null rather than an
        /// exception.
        /// </summary>
        public override StateVars getSV(ushort SvNumber)
        {
            //return the instance of the specified state variable
            StateVars svTocheck;
            SvMap.TryGetValue((DynamicsSvIds)SvNumber, out svTocheck);
            return svTocheck;
        }

        /// <summary>
        /// Maps eight hardware event IDs to their Changed switch state variables and calls
        /// NotifySubscriber on each one without changing its value. Event IDs with no case here do
        /// nothing.
        /// </summary>
        public override void HardwareEvent(byte[] DataBlock, HardwareEventIds HardwareEvent)
        {
            switch (HardwareEvent)
            {
                case HardwareEventIds.Dynamics_Gate_RMS:
                    {
                        StateVars svtc;
                        SvMap.TryGetValue((DynamicsSvIds)DynamicsSvIds.Dynamics_Gate_RMSChangedSV, out svtc);
                        // Each key looked up in these cases was added in the constructor with a
                        // StateVarsSwitch, so the lookup and the cast succeed while SvMap keeps
                        // those entries.
                        StateVarsSwitch sv = (StateVarsSwitch)svtc;

                        // Subscribers receive whatever value the Changed switch already holds.
                        svtc.NotifySubscriber();
                    }
                    break;
                case HardwareEventIds.DYNAMICS_COMP_VINTAGE:
                    {
                        StateVars svtc;
                        SvMap.TryGetValue((DynamicsSvIds)DynamicsSvIds.Dynamics_Compressor_VintageChangedSV, out svtc);
                        StateVarsSwitch sv = (StateVarsSwitch)svtc;

                        svtc.NotifySubscriber();
                    }
                    break;
                case HardwareEventIds.DYNAMICS_COMP_RMS:
                    {
                        StateVars svtc;
                        SvMap.TryGetValue((DynamicsSvIds)DynamicsSvIds.Dynamics_Compressor_RMSChangedSV, out svtc);
                        StateVarsSwitch sv = (StateVarsSwitch)svtc;

                        svtc.NotifySubscriber();
                    }
                    break;
                case HardwareEventIds.DYNAMICS_COMP_INOUT:
                    {
                        StateVars svtc;
                        SvMap.TryGetValue((DynamicsSvIds)DynamicsSvIds.Dynamics_Compressor_InOutChangedSV, out svtc);
                        StateVarsSwitch sv = (StateVarsSwitch)svtc;

                        svtc.NotifySubscriber();
                    }
                    break;
                case HardwareEventIds.Dynamics_Gate_InOut:
                    {
                        StateVars svtc;
                        SvMap.TryGetValue((DynamicsSvIds)DynamicsSvIds.Dynamics_Gate_InOutChangedSV, out svtc);
                        StateVarsSwitch sv = (StateVarsSwitch)svtc;

                        svtc.NotifySubscriber();
                    }
                    break;
                case HardwareEventIds.Dynamics_SideChain_InOut:
                    {
                        StateVars svtc;
                        SvMap.TryGetValue((DynamicsSvIds)DynamicsSvIds.Dynamics_SideChain_InOutChangedSV, out svtc);
                        StateVarsSwitch sv = (StateVarsSwitch)svtc;

                        svtc.NotifySubscriber();
                    }
                    break;
                case HardwareEventIds.Dynamics_SideChain_Shelf:
                    {
                        StateVars svtc;
                        SvMap.TryGetValue((DynamicsSvIds)DynamicsSvIds.Dynamics_SideChain_ShelfChangedSV, out svtc);
                        StateVarsSwitch sv = (StateVarsSwitch)svtc;

                        svtc.NotifySubscriber();
                    }
                    break;
                case HardwareEventIds.DYNAMICS_SIDECHAIN_HIGH_SHELF_HIGH_PASS:
                    {
                        StateVars svtc;
                        SvMap.TryGetValue((DynamicsSvIds)DynamicsSvIds.Dynamics_SideChain_HIGH_ShelfChangedSV, out svtc);
                        StateVarsSwitch sv = (StateVarsSwitch)svtc;

                        svtc.NotifySubscriber();
                    }
                    break;
            }
            return;
        }

        /// <summary>
        /// Must be given a DynamicsExtended window, because any other Window type makes the first
        /// cast throw InvalidCastException. In that case dynamics_wnd already holds the new window
        /// and WindObjMap is left empty.
        /// </summary>
        public void MapSVIdsToWndObjMap(System.Windows.Window wnd)
        {

            dynamics_wnd = wnd;
            // Clear runs first because Add throws on an existing key, which lets the method be
            // called again for a new window.
            WindObjMap.Clear();
            // ChannelName goes to the name text control. Each of the 23 Status IDs below goes to
            // the single DynamicsLargeCtrl, and no Changed ID is mapped.
            WindObjMap.Add(DynamicsSvIds.ChannelName, ((DynamicsExtended)wnd).ChannelNameText);
            WindObjMap.Add(DynamicsSvIds.Dynamics_Compressor_AttackTimeStatusSV, ((DynamicsExtended)wnd).DynamicsLargeCtrl);
            WindObjMap.Add(DynamicsSvIds.Dynamics_Compressor_HoldTimeStatusSV, ((DynamicsExtended)wnd).DynamicsLargeCtrl);
            WindObjMap.Add(DynamicsSvIds.Dynamics_Compressor_InOutStatusSV, ((DynamicsExtended)wnd).DynamicsLargeCtrl);
            WindObjMap.Add(DynamicsSvIds.Dynamics_Compressor_KneeStatusSV, ((DynamicsExtended)wnd).DynamicsLargeCtrl);
            WindObjMap.Add(DynamicsSvIds.Dynamics_Compressor_VintageStatusSV, ((DynamicsExtended)wnd).DynamicsLargeCtrl);
            WindObjMap.Add(DynamicsSvIds.Dynamics_Compressor_MakeUpGainStatusSV, ((DynamicsExtended)wnd).DynamicsLargeCtrl);
            WindObjMap.Add(DynamicsSvIds.Dynamics_Compressor_RatioStatusSV, ((DynamicsExtended)wnd).DynamicsLargeCtrl);
            WindObjMap.Add(DynamicsSvIds.Dynamics_Compressor_ReleaseTimeStatusSV, ((DynamicsExtended)wnd).DynamicsLargeCtrl);
            WindObjMap.Add(DynamicsSvIds.Dynamics_Compressor_RMSStatusSV, ((DynamicsExtended)wnd).DynamicsLargeCtrl);
            WindObjMap.Add(DynamicsSvIds.Dynamics_Compressor_ThresholdLevelStatusSV, ((DynamicsExtended)wnd).DynamicsLargeCtrl);
            WindObjMap.Add(DynamicsSvIds.Dynamics_Gate_AttackTimeStatusSV, ((DynamicsExtended)wnd).DynamicsLargeCtrl);
            WindObjMap.Add(DynamicsSvIds.Dynamics_Gate_DepthStatusSV, ((DynamicsExtended)wnd).DynamicsLargeCtrl);
            WindObjMap.Add(DynamicsSvIds.Dynamics_Gate_HoldTimeStatusSV, ((DynamicsExtended)wnd).DynamicsLargeCtrl);
            WindObjMap.Add(DynamicsSvIds.Dynamics_Gate_InOutStatusSV, ((DynamicsExtended)wnd).DynamicsLargeCtrl);
            WindObjMap.Add(DynamicsSvIds.Dynamics_Gate_ReleaseTimeStatusSV, ((DynamicsExtended)wnd).DynamicsLargeCtrl);
            WindObjMap.Add(DynamicsSvIds.Dynamics_Gate_RMSStatusSV, ((DynamicsExtended)wnd).DynamicsLargeCtrl);
            WindObjMap.Add(DynamicsSvIds.Dynamics_Gate_ThresholdStatusSV, ((DynamicsExtended)wnd).DynamicsLargeCtrl);
            WindObjMap.Add(DynamicsSvIds.Dynamics_SideChain_CutBoostStatusSV, ((DynamicsExtended)wnd).DynamicsLargeCtrl);
            WindObjMap.Add(DynamicsSvIds.Dynamics_SideChain_FreqStatusSV, ((DynamicsExtended)wnd).DynamicsLargeCtrl);
            WindObjMap.Add(DynamicsSvIds.Dynamics_SideChain_HIGH_ShelfStatusSV, ((DynamicsExtended)wnd).DynamicsLargeCtrl);
            WindObjMap.Add(DynamicsSvIds.Dynamics_SideChain_InOutStatusSV, ((DynamicsExtended)wnd).DynamicsLargeCtrl);
            WindObjMap.Add(DynamicsSvIds.Dynamics_SideChain_QStatusSV, ((DynamicsExtended)wnd).DynamicsLargeCtrl);
            WindObjMap.Add(DynamicsSvIds.Dynamics_SideChain_ShelfStatusSV, ((DynamicsExtended)wnd).DynamicsLargeCtrl);
        }

        /// <summary>
        /// Registered in SvFunctionMap for the eight switch Status IDs. For each of them it writes
        /// the opposite of the Status value into the matching Changed switch: Status 1 gives 0, and
        /// any other value gives 1. The gate time, threshold and depth cases, and any ID without a
        /// case, leave all state unchanged.
        /// </summary>
        public void processSwitchReturn(DynamicsSvIds SvID)
        {
            try
            {
                StateVars svTocheck;
                switch (SvID)
                {
                
                    case DynamicsSvIds.Dynamics_Compressor_RMSStatusSV:
                        SvMap.TryGetValue((DynamicsSvIds)DynamicsSvIds.Dynamics_Compressor_RMSStatusSV, out svTocheck);
                        // Status is read through SvMap and Changed is written through the field;
                        // both refer to the same objects because the constructor added the fields
                        // to the map. Example: Status 0 gives Changed 1, Status 1 gives Changed 0
                        // and Status 2 gives Changed 1.
                        if (((StateVarsSwitch)svTocheck).Data == 0b00000001) { this.Dynamics_Compressor_RMSChangedSV.Data = 0b00000000; }
                        else { this.Dynamics_Compressor_RMSChangedSV.Data = 0b00000001; }
                        break;
                    case DynamicsSvIds.Dynamics_Compressor_VintageStatusSV:
                        SvMap.TryGetValue((DynamicsSvIds)DynamicsSvIds.Dynamics_Compressor_VintageStatusSV, out svTocheck);
                        if (((StateVarsSwitch)svTocheck).Data == 0b00000001) { this.Dynamics_Compressor_VintageChangedSV.Data = 0b00000000; }
                        else { this.Dynamics_Compressor_VintageChangedSV.Data = 0b00000001; }
                        break;
                    case DynamicsSvIds.Dynamics_Compressor_InOutStatusSV:
                        SvMap.TryGetValue((DynamicsSvIds)DynamicsSvIds.Dynamics_Compressor_InOutStatusSV, out svTocheck);
                        if (((StateVarsSwitch)svTocheck).Data == 0b00000001) { this.Dynamics_Compressor_InOutChangedSV.Data = 0b00000000; }
                        else { this.Dynamics_Compressor_InOutChangedSV.Data = 0b00000001; }
                        break;
                    case DynamicsSvIds.Dynamics_SideChain_InOutStatusSV:
                        SvMap.TryGetValue((DynamicsSvIds)DynamicsSvIds.Dynamics_SideChain_InOutStatusSV, out svTocheck);
                        if (((StateVarsSwitch)svTocheck).Data == 0b00000001) { this.Dynamics_SideChain_InOutChangedSV.Data = 0b00000000; }
                        else { this.Dynamics_SideChain_InOutChangedSV.Data = 0b00000001; }
                        break;
                    case DynamicsSvIds.Dynamics_SideChain_HIGH_ShelfStatusSV:
                        SvMap.TryGetValue((DynamicsSvIds)DynamicsSvIds.Dynamics_SideChain_HIGH_ShelfStatusSV, out svTocheck);
                        if (((StateVarsSwitch)svTocheck).Data == 0b00000001) { this.Dynamics_SideChain_HIGH_ShelfChangedSV.Data = 0b00000000; }
                        else { this.Dynamics_SideChain_HIGH_ShelfChangedSV.Data = 0b00000001; }
                        break;
                    case DynamicsSvIds.Dynamics_Gate_InOutStatusSV:
                        SvMap.TryGetValue((DynamicsSvIds)DynamicsSvIds.Dynamics_Gate_InOutStatusSV, out svTocheck);
                        if (((StateVarsSwitch)svTocheck).Data == 0b00000001) { this.Dynamics_Gate_InOutChangedSV.Data = 0b00000000; }
                        else { this.Dynamics_Gate_InOutChangedSV.Data = 0b00000001; }
                        break;
                    case DynamicsSvIds.Dynamics_SideChain_ShelfStatusSV:
                        SvMap.TryGetValue((DynamicsSvIds)DynamicsSvIds.Dynamics_SideChain_ShelfStatusSV, out svTocheck);
                        if (((StateVarsSwitch)svTocheck).Data == 0b00000001) { this.Dynamics_SideChain_ShelfChangedSV.Data = 0b00000000; }
                        else { this.Dynamics_SideChain_ShelfChangedSV.Data = 0b00000001; }
                        break;
                    case DynamicsSvIds.Dynamics_Gate_RMSStatusSV:
                        SvMap.TryGetValue((DynamicsSvIds)DynamicsSvIds.Dynamics_Gate_RMSStatusSV, out svTocheck);
                        if (((StateVarsSwitch)svTocheck).Data == 0b00000001) { this.Dynamics_Gate_RMSChangedSV.Data = 0b00000000; }
                        else { this.Dynamics_Gate_RMSChangedSV.Data = 0b00000001; }
                        break;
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
            catch (Exception e)
            {
                // Exceptions are logged and swallowed, so EntryPointMessage goes on to queue the
                // refresh.
                Logger.Write(string.Format(e.ToString()), ClassSettings.Default.ProcessName);
            }
        }
        /// <summary>
        /// Matches the signature of UpdateSingleDynamicsControl so that an instance can be passed
        /// as a Delegate to Dispatcher.BeginInvoke.
        /// </summary>
        private delegate void UpdateSingleDynamicsStatus(UserControl r, int objtype, DynamicsSvIds SvID);
        /// <summary>
        /// Runs on the dispatcher of r. It casts r to the control type each case expects and copies
        /// the current Status value into it; IDs with no case, including every Changed ID, do
        /// nothing.
        /// </summary>
        private void UpdateSingleDynamicsControl(UserControl r, int objtype, DynamicsSvIds SvID)
        {
            DynamicsSvIds svId = SvID;
            switch(svId)
            {
                case DynamicsSvIds.ChannelName:
                    // ChannelSV.Data is converted with ToString before being shown in the text
                    // control.
                    string txt = ChannelSV.Data.ToString();
                    ((MelriRa.GUIControls.TextControl)r).Content = txt;
                    // Remove(0, 6) drops the first six characters, so a ten-character name leaves
                    // four. A name shorter than six characters throws ArgumentOutOfRangeException
                    // on the UI thread.
                    var shortChanName = (BaseObject.SystemInputChannelNames[CurrentStripIndex]).Remove(0, 6);
                    // A name of exactly six characters leaves an empty string, and then lblIG
                    // keeps its previous text.
                    if(!string.IsNullOrEmpty(shortChanName))
                    {
                        ((DynamicsExtended)dynamics_wnd).lblIG.Text = shortChanName + " - ";
                    }
                    break;
                // Each remaining case casts r to DynamicsControlLarge and copies one Status value
                // to the property for the same parameter. The control mapped for these IDs must
                // therefore be of that type.
                case DynamicsSvIds.Dynamics_Compressor_InOutStatusSV:
                    {
                        var ctrl = ((MelriRa.GUIControls.DynamicsControlLarge)r);
                        ctrl.Compressor_InOut_Value = Dynamics_Compressor_InOutStatusSV.Data;
                    }
                    break;
                case DynamicsSvIds.Dynamics_Compressor_KneeStatusSV:
                    {
                        var ctrl = ((MelriRa.GUIControls.DynamicsControlLarge)r);
                        ctrl.Compressor_Knee_Value = Dynamics_Compressor_KneeStatusSV.Data;
                    }
                    break;
                case DynamicsSvIds.Dynamics_Compressor_VintageStatusSV:
                    {
                        var ctrl = ((MelriRa.GUIControls.DynamicsControlLarge)r);
                        ctrl.Compressor_Vintage_Value = Dynamics_Compressor_VintageStatusSV.Data;
                    }
                    break;
                case DynamicsSvIds.Dynamics_Compressor_RMSStatusSV:
                    {
                        var ctrl = ((MelriRa.GUIControls.DynamicsControlLarge)r);
                        ctrl.Compressor_RMS_Value = Dynamics_Compressor_RMSStatusSV.Data;
                    }
                    break;
                case DynamicsSvIds.Dynamics_Compressor_ThresholdLevelStatusSV:
                    {
                        var ctrl = ((MelriRa.GUIControls.DynamicsControlLarge)r);
                        ctrl.Compressor_ThresholdLevel_Value = Dynamics_Compressor_ThresholdLevelStatusSV.Data;
                    }
                    break;
                case DynamicsSvIds.Dynamics_Compressor_RatioStatusSV:
                    {
                        var ctrl = ((MelriRa.GUIControls.DynamicsControlLarge)r);
                        ctrl.Compressor_Ratio_Value = Dynamics_Compressor_RatioStatusSV.Data;
                    }
                    break;
                case DynamicsSvIds.Dynamics_Compressor_AttackTimeStatusSV:
                    {
                        var ctrl = ((MelriRa.GUIControls.DynamicsControlLarge)r);
                        ctrl.Compressor_AttackTime_Value = Dynamics_Compressor_AttackTimeStatusSV.Data;
                    }
                    break;
                case DynamicsSvIds.Dynamics_Compressor_ReleaseTimeStatusSV:
                    {
                        var ctrl = ((MelriRa.GUIControls.DynamicsControlLarge)r);
                        ctrl.Compressor_ReleaseTime_Value = Dynamics_Compressor_ReleaseTimeStatusSV.Data;
                    }
                    break;
                case DynamicsSvIds.Dynamics_Compressor_HoldTimeStatusSV:
                    {
                        var ctrl = ((MelriRa.GUIControls.DynamicsControlLarge)r);
                        ctrl.Compressor_HoldTime_Value = Dynamics_Compressor_HoldTimeStatusSV.Data;
                    }
                    break;
                case DynamicsSvIds.Dynamics_Compressor_MakeUpGainStatusSV:
                    {
                        var ctrl = ((MelriRa.GUIControls.DynamicsControlLarge)r);
                        ctrl.Compressor_MakeUpGain_Value = Dynamics_Compressor_MakeUpGainStatusSV.Data;
                    }
                    break;
                case DynamicsSvIds.Dynamics_Gate_AttackTimeStatusSV:
                    {
                        var ctrl = ((MelriRa.GUIControls.DynamicsControlLarge)r);
                        ctrl.Gate_AttackTime_Value = Dynamics_Gate_AttackTimeStatusSV.Data;
                    }
                    break;
                case DynamicsSvIds.Dynamics_Gate_HoldTimeStatusSV:
                    {
                        var ctrl = ((MelriRa.GUIControls.DynamicsControlLarge)r);
                        ctrl.Gate_HoldTime_Value = Dynamics_Gate_HoldTimeStatusSV.Data;
                    }
                    break;
                case DynamicsSvIds.Dynamics_Gate_ReleaseTimeStatusSV:
                    {
                        var ctrl = ((MelriRa.GUIControls.DynamicsControlLarge)r);
                        ctrl.Gate_ReleaseTime_Value = Dynamics_Gate_ReleaseTimeStatusSV.Data;
                    }
                    break;
                case DynamicsSvIds.Dynamics_Gate_RMSStatusSV:
                    {
                        var ctrl = ((MelriRa.GUIControls.DynamicsControlLarge)r);
                        ctrl.Gate_RMS_Value = Dynamics_Gate_RMSStatusSV.Data;
                    }
                    break;
                case DynamicsSvIds.Dynamics_Gate_InOutStatusSV:
                    {
                        var ctrl = ((MelriRa.GUIControls.DynamicsControlLarge)r);
                        ctrl.Gate_InOut_Value = Dynamics_Gate_InOutStatusSV.Data;
                    }
                    break;
                case DynamicsSvIds.Dynamics_Gate_DepthStatusSV:
                    {
                        var ctrl = ((MelriRa.GUIControls.DynamicsControlLarge)r);
                        // Gate depth is the only value converted before assignment, here cast to
                        // int.
                        ctrl.Gate_Depth_Value = (int)Dynamics_Gate_DepthStatusSV.Data;
                    }
                    break;
                case DynamicsSvIds.Dynamics_Gate_ThresholdStatusSV:
                    {
                        var ctrl = ((MelriRa.GUIControls.DynamicsControlLarge)r);
                        ctrl.Gate_Threshold_Value = Dynamics_Gate_ThresholdStatusSV.Data;
                    }
                    break;
                case DynamicsSvIds.Dynamics_SideChain_InOutStatusSV:
                    {
                        var ctrl = ((MelriRa.GUIControls.DynamicsControlLarge)r);
                        ctrl.SideChain_InOut_Value = Dynamics_SideChain_InOutStatusSV.Data;
                    }
                    break;
                case DynamicsSvIds.Dynamics_SideChain_FreqStatusSV:
                    {
                        var ctrl = ((MelriRa.GUIControls.DynamicsControlLarge)r);
                        ctrl.SideChain_FreqSV_Value = Dynamics_SideChain_FreqStatusSV.Data;
                    }
                    break;
                case DynamicsSvIds.Dynamics_SideChain_ShelfStatusSV:
                    {
                        var ctrl = ((MelriRa.GUIControls.DynamicsControlLarge)r);
                        ctrl.SideChain_Shelf_Value = Dynamics_SideChain_ShelfStatusSV.Data;
                    }
                    break;
                case DynamicsSvIds.Dynamics_SideChain_HIGH_ShelfStatusSV:
                    {
                        var ctrl = ((MelriRa.GUIControls.DynamicsControlLarge)r);
                        ctrl.SideChain_HIGH_Shelf_Value = Dynamics_SideChain_HIGH_ShelfStatusSV.Data;
                    }
                    break;
                case DynamicsSvIds.Dynamics_SideChain_CutBoostStatusSV:
                    {
                        var ctrl = ((MelriRa.GUIControls.DynamicsControlLarge)r);
                        ctrl.SideChain_CutBoost_Value = Dynamics_SideChain_CutBoostStatusSV.Data;
                    }
                    break;
                case DynamicsSvIds.Dynamics_SideChain_QStatusSV:
                    {
                        var ctrl = ((MelriRa.GUIControls.DynamicsControlLarge)r);
                        ctrl.SideChain_Q_Value = Dynamics_SideChain_QStatusSV.Data;
                    }
                    break;
            }

        }
        /// <summary>
        /// Five fixed pairs with keys 0 to 4. The indexer throws KeyNotFoundException for any other
        /// key, while TryGetValue returns false; for example, 4 gives 1 and 2 gives 2.
        /// </summary>
        public static Dictionary<uint, float> Vintage = new Dictionary<uint, float>
    {
        {0, 0 },
        {1, 2 },
        {2, 2 },
        {3, 2 },
        {4, 1 }
    };
        /// <summary>
        /// The same five pairs keyed by float, so a lookup needs an exact float match: 4f gives 1,
        /// 1f gives 2, and 0.5f is not found.
        /// </summary>
        public static Dictionary<float, uint> RevVintage = new Dictionary<float, uint>
    {
        {0, 0 },
        {1, 2 },
        {2, 2 },
        {3, 2 },
        {4, 1 }
    };
    }
}
