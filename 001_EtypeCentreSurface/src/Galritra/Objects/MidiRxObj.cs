/*
 * Receives MIDI input and forwards it as hardware events. The constructor opens a MidiInterface
 * with MidiEvent as its callback and builds a table from NAudio command codes to hardware event
 * ids. Each incoming message is then passed, with its raw bytes and the mapped id, to the device
 * manager's HardwareEventFunction.
 */
using System.Collections.Generic;
using Galritra.Messages;
using CyneVex;
using Etype_CentreSurface;
using NAudio.Midi;

namespace Galritra.Objects
{
	class MidiRxObj : SurfaceObject
	{
        private MidiInterface midi;
        private Dictionary<MidiCommandCode, BaseObject.HardwareEventIds> MidiHeaderMap;
        

        private CentreSurfaceDm MyDeviceManager { get; set; }

		public MidiRxObj(DeviceManager dm) : base(dm)
		{
			this.MyDeviceManager = (CentreSurfaceDm)dm;

            midi = new MidiInterface(MidiEvent);

            // Eight command codes are mapped; system messages other than SysEx have no entry.
            MidiHeaderMap = new Dictionary<MidiCommandCode, BaseObject.HardwareEventIds>();
            MidiHeaderMap.Add(MidiCommandCode.NoteOff, BaseObject.HardwareEventIds.Hardware_MIDI_NoteOff);
            MidiHeaderMap.Add(MidiCommandCode.NoteOn, BaseObject.HardwareEventIds.Hardware_MIDI_NoteOn);
            MidiHeaderMap.Add(MidiCommandCode.KeyAfterTouch, BaseObject.HardwareEventIds.Hardware_MIDI_KeyAfterTouch);
            MidiHeaderMap.Add(MidiCommandCode.ControlChange, BaseObject.HardwareEventIds.Hardware_MIDI_ControlChange);
            MidiHeaderMap.Add(MidiCommandCode.PatchChange, BaseObject.HardwareEventIds.Hardware_MIDI_PatchChange);
            MidiHeaderMap.Add(MidiCommandCode.ChannelAfterTouch, BaseObject.HardwareEventIds.Hardware_MIDI_ChannelAfterTouch);
            MidiHeaderMap.Add(MidiCommandCode.PitchWheelChange, BaseObject.HardwareEventIds.Hardware_MIDI_PitchWheelChange);
            MidiHeaderMap.Add(MidiCommandCode.Sysex, BaseObject.HardwareEventIds.Hardware_MIDI_SysEx);
        }

        private void MidiEvent(MidiEvent MidiMessage, byte[] RawMessage)
		{
            BaseObject.HardwareEventIds eventId;
            // A code with no entry leaves eventId at the enum's default value, and the raw bytes
            // are still forwarded under that id.
            MidiHeaderMap.TryGetValue(MidiMessage.CommandCode, out eventId);
			MyDeviceManager.HardwareEventFunction(RawMessage, eventId);
		}
	}
}
