using System;

namespace Galritra.Objects
{
    /// <summary>
    /// One slot of the map kept by InputOutputMappingObj: the channel it shows and its flag.
    /// </summary>
    public class OutputMappingData
    {
        public ushort Channel;
        public ChannelModeTypeFlags OutputFlag;

        public OutputMappingData(ushort channel, ChannelModeTypeFlags outputFlag)
        {
            Channel = channel;
            OutputFlag = outputFlag;
        }
    }
}
