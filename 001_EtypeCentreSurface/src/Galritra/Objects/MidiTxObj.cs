/*
 * Sends MIDI messages. Each Transmit method builds an NAudio event with absolute time 0 from its
 * arguments and passes it to a MidiInterface created without a receive callback. The channel, note
 * and value arguments follow NAudio's MIDI ranges.
 */
using Galritra.Messages;
using CyneVex;
using Etype_CentreSurface;
using NAudio.Midi;

namespace Galritra.Objects
{
    class MidiTxObj : SurfaceObject
    {
        private MidiInterface midi;

        private CentreSurfaceDm MyDeviceManager { get; set; }

        public MidiTxObj(DeviceManager dm) : base(dm)
        {
            this.MyDeviceManager = (CentreSurfaceDm)dm;

            midi = new MidiInterface();
        }

        /// <summary>
        /// Sends an event already built by the caller, unchanged.
        /// </summary>
        public void TransmitMidiEvent(MidiEvent message)
        {
            midi.TransmitMidiEvent(message);
        }

        public void TransmitNoteOffMidiEvent(int channel, int note)
        {
            // Note-off is sent with velocity 0. NAudio numbers channels 1 to 16 and rejects any
            // other value.
            NoteEvent message = new NoteEvent(0, channel, MidiCommandCode.NoteOff, note, 0);
            midi.TransmitMidiEvent(message);
        }

        public void TransmitNoteOnMidiEvent(int channel, int note, int velocity, int duration)
        {
            // The duration is stored on the NAudio event as its note length; only the note-on
            // itself is passed to the interface here.
            NoteOnEvent message = new NoteOnEvent(0, channel, note, velocity, duration);
            midi.TransmitMidiEvent(message);
        }

        public void TransmitKeyAftertouchMidiEvent(int channel, int note, int pressure)
        {
            // Key aftertouch reuses NoteEvent, carrying the pressure in the velocity slot.
            NoteEvent message = new NoteEvent(0, channel, MidiCommandCode.KeyAfterTouch, note, pressure);
            midi.TransmitMidiEvent(message);
        }

        public void TransmitControlChangeMidiEvent(int channel, MidiController controller, int controllerValue)
        {
            ControlChangeEvent message = new ControlChangeEvent(0, channel, controller, controllerValue);
            midi.TransmitMidiEvent(message);
        }

        public void TransmitPatchChangeMidiEvent(int channel, int patchNumber)
        {
            PatchChangeEvent message = new PatchChangeEvent(0, channel, patchNumber);
            midi.TransmitMidiEvent(message);
        }

        public void TransmitChannelAftertouchMidiEvent(int channel, int afterTouchPressure)
        {
            ChannelAfterTouchEvent message = new ChannelAfterTouchEvent(0, channel, afterTouchPressure);
            midi.TransmitMidiEvent(message);
        }

        public void TransmitPitchWheelMidiEvent(int channel, int pitchWheel)
        {
            // MIDI pitch wheel values are 14-bit, from 0 to 16383, with 8192 as the centre
            // position.
            PitchWheelChangeEvent message = new PitchWheelChangeEvent(0, channel, pitchWheel);
            midi.TransmitMidiEvent(message);
        }

    }
}
