/*
 * Implements part of the centre surface device. The lock, left-surface and user-options handlers
 * take SvEventArgs and read state-variable switches or blocks to decide what to do. Menu display
 * picks a CDC5 or standard notification bar from the static console type, and several setup
 * windows are built as topmost windows placed away from the screen origin. An auto-backup loop
 * saves a snapshot once a minute without end. Static byte buffers for meter blocks, shared lock
 * objects and a map from device IDs to event handlers are held by the class rather than by each
 * instance.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using Galritra;
using Galritra.Objects;
using static Galritra.Objects.StateVariablesIds.StateVariableIDs;
using CyneVex;
using CDC_Globals;
using EcoIndependentWindows;
using Etype_CentreSurface.EventArgs;
using Etype_CentreSurface.ViewModel;
using Microsoft.Win32;
using System.Management;
using SharedResources;
using System.Security.Cryptography;
using System.Windows.Interop;
using SharedUserControls;
using Ionic.Zip;
using NAudio.SoundFont;
using System.Security.Policy;

#endregion Using directives

namespace Etype_CentreSurface
{
    public partial class CentreSurfaceDm : SurfaceDevice
    {
        #region VariableDeclarations

        private static readonly int meterMods = 6;
        /// <summary>
        /// Input blocks A to D and the input comp block hold one byte per input meter channel.
        /// </summary>
        private static readonly byte[] RawMeterBlockInputA = new byte[BaseObject.MaxInputMeterChannels];
        private static readonly byte[] RawMeterBlockInputB = new byte[BaseObject.MaxInputMeterChannels];
        private static readonly byte[] RawMeterBlockInputC = new byte[BaseObject.MaxInputMeterChannels];
        private static readonly byte[] RawMeterBlockInputComp = new byte[BaseObject.MaxInputMeterChannels];
        private static readonly byte[] RawMeterBlockInputD = new byte[BaseObject.MaxInputMeterChannels];
        /// <summary>
        /// This block and the four after it are sized at twice the input meter channel count.
        /// </summary>
        private static readonly byte[] RawMeterBlockInputGateState = new byte[BaseObject.MaxInputMeterChannels * 2];
        private static readonly byte[] RawMeterBlockLCR = new byte[BaseObject.MaxInputMeterChannels * 2];
        private static readonly byte[] RawMeterBlockMonitors = new byte[BaseObject.MaxInputMeterChannels * 2];
        private static readonly byte[] RawMeterBlockOutput = new byte[BaseObject.MaxInputMeterChannels * 2];
        private static readonly byte[] RawMeterBlockOutputComp = new byte[BaseObject.MaxInputMeterChannels * 2];
        /// <summary>
        /// Static, so one map of device ID to handler is shared by every instance of the class.
        /// </summary>
        private static readonly Dictionary<CentreSurfaceDeviceIDs, EventHandler<SvEventArgs>> svFunctionMap = new Dictionary<CentreSurfaceDeviceIDs, EventHandler<SvEventArgs>>();

        #endregion VariableDeclarations

        #region Methods

        #region Functions triggered by SvEvent

        /// <summary>
        /// The switch state variable named by the event supplies the lock state, with any non-zero
        /// Data read as locked.
        /// </summary>
        private void LockCentreConsole_Function(object sender, SvEventArgs e)
        {
            var value = Convert.ToBoolean(((StateVarsSwitch)GetSV(e.SvId)).Data);

            //Lock stuff in MonitorObj dictionary
            var dictNamesAndBaseObjects = ObjectNameMap.ToList();
            // Only objects whose runtime type is exactly SwitchObj are locked or unlocked;
            // subclasses fail the GetType comparison and are skipped.
            foreach (var item in dictNamesAndBaseObjects)
                if (item.Value.GetType() == typeof(SwitchObj))
                    ((SwitchObj)item.Value).IsLocked = value;

            PowerControl.IsLocked = value;

            // Unlocking also unlocks the menu's lock page when both MainMenu and LockPage exist;
            // locking leaves the screen as it is.
            if (!value)
                if (MainMenu != null) // Only unlock on client switch if Menu is on.
                    if (MainMenu.LockPage != null)
                        MainMenu.LockPage.UnlockScreen();
        }

        /// <summary>
        /// Only a Data value of exactly 1 logs and recalls the power-down function; any other value
        /// does nothing.
        /// </summary>
        private void processLeftSurfaceRunning(object sender, SvEventArgs e)
        {
            if (LeftSurfaceRunningSv.Data == 1)
            {
                Console.WriteLine("processLeftSurfaceRunning {0}", LeftSurfaceRunningSv.Data);
                AutomationController.RecallPowerDownFunction();
            }
        }

        #endregion Functions triggered by SvEvent

        #region AutoBackup

        /// <summary>
        /// Renames the calling thread and never returns, because the loop has no exit.
        /// </summary>
        private static void AutoBackupThread(AutomationCtrlObj AutoController)
        {
            Thread.CurrentThread.Name = "AutoBackup_Starter";
            while (true)
            {
                // The first snapshot is saved after a 60000 ms (one minute) wait, not at once, and
                // each later save waits a further minute.
                Thread.Sleep(60000);
                AutoSnapshots.SaveSnapshot(AutoController, false);
            }
        }

        #endregion AutoBackup

        #region Show Main Menu

        /// <summary>
        /// The main menu and cuelist are shown first, then the notification bar that matches the
        /// console type is created and shown.
        /// </summary>
        private void ShowMenu()
        {
            DisplayMainMenu();

            NewShowVM.DisplayCuelist(MyDeviceManager);

            if (BaseObject.CDC_Consoletype == BaseObject.eCDC_ConsoleType.CDC5)
            {
                notifactionBar = NotificationBarCDC5.Factory(MyDeviceManager);

                ((NotificationBarCDC5)notifactionBar).Show();
                // On CDC5 the menu extension buttons are shown and the monitor LEDs are updated
                // from MenuEx.IShown.
                DisplayMenuExtensionButtons();
                MonitorControllerProperty.MenuClosedUpdateLeds(MenuEx.IShown);
            }
            else
            {
                notifactionBar = NotificationBar.Factory(MyDeviceManager);

                ((NotificationBar)notifactionBar).Show();
            }

            //Right Hand Menu vs custom console
            if (MyDeviceManager.ConsoleMode == 1) //cust console
                notifactionBar.EnableRacks = true;
            else
                notifactionBar.EnableRacks = false;
        }

        /// <summary>
        /// Opens the brightness window on the screen given by App.ScreenIndex.
        /// </summary>
        private void ShowBrightnessWindow()
        {
            BrightnessWindow.Factory((App.ScreenIndex), MyDeviceManager);
        }

        #region EcoWindows

        private void CreateBusesSetupWindow()
        {
            // Created topmost at Left 0, Top -1900; the talkback, user layer and solo safe windows
            // below use the same placement.
            busesSetupWnd = new BusesSetupWndIW(this) { Left = 00, Topmost = true, Top = -1900 };
            busesSetupWnd.BusesSetupControl = BusesSetup;
        }

        private void CreateTalkBackSetupWindow()
        {
            TalkBackSetupWnd = new TalkBackSetupWnd(this) { Left = 00, Topmost = true, Top = -1900 };
            TalkBackSetupWnd.BusesSetupControl = TalkBackSetup;

            // Reads the talk-to-buses group status block from the monitor controller and passes
            // its Data to the window along with the controller's handle.
            StateVarsBlock TbGroupId = (StateVarsBlock)monitorController.getSV((ushort)MonitorSurfaceCtrlIDs.TalkToBusesGroupStatus);
            TalkBackSetupWnd.setupTalkbackGroup(TbGroupId.Data);
            TalkBackSetupWnd.TalkbackObjHandle = monitorController.Handle;
        }

        private void CreateUserLayerSetupWindow()
        {
            UserLayerWndSetup = new UserDefinedLayerWindow(this, UserLayerSetup) { Left = 00, Topmost = true, Top = -1900 };
        }

        private void CreateSoloSafeSetupWindow()
        {
            SoloSafeSetupWnd = new SoloSafeSetupWnd(this) { Left = 00, Topmost = true, Top = -1900 };
            SoloSafeSetupWnd.SoloSetupControl = SoloSafeSetup;
        }

        private void CreateChannelSelectorWindow()
        {
            // The window is sized 1920 by 1080 and starts hidden.
            ChannelSelectorWnd = new ChannelsSelectorWnd(this);
            ChannelSelectorWnd.Height = 1080;
            ChannelSelectorWnd.Width = 1920;
            ChannelSelectorWnd.Left = ChannelSelectorWnd.Top = 00;
            // Overrides the Left of 0 set just above: Left becomes -1920, so the window's right
            // edge sits at x = 0.
            ChannelSelectorWnd.Left = -ChannelSelectorWnd.Width;
            ChannelSelectorWnd.Visibility = System.Windows.Visibility.Hidden;
            ChannelSelectorWnd.ChannelSelectorControl = ChannelSelector;
        }

        #endregion


        /// <summary>
        /// Runs the backup loop on the calling thread, so this call never returns and that thread
        /// takes the name AutoBackup_Starter.
        /// </summary>
        private void RunAutoBackup()
        {
            AutoBackupThread(AutomationController);
        }

        private void OpenUserOptionsdWindow(object sender, SvEventArgs e)
        {
            // Acts only while audio is running and a main menu exists.
            if (AudioRunningFlag)
                if (MainMenu != null)
                {
                    // The UsrBtnWnd switch decides how the large user button window is shown; its
                    // Data is converted to a bool and passed on.
                    svMap.TryGetValue(CentreSurfaceDeviceIDs.UsrBtnWnd, out var profileVar);

                    ShowLargeUserButtonWindow(Convert.ToBoolean(((StateVarsSwitch)profileVar).Data));
                }
        }

        #endregion

        #endregion Methods
    }

    public partial class CentreSurfaceDm
    {
        /// <summary>
        /// Defines the CueListLock SyncRoot object.
        /// </summary>
        public static object CueListLock = new object();

        /// <summary>
        /// Defines the ExportFileLock SyncRoot object.
        /// </summary>
        public static object ExportFileLock = new object();

        /// <summary>
        /// Defines the AudioInitFlag.
        /// </summary>
        private static bool AudioInitFlag = false;

        private static byte[] MeterdataCopy = new byte[1000];

        /// <summary>
        /// Defines the Rack1Present, Rack2Present.
        /// </summary>
        private static byte Rack1Present = 0, Rack2Present = 0;

        /// <summary>
        /// Pairs a source name with a target name for a folder copy.
        /// </summary>
        private struct CopyFolderStruct
        {
            public string TargetName;
            public string SourceName;
        }

        private delegate void DelayGroupFunctionCaller();

        private delegate void MuteFunctionCaller();

        private delegate void VcaFunctionCaller();
    }
}
