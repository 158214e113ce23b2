using System;
using System.Reflection;
using Galritra.Messages;
using Galritra.Objects;
using Xunit;
using AudioDeviceStatus = Galritra.Globals.AudioDeviceStatus;
using CentreSurfaceDeviceIDs = Galritra.Objects.StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs;

namespace Etype_CentreSurface.Tests
{
    [Collection("CentreSurfaceDm")]
    public class StartTests
    {
        /// <summary>
        /// GoStartupThread itself can't be compiled under Mono (its Dispatcher.Invoke(Action) is
        /// not in Mono's WindowsBase), so its steps run here in its order, on the device's thread:
        /// the surface links (the extra windows aside), the links AutomationCtrlObj.AudioRackRunning
        /// makes for every channel, then the two waits, which end on the engine's rack status
        /// (first-commit id 113) and automation data ready (381).
        /// </summary>
        [Fact]
        public void The_start_path_gets_through_the_automation_and_both_waits_on_the_engines_answers()
        {
            CentreSurfaceDm dm = CentreSurfaceDmTests.Device();
            Assert.NotNull(dm.AutomationController);
            if (!dm.HardwareEventMap.ContainsKey(BaseObject.HardwareEventIds.HardwareAutoMenu))
            {
                dm.AutomationController.AddHardwareEventsIn();
            }
            foreach (string step in new[] { "AssignVCASetup1", "AssignMuteSetup1", "AssignDelayGroupSetup1", "AssignAutomation", "AssignMisc" })
            {
                typeof(CentreSurfaceDm).GetMethod(step, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(dm, null);
            }
            // AudioRackRunning's links of each channel's automation objects to the engine (the
            // splash update ahead of them is a Dispatcher.BeginInvoke Mono lacks).
            foreach (string objects in new[] { "IPFaderArray", "IpGainAutoArray", "IpEqAutoArray", "IpPanAutoArray", "IpBusAutoArray", "IpDynAutoArray", "OpEqAutoArray", "OpPanAutoArray", "OpGainTrimAutoArray", "OpBusAutoArray", "OpDynAutoArray", "OpFaderAutoArray", "OpGEQAutoArray" })
            {
                Array channels = (Array)typeof(AutomationCtrlObj).GetField(objects, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(dm.AutomationController);
                for (int i = 0; i < channels.Length; i++)
                {
                    object channel = channels.GetValue(i);
                    BulkAudioSubscriptionMsg msg = (BulkAudioSubscriptionMsg)channel.GetType().GetMethod("ActivateAssignments", new[] { typeof(int), typeof(BulkAudioSubscriptionMsg) }).Invoke(channel, new object[] { i, new BulkAudioSubscriptionMsg() });
                    Assert.NotEmpty(msg.BulkMessage);
                }
            }

            // The first wait polls the audio status switch until the rack reports Ready.
            dm.EntryPointMessage(CentreSurfaceDmTests.EngineSwitchData(dm, (CentreSurfaceDeviceIDs)113, (byte)AudioDeviceStatus.NotReady));
            Assert.NotEqual((int)AudioDeviceStatus.Ready, dm.GetSwitchValue(CentreSurfaceDeviceIDs.AudioStatusSWSV));
            dm.EntryPointMessage(CentreSurfaceDmTests.EngineSwitchData(dm, (CentreSurfaceDeviceIDs)113, (byte)AudioDeviceStatus.Ready));
            Assert.Equal((int)AudioDeviceStatus.Ready, dm.GetSwitchValue(CentreSurfaceDeviceIDs.AudioStatusSWSV));

            // The second polls AutoDataReady, which CommandAutoDataReady latches.
            PropertyInfo autoDataReady = typeof(CentreSurfaceDm).GetProperty("AutoDataReady", BindingFlags.NonPublic | BindingFlags.Instance);
            Assert.False((bool)autoDataReady.GetValue(dm));
            dm.EntryPointMessage(CentreSurfaceDmTests.EngineSwitchData(dm, (CentreSurfaceDeviceIDs)381, 1));
            Assert.True((bool)autoDataReady.GetValue(dm));
            // The handler takes the switch back to 0, ready for the next rising value.
            Assert.Equal(0, dm.GetSwitchValue(CentreSurfaceDeviceIDs.CentreAutoDataReadyEnabled));
        }
    }
}
