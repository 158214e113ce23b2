using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;
using CyneVex;
using Galritra.Messages;
using Galritra.Objects;
using HarmonyLib;
using LorroFen.Model;
using Xunit;

namespace Etype_CentreSurface.Tests
{
    [Collection("CentreSurfaceDm")]
    public class HardwareEventTests
    {
        /// <summary>
        /// The engine's remote "next cue" call (first-commit id 89) presses the automation
        /// controller's Next switch, the one AddHardwareEventsIn maps the Next key under.
        /// </summary>
        [Fact]
        public void A_remote_next_cue_call_presses_the_next_switch()
        {
            // The start maps the keys (AddHardwareEventsIn) and lifts the boot lock.
            CentreSurfaceDm dm = CentreStart.Started();
            SwitchObj next = (SwitchObj)dm.ObjectNameMap[BaseObject.AutomationControlNames[5]];
            next.setSwitchMode((byte)SwitchObj.SwitchModes.Momentary);
            using (new CentreStart.Harness())
            {
                dm.EntryPointMessage(new DataMsg
                {
                    MessageType = Message.eMsgType.e_DM_HW_SVITCH_DATA,
                    DestHandle = dm.Handle,
                    SvParamID = 89,
                    DataBlock = new byte[] { 1 }
                });
            }

            Assert.Equal(1, next.getSwitchStatus());
        }

        private static readonly List<int> Pitches = new List<int>();

        private static void Pitch(int pitchWheel) => Pitches.Add(pitchWheel);

        /// <summary>
        /// A cue's MIDI pitch bend at the wheel's centre (7-bit data bytes 0x40 and 0x00, the high
        /// one first) goes out as 8192, the 14-bit centre. (The MIDI device, opened through winmm,
        /// is missing under Mono: the transmitter has no output, as with no MIDI interface fitted.)
        /// </summary>
        [Fact]
        public void A_cues_centre_pitch_bend_goes_out_at_the_wheels_centre()
        {
            CentreSurfaceDm dm = CentreSurfaceDmTests.Device();
            FieldInfo field = typeof(CentreSurfaceDm).GetField("MidiTransmitter", BindingFlags.NonPublic | BindingFlags.Instance);
            object transmitter = field.GetValue(dm);
            object noDevice = FormatterServices.GetUninitializedObject(field.FieldType);
            field.FieldType.GetField("midi", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(noDevice, FormatterServices.GetUninitializedObject(typeof(MidiInterface)));
            Harmony tap = new Harmony("HardwareEventTests.Pitch");
            tap.Patch(field.FieldType.GetMethod("TransmitPitchWheelMidiEvent"), new HarmonyMethod(typeof(HardwareEventTests).GetMethod(nameof(Pitch), BindingFlags.NonPublic | BindingFlags.Static)));
            try
            {
                field.SetValue(dm, noDevice);
                Pitches.Clear();
                dm.SendMidiEvents(new List<CueEvent> { new CueEvent { Code = 0xE0, ChannelNo = 1, Parameter1 = 0x40, Parameter2 = 0x00 } });
            }
            finally
            {
                tap.UnpatchAll("HardwareEventTests.Pitch");
                field.SetValue(dm, transmitter);
            }

            Assert.Equal(new[] { 8192 }, Pitches);
        }
    }
}
