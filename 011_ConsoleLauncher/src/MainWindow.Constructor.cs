/*
 * Builds the launcher's main window and reads its startup state from the current user's registry
 * key, USB device enumeration and command-line arguments. The constructor hides update and
 * calibration controls, fills the version labels and picks a power board interface. It then runs a
 * switch on the console type that sets the title, loader caption, per-model path strings and the
 * USB GUIDs and display names for each board, and shows the language selector only when needed. It
 * prepares a thread for GoSoftwareFTP, which lists the model's remote folder and hands any result
 * to ProcessFtp. TestForConsoleType reads or asks for the console layout and stores the answer in
 * the registry, and the remaining members forward visibility requests or append status text.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Media.Effects;
using Galritra;
using CDC_Globals;
using ConsoleLauncher.Properties;
using Ionic.Zip;
using CultureInfo = System.Globalization.CultureInfo;
using Encoding = System.Text.Encoding;
using MessageBox = System.Windows.MessageBox;
using Path = System.IO.Path;
using WPF = System.Windows.Controls;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Microsoft.Win32;
using winusbdotnet;
using Brushes = System.Windows.Media.Brushes;
using System.Windows.Input;

namespace ConsoleLauncher
{
    /// <summary>
    ///     Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow
    {
        /// <summary>
        /// Ordering matters: plain fields are set before InitializeComponent, and every named XAML
        /// control is touched only after it, because WPF creates those controls inside
        /// InitializeComponent. Registry and FTP failures here are swallowed, so a missing or
        /// unreadable key leaves the labels at their XAML or blanked values rather than stopping
        /// the window from opening.
        /// </summary>
        public MainWindow()
        {

                // Sixteen fixed names, "Fader_01" to "Fader_16"; index i maps to the name with
                // number i+1, so index 0 gives "Fader_01" and index 15 gives "Fader_16".
                LayerFaderNames = new String[16] {"Fader_01", "Fader_02", "Fader_03", "Fader_04", "Fader_05", "Fader_06", "Fader_07", "Fader_08", "Fader_09", "Fader_10", "Fader_11", "Fader_12", "Fader_13", "Fader_14", "Fader_15", "Fader_16"};
                // Both dispatcher timers are only created here; no interval, Tick handler or Start
                // call is set in this constructor.
                WindowDisableTimer = new System.Windows.Threading.DispatcherTimer();
                CheckSurfaceTimer = new System.Windows.Threading.DispatcherTimer();
            
            // Both cultures are kept so the language check below can tell whether the installed
            // input languages are just the two English variants.
            GB_CultInfo = new CultureInfo("en-GB");
                US_CultInfo = new CultureInfo("en-US");
                // NotFound starts true, and TestForConsoleType clears it only when the registry
                // holds a console type value; while it stays true that method shows the
                // type-selection dialog.
                NotFound = true;
                // Every named control used below exists only after this call, so no control access
                // may move above it.
                InitializeComponent();
                ml_UpdateControls();

                // Called before the later switches read BaseObject.CDC_Consoletype and
                // BaseObject.MaxOutputChannels, so those reads happen after it.
                Galritra.Objects.BaseObject.GetConsoleSize();
                // Update buttons, board labels and the calibration grid all start hidden and are
                // only shown by code outside this constructor.
                UpdatesComplete_Button.Visibility = Visibility.Hidden;
                CalibGrid.Visibility = Visibility.Hidden;
                LeftBayLeftFaderText.Visibility = Visibility.Hidden;
                LeftBayRightFaderText.Visibility = Visibility.Hidden;
                LeftBayEncoderText.Visibility = Visibility.Hidden;
                UpdateLFader.Visibility = Visibility.Hidden;
                UpdateRFader.Visibility = Visibility.Hidden;
                UpdateEncoders.Visibility = Visibility.Hidden;
                UpdateLeftUser.Visibility = Visibility.Hidden;
                UpdateRightUser.Visibility = Visibility.Hidden;
                LeftUserText.Visibility = Visibility.Hidden;
                RightUserText.Visibility = Visibility.Hidden;
                CentreBayFaderText.Visibility = Visibility.Hidden;
                InternalAudioText.Visibility = Visibility.Hidden;
                CenterPowerSwText.Visibility = Visibility.Hidden;
                WavesInternalText.Visibility = Visibility.Hidden;
                PowerDisBoardText.Visibility = Visibility.Hidden;
                UpdatePowerBoardButton.Visibility = Visibility.Hidden;
                UpdateMaster.Visibility = Visibility.Hidden;
                updatebackplain.Visibility = Visibility.Hidden;
                updatepowerSW.Visibility = Visibility.Hidden;
                UpdateWavesIO.Visibility = Visibility.Hidden;
                rightname.Visibility = Visibility.Hidden;
                RightBayLeftFaderText.Visibility = Visibility.Hidden;
                RightBayRightText.Visibility = Visibility.Hidden;
                RightBayEncoderText.Visibility = Visibility.Hidden;
                RUpdateLFaders.Visibility = Visibility.Hidden;
                RUpdateRFaders.Visibility = Visibility.Hidden;
                RUpdateEncoders.Visibility = Visibility.Hidden; 

                // The casts assume App.CommandLineArgs holds strings under these keys; a value of
                // another type throws here, outside any try block, and so stops the window from
                // being built.
                ConsoleTypeString = (String) App.CommandLineArgs["/Type"];
                ConsoleServerString = (String) App.CommandLineArgs["/Server"];

                // Both GUIDs come from BaseObject; each is used to ask WinUSB which devices expose
                // that interface.
                var USBAudioInterface = new Guid(Galritra.Objects.BaseObject.CDC5PowerDistributionBoardUsbGuid);
                var PowerControlInterface = new Guid(Galritra.Objects.BaseObject.PowerControlSurfaceUsbGiud);
            EnumeratedDevice[] enumeratedDevices = winusbdotnet.NativeMethods.EnumerateDevicesByInterface( USBAudioInterface );
            EnumeratedDevice[] enumeratedDevices2 = winusbdotnet.NativeMethods.EnumerateDevicesByInterface( PowerControlInterface );

            // The first enumerated device must report the same interface GUID before it counts as
            // present; an empty result leaves the field unchanged.
            if( enumeratedDevices.Length != 0 && enumeratedDevices[0]?.InterfaceGuid == USBAudioInterface )
            {
                Connected_PowerBoard_Guid = USBAudioInterface;
            }

            // Checked after the first test, so when both interfaces are found the power control
            // interface wins and overwrites the previous assignment.
            if( enumeratedDevices2.Length != 0 && enumeratedDevices2[0]?.InterfaceGuid == PowerControlInterface )
            {
                Connected_PowerBoard_Guid = PowerControlInterface;
            }


                // Any registry or cast failure in this block is caught and ignored, leaving the
                // name and version labels at whatever was set before the failure.
                try
                {
                    RegistryKey myCDCData32B;

                    // The key is opened writable though only read here; a null result means the
                    // key does not exist and the whole label block is skipped.
                    if ((myCDCData32B = Registry.CurrentUser.OpenSubKey(CDC_Globals.CDC_Strings.STR_CDC_InfoKey, true)) != null)
                    {
                        // Without a stored nickname the label is cleared instead of keeping its
                        // XAML content.
                        if (myCDCData32B.GetValue(CDC_Globals.CDC_Strings.STR_CDC_ConsoleNickName) != null) //if a consolename is defined
                            Loader_ConsoleName.Content = (string) myCDCData32B.GetValue(CDC_Globals.CDC_Strings.STR_CDC_ConsoleNickName);
                        else
                            Loader_ConsoleName.Content = "";

                        // Version and date are read as strings; a value stored with another
                        // registry type fails the cast and jumps to the empty catch.
                        var ver = (string) myCDCData32B.GetValue(CDC_Globals.CDC_Strings.STR_CDC_SoftwareVersion);
                        var date = (string) myCDCData32B.GetValue(CDC_Globals.CDC_Strings.STR_CDC_SoftwareDate);

                        SoftwareCurrentVersion.Content = "";

                        String temp;
                        // Both values must be present; if either is missing the current-version
                        // label stays visible but empty.
                        if ((ver != null) && (date != null))
                        {
                            SoftwareCurrentVersion.Visibility = Visibility.Visible;

                            // The label joins model prefix, date and version: for CDC7 with date d
                            // and version v it reads "CDC7-d Vv". NewVersion gets a fixed pattern
                            // per model until a real value is known, and an unknown type falls
                            // back to "XXX" prefixes.
                            switch (Galritra.Objects.BaseObject.CDC_Consoletype)
                            {
                                case ( Galritra.Objects.BaseObject.eCDC_ConsoleType.CDC5 ):
                                    temp = "CDC5-" + date + " V" + ver;
                                    NewVersion.Content = "CDC5 XXXXXXX VX.xx";
                                    break;

                                case ( Galritra.Objects.BaseObject.eCDC_ConsoleType.CDC6 ):
                                    temp = "CDC6-" + date + " V" + ver;
                                    NewVersion.Content = "CDC6 XXXXXXX VX.xx";
                                    break;

                                case ( Galritra.Objects.BaseObject.eCDC_ConsoleType.CDC6s ):
                                    temp = "CDC6s-" + date + " V" + ver;
                                    NewVersion.Content = "CDC6s XXXXXXX VX.xx";
                                    break;

                                case ( Galritra.Objects.BaseObject.eCDC_ConsoleType.CDC7 ):
                                    temp = "CDC7-" + date + " V" + ver;
                                    NewVersion.Content = "CDC7 XXXXXXX VX.xx";
                                    break;

                                case ( Galritra.Objects.BaseObject.eCDC_ConsoleType.CDC7s ):
                                    temp = "CDC7s-" + date + " V" + ver;
                                    NewVersion.Content = "CDC7s XXXXXXX VX.xx";
                                    break;

                                case ( Galritra.Objects.BaseObject.eCDC_ConsoleType.CDC8 ):
                                    temp = "CDC8-" + date + " V" + ver;
                                    NewVersion.Content = "CDC8 XXXXXXX VX.xx";
                                    break;

                                default:
                                    temp = "XXX-" + date + " V" + ver;
                                    NewVersion.Content = "XXX XXXXXXX VX.xx";
                                    break;
                            }

                            SoftwareCurrentVersion.Content = temp;
                            SoftwareCurrentVersion.Visibility = Visibility.Visible;
                        }
                    }
                }
                catch (Exception)
                {
                }


                // The per-model switch sets everything later code keys off: window title with the
                // assembly version, a log line, the loader caption, the three path strings and the
                // USB GUIDs and display names for each board. A type outside the listed cases
                // leaves all of these unset.
                switch (Galritra.Objects.BaseObject.CDC_Consoletype)
                {                
                    case ( Galritra.Objects.BaseObject.eCDC_ConsoleType.CDC5 ):
                        var version5 = Assembly.GetExecutingAssembly().GetName().Version.ToString();
                        Title = "CDC5 Console Launcher              v" + version5;
                        Logger.Write(string.Format("CDC5 Console Launcher v" + version5));
                        WindowState = WindowState.Maximized;
                        // The caption depends on output channels: 24 gives "CDC5 48x24 Loader", 30
                        // gives "CDC5 48x30 Loader", and any other count gives the "XXxXX"
                        // pattern.
                        if (Galritra.Objects.BaseObject.MaxOutputChannels == 24)
                            Loader_Title.Content = "CDC5 48x24 Loader";
                        else if (Galritra.Objects.BaseObject.MaxOutputChannels == 30)
                            Loader_Title.Content = "CDC5 48x30 Loader";
                        else
                            Loader_Title.Content = "CDC5 XXxXX Loader";
                        
                        // These three strings are the model's prefix and folder path in both slash
                        // forms; GoSoftwareFTP lists the folder named by STR_Slash_CDC.
                        STR_CDC_ = "CDC5_";
                        STR_CDC_Slash = "cdc5/";
                        STR_Slash_CDC = "/cdc5";
                        LeftBayEncoderText.Visibility = Visibility.Hidden;
                        CentreBayFaderText.Visibility = Visibility.Hidden;
                        CenterPowerSwText.Visibility = Visibility.Hidden;


                        // Left and right fader boards share one interface GUID, so that GUID alone
                        // does not say which side a device is.
                        FaderGuid                       = new Guid(FaderBoardGUID);
                        LeftFaderSurfaceUsbThreadString = "Left Fader Board";
                        RightFaderGuid                  = new Guid(FaderBoardGUID);
                        RightFaderSurfaceUsbThreadString= "Right Fader Board";
                        // CDC5 sets left and right user-button GUIDs, both the same, instead of
                        // the encoder, master and power switch GUIDs that the other models set;
                        // those fields are not assigned in this branch.
                        LeftUserLayerGuid               = new Guid("58D07210-27C1-11DD-BD0B-0800200C9a88");
                        LeftUserLayerrSurfaceUsbThreadString = "Left User defined Buttons";
                        RightUserLayerGuid              = new Guid("58D07210-27C1-11DD-BD0B-0800200C9a88");
                        RightUserLayerrSurfaceUsbThreadString = "Right User defined Buttons";
                        IORackUsbGiud = new Guid("58D07210-27C1-11DD-BD0B-0800200C9a70");
                        IORackUsbThreadString = "AES Board";
                        WavesIOSurfaceUsbGiud = new Guid("58D07210-27C1-11DD-BD0B-0800200C9a83");
                        WavesIOSurfaceUsbThreadString = "Waves IO Board";
                        // Only CDC5 takes the power distribution name from BaseObject; the other
                        // models use a fixed "Power Distribution".
                        PwrDispUsbThreadString = Galritra.Objects.BaseObject.CDC5PowerDistributionBoardUsbUsbThreadString;

                        break;

                    case ( Galritra.Objects.BaseObject.eCDC_ConsoleType.CDC6 ):
                        var version6 = Assembly.GetExecutingAssembly().GetName().Version.ToString();
                        Title = "CDC6 Console Launcher              v" + version6;
                        Logger.Write(string.Format("CDC6 Console Launcher v" + version6));
                        WindowState = WindowState.Maximized;
                        // CDC6 uses 48 or 54 output channels for its named captions, giving "CDC6
                        // 80x48 Loader" or "CDC6 80x54 Loader".
                        if (Galritra.Objects.BaseObject.MaxOutputChannels == 48)
                            Loader_Title.Content = "CDC6 80x48 Loader";
                        else if (Galritra.Objects.BaseObject.MaxOutputChannels == 54)
                            Loader_Title.Content = "CDC6 80x54 Loader";
                        else
                            Loader_Title.Content = "CDC6 XXxXX Loader";

                        STR_CDC_ = "CDC6_";
                        STR_CDC_Slash = "cdc6/";
                        STR_Slash_CDC = "/cdc6";

                        // CDC6, CDC6s and CDC7 assign the same board GUIDs and display names; only
                        // the title, caption and path strings differ between them.
                        FaderGuid = new Guid(FaderBoardGUID);
                        LeftFaderSurfaceUsbThreadString = "Left Fader Board";
                        RightFaderGuid = new Guid(FaderBoardGUID);
                        RightFaderSurfaceUsbThreadString = "Right Fader Board";
                        EncoderGuid = new Guid("58D07210-27C1-11DD-BD0B-0800200C9a87");
                        EncoderSurfaceUsbThreadString = "Layer Board";
                        MasterGuid = new Guid("58D07210-27C1-11DD-BD0B-0800200C9a85");
                        CentreSurfaceUsbThreadString = "Master Fader Board";
                        IORackUsbGiud = new Guid("58D07210-27C1-11DD-BD0B-0800200C9a70");
                        IORackUsbThreadString = "AES Board";
                        PwrSwGuid = new Guid("58D07210-27C1-11DD-BD0B-0800200C9a86");
                        PwrSwUsbThreadString = "Top Control Board";
                        WavesIOSurfaceUsbGiud = new Guid("58D07210-27C1-11DD-BD0B-0800200C9a83");
                        WavesIOSurfaceUsbThreadString = "Waves IO Board";
                        PwrDispUsbThreadString = "Power Distribution";

                        break;

                    case ( Galritra.Objects.BaseObject.eCDC_ConsoleType.CDC6s ):
                        var version6s = Assembly.GetExecutingAssembly().GetName().Version.ToString();
                        Title = "CDC6s Console Launcher              v" + version6s;
                        Logger.Write(string.Format("CDC6s Console Launcher v" + version6s));
                        WindowState = WindowState.Maximized;

                        if (Galritra.Objects.BaseObject.MaxOutputChannels == 56)
                            Loader_Title.Content = "CDC6s 128x56 Loader";
                        else if (Galritra.Objects.BaseObject.MaxOutputChannels == 62)
                            Loader_Title.Content = "CDC6s 128x62 Loader";
                        else
                            Loader_Title.Content = "CDC6s XXxXX Loader";

                        STR_CDC_ = "CDC6s_";
                        STR_CDC_Slash = "cdc6s/";
                        STR_Slash_CDC = "/cdc6s";

                        FaderGuid = new Guid(FaderBoardGUID);
                        LeftFaderSurfaceUsbThreadString = "Left Fader Board";
                        RightFaderGuid = new Guid(FaderBoardGUID);
                        RightFaderSurfaceUsbThreadString = "Right Fader Board";
                        EncoderGuid = new Guid("58D07210-27C1-11DD-BD0B-0800200C9a87");
                        EncoderSurfaceUsbThreadString = "Layer Board";
                        MasterGuid = new Guid("58D07210-27C1-11DD-BD0B-0800200C9a85");
                        CentreSurfaceUsbThreadString = "Master Fader Board";
                        IORackUsbGiud = new Guid("58D07210-27C1-11DD-BD0B-0800200C9a70");
                        IORackUsbThreadString = "AES Board";
                        PwrSwGuid = new Guid("58D07210-27C1-11DD-BD0B-0800200C9a86");
                        PwrSwUsbThreadString = "Top Control Board";
                        WavesIOSurfaceUsbGiud = new Guid("58D07210-27C1-11DD-BD0B-0800200C9a83");
                        WavesIOSurfaceUsbThreadString = "Waves IO Board";
                        PwrDispUsbThreadString = "Power Distribution";

                        break;


                    case ( Galritra.Objects.BaseObject.eCDC_ConsoleType.CDC7 ):
                        var version7 = Assembly.GetExecutingAssembly().GetName().Version.ToString();
                        Title = "CDC7 Console Launcher              v" + version7;
                        Logger.Write(string.Format("CDC7 Console Launcher v" + version7));
                        WindowState = WindowState.Maximized;

                        if (Galritra.Objects.BaseObject.MaxOutputChannels == 48)
                            Loader_Title.Content = "CDC7 96x48 Loader";
                        else if (Galritra.Objects.BaseObject.MaxOutputChannels == 54)
                            Loader_Title.Content = "CDC7 96x54 Loader";
                        else
                            Loader_Title.Content = "CDC7 XXxXX Loader";

                        STR_CDC_ = "CDC7_";
                        STR_CDC_Slash = "cdc7/";
                        STR_Slash_CDC = "/cdc7";

                        FaderGuid = new Guid(FaderBoardGUID);
                        LeftFaderSurfaceUsbThreadString = "Left Fader Board";
                        RightFaderGuid = new Guid(FaderBoardGUID);
                        RightFaderSurfaceUsbThreadString = "Right Fader Board";
                        EncoderGuid = new Guid("58D07210-27C1-11DD-BD0B-0800200C9a87");
                        EncoderSurfaceUsbThreadString = "Layer Board";
                        MasterGuid = new Guid("58D07210-27C1-11DD-BD0B-0800200C9a85");
                        CentreSurfaceUsbThreadString = "Master Fader Board";
                        IORackUsbGiud = new Guid("58D07210-27C1-11DD-BD0B-0800200C9a70");
                        IORackUsbThreadString = "AES Board";
                        PwrSwGuid = new Guid("58D07210-27C1-11DD-BD0B-0800200C9a86");
                        PwrSwUsbThreadString = "Top Control Board";
                        WavesIOSurfaceUsbGiud = new Guid("58D07210-27C1-11DD-BD0B-0800200C9a83");
                        WavesIOSurfaceUsbThreadString = "Waves IO Board";
                        PwrDispUsbThreadString = "Power Distribution";

                        break;

                    case ( Galritra.Objects.BaseObject.eCDC_ConsoleType.CDC7s ):
                        var version7s = Assembly.GetExecutingAssembly().GetName().Version.ToString();
                        Title = "CDC7s Console Launcher              v" + version7s;
                        Logger.Write(string.Format("CDC7s Console Launcher v" + version7s));
                        WindowState = WindowState.Maximized;

                        if (Galritra.Objects.BaseObject.MaxOutputChannels == 56)
                            Loader_Title.Content = "CDC7s 128x56 Loader";
                        else if (Galritra.Objects.BaseObject.MaxOutputChannels == 62)
                            Loader_Title.Content = "CDC7s 128x62 Loader";
                        else
                            Loader_Title.Content = "CDC7s XXxXX Loader";

                        STR_CDC_ = "CDC7s_";
                        STR_CDC_Slash = "cdc7s/";
                        STR_Slash_CDC = "/cdc7s";

                        FaderGuid = new Guid(FaderBoardGUID);
                        LeftFaderSurfaceUsbThreadString = "Left Fader Board";
                        RightFaderGuid = new Guid(FaderBoardGUID);
                        RightFaderSurfaceUsbThreadString = "Right Fader Board";
                        EncoderGuid = new Guid("58D07210-27C1-11DD-BD0B-0800200C9a87");
                        EncoderSurfaceUsbThreadString = "Layer Board";
                        MasterGuid = new Guid("58D07210-27C1-11DD-BD0B-0800200C9a85");
                        CentreSurfaceUsbThreadString = "Master Fader Board";
                        IORackUsbGiud = new Guid("58D07210-27C1-11DD-BD0B-0800200C9a70");
                        IORackUsbThreadString = "AES Board";
                        PwrSwGuid = new Guid("58D07210-27C1-11DD-BD0B-0800200C9a86");
                        PwrSwUsbThreadString = "Top Control Board";
                        WavesIOSurfaceUsbGiud = new Guid("58D07210-27C1-11DD-BD0B-0800200C9a83");
                        WavesIOSurfaceUsbThreadString = "Waves IO Board";
                        PwrDispUsbThreadString = "Power Distribution";
                        break;

                    case ( Galritra.Objects.BaseObject.eCDC_ConsoleType.CDC8 ):
                        var version8 = Assembly.GetExecutingAssembly().GetName().Version.ToString();
                        Title = "CDC8 Console Launcher              v" + version8;
                        Logger.Write(string.Format("CDC8 Console Launcher v" + version8));
                        WindowState = WindowState.Maximized;

                        if (Galritra.Objects.BaseObject.MaxOutputChannels == 56)
                            Loader_Title.Content = "CDC8 128x56 Loader";
                        else if (Galritra.Objects.BaseObject.MaxOutputChannels == 62)
                            Loader_Title.Content = "CDC8 128x62 Loader";
                        else
                            Loader_Title.Content = "CDC8 XXxXX Loader";

                        STR_CDC_ = "CDC8_";
                        STR_CDC_Slash = "cdc8/";
                        STR_Slash_CDC = "/cdc8";

                        // CDC8 is the one model whose fader, encoder, master and power switch
                        // GUIDs differ from the other models, and its board names differ as well.
                        FaderGuid = new Guid("58D07210-27C1-11DD-BD0B-0800200C9a66");
                        LeftFaderSurfaceUsbThreadString = "Left Fader Board";
                        RightFaderGuid = new Guid("58D07210-27C1-11DD-BD0B-0800200C9a66");
                        RightFaderSurfaceUsbThreadString = "Right Fader Board";
                        EncoderGuid = new Guid("58D07210-27C1-11DD-BD0B-0800200C9a68");
                        EncoderSurfaceUsbThreadString = "Encoder Board";
                        MasterGuid = new Guid("58D07210-27C1-11DD-BD0B-0800200C9a69");
                        CentreSurfaceUsbThreadString = "Centre Board";
                        IORackUsbGiud = new Guid("58D07210-27C1-11DD-BD0B-0800200C9a70");
                        IORackUsbThreadString = "Ex AudioRack";
                        PwrSwGuid = new Guid("58D07210-27C1-11DD-BD0B-0800200C9a75");
                        PwrSwUsbThreadString = "Power Switch";
                        WavesIOSurfaceUsbGiud = new Guid("58D07210-27C1-11DD-BD0B-0800200C9a83");
                        WavesIOSurfaceUsbThreadString = "Waves IO Board";
                        PwrDispUsbThreadString = "Power Distribution";  
                        break;

                    // An unrecognised console type opens the invalid-setup window without blocking
                    // and raises iSErrorMsgWindowActive; the title, path strings and GUIDs stay
                    // unset for the rest of startup.
                    default:
                        var iSErrorMsgWindow = new InvalidSetupWindow();
                        iSErrorMsgWindowActive = true;
                        iSErrorMsgWindow.Show();
                        break;
                }


            // The available input languages are copied into a list so they can be counted and
            // indexed.
            System.Collections.IEnumerable cultures = InputLanguageManager.Current.AvailableInputLanguages;
            var cultureList                       = new List<CultureInfo>();

            foreach (CultureInfo culture in cultures)
            {
                cultureList.Add(culture);
            }

            // With a single input language there is nothing to choose, so the selector stays
            // hidden.
            if (cultureList.Count == 1 ) // no other languages
            {
                Language_Select.Visibility = Visibility.Hidden;
            }
            else if (cultureList.Count == 2)
            {
                // Exactly two languages hide the selector only when one matches en-US and the
                // other en-GB by CompareInfo; for example en-US plus en-GB hides it, while en-US
                // plus de-DE shows it.
                if( ( cultureList[0].CompareInfo == US_CultInfo.CompareInfo || cultureList[ 1 ].CompareInfo == US_CultInfo.CompareInfo ) &&
                    ( cultureList[0].CompareInfo == GB_CultInfo.CompareInfo || cultureList[ 1 ].CompareInfo == GB_CultInfo.CompareInfo ) )
                {
                    Language_Select.Visibility = Visibility.Hidden;
                }
                else
                {
                    Language_Select.Visibility = Visibility.Visible;
                }

            }
            else
            {
                // Three or more input languages always show the selector.
                Language_Select.Visibility = Visibility.Visible;
            }

            // The thread is only created here and not started; GoSoftwareFTP runs on it once Start
            // is called, so it must not touch WPF controls directly.
            SoftwareFtpThread = new Thread(GoSoftwareFTP);

        }

        /// <summary>
        /// First makes sure the registry key holds call-home server, name and password values,
        /// seeding any missing one from the ET_AddressData, ET_NameData and ET_PasswordData fields.
        /// It then lists the model's remote folder using the settings server and, if that returns
        /// nothing, retries with the credentials read from the registry. It depends on
        /// STR_Slash_CDC, which the constructor sets only for known console types, and any
        /// exception ends the attempt silently.
        /// </summary>
        public void GoSoftwareFTP()
        {
            var ET_Server   = "";
            var ET_Username = "";
            var ET_Password = "";

            // A missing value is written to the registry but the local variable keeps its null;
            // when the whole key is missing, the locals stay empty strings. The fallback
            // connection below uses those locals as they are.
            try
            {
                    RegistryKey myCDCData32B;
                    if ((myCDCData32B = Registry.CurrentUser.OpenSubKey(CDC_Globals.CDC_Strings.STR_CDC_InfoKey, true)) != null)
                    {
                        ET_Server = (String)myCDCData32B.GetValue("ET_CallHome");
                        ET_Username = (String)myCDCData32B.GetValue("ET_Name");
                        ET_Password = (String)myCDCData32B.GetValue("ET_Password");
                        if(ET_Server == null)
                            myCDCData32B.SetValue("ET_CallHome", ET_AddressData);
                        if (ET_Username == null)
                            myCDCData32B.SetValue("ET_Name", ET_NameData);
                        if(ET_Password == null)
                            myCDCData32B.SetValue("ET_Password", ET_PasswordData);
                    }
                    else
                    {
                        // A missing key is created and all three default values written at once.
                        myCDCData32B = Registry.CurrentUser.CreateSubKey(CDC_Globals.CDC_Strings.STR_CDC_InfoKey);
                        myCDCData32B.SetValue("ET_CallHome", ET_AddressData);
                        myCDCData32B.SetValue("ET_Name", ET_NameData);
                        myCDCData32B.SetValue("ET_Password", ET_PasswordData);
                    }
                

                // The first attempt uses the server from application settings and the name taken
                // from ET_NameData, not the registry value.
                var downloadclass = new ftptest.FtpClass(Properties.Settings.Default.SoftwareFtpServer, ET_NameData, "FTP_PASSWORD_PLACEHOLDER");
                var list = downloadclass.directoryListDetailed(STR_Slash_CDC);

                // A non-empty first entry counts as a usable listing; an empty list throws on the
                // index and lands in the catch, so the fallback is not tried in that case.
                if (list[0] != "")
                {
                    ProcessFtp(downloadclass, list);
                }
                else
                {
                    // The fallback reuses the registry values read above; if it also returns an
                    // empty first entry nothing more happens.
                    downloadclass = new ftptest.FtpClass(ET_Server, ET_Username, ET_Password);
                    list = downloadclass.directoryListDetailed(STR_Slash_CDC);

                    if (list[0] != "")
                    {
                        ProcessFtp(downloadclass, list);
                    }
                }
            }
            catch (Exception)
            {
                // Every exception, including network and registry errors, ends here with only a
                // blank console line written.
                Console.WriteLine("");
            }
        }

        /// <summary>
        /// Reads the stored console type string from the registry, maps it to a ConsoleTypes value
        /// in CDC_ConsoleType and reads the server name. When no type is stored, it shows
        /// ConsoleTypeWindow modally and persists some of the choices. The return value is only
        /// changed on the dialog path; when the registry supplies the type the method returns
        /// CDC8_DUFF and the result is held in CDC_ConsoleType.
        /// </summary>
        private ConsoleTypes TestForConsoleType()
        {
            var consoleType = ConsoleTypes.CDC8_DUFF;
            // The flag is raised for the whole method and cleared after a registry read, or for
            // sidecar choices; a non-sidecar dialog choice or an exception leaves it set.
            iSConsoleTypeWindowActive = true;
            try
            {
                RegistryKey myCDCData32B;
                if ((myCDCData32B = Registry.CurrentUser.OpenSubKey(CDC_Globals.CDC_Strings.STR_CDC_InfoKey, true)) != null)
                {
                    var CDC_ConsType = (String)myCDCData32B.GetValue(CDC_Globals.CDC_Strings.STR_CDC_ConsoleType);
                    if (CDC_ConsType != null)
                    {
                        // Any stored value clears NotFound, even a string matching none of the
                        // resources, in which case CDC_ConsoleType keeps its earlier value and no
                        // dialog is shown.
                        NotFound = false;
                        // Matching is exact string equality against resource strings, so a change
                        // in case or spacing in the registry matches nothing.
                        if (CDC_ConsType == Properties.Resources.CDC832SinglePC)
                        {
                            CDC_ConsoleType = ConsoleTypes.CDC8_32_1PC;
                        }
                        else if (CDC_ConsType == Properties.Resources.CDC816SinglePC)
                        {
                            CDC_ConsoleType = ConsoleTypes.CDC8_16;
                        }
                        else if (CDC_ConsType == Properties.Resources.CDC8161PCSidecarA)
                        {
                            CDC_ConsoleType = ConsoleTypes.CDC8_16_SIDECAR_A;
                        }
                        else if (CDC_ConsType == Properties.Resources.CDC8161PCSidecarB)
                        {
                            CDC_ConsoleType = ConsoleTypes.CDC8_16_SIDECAR_B;
                        }
                        else if (CDC_ConsType == Properties.Resources.CDC8161PCSidecarDEMO)
                        {
                            CDC_ConsoleType = ConsoleTypes.CDC8_DEMO_SIDECAR;
                        }
                        else if (CDC_ConsType == Properties.Resources.CDC516SinglePC)
                        {
                            CDC_ConsoleType = ConsoleTypes.CDC5_16;
                        }
                        else if (CDC_ConsType == Properties.Resources.CDC616SinglePC)
                        {
                            CDC_ConsoleType = ConsoleTypes.CDC6_16;
                        }
                        else if (CDC_ConsType == Properties.Resources.CDC6s16SinglePC)
                        {
                            CDC_ConsoleType = ConsoleTypes.CDC6_16;
                        }
                        else if (CDC_ConsType == Properties.Resources.CDC6SiderCarA)
                        {
                            CDC_ConsoleType = ConsoleTypes.CDC6_SIDECAR_A;
                        }
                        else if (CDC_ConsType == Properties.Resources.CDC6SiderCarB)
                        {
                            CDC_ConsoleType = ConsoleTypes.CDC6_SIDECAR_B;
                        }
                        else if (CDC_ConsType == Properties.Resources.CDC5SiderCarA)
                        {
                            CDC_ConsoleType = ConsoleTypes.CDC5_SIDECAR_A;
                        }
                        else if (CDC_ConsType == Properties.Resources.CDC5SiderCarB)
                        {
                            CDC_ConsoleType = ConsoleTypes.CDC5_SIDECAR_B;
                        }
                       // The server name is read only when a type value exists; when it is absent
                       // the field is set to null.
                       CDC_ServerName = (String)myCDCData32B.GetValue(CDC_Globals.CDC_Strings.STR_CDC_ServerName); 
                    }
                    // The key is closed only when it was opened; a failure between open and close
                    // skips this call and jumps to the catch.
                    myCDCData32B.Close();
                    iSConsoleTypeWindowActive = false;
                }

                // NotFound is true only when the key is missing or holds no type value, so the
                // dialog appears on first run and after the value is removed.
                if (NotFound) //no console type registry has been found so ask
                {
                    var consoleType1 = new ConsoleTypeWindow();
                    consoleType1.Effect = null;
                    // ShowDialog blocks until the window closes; CDC_ConsoleType is then read as
                    // the chosen type.
                    consoleType1.ShowDialog();
                    consoleType1.Dispose();


                    // This is the only place that changes the returned value.
                    consoleType = CDC_ConsoleType;

                    // The single-PC and two-PC types are written back so the next start skips the
                    // dialog; sidecar types and any type without a case here are not stored, so
                    // the dialog returns next time.
                    switch (CDC_ConsoleType)
                    {
                        case ConsoleTypes.CDC8_32_1PC:
                            myCDCData32B = Registry.CurrentUser.CreateSubKey(CDC_Globals.CDC_Strings.STR_CDC_InfoKey);
                            myCDCData32B.SetValue(CDC_Globals.CDC_Strings.STR_CDC_ConsoleType, Properties.Resources.CDC832SinglePC);
                            myCDCData32B.SetValue(CDC_Globals.CDC_Strings.STR_CDC_ServerName, Properties.Resources.Local);
                            myCDCData32B.Close();
                            break;

                        case ConsoleTypes.CDC8_32_2PC_LEFT:
                            myCDCData32B = Registry.CurrentUser.CreateSubKey(CDC_Globals.CDC_Strings.STR_CDC_InfoKey);
                            myCDCData32B.SetValue(CDC_Globals.CDC_Strings.STR_CDC_ConsoleType, Properties.Resources.CDC832DoublePCLeft);
                            myCDCData32B.SetValue(CDC_Globals.CDC_Strings.STR_CDC_ServerName, Properties.Resources.Local);
                            myCDCData32B.Close();
                            break;

                        // The right-hand PC of the two-PC layout stores only its type and writes
                        // no server name.
                        case ConsoleTypes.CDC8_32_2PC_RIGHT:
                            myCDCData32B = Registry.CurrentUser.CreateSubKey(CDC_Globals.CDC_Strings.STR_CDC_InfoKey);
                            myCDCData32B.SetValue(CDC_Globals.CDC_Strings.STR_CDC_ConsoleType, Properties.Resources.CDC832DoublePCRight);
                            myCDCData32B.Close();
                            break;

                        case ConsoleTypes.CDC8_16:
                            myCDCData32B = Registry.CurrentUser.CreateSubKey(CDC_Globals.CDC_Strings.STR_CDC_InfoKey);
                            myCDCData32B.SetValue(CDC_Globals.CDC_Strings.STR_CDC_ConsoleType, Properties.Resources.CDC816SinglePC);
                            myCDCData32B.SetValue(CDC_Globals.CDC_Strings.STR_CDC_ServerName, Properties.Resources.Local);                           
                            myCDCData32B.Close();
                            break;

                        case ConsoleTypes.CDC6_16:
                            myCDCData32B = Registry.CurrentUser.CreateSubKey(CDC_Globals.CDC_Strings.STR_CDC_InfoKey);
                            myCDCData32B.SetValue(CDC_Globals.CDC_Strings.STR_CDC_ConsoleType, Properties.Resources.CDC616SinglePC);
                            myCDCData32B.SetValue(CDC_Globals.CDC_Strings.STR_CDC_ServerName, Properties.Resources.Local);
                            myCDCData32B.Close();
                            break;

                        // Sidecar choices persist nothing and only clear the dialog-active flag.
                        case ConsoleTypes.CDC8_16_SIDECAR_A:
                            iSConsoleTypeWindowActive = false;
                            break;

                        case ConsoleTypes.CDC8_16_SIDECAR_B:
                            iSConsoleTypeWindowActive = false;
                            break;

                        case ConsoleTypes.CDC8_DEMO_SIDECAR:
                            iSConsoleTypeWindowActive = false;
                            break;

                        case ConsoleTypes.CDC6_SIDECAR_A:
                            iSConsoleTypeWindowActive = false;
                            break;

                        case ConsoleTypes.CDC6_SIDECAR_B:
                            iSConsoleTypeWindowActive = false;
                            break;

                        case ConsoleTypes.CDC5_SIDECAR_A:
                            iSConsoleTypeWindowActive = false;
                            break;

                        case ConsoleTypes.CDC5_SIDECAR_B:
                            iSConsoleTypeWindowActive = false;
                            break;

                    }


                }
            }
            catch (Exception)
            {
            }
            // Registry exceptions are swallowed, so on failure the method returns whatever
            // consoleType held when the exception was raised.
            return consoleType;
        }

        /// <summary>
        /// A write-only static property: assigning true or false forwards the value to
        /// SetVisibility and nothing can be read back.
        /// </summary>
        public static bool Visible
        {
            set { SetVisibility(value); }
        }

        /// <summary>
        /// Same effect as assigning false to Visible.
        /// </summary>
        public static void HideTaskBar()
        {
            SetVisibility(false);
        }

        /// <summary>
        /// Same effect as assigning true to Visible.
        /// </summary>
        public static void ShowTaskBar()
        {
            SetVisibility(true);
        }

        /// <summary>
        /// Appends to the status box and keeps the newest text in view; as a WPF control call it
        /// must run on the UI thread.
        /// </summary>
        public void UpdateTextStatus(string text)
        {
            // Text is appended with no separator, so callers add their own line breaks; for
            // example "A" then "B" shows "AB".
            Statustext.Text += text;
            Statustext.ScrollToEnd();
            // Forces a layout pass right away so the new text and scroll position are measured and
            // arranged without waiting for the next layout cycle.
            Statustext.UpdateLayout();
        }

    }
}
