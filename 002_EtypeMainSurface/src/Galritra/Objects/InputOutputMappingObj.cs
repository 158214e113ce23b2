using System;
using System.Collections.Generic;

namespace Galritra.Objects
{
    /// <summary>
    /// Maps the surface's input strip slots to the console's channels. InputMapping holds the channel
    /// shown at each slot (the default or custom channel layout, or a routed bus selection); the stereo
    /// modes hold one ChannelModeStatusFlags per channel pair (ChannelModeBlockData). regenerateMaps /
    /// generateNewChannelList rebuild the slot/channel lookups from both.
    /// </summary>
    public class InputOutputMappingObj
    {
        public const byte UnusedSlot = 0xff;

        public byte[] InputMapping;
        private readonly ChannelModeStatusFlags[] StereoModes;
        private readonly ushort[] MappedChannel;
        private readonly ushort[] MappedIndex;
        private readonly ChannelModeTypeFlags[] MappedFlags;
        private readonly OutputMappingData[] OutputData;
        private bool MonitorLeftMapped;
        private bool MonitorRightMapped;

        public InputOutputMappingObj()
        {
            int channels = BaseObject.MaxInputChannels;
            InputMapping = new byte[channels];
            StereoModes = new ChannelModeStatusFlags[channels / 2];
            MappedChannel = new ushort[channels];
            MappedIndex = new ushort[256];
            MappedFlags = new ChannelModeTypeFlags[channels];
            OutputData = new OutputMappingData[channels];
            for (int i = 0; i < channels; i++)
            {
                InputMapping[i] = (byte)i;
            }
            regenerateMaps();
        }

        public void PutStereoMode(ushort pair, ChannelModeStatusFlags mode)
        {
            if (pair < StereoModes.Length)
                StereoModes[pair] = mode;
        }

        public ChannelModeStatusFlags GetStereoMode(ushort pair)
        {
            return pair < StereoModes.Length ? StereoModes[pair] : ChannelModeStatusFlags.Channel_Mono;
        }

        /// <summary>
        /// The stereo modes have changed: rebuild the lookups.
        /// </summary>
        public void generateNewChannelList()
        {
            regenerateMaps();
        }

        /// <summary>
        /// Rebuilds the slot -> channel, channel -> slot and slot flag tables from InputMapping and the
        /// stereo modes.
        /// </summary>
        public void regenerateMaps()
        {
            for (int c = 0; c < MappedIndex.Length; c++)
                MappedIndex[c] = (ushort)c;
            MonitorLeftMapped = false;
            MonitorRightMapped = false;
            for (int slot = 0; slot < InputMapping.Length; slot++)
            {
                byte channel = InputMapping[slot];
                MappedChannel[slot] = channel;
                ChannelModeTypeFlags flag;
                if (channel == UnusedSlot)
                {
                    flag = (ChannelModeTypeFlags)ChannelModeTypes.UnusedChannel;
                }
                else if (channel >= InputMapping.Length)
                {
                    flag = ChannelModeTypeFlags.Mode_Output;
                }
                else
                {
                    MappedIndex[channel] = (ushort)slot;
                    if (channel == InputMapping.Length - 1)
                        MonitorLeftMapped = true;
                    if (channel == InputMapping.Length - 2)
                        MonitorRightMapped = true;
                    if (GetStereoMode((ushort)(channel / 2)) == ChannelModeStatusFlags.Channel_Stereo)
                        flag = (channel % 2 == 0) ? ChannelModeTypeFlags.Stereo : ChannelModeTypeFlags.Channel_Stereo_Right;
                    else
                        flag = ChannelModeTypeFlags.Channel_Mono;
                }
                MappedFlags[slot] = flag;
                OutputData[slot] = new OutputMappingData(channel, flag);
            }
        }

        /// <summary>Channel shown at a strip slot.</summary>
        public ushort getMappedInputChannel(ushort slot)
        {
            return slot < MappedChannel.Length ? MappedChannel[slot] : slot;
        }

        /// <summary>Strip slot that shows a channel.</summary>
        public ushort getMappedInputIndex(ushort channel)
        {
            return channel < MappedIndex.Length ? MappedIndex[channel] : channel;
        }

        public ChannelModeTypeFlags getMappedInputChannelFlag(ushort slot)
        {
            return slot < MappedFlags.Length ? MappedFlags[slot] : (ChannelModeTypeFlags)ChannelModeTypes.UnusedChannel;
        }

        /// <summary>
        /// Mono (meter) index of a channel: the right half of a stereo pair reads from its left channel.
        /// </summary>
        public ushort getMonoInputIndex(ushort channel)
        {
            if (channel % 2 == 1 && GetStereoMode((ushort)(channel / 2)) == ChannelModeStatusFlags.Channel_Stereo)
                return (ushort)(channel - 1);
            return channel;
        }

        public bool TestChannelForStereo(ushort slot)
        {
            return GetStereoMode((ushort)(getMappedInputChannel(slot) / 2)) == ChannelModeStatusFlags.Channel_Stereo;
        }

        public ushort getOutputIndex(ushort slot)
        {
            return getMappedInputChannel(slot);
        }

        public OutputMappingData getOutputMappedData(ushort slot)
        {
            return slot < OutputData.Length ? OutputData[slot] : new OutputMappingData(slot, (ChannelModeTypeFlags)ChannelModeTypes.UnusedChannel);
        }

        public bool getMonitorLeftMappedFlag()
        {
            return MonitorLeftMapped;
        }

        public bool getMonitorRightMappedFlag()
        {
            return MonitorRightMapped;
        }
    }
}
