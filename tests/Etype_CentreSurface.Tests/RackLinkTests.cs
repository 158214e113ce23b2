using System.Linq;
using EcoIndependentWindows;
using Galritra.Messages;
using Galritra.Objects;
using Xunit;
using AudioDeviceIDs = Galritra.Objects.StateVariablesIds.StateVariableIDs.AudioDeviceIDs;
using AutomationCtrIds = Galritra.Objects.StateVariableAuto.StateVariableAutoIDs.AutomationCtrIds;
using MonitorSurfaceCtrlIDs = Galritra.Objects.StateVariablesIds.StateVariableIDs.MonitorSurfaceCtrlIDs;

namespace Etype_CentreSurface.Tests
{
    [Collection("CentreSurfaceDm")]
    public class RackLinkTests
    {
        /// <summary>
        /// The centre's VCA and mute-group windows send to AssignVCA at their bases (VCA_WND_CLOSE,
        /// ClearAllMuteGroups) plus 1 to pick a group, plus 0 to toggle a channel in it and plus 2
        /// to reset it.
        /// </summary>
        [Fact]
        public void The_centre_setup_windows_presses_write_the_groups_svs()
        {
            AssignVCAObjIW vca = (AssignVCAObjIW)CentreSurfaceDmTests.Device().ObjectNameMap["AssignVCA"];
            vca.SetupModeType = AssignVCAObjIW.WindowsModes.VcaSetup;
            vca.HardwareEvent(new byte[] { 2, 0 }, (BaseObject.HardwareEventIds)((ushort)BaseObject.HardwareEventIds.VCA_WND_CLOSE + 1));
            vca.HardwareEvent(new byte[] { 5, 0 }, BaseObject.HardwareEventIds.VCA_WND_CLOSE);
            vca.SetupModeType = AssignVCAObjIW.WindowsModes.MuteGroupSetup;
            vca.HardwareEvent(new byte[] { 4, 0 }, (BaseObject.HardwareEventIds)((ushort)BaseObject.HardwareEventIds.ClearAllMuteGroups + 2));

            Assert.Equal(5, ((StateVarsSwitch)vca.GetSV(AssignVCAObjIW.AssignVCASvIds.VCASetup3)).Data);
            Assert.Equal(4, ((StateVarsSwitch)vca.GetSV(AssignVCAObjIW.AssignVCASvIds.MuteReset5)).Data);
        }

        /// <summary>
        /// After the engine names the rack (AudioRack, handle 1 in CentreStart), the monitor
        /// object's links to "Audio Rack" reach the rack: its Menu key's SV reports to the rack's
        /// MenuSwitch SV, and the settings library's command SV to the rack's XSettingsLibCmd.
        /// </summary>
        [Fact]
        public void The_starts_rack_links_reach_the_racks_handle_and_svs()
        {
            CentreSurfaceDm dm = CentreStart.Started();
            StateVars menu = dm.MonitorControllerProperty.SvMap[MonitorSurfaceCtrlIDs.MenuSwitch];
            StateVars settings = ((SurfaceObject)dm.ObjectNameMap["SettingsLibObj"]).getSV(1);

            Assert.Contains(menu.SubscriberList, s => s.SubscriberHandle == 1 && s.SubscriberSvID == (ushort)AudioDeviceIDs.MenuSwitch);
            Assert.Contains(settings.SubscriberList, s => s.SubscriberHandle == 1 && s.SubscriberSvID == (ushort)AudioDeviceIDs.XSettingsLibCmd);
        }

        /// <summary>
        /// The engine's touch-screen SV (9) is the one the automation controller registers its
        /// handler under: it holds the value, and the handler lights the Store key as the screen
        /// shows a store.
        /// </summary>
        [Fact]
        public void The_engines_touch_screen_sv_runs_its_handler()
        {
            CentreSurfaceDm dm = CentreStart.Started();
            SwitchObj store = (SwitchObj)dm.ObjectNameMap[BaseObject.AutomationControlNames[3]];
            bool shown = dm.CentreScreenStatus.Store;
            try
            {
                dm.CentreScreenStatus.Store = true;
                using (new CentreStart.Harness())
                {
                    dm.AutomationController.EntryPointMessage(new DataMsg
                    {
                        MessageType = Message.eMsgType.DataMsg,
                        DestHandle = dm.AutomationController.CentreTouchScreenHandle,
                        SvParamID = (ushort)AutomationCtrIds.CentreTouchScreen,
                        DataBlock = new byte[] { 1 }
                    });
                }

                Assert.Equal(1, ((StateVarsSwitch)dm.AutomationController.getSV((ushort)AutomationCtrIds.CentreTouchScreen)).Data);
                Assert.Equal(1, store.getSwitchStatus());
            }
            finally
            {
                dm.CentreScreenStatus.Store = shown;
            }
        }
    }
}
