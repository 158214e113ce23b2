/*
 * Receives settings-library commands as XML text in a string state variable and passes directory
 * listings to the view model registered for the matching library type. The constructor registers
 * that state variable in svMap and maps SV ID 0 to SettingsLibCommandHandler in SvFunctionMap.
 * Assignments then links the object to the audio rack. EntryPointMessage decodes assignment
 * messages into the state variable and then calls any mapped handler. The handler joins fragments
 * until a whole XML message is present, then queues the view-model update on the dispatcher.
 */
namespace Galritra.Objects
{
    using System;
    using System.Collections.Generic;
    using System.Reflection;
    using System.Windows.Threading;
    using System.Xml.Linq;

    using MelriRa.Utils;

    using LorroFen;

    using Etype_MainSurface;

    using Microsoft.Practices.EnterpriseLibrary.Logging;

    using Galritra.Messages;
    using Galritra.Objects.StateVariablesIds.StateVariableIDs;

    using SharedResources;

    public class SettingsLibCtlObj : SurfaceObject
    {
        /// <summary>
        /// Holds the incoming command text; it is the only entry placed in svMap.
        /// </summary>
        public StateVarsString SettinglibCommand_Sv;
        public delegate void CommandHandler(System.UInt16 SvID);

        /// <summary>
        /// Lookup table for getSV and SetStringValue; an ID with no entry gives null or is ignored.
        /// </summary>
        public Dictionary<SettingsLibIDs, StateVars> svMap = new Dictionary<SettingsLibIDs, StateVars>();
        /// <summary>
        /// Keyed by the raw SV ID carried in a message, not by SettingsLibIDs, so a handler runs
        /// only when the message's ID matches a key here.
        /// </summary>
        public Dictionary<System.UInt16, CommandHandler> SvFunctionMap = new Dictionary<System.UInt16, CommandHandler>();

        private DeviceManager _myDeviceManager;
        /// <summary>
        /// Overwritten by each construction, so GetReference returns the most recently built
        /// instance.
        /// </summary>
        private static SettingsLibCtlObj _myInstance;
        /// <summary>
        /// Created lazily and kept between calls while a command arrives in pieces, then dropped
        /// once a whole message is read.
        /// </summary>
        private XmlMsgSplitter xmlRxMsgSplitter;
        /// <summary>
        /// Indexed by the library type cast to int, so a type value of NUMBER_OF_LIBRARIES or more
        /// throws IndexOutOfRangeException.
        /// </summary>
        private SettingsLibVM[] _myViewModels = new SettingsLibVM[SettingsLibManager.NUMBER_OF_LIBRARIES];

        public SettingsLibCtlObj(DeviceManager dm)
            : base(dm)
        {
            _myDeviceManager = dm;
            _myInstance = this;

            Name = dm.Name;
            //Create State Variables and instance settings

            SettinglibCommand_Sv = new StateVarsString();
            svMap.Add(SettingsLibIDs.XSettingsLibCmd, SettinglibCommand_Sv);
            SvFunctionMap.Add(0, new CommandHandler(SettingsLibCommandHandler));
            SettinglibCommand_Sv.Parent = this;
        }
        /// <summary>
        /// Replaces any view model registered earlier for the same library type.
        /// </summary>
        internal void SetViewModel(SettingsLibVM viewModel, SettingsLibItem.Types libraryType)
        {
            int libTypeIndex = (int)libraryType;
            _myViewModels[libTypeIndex] = viewModel;
        }
        /// <summary>
        /// Returns null when no view model was registered for the type.
        /// </summary>
        private SettingsLibVM GetViewModel(SettingsLibItem.Types libraryType)
        {
            int libTypeIndex = (int)libraryType;
            return _myViewModels[libTypeIndex];
        }

        public void Assignments()
        {
            AssignmentSet aSet = new AssignmentSet("SettingsLibAsgnSet", _myDeviceManager);
            // Connects this object to the audio rack and subscribes on change, so the rack's
            // updates arrive as messages handled by EntryPointMessage.
            aSet.AddAssignment(Name, Globals.STR_AudioRackName, (ushort)563,
                                                                (ushort)0, (ushort)0,
                                                                Message.eConnectionControlCodes.CONNECT_AND_SUBSCRIBE, Message.eEventMode.ON_CHANGE);

            aSet.ActivateSet();
        }

        
        /// <summary>
        /// The "Entry Point" - main loop for processing messages.
        /// </summary>
        /// <param name="message">A reference to the message.</param>
        /// <returns>Always zero.</returns>
        public override UInt16 EntryPointMessage(Message message)
        {
            UInt16 retVal = 0;

            // eliminate going further if this message wasn't sent to the surface
            if (message.DestHandle != Handle)
            {
                // Messages addressed to another handle get base handling only.
                base.EntryPointMessage(message);
                return retVal;
            }

            // new message handling: It wraps most of the method in an application exception handler.
            try
            {
                Message.eMsgType mt = message.MessageType;

                switch (mt)
                {
                    // assignment and reassign msgs have the same internals 
                    case Message.eMsgType.PAssignmentMsg:
                    case Message.eMsgType.PReassignmentMsg:
                        {
                            ushort SvID = message.SvParamID;


                            // getSV returns null for an unmapped ID, and that null is passed on to
                            // DecodeMessage.
                            DecodeMessage(message, getSV(SvID));

                            // Are there any action methods to invoke?
                            CommandHandler CH;
                            // TryGetValue leaves CH null when no handler is mapped, so the call
                            // below is skipped.
                            SvFunctionMap.TryGetValue(SvID, out CH);
                            if (CH != null)
                            {
                                if (CH != null)
                                    CH(SvID);
                            }
                            break;
                        }

                    case Message.eMsgType.PSubscriptionMsg:
                        {
                            // Any unknown subscriber ID gives a null state variable, and the
                            // exception this throws is caught and logged below.
                            SurfaceSubscriptionMsg ssm = (SurfaceSubscriptionMsg)message;
                            StateVars sv = getSV(ssm.SurfaceSubscriberSvID);
                            sv.SubscribeTo(ssm.AudioSubscriberSvID, ssm.AudioSubscriberHandle, ssm.AudioServerID);
                            break;
                        }

                    default:
                        base.EntryPointMessage(message);
                        break;
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and swallowed, so the caller still receives zero.
                Logger.Write("Exception in SettingsLibCtlObj top level Message loop (EntryPointMessage) - see following message:");
                Logger.Write(String.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.", MethodBase.GetCurrentMethod().Name, ExceptionHelper.GetExceptionLine(ex), ex.ToString()));
            }

            return retVal;
        }


        private void SettingsLibCommandHandler(System.UInt16 SvID)
        {
            string svDataString = ((StateVarsString)getSV(SvID)).Data;

            // Empty data is ignored and leaves any partly received message in the splitter.
            if (svDataString.Length > 0)
            {
                if (xmlRxMsgSplitter == null)
                    xmlRxMsgSplitter = new XmlMsgSplitter();

                // Returns true only once the complete message is assembled; partial fragments are
                // stored and the method returns without acting.
                if (xmlRxMsgSplitter.RxMessage(svDataString))
                {
                    XElement xCommand = XElement.Parse(xmlRxMsgSplitter.ReceivedMessage);
                    // Cleared before parsing the command so the next command starts with a new
                    // splitter.
                    xmlRxMsgSplitter = null;
                    SettingsLibCommand dlCommand = new SettingsLibCommand(xCommand);
                    SettingsLibVM viewModel = GetViewModel(dlCommand.SettingsType);

                    // Only directory listings sent from server to client are acted on; other
                    // commands, or types without a view model, are dropped.
                    if ((viewModel != null) && (dlCommand.CommandType == SettingsLibCommand.SettingsCommand.PRODUCE_DIRECTORY_LISTING) && (dlCommand.CommandDirection == SettingsLibCommand.Direction.SERVER_TO_CLIENT))
                    {
                        // BeginInvoke queues the update on the object's dispatcher thread and
                        // returns without waiting for it.
                        Dispatcher.BeginInvoke((Action)(() =>
                        {
                            viewModel.UpdateSettingsDirectoryList(xCommand);
                        }));
                    }
                }
            }
        }

        public static SettingsLibCtlObj GetReference
        {
            get { return _myInstance; }
        }

        public override StateVars getSV(System.UInt16 SvNumber)
        {
            StateVars rv;
            // The number is cast to SettingsLibIDs; a value with no entry returns null.
            svMap.TryGetValue((SettingsLibIDs)SvNumber, out rv);
            return rv;
        }

        internal void SetStringValue(SettingsLibIDs svID, string newDataValue)
        {
            StateVars stateVariable;
            if (svMap.TryGetValue(svID, out stateVariable))
            {
                ((StateVarsString)stateVariable).SetAndNotify(newDataValue);
            }
        }
    }
}
