/*
 * Builds the centre surface device. The private constructor passes the requesting manager to the
 * base class and records this object as the current instance. It sets the starting lock and
 * readiness flags, sizes cue storage to MaxInputChannels, runs the Init routines and sets every
 * state variable's Parent to this device. It ends by clearing leftover CHANNEL.LOCK and BUS.LOCK
 * files, subscribing to USB key events and creating the MIDI receiver and transmitter, which are
 * handed this device after the rest of the setup has run.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.IO.Ports;
using System.Text;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Threading;
using EcoIndependentWindows;
using Ionic.Zip;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using SharedUserControls;
using MelriRa;
using NAudio.CoreAudioApi;
using SendKeys = System.Windows.Forms.SendKeys;
using System.Management;
using System.Media;
using Galritra;
using Galritra.Objects;

using CyneVex;


using LorroFen;
using LorroFen.DataAccess;
using System.Windows.Controls;
using System.Security.Cryptography;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;

namespace Etype_CentreSurface
{
    #region CentreSurfaceDM

    public partial class CentreSurfaceDm : SurfaceDevice
    {
        /// <param name="dm">The DM that is making the request</param>
        private CentreSurfaceDm(CentreSurfaceDm dm)
            : base(dm)
        {
            centreScreenStatus = CentreTouchScreenStatus.SingletonInstance;
            instance = this;
            InitAudioArrays();

            //Local Apply
            #region LocalApply

            {
                // The timer is configured here but not started; once running, each tick after 10
                // seconds calls RecallSafeTimeoutCallBack.
                RecallSafeTimer.Interval = TimeSpan.FromSeconds(10);
                RecallSafeTimer.Tick += RecallSafeTimeoutCallBack;

                // Cue descriptors and the cue repository are both sized to MaxInputChannels, so
                // they agree on the channel count.
                CueDescriptor.NumberOfChannels = MaxInputChannels;
                
                // Starts with automation data not ready and the hardware boot locked, while the
                // surface itself is unlocked.
                AutoDataReady = false;
                HardwareBootLocked = true;
                CueRepository.NoOfChannels = MaxInputChannels;

                // The console type is stored as a single byte in its state variable.
                ConsoleTypeSv.Data = (byte)CurrentConsoleTypes;

                SurfaceLocked = false;
            }

            #endregion LocalApply

            svMap = SvMapCentre.Create();

            xPath = new StringBuilder();

            MyDeviceManager = dm;

            //Do any one time stuff here.
            #region Initializations

            {
                //Local
                InitMeterBuffers();
                InitializingChannelArrays();
                InitVCAs();
                InitMutes();
                InitLocals();
                InitAutomation();
                InitMeters();
                InitMisc();
            }

            #endregion Initializations
            
            //Have to do this to allow named SVs to be aggregated.

            foreach (KeyValuePair<StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs, StateVars> vi in SvMap)
            {
                StateVars sv = vi.Value;
                sv.Parent = this;
            }

            // Deletes CHANNEL.LOCK and BUS.LOCK from the user settings folder if present, so
            // neither exists after construction; the Exists checks skip missing files.
            var lockChannelFile = UserSettingsFolder.UserSettingsPath + "\\CHANNEL.LOCK";
            if (File.Exists(lockChannelFile))
            {
                File.Delete(lockChannelFile);
            }
            var lockBusFile = UserSettingsFolder.UserSettingsPath + "\\BUS.LOCK";
            if (File.Exists(lockBusFile))
            {
                File.Delete(lockBusFile);
            }

            MainWindow.RaiseUsbKeyEvent += HandleUsbKeyEvent;

            MidiReceiver = new Galritra.Objects.MidiRxObj(this);
            MidiTransmitter = new Galritra.Objects.MidiTxObj(this);
        }
    }

    #endregion CentreSurfaceDM
}
