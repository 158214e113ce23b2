using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;
using CyneVex;
using NAudio.Midi;
using Xunit;

namespace CyneVex.Tests
{
    public class MidiInterfaceTests
    {
        /// <summary>
        /// The receiver constructor opens the "Ecomix Midi Interface" device (winmm, Windows only)
        /// and hooks MidiInputMessageReceived to its MessageReceived event. Here the interface is
        /// made without a device and the handler is given the messages the device would raise.
        /// </summary>
        [Fact]
        public void Received_messages_reach_the_receiver_as_raw_bytes_without_active_sensing()
        {
            List<MidiEvent> events = new List<MidiEvent>();
            List<byte[]> raws = new List<byte[]>();
            MidiInterface midi = (MidiInterface)FormatterServices.GetUninitializedObject(typeof(MidiInterface));
            typeof(MidiInterface).GetField("ReceiverCallback", BindingFlags.Instance | BindingFlags.NonPublic)
                .SetValue(midi, new MidiInterface.MidiReceiverCallback((ev, raw) => { events.Add(ev); raws.Add(raw); }));
            MethodInfo received = typeof(MidiInterface).GetMethod("MidiInputMessageReceived", BindingFlags.Instance | BindingFlags.NonPublic);

            received.Invoke(midi, new object[] { null, new MidiInMessageEventArgs(0xFE, 0) });          // active sensing
            received.Invoke(midi, new object[] { null, new MidiInMessageEventArgs(0x00403C91, 10) });   // note on, channel 2, note 60, velocity 64

            Assert.Single(events);
            Assert.Equal(MidiCommandCode.NoteOn, events[0].CommandCode);
            Assert.Equal(2, events[0].Channel);
            Assert.Equal(new byte[] { 0x91, 0x3C, 0x40, 0x00 }, raws[0]);
        }
    }
}
