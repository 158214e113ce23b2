/*
 * Wires the centre surface's state variables and control assignments to the audio device and the
 * rest of the program. AttachSv records each state variable by ID and chains extra event handlers
 * after the default SvEvent handler. The Assign methods each build an AssignmentSet that maps
 * audio-side or controller parameters onto surface IDs, then activate it. The mute, VCA and
 * delay-group sets are also returned to the caller. The remaining handlers react to state-variable
 * events: they update the splash screen during audio start-up, pass solo, meter and monitor modes
 * to view objects, or log project and show names.
 */
using System;
using System.Media;
using System.Windows.Threading;
using Etype_CentreSurface;
using Etype_CentreSurface.EventArgs;
using Galritra.EtypeExtensions;
using Galritra.Globals;
using Galritra.Objects;
using Galritra.Objects.AnalyserVueEtypes;
using Galritra.Objects.BaseClasses;
using Galritra.Objects.BaseClasses.MgcGui;
using Galritra.Objects.BaseClasses.Surface;
using Galritra.Objects.Buses;
using Galritra.Objects.Decks;
using Galritra.Objects.DynamicProcessors;
using Galritra.Objects.Equalizers;
using Galritra.Objects.Etype;
using Galritra.Objects.Faders;
using Galritra.Objects.Groups;
using Galritra.Objects.Groups.ConsoleGroups;
using Galritra.Objects.Masters;
using Galritra.Objects.Monitors;
using Galritra.Objects.Monitors.MixMinus;
using Galritra.Objects.PatchBays;
using Galritra.Objects.Scribbles;
using Galritra.Objects.StateVariablesIds;
using Galritra.Objects.Swaps;
using Galritra.Objects.TimeCode;
using Galritra.Messages;
using Galritra.Properties;
using Galritra.SurfaceClpi;
using MelriRa;
using MelriRa.Properties;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Message = Galritra.Messages.Message;
using MessageContainer = Galritra.Messages.MessageContainer;
using System.Windows;
using System.Windows.Controls;
using Galritra;
using System.Threading;
using LorroFen;
using System.Windows.Annotations;
using static Galritra.Objects.StateVariablesIds.StateVariableIDs;

namespace Etype_CentreSurface
{
    public partial class CentreSurfaceDm : SurfaceDevice
    {
        #region Methods
        /// <summary>
        /// Registers a state variable under its surface ID and can add a handler for its change
        /// events. Both maps keep the first entry for an ID: a second call with a different sv
        /// leaves the stored one in place, while each non-null handler is added again.
        /// </summary>
        private void AttachSv(CentreSurfaceDeviceIDs svID, StateVars sv, EventHandler<SvEventArgs> handler=null)
        {
            try
            {
                // Only the first state variable given for an ID is kept; later ones for the same
                // ID are ignored without error.
                if (!svMap.ContainsKey(svID))
                    svMap.Add(svID, sv);

                // With no handler the ID is not entered in svFunctionMap at all, so only the
                // variable itself is recorded.
                if (handler != null)
                {
                    // Always first have to add key with default handler.
                    if (!svFunctionMap.ContainsKey(svID))
                        svFunctionMap.Add(svID, SvEvent);

                    // Delegate addition builds a multicast chain, so SvEvent runs first and then
                    // each added handler in the order attached. Attaching the same handler twice
                    // makes it run twice.
                    svFunctionMap[svID] = (EventHandler<SvEventArgs>)(svFunctionMap[svID] + handler);
                }
            }
            catch (Exception e)
            {
                // Exceptions are logged with the ID and a stack dump and then swallowed, so a
                // failed attach leaves the maps partly updated and setup continues.
                Logger.Write($"ex:{e}, svID:{svID}");
                BaseObject.dumpStack();
            }
        }

        /// <summary>
        /// Builds the automation assignment set, which routes audio-device status and aux values to
        /// the surface's LEDs, switches, readbacks and raw meter blocks. Each AddAssign pairs a
        /// source ID with a target ID. The whole set is activated once at the end, after every pair
        /// has been added.
        /// </summary>
        private void AssignMisc()
        {
            // assign the spare LEDs to the redundancy
            AssignmentSet redund = new AssignmentSet(CentreSurfaceDm.STR_AutomationAssignments, MyDeviceManager);

            // Each pair of Aux sources drives the AES and ADAT input-select LEDs of one input pair
            // on the surface.
            AddAssign(redund, AudioDeviceIDs.Aes6Aux, CentreSurfaceDeviceIDs.M_Aes01InSelAesLED);
            AddAssign(redund, AudioDeviceIDs.Aes7Aux, CentreSurfaceDeviceIDs.M_Aes01InSelADTLED);
            AddAssign(redund, AudioDeviceIDs.Aes8Aux, CentreSurfaceDeviceIDs.M_Aes23InSelAesLED);
            AddAssign(redund, AudioDeviceIDs.Aes9Aux, CentreSurfaceDeviceIDs.M_Aes23InSelADTLED);
            AddAssign(redund, AudioDeviceIDs.Aes10Aux, CentreSurfaceDeviceIDs.M_Aes45InSelAesLED);
            AddAssign(redund, AudioDeviceIDs.Aes11Aux, CentreSurfaceDeviceIDs.M_Aes45InSelADTLED);
            AddAssign(redund, AudioDeviceIDs.Aes12Aux, CentreSurfaceDeviceIDs.M_Aes67InSelAesLED);
            AddAssign(redund, AudioDeviceIDs.Aes13Aux, CentreSurfaceDeviceIDs.M_Aes67InSelADTLED);
            AddAssign(redund, AudioDeviceIDs.Aes14Aux, CentreSurfaceDeviceIDs.M_Aes89InSelAesLED);
            AddAssign(redund, AudioDeviceIDs.Aes15Aux, CentreSurfaceDeviceIDs.M_Aes89InSelADTLED);
            AddAssign(redund, AudioDeviceIDs.Aes16Aux, CentreSurfaceDeviceIDs.M_Aes1011InSelAesLED);
            AddAssign(redund, AudioDeviceIDs.Aes17Aux, CentreSurfaceDeviceIDs.M_Aes1011InSelADTLED);
            AddAssign(redund, AudioDeviceIDs.Aes18Aux, CentreSurfaceDeviceIDs.M_Aes1213InSelAesLED);
            AddAssign(redund, AudioDeviceIDs.Aes1213AdatAux, CentreSurfaceDeviceIDs.M_Aes1213InSelADTLED);
            AddAssign(redund, AudioDeviceIDs.Aes19Aux, CentreSurfaceDeviceIDs.M_Aes1415InSelAesLED);
            AddAssign(redund, AudioDeviceIDs.Aes20Aux, CentreSurfaceDeviceIDs.M_Aes1415InSelADTLED);
            AddAssign(redund, AudioDeviceIDs.Aes21Aux, CentreSurfaceDeviceIDs.M_Aes1617InSelAesLED);
            AddAssign(redund, AudioDeviceIDs.Aes22Aux, CentreSurfaceDeviceIDs.M_Aes1617InSelADTLED);
            AddAssign(redund, AudioDeviceIDs.Aes23Aux, CentreSurfaceDeviceIDs.M_Aes1819InSelAesLED);
            AddAssign(redund, AudioDeviceIDs.Aes24Aux, CentreSurfaceDeviceIDs.M_Aes1819InSelADTLED);
            AddAssign(redund, AudioDeviceIDs.Aes25Aux, CentreSurfaceDeviceIDs.M_Aes2021InSelAesLED);
            AddAssign(redund, AudioDeviceIDs.Aes26Aux, CentreSurfaceDeviceIDs.M_Aes2021InSelAdatLED);
            AddAssign(redund, AudioDeviceIDs.Aes2223AesAux, CentreSurfaceDeviceIDs.M_Aes2223InSelAesLED);
            AddAssign(redund, AudioDeviceIDs.Aes2223AdatAux, CentreSurfaceDeviceIDs.M_Aes2223InSelAdatLED);
            // DeviceStatusLed01 and DeviceStatusLed02 are targets here and again further down,
            // each fed by a second source.
            AddAssign(redund, AudioDeviceIDs.DeviceStatusAlt01, CentreSurfaceDeviceIDs.DeviceStatusLed01);
            AddAssign(redund, AudioDeviceIDs.DeviceStatusAlt02, CentreSurfaceDeviceIDs.DeviceStatusLed02);
            AddAssign(redund, AudioDeviceIDs.Aes27Aux, CentreSurfaceDeviceIDs.M_Aes2425InSelAesLED);
            AddAssign(redund, AudioDeviceIDs.Aes28Aux, CentreSurfaceDeviceIDs.M_Aes2425InSelAdatLED);
            AddAssign(redund, AudioDeviceIDs.Aes43Aux, CentreSurfaceDeviceIDs.M_Aes4041InSelAesLED);
            AddAssign(redund, AudioDeviceIDs.Aes44Aux, CentreSurfaceDeviceIDs.M_Aes4041InSelAdatLED);
            AddAssign(redund, AudioDeviceIDs.Aes45Aux, CentreSurfaceDeviceIDs.M_Aes4243InSelAesLED);
            AddAssign(redund, AudioDeviceIDs.Aes46Aux, CentreSurfaceDeviceIDs.M_Aes4243InSelAdatLED);
            AddAssign(redund, AudioDeviceIDs.Aes47Aux, CentreSurfaceDeviceIDs.M_Aes4445InSelAesLED);
            AddAssign(redund, AudioDeviceIDs.Aes48Aux, CentreSurfaceDeviceIDs.M_Aes4445InSelAdatLED);
            AddAssign(redund, AudioDeviceIDs.Aes49Aux, CentreSurfaceDeviceIDs.M_Aes4647InSelAesLED);
            AddAssign(redund, AudioDeviceIDs.Aes50Aux, CentreSurfaceDeviceIDs.M_Aes4647InSelAdatLED);
            AddAssign(redund, AudioDeviceIDs.Aes35Aux, CentreSurfaceDeviceIDs.M_Aes3233InSelAesLED);
            AddAssign(redund, AudioDeviceIDs.Aes36Aux, CentreSurfaceDeviceIDs.M_Aes3233InSelAdatLED);
            AddAssign(redund, AudioDeviceIDs.Aes37Aux, CentreSurfaceDeviceIDs.M_Aes3435InSelAesLED);
            AddAssign(redund, AudioDeviceIDs.Aes38Aux, CentreSurfaceDeviceIDs.M_Aes3435InSelAdatLED);
            AddAssign(redund, AudioDeviceIDs.Aes39Aux, CentreSurfaceDeviceIDs.M_Aes3637InSelAesLED);
            AddAssign(redund, AudioDeviceIDs.Aes40Aux, CentreSurfaceDeviceIDs.M_Aes3637InSelAdatLED);
            AddAssign(redund, AudioDeviceIDs.Aes41Aux, CentreSurfaceDeviceIDs.M_Aes3839InSelAesLED);
            AddAssign(redund, AudioDeviceIDs.Aes42Aux, CentreSurfaceDeviceIDs.M_Aes3839InSelAdatLED);
            AddAssign(redund, AudioDeviceIDs.Aes4849AesAux, CentreSurfaceDeviceIDs.M_Aes4849InSelAesLED);
            AddAssign(redund, AudioDeviceIDs.Aes4849AdatAux, CentreSurfaceDeviceIDs.M_Aes4849InSelAdatLED);
            AddAssign(redund, AudioDeviceIDs.AesMonDetAux, CentreSurfaceDeviceIDs.M_AesMonDetected);
            AddAssign(redund, AudioDeviceIDs.AesMonLockAux, CentreSurfaceDeviceIDs.M_AesMonLocked);
            AddAssign(redund, AudioDeviceIDs.SampleRate, CentreSurfaceDeviceIDs.DigitalClockTrackingReadback);
            AddAssign(redund, AudioDeviceIDs.LedNcsRedundancy, CentreSurfaceDeviceIDs.M_NcsActive);
            AddAssign(redund, AudioDeviceIDs.LedSurfaceRedundancy, CentreSurfaceDeviceIDs.M_SurfaceActive);
            AddAssign(redund, AudioDeviceIDs.LedSpareRedundancy, CentreSurfaceDeviceIDs.M_SpareActive);
            AddAssign(redund, AudioDeviceIDs.LedRackRedundancy, CentreSurfaceDeviceIDs.M_RackActive);
            AddAssign(redund, AudioDeviceIDs.AesIpInputA_Det, CentreSurfaceDeviceIDs.AesIpInputA_Detected);
            AddAssign(redund, AudioDeviceIDs.AesIpInputA_Lock, CentreSurfaceDeviceIDs.AesIpInputAlocked);
            AddAssign(redund, AudioDeviceIDs.AesIpInputB_Det, CentreSurfaceDeviceIDs.AesIpInputB_Detected);
            AddAssign(redund, AudioDeviceIDs.RedMp802Lock, CentreSurfaceDeviceIDs.RedundantMadi);
            AddAssign(redund, AudioDeviceIDs.MeterRate, CentreSurfaceDeviceIDs.BlockAnalyserMeterRate);
            AddAssign(redund, AudioDeviceIDs.SpareAux1, CentreSurfaceDeviceIDs.SpareSwitch1);
            AddAssign(redund, AudioDeviceIDs.SpareAux2, CentreSurfaceDeviceIDs.SpareSwitch2);
            AddAssign(redund, AudioDeviceIDs.SpareAux3, CentreSurfaceDeviceIDs.SpareSwitch3);
            AddAssign(redund, AudioDeviceIDs.DeviceStatus01, CentreSurfaceDeviceIDs.DeviceStatusLed01);
            AddAssign(redund, AudioDeviceIDs.DeviceStatus02, CentreSurfaceDeviceIDs.DeviceStatusLed02);
            AddAssign(redund, AudioDeviceIDs.DeviceStatus05, CentreSurfaceDeviceIDs.DeviceStatusLed05);
            AddAssign(redund, AudioDeviceIDs.DeviceStatus06, CentreSurfaceDeviceIDs.DeviceStatusLed06);
            AddAssign(redund, AudioDeviceIDs.DeviceStatus08, CentreSurfaceDeviceIDs.DeviceStatusLed08);
            AddAssign(redund, AudioDeviceIDs.DeviceStatus03, CentreSurfaceDeviceIDs.DeviceStatusLed03);
            AddAssign(redund, AudioDeviceIDs.DeviceStatus04, CentreSurfaceDeviceIDs.DeviceStatusLed04);
            // From this point the source and LED numbers differ; for example, DeviceStatus11
            // drives DeviceStatusLed07.
            AddAssign(redund, AudioDeviceIDs.DeviceStatus11, CentreSurfaceDeviceIDs.DeviceStatusLed07);
            AddAssign(redund, AudioDeviceIDs.DeviceStatus15, CentreSurfaceDeviceIDs.DeviceStatusLed15);
            AddAssign(redund, AudioDeviceIDs.DeviceStatus19, CentreSurfaceDeviceIDs.DeviceStatusLed16);
            AddAssign(redund, AudioDeviceIDs.DeviceStatus16, CentreSurfaceDeviceIDs.DeviceStatusLed17);
            AddAssign(redund, AudioDeviceIDs.DeviceStatus17, CentreSurfaceDeviceIDs.DeviceStatusLed18);
            AddAssign(redund, AudioDeviceIDs.DeviceStatus18, CentreSurfaceDeviceIDs.DeviceStatusLed19);
            AddAssign(redund, AudioDeviceIDs.DeviceStatus07, CentreSurfaceDeviceIDs.DeviceStatusLed11);
            AddAssign(redund, AudioDeviceIDs.DeviceStatus09, CentreSurfaceDeviceIDs.DeviceStatusLed12);
            AddAssign(redund, AudioDeviceIDs.DeviceStatus10, CentreSurfaceDeviceIDs.DeviceStatusLed13);
            AddAssign(redund, AudioDeviceIDs.DeviceStatus12, CentreSurfaceDeviceIDs.DeviceStatusLed09);
            AddAssign(redund, AudioDeviceIDs.DeviceStatus13, CentreSurfaceDeviceIDs.DeviceStatusLed10);
            AddAssign(redund, AudioDeviceIDs.DeviceStatus14, CentreSurfaceDeviceIDs.DeviceStatusLed14);
            // The first raw meter block takes its source from the integer constant cast to
            // AudioDeviceIDs rather than from a named Aux member like blocks 2 to 4.
            AddAssign(redund, (AudioDeviceIDs)INT_RawMeterBlockDefault, CentreSurfaceDeviceIDs.RawMeterBlock1);
            AddAssign(redund, AudioDeviceIDs.RawMeterBlockAux2, CentreSurfaceDeviceIDs.RawMeterBlock2);
            AddAssign(redund, AudioDeviceIDs.RawMeterBlockAux3, CentreSurfaceDeviceIDs.RawMeterBlock3);
            AddAssign(redund, AudioDeviceIDs.RawMeterBlockAux4, CentreSurfaceDeviceIDs.RawMeterBlock4);
            AddAssign(redund, AudioDeviceIDs.DeviceStatus20, CentreSurfaceDeviceIDs.DeviceStatusLed20);

            // Activation happens only after all assignments are added, so the device sees the
            // complete set at once.
            redund.ActivateSet();
        }

        /// <summary>
        /// Assign Mute controller
        /// </summary>
        private AssignmentSet AssignMuteSetup1()
        {
            // Builds the mute-group controller assignments, activates them and returns the set to
            // the caller.
            AssignmentSet setMute1 = new AssignmentSet(CentreSurfaceDm.STR_MuteAssignments, MyDeviceManager);

            // Runs once for each mute group, up to BaseObject.MaxMuteGrps, and reads
            // MuteControllerNames starting at index 2, so the first two entries are never used.
            for (ushort i = 0; i < BaseObject.MaxMuteGrps; i++)
            {
                // For group i each of the five calls links the controller with one third-argument
                // value to one offset. For i = 0 the offsets are 288, 280, 296, 304 and 312. The
                // bases are 8 apart, so more than 8 groups would make neighbouring ranges overlap.
                setMute1.AddAssignment(Name, BaseObject.MuteControllerNames[1 + i + 1], 1, (ushort)(288 + i), (ushort)(288 + i), Message.eConnectionControlCodes.Assign, Message.eEventMode.Protocol);
                setMute1.AddAssignment(Name, BaseObject.MuteControllerNames[1 + i + 1], 2, (ushort)(280 + i), (ushort)(280 + i), Message.eConnectionControlCodes.Assign, Message.eEventMode.Protocol);
                setMute1.AddAssignment(Name, BaseObject.MuteControllerNames[1 + i + 1], 0, (ushort)(296 + i), (ushort)(296 + i), Message.eConnectionControlCodes.Assign, Message.eEventMode.Protocol);
                setMute1.AddAssignment(Name, BaseObject.MuteControllerNames[1 + i + 1], 5, (ushort)(304 + i), (ushort)(304 + i), Message.eConnectionControlCodes.Assign, Message.eEventMode.Protocol);
                setMute1.AddAssignment(Name, BaseObject.MuteControllerNames[1 + i + 1], 6, (ushort)(312 + i), (ushort)(312 + i), Message.eConnectionControlCodes.Assign, Message.eEventMode.Protocol);
            };

            setMute1.ActivateSet();
            return setMute1;
        }

        /// <summary>
        /// Builds the VCA controller assignments, activates them and returns the set.
        /// </summary>
        private AssignmentSet AssignVCASetup1()
        {
            AssignmentSet vcaSet = new AssignmentSet(CentreSurfaceDm.STR_VCAAssignments, MyDeviceManager);

            // VcaControllerNames includes an entry at index 0 that the loop skips, so Length - 1
            // controllers are assigned, from index 1 upward.
            var numberOfControllers = BaseObject.VcaControllerNames.Length;
            for (ushort i = 0; i < numberOfControllers - 1; i++)
            {
                // For controller index 1 (i = 0) the offsets are 149, 117, 181, 213 and 245. The
                // bases are 32 apart, and the delay-group bases sit 16 above each one. With up to
                // 16 VCA controllers the two sets therefore interleave without clashing: VCA uses
                // 117 to 132 and delay groups use 133 to 148, and so on.
                vcaSet.AddAssignment(Name, BaseObject.VcaControllerNames[1 + i], 1, (ushort)(149 + i), (ushort)(149 + i), Message.eConnectionControlCodes.Assign, Message.eEventMode.Protocol);
                vcaSet.AddAssignment(Name, BaseObject.VcaControllerNames[1 + i], 11, (ushort)(117 + i), (ushort)(117 + i), Message.eConnectionControlCodes.Assign, Message.eEventMode.Protocol);
                vcaSet.AddAssignment(Name, BaseObject.VcaControllerNames[1 + i], 0, (ushort)(181 + i), (ushort)(181 + i), Message.eConnectionControlCodes.Assign, Message.eEventMode.Protocol);
                vcaSet.AddAssignment(Name, BaseObject.VcaControllerNames[1 + i], 13, (ushort)(213 + i), (ushort)(213 + i), Message.eConnectionControlCodes.Assign, Message.eEventMode.Protocol);
                vcaSet.AddAssignment(Name, BaseObject.VcaControllerNames[1 + i], 14, (ushort)(245 + i), (ushort)(245 + i), Message.eConnectionControlCodes.Assign, Message.eEventMode.Protocol);
            }

            vcaSet.ActivateSet();

            return vcaSet;
        }

        /// <summary>
        /// Builds the delay-group controller assignments in the same shape as the VCA set,
        /// activates them and returns the set.
        /// </summary>
        private AssignmentSet AssignDelayGroupSetup1()
        {
            AssignmentSet setDLY = new AssignmentSet(CentreSurfaceDm.STR_DelayGroupAssignments, MyDeviceManager);

            // As with the VCA names, index 0 is skipped and Length - 1 controllers are assigned.
            var numberOfControllers = BaseObject.DelaygroupControllerNames.Length;

            for (ushort i = 0; i < numberOfControllers - 1; i++)
            {
                // For i = 0 the offsets are 165, 133, 197, 229 and 261, each 16 above the matching
                // VCA base. More than 16 delay groups would run into the next VCA range.
                setDLY.AddAssignment(Name, BaseObject.DelaygroupControllerNames[1 + i], 1, (ushort)(165 + i), (ushort)(165 + i), Message.eConnectionControlCodes.Assign, Message.eEventMode.Protocol);
                setDLY.AddAssignment(Name, BaseObject.DelaygroupControllerNames[1 + i], 11, (ushort)(133 + i), (ushort)(133 + i), Message.eConnectionControlCodes.Assign, Message.eEventMode.Protocol);
                setDLY.AddAssignment(Name, BaseObject.DelaygroupControllerNames[1 + i], 0, (ushort)(197 + i), (ushort)(197 + i), Message.eConnectionControlCodes.Assign, Message.eEventMode.Protocol);
                setDLY.AddAssignment(Name, BaseObject.DelaygroupControllerNames[1 + i], 13, (ushort)(229 + i), (ushort)(229 + i), Message.eConnectionControlCodes.Assign, Message.eEventMode.Protocol);
                setDLY.AddAssignment(Name, BaseObject.DelaygroupControllerNames[1 + i], 14, (ushort)(261 + i), (ushort)(261 + i), Message.eConnectionControlCodes.Assign, Message.eEventMode.Protocol);
            }

            setDLY.ActivateSet();

            return setDLY;
        }

        /// <summary>
        /// Handles audio-rack status events during start-up and shows the progress on the splash
        /// screen. It does nothing once AudioInitFlag is set.
        /// </summary>
        private void AudioRackStatus_Function(object sender, SvEventArgs e)
        {
            // After DspRunning has been seen the flag is true, so later status changes no longer
            // touch the splash screen.
            if (AudioInitFlag == false)
            {
                // Get the status.
                var audioRackState = (AudioDeviceStatus)GetSwitchValue(CentreSurfaceDeviceIDs.AudioInitStatus);

                Logger.Write($"AudioRackStatus_Function status:{audioRackState}");

                // The number of enum members is the denominator. This assumes the status values
                // run in order from 0, so each step gives an even share of the bar.
                var maxValue = Enum.GetValues(typeof(AudioDeviceStatus)).Length;
                // The result is the status ordinal as a share of the member count. For example,
                // with 5 members and an ordinal of 2 it gives 2 * 100.0 / 5 = 40. The last member
                // reaches less than 100.
                int audioProgressPercent = (int)((int)audioRackState * 100.0 / maxValue);

                // The splash update is queued on the Dispatcher thread and not waited for, since
                // the event can arrive off that thread.
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    Splasher.UpdateSplash(audioProgressPercent, $" Virtual Audio {audioRackState.ToString()}");
                }));

                // Only reaching DspRunning ends the start-up tracking; any other status leaves the
                // handler active.
                if (audioRackState == AudioDeviceStatus.DspRunning)
                    AudioInitFlag = true;
            }
        }

        /// <summary>
        /// Writes a blank separator line and then the active and selected project and show names to
        /// the log, tagged with the process name. The quotes make empty values visible.
        /// </summary>
        private void AutoDump()
        {
            Logger.Write(string.Empty);
            Logger.Write($"Dump:ProjectActiveLocation = '{GetStringValue(CentreSurfaceDeviceIDs.ProjectActiveLocation)}'", ClassSettings.Default.ProcessName);
            Logger.Write($"Dump:ProjectActiveName     = '{GetStringValue(CentreSurfaceDeviceIDs.ProjectActiveName)}'", ClassSettings.Default.ProcessName);
            Logger.Write($"Dump:ProjectSelectedName   = '{GetStringValue(CentreSurfaceDeviceIDs.ProjectSelectedName)}'", ClassSettings.Default.ProcessName);
            Logger.Write($"Dump:ShowActiveName        = '{GetStringValue(CentreSurfaceDeviceIDs.ShowActiveName)}'", ClassSettings.Default.ProcessName);
            Logger.Write($"Dump:ShowSelectedName      = '{GetStringValue(CentreSurfaceDeviceIDs.ShowSelectedName)}'", ClassSettings.Default.ProcessName);
        }

        /// <summary>
        /// Command the IP Solo mode
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CommandIpSoloMode(object sender, SvEventArgs e)
        {
            // Reads the switch value of the variable that raised the event and casts it to a solo
            // mode. The cast throws if that ID holds something other than a StateVarsSwitch.
            SolosVM.Factory().SetIpSoloMode((BaseObject.SoloModes)((StateVarsSwitch)GetSV(e.SvId)).Data);
        }

        /// <summary>
        /// Command the meter mode.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CommandMeterMode(object sender, SvEventArgs e)
        {
            // When MainMenu has not been created yet the mode change is dropped, not stored for
            // later.
            if (MainMenu != null)
                MainMenu.MeterOptionsWindow.SetMeterMode(e.SvId, (BaseObject.MeterModes)((StateVarsSwitch)GetSV(e.SvId)).Data);
        }

        /// <summary>
        /// Command the Monitor setup (eg. 7.1, 5.1, Stereo, Mono)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CommandMonitorMode(object sender, SvEventArgs e)
        {
            // As with the meter mode, nothing happens until MainMenu exists; the raw switch value
            // is passed on along with the ID.
            if (this.MainMenu != null)
                this.MainMenu.solosWindow.UpdateMonitorSetup(e.SvId, ((StateVarsSwitch)GetSV(e.SvId)).Data);
        }

        private void CommandMonitorScrn(object sender, SvEventArgs e)
        {
            var gscrnLink = this.MainMenu;
        }

        /// <summary>
        /// Command the Lock Surface flag.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CommandLockSurface(object sender, SvEventArgs e)
        {

        }
        #endregion Methods
    }
}
