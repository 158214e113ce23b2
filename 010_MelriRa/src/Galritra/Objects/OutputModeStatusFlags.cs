/*
 * Four channel modes, numbered 0 to 3: mono through VCA.
 */
namespace Galritra.Objects
{
    public enum OutputModeStatusFlags : ushort
    {
        Channel_Mono = 0,
        Channel_Linked,
        Channel_Stereo,
        Channel_VCA,
    }
}
