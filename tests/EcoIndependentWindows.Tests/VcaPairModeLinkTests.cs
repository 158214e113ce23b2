using System.Linq;
using Galritra.Messages;
using Galritra.Objects;
using Xunit;
using AudioIds = Galritra.Objects.StateVariablesIds.StateVariableIDs.AudioDeviceIDs;

namespace EcoIndependentWindows.Tests
{
    public class VcaPairModeLinkTests
    {
        [Fact]
        public void The_vca_setup_takes_each_channel_pairs_mode_from_the_racks_pair_mode()
        {
            // BaseObject.MaxInputChannels is static and shared by every test, so it is set before
            // the VCA object and its assignment set are made.
            BaseObject.MaxInputChannels = 128;
            TestCentre centre = new TestCentre();
            AssignVCAObjIW vca = new AssignVCAObjIW(centre) { Handle = centre.CurrentHandle++, Name = "AssignVCA" };
            centre.Add(vca);
            vca.SetupModeType = AssignVCAObjIW.WindowsModes.VcaSetup;

            vca.CreateAssignementSetForVCAObj(vca.Name);

            // pair 3 (channels 5 and 6), as the channel setup and selector objects link it
            AudioSubscriptionMsg link = Assert.Single(centre.ToEngine.OfType<AudioSubscriptionMsg>(),
                m => m.SurfaceSubscriberSvID == (ushort)AssignVCAObjIW.AssignVCASvIds.IpChannelMode_005_006);
            // The pair 3 mode link goes to the rack, and on the rack side it uses the audio
            // device's own pair 3 mode id.
            Assert.Equal(TestCentre.RackHandle, link.DestHandle);
            Assert.Equal((ushort)AudioIds.IpChannelMode_005_006, link.AudioSubscriberSvID);
        }
    }
}
