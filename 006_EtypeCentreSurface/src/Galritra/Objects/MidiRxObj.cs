/*
 * Receives MIDI input and passes it on to the surface as hardware events. The constructor opens a
 * MidiInterface with MidiEvent as its callback and builds a table that maps eight MIDI command
 * codes to hardware event IDs. Each incoming message is looked up by its command code, and its raw
 * bytes are passed to the device manager's HardwareEventFunction.
 */
using System.Collections.Generic;

using NAudio.Midi;
using CyneVex;
using Etype_CentreSurface;

using StateVariableIDs = Galritra.Objects.StateVariablesIds.StateVariableIDs;
using BaseObject = Galritra.Objects.BaseObject;
using StateVarType = Galritra.Objects.StateVariablesIds.StateVariablesIdsTypes.StateVarType;

namespace Galritra.Objects
{
    class MidiRxObj : SurfaceObject
    {
        MidiInterface midi;

        /// <summary>
        /// Covers note off and on, key and channel aftertouch, control change, patch change, pitch
        /// wheel and SysEx.
        /// </summary>
        Dictionary<MidiCommandCode, BaseObject.HardwareEventIds> MidiHeaderMap;

        private CentreSurfaceDm MyDeviceManager { get; set; }

        public MidiRxObj(DeviceManager dm) : base(dm)
        {
            MyDeviceManager = (CentreSurfaceDm)dm;
           
            midi = new MidiInterface(MidiEvent);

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
            BaseObject.HardwareEventIds id;
            // For a command code not in the table, id stays at default(HardwareEventIds), the enum
            // member with value 0, and is still forwarded.
            MidiHeaderMap.TryGetValue(MidiMessage.CommandCode, out id);
            // The raw bytes are forwarded, not the parsed NAudio event.
            MyDeviceManager.HardwareEventFunction(RawMessage, id);
        }
    }
}
