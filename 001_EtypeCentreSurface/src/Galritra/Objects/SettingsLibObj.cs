/*
 * Bridges the surface's settings library to the audio rack through a single string state variable
 * that carries XML commands in both directions. Incoming DataMsg messages are decoded into that
 * state variable, and the handler registered for its id rebuilds a possibly fragmented XML
 * command. The command is then dispatched to an operation that creates, overwrites, recalls,
 * renames, deletes, locks or lists library items. Operations that change the listing send an
 * updated directory listing back as fragments on the same state variable. Every library operation,
 * including a refresh from disk signalled through UsbImportExport, runs under one static lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Galritra.Messages;

using Galritra.Objects.StateVariablesIds;
using Etype_CentreSurface;
using MelriRa.Utils;
using System.IO;
using System.Globalization;
using SharedResources;
using System.Reflection;
using System.Xml.Linq;
using System.Xml.Serialization;
using LorroFen;
using Microsoft.Practices.EnterpriseLibrary.Logging;

namespace Galritra.Objects
{
    class SettingsLibObj : SurfaceObject
    {
        /// <summary>
        /// The only state variable this object owns; it both receives command fragments and sends
        /// listing fragments out.
        /// </summary>
        public StateVarsString SettinglibCommand_Sv;

        /// <summary>
        /// If any Object or StateVar needs to be referenced by other Objects, it should be public;
        /// Example ChannelString which is used in VarClassLib.cs
        /// </summary>
        public System.Collections.Generic.Dictionary<Galritra.Objects.StateVariablesIds.StateVariableIDs.SettingsLibSurfaceCtrlIDs, StateVars> SvMap = new System.Collections.Generic.Dictionary<Galritra.Objects.StateVariablesIds.StateVariableIDs.SettingsLibSurfaceCtrlIDs, StateVars>();
        /// <summary>
        /// Keyed by the same numeric id as SvMap, so the id carried in a DataMsg finds both the
        /// state variable and its handler.
        /// </summary>
        public Dictionary<UInt16, CommandHandler> SvFunctionMap = new Dictionary<UInt16, CommandHandler>();

        public bool RunningFlag = false;
        private AssignmentSet SettingsLibAssignmentSet;

        /// <summary>
        /// Persists between calls so that fragments arriving in separate messages build up into one
        /// command; it is set back to null once a whole command has been received, so the next
        /// command starts with a fresh splitter.
        /// </summary>
        private MelriRa.Utils.XmlMsgSplitter xmlRxMsgSplitter = null;
        /// <summary>
        /// Taken from the device manager, so the manager passed to the constructor must be a
        /// CentreSurfaceDm or the cast throws.
        /// </summary>
        private AutomationCtrlObj _myAutomationController;

        private const string STR_SetnsgLibObj = "SettingsLibObj";
        private const string STR_SetnsgLibController = "SetnsgLibController";

        /// <summary>
        /// Signature for entries in SvFunctionMap; the handler receives the id and reads the data
        /// back through getSV.
        /// </summary>
        public delegate void CommandHandler(UInt16 SvID);

        public SettingsLibObj(DeviceManager dm)
            : base(dm)
        {
            MyDeviceManager = dm;
            _myAutomationController = ((CentreSurfaceDm)MyDeviceManager).AutomationController;
            // RefreshLibraryFromFiles is run whenever UsbImportExport raises this notification,
            // which re-reads the library and republishes every listing.
            UsbImportExport.SettingsLibraryUpdateNotify = RefreshLibraryFromFiles;

            // The state variable is registered in both maps before any message can arrive, because
            // EntryPointMessage looks up the id in both.
            SettinglibCommand_Sv = new StateVarsString(null, false, false);
            SvMap.Add(Galritra.Objects.StateVariablesIds.StateVariableIDs.SettingsLibSurfaceCtrlIDs.XSettingsLibCmd, SettinglibCommand_Sv);

            // The command id is mapped to its handler here. EntryPointMessage calls whatever
            // handler is found for the id of an incoming DataMsg message.
            SvFunctionMap.Add((UInt16)StateVariableIDs.SettingsLibSurfaceCtrlIDs.XSettingsLibCmd, SettingsLibCommandHandler);

            SettinglibCommand_Sv.Parent = this;
        }

        private DeviceManager MyDeviceManager { get; set; }

        public void AudioRackRunnin()
        {
            // Builds the assignment set that links this object to the audio rack's settings
            // library object; call this once the rack is running, since the assignment is
            // activated straight away.
            SettingsLibAssignmentSet = new AssignmentSet("SetngsLib_Assignments", (SurfaceDevice)(object)MyDeviceManager);

            // Subscribes the XSettingsLibCmd id of instance 0 of the rack's SettingsLib object in
            // OnDemand event mode, so the rack's command traffic reaches this object as DataMsg
            // messages.
            SettingsLibAssignmentSet.AddAssignment(
                this.Name, Globals.STR_AudioRackName,
                (UInt16)StateVariableIDs.AudioObjIDs.SettingsLib,
                (byte)StateVariableIDs.AudioObjInstance.Instance_0,
                (UInt16)StateVariableIDs.SettingsLibSurfaceCtrlIDs.XSettingsLibCmd,
                Message.eConnectionControlCodes.SubscriptionRequest,
                Message.eEventMode.OnDemand
                );
            SettingsLibAssignmentSet.ActivateSet();
        }

        /// <summary>
        /// Routes each message by type and returns 0 on every path that completes; a
        /// SystemException raised anywhere inside is logged and not rethrown.
        /// </summary>
        public override UInt16 EntryPointMessage(Message message)
        {
            UInt16 MY_TEST_SV_ID = 0;

            StateVars LocalSV;

            try
            {

                switch (message.MessageType)
                {
                    case Message.eMsgType.AssignmentRequest:

                        // The cast fails for any message of this type that is not an
                        // AudioSubscriptionMsg, and that InvalidCastException lands in the catch
                        // below; the message is otherwise handled entirely by the base class.
                        AudioSubscriptionMsg sbMsg1 = (AudioSubscriptionMsg)message;
                        base.EntryPointMessage(message);

                        break;

                    case Message.eMsgType.DataMsg:
                        MY_TEST_SV_ID = message.SvParamID;
                        // The state variable has to exist before anything else happens:
                        // DecodeMessage writes the incoming payload into it, and the handler
                        // called next reads that payload back.
                        LocalSV = getSV(MY_TEST_SV_ID);
                        if (LocalSV != null)
                        {
                            DecodeMessage(message, LocalSV);

                            CommandHandler mySvFunction;
                            SvFunctionMap.TryGetValue(MY_TEST_SV_ID, out mySvFunction);

                            // Call the associated function if it exists
                            if (mySvFunction != null) mySvFunction(MY_TEST_SV_ID);

                            Logger.Write(string.Format("Centre -  Settings lib Object Message:  SvID = {0} ({1}), Handler = \"{2}\".",
                                (int)MY_TEST_SV_ID,
                                (StateVariableIDs.AutoSurfaceDeviceIDs)MY_TEST_SV_ID,
                                mySvFunction.Method.ToString()
                                )
                                );
                        }
                        else
                        {
                            // InvalidOperationException derives from SystemException, so the catch
                            // at the end of this method logs it and the method still returns 0.
                            throw new InvalidOperationException(string.Format("*ERROR* SV  not found - SvID = {0} ({1})",
                                (int)MY_TEST_SV_ID,
                                (StateVariableIDs.AutoSurfaceDeviceIDs)MY_TEST_SV_ID
                                )
                                );
                        }

                        break;                    
                    case Message.eMsgType.SurfaceSubscription:
                        // Surface is subscribing
                        SurfaceSubscriptionMsg sSbM = (SurfaceSubscriptionMsg)message;
                        StateVars sSv = getSV(sSbM.SurfaceSubscriberSvID);
                        // add a subscriber to the Surface State Var
                        sSv.SubscribeTo(sSbM.AudioSubscriberSvID, sSbM.AudioSubscriberHandle, sSbM.AudioServerID, false);
                        Logger.Write(string.Format("Centre - Settings lib Object Subscription Message: SvID = {0}, {1}.",
                                (int)MY_TEST_SV_ID,
                                (StateVariableIDs.AutoSurfaceDeviceIDs)MY_TEST_SV_ID
                                )
                                );
                        break;                    
                    default:
                        Logger.Write("*ERROR* Centre - AES Surface Object - Unknown Message - Passing it to base class");
                        // EntryPoint not handled, Pass it to the base class code
                        base.EntryPointMessage(message);
                        break;
                }
            }
            catch (SystemException se)
            {
                Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'."
                    ,MethodBase.GetCurrentMethod().Name
                    , ExceptionHelper.GetExceptionLine(se)
                    , se.ToString()
                    ));
            }

            return 0;
        }

        private void SettingsLibChangedHandler(ushort SvId)
        {
            try
            {
                // Nothing is done with the string yet; any exception, including a failed cast or a
                // missing state variable, is caught and ignored.
                string theMessage = ((StateVarsString)getSV(SvId)).Data; //get the State var string!

                if (!String.IsNullOrEmpty(theMessage))
                {
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Handles incomming settings library commands from the galritra surface / recall box etc.
        /// </summary>
        private void SettingsLibCommandHandler(ushort SvId)
        {
            try
            {
                // Each call carries one fragment of a larger XML command; an empty string is
                // ignored and leaves any partly collected command in the splitter untouched.
                string theMessage = ((StateVarsString)getSV(SvId)).Data; //get the State var string!

                if (!String.IsNullOrEmpty(theMessage))
                {
                    //Deal with the serial protocol of splitting large messages
                    if (xmlRxMsgSplitter == null) xmlRxMsgSplitter = new XmlMsgSplitter();
                    // RxMessage returns true only when the last fragment has arrived; until then
                    // the method returns and waits for the next DataMsg.
                    if (xmlRxMsgSplitter.RxMessage(theMessage))
                    {
                        XElement rxMessage = XElement.Parse(xmlRxMsgSplitter.ReceivedMessage);
                                                
                        // Cleared only after the parse succeeds, so that the next command starts
                        // with an empty splitter.
                        xmlRxMsgSplitter = null;

                        Logger.Write(string.Format(" SETTINGS LIB COMMAND : {0}", rxMessage));

                        LorroFen.SettingsLibCommand command = new LorroFen.SettingsLibCommand(rxMessage);
                        // Commands that fail validation, or whose type matches no case below, are
                        // dropped without a reply.
                        if (command.IsValid)
                        {
                            switch (command.CommandType)
                            {
                                case SettingsLibCommand.SettingsCommand.PRODUCE_DIRECTORY_LISTING:
                                    //Ignore any response messages
                                    if (command.CommandDirection == LorroFen.SettingsLibCommand.Direction.SERVER_TO_CLIENT) { return; }

                                    GetSettingsDirectoryListing(command);
                                    break;
                                case SettingsLibCommand.SettingsCommand.CreateNewItem:
                                    CreateNewSettingItem(command);
                                    break;
                                case SettingsLibCommand.SettingsCommand.OverWriteItem:
                                    UpdateExistingLibraryItem(command);
                                    break;
                                case SettingsLibCommand.SettingsCommand.RecallItem:
                                    RecallLibraryItem(command);
                                    break;
                                case SettingsLibCommand.SettingsCommand.RenameItem:
                                    RenameExistingLibraryItem(command);
                                    break;
                                case SettingsLibCommand.SettingsCommand.DeleteItem:
                                    DeleteLibraryItem(command);
                                    break;
                                case SettingsLibCommand.SettingsCommand.LOCK_UNLOCK_ITEM:
                                    SetLibraryItemLockState(command);
                                    break;
                            }
                        }
                    }
                }
            }
            catch (SystemException se)
            {
                Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'."
                    , MethodBase.GetCurrentMethod().Name
                    , ExceptionHelper.GetExceptionLine(se)
                    , se.ToString()
                    ));
            }
        }



        /// <summary>
        /// Static, so the lock is shared by every instance; all library operations and the disk
        /// refresh take it, which keeps one command from reading the library while another is
        /// rewriting it.
        /// </summary>
        private static object SettingsLibLock = new object();

        /// <summary>
        /// Responds to the request for a listing of the settings library <br/>
        /// This Method send out the settings library correctly chunked (Saf)
        /// </summary>
        /// <param name="command"></param>
        private void GetSettingsDirectoryListing(SettingsLibCommand command)
        {
            try
            {
                lock (SettingsLibLock)
                {
                    //Get Directory Listing
                    LorroFen.SettingsLibManager libMan = new LorroFen.SettingsLibManager();
                    XElement x = libMan.GetDirectoryListings(command.SettingsType);

                    // The listing can be larger than one state variable update, so it goes out
                    // through SendMessage, which splits it into fragments.
                    SendMessage(x.ToString());
                }
            }
            catch (SystemException se)
            {
                Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'."
                    , MethodBase.GetCurrentMethod().Name
                    , ExceptionHelper.GetExceptionLine(se)
                    , se.ToString()
                    ));
            }
        }

        private void CreateNewSettingItem(SettingsLibCommand command)
        {
            try
            {
                lock (SettingsLibLock)
                {
                    //New Item
                    LorroFen.SettingsLibManager libMan = new LorroFen.SettingsLibManager();
                    string libOutputDir;
                    string libOutputFileNameStem;
                    // The manager picks the directory and file name stem for the new entry; only
                    // when it accepts the item does the automation controller write the channel's
                    // current settings there.
                    if (libMan.AddLibraryItemToDirectory(command.SettingsType, command.Name, command.Description, out libOutputDir, out libOutputFileNameStem))
                    {
                        _myAutomationController.StoreLibraryItem(command.SettingsType, command.ChannelType, command.ChannelNumber, libOutputDir, libOutputFileNameStem);

                        // Files for multi-effects items are rewritten after storing, which means
                        // StoreLibraryItem must have finished writing the file before
                        // PostProcessFXSettingsFile loads it.
                        if (command.SettingsType == SettingsLibItem.Types.MultiFxItem)
                        {
                            this.PostProcessFXSettingsFile(libOutputDir, libOutputFileNameStem);
                        }

                        // A new item changes the listing, so the updated listing for that settings
                        // type is sent; if the add fails nothing is stored and nothing is sent.
                        XElement x = libMan.GetDirectoryListings(command.SettingsType);
                        SendMessage(x.ToString());
                    }
                }
            }
            catch (SystemException se)
            {
                Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'."
                    , MethodBase.GetCurrentMethod().Name
                    , ExceptionHelper.GetExceptionLine(se)
                    , se.ToString()
                    ));
            }
        }

        private void RenameExistingLibraryItem(SettingsLibCommand command)
        {
            try
            {
                lock (SettingsLibLock)
                {
                    LorroFen.SettingsLibManager libMan = new LorroFen.SettingsLibManager();
                    // Rename passes the channel number along with the new name and description;
                    // only a successful rename sends a new listing.
                    if (libMan.RenameSettingsItem(command.SettingsType, command.ItemNumber, command.ChannelNumber, command.Name, command.Description))
                    {

                        XElement x = libMan.GetDirectoryListings(command.SettingsType);
                        SendMessage(x.ToString());
                    }
                }
            }
            catch (SystemException se)
            {
                Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'."
                    , MethodBase.GetCurrentMethod().Name
                    , ExceptionHelper.GetExceptionLine(se)
                    , se.ToString()
                    ));
            }
        }

        private void RecallLibraryItem(SettingsLibCommand command)
        {
            try
            {
                lock (SettingsLibLock)
                {
                    LorroFen.SettingsLibManager libMan = new LorroFen.SettingsLibManager();
                    string libDir;
                    string libOutputFileNameStem;

                    // Looks up where the numbered item is stored; an unknown item number means
                    // nothing is recalled and nothing is reported.
                    if (libMan.GetSettingsFileLocation(command.SettingsType, command.ItemNumber, out libDir, out libOutputFileNameStem))
                    {
                        // RecallFilter is passed through to the automation controller. The library
                        // itself is unchanged by a recall, so no listing is sent.
                        _myAutomationController.RecallLibraryItem(command.SettingsType, command.ChannelType, command.ChannelNumber, libDir, libOutputFileNameStem, command.RecallFilter);
                    }
                }
            }
            catch (SystemException se)
            {
                Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'."
                    , MethodBase.GetCurrentMethod().Name
                    , ExceptionHelper.GetExceptionLine(se)
                    , se.ToString()
                    ));
            }
        }

        private void UpdateExistingLibraryItem(SettingsLibCommand command)
        {
            try
            {
                lock (SettingsLibLock)
                {
                    LorroFen.SettingsLibManager libMan = new LorroFen.SettingsLibManager();

                    string libDir;
                    string libOutputFileNameStem;

                    // Overwriting reuses the stored location of the existing item instead of
                    // creating a new entry, so the listing stays the same and none is sent.
                    if (libMan.GetSettingsFileLocation(command.SettingsType, command.ItemNumber, out libDir, out libOutputFileNameStem))
                    {
                        // Same store and multi-effects post-processing order as
                        // CreateNewSettingItem, applied to the existing file.
                        _myAutomationController.StoreLibraryItem(command.SettingsType, command.ChannelType, command.ChannelNumber, libDir, libOutputFileNameStem);
                        if (command.SettingsType == SettingsLibItem.Types.MultiFxItem)
                        {
                            PostProcessFXSettingsFile(libDir, libOutputFileNameStem);
                        }
                    }
                }
            }
            catch (SystemException se)
            {
                Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'."
                    , MethodBase.GetCurrentMethod().Name
                    , ExceptionHelper.GetExceptionLine(se)
                    , se.ToString()
                    ));
            }
        }

        private void DeleteLibraryItem(SettingsLibCommand command)
        {
            try
            {
                lock (SettingsLibLock)
                {
                    LorroFen.SettingsLibManager libMan = new LorroFen.SettingsLibManager();

                    // The listing is resent only if the manager reports that the delete succeeded.
                    if (libMan.DeleteItem(command.SettingsType, command.ItemNumber))
                    {
                        XElement x = libMan.GetDirectoryListings(command.SettingsType);
                        SendMessage(x.ToString());
                    }
                }
            }
            catch (SystemException se)
            {
                Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'."
                    , MethodBase.GetCurrentMethod().Name
                    , ExceptionHelper.GetExceptionLine(se)
                    , se.ToString()
                    ));
            }
        }

        private void SetLibraryItemLockState(SettingsLibCommand command)
        {
            try
            {
                lock (SettingsLibLock)
                {
                    LorroFen.SettingsLibManager libMan = new LorroFen.SettingsLibManager();

                    // The listing is resent only if the lock state was actually set, so clients
                    // see the new lock flag.
                    if (libMan.SetItemLockState(command.SettingsType, command.ItemNumber, command.LockState))
                    {
                        XElement x = libMan.GetDirectoryListings(command.SettingsType);
                        SendMessage(x.ToString());
                    }
                }
            }
            catch (SystemException se)
            {
                Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'."
                    , MethodBase.GetCurrentMethod().Name
                    , ExceptionHelper.GetExceptionLine(se)
                    , se.ToString()
                    ));
            }
        }

        private void RefreshLibraryFromFiles()
        {
            try
            {
                lock (SettingsLibLock)
                {
                    //Get Directory Listing
                    LorroFen.SettingsLibManager libMan = new LorroFen.SettingsLibManager();
                    // Reloads every library from disk before any listing is built, so the four
                    // listings below reflect files added or replaced outside this object.
                    libMan.ReadAllLibrariesFromDisk();

                    XElement x;

                    // One separate chunked message per settings type, in the fixed order
                    // AudioItemEq, Dynamics, MultiFxItem, GRAPHIC_EQUALIZER; each listing is
                    // complete on its own.
                    x = libMan.GetDirectoryListings(LorroFen.SettingsLibItem.Types.AudioItemEq);
                    SendMessage(x.ToString());

                    x = libMan.GetDirectoryListings(LorroFen.SettingsLibItem.Types.Dynamics);
                    SendMessage(x.ToString());

                    x = libMan.GetDirectoryListings(LorroFen.SettingsLibItem.Types.MultiFxItem);
                    SendMessage(x.ToString());

                    x = libMan.GetDirectoryListings(LorroFen.SettingsLibItem.Types.GRAPHIC_EQUALIZER);
                    SendMessage(x.ToString());
                }

            }
            catch (SystemException se)
            {
                Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'."
                    , MethodBase.GetCurrentMethod().Name
                    , ExceptionHelper.GetExceptionLine(se)
                    , se.ToString()
                    ));
            }


        }
        /// <summary>
        /// The reason for this temporary function is that the LineItem command doesn't write empty elements to XML.
        /// A re-build of the LineItem command would be required to remove this.
        /// </summary>
        /// <param name="libPath">Full path to directory</param>
        /// <param name="fileNameStem">without pre-fix and extension</param>
        private void PostProcessFXSettingsFile(string libPath, string fileNameStem)
        {


            try
            {
                // Builds the full path as directory plus CueFileNmePrefix plus stem plus ".xml",
                // matching the file written by StoreLibraryItem for the same directory and stem.
                string fullPathName = Path.Combine(libPath, LorroFen.EcoProp.CueFileNmePrefix + fileNameStem + @".xml");

                XDocument xDoc = XDocument.Load(fullPathName);
                
                // Expects a LIB root holding a LIB_Sequence element; if either is missing, the
                // NullReferenceException that follows is caught below and the file is left as it
                // was, because saving is the last step.
                XElement root = xDoc.Element("LIB"); 

                XElement seqElement = root.Element("LIB_Sequence"); 


                // The XML tag names are looked up from the init tables by AutoSvID rather than
                // written out here, so the file is edited with the same tags that were used to
                // write it; an id missing from a table makes Find return null and ends in the
                // catch.
                string tstFxUGrpCodeVal = Array.Find<cSvDataTable>(
                        AutoSingleFxUnitObj.SvIdInitTable,
                        p =>
                            (UInt16)p.AutoSvID == 0)
                    .AutoXmlTag;
                string tstDelayStateVal = Array.Find<cSvDataTable>(
                        AutoFxDelayUnitObj.SvIdInitTable,
                        p =>
                            (UInt16)p.AutoSvID == 18)
                    .AutoXmlTag;
                string tstDelayInsertValueVal = Array.Find<cSvDataTable>(
                        AutoFxDelayUnitObj.SvIdInitTable,
                        p =>
                            (UInt16)p.AutoSvID == 12)
                    .AutoXmlTag;

                XElement fxUGrpCmd = seqElement.Element("SingleFxUnit").Element(tstFxUGrpCodeVal);
                // The element tagged by entry 0 of the single effects unit table is always removed
                // when present.
                if (fxUGrpCmd != null) fxUGrpCmd.Remove();

                //We are only removing if there is a value to speed and save file size.
                XElement delayInsertValueCmd = seqElement.Element("SingleFxDelay").Element(tstDelayStateVal);
                // The two delay elements are removed together, and only when the element tagged by
                // entry 18 holds an integer above zero. For example, a value of "5" removes it and
                // the entry 12 element, while "0" keeps both. A value that is not an integer
                // throws a FormatException, and the file is not saved.
                if (delayInsertValueCmd != null && 
                    Convert.ToInt32(delayInsertValueCmd.Value, CultureInfo.InvariantCulture) > 0)
                {
                    delayInsertValueCmd.Remove();
                    XElement delayStateCmd = seqElement.Element("SingleFxDelay").Element(tstDelayInsertValueVal);
                    if (delayStateCmd != null) delayStateCmd.Remove();
                }

                // Overwrites the same file in place.
                xDoc.Save(fullPathName);
            }
            catch (SystemException se)
            {
                Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'."
                    , MethodBase.GetCurrentMethod().Name
                    , ExceptionHelper.GetExceptionLine(se)
                    , se.ToString()
                    ));
            }
            
        }

        private void SendMessage(string message)
        {
            // A new splitter is used for each outgoing message, so sending never touches
            // xmlRxMsgSplitter, which holds partly received input.
            XmlMsgSplitter theSplitter = new XmlMsgSplitter();
            theSplitter.TxMessage(message.ToString());
            foreach (string fragment in theSplitter.MsgPartsToSend)

                SettinglibCommand_Sv.SetAndNotify(fragment);
        }

        /// <summary>
        /// Find the State Variable from the MAP using dereference.
        /// </summary>
        /// <param name="SvNumber">State variable Map index</param>
        /// <returns>State Variable</returns>
        public override StateVars getSV(UInt16 SvNumber)
        {
            StateVars retStateVar;
            // The numeric id is cast to the enum key, so an id with no map entry leaves
            // retStateVar null.
            SvMap.TryGetValue((Galritra.Objects.StateVariablesIds.StateVariableIDs.SettingsLibSurfaceCtrlIDs)SvNumber, out retStateVar);
            if (retStateVar == null)
            {
                // A missing id is only logged here; callers receive null and must handle it, as
                // the DataMsg branch of EntryPointMessage does.
                Logger.Write(string.Format("Can't find SV "), MelriRa.Properties.ClassSettings.Default.ProcessName);
            }
            return retStateVar;
        }

    }    
}
