/*
 * Telnet command byte values; IAC (255) introduces each negotiation verb.
 */
namespace MinimalisticTelnet
{
    internal enum Verbs
    {
        WILL = 251,
        WONT = 252,
        DO = 253,
        DONT = 254,
        IAC = 255
    }
}
