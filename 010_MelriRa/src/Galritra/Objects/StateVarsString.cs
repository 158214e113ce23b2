/*
 * Holds a text state variable with a current value and a saved default, and pushes the value to
 * subscribers as DataMsg string payloads. Every notify method builds one message per matching
 * entry in the inherited SubscriberList and sends it through Parent.Parent.DmSendMessage. The
 * message is addressed to the subscriber's server, handle and parameter ID, and tagged with the
 * owner's handle and device server ID. SetAndNotify stores a value and then broadcasts it.
 * DatatoStringArray reads the same value as a comma-separated list.
 */
using System;
using Galritra.Messages;

namespace Galritra.Objects
{
    public class StateVarsString : StateVars
    {
        public StateVarsString(String initValue = "", bool Resetable = false, bool AutomationSafe = false)
        {
            // Data and DefaultData start equal, so CopyFromDefault right after construction
            // changes nothing. Passing null explicitly stores null in both.
            DefaultData = Data = initValue;
            DefaultsResetable = Resetable;
            AutomationSafeFlag = AutomationSafe;
        }
        public String Data { get; set; }
        public String DefaultData { get; set; }

        //-----------------------------------------------------------------------
        public override void NotifySubscriber()
        {
            // The lock on syncLock is held until every message has been sent. Any other code that
            // takes the same lock waits for the whole broadcast. With an empty list, nothing is
            // sent.
            lock (syncLock)
            {
                foreach (Subscriber s in SubscriberList)
                {
                    DataMsg ThisMessage = new DataMsg
                    {
                        DestServerID = s.SubscriberServerID,
                        DestHandle = s.SubscriberHandle,
                        SvParamID = s.SubscriberSvID,
                        SrcHandle = Parent.Handle,
                        SourceServerID = Parent.Parent.DeviceServerID,
                        DataString = Data
                    };
                    Parent.Parent.DmSendMessage(ThisMessage);
                }
            }         
        }

        //-----------------------------------------------------------------------
        public override void NotifySubscriber(Subscriber NewSub)
        {
            lock (syncLock)
            {
                foreach (Subscriber s in SubscriberList)
                {
                    // An entry matches only when all three IDs equal NewSub's. If NewSub is not in
                    // the list, no message goes out. Two identical entries each get a copy.
                    if (NewSub.SubscriberSvID == s.SubscriberSvID &&
                         NewSub.SubscriberHandle == s.SubscriberHandle &&
                          NewSub.SubscriberServerID == s.SubscriberServerID)
                    {
                        DataMsg ThisMessage = new DataMsg
                        {
                            DestServerID = s.SubscriberServerID,
                            DestHandle = s.SubscriberHandle,
                            SvParamID = s.SubscriberSvID,
                            SrcHandle = Parent.Handle,
                            SourceServerID = Parent.Parent.DeviceServerID,
                            DataString = Data
                        };
                        Parent.Parent.DmSendMessage(ThisMessage);
                    }
                }
            }
           
        }
        //-----------------------------------------------------------------------
        public override void LocalNotifySubscriber(Subscriber NewSub)
        {
            lock (syncLock)
            {
                foreach (Subscriber s in SubscriberList)
                {
                    // The body matches and sends exactly as NotifySubscriber(Subscriber) does,
                    // with the same string payload and destination.
                    if (NewSub.SubscriberSvID == s.SubscriberSvID &&
                         NewSub.SubscriberHandle == s.SubscriberHandle &&
                          NewSub.SubscriberServerID == s.SubscriberServerID)
                    {
                        DataMsg ThisMessage = new DataMsg
                        {
                            DestServerID = s.SubscriberServerID,
                            DestHandle = s.SubscriberHandle,
                            SvParamID = s.SubscriberSvID,
                            SrcHandle = Parent.Handle,
                            SourceServerID = Parent.Parent.DeviceServerID,
                            DataString = Data
                        };
                        Parent.Parent.DmSendMessage(ThisMessage);
                    }
                }
            }
             
        }

        //-----------------------------------------------------------------------
        public override void CopyFromDefault()
        {
            // Only the stored value changes. No subscriber is notified, so callers must call a
            // notify method themselves if the change should be seen.
            Data = DefaultData;
        }

        public override void CopyToDefault()
        {
            DefaultData = Data;
        }

        public void SetAndNotify(String newDataValue)
        {
            // Null becomes "", which keeps Data non-null for DatatoStringArray. Data is assigned
            // before NotifySubscriber, so every message carries the new value.
            Data = (newDataValue == null) ? "" : (newDataValue);
            NotifySubscriber();
        }

        public String [] DatatoStringArray()
        {
            String sa = Data;
            String[] stringSeparators = new String[] { "," };
            String[] result;
            // Empty pieces are dropped and spaces are kept. For example, "a,,b," gives ["a","b"],
            // "a, b" gives ["a"," b"], and "" gives an empty array.
            result = sa.Split(stringSeparators, StringSplitOptions.RemoveEmptyEntries);
            return result;
        }
    }
}
