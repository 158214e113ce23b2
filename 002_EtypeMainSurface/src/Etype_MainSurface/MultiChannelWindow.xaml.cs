/*
 * Part of the MainSurfaceDm surface device that creates the left and right pop-out windows for
 * input gain, bus and output trim. A dispatcher timer builds them in a fixed order, one stage per
 * tick, and each creator returns early once its window field is set. It also builds the meter and
 * bus assignment sets, and routes hardware events to surface objects by tag name under a mutex
 * shared by both overloads. The remaining methods handle state-variable changes for user options,
 * input-channel layout switching and multi-bus button states. They pass layout work to
 * LayerController, and queue control updates on a WPF dispatcher.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Threading;
using System.ComponentModel;
using System.Windows.Ink;
using System.Threading;
using System.Windows.Media.Animation;
using System.Windows;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using System.Linq.Expressions;
using Galritra;
using Galritra.Messages;

using Galritra.Objects;
using MelriRa;
using LorroFen;
using MelriRa.GUIControls;
using Microsoft.Surface.Presentation.Controls;
using Galritra.Objects.StateVariablesIds;


namespace Etype_MainSurface
{
    public partial class MainSurfaceDm : SurfaceDevice, INotifyPropertyChanged
    {
    /// <summary>
    /// Creates the left bus pop-out once; while busextendwnd_left is set, later calls do nothing.
    /// The strip's middle control at index 0 is passed to the window, which is placed at the
    /// multichannel window's left edge and vertically at MainScreen.Way_OffscreenTop.
    /// </summary>
    public void CreateExBusWindowLeft()
        {

            if (busextendwnd_left == null)
            {

                Galritra.Objects.EncoderCtrlObj encoderCtrlItem = LeftEncoderCtrl;

                busextendwnd_left = new BusExtendedWnd(this, MyMultiChannelWindow.myStripController.SingleMiddleControl(0), encoderCtrlItem)
                {
                    Left = (int)MyMultiChannelWindow.Left,
                    Top = MainScreen.Way_OffscreenTop
                };

                
                // LeftBusWndWidth is reset to 0 before the window is shown.
                MyMultiChannelWindow.LeftBusWndWidth = 0;
                busextendwnd_left.Show();
                // IsLeftWnd, Topmost, activation and Owner are set after Show(). Owner ties the
                // pop-out to MainWindow.MultiChannelWindow, so WPF keeps it above that window and
                // minimises and closes it with its owner.
                busextendwnd_left.IsLeftWnd = true;

                busextendwnd_left.Topmost = true;
                busextendwnd_left.Activate();
                busextendwnd_left.Owner = MainWindow.MultiChannelWindow;
                busextendwnd_left.Visibility = Visibility.Visible;

            }
        }

        /// <summary>
        /// Mirror of CreateExBusWindowLeft for the right side, using the middle control at index 15
        /// and IsLeftWnd = false.
        /// </summary>
        public void CreateExBusWindowRight()
        {
          
            if (busextendwnd_right == null)
            {

                Galritra.Objects.EncoderCtrlObj encoderCtrlItem = RightEncoderCtrl;

                busextendwnd_right = new BusExtendedWnd(this, MyMultiChannelWindow.myStripController.SingleMiddleControl(15), encoderCtrlItem)
                {
                    Left = (int)(MyMultiChannelWindow.Left + 1920),
                    Top = MainScreen.Way_OffscreenTop
                };

                    // Moves the window left by its own Width, so its right edge sits 1920 pixels
                    // right of the multichannel window's left edge. For example, with Left = 0 and
                    // Width = 300 the window ends up at 1620.
                    busextendwnd_right.Left = busextendwnd_right.Left - busextendwnd_right.Width - 0;


                MyMultiChannelWindow.RightBusWndWidth = 0;
                busextendwnd_right.Show();
                busextendwnd_right.IsLeftWnd = false;

                busextendwnd_right.Topmost = true;
                busextendwnd_right.Activate();
                busextendwnd_right.Owner = MainWindow.MultiChannelWindow;
                busextendwnd_right.Visibility = Visibility.Visible;

            }
        }

        /// <summary>
        /// Creates the left input-gain pop-out once, with the left encoder control, FlipToRight =
        /// false and the strip's top control at index 0.
        /// </summary>
        public void CreateExGainWindowLeft()
        {

            if (inputgainwnd_left == null)
            {

                Galritra.Objects.EncoderCtrlObj encoderCtrlItem = LeftEncoderCtrl;

                inputgainwnd_left = new InputGainExtendedWnd(encoderCtrlItem)
                {
                    Left = (int)MyMultiChannelWindow.Left,
                    Top = MainScreen.Way_OffscreenTop
                };

                // LeftInputGainWndWidth is cleared before showing, in the same way the bus creator
                // clears LeftBusWndWidth.
                MyMultiChannelWindow.LeftInputGainWndWidth = 0;
                inputgainwnd_left.MyDm = this;
                inputgainwnd_left.FlipToRight = false;
                inputgainwnd_left.Show();
                // TopControlsItem is assigned only after Show(), in the same order the right-hand
                // gain creator uses.
                inputgainwnd_left.TopControlsItem = MyMultiChannelWindow.myStripController.SingleTopControl(0);

                inputgainwnd_left.IsLeftWnd = true;
                inputgainwnd_left.Topmost = true;
                inputgainwnd_left.Activate();
                inputgainwnd_left.Owner = MainWindow.MultiChannelWindow;
                inputgainwnd_left.Visibility = Visibility.Visible;

            }
        }

        /// <summary>
        /// Right-hand input-gain pop-out, built the same way as the left one. It uses the right
        /// encoder control, top control 15, FlipToRight = true and IsLeftWnd = false.
        /// </summary>
        public void CreateExGainWindowRight()
        {
        
            if (inputgainwnd_right == null)
            {
                Galritra.Objects.EncoderCtrlObj encoderCtrlItem = RightEncoderCtrl;

                inputgainwnd_right = new InputGainExtendedWnd(encoderCtrlItem)
                {
                    Left = (int)(MyMultiChannelWindow.Left + 1920),
                    Top = MainScreen.Way_OffscreenTop
                };

                   // Right-aligns the window the same way as the right bus window: Left + 1920
                   // minus the window's own Width.
                   inputgainwnd_right.Left = inputgainwnd_right.Left - inputgainwnd_right.Width - 0;


                MyMultiChannelWindow.RightInputGainWndWidth = 0;
                inputgainwnd_right.MyDm = this;
                inputgainwnd_right.FlipToRight = true;
                inputgainwnd_right.Show();
                inputgainwnd_right.TopControlsItem = MyMultiChannelWindow.myStripController.SingleTopControl(15);
                
                inputgainwnd_right.IsLeftWnd = false;
                inputgainwnd_right.Topmost = true;
                inputgainwnd_right.Activate();
                inputgainwnd_right.Owner = MainWindow.MultiChannelWindow;
                inputgainwnd_right.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Creates the left output-trim pop-out once. Unlike the gain and bus creators, it sets
        /// OutputTrim_Width to the new window's Width instead of clearing a width field. It uses
        /// the output top control at index 0.
        /// </summary>
        public void CreateExOutputTrimLeftWindow()
        {
            
            if (outputtrimwnd_left == null)
            {

                Galritra.Objects.EncoderCtrlObj encoderCtrlItem = LeftEncoderCtrl;

                outputtrimwnd_left = new OutputTrimExtendedWnd(encoderCtrlItem)
                {
                    MyDm = this,
                    Left = (int)MyMultiChannelWindow.Left,
                    Top = MainScreen.Way_OffscreenTop
                };

                // OutputTrim_Width is a single field that both trim creators write. When both run,
                // as in timer stage 5, it ends up holding the right window's width.
                MyMultiChannelWindow.OutputTrim_Width = (int)outputtrimwnd_left.Width;
                outputtrimwnd_left.FlipToRight = false;
                outputtrimwnd_left.Show();
                outputtrimwnd_left.TopControlsOutputChannelsItem = MyMultiChannelWindow.myStripController.SingleTopControlOutput(0);
                outputtrimwnd_left.IsLeftWnd = true;
                outputtrimwnd_left.Topmost = true;
                outputtrimwnd_left.Activate();
                outputtrimwnd_left.Owner = MainWindow.MultiChannelWindow;
                outputtrimwnd_left.Visibility = Visibility.Visible;

            }
        }

        /// <summary>
        /// Right-hand output-trim pop-out. It uses output top control 15, and after Show() it calls
        /// ArrangeButtonsToLeft on the large trim control.
        /// </summary>
        public void CreateExOutputTrimRightWindow()
        {

            if (outputtrimwnd_right == null)
            {

                Galritra.Objects.EncoderCtrlObj encoderCtrlItem = RightEncoderCtrl;

                outputtrimwnd_right = new OutputTrimExtendedWnd(encoderCtrlItem)
                {
                    MyDm = this,
                  
                };

               // Position is set after construction, right-aligned at Left + 1920 minus Width. Top
               // uses MainScreen.ExtendedIO_OffscreenTop, unlike the Way_OffscreenTop the other
               // five creators use.
               outputtrimwnd_right.Left = (int)(MyMultiChannelWindow.Left + 1920 - outputtrimwnd_right.Width);
               outputtrimwnd_right.Top = MainScreen.ExtendedIO_OffscreenTop;


                MyMultiChannelWindow.OutputTrim_Width = (int)outputtrimwnd_right.Width;
                outputtrimwnd_right.FlipToRight = true;
                outputtrimwnd_right.Show();
                // ArrangeButtonsToLeft is called only after Show(), on the right-hand trim window
                // alone.
                outputtrimwnd_right.OutputTrimLargeCtrl.ArrangeButtonsToLeft();
                outputtrimwnd_right.TopControlsOutputChannelsItem = MyMultiChannelWindow.myStripController.SingleTopControlOutput(15);
                outputtrimwnd_right.IsLeftWnd = false;

                outputtrimwnd_right.Topmost = true;
                outputtrimwnd_right.Activate();
                outputtrimwnd_right.Owner = MainWindow.MultiChannelWindow;
                outputtrimwnd_right.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Tick handler that builds the windows in stages, one per tick, keyed on FunctionCounter.
        /// The order is socket windows (0), top-control windows (1), left gain (2), right gain (3),
        /// both bus windows (4) and both output-trim windows (5). Stage 6 stops the timer for good.
        /// </summary>
        private void WindowCreateTimerAction(object sender, EventArgs e)
        {


            // Writes the current stage number to the console on every tick.
            Console.WriteLine(string.Format("WindowCreateTimerAction function {0}", FunctionCounter));

            switch (FunctionCounter)
            {

                case 0:
                    // The counter is advanced before the stage's work runs, so the next tick moves
                    // on to the next stage even if this one throws.
                    FunctionCounter++;
                    // Each stage stops the timer before its work and restarts it afterwards.
                    // Restarting resets the interval, so the next stage starts one full interval
                    // after this stage's work has finished.
                    lock (DispatcherLock)
                    {
                        WindowCreateTimer.Stop();
                        // From stage 0 on the interval is 2 seconds, so stages 1 and 2 follow at
                        // 2-second gaps.
                        WindowCreateTimer.Interval = TimeSpan.FromSeconds(2);
                    }
                    SocketAssignController.CreateWindows();

                    lock (DispatcherLock)
                    {
                        WindowCreateTimer.Start();
                    }

                    break;

                case 1:
                    FunctionCounter++;
                    lock (DispatcherLock)
                    {
                        WindowCreateTimer.Stop();
                    }
                    // Only the top-control object at index 0 gets CreateWindows called in this
                    // stage.
                    TopControls tline = MyMultiChannelWindow.myStripController.SingleTopControl(0);
                    tline.CreateWindows();

                    lock (DispatcherLock)
                    {
                        WindowCreateTimer.Start();
                    }

                    break;

                case 2:

                    FunctionCounter++;
                    lock (DispatcherLock)
                    {
                        WindowCreateTimer.Stop();
                        // From stage 2 on the interval drops to 0.5 seconds, which paces stages 3
                        // to 6.
                        WindowCreateTimer.Interval = TimeSpan.FromSeconds(0.5);
                    }

                  

                    CreateExGainWindowLeft();


                    lock (DispatcherLock)
                    {
                        WindowCreateTimer.Start();
                    }

                    break;

                case 3:
                    FunctionCounter++;
                    // This stage stops the timer outside DispatcherLock; every other stage takes
                    // the lock around Stop and Start.
                    WindowCreateTimer.Stop();

                    CreateExGainWindowRight();

                    lock (DispatcherLock)
                    {
                        WindowCreateTimer.Start();
                    }

                    break;

                case 4:

                    FunctionCounter++;

                    lock (DispatcherLock)
                    {
                        WindowCreateTimer.Stop();
                    }
                    CreateExBusWindowLeft();
                    CreateExBusWindowRight();
                    lock (DispatcherLock)
                    {
                        WindowCreateTimer.Start();
                    }

                    break;
                case 5:
                    FunctionCounter++;
                    lock (DispatcherLock)
                    {
                        WindowCreateTimer.Stop();
                    }
                    CreateExOutputTrimLeftWindow();
                    CreateExOutputTrimRightWindow();
                    lock (DispatcherLock)
                    {
                        WindowCreateTimer.Start();
                    }
                    break;

                case 6:
                    // Final stage: the timer is stopped and not restarted, which ends the
                    // sequence. Only a new Start elsewhere would reach the default branch.
                    FunctionCounter++;
                    lock (DispatcherLock)
                    {
                        WindowCreateTimer.Stop();
                    }


                    break;


                default:
                    // Any counter value above 6 just stops the timer again.
                    lock (DispatcherLock)
                    {
                        WindowCreateTimer.Stop();
                    }
                    break;

            }

        }


        /// <summary>
        /// Meters are added only when the assignment set is not already active, so repeated calls
        /// do not stack duplicate assignments. One assignment is added to the audio rack, with the
        /// values 0x178, 20 and 20, and then the set is activated.
        /// </summary>
        public void TurnOnMeters()
        {
            if (!MeterAssignment.Active)
            {
                MeterAssignment.AddAssignment(
                        this.Name, Globals.STR_AudioRackName, 0x178, 20, 20,
                        Message.eConnectionControlCodes.ConnectControllerandTerminal,
                        Message.eEventMode.Hardware
                        );
                MeterAssignment.ActivateSet();
                Logger.Write(string.Format("MaunSurfaceDM Meters ON"));
            }
        }
        /// <summary>
        /// Deactivates the meter set and then clears it, which leaves it empty. A later
        /// TurnOnMeters call therefore rebuilds the assignment from scratch.
        /// </summary>
        public void TurnOffMeters()
        {
            MeterAssignment.DeActivateSet();
            MeterAssignment.ClearSet();
            Logger.Write(string.Format("MaunSurfaceDM Meters OFF"));

        }


        /// <summary>
        /// Looks up the state variable by ID and ignores IDs that are not in SvMap. A found entry
        /// must be a StateVarsString, or the cast throws InvalidCastException. SetAndNotify stores
        /// the text and informs subscribers.
        /// </summary>
        public void SetStringValue(StateVariableIDs.SurfaceDeviceIDs svID, string newDataValue)
        {

            StateVars tmpStateVar;
            if (SvMap.TryGetValue(svID, out tmpStateVar))
            {
        
                ((StateVarsString)tmpStateVar).SetAndNotify(newDataValue);
            }
            
        }

        /// <summary>
        /// Raises PropertyChanged for the named property only when at least one handler is
        /// attached.
        /// </summary>
        private void NotifyUpdate(string fieldName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(fieldName));
            }
        }


        /// <summary>
        /// Replaces AssChannelIpBuses with a new set named objname and adds three assignments per
        /// pass, for MaxOutputChannels / 2 passes, then activates it. Each pass i adds 0xcd+2i with
        /// 0x7c+2i, 0xce+2i with 0x7d+2i, and 0x112+i with 0xC4+i. For i = 1 that gives 0xcf/0x7e,
        /// 0xd0/0x7f and 0x113/0xC5.
        /// </summary>
        public void CreateAssignementSetForBusesSetup(string objname)
        {
            AssChannelIpBuses = new AssignmentSet(objname, MyDeviceManager);
            // The loop variable is a ushort and each ID is cast back to ushort, so all arithmetic
            // stays in 16-bit unsigned form.
            for (ushort i = 0; i < (BaseObject.MaxOutputChannels / 2); i++)

            {

                AssChannelIpBuses.AddAssignment(
                    base.Name, Globals.STR_AudioRackName, (ushort)(0xcd + (i * 2)),
                    (ushort)(0x7c + (i * 2)), (ushort)(0x7c + (i * 2)),
                    Message.eConnectionControlCodes.ConnectControllerandTerminal,
                    Message.eEventMode.Hardware
                    );

                AssChannelIpBuses.AddAssignment(
                   base.Name, Globals.STR_AudioRackName, (ushort)(0xce + (i * 2)),
                   (ushort)(0x7d + (i * 2)), (ushort)(0x7d + (i * 2)),
                    Message.eConnectionControlCodes.ConnectControllerandTerminal,
                    Message.eEventMode.Hardware
                   );

                AssChannelIpBuses.AddAssignment(
                   base.Name, Globals.STR_AudioRackName, (ushort)(0x112 + i),
                   (ushort)(0xC4 + i), (ushort)(0xC4 + i),
                    Message.eConnectionControlCodes.ConnectControllerandTerminal,
                    Message.eEventMode.Hardware
                   );
            }
            // The set is activated only after every assignment has been added.
            AssChannelIpBuses.ActivateSet();

        }
        /// <summary>
        /// Plain array access with no range check; an index outside IpCtlObjArray throws
        /// IndexOutOfRangeException.
        /// </summary>
        public InputChannelCtrlObj GetIpCtlObj(int index)
        {
            return IpCtlObjArray[index];
        }

        /// <summary>
        /// Routes a hardware event to the surface object registered under tagName. A tag with no
        /// entry in ObjectNameMap is ignored. The mutex is the same one the ID-based overload uses,
        /// so events from different threads are handled one at a time.
        /// </summary>
        public override void HardwareEventFunction(string tagName, byte[] DataBlock, BaseObject.HardwareEventIds HardwareID)
        {
            HardwareEventFunctionMutex.WaitOne();
            try
            {
                BaseObject tmpObj;

                ObjectNameMap.TryGetValue(tagName, out tmpObj);
                if (tmpObj != null)
                {
                    Logger.Write(string.Format("[{3}] HardwareEventFunction [{0}] Tag Name [{1}] Object [{2}]", HardwareID, tagName, tmpObj.Name, Thread.CurrentThread.Name));
                    // The mapped object must be a SurfaceObject. A failed cast is caught below and
                    // logged as a missing hardware object, together with the exception and a stack
                    // dump.
                    SurfaceObject tmpSurfaceObj = (SurfaceObject)tmpObj;
                    tmpSurfaceObj.HardwareEvent(DataBlock, HardwareID);
                }
            }
            catch (Exception e)
            {
                Logger.Write(string.Format("Can't Find Hardware Object [{0}]", tagName), MelriRa.Properties.ClassSettings.Default.ProcessName);
                Logger.Write(string.Format(e.ToString()), MelriRa.Properties.ClassSettings.Default.ProcessName);
                BaseObject.dumpStack();
            }

            // The mutex is released after the try/catch, whether or not the event was handled.
            HardwareEventFunctionMutex.ReleaseMutex();
        }

        /// <summary>
        /// Routes an event that carries only a hardware ID. The ID is first turned into a tag name
        /// through HardwareEventMap, and that tag is then looked up in ObjectNameMap.
        /// </summary>
        public override void HardwareEventFunction(byte[] DataBlock, BaseObject.HardwareEventIds HardwareID)
        {
            HardwareEventFunctionMutex.WaitOne();
            string tagName = "";
            try
            {

                

                // For an ID missing from HardwareEventMap, TryGetValue sets tagName to null, and
                // the event is skipped.
                HardwareEventMap.TryGetValue(HardwareID, out tagName);
                if (tagName != null)
                {
                    BaseObject tmpObj;

                    ObjectNameMap.TryGetValue(tagName, out tmpObj);

                    // If the tag has no object in ObjectNameMap, tmpObj.Name throws here. Control
                    // passes to the catch block, which logs both the hardware ID and the tag name.
                    Logger.Write(
                        string.Format("[{3}] HardwareEventFunction [{0}] Tag Name [{1}] Object[{2}]",
                        HardwareID, tagName,tmpObj.Name,Thread.CurrentThread.Name)
                        );

                    SurfaceObject tmpSurfaceObj = (SurfaceObject)tmpObj;
                    tmpSurfaceObj.HardwareEvent(DataBlock, HardwareID);

                }

            }
            catch (Exception e)
            {
                Logger.Write(string.Format("Can't Find Hardware Object [{0}] Tag Name {1}", HardwareID,tagName), MelriRa.Properties.ClassSettings.Default.ProcessName);
                Logger.Write(string.Format(e.ToString()), MelriRa.Properties.ClassSettings.Default.ProcessName);
                BaseObject.dumpStack();
            }

            HardwareEventFunctionMutex.ReleaseMutex();
        }



        /// <summary>
        /// Callback for an assignment-set status change; it logs the call and has LayerController
        /// handle it.
        /// </summary>
        public void AssignMentSet_Status_Function(StateVariableIDs.SurfaceDeviceIDs SvID)
        {
            Console.WriteLine("AssignMentSet_Status_Function");
            LayerController.AssignMentSet_Status_Function();

        }

        public void Start_Of_AutoMationRecall_Function(StateVariableIDs.SurfaceDeviceIDs SvID)
        {
            Console.WriteLine("Start_Of_AutoMationRecall_Function");
            
        }
        
        /// <summary>
        /// At the end of an automation recall the channel layout is refreshed with
        /// updateChannelLayout(false). The start callback only logs.
        /// </summary>
        public void End_Of_AutoMationRecall_Function(StateVariableIDs.SurfaceDeviceIDs SvID)
        {
            Console.WriteLine("End_Of_AutoMationRecall_Function");

            LayerController.updateChannelLayout(false);
           

        }

        /// <summary>
        /// VCA recall start and end are passed to LayerController's Startof_VCA_Layout and
        /// Endof_VCA_Layout as a pair.
        /// </summary>
        public void Start_Of_VCA_Recall_Function(StateVariableIDs.SurfaceDeviceIDs SvID)
        {
            Console.WriteLine("Start_Of_VCA_Recall_Function");
            LayerController.Startof_VCA_Layout();
        }

        public void End_Of_VCA_Recall_Function(StateVariableIDs.SurfaceDeviceIDs SvID)
        {
            Console.WriteLine("End_Of_VCA_Recall_Function");
            LayerController.Endof_VCA_Layout();
        }

        /// <summary>
        /// Start and end of a DG recall only write to the console.
        /// </summary>
        public void Start_Of_DG_Recall_Function(StateVariableIDs.SurfaceDeviceIDs SvID)
        {
            Console.WriteLine("Start_Of_DG_Recall_Function");
        }

        public void End_Of_DG_Recall_Function(StateVariableIDs.SurfaceDeviceIDs SvID)
        {
            Console.WriteLine("End_Of_DG_Recall_Function");
        }
        /// <summary>
        /// Clears every follow mode in LayerController before looking at the option. MultiBusPopout
        /// is then false when the option byte is 0 and true for any other value.
        /// </summary>
        public void UserOption_MonitorFollow_Function(StateVariableIDs.SurfaceDeviceIDs SvID)
        {
            Console.WriteLine("UserOption_MonitorFollow_Function");
           
            LayerController.ClearAllFollowModes();

            if (UserOption_MonitorFollow.Data == 0x0)
            {
                MultiBusPopout = false;
               
                Console.WriteLine("UserOption_MonitorFollow_Function Off");

            }

            else
            {
                
                MultiBusPopout = true;
                Console.WriteLine("UserOption_MonitorFollow_Function On");
            }

        }
        /// <summary>
        /// Only logs whether the surface-link option byte is zero or not; no other state changes.
        /// </summary>
        public void UserOption_SurfaceLink_Function(StateVariableIDs.SurfaceDeviceIDs SvID)
        {
            Console.WriteLine("UserOption_SurfaceLink_Function");
            if (UserOption_SurfaceLink.Data == 0x0)
            {
    
                Console.WriteLine("UserOption_SurfaceLink_Function Off");

            }

            else
            {
                Console.WriteLine("UserOption_SurfaceLink_Function On");
            }

        }
        /// <summary>
        /// Only logs whether the monitor solo-select option byte is zero or not.
        /// </summary>
        public void UserOption_Monitor_Solo_select_Function(StateVariableIDs.SurfaceDeviceIDs SvID)
        {
            Console.WriteLine("UserOption_Monitor_Solo_select_Function");

            if (UserOption_Monitor_Solo_select.Data == 0x0)
            {

                Console.WriteLine("UserOption_Monitor_Solo_select_Function Off");

            }

            else
            {
                Console.WriteLine("UserOption_Monitor_Solo_select_Function On");
            }

        }


        /// <summary>
        /// Read-only pass-through of the raw byte of UserOption_VcaPopOut_RightOnScreen.
        /// </summary>
        public byte UserOption_VcaPopOut_Alt_Screen_mode
        {
            get
            {

                return UserOption_VcaPopOut_RightOnScreen.Data;
            }
         }
 
        /// <summary>
        /// Only logs whether the VCA right-on-screen option byte is zero or not.
        /// </summary>
        public void UserOption_VcaPopOut_RightOnScreen_Function(StateVariableIDs.SurfaceDeviceIDs SvID)
        {
            Console.WriteLine("UserOption_VcaPopOut_RightOnScreen_Function");
                       if (UserOption_VcaPopOut_RightOnScreen.Data == 0x0)
            {

                Console.WriteLine("UserOption_VcaPopOut_RightOnScreen_Function Off");

            }

            else
            {
                Console.WriteLine("UserOption_VcaPopOut_RightOnScreen_Function On");
            }

        }

        /// <summary>
        /// Sets the static SemiOnDisplay value shared by every BusControlSmall: 0.0 when the option
        /// is 0, and 0.3 for any other value. The channel layout is then refreshed with
        /// updateChannelLayout(true).
        /// </summary>
        public void UserOption_BusHightLights_Function(StateVariableIDs.SurfaceDeviceIDs SvID)
        {
            Console.WriteLine("UserOption_BusHightLights_Function");

            if (UserOption_BusHightLights.Data == 0x0)
            {
               MelriRa.GUIControls.BusControlSmall.SemiOnDisplay = 0.0f;
                

            }

            else
            {

                MelriRa.GUIControls.BusControlSmall.SemiOnDisplay = 0.3f;
            }

            LayerController.updateChannelLayout(true);

        }

        /// <summary>
        /// Acts only in collapsed bus mode and when BUS_PopoutChannel is not 0xFF. It copies the
        /// pop-out channel into Selected_Bus, notifies its subscribers, and updates
        /// Selected_Bus_Name from getBusName.
        /// </summary>
        public void UserOption_FocusHightLights_Function(StateVariableIDs.SurfaceDeviceIDs SvID)
        {
            Console.WriteLine("UserOption_FocusHightLights_Function");

            if (CollapsedBusMode == true)
            {

                if (LayerController.BUS_PopoutChannel != 0xFF)
                {
                    // The cast to Byte keeps only the low 8 bits of BUS_PopoutChannel.
                    Selected_Bus.Data = (Byte)LayerController.BUS_PopoutChannel;
                    Selected_Bus.NotifySubscriber();

                    Selected_Bus_Name.Data = getBusName(Selected_Bus.Data);
                }
             }

        }

        /// <summary>
        /// Same guard and Selected_Bus update as the focus-highlight handler, but Selected_Bus_Name
        /// is left unchanged.
        /// </summary>
        public void UserOption_BusFocus_On_and_Up_Function(StateVariableIDs.SurfaceDeviceIDs SvID)
        {
            Console.WriteLine("UserOption_BusFocus_On_and_Up_Function");

            if (CollapsedBusMode == true)
            {

                if (LayerController.BUS_PopoutChannel != 0xFF)
                {
                    Selected_Bus.Data = (Byte)LayerController.BUS_PopoutChannel;
                    Selected_Bus.NotifySubscriber();
                }
            }

        }

        /// <summary>
        /// Only logs whether the VCA colour option byte is zero or not.
        /// </summary>
        public void UserOption_VCAColour_Function(StateVariableIDs.SurfaceDeviceIDs SvID)
        {
            Console.WriteLine("UserOption_VCAColour_Function");

            if (UserOption_VCAColourSv.Data == 0x0)
            {

                Console.WriteLine("UserOption_VCAColour_Function Off");

            }

            else
            {
                Console.WriteLine("UserOption_VCAColour_Function On");
            }
        }

        /// <summary>
        /// A zero option byte hides the fader pop-out group through DisplayFaderPopOutgroup(false);
        /// any other value shows it.
        /// </summary>
        public void UserOption_FaderDisplay_Function(StateVariableIDs.SurfaceDeviceIDs SvID)
        {
            Console.WriteLine("UserOption_FaderDisplay_Function");

            if (UserOption_FaderDisplaySv.Data == 0x0)
            {

                Console.WriteLine("UserOption_FaderDisplay_Function Off");
                DisplayFaderPopOutgroup(false);

            }

            else
            {
                Console.WriteLine("UserOption_FaderDisplay_Function On");
                DisplayFaderPopOutgroup(true);
            }

        }


        /// <summary>
        /// Handler with an empty body; the GoTo state variable causes no action here.
        /// </summary>
        public void GoTo_Function(StateVariableIDs.SurfaceDeviceIDs SvID)
        {
        }

        /// <summary>
        /// The custom and default layout callbacks only log. The layout is applied by the switch
        /// handler below.
        /// </summary>
        public void CustomInputChannelLayout_Function(StateVariableIDs.SurfaceDeviceIDs SvID)
        {
            Console.WriteLine("CustomInputChannelLayout_Function");
        }

        public void DefaultInputChannelLayout_Function(StateVariableIDs.SurfaceDeviceIDs SvID)
        {
            Console.WriteLine("DefaultInputChannelLayout_Function");
        }

        /// <summary>
        /// Runs only while ProcessCustomLayers is set, and holds syncLock throughout. It loads
        /// InputMapping from the default layout when CustomLayerSwitchtSv is 0, and from the custom
        /// layout otherwise. The maps are regenerated and the layout refreshed only when no VCA
        /// pop-out is active. In every case the switch value is mirrored to the status variable at
        /// the end.
        /// </summary>
        public void CustomInputChannelLayoutSwitch_Function(StateVariableIDs.SurfaceDeviceIDs SvID)
        {
            if (ProcessCustomLayers)
            {
                lock(syncLock)
                {
                    if (CustomLayerSwitchtSv.Data == 0)
                    {
                        Console.WriteLine("CustomInputChannelLayoutSwitch_Function Default Layer");
                        // The default layout bytes are copied as-is, one per input channel.
                        // DefaultInputChannelLayoutSv.Data must hold at least MaxInputChannels
                        // bytes.
                        byte[] tmpB = DefaultInputChannelLayoutSv.Data;
                        for (int x = 0; x < BaseObject.MaxInputChannels; x++)
                        {
                            I_O_MappingObj.InputMapping[x] = tmpB[x];

                        }

                        // While a VCA pop-out is active, InputMapping is updated but the maps,
                        // channel modes and layout are left as they are.
                        if(!LayerController.VCA_PopoutActive)
                        { 
                         I_O_MappingObj.regenerateMaps();
                         processAllChannelModes(LayerController.VCA_PopoutActive, LayerController.BUS_PopoutActive, LayerController.MultiBus_PopoutActive);
                         LayerController.updateChannelLayout(true);
                        }      

                    }
                    else
                    {
                        Console.WriteLine("CustomInputChannelLayoutSwitch_Function Custom Layer");
                        // Works on a List copy of the custom layout, so out-of-range entries can
                        // be moved without touching the stored array.
                        List<byte> tmpByteArray = CustomInputChannelLayoutSv.Data.ToList<byte>();

                        bool tmpB = false;
                        bool senseupdate = false;
                        int findx = 0;

                        // Builds the mapping by skipping entries that are MaxInputChannels or
                        // higher and pulling the next in-range entry forward into slot x. Take
                        // MaxInputChannels as 4 and the list [0,9,1,2,3]. Slot 1 finds 1 at index
                        // 2 and moves it in, giving [0,1,9,2,3]. The 9 keeps sliding right in the
                        // same way, and the mapping ends as 0,1,2,3.
                        for (int x = 0; x < BaseObject.MaxInputChannels; x++)
                        {
                            // findx never falls behind x, so the search for an in-range value
                            // always starts at the current slot or further on.
                            findx = Math.Max(findx, x);
                            while(tmpByteArray[findx] >= BaseObject.MaxInputChannels)
                            {
                                findx++;
                                senseupdate = true;
                            }
                            // senseupdate is never reset. After the first skipped entry, every
                            // later slot goes through remove-and-insert, which is a no-op when
                            // findx equals x.
                            if(senseupdate)
                            {
                                byte v = tmpByteArray[findx];

                                tmpByteArray.RemoveAt(findx);
                                tmpByteArray.Insert(x, v);
                                tmpB = true;


                            }

                            I_O_MappingObj.InputMapping[x] = tmpByteArray[x];

                        }
                        // The reordered list is written back to CustomInputChannelLayoutSv only if
                        // at least one entry was moved.
                        if (tmpB)
                        {
                            CustomInputChannelLayoutSv.Data = tmpByteArray.ToArray();
                        }
                        if (!LayerController.VCA_PopoutActive)
                        { 
                            I_O_MappingObj.regenerateMaps();
                            processAllChannelModes(LayerController.VCA_PopoutActive, LayerController.BUS_PopoutActive, LayerController.MultiBus_PopoutActive);
                            LayerController.updateChannelLayout(true);
                        }
                    }


                    // Copying the switch value into the status variable and notifying happens even
                    // when the layout refresh was skipped for an active VCA pop-out.
                    CustomLayerSwitchStatusSv.Data = CustomLayerSwitchtSv.Data;
                    CustomLayerSwitchStatusSv.NotifySubscriber();
                }
            }
            
        }


        /// <summary>
        /// Finds the BusControlSmall registered in WindObjMap under the same ID. It queues
        /// UpdateSingleBusControlMode with that ID on the control's own dispatcher, so the update
        /// runs later on the control's UI thread. The cast throws if the map holds no
        /// BusControlSmall for the ID.
        /// </summary>
        public void ProcessBusMode_Function(StateVariableIDs.SurfaceDeviceIDs SvID)
        {
            
             StateVars tmpSv;
            SvMap.TryGetValue(SvID, out tmpSv);
       


            object tmpWindow;
            WindObjMap.TryGetValue(SvID, out tmpWindow);
            MelriRa.GUIControls.BusControlSmall tmpBusControlSmall = (MelriRa.GUIControls.BusControlSmall)tmpWindow;

            tmpBusControlSmall.Dispatcher.BeginInvoke(new UpdateSingleBusStatus(UpdateSingleBusControlMode), SvID);




        }
        
        /// <summary>
        /// Calls SetOutputMode synchronously on the calling thread first. It then queues
        /// UpdateSingleBusControlWidth on the bus control's dispatcher, in the same way
        /// ProcessBusMode_Function queues the mode update.
        /// </summary>
        public void ProcessBusWitdhMode_Function(StateVariableIDs.SurfaceDeviceIDs SvID)
        {
            SetOutputMode(SvID);
            StateVars tmpSv;
            SvMap.TryGetValue(SvID, out tmpSv);
            object tmpWindow;
            WindObjMap.TryGetValue(SvID, out tmpWindow);
            MelriRa.GUIControls.BusControlSmall tmpBusControlSmall = (MelriRa.GUIControls.BusControlSmall)tmpWindow;

            tmpBusControlSmall.Dispatcher.BeginInvoke(new UpdateSingleBusStatus(UpdateSingleBusControlWidth), SvID);

        }

        /// <summary>
        /// Runs only while AudioRunningFlag is set. The state byte drives the Copy From Main
        /// button: 0xFF hides it, 0x00 shows it at half opacity, and 0x01 shows it at full opacity.
        /// Any other value leaves the button unchanged.
        /// </summary>
        public void MultiBusCopyFromMain_Function(StateVariableIDs.SurfaceDeviceIDs SvID)
        {
            Console.WriteLine("MultiBusCopyFromMain_Function");
            if (AudioRunningFlag)
            {
                switch (MultiBusCopyFromMain.Data)
                {
                    case 0xff:
                        // Visibility and opacity are changed through the dispatcher, so the button
                        // is updated on its UI thread no matter which thread raised the callback.
                        Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
                        {

                            BusBarMultiInfo.CopyFromMain_btn.Visibility = Visibility.Hidden;
                        }));
                        break;
                    case 0x00:
                        Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
                        {
                            BusBarMultiInfo.CopyFromMain_btn.Visibility = Visibility.Visible;
                            BusBarMultiInfo.CopyFromMain_btn.Opacity = 0.5;
                        }));
                        break;
                    case 0x01:
                        Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
                        {
                            BusBarMultiInfo.CopyFromMain_btn.Visibility = Visibility.Visible;
                            BusBarMultiInfo.CopyFromMain_btn.Opacity = 1;
                        }));
                        break;

                }
            }
        }

        /// <summary>
        /// Same three-state rule for the Copy From Bus button: 0xFF hidden, 0x00 half opacity, 0x01
        /// full. It also runs only while audio is running.
        /// </summary>
        public void MultiBusCopyFromBus_Function(StateVariableIDs.SurfaceDeviceIDs SvID)
        {
            Console.WriteLine("MultiBusCopyFromBus_Function");
            if (AudioRunningFlag)
            {
                switch (MultiBusCopyFromBus.Data)
                {
                    case 0xff:
                        Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
                        {

                            BusBarMultiInfo.CopyFromBus_btn.Visibility = Visibility.Hidden;
                        }));
                        break;
                    case 0x00:
                        Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
                        {
                            BusBarMultiInfo.CopyFromBus_btn.Visibility = Visibility.Visible;
                            BusBarMultiInfo.CopyFromBus_btn.Opacity = 0.5;
                        }));
                        break;
                    case 0x01:
                        Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
                        {
                            BusBarMultiInfo.CopyFromBus_btn.Visibility = Visibility.Visible;
                            BusBarMultiInfo.CopyFromBus_btn.Opacity = 1;
                        }));
                        break;

                }
            }
        }
        /// <summary>
        /// Same three-state rule for the Paste button, and likewise guarded by AudioRunningFlag.
        /// </summary>
        public void MultiBusPaste_Function(StateVariableIDs.SurfaceDeviceIDs SvID)
        {
            Console.WriteLine("MultiBusPaste_Function");
            if (AudioRunningFlag)
            {
                switch (MultiBusPaste.Data)
                {
                    case 0xff:
                        Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
                        {

                            BusBarMultiInfo.Paste_btn.Visibility = Visibility.Hidden;
                        }));
                        break;
                    case 0x00:
                        Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
                        {
                            BusBarMultiInfo.Paste_btn.Visibility = Visibility.Visible;
                            BusBarMultiInfo.Paste_btn.Opacity = 0.5;
                        }));
                        break;
                    case 0x01:
                        Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
                        {
                            BusBarMultiInfo.Paste_btn.Visibility = Visibility.Visible;
                            BusBarMultiInfo.Paste_btn.Opacity = 1;
                        }));
                        break;

                }
            }
        }
        

        /// <summary>
        /// Applies the same 0xFF / 0x00 / 0x01 rule to the Solo Follow button. Unlike the three
        /// copy and paste handlers, it runs whether or not AudioRunningFlag is set.
        /// </summary>
        public void MultiBusSoloFollow_Function(StateVariableIDs.SurfaceDeviceIDs SvID)
        {
            Console.WriteLine("MultiBusSoloFollow_Function");
           switch (MultiBusSoloFollow.Data)
            {

                case 0xff:
                        Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
                        {

                            BusBarMultiInfo.Solo_Follow_btn.Visibility = Visibility.Hidden;
                        }));
                        break;
                    case 0x00:
                        Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
                        {
                            BusBarMultiInfo.Solo_Follow_btn.Visibility = Visibility.Visible;
                            BusBarMultiInfo.Solo_Follow_btn.Opacity = 0.5;
                        }));
                        break;
                    case 0x01:
                        Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
                        {
                            BusBarMultiInfo.Solo_Follow_btn.Visibility = Visibility.Visible;
                            BusBarMultiInfo.Solo_Follow_btn.Opacity = 1;
                        }));
                        break;

                }
            }

      


    }
}
