/*
 * Subscribes many links in one message tagged BulkSubscribeSource. SingleAudioLink entries gather
 * in an ArrayList, and the whole list is serialized under the key "A4". It relies on each entry
 * type being serializable as well.
 */
using System;
using System.Runtime.Serialization;
using System.Collections;

namespace Galritra.Messages
{
    [Serializable]
    public class BulkAudioSubscriptionMsg : Message
    {
        public BulkAudioSubscriptionMsg()
        {
            MessageType = eMsgType.BulkSubscribeSource;
        }
        public BulkAudioSubscriptionMsg(SerializationInfo info, StreamingContext ctxt) : base(info, ctxt) 
        {
            // Replaces the empty list made by the field initializer with the received one.
            m_BulkMessage = (ArrayList)info.GetValue("A4", typeof(ArrayList));
        }
        #region Fields
        ArrayList m_BulkMessage = new ArrayList();

        public ArrayList BulkMessage
        {
            get { return m_BulkMessage; }
            set { m_BulkMessage = value; }
        }
        #endregion
        /// <summary>
        /// Appends to whatever list BulkMessage currently holds. After the setter assigns null,
        /// this throws.
        /// </summary>
        public void addedAudioChannelIn(SingleAudioLink data)
        {
            m_BulkMessage.Add(data);
        }
        public override void GetObjectData(SerializationInfo info, StreamingContext ctxt)
        {
            info.AddValue("A4", m_BulkMessage);
            base.GetObjectData(info, ctxt);
        }
    }
}
