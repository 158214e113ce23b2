/*
 * Mirrors the state variables of a VCA group controller for automation. The constructor builds
 * SvMap from the static SvIdInitTable, and each entry is tied to VcaGroupCtrlDevice with this
 * object as its Parent. Incoming data and event messages are routed by their parameter ID through
 * SvMap to DecodeMessage. Cue store and recall hand the same map to the base class.
 * ActivateAssignments links the channel pairs in ChannelLinkData, either as an assignment set or
 * as one bulk audio subscription message, depending on the device manager's SingleAssignments
 * flag.
 */
using Galritra;
using Galritra.Messages;
using Galritra.Objects;
using Galritra.Objects.StateVariableAuto;
using MelriRa.Properties;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using SharedResources;
using System;
using System.Collections.Generic;

namespace Etype_CentreSurface
{
    public class AutoVcaGroupCtlObj : AutomationSurfaceObject
    {
        /// <summary>
        /// Drives the constructor: each row becomes one entry in SvMap, keyed by its ID, with a
        /// wrapper class picked from its type. A row whose type matches no case in the switch is
        /// skipped without any message.
        /// </summary>
        public static cSvDataTable[] SvIdInitTable =
      {
//            Sv byteIDs                type ,gui state variable embedded in Galritra.dll, SvName  Audio?
      new cSvDataTable(0, 6, "ChannelNameSv", AutoStateVars.eAutomationReplaytypes.ReplayAlways, true),
      };

        /// <summary>
        /// Backing field for MyDeviceManager.
        /// </summary>
        private DeviceManager m_DeviceManager;
        public AutoVcaGroupCtlObj(DeviceManager dm)
          : base(dm)
        {
            SvMap = new Dictionary<StateVariableAutoIDs.AutoVcaCtrlGroupIDs, AutoStateVars>();
            MyDeviceManager = dm;
            this.XmlAutoObjTag = "VcaGroupControllers";

            int AutoSvCount = SvIdInitTable.Length;
            try
            {
                // Dictionary.Add throws on a repeated ID. The catch below then logs the error, and
                // every later row is left out of SvMap.
                for (int i = 0; i < AutoSvCount; i++)
                {
                    switch (SvIdInitTable[i].AutoSvType)
                    {

                        case (ushort)iEcoInterfaceTypes.svtBYTE:
                            // The device is passed by ref, so each wrapper is bound to this
                            // object's VcaGroupCtrlDevice field rather than to a copy of its
                            // value.
                            AutoStateVarsByte singleAutoSvByte = new AutoStateVarsByte(SvIdInitTable[i].AutoXmlTag, ref VcaGroupCtrlDevice);
                            ushort byteID = SvIdInitTable[i].AutoSvID;
                            SvMap.Add((StateVariableAutoIDs.AutoVcaCtrlGroupIDs)byteID, singleAutoSvByte);
                            singleAutoSvByte.Parent = this;
                            break;

                        case (ushort)iEcoInterfaceTypes.svtFREQUENCY:
                            AutoStateVarsFreq singleAutoSvFreq = new AutoStateVarsFreq(SvIdInitTable[i].AutoXmlTag, ref VcaGroupCtrlDevice);
                            ushort freqID = SvIdInitTable[i].AutoSvID;
                            SvMap.Add((StateVariableAutoIDs.AutoVcaCtrlGroupIDs)freqID, singleAutoSvFreq);
                            singleAutoSvFreq.Parent = this;
                            break;

                        case (ushort)iEcoInterfaceTypes.svtGAIN:
                            AutoStateVarsGain singleAutoSvGain = new AutoStateVarsGain(SvIdInitTable[i].AutoXmlTag, ref VcaGroupCtrlDevice);
                            ushort gainID = SvIdInitTable[i].AutoSvID;
                            SvMap.Add((StateVariableAutoIDs.AutoVcaCtrlGroupIDs)gainID, singleAutoSvGain);
                            singleAutoSvGain.Parent = this;
                            break;

                        // GAIN_STD uses the same gain wrapper as GAIN. Only the type code differs.
                        case (ushort)iEcoInterfaceTypes.svtGAIN_STD:
                            AutoStateVarsGain singleAutoSvGainStd = new AutoStateVarsGain(SvIdInitTable[i].AutoXmlTag, ref VcaGroupCtrlDevice);
                            ushort gainStdID = SvIdInitTable[i].AutoSvID;
                            SvMap.Add((StateVariableAutoIDs.AutoVcaCtrlGroupIDs)gainStdID, singleAutoSvGainStd);
                            singleAutoSvGainStd.Parent = this;
                            break;

                        case (ushort)iEcoInterfaceTypes.svtSWITCH:
                            AutoStateVarsSwitch singleAutoSvSW = new AutoStateVarsSwitch(SvIdInitTable[i].AutoXmlTag, ref VcaGroupCtrlDevice);
                            ushort switchID = SvIdInitTable[i].AutoSvID;
                            SvMap.Add((StateVariableAutoIDs.AutoVcaCtrlGroupIDs)switchID, singleAutoSvSW);
                            singleAutoSvSW.Parent = this;
                            break;

                        case (ushort)iEcoInterfaceTypes.svtTIME:
                            AutoStateVarsTime singleAutoSvTime = new AutoStateVarsTime(SvIdInitTable[i].AutoXmlTag, ref VcaGroupCtrlDevice);
                            ushort timeID = SvIdInitTable[i].AutoSvID;
                            SvMap.Add((StateVariableAutoIDs.AutoVcaCtrlGroupIDs)timeID, singleAutoSvTime);
                            singleAutoSvTime.Parent = this;
                            break;

                        case (ushort)iEcoInterfaceTypes.svtSTRING:
                            AutoStateVarsString singleAutoSvString = new AutoStateVarsString(SvIdInitTable[i].AutoXmlTag, ref VcaGroupCtrlDevice);
                            ushort stringID = SvIdInitTable[i].AutoSvID;
                            SvMap.Add((StateVariableAutoIDs.AutoVcaCtrlGroupIDs)stringID, singleAutoSvString);
                            singleAutoSvString.Parent = this;
                            break;
                    }
                }
            }
            catch (Exception Ex)
            {
                Logger.Write("CenterSurface Error in AutoVcaGroupCtlObj");
                Logger.Write(string.Format("Exception {0}", Ex), ClassSettings.Default.ProcessName);
            }
        }

        public Dictionary<StateVariableAutoIDs.AutoVcaCtrlGroupIDs, AutoStateVars> SvMap;
        /// <summary>
        /// Static, so all instances share one table. Each row is a pair: column 0 and column 1 go
        /// to the two channel arguments of each link. With one row, exactly one link is made per
        /// activation.
        /// </summary>
        public static ushort[,] ChannelLinkData = new ushort[1, 2];
        public DeviceManager MyDeviceManager { get => m_DeviceManager; set => m_DeviceManager = value; }

        public void ActivateAssignments()
        {

            // The hard cast throws InvalidCastException if the manager is not a CentreSurfaceDm.
            // Nothing in this method catches it.
            CentreSurfaceDm mydm = (CentreSurfaceDm)MyDeviceManager;
            if (mydm.SingleAssignments)
            {
                // Each row becomes one assignment, always under the first controller name.
                // ActivateSet then applies them all together.
                AssignmentSet controllerGroupSet = new AssignmentSet("VcaGroupControllers", mydm);

                int limit = ChannelLinkData.GetLength(0);
                for (int counter = 0; counter < limit; counter++)
                {
                    controllerGroupSet.AddAssignment(VcaGroupCtrlDevice, VcaControllerNames[0], ChannelLinkData[counter, 0], ChannelLinkData[counter, 1]);
                }

                controllerGroupSet.ActivateSet();
            }
            else
            {
                int limit = ChannelLinkData.GetLength(0);
                // In this mode all rows go out in a single message to the audio rack's handle, not
                // as separate assignments.
                BulkAudioSubscriptionMsg bulkAudioMsg = new BulkAudioSubscriptionMsg();

                bulkAudioMsg.SrcHandle = mydm.Handle;
                bulkAudioMsg.DestHandle = mydm.GetAudioHandle(Globals.STR_AudioRackName);
                bulkAudioMsg.SourceServerID = mydm.DeviceServerID;
                for (int counter = 0; counter < limit; counter++)
                    bulkAudioMsg.addedAudioChannelIn(new SingleAudioLink(ChannelLinkData[counter, 0], Handle, ChannelLinkData[counter, 1]));

                mydm.DmSendMessage(bulkAudioMsg);
            }
        }
        /// <summary>
        /// Always returns 0, even when the handler fails. Errors are reported through
        /// Globals.ReportMsgError rather than sent back to the caller.
        /// </summary>
        public override ushort EntryPointMessage(Message message)
        {
            ushort byteSvNumber = 0;

            try
            {
                switch (message.MessageType)
                {
                    case Message.eMsgType.DataMsg:
                        {
                            // The cast throws if a message is marked DataMsg but is another type.
                            // The catch below reports that error.
                            DataMsg SVmsg = (DataMsg)message;
                            byteSvNumber =  message.SvParamID ;
                            AutoStateVars sv;
                            // If the ID is not in SvMap, TryGetValue leaves sv null, and
                            // DecodeMessage is still called with null.
                            SvMap.TryGetValue((StateVariableAutoIDs.AutoVcaCtrlGroupIDs)byteSvNumber, out sv);

                            DecodeMessage(SVmsg, sv);
                        }
                        break;
                    case Message.eMsgType.Event:
                        {
                            byteSvNumber = message.SvParamID;
                            AutoStateVars sv;
                            SvMap.TryGetValue((StateVariableAutoIDs.AutoVcaCtrlGroupIDs)byteSvNumber, out sv);

                            DecodeMessage(message, sv);
                        }
                        break;
                    default:
                        // Every other message type goes to the base class's automation handling.
                        AutoEntryPointMessage(message);

                        break;
                }
            }
            catch (Exception ex)
            {
                Globals.ReportMsgError(ex);
            }

            return 0;
        }

        /// <summary>
        /// Returns null for any number not in SvMap, so callers need to check the result.
        /// </summary>
        public override AutoStateVars getAutoSV(ushort SvNumber)
        {
            AutoStateVars sv;
            SvMap.TryGetValue((StateVariableAutoIDs.AutoVcaCtrlGroupIDs)SvNumber, out sv);
            return sv;
        }

        public void RecallCue(string cueLocation, ulong replayScopeMask)
        {
            // Packs the location and scope mask into an object array in that order for the base
            // class's recall over SvMap.
            RecallCueData(SvMap, new object[] { cueLocation, replayScopeMask });
        }

        public void StoreCue(SharedResources.StaticCueData.CueSaveType saveType)
        {
            // Stores every variable in SvMap, marked with the VCA/DCA group channel type.
            StoreCueItem(saveType, SvMap, StaticCueData.ChannelType.VCA_DCA_GROUP);
        }
    }
}
