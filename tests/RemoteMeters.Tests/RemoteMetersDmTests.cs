using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using Galritra;
using Galritra.Messages;
using Galritra.Objects;
using Galritra.Objects.StateVariablesIds;
using RemoteMeters;
using Xunit;

namespace RemoteMeters.Tests
{
    /// <summary>
    /// The remote meters device as the window sets it up, with what it sends to the engine kept in
    /// ToEngine instead of the pipe.
    /// </summary>
    internal sealed class TestMetersDm : RemoteMetersDm
    {
        public readonly List<Message> ToEngine = new List<Message>();

        public TestMetersDm() : base(null)
        {
            DeviceServerID = Message.eServerIDs.RemoteMeters;
            ClientServer = new SurfaceClient { PipeName = "testsurface" };
            CreateSurfaceObjects();
        }

        public override int DmSendMessage(Message mess)
        {
            if (mess.DestServerID != DeviceServerID)
            {
                ToEngine.Add(mess);
                return 0;
            }
            return base.DmSendMessage(mess);
        }

        public void EnginePuts(StateVariableIDs.TestSurfaceDeviceIDs sv, byte[] data)
        {
            EntryPointMessage(new DataMsg(Message.eMsgType.PUT_SV_VALUE_MSG)
            {
                DestHandle = Handle, DestServerID = DeviceServerID, SvParamID = (ushort)sv, DataBlock = data
            });
        }
    }

    public class RemoteMetersDmTests
    {
        private const int Channels = 128;

        public RemoteMetersDmTests()
        {
            BaseObject.MaxInputChannels = Channels;
            // The window's thread has a dispatcher; the device hands the window its updates there.
            System.Windows.Threading.Dispatcher.CurrentDispatcher.GetType();
        }

        /// <summary>
        /// A frame whose pre fader, insert, post fader and bus blocks hold 1, 2, 3 and 4 at every
        /// channel but the first, which holds its channel number, followed by the monitor levels.
        /// </summary>
        private static byte[] Frame()
        {
            byte[] frame = new byte[4 * Channels + 8];
            for (int block = 0; block < 4; block++)
            {
                for (int ch = 0; ch < Channels; ch++)
                    frame[block * Channels + ch] = (byte)(block + 1);
                frame[block * Channels] = (byte)(10 * (block + 1));
            }
            for (int i = 0; i < 8; i++)
                frame[4 * Channels + i] = (byte)(200 + i);
            return frame;
        }

        /// <summary>
        /// The window without its WPF parts: what the device's callbacks read and write of it.
        /// </summary>
        private static MainWindow Window(int source, bool inputs)
        {
            MainWindow window = (MainWindow)FormatterServices.GetUninitializedObject(typeof(MainWindow));
            foreach (string list in new[] { "RemoteMetersList", "RemoteMetersListOutput", "RemoteMetersLR1List", "RemoteMetersLR2List" })
                typeof(MainWindow).GetField(list, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(window, new ArrayList());
            window.SourceForMeters = source;
            window.InputChannelsMode = inputs;
            window.CueNames = new ObservableCollection<CueName>();
            return window;
        }

        [Fact]
        public void MeterFrameGivesThePostFaderChannelsAndMonitorLevels()
        {
            TestMetersDm dm = new TestMetersDm();

            dm.EnginePuts(StateVariableIDs.TestSurfaceDeviceIDs.MeterData, Frame());

            Assert.Equal(Channels, dm.MeterValues.Length);
            Assert.Equal(30, dm.MeterValues[0]);
            Assert.Equal(3, dm.MeterValues[Channels - 1]);
            Assert.Equal(new byte[] { 200, 201, 202, 203, 204 }, dm.MonitorLR1);
            Assert.Equal(new byte[] { 205, 206, 207 }, dm.MonitorLR2);
        }

        [Theory]
        [InlineData(1, true, 10)]
        [InlineData(2, true, 20)]
        [InlineData(3, false, 40)]
        public void TheWindowsPickOffAndModeChooseTheBlock(int source, bool inputs, byte first)
        {
            TestMetersDm dm = new TestMetersDm { MyMainWindows = Window(source, inputs) };

            dm.EnginePuts(StateVariableIDs.TestSurfaceDeviceIDs.MeterData, Frame());

            Assert.Equal(first, dm.MeterValues[0]);
        }

        [Fact]
        public void AShortFrameIsDropped()
        {
            TestMetersDm dm = new TestMetersDm();
            dm.EnginePuts(StateVariableIDs.TestSurfaceDeviceIDs.MeterData, Frame());

            dm.EnginePuts(StateVariableIDs.TestSurfaceDeviceIDs.MeterData, new byte[4 * Channels]);

            Assert.Equal(30, dm.MeterValues[0]);
        }

        [Fact]
        public void CueMarkersFromTheEngineFlagOneCueEach()
        {
            MainWindow window = Window(3, true);
            for (int i = 1; i <= 4; i++)
                window.CueNames.Add(new CueName("Cue " + i, false, i, false, false));
            TestMetersDm dm = new TestMetersDm { MyMainWindows = window };

            dm.EnginePuts(StateVariableIDs.TestSurfaceDeviceIDs.IsCurrentRemoteCall, new byte[] { 1 });
            dm.EnginePuts(StateVariableIDs.TestSurfaceDeviceIDs.IsNextRemoteCall, new byte[] { 2 });
            dm.EnginePuts(StateVariableIDs.TestSurfaceDeviceIDs.IsLastRemoteCall, new byte[] { 0 });
            dm.EnginePuts(StateVariableIDs.TestSurfaceDeviceIDs.IsCurrentRemoteCall, new byte[] { 3 });

            Assert.Equal(new[] { false, false, false, true }, window.CueNames.Select(c => c.CCurrent));
            Assert.Equal(new[] { false, false, true, false }, window.CueNames.Select(c => c.CIsNext));
            Assert.Equal(new[] { true, false, false, false }, window.CueNames.Select(c => c.CIsLast));
        }

        [Fact]
        public void ANewCueListFromTheEngineClearsTheOldOne()
        {
            MainWindow window = Window(3, true);
            window.CueNames.Add(new CueName("Old", false, 1, false, false));
            TestMetersDm dm = new TestMetersDm { MyMainWindows = window };

            dm.EnginePuts(StateVariableIDs.TestSurfaceDeviceIDs.LoadCueRemoteCall, new byte[] { 0 });

            Assert.Empty(window.CueNames);
        }

        [Fact]
        public void TheAudioRackStartsTheLinksToTheAudioDevice()
        {
            TestMetersDm dm = new TestMetersDm();

            dm.EntryPointMessage(new AudioObjectAckMsg
            {
                ObjectName = Globals.STR_AudioRackName, ObjectHandle = 7, DestHandle = dm.Handle, DestServerID = dm.DeviceServerID
            });

            Assert.True(dm.SystemAssignment.Active);
            AudioSubscriptionMsg meters = dm.ToEngine.OfType<AudioSubscriptionMsg>()
                .Single(m => m.SurfaceSubscriberSvID == (ushort)StateVariableIDs.TestSurfaceDeviceIDs.MeterData);
            Assert.Equal((ushort)StateVariableIDs.AudioDeviceIDs.MeterData, meters.AudioSubscriberSvID);
            Assert.Equal(dm.Handle, meters.SurfaceSubscriberHandle);
        }

        [Fact]
        public void NextClickGoesToTheEngineCueOnceTheRackRuns()
        {
            TestMetersDm dm = new TestMetersDm();
            dm.EntryPointMessage(new AudioObjectAckMsg
            {
                ObjectName = Globals.STR_AudioRackName, ObjectHandle = 7, DestHandle = dm.Handle, DestServerID = dm.DeviceServerID
            });
            dm.ToEngine.Clear();

            // What the window's Next button does.
            StateVars sv;
            dm.SvMap.TryGetValue(StateVariableIDs.TestSurfaceDeviceIDs.GoNext, out sv);
            ((StateVarsSwitch)sv).Data = 1;
            sv.NotifySubscriber();

            DataMsg sent = Assert.IsType<DataMsg>(dm.ToEngine.Single());
            Assert.Equal((ushort)StateVariableIDs.AudioDeviceIDs.NextCueRemoteCall, sent.SvParamID);
            Assert.Equal(new byte[] { 1 }, sent.DataBlock);
        }

        [Fact]
        public void ALostPipeTriggersTheDisconnect()
        {
            TestMetersDm dm = new TestMetersDm();
            List<string> raised = new List<string>();
            dm.PropertyChanged += (s, e) => raised.Add(e.PropertyName);

            dm.DisconnectedPipeServerName("ECOMIXER01");

            Assert.Equal(new[] { "TriggerDisconnect" }, raised);
        }
    }
}
