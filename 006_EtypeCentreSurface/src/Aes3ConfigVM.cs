/*
 * Keeps one shared view model that turns the per-port AES3 settings of a data model into
 * clock-source and sample-rate button models for an editor window, and turns button clicks into
 * change events. Factory stores the screen number, data model and surface object in static fields
 * and builds the single instance. UpdateAes3ConfigWin must first be called with initFlag true to
 * create the window and fill both collections; later calls refresh the buttons against the data
 * model. A click toggles the value on the button model only and raises AESConfigChangedEvent with
 * a zero-based port index, leaving the data model unwritten here.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Galritra.Utils.Commands;
using SharedUserControls;
using System.Windows;
using System.Windows.Input;
using Devices.RME;

namespace Etype_CentreSurface
{
    public class Aes3ConfigVM : ViewModelBase
    {
        #region Private memebers
        /// <summary>
        /// Static state shared by every caller of Factory: the instance and the three values
        /// captured on its first call.
        /// </summary>
        private static Aes3ConfigVM _MyInstance;
        private static Aes3ConfigDataModel _MyDataModel;
        private static CentreSurfaceDm MyDm;
        /// <summary>
        /// Created only when UpdateAes3ConfigWin runs with initFlag true, and null until then.
        /// </summary>
        private Aes3ConfigWin _Aes3EditorWin;
        private static int _ScreenNumber;
        private RelayCommand<Object> _CommandAesChangeSampleRate;
        private RelayCommand<Object> _CommandAesChangeClockSource;
        #endregion




        #region Public members
        /// <summary>
        /// Raised after a button toggle; subscribers get the new clock source or sample rate and
        /// the zero-based port index.
        /// </summary>
        public event EventHandler<AESConfigChangedEventArgs> AESConfigChangedEvent;


        #endregion


        #region Construction
        
        /// <summary>
        /// Private so that instances come only from Factory; both collections stay empty until
        /// LoadPortSettings fills them.
        /// </summary>
        private Aes3ConfigVM()
        {
            AesClockSources = new ObservableCollection<MyAESButtons>();
            AesSampleRates = new ObservableCollection<MyAESButtons>();
        }

        /// <summary>
        /// Arguments are stored only on the first call; later calls return the existing instance
        /// and ignore the screen number, data model and surface passed in.
        /// </summary>
        public static Aes3ConfigVM Factory(int ScreenNumber, Aes3ConfigDataModel DataModel, CentreSurfaceDm DM)
        {
            if (_MyInstance == null)
            {
                MyDm = DM;
                _ScreenNumber = ScreenNumber;
                _MyDataModel = DataModel;
                _MyInstance = new Aes3ConfigVM();
            }
            return _MyInstance;
        }

        /// <summary>
        /// The first call must pass true, because the false branch indexes both collections by port
        /// and shows _Aes3EditorWin, and only the true branch sets these up.
        /// </summary>
        public void UpdateAes3ConfigWin(bool initFlag = false)
        {
            if (initFlag)
            {
                _Aes3EditorWin = Aes3ConfigWin.Factory(this, _ScreenNumber, MyDm);
                LoadPortSettings();
            }
            else
            {
                UpdatePortSettings();
            }
            // Show is queued through the Dispatcher rather than called directly.
            Dispatcher.BeginInvoke(new Action(() => { _Aes3EditorWin.Show(); }));
        }
        #endregion

        #region Properties

        public ObservableCollection<MyAESButtons> AesClockSources { get; set; }

        public ObservableCollection<MyAESButtons> AesSampleRates { get; set; }
        public Window MyWindow
        {
            get { return _Aes3EditorWin; }
        }
        #endregion

        #region Commands


        public ICommand CommandAesChangeSampleRate
        {
            get
            {
                // Each command is built on first read and cached, so every binding shares one
                // instance; CanCommand returns true, so both commands are always executable.
                return _CommandAesChangeSampleRate ?? (_CommandAesChangeSampleRate = new RelayCommand<Object>(
                           param => CanCommand(),
                           delegate(object param) { CommandChangeRate(param); }));
            }
        }
        public ICommand CommandAESChangeClockSource
        {
            get
            {
                return _CommandAesChangeClockSource ?? (_CommandAesChangeClockSource = new RelayCommand<Object>(
                           param => CanCommand(),
                           delegate(object param) { CommandChangeSource(param); }));
            }
        }

        #endregion

        #region Methods


        /// <summary>
        /// Adds one clock button and one rate button per port in data-model order, numbering them
        /// from 1; e.g. the third port entry gives buttons with PortNo 3 at index 2 of each
        /// collection.
        /// </summary>
        private void LoadPortSettings()
        {
            int PortNo = 0;
            foreach (Aes3ConfigDataModel.AESPortData Aes in _MyDataModel.AESPortSettings)
            {
                MyAESButtons ClockButton = new MyAESButtons() { ClockSource = Aes.ClockSource, PortNo = PortNo + 1, MyType = MyAESButtons.ButtonType.CLOCK_SOURCE };
                // A rate button starts enabled only when its port uses the internal clock.
                MyAESButtons RateButton = new MyAESButtons() { SampleRate = Aes.SampleRate, PortNo = PortNo + 1, MyType = MyAESButtons.ButtonType.SAMPLE_RATE, isEnabled = (ClockButton.ClockSource == Aes3ConfigDataModel.AESClockSource.InternalClock)? true:false };
                AesClockSources.Add(ClockButton);
                AesSampleRates.Add(RateButton);
                PortNo++;
            }
            
	     }
        /// <summary>
        /// Compares each port in the data model with the buttons at the same index and replaces
        /// only those that differ, so each collection must already hold at least as many buttons as
        /// there are ports.
        /// </summary>
        private void UpdatePortSettings()
        {
          int PortNo = 0;
          // Set once and never cleared inside the loop, so after one port's clock differs, the
          // rate button of that port and of every later port is rebuilt.
          bool ClockHasChanged = false;
          foreach (Aes3ConfigDataModel.AESPortData Aes in _MyDataModel.AESPortSettings)
            {
                // A clicked toggle that has not been written back to the data model differs here
                // and is replaced by the model's value; RemoveAt then Insert keeps the position
                // while putting a new item in the collection.
                if (AesClockSources[PortNo].ClockSource != Aes.ClockSource)
                {
                    MyAESButtons ClockButton = new MyAESButtons() { ClockSource = Aes.ClockSource, SampleRate = Aes.SampleRate, PortNo = PortNo + 1, MyType = MyAESButtons.ButtonType.CLOCK_SOURCE };
                    AesClockSources.RemoveAt(PortNo);
                    AesClockSources.Insert(PortNo, ClockButton);
                    ClockHasChanged = true;
                }
                // The new rate button takes its enabled state from the clock button at this index,
                // which the step above has already matched to the model.
                if(AesSampleRates[PortNo].SampleRate != Aes.SampleRate || ClockHasChanged == true)
                {
                    MyAESButtons RateButton = new MyAESButtons() { ClockSource = Aes.ClockSource, SampleRate = Aes.SampleRate, PortNo = PortNo + 1, MyType = MyAESButtons.ButtonType.SAMPLE_RATE, isEnabled = (AesClockSources[PortNo].ClockSource == Aes3ConfigDataModel.AESClockSource.InternalClock) ? true : false };
                    AesSampleRates.RemoveAt(PortNo);
                    AesSampleRates.Insert(PortNo, RateButton);
                }
                PortNo++;
            }
	    }

        private bool CanCommand()
        {
            return true;
        }

        /// <summary>
        /// Toggles the sample rate on a click of the appropriate button, raising an AES Config Changed event
        /// </summary>
        /// <param name="Param">The port number of the button clicked on</param>
        private void CommandChangeRate(object Param)
        {
            // Parse the port number from the command
            int PortNumber;
            // The parameter is the button's one-based port number as text; e.g. "2" acts on index
            // 1 and reports PortNumber 1 in the event. Text that does not parse, or a number
            // outside 0 to 4, does nothing.
            if (Param != null && int.TryParse(Param.ToString(), out PortNumber) && (PortNumber >= 0 && PortNumber <= 4))
            {
                AesSampleRates[PortNumber - 1].SampleRate = TogggleSampleRate(AesSampleRates[PortNumber - 1].SampleRate);      
                AESConfigChangedEventArgs Args = new AESConfigChangedEventArgs(Aes3ConfigDataModel.AESConfigChangeType.SampleRate)
                { PortNumber = PortNumber - 1, SampleRate = AesSampleRates[PortNumber - 1].SampleRate };
                RaiseAESConfigChangedEvent(Args);
            }
        }

        /// <summary>
        /// Toggles the clock source available on a click of the appropriate button, raising an AES Config Changed event
        /// </summary>
        private void CommandChangeSource(object Param)
        {
            // Parse the port number from the command
            int PortNumber;
            if (Param != null && int.TryParse(Param.ToString(), out PortNumber) && (PortNumber >= 0 && PortNumber <= 4))
            {
                AesClockSources[PortNumber-1].ClockSource = TogggleClockSource(AesClockSources[PortNumber-1].ClockSource);
                // Changing the clock also enables or disables that port's rate button in place,
                // enabling it only for the internal clock.
                AesSampleRates[PortNumber-1].isEnabled = (AesClockSources[PortNumber-1].ClockSource == Aes3ConfigDataModel.AESClockSource.InternalClock) ? true : false;
                AESConfigChangedEventArgs Args = new AESConfigChangedEventArgs(Aes3ConfigDataModel.AESConfigChangeType.ClockSource)
                { PortNumber = PortNumber - 1, ClockSource = AesClockSources[PortNumber - 1].ClockSource};
                RaiseAESConfigChangedEvent(Args);
            }
        }



        /// <summary>
        /// Toggles between the three possible sample rates
        /// </summary>
        private Aes3ConfigDataModel.AESSampleRate TogggleSampleRate(Aes3ConfigDataModel.AESSampleRate s)
        {
            Aes3ConfigDataModel.AESSampleRate NewSample;
            // Cycles 44.1 kHz to 48 kHz to 96 kHz and back to 44.1 kHz; any other value maps to 96
            // kHz.
            switch (s)
            {
                case Aes3ConfigDataModel.AESSampleRate.Sample441kHz:
                    NewSample = Aes3ConfigDataModel.AESSampleRate.Sample48kHz;
                    break;
                case Aes3ConfigDataModel.AESSampleRate.Sample48kHz:
                    NewSample = Aes3ConfigDataModel.AESSampleRate.Sample96kHz;
                    break;
                    case Aes3ConfigDataModel.AESSampleRate.Sample96kHz:
                    NewSample = Aes3ConfigDataModel.AESSampleRate.Sample441kHz;
                    break;
                default:
                    NewSample = Aes3ConfigDataModel.AESSampleRate.Sample96kHz;
                    break;

            }
            return NewSample;
        }


        /// <summary>
        /// Toggles between the three possible clock sources
        /// </summary>
        private Aes3ConfigDataModel.AESClockSource TogggleClockSource(Aes3ConfigDataModel.AESClockSource s)
        {
            Aes3ConfigDataModel.AESClockSource NewSource;
            // Cycles InternalClock to InputPort to ExternalClock and back to InternalClock; any
            // other value maps to InternalClock.
            switch (s)
            {
                case Aes3ConfigDataModel.AESClockSource.InternalClock:
                    NewSource = Aes3ConfigDataModel.AESClockSource.InputPort;
                    break;
                case Aes3ConfigDataModel.AESClockSource.InputPort:
                    NewSource = Aes3ConfigDataModel.AESClockSource.ExternalClock;
                    break;
                case Aes3ConfigDataModel.AESClockSource.ExternalClock:
                    NewSource = Aes3ConfigDataModel.AESClockSource.InternalClock;
                    break;
                default:
                    NewSource = Aes3ConfigDataModel.AESClockSource.InternalClock;
                    break;

            }
            return NewSource;
        }


        /// <summary>
        /// Raise an AES Config Changed Event
        /// </summary>
        private void RaiseAESConfigChangedEvent(AESConfigChangedEventArgs args)
        {
            // The null check skips raising when nothing has subscribed.
            if (AESConfigChangedEvent != null)
            {
                AESConfigChangedEvent(this, args);
            }
        }
        #endregion



    }
}
