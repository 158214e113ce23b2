/*
 * Routes messages for an input fader control object to its state variables and any per-variable
 * command handlers. The constructor fills SvMap through addSvToMap and sets each state variable's
 * Parent to the new object; EntryPointMessage and getSV then read SvMap, and EntryPointMessage
 * also reads SvFunctionMap. EntryPointMessage casts the message's parameter ID to a fader-control
 * ID, finds the state variable and passes it to DecodeMessage, which defers to the base class. Set
 * messages then also run a registered handler. Connect and disconnect messages go to static
 * helpers, and all other types go to the base class.
 */
using System;
using System.Collections.Generic;
using Galritra.Messages;
using Galritra.Objects.StateVariablesIds;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using MelriRa.Properties;
using Microsoft.Surface.Presentation.Controls;
namespace Galritra.Objects
{
    public class InputFaderCtrlObj : SurfaceObject
    {
        public InputFaderCtrlObj(DeviceManager dm)
            : base(dm)
        {
            MyDeviceManager = dm;

            // SvMap is created by its field initializer before this body runs, so it can be passed
            // here; Parent is set only after filling, so every entry added points back to this
            // object.
            addSvToMap(SvMap);
            foreach (KeyValuePair<StateVariableIDs.StateVariableFadCtrolIDs, StateVars> Kvp in SvMap)
            {
                StateVars MySv = Kvp.Value;
                MySv.Parent = this;
            }
        }

        private DeviceManager m_DeviceManager;

        public DeviceManager MyDeviceManager
        {
            get { return m_DeviceManager; }
            set { m_DeviceManager = value; }
        }

        /// <summary>
        /// A handler receives the ID that triggered it, so one method can serve several state
        /// variables.
        /// </summary>
        public delegate void CommandHandler(StateVariableIDs.StateVariableFadCtrolIDs SvID);

        //----------------------------------------------------------------------------------
        public static void addSvToMap(Dictionary<StateVariableIDs.StateVariableFadCtrolIDs, StateVars> MapforSV)
        {
        }

        //----------------------------------------------------------------------------------
        public override bool DecodeMessage(Message message, StateVars sv)
        {
            return base.DecodeMessage(message, sv);
        }

        //----------------------------------------------------------------------------------
        public Dictionary<StateVariableIDs.StateVariableFadCtrolIDs, CommandHandler> SvFunctionMap =
            new Dictionary<StateVariableIDs.StateVariableFadCtrolIDs, CommandHandler>();

        /// <summary>
        /// Message parameter numbers are cast to these enum keys without a range check, so a number
        /// with no entry just misses the lookup.
        /// </summary>
        public Dictionary<StateVariableIDs.StateVariableFadCtrolIDs, StateVars> SvMap =
            new Dictionary<StateVariableIDs.StateVariableFadCtrolIDs, StateVars>();
        //-----------------------------------------------------------------------------------
        // External Callers entry point 
        public override ushort EntryPointMessage(Message message)
        {
            try
            {
                switch (message.MessageType)
                {
                    case Message.eMsgType.MsgSet:
                        {
                            ushort Sv = message.SvParamID;
                            StateVars MySv;
                            // TryGetValue leaves MySv null for an unmapped ID, and that null is
                            // still handed to DecodeMessage.
                            SvMap.TryGetValue((StateVariableIDs.StateVariableFadCtrolIDs)Sv, out MySv);
                            DecodeMessage(message, MySv);
                            CommandHandler handler;
                            // The handler runs only after DecodeMessage returns; IDs with no
                            // registered handler are skipped.
                            SvFunctionMap.TryGetValue((StateVariableIDs.StateVariableFadCtrolIDs)Sv, out handler);
                            if ((handler) != null)
                            { handler((StateVariableIDs.StateVariableFadCtrolIDs)Sv); }

                           
                        }
                        break;
                    case Message.eMsgType.MsgReq:                        
                        {
                            // A request is decoded the same way as a set, but no command handler
                            // is run for it.
                            ushort Sv = message.SvParamID;
                            StateVars MySv;
                            SvMap.TryGetValue((StateVariableIDs.StateVariableFadCtrolIDs)Sv, out MySv);
                            DecodeMessage(message, MySv);
                        }
                        break;
                    case Message.eMsgType.MsgConnect:
                        // The cast throws if the message's type field does not match its runtime
                        // class; the catch below logs that.
                        ProcessSingleObjectConnect((SingleObjectConnectMsg)message);
                        break;
                    case Message.eMsgType.MsgDisConnect:
                        ProcessSingleObjectDisConnect((SingleObjectDisConnectMsg)message);
                        break;

                    default: base.EntryPointMessage(message); break;
                }

            }
            catch (Exception ex)
            {
                // Any exception is caught here, not only a missing state variable: the object's
                // Name is logged, then the full exception, and the call still returns.
                Logger.Write(string.Format("Can't find SV in this InputFaderCtrl object {0}", Name), ClassSettings.Default.ProcessName);
                Logger.Write(ex.ToString(), ClassSettings.Default.ProcessName);
            }

            // Every path returns 0, including the default case, where the base class's return
            // value is dropped.
            return 0;
        }

        //-----------------------------------------------------------------------------------
        public override StateVars getSV(ushort SvNumber)
        {
            StateVars r;
            SvMap.TryGetValue((StateVariableIDs.StateVariableFadCtrolIDs)SvNumber, out r);
            // An unknown number gives null. The format string has no placeholder, so the missing
            // number is not logged, and the null is passed back to the caller.
            if (r == null)
            {
                Logger.Write(string.Format("Can't find SV ", new object[0]), ClassSettings.Default.ProcessName);
            }

            return r;
        }

        //-----------------------------------------------------------------------------------
        private static void ProcessSingleObjectConnect(SingleObjectConnectMsg Msg)
        {
            ushort Handle = Msg.AudioSubscriberHandle;
            Message.eServerIDs EchoID = Msg.SourceServerID;

            switch (Msg.SurfaceControlCode)
            {
                case Message.eConnectionControlCodes.ConnectionConfirmation:
                    break;
            } 
        }

        //-----------------------------------------------------------------------------------
        private static void ProcessSingleObjectDisConnect(SingleObjectDisConnectMsg Msg)
        {
            ushort Handle = Msg.AudioSubscriberHandle;
            Message.eServerIDs EchoID = Msg.SourceServerID;

            switch (Msg.SurfaceControlCode)
            {
                case Message.eConnectionControlCodes.ConnectionConfirmation:
                    break;
            } 
        }
    }
}
