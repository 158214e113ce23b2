/*
 * Sends an audio object's name and handle back as a reply tagged AudioObjectReplyMsg, on top of
 * the shared Message header. The name goes under the key "A1" and the handle under "A2". The
 * deserialization constructor reads them back by the same keys and types, so writer and reader
 * must change together.
 */
using System;
using System.Runtime.Serialization;

namespace Galritra.Messages
{
    [Serializable]
    public class AudioObjectAckMsg : Message
    {
        public AudioObjectAckMsg()
        {
            MessageType = eMsgType.AudioObjectReplyMsg;
        }
        public AudioObjectAckMsg(SerializationInfo info, StreamingContext ctxt)
            : base(info, ctxt)
        {
            ObjectName = (string)info.GetValue("A1", typeof(string));
            ObjectHandle = (ushort)info.GetValue("A2", typeof(ushort));
        }
        #region Fields
        ushort m_ObjectHandle;
        string m_ObjectName;

        public ushort ObjectHandle
        {
            get { return m_ObjectHandle; }
            set { m_ObjectHandle = value; }
        }
        public string ObjectName
        {
            get { return m_ObjectName; }
            set { m_ObjectName = value; }
        }
        #endregion
        /// <summary>
        /// Adds the name and handle first, then lets the base add the packed header under "0".
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext ctxt)
        {
            info.AddValue("A1", ObjectName);
            info.AddValue("A2", ObjectHandle);
            base.GetObjectData(info, ctxt);
        }
    }
}
