/*
 * Connects a single surface object with a message tagged SingleObjectConnect. Its two-slot
 * sub-block under "1" holds the surface subscriber handle and the connection control code. The
 * code travels as its ushort value and is cast back without a range check, so a number with no
 * named member still deserializes.
 */
using System;
using System.Runtime.Serialization;

namespace Galritra.Messages
{
    [Serializable]
    public class SingleObjectConnectMsg : Message
    {
        public SingleObjectConnectMsg()
        {
            MessageType = eMsgType.SingleObjectConnect;
            // Two slots, index 0 for the handle and 1 for the code. GetObjectData writes into this
            // array rather than creating one.
            SubPackedDataBlock = new ushort[2];
        }
        public SingleObjectConnectMsg(SerializationInfo info, StreamingContext ctxt) : base(info, ctxt) 
        {
            SubPackedDataBlock = (ushort[])info.GetValue("1", typeof(ushort[]));
            SurfaceSubscriberHandle = SubPackedDataBlock[0];
            SurfaceControlCode = (eConnectionControlCodes)SubPackedDataBlock[1];
        }
        #region Fields
        ushort m_AudioSubscriberHandle;
        ushort[] SubPackedDataBlock;

        /// <summary>
        /// Kept on this instance only. GetObjectData writes no value for it, so a deserialized
        /// message has it at 0.
        /// </summary>
        public ushort AudioSubscriberHandle
        {
            get { return m_AudioSubscriberHandle; }
            set { m_AudioSubscriberHandle = value; }
        }
        public eConnectionControlCodes SurfaceControlCode { get; set; }
        public ushort SurfaceSubscriberHandle { get; set; }
        #endregion
        /// <summary>
        /// Writes the sub-block first, then the base header.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext ctxt)
        {
            SubPackedDataBlock[0] = SurfaceSubscriberHandle;
            SubPackedDataBlock[1] = (ushort)SurfaceControlCode;
            info.AddValue("1", SubPackedDataBlock);
            base.GetObjectData(info, ctxt);
        }
    }
}
