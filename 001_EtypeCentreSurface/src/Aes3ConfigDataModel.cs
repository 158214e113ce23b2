/*
 * Holds the AES3 port settings and keeps them in step between the settings file, the device
 * controller and the configuration window. Factory makes a single instance, whose constructor
 * registers with AesController so device messages reach UpdatePortValue, loads the saved ports,
 * sends each one to the controller, then builds and fills the view model. Changes made in the
 * window arrive through AESConfigChangedEvent, go to the controller and are saved. Changes
 * reported by the device only update the list and refresh the window.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;


using Galritra.Objects.StateVariablesIds;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using SharedResources;

namespace Etype_CentreSurface
{
    /// <summary>
    /// Data model for the AES = 3 Configuration lists
    /// </summary>
    public class Aes3ConfigDataModel
    {
        #region Public Enums

        /// <summary>
        /// Values are zero-based; UpdatePortValue receives them offset by one.
        /// </summary>
        public enum AESSampleRate : int // these are the indexes of the drop down list and DRACO conrol values
        {
            Sample441kHz = 0,
            Sample48kHz = 1,
            Sample96kHz = 2
        }

        public enum AESClockSource : int // these are the indexes of the drop down list and DRACO conrol values
        {
            InternalClock = 0,
            InputPort = 1,
            ExternalClock = 2
        }

        public enum AESConfigChangeType : int
        {
            SampleRate = 0,
            ClockSource = 1
        }

        #endregion Public Enums

        public const int NO_OF_AES_PORTS = 4;

        #region Private Variables

        private CentreSurfaceDm _mySurfaceDM;

        /// <summary>
        /// Replaced in the constructor by the list loaded from the settings file.
        /// </summary>
        private List<AESPortData> _AESPortSettings = new List<AESPortData>();
        private xAESConfigData _xAESconfig;                     // read and write AES config to XML setings file
        private static Aes3ConfigDataModel _MyInstance;
        private Aes3ConfigVM _MyViewModel;
        /// <summary>
        /// Static because Factory must set it before the constructor passes it to the view-model
        /// factory.
        /// </summary>
        private static int _ScreenNumber;

        #endregion Private Variables
        #region Public Members

        /// <summary>
        /// Factory to create and destroy this class
        /// </summary>
        /// <param name="ScreenNumber"></param>
        /// <returns></returns>
        public static Aes3ConfigDataModel Factory(int ScreenNumber, CentreSurfaceDm DM)
        {
            // Only the first call creates the instance; later calls ignore both arguments and just
            // show the existing window again.
            if (_MyInstance == null)
            {
                _ScreenNumber = ScreenNumber;
                _MyInstance = new Aes3ConfigDataModel(DM);
            }
            _MyInstance.MyWindow.Show();
            return _MyInstance;
        }





        /// <summary>
        /// Gets the AES port settings list
        /// </summary>
        public List<AESPortData> AESPortSettings
        {
            get { return _AESPortSettings; }
        }

        public void UpdatePortValue(AESConfigChangeType changeType, int portNo, byte value)
        {
            // A value of 0 is ignored; other values are one-based, so 1 maps to Sample441kHz or
            // InternalClock and 3 to Sample96kHz or ExternalClock, and values past the enum range
            // are cast without a check.
            if (value > 0)
            {
                try
                {
                    bool bConfigChanged = false;
                    // portNo is one-based and valid from 1 to the list count; an out-of-range port
                    // is dropped without a message.
                    if (_AESPortSettings != null && portNo > 0 && portNo <= _AESPortSettings.Count)
                    {
                        if (changeType == AESConfigChangeType.SampleRate)
                        {
                            AESSampleRate sampleRate = (AESSampleRate)(value - 1);
                            if (_AESPortSettings[portNo - 1].SampleRate != sampleRate)
                            {
                                _AESPortSettings[portNo - 1].SampleRate = sampleRate;
                                bConfigChanged = true;
                            }
                        }
                        else if (changeType == AESConfigChangeType.ClockSource)
                        {
                            AESClockSource clockSource = (AESClockSource)(value - 1);
                            if (_AESPortSettings[portNo - 1].ClockSource != clockSource)
                            {
                                _AESPortSettings[portNo - 1].ClockSource = clockSource;
                                bConfigChanged = true;
                            }
                        }
                        // The window is refreshed whenever the port is valid, changed or not; this
                        // path neither sends to the controller nor saves the file.
                        _MyViewModel.UpdateAes3ConfigWin(false);
                        if (bConfigChanged)
                        {
                            return;
                        }
                    }
                }
                catch (Exception exception)
                {
                    // Failures are logged with the method name and line, not rethrown.
                    Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.", MethodBase.GetCurrentMethod().Name, SharedResources.ExceptionHelper.GetExceptionLine(exception), exception.ToString()));
                }
            }
        }

        /// <summary>
        /// Gets the aes3 configuration window
        /// </summary>
        public Window MyWindow
        {
            get { return _MyViewModel.MyWindow; }
        }

        #endregion Public Members
        #region Private Functions

        /// <summary>
        /// Private constructor
        /// </summary>
        private Aes3ConfigDataModel(CentreSurfaceDm DM)
        {
            _mySurfaceDM = DM;
            // Set first so the device controller can pass incoming AES messages to
            // UpdatePortValue.
            _mySurfaceDM.AesController.AES3guiReference = this;  // so the devicecontoller can process a AES message

            _xAESconfig = new xAESConfigData();
            _AESPortSettings = _xAESconfig.AESPortSettings;

            // Pushes every port's saved sample rate and clock source to the console as soon as the
            // model is built.
            foreach (var portData in _AESPortSettings) // send out any saved config data to the console
            {
                _mySurfaceDM.AesController.UpdateAesSampleRate(portData);
                _mySurfaceDM.AesController.UpdateAesClockSource(portData);
            }

            _MyViewModel = Aes3ConfigVM.Factory(_ScreenNumber, this, _mySurfaceDM);
            // Called with true here, while UpdatePortValue calls it with false.
            _MyViewModel.UpdateAes3ConfigWin(true);
            _MyViewModel.AESConfigChangedEvent += _MyViewModel_AESConfigChangedEvent;
        }

        /// <summary>
        /// Event handler for AES config change in the view model
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _MyViewModel_AESConfigChangedEvent(object sender, AESConfigChangedEventArgs e)
        {
            // PortNumber is used directly as a zero-based index here, unlike the one-based portNo
            // in UpdatePortValue; only the changed setting is sent to the controller, but the
            // whole list is saved after either kind of change.
            if (e.ChangeType == AESConfigChangeType.SampleRate)
            {
                _AESPortSettings[e.PortNumber].SampleRate = e.SampleRate;
                _mySurfaceDM.AesController.UpdateAesSampleRate(_AESPortSettings[e.PortNumber]);
            }
            else if (e.ChangeType == AESConfigChangeType.ClockSource)
            {
                _AESPortSettings[e.PortNumber].ClockSource = e.ClockSource;
                _mySurfaceDM.AesController.UpdateAesClockSource(_AESPortSettings[e.PortNumber]);
            }
            _xAESconfig.SaveSettings(_AESPortSettings);
        }

        #endregion Private Functions

        #region Public Classes
        /// <summary>
        /// Class containint port data
        /// </summary>
        public class AESPortData
        {
            public int PortNo { get; set; }
            public AESSampleRate SampleRate { get; set; }
            public AESClockSource ClockSource { get; set; }

            public AESPortData(int portNo, AESSampleRate sampleRate, AESClockSource clockSource)
            {
                this.PortNo = portNo;
                this.SampleRate = sampleRate;
                this.ClockSource = clockSource;
            }
        }

        #endregion Public Classes
    }
}
