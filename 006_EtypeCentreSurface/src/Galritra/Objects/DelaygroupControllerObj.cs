/*
 * Sets up one delay-group setup switch on the centre surface and handles the messages for it. The
 * constructor creates the switch with the next handle from the device manager, registers it by
 * handle and by name, sets its off and on colours, and attaches the delay-group setup window under
 * key 2. AudioRackRunnin assigns the switch to the first delay-group controller and then sets
 * RunningFlag. EntryPointMessage decodes status and recall messages into state variables looked up
 * in SvMap; only status messages also run a handler registered in SvFunctionMap.
 */
using Galritra.Objects;
using System;
using System.Collections.Generic;
using Etype_CentreSurface;
using SwitchDrv;

using StateVariableIDs = Galritra.Objects.StateVariablesIds.StateVariableIDs;
using BaseObject = Galritra.Objects.BaseObject;
using Logger = Microsoft.Practices.EnterpriseLibrary.Logging.Logger;

namespace Galritra.Objects
{
    public class DelaygroupControllerObj : SurfaceObject
    {
        // Callback delegate
        public delegate void CommandHandler(ushort SvID);
        /// <summary>
        /// Handler signature used by HardwareEventMap: the raw data block together with the event
        /// that produced it.
        /// </summary>
        public delegate void HardwareCommandHandler(byte[] DataBlock, HardwareEventIds HardwareEvent);
        public delegate void CallBackFunction( ushort offset );

        // Member variables
        private SwitchObj DG_GrpSetupSw;

        // Variables
        public bool RunningFlag = false;

        /// <summary>
        /// Holds the set created by AudioRackRunnin.
        /// </summary>
        AssignmentSet ButtonAssignment;

        // Member variables
        private DeviceManager m_DeviceManager;

        // Dictionary Maps
        public Dictionary<BaseObject.HardwareEventIds, HardwareCommandHandler> HardwareEventMap = new Dictionary<HardwareEventIds, HardwareCommandHandler>();
        public Dictionary<ushort, CommandHandler> SvFunctionMap = new Dictionary<ushort, CommandHandler>();
        /// <summary>
        /// Looked up by EntryPointMessage and getSV; both cast the incoming ushort to
        /// DelayGroupCtrlIDs.
        /// </summary>
        public Dictionary<StateVariableIDs.DelayGroupCtrlIDs, StateVars> SvMap = new Dictionary<StateVariableIDs.DelayGroupCtrlIDs, StateVars>();

        public DelaygroupControllerObj(DeviceManager dm) : base(dm)
        {
        MyDeviceManager = dm;

            // CurrentHandle++ is a post-increment, so the switch takes the current counter value
            // and the counter moves on. For example, a counter at 10 gives the switch handle 10
            // and leaves 11 for the next object.
            DG_GrpSetupSw = SwitchObj.Factory(dm, ((CentreSurfaceDm)dm).CurrentHandle++, "DelaygroupSetup");
            ((CentreSurfaceDm)dm).ObjectHandleMap.Add(DG_GrpSetupSw.Handle, DG_GrpSetupSw);
            ((CentreSurfaceDm)dm).ObjectNameMap.Add(DG_GrpSetupSw.Name, DG_GrpSetupSw);
            // The switch shows Black when off and WHITE when on.
            DG_GrpSetupSw.SetOffOnColours(SwitchDrv.SwitchColours.Black, SwitchDrv.SwitchColours.WHITE);

            // Attaches the delay-group setup window to the switch under key 2.
            DG_GrpSetupSw.WindObjMap.Add((ushort)2, ((CentreSurfaceDm)dm).MyMainWindows.DelaygroupSetup);

            foreach (var Switch in SvMap)
            {
                Switch.Value.Parent = this;
            }
        }

        /****************************************************************/
        /// Member        : MyDeviceManager     
        /****************************************************************/
        private DeviceManager MyDeviceManager
        {
            get { return m_DeviceManager; }
            set { m_DeviceManager = value; }
        }

        /**************************************************************************/
        // Function        : addHardwareEventsIn
        /**************************************************************************/
        public void addHardwareEventsIn()
        {
            ((Galritra.SurfaceDevice)MyDeviceManager).HardwareEventMap.Add(BaseObject.HardwareEventIds.HardwareDelayGrpSetup, "DelaygroupSetup");
        }

        /**************************************************************************/
        // Function        : AudioRackRunnin
        /**************************************************************************/
        public void AudioRackRunnin()
        {
            // Links the setup switch to the first entry of DelaygroupControllerNames with
            // SynchSubscribeRead and activates the set. RunningFlag is set only after activation.
            ButtonAssignment = new AssignmentSet("DG_ Button Assignments", (Galritra.SurfaceDevice)this.MyDeviceManager);
            ButtonAssignment.AddAssignment(DG_GrpSetupSw.Name, BaseObject.DelaygroupControllerNames[0], 1, 0,
                                2, Galritra.Messages.Message.eConnectionControlCodes.SynchSubscribeRead);
            ButtonAssignment.ActivateSet();

            RunningFlag = true;
        }
        
        /***********************************************************************/
        // Member        : EntryPointMessage     
        /***********************************************************************/
        public override ushort EntryPointMessage(Galritra.Messages.Message message)
        {

            // Every exception, whatever its cause, is logged under the same SV-not-found text
            // together with its details.
            try
            {
            if (message.MessageType == Galritra.Messages.Message.eMsgType.StatusVariableMessage)
            {
                ushort SvNumber = message.SvParamID;
                StateVars sv;
                SvMap.TryGetValue((StateVariableIDs.DelayGroupCtrlIDs)SvNumber, out sv);

                // The decode runs before the handler so the handler reads the new value.
                this.DecodeMessage(message, sv);                     // decode the message
                CommandHandler cmd;
                SvFunctionMap.TryGetValue(SvNumber, out cmd);
                if (cmd != null)
                {
                    cmd(SvNumber);
                }
            }
            else if (message.MessageType == Galritra.Messages.Message.eMsgType.RecallMessage)
            {
                // Recall messages are decoded into the state variable, but no handler runs.
                ushort SvNumber = message.SvParamID;
                StateVars sv;
                SvMap.TryGetValue((StateVariableIDs.DelayGroupCtrlIDs)SvNumber, out sv);

                this.DecodeMessage(message, sv);
            }
            else
            {
                // Message types other than status and recall go to the base class.
                base.EntryPointMessage(message);
            }
            }

            catch (System.Exception ex)
            {
                Logger.Write(String.Format("Can't find SV in this DelayGroupController object {0}", Name));
                Logger.Write(ex.ToString());
            }

            // System.Exception is caught above, so the method always returns 0.
            return 0;
        }

        /**********************************************************************/
        /// Member      : getSV
        /**********************************************************************/
        public override StateVars getSV(ushort SvNumber)
        {
            StateVars sv;
            // Gives null for an ID that is not in SvMap.
            SvMap.TryGetValue((StateVariableIDs.DelayGroupCtrlIDs)SvNumber, out sv);
            return sv;
        }

        /**************************************************************************/
        /// Function    :   InitObject
        /**************************************************************************/
        public override void InitObject()
        {
        }
    }
}
