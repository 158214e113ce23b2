/*
 * Subscribes to an audio source with a message tagged SubscribeSource. It packs three ushort IDs
 * into a sub-block serialized under the key "1", beside the base header under "0". The slot order
 * is fixed as audio SV ID, surface SV ID, surface handle, which is not the property order.
 * GetObjectData and the deserialization constructor must both follow it.
 */
using System;
using System.Runtime.Serialization;

namespace Galritra.Messages
{
    [Serializable]
    public class AudioSubscriptionMsg : Message
    {
        public AudioSubscriptionMsg()
        {
            MessageType = eMsgType.SubscribeSource;
            AudioSubscriberSvID = 0;
            // The three-slot array must exist before GetObjectData fills it.
            SubPackedDataBlock = new ushort[3];
        }
        public AudioSubscriptionMsg(SerializationInfo info, StreamingContext ctxt)
            : base(info, ctxt)
        {
            // Swaps in the received array, which GetObjectData refills if the message is sent on.
            // An array shorter than three slots throws when indexed.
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
