/*
 * Carries one audio object name, tagged AudioObjectSyncMsg, under the key "A1" beside the base
 * header.
 */
using System;
using System.Runtime.Serialization;

namespace Galritra.Messages
{
    [Serializable]
    public class AudioObjectSyncMsg : Message
    {
        public AudioObjectSyncMsg()
        {
            MessageType = eMsgType.AudioObjectSyncMsg;
        }
        public AudioObjectSyncMsg(SerializationInfo info, StreamingContext ctxt) : base(info, ctxt) 
        {
            // Reads the name by the same key GetObjectData writes. If the key is missing, GetValue
            // throws a SerializationException.
            ObjectName = (string)info.GetValue("A1", typeof(string));
        }
        #region Fields
        string m_ObjectName;

        public string ObjectName
        {
            get { return m_ObjectName; }
            set { m_ObjectName = value; }
        }
        #endregion
        public override void GetObjectData(SerializationInfo info, StreamingContext ctxt)
        {
            info.AddValue("A1", ObjectName);
            base.GetObjectData(info, ctxt);
        }
    }
}
