/*
 * Wraps NAudio MIDI devices. The constructor taking a callback looks for an input device by
 * product name, starts it, and forwards each received event to that callback with its raw bytes,
 * dropping active-sensing messages. The parameterless constructor looks for an output device the
 * same way, and TransmitMidiEvent then sends events through it. Both device fields stay null when
 * no name matches, and the send path checks for that.
 */
using System;
using System.Text;
using NAudio.Midi;

namespace CyneVex
{
    public class MidiInterface
    {
        private const string EcomixMidiInterfaceName = "Ecomix Midi Interface";
        public MidiIn MidiInput;
        public MidiOut MidiOutput;
        /// <summary>
        /// Receives the parsed event and the packed short message split into bytes.
        /// </summary>
        public delegate void MidiReceiverCallback(MidiEvent MidiMessage, byte[] RawMessage);
        MidiReceiverCallback ReceiverCallback;

        /// <summary>
        /// Chooses which NAudio device list the search scans.
        /// </summary>
        public enum MidiAttach : byte
        {
            TX = 0,
            RX = 1
        }

        /// <summary>
        /// MIDI interface MIDI->PC
        /// </summary>
        public MidiInterface(MidiReceiverCallback receiver)
        {
            ReceiverCallback = receiver;
            if (FindEcomixMidiInterface(MidiAttach.RX))
            {
                MidiInput.Start();
                MidiInput.MessageReceived += MidiInputMessageReceived;
            }
            else
            { }
        }

        /// <summary>
        /// Configure GALRITRA MIDI interface PC->MIDI
        /// </summary>
        public MidiInterface()
        {
            if (FindEcomixMidiInterface(MidiAttach.TX))
            { }
            else
            { }
        }


        /// <summary>
        /// Sets MidiInput or MidiOutput as a side effect and reports whether it was assigned.
        /// </summary>
        private bool FindEcomixMidiInterface(MidiAttach IO)
        {
            if (( IO == MidiAttach.RX ))
            {
                // When several devices share the name, each match opens a new device and the last
                // one is kept.
                for (int i = 0; i < MidiIn.NumberOfDevices; i++)
                {
                    Console.WriteLine("Found Midi TX {0}", MidiIn.DeviceInfo(i).ProductName);
                    if (MidiIn.DeviceInfo(i).ProductName == EcomixMidiInterfaceName)
                    {
                        MidiInput = new MidiIn(i);
                    }
                    else if (MidiIn.DeviceInfo(i).ProductName == "USB MIDI Interface")
                    {
                    }
                }

                if (MidiInput != null)
                    return true;
            }
            else if (IO == MidiAttach.TX)
            {
                for (int i = 0; i < MidiOut.NumberOfDevices; i++)
                {
                    Console.WriteLine("Found Midi TX {0}", MidiOut.DeviceInfo(i).ProductName);
                    if (MidiOut.DeviceInfo(i).ProductName == EcomixMidiInterfaceName)
                    {
                        MidiOutput = new MidiOut(i);
                    }
                    else if(MidiOut.DeviceInfo(i).ProductName == "USB MIDI Interface")
                    {
                    }
                }
                if (MidiOutput != null)
                    return true;
            }
            return false;
                               
        }

        private  void MidiInputMessageReceived(object sender, MidiInMessageEventArgs e)
        {
            if (e.MidiEvent != null)
            {
                // Active-sensing messages are filtered out, so the callback sees only other
                // events.
                if (!( e.MidiEvent.CommandCode == MidiCommandCode.AutoSensing ))
                {
                    // RawMessage is an int, so GetBytes yields four bytes in machine byte order;
                    // on little-endian hardware the status byte comes first.
                    ReceiverCallback(e.MidiEvent, BitConverter.GetBytes(e.RawMessage));
                }
            }
        }

        public void TransmitMidiEvent(MidiEvent TxEvent)
        {
            if (MidiOutput != null)
            {
                MidiOutput.Send(TxEvent.GetAsShortMessage());
            }
        }

        public string[] GetMIDIInDevices()
        {
            // Each array index equals the device number that MidiIn(i) accepts.
            string[] devices = new string[ MidiIn.NumberOfDevices ];
            for (int i = 0; i < MidiIn.NumberOfDevices; i++)
            {
                devices[i] = MidiIn.DeviceInfo(i).ProductName;
            }
            return devices;
        }

    }
}
