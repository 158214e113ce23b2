/*
 * Telnet option numbers; only SGA, value 3, is defined here.
 */
namespace MinimalisticTelnet
{
    internal enum Options
    {
        SGA = 3
    }
}
