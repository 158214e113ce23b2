using System.Collections.Generic;
using System.Linq;
using Galritra;
using Galritra.Messages;
using Galritra.Objects;
using Xunit;
using AudioIds = Galritra.Objects.StateVariablesIds.StateVariableIDs.AudioDeviceIDs;

namespace EcoIndependentWindows.Tests
{
    /// <summary>
    /// The setup windows' surface objects, made and linked to the audio rack as the centre surface
    /// does it (AddObject with the next handle, then CreateAssignementSet...), and driven the way
    /// their windows drive them. What they compute is seen in what they send to the rack.
    /// </summary>
    public class SetupObjectsTests
    {
        /// <summary>
        /// Sets the channel count, and so the size of the 128-byte solo safe selection below.
        /// </summary>
        static SetupObjectsTests()
        {
            // read from the console type at the programs' start
            BaseObject.MaxInputChannels = 128;
        }

        private static T Linked<T>(TestCentre centre, T obj, string name) where T : SurfaceObject
        {
            // Handles come from the centre in sequence, as AddObject gives them.
            obj.Handle = centre.CurrentHandle++;
            obj.Name = name;
            return centre.Add(obj);
        }

        private static DataMsg Single(TestCentre centre)
        {
            // Fails on no message as well as on more than one.
            return Assert.Single(centre.TakeRackData());
        }

        [Fact]
        public void Bus_setup_changes_reach_the_racks_bus_variables_for_the_right_bus_and_pair()
        {
            TestCentre centre = new TestCentre();
            BusesSetupObjIW buses = Linked(centre, new BusesSetupObjIW(centre), "BusesSetup");
            buses.CreateAssignementSetForBusesSetup(buses.Name);
            // Drops what setting up sent, so each check sees only the change it made.
            centre.TakeRackData();

            // buses 3 and 4 share the second stereo switch
            buses.SetBusStereoMode(4, true);
            DataMsg stereo = Single(centre);
            // Bus 4 is in pair (3,4), the second, so the offset from BusA is (4 - 1) / 2 = 1.
            Assert.Equal((ushort)AudioIds.BusA_WidthMode + 1, stereo.SvParamID);
            Assert.Equal(1, stereo.DataBlock[0]);

            buses.SetBusControlMode(3, true, 2);
            DataMsg mode = Single(centre);
            // Bus 3 gives offset 2 (bus - 1); the data is the mode itself.
            Assert.Equal((ushort)AudioIds.BusA_LeftControlMode + 2, mode.SvParamID);
            Assert.Equal(2, mode.DataBlock[0]);

            // the pick-off point (post/pre) of bus 2
            buses.SetBusPostPreMode(2, false, 3);
            DataMsg pick = Single(centre);
            // Bus 2 gives offset 1; the data byte is the pick-off point, 3.
            Assert.Equal((ushort)AudioIds.BusA_LeftSource + 1, pick.SvParamID);
            Assert.Equal(3, pick.DataBlock[0]);

            // the window passes -1 while no mode is chosen: nothing is sent
            buses.SetBusControlMode(3, true, -1);
            buses.SetBusPostPreMode(2, false, -1);
            Assert.Empty(centre.TakeRackData());
        }

        [Fact]
        public void The_solo_safe_selection_goes_to_the_racks_solo_safe_block_as_one_byte_a_channel()
        {
            TestCentre centre = new TestCentre();
            SoloSafeObjW solo = Linked(centre, new SoloSafeObjW(centre), "SoloSafe");
            solo.CreateAssignementSetForChannelsSetup(solo.Name);
            centre.TakeRackData();

            byte[] selection = new byte[BaseObject.MaxInputChannels];
            selection[0] = 1;
            selection[5] = 1;
            solo.SoloSafeDataChanged(selection);

            DataMsg sent = Single(centre);
            Assert.Equal((ushort)AudioIds.SoloSafeData, sent.SvParamID);
            // The whole 128-byte selection goes as is: channels 1 and 6 are set at indexes 0 and
            // 5.
            Assert.Equal(selection, sent.DataBlock);
        }

        [Fact]
        public void A_channel_pair_mode_from_the_rack_lands_on_the_selectors_pair_and_unknown_ids_are_dropped()
        {
            TestCentre centre = new TestCentre();
            ChannelSelectorObjW selector = Linked(centre, new ChannelSelectorObjW(centre), "ChannelSelector");

            // pair 3 (channels 5 and 6) becomes stereo
            centre.DmSendMessage(new DataMsg
            {
                DestServerID = centre.DeviceServerID, DestHandle = selector.Handle,
                SvParamID = (ushort)ChannelSelectorObjW.ChannelsSvIds.IpChannelMode_001_002 + 2,
                SourceServerID = Message.eServerIDs.AudioServeID, SrcHandle = TestCentre.RackHandle,
                DataBlock = new byte[] { 2 }
            });
            Assert.Equal(2, ((StateVarsSwitch)selector.getSV((ushort)ChannelSelectorObjW.ChannelsSvIds.IpChannelMode_001_002 + 2)).Data);
            // The neighbouring pair is untouched and stays 0.
            Assert.Equal(0, ((StateVarsSwitch)selector.getSV((ushort)ChannelSelectorObjW.ChannelsSvIds.IpChannelMode_001_002 + 1)).Data);

            // an id the selector does not hold is logged, not thrown
            centre.DmSendMessage(new DataMsg
            {
                DestServerID = centre.DeviceServerID, DestHandle = selector.Handle, SvParamID = 400,
                SourceServerID = Message.eServerIDs.AudioServeID, SrcHandle = TestCentre.RackHandle,
                DataBlock = new byte[] { 1 }
            });
            // No state variable is made for the unknown id.
            Assert.Null(selector.getSV(400));
        }

        [Fact]
        public void A_vca_setup_write_goes_to_that_vcas_controller_cut_to_a_byte()
        {
            TestCentre centre = new TestCentre();
            AssignVCAObjIW vca = Linked(centre, new AssignVCAObjIW(centre), "AssignVCA");
            vca.SetupModeType = AssignVCAObjIW.WindowsModes.VcaSetup;
            // 63 is given to VCA 3's controller by the ack below, which comes before the
            // assignment set is made.
            const ushort Vca3 = 63;
            centre.DmSendMessage(new AudioObjectAckMsg
            {
                ObjectName = BaseObject.VcaControllerNames[3], ObjectHandle = Vca3,
                DestHandle = centre.Handle, DestServerID = centre.DeviceServerID
            });
            vca.CreateAssignementSetForVCAObj(vca.Name);
            centre.ToEngine.Clear();

            // Index 2 reaches the controller acked under VcaControllerNames[3].
            vca.UpdateValue_VCA(2, 300);

            DataMsg sent = Assert.Single(centre.ToEngine.OfType<DataMsg>());
            Assert.Equal(Vca3, sent.DestHandle);
            Assert.Equal((ushort)11, sent.SvParamID);
            // Only the low byte goes: 300 & 0xFF = 44.
            Assert.Equal((byte)(300 & 0xFF), sent.DataBlock[0]);
        }
    }
}
