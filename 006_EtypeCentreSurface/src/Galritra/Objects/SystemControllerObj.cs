/*
 * Routes incoming messages to the state variables and handlers held in the public SvMap and
 * SvFunctionMap, which this class does not fill itself; the constructor only stores the device
 * manager.
 */
namespace Galritra.Objects
{
    using System;
    using System.Collections.Generic;

    using Galritra.Messages;
    using Galritra.Objects.StateVariablesIds;

    using Microsoft.Practices.EnterpriseLibrary.Logging;


    public class SystemControllerObj : SurfaceObject
    {
        #region Public Fields

        public delegate void CallBackFunction(ushort offset);
        public delegate void CommandHandler(ushort SvID);
        public delegate void HardwareCommandHandler(byte[] DataBlock, BaseObject.HardwareEventIds HardwareEvent);

        public bool RunningFlag;

        /// <summary>
        /// EntryPointMessage calls the entry for an id after decoding a surface data message with
        /// that id.
        /// </summary>
        public Dictionary<ushort, CommandHandler> SvFunctionMap = new Dictionary<ushort, CommandHandler>();
        /// <summary>
        /// Keyed by the SV id cast straight to the enum, with no byte truncation, unlike the mute
        /// and VCA controllers.
        /// </summary>
        public Dictionary<StateVariableIDs.SystemSurfaceCtrlIDs, StateVars> SvMap = new Dictionary<StateVariableIDs.SystemSurfaceCtrlIDs, StateVars>();
        public Dictionary<BaseObject.HardwareEventIds, HardwareCommandHandler> HardwareEventMap = new Dictionary<BaseObject.HardwareEventIds, HardwareCommandHandler>();

        #endregion Public Fields

        #region Fields

        private StateVarsString channelName;
        private DeviceManager m_DeviceManager;
        private StateVarsString NewName;

        #endregion Fields

        #region Constructors and Destructors

        public SystemControllerObj(DeviceManager dm)
            : base(dm)
        {
            this.MyDeviceManager = dm;
        }

        #endregion Constructors and Destructors

        #region Public Properties

        public StateVarsString BusName
        {
            get
            {
                return this.NewName;
            }

            private set
            {
                this.NewName = value;
            }
        }

        public StateVarsString ChannelName
        {
            get
            {
                return this.channelName;
            }

            private set
            {
                this.channelName = value;
            }
        }
        #endregion Public Properties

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
        }

        public void AudioRackRunnin()
        {
        }


        public void DummyFunction(ushort data)
        {
        }

        /// <summary>
        /// Always returns 0. An exception is logged with the object name and the last SV id read,
        /// and then dumpStack is called.
        /// </summary>
        public override ushort EntryPointMessage(Message message)
        {
          // Declared outside the try so the catch block can log it; it stays 0 if the failure
          // comes before an id is read.
          ushort SvId = 0;
            try
            {
                // Lookup Function Map.
                if (message.MessageType == Message.eMsgType.DataMsgSurface)
                {
                    SvId = message.SvParamID;
                    StateVars sv;
                    // An id missing from the map leaves sv null, and it is passed to DecodeMessage
                    // as it is.
                    this.SvMap.TryGetValue((StateVariableIDs.SystemSurfaceCtrlIDs)SvId, out sv);
                    this.DecodeMessage(message, sv);
                    CommandHandler function;
                    // A handler runs only if one was added for this exact id.
                    this.SvFunctionMap.TryGetValue(SvId, out function);
                    if (function != null)
                    {
                        function(SvId);
                    }
                }
                else
                {
                    // Event messages are decoded into their SV, and no handler runs for them.
                    if (message.MessageType == Message.eMsgType.DataMsgEvents)
                    {
                        SvId = message.SvParamID;
                        StateVars sv;
                        this.SvMap.TryGetValue((StateVariableIDs.SystemSurfaceCtrlIDs)SvId, out sv);
                        this.DecodeMessage(message, sv);
                    }
                    else
                    {
                        // Every other message type is handled by the base class.
                        base.EntryPointMessage(message);
                    }
                }

            }
            catch (Exception e)
            {
                Logger.Write(
                    string.Format("Can't find SV in this object {0} sv {1}",
                    this.Name,SvId));
                Logger.Write(
                    string.Format("Exception {0}",
                    e));
                dumpStack();
            }

            return 0;
        }

        /// <summary>
        /// Returns null for any id not present in SvMap.
        /// </summary>
        public override StateVars getSV(ushort SvNumber)
        {
            StateVars sv;
            this.SvMap.TryGetValue((StateVariableIDs.SystemSurfaceCtrlIDs)SvNumber, out sv);
            return sv;
        }

        public override void InitObject()
        {
        }



        #endregion Public Methods and Operators
    }
}
