/*
 * Implements the SurfaceDevice overrides for the main surface. It links named surface controls to
 * audio channels by sending subscription or connection messages through DmSendMessage, and starts
 * surface setup on its own thread once the audio rack is running. Both AssignControlToAudio
 * overloads look up the control in ObjectNameMap and get the channel's audio handle before
 * sending. Any exception is logged with a stack dump instead of being rethrown. A private handler
 * uses a registry console-type value and the surface side to decide whether to open the channel
 * settings window on the dispatcher.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;

using Microsoft.Surface.Presentation;

using Galritra;
using Galritra.Messages;

using SharedUserControls;
using Galritra.Objects;
using Microsoft.Win32;
using MelriRa.Properties;
using Galritra.Objects.StateVariablesIds;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using System.Windows.Shell;

using EcoIndependentWindows;
using CDC_Globals;

namespace Etype_MainSurface
{
	public partial class MainSurfaceDm : SurfaceDevice, INotifyPropertyChanged
    {
        #region Overrides of SurfaceDevice

        /// <summary>
        /// Assigns Control to surface
        /// </summary>
        public override void AssignControlToAudio(string SurfaceCtrlName, string AudioChannelName, ushort AudioSubscriberSvID, ushort SurfaceEventSvID,
                                                        ushort SurfaceStatusSvID, Message.eEventMode EventMode)
        {
            // If the control name is not in ObjectNameMap, TryGetValue leaves SurfaceCtrl null, so
            // reading SurfaceCtrl.Handle throws; the catch below logs that, and the caller never
            // sees it.
            try
            {
                BaseObject SurfaceCtrl;

                ObjectNameMap.TryGetValue(SurfaceCtrlName, out SurfaceCtrl);


                /// Create subcription to audio


                AudioSubscriptionMsg AudioMsg = new AudioSubscriptionMsg()
                {
                    SrcHandle = Handle,
                    DestHandle = GetAudioHandle(AudioChannelName),
                    SourceServerID = this.DeviceServerID,

                    AudioSubscriberSvID = AudioSubscriberSvID,
                    SurfaceSubscriberSvID = SurfaceStatusSvID,
                    SurfaceSubscriberHandle = SurfaceCtrl.Handle
                };

                // The audio subscription is always sent; the surface event subscription follows
                // only when SurfaceEventSvID is not INT_NotSubscribed.
                DmSendMessage(AudioMsg);

                /// If there is a surface event create sub for that.

                if (SurfaceEventSvID != INT_NotSubscribed)
                {
                    // Targets the surface control and carries the channel's audio handle, the
                    // subscriber IDs and EventMode; both server IDs are this device's.
                    SurfaceSubscriptionMsg Msg = new SurfaceSubscriptionMsg()
                    {
                        SrcHandle = this.Handle,
                        DestHandle = SurfaceCtrl.Handle,
                        SourceServerID = DeviceServerID,
                        DestServerID = this.DeviceServerID,
                        SurfaceSubscriberSvID = SurfaceEventSvID,
                        AudioSubscriberSvID = AudioSubscriberSvID,
                        AudioSubscriberHandle = GetAudioHandle(AudioChannelName),
                        EventMode = EventMode
                    };
                    base.DmSendMessage(Msg);
                }
            }
            catch(Exception e)
            {
                // The method returns normally after logging, so if the second send throws, the
                // first subscription has already gone out.
                Logger.Write("Assignment Error", ClassSettings.Default.ProcessName);
                Logger.Write(e.ToString(), ClassSettings.Default.ProcessName);
                BaseObject.dumpStack();
            }
        }

        /// <summary>
        /// Returns early for the three sidecar console types stored in the registry, for the
        /// right-hand surface, or when RenameChannelWndCall.Data is zero. Otherwise it queues
        /// LaunchChannelSettingWindow(true) on the dispatcher, unless the window is already shown.
        /// </summary>
        private void RenameChannelWndCallFunction(StateVariableIDs.SurfaceDeviceIDs SvID)
        {
            RegistryKey MyKey = Registry.CurrentUser.OpenSubKey(CDC_Strings.STR_CDC_InfoKey, true);

            if (MyKey != null)
            {
                string consoleTypeKeyVal = (string)MyKey.GetValue("CDC8_ConsoleType");
                if (consoleTypeKeyVal != null)
                {
                    if (consoleTypeKeyVal == "CDC8-16 1PC Sidecar A" || consoleTypeKeyVal == "CDC8-16 1PC Sidecar DEMO" ||
                            consoleTypeKeyVal == "CDC8-16 1PC Sidecar B")
                    {
                        return;
                    }
                }
                
                MyKey.Close();
            }

            if (IsThistheLefthandSurface == false)
              return;

            if (RenameChannelWndCall.Data != 0)
            {
                if (channelsSetupWndMain != null)
                {
                    if (channelsSetupWndMain.IsShown == true)
                        return;

                    // BeginInvoke queues the launch on the UI thread without waiting, so this
                    // handler returns before the window opens.
                    Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
                    {
                        LaunchChannelSettingWindow(true);
                    }));
                }
            }
        }

        /// <summary>
        /// Sends two messages with the same control code. The first goes to the audio server, aimed
        /// at the channel and naming the surface control. The second goes to this device's server,
        /// aimed at the surface control and carrying the audio handle. Here the audio handle comes
        /// from MyDeviceManager cast to SurfaceDevice rather than from this object.
        /// </summary>
        public override void AssignControlToAudio(string SurfaceCtrlName, string AudioChannelName, Message.eConnectionControlCodes ConectionCode)
        {
            try
            {
                BaseObject SurfaceCtrl;
                ObjectNameMap.TryGetValue(SurfaceCtrlName, out SurfaceCtrl);

                ushort SurfaceHandle = SurfaceCtrl.Handle;
                ushort AudioHandle = ((SurfaceDevice)MyDeviceManager).GetAudioHandle(AudioChannelName);

                SingleObjectConnectMsg AudioMsg = new SingleObjectConnectMsg()
                {
                    DestServerID = Message.eServerIDs.AUDIO_SERVER_ID,
                    SourceServerID = this.DeviceServerID,
                    SrcHandle = this.Handle,
                    SurfaceSubscriberHandle = SurfaceHandle,
                    DestHandle = AudioHandle,
                    SurfaceControlCode = ConectionCode
                };

                DmSendMessage(AudioMsg);

                SingleObjectConnectMsg SurfaceMsg = new SingleObjectConnectMsg()
                {
                    DestHandle = SurfaceHandle,
                    AudioSubscriberHandle = AudioHandle,
                    SourceServerID = Message.eServerIDs.AUDIO_SERVER_ID,
                    DestServerID = this.DeviceServerID,
                    SurfaceControlCode = ConectionCode
                };
                DmSendMessage(SurfaceMsg);
            }
            catch (Exception e)
            {
                Logger.Write("Assignment Error", ClassSettings.Default.ProcessName);
                Logger.Write(e.ToString(), ClassSettings.Default.ProcessName);
                BaseObject.dumpStack();
            }
        }

        /// <summary>
        /// Intializes the system for the surface
        /// </summary>
        public override void AudioRackRunnin()
        {
            // Invoke blocks until the splash screen's dispatcher has run UpdateBarStatus, so the
            // progress bar advances before the startup thread begins.
            MainWindow.SplashScreen.Dispatcher.Invoke(new Splash.UpdateProgressStatus(MainWindow.SplashScreen.UpdateBarStatus));

            try
            {
                // Running GoStartupThread on a separate named thread lets this override return at
                // once; the thread object is kept in StartupThread.
                StartupThread = new Thread(GoStartupThread);
                StartupThread.Name = STR_SurfaceStartupThread;
                StartupThread.Start();
            }
            catch (Exception StartupException)
            {
                // Only failures in creating or starting the thread reach this block; exceptions
                // thrown inside GoStartupThread happen on that thread and are not caught here.
                Logger.Write("Startup Thread Error", "General");
                Logger.Write(StartupException.ToString(), "General");
                BaseObject.dumpStack();
            }
        }
        #endregion
    }
}
