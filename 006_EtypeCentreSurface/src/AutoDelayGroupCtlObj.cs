/*
 * Maps delay-group controller state variables for the centre surface and routes incoming data to
 * them. The constructor turns each row of SvIdInitTable into a typed automation state variable,
 * stores it in SvMap under its ID, and makes this object its Parent. Incoming broadcast data and
 * event messages are looked up in SvMap by parameter ID and decoded; every other message type goes
 * to the base handler. ActivateAssignments sends the source/destination pairs in ChannelLinkData
 * to the audio side. It uses either an assignment set or a single bulk subscription message,
 * depending on the surface's SingleAssignments flag. Cue store and recall hand SvMap to generic
 * base helpers.
 */
using System;
using System.Collections.Generic;

using System.Linq;

using Galritra.Objects;
using Galritra.Messages;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Galritra;
using Galritra.Consants;
using SharedResources;


namespace Etype_CentreSurface
{
    public class AutoDelayGroupCtlObj : AutomationSurfaceObject
    {

        /// <summary>
        /// Static, so all instances share it. Each row is one audio link: column 0 is the source
        /// channel and column 1 the destination. Both branches of ActivateAssignments loop over
        /// GetLength(0), so adding a row adds one link.
        /// </summary>
        public static ushort[,] ChannelLinkData = new ushort[1,2];

        /// <summary>
        /// Static table that drives the constructor. It reads each row's AutoSvType, AutoSvID and
        /// AutoXmlTag, so each row yields at most one SvMap entry.
        /// </summary>
        public static cSvDataTable[] SvIdInitTable = 
        {
                    new cSvDataTable(0x0, (ushort)0x6, "DG_Name", AutoStateVars.eAutomationReplaytypes.REPLAY_TYPE_INSTANT, true),
           };
        
        
        /// <summary>
        /// Keys are the row's ushort ID cast to the enum. Dictionary.Add throws on a duplicate ID,
        /// and the constructor's catch only logs it. Any later table rows are then never mapped.
        /// </summary>
        public Dictionary<StateVariableAutoIDs.AutoDGCtrlGroupIDs, AutoStateVars> SvMap;
        DeviceManager m_DeviceManager;

        public AutoDelayGroupCtlObj(DeviceManager dm) : base(dm)
        {
            // A failure here is logged and swallowed, so the object still exists but may have an
            // empty or partly filled SvMap.
            try
            {
                int Length = SvIdInitTable.Length;
                SvMap = new Dictionary<StateVariableAutoIDs.AutoDGCtrlGroupIDs, AutoStateVars>();
                // ActivateAssignments later casts this value to CentreSurfaceDm, so the manager
                // passed in must be of that type for assignments to work.
                MyDeviceManager = dm;
                XmlAutoObjTag = "DelayGroupControllers";

                for (int cnt = 0; cnt < Length; cnt++)
                {
                    ushort IDNum;
                    // A row whose type matches none of these cases is skipped without error and
                    // gets no map entry.
                    switch (SvIdInitTable[cnt].AutoSvType)
                    {
                        case StateVariableAuto.SV_AUTO_BYTE_TYPE:
                            
                            AutoStateVarsByte SvByteAuto = new AutoStateVarsByte(SvIdInitTable[cnt].AutoXmlTag,ref BaseObject.DelayGroupCtrlDevice);
                            IDNum = SvIdInitTable[cnt].AutoSvID;
                            SvMap.Add((StateVariableAutoIDs.AutoDGCtrlGroupIDs)IDNum, SvByteAuto);
                            SvByteAuto.Parent = this;
                            break;
                        case StateVariableAuto.SV_AUTO_FREQ_TYPE:
                            AutoStateVarsFreq SvFreqAuto = new AutoStateVarsFreq(SvIdInitTable[cnt].AutoXmlTag,ref DelayGroupCtrlDevice);
                            IDNum = SvIdInitTable[cnt].AutoSvID;
                            SvMap.Add((StateVariableAutoIDs.AutoDGCtrlGroupIDs)IDNum, SvFreqAuto);
                            SvFreqAuto.Parent = this;
                            break;
                        case StateVariableAuto.SV_AUTO_GAIN_TYPE:
                            AutoStateVarsGain SvGainAuto = new AutoStateVarsGain(SvIdInitTable[cnt].AutoXmlTag,ref DelayGroupCtrlDevice);
                            IDNum = SvIdInitTable[cnt].AutoSvID;
                            SvMap.Add((StateVariableAutoIDs.AutoDGCtrlGroupIDs)IDNum, SvGainAuto);
                            SvGainAuto.Parent = this;
                            break;
                        // SPL rows are stored as gain state variables, not a separate SPL type.
                        case StateVariableAuto.SV_AUTO_SPL_TYPE:
                            AutoStateVarsGain SvSplAuto = new AutoStateVarsGain(SvIdInitTable[cnt].AutoXmlTag,ref DelayGroupCtrlDevice);
                            IDNum = SvIdInitTable[cnt].AutoSvID;
                            SvMap.Add((StateVariableAutoIDs.AutoDGCtrlGroupIDs)IDNum, SvSplAuto);
                            SvSplAuto.Parent = this;
                            break;
                        case StateVariableAuto.SV_AUTO_SWITCH_TYPE:
                            AutoStateVarsSwitch SvSwitchAuto = new AutoStateVarsSwitch(SvIdInitTable[cnt].AutoXmlTag, ref DelayGroupCtrlDevice);
                            IDNum = SvIdInitTable[cnt].AutoSvID;
                            SvMap.Add((StateVariableAutoIDs.AutoDGCtrlGroupIDs)IDNum, SvSwitchAuto);
                            SvSwitchAuto.Parent = this;
                            break;
                        case StateVariableAuto.SV_AUTO_STRING_TYPE:
                            AutoStateVarsString SvStringAuto = new AutoStateVarsString(SvIdInitTable[cnt].AutoXmlTag,ref DelayGroupCtrlDevice);
                            IDNum = SvIdInitTable[cnt].AutoSvID;
                            SvMap.Add((StateVariableAutoIDs.AutoDGCtrlGroupIDs)IDNum, SvStringAuto);
                            SvStringAuto.Parent = this;
                            break;
                        case StateVariableAuto.SV_AUTO_TIME_TYPE:
                            AutoStateVarsTime SvTimeAuto = new AutoStateVarsTime(SvIdInitTable[cnt].AutoXmlTag,ref DelayGroupCtrlDevice);
                            IDNum = SvIdInitTable[cnt].AutoSvID;
                            SvMap.Add((StateVariableAutoIDs.AutoDGCtrlGroupIDs)IDNum, SvTimeAuto);
                            SvTimeAuto.Parent = this;
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                // The first entry flags the source of the error; the second carries the full
                // exception text under the process name from the settings.
                Logger.Write("CenterSurface Error in AutoDelayGroupCtlObj");
                Logger.Write(String.Format("Exception {0}", ex), MelriRa.Properties.ClassSettings.Default.ProcessName);
            }
        }

        public DeviceManager MyDeviceManager
        {
            set { m_DeviceManager = value; }
            get { return m_DeviceManager; }
        }

        /// <summary>
        /// METHOD: ActivateAssignments: Sends Surface object msg to DCtrl to create audio subscriptions
        /// </summary>
        public void ActivateAssignments()
        {

            // There is no try block here, so a manager of another type raises InvalidCastException
            // to the caller.
            CentreSurfaceDm mySurface = (CentreSurfaceDm)MyDeviceManager;

            if (mySurface.SingleAssignments == true)
            {
                // Path one collects one assignment per ChannelLinkData row into a named set. Every
                // row uses the first delay-group controller name.
                AssignmentSet DgCtrlSet = new AssignmentSet("DelayGroupControllers", (Galritra.SurfaceDevice)MyDeviceManager);

                int Length = ChannelLinkData.GetLength(0);
                for (int cnt = 0; cnt < Length; cnt++)
                {
                    DgCtrlSet.AddAssignment(BaseObject.DelayGroupCtrlDevice, DelaygroupControllerNames[0],
                                            ChannelLinkData[cnt, 0], //Source
                                            ChannelLinkData[cnt, 1]); //Destination
                }
                // Activated once, after all rows have been added, so the whole set goes out
                // together.
                DgCtrlSet.ActivateSet();
            }
            else
            {
                //Policy changed. Changed the DSP to provide fixed name. changed the surface to only provide one object.
                int Length;


                // Path two builds a single bulk message instead of a set. It runs from the
                // surface's handle to the audio rack's handle, with each link passing through this
                // object's Handle between its source and destination channels.
                CentreSurfaceDm mySur = mySurface;
                Length = ChannelLinkData.GetLength(0);

                Galritra.Messages.BulkAudioSubscriptionMsg AssignDelayGroupMessage = new Galritra.Messages.BulkAudioSubscriptionMsg();
                AssignDelayGroupMessage.SrcHandle = mySurface.Handle;
                AssignDelayGroupMessage.DestHandle = mySurface.GetAudioHandle(Globals.STR_AudioRackName);
                AssignDelayGroupMessage.SourceServerID = mySurface.DeviceServerID;
                {
                    for (int cnt = 0; cnt < Length; cnt++)
                        AssignDelayGroupMessage.addedAudioChannelIn(new Galritra.Messages.SingleAudioLink(ChannelLinkData[cnt, 0], Handle, ChannelLinkData[cnt, 1]));
                }
                // Sent once, after the loop, so all links travel in one message.
                mySur.DmSendMessage(AssignDelayGroupMessage);
            }
        }

        /// <summary>
        /// EntryPointMessage
        /// Method that handles any messages that have been sent down to this device
        /// @param  Message *message
        /// </summary>
        /// <returns>0</returns>
        public override ushort EntryPointMessage(Message message)
        {
            // Holds the parameter ID only for the lookups below; it is never returned.
            ushort SvId = 0xff;

            try
            {
                switch (message.MessageType)
                {
                    case Message.eMsgType.MESSAGE_BROADCAST_DATA:
                        DataMsg DMsg = (DataMsg)message;
                        SvId = DMsg.SvParamID;
                        AutoStateVars AutoSvDecodeIn;
                        // An unknown ID leaves AutoSvDecodeIn null, and that null is still passed
                        // to DecodeMessage.
                        SvMap.TryGetValue((StateVariableAutoIDs.AutoDGCtrlGroupIDs)SvId, out AutoSvDecodeIn);
                        DecodeMessage(DMsg, AutoSvDecodeIn);
                        break;
                    case Message.eMsgType.MESSAGE_BROADCAST_EVENT:
                        EventMsg EMsg = (EventMsg)message;
                        SvId = EMsg.ParamID;
                        AutoStateVars AutoSvDecodeEvent;
                        // Same lookup as the data case, but the key comes from the event's
                        // ParamID.
                        SvMap.TryGetValue((StateVariableAutoIDs.AutoDGCtrlGroupIDs)SvId, out AutoSvDecodeEvent);
                        DecodeMessage(EMsg, AutoSvDecodeEvent);                        
                        break;
                    default:
                        // All other message types are handled by the shared automation handler in
                        // the base class.
                        AutoEntryPointMessage(message);
                        break;
                }
            }
            catch (Exception ex)
            {
                // Exceptions are reported and not rethrown, including a failed cast when a
                // message's type field does not match its class.
                Globals.ReportMsgError(ex);
            }
            // Always 0, whatever branch ran or failed.
            return 0;

        }

        /// <summary>
        /// Returns the state variable with the given ID, or null if there is none
        /// </summary>
        /// <returns></returns>
        public override AutoStateVars getAutoSV(ushort SvNumber)
        {
            AutoStateVars SA;
            // TryGetValue sets SA to null when the ID is not in SvMap, which gives the null
            // return.
            SvMap.TryGetValue((StateVariableAutoIDs.AutoDGCtrlGroupIDs)SvNumber, out SA);
            return (SA);
        }

        #region Cue support
        /// <summary>
        /// METHOD: RecallCue
        /// Uses the RecallCueData method to recall the stored cue items from the supplied location.
        /// <param name="cueLocation"> Node part path of the file holding the cue items </param>
        /// <param name="replayScopeMask"> Mask of the replay scopes to recall </param>
        /// </summary>
        public void RecallCue(string cueLocation, UInt64 replayScopeMask)
        {
            // Only the state variables in SvMap take part, and replayScopeMask picks which replay
            // scopes are restored from cueLocation.
            RecallCueData<StateVariableAutoIDs.AutoDGCtrlGroupIDs>(SvMap, cueLocation, replayScopeMask);//Recall any flat automation data
        }

        /// <summary>
        /// METHOD: StoreCue
        /// Uses the StoreCueItem() method to store the cue items.
        /// <param name="saveType"> The kind of cue save to perform </param>
        /// </summary>
        public void StoreCue(StaticCueData.CueSaveType saveType)
        {

            // Stores the current values of every SvMap entry, tagged with the DCTRL channel type.
            StoreCueItem<StateVariableAutoIDs.AutoDGCtrlGroupIDs>(saveType, SvMap, StaticCueData.ChannelType.DCTRL);//store new settings
        }

        #endregion

}
}
