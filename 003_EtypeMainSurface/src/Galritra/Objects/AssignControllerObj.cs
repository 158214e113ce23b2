/*
 * Links two momentary hardware switches, AssignBottom and AssignTop, to the large-screen layer
 * controller. Presses and releases become CopyAssign or SafeAssign switch data that is spoofed to
 * that controller. The constructor builds both switches, registers them with the device manager
 * and creates a state variable and handler for each of four AssignCtlSvIds. AudioRackRunnin must
 * run before select presses do anything, because it links the switches to those IDs and sets
 * RunningFlag. EntryPointMessage decodes each incoming data message into its state variable and
 * calls the matching handler, while AssignFunction and AssignExitFunction drive the top switch's
 * LED as a pair.
 */
using System;
using System.Collections.Generic;
using Galritra;
using System.Windows.Resources;
using Microsoft.Surface.Presentation.Controls;
using Galritra.Messages;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Galritra.Objects.StateVariablesIds;
using MelriRa.Properties;
using MelriRa;
using Etype_MainSurface;

namespace Galritra.Objects
{
    public class AssignControllerObj : SurfaceObject
    {
        public enum AssignSvIds : ushort
        {
            AssignStatus
        }

        public delegate void CommandHandler(ushort SvID);

        /// <summary>
        /// Keyed by the raw ushort ID so EntryPointMessage can look a handler up straight from
        /// message.SvParamID; the four select and release IDs are the only ones registered.
        /// </summary>
        public Dictionary<ushort, CommandHandler> SvFunctionMap = new Dictionary<ushort, CommandHandler>();
        /// <summary>
        /// Keyed by the enum, so EntryPointMessage casts the incoming ushort before looking up the
        /// state variable to decode into.
        /// </summary>
        public Dictionary<StateVariableIDs.AssignCtlSvIds, StateVars> SvMap = new Dictionary<StateVariableIDs.AssignCtlSvIds, StateVars>();

        public DeviceManager MyDeviceManager { get; set; }

        private readonly SwitchObj AssignCopySW;
        /// <summary>
        /// Set to the same instance as AssignSafeSW in the constructor, so top-assign LED changes
        /// and safe-assign presses share one physical switch.
        /// </summary>
        private readonly SwitchObj TopAssignSW;
        private readonly SwitchObj AssignSafeSW;

        private readonly SwitchDrv.SwitchColours OffSingleColour;

        private readonly StateVarsSwitch AssignCopySV;
        private readonly StateVarsSwitch AssignCopyReleaseSv;
        private readonly StateVarsSwitch TopAssignSv;
        private readonly StateVarsSwitch TopAssignExitSv;
        private readonly StateVarsSwitch AssignSafeSV;
        private readonly StateVarsSwitch AssignSafeReleaseSv;

        /// <summary>
        /// Set only by AudioRackRunnin; CopySelect and SafeSelect ignore presses until then, while
        /// the release handlers are not gated by it.
        /// </summary>
        public bool RunningFlag;

        /// <summary>
        /// Raised by AssignFunction and cleared by AssignExitFunction, so the exit path turns the
        /// LED off only after a matching AssignFunction.
        /// </summary>
        private bool AssignFlag;

        public AssignControllerObj(DeviceManager dm) : base(dm)
        {
            MyDeviceManager = dm;

            // Post-increment gives this switch the current handle and advances the counter, e.g.
            // with currentHandle at 10, AssignBottom gets 10 and AssignTop gets 11; the handle and
            // name maps use Dictionary.Add, so a repeated handle or name throws ArgumentException.
            AssignCopySW = SwitchObj.Factory(dm, ((MainSurfaceDm)dm).currentHandle++, "AssignBottom");
            AssignCopySW.SetOffOnColours(SwitchDrv.SwitchColours.OffColour1, SwitchDrv.SwitchColours.OnColour1);
            ((MainSurfaceDm)dm).ObjectHandleMap.Add(AssignCopySW.Handle, AssignCopySW);
            ((MainSurfaceDm)dm).ObjectNameMap.Add(AssignCopySW.Name, AssignCopySW);

            // Momentary mode; each switch has a separate select state variable and released state
            // variable, each with its own handler.
            AssignCopySW.SwitchModeSV.Data = ((byte)SwitchDrv.SwitchFunctions.OnlyMomentary);

            // Both state variables of each switch start Off.
            AssignCopySV = new StateVarsSwitch(((byte)SwitchDrv.SwitchData.Off), false, false);
            SvMap.Add(StateVariableIDs.AssignCtlSvIds.AssignSelect, AssignCopySV);
            SvFunctionMap.Add(((ushort)StateVariableIDs.AssignCtlSvIds.AssignSelect), CopySelect);

            AssignCopyReleaseSv = new StateVarsSwitch(((byte)SwitchDrv.SwitchData.Off), false, false);
            SvMap.Add(StateVariableIDs.AssignCtlSvIds.AssignReleased, AssignCopyReleaseSv);
            SvFunctionMap.Add(((ushort)StateVariableIDs.AssignCtlSvIds.AssignReleased), CopyReleased);

            AssignSafeSW = SwitchObj.Factory(dm, ((MainSurfaceDm)dm).currentHandle++, "AssignTop");
            AssignSafeSW.SetOffOnColours(SwitchDrv.SwitchColours.OffColour1,SwitchDrv.SwitchColours.OnColour1);
            ((MainSurfaceDm)dm).ObjectHandleMap.Add(AssignSafeSW.Handle, AssignSafeSW);
            ((MainSurfaceDm)dm).ObjectNameMap.Add(AssignSafeSW.Name, AssignSafeSW);
            // AssignFunction and AssignExitFunction light and flash this same AssignTop switch.
            TopAssignSW = AssignSafeSW;
            
            AssignSafeSW.SwitchModeSV.Data = ((byte)SwitchDrv.SwitchFunctions.OnlyMomentary);

            AssignSafeSV = new StateVarsSwitch(((byte)SwitchDrv.SwitchData.Off), false, false);
            SvMap.Add(StateVariableIDs.AssignCtlSvIds.SafeSelect, AssignSafeSV);
            SvFunctionMap.Add(((ushort)StateVariableIDs.AssignCtlSvIds.SafeSelect), SafeSelect);

            AssignSafeReleaseSv = new StateVarsSwitch(((byte)SwitchDrv.SwitchData.Off), false, false);
            SvMap.Add(StateVariableIDs.AssignCtlSvIds.SafeReleased, AssignSafeReleaseSv);
            SvFunctionMap.Add(((ushort)StateVariableIDs.AssignCtlSvIds.SafeReleased), SafeRelease);

            // Console type picks the encoder switch references: the narrow console uses the CDC5
            // ASSIGN and SAFE references, other consoles the Swap_Copy_Asgn and Release_Safe_Asgn
            // ones; either way the driver is attached under Switch1.
            if (BaseObject.DALRIVIK_Consoletype == BaseObject.eDALRIVIK_ConsoleType.MainNarrowConsole)
            {
               
                SwitchDrv SwitchFunction2 = new SwitchDrv(dm, BaseObject.CDC5EncoderSwitchRef.ASSIGN);
                AssignCopySW.AddDriverFunction(((ushort)SwitchDrv.SwitchCommands.Switch1), SwitchFunction2);

                SwitchDrv SwitchFunction3 = new SwitchDrv(dm, BaseObject.CDC5EncoderSwitchRef.SAFE);
                AssignSafeSW.AddDriverFunction(((ushort)SwitchDrv.SwitchCommands.Switch1), SwitchFunction3);
            }
            else
            {
                SwitchDrv SwitchFunction2 = new SwitchDrv(dm, BaseObject.EncoderSwitchRef.Swap_Copy_Asgn);
                AssignCopySW.AddDriverFunction(((ushort)SwitchDrv.SwitchCommands.Switch1), SwitchFunction2);

                SwitchDrv SwitchFunction3 = new SwitchDrv(dm, BaseObject.EncoderSwitchRef.Release_Safe_Asgn);
                AssignSafeSW.AddDriverFunction(((ushort)SwitchDrv.SwitchCommands.Switch1), SwitchFunction3);
            }

          
        }

        /// <summary>
        /// Maps two hardware events to the switches by name; Dictionary.Add throws if this runs
        /// twice on the same map.
        /// </summary>
        public void addHardwareEventsIn()
        {
            Dictionary<BaseObject.HardwareEventIds, string> MyHardwareEventsIn = ((SurfaceDevice)MyDeviceManager).HardwareEventMap;
            MyHardwareEventsIn.Add(BaseObject.HardwareEventIds.Fieldset2_Scroll_Pres, "AssignBottom");
            MyHardwareEventsIn.Add(BaseObject.HardwareEventIds.Fieldset2_Scroll, "AssignTop");
        }

        public void AudioRackRunnin()
        {
            // link object switches to state variable
            AssignCopySW.SurfaceSubscriptionNoNotify(AssignCopySW.SvMap, (ushort)SwitchDrv.SwitchViews.TextView, ((ushort)StateVariableIDs.AssignCtlSvIds.AssignSelect), this.Handle, this.Parent.DeviceServerID);
            // Each switch binds its TextView to the Select ID and its IndObj view to the Released
            // ID, with this object's handle and the parent's server ID as the address.
            AssignCopySW.SurfaceSubscriptionNoNotify(AssignCopySW.SvMap, (ushort)SwitchDrv.SwitchViews.IndObj, ((ushort)StateVariableIDs.AssignCtlSvIds.AssignReleased), this.Handle, this.Parent.DeviceServerID);

            AssignSafeSW.SurfaceSubscriptionNoNotify(AssignSafeSW.SvMap, (ushort)SwitchDrv.SwitchViews.TextView, ((ushort)StateVariableIDs.AssignCtlSvIds.SafeSelect), this.Handle, this.Parent.DeviceServerID);
            AssignSafeSW.SurfaceSubscriptionNoNotify(AssignSafeSW.SvMap, (ushort)SwitchDrv.SwitchViews.IndObj, ((ushort)StateVariableIDs.AssignCtlSvIds.SafeReleased), this.Handle, this.Parent.DeviceServerID);

            // Once linked, both switches are set to the off colour before RunningFlag enables the
            // select handlers.
            AssignCopySW.updateSwitchStatus((byte)OffSingleColour); 
            AssignSafeSW.updateSwitchStatus((byte)OffSingleColour); 
            RunningFlag = true;
        }

        /// <summary>
        /// DataMsg decodes and then dispatches to a handler, DataFloatMsg only decodes, and any
        /// other type goes to the base class. Exceptions are logged rather than rethrown, and the
        /// result is 0 even for base-handled messages.
        /// </summary>
        public override ushort EntryPointMessage(Galritra.Messages.Message message)
        {
            try
            {
                if (message.MessageType == Message.eMsgType.DataMsg)
                {
                    ushort SvId = message.SvParamID;

                    StateVars sv;
                    // For an ID not in SvMap, TryGetValue leaves sv null, and that null is still
                    // passed to DecodeMessage.
                    SvMap.TryGetValue((StateVariableIDs.AssignCtlSvIds)SvId, out sv);
                    DecodeMessage(message, sv);

                    CommandHandler fn;
                    SvFunctionMap.TryGetValue(SvId, out fn);
                    // The handler receives the state variable ID itself, not the switch data, so
                    // every handler's ushort parameter holds that ID, e.g. an AssignReleased
                    // message calls CopyReleased with the AssignReleased ID.
                    if (fn != null) { fn(SvId); }
                }
                else if(message.MessageType == Message.eMsgType.DataFloatMsg)
                {
                    ushort SvId = message.SvParamID;
                    StateVars sv;
                    SvMap.TryGetValue((StateVariableIDs.AssignCtlSvIds)SvId, out sv);
                    DecodeMessage(message, sv);
                }
                else
                {
                    base.EntryPointMessage(message);
                }
            }
            catch (Exception e)
            {
                Logger.Write(string.Format("Can't find SV in this swap controller object {0}", Name), ClassSettings.Default.ProcessName);
                Logger.Write(e.ToString(), ClassSettings.Default.ProcessName);
            }
            return 0;
        }

        public void CopySelect(ushort offset)
        {
            if (RunningFlag)
            {
                // Deactivates the input-select assignment set, when one exists, before CopyAssign
                // is switched On; CopyReleased reactivates it.
                MainWindow.LargeScreenSurface?.LayerController?.InputSelectAssignment?.DeActivateSet();
                SpoofSwitch SpoofingSwitchIn = new SpoofSwitch(MainWindow.LargeScreenSurface.LayerController);
                // The layer controller's handle is used both as the server and as the subscriber
                // for the CopyAssign ID, so the spoofed data lands on that controller's own state
                // variable.
                SpoofingSwitchIn.SetServer(MainWindow.LargeScreenSurface.LayerController.Handle, (ushort)StateVariablesIds.StateVariableIDs.LayerCtlSvIds.CopyAssign, MainWindow.LargeScreenSurface.LayerController.Handle);
                SpoofingSwitchIn.Data = ((byte)SwitchDrv.SwitchData.On);
                // The data must be set before SpoofData and SendSpoof, which take it from Data.
                SpoofingSwitchIn.SpoofData();
                SpoofingSwitchIn.SendSpoof();
                // Stays true until CopyReleased or SafeRelease clears it.
                MainWindow.LargeScreenSurface.LayerController.AssignActive = true;
            }
        }

       
        /// <summary>
        /// Runs even when RunningFlag is false. It clears AssignActive, deselects the current layer
        /// selection and sends CopyAssign Off.
        /// </summary>
        public void CopyReleased(ushort Data)
        {
            MainWindow.LargeScreenSurface.LayerController.AssignActive = false;

            ushort indx = MainWindow.LargeScreenSurface.LayerController.SelectedIndex;

            SpoofSwitch SpoofingSwitchIn = new SpoofSwitch(MainWindow.LargeScreenSurface.LayerController);
            SpoofingSwitchIn.SetServer(MainWindow.LargeScreenSurface.LayerController.Handle, (ushort)StateVariablesIds.StateVariableIDs.LayerCtlSvIds.CopyAssign, MainWindow.LargeScreenSurface.LayerController.Handle);

            // When SelectedIndex is 255, the deselect step is skipped.
            if (indx != 255)
            {
                MainWindow.LargeScreenSurface.LayerController.updateSelectSwitches(indx, false);

            }
            SpoofingSwitchIn.Data = ((byte)SwitchDrv.SwitchData.Off);
            SpoofingSwitchIn.SpoofData();
            SpoofingSwitchIn.SendSpoof();

            if (MainWindow.LargeScreenSurface.cpwnd.IsShown)
            {
                // With no assignment set, ?.Active yields null and null == false is false, so
                // nothing is reactivated; it is reactivated only when the copy window is shown and
                // the set exists and is inactive.
                if (MainWindow.LargeScreenSurface.LayerController.InputSelectAssignment?.Active == false)
                {
                    MainWindow.LargeScreenSurface.LayerController.InputSelectAssignment?.ActivateSet();
                }
            }
        }

        /// <summary>
        /// Mirrors CopySelect, gated by RunningFlag in the same way.
        /// </summary>
        public void SafeSelect(ushort Data)
        {
            if (RunningFlag)
            {

                MainWindow.LargeScreenSurface?.LayerController?.InputSelectAssignment?.DeActivateSet();
                SpoofSwitch SpoofingSwitchIn = new SpoofSwitch(MainWindow.LargeScreenSurface.LayerController);
                // This is the same sequence as CopySelect but aimed at SafeAssign instead of
                // CopyAssign.
                SpoofingSwitchIn.SetServer(MainWindow.LargeScreenSurface.LayerController.Handle, (ushort)StateVariablesIds.StateVariableIDs.LayerCtlSvIds.SafeAssign, MainWindow.LargeScreenSurface.LayerController.Handle);
                SpoofingSwitchIn.Data = ((byte)SwitchDrv.SwitchData.On);
                SpoofingSwitchIn.SpoofData();
                SpoofingSwitchIn.SendSpoof();
                MainWindow.LargeScreenSurface.LayerController.AssignActive = true;
            }
        }

        /// <summary>
        /// Mirrors CopyReleased for the SafeAssign ID, but reactivates the input-select set only
        /// when the recall-safe window is shown.
        /// </summary>
        public void SafeRelease(ushort Data)
        {
            MainWindow.LargeScreenSurface.LayerController.AssignActive = false;

            ushort indx = MainWindow.LargeScreenSurface.LayerController.SelectedIndex;
            
            SpoofSwitch SpoofingSwitchIn = new SpoofSwitch(MainWindow.LargeScreenSurface.LayerController);
            SpoofingSwitchIn.SetServer(MainWindow.LargeScreenSurface.LayerController.Handle, (ushort)StateVariablesIds.StateVariableIDs.LayerCtlSvIds.SafeAssign, MainWindow.LargeScreenSurface.LayerController.Handle);

            if (indx != 255)
            {
                MainWindow.LargeScreenSurface.LayerController.updateSelectSwitches(indx, false);
            }
            

            SpoofingSwitchIn.Data = ((byte)SwitchDrv.SwitchData.Off);
            SpoofingSwitchIn.SpoofData();
            SpoofingSwitchIn.SendSpoof();

            if (MainWindow.LargeScreenSurface.RecallSafeWnd.IsShown)
            {
                if (MainWindow.LargeScreenSurface.LayerController.InputSelectAssignment?.Active == false)
                {
                    MainWindow.LargeScreenSurface.LayerController.InputSelectAssignment?.ActivateSet();
                }
            }

        }
        /// <summary>
        /// Turns the top switch's Switch1 state variable On, notifies its subscriber and sets both
        /// flash phases to fast phase 1, then raises AssignFlag for AssignExitFunction.
        /// </summary>
        public void AssignFunction(ushort Data)
        {
            AssignFlag = true;

            StateVars sv;
            TopAssignSW.SvMap.TryGetValue((ushort)SwitchDrv.SwitchCommands.Switch1, out sv);
            ((StateVarsSwitch)sv).Data = ((byte)SwitchDrv.SwitchData.On);
            ((StateVars)(StateVarsSwitch)sv).NotifySubscriber();
            
            TopAssignSW.SetupFlashOnOff(SwitchDrv.SwitchFlash.LED_FAST_PHASE_1, SwitchDrv.SwitchFlash.LED_FAST_PHASE_1);
        }

       


        /// <summary>
        /// Returns early unless AssignFunction ran since the last exit, so repeated calls leave the
        /// switch untouched; otherwise it sets Switch1 Off, notifies and stops the flashing.
        /// </summary>
        public void AssignExitFunction(ushort Data)
        {
            if (AssignFlag == false)
            {
                return;
            }

            AssignFlag = false;

            StateVars sv;
            TopAssignSW.SvMap.TryGetValue((ushort)SwitchDrv.SwitchCommands.Switch1, out sv);
            ((StateVarsSwitch)sv).Data = ((byte)SwitchDrv.SwitchData.Off);
            ((StateVars)(StateVarsSwitch)sv).NotifySubscriber();

            TopAssignSW.SetupFlashOnOff(SwitchDrv.SwitchFlash.LED_OFF, SwitchDrv.SwitchFlash.LED_OFF);
        }
    }
}
