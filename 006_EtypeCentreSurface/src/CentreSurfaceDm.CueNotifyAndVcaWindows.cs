/*
 * Reacts to state-variable events for the centre surface and pushes state back to subscribers,
 * covering cue lists, bridge data, the VCA, mute and delay-group setup windows, and project
 * activation and deletion. Handlers take SvEventArgs, read their entry from SvMap, and then
 * forward data to the main windows, change switch values or queue window work on the Dispatcher.
 * Cue methods publish the active cue window through shared remote-call state variables, so each
 * Notify call overwrites a single Data slot before firing. VcaSetup_Function queues MyVcaFunction,
 * which builds or tears down vcaSetupWindow, and the *_STATE_LISTEN handlers undo the same state
 * when a window reports it was moved away. Project methods return at once while
 * longOperationInProgress is set and report results through status switch values.
 */
using System;
using System.ComponentModel;
using System.Windows;
using Galritra;
using Galritra.Objects;
using MelriRa.Properties;
using EcoIndependentWindows;
using Etype_CentreSurface.EventArgs;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Microsoft.Surface;
using System.IO;
using System.Windows.Threading;
using Microsoft.Surface.Presentation.Controls.Primitives;
using Microsoft.Surface.Presentation.Controls;
using System.Runtime.CompilerServices;
using Etype_CentreSurface.ControllerLib;
using Etype_CentreSurface.ViewModel;
using static Galritra.Objects.StateVariablesIds.StateVariableIDs;

namespace Etype_CentreSurface
{
    public partial class CentreSurfaceDm : SurfaceDevice
    {
        /// <summary>
        /// Forwards the whole BCFevBridge string to one of two main-window targets. The choice
        /// depends on one field of the string, and the unsplit text is what gets sent.
        /// </summary>
        private void BridgeClientDataFunction(object sender, SvEventArgs e)
        {
            SvMap.TryGetValue(CentreSurfaceDeviceIDs.BCFevBridge, out var s);
            // When the string equals this fixed marker, nothing is forwarded.
            if (((StateVarsString)s).Data != "␀")
            {
                // The text is split on the separator character and the third field (index 2) is
                // compared with "CDC8". A match goes to the mirroring window and anything else
                // goes to the control center. For example, "a␟b␟CDC8␟x" goes to mirroring.
                if (((StateVarsString)s).Data.Split('␟')[2] == "CDC8")
                    MyMainWindows.SendBCDtoMirroringWindow(((StateVarsString)s)
                        .Data);
                else
                    MyMainWindows.SendBCDtoControlCenter(((StateVarsString)s).Data);
            }
        }

        /// <summary>
        /// The index is sent as a single byte, so only 0–255 arrive unchanged. In the default
        /// unchecked context, 257 would be published as 1. The Down and Up variants below follow
        /// the same pattern on their own state variables.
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
        
        /// <summary>
        /// Republishes the whole active cue window in a fixed order: a load trigger, the cue count,
        /// every cue name, then the current, next and previous positions, and finally the selected
        /// index. Subscribers that rebuild the list rely on this order.
        /// </summary>
        public void NotifyCueUpdateToSubscribers()
        {
            CueWindow currentCueWindow = CueController.ActiveCuewWindow;
            int index;

            // With no active cue window or no list, the method returns before the load trigger, so
            // subscribers receive nothing at all.
            if (currentCueWindow == null)
                return;

            if (currentCueWindow.CueList == null)
                return;

            // The load call always carries 0 and is fired before anything else. The 200 ms sleep
            // that follows blocks whichever thread called this method.
            LoadCueRemoteCall.Data = 0;
            LoadCueRemoteCall.NotifySubscriber();
            System.Threading.Thread.Sleep(200);
            string tempDebug = CueListStringRemoteCall.Data;
            

            // The count is cast to byte, so a list of 300 cues would be reported as 44.
            TotalNumberOfCues.Data = (byte)currentCueWindow.CueList.Items.Count;
            TotalNumberOfCues.NotifySubscriber();

            // Every name goes through the same CueListStringRemoteCall slot, one Notify per cue. A
            // subscriber must take each value when notified, because the next iteration overwrites
            // it.
            foreach(Etype_CentreSurface.ViewModel.CueVM singleCue in currentCueWindow.CueList.Items)
            {
                string temp = singleCue.Name;
                CueListStringRemoteCall.Data = temp;
                CueListStringRemoteCall.NotifySubscriber();

            }

            // Only the first cue with IsCurrent set is reported, by its position in Items. If no
            // cue has the flag, no current index is sent and the previous value stays with
            // subscribers.
            index = 0;
            foreach (Etype_CentreSurface.ViewModel.CueVM singeQCue in currentCueWindow.CueList.Items)
            {
                if (singeQCue.IsCurrent == true)
                {
                    NotifyCurrentCueToSubscribers(index);
                    break;
                }
                index++;
            }

            // Same scan for the first cue flagged IsNext. Nothing is sent if none is flagged.
            index = 0;
            foreach (Etype_CentreSurface.ViewModel.CueVM singeQCue in currentCueWindow.CueList.Items)
            {
                if (singeQCue.IsNext == true)
                {
                    NotifyIsNextCueToSubscribers(index);
                    break;
                }
                index++;
            }

            // The first cue flagged IsPrevious is published through the IsLast call.
            index = 0;
            foreach (Etype_CentreSurface.ViewModel.CueVM singeQCue in currentCueWindow.CueList.Items)
            {
                if (singeQCue.IsPrevious == true)
                {
                    NotifyIsLastCueToSubscribers(index);
                    break;
                }
                index++;
            }

            // SelectedIndex is sent as is. A value of -1 would reach subscribers as byte 255.
            index = currentCueWindow.CueList.SelectedIndex;

            NotifySelectedCueToSubscribers(index);

        }
        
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

        /// <summary>
        /// Receives the position of the cue flagged IsPrevious from NotifyCueUpdateToSubscribers.
        /// </summary>
        public void NotifyIsLastCueToSubscribers(int cueindex)
        {
            IsLastRemoteCall.Data = (byte)cueindex;
            IsLastRemoteCall.NotifySubscriber();
        }

        /// <summary>
        /// Applies a remote selection to the active cue list by copying the incoming value into
        /// SelectedIndex. It does nothing when there is no active window or list.
        /// </summary>
        private void CueSelectionChangedCallFunction(object sender, SvEventArgs e)
        {
            CueWindow currentCueWindow = CueController.ActiveCuewWindow;

            if (currentCueWindow == null)
                return;

            if (currentCueWindow.CueList == null)
                return;

            currentCueWindow.CueList.SelectedIndex = (int)CueSelectionChangedCall.Data;
        }
        
        private void TotalNumberOfCuesFunction(object sender, SvEventArgs e)
        {
            //Empty
        }

        #region Vca & Mute fucntions

        /// <summary>
        /// Turns the VCAWndCall value into the VCASetup switch: 111 sets it to 1, 110 sets it to 0,
        /// and any other value leaves it unchanged.
        /// </summary>
        private void VCAWndCallFunction(object sender, SvEventArgs e)
        {
            SvMap.TryGetValue(CentreSurfaceDeviceIDs.VCAWndCall, out var subscriberState);
            var VcaState = ((StateVarsSwitch)subscriberState).Data;

            if (VcaState == 111)
            {
                SetSwitchValue(CentreSurfaceDeviceIDs.VCASetup, 1);

            }
            else if (VcaState == 110)
            {
                SetSwitchValue(CentreSurfaceDeviceIDs.VCASetup, 0);

            }
        }
        #endregion


        /// <summary>
        /// Closes the other setup windows according to which window id was reported on top. Each
        /// close runs through that window's own Dispatcher, and windows that are null are skipped.
        /// </summary>
        private void WndTopDisplayFunction(object sender, SvEventArgs e)
        {
            SvMap.TryGetValue(CentreSurfaceDeviceIDs.WndTopDisplay, out var subscriberState);
            byte WindowId = ((StateVarsSwitch)subscriberState).Data;

            // Ids 1 and 2 both close the buses and channels windows and leave the VCA and mute
            // windows open.
            if (WindowId == (byte)1)
            {
                if (busesSetupWnd != null)
                    busesSetupWnd.Dispatcher.Invoke(() => { busesSetupWnd.CloseBusesSettingsWnd(); });
                if (channelsSetupWnd != null)
                    channelsSetupWnd.Dispatcher.Invoke(() => { channelsSetupWnd.CloseChannelSettingsWnd(); });
            }
            if(WindowId == (byte)2)
            {
                if (busesSetupWnd != null)
                    busesSetupWnd.Dispatcher.Invoke(() => { busesSetupWnd.CloseBusesSettingsWnd(); });
                if (channelsSetupWnd != null)
                    channelsSetupWnd.Dispatcher.Invoke(() => { channelsSetupWnd.CloseChannelSettingsWnd(); });
            }
            // Id 3 closes the VCA and channels windows but keeps the buses and mute windows.
            if (WindowId == (byte)3)
            {
                if(vcaSetupWindow!= null)
                    vcaSetupWindow.Dispatcher.Invoke(() => { vcaSetupWindow.Close_VCA_MUTE_Window(); });
                if (channelsSetupWnd != null)
                    channelsSetupWnd.Dispatcher.Invoke(() => { channelsSetupWnd.CloseChannelSettingsWnd(); });
            }
            // Id 4 closes the buses, VCA and mute windows but keeps the channels window.
            if(WindowId == (byte)4)
            {
                if (busesSetupWnd != null)
                    busesSetupWnd.Dispatcher.Invoke(() => { busesSetupWnd.CloseBusesSettingsWnd(); });
                if (vcaSetupWindow != null)
                    vcaSetupWindow.Dispatcher.Invoke(() => { vcaSetupWindow.Close_VCA_MUTE_Window(); });
                if (muteSetupWindow != null)
                    muteSetupWindow.Dispatcher.Invoke(() => { muteSetupWindow.Close_VCA_MUTE_Window(); });
            }
            // Ids 5 to 8 all close every one of the four windows. Other ids, such as the 11
            // written by the *_STATE_LISTEN handlers, match no branch and close nothing.
            if (WindowId == (byte)6)
            {
                if (busesSetupWnd != null)
                    busesSetupWnd.Dispatcher.Invoke(() => { busesSetupWnd.CloseBusesSettingsWnd(); });
                if (vcaSetupWindow != null)
                    vcaSetupWindow.Dispatcher.Invoke(() => { vcaSetupWindow.Close_VCA_MUTE_Window(); });
                if (channelsSetupWnd != null)
                    channelsSetupWnd.Dispatcher.Invoke(() => { channelsSetupWnd.CloseChannelSettingsWnd(); });
                if (muteSetupWindow != null)
                    muteSetupWindow.Dispatcher.Invoke(() => { muteSetupWindow.Close_VCA_MUTE_Window(); });
            }
            if (WindowId == (byte)5)
            {
                if (busesSetupWnd != null)
                    busesSetupWnd.Dispatcher.Invoke(() => { busesSetupWnd.CloseBusesSettingsWnd(); });
                if (vcaSetupWindow != null)
                    vcaSetupWindow.Dispatcher.Invoke(() => { vcaSetupWindow.Close_VCA_MUTE_Window(); });
                if (channelsSetupWnd != null)
                    channelsSetupWnd.Dispatcher.Invoke(() => { channelsSetupWnd.CloseChannelSettingsWnd(); });
                if (muteSetupWindow != null)
                    muteSetupWindow.Dispatcher.Invoke(() => { muteSetupWindow.Close_VCA_MUTE_Window(); });
            }
            if (WindowId == (byte)7)
            {
                if (busesSetupWnd != null)
                    busesSetupWnd.Dispatcher.Invoke(() => { busesSetupWnd.CloseBusesSettingsWnd(); });
                if (vcaSetupWindow != null)
                    vcaSetupWindow.Dispatcher.Invoke(() => { vcaSetupWindow.Close_VCA_MUTE_Window(); });
                if (channelsSetupWnd != null)
                    channelsSetupWnd.Dispatcher.Invoke(() => { channelsSetupWnd.CloseChannelSettingsWnd(); });
                if (muteSetupWindow != null)
                    muteSetupWindow.Dispatcher.Invoke(() => { muteSetupWindow.Close_VCA_MUTE_Window(); });
            }
            if (WindowId == (byte)8)
            {
                if (busesSetupWnd != null)
                    busesSetupWnd.Dispatcher.Invoke(() => { busesSetupWnd.CloseBusesSettingsWnd(); });
                if (vcaSetupWindow != null)
                    vcaSetupWindow.Dispatcher.Invoke(() => { vcaSetupWindow.Close_VCA_MUTE_Window(); });
                if (channelsSetupWnd != null)
                    channelsSetupWnd.Dispatcher.Invoke(() => { channelsSetupWnd.CloseChannelSettingsWnd(); });
                if (muteSetupWindow != null)
                    muteSetupWindow.Dispatcher.Invoke(() => { muteSetupWindow.Close_VCA_MUTE_Window(); });
            }
        }

        private void RenameChannelWndCallFunction(object sender, SvEventArgs e)
        {
        }

        private void RenameBusWndCallFunction(object sender, SvEventArgs e)
        {
        }

        /// <summary>
        /// Looks up the state variable named in the event and re-raises it to its event
        /// subscribers, logging the call to the console.
        /// </summary>
        private void DelayGroupBlockFunction(object sender, SvEventArgs e)
        {
            SvMap.TryGetValue(e.SvId, out var s);
            Console.WriteLine("DelayGroupBlockFunction");
            s.NotifyEventSubscriber();
        }

        /// <summary>
        /// Acts only while audio is running. When delay groups are enabled, it records the
        /// requested open or close state and queues the window work. When they are disabled, it
        /// forces the request switch back to 0.
        /// </summary>
        private void DelayGroupSetup_Function(object sender, SvEventArgs e)
        {
            if (AudioRunningFlag)
            {
                if (DM.CentreScreenStatus.DelayGroupEnabled == true)
                {
                    // A switch value of 1 means open; every other value means close.
                    DelayGroupWndCreate = GetSwitchValue(e.SvId) == 1;
                    if (DelayGroupWndCreate == true)
                    {
                        // Opening clears the mute and VCA request switches, so at most one of the
                        // three setup windows stays requested.
                        if (GetSwitchValue(CentreSurfaceDeviceIDs.AssignMemberSetupMUTE) == 1)
                        {
                            SetSwitchValue(CentreSurfaceDeviceIDs.AssignMemberSetupMUTE, 0);
                        }
                        if (GetSwitchValue(CentreSurfaceDeviceIDs.VCASetup) == 1)
                        {
                            SetSwitchValue(CentreSurfaceDeviceIDs.VCASetup, 0);
                        }
                    }
                    Logger.Write(DelayGroupWndCreate ? "DelayGroupSetup_Function In " : "DelayGroupSetup_Function Out", ClassSettings.Default.ProcessName);
                    // BeginInvoke queues MyDelayGroupFunction and returns without waiting, so the
                    // window changes happen after this handler has finished.
                    Dispatcher.BeginInvoke((DelayGroupFunctionCaller)MyDelayGroupFunction);
                }
                else
                {
                    // The switch is written only when it is currently 1, which avoids setting a
                    // value it already holds.
                    if (GetSwitchValue(CentreSurfaceDeviceIDs.DelayGroupSetup) == 1)
                    {
                        SetSwitchValue(CentreSurfaceDeviceIDs.DelayGroupSetup, 0);
                    }
                }
            }
        }

        /// <summary>
        /// Mirrors DelayGroupSetup_Function for the VCA window. Opening clears the mute and
        /// delay-group request switches, and MyVcaFunction is queued on the Dispatcher.
        /// </summary>
        private void VcaSetup_Function(object sender, SvEventArgs e)
        {
            if (AudioRunningFlag)
            {
                if (DM.CentreScreenStatus.VcaEnabled == true)
                {
                    vcaWndCreate = GetSwitchValue(e.SvId) == 1;
                    if (vcaWndCreate == true)
                    {
                        if (GetSwitchValue(CentreSurfaceDeviceIDs.AssignMemberSetupMUTE) == 1)
                        {
                            SetSwitchValue(CentreSurfaceDeviceIDs.AssignMemberSetupMUTE, 0);
                        }
                        if (GetSwitchValue(CentreSurfaceDeviceIDs.DelayGroupSetup) == 1)
                        {
                            SetSwitchValue(CentreSurfaceDeviceIDs.DelayGroupSetup, 0);
                        }
                    }
                    Logger.Write(vcaWndCreate ? "VcaSetup_Function In " : "VcaSetup_Function Out", ClassSettings.Default.ProcessName);
                    Dispatcher.BeginInvoke((VcaFunctionCaller)MyVcaFunction);
                }
                else
                {
                    if (GetSwitchValue(CentreSurfaceDeviceIDs.VCASetup) == 1)
                    {
                        SetSwitchValue(CentreSurfaceDeviceIDs.VCASetup, 0);
                    }
                }
            }
        }

        #region some functions for receiving remote window close first time

        /// <summary>
        /// Runs when the VCA window raises the moved-away property change. It reports window 11 on
        /// WndTopDisplay, releases both assignment sets, closes the window and drops the reference.
        /// </summary>
        private void VCA_STATE_LISTEN(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "VCA_Window_MOVEDAWAY")
            {
                if (vcaSetupWindow != null)
                {
                    // The value 11 matches no branch in WndTopDisplayFunction, so sending it
                    // closes no other windows.
                    SvMap.TryGetValue(CentreSurfaceDeviceIDs.WndTopDisplay, out var state);
                    ((StateVarsSwitch)state).Data = 11;
                    state.NotifySubscriber();
                    vcaSetupWindow.Tag = null;
                    // Both the VCA and the mute assignment objects are deactivated, whichever
                    // window was open.
                    if (MyDeviceManager.AssignVCA.AssChannelIpVCAObj != null)
                    {
                        MyDeviceManager.AssignVCA.AssChannelIpVCAObj.DeActivateSet();
                    }
                    if (MyDeviceManager.AssignVCA.AssChannelIpMuteObj != null)
                    {
                        MyDeviceManager.AssignVCA.AssChannelIpMuteObj.DeActivateSet();
                    }
                    vcaSetupWindow.Close();
                    vcaSetupWindow = null;
                }
                // These resets run even when vcaSetupWindow was already null. VCAWndCall is set to
                // 110 without NotifySubscriber, so subscribers learn of it only at their next
                // read.
                SetSwitchValue(CentreSurfaceDeviceIDs.VCASetup, 0);
                SvMap.TryGetValue(CentreSurfaceDeviceIDs.VCAWndCall, out var s);
                if (s != null)
                {
                    ((StateVarsSwitch)s).Data = 110;
                }
            }
        }

        /// <summary>
        /// Same teardown as VCA_STATE_LISTEN for the mute window. Here the AssignMemberSetupMUTE
        /// reset runs only when a mute window existed.
        /// </summary>
        private void MUTE_STATE_LISTEN(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "MUTE_Window_MOVEDAWAY")
            {
                if (muteSetupWindow != null)
                {
                    SvMap.TryGetValue(CentreSurfaceDeviceIDs.WndTopDisplay, out var state);
                    ((StateVarsSwitch)state).Data = 11;
                    state.NotifySubscriber();
                    muteSetupWindow.Tag = null;
                    if (MyDeviceManager.AssignVCA.AssChannelIpVCAObj != null)
                    {
                        MyDeviceManager.AssignVCA.AssChannelIpVCAObj.DeActivateSet();
                    }
                    if (MyDeviceManager.AssignVCA.AssChannelIpMuteObj != null)
                    {
                        MyDeviceManager.AssignVCA.AssChannelIpMuteObj.DeActivateSet();
                    }
                    muteSetupWindow.Close();
                    muteSetupWindow = null;
                    SetSwitchValue(CentreSurfaceDeviceIDs.AssignMemberSetupMUTE, 0);
                }
            }
        }


        /// <summary>
        /// Same teardown for the delay-group window. Its request switch is reset only when the
        /// window existed.
        /// </summary>
        private void DELAYGROUP_STATE_LISTEN(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "DELAYGROUP_Window_MOVEDAWAY")
            {
                if (DelayGroupSetupWindow != null)
                {
                    SvMap.TryGetValue(CentreSurfaceDeviceIDs.WndTopDisplay, out var state);
                    ((StateVarsSwitch)state).Data = 11;
                    state.NotifySubscriber();
                    DelayGroupSetupWindow.Tag = null;
                    if (MyDeviceManager.AssignVCA.AssChannelIpVCAObj != null)
                    {
                        MyDeviceManager.AssignVCA.AssChannelIpVCAObj.DeActivateSet();
                    }
                    if (MyDeviceManager.AssignVCA.AssChannelIpMuteObj != null)
                    {
                        MyDeviceManager.AssignVCA.AssChannelIpMuteObj.DeActivateSet();
                    }
                    DelayGroupSetupWindow.Close();
                    DelayGroupSetupWindow = null;
                    SetSwitchValue(CentreSurfaceDeviceIDs.DelayGroupSetup, 0);
                }
            }
        }


        #endregion some functions for receiving remote window close first time

        #region Assign VCA MySetup Function

        /// <summary>
        /// Carries out the open or close decided in VcaSetup_Function, using vcaWndCreate and the
        /// current VCAWndCall value. A value of 111 skips the local window work on both paths.
        /// </summary>
        private void MyVcaFunction()
        {
            int value = 0;

            // If VCAWndCall is not in SvMap, value stays 0, and 0 takes the normal window path.
            SvMap.TryGetValue(CentreSurfaceDeviceIDs.VCAWndCall, out var subscriberState);
            if (subscriberState != null)
            {
                value = ((StateVarsSwitch)subscriberState).Data;
            }

            if (vcaWndCreate == true)
            {
                if (value != 111)
                {
                    string portTag;
                    // The window is built and wired only when none exists. This means the
                    // PropertyChanged listener is attached once per window instance, and later
                    // calls only show it again.
                    if (vcaSetupWindow == null)
                    {
                        vcaSetupWindow = VcaSetupWindowIW.Create(VcaSetupWindowIW.VCAMuteType.VCA, MyDeviceManager.AssignVCA, this, BaseObject.HardwareEventIds.HwVca, STR_VCASetup, 40);

                        // The controller selection is reset to -1 before the window is mapped to
                        // the assignment object and its assignment set is created.
                        MyDeviceManager.AssignVCA.SelectedVCAControllerIndex = -1;

                        MyDeviceManager.AssignVCA.MapSVIdsToWndObjMap(vcaSetupWindow, AssignVCAObjIW.WindowsModes.VcaSetup);
                        MyDeviceManager.AssignVCA.CreateAssignementSetForVCAObj(MyDeviceManager.AssignVCA.Name);

                        vcaSetupWindow.SetupControl = MyDeviceManager.AssignVCA;
                        if (MyDeviceManager.busesSetupWnd != null)
                            MyDeviceManager.busesSetupWnd.ResetCurrentControl();
                        vcaSetupWindow.PropertyChanged += VCA_STATE_LISTEN;
                    }
                    vcaSetupWindow.Show();
                    vcaSetupWindow.Topmost = true;
                    vcaSetupWindow.Activate();
                    vcaSetupWindow.IsOnLeftScreen = true;
                    // If the event id is missing from the map, TryGetValue leaves portTag null, so
                    // the window's Tag becomes null.
                    HardwareEventMap.TryGetValue(BaseObject.HardwareEventIds.ShowGroupSetVcaWndMode, out portTag);
                    vcaSetupWindow.Tag = portTag;
                    // Opening the VCA window closes any mute window, together with its test child,
                    // so both are never shown at once.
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
                // WndTopDisplay is set to 1 and notified on every open request, including when
                // value is 111 and no window was touched.
                SvMap.TryGetValue(CentreSurfaceDeviceIDs.WndTopDisplay, out var windowState);
                ((StateVarsSwitch)windowState).Data = 1;
                windowState.NotifySubscriber();
            }
            else
            {
                // On the close path, an open window has its test child closed, its Tag cleared and
                // both assignment sets deactivated. VCAWndCall is then set to 110 without
                // notification, and the window is closed and its reference dropped.
                if (value != 111)
                {
                    if (vcaSetupWindow != null)
                    {
                        if (vcaSetupWindow.test != null)
                        {
                            vcaSetupWindow.test.Close();
                        }
                        vcaSetupWindow.Tag = null;
                        if (MyDeviceManager.AssignVCA.AssChannelIpVCAObj != null)
                        {
                            MyDeviceManager.AssignVCA.AssChannelIpVCAObj.DeActivateSet();
                        }
                        if (MyDeviceManager.AssignVCA.AssChannelIpMuteObj != null)
                        {
                            MyDeviceManager.AssignVCA.AssChannelIpMuteObj.DeActivateSet();
                        }
                        SvMap.TryGetValue(CentreSurfaceDeviceIDs.VCAWndCall, out var VcaWndState);
                        if (VcaWndState != null)
                        {
                            ((StateVarsSwitch)VcaWndState).Data = 110;
                        }
                        vcaSetupWindow.Close();
                        vcaSetupWindow = null;
                    }
                }
                else
                {
                    // When value is 111, no local window is touched. VCAWndCall is set to 110 and
                    // notified here instead.
                    SvMap.TryGetValue(CentreSurfaceDeviceIDs.VCAWndCall, out var VcaWndState);
                    ((StateVarsSwitch)VcaWndState).Data = 110;
                    VcaWndState.NotifySubscriber();
                }
            }
        }

        /// <summary>
        /// Finds the surface object registered under the tag name and sends it a one-byte hardware
        /// event {1} with the VCA window-mode id.
        /// </summary>
        public void CloseVcaOrMuteGroupWindow(string TagName)
        {
            ObjectNameMap.TryGetValue(TagName, out var ChanObjState);
            ((SurfaceObject)ChanObjState).HardwareEvent(new byte[1] { 1 }, BaseObject.HardwareEventIds.HwVcaWndMode);
        }

        #endregion

        #region Project / Show / Cue

        private void OnGalritraExportsFolderChanged(object sender, FileSystemEventArgs e)
        {
            // Every change refreshes the observers from usbGalritraExportsFolder. The changed path
            // in e is not used.
            UpdateUsbKeyObservers(usbGalritraExportsFolder);
        }

        /// <summary>
        /// Activates a project by name and reports the result on SMPTEBridgeMode: 9 for an empty
        /// project folder, 1 on success, 2 when an exception occurs.
        /// </summary>
        private void ProjectActivate(string projectName, bool activateFirstShow = true)
        {
            if (longOperationInProgress)
                return;

            try
            {
                // An empty name, or a folder that does not exist, returns from inside the try
                // block, so the shows list and titles are not refreshed.
                if (string.IsNullOrEmpty(projectName))
                    return;

                DirectoryInfo projectFolder = Project.GetProjectFolder(projectName);

                if (projectFolder == null)
                {
                    Logger.Write("Project doesn't exist!");
                    return;
                }

                // For an empty folder, the active project name and folder are not updated; only
                // the status is set.
                if(IsDirectoryEmpty(projectFolder.FullName) == true)
                {
                    SetSwitchValue(CentreSurfaceDeviceIDs.SMPTEBridgeMode, 9);
                }
                else
                {
                    SetStringValue(CentreSurfaceDeviceIDs.ActiveProjectName, projectName, true);
                    SetStringValue(CentreSurfaceDeviceIDs.ActiveProjectFolder, projectFolder.FullName, true);
                    // When requested, the first show found in the stored project folder is
                    // recorded and activated. If no show exists, the project is still marked
                    // active.
                    if (activateFirstShow)
                    {
                        DirectoryInfo firstShow = Show.GetFirstShow(GetStringValue(CentreSurfaceDeviceIDs.ActiveProjectFolder));
                        if (firstShow != null)
                        {
                            SetStringValue(CentreSurfaceDeviceIDs.ActiveProjectShow, firstShow.Name, true);
                            ShowActivate(GetStringValue(CentreSurfaceDeviceIDs.ActiveProjectFolder), firstShow.Name);
                        }
                    }
                    SetSwitchValue(CentreSurfaceDeviceIDs.SMPTEBridgeMode, 1);
                }

                // Runs for both the empty and the non-empty folder cases.
                UpdateActiveProjectShowsList();

                // The titles are refreshed through the Dispatcher with a dynamic call, so the
                // method name is resolved at run time on whatever notifactionBar holds.
                Dispatcher.Invoke(() => { ((dynamic)notifactionBar).UpdateTitles(true); });
            }
            catch (Exception ex)
            {
                // Any exception, including one thrown by ShowActivate, sets status 2 and is
                // logged.
                SetSwitchValue(CentreSurfaceDeviceIDs.SMPTEBridgeMode, 2);
                Logger.Write(ex);
            }
        }

        /// <summary>
        /// Deletes a project folder and then refreshes the project and show lists. The refresh runs
        /// even when the delete fails.
        /// </summary>
        private void ProjectDelete(string projectName)
        {
            if (longOperationInProgress)
                return;

            try
            {
                // A failed delete is logged and ProjectDeleteStatus is set to 2. Execution then
                // continues to the refresh below rather than leaving the method.
                try
                {
                    DeleteProjectFolder(projectName);
                }
                catch (Exception ex)
                {
                    Logger.Write($"Could not delete project (folder not empty?): {ex}");
                    SetSwitchValue(CentreSurfaceDeviceIDs.ProjectDeleteStatus, 2);
                }
                
                // The selection falls back to the active project, and this happens before its show
                // list is rebuilt, so the show list matches the new selection.
                SetStringValue(CentreSurfaceDeviceIDs.SelectedProjectName, GetStringValue(CentreSurfaceDeviceIDs.ActiveProjectName), true);
                // The one-second pause blocks the calling thread before the projects list is
                // rebuilt from disk.
                System.Threading.Thread.Sleep(1000);
                SetStringValue(CentreSurfaceDeviceIDs.ProjectListFolders, BuildProjectsList(), true);
                UpdateProjectSelectedShowsList(GetStringValue(CentreSurfaceDeviceIDs.SelectedProjectName));
                UpdateActiveProjectShowsList();
            }
            catch (Exception ex)
            {
                Logger.Write(ex);
            }
        }
        #endregion
    }
}
