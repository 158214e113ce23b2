/*
 * Sends MIDI messages through a MidiInterface that is built without a receive callback. Each
 * specific Transmit method builds the matching NAudio event at absolute time 0 from its channel
 * and data values and sends it at once; TransmitMidiEvent sends an event the caller has already
 * built. NAudio numbers channels 1 to 16.
 */
using CyneVex;
using NAudio.Midi;
using Etype_CentreSurface;

namespace Galritra.Objects
{
    class MidiTxObj : SurfaceObject
    {
        private MidiInterface midi;

        private CentreSurfaceDm MyDeviceManager { get; set; }

        public MidiTxObj(DeviceManager dm)
            : base(dm)
        {
            MyDeviceManager = (CentreSurfaceDm)dm;

            midi = new MidiInterface();
        }

        public void TransmitMidiEvent(MidiEvent message)
        {
            midi.TransmitMidiEvent(message);
        }
        public void TransmitNoteOffMidiEvent(int channel, int note)
        {
            // Note-off is built as a NoteEvent with the NoteOff code and velocity 0.
            NoteEvent message = new NoteEvent(0, channel, MidiCommandCode.NoteOff, note, 0);

            midi.TransmitMidiEvent(message);
        }
        public void TransmitNoteOnMidiEvent(int channel, int note, int velocity, int duration)
        {
            // The velocity and duration are passed to NAudio's NoteOnEvent as given, and only this
            // event object is sent.
            NoteOnEvent message = new NoteOnEvent(0, channel, note, velocity, duration);

            midi.TransmitMidiEvent(message);

        }
        public void TransmitKeyAftertouchMidiEvent(int channel, int note, int pressure)
        {
            // Key aftertouch reuses NoteEvent, with the pressure taking the velocity position.
            NoteEvent message = new NoteEvent(0, channel, MidiCommandCode.KeyAfterTouch, note, pressure);

            midi.TransmitMidiEvent(message);
        }

        public void TransmitControlChangeMidiEvent(int channel, MidiController controller, int controllerValue)
        {
            // The controller is an NAudio MidiController value; the controller value is passed
            // unchanged.
            ControlChangeEvent message = new ControlChangeEvent(0, channel, controller, controllerValue);

            midi.TransmitMidiEvent(message);
        }

        public void TransmitPatchChangeMidiEvent(int channel, int patchNumber)
        {
            // Builds a patch change event for the given channel and patch number.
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
            // MIDI pitch bend is a 14-bit value from 0 to 16383, with 8192 as the centre; the
            // value is passed unchanged.
            PitchWheelChangeEvent message = new PitchWheelChangeEvent(0, channel, pitchWheel);

            midi.TransmitMidiEvent(message);
        }
    }
}
