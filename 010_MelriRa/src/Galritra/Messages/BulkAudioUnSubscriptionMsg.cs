/*
 * Unsubscribes many links at once with a message tagged BulkUnSubscribeSource. The ArrayList of
 * SingleAudioLink entries is serialized under "A4", the same layout as the bulk subscribe message.
 */
using System;
using System.Runtime.Serialization;
using System.Collections;

namespace Galritra.Messages
{
    [Serializable]
    public class BulkAudioUnSubscriptionMsg : Message
    {
        public BulkAudioUnSubscriptionMsg()
        {
            MessageType = eMsgType.BulkUnSubscribeSource;
        }
        public BulkAudioUnSubscriptionMsg(SerializationInfo info, StreamingContext ctxt)
            : base(info, ctxt)
        {
            // The received list takes the place of the initializer's empty list.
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
        /// Adds one link to the list, so the order of calls is the order the list holds.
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
