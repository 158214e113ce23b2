/*
 * Builds and activates the centre surface's automation assignments. One AssignmentSet is created
 * under the STR_AutomationAssignments name with MyDeviceManager and filled by 100 AddAssign calls,
 * each pairing an AudioDeviceIDs state variable with a CentreSurfaceDeviceIDs state variable. The
 * set is then handed to ExtraAssignments for further pairs and activated. The pairs cover cue-go
 * and blink for five group banks and five user colours, output mute, solo, dim and mono, talkback,
 * oscillator, CV spread and LFO bypass, Cue3D bank settings, transport, six user keys and ten
 * macros. The set is only ever held in a local variable, so each call to AssignAutomation builds a
 * new set from scratch.
 */
using System.Windows;
using System.Windows.Controls;
using CDC_Globals;
using Galritra;
using Galritra.Objects;
using Galritra.Objects.StateVariablesIds;

namespace Etype_CentreSurface
{
    public partial class CentreSurfaceDm : Galritra.SurfaceDevice
    {
        /// <summary>
        /// The order of steps matters. Every pair is added to the one local set first,
        /// ExtraAssignments then receives that same instance, and ActivateSet runs only after both.
        /// In every AddAssign call the audio-side AudioDeviceIDs member is the first argument and
        /// the CentreSurfaceDeviceIDs member is the second. A new pairing should keep that argument
        /// order and go before the ExtraAssignments call so that it is in the set when it is
        /// activated.
        /// </summary>
        private void AssignAutomation()
        {
            //Automation System
            Galritra.Objects.AssignmentSet assignAccessPoints = new AssignmentSet(STR_AutomationAssignments, MyDeviceManager);
            // Cue-go increment and decrement for group banks 1 to 5, ten calls in bank order with
            // increment before decrement. Names on both sides share the bank number and direction,
            // for example CSInput_CueGo_GroupBank_3_Decrement_Aud with
            // Automation_CueGo_GroupBank_3_Decrement_Dev. The blink block further down repeats
            // this ten-call layout exactly.
            AddAssign(assignAccessPoints, StateVariableIDs.AudioDeviceIDs.CSInput_CueGo_GroupBank_1_Increment_Aud, StateVariableIDs.CentreSurfaceDeviceIDs.Automation_CueGo_GroupBank_1_Increment_Dev);
            AddAssign(assignAccessPoints, StateVariableIDs.AudioDeviceIDs.CSInput_CueGo_GroupBank_1_Decrement_Aud, StateVariableIDs.CentreSurfaceDeviceIDs.Automation_CueGo_GroupBank_1_Decrement_Dev);
            AddAssign(assignAccessPoints, StateVariableIDs.AudioDeviceIDs.CSInput_CueGo_GroupBank_2_Increment_Aud, StateVariableIDs.CentreSurfaceDeviceIDs.Automation_CueGo_GroupBank_2_Increment_Dev);
            AddAssign(assignAccessPoints, StateVariableIDs.AudioDeviceIDs.CSInput_CueGo_GroupBank_2_Decrement_Aud, StateVariableIDs.CentreSurfaceDeviceIDs.Automation_CueGo_GroupBank_2_Decrement_Dev);
            AddAssign(assignAccessPoints, StateVariableIDs.AudioDeviceIDs.CSInput_CueGo_GroupBank_3_Increment_Aud, StateVariableIDs.CentreSurfaceDeviceIDs.Automation_CueGo_GroupBank_3_Increment_Dev);
            AddAssign(assignAccessPoints, StateVariableIDs.AudioDeviceIDs.CSInput_CueGo_GroupBank_3_Decrement_Aud, StateVariableIDs.CentreSurfaceDeviceIDs.Automation_CueGo_GroupBank_3_Decrement_Dev);
            AddAssign(assignAccessPoints, StateVariableIDs.AudioDeviceIDs.CSInput_CueGo_GroupBank_4_Increment_Aud, StateVariableIDs.CentreSurfaceDeviceIDs.Automation_CueGo_GroupBank_4_Increment_Dev);
            AddAssign(assignAccessPoints, StateVariableIDs.AudioDeviceIDs.CSInput_CueGo_GroupBank_4_Decrement_Aud, StateVariableIDs.CentreSurfaceDeviceIDs.Automation_CueGo_GroupBank_4_Decrement_Dev);
            AddAssign(assignAccessPoints, StateVariableIDs.AudioDeviceIDs.CSInput_CueGo_GroupBank_5_Increment_Aud, StateVariableIDs.CentreSurfaceDeviceIDs.Automation_CueGo_GroupBank_5_Increment_Dev);
            AddAssign(assignAccessPoints, StateVariableIDs.AudioDeviceIDs.CSInput_CueGo_GroupBank_5_Decrement_Aud, StateVariableIDs.CentreSurfaceDeviceIDs.Automation_CueGo_GroupBank_5_Decrement_Dev);
            // Cue-go for the five user colours in the order red, blue, green, white, yellow. The
            // blink user-colour block near the end keeps the same colour order, which makes the
            // two blocks easy to compare line by line.
            AddAssign(assignAccessPoints, StateVariableIDs.AudioDeviceIDs.CSInput_CueGo_User_Red_Aud, StateVariableIDs.CentreSurfaceDeviceIDs.Automation_CueGo_User_Red_Dev);
            AddAssign(assignAccessPoints, StateVariableIDs.AudioDeviceIDs.CSInput_CueGo_User_Blue_Aud, StateVariableIDs.CentreSurfaceDeviceIDs.Automation_CueGo_User_Blue_Dev);
            AddAssign(assignAccessPoints, StateVariableIDs.AudioDeviceIDs.CSInput_CueGo_User_Green_Aud, StateVariableIDs.CentreSurfaceDeviceIDs.Automation_CueGo_User_Green_Dev);
            AddAssign(assignAccessPoints, StateVariableIDs.AudioDeviceIDs.CSInput_CueGo_User_White_Aud, StateVariableIDs.CentreSurfaceDeviceIDs.Automation_CueGo_User_White_Dev);
            AddAssign(assignAccessPoints, StateVariableIDs.AudioDeviceIDs.CSInput_CueGo_User_Yellow_Aud, StateVariableIDs.CentreSurfaceDeviceIDs.Automation_CueGo_User_Yellow_Dev);
            // Cue3D set-automation on the bank. The audio-side name carries an _Ind_ part that the
            // centre-surface name does not, so the two names cannot be matched by simply swapping
            // prefixes and suffixes.
            AddAssign(assignAccessPoints, StateVariableIDs.AudioDeviceIDs.CSInput_Bank_Cue3D_Set_Automation_Ind_Aud, StateVariableIDs.CentreSurfaceDeviceIDs.Automation_Bank_Cue3D_Set_Automation_Dev);
            // Cue-go previous and stop. Again only the audio-side names carry the _Ind_ part.
            AddAssign(assignAccessPoints, StateVariableIDs.AudioDeviceIDs.CSInput_CueGo_Previous_Ind_Aud, StateVariableIDs.CentreSurfaceDeviceIDs.Automation_CueGo_Previous_Dev);
            AddAssign(assignAccessPoints, StateVariableIDs.AudioDeviceIDs.CSInput_CueGo_Stop_Ind_Aud, StateVariableIDs.CentreSurfaceDeviceIDs.Automation_CueGo_Stop_Dev);
            // Mix-minus 1 and 2 mute. The same two audio-side IDs are used a second time further
            // down, paired there with the _Mute_Ind_Dev centre-surface IDs. Each of them therefore
            // appears in two pairings of this set, and renaming or removing one affects both
            // places.
            AddAssign(assignAccessPoints, StateVariableIDs.AudioDeviceIDs.CSInput_Mix_Minus_1_Mute_Aud, StateVariableIDs.CentreSurfaceDeviceIDs.Automation_Mix_Minus_1_Mute_Dev);
            AddAssign(assignAccessPoints, StateVariableIDs.AudioDeviceIDs.CSInput_Mix_Minus_2_Mute_Aud, StateVariableIDs.CentreSurfaceDeviceIDs.Automation_Mix_Minus_2_Mute_Dev);
            // Output mute for outputs 1 and 2, grouped by action rather than by output: both on
            // pairs, then both off pairs, then both toggle pairs. The dim and mono blocks below
            // use the same six-call layout. A third output would need one line added inside each
            // action group, not a block appended at the end.
            AddAssign(assignAccessPoints, StateVariableIDs.AudioDeviceIDs.CSInput_Output_1_Mute_On_Aud, StateVariableIDs.CentreSurfaceDeviceIDs.Automation_Output_1_Mute_On_Dev);
            AddAssign(assignAccessPoints, StateVariableIDs.AudioDeviceIDs.CSInput_Output_2_Mute_On_Aud, StateVariableIDs.CentreSurfaceDeviceIDs.Automation_Output_2_Mute_On_Dev);
            AddAssign(assignAccessPoints, StateVariableIDs.AudioDeviceIDs.CSInput_Output_1_Mute_Off_Aud, StateVariableIDs.CentreSurfaceDeviceIDs.Automation_Output_1_Mute_Off_Dev);
            AddAssign(assignAccessPoints, StateVariableIDs.AudioDeviceIDs.CSInput_Output_2_Mute_Off_Aud, StateVariableIDs.CentreSurfaceDeviceIDs.Automation_Output_2_Mute_Off_Dev);
            AddAssign(assignAccessPoints, StateVariableIDs.AudioDeviceIDs.CSInput_Output_1_Mute_Toggle_Aud, StateVariableIDs.CentreSurfaceDeviceIDs.Automation_Output_1_Mute_Toggle_Dev);
            AddAssign(assignAccessPoints, StateVariableIDs.AudioDeviceIDs.CSInput_Output_2_Mute_Toggle_Aud, StateVariableIDs.CentreSurfaceDeviceIDs.Automation_Output_2_Mute_Toggle_Dev);
            // Talkback is given toggle, on and off pairs, in that order, all three sharing the
            // same naming on both sides.
            AddAssign(assignAccessPoints, StateVariableIDs.AudioDeviceIDs.CSInput_Talkback_Toggle_Aud, StateVariableIDs.CentreSurfaceDeviceIDs.Automation_Talkback_Toggle_Dev);
            AddAssign(assignAccessPoints, StateVariableIDs.AudioDeviceIDs.CSInput_Talkback_On_Aud, StateVariableIDs.CentreSurfaceDeviceIDs.Automation_Talkback_On_Dev);
            AddAssign(assignAccessPoints, StateVariableIDs.AudioDeviceIDs.CSInput_Talkback_Off_Aud, StateVariableIDs.CentreSurfaceDeviceIDs.Automation_Talkback_Off_Dev);
            // Oscillator pairs follow the on, off, toggle order, unlike talkback above, which
            // starts with toggle.
            AddAssign(assignAccessPoints, StateVariableIDs.AudioDeviceIDs.CSInput_Oscillator_On_Aud, StateVariableIDs.CentreSurfaceDeviceIDs.Automation_Oscillator_On_Dev);
            AddAssign(assignAccessPoints, StateVariableIDs.AudioDeviceIDs.CSInput_Oscillator_Off_Aud, StateVariableIDs.CentreSurfaceDeviceIDs.Automation_Oscillator_Off_Dev);
            AddAssign(assignAccessPoints, StateVariableIDs.AudioDeviceIDs.CSInput_Oscillator_Toggle_Aud, StateVariableIDs.CentreSurfaceDeviceIDs.Automation_Oscillator_Toggle_Dev);
            // These are the second uses of CSInput_Mix_Minus_1_Mute_Aud and
            // CSInput_Mix_Minus_2_Mute_Aud, this time with Automation_Mix_Minus_1_Mute_Ind_Dev and
            // Automation_Mix_Minus_2_Mute_Ind_Dev. Here the _Ind_ part is on the centre-surface
            // side, the reverse of the other _Ind_ pairings in this method.
            AddAssign(assignAccessPoints, StateVariableIDs.AudioDeviceIDs.CSInput_Mix_Minus_1_Mute_Aud, StateVariableIDs.CentreSurfaceDeviceIDs.Automation_Mix_Minus_1_Mute_Ind_Dev);
            AddAssign(assignAccessPoints, StateVariableIDs.AudioDeviceIDs.CSInput_Mix_Minus_2_Mute_Aud, StateVariableIDs.CentreSurfaceDeviceIDs.Automation_Mix_Minus_2_Mute_Ind_Dev);
            // Output solo has only on and off pairs for outputs 1 and 2, with no toggle, unlike
            // mute, dim and mono. The _Ind_ part sits on the audio side only.
            AddAssign(assignAccessPoints, StateVariableIDs.AudioDeviceIDs.CSInput_Output_1_Solo_On_Ind_Aud, StateVariableIDs.CentreSurfaceDeviceIDs.Automation_Output_1_Solo_On_Dev);
            AddAssign(assignAccessPoints, StateVariableIDs.AudioDeviceIDs.CSInput_Output_2_Solo_On_Ind_Aud, StateVariableIDs.CentreSurfaceDeviceIDs.Automation_Output_2_Solo_On_Dev);
            AddAssign(assignAccessPoints, StateVariableIDs.AudioDeviceIDs.CSInput_Output_1_Solo_Off_Ind_Aud, StateVariableIDs.CentreSurfaceDeviceIDs.Automation_Output_1_Solo_Off_Dev);
            AddAssign(assignAccessPoints, StateVariableIDs.AudioDeviceIDs.CSInput_Output_2_Solo_Off_Ind_Aud, StateVariableIDs.CentreSurfaceDeviceIDs.Automation_Output_2_Solo_Off_Dev);
            // CV spread and CV LFO bypass each get one on and one off pair, four calls in all,
            // with _Ind_ again only on the audio-side names.
            AddAssign(assignAccessPoints, StateVariableIDs.AudioDeviceIDs.CSInput_CV_Spread_On_Ind_Aud, StateVariableIDs.CentreSurfaceDeviceIDs.Automation_CV_Spread_On_Dev);
            AddAssign(assignAccessPoints, StateVariableIDs.AudioDeviceIDs.CSInput_CV_Spread_Off_Ind_Aud, StateVariableIDs.CentreSurfaceDeviceIDs.Automation_CV_Spread_Off_Dev);
            AddAssign(assignAccessPoints, StateVariableIDs.AudioDeviceIDs.CSInput_CV_LFO_Bypass_On_Ind_Aud, StateVariableIDs.CentreSurfaceDeviceIDs.Automation_CV_LFO_Bypass_On_Dev);
            AddAssign(assignAccessPoints, StateVariableIDs.AudioDeviceIDs.CSInput_CV_LFO_Bypass_Off_Ind_Aud, StateVariableIDs.CentreSurfaceDeviceIDs.Automation_CV_LFO_Bypass_Off_Dev);
            // Output dim, in the same action-grouped layout as mute: on for outputs 1 and 2, then
            // off, then toggle.
            AddAssign(assignAccessPoints, StateVariableIDs.AudioDeviceIDs.CSInput_Output_1_Dim_On_Aud, StateVariableIDs.CentreSurfaceDeviceIDs.Automation_Output_1_Dim_On_Dev);
            AddAssign(assignAccessPoints, StateVariableIDs.AudioDeviceIDs.CSInput_Output_2_Dim_On_Aud, StateVariableIDs.CentreSurfaceDeviceIDs.Automation_Output_2_Dim_On_Dev);
            AddAssign(assignAccessPoints, StateVariableIDs.AudioDeviceIDs.CSInput_Output_1_Dim_Off_Aud, StateVariableIDs.CentreSurfaceDeviceIDs.Automation_Output_1_Dim_Off_Dev);
            AddAssign(assignAccessPoints, StateVariableIDs.AudioDeviceIDs.CSInput_Output_2_Dim_Off_Aud, StateVariableIDs.CentreSurfaceDeviceIDs.Automation_Output_2_Dim_Off_Dev);
            AddAssign(assignAccessPoints, StateVariableIDs.AudioDeviceIDs.CSInput_Output_1_Dim_Toggle_Aud, StateVariableIDs.CentreSurfaceDeviceIDs.Automation_Output_1_Dim_Toggle_Dev);
            AddAssign(assignAccessPoints, StateVariableIDs.AudioDeviceIDs.CSInput_Output_2_Dim_Toggle_Aud, StateVariableIDs.CentreSurfaceDeviceIDs.Automation_Output_2_Dim_Toggle_Dev);
            // Output mono, laid out like mute and dim: on, off and toggle, each for outputs 1 then
            // 2.
            AddAssign(assignAccessPoints, StateVariableIDs.AudioDeviceIDs.CSInput_Output_1_Mono_On_Aud, StateVariableIDs.CentreSurfaceDeviceIDs.Automation_Output_1_Mono_On_Dev);
            AddAssign(assignAccessPoints, StateVariableIDs.AudioDeviceIDs.CSInput_Output_2_Mono_On_Aud, StateVariableIDs.CentreSurfaceDeviceIDs.Automation_Output_2_Mono_On_Dev);
            AddAssign(assignAccessPoints, StateVariableIDs.AudioDeviceIDs.CSInput_Output_1_Mono_Off_Aud, StateVariableIDs.CentreSurfaceDeviceIDs.Automation_Output_1_Mono_Off_Dev);
            AddAssign(assignAccessPoints, StateVariableIDs.AudioDeviceIDs.CSInput_Output_2_Mono_Off_Aud, StateVariableIDs.CentreSurfaceDeviceIDs.Automation_Output_2_Mono_Off_Dev);
            AddAssign(assignAccessPoints, StateVariableIDs.AudioDeviceIDs.CSInput_Output_1_Mono_Toggle_Aud, StateVariableIDs.CentreSurfaceDeviceIDs.Automation_Output_1_Mono_Toggle_Dev);
            AddAssign(assignAccessPoints, StateVariableIDs.AudioDeviceIDs.CSInput_Output_2_Mono_Toggle_Aud, StateVariableIDs.CentreSurfaceDeviceIDs.Automation_Output_2_Mono_Toggle_Dev);
            // Cue3D bank settings: snapshot fade time okay, snapshot fade time and linking. The
            // centre-surface names on the first two lines are written with Cue3d rather than
            // Cue3D. Identifiers must match their declarations exactly for this file to compile,
            // so copy them as they stand.
            AddAssign(assignAccessPoints, StateVariableIDs.AudioDeviceIDs.CSInput_Bank_Cue3D_Set_Snapshot_Fade_Time_Okay_Ind_Aud, StateVariableIDs.CentreSurfaceDeviceIDs.Automation_Bank_Cue3d_Set_Ok_Dev);
            AddAssign(assignAccessPoints, StateVariableIDs.AudioDeviceIDs.CSInput_Bank_Cue3D_Set_Snapshot_Fade_Time_Ind_Aud, StateVariableIDs.CentreSurfaceDeviceIDs.Automation_Bank_Cue3d_Set_Sanpshot_Fade_Dev);
            AddAssign(assignAccessPoints, StateVariableIDs.AudioDeviceIDs.CSInput_Bank_Cue3D_Set_Linking_Ind_Aud, StateVariableIDs.CentreSurfaceDeviceIDs.Automation_Bank_Cue3D_Set_Linking_Dev);
            // Group bank next and previous. These step through banks, unlike the per-bank
            // increment and decrement pairs, which name a specific bank number.
            AddAssign(assignAccessPoints, StateVariableIDs.AudioDeviceIDs.CSInput_Bank_GroupBank_Next_Ind_Aud, StateVariableIDs.CentreSurfaceDeviceIDs.Automation_Bank_GroupBank_Next_Dev);
            AddAssign(assignAccessPoints, StateVariableIDs.AudioDeviceIDs.CSInput_Bank_GroupBank_Prev_Ind_Aud, StateVariableIDs.CentreSurfaceDeviceIDs.Automation_Bank_GroupBank_Prev_Dev);
            // Blink increment and decrement for group banks 1 to 5. This mirrors the cue-go block
            // at the top, with Blink in place of CueGo on both sides of every pair.
            AddAssign(assignAccessPoints, StateVariableIDs.AudioDeviceIDs.CSInput_Blink_GroupBank_1_Increment_Aud, StateVariableIDs.CentreSurfaceDeviceIDs.Automation_Blink_GroupBank_1_Increment_Dev);
            AddAssign(assignAccessPoints, StateVariableIDs.AudioDeviceIDs.CSInput_Blink_GroupBank_1_Decrement_Aud, StateVariableIDs.CentreSurfaceDeviceIDs.Automation_Blink_GroupBank_1_Decrement_Dev);
            AddAssign(assignAccessPoints, StateVariableIDs.AudioDeviceIDs.CSInput_Blink_GroupBank_2_Increment_Aud, StateVariableIDs.CentreSurfaceDeviceIDs.Automation_Blink_GroupBank_2_Increment_Dev);
            AddAssign(assignAccessPoints, StateVariableIDs.AudioDeviceIDs.CSInput_Blink_GroupBank_2_Decrement_Aud, StateVariableIDs.CentreSurfaceDeviceIDs.Automation_Blink_GroupBank_2_Decrement_Dev);
            AddAssign(assignAccessPoints, StateVariableIDs.AudioDeviceIDs.CSInput_Blink_GroupBank_3_Increment_Aud, StateVariableIDs.CentreSurfaceDeviceIDs.Automation_Blink_GroupBank_3_Increment_Dev);
            AddAssign(assignAccessPoints, StateVariableIDs.AudioDeviceIDs.CSInput_Blink_GroupBank_3_Decrement_Aud, StateVariableIDs.CentreSurfaceDeviceIDs.Automation_Blink_GroupBank_3_Decrement_Dev);
            AddAssign(assignAccessPoints, StateVariableIDs.AudioDeviceIDs.CSInput_Blink_GroupBank_4_Increment_Aud, StateVariableIDs.CentreSurfaceDeviceIDs.Automation_Blink_GroupBank_4_Increment_Dev);
            AddAssign(assignAccessPoints, StateVariableIDs.AudioDeviceIDs.CSInput_Blink_GroupBank_4_Decrement_Aud, StateVariableIDs.CentreSurfaceDeviceIDs.Automation_Blink_GroupBank_4_Decrement_Dev);
            AddAssign(assignAccessPoints, StateVariableIDs.AudioDeviceIDs.CSInput_Blink_GroupBank_5_Increment_Aud, StateVariableIDs.CentreSurfaceDeviceIDs.Automation_Blink_GroupBank_5_Increment_Dev);
            AddAssign(assignAccessPoints, StateVariableIDs.AudioDeviceIDs.CSInput_Blink_GroupBank_5_Decrement_Aud, StateVariableIDs.CentreSurfaceDeviceIDs.Automation_Blink_GroupBank_5_Decrement_Dev);
            // Cue-go for groups 1 to 5. These audio-side names end in the group number instead of
            // _Aud, and each centre-surface name carries the number twice. For group 4, for
            // example, CSInput_CueGo_Group_Aud_4 pairs with Automation_CueGo_Group_Aud_4_Dev_4.
            AddAssign(assignAccessPoints, StateVariableIDs.AudioDeviceIDs.CSInput_CueGo_Group_Aud_1, StateVariableIDs.CentreSurfaceDeviceIDs.Automation_CueGo_Group_Aud_1_Dev_1);
            AddAssign(assignAccessPoints, StateVariableIDs.AudioDeviceIDs.CSInput_CueGo_Group_Aud_2, StateVariableIDs.CentreSurfaceDeviceIDs.Automation_CueGo_Group_Aud_2_Dev_2);
            AddAssign(assignAccessPoints, StateVariableIDs.AudioDeviceIDs.CSInput_CueGo_Group_Aud_3, StateVariableIDs.CentreSurfaceDeviceIDs.Automation_CueGo_Group_Aud_3_Dev_3);
            AddAssign(assignAccessPoints, StateVariableIDs.AudioDeviceIDs.CSInput_CueGo_Group_Aud_4, StateVariableIDs.CentreSurfaceDeviceIDs.Automation_CueGo_Group_Aud_4_Dev_4);
            AddAssign(assignAccessPoints, StateVariableIDs.AudioDeviceIDs.CSInput_CueGo_Group_Aud_5, StateVariableIDs.CentreSurfaceDeviceIDs.Automation_CueGo_Group_Aud_5_Dev_5);
            // Blink for the five user colours, in the same red, blue, green, white, yellow order
            // as the cue-go colour block.
            AddAssign(assignAccessPoints, StateVariableIDs.AudioDeviceIDs.CSInput_Blink_User_Red_Aud, StateVariableIDs.CentreSurfaceDeviceIDs.Automation_Blink_User_Red_Dev);
            AddAssign(assignAccessPoints, StateVariableIDs.AudioDeviceIDs.CSInput_Blink_User_Blue_Aud, StateVariableIDs.CentreSurfaceDeviceIDs.Automation_Blink_User_Blue_Dev);
            AddAssign(assignAccessPoints, StateVariableIDs.AudioDeviceIDs.CSInput_Blink_User_Green_Aud, StateVariableIDs.CentreSurfaceDeviceIDs.Automation_Blink_User_Green_Dev);
            AddAssign(assignAccessPoints, StateVariableIDs.AudioDeviceIDs.CSInput_Blink_User_White_Aud, StateVariableIDs.CentreSurfaceDeviceIDs.Automation_Blink_User_White_Dev);
            AddAssign(assignAccessPoints, StateVariableIDs.AudioDeviceIDs.CSInput_Blink_User_Yellow_Aud, StateVariableIDs.CentreSurfaceDeviceIDs.Automation_Blink_User_Yellow_Dev);
            // Transport controls play, stop, record, rewind and forward, each paired by identical
            // action names on both sides.
            AddAssign(assignAccessPoints, StateVariableIDs.AudioDeviceIDs.CSInput_Transport_Play_Aud, StateVariableIDs.CentreSurfaceDeviceIDs.Automation_Transport_Play_Dev);
            AddAssign(assignAccessPoints, StateVariableIDs.AudioDeviceIDs.CSInput_Transport_Stop_Aud, StateVariableIDs.CentreSurfaceDeviceIDs.Automation_Transport_Stop_Dev);
            AddAssign(assignAccessPoints, StateVariableIDs.AudioDeviceIDs.CSInput_Transport_Record_Aud, StateVariableIDs.CentreSurfaceDeviceIDs.Automation_Transport_Record_Dev);
            AddAssign(assignAccessPoints, StateVariableIDs.AudioDeviceIDs.CSInput_Transport_Rewind_Aud, StateVariableIDs.CentreSurfaceDeviceIDs.Automation_Transport_Rewind_Dev);
            AddAssign(assignAccessPoints, StateVariableIDs.AudioDeviceIDs.CSInput_Transport_Forward_Aud, StateVariableIDs.CentreSurfaceDeviceIDs.Automation_Transport_Forward_Dev);
            // User keys 1 to 6, numbered identically on both sides, so key 3 pairs
            // CSInput_User_Key_3_Aud with Automation_User_Key_3_Dev.
            AddAssign(assignAccessPoints, StateVariableIDs.AudioDeviceIDs.CSInput_User_Key_1_Aud, StateVariableIDs.CentreSurfaceDeviceIDs.Automation_User_Key_1_Dev);
            AddAssign(assignAccessPoints, StateVariableIDs.AudioDeviceIDs.CSInput_User_Key_2_Aud, StateVariableIDs.CentreSurfaceDeviceIDs.Automation_User_Key_2_Dev);
            AddAssign(assignAccessPoints, StateVariableIDs.AudioDeviceIDs.CSInput_User_Key_3_Aud, StateVariableIDs.CentreSurfaceDeviceIDs.Automation_User_Key_3_Dev);
            AddAssign(assignAccessPoints, StateVariableIDs.AudioDeviceIDs.CSInput_User_Key_4_Aud, StateVariableIDs.CentreSurfaceDeviceIDs.Automation_User_Key_4_Dev);
            AddAssign(assignAccessPoints, StateVariableIDs.AudioDeviceIDs.CSInput_User_Key_5_Aud, StateVariableIDs.CentreSurfaceDeviceIDs.Automation_User_Key_5_Dev);
            AddAssign(assignAccessPoints, StateVariableIDs.AudioDeviceIDs.CSInput_User_Key_6_Aud, StateVariableIDs.CentreSurfaceDeviceIDs.Automation_User_Key_6_Dev);
            // Macros 1 to 10 in ascending order, numbered identically on both sides. This is the
            // last fixed pairing before the set is handed on.
            AddAssign(assignAccessPoints, StateVariableIDs.AudioDeviceIDs.CSInput_Macro_1_Aud, StateVariableIDs.CentreSurfaceDeviceIDs.Automation_Macro_1_Dev);
            AddAssign(assignAccessPoints, StateVariableIDs.AudioDeviceIDs.CSInput_Macro_2_Aud, StateVariableIDs.CentreSurfaceDeviceIDs.Automation_Macro_2_Dev);
            AddAssign(assignAccessPoints, StateVariableIDs.AudioDeviceIDs.CSInput_Macro_3_Aud, StateVariableIDs.CentreSurfaceDeviceIDs.Automation_Macro_3_Dev);
            AddAssign(assignAccessPoints, StateVariableIDs.AudioDeviceIDs.CSInput_Macro_4_Aud, StateVariableIDs.CentreSurfaceDeviceIDs.Automation_Macro_4_Dev);
            AddAssign(assignAccessPoints, StateVariableIDs.AudioDeviceIDs.CSInput_Macro_5_Aud, StateVariableIDs.CentreSurfaceDeviceIDs.Automation_Macro_5_Dev);
            AddAssign(assignAccessPoints, StateVariableIDs.AudioDeviceIDs.CSInput_Macro_6_Aud, StateVariableIDs.CentreSurfaceDeviceIDs.Automation_Macro_6_Dev);
            AddAssign(assignAccessPoints, StateVariableIDs.AudioDeviceIDs.CSInput_Macro_7_Aud, StateVariableIDs.CentreSurfaceDeviceIDs.Automation_Macro_7_Dev);
            AddAssign(assignAccessPoints, StateVariableIDs.AudioDeviceIDs.CSInput_Macro_8_Aud, StateVariableIDs.CentreSurfaceDeviceIDs.Automation_Macro_8_Dev);
            AddAssign(assignAccessPoints, StateVariableIDs.AudioDeviceIDs.CSInput_Macro_9_Aud, StateVariableIDs.CentreSurfaceDeviceIDs.Automation_Macro_9_Dev);
            AddAssign(assignAccessPoints, StateVariableIDs.AudioDeviceIDs.CSInput_Macro_10_Aud, StateVariableIDs.CentreSurfaceDeviceIDs.Automation_Macro_10_Dev);
            // Receives the same set after all 100 fixed pairs are in it, so anything it adds joins
            // the set before activation.
            ExtraAssignments(assignAccessPoints);
            // Activation comes last, after both the fixed pairs and ExtraAssignments, so every
            // pairing built in this method is in the set when ActivateSet is called.
            assignAccessPoints.ActivateSet();
        }
    }
}
