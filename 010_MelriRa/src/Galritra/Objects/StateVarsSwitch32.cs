/*
 * Holds a 32-bit switch state variable with a default and sends it to subscribers as a four-byte
 * DataMsg DataBlock. Each notify method encodes Data low byte first and calls
 * Parent.Parent.DmSendMessage once per chosen subscriber while holding syncLock.
 * NotifySubscriber() covers the whole SubscriberList. The two overloads taking a Subscriber send
 * only to entries whose three IDs match it. Unlike the byte and 16-bit variants, the constructor
 * requires an initial value, and nothing sends automatically when Data is assigned.
 */
using System;
using Galritra.Messages;

namespace Galritra.Objects
{
    public class StateVarsSwitch32 : StateVars
    {
        /// <summary>
        /// initValue has no default, so every construction must pass a starting value. Resetable
        /// and AutomationSafe still default to false.
        /// </summary>
        public StateVarsSwitch32(UInt32 initValue, bool Resetable = false, bool AutomationSafe = false)
        {
            DefaultData = Data = initValue;
            DefaultsResetable = Resetable;
            AutomationSafeFlag = AutomationSafe;
        }
        public UInt32 Data { get; set; }
        public UInt32 DefaultData { get; set; }

        public override void NotifySubscriber()
        {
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
                        DataBlock =new byte[] {(byte)( Data & 0x000000FF),
                                               (byte)((Data & 0x0000FF00)>>8),
                                               (byte)((Data & 0x00FF0000)>>16),
                                               (byte)((Data & 0xFF000000)>>24),
                                              
                                              }
                    };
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
                    // A message is sent only for list entries equal to NewSub in all three IDs.
                    // With no match, nothing is sent.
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
                            DataBlock = new byte[] {(byte)( Data & 0x000000FF),
                                               (byte)((Data & 0x0000FF00)>>8),
                                               (byte)((Data & 0x00FF0000)>>16),
                                               (byte)((Data & 0xFF000000)>>24)}
                        };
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
                    // Matching and encoding are the same as in NotifySubscriber(Subscriber).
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
                            DataBlock = new byte[] {(byte)( Data & 0x000000FF),
                                               (byte)((Data & 0x0000FF00)>>8),
                                               (byte)((Data & 0x00FF0000)>>16),
                                               (byte)((Data & 0xFF000000)>>24)}
                        };
                        Parent.Parent.DmSendMessage(ThisMessage);
                    }
                }
            }
             
        }
        public override void CopyFromDefault()
        {
            // Only the stored value is replaced. Subscribers are not told until a notify method
            // runs.
            Data = DefaultData;
        }

        public override void CopyToDefault()
        {
            DefaultData = Data;
        }
    }
}
