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

        /// <summary>
        /// No window at first; tests that need one set MyMainWindows. CreateSurfaceObjects builds
        /// the SVs the tests read.
        /// </summary>
        public TestMetersDm() : base(null)
        {
            DeviceServerID = Message.eServerIDs.RemoteMeters;
            ClientServer = new SurfaceClient { PipeName = "testsurface" };
            CreateSurfaceObjects();
        }

        /// <summary>
        /// Anything addressed to another server is kept in ToEngine. Messages for the device itself
        /// still go through the base class.
        /// </summary>
        public override int DmSendMessage(Message mess)
        {
            if (mess.DestServerID != DeviceServerID)
            {
                ToEngine.Add(mess);
                return 0;
            }
            return base.DmSendMessage(mess);
        }

        /// <summary>
        /// As if the engine had put a value on one of the device's SVs.
        /// </summary>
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
        private const int Channels = 32;

        public RemoteMetersDmTests()
        {
            // What GetConsoleSize sets from a licence of 32 channels and 48 buses with LRC, which
            // the device reads at its start.
            BaseObject.MaxInputChannels = Channels;
            BaseObject.MaxOutputChannels = 48;
            BaseObject.MaxMixChannels = 3;
            BaseObject.NumberOfExtraSlots = 5;
            // The window's thread has a dispatcher; the device hands the window its updates there.
            System.Windows.Threading.Dispatcher.CurrentDispatcher.GetType();
        }

        /// <summary>
        /// The level the engine sends for a meter (its flat number in the 48 console's map) at a
        /// pick-off (1 pre A, 2 pre B, 3 post).
        /// </summary>
        private static byte Level(int meter, int pickOff)
        {
            // The byte cast wraps past 255. For example, meter 131 post is 131 + 180 = 311, stored
            // as 55. Expected wraps the same way, so the comparisons still hold.
            return (byte)(meter + (60 * pickOff));
        }

        /// <summary>
        /// The engine's MeterData frame: a 16-byte header, then a pack of pre A, pre B, post, gate
        /// and comp for each of the first packs entries of the console's meter map.
        /// </summary>
        private static byte[] Frame(int packs)
        {
            // 16 header bytes plus 5 per pack: Frame(192) is 976 bytes.
            byte[] frame = new byte[16 + (5 * packs)];
            for (int idx = 0; idx < packs; idx++)
            {
                // Pack idx carries the levels of the meter the map puts at that position, which
                // need not be idx itself.
                int meter = Globals.meterMappingdataGetIpBufferOffset(idx);
                for (int pickOff = 1; pickOff <= 3; pickOff++)
                    frame[16 + (5 * idx) + pickOff - 1] = Level(meter, pickOff);
                // Gate and comp are filler; the asserts only read the three pick-offs.
                frame[16 + (5 * idx) + 3] = 0xEE;
                frame[16 + (5 * idx) + 4] = 0xEE;
            }
            return frame;
        }

        private static byte[] Expected(int firstMeter, int count, int pickOff)
        {
            return Enumerable.Range(firstMeter, count).Select(m => Level(m, pickOff)).ToArray();
        }

        /// <summary>
        /// The window without its WPF parts: what the device's callbacks read and write of it.
        /// </summary>
        private static MainWindow Window(int source, bool inputs)
        {
            // Skipping the constructor means no WPF window is built. Every field the device
            // touches has to be set here, and the four meter lists are non-public, so they are set
            // by reflection.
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

            // 192 packs cover the whole map, up to the monitors at 179 to 183.
            dm.EnginePuts(StateVariableIDs.TestSurfaceDeviceIDs.MeterData, Frame(192));

            // Channels 1 to 32 are flat meters 0 to 31; LCR are 128 to 130, the monitors 179 to 183.
            Assert.Equal(Expected(0, Channels, 3), dm.MeterValues);
            Assert.Equal(Expected(128, 3, 3), dm.MonitorLR1.Take(3));
            Assert.Equal(Expected(179, 5, 3), dm.MonitorLR2);
        }

        /// <summary>
        /// The source picks the pick-off in both modes. Inputs mode reads channels from flat meter
        /// 0, outputs mode reads buses from 131.
        /// </summary>
        [Theory]
        [InlineData(1, true, 0)]
        [InlineData(2, true, 0)]
        [InlineData(1, false, 131)]
        [InlineData(3, false, 131)]
        public void TheWindowsPickOffAndModeChooseTheLevels(int source, bool inputs, int firstMeter)
        {
            TestMetersDm dm = new TestMetersDm { MyMainWindows = Window(source, inputs) };

            dm.EnginePuts(StateVariableIDs.TestSurfaceDeviceIDs.MeterData, Frame(192));

            // Buses 1 to 32 are flat meters 131 to 162 (OutputMetersA).
            Assert.Equal(Expected(firstMeter, Channels, source), dm.MeterValues);
        }

        [Fact]
        public void AShortFrameGivesTheMetersItHolds()
        {
            TestMetersDm dm = new TestMetersDm();
            // The full frame goes first, so meters left out of the short frame can be seen to
            // change.
            dm.EnginePuts(StateVariableIDs.TestSurfaceDeviceIDs.MeterData, Frame(192));

            // The first group of the map (channels 1 to 8, LCR, first monitor) and a cut pack.
            dm.EnginePuts(StateVariableIDs.TestSurfaceDeviceIDs.MeterData, Frame(13).Take(16 + 60 + 3).ToArray());

            // Meters the short frame does not cover fall to 0 instead of keeping the full frame's
            // levels.
            Assert.Equal(Expected(0, 8, 3), dm.MeterValues.Take(8));
            Assert.All(dm.MeterValues.Skip(8), level => Assert.Equal(0, level));
            Assert.Equal(Expected(128, 3, 3), dm.MonitorLR1.Take(3));
            Assert.Equal(new[] { Level(179, 3), (byte)0 }, dm.MonitorLR2.Take(2));

            // A header-only frame changes nothing: the levels from the short frame stay.
            dm.EnginePuts(StateVariableIDs.TestSurfaceDeviceIDs.MeterData, new byte[16]);

            Assert.Equal(Expected(0, 8, 3), dm.MeterValues.Take(8));
        }

        [Fact]
        public void CueMarkersFromTheEngineFlagOneCueEach()
        {
            MainWindow window = Window(3, true);
            for (int i = 1; i <= 4; i++)
                window.CueNames.Add(new CueName("Cue " + i, false, i, false, false));
            TestMetersDm dm = new TestMetersDm { MyMainWindows = window };

            // A marker value is a 0-based position in CueNames, not a cue number. The later
            // current marker, 3, leaves only the fourth cue flagged.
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

            // A cue list load from the engine empties the list the window already shows.
            dm.EnginePuts(StateVariableIDs.TestSurfaceDeviceIDs.LoadCueRemoteCall, new byte[] { 0 });

            Assert.Empty(window.CueNames);
        }

        [Fact]
        public void TheAudioRackStartsTheLinksToTheAudioDevice()
        {
            TestMetersDm dm = new TestMetersDm();

            // The engine naming the audio rack activates the system assignment. That subscribes
            // the device's MeterData to the audio device's MeterData.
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
            // The window sets GoNext and notifies, and the device sends that to the engine as
            // NextCueRemoteCall.
            dm.SvMap.TryGetValue(StateVariableIDs.TestSurfaceDeviceIDs.GoNext, out sv);
            ((StateVarsSwitch)sv).Data = 1;
            sv.NotifySubscriber();

            DataMsg sent = Assert.IsType<DataMsg>(dm.ToEngine.Single());
            Assert.Equal((ushort)StateVariableIDs.AudioDeviceIDs.NextCueRemoteCall, sent.SvParamID);
            Assert.Equal(new byte[] { 1 }, sent.DataBlock);
        }

        [Fact]
        public void WhatTheWindowOnlyReadsIsNotSentBack()
        {
            TestMetersDm dm = new TestMetersDm();
            dm.EntryPointMessage(new AudioObjectAckMsg
            {
                ObjectName = Globals.STR_AudioRackName, ObjectHandle = 7, DestHandle = dm.Handle, DestServerID = dm.DeviceServerID
            });
            // Notifying these two SVs, as the window's buttons do, must put nothing on the pipe.
            // They only carry what the engine sends.
            dm.EnginePuts(StateVariableIDs.TestSurfaceDeviceIDs.NumberOfOutputBuses, new byte[] { 24 });
            dm.ToEngine.Clear();

            // What the window's Inputs and Outputs buttons do.
            dm.NumberOfOutputBuses.Data = 0;
            dm.NumberOfOutputBuses.NotifySubscriber();
            dm.EnginePuts(StateVariableIDs.TestSurfaceDeviceIDs.MeterData, Frame(192));
            dm.MeterData.NotifySubscriber();

            Assert.Empty(dm.ToEngine);
        }

        [Fact]
        public void ALostPipeTriggersTheDisconnect()
        {
            TestMetersDm dm = new TestMetersDm();
            List<string> raised = new List<string>();
            dm.PropertyChanged += (s, e) => raised.Add(e.PropertyName);

            // A lost pipe raises exactly one PropertyChanged, named TriggerDisconnect.
            dm.DisconnectedPipeServerName("ECOMIXER01");

            Assert.Equal(new[] { "TriggerDisconnect" }, raised);
        }
    }
}
