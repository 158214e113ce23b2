/*
 * Runs the one-time startup sequence of the main surface device once its controllers exist. It
 * hooks up hardware input events, starts the USB background timers and sends USB init data. It
 * then builds and activates a system assignment set that binds numbered values on the audio rack,
 * a side-specific monitor mode controller and sixteen delay group controllers to this device.
 * After activation it runs the per-feature assign methods, tells the assign controller, the layer
 * controller and the socket remapper that the rack is running, and sets AudioRunningFlag. The
 * splash screen's progress bar is stepped at fixed milestones and cleared at the end, and the last
 * steps register the meter data handler and configure the window creation timer under
 * DispatcherLock.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Threading;
using System.Windows;
using Galritra;
using Galritra.Messages;
using Galritra.Objects;
using Galritra.Objects.StateVariablesIds;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using SharedResources;
using static Galritra.Globals;
using SysMessage = Galritra.Messages.Message;

namespace Etype_MainSurface
{
    public partial class MainSurfaceDm : SurfaceDevice, INotifyPropertyChanged
    {
		#region Public Methods
        /// <summary>
        /// Performs startup in a strict order: hardware inputs are hooked first, USB traffic starts
        /// next, assignments are built and activated, and only then are the controllers told the
        /// rack is running. Nothing in this method catches exceptions, so a throw from any step
        /// leaves every later step undone, including setting AudioRunningFlag and clearing the
        /// splash bar.
        /// </summary>
        public void GoStartupThread()
        {
            // Written through the Enterprise Library Logger, so where this message ends up depends
            // on the logging configuration.
            Logger.Write("Running Startup Thread");
            // Dispatcher.Invoke runs UpdateBarStatus synchronously on the splash screen's thread
            // and blocks this thread until it returns. The same call is repeated at each milestone
            // below, so adding or removing a milestone changes how many progress updates the
            // splash screen receives.
            MainWindow.SplashScreen.Dispatcher.Invoke(new Splash.UpdateProgressStatus(MainWindow.SplashScreen.UpdateBarStatus));
            // The layer, assign, extra-object and lower and upper encoder hookups all finish
            // before the USB background timers are started below.
            this.LayerController.addHardwareEventsIn();
            this.AssignController.addHardwareEventsIn();
            this.AddExtraObjectsHardware();
            this.LowerEncoderCtrl.addHardwareEventsIn();
            UpperEncoderCtrl.addHardwareEventsIn();

            MainWindow.SplashScreen.Dispatcher.Invoke(new Splash.UpdateProgressStatus(MainWindow.SplashScreen.UpdateBarStatus));

            // ThreadStartFunction receives MyDeviceManager cast to MainSurfaceDm as it stands at
            // this point, before MyDeviceManager is set to this instance further down. The cast
            // throws InvalidCastException if the field holds a different SurfaceDevice type.
            ThreadStartFunction((MainSurfaceDm)MyDeviceManager);

            MainWindow.SplashScreen.Dispatcher.Invoke(new Splash.UpdateProgressStatus(MainWindow.SplashScreen.UpdateBarStatus));

            // ready to start subscribing to usb messages.
            StartUsbBackgroundTimers();
            // Init data is sent only after the background timers have been started, following the
            // comment above.
            SendUsbInitData();
            // From here on MyDeviceManager and Parent both refer to this instance, so every
            // AssignmentSet created below is given this device as its SurfaceDevice.
            this.MyDeviceManager = this;
            this.Parent = this.MyDeviceManager;

            // MeterAssignment is built with the same owner, but this method adds no entries to it.
            MeterAssignment = new AssignmentSet("Meters Assignments", (SurfaceDevice)MyDeviceManager);

            // Every entry in this set passes this device's Name first, with PutGetAndSubscribe as
            // the control code and Update as the event mode. Only the target object and the three
            // numbers vary, so a new entry is made by copying a row and changing just those.
            AssignmentSet SysAssignments = new AssignmentSet(STR_SystemAssignments, (SurfaceDevice)MyDeviceManager);
            // In most rows the fourth and fifth numbers are equal. The pairing between the third
            // number and those two is fixed per row and follows no running order, so each row has
            // to be kept as a unit.
            SysAssignments.AddAssignment(Name, STR_AudioRackName, 593, 260, 260, SysMessage.eConnectionControlCodes.PutGetAndSubscribe, SysMessage.eEventMode.Update);
            SysAssignments.AddAssignment(Name, STR_AudioRackName, 626, 30, 30, SysMessage.eConnectionControlCodes.PutGetAndSubscribe, SysMessage.eEventMode.Update);
            SysAssignments.AddAssignment(Name, STR_AudioRackName, 624, 31, 31, SysMessage.eConnectionControlCodes.PutGetAndSubscribe, SysMessage.eEventMode.Update);
            SysAssignments.AddAssignment(Name, STR_AudioRackName, 627, 33, 33, SysMessage.eConnectionControlCodes.PutGetAndSubscribe, SysMessage.eEventMode.Update);
            SysAssignments.AddAssignment(Name, STR_AudioRackName, 628, 32, 32, SysMessage.eConnectionControlCodes.PutGetAndSubscribe, SysMessage.eEventMode.Update);
            SysAssignments.AddAssignment(Name, STR_AudioRackName, 629, 34, 34, SysMessage.eConnectionControlCodes.PutGetAndSubscribe, SysMessage.eEventMode.Update);
            // These two rows break the equal-pair pattern: the fourth argument is 65535 while the
            // fifth is 15 and 16, so they should not be used as a template for other rows.
            SysAssignments.AddAssignment(Name, STR_AudioRackName, 108, 65535, 15, SysMessage.eConnectionControlCodes.PutGetAndSubscribe, SysMessage.eEventMode.Update);
            SysAssignments.AddAssignment(Name, STR_AudioRackName, 109, 65535, 16, SysMessage.eConnectionControlCodes.PutGetAndSubscribe, SysMessage.eEventMode.Update);
            SysAssignments.AddAssignment(Name, STR_AudioRackName, 377, 21, 21, SysMessage.eConnectionControlCodes.PutGetAndSubscribe, SysMessage.eEventMode.Update);
            SysAssignments.AddAssignment(Name, STR_AudioRackName, 378, 28, 28, SysMessage.eConnectionControlCodes.PutGetAndSubscribe, SysMessage.eEventMode.Update);
            SysAssignments.AddAssignment(Name, STR_AudioRackName, 379, 29, 29, SysMessage.eConnectionControlCodes.PutGetAndSubscribe, SysMessage.eEventMode.Update);
            SysAssignments.AddAssignment(Name, STR_AudioRackName, 644, 510, 510, SysMessage.eConnectionControlCodes.PutGetAndSubscribe, SysMessage.eEventMode.Update);
            SysAssignments.AddAssignment(Name, STR_AudioRackName, 645, 511, 511, SysMessage.eConnectionControlCodes.PutGetAndSubscribe, SysMessage.eEventMode.Update);
            SysAssignments.AddAssignment(Name, STR_AudioRackName, 646, 512, 512, SysMessage.eConnectionControlCodes.PutGetAndSubscribe, SysMessage.eEventMode.Update);
            SysAssignments.AddAssignment(Name, STR_AudioRackName, 117, 2, 2, SysMessage.eConnectionControlCodes.PutGetAndSubscribe, SysMessage.eEventMode.Update);
            SysAssignments.AddAssignment(Name, STR_AudioRackName, 118, 3, 3, SysMessage.eConnectionControlCodes.PutGetAndSubscribe, SysMessage.eEventMode.Update);
            SysAssignments.AddAssignment(Name, STR_AudioRackName, 119, 4, 4, SysMessage.eConnectionControlCodes.PutGetAndSubscribe, SysMessage.eEventMode.Update);
            SysAssignments.AddAssignment(Name, STR_AudioRackName, 120, 5, 5, SysMessage.eConnectionControlCodes.PutGetAndSubscribe, SysMessage.eEventMode.Update);
            SysAssignments.AddAssignment(Name, STR_AudioRackName, 121, 6, 6, SysMessage.eConnectionControlCodes.PutGetAndSubscribe, SysMessage.eEventMode.Update);
            SysAssignments.AddAssignment(Name, STR_AudioRackName, 122, 7, 7, SysMessage.eConnectionControlCodes.PutGetAndSubscribe, SysMessage.eEventMode.Update);
            SysAssignments.AddAssignment(Name, STR_AudioRackName, 126, 255, 255, SysMessage.eConnectionControlCodes.PutGetAndSubscribe, SysMessage.eEventMode.Update);
            SysAssignments.AddAssignment(Name, STR_AudioRackName, 127, 256, 256, SysMessage.eConnectionControlCodes.PutGetAndSubscribe, SysMessage.eEventMode.Update);
            SysAssignments.AddAssignment(Name, STR_AudioRackName, 128, 257, 257, SysMessage.eConnectionControlCodes.PutGetAndSubscribe, SysMessage.eEventMode.Update);
            SysAssignments.AddAssignment(Name, STR_AudioRackName, 565, 35, 35, SysMessage.eConnectionControlCodes.PutGetAndSubscribe, SysMessage.eEventMode.Update);
            SysAssignments.AddAssignment(Name, STR_AudioRackName, 25, 22, 22, SysMessage.eConnectionControlCodes.PutGetAndSubscribe, SysMessage.eEventMode.Update);
            SysAssignments.AddAssignment(Name, STR_AudioRackName, 26, 23, 23, SysMessage.eConnectionControlCodes.PutGetAndSubscribe, SysMessage.eEventMode.Update);
            SysAssignments.AddAssignment(Name, STR_AudioRackName, 27, 24, 24, SysMessage.eConnectionControlCodes.PutGetAndSubscribe, SysMessage.eEventMode.Update);
            SysAssignments.AddAssignment(Name, STR_AudioRackName, 28, 25, 25, SysMessage.eConnectionControlCodes.PutGetAndSubscribe, SysMessage.eEventMode.Update);
            SysAssignments.AddAssignment(Name, STR_AudioRackName, 29, 26, 26, SysMessage.eConnectionControlCodes.PutGetAndSubscribe, SysMessage.eEventMode.Update);
            SysAssignments.AddAssignment(Name, STR_AudioRackName, 30, 27, 27, SysMessage.eConnectionControlCodes.PutGetAndSubscribe, SysMessage.eEventMode.Update);
            SysAssignments.AddAssignment(Name, STR_AudioRackName, 600, 273, 273, SysMessage.eConnectionControlCodes.PutGetAndSubscribe, SysMessage.eEventMode.Update);
            SysAssignments.AddAssignment(Name, STR_AudioRackName, 601, 274, 274, SysMessage.eConnectionControlCodes.PutGetAndSubscribe, SysMessage.eEventMode.Update);
            SysAssignments.AddAssignment(Name, STR_AudioRackName, 602, 275, 275, SysMessage.eConnectionControlCodes.PutGetAndSubscribe, SysMessage.eEventMode.Update);
            // Third numbers 603 and 604 map to 277 and 276, crossing the otherwise ascending
            // order; sorting these rows by value would swap the pairings.
            SysAssignments.AddAssignment(Name, STR_AudioRackName, 603, 277, 277, SysMessage.eConnectionControlCodes.PutGetAndSubscribe, SysMessage.eEventMode.Update);
            SysAssignments.AddAssignment(Name, STR_AudioRackName, 604, 276, 276, SysMessage.eConnectionControlCodes.PutGetAndSubscribe, SysMessage.eEventMode.Update);
            SysAssignments.AddAssignment(Name, STR_AudioRackName, 608, 19, 19, SysMessage.eConnectionControlCodes.PutGetAndSubscribe, SysMessage.eEventMode.Update);
            SysAssignments.AddAssignment(Name, STR_AudioRackName, 638, 281, 281, SysMessage.eConnectionControlCodes.PutGetAndSubscribe, SysMessage.eEventMode.Update);
            SysAssignments.AddAssignment(Name, STR_AudioRackName, 639, 282, 282, SysMessage.eConnectionControlCodes.PutGetAndSubscribe, SysMessage.eEventMode.Update);
            SysAssignments.AddAssignment(Name, STR_AudioRackName, 640, 283, 283, SysMessage.eConnectionControlCodes.PutGetAndSubscribe, SysMessage.eEventMode.Update);
            SysAssignments.AddAssignment(Name, STR_AudioRackName, 606, 509, 509, SysMessage.eConnectionControlCodes.PutGetAndSubscribe, SysMessage.eEventMode.Update);
            // The process name from ProcessParameters picks a side: left master or slave, right
            // master or slave, or neither. With neither, no monitor mode controller entries are
            // added at all.
            if (MainWindow.LargeScreenSurface.MyMainWindows.ProcessParameters.IpProcessName == STR_LeftMasterSurfaceName || MainWindow.LargeScreenSurface.MyMainWindows.ProcessParameters.IpProcessName == STR_LeftSlaveSurfaceName)
            {
                // Only the left side adds the audio rack entry 605 to 508; the right branch has no
                // counterpart to it.
                SysAssignments.AddAssignment(Name, STR_AudioRackName, 605, 508, 508, SysMessage.eConnectionControlCodes.PutGetAndSubscribe, SysMessage.eEventMode.Update);
                SysAssignments.AddAssignment(Name, BaseObject.LeftMonitorModeControllerName, 2, 43, 43, SysMessage.eConnectionControlCodes.PutGetAndSubscribe, SysMessage.eEventMode.Update);
                SysAssignments.AddAssignment(Name, BaseObject.LeftMonitorModeControllerName, 0, 42, 42, SysMessage.eConnectionControlCodes.PutGetAndSubscribe, SysMessage.eEventMode.Update);
                SysAssignments.AddAssignment(Name, BaseObject.LeftMonitorModeControllerName, 3, 44, 44, SysMessage.eConnectionControlCodes.PutGetAndSubscribe, SysMessage.eEventMode.Update);
                SysAssignments.AddAssignment(Name, BaseObject.LeftMonitorModeControllerName, 4, 45, 45, SysMessage.eConnectionControlCodes.PutGetAndSubscribe, SysMessage.eEventMode.Update);
                SysAssignments.AddAssignment(Name, BaseObject.LeftMonitorModeControllerName, 5, 46, 46, SysMessage.eConnectionControlCodes.PutGetAndSubscribe, SysMessage.eEventMode.Update);
                SysAssignments.AddAssignment(Name, BaseObject.LeftMonitorModeControllerName, 6, 47, 47, SysMessage.eConnectionControlCodes.PutGetAndSubscribe, SysMessage.eEventMode.Update);
                SysAssignments.AddAssignment(Name, BaseObject.LeftMonitorModeControllerName, 8, 48, 48, SysMessage.eConnectionControlCodes.PutGetAndSubscribe, SysMessage.eEventMode.Update);
                SysAssignments.AddAssignment(Name, BaseObject.LeftMonitorModeControllerName, 9, 49, 49, SysMessage.eConnectionControlCodes.PutGetAndSubscribe, SysMessage.eEventMode.Update);
                SysAssignments.AddAssignment(Name, BaseObject.LeftMonitorModeControllerName, 10, 50, 50, SysMessage.eConnectionControlCodes.PutGetAndSubscribe, SysMessage.eEventMode.Update);
                SysAssignments.AddAssignment(Name, BaseObject.LeftMonitorModeControllerName, 11, 51, 51, SysMessage.eConnectionControlCodes.PutGetAndSubscribe, SysMessage.eEventMode.Update);
            }
            else if (MainWindow.LargeScreenSurface.MyMainWindows.ProcessParameters.IpProcessName == STR_RightMasterSurfaceName || MainWindow.LargeScreenSurface.MyMainWindows.ProcessParameters.IpProcessName == STR_RightSlaveSurfaceName)
            {
                // These are the same ten rows as the left branch, aimed at
                // RightMonitorModeControllerName. The third numbers skip 1 and 7, while the fourth
                // numbers run 42 to 51 with no gaps, and 0 maps to 42 while 2 maps to 43.
                SysAssignments.AddAssignment(Name, BaseObject.RightMonitorModeControllerName, 2, 43, 43, SysMessage.eConnectionControlCodes.PutGetAndSubscribe, SysMessage.eEventMode.Update);
                SysAssignments.AddAssignment(Name, BaseObject.RightMonitorModeControllerName, 0, 42, 42, SysMessage.eConnectionControlCodes.PutGetAndSubscribe, SysMessage.eEventMode.Update);
                SysAssignments.AddAssignment(Name, BaseObject.RightMonitorModeControllerName, 3, 44, 44, SysMessage.eConnectionControlCodes.PutGetAndSubscribe, SysMessage.eEventMode.Update);
                SysAssignments.AddAssignment(Name, BaseObject.RightMonitorModeControllerName, 4, 45, 45, SysMessage.eConnectionControlCodes.PutGetAndSubscribe, SysMessage.eEventMode.Update);
                SysAssignments.AddAssignment(Name, BaseObject.RightMonitorModeControllerName, 5, 46, 46, SysMessage.eConnectionControlCodes.PutGetAndSubscribe, SysMessage.eEventMode.Update);
                SysAssignments.AddAssignment(Name, BaseObject.RightMonitorModeControllerName, 6, 47, 47, SysMessage.eConnectionControlCodes.PutGetAndSubscribe, SysMessage.eEventMode.Update);
                SysAssignments.AddAssignment(Name, BaseObject.RightMonitorModeControllerName, 8, 48, 48, SysMessage.eConnectionControlCodes.PutGetAndSubscribe, SysMessage.eEventMode.Update);
                SysAssignments.AddAssignment(Name, BaseObject.RightMonitorModeControllerName, 9, 49, 49, SysMessage.eConnectionControlCodes.PutGetAndSubscribe, SysMessage.eEventMode.Update);
                SysAssignments.AddAssignment(Name, BaseObject.RightMonitorModeControllerName, 10, 50, 50, SysMessage.eConnectionControlCodes.PutGetAndSubscribe, SysMessage.eEventMode.Update);
                SysAssignments.AddAssignment(Name, BaseObject.RightMonitorModeControllerName, 11, 51, 51, SysMessage.eConnectionControlCodes.PutGetAndSubscribe, SysMessage.eEventMode.Update);
            }

            // Delay group controllers are addressed by DelaygroupControllerNames indices 1 through
            // 16, and index 0 is not used here. In this block the third argument is 3 and the
            // number is 512 plus the index, so index 5 gives 517.
            SysAssignments.AddAssignment(this.Name, BaseObject.DelaygroupControllerNames[1], 3, 513, 513, SysMessage.eConnectionControlCodes.PutGetAndSubscribe, SysMessage.eEventMode.Update);
            SysAssignments.AddAssignment(this.Name, BaseObject.DelaygroupControllerNames[2], 3, 514, 514, SysMessage.eConnectionControlCodes.PutGetAndSubscribe, SysMessage.eEventMode.Update);
            SysAssignments.AddAssignment(this.Name, BaseObject.DelaygroupControllerNames[3], 3, 515, 515, SysMessage.eConnectionControlCodes.PutGetAndSubscribe, SysMessage.eEventMode.Update);
            SysAssignments.AddAssignment(this.Name, BaseObject.DelaygroupControllerNames[4], 3, 516, 516, SysMessage.eConnectionControlCodes.PutGetAndSubscribe, SysMessage.eEventMode.Update);
            SysAssignments.AddAssignment(this.Name, BaseObject.DelaygroupControllerNames[5], 3, 517, 517, SysMessage.eConnectionControlCodes.PutGetAndSubscribe, SysMessage.eEventMode.Update);
            SysAssignments.AddAssignment(this.Name, BaseObject.DelaygroupControllerNames[6], 3, 518, 518, SysMessage.eConnectionControlCodes.PutGetAndSubscribe, SysMessage.eEventMode.Update);
            SysAssignments.AddAssignment(this.Name, BaseObject.DelaygroupControllerNames[7], 3, 519, 519, SysMessage.eConnectionControlCodes.PutGetAndSubscribe, SysMessage.eEventMode.Update);
            SysAssignments.AddAssignment(this.Name, BaseObject.DelaygroupControllerNames[8], 3, 520, 520, SysMessage.eConnectionControlCodes.PutGetAndSubscribe, SysMessage.eEventMode.Update);
            SysAssignments.AddAssignment(this.Name, BaseObject.DelaygroupControllerNames[9], 3, 521, 521, SysMessage.eConnectionControlCodes.PutGetAndSubscribe, SysMessage.eEventMode.Update);
            SysAssignments.AddAssignment(this.Name, BaseObject.DelaygroupControllerNames[10], 3, 522, 522, SysMessage.eConnectionControlCodes.PutGetAndSubscribe, SysMessage.eEventMode.Update);
            SysAssignments.AddAssignment(this.Name, BaseObject.DelaygroupControllerNames[11], 3, 523, 523, SysMessage.eConnectionControlCodes.PutGetAndSubscribe, SysMessage.eEventMode.Update);
            SysAssignments.AddAssignment(this.Name, BaseObject.DelaygroupControllerNames[12], 3, 524, 524, SysMessage.eConnectionControlCodes.PutGetAndSubscribe, SysMessage.eEventMode.Update);
            SysAssignments.AddAssignment(this.Name, BaseObject.DelaygroupControllerNames[13], 3, 525, 525, SysMessage.eConnectionControlCodes.PutGetAndSubscribe, SysMessage.eEventMode.Update);
            SysAssignments.AddAssignment(this.Name, BaseObject.DelaygroupControllerNames[14], 3, 526, 526, SysMessage.eConnectionControlCodes.PutGetAndSubscribe, SysMessage.eEventMode.Update);
            SysAssignments.AddAssignment(this.Name, BaseObject.DelaygroupControllerNames[15], 3, 527, 527, SysMessage.eConnectionControlCodes.PutGetAndSubscribe, SysMessage.eEventMode.Update);
            SysAssignments.AddAssignment(this.Name, BaseObject.DelaygroupControllerNames[16], 3, 528, 528, SysMessage.eConnectionControlCodes.PutGetAndSubscribe, SysMessage.eEventMode.Update);
            // This is a second pass over the same sixteen controllers, with 0 as the third
            // argument and 528 plus the index as the number, so index 5 gives 533. A seventeenth
            // group in the block above would get 529, which this block already uses for index 1.
            SysAssignments.AddAssignment(this.Name, BaseObject.DelaygroupControllerNames[1], 0, 529, 529, SysMessage.eConnectionControlCodes.PutGetAndSubscribe, SysMessage.eEventMode.Update);
            SysAssignments.AddAssignment(this.Name, BaseObject.DelaygroupControllerNames[2], 0, 530, 530, SysMessage.eConnectionControlCodes.PutGetAndSubscribe, SysMessage.eEventMode.Update);
            SysAssignments.AddAssignment(this.Name, BaseObject.DelaygroupControllerNames[3], 0, 531, 531, SysMessage.eConnectionControlCodes.PutGetAndSubscribe, SysMessage.eEventMode.Update);
            SysAssignments.AddAssignment(this.Name, BaseObject.DelaygroupControllerNames[4], 0, 532, 532, SysMessage.eConnectionControlCodes.PutGetAndSubscribe, SysMessage.eEventMode.Update);
            SysAssignments.AddAssignment(this.Name, BaseObject.DelaygroupControllerNames[5], 0, 533, 533, SysMessage.eConnectionControlCodes.PutGetAndSubscribe, SysMessage.eEventMode.Update);
            SysAssignments.AddAssignment(this.Name, BaseObject.DelaygroupControllerNames[6], 0, 534, 534, SysMessage.eConnectionControlCodes.PutGetAndSubscribe, SysMessage.eEventMode.Update);
            SysAssignments.AddAssignment(this.Name, BaseObject.DelaygroupControllerNames[7], 0, 535, 535, SysMessage.eConnectionControlCodes.PutGetAndSubscribe, SysMessage.eEventMode.Update);
            SysAssignments.AddAssignment(this.Name, BaseObject.DelaygroupControllerNames[8], 0, 536, 536, SysMessage.eConnectionControlCodes.PutGetAndSubscribe, SysMessage.eEventMode.Update);
            SysAssignments.AddAssignment(this.Name, BaseObject.DelaygroupControllerNames[9], 0, 537, 537, SysMessage.eConnectionControlCodes.PutGetAndSubscribe, SysMessage.eEventMode.Update);
            SysAssignments.AddAssignment(this.Name, BaseObject.DelaygroupControllerNames[10], 0, 538, 538, SysMessage.eConnectionControlCodes.PutGetAndSubscribe, SysMessage.eEventMode.Update);
            SysAssignments.AddAssignment(this.Name, BaseObject.DelaygroupControllerNames[11], 0, 539, 539, SysMessage.eConnectionControlCodes.PutGetAndSubscribe, SysMessage.eEventMode.Update);
            SysAssignments.AddAssignment(this.Name, BaseObject.DelaygroupControllerNames[12], 0, 540, 540, SysMessage.eConnectionControlCodes.PutGetAndSubscribe, SysMessage.eEventMode.Update);
            SysAssignments.AddAssignment(this.Name, BaseObject.DelaygroupControllerNames[13], 0, 541, 541, SysMessage.eConnectionControlCodes.PutGetAndSubscribe, SysMessage.eEventMode.Update);
            SysAssignments.AddAssignment(this.Name, BaseObject.DelaygroupControllerNames[14], 0, 542, 542, SysMessage.eConnectionControlCodes.PutGetAndSubscribe, SysMessage.eEventMode.Update);
            SysAssignments.AddAssignment(this.Name, BaseObject.DelaygroupControllerNames[15], 0, 543, 543, SysMessage.eConnectionControlCodes.PutGetAndSubscribe, SysMessage.eEventMode.Update);
            SysAssignments.AddAssignment(this.Name, BaseObject.DelaygroupControllerNames[16], 0, 544, 544, SysMessage.eConnectionControlCodes.PutGetAndSubscribe, SysMessage.eEventMode.Update);
            // In these final audio rack rows the third numbers are out of order (14, 23, 24, 15
            // and so on) while the paired numbers ascend from 261, so the order of rows does not
            // mirror the order of the third numbers.
            SysAssignments.AddAssignment(Name, STR_AudioRackName, 14, 261, 261, SysMessage.eConnectionControlCodes.PutGetAndSubscribe, SysMessage.eEventMode.Update);
            SysAssignments.AddAssignment(Name, STR_AudioRackName, 23, 262, 262, SysMessage.eConnectionControlCodes.PutGetAndSubscribe, SysMessage.eEventMode.Update);
            SysAssignments.AddAssignment(Name, STR_AudioRackName, 24, 263, 263, SysMessage.eConnectionControlCodes.PutGetAndSubscribe, SysMessage.eEventMode.Update);
            SysAssignments.AddAssignment(Name, STR_AudioRackName, 15, 264, 264, SysMessage.eConnectionControlCodes.PutGetAndSubscribe, SysMessage.eEventMode.Update);
            SysAssignments.AddAssignment(Name, STR_AudioRackName, 16, 265, 265, SysMessage.eConnectionControlCodes.PutGetAndSubscribe, SysMessage.eEventMode.Update);
            SysAssignments.AddAssignment(Name, STR_AudioRackName, 17, 266, 266, SysMessage.eConnectionControlCodes.PutGetAndSubscribe, SysMessage.eEventMode.Update);
            SysAssignments.AddAssignment(Name, STR_AudioRackName, 19, 267, 267, SysMessage.eConnectionControlCodes.PutGetAndSubscribe, SysMessage.eEventMode.Update);
            SysAssignments.AddAssignment(Name, STR_AudioRackName, 21, 268, 268, SysMessage.eConnectionControlCodes.PutGetAndSubscribe, SysMessage.eEventMode.Update);
            SysAssignments.AddAssignment(Name, STR_AudioRackName, 22, 269, 269, SysMessage.eConnectionControlCodes.PutGetAndSubscribe, SysMessage.eEventMode.Update);
            SysAssignments.AddAssignment(Name, STR_AudioRackName, 649, 271, 271, SysMessage.eConnectionControlCodes.PutGetAndSubscribe, SysMessage.eEventMode.Update);
            SysAssignments.AddAssignment(Name, STR_AudioRackName, 650, 272, 272, SysMessage.eConnectionControlCodes.PutGetAndSubscribe, SysMessage.eEventMode.Update);
            SysAssignments.AddAssignment(Name, STR_AudioRackName, 651, 278, 278, SysMessage.eConnectionControlCodes.PutGetAndSubscribe, SysMessage.eEventMode.Update);
            SysAssignments.AddAssignment(Name, STR_AudioRackName, 652, 279, 279, SysMessage.eConnectionControlCodes.PutGetAndSubscribe, SysMessage.eEventMode.Update);
            // The bus setup assignments are created through a separate method for this device's
            // name after the system set is filled and before it is activated.
            CreateAssignementSetForBusesSetup(this.Name);
            // ActivateSet is called once, after every system entry above has been added, including
            // the side-specific ones.
            SysAssignments.ActivateSet();
            MainWindow.SplashScreen.Dispatcher.Invoke(new Splash.UpdateProgressStatus(MainWindow.SplashScreen.UpdateBarStatus));

            // These per-feature assign methods run only after the system set is active, and the
            // splash bar is stepped again right before them.
            this.assignBusMode();
            this.assignChannelMode();
            this.assignGEQ();
            this.assignSettingsLib();
            this.assignFX();
            this.AssignVCADisplay();
            this.AssignVCA_Layers();
            this.AssignRackNames();

            // TmpObj is reused for both name lookups below. Each lookup uses an exact
            // ObjectNameMap key. A missing key leaves TmpObj null, so the call after the cast
            // throws NullReferenceException, and a stored object of another type makes the cast
            // throw InvalidCastException.
            BaseObject TmpObj;
            ObjectNameMap.TryGetValue("AssignController", out TmpObj);
            ((AssignControllerObj)TmpObj).AudioRackRunnin();
            MainWindow.SplashScreen.Dispatcher.Invoke(new Splash.UpdateProgressStatus(MainWindow.SplashScreen.UpdateBarStatus));
            this.assignDynamics();
            MainWindow.SplashScreen.Dispatcher.Invoke(new Splash.UpdateProgressStatus(MainWindow.SplashScreen.UpdateBarStatus));
            // The executing assembly's version, as formatted by
            // SharedResources.Utils.GetFriendlyVersion, is stored under the VersionMain state
            // variable ID.
            SetStringValue(StateVariableIDs.SurfaceDeviceIDs.VersionMain, SharedResources.Utils.GetFriendlyVersion(Assembly.GetExecutingAssembly()));

            // Open a socket so the test client can connect to us
            if (!BaseObject.TestShutDown())
                SurfaceTestServer = new TestServer(this);
            // ProcessCustomLayers is set to true before the layer controller is told the rack is
            // running, so any code reached from that call that checks the flag sees true.
            ProcessCustomLayers = true;
            ObjectNameMap.TryGetValue("LayerController", out TmpObj);
            ((LayerControllerObj)TmpObj).AudioRackRunnin();
            // The socket remapper and the extra object assignments come after the layer
            // controller, as the last notifications before the running flag is set.
            SocketRemapper.AudioRackRunning();
            this.StartExtraObjectAssignments();

            // AudioRunningFlag becomes true only after every preceding step has returned, so code
            // that checks it runs after the system set has been activated.
            this.AudioRunningFlag = true;
            EcoReportData("Finishing Startup Thread");

			// ClearBarStatus follows the last progress update once startup work is done, and it is
			// invoked synchronously in the same way as the updates.
			MainWindow.SplashScreen.Dispatcher.Invoke(new Splash.ClearProgressStatus(MainWindow.SplashScreen.ClearBarStatus));
            // Assigning through the indexer replaces any handler already mapped to MeterData. This
            // registration comes after the startup work above, near the end of the method.
            SvFunctionMap[StateVariableIDs.SurfaceDeviceIDs.MeterData] = MeterData_Function;
            // Interval and Tick are set while DispatcherLock is held. Each call adds another Tick
            // subscription, so running this method twice would make WindowCreateTimerAction run
            // twice per tick. Nothing in this method starts the timer.
            lock(DispatcherLock)
            {
                WindowCreateTimer.Interval = TimeSpan.FromSeconds(5);
				WindowCreateTimer.Tick += WindowCreateTimerAction;
            }
        }

		#endregion
	}
}
