/*
 * Keeps typed state variables (a byte array, a single byte, or a float) that each hold a current
 * value, a default value and a list of subscribers, each subscriber identified by a service ID, a
 * handle and a server ID. Callers add and remove subscribers through the base class methods, which
 * guard the shared list with syncLock. The subclasses turn the current value into a DataMsg
 * addressed to each subscriber and pass it to Parent.Parent.DmSendMessage. Parent must be set
 * before any notify call, since every message reads its source handle from Parent and its source
 * server ID from Parent.Parent. CopyToDefault and CopyFromDefault move the value between the
 * current and default slots without notifying anyone.
 */
namespace Galritra.Objects
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using Galritra.Messages;
    using Microsoft.Practices.EnterpriseLibrary.Logging;
    using System.Threading;

    /// <summary>
    /// Base for every state variable type in this namespace. It owns the subscriber list and the
    /// add and remove logic. Its notify and default-copy methods do nothing until a subclass
    /// overrides them, so code holding a plain StateVars reference gets typed behavior only through
    /// these virtual calls.
    /// </summary>
    public class StateVars
    {
        /// <summary>
        ///   Syncronization lock for multitasking protection of Subscriber List
        /// </summary>
        public readonly object syncLock = new object();

        /// <summary>
        /// Flag indicating whether defaults can be reset (Setup VS Mission)
        /// </summary>
        public bool DefaultsResetable { get; set; }

        /// <summary>
        /// Flag indication as whether or not StateVar is Automation safe, if not something needs to be done to make it so
        /// </summary>
        public bool AutomationSafeFlag { get; set; }

        /// <summary>
        /// Subroutine to send my state variable value to all subscribed users
        /// </summary>  
        public virtual void NotifySubscriber()
        {
        }

        /// <summary>
        /// Subroutine to send a single my state variable value to a single subscribed user
        /// </summary>  
        public virtual void NotifySubscriber(Subscriber NewSub)
        {
        }

        /// <summary>
        /// Sends the current value to one subscriber. SubscribeTo calls it for a newly added entry
        /// while it still holds syncLock. This base version sends nothing, so a plain StateVars
        /// never delivers an initial value.
        /// </summary>
        public virtual void LocalNotifySubscriber(Subscriber NewSub)
        {
        }

        /// <summary>
        /// Method to restore state variable to default value
        /// </summary>
        public virtual void CopyFromDefault()
        {
        }

        /// <summary>
        /// Method to copy state variable data to its default value
        /// </summary>
        public virtual void CopyToDefault()
        {
        }

        /// <summary>
        ///   Subroutine to notify all subscribers.
        /// </summary>
        public virtual void NotifyEventSubscriber()
        {
        }

        /// <summary>
        /// list of subscribers that needs state variable updates
        /// </summary>
        public LinkedList<Subscriber> SubscriberList = new LinkedList<Subscriber>();
        public LinkedList<Subscriber> DisabledSubscriberList = new LinkedList<Subscriber>();

        /// <summary>
        /// Reference to the parent SvController
        /// </summary>
        public BaseObject Parent { get; set; }

        /// <summary>
        /// Subrourine to add a new subscriber to the state Variable
        /// </summary>
        /// <param name="SubscriberSvID">service being subscribed</param>
        /// <param name="SubscriberHandle">handle of subscribing service</param>
        /// <param name="SubscriberServerID">server id of subscribing service</param>
        public bool SubscribeTo(ushort subscriberSvID, ushort subscriberHandle, Message.eServerIDs subscriberServerID, bool Notify = false)
        {
            // Stays true unless an entry with the same service ID, handle and server ID already
            // exists. It becomes the return value, which tells the caller whether a new entry was
            // added.
            bool AddNew = true;
            lock (syncLock)     // only allow the object to be accessed by one client at a time.
            {
                // Linear scan over the whole list. A subscriber is the triple of all three IDs, so
                // the same service and handle on a different server counts as a new entry.
                // Example: with (5, 12, A) in the list, a call with (5, 12, A) returns false and
                // adds nothing, while a call with (5, 13, A) is appended.
                foreach (var sub in SubscriberList)
                {
                    if ((subscriberSvID == sub.SubscriberSvID) && (subscriberHandle == sub.SubscriberHandle) && (subscriberServerID == sub.SubscriberServerID))
                    {
                        AddNew = false;
                        // One match is enough to reject the request, so the scan stops early.
                        break;
                    }
                }
                if (AddNew)
                {
                    // Built from the three arguments only; any other Subscriber state starts as
                    // that type's constructor leaves it.
                    Subscriber NewSubscriber = new Subscriber(subscriberSvID, subscriberHandle, subscriberServerID);
                    // Appended at the end, so the notify loops in the subclasses visit subscribers
                    // in the order they subscribed.
                    SubscriberList.AddLast(NewSubscriber);
                    // LocalNotifySubscriber runs inside this lock. That works because a C# lock is
                    // reentrant for the thread that already holds it, and the subclass overrides
                    // take syncLock again.
                    if (Notify)
                    {
                        LocalNotifySubscriber(NewSubscriber);       //  sent to new subscriber only.  Others will receive there updates during normal notify cycles
                    }
                }
            }
            // False means the triple was already present. In that case nothing was appended and
            // the optional initial notify did not run, even when Notify was true.
            return AddNew;
        }


        /// <summary>
        /// Removes the entry that matches all three IDs and reports whether one was found. Asking
        /// to remove a subscriber that is not in the list just returns false and changes nothing.
        /// </summary>
        public bool UnSubscribe(ushort subscriberSvID, ushort subscriberHandle, Message.eServerIDs subscriberServerID)
        {
            bool subscriberFound = false;
            // Taken so that removal cannot interleave with a subscribe or a notify loop running on
            // another thread over the same list.
            lock (syncLock)
            {
                foreach (Subscriber s in SubscriberList)
                {
                    if ((subscriberSvID == s.SubscriberSvID) && (subscriberHandle == s.SubscriberHandle) && (subscriberServerID == s.SubscriberServerID))
                    {
                        // Removing the node invalidates the list's enumerator. The break that
                        // follows ends the foreach before its next MoveNext, which would otherwise
                        // throw InvalidOperationException.
                        SubscriberList.Remove(s);
                        subscriberFound = true;
                        break;
                    }
                }
            }
            // True only when an entry was actually removed.
            return subscriberFound;
        }

        /// <summary>
        /// Matches on the server ID alone, whatever the service ID or handle. As in UnSubscribe,
        /// the loop ends right after the first Remove because the enumerator can no longer be used.
        /// The return value tells whether any entry was removed.
        /// </summary>
        public bool UnSubscribeAll(Message.eServerIDs subscriberServerID)
        {
            bool subscriberFound = false;
            lock (syncLock)
            {
                foreach (var s in SubscriberList)
                {
                    if (subscriberServerID == s.SubscriberServerID)
                    {
                        // The removal happens while the foreach is active, so the break below is
                        // what keeps the enumerator from being advanced again.
                        SubscriberList.Remove(s);
                        subscriberFound = true;
                        break;
                    }
                }
            }
            return subscriberFound;
        }

        /// <summary>
        /// Matches on the service ID alone, whatever the handle or server. It stops after the first
        /// removal like the other unsubscribe methods and returns whether an entry was removed.
        /// </summary>
        public bool UnSubscribeSv(ushort subscriberSvID)
        {
            bool subscriberFound = false;
            lock (syncLock)
            {
                foreach (var s in SubscriberList)
                {
                    if (subscriberSvID == s.SubscriberSvID)
                    {
                        // The removal plus the break below follow the same pattern as UnSubscribe:
                        // leave the loop before the changed list is enumerated again.
                        SubscriberList.Remove(s);
                        subscriberFound = true;
                        break;
                    }
                }
            }
            return subscriberFound;
        }

        /// <summary>
        /// Every subclass constructor in this file chains to this one implicitly. Their Parent
        /// therefore starts null and must be assigned afterward, before any notify call
        /// dereferences it.
        /// </summary>
        public StateVars()
        {
            Parent = null;
            // Subclass constructors overwrite this with their AutomationSafe argument after this
            // base constructor has run.
            AutomationSafeFlag = false;
        }

        /// <summary>
        /// Same as the parameterless constructor, but it assigns Parent at once so notify calls can
        /// run as soon as construction ends.
        /// </summary>
        public StateVars(BaseObject p)
        {
            Parent = p;
            AutomationSafeFlag = false;
        }

        /// <summary>
        /// Writes the calling thread's stack to the General log category frame by frame, then
        /// flushes and pauses. It does not touch any state variable or the subscriber list.
        /// </summary>
        public static void dumpStack()
        {
            // debugging stack
            StackTrace st = new StackTrace(true);
            // Indent prefix that grows by two spaces per frame, so callers further up the stack
            // are indented deeper. Frame 0 has no prefix and frame 3 gets six spaces.
            string msg = "";
            // Frame 0 is dumpStack itself, and each higher index is the caller of the frame before
            // it.
            for (int i = 0; i < st.FrameCount; i++)
            {
                StackFrame sf = st.GetFrame(i);

                // The prefix becomes part of the format string. This works because the prefix only
                // ever contains spaces and no braces.
                Logger.Write(string.Format(msg + " Method: {0}", sf.GetMethod()), "General");
                // File names and line numbers come from debug symbols. Without them, GetFileName
                // returns null and GetFileLineNumber returns 0, so those lines log an empty name
                // or a zero.
                Logger.Write(string.Format(msg + " File: {0}", sf.GetFileName()), "General");
                Logger.Write(string.Format(msg + " Line Number: {0}", sf.GetFileLineNumber()), "General");
                msg += "  ";
            }
            // Written once after all frames, as the closing marker of the dump.
            Logger.Write("DALRIVIK8 StateVars StackDump EXIT", "General");
            // Flushes the logging context items before the pause.
            Logger.FlushContextItems();
            // Blocks the calling thread for two seconds before returning.
            Thread.Sleep(2000);
        }
    }

    /// <summary>
    /// Holds a byte array value. Data and DefaultData are references, so copying between them makes
    /// both point at one array rather than duplicating its bytes.
    /// </summary>
    public class StateVarsBlock : StateVars
    {

        /// <summary>
        /// podder storage locations for data
        /// </summary>
        public byte[] Data { get; set; }

        /// <summary>
        /// Default slot. It starts as the same array instance as Data.
        /// </summary>
        public byte[] DefaultData { get; set; }

        public StateVarsBlock(byte[] initValue, bool Resetable = false, bool AutomationSafe = false)
        {
            // Both properties receive the caller's array itself. Changing its bytes in place
            // therefore changes the current value and the default together, until SetAndNotify
            // gives Data an array of its own.
            this.DefaultData = this.Data = initValue;
            this.DefaultsResetable = Resetable;
            this.AutomationSafeFlag = AutomationSafe;
        }

        /// <summary>
        /// Method to restore state variable to default value
        /// </summary>
        public override void CopyFromDefault()
        {
            // Reference assignment. Afterwards Data and DefaultData are the same array, so a later
            // in-place edit through either one shows in both. No subscriber hears of the reset
            // until a notify method runs.
            Data = DefaultData;
        }

        /// <summary>
        /// Method to copy val to default
        /// </summary>
        public override void CopyToDefault()
        {
            // Stores the current array reference as the default; it does not take a snapshot of
            // the bytes. A later in-place write to Data also alters the default, unlike a
            // SetAndNotify call, which swaps in a new array.
            DefaultData = Data;
        }


        /// <summary>
        /// Subroutine to send my state variable value to all subscribed users
        /// </summary> 
        public override void NotifySubscriber()
        {
            // Holding syncLock for the whole loop keeps subscribe and unsubscribe calls from other
            // threads out while the list is enumerated. Those calls wait until every DmSendMessage
            // call here has returned.
            lock (syncLock)
            {
                foreach (var sub in SubscriberList)
                {
                    // Each message is addressed to the subscriber's own server, handle and service
                    // ID. The source fields name this variable's parent handle and the
                    // grandparent's server ID, and the block is whatever array Data refers to at
                    // this moment.
                    DataMsg TempDataMsg = new DataMsg()
                    {
                        DestServerID = sub.SubscriberServerID,
                        DestHandle = sub.SubscriberHandle,
                        SvParamID = sub.SubscriberSvID,
                        SrcHandle = this.Parent.Handle,
                        SourceServerID = Parent.Parent.DeviceServerID,
                        DataBlock = Data
                    };

                    // One message per list entry, in subscription order. An empty list sends
                    // nothing.
                    this.Parent.Parent.DmSendMessage(TempDataMsg);
                }
            }
        }

        /// <summary>
        /// Subroutine to send a single state variable value to a single subscriber
        /// </summary>
        public override void NotifySubscriber(Subscriber NewSub)
        {
            // Sends only if NewSub's three IDs still match an entry. A subscriber removed since
            // the caller obtained it gets nothing, and the call returns quietly.
            lock (syncLock)
            {
                // The whole list is scanned, not just until the first match.
                foreach (var sub in SubscriberList)
                {
                    //--- Make sure subscriber still subscribed --------------------     
                    if ((NewSub.SubscriberSvID == sub.SubscriberSvID) && (NewSub.SubscriberHandle == sub.SubscriberHandle) && (NewSub.SubscriberServerID == sub.SubscriberServerID))
                    {
                        // The fields are read from the list entry, which carries the same three
                        // IDs as NewSub at this point.
                        DataMsg TempDataMsg = new DataMsg()
                        {
                            DestServerID = sub.SubscriberServerID,
                            DestHandle = sub.SubscriberHandle,
                            SvParamID = sub.SubscriberSvID,
                            SrcHandle = this.Parent.Handle,
                            SourceServerID = Parent.Parent.DeviceServerID,
                            DataBlock = Data
                        };

                        // Entries added through SubscribeTo are unique by these three IDs, so a
                        // list built that way yields one message per call.
                        this.Parent.Parent.DmSendMessage(TempDataMsg);
                    }
                }
            }
        }

        /// <summary>
        /// Subroutine to assign a state variable value and then send it to all subscribed users
        /// </summary>
        /// <param name="newDataValue">the new value for the state variable</param>
        public void SetAndNotify(byte[] newDataValue)
        {
            // Allocates a fresh array, so the new value shares storage with neither the caller's
            // array nor DefaultData. A null argument throws on Length before Data is changed.
            Data = new byte[newDataValue.Length];
            // Copies every byte. The new array has the argument's length, so a block of a
            // different size replaces the old one entirely, and an empty argument leaves Data as
            // an empty array.
            Array.Copy(newDataValue, Data, newDataValue.Length);
            // Sends to every subscriber. The assignment above runs outside syncLock; only the send
            // loop takes the lock.
            NotifySubscriber();
        }

        
        /// <summary>
        /// Subroutine to send a single my state variable value to a single subscribed user
        /// </summary>
        /// <param name="NewSub">New subscriber</param>
        public override void LocalNotifySubscriber(Subscriber NewSub)
        {
            // Same matching and message as NotifySubscriber(Subscriber). This is the override
            // SubscribeTo calls for a new entry, and by then that thread already holds syncLock,
            // so taking it again here does not block.
            lock (syncLock)
            {
                foreach (var sub in SubscriberList)
                {
                    //--- Make sure subscriber still subscribed --------------------  
                    if ((NewSub.SubscriberSvID == sub.SubscriberSvID) && (NewSub.SubscriberHandle == sub.SubscriberHandle) && (NewSub.SubscriberServerID == sub.SubscriberServerID))
                    {
                        DataMsg TempDataMsg = new DataMsg()
                        {
                            DestServerID = sub.SubscriberServerID,
                            DestHandle = sub.SubscriberHandle,
                            SvParamID = sub.SubscriberSvID,
                            SrcHandle = this.Parent.Handle,
                            SourceServerID = Parent.Parent.DeviceServerID,
                            DataBlock = Data
                        };

                        // Sends the array Data refers to when the entry is matched, so the new
                        // subscriber gets the value current at subscription time.
                        this.Parent.Parent.DmSendMessage(TempDataMsg);
                    }
                }
            }
        }
    }


    /// <summary>
    /// Holds one byte and sends it wrapped as a one-element data block, using the same
    /// parameterless DataMsg constructor as StateVarsBlock.
    /// </summary>
    public class StateVarsByte : StateVars
    {
        /// <summary>
        /// podder storage locations for data
        /// </summary>
        public byte Data { get; set; }

        /// <summary>
        /// Byte is a value type, so unlike StateVarsBlock the default is an independent copy of the
        /// value from the start.
        /// </summary>
        public byte DefaultData { get; set; }

        public StateVarsByte(byte initValue, bool Resetable = false, bool AutomationSafe = false)
        {
            // Both slots receive the same initial byte.
            this.DefaultData = this.Data = initValue;
            this.DefaultsResetable = Resetable;
            this.AutomationSafeFlag = AutomationSafe;
        }

        /// <summary>
        /// Method to restore state variable to default value
        /// </summary>
        public override void CopyFromDefault()
        {
            // Restores the saved byte. Subscribers are not told until a notify method runs.
            Data = DefaultData;
        }

        /// <summary>
        /// Method to copy val to default
        /// </summary>
        public override void CopyToDefault()
        {
            // Saves the current byte as the new default. Later changes to Data do not affect it.
            DefaultData = Data;
        }


        /// <summary>
        /// Subroutine to send my state variable value to all subscribed users
        /// </summary>
        public override void NotifySubscriber()
        {
            // The lock is held across every send, so the subscriber set cannot change partway
            // through the broadcast.
            lock (syncLock)
            {
                foreach (var sub in SubscriberList)
                {
                    // Example: Data = 7 goes out as the block {7}. A new one-element array is
                    // built for each subscriber.
                    DataMsg t = new DataMsg()
                    {
                        DestServerID = sub.SubscriberServerID,
                        DestHandle = sub.SubscriberHandle,
                        SvParamID = sub.SubscriberSvID,
                        SrcHandle = this.Parent.Handle,
                        SourceServerID = Parent.Parent.DeviceServerID,
                        DataBlock = new byte[1] { Data }
                    };

                    // One send per entry, in list order; no subscribers means no messages.
                    this.Parent.Parent.DmSendMessage(t);
                }
            }
        }

        /// <summary>
        /// Sends the byte only to a list entry that still matches NewSub by service ID, handle and
        /// server ID. If none matches, nothing is sent.
        /// </summary>
        public override void NotifySubscriber(Subscriber NewSub)
        {
            lock (syncLock)
            {
                foreach (var sub in SubscriberList)
                {
                    //--- Make sure subscriber still subscribed --------------------     
                    if ((NewSub.SubscriberSvID == sub.SubscriberSvID) && (NewSub.SubscriberHandle == sub.SubscriberHandle) && (NewSub.SubscriberServerID == sub.SubscriberServerID))
                    {
                        // The value is read while the lock is held, so it is the byte current at
                        // the time of the match.
                        DataMsg t = new DataMsg()
                        {
                            DestServerID = sub.SubscriberServerID,
                            DestHandle = sub.SubscriberHandle,
                            SvParamID = sub.SubscriberSvID,
                            SrcHandle = this.Parent.Handle,
                            SourceServerID = Parent.Parent.DeviceServerID,
                            DataBlock = new byte[1] { Data }
                        };

                        this.Parent.Parent.DmSendMessage(t);
                    }
                }
            }
        }

        /// <summary>
        /// Same matching and one-byte message as the override above. SubscribeTo reaches it for a
        /// new entry with syncLock already held by the same thread.
        /// </summary>
        public override void LocalNotifySubscriber(Subscriber NewSub)
        {
            lock (syncLock)
            {
                foreach (var sub in SubscriberList)
                {
                    //--- Make sure subscriber still subscribed --------------------     
                    if ((NewSub.SubscriberSvID == sub.SubscriberSvID) && (NewSub.SubscriberHandle == sub.SubscriberHandle) && (NewSub.SubscriberServerID == sub.SubscriberServerID))
                    {
                        DataMsg t = new DataMsg()
                        {
                            DestServerID = sub.SubscriberServerID,
                            DestHandle = sub.SubscriberHandle,
                            SvParamID = sub.SubscriberSvID,
                            SrcHandle = this.Parent.Handle,
                            SourceServerID = Parent.Parent.DeviceServerID,
                            DataBlock = new byte[1] { Data }
                        };

                        // Delivered through the grandparent, like every other send in this file.
                        this.Parent.Parent.DmSendMessage(t);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Holds one float and sends it through the float message type, setting DataFloat instead of a
    /// data block. The six float classes after it repeat this pattern, and only StateVarsPercentage
    /// adds a setter.
    /// </summary>
    public class StateVarsDegree : StateVars
    {
        /// <summary>
        /// podder storage locations for data
        /// </summary>
        public float Data { get; set; }

        /// <summary>
        /// Float is a value type, so the default is independent of Data after construction.
        /// </summary>
        public float DefaultData { get; set; }

        /// <summary>
        /// initValue defaults to 0, so new StateVarsDegree() starts with 0 as both value and
        /// default.
        /// </summary>
        public StateVarsDegree(float initValue = 0, bool Resetable = false, bool AutomationSafe = false)
        {
            this.DefaultData = this.Data = initValue;
            this.DefaultsResetable = Resetable;
            this.AutomationSafeFlag = AutomationSafe;
        }

        /// <summary>
        /// Subroutine to send my state variable value to all subscribed users
        /// </summary>
        public override void NotifySubscriber()
        {
            // Held for the whole broadcast, so concurrent subscribe or unsubscribe calls wait
            // until all messages are sent.
            lock (syncLock)
            {
                foreach (var sub in SubscriberList)
                {
                    // The eMsgType argument selects the float form of DataMsg, and DataFloat
                    // carries the value unchanged.
                    DataMsg t = new DataMsg(Message.eMsgType.DataFloatMsg)
                    {
                        DestServerID = sub.SubscriberServerID,
                        DestHandle = sub.SubscriberHandle,
                        SvParamID = sub.SubscriberSvID,
                        SrcHandle = this.Parent.Handle,
                        SourceServerID = Parent.Parent.DeviceServerID,
                        DataFloat = Data
                    };

                    // One message per subscriber, in subscription order.
                    this.Parent.Parent.DmSendMessage(t);
                }
            }
        }

        /// <summary>
        /// Sends only while NewSub still matches an entry by all three IDs; otherwise the call does
        /// nothing.
        /// </summary>
        public override void NotifySubscriber(Subscriber NewSub)
        {
            lock (syncLock)
            {
                foreach (var sub in SubscriberList)
                {
                    //--- Make sure subscriber still subscribed --------------------     
                    if ((NewSub.SubscriberSvID == sub.SubscriberSvID) && (NewSub.SubscriberHandle == sub.SubscriberHandle) && (NewSub.SubscriberServerID == sub.SubscriberServerID))
                    {
                        DataMsg t = new DataMsg(Message.eMsgType.DataFloatMsg)
                        {
                            DestServerID = sub.SubscriberServerID,
                            DestHandle = sub.SubscriberHandle,
                            SvParamID = sub.SubscriberSvID,
                            SrcHandle = this.Parent.Handle,
                            SourceServerID = Parent.Parent.DeviceServerID,
                            DataFloat = Data
                        };

                        this.Parent.Parent.DmSendMessage(t);
                    }
                }
            }
        }

        /// <summary>
        /// Method to restore state variable to default value
        /// </summary>
        public override void CopyFromDefault()
        {
            // Float copy, so value and default stay independent after this assignment.
            Data = DefaultData;
        }

        /// <summary>
        /// Method to copy state variable data to its default value
        /// </summary>
        public override void CopyToDefault()
        {
            // Saves the current float as the default without notifying anyone.
            DefaultData = Data;
        }

        /// <summary>
        /// Initial-value send used by SubscribeTo for a new entry. It matches the entry by its
        /// three IDs and sends the float message.
        /// </summary>
        public override void LocalNotifySubscriber(Subscriber NewSub)
        {
            lock (syncLock)
            {
                foreach (var sub in SubscriberList)
                {
                    //--- Make sure subscriber still subscribed --------------------     
                    if ((NewSub.SubscriberSvID == sub.SubscriberSvID) && (NewSub.SubscriberHandle == sub.SubscriberHandle) && (NewSub.SubscriberServerID == sub.SubscriberServerID))
                    {
                        DataMsg t = new DataMsg(Message.eMsgType.DataFloatMsg)
                        {
                            DestServerID = sub.SubscriberServerID,
                            DestHandle = sub.SubscriberHandle,
                            SvParamID = sub.SubscriberSvID,
                            SrcHandle = this.Parent.Handle,
                            SourceServerID = Parent.Parent.DeviceServerID,
                            DataFloat = Data
                        };

                        this.Parent.Parent.DmSendMessage(t);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Float variable with the same behavior as StateVarsDegree, except that the constructor
    /// requires an initial value.
    /// </summary>
    public class StateVarsFloat : StateVars
    {
        /// <summary>
        /// podder storage locations for data
        /// </summary>
        public float Data { get; set; }
        
        /// <summary>
        /// Saved copy of the value, read only by CopyFromDefault and written only by the
        /// constructor and CopyToDefault.
        /// </summary>
        public float DefaultData { get; set; }

        public StateVarsFloat(float initValue, bool Resetable = false, bool AutomationSafe = false)
        {
            // Both slots start from the same float.
            this.DefaultData = this.Data = initValue;
            this.DefaultsResetable = Resetable;
            this.AutomationSafeFlag = AutomationSafe;
        }

        /// <summary>
        /// Subroutine to send my state variable value to all subscribed users
        /// </summary>
        public override void NotifySubscriber()
        {
            // The lock spans the loop, so the list cannot change between the first and last send.
            lock (syncLock)
            {
                foreach (var sub in SubscriberList)
                {
                    // Float message built from the entry's three IDs and the current Data.
                    DataMsg t = new DataMsg(Message.eMsgType.DataFloatMsg)
                    {
                        DestServerID = sub.SubscriberServerID,
                        DestHandle = sub.SubscriberHandle,
                        SvParamID = sub.SubscriberSvID,
                        SrcHandle = this.Parent.Handle,
                        SourceServerID = Parent.Parent.DeviceServerID,
                        DataFloat = Data
                    };

                    this.Parent.Parent.DmSendMessage(t);
                }
            }
        }

        /// <summary>
        /// Targeted send that checks NewSub is still subscribed before building a message.
        /// </summary>
        public override void NotifySubscriber(Subscriber NewSub)
        {
            lock (syncLock)
            {
                foreach (var sub in SubscriberList)
                {
                    //--- Make sure subscriber still subscribed --------------------     
                    if ((NewSub.SubscriberSvID == sub.SubscriberSvID) && (NewSub.SubscriberHandle == sub.SubscriberHandle) && (NewSub.SubscriberServerID == sub.SubscriberServerID))
                    {
                        DataMsg t = new DataMsg(Message.eMsgType.DataFloatMsg)
                        {
                            DestServerID = sub.SubscriberServerID,
                            DestHandle = sub.SubscriberHandle,
                            SvParamID = sub.SubscriberSvID,
                            SrcHandle = this.Parent.Handle,
                            SourceServerID = Parent.Parent.DeviceServerID,
                            DataFloat = Data
                        };

                        this.Parent.Parent.DmSendMessage(t);
                    }
                }
            }
        }

        /// <summary>
        /// Method to restore state variable to default value
        /// </summary>
        public override void CopyFromDefault()
        {
            // Restores the saved float; it takes effect for subscribers on the next notify.
            Data = DefaultData;
        }

        /// <summary>
        /// Method to copy state variable data to its default value
        /// </summary>
        public override void CopyToDefault()
        {
            // Saves the current float as the default.
            DefaultData = Data;
        }

        /// <summary>
        /// Called from SubscribeTo under syncLock for a newly added entry; the inner lock here is
        /// reentrant for that thread.
        /// </summary>
        public override void LocalNotifySubscriber(Subscriber NewSub)
        {
            lock (syncLock)
            {
                foreach (var sub in SubscriberList)
                {
                    //--- Make sure subscriber still subscribed --------------------     
                    if ((NewSub.SubscriberSvID == sub.SubscriberSvID) && (NewSub.SubscriberHandle == sub.SubscriberHandle) && (NewSub.SubscriberServerID == sub.SubscriberServerID))
                    {
                        DataMsg t = new DataMsg(Message.eMsgType.DataFloatMsg)
                        {
                            DestServerID = sub.SubscriberServerID,
                            DestHandle = sub.SubscriberHandle,
                            SvParamID = sub.SubscriberSvID,
                            SrcHandle = this.Parent.Handle,
                            SourceServerID = Parent.Parent.DeviceServerID,
                            DataFloat = Data
                        };

                        this.Parent.Parent.DmSendMessage(t);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Float variable that stores, resets and sends exactly as StateVarsFloat does.
    /// </summary>
    public class StateVarsFreq : StateVars
    {
        /// <summary>
        /// podder storage locations for data
        /// </summary>
        public float Data { get; set; }

        public float DefaultData { get; set; }

        /// <summary>
        /// An initial value is required; it becomes both the current value and the default.
        /// </summary>
        public StateVarsFreq(float initValue, bool Resetable = false, bool AutomationSafe = false)
        {
            this.DefaultData = this.Data = initValue;
            this.DefaultsResetable = Resetable;
            this.AutomationSafeFlag = AutomationSafe;
        }

        /// <summary>
        /// Method to restore state variable to default value
        /// </summary>
        public override void CopyFromDefault()
        {
            Data = DefaultData;
        }

        /// <summary>
        /// Method to copy state variable data to its default value
        /// </summary>
        public override void CopyToDefault()
        {
            DefaultData = Data;
        }

        /// <summary>
        /// Subroutine to send my state variable value to all subscribed users
        /// </summary>
        public override void NotifySubscriber()
        {
            // The broadcast holds syncLock for its full length.
            lock (syncLock)
            {
                foreach (var sub in SubscriberList)
                {
                    // Float form of DataMsg, carrying Data in DataFloat.
                    DataMsg t = new DataMsg(Message.eMsgType.DataFloatMsg)
                    {
                        DestServerID = sub.SubscriberServerID,
                        DestHandle = sub.SubscriberHandle,
                        SvParamID = sub.SubscriberSvID,
                        SrcHandle = this.Parent.Handle,
                        SourceServerID = Parent.Parent.DeviceServerID,
                        DataFloat = Data
                    };

                    this.Parent.Parent.DmSendMessage(t);
                }
            }
        }

        /// <summary>
        /// Sends to NewSub only if it is still in the list by all three IDs.
        /// </summary>
        public override void NotifySubscriber(Subscriber NewSub)
        {
            lock (syncLock)
            {
                foreach (var sub in SubscriberList)
                {
                    //--- Make sure subscriber still subscribed --------------------     
                    if ((NewSub.SubscriberSvID == sub.SubscriberSvID) && (NewSub.SubscriberHandle == sub.SubscriberHandle) && (NewSub.SubscriberServerID == sub.SubscriberServerID))
                    {
                        DataMsg t = new DataMsg(Message.eMsgType.DataFloatMsg)
                        {
                            DestServerID = sub.SubscriberServerID,
                            DestHandle = sub.SubscriberHandle,
                            SvParamID = sub.SubscriberSvID,
                            SrcHandle = this.Parent.Handle,
                            SourceServerID = Parent.Parent.DeviceServerID,
                            DataFloat = Data
                        };

                        this.Parent.Parent.DmSendMessage(t);
                    }
                }
            }
        }

        /// <summary>
        /// Initial send for a new subscriber, reached from SubscribeTo while syncLock is already
        /// held.
        /// </summary>
        public override void LocalNotifySubscriber(Subscriber NewSub)
        {
            lock (syncLock)
            {
                foreach (var sub in SubscriberList)
                {
                    //--- Make sure subscriber still subscribed --------------------     
                    if ((NewSub.SubscriberSvID == sub.SubscriberSvID) && (NewSub.SubscriberHandle == sub.SubscriberHandle) && (NewSub.SubscriberServerID == sub.SubscriberServerID))
                    {
                        DataMsg t = new DataMsg(Message.eMsgType.DataFloatMsg)
                        {
                            DestServerID = sub.SubscriberServerID,
                            DestHandle = sub.SubscriberHandle,
                            SvParamID = sub.SubscriberSvID,
                            SrcHandle = this.Parent.Handle,
                            SourceServerID = Parent.Parent.DeviceServerID,
                            DataFloat = Data
                        };

                        this.Parent.Parent.DmSendMessage(t);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Float variable with the same behavior as StateVarsFloat. Its Data and DefaultData are
    /// declared below the methods, which C# allows.
    /// </summary>
    public class StateVarsGain : StateVars
    {
        public StateVarsGain(float initValue, bool Resetable = false, bool AutomationSafe = false)
        {
            // Assigns the properties declared further down; member order within a class does not
            // change this.
            this.DefaultData = this.Data = initValue;
            this.DefaultsResetable = Resetable;
            this.AutomationSafeFlag = AutomationSafe;
        }

        /// <summary>
        /// Method to restore state variable to default value
        /// </summary>
        public override void CopyFromDefault()
        {
            // Restores the saved float without sending it.
            Data = DefaultData;
        }

        /// <summary>
        /// Method to copy state variable data to its default value
        /// </summary>
        public override void CopyToDefault()
        {
            // Saves the current float as the default.
            DefaultData = Data;
        }

        /// <summary>
        /// podder storage locations for data
        /// </summary>
        public float Data { get; set; }
        
        /// <summary>
        /// Independent float copy of the value, set by the constructor and CopyToDefault.
        /// </summary>
        public float DefaultData { get; set; }
        
        /// <summary>
        /// Subroutine to send my state variable value to all subscribed users
        /// </summary>
        public override void NotifySubscriber()
        {
            // Whole broadcast runs under syncLock.
            lock (syncLock)
            {
                foreach (var sub in SubscriberList)
                {
                    // Float message per subscriber with the current Data.
                    DataMsg t = new DataMsg(Message.eMsgType.DataFloatMsg)
                    {
                        DestServerID = sub.SubscriberServerID,
                        DestHandle = sub.SubscriberHandle,
                        SvParamID = sub.SubscriberSvID,
                        SrcHandle = this.Parent.Handle,
                        SourceServerID = Parent.Parent.DeviceServerID,
                        DataFloat = Data
                    };

                    this.Parent.Parent.DmSendMessage(t);
                }
            }
        }

        /// <summary>
        /// Checks NewSub against the list before sending, so removed subscribers get nothing.
        /// </summary>
        public override void NotifySubscriber(Subscriber NewSub)
        {
            lock (syncLock)
            {
                foreach (var sub in SubscriberList)
                {
                    //--- Make sure subscriber still subscribed --------------------     
                    if ((NewSub.SubscriberSvID == sub.SubscriberSvID) && (NewSub.SubscriberHandle == sub.SubscriberHandle) && (NewSub.SubscriberServerID == sub.SubscriberServerID))
                    {
                        DataMsg t = new DataMsg(Message.eMsgType.DataFloatMsg)
                        {
                            DestServerID = sub.SubscriberServerID,
                            DestHandle = sub.SubscriberHandle,
                            SvParamID = sub.SubscriberSvID,
                            SrcHandle = this.Parent.Handle,
                            SourceServerID = Parent.Parent.DeviceServerID,
                            DataFloat = Data
                        };

                        this.Parent.Parent.DmSendMessage(t);
                    }
                }
            }
        }

        /// <summary>
        /// SubscribeTo's initial-value path for this type, run with syncLock already held.
        /// </summary>
        public override void LocalNotifySubscriber(Subscriber NewSub)
        {
            lock (syncLock)
            {
                foreach (var sub in SubscriberList)
                {
                    //--- Make sure subscriber still subscribed --------------------  
                    if ((NewSub.SubscriberSvID == sub.SubscriberSvID) && (NewSub.SubscriberHandle == sub.SubscriberHandle) && (NewSub.SubscriberServerID == sub.SubscriberServerID))
                    {
                        DataMsg t = new DataMsg(Message.eMsgType.DataFloatMsg)
                        {
                            DestServerID = sub.SubscriberServerID,
                            DestHandle = sub.SubscriberHandle,
                            SvParamID = sub.SubscriberSvID,
                            SrcHandle = this.Parent.Handle,
                            SourceServerID = Parent.Parent.DeviceServerID,
                            DataFloat = Data
                        };

                        this.Parent.Parent.DmSendMessage(t);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Float variable like StateVarsDegree, including the 0 default for initValue, plus
    /// SetAndNotify to change the value and broadcast it in one call.
    /// </summary>
    public class StateVarsPercentage : StateVars
    {
        /// <summary>
        /// podder storage locations for data
        /// </summary>
        public float Data { get; set; }

        public float DefaultData { get; set; }

        /// <summary>
        /// With no arguments the value and default both start at 0.
        /// </summary>
        public StateVarsPercentage(float initValue = 0, bool Resetable = false, bool AutomationSafe = false)
        {
            this.DefaultData = this.Data = initValue;
            this.DefaultsResetable = Resetable;
            this.AutomationSafeFlag = AutomationSafe;
        }

        /// <summary>
        /// Method to restore state variable to default value
        /// </summary>
        public override void CopyFromDefault()
        {
            Data = DefaultData;
        }

        /// <summary>
        /// Method to copy state variable data to its default value
        /// </summary>
        public override void CopyToDefault()
        {
            DefaultData = Data;
        }

        /// <summary>
        /// Subroutine to send my state variable value to all subscribed users
        /// </summary>
        public override void NotifySubscriber()
        {
            // Lock held for the full broadcast.
            lock (syncLock)
            {
                foreach (var sub in SubscriberList)
                {
                    // Float form of DataMsg with the current percentage in DataFloat.
                    DataMsg t = new DataMsg(Message.eMsgType.DataFloatMsg)
                    {
                        DestServerID = sub.SubscriberServerID,
                        DestHandle = sub.SubscriberHandle,
                        SvParamID = sub.SubscriberSvID,
                        SrcHandle = this.Parent.Handle,
                        SourceServerID = Parent.Parent.DeviceServerID,
                        DataFloat = Data
                    };

                    this.Parent.Parent.DmSendMessage(t);
                }
            }
        }

        /// <summary>
        /// Targeted send guarded by a still-subscribed check on all three IDs.
        /// </summary>
        public override void NotifySubscriber(Subscriber NewSub)
        {
            lock (syncLock)
            {
                foreach (var sub in SubscriberList)
                {
                    //--- Make sure subscriber still subscribed --------------------     
                    if ((NewSub.SubscriberSvID == sub.SubscriberSvID) && (NewSub.SubscriberHandle == sub.SubscriberHandle) && (NewSub.SubscriberServerID == sub.SubscriberServerID))
                    {
                        DataMsg t = new DataMsg(Message.eMsgType.DataFloatMsg)
                        {
                            DestServerID = sub.SubscriberServerID,
                            DestHandle = sub.SubscriberHandle,
                            SvParamID = sub.SubscriberSvID,
                            SrcHandle = this.Parent.Handle,
                            SourceServerID = Parent.Parent.DeviceServerID,
                            DataFloat = Data
                        };

                        this.Parent.Parent.DmSendMessage(t);
                    }
                }
            }
        }

        /// <summary>
        /// Initial send for a newly added entry, reached from SubscribeTo inside its lock.
        /// </summary>
        public override void LocalNotifySubscriber(Subscriber NewSub)
        {
            lock (syncLock)
            {
                foreach (var sub in SubscriberList)
                {
                    //--- Make sure subscriber still subscribed --------------------     
                    if ((NewSub.SubscriberSvID == sub.SubscriberSvID) && (NewSub.SubscriberHandle == sub.SubscriberHandle) && (NewSub.SubscriberServerID == sub.SubscriberServerID))
                    {
                        DataMsg t = new DataMsg(Message.eMsgType.DataFloatMsg)
                        {
                            DestServerID = sub.SubscriberServerID,
                            DestHandle = sub.SubscriberHandle,
                            SvParamID = sub.SubscriberSvID,
                            SrcHandle = this.Parent.Handle,
                            SourceServerID = Parent.Parent.DeviceServerID,
                            DataFloat = Data
                        };

                        this.Parent.Parent.DmSendMessage(t);
                    }
                }
            }
        }

        /// <summary>
        /// Subroutine to assign a state variable value
        /// </summary>
        /// <param name="newDataValue">the new value for the state variable</param>
        public void SetAndNotify(float newDataValue)
        {
            // The value is stored before sending, so every message carries the new float. The
            // assignment itself runs outside syncLock.
            this.Data = newDataValue;
            // Broadcasts to every subscriber and leaves the default untouched.
            NotifySubscriber();
        }
    }

    /// <summary>
    /// Float variable with the same behavior as StateVarsFloat.
    /// </summary>
    public class StateVarsQ : StateVars
    {
        /// <summary>
        /// podder storage locations for data
        /// </summary>
        public float Data { get; set; }

        public float DefaultData { get; set; }

        /// <summary>
        /// Requires an initial value, used for both the value and the default.
        /// </summary>
        public StateVarsQ(float initValue, bool Resetable = false, bool AutomationSafe = false)
        {
            this.DefaultData = this.Data = initValue;
            this.DefaultsResetable = Resetable;
            this.AutomationSafeFlag = AutomationSafe;
        }

        /// <summary>
        /// Subroutine to send my state variable value to all subscribed users
        /// </summary>
        public override void NotifySubscriber()
        {
            // Broadcast under syncLock.
            lock (syncLock)
            {
                foreach (var sub in SubscriberList)
                {
                    // Float message with the current Data.
                    DataMsg t = new DataMsg(Message.eMsgType.DataFloatMsg)
                    {
                        DestServerID = sub.SubscriberServerID,
                        DestHandle = sub.SubscriberHandle,
                        SvParamID = sub.SubscriberSvID,
                        SrcHandle = this.Parent.Handle,
                        SourceServerID = Parent.Parent.DeviceServerID,
                        DataFloat = Data
                    };

                    this.Parent.Parent.DmSendMessage(t);
                }
            }
        }

        /// <summary>
        /// Sends only while NewSub still matches a list entry.
        /// </summary>
        public override void NotifySubscriber(Subscriber NewSub)
        {
            lock (syncLock)
            {
                foreach (var sub in SubscriberList)
                {
                    //--- Make sure subscriber still subscribed --------------------     
                    if ((NewSub.SubscriberSvID == sub.SubscriberSvID) && (NewSub.SubscriberHandle == sub.SubscriberHandle) && (NewSub.SubscriberServerID == sub.SubscriberServerID))
                    {
                        DataMsg t = new DataMsg(Message.eMsgType.DataFloatMsg)
                        {
                            DestServerID = sub.SubscriberServerID,
                            DestHandle = sub.SubscriberHandle,
                            SvParamID = sub.SubscriberSvID,
                            SrcHandle = this.Parent.Handle,
                            SourceServerID = Parent.Parent.DeviceServerID,
                            DataFloat = Data
                        };

                        this.Parent.Parent.DmSendMessage(t);
                    }
                }
            }
        }

        /// <summary>
        /// Method to restore state variable to default value
        /// </summary>
        public override void CopyFromDefault()
        {
            // Restores the saved float; subscribers see it on the next notify.
            Data = DefaultData;
        }

        /// <summary>
        /// Method to copy state variable data to its default value
        /// </summary>
        public override void CopyToDefault()
        {
            // Saves the current float as the default.
            DefaultData = Data;
        }

        /// <summary>
        /// SubscribeTo's initial-value send for this type, run with the lock already held.
        /// </summary>
        public override void LocalNotifySubscriber(Subscriber NewSub)
        {
            lock (syncLock)
            {
                foreach (var sub in SubscriberList)
                {
                    //--- Make sure subscriber still subscribed --------------------     
                    if ((NewSub.SubscriberSvID == sub.SubscriberSvID) && (NewSub.SubscriberHandle == sub.SubscriberHandle) && (NewSub.SubscriberServerID == sub.SubscriberServerID))
                    {
                        DataMsg t = new DataMsg(Message.eMsgType.DataFloatMsg)
                        {
                            DestServerID = sub.SubscriberServerID,
                            DestHandle = sub.SubscriberHandle,
                            SvParamID = sub.SubscriberSvID,
                            SrcHandle = this.Parent.Handle,
                            SourceServerID = Parent.Parent.DeviceServerID,
                            DataFloat = Data
                        };

                        this.Parent.Parent.DmSendMessage(t);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Float variable with the same behavior as StateVarsFloat.
    /// </summary>
    public class StateVarsRatio : StateVars
    {
        /// <summary>
        /// podder storage locations for data
        /// </summary>
        public float Data { get; set; }

        public float DefaultData { get; set; }

        /// <summary>
        /// Requires an initial value, used for both the value and the default.
        /// </summary>
        public StateVarsRatio(float initValue, bool Resetable = false, bool AutomationSafe = false)
        {
            this.DefaultData = this.Data = initValue;
            this.DefaultsResetable = Resetable;
            this.AutomationSafeFlag = AutomationSafe;
        }

        /// <summary>
        /// Method to restore state variable to default value
        /// </summary>
        public override void CopyFromDefault()
        {
            // Restores the saved float without notifying.
            Data = DefaultData;
        }

        /// <summary>
        /// Method to copy state variable data to its default value
        /// </summary>
        public override void CopyToDefault()
        {
            // Saves the current float as the default.
            DefaultData = Data;
        }

        /// <summary>
        /// Subroutine to send my state variable value to all subscribed users
        /// </summary>
        public override void NotifySubscriber()
        {
            // Broadcast under syncLock, in subscription order.
            lock (syncLock)
            {
                foreach (var sub in SubscriberList)
                {
                    DataMsg t = new DataMsg(Message.eMsgType.DataFloatMsg)
                    {
                        DestServerID = sub.SubscriberServerID,
                        DestHandle = sub.SubscriberHandle,
                        SvParamID = sub.SubscriberSvID,
                        SrcHandle = this.Parent.Handle,
                        SourceServerID = Parent.Parent.DeviceServerID,
                        DataFloat = Data
                    };

                    this.Parent.Parent.DmSendMessage(t);
                }
            }
        }

        /// <summary>
        /// Targeted send after confirming NewSub is still subscribed.
        /// </summary>
        public override void NotifySubscriber(Subscriber NewSub)
        {
            lock (syncLock)
            {
                foreach (var sub in SubscriberList)
                {
                    //--- Make sure subscriber still subscribed --------------------     
                    if ((NewSub.SubscriberSvID == sub.SubscriberSvID) && (NewSub.SubscriberHandle == sub.SubscriberHandle) && (NewSub.SubscriberServerID == sub.SubscriberServerID))
                    {
                        DataMsg t = new DataMsg(Message.eMsgType.DataFloatMsg)
                        {
                            DestServerID = sub.SubscriberServerID,
                            DestHandle = sub.SubscriberHandle,
                            SvParamID = sub.SubscriberSvID,
                            SrcHandle = this.Parent.Handle,
                            SourceServerID = Parent.Parent.DeviceServerID,
                            DataFloat = Data
                        };

                        this.Parent.Parent.DmSendMessage(t);
                    }
                }
            }
        }

        /// <summary>
        /// Initial send for a new subscriber, reached from SubscribeTo while syncLock is held.
        /// </summary>
        public override void LocalNotifySubscriber(Subscriber NewSub)
        {
            lock (syncLock)
            {
                foreach (var sub in SubscriberList)
                {
                    //--- Make sure subscriber still subscribed --------------------     
                    if ((NewSub.SubscriberSvID == sub.SubscriberSvID) && (NewSub.SubscriberHandle == sub.SubscriberHandle) && (NewSub.SubscriberServerID == sub.SubscriberServerID))
                    {
                        DataMsg t = new DataMsg(Message.eMsgType.DataFloatMsg)
                        {
                            DestServerID = sub.SubscriberServerID,
                            DestHandle = sub.SubscriberHandle,
                            SvParamID = sub.SubscriberSvID,
                            SrcHandle = this.Parent.Handle,
                            SourceServerID = Parent.Parent.DeviceServerID,
                            DataFloat = Data
                        };

                        this.Parent.Parent.DmSendMessage(t);
                    }
                }
            }
        }
    }
}
