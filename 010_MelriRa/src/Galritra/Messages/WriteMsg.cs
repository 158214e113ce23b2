using System;
using System.Runtime.Serialization;

namespace Galritra.Messages
{
    /// <summary>
    /// A data message that writes a value into a state variable; it carries the same payload as
    /// DataMsg.
    /// </summary>
    [Serializable]
    public class WriteMsg : DataMsg
    {
        public WriteMsg() : base(eMsgType.WriteMsg)
        {
        }

        public WriteMsg(SerializationInfo info, StreamingContext ctxt)
            : base(info, ctxt)
        {
        }
    }
}
