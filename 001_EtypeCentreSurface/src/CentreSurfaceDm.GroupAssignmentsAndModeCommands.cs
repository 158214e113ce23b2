/*
 * Wires audio device state variables to centre surface controls, and reacts to a few surface
 * state-variable events. AssignMisc pairs fixed audio IDs one to one with surface IDs. The mute,
 * VCA and delay group setups each generate five assignments per group, adding the group index to a
 * fixed base number for each code. Every set is activated only after it is filled, and the group
 * setups also return it. AttachSv registers state variables and their handlers in two shared
 * dictionaries. The Command handlers read the switch value of the variable that raised the event
 * and pass it on to a view model or window.
 */
using MelriRa.Properties;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using System;
using AudioDeviceIDs = Galritra.Objects.StateVariablesIds.StateVariableIDs.AudioDeviceIDs;
using CentreSurfaceDeviceIDs = Galritra.Objects.StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs;
using AudioDeviceStatus = Galritra.Globals.AudioDeviceStatus;
using eConnectionControlCodes = Galritra.Messages.Message.eConnectionControlCodes;
using eEventMode = Galritra.Messages.Message.eEventMode;

namespace Etype_CentreSurface
{
    using Galritra;
    using Galritra.Objects;
    using Etype_CentreSurface.EventArgs;

    /// <summary>
    /// The Galritra Foundation Centre Surface Device Manager.
    /// </summary>
    public partial class CentreSurfaceDm : SurfaceDevice
    {
        /// <summary>
        /// Assignments for all the miscellaneous controls, defined at Client Initialization
        /// </summary>
        private void AssignMisc()
        {
            // The set is created under the automation assignments name, and every AddAssign below
            // adds one pair to it: the first argument is the audio device ID and the second is the
            // centre surface ID it drives.
            AssignmentSet Sets = new AssignmentSet(STR_AutomationAssignments, MyDeviceManager);

            AddAssign(Sets, AudioDeviceIDs.LAT_DAC_H, CentreSurfaceDeviceIDs.L_A_SPKR_Fader);
            AddAssign(Sets, AudioDeviceIDs.SW_DAC_H, CentreSurfaceDeviceIDs.SW_DAC_H_Fader);
            AddAssign(Sets, AudioDeviceIDs.C_DAC_H, CentreSurfaceDeviceIDs.C_DAC_H_Fader);
            AddAssign(Sets, AudioDeviceIDs.R_DAC_H, CentreSurfaceDeviceIDs.R_DAC_H_Fader);
            AddAssign(Sets, AudioDeviceIDs.RSUR_DAC_H, CentreSurfaceDeviceIDs.R_SUR_SPKR_Fader);
            AddAssign(Sets, AudioDeviceIDs.RREAR_DAC_H, CentreSurfaceDeviceIDs.R_REAR_SPKR_Fader);
            AddAssign(Sets, AudioDeviceIDs.LREAR_DAC_H, CentreSurfaceDeviceIDs.L_REAR_SPKR_Fader);
            AddAssign(Sets, AudioDeviceIDs.LSUR_DAC_H, CentreSurfaceDeviceIDs.L_SUR_SPKR_Fader);
            AddAssign(Sets, AudioDeviceIDs.RCTR_DAC_H, CentreSurfaceDeviceIDs.R_CTR_SPKR_Fader);
            AddAssign(Sets, AudioDeviceIDs.LCTR_DAC_H, CentreSurfaceDeviceIDs.L_CTR_SPKR_Fader);
            AddAssign(Sets, AudioDeviceIDs.LFE1_DAC_H, CentreSurfaceDeviceIDs.LFE1_DAC_H_Fader);
            AddAssign(Sets, AudioDeviceIDs.LFE2_DAC_H, CentreSurfaceDeviceIDs.LFE2_DAC_H_Fader);
            AddAssign(Sets, AudioDeviceIDs.L_A_PHON_H, CentreSurfaceDeviceIDs.L_A_PHON_Fader);
            AddAssign(Sets, AudioDeviceIDs.R_A_PHON_H, CentreSurfaceDeviceIDs.R_A_PHON_Fader);
            AddAssign(Sets, AudioDeviceIDs.A2L_TALK, CentreSurfaceDeviceIDs.L_A_PHON_TALK);
            AddAssign(Sets, AudioDeviceIDs.A2R_TALK, CentreSurfaceDeviceIDs.R_A_PHON_TALK);
            AddAssign(Sets, AudioDeviceIDs.A2LREAR_TALK,
                CentreSurfaceDeviceIDs.L_REAR_SPKR_TALK);
            AddAssign(Sets, AudioDeviceIDs.A2LSUR_TALK,
                CentreSurfaceDeviceIDs.L_SUR_SPKR_TALK);
            AddAssign(Sets, AudioDeviceIDs.A2RREAR_TALK,
                CentreSurfaceDeviceIDs.R_REAR_SPKR_TALK);
            AddAssign(Sets, AudioDeviceIDs.A2RSUR_TALK,
                CentreSurfaceDeviceIDs.R_SUR_SPKR_TALK);
            AddAssign(Sets, AudioDeviceIDs.A2RCTR_TALK,
                CentreSurfaceDeviceIDs.R_CTR_SPKR_TALK);
            AddAssign(Sets, AudioDeviceIDs.A2LCTR_TALK,
                CentreSurfaceDeviceIDs.L_CTR_SPKR_TALK);
            AddAssign(Sets, AudioDeviceIDs.A2LFE_CH1_TALK,
                CentreSurfaceDeviceIDs.LFE1_DAC_H_TALK);
            AddAssign(Sets, AudioDeviceIDs.A2LFE_CH2_TALK,
                CentreSurfaceDeviceIDs.LFE2_DAC_H_TALK);
            // These two talk sources go to the USB_OUT_89 and USB_OUT_90 surface IDs, which are
            // assigned again further down from the audio USB outputs of the same numbers. Each of
            // those surface IDs is therefore named in two pairs.
            AddAssign(Sets, AudioDeviceIDs.A2C_TALK, CentreSurfaceDeviceIDs.USB_OUT_89);
            AddAssign(Sets, AudioDeviceIDs.A2R_DAC_TALK, CentreSurfaceDeviceIDs.USB_OUT_90);

            AddAssign(Sets, AudioDeviceIDs.TALK_L_ON, CentreSurfaceDeviceIDs.TALK_L_ON);
            AddAssign(Sets, AudioDeviceIDs.TALK_R_ON, CentreSurfaceDeviceIDs.TALK_R_ON);

            AddAssign(Sets, AudioDeviceIDs.SEL_B_1, CentreSurfaceDeviceIDs.SPKR_SEL_B_1);
            AddAssign(Sets, AudioDeviceIDs.SEL_B_2, CentreSurfaceDeviceIDs.SPKR_SEL_B_2);
            AddAssign(Sets, AudioDeviceIDs.SEL_B_3, CentreSurfaceDeviceIDs.SPKR_SEL_B_3);
            AddAssign(Sets, AudioDeviceIDs.SEL_B_4, CentreSurfaceDeviceIDs.SPKR_SEL_B_4);
            AddAssign(Sets, AudioDeviceIDs.SEL_B_5, CentreSurfaceDeviceIDs.SPKR_SEL_B_5);
            AddAssign(Sets, AudioDeviceIDs.SEL_B_6, CentreSurfaceDeviceIDs.SPKR_SEL_B_6);
            AddAssign(Sets, AudioDeviceIDs.SEL_B_7, CentreSurfaceDeviceIDs.SPKR_SEL_B_7);
            AddAssign(Sets, AudioDeviceIDs.SEL_B_8, CentreSurfaceDeviceIDs.SPKR_SEL_B_8);

            AddAssign(Sets, AudioDeviceIDs.SEL_A_1, CentreSurfaceDeviceIDs.SPKR_SEL_A_1);
            AddAssign(Sets, AudioDeviceIDs.SEL_A_2, CentreSurfaceDeviceIDs.SPKR_SEL_A_2);
            AddAssign(Sets, AudioDeviceIDs.SEL_A_3, CentreSurfaceDeviceIDs.SPKR_SEL_A_3);
            AddAssign(Sets, AudioDeviceIDs.SEL_A_4, CentreSurfaceDeviceIDs.SPKR_SEL_A_4);
            AddAssign(Sets, AudioDeviceIDs.SEL_A_5, CentreSurfaceDeviceIDs.SPKR_SEL_A_5);
            AddAssign(Sets, AudioDeviceIDs.SEL_A_6, CentreSurfaceDeviceIDs.SPKR_SEL_A_6);
            AddAssign(Sets, AudioDeviceIDs.SEL_A_7, CentreSurfaceDeviceIDs.SPKR_SEL_A_7);
            AddAssign(Sets, AudioDeviceIDs.SEL_A_8, CentreSurfaceDeviceIDs.SPKR_SEL_A_8);

            AddAssign(Sets, AudioDeviceIDs.INT3_MASTER_ON, CentreSurfaceDeviceIDs.INT3_ON);
            AddAssign(Sets, AudioDeviceIDs.INT4_MASTER_ON, CentreSurfaceDeviceIDs.INT4_ON);

            AddAssign(Sets, AudioDeviceIDs.DIM_ON, CentreSurfaceDeviceIDs.DIM_ON);
            AddAssign(Sets, AudioDeviceIDs.DIM_SEL, CentreSurfaceDeviceIDs.DIM_SEL);
            AddAssign(Sets, AudioDeviceIDs.HP_A_EN, CentreSurfaceDeviceIDs.HP_EN);
            AddAssign(Sets, AudioDeviceIDs.DIM_ON2, CentreSurfaceDeviceIDs.DIM_ON2);
            AddAssign(Sets, AudioDeviceIDs.DIM_SEL2, CentreSurfaceDeviceIDs.DIM_SEL2);
            AddAssign(Sets, AudioDeviceIDs.T_IN_ON, CentreSurfaceDeviceIDs.T_IN_ON);
            AddAssign(Sets, AudioDeviceIDs.T_IN_ON_MIC, CentreSurfaceDeviceIDs.T_IN_ON_MIC);

            AddAssign(Sets, AudioDeviceIDs.DUCK_FIX_3dB, CentreSurfaceDeviceIDs.DUCK_3dB);
            AddAssign(Sets, AudioDeviceIDs.DUCK_FIX_6dB, CentreSurfaceDeviceIDs.DUCK_6dB);

            AddAssign(Sets, AudioDeviceIDs.SIMPLE_DUCK_ON, CentreSurfaceDeviceIDs.SIMPLE_DUCK_ON);
            AddAssign(Sets, AudioDeviceIDs.DUCK_LEVEL_SEL_B, CentreSurfaceDeviceIDs.DUCK_LEVEL_SEL);

            AddAssign(Sets, AudioDeviceIDs.MASTER_MUTE, CentreSurfaceDeviceIDs.MASTER_MUTE);

            AddAssign(Sets, AudioDeviceIDs.ST3D_VHM_OUT_LEFT, CentreSurfaceDeviceIDs.VHM_LEFT);
            AddAssign(Sets, AudioDeviceIDs.ST3D_VHM_OUT_RIGHT, CentreSurfaceDeviceIDs.VHM_RIGHT);

            AddAssign(Sets, AudioDeviceIDs.REC_OUT_88, CentreSurfaceDeviceIDs.REC_OUT_88);

            AddAssign(Sets, AudioDeviceIDs.USB_OUT_89, CentreSurfaceDeviceIDs.USB_OUT_89);
            AddAssign(Sets, AudioDeviceIDs.USB_OUT_90, CentreSurfaceDeviceIDs.USB_OUT_90);

            AddAssign(Sets, AudioDeviceIDs.OUT_93, CentreSurfaceDeviceIDs.OUT_93);
            AddAssign(Sets, AudioDeviceIDs.OUT_94, CentreSurfaceDeviceIDs.OUT_94);


            AddAssign(Sets, AudioDeviceIDs.OUT_96, CentreSurfaceDeviceIDs.OUT_96);

            AddAssign(Sets, AudioDeviceIDs.USB_REC_91, CentreSurfaceDeviceIDs.USB_REC_91);
            AddAssign(Sets, AudioDeviceIDs.USB_REC_92, CentreSurfaceDeviceIDs.USB_REC_92);

            AddAssign(Sets, AudioDeviceIDs.OUT_95, CentreSurfaceDeviceIDs.OUT_95);


            AddAssign(Sets, AudioDeviceIDs.USB_OUT_103, CentreSurfaceDeviceIDs.USB_OUT_103);
            AddAssign(Sets, AudioDeviceIDs.USB_OUT_104, CentreSurfaceDeviceIDs.USB_OUT_104);
            AddAssign(Sets, AudioDeviceIDs.USB_OUT_105, CentreSurfaceDeviceIDs.USB_OUT_105);
            AddAssign(Sets, AudioDeviceIDs.USB_OUT_106, CentreSurfaceDeviceIDs.USB_OUT_106);
            AddAssign(Sets, AudioDeviceIDs.USB_OUT_107, CentreSurfaceDeviceIDs.USB_OUT_107);

            AddAssign(Sets, AudioDeviceIDs.USB_OUT_99, CentreSurfaceDeviceIDs.USB_OUT_99);
            AddAssign(Sets, AudioDeviceIDs.USB_OUT_100, CentreSurfaceDeviceIDs.USB_OUT_100);
            AddAssign(Sets, AudioDeviceIDs.USB_OUT_101, CentreSurfaceDeviceIDs.USB_OUT_101);

            AddAssign(Sets, AudioDeviceIDs.USB_OUT_97, CentreSurfaceDeviceIDs.USB_OUT_97);
            AddAssign(Sets, AudioDeviceIDs.USB_OUT_98, CentreSurfaceDeviceIDs.USB_OUT_98);
            AddAssign(Sets, AudioDeviceIDs.USB_OUT_102, CentreSurfaceDeviceIDs.USB_OUT_102);

            // The source here is not a named member. It is the integer constant
            // INT_RawMeterBlockDefault cast to AudioDeviceIDs, so changing that constant changes
            // what feeds REC_OUT_84.
            AddAssign(Sets, (AudioDeviceIDs)INT_RawMeterBlockDefault, CentreSurfaceDeviceIDs.REC_OUT_84);
            AddAssign(Sets, AudioDeviceIDs.REC_OUT_85, CentreSurfaceDeviceIDs.REC_OUT_85);
            AddAssign(Sets, AudioDeviceIDs.REC_OUT_86, CentreSurfaceDeviceIDs.REC_OUT_86);
            AddAssign(Sets, AudioDeviceIDs.REC_OUT_87, CentreSurfaceDeviceIDs.REC_OUT_87);

            // The numbers differ on purpose in this pair: audio output 412 drives surface output
            // 108.
            AddAssign(Sets, AudioDeviceIDs.USB_OUT_412, CentreSurfaceDeviceIDs.USB_OUT_108);

            // Activation comes after every pair has been added. Unlike the group setups, this
            // method keeps no reference to the set.
            Sets.ActivateSet();
        }

        /// <summary>
        /// Builds the mute group assignments, with five per group. For group i the IDs are 288+i,
        /// 280+i, 296+i, 304+i and 312+i, paired with codes 1, 2, 0, 5 and 6. For example, group 3
        /// gives 291, 283, 299, 307 and 315. The bases sit 8 apart, so the ranges stay distinct
        /// only while MaxMuteGrps is at most 8.
        /// </summary>
        private AssignmentSet AssignMuteSetup1()
        {
            AssignmentSet Sets = new AssignmentSet(STR_MuteAssignments, MyDeviceManager);

            // The loop runs MaxMuteGrps times, but the controller name is read at index i + 2. The
            // first two names are skipped, so MuteControllerNames must hold at least MaxMuteGrps +
            // 2 entries.
            for (ushort i = 0; i < BaseObject.MaxMuteGrps; i++)
            {
                // The same computed ID is passed twice, for both ID arguments. Every assignment in
                // the group setups uses ChangeMsgMode with eAllExceptSource.
                Sets.AddAssignment
                (Name, BaseObject.MuteControllerNames[i + 1 + 1], (ushort)1,
                    (ushort)(288 + i), (ushort)(288 + i),
                    eConnectionControlCodes.ChangeMsgMode, eEventMode.eAllExceptSource);

                Sets.AddAssignment
                (Name, BaseObject.MuteControllerNames[i + 1 + 1], (ushort)2,
                    (ushort)(280 + i), (ushort)(280 + i),
                    eConnectionControlCodes.ChangeMsgMode, eEventMode.eAllExceptSource);

                Sets.AddAssignment
                (Name, BaseObject.MuteControllerNames[i + 1 + 1], (ushort)0,
                    (ushort)(296 + i), (ushort)(296 + i),
                    eConnectionControlCodes.ChangeMsgMode, eEventMode.eAllExceptSource);

                Sets.AddAssignment
                (Name, BaseObject.MuteControllerNames[i + 1 + 1], (ushort)5,
                    (ushort)(304 + i), (ushort)(304 + i),
                    eConnectionControlCodes.ChangeMsgMode, eEventMode.eAllExceptSource);

                Sets.AddAssignment
                (Name, BaseObject.MuteControllerNames[i + 1 + 1], (ushort)6,
                    (ushort)(312 + i), (ushort)(312 + i),
                    eConnectionControlCodes.ChangeMsgMode, eEventMode.eAllExceptSource);
            }

            // The set is activated once all groups are added, then returned to the caller.
            Sets.ActivateSet();

            return Sets;
        }

        /// <summary>
        /// Builds the VCA assignments, with five per controller name after the first. Codes 1, 11,
        /// 0, 13 and 14 map to bases 149, 117, 181, 213 and 245 plus the index. The bases are 32
        /// apart, and the delay group bases fall 16 above each one. For example, VCA index 0 with
        /// code 11 gives 117, while delay group index 0 with the same code gives 133.
        /// </summary>
        private AssignmentSet AssignVCASetup1()
        {
            AssignmentSet Sets = new AssignmentSet(STR_VCAAssignments, MyDeviceManager);
            // The name count, not a fixed maximum, sets how many VCAs are assigned.
            int numVCAs = BaseObject.VcaControllerNames.Length;

            // The loop runs one time fewer than the name count, because entry 0 of
            // VcaControllerNames is skipped through the i + 1 index. An empty array gives a limit
            // of -1, so the loop does not run at all.
            for (ushort i = 0; i < (numVCAs - 1); i++)
            {
                Sets.AddAssignment
                (Name, BaseObject.VcaControllerNames[i + 1], (ushort)1,
                    (ushort)(149 + i), (ushort)(149 + i),
                    eConnectionControlCodes.ChangeMsgMode, eEventMode.eAllExceptSource);

                Sets.AddAssignment
                (Name, BaseObject.VcaControllerNames[i + 1], (ushort)11,
                    (ushort)(117 + i), (ushort)(117 + i),
                    eConnectionControlCodes.ChangeMsgMode, eEventMode.eAllExceptSource);

                Sets.AddAssignment
                (Name, BaseObject.VcaControllerNames[i + 1], (ushort)0,
                    (ushort)(181 + i), (ushort)(181 + i),
                    eConnectionControlCodes.ChangeMsgMode, eEventMode.eAllExceptSource);

                Sets.AddAssignment
                (Name, BaseObject.VcaControllerNames[i + 1], (ushort)13,
                    (ushort)(213 + i), (ushort)(213 + i),
                    eConnectionControlCodes.ChangeMsgMode, eEventMode.eAllExceptSource);

                Sets.AddAssignment
                (Name, BaseObject.VcaControllerNames[i + 1], (ushort)14,
                    (ushort)(245 + i), (ushort)(245 + i),
                    eConnectionControlCodes.ChangeMsgMode, eEventMode.eAllExceptSource);
            }

            Sets.ActivateSet();

            return Sets;
        }


        /// <summary>
        /// Mirrors the VCA setup with the same five codes, but with bases 165, 133, 197, 229 and
        /// 261. Each range starts 16 above the matching VCA range. The two stay apart only while
        /// each has at most 16 groups: for example, VCA code 1 uses 149 to 164, and delay code 1
        /// starts at 165.
        /// </summary>
        private AssignmentSet AssignDelayGroupSetup1()
        {
            AssignmentSet Sets = new AssignmentSet
                (STR_DelayGroupAssignments, MyDeviceManager);

            int numDelayGroups = BaseObject.DelaygroupControllerNames.Length;

            // As in the VCA setup, entry 0 of DelaygroupControllerNames is skipped, and an empty
            // array adds nothing.
            for (ushort i = 0; i < (numDelayGroups - 1); i++)
            {
                Sets.AddAssignment
                (Name, BaseObject.DelaygroupControllerNames[i + 1],
                    (ushort)1, (ushort)(165 + i), (ushort)(165 + i),
                    eConnectionControlCodes.ChangeMsgMode, eEventMode.eAllExceptSource);

                Sets.AddAssignment
                (Name, BaseObject.DelaygroupControllerNames[i + 1],
                    (ushort)11, (ushort)(133 + i), (ushort)(133 + i),
                    eConnectionControlCodes.ChangeMsgMode, eEventMode.eAllExceptSource);

                Sets.AddAssignment
                (Name, BaseObject.DelaygroupControllerNames[i + 1],
                    (ushort)0, (ushort)(197 + i), (ushort)(197 + i),
                    eConnectionControlCodes.ChangeMsgMode, eEventMode.eAllExceptSource);

                Sets.AddAssignment
                (Name, BaseObject.DelaygroupControllerNames[i + 1],
                    (ushort)13, (ushort)(229 + i), (ushort)(229 + i),
                    eConnectionControlCodes.ChangeMsgMode, eEventMode.eAllExceptSource);

                Sets.AddAssignment
                (Name, BaseObject.DelaygroupControllerNames[i + 1],
                    (ushort)14, (ushort)(261 + i), (ushort)(261 + i),
                    eConnectionControlCodes.ChangeMsgMode, eEventMode.eAllExceptSource);
            }

            // The set is activated after the loop and returned.
            Sets.ActivateSet();

            return Sets;
        }

        /// <summary>
        /// Attaches the Function with its State Variable (SV) to the XMap SV dictionary
        /// </summary>
        /// <param name="svID"><see cref="CentreSurfaceDeviceIDs"/></param>
        /// <param name="sv"><see cref="StateVars"/></param>
        /// <param name="handler"><see cref="EventHandler{SvEventArgs}"/></param>
        private void AttachSv
            (CentreSurfaceDeviceIDs svID, StateVars sv, EventHandler<SvEventArgs> handler = null)
        {
            // Any exception from the dictionaries is logged with the svID, the stack is dumped,
            // and the exception is swallowed. A failed attach therefore leaves the caller running,
            // possibly with only the svMap entry added.
            try
            {
                // The first state variable registered for an ID wins. A later call with the same
                // svID but a different sv leaves the map unchanged.
                if (!svMap.ContainsKey(svID))
                {
                    svMap.Add(svID, sv);
                }

                // Without a handler, only the state variable is recorded, and no event entry is
                // created.
                if (handler != null)
                {
                    // A new entry is seeded with SvEvent, so SvEvent is always the first delegate
                    // in the chain, ahead of any specific handler.
                    if (!svFunctionMap.ContainsKey(svID))
                    {
                        svFunctionMap.Add(svID, SvEvent);
                    }
                    // The handler is appended on every call, even if it is already present.
                    // Attaching the same handler twice makes it run twice for each event.
                    svFunctionMap[svID] += handler;
                }
            }
            catch (Exception exception)
            {
                Logger.Write($"ex:{exception}, svID:{svID}");
                BaseObject.dumpStack();
            }
        }

        /// <summary>
        /// Attached to <see cref="AudioDeviceStatus"/> event <see cref="SvEventArgs"/>.
        /// <para>Provides progress feedback to the user while the DAC type blocks 
        /// (eg VRack1_OutReco) are initialising.</para>
        /// </summary>
        /// <param name="sender">Calling control.</param>
        /// <param name="e"><see cref="SvEventArgs"/></param>
        private void AudioRackStatus_Function(object sender, SvEventArgs e)
        {
            // Progress is reported only until the rack first reports Ready. After AudioInitFlag is
            // set, later status events are ignored.
            if (!AudioInitFlag)
            {
                AudioDeviceStatus audioRackState;

                audioRackState = (AudioDeviceStatus)GetSwitchValue
                    (CentreSurfaceDeviceIDs.AudioRackState);

                Logger.Write
                        ($"AudioRackStatus_Function status:{audioRackState}");

                // The divisor is the number of enum values, counted by Enum.GetValues.
                double numAudioDeviceStatus =
                    Enum.GetValues(typeof(AudioDeviceStatus)).Length;

                // The status's numeric value is scaled against that count. For example, with 5
                // enum values and a status value of 2, the result is 2 * 100.0 / 5 = 40. If the
                // values run from 0, the highest one gives less than 100.
                var audioProgressPercent =
                    (int)((int)audioRackState * 100.0 / numAudioDeviceStatus);

                // The splash update is queued asynchronously onto the dispatcher's thread. If
                // Dispatcher is null, the update is skipped, but the flag logic below still runs.
                Dispatcher?.BeginInvoke((Action)(() =>
                {
                    Splasher.UpdateSplash
                        (audioProgressPercent,
                        $" Virtual Audio {audioRackState}");
                }));

                // The flag is set after the update is queued, so the Ready status still reaches
                // the splash screen once.
                if (audioRackState == AudioDeviceStatus.Ready)
                {
                    AudioInitFlag = true;
                }
            }
        }

        /// <summary>
        /// Writes the active and selected project and show names to the log for diagnostics. Each
        /// value is wrapped in quotes, so empty strings stay visible.
        /// </summary>
        private void AutoDump()
        {
            // The blank separator line is written without the process-name category that the five
            // lines after it use.
            Logger.Write(string.Empty);
            Logger.Write
                (
                $"Dump:ProjectActiveLocation = " +
                $"'{GetStringValue(CentreSurfaceDeviceIDs.ProjectActiveLocation)}'",
                ClassSettings.Default.ProcessName);
            Logger.Write
                (
                $"Dump:ProjectActiveName     = " +
                $"'{GetStringValue(CentreSurfaceDeviceIDs.ProjectActiveName)}'",
                ClassSettings.Default.ProcessName);
            Logger.Write
                (
                $"Dump:ProjectSelectedName   = " +
                $"'{GetStringValue(CentreSurfaceDeviceIDs.ProjectSelectedName)}'",
                ClassSettings.Default.ProcessName);
            Logger.Write
                (
                $"Dump:ShowActiveName        = " +
                $"'{GetStringValue(CentreSurfaceDeviceIDs.ShowActiveName)}'",
                ClassSettings.Default.ProcessName);
            Logger.Write
                (
                $"Dump:ShowSelectedName      = " +
                $"'{GetStringValue(CentreSurfaceDeviceIDs.ShowSelectedName)}'",
                ClassSettings.Default.ProcessName);
        }


        /// <summary>
        /// Attached to the front panel Ip Solo Mode <see cref="SvEventArgs"/>
        /// </summary>
        /// <param name="sender">Calling control</param>
        /// <param name="e"><see cref="SvEventArgs"/></param>
        private void CommandIpSoloMode(object sender, SvEventArgs e)
        {
            // The state variable for e.SvId is cast to StateVarsSwitch, and its Data is cast to
            // SoloModes. A variable of another type would throw InvalidCastException here. The
            // mode goes to the solos view model returned by SolosVM.Factory, not to a window, so
            // it applies even when MainMenu is null.
            SolosVM.Factory().SetIpSoloMode((BaseObject.SoloModes)((StateVarsSwitch)GetSV(e.SvId)).Data);
        }

        /// <summary>
        /// Attached to the front panel Meter Mode <see cref="SvEventArgs"/> - 
        /// handles raw and vu meter modes
        /// </summary>
        /// <param name="sender">Calling control</param>
        /// <param name="e"><see cref="SvEventArgs"/></param>
        private void CommandMeterMode(object sender, SvEventArgs e)
        {
            // When MainMenu is null the event is dropped, and the new meter mode is not stored
            // here. The SvId is passed along so the meter options window knows which meter
            // variable changed.
            if (MainMenu != null)
                MainMenu.MeterOptionsWindow.SetMeterMode(e.SvId, (BaseObject.MeterModes)((StateVarsSwitch)GetSV(e.SvId)).Data);
        }

        /// <summary>
        /// Attached to the front panel Monitor Mode <see cref="SvEventArgs"/> - 
        /// Handles Solo/Mute modes
        /// </summary>
        /// <param name="sender">Calling control</param>
        /// <param name="e"><see cref="SvEventArgs"/></param>
        private void CommandMonitorMode(object sender, SvEventArgs e)
        {
            // Unlike the meter mode, the raw switch Data is passed without casting it to an enum.
            // The SvId tells the solos window which monitor setting changed. The event is dropped
            // when MainMenu is null.
            if (MainMenu != null)
                MainMenu.solosWindow.UpdateMonitorSetup(
                    e.SvId, ((StateVarsSwitch)GetSV(e.SvId)).Data);
        }

        /// <summary>
        /// Attached to the front panel Monitor <see cref="SvEventArgs"/>.
        /// <para>(Not used) four monitor speaker selector</para>
        /// </summary>
        /// <param name="sender">Calling control</param>
        /// <param name="e"><see cref="SvEventArgs"/></param>
        private void CommandMonitorScrn(object sender, SvEventArgs e)
        {
        }

        /// <summary>
        /// Attached to the front panel Lock Surface <see cref="SvEventArgs"/> flag
        /// </summary>
        /// <param name="sender">Calling control</param>
        /// <param name="e"><see cref="SvEventArgs"/></param>
        private void CommandLockSurface(object sender, SvEventArgs e)
        {
        }
    }
}
