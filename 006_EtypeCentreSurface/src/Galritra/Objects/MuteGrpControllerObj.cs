/*
 * Builds and wires the mute-group button strip of the centre surface. The constructor creates a
 * setup switch and eight mute-group switches, registers each in the device manager's handle and
 * name maps, and creates the layer-activate and GoTo state variables. addHardwareEventsIn links
 * hardware event ids to the same switch names. AudioRackRunnin then builds the ButtonAssignment
 * set that UserButtonAssignments later edits, so AudioRackRunnin must run before any reassignment.
 * UserButtonAssignments rewires one mute switch to a mute group, a user control state variable, a
 * layer name or a GoTo target, under a lock shared by every instance. Incoming messages pass
 * through EntryPointMessage, which decodes them into SvMap and, for layer-activate ids, calls
 * UserLayerActivateFunction.
 */
namespace Galritra.Objects
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Threading;
    using System.Windows.Controls;

    using Galritra.Messages;
    using Galritra.Objects.StateVariablesIds;

    using Etype_CentreSurface;

    using Microsoft.Practices.EnterpriseLibrary.Logging;

    public class MuteGrpControllerObj : SurfaceObject
    {
        #region Constants

        /// <summary>
        /// Name of the setup switch: the constructor registers the switch under this string, and
        /// addHardwareEventsIn maps the setup hardware event to the same string.
        /// </summary>
        private const string STR_MuteGrpSetup = "MuteGrpSetup";

        #endregion Constants

        #region Public Fields

        public delegate void CallBackFunction(ushort offset);
        public delegate void CommandHandler(ushort SvID);
        public delegate void HardwareCommandHandler(byte[] DataBlock, BaseObject.HardwareEventIds HardwareEvent);

        public Dictionary<BaseObject.HardwareEventIds, HardwareCommandHandler> HardwareEventMap;
        /// <summary>
        /// Set to true by AudioRackRunnin once the button assignment set has been activated.
        /// </summary>
        public bool RunningFlag;

        /// <summary>
        /// Handlers keyed by the full ushort SV id; EntryPointMessage calls one after decoding a
        /// surface data message. Only the layer-activate ids 9 onward are filled in by the
        /// constructor.
        /// </summary>
        public Dictionary<ushort, CommandHandler> SvFunctionMap;
        /// <summary>
        /// Keyed by the SV id cast to byte and then to the enum; holds LayerActivates at 9 + group
        /// index and GoToSvs at 17 + user button index.
        /// </summary>
        public Dictionary<StateVariablesIds.StateVariableIDs.MuteGroupSurfaceCtrlIDs, StateVars> SvMap;

        #endregion Public Fields

        #region Fields

        /// <summary>
        /// Static, so one lock serialises UserButtonAssignments across every instance of this
        /// class; a Mutex has to be released by the thread that took it, which the finally block in
        /// that method does.
        /// </summary>
        private static readonly Mutex MuteGroupAssignmentMutex = new Mutex();

        /// <summary>
        /// Created only in AudioRackRunnin, and every path of UserButtonAssignments uses it, so
        /// calling that method before AudioRackRunnin dereferences null.
        /// </summary>
        private AssignmentSet ButtonAssignment;

        //MuteGrpController Switches
        private SwitchObj MuteGrp1Sw;

        private SwitchObj MuteGrp2Sw;
        private SwitchObj MuteGrp3Sw;
        private SwitchObj MuteGrp4Sw;
        private SwitchObj MuteGrp5Sw;
        private SwitchObj MuteGrp6Sw;
        private SwitchObj MuteGrp7Sw;
        private SwitchObj MuteGrp8Sw;
        private SwitchObj MuteGrpSetupSw;

        private DeviceManager m_DeviceManager;

        /// <summary>
        /// One layer-activate string SV per mute group, registered at id 9 + group index with
        /// UserLayerActivateFunction as its handler.
        /// </summary>
        private StateVarsString[] LayerActivates;
        /// <summary>
        /// Layer names stored by UserButtonAssignments per folded switch index;
        /// UserLayerActivateFunction activates the name found here, and entries stay null until a
        /// name is stored.
        /// </summary>
        private string[] LayerActivatesStrings;
        /// <summary>
        /// One GoTo SV per user button at id 17 + button index; UserButtonAssignments writes the
        /// computed target into it and notifies subscribers.
        /// </summary>
        private StateVarsSwitch[] GoToSvs;

        #endregion Fields

        #region Constructors and Destructors

        /// <summary>
        /// Each switch takes the next CurrentHandle value, so the setup switch gets the first
        /// handle and the mute group switches follow in order 1 to 8.
        /// </summary>
        public MuteGrpControllerObj(DeviceManager dm)
            : base(dm)
        {
            this.HardwareEventMap =
                new Dictionary<BaseObject.HardwareEventIds, HardwareCommandHandler>();
            this.SvFunctionMap = new Dictionary<ushort, CommandHandler>();
            this.SvMap = new Dictionary<StateVariablesIds.StateVariableIDs.MuteGroupSurfaceCtrlIDs, StateVars>();
            this.LayerActivates = new StateVarsString[BaseObject.MaxMuteGrps];
            this.LayerActivatesStrings = new string[BaseObject.MaxMuteGrps];
            this.GoToSvs = new StateVarsSwitch[BaseObject.MaxUserButtons];

            //////////////////////////////////////////////////////////////////////////////
            // Modify as little as possible beyond here. Just add state vars if required.
            //////////////////////////////////////////////////////////////////////////////
            this.MyDeviceManager = dm;

            // SMF_MuteGrpController SWITCHES
            this.MuteGrpSetupSw = SwitchObj.Factory(
                dm,
                ((CentreSurfaceDm)dm).CurrentHandle++,
                STR_MuteGrpSetup);
            this.MuteGrpSetupSw.SetOffOnColours(
                SwitchDrv.SwitchColours.LIGHT_BLUE_INDICATOR_OFF,
                SwitchDrv.SwitchColours.BLUE_INDICATOR_ON);

            ((CentreSurfaceDm)dm).ObjectHandleMap.Add(this.MuteGrpSetupSw.Handle, this.MuteGrpSetupSw);
            ((CentreSurfaceDm)dm).ObjectNameMap.Add(this.MuteGrpSetupSw.Name, this.MuteGrpSetupSw);
            // Only the setup switch gets a hardware driver, bound to the MuteGrpSetup monitor
            // switch reference under key 2, the same key its window entry uses.
            SwitchDrv Sw63Drv = new SwitchDrv(dm, BaseObject.MonitorSwitchRef.MuteGrpSetup);
            this.MuteGrpSetupSw.AddDriverFunction(2, Sw63Drv);
            this.MuteGrpSetupSw.WindObjMap.Add(2, ((CentreSurfaceDm)dm).MyMainWindows.MuteGrpSetup);

            // SMF_MuteGrpController SWITCHES
            this.MuteGrp1Sw = SwitchObj.Factory(
                dm,
                ((CentreSurfaceDm)dm).CurrentHandle++,
                BaseObject.MuteControllerNames[2]);
            // Mute group 1 uses MuteControllerNames[2], and group n uses index n + 1, the same
            // offset UserButtonAssignments applies as 2 + SwitchIndex.
            this.MuteGrp1Sw.SetOffOnColours(
                SwitchDrv.SwitchColours.LIGHT_BLUE_INDICATOR_OFF,
                SwitchDrv.SwitchColours.BLUE_INDICATOR_ON);

            ((CentreSurfaceDm)dm).ObjectHandleMap.Add(this.MuteGrp1Sw.Handle, this.MuteGrp1Sw);
            ((CentreSurfaceDm)dm).ObjectNameMap.Add(this.MuteGrp1Sw.Name, this.MuteGrp1Sw);

            // The mute group switches get only a window entry at key 2, with no driver.
            this.MuteGrp1Sw.WindObjMap.Add(2, ((CentreSurfaceDm)dm).MyMainWindows.MuteGrp_01);

            // SMF_MuteGrpController SWITCHES
            this.MuteGrp2Sw = SwitchObj.Factory(
                dm,
                ((CentreSurfaceDm)dm).CurrentHandle++,
                BaseObject.MuteControllerNames[3]);
            this.MuteGrp2Sw.SetOffOnColours(
                SwitchDrv.SwitchColours.LIGHT_BLUE_INDICATOR_OFF,
                SwitchDrv.SwitchColours.BLUE_INDICATOR_ON);

            ((CentreSurfaceDm)dm).ObjectHandleMap.Add(this.MuteGrp2Sw.Handle, this.MuteGrp2Sw);
            ((CentreSurfaceDm)dm).ObjectNameMap.Add(this.MuteGrp2Sw.Name, this.MuteGrp2Sw);

            this.MuteGrp2Sw.WindObjMap.Add(2, ((CentreSurfaceDm)dm).MyMainWindows.MuteGrp_02);
            // SMF_MuteGrpController SWITCHES
            this.MuteGrp3Sw = SwitchObj.Factory(
                dm,
                ((CentreSurfaceDm)dm).CurrentHandle++,
                BaseObject.MuteControllerNames[4]);
            this.MuteGrp3Sw.SetOffOnColours(
                SwitchDrv.SwitchColours.LIGHT_BLUE_INDICATOR_OFF,
                SwitchDrv.SwitchColours.BLUE_INDICATOR_ON);

            ((CentreSurfaceDm)dm).ObjectHandleMap.Add(this.MuteGrp3Sw.Handle, this.MuteGrp3Sw);
            ((CentreSurfaceDm)dm).ObjectNameMap.Add(this.MuteGrp3Sw.Name, this.MuteGrp3Sw);

            this.MuteGrp3Sw.WindObjMap.Add(2, ((CentreSurfaceDm)dm).MyMainWindows.MuteGrp_03);
            // SMF_MuteGrpController SWITCHES
            this.MuteGrp4Sw = SwitchObj.Factory(
                dm,
                ((CentreSurfaceDm)dm).CurrentHandle++,
                BaseObject.MuteControllerNames[5]);
            this.MuteGrp4Sw.SetOffOnColours(
                SwitchDrv.SwitchColours.LIGHT_BLUE_INDICATOR_OFF,
                SwitchDrv.SwitchColours.BLUE_INDICATOR_ON);

            ((CentreSurfaceDm)dm).ObjectHandleMap.Add(this.MuteGrp4Sw.Handle, this.MuteGrp4Sw);
            ((CentreSurfaceDm)dm).ObjectNameMap.Add(this.MuteGrp4Sw.Name, this.MuteGrp4Sw);

            this.MuteGrp4Sw.WindObjMap.Add(2, ((CentreSurfaceDm)dm).MyMainWindows.MuteGrp_04);
            // SMF_MuteGrpController SWITCHES
            this.MuteGrp5Sw = SwitchObj.Factory(
                dm,
                ((CentreSurfaceDm)dm).CurrentHandle++,
                BaseObject.MuteControllerNames[6]);
            this.MuteGrp5Sw.SetOffOnColours(
                SwitchDrv.SwitchColours.LIGHT_BLUE_INDICATOR_OFF,
                SwitchDrv.SwitchColours.BLUE_INDICATOR_ON);

            ((CentreSurfaceDm)dm).ObjectHandleMap.Add(this.MuteGrp5Sw.Handle, this.MuteGrp5Sw);
            ((CentreSurfaceDm)dm).ObjectNameMap.Add(this.MuteGrp5Sw.Name, this.MuteGrp5Sw);

            this.MuteGrp5Sw.WindObjMap.Add(2, ((CentreSurfaceDm)dm).MyMainWindows.MuteGrp_05);
            // SMF_MuteGrpController SWITCHES
            this.MuteGrp6Sw = SwitchObj.Factory(
                dm,
                ((CentreSurfaceDm)dm).CurrentHandle++,
                BaseObject.MuteControllerNames[7]);
            this.MuteGrp6Sw.SetOffOnColours(
                SwitchDrv.SwitchColours.LIGHT_BLUE_INDICATOR_OFF,
                SwitchDrv.SwitchColours.BLUE_INDICATOR_ON);

            ((CentreSurfaceDm)dm).ObjectHandleMap.Add(this.MuteGrp6Sw.Handle, this.MuteGrp6Sw);
            ((CentreSurfaceDm)dm).ObjectNameMap.Add(this.MuteGrp6Sw.Name, this.MuteGrp6Sw);

            this.MuteGrp6Sw.WindObjMap.Add(2, ((CentreSurfaceDm)dm).MyMainWindows.MuteGrp_06);
            // SMF_MuteGrpController SWITCHES
            this.MuteGrp7Sw = SwitchObj.Factory(
                dm,
                ((CentreSurfaceDm)dm).CurrentHandle++,
                BaseObject.MuteControllerNames[8]);
            this.MuteGrp7Sw.SetOffOnColours(
                SwitchDrv.SwitchColours.LIGHT_BLUE_INDICATOR_OFF,
                SwitchDrv.SwitchColours.BLUE_INDICATOR_ON);

            ((CentreSurfaceDm)dm).ObjectHandleMap.Add(this.MuteGrp7Sw.Handle, this.MuteGrp7Sw);
            ((CentreSurfaceDm)dm).ObjectNameMap.Add(this.MuteGrp7Sw.Name, this.MuteGrp7Sw);

            this.MuteGrp7Sw.WindObjMap.Add(2, ((CentreSurfaceDm)dm).MyMainWindows.MuteGrp_07);
            // SMF_MuteGrpController SWITCHES
            this.MuteGrp8Sw = SwitchObj.Factory(
                dm,
                ((CentreSurfaceDm)dm).CurrentHandle++,
                BaseObject.MuteControllerNames[9]);
            this.MuteGrp8Sw.SetOffOnColours(
                SwitchDrv.SwitchColours.LIGHT_BLUE_INDICATOR_OFF,
                SwitchDrv.SwitchColours.BLUE_INDICATOR_ON);

            ((CentreSurfaceDm)dm).ObjectHandleMap.Add(this.MuteGrp8Sw.Handle, this.MuteGrp8Sw);
            ((CentreSurfaceDm)dm).ObjectNameMap.Add(this.MuteGrp8Sw.Name, this.MuteGrp8Sw);

            this.MuteGrp8Sw.WindObjMap.Add(2, ((CentreSurfaceDm)dm).MyMainWindows.MuteGrp_08);

            //User Layer State variables
            for (int i = 0; i < BaseObject.MaxMuteGrps; i++)
            {
                //LayerActivate SVs
                this.LayerActivates[i] = new StateVarsString("", false, false);
                // Casting through byte makes the enum key equal 9 + i, the numbering
                // EntryPointMessage and getSV use for lookups; for i = 0 the key is 9.
                this.SvMap.Add((StateVariableIDs.MuteGroupSurfaceCtrlIDs)(byte)(9 + i), (StateVars)this.LayerActivates[i]);
                // Every layer-activate id shares one handler, which recovers the group from SvID -
                // 9.
                this.SvFunctionMap.Add((ushort)(9 + i), (CommandHandler)UserLayerActivateFunction);
            }
            for (int i = 0; i < BaseObject.MaxUserButtons; i++)
            {
                //GoTo SVs
                this.GoToSvs[i] = new StateVarsSwitch((byte)0,false,false);
                // GoTo SVs start at 17 and have no handler. AudioRackRunnin pairs each one with
                // the UserBank SV of the user control object for the same button.
                this.SvMap.Add((StateVariableIDs.MuteGroupSurfaceCtrlIDs)(byte)(17 + i), (StateVars)this.GoToSvs[i]);
            }
            // Assign parent pointer for all relevant state variables to access parent properties
            foreach (KeyValuePair<StateVariableIDs.MuteGroupSurfaceCtrlIDs, StateVars> valuePair in this.SvMap)
            {
                // Runs after both loops so every SV in the map gets this object as Parent.
                valuePair.Value.Parent = this;
            }
        }

        #endregion Constructors and Destructors

        #region Public Properties

        public DeviceManager MyDeviceManager
        {
            get
            {
                return this.m_DeviceManager;
            }

            set
            {
                this.m_DeviceManager = value;
            }
        }

        #endregion Public Properties

        #region Public Methods and Operators

        /// <summary>
        /// Adds to the device manager's Dictionary keyed by event id, so a second call throws
        /// ArgumentException on the duplicate keys.
        /// </summary>
        public void addHardwareEventsIn()
        {
            // my assignment table
            Dictionary<BaseObject.HardwareEventIds, string> HwList = ((SurfaceDevice)this.MyDeviceManager).HardwareEventMap;

            HwList.Add(BaseObject.HardwareEventIds.HardwareMuteGrpSetup, STR_MuteGrpSetup);
            // Each name matches the one given to the matching switch in the constructor:
            // HardwareMuteGrp01 pairs with MuteGrp1Sw through MuteControllerNames[2], and so on up
            // to index 9.
            HwList.Add(BaseObject.HardwareEventIds.HardwareMuteGrp01, BaseObject.MuteControllerNames[2]);
            HwList.Add(BaseObject.HardwareEventIds.HardwareMuteGrp02, BaseObject.MuteControllerNames[3]);
            HwList.Add(BaseObject.HardwareEventIds.HardwareMuteGrp03, BaseObject.MuteControllerNames[4]);
            HwList.Add(BaseObject.HardwareEventIds.HardwareMuteGrp04, BaseObject.MuteControllerNames[5]);
            HwList.Add(BaseObject.HardwareEventIds.HardwareMuteGrp05, BaseObject.MuteControllerNames[6]);
            HwList.Add(BaseObject.HardwareEventIds.HardwareMuteGrp06, BaseObject.MuteControllerNames[7]);
            HwList.Add(BaseObject.HardwareEventIds.HardwareMuteGrp07, BaseObject.MuteControllerNames[8]);
            HwList.Add(BaseObject.HardwareEventIds.HardwareMuteGrp08, BaseObject.MuteControllerNames[9]);
        }

        /// <summary>
        /// Ensure that button switches are connected to display switches during bounce sequence
        /// </summary>
        public void AudioRackRunnin()
        {
            // Each call builds a new set, and the previous set object is no longer referenced from
            // this field.
            this.ButtonAssignment = new AssignmentSet("Button Assignments", (SurfaceDevice)this.MyDeviceManager);

            // The setup switch is added with AddAssignment, while the per-button entries use
            // AddandActivateAssignment; ActivateSet is called after both.
            this.ButtonAssignment.AddAssignment(
                this.MuteGrpSetupSw.Name,
                BaseObject.MuteControllerNames[0],
                (ushort)1,
                (ushort)0,
                (ushort)2,
                Message.eConnectionControlCodes.WriteEndPoint,
                Message.eEventMode.NotifyChange);

            // One entry per user button links this object's GoTo SV 17 + i with that button's user
            // control object, through its UserBank id.
            for (int i = 0; i< BaseObject.MaxUserButtons;i++)
            {
                this.ButtonAssignment.AddandActivateAssignment(
                this.Name,
                 BaseObject.UserControlObjNames[i],
                 (ushort)StateVariableIDs.UserControlSurfaceCtrlIDs.UserBank,
                 (ushort)(17 + i),
                 (ushort)(17 + i),
                 Message.eConnectionControlCodes.WriteEndPoint,
                 Message.eEventMode.NotifyChange);
            }

            this.ButtonAssignment.ActivateSet();
            // Set last, after the set has been activated.
            this.RunningFlag = true;
        }

        public void DummyFunction(ushort data)
        {
        }

        /// <summary>
        /// Always returns 0; any exception from lookup, decoding or a handler is caught and logged
        /// with this object's name, not passed to the caller.
        /// </summary>
        public override ushort EntryPointMessage(Message message)
        {
            try
            {
                // Lookup Function Map.
                if (message.MessageType == Message.eMsgType.DataMsgSurface)
                {
                    ushort SvId = message.SvParamID;
                    StateVars sv;
                    // SvMap is searched with only the low byte of the id, while SvFunctionMap
                    // below uses the full ushort, so id 265 decodes into SV 9 but finds no
                    // handler. If no SV matches, sv stays null and is handed to DecodeMessage as
                    // it is.
                    this.SvMap.TryGetValue((StateVariableIDs.MuteGroupSurfaceCtrlIDs)(byte)SvId, out sv);
                    this.DecodeMessage(message, sv);
                    CommandHandler function;
                    // Only layer-activate ids have handlers; other ids are decoded and stop here.
                    this.SvFunctionMap.TryGetValue(SvId, out function);
                    if (function != null)
                    {
                        function(SvId);
                    }
                }
                else
                {
                    // Event messages are decoded into their SV but never trigger a handler.
                    if (message.MessageType == Message.eMsgType.DataMsgEvents)
                    {
                        ushort SvId = message.SvParamID;
                        StateVars sv;
                        this.SvMap.TryGetValue((StateVariableIDs.MuteGroupSurfaceCtrlIDs)(byte)SvId, out sv);
                        this.DecodeMessage(message, sv);
                    }
                    else
                    {
                        // All other message types go to the base class.
                        base.EntryPointMessage(message);
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Write(
                    string.Format("Can't find SV in this MutegrpController object {0}",
                    this.Name),
                    MelriRa.Properties.ClassSettings.Default.ProcessName);
                Logger.Write(
                    string.Format("Exception {0}", 
                    e),
                    MelriRa.Properties.ClassSettings.Default.ProcessName);
            }

            return 0;
        }

        /// <summary>
        /// Uses the same low-byte lookup as EntryPointMessage and returns null for an id with no
        /// SV.
        /// </summary>
        public override StateVars getSV(ushort SvNumber)
        {
            StateVars sv;
            this.SvMap.TryGetValue((StateVariableIDs.MuteGroupSurfaceCtrlIDs)(byte)SvNumber, out sv);
            return sv;
        }

        public override void InitObject()
        {
        }

        /// <summary>
        /// Assigns a user button function to its mute group switch.
        /// </summary>
        /// <param name="UserButton">User Button Number</param>
        /// <param name="MuteGroupSvID">Mute/Index</param>
        /// <param name="OptionSVID">Layer,GoTo...</param>
        /// <param name="SwColour">OffOn Colours for LED</param>
        /// <param name="ButtonName">Button name in case of</param>
        /// <param name="GoToData">Used as a string qualifier for Chan or Mix pages. Uses everything else as int</param>
        public void UserButtonAssignments(ushort UserButton, 
                                          ushort MuteGroupSvID, 
                                          ushort OptionSVID,
                                          SwitchDrv.SwitchColours[] SwColour,
                                          string ButtonName="",
                                          string GoToData = "")
        {
            // Waits at most five seconds for the shared lock and throws TimeoutException
            // otherwise; the throw comes before the try, so no release is attempted for a lock
            // that was never taken.
            if (!MuteGroupAssignmentMutex.WaitOne(TimeSpan.FromSeconds(5)))
            {
                throw new TimeoutException("MicGainEncoderAssignmentMutex Mutex timed out.");
            }
            try
            {
                //Clean up switch for old assignments

                ushort SwitchIndex = (ushort)((UserButton - 3));
                // fixUserButton keeps the unfolded index for the user control object name and the
                // GoTo SV id, while SwitchIndex is folded onto a physical mute switch. UserButton
                // is expected to be at least 3, because the ushort subtraction wraps for smaller
                // values: 2 gives 65535.
                ushort fixUserButton = SwitchIndex;

                // Folds the upper bank onto the same switches with a single subtraction. If
                // MaxMuteGrps were 8, UserButton 13 gives 10, which folds to switch index 2,
                // MuteControllerNames[4]. Indexes of twice MaxMuteGrps or more are not folded
                // further.
                if (SwitchIndex >= BaseObject.MaxMuteGrps)
                {
                    //mute button conversion from High index  to Low Index
                    SwitchIndex -= (ushort)BaseObject.MaxMuteGrps;
                }
                //Find The correct mute switch in the Etype mutegroup and turn off surface subs
                int RemovedFlag = 1;
                // The switch has to be registered under MuteControllerNames[2 + SwitchIndex] by
                // the constructor. Otherwise SwitchBaseObj is null and the unsubscription call
                // throws, and the finally block still releases the lock.
                BaseObject SwitchBaseObj;
                ((CentreSurfaceDm)this.MyDeviceManager).ObjectNameMap.TryGetValue(BaseObject.MuteControllerNames[2 + SwitchIndex], out SwitchBaseObj);
                ((SwitchObj)SwitchBaseObj).SurfaceUnSubscription(((SwitchObj)SwitchBaseObj).SvMap, 0x0,this.Parent.DeviceServerID);

                // Values below MuteUpdate are treated as a mute group number. The switch is
                // rewired to SV MuteGroupSvID on MuteControllerNames[0] and to the switch at
                // MuteControllerNames[2 + OptionSVID].
                if (OptionSVID < (byte)SwitchValue.MuteUpdate)
                {
                    //Sw 63 is at index [2]
                    while (RemovedFlag == 1)
                    {
                        // RemoveandDeactivateAssignment is called until it stops returning 1,
                        // clearing every assignment the set holds for this switch before new ones
                        // are added.
                        RemovedFlag = this.ButtonAssignment.RemoveandDeactivateAssignment(BaseObject.MuteControllerNames[2 + SwitchIndex]);
                    }
                    
                    this.ButtonAssignment.AddandActivateAssignment(
                     BaseObject.MuteControllerNames[2 + SwitchIndex],
                     BaseObject.MuteControllerNames[0],
                     MuteGroupSvID,
                     (ushort)0, (ushort)2, Message.eConnectionControlCodes.WriteEndPoint, Message.eEventMode.NotifyChange);


                    this.ButtonAssignment.AddandActivateAssignment(
                     BaseObject.MuteControllerNames[2 + SwitchIndex],
                     BaseObject.MuteControllerNames[2 + OptionSVID],
                     (ushort)4,
                     (ushort)5,
                     (ushort)5, Message.eConnectionControlCodes.WriteEndPoint, Message.eEventMode.NotifyChange);

                    // Returning inside the try still runs the finally, so the mutex is released on
                    // every exit.
                    return;
                }
                else
                {
                    // Every remaining option starts from a switch with no assignments left in the
                    // set.
                    while (RemovedFlag == 1)
                    {
                        RemovedFlag = this.ButtonAssignment.RemoveandDeactivateAssignment(BaseObject.MuteControllerNames[2 + SwitchIndex]);
                    }
                }

                if (OptionSVID == (byte)SwitchValue.MuteUpdate)
                {
                    // MuteUpdate ties the switch to the user control's ButtonNo and StatusIND SVs,
                    // then applies the caller's colours. SwColour needs at least two entries, off
                    // then on, in this branch and the later ones.
                    this.ButtonAssignment.AddandActivateAssignment(
                     BaseObject.MuteControllerNames[2 + SwitchIndex],
                     BaseObject.UserControlObjNames[fixUserButton],
                     (ushort)StateVariableIDs.UserControlSurfaceCtrlIDs.ButtonNo,
                     0, 0, Message.eConnectionControlCodes.WriteEndPoint, Message.eEventMode.NotifyChange);

                    this.ButtonAssignment.AddandActivateAssignment(
                     BaseObject.MuteControllerNames[2 + SwitchIndex],
                     BaseObject.UserControlObjNames[fixUserButton],
                     (ushort)StateVariableIDs.UserControlSurfaceCtrlIDs.StatusIND,
                     (ushort)2, (ushort)2, Message.eConnectionControlCodes.WriteEndPoint, Message.eEventMode.NotifyChange);

                    ((SwitchObj)SwitchBaseObj).SetupSwitchColours(SwColour[0], SwColour[1]);
                    return;
                }
                else
                if (OptionSVID >= (byte)SwitchValue.MuteLayerActivate)
                {
                    // Any option at or above MuteLayerActivate takes this branch before the GoTo
                    // test. The name is stored for UserLayerActivateFunction, and the switch is
                    // resubscribed so its offset 0 feeds this object's layer SV 9 + SwitchIndex.
                    LayerActivatesStrings[SwitchIndex] = ButtonName;
                    ((SurfaceObject)SwitchBaseObj).SurfaceUnSubscription(((SwitchObj)SwitchBaseObj).SvMap, 0x0, this.Parent.DeviceServerID);
                    ((SurfaceObject)SwitchBaseObj).SurfaceSubscriptionNoNotify(((SwitchObj)SwitchBaseObj).SvMap, 0x00, (ushort)(9 + SwitchIndex), Handle, this.Parent.DeviceServerID);
                    ((SwitchObj)SwitchBaseObj).SetupSwitchColours(SwColour[0], SwColour[1]);
                    return;

                }
                else
                if (OptionSVID == (byte)SwitchValue.MuteGoTo)
                    {
                        // GoTo data is a channel or mix name with its number
                        ushort data =0;
                        // Channel targets count from 0 and all others from MaxInputChannels, so
                        // "Chan 12" gives 12 and "Mix 3" gives MaxInputChannels + 3.
                        if (GoToData.Contains("Chan"))
                        {
                            data = 0;
                        }
                        else
                        {
                            data = (ushort)BaseObject.MaxInputChannels;
                        }
                        // Only digits are kept, so every digit in the string joins into one
                        // number. A string with no digits makes Convert.ToInt16 throw
                        // FormatException, and a value above 32767 throws OverflowException.
                        GoToData = new string(GoToData.Where(char.IsDigit).ToArray());
                        data = (ushort)(data + Convert.ToInt16(GoToData));

                        this.ButtonAssignment.AddandActivateAssignment(
                            BaseObject.MuteControllerNames[2 + SwitchIndex],
                            BaseObject.UserControlObjNames[fixUserButton],
                            (ushort)SwitchValue.MuteGoTo,
                            0, 2, Message.eConnectionControlCodes.WriteEndPoint, Message.eEventMode.NotifyChange);

                        ((SwitchObj)SwitchBaseObj).SetupSwitchColours(SwColour[0], SwColour[1]);

                        // Find GoTo SV at offset 17 + button
                        StateVars sv;
                        // The GoTo SV is chosen by the unfolded button index, and its byte Data
                        // keeps only the low 8 bits of the target, so 300 becomes 44.
                        this.SvMap.TryGetValue((StateVariableIDs.MuteGroupSurfaceCtrlIDs)(byte)(17 + fixUserButton), out sv);
                        ((StateVarsSwitch)sv).Data = (byte)data;
                        // Subscribers are told explicitly once Data has been set.
                        sv.NotifySubscriber();

                        return;
                    } 
                //For VCA levels
                this.ButtonAssignment.AddandActivateAssignment(
                            BaseObject.MuteControllerNames[2 + SwitchIndex],
                            BaseObject.UserControlObjNames[fixUserButton],
                            OptionSVID,
                            0, 2, Message.eConnectionControlCodes.WriteEndPoint, Message.eEventMode.NotifyChange);

                ((SwitchObj)SwitchBaseObj).SetupSwitchColours(SwColour[0], SwColour[1]);
                


            }
            finally
            {
                // Runs on every exit from the try, including the early returns and exceptions.
                MuteGroupAssignmentMutex.ReleaseMutex();
            }

        }

        /// <summary>
        /// Called from EntryPointMessage after a layer-activate SV is decoded. The group index is
        /// SvID - 9, so SV 9 maps to entry 0.
        /// </summary>
        private void UserLayerActivateFunction(ushort SvID)
        {
            StateVars sv;
            this.SvMap.TryGetValue((StateVariableIDs.MuteGroupSurfaceCtrlIDs)(byte)SvID, out sv);
            int index = SvID - 9;
            String LayerName = ((StateVarsString)sv).Data;
            // The name stored by UserButtonAssignments replaces the value just read from the SV,
            // so the SV's own string is not what gets activated. The name is null if no assignment
            // has stored one for this group.
            LayerName = LayerActivatesStrings[index];

            ((CentreSurfaceDm)this.MyDeviceManager).MainMenu.UserLayerPage.ActivateLayerbyName(LayerName);
        }

        #endregion Public Methods and Operators
    }
}
