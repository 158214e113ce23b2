/*
 * Drives the VCA group setup button. The constructor creates and registers one switch named
 * "VcaSetup" with a yellow on colour. addHardwareEventsIn maps the VCA setup hardware event to
 * that same name, and AudioRackRunnin builds and activates an assignment set linking the switch to
 * VcaControllerNames[0]. Incoming messages are decoded into SvMap entries found by the low byte of
 * their id, and SvFunctionMap handlers run for surface data messages; the constructor adds no
 * entries to either map.
 */
namespace Galritra.Objects
{
    using System;
    using System.Collections.Generic;

    using Galritra.Messages;
    using Galritra.Objects.StateVariablesIds;

    using Etype_CentreSurface;

    using Microsoft.Practices.EnterpriseLibrary.Logging;
    using Galritra.Objects;

    public class VcaControllerObj : SurfaceObject
    {
        #region Public Fields

        public delegate void CallBackFunction(ushort offset);
        public delegate void CommandHandler(ushort SvID);
        public delegate void HardwareCommandHandler(byte[] DataBlock, BaseObject.HardwareEventIds HardwareEvent);

        public Dictionary<BaseObject.HardwareEventIds, HardwareCommandHandler> HardwareEventMap = new Dictionary<BaseObject.HardwareEventIds, HardwareCommandHandler>();
        public bool RunningFlag;

        public Dictionary<ushort, CommandHandler> SvFunctionMap = new Dictionary<ushort, CommandHandler>();
        /// <summary>
        /// Keyed by the SV id cast to byte and then to the enum, the same form EntryPointMessage
        /// and getSV use.
        /// </summary>
        public Dictionary<StateVariableIDs.VcaGroupSurfaceCtrlIDs, StateVars> SvMap = new Dictionary<StateVariableIDs.VcaGroupSurfaceCtrlIDs, StateVars>();

        #endregion Public Fields

        #region Fields

        /// <summary>
        /// Created only by AudioRackRunnin, so it is null before that runs.
        /// </summary>
        private AssignmentSet ButtonAssignment;

        private DeviceManager m_DeviceManager;

        //VcaController Switches
        private SwitchObj VcaGrpSetupSw;

        #endregion Fields

        #region Constructors and Destructors

        public VcaControllerObj(DeviceManager dm)
            : base(dm)
        {
            this.MyDeviceManager = dm;

            // Takes the next CurrentHandle value, so its handle depends on how many objects were
            // created before it. Unlike the mute switches, it gets no driver or window entry.
            this.VcaGrpSetupSw = SwitchObj.Factory(dm, ((CentreSurfaceDm)dm).CurrentHandle++, "VcaSetup");

            ((CentreSurfaceDm)dm).ObjectHandleMap.Add(this.VcaGrpSetupSw.Handle, this.VcaGrpSetupSw);
            ((CentreSurfaceDm)dm).ObjectNameMap.Add(this.VcaGrpSetupSw.Name, this.VcaGrpSetupSw);

            this.VcaGrpSetupSw.SetOffOnColours(
                SwitchDrv.SwitchColours.LIGHT_BLUE_INDICATOR_OFF,
                SwitchDrv.SwitchColours.YELLOW_INDICATOR_ON);

            // Assign parent pointer for all relevant state variables to access parent properties
            foreach (KeyValuePair<StateVariablesIds.StateVariableIDs.VcaGroupSurfaceCtrlIDs, StateVars> valuePair in this.SvMap)
            {
                // SvMap holds only what its field initializer created when this runs, so Parent is
                // set just for entries present at construction.
                valuePair.Value.Parent = this;
            }
        }

        #endregion Constructors and Destructors

        #region Properties

        private DeviceManager MyDeviceManager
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

        #endregion Properties

        #region Public Methods and Operators

        public void addHardwareEventsIn()
        {
            // my assignment table
            Dictionary<BaseObject.HardwareEventIds, string> HwList = ((SurfaceDevice)this.MyDeviceManager).HardwareEventMap;

            // Uses the same string as the switch name given in the constructor. The table is a
            // Dictionary, so a second call throws ArgumentException.
            HwList.Add(BaseObject.HardwareEventIds.HardwareVcaGrpSetup, "VcaSetup");
        }

        /// <summary>
        /// Ensure that button switches are connected to display switches during bounce sequence
        /// </summary>
        public void AudioRackRunnin()
        {
            // Each call replaces ButtonAssignment with a new set.
            this.ButtonAssignment = new AssignmentSet("Vca Button Assignments", (SurfaceDevice)this.MyDeviceManager);

            // The only assignment links the setup switch to VcaControllerNames[0], with the same
            // 1, 0, 2 arguments the mute setup switch uses.
            this.ButtonAssignment.AddAssignment(
               this.VcaGrpSetupSw.Name,
               BaseObject.VcaControllerNames[0],
               (ushort)1,
               (ushort)0,
               (ushort)2,
               Message.eConnectionControlCodes.WriteEndPoint,
               Message.eEventMode.NotifyChange);

           // RunningFlag is set only after the set has been activated.
           this.ButtonAssignment.ActivateSet();
            this.RunningFlag = true;
        }

        /// <summary>
        /// Always returns 0; exceptions are logged with the object name and are not rethrown.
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
                    // The SV lookup uses the low byte of the id, while SvFunctionMap below uses
                    // the full ushort; a missing SV leaves sv null for DecodeMessage.
                    this.SvMap.TryGetValue((StateVariableIDs.VcaGroupSurfaceCtrlIDs)(byte)SvId, out sv);
                    this.DecodeMessage(message, sv);
                    CommandHandler function;
                    this.SvFunctionMap.TryGetValue(SvId, out function);
                    if (function != null)
                    {
                        function(SvId);
                    }
                }
                else
                {
                    // Events are decoded without calling a handler; other message types go to the
                    // base class.
                    if (message.MessageType == Message.eMsgType.DataMsgEvents)
                    {
                        ushort SvId = message.SvParamID;
                        StateVars sv;
                        this.SvMap.TryGetValue((StateVariableIDs.VcaGroupSurfaceCtrlIDs)(byte)SvId, out sv);
                        this.DecodeMessage(message, sv);
                    }
                    else
                    {
                        base.EntryPointMessage(message);
                    }
                }

            }
            catch (Exception e)
            {
                Logger.Write(
                    string.Format("Can't find SV in this VcaControllerObj object {0}",
                    this.Name));
                Logger.Write(e.ToString());
            }

            return 0;
        }

        public override StateVars getSV(ushort SvNumber)
        {
            StateVars sv;
            // Same low-byte lookup as EntryPointMessage; returns null for unknown ids.
            this.SvMap.TryGetValue((StateVariableIDs.VcaGroupSurfaceCtrlIDs)(byte)SvNumber, out sv);
            return sv;
        }

        public override void InitObject()
        {
        }

        #endregion Public Methods and Operators
    }
}
