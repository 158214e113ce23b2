/*
 * Holds a one-byte switch or mode state variable with a default, plus a separate EventData byte.
 * Each notify method wraps a single byte in a DataMsg DataBlock and sends it through
 * Parent.Parent.DmSendMessage, one message per matching subscriber. NotifySubscriber and
 * NotifyEventSubscriber both broadcast to the whole SubscriberList: the first sends Data, the
 * second sends EventData. The two methods taking a Subscriber send Data only to list entries whose
 * three IDs match. SetAndNotify stores a byte and then broadcasts it.
 */
using Galritra.Messages;

namespace Galritra.Objects
{
    public class StateVarsSwitch : StateVars
    {
        /// <summary>
        /// Pair modes of an input channel, numbered as StateVariableIDs.InputChannelModes.
        /// </summary>
        public enum ModeValues : byte
        {
            /// <summary>
            /// The values skip 3, so casting 3 to ModeValues gives a value with no name.
            /// </summary>
            OFF = 0,
            LINK = 1,
            STW = 2,
            TalkBack = 4,
            B_INTO_ASTW = 5,
            A_INTO_BSTW = 6,
            B_INTO_ALINK = 7,
            A_INTO_BLINK = 8,
            TalkBack_from_E1B1_Cards = 9,
            PhonesTalkBack_from_E1B1_Cards = 10
        }

        /// <summary>
        /// Values of an instance request switch; the cleared switch is free to be used again.
        /// </summary>
        public enum InstanceRequests : byte
        {
            /// <summary>
            /// It has no explicit value, so it is 0, the same as the constructor's default
            /// initValue.
            /// </summary>
            INSTANCE_UNAVAILABLE
        }

        public StateVarsSwitch(byte initValue = 0, bool Resetable = false, bool AutomationSafe = false)
        {
            // Data and DefaultData start at the same byte, and EventData starts at 0.
            DefaultData = Data = initValue;
            DefaultsResetable = Resetable;
            AutomationSafeFlag = AutomationSafe;
        }
        public byte Data { get; set; }
        public byte DefaultData { get; set; }
        /// <summary>
        /// EventData is separate from Data. Setting it changes neither Data nor DefaultData, and
        /// only NotifyEventSubscriber sends it.
        /// </summary>
        public byte EventData { get; set; }
        //-----------------------------------------------------------------------
        public override void NotifyEventSubscriber()
        {
            // The method holds syncLock while it sends to every subscriber. The payload is
            // EventData rather than Data, and EventData is left unchanged afterwards.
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
                        DataBlock = new byte[] { EventData }
                    };
                    Parent.Parent.DmSendMessage(ThisMessage);
                }
            }
        }

        //-----------------------------------------------------------------------
        public override void NotifySubscriber()
        {
            lock (syncLock)
            {
                // Each subscriber in the list gets its own message, holding a one-element
                // DataBlock with the current Data byte.
                foreach (Subscriber s in SubscriberList)
                {
                    DataMsg ThisMessage = new DataMsg
                    {
                        DestServerID = s.SubscriberServerID,
                        DestHandle = s.SubscriberHandle,
                        SvParamID = s.SubscriberSvID,
                        SrcHandle = Parent.Handle,
                        SourceServerID = Parent.Parent.DeviceServerID,
                        DataBlock = new byte[] { Data }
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
                    // All three IDs must equal NewSub's for a message to be sent. If there is no
                    // match, nothing is sent.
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
                            DataBlock = new byte[] { Data }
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
                    // The matching and the one-byte payload are the same as in
                    // NotifySubscriber(Subscriber).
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
                            DataBlock = new byte[] { Data }
                        };
                        Parent.Parent.DmSendMessage(ThisMessage);
                    }
                }
            }
             
        }

        //-----------------------------------------------------------------------
        public override void CopyFromDefault()
        {
            // Assigning Data here sends nothing. Subscribers hear the change only on a later
            // notify call.
            Data = DefaultData;
        }

        public override void CopyToDefault()
        {
            DefaultData = Data;
        }

        public void SetAndNotify(byte newDataValue)
        {
            // Data is stored before NotifySubscriber runs, so the broadcast carries the new byte
            // to the whole list.
            Data = newDataValue;
            NotifySubscriber();
        }
    }
}
