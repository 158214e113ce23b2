/*
 * Subscribes a surface to audio with a message tagged SubscribeDestination. Five ushort slots
 * under "1" hold the audio SV ID, surface SV ID, audio subscriber handle, audio server ID and
 * event mode, in that order. The server ID and event mode are stored as numbers and cast back on
 * arrival, so both ends must share the same enum values.
 */
using System;
using System.Runtime.Serialization;

namespace Galritra.Messages
{
    [Serializable]
    public class SurfaceSubscriptionMsg : Message
    {
        public SurfaceSubscriptionMsg()
        {
            MessageType = eMsgType.SubscribeDestination;
            AudioServerID = eServerIDs.AudioServeID;
            // Five slots, matching indices 0 to 4 in GetObjectData and the deserialization
            // constructor.
            SubPackedDataBlock = new ushort[5];
        }
        public SurfaceSubscriptionMsg(SerializationInfo info, StreamingContext ctxt)
            : base(info, ctxt)
        {
            SubPackedDataBlock = (ushort[])info.GetValue("1", typeof(ushort[]));
            AudioSubscriberSvID = SubPackedDataBlock[0];
            SurfaceSubscriberSvID = SubPackedDataBlock[1];
            AudioSubscriberHandle = SubPackedDataBlock[2];
            // Keeps only the low byte of the slot, matching the byte-sized eServerIDs;
            // GetObjectData writes it through the same byte cast.
            AudioServerID = (eServerIDs)((byte)(SubPackedDataBlock[3]));
            EventMode = (eEventMode)SubPackedDataBlock[4];
        }
        #region Fields
        public eServerIDs AudioServerID { get; set; }
        public ushort AudioSubscriberHandle { get; set; }
        public ushort AudioSubscriberSvID { get; set; }
        /// <summary>
        /// Unless a caller sets a mode, the default constructor's messages send 0. Deserialization
        /// overwrites this with slot 4.
        /// </summary>
        public eEventMode EventMode { get; set; } = eEventMode.Undefined_EventMode;
        public ushort SurfaceSubscriberSvID { get; set; }
        #endregion

        ushort[] SubPackedDataBlock;

        public override void GetObjectData(SerializationInfo info, StreamingContext ctxt)
        {
            SubPackedDataBlock[0] = AudioSubscriberSvID;
            SubPackedDataBlock[1] = SurfaceSubscriberSvID;
            SubPackedDataBlock[2] = AudioSubscriberHandle;
            SubPackedDataBlock[3] = (byte)(AudioServerID);
            // The mode goes out as its underlying number, so ValueChanged is sent as 3.
            SubPackedDataBlock[4] = (ushort)EventMode;
            info.AddValue("1", SubPackedDataBlock);
            base.GetObjectData(info, ctxt);
        }
    }
}
