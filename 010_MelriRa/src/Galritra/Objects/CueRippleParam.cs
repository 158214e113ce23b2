/*
 * Holds one parameter's numeric id, tag name and channel type, plus an audio data value that
 * callers fill in after construction.
 */
using System;

namespace Galritra.Objects
{
    public class CueRippleParam
    {
        public uint ParamSViD { get; set; }
        public string TagName { get; set; }
        public String AudioDataValue { get; set; }
        public SharedResources.StaticCueData.ChannelType MyChannelType { get; set; }
        public CueRippleParam(uint paramSViD, String tagName, SharedResources.StaticCueData.ChannelType ChannelType)
        {
            TagName = tagName;
            ParamSViD = paramSViD;
            MyChannelType = ChannelType;
            // Starts as an empty string rather than null until a caller assigns a value.
            AudioDataValue = string.Empty;
        }
    }
}
