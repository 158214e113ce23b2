using System.Collections.Generic;
using Galritra.Messages;
using CyneVex;
using Etype_CentreSurface;
using NAudio.Midi;

namespace Galritra.Objects
{
	/// <summary>
	/// Converts incoming MIDI messages into hardware events for the device manager.
	/// </summary>
	class MidiRxObj : SurfaceObject
	{
        private MidiInterface midi;
        private Dictionary<MidiCommandCode, BaseObject.HardwareEventIds> MidiHeaderMap;
        

        private CentreSurfaceDm MyDeviceManager { get; set; }

		public MidiRxObj(DeviceManager dm) : base(dm)
		{
			this.MyDeviceManager = (CentreSurfaceDm)dm;

            midi = new MidiInterface(MidiEvent);

            MidiHeaderMap = new Dictionary<MidiCommandCode, BaseObject.HardwareEventIds>();
            MidiHeaderMap.Add(MidiCommandCode.NoteOff, BaseObject.HardwareEventIds.MIDI_NOTE_OFF);
            MidiHeaderMap.Add(MidiCommandCode.NoteOn, BaseObject.HardwareEventIds.MIDI_NOTE_ON);
            MidiHeaderMap.Add(MidiCommandCode.KeyAfterTouch, BaseObject.HardwareEventIds.MIDI_KEY_AFTERTOUCH);
            MidiHeaderMap.Add(MidiCommandCode.ControlChange, BaseObject.HardwareEventIds.MIDI_CONTROL_CHANGE);
            MidiHeaderMap.Add(MidiCommandCode.PatchChange, BaseObject.HardwareEventIds.MIDI_PATCH_CHANGE);
            MidiHeaderMap.Add(MidiCommandCode.ChannelAfterTouch, BaseObject.HardwareEventIds.MIDI_CHANNEL_AFTERTOUCH);
            MidiHeaderMap.Add(MidiCommandCode.PitchWheelChange, BaseObject.HardwareEventIds.MIDI_PITCH_WHEEL_CHANGE);
            MidiHeaderMap.Add(MidiCommandCode.Sysex, BaseObject.HardwareEventIds.MIDI_SYSTEM_EXCLUSIVE);
        }

        private void MidiEvent(MidiEvent MidiMessage, byte[] RawMessage)
		{
            BaseObject.HardwareEventIds eventId;
            // Command codes missing from the map are still passed on, as the enum's default value.
            MidiHeaderMap.TryGetValue(MidiMessage.CommandCode, out eventId);
			MyDeviceManager.HardwareEventFunction(RawMessage, eventId);
		}
	}
}
