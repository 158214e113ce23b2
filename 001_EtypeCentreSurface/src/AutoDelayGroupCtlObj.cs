/*
 * Builds the automation object for delay group controllers. The constructor turns the static
 * SvIdInitTable into SvMap, which maps each delay-group control ID to a typed state variable bound
 * to BaseObject.DelayGroupCtrlDevice, with this object as its parent. Incoming float and data
 * messages are looked up in that map by SvParamID and handed to DecodeMessage, and other message
 * types go to AutoEntryPointMessage. ActivateAssignments links the channel pairs in
 * ChannelLinkData in one of two ways, chosen by the device manager's SingleAssignments flag. Cue
 * recall and store hand the same map to the base class helpers.
 */
using System;
using System.Collections.Generic;

using Galritra;
using Galritra.Objects;
using Galritra.Messages;
using SharedResources;
using static SharedResources.StaticCueData;

using Microsoft.Practices.EnterpriseLibrary.Logging;

namespace Etype_CentreSurface
{
    public class AutoDelayGroupCtlObj : AutomationSurfaceObject
    {
        private DeviceManager m_DeviceManager;

        /// <summary>
        /// ActivateAssignments reads each row as a pair, columns 0 and 1. The array is static, so
        /// every instance shares it. With one row, the loops in ActivateAssignments run once.
        /// </summary>
        public static ushort[,] ChannelLinkData = new ushort[1, 2];

        /// <summary>
        /// Drives the constructor, one state variable per row. The single row here declares DG_Name
        /// as a string that cue recall does not replay. A row whose type matches no case in the
        /// constructor's switch is skipped and never gets a map entry.
        /// </summary>
        public static cSvDataTable[] SvIdInitTable = new cSvDataTable[] 
        {
          new cSvDataTable((ushort)(StateVariableAuto.StateVariableAutoIDs.AutoDGCtrlGroupIDs.DG_Name), (ushort)(AutoStateVarsTypes.AutoSvString), "DG_Name", AutoStateVars.eAutomationReplaytypes.RecallTypeNotRecallable, true)
        };

        /// <summary>
        /// Filled only by the constructor. Read by message dispatch, getAutoSV and the cue methods,
        /// so a control that is missing here is invisible to all of them.
        /// </summary>
        public Dictionary<StateVariableAuto.StateVariableAutoIDs.AutoDGCtrlGroupIDs, AutoStateVars> SvMap;

        public AutoDelayGroupCtlObj(DeviceManager dm) : base(dm)
        {
            SvMap = new Dictionary<StateVariableAuto.StateVariableAutoIDs.AutoDGCtrlGroupIDs, AutoStateVars>();

            MyDeviceManager = dm;

            XmlAutoObjTag = "DelayGroupControllers";

            int numSv = SvIdInitTable.Length;

            try
            {
                // The row's AutoSvType picks the state variable class. Dictionary.Add throws on a
                // duplicate ID, which ends the loop in the catch below and leaves every later row
                // unmapped.
                for (int i = 0; i < numSv; i++)
                {
                    switch (SvIdInitTable[i].AutoSvType)
                    {
                        case (ushort)AutoStateVarsTypes.AutoSvByte:
                            {
                                AutoStateVarsByte temp = new AutoStateVarsByte(SvIdInitTable[i].AutoXmlTag, ref BaseObject.DelayGroupCtrlDevice);

                                SvMap.Add((StateVariableAuto.StateVariableAutoIDs.AutoDGCtrlGroupIDs)SvIdInitTable[i].AutoSvID, temp);

                                temp.Parent = this;
                                break;
                            }
                        case (ushort)AutoStateVarsTypes.AutoSvFreq:
                            {
                                AutoStateVarsFreq temp = new AutoStateVarsFreq(SvIdInitTable[i].AutoXmlTag, ref BaseObject.DelayGroupCtrlDevice);

                                SvMap.Add((StateVariableAuto.StateVariableAutoIDs.AutoDGCtrlGroupIDs)SvIdInitTable[i].AutoSvID, temp);

                                temp.Parent = this;
                                break;
                            }
                        case (ushort)AutoStateVarsTypes.AutoSvGain:
                            {
                                AutoStateVarsGain temp = new AutoStateVarsGain(SvIdInitTable[i].AutoXmlTag, ref BaseObject.DelayGroupCtrlDevice);

                                SvMap.Add((StateVariableAuto.StateVariableAutoIDs.AutoDGCtrlGroupIDs)SvIdInitTable[i].AutoSvID, temp);

                                temp.Parent = this;
                                break;
                            }
                        // Group level rows reuse the gain class; they differ from AutoSvGain only
                        // in the table entry.
                        case (ushort)AutoStateVarsTypes.AutoSvGroupLevel:
                            {
                                AutoStateVarsGain temp = new AutoStateVarsGain(SvIdInitTable[i].AutoXmlTag, ref BaseObject.DelayGroupCtrlDevice);

                                SvMap.Add((StateVariableAuto.StateVariableAutoIDs.AutoDGCtrlGroupIDs)SvIdInitTable[i].AutoSvID, temp);

                                temp.Parent = this;
                                break;
                            }
                        case (ushort)AutoStateVarsTypes.AutoSvSwitch:
                            {
                                AutoStateVarsSwitch temp = new AutoStateVarsSwitch(SvIdInitTable[i].AutoXmlTag, ref BaseObject.DelayGroupCtrlDevice);

                                SvMap.Add((StateVariableAuto.StateVariableAutoIDs.AutoDGCtrlGroupIDs)SvIdInitTable[i].AutoSvID, temp);

                                temp.Parent = this;
                                break;
                            }
                        // With the shown table this is the only case reached. DG_Name becomes an
                        // AutoStateVarsString.
                        case (ushort)AutoStateVarsTypes.AutoSvString:
                            {
                                AutoStateVarsString temp = new AutoStateVarsString(SvIdInitTable[i].AutoXmlTag, ref BaseObject.DelayGroupCtrlDevice);

                                SvMap.Add((StateVariableAuto.StateVariableAutoIDs.AutoDGCtrlGroupIDs)SvIdInitTable[i].AutoSvID, temp);

                                temp.Parent = this;
                                break;
                            }
                        case (ushort)AutoStateVarsTypes.AutoSvTime:
                            {
                                AutoStateVarsTime temp = new AutoStateVarsTime(SvIdInitTable[i].AutoXmlTag, ref BaseObject.DelayGroupCtrlDevice);

                                SvMap.Add((StateVariableAuto.StateVariableAutoIDs.AutoDGCtrlGroupIDs)SvIdInitTable[i].AutoSvID, temp);

                                temp.Parent = this;
                                break;
                            }
                    }
                }
            }
            catch (Exception ex)
            {
                // After logging, the constructor still returns normally, so the object may exist
                // with a partly filled SvMap.
                Logger.Write("CenterSurface Error in AutoDelayGroupCtlObj");
                Logger.Write(string.Format("Exception {0}", ex), MelriRa.Properties.ClassSettings.Default.ProcessName);
            }
        }

        public DeviceManager MyDeviceManager
        {
            get { return m_DeviceManager; }
            set { m_DeviceManager = value; }
        }

        public void ActivateAssignments()
        {
            // The cast throws if the device manager is not a CentreSurfaceDm. Any such exception
            // escapes to the caller, because this method has no try block.
            CentreSurfaceDm MyDm = (CentreSurfaceDm)MyDeviceManager;

            if (MyDm.SingleAssignments)
            {
                AssignmentSet TempAutoPath = new AssignmentSet("DelayGroupControllers", MyDeviceManager);
                // GetLength(0) is the row count, so each row adds one assignment.
                int maxCount = ChannelLinkData.GetLength(0);

                for (int i = 0; i < maxCount; i++)
                    TempAutoPath.AddAssignment(BaseObject.DelayGroupCtrlDevice, BaseObject.DelaygroupControllerNames[0], ChannelLinkData[i, 0], ChannelLinkData[i, 1]);

                // Activation waits until every pair is added, so the whole set is applied in one
                // call.
                TempAutoPath.ActivateSet();
            }
            else
            {
                //Added group I/o subscription
                int maxCount = ChannelLinkData.GetLength(0);
                // One message carries every channel pair. It is sent from this device manager's
                // handle to the handle of the rack named by Globals.STR_AudioRackName.
                BulkAudioSubscriptionMsg subscribeAudioMsg = new BulkAudioSubscriptionMsg();

                subscribeAudioMsg.SrcHandle = MyDm.Handle;
                subscribeAudioMsg.DestHandle = MyDm.GetAudioHandle(Globals.STR_AudioRackName);
                subscribeAudioMsg.SourceServerID = MyDm.DeviceServerID;

                for (int i = 0; i < maxCount; i++)
                {
                    // Each link joins the row's two values through this object's Handle, not the
                    // device manager's.
                    subscribeAudioMsg.addedAudioChannelIn(new SingleAudioLink(ChannelLinkData[i, 0], Handle, ChannelLinkData[i, 1]));
                }

                MyDm.DmSendMessage(subscribeAudioMsg);
            }
        }

        public override ushort EntryPointMessage(Message message)
        {
            ushort recallValue = 0;

            try
            {
                switch (message.MessageType)
                {
                    case Message.eMsgType.DataFloatMsg:
                        {
                            // An ID that is not in SvMap leaves target null. DecodeMessage is
                            // still called with it, and any exception it throws is reported by the
                            // catch below.
                            recallValue = message.SvParamID;

                            AutoStateVars target;
                            SvMap.TryGetValue((StateVariableAuto.StateVariableAutoIDs.AutoDGCtrlGroupIDs)recallValue, out target);

                            DecodeMessage(message, target);
                            break;
                        }
                    case Message.eMsgType.DataMsg:
                        {
                            // Unlike the float case, the message is cast to DataMsg first, and
                            // SvParamID is read from the cast value.
                            DataMsg local = (DataMsg)message;

                            recallValue = local.SvParamID;

                            AutoStateVars target;
                            SvMap.TryGetValue((StateVariableAuto.StateVariableAutoIDs.AutoDGCtrlGroupIDs)recallValue, out target);

                            DecodeMessage(local, target);
                            break;
                        }
                    default:
                        AutoEntryPointMessage(message);
                        break;
                }
            }
            catch (Exception ex)
            {
                Globals.ReportMsgError(ex);
            }
            // Always returns 0. recallValue only picks the target and is never returned.
            return 0;
        }

        /// <summary>
        /// Gives null when SvNumber has no entry, so callers must check before use.
        /// </summary>
        public override AutoStateVars getAutoSV(ushort SvNumber)
        {
            AutoStateVars AutoSv;
            SvMap.TryGetValue((StateVariableAuto.StateVariableAutoIDs.AutoDGCtrlGroupIDs)SvNumber, out AutoSv);
            return AutoSv;
        }

        /// <summary>
        /// The base helper replays into the variables in SvMap, filtered by replayScopeMask.
        /// DG_Name is marked not recallable in the table.
        /// </summary>
        public void RecallCue(string cueLocation, ulong replayScopeMask)
        {
            RecallCueData(SvMap, cueLocation, replayScopeMask);
        }

        /// <summary>
        /// Stores the map's values under the delay group controller channel type, so a later
        /// RecallCue reads them back with the same map.
        /// </summary>
        public void StoreCue(CueSaveType saveType)
        {
            StoreCueItem(saveType, SvMap, ChannelType.kCueDelayGroupController);
        }
    }
}
