/*
 * Builds the single mute-group controller object and links its state variables to the audio side.
 * The constructor turns each SvIdInitTable row into a state variable bound by ref to
 * BaseObject.MuteGroupCtrlDevice and files it in SvMap. Message handling, getAutoSV, cue store and
 * recall, and the bulk subscribe overload all read that map, so it must be filled first.
 * ActivateAssignments builds links from ChannelLinkData in one of two ways, chosen by the device
 * manager's SingleAssignments flag. The overload that takes a message fills it and subscribes each
 * state variable but leaves sending to the caller.
 */
using System;
using System.Collections.Generic;
using System.Collections.Generic;
using Galritra.Objects;
using Galritra.Messages;
using static Galritra.Messages.Message;
using static Galritra.Objects.StateVariableAuto.StateVariableAutoIDs;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using MelriRa.Properties;
using SharedResources;
using Galritra;

namespace Etype_CentreSurface
    //***************************************************************************************
    //   Class : AutoMuteGroupCtlObj
    //
    //
    //   Description
    //       Control surface host object - Controller
    //************************************************************************************
{
    public partial class AutoMuteGroupCtlObj : AutomationSurfaceObject
    {
        /// <summary>
        /// Keyed by each init row's AutoSvID cast to the enum. It gets one entry per row whose type
        /// has a case in the constructor's switch; rows of any other type get no entry at all.
        /// </summary>
        public Dictionary<AutoMuteCtrlGroupIDs, AutoStateVars> SvMap;
        private DeviceManager m_DeviceManager;
        /// <summary>
        /// The stored manager is cast to CentreSurfaceDm by both ActivateAssignments methods, so
        /// the manager passed to the constructor must be of that type or those calls throw
        /// InvalidCastException.
        /// </summary>
        public DeviceManager MyDeviceManager
        {
            get { return m_DeviceManager; }
            set { m_DeviceManager = value; }
        }

        //***************************************************************************************
        //   Function : AutoMuteGroupCtlObj:AutomationSurfaceObject
        //
        //
        //   Description
        //       Control object constructor 
        //
        //************************************************************************************
        public AutoMuteGroupCtlObj(DeviceManager dm) : base(dm)
        {
            // Created before the loop, because every switch case adds to it.
            SvMap = new Dictionary<AutoMuteCtrlGroupIDs, AutoStateVars>();

            //   Save reference to DM
            MyDeviceManager = dm;
            XmlAutoObjTag = "MuteGroupControllers";

            // Now create all state variables and
            // add them to the look up table (map)
            int numSvs;
            ushort svAutoId;
            numSvs = SvIdInitTable.Length;
            try
            {
                // One pass per init row, which is eight with the table shown.
                for (int i = 0; i < numSvs; i++)  // Do all state variables

                {
                    // The row's numeric type selects the state variable class. A value with no
                    // matching case falls through the switch, so that row creates nothing and
                    // leaves no key in SvMap.
                    switch ((AutoStateVarsTypes)SvIdInitTable[i].AutoSvType)
                    {
                        case AutoStateVarsTypes.AutoSvByte:
                            // Passed by ref, so the state variable constructor gets the shared
                            // static MuteGroupCtrlDevice field itself rather than a copy of its
                            // value. Every state variable built here uses that same field.
                            var ByteSv = new AutoStateVarsByte(SvIdInitTable[i].AutoXmlTag, ref BaseObject.MuteGroupCtrlDevice);
                            svAutoId = SvIdInitTable[i].AutoSvID;    // Save for debug debug
                                            // Dictionary.Add throws ArgumentException if two rows
                                            // share an id. The catch below then ends the loop, so
                                            // the later rows never get state variables.
                                            SvMap.Add((AutoMuteCtrlGroupIDs)svAutoId, ByteSv);

                            // Parent is set after the entry is stored, so the state variable can
                            // reach this object as its root.
                            ByteSv.Parent = this;    // Point SV to us for root
                            break;
                        case AutoStateVarsTypes.AutoSvFreq:
                            var FreqSv = new AutoStateVarsFreq(SvIdInitTable[i].AutoXmlTag, ref BaseObject.MuteGroupCtrlDevice);
                            svAutoId = SvIdInitTable[i].AutoSvID;    // Save for debug debug
                                            SvMap.Add((AutoMuteCtrlGroupIDs)svAutoId, FreqSv);

                            FreqSv.Parent = this;    // Point SV to us for root
                            break;

                        case AutoStateVarsTypes.AutoSvGain:
                            var GainSv = new AutoStateVarsGain(SvIdInitTable[i].AutoXmlTag, ref BaseObject.MuteGroupCtrlDevice);
                            svAutoId = SvIdInitTable[i].AutoSvID;    // Save for debug debug
                                            SvMap.Add((AutoMuteCtrlGroupIDs)svAutoId, GainSv);

                            GainSv.Parent = this;    // Point SV to us for root
                            break;

                        case AutoStateVarsTypes.AutoSvCounter:
                            // Counter rows are constructed with AutoStateVarsGain.
                            var CounterSv = new AutoStateVarsGain( SvIdInitTable[i].AutoXmlTag, ref BaseObject.MuteGroupCtrlDevice);
                            svAutoId = SvIdInitTable[i].AutoSvID;    // Save for debug debug
                                        SvMap.Add((AutoMuteCtrlGroupIDs)svAutoId, CounterSv);

                            CounterSv.Parent = this;    // Point SV to us for root
                        break;
                        case AutoStateVarsTypes.AutoSvSwitch:
                            var SwitchSv = new AutoStateVarsSwitch(SvIdInitTable[i].AutoXmlTag, ref  BaseObject.MuteGroupCtrlDevice);
                            svAutoId = SvIdInitTable[i].AutoSvID;    // Save for debug debug
                                                SvMap.Add((AutoMuteCtrlGroupIDs)svAutoId, SwitchSv);
                            SwitchSv.Parent = this;    // Point SV to us for root
                            break;
                        case AutoStateVarsTypes.AutoSvString:
                            var StringSv = new AutoStateVarsString(SvIdInitTable[i].AutoXmlTag, ref  BaseObject.MuteGroupCtrlDevice);
                            svAutoId = SvIdInitTable[i].AutoSvID;    // Save for debug debug
                                                SvMap.Add((AutoMuteCtrlGroupIDs)svAutoId, StringSv);
                            StringSv.Parent = this;    // Point SV to us for root
                            break;
                        case AutoStateVarsTypes.AutoSvTime:
                            var TIMESv = new AutoStateVarsTime(SvIdInitTable[i].AutoXmlTag, ref  BaseObject.MuteGroupCtrlDevice);
                            svAutoId = SvIdInitTable[i].AutoSvID;    // Save for debug debug
                                                SvMap.Add((AutoMuteCtrlGroupIDs)svAutoId, TIMESv);
                            TIMESv.Parent = this;    // Point SV to us for root
                            break;

                    }
                }
            }

            catch (Exception Exception)
            {
                //****************************************************************************
                //Write to the Enterprise Library
                //****************************************************************************
                Logger.Write("CenterSurface Error in AutoMuteGroupCtlObj");
                // After any failure in the loop, the exception is logged and the constructor still
                // returns normally. SvMap keeps only the rows added before the failure, so lookups
                // for the other ids later return null.
                Logger.Write(string.Format("Exception {0}", Exception), ClassSettings.Default.ProcessName);

            }

        }


        //***************************************************************************************
        //   Function : ActivateAssignments
        //
        //
        //   Description
        //       Creates linkage between audio objects
        //
        //   Parameters :  
        //
        //
        //
        //************************************************************************************
        public void ActivateAssignments()
        {
            // Number of rows in ChannelLinkData (8), which sets how many links are made on either
            // path.
            int Ln = ChannelLinkData.GetLength(0);

            CentreSurfaceDm MyCSDM = (CentreSurfaceDm)MyDeviceManager;

            // With SingleAssignments set, links go through an AssignmentSet. Otherwise one bulk
            // subscription message carries every link.
            if (MyCSDM.SingleAssignments)
            {
                AssignmentSet anAssignmentSet = new AssignmentSet("MuteGroupControllers", MyDeviceManager);

                for (int i = 0; i < Ln; i++)
                {
                    // One assignment per table row from MuteGroupCtrlDevice to
                    // MuteControllerNames[0], using the row's pair, e.g. (3, 2) for the first row.
                    anAssignmentSet.AddAssignment(BaseObject.MuteGroupCtrlDevice, BaseObject.MuteControllerNames[0], ChannelLinkData[i, 0], ChannelLinkData[i, 1]);
                }
                // Called only after all rows are added, so the whole set is activated together.
                anAssignmentSet.ActivateSet();
            }
            else
            {
                BulkAudioSubscriptionMsg aBulkAudioSubscrptionMessage = new BulkAudioSubscriptionMsg();  // Create the subscription bulk messsages.

                aBulkAudioSubscrptionMessage.SrcHandle = MyCSDM.Handle;
                // The destination here is the audio handle looked up by Globals.STR_AudioRackName.
                // The overload below uses MuteControllerNames[0] instead.
                aBulkAudioSubscrptionMessage.DestHandle = MyCSDM.GetAudioHandle(Globals.STR_AudioRackName);
                aBulkAudioSubscrptionMessage.SourceServerID = MyCSDM.DeviceServerID;                          // Variable on device manager
                for (int i = 0; i < Ln; i++)
                {
                    // Each row adds SingleAudioLink(column 0, this object's handle, column 1).
                    // Unlike the overload below, this path does not call SubscribeTo on the state
                    // variables.
                    aBulkAudioSubscrptionMessage.addedAudioChannelIn(new Galritra.Messages.SingleAudioLink(ChannelLinkData[i, 0], this.Handle, ChannelLinkData[i, 1]));
                }
                // Sent once, after all eight links are in the message.
                MyCSDM.DmSendMessage(aBulkAudioSubscrptionMessage);
            }
        }

        /// <summary>
        /// Fills a message supplied by the caller instead of creating one, and returns that same
        /// instance without sending it. This lets the caller gather several objects' links into one
        /// message before sending.
        /// </summary>
        public Galritra.Messages.BulkAudioSubscriptionMsg ActivateAssignments(Galritra.Messages.BulkAudioSubscriptionMsg bulkAudioMessage)
        {
            int Ln = ChannelLinkData.GetLength(0);

            CentreSurfaceDm MyCSDM = (CentreSurfaceDm)MyDeviceManager;
         
            bulkAudioMessage.SrcHandle = MyCSDM.Handle;
            // Overwrites any destination the caller set. The last object to fill the message
            // decides its handles.
            bulkAudioMessage.DestHandle = MyCSDM.GetAudioHandle(BaseObject.MuteControllerNames[0]);
            bulkAudioMessage.SourceServerID = MyCSDM.DeviceServerID;                          // Variable on device manager

            for (int i = 0; i < Ln; i++)
            {
                bulkAudioMessage.addedAudioChannelIn(new Galritra.Messages.SingleAudioLink(ChannelLinkData[i, 0], this.Handle, ChannelLinkData[i, 1]));
                AutoStateVars addedSV;
                // TryGetValue leaves addedSV null when column 1 has no SvMap entry. SubscribeTo
                // then throws NullReferenceException, which is not caught here and reaches the
                // caller.
                SvMap.TryGetValue((AutoMuteCtrlGroupIDs)ChannelLinkData[i, 1], out addedSV);
                // Example with row {3, 2}: SvMap[2] subscribes to parameter 3 at the destination
                // handle set above, using the DEFAULT server id.
                addedSV.SubscribeTo(ChannelLinkData[i, 0], bulkAudioMessage.DestHandle, Message.eServerIDs.DEFAULT);
            }

            return bulkAudioMessage;

        }


        //************************************************************************************
        //
        //   Function :  EntryPointMessage
        //
        //   Description
        // 
        //      Entry point for processing inbound messages destined to this client address
        //
        //   Parameters : Inbound message
        //
        //   Returns : 0 if success
        //
        //
        //
        //************************************************************************************
        public override ushort EntryPointMessage(Message message)
        {
            ushort SvId = 0;

            try
            {

                // Only DataFloatMsg and DataMsg are decoded here. Every other message type goes to
                // the base automation handler.
                switch (message.MessageType)
                {
                    case eMsgType.DataFloatMsg:
                        {
                            // The id is read from the base Message without a cast.
                            SvId = message.SvParamID;
                            //
                            // Copy the server data across to our buffer area provided
                            //

                            AutoStateVars addedSV;
                            // An id with no entry leaves addedSV null, and that null is what gets
                            // passed to DecodeMessage.
                            SvMap.TryGetValue((AutoMuteCtrlGroupIDs)SvId, out addedSV);
                            DecodeMessage(message, addedSV);
                        }
                        break;
                    case eMsgType.DataMsg:
                        {
                            // The message is cast to DataMsg before its id is read. That cast is
                            // safe because the case matched on MessageType.
                            DataMsg aDataMessage = (DataMsg)message;
                            SvId = aDataMessage.SvParamID;
                            //
                            // Copy the server data across to our buffer area provided
                            //

                           AutoStateVars addedSV;
                            SvMap.TryGetValue((AutoMuteCtrlGroupIDs)SvId, out addedSV);
                            DecodeMessage(aDataMessage, addedSV);
                        }
                        break;
                    default:
                        base.AutoEntryPointMessage(message);
                        break;
                }
                
            }
            catch (Exception AllError)
            {
                // Any exception during dispatch or decoding is reported and swallowed, so the
                // caller always receives 0, whatever the outcome.
                Globals.ReportMsgError(AllError);
            }

            return 0;
        }

        /// <summary>
        /// This uses a 16 bit state variable index rather than an enum
        /// </summary>
        /// <param name="SvNumber"></param>
        /// <returns>The automation state vaiable representing the number SvNumber</returns>
        public override AutoStateVars getAutoSV(ushort SvNumber)
        {
            AutoStateVars theSv;

            // Returns null for an id not in SvMap, because TryGetValue sets the out value to its
            // default on a miss.
            SvMap.TryGetValue((AutoMuteCtrlGroupIDs)SvNumber, out theSv);

            return theSv;
        }


        public void RecallCue(string cueLocation, ulong replayScopeMask)
        {
            // The base helper gets the whole map plus the enum type, so a cue reaches only the
            // state variables this object created.
            RecallCueData<AutoMuteCtrlGroupIDs>(SvMap, cueLocation, replayScopeMask);
        }

        public void StoreCue(StaticCueData.CueSaveType saveType)
        {
            // Stored under ChannelType.eMUTE_GROUP_GLOBAL; the per-group class stores under
            // eMUTE_GROUP.
            StoreCueItem(saveType, SvMap, StaticCueData.ChannelType.eMUTE_GROUP_GLOBAL);
        }
    }



}
