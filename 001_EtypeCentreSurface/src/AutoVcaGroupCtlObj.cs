/*
 * Holds the automation state for the VCA group controllers. The constructor walks the static
 * SvIdInitTable and, for each row whose type code it handles, creates a typed automation variable
 * bound to BaseObject.VcaGroupCtrlDevice and stores it in SvMap under the row's ID.
 * EntryPointMessage, getAutoSV, RecallCue and StoreCue all look variables up in that map, so it
 * must be filled before messages or cue operations arrive. ActivateAssignments links the
 * subgroup/channel pairs in ChannelLinkData in one of two ways, chosen by the device manager's
 * SingleAssignments flag: through an AssignmentSet, or through one bulk audio subscription
 * message.
 */
using System;
using System.Collections.Generic;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;


using Galritra;
using Galritra.Messages;
using Galritra.Objects;
using Galritra.Objects.StateVariableAuto;

using SharedResources;

using Microsoft.Practices.EnterpriseLibrary.Logging;

using Ionic.Zip;

namespace Etype_CentreSurface
{
    public class AutoVcaGroupCtlObj : AutomationSurfaceObject
    {
        /// <summary>
        /// Backing field for MyDeviceManager.
        /// </summary>
        DeviceManager m_DeviceManager;

        public AutoVcaGroupCtlObj(DeviceManager dm)
            : base(dm)
        {

            // The map is created before the loop, so an exception partway through leaves a usable
            // map holding the entries added so far.
            SvMap = new Dictionary<StateVariableAutoIDs.AutoVcaCtrlGroupIDs, AutoStateVars>();
            MyDeviceManager = dm;

            XmlAutoObjTag = "VcaGroupControllers";
            // Each table row carries an ID, an XML tag and a type code that picks the concrete
            // variable class.
            int LoopMax = SvIdInitTable.Length;
            try
            {
                for (int i = 0; i < LoopMax; i++)
                {
                    // Type codes 2 and 3 both build an AutoStateVarsGain. For example, the single
                    // row in SvIdInitTable has type 6, so ChannelNameSv becomes an
                    // AutoStateVarsString.
                    switch (SvIdInitTable[i].AutoSvType)
                    {
                        case 0:
                            {
                                AutoStateVarsByte B = new AutoStateVarsByte(SvIdInitTable[i].AutoXmlTag, ref BaseObject.VcaGroupCtrlDevice);
                                // The int ID is narrowed to UInt16 and then cast to the enum used
                                // as the map key.
                                UInt16 word = (UInt16)SvIdInitTable[i].AutoSvID;
                                // Dictionary.Add throws on a duplicate ID. The catch below then
                                // ends the loop, and the remaining rows get no entries.
                                SvMap.Add((StateVariableAutoIDs.AutoVcaCtrlGroupIDs)word, B);
                                // Setting the parent gives the variable a reference back to this
                                // object.
                                B.Parent = this;
                            }
                            break;
                        case 1:
                            {
                                AutoStateVarsFreq B = new AutoStateVarsFreq(SvIdInitTable[i].AutoXmlTag, ref BaseObject.VcaGroupCtrlDevice);
                                UInt16 word = (UInt16)SvIdInitTable[i].AutoSvID;
                                SvMap.Add((StateVariableAutoIDs.AutoVcaCtrlGroupIDs)word, B);
                                B.Parent = this;
                            }
                            break;
                        case 2:
                            {
                                AutoStateVarsGain B = new AutoStateVarsGain(SvIdInitTable[i].AutoXmlTag, ref BaseObject.VcaGroupCtrlDevice);
                                UInt16 word = (UInt16)SvIdInitTable[i].AutoSvID;
                                SvMap.Add((StateVariableAutoIDs.AutoVcaCtrlGroupIDs)word, B);
                                B.Parent = this;
                            }
                            break;
                        case 3:
                            {
                                AutoStateVarsGain B = new AutoStateVarsGain(SvIdInitTable[i].AutoXmlTag, ref BaseObject.VcaGroupCtrlDevice);
                                UInt16 word = (UInt16)SvIdInitTable[i].AutoSvID;
                                SvMap.Add((StateVariableAutoIDs.AutoVcaCtrlGroupIDs)word, B);
                                B.Parent = this;
                            }
                            break;
                        case 4:
                            {
                                AutoStateVarsSwitch B = new AutoStateVarsSwitch(SvIdInitTable[i].AutoXmlTag, ref BaseObject.VcaGroupCtrlDevice);
                                UInt16 word = (UInt16)SvIdInitTable[i].AutoSvID;
                                SvMap.Add((StateVariableAutoIDs.AutoVcaCtrlGroupIDs)word, B);
                                B.Parent = this;
                            }
                            break;
                        // the 5 is now spare.. since they are all interconnected we don't want to un number the rest 
                        case 6:
                            {
                                AutoStateVarsString B = new AutoStateVarsString(SvIdInitTable[i].AutoXmlTag, ref BaseObject.VcaGroupCtrlDevice);
                                UInt16 word = (UInt16)SvIdInitTable[i].AutoSvID;
                                SvMap.Add((StateVariableAutoIDs.AutoVcaCtrlGroupIDs)word, B);
                                B.Parent = this;
                            }
                            break;
                        case 7:
                            {
                                AutoStateVarsTime B = new AutoStateVarsTime(SvIdInitTable[i].AutoXmlTag, ref BaseObject.VcaGroupCtrlDevice);
                                UInt16 word = (UInt16)SvIdInitTable[i].AutoSvID;
                                SvMap.Add((StateVariableAutoIDs.AutoVcaCtrlGroupIDs)word, B);
                                B.Parent = this;
                            }
                            break;

                        // A row with an unhandled type code, including 5, is skipped silently, so
                        // its ID has no entry and later lookups for it yield null.
                        default:
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and not rethrown, so construction still completes with a
                // partly filled map.
                Logger.Write("CenterSurface Error in AutoVcaGroupCtlObj");
                Logger.Write(string.Format("Exception {0}", ex), MelriRa.Properties.ClassSettings.Default.ProcessName);
            }

	    }

        /// <summary>
        /// Keyed by the automation ID, and filled only by the constructor.
        /// </summary>
        public Dictionary<StateVariableAutoIDs.AutoVcaCtrlGroupIDs, AutoStateVars> SvMap;

        public DeviceManager MyDeviceManager { get { return m_DeviceManager; } set { m_DeviceManager = value; } }

        //----------------------------------------------------------
        // I need the following collection of variables to handle aassignment
        // relationships, my off-line label settings are only the 
        // default ones, I must use these variables to specify the
        // Auto SV Type and index, rather than the label name!

        //--------------------------------------------------------// first one is the subgroup, the second the channel
        public static ushort[,] ChannelLinkData = new ushort[1, 2];


        /// <summary>
        /// Subscribes each ChannelLinkData row, read as subgroup then channel. The path depends on
        /// the device manager's configuration.
        /// </summary>
        public void ActivateAssignments()
        {
            // Throws InvalidCastException if the device manager is not a CentreSurfaceDm.
            CentreSurfaceDm mydm = (CentreSurfaceDm)this.MyDeviceManager;

            if (mydm.SingleAssignments)
            {
                // One named set collects all the links and is activated once, after every link has
                // been added.
                AssignmentSet myVcaAssignSet = new AssignmentSet("VcaGroupControllers", MyDeviceManager);

                // GetLength(0) counts the rows. The array is declared as [1, 2], which gives one
                // pair whose two values start at zero until they are set elsewhere.
                int ChannelLinkCount = ChannelLinkData.GetLength(0);
                for (int i = 0; i < ChannelLinkCount; i++)
                {
                    // Every link uses the first entry of VcaControllerNames as the controller
                    // name.
                    myVcaAssignSet.AddAssignment(BaseObject.VcaGroupCtrlDevice, BaseObject.VcaControllerNames[0],
                        ChannelLinkData[i, 0], ChannelLinkData[i, 1]);
                }

                myVcaAssignSet.ActivateSet();
            }
            else
            {
                // bulk version
                int ChannelLinkCount = ChannelLinkData.GetLength(0);

                // Same cast as above, repeated for the bulk path.
                CentreSurfaceDm dm = (CentreSurfaceDm)MyDeviceManager;
                BulkAudioSubscriptionMsg BulkMsg = new BulkAudioSubscriptionMsg();
                BulkMsg.SrcHandle = dm.Handle;
                // The destination is the audio rack, found by its global name.
                BulkMsg.DestHandle = dm.GetAudioHandle(Globals.STR_AudioRackName);
                BulkMsg.SourceServerID = dm.DeviceServerID;


                for (int i = 0; i < ChannelLinkCount; i++)
                {
                    // Each link takes column 0 as the subgroup and column 1 as the channel, with
                    // this object's handle between them.
                    BulkMsg.addedAudioChannelIn(new SingleAudioLink(ChannelLinkData[i, 0], this.Handle,
                        ChannelLinkData[i, 1]));
                }
                // All links travel in one message, where the single-assignment path builds a whole
                // assignment set.
                dm.DmSendMessage(BulkMsg);
            }
        }

        /// <summary>
        /// Object Factory Entry Point
        /// </summary>
        public override UInt16 EntryPointMessage(Message message)
        {
            // SvNum records the parameter ID, but the method's return value never uses it.
            UInt16 SvNum = (ushort)0;
            try
            {
                switch (message.MessageType)
                {
                    case Message.eMsgType.WriteMsg:
                        {
                            WriteMsg MyWriteMsg = (WriteMsg)message;
                            SvNum = MyWriteMsg.SvParamID;

                            // implement the Write Messages
                            AutoStateVars MySv = null;
                            // When the ID is not mapped, TryGetValue leaves MySv null, and
                            // DecodeMessage is still called with that null.
                            SvMap.TryGetValue((StateVariableAutoIDs.AutoVcaCtrlGroupIDs)SvNum, out MySv);
                            DecodeMessage(MyWriteMsg, MySv);
                            break;
                        }
                    case Message.eMsgType.DataMsg:
                        {
                            DataMsg MyDataMsg = (DataMsg)message;
                            SvNum = MyDataMsg.SvParamID;

                            // implement the Data Messages
                            AutoStateVars MySv = null;
                            // Data messages follow the same lookup as write messages, and an
                            // unknown ID likewise passes null.
                            SvMap.TryGetValue((StateVariableAutoIDs.AutoVcaCtrlGroupIDs)SvNum, out MySv);
                            DecodeMessage(MyDataMsg, MySv);
                            break;
                        }
                    // Folder and info messages go to the shared base handler. Any other message
                    // type falls through and is ignored.
                    case Message.eMsgType.FolderRead:
                    case Message.eMsgType.FolderWrite:
                    case Message.eMsgType.InfoMsg:
                        AutoEntryPointMessage(message);
                        break;
                }
            }
            catch (Exception e)
            {
                // Any failure in casting or decoding is reported here rather than propagated.
                Globals.ReportMsgError(e); // this will add the stack trace to the error log
            }
            // The result is always zero, whatever the message type or outcome.
            return (0);
        }

        /// <summary>
        /// returns a reference to an auto state variable if it is automatable
        /// </summary>
        public override AutoStateVars getAutoSV(UInt16 SvNumber)
        {
            AutoStateVars MySV;
            // Returns null when the number has no entry, for example when it is not in
            // SvIdInitTable or its row was skipped.
            SvMap.TryGetValue((StateVariableAutoIDs.AutoVcaCtrlGroupIDs)SvNumber, out MySV);
            return MySV;
        }

        /// <summary>
        /// Recalls this object's automation variables from a cue
        /// </summary>
        public void RecallCue(string cueLocation, UInt64 replayScopeMask)
        {
            // The replay scope mask is forwarded as is, and only the variables in SvMap take part
            // in the recall.
            RecallCueData<StateVariableAutoIDs.AutoVcaCtrlGroupIDs>(SvMap, cueLocation, replayScopeMask);
        }

        public void StoreCue(StaticCueData.CueSaveType saveType)
        {
            // Saves every variable in SvMap, tagged with the VcaGroupController channel type so
            // that a recall can tell it apart from other channel types.
            StoreCueItem<StateVariableAutoIDs.AutoVcaCtrlGroupIDs>(saveType, SvMap, StaticCueData.ChannelType.VcaGroupController);
        }

        /// <summary>
        /// This is the initialisation table for the auto state variables,
        /// It is used to contructor the SV's and manage the SV event system
        /// </summary>
        //==================================================================
        public static cSvDataTable[] SvIdInitTable = new cSvDataTable[]{
        new cSvDataTable((int)StateVariableAutoIDs.AutoVcaCtrlGroupIDs.ChannelNameSv, 6, "ChannelNameSv", (AutoStateVars.eAutomationReplaytypes)(AutoStateVars.eAutomationReplaytypes.RecallWithCue), true),
        };
    }
}
