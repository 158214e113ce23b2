using System;
using System.Collections.Generic;
using Galritra.Messages;
using Galritra.Objects.StateVariablesIds;
using MelriRa.Properties;
using Microsoft.Practices.EnterpriseLibrary.Logging;

namespace Galritra.Objects
{
    /// <summary>
    /// Base of the objects that stand for a control on the surface. Its state variables are
    /// subscribed to audio objects and to other surface objects, and the hardware events of its
    /// controls reach it through the device manager.
    /// </summary>
    public class SurfaceObject : BaseObject
    {
        /// <summary>
        /// What an encoder section of the surface currently controls.
        /// </summary>
        public enum EncoderControllerModes
        {
            AtoDReserved = KNOBMODE_VBUS_SEND,
            AttachedToOutpuChannel = 1,
            AuxSendControl = KNOBMODE_VBUS_SEND,
            AuxSendControlStereo = KNOBMODE_INPUT_TRIM_EXTENDED,
            AuxSendController = FX,
            BLANK_MODE = 5,
            BUS_CHANNELS,
            Blank = Clear,
            Bus = 8,
            BusSend1ExtendedWnd = KNOBMODE_VBUS_SEND,
            BusWindowOpen = KNOBMODE_VBUS_SEND,
            BussesEncoderController = KNOBMODE_VBUS_SEND,
            ClassicModeEncoderController = 12,
            Clear,
            DYNAMICSMODE = Dynamics,
            Dynamics = 15,
            DynamicsExtended = Dynamics,
            EQ = 17,
            EQ1,
            EQ1Extended = EqFilter,
            EQF = 20,
            EQGAIN = EqFilter,
            EQModeEncoderController = EqFilter,
            EQStrip = EqFilter,
            EncoderControllerModeBlank = 24,
            EncoderModeOff,
            EncoderModePan,
            EncoderModePanLR = LeftRightPan,
            EqCtrl = EqFilter,
            EqFilter = 29,
            FX,
            FXMODE = FX,
            FollowPan = 32,
            FxMain,
            FxUnit = FX,
            GAINMODE = 35,
            INACTIVE = Clear,
            INPUT_PAN = 37,
            InputEncoderController = KNOBMODE_INPUT_TRIM_EXTENDED,
            InputGain = 39,
            InputGain2 = KNOBMODE_INPUT_TRIM_EXTENDED,
            InputSend = 41,
            InputTrim,
            InputTrimEncoderController,
            KNOBMODE_FX_PARAM = FX,
            KNOBMODE_INPUT_TRIM = 45,
            KNOBMODE_INPUT_TRIM_EXTENDED,
            KNOBMODE_OFF = Clear,
            KNOBMODE_SINGLE_OUTPUT_EQ = EqFilter,
            KNOBMODE_VBUS_SEND = 49,
            LEFT_RIGHT_PAN,
            LayerSelect,
            LeftRight,
            LeftRightPan,
            MATRIX_CHANNELS,
            MatrixExtendedWnd,
            MicGain,
            MixDynamicsCtrl,
            NONE = Clear,
            NoEncoderController = Clear,
            None = 60,
            NormalMode,
            Null,
            OUTPUT_DYNAMICS,
            OutChannelMode,
            OutputTrimExtendedWnd = KNOBMODE_INPUT_TRIM_EXTENDED,
            PAN = 66,
            PANMODE,
            Pan,
            PanLeftRightMode,
            ReservedEncoders,
            RestOfIOMix,
            RightBandFX,
            RightBusSend,
            RightEQ,
            RightMicGain,
            RightMicPanGain,
            RightVerticalPan,
            Slot,
            Trim,
            TrimCtrl = KNOBMODE_INPUT_TRIM_EXTENDED,
            UpCtrl = 81,
            kDynamicsSection,
            kEQSection,
        }

        public SurfaceObject(DeviceManager dm) : base(dm)
        {
            MyDeviceManager = dm;
        }

        public DeviceManager MyDeviceManager { get; set; }

        public int ObjType { get; set; }

        /// <summary>
        /// The state variable with this ID; each object overrides it with its own map.
        /// </summary>
        public virtual StateVars getSV(ushort SvNumber)
        {
            Logger.Write(String.Format("{0} has no SV {1}", Name, SvNumber), ClassSettings.Default.ProcessName);
            return null;
        }

        /// <summary>
        /// Subscribes or unsubscribes the SV that getSV gives for the message's surface SV ID;
        /// the object's own override handles its data messages.
        /// </summary>
        public override ushort EntryPointMessage(Message message)
        {
            try
            {
                switch (message.MessageType)
                {
                    case Message.eMsgType.SubscribeDestination:
                        var subSvMsg = (SurfaceSubscriptionMsg)message;
                        getSV(subSvMsg.SurfaceSubscriberSvID).SubscribeTo(subSvMsg.AudioSubscriberSvID, subSvMsg.AudioSubscriberHandle, subSvMsg.AudioServerID, false);
                        break;
                    case Message.eMsgType.UnSubscribeDestination:
                        var unSubSvMsg = (SurfaceUnSubscribeMsg)message;
                        getSV(unSubSvMsg.SurfaceSubscriberSvID).UnSubscribe(unSubSvMsg.AudioSubscriberSvID, unSubSvMsg.SurfaceSubscriberHandle, unSubSvMsg.AudioServerID);
                        break;
                }
            }
            catch (Exception ex)
            {
                Logger.Write(String.Format("{0} can't subscribe: {1}", Name, ex.Message), ClassSettings.Default.ProcessName);
            }
            return 0;
        }

        /// <summary>
        /// A press, release or move of one of this object's controls.
        /// </summary>
        public virtual void HardwareEvent(byte[] DataBlock, HardwareEventIds HardwareEvent)
        {
        }

        /// <summary>
        /// A value read back from one of this object's hardware drivers.
        /// </summary>
        public virtual void HardwareCallback(int Type, int Index, float Data)
        {
        }

        /// <summary>
        /// The audio side's answer to a switch this object asked to set; objects whose sub-objects
        /// register it as their handler override it.
        /// </summary>
        public virtual void processSwitchReturn(ushort SvID)
        {
        }

        /// <summary>
        /// Creates the sub-objects from StartingHandle on and returns the next free handle.
        /// </summary>
        public virtual ushort setupSubObjects(ushort StartingHandle, string Name)
        {
            return StartingHandle;
        }

        /// <summary>
        /// Subscribes the subscriber's SV to the SV SvId of SvMap and sends it the current value.
        /// </summary>
        public void SurfaceSubscription(Dictionary<ushort, StateVars> SvMap, ushort SvId, ushort subscriberSvID, ushort subscriberHandle, Message.eServerIDs subscriberServerID)
        {
            StateVars surfaceSV;
            SvMap.TryGetValue(SvId, out surfaceSV);
            surfaceSV.SubscribeTo(subscriberSvID, subscriberHandle, subscriberServerID, false);
            surfaceSV.NotifySubscriber();
        }

        /// <summary>
        /// As above for a switch's own pressed SV (the first of SvMap), subscribed to the
        /// subscriber's SV subscriberSvID.
        /// </summary>
        public void SurfaceSubscription(Dictionary<ushort, StateVars> SvMap, ushort subscriberSvID, ushort subscriberHandle, Message.eServerIDs subscriberServerID)
        {
            SurfaceSubscription(SvMap, (ushort)StateVariableIDs.SwitchSvIds.Pressed, subscriberSvID, subscriberHandle, subscriberServerID);
        }

        /// <summary>
        /// Subscribes without sending the current value.
        /// </summary>
        public void SurfaceSubscriptionNoNotify(Dictionary<ushort, StateVars> SvMap, ushort SvId, ushort subscriberSvID, ushort subscriberHandle, Message.eServerIDs subscriberServerID)
        {
            StateVars surfaceSV;
            SvMap.TryGetValue(SvId, out surfaceSV);
            surfaceSV.SubscribeTo(subscriberSvID, subscriberHandle, subscriberServerID, false);
        }

        /// <summary>
        /// Removes every subscriber of that server from the SV SvId.
        /// </summary>
        public void SurfaceUnSubscription(Dictionary<ushort, StateVars> SvMap, ushort SvId, Message.eServerIDs subscriberServerID)
        {
            StateVars surfaceSV;
            SvMap.TryGetValue(SvId, out surfaceSV);
            while (surfaceSV.UnSubscribeAll(subscriberServerID))
            {
            }
        }

        /// <summary>
        /// Removes every subscription of the subscriber's SV subscriberSvID from the SV SvId.
        /// </summary>
        public void SurfaceUnSubscription(Dictionary<ushort, StateVars> SvMap, ushort SvId, ushort subscriberSvID)
        {
            StateVars surfaceSV;
            SvMap.TryGetValue(SvId, out surfaceSV);
            while (surfaceSV.UnSubscribeSv(subscriberSvID))
            {
            }
        }
    }
}
