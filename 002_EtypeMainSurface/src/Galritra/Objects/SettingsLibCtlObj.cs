using System;
using System.Collections.Generic;
using System.Reflection;
using System.Xml.Linq;
using Galritra;
using Galritra.Messages;
using Galritra.Objects;
using Galritra.Objects.StateVariablesIds;
using MelriRa.Utils;
using LorroFen;
using Etype_MainSurface;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using SharedResources;

namespace Galritra.Objects
{
     public class SettingsLibCtlObj : SurfaceObject
     {
          #region PUBLIC MEMBERS

          public StateVarsString SettinglibCommand_Sv;
          public delegate void CommandHandler(UInt16 SvID);
          public Dictionary<StateVariableIDs.SettingsLibIDs, StateVars> svMap = new Dictionary<StateVariableIDs.SettingsLibIDs, StateVars>();
          public Dictionary<UInt16, CommandHandler> SvFunctionMap = new Dictionary<UInt16, CommandHandler>();
          #endregion PUBLIC MEMBERS
          #region PRIVATE MEMBERS

          /// <summary>
          /// The surface device that should send messages to this "surface object (Game) submodule".
          /// </summary>
          DeviceManager _myDeviceManager;
          private SettingsLibVM[] _myViewModels = new SettingsLibVM[SettingsLibManager.NUMBER_OF_LIBRARIES];
          static SettingsLibCtlObj _myInstance;
          #endregion PRIVATE MEMBERS

          public SettingsLibCtlObj(DeviceManager dm)
              : base(dm)
          {
               _myDeviceManager = dm;

               // Only the most recently constructed instance is reachable through GetReference.
               _myInstance = this;
               this.Name = dm.Name;

               SettinglibCommand_Sv = new StateVarsString(null, false, false);
               this.svMap.Add(StateVariableIDs.SettingsLibIDs.XSettingsLibCmd, SettinglibCommand_Sv);
               // The handler is keyed by the same ID as the svMap entry, so EntryPointMessage
               // finds both the state variable and its handler from one SvParamID.
               this.SvFunctionMap.Add((UInt16)StateVariableIDs.SettingsLibIDs.XSettingsLibCmd, SettingsLibCommandHandler);

               this.SettinglibCommand_Sv.Parent = this;
          }

          internal void SetViewModel(SettingsLibVM viewModel, SettingsLibItem.Types libraryType)
          {
               int libraryIndex = (int)libraryType;
               // The library type's numeric value is the array index, so every type must lie below
               // SettingsLibManager.NUMBER_OF_LIBRARIES or this throws IndexOutOfRangeException.
               // Registering the same type again replaces the earlier view model.
               _myViewModels[libraryIndex] = viewModel;
          }

          private SettingsLibVM GetViewModel(SettingsLibItem.Types libraryType)
          {
               int libraryIndex = (int)libraryType;
               return _myViewModels[libraryIndex];
          }

          public void Assignments()
          {
               AssignmentSet asgnSet = new AssignmentSet("SettingsLibAsgnSet", (SurfaceDevice)_myDeviceManager);
               // Subscribes this object to the audio rack's settings-library state variable;
               // inbound SET or CHG messages then reach EntryPointMessage.
               asgnSet.AddAssignment(this.Name, Globals.STR_AudioRackName, (UInt16)StateVariableIDs.AudioRackIDs.SETTINGSLIB_SVA, 0, 0, Message.eConnectionControlCodes.SubscribeOrChg, Message.eEventMode.Event);
               asgnSet.ActivateSet();
          }

          /// <summary>
          /// Base method for inbound message handler for all messages from
          /// an Audio Rack device.
          /// </summary>
          public override UInt16 EntryPointMessage(Message message)
          {
               // Handle only if this device is target. If not, then let base class handle it.
               if (message.DestHandle != this.Handle)
               {
                    base.EntryPointMessage(message);
                    return 0;
               }

               try
               {
                    switch (message.MessageType)
                    {
                         case Message.eMsgType.SET:             // Set due to inbound msg to this object.
                         case Message.eMsgType.CHG:             // Change notification due to inbound msg to this object.
                         {
                              UInt16 SvID;
                              SvID = message.SvParamID;        // This is the id of the sv affected.

                              // Decode the inbound message and power its value into the Sv.
                              this.DecodeMessage(message, getSV(SvID));

                              // Check for state variables with "handlers" and call their handler if defined.
                              CommandHandler svHandler;
                              // IDs without a handler leave svHandler null, so only the decoded
                              // value is stored.
                              this.SvFunctionMap.TryGetValue(SvID, out svHandler);
                              if (svHandler != null)
                              {
                                   svHandler(SvID);
                                   // The log line is written after the handler returns, so a
                                   // handler that throws leaves no entry here, only the exception
                                   // log below.
                                   Logger.Write(String.Format("SETTINGS LIB CTL MSG:  SvID = {0} ({1}), Handler = \"{2}\".", (int)SvID, ((StateVariableIDs.SettingsLibIDs)SvID).ToString(), svHandler.Method.ToString()));
                              }
                              break;
                         }
                         case Message.eMsgType.SUR_SUB:         // Surface Subscribe message
                         {
                              // USE THIS TYPE OF MESSAGE TO SUBSRIBE TO SURFACE STATE VARIABLES.
                              SurfaceSubscriptionMsg subMsg = (Galritra.Messages.SurfaceSubscriptionMsg)message;
                              // An unknown surface ID yields null from getSV, and the SubscribeTo
                              // call then throws into the catch below.
                              StateVars sv = getSV(subMsg.SurfaceSubscriberSvID);
                              sv.SubscribeTo(subMsg.AudioSubscriberSvID,
                                   subMsg.AudioSubscriberHandle, subMsg.AudioServerID, false);
                              break;
                         }
                         default:
                         {
                              base.EntryPointMessage(message);        // Check the base class to see if we can process this message. 
                              break;
                         }
                    }
               }
               catch (Exception ex)
               {
                    // Every exception is logged and swallowed, and the method still returns 0, so
                    // the sender is never told a message failed.
                    Logger.Write("Exception in SettingsLibCtlObj top level Message loop (EntryPointMessage) - see following message:");   //Uncaught  exception
                    Logger.Write(String.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.", MethodBase.GetCurrentMethod().Name, ExceptionHelper.GetExceptionLine(ex), ex.ToString()));
               }
               return 0;
          }

          /// <summary>
          /// Handles a "command" message received from the Settings Library Service
          /// </summary>
          private XmlMsgSplitter xmlRxMsgSplitter = null;
          private void SettingsLibCommandHandler(UInt16 SvID)
          {
               string xmlRxedCommand = ((StateVarsString)getSV(SvID)).Data;

               // An empty string value carries no fragment and is skipped, leaving any partly
               // assembled message untouched.
               if (xmlRxedCommand.Length > 0)
               {
                    if(xmlRxMsgSplitter == null)
                         xmlRxMsgSplitter = new XmlMsgSplitter();

                    if (xmlRxMsgSplitter.RxMessage(xmlRxedCommand))
                    {
                         // Parse runs before the splitter is cleared; if the assembled text is not
                         // valid XML the exception reaches EntryPointMessage's catch and the
                         // splitter keeps the failed message.
                         XElement xCommand = XElement.Parse(xmlRxMsgSplitter.ReceivedMessage);
                         // The splitter is discarded once a full message is assembled, so the next
                         // fragment starts a fresh message rather than appending to the finished
                         // one.
                         xmlRxMsgSplitter = null;

                         SettingsLibCommand cmd = new SettingsLibCommand(xCommand);

                         SettingsLibVM viewModel = GetViewModel(cmd.SettingsType);
                         // A library type with no registered view model drops the command
                         // silently; SetViewModel must run before listings for that type arrive.
                         if(viewModel != null)
                         {
                              switch (cmd.CommandType)
                              {
                                   case SettingsLibCommand.SettingsCommand.PRODUCE_DIRECTORY_LISTING:
                                        {
                                             // Only listings flowing from the server are applied;
                                             // requests this client sent out with the same command
                                             // type are ignored here.
                                             if (cmd.CommandDirection == SettingsLibCommand.Direction.SERVER_TO_CLIENT)
                                             {
                                                  // Marshal to UI thread and deserialize settings directory
                                                  this.Dispatcher.BeginInvoke(new Action(() => { viewModel.UpdateSettingsDirectoryList(xCommand); }));
                                             }
                                        }
                                        break;
                              }
                         }
                    }
               }
          }

          public static SettingsLibCtlObj GetReference
          {
               get { return _myInstance; }
          }

          #region StateVars (switch "override") METHODS


          /// <summary>
          /// Turn uint16 SvID into its proper state variable reference. This is needed
          /// in case an SvID has had its StateVar type redefined. The "general" getSV(uint16)
          /// may not work in this case, so this method is (always required).
          /// </summary>
          /// <param name="SvNumber"></param>
          /// <returns></returns>
          public override StateVars getSV(UInt16 SvNumber)
          {
               StateVars sv;
               // The raw ID is cast to the enum without range checks; an unmapped value simply
               // misses the dictionary and returns null after logging.
               this.svMap.TryGetValue((StateVariableIDs.SettingsLibIDs)SvNumber, out sv);
               if (sv == null)
               {
                    Logger.Write("Can't find SV ", MelriRa.Properties.ClassSettings.Default.ProcessName);
               }
               return (sv);
          }
          internal void SetStringValue(StateVariableIDs.SettingsLibIDs svID, string newDataValue)
          {
               StateVars outSv;
               // Unknown IDs are ignored without logging; only string-typed state variables may be
               // mapped here, since the cast assumes it.
               if (this.svMap.TryGetValue(svID, out outSv))
               {
                    ((StateVarsString)outSv).SetAndNotify(newDataValue);
               }
          }
          #endregion StateVars METHODS



     }
}
