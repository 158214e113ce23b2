/*
 * Presents the AES3 port configuration as two observable lists of button view models, one for
 * clock source and one for sample rate per port, both built from
 * Aes3ConfigDataModel.AESPortSettings. A single shared instance comes from Factory, whose static
 * fields hold the screen number, data model and CentreSurfaceDm used to build the window.
 * UpdateAes3ConfigWin(true) must run first to create the window and fill the lists. Later calls
 * without the flag compare each port with the model and replace only the buttons that differ. The
 * two commands cycle a port's value on its button and report it through AESConfigChangedEvent
 * rather than writing to the data model.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Input;

using Galritra.Utils.Commands;



namespace Etype_CentreSurface
{
   public class Aes3ConfigVM : SharedUserControls.ViewModelBase
   {
      #region Static Data
      /// <summary>
      /// Shared by every caller. These are set by the first Factory call and are not replaced by
      /// later calls.
      /// </summary>
      static Aes3ConfigVM _MyInstance;
      static Aes3ConfigDataModel _MyDataModel;
      static CentreSurfaceDm MyDm;
      #endregion
      #region AES3Config Win
      Aes3ConfigWin _Aes3EditorWin;
      /// <summary>
      /// Static like the other factory inputs; it is handed to Aes3ConfigWin.Factory when the
      /// window is created.
      /// </summary>
      static int _ScreenNumber;

      private RelayCommand<object> _CommandAesChangeSampleRate;
      private RelayCommand<object> _CommandAesChangeClockSource;

      /// <summary>
      /// Raised after a command changes a port. The PortNumber in the arguments is zero-based.
      /// </summary>
      public event EventHandler<AESConfigChangedEventArgs> AESConfigChangedEvent;

      /// <summary>
      /// Both lists hold one entry per model port, in the model's order, so index i in each list
      /// refers to port i + 1.
      /// </summary>
      public ObservableCollection<MyAESButtons> AesClockSources { get; set; }
      public ObservableCollection<MyAESButtons> AesSampleRates { get; set; }
      #endregion

      #region Constructor and Factory

      private Aes3ConfigVM() : base()
      {
         AesClockSources = new ObservableCollection<MyAESButtons>();
         AesSampleRates = new ObservableCollection<MyAESButtons>();
      }
      /// <summary>
      /// Factory method will only return a single instance of this
      /// class.  Static data is used to determine if a new instance
      /// needs to be created.
      /// </summary>
      public static Aes3ConfigVM Factory(int ScreenNumber, Aes3ConfigDataModel DataModel, CentreSurfaceDm DM)
      {
         // Arguments are stored only on the first call. Later calls return the existing instance
         // and ignore the screen number, data model and DM they are given.
         if (_MyInstance == null)
         {
            MyDm = DM;
            _ScreenNumber = ScreenNumber;
            _MyDataModel = DataModel;
            _MyInstance = new Aes3ConfigVM();
         }
         return _MyInstance;
      }

      #endregion

      #region Method used to update AES3 config window

      /// <summary>
      /// Method to update the AES3 Configuration Window
      /// </summary>
      /// <param name="initFlag"></param>
      public void UpdateAes3ConfigWin(bool initFlag = false)
      {
         // Passing true creates the window and appends a fresh set of buttons. Without the flag
         // the lists must already be loaded, because UpdatePortSettings indexes them by position.
         if (initFlag)
         {
            _Aes3EditorWin = Aes3ConfigWin.Factory(this, _ScreenNumber, MyDm);
            LoadPortSettings();
         }
         else UpdatePortSettings();
         // Show is queued with BeginInvoke, so it runs later on the dispatcher's thread instead of
         // before this method returns.
         this.Dispatcher.BeginInvoke(new Action(() => { _Aes3EditorWin.Show(); }), null);
      }

      /// <summary>
      /// Method to load port settings into the collections of Aes buttons
      /// </summary>
      private void LoadPortSettings()
      {
         int index = 0;
         // PortNo is one-based, so the first model entry becomes port 1 in both lists.
         foreach (Aes3ConfigDataModel.AESPortData p in _MyDataModel.AESPortSettings)
         {
            MyAESButtons clockSourceButton = new MyAESButtons
            {
               ClockSource = p.ClockSource,
               PortNo = index + 1,
               MyType = MyAESButtons.ButtonType.CLOCK_SOURCE
            };
            // The sample-rate button is disabled when the port is clocked internally and enabled
            // for any other clock source.
            MyAESButtons sampleRateButton = new MyAESButtons
            {
               SampleRate = p.SampleRate,
               PortNo = index + 1,
               MyType = MyAESButtons.ButtonType.SAMPLE_RATE,
               isEnabled = clockSourceButton.ClockSource == Aes3ConfigDataModel.AESClockSource.InternalClock ? false : true
            };
            AesClockSources.Add(clockSourceButton);
            AesSampleRates.Add(sampleRateButton);
            index++;
         }
      }

      /// <summary>
      /// Function to poll the model settings and update the current configuration
      /// </summary>
      private void UpdatePortSettings()
      {
         int i = 0;
         bool clockSourceUpdated = false;

         foreach(Aes3ConfigDataModel.AESPortData p in _MyDataModel.AESPortSettings)
         {
            // A changed entry gets a new button object through RemoveAt and Insert. This replaces
            // the item instead of editing the existing button, and the collection raises change
            // notifications that bound views pick up.
            if(AesClockSources[i].ClockSource != p.ClockSource)
            {
               MyAESButtons clockSourceButton = new MyAESButtons
               {
                  ClockSource = p.ClockSource,
                  SampleRate = p.SampleRate,
                  PortNo = i + 1,
                  MyType = MyAESButtons.ButtonType.CLOCK_SOURCE
               };
               AesClockSources.RemoveAt(i);
               AesClockSources.Insert(i, clockSourceButton);
               clockSourceUpdated = true;
            }
            // The sample-rate button is rebuilt when its rate differs or once clockSourceUpdated
            // is set, so its enabled state follows the new clock source. The flag is not cleared
            // between ports.
            if (AesSampleRates[i].SampleRate != p.SampleRate || clockSourceUpdated)
            {
               MyAESButtons sampleRateButton = new MyAESButtons
               {
                  ClockSource = p.ClockSource,
                  SampleRate = p.SampleRate,
                  PortNo = i + 1,
                  MyType = MyAESButtons.ButtonType.SAMPLE_RATE,
                  isEnabled = AesClockSources[i].ClockSource == Aes3ConfigDataModel.AESClockSource.InternalClock ? false : true
               };
               AesSampleRates.RemoveAt(i);
               AesSampleRates.Insert(i, sampleRateButton);
            }

            i++;
         }
      }

      public Window MyWindow { get { return _Aes3EditorWin; } }

      #endregion
      #region Commands
      public ICommand CommandAesChangeSampleRate
      {
         get
         {
            // The command is created on first read and then cached. CanCommand always allows
            // execution.
            return _CommandAesChangeSampleRate ?? (_CommandAesChangeSampleRate = new RelayCommand<object>(
                param => CanCommand(),
                param => CommandChangeRate(param)));
         }
      }

      public ICommand CommandAESChangeClockSource
      {
         get
         {
            return _CommandAesChangeClockSource ?? (_CommandAesChangeClockSource = new RelayCommand<object>(
                param => CanCommand(),
                param => CommandChangeSource(param)));
         }
      }

      /// <summary>
      /// It is always possible to call the methods associated with
      /// commands implemented by this class
      /// </summary>
      private bool CanCommand()
      {
         return true;
      }

      /// <summary>
      /// Param is parsed from its string form as a one-based port number. For example, "2" toggles
      /// AesSampleRates[1] and raises the event with PortNumber 1.
      /// </summary>
      private void CommandChangeRate(object Param)
      {
         if(Param != null)
         {
            int port;
            if(int.TryParse(Param.ToString(), out port))
            {
               if( (port >= 0) && (port <= 4))
               {
                  // Only the button's value changes here. The data model is not written;
                  // subscribers to AESConfigChangedEvent receive the new rate.
                  AesSampleRates[port - 1].SampleRate = TogggleSampleRate(AesSampleRates[port - 1].SampleRate);
                  AESConfigChangedEventArgs args = new AESConfigChangedEventArgs(Aes3ConfigDataModel.AESConfigChangeType.SampleRate)
                  {
                     PortNumber = port - 1,
                     SampleRate = AesSampleRates[port - 1].SampleRate,
                  };
                  RaiseAESConfigChangedEvent(args);
               }
            }
         }
      }

      private void CommandChangeSource(object Param)
      {
         if(Param != null)
         {
            int port;
            if(int.TryParse(Param.ToString(), out port))
            {
               if((port >= 0) && (port <= 4))
               {
                  AesClockSources[port - 1].ClockSource = TogggleClockSource(AesClockSources[port - 1].ClockSource);
                  // The sample-rate button's enabled state is recomputed, so switching a port to
                  // the internal clock disables its rate button.
                  AesSampleRates[port - 1].isEnabled = AesClockSources[port - 1].ClockSource == Aes3ConfigDataModel.AESClockSource.InternalClock ? false : true;
                  AESConfigChangedEventArgs args = new AESConfigChangedEventArgs(Aes3ConfigDataModel.AESConfigChangeType.ClockSource)
                  {
                     PortNumber = port - 1,
                     ClockSource = AesClockSources[port - 1].ClockSource
                  };
                  RaiseAESConfigChangedEvent(args);
               }
            }
         }
      }


      /// <summary>
      /// Cycles 44.1 kHz to 48 kHz to 96 kHz and back to 44.1 kHz. Any other value becomes 96 kHz.
      /// </summary>
      private Aes3ConfigDataModel.AESSampleRate TogggleSampleRate(Aes3ConfigDataModel.AESSampleRate s)
      {
         Aes3ConfigDataModel.AESSampleRate t;
         switch(s)
         {
            case Aes3ConfigDataModel.AESSampleRate.Sample441kHz:
               t = Aes3ConfigDataModel.AESSampleRate.Sample48kHz;
               break;
            case Aes3ConfigDataModel.AESSampleRate.Sample48kHz:
               t = Aes3ConfigDataModel.AESSampleRate.Sample96kHz;
               break;
            case Aes3ConfigDataModel.AESSampleRate.Sample96kHz:
               t = Aes3ConfigDataModel.AESSampleRate.Sample441kHz;
               break;
            default:
               t = Aes3ConfigDataModel.AESSampleRate.Sample96kHz;
               break;
         }
         return t;
      }

      /// <summary>
      /// Cycles internal clock to input port to external clock and back to internal clock. Any
      /// other value becomes internal clock.
      /// </summary>
      private Aes3ConfigDataModel.AESClockSource TogggleClockSource(Aes3ConfigDataModel.AESClockSource s)
      {
         Aes3ConfigDataModel.AESClockSource t;

         switch (s)
         {
            case Aes3ConfigDataModel.AESClockSource.InternalClock:
               t = Aes3ConfigDataModel.AESClockSource.InputPort;
               break;
            case Aes3ConfigDataModel.AESClockSource.InputPort:
               t = Aes3ConfigDataModel.AESClockSource.ExternalClock;
               break;
            case Aes3ConfigDataModel.AESClockSource.ExternalClock:
               t = Aes3ConfigDataModel.AESClockSource.InternalClock;
               break;
            default:
               t = Aes3ConfigDataModel.AESClockSource.InternalClock;
               break;
         }
         return t;
      }
      #endregion

      #region Event Triggers
      private void RaiseAESConfigChangedEvent(AESConfigChangedEventArgs args)
      {
         // The delegate is copied to a local first, so a subscriber removed between the null check
         // and the call cannot leave a null handler.
         EventHandler<AESConfigChangedEventArgs> handler = AESConfigChangedEvent;
         if (handler != null)
         {
            handler(this, args);
         }
      }

      #endregion
   }

   /// <summary>
   /// The commands set only the property that matches ChangeType. The other value property keeps
   /// its default.
   /// </summary>
   public class AESConfigChangedEventArgs: System.EventArgs
   {
      public AESConfigChangedEventArgs(Aes3ConfigDataModel.AESConfigChangeType changeType)
      {
         ChangeType = changeType;
      }

      public Aes3ConfigDataModel.AESConfigChangeType ChangeType { get; set; }

      public int PortNumber { get; set; }

      public Aes3ConfigDataModel.AESClockSource ClockSource { get; set; }

      public Aes3ConfigDataModel.AESSampleRate SampleRate { get; set; }
   }

   /// <summary>
   /// One instance exists per port and setting. MyType decides whether MyText and MyColour show the
   /// sample rate or the clock source.
   /// </summary>
   public class MyAESButtons : SharedUserControls.ViewModelBase
   {
      public enum ButtonType { CLOCK_SOURCE, SAMPLE_RATE };

      public MyAESButtons(): base() { }

      public int PortNo { get; set; }

      public ButtonType MyType { get; set; }

      private Aes3ConfigDataModel.AESClockSource _ClockSource;
      public Aes3ConfigDataModel.AESClockSource ClockSource
      {
         get { return _ClockSource; }
         // Setting the value also raises notifications for MyText and MyColour, because both are
         // computed from it.
         set
         {
            _ClockSource = value;
            OnPropertyChanged("ClockSource");
            OnPropertyChanged("MyText");
            OnPropertyChanged("MyColour");
         }
      }

      private Aes3ConfigDataModel.AESSampleRate _SampleRate;

      public Aes3ConfigDataModel.AESSampleRate SampleRate
      {
         get { return _SampleRate; }
         // Setting the value also raises notifications for MyText and MyColour, because both are
         // computed from the rate.
         set
         {
            _SampleRate = value;
            OnPropertyChanged("SampleRate");
            OnPropertyChanged("MyText");
            OnPropertyChanged("MyColour");
         }
      }


      /// <summary>
      /// These tables are indexed by the enum's integer value, so values must lie in 0 to 2 and
      /// follow the order of the entries.
      /// </summary>
      readonly string[] _SampleRateStrings = { "44.1 kHz", "48 kHz", "96 kHz" };
      readonly System.Windows.Media.Color[] _SampleRateColours = {System.Windows.Media.Colors.SkyBlue, System.Windows.Media.Colors.SlateBlue,
      System.Windows.Media.Colors.RoyalBlue};

      readonly string[] _ClockSourceStrings = { "internal", "input port", "external" };
      readonly System.Windows.Media.Color[] _ClockSourceColours = {System.Windows.Media.Colors.Violet, System.Windows.Media.Colors.Purple,
      System.Windows.Media.Colors.BlueViolet};

      public string MyText
      {
         get
         {
            // For example, a sample-rate button for port 1 whose rate converts to 1 shows "AES
            // Port 1\n 48 kHz". Clock-source text stays on one line.
            return MyType == ButtonType.SAMPLE_RATE ? string.Format("AES Port {0}\n {1}", PortNo, _SampleRateStrings[(int)_SampleRate]) : string.Format("AES Port {0} {1}", PortNo, _ClockSourceStrings[(int)_ClockSource]);
         }
      }

      private bool _isEnabled;

      public bool isEnabled
      {
         get { return _isEnabled; }
         set
         {
            _isEnabled = value;
            OnPropertyChanged("isEnabled");
         }
      }

      public System.Windows.Media.Brush MyColour
      {
         get
         {
            // A new brush is created on every read, using the same enum-to-index lookup as MyText.
            return MyType == ButtonType.SAMPLE_RATE ? new System.Windows.Media.SolidColorBrush(_SampleRateColours[(int)_SampleRate]) :
                                       new System.Windows.Media.SolidColorBrush(_ClockSourceColours[(int)_ClockSource]);
         }
      }
   }
}
