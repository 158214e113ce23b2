/*
 * Disconnects a single surface object with a message tagged SingleObjectDisConnect. It uses the
 * same two-slot layout under "1" as the connect message: surface subscriber handle, then the
 * ushort value of the control code.
 */
using System;
using System.Runtime.Serialization;

namespace Galritra.Messages
{
    [Serializable]
    public class SingleObjectDisConnectMsg : Message
    {
        public SingleObjectDisConnectMsg()
        {
            MessageType = eMsgType.SingleObjectDisConnect;
            SubPackedDataBlock = new ushort[2];
        }
        public SingleObjectDisConnectMsg(SerializationInfo info, StreamingContext ctxt) : base(info, ctxt)
        {
            SubPackedDataBlock = (ushort[])info.GetValue("1", typeof(ushort[]));
            SurfaceSubscriberHandle = SubPackedDataBlock[0];
            // Any ushort becomes an eConnectionControlCodes value here, named or not.
            SurfaceControlCode = (eConnectionControlCodes)SubPackedDataBlock[1];
        }
        #region Fields
        /// <summary>
        /// Not part of the sub-block, so it is not written by GetObjectData and stays at 0 after
        /// deserialization.
        /// </summary>
        public ushort AudioSubscriberHandle { get; set; }
        public eConnectionControlCodes SurfaceControlCode { get; set; }
        public ushort SurfaceSubscriberHandle { get; set; }
        
        ushort m_AudioSubscriberHandle;
        ushort[] SubPackedDataBlock;
        #endregion
        public override void GetObjectData(SerializationInfo info, StreamingContext ctxt)
        {
            SubPackedDataBlock[0] = SurfaceSubscriberHandle;
            SubPackedDataBlock[1] = (ushort)SurfaceControlCode;
            info.AddValue("1", SubPackedDataBlock);
            base.GetObjectData(info, ctxt);
        }


    }
}
