using System;
using System.Runtime.Serialization;

namespace Galritra.Messages
{
    /// <summary>
    /// Base message. Header fields live in the 11-word PackedDataBlock stored under key "0", with
    /// word positions given by eblockLayout; subclasses add their own keys.
    /// </summary>
    [Serializable]
    public class Message : ISerializable
    {
        #region Enumerations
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
        };
        
        public enum eEventMode
        {
          Undefined_EventMode = 0,
          Fader_10dBs = 1,
          Fader_0dBs = 2,
        };
        
        /// <summary>
        /// Each Not value is the complement of its flag, so AND-ing with it clears that one bit and
        /// leaves the other bit intact.
        /// </summary>
        enum eFlags : ushort
        {
          AckFlag = 0x0001,
          AutomationFlag = 0x0002,
          NotAckFlag = 0xFFFE,
          NotAutomationFlag = 0xFFFD,
        };
        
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
        };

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
          AudioMirrorControlServerID
        };

        /// <summary>
        /// Word indexes into PackedDataBlock; the block size of 11 must cover the highest index,
        /// 10.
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
        protected ushort[] PackedDataBlock;
        #endregion

        #region Public Properties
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
        /// Every header word is read back from the block; server IDs and the type use only the low
        /// byte of their word.
        /// </summary>
        public Message(SerializationInfo info, StreamingContext ctxt) 
        {
            PackedDataBlock = (ushort[])info.GetValue("0", typeof(ushort[]));
            DestHandle = PackedDataBlock[(int)eblockLayout.DestHandle];
            SrcHandle = PackedDataBlock[(int)eblockLayout.SrcHandle];
            DestServerID = (eServerIDs)(byte)PackedDataBlock[(int)eblockLayout.DestServerID];
            SourceServerID = (eServerIDs)(byte)PackedDataBlock[(int)eblockLayout.SourceServerID];
            SvParamID = PackedDataBlock[(int)eblockLayout.SvParamID];
            if((PackedDataBlock[(int)eblockLayout.Flags] & (ushort)eFlags.AckFlag) == (ushort)eFlags.AckFlag)
                AckFlag = true;
            else AckFlag = false;
            if((PackedDataBlock[(int)eblockLayout.Flags] & (ushort)eFlags.AutomationFlag) == (ushort)eFlags.AutomationFlag)
                AutomationFlag = true;
            else AutomationFlag = false;
            MessageType = (eMsgType)(byte)PackedDataBlock[(int)eblockLayout.MessageType];
        }

        /// <summary>
        /// Flags are set or cleared bit by bit rather than overwritten, so flag bits other than
        /// these two survive a round trip.
        /// </summary>
        public virtual void GetObjectData(SerializationInfo info, StreamingContext ctxt)
        {
            PackedDataBlock[(int)eblockLayout.DestHandle] = DestHandle;
            PackedDataBlock[(int)eblockLayout.SrcHandle] = SrcHandle;
            PackedDataBlock[(int)eblockLayout.DestServerID] = (byte)DestServerID;
            PackedDataBlock[(int)eblockLayout.SourceServerID] = (byte)SourceServerID;
            PackedDataBlock[(int)eblockLayout.SvParamID] = SvParamID;
            if (AckFlag)
                PackedDataBlock[(int)eblockLayout.Flags] |= (ushort)eFlags.AckFlag;
            else
                PackedDataBlock[(int)eblockLayout.Flags] &= (ushort)eFlags.NotAckFlag;
            if (AutomationFlag)
                PackedDataBlock[(int)eblockLayout.Flags] |= (ushort)eFlags.AutomationFlag;
            else
                PackedDataBlock[(int)eblockLayout.Flags] &= (ushort)eFlags.NotAutomationFlag;
            PackedDataBlock[(int)eblockLayout.MessageType] = (byte)MessageType;
            info.AddValue("0", PackedDataBlock);
        }

        /// <summary>
        /// Turns the message into an acknowledgement addressed back to its origin.
        /// </summary>
        public void ConvertToAckMessage()
        {
            MessageType = eMsgType.AckMsg;
            returnToSender();
        }

        /// <summary>
        /// Swaps source and destination handles and server IDs; calling it twice restores the
        /// original addressing.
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
    }
}
