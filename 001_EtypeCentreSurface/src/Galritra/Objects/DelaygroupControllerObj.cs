/*
 * Surface object for the delay group setup button. The constructor creates a switch object,
 * registers it with the device manager by handle and by name, sets its colours and attaches a
 * setup window to it. addHardwareEventsIn routes the hardware setup event to that switch by name.
 * AudioRackRunnin binds the switch to the audio rack and marks the object running. Event and
 * display messages are decoded into state variables found in SvMap, and only event messages also
 * run a handler.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Practices.EnterpriseLibrary.Logging;

using Galritra.Messages;
using Galritra.Objects.StateVariablesIds;
using Etype_CentreSurface;

namespace Galritra.Objects
{
    public class DelaygroupControllerObj : SurfaceObject
    {
        public delegate void CallBackFunction(ushort offset);

        public delegate void CommandHandler(ushort SvID);

        public delegate void HardwareCommandHandler(byte[] DataBlock, HardwareEventIds HardwareEvent);

        private AssignmentSet ButtonAssignment;  // holds assignments

        private DeviceManager m_DeviceManager;
        private SwitchObj DG_GrpSetupSw;

        public Dictionary<HardwareEventIds, HardwareCommandHandler> HardwareEventMap = new Dictionary<HardwareEventIds, HardwareCommandHandler>();  // inbound hardware events

        public bool RunningFlag = false;
        public Dictionary<UInt16, CommandHandler> SvFunctionMap = new Dictionary<UInt16, CommandHandler>();
        public Dictionary<StateVariableIDs.DelayGroupCtrlIDs, StateVars> SvMap = new Dictionary<StateVariableIDs.DelayGroupCtrlIDs, StateVars>();

        public DelaygroupControllerObj(DeviceManager dm) : base(dm)
        {
            MyDeviceManager = dm;

            // CurrentHandle++ gives this switch the current handle and advances the counter for
            // the next object. Both maps use Dictionary.Add, so a handle or name that is already
            // registered throws ArgumentException.
            DG_GrpSetupSw = SwitchObj.Factory(dm, ((CentreSurfaceDm)dm).CurrentHandle++, "DelaygroupSetup");
            ((CentreSurfaceDm)dm).ObjectHandleMap.Add(DG_GrpSetupSw.Handle, DG_GrpSetupSw);
            ((CentreSurfaceDm)dm).ObjectNameMap.Add(DG_GrpSetupSw.Name, DG_GrpSetupSw);
            // Blue when off, green when on.
            DG_GrpSetupSw.SetOffOnColours(SwitchDrv.SwitchColours.BLUE, SwitchDrv.SwitchColours.GREEN);
            DG_GrpSetupSw.WindObjMap.Add(2, ((CentreSurfaceDm)dm).MyMainWindows.DelaygroupSetup);

            // Makes this object the parent of every variable already held in SvMap.
            foreach (var pair in SvMap)
            {
                var PS = pair.Value;

                PS.Parent = this;
            }
        }

        private DeviceManager MyDeviceManager
        {
            get { return m_DeviceManager; }
            set { m_DeviceManager = value; }
        }

        public void addHardwareEventsIn()
        {
            var map = MyDeviceManager.HardwareEventMap;
            // The string matches the switch name given in the constructor, which ties the hardware
            // event to that switch.
            map.Add(HardwareEventIds.HardwareDelayGrpSetup, "DelaygroupSetup");
        }

        public void AudioRackRunnin()
        {
            // Each call builds a new set, and RunningFlag is set only after the set has been
            // activated.
            ButtonAssignment = new AssignmentSet("DG_ Button Assignments", MyDeviceManager);

            ButtonAssignment.AddAssignment(
                DG_GrpSetupSw.Name,             // remote object
                DelaygroupControllerNames[0],   // Unique name
                (ushort)1,
                (ushort)0,
                2,
                Message.eConnectionControlCodes.ControlRequests,   // The big Rack will respond with a port address
                Message.eEventMode.Local_to_Remote_Event);
            ButtonAssignment.ActivateSet();

            RunningFlag = true;
        }

        /// <summary>
        /// Entry point used by the engines for passing messages to this object
        /// </summary>
        /// <param name="message">The message under consideration.</param>
        /// <returns>Error code</returns>
        public override UInt16 EntryPointMessage(Message message)
        {
            try
            {
                if (message.MessageType == Message.eMsgType.Event)
                {
                    // Find out who needs changing
                    var svID = message.SvParamID;

                    StateVars sv;
                    // The ushort id is cast to DelayGroupCtrlIDs for the lookup, while the handler
                    // map uses the raw ushort.
                    SvMap.TryGetValue((StateVariableIDs.DelayGroupCtrlIDs)svID, out sv);
                    DecodeMessage(message, sv);

                    // Now find related methods
                    CommandHandler handler;
                    SvFunctionMap.TryGetValue(svID, out handler);
                    if (handler != null)
                    {
                        handler(svID);
                    }
                }
                else if (message.MessageType == Message.eMsgType.Display)
                {
                    // Find out who needs changing
                    var svID = message.SvParamID;

                    StateVars sv;
                    SvMap.TryGetValue((StateVariableIDs.DelayGroupCtrlIDs)svID, out sv);
                    // Display messages update the variable but run no handler.
                    DecodeMessage(message, sv);
                }
                else
                {
                    // Any other message type is passed to the base class.
                    base.EntryPointMessage(message);
                }
            }
            catch (Exception ex)
            {
                // Every exception gets the same log text and is swallowed, and the method still
                // returns 0.
                Logger.Write(String.Format("Can't find SV in this DelayGroupController object {0}", Name));
                Logger.Write(ex.ToString());
            }

            return 0;
        }

        /// <summary>
        /// An unknown id is logged and null is returned.
        /// </summary>
        public override StateVars getSV(ushort SvNumber)
        {
            StateVars SV;
            SvMap.TryGetValue((StateVariableIDs.DelayGroupCtrlIDs)SvNumber, out SV);
            if (SV == null)
            {
                Logger.Write(String.Format("Can't find SV ", Array.Empty<object>()), MelriRa.Properties.ClassSettings.Default.ProcessName);
            }
            return SV;
        }

        public override void InitObject()
        {
        }
    }
}
