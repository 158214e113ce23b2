/*
 * Builds one mute-group automation object for the group chosen by muteindex and links its three
 * state variables to the audio side. The constructor binds each state variable by ref to
 * BaseObject.AutoMuteGroup[muteindex] and gives any block-type state variable two-byte buffers. It
 * uses muteindex only there and does not keep it, so every ActivateAssignments overload takes its
 * own index, which must match the group built. Each overload walks ChannelLinkData, but they
 * differ in target and effect: one only fills an AssignmentSet, one activates or sends at once,
 * and one fills a caller's bulk message and subscribes each state variable. Message dispatch,
 * getAutoSV and cue handling all work through SvMap.
 */
using System;
using System.Collections.Generic;
using System.Collections.Generic;
using Galritra.Objects;
using Galritra.Messages;
using static Galritra.Messages.Message;
using static Galritra.Objects.StateVariableAuto.StateVariableAutoIDs;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using MelriRa;
using MelriRa.Properties;
using SharedResources;
using Galritra;

namespace Etype_CentreSurface
    //***************************************************************************************
    //   Class : AutoMuteGrouplObj
    //
    //
    //   Description
    //       Control surface host object - Controller
    //************************************************************************************
{
    public partial class AutoMuteGrouplObj : AutomationSurfaceObject
    {
        /// <summary>
        /// Keyed by AutoSvID cast to AutoMuteGroupCtrlGroupIDs. With the table shown, the keys are
        /// 0, 1 and 2, as long as all three types have a case in the switch below.
        /// </summary>
        public Dictionary<AutoMuteGroupCtrlGroupIDs, AutoStateVars> SvMap;
        private DeviceManager m_DeviceManager;
        /// <summary>
        /// Both bulk paths cast the stored manager to CentreSurfaceDm, so the manager given to the
        /// constructor must be of that type.
        /// </summary>
        public DeviceManager MyDeviceManager
        {
            get { return m_DeviceManager; }
            set { m_DeviceManager = value; }
        }

        //***************************************************************************************
        //   Function : AutoMuteGrouplObj:AutomationSurfaceObject
        //
        //
        //   Description
        //       Control object constructor 
        //
        //************************************************************************************
        public AutoMuteGrouplObj(DeviceManager dm, int muteindex) : base(dm)
        {
            // Created before the loop, because each case adds to it.
            SvMap = new Dictionary<AutoMuteGroupCtrlGroupIDs, AutoStateVars>();

            //   Save reference to DM
            MyDeviceManager = dm;
            // Every mute-group instance uses the same tag. Only the ref target below differs per
            // group.
            XmlAutoObjTag = "MuteGroup";

            // Now create all state variables and
            // add them to the look up table (map)
            int numSvs;
            ushort svAutoId;
            numSvs = SvIdInitTable.Length;
            // Any exception in the loop is logged and the constructor returns normally. SvMap then
            // keeps only the rows added before the failure. A muteindex outside
            // BaseObject.AutoMuteGroup throws on the first row's element access, which leaves
            // SvMap empty.
            try
            {
                for (int i = 0; i < numSvs; i++)  // Do all state variables

                {
                    // The row's type selects the class. A type with no case adds nothing to SvMap.
                    switch ((AutoStateVarsTypes)SvIdInitTable[i].AutoSvType)
                    {
                        case AutoStateVarsTypes.AutoSvBlock:
                            // Passed by ref to the array element, so the state variable
                            // constructor gets that group's slot itself rather than a copy of its
                            // value. All state variables of this object share that slot.
                            var BlockSv = new AutoStateVarsBlock(SvIdInitTable[i].AutoXmlTag, ref BaseObject.AutoMuteGroup[muteindex]);
                            
                            // Both transfer buffers are given two bytes right after construction.
                            // Only the block case does this.
                            BlockSv.DataFromAudio = new byte[2];
                            BlockSv.DataToAudio = new byte[2];
                            svAutoId = SvIdInitTable[i].AutoSvID;    // Save for debug debug
                            // A duplicate id makes Add throw. The catch ends the loop and skips
                            // all rows after it.
                            SvMap.Add((AutoMuteGroupCtrlGroupIDs)svAutoId, BlockSv);

                            // Parent is set after the entry is stored, so the state variable can
                            // reach this object as its root.
                            BlockSv.Parent = this;    // Point SV to us for root
                            break;
                        case AutoStateVarsTypes.AutoSvByte:
                            var ByteSv = new AutoStateVarsByte(SvIdInitTable[i].AutoXmlTag, ref BaseObject.AutoMuteGroup[muteindex]);
                            svAutoId = SvIdInitTable[i].AutoSvID;    // Save for debug debug
                            SvMap.Add((AutoMuteGroupCtrlGroupIDs)svAutoId, ByteSv);

                            ByteSv.Parent = this;    // Point SV to us for root
                            break;
                        case AutoStateVarsTypes.AutoSvFreq:
                            var FreqSv = new AutoStateVarsFreq(SvIdInitTable[i].AutoXmlTag, ref BaseObject.AutoMuteGroup[muteindex]);
                            svAutoId = SvIdInitTable[i].AutoSvID;    // Save for debug debug
                            SvMap.Add((AutoMuteGroupCtrlGroupIDs)svAutoId, FreqSv);

                            FreqSv.Parent = this;    // Point SV to us for root
                            break;

                        case AutoStateVarsTypes.AutoSvGain:
                            var GainSv = new AutoStateVarsGain(SvIdInitTable[i].AutoXmlTag, ref BaseObject.AutoMuteGroup[muteindex]);
                            svAutoId = SvIdInitTable[i].AutoSvID;    // Save for debug debug
                            SvMap.Add((AutoMuteGroupCtrlGroupIDs)svAutoId, GainSv);

                            GainSv.Parent = this;    // Point SV to us for root
                            break;

                        case AutoStateVarsTypes.AutoSvCounter:
                            // Counter rows are constructed with AutoStateVarsGain.
                            var CounterSv = new AutoStateVarsGain( SvIdInitTable[i].AutoXmlTag, ref BaseObject.AutoMuteGroup[muteindex]);
                            svAutoId = SvIdInitTable[i].AutoSvID;    // Save for debug debug
                            SvMap.Add((AutoMuteGroupCtrlGroupIDs)svAutoId, CounterSv);

                            CounterSv.Parent = this;    // Point SV to us for root
                            break;
                        case AutoStateVarsTypes.AutoSvSwitch:
                            var SwitchSv = new AutoStateVarsSwitch(SvIdInitTable[i].AutoXmlTag, ref  BaseObject.AutoMuteGroup[muteindex]);
                            svAutoId = SvIdInitTable[i].AutoSvID;    // Save for debug debug
                            SvMap.Add((AutoMuteGroupCtrlGroupIDs)svAutoId, SwitchSv);
                            SwitchSv.Parent = this;    // Point SV to us for root
                            break;
                        case AutoStateVarsTypes.AutoSvString:
                            var StringSv = new AutoStateVarsString(SvIdInitTable[i].AutoXmlTag, ref  BaseObject.AutoMuteGroup[muteindex]);
                            svAutoId = SvIdInitTable[i].AutoSvID;    // Save for debug debug
                            SvMap.Add((AutoMuteGroupCtrlGroupIDs)svAutoId, StringSv);
                            StringSv.Parent = this;    // Point SV to us for root
                            break;
                        case AutoStateVarsTypes.AutoSvTime:
                            var TIMESv = new AutoStateVarsTime(SvIdInitTable[i].AutoXmlTag, ref  BaseObject.AutoMuteGroup[muteindex]);
                            svAutoId = SvIdInitTable[i].AutoSvID;    // Save for debug debug
                            SvMap.Add((AutoMuteGroupCtrlGroupIDs)svAutoId, TIMESv);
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
        private AssignmentSet ActivateAssignments(int Index, AssignmentSet Assignments)
        {
            // Three rows in the table shown.
            int Ln = ChannelLinkData.GetLength(0);

            
            for (int i = 0; i < Ln; i++)
            {
                // Adds one assignment per row from group Index's device to MuteControllerNames[2 +
                // Index], so group 0 uses name slot 2 and group 1 uses slot 3. The set is neither
                // activated nor sent here; the caller does that once it holds every group's
                // assignments.
                Assignments.AddAssignment(BaseObject.AutoMuteGroup[Index], BaseObject.MuteControllerNames[2 + Index], ChannelLinkData[i, 0], ChannelLinkData[i, 1]);
            }
            // Returns the same set it was given, so calls can be chained over several groups.
            return Assignments;
        }


        /// <summary>
        /// Despite the shared name, this overload indexes the input-channel name arrays by
        /// channelIndex, not the mute-group arrays.
        /// </summary>
        private void ActivateAssignments( int channelIndex)
        {
            int Ln = ChannelLinkData.GetLength(0);

            CentreSurfaceDm MyCSDM = (CentreSurfaceDm)MyDeviceManager;

            // The SingleAssignments flag picks between an activated AssignmentSet and one bulk
            // message sent straight away.
            if (MyCSDM.SingleAssignments)
            {
                // The set name includes channelIndex, so each index gets its own set name.
                AssignmentSet anAssignmentSet = new AssignmentSet("IP Gain Assignments " + channelIndex.ToString(), MyDeviceManager);

                for (int i = 0; i < Ln; i++)
                {
                    anAssignmentSet.AddAssignment(BaseObject.InputChannelIpGainCltrNames[channelIndex], BaseObject.SystemInputChannelNames[channelIndex], ChannelLinkData[i, 0], ChannelLinkData[i, 1]);
                }
                // Activation comes after all three rows are added.
                anAssignmentSet.ActivateSet();
            }
            else
            {

                BulkAudioSubscriptionMsg aBulkAudioSubscrptionMessage = new BulkAudioSubscriptionMsg();  // Create the subscription bulk messsages.

                aBulkAudioSubscrptionMessage.SrcHandle = MyCSDM.Handle;
                // The destination handle comes from the system input channel name at channelIndex.
                aBulkAudioSubscrptionMessage.DestHandle = MyCSDM.GetAudioHandle(BaseObject.SystemInputChannelNames[channelIndex]); ;
                aBulkAudioSubscrptionMessage.SourceServerID = MyCSDM.DeviceServerID;                          // Variable on device manager

                for (int i = 0; i < Ln; i++)
                {
                    // Each row adds SingleAudioLink(column 0, this object's handle, column 1).
                    // This path does not subscribe the state variables.
                    aBulkAudioSubscrptionMessage.addedAudioChannelIn(new Galritra.Messages.SingleAudioLink(ChannelLinkData[i, 0], this.Handle, ChannelLinkData[i, 1]));
                }
                // The message is sent once, after all rows are in it.
                MyCSDM.DmSendMessage(aBulkAudioSubscrptionMessage);
            }
        }

        /// <summary>
        /// Fills the caller's message, subscribes each state variable and returns that same message
        /// unsent. Index picks MuteControllerNames[Index + 2], so it must be the index this object
        /// was built with.
        /// </summary>
        public Galritra.Messages.BulkAudioSubscriptionMsg ActivateAssignments(int Index, Galritra.Messages.BulkAudioSubscriptionMsg bulkAudioMessage)
        {
            int Ln = ChannelLinkData.GetLength(0);

            CentreSurfaceDm MyCSDM = (CentreSurfaceDm)MyDeviceManager;
         
            bulkAudioMessage.SrcHandle = MyCSDM.Handle;
            // Overwrites any handles already in the message, so the last object to fill it decides
            // SrcHandle and DestHandle.
            bulkAudioMessage.DestHandle = MyCSDM.GetAudioHandle(BaseObject.MuteControllerNames[Index+2]);
            bulkAudioMessage.SourceServerID = MyCSDM.DeviceServerID;                          // Variable on device manager

            for (int i = 0; i < Ln; i++)
            {
                bulkAudioMessage.addedAudioChannelIn(new Galritra.Messages.SingleAudioLink(ChannelLinkData[i, 0], this.Handle, ChannelLinkData[i, 1]));

                AutoStateVars addedSV;
                // A column-1 value with no SvMap entry leaves addedSV null, and SubscribeTo then
                // throws an exception that is not caught here. Example with row {1, 0}: SvMap[0]
                // subscribes to parameter 1 at DestHandle.
                SvMap.TryGetValue((AutoMuteGroupCtrlGroupIDs)ChannelLinkData[i, 1], out addedSV);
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

                // Only the two data message types are decoded here. All other types go to the base
                // automation handler.
                switch (message.MessageType)
                {
                    case eMsgType.DataFloatMsg:
                        {
                            // The id is read straight from the base Message.
                            SvId = message.SvParamID;
                            //
                            // Copy the server data across to our buffer area provided
                            //

                            AutoStateVars addedSV;
                            // An unknown id leaves addedSV null, and that null is passed on to
                            // DecodeMessage.
                            SvMap.TryGetValue((AutoMuteGroupCtrlGroupIDs)SvId, out addedSV);
                            DecodeMessage(message, addedSV);
                        }
                        break;
                    case eMsgType.DataMsg:
                        {
                            // This cast relies on MessageType having matched DataMsg.
                            DataMsg aDataMessage = (DataMsg)message;
                            SvId = aDataMessage.SvParamID;
                            //
                            // Copy the server data across to our buffer area provided
                            //

                           AutoStateVars addedSV;
                            SvMap.TryGetValue((AutoMuteGroupCtrlGroupIDs)SvId, out addedSV);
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
                // Exceptions are reported and swallowed, so the caller always gets 0.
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

            // A miss returns null, because TryGetValue sets the out value to its default.
            SvMap.TryGetValue((AutoMuteGroupCtrlGroupIDs)SvNumber, out theSv);

            return theSv;
        }


        public void RecallCue(string cueLocation, ulong replayScopeMask)
        {
            // Recall is limited to the entries in this group's SvMap, with keys typed by this
            // class's enum.
            RecallCueData<AutoMuteGroupCtrlGroupIDs >(SvMap, cueLocation, replayScopeMask);
        }

        public void StoreCue(StaticCueData.CueSaveType saveType)
        {
            // Stored under ChannelType.eMUTE_GROUP, which keeps per-group cues apart from the
            // controller's eMUTE_GROUP_GLOBAL entries.
            StoreCueItem(saveType, SvMap, StaticCueData.ChannelType.eMUTE_GROUP);
        }

    
    }


    
}
