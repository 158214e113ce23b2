using System;
using System.Collections.Generic;
using Galritra.Messages;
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
            AtoDReserved,
            AttachedToOutpuChannel,
            AuxSendControl,
            AuxSendControlStereo,
            AuxSendController,
            BLANK_MODE,
            BUS_CHANNELS,
            Blank,
            Bus,
            BusSend1ExtendedWnd,
            BusWindowOpen,
            BussesEncoderController,
            ClassicModeEncoderController,
            Clear,
            DYNAMICSMODE,
            Dynamics,
            DynamicsExtended,
            EQ,
            EQ1,
            EQ1Extended,
            EQF,
            EQGAIN,
            EQModeEncoderController,
            EQStrip,
            EncoderControllerModeBlank,
            EncoderModeOff,
            EncoderModePan,
            EncoderModePanLR,
            EqCtrl,
            EqFilter,
            FX,
            FXMODE,
            FollowPan,
            FxMain,
            FxUnit,
            GAINMODE,
            INACTIVE,
            INPUT_PAN,
            InputEncoderController,
            InputGain,
            InputGain2,
            InputSend,
            InputTrim,
            InputTrimEncoderController,
            KNOBMODE_FX_PARAM,
            KNOBMODE_INPUT_TRIM,
            KNOBMODE_INPUT_TRIM_EXTENDED,
            KNOBMODE_OFF,
            KNOBMODE_SINGLE_OUTPUT_EQ,
            KNOBMODE_VBUS_SEND,
            LEFT_RIGHT_PAN,
            LayerSelect,
            LeftRight,
            LeftRightPan,
            MATRIX_CHANNELS,
            MatrixExtendedWnd,
            MicGain,
            MixDynamicsCtrl,
            NONE,
            NoEncoderController,
            None,
            NormalMode,
            Null,
            OUTPUT_DYNAMICS,
            OutChannelMode,
            OutputTrimExtendedWnd,
            PAN,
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
            TrimCtrl,
            UpCtrl,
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
        /// As above, the subscriber's SV having the same ID.
        /// </summary>
        public void SurfaceSubscription(Dictionary<ushort, StateVars> SvMap, ushort SvId, ushort subscriberHandle, Message.eServerIDs subscriberServerID)
        {
            SurfaceSubscription(SvMap, SvId, SvId, subscriberHandle, subscriberServerID);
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
