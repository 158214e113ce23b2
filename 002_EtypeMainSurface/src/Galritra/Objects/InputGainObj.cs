/*
 * Holds the state variables for one input strip's gain window: a left side and, when the I/O
 * mapping reports the channel as stereo, a right side. Incoming messages name a state variable by
 * numeric ID. EntryPointMessage decodes each one through SvMap, runs any toggle handler from
 * SvFunctionMap, and queues a redraw of the WPF control found in WindObjMap. Status handlers store
 * the inverse of each switch in its paired event variable, so on a press HardwareEvent only
 * notifies that variable, or writes zero into a gain variable for an encoder press. The
 * constructor fills SvMap and SvFunctionMap, and MapSVIdsToWndObjMap must run before window
 * updates can land.
 */
#region Using statements

using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using MelriRa;
using MelriRa.GUIControls;
using Etype_MainSurface;
using Microsoft.Practices.EnterpriseLibrary.Logging;
#endregion
namespace Galritra.Objects
{
    // The channel strip is parent to most of the controls displayed in the small GUI inputgain window
    public class InputGainObj : SurfaceObject
    {
// ReSharper disable InconsistentNaming
        public enum InputGainSvIds : ushort
        {
            /// <summary>
            /// Members after ChannelName take consecutive ushort values with no gaps, so
            /// ChannelMode is 1, InputGain_DelayUnits_Event is 2 and InputGain_DelayUnits_Status is
            /// 3. EntryPointMessage and getSV cast the raw parameter ID straight to this enum,
            /// which makes each member's position its external ID. Inserting, removing or
            /// reordering a member shifts every ID after it and breaks agreement with whatever
            /// sends these numbers.
            /// </summary>
            ChannelName = 0,
            ChannelMode,
            /// <summary>
            /// An ID's suffix does not by itself tell which field backs it. For example,
            /// SendTrimL_Event is backed by InputGain_DirectOutChangedSV and
            /// MainAudioPatchNameR_Status by MainAudioPatchName_Status, so read the SvMap
            /// registrations in the constructor before relying on a name.
            /// </summary>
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
            /// ChannelIdent and ChannelIdentRight are the last two IDs. In this class they are set
            /// through SetChannelIdent and ClearAllChannelIdent rather than through HardwareEvent,
            /// and both are registered for redraw in MapSVIdsToWndObjMap.
            /// </summary>
            ChannelIdent,
            ChannelIdentRight
        } ;

        /// <summary>
        /// Encoder positions for a mono strip, numbered from 0 by declaration order. The four Dummy
        /// entries fill 0 to 3, so MicGain is 4, TrimGain 5, Delay 6, SendTrim 7 and ReturnTrim 8.
        /// Changing the order or removing a Dummy entry renumbers every later encoder.
        /// </summary>
        public enum MonoInputGainEncoder : ushort
        {
            Dummy1, Dummy2, Dummy3, Dummy4, MicGain, TrimGain,
            Delay, SendTrim, ReturnTrim
        }

        /// <summary>
        /// Encoder positions for a stereo strip, numbered from 0. Dummy1 is 0, the left MicGain to
        /// ReturnTrim occupy 1 to 5, their right counterparts 6 to 10, and Dummy12 closes the set
        /// at 11. As with the mono set, the values come only from declaration order.
        /// </summary>
        public enum StereoInputGainEncoder : ushort
        {
            Dummy1, MicGain, TrimGain, Delay, SendTrim, ReturnTrim,
            MicGainRight, TrimGainRight, DelayRight, SendTrimRight,
            ReturnTrimRight, Dummy12
        }

        // ReSharper restore InconsistentNaming

        private readonly StateVarsString ChannelSV = new StateVarsString("Test Name", false, false);
        /// <summary>
        /// ChannelMode is copied into the window's ChannelModeVal by UpdateSingleInputGainControl.
        /// HardwareEvent does not read it; it asks the I/O mapping object for the stereo mode on
        /// every event instead.
        /// </summary>
        private readonly StateVarsSwitch ChannelMode = new StateVarsSwitch((byte)0, false, false);
        /// <summary>
        /// Both delay-unit variables start at 1. DelayUnitsStatus is the one shown in the control.
        /// DelayUnitsChanged is registered as InputGain_DelayUnits_Event and receives the raw unit
        /// byte in HardwareEvent.
        /// </summary>
        private readonly StateVarsSwitch DelayUnitsStatus = new StateVarsSwitch((byte)1, false, false);
        private readonly StateVarsSwitch DelayUnitsChanged = new StateVarsSwitch((byte)1, false, false);

        /// <summary>
        /// Assignment sets for the left and right inputs of this strip, reachable through the
        /// InputGainAssignementSet and InputGainRightAssignementSet properties; no method in this
        /// class reads them.
        /// </summary>
        public AssignmentSet AssChannelIp;
        public AssignmentSet AssRightChannelIp;

        /// <summary>
        /// Starts false. The mono or stereo decisions in this class come from GetStereoMode on the
        /// I/O mapping object, not from this field.
        /// </summary>
        public bool stereovalue = false;

        /// <summary>
        /// Window last passed to MapSVIdsToWndObjMap. UpdateSingleInputGainControl casts it to
        /// InputGainExtendedWnd for the channel name label, channel mode and patch setup, so that
        /// method must have run before any queued redraw executes.
        /// </summary>
        public Window inputgain_wnd;

        // These are the SV values that the hardware driven fader event can write to.
        // These SV values are matched to an UpdateSingleInputControl Dispatcher SV param select call
        private readonly StateVarsSwitch InputGain_PhantomChangedSV = new StateVarsSwitch((byte)0, false, false);
        /// <summary>
        /// Each switch event variable here is a one-byte on/off target that HardwareEvent notifies
        /// without writing. Its Data is set beforehand by the matching process_*_Status handler to
        /// the opposite of the current status.
        /// </summary>
        private readonly StateVarsSwitch InputGain_PadChangedSV = new StateVarsSwitch((byte)0, false, false);
        private readonly StateVarsSwitch InputGain_LeftABChangedSV = new StateVarsSwitch((byte)0, false, false);
        private readonly StateVarsSwitch InputGain_PhaseChangedSV = new StateVarsSwitch((byte)0, false, false);
        /// <summary>
        /// Gain event variables start at 18 for mic gain and 9 for trim. An encoder press in
        /// HardwareEvent overwrites the trim one with 0 before notifying.
        /// </summary>
        private readonly StateVarsGain InputGain_MicGainChangedSV = new StateVarsGain(18f, false, false);
        private readonly StateVarsGain InputGain_TrimGainChangedSV = new StateVarsGain(9f, false, false);
        private readonly StateVarsSwitch InputGain_DelayStatusChanged = new StateVarsSwitch((byte)0, false, false);
        /// <summary>
        /// The left delay time event variable starts at 11, and nothing in this class writes it
        /// after construction.
        /// </summary>
        private readonly StateVarsTime InputGain_DelayValueChanged = new StateVarsTime(11, false, false);
        /// <summary>
        /// Delay group numbers for each side. The _Status pair feeds the window, where 0xFF skips
        /// the group name and time lookup; the _Changed pair is only registered in SvMap in this
        /// class.
        /// </summary>
        private readonly StateVarsSwitch InputGain_DelayGroupStatusSV = new StateVarsSwitch((byte)0, false, false);
        private readonly StateVarsSwitch InputGain_DelayGroupRightStatusSV = new StateVarsSwitch((byte)0, false, false);
        private readonly StateVarsSwitch InputGain_DelayGroupChangedSV = new StateVarsSwitch((byte)0, false, false);
        private readonly StateVarsSwitch InputGain_DelayGroupRightChangedSV = new StateVarsSwitch((byte)0, false, false);
        /// <summary>
        /// Delay group time values start at 0. The status pair is copied into the control's group
        /// time fields, which the group-number status can also overwrite through getDelayGroupTime.
        /// </summary>
        private readonly StateVarsTime InputGain_DelayGroupValueStatusSV = new StateVarsTime(0, false, false);
        private readonly StateVarsTime InputGain_DelayGroupValueRightStatusSV = new StateVarsTime(0, false, false);
        private readonly StateVarsTime InputGain_DelayGroupValueChangedSV = new StateVarsTime(0, false, false);
        private readonly StateVarsTime InputGain_DelayGroupValueRightChangedSV = new StateVarsTime(0, false, false);
        /// <summary>
        /// Registered under SendTrimL_Event and SendTrimR_Event rather than under a DirectOut ID,
        /// so the send-trim reset presses in HardwareEvent write 0 here before notifying.
        /// </summary>
        private readonly StateVarsGain InputGain_DirectOutChangedSV = new StateVarsGain(0f, false, false);
        private readonly StateVarsGain InputGain_DirectOutRightChangedSV = new StateVarsGain(0f, false, false);
        /// <summary>
        /// Socket name strings for the send, insert return, main input and direct output patches
        /// start as BaseObject.UnAssignedSystemSocketName. They are copied into the control's name
        /// fields when their status IDs are redrawn.
        /// </summary>
        private readonly StateVarsString SendPatchNameL_Status = new StateVarsString(BaseObject.UnAssignedSystemSocketName, false, false);


        private readonly StateVarsString InsertReturnPatchNameL_Status = new StateVarsString(BaseObject.UnAssignedSystemSocketName, false, false);
        private readonly StateVarsString MainAudioPatchNameL_Status = new StateVarsString(BaseObject.UnAssignedSystemSocketName, false, false);
        private readonly StateVarsString DirectOutPatchNameL = new StateVarsString(BaseObject.UnAssignedSystemSocketName, false, false);

        private readonly StateVarsString SendPatchNameR_Status = new StateVarsString(BaseObject.UnAssignedSystemSocketName, false, false);


        private readonly StateVarsString InsertReturnPatchNameR_Status = new StateVarsString(BaseObject.UnAssignedSystemSocketName, false, false);
        /// <summary>
        /// Right-side main input name; SvMap registers it under MainAudioPatchNameR_Status even
        /// though the field name lacks the R.
        /// </summary>
        private readonly StateVarsString MainAudioPatchName_Status = new StateVarsString(BaseObject.UnAssignedSystemSocketName, false, false);
        private readonly StateVarsString DirectOutPatchNameR = new StateVarsString(BaseObject.UnAssignedSystemSocketName, false, false);


        /// <summary>
        /// Patch status numbers for each routing point start at 1, below every FX range (201–234)
        /// and Waves range (233–298) tested in this class. Until a real patch value is decoded, FX
        /// select and Waves select therefore do nothing and the patched-icon flags come out 0.
        /// </summary>
        private readonly StateVarsSwitch16 Main_AudioPatch_Status = new StateVarsSwitch16((ushort)1, false, false);
        private readonly StateVarsSwitch16 Return_AudioPatch_Status = new StateVarsSwitch16((ushort)1, false, false);
        private readonly StateVarsSwitch16 SendOutput_AudioPatch_Status = new StateVarsSwitch16((ushort)1, false, false);
        private readonly StateVarsSwitch16 DirectOutput_AudioPatch_Status = new StateVarsSwitch16((ushort)1, false, false);
        private readonly StateVarsSwitch16 Main_AudioPatchRight_Status = new StateVarsSwitch16((ushort)1, false, false);
        private readonly StateVarsSwitch16 Return_AudioPatchRight_Status = new StateVarsSwitch16((ushort)1, false, false);
        private readonly StateVarsSwitch16 SendOutput_AudioPatchRight_Status = new StateVarsSwitch16((ushort)1, false, false);
        private readonly StateVarsSwitch16 DirectOutput_AudioPatchRight_Status = new StateVarsSwitch16((ushort)1, false, false);

        /// <summary>
        /// Both start at BaseObject.Switch_OFF. The redraw shows the two-line Dugan label only when
        /// Data equals 1, and the Waves label for every other value.
        /// </summary>
        private readonly StateVarsSwitch DanDuganLeftStatus = new StateVarsSwitch(BaseObject.Switch_OFF, false, false);
        private readonly StateVarsSwitch DanDuganRightStatus = new StateVarsSwitch(BaseObject.Switch_OFF, false, false);



        /// <summary>
        /// Patch event variables are registered in SvMap under the _Event and
        /// AudioPatchRightChanged IDs; they have no window mapping and no writer in this class.
        /// </summary>
        private readonly StateVarsSwitch16 Main_AudioPatchChanged = new StateVarsSwitch16((ushort)1, false, false);
        private readonly StateVarsSwitch16 Return_AudioPatchChanged = new StateVarsSwitch16((ushort)1, false, false);
        private readonly StateVarsSwitch16 SendOutput_AudioPatchChanged = new StateVarsSwitch16((ushort)1, false, false);

        private readonly StateVarsSwitch16 DirectOut_Patch_Changed = new StateVarsSwitch16((ushort)1, false, false);

        /// <summary>
        /// Insert return type event and status bytes for each side. Only the _Status pair is mapped
        /// to the window and copied to InsertReturnTypeLeft_Value or InsertReturnTypeRight_Value.
        /// </summary>
        private readonly StateVarsSwitch InsertReturnTypeLeft_Event = new StateVarsSwitch((byte)0, false, false);
        private readonly StateVarsSwitch InsertReturnTypeRight_Event = new StateVarsSwitch((byte)0, false, false);

        private readonly StateVarsSwitch InsertReturnTypeLeft_Status = new StateVarsSwitch((byte)0, false, false);
        private readonly StateVarsSwitch InsertReturnTypeRight_Status = new StateVarsSwitch((byte)0, false, false);

        private readonly StateVarsSwitch16 Main_AudioPatchRightChanged = new StateVarsSwitch16((ushort)1, false, false);
        private readonly StateVarsSwitch16 Return_AudioPatchRightChanged = new StateVarsSwitch16((ushort)1, false, false);
        private readonly StateVarsSwitch16 SendOutput_AudioPatchRightChanged = new StateVarsSwitch16((ushort)1, false, false);
        private readonly StateVarsSwitch16 DirectOut_PatchRight_Changed = new StateVarsSwitch16((ushort)1, false, false);

        /// <summary>
        /// Source variables start at 0, which equals MixerSourceSelect.Send, so the first
        /// source-select press writes PreEQ into the event variable.
        /// </summary>
        private readonly StateVarsSwitch16 DirectOutputAudio_SourceL_Event = new StateVarsSwitch16((ushort)0, false, false);
        private readonly StateVarsSwitch16 DirectOutputAudio_SourceL_Status = new StateVarsSwitch16((ushort)0, false, false);
        private readonly StateVarsSwitch16 SendAudio_SourceL_Event = new StateVarsSwitch16((ushort)0, false, false);
        private readonly StateVarsSwitch16 SendAudio_SourceL_Status = new StateVarsSwitch16((ushort)0, false, false);
        private readonly StateVarsSwitch16 DirectOutputAudio_SourceR_Event = new StateVarsSwitch16((ushort)0, false, false);
        private readonly StateVarsSwitch16 DirectOutputAudio_SourceR_Status = new StateVarsSwitch16((ushort)0, false, false);
        private readonly StateVarsSwitch16 SendAudio_SourceR_Event = new StateVarsSwitch16((ushort)0, false, false);
        private readonly StateVarsSwitch16 SendAudio_SourceR_Status = new StateVarsSwitch16((ushort)0, false, false);

        private readonly StateVarsSwitch InsertReturnType_Status = new StateVarsSwitch((byte)1, false, false);

        /// <summary>
        /// Right-side counterparts of the left event variables; HardwareEvent notifies the switch
        /// ones only in its stereo branch.
        /// </summary>
        private readonly StateVarsSwitch InputGain_PhantomRightChangedSV = new StateVarsSwitch((byte)0, false, false);
        private readonly StateVarsSwitch InputGain_PadRightChangedSV = new StateVarsSwitch((byte)0, false, false);
        private readonly StateVarsSwitch InputGain_RightABChangedSV = new StateVarsSwitch((byte)0, false, false);
        private readonly StateVarsSwitch InputGain_PhaseRightChangedSV = new StateVarsSwitch((byte)0, false, false);
        /// <summary>
        /// Right mic and trim event gains start at the same 18 and 9 as the left ones.
        /// </summary>
        private readonly StateVarsGain InputGain_MicGainRightChangedSV = new StateVarsGain(18f, false, false);
        private readonly StateVarsGain InputGain_TrimGainRightChangedSV = new StateVarsGain(9f, false, false);
        private readonly StateVarsSwitch InputGain_DelayStatusRightChanged = new StateVarsSwitch((byte)0, false, false);
        private readonly StateVarsTime InputGain_DelayValueRightChanged = new StateVarsTime(11, false, false);
        /// <summary>
        /// Return trim event variables start at 0. Like the send trims, encoder presses in
        /// HardwareEvent set them to 0 again before notification.
        /// </summary>
        private readonly StateVarsGain InputGain_ReturnTrimChangedSV = new StateVarsGain(0f, false, false);
        private readonly StateVarsSwitch InputGain_InsertChangedSV = new StateVarsSwitch((byte)0, false, false);
        private readonly StateVarsSwitch InputGain_InsertEnableChangedSV = new StateVarsSwitch((byte)0, false, false);

        /// <summary>
        /// InputGain_DirectOutStatus is registered under SendTrimL_Status and fills
        /// DirectOutSV_Value in the control; its right counterpart backs SendTrimR_Status.
        /// </summary>
        private readonly StateVarsGain InputGain_DirectOutStatus = new StateVarsGain(0f, false, false);
        private readonly StateVarsGain InputGain_ReturnTrimStatus = new StateVarsGain(0f, false, false);
        private readonly StateVarsSwitch InputGain_InsertStatus = new StateVarsSwitch((byte)0, false, false);
        private readonly StateVarsSwitch InputGain_InsertEnableStatus = new StateVarsSwitch((byte)0, false, false);



        private readonly StateVarsGain InputGain_ReturnTrimRightChangedSV = new StateVarsGain(0f, false, false);
        private readonly StateVarsSwitch InputGain_InsertRightChangedSV = new StateVarsSwitch((byte)0, false, false);
        private readonly StateVarsSwitch InputGain_InsertEnableRightChangedSV = new StateVarsSwitch((byte)0, false, false);

        /// <summary>
        /// Left status variables that the toggle handlers read. The window shows each one, and its
        /// process_*_Status handler writes the inverse into the matching event variable.
        /// </summary>
        private readonly StateVarsSwitch InputGain_PhantomStatus = new StateVarsSwitch((byte)0, false, false);
        private readonly StateVarsSwitch InputGain_PadStatus = new StateVarsSwitch((byte)0, false, false);
        private readonly StateVarsSwitch InputGain_LeftABStatus = new StateVarsSwitch((byte)0, false, false);
        private readonly StateVarsSwitch InputGain_PhaseStatus = new StateVarsSwitch((byte)0, false, false);

        private readonly StateVarsGain InputGain_MicGainStatus = new StateVarsGain(18f, false, false);
        /// <summary>
        /// The left trim status starts at -7, while the right trim status and both trim event
        /// variables start at 9, so the two sides show different trims until statuses arrive.
        /// </summary>
        private readonly StateVarsGain InputGain_TrimGainStatus = new StateVarsGain(-7f, false, false);
        private readonly StateVarsSwitch InputGain_DelayStatusStatus = new StateVarsSwitch((byte)0, false, false);
        private readonly StateVarsTime InputGain_DelayValueStatus = new StateVarsTime(11, false, false);



        private readonly StateVarsSwitch InputGain_PhantomRightStatus = new StateVarsSwitch((byte)0, false, false);
        private readonly StateVarsSwitch InputGain_PadRightStatus = new StateVarsSwitch((byte)0, false, false);
        private readonly StateVarsSwitch InputGain_RightABStatus = new StateVarsSwitch((byte)0, false, false);
        private readonly StateVarsSwitch InputGain_PhaseRightStatus = new StateVarsSwitch((byte)0, false, false);
        private readonly StateVarsGain InputGain_MicGainRightStatus = new StateVarsGain(18f, false, false);
        private readonly StateVarsGain InputGain_TrimGainRightStatus = new StateVarsGain(9f, false, false);
        private readonly StateVarsSwitch InputGain_DelayStatusRightStatus = new StateVarsSwitch((byte)0, false, false);
        private readonly StateVarsTime InputGain_DelayValueRightStatus = new StateVarsTime(11, false, false);
        private readonly StateVarsGain InputGain_DirectOutRightStatus = new StateVarsGain(0f, false, false);
        private readonly StateVarsGain InputGain_ReturnTrimRightStatus = new StateVarsGain(0f, false, false);
        private readonly StateVarsSwitch InputGain_InsertRightStatus = new StateVarsSwitch((byte)0, false, false);
        private readonly StateVarsSwitch InputGain_InsertEnableRightStatus = new StateVarsSwitch((byte)0, false, false);


        /// <summary>
        /// Send trim enable variables are only registered in SvMap; no handler, hardware path or
        /// window mapping in this class touches them.
        /// </summary>
        private readonly StateVarsSwitch SendTrimEnableL_EventSv = new StateVarsSwitch(BaseObject.Switch_OFF, false, false);
        private readonly StateVarsSwitch SendTrimEnableL_StatusSv = new StateVarsSwitch(BaseObject.Switch_OFF, false, false);
        private readonly StateVarsSwitch SendTrimEnableR_EventSv = new StateVarsSwitch(BaseObject.Switch_OFF, false, false);
        private readonly StateVarsSwitch SendTrimEnableR_StatusSv = new StateVarsSwitch(BaseObject.Switch_OFF, false, false);

        /// <summary>
        /// Source positions as stored in the source status words. The select buttons step through
        /// them in the order Send (0), PreEQ (512), PreFader (256), PostFader (768) and back to
        /// Send, which is not numeric order.
        /// </summary>
        enum MixerSourceSelect : short
        {
            PreFader = 256, PostFader = 768, PreEQ = 512, Send = 0
        }
        /// <summary>
        /// Input socket type per side, as one byte that the redraw casts to RackInputSocketTypes;
        /// the icon variables hold 32-bit values.
        /// </summary>
        private readonly StateVarsSwitch InputTypeLeft_StatusSv = new StateVarsSwitch((byte)0, false, false);
        private readonly StateVarsSwitch InputTypeRight_StatusSv = new StateVarsSwitch((byte)0, false, false);
        private readonly StateVarsSwitch32 InputIconLeft_StatusSv = new StateVarsSwitch32(0u, false, false);
        private readonly StateVarsSwitch32 InputIconRight_StatusSv = new StateVarsSwitch32(0u, false, false);

        /// <summary>
        /// Per-side identify flags written by SetChannelIdent and ClearAllChannelIdent and redrawn
        /// into the large control.
        /// </summary>
        private readonly StateVarsSwitch ChannelIdent = new StateVarsSwitch((byte)0, false, false);
        private readonly StateVarsSwitch ChannelIdentRight = new StateVarsSwitch((byte)0, false, false);

        /// <summary>
        /// Signature for entries in SvFunctionMap. The ID that triggered the call is passed in,
        /// though the handlers in this class do not use it.
        /// </summary>
        public delegate void CommandHandler(InputGainSvIds SvID);

        /// <summary>
        /// Maps a status ID to the handler that EntryPointMessage runs after decoding a
        /// GroupWritable message for that ID; IDs without an entry skip this step.
        /// </summary>
        public Dictionary<InputGainSvIds, CommandHandler> SvFunctionMap = new Dictionary<InputGainSvIds, CommandHandler>();
        /// <summary>
        /// Maps each registered ID to the state variable that backs it. The constructor fills it
        /// with Add, and getSV, HardwareEvent and EntryPointMessage all look variables up through
        /// it.
        /// </summary>
        public Dictionary<InputGainSvIds, StateVars> SvMap = new Dictionary<InputGainSvIds, StateVars>();
        /// <summary>
        /// Maps a status ID to the control to redraw. It is empty until MapSVIdsToWndObjMap runs,
        /// and IDs without an entry update state without touching the window.
        /// </summary>
        public Dictionary<InputGainSvIds, Object> WindObjMap = new Dictionary<InputGainSvIds, Object>();

        /// <summary>
        /// Strip index for the left side. HardwareEvent halves it to get the channel passed to
        /// GetStereoMode, the channel name redraw indexes SystemInputChannelNames with it, and the
        /// FX select methods pass it to UpdateFxLargeStatusDisplay.
        /// </summary>
        public ushort CurrentStripIndex { get; set; }

        public ushort CurrentStripIndexRight = 1;

        /// <summary>
        /// Set in the constructor by casting the DeviceManager; HardwareEvent and the select
        /// methods use it without a null check.
        /// </summary>
        public MainSurfaceDm MySurfaceDm { get; set; }

        /// <summary>
        /// Turns a surface event into state variable updates in two stages. The first stage handles
        /// encoder presses and touches: on button-down, each writes 0 into a gain event variable
        /// and notifies it. The second stage handles switch toggles, source and FX buttons and the
        /// delay unit selector. The stereo mode reported by the I/O mapping for this strip's
        /// channel decides which events each stage recognises.
        /// </summary>
        public override void HardwareEvent(byte[] DataBlock, HardwareEventIds HardwareEvent)
        {
            // Integer division pairs strip indexes into channels: strips 4 and 5 both give channel
            // 2.
            var currentChannel = CurrentStripIndex / 2;
            // Any mode other than eStereo takes the mono layout, where only left-side encoders
            // exist.
            if (MySurfaceDm.I_O_MappingObj.GetStereoMode((ushort)currentChannel) != ChannelModeStatusFlags.eStereo)
            {
                // Mono encoder presses: the FB press resets trim gain, a middle touch resets the
                // left send trim and a right touch resets the left return trim.
                if (HardwareEvent == HardwareEventIds.EtypeEncoderFBPressed || HardwareEvent == HardwareEventIds.ExcolonEncoderFBPressed)
                {
                    // Only the down edge acts; a release, or any other first byte, leaves the
                    // variable unchanged. DataBlock must hold at least one byte, or indexing it
                    // throws.
                    if (DataBlock[0] == (ushort)BaseObject.ButtonDownUp.buttondown)
                    {
                        StateVars TrimGainPressedSv;
                        // The lookup always finds an entry, because the constructor registers
                        // every ID this method uses. The cast to StateVarsGain relies on that
                        // registration pointing at a gain variable.
                        SvMap.TryGetValue(InputGainSvIds.InputGain_TrimGain_Changed, out TrimGainPressedSv);
                        ((StateVarsGain)TrimGainPressedSv).Data = 0f;
                        // Data is written before notifying, so the notification goes out after the
                        // value has become 0.
                        TrimGainPressedSv.NotifySubscriber();
                    }
                }
                else if (HardwareEvent == HardwareEventIds.EtypeEncoderTouchMiddle || HardwareEvent == HardwareEventIds.ExcolonEncoderTouchMiddle)
                {
                    if (DataBlock[0] == (ushort)BaseObject.ButtonDownUp.buttondown)
                    {
                        StateVars DirectOutChangedPressed;
                        // The middle touch in mono targets SendTrimL_Event, which the constructor
                        // backs with InputGain_DirectOutChangedSV.
                        SvMap.TryGetValue(InputGainSvIds.SendTrimL_Event, out DirectOutChangedPressed);
                        ((StateVarsGain)DirectOutChangedPressed).Data = 0f;
                        DirectOutChangedPressed.NotifySubscriber();
                    }
                }
                else if (HardwareEvent == HardwareEventIds.EtypeEncoderTouchRight || HardwareEvent == HardwareEventIds.ExcolonEncoderTouchRight)
                {
                    if (DataBlock[0] == (ushort)BaseObject.ButtonDownUp.buttondown)
                    {
                        StateVars ReturnTrimChangedPressed;
                        // A right touch in mono resets the left return trim, since there is no
                        // right side to address in this layout.
                        SvMap.TryGetValue(InputGainSvIds.InputGain_ReturnTrim_Changed, out ReturnTrimChangedPressed);
                        ((StateVarsGain)ReturnTrimChangedPressed).Data = 0f;
                        ReturnTrimChangedPressed.NotifySubscriber();
                    }
                }

            }
            else // Stereo mode
            {
                // Stereo layout: the left press resets the left trim, the right press the left
                // send trim and the FB press the left return trim. The middle, FB and FB-right
                // touches reset the right trim, right send trim and right return trim. The FB
                // press and the middle touch therefore act on different variables than in mono.
                if (HardwareEvent == HardwareEventIds.EtypeEncoderLeftPressed || HardwareEvent == HardwareEventIds.ExcolonEncoderLeftPressed)
                {
                    if (DataBlock[0] == (ushort)BaseObject.ButtonDownUp.buttondown)
                    {
                        StateVars TrimGainLeftPressedSv;
                        SvMap.TryGetValue(InputGainSvIds.InputGain_TrimGain_Changed, out TrimGainLeftPressedSv);
                        ((StateVarsGain)TrimGainLeftPressedSv).Data = 0f;
                        TrimGainLeftPressedSv.NotifySubscriber();
                    }
                }
                else if (HardwareEvent == HardwareEventIds.EtypeEncoderRightPressed || HardwareEvent == HardwareEventIds.ExcolonEncoderRightPressed)
                {
                    if (DataBlock[0] == (ushort)BaseObject.ButtonDownUp.buttondown)
                    {
                        StateVars DirectOutChangedPressed;
                        // Same target as the mono middle touch, reached here by the right press.
                        SvMap.TryGetValue(InputGainSvIds.SendTrimL_Event, out DirectOutChangedPressed);
                        ((StateVarsGain)DirectOutChangedPressed).Data = 0f;
                        DirectOutChangedPressed.NotifySubscriber();
                    }
                }
                else if (HardwareEvent == HardwareEventIds.EtypeEncoderFBPressed || HardwareEvent == HardwareEventIds.ExcolonEncoderFBPressed)
                {
                    if (DataBlock[0] == (ushort)BaseObject.ButtonDownUp.buttondown)
                    {
                        StateVars ReturnTrimPressedSv;
                        SvMap.TryGetValue(InputGainSvIds.InputGain_ReturnTrim_Changed, out ReturnTrimPressedSv);
                        ((StateVarsGain)ReturnTrimPressedSv).Data = 0f;
                        ReturnTrimPressedSv.NotifySubscriber();
                    }
                }
                else if (HardwareEvent == HardwareEventIds.EtypeEncoderTouchMiddle || HardwareEvent == HardwareEventIds.ExcolonEncoderTouchMiddle)
                {
                    if (DataBlock[0] == (ushort)BaseObject.ButtonDownUp.buttondown)
                    {
                        StateVars TrimGainRightPressedSv;
                        // Right trim reset, looked up through InputGain_TrimGainRight_Changed.
                        SvMap.TryGetValue(InputGainSvIds.InputGain_TrimGainRight_Changed, out TrimGainRightPressedSv);
                        ((StateVarsGain)TrimGainRightPressedSv).Data = 0f;
                        TrimGainRightPressedSv.NotifySubscriber();
                    }
                }
                else if (HardwareEvent == HardwareEventIds.EtypeEncoderTouchFB || HardwareEvent == HardwareEventIds.ExcolonEncoderTouchFB)
                {
                    if (DataBlock[0] == (ushort)BaseObject.ButtonDownUp.buttondown)
                    {
                        StateVars DirectOutChangedRightPressed;
                        // SendTrimR_Event is backed by InputGain_DirectOutRightChangedSV.
                        SvMap.TryGetValue(InputGainSvIds.SendTrimR_Event, out DirectOutChangedRightPressed);
                        ((StateVarsGain)DirectOutChangedRightPressed).Data = 0f;
                        DirectOutChangedRightPressed.NotifySubscriber();
                    }
                }
                else if (HardwareEvent == HardwareEventIds.EtypeEncoderTouchFBRight || HardwareEvent == HardwareEventIds.ExcolonEncoderTouchFBRight)
                {
                    if (DataBlock[0] == (ushort)BaseObject.ButtonDownUp.buttondown)
                    {
                        StateVars ReturnTrimRightPressed;
                        // Right return trim reset; this touch is recognised only in stereo mode.
                        SvMap.TryGetValue(InputGainSvIds.InputGain_ReturnTrimRight_Changed, out ReturnTrimRightPressed);
                        ((StateVarsGain)ReturnTrimRightPressed).Data = 0f;
                        ReturnTrimRightPressed.NotifySubscriber();
                    }
                }
               
            }    // END else stereo mode


            // The second stage runs for every event after the first. Its event IDs do not overlap
            // those of the encoder stage, so one event triggers at most one stage. The stereo mode
            // is queried again here rather than reused from the first stage.
            if (MySurfaceDm.I_O_MappingObj.GetStereoMode((ushort)currentChannel) != ChannelModeStatusFlags.eStereo)
            {
                switch (HardwareEvent)
                {
                    // Toggle buttons notify the event variable without writing it and without
                    // testing DataBlock. The value sent is whatever process_InputGain_Phase_Status
                    // last stored: the inverse of the phase status at that time.
                    case HardwareEventIds.EtypeEncoderChannelPhase:
                        {
                            StateVars PhaseChangedSv;
                            SvMap.TryGetValue(InputGainSvIds.InputGain_Phase_Changed, out PhaseChangedSv);
                            var PhaseSwitchSv = (StateVarsSwitch)PhaseChangedSv;
                            PhaseChangedSv.NotifySubscriber();
                            break;
                        }
                    case HardwareEventIds.EtypeEncoderChannelPhantom:
                        {
                            StateVars PhantomChangedSv;
                            SvMap.TryGetValue(InputGainSvIds.InputGain_Phantom_Changed, out PhantomChangedSv);
                            var PhantomSwitchSv = (StateVarsSwitch)PhantomChangedSv;
                            PhantomChangedSv.NotifySubscriber();
                            break;
                        }
                    // Pad toggle; InputGain_PadChangedSV already holds the inverse stored by
                    // process_InputGain_Pad_Status.
                    case HardwareEventIds.EtypeEncoderChannelPad:
                        {
                            StateVars PadChangedSv;
                            SvMap.TryGetValue(InputGainSvIds.InputGain_Pad_Changed, out PadChangedSv);
                            var PadSwitchSv = (StateVarsSwitch)PadChangedSv;
                            PadChangedSv.NotifySubscriber();
                            break;
                        }
                    // Delay toggle; InputGain_DelayStatus_Changed holds the inverse stored by
                    // process_InputGain_DelayStatus.
                    case HardwareEventIds.EtypeEncoderChannelDelay:
                        {
                            StateVars DelayStatusChangedSv;
                            SvMap.TryGetValue(InputGainSvIds.InputGain_DelayStatus_Changed, out DelayStatusChangedSv);
                            var DelayStatusChangedSwitchSv = (StateVarsSwitch)DelayStatusChangedSv;
                            DelayStatusChangedSv.NotifySubscriber();
                            break;
                        }
                    // The insert toggle uses the inverse stored by
                    // process_InputGain_Insert_Status. The InsertEnable variables have handlers
                    // but no hardware case in this switch.
                    case HardwareEventIds.EtypeEncoderChannelInsert:
                        {
                            StateVars InsertChangedSv;
                            SvMap.TryGetValue(InputGainSvIds.InputGain_Insert_Changed, out InsertChangedSv);
                            var InsertSwitchSv = (StateVarsSwitch)InsertChangedSv;
                            InsertChangedSv.NotifySubscriber();
                            break;
                        }
                    // LeftAB toggle, which changes the status that also gates the main patch
                    // checks in the FX and Waves select methods once the device reports it back.
                    case HardwareEventIds.EtypeEncoderChannelLeftAB:
                        {
                            StateVars LeftABChangedSv;
                            SvMap.TryGetValue(InputGainSvIds.InputGain_LeftAB_Changed, out LeftABChangedSv);
                            var LeftABSwitchSv = (StateVarsSwitch)LeftABChangedSv;
                            LeftABChangedSv.NotifySubscriber();
                            break;
                        }

                    // The FX-select buttons go to the Waves range checks and the meter buttons to
                    // the FX unit display. Both left and right buttons are handled in mono as well
                    // as stereo.
                    case HardwareEventIds.EtypeFXSelectPressedLeft:
                        {
                            ProcessLeftWavesSelect();
                            break;
                        }
                    case HardwareEventIds.EtypeFXSelectPressedRight:
                        {
                            ProcessRightWavesSelect();
                            break;
                        }
                    case HardwareEventIds.EtypeMeterPressedLeft:
                        {
                            ProcessLeftFXSelect();
                            break;
                        }
                    case HardwareEventIds.EtypeMeterPressedRight:
                        {
                           ProcessRightFXSelect();
                            break;

                        }
              
                    // Handle Button press for mixer data signal flow....
                    case HardwareEventIds.EtypeDirectOutSourceSelectPressedLeft:
                        {
                            // Source-select buttons advance that routing point's source by one
                            // step in the MixerSourceSelect cycle and notify the event variable.
                            ProcessLeftDirectSource();
                            break;
                        }
                    case HardwareEventIds.EtypeDirectOutSourceSelectPressedRight:
                        {
                            ProcessRightDirectSource();
                            break;
                        }
                    case HardwareEventIds.EtypeSendSourceSelectPressedLeft:
                        {
                            ProcessLeftSendSource();
                            break;
                        }
                    case HardwareEventIds.EtypeSendSourceSelectPressedRight:
                        {
                            ProcessRightSendSource();
                            break;
                        }
                    // The delay unit selector is the only second-stage case that reads the
                    // payload. The first byte is stored unchanged in the event variable, so a
                    // payload of 2 notifies subscribers with 2. The status variable shown in the
                    // window is not touched here.
                    case HardwareEventIds.EtypeDelayUnitSelect:
                        {
                            StateVars DelayUnitsChangedSv;
                            SvMap.TryGetValue(InputGainSvIds.InputGain_DelayUnits_Event, out DelayUnitsChangedSv);
                            var DelayUnitsChangedSwitchSv = (StateVarsSwitch)DelayUnitsChangedSv;
                            DelayUnitsChangedSwitchSv.Data = DataBlock[0];
                            DelayUnitsChangedSv.NotifySubscriber();
                            break;
                        }
                }
            }
            else
            {
                // The stereo switch adds cases for the right-side phantom, pad, phase, insert,
                // delay and AB toggles on top of the mono set.
                switch (HardwareEvent)
                {
                    case HardwareEventIds.EtypeEncoderChannelPhase:
                        {
                            StateVars PhaseChangedSv;
                            SvMap.TryGetValue(InputGainSvIds.InputGain_Phase_Changed, out PhaseChangedSv);
                            var PhaseSwitchSv = (StateVarsSwitch)PhaseChangedSv;
                            PhaseChangedSv.NotifySubscriber();
                            break;
                        }
                    case HardwareEventIds.EtypeEncoderChannelPhantom:
                        {
                            StateVars PhantomChangedSv;
                            SvMap.TryGetValue(InputGainSvIds.InputGain_Phantom_Changed, out PhantomChangedSv);
                            var PhantomSwitchSv = (StateVarsSwitch)PhantomChangedSv;
                            PhantomChangedSv.NotifySubscriber();
                            break;
                        }
                    case HardwareEventIds.EtypeEncoderChannelPad:
                        {
                            StateVars PadChangedSv;
                            SvMap.TryGetValue(InputGainSvIds.InputGain_Pad_Changed, out PadChangedSv);
                            var PadSwitchSv = (StateVarsSwitch)PadChangedSv;
                            PadChangedSv.NotifySubscriber();
                            break;
                        }
                    case HardwareEventIds.EtypeEncoderChannelDelay:
                        {
                            StateVars DelayStatusChangedSv;
                            SvMap.TryGetValue(InputGainSvIds.InputGain_DelayStatus_Changed, out DelayStatusChangedSv);
                            var DelayStatusChangedSwitchSv = (StateVarsSwitch)DelayStatusChangedSv;
                            DelayStatusChangedSv.NotifySubscriber();
                            break;
                        }
                    case HardwareEventIds.EtypeEncoderChannelInsert:
                        {
                            StateVars InsertChangedSv;
                            SvMap.TryGetValue(InputGainSvIds.InputGain_Insert_Changed, out InsertChangedSv);
                            var InsertSwitchSv = (StateVarsSwitch)InsertChangedSv;
                            InsertChangedSv.NotifySubscriber();
                            break;
                        }
                    case HardwareEventIds.EtypeEncoderChannelLeftAB:
                        {
                            StateVars LeftABChangedSv;
                            SvMap.TryGetValue(InputGainSvIds.InputGain_LeftAB_Changed, out LeftABChangedSv);
                            var LeftABSwitchSv = (StateVarsSwitch)LeftABChangedSv;
                            LeftABChangedSv.NotifySubscriber();
                            break;
                        }
                    // Right-side toggles send the inverse stored by the matching right-side status
                    // handler.
                    case HardwareEventIds.EtypeEncoderChannelPhantomRight:
                        {
                            StateVars PhantomRightChangedSv;
                            SvMap.TryGetValue(InputGainSvIds.InputGain_PhantomRight_Changed, out PhantomRightChangedSv);
                            var PhantomRightSwitchSv = (StateVarsSwitch)PhantomRightChangedSv;
                            PhantomRightChangedSv.NotifySubscriber();
                            break;
                        }
                    case HardwareEventIds.EtypeEncoderChannelPadRight:
                        {
                            StateVars PadRightChangedSv;
                            SvMap.TryGetValue(InputGainSvIds.InputGain_PadRight_Changed, out PadRightChangedSv);
                            var PadRightSwitchSv = (StateVarsSwitch)PadRightChangedSv;
                            PadRightChangedSv.NotifySubscriber();
                            break;
                        }
                    case HardwareEventIds.EtypeEncoderChannelPhaseRight:
                        {
                            StateVars PhaseRightChangedSv;
                            SvMap.TryGetValue(InputGainSvIds.InputGain_PhaseRight_Changed, out PhaseRightChangedSv);
                            var PhaseRightSwitchSv = (StateVarsSwitch)PhaseRightChangedSv;
                            PhaseRightChangedSv.NotifySubscriber();
                            break;
                        }
                    case HardwareEventIds.EtypeEncoderChannelInsertRight:
                        {
                            StateVars InsertRightChangedSv;
                            SvMap.TryGetValue(InputGainSvIds.InputGain_InsertRight_Changed, out InsertRightChangedSv);
                            var InsertRightSwitchSv = (StateVarsSwitch)InsertRightChangedSv;
                            InsertRightChangedSv.NotifySubscriber();
                            break;
                        }
                    case HardwareEventIds.EtypeEncoderChannelDelayRight:
                        {
                            StateVars DelayStatusRightSChangedSv;
                            SvMap.TryGetValue(InputGainSvIds.InputGain_DelayStatusRight_Changed, out DelayStatusRightSChangedSv);
                            var DelayStatusRightChangedSwitchSv = (StateVarsSwitch)DelayStatusRightSChangedSv;
                            DelayStatusRightSChangedSv.NotifySubscriber();
                            break;
                        }
                    // Identical to the mono delay unit case: the raw first byte goes to
                    // InputGain_DelayUnits_Event.
                    case HardwareEventIds.EtypeDelayUnitSelect:
                        {
                            StateVars DelayUnitsChangedSv;
                            SvMap.TryGetValue(InputGainSvIds.InputGain_DelayUnits_Event, out DelayUnitsChangedSv);
                            var DelayUnitsChangedSwitchSv = (StateVarsSwitch)DelayUnitsChangedSv;
                            DelayUnitsChangedSwitchSv.Data = DataBlock[0];
                            DelayUnitsChangedSv.NotifySubscriber();
                            break;
                        }
                    // Right AB toggle; its inverse comes from process_InputGain_RightAB_Status.
                    case HardwareEventIds.EtypeEncoderChannelRightAB:
                        {
                            StateVars RightABChangedSv;
                            SvMap.TryGetValue(InputGainSvIds.InputGain_RightAB_Changed, out RightABChangedSv);
                            var RightABSwitchSv = (StateVarsSwitch)RightABChangedSv;
                            RightABChangedSv.NotifySubscriber();
                            break;
                        }

                    case HardwareEventIds.EtypeFXSelectPressedLeft:
                        {
                           ProcessLeftWavesSelect();
                            break;
                        }
                    case HardwareEventIds.EtypeFXSelectPressedRight:
                        {
                            ProcessRightWavesSelect();
                            break;
                        }
                    case HardwareEventIds.EtypeMeterPressedLeft:
                        {
                            ProcessLeftFXSelect();
                            break;
                        }
                    case HardwareEventIds.EtypeMeterPressedRight:
                        {
                            ProcessRightFXSelect();
                            break;
                        }
                    // Handle Button press for mixer data signal flow....
                    case HardwareEventIds.EtypeDirectOutSourceSelectPressedLeft:
                        {
                            ProcessLeftDirectSource();
                            break;
                        }
                    case HardwareEventIds.EtypeDirectOutSourceSelectPressedRight:
                        {
                            ProcessRightDirectSource();
                            break;
                        }
                    case HardwareEventIds.EtypeSendSourceSelectPressedLeft:
                        {
                            ProcessLeftSendSource();
                            break;
                        }
                    case HardwareEventIds.EtypeSendSourceSelectPressedRight:
                        {
                            ProcessRightSendSource();
                            break;
                        }

                }
            } // End else Mono
        }

        /// <summary>
        /// Builds the ID lookup tables. Handlers go into SvFunctionMap by indexer, so a repeated
        /// key would overwrite; state variables go in with Add, so registering one ID twice would
        /// throw ArgumentException during construction. Last, every registered variable gets this
        /// object as Parent.
        /// </summary>
        public InputGainObj(DeviceManager dm)
            : base(dm)
        {
            // The DeviceManager must be a MainSurfaceDm; any other type makes this cast throw.
            MySurfaceDm = (MainSurfaceDm)dm;

    

            // Only the status IDs of on/off switches get a handler. Each stores the inverse of the
            // new status, ready for the next button press in HardwareEvent.
            SvFunctionMap[InputGainSvIds.InputGain_Phantom_Status] = new CommandHandler(process_InputGain_Phantom_Status);
            SvFunctionMap[InputGainSvIds.InputGain_Pad_Status] = new CommandHandler(process_InputGain_Pad_Status);
            SvFunctionMap[InputGainSvIds.InputGain_Phase_Status] = new CommandHandler(process_InputGain_Phase_Status);
            SvFunctionMap[InputGainSvIds.InputGain_LeftAB_Status] = new CommandHandler(process_InputGain_LeftAB_Status);
            SvFunctionMap[InputGainSvIds.InputGain_Insert_Status] = new CommandHandler(process_InputGain_Insert_Status);
            SvFunctionMap[InputGainSvIds.InputGain_InsertEnable_Status] = new CommandHandler(process_InputGain_InsertEnable_Status);
            SvFunctionMap[InputGainSvIds.InputGain_DelayStatus] = new CommandHandler(process_InputGain_DelayStatus);
            SvFunctionMap[InputGainSvIds.InputGain_PhantomRight_Status] = new CommandHandler(process_InputGain_PhantomRight_Status);
            SvFunctionMap[InputGainSvIds.InputGain_PadRight_Status] = new CommandHandler(process_InputGain_PadRight_Status);
            SvFunctionMap[InputGainSvIds.InputGain_PhaseRight_Status] = new CommandHandler(process_InputGain_PhaseRight_Status);
            SvFunctionMap[InputGainSvIds.InputGain_DelayStatusRight] = new CommandHandler(process_InputGain_DelayStatusRight);
            SvFunctionMap[InputGainSvIds.InputGain_InsertRight_Status] = new CommandHandler(process_InputGain_InsertRight_Status);
            SvFunctionMap[InputGainSvIds.InputGain_RightAB_Status] = new CommandHandler(process_InputGain_RightAB_Status);
            SvFunctionMap[InputGainSvIds.InputGain_InsertEnableRight_Status] = new CommandHandler(process_InputGain_InsertEnableRight_Status);

            // Input type and icon statuses get handlers that only write a console line.
            SvFunctionMap[InputGainSvIds.InputTypeLeft_Status] = new CommandHandler(processInputTypeLeft);
            SvFunctionMap[InputGainSvIds.InputTypeRight_Status] = new CommandHandler(processInputTypeRight);
            SvFunctionMap[InputGainSvIds.InputIconLeft_Status] = new CommandHandler(processInputIconLeft);
            SvFunctionMap[InputGainSvIds.InputIconRight_Status] = new CommandHandler(processInputIconRight);

            // Every ID that arrives in a message, is looked up by getSV or is used in
            // HardwareEvent must be registered here; an unregistered ID gives null from
            // TryGetValue.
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

            // Send trim IDs are backed by the DirectOut-named variables, for both the event side
            // and the status side.
            SvMap.Add(InputGainSvIds.SendTrimL_Event, InputGain_DirectOutChangedSV);
            SvMap.Add(InputGainSvIds.InputGain_ReturnTrim_Changed, InputGain_ReturnTrimChangedSV);
            SvMap.Add(InputGainSvIds.InputGain_Insert_Changed, InputGain_InsertChangedSV);
            SvMap.Add(InputGainSvIds.InputGain_InsertEnable_Changed, InputGain_InsertEnableChangedSV);

            SvMap.Add(InputGainSvIds.SendTrimEnableL_Event, SendTrimEnableL_EventSv);
            SvMap.Add(InputGainSvIds.SendTrimEnableL_Status, SendTrimEnableL_StatusSv);
            SvMap.Add(InputGainSvIds.SendTrimEnableR_Event, SendTrimEnableR_EventSv);
            SvMap.Add(InputGainSvIds.SendTrimEnableR_Status, SendTrimEnableR_StatusSv);
    
            SvMap.Add(InputGainSvIds.InputGain_Phantom_Status, InputGain_PhantomStatus);
            SvMap.Add(InputGainSvIds.InputGain_Pad_Status, InputGain_PadStatus);
            SvMap.Add(InputGainSvIds.InputGain_LeftAB_Status, InputGain_LeftABStatus);
            SvMap.Add(InputGainSvIds.InputGain_Phase_Status, InputGain_PhaseStatus);
            SvMap.Add(InputGainSvIds.InputGain_MicGain_Status, InputGain_MicGainStatus);
            SvMap.Add(InputGainSvIds.InputGain_TrimGain_Status, InputGain_TrimGainStatus);
            SvMap.Add(InputGainSvIds.InputGain_DelayStatus, InputGain_DelayStatusStatus);
            SvMap.Add(InputGainSvIds.InputGain_DelayValue_Status, InputGain_DelayValueStatus);

            SvMap.Add(InputGainSvIds.SendTrimL_Status, InputGain_DirectOutStatus);
            SvMap.Add(InputGainSvIds.InputGain_ReturnTrim_Status, InputGain_ReturnTrimStatus);
            SvMap.Add(InputGainSvIds.InputGain_Insert_Status, InputGain_InsertStatus);
            SvMap.Add(InputGainSvIds.InputGain_InsertEnable_Status, InputGain_InsertEnableStatus);



            // Delay group number and value variables for each side, registered as status and
            // changed pairs.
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

            SvMap.Add(InputGainSvIds.SendTrimR_Event, InputGain_DirectOutRightChangedSV);
            SvMap.Add(InputGainSvIds.InputGain_ReturnTrimRight_Changed, InputGain_ReturnTrimRightChangedSV);
            SvMap.Add(InputGainSvIds.InputGain_InsertRight_Changed, InputGain_InsertRightChangedSV);
            SvMap.Add(InputGainSvIds.InputGain_InsertEnableRight_Changed, InputGain_InsertEnableRightChangedSV);

            SvMap.Add(InputGainSvIds.InputGain_PhantomRight_Status, InputGain_PhantomRightStatus);
            SvMap.Add(InputGainSvIds.InputGain_PadRight_Status, InputGain_PadRightStatus);
            SvMap.Add(InputGainSvIds.InputGain_RightAB_Status, InputGain_RightABStatus);
            SvMap.Add(InputGainSvIds.InputGain_PhaseRight_Status, InputGain_PhaseRightStatus);
            SvMap.Add(InputGainSvIds.InputGain_MicGainRight_Status, InputGain_MicGainRightStatus);
            SvMap.Add(InputGainSvIds.InputGain_TrimGainRight_Status, InputGain_TrimGainRightStatus);
            SvMap.Add(InputGainSvIds.InputGain_DelayStatusRight, InputGain_DelayStatusRightStatus);
            SvMap.Add(InputGainSvIds.InputGain_DelayValueRight_Status, InputGain_DelayValueRightStatus);

            SvMap.Add(InputGainSvIds.SendTrimR_Status, InputGain_DirectOutRightStatus);
            SvMap.Add(InputGainSvIds.InputGain_ReturnTrimRight_Status, InputGain_ReturnTrimRightStatus);
            SvMap.Add(InputGainSvIds.InputGain_InsertRight_Status, InputGain_InsertRightStatus);
            SvMap.Add(InputGainSvIds.InputGain_InsertEnableRight_Status, InputGain_InsertEnableRightStatus);

            // Patch names for each routing point; the right main name uses the field
            // MainAudioPatchName_Status.
            SvMap.Add(InputGainSvIds.SendPatchNameL_Status, SendPatchNameL_Status);
            SvMap.Add(InputGainSvIds.InsertReturnPatchNameL_Status, InsertReturnPatchNameL_Status);
            SvMap.Add(InputGainSvIds.MainAudioPatchNameL_Status, MainAudioPatchNameL_Status);
            SvMap.Add(InputGainSvIds.DirectOutPatchNameL_Status, DirectOutPatchNameL);
            SvMap.Add(InputGainSvIds.SendPatchNameR_Status, SendPatchNameR_Status);
            SvMap.Add(InputGainSvIds.InsertReturnPatchNameR_Status, InsertReturnPatchNameR_Status);
            SvMap.Add(InputGainSvIds.MainAudioPatchNameR_Status, MainAudioPatchName_Status);
            SvMap.Add(InputGainSvIds.DirectOutPatchNameR_Status, DirectOutPatchNameR);

            // Patch event variables, keyed by the _Event and AudioPatchRightChanged IDs.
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

            // Patch status numbers. Their Data feeds the MainAudioPatch family of properties, the
            // FX and Waves checks and the patched-icon flags.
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
            SvMap.Add(InputGainSvIds.InsertReturnTypeLeft_Event, InsertReturnTypeLeft_Event);
            SvMap.Add(InputGainSvIds.InsertReturnTypeRight_Event, InsertReturnTypeRight_Event);
            SvMap.Add(InputGainSvIds.InsertReturnTypeLeft_Status, InsertReturnTypeLeft_Status);
            SvMap.Add(InputGainSvIds.InsertReturnTypeRight_Status, InsertReturnTypeRight_Status);
            SvMap.Add(InputGainSvIds.InputTypeLeft_Status, InputTypeLeft_StatusSv);
            SvMap.Add(InputGainSvIds.InputTypeRight_Status, InputTypeRight_StatusSv);
            SvMap.Add(InputGainSvIds.InputIconLeft_Status, InputIconLeft_StatusSv);
            SvMap.Add(InputGainSvIds.InputIconRight_Status, InputIconRight_StatusSv);

            // Runs after all registrations so every variable in SvMap is reached; a variable added
            // to SvMap later would need its Parent set the same way.
            foreach (var kvp in SvMap)
            {
                var sv = kvp.Value;
                sv.Parent = this;
            }
        }

        /// <summary>
        /// Property wrappers around the two assignment set fields.
        /// </summary>
        public AssignmentSet InputGainAssignementSet { get { return AssChannelIp; } set { AssChannelIp = value; } }
        public AssignmentSet InputGainRightAssignementSet { get { return AssRightChannelIp; } set { AssRightChannelIp = value; } }

        /// <summary>
        /// These properties read and write the Data of the status variables directly, and the
        /// setters do not notify subscribers. UpdateSingleInputGainControl reads them to pass the
        /// four patch numbers and the LeftAB status to SetupLeftPatch and SetupRightPatch.
        /// </summary>
        public byte InputGainLeftABStatus { get { return InputGain_LeftABStatus.Data; } set { InputGain_LeftABStatus.Data = value; }  }
        public ushort MainAudioPatch { get { return Main_AudioPatch_Status.Data; } set { Main_AudioPatch_Status.Data = value; } }
        public ushort ReturnAudioPatch { get { return Return_AudioPatch_Status.Data; }  set { Return_AudioPatch_Status.Data = value; }  }
        public ushort SendOutputAudioPatch { get { return SendOutput_AudioPatch_Status.Data; } set { SendOutput_AudioPatch_Status.Data = value; } }
        public ushort DirctOutputAudioPatch { get { return DirectOutput_AudioPatch_Status.Data; } set { DirectOutput_AudioPatch_Status.Data = value; } }
        public ushort MainAudioPatchRight { get { return Main_AudioPatchRight_Status.Data; } set { Main_AudioPatchRight_Status.Data = value; } }
        public ushort ReturnAudioPatchRight { get { return Return_AudioPatchRight_Status.Data; } set { Return_AudioPatchRight_Status.Data = value; } }
        public ushort SendOutputAudioPatchRight { get { return SendOutput_AudioPatchRight_Status.Data; } set { SendOutput_AudioPatchRight_Status.Data = value; } }
        public ushort DirectOutputAudioPatchRight { get { return DirectOutput_AudioPatchRight_Status.Data; } set { DirectOutput_AudioPatchRight_Status.Data = value; } }
         /// <summary>
         /// Routes one message by type. GroupWritable and ReadFromDevice both decode into the
         /// variable named by SvParamID and queue a redraw, but only GroupWritable runs the
         /// SvFunctionMap handler, so only that type refreshes the stored toggle inverse. Other
         /// types go to the base class. Any exception is logged with this object's Name and not
         /// rethrown.
         /// </summary>
         public override ushort EntryPointMessage(Galritra.Messages.Message message)
        {
   
                try
                {
                    // Depending on the type of message then pass the message through to the correct SV

                    if (message.MessageType == Messages.Message.eMsgType.GroupWritable)
                    {
                        // The ID is cast to InputGainSvIds without a range check; a value with no
                        // SvMap entry leaves SV null when it is passed to DecodeMessage.
                        var svID = message.SvParamID;

                        // Find the correct SV
                        StateVars SV;

                        // Update the state variable with the new value
                        SvMap.TryGetValue((InputGainSvIds)svID, out SV);
                        // Decoding comes before the handler so the handler reads the new status;
                        // swapping the two would store the inverse of the previous status.
                        DecodeMessage(message, SV);

                        // Before we update the Window then force the changed value to the hardware..
                        CommandHandler cmd;
                        SvFunctionMap.TryGetValue((InputGainSvIds)svID, out cmd);
                        if (cmd != null)
                        {
                            // For a switch status such as InputGain_Pad_Status, a status of ON
                            // makes the handler write OFF into InputGain_PadChangedSV.
                            cmd((InputGainSvIds)svID);
                        }


                        // Update the windows UI
                        Object windowObj;
                        WindObjMap.TryGetValue((InputGainSvIds)svID, out windowObj);

                        // A missing window entry gives null, which the cast lets through, and the
                        // redraw is then skipped.
                        var r = (UserControl)windowObj;
                        var objType = (int)ObjType;

                        if (r != null)
                        {
                            // BeginInvoke queues the redraw on the control's dispatcher thread and
                            // returns at once. The redraw reads the variables when it runs, not
                            // when it was queued, so several quick messages may all show the
                            // latest value. Exceptions in the redraw are raised on that thread,
                            // outside this try block.
                            r.Dispatcher.BeginInvoke(new UpdateSingleInputGainStatus(UpdateSingleInputGainControl), r, objType, (InputGainSvIds)svID);
                        }
                    }
                    else if (message.MessageType == Messages.Message.eMsgType.ReadFromDevice)
                    {
                        // Read from device message

                        // Get the message SV and decode it into the SV list
                        var svID = message.SvParamID;

                        // Find the correct SV
                        StateVars SV;

                        // Update the state variable with the new value
                        SvMap.TryGetValue((InputGainSvIds)svID, out SV);
                        // Device reads decode and redraw only; no SvFunctionMap handler runs for
                        // them.
                        DecodeMessage(message, SV);

                        // Update the windows UI
                        Object windowObj;
                        WindObjMap.TryGetValue((InputGainSvIds)svID, out windowObj);

                        var r = (UserControl)windowObj;
                        var objType = (int)ObjType;

                        if (r != null)
                        {
                            r.Dispatcher.BeginInvoke(new UpdateSingleInputGainStatus(UpdateSingleInputGainControl), r, objType, (InputGainSvIds)svID);
                        }
                    }
                    else
                    {
                        // Other message types are handled by the base class.
                        base.EntryPointMessage(message);
                    }
                }
                catch (Exception ex)
                {
                    // The first log line names the object but not the ID or message type; the
                    // exception text follows in a second entry.
                    Logger.Write(String.Format("Can't find SV in this InputGain object {0}", Name), MelriRa.Properties.ClassSettings.Default.ProcessName);
                    Logger.Write(ex.ToString(), MelriRa.Properties.ClassSettings.Default.ProcessName);
                }
        
            // The return value is 0 on every path, including after a logged exception.
            return 0;
        }


        /// <summary>
        /// Writes the identify value to the left variable when notifyright is false and to the
        /// right one when it is true, then notifies. The int is cast to byte, so 1 stays 1 while
        /// 256 becomes 0.
        /// </summary>
        public void SetChannelIdent(int val, bool notifyright)
        {
            if (notifyright == false)
            {
                StateVars ChannelIdentSv;
                SvMap.TryGetValue(InputGainSvIds.ChannelIdent, out ChannelIdentSv);
                ((StateVarsSwitch)ChannelIdentSv).Data = (byte)val;
                ChannelIdentSv.NotifySubscriber();
            }
            else
            {
                StateVars ChannelIdentSvRight;
                SvMap.TryGetValue(InputGainSvIds.ChannelIdentRight, out ChannelIdentSvRight);
                ((StateVarsSwitch)ChannelIdentSvRight).Data = (byte)val;
                ChannelIdentSvRight.NotifySubscriber();
            }
        }


        /// <summary>
        /// Each pass of the loop writes val into this object's left and right identify variables
        /// and notifies both. With MaxInputChannels passes, each variable is notified that many
        /// times with the same value; with MaxInputChannels of 0 nothing is written.
        /// </summary>
        public void ClearAllChannelIdent(int val)
        {
           
            int count;
            StateVars ChannelIdentSv;
            StateVars ChannelIdentSvRight;
            for (count = 0; count < MaxInputChannels; count++)
            {
                SvMap.TryGetValue(InputGainSvIds.ChannelIdent, out ChannelIdentSv);
                ((StateVarsSwitch)ChannelIdentSv).Data = (byte)val;
                ChannelIdentSv.NotifySubscriber();

                SvMap.TryGetValue(InputGainSvIds.ChannelIdentRight, out ChannelIdentSvRight);
                ((StateVarsSwitch)ChannelIdentSvRight).Data = (byte)val;
                ChannelIdentSvRight.NotifySubscriber();
            }
          
        }


        /// <summary>
        /// Returns the registered variable for a raw ID, or logs the number and returns null when
        /// none is registered; callers must check for null.
        /// </summary>
        public override StateVars getSV(ushort SvNumber)
        {
            StateVars rSV;
            SvMap.TryGetValue((InputGainSvIds)SvNumber, out rSV);
            if (rSV == null)
            {
                Logger.Write(String.Format("Can't find SV {0}", SvNumber), MelriRa.Properties.ClassSettings.Default.ProcessName);
            }
            return rSV;
        }

        /// <summary>
        /// Shows the FX unit display for the left side if one of its patches lies in an FX range.
        /// Checks go in priority order send, return, then main, and the first match wins; the main
        /// patch counts only while InputGain_LeftABStatus is 0. Each match first moves all input
        /// windows, then logs and calls UpdateFxLargeStatusDisplay with CurrentStripIndex.
        /// </summary>
        private void ProcessLeftFXSelect()
        {
            if (SendOutput_AudioPatch_Status.Data >= 201 && SendOutput_AudioPatch_Status.Data <= 232)
            {
                MySurfaceDm.MyMultiChannelWindow.MoveTOTALLY_ALL_InputWindows();
                // Subtraction binds tighter than the shift, so the unit is (patch − 201) / 2:
                // patches 201 and 202 give unit 0, 205 gives 2 and 232 gives 15.
                var FxUnitNumber = (ushort)(SendOutput_AudioPatch_Status.Data - 201 >> 1);
                Logger.Write(String.Format("ProcessLeftFXSelect SendOutput_AudioPatch FxUnitNumber = {0} Channel Number {1}", FxUnitNumber, CurrentStripIndex));
                MySurfaceDm.UpdateFxLargeStatusDisplay(true, CurrentStripIndex, FxUnitNumber);
            }
            else if (Return_AudioPatch_Status.Data >= 203 && Return_AudioPatch_Status.Data <= 234)
            {
                MySurfaceDm.MyMultiChannelWindow.MoveTOTALLY_ALL_InputWindows();
                // Return and main patches count from 203: 203 gives unit 0 and 234 gives 15. With
                // send at its default of 1 and return at 210, this branch runs and reports unit 3.
                var FxUnitNumber = (ushort)(Return_AudioPatch_Status.Data - 203 >> 1);
                Logger.Write(String.Format("ProcessLeftFXSelect Return_AudioPatch FxUnitNumber = {0} Channel Number {1}", FxUnitNumber, CurrentStripIndex));
                MySurfaceDm.UpdateFxLargeStatusDisplay(true, CurrentStripIndex, FxUnitNumber);
            }
            else if (Main_AudioPatch_Status.Data >= 203 && Main_AudioPatch_Status.Data <= 234 && InputGain_LeftABStatus.Data == 0)
            {
                MySurfaceDm.MyMultiChannelWindow.MoveTOTALLY_ALL_InputWindows();
                var FxUnitNumber = (ushort)(Main_AudioPatch_Status.Data - 203 >> 1);
                Logger.Write(String.Format("ProcessLeftFXSelect MainA_AudioPatch FxUnitNumber = {0} Channel Number {1}", FxUnitNumber, CurrentStripIndex));
                MySurfaceDm.UpdateFxLargeStatusDisplay(true, CurrentStripIndex, FxUnitNumber);
            }
        }

        /// <summary>
        /// Right-side counterpart that tests the right patch statuses with the same ranges and
        /// order. Its main branch is gated on InputGain_LeftABStatus being 0, and it passes
        /// CurrentStripIndex on.
        /// </summary>
        private void ProcessRightFXSelect()
        {
            if (SendOutput_AudioPatchRight_Status.Data >= 201 && SendOutput_AudioPatchRight_Status.Data <= 232)
            {
                MySurfaceDm.MyMultiChannelWindow.MoveTOTALLY_ALL_InputWindows();
                var FxUnitNumber = (ushort)(SendOutput_AudioPatchRight_Status.Data - 201 >> 1);
                Logger.Write(String.Format("ProcessLeftFXSelect SendOutput_AudioPatch FxUnitNumber = {0} Channel Number {1}", FxUnitNumber, CurrentStripIndex));
                MySurfaceDm.UpdateFxLargeStatusDisplay(true, CurrentStripIndex, FxUnitNumber);
            }
            else if (Return_AudioPatchRight_Status.Data >= 203 && Return_AudioPatchRight_Status.Data <= 234)
            {
                MySurfaceDm.MyMultiChannelWindow.MoveTOTALLY_ALL_InputWindows();
                var FxUnitNumber = (ushort)(Return_AudioPatchRight_Status.Data - 203 >> 1);
                Logger.Write(String.Format("ProcessLeftFXSelect Return_AudioPatch FxUnitNumber = {0} Channel Number {1}", FxUnitNumber, CurrentStripIndex));
                MySurfaceDm.UpdateFxLargeStatusDisplay(true, CurrentStripIndex, FxUnitNumber);
            }
            else if (Main_AudioPatchRight_Status.Data >= 203 && Main_AudioPatchRight_Status.Data <= 234 && InputGain_LeftABStatus.Data == 0)
            {
                MySurfaceDm.MyMultiChannelWindow.MoveTOTALLY_ALL_InputWindows();
                var FxUnitNumber = (ushort)(Main_AudioPatchRight_Status.Data - 203 >> 1);
                Logger.Write(String.Format("ProcessLeftFXSelect MainA_AudioPatch FxUnitNumber = {0} Channel Number {1}", FxUnitNumber, CurrentStripIndex));
                MySurfaceDm.UpdateFxLargeStatusDisplay(true, CurrentStripIndex, FxUnitNumber);
            }
        }
        /// <summary>
        /// Sets ProcessWaves on the surface to 1 when a left patch lies in a Waves range: send
        /// 233–296, return or main 235–298, with main counting only while InputGain_LeftABStatus is
        /// 0. Nothing here sets it back to 0, and when nothing matches it keeps its previous value.
        /// </summary>
        void ProcessLeftWavesSelect()
        {
            if (SendOutput_AudioPatch_Status.Data >= 233 && SendOutput_AudioPatch_Status.Data <= 296)
            {
                MySurfaceDm.ProcessWaves = 1;

            }
            else if (Return_AudioPatch_Status.Data >= 235 && Return_AudioPatch_Status.Data <= 298)
            {
                MySurfaceDm.ProcessWaves = 1;
            }
            else if (Main_AudioPatch_Status.Data >= 235 && Main_AudioPatch_Status.Data <= 298 && InputGain_LeftABStatus.Data == 0)
            {
                MySurfaceDm.ProcessWaves = 1;
            }
        }
        void ProcessRightWavesSelect()
        {
            // Same test on the right patch statuses, with the main branch gated on
            // InputGain_LeftABStatus.
            if (SendOutput_AudioPatchRight_Status.Data >= 233 && SendOutput_AudioPatchRight_Status.Data <= 296)
            {
                MySurfaceDm.ProcessWaves = 1;
            }
            else if (Return_AudioPatchRight_Status.Data >= 235 && Return_AudioPatchRight_Status.Data <= 298)
            {
                MySurfaceDm.ProcessWaves = 1;
            }
            else if (Main_AudioPatchRight_Status.Data >= 235 && Main_AudioPatchRight_Status.Data <= 298 && InputGain_LeftABStatus.Data == 0)
            {
                MySurfaceDm.ProcessWaves = 1;
            }
        }

        /// <summary>
        /// Computes the next direct output source for the left side from its status and publishes
        /// it through the event variable; the status itself changes only through decoded messages.
        /// Example: status 512 (PreEQ) writes 256 (PreFader).
        /// </summary>
        private void ProcessLeftDirectSource()
        {
            // Data is cast to short first; a word above 32767 becomes negative and, like any value
            // outside the enum, falls to the default case.
            switch ((MixerSourceSelect)(short)DirectOutputAudio_SourceL_Status.Data)
            {
                case MixerSourceSelect.Send:
                    DirectOutputAudio_SourceL_Event.Data = (ushort)MixerSourceSelect.PreEQ;
                    break;
                case MixerSourceSelect.PreEQ:
                    DirectOutputAudio_SourceL_Event.Data = (ushort)MixerSourceSelect.PreFader;
                    break;
                case MixerSourceSelect.PreFader:
                    DirectOutputAudio_SourceL_Event.Data = (ushort)MixerSourceSelect.PostFader;
                    break;
                case MixerSourceSelect.PostFader:
                    DirectOutputAudio_SourceL_Event.Data = (ushort)MixerSourceSelect.Send;
                    break;
                // Any value outside the four positions restarts the cycle at Send.
                default:
                    DirectOutputAudio_SourceL_Event.Data = (ushort)MixerSourceSelect.Send;
                    break;
            }
            // Notification happens even when the new value equals the previous event value.
            DirectOutputAudio_SourceL_Event.NotifySubscriber();
        }

        /// <summary>
        /// Right direct output source, using the same cycle and read from
        /// DirectOutputAudio_SourceR_Status.
        /// </summary>
        private void ProcessRightDirectSource()
        {
            switch ((MixerSourceSelect)(short)DirectOutputAudio_SourceR_Status.Data)
            {
                case MixerSourceSelect.Send:
                    DirectOutputAudio_SourceR_Event.Data = (ushort)MixerSourceSelect.PreEQ;
                    break;
                case MixerSourceSelect.PreEQ:
                    DirectOutputAudio_SourceR_Event.Data = (ushort)MixerSourceSelect.PreFader;
                    break;
                case MixerSourceSelect.PreFader:
                    DirectOutputAudio_SourceR_Event.Data = (ushort)MixerSourceSelect.PostFader;
                    break;
                case MixerSourceSelect.PostFader:
                    DirectOutputAudio_SourceR_Event.Data = (ushort)MixerSourceSelect.Send;
                    break;
                default:
                    DirectOutputAudio_SourceR_Event.Data = (ushort)MixerSourceSelect.Send;
                    break;
            }
            DirectOutputAudio_SourceR_Event.NotifySubscriber();
        }

        /// <summary>
        /// The left send source uses the same cycle, starting from the send source status.
        /// </summary>
        private void ProcessLeftSendSource()
        {
            switch ((MixerSourceSelect)(short)SendAudio_SourceL_Status.Data)
            {
                case MixerSourceSelect.Send:
                    SendAudio_SourceL_Event.Data = (ushort)MixerSourceSelect.PreEQ;
                    break;
                case MixerSourceSelect.PreEQ:
                    SendAudio_SourceL_Event.Data = (ushort)MixerSourceSelect.PreFader;
                    break;
                case MixerSourceSelect.PreFader:
                    SendAudio_SourceL_Event.Data = (ushort)MixerSourceSelect.PostFader;
                    break;
                case MixerSourceSelect.PostFader:
                    SendAudio_SourceL_Event.Data = (ushort)MixerSourceSelect.Send;
                    break;
                default:
                    SendAudio_SourceL_Event.Data = (ushort)MixerSourceSelect.Send;
                    break;
            }
            SendAudio_SourceL_Event.NotifySubscriber();
        }

        /// <summary>
        /// The right send source uses the same cycle, read from SendAudio_SourceR_Status.
        /// </summary>
        private void ProcessRightSendSource()
        {
            switch ((MixerSourceSelect)(short)SendAudio_SourceR_Status.Data)
            {
                case MixerSourceSelect.Send:
                    SendAudio_SourceR_Event.Data = (ushort)MixerSourceSelect.PreEQ;
                    break;
                case MixerSourceSelect.PreEQ:
                    SendAudio_SourceR_Event.Data = (ushort)MixerSourceSelect.PreFader;
                    break;
                case MixerSourceSelect.PreFader:
                    SendAudio_SourceR_Event.Data = (ushort)MixerSourceSelect.PostFader;
                    break;
                case MixerSourceSelect.PostFader:
                    SendAudio_SourceR_Event.Data = (ushort)MixerSourceSelect.Send;
                    break;
                default:
                    SendAudio_SourceR_Event.Data = (ushort)MixerSourceSelect.Send;
                    break;
            }
            SendAudio_SourceR_Event.NotifySubscriber();
        }

        /// <summary>
        /// Records the window and rebuilds WindObjMap for it. The window must be an
        /// InputGainExtendedWnd; otherwise the first cast throws after the map has been cleared,
        /// leaving it empty. ChannelName and ChannelMode point at ChannelNameText, and every other
        /// mapped status ID points at InputGainLarge.
        /// </summary>
        public void MapSVIdsToWndObjMap(Window wnd)
        {

            inputgain_wnd = wnd;
            // Clearing first lets this be called again for a new window without Add throwing on
            // duplicate keys.
            WindObjMap.Clear();
            WindObjMap.Add(InputGainSvIds.InputGain_Phantom_Status, ((InputGainExtendedWnd)(wnd)).InputGainLarge);
            WindObjMap.Add(InputGainSvIds.InputGain_Pad_Status, ((InputGainExtendedWnd)(wnd)).InputGainLarge);
            WindObjMap.Add(InputGainSvIds.InputGain_LeftAB_Status, ((InputGainExtendedWnd)(wnd)).InputGainLarge);
            WindObjMap.Add(InputGainSvIds.InputGain_Phase_Status, ((InputGainExtendedWnd)(wnd)).InputGainLarge);
            WindObjMap.Add(InputGainSvIds.InputGain_MicGain_Status, ((InputGainExtendedWnd)(wnd)).InputGainLarge);
            WindObjMap.Add(InputGainSvIds.InputGain_TrimGain_Status, ((InputGainExtendedWnd)(wnd)).InputGainLarge);
            WindObjMap.Add(InputGainSvIds.InputGain_DelayStatus, ((InputGainExtendedWnd)(wnd)).InputGainLarge);
            WindObjMap.Add(InputGainSvIds.InputGain_DelayValue_Status, ((InputGainExtendedWnd)(wnd)).InputGainLarge);
            WindObjMap.Add(InputGainSvIds.InputGain_DelayGroup_Status, ((InputGainExtendedWnd)(wnd)).InputGainLarge);
            WindObjMap.Add(InputGainSvIds.InputGain_DelayGroupValue_Status, ((InputGainExtendedWnd)(wnd)).InputGainLarge);
            WindObjMap.Add(InputGainSvIds.SendTrimL_Status, ((InputGainExtendedWnd)(wnd)).InputGainLarge);
            WindObjMap.Add(InputGainSvIds.InputGain_ReturnTrim_Status, ((InputGainExtendedWnd)(wnd)).InputGainLarge);
            WindObjMap.Add(InputGainSvIds.InputGain_Insert_Status, ((InputGainExtendedWnd)(wnd)).InputGainLarge);
            WindObjMap.Add(InputGainSvIds.InputGain_InsertEnable_Status, ((InputGainExtendedWnd)(wnd)).InputGainLarge);
            WindObjMap.Add(InputGainSvIds.SendPatchNameL_Status, ((InputGainExtendedWnd)(wnd)).InputGainLarge);
            WindObjMap.Add(InputGainSvIds.InsertReturnPatchNameL_Status, ((InputGainExtendedWnd)(wnd)).InputGainLarge);
            WindObjMap.Add(InputGainSvIds.MainAudioPatchNameL_Status, ((InputGainExtendedWnd)(wnd)).InputGainLarge);
            WindObjMap.Add(InputGainSvIds.DirectOutPatchNameL_Status, ((InputGainExtendedWnd)(wnd)).InputGainLarge);
            WindObjMap.Add(InputGainSvIds.Main_AudioPatch_Status, ((InputGainExtendedWnd)(wnd)).InputGainLarge);
            WindObjMap.Add(InputGainSvIds.InsertReturn_AudioPatch_Status, ((InputGainExtendedWnd)(wnd)).InputGainLarge);
            WindObjMap.Add(InputGainSvIds.Send_AudioPatch_Status, ((InputGainExtendedWnd)(wnd)).InputGainLarge);
            WindObjMap.Add(InputGainSvIds.DirectOut_AudioPatch_Status, ((InputGainExtendedWnd)(wnd)).InputGainLarge);
            // The two channel IDs target the name text control, which UpdateSingleInputGainControl
            // handles without the large-control reference.
            WindObjMap.Add(InputGainSvIds.ChannelName, ((InputGainExtendedWnd)(wnd)).ChannelNameText);
            WindObjMap.Add(InputGainSvIds.ChannelMode, ((InputGainExtendedWnd)(wnd)).ChannelNameText);
            WindObjMap.Add(InputGainSvIds.InputGain_PhantomRight_Status, ((InputGainExtendedWnd)(wnd)).InputGainLarge);
            WindObjMap.Add(InputGainSvIds.InputGain_PadRight_Status, ((InputGainExtendedWnd)(wnd)).InputGainLarge);
            WindObjMap.Add(InputGainSvIds.InputGain_RightAB_Status, ((InputGainExtendedWnd)(wnd)).InputGainLarge);
            WindObjMap.Add(InputGainSvIds.InputGain_PhaseRight_Status, ((InputGainExtendedWnd)(wnd)).InputGainLarge);
            WindObjMap.Add(InputGainSvIds.InputGain_MicGainRight_Status, ((InputGainExtendedWnd)(wnd)).InputGainLarge);
            WindObjMap.Add(InputGainSvIds.InputGain_TrimGainRight_Status, ((InputGainExtendedWnd)(wnd)).InputGainLarge);
            WindObjMap.Add(InputGainSvIds.InputGain_DelayStatusRight, ((InputGainExtendedWnd)(wnd)).InputGainLarge);
            WindObjMap.Add(InputGainSvIds.InputGain_DelayValueRight_Status, ((InputGainExtendedWnd)(wnd)).InputGainLarge);
            WindObjMap.Add(InputGainSvIds.SendTrimR_Status, ((InputGainExtendedWnd)(wnd)).InputGainLarge);
            WindObjMap.Add(InputGainSvIds.InputGain_ReturnTrimRight_Status, ((InputGainExtendedWnd)(wnd)).InputGainLarge);
            WindObjMap.Add(InputGainSvIds.InputGain_InsertRight_Status, ((InputGainExtendedWnd)(wnd)).InputGainLarge);
            WindObjMap.Add(InputGainSvIds.InputGain_InsertEnableRight_Status, ((InputGainExtendedWnd)(wnd)).InputGainLarge);
            WindObjMap.Add(InputGainSvIds.SendPatchNameR_Status, ((InputGainExtendedWnd)(wnd)).InputGainLarge);
            WindObjMap.Add(InputGainSvIds.InsertReturnPatchNameR_Status, ((InputGainExtendedWnd)(wnd)).InputGainLarge);
            WindObjMap.Add(InputGainSvIds.MainAudioPatchNameR_Status, ((InputGainExtendedWnd)(wnd)).InputGainLarge);
            WindObjMap.Add(InputGainSvIds.DirectOutPatchNameR_Status, ((InputGainExtendedWnd)(wnd)).InputGainLarge);
            WindObjMap.Add(InputGainSvIds.Main_AudioPatchRight_Status, ((InputGainExtendedWnd)(wnd)).InputGainLarge);
            WindObjMap.Add(InputGainSvIds.InputGain_DelayGroupRight_Status, ((InputGainExtendedWnd)(wnd)).InputGainLarge);
            WindObjMap.Add(InputGainSvIds.InputGain_DelayGroupValueRight_Status, ((InputGainExtendedWnd)(wnd)).InputGainLarge);
            WindObjMap.Add(InputGainSvIds.Return_AudioPatchRight_Status, ((InputGainExtendedWnd)(wnd)).InputGainLarge);
            WindObjMap.Add(InputGainSvIds.Send_AudioPatchRight_Status, ((InputGainExtendedWnd)(wnd)).InputGainLarge);
            WindObjMap.Add(InputGainSvIds.DirectOut_AudioPatchRight_Status, ((InputGainExtendedWnd)(wnd)).InputGainLarge);
            WindObjMap.Add(InputGainSvIds.DirectOutputAudio_SourceL_Status, ((InputGainExtendedWnd)(wnd)).InputGainLarge);
            WindObjMap.Add(InputGainSvIds.DirectOutputAudio_SourceR_Status, ((InputGainExtendedWnd)(wnd)).InputGainLarge);
            WindObjMap.Add(InputGainSvIds.SendAudio_SourceL_Status, ((InputGainExtendedWnd)(wnd)).InputGainLarge);
            WindObjMap.Add(InputGainSvIds.SendAudio_SourceR_Status, ((InputGainExtendedWnd)(wnd)).InputGainLarge);
            WindObjMap.Add(InputGainSvIds.DanDuganLeftStatus, ((InputGainExtendedWnd)(wnd)).InputGainLarge);
            WindObjMap.Add(InputGainSvIds.DanDuganRightStatus, ((InputGainExtendedWnd)(wnd)).InputGainLarge);
            WindObjMap.Add(InputGainSvIds.ChannelIdent, ((InputGainExtendedWnd)(wnd)).InputGainLarge);
            WindObjMap.Add(InputGainSvIds.ChannelIdentRight, ((InputGainExtendedWnd)(wnd)).InputGainLarge);
            WindObjMap.Add(InputGainSvIds.InputGain_DelayUnits_Status, ((InputGainExtendedWnd)(wnd)).InputGainLarge);
            WindObjMap.Add(InputGainSvIds.InputTypeLeft_Status, ((InputGainExtendedWnd)(wnd)).InputGainLarge);
            WindObjMap.Add(InputGainSvIds.InputTypeRight_Status, ((InputGainExtendedWnd)(wnd)).InputGainLarge);
            WindObjMap.Add(InputGainSvIds.InputIconLeft_Status, ((InputGainExtendedWnd)(wnd)).InputGainLarge);
            WindObjMap.Add(InputGainSvIds.InputIconRight_Status, ((InputGainExtendedWnd)(wnd)).InputGainLarge);
            WindObjMap.Add(InputGainSvIds.InsertReturnTypeLeft_Status, ((InputGainExtendedWnd)(wnd)).InputGainLarge);
            WindObjMap.Add(InputGainSvIds.InsertReturnTypeRight_Status, ((InputGainExtendedWnd)(wnd)).InputGainLarge);

        }

        /// <summary>
        /// Matches UpdateSingleInputGainControl so it can be queued with BeginInvoke.
        /// </summary>
        private delegate void UpdateSingleInputGainStatus(UserControl r, int objtype, InputGainSvIds SvID);

        /// <summary>
        /// Console traces only; nothing in the window or hardware state changes.
        /// </summary>
        public void processInputTypeLeft(InputGainSvIds SvID)
        {
            System.Console.WriteLine(String.Format("Socket type Left {0}", InputTypeLeft_StatusSv.Data));
        }

        public void processInputTypeRight(InputGainSvIds SvID)
        {
            System.Console.WriteLine(String.Format("Socket type Right {0}", InputTypeRight_StatusSv.Data));
        }

        public void processInputIconLeft(InputGainSvIds SvID)
        {
            System.Console.WriteLine(String.Format("Socket Icon Left {0}", InputTypeLeft_StatusSv.Data));
        }

        public void processInputIconRight(InputGainSvIds SvID)
        {
            System.Console.WriteLine(String.Format("Socket Icon Right {0}", InputTypeRight_StatusSv.Data));
        }


        /// <summary>
        /// Status handler pattern: when the phantom status is DigitalSwitch.ON the event variable
        /// gets OFF, and for any other status it gets ON. The event variable is not notified here.
        /// HardwareEvent notifies it when the phantom button is pressed, so a press requests the
        /// opposite of the last status received as GroupWritable.
        /// </summary>
        public void process_InputGain_Phantom_Status(InputGainSvIds SvID)
        {
            if (InputGain_PhantomStatus.Data == DigitalSwitch.ON)
            {
                InputGain_PhantomChangedSV.Data = DigitalSwitch.OFF;
            }
            else
            {
                InputGain_PhantomChangedSV.Data = DigitalSwitch.ON;
            }
        }

        /// <summary>
        /// Pad uses the same inversion, treating any status value other than ON as off.
        /// </summary>
        public void process_InputGain_Pad_Status(InputGainSvIds SvID)
        {
            if (InputGain_PadStatus.Data == DigitalSwitch.ON)
            {
                InputGain_PadChangedSV.Data = DigitalSwitch.OFF;
            }
            else
            {
                InputGain_PadChangedSV.Data = DigitalSwitch.ON;
            }
        }

        /// <summary>
        /// Phase inversion; HardwareEvent's phase case notifies the stored value in both mono and
        /// stereo.
        /// </summary>
        public void process_InputGain_Phase_Status(InputGainSvIds SvID)
        {
            if (InputGain_PhaseStatus.Data == DigitalSwitch.ON)
            {
                InputGain_PhaseChangedSV.Data = DigitalSwitch.OFF;
            }
            else
            {
                InputGain_PhaseChangedSV.Data = DigitalSwitch.ON;
            }
        }

        /// <summary>
        /// LeftAB inversion. InputGain_LeftABStatus itself also gates the main patch checks in the
        /// FX and Waves select methods.
        /// </summary>
        public void process_InputGain_LeftAB_Status(InputGainSvIds SvID)
        {
            if (InputGain_LeftABStatus.Data == DigitalSwitch.ON)
            {
                InputGain_LeftABChangedSV.Data = DigitalSwitch.OFF;
            }
            else
            {
                InputGain_LeftABChangedSV.Data = DigitalSwitch.ON;
            }
        }

        /// <summary>
        /// Insert inversion for the left side.
        /// </summary>
        public void process_InputGain_Insert_Status(InputGainSvIds SvID)
        {
            if (InputGain_InsertStatus.Data == DigitalSwitch.ON)
            {
                InputGain_InsertChangedSV.Data = DigitalSwitch.OFF;
            }
            else
            {
                InputGain_InsertChangedSV.Data = DigitalSwitch.ON;
            }
        }

        /// <summary>
        /// InsertEnable inversion; no hardware case in this class notifies its event variable.
        /// </summary>
        public void process_InputGain_InsertEnable_Status(InputGainSvIds SvID)
        {
            if (InputGain_InsertEnableStatus.Data == DigitalSwitch.ON)
            {
                InputGain_InsertEnableChangedSV.Data = DigitalSwitch.OFF;
            }
            else
            {
                InputGain_InsertEnableChangedSV.Data = DigitalSwitch.ON;
            }
        }

        /// <summary>
        /// Delay on/off inversion for the left side.
        /// </summary>
        public void process_InputGain_DelayStatus(InputGainSvIds SvID)
        {
            if (InputGain_DelayStatusStatus.Data == DigitalSwitch.ON)
            {
                InputGain_DelayStatusChanged.Data = DigitalSwitch.OFF;
            }
            else
            {
                InputGain_DelayStatusChanged.Data = DigitalSwitch.ON;
            }
        }

        /// <summary>
        /// Right-side handlers repeat the inversion for the right status variables. Their event
        /// variables are notified only from the stereo branch of HardwareEvent.
        /// </summary>
        public void process_InputGain_PhantomRight_Status(InputGainSvIds SvID)
        {
            if (InputGain_PhantomRightStatus.Data == DigitalSwitch.ON)
            {
                InputGain_PhantomRightChangedSV.Data = DigitalSwitch.OFF;
            }
            else
            {
                InputGain_PhantomRightChangedSV.Data = DigitalSwitch.ON;
            }
            
        }

        public void process_InputGain_PadRight_Status(InputGainSvIds SvID)
        {
            if (InputGain_PadRightStatus.Data == DigitalSwitch.ON)
            {
                InputGain_PadRightChangedSV.Data = DigitalSwitch.OFF;
            }
            else
            {
                InputGain_PadRightChangedSV.Data = DigitalSwitch.ON;
            }
            
        }

        /// <summary>
        /// Right phase inversion.
        /// </summary>
        public void process_InputGain_PhaseRight_Status(InputGainSvIds SvID)
        {
            if (InputGain_PhaseRightStatus.Data == DigitalSwitch.ON)
            {
                InputGain_PhaseRightChangedSV.Data = DigitalSwitch.OFF;
            }
            else
            {
                InputGain_PhaseRightChangedSV.Data = DigitalSwitch.ON;
            }
        }

        /// <summary>
        /// Right delay on/off inversion.
        /// </summary>
        public void process_InputGain_DelayStatusRight(InputGainSvIds SvID)
        {
            if (InputGain_DelayStatusRightStatus.Data == DigitalSwitch.ON)
            {
                InputGain_DelayStatusRightChanged.Data = DigitalSwitch.OFF;
            }
            else
            {
                InputGain_DelayStatusRightChanged.Data = DigitalSwitch.ON;
            }
        }

        /// <summary>
        /// Right insert inversion.
        /// </summary>
        public void process_InputGain_InsertRight_Status(InputGainSvIds SvID)
        {
            if (InputGain_InsertRightStatus.Data == DigitalSwitch.ON)
            {
                InputGain_InsertRightChangedSV.Data = DigitalSwitch.OFF;
            }
            else
            {
                InputGain_InsertRightChangedSV.Data = DigitalSwitch.ON;
            }
        }

        /// <summary>
        /// Right AB inversion.
        /// </summary>
        public void process_InputGain_RightAB_Status(InputGainSvIds SvID)
        {
            if (InputGain_RightABStatus.Data == DigitalSwitch.ON)
            {
                InputGain_RightABChangedSV.Data = DigitalSwitch.OFF;
            }
            else
            {
                InputGain_RightABChangedSV.Data = DigitalSwitch.ON;
            }
        }

        /// <summary>
        /// Right InsertEnable inversion; no hardware case in this class notifies its event
        /// variable.
        /// </summary>
        public void process_InputGain_InsertEnableRight_Status(InputGainSvIds SvID)
        {
            if (InputGain_InsertEnableRightStatus.Data == DigitalSwitch.ON)
            {
                InputGain_InsertEnableRightChangedSV.Data = DigitalSwitch.OFF;
            }
            else
            {
                InputGain_InsertEnableRightChangedSV.Data = DigitalSwitch.ON;
            }
        }


        /// <summary>
        /// Sets the left Waves and FX icon flags on the large control. Waves is tested first across
        /// all four patches: on any match the Waves flag becomes 1 and the FX flag keeps its
        /// previous value. Only when nothing is in a Waves range is the FX flag recomputed.
        /// Example: main 240 sets Waves to 1, while main 210 with the rest at 1 sets Waves to 0 and
        /// FX to 1.
        /// </summary>
        private void UpdateFxIconLeft(UserControl r)
        {
            // && binds tighter than ||, so this is four independent range tests: main and return
            // use 235–298, direct output and send use 233–296.
            if (Main_AudioPatch_Status.Data >= 235 && Main_AudioPatch_Status.Data <= 298 || (DirectOutput_AudioPatch_Status.Data >= 233 && DirectOutput_AudioPatch_Status.Data <= 296) || (SendOutput_AudioPatch_Status.Data >= 233 && SendOutput_AudioPatch_Status.Data <= 296) ||
                                      Return_AudioPatch_Status.Data >= 235 && Return_AudioPatch_Status.Data <= 298)
            {
                ((InputGainControlLarge)r).WavesPatchedL_Value = 1;
            }
            else
            {
                ((InputGainControlLarge)r).WavesPatchedL_Value = 0;

                // FX ranges mirror the Waves ones: main and return 203–234, direct output and send
                // 201–232.
                if (Main_AudioPatch_Status.Data >= 203 && Main_AudioPatch_Status.Data <= 234 || (DirectOutput_AudioPatch_Status.Data >= 201 && DirectOutput_AudioPatch_Status.Data <= 232) || (SendOutput_AudioPatch_Status.Data >= 201 && SendOutput_AudioPatch_Status.Data <= 232) ||
                                          Return_AudioPatch_Status.Data >= 203 && Return_AudioPatch_Status.Data <= 234)
                {
                    ((InputGainControlLarge)r).FxPatchedL_Value = 1;
                }
                else
                {
                    ((InputGainControlLarge)r).FxPatchedL_Value = 0;
                }
            }
        }

        /// <summary>
        /// Right-side icons, computed from the right patch statuses with the same ranges and order.
        /// </summary>
        private void UpdateFxIconRight(UserControl r)
        {
            if (Main_AudioPatchRight_Status.Data >= 235 && Main_AudioPatchRight_Status.Data <= 298 || (DirectOutput_AudioPatchRight_Status.Data >= 233 && DirectOutput_AudioPatchRight_Status.Data <= 296) || (SendOutput_AudioPatchRight_Status.Data >= 233 && SendOutput_AudioPatchRight_Status.Data <= 296) ||
                                      Return_AudioPatchRight_Status.Data >= 235 && Return_AudioPatchRight_Status.Data <= 298)
            {
                ((InputGainControlLarge)r).WavesPatchedR_Value = 1;
            }
            else
            {
                ((InputGainControlLarge)r).WavesPatchedR_Value = 0;

                // Reached only when no right patch is in a Waves range.
                if (Main_AudioPatchRight_Status.Data >= 203 && Main_AudioPatchRight_Status.Data <= 234 || (DirectOutput_AudioPatchRight_Status.Data >= 201 && DirectOutput_AudioPatchRight_Status.Data <= 232) || (SendOutput_AudioPatchRight_Status.Data >= 201 && SendOutput_AudioPatchRight_Status.Data <= 232) ||
                                          Return_AudioPatchRight_Status.Data >= 203 && Return_AudioPatchRight_Status.Data <= 234)
                {
                    ((InputGainControlLarge)r).FxPatchedR_Value = 1;
                }
                else
                {
                    ((InputGainControlLarge)r).FxPatchedR_Value = 0;
                }
            }
        }

       


        /// <summary>
        /// Runs on the control's dispatcher thread and copies one state variable into the window.
        /// The control is treated as InputGainControlLarge only when its exact type matches. For
        /// any other control icg stays null, so with the name text control only the ChannelName and
        /// ChannelMode cases, which do not use icg, apply.
        /// </summary>
        private void UpdateSingleInputGainControl(UserControl r, int objtype, InputGainSvIds SvID)
        {
            {
                // Cast to correct size control object...
                InputGainControlLarge icg = null;

            
                // Exact type comparison: a subclass of InputGainControlLarge would leave icg null.
                if (r.GetType() == typeof(InputGainControlLarge))
                {
                    icg = (InputGainControlLarge)r;
                }

                // The window is cast once and reused by the name, mode and patch cases; the patch
                // cases still test it for null.
                var WindowType = ((InputGainExtendedWnd)inputgain_wnd);
                switch (SvID)
                {
                    // Writes the channel name into the text control, then puts the system name,
                    // minus its first six characters, into the window label.
                    case InputGainSvIds.ChannelName:
                        // Update combined text string with data from ChannelSV
                        string myStringData = this.ChannelSV.Data;
                        ((SizableTextControl) r).Text_Value = myStringData;
                        // SystemInputChannelNames is indexed by the strip index, not the halved
                        // channel number.
                        string channelname = SystemInputChannelNames[CurrentStripIndex];
                        // Remove throws if the name is shorter than six characters. A name of
                        // exactly six leaves an empty part, and the label then keeps its previous
                        // content.
                        string namepart = channelname.Remove(0, 6);
                        if (string.IsNullOrEmpty(namepart) == false)
                       ((InputGainExtendedWnd)inputgain_wnd).lblIG.Content = String.Concat(" - ", namepart);

                        break;
                    // The stored byte is reinterpreted as RackInputSocketTypes.
                    case InputGainSvIds.InputTypeLeft_Status:
                        icg.InputTypeL_Value = (RackInputSocketTypes)InputTypeLeft_StatusSv.Data;
                        break;
                    case InputGainSvIds.InputTypeRight_Status:
                        icg.InputTypeR_Value = (RackInputSocketTypes)InputTypeRight_StatusSv.Data;
                        break;
                    // Channel mode goes to the window rather than to the large control.
                    case InputGainSvIds.ChannelMode:
                        WindowType.ChannelModeVal = ChannelMode.Data;
                        break;
                    case InputGainSvIds.ChannelIdent:
                        icg.ChannelIdentSV_Value = ChannelIdent.Data;
                        break;
                    case InputGainSvIds.ChannelIdentRight:
                        icg.ChannelIdentSVRight_Value = ChannelIdentRight.Data;
                        break;
                    case InputGainSvIds.InsertReturnTypeLeft_Status:
                        icg.InsertReturnTypeLeft_Value = InsertReturnTypeLeft_Status.Data;
                        break;
                    case InputGainSvIds.InsertReturnTypeRight_Status:
                        icg.InsertReturnTypeRight_Value = InsertReturnTypeRight_Status.Data;
                        break;
                    // Any left patch status change recomputes both icon flags and sends all four
                    // left patch numbers, with the LeftAB status, to the window and the socket
                    // assignment controller. The order in which the four statuses arrive therefore
                    // does not change the end result.
                    case InputGainSvIds.Main_AudioPatch_Status:
                        UpdateFxIconLeft(r);

                        if (WindowType != null) WindowType.SetupLeftPatch(MainAudioPatch, ReturnAudioPatch, SendOutputAudioPatch, DirctOutputAudioPatch, InputGainLeftABStatus);
                        // The surface's socket assignment controller receives the same five values
                        // as the window.
                        if (MySurfaceDm != null) MySurfaceDm.SocketAssignController.SetupLeftPatch(MainAudioPatch, ReturnAudioPatch, SendOutputAudioPatch, DirctOutputAudioPatch, InputGainLeftABStatus);
                        break;
                    case InputGainSvIds.Send_AudioPatch_Status:
                        UpdateFxIconLeft(r);
                        if (WindowType != null) WindowType.SetupLeftPatch(MainAudioPatch, ReturnAudioPatch, SendOutputAudioPatch, DirctOutputAudioPatch, InputGainLeftABStatus);
                        if (MySurfaceDm != null) MySurfaceDm.SocketAssignController.SetupLeftPatch(MainAudioPatch, ReturnAudioPatch, SendOutputAudioPatch, DirctOutputAudioPatch, InputGainLeftABStatus);
                        break;
                    case InputGainSvIds.DirectOut_AudioPatch_Status:
                        UpdateFxIconLeft(r);
                        if (WindowType != null) WindowType.SetupLeftPatch(MainAudioPatch, ReturnAudioPatch, SendOutputAudioPatch, DirctOutputAudioPatch, InputGainLeftABStatus);
                        if (MySurfaceDm != null) MySurfaceDm.SocketAssignController.SetupLeftPatch(MainAudioPatch, ReturnAudioPatch, SendOutputAudioPatch, DirctOutputAudioPatch, InputGainLeftABStatus);
                        break;
                    case InputGainSvIds.InsertReturn_AudioPatch_Status:
                        UpdateFxIconLeft(r);
                        if (WindowType != null) WindowType.SetupLeftPatch(MainAudioPatch, ReturnAudioPatch, SendOutputAudioPatch, DirctOutputAudioPatch, InputGainLeftABStatus);
                        if (MySurfaceDm != null) MySurfaceDm.SocketAssignController.SetupLeftPatch(MainAudioPatch, ReturnAudioPatch, SendOutputAudioPatch, DirctOutputAudioPatch, InputGainLeftABStatus);
                        break;
                    // Right patch changes send the right patch numbers together with
                    // InputGainLeftABStatus.
                    case InputGainSvIds.Main_AudioPatchRight_Status:
                        UpdateFxIconRight(r);
                        if (WindowType != null) WindowType.SetupRightPatch(MainAudioPatchRight, ReturnAudioPatchRight, SendOutputAudioPatchRight, DirectOutputAudioPatchRight, InputGainLeftABStatus);
                        if (MySurfaceDm != null) MySurfaceDm.SocketAssignController.SetupRightPatch(MainAudioPatchRight, ReturnAudioPatchRight, SendOutputAudioPatchRight, DirectOutputAudioPatchRight, InputGainLeftABStatus);
                        break;
                    case InputGainSvIds.Send_AudioPatchRight_Status:
                        UpdateFxIconRight(r);
                        if (WindowType != null) WindowType.SetupRightPatch(MainAudioPatchRight, ReturnAudioPatchRight, SendOutputAudioPatchRight, DirectOutputAudioPatchRight, InputGainLeftABStatus);
                        if (MySurfaceDm != null) MySurfaceDm.SocketAssignController.SetupRightPatch(MainAudioPatchRight, ReturnAudioPatchRight, SendOutputAudioPatchRight, DirectOutputAudioPatchRight, InputGainLeftABStatus);
                        break;
                    case InputGainSvIds.DirectOut_AudioPatchRight_Status:
                        UpdateFxIconRight(r);
                        if (WindowType != null) WindowType.SetupRightPatch(MainAudioPatchRight, ReturnAudioPatchRight, SendOutputAudioPatchRight, DirectOutputAudioPatchRight, InputGainLeftABStatus);
                        if (MySurfaceDm != null) MySurfaceDm.SocketAssignController.SetupRightPatch(MainAudioPatchRight, ReturnAudioPatchRight, SendOutputAudioPatchRight, DirectOutputAudioPatchRight, InputGainLeftABStatus);
                        break;
                    case InputGainSvIds.Return_AudioPatchRight_Status:
                        UpdateFxIconRight(r);
                        if (WindowType != null) WindowType.SetupRightPatch(MainAudioPatchRight, ReturnAudioPatchRight, SendOutputAudioPatchRight, DirectOutputAudioPatchRight, InputGainLeftABStatus);
                        if (MySurfaceDm != null) MySurfaceDm.SocketAssignController.SetupRightPatch(MainAudioPatchRight, ReturnAudioPatchRight, SendOutputAudioPatchRight, DirectOutputAudioPatchRight, InputGainLeftABStatus);
                        break;
                    // Source statuses are copied as raw words; the select buttons produce the
                    // MixerSourceSelect values 0, 256, 512 and 768.
                    case InputGainSvIds.DirectOutputAudio_SourceL_Status:
                        icg.DirectOutSrcLeft_Value = DirectOutputAudio_SourceL_Status.Data;
                        break;
                    case InputGainSvIds.DirectOutputAudio_SourceR_Status:
                        icg.DirectOutSrcRight_Value = DirectOutputAudio_SourceR_Status.Data;
                        break;
                    case InputGainSvIds.SendAudio_SourceL_Status:
                        icg.SendSrcLeft_Value = SendAudio_SourceL_Status.Data;
                        break;
                    case InputGainSvIds.SendAudio_SourceR_Status:
                        icg.SendSrcRight_Value = SendAudio_SourceR_Status.Data;
                        break;


                    // Cast straight to InputGainControlLarge rather than through icg.
                    case InputGainSvIds.DanDuganLeftStatus:
                        ((InputGainControlLarge)r).DuganNameL_Value = (DanDuganLeftStatus.Data == 1) ? "   Dan\nDugan" : "Waves";
                        break;
                    case InputGainSvIds.DanDuganRightStatus:
                        ((InputGainControlLarge)r).DuganNameR_Value = (DanDuganRightStatus.Data == 1) ? "   Dan\nDugan" : "Waves";
                        break;
                    case InputGainSvIds.InputIconLeft_Status:
                        UpdateFxIconRight(r);
                        break;
                    case InputGainSvIds.InputIconRight_Status:
                        UpdateFxIconRight(r);
                        break;
                    // Left switch and gain statuses are copied one to one into the matching
                    // control properties.
                    case InputGainSvIds.InputGain_Phantom_Status:
                        icg.PhantomSV_Value = InputGain_PhantomStatus.Data;
                        break;
                    case InputGainSvIds.InputGain_Pad_Status:
                        icg.PadSV_Value = InputGain_PadStatus.Data;
                        break;
                    case InputGainSvIds.InputGain_LeftAB_Status:
                        icg.LeftAB_Value = InputGain_LeftABStatus.Data;
                        break;
                    case InputGainSvIds.InputGain_Phase_Status:
                        icg.PhaseSV_Value = InputGain_PhaseStatus.Data;
                        break;
                    case InputGainSvIds.InputGain_MicGain_Status:
                        icg.MicGainSV_Value = InputGain_MicGainStatus.Data;
                        break;
                    case InputGainSvIds.SendTrimL_Status:
                        // The left send trim status is shown through DirectOutSV_Value.
                        icg.DirectOutSV_Value = InputGain_DirectOutStatus.Data;
                        break;
                    case InputGainSvIds.InputGain_ReturnTrim_Status:
                        icg.ReturnTrimSV_Value = InputGain_ReturnTrimStatus.Data;
                        break;
                    case InputGainSvIds.InputGain_Insert_Status:
                        icg.InsertSV_Value = InputGain_InsertStatus.Data;
                        break;
                    case InputGainSvIds.InputGain_InsertEnable_Status:
                        icg.InsertEnableSV_Value = InputGain_InsertEnableStatus.Data;
                        break;
                    case InputGainSvIds.InputGain_InsertEnableRight_Status:
                        icg.InsertEnableRightSV_Value = InputGain_InsertEnableRightStatus.Data;
                        break;
                    // Patch name strings go to their socket name fields. The right names come from
                    // the R fields, except main, which comes from MainAudioPatchName_Status.
                    case InputGainSvIds.SendPatchNameL_Status:
                        icg.InsertSendL_Value = SendPatchNameL_Status.Data;
                        break;
                    case InputGainSvIds.InsertReturnPatchNameL_Status:
                        icg.InsertReturnNameL_Value = InsertReturnPatchNameL_Status.Data;
                        break;
                    case InputGainSvIds.MainAudioPatchNameL_Status:
                       icg.MainInputSocketNameL_Value = MainAudioPatchNameL_Status.Data;
                        break;
                    case InputGainSvIds.DirectOutPatchNameL_Status:
                        icg.DirectOutLeftName_Value = DirectOutPatchNameL.Data;
                        break;
                    case InputGainSvIds.DirectOutPatchNameR_Status:
                        icg.DirectOutRightName_Value = DirectOutPatchNameR.Data;
                        break;
                    case InputGainSvIds.SendPatchNameR_Status:
                        icg.InsertSendNameR_Value = SendPatchNameR_Status.Data;
                        break;
                    case InputGainSvIds.InsertReturnPatchNameR_Status:
                        icg.InsertReturnNameR_Value = InsertReturnPatchNameR_Status.Data;
                        break;
                    case InputGainSvIds.MainAudioPatchNameR_Status:
                        icg.MainInputSocketNameR_Value = MainAudioPatchName_Status.Data;
                        break;

                    #region mono input encoders
                    case InputGainSvIds.InputGain_TrimGain_Status:
                        // The left trim status starts at -7 until a status arrives.
                        icg.TrimSV_Value = InputGain_TrimGainStatus.Data;
                        break;
                    case InputGainSvIds.InputGain_DelayValue_Status:
                        // Delay time values are converted to int for the control.
                        icg.DelayTimeLeft_Value = (int)InputGain_DelayValueStatus.Data;
                        break;

                    case InputGainSvIds.InputGain_DelayStatus:
                        icg.DelaySV_Value = InputGain_DelayStatusStatus.Data;
                        break;
                    #endregion

                    #region stereo input encoders
                    // A delay group byte other than 0xFF fetches the group's time and name from
                    // the surface. 0xFF blanks the name and leaves the time field unchanged. The
                    // group number is stored in both cases, so 0xFF itself reaches the control.
                    case InputGainSvIds.InputGain_DelayGroup_Status:
                        if (InputGain_DelayGroupStatusSV.Data != (byte) 0xFF)
                        {
                            icg.DelayGroupTimeValueLeft_Value = MySurfaceDm.getDelayGroupTime(InputGain_DelayGroupStatusSV.Data);
                            icg.DelayGroupNameLeft_Value = MySurfaceDm.getDelayGroupName(InputGain_DelayGroupStatusSV.Data);
                        }
                        else
                        {
                            icg.DelayGroupNameLeft_Value = "";
                        }
                        icg.DelayGroupNumberLeft_Value = InputGain_DelayGroupStatusSV.Data;
                        break;

                    case InputGainSvIds.InputGain_DelayGroupRight_Status:

                        // Same rule on the right: 0xFF blanks the right group name and skips the
                        // time lookup.
                        if (InputGain_DelayGroupRightStatusSV.Data != 0xFF)
                        {
                            icg.DelayGroupTimeValueRight_Value = MySurfaceDm.getDelayGroupTime(InputGain_DelayGroupRightStatusSV.Data);
                            icg.DelayGroupNameRight_Value = MySurfaceDm.getDelayGroupName(InputGain_DelayGroupRightStatusSV.Data);
                        }
                        else
                        {
                            icg.DelayGroupNameRight_Value = "";
                        }

                        icg.DelayGroupNumberRight_Value = InputGain_DelayGroupRightStatusSV.Data;
                        break;
                    // The group time status overwrites whatever time the group-number case
                    // fetched, so whichever of the two is redrawn last wins.
                    case InputGainSvIds.InputGain_DelayGroupValue_Status:
                        icg.DelayGroupTimeValueLeft_Value = (int)InputGain_DelayGroupValueStatusSV.Data;
                        break;
                    case InputGainSvIds.InputGain_DelayGroupValueRight_Status:
                        icg.DelayGroupTimeValueRight_Value = (int)InputGain_DelayGroupValueRightStatusSV.Data;
                        break;
                    // Right-side statuses mirror the left ones, each copied into its right-named
                    // control property.
                    case InputGainSvIds.InputGain_MicGainRight_Status:
                        icg.MicGainRight_D_SV_Value = InputGain_MicGainRightStatus.Data;
                        break;
                    case InputGainSvIds.InputGain_PhantomRight_Status:
                        icg.PhantomRightSV_Value = InputGain_PhantomRightStatus.Data;
                        break;
                    case InputGainSvIds.InputGain_PadRight_Status:
                        icg.PadRightSV_Value = InputGain_PadRightStatus.Data;
                        break;
                    case InputGainSvIds.InputGain_RightAB_Status:
                        icg.RightAB_Value = InputGain_RightABStatus.Data;
                        break;
                    case InputGainSvIds.InputGain_PhaseRight_Status:
                        icg.PhaseRightSV_Value = InputGain_PhaseRightStatus.Data;
                        break;
                    case InputGainSvIds.InputGain_DelayStatusRight:
                        icg.DelayRightSV_Value = InputGain_DelayStatusRightStatus.Data;
                        break;
                    case InputGainSvIds.InputGain_DelayValueRight_Status:
                        icg.DelayTimeRight_Value = (int)InputGain_DelayValueRightStatus.Data;
                        break;

                    // The delay unit status goes to DelayUnits; the unit event written in
                    // HardwareEvent is a separate variable and is not shown.
                    case InputGainSvIds.InputGain_DelayUnits_Status:
                        icg.DelayUnits = DelayUnitsStatus.Data;
                        break;

                    // The right trim status starts at 9, unlike the left one.
                    case InputGainSvIds.InputGain_TrimGainRight_Status:
                        icg.TrimRightSV_Value = InputGain_TrimGainRightStatus.Data;
                        break;
                    case InputGainSvIds.SendTrimR_Status:
                        icg.DirectOutRightSV_Value = InputGain_DirectOutRightStatus.Data;
                        break;
                    case InputGainSvIds.InputGain_ReturnTrimRight_Status:
                        icg.ReturnTrimRightSV_Value = InputGain_ReturnTrimRightStatus.Data;
                        break;
                    case InputGainSvIds.InputGain_InsertRight_Status:
                        icg.InsertRightSV_Value = InputGain_InsertRightStatus.Data;
                        break;
                    #endregion

                }
            }
        }
    }
}

//EOF
