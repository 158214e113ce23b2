using Galritra.Objects.StateVariablesIds;

namespace EcoIndependentWindows
{
    /// <summary>
    /// The pair modes a channel control holds in ModeLeft, numbered as the console's input channel
    /// modes: a linked or talkback pair shows as two strips of mono width, a stereo pair as one.
    /// </summary>
    public enum ChannelAttributes
    {
        Mono_Width_Control = (int)StateVariableIDs.InputChannelModes.Linked_Pair,
        Stereo_Link = (int)StateVariableIDs.InputChannelModes.Stereo,
        Mono_Width_Balance = (int)StateVariableIDs.InputChannelModes.TalkBack
    }
}
