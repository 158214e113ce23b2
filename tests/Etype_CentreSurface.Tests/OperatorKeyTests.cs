using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Galritra.Messages;
using Galritra.Objects;
using HarmonyLib;
using Xunit;
using CentreSurfaceDeviceIDs = Galritra.Objects.StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs;
using CueRippleSurfaceCtrlIDs = Galritra.Objects.StateVariablesIds.StateVariableIDs.CueRippleSurfaceCtrlIDs;

namespace Etype_CentreSurface.Tests
{
    /// <summary>
    /// The automation keys' lamps, the cue ripple's cue selection, the recall's start and end, and
    /// the maintenance and settings pages' switches, on the started centre.
    /// </summary>
    [Collection("CentreSurfaceDm")]
    public class OperatorKeyTests
    {
        private static readonly List<byte[]> UsbWrites = new List<byte[]>();
        private static readonly List<Message> Sent = new List<Message>();

        private static void UsbWrite(byte[] data) => UsbWrites.Add(data);

        private static void Send(Message mess) => Sent.Add(mess);

        /// <summary>
        /// The surface's Back key while the screen offers Back: the automation controller relights
        /// the keys, the Back key's lamp at its own data index (AutoBack) in its on colour.
        /// </summary>
        [Fact]
        public void The_back_key_lights_its_own_lamp()
        {
            CentreSurfaceDm dm = CentreStart.Started();
            bool back = dm.CentreScreenStatus.Back;
            Harmony tap = new Harmony("OperatorKeyTests.Usb");
            tap.Patch(typeof(CentreSurfaceDm).GetMethod(nameof(CentreSurfaceDm.CallUsbWriteFunction)), new HarmonyMethod(typeof(OperatorKeyTests).GetMethod(nameof(UsbWrite), BindingFlags.NonPublic | BindingFlags.Static)));
            try
            {
                dm.CentreScreenStatus.Back = true;
                UsbWrites.Clear();
                using (new CentreStart.Harness())
                {
                    dm.HardwareEventFunction(new byte[] { 1 }, BaseObject.HardwareEventIds.HardwareAutoBack);
                }
            }
            finally
            {
                tap.UnpatchAll("OperatorKeyTests.Usb");
                dm.CentreScreenStatus.Back = back;
            }

            Assert.Contains(UsbWrites, w => w[2] == (byte)BaseObject.MonitorSwitchRef.AutoBack && w[3] == (byte)(((byte)SwitchDrv.SwitchColours.RED << 4) | (byte)SwitchDrv.SwitchFlash.LED_ON));
        }

        /// <summary>
        /// The automation surface's cue selection, which the rack passes on as its
        /// XCueRippleSelectionCues: it reaches the status SV the cue ripple object's link names
        /// (3), whose handler takes the selected cues.
        /// </summary>
        [Fact]
        public void The_cue_selection_from_the_rack_reaches_the_cue_ripple()
        {
            CentreSurfaceDm dm = CentreStart.Started();
            BaseObject ripple = dm.ObjectNameMap["CueRippleObj"];
            // (The cue ripple view, which the handler then tells on its dispatcher, needs WPF.)
            dm.EntryPointMessage(new DataMsg
            {
                MessageType = Message.eMsgType.DataMsg,
                DestHandle = ripple.Handle,
                SvParamID = (ushort)CueRippleSurfaceCtrlIDs.XCueRippleSelectionCues,
                DataString = "<Cues Project=\"Gala\" Show=\"Act1\"><Cue Number=\"3\" /></Cues>"
            });

            Assert.Equal(new[] { "3" }, (List<string>)ripple.GetType().GetField("_SelectedCueNumbers", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(ripple));
        }

        /// <summary>
        /// A cue recall's notifications (RecallCue's order) go to the rack on the start/end SVs
        /// the start thread links: recall start 117, bus recall start 123 and end 124, recall end
        /// 118.
        /// </summary>
        [Fact]
        public void A_recalls_start_and_end_reach_the_rack()
        {
            CentreSurfaceDm dm = CentreStart.Started();
            Harmony tap = new Harmony("OperatorKeyTests.Send");
            tap.Patch(typeof(CentreSurfaceDm).GetMethod(nameof(CentreSurfaceDm.DmSendMessage)), new HarmonyMethod(typeof(OperatorKeyTests).GetMethod(nameof(Send), BindingFlags.NonPublic | BindingFlags.Static)));
            try
            {
                Sent.Clear();
                using (new CentreStart.Harness())
                {
                    dm.NotifyStartOfRecall();
                    dm.NotifyStartOfBuses();
                    dm.NotifyEndOfBuses();
                    dm.NotifyEndOfRecall(true);
                }
            }
            finally
            {
                tap.UnpatchAll("OperatorKeyTests.Send");
                dm.AutomationController.CueReplayLockout = false;
            }

            Assert.Equal(new ushort[] { 117, 123, 124, 118 }, Sent.Where(m => m.DestHandle == 1).Select(m => m.SvParamID));
        }

        /// <summary>
        /// The rack subscribes to the centre's reset and scroll lock switches by their ids: the
        /// maintenance page's resets and the settings page's scroll lock write those SVs.
        /// </summary>
        [Fact]
        public void The_maintenance_and_settings_pages_switches_are_the_ones_the_rack_subscribes_to()
        {
            CentreSurfaceDm dm = CentreStart.Started();
            var pages = new Dictionary<CentreSurfaceDeviceIDs, ushort>
            {
                { CentreSurfaceDeviceIDs.UserResetSwitch, (ushort)CentreSurfaceDeviceIDs.UserOptionReset },
                { CentreSurfaceDeviceIDs.RestoreFactoryDefaults, (ushort)CentreSurfaceDeviceIDs.FactoryReset },
                { CentreSurfaceDeviceIDs.SafeResetSwitch, (ushort)CentreSurfaceDeviceIDs.SafeReset },
                { CentreSurfaceDeviceIDs.LEFT_SCROLL_SWITCH, (ushort)CentreSurfaceDeviceIDs.ScrollLockforLeft },
                { CentreSurfaceDeviceIDs.RIGHT_SCROLL_SWITCH, (ushort)CentreSurfaceDeviceIDs.ScrollLockforRight },
            };
            foreach (ushort id in pages.Values)
            {
                dm.EntryPointMessage(new SurfaceSubscriptionMsg { DestHandle = dm.Handle, SurfaceSubscriberSvID = id, AudioSubscriberHandle = 1, AudioSubscriberSvID = (ushort)(600 + id) });
            }

            foreach (KeyValuePair<CentreSurfaceDeviceIDs, ushort> page in pages)
            {
                Assert.Contains(dm.SvMap[page.Key].SubscriberList, s => s.SubscriberHandle == 1 && s.SubscriberSvID == 600 + page.Value);
            }
        }
    }
}
