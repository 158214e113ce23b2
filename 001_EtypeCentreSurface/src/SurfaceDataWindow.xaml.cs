/*
 * Shows a borderless, fixed-size panel of hardware settings read from the current user's registry.
 * Factory keeps one shared window, creating it on first use and activating it on every call. The
 * constructor sizes and places the window from BaseObject and App values and registers it in
 * CentreSurfaceDm.CentralWindows. On load, OnLoaded fills up to fourteen name and value label
 * pairs from the CDC_Hardware key and leaves the unused rows hidden.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Galritra.Objects;
using Microsoft.Win32;



namespace Etype_CentreSurface
{
    public partial class SurfaceDataWindow : Window
    {
        public SurfaceDataWindow(int ScreenNumber, CentreSurfaceDm cdm)
        {
            this.InitializeComponent();
            currentScreennumber = ScreenNumber;
            

            this.Height = BaseObject.CentralScrenHeight;
            this.Width = BaseObject.CentralScreenWidth;

            MyDm = cdm;
            this.Top = App.CentralTop;
            this.Left = App.CentralLeft;

            WindowStyle = WindowStyle.None;
            ResizeMode = ResizeMode.NoResize;

            // The content area sits below the notification bar: for example, a screen height of
            // 1080 and a bar of 40 give a container 1040 high with a top margin of 40.
            MetaContainer.Height = BaseObject.CentralScrenHeight - BaseObject.NotificationbarHeight;
            MetaContainer.Width = BaseObject.CentralScreenWidth;
            MetaContainer.Margin = new Thickness(0, BaseObject.NotificationbarHeight, 0, 0);

            // Every constructed window adds itself to cdm.CentralWindows.
            cdm.CentralWindows.Add(this);

        }

    /// <summary>
    /// Shared by all callers; once it is set, later Factory calls reuse it and ignore their
    /// ScreenNumber and cdm arguments.
    /// </summary>
    private static SurfaceDataWindow instance;
    int currentScreennumber = 0;
    /// <summary>
    /// Holds the CentreSurfaceDm passed to the constructor, typed as DeviceManager.
    /// </summary>
    DeviceManager MyDm;

        /// <summary>
        /// Creates the window only when no instance exists yet, and brings the existing one forward
        /// on each call.
        /// </summary>
        public static SurfaceDataWindow Factory(int ScreenNumber, CentreSurfaceDm cdm)
        {

            if (instance == null)
            {
                instance = new SurfaceDataWindow(ScreenNumber,cdm);

            }

            instance.Activate();

            return instance;

        }


    /// <summary>
    /// As in the upgrade dialog, the routed key event is marked handled and the key is not used.
    /// </summary>
    private void DumpKey(object sender, KeyEventArgs e)
    {
      e.Handled = true;
      var pressedKey = e.Key;

    }

        #region OnLoaded_Method
        private const string STR_Ctemplogs = @"C:/templogs";
        private const string STR_CCDC8 = @"C:/CDC8";
        
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            try
            {


                int Counter = 0;




                Label[,] SettingLabel = new Label[14, 2];  
                //  BoardName[Counter]  :[0]-BoardName
                //                      :[1]-Param written to registry
                //
                SettingLabel[0, 0] = BoardName01;
                SettingLabel[1, 0] = BoardName02;
                SettingLabel[2, 0] = BoardName03;
                SettingLabel[3, 0] = BoardName04;
                SettingLabel[4, 0] = BoardName05;
                SettingLabel[5, 0] = BoardName06;
                SettingLabel[6, 0] = BoardName07;
                SettingLabel[7, 0] = BoardName08;
                SettingLabel[8, 0] = BoardName09;
                SettingLabel[9, 0] = BoardName10;
                SettingLabel[10, 0] = BoardName11;
                SettingLabel[11, 0] = BoardName12;
                SettingLabel[12, 0] = BoardName13;
                SettingLabel[13, 0] = BoardName14;

                SettingLabel[0, 1] = MessageName01;
                SettingLabel[1, 1] = MessageName02;
                SettingLabel[2, 1] = MessageName03;
                SettingLabel[3, 1] = MessageName04;
                SettingLabel[4, 1] = MessageName05;
                SettingLabel[5, 1] = MessageName06;
                SettingLabel[6, 1] = MessageName07;
                SettingLabel[7, 1] = MessageName08;
                SettingLabel[8, 1] = MessageName09;
                SettingLabel[9, 1] = MessageName10;
                SettingLabel[10, 1] = MessageName11;
                SettingLabel[11, 1] = MessageName12;
                SettingLabel[12, 1] = MessageName13;
                SettingLabel[13, 1] = MessageName14;
                // Clear Board information to hide 
                for (int i = 0; i < 14; i++)
                {
                    // All rows start hidden, so only the rows filled from the registry below
                    // become visible.
                    SettingLabel[i, 0].Visibility = Visibility.Hidden;
                    SettingLabel[i, 1].Visibility = Visibility.Hidden;

                }

                RegistryKey MessageKey;

                // OpenSubKey returns null when CDC_Hardware is missing under HKEY_CURRENT_USER,
                // which leaves every row hidden; the key is opened writable.
                if ((MessageKey = Registry.CurrentUser.OpenSubKey("CDC_Hardware", true)) != null)// checks if exists
                {
                    string Settings, SettingLabelString;
                    string[] MakeValueArray;

                    SettingLabelString = "";
                    // Each value name fills the next row, in the order the registry returns the
                    // names. A fifteenth value overruns the 14-row array, and the exception is
                    // caught below with the first 14 rows already shown.
                    foreach (string BoardNameArrayItem in MessageKey.GetValueNames())
                    {
                        SettingLabel[Counter, 0].Content = BoardNameArrayItem;
                        Settings = MessageKey.GetValue(BoardNameArrayItem).ToString();

                        // The comma-separated parts are joined with three trailing spaces each, so
                        // "12,ON" shows as "12   ON   ".
                        MakeValueArray = Settings.Split(',');
                        SettingLabelString = "";
                        for (int j = 0; j < MakeValueArray.Length; j++)
                        {
                            SettingLabelString = SettingLabelString + MakeValueArray[j] + "   "; 
                        }
                        SettingLabel[Counter, 1].Content = SettingLabelString;

                        SettingLabel[Counter, 0].Visibility = Visibility.Visible;
                        SettingLabel[Counter, 1].Visibility = Visibility.Visible;
                        Counter++;
                    }
                }

            }
            catch (Exception EE)
            {
                // Errors are only written to the console, and rows filled before the error stay
                // visible.
                Console.WriteLine(EE);
            }

        }



        #endregion

    
  }
}
