using System;
using SharedUserControls;

namespace Etype_CentreSurface
{
    public class AESConfigChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Event args for the AES Config Changed event: either clock source or sample rate
        /// </summary>
        public AESConfigChangedEventArgs(Aes3ConfigDataModel.AESConfigChangeType changeType)
        {
            ChangeType = changeType;
        }

        public Aes3ConfigDataModel.AESConfigChangeType ChangeType { get; set; }
        /// <summary>
        /// Zero-based port index. Only the field named by ChangeType is set; the other keeps its
        /// default value.
        /// </summary>
        public int PortNumber { get; set; }
        public Aes3ConfigDataModel.AESClockSource ClockSource { get; set; }

        public Aes3ConfigDataModel.AESSampleRate SampleRate { get; set; }
     
    }
}
