using System;
using System.Collections.Generic;
using System.ComponentModel;
using Galritra;
using Galritra.Messages;
using Galritra.Objects;
using Galritra.Objects.StateVariablesIds;
using MelriRa.Properties;
using Microsoft.Practices.EnterpriseLibrary.Logging;

namespace RemoteMeters
{
    /// <summary>
    /// Surface device of the remote meters ("TestSurface" pipe). It holds the meter, bus count and
    /// cue list state variables, links them to the audio device once the engine reports the audio
    /// rack, and hands what the engine puts to the window.
    /// A meter frame (MeterData) is read as the surfaces' decoders read it: a 16-byte header, then
    /// one 5-byte pack (pre A, pre B, post, gate, comp) per entry of the console's meter map, which
    /// Globals.meterMappingdataGet* place.
    /// </summary>
    public class RemoteMetersDm : SurfaceDevice, INotifyPropertyChanged
    {
        public delegate void CommandHandler(StateVariableIDs.TestSurfaceDeviceIDs SvID);

        private const int INT_MeterHeader = 16;
        private const int INT_MeterPack = 5;
        private const int INT_OutputMetersB = 32;
        private const int INT_MonitorMeters = 5;
        private const ushort INT_NotSubscribed = 65535;

        private readonly Dictionary<StateVariableIDs.TestSurfaceDeviceIDs, CommandHandler> svFunctionMap = new Dictionary<StateVariableIDs.TestSurfaceDeviceIDs, CommandHandler>();

        public Dictionary<StateVariableIDs.TestSurfaceDeviceIDs, StateVars> SvMap = new Dictionary<StateVariableIDs.TestSurfaceDeviceIDs, StateVars>();

        public StateVarsBlock MeterData = new StateVarsBlock(new byte[0]);
        public StateVarsSwitch NumberOfOutputBuses = new StateVarsSwitch(0);
        public StateVarsSwitch LoadCueRemoteCall = new StateVarsSwitch(0);
        public StateVarsString CueListStringRemoteCall = new StateVarsString(String.Empty);
        public StateVarsSwitch CurrentCueIndexGetCall = new StateVarsSwitch(0);
        public StateVarsSwitch IsCurrentRemoteCall = new StateVarsSwitch(0);
        public StateVarsSwitch IsNextRemoteCall = new StateVarsSwitch(0);
        public StateVarsSwitch IsLastRemoteCall = new StateVarsSwitch(0);
        public StateVarsSwitch GoNext = new StateVarsSwitch(0);
        public StateVarsSwitch GoLast = new StateVarsSwitch(0);
        public StateVarsSwitch CueListIndex = new StateVarsSwitch(0);

        /// <summary>
        /// The levels of the last frame as the window shows them: the channel or bus meters, and
        /// the two monitor groups.
        /// </summary>
        public byte[] MeterValues = new byte[0];
        public byte[] MonitorLR1 = new byte[INT_MonitorMeters];
        public byte[] MonitorLR2 = new byte[INT_MonitorMeters];

        public event PropertyChangedEventHandler PropertyChanged;

        public RemoteMetersDm(DeviceManager dm) : base(dm)
        {
            // The window's meter lists and the frame's meter map follow the licensed console size.
            BaseObject.GetConsoleSize();
            Parent = this;
            AttachSv(StateVariableIDs.TestSurfaceDeviceIDs.MeterData, MeterData, MeterData_Function);
            AttachSv(StateVariableIDs.TestSurfaceDeviceIDs.NumberOfOutputBuses, NumberOfOutputBuses, NumberOfOutputBuses_Function);
            AttachSv(StateVariableIDs.TestSurfaceDeviceIDs.LoadCueRemoteCall, LoadCueRemoteCall, LoadCue_Function);
            AttachSv(StateVariableIDs.TestSurfaceDeviceIDs.CueListStringRemoteCall, CueListStringRemoteCall, CueListString_Function);
            AttachSv(StateVariableIDs.TestSurfaceDeviceIDs.CurrentCueIndexGetCall, CurrentCueIndexGetCall, SelectedCue_Function);
            AttachSv(StateVariableIDs.TestSurfaceDeviceIDs.IsCurrentRemoteCall, IsCurrentRemoteCall, IsCurrent_Function);
            AttachSv(StateVariableIDs.TestSurfaceDeviceIDs.IsNextRemoteCall, IsNextRemoteCall, IsNext_Function);
            AttachSv(StateVariableIDs.TestSurfaceDeviceIDs.IsLastRemoteCall, IsLastRemoteCall, IsLast_Function);
            AttachSv(StateVariableIDs.TestSurfaceDeviceIDs.GoNext, GoNext);
            AttachSv(StateVariableIDs.TestSurfaceDeviceIDs.GoLast, GoLast);
            AttachSv(StateVariableIDs.TestSurfaceDeviceIDs.CueListIndex, CueListIndex);
        }

        public MainWindow MyMainWindows { get; set; }

        /// <summary>
        /// The links to the audio device, made once the engine reports the audio rack.
        /// </summary>
        public AssignmentSet SystemAssignment { get; set; }

        /// <summary>
        /// The device takes the first handle and the pipe's name.
        /// </summary>
        public void CreateSurfaceObjects()
        {
            Handle = CurrentHandle;
            CurrentHandle++;
            Name = ClientServer.PipeName;
            ObjectHandleMap.Add(Handle, this);
            ObjectNameMap.Add(Name, this);
        }

        public override void AudioRackRunnin()
        {
            AudioRunningFlag = true;
            SystemAssignment = new AssignmentSet(Name, this);
            Assign(StateVariableIDs.AudioDeviceIDs.MeterData, StateVariableIDs.TestSurfaceDeviceIDs.MeterData, true);
            Assign(StateVariableIDs.AudioDeviceIDs.NumberOfOutputBuses, StateVariableIDs.TestSurfaceDeviceIDs.NumberOfOutputBuses, true);
            Assign(StateVariableIDs.AudioDeviceIDs.LoadCueRemoteCall, StateVariableIDs.TestSurfaceDeviceIDs.LoadCueRemoteCall, true);
            Assign(StateVariableIDs.AudioDeviceIDs.CueListStringRemoteCall, StateVariableIDs.TestSurfaceDeviceIDs.CueListStringRemoteCall, true);
            Assign(StateVariableIDs.AudioDeviceIDs.CurrentCueIndexGetCall, StateVariableIDs.TestSurfaceDeviceIDs.CurrentCueIndexGetCall, true);
            Assign(StateVariableIDs.AudioDeviceIDs.IsCurrentRemoteCall, StateVariableIDs.TestSurfaceDeviceIDs.IsCurrentRemoteCall, true);
            Assign(StateVariableIDs.AudioDeviceIDs.IsNextRemoteCall, StateVariableIDs.TestSurfaceDeviceIDs.IsNextRemoteCall, true);
            Assign(StateVariableIDs.AudioDeviceIDs.IsLastRemoteCall, StateVariableIDs.TestSurfaceDeviceIDs.IsLastRemoteCall, true);
            Assign(StateVariableIDs.AudioDeviceIDs.NextCueRemoteCall, StateVariableIDs.TestSurfaceDeviceIDs.GoNext);
            Assign(StateVariableIDs.AudioDeviceIDs.LastCueRemoteCall, StateVariableIDs.TestSurfaceDeviceIDs.GoLast);
            Assign(StateVariableIDs.AudioDeviceIDs.CueSelectionChangedCall, StateVariableIDs.TestSurfaceDeviceIDs.CueListIndex);
            SystemAssignment.ActivateSet();
        }

        /// <summary>
        /// A variable the window only reads takes the engine's values and sends none back.
        /// </summary>
        private void Assign(StateVariableIDs.AudioDeviceIDs audioSv, StateVariableIDs.TestSurfaceDeviceIDs surfaceSv, bool readOnly = false)
        {
            SystemAssignment.AddAssignment(Name, Globals.STR_AudioDeviceName, (ushort)audioSv, readOnly ? INT_NotSubscribed : (ushort)surfaceSv, (ushort)surfaceSv, Message.eConnectionControlCodes.DestinationPointToPoint);
        }

        /// <summary>
        /// Put and get messages for this device set the state variable, then its handler runs.
        /// A subscription links one of the variables to the engine's.
        /// </summary>
        public override ushort EntryPointMessage(Message message)
        {
            try
            {
                switch (message.MessageType)
                {
                    case Message.eMsgType.PUT_SV_VALUE_MSG:
                    case Message.eMsgType.GET_SV_VALUE_MSG:
                        {
                            StateVariableIDs.TestSurfaceDeviceIDs svID = (StateVariableIDs.TestSurfaceDeviceIDs)message.SvParamID;
                            StateVars sv;
                            if (!SvMap.TryGetValue(svID, out sv))
                            {
                                Logger.Write(String.Format("RemoteMeters: no state variable {0}", svID), ClassSettings.Default.ProcessName);
                                break;
                            }
                            DecodeMessage(message, sv);
                            CommandHandler handler;
                            if (svFunctionMap.TryGetValue(svID, out handler))
                            {
                                handler(svID);
                            }
                        }
                        break;
                    case Message.eMsgType.SubscribeDestination:
                        {
                            SurfaceSubscriptionMsg msg = (SurfaceSubscriptionMsg)message;
                            StateVars sv;
                            if (SvMap.TryGetValue((StateVariableIDs.TestSurfaceDeviceIDs)msg.SurfaceSubscriberSvID, out sv))
                            {
                                sv.SubscribeTo(msg.AudioSubscriberSvID, msg.AudioSubscriberHandle, msg.AudioServerID, false);
                            }
                        }
                        break;
                    case Message.eMsgType.UnSubscribeDestination:
                        {
                            SurfaceUnSubscribeMsg msg = (SurfaceUnSubscribeMsg)message;
                            StateVars sv;
                            if (SvMap.TryGetValue((StateVariableIDs.TestSurfaceDeviceIDs)msg.SurfaceSubscriberSvID, out sv))
                            {
                                sv.UnSubscribe(msg.AudioSubscriberSvID, msg.SurfaceSubscriberHandle, msg.AudioServerID);
                            }
                        }
                        break;
                    default:
                        base.EntryPointMessage(message);
                        break;
                }
            }
            catch (Exception ex)
            {
                Logger.Write(String.Format("Exception {0}", ex), ClassSettings.Default.ProcessName);
            }
            return 0;
        }

        /// <summary>
        /// The window learns of the lost pipe through TriggerDisconnect and DisconnectedMachine,
        /// which reconnects to the same console.
        /// </summary>
        public override void DisconnectedPipeServerName(string PipeServerName)
        {
            base.DisconnectedPipeServerName(PipeServerName);
            OnPropertyChanged("TriggerDisconnect");
            if (MyMainWindows != null)
            {
                MainWindow window = MyMainWindows;
                ExecuteOnDispatcherThread(() => window.DisconnectedMachine(PipeServerName));
            }
        }

        /// <summary>
        /// Takes, from each whole pack, the level of the pick-off the window shows (1 pre fader: pre
        /// A, 2 insert: pre B, 3 post fader: post) to where the map puts its meter: an input
        /// channel, a bus (OutputMetersA, then OutputMetersB from bus 33), one of the LCR meters
        /// (L, R, C: LR1) or a monitor meter (L, R, W, phones: LR2). The window shows the channels,
        /// or in outputs mode the buses; meters past MaxInputChannels are not shown. A frame of the
        /// header alone holds no levels.
        /// </summary>
        private void MeterData_Function(StateVariableIDs.TestSurfaceDeviceIDs SvID)
        {
            byte[] frame = MeterData.Data;
            if ((frame == null) || (frame.Length <= INT_MeterHeader))
                return;

            int source = 3;
            bool inputs = true;
            if (MyMainWindows != null)
            {
                source = MyMainWindows.SourceForMeters;
                inputs = MyMainWindows.InputChannelsMode;
            }

            byte[] channels = new byte[BaseObject.MaxInputChannels];
            byte[] buses = new byte[BaseObject.MaxInputChannels];
            byte[] lr1 = new byte[INT_MonitorMeters];
            byte[] lr2 = new byte[INT_MonitorMeters];
            for (int idx = 0; INT_MeterHeader + ((idx + 1) * INT_MeterPack) <= frame.Length; idx++)
            {
                byte level = frame[INT_MeterHeader + (idx * INT_MeterPack) + (source - 1)];
                int offset = (int)Globals.meterMappingdataGetBufferOffset(idx);
                switch (Globals.meterMappingdataGetBufferNumber(idx))
                {
                    case Globals.MeterBlockData.InputMetersA:
                    case Globals.MeterBlockData.InputMetersB:
                    case Globals.MeterBlockData.InputMetersC:
                    case Globals.MeterBlockData.InputMetersD:
                        SetLevel(channels, Globals.meterMappingdataGetIpBufferOffset(idx), level);
                        break;
                    case Globals.MeterBlockData.OutputMetersA:
                        SetLevel(buses, offset, level);
                        break;
                    case Globals.MeterBlockData.OutputMetersB:
                        SetLevel(buses, INT_OutputMetersB + offset, level);
                        break;
                    case Globals.MeterBlockData.LCRMeters:
                        SetLevel(lr1, offset, level);
                        break;
                    case Globals.MeterBlockData.MonitorMeters:
                        SetLevel(lr2, offset, level);
                        break;
                }
            }

            byte[] values = inputs ? channels : buses;
            MeterValues = values;
            MonitorLR1 = lr1;
            MonitorLR2 = lr2;

            if (MyMainWindows != null)
            {
                MyMainWindows.RemoteMetersVals = values;
                MyMainWindows.RemoteMetersLR1 = lr1;
                MyMainWindows.RemoteMetersLR2 = lr2;
            }
        }

        private static void SetLevel(byte[] meters, int index, byte level)
        {
            if (index < meters.Length)
                meters[index] = level;
        }

        private void NumberOfOutputBuses_Function(StateVariableIDs.TestSurfaceDeviceIDs SvID)
        {
            OnWindow(window => window.GUI_InputOutput_Update());
        }

        /// <summary>
        /// The engine announces a new cue list; its names follow one by one.
        /// </summary>
        private void LoadCue_Function(StateVariableIDs.TestSurfaceDeviceIDs SvID)
        {
            OnWindow(window => window.CueNames.Clear());
        }

        private void CueListString_Function(StateVariableIDs.TestSurfaceDeviceIDs SvID)
        {
            string cue = CueListStringRemoteCall.Data;
            OnWindow(window => window.UpdateCueListBoxItems(cue));
        }

        private void SelectedCue_Function(StateVariableIDs.TestSurfaceDeviceIDs SvID)
        {
            int index = CurrentCueIndexGetCall.Data;
            OnWindow(window => window.UpdateCueListSelectedItem(index));
        }

        private void IsCurrent_Function(StateVariableIDs.TestSurfaceDeviceIDs SvID)
        {
            int index = IsCurrentRemoteCall.Data;
            OnWindow(window => window.UpdateCurrentCueIndex(index));
        }

        private void IsNext_Function(StateVariableIDs.TestSurfaceDeviceIDs SvID)
        {
            int index = IsNextRemoteCall.Data;
            OnWindow(window => window.UpdateIsNextCueIndex(index));
        }

        private void IsLast_Function(StateVariableIDs.TestSurfaceDeviceIDs SvID)
        {
            int index = IsLastRemoteCall.Data;
            OnWindow(window => window.UpdateIsLastCueIndex(index));
        }

        /// <summary>
        /// Runs a window update on the window's thread; nothing runs before the window is set.
        /// </summary>
        private void OnWindow(Action<MainWindow> update)
        {
            MainWindow window = MyMainWindows;
            if (window != null)
            {
                ExecuteOnDispatcherThread(() => update(window));
            }
        }

        private void AttachSv(StateVariableIDs.TestSurfaceDeviceIDs svID, StateVars sv, CommandHandler handler = null)
        {
            sv.Parent = this;
            SvMap.Add(svID, sv);
            if (handler != null)
            {
                svFunctionMap[svID] = handler;
            }
        }

        private void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
