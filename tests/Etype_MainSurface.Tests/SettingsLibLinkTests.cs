using Galritra;
using Galritra.Messages;
using Galritra.Objects;
using Xunit;
using AudioDeviceIDs = Galritra.Objects.StateVariablesIds.StateVariableIDs.AudioDeviceIDs;

namespace Etype_MainSurface.Tests
{
    /// <summary>
    /// The settings library object, made as CreateSurfaceObjects makes it, is linked at the start
    /// (assignSettingsLib) to the audio rack's settings library command SV (XSettingsLibCmd, 563),
    /// both ways, under its own command SV (0).
    /// </summary>
    public class SettingsLibLinkTests
    {
        [Fact]
        public void The_settings_library_links_its_command_sv_to_the_racks_settings_library_command()
        {
            const ushort rack = 1;
            var surface = new LayerFaderSurface();
            var settings = new SettingsLibCtlObj(surface) { Handle = surface.currentHandle++, Name = "SettingsLib" };
            surface.ObjectHandleMap.Add(settings.Handle, settings);
            surface.ObjectNameMap.Add(settings.Name, settings);
            surface.EngineNames(Globals.STR_AudioRackName, rack);

            settings.Assignments();

            var link = Assert.IsType<AudioSubscriptionMsg>(Assert.Single(surface.ToEngine, m => m.DestHandle == rack));
            Assert.Equal((ushort)AudioDeviceIDs.XSettingsLibCmd, link.AudioSubscriberSvID);
            Assert.Equal((ushort)0, link.SurfaceSubscriberSvID);
            Assert.Contains(settings.getSV(0).SubscriberList, s => s.SubscriberHandle == rack && s.SubscriberSvID == (ushort)AudioDeviceIDs.XSettingsLibCmd);
        }
    }
}
