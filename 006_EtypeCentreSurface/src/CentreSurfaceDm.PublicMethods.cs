/*
 * Builds the centre surface's object graph, routes traffic to it, and exposes its state variables
 * and cue operations. CreateSurfaceObjects hands each controller, window and test switch the next
 * value of CurrentHandle and registers it in ObjectHandleMap and ObjectNameMap. The message,
 * hardware-event and cue methods depend on those maps and controllers being filled. Incoming
 * messages either go to the object whose handle they target, or are decoded into this device's
 * state variables, with the mapped handler run on the dispatcher thread unless the surface is
 * locked. Hardware events are matched by tag name to surface objects. Static helpers scan project
 * folders and USB export files from disk.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Xml.Linq;
using Galritra;
using Galritra.Messages;
using Galritra.Objects;
using Galritra.Objects.StateVariablesIds;
using Galritra.Util;
using MelriRa;
using LorroFen;
using EcoIndependentWindows;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Microsoft.Surface.Presentation.Controls;
using SharedResources;

namespace Etype_CentreSurface
{
    public partial class CentreSurfaceDm : SurfaceDevice
    {
        #region PUBLIC METHOD BLOCK
        /// <summary>
        /// Startup runs on its own named thread, so the caller returns at once. A failure to create
        /// or start that thread is logged and the stack is dumped; nothing is rethrown.
        /// </summary>
        public override void AudioRackRunnin()
        {
            try
            {
                startupThread = new Thread(GoStartupThread) { Name = STR_SurfaceStartupThread };
                startupThread.Start();
            }
            catch (Exception ex)
            {
                Logger.Write("Startup Thread Error", MelriRa.Properties.ClassSettings.Default.ProcessName);
                Logger.Write(ex.ToString(), MelriRa.Properties.ClassSettings.Default.ProcessName);
                BaseObject.dumpStack();
            }
        }

        /// <summary>
        /// Takes the current CurrentHandle value and then increments it, so handles stay unique
        /// across all objects this device creates. The same DRV_PushButton key links the SwitchDrv
        /// driver and the WPF button in WindObjMap, which is how the driver and the on-screen
        /// button are paired. The mode enum is stored as a byte. The new switch is registered under
        /// both its handle and its name before it is returned.
        /// </summary>
        public SwitchObj CreateSurfaceButton(string switchName, SwitchDrv.SwitchColours offColour, SwitchDrv.SwitchColours onColour, MonitorSwitchRef switchRef,
            EcoWpfButton button, SwitchObj.SwitchModes mode = SwitchObj.SwitchModes.PushToggleSwitch)
        {
            var s = SwitchObj.Factory(this, CurrentHandle++, switchName);
            s.SetOffOnColours(offColour, onColour);
            s.setSwitchMode((byte)mode);
            s.AddDriverFunction(BaseObject.DRV_PushButton, new SwitchDrv(this, switchRef));
            s.WindObjMap.Add(BaseObject.DRV_PushButton, button);

            ObjectHandleMap.Add(s.Handle, s);
            ObjectNameMap.Add(s.Name, s);
            return s;
        }

        /// <summary>
        /// The device claims the first handle itself, and every child takes the next one in the
        /// order written. For example, if CurrentHandle starts at 10, the device gets 10,
        /// CueController 11, AutomationController 12 and so on. Reordering these lines therefore
        /// renumbers every object after the change. If any constructor or AddObject throws, objects
        /// already added stay registered, the rest are skipped, and the error is only logged.
        /// </summary>
        public void CreateSurfaceObjects()
        {
            // The device registers itself in both lookup maps, so messages addressed to its own
            // handle or name resolve to this instance.
            Handle = CurrentHandle++;
            Name = BaseObject.CentreSurfaceName;

            ObjectHandleMap.Add(Handle, this);
            ObjectNameMap.Add(Name, this);

            try
            {
                CueController = (CueObj)AddObject(CueObj.Create(this, CurrentHandle++, STR_CueCtrl));
                AutomationController = (AutomationCtrlObj)AddObject(new AutomationCtrlObj(this) { Handle = CurrentHandle++, Name = STR_AutomationCtrl });
                muteGroupController = (MuteGrpControllerObj)AddObject(new MuteGrpControllerObj(this) { Handle = CurrentHandle++, Name = STR_MuteGrpCtrl });
                gpioController = (GPIOObj)AddObject(new GPIOObj(this) { Handle = CurrentHandle++, Name = STR_GPIOCtrl });
                settingsLibObj = (SettingsLibObj)AddObject(new SettingsLibObj(this) { Handle = CurrentHandle++, Name = STR_SettingsLibObj });
                vcaGroupController = (VcaControllerObj)AddObject(new VcaControllerObj(this) { Handle = CurrentHandle++, Name = STR_VcaGrpCtrl });
                cueRippleObj = (CueRippleObject)AddObject(new CueRippleObject(this) { Handle = CurrentHandle++, Name = STR_CueRippleObj });
                DelayGroupGroupController = (DelaygroupControllerObj)AddObject(new DelaygroupControllerObj(this) { Handle = CurrentHandle++, Name = STR_DG_GrpCtrl, });
                SystemController = (SystemControllerObj)AddObject(new SystemControllerObj(this) { Handle = CurrentHandle++, Name = STR_SystemCtrl, });
                monitorController = (MonitorObj)AddObject(new MonitorObj(this) { Handle = CurrentHandle++, Name = STR_MonitorCtrl });
                //
                // Independent windows
                AssignVCA = (AssignVCAObjIW)AddObject(new AssignVCAObjIW(this) { Handle = CurrentHandle++, Name = STR_AssignVCA });
                BusesSetup = (BusesSetupObjIW)AddObject(new BusesSetupObjIW(this) { Handle = CurrentHandle++, Name = STR_BusesSetup, });
                TalkBackSetup = (TalkBackSetupObjIW)AddObject(new TalkBackSetupObjIW(this) { Handle = CurrentHandle++, Name = STR_TalkBackSetup });
                ChannelsSetup = (ChannelsSetupObjIW)AddObject(new ChannelsSetupObjIW(this) { Handle = CurrentHandle++, Name = STR_ChannelsSetup, });
                UserLayerSetup = (UserLayerObjWcs)AddObject(new UserLayerObjWcs(this) { Handle = CurrentHandle++, Name = STR_UserLayerSetup });
                SoloSafeSetup = (SoloSafeObjW)AddObject(new SoloSafeObjW(this) { Handle = CurrentHandle++, Name = STR_SoloSafeSetup });
                ChannelSelector = (ChannelSelectorObjW)AddObject(new ChannelSelectorObjW(this) { Handle = CurrentHandle++, Name = STR_ChannelsSelector });

                // These nine switches are kept in no field. They can be reached only through the
                // maps AddObject fills, by their names.
                AddObject(new TestSelectSwitchObj(this) { Handle = CurrentHandle++, Name = STR_BusA_LMode });
                AddObject(new TestSelectSwitchObj(this) { Handle = CurrentHandle++, Name = STR_BusA_RMode });
                AddObject(new TestSelectSwitchObj(this) { Handle = CurrentHandle++, Name = STR_BusB_LMode });
                AddObject(new TestSelectSwitchObj(this) { Handle = CurrentHandle++, Name = STR_BusB_RMode });
                AddObject(new TestSelectSwitchObj(this) { Handle = CurrentHandle++, Name = STR_BusC_LMode });
                AddObject(new TestSelectSwitchObj(this) { Handle = CurrentHandle++, Name = STR_BusC_RMode });
                AddObject(new TestSelectSwitchObj(this) { Handle = CurrentHandle++, Name = STR_BusA_Stereo });
                AddObject(new TestSelectSwitchObj(this) { Handle = CurrentHandle++, Name = STR_BusB_Stereo });
                AddObject(new TestSelectSwitchObj(this) { Handle = CurrentHandle++, Name = STR_BusC_Stereo });
                PowerControl = (PowerControlObj)AddObject(new PowerControlObj(this) { Handle = CurrentHandle++, Name = "Power Control" });
                //
                CreateExtraSurfaceObjects();

                Console.WriteLine("continued...");
            }
            catch (Exception ex)
            {
                Logger.Write("CenterSurface Error in CreateSurfaceObjects");
                Logger.Write(ex.ToString(), MelriRa.Properties.ClassSettings.Default.ProcessName);
                BaseObject.dumpStack();
            }
        }

        /// <summary>
        /// Delegates to CueController, which is assigned in CreateSurfaceObjects, so this needs
        /// that method to have run first.
        /// </summary>
        public void DisplayActiveShow()
        {
            CueController.DisplayActiveShow();
        }

        /// <summary>
        /// This method should only be called whenever you need to reset the cue page, such as when
        /// a new active show is selected.  It will reset the cue page and make the active show have
        /// focus.
        /// </summary>
        public void DisplayActiveShowCueWindow()
        {
            CueController.DisplayActiveShowCueWindow();
        }
        #endregion PUBLIC METHOD BLOCK

        #region OVERRIDE METHOD BLOCK
        /// <summary>
        /// Sends a one-byte payload holding zero as a command with the HardwareSwitchUpdate
        /// state-variable ID. The surface server is both source and destination, and the target is
        /// the automation controller's CentreTouchScreenHandle. The message goes out through
        /// DM.SendMessage rather than DmSendMessage.
        /// </summary>
        public void UpdateHWSwitches()
        {
            var dm = new byte[1];
            dm[0] = 0;
            DataMsg msg = new DataMsg
            {
                DataBlock = dm,
                MessageType = Message.eMsgType.CmndDataMsg,
                DestServerID = Message.eServerIDs.SurfaceServer,
                SourceServerID = Message.eServerIDs.SurfaceServer,
                DestHandle = DM.AutomationController.CentreTouchScreenHandle,
                SvParamID = (ushort)StateVariableIDs.CentreSurfaceDeviceIDs.HardwareSwitchUpdate
            };
            DM.SendMessage(msg);
        }

        /// <summary>
        /// This method replaces DmSendMessage for all the messages comming from the a subsystem through the client server.
        /// </summary>
        /// <param name="mess"></param>
        /// <returns></returns>
        public override int DmSendMessage(Message mess)
        {
            //special case to handle messages comming from the surface to the surface
            try
            {
                // A message addressed to this device's own server is handed straight to the object
                // registered under its DestHandle, skipping the client server, and 0 is returned.
                // Every other message returns whatever SendClientMessage returns. Any exception is
                // logged and 0 is returned.
                if (mess.DestServerID == DeviceServerID)
                {
                    ObjectHandleMap.TryGetValue(mess.DestHandle, out var o);
                    o.EntryPointMessage(mess);
                    return 0;
                }
                return ClientServer.SendClientMessage(mess);
            }
            catch (Exception ex)
            {
                Logger.Write(ex.ToString(), MelriRa.Properties.ClassSettings.Default.ProcessName);
                BaseObject.dumpStack();
            }

            return 0;
        }

        public void DownPressed()
        {
            CueController.SelectNextCue();
        }

        /// <summary>
        /// A message for some other handle is first passed to that object and then also to the base
        /// handler. A handle with no registered object drops the message. Both paths return 0
        /// without decoding anything here.
        /// </summary>
        public override ushort EntryPointMessage(Message message)
        {
            if (message.DestHandle != Handle)
            {
                ObjectHandleMap.TryGetValue(message.DestHandle, out var o);

                //another special case for messages that pass through from server
                o?.EntryPointMessage(message);
                if (o != null) { base.EntryPointMessage(message); }
                return 0;
            }
            try
            {
                // SvParamID is cast straight to the centre-surface enum. An ID with no state
                // variable makes GetSV return nothing, and the failure from that surfaces in the
                // catch below.
                var svID = (StateVariableIDs.CentreSurfaceDeviceIDs)message.SvParamID;

                switch (message.MessageType)
                {
                    case Message.eMsgType.CmndDataMsg:
                        // Decoding runs even while the surface is locked, so stored state keeps
                        // tracking incoming values. Only the handler dispatch below is gated on
                        // SurfaceLocked. The lock log line runs after decoding, so it shows
                        // SurfaceLocked as it reads once this message has been applied.
                        DecodeMessage(message, GetSV(svID));
                        if (svID == StateVariableIDs.CentreSurfaceDeviceIDs.CmdLockSurface)
                            Logger.Write($"CommandLockSurface = '{SurfaceLocked}'");

                        if (svID == StateVariableIDs.CentreSurfaceDeviceIDs.ModifierKeys)
                        {
                            Console.WriteLine("HERE");

                        }


                        if (!SurfaceLocked)
                        {
                            // An ID with no entry in svFunctionMap leaves handler null and nothing
                            // runs. When a handler exists, it is marshalled through
                            // ExecuteOnDispatcherThread, because handlers may touch WPF controls.
                            svFunctionMap.TryGetValue(svID, out var handler);
                            if (handler != null)
                            {
                                ExecuteOnDispatcherThread(() => handler(message));
                            }
                        }
                        break;
                    // Same decode-then-dispatch path as a command message, without the lock
                    // logging.
                    case Message.eMsgType.SetMsg:
                        DecodeMessage(message, GetSV(svID));
                        if (!SurfaceLocked)
                        {
                            svFunctionMap.TryGetValue(svID, out var handler);
                            if (handler != null)
                            {
                                ExecuteOnDispatcherThread(() => handler(message));
                            }
                        }
                        break;
                    // Links the surface state variable named in the message to an audio-side state
                    // variable, handle and server. An unknown surface ID gives null, and the
                    // subscription is skipped through the null-conditional call.
                    case Message.eMsgType.SurfaceMonSubscribe:
                        var audStateMsg = (SurfaceSubscriptionMsg)message;
                        var sdm2 = GetSV((StateVariableIDs.CentreSurfaceDeviceIDs)audStateMsg.SurfaceSubscriberSvID);
                        sdm2?.SubscribeTo(audStateMsg.AudioSubscriberSvID, audStateMsg.AudioSubscriberHandle, audStateMsg.AudioServerID);
                        break;
                    // Switch queries are accepted and ignored here.
                    case Message.eMsgType.GetSurfaceSwitch:
                        break;
                    default:
                        base.EntryPointMessage(message);
                        break;
                }
            }
            catch (Exception ex)
            {
                Logger.Write("Can't find SV in this SurfaceDm object", MelriRa.Properties.ClassSettings.Default.ProcessName);
                Logger.Write(ex.ToString(), MelriRa.Properties.ClassSettings.Default.ProcessName);
                BaseObject.dumpStack();
            }
            return 0;
        }

        /// <summary>
        /// Undoes an assignment in two steps. First it tells the audio channel, resolved by name,
        /// to stop feeding the control's status state variable. Then, if an event state variable
        /// was subscribed, it tells the surface control to stop sending to the audio handle. The
        /// control is looked up by name, so an unknown name fails on SrcObj.Handle and ends in the
        /// catch, which logs to the "General" category.
        /// </summary>
        public override void UnAssignControlToAudio(string SurfaceCtrlName, string AudioChannelName, ushort AudioSubscriberSvID,
            ushort SurfaceEventSvID, ushort SurfaceStatusSvID)
        {
            try
            {
                ObjectNameMap.TryGetValue(SurfaceCtrlName, out var SrcObj);

                AudioUnSubscribeMsg msg = new AudioUnSubscribeMsg()
                {
                    SrcHandle = Handle,
                    DestHandle = GetAudioHandle(AudioChannelName),
                    SourceServerID = DeviceServerID,
                    AudioSubscriberSvID = AudioSubscriberSvID,
                    SurfaceSubscriberSvID = SurfaceStatusSvID,
                    SurfaceSubscriberHandle = SrcObj.Handle
                };

                DmSendMessage(msg);

                // INT_NotSubscribed marks a control that never had an event subscription, so there
                // is no surface-side link to remove.
                if (SurfaceEventSvID != INT_NotSubscribed)
                {
                    SurfaceUnSubscribeMsg msg1 = new SurfaceUnSubscribeMsg
                    {
                        SrcHandle = Handle,
                        DestHandle = SrcObj.Handle,
                        SourceServerID = DeviceServerID,
                        DestServerID = DeviceServerID,
                        AudioSubscriberSvID = AudioSubscriberSvID,
                        SurfaceSubscriberSvID = SurfaceEventSvID,
                        SurfaceSubscriberHandle = GetAudioHandle(AudioChannelName)
                    };

                    // DestServerID equals DeviceServerID here, so DmSendMessage delivers this
                    // message locally to the control's EntryPointMessage.
                    DmSendMessage(msg1);
                }
            }
            catch (Exception e)
            {
                Logger.Write($"UnAssignment Error", "General");
                Logger.Write($"{e}", "General");
            }
        }
        #endregion OVERRIDE METHOD BLOCK

        /// <summary>
        /// The cue window is looked up by the active show's folder path held in
        /// EcoProp.ShowActiveLocation.
        /// </summary>
        public CueWindow GetActiveShowCueWindow()
        {
            return CueController.GetCueWindow(EcoProp.ShowActiveLocation);
        }

        public CueWindow GetCueWindow(string showFilePath)
        {
            return CueController.GetCueWindow(showFilePath);
        }

        /// <summary>
        /// The channel is used directly as an index into IPFaderArray, with no range check in this
        /// method.
        /// </summary>
        public AutoInputFaderObj GetIPFaderArray(int channel)
        {
            return AutomationController.IPFaderArray[channel];
        }

        public string GetStringValue(StateVariableIDs.CentreSurfaceDeviceIDs svID)
        {
            return SvMap.GetStringValue(svID);
        }
        public byte[] GetBlockValue(StateVariableIDs.CentreSurfaceDeviceIDs svID)
        {
            return SvMap.GetBlockValue(svID);
        }

        /// <summary>
        /// TryGetValue leaves sv at its default when the ID is unmapped, and that default is
        /// returned as is. EntryPointMessage relies on a null-conditional call for this case in its
        /// subscription branch.
        /// </summary>
        public virtual StateVars GetSV(StateVariableIDs.CentreSurfaceDeviceIDs svID)
        {
            SvMap.TryGetValue(svID, out var sv);
            return sv;
        }

        public byte GetSwitchValue(StateVariableIDs.CentreSurfaceDeviceIDs svID)
        {
            return svMap.GetSwitchValue(svID);
        }

        /// <summary>
        /// This tag-based overload is gated only by HardwareBootLocked, not by SurfaceLocked. An
        /// unknown tag is ignored. A named object that is not a SurfaceObject fails the cast, and
        /// the failure is logged.
        /// </summary>
        public override void HardwareEventFunction(string tagName, byte[] dataBlock, BaseObject.HardwareEventIds hardwareID)
        {
            //Discard input when locking out the hardware at boot up
            if (HardwareBootLocked) return;

            try
            {
                ObjectNameMap.TryGetValue(tagName, out var o);
                if (o != null) ((SurfaceObject)o).HardwareEvent(dataBlock, hardwareID);
            }
            catch (Exception ex)
            {
                Logger.Write($"Can't Find Hardware Object [{tagName}]", MelriRa.Properties.ClassSettings.Default.ProcessName);
                Logger.Write(ex.ToString(), MelriRa.Properties.ClassSettings.Default.ProcessName);
                BaseObject.dumpStack();
            }
        }

        /// <summary>
        /// Both lookups must succeed, from hardware ID to tag name and from tag name to object.
        /// Otherwise the event is dropped silently.
        /// </summary>
        public override void HardwareEventFunction(byte[] dataBlock, BaseObject.HardwareEventIds hardwareID)
        {
            //Discard input when locking out the hardware at boot up
            if (HardwareBootLocked) return;

            //Discard input when locking out the surface by command
            if (SurfaceLocked) return;

            try
            {
                if (HardwareEventMap.TryGetValue(hardwareID, out var tagName) &&
                    ObjectNameMap.TryGetValue(tagName, out var o))
                {
                    // VoiceCorrection, BassManagement and Compensation events are routed without
                    // being logged. Every other ID is logged with the current thread's name.
                    if (hardwareID != BaseObject.HardwareEventIds.VoiceCorrection &&
                        hardwareID != BaseObject.HardwareEventIds.BassManagement &&
                        hardwareID != BaseObject.HardwareEventIds.Compensation)
                        Logger.Write($"[{Thread.CurrentThread.Name}] HardwareEventFunction [{hardwareID}] Tag Name [{tagName}] Object[{o.Name}]");

                    if (hardwareID == BaseObject.HardwareEventIds.EndRackPower) Console.WriteLine("Power Switch");
                    ((SurfaceObject)o).HardwareEvent(dataBlock, hardwareID);
                }
            }
            catch (Exception ex)
            {
                Logger.Write($"Can't Find Hardware Object [{hardwareID}]", MelriRa.Properties.ClassSettings.Default.ProcessName);
                Logger.Write(ex.ToString(), MelriRa.Properties.ClassSettings.Default.ProcessName);
                BaseObject.dumpStack();
            }
        }

        /// <summary>
        /// The menu button on the Cue Page will public the show name
        /// list that contains the project and shows names from the active
        /// project.
        /// </summary>
        public void MenuPressed()
        {
            CueController.MenuPressed();
        }

        /// <summary>
        /// This recall method will check to see where it is being called from so that it
        /// can set the Preset Recall switch to be at the proper location on the Surface Page 1
        /// </summary>
        /// <param name="cueLocation"></param>
        /// <param name="replayScopeMask"></param>
        /// <param name="UpFadeTime"></param>
        /// <param name="DownFadeTime"></param>
        public void RecallCue(string cueLocation, ulong replayScopeMask, float UpFadeTime, float DownFadeTime,
            byte[] AutoFadeSelectedChannels, List<CueFilterSelection> FilterSelection)
        {
            // Recalls first, then resets the cue page, then reads ShowModel.SelectedCue.
            // CurrentCueName is therefore taken from the refreshed page. Dispatcher.Invoke blocks
            // until the title update has run on the UI thread.
            AutomationController.RecallCue(cueLocation, replayScopeMask, UpFadeTime, DownFadeTime, AutoFadeSelectedChannels, FilterSelection);
            DisplayActiveShowCueWindow();
            EcoProp.CurrentCueName = CueController.ShowModel.SelectedCue.Name;
            Dispatcher.Invoke(() => UpdateTitles(notifactionBar));
        }

        /// <summary>
        /// ProjectsList is not one of the IDs that SetStringValue mirrors, so this only updates the
        /// state variable. The selected project's show list is rebuilt from whatever
        /// ProjectListResult currently holds.
        /// </summary>
        public void RefreshProjectsAndShows()
        {
            SetStringValue(StateVariableIDs.CentreSurfaceDeviceIDs.ProjectsList, BuildProjectsList());
            UpdateActiveProjectShowsList();
            var projectName = GetStringValue(StateVariableIDs.CentreSurfaceDeviceIDs.ProjectListResult);
            UpdateProjectSelectedShowsList(projectName);
        }

        #region set methods
        public void SetPercentageValue(StateVariableIDs.CentreSurfaceDeviceIDs svID, float newDataValue)
        {
            SvMap.SetPercentageValue(svID, newDataValue);
        }

        public void SetGainValue(StateVariableIDs.CentreSurfaceDeviceIDs svID, float newDataValue)
        {
            SvMap.SetGainValue(svID, newDataValue);
        }

        /// <summary>
        /// The value is always stored. When updateEco is true, six specific IDs are also copied
        /// into the matching EcoProp property, and every other ID is only stored. Passing false
        /// stores without touching EcoProp. The input string is returned unchanged.
        /// </summary>
        public string SetStringValue(StateVariableIDs.CentreSurfaceDeviceIDs svID, string newDataValue, bool updateEco = true)
        {
            SvMap.SetStringValue(svID, newDataValue);
            if (updateEco)
            {
                switch (svID)
                {
                    case StateVariableIDs.CentreSurfaceDeviceIDs.ActiveProjectFolder://1
                        EcoProp.ProjectActiveLocation = newDataValue;
                        break;

                    case StateVariableIDs.CentreSurfaceDeviceIDs.ActiveProjectName://2
                        EcoProp.ProjectActiveName = newDataValue;
                        break;

                    case StateVariableIDs.CentreSurfaceDeviceIDs.CurrentActiveShowFolder://6
                        EcoProp.ShowActiveLocation = newDataValue;
                        break;

                    case StateVariableIDs.CentreSurfaceDeviceIDs.ActiveShowName://7
                        EcoProp.ShowActiveName = newDataValue;
                        break;

                    case StateVariableIDs.CentreSurfaceDeviceIDs.ActiveShowSelectedName://8
                        EcoProp.ShowSelectedName = newDataValue;
                        break;

                    case StateVariableIDs.CentreSurfaceDeviceIDs.CurrentCueFolder://9
                        EcoProp.CurrentCueLocation = newDataValue;//9
                        break;
                }
            }

            return newDataValue;
        }

        public void SetSwitchValue(StateVariableIDs.CentreSurfaceDeviceIDs svID, byte newDataValue)
        {
            SvMap.SetSwitchValue(svID, newDataValue);
        }
        public void SetBlockValue(StateVariableIDs.CentreSurfaceDeviceIDs svID, byte[] newDataValue)
        {
            SvMap.SetBlockValue(svID, newDataValue);
        }
        #endregion set methods
        /// <summary>
        /// Setup the message content coming from the external program
        /// so that the subsystem has the correct information to payCue
        /// the desired cue.
        /// </summary>
        /// <param name="str"></param>
        public void SetSystemControllerBusName(string str)
        {
            // Writes straight to the Data member of the system controller's BusName, which is
            // assigned in CreateSurfaceObjects.
            SystemController.BusName.Data = str;
        }
        public void SetSystemControllerChannelName(string str)
        {
            SystemController.ChannelName.Data = str;
        }

        /// <summary>
        ///Method to sotre a cue to file. This method is used by the Storebutton in CuePageControl.xmal as well as the CreateSnapShotButton in CueWindow.xaml
        /// </summary>
        /// <param name="saveType"></param>
        /// <param name="projectName"></param>
        /// <param name="showName"></param>
        /// <returns></returns>
        public bool StoreCue(StaticCueData.CueSaveType saveType, string projectName = null, string showName = null, bool UpdateCuePage = true)
        {
            // Resetting the cue page first is optional, so a caller can store without changing
            // what the page shows.
            if (UpdateCuePage)
            {
                DisplayActiveShowCueWindow();
            }

            string cueLocation;
            // A snapshot always uses the single SnapShotLocation, and every other save type uses
            // the current cue's folder. Clone on a string returns the same instance, so this
            // simply reads the current value.
            if (saveType == StaticCueData.CueSaveType.Snapshot)
            {
                cueLocation = (EcoProp.SnapShotLocation.Clone() as string);
            }
            else
            {
                cueLocation = (EcoProp.CurrentCueLocation.Clone() as string);
            }

            if (!string.IsNullOrEmpty(cueLocation))
                Logger.Write($"Updating Cue at location: {cueLocation}");

            // EcoProp.SaveCueEntry is a property and cannot be passed by ref. It is copied to a
            // local, passed by ref, and written back afterwards, so any change StoreCue makes
            // persists.
            var SaveCueEntry = EcoProp.SaveCueEntry;
            var update = AutomationController.StoreCue(saveType, cueLocation, ref SaveCueEntry, projectName, showName);
            EcoProp.SaveCueEntry = SaveCueEntry;

            return update;
        }

        /// <summary>
        /// Store the current show; there are 3 ways in which the store will work.
        /// The most common store method will be to simply update a cue (if you are in
        /// select cue mode).  The other two are to store the cue into a user specified
        /// user name (if the button labeled cue-cue-cue) is pressed before the current
        /// cue.  The last is to store a cue as a snap shot (if the button labeled Snap
        /// shot is pressed).  It is important to note that the snap shot method will
        /// only OVERWRITE the last snap shot; it will NOT create different named snap
        /// shot cues.
        /// </summary>
        public void StorePressed()
        {
            CueController.StorePressed();
        }

        /// <summary>
        /// This button is used to select the previous cue (cue-1)
        /// </summary>
        public void UpPressed()
        {
            CueController.SelectPreviousCue();
        }

        #region Private Method Block

        /// <summary>
        /// Lists the project folders as one comma-separated string. For example, with system
        /// directory C:\Windows\System32 it reads C:\ plus GalritraProjectsLocation, and folders A, B
        /// and C give "A,B,C". No folders or any failure gives an empty string.
        /// </summary>
        private static string BuildProjectsList()
        {
            var list = string.Empty;
            try
            {
                var dInfo = new DirectoryInfo(Path.Combine(new DirectoryInfo(Environment.SystemDirectory).Root.ToString(), EcoProp.GalritraProjectsLocation));
                var folders = dInfo.GetDirectories();
                // The counter puts a comma before every name except the first, so there is no
                // leading or trailing separator.
                var count = 0;
                foreach (var folder in folders)
                {
                    if (count != 0) list += ",";
                    list += folder.Name;
                    count++;
                }
            }
            catch (Exception ex)
            {
                Logger.Write($"Exception {ex}", EcoProp.ProcessName, 0, 0, TraceEventType.Critical);
                BaseObject.dumpStack();
            }
            return list;
        }

        /// <summary>
        /// Adds one File element per export file that matches GalritraExportFileMask, is not
        /// hidden, and has exactly the extension ".cpf" or ".csf" (a case-sensitive compare). Files
        /// whose SourcePlatform is null are skipped without affecting the result. A failure on one
        /// file is logged, marks the result false and moves on to the next file. A failure while
        /// listing the folder also returns false. True means no exception occurred.
        /// </summary>
        private static bool BuildUsbGalritraExportsList(DirectoryInfo folder, XElement element)
        {
            var status = true;

            try
            {
                var files = folder.GetFiles(UsbImportExport.GalritraExportFileMask)
                    .Where(f => (f.Attributes & FileAttributes.Hidden) == 0 &&
                                ((f.Extension == ".cpf") || (f.Extension == ".csf")));

                foreach (var fileInfo in files)
                {
                    try
                    {
                        var name = Path.GetFileNameWithoutExtension(fileInfo.Name);
                        // Strips the extension from the full path, for example "D:\exp\show1.cpf"
                        // becomes "D:\exp\show1". The Has* checks then look for companion data
                        // alongside that base path.
                        var root = fileInfo.FullName.Substring(0, fileInfo.FullName.Length - fileInfo.Extension.Length);
                        var hasSettingsLibrary = UsbImportExport.HasSettingsLibrary(root);
                        var hasProjectSettings = UsbImportExport.HasProjectSettings(root);
                        var hasUserDefLayers = UsbImportExport.HasUserDefLayers(root);
                        var hasRackRouting = UsbImportExport.HasSlaveRackRouting(root);

                        string sourcePlatform = null;
                        // Reads of SourcePlatform are serialised on ExportFileLock, so only one
                        // thread at a time reads a file's source platform through this code.
                        lock (ExportFileLock)
                        {
                            sourcePlatform = UsbImportExport.SourcePlatform(fileInfo.FullName);
                        }

                        if (sourcePlatform != null)
                        {
                            element.Add(new XElement("File",
                                new XAttribute("Name", name),
                                new XAttribute("Path", fileInfo.FullName),
                                new XAttribute("HasSettingsLib", hasSettingsLibrary.ToString()),
                                new XAttribute("HasProjectSettings", hasProjectSettings.ToString()),
                                new XAttribute("HasUserDefLayers", hasUserDefLayers.ToString()),
                                new XAttribute("SourcePlatform", sourcePlatform != string.Empty ? sourcePlatform : "")));
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.Write("READING EXPORT FILES FROM USB DEVICE");
                        Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.", MethodBase.GetCurrentMethod().Name, ExceptionHelper.GetExceptionLine(ex), ex.ToString()));
                        status = false;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.", MethodBase.GetCurrentMethod().Name, ExceptionHelper.GetExceptionLine(ex), ex.ToString()));
                status = false;
            }
            return status;
        }

        /// <summary>
        /// This method will use the show folder path to find the first cue in the show;
        /// for the select show, the first cue will be the configuration cue.  If that
        /// is the case (the cue has configuration), then the second cue located in the show will be
        /// used as the first cue so that there is a valid Active Show.
        /// </summary>
        /// <param name="showFolderPath"></param>
        /// <returns></returns>
        private static string GetFirstCueLocation(string showFolderPath)
        {
            // Finds subfolders matching STR_Settings. If the first match is named
            // EcoProp.ConfigurationCue, the second match's path is returned instead. No match, or
            // any exception, returns an empty string; exceptions are also logged.
            try
            {
                var folder = new DirectoryInfo(showFolderPath);
                var cueArray = folder.GetDirectories(STR_Settings);
                if (cueArray.Length > 0)
                    return cueArray[0].Name != EcoProp.ConfigurationCue ? cueArray[0].FullName : cueArray[1].FullName;
            }
            catch (Exception ex)
            {
                Logger.Write($"Exception {ex}", EcoProp.ProcessName, 0, 0, TraceEventType.Critical);
                BaseObject.dumpStack();
            }

            return string.Empty;
        }

        /// <summary>
        /// Counts both files and subfolders. Any() stops at the first entry, so a large folder is
        /// not fully listed.
        /// </summary>
        public static bool IsDirectoryEmpty(string path)
        {
            return !Directory.EnumerateFileSystemEntries(path).Any();
        }

        /// <summary>
        /// Compares major and then minor version only; build and revision are ignored. For example,
        /// with an assembly at 3.2, a file at 3.4 is refused, a file at 2.9 is accepted, and a file
        /// at 3.2 is accepted.
        /// </summary>
        private static bool OkToImport(Version fileVer)
        {
            var asmVer = Assembly.GetExecutingAssembly().GetName().Version;
            if (asmVer.Major < fileVer.Major) return false;
            if (asmVer.Major > fileVer.Major) return true;
            if (asmVer.Minor < fileVer.Minor) return false;
            if (asmVer.Minor > fileVer.Minor) return true;
            return true;
        }

        /// <summary>
        /// Splits on '/' and drops the last segment. The second-to-last segment is appended as is,
        /// and each earlier segment is folded in through STR_Format. For "a/b/c", "a" is folded
        /// with the empty start and then "b" is appended. A path with no '/' returns an empty
        /// string.
        /// </summary>
        private static string RemoveLastNode(string xPath)
        {
            var nodes = xPath.Split('/');
            var xPathRt = string.Empty;
            for (var i = 0; i < nodes.Length - 1; i++)
            {
                if (i == nodes.Length - 2)
                    xPathRt += nodes[i];
                else
                    xPathRt = string.Format(STR_Format, xPathRt, nodes[i]);
            }

            return xPathRt;
        }
        #endregion Private method block
    }
}
