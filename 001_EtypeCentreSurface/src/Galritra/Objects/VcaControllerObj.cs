/*
 * Builds the VCA setup switch on the centre surface and registers it by handle and by name with
 * the CentreSurfaceDm. addHardwareEventsIn pairs the hardware setup event with the switch name
 * "VcaSetup". AudioRackRunnin assigns that switch to VcaControllerNames[0], activates the set and
 * raises RunningFlag. EntryPointMessage routes messages like the other surface controllers: Cmd is
 * decoded and then dispatched through SvFunctionMap, Sync is only decoded, and other types go to
 * the base class.
 */
using System.Collections.Generic;
using Galritra.Audio;
using Galritra.Config;
using Galritra.Messages;
using Galritra.Objects.StateVariablesIds;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using MelriRa.Properties;
using System.Windows.Controls;
using CyneVex;
using System;
using Etype_CentreSurface;

namespace Galritra.Objects
{
    public class VcaControllerObj : SurfaceObject
    {
        public delegate void CallBackFunction(ushort offset);

        public delegate void CommandHandler(ushort SvID);

        public delegate void HardwareCommandHandler(byte[] DataBlock, BaseObject.HardwareEventIds HardwareEvent);

        private AssignmentSet ButtonAssignment;
        private DeviceManager m_DeviceManager;

        
        
        private SwitchObj VcaGrpSetupSw;

       public Dictionary <BaseObject.HardwareEventIds, HardwareCommandHandler > HardwareEventMap =
            new Dictionary<BaseObject.HardwareEventIds, HardwareCommandHandler>();

        public bool RunningFlag = false;
        public Dictionary<ushort, CommandHandler> SvFunctionMap = new Dictionary<ushort, CommandHandler>();
        public Dictionary<StateVariableIDs.VcaGroupSurfaceCtrlIDs, StateVars> SvMap = new Dictionary<StateVariableIDs.VcaGroupSurfaceCtrlIDs, StateVars>();

        public VcaControllerObj(DeviceManager dm) : base(dm)
        {
            // The casts below need dm to be a CentreSurfaceDm; the post-increment gives the switch
            // the current handle and advances the counter for the next object.
            MyDeviceManager = dm;
            // create the switches
            VcaGrpSetupSw = (SwitchObj)SwitchObj.Factory(dm, ((CentreSurfaceDm)dm).CurrentHandle++, "VcaSetup");
            ((CentreSurfaceDm)dm).ObjectHandleMap.Add(VcaGrpSetupSw.Handle, VcaGrpSetupSw);
            ((CentreSurfaceDm)dm).ObjectNameMap.Add(VcaGrpSetupSw.Name, VcaGrpSetupSw);
            // Sets the off and on colours; this switch gets no driver or window object here.
            VcaGrpSetupSw.SetOffOnColours(SwitchDrv.SwitchColours.switchWhite , SwitchDrv.SwitchColours.switchDownBtn);

            // Gives every state variable already in SvMap this object as Parent.
            foreach (var m in SvMap)
            {
                StateVars SV = m.Value;
                SV.Parent = this;
            }
        }


        private DeviceManager MyDeviceManager { get => m_DeviceManager; set => m_DeviceManager = value; }


        // Gets called when a hardware event element is encountered during hardware reading in device manager
        public void addHardwareEventsIn()
        {
            var inmap = MyDeviceManager.HardwareEventMap;
            // The string matches the name given to VcaGrpSetupSw in the constructor; change both
            // together.
            inmap.Add(BaseObject.HardwareEventIds.HardwareVcaGrpSetup, "VcaSetup");
        }

        /// <summary>
        /// Must run before anything uses ButtonAssignment; the setup switch is added without
        /// activation and only becomes active through ActivateSet.
        /// </summary>
        public void AudioRackRunnin()
        {
            // create initial assignment for buttons used
            ButtonAssignment = new AssignmentSet("Vca Button Assignments", MyDeviceManager);

            // Setup 
            ButtonAssignment.AddAssignment(VcaGrpSetupSw.Name, BaseObject.VcaControllerNames[0], 1, 0, 2, Message.eConnectionControlCodes.BothStartUpdate, 
                Message.eEventMode.SwOffSwMessageOn);

            ButtonAssignment.ActivateSet(); //  only needed once; used to subscribe to control surface server-side objects and configure the hardware
            RunningFlag = true;
        }




        /// <summary>
        /// Always returns 0; exceptions are logged without a category and swallowed.
        /// </summary>
        public override ushort EntryPointMessage(Message message)
        {
            try
            {
                if (message.MessageType == Message.eMsgType.Cmd)
                {
                    var SvNumber = message.SvParamID;

                    StateVars SV;
                    // An id missing from SvMap passes a null SV to DecodeMessage.
                    SvMap.TryGetValue((StateVariableIDs.VcaGroupSurfaceCtrlIDs)SvNumber, out SV);

                    DecodeMessage(message, SV);

                    CommandHandler svCommand;
                    SvFunctionMap.TryGetValue(SvNumber, out svCommand);
                    svCommand?.Invoke(SvNumber);
                }
                else if (message.MessageType == Message.eMsgType.Sync)
                {
                    var SvNumber = message.SvParamID;

                    StateVars SV;
                    SvMap.TryGetValue((StateVariableIDs.VcaGroupSurfaceCtrlIDs)SvNumber, out SV);

                    DecodeMessage(message, SV);

                }
                else
                {
                    base.EntryPointMessage(message);
                }
            }
            catch (Exception e)
            {
                Logger.Write(string.Format("Can't find SV in this VcaControllerObj object {0}", Name));
                Logger.Write(e.ToString());
            }

            return 0;
        }

        /// <summary>
        /// Logs and returns null when the id has no entry, so callers must check the result.
        /// </summary>
        public override StateVars getSV(ushort SvNumber)
        {
            StateVars SV;
            SvMap.TryGetValue((StateVariableIDs.VcaGroupSurfaceCtrlIDs)SvNumber, out SV);
            if (!(SV == null)) return SV;
            Logger.Write(string.Format("Can't find SV "),
                ClassSettings.Default.ProcessName);
            return SV;
        }

        public override void InitObject()
        {
          }

    }

 
}
