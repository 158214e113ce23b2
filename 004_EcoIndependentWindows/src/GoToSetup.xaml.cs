/*
 * A modal-style picker window that lets the user pick an input channel, an output bus, the LCR bus
 * or the monitor bus, using scrolling tumblers or an on-screen number pad, and on OK encodes the
 * pick into the Result string before closing. Factory keeps at most one open window through the
 * static instance, and CloseWnd clears it. The tumbler handlers and the text box handlers update
 * each other, and the NumpadUsed flag stops a numpad edit from being echoed back as a tumbler
 * change. The four click handlers set the ChannelChosen/BusChosen flags and SetToString, and
 * btnOk_Click reads them to choose the output format.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Galritra.Objects;
using SharedUserControls;
using TumblerPickerLib;

namespace EcoIndependentWindows
{
    public partial class GoToSetup : Window
    {
        /// <summary>
        /// Backing value for Channel, holding the number shown on the channel tumbler (1-based),
        /// not the zero-based index written to Result.
        /// </summary>
        private int _Channel = 0;
        private int _Bus = 0;
        /// <summary>
        /// Set by the click handlers so that at most one is true. If both are still false when OK
        /// is pressed, the window closes with Result left empty.
        /// </summary>
        private bool ChannelChosen = false;
        private bool BusChosen = false;
        /// <summary>
        /// Set just before a text handler moves a tumbler, so the next tumbler change event is
        /// swallowed once instead of rewriting Channel or Bus.
        /// </summary>
        private bool NumpadUsed = false;
        /// <summary>
        /// Stays empty unless OK succeeds: "Chan&lt;n&gt;", "Bus&lt;n&gt;", "LCR0" or
        /// "Mon&lt;n&gt;".
        /// </summary>
        public string Result = "";
        /// <summary>
        /// Screen index passed on to the confirmation message box.
        /// </summary>
        private int screenindex = 0;

        // Instance Declarations
        private TumblerData ChantumblerData;
        /// <summary>
        /// Channel and bus tumbler models. Each read of ChannelTumbler or BusTumbler replaces the
        /// matching field with a new object.
        /// </summary>
        private TumblerData BustumblerData;
        private DeviceManager MyDm;
        /// <summary>
        /// Single open window shared by Factory and CloseWnd.
        /// </summary>
        private static GoToSetup instance;

        /// <summary>
        /// Sizes and places the window for the console type, then wires the tumblers and starts
        /// with every choice dimmed and both warnings hidden.
        /// </summary>
        public GoToSetup(DeviceManager DM, int screen, int toppos = 0, int Lpos = 0)
        {
            InitializeComponent();
            MyDm = DM;
            screenindex = screen;
            // Non-SFC consoles fill the central screen and push the content down below the
            // notification bar. SFC consoles use the main screen size with a fixed 800x600
            // container.
            if (BaseObject.CDC_Consoletype != BaseObject.eCDC_ConsoleType.cdcSFC)
            {
                //Main Window.
                Height = BaseObject.CentralScrenHeight;
                Width =  BaseObject.CentralScreenWidth;
                MetaContainer.Height = Height - BaseObject.NotificationbarHeight;
                MetaContainer.Width = Width;
                MetaContainer.Margin = new Thickness(0, BaseObject.NotificationbarHeight, 0, 0);

            }
            else
            {
                //SFC Window.
                Height = BaseObject.MainScrenHeight;
                Width = BaseObject.MainScreenWidth;
                MetaContainer.Height = 600;
                MetaContainer.Width = 800;
            }
            Top = toppos;
            Left = Lpos;
            WindowStyle = WindowStyle.None;
            ResizeMode = ResizeMode.NoResize;
            HorizontalAlignment = HorizontalAlignment.Stretch;
            VerticalAlignment = VerticalAlignment.Stretch;
            Topmost = true;
            // ChantumblerData and BustumblerData are assigned in the ChannelTumbler and BusTumbler
            // getters, so those getters must already have been read here, or these lines
            // dereference null.
            ChantumblerData.PropertyChanged += OnTumblerIndexChanged;
            // Channel is still 0 here, so index 0 selects the first list entry, channel 1.
            ChantumblerData.SelectedValueIndex = Channel;
            BustumblerData.PropertyChanged += OnBusTumblerIndexChanged;
            BustumblerData.SelectedValueIndex = Bus;
            // 0.25 marks an unselected choice; a click handler raises the chosen one to 1.
            BusOpacity = 0.25;
            ChannelOpacity = 0.25;
            LCROpacity = 0.25;
            MonitorOpacity = 0.25;
            NumberPadControl.TextHighlight = false;
            // These go through the private setters, so the invalid-indicator visibilities become
            // Hidden. With no registered default they would start as Visible, the enum's zero
            // value.
            ChannelValid = true;
            BusValid = true;
        }

        /// <summary>
        /// When a window already exists the arguments are ignored and the existing window is
        /// reused.
        /// </summary>
        public static GoToSetup Factory(DeviceManager cdm, int screen, int top = 0, int left = 0)
        {
            if (instance == null)
            {
                instance = new GoToSetup(cdm, screen, top, left);
            }
            instance.Activate();       // If already open, bring it to the front.
            return instance;
        }

        #region DP's

       
        /// <summary>
        /// None of the properties in this region register default metadata, so strings start null,
        /// doubles 0 and Visibility Visible until code sets them.
        /// </summary>
        public static readonly DependencyProperty ChannelString_Property = DependencyProperty.Register("ChannelString", typeof(string), typeof(GoToSetup));
        public string SetToString
        {
            get { return (string)GetValue(SetToString_Property); }
            set { SetValue(SetToString_Property, value); }
        }

        /// <summary>
        /// Setting Channel also refreshes ChannelString, the text that ChannelNoPanel_MouseDown
        /// loads into the number pad. Bus below does the same for BusString.
        /// </summary>
        public int Channel
        {
            get { return _Channel; }
            set
            {
                _Channel = value;
                ChannelString = _Channel.ToString();
            }
        }

        public int Bus
        {
            get { return _Bus; }
            set
            {
                _Bus = value;
                BusString = _Bus.ToString();
            }
        }

        public string ChannelString
        {
            get { return (string)GetValue(ChannelString_Property); }
            set { SetValue(ChannelString_Property, value); }
        }

        public string BusString
        {
            get { return (string)GetValue(BusString_Property); }
            set { SetValue(BusString_Property, value); }
        }

        public static readonly DependencyProperty BusString_Property = DependencyProperty.Register("BusString", typeof(string), typeof(GoToSetup));
        public double BusOpacity
        {
            get { return (double)GetValue(BusOpacity_Property); }
            set { SetValue(BusOpacity_Property, value); }
        }

        public Visibility ChannelValidVis
        {
            get { return (Visibility)GetValue(ChannelValid_Property); }
            set { SetValue(ChannelValid_Property, value); }
        }

        public Visibility BusValidVis
        {
            get { return (Visibility)GetValue(BusValid_Property); }
            set { SetValue(BusValid_Property, value); }
        }


        public double ChannelOpacity
        {
            get { return (double)GetValue(ChannelOpacity_Property); }
            set { SetValue(ChannelOpacity_Property, value); }
        }

        public double LCROpacity
        {
            get { return (double)GetValue(LCROpacity_Property); }
            set { SetValue(LCROpacity_Property, value); }
        }

        public double MonitorOpacity
        {
            get { return (double)GetValue(MonitorOpacity_Property); }
            set { SetValue(MonitorOpacity_Property, value); }
        }

        public static readonly DependencyProperty SetToString_Property = DependencyProperty.Register("SetToString", typeof(string), typeof(GoToSetup));

        public static readonly DependencyProperty BusOpacity_Property = DependencyProperty.Register("BusOpacity", typeof(double), typeof(GoToSetup));

        public static readonly DependencyProperty ChannelOpacity_Property = DependencyProperty.Register("ChannelOpacity", typeof(double), typeof(GoToSetup));

        public static readonly DependencyProperty ChannelValid_Property = DependencyProperty.Register("ChannelValidVis", typeof(Visibility), typeof(GoToSetup));

        public static readonly DependencyProperty BusValid_Property = DependencyProperty.Register("BusValidVis", typeof(Visibility), typeof(GoToSetup));

        public static readonly DependencyProperty LCROpacity_Property = DependencyProperty.Register("LCROpacity", typeof(double), typeof(GoToSetup));

        public static readonly DependencyProperty MonitorOpacity_Property = DependencyProperty.Register("MonitorOpacity", typeof(double), typeof(GoToSetup));
        #endregion

        private bool _busValid;

        /// <summary>
        /// Mirrors the flag into BusValidVis, which is shown only while the typed bus is invalid.
        /// ChannelValid below works the same way.
        /// </summary>
        private bool BusValid
        {
            get { return _busValid; }
            set
            {
                _busValid = value;
                if (value)
                {
                    BusValidVis = Visibility.Hidden;
                }
                else
                {
                    BusValidVis = Visibility.Visible;
                }
            }
        }

        private bool _chanValid;

        private bool ChannelValid
        {
            get { return _chanValid; }
            set
            {
                _chanValid = value;
                if (value)
                {
                    ChannelValidVis = Visibility.Hidden;
                }
                else
                {
                    ChannelValidVis = Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// Builds the list 1..MaxInputChannels and a single TumblerData that starts at the current
        /// Channel value.
        /// </summary>
        public List<TumblerData> ChannelTumbler
        {
            get
            {
                List<TumblerData> LocTumbler = new List<TumblerData>();

                var localchanlist = new List<int>();
                for (int i = 1; i <= BaseObject.MaxInputChannels; i += 1)
                {
                    localchanlist.Add(i);
                }
                {
                    ChantumblerData = new TumblerData(localchanlist, Channel);
                    LocTumbler.Add(ChantumblerData);
                }
                return LocTumbler;
            }
        }

        public List<TumblerData> BusTumbler
        {
            get
            {
                List<TumblerData> LocTumbler = new List<TumblerData>();
                var localbuslist = new List<int>();

                // Same as ChannelTumbler, but over 1..MaxOutputChannels and starting at Bus.
                for (int i = 1; i <= BaseObject.MaxOutputChannels; i += 1)
                    localbuslist.Add(i);
                {
                    BustumblerData = new TumblerData(localbuslist, Bus);
                    LocTumbler.Add(BustumblerData);
                }
                return LocTumbler;
            }
        }

        /// <summary>
        /// Runs for any PropertyChanged on the channel tumbler. A change caused by
        /// ChannelNo_TextChanged only clears the flag, so the typed text is not overwritten.
        /// </summary>
        private void OnTumblerIndexChanged(object sender, PropertyChangedEventArgs args)
        {   
            if (NumpadUsed)
            {
                NumpadUsed = false;
            }
            else
            {
                // The list holds ints, so the selected value's string form parses back to the
                // channel number.
                if (((TumblerData)sender).SelectedValue != null) Channel = int.Parse(((TumblerData)sender).SelectedValue.ToString());
            }
        }

        private void OnBusTumblerIndexChanged(object sender, PropertyChangedEventArgs args)
        {
            if (NumpadUsed)
            {
                NumpadUsed = false;
            }
            else
            {
                if (((TumblerData)sender).SelectedValue != null) Bus = int.Parse(((TumblerData)sender).SelectedValue.ToString());
            }

        }
       
        /// <summary>
        /// Preview events tunnel before the bubbling MouseDown, so a panel handler that runs later
        /// can turn the highlight back on. Handled stays false so those handlers still run.
        /// </summary>
        private void MainPanel_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            Console.WriteLine("Mouse Down");
            NumberPadControl.TextHighlight = false;
            e.Handled = false;
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            CloseWnd();
        }

        /// <summary>
        /// Clearing instance after Close lets the next Factory call build a new window.
        /// </summary>
        private void CloseWnd()
        {
            Close();
            instance = null;
        }

        /// <summary>
        /// The channel path, the bus path, or a plain close when nothing is chosen. Invalid typed
        /// input asks before closing.
        /// </summary>
        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            if (ChannelChosen)
            {
                if (ChannelValid)
                {
                    // The tumbler value is 1-based and Result is zero-based: tumbler at 5 gives
                    // "Chan4".
                    var tempchannel = (int)ChantumblerData.SelectedValue - 1;
                    Result = "Chan" + tempchannel.ToString();
                    CloseWnd();
                }
                else
                {
                    ShowQuestion();
                }
            }
            else
                if (BusChosen)
            {
                // LCR and Monitors also set BusChosen, so SetToString is what tells them apart
                // from a numbered bus.
                if (SetToString == "LCR")  //Special cased for LCR bus
                {
                    Result = "LCR0";
                    CloseWnd();
                }
                else
                {
                    if (SetToString == "Monitors")   //Special case for active monitor bus.
                    {
                        // Monitor bus number is MaxOutputChannels + MaxMixChannels +
                        // NumberOfExtraSlots - NumberOfMultiChannelSlots; for example 16 + 8 + 4 -
                        // 2 gives "Mon26".
                        int MonitorBus = BaseObject.MaxOutputChannels + BaseObject.MaxMixChannels + BaseObject.NumberOfExtraSlots - BaseObject.NumberOfMultiChannelSlots;
                        Result = "Mon" + MonitorBus.ToString();
                        CloseWnd();
                    }
                    else
                    {
                        if (BusValid)
                        {
                            // Bus numbers are offset by 2: tumbler at 1 gives "Bus3".
                            var tempbusvalue = (int)BustumblerData.SelectedValue + 2;
                            Result = "Bus" + tempbusvalue.ToString();
                            CloseWnd();
                        }
                        else
                        {
                            ShowQuestion();
                        }
                    }
                }
            }
            else CloseWnd();
        }

        /// <summary>
        /// OK closes the window with Result unchanged. Cancel leaves the window open so the user
        /// can correct the entry.
        /// </summary>
        private void ShowQuestion()
        {
            MessageBoxWnd Quez = MessageBoxWnd.GetMessagWnd(200, 0, 2);
            Quez.MessageBoxWind(screenindex, "Confirm", "No Valid Channel or Bus selected.  Close Anyway?", MessageBoxButton.OKCancel, MessageBoxWnd.MessageType.Question, false);
            Quez.ShowDialog();
            if (Quez.Result == MessageBoxResult.OK)             //User has selected QUIT.
            {
                CloseWnd();
            }
        }

        /// <summary>
        /// Makes the channel choice the only active one and points the number pad at ChannelNo,
        /// loaded with the current channel text.
        /// </summary>
        private void ChannelNoPanel_MouseDown(object sender, MouseButtonEventArgs e)
        {
            BusOpacity = 0.25;
            ChannelOpacity = 1;
            LCROpacity = 0.25;
            MonitorOpacity = 0.25;
            ChannelChosen = true;
            BusChosen = false;
            SetToString = "Channel";
            NumberPadControl.KbTextBox = ChannelNo;
            NumberPadControl.TextHighlight = true;
            // ChannelString is the string form of Channel, so the pad starts from the tumbler's
            // last reported value.
            NumberPadControl.Text = ChannelString;
            ChannelNo.Focus();
        }
    

        private void BusNoPanel_MouseDown(object sender, MouseButtonEventArgs e)
        {
            BusOpacity = 1;
            ChannelOpacity = 0.25;
            LCROpacity = 0.25;
            MonitorOpacity = 0.25;
            ChannelChosen = false;
            BusChosen = true;
            SetToString = "Bus";
            NumberPadControl.KbTextBox = BusNo;
            NumberPadControl.TextHighlight = true;
            NumberPadControl.Text = BusString;
            BusNo.Focus();
        }

        /// <summary>
        /// Monitor has no number to enter, so the number pad target is left unchanged. LCR_Click
        /// below does the same for LCR.
        /// </summary>
        private void Monitor_Click(object sender, RoutedEventArgs e)
        {
            BusOpacity = 0.25;
            ChannelOpacity = 0.25;
            LCROpacity = 0.25;
            MonitorOpacity = 1;
            ChannelChosen = false;
            BusChosen = true;
            SetToString = "Monitors";
        }

        private void LCR_Click(object sender, RoutedEventArgs e)
        {
            BusOpacity = 0.25;
            ChannelOpacity = 0.25;
            LCROpacity = 1;
            MonitorOpacity = 0.25;
            ChannelChosen = false;
            BusChosen = true;
            SetToString = "LCR";
        }

        /// <summary>
        /// Marking typed text handled blocks keyboard input, so ChannelNo changes only through the
        /// number pad writing its Text.
        /// </summary>
        private void ChannelNo_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
           e.Handled = true;
        }

        private void ChannelNo_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Empty text defaults to 1, so a cleared box counts as valid and selects channel 1.
            // Non-digit text or a number outside the Int16 range counts as invalid.
            Int16 Holder = 1;
            if (((TextBox)sender).Text != "")
            {
                if (!Int16.TryParse(((TextBox)sender).Text, out Holder)) Holder = 0;
            }

            // With MaxInputChannels of 32, "12" moves the tumbler to index 11 and counts as valid,
            // while "0" or "40" count as invalid and leave the tumbler where it was.
            if (Holder <= BaseObject.MaxInputChannels && Holder > 0)
            {
                // The flag must be set before the index changes, because that change raises the
                // tumbler event synchronously inside this assignment.
                NumpadUsed = true;
                ChantumblerData.SelectedValueIndex = Holder - 1;
                ChannelValid = true;
            }else ChannelValid = false;
        }

        private void BusNo_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {

        }

        private void BusNo_TextChanged(object sender, TextChangedEventArgs e)
        {
            Int16 Holder = 1;
            if (((TextBox)sender).Text != "")
            {
                // Same rules as the channel box: empty counts as bus 1, and non-numeric or
                // out-of-range Int16 text counts as invalid.
                if (!Int16.TryParse(((TextBox)sender).Text, out Holder)) Holder = 0;
            }

            // Same check against MaxOutputChannels: with 16 outputs, "3" selects index 2, and "17"
            // or "abc" mark the bus invalid.
            if (Holder <= BaseObject.MaxOutputChannels && Holder > 0) 
            {
                NumpadUsed = true;
                BustumblerData.SelectedValueIndex = Holder - 1;
                BusValid = true;
            }else BusValid = false;
        }

        private void ChannelNo_TextInput(object sender, TextCompositionEventArgs e)
        {
   
        }
    }
}
