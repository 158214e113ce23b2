/*
 * Connects the centre surface to recall sequencing, USB export listings, user-option pages and
 * cue-triggered MIDI and GPIO output, mostly through handlers that react to state-variable
 * changes. Each recall notification switches a state variable on and calls NotifySubscriber, so
 * listeners learn of each phase. NotifyStartOfRecall also engages
 * AutomationController.CueReplayLockout and starts RecallSafeTimer. The lockout is cleared, and
 * Next and Previous are enabled again, by either RecallSafeTimeoutCallBack or
 * End_Of_AudioRecall_Function with value 2. The timeOfRecall field links the start and end of a
 * recall so that the end can log the elapsed time. UI handlers check MainMenu and its pages before
 * refreshing them, while SendMidiEvents turns a cue's event list into MIDI messages or GPIO
 * hardware events.
 */
using System;
using System.Collections.Generic;
using Galritra;
using Galritra.Objects;
using MelriRa.Utils;
using LorroFen.Model;
using Etype_CentreSurface.EventArgs;
using System.Diagnostics;
using System.Threading.Tasks;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Galritra.Objects.StateVariablesIds;

using NAudio.Midi;


using System.Xml.Linq;
using System.IO;
using System.Windows.Forms;
using MelriRa;
using System.Runtime.CompilerServices;
using NAudio.Utils;
using static Galritra.Objects.StateVariablesIds.StateVariableIDs;
using static Galritra.Objects.BaseObject;




namespace Etype_CentreSurface
{
	public partial class CentreSurfaceDm : SurfaceDevice
	{
        #region Class Members and Properties

        /// <summary>
        /// UpdateUsbKeyObservers performs two tasks:
        /// 1) Reads previously saved show list from USBKey
        /// 1) Notifies UI of changed files on USB folder (e.g. Galritra Exports folder)
        /// </summary>
        /// <param name="usbGalritraExportsFolder">directory info of USB folder</param>
        private void UpdateUsbKeyObservers(DirectoryInfo usbGalritraExportsFolder)
        {
            // The root element is named by STR_USBKey. BuildUsbGalritraExportsList fills it with
            // the folder listing, and its boolean result decides whether anything is sent.
            var xmlMsg = new XElement(STR_USBKey);
            var result = BuildUsbGalritraExportsList(usbGalritraExportsFolder, xmlMsg);

            // The whole XML is logged before it is checked, so a listing with illegal characters
            // still appears in the log.
            Logger.Write(string.Format("USB Contents read: {0}", xmlMsg.ToString()));

            var xmlString = xmlMsg.ToString();
            // An illegal character only logs and, in debug builds, asserts; it does not stop the
            // send below when result is true.
            if (SharedResources.Utils.CheckForIllegalXmlChars(xmlString))
            {
                Logger.Write(string.Format("READ Exception : Invalid character in XML string", xmlMsg.ToString()));
                Debug.Assert(false, "Illegal XML Character! String = {0}", xmlString ?? "NULL");
            }

            // When the listing could not be built nothing is sent, and subscribers keep whatever
            // file list they last received.
            if (result)
            {
                // XmlMsgSplitter turns the string into the parts in MsgPartsToSend. Each part is
                // written in order to USBKeyFileList, so a subscriber sees the list as a series of
                // writes rather than one value.
                var xmlMsgSplit = new XmlMsgSplitter();
                xmlMsgSplit.TxMessage(xmlString);

                foreach (var msgPartsToSend in xmlMsgSplit.MsgPartsToSend)
                {
                    SetStringValue(StateVariableIDs.CentreSurfaceDeviceIDs.USBKeyFileList, msgPartsToSend, true);
                }
            }
        }

        /// <summary>
        /// WatchForFolderChanges
        /// Registers callback methods that get called when a change occurs to the specified file system folder
        /// </summary>
        /// <param name="usbGalritraExportsFolder">Folder object for Exports Folder on USBKEY</param>
        private void WatchForFolderChanges ( DirectoryInfo usbGalritraExportsFolder )
        {
            // Raising is switched off before Filter, Path and NotifyFilter change, so no event
            // fires against a half-configured watcher; it is switched back on only at the end.
            watcher.EnableRaisingEvents = false;

            // Filter for all changed files
            watcher.Filter = STR_AllFiles;

            // Set the path to the Galritra Exports folder
            watcher.Path = usbGalritraExportsFolder.FullName + @"\";

            // Only the top level of the exports folder is watched, so changes inside its
            // subfolders raise nothing.
            watcher.IncludeSubdirectories = false;
            // Only watch for changes to the filename in Path/
            watcher.NotifyFilter = NotifyFilters.FileName
                                   | NotifyFilters.DirectoryName
                                   | NotifyFilters.LastWrite
                                   | NotifyFilters.LastAccess;

            // Add event handlers.
            watcher.Changed += new FileSystemEventHandler (OnGalritraExportsFolderChanged);
            // Changed, Created, Deleted and Renamed all go to the same handler. Renamed needs a
            // RenamedEventHandler because its arguments also carry the old name.
            watcher.Created += new FileSystemEventHandler (OnGalritraExportsFolderChanged);
            watcher.Deleted += new FileSystemEventHandler (OnGalritraExportsFolderChanged);
            watcher.Renamed += new RenamedEventHandler (OnGalritraExportsFolderChanged);

            // Begin watching.
            watcher.EnableRaisingEvents = true;
        }

        public void NotifyStartOfRecall()
        {
            // Only the seconds and milliseconds of the clock are logged, for example "7:250", in
            // the same form NotifyEndOfRecall uses.
            Logger.Write(string.Format("Notify Start Of Recall Time :  {0}:{1}", DateTime.Now.Second, DateTime.Now.Millisecond));
            // Stored so that NotifyEndOfRecall can compute the total recall time.
            this.timeOfRecall = DateTime.Now; 

            StateVars sv;

            // The AutoRecall_Activated entry is fetched from SvMap and cast to StateVarsSwitch
            // below before it is switched on.
            SvMap.TryGetValue(CentreSurfaceDeviceIDs.AutoRecall_Activated, out sv);

            // Cue replay is locked out and RecallSafeTimer is started before subscribers hear of
            // the recall. The lock stays until RecallSafeTimeoutCallBack, or
            // End_Of_AudioRecall_Function with value 2, clears it.
            AutomationController.CueReplayLockout = true;
            RecallSafeTimer.Start();
            
           
            ((StateVarsSwitch)sv).Data = Switch_ON;
            sv.NotifySubscriber();

        }

        /// <summary>
        /// Stops RecallSafeTimer so that it acts once per recall, then releases the cue lockout set
        /// by NotifyStartOfRecall.
        /// </summary>
        public void RecallSafeTimeoutCallBack(object sender, System.EventArgs e)
        {
            Logger.Write(string.Format("RecallSafeTimeoutCallBack Event"));

          

            RecallSafeTimer.Stop();

            AutomationController.CueReplayLockout = false;

            
              // The screen-status changes and UpdateHWSwitches run on a thread-pool thread, so
              // this callback returns without waiting for them. Inside the task the four flags are
              // set before UpdateHWSwitches is called.
              Task.Run(() =>
              {
             
                  // Next and Previous are made available again and their pressed state is cleared.
                  DM.CentreScreenStatus.IsNextEnabled = true;
                  DM.CentreScreenStatus.IsPreviousEnabled = true;

                  DM.CentreScreenStatus.Next = false;
                  DM.CentreScreenStatus.Previous = false;
                  UpdateHWSwitches();
              });
            
        }

        /// <summary>
        /// Marks the bus stage of a recall as started by switching RecallStarted on and notifying
        /// its subscribers.
        /// </summary>
        public void NotifyStartOfBuses()
        {
            StateVars sv;

            SvMap.TryGetValue(CentreSurfaceDeviceIDs.RecallStarted, out sv);
                       
            ((StateVarsSwitch)sv).Data = Switch_ON;
            sv.NotifySubscriber();
        }

        /// <summary>
        /// Counterpart of NotifyStartOfBuses; it switches RecallCompleted on.
        /// </summary>
        public void NotifyEndOfBuses()
        {
            StateVars sv;

            SvMap.TryGetValue(CentreSurfaceDeviceIDs.RecallCompleted, out sv);
                        
            ((StateVarsSwitch)sv).Data = Switch_ON;
            sv.NotifySubscriber();
        }

        public void NotifyEndOfRecall(bool RecallStatus)
        {
            // Elapsed time since NotifyStartOfRecall. For example, 2500 ms gives 2500 / 1000 =
            // 2.5, which the log below prints as "2.500 seconds".
            TimeSpan interval = DateTime.Now - this.timeOfRecall;


            // A false status does nothing: there is no log, and InternalRecall_Completed stays as
            // it was.
            if (RecallStatus)
            {
            Logger.Write(string.Format("Notify End Of Recall Time :  {0}:{1} - Total Recall Time : {2:F3} seconds. ", DateTime.Now.Second, DateTime.Now.Millisecond, ((float)(interval.TotalMilliseconds) / 1000d)));

            StateVars sv;

            SvMap.TryGetValue(CentreSurfaceDeviceIDs.InternalRecall_Completed, out sv);

            ((StateVarsSwitch)sv).Data = Switch_ON;
            sv.NotifySubscriber();
            }

        }

        /// <summary>
        /// Reacts to End_Of_AutoMationRecallSV. Values 0 and 1, and any value other than 2, only
        /// write to the console.
        /// </summary>
        public void End_Of_AudioRecall_Function(object sender, SvEventArgs e)
        {
            switch (End_Of_AutoMationRecallSV.Data)
            {
                case 0:
                    System.Console.WriteLine("End_Of_AudioRecall_Function 0");
                    break;
                case 1:
                    System.Console.WriteLine("End_Of_AudioRecall_Function 1");
                    break;
                // Value 2 is written back as 1 before the lockout is released. Next and Previous
                // are then re-enabled in the same way as in RecallSafeTimeoutCallBack.
                case 2:
                    System.Console.WriteLine("End_Of_AudioRecall_Function 2");
                    End_Of_AutoMationRecallSV.Data = 1;

                    AutomationController.CueReplayLockout = false;


                    Task.Run(() =>
                    {

                        DM.CentreScreenStatus.IsNextEnabled = true;
                        DM.CentreScreenStatus.IsPreviousEnabled = true;

                        DM.CentreScreenStatus.Next = false;
                        DM.CentreScreenStatus.Previous = false;
                        UpdateHWSwitches();
                    });

                    break;
                default:
                    System.Console.WriteLine("End_Of_AudioRecall_Function default");
                    break;
            }
        }

        /// <summary>
        /// Switches Start_Of_VCA_Recall_SV on and notifies its subscribers; the VCA and DG methods
        /// below follow the same pattern with their own state variables.
        /// </summary>
        public void NotifyStartOf_VCA_Recall()
        {
          
            Start_Of_VCA_Recall_SV.Data = Galritra.Objects.BaseObject.Switch_ON;
            this.Start_Of_VCA_Recall_SV.NotifySubscriber();
        }

        /// <summary>
        /// The end switch is set on whatever RecallStatus holds.
        /// </summary>
        public void NotifyEndOf_VCA_Recall(bool RecallStatus)
        {

            End_Of_VCA_Recall_SV.Data = Galritra.Objects.BaseObject.Switch_ON;
            this.End_Of_VCA_Recall_SV.NotifySubscriber();


          
        }

        public void NotifyStartOf_DG_Recall()
            {

            Start_Of_DG_Recall_SV.Data = Galritra.Objects.BaseObject.Switch_ON;
            this.Start_Of_DG_Recall_SV.NotifySubscriber();

        }

        /// <summary>
        /// As with the VCA end, the DG end switch is set on regardless of RecallStatus.
        /// </summary>
        public void NotifyEndOf_DG_Recall(bool RecallStatus)
        {

            End_Of_DG_Recall_SV.Data = Galritra.Objects.BaseObject.Switch_ON;
            this.End_Of_DG_Recall_SV.NotifySubscriber();
        }



        // This attribute indicates that DebugCueLock() is only conditionally compiled
        // if the symbol DEBUG is defined.
        [Conditional("DEBUG")]
        public static void DebugCueLock([CallerFilePath]string sourceFilePath = "", [CallerLineNumber]int sourceLineNumber = 0)
        {
        }

        
        /// <summary>
        /// The state variable is found from e.SvId, so this handler works for whichever switch
        /// raised it; any non-zero Data converts to true.
        /// </summary>
        public void ShowCentralWindowsFunction(object sender, SvEventArgs e)
        {
            StateVars sv;
            SvMap.TryGetValue(e.SvId, out sv);
            MenuEx?.MoveCentralWindows(Convert.ToBoolean(((StateVarsSwitch)sv).Data), true);
        }

        public void UpdateProjectSettingsFunction(object sender, SvEventArgs e)
        {

        }

        /// <summary>
        /// Refreshes the RecallSafewindowIsat page only when both the menu and that page exist;
        /// otherwise nothing happens.
        /// </summary>
        public void UserOption_UpdateFunction(object sender, SvEventArgs e)
        {
            if (MainMenu != null)
            {
                if (MainMenu.RecallSafewindowIsat != null)
                {
                    MainMenu.RecallSafewindowIsat.updatePage();
                }
            }


        }

        public void UserOption_UserPageUpdateFunction(object sender, SvEventArgs e)
        {
            if (MainMenu != null)
            {
                if (MainMenu.UserOptionPage != null)
                {
                    MainMenu.UserOptionPage.updatePage();
                }
            }


        }

        /// <summary>
        /// Refreshes the user layer page first. If MuteGroupWindow exists, it then rebuilds that
        /// window's layer page, updates the flip state for the active-layer selection and
        /// re-notifies that selection's subscribers.
        /// </summary>
        public void UserLayer_UpdatePage(object sender, SvEventArgs e)
        {
            if (MainMenu != null)
            {
                if (MainMenu.UserLayerPage != null)
                {
                    MainMenu.UserLayerPage.updatePage(false);

                    if (MainMenu.MuteGroupWindow != null)
                    {
                        MainMenu.MuteGroupWindow.CreateLayerPage();

                        MainMenu.MuteGroupWindow.UpdateButtonFlip(CentreSurfaceDeviceIDs.UserLayersUserActiveLayerSelection);
                        StateVars sv;
                        SvMap.TryGetValue(CentreSurfaceDeviceIDs.UserLayersUserActiveLayerSelection, out sv);
                        sv.NotifySubscriber();
                    }
                


                }

            }


        }

        /// <summary>
        /// The triggering state variable is read as a StateVarsString, and its Data is passed as
        /// the name of the layer to activate.
        /// </summary>
        public void UserLayer_RemoteActivate(object sender, SvEventArgs e)
        {
            if (MainMenu != null)
            {
                if (MainMenu.UserLayerPage != null)
                {
                    StateVars sv;
                    SvMap.TryGetValue(e.SvId, out sv);
                    MainMenu.UserLayerPage.ActivateLayerbyName(((StateVarsString)sv).Data);

                }

            }


        }

        /// <summary>
        /// Toggles the user layer page. It always calls MoveCentralWindows with false first, then
        /// closes the page if it is open and opens it otherwise.
        /// </summary>
        public void Open_LayerPageFunction(object sender, SvEventArgs e)
        {

            
            if (MainMenu != null)
            {
                MenuEx?.MoveCentralWindows(false, true);

                if (MainMenu.CheckWindowisOpen(MainMenu.UserLayerPage))
                {                   
                    // Closing goes back one page and switches LayerPage_openSv off; the opening
                    // branch below does not switch it on here.
                    MainMenu.GoBack();
                    LayerPage_openSv.Data = Switch_OFF;
                    LayerPage_openSv.NotifySubscriber();

                }
                else
                {
                    MainMenu.OpenUserLayerPage();
                    
                }
                
            }
            
        }

        /// <summary>
        /// Passes the triggering SvId, so MuteGroupWindow decides which buttons to flip.
        /// </summary>
        public void FlipButtonsFunction(object sender, SvEventArgs e) // Used to flip the buttons on Layer and User Bank pages
        {
            if (MainMenu != null)
            {
                if (MainMenu.MuteGroupWindow != null)
                {
                    MainMenu.MuteGroupWindow.UpdateButtonFlip(e.SvId);
                }

            }

        }

        public void UserOption_AutoSaveFunction(object sender, SvEventArgs e)
        {
            if (MainMenu != null)
            {
                if (MainMenu.UserOptionPage != null)
                {
                    MainMenu.UserOptionPage.updatePage();
                }

            }

            // AutoSaveEnabled is read whatever e.SvId is, and this runs even when MainMenu is
            // null. A value of 0 disables auto-save, and any other value, such as 1, enables it.
            StateVars sv;
            SvMap.TryGetValue(CentreSurfaceDeviceIDs.AutoSaveEnabled, out sv);


            AutoSnapshots.EnableAutoSave = ((((StateVarsSwitch)sv).Data == 0) ? false : true);


        }

        public void UserOption_VcaPopOut_RightOnScreenFunction(object sender, SvEventArgs e)
        {
            if (MainMenu != null)
            {
                if (MainMenu.UserOptionPage != null)
                {
                    MainMenu.UserOptionPage.updatePage();
                }

            }


        }

        public void UserOption_Monitor_Solo_selectFunction(object sender, SvEventArgs e)
        {
            if (MainMenu != null)
            {
                if (MainMenu.UserOptionPage != null)
                {
                    MainMenu.UserOptionPage.updatePage();
                }

            }


        }

        /// <summary>
        /// Passes the triggering SvId so that MuteGroupWindow updates the user buttons tied to that
        /// option.
        /// </summary>
        public void UserOption_UpdateMuteGroupOptions(object sender, SvEventArgs e)
        {
            if (MainMenu != null)
            {
                if (MainMenu.MuteGroupWindow != null)
                {
                    MainMenu.MuteGroupWindow.UpdateUserButtons(e.SvId);
                }

            }
        }
            

     /// <summary>
     /// Same guarded pattern, passing the SvId so that MuteGroupWindow refreshes the matching mute
     /// names.
     /// </summary>
     public void UpdateUserButtonMutenames(object sender, SvEventArgs e)
        {
            if (MainMenu != null)
            {
                if (MainMenu.MuteGroupWindow != null)
                {
                    MainMenu.MuteGroupWindow.UpdateMuteNames(e.SvId);
                }


            }
            
        }

        // Callback for 'WavesLarge' state variable event
        public void UserOption_WavesLarge(object sender, SvEventArgs e)
        {
            // If no options page exists yet, one is made with UserOptionsPage.Factory and stored
            // in MainMenu.UserOptionPage, so later calls reuse it. With no MainMenu nothing
            // happens.
            if (MainMenu != null)
            {
                if (MainMenu.UserOptionPage != null)
                {
                 
                    MainMenu.UserOptionPage.SetWavesMaximised();
                   
                }
                else
                {
                    
                    MainMenu.UserOptionPage = UserOptionsPage.Factory(App.ScreenIndex, DM);
                    MainMenu.UserOptionPage.SetWavesMaximised();
                }
            }


        }

        // Callback for 'WavesSmall' state variable event
        public void UserOption_WavesSmall(object sender, SvEventArgs e)
        {
            // Mirror of UserOption_WavesLarge; it minimises instead, creating and storing the page
            // the same way when it is missing.
            if (MainMenu != null)
            {
                if (MainMenu.UserOptionPage != null)
                {
                    
                     MainMenu.UserOptionPage.SetWavesMinimised();
                   
                    
                }
                else
                {
                    MainMenu.UserOptionPage = UserOptionsPage.Factory(App.ScreenIndex, DM);
                    MainMenu.UserOptionPage.SetWavesMinimised();
                }
            }


        }


        #endregion Properties and Class Members

        #region Methods

        /// <summary>
        /// Sends Midi events configured within a Cue to the midi output.
        /// </summary>
        /// <param name="midiEvents">List of CueEvent</param>
        public void SendMidiEvents(List<CueEvent> midiEvents)
        {
            // Any exception ends the loop, so events after the failing one are not sent. The
            // exception is logged with the line reported by SharedResources.ExceptionHelper.
            try
            {

                // A one-byte buffer is reused for every GPIO event. Its only byte holds Switch_ON
                // or Switch_OFF when HardwareEventFunction is called.
                byte[] byteStuff = new byte[1];
                // Send Midi Event
                SpoofSwitch gpioBits = new SpoofSwitch(gpioController);

                // Events are handled in list order. Code is compared with MIDI status values whose
                // low channel bits are zero, so the channel always comes from ChannelNo.
                foreach (var ev in midiEvents)
                {
                    switch (ev.Code)
                    {
                        case 0x90: //Note On
                            Logger.Write(string.Format("MIDI NOTE ON, Channel: {0}, param1: {1}, param2: {2} generated.",
                                ev.ChannelNo, ev.Parameter1, ev.Parameter2));
                            MidiTransmitter.TransmitNoteOnMidiEvent(ev.ChannelNo, (int)ev.Parameter1, (int)ev.Parameter2, 0);
                            break;

                        case 0x80: //Note Off
                            Logger.Write(string.Format("MIDI NOTE OFF, Channel: {0}, param1: {1} generated.",
                                 ev.ChannelNo, ev.Parameter1));
                            MidiTransmitter.TransmitNoteOffMidiEvent(ev.ChannelNo, (int)ev.Parameter1);

                            break;

                        case 0xA0: //Polyphonic Pressure
                            Logger.Write(string.Format("MIDI Polyphonic Pressure, Channel: {0}, param1: {1}, param2: {2} generated.",
                                ev.ChannelNo, ev.Parameter1, ev.Parameter2));
                            MidiTransmitter.TransmitKeyAftertouchMidiEvent(ev.ChannelNo, (int)ev.Parameter1, (int)ev.Parameter2);

                            break;
                        case 0xB0: //Control Change
                            Logger.Write(string.Format("MIDI Continuous Controller, Channel: {0}, param1: {1}, param2: {2} generated.",
                                ev.ChannelNo, ev.Parameter1, ev.Parameter2));
                            // Parameter1 is narrowed to a byte and used as the NAudio
                            // MidiController number.
                            MidiTransmitter.TransmitControlChangeMidiEvent(ev.ChannelNo, (MidiController)(byte)ev.Parameter1, (int)ev.Parameter2);
                            break;

                        case 0xC0: //Program Change
                            Logger.Write(string.Format("MIDI Program Change, Channel: {0}, param1: {1} generated.",
                                ev.ChannelNo, ev.Parameter1));
                            MidiTransmitter.TransmitPatchChangeMidiEvent(ev.ChannelNo, (int)ev.Parameter1);
                            break;

                        case 0xD0: //ChannelPressure(Aftertouch)
                            Logger.Write(string.Format("MIDI  Channel Pressure (After-touch), Channel: {0}, param1: {1} generated.",
                                ev.ChannelNo, ev.Parameter1));
                            MidiTransmitter.TransmitChannelAftertouchMidiEvent(ev.ChannelNo, (int)ev.Parameter1);
                            break;

                        case 0xE0: //Pitch Bend
                            Logger.Write(string.Format("MIDI Pitch Bend , Channel: {0}, param1: {1}, param2: {2} generated.",
                                ev.ChannelNo, ev.Parameter1, ev.Parameter2));
                            // Pitch wheel value is Parameter1 shifted left 7 bits OR'd with
                            // Parameter2, e.g. Parameter1 = 0x20, Parameter2 = 0x10 gives 0x1010.
                            // Both parameters are cast to int unmasked, so a Parameter2 above 0x7F
                            // overlaps the high bits.
                            MidiTransmitter.TransmitPitchWheelMidiEvent(ev.ChannelNo, (((int)ev.Parameter1) << 7) | (int)ev.Parameter2);
                            break;

                        // Codes 0x0100 to 0x0102 lie outside the MIDI status range and select GPIO
                        // actions. The hardware event id is 616 plus the zero-based channel, so
                        // channel 1 gives 616 and channel 4 gives 619.
                        case 0x0100: //GPIO ON command
                            Logger.Write(string.Format("GPIO ON Command, Channel: {0} generated.",
                                ev.ChannelNo));
                           
                            byteStuff[0] = (Switch_ON);
                            HardwareEventFunction(byteStuff, (HardwareEventIds)(616 + (ev.ChannelNo - 1)));
                            break;

                        case 0x0101: //GPIO OFF command
                            Logger.Write(string.Format("GPIO OFF Command, Channel: {0} generated.",
                                ev.ChannelNo));
                           
                            byteStuff[0] = (Switch_OFF);
                            HardwareEventFunction(byteStuff, (HardwareEventIds)(616 + (ev.ChannelNo - 1)));
                            break;

                        // A pulse switches the output on, as GPIO ON does, then starts that
                        // channel's pulse timer with Parameter1. GPIOPulses is indexed from zero,
                        // so a ChannelNo below 1 throws, and the catch then ends the loop.
                        case 0x0102: //GPIO PULSE command
                            Logger.Write(string.Format("GPIO PULSE Command , Channel: {0} generated with parameter: {1}.",
                                ev.ChannelNo, ev.Parameter1));
                            
                            byteStuff[0] = (Switch_ON);
                            HardwareEventFunction(byteStuff, (HardwareEventIds)(616 + (ev.ChannelNo - 1)));
                            gpioController.GPIOPulses[ev.ChannelNo - 1].SetandStartTimer(ev.Parameter1);
                            break;
                        // Unknown codes are logged and skipped, and the remaining events are still
                        // processed.
                        default:
                            Logger.Write(string.Format("Unexpected MIDI/GPIO message number requested."));
                            break;
                    }
                }

            }
            catch (Exception x)
            {
                Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.", System.Reflection.MethodBase.GetCurrentMethod().Name, SharedResources.ExceptionHelper.GetExceptionLine(x), x.ToString()));
                Logger.Write(string.Format("Unexpected error When sending midi command."));
            }
        }

        #endregion Methods

        /// <summary>
        /// Builds a StackTrace with file information from the exception and returns the line number
        /// of its first frame, the frame where the exception was thrown. It returns 0 when there is
        /// no frame or no line information, for example without debug symbols.
        /// </summary>
        public static int GetExceptionLine( System.Exception ex )
        {
            int line = 0;
            System.Diagnostics.StackTrace trace = new System.Diagnostics.StackTrace( ex, true );

            if ( trace != null )
            {
                System.Diagnostics.StackFrame frame = trace.GetFrame( 0 );
                if ( frame != null )
                    line = frame.GetFileLineNumber();
            }

            return line;
        }


        /// <summary>
        /// Only a ConsoleModeSv value of 1 enables the notification bar's racks; 0 or any other
        /// value disables them. Nothing happens when the bar is null.
        /// </summary>
        private void process_ConsoleMode(object sender, SvEventArgs e)
        {
            if (ConsoleModeSv.Data == 1)
            {
                if (notifactionBar != null)
                {
                    notifactionBar.EnableRacks = true;
                }
            }
            else
            {
                if (notifactionBar != null)
                {
                    notifactionBar.EnableRacks = false;
                }
            }
               
        }

        /// <summary>
        /// Only writes the current head amp console mode to the console.
        /// </summary>
        private void process_HeadAmpConsoleMode(object sender, SvEventArgs e)
        {
            System.Console.WriteLine("process_HeadAmpConsoleMode {0}", HeadAmpConsoleModeSv.Data);
        }

        private void process_ConsoleType(object sender, SvEventArgs e)
        {
            System.Console.WriteLine("process_ConsoleType {0}", ConsoleTypeSv.Data);
        }

        /// <summary>
        /// Only value 1 launches the small Waves view, creating and storing the options page
        /// through UserOptionsPage.Factory if it is missing; other values are only logged.
        /// </summary>
        private void process_Waves(object sender, SvEventArgs e)
        {
            System.Console.WriteLine("process_Waves {0}", ProcessWavesSv.Data);

            if (ProcessWavesSv.Data == 1)
            {
                if (MainMenu != null)
                {
                    if (MainMenu.UserOptionPage != null)
                    {
                        MainMenu.UserOptionPage.LaunchWavesSmall();
                    }
                    else
                    {
                        MainMenu.UserOptionPage = UserOptionsPage.Factory(App.ScreenIndex, DM);
                        MainMenu.UserOptionPage.LaunchWavesSmall();
                    }
                }
            }

        }

    }
}
