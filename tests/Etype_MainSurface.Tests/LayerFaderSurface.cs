using System.Collections.Generic;
using Galritra.Messages;
using Galritra.Objects;
using Galritra.Objects.StateVariablesIds;

namespace Etype_MainSurface.Tests
{
    /// <summary>
    /// The main surface's device manager as MainWindow.OnMainLoaded and CreateSurfaceObjects set it
    /// up (the left master surface's server ID, registered under its own handle and name), with its
    /// layer faders made as the layer controller's AttachSwitchObjects makes them. The controller
    /// itself cannot be built under Mono (its constructor opens the fader calibration file under
    /// Environment.SystemDirectory, which Mono leaves empty), so the fader layer assignment is the
    /// one its createAssignmentAndRunInputFaderSet builds. The audio engine at the far end of the
    /// pipe does not run here: what the surface sends it is kept in ToEngine.
    /// </summary>
    internal sealed class LayerFaderSurface : MainSurfaceDm
    {
        public readonly List<Message> ToEngine = new List<Message>();

        public LayerFaderSurface() : base(null)
        {
            DeviceServerID = Message.eServerIDs.MasterConsoleLeftServeID;
            Handle = currentHandle++;
            Name = "LeftMasterSurface";
            ObjectHandleMap.Add(Handle, this);
            ObjectNameMap.Add(Name, this);
        }

        /// <summary>
        /// Layer fader n (0 to 15): named, calibrated and registered as AttachSwitchObjects does it,
        /// and taking the moves the USB decoder reports for it (addHardwareEventsIn).
        /// </summary>
        public FaderObj AddLayerFader(int n)
        {
            FaderObj fader = FaderObj.Factory(this, currentHandle++, BaseObject.LayerFaderNames[n], n, null);
            fader.CalibrateFader(new FaderCalData.faderDataTable().Table_10dBs, 0);
            ObjectHandleMap.Add(fader.Handle, fader);
            ObjectNameMap.Add(fader.Name, fader);
            HardwareEventMap.Add(FaderEvent(n), fader.Name);
            return fader;
        }

        public static BaseObject.HardwareEventIds FaderEvent(int n)
        {
            return (BaseObject.HardwareEventIds)((int)BaseObject.HardwareEventIds.AnalogFader1 + n);
        }

        /// <summary>
        /// The engine's reply to the audio object request, naming one of its objects.
        /// </summary>
        public void EngineNames(string audioName, ushort audioHandle)
        {
            DmSendMessage(new AudioObjectAckMsg
            {
                ObjectName = audioName, ObjectHandle = audioHandle,
                DestHandle = Handle, DestServerID = DeviceServerID
            });
        }

        /// <summary>
        /// The fader entry that createAssignmentAndRunInputFaderSetExtracted adds for a slot showing
        /// a mapped input: the fader's moves to the input's gain, the gain back to its motor.
        /// </summary>
        public static void AddFaderAssignment(AssignmentSet layer, int slot, string input)
        {
            layer.AddAssignment(BaseObject.LayerFaderNames[slot], input,
                (ushort)StateVariableIDs.InputChannelSvIds.GainLog10, (ushort)1, (ushort)2,
                Message.eConnectionControlCodes.ConnectionTcpQos6, Message.eEventMode.SendOnPropChange);
        }

        /// <summary>
        /// A raw fader position as the USB decoder hands it on, low byte first.
        /// </summary>
        public void MoveFader(int n, int raw)
        {
            HardwareEventFunction(new[] { (byte)(raw & 0xFF), (byte)(raw >> 8) }, FaderEvent(n));
        }

        public override int DmSendMessage(Message mess)
        {
            if (mess.DestServerID != DeviceServerID)
            {
                ToEngine.Add(mess);
                return 0;
            }
            return base.DmSendMessage(mess);
        }
    }
}
