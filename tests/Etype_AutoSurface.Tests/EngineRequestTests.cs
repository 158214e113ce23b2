using System.Linq;
using Etype_AutoSurface.ViewModel;
using Galritra.Messages;
using Xunit;
using AudioDeviceIDs = Galritra.Objects.StateVariablesIds.StateVariableIDs.AudioDeviceIDs;
using AutoSurfaceDeviceIDs = Galritra.Objects.StateVariablesIds.StateVariableIDs.AutoSurfaceDeviceIDs;

namespace Etype_AutoSurface.Tests
{
    /// <summary>
    /// What the surface asks of the engine, and the engine's view switches, through the device's own
    /// start (the harness of EnginePanelCommandTests).
    /// </summary>
    public partial class EnginePanelCommandTests
    {
        /// <summary>
        /// The engine links the surface's request SVs to its own of the same name, as it links the
        /// other command SVs the surface does not link itself.
        /// </summary>
        private void EngineLinks(params AutoSurfaceDeviceIDs[] ids)
        {
            foreach (AutoSurfaceDeviceIDs id in ids)
            {
                AudioDeviceIDs engineSv = (AudioDeviceIDs)System.Enum.Parse(typeof(AudioDeviceIDs), id.ToString());
                dm.EntryPointMessage(new SurfaceSubscriptionMsg
                {
                    DestHandle = dm.Handle, SurfaceSubscriberSvID = (ushort)id,
                    AudioSubscriberSvID = (ushort)engineSv, AudioSubscriberHandle = rack.Handle, AudioServerID = dm.DeviceServerID
                });
            }
        }

        [Fact]
        public void TheCueSelectorAsksForItsShowsCuesOnTheCueDataRequestNotOnTheShowsListRequest()
        {
            PanelOf<CueSelectorPanel>("_Instance");
            EngineLinks(AutoSurfaceDeviceIDs.CmdCueListProject, AutoSurfaceDeviceIDs.CmdRequestCueData);
            rack.Put(dm, AudioDeviceIDs.ProjectActiveName, null, "Tour");
            rack.Put(dm, AudioDeviceIDs.ShowActiveName, null, "Night");

            rack.Put(dm, AudioDeviceIDs.CmdSelectCueRippleCues, new byte[] { 1 });

            // "project,show" is what the centre's cue-data handler splits; its shows-list handler
            // takes a project name alone.
            Assert.Equal("Tour,Night", rack.On(AudioDeviceIDs.CmdRequestCueData).Single().DataString);
            Assert.Empty(rack.On(AudioDeviceIDs.CmdCueListProject));
        }

        [Fact]
        public void TheEnginesSwitchToProjectsTakesTheEditorBackToTheProjectList()
        {
            AutomationVM editor = AutomationVM.Factory();
            rack.Put(dm, AudioDeviceIDs.CmdSwitchToShowsPanel, new byte[] { 1 });
            Assert.Equal(AutomationVM.EditListView.VIEW_SHOWS, editor.CurrentView);

            rack.Put(dm, AudioDeviceIDs.CmdSwitchToProjectPanel, new byte[] { 1 });

            Assert.Equal(AutomationVM.EditListView.VIEW_PROJECTS, editor.CurrentView);
            Assert.Equal(new byte[] { 0 }, rack.On(AudioDeviceIDs.CmdSwitchToProjectPanel).Single().DataBlock);
        }

        /// <summary>
        /// The automation links whose engine SV no first-commit table names (the old list and name
        /// SVs) reach none of the engine's user options (the mute-group options start at 31).
        /// </summary>
        [Fact]
        public void TheAutomationLinksNameNoEngineUserOption()
        {
            Assert.DoesNotContain(rack.Subscriptions, s => s.AudioSubscriberSvID >= (ushort)AudioDeviceIDs.UserOption_MuteGroup1 && s.AudioSubscriberSvID <= (ushort)AudioDeviceIDs.RightSet1);
        }
    }
}
