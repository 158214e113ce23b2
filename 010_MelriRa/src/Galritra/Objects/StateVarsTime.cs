/*
 * Holds a float time state variable with a default and a separate EventData float, and sends
 * values to subscribers as DataMsg float payloads. Every message is built with type
 * TYPE_STATE_VAR_QUERY_RESPONSE_TIME. DataFloat is set after construction, then the message is
 * passed to Parent.Parent.DmSendMessage. NotifySubscriber and NotifyEventSubscriber broadcast Data
 * and EventData respectively to the whole SubscriberList under syncLock. The overloads taking a
 * Subscriber send Data only to matching entries.
 */
using Galritra.Messages;

namespace Galritra.Objects
{
    public class StateVarsTime : StateVars
    {
        public StateVarsTime(float initValue = 0, bool Resetable = false, bool AutomationSafe = false)
        {
            // Data and DefaultData start at initValue, which defaults to 0. EventData starts at 0.
            DefaultData = Data = initValue;
            DefaultsResetable = Resetable;
            AutomationSafeFlag = AutomationSafe;
        }
        public float Data { get; set; }
        public float DefaultData { get; set; }
        /// <summary>
        /// Only NotifyEventSubscriber sends EventData. Setting it leaves Data and DefaultData
        /// unchanged.
        /// </summary>
        public float EventData { get; set; }

        public override void CopyFromDefault()
        {
            // Data is replaced silently. A notify method must follow for subscribers to receive
            // the restored value.
            Data = DefaultData;    
        }

        public override void CopyToDefault()
        {
            DefaultData = Data;
        }
        
        public override void NotifyEventSubscriber()
        {
            lock (syncLock)
            {
                foreach (Subscriber s in SubscriberList)
                {
                    // The message type is passed to the constructor. The addressing fields are set
                    // in the initializer, and the float is assigned on the next line.
                    DataMsg ThisMessage = new DataMsg(Message.eMsgType.TYPE_STATE_VAR_QUERY_RESPONSE_TIME)
                    {
                        DestServerID = s.SubscriberServerID,
                        DestHandle = s.SubscriberHandle,
                        SvParamID = s.SubscriberSvID,
                        SrcHandle = Parent.Handle,
                        SourceServerID = Parent.Parent.DeviceServerID
                    };
                    // EventData is sent instead of Data and is not cleared after sending.
                    ThisMessage.DataFloat = EventData;
                    Parent.Parent.DmSendMessage(ThisMessage);
                }
            }         
        }

        public override void NotifySubscriber()
        {
            lock (syncLock)
            {
                foreach (Subscriber s in SubscriberList)
                {
                    DataMsg ThisMessage = new DataMsg(Message.eMsgType.TYPE_STATE_VAR_QUERY_RESPONSE_TIME)
                    {
                        DestServerID = s.SubscriberServerID,
                        DestHandle = s.SubscriberHandle,
                        SvParamID = s.SubscriberSvID,
                        SrcHandle = Parent.Handle,
                        SourceServerID = Parent.Parent.DeviceServerID
                    };
                    // Each subscriber in the list gets one message carrying the current Data.
                    ThisMessage.DataFloat = Data;
                    Parent.Parent.DmSendMessage(ThisMessage);
                }
            }         
        }

        public override void NotifySubscriber(Subscriber NewSub)
        {
            lock (syncLock)
            {
                foreach (Subscriber s in SubscriberList)
                {
                    // A message goes out only for entries equal to NewSub in SvID, handle and
                    // server ID. With no match, nothing is sent.
                    if (NewSub.SubscriberSvID == s.SubscriberSvID &&
                         NewSub.SubscriberHandle == s.SubscriberHandle &&
                          NewSub.SubscriberServerID == s.SubscriberServerID)
                    {
                        DataMsg ThisMessage = new DataMsg(Message.eMsgType.TYPE_STATE_VAR_QUERY_RESPONSE_TIME)
                        {
                            DestServerID = s.SubscriberServerID,
                            DestHandle = s.SubscriberHandle,
                            SvParamID = s.SubscriberSvID,
                            SrcHandle = Parent.Handle,
                            SourceServerID = Parent.Parent.DeviceServerID
                        };
                        ThisMessage.DataFloat = Data;
                        Parent.Parent.DmSendMessage(ThisMessage);
                    }
                }
            }         
        }
        public override void LocalNotifySubscriber(Subscriber NewSub)
        {
            lock (syncLock)
            {
                foreach (Subscriber s in SubscriberList)
                {
                    // The body sends the same type and float payload as
                    // NotifySubscriber(Subscriber).
                    if (NewSub.SubscriberSvID == s.SubscriberSvID &&
                         NewSub.SubscriberHandle == s.SubscriberHandle &&
                          NewSub.SubscriberServerID == s.SubscriberServerID)
                    {
                        DataMsg ThisMessage = new DataMsg(Message.eMsgType.TYPE_STATE_VAR_QUERY_RESPONSE_TIME)
                        {
                            DestServerID = s.SubscriberServerID,
                            DestHandle = s.SubscriberHandle,
                            SvParamID = s.SubscriberSvID,
                            SrcHandle = Parent.Handle,
                            SourceServerID = Parent.Parent.DeviceServerID
                        };
                        ThisMessage.DataFloat = Data;
                        Parent.Parent.DmSendMessage(ThisMessage);
                    }
                }
            }         
        }
    }
}
