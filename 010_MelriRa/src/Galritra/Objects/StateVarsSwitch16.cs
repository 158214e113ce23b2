/*
 * Holds a 16-bit switch state variable with a default and sends it to subscribers as a two-byte
 * DataMsg DataBlock. All three notify methods encode Data low byte first and send through
 * Parent.Parent.DmSendMessage while holding syncLock. One method broadcasts to the whole
 * SubscriberList, and two send only to entries matching a given subscriber. There is no
 * SetAndNotify, so assigning Data sends nothing until a notify method is called.
 */
using System;
using Galritra.Messages;

namespace Galritra.Objects
{
    public class StateVarsSwitch16 : StateVars
    {
        public StateVarsSwitch16(UInt16 initValue = 0, bool Resetable = false, bool AutomationSafe = false)
        {
            // Both values start at initValue, which defaults to 0.
            DefaultData = Data = initValue;
            DefaultsResetable = Resetable;
            AutomationSafeFlag = AutomationSafe;
        }
        public UInt16 Data { get;  set; }
        public UInt16 DefaultData { get; set; }

        public override void NotifySubscriber()
        {
            lock (syncLock)
            {
                foreach (Subscriber s in SubscriberList)
                {
                    // One message is built per subscriber, so each DataBlock is a new array.
                    DataMsg ThisMessage = new DataMsg
                    {
                        DestServerID = s.SubscriberServerID,
                        DestHandle = s.SubscriberHandle,
                        SvParamID = s.SubscriberSvID,
                        SrcHandle = Parent.Handle,
                        SourceServerID = Parent.Parent.DeviceServerID,
                        DataBlock =new byte[] {(byte)( Data & 0x00FF),
                                               (byte)((Data & 0xFF00)>>8)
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
                    // Only list entries whose SvID, handle and server ID all equal NewSub's are
                    // sent the two-byte value.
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
                            DataBlock =new byte[] {(byte)( Data & 0x00FF),
                                                   (byte)((Data & 0xFF00)>>8)
                                                  }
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
                    // The body matches and encodes exactly as NotifySubscriber(Subscriber) does.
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
                            DataBlock =new byte[] {(byte)( Data & 0x00FF),
                                                   (byte)((Data & 0xFF00)>>8)
                                                  }
                        };
                        Parent.Parent.DmSendMessage(ThisMessage);
                    }
                }
            }
             
        }
        public override void CopyFromDefault()
        {
            // This copies the value only. No message is sent.
            Data = DefaultData;
        }

        public override void CopyToDefault()
        {
            DefaultData = Data;
        }
    }
}
