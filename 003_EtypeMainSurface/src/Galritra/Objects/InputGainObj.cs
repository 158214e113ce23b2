/*
 * Keeps the input-gain state of one surface channel strip in typed state variables keyed by
 * InputGainSvIds, and moves values between the surface hardware, incoming messages and an
 * input-gain window. The constructor creates each variable, records it in SvMap, registers toggle
 * handlers in SvFunctionMap and sets every mapped variable's Parent to this object. Button and
 * encoder presses arrive through HardwareEvent, which picks a variable by event id and stereo
 * mode, sometimes writes a value, and calls NotifySubscriber. Messages arrive through
 * EntryPointMessage, which decodes into the mapped variable, runs any handler and queues a display
 * update on the control that MapSVIdsToWndObjMap bound to that id.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using MelriRa.GUIControls;
using Etype_MainSurface;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using MelriRa.Properties;

namespace Galritra.Objects
{
    // This Object contains the Sv and SvId definitions
    public class InputGainObj : SurfaceObject
    {
        #region --- enumerators --------------------------------------------------------------------

        /// <summary>
        /// Numbers every state variable of this object; EntryPointMessage and getSV cast the
        /// numeric message parameter straight to this enum, so values follow declaration order from
        /// 0 and inserting or reordering a member shifts every number after it. Members above the
        /// status comment are the values this object sends, those below are the values it receives;
        /// SocketBaChanged has no variable in SvMap, so getSV returns null for it.
        /// </summary>
        public enum InputGainSvIds : ushort
        {
            //event types sent to hardware interface
            ChannelName,
            ChannelMode,
            InputGain_DelayUnits_Event,
            InputGain_DelayUnits_Status,
            InputGain_Phantom_Changed,
            InputGain_Phase_Changed,
            InputGain_MicGain_Changed,
            InputGain_TrimGain_Changed,
            InputGain_LeftAB_Changed,
            InputGain_DelayStatus_Changed,
            InputGain_DelayValue_Changed,
            InputGain_DelayGroup_Changed,
            InputGain_DelayGroupValue_Changed,
            SocketBaChanged,
            Main_AudioPatch_Event,
            InsertReturnAudioPatch_Event,
            SendAudioPatch_Event,
            InputGain_Pad_Changed,
            DirectOut_Patch_Event,
            InsertReturnTypeLeft_Event,
            InsertReturnTypeLeft_Status,
            InsertReturnTypeRight_Event,
            InsertReturnTypeRight_Status,
            InputGain_PhantomRight_Changed,
            InputGain_PhaseRight_Changed,
            InputGain_MicGainRight_Changed,
            InputGain_TrimGainRight_Changed,
            InputGain_RightAB_Changed,
            InputGain_DelayStatusRight_Changed,
            InputGain_DelayValueRight_Changed,
            InputGain_DelayGroupRight_Changed,
            InputGain_DelayGroupValueRight_Changed,
            SendTrimL_Event,
            InputGain_ReturnTrim_Changed,
            InputGain_Insert_Changed,
            InputGain_InsertEnable_Changed,
            SendTrimR_Event,
            InputGain_ReturnTrimRight_Changed,
            InputGain_InsertRight_Changed,
            InputGain_InsertEnableRight_Changed,
            Main_AudioPatchRightChanged,
            Return_AudioPatchRightChanged,
            SendOutput_AudioPatchRightChanged,
            InputGain_PadRight_Changed,
            DirectOut_PatchRight_Event,
            SendTrimEnableL_Event,
            SendTrimEnableL_Status,
            SendTrimEnableR_Event,
            SendTrimEnableR_Status,
            //status types transmitted from hardware interface

            InputGain_Phantom_Status,
            InputGain_Pad_Status,
            InputGain_Phase_Status,
            InputGain_MicGain_Status,
            InputGain_TrimGain_Status,
            InputGain_LeftAB_Status,
            InputGain_DelayStatus,
            InputGain_DelayValue_Status,
            InputGain_DelayGroup_Status,
            InputGain_DelayGroupValue_Status,
            SendTrimL_Status,
            InputGain_ReturnTrim_Status,
            InputGain_Insert_Status,
            InputGain_InsertEnable_Status,
            SendPatchNameL_Status,
            InsertReturnPatchNameL_Status,
            MainAudioPatchNameL_Status,
            DirectOutPatchNameL_Status,
            Main_AudioPatch_Status,
            InsertReturn_AudioPatch_Status,
            Send_AudioPatch_Status,
            DirectOut_AudioPatch_Status,
            InputTypeLeft_Status,
            InputIconLeft_Status,
            DanDuganLeftStatus,

            /// <summary>
            /// These source Event and Status pairs sit inside the received group; the
            /// Process...Source methods read the Status member and write and notify the matching
            /// Event member.
            /// </summary>
            DirectOutputAudio_SourceL_Event,
            DirectOutputAudio_SourceL_Status,
            DirectOutputAudio_SourceR_Event,
            DirectOutputAudio_SourceR_Status,
            SendAudio_SourceL_Event,
            SendAudio_SourceL_Status,
            SendAudio_SourceR_Event,
            SendAudio_SourceR_Status,

            InputGain_PhantomRight_Status,
            InputGain_PadRight_Status,
            InputGain_PhaseRight_Status,
            InputGain_MicGainRight_Status,
            InputGain_TrimGainRight_Status,
            InputGain_RightAB_Status,
            InputGain_DelayStatusRight,
            InputGain_DelayValueRight_Status,
            InputGain_DelayGroupRight_Status,
            InputGain_DelayGroupValueRight_Status,
            SendTrimR_Status,
            InputGain_ReturnTrimRight_Status,
            InputGain_InsertRight_Status,
            InputGain_InsertEnableRight_Status,

            SendPatchNameR_Status,
            InsertReturnPatchNameR_Status,
            MainAudioPatchNameR_Status,
            DirectOutPatchNameR_Status,
            Main_AudioPatchRight_Status,
            Return_AudioPatchRight_Status,
            Send_AudioPatchRight_Status,
            DirectOut_AudioPatchRight_Status,
            InputTypeRight_Status,
            InputIconRight_Status,
            DanDuganRightStatus,
            /// <summary>
            /// The two ident ids are written by SetChannelIdent and ClearAllChannelIdent and are
            /// also bound to the large control, so a received ident value is shown as well.
            /// </summary>
            ChannelIdent,
            ChannelIdentRight
        }

        /// <summary>
        /// Four Dummy entries come first, so MicGain is 4, TrimGain 5, Delay 6, SendTrim 7 and
        /// ReturnTrim 8.
        /// </summary>
        public enum MonoInputGainEncoder : ushort
        {
            Dummy1 = 0,
            Dummy2,
            Dummy3,
            Dummy4,
            MicGain,
            TrimGain,
            Delay,
            SendTrim,
            ReturnTrim
        }

        /// <summary>
        /// Dummy1 is 0, so the left entries run MicGain 1 to ReturnTrim 5, the right entries
        /// MicGainRight 6 to ReturnTrimRight 10, and Dummy12 is 11.
        /// </summary>
        public enum StereoInputGainEncoder : ushort
        {
            Dummy1 = 0,
            MicGain,
            TrimGain,
            Delay,
            SendTrim,
            ReturnTrim,
            MicGainRight,
            TrimGainRight,
            DelayRight,
            SendTrimRight,
            ReturnTrimRight,
            Dummy12,
        }

        #endregion --- enumerators ------------------------------------------------------------------

        #region --- data members -------------------------------------------------------------------

        /// <summary>
        /// Backing fields for InputGainAssignementSet and InputGainRightAssignementSet; they are
        /// public, so callers can also set them without the properties.
        /// </summary>
        public AssignmentSet AssChannelIp;
        public AssignmentSet AssRightChannelIp;
        /// <summary>
        /// Stored by MapSVIdsToWndObjMap; UpdateSingleInputGainControl casts it to
        /// InputGainExtendedWnd for the channel name label and the channel mode, so it must hold
        /// that window type once those ids arrive.
        /// </summary>
        public Window inputgain_wnd;
        public bool stereovalue = false;

        /// <summary>
        /// Signature of the handlers kept in SvFunctionMap; EntryPointMessage passes the id that
        /// arrived, so one method could serve several ids.
        /// </summary>
        public delegate void CommandHandler(InputGainSvIds SvID);

        /// <summary>
        /// The variables come in pairs: a Status variable holds what was last received, and a
        /// Changed or Event variable holds the value this object sends when a button or encoder is
        /// used. Readonly fields without an initialiser here are created in the constructor.
        /// </summary>
        private readonly StateVarsString ChannelSV;
        private readonly StateVarsSwitch ChannelMode;
        private readonly StateVarsSwitch DelayUnitsStatus;
        private readonly StateVarsSwitch DelayUnitsChanged;
        private readonly StateVarsSwitch InputGain_DelayStatusChanged;
        private readonly StateVarsSwitch InputGain_DelayStatusRightChanged;
        private readonly StateVarsSwitch InputGain_DelayStatusRightStatus;
        private readonly StateVarsSwitch InputGain_DelayStatusStatus;
        private readonly StateVarsTime InputGain_DelayValueChanged;
        private readonly StateVarsTime InputGain_DelayValueRightChanged;
        private readonly StateVarsTime InputGain_DelayValueRightStatus;
        private readonly StateVarsTime InputGain_DelayValueStatus;
        private readonly StateVarsSwitch InputGain_DelayGroupStatusSV;
        private readonly StateVarsSwitch InputGain_DelayGroupRightStatusSV;
        private readonly StateVarsSwitch InputGain_DelayGroupChangedSV;
        private readonly StateVarsSwitch InputGain_DelayGroupRightChangedSV;
        /// <summary>
        /// The four delay-group time variables are the only ones in this block created at
        /// declaration; each starts at 0.
        /// </summary>
        private readonly StateVarsTime InputGain_DelayGroupValueStatusSV = new StateVarsTime(0, false, false);
        private readonly StateVarsTime InputGain_DelayGroupValueRightStatusSV = new StateVarsTime(0, false, false);
        private readonly StateVarsTime InputGain_DelayGroupValueChangedSV = new StateVarsTime(0, false, false);
        private readonly StateVarsTime InputGain_DelayGroupValueRightChangedSV = new StateVarsTime(0, false, false);
        private readonly StateVarsGain InputGain_DirectOutChangedSV;
        private readonly StateVarsGain InputGain_DirectOutRightChangedSV;
        private readonly StateVarsGain InputGain_DirectOutRightStatus;
        private readonly StateVarsGain InputGain_DirectOutStatus;
        private readonly StateVarsSwitch InputGain_InsertChangedSV;
        private readonly StateVarsSwitch InputGain_InsertEnableChangedSV;
        private readonly StateVarsSwitch InputGain_InsertEnableRightChangedSV;
        private readonly StateVarsSwitch InputGain_InsertEnableRightStatus;
        private readonly StateVarsSwitch InputGain_InsertEnableStatus;
        private readonly StateVarsSwitch InputGain_InsertRightChangedSV;
        private readonly StateVarsSwitch InputGain_InsertRightStatus;
        private readonly StateVarsSwitch InputGain_InsertStatus;
        private readonly StateVarsSwitch InputGain_LeftABChangedSV;
        private readonly StateVarsSwitch InputGain_LeftABStatusSV;
        private readonly StateVarsGain InputGain_MicGainChangedSV;
        private readonly StateVarsGain InputGain_MicGainRightChangedSV;
        private readonly StateVarsGain InputGain_MicGainRightStatusSV;
        private readonly StateVarsGain InputGain_MicGainStatusSV;

        private readonly StateVarsSwitch SendTrimEnableL_EventSv;
        private readonly StateVarsSwitch SendTrimEnableL_StatusSv;
        private readonly StateVarsSwitch SendTrimEnableR_EventSv;
        private readonly StateVarsSwitch SendTrimEnableR_StatusSv;
        private readonly StateVarsSwitch InputTypeLeft_StatusSv;
        private readonly StateVarsSwitch InputTypeRight_StatusSv;
        private readonly StateVarsSwitch32 InputIconLeft_StatusSv;
        private readonly StateVarsSwitch32 InputIconRight_StatusSv;

        private readonly StateVarsSwitch ChannelIdent;
        private readonly StateVarsSwitch ChannelIdentRight;
        private readonly StateVarsSwitch InputGain_PhantomChangedSV;
        private readonly StateVarsSwitch InputGain_PadChangedSV;
        private readonly StateVarsSwitch InputGain_PhantomRightChangedSV;
        private readonly StateVarsSwitch InputGain_PadRightChangedSV;
        private readonly StateVarsSwitch InputGain_PhantomRightStatusSV;
        private readonly StateVarsSwitch InputGain_PadRightStatusSV;
        private readonly StateVarsSwitch InputGain_PhantomStatusSV;
        private readonly StateVarsSwitch InputGain_PadStatusSV;
        private readonly StateVarsSwitch InputGain_PhaseChangedSV;
        private readonly StateVarsSwitch InputGain_PhaseRightChangedSV;
        private readonly StateVarsSwitch InputGain_PhaseRightStatusSV;
        private readonly StateVarsSwitch InputGain_PhaseStatusSV;
        private readonly StateVarsGain InputGain_ReturnTrimChangedSV;
        private readonly StateVarsGain InputGain_ReturnTrimRightChangedSV;
        private readonly StateVarsGain InputGain_ReturnTrimRightStatus;
        private readonly StateVarsGain InputGain_ReturnTrimStatus;
        private readonly StateVarsSwitch InputGain_RightABChangedSV;
        private readonly StateVarsSwitch InputGain_RightABStatusSV;
        private readonly StateVarsGain InputGain_TrimGainChangedSV;
        private readonly StateVarsGain InputGain_TrimGainRightChangedSV;
        private readonly StateVarsGain InputGain_TrimGainRightStatusSV;
        private readonly StateVarsGain InputGain_TrimGainStatusSV;

        /// <summary>
        /// Strip this object serves; HardwareEvent halves it to get the channel pair for
        /// GetStereoMode, the FX select methods pass it to the surface, and the channel name update
        /// indexes BaseObject.SystemInputChannelNames with it.
        /// </summary>
        public ushort CurrentStripIndex { get; set; }
        public ushort CurrentStripIndexRight = 1;

        /// <summary>
        /// Set in the constructor by casting the DeviceManager it receives; that cast throws
        /// InvalidCastException if the manager is not a MainSurfaceDm.
        /// </summary>
        public MainSurfaceDm MySurfaceDm { get; set; }

        /// <summary>
        /// These properties read and write the Data of the patch status variables directly and do
        /// not notify subscribers; UpdateFxIconLeft, UpdateFxIconRight and the SetupLeftPatch and
        /// SetupRightPatch calls read them.
        /// </summary>
        public ushort MainAudioPatch { get { return Main_AudioPatch_Status.Data; } set { Main_AudioPatch_Status.Data = value; } }
        public ushort ReturnAudioPatch { get { return Return_AudioPatch_Status.Data; } set { Return_AudioPatch_Status.Data = value; } }
        public ushort SendOutputAudioPatch { get { return SendOutput_AudioPatch_Status.Data; } set { SendOutput_AudioPatch_Status.Data = value; } }
        public ushort DirctOutputAudioPatch { get { return DirectOutput_AudioPatch_Status.Data; } set { DirectOutput_AudioPatch_Status.Data = value; } }
        public ushort MainAudioPatchRight { get { return Main_AudioPatchRight_Status.Data; } set { Main_AudioPatchRight_Status.Data = value; } }
        public ushort ReturnAudioPatchRight { get { return Return_AudioPatchRight_Status.Data; } set { Return_AudioPatchRight_Status.Data = value; } }
        public ushort SendOutputAudioPatchRight { get { return SendOutput_AudioPatchRight_Status.Data; } set { SendOutput_AudioPatchRight_Status.Data = value; } }
        public ushort DirectOutputAudioPatchRight { get { return DirectOutput_AudioPatchRight_Status.Data; } set { DirectOutput_AudioPatchRight_Status.Data = value; } }
        /// <summary>
        /// Passed along with the patch values in both the left and the right patch setup calls.
        /// </summary>
        public byte InputGainLeftABStatus { get { return InputGain_LeftABStatusSV.Data; } set { InputGain_LeftABStatusSV.Data = value; } }

        /// <summary>
        /// Patch names start as UnAssignedSystemSocketName and keep it until a name message is
        /// decoded into them.
        /// </summary>
        private readonly StateVarsString SendPatchNameL_Status = new StateVarsString(UnAssignedSystemSocketName, false, false);
        private readonly StateVarsString InsertReturnPatchNameL_Status = new StateVarsString(UnAssignedSystemSocketName, false, false);
        private readonly StateVarsString MainAudioPatchNameL_Status = new StateVarsString(UnAssignedSystemSocketName, false, false);
        private readonly StateVarsString DirectOutPatchNameL = new StateVarsString(UnAssignedSystemSocketName, false, false);

        private readonly StateVarsString SendPatchNameR_Status = new StateVarsString(UnAssignedSystemSocketName, false, false);
        private readonly StateVarsString InsertReturnPatchNameR_Status = new StateVarsString(UnAssignedSystemSocketName, false, false);
        /// <summary>
        /// This field is the right-side main patch name: the constructor maps it to
        /// MainAudioPatchNameR_Status and the display copies it to MainInputSocketNameR_Value.
        /// </summary>
        private readonly StateVarsString MainAudioPatchName_Status = new StateVarsString(UnAssignedSystemSocketName, false, false);
        private readonly StateVarsString DirectOutPatchNameR = new StateVarsString(UnAssignedSystemSocketName, false, false);

        /// <summary>
        /// Patch status values start at 1, which is below every range the FX and Waves checks test
        /// (201 to 298), so before any message arrives neither icon flag is set and no FX or Waves
        /// selection acts.
        /// </summary>
        private readonly StateVarsSwitch16 Main_AudioPatch_Status = new StateVarsSwitch16(1, false, false);
        private readonly StateVarsSwitch16 Return_AudioPatch_Status = new StateVarsSwitch16(1, false, false);
        private readonly StateVarsSwitch16 SendOutput_AudioPatch_Status = new StateVarsSwitch16(1, false, false);
        private readonly StateVarsSwitch16 DirectOutput_AudioPatch_Status = new StateVarsSwitch16(1, false, false);
        private readonly StateVarsSwitch16 Main_AudioPatchRight_Status = new StateVarsSwitch16(1, false, false);
        private readonly StateVarsSwitch16 Return_AudioPatchRight_Status = new StateVarsSwitch16(1, false, false);
        private readonly StateVarsSwitch16 SendOutput_AudioPatchRight_Status = new StateVarsSwitch16(1, false, false);
        private readonly StateVarsSwitch16 DirectOutput_AudioPatchRight_Status = new StateVarsSwitch16(1, false, false);
        /// <summary>
        /// Both start at Switch_OFF; the display treats only a value of 1 as the alternate label.
        /// </summary>
        private readonly StateVarsSwitch DanDuganLeftStatus = new StateVarsSwitch(Switch_OFF, false, false);
        private readonly StateVarsSwitch DanDuganRightStatus = new StateVarsSwitch(Switch_OFF, false, false);

        /// <summary>
        /// The patch values this object sends start at 1, the same as the status values they pair
        /// with.
        /// </summary>
        private readonly StateVarsSwitch16 Main_AudioPatchChanged = new StateVarsSwitch16(1, false, false);
        private readonly StateVarsSwitch16 Return_AudioPatchChanged = new StateVarsSwitch16(1, false, false);
        private readonly StateVarsSwitch16 SendOutput_AudioPatchChanged = new StateVarsSwitch16(1, false, false);
        private readonly StateVarsSwitch16 DirectOut_Patch_Changed = new StateVarsSwitch16(1, false, false);

        private readonly StateVarsSwitch InsertReturnTypeLeft_Event = new StateVarsSwitch(0, false, false);
        private readonly StateVarsSwitch InsertReturnTypeRight_Event = new StateVarsSwitch(0, false, false);

        private readonly StateVarsSwitch InsertReturnTypeLeft_Status = new StateVarsSwitch(0, false, false);
        private readonly StateVarsSwitch InsertReturnTypeRight_Status = new StateVarsSwitch(0, false, false);

        private readonly StateVarsSwitch16 Main_AudioPatchRightChanged = new StateVarsSwitch16(1, false, false);
        private readonly StateVarsSwitch16 Return_AudioPatchRightChanged = new StateVarsSwitch16(1, false, false);
        private readonly StateVarsSwitch16 SendOutput_AudioPatchRightChanged = new StateVarsSwitch16(1, false, false);
        private readonly StateVarsSwitch16 DirectOut_PatchRight_Changed = new StateVarsSwitch16(1, false, false);

        /// <summary>
        /// Source selectors start at 0, which is MixerSourceSelect.Send, so the first press of a
        /// source button before any status arrives sends 0x0200.
        /// </summary>
        private readonly StateVarsSwitch16 DirectOutputAudio_SourceL_Event = new StateVarsSwitch16(0, false, false);
        private readonly StateVarsSwitch16 DirectOutputAudio_SourceL_Status = new StateVarsSwitch16(0, false, false);
        private readonly StateVarsSwitch16 SendAudio_SourceL_Event = new StateVarsSwitch16(0, false, false);
        private readonly StateVarsSwitch16 SendAudio_SourceL_Status = new StateVarsSwitch16(0, false, false);
        private readonly StateVarsSwitch16 DirectOutputAudio_SourceR_Event = new StateVarsSwitch16(0, false, false);
        private readonly StateVarsSwitch16 DirectOutputAudio_SourceR_Status = new StateVarsSwitch16(0, false, false);
        private readonly StateVarsSwitch16 SendAudio_SourceR_Event = new StateVarsSwitch16(0, false, false);
        private readonly StateVarsSwitch16 SendAudio_SourceR_Status = new StateVarsSwitch16(0, false, false);

        private readonly StateVarsSwitch InsertReturnType_Status = new StateVarsSwitch(1, false, false);

        /// <summary>
        /// Decodes the 16-bit source status; the Process...Source methods move a value to the next
        /// one in the order Send, PreEQ, PreFader, PostFader and back to Send. The switch
        /// statements compare raw numbers, so a value not listed here reaches the default case.
        /// </summary>
        private enum MixerSourceSelect : short
        {
            PreFader = 0x0100,
            PostFader = 0x300,
            PreEQ = 0x0200,
            Send = 0x0000
        }


        /// <summary>
        /// Handlers run by EntryPointMessage after a data message is decoded; only the ids
        /// registered in the constructor have one, and float messages never run them.
        /// </summary>
        public Dictionary<InputGainSvIds, CommandHandler> SvFunctionMap = new Dictionary<InputGainSvIds, CommandHandler>();
        /// <summary>
        /// Every state variable this object owns, keyed by id; the constructor fills it with Add,
        /// which throws ArgumentException on a repeated id, so each id may be added once.
        /// </summary>
        public Dictionary<InputGainSvIds, StateVars> SvMap = new Dictionary<InputGainSvIds, StateVars>();
        /// <summary>
        /// Display control per id, filled by MapSVIdsToWndObjMap; until then it is empty and
        /// incoming values are decoded but never shown.
        /// </summary>
        public Dictionary<InputGainSvIds, object> WindObjMap = new Dictionary<InputGainSvIds, object>();
        #endregion

        #region --- constructors -------------------------------------------------------------------

        /// <summary>
        /// The variables must exist before they are added to SvMap, and SvMap must be complete
        /// before the final loop sets Parent, so the order of the three steps here matters.
        /// </summary>
        public InputGainObj(DeviceManager dm)
            : base(dm)
        {
            MySurfaceDm = (MainSurfaceDm)dm;
            // Handlers are registered only for on/off status ids, each presetting the matching
            // Changed variable to the opposite state; the input type and icon ids are registered
            // to handlers with empty bodies.
            SvFunctionMap[InputGainSvIds.InputGain_Phantom_Status] = process_InputGain_Phantom_Status;
            SvFunctionMap[InputGainSvIds.InputGain_Pad_Status] = process_InputGain_Pad_Status;
            SvFunctionMap[InputGainSvIds.InputGain_Phase_Status] = process_InputGain_Phase_Status;
            SvFunctionMap[InputGainSvIds.InputGain_LeftAB_Status] = process_InputGain_LeftAB_Status;
            SvFunctionMap[InputGainSvIds.InputGain_Insert_Status] = process_InputGain_Insert_Status;
            SvFunctionMap[InputGainSvIds.InputGain_InsertEnable_Status] = process_InputGain_InsertEnable_Status;
            SvFunctionMap[InputGainSvIds.InputGain_DelayStatus] = process_InputGain_DelayStatus;
            SvFunctionMap[InputGainSvIds.InputGain_PhantomRight_Status] = process_InputGain_PhantomRight_Status;
            SvFunctionMap[InputGainSvIds.InputGain_PadRight_Status] = process_InputGain_PadRight_Status;
            SvFunctionMap[InputGainSvIds.InputGain_PhaseRight_Status] = process_InputGain_PhaseRight_Status;
            SvFunctionMap[InputGainSvIds.InputGain_DelayStatusRight] = process_InputGain_DelayStatusRight;
            SvFunctionMap[InputGainSvIds.InputGain_InsertRight_Status] = process_InputGain_InsertRight_Status;
            SvFunctionMap[InputGainSvIds.InputGain_RightAB_Status] = process_InputGain_RightAB_Status;
            SvFunctionMap[InputGainSvIds.InputGain_InsertEnableRight_Status] = process_InputGain_InsertEnableRight_Status;
            SvFunctionMap[InputGainSvIds.InputTypeLeft_Status] = processInputTypeLeft;
            SvFunctionMap[InputGainSvIds.InputTypeRight_Status] = processInputTypeRight;
            SvFunctionMap[InputGainSvIds.InputIconLeft_Status] = processInputIconLeft;
            SvFunctionMap[InputGainSvIds.InputIconRight_Status] = processInputIconRight;

            // ChannelSV starts with a fixed placeholder name until a ChannelName message arrives.
            // Gain variables start at 18 for mic gain and 9 for trim, except the left trim status
            // which starts at -7; delay time values start at 11.
            ChannelSV = new StateVarsString("Test Name", false, false);
            ChannelMode = new StateVarsSwitch(0, false, false);
            DelayUnitsStatus = new StateVarsSwitch(1, false, false);
            DelayUnitsChanged = new StateVarsSwitch(1, false, false);
            InputGain_PhantomChangedSV = new StateVarsSwitch(0, false, false);
            InputGain_PadChangedSV = new StateVarsSwitch(0, false, false);
            InputGain_LeftABChangedSV = new StateVarsSwitch(0, false, false);
            InputGain_PhaseChangedSV = new StateVarsSwitch(0, false, false);
            InputGain_MicGainChangedSV = new StateVarsGain(18, false, false);
            InputGain_TrimGainChangedSV = new StateVarsGain(9, false, false);
            InputGain_DelayStatusChanged = new StateVarsSwitch(0, false, false);
            InputGain_DelayValueChanged = new StateVarsTime(11, false, false);
            InputGain_DirectOutChangedSV = new StateVarsGain(0, false, false);
            InputGain_ReturnTrimChangedSV = new StateVarsGain(0, false, false);
            InputGain_InsertChangedSV = new StateVarsSwitch(0, false, false);
            InputGain_DirectOutRightChangedSV = new StateVarsGain(0, false, false);
            InputGain_ReturnTrimRightChangedSV = new StateVarsGain(0, false, false);
            InputGain_InsertRightChangedSV = new StateVarsSwitch(0, false, false);
            InputGain_InsertEnableChangedSV = new StateVarsSwitch(0, false, false);
            InputGain_PhantomRightChangedSV = new StateVarsSwitch(0, false, false);
            InputGain_PadRightChangedSV = new StateVarsSwitch(0, false, false);
            InputGain_RightABChangedSV = new StateVarsSwitch(0, false, false);
            InputGain_PhaseRightChangedSV = new StateVarsSwitch(0, false, false);
            InputGain_MicGainRightChangedSV = new StateVarsGain(18, false, false);
            InputGain_TrimGainRightChangedSV = new StateVarsGain(9, false, false);
            InputGain_DelayStatusRightChanged = new StateVarsSwitch(0, false, false);
            InputGain_DelayValueRightChanged = new StateVarsTime(11, false, false);
            InputGain_InsertEnableRightChangedSV = new StateVarsSwitch(0, false, false);
            InputGain_PhantomStatusSV = new StateVarsSwitch(0, false, false);
            InputGain_PadStatusSV = new StateVarsSwitch(0, false, false);
            InputGain_LeftABStatusSV = new StateVarsSwitch(0, false, false);
            InputGain_PhaseStatusSV = new StateVarsSwitch(0, false, false);
            InputGain_MicGainStatusSV = new StateVarsGain(18, false, false);
            InputGain_TrimGainStatusSV = new StateVarsGain(-7, false, false);
            InputGain_DelayStatusStatus = new StateVarsSwitch(0, false, false);
            InputGain_DelayValueStatus = new StateVarsTime(11, false, false);
            InputGain_DelayGroupStatusSV = new StateVarsSwitch(0, false, false);
            InputGain_DelayGroupRightStatusSV = new StateVarsSwitch(0, false, false);
            InputGain_DelayGroupChangedSV = new StateVarsSwitch(0, false, false);
            InputGain_DelayGroupRightChangedSV = new StateVarsSwitch(0, false, false);
            InputGain_DirectOutStatus = new StateVarsGain(0, false, false);
            InputGain_ReturnTrimStatus = new StateVarsGain(0, false, false);
            InputGain_InsertStatus = new StateVarsSwitch(0, false, false);
            InputGain_InsertEnableStatus = new StateVarsSwitch(0, false, false);
            InputGain_PhantomRightStatusSV = new StateVarsSwitch(0, false, false);
            InputGain_PadRightStatusSV = new StateVarsSwitch(0, false, false);
            InputGain_RightABStatusSV = new StateVarsSwitch(0, false, false);
            InputGain_PhaseRightStatusSV = new StateVarsSwitch(0, false, false);
            InputGain_MicGainRightStatusSV = new StateVarsGain(18, false, false);
            InputGain_TrimGainRightStatusSV = new StateVarsGain(9, false, false);
            InputGain_DelayStatusRightStatus = new StateVarsSwitch(0, false, false);
            InputGain_DelayValueRightStatus = new StateVarsTime(11, false, false);
            InputGain_DirectOutRightStatus = new StateVarsGain(0, false, false);
            InputGain_ReturnTrimRightStatus = new StateVarsGain(0, false, false);
            InputGain_InsertRightStatus = new StateVarsSwitch(0, false, false);
            InputGain_InsertEnableRightStatus = new StateVarsSwitch(0, false, false);
            SendTrimEnableL_EventSv = new StateVarsSwitch(Switch_OFF, false, false);
            SendTrimEnableL_StatusSv = new StateVarsSwitch(Switch_OFF, false, false);
            SendTrimEnableR_EventSv = new StateVarsSwitch(Switch_OFF, false, false);
            SendTrimEnableR_StatusSv = new StateVarsSwitch(Switch_OFF, false, false);
            ChannelIdent = new StateVarsSwitch(0, false, false);
            ChannelIdentRight = new StateVarsSwitch(0, false, false);
            InputTypeLeft_StatusSv = new StateVarsSwitch(0, false, false);
            InputTypeRight_StatusSv = new StateVarsSwitch(0, false, false);
            InputIconLeft_StatusSv = new StateVarsSwitch32(0, false, false);
            InputIconRight_StatusSv = new StateVarsSwitch32(0, false, false);

            // Each id is linked to exactly one variable; SendTrimL_Event and SendTrimL_Status are
            // backed by the fields named InputGain_DirectOutChangedSV and
            // InputGain_DirectOutStatus.
            SvMap.Add(InputGainSvIds.ChannelName, ChannelSV);
            SvMap.Add(InputGainSvIds.ChannelMode, ChannelMode);
            SvMap.Add(InputGainSvIds.InputGain_DelayUnits_Status, DelayUnitsStatus);
            SvMap.Add(InputGainSvIds.InputGain_DelayUnits_Event, DelayUnitsChanged);
            SvMap.Add(InputGainSvIds.InputGain_Phantom_Changed, InputGain_PhantomChangedSV);
            SvMap.Add(InputGainSvIds.InputGain_Pad_Changed, InputGain_PadChangedSV);
            SvMap.Add(InputGainSvIds.InputGain_LeftAB_Changed, InputGain_LeftABChangedSV);
            SvMap.Add(InputGainSvIds.InputGain_Phase_Changed, InputGain_PhaseChangedSV);
            SvMap.Add(InputGainSvIds.InputGain_MicGain_Changed, InputGain_MicGainChangedSV);
            SvMap.Add(InputGainSvIds.InputGain_TrimGain_Changed, InputGain_TrimGainChangedSV);
            SvMap.Add(InputGainSvIds.InputGain_DelayStatus_Changed, InputGain_DelayStatusChanged);
            SvMap.Add(InputGainSvIds.InputGain_DelayValue_Changed, InputGain_DelayValueChanged);
            SvMap.Add(InputGainSvIds.SendTrimL_Event, InputGain_DirectOutChangedSV);
            SvMap.Add(InputGainSvIds.InputGain_ReturnTrim_Changed, InputGain_ReturnTrimChangedSV);
            SvMap.Add(InputGainSvIds.InputGain_Insert_Changed, InputGain_InsertChangedSV);
            SvMap.Add(InputGainSvIds.InputGain_InsertEnable_Changed, InputGain_InsertEnableChangedSV);

            SvMap.Add(InputGainSvIds.SendTrimEnableL_Event, SendTrimEnableL_EventSv);
            SvMap.Add(InputGainSvIds.SendTrimEnableL_Status, SendTrimEnableL_StatusSv);
            SvMap.Add(InputGainSvIds.SendTrimEnableR_Event, SendTrimEnableR_EventSv);
            SvMap.Add(InputGainSvIds.SendTrimEnableR_Status, SendTrimEnableR_StatusSv);

            SvMap.Add(InputGainSvIds.InputGain_Phantom_Status, InputGain_PhantomStatusSV);
            SvMap.Add(InputGainSvIds.InputGain_Pad_Status, InputGain_PadStatusSV);
            SvMap.Add(InputGainSvIds.InputGain_LeftAB_Status, InputGain_LeftABStatusSV);
            SvMap.Add(InputGainSvIds.InputGain_Phase_Status, InputGain_PhaseStatusSV);
            SvMap.Add(InputGainSvIds.InputGain_MicGain_Status, InputGain_MicGainStatusSV);
            SvMap.Add(InputGainSvIds.InputGain_TrimGain_Status, InputGain_TrimGainStatusSV);
            SvMap.Add(InputGainSvIds.InputGain_DelayStatus, InputGain_DelayStatusStatus);
            SvMap.Add(InputGainSvIds.InputGain_DelayValue_Status, InputGain_DelayValueStatus);
            SvMap.Add(InputGainSvIds.SendTrimL_Status, InputGain_DirectOutStatus);
            SvMap.Add(InputGainSvIds.InputGain_ReturnTrim_Status, InputGain_ReturnTrimStatus);
            SvMap.Add(InputGainSvIds.InputGain_Insert_Status, InputGain_InsertStatus);
            SvMap.Add(InputGainSvIds.InputGain_InsertEnable_Status, InputGain_InsertEnableStatus);
            // The delay-group variables for both sides are added in this left block, the status
            // pair first and then the changed pair.
            SvMap.Add(InputGainSvIds.InputGain_DelayGroup_Status, InputGain_DelayGroupStatusSV);
            SvMap.Add(InputGainSvIds.InputGain_DelayGroupRight_Status, InputGain_DelayGroupRightStatusSV);
            SvMap.Add(InputGainSvIds.InputGain_DelayGroup_Changed, InputGain_DelayGroupChangedSV);
            SvMap.Add(InputGainSvIds.InputGain_DelayGroupRight_Changed, InputGain_DelayGroupRightChangedSV);
            SvMap.Add(InputGainSvIds.InputGain_DelayGroupValue_Status, InputGain_DelayGroupValueStatusSV);
            SvMap.Add(InputGainSvIds.InputGain_DelayGroupValueRight_Status, InputGain_DelayGroupValueRightStatusSV);
            SvMap.Add(InputGainSvIds.InputGain_DelayGroupValue_Changed, InputGain_DelayGroupValueChangedSV);
            SvMap.Add(InputGainSvIds.InputGain_DelayGroupValueRight_Changed, InputGain_DelayGroupValueRightChangedSV);

            SvMap.Add(InputGainSvIds.InputGain_PhantomRight_Changed, InputGain_PhantomRightChangedSV);
            SvMap.Add(InputGainSvIds.InputGain_PadRight_Changed, InputGain_PadRightChangedSV);
            SvMap.Add(InputGainSvIds.InputGain_RightAB_Changed, InputGain_RightABChangedSV);
            SvMap.Add(InputGainSvIds.InputGain_PhaseRight_Changed, InputGain_PhaseRightChangedSV);
            SvMap.Add(InputGainSvIds.InputGain_MicGainRight_Changed, InputGain_MicGainRightChangedSV);
            SvMap.Add(InputGainSvIds.InputGain_TrimGainRight_Changed, InputGain_TrimGainRightChangedSV);
            SvMap.Add(InputGainSvIds.InputGain_DelayStatusRight_Changed, InputGain_DelayStatusRightChanged);
            SvMap.Add(InputGainSvIds.InputGain_DelayValueRight_Changed, InputGain_DelayValueRightChanged);
            // The right send trim ids are likewise backed by the fields named
            // InputGain_DirectOutRightChangedSV and InputGain_DirectOutRightStatus.
            SvMap.Add(InputGainSvIds.SendTrimR_Event, InputGain_DirectOutRightChangedSV);
            SvMap.Add(InputGainSvIds.InputGain_ReturnTrimRight_Changed, InputGain_ReturnTrimRightChangedSV);
            SvMap.Add(InputGainSvIds.InputGain_InsertRight_Changed, InputGain_InsertRightChangedSV);
            SvMap.Add(InputGainSvIds.InputGain_InsertEnableRight_Changed, InputGain_InsertEnableRightChangedSV);

            SvMap.Add(InputGainSvIds.InputGain_PhantomRight_Status, InputGain_PhantomRightStatusSV);
            SvMap.Add(InputGainSvIds.InputGain_PadRight_Status, InputGain_PadRightStatusSV);
            SvMap.Add(InputGainSvIds.InputGain_RightAB_Status, InputGain_RightABStatusSV);
            SvMap.Add(InputGainSvIds.InputGain_PhaseRight_Status, InputGain_PhaseRightStatusSV);
            SvMap.Add(InputGainSvIds.InputGain_MicGainRight_Status, InputGain_MicGainRightStatusSV);
            SvMap.Add(InputGainSvIds.InputGain_TrimGainRight_Status, InputGain_TrimGainRightStatusSV);
            SvMap.Add(InputGainSvIds.InputGain_DelayStatusRight, InputGain_DelayStatusRightStatus);
            SvMap.Add(InputGainSvIds.InputGain_DelayValueRight_Status, InputGain_DelayValueRightStatus);
            SvMap.Add(InputGainSvIds.SendTrimR_Status, InputGain_DirectOutRightStatus);
            SvMap.Add(InputGainSvIds.InputGain_ReturnTrimRight_Status, InputGain_ReturnTrimRightStatus);
            SvMap.Add(InputGainSvIds.InputGain_InsertRight_Status, InputGain_InsertRightStatus);
            SvMap.Add(InputGainSvIds.InputGain_InsertEnableRight_Status, InputGain_InsertEnableRightStatus);

            SvMap.Add(InputGainSvIds.SendPatchNameL_Status, SendPatchNameL_Status);
            SvMap.Add(InputGainSvIds.InsertReturnPatchNameL_Status, InsertReturnPatchNameL_Status);
            SvMap.Add(InputGainSvIds.MainAudioPatchNameL_Status, MainAudioPatchNameL_Status);
            SvMap.Add(InputGainSvIds.DirectOutPatchNameL_Status, DirectOutPatchNameL);

            SvMap.Add(InputGainSvIds.SendPatchNameR_Status, SendPatchNameR_Status);
            SvMap.Add(InputGainSvIds.InsertReturnPatchNameR_Status, InsertReturnPatchNameR_Status);
            // The right main patch name id maps to the field named MainAudioPatchName_Status.
            SvMap.Add(InputGainSvIds.MainAudioPatchNameR_Status, MainAudioPatchName_Status);
            SvMap.Add(InputGainSvIds.DirectOutPatchNameR_Status, DirectOutPatchNameR);

            // The patch ids sent by this object map to fields named ...Changed, and the DirectOut
            // event maps to DirectOut_Patch_Changed.
            SvMap.Add(InputGainSvIds.Main_AudioPatch_Event, Main_AudioPatchChanged);
            SvMap.Add(InputGainSvIds.InsertReturnAudioPatch_Event, Return_AudioPatchChanged);
            SvMap.Add(InputGainSvIds.SendAudioPatch_Event, SendOutput_AudioPatchChanged);
            SvMap.Add(InputGainSvIds.DirectOut_Patch_Event, DirectOut_Patch_Changed);

            SvMap.Add(InputGainSvIds.Main_AudioPatchRightChanged, Main_AudioPatchRightChanged);
            SvMap.Add(InputGainSvIds.Return_AudioPatchRightChanged, Return_AudioPatchRightChanged);
            SvMap.Add(InputGainSvIds.SendOutput_AudioPatchRightChanged, SendOutput_AudioPatchRightChanged);
            SvMap.Add(InputGainSvIds.DirectOut_PatchRight_Event, DirectOut_PatchRight_Changed);

            SvMap.Add(InputGainSvIds.DirectOutputAudio_SourceL_Event, DirectOutputAudio_SourceL_Event);
            SvMap.Add(InputGainSvIds.DirectOutputAudio_SourceL_Status, DirectOutputAudio_SourceL_Status);
            SvMap.Add(InputGainSvIds.SendAudio_SourceL_Event, SendAudio_SourceL_Event);
            SvMap.Add(InputGainSvIds.SendAudio_SourceL_Status, SendAudio_SourceL_Status);

            SvMap.Add(InputGainSvIds.DirectOutputAudio_SourceR_Event, DirectOutputAudio_SourceR_Event);
            SvMap.Add(InputGainSvIds.DirectOutputAudio_SourceR_Status, DirectOutputAudio_SourceR_Status);
            SvMap.Add(InputGainSvIds.SendAudio_SourceR_Event, SendAudio_SourceR_Event);
            SvMap.Add(InputGainSvIds.SendAudio_SourceR_Status, SendAudio_SourceR_Status);

            SvMap.Add(InputGainSvIds.InsertReturnTypeLeft_Event, InsertReturnTypeLeft_Event);
            SvMap.Add(InputGainSvIds.InsertReturnTypeRight_Event, InsertReturnTypeRight_Event);

            SvMap.Add(InputGainSvIds.InsertReturnTypeLeft_Status, InsertReturnTypeLeft_Status);
            SvMap.Add(InputGainSvIds.InsertReturnTypeRight_Status, InsertReturnTypeRight_Status);

            // These left patch status ids are backed by the same fields that the MainAudioPatch,
            // ReturnAudioPatch, SendOutputAudioPatch and DirctOutputAudioPatch properties wrap, so
            // a decoded message is visible through those properties at once.
            SvMap.Add(InputGainSvIds.Main_AudioPatch_Status, Main_AudioPatch_Status);
            SvMap.Add(InputGainSvIds.InsertReturn_AudioPatch_Status, Return_AudioPatch_Status);
            SvMap.Add(InputGainSvIds.Send_AudioPatch_Status, SendOutput_AudioPatch_Status);
            SvMap.Add(InputGainSvIds.DirectOut_AudioPatch_Status, DirectOutput_AudioPatch_Status);

            SvMap.Add(InputGainSvIds.Main_AudioPatchRight_Status, Main_AudioPatchRight_Status);
            SvMap.Add(InputGainSvIds.Return_AudioPatchRight_Status, Return_AudioPatchRight_Status);
            SvMap.Add(InputGainSvIds.Send_AudioPatchRight_Status, SendOutput_AudioPatchRight_Status);
            SvMap.Add(InputGainSvIds.DirectOut_AudioPatchRight_Status, DirectOutput_AudioPatchRight_Status);

            SvMap.Add(InputGainSvIds.DanDuganLeftStatus, DanDuganLeftStatus);
            SvMap.Add(InputGainSvIds.DanDuganRightStatus, DanDuganRightStatus);

            SvMap.Add(InputGainSvIds.ChannelIdent, ChannelIdent);
            SvMap.Add(InputGainSvIds.ChannelIdentRight, ChannelIdentRight);
            SvMap.Add(InputGainSvIds.InputTypeLeft_Status, InputTypeLeft_StatusSv);
            SvMap.Add(InputGainSvIds.InputTypeRight_Status, InputTypeRight_StatusSv);
            SvMap.Add(InputGainSvIds.InputIconLeft_Status, InputIconLeft_StatusSv);
            SvMap.Add(InputGainSvIds.InputIconRight_Status, InputIconRight_StatusSv);

            // Runs after the last Add, so every variable above gets this object as Parent; a
            // variable added to SvMap after this loop would keep whatever Parent it had.
            foreach (var SvItem in SvMap)
            {
                SvItem.Value.Parent = this;
            }
        }

        // The assignments defines the connections to the physical inputs.
        public AssignmentSet InputGainAssignementSet { get { return AssChannelIp; } set { AssChannelIp = value; } }
        /// <summary>
        /// Right-side accessor over AssRightChannelIp, matching the left one over AssChannelIp.
        /// </summary>
        public AssignmentSet InputGainRightAssignementSet { get { return AssRightChannelIp; } set { AssRightChannelIp = value; } }

        #endregion

        #region --- methods ------------------------------------------------------------------------
        /// <summary>
        /// Handles one hardware event for this strip in two passes: encoder button presses reset a
        /// trim value to 0, then focus buttons notify a Changed variable or run a Process method.
        /// Both passes choose their targets by whether the channel pair is Dual_Mono. Encoder and
        /// delay-unit events read DataBlock[0], so those callers must send at least one byte; the
        /// toggle buttons ignore DataBlock.
        /// </summary>
        public override void HardwareEvent(byte[] DataBlock, HardwareEventIds HardwareEvent)
        {
            // Integer halving gives two strips per channel pair: strips 6 and 7 both give pair 3.
            var tempCh = (ushort)(CurrentStripIndex / 2);
            StateVars FocusIGSV;

            #region GAIN ENCODER KEYS

            // Outside Dual_Mono only encoders 5, 7 and 8 act, on the left trim, SendTrimL and
            // return trim. In Dual_Mono the else-if chain below applies instead, with encoders 2,
            // 4 and 5 for the left side and 7, 9 and 10 for the right.
            if (MySurfaceDm.I_O_MappingObj.GetStereoMode(tempCh) != ChannelModeStatusFlags.Dual_Mono)
            {
                if (HardwareEvent == HardwareEventIds.A_InputGain_Encoder5_BtnEvent || HardwareEvent == HardwareEventIds.B_InputGain_Encoder5_BtnEvent)
                {
                    // Only a first byte of exactly 1 acts; any other value leaves the trim
                    // unchanged.
                    if (DataBlock[0] == 1)
                    {
                        // The constructor made this variable a StateVarsGain, so the cast holds;
                        // writing 0.0f and then notifying sends the reset value to subscribers.
                        SvMap.TryGetValue(InputGainSvIds.InputGain_TrimGain_Changed, out FocusIGSV);
                        ((StateVarsGain)FocusIGSV).Data = 0.0f;
                        FocusIGSV.NotifySubscriber();
                    }
                }
                else if (HardwareEvent == HardwareEventIds.A_InputGain_Encoder7_BtnEvent || HardwareEvent == HardwareEventIds.B_InputGain_Encoder7_BtnEvent)
                {
                    if (DataBlock[0] == 1)
                    {
                        // Encoder 7 outside Dual_Mono resets SendTrimL, whose variable is the
                        // field named InputGain_DirectOutChangedSV.
                        SvMap.TryGetValue(InputGainSvIds.SendTrimL_Event, out FocusIGSV);
                        ((StateVarsGain)FocusIGSV).Data = 0.0f;
                        FocusIGSV.NotifySubscriber();
                    }
                }
                else if (HardwareEvent == HardwareEventIds.A_InputGain_Encoder8_BtnEvent || HardwareEvent == HardwareEventIds.B_InputGain_Encoder8_BtnEvent)
                {
                    if (DataBlock[0] == 1)
                    {
                        // Encoder 8 outside Dual_Mono resets the left return trim.
                        SvMap.TryGetValue(InputGainSvIds.InputGain_ReturnTrim_Changed, out FocusIGSV);
                        ((StateVarsGain)FocusIGSV).Data = 0.0f;
                        FocusIGSV.NotifySubscriber();
                    }
                }
            }
            else if (HardwareEvent == HardwareEventIds.A_InputGain_Encoder2_BtnEvent || HardwareEvent == HardwareEventIds.B_InputGain_Encoder2_BtnEvent)
            {
                // Dual_Mono mapping: encoder numbers used above now reach other targets, so here
                // encoder 2 resets the left trim and encoder 5 resets the left return trim rather
                // than the trim gain.
                if (DataBlock[0] == 1)
                {
                    SvMap.TryGetValue(InputGainSvIds.InputGain_TrimGain_Changed, out FocusIGSV);
                    ((StateVarsGain)FocusIGSV).Data = 0.0f;
                    FocusIGSV.NotifySubscriber();
                }
            }
            else if (HardwareEvent == HardwareEventIds.A_InputGain_Encoder4_BtnEvent || HardwareEvent == HardwareEventIds.B_InputGain_Encoder4_BtnEvent)
            {
                if (DataBlock[0] == 1)
                {
                    // Encoder 4 in Dual_Mono resets SendTrimL.
                    SvMap.TryGetValue(InputGainSvIds.SendTrimL_Event, out FocusIGSV);
                    ((StateVarsGain)FocusIGSV).Data = 0.0f;
                    FocusIGSV.NotifySubscriber();
                }
            }
            else if (HardwareEvent == HardwareEventIds.A_InputGain_Encoder5_BtnEvent || HardwareEvent == HardwareEventIds.B_InputGain_Encoder5_BtnEvent)
            {
                if (DataBlock[0] == 1)
                {
                    SvMap.TryGetValue(InputGainSvIds.InputGain_ReturnTrim_Changed, out FocusIGSV);
                    ((StateVarsGain)FocusIGSV).Data = 0.0f;
                    FocusIGSV.NotifySubscriber();
                }
            }
            else if (HardwareEvent == HardwareEventIds.A_InputGain_Encoder7_BtnEvent || HardwareEvent == HardwareEventIds.B_InputGain_Encoder7_BtnEvent)
            {
                // Encoders 7, 9 and 10 reset the right trim, SendTrimR and right return trim of a
                // dual-mono pair.
                if (DataBlock[0] == 1)
                {
                    SvMap.TryGetValue(InputGainSvIds.InputGain_TrimGainRight_Changed, out FocusIGSV);
                    ((StateVarsGain)FocusIGSV).Data = 0.0f;
                    FocusIGSV.NotifySubscriber();
                }
            }
            else if (HardwareEvent == HardwareEventIds.A_InputGain_Encoder9_BtnEvent || HardwareEvent == HardwareEventIds.B_InputGain_Encoder9_BtnEvent)
            {
                if (DataBlock[0] == 1)
                {
                    SvMap.TryGetValue(InputGainSvIds.SendTrimR_Event, out FocusIGSV);
                    ((StateVarsGain)FocusIGSV).Data = 0.0f;
                    FocusIGSV.NotifySubscriber();
                }
            }
            else if (HardwareEvent == HardwareEventIds.A_InputGain_Encoder10_BtnEvent || HardwareEvent == HardwareEventIds.B_InputGain_Encoder10_BtnEvent)
            {
                if (DataBlock[0] == 1)
                {
                    SvMap.TryGetValue(InputGainSvIds.InputGain_ReturnTrimRight_Changed, out FocusIGSV);
                    ((StateVarsGain)FocusIGSV).Data = 0.0f;
                    FocusIGSV.NotifySubscriber();
                }
            }

            #endregion GAIN ENCODER KEYS

            // Same test as the encoder pass: any mode other than Dual_Mono uses the first switch,
            // which has only left-side buttons; Dual_Mono uses the second switch, which adds the
            // InputRight buttons.
            if (MySurfaceDm.I_O_MappingObj.GetStereoMode(tempCh) != ChannelModeStatusFlags.Dual_Mono)
            {
                #region INPUTGAIN FOCUS KEYS

                switch (HardwareEvent)
                {
                    case HardwareEventIds.MicEncoderPanel_PhaseBtnEvent:
                        // No value is written before notifying: the value sent is what
                        // process_InputGain_Phase_Status last stored, the opposite of the last
                        // received phase. Example: received status 1 leaves the Changed variable
                        // at 0, so this press sends 0.
                        SvMap.TryGetValue(InputGainSvIds.InputGain_Phase_Changed, out FocusIGSV);
                        FocusIGSV.NotifySubscriber();
                        break;
                    case HardwareEventIds.MicEncoderPanel_PhantomBtnEvent:
                        // Phantom and pad follow the same pattern, sending the inverse of their
                        // last received status that the handlers preset.
                        SvMap.TryGetValue(InputGainSvIds.InputGain_Phantom_Changed, out FocusIGSV);
                        FocusIGSV.NotifySubscriber();
                        break;
                    case HardwareEventIds.MicEncoderPanel_PadBtnEvent:
                        SvMap.TryGetValue(InputGainSvIds.InputGain_Pad_Changed, out FocusIGSV);
                        FocusIGSV.NotifySubscriber();
                        break;
                    case HardwareEventIds.MicEncoderPanel_DelayBtnEvent:
                        // The left delay button sends the value process_InputGain_DelayStatus
                        // preset.
                        SvMap.TryGetValue(InputGainSvIds.InputGain_DelayStatus_Changed, out FocusIGSV);
                        FocusIGSV.NotifySubscriber();
                        break;
                    case HardwareEventIds.MicEncoderPanel_InsertBtnEvent:
                        // Insert and A/B buttons toggle the same way through their preset Changed
                        // variables.
                        SvMap.TryGetValue(InputGainSvIds.InputGain_Insert_Changed, out FocusIGSV);
                        FocusIGSV.NotifySubscriber();
                        break;
                    case HardwareEventIds.MicEncoderPanel_LeftABEvent:
                        SvMap.TryGetValue(InputGainSvIds.InputGain_LeftAB_Changed, out FocusIGSV);
                        FocusIGSV.NotifySubscriber();
                        break;
                    // The Waves, FX and source selectors read the current patch or source status
                    // rather than a Changed variable, and they are handled the same way in both
                    // switches.
                    case HardwareEventIds.LeftWavesSelect_Event:
                        ProcessLeftWavesSelect();
                        break;
                    case HardwareEventIds.RightWavesSelect_Event:
                        ProcessRightWavesSelect();
                        break;
                    case HardwareEventIds.LeftFxSelect_Event:
                        ProcessLeftFXSelect();
                        break;
                    case HardwareEventIds.RightFxSelect_Event:
                        ProcessRightFXSelect();
                        break;
                    case HardwareEventIds.LeftDirectOutSource_Event:
                        ProcessLeftDirectSource();
                        break;
                    case HardwareEventIds.RightDirectOutSource_Event:
                        ProcessRightDirectSource();
                        break;
                    case HardwareEventIds.LeftSendSource_Event:
                        ProcessLeftSendSource();
                        break;
                    case HardwareEventIds.RightSendSource_Event:
                        ProcessRightSendSource();
                        break;
                    // Delay units take the value straight from the first byte and send it
                    // unchanged, unlike the toggles, which send a preset inverse.
                    case HardwareEventIds.DelayUnits_Event:
                        SvMap.TryGetValue(InputGainSvIds.InputGain_DelayUnits_Event, out FocusIGSV);
                        ((StateVarsSwitch)FocusIGSV).Data = DataBlock[0];
                        FocusIGSV.NotifySubscriber();
                        break;
                }
                #endregion INPUTGAIN FOCUS KEYS
            }
            else
            {
                #region STEREO GAIN FOCUS KEYS

                switch (HardwareEvent)
                {
                    case HardwareEventIds.MicEncoderPanel_PhaseBtnEvent:
                        SvMap.TryGetValue(InputGainSvIds.InputGain_Phase_Changed, out FocusIGSV);
                        FocusIGSV.NotifySubscriber();
                        break;
                    case HardwareEventIds.MicEncoderPanel_PhantomBtnEvent:
                        SvMap.TryGetValue(InputGainSvIds.InputGain_Phantom_Changed, out FocusIGSV);
                        FocusIGSV.NotifySubscriber();
                        break;
                    case HardwareEventIds.MicEncoderPanel_PadBtnEvent:
                        SvMap.TryGetValue(InputGainSvIds.InputGain_Pad_Changed, out FocusIGSV);
                        FocusIGSV.NotifySubscriber();
                        break;
                    case HardwareEventIds.MicEncoderPanel_DelayBtnEvent:
                        SvMap.TryGetValue(InputGainSvIds.InputGain_DelayStatus_Changed, out FocusIGSV);
                        FocusIGSV.NotifySubscriber();
                        break;
                    case HardwareEventIds.MicEncoderPanel_InsertBtnEvent:
                        SvMap.TryGetValue(InputGainSvIds.InputGain_Insert_Changed, out FocusIGSV);
                        FocusIGSV.NotifySubscriber();
                        break;
                    case HardwareEventIds.MicEncoderPanel_LeftABEvent:
                        SvMap.TryGetValue(InputGainSvIds.InputGain_LeftAB_Changed, out FocusIGSV);
                        FocusIGSV.NotifySubscriber();
                        break;
                    // Right-side buttons appear only in this Dual_Mono switch; in other modes
                    // these events match no case in the first switch and do nothing.
                    case HardwareEventIds.InputRight_PhantomBtnEvent:
                        SvMap.TryGetValue(InputGainSvIds.InputGain_PhantomRight_Changed, out FocusIGSV);
                        FocusIGSV.NotifySubscriber();
                        break;
                    case HardwareEventIds.InputRight_PadBtnEvent:
                        SvMap.TryGetValue(InputGainSvIds.InputGain_PadRight_Changed, out FocusIGSV);
                        FocusIGSV.NotifySubscriber();
                        break;
                    case HardwareEventIds.InputRight_PhaseBtnEvent:
                        SvMap.TryGetValue(InputGainSvIds.InputGain_PhaseRight_Changed, out FocusIGSV);
                        FocusIGSV.NotifySubscriber();
                        break;
                    case HardwareEventIds.InputRight_InsertBtnEvent:
                        SvMap.TryGetValue(InputGainSvIds.InputGain_InsertRight_Changed, out FocusIGSV);
                        FocusIGSV.NotifySubscriber();
                        break;
                    // The right delay button sends the value process_InputGain_DelayStatusRight
                    // preset.
                    case HardwareEventIds.InputRight_DelayBtnEvent:
                        SvMap.TryGetValue(InputGainSvIds.InputGain_DelayStatusRight_Changed, out FocusIGSV);
                        FocusIGSV.NotifySubscriber();
                        break;
                    case HardwareEventIds.DelayUnits_Event:
                        SvMap.TryGetValue(InputGainSvIds.InputGain_DelayUnits_Event, out FocusIGSV);
                        ((StateVarsSwitch)FocusIGSV).Data = DataBlock[0];
                        FocusIGSV.NotifySubscriber();
                        break;
                    // The right A/B button sends the value process_InputGain_RightAB_Status
                    // preset.
                    case HardwareEventIds.InputRight_ABBtnEvent:
                        SvMap.TryGetValue(InputGainSvIds.InputGain_RightAB_Changed, out FocusIGSV);
                        FocusIGSV.NotifySubscriber();
                        break;
                    case HardwareEventIds.LeftWavesSelect_Event:
                        ProcessLeftWavesSelect();
                        break;
                    case HardwareEventIds.RightWavesSelect_Event:
                        ProcessRightWavesSelect();
                        break;
                    case HardwareEventIds.LeftFxSelect_Event:
                        ProcessLeftFXSelect();
                        break;
                    case HardwareEventIds.RightFxSelect_Event:
                        ProcessRightFXSelect();
                        break;
                    case HardwareEventIds.LeftDirectOutSource_Event:
                        ProcessLeftDirectSource();
                        break;
                    case HardwareEventIds.RightDirectOutSource_Event:
                        ProcessRightDirectSource();
                        break;
                    case HardwareEventIds.LeftSendSource_Event:
                        ProcessLeftSendSource();
                        break;
                    case HardwareEventIds.RightSendSource_Event:
                        ProcessRightSendSource();
                        break;
                }
                #endregion STEREO GAIN FOCUS KEYS
            }
        }


        /// <summary>
        /// Stores val, cast to a byte, in the left ident variable, or the right one when
        /// notifyright is true, then notifies. Example: val 257 is stored as 1.
        /// </summary>
        public void SetChannelIdent(int val, bool notifyright)
        {
            StateVars FocusIGSV;
            if (!notifyright)
            {
                SvMap.TryGetValue(InputGainSvIds.ChannelIdent, out FocusIGSV);
                StateVarsSwitch _FocusIGSV = (StateVarsSwitch)FocusIGSV;
                _FocusIGSV.Data = (byte)val;
                _FocusIGSV.NotifySubscriber();
            }
            else
            {
                SvMap.TryGetValue(InputGainSvIds.ChannelIdentRight, out FocusIGSV);
                StateVarsSwitch _FocusIGSV = (StateVarsSwitch)FocusIGSV;
                _FocusIGSV.Data = (byte)val;
                _FocusIGSV.NotifySubscriber();
            }
        }

        /// <summary>
        /// Writes val into this object's two ident variables and notifies them, repeating the pair
        /// BaseObject.MaxInputChannels times; every pass writes the same two variables, so
        /// subscribers receive 2 × MaxInputChannels notifications carrying the same value.
        /// </summary>
        public void ClearAllChannelIdent(int val)
        {
            for (int i = 0; i < BaseObject.MaxInputChannels; i++)
            {
                StateVars FocusIGSV;
                SvMap.TryGetValue(InputGainSvIds.ChannelIdent, out FocusIGSV);
                StateVarsSwitch _FocusIGSV = (StateVarsSwitch)FocusIGSV;
                _FocusIGSV.Data = (byte)val;
                _FocusIGSV.NotifySubscriber();

                StateVars FocusIGSV_temp;
                SvMap.TryGetValue(InputGainSvIds.ChannelIdentRight, out FocusIGSV_temp);
                StateVarsSwitch _FocusIGSV_temp = (StateVarsSwitch)FocusIGSV_temp;
                _FocusIGSV_temp.Data = (byte)val;
                _FocusIGSV_temp.NotifySubscriber();
            }
        }


        /// <summary>
        /// Casts the number to InputGainSvIds and returns the mapped variable; a number with no
        /// entry, such as SocketBaChanged or one past the last member, yields null.
        /// </summary>
        public override StateVars getSV(ushort SvNumber)
        {
            //access subscriber data member
            StateVars SliderGain;
            SvMap.TryGetValue((InputGainSvIds)SvNumber, out SliderGain);
            return SliderGain;
        }

        /// <summary>
        /// Checks the left send, insert return and main patch values in that order and acts on the
        /// first one inside its range: all input windows are moved and the surface is asked to show
        /// the large FX status for this strip. The main patch counts only while the left A/B status
        /// is 0; when nothing matches, nothing happens.
        /// </summary>
        private void ProcessLeftFXSelect()
        {
            if ((SendOutput_AudioPatch_Status.Data >= 201) && (SendOutput_AudioPatch_Status.Data <= 232))
            {
                MySurfaceDm.MyMultiChannelWindow.MoveTOTALLY_ALL_InputWindows();
                // Two consecutive patch values share one index: 201 and 202 give 0, 231 and 232
                // give 15, so the send range yields indexes 0 to 15.
                ushort plugin = (ushort)((SendOutput_AudioPatch_Status.Data - 201)/2);
                Logger.Write(String.Format("ProcessLeftFXSelect SendOutput_AudioPatch FxUnitNumber = {0} Channel Number {1}", plugin, CurrentStripIndex));
                MySurfaceDm.UpdateFxLargeStatusDisplay(true, CurrentStripIndex, plugin);
            }
            else if ((Return_AudioPatch_Status.Data >= 203) && (Return_AudioPatch_Status.Data <= 234))
            {
                // The return range starts two higher, at 203, so 203 gives 0 and 234 gives 15, the
                // same span of indexes as the send range.
                MySurfaceDm.MyMultiChannelWindow.MoveTOTALLY_ALL_InputWindows();
                ushort plugin = (ushort) ((Return_AudioPatch_Status.Data - 203)/2);
                Logger.Write(String.Format("ProcessLeftFXSelect Return_AudioPatch FxUnitNumber = {0} Channel Number {1}", plugin, CurrentStripIndex));
                MySurfaceDm.UpdateFxLargeStatusDisplay(true, CurrentStripIndex, plugin);
            }
            else if ((Main_AudioPatch_Status.Data >= 203) && (Main_AudioPatch_Status.Data <= 234) && (InputGain_LeftABStatusSV.Data == 0))
            {
                // The main patch uses the return range and arithmetic but also needs the left A/B
                // status to be 0.
                MySurfaceDm.MyMultiChannelWindow.MoveTOTALLY_ALL_InputWindows();
                ushort plugin = (ushort) ((Main_AudioPatch_Status.Data - 203)/2);
                Logger.Write(String.Format("ProcessLeftFXSelect MainA_AudioPatch FxUnitNumber = {0} Channel Number {1}", plugin, CurrentStripIndex));
                MySurfaceDm.UpdateFxLargeStatusDisplay(true, CurrentStripIndex, plugin);
            }
        }

        /// <summary>
        /// Same range checks and index arithmetic as ProcessLeftFXSelect, applied to the right-side
        /// patch status values, and it passes CurrentStripIndex to the surface just as the left
        /// version does.
        /// </summary>
        private void ProcessRightFXSelect()
        {
            if ((SendOutput_AudioPatchRight_Status.Data >= 201) && (SendOutput_AudioPatchRight_Status.Data <= 232))
            {
                MySurfaceDm.MyMultiChannelWindow.MoveTOTALLY_ALL_InputWindows();
                ushort plugin = (ushort)((SendOutput_AudioPatchRight_Status.Data - 201) / 2);
                Logger.Write(String.Format("ProcessLeftFXSelect SendOutput_AudioPatch FxUnitNumber = {0} Channel Number {1}", plugin, CurrentStripIndex));
                MySurfaceDm.UpdateFxLargeStatusDisplay(true, CurrentStripIndex, plugin);
            }
            else if ((Return_AudioPatchRight_Status.Data >= 203) && (Return_AudioPatchRight_Status.Data <= 234))
            {
                MySurfaceDm.MyMultiChannelWindow.MoveTOTALLY_ALL_InputWindows();
                ushort plugin = (ushort)((Return_AudioPatchRight_Status.Data - 203) / 2);
                Logger.Write(String.Format("ProcessLeftFXSelect Return_AudioPatch FxUnitNumber = {0} Channel Number {1}", plugin, CurrentStripIndex));
                MySurfaceDm.UpdateFxLargeStatusDisplay(true, CurrentStripIndex, plugin);
            }
            else if ((Main_AudioPatchRight_Status.Data >= 203) && (Main_AudioPatchRight_Status.Data <= 234) && (InputGain_LeftABStatusSV.Data == 0))
            {
                MySurfaceDm.MyMultiChannelWindow.MoveTOTALLY_ALL_InputWindows();
                ushort plugin = (ushort)((Main_AudioPatchRight_Status.Data - 203) / 2);
                Logger.Write(String.Format("ProcessLeftFXSelect MainA_AudioPatch FxUnitNumber = {0} Channel Number {1}", plugin, CurrentStripIndex));
                MySurfaceDm.UpdateFxLargeStatusDisplay(true, CurrentStripIndex, plugin);
            }
        }

        /// <summary>
        /// Sets MySurfaceDm.ProcessWaves to 1 when a left patch falls in the higher range, 233 to
        /// 296 for send and 235 to 298 for return and main, the main one only while the left A/B
        /// status is 0. It never writes 0, so ProcessWaves keeps its old value when nothing
        /// matches.
        /// </summary>
        private void ProcessLeftWavesSelect()
        {
            if ((SendOutput_AudioPatch_Status.Data >= 233) && (SendOutput_AudioPatch_Status.Data <= 296))
            {
                MySurfaceDm.ProcessWaves = 1;
            }
            else if ((Return_AudioPatch_Status.Data >= 235) && (Return_AudioPatch_Status.Data <= 298))
            {
                MySurfaceDm.ProcessWaves = 1;
            }
            else if ((Main_AudioPatch_Status.Data >= 235) && (Main_AudioPatch_Status.Data <= 298) && (InputGain_LeftABStatusSV.Data == 0))
            {
                MySurfaceDm.ProcessWaves = 1;
            }
        }

        /// <summary>
        /// Right-side version with the same ranges; the main check reads InputGain_LeftABStatusSV,
        /// and like the left version it never clears ProcessWaves.
        /// </summary>
        private void ProcessRightWavesSelect()
        {
            if ((SendOutput_AudioPatchRight_Status.Data >= 233) && (SendOutput_AudioPatchRight_Status.Data <= 296))
            {
                MySurfaceDm.ProcessWaves = 1;
            }
            else if ((Return_AudioPatchRight_Status.Data >= 235) && (Return_AudioPatchRight_Status.Data <= 298))
            {
                MySurfaceDm.ProcessWaves = 1;
            }
            else if ((Main_AudioPatchRight_Status.Data >= 235) && (Main_AudioPatchRight_Status.Data <= 298) && (InputGain_LeftABStatusSV.Data == 0))
            {
                MySurfaceDm.ProcessWaves = 1;
            }
        }

        /// <summary>
        /// Moves the left direct-out source one step on and sends it: the status is read, its
        /// successor written to the Event variable, then notified. Trace: status 0x0200 is PreEQ,
        /// so 0x0100 is sent; status 0x0300 is PostFader, so 0 is sent.
        /// </summary>
        private void ProcessLeftDirectSource()
        {
            switch ((MixerSourceSelect)DirectOutputAudio_SourceL_Status.Data)
            {
                case MixerSourceSelect.Send:
                    DirectOutputAudio_SourceL_Event.Data = 0x0200;
                    break;
                case MixerSourceSelect.PreEQ:
                    DirectOutputAudio_SourceL_Event.Data = 0x0100;
                    break;
                case MixerSourceSelect.PreFader:
                    DirectOutputAudio_SourceL_Event.Data = 0x0300;
                    break;
                case MixerSourceSelect.PostFader:
                    DirectOutputAudio_SourceL_Event.Data = 0x0000;
                    break;
                // Any value outside the four known ones, for example 0x0400, starts the cycle
                // again at 0.
                default:
                    DirectOutputAudio_SourceL_Event.Data = 0x0000;
                    break;
            }
            DirectOutputAudio_SourceL_Event.NotifySubscriber();
        }

        /// <summary>
        /// Right direct-out counterpart; the same cycle and fallback apply to the right source
        /// status.
        /// </summary>
        private void ProcessRightDirectSource()
        {
            switch ((MixerSourceSelect) DirectOutputAudio_SourceR_Status.Data)
            {
                case MixerSourceSelect.Send:
                    DirectOutputAudio_SourceR_Event.Data = 0x0200;
                    break;
                case MixerSourceSelect.PreEQ:
                    DirectOutputAudio_SourceR_Event.Data = 0x0100;
                    break;
                case MixerSourceSelect.PreFader:
                    DirectOutputAudio_SourceR_Event.Data = 0x0300;
                    break;
                case MixerSourceSelect.PostFader:
                    DirectOutputAudio_SourceR_Event.Data = 0x0000;
                    break;
                default:
                    DirectOutputAudio_SourceR_Event.Data = 0x0000;
                    break;
            }
            DirectOutputAudio_SourceR_Event.NotifySubscriber();
        }

        /// <summary>
        /// Same step cycle for the left send source: 0 becomes 0x0200, 0x0200 becomes 0x0100,
        /// 0x0100 becomes 0x0300, and 0x0300 or anything unknown becomes 0.
        /// </summary>
        private void ProcessLeftSendSource()
        {
            switch ((MixerSourceSelect)SendAudio_SourceL_Status.Data)
            {
                case MixerSourceSelect.Send:
                    SendAudio_SourceL_Event.Data = 0x0200;
                    break;
                case MixerSourceSelect.PreEQ:
                    SendAudio_SourceL_Event.Data = 0x0100;
                    break;
                case MixerSourceSelect.PreFader:
                    SendAudio_SourceL_Event.Data = 0x0300;
                    break;
                case MixerSourceSelect.PostFader:
                    SendAudio_SourceL_Event.Data = 0x0000;
                    break;
                default:
                    SendAudio_SourceL_Event.Data = 0x0000;
                    break;
            }
            SendAudio_SourceL_Event.NotifySubscriber();
        }

        /// <summary>
        /// Right send source counterpart of ProcessLeftSendSource.
        /// </summary>
        private void ProcessRightSendSource()
        {
            switch ((MixerSourceSelect)SendAudio_SourceR_Status.Data)
            {
                case MixerSourceSelect.Send:
                    SendAudio_SourceR_Event.Data = 0x0200;
                    break;
                case MixerSourceSelect.PreEQ:
                    SendAudio_SourceR_Event.Data = 0x0100;
                    break;
                case MixerSourceSelect.PreFader:
                    SendAudio_SourceR_Event.Data = 0x0300;
                    break;
                case MixerSourceSelect.PostFader:
                    SendAudio_SourceR_Event.Data = 0x0000;
                    break;
                default:
                    SendAudio_SourceR_Event.Data = 0x0000;
                    break;
            }
            SendAudio_SourceR_Event.NotifySubscriber();
        }

        /// <summary>
        /// Binds display controls to ids for the given window and keeps the window in
        /// inputgain_wnd. Each line casts wnd to InputGainExtendedWnd, which throws
        /// InvalidCastException for another window type. Clearing first lets a new window be bound
        /// without Add throwing on existing keys. Only received ids plus the channel name, mode and
        /// ident are bound; ids of sent values are left out, so messages for them never reach the
        /// display.
        /// </summary>
        public void MapSVIdsToWndObjMap(Window wnd)
        {
            inputgain_wnd = wnd;
            WindObjMap.Clear();
            // Most ids share the single InputGainLarge control; UpdateSingleInputGainControl tells
            // them apart by id, not by control.
            WindObjMap.Add(InputGainSvIds.InputGain_Phantom_Status, ((InputGainExtendedWnd)wnd).InputGainLarge);  //Left Phantom Power Button
            WindObjMap.Add(InputGainSvIds.InputGain_Pad_Status, ((InputGainExtendedWnd)wnd).InputGainLarge);  //Left Pad Button
            WindObjMap.Add(InputGainSvIds.InputGain_LeftAB_Status, ((InputGainExtendedWnd)wnd).InputGainLarge);  //Left AB Button
            WindObjMap.Add(InputGainSvIds.InputGain_Phase_Status, ((InputGainExtendedWnd)wnd).InputGainLarge); //Left Polarity Button
            WindObjMap.Add(InputGainSvIds.InputGain_MicGain_Status, ((InputGainExtendedWnd)wnd).InputGainLarge); //Left Mic Gain Encoder.
            WindObjMap.Add(InputGainSvIds.InputGain_TrimGain_Status, ((InputGainExtendedWnd)wnd).InputGainLarge); //Left Trim Gain Encoder.
            WindObjMap.Add(InputGainSvIds.InputGain_DelayStatus, ((InputGainExtendedWnd)wnd).InputGainLarge);   //Left Delay Button
            WindObjMap.Add(InputGainSvIds.InputGain_DelayValue_Status, ((InputGainExtendedWnd)wnd).InputGainLarge); // time on the left side of the screen
            WindObjMap.Add(InputGainSvIds.InputGain_DelayGroup_Status, ((InputGainExtendedWnd)wnd).InputGainLarge);  //Left Delay group Button
            WindObjMap.Add(InputGainSvIds.InputGain_DelayGroupValue_Status, ((InputGainExtendedWnd)wnd).InputGainLarge); // group value on the left side of the screen
            WindObjMap.Add(InputGainSvIds.SendTrimL_Status, ((InputGainExtendedWnd)wnd).InputGainLarge); //Left Direct Out Encoder.
            WindObjMap.Add(InputGainSvIds.InputGain_ReturnTrim_Status, ((InputGainExtendedWnd)wnd).InputGainLarge); //Left Return Encoder.
            WindObjMap.Add(InputGainSvIds.InputGain_Insert_Status, ((InputGainExtendedWnd)wnd).InputGainLarge);//Left Insert Select Button
            WindObjMap.Add(InputGainSvIds.InputGain_InsertEnable_Status, ((InputGainExtendedWnd)wnd).InputGainLarge);//Left Insert Enable Button
            WindObjMap.Add(InputGainSvIds.SendPatchNameL_Status, ((InputGainExtendedWnd)wnd).InputGainLarge); //needs to trigger the input window.
            WindObjMap.Add(InputGainSvIds.InsertReturnPatchNameL_Status, ((InputGainExtendedWnd)wnd).InputGainLarge);//needs to trigger the input window.
            WindObjMap.Add(InputGainSvIds.MainAudioPatchNameL_Status, ((InputGainExtendedWnd)wnd).InputGainLarge);//needs to trigger the input window.
            WindObjMap.Add(InputGainSvIds.DirectOutPatchNameL_Status, ((InputGainExtendedWnd)wnd).InputGainLarge);//needs to trigger the input window.
            WindObjMap.Add(InputGainSvIds.Main_AudioPatch_Status, ((InputGainExtendedWnd)wnd).InputGainLarge);//needs to trigger the input window.
            WindObjMap.Add(InputGainSvIds.InsertReturn_AudioPatch_Status, ((InputGainExtendedWnd)wnd).InputGainLarge);//needs to trigger the input window.
            WindObjMap.Add(InputGainSvIds.Send_AudioPatch_Status, ((InputGainExtendedWnd)wnd).InputGainLarge);//needs to trigger the input window.
            WindObjMap.Add(InputGainSvIds.DirectOut_AudioPatch_Status, ((InputGainExtendedWnd)wnd).InputGainLarge);//needs to trigger the input window.
            // Channel name and mode go to the text control rather than InputGainLarge, so their
            // update cases must not use the InputGainControlLarge reference.
            WindObjMap.Add(InputGainSvIds.ChannelName, ((InputGainExtendedWnd)wnd).ChannelNameText);
            WindObjMap.Add(InputGainSvIds.ChannelMode, ((InputGainExtendedWnd)wnd).ChannelNameText);
            WindObjMap.Add(InputGainSvIds.InputGain_PhantomRight_Status, ((InputGainExtendedWnd)wnd).InputGainLarge);  //Right Phantom Power Button
            WindObjMap.Add(InputGainSvIds.InputGain_PadRight_Status, ((InputGainExtendedWnd)wnd).InputGainLarge);  //Right Pad Button
            WindObjMap.Add(InputGainSvIds.InputGain_RightAB_Status, ((InputGainExtendedWnd)wnd).InputGainLarge);  //Right AB Button
            WindObjMap.Add(InputGainSvIds.InputGain_PhaseRight_Status, ((InputGainExtendedWnd)wnd).InputGainLarge); //Right Polarity Button
            WindObjMap.Add(InputGainSvIds.InputGain_MicGainRight_Status, ((InputGainExtendedWnd)wnd).InputGainLarge); //Right Mic Gain Encoder.
            WindObjMap.Add(InputGainSvIds.InputGain_TrimGainRight_Status, ((InputGainExtendedWnd)wnd).InputGainLarge); //Right Trim Gain Encoder.
            WindObjMap.Add(InputGainSvIds.InputGain_DelayStatusRight, ((InputGainExtendedWnd)wnd).InputGainLarge);   //Right Delay Button
            WindObjMap.Add(InputGainSvIds.InputGain_DelayValueRight_Status, ((InputGainExtendedWnd)wnd).InputGainLarge); // time on the right side of the screen
            WindObjMap.Add(InputGainSvIds.InputGain_DelayGroupRight_Status, ((InputGainExtendedWnd)wnd).InputGainLarge);  //Right Delay group Button
            WindObjMap.Add(InputGainSvIds.InputGain_DelayGroupValueRight_Status, ((InputGainExtendedWnd)wnd).InputGainLarge); // group value on the right side of the screen
            WindObjMap.Add(InputGainSvIds.SendTrimR_Status, ((InputGainExtendedWnd)wnd).InputGainLarge); //Right Direct Out Encoder.
            WindObjMap.Add(InputGainSvIds.InputGain_ReturnTrimRight_Status, ((InputGainExtendedWnd)wnd).InputGainLarge); //Right Return Encoder.
            WindObjMap.Add(InputGainSvIds.InputGain_InsertRight_Status, ((InputGainExtendedWnd)wnd).InputGainLarge);//Right Insert Select Button
            WindObjMap.Add(InputGainSvIds.InputGain_InsertEnableRight_Status, ((InputGainExtendedWnd)wnd).InputGainLarge);//Right Insert Enable Button
            WindObjMap.Add(InputGainSvIds.SendPatchNameR_Status, ((InputGainExtendedWnd)wnd).InputGainLarge); //needs to trigger the input window for the right channel.
            WindObjMap.Add(InputGainSvIds.InsertReturnPatchNameR_Status, ((InputGainExtendedWnd)wnd).InputGainLarge);//needs to trigger the input window for the right channel.
            WindObjMap.Add(InputGainSvIds.MainAudioPatchNameR_Status, ((InputGainExtendedWnd)wnd).InputGainLarge);//needs to trigger the input window for the right channel.
            WindObjMap.Add(InputGainSvIds.DirectOutPatchNameR_Status, ((InputGainExtendedWnd)wnd).InputGainLarge);//needs to trigger the input window for the right channel.
            WindObjMap.Add(InputGainSvIds.Main_AudioPatchRight_Status, ((InputGainExtendedWnd)wnd).InputGainLarge);//needs to trigger the input window for the right channel.
            WindObjMap.Add(InputGainSvIds.Return_AudioPatchRight_Status, ((InputGainExtendedWnd)wnd).InputGainLarge);//needs to trigger the input window for the right channel.
            WindObjMap.Add(InputGainSvIds.Send_AudioPatchRight_Status, ((InputGainExtendedWnd)wnd).InputGainLarge);//needs to trigger the input window for the right channel.
            WindObjMap.Add(InputGainSvIds.DirectOut_AudioPatchRight_Status, ((InputGainExtendedWnd)wnd).InputGainLarge);//needs to trigger the input window for the right channel.
            WindObjMap.Add(InputGainSvIds.DirectOutputAudio_SourceL_Status, ((InputGainExtendedWnd)wnd).InputGainLarge);
            WindObjMap.Add(InputGainSvIds.DirectOutputAudio_SourceR_Status, ((InputGainExtendedWnd)wnd).InputGainLarge);
            WindObjMap.Add(InputGainSvIds.SendAudio_SourceL_Status, ((InputGainExtendedWnd)wnd).InputGainLarge);
            WindObjMap.Add(InputGainSvIds.SendAudio_SourceR_Status, ((InputGainExtendedWnd)wnd).InputGainLarge);
            WindObjMap.Add(InputGainSvIds.DanDuganLeftStatus, ((InputGainExtendedWnd)wnd).InputGainLarge);
            WindObjMap.Add(InputGainSvIds.DanDuganRightStatus, ((InputGainExtendedWnd)wnd).InputGainLarge);
            WindObjMap.Add(InputGainSvIds.ChannelIdent, ((InputGainExtendedWnd)wnd).InputGainLarge); //needs to trigger the input window.
            WindObjMap.Add(InputGainSvIds.ChannelIdentRight, ((InputGainExtendedWnd)wnd).InputGainLarge); //needs to trigger the input window.
            // Delay units status, input types, icons and insert return types are bound last to the
            // same large control.
            WindObjMap.Add(InputGainSvIds.InputGain_DelayUnits_Status, ((InputGainExtendedWnd)wnd).InputGainLarge);
            WindObjMap.Add(InputGainSvIds.InputTypeLeft_Status, ((InputGainExtendedWnd)wnd).InputGainLarge);
            WindObjMap.Add(InputGainSvIds.InputTypeRight_Status, ((InputGainExtendedWnd)wnd).InputGainLarge);
            WindObjMap.Add(InputGainSvIds.InputIconLeft_Status, ((InputGainExtendedWnd)wnd).InputGainLarge);
            WindObjMap.Add(InputGainSvIds.InputIconRight_Status, ((InputGainExtendedWnd)wnd).InputGainLarge);
            WindObjMap.Add(InputGainSvIds.InsertReturnTypeLeft_Status, ((InputGainExtendedWnd)wnd).InputGainLarge);
            WindObjMap.Add(InputGainSvIds.InsertReturnTypeRight_Status, ((InputGainExtendedWnd)wnd).InputGainLarge);
        }
        #endregion

        #region --- Command Handler Section -------------------------------------------------------

        /// <summary>
        /// Registered in SvFunctionMap but with an empty body; the input type and icon ids still
        /// reach the display through WindObjMap.
        /// </summary>
        public void processInputTypeLeft(InputGainSvIds SvID) //Left Input Type
        {
        }
        public void processInputTypeRight(InputGainSvIds SvID) //Right Input Type
        {
        }
        public void processInputIconLeft(InputGainSvIds SvID) //Left Input Icon
        {
        }
        public void processInputIconRight(InputGainSvIds SvID) //Right Input Icon
        {
        }

        #region INPUT SELECTS

        /// <summary>
        /// Run by EntryPointMessage right after a phantom status is decoded; it presets the Changed
        /// variable to the inverse so the next phantom button press in HardwareEvent sends the
        /// opposite state. It does not notify. Only 1 counts as on: any other status, such as 2,
        /// presets 1.
        /// </summary>
        public void process_InputGain_Phantom_Status(InputGainSvIds SvID)
        {
            if (InputGain_PhantomStatusSV.Data == 1)
            {
                InputGain_PhantomChangedSV.Data = 0;
            }
            else
            {
                InputGain_PhantomChangedSV.Data = 1;
            }
        }

        /// <summary>
        /// Pad inversion: received 1 presets 0 for the next pad press, any other value presets 1.
        /// </summary>
        public void process_InputGain_Pad_Status(InputGainSvIds SvID)
        {
            if (InputGain_PadStatusSV.Data == 1)
            {
                InputGain_PadChangedSV.Data = 0;
            }
            else
            {
                InputGain_PadChangedSV.Data = 1;
            }
        }

        /// <summary>
        /// Phase inversion, read by the MicEncoderPanel_PhaseBtnEvent case of HardwareEvent.
        /// </summary>
        public void process_InputGain_Phase_Status(InputGainSvIds SvID)
        {
            if (InputGain_PhaseStatusSV.Data == 1)
            {
                InputGain_PhaseChangedSV.Data = 0;
            }
            else
            {
                InputGain_PhaseChangedSV.Data = 1;
            }
        }

        /// <summary>
        /// Left A/B inversion; the same status variable also gates the main patch checks in the FX
        /// and Waves select methods.
        /// </summary>
        public void process_InputGain_LeftAB_Status(InputGainSvIds SvID)
        {
            if (InputGain_LeftABStatusSV.Data == 1)
            {
                InputGain_LeftABChangedSV.Data = 0;
            }
            else
            {
                InputGain_LeftABChangedSV.Data = 1;
            }
        }

        /// <summary>
        /// Delay inversion uses InputGain_DelayStatusStatus, the variable behind the
        /// InputGain_DelayStatus id.
        /// </summary>
        public void process_InputGain_DelayStatus(InputGainSvIds SvID)
        {
            if (InputGain_DelayStatusStatus.Data == 1)
            {
                InputGain_DelayStatusChanged.Data = 0;
            }
            else
            {
                InputGain_DelayStatusChanged.Data = 1;
            }
        }

        /// <summary>
        /// Insert select inversion for the left side.
        /// </summary>
        public void process_InputGain_Insert_Status(InputGainSvIds SvID)
        {
            if (InputGain_InsertStatus.Data == 1)
            {
                InputGain_InsertChangedSV.Data = 0;
            }
            else
            {
                InputGain_InsertChangedSV.Data = 1;
            }
        }

        /// <summary>
        /// Insert enable inversion; no HardwareEvent case notifies InputGain_InsertEnableChangedSV,
        /// so the preset value waits for whatever subscriber reads it.
        /// </summary>
        public void process_InputGain_InsertEnable_Status(InputGainSvIds SvID)
        {
            if (InputGain_InsertEnableStatus.Data == 1)
            {
                InputGain_InsertEnableChangedSV.Data = 0;
            }
            else
            {
                InputGain_InsertEnableChangedSV.Data = 1;
            }
        }

        /// <summary>
        /// Right-side phantom inversion, sent only by the Dual_Mono branch of HardwareEvent.
        /// </summary>
        public void process_InputGain_PhantomRight_Status(InputGainSvIds SvID)
        {
            if (InputGain_PhantomRightStatusSV.Data == 1)
            {
                InputGain_PhantomRightChangedSV.Data = 0;
            }
            else
            {
                InputGain_PhantomRightChangedSV.Data = 1;
            }
        }

        /// <summary>
        /// Right pad inversion, sent by the InputRight_PadBtnEvent case.
        /// </summary>
        public void process_InputGain_PadRight_Status(InputGainSvIds SvID)
        {
            if (InputGain_PadRightStatusSV.Data == 1)
            {
                InputGain_PadRightChangedSV.Data = 0;
            }
            else
            {
                InputGain_PadRightChangedSV.Data = 1;
            }
        }

        /// <summary>
        /// Right phase inversion, sent by the InputRight_PhaseBtnEvent case.
        /// </summary>
        public void process_InputGain_PhaseRight_Status(InputGainSvIds SvID)
        {
            if (InputGain_PhaseRightStatusSV.Data == 1)
            {
                InputGain_PhaseRightChangedSV.Data = 0;
            }
            else
            {
                InputGain_PhaseRightChangedSV.Data = 1;
            }
        }

        /// <summary>
        /// Right delay inversion, sent by the InputRight_DelayBtnEvent case.
        /// </summary>
        public void process_InputGain_DelayStatusRight(InputGainSvIds SvID)
        {
            if (InputGain_DelayStatusRightStatus.Data == 1)
            {
                InputGain_DelayStatusRightChanged.Data = 0;
            }
            else
            {
                InputGain_DelayStatusRightChanged.Data = 1;
            }
        }

        /// <summary>
        /// Right insert select inversion, sent by the InputRight_InsertBtnEvent case.
        /// </summary>
        public void process_InputGain_InsertRight_Status(InputGainSvIds SvID)
        {
            if (InputGain_InsertRightStatus.Data == 1)
            {
                InputGain_InsertRightChangedSV.Data = 0;
            }
            else
            {
                InputGain_InsertRightChangedSV.Data = 1;
            }
        }

        /// <summary>
        /// Right A/B inversion, sent by the InputRight_ABBtnEvent case.
        /// </summary>
        public void process_InputGain_RightAB_Status(InputGainSvIds SvID)
        {
            if (InputGain_RightABStatusSV.Data == 1)
            {
                InputGain_RightABChangedSV.Data = 0;
            }
            else
            {
                InputGain_RightABChangedSV.Data = 1;
            }
        }

        /// <summary>
        /// Right insert enable inversion, stored in InputGain_InsertEnableRightChangedSV without
        /// notifying.
        /// </summary>
        public void process_InputGain_InsertEnableRight_Status(InputGainSvIds SvID)
        {
            if (InputGain_InsertEnableRightStatus.Data == 1)
            {
                InputGain_InsertEnableRightChangedSV.Data = 0;
            }
            else
            {
                InputGain_InsertEnableRightChangedSV.Data = 1;
            }
        }

        #region __ ICON CHANGES __ 

        /// <summary>
        /// Sets the left icon flags from the four left patch values; objItem must be an
        /// InputGainControlLarge or the cast throws. The higher ranges are tested first and win,
        /// leaving FxPatchedL unchanged; otherwise WavesPatchedL is cleared and FxPatchedL follows
        /// the lower ranges. Example: main 240 sets WavesPatchedL to 1; main 210 with the others at
        /// 1 sets WavesPatchedL 0 and FxPatchedL 1.
        /// </summary>
        private void UpdateFxIconLeft(UserControl objItem)
        {
            if ((MainAudioPatch >= 235 && MainAudioPatch <= 298) || (DirctOutputAudioPatch >= 233 && DirctOutputAudioPatch <= 296) || (SendOutputAudioPatch >= 233 && SendOutputAudioPatch <= 296) || (ReturnAudioPatch >= 235 && ReturnAudioPatch <= 298))
            {
                ((InputGainControlLarge) objItem).WavesPatchedL_Value = 1;
            }
            else
            {
                ((InputGainControlLarge)objItem).WavesPatchedL_Value = 0;
                // Direct out and send use the ranges starting at 201 and 233, main and return the
                // ranges starting at 203 and 235, matching the select methods.
                if ((MainAudioPatch >= 203 && MainAudioPatch <= 234) || (DirctOutputAudioPatch >= 201 && DirctOutputAudioPatch <= 232) || (SendOutputAudioPatch >= 201 && SendOutputAudioPatch <= 232) || (ReturnAudioPatch >= 203 && ReturnAudioPatch <= 234))
                {
                    ((InputGainControlLarge) objItem).FxPatchedL_Value = 1;
                }
                else
                {
                    ((InputGainControlLarge) objItem).FxPatchedL_Value = 0;
                }
            }
        }

        /// <summary>
        /// Right-side version of UpdateFxIconLeft; the return value is read from
        /// Return_AudioPatchRight_Status directly, the same data ReturnAudioPatchRight exposes.
        /// </summary>
        private void UpdateFxIconRight(UserControl objItem)
        {
            if ((MainAudioPatchRight >= 235 && MainAudioPatchRight <= 298) || (DirectOutputAudioPatchRight >= 233 && DirectOutputAudioPatchRight <= 296) || (SendOutputAudioPatchRight >= 233 && SendOutputAudioPatchRight <= 296) || (Return_AudioPatchRight_Status.Data >= 235 && Return_AudioPatchRight_Status.Data <= 298))
            {
                ((InputGainControlLarge)objItem).WavesPatchedR_Value = 1;
            }
            else
            {
                ((InputGainControlLarge)objItem).WavesPatchedR_Value = 0;
                if ((MainAudioPatchRight >= 203 && MainAudioPatchRight <= 234) || (DirectOutputAudioPatchRight >= 201 && DirectOutputAudioPatchRight <= 232) || (SendOutputAudioPatchRight >= 201 && SendOutputAudioPatchRight <= 232) || (Return_AudioPatchRight_Status.Data >= 203 && Return_AudioPatchRight_Status.Data <= 234))
                {
                    ((InputGainControlLarge) objItem).FxPatchedR_Value = 1;
                }
                else
                {
                    ((InputGainControlLarge) objItem).FxPatchedR_Value = 0;
                }
            }
        }

        #endregion

        /// <summary>
        /// Runs on the control's dispatcher thread, queued by EntryPointMessage, and copies one
        /// id's variable into the matching control or window property. Gctrl is set only when
        /// objItem is exactly an InputGainControlLarge; for other controls it stays null, so they
        /// work only with cases that do not use it. The variable is read when this runs, so it may
        /// hold a value newer than the message that queued it.
        /// </summary>
        private void UpdateSingleInputGainControl(UserControl objItem, int objtype, InputGainSvIds SvID)
        {
            InputGainControlLarge Gctrl = null;
            // This local hides the field of the same name; the cast to InputGainExtendedWnd runs
            // for every id, so a field of another window type throws before the switch.
            var inputgain_wnd = (InputGainExtendedWnd)this.inputgain_wnd;
            if (objItem.GetType() == typeof(InputGainControlLarge))
            {
                Gctrl = (InputGainControlLarge)objItem;
            }

            switch (SvID)
            {
                case InputGainSvIds.ChannelName:
                    string TheName = ChannelSV.Data;
                    ((SizableTextControl)objItem).Text_Value = TheName;
                    // Drops the first six characters of the system name for this strip; a name
                    // shorter than six characters makes Remove throw ArgumentOutOfRangeException.
                    // Example: a nine-character name keeps its last three. When nothing remains
                    // the label keeps its previous text.
                    string std = BaseObject.SystemInputChannelNames[CurrentStripIndex].Remove(0, 6);
                    if (!string.IsNullOrEmpty(std))
                    {
                        ((InputGainExtendedWnd)this.inputgain_wnd).lblIG.Content = " - " + std;
                    }
                    break;
                case InputGainSvIds.InputTypeLeft_Status:
                    // The status byte is cast straight to RackInputSocketTypes without a range
                    // check.
                    Gctrl.InputTypeL_Value = (RackInputSocketTypes) InputTypeLeft_StatusSv.Data;
                    break;
                case InputGainSvIds.InputTypeRight_Status:
                    Gctrl.InputTypeR_Value = (RackInputSocketTypes) InputTypeRight_StatusSv.Data;
                    break;
                case InputGainSvIds.ChannelMode:
                    // Channel mode goes to the window, not to a control, so this case works even
                    // when objItem is the text control.
                    inputgain_wnd.ChannelModeVal = ChannelMode.Data;
                    break;
                case InputGainSvIds.ChannelIdent:
                    Gctrl.ChannelIdentSV_Value = ChannelIdent.Data;
                    break;
                case InputGainSvIds.ChannelIdentRight:
                    Gctrl.ChannelIdentSVRight_Value = ChannelIdentRight.Data;
                    break;
                case InputGainSvIds.InsertReturnTypeLeft_Status:
                    Gctrl.InsertReturnTypeLeft_Value = InsertReturnTypeLeft_Status.Data;
                    break;
                case InputGainSvIds.InsertReturnTypeRight_Status:
                    Gctrl.InsertReturnTypeRight_Value = InsertReturnTypeRight_Status.Data;
                    break;
                // All four left patch ids take one path: icons are recomputed, then every left
                // patch value plus the left A/B status is pushed to the window and the socket
                // controller, so any single patch change refreshes the whole left set. The
                // null-conditional calls skip a missing window or surface object.
                case InputGainSvIds.Main_AudioPatch_Status:
                    UpdateFxIconLeft(objItem);
                    inputgain_wnd?.SetupLeftPatch(MainAudioPatch, ReturnAudioPatch, SendOutputAudioPatch, DirctOutputAudioPatch, InputGainLeftABStatus);
                    MySurfaceDm?.SocketAssignController.SetupLeftPatch(MainAudioPatch, ReturnAudioPatch, SendOutputAudioPatch, DirctOutputAudioPatch, InputGainLeftABStatus);
                    break;
                case InputGainSvIds.Send_AudioPatch_Status:
                    UpdateFxIconLeft(objItem);
                    inputgain_wnd?.SetupLeftPatch(MainAudioPatch, ReturnAudioPatch, SendOutputAudioPatch, DirctOutputAudioPatch, InputGainLeftABStatus);
                    MySurfaceDm?.SocketAssignController.SetupLeftPatch(MainAudioPatch, ReturnAudioPatch, SendOutputAudioPatch, DirctOutputAudioPatch, InputGainLeftABStatus);
                    break;
                case InputGainSvIds.DirectOut_AudioPatch_Status:
                    UpdateFxIconLeft(objItem);
                    inputgain_wnd?.SetupLeftPatch(MainAudioPatch, ReturnAudioPatch, SendOutputAudioPatch, DirctOutputAudioPatch, InputGainLeftABStatus);
                    MySurfaceDm?.SocketAssignController.SetupLeftPatch(MainAudioPatch, ReturnAudioPatch, SendOutputAudioPatch, DirctOutputAudioPatch, InputGainLeftABStatus);
                    break;
                case InputGainSvIds.InsertReturn_AudioPatch_Status:
                    UpdateFxIconLeft(objItem);
                    inputgain_wnd?.SetupLeftPatch(MainAudioPatch, ReturnAudioPatch, SendOutputAudioPatch, DirctOutputAudioPatch, InputGainLeftABStatus);
                    MySurfaceDm?.SocketAssignController.SetupLeftPatch(MainAudioPatch, ReturnAudioPatch, SendOutputAudioPatch, DirctOutputAudioPatch, InputGainLeftABStatus);
                    break;
                // Right patch ids follow the same path with the right patch values, and these
                // calls also pass InputGainLeftABStatus.
                case InputGainSvIds.Main_AudioPatchRight_Status:
                    UpdateFxIconRight(objItem);
                    inputgain_wnd?.SetupRightPatch(MainAudioPatchRight, ReturnAudioPatchRight, SendOutputAudioPatchRight, DirectOutputAudioPatchRight, InputGainLeftABStatus);
                    MySurfaceDm?.SocketAssignController.SetupRightPatch(MainAudioPatchRight, ReturnAudioPatchRight, SendOutputAudioPatchRight, DirectOutputAudioPatchRight, InputGainLeftABStatus);
                    break;
                case InputGainSvIds.Send_AudioPatchRight_Status:
                    UpdateFxIconRight(objItem);
                    inputgain_wnd?.SetupRightPatch(MainAudioPatchRight, ReturnAudioPatchRight, SendOutputAudioPatchRight, DirectOutputAudioPatchRight, InputGainLeftABStatus);
                    MySurfaceDm?.SocketAssignController.SetupRightPatch(MainAudioPatchRight, ReturnAudioPatchRight, SendOutputAudioPatchRight, DirectOutputAudioPatchRight, InputGainLeftABStatus);
                    break;
                case InputGainSvIds.DirectOut_AudioPatchRight_Status:
                    UpdateFxIconRight(objItem);
                    inputgain_wnd?.SetupRightPatch(MainAudioPatchRight, ReturnAudioPatchRight, SendOutputAudioPatchRight, DirectOutputAudioPatchRight, InputGainLeftABStatus);
                    MySurfaceDm?.SocketAssignController.SetupRightPatch(MainAudioPatchRight, ReturnAudioPatchRight, SendOutputAudioPatchRight, DirectOutputAudioPatchRight, InputGainLeftABStatus);
                    break;
                case InputGainSvIds.Return_AudioPatchRight_Status:  
                    UpdateFxIconRight(objItem);
                    inputgain_wnd?.SetupRightPatch(MainAudioPatchRight, ReturnAudioPatchRight, SendOutputAudioPatchRight, DirectOutputAudioPatchRight, InputGainLeftABStatus);
                    MySurfaceDm?.SocketAssignController.SetupRightPatch(MainAudioPatchRight, ReturnAudioPatchRight, SendOutputAudioPatchRight, DirectOutputAudioPatchRight, InputGainLeftABStatus);
                    break;
                // Source statuses are copied as raw 16-bit values; the step cycle lives in the
                // Process...Source methods, not here.
                case InputGainSvIds.DirectOutputAudio_SourceL_Status:
                    Gctrl.DirectOutSrcLeft_Value = DirectOutputAudio_SourceL_Status.Data;
                    break;
                case InputGainSvIds.DirectOutputAudio_SourceR_Status:
                    Gctrl.DirectOutSrcRight_Value = DirectOutputAudio_SourceR_Status.Data;
                    break;
                case InputGainSvIds.SendAudio_SourceL_Status:
                    Gctrl.SendSrcLeft_Value = SendAudio_SourceL_Status.Data;
                    break;
                case InputGainSvIds.SendAudio_SourceR_Status:
                    Gctrl.SendSrcRight_Value = SendAudio_SourceR_Status.Data;
                    break;
                // A status of 1 selects one fixed two-line label; any other value selects the
                // other label.
                case InputGainSvIds.DanDuganLeftStatus:
                    if (DanDuganLeftStatus.Data == 1)
                    {
                        ((InputGainControlLarge) objItem).DuganNameL_Value = "   Dan\nDugan";
                    }
                    else
                    {
                        ((InputGainControlLarge) objItem).DuganNameL_Value = "Waves";
                    }
                    break;
                case InputGainSvIds.DanDuganRightStatus:
                    if (DanDuganRightStatus.Data == 1)
                    {
                        ((InputGainControlLarge) objItem).DuganNameR_Value = "   Dan\nDugan";
                    }
                    else
                    {
                        ((InputGainControlLarge) objItem).DuganNameR_Value = "Waves";
                    }
                    break;
                case InputGainSvIds.InputIconLeft_Status:

                    UpdateFxIconRight(objItem);
                    break;
                // Icon ids recompute the right FX and Waves flags from the right patch values; the
                // icon value itself is not read here.
                case InputGainSvIds.InputIconRight_Status:

                    UpdateFxIconRight(objItem);
                    break;
                case InputGainSvIds.InputGain_Phantom_Status:
                    // The left switch statuses are copied as they arrived; these display values
                    // are independent of the inverted values the toggle handlers preset.
                    Gctrl.PhantomSV_Value = InputGain_PhantomStatusSV.Data;
                    break;
                case InputGainSvIds.InputGain_Pad_Status:
                    Gctrl.PadSV_Value = InputGain_PadStatusSV.Data;
                    break;
                case InputGainSvIds.InputGain_LeftAB_Status:
                    Gctrl.LeftAB_Value = InputGain_LeftABStatusSV.Data;
                    break;
                case InputGainSvIds.InputGain_Phase_Status:
                    Gctrl.PhaseSV_Value = InputGain_PhaseStatusSV.Data;
                    break;
                case InputGainSvIds.InputGain_MicGain_Status:
                    Gctrl.MicGainSV_Value = InputGain_MicGainStatusSV.Data;
                    break;
                // Send trim values are shown through properties named DirectOut on the control.
                case InputGainSvIds.SendTrimL_Status:
                    Gctrl.DirectOutSV_Value = InputGain_DirectOutStatus.Data;
                    break;
                case InputGainSvIds.InputGain_ReturnTrim_Status:
                    Gctrl.ReturnTrimSV_Value = InputGain_ReturnTrimStatus.Data;
                    break;
                case InputGainSvIds.InputGain_Insert_Status:
                    Gctrl.InsertSV_Value = InputGain_InsertStatus.Data;
                    break;
                case InputGainSvIds.InputGain_InsertEnable_Status:
                    Gctrl.InsertEnableSV_Value = InputGain_InsertEnableStatus.Data;
                    break;
                case InputGainSvIds.InputGain_InsertEnableRight_Status:
                    Gctrl.InsertEnableRightSV_Value = InputGain_InsertEnableRightStatus.Data;
                    break;
                    #region PATCH NAMES
                // Patch names are copied to the control as received; the left send name goes to
                // InsertSendL_Value.
                case InputGainSvIds.SendPatchNameL_Status:
                    Gctrl.InsertSendL_Value = SendPatchNameL_Status.Data;
                    break;
                case InputGainSvIds.InsertReturnPatchNameL_Status:
                    Gctrl.InsertReturnNameL_Value = InsertReturnPatchNameL_Status.Data;
                    break;
                case InputGainSvIds.MainAudioPatchNameL_Status:
                    Gctrl.MainInputSocketNameL_Value = MainAudioPatchNameL_Status.Data;
                    break;
                case InputGainSvIds.DirectOutPatchNameL_Status:
                    Gctrl.DirectOutLeftName_Value = DirectOutPatchNameL.Data;
                    break;
                case InputGainSvIds.DirectOutPatchNameR_Status:
                    Gctrl.DirectOutRightName_Value = DirectOutPatchNameR.Data;
                    break;
                case InputGainSvIds.SendPatchNameR_Status:
                    Gctrl.InsertSendNameR_Value = SendPatchNameR_Status.Data;
                    break;
                case InputGainSvIds.InsertReturnPatchNameR_Status:
                    Gctrl.InsertReturnNameR_Value = InsertReturnPatchNameR_Status.Data;
                    break;
                case InputGainSvIds.MainAudioPatchNameR_Status:
                    Gctrl.MainInputSocketNameR_Value = MainAudioPatchName_Status.Data;
                    break;
                    #endregion PATCH NAMES
                case InputGainSvIds.InputGain_TrimGain_Status:
                    Gctrl.TrimSV_Value = InputGain_TrimGainStatusSV.Data;
                    break;
                case InputGainSvIds.InputGain_DelayValue_Status:
                    // The delay time is cast to int for the control.
                    Gctrl.DelayTimeLeft_Value = (int)InputGain_DelayValueStatus.Data;
                    break;
                case InputGainSvIds.InputGain_DelayStatus:
                    Gctrl.DelaySV_Value = InputGain_DelayStatusStatus.Data;
                    break;

                // 0xFF marks no group: the name is blanked and the group time left as it was,
                // while the number 0xFF is still stored on the control. Any other value looks up
                // the time and name from MySurfaceDm.
                case InputGainSvIds.InputGain_DelayGroup_Status:
                    if (InputGain_DelayGroupStatusSV.Data != 0xFF)
                    {
                        Gctrl.DelayGroupTimeValueLeft_Value = MySurfaceDm.getDelayGroupTime(InputGain_DelayGroupStatusSV.Data);
                        Gctrl.DelayGroupNameLeft_Value = MySurfaceDm.getDelayGroupName(InputGain_DelayGroupStatusSV.Data);
                    }
                    else
                    {
                        Gctrl.DelayGroupNameLeft_Value = "";
                    }
                    Gctrl.DelayGroupNumberLeft_Value = InputGain_DelayGroupStatusSV.Data;
                    break;
                case InputGainSvIds.InputGain_DelayGroupRight_Status:
                    if (InputGain_DelayGroupRightStatusSV.Data != 0xFF)
                    {
                        Gctrl.DelayGroupTimeValueRight_Value = MySurfaceDm.getDelayGroupTime(InputGain_DelayGroupRightStatusSV.Data);
                        Gctrl.DelayGroupNameRight_Value = MySurfaceDm.getDelayGroupName(InputGain_DelayGroupRightStatusSV.Data);
                    }
                    else
                    {
                        Gctrl.DelayGroupNameRight_Value = "";
                    }
                    Gctrl.DelayGroupNumberRight_Value = InputGain_DelayGroupRightStatusSV.Data;
                    break;
                // A group time message overwrites the time that the group status lookup set, so
                // whichever of the two is handled last decides what is shown.
                case InputGainSvIds.InputGain_DelayGroupValue_Status:
                    Gctrl.DelayGroupTimeValueLeft_Value = (int)InputGain_DelayGroupValueStatusSV.Data;
                    break;
                case InputGainSvIds.InputGain_DelayGroupValueRight_Status:
                    Gctrl.DelayGroupTimeValueRight_Value = (int)InputGain_DelayGroupValueRightStatusSV.Data;
                    break;
                case InputGainSvIds.InputGain_MicGainRight_Status:
                    Gctrl.MicGainRight_D_SV_Value = InputGain_MicGainRightStatusSV.Data;
                    break;
                case InputGainSvIds.InputGain_PhantomRight_Status:
                    Gctrl.PhantomRightSV_Value = InputGain_PhantomRightStatusSV.Data;
                    break;
                case InputGainSvIds.InputGain_PadRight_Status:
                    Gctrl.PadRightSV_Value = InputGain_PadRightStatusSV.Data;
                    break;
                case InputGainSvIds.InputGain_RightAB_Status:
                    Gctrl.RightAB_Value = InputGain_RightABStatusSV.Data;
                    break;
                case InputGainSvIds.InputGain_PhaseRight_Status:
                    Gctrl.PhaseRightSV_Value = InputGain_PhaseRightStatusSV.Data;
                    break;
                case InputGainSvIds.InputGain_DelayStatusRight:
                    Gctrl.DelayRightSV_Value = InputGain_DelayStatusRightStatus.Data;
                    break;
                case InputGainSvIds.InputGain_DelayValueRight_Status:
                    Gctrl.DelayTimeRight_Value = (int)InputGain_DelayValueRightStatus.Data;
                    break;
                // Delay units shown here come from the received status variable, not from the
                // value HardwareEvent sends.
                case InputGainSvIds.InputGain_DelayUnits_Status:
                    Gctrl.DelayUnits = DelayUnitsStatus.Data;
                    break;
                case InputGainSvIds.InputGain_TrimGainRight_Status:
                    Gctrl.TrimRightSV_Value = InputGain_TrimGainRightStatusSV.Data;
                    break;
                case InputGainSvIds.SendTrimR_Status:
                    Gctrl.DirectOutRightSV_Value = InputGain_DirectOutRightStatus.Data;
                    break;
                case InputGainSvIds.InputGain_ReturnTrimRight_Status:
                    Gctrl.ReturnTrimRightSV_Value = InputGain_ReturnTrimRightStatus.Data;
                    break;
                case InputGainSvIds.InputGain_InsertRight_Status:
                    Gctrl.InsertRightSV_Value = InputGain_InsertRightStatus.Data;
                    break;

                // Ids of sent values are not bound in WindObjMap, so these cases are normally not
                // reached; each does nothing, as does the default.
                case InputGainSvIds.InputGain_DelayUnits_Event:
                    break;
                case InputGainSvIds.InputGain_Phantom_Changed:
                    break;
                case InputGainSvIds.InputGain_Phase_Changed:
                    break;
                case InputGainSvIds.InputGain_MicGain_Changed:
                    break;
                case InputGainSvIds.InputGain_TrimGain_Changed:
                    break;
                case InputGainSvIds.InputGain_LeftAB_Changed:
                    break;
                case InputGainSvIds.InputGain_DelayStatus_Changed:
                    break;
                case InputGainSvIds.InputGain_DelayValue_Changed:
                    break;
                case InputGainSvIds.InputGain_DelayGroup_Changed:
                    break;
                case InputGainSvIds.InputGain_DelayGroupValue_Changed:
                    break;
                case InputGainSvIds.SocketBaChanged:
                    break;
                case InputGainSvIds.Main_AudioPatch_Event:
                    break;
                case InputGainSvIds.InsertReturnAudioPatch_Event:
                    break;
                case InputGainSvIds.SendAudioPatch_Event:
                    break;
                case InputGainSvIds.InputGain_Pad_Changed:
                    break;
                case InputGainSvIds.DirectOut_Patch_Event:
                    break;
                case InputGainSvIds.InsertReturnTypeLeft_Event:
                    break;
                case InputGainSvIds.InsertReturnTypeRight_Event:
                    break;
                case InputGainSvIds.InputGain_PhantomRight_Changed:
                    break;
                case InputGainSvIds.InputGain_PhaseRight_Changed:
                    break;
                case InputGainSvIds.InputGain_MicGainRight_Changed:
                    break;
                case InputGainSvIds.InputGain_TrimGainRight_Changed:
                    break;
                case InputGainSvIds.InputGain_RightAB_Changed:
                    break;
                case InputGainSvIds.InputGain_DelayStatusRight_Changed:
                    break;
                case InputGainSvIds.InputGain_DelayValueRight_Changed:
                    break;
                case InputGainSvIds.InputGain_DelayGroupRight_Changed:
                    break;
                case InputGainSvIds.InputGain_DelayGroupValueRight_Changed:
                    break;
                case InputGainSvIds.SendTrimL_Event:
                    break;
                case InputGainSvIds.InputGain_ReturnTrim_Changed:
                    break;
                case InputGainSvIds.InputGain_Insert_Changed:
                    break;
                case InputGainSvIds.InputGain_InsertEnable_Changed:
                    break;
                case InputGainSvIds.SendTrimR_Event:
                    break;
                case InputGainSvIds.InputGain_ReturnTrimRight_Changed:
                    break;
                case InputGainSvIds.InputGain_InsertRight_Changed:
                    break;
                case InputGainSvIds.InputGain_InsertEnableRight_Changed:
                    break;
                case InputGainSvIds.Main_AudioPatchRightChanged:
                    break;
                case InputGainSvIds.Return_AudioPatchRightChanged:
                    break;
                case InputGainSvIds.SendOutput_AudioPatchRightChanged:
                    break;
                case InputGainSvIds.InputGain_PadRight_Changed:
                    break;
                case InputGainSvIds.DirectOut_PatchRight_Event:
                    break;
                case InputGainSvIds.SendTrimEnableL_Event:
                    break;
                case InputGainSvIds.SendTrimEnableL_Status:
                    break;
                case InputGainSvIds.SendTrimEnableR_Event:
                    break;
                case InputGainSvIds.SendTrimEnableR_Status:
                    break;
                case InputGainSvIds.DirectOutputAudio_SourceL_Event:
                    break;
                case InputGainSvIds.DirectOutputAudio_SourceR_Event:
                    break;
                case InputGainSvIds.SendAudio_SourceL_Event:
                    break;
                case InputGainSvIds.SendAudio_SourceR_Event:
                    break;
                default:
                    break;

            }

        }

        /// <summary>
        /// Matches UpdateSingleInputGainControl so Dispatcher.BeginInvoke can call it with objItem,
        /// objtype and the id in that order.
        /// </summary>
        private delegate void UpdateSingleInputGainStatus(UserControl objItem,
                                   int objtype,
                                   InputGainSvIds SvID);
        #endregion INPUT SELECTS

        /// <summary>
        /// Data messages are decoded into the mapped variable, passed to any handler and queued for
        /// display; float messages skip the handler; other types go to the base class. Any
        /// exception, including a failed cast of a bound object to UserControl, is logged with the
        /// object's Name and then dropped.
        /// </summary>
        public override ushort EntryPointMessage(Galritra.Messages.Message message)
        {
            try
            {
                if (message.MessageType == Galritra.Messages.Message.eMsgType.DataMsg)
                {
                    // The parameter id is cast to InputGainSvIds without a range check; an id
                    // missing from SvMap leaves SvData null when handed to DecodeMessage.
                    ushort SvId = message.SvParamID;
                    StateVars SvData;
                    SvMap.TryGetValue((InputGainSvIds)SvId, out SvData);
                    DecodeMessage(message, SvData);

                    CommandHandler actionObj;
                    // The handler runs after decoding, so it sees the new status: phantom status 1
                    // arriving sets the phantom Changed variable to 0 before the display update is
                    // queued.
                    SvFunctionMap.TryGetValue((InputGainSvIds)SvId, out actionObj);
                    if (actionObj != null)
                    {
                        actionObj((InputGainSvIds)SvId);
                    }
                    object underlyingObj;
                    // Before MapSVIdsToWndObjMap has run, or for an unbound id, this finds nothing
                    // and the value is stored without a display update.
                    WindObjMap.TryGetValue((InputGainSvIds)SvId, out underlyingObj);
                    UserControl objItem = (UserControl)underlyingObj;
                    int objtype = ObjType;
                    if (objItem != null)
                    {
                        // BeginInvoke queues the update on the control's UI thread and returns at
                        // once, so this method never waits for the display.
                        objItem.Dispatcher.BeginInvoke(new UpdateSingleInputGainStatus(UpdateSingleInputGainControl), objItem,
                                                    objtype,
                                                    (InputGainSvIds)SvId);
                    }
                }
                else if (message.MessageType == Galritra.Messages.Message.eMsgType.DataFloatMsg)
                {
                    // Float messages are decoded and shown the same way but run no SvFunctionMap
                    // handler.
                    ushort SvId = message.SvParamID;
                    StateVars SvData;
                    SvMap.TryGetValue((InputGainSvIds)SvId, out SvData);
                    DecodeMessage(message, SvData);
                    object underlyingObj;
                    WindObjMap.TryGetValue((InputGainSvIds)SvId, out underlyingObj);
                    var objItem = (UserControl)underlyingObj;
                    int objtype = ObjType;
                    if (objItem != null)
                    {
                        objItem.Dispatcher.BeginInvoke(new UpdateSingleInputGainStatus(UpdateSingleInputGainControl), objItem,
                                                    objtype,
                                                    (InputGainSvIds)SvId);
                    }
                }
                else
                {
                    // Any other message type is handed to SurfaceObject; its return value is not
                    // passed on.
                    base.EntryPointMessage(message);
                }
            }
            catch (Exception e)
            {
                // Error logging 
                Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write(string.Format("Can't find SV in this InputGain object {0}",
                                                                        Name),
                                                                        MelriRa.Properties.ClassSettings.Default.ProcessName);
                // The full exception text goes into a second log entry under the same process
                // name.
                Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write(e.ToString(),
                                                                        MelriRa.Properties.ClassSettings.Default.ProcessName);
            }
            // 0 is returned whether the message was handled, passed to the base class or failed.
            return 0;
        }
        #endregion
    }
}
