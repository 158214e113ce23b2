// This handles the 4 GPIO signals on the back of the RFR consoles.
// On/off/pulse only

namespace SharedResources
{
    public class GPIO
    {
        public GPIO() { }

        public enum Commands
        {
            /// <summary>
            /// Command codes start at 0x100 and run in sequence: on, off, pulse.
            /// </summary>
            GPIO_ON = 0x100,
            GPIO_Off = 0x101,
            GPIO_Pulse = 0x102
        }

    }
}
