/*
 * Keeps the AES3 port settings (sample rate and clock source per port) in sync between saved
 * configuration, the AES controller and a view model window, with one shared instance per process.
 * The constructor loads saved settings, pushes each port to the controller, builds the view model
 * and subscribes to its change event. Edits from the view update the list, the controller and the
 * saved file; values arriving through UpdatePortValue update the list and refresh the view only.
 */
using Galritra.Objects;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using SharedResources;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;

namespace Etype_CentreSurface
{
    public class Aes3ConfigDataModel
    {
        /// <summary>
        /// Numeric values matter: UpdatePortValue maps an incoming value v to (v - 1), so 1 is 44.1
        /// kHz, 2 is 48 kHz and 3 is 96 kHz.
        /// </summary>
        public enum AESSampleRate
        {
            Sample441kHz = 0,
            Sample48kHz = 1,
            Sample96kHz = 2
        }

        /// <summary>
        /// Also offset by one in UpdatePortValue: 1 is internal, 2 input port, 3 external clock.
        /// </summary>
        public enum AESClockSource
        {
            InternalClock = 0,
            InputPort = 1,
            ExternalClock = 2,
        }

        public enum AESConfigChangeType
        {
            SampleRate = 0,
            ClockSource = 1
        }

        #region Private Data

        private CentreSurfaceDm _mySurfaceDM;
        public const int NO_OF_AES_PORTS = 4;
        private xAESConfigData _xAESconfig;
        private List<AESPortData> _AESPortSettings = new List<AESPortData>();

        private static Aes3ConfigDataModel _MyInstance;
        private Aes3ConfigVM _MyViewModel;
        private static int _ScreenNumber;

        #endregion

        #region Public Methods

         /// <summary>
         /// Registers itself on the controller before pushing the saved settings, then creates the
         /// view model with the screen number stored by Factory.
         /// </summary>
         private Aes3ConfigDataModel(CentreSurfaceDm DM)
        {            
            _mySurfaceDM = DM;   
            _mySurfaceDM.AesController.AES3guiReference = this;

            _xAESconfig = new xAESConfigData();
            _AESPortSettings = _xAESconfig.AESPortSettings;

            foreach(AESPortData port in _AESPortSettings)
            {
                _mySurfaceDM.AesController.UpdateAesSampleRate(port);
                _mySurfaceDM.AesController.UpdateAesClockSource(port);
            }
            _MyViewModel = Aes3ConfigVM.Factory(_ScreenNumber, this, _mySurfaceDM);
            _MyViewModel.UpdateAes3ConfigWin(true);
            _MyViewModel.AESConfigChangedEvent += _MyViewModel_AESConfigChangedEvent;
        }

        /// <summary>
        /// Applies one view edit to the port list by zero-based index, forwards that port to the
        /// controller, then saves all port settings.
        /// </summary>
        private void _MyViewModel_AESConfigChangedEvent(object sender, AESConfigChangedEventArgs e)
        {           
            if(e.ChangeType == AESConfigChangeType.SampleRate)
            {
                //NOTE - PortNumber in the view model is calculated from the index, so index 0 == Port 1
                _AESPortSettings[e.PortNumber].SampleRate = e.SampleRate;
                _mySurfaceDM.AesController.UpdateAesSampleRate(_AESPortSettings[e.PortNumber]);                
            }
            else if(e.ChangeType== AESConfigChangeType.ClockSource)
            {
                _AESPortSettings[e.PortNumber].ClockSource = e.ClockSource;
                _mySurfaceDM.AesController.UpdateAesClockSource(_AESPortSettings[e.PortNumber]);                
            }
            _xAESconfig.SaveSettings(_AESPortSettings);
        }

        /// <summary>
        /// Only the first call creates the instance and fixes the screen number; every call shows
        /// the window and returns the same instance.
        /// </summary>
        public static Aes3ConfigDataModel Factory(int ScreenNumber, CentreSurfaceDm DM)
        {
            if (_MyInstance == null)
            {
                _ScreenNumber = ScreenNumber;
                _MyInstance = new Aes3ConfigDataModel(DM);
            }
            _MyInstance.MyWindow.Show();
            return _MyInstance;
        }

        public List<AESPortData> AESPortSettings { get { return _AESPortSettings; } }

        /// <summary>
        /// portNo is one-based and value is offset by one; value 0 is ignored, out-of-range ports
        /// are skipped, and the view is refreshed even when nothing changed, e.g. portNo 2 with
        /// value 2 sets port index 1 to Sample48kHz.
        /// </summary>
        public void UpdatePortValue(AESConfigChangeType changeType, int portNo, byte value)
        {
            if (value > 0)
            {
                try
                {
                    bool changed = false;
                    if (_AESPortSettings != null && portNo > 0 && portNo <= _AESPortSettings.Count)
                    {                        
                        if (changeType == AESConfigChangeType.SampleRate)
                        {
                            AESSampleRate setting = (AESSampleRate)(value - 1);

                            if (_AESPortSettings[portNo - 1].SampleRate != setting)
                            {
                                _AESPortSettings[portNo - 1].SampleRate = setting;
                                changed = true;
                            }
                        }
                        else if (changeType == AESConfigChangeType.ClockSource)
                        {
                            AESClockSource setting = (AESClockSource)(value - 1);

                            if (_AESPortSettings[portNo - 1].ClockSource != setting)
                            {
                                _AESPortSettings[portNo - 1].ClockSource = setting;
                                changed = true;
                            }
                        }                        
                        _MyViewModel.UpdateAes3ConfigWin(false);
                    }
                }
                catch (Exception E)
                {
                    // Exceptions are logged with method name and line instead of being rethrown.
                    Logger.Write(
                        string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.",
                            MethodBase.GetCurrentMethod().Name, ExceptionHelper.GetExceptionLine(E), E.ToString()));
                }
            }
        }

        public Window MyWindow
        {
            get { return _MyViewModel.MyWindow; }
        }        

        #endregion

        #region Child Class

        /// <summary>
        /// One port's configuration as saved and sent to the controller.
        /// </summary>
        public class AESPortData {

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

        #endregion


    }
}
