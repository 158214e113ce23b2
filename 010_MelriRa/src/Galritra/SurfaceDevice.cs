using System;
using System.Collections.Generic;
using System.Threading;
using Galritra.Messages;
using Galritra.Objects;
using MelriRa.Properties;
using Microsoft.Practices.EnterpriseLibrary.Logging;

namespace Galritra
{
    /// <summary>
    /// A device manager that talks to the audio engine over its SurfaceClient. It learns the
    /// engine's object handles from the replies to the audio object request, and starts the
    /// device (AudioRackRunnin) once the engine names the audio rack.
    /// </summary>
    public class SurfaceDevice : DeviceManager, IDisposable
    {
        /// <summary>
        /// Audio object handles by name, as the engine reported them; shared by every device of the
        /// process and cleared when the pipe disconnects.
        /// </summary>
        private static readonly Dictionary<string, ushort> AudioHandleMap = new Dictionary<string, ushort>();

        public readonly Mutex HardwareEventFunctionMutex = new Mutex();

        private bool m_AudioRackReported;

        /// <summary>
        /// A surface event SV of this value marks a control whose events are not subscribed.
        /// </summary>
        private const int INT_NotSubscribed = 65535;

        public SurfaceDevice(DeviceManager dm) : base(dm)
        {
        }

        public SurfaceClient ClientServer { get; set; }

        /// <summary>
        /// Set by the device once its startup after AudioRackRunnin has run.
        /// </summary>
        public bool AudioRunningFlag { get; set; }

        /// <summary>
        /// Set while the meter update runs.
        /// </summary>
        public bool InMeters { get; set; }

        public static void ClearAudioHandles()
        {
            lock (AudioHandleMap)
            {
                AudioHandleMap.Clear();
            }
        }

        /// <summary>
        /// The engine's handle of the named audio object; 0 when the engine has not named it.
        /// </summary>
        public ushort GetAudioHandle(string AudioName)
        {
            ushort handle;
            lock (AudioHandleMap)
            {
                if (AudioHandleMap.TryGetValue(AudioName, out handle))
                {
                    return handle;
                }
            }
            Logger.Write(String.Format("No audio handle for [{0}]", AudioName), ClassSettings.Default.ProcessName);
            return 0;
        }

        public void ExecuteOnDispatcherThread(Action action)
        {
            if (Dispatcher.CheckAccess())
            {
                action();
            }
            else
            {
                Dispatcher.BeginInvoke(action);
            }
        }

        public virtual void DisconnectedPipeServerName(string PipeServerName)
        {
            Logger.Write(String.Format("Pipe to [{0}] disconnected", PipeServerName), ClassSettings.Default.ProcessName);
        }

        /// <summary>
        /// In process when the destination server is this device's, else through the client pipe.
        /// </summary>
        public override int DmSendMessage(Message mess)
        {
            if (mess.DestServerID == DeviceServerID)
            {
                return base.DmSendMessage(mess);
            }
            return ClientServer.SendClientMessage(mess);
        }

        /// <summary>
        /// Takes the engine's replies to the audio object request: each names one audio object and
        /// its handle. The audio rack's reply means the rack is running.
        /// </summary>
        public override ushort EntryPointMessage(Message message)
        {
            AudioObjectAckMsg reply = message as AudioObjectAckMsg;
            if ((reply != null) && (reply.MessageType == Message.eMsgType.AudioObjectReplyMsg) && (reply.ObjectName != null))
            {
                lock (AudioHandleMap)
                {
                    AudioHandleMap[reply.ObjectName] = reply.ObjectHandle;
                    // The monitor and layer controllers link the rack's SVs (AudioDeviceIDs) as "Audio Rack".
                    if (reply.ObjectName == Globals.STR_AudioRackName) AudioHandleMap["Audio Rack"] = reply.ObjectHandle;
                }
                if ((reply.ObjectName == Globals.STR_AudioRackName) && !m_AudioRackReported)
                {
                    m_AudioRackReported = true;
                    AudioRackRunnin();
                }
            }
            return (0);
        }

        /// <summary>
        /// Called once the engine reports the audio rack; the devices start their objects here.
        /// </summary>
        public virtual void AudioRackRunnin()
        {
        }

        /// <summary>
        /// The named surface object and the handle of the named audio object; false, with the error
        /// logged, when no surface object has that name.
        /// </summary>
        private bool FindAssignedObjects(string SurfaceCtrlName, string AudioChannelName, string error, out BaseObject surfaceObject, out ushort audioHandle)
        {
            bool found = ObjectNameMap.TryGetValue(SurfaceCtrlName, out surfaceObject);
            if (!found)
            {
                Logger.Write(String.Format("{0}: no surface object [{1}]", error, SurfaceCtrlName), ClassSettings.Default.ProcessName);
            }
            audioHandle = found ? GetAudioHandle(AudioChannelName) : (ushort)0;
            return found;
        }

        /// <summary>
        /// Subscribes the audio object's SV to the surface object's status SV, and the surface
        /// object's event SV to the audio object's SV.
        /// </summary>
        public virtual void AssignControlToAudio(string SurfaceCtrlName, string AudioChannelName, ushort AudioSubscriberSvID,
            ushort SurfaceEventSvID, ushort SurfaceStatusSvID, Message.eEventMode EventMode)
        {
            if (!FindAssignedObjects(SurfaceCtrlName, AudioChannelName, "Assignment Error", out BaseObject surfaceObject, out ushort audioHandle)) return;

            AudioSubscriptionMsg Msg1 = new AudioSubscriptionMsg
            {
                SrcHandle = Handle,
                DestHandle = audioHandle,
                SourceServerID = DeviceServerID,
                AudioSubscriberSvID = AudioSubscriberSvID,
                SurfaceSubscriberSvID = SurfaceStatusSvID,
                SurfaceSubscriberHandle = surfaceObject.Handle
            };
            DmSendMessage(Msg1);

            if (SurfaceEventSvID == INT_NotSubscribed)
            {
                return;
            }
            SurfaceSubscriptionMsg msg2 = new SurfaceSubscriptionMsg
            {
                SrcHandle = Handle,
                DestHandle = surfaceObject.Handle,
                SourceServerID = DeviceServerID,
                DestServerID = DeviceServerID,
                SurfaceSubscriberSvID = SurfaceEventSvID,
                AudioSubscriberSvID = AudioSubscriberSvID,
                AudioSubscriberHandle = audioHandle,
                EventMode = EventMode
            };
            DmSendMessage(msg2);
        }

        /// <summary>
        /// Connects the surface object to the audio object as a whole, in both directions.
        /// </summary>
        public virtual void AssignControlToAudio(string SurfaceCtrlName, string AudioChannelName, Message.eConnectionControlCodes ConectionCode)
        {
            if (!FindAssignedObjects(SurfaceCtrlName, AudioChannelName, "Assignment Error", out BaseObject surfaceObject, out ushort audioHandle)) return;

            SingleObjectConnectMsg AudioMsg = new SingleObjectConnectMsg
            {
                SrcHandle = Handle,
                DestHandle = audioHandle,
                SourceServerID = DeviceServerID,
                SurfaceSubscriberHandle = surfaceObject.Handle,
                SurfaceControlCode = ConectionCode
            };
            DmSendMessage(AudioMsg);

            SingleObjectConnectMsg SurfaceMsg = new SingleObjectConnectMsg
            {
                SrcHandle = Handle,
                DestHandle = surfaceObject.Handle,
                SourceServerID = DeviceServerID,
                DestServerID = DeviceServerID,
                AudioSubscriberHandle = audioHandle,
                SurfaceControlCode = ConectionCode
            };
            DmSendMessage(SurfaceMsg);
        }

        /// <summary>
        /// Undoes AssignControlToAudio: both subscriptions are removed.
        /// </summary>
        public virtual void UnAssignControlToAudio(string SurfaceCtrlName, string AudioChannelName, ushort AudioSubscriberSvID,
            ushort SurfaceEventSvID, ushort SurfaceStatusSvID)
        {
            if (!FindAssignedObjects(SurfaceCtrlName, AudioChannelName, "UnAssignment Error", out BaseObject surfaceObject, out ushort audioHandle)) return;

            AudioUnSubscribeMsg subscriberMessage = new AudioUnSubscribeMsg
            {
                SrcHandle = Handle,
                DestHandle = audioHandle,
                SourceServerID = DeviceServerID,
                AudioSubscriberSvID = AudioSubscriberSvID,
                SurfaceSubscriberSvID = SurfaceStatusSvID,
                SurfaceSubscriberHandle = surfaceObject.Handle
            };
            DmSendMessage(subscriberMessage);

            if (SurfaceEventSvID == INT_NotSubscribed)
            {
                return;
            }
            SurfaceUnSubscribeMsg surfSubscriberMessage = new SurfaceUnSubscribeMsg
            {
                SrcHandle = Handle,
                DestHandle = surfaceObject.Handle,
                SourceServerID = DeviceServerID,
                DestServerID = DeviceServerID,
                AudioSubscriberSvID = AudioSubscriberSvID,
                SurfaceSubscriberSvID = SurfaceEventSvID,
                SurfaceSubscriberHandle = audioHandle
            };
            DmSendMessage(surfSubscriberMessage);
        }

        public virtual void UnAssignControlToAudio(string SurfaceCtrlName, string AudioChannelName, Message.eConnectionControlCodes ConectionCode)
        {
            if (!FindAssignedObjects(SurfaceCtrlName, AudioChannelName, "Assignment Error", out BaseObject surfaceObject, out ushort audioHandle)) return;

            SingleObjectDisConnectMsg AudioMsg = new SingleObjectDisConnectMsg
            {
                SrcHandle = Handle,
                DestHandle = audioHandle,
                SourceServerID = DeviceServerID,
                SurfaceSubscriberHandle = surfaceObject.Handle,
                SurfaceControlCode = ConectionCode
            };
            DmSendMessage(AudioMsg);

            SingleObjectDisConnectMsg SurfaceMsg = new SingleObjectDisConnectMsg
            {
                SrcHandle = Handle,
                DestHandle = surfaceObject.Handle,
                SourceServerID = DeviceServerID,
                DestServerID = DeviceServerID,
                AudioSubscriberHandle = audioHandle,
                SurfaceControlCode = ConectionCode
            };
            DmSendMessage(SurfaceMsg);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing && (ClientServer != null))
            {
                ClientServer.Dispose();
                ClientServer = null;
            }
        }
    }
}
