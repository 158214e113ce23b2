/*
 * Handles presses from the centre surface's extra keys, number pad and update button, each
 * identified by a state-variable ID. ExtraKeysFunction acts only on the Hills console type while
 * RunningFlag is set. It toggles switch LEDs and flips shared state variables in DM.SvMap,
 * notifying their subscribers. NumberPadFunction turns a pad ID into a character for
 * DM.NumberPadUpdate, or calls DM.start when not running. UpdateSwitchFunction closes a gate,
 * raises an update flag, and queues two dispatcher actions that clear both, let the show model
 * handle the update and raise CentreScreenButtonPressedEvent. Unless they return early, both of
 * these methods finish by notifying the pressed control's entry in svMap.
 */
#region ***** Using Statements, Etc. *****
using System;
using System.Linq.Expressions;
using System.Reflection;
using System.Threading;
using System.Windows.Threading;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using SharedResources;
using Galritra.Objects;
using Galritra.Objects.StateVariableAuto;
using CyneVex;

using System.Diagnostics;
using System.Windows;

#endregion


namespace Etype_CentreSurface

{
	public partial class AutomationCtrlObj : Galritra.Objects.AutomationSurfaceObject, System.IDisposable
	{

        /// <summary>
        /// Static, so handlers attach to the class rather than to an instance and stay referenced
        /// until removed. It is raised from the second queued action in UpdateSwitchFunction, after
        /// the update press has been handled.
        /// </summary>
        public static event EventHandler<CentreScreenButtonPressed> CentreScreenButtonPressedEvent;

        /// <summary>
        /// IDs that match no case reach the default branch and change nothing.
        /// </summary>
        private void ExtraKeysFunction(ushort SvID)
        {
            
        if (Galritra.Objects.BaseObject.CDC_Consoletype == Galritra.Objects.BaseObject.eCDC_ConsoleType.Hills)
            {
               
                byte tmp = 0;

                if (RunningFlag)
                {
                    // Standard Callback, no messing...
                    switch (SvID)
                    {
                        case (ushort)StateVariableAutoIDs.AutomationCtrIds.ExtraLeft_01:
                            
                            // Master Wet/Dry
                            Galritra.Objects.StateVars svmstr;
                            // The lookup result is not checked, so this entry must exist and be a
                            // StateVarsSwitch for the cast below to work.
                            DM.SvMap.TryGetValue(Galritra.Objects.StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.MainMenu_Master_WetDry_Status, out svmstr);
                            ((Galritra.Objects.StateVarsSwitch)svmstr).Data ^= 1;
                            // Subscribers are notified after the XOR, so they see the new value: 0
                            // becomes 1 (wet) and 1 becomes 0 (dry).
                            svmstr.NotifySubscriber();

                            // When wet, both flash phases are LED_FAST_PHASE_1, giving a fast
                            // flash. When dry, the pattern is steady on/off with switch status 0.
                            if (((Galritra.Objects.StateVarsSwitch)svmstr).Data == 1)
                            {

                                // Flash buttons 'on and off' matching the 'wet' state
                                ExtraLeft_01.SetupFlashOnOff(Galritra.Objects.SwitchDrv.SwitchFlash.LED_FAST_PHASE_1, Galritra.Objects.SwitchDrv.SwitchFlash.LED_FAST_PHASE_1);
                                ExtraLeft_01.updateSwitchStatus(1);
                            }
                            else
                            {
                                ExtraLeft_01.SetupFlashOnOff(Galritra.Objects.SwitchDrv.SwitchFlash.LED_ON, Galritra.Objects.SwitchDrv.SwitchFlash.LED_OFF);
                                ExtraLeft_01.updateSwitchStatus(0);
                            }
                            break;

                        // Plain toggle: a status of 0 becomes 1, and any other status becomes 0.
                        case (ushort)StateVariableAutoIDs.AutomationCtrIds.ExtraLeft_02:
                            // Up Get & Update Switch..
                            tmp = ExtraLeft_02.getSwitchStatus();
                            if (tmp == 0)
                            {
                                ExtraLeft_02.updateSwitchStatus(1);
                            }
                            else
                            {
                                ExtraLeft_02.updateSwitchStatus(0);
                            }
                            break;

                        case (ushort)StateVariableAutoIDs.AutomationCtrIds.ExtraLeft_03:
                            // Up Get & Update Switch..
                            tmp = ExtraLeft_03.getSwitchStatus();
                            if (tmp == 0)
                            {
                                ExtraLeft_03.updateSwitchStatus(1);
                            }
                            else
                            {
                                ExtraLeft_03.updateSwitchStatus(0);
                            }
                            break;

                        // When LeftActiveLayer is null nothing happens, and BtnLedOnlyUpdate keeps
                        // its current value for the next press.
                        case (ushort)StateVariableAutoIDs.AutomationCtrIds.ExtraBottom_01:
                            // Get currently selected....
                            var sl = DM.MainMenu.UserLayerPage.LeftActiveLayer;

                            if (sl != null)
                            {
                                // An active layer gets OFF and the layer's own colour with status
                                // 0, and an inactive one gets status 1. The cast assumes the
                                // layer's Colour number lines up with SwitchColours values.
                                if (sl.Active == true)
                                {
                                    ExtraBottom_01.SetupSwitchColours(SwitchDrv.SwitchColours.OFF, (SwitchDrv.SwitchColours)sl.Colour);
                                    ExtraBottom_01.updateSwitchStatus(0);
                                }
                                else
                                {
                                    ExtraBottom_01.updateSwitchStatus(1);
                                }

                                // When BtnLedOnlyUpdate is true, only the switch LED is refreshed
                                // and the layer name is not published. The flag is cleared
                                // straight after, so it covers a single press.
                                if (DM.MainMenu.UserLayerPage.BtnLedOnlyUpdate == false)
                                {
                                    Galritra.Objects.StateVars svl;
                                    DM.SvMap.TryGetValue(Galritra.Objects.StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.ButtonsLayer_LeftName, out svl);
                                    ((Galritra.Objects.StateVarsString)svl).Data = sl.Name;
                                    svl.NotifySubscriber();
                                }
                                DM.MainMenu.UserLayerPage.BtnLedOnlyUpdate = false;
                            }
                            break;

                        // Same steps as the left layer case, driven by RightActiveLayer and
                        // ExtraBottom_03.
                        case (ushort)StateVariableAutoIDs.AutomationCtrIds.ExtraBottom_03:
                            // Get currently selected....
                            var sr = DM.MainMenu.UserLayerPage.RightActiveLayer;

                            if (sr != null)
                            {
                                if (sr.Active == true)
                                {
                                    ExtraBottom_03.SetupSwitchColours(SwitchDrv.SwitchColours.OFF, (SwitchDrv.SwitchColours)sr.Colour);
                                    ExtraBottom_03.updateSwitchStatus(0);
                                }
                                else
                                {
                                    ExtraBottom_03.updateSwitchStatus(1);
                                }

                                if (DM.MainMenu.UserLayerPage.BtnLedOnlyUpdate == false)
                                {
                                    Galritra.Objects.StateVars svr;
                                    // The right layer's name goes into the ButtonsLayer_LeftName
                                    // entry, the same entry the left case writes.
                                    DM.SvMap.TryGetValue(Galritra.Objects.StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.ButtonsLayer_LeftName, out svr);
                                    ((Galritra.Objects.StateVarsString)svr).Data = sr.Name;
                                    svr.NotifySubscriber();
                                }
                                DM.MainMenu.UserLayerPage.BtnLedOnlyUpdate = false;
                            }
                            break;

                        // Flips the SwitchingMatrix_1_25_Assignment switch between 0 and 1 and
                        // notifies its subscribers, like the wet/dry key.
                        case (ushort)StateVariableAutoIDs.AutomationCtrIds.SWITCH_PACK_LEDS_ALL_OFF_BUTTON:
                            Galritra.Objects.StateVars sv4;
	                        DM.SvMap.TryGetValue(Galritra.Objects.StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.SwitchingMatrix_1_25_Assignment, out sv4);
	                        ((Galritra.Objects.StateVarsSwitch)sv4).Data ^= 1;
	                        sv4.NotifySubscriber();
                            break;

                        default:
                            break;
                    }
                }
            }
        } // end of ExtraKeysFunction! //

        // Left Hand Buttons..
        private void NumberPadFunction(ushort SvID)
        {
            // This instance is replaced by the out argument of the svMap lookup at the end of the
            // method.
            var sv = new Galritra.Objects.StateVars();

            // This event is taking up to 6 seconds to get dispatched when clicking fast
            // on main menu items. To reduce the event overhead, we do a number pad
            // character value send only if there isn't a modal being displayed. Modal
            // state is checked first because its access does not take much time.
            if (IsDispatcherThreadModal()) return;

            // When not running, the press starts DM instead of sending a character. The subscriber
            // notification below still happens in both cases.
            if (RunningFlag)
            {
                // '-' is what gets sent for any ID the switch does not map. For example, a non-pad
                // ID reaching this method still calls NumberPadUpdate('-').
                char tmp = '-';
                switch (SvID)
                {
                    case (ushort)StateVariableAutoIDs.AutomationCtrIds.NumberPad0:
                        tmp = '0';
                        break;
                    case (ushort)StateVariableAutoIDs.AutomationCtrIds.NumberPad1:
                        tmp = '1';
                        break;
                    case (ushort)StateVariableAutoIDs.AutomationCtrIds.NumberPad2:
                        tmp = '2';
                        break;
                    case (ushort)StateVariableAutoIDs.AutomationCtrIds.NumberPad3:
                        tmp = '3';
                        break;
                    case (ushort)StateVariableAutoIDs.AutomationCtrIds.NumberPad4:
                        tmp = '4';
                        break;
                    case (ushort)StateVariableAutoIDs.AutomationCtrIds.NumberPad5:
                        tmp = '5';
                        break;
                    case (ushort)StateVariableAutoIDs.AutomationCtrIds.NumberPad6:
                        tmp = '6';
                        break;
                    case (ushort)StateVariableAutoIDs.AutomationCtrIds.NumberPad7:
                        tmp = '7';
                        break;
                    case (ushort)StateVariableAutoIDs.AutomationCtrIds.NumberPad8:
                        tmp = '8';
                        break;
                    case (ushort)StateVariableAutoIDs.AutomationCtrIds.NumberPad9:
                        tmp = '9';
                        break;
					// The decimal point key sends '.'.
					case (ushort)StateVariableAutoIDs.AutomationCtrIds.NUMBER_PAD_AC_NUMBER_DOT:
						tmp = '.'; 
						break;					
					// Enter is sent as the single character 'E', not as a newline.
					case (ushort)StateVariableAutoIDs.AutomationCtrIds.NUMBER_PAD_AC_ENTER_BUTTON:
						tmp = 'E'; 
						break;					
					
                    default:
                        break;
                }
                // Called exactly once per press while running, whatever the ID.
                DM.NumberPadUpdate(tmp);
            }else{
            // two lines of code regard this... we still want to recieve the number pad updates, so this is safe... //
                DM.start();
            }

            // SvID is cast to AutomationCtrIds for the lookup. The entry must exist, because
            // NotifySubscriber is called on the result without a check.
            svMap.TryGetValue((StateVariableAutoIDs.AutomationCtrIds)SvID, out sv);
            sv.NotifySubscriber();


          }
        /// <summary>
        /// Update button handler. IsUpdateEnabled acts as a gate that stays closed from this press
        /// until the second queued action runs.
        /// </summary>
        private void UpdateSwitchFunction(ushort SvID)
        { 
            // While the gate is closed, repeated presses return here, so even their svMap
            // subscriber is not notified.
            if (DM.CentreScreenStatus.IsUpdateEnabled == false) return;

            // This event is taking up to 6 seconds to get dispatched when clicking fast
            // on main menu items. To reduce the event overhead, we do a number pad
            // character value send only if there isn't a modal being displayed. Modal
            // state is checked first because its access does not take much time.
            if (IsDispatcherThreadModal()) return;

            if (RunningFlag)
            {
                try
                {
                    // The gate is closed and Update raised before anything is queued, so the first
                    // dispatcher action runs with Update already true.
                    DM.CentreScreenStatus.IsUpdateEnabled = false;
                    DM.CentreScreenStatus.Update = true;

                    // Needt to asynchronously clear it so logic has been updated
                    // with the cleared value.
                    Application.Current.Dispatcher.BeginInvoke(new Action(() => 
                                                               CentreTouchScreenFunction(0)));
                    // Yields the rest of this thread's time slice to another ready thread. It does
                    // not wait for the queued action to run.
                    Thread.Yield();

                    // Need to asynchronously set it so logic gets updated before
                    // the screen update thread fires.
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        // Queued at the same priority after the first action, so the dispatcher
                        // runs it second. Update is still true when the show model handles the
                        // button.
                        if (DM.CueController.ShowModel != null)
                            DM.CueController.ShowModel.HandleUpdateButton();

                        // Reopens the gate and lowers Update, then calls
                        // CentreTouchScreenFunction(0) again so the logic also sees the cleared
                        // state.
                        DM.CentreScreenStatus.IsUpdateEnabled = true;
                        DM.CentreScreenStatus.Update = false;
                        CentreTouchScreenFunction(0);
                        // Raise the button pressed event after the button press has been processed
                        RaiseCentreScreenButtonPressedEvent(new CentreScreenButtonPressed());
                    }));
                }
                catch (Exception exception)
                {
                // Catches only failures while setting the flags and queuing. Exceptions thrown
                // later inside the queued actions happen on the dispatcher, not here. The log line
                // records the method name, the exception's line and the exception text.
                Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'."
                                          , MethodBase.GetCurrentMethod().Name
                                          , ExceptionHelper.GetExceptionLine(exception)
                                          , exception));
                }
                finally
                {
                }
            }
            // Reached whether or not RunningFlag is set, so the pressed control's subscriber is
            // notified even when no update is started.
            Galritra.Objects.StateVars sv;
            svMap.TryGetValue((StateVariableAutoIDs.AutomationCtrIds)SvID, out sv);
            // As in NumberPadFunction, the svMap entry for this ID must exist before
            // NotifySubscriber is called.
            sv.NotifySubscriber();
        }

        /// <summary>
        /// Gets or sets the time with which to linearly attack a full range fader increase.
        /// </summary>
        public float UpFaderTime_mS {get;set;}

        /// <summary>
        /// Gets or sets the time with which to linearly release a full range fader decrease.
        /// </summary>
        public float DownFaderTime_mS {get;set;}
        
      }
}
