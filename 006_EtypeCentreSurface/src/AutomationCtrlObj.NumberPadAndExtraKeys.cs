/*
 * Handles presses of the extra keys, the number pad and the update switch on a centre control
 * surface, turning each key's ID into state variable changes, switch LED updates or screen
 * refreshes. ExtraKeysFunction acts only on a HiQ console while RunningFlag is set.
 * NumberPadFunction passes one character per key to DM.NumberPadUpdate. UpdateSwitchFunction
 * queues work on the Dispatcher. All three read and write shared state held by DM, such as its
 * state variable map, the user layer page and the centre screen flags, and NumberPadFunction and
 * UpdateSwitchFunction also notify the key's own entry in svMap.
 */
using System;
using Galritra.Objects;
using LorroFen;
using DALRIVIK_Globals;
using System.Windows.Threading;
using System.Threading;
using System.Reflection;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using SharedResources;

namespace Etype_CentreSurface
{
    public partial class AutomationCtrlObj: AutomationSurfaceObject, IDisposable
    {
        /// <summary>
        /// Static, so handlers attach to the class rather than to one instance; it is raised
        /// through RaiseCentreScreenButtonPressedEvent as the last step of the update switch
        /// handling.
        /// </summary>
        public static event EventHandler<CentreScreenButtonPressed> CentreScreenButtonPressedEvent;

        /// <summary>
        /// Gets or sets up fader time milliseconds.
        /// </summary>
        public float UpFaderTime_mS { get; set; }

        /// <summary>
        /// Gets or sets the down fader time milliseconds.
        /// </summary>
        public float DownFaderTime_mS { get; set; }

        public bool CueReplayLockout { get; set; }

        /// <summary>
        /// Picks one action by matching SvID, as an int, against IDs from two enums; IDs that match
        /// no case, or any press when the console is not HiQ or RunningFlag is clear, change
        /// nothing.
        /// </summary>
        private void ExtraKeysFunction(UInt16 SvID)
        {
            if ((DALRIVIK_Consoletype == eDALRIVIK_ConsoleType.HiQ) && RunningFlag)
            {
                switch (SvID)
                {
                    case (int)StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.SC_Scene_Active_En:
                        StateVars stateVarsTmp;
                        // XOR with 1 flips Data between 0 and 1 (0 becomes 1, 1 becomes 0) before
                        // subscribers are told, and the LED below then follows the new value.
                        DM.SvMap.TryGetValue(StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.SC_Video_Button, out stateVarsTmp);
                        ((StateVarsSwitch)stateVarsTmp).Data ^= 1;
                        stateVarsTmp.NotifySubscriber();
                        // A value of 1 turns flashing on for both phases and sets status 1; any
                        // other value turns flashing off and sets status 0.
                        if (((StateVarsSwitch)stateVarsTmp).Data == 1)
                        {
                            ExtraLeft_01.SetupFlashOnOff(SwitchDrv.SwitchFlash.fOn, SwitchDrv.SwitchFlash.fOn);
                            ExtraLeft_01.updateSwitchStatus(1);
                        }
                        else
                        {
                            ExtraLeft_01.SetupFlashOnOff(SwitchDrv.SwitchFlash.fOff, SwitchDrv.SwitchFlash.fOff);
                            ExtraLeft_01.updateSwitchStatus(0);
                        }
                        break;
                    case (int)StateVariableAuto.StateVariableAutoIDs.AutomationCtrIds.ExtraLeft_02:
                        // Toggles the key's own status: 0 becomes 1, and any other value becomes
                        // 0.
                        if (ExtraLeft_02.getSwitchStatus() == 0)
                        {
                            ExtraLeft_02.updateSwitchStatus(1);
                        }
                        else
                        {
                            ExtraLeft_02.updateSwitchStatus(0);
                        }
                        break;
                    case (int)StateVariableAuto.StateVariableAutoIDs.AutomationCtrIds.ExtraLeft_03:
                        if (ExtraLeft_03.getSwitchStatus() == 0)
                        {
                            ExtraLeft_03.updateSwitchStatus(1);
                        }
                        else
                        {
                            ExtraLeft_03.updateSwitchStatus(0);
                        }
                        break;
                    // This ID reads LeftActiveLayer and drives ExtraBottom_01, while the next case
                    // reads RightActiveLayer and drives ExtraBottom_03; with no active layer
                    // selected (null) nothing is changed.
                    case (int)StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.SC_UpperLayerRight_En:
                        LayerLibItem LeftActiveLayer = DM.MainMenu.UserLayerPage.LeftActiveLayer;
                        if (LeftActiveLayer != null)
                        {
                            // An active layer gets black and the layer's colour, with status 0; an
                            // inactive one only gets status 1 and keeps whatever colours were set
                            // earlier.
                            if (LeftActiveLayer.Active)
                            {
                                ExtraBottom_01.SetupSwitchColours(SwitchDrv.SwitchColours.Black, (SwitchDrv.SwitchColours)LeftActiveLayer.Colour);
                                ExtraBottom_01.updateSwitchStatus(0);
                            }
                            else
                            {
                                ExtraBottom_01.updateSwitchStatus(1);
                            }

                            // When BtnLedOnlyUpdate is set, only the LED is refreshed and the
                            // layer name is not sent to the silent group name state variable.
                            if (!DM.MainMenu.UserLayerPage.BtnLedOnlyUpdate)
                            {
                                StateVars svSilentGroup;
                                DM.SvMap.TryGetValue(StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.CntlSc_SilentGroupActiveName, out svSilentGroup);
                                ((StateVarsString)svSilentGroup).Data = LeftActiveLayer.Name;
                                svSilentGroup.NotifySubscriber();
                            }

                            // Cleared on every pass that finds a layer, so a set flag suppresses
                            // the name update for one call only.
                            DM.MainMenu.UserLayerPage.BtnLedOnlyUpdate = false;
                        }

                        break;
                    case (int)StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.SC_UpperLayerLeft_En:
                        LayerLibItem RightActiveLayer = DM.MainMenu.UserLayerPage.RightActiveLayer;
                        if (RightActiveLayer != null)
                        {
                            if (RightActiveLayer.Active)
                            {
                                // Same handling as the left layer above, applied to the right
                                // layer and ExtraBottom_03.
                                ExtraBottom_03.SetupSwitchColours(SwitchDrv.SwitchColours.Black, (SwitchDrv.SwitchColours)RightActiveLayer.Colour);
                                ExtraBottom_03.updateSwitchStatus(0);
                            }
                            else
                            {
                                ExtraBottom_03.updateSwitchStatus(1);
                            }

                            if (!DM.MainMenu.UserLayerPage.BtnLedOnlyUpdate)
                            {
                                StateVars svSilentGroup;
                                DM.SvMap.TryGetValue(StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.CntlSc_SilentGroupActiveName, out svSilentGroup);
                                ((StateVarsString)svSilentGroup).Data = RightActiveLayer.Name;
                                svSilentGroup.NotifySubscriber();
                            }

                            DM.MainMenu.UserLayerPage.BtnLedOnlyUpdate = false;
                        }
                       break;
                    case (int)StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.SC_SceneRecallmode_En:
                        StateVars SceneStateMode;
                        DM.SvMap.TryGetValue(StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.SC_Scene_Statemode, out SceneStateMode);
                        ((StateVarsSwitch)SceneStateMode).Data ^= 1;
                        SceneStateMode.NotifySubscriber();
                        break;
                    default:
                        break;
                }
            }
        }

        private void NumberPadFunction(UInt16 SvID)
        {
            StateVars stateVarsTmp;
            // Nothing is done at all while the dispatcher thread is modal, not even the
            // notification at the end.
            if (IsDispatcherThreadModal())
            {
                return;
            }

            if (RunningFlag)
            {
                // IDs not listed below leave '-' in place, and that character is still sent to
                // DM.NumberPadUpdate; for example NumberPad7 sends '7' and SC_Scene_Clear_En sends
                // 'E'.
                char ch = '-';
                switch (SvID)
                {
                    case (int)StateVariableAuto.StateVariableAutoIDs.AutomationCtrIds.NumberPad0:
                        ch = '0';
                        break;
                    case (int)StateVariableAuto.StateVariableAutoIDs.AutomationCtrIds.NumberPad1:
                        ch = '1';
                        break;
                    case (int)StateVariableAuto.StateVariableAutoIDs.AutomationCtrIds.NumberPad2:
                        ch = '2';
                        break;
                    case (int)StateVariableAuto.StateVariableAutoIDs.AutomationCtrIds.NumberPad3:
                        ch = '3';
                        break;
                    case (int)StateVariableAuto.StateVariableAutoIDs.AutomationCtrIds.NumberPad4:
                        ch = '4';
                        break;
                    case (int)StateVariableAuto.StateVariableAutoIDs.AutomationCtrIds.NumberPad5:
                        ch = '5';
                        break;
                    case (int)StateVariableAuto.StateVariableAutoIDs.AutomationCtrIds.NumberPad6:
                        ch = '6';
                        break;
                    case (int)StateVariableAuto.StateVariableAutoIDs.AutomationCtrIds.NumberPad7:
                        ch = '7';
                        break;
                    case (int)StateVariableAuto.StateVariableAutoIDs.AutomationCtrIds.NumberPad8:
                        ch = '8';
                        break;
                    case (int)StateVariableAuto.StateVariableAutoIDs.AutomationCtrIds.NumberPad9:
                        ch = '9';
                        break;
                    case (int)StateVariableAuto.StateVariableAutoIDs.AutomationCtrIds.NumberPad_DecimalPoint:
                        ch = '.';
                        break;
                    case (int)StateVariableAuto.StateVariableAutoIDs.AutomationCtrIds.SC_Scene_Clear_En:
                        ch = 'E';
                        break;
                }
                DM.NumberPadUpdate(ch);
            }
            // Runs even when RunningFlag is clear, so the key's state variable in svMap is
            // notified whether or not a character was sent.
            svMap.TryGetValue(
                (StateVariableAuto.StateVariableAutoIDs.AutomationCtrIds) SvID,
                out stateVarsTmp);
            stateVarsTmp.NotifySubscriber();
        }

        private void UpdateSwitchFunction(UInt16 SvID)
        {
            // IsUpdateEnabled guards against a second press: it is cleared below and set again
            // only by the second queued action, so presses arriving before that action has run
            // return here.
            if (!DM.CentreScreenStatus.IsUpdateEnabled || IsDispatcherThreadModal())
            {
                return;
            }

            StateVars stateVarsTmp;
            if (RunningFlag)
            {
                try
                {
                    // Update is set to true before the first redraw, so
                    // CentreTouchScreenFunction(0) runs once with the update state on and once, in
                    // the second action, with it off.
                    DM.CentreScreenStatus.IsUpdateEnabled = false;
                    DM.CentreScreenStatus.Update = true;
                    Dispatcher.BeginInvoke(new Action(() => CentreTouchScreenFunction(0)));
                    Thread.Yield();
                    // Both actions are queued at the same priority, so the Dispatcher runs this
                    // one after the first redraw.
                    Dispatcher.BeginInvoke(
                        new Action(() =>
                                {
                                    // With no ShowModel only the flags are restored and the screen
                                    // redrawn; the event is still raised.
                                    if (DM.CueController.ShowModel != null)
                                    {
                                        DM.CueController.ShowModel.HandleUpdateButton();
                                    }

                                    DM.CentreScreenStatus.IsUpdateEnabled = true;
                                    DM.CentreScreenStatus.Update = false;
                                    CentreTouchScreenFunction(0);
                                    RaiseCentreScreenButtonPressedEvent(new CentreScreenButtonPressed());    
                                }));

                    // This notification happens on the calling thread straight after queuing and
                    // does not wait for the queued actions to run.
                    svMap.TryGetValue(
                        (StateVariableAuto.StateVariableAutoIDs.AutomationCtrIds) SvID,
                        out stateVarsTmp);
                    
                    stateVarsTmp.NotifySubscriber();
                }
                catch (Exception ex)
                {
                    // Exceptions are logged with the method name and line and are not rethrown.
                    Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.", MethodBase.GetCurrentMethod().Name, ExceptionHelper.GetExceptionLine(ex), ex.ToString()));
                }
            }
        }
    }
}
