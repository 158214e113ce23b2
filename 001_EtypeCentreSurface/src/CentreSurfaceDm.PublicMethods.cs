/* CentreSurfaceDM.cs  SurfaceDevice functions for the centre Surface
 *
 * GalritraSurface is the hardware interface to the CAD.
 * Its purpose is to control soft pots, switches and encoders.
 *
 * Galritra Surface also houses middleware logic, specifically the Cue window and Automation Controller
 *
 */

#region Using Directives
using Galritra.Data;
using Galritra.Messages;

using SharedResources;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Threading;
using System.Collections.Concurrent;
using Galritra.Objects;
using Galritra.Objects.StateVariablesIds;
using MelriRa.Properties;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using LorroFen;
using LorroFen.Model;
using System.Xml.Linq;
using SharedUserControls;

#endregion

namespace Etype_CentreSurface
{
  public partial class CentreSurfaceDm : Galritra.SurfaceDevice
  {
    /// <summary>
    /// Runs surface start-up on its own named thread, so this returns as soon as GoStartupThread
    /// has been started rather than when start-up is done. An exception from creating or starting
    /// the thread is logged with a stack dump and not rethrown. An exception thrown inside
    /// GoStartupThread happens on the new thread and is not caught here.
    /// </summary>
    public override void AudioRackRunnin()
    {
      try
      {
        //Initialise the Galritra Surface Objects
        startupThread = new Thread(GoStartupThread) { Name = STR_SurfaceStartupThread };
        startupThread.Start();
      }
      catch (Exception e)
      {
        Logger.Write("Startup Thread Error", ClassSettings.Default.ProcessName);
        Logger.Write(e.ToString(), ClassSettings.Default.ProcessName);
        Galritra.Objects.BaseObject.dumpStack();
      }
    }
    /// <summary>
    /// Starts the surface objects (AudioRackRunnin's startup thread) when they have not been
    /// started yet; a key pressed before that (AutomationCtrlObj's number pad) calls it.
    /// </summary>
    public void start()
    {
      // startupThread is assigned inside AudioRackRunnin before the thread starts, so after the
      // first call this finds it non-null and does nothing; repeated key presses cannot start a
      // second startup thread.
      if (startupThread == null) AudioRackRunnin();
    }
    /// <summary>
    /// Create a Surface Button
    /// </summary>
    public SwitchObj CreateSurfaceButton(string switchName, SwitchDrv.SwitchColours offColour, SwitchDrv.SwitchColours onColour, BaseObject.MonitorSwitchRef switchRef, EcoWpfButton button, SwitchObj.SwitchModes mode = 0)
    {
      SwitchObj surfButton;

      // The handle comes from CurrentHandle, which is then incremented, so each button gets the
      // next free handle in creation order.
      surfButton = SwitchObj.Factory(this, CurrentHandle++, switchName);
      surfButton.SetOffOnColours(offColour, onColour); // set the colours
      // The mode parameter defaults to 0 and is passed to the switch as a single byte.
      surfButton.setSwitchMode((byte)mode);     // set the mode (momentary, toggling, etc)
      // add hardware drivers (in red, green, amber order)
      surfButton.AddDriverFunction(2, new SwitchDrv(this, switchRef));

      // Add the Windows Object to the Map (appears on the screen)
      surfButton.WindObjMap.Add(2, button);

      // The button is registered under both its handle and its name: DmSendMessage and
      // EntryPointMessage find objects by handle, while both HardwareEventFunction overloads find
      // them by tag name, so leaving out either map makes it unreachable by that route.
      ObjectHandleMap.Add(surfButton.Handle, (Galritra.Objects.BaseObject)surfButton);
      ObjectNameMap.Add(surfButton.Name, (Galritra.Objects.BaseObject)surfButton);

      return surfButton;
    }

    /// <summary>
    /// Create the objects to manager the Controller Surface
    /// </summary>
    public void CreateSurfaceObjects()
    {
      //set the name and handle
      Handle = CurrentHandle++;
      // The device takes the next handle before any child object, so it is numbered ahead of the
      // controllers created below.
      Name = CentreSurfaceName;

      // Registering the device under its own handle lets messages whose DestHandle equals Handle
      // reach the switch in EntryPointMessage rather than being forwarded to a child.
      ObjectHandleMap.Add(Handle, (Galritra.Objects.BaseObject)this);
      ObjectNameMap.Add(Name, (Galritra.Objects.BaseObject)this);


      try
      {
        // Each controller takes the next CurrentHandle in turn, so the order of these statements
        // fixes every handle value; inserting or moving a line renumbers all the objects after it.
        // Each AddObject result is cast back to its concrete type and kept in a field for later
        // calls such as CueController and AutomationController.
        CueController = (CueObj)AddObject(CueObj.Create(this, CurrentHandle++, STR_CueCtrl));

        AutomationController = (AutomationCtrlObj)AddObject(new AutomationCtrlObj(this) { Handle = CurrentHandle++, Name = STR_AutomationCtrl });

        muteGroupController = (MuteGrpControllerObj)AddObject(new MuteGrpControllerObj(this) { Handle = CurrentHandle++, Name = STR_MuteGrpCtrl });

        gpioController = (GPIOObj)AddObject(new GPIOObj(this) { Handle = CurrentHandle++, Name = STR_GPIOCtrl });

        settingsLibObj = (SettingsLibObj)AddObject(new SettingsLibObj(this) { Handle = CurrentHandle++, Name = STR_SettingsLibObj });

        vcaGroupController = (VcaControllerObj)AddObject(new VcaControllerObj(this) { Handle = CurrentHandle++, Name = STR_VcaGrpCtrl });

        cueRippleObj = (CueRippleObject)AddObject(new CueRippleObject(this) { Handle = CurrentHandle++, Name = STR_CueRippleObj });

        DelayGroupGroupController = (DelaygroupControllerObj)AddObject(new DelaygroupControllerObj(this) { Handle = CurrentHandle++, Name = STR_DG_GrpCtrl });

        SystemController = (SystemControllerObj)AddObject(new SystemControllerObj(this) { Handle = CurrentHandle++, Name = STR_SystemCtrl });

        monitorController = (MonitorObj)AddObject(new MonitorObj(this) { Handle = CurrentHandle++, Name = STR_MonitorCtrl });

        // Info Windows
        AssignVCA = (EcoIndependentWindows.AssignVCAObjIW)AddObject(new EcoIndependentWindows.AssignVCAObjIW(this) { Handle = CurrentHandle++, Name = STR_AssignVCA });

        // The info-window objects follow the same pattern: next handle, fixed name, added through
        // AddObject and kept in a field.
        BusesSetup = (EcoIndependentWindows.BusesSetupObjIW)AddObject(new EcoIndependentWindows.BusesSetupObjIW(this) {Handle = CurrentHandle++, Name = STR_BusesSetup});

        TalkBackSetup = (EcoIndependentWindows.TalkBackSetupObjIW)AddObject(new EcoIndependentWindows.TalkBackSetupObjIW(this) {Handle = CurrentHandle++, Name = STR_TalkBackSetup});

        ChannelsSetup = (EcoIndependentWindows.ChannelsSetupObjIW)AddObject(new EcoIndependentWindows.ChannelsSetupObjIW(this) { Handle = CurrentHandle++, Name = STR_ChannelsSetup });

        UserLayerSetup = (EcoIndependentWindows.UserLayerObjWcs)AddObject(new EcoIndependentWindows.UserLayerObjWcs(this) {Handle = CurrentHandle++, Name = STR_UserLayerSetup});

        SoloSafeSetup = (EcoIndependentWindows.SoloSafeObjW)AddObject(new EcoIndependentWindows.SoloSafeObjW(this) {Handle = CurrentHandle++, Name = STR_SoloSafeSetup});

        ChannelSelector = (EcoIndependentWindows.ChannelSelectorObjW)AddObject(new EcoIndependentWindows.ChannelSelectorObjW(this) {Handle = CurrentHandle++, Name = STR_ChannelsSelector});

        // Dummy SelectSwitchObj used for automation...
        AddObject(new TestSelectSwitchObj(this) { Handle = CurrentHandle++, Name = STR_BusA_LMode });
        // These objects are added without being stored in a field, so they can only be reached
        // through the handle and name maps, by the STR_Bus names.
        AddObject(new TestSelectSwitchObj(this) { Handle = CurrentHandle++, Name = STR_BusA_RMode });
        AddObject(new TestSelectSwitchObj(this) { Handle = CurrentHandle++, Name = STR_BusB_LMode });
        AddObject(new TestSelectSwitchObj(this) { Handle = CurrentHandle++, Name = STR_BusB_RMode });
        AddObject(new TestSelectSwitchObj(this) { Handle = CurrentHandle++, Name = STR_BusC_LMode });
        AddObject(new TestSelectSwitchObj(this) { Handle = CurrentHandle++, Name = STR_BusC_RMode });
        AddObject(new TestSelectSwitchObj(this) { Handle = CurrentHandle++, Name = STR_BusA_Stereo });
        AddObject(new TestSelectSwitchObj(this) { Handle = CurrentHandle++, Name = STR_BusB_Stereo });
        AddObject(new TestSelectSwitchObj(this) { Handle = CurrentHandle++, Name = STR_BusC_Stereo });

        // Unlike the others, this object's name is a string literal rather than a named constant.
        PowerControl = (PowerControlObj)AddObject(new PowerControlObj(this) { Handle = CurrentHandle++, Name = "Power Control" });

        // Extra Test Surface Objects
        CreateExtraSurfaceObjects();

        // This is reached only when every object above was created without an exception.
        Console.WriteLine("continued...");
      }
      catch (Exception  e)
      {
        // An exception part way through leaves the objects created so far registered, while the
        // later fields stay unassigned.
        Logger.Write("CenterSurface Error in CreateSurfaceObjects");
        Logger.Write(e.ToString(), ClassSettings.Default.ProcessName);
        Galritra.Objects.BaseObject.dumpStack();
      }
    }

    /// <summary>
    /// Display the active show in the Cue Window.
    /// </summary>
    public void DisplayActiveShow()
    {
      // Delegates to the cue controller, so it requires CreateSurfaceObjects to have set
      // CueController first.
      CueController.DisplayActiveShow();
    }

    /// <summary>
    /// Display the active show in the Cue Window.
    /// </summary>
    public void DisplayActiveShowCueWindow()
    {
      CueController.DisplayActiveShowCueWindow();
    }

    public void UpdateHWSwitches()
    {
      // Builds a one-byte zero data block whose source and destination are both the command
      // surface server. It is addressed to the automation controller's centre touch screen handle
      // and tagged as an automation hardware event.
      DataMsg dataMessage = new DataMsg() { DataBlock = new byte[] { 0 }, MessageType = Message.eMsgType.e_DM_HW_SWITCH_EVENT, 
         DestServerID = Message.eServerIDs.e_Fms_Command_Surface, SourceServerID = Message.eServerIDs.e_Fms_Command_Surface,
         DestHandle = ((CentreSurfaceDm)(DM)).AutomationController.CentreTouchScreenHandle, SvParamID = (ushort)Message.eHardwareEventIds.e_HIDHW_AUTOMATION_EVENT};
      // Sending goes through DM, the device object that DmSendMessage uses for delivery.
      DM.SendMessage(dataMessage);
    }

    public override int DmSendMessage(Message mess)
    {
      BaseObject destObject;

      try
      {
        // Messages for this device's server are delivered directly to the object found by handle
        // and return 0. A handle missing from the map leaves destObject null, so the call throws
        // and ends in the catch, which logs and also returns 0. Every other message goes to
        // ClientServer, whose result is returned.
        if (mess.DestServerID == DeviceServerID)
        {
          ObjectHandleMap.TryGetValue(mess.DestHandle, out destObject);
          destObject.EntryPointMessage(mess);
          return (0);
        }
        return (ClientServer.SendClientMessage(mess));
      }
      catch (Exception e)
      {
        Logger.Write(e.ToString(), ClassSettings.Default.ProcessName);
        Galritra.Objects.BaseObject.dumpStack();
      }
      return (0);
    }

    public void DownPressed()
    {
      // Down moves to the next cue and UpPressed moves to the previous one.
      CueController.SelectNextCue();
    }

    /// <summary>
    /// Entry Point for incoming messages
    /// </summary>
    public override ushort EntryPointMessage(Message message)
    {
      // A message for another handle is passed to that object. Only when the object exists is the
      // message then also handed to the base class. An unknown handle is dropped and 0 is
      // returned.
      if (message.DestHandle != Handle)
      {
        BaseObject Object;
        ObjectHandleMap.TryGetValue(message.DestHandle, out Object);

        Object?.EntryPointMessage(message);
        if (Object != null)
        {
          base.EntryPointMessage(message);
        }
        return (0);
      }
      try
      {
        switch (message.MessageType)
        {
          // Switch data is first decoded into the matching state variable, so the handlers below
          // read the new value.
          case Message.eMsgType.e_DM_HW_SVITCH_DATA:
            // Get the ID for the Command
            Galritra.Objects.StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs svID = (Galritra.Objects.StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs)message.SvParamID;
            // Decode The Message to Its SV ID
            DecodeMessage(message, GetSV(svID));

            // The lock flag is updated before the lock check below. Locking (value 1) therefore
            // suppresses even the lock switch's own handler, while unlocking (value 0) clears the
            // flag first, so that handler runs.
            if (svID == StateVariableIDs.CentreSurfaceDeviceIDs.CentreLockSurface)
            {
              SurfaceLocked = Convert.ToBoolean(GetSwitchValue(svID));
              Logger.Write($"CommandLockSurface = '{SurfaceLocked}'");
            }

            if (svID == StateVariableIDs.CentreSurfaceDeviceIDs.QNET_MONITOR_LEVEL)
              Console.WriteLine("HERE");
            // DM Handler
            if (!SurfaceLocked)
            {
              // Only an SV with a non-null registered handler does anything more; the rest are
              // only decoded.
              if (svFunctionMap.TryGetValue(svID, out var handler))
              {
                if (handler != null)
                {
                  // The handler runs through ExecuteOnDispatcherThread rather than on the thread
                  // that delivered the message. It receives CurrentHandle, the counter value at
                  // that moment, as its first argument.
                  ExecuteOnDispatcherThread(() =>
                  {
                    handler(CurrentHandle, new EventArgs.SvEventArgs(svID));
                  });
                }
              }
            }
            break;
          // State messages are decoded and dispatched like switch data but never change
          // SurfaceLocked.
          case Message.eMsgType.e_DM_HW_SVITCH_STATE:
            StateVariableIDs.CentreSurfaceDeviceIDs smsvID = (StateVariableIDs.CentreSurfaceDeviceIDs)message.SvParamID;
            DecodeMessage(message, GetSV(smsvID));

            if (!SurfaceLocked)
            {
              if (svFunctionMap.TryGetValue(smsvID, out var handler))
              {
                if (handler != null)
                {
                  ExecuteOnDispatcherThread(() =>
                  {
                    handler(CurrentHandle, new EventArgs.SvEventArgs(smsvID));
                  });
                }
              }
            }
            break;
          // The message is cast to SurfaceSubscriptionMsg, so a different message type with this
          // ID throws into the catch below. The surface SV is then subscribed to the audio SV,
          // handle and server carried in the message.
          case Message.eMsgType.e_DM_HW_SUBSCRIBE_TO:
            // Create the subscription destails
            SurfaceSubscriptionMsg subscriptionDetails = (SurfaceSubscriptionMsg)message;

            // Get the StateVar object for the device object
            StateVars subscribeStateVar = GetSV((StateVariableIDs.CentreSurfaceDeviceIDs)subscriptionDetails.SurfaceSubscriberSvID);

            //  Subscribe to the data
            subscribeStateVar.SubscribeTo(subscriptionDetails.AudioSubscriberSvID, subscriptionDetails.AudioSubscriberHandle, subscriptionDetails.AudioServerID, false);
            break;
          // Timer messages are accepted and ignored here.
          case Message.eMsgType.e_DM_HW_TIMER:
            break;
          // Any other message type falls back to the base class handling.
          default:
            base.EntryPointMessage(message);
            break;
        }
      }
      catch (Exception e)
      {
        // Every exception in the switch is logged with this text, including one caused by GetSV
        // returning null for an unknown SV ID.
        Logger.Write("Can't find SV in this SurfaceDm object", ClassSettings.Default.ProcessName);
        Logger.Write(e.ToString(), ClassSettings.Default.ProcessName);
        Galritra.Objects.BaseObject.dumpStack();
      }
      return (0);
    }

    public override void UnAssignControlToAudio(string SurfaceCtrlName, string AudioChannelName, ushort AudioSubscriberSvID,
        ushort SurfaceEventSvID, ushort SurfaceStatusSvID)
    {
      try
      {
        BaseObject surfaceCtrl;
        // An unknown control name leaves surfaceCtrl null, so surfaceCtrl.Handle throws and the
        // catch logs it before any message is sent.
        ObjectNameMap.TryGetValue(SurfaceCtrlName, out surfaceCtrl);

        // The first message asks the audio channel, found by name, to stop feeding the surface
        // control's status SV.
        AudioUnSubscribeMsg subscriberMessage = new AudioUnSubscribeMsg();
        subscriberMessage.SrcHandle = Handle;
        subscriberMessage.DestHandle = GetAudioHandle(AudioChannelName);
        subscriberMessage.SourceServerID = DeviceServerID;
        subscriberMessage.AudioSubscriberSvID = AudioSubscriberSvID;
        subscriberMessage.SurfaceSubscriberSvID = SurfaceStatusSvID;
        subscriberMessage.SurfaceSubscriberHandle = surfaceCtrl.Handle;
        DmSendMessage(subscriberMessage);

        // The second message is sent only when the surface event SV was subscribed. It is
        // addressed to the control on this device's server, so DmSendMessage delivers it locally.
        if (!(SurfaceEventSvID == INT_NotSubscribed))
        {
          SurfaceUnSubscribeMsg surfSubscriberMessage = new SurfaceUnSubscribeMsg();
          surfSubscriberMessage.SrcHandle = Handle;
          surfSubscriberMessage.DestHandle = surfaceCtrl.Handle;
          surfSubscriberMessage.SourceServerID = DeviceServerID;
          surfSubscriberMessage.DestServerID = DeviceServerID;
          surfSubscriberMessage.AudioSubscriberSvID = AudioSubscriberSvID;
          surfSubscriberMessage.SurfaceSubscriberSvID = SurfaceEventSvID;
          surfSubscriberMessage.SurfaceSubscriberHandle = GetAudioHandle(AudioChannelName);
          DmSendMessage(surfSubscriberMessage);
        }
      }
      catch (Exception e)
      {
        Logger.Write($"UnAssignment Error", "General");
        Logger.Write($"{e}", "General");
      }
    }

    public CueWindow GetActiveShowCueWindow()
    {
      // The active show is located by the path held in EcoProp.ShowActiveLocation.
      return CueController.GetCueWindow(EcoProp.ShowActiveLocation);
    }

    public CueWindow GetCueWindow(string showFilePath)
    {
      return CueController.GetCueWindow(showFilePath);
    }

    /// <summary>
    /// GetIPFaderArray
    /// </summary>
    public AutoInputFaderObj GetIPFaderArray(int channel)
    {
      // channel is used directly as the index into the automation controller's input fader array.
      return AutomationController.IPFaderArray[channel];
    }

    public string GetStringValue(StateVariableIDs.CentreSurfaceDeviceIDs svID)
    {
      // These getters and setters pass straight through to the SV map with the same ID.
      return (SvMap.GetStringValue(svID));
    }

    public byte[] GetBlockValue(StateVariableIDs.CentreSurfaceDeviceIDs svID)
    {
      return (SvMap.GetBlockValue(svID));
    }

    /// <summary>
    /// Return a SV object 
    /// </summary>
    public virtual StateVars GetSV(StateVariableIDs.CentreSurfaceDeviceIDs svID)
    {
      // An unknown ID is logged and null is returned, so callers must cope with a null state
      // variable.
      SvMap.TryGetValue(svID, out var sv);
      if (sv == null)
      {
        Logger.Write($"Can't find SV ", ClassSettings.Default.ProcessName);
      }
      return (sv);
    }

    /// <summary>
    /// GetSwitchValue
    /// </summary>
    public byte GetSwitchValue(StateVariableIDs.CentreSurfaceDeviceIDs svID)
    {
      return (svMap.GetSwitchValue(svID));
    }

    /// <summary>
    /// Hardware Event Function for Boolean Switches
    /// </summary>
    public override void HardwareEventFunction(string tagName, byte[] dataBlock, Galritra.Objects.BaseObject.HardwareEventIds hardwareID)
    {
      // Events are ignored while the hardware boot lock is set. This overload does not check
      // SurfaceLocked, unlike the one below.
      if (HardwareBootLocked == true)
      {
        return;
      }
      try
      {
        BaseObject Object;
        // The tag name is looked up directly in the name map; unknown tags are ignored without
        // logging.
        ObjectNameMap.TryGetValue(tagName, out Object);
        if (Object != null)
        {
          // An object that is not a SurfaceObject fails this cast and is reported through the
          // catch as a missing hardware object.
          SurfaceObject so = (SurfaceObject)Object;
          so.HardwareEvent(dataBlock, hardwareID);
        }
      }
      catch (Exception e)
      {
        Logger.Write($"Can't Find Hardware Object [{tagName}]", ClassSettings.Default.ProcessName);
        Logger.Write(e.ToString(), ClassSettings.Default.ProcessName);
        Galritra.Objects.BaseObject.dumpStack();
      }
    }

    /// <summary>
    /// Hardware Event Function for SoftPots, switches and Encoders
    /// </summary>
    public override void HardwareEventFunction(byte[] dataBlock,
        Galritra.Objects.BaseObject.HardwareEventIds hardwareID)
    {
      // Both the boot lock and the surface lock drop the event before any lookup.
      if (HardwareBootLocked == true)
      {
        return;
      }

      // The surface can be locked by a CDCBusMaster
      if (SurfaceLocked == true)
      {
        return;
      }
      try
      {
        string tagName;
        // The object is found in two steps, from hardware ID to tag name through HardwareEventMap
        // and then from tag name to object; a miss at either step ignores the event silently.
        if (HardwareEventMap.TryGetValue(hardwareID, out tagName))
        {
          BaseObject Object;
          if (ObjectNameMap.TryGetValue(tagName, out Object))
          {
            switch (hardwareID)
            {
              // Cue, GPIO and decoder events are not logged. Every other event writes a line with
              // the thread name, hardware ID, tag and object name.
              case HardwareEventIds.e_HIDHW_CUE_UINT8_DATA:
              case HardwareEventIds.e_HIDHW_GPIO_INT32_DATA:
              case HardwareEventIds.e_HIDHW_UINT8_DECODER_DATA:
                break;
              default:
                Logger.Write(
                            $"[{Thread.CurrentThread.Name}] HardwareEventFunction [{hardwareID}] Tag Name [{tagName}] Object[{Object.Name}]");
                break;
            }

            if (hardwareID == HardwareEventIds.e_HIDHW_UINT8_POWER_BUTTON_DATA)
            {
              Console.WriteLine("Power Switch");
            }

            // Call the appropriate hardware event
            SurfaceObject so = (SurfaceObject)Object;
            so.HardwareEvent(dataBlock, hardwareID);
          }
        }
      }
      catch (Exception e)
      {
        Logger.Write($"Can't Find Hardware Object [{hardwareID}]", ClassSettings.Default.ProcessName);
        Logger.Write(e.ToString(), ClassSettings.Default.ProcessName);
        Galritra.Objects.BaseObject.dumpStack();
      }
    }

    public void MenuPressed()
    {
      CueController.MenuPressed();
    }

    /// <summary>
    /// Get the values for all the controls and pass the setting to the DSP device.
    /// </summary>
    public void RecallCue(string cueLocation, ulong replayScopeMask, float UpFadeTime = 0f, float DownFadeTime = 0f,
        byte[] AutoFadeSelectedChannels = null, List<CueFilterSelection> FilterSelection = null)
    {
      // The automation controller applies the cue first; the cue window refresh and the current
      // cue name read the state it leaves behind.
      AutomationController.RecallCue(cueLocation, replayScopeMask, UpFadeTime, DownFadeTime,
          AutoFadeSelectedChannels, FilterSelection);
      DisplayActiveShowCueWindow();
      // The current cue name is taken from the show model's selected cue.
      EcoProp.CurrentCueName = CueController.ShowModel.SelectedCue.Name;
      // Dispatcher.Invoke blocks until the notification bar titles have been updated on the UI
      // thread.
      Dispatcher.Invoke(() =>
          notifactionBar.UpdateTitles()
      );
    }

    public void RefreshProjectsAndShows()
    {
      // The projects list is written first. ECO_PROJECTS_LIST has no case in SetStringValue, so
      // the value only reaches the SV map.
      SetStringValue(StateVariableIDs.CentreSurfaceDeviceIDs.ECO_PROJECTS_LIST, BuildProjectsList(), true);
      UpdateActiveProjectShowsList();
      string projName = GetStringValue(StateVariableIDs.CentreSurfaceDeviceIDs.ECO_PROJECTS_SELECTED_NAME);
      // The selected project's shows are refreshed using the project name read back from the SV
      // map.
      UpdateProjectSelectedShowsList(projName);
    }

    public void SetPercentageValue(StateVariableIDs.CentreSurfaceDeviceIDs svID, float newDataValue)
    {
      SvMap.SetPercentageValue(svID, newDataValue);
    }

    public void SetGainValue(StateVariableIDs.CentreSurfaceDeviceIDs svID, float newDataValue)
    {
      SvMap.SetGainValue(svID, newDataValue);
    }


    public string SetStringValue(StateVariableIDs.CentreSurfaceDeviceIDs svID, String newDataValue, bool updateEco = true)
    {
      // The SV map is always updated. When updateEco is true, the listed IDs are also copied into
      // the matching EcoProp settings. Any other ID, including SELECTED_PROJECT_SHOW_LIST, changes
      // only the SV. The value passed in is returned unchanged.
      SvMap.SetStringValue(svID, newDataValue);

      if (updateEco == true)
      {
        switch (svID)
        {
          case StateVariableIDs.CentreSurfaceDeviceIDs.SELECTED_PROJECT_PATH:
            EcoProp.ProjectActiveLocation = newDataValue;
            break;

          case StateVariableIDs.CentreSurfaceDeviceIDs.SelectedProjectName:
            EcoProp.ProjectActiveName = newDataValue;
            break;

          case StateVariableIDs.CentreSurfaceDeviceIDs.SELECTED_PROJECT_SHOW_LIST:
            // no Eco, no action
            break;

          case StateVariableIDs.CentreSurfaceDeviceIDs.SELECTED_SHOW_PATH:
            EcoProp.ShowActiveLocation = newDataValue;
            break;

          case StateVariableIDs.CentreSurfaceDeviceIDs.SELECTED_SHOW_NAME:
            EcoProp.ShowActiveName = newDataValue;
            break;

          case StateVariableIDs.CentreSurfaceDeviceIDs.SELECTED_PROJECT_SHOW_NAME:
            EcoProp.ShowSelectedName = newDataValue;
            break;

          case StateVariableIDs.CentreSurfaceDeviceIDs.SELECTED_CUE_PATH:
            EcoProp.CurrentCueLocation = newDataValue;
            break;
        }
      }
      return (newDataValue);
    }

    public void SetSwitchValue(StateVariableIDs.CentreSurfaceDeviceIDs svID, byte newDataValue)
    {
      SvMap.SetSwitchValue(svID, newDataValue);
    }

    public void SetBlockValue(StateVariableIDs.CentreSurfaceDeviceIDs svID, byte[] newDataValue)
    {
      SvMap.SetBlockValue(svID, newDataValue);
    }

    public void SetSystemControllerBusName(string str)
    {
      // The string is written into the Data of the system controller's BusName, and ChannelName
      // below is set the same way.
      SystemController.BusName.Data = str;
    }

    public void SetSystemControllerChannelName(string str)
    {
      SystemController.ChannelName.Data = str;
    }


    public bool StoreCue(StaticCueData.CueSaveType saveType, string projectName = null,
        string showName = null, bool UpdateCuePage = true)
    {
      bool retVal = false;

      // When UpdateCuePage is true, the active show's cue window is refreshed before the cue is
      // stored.
      if (UpdateCuePage == true)
      {
        DisplayActiveShowCueWindow();
      }

      string cueLocation;
      // Snapshots are stored at EcoProp.SnapShotLocation; every other save type uses the current
      // cue location.
      if (saveType == StaticCueData.CueSaveType.SnapShot)
        cueLocation = EcoProp.SnapShotLocation.Clone() as string;
      else
        cueLocation = EcoProp.CurrentCueLocation.Clone() as string;

      if (String.IsNullOrEmpty(cueLocation) == false)
        Logger.Write(string.Format("Updating Cue at location: {0}", cueLocation));

      // SaveCueEntry is passed by ref and written back afterwards, so any change the automation
      // controller makes to the flag is kept in EcoProp.
      bool store_cue_entry = EcoProp.SaveCueEntry;

      retVal = AutomationController.StoreCue(saveType, cueLocation, ref store_cue_entry,
          projectName, showName);

      EcoProp.SaveCueEntry = store_cue_entry;


      return (retVal);
    }

    public void StorePressed()
    {
      CueController.StorePressed();
    }

    public void UpPressed()
    {
      CueController.SelectPreviousCue();
    }

    /// <summary>
    /// Project names are folder names under GalritraProjectsLocation on the system drive root, joined
    /// with commas; for folders A and B the result is "A,B".
    /// </summary>
    private static String BuildProjectsList()
    {
      // On an exception, whatever names were joined so far are returned, which is an empty string
      // if the directory could not be read.
      String projectsList = String.Empty;

      try
      {
        // The projects folder is combined with the root of the drive that holds the system
        // directory, for example "C:\".
        DirectoryInfo dir = new DirectoryInfo(Path.Combine(new DirectoryInfo(Environment.SystemDirectory).Root.ToString(),
        EcoProp.GalritraProjectsLocation));
        DirectoryInfo[] dirs = dir.GetDirectories();
        int ctr = 0;
        foreach (DirectoryInfo f in dirs)
        {
          // The counter adds a comma before every name except the first, so no separator appears
          // at either end.
          if (ctr != 0)
          {
            projectsList += ",";
          }
          projectsList += f.Name;
          ctr++;
        }
      }
      catch (Exception e)
      {
        Logger.Write(string.Format("Exception {0}", e), EcoProp.ProcessName,
            0,
            0,
            TraceEventType.Critical);
        Galritra.Objects.BaseObject.dumpStack();
      }
      return (projectsList);
    }

    private static bool BuildUsbGalritraExportsList(DirectoryInfo folder, XElement element)
    {
      bool result = true;

      try
      {

        // Only files matching the export mask that are not hidden and whose extension is exactly
        // ".cpf" or ".csf" are listed; the extension comparison is case-sensitive.
        var fileInfos = folder.GetFiles(UsbImportExport.GalritraExportFileMask).
           Where(f => (f.Attributes & FileAttributes.Hidden) == 0 && (f.Extension == ".cpf" ||
                     f.Extension == ".csf"));
        foreach (FileInfo file in fileInfos)
        {
          try
          {
            string name = System.IO.Path.GetFileNameWithoutExtension(file.Name);
            // The path without its extension, for example "...\Show1" for "...\Show1.cpf", is what
            // the Has checks receive, while SourcePlatform reads the full file path.
            string fullName = file.FullName.Substring(0, file.FullName.Length - file.Extension.Length);

            bool HasSettingsLibrary = UsbImportExport.HasSettingsLibrary(fullName);
            bool HasProjectSettings = UsbImportExport.HasProjectSettings(fullName);
            bool HasUserDefLayers = UsbImportExport.HasUserDefLayers(fullName);
            bool HasSlaveRackRouting = UsbImportExport.HasSlaveRackRouting(fullName);

            string sourcePlatform = null;
            // Reading the source platform is done under ExportFileLock, so only one thread reads
            // it at a time.
            lock (ExportFileLock)
            {
              sourcePlatform = UsbImportExport.SourcePlatform(file.FullName);
            }

            // A file is listed only when a source platform was read. Otherwise it is skipped, and
            // the result stays true.
            if (sourcePlatform != null)
            {
              element.Add(new XElement("File",
              new XAttribute("Name", name),
              new XAttribute("Path", file.FullName),
              new XAttribute("HasSettingsLib", HasSettingsLibrary.ToString()),
              new XAttribute("HasProjectSettings", HasProjectSettings.ToString()),
              new XAttribute("HasUserDefLayers", HasUserDefLayers.ToString()),
              new XAttribute("SourcePlatform", sourcePlatform != string.Empty ? sourcePlatform : "")));
            }
          }
          catch (Exception e)
          {
            Logger.Write("READING EXPORT FILES FROM USB DEVICE");
            Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.",
                    MethodBase.GetCurrentMethod().Name, SharedResources.ExceptionHelper.GetExceptionLine(e), e.ToString()));
            // A failure on one file marks the result false but the loop goes on with the other
            // files. A failure in GetFiles itself ends the method through the outer catch.
            result = false;
          }
        }
      }
      catch (Exception e)
      {
        Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.",
                MethodBase.GetCurrentMethod().Name, SharedResources.ExceptionHelper.GetExceptionLine(e), e.ToString()));
        result = false;
      }
      return result;
    }

    static string GetFirstCueLocation(string showFolderPath)
    {
      Debug.Assert(!String.IsNullOrEmpty(showFolderPath), "showFolderPath is null or empty.");

      try
      {
        DirectoryInfo dirInfo = new DirectoryInfo(showFolderPath);

        // Sub-folders of the show folder that match the STR_Settings pattern are candidate cue
        // folders.
        DirectoryInfo[] cueDirs = dirInfo.GetDirectories(STR_Settings);

        if (cueDirs.Length != 0)
        {
          // The first match is used unless its name is the configuration cue, in which case the
          // second match is used. If only the configuration cue exists, the index throws and the
          // catch returns string.Empty.
          return (cueDirs[0].Name != EcoProp.ConfigurationCue) ? cueDirs[0].FullName : cueDirs[1].FullName;
        }
      }
      catch (Exception e)
      {
        Logger.Write(string.Format("Exception {0}", e), EcoProp.ProcessName,
            0,
            0,
            TraceEventType.Critical);
        Galritra.Objects.BaseObject.dumpStack();
      }
      // string.Empty is returned when no folder matches or when the folder cannot be read.
      return (string.Empty);
    }

    public static bool IsDirectoryEmpty(string path)
    {
      // Any() stops at the first file or folder, so large directories are not fully listed. A path
      // that does not exist throws DirectoryNotFoundException to the caller.
      return !Directory.EnumerateFileSystemEntries(path).Any();
    }


  }
}
