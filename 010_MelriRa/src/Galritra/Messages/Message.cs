/*
 * Defines the header every message here carries and packs it for serialization. The properties are
 * copied into an 11-slot ushort array, stored under the key "0", and unpacked again by the
 * deserialization constructor. Subclass constructors run the base ones first, so the array exists.
 * Subclasses add their own payload under other keys and call base.GetObjectData last, after any
 * slots they fill themselves. The nested enums give the wire values for message types, server IDs,
 * event modes and connection codes, and the slot positions in the array. ConvertToAckMessage and
 * returnToSender turn a message around by swapping its addressing.
 */
using System;
using System.Runtime.Serialization;

namespace Galritra.Messages
{
    [Serializable]
    public class Message : ISerializable
    {
        #region Enumerations
        /// <summary>
        /// Connection codes sent as ushort values, for example in slot 1 of the single-object
        /// connect and disconnect sub-blocks. Unassigned members count on from the previous one,
        /// starting at 0 for ChannelDynamics, so SetParameterRequest is 55.
        /// </summary>
        public enum eConnectionControlCodes : ushort
        {
          ChannelDynamics,
          ChannelEq,
          ChannelInputBusses,
          ChannelInputFader,
          ChannelInputStrip,
          ChannelMicAmp,
          ChannelNull,
          ChannelPan,
          ChannelTopAndBottom,
          ChannelTopOnly,
          AudioDevice,
          Update,
          ChangeMsgMode,
          SubscribeOnConnect,
          ControlRequests,
          Pressed,
          MidiD2HCtrlChg,
          BothStartUpdate,
          SubscriptionRequest,
          Normal,
          Bulk,
          PutGetAndSubscribe,
          ConnectControllerandTerminal,
          Add,
          Connect,
          PrimaryA,
          ON,
          IDENTIFY,
          ConnectionConfirmation,
          Range,
          RangeSelected,
          AbsSymmetrical,
          RelSelected,
          AbsSelected,
          PEC_FUN_WRITE,
          All,
          InformOns,
          SERIAL_CODES_AND_CONNECTION_CLOSED,
          SET_CONTROLLER_VALUE,
          ADJUST_DUAL_CONTROLLER_VALUE,
          ADJUST_CONTROLLER_VALUE,
          RELATIVE_CONTROLLER_VALUE,
          in_flt,
          eSubscribe,
          RackConfigurationCommit,
          SubscribeOrChg,
          ArMultiPart,
          FullAssignment,
          AskCurrentValue_AllDestinationsCcCode,
          EstablishIndirectConnection,
          CH_PAN,
          SUBSCRIBE_DONT_SEND_DISCRETE_DEFERRED,
          SET_IMMEDIATE,
          Constant,
          Unary,
          SetParameterRequest,
          // The layer controller's whole-strip links: its custom layers send the same links as
          // 0x02 (buses), 0x04 (gain), 0x08 (top and bottom, which the input strip subscribes on)
          // and 0x06 (a stereo pair's second channel).
          CC_InputBusGainControl = ChannelInputBusses,
          CC_InputChannelGainControl = ChannelInputStrip,
          CC_InputChannelTopBottom = ChannelTopAndBottom,
          /// <summary>
          /// The explicit numbers break the sequence, so members after Login count on from 62. The
          /// aliases share the numbers of the channel codes they name, so turning such a value back
          /// into a name may give either member.
          /// </summary>
          CC_InputChannelTopBottomNoPan = 59,
          CC_InputChannelStereoPanCut = ChannelNull,
          Login = 61,
          ConnectionTcpQos6,
          Assignment,
          allow,
          Release,
          CONNECT_AND_SUBSCRIBE,
          Uni,
          AllConnectionParameters,
          CA,
          GenericConnection,
          ccc_Assignment,
          Replace,
          MONITOR_AND_CONTROL,
          F1_EVENT,
          read_dir_WR,
          SPASS_ALL_UPDATES,
          bModeConnection,
          DestinationPointToPoint,
          DD_LINK,
          Assign,
          Bidirectional,
          SVR_ECOC_CDC2IN_SERVICES,
          SynchSubscribeRead,
          e_OnTransition,
          WriteEndPoint,
          SVConnection
        };
        
        /// <summary>
        /// Event modes sent as a ushort in slot 4 of SurfaceSubscriptionMsg's sub-block. After the
        /// three explicit values the members count on in order, so ValueChanged is 3.
        /// </summary>
        public enum eEventMode
        {
          Undefined_EventMode = 0,
          Fader_10dBs = 1,
          Fader_0dBs = 2,
          ValueChanged,
          Continuous,
          eAllExceptSource,
          ValueUpdate,
          Local_to_Remote_Event,
          HardwareChange,
          SwOffSwMessageOn,
          OnDemand,
          Reliable,
          STRICT,
          Update,
          Hardware,
          NULL,
          PeriodicData_DirectSvAccess,
          UpdateFinal,
          Local_Work_Copy,
          MsgCode165,
          BLOCKING_EVENT,
          NO_EVENT,
          UpdateNoFeedback,
          Nothing,
          eNotifyOnConnect,
          Normal,
          Event,
          DefaultRateAlert,
          NoTracking,
          NotUsed,
          CH_ALLCHANGES,
          MSG_BY_EVENT,
          ON_CHANGE,
          Forced,
          ActOnAssignment,
          Swop,
          ToRouter,
          SendOnMsgMatchEvents,
          SendOnPropChange,
          Fader,
          Switch,
          OnEvent,
          alwaysClear,
          Demand,
          Relative,
          ImmediateMsg,
          This_Group,
          Set,
          NONE,
          RightOnMasterDeviceRight,
          NoSetLocalEvent,
          ASYNC,
          Protocol,
          Same,
          NotifyChange
        };
        
        /// <summary>
        /// Bits of the Flags slot. The Not values are masks that clear one bit and keep the rest,
        /// for example 0x0003 &amp; 0xFFFE gives 0x0002.
        /// </summary>
        enum eFlags : ushort
        {
          AckFlag = 0x0001,
          AutomationFlag = 0x0002,
          NotAckFlag = 0xFFFE,
          NotAutomationFlag = 0xFFFD,
        };
        
        /// <summary>
        /// Values for the MessageType slot, stored as a byte. The first sixteen are fixed, and
        /// later members count on from 16. Every member must stay within 0 to 255 for the byte base
        /// type to compile.
        /// </summary>
        public enum eMsgType : byte
        {
          AckMsg = 0,
          AudioObjectReplyMsg = 1,
          AudioObjectRequestMsg = 2,
          AudioObjectSyncMsg = 3,
          BulkSubscribeDestination = 4,
          BulkSubscribeSource = 5,
          BulkUnSubscribeDestination = 6,
          BulkUnSubscribeSource = 7,
          DataFloatMsg = 8,
          DataMsg = 9,
          SingleObjectConnect = 10,
          SingleObjectDisConnect = 11,
          SubscribeDestination = 12,
          SubscribeSource = 13,
          UnSubscribeDestination = 14,
          UnSubscribeSource = 15,
          ModeDataReq,
          switchData,
          MSG_SVSERVER,
          MSG_LCD_TEXT,
          kCSMMessageType_Operator,
          kCSMMessageType_DataMsg,
          Audio_Signal,
          Text_Control,
          IndexRead,
          Data,
          DataRequest,
          DataResponse,
          eMsgDataChange,
          eMsgDataReq,
          PrimaryAudio,
          InitAudio,
          SnapshotCue,
          StoreCue,
          EncodedAudio,
          ParameterChange,
          eMTControlConfigSVparam,
          eMTControlDataSVparamVal,
          DATA_WITH_ACK,
          RequestGetIndMsg,
          DataIndMsg,
          eStateChanged,
          eStateSubscribe,
          AUDIO,
          PARAMETER,
          AUTOSTATEUPDATE,
          WriteMsg,
          FolderRead,
          FolderWrite,
          InfoMsg,
          MmtAudioLevelState,
          MmtData,
          Notification,
          StateVarControl,
          e_DM_HW_SWITCH_EVENT,
          e_DM_HW_TIMER,
          StandardMessage,
          Event,
          Display,
          StateVariableChange,
          CueUpdateRequest,
          CueUpdateForRecord,
          RPCScPush,
          RPCScSet,
          Cmd,
          Sync,
          Surface,
          ControlStatusRequest,
          StateVariableBroadcast,
          SERVER,
          SUBSCRIPTION,
          PushData,
          SetValue,
          POLL_SV_MSG,
          CHNG_SV_MSG,
          GetSvRtnForObj,
          SetSvRtnForObj,
          STATUS_MSG,
          SELECT_MSG,
          StateVars,
          ProcessSvUpdateRejected,
          PeriodicAndCn,
          Ws,
          StateChange,
          objstatevar,
          objstatevarlock,
          connect,
          disconnect,
          SVGet,
          AddSVRsp,
          SVDataGram,
          SVChange,
          MsgSet,
          MsgReq,
          GroupWritable,
          ReadFromDevice,
          FUN,
          REQ,
          LocalNoOut,
          GroupAssignment,
          eSpoofMsg,
          eValidateMsg,
          OBJ_READ,
          OBJ_WRITE,
          ExButtonPress,
          Service_Mess_No_Resp,
          Service_Mess_Unsolicited,
          CommandMessageFlag,
          LocateMessageFlag,
          Reply,
          Publish,
          MessageArmp,
          MessageIpb,
          StateVariableUpdate_RateAlert,
          StateVariableUpdate_DefaultRate,
          SendCurrentValMessage,
          SpontaneousMessage,
          StateVariable,
          DiagnosticMessage,
          svUpdate_16bit,
          svUpdate_32bit,
          Command,
          cmEvent,
          SVUpdate,
          CHANGED,
          CHANGED_NOACK,
          Update,
          STATE_VAR,
          CommMessage,
          MasterMsg,
          IndMsg,
          StateReport,
          EventReport,
          SetControlVarParam,
          GetControlVarParam,
          eGetSingleStatusMsg,
          eGetSingleStyleMsg,
          eStateVarReturn,
          eStateVarNotifyDeviceManager,
          SurfaceController,
          msgTypeSysUpdate,
          AMS_HERE_IS_SV,
          AMS_MODIFY_SV_ATTRIBUTES,
          AMS_HW_DESCRIPTOR,
          StateUpdateRequest,
          StateUpdateResponse,
          MeterUpdateRequest,
          MeterUpdateResponse,
          RequestMsg,
          PublicationMsg,
          Status,
          GetParam,
          GetBulkState,
          StateVarData,
          SurfaceEvent,
          SurfaceEventWithoutHandler,
          ControlSVCommand,
          DumpSVCommand,
          resetStateVar,
          requestRespondVersion,
          RxDemand,
          RxChange,
          PAssignmentMsg,
          PReassignmentMsg,
          PSubscriptionMsg,
          HOST_SET_SV_REQ,
          HOST_PUSH_BUTTON,
          NotifySVData,
          PresetRecall,
          SvMessageType,
          SvSetMessageType,
          SetStateVar,
          ProcessEvent,
          SetupDataMessage,
          StateSimple,
          StateSimpleGeneric,
          SET_PARAMETER,
          GuiValueChange,
          GuiLongValueChange,
          msg_GetSetSvValue,
          SET_SV_DATA,
          STATE_VARIABLE_UPDATE_SINGLE,
          MSG_TYPE_FORCE_REQUEST,
          SVREQUEST,
          MESSAGE_BROADCAST_DATA,
          MESSAGE_BROADCAST_EVENT,
          RESTFUL_MSG,
          OBJ_DATA,
          OBJ_AUDIO,
          AutomationData,
          RequestToSetSv,
          RequestToReadSv,
          LOCAL_STATUS_REQ,
          LOCAL_CONTROL_REQ,
          RequestSvValue,
          UpdateSvValue,
          REQA_Subscribe,
          REQA_Unsubscribe,
          DataMessageExtended,
          E_MT_DATA,
          E_MT_AUDIO_UPDATE,
          RequestData,
          cGetParametersMsg,
          cStateVariableAuditionsMsg,
          PROPERTY_REPLY_MSG,
          PROPERTY_EVENT,
          parameterDataMsg,
          bulkAudioDataMsg,
          AUDIO_MSG_DATA,
          BROKEN_AUDIO_LINK,
          AudioUnSubscription,
          CmndDataMsg,
          SetMsg,
          SurfaceMonSubscribe,
          GetSurfaceSwitch,
          RecallMessage,
          StatusVariableMessage,
          NewSurfaceSubscriptionMessage,
          StateVariableValue,
          StateVariableChangeValue,
          NoiseCfgSub,
          WriteSv,
          SfcSub,
          // Names the programs use for the types above.
          AudioSubscription = SubscribeSource,
          /// <summary>
          /// Each alias is the same number as its target. A message sent as AudioSubscription
          /// arrives with MessageType SubscribeSource (13), and one switch cannot hold case labels
          /// for both names.
          /// </summary>
          AssignmentRequest = SubscribeSource,
          SurfaceSubscription = SubscribeDestination,
          SurfaceSubscriptionRequest = SubscribeDestination,
          SUR_SUB = SubscribeDestination,
          e_DM_HW_SUBSCRIBE_TO = SubscribeDestination,
          SURFACE_SUBSCRIPTION_MSG = SubscribeDestination,
          MsgConnect = SingleObjectConnect,
          MsgDisConnect = SingleObjectDisConnect,
          TYPE_STATE_VAR_QUERY_RESPONSE_TIME = DataFloatMsg,
          e_DM_HW_SVITCH_DATA = DataMsg,
          e_DM_HW_SVITCH_STATE = DataFloatMsg,
          PUT_SV_VALUE_MSG = DataMsg,
          GET_SV_VALUE_MSG = DataFloatMsg,
          InitMsgType = DataFloatMsg,
          ControlMsg = DataFloatMsg,
          eStateVariableMsg = DataFloatMsg,
          AutoDataMessage = DataFloatMsg,
          SET = DataMsg,
          CHG = DataFloatMsg,
          DataMsgSurface = DataMsg,
          DataMsgEvents = DataFloatMsg
        };

        /// <summary>
        /// Server IDs written as bytes into the DestServerID and SourceServerID slots. The first
        /// block counts from 0 (AudioServeID) to 21. Later names either reuse those numbers or
        /// start new runs.
        /// </summary>
        public enum eServerIDs : byte
        {
          AudioServeID,
          AutoControlServerID,
          MasterConsoleCentreServeID,
          MasterConsoleLeftServeID,
          MasterConsoleRightServeID,
          MasterConsoleSamServeID,
          RemoteControlServerID,
          SlaveConsoleCentreServeID,
          SlaveConsoleLeftServeID,
          SlaveConsoleRightServeID,
          SlaveConsoleSamServeID,
          TestControlServerID,
          AudioMirrorControlServerID,
          None,
          MeterServer,
          ClientLocal,
          LocalDevice,
          DEFAULT,
          DefaultSrcHandle,
          eNone,
          SvrLocal,
          e_Fms_Command_Surface,
          // The bays' surfaces under the names the calibration files and the centre use: each
          // switch pairs a master surface with its slave.
          CDC6424RightFader = MasterConsoleRightServeID,
          CDC6424LeftFader = MasterConsoleLeftServeID,
          CdcXgaLeftFader = SlaveConsoleLeftServeID,
          CdcXgaRightFader = SlaveConsoleRightServeID,
          CDC6424CenterFader = MasterConsoleCentreServeID,
          CdcXgaCenterFader = SlaveConsoleCentreServeID,
          Monitor1ID = MasterConsoleLeftServeID,
          Monitor2ID = MasterConsoleRightServeID,
          Monitor3ID = MasterConsoleCentreServeID,
          Recorder1ID = SlaveConsoleLeftServeID,
          Recorder2ID = SlaveConsoleRightServeID,
          Recorder3ID = SlaveConsoleCentreServeID,
          CentreSurfaceServer = MasterConsoleCentreServeID,
          CentreSlaveServer = SlaveConsoleCentreServeID,
          AUDIO_SERVER_ID = AudioServeID,
          /// <summary>
          /// Starts a new run: the bay IDs take 37 to 42.
          /// </summary>
          LeftBay = 37,
          CDC8LeftBay,
          RightBay,
          CDC8RightBay,
          MiddleBay,
          CDC8MiddleBay,
          Right = MasterConsoleRightServeID,
          Left = MasterConsoleLeftServeID,
          PhaseII_Left = SlaveConsoleLeftServeID,
          PhaseII_Right = SlaveConsoleRightServeID,
          Center = MasterConsoleCentreServeID,
          PhaseII_Center = SlaveConsoleCentreServeID,
          ControlMasterTx2 = MasterConsoleCentreServeID,
          ControlMasterTx3 = MasterConsoleLeftServeID,
          ControlMasterTx7 = MasterConsoleRightServeID,
          ControlMasterRx0 = SlaveConsoleLeftServeID,
          ControlMasterRx1 = SlaveConsoleCentreServeID,
          ControlMasterRx4 = SlaveConsoleRightServeID,
          eSurface = AutoControlServerID,
          /// <summary>
          /// Starts the last run at 56, ending at 74 for SURFACE_CDC6424_MID.
          /// </summary>
          CNTL_ENG = 56,
          UI,
          MAIN_AUDIO_SERVER_ID,
          server1,
          cServerAppMixer,
          MIDI,
          SurfaceServer,
          MIU_2_SERVER,
          MIU_3_SERVER,
          MIU_4_SERVER,
          MIU_7_SERVER,
          MIU_8_SERVER,
          MIU_9_SERVER,
          SURFACE_CDC2424_RIGHT,
          SURFACE_CDC6424_RIGHT,
          SURFACE_CDC2424_LEFT,
          SURFACE_CDC6424_LEFT,
          SURFACE_CDC2424_MID,
          SURFACE_CDC6424_MID,
          RemoteMeters = TestControlServerID   // the remote meters connect as the test surface ("TestSurface" pipe)
        };

        /// <summary>
        /// Slot positions in PackedDataBlock. The values 0 to 10 must match the 11 slots the
        /// constructor allocates. Slots 7 to 10 are left to DataMsg.
        /// </summary>
        public enum eblockLayout : short
        {
          Flags = 0,
          DestHandle = 1,
          DestServerID = 2,
          MessageType = 3,
          SourceServerID = 4,
          SrcHandle = 5,
          SvParamID = 6,
          FloatUpper = 7,
          FloatLower = 8,
          IntUpper = 9,
          IntLower = 10
        };
        #endregion

        #region Constructors
        /// <summary>
        /// Sets header defaults that subclasses then override. Every subclass's parameterless
        /// constructor runs this first, which gives each message its packed array before
        /// GetObjectData can run.
        /// </summary>
        public Message()
        {
            DestHandle = 0;
            SrcHandle = 0;
            SvParamID = 0;
            AckFlag = false;
            AutomationFlag = false;
            MessageType = eMsgType.DataMsg;
            DestServerID = eServerIDs.AudioServeID;
            SourceServerID = eServerIDs.AudioServeID;
            PackedDataBlock = new ushort[11];
        }
        #endregion

        #region Fields
        /// <summary>
        /// Shared with subclasses. DataMsg reads and writes its float and integer slots here, so
        /// the header and those values travel as one array.
        /// </summary>
        protected ushort[] PackedDataBlock;
        #endregion

        #region Public Properties
        /// <summary>
        /// The header as callers see it. These values reach the array only when GetObjectData runs,
        /// and are read from it only in the deserialization constructor.
        /// </summary>
        public bool AckFlag { get; set; }
        public bool AutomationFlag { get; set; }
        public ushort DestHandle { get; set; }
        public eServerIDs DestServerID { get; set; }
        public eMsgType MessageType { get; set; }
        public eServerIDs SourceServerID { get; set; }
        public ushort SrcHandle { get; set; }
        public ushort SvParamID { get; set; }
        #endregion

        #region Public Methods
        /// <summary>
        /// Deserialization constructor. It adopts the received array as PackedDataBlock, so slots
        /// it does not map, such as DataMsg's, stay readable by subclass constructors. An array
        /// shorter than 11 slots makes the indexing throw.
        /// </summary>
        public Message(SerializationInfo info, StreamingContext ctxt) 
        {
            PackedDataBlock = (ushort[])info.GetValue("0", typeof(ushort[]));
            DestHandle = PackedDataBlock[(int)eblockLayout.DestHandle];
            SrcHandle = PackedDataBlock[(int)eblockLayout.SrcHandle];
            // The byte cast drops the slot's upper 8 bits before the enum conversion, so 0x0103
            // reads as 3 (MasterConsoleLeftServeID).
            DestServerID = (eServerIDs)(byte)PackedDataBlock[(int)eblockLayout.DestServerID];
            SourceServerID = (eServerIDs)(byte)PackedDataBlock[(int)eblockLayout.SourceServerID];
            SvParamID = PackedDataBlock[(int)eblockLayout.SvParamID];
            // Each flag is tested by its own bit. A Flags slot of 0x0002 gives AckFlag false and
            // AutomationFlag true.
            if((PackedDataBlock[(int)eblockLayout.Flags] & (ushort)eFlags.AckFlag) == (ushort)eFlags.AckFlag)
                AckFlag = true;
            else AckFlag = false;
            if((PackedDataBlock[(int)eblockLayout.Flags] & (ushort)eFlags.AutomationFlag) == (ushort)eFlags.AutomationFlag)
                AutomationFlag = true;
            else AutomationFlag = false;
            // Like the server IDs, only the low byte of the slot counts.
            MessageType = (eMsgType)(byte)PackedDataBlock[(int)eblockLayout.MessageType];
        }

        /// <summary>
        /// Copies the properties into their slots and adds the array under "0". Subclasses call it
        /// after writing their own slots and keys so the array is complete when stored.
        /// </summary>
        public virtual void GetObjectData(SerializationInfo info, StreamingContext ctxt)
        {
            PackedDataBlock[(int)eblockLayout.DestHandle] = DestHandle;
            PackedDataBlock[(int)eblockLayout.SrcHandle] = SrcHandle;
            PackedDataBlock[(int)eblockLayout.DestServerID] = (byte)DestServerID;
            PackedDataBlock[(int)eblockLayout.SourceServerID] = (byte)SourceServerID;
            PackedDataBlock[(int)eblockLayout.SvParamID] = SvParamID;
            // Sets or clears only its own bit and keeps any other bits that arrived in the Flags
            // slot. With Flags 0x0003 and AckFlag false, the slot becomes 0x0002.
            if (AckFlag)
                PackedDataBlock[(int)eblockLayout.Flags] |= (ushort)eFlags.AckFlag;
            else
                PackedDataBlock[(int)eblockLayout.Flags] &= (ushort)eFlags.NotAckFlag;
            if (AutomationFlag)
                PackedDataBlock[(int)eblockLayout.Flags] |= (ushort)eFlags.AutomationFlag;
            else
                PackedDataBlock[(int)eblockLayout.Flags] &= (ushort)eFlags.NotAutomationFlag;
            // An alias is written as its target's number, so the receiver cannot tell which name
            // the sender used.
            PackedDataBlock[(int)eblockLayout.MessageType] = (byte)MessageType;
            info.AddValue("0", PackedDataBlock);
        }

        /// <summary>
        /// Turns the message into an acknowledgement addressed back to its sender. The payload,
        /// AckFlag and AutomationFlag stay as they were.
        /// </summary>
        public void ConvertToAckMessage()
        {
            MessageType = eMsgType.AckMsg;
            returnToSender();
        }

        /// <summary>
        /// Swaps source and destination, both handle and server ID, through temporaries. A message
        /// from handle 5 on server 3 to handle 9 on server 0 then goes from 9 on 0 to 5 on 3.
        /// </summary>
        public void returnToSender()
        {
            ushort addr = DestHandle;
            eServerIDs id = DestServerID;
            DestHandle = SrcHandle;
            DestServerID = SourceServerID;
            SrcHandle = addr;
            SourceServerID = id;
        }
        #endregion
        public enum eHardwareEventIds : ushort
        {
            e_HIDHW_AUTOMATION_EVENT
        }
        public enum eMessageIds : ushort
        {
            eGalritraSonySrc
        }
    }
}
