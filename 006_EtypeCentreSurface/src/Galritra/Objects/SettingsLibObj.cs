/*
 * Handles a settings library for surface clients, with commands and replies passed as XML text
 * through one string state variable. WriteSv messages store incoming text in that variable and
 * then run its registered handler. The handler joins the fragments back into one XML message,
 * builds a SettingsLibCommand from it and sends it to a create, overwrite, recall, rename, delete
 * or lock operation. Each operation runs under one static lock and a new SettingsLibManager.
 * Operations that change the directory send back the new listing, split into fragments and written
 * to the same variable. Storing and recalling go through the device manager's automation
 * controller.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using System.Globalization;
using System.IO;
using System.Linq;
using Galritra.Messages;
using Galritra.Objects;
using MelriRa.Utils;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Galritra.Objects.StateVariablesIds;
using System.Reflection;
using SharedResources;
using LorroFen;
using Etype_CentreSurface;

namespace Galritra.Objects
{
    /// <summary>
    /// Surface object for the settings library. The constructor fills the lookup maps, and
    /// EntryPointMessage, getSV and the command handler all depend on them.
    /// </summary>
    internal class SettingsLibObj : SurfaceObject
    {
        /// <summary>
        /// Called after a state variable has been written, with that variable's ID, so the handler
        /// can read the value just decoded.
        /// </summary>
        public delegate void CommandHandler(ushort SvID);

        private const string STR_SetnsgLibObj = "SettingsLibObj";
        private const string STR_SetnsgLibController = "SetnsgLibController";
        /// <summary>
        /// Built and activated only by AudioRackRunnin; it stays null until that method is called.
        /// </summary>
        private AssignmentSet SettingsLibAssignmentSet;
        public StateVarsString SettinglibCommand_Sv;
        /// <summary>
        /// getSV resolves IDs only through this map, so any ID not added here gives null. The
        /// constructor adds just the command variable.
        /// </summary>
        public Dictionary<StateVariableIDs.SettingsLibSurfaceCtrlIDs, StateVars> SvMap = new Dictionary<StateVariableIDs.SettingsLibSurfaceCtrlIDs, StateVars>();
        /// <summary>
        /// Keyed by the raw ushort ID, not the enum, because EntryPointMessage looks it up with
        /// message.SvParamID before any cast.
        /// </summary>
        public Dictionary<ushort, CommandHandler> SvFunctionMap = new Dictionary<ushort, CommandHandler>();
        /// <summary>
        /// Static, so every instance shares it. It makes library operations and the USB refresh
        /// callback run one at a time, even when they come from different threads or instances.
        /// </summary>
        private static Object SettingsLibLock = new Object();
        private AutomationCtrlObj _myAutomationController;

        private DeviceManager MyDeviceManager { get; set; }

        public bool RunningFlag;

        public SettingsLibObj(DeviceManager dm)
          : base(dm)
        {
            MyDeviceManager = dm;
            // The cast needs dm to be a CentreSurfaceDm. Any other DeviceManager throws
            // InvalidCastException here, and the object is never built.
            _myAutomationController = ((CentreSurfaceDm)MyDeviceManager).AutomationController;
            // This is an assignment and not a += subscription, so the instance built most recently
            // is the one that gets the USB library-update callback.
            UsbImportExport.SettingsLibraryUpdateNotify = RefreshLibraryFromFiles;
            SettinglibCommand_Sv = new StateVarsString(null, false, false);
            SvMap.Add(StateVariableIDs.SettingsLibSurfaceCtrlIDs.XSettingsLibCmd, SettinglibCommand_Sv);
            // Registers SettingsLibCommandHandler so that every WriteSv to the command variable is
            // processed straight after the value is decoded.
            SvFunctionMap.Add((ushort)StateVariableIDs.SettingsLibSurfaceCtrlIDs.XSettingsLibCmd, SettingsLibCommandHandler);
            SettinglibCommand_Sv.Parent = this;
        }

        public void AudioRackRunnin()
        {
            // Creates a new assignment set on each call, linking this object's name to the audio
            // rack as an SV connection that reports on change, then activates it.
            SettingsLibAssignmentSet = new AssignmentSet("SetngsLib_Assignments", this.MyDeviceManager);
            SettingsLibAssignmentSet.AddAssignment(this.Name, Globals.STR_AudioRackName, 563, 1, 1, 
                Message.eConnectionControlCodes.SVConnection, Message.eEventMode.ON_CHANGE);
            SettingsLibAssignmentSet.ActivateSet();
        }

        /// <summary>
        /// Sends each incoming message to a case by its type and always returns 0. Any
        /// SystemException, including the InvalidOperationException thrown for an unknown SV, is
        /// logged and not passed on to the caller.
        /// </summary>
        public override ushort EntryPointMessage(Message message)
        {

            ushort svNum = 0;
            try
            {
                switch (message.MessageType)
                {

                    case Message.eMsgType.NoiseCfgSub:

                        base.EntryPointMessage(message);

                        break;

                    case Message.eMsgType.WriteSv:
                        // Only IDs present in SvMap get past the null check below. Any other ID
                        // ends up in the log as an error.
                        svNum = message.SvParamID;
                        StateVars sv = getSV(svNum);
                        if (sv != null)
                        {
                            // The value must be decoded into the variable before the handler runs,
                            // because the handler reads the variable's Data and not the message.
                            DecodeMessage(message, sv);
                            CommandHandler h;
                            // TryGetValue leaves h null when no handler is registered for the ID.
                            // In that case the write only updates the variable.
                            SvFunctionMap.TryGetValue(svNum, out h);
                            if (h != null)
                                h(svNum);
                        }
                        else
                            throw new InvalidOperationException(String.Format("*ERROR* SV  not found - SvID = {0} ({1})", svNum, (StateVariableIDs.AutoSurfaceDeviceIDs)svNum));

                        break;


                    case Message.eMsgType.SfcSub:
                        // Direct cast: if an SfcSub message is not a SurfaceSubscriptionMsg, an
                        // InvalidCastException is thrown, which the catch below logs.
                        SurfaceSubscriptionMsg m = (SurfaceSubscriptionMsg)message;
                        // getSV returns null for an unmapped subscriber ID. The next line then
                        // throws NullReferenceException, which is also caught and logged.
                        StateVars s = getSV(m.SurfaceSubscriberSvID);
                        s.SubscribeTo(m.AudioSubscriberSvID, m.AudioSubscriberHandle, m.AudioServerID, false);
                        break;
                    default:
                        Logger.Write("*ERROR* Centre - AES Surface Object - Unknown Message - Passing it to base class");
                        base.EntryPointMessage(message);
                        break;

                }
            }
            catch (SystemException sysEx)
            {
                Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.", MethodBase.GetCurrentMethod().Name, sysEx.GetExceptionLine(), sysEx.ToString()));
            }
            return 0;
        }

        void SettingsLibChangedHandler(ushort SvId)
        {
            try
            {
                string s = ((StateVarsString)getSV(SvId)).Data;
                if (!String.IsNullOrEmpty(s))
                {

                }
            }
            catch { }
        }

        /// <summary>
        /// Kept between calls so one command can arrive as several writes to the variable. It is
        /// set back to null once a full message has been read, so the next command starts with an
        /// empty buffer.
        /// </summary>
        XmlMsgSplitter xmlRxMsgSplitter = null;
        /// <summary>
        /// Adds each written fragment to the splitter. Once a full XML message has been put
        /// together, it is parsed into a SettingsLibCommand and passed to the matching operation.
        /// Empty writes are ignored. Invalid commands and unknown command types do nothing and send
        /// no reply.
        /// </summary>
        void SettingsLibCommandHandler(ushort SvId)
        {
            try
            {
                StateVars sv = getSV(SvId);
                string s = ((StateVarsString)sv).Data;
                if (!String.IsNullOrEmpty(s))
                {
                    if (xmlRxMsgSplitter == null)
                    {
                        xmlRxMsgSplitter = new XmlMsgSplitter();
                    }

                    // The code reads ReceivedMessage only after RxMessage returns true. Until
                    // then, each call just feeds in one more fragment.
                    if ((xmlRxMsgSplitter.RxMessage(s)))
                    {
                        // If the joined text is not well-formed XML, Parse throws, the exception
                        // is logged, and the line that clears the splitter is never reached.
                        XElement xmlData = XElement.Parse(xmlRxMsgSplitter.ReceivedMessage);
                        xmlRxMsgSplitter = null;

                        Logger.Write(string.Format(" SETTINGS LIB COMMAND : {0}", xmlData));

                        // deserialse to command object
                        SettingsLibCommand command = new SettingsLibCommand(xmlData);

                        if (command.IsValid)
                        {
                            switch (command.CommandType)
                            {
                                case SettingsLibCommand.SettingsCommand.PRODUCE_DIRECTORY_LISTING:
                                    //ignore the request from CTB
                                    if (command.CommandDirection == SettingsLibCommand.Direction.SERVER_TO_CLIENT)
                                        return;

                                    //CSurface requested the directory
                                    GetSettingsDirectoryListing(command);
                                    break;

                                case SettingsLibCommand.SettingsCommand.CreateNewItem:
                                    //create new item in library
                                    CreateNewSettingItem(command);
                                    break;

                                case SettingsLibCommand.SettingsCommand.OverWriteItem:
                                    //update existing item in library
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

                                default:
                                    break;

                            }
                        }
                    }
                }
            }
            catch (SystemException sysEx)
            {
                Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.", MethodBase.GetCurrentMethod().Name, sysEx.GetExceptionLine(), sysEx.ToString()));
            }
        }

        /// <summary>
        /// Answers a listing request by sending the directory for the requested settings type back
        /// through the command variable.
        /// </summary>
        private void GetSettingsDirectoryListing(SettingsLibCommand command)
        {
            try
            {
                lock (SettingsLibLock)
                {
                    // A new manager is made for every operation. No manager is kept in this object
                    // between commands.
                    SettingsLibManager settingsManager = new SettingsLibManager();
                    XElement directoryList = settingsManager.GetDirectoryListings(command.SettingsType);
                    SendMessage(directoryList.ToString());
                }
            }
            catch (SystemException sysEx)
            {
                Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.", MethodBase.GetCurrentMethod().Name, sysEx.GetExceptionLine(), sysEx.ToString()));
            }
        }

        /// <summary>
        /// Adds a directory entry first and then has the automation controller store the item under
        /// the path and file stem the manager returned. The refreshed listing is sent only if the
        /// entry was added.
        /// </summary>
        private void CreateNewSettingItem(SettingsLibCommand command)
        {
            try
            {
                lock (SettingsLibLock)
                {
                    SettingsLibManager settingsManager = new SettingsLibManager();
                    string libPath;
                    string fileNameStem;
                    // When this returns false, nothing is stored and no reply is sent, so the
                    // client gets no sign that the request failed.
                    if (settingsManager.AddLibraryItemToDirectory(command.SettingsType, command.Name, command.Description, out libPath, out fileNameStem))
                    {
                        //store the new item

                        _myAutomationController.StoreLibraryItem(command.SettingsType, command.ChannelType, command.ChannelNumber, libPath, fileNameStem);
                        // MultiFx files are fixed only after StoreLibraryItem, because
                        // PostProcessFXSettingsFile edits the file that the store wrote.
                        if (command.SettingsType == SettingsLibItem.Types.MultiFxItem)
                        {
                            PostProcessFXSettingsFile(libPath, fileNameStem);
                        }
                        // The listing is built after the store, so the client sees the new item
                        // together with its name and description.
                        XElement directoryList = settingsManager.GetDirectoryListings(command.SettingsType);
                        SendMessage(directoryList.ToString());
                    }
                }
            }
            catch (SystemException sysEx)
            {
                Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.", MethodBase.GetCurrentMethod().Name, sysEx.GetExceptionLine(), sysEx.ToString()));
            }
        }

        /// <summary>
        /// Renames by item number and sends the new listing only when the manager reports success.
        /// </summary>
        private void RenameExistingLibraryItem(SettingsLibCommand command)
        {
            try
            {
                lock (SettingsLibLock)
                {
                    SettingsLibManager settingsManager = new SettingsLibManager();
                    if (settingsManager.RenameSettingsItem(command.SettingsType, command.ItemNumber, command.ChannelNumber, command.Name, command.Description))
                    {
                        XElement directoryList = settingsManager.GetDirectoryListings(command.SettingsType);
                        SendMessage(directoryList.ToString());
                    }
                }
            }
            catch (SystemException sysEx)
            {
                Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.", MethodBase.GetCurrentMethod().Name, sysEx.GetExceptionLine(), sysEx.ToString()));
            }
        }

        /// <summary>
        /// Finds the stored item's two path parts by item number and asks the automation controller
        /// to recall them, using the command's recall filter. The library does not change, so no
        /// listing is sent. An unknown item is skipped without any message.
        /// </summary>
        private void RecallLibraryItem(SettingsLibCommand command)
        {
            try
            {
                lock (SettingsLibLock)
                {
                    SettingsLibManager settingsManager = new SettingsLibManager();
                    string firstPartPath;
                    string secondPartPath;
                    if (settingsManager.GetSettingsFileLocation(command.SettingsType, command.ItemNumber, out firstPartPath, out secondPartPath))
                        _myAutomationController.RecallLibraryItem(command.SettingsType, command.ChannelType, command.ChannelNumber, firstPartPath, secondPartPath, command.RecallFilter);
                }
            }
            catch (SystemException sysEx)
            {
                Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.", MethodBase.GetCurrentMethod().Name, sysEx.GetExceptionLine(), sysEx.ToString()));
            }
        }

        /// <summary>
        /// Overwrites an existing item at its current file location. Names and entries stay the
        /// same, so no listing is sent back.
        /// </summary>
        private void UpdateExistingLibraryItem(SettingsLibCommand command)
        {
            try
            {
                lock (SettingsLibLock)
                {
                    SettingsLibManager settingsManager = new SettingsLibManager();
                    string firstPartPath;
                    string secondPartPath;
                    if (settingsManager.GetSettingsFileLocation(command.SettingsType, command.ItemNumber, out firstPartPath, out secondPartPath))
                    {
                        //store the new item
                        _myAutomationController.StoreLibraryItem(command.SettingsType, command.ChannelType, command.ChannelNumber, firstPartPath, secondPartPath);
                        if (command.SettingsType == SettingsLibItem.Types.MultiFxItem)
                        {
                            PostProcessFXSettingsFile(firstPartPath, secondPartPath);
                        }
                    }
                }
            }
            catch (SystemException sysEx)
            {
                Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.", MethodBase.GetCurrentMethod().Name, sysEx.GetExceptionLine(), sysEx.ToString()));
            }
        }


        /// <summary>
        /// Removes the item by number and sends the listing again only when the delete succeeded.
        /// </summary>
        private void DeleteLibraryItem(SettingsLibCommand command)
        {
            try
            {
                lock (SettingsLibLock)
                {
                    SettingsLibManager settingsManager = new SettingsLibManager();
                    if (settingsManager.DeleteItem(command.SettingsType, command.ItemNumber))
                    {
                        XElement directoryList = settingsManager.GetDirectoryListings(command.SettingsType);
                        SendMessage(directoryList.ToString());
                    }
                }
            }
            catch (SystemException sysEx)
            {
                Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.", MethodBase.GetCurrentMethod().Name, sysEx.GetExceptionLine(), sysEx.ToString()));
            }
        }

        /// <summary>
        /// Sets an item's lock state and sends the new listing only when the manager accepts the
        /// change.
        /// </summary>
        private void SetLibraryItemLockState(SettingsLibCommand command)
        {
            try
            {
                lock (SettingsLibLock)
                {
                    SettingsLibManager settingsManager = new SettingsLibManager();
                    if (settingsManager.SetItemLockState(command.SettingsType, command.ItemNumber, command.LockState))
                    {
                        XElement directoryList = settingsManager.GetDirectoryListings(command.SettingsType);
                        SendMessage(directoryList.ToString());
                    }
                }
            }
            catch (SystemException sysEx)
            {
                Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.", MethodBase.GetCurrentMethod().Name, sysEx.GetExceptionLine(), sysEx.ToString()));
            }
        }

        /// <summary>
        /// Runs as the USB import notification. It reloads every library from disk, then sends
        /// listings for four types, each as its own fragmented message. Any other type's listing is
        /// not sent from here.
        /// </summary>
        private void RefreshLibraryFromFiles()
        {
            try
            {
                lock (SettingsLibLock)
                {
                    SettingsLibManager settingsManager = new SettingsLibManager();
                    settingsManager.ReadAllLibrariesFromDisk();
                    XElement directoryList = settingsManager.GetDirectoryListings(SettingsLibItem.Types.AudioItemEq);
                    SendMessage(directoryList.ToString());
                    directoryList = settingsManager.GetDirectoryListings(SettingsLibItem.Types.Dynamics);
                    SendMessage(directoryList.ToString());
                    directoryList = settingsManager.GetDirectoryListings(SettingsLibItem.Types.MultiFxItem);
                    SendMessage(directoryList.ToString());
                    directoryList = settingsManager.GetDirectoryListings(SettingsLibItem.Types.GRAPHIC_EQUALIZER);
                    SendMessage(directoryList.ToString());
                }
            }
            catch (SystemException sysEx)
            {
                Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.", MethodBase.GetCurrentMethod().Name, sysEx.GetExceptionLine(), sysEx.ToString()));
            }
        }

        /// <summary>
        /// Loads the stored FX cue file, removes the nodes described below and saves it in the same
        /// place. If an exception is thrown on the way, such as a missing element or a missing
        /// table entry, it is logged and the file is left as it was.
        /// </summary>
        private void PostProcessFXSettingsFile(string libPath, string fileNameStem)
        {
            // Fix up the XML file for FX library recall.
            // it seems that the SA STD AES does not send the FX type ident on recall, so the new FX type cannot be loaded

            // Also, on recall, the FX mix delay SV is incremented by one, even when its controlled via absolute time key (0 changed to 1, and
            // 349 changed to 350).  The second part of this post-process fix removes the FX mix delay and its trigger when the delay is not zero

            try
            {
                // For example, libPath "Lib" and stem "07" give "Lib" joined with the prefix
                // followed by "07.xml".
                string fullFileName = Path.Combine(libPath, EcoProp.CueFileNmePrefix + fileNameStem + ".xml");
                XDocument doc = XDocument.Load(fullFileName);
                XElement xelCue = doc.Element("LIB").Element("LIB_Sequence");

                // Looks up the XML tag names from the unit tables by SV ID, so the tags edited
                // here match the ones written during a store. First throws if a table has no such
                // entry.
                string sNode = (from p in AutoSingleFxUnitObj.SvIdInitTable where p.AutoSvID == (int)StateVariableIDs.AutoSingleFxUnit.TypeSelect select p.AutoXmlTag).First();
                string sDelayNode = (from p in AutoFxDelayUnitObj.SvIdInitTable where p.AutoSvID == (int)StateVariableIDs.AutoFxDelayUnit.Select select p.AutoXmlTag).First();
                string sTriggerNode = (from p in AutoFxDelayUnitObj.SvIdInitTable where p.AutoSvID == (int)StateVariableIDs.AutoFxDelayUnit.TimeNow select p.AutoXmlTag).First();

                //remove the single fx unit type node
                XElement xel = xelCue.Element("SingleFxUnit").Element(sNode);
                if (xel != null)
                {
                    xel.Remove();
                }

                //if the fx mix delay is not zero, remove the trigger as it will only be recalled when Time Now is pressed even when absolute time mode was used
                xel = xelCue.Element("SingleFxDelay").Element(sDelayNode);
                // The value is parsed with the invariant culture. "0" keeps both the delay and its
                // trigger, while "349" removes the delay and then the trigger. Text that is not a
                // number throws FormatException, and nothing is saved.
                if (xel != null && Convert.ToInt32(xel.Value, CultureInfo.InvariantCulture) > 0)
                {
                    xel.Remove();

                    // Runs only after the delay node was removed, so a zero delay always keeps its
                    // trigger.
                    xel = xelCue.Element("SingleFxDelay").Element(sTriggerNode);
                    if (xel != null)
                    {
                        xel.Remove();
                    }
                }
                //save document
                doc.Save(fullFileName);
            }
            catch (SystemException sysEx)
            {
                Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.", MethodBase.GetCurrentMethod().Name, sysEx.GetExceptionLine(), sysEx.ToString()));
            }
        }

        /// <summary>
        /// Splits the XML into fragments and writes each one in order to the command variable. Each
        /// write notifies subscribers, who are expected to join the fragments again. There is no
        /// try block here, so exceptions reach the calling operation's catch.
        /// </summary>
        private void SendMessage(string message)
        {
            XmlMsgSplitter xMsgSpltr = new XmlMsgSplitter();
            xMsgSpltr.TxMessage(message.ToString());
            foreach (string xmlFrag in xMsgSpltr.MsgPartsToSend)
            {
                SettinglibCommand_Sv.SetAndNotify(xmlFrag);
            }
        }

        /// <summary>
        /// Casts the ushort ID to the enum without checking it. Any ID that is not in SvMap,
        /// including values outside the enum, gives null.
        /// </summary>
        public override StateVars getSV(ushort SvNumber)
        {
            StateVars sv;
            SvMap.TryGetValue((StateVariableIDs.SettingsLibSurfaceCtrlIDs)SvNumber, out sv);
            return sv;
        }
    }
}
