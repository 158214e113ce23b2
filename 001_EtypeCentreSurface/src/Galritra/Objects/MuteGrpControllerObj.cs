/*
 * Builds the mute-group section of the centre surface: one setup switch and eight group switches.
 * Each switch comes from SwitchObj.Factory with a new handle and is registered by handle and by
 * name in the CentreSurfaceDm maps. The constructor also fills SvMap with one string state
 * variable per mute group (ids from 9) and one switch state variable per user button (ids from
 * 17). AudioRackRunnin creates the AssignmentSet, and UserButtonAssignments later rewrites it
 * under a static mutex shared by every instance, so AudioRackRunnin must run first. Cmd messages
 * on the layer ids reach UserLayerActivateFunction through SvFunctionMap.
 */
using System.Collections.Generic;
using System.Threading;
using Galritra.Audio;
using Galritra.Config;
using Galritra.Messages;
using Galritra.Objects.StateVariablesIds;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using CyneVex;
using MelriRa.Properties;
using System.Linq;
using System;
using System.Windows.Controls;
using Etype_CentreSurface;

namespace Galritra.Objects
{
    public class MuteGrpControllerObj : SurfaceObject
    {
        /// <summary>
        /// Name of the setup switch; addHardwareEventsIn repeats the same literal, so both must
        /// change together.
        /// </summary>
        private const string STR_MuteGrpSetup = "MuteGrpSetup";

        /// <summary>
        /// Static, so one lock serialises UserButtonAssignments across every instance of this
        /// class; being unnamed, it does not reach other processes.
        /// </summary>
        private static readonly Mutex MuteGroupAssignmentMutex = new Mutex();
        public delegate void CallBackFunction(ushort offset);

        /// <summary>
        /// Signature of the handlers in SvFunctionMap; EntryPointMessage passes them the message's
        /// SvParamID.
        /// </summary>
        public delegate void CommandHandler(ushort SvID);

        public delegate void HardwareCommandHandler(byte[] DataBlock, BaseObject.HardwareEventIds HardwareEvent);

        /// <summary>
        /// One string state variable per mute group, registered in SvMap at id 9 + index; a Cmd on
        /// one of these ids triggers UserLayerActivateFunction.
        /// </summary>
        private readonly StateVarsString[] LayerActivates;
        /// <summary>
        /// Layer names stored by UserButtonAssignments for the user-page option, indexed like
        /// LayerActivates; UserLayerActivateFunction takes the name from here rather than from the
        /// state variable.
        /// </summary>
        private readonly string[] LayerActivatesStrings;

        /// <summary>
        /// Created in AudioRackRunnin and null before that, so UserButtonAssignments throws a
        /// NullReferenceException if it is called first.
        /// </summary>
        private AssignmentSet ButtonAssignment;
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

        public Dictionary <BaseObject.HardwareEventIds, HardwareCommandHandler > HardwareEventMap =
            new Dictionary<BaseObject.HardwareEventIds, HardwareCommandHandler>();

        /// <summary>
        /// Set true only at the end of AudioRackRunnin, after the assignment set has been
        /// activated.
        /// </summary>
        public bool RunningFlag = false;
        /// <summary>
        /// Maps an incoming SV id to the handler that EntryPointMessage runs after decoding a Cmd;
        /// ids with no entry are decoded only.
        /// </summary>
        public Dictionary<ushort, CommandHandler> SvFunctionMap = new Dictionary<ushort, CommandHandler>();
        /// <summary>
        /// Holds ids 9 to 8 + MaxMuteGrps for layer names and 17 to 16 + MaxUserButtons for go-to
        /// switches; if MaxMuteGrps exceeds 8 the two ranges overlap and SvMap.Add throws.
        /// </summary>
        public Dictionary<StateVariableIDs.MuteGroupSurfaceCtrlIDs, StateVars> SvMap = new Dictionary<StateVariableIDs.MuteGroupSurfaceCtrlIDs, StateVars>();

        public MuteGrpControllerObj(DeviceManager dm) : base(dm)
        {
            // Set first because the later members read MyDeviceManager; the casts below throw
            // InvalidCastException unless dm is a CentreSurfaceDm.
            MyDeviceManager = dm;
            // create the switches
            MuteGrpSetupSw = (SwitchObj)SwitchObj.Factory(dm, ((CentreSurfaceDm)dm).CurrentHandle++, STR_MuteGrpSetup);
            // The post-increment of CurrentHandle above gives each switch the next handle in
            // creation order; a repeated name would still make ObjectNameMap.Add throw.
            MuteGrpSetupSw.SetOffOnColours(SwitchDrv.SwitchColours.switchWhite, SwitchDrv.SwitchColours.switchLightstreel);
            ((CentreSurfaceDm)dm).ObjectHandleMap.Add(MuteGrpSetupSw.Handle, MuteGrpSetupSw);
            ((CentreSurfaceDm)dm).ObjectNameMap.Add(MuteGrpSetupSw.Name, MuteGrpSetupSw);
            // Only the setup switch gets a driver here, tied to the touch-screen reference and
            // stored under key 2, the same key its window object uses.
            SwitchDrv newdrv = new SwitchDrv(dm, BaseObject.MonitorSwitchRef.TouchScreen);
            MuteGrpSetupSw.AddDriverFunction(2, newdrv);
            MuteGrpSetupSw.WindObjMap.Add(2, ((CentreSurfaceDm)dm).MyMainWindows.MuteGrpSetup);

            // Group switches take entries 2 to 9 of MuteControllerNames, and UserButtonAssignments
            // finds them again with the same 2 + n rule; entry 0 is the target that the
            // assignments point at.
            MuteGrp1Sw = (SwitchObj)SwitchObj.Factory(dm, ((CentreSurfaceDm)dm).CurrentHandle++, BaseObject.MuteControllerNames[2]);
            MuteGrp1Sw.SetOffOnColours(SwitchDrv.SwitchColours.switchWhite, SwitchDrv.SwitchColours.switchLightstreel);
            ((CentreSurfaceDm)dm).ObjectHandleMap.Add(MuteGrp1Sw.Handle, MuteGrp1Sw);
            ((CentreSurfaceDm)dm).ObjectNameMap.Add(MuteGrp1Sw.Name, MuteGrp1Sw);
            // The group switches get a window object under key 2 but no driver.
            MuteGrp1Sw.WindObjMap.Add(2, ((CentreSurfaceDm)dm).MyMainWindows.MuteGrp_01);

            MuteGrp2Sw = (SwitchObj)SwitchObj.Factory(dm, ((CentreSurfaceDm)dm).CurrentHandle++, BaseObject.MuteControllerNames[3]);
            MuteGrp2Sw.SetOffOnColours(SwitchDrv.SwitchColours.switchWhite, SwitchDrv.SwitchColours.switchLightstreel);
            ((CentreSurfaceDm)dm).ObjectHandleMap.Add(MuteGrp2Sw.Handle, MuteGrp2Sw);
            ((CentreSurfaceDm)dm).ObjectNameMap.Add(MuteGrp2Sw.Name, MuteGrp2Sw);
            MuteGrp2Sw.WindObjMap.Add(2, ((CentreSurfaceDm)dm).MyMainWindows.MuteGrp_02);

            MuteGrp3Sw = (SwitchObj)SwitchObj.Factory(dm, ((CentreSurfaceDm)dm).CurrentHandle++, BaseObject.MuteControllerNames[4]);
            MuteGrp3Sw.SetOffOnColours(SwitchDrv.SwitchColours.switchWhite, SwitchDrv.SwitchColours.switchLightstreel);
            ((CentreSurfaceDm)dm).ObjectHandleMap.Add(MuteGrp3Sw.Handle, MuteGrp3Sw);
            ((CentreSurfaceDm)dm).ObjectNameMap.Add(MuteGrp3Sw.Name, MuteGrp3Sw);
            MuteGrp3Sw.WindObjMap.Add(2, ((CentreSurfaceDm)dm).MyMainWindows.MuteGrp_03);

            MuteGrp4Sw = (SwitchObj)SwitchObj.Factory(dm, ((CentreSurfaceDm)dm).CurrentHandle++, BaseObject.MuteControllerNames[5]);
            MuteGrp4Sw.SetOffOnColours(SwitchDrv.SwitchColours.switchWhite, SwitchDrv.SwitchColours.switchLightstreel);
            ((CentreSurfaceDm)dm).ObjectHandleMap.Add(MuteGrp4Sw.Handle, MuteGrp4Sw);
            ((CentreSurfaceDm)dm).ObjectNameMap.Add(MuteGrp4Sw.Name, MuteGrp4Sw);
            MuteGrp4Sw.WindObjMap.Add(2, ((CentreSurfaceDm)dm).MyMainWindows.MuteGrp_04);

            MuteGrp5Sw = (SwitchObj)SwitchObj.Factory(dm, ((CentreSurfaceDm)dm).CurrentHandle++, BaseObject.MuteControllerNames[6]);
            MuteGrp5Sw.SetOffOnColours(SwitchDrv.SwitchColours.switchWhite, SwitchDrv.SwitchColours.switchLightstreel);
            ((CentreSurfaceDm)dm).ObjectHandleMap.Add(MuteGrp5Sw.Handle, MuteGrp5Sw);
            ((CentreSurfaceDm)dm).ObjectNameMap.Add(MuteGrp5Sw.Name, MuteGrp5Sw);
            MuteGrp5Sw.WindObjMap.Add(2, ((CentreSurfaceDm)dm).MyMainWindows.MuteGrp_05);

            MuteGrp6Sw = (SwitchObj)SwitchObj.Factory(dm, ((CentreSurfaceDm)dm).CurrentHandle++, BaseObject.MuteControllerNames[7]);
            MuteGrp6Sw.SetOffOnColours(SwitchDrv.SwitchColours.switchWhite, SwitchDrv.SwitchColours.switchLightstreel);
            ((CentreSurfaceDm)dm).ObjectHandleMap.Add(MuteGrp6Sw.Handle, MuteGrp6Sw);
            ((CentreSurfaceDm)dm).ObjectNameMap.Add(MuteGrp6Sw.Name, MuteGrp6Sw);
            MuteGrp6Sw.WindObjMap.Add(2, ((CentreSurfaceDm)dm).MyMainWindows.MuteGrp_06);

            MuteGrp7Sw = (SwitchObj)SwitchObj.Factory(dm, ((CentreSurfaceDm)dm).CurrentHandle++, BaseObject.MuteControllerNames[8]);
            MuteGrp7Sw.SetOffOnColours(SwitchDrv.SwitchColours.switchWhite, SwitchDrv.SwitchColours.switchLightstreel);
            ((CentreSurfaceDm)dm).ObjectHandleMap.Add(MuteGrp7Sw.Handle, MuteGrp7Sw);
            ((CentreSurfaceDm)dm).ObjectNameMap.Add(MuteGrp7Sw.Name, MuteGrp7Sw);
            MuteGrp7Sw.WindObjMap.Add(2, ((CentreSurfaceDm)dm).MyMainWindows.MuteGrp_07);

            MuteGrp8Sw = (SwitchObj)SwitchObj.Factory(dm, ((CentreSurfaceDm)dm).CurrentHandle++, BaseObject.MuteControllerNames[9]);
            MuteGrp8Sw.SetOffOnColours(SwitchDrv.SwitchColours.switchWhite, SwitchDrv.SwitchColours.switchLightstreel);
            ((CentreSurfaceDm)dm).ObjectHandleMap.Add(MuteGrp8Sw.Handle, MuteGrp8Sw);
            ((CentreSurfaceDm)dm).ObjectNameMap.Add(MuteGrp8Sw.Name, MuteGrp8Sw);
            MuteGrp8Sw.WindObjMap.Add(2, ((CentreSurfaceDm)dm).MyMainWindows.MuteGrp_08);

       

            // User Defined Layer selections
            LayerActivates = new StateVarsString[BaseObject.MaxMuteGrps];
            LayerActivatesStrings = new string[BaseObject.MaxMuteGrps];

            // Group i maps to SV id 9 + i; with eight groups, group 0 is id 9 and the last is id
            // 16.
            for (int i = 0; i < BaseObject.MaxMuteGrps; i++)
            {
                LayerActivates[i] = new StateVarsString("",false,false);
                SvMap.Add((StateVariableIDs.MuteGroupSurfaceCtrlIDs)(9 + i), LayerActivates[i]);
               
                SvFunctionMap.Add((ushort)(9 + i), UserLayerActivateFunction);

            }
            for (int i = 0; i < BaseObject.MaxUserButtons; i++)
            {
                // GoToSvs has a field initializer, so it is already allocated here even though it
                // is declared after the constructor; button i uses id 17 + i, the same id its
                // assignment in AudioRackRunnin carries.
                GoToSvs[i] = new StateVarsSwitch(0, false, false);
                SvMap.Add((StateVariableIDs.MuteGroupSurfaceCtrlIDs)(17 + i), GoToSvs[i]);
            }
            // Runs after both loops, so every state variable in SvMap gets this object as Parent.
            foreach (var m in SvMap)
            {
                StateVars SV = m.Value;
                SV.Parent = this;
            }
        }

        public DeviceManager MyDeviceManager { get => m_DeviceManager; set => m_DeviceManager = value; }
        private StateVarsSwitch[] GoToSvs = new StateVarsSwitch[BaseObject.MaxUserButtons];


        // Gets called when a hardware event element is encountered during hardware reading in device manager
        public void addHardwareEventsIn()
        {
            // Each hardware event id is paired with the name of a switch built in the constructor;
            // the strings must stay equal to those names.
            var inmap = MyDeviceManager.HardwareEventMap;
            inmap.Add(BaseObject.HardwareEventIds.HardwareMuteGrpSetup, "MuteGrpSetup");
            inmap.Add(BaseObject.HardwareEventIds.HardwareMuteGrp01, BaseObject.MuteControllerNames[2]);
            inmap.Add(BaseObject.HardwareEventIds.HardwareMuteGrp02, BaseObject.MuteControllerNames[3]);
            inmap.Add(BaseObject.HardwareEventIds.HardwareMuteGrp03, BaseObject.MuteControllerNames[4]);
            inmap.Add(BaseObject.HardwareEventIds.HardwareMuteGrp04, BaseObject.MuteControllerNames[5]);
            inmap.Add(BaseObject.HardwareEventIds.HardwareMuteGrp05, BaseObject.MuteControllerNames[6]);
            inmap.Add(BaseObject.HardwareEventIds.HardwareMuteGrp06, BaseObject.MuteControllerNames[7]);
            inmap.Add(BaseObject.HardwareEventIds.HardwareMuteGrp07, BaseObject.MuteControllerNames[8]);
            inmap.Add(BaseObject.HardwareEventIds.HardwareMuteGrp08, BaseObject.MuteControllerNames[9]);
        }

        public void AudioRackRunnin()
        {
            // create initial assignment for buttons used
            ButtonAssignment = new AssignmentSet("Button Assignments", MyDeviceManager);
            // The setup switch is added without activation and becomes active through ActivateSet
            // below, while each user-button assignment is activated as it is added.
            ButtonAssignment.AddAssignment(MuteGrpSetupSw.Name, BaseObject.MuteControllerNames[0], 1, 0, 2, Message.eConnectionControlCodes.BothStartUpdate, Message.eEventMode.SwOffSwMessageOn);
            //Add initial Assignment for the User Selectable Buttons
            for (var i = 0; i < BaseObject.MaxUserButtons; i++)
            {
                // Ties this object, by its Name, to user control object i with ids 17 + i,
                // matching GoToSvs[i], which UserButtonAssignments fills for the go-to option.
                ButtonAssignment.AddandActivateAssignment(Name, BaseObject.UserControlObjNames[i], 41, (ushort)(17 + i), (ushort)(17 + i), Message.eConnectionControlCodes.BothStartUpdate,
                    Message.eEventMode.SwOffSwMessageOn);
            }
            ButtonAssignment.ActivateSet(); // only needed once

            RunningFlag = true;
        }

        public void DummyFunction(ushort data)
        {
            // this exists purely to null command map entries for SVs that don't have incoming command maps
        }

        /// <summary>
        /// Cmd messages are decoded into the matching state variable and then passed to any handler
        /// in SvFunctionMap; Sync messages are only decoded; other types go to the base class.
        /// Exceptions are logged and swallowed, and the result is always 0.
        /// </summary>
        public override ushort EntryPointMessage(Message message)
        {
            try
            {
                if (message.MessageType == Message.eMsgType.Cmd)
                {
                    var SvNumber = message.SvParamID;

                    StateVars SV;
                    SvMap.TryGetValue((StateVariableIDs.MuteGroupSurfaceCtrlIDs)SvNumber, out SV);

                    DecodeMessage(message, SV);

                    CommandHandler svCommand;
                    SvFunctionMap.TryGetValue(SvNumber, out svCommand);
                    // Only the layer ids from 9 have handlers, so for any other id nothing runs
                    // here.
                    svCommand?.Invoke(SvNumber);
                }
                else if (message.MessageType == Message.eMsgType.Sync)
                {
                    var SvNumber = message.SvParamID;

                    StateVars SV;
                    SvMap.TryGetValue((StateVariableIDs.MuteGroupSurfaceCtrlIDs)SvNumber, out SV);

                    DecodeMessage(message, SV);
                   
                }
             
                else
                {
                    base.EntryPointMessage(message);
                }
            }
            catch (Exception e)
            {
                Logger.Write(string.Format("Can't find SV in this MutegrpController object {0}", Name),
                    ClassSettings.Default.ProcessName);
                Logger.Write(string.Format("Exception {0}", e), ClassSettings.Default.ProcessName);
            }
            return 0;
        }

        /// <summary>
        /// After logging, returns null for an unknown id, so callers must check the result.
        /// </summary>
        public override StateVars getSV(ushort SvNumber)
        {
            StateVars SV;
            SvMap.TryGetValue((StateVariableIDs.MuteGroupSurfaceCtrlIDs)SvNumber, out SV);
            if (!(SV == null)) return SV;
            Logger.Write(string.Format("Can't find SV " ),
                ClassSettings.Default.ProcessName);
            return SV;
        }

        public override void InitObject()
        {
        }

        // allow button remapping
        public void UserButtonAssignments(ushort UserButton, ushort MuteGroupSvID, ushort OptionSVID, SwitchDrv.SwitchColours[] SwColour, string ButtonName = "", string GoToData = "")
        {

            // Waits at most five seconds; on timeout it throws before the try, so the finally
            // never releases a mutex it does not hold.
            if (!MuteGroupAssignmentMutex.WaitOne(TimeSpan.FromSeconds(5)))
            {
                throw new TimeoutException("MicGainEncoderAssignmentMutex Mutex timed out.");
            }

            try
            {
                

                // UserButton must be at least 3. ButtonIndex keeps the full offset for
                // UserControlObjNames and GoToSvs, while UserButInd wraps once past MaxMuteGrps to
                // pick the switch. With eight groups, UserButton 12 gives ButtonIndex 9 and
                // UserButInd 1, the second group switch.
                ushort UserButInd = (ushort)(UserButton - 3);
                ushort ButtonIndex = UserButInd;
                if (UserButInd >= BaseObject.MaxMuteGrps) UserButInd -= (ushort)BaseObject.MaxMuteGrps;

                // Starts at 1 so each removal loop below runs at least once, and it repeats until
                // the result is no longer 1.
                int Result = 1;

                BaseObject MuteGroupBaseObj;
                // A name that is not in the map leaves MuteGroupBaseObj null, the cast yields
                // null, and the next line throws.
                MyDeviceManager.ObjectNameMap.TryGetValue(BaseObject.MuteControllerNames[2 + UserButInd], out MuteGroupBaseObj);
                var Sw = (SwitchObj)MuteGroupBaseObj;
                // Drops the switch's current surface subscription before any new assignment is
                // made.
                Sw.SurfaceUnSubscription(Sw.SvMap, 0, Parent.DeviceServerID);

                // Options 0 to 7 link the switch to entry 0 with MuteGroupSvID and to entry 2 +
                // OptionSVID; 8 is the controller button, 22 is go to page, 23 and above select a
                // user page, and 9 to 21 pass OptionSVID straight through.
                if (OptionSVID < 8)
                {
                    // remove current assignment
                    while (Result == 1)
                    Result = ButtonAssignment.RemoveandDeactivateAssignment(BaseObject.MuteControllerNames[2 + UserButInd]);
                    // add new assignments
                    ButtonAssignment.AddandActivateAssignment(BaseObject.MuteControllerNames[2 + UserButInd], BaseObject.MuteControllerNames[0], MuteGroupSvID, 0, 2, Message.eConnectionControlCodes.BothStartUpdate, Message.eEventMode.SwOffSwMessageOn);
                    // OptionSVID 0 points at entry 2, the first group switch's name.
                    ButtonAssignment.AddandActivateAssignment(BaseObject.MuteControllerNames[2 + UserButInd], BaseObject.MuteControllerNames[2 + OptionSVID], 4, 5, 5, Message.eConnectionControlCodes.BothStartUpdate, Message.eEventMode.SwOffSwMessageOn);
                 }
                else 
                {
                    //switch objects have been used

                    // remove current assignment
                    while (Result == 1)
                        Result = ButtonAssignment.RemoveandDeactivateAssignment(BaseObject.MuteControllerNames[2 + UserButInd]);

                    if (OptionSVID == 8) // controller button
                    {       
                             ButtonAssignment.AddandActivateAssignment(BaseObject.MuteControllerNames[2 + UserButInd], BaseObject.UserControlObjNames[ButtonIndex], 8, 0, 0, Message.eConnectionControlCodes.BothStartUpdate,
                                 Message.eEventMode.SwOffSwMessageOn);
                             ButtonAssignment.AddandActivateAssignment(BaseObject.MuteControllerNames[2 + UserButInd], BaseObject.UserControlObjNames[ButtonIndex], 40, 2, 2, Message.eConnectionControlCodes.BothStartUpdate,
                                 Message.eEventMode.SwOffSwMessageOn);
                         // SwColour needs at least two entries; options below 8 never recolour the
                         // switch.
                         Sw.SetupSwitchColours(SwColour[0],SwColour[1]);
                    }
                    else if (OptionSVID >= 23) // User Page Select
                    {
                        // Stored for UserLayerActivateFunction, which activates this name when a
                        // Cmd arrives on SV 9 + UserButInd.
                        LayerActivatesStrings[UserButInd] = ButtonName;
                        Sw.SurfaceUnSubscription(Sw.SvMap, 0, Parent.DeviceServerID);
                        // Subscribes the switch's SV 0 to this object's SV 9 + UserButInd, so a
                        // press returns through EntryPointMessage to UserLayerActivateFunction; no
                        // assignment is added for this option.
                        Sw.SurfaceSubscriptionNoNotify(Sw.SvMap, 0,(ushort) (9 + UserButInd), Handle, Parent.DeviceServerID);
                        Sw.SetupSwitchColours(SwColour[0], SwColour[1]);
                    }
                    else if (OptionSVID == 22) // Go to page controller
                    {
                        ushort InputOrOutput = 0;
                      // Text containing "Chan" counts from 0; any other text is offset by
                      // MaxInputChannels.
                      if (GoToData.Contains("Chan"))
                      {
                            InputOrOutput = 0; // Input
                      }
                      else
                      {
                           InputOrOutput = (ushort)(BaseObject.MaxInputChannels);
                      }
                      // Keeps only the digits, so "Chan 12" gives 12 and "Out 3" gives
                      // MaxInputChannels + 3. With no digits, Convert.ToInt16 throws a
                      // FormatException, which leaves the method through the finally.
                      GoToData = new string(GoToData.Where(char.IsDigit).ToArray());
                      InputOrOutput = (ushort)(InputOrOutput + Convert.ToInt16(GoToData));

                        ButtonAssignment.AddandActivateAssignment(BaseObject.MuteControllerNames[2 + UserButInd], BaseObject.UserControlObjNames[ButtonIndex], 22, 0, 2, Message.eConnectionControlCodes.BothStartUpdate,
                            Message.eEventMode.SwOffSwMessageOn);
                        Sw.SetupSwitchColours(SwColour[0], SwColour[1]);
                        StateVars BSV;
                        // Writes the number into GoToSvs[ButtonIndex] and pushes it to
                        // subscribers; the byte cast keeps only the low eight bits, so 300 becomes
                        // 44.
                        SvMap.TryGetValue((StateVariableIDs.MuteGroupSurfaceCtrlIDs)(17 + ButtonIndex), out BSV);
                        ((StateVarsSwitch)BSV).Data = (byte)InputOrOutput;
                        BSV.NotifySubscriber();

                    }
                    else
                    {
                        ButtonAssignment.AddandActivateAssignment(BaseObject.MuteControllerNames[2 + UserButInd], BaseObject.UserControlObjNames[ButtonIndex], OptionSVID, 0, 2, Message.eConnectionControlCodes.BothStartUpdate,
                            Message.eEventMode.SwOffSwMessageOn);
                        Sw.SetupSwitchColours(SwColour[0],SwColour[1]);

                    }
                 }
            }
            finally
            {
                // Runs on every path after a successful wait, including exceptions from the
                // assignment calls.
                MuteGroupAssignmentMutex.ReleaseMutex();
            }
        }

        /// <summary>
        /// Reached from EntryPointMessage for the layer ids; the index is SvID - 9, so id 11 reads
        /// LayerActivatesStrings[2]. The decoded value is replaced by the stored name, so the name
        /// set in UserButtonAssignments is the one activated.
        /// </summary>
        private void UserLayerActivateFunction(ushort SvID)
        {
            StateVars SV;
            SvMap.TryGetValue((StateVariableIDs.MuteGroupSurfaceCtrlIDs)SvID, out SV);
            var UserInd = SvID - 9;

            var Layername = ((StateVarsString)SV).Data;
            Layername = LayerActivatesStrings[UserInd];
            MyDeviceManager.MainMenu.UserLayerPage.ActivateLayerbyName( Layername);

        }
    }
}
