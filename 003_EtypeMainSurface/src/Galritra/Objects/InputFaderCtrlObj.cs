/*
 * Routes incoming surface messages for an input fader control to the state variables kept in
 * SvMap, keyed by fader-control state-variable IDs. Request and publication messages both look up
 * the state variable named by the message's parameter ID and pass it to DecodeMessage. Requests
 * then also run any handler registered for that ID in SvFunctionMap. Connect and disconnect
 * messages are cast to their own message types and passed to static helpers, and any other type
 * goes to the base class.
 */
using Galritra.Objects.StateVariablesIds;
using MelriRa.Properties;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using System;
using System.Collections.Generic;
using Galritra.Messages;

using static Galritra.Objects.StateVariablesIds.StateVariableIDs;

namespace Galritra.Objects
{
    public class InputFaderCtrlObj : SurfaceObject
    {
        #region Surface Controls
        private DeviceManager m_DeviceManager;
        #endregion
        #region State Variable Dictionaies

        /// <summary>
        /// Handlers receive the ID they were registered under, so one method can be registered for
        /// several state variables.
        /// </summary>
        public delegate void CommandHandler(StateVariableIDs.StateVariableFadCtrolIDs SvID);
        public Dictionary<StateVariableIDs.StateVariableFadCtrolIDs, CommandHandler> SvFunctionMap = new Dictionary<StateVariableIDs.StateVariableFadCtrolIDs, CommandHandler>();
        public Dictionary<StateVariableIDs.StateVariableFadCtrolIDs, StateVars> SvMap = new Dictionary<StateVariableIDs.StateVariableFadCtrolIDs, StateVars>();
        #endregion
        #region Constructor
        public InputFaderCtrlObj(DeviceManager dm) : base(dm)
        {
            // The base constructor also receives dm; this additionally stores it in
            // m_DeviceManager through the property.
            MyDeviceManager = dm;
            addSvToMap(SvMap); //You don't have to any find SV after this point... as long as you dont' change the value of the SV pointer.
            // Runs after addSvToMap, so every entry placed in the map then gets its Parent pointed
            // at this object; entries added later are not touched.
            foreach (KeyValuePair<StateVariableIDs.StateVariableFadCtrolIDs, StateVars> entry in SvMap)
            {
                entry.Value.Parent = this;
            }
        }
        #endregion
        #region Properties
        public DeviceManager MyDeviceManager
        {
            get
            {
                return m_DeviceManager;
            }
            set
            {
                m_DeviceManager = value;
            }
        }

        /// <summary>
        /// Static, so it can only work on the dictionary passed in; the constructor passes SvMap.
        /// </summary>
        public static void addSvToMap(Dictionary<StateVariableFadCtrolIDs, StateVars> MapforSV)
        {

        }
        #endregion

        #region DecodeMessage

        /// <summary>
        /// Adds no fader-specific decoding; the work is left to SurfaceObject.
        /// </summary>
        public override bool DecodeMessage(Message message, StateVars sv)
        {
            return base.DecodeMessage(message, sv);
        }
        #endregion

        #region EntryPointMessage and Process Methods

        /// <summary>
        /// Always returns 0, whether the message was handled, forwarded to the base, or caused an
        /// exception.
        /// </summary>
        public override ushort EntryPointMessage(Message message)
        {
            try
            {
                switch (message.MessageType)
                {
                    case Message.eMsgType.RequestMsg:
                        // The ID is cast to the enum without a range check; an ID with no entry
                        // leaves sv null, and DecodeMessage is still called with it.
                        ushort SvID = message.SvParamID;
                        StateVars sv;
                        SvMap.TryGetValue((StateVariableFadCtrolIDs)SvID, out sv);
                        DecodeMessage(message, sv);
                        CommandHandler handler;
                        SvFunctionMap.TryGetValue((StateVariableFadCtrolIDs)SvID, out handler);
                        // Requests with no registered handler stop after decoding.
                        if (handler != null)
                        {
                            handler((StateVariableFadCtrolIDs)SvID);
                        }
                        break;
                    case Message.eMsgType.PublicationMsg:
                        ushort SvID1 = message.SvParamID;
                        StateVars sv1;
                        SvMap.TryGetValue((StateVariableFadCtrolIDs)SvID1, out sv1);
                        DecodeMessage(message, sv1);
                        break;
                    case Message.eMsgType.SingleObjectConnect:
                        // If the message object is not really a SingleObjectConnectMsg, this cast
                        // throws and the catch below logs it.
                        ProcessSingleObjectConnect((SingleObjectConnectMsg)message);
                        break;
                    case Message.eMsgType.SingleObjectDisConnect:
                        ProcessSingleObjectDisConnect((SingleObjectDisConnectMsg)message);
                        break;
                    default:
                        // The base result is discarded.
                        base.EntryPointMessage(message);
                        break;
                }
            }
            catch(Exception ex)
            {
                // Any exception, including a failed cast, is logged with this object's Name,
                // followed by the full exception text.
                Logger.Write(string.Format("Can't find SV in this InputFaderCtrl object {0}", Name), ClassSettings.Default.ProcessName);
                Logger.Write(ex.ToString(), ClassSettings.Default.ProcessName);
            }
            return 0;
        }
        /// <summary>
        /// The default way of getting SVs from objects in this system.
        /// </summary>
        public override StateVars getSV(ushort SvNumber)
        {
            StateVars sv;
            // Returns null when the number has no entry in SvMap.
            SvMap.TryGetValue((StateVariableFadCtrolIDs)SvNumber, out sv);
            return sv;
        }
        /// <summary>
        /// Reads the subscriber handle, source server ID and control code from the message into
        /// locals.
        /// </summary>
        private static void ProcessSingleObjectConnect(SingleObjectConnectMsg Msg)
        {
            ushort _AudioSubscriberHandle = Msg.AudioSubscriberHandle;
            ushort _SourceServerID = Msg.SourceServerID;
            SurfaceCtrlTypes _SurfaceControlCode = Msg.SurfaceControlCode;
        }
        private static void ProcessSingleObjectDisConnect(SingleObjectDisConnectMsg Msg)
        {
            ushort _AudioSubscriberHandle = Msg.AudioSubscriberHandle;
            ushort _SourceServerID = Msg.SourceServerID;
            SurfaceCtrlTypes _SurfaceControlCode = Msg.SurfaceControlCode;
        }

        #endregion
    }

}
