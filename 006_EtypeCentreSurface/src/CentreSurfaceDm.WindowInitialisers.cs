/*
 * Builds and places the centre surface's setup windows, menus, notification bar, brightness window
 * and automatic show backup. Each initialiser stores what it creates in fields shared across the
 * partial class, so other parts of the class reach these windows through those fields. DisplayMenu
 * shows the main menu and cue list first, then creates a notification bar whose type depends on
 * the console type, and finally sets rack access on that new bar from the console mode.
 */
using System.IO;
using System.Runtime.CompilerServices;
using System.Resources;
using System.Threading;
using System.Windows;
using System.Windows.Forms;
using Galritra;
using Galritra.Automation;
using About;
using Galritra.Data.EngineerScreens;
using Galritra.EventHandlers;
using Galritra.Globals;
using Galritra.Objects;
using Galritra.Properties;
using Galritra.StatusLibrary;
using Cdc_GlobalsVb;
using ClassLibrary1;
using EICompactScreenView;
using Etype_CentreSurface.EventArgs;
using Etype_CentreSurface.Highlights;
using Etype_CentreSurface.MidiLib;
using Etype_CentreSurface.presets;
using Etype_CentreSurface.SFC;
using Etype_CentreSurface.ViewModel;
using Etype_CentreSurface.Window1;
using EventBusLib;
using EventBusLib.Enums;
using EventBusLib.UiEvents;
using EventTriggerLib;
using EventTriggerLib.Classes;
using EventTriggerLib.Interfaces;
using EventTriggerLib.TriggerControl;
using GlobalExtensions;
using GlobalExtensions.Globals;
using HdvTimeCode;
using Ionic.Zip;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Microsoft.Surface.Presentation.Controls;
using Microsoft.Win32;
using NAudio.Wave;
using Path = System.IO.Path;
using Point = System.Windows.Point;
using Timer = System.Windows.Threading.DispatcherTimer;  
using EventWaitHandle = System.Threading.EventWaitHandle;
using Galritra.Functions;
using Galritra.StatusBoxes;
using GalritraCommon.StateVariableId.CentreSurfaceDevice;
using LorroFen.ScreenMappings.Screens;
using CentreSurfaceXmlCompiler;
using EcoIndependentWindows;
using EcoIndependentWindows.User_Layer_Setup;
using EcoIndependentWindows.User_Layers;
using EcoIndependentWindows.Windows;
using EventTriggerLib.Classes.DeviceSelector;
using EventTriggerLib.Enums;
using GlobalExtensions.Profiles;
using Microsoft.CSharp.RuntimeBinder;
using Application = System.Windows.Application;
using MessageBox = System.Windows.MessageBox;
using Point2 = System.Drawing.Point;
using UserControl = System.Windows.Controls.UserControl;

namespace Etype_CentreSurface
{
    public partial class CentreSurfaceDm : SurfaceDevice
    {
        #region EVENT_HANDLERS
        private void InitialiseUserLayer()
        {
            // The window sits 1900 pixels above the desktop origin and stays on top, so it is
            // created without covering the surface screen.
            UserLayerWndSetup = new UserDefinedLayerWindow(this, UserLayerSetup) { Left = 0, Topmost = true, Top = -1900 };
        }

        private void InitialiseSoloSafe()
        {
            // Uses the same placement as the user layer window; the setup control is attached only
            // after the window exists.
            SoloSafeSetupWnd = new SoloSafeSetupWnd(this) { Left = 0, Topmost = true, Top = -1900 };
            SoloSafeSetupWnd.SoloSetupControl = SoloSafeSetup;
        }

        private void InitialiseChannelSelector()
        {
            // Covers a full 1920 by 1080 area at the origin but starts hidden, so it must be made
            // visible elsewhere.
            ChannelSelectorWnd = new ChannelsSelectorWnd(this) { Height = 1080, Width = 1920, Left = 0, Top = 0, Visibility = Visibility.Hidden };
            ChannelSelectorWnd.ChannelSelectorControl = ChannelSelector;
        }
        private void DisplayMenu()
        {
            DisplayMainMenu();
            NewShowVM.DisplayCuelist(MyDeviceManager);
            // CDC5 consoles get their own notification bar, extra menu buttons and an LED refresh
            // based on whether the menu is shown; every other console type gets the standard bar.
            if (CDC_Consoletype == eCDC_ConsoleType.CDC5)
            {
                notifactionBar = Etype_CentreSurface.NotificationBarCDC5.Factory(MyDeviceManager);
                ((Etype_CentreSurface.NotificationBarCDC5)notifactionBar).Show();
                DisplayMenuExtensionButtons();
                MonitorControllerProperty.MenuClosedUpdateLeds(MenuEx.IShown);
            }
            else
            {
                notifactionBar = Etype_CentreSurface.NotificationBar.Factory(MyDeviceManager);
                ((Etype_CentreSurface.NotificationBar)notifactionBar).Show();
            }

            // This runs after either bar has been created, so the setting lands on the new
            // instance. Racks are enabled only in post production mode and disabled in every other
            // mode.
            if (MyDeviceManager.ConsoleMode == (byte) eConsoleMode.PostProduction)
            {
                notifactionBar.EnableRacks = true;
            }
            else
            {
                notifactionBar.EnableRacks = false;
            }
        }

        private void InitialiseBrightnessWindow()
        {
            // The Factory result is not kept here.
            BrightnessWindow.Factory((int) App.ScreenIndex, MyDeviceManager);
        }

        private void InitialiseShowBackup()
        {
            // Hands the automation controller to the backup routine.
            AutoBackupThread(AutomationController);
        }
        #endregion

        /// <summary>
        /// Holds one source and target name pair for a folder copy.
        /// </summary>
        private struct CopyFolderStruct
        {
            public string TargetName;
            public string SourceName;
        }

        /// <summary>
        /// Parameterless delegates with no return value.
        /// </summary>
        private delegate void DelayGroupFunctionCaller();
        private delegate void MuteFunctionCaller();
        private delegate void VcaFunctionCaller();
    }
}
