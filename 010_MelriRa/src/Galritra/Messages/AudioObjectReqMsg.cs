/*
 * Requests audio objects and carries no payload of its own, so only the packed Message header is
 * serialized, tagged AudioObjectRequestMsg.
 */
using System;
using System.Runtime.Serialization;

namespace Galritra.Messages
{
    [Serializable]
    public class AudioObjectReqMsg : Message
    {
        public AudioObjectReqMsg()
        {
            MessageType = eMsgType.AudioObjectRequestMsg;
            // This matches the base constructor's default and only makes the audio server
            // destination explicit.
            DestServerID = eServerIDs.AudioServeID;
        }
        public AudioObjectReqMsg(SerializationInfo info, StreamingContext ctxt) : base(info, ctxt) 
        {
        }
        public override void GetObjectData(SerializationInfo info, StreamingContext ctxt)
        {
            base.GetObjectData(info, ctxt);
        }
    }
}
