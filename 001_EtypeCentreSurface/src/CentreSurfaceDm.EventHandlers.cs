/*
 * Handles state-variable change events for a centre surface device. It routes bridge client data
 * to one of two windows and pushes cue list state out through remote-call state variables. It also
 * opens or closes the VCA, mute and delay-group setup windows in response to switch values. The
 * setup handlers check AudioRunningFlag and a feature flag, clear competing create switches, store
 * the request in a shared field, then queue MyVcaFunction or MyDelayGroupFunction on the
 * dispatcher; MyVcaFunction reads that field together with the VCAWndCall code. Moved-away
 * property changes close a window and reset its create switch, and project activation and deletion
 * update the project state variables and report outcome codes on success switches.
 */
using System;
using Galritra.Objects;
using Galritra.Objects.StateVariablesIds;
using System.Net.Sockets;
using System.IO.Ports;
using System.Threading;
using System.IO;
using Microsoft.VisualBasic.FileIO;
using Ionic.Zip;
using System.Diagnostics;
using CyneVex;

using System.ComponentModel;
using Etype_CentreSurface.ViewModel;

using MelriRa.Properties;

using Microsoft.Practices.EnterpriseLibrary.Logging;

using EcoIndependentWindows;
using SharedResources;
using Galritra.Data;
using Microsoft.Surface.Presentation;
using System.Linq.Expressions;
using System.Runtime.InteropServices;
using Etype_CentreSurface.EventArgs;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Security.Cryptography;
using LorroFen;

namespace Etype_CentreSurface
{
    public partial class CentreSurfaceDm : Galritra.SurfaceDevice
    {
        #region Event Handlers
        /// <summary>
        /// Called when Bridge Obj Data is changed.
        /// </summary>
        private void BridgeClientDataFunction(object sender, SvEventArgs e)
        {
            StateVars svData;

            // TryGetValue leaves svData null when the id is not registered, and the cast and Data
            // reads below use it without a check, so this id must be present in SvMap.
            SvMap.TryGetValue(StateVariableIDs.CentreSurfaceDeviceIDs.XMLBridgeClientData, out svData);

            // When the payload equals this marker string it is dropped, so that value reaches
            // neither window.
            if(((StateVarsString)svData).Data != "␀")
            {
                string[] Seperator = { "␟" }; //This is an especial character.
                string[] comms;
                // StringSplitOptions.None keeps empty fields, so field positions stay fixed. For
                // example, "a␟␟DALRIVIK8␟x" splits to ["a", "", "DALRIVIK8", "x"], and index 2
                // still holds the target.
                comms = ((StateVarsString)svData).Data.Split(Seperator, StringSplitOptions.None);

                // Routing depends only on the third field, and the full unsplit string is
                // forwarded either way; Data must split into at least three fields, or indexing
                // comms[2] throws.
                if (comms[2] == "DALRIVIK8")
                {
                    MyMainWindows.SendBCDtoMirroringWindow(((StateVarsString)svData).Data);
                }
                else
                {
                    MyMainWindows.SendBCDtoControlCenter(((StateVarsString)svData).Data);
                }
            }

        }

        /// <summary>
        /// Each selection notifier writes the index into its own state variable before calling
        /// NotifySubscriber, so subscribers read the new value. The byte cast keeps only the low
        /// eight bits, so -1 is sent as 255 and 256 as 0.
        /// </summary>
        public void NotifySelectedCueToSubscribers(int index)
        {
            CurrentCueIndexGetCall.Data = (byte)index;
            CurrentCueIndexGetCall.NotifySubscriber();
        }
        public void NotifySelectedCueDownToSubscribers(int index)
        {
            DownCueGetRemoteCall.Data = (byte)index;
            DownCueGetRemoteCall.NotifySubscriber();
        }
        public void NotifySelectedCueUpToSubscribers(int index)
        {
            UpCueGetRemoteCall.Data = (byte)index;
            UpCueGetRemoteCall.NotifySubscriber();
        }
        public void NotifyCueUpdateToSubscribers()
        {
            // The whole refresh is skipped when there is no active cue window or it has no list,
            // so subscribers then receive nothing at all rather than an empty list.
            CueWindow CurrentCueWindow = CueController.ActiveCuewWindow;
            if (CurrentCueWindow == null) return;
            if (CurrentCueWindow.CueList == null) return;


            // Subscribers get a fixed sequence: the load signal with 0, the cue count, one name
            // per cue in list order, the indices of the current, next and previous cues, and
            // finally the selected index.
            LoadCueRemoteCall.Data = (byte)0;
            LoadCueRemoteCall.NotifySubscriber();

            // Blocks the calling thread for 200 ms between the load signal and the reads that
            // follow.
            Thread.Sleep(200);

            string currentCue = CueListStringRemoteCall.Data;


            // The count goes out as a byte, so a list of 300 cues is reported as 44.
            TotalNumberOfCues.Data = (byte)CurrentCueWindow.CueList.Items.Count;
            TotalNumberOfCues.NotifySubscriber();



            // Every name passes through the same state variable, so each one must be notified
            // before the next assignment overwrites it; subscribers see the names one at a time,
            // in list order.
            foreach (CueVM obj in CurrentCueWindow.CueList.Items)
            {
                string name = obj.Name;
                CueListStringRemoteCall.Data = name;
                CueListStringRemoteCall.NotifySubscriber();
            }

            // Each of the three scans sends the position of the first cue with its flag and stops;
            // if no cue has the flag, nothing is sent for that role. For items A, B, C with B
            // current, IsCurrentRemoteCall gets 1.
            int index = 0;
            foreach (CueVM obj in CurrentCueWindow.CueList.Items)
            {
                if (obj.IsCurrent)
                {
                    NotifyCurrentCueToSubscribers(index);
                    break;
                }
                index++;
            }
            // index is reset before each scan because each scan counts positions from the start of
            // the list.
            index = 0;
            foreach (CueVM obj in CurrentCueWindow.CueList.Items)
            {
                if (obj.IsNext)
                {
                    NotifyIsNextCueToSubscribers(index);
                    break;
                }
                index++;
            }
            index = 0;
            foreach (CueVM obj in CurrentCueWindow.CueList.Items)
            {
                if (obj.IsPrevious)
                {
                    NotifyIsLastCueToSubscribers(index);
                    break;
                }
                index++;
            }


            // If SelectedIndex is -1, the byte cast in NotifySelectedCueToSubscribers sends 255.
            int selectedIndex = CurrentCueWindow.CueList.SelectedIndex;
            NotifySelectedCueToSubscribers(selectedIndex);
        }
        /// <summary>
        /// The current, next and last notifiers use the same write-then-notify pattern and the same
        /// byte truncation as the selection notifiers above.
        /// </summary>
        public void NotifyCurrentCueToSubscribers(int cueindex)
        {

            IsCurrentRemoteCall.Data = (byte)cueindex;
            IsCurrentRemoteCall.NotifySubscriber();
        }
        public void NotifyIsNextCueToSubscribers(int cueindex)
        {
            IsNextRemoteCall.Data = (byte)cueindex;
            IsNextRemoteCall.NotifySubscriber();
        }
        public void NotifyIsLastCueToSubscribers(int cueindex)
        {
            IsLastRemoteCall.Data = (byte)cueindex;
            IsLastRemoteCall.NotifySubscriber();
        }
        /// <summary>
        /// Works in the opposite direction from the notifiers: a selection index stored in
        /// CueSelectionChangedCall is applied to the active cue list. Nothing happens when there is
        /// no active window or list.
        /// </summary>
        private void CueSelectionChangedCallFunction(object sender, SvEventArgs e)
        {
            CueWindow CurrentCueWindow = CueController.ActiveCuewWindow;
            if (CurrentCueWindow == null) return;
            if (CurrentCueWindow.CueList == null) return;

            CurrentCueWindow.CueList.SelectedIndex = (int)CueSelectionChangedCall.Data;
        }

        private void TotalNumberOfCuesFunction(object sender, SvEventArgs e)
        {

        }
        /// <summary>
        /// Called when VCA Wnd is called.       
        /// </summary>
        private void VCAWndCallFunction(object sender, SvEventArgs e)
        {
            // Maps the two VCAWndCall codes onto the VCAWndCreate switch: 111 sets it to 1 and 110
            // sets it to 0. Any other value leaves the switch unchanged.
            StateVars m_StateVar;
            SvMap.TryGetValue(StateVariableIDs.CentreSurfaceDeviceIDs.VCAWndCall, out m_StateVar);
            int flag = ((StateVarsSwitch)m_StateVar).Data;
            if (flag == 111)
            {
                SetSwitchValue((StateVariableIDs.CentreSurfaceDeviceIDs.VCAWndCreate), 1);
            }
            else if (flag == 110)
            {
                SetSwitchValue((StateVariableIDs.CentreSurfaceDeviceIDs.VCAWndCreate), 0);
            }
        }
        private void WndTopDisplayFunction(object sender, SvEventArgs e)
        {
            StateVars m_StateVar;
            SvMap.TryGetValue(StateVariableIDs.CentreSurfaceDeviceIDs.WndTopDisplay, out m_StateVar);
            // Each top-display value closes a fixed set of setup windows: 1 and 2 close buses and
            // channels, 3 closes VCA and channels, 4 closes buses, VCA and mute, and 5 to 8 close
            // all four. Any other value, such as 11, closes nothing here.
            int flag = ((StateVarsSwitch)m_StateVar).Data;
            if (flag == 1) //Button 1
            {
                // Each close goes through Invoke on that window's own dispatcher and waits for it
                // to finish, since a WPF window must be used from the thread that owns it. A null
                // field means that window is not open and is skipped.
                if (busesSetupWnd != null)
                {
                    busesSetupWnd.Dispatcher.Invoke((Action)(() =>
                    {
                        busesSetupWnd.CloseBusesSettingsWnd();
                    }));
                }
                if (channelsSetupWnd != null)
                {
                    channelsSetupWnd.Dispatcher.Invoke((Action)(() =>
                    {
                        channelsSetupWnd.CloseChannelSettingsWnd();
                    }));
                }

            }
            if (flag == 2) //Button 2, Input GAIN button
            {
                if (busesSetupWnd != null)
                {
                    busesSetupWnd.Dispatcher.Invoke((Action)(() =>
                    {
                        busesSetupWnd.CloseBusesSettingsWnd();
                    }));
                }
                if (channelsSetupWnd != null)
                {
                    channelsSetupWnd.Dispatcher.Invoke((Action)(() =>
                    {
                        channelsSetupWnd.CloseChannelSettingsWnd();
                    }));
                }

            }
            // Unlike values 1 and 2, this value leaves the buses window open and closes the VCA
            // window instead; the mute window is not touched.
            if (flag == 3)  //Button INS
            {
                if (vcaSetupWindow != null)
                {
                    vcaSetupWindow.Dispatcher.Invoke((Action)(() =>
                    {
                        vcaSetupWindow.Close_VCA_MUTE_Window();
                    }));

                }
                if (channelsSetupWnd != null)
                {
                    channelsSetupWnd.Dispatcher.Invoke((Action)(() =>
                    {
                        channelsSetupWnd.CloseChannelSettingsWnd();
                    }));
                }
            }
            // For this value the channels window stays open, while buses, VCA and mute are closed.
            if (flag == 4)  //Button SENDS
            {
                if (busesSetupWnd != null)
                {
                    busesSetupWnd.Dispatcher.Invoke((Action)(() =>
                    {
                        busesSetupWnd.CloseBusesSettingsWnd();
                    }));
                }
                if (vcaSetupWindow != null)
                {
                    vcaSetupWindow.Dispatcher.Invoke((Action)(() =>
                    {
                        vcaSetupWindow.Close_VCA_MUTE_Window();
                    }));

                }
                if (muteSetupWindow != null)
                {
                    muteSetupWindow.Dispatcher.Invoke((Action)(() =>
                    {
                        muteSetupWindow.Close_VCA_MUTE_Window();
                    }));
                }

            }
            // Values 5, 6, 7 and 8 all run the same four closes, in the order buses, VCA,
            // channels, mute.
            if (flag == 6)
            {
                if (busesSetupWnd != null)
                {
                    busesSetupWnd.Dispatcher.Invoke((Action)(() =>
                    {
                        busesSetupWnd.CloseBusesSettingsWnd();
                    }));
                }
                if (vcaSetupWindow != null)
                {
                    vcaSetupWindow.Dispatcher.Invoke((Action)(() =>
                    {
                        vcaSetupWindow.Close_VCA_MUTE_Window();
                    }));

                }
                if (channelsSetupWnd != null)
                {
                    channelsSetupWnd.Dispatcher.Invoke((Action)(() =>
                    {
                        channelsSetupWnd.CloseChannelSettingsWnd();
                    }));
                }
                if (muteSetupWindow != null)
                {
                    muteSetupWindow.Dispatcher.Invoke((Action)(() =>
                    {
                        muteSetupWindow.Close_VCA_MUTE_Window();
                    }));
                }

            }

            if (flag == 5)  //Button PAN
            {
                if (busesSetupWnd != null)
                {
                    busesSetupWnd.Dispatcher.Invoke((Action)(() =>
                    {
                        busesSetupWnd.CloseBusesSettingsWnd();
                    }));
                }
                if (vcaSetupWindow != null)
                {
                    vcaSetupWindow.Dispatcher.Invoke((Action)(() =>
                    {
                        vcaSetupWindow.Close_VCA_MUTE_Window();
                    }));

                }
                if (channelsSetupWnd != null)
                {
                    channelsSetupWnd.Dispatcher.Invoke((Action)(() =>
                    {
                        channelsSetupWnd.CloseChannelSettingsWnd();
                    }));
                }
                if (muteSetupWindow != null)
                {
                    muteSetupWindow.Dispatcher.Invoke((Action)(() =>
                    {
                        muteSetupWindow.Close_VCA_MUTE_Window();
                    }));
                }
            }
            if (flag == 7) 
            {
                if (busesSetupWnd != null)
                {
                    busesSetupWnd.Dispatcher.Invoke((Action)(() =>
                    {
                        busesSetupWnd.CloseBusesSettingsWnd();
                    }));
                }
                if (vcaSetupWindow != null)
                {
                    vcaSetupWindow.Dispatcher.Invoke((Action)(() =>
                    {
                        vcaSetupWindow.Close_VCA_MUTE_Window();
                    }));

                }
                if (channelsSetupWnd != null)
                {
                    channelsSetupWnd.Dispatcher.Invoke((Action)(() =>
                    {
                        channelsSetupWnd.CloseChannelSettingsWnd();
                    }));
                }
                if (muteSetupWindow != null)
                {
                    muteSetupWindow.Dispatcher.Invoke((Action)(() =>
                    {
                        muteSetupWindow.Close_VCA_MUTE_Window();
                    }));
                }
            }
            /////
            //// MODS, GUI,PRIV buttons
            ////
            if (flag == 8) 
            {
                if (busesSetupWnd != null)
                {
                    busesSetupWnd.Dispatcher.Invoke((Action)(() =>
                    {
                        busesSetupWnd.CloseBusesSettingsWnd();
                    }));
                }
                if (vcaSetupWindow != null)
                {
                    vcaSetupWindow.Dispatcher.Invoke((Action)(() =>
                    {
                        vcaSetupWindow.Close_VCA_MUTE_Window();
                    }));

                }
                if (channelsSetupWnd != null)
                {
                    channelsSetupWnd.Dispatcher.Invoke((Action)(() =>
                    {
                        channelsSetupWnd.CloseChannelSettingsWnd();
                    }));
                }
                if (muteSetupWindow != null)
                {
                    muteSetupWindow.Dispatcher.Invoke((Action)(() =>
                    {
                        muteSetupWindow.Close_VCA_MUTE_Window();
                    }));
                }
            }
        }

        
        private void RenameChannelWndCallFunction(object sender, SvEventArgs e)
        {
        }
        private void RenameBusWndCallFunction(object sender, SvEventArgs e)
        {
        }


        /// <summary>
        /// Looks up the state variable that raised the event by its id and re-raises it to its
        /// event subscribers. The value is used without a null check, so e.SvId must be in SvMap.
        /// </summary>
        private void DelayGroupBlockFunction(object sender, SvEventArgs e)
        {
            StateVars m_svpDelayGroup;
            SvMap.TryGetValue(e.SvId, out m_svpDelayGroup);
            Console.WriteLine("DelayGroupBlockFunction");
            m_svpDelayGroup.NotifyEventSubscriber();
        }
        private void DelayGroupSetup_Function(object sender, SvEventArgs e)
        {
            // Nothing happens while audio is not running, so the switch keeps whatever value was
            // written to it.
            if (AudioRunningFlag)
            {
                if (DM.CentreScreenStatus.DelayGroupEnabled)
                {
                    // DelayGroupWndCreate carries the request to MyDelayGroupFunction, which runs
                    // later on the dispatcher. An open request also turns off the mute and VCA
                    // create switches, but each is written only if it is currently 1.
                    DelayGroupWndCreate = GetSwitchValue(e.SvId) == 1;
                    if (DelayGroupWndCreate)
                    {
                        if (GetSwitchValue(StateVariableIDs.CentreSurfaceDeviceIDs.MuteWndCreate) == 1)
                        {
                            SetSwitchValue(StateVariableIDs.CentreSurfaceDeviceIDs.MuteWndCreate, 0);
                        }
                        if (GetSwitchValue(StateVariableIDs.CentreSurfaceDeviceIDs.VCAWndCreate) == 1)
                        {
                            SetSwitchValue(StateVariableIDs.CentreSurfaceDeviceIDs.VCAWndCreate, 0);
                        }
                    }
                    Logger.Write(DelayGroupWndCreate ? "DelayGroupSetup_Function In " : "DelayGroupSetup_Function Out", MelriRa.Properties.ClassSettings.Default.ProcessName);
                    // BeginInvoke queues the window work, so this handler returns before the
                    // window is shown or closed.
                    Dispatcher.BeginInvoke(new DelayGroupFunctionCaller(MyDelayGroupFunction));
                }
                else
                {
                    // With the feature disabled, the request is refused by setting the switch back
                    // to 0. The check avoids a write when the switch is already 0.
                    if (GetSwitchValue(StateVariableIDs.CentreSurfaceDeviceIDs.DelayGroupWndCreate) == 1)
                    {
                        SetSwitchValue(StateVariableIDs.CentreSurfaceDeviceIDs.DelayGroupWndCreate, 0);
                    }
                }

            }
        }
        private void VcaSetup_Function(object sender, SvEventArgs e)
        {
            if (AudioRunningFlag)
            {
                if (DM.CentreScreenStatus.VcaEnabled)
                {
                    // MyVcaFunction reads vcaWndCreate when it runs later on the dispatcher. It
                    // must therefore be set before BeginInvoke, and a later event can change it
                    // before the queued call runs.
                    vcaWndCreate = GetSwitchValue(e.SvId) == 1;
                    if (vcaWndCreate)
                    {
                        if (GetSwitchValue(StateVariableIDs.CentreSurfaceDeviceIDs.MuteWndCreate) == 1)
                        {
                            SetSwitchValue(StateVariableIDs.CentreSurfaceDeviceIDs.MuteWndCreate, 0);
                        }
                        if (GetSwitchValue(StateVariableIDs.CentreSurfaceDeviceIDs.DelayGroupWndCreate) == 1)
                        {
                            SetSwitchValue(StateVariableIDs.CentreSurfaceDeviceIDs.DelayGroupWndCreate, 0);
                        }
                    }
                    Logger.Write(vcaWndCreate ? "VcaSetup_Function In " : "VcaSetup_Function Out", MelriRa.Properties.ClassSettings.Default.ProcessName);
                    Dispatcher.BeginInvoke(new VcaFunctionCaller(MyVcaFunction));
                }
                else
                {
                    // With VCA disabled, an open request is undone by writing 0 to the same
                    // switch.
                    if (GetSwitchValue(StateVariableIDs.CentreSurfaceDeviceIDs.VCAWndCreate) == 1)
                    {
                        SetSwitchValue(StateVariableIDs.CentreSurfaceDeviceIDs.VCAWndCreate, 0);
                    }
                }
            }
        }
        private void VCA_STATE_LISTEN(object sender, PropertyChangedEventArgs e)
        {
            // Only the moved-away property is acted on; every other property change is ignored.
            if (e.PropertyName == "VCA_Window_MOVEDAWAY")
            {
                StateVars m_StateVar;

                // The create switch and VCAWndCall below are reset even when no window was open.
                // The mute and delay-group listeners, by contrast, reset their switch only after
                // closing a window.
                if (vcaSetupWindow != null)
                {
                    StateVars m_HomePageScreenTopDisplay;
                    SvMap.TryGetValue(StateVariableIDs.CentreSurfaceDeviceIDs.WndTopDisplay, out m_HomePageScreenTopDisplay);
                    ((StateVarsSwitch)m_HomePageScreenTopDisplay).Data = (byte)11; //11 is for update menu. This will press the REFRESH button.
                    m_HomePageScreenTopDisplay.NotifySubscriber();

                    // The tag is cleared before closing, and both the VCA and the mute assignment
                    // sets are deactivated, whichever window is closing.
                    vcaSetupWindow.Tag = null;
                   
                    if(MyDeviceManager.AssignVCA.AssChannelIpVCAObj!=null)
                        MyDeviceManager.AssignVCA.AssChannelIpVCAObj.DeActivateSet();
                    if (MyDeviceManager.AssignVCA.AssChannelIpMuteObj != null)
                        MyDeviceManager.AssignVCA.AssChannelIpMuteObj.DeActivateSet();

                    vcaSetupWindow.Close();
                    vcaSetupWindow = null;
                }

                // Reset the WND DISP button
                SetSwitchValue(StateVariableIDs.CentreSurfaceDeviceIDs.VCAWndCreate, 0);

                // Notify that we should ourselves be closing the wnd
                SvMap.TryGetValue(StateVariableIDs.CentreSurfaceDeviceIDs.VCAWndCall, out m_StateVar);
                // The 110 is written without NotifySubscriber, so it is only stored for
                // MyVcaFunction to read later; no subscriber runs from this write.
                if (m_StateVar != null)
                {
                    ((StateVarsSwitch)m_StateVar).Data = (byte)110;
                }
            }
        }
        /// <summary>
        /// Uses the same close sequence as VCA_STATE_LISTEN, applied to the mute window.
        /// MuteWndCreate is reset only when a window was open, and VCAWndCall is left untouched.
        /// </summary>
        private void MUTE_STATE_LISTEN(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "MUTE_Window_MOVEDAWAY")
            {
                if (muteSetupWindow != null)
                {
                    StateVars m_HomePageScreenTopDisplay;
                    SvMap.TryGetValue(StateVariableIDs.CentreSurfaceDeviceIDs.WndTopDisplay, out m_HomePageScreenTopDisplay);
                    ((StateVarsSwitch)m_HomePageScreenTopDisplay).Data = (byte)11; //11 is for update menu. This will press the REFRESH button.
                    m_HomePageScreenTopDisplay.NotifySubscriber();

                    muteSetupWindow.Tag = null;
                   
                    if (MyDeviceManager.AssignVCA.AssChannelIpVCAObj != null)
                        MyDeviceManager.AssignVCA.AssChannelIpVCAObj.DeActivateSet();
                    if (MyDeviceManager.AssignVCA.AssChannelIpMuteObj != null)
                        MyDeviceManager.AssignVCA.AssChannelIpMuteObj.DeActivateSet();

                    muteSetupWindow.Close();
                    muteSetupWindow = null;
                    SetSwitchValue(StateVariableIDs.CentreSurfaceDeviceIDs.MuteWndCreate, 0);
                }
            
            }
        }
        /// <summary>
        /// Uses the same close sequence for the delay-group window. DelayGroupWndCreate is reset
        /// only when a window was open.
        /// </summary>
        private void DELAYGROUP_STATE_LISTEN(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "DELAYGROUP_Window_MOVEDAWAY")
            {
                if (DelayGroupSetupWindow != null)
                {
                    StateVars m_HomePageScreenTopDisplay;
                    SvMap.TryGetValue(StateVariableIDs.CentreSurfaceDeviceIDs.WndTopDisplay, out m_HomePageScreenTopDisplay);
                    ((StateVarsSwitch)m_HomePageScreenTopDisplay).Data = (byte)11; //11 is for update menu. This will press the REFRESH button.
                    m_HomePageScreenTopDisplay.NotifySubscriber();

                    DelayGroupSetupWindow.Tag = null;
                   
                    if (MyDeviceManager.AssignVCA.AssChannelIpVCAObj != null)
                        MyDeviceManager.AssignVCA.AssChannelIpVCAObj.DeActivateSet();
                    if (MyDeviceManager.AssignVCA.AssChannelIpMuteObj != null)
                        MyDeviceManager.AssignVCA.AssChannelIpMuteObj.DeActivateSet();

                    DelayGroupSetupWindow.Close();
                    DelayGroupSetupWindow = null;
                    SetSwitchValue(StateVariableIDs.CentreSurfaceDeviceIDs.DelayGroupWndCreate, 0);
                }   
            }
        }
        #endregion
        /// <summary>
        /// Runs on the dispatcher after VcaSetup_Function and combines vcaWndCreate with the
        /// VCAWndCall code. An open request with a code other than 111 shows the window; a close
        /// request with such a code closes it; a close request with code 111 only rewrites the code
        /// to 110 and notifies.
        /// </summary>
        private void MyVcaFunction()
        {
            // flag stays 0 if VCAWndCall is not registered, and 0 counts as not 111 in both
            // branches.
            int flag = 0;
            StateVars m_StateVar;

            // Check if this call was part of closing the window (pressed the VCA button to open a closed window)
            SvMap.TryGetValue(StateVariableIDs.CentreSurfaceDeviceIDs.VCAWndCall, out m_StateVar);
            if (m_StateVar != null) flag = ((StateVarsSwitch)m_StateVar).Data;

            if (vcaWndCreate)
            {
                if (flag != 111) // Quit_Button_Tag
                {
                    // The window and its assignment wiring are built only while the field is null.
                    // Later open requests reuse the same window until a close path sets the field
                    // back to null.
                    if (vcaSetupWindow == null)
                    {
                        vcaSetupWindow = VcaSetupWindowIW.Create(VcaSetupWindowIW.VCAMuteType.VCA, MyDeviceManager.AssignVCA, this, Galritra.Objects.BaseObject.HardwareEventIds.VCA_WND_CLOSE, STR_VCASetup, INT_VCASetupLeftMargin);
                     
                        MyDeviceManager.AssignVCA.SelectedVCAControllerIndex = -1;
                        // The selected controller index is set to -1 before the state-variable ids
                        // are mapped to the new window and the assignment set is created under
                        // AssignVCA's name.
                        MyDeviceManager.AssignVCA.MapSVIdsToWndObjMap(vcaSetupWindow, AssignVCAObjIW.WindowsModes.VcaSetup);

                        // Set up assignment set for busxvca 
                        MyDeviceManager.AssignVCA.CreateAssignementSetForVCAObj((MyDeviceManager.AssignVCA).Name);
                        vcaSetupWindow.SetupControl = MyDeviceManager.AssignVCA;
                        // Whenever a new VCA window is built, the buses window held by
                        // MyDeviceManager has its current control reset.
                        if(MyDeviceManager.busesSetupWnd!=null)
                            MyDeviceManager.busesSetupWnd.ResetCurrentControl();
                        // Add event listener to detect when the popup window is moved away.
                        vcaSetupWindow.PropertyChanged += new PropertyChangedEventHandler(VCA_STATE_LISTEN);
                    }

                    // Show, Topmost and Activate run on every open request, so an existing window
                    // is brought to the front again.
                    vcaSetupWindow.Show();
                    vcaSetupWindow.Topmost = true;
                    vcaSetupWindow.Activate();
                    vcaSetupWindow.IsOnLeftScreen = true;

                    // Set the tag to be quit-tag ..
                    string HWeventName;
                    HardwareEventMap.TryGetValue(Galritra.Objects.BaseObject.HardwareEventIds.VCA_WND_CLOSE
                        , out HWeventName);
                    // The tag holds the name mapped to VCA_WND_CLOSE, or null if that id is
                    // missing from HardwareEventMap; CloseVcaOrMuteGroupWindow takes such a name
                    // to fire the event.
                    vcaSetupWindow.Tag = HWeventName;

                    // Opening the VCA window closes any open mute window, closing its test window
                    // first if it exists, and drops the reference.
                    if (muteSetupWindow != null)
                    {
                        if (muteSetupWindow.test != null)
                        {
                            muteSetupWindow.test.Close();
                        }
                        muteSetupWindow.Close();
                        muteSetupWindow = null;
                    }
                }
                // Runs for every open request, including those with code 111. Top display is set
                // to 1 and notified, a value WndTopDisplayFunction handles by closing the buses
                // and channels windows.
                StateVars m_HomePageScreenTopDisplay;
                SvMap.TryGetValue(StateVariableIDs.CentreSurfaceDeviceIDs.WndTopDisplay, out m_HomePageScreenTopDisplay);
                ((StateVarsSwitch)m_HomePageScreenTopDisplay).Data = (byte)1;
                m_HomePageScreenTopDisplay.NotifySubscriber();
            }
            else
            {
                if (flag != 111)
                {
                    // Close the window..
                    if (vcaSetupWindow != null)
                    {
                        // The test window is closed before the main window, and the tag is cleared
                        // so the closing window no longer carries the close-event name.
                        if (vcaSetupWindow.test != null)
                        {
                            vcaSetupWindow.test.Close();
                  
                        }
                        vcaSetupWindow.Tag = null;
                      
                        if (MyDeviceManager.AssignVCA.AssChannelIpVCAObj != null)
                            MyDeviceManager.AssignVCA.AssChannelIpVCAObj.DeActivateSet();
                        if (MyDeviceManager.AssignVCA.AssChannelIpMuteObj != null)
                            MyDeviceManager.AssignVCA.AssChannelIpMuteObj.DeActivateSet();
                        StateVars m_StateVar2;

                        // Notify that we should ourselves be closing the wnd
                        SvMap.TryGetValue(StateVariableIDs.CentreSurfaceDeviceIDs.VCAWndCall, out m_StateVar2);
                        // In this branch the 110 is written without notification and before Close,
                        // the same as in VCA_STATE_LISTEN.
                        if (m_StateVar2 != null)
                        {
                            ((StateVarsSwitch)m_StateVar2).Data = (byte)110;
                        }

                        vcaSetupWindow.Close();
                        vcaSetupWindow = null;
                    }
                }
                else
                {
                    // Notify that we should ourselves be closing the wnd
                    SvMap.TryGetValue(StateVariableIDs.CentreSurfaceDeviceIDs.VCAWndCall, out m_StateVar);
                    ((StateVarsSwitch)m_StateVar).Data = (byte)110;
                    // Only in this branch is the 110 both written and notified; VCAWndCallFunction
                    // handles 110 by setting VCAWndCreate to 0.
                    m_StateVar.NotifySubscriber();
                }
            }
        }
  
        /// <summary>
        /// Fires the hardware event of the object registered under TagName, passing a one-byte
        /// address of 1 and a value of 0. TagName must name an object in ObjectNameMap that is a
        /// SurfaceObject; the tag that MyVcaFunction sets is such a name.
        /// </summary>
        public void CloseVcaOrMuteGroupWindow(string TagName)
        {
            BaseObject obj;
            byte[] devAddrBytes = new byte[1];
            devAddrBytes[0] = (byte)1;
            ObjectNameMap.TryGetValue(TagName, out obj);
            ((SurfaceObject)obj).HardwareEvent(devAddrBytes, 0);
        }

        /// <summary>
        /// The changed path in e is ignored; every change refreshes the observers from the stored
        /// usbGalritraExportsFolder.
        /// </summary>
        private void OnGalritraExportsFolderChanged(object sender, FileSystemEventArgs e)
        {
            UpdateUsbKeyObservers(usbGalritraExportsFolder);
        }

        /// <summary>
        /// Returns silently while a long operation runs and does nothing for a null or empty name.
        /// Outcomes are reported on ProjectActivateSuccess: 1 for success, 9 for an empty project
        /// folder and 2 for any exception.
        /// </summary>
        private void ProjectActivate(string projectName, bool activateFirstShow = true)
        {
            if (longOperationInProgress)
            {
                return;
            }
            try
            {
                if (!string.IsNullOrEmpty(projectName))
                {
                    DirectoryInfo prjDir = Project.GetProjectFolder(projectName);
                    if (prjDir != null)
                    {
                        if (IsDirectoryEmpty(prjDir.FullName))
                        {
                            // In this case neither ProjectName nor ProjectPath is updated, so the
                            // previous project stays recorded.
                            SetSwitchValue(StateVariableIDs.CentreSurfaceDeviceIDs.ProjectActivateSuccess, (byte)9); // NOTICE: No Shows found!
                        }
                        else
                        {
                            // ProjectPath must be stored before GetFirstShow runs, because the
                            // first show is looked up by reading that state variable back.
                            SetStringValue(StateVariableIDs.CentreSurfaceDeviceIDs.ProjectName, projectName, true);
                            SetStringValue(StateVariableIDs.CentreSurfaceDeviceIDs.ProjectPath, prjDir.FullName, true);

                            // With activateFirstShow false, ShowNameSV and the active show keep
                            // their previous values. When GetFirstShow returns null, no show is
                            // activated, but success is still reported as 1.
                            if (activateFirstShow)
                            {
                                DirectoryInfo shwDir = Show.GetFirstShow(GetStringValue(StateVariableIDs.CentreSurfaceDeviceIDs.ProjectPath));
                                if (shwDir != null)
                                {
                                    SetStringValue(StateVariableIDs.CentreSurfaceDeviceIDs.ShowNameSV, shwDir.Name, true);
                                    ShowActivate(GetStringValue(StateVariableIDs.CentreSurfaceDeviceIDs.ProjectPath), shwDir.Name);
                                }
                            }

                            SetSwitchValue(StateVariableIDs.CentreSurfaceDeviceIDs.ProjectActivateSuccess, 1); // OK
                            
                        }
                        // The shows list is refreshed for both the empty and the non-empty folder
                        // cases.
                        UpdateActiveProjectShowsList();
                        // The title update is marshalled onto this object's dispatcher and waited
                        // for. It is bound at run time, and any exception it raises reaches the
                        // catch below, which overwrites an earlier 1 or 9 with 2.
                        Dispatcher.Invoke((Action)(() =>
                        {
                            ((dynamic)notifactionBar).UpdateTitles(true);

                        }));
                    }
                    else
                    {
                        // A missing project folder is only logged, and ProjectActivateSuccess
                        // keeps its previous value.
                        Logger.Write("Project doesn't exist!");
                    }
                }
            }
            catch(Exception e)
            {
                SetSwitchValue(StateVariableIDs.CentreSurfaceDeviceIDs.ProjectActivateSuccess, (byte)2); // ERROR!
                Logger.Write(e);
            }
        }

        /// <summary>
        /// Returns silently during a long operation; the assert checks the name only in debug
        /// builds.
        /// </summary>
        private void ProjectDelete(string projectName)
        {
            if (longOperationInProgress)
            {
                return;
            }
            Debug.Assert(!string.IsNullOrEmpty(projectName), "projectName is null or empty.");
            try
            {
                // A failed delete is logged and reported as 2 on ProjectDeleteSuccess, but the
                // method carries on, so the deactivate name, project list and show lists are still
                // rebuilt.
                try
                {
                    DeleteProjectFolder(projectName);
                }
                catch (Exception ep)
                {
                    Logger.Write(String.Format("Could not delete project (folder not empty?): {0}", ep));
                    SetSwitchValue(StateVariableIDs.CentreSurfaceDeviceIDs.ProjectDeleteSuccess, (byte)2);

                }
                // ProjectDeactivateName is copied from the current ProjectName, not from
                // projectName, and is then read back to refresh that project's show list.
                SetStringValue(StateVariableIDs.CentreSurfaceDeviceIDs.ProjectDeactivateName, GetStringValue(StateVariableIDs.CentreSurfaceDeviceIDs.ProjectName), true);
                // Waits one second on the calling thread before the project list is rebuilt and
                // sent.
                Thread.Sleep(1000);
                // Rebuild and send the project list
                SetStringValue(StateVariableIDs.CentreSurfaceDeviceIDs.ProjectList, BuildProjectsList(), true);
                UpdateProjectSelectedShowsList(GetStringValue(StateVariableIDs.CentreSurfaceDeviceIDs.ProjectDeactivateName));
                UpdateActiveProjectShowsList();
            }
            catch (Exception e)
            {
                Logger.Write(e);
            }
        }
    }
}
