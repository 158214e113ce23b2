/*
 * Builds the Assign section of the surface from two physical switches, AssignBottom and AssignTop,
 * and turns their presses into spoofed switch messages for the large-screen LayerController. The
 * constructor creates both switches, registers them in the device manager's handle and name maps,
 * fills SvMap with their state variables, and fills SvFunctionMap with the handlers run when a
 * server message names those ids. addHardwareEventsIn ties hardware events to the switch names,
 * and AudioRackRunnin subscribes the state variables and sets RunningFlag. Until RunningFlag is
 * set, the press handlers do nothing. AssignFunction and AssignExitFunction separately set and
 * clear a bit on AssignTop and change its flash.
 */
using Galritra.Messages;
using Galritra.Objects.StateVariablesIds;
using Etype_MainSurface;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using SwitchDriver;
using System;
using System.Collections.Generic;

namespace Galritra.Objects
{
    public class AssignControllerObj : SurfaceObject
    {
        public DeviceManager MyDeviceManager { get; set; }

        /// <summary>
        /// Colour written to both switches by AudioRackRunnin.
        /// </summary>
        private readonly SwitchDrv.SwitchColours OffSingleColour = SwitchDrv.SwitchColours.BL;

        private readonly SwitchObj AssignCopySW;
        private readonly SwitchObj TopAssignSW;
        private readonly SwitchObj AssignSafeSW;

        /// <summary>
        /// Set only by AudioRackRunnin. CopySelect and SafeSelect ignore presses while it is false.
        /// The release handlers do not check it.
        /// </summary>
        public Boolean RunningFlag = false;
        private readonly StateVarsSwitch AssignCopySV;
        private readonly StateVarsSwitch AssignCopyReleaseSv;
        private readonly StateVarsSwitch TopAssignSv;
        private readonly StateVarsSwitch TopAssignExitSv;
        private readonly StateVarsSwitch AssignSafeSV;
        private readonly StateVarsSwitch AssignSafeReleaseSv;
        /// <summary>
        /// Set by AssignFunction. AssignExitFunction does nothing unless it is set, so calling exit
        /// twice, or calling it before AssignFunction, leaves the switch untouched.
        /// </summary>
        private bool AssignFlag = false;
        public Dictionary<ushort, CommandHandler> SvFunctionMap = new Dictionary<ushort, CommandHandler>(); //state variables to command dictionary

        /// <summary>
        /// Receives the raw SvParamID from EntryPointMessage, not an offset into any table.
        /// </summary>
        public delegate void CommandHandler(ushort SvID);

        public enum AssignSvIds : ushort
        {
            AssignStatus                    // Assign Status   0
        }

        /// <summary>
        /// EntryPointMessage casts the incoming SvParamID straight to AssignCtlSvIds to look up an
        /// entry here. An id with no entry yields a null StateVars.
        /// </summary>
        public Dictionary<StateVariableIDs.AssignCtlSvIds, StateVars> SvMap = new Dictionary<StateVariableIDs.AssignCtlSvIds, StateVars>();
        public AssignControllerObj(DeviceManager dm) : base(dm)
        {
            MyDeviceManager = dm;

            // The post-increment gives each switch the current handle and moves the counter on, so
            // the next switch gets a new handle. Dictionary.Add throws on a duplicate key, so a
            // second controller built on the same device manager would fail on the name
            // "AssignBottom".
            AssignCopySW = SwitchObj.Factory(dm, ((MainSurfaceDm)dm).currentHandle++, "AssignBottom");
            AssignCopySW.SetOffOnColours(SwitchDrv.SwitchColours.BL, SwitchDrv.SwitchColours.WH);
            ((MainSurfaceDm)dm).ObjectHandleMap.Add(AssignCopySW.Handle, AssignCopySW);
            ((MainSurfaceDm)dm).ObjectNameMap.Add(AssignCopySW.Name, AssignCopySW);
            AssignCopySW.SwitchModeSV.Data = 0x01;
            AssignCopySV = new StateVarsSwitch(0x00, false, false);
            SvMap.Add(StateVariableIDs.AssignCtlSvIds.Copy, AssignCopySV);
            // The handler is found by the raw SvParamID in EntryPointMessage. A server message
            // invokes CopySelect only when that id equals 0x0002.
            SvFunctionMap.Add(0x0002, CopySelect);
            AssignCopyReleaseSv = new StateVarsSwitch(0x00, false, false);
            SvMap.Add(StateVariableIDs.AssignCtlSvIds.AcCopyReleaseSv, AssignCopyReleaseSv);
            SvFunctionMap.Add(0x0003, CopyReleased);

            AssignSafeSW = SwitchObj.Factory(dm, ((MainSurfaceDm)dm).currentHandle++, "AssignTop");
            AssignSafeSW.SetOffOnColours(SwitchDrv.SwitchColours.BL, SwitchDrv.SwitchColours.WH);
            ((MainSurfaceDm)dm).ObjectHandleMap.Add(AssignSafeSW.Handle, AssignSafeSW);
            ((MainSurfaceDm)dm).ObjectNameMap.Add(AssignSafeSW.Name, AssignSafeSW);
            // AssignFunction and AssignExitFunction light and flash this same AssignTop switch.
            TopAssignSW = AssignSafeSW;
            AssignSafeSW.SwitchModeSV.Data = 0x01;
            AssignSafeSV = new StateVarsSwitch(0x00, false, false);
            SvMap.Add(StateVariableIDs.AssignCtlSvIds.Safe, AssignSafeSV);
            SvFunctionMap.Add(0x0006, SafeSelect);
            AssignSafeReleaseSv = new StateVarsSwitch(0x00, false, false);
            SvMap.Add(StateVariableIDs.AssignCtlSvIds.SafeReleased, AssignSafeReleaseSv);
            SvFunctionMap.Add(0x0007, SafeRelease);

            // Large consoles take their encoder switch references from CDC5EncoderSwitchRef, and
            // other consoles from EncoderSwitchRef. In both cases each switch gets one driver
            // under function 0x0002.
            if (CDC_Consoletype == eCDC_ConsoleType.CDC_Large)
            {
                var copyswdriver = new SwitchDrv(dm, BaseObject.CDC5EncoderSwitchRef.ASSIGN);
                AssignCopySW.AddDriverFunction(0x0002, copyswdriver);
                var safeswdriver = new SwitchDrv(dm, BaseObject.CDC5EncoderSwitchRef.SAFE);
                AssignSafeSW.AddDriverFunction(0x0002, safeswdriver);
            }
            else
            {
                var copyswdriver = new SwitchDrv(dm, BaseObject.EncoderSwitchRef.Swap_Copy_Asgn);
                AssignCopySW.AddDriverFunction(0x0002, copyswdriver);
                var safeswdriver = new SwitchDrv(dm, BaseObject.EncoderSwitchRef.Release_Safe_Asgn);
                AssignSafeSW.AddDriverFunction(0x0002, safeswdriver);
            }
        }

        /// <summary>
        /// The strings must match the names given to SwitchObj.Factory in the constructor. Because
        /// Dictionary.Add throws on a repeated key, this can run only once per device manager.
        /// </summary>
        public void addHardwareEventsIn()
        {
            Dictionary<HardwareEventIds, string> hardwLst = ((SurfaceDevice)(object)MyDeviceManager).HardwareEventMap;

            hardwLst.Add(HardwareEventIds.SW_ASSIGN_maual_mode, "AssignBottom");
            hardwLst.Add(HardwareEventIds.SW_ASSIGN_smoke_config, "AssignTop");
        }

        /// <summary>
        /// Must run after the constructor and after Parent is set, because the subscriptions pass
        /// Parent.DeviceServerID. Each switch's entries 0x00 and 0x01 are subscribed to the press
        /// and release ids without sending a notification. Both lights are then set to the off
        /// colour, and RunningFlag is set last so presses are handled only once the lights are in a
        /// known state.
        /// </summary>
        public void AudioRackRunnin()
        {
            AssignCopySW.SurfaceSubscriptionNoNotify(AssignCopySW.SvMap, 0x00, (ushort)StateVariableIDs.AssignCtlSvIds.Copy, Handle, Parent.DeviceServerID);
            AssignCopySW.SurfaceSubscriptionNoNotify(AssignCopySW.SvMap, 0x01, (ushort)StateVariableIDs.AssignCtlSvIds.AcCopyReleaseSv, Handle, Parent.DeviceServerID);
            AssignSafeSW.SurfaceSubscriptionNoNotify(AssignSafeSW.SvMap, 0x00, (ushort)StateVariableIDs.AssignCtlSvIds.Safe, Handle, Parent.DeviceServerID);
            AssignSafeSW.SurfaceSubscriptionNoNotify(AssignSafeSW.SvMap, 0x01, (ushort)StateVariableIDs.AssignCtlSvIds.SafeReleased, Handle, Parent.DeviceServerID);

            AssignCopySW.updateSwitchStatus((byte)OffSingleColour);
            AssignSafeSW.updateSwitchStatus((byte)OffSingleColour);

            RunningFlag = true;
        }

        /// <summary>
        /// Every message type returns 0, including one whose processing threw, since exceptions are
        /// logged here and not passed on.
        /// </summary>
        public override ushort EntryPointMessage(Message message)
        {
            try
            {
                // A server message decodes into the matching state variable and then runs the
                // handler for its id, if one exists.
                if (message.MessageType == Message.eMsgType.SERVER) //type 9
                {
                    ushort svid = message.SvParamID;
                    SvMap.TryGetValue((StateVariableIDs.AssignCtlSvIds)svid, out StateVars query);
                    DecodeMessage(message, query);
                    SvFunctionMap.TryGetValue(svid, out CommandHandler command);
                    command?.Invoke(svid);
                }
                else if (message.MessageType == Message.eMsgType.SUBSCRIPTION) //type 8
                {
                    ushort svid = message.SvParamID;
                    SvMap.TryGetValue((StateVariableIDs.AssignCtlSvIds)svid, out StateVars query);
                    DecodeMessage(message, query);
                }
                else
                {
                    // Message types other than server and subscription go to the base class
                    // unchanged.
                    base.EntryPointMessage(message);
                }
            }
            catch (Exception e)
            {
                Logger.Write($"Can't find SV in this swap controller object {Name}", MelriRa.Properties.ClassSettings.Default.ProcessName);
                Logger.Write(e.ToString(), MelriRa.Properties.ClassSettings.Default.ProcessName);
            }


            return (0);
        }

        /// <summary>
        /// Deactivates the input-select set, sends a spoofed press (Data 0x01) for switch 42 on the
        /// LayerController's own handle, and then marks assign active. CopyReleased reverses each
        /// of these steps.
        /// </summary>
        public void CopySelect(ushort offset)
        {
            if (RunningFlag)
            {
                //Generate Spoof switch
                MainWindow.LargeScreenSurface?.LayerController?.InputSelectAssignment?.DeActivateSet();
                SpoofSwitch spoof = new SpoofSwitch(MainWindow.LargeScreenSurface.LayerController);
                spoof.SetServer(MainWindow.LargeScreenSurface.LayerController.Handle, (ushort)42, MainWindow.LargeScreenSurface.LayerController.Handle);
                spoof.Data = 0x01;     //pressed
                spoof.SpoofData();
                spoof.SendSpoof();

                MainWindow.LargeScreenSurface.LayerController.AssignActive = true;
            }
        }
        /// <summary>
        /// AssignActive is cleared before the release is sent. A SelectedIndex of 0xff skips
        /// unlighting a select switch. The release uses the same id 42 with Data 0x00, closing the
        /// press that CopySelect sent.
        /// </summary>
        public void CopyReleased(ushort Data)
        {
            MainWindow.LargeScreenSurface.LayerController.AssignActive = false;
            ushort sel = MainWindow.LargeScreenSurface.LayerController.SelectedIndex;
            SpoofSwitch spoof = new SpoofSwitch(MainWindow.LargeScreenSurface.LayerController);
            spoof.SetServer(MainWindow.LargeScreenSurface.LayerController.Handle, (ushort)42, MainWindow.LargeScreenSurface.LayerController.Handle);
            //Unlight the selected entry
            if (sel != 0xff)
                MainWindow.LargeScreenSurface.LayerController.updateSelectSwitches(sel, false);
            //Destination button
            spoof.Data = 0x00;     //released
            spoof.SpoofData();
            spoof.SendSpoof();
            // The input-select set is reactivated only while the cpwnd window is shown and the set
            // is reported inactive. This restores what CopySelect deactivated.
            if (MainWindow.LargeScreenSurface.cpwnd.IsShown)
            {
                if (MainWindow.LargeScreenSurface.LayerController.InputSelectAssignment?.Active == false)
                {
                    MainWindow.LargeScreenSurface.LayerController.InputSelectAssignment?.ActivateSet();
                }
            }
        }
        /// <summary>
        /// Same sequence as CopySelect, but it spoofs switch 50.
        /// </summary>
        public void SafeSelect(ushort Data)
        {
            if (RunningFlag)
            {
                //Generate Spoof switch
                MainWindow.LargeScreenSurface?.LayerController?.InputSelectAssignment?.DeActivateSet();
                SpoofSwitch spoof = new SpoofSwitch(MainWindow.LargeScreenSurface.LayerController);
                spoof.SetServer(MainWindow.LargeScreenSurface.LayerController.Handle, (ushort)50, MainWindow.LargeScreenSurface.LayerController.Handle);
                spoof.Data = 0x01;     //pressed
                spoof.SpoofData();
                spoof.SendSpoof();

                MainWindow.LargeScreenSurface.LayerController.AssignActive = true;
            }
        }
        /// <summary>
        /// Mirrors CopyReleased for switch 50. The input-select set is restored only while
        /// RecallSafeWnd is shown.
        /// </summary>
        public void SafeRelease(ushort Data)
        {
            MainWindow.LargeScreenSurface.LayerController.AssignActive = false;
            ushort sel = MainWindow.LargeScreenSurface.LayerController.SelectedIndex;
            SpoofSwitch spoof = new SpoofSwitch(MainWindow.LargeScreenSurface.LayerController);
            spoof.SetServer(MainWindow.LargeScreenSurface.LayerController.Handle, (ushort)50, MainWindow.LargeScreenSurface.LayerController.Handle);
            //Unlight the selected entry
            if (sel != 0xff)
                MainWindow.LargeScreenSurface.LayerController.updateSelectSwitches(sel, false);
            //Destination button
            spoof.Data = 0x00;     //released
            spoof.SpoofData();
            spoof.SendSpoof();
            if (MainWindow.LargeScreenSurface.RecallSafeWnd.IsShown)
            {
                if (MainWindow.LargeScreenSurface.LayerController.InputSelectAssignment?.Active == false)
                {
                    MainWindow.LargeScreenSurface.LayerController.InputSelectAssignment?.ActivateSet();
                }
            }
        }

        /// <summary>
        /// TopAssignSW is the same object as AssignSafeSW, so this changes the AssignTop switch
        /// that SafeSelect also uses. Entry 0x02 of that switch's SvMap is set to 1 and its
        /// subscriber is notified.
        /// </summary>
        public void AssignFunction(ushort Data)
        {
            AssignFlag = true;
            TopAssignSW.SvMap.TryGetValue(0x02, out StateVars BitStateSV);   //set the BIT bit
            ((StateVarsSwitch)BitStateSV).Data = 0x01;   //set bit
            BitStateSV.NotifySubscriber();  //this should set the bit surface side.         
            // Both the on and the off flash settings get the value BL + 0x03 cast to SwitchFlash,
            // so the two phases are identical.
            TopAssignSW.SetupFlashOnOff((SwitchDrv.SwitchFlash)(SwitchDrv.SwitchColours.BL + 0x03), (SwitchDrv.SwitchFlash)(SwitchDrv.SwitchColours.BL + 0x03));
        }

        /// <summary>
        /// Returns at once unless AssignFunction ran since the last exit. Otherwise it clears entry
        /// 0x02, notifies the subscriber, and sets both flash phases to BL + 0x00.
        /// </summary>
        public void AssignExitFunction(ushort Data)
        {
            if (!AssignFlag) return;
            AssignFlag = false;
            TopAssignSW.SvMap.TryGetValue(0x02, out StateVars BitStateSV);   //clear the BIT bit
            ((StateVarsSwitch)BitStateSV).Data = 0x00;   //clear bit
            BitStateSV.NotifySubscriber();  //this should set the bit surface side.

            TopAssignSW.SetupFlashOnOff((SwitchDrv.SwitchFlash)(SwitchDrv.SwitchColours.BL + 0x00), (SwitchDrv.SwitchFlash)(SwitchDrv.SwitchColours.BL + 0x00));

        }
    }

}
