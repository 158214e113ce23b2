/*
 * Unsubscribes a surface with a message tagged UnSubscribeDestination. A four-slot sub-block under
 * "1" holds the audio SV ID, surface SV ID, surface subscriber handle and audio server ID. It
 * differs from SurfaceSubscriptionMsg in that slot 2 is the surface handle and there is no event
 * mode.
 */
using System;
using System.Runtime.Serialization;
namespace Galritra.Messages
{
    [Serializable]
    public class SurfaceUnSubscribeMsg : Message
    {
        /// <summary>
        /// Created by the default constructor or replaced by the received array. GetObjectData
        /// writes into whichever one is current.
        /// </summary>
        ushort[] SubPackedDataBlock;
        public SurfaceUnSubscribeMsg()
        {
            MessageType = eMsgType.UnSubscribeDestination;
            AudioServerID = eServerIDs.AudioServeID;
            SubPackedDataBlock = new ushort[4];
        }
        public SurfaceUnSubscribeMsg(SerializationInfo info, StreamingContext ctxt)
            : base(info, ctxt)
        {
            SubPackedDataBlock = (ushort[])info.GetValue("1", typeof(ushort[]));
            AudioSubscriberSvID = SubPackedDataBlock[0];
            SurfaceSubscriberSvID = SubPackedDataBlock[1];
            SurfaceSubscriberHandle = SubPackedDataBlock[2];
            // The server ID comes from the slot's low byte only.
            AudioServerID = (eServerIDs)((byte)(SubPackedDataBlock[3]));
        }
        #region Fields
        public eServerIDs AudioServerID { get; set; }
        public ushort AudioSubscriberSvID { get; set; }
        public ushort SurfaceSubscriberHandle { get; set; }
        public ushort SurfaceSubscriberSvID { get; set; }
        #endregion
        
        /// <summary>
        /// Fills the four slots in the reader's order before the base adds the header.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext ctxt)
        {
            SubPackedDataBlock[0] = AudioSubscriberSvID;
            SubPackedDataBlock[1] = SurfaceSubscriberSvID;
            SubPackedDataBlock[2] = SurfaceSubscriberHandle;
            SubPackedDataBlock[3] = (byte)AudioServerID;
            info.AddValue("1", SubPackedDataBlock);
            base.GetObjectData(info, ctxt);
        }
    }
}
