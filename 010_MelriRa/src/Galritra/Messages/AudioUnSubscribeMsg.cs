/*
 * Unsubscribes from an audio source with a message tagged UnSubscribeSource and addressed to the
 * audio server. Its three-slot sub-block under "1" holds the audio SV ID, the surface SV ID and
 * the surface handle, in that order. That is the same layout as AudioSubscriptionMsg.
 */
using System;
using System.Runtime.Serialization;

namespace Galritra.Messages
{
    [Serializable]
    public class AudioUnSubscribeMsg : Message
    {
        public AudioUnSubscribeMsg()
        {
            MessageType = eMsgType.UnSubscribeSource;
            DestServerID = eServerIDs.AudioServeID;
            // Allocated here because GetObjectData writes into it without creating it.
            SubPackedDataBlock = new ushort[3];
        }
        public AudioUnSubscribeMsg(SerializationInfo info, StreamingContext ctxt)
            : base(info, ctxt)
        {
            // Index order must match GetObjectData: slot 1 is the surface SV ID and slot 2 the
            // handle.
            SubPackedDataBlock = (ushort[])info.GetValue("1", typeof(ushort[]));
            AudioSubscriberSvID = SubPackedDataBlock[0];
            SurfaceSubscriberSvID = SubPackedDataBlock[1];
            SurfaceSubscriberHandle = SubPackedDataBlock[2];
        }
        #region Fields
        public ushort AudioSubscriberSvID { get; set; }
        public ushort SurfaceSubscriberHandle { get; set; }
        public ushort SurfaceSubscriberSvID { get; set; }
        #endregion
        
        ushort[] SubPackedDataBlock;
        public override void GetObjectData(SerializationInfo info, StreamingContext ctxt)
        {
            SubPackedDataBlock[0] = AudioSubscriberSvID;
            SubPackedDataBlock[1] = SurfaceSubscriberSvID;
            SubPackedDataBlock[2] = SurfaceSubscriberHandle;
            info.AddValue("1", SubPackedDataBlock);
            base.GetObjectData(info, ctxt);
        }
    }
}
