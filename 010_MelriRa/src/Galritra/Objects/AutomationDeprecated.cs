/*
 * Turns automation state-variable values into data messages for subscribers, and drives a 96 × 96
 * OLED over USB. Each AutoStateVars subclass holds a DataToAudio value. On NotifySubscriber it
 * builds one DataMsg per entry in SubscriberList and hands it to Parent.Parent.DmSendMessage, once
 * the replay-mask gate passes. The gain variant adds a timed fade: setting AutofadTarget computes
 * a per-call step, then repeated process_XFade calls move DataToAudio toward the target, send
 * rounded values and notify an optional linked mute switch on arrival. OLEDDrv keeps the last
 * frame it sent, so UpdateImage writes only the 24-pixel blocks that changed.
 */
using System;
using Galritra.Messages;

namespace Galritra.Objects
    {
    /// <summary>
    /// 
    /// </summary>
    public class AutoStateVarsGain : AutoStateVars
    {
        public float DataFromAudio { get; set; }
        /// <summary>
        /// DataToAudio is the level sent to subscribers, and also the starting point that every
        /// fade step moves from.
        /// </summary>
        public float DataToAudio { get; set; }
        /// <summary>
        /// Upper clamp applied after each fade step; MinGain below is the matching lower clamp.
        /// </summary>
        public float MaxGain { get; set; } = 64.0f;
        public float MinGain { get; set; } = DspDriver.Min_dBs;
        /// <summary>
        /// UpfadeTime and DownfadeTime are read only when AutofadTarget is set; zero selects an
        /// immediate change with the fade switched off.
        /// </summary>
        public float UpfadeTime { get; set; } = 0;          // fade rate in seconds
        public float DownfadeTime { get; set; } = 0;        // fade rate in seconds
        /// <summary>
        /// Cleared whenever a target is set and set again by process_XFade on arrival; while true,
        /// process_XFade changes and sends nothing.
        /// </summary>
        public bool Finished { get; set; } = false;

        /// <summary>
        /// Divides a fade time to give the step divisor: a 450 s fade time gives 10, so a 10 dB gap
        /// moves 1 dB per process_XFade call.
        /// </summary>
        public const float XfadeTimeUpdateRate = 45.0f;
        /// <summary>
        /// Switch notified once when a fade lands on its target; null skips the notification.
        /// </summary>
        AutoStateVarsSwitch LocalMute = null;
        private float m_AutoFadeTarget;
        /// <summary>
        /// Signed change applied to DataToAudio per process_XFade call, negative for a downward
        /// fade.
        /// </summary>
        private float Xfactor;
        /// <summary>
        /// Tells process_XFade which side of the target counts as arrival.
        /// </summary>
        private bool FadeUp = false;
        private float dB_Diff;

        public AutoStateVarsGain()
            {
            DataFromAudio = 0;
            DataToAudio = 0;
            }


        public AutoStateVarsGain(BaseObject p)
            : base(p)
            {
            }

        public AutoStateVarsGain(string s):base(s)
            {
            }

        public AutoStateVarsGain(string s,   ref string ChName)
            : base(s, ref ChName)
            {
            }


        /// <summary>
        /// Setting the target arms a fade. The setter picks the direction from the current
        /// DataToAudio, computes Xfactor as the level gap times XfadeTimeUpdateRate divided by the
        /// fade time, and clears Finished. A target equal to the current level takes the upward
        /// branch, so with a non-zero UpfadeTime Xfactor is 0 and the next process_XFade finishes
        /// at once.
        /// </summary>
        public float AutofadTarget
            {
            get
                {
                return m_AutoFadeTarget;
                }
            set
                {
                m_AutoFadeTarget = value;
                // The magnitude of the difference between the current level and the target is used as the step distance.
                // Example: DataToAudio -20 and target -30 give |-20 - -30| = 10 dB.
                dB_Diff = Math.Abs(DataToAudio - m_AutoFadeTarget);             // The change has to be made on the Current dB changes applied so far
                // Only a level strictly above the target fades down; an equal or lower level goes
                // to the upward branch.
                if (DataToAudio > m_AutoFadeTarget)
                    {
                    if (DownfadeTime != 0)
                        {
                        float newDownfadetime = DownfadeTime / XfadeTimeUpdateRate;
                        // Example: a 10 dB gap with DownfadeTime 450 gives 450 / 45 = 10 and
                        // Xfactor 1, negated below to -1, so ten process_XFade calls take -20 down
                        // to -30.
                        Xfactor = dB_Diff / newDownfadetime;
                        FadeUp = false;
                        Finished = false;
                        Xfactor = -Xfactor;
                        }
                    else
                        {
                        // A zero fade time switches the fade off, so NotifySubscriber sends
                        // straight away instead of deferring to process_XFade; DataToAudio itself
                        // is not moved here.
                        Xfactor = 0;               // Drop out there
                        Finished = false;
                        EnableXfad = false;
                        }
                    }
                else
                    {
                    if (UpfadeTime != 0)
                        {
                        // Same arithmetic as the downward case but kept positive, e.g. a 6 dB gap
                        // with UpfadeTime 90 gives 90 / 45 = 2 and a step of 3.
                        float newUptime = UpfadeTime / XfadeTimeUpdateRate;
                        Xfactor =dB_Diff / newUptime;
                        FadeUp = true;
                        Finished = false;
                        }
                    else
                        {
                        Xfactor = 0;
                        Finished = false;
                        EnableXfad = false;
                        }
                    }
                System.Console.WriteLine("----------------Xfactor {0} Diff {1}",Xfactor, Math.Abs(DataToAudio) + Math.Abs(m_AutoFadeTarget));
                }
            }
        /// <summary>
        /// Stores the switch object itself; reassigning the caller's variable afterwards does not
        /// change LocalMute.
        /// </summary>
        public void setLocalMuteSv(ref AutoStateVarsSwitch MuteSV)
            {
            LocalMute = MuteSV;
            }
        /// <summary>
        /// After this, a finished fade notifies no mute switch.
        /// </summary>
        public void ClearLocalMuteSv()
            {
            LocalMute = null;
            }

        /// <summary>
        /// While true, NotifySubscriber sends nothing and delivery is left to process_XFade; the
        /// target setter clears it when the chosen fade time is zero.
        /// </summary>
        public bool EnableXfad { get; set; }
        public override void NotifySubscriber(bool OnChange, ulong ReplayMask = 1, bool automationFlag = true)
            {
            // A message goes out only when the replay mask is Reset or shares no bit with
            // ReplayMask. Example: SvReplayMask bits 0x02 with the default ReplayMask 1 give 0x02
            // & 0x01 = 0, so it sends; bits 0x01 block it unless that value is Reset.
            if (SvReplayMask == eAutomationReplaytypes.Reset || ((ulong)SvReplayMask & ReplayMask) == 0)
                {
                if (!EnableXfad)        // Process Xfad on separate thread
                    {
                    foreach (Subscriber sub in SubscriberList)
                        {
                        // A new DataMsg for each subscriber. Destination server, handle and SV id
                        // come from the subscription, the source handle from Parent, and the
                        // server ID from Parent.Parent, which also sends the message.
                        DataMsg dM = new DataMsg();
                        dM.AutomationFlag = automationFlag;
                        dM.DestServerID = sub.SubscriberServerID;
                        dM.DestHandle = sub.SubscriberHandle;
                        dM.SvParamID = sub.SubscriberSvID;
                        dM.SrcHandle = Parent.Handle;
                        dM.SourceServerID = Parent.Parent.DeviceServerID;

                        // The unrounded level is sent here, whereas process_XFade sends it rounded
                        // to one decimal place.
                        dM.DataFloat = DataToAudio;
                        Parent.Parent.DmSendMessage(dM);
                        }
                    }
                }
            }

        /// <summary>
        /// Advances an armed fade by one step and returns Finished, so a caller repeats it until it
        /// returns true. After that it changes and sends nothing until AutofadTarget is set again.
        /// </summary>
        public bool process_XFade()
            {
            if (!Finished)
                {
                float oldDataToAudio = DataToAudio;

                // Step first, then clamp into [MinGain, MaxGain], before the arrival test below.
                DataToAudio += Xfactor;
                if (DataToAudio >= MaxGain)
                    DataToAudio = MaxGain;
                else if (DataToAudio <= MinGain)
                    DataToAudio = MinGain;

                // Arrival is judged on the side the fade came from. On reaching or passing the
                // target, the level snaps to it exactly and Finished is set. LocalMute, if
                // present, then sends its own current switch byte with replay mask 1; its value is
                // not changed here.
                if (FadeUp)
                    {
                    if (DataToAudio >= m_AutoFadeTarget)
                        {
                        DataToAudio = m_AutoFadeTarget;
                        Finished = true;
                        LocalMute?.NotifySubscriber(true, 0x01);     // Turn the Mute Off
                        }
                    }
                else
                    {
                    if (DataToAudio <= m_AutoFadeTarget)
                        {
                        DataToAudio = m_AutoFadeTarget;
                        Finished = true;
                        LocalMute?.NotifySubscriber(true, 0x01);      // Mute ON
                        }
                    }

                // The jump size must be at least 0.1dB
                if (oldDataToAudio != (float)Math.Round(DataToAudio,1))      // 0.1dB jumps only
                    {
                    // Sends only when the rounded new level differs from the previous unrounded
                    // level. Example with Xfactor -0.04 from -20.0: -20.04 rounds to -20.0, equal
                    // to the old value, so nothing goes out. On the next call -20.04 becomes
                    // -20.08, which rounds to -20.1; that differs, so it is sent.
                    foreach (Subscriber sub in SubscriberList)
                        {
                        DataMsg dM = new DataMsg();
                        dM.AutomationFlag = true;
                        dM.DestServerID = sub.SubscriberServerID;
                        dM.DestHandle = sub.SubscriberHandle;
                        dM.SvParamID = sub.SubscriberSvID;
                        dM.SrcHandle = Parent.Handle;
                        dM.SourceServerID = Parent.Parent.DeviceServerID;

                        // Math.Round works on the float widened to double, using its default
                        // to-even rule at midpoints; DataToAudio itself keeps the unrounded value.
                        dM.DataFloat = (float)Math.Round(DataToAudio, 1);
                        Parent.Parent.DmSendMessage(dM);
                        }
                    }
                }
            return Finished;
            }

        }

    /// <summary>
    /// 
    /// </summary>
    public class AutoStateVarsPercentage : AutoStateVars
        {
        /// <summary>
        /// Float sent as DataFloat exactly as stored; DataFromAudio is not part of the message.
        /// </summary>
        public float DataFromAudio { get; set; }
        public float DataToAudio { get; set; }


        public AutoStateVarsPercentage()
            {
            DataFromAudio = 0;
            DataToAudio = 0;
            }


        public AutoStateVarsPercentage(BaseObject p)
            : base(p)
            {
            }

        public AutoStateVarsPercentage(string s):base(s)
            {
            }

        public AutoStateVarsPercentage(string s,   ref string ChName)
            : base(s, ref ChName)
            {
            }


        /// <summary>
        /// Same replay gate and per-subscriber message as the gain variant, with no fade hold-off.
        /// </summary>
        public override void NotifySubscriber(bool OnChange, ulong ReplayMask = 1, bool automationFlag = true)
            {
            if (SvReplayMask == eAutomationReplaytypes.Reset || ((ulong)SvReplayMask & ReplayMask) == 0)
                {
                foreach (Subscriber sub in SubscriberList)
                    {
                    DataMsg dM = new DataMsg();
                    dM.AutomationFlag = automationFlag;
                    dM.DestServerID = sub.SubscriberServerID;
                    dM.DestHandle = sub.SubscriberHandle;
                    dM.SvParamID = sub.SubscriberSvID;
                    dM.SrcHandle = Parent.Handle;
                    dM.SourceServerID = Parent.Parent.DeviceServerID;

                    dM.DataFloat = DataToAudio;
                    Parent.Parent.DmSendMessage(dM);
                    }
                }
            }

        }

    /// <summary>
    /// Float-valued automation variable sent as DataFloat; unlike its siblings, it has no
    /// constructor taking only a string.
    /// </summary>
    public class AutoStateVarsQ : AutoStateVars
        {
        public float DataFromAudio { get; set; }
        public float DataToAudio { get; set; }


        public AutoStateVarsQ()
            {
            DataFromAudio = 0;
            DataToAudio = 0;
            }


        public AutoStateVarsQ(BaseObject p)
            : base(p)
            {
            }

        public AutoStateVarsQ(string s,   ref string ChName)
            : base(s, ref ChName)
            {
            }


        public override void NotifySubscriber(bool OnChange, ulong ReplayMask = 1, bool automationFlag = true)
            {
            if (SvReplayMask == eAutomationReplaytypes.Reset || ((ulong)SvReplayMask & ReplayMask) == 0)
                {
                foreach (Subscriber sub in SubscriberList)
                    {
                    DataMsg dM = new DataMsg();
                    dM.AutomationFlag = automationFlag;
                    dM.DestServerID = sub.SubscriberServerID;
                    dM.DestHandle = sub.SubscriberHandle;
                    dM.SvParamID = sub.SubscriberSvID;
                    dM.SrcHandle = Parent.Handle;
                    dM.SourceServerID = Parent.Parent.DeviceServerID;

                    dM.DataFloat = DataToAudio;
                    Parent.Parent.DmSendMessage(dM);
                    }
                }
            }

        }

    /// <summary>
    /// 
    /// </summary>
    public class AutoStateVarsRatio : AutoStateVars
        {
        public float DataFromAudio { get; set; }
        public float DataToAudio { get; set; }


        public AutoStateVarsRatio()
            {
            DataFromAudio = 0;
            DataToAudio = 0;
            }


        public AutoStateVarsRatio(BaseObject p)
            : base(p)
            {
            }

        /// <summary>
        /// Runs the base's parameterless constructor, then sets XmlTag directly.
        /// </summary>
        public AutoStateVarsRatio(string s)
            {
            XmlTag = s;
            }

        public AutoStateVarsRatio(string s, ref string ChName)
            : base(s, ref ChName)
            {
            }


        public override void NotifySubscriber(bool OnChange, ulong ReplayMask = 1, bool automationFlag = true)
            {
            if (SvReplayMask == eAutomationReplaytypes.Reset || ((ulong)SvReplayMask & ReplayMask) == 0)
                {
                foreach (Subscriber sub in SubscriberList)
                    {
                    DataMsg dM = new DataMsg();
                    dM.AutomationFlag = automationFlag;
                    dM.DestServerID = sub.SubscriberServerID;
                    dM.DestHandle = sub.SubscriberHandle;
                    dM.SvParamID = sub.SubscriberSvID;
                    dM.SrcHandle = Parent.Handle;
                    dM.SourceServerID = Parent.Parent.DeviceServerID;

                    dM.DataFloat = DataToAudio;
                    Parent.Parent.DmSendMessage(dM);
                    }
                }
            }

        }

    /// <summary>
    /// 
    /// </summary>
    public class AutoStateVarsString : AutoStateVars
        {
        private string m_DataFromAudio;
        private string m_DataToAudio;

        public AutoStateVarsString()
            {
            }


        public AutoStateVarsString(BaseObject p)
            : base(p)
            {
            }
        public AutoStateVarsString(string s)
            {
            XmlTag = s;
            }

        public AutoStateVarsString(string s, ref string ChName)
            : base(s, ref ChName)
            {
            }

        public string DataFromAudio
            {
            get
                {
                return m_DataFromAudio;
                }
            set
                {
                m_DataFromAudio = value;
                }
            }
        public string DataToAudio
            {
            get { return m_DataToAudio; }
            set
                {
                m_DataToAudio = value;
                }
            }


        /// <summary>
        /// DataString receives whatever DataToAudio holds, including null before any assignment.
        /// </summary>
        public override void NotifySubscriber(bool OnChange, ulong ReplayMask = 1, bool automationFlag = true)
            {
            if (SvReplayMask == eAutomationReplaytypes.Reset || ((ulong)SvReplayMask & ReplayMask) == 0)
                {
                foreach (Subscriber sub in SubscriberList)
                    {

                    // The datamessage should be used regardsless of the value of ReplayMask
                    // We use the mask on the Playback side to decide whether or not to process the event
                    DataMsg dM = new DataMsg();
                    dM.DestServerID = sub.SubscriberServerID;
                    dM.DestHandle = sub.SubscriberHandle;
                    dM.SvParamID = sub.SubscriberSvID;
                    dM.AutomationFlag = automationFlag;
                    dM.SrcHandle = Parent.Handle;
                    dM.SourceServerID = Parent.Parent.DeviceServerID;
                    dM.DataString = DataToAudio;
                    Parent.Parent.DmSendMessage(dM);

                    }
                }
            }

        }

    /// <summary>
    /// 
    /// </summary>
    public class AutoStateVarsSwitch : AutoStateVars
        {
        /// <summary>
        /// A single byte, sent as a one-element DataBlock.
        /// </summary>
        public byte DataFromAudio { get; set; }
        public byte DataToAudio { get; set; }

        public AutoStateVarsSwitch()
            {
            DataFromAudio = 0;
            DataToAudio = 0;
            }


        public AutoStateVarsSwitch(BaseObject p)
            : base(p)
            {
            }

        public AutoStateVarsSwitch(string s):base(s)
            {
            }

        public AutoStateVarsSwitch(string s,  ref string ChName)
            : base(s, ref ChName)
            {
            }

        public override void NotifySubscriber(bool OnChange, ulong ReplayMask = 1, bool automationFlag = true)
            {
            if (SvReplayMask == eAutomationReplaytypes.Reset || ((ulong)SvReplayMask & ReplayMask) == 0)
                {
                foreach (Subscriber sub in SubscriberList)
                    {

                    // The datamessage should be used regardsless of the value of ReplayMask
                    // We use the mask on the Playback side to decide whether or not to process the event
                    DataMsg dM = new DataMsg();
                    dM.AutomationFlag = automationFlag;
                    dM.DestServerID = sub.SubscriberServerID;
                    dM.DestHandle = sub.SubscriberHandle;
                    dM.SvParamID = sub.SubscriberSvID;
                    dM.SrcHandle = Parent.Handle;
                    dM.SourceServerID = Parent.Parent.DeviceServerID;

                    // A new array per subscriber, so no two messages share one DataBlock.
                    byte[] testdata = new byte[1];
                    testdata[0] = DataToAudio;
                    dM.DataBlock = testdata;
                    Parent.Parent.DmSendMessage(dM);
                    }
                }
            }
        }

    /// <summary>
    /// 
    /// </summary>
    public class AutoStateVarsSwitch16 : AutoStateVars
        {
        public ushort DataFromAudio { get; set; }
        public ushort DataToAudio { get; set; }

        public AutoStateVarsSwitch16()
            {
            DataFromAudio = 0;
            DataToAudio = 0;
            }


        public AutoStateVarsSwitch16(BaseObject p)
            : base(p)
            {
            }

        public AutoStateVarsSwitch16(string s):base(s)
            {
            }

        public AutoStateVarsSwitch16(string s,   ref string ChName)
            : base(s, ref ChName)
            {
            }

        public override void NotifySubscriber(bool OnChange, ulong ReplayMask = 1, bool automationFlag = true)
            {
            if (SvReplayMask == eAutomationReplaytypes.Reset || ((ulong)SvReplayMask & ReplayMask) == 0)
                {
                foreach (Subscriber sub in SubscriberList)
                    {

                    // The datamessage should be used regardsless of the value of ReplayMask
                    // We use the mask on the Playback side to decide whether or not to process the event
                    DataMsg dM = new DataMsg();
                    dM.AutomationFlag = automationFlag;
                    dM.DestServerID = sub.SubscriberServerID;
                    dM.DestHandle = sub.SubscriberHandle;
                    dM.SvParamID = sub.SubscriberSvID;
                    dM.SrcHandle = Parent.Handle;
                    dM.SourceServerID = Parent.Parent.DeviceServerID;

                    // Low byte first: 0x1234 goes out as [0x34, 0x12].
                    byte[] testdata = new byte[2];
                    testdata[0] = (byte)(DataToAudio & 0xff);
                    testdata[1] = (byte)((DataToAudio & 0xff00) >> 8);
                    dM.DataBlock = testdata;
                    Parent.Parent.DmSendMessage(dM);
                    }
                }
            }

        }

    /// <summary>
    /// 
    /// </summary>
    public class AutoStateVarsSwitch32 : AutoStateVars
        {
        public uint DataFromAudio { get; set; }
        public uint DataToAudio { get; set; }

        public AutoStateVarsSwitch32()
            {
            DataFromAudio = 0;
            DataToAudio = 0;
            }


        public AutoStateVarsSwitch32(BaseObject p)
            : base(p)
            {
            }

        public AutoStateVarsSwitch32(string s):base(s)
            {
            }

        public AutoStateVarsSwitch32(string s,   ref string ChName)
            : base(s, ref ChName)
            {
            }


        public override void NotifySubscriber(bool OnChange, ulong ReplayMask = 1, bool automationFlag = true)
            {
            if (SvReplayMask == eAutomationReplaytypes.Reset || ((ulong)SvReplayMask & ReplayMask) == 0)
                {
                foreach (Subscriber sub in SubscriberList)
                    {

                    // The datamessage should be used regardsless of the value of ReplayMask
                    // We use the mask on the Playback side to decide whether or not to process the event
                    DataMsg dM = new DataMsg();
                    dM.AutomationFlag = automationFlag;
                    dM.DestServerID = sub.SubscriberServerID;
                    dM.DestHandle = sub.SubscriberHandle;
                    dM.SvParamID = sub.SubscriberSvID;
                    dM.SrcHandle = Parent.Handle;
                    dM.SourceServerID = Parent.Parent.DeviceServerID;

                    // Also low byte first: 0x12345678 goes out as [0x78, 0x56, 0x34, 0x12].
                    byte[] testdata = new byte[4];
                    testdata[0] = (byte)(DataToAudio & 0xff);
                    testdata[1] = (byte)((DataToAudio & 0xff00) >> 8);
                    testdata[2] = (byte)((DataToAudio & 0xff0000) >> 16);
                    // uint & int widens to long and sign-extends the mask, so the AND still keeps
                    // exactly bits 24 to 31 before the shift.
                    testdata[3] = (byte)((DataToAudio & unchecked((int)0xff000000)) >> 24);
                    dM.DataBlock = testdata;
                    Parent.Parent.DmSendMessage(dM);
                    }
                }
            }
        }

    /// <summary>
    /// 
    /// </summary>
    public class AutoStateVarsTime : AutoStateVars
        {
        /// <summary>
        /// Float sent as DataFloat, with the same gate and message layout as the other float
        /// variants.
        /// </summary>
        public float DataFromAudio { get; set; }
        public float DataToAudio { get; set; }


        public AutoStateVarsTime()
            {
            DataFromAudio = 0;
            DataToAudio = 0;
            }


        public AutoStateVarsTime(BaseObject p)
            : base(p)
            {
            }

        public AutoStateVarsTime(string s):base(s)
            {
            }
        public AutoStateVarsTime(string s,   ref string ChName)
            : base(s, ref ChName)
            {
            }


        public override void NotifySubscriber(bool OnChange, ulong ReplayMask = 1, bool automationFlag = true)
            {
            if (SvReplayMask == eAutomationReplaytypes.Reset || ((ulong)SvReplayMask & ReplayMask) == 0)
                {
                foreach (Subscriber sub in SubscriberList)
                    {
                    DataMsg dM = new DataMsg();
                    dM.AutomationFlag = automationFlag;
                    dM.DestServerID = sub.SubscriberServerID;
                    dM.DestHandle = sub.SubscriberHandle;
                    dM.SvParamID = sub.SubscriberSvID;
                    dM.SrcHandle = Parent.Handle;
                    dM.SourceServerID = Parent.Parent.DeviceServerID;

                    dM.DataFloat = DataToAudio;
                    Parent.Parent.DmSendMessage(dM);
                    }
                }
            }

        }





    #region  Surface Board Drivers
    /// /////////////////////////////////////////////////////////////////////////////
    /// /////////////////////////////////////////////////////////////////////////////
    /// /////////////////////////////////////////////////////////////////////////////
    /// ///////////////Surface Drivers//////////////////////////// /////////////////

    public class OLEDDrv : DriverObj
        {
        // Packet in the following form....
        // Byte-0   MessageID           // The Message ID
        // Byte-1   ByteCount           // MessageID + ByteCount + MessageOLEDnum + restOfData
        // byte-2   OLED number         // The number of the OLED to write to
        // byte-3   X_WriteStart        // Starting col to write to
        // byte-4   X_WriteEnd          // End column to write to
        // byte-5   Y_WriteStart        // Starting row to write to
        // byte-6   Y_WriteEnd          // End row to write to
        // byte-7......rest of data    // The rest of the packet is the actual data (ByteCount - 7 in size)

        private enum OledMessageOffsets : short
            {
            /// <summary>
            /// Byte offsets into an image packet; Header_Size marks where the pixel data starts.
            /// </summary>
            MessageHeader = 0, ByteCount = 1, OledNumber = 2, X_WriteStart = 3, X_WriteEnd = 4, Y_WriteStart = 5, Y_WriteEnd = 6, Header_Size = 7,
                                                                                            MaxOledBuffer = 64
            }

        /// <summary>
        /// 96 × 96 pixels at 2 bytes each gives 18432, the byte count UpdateImage copies from its
        /// input.
        /// </summary>
        private const int ByteBufferSize = 96 * 96 * 2;       // 16 bits per pixel
        private const int PixelsPerLine = 96;
        /// <summary>
        /// Four blocks per 96-pixel line; 9216 pixels / 24 gives 384 blocks per frame.
        /// </summary>
        private const int PixelsPerBlock = 24;
        /// <summary>
        /// Frame last sent, one ushort per pixel; each new frame is compared against it block by
        /// block.
        /// </summary>
        private ushort[] intLastbuffer = new ushort[9216];
        /// <summary>
        /// Working copy of the incoming frame that the packets are cut from.
        /// </summary>
        private ushort[] intNextbuffer = new ushort[9216];
        private readonly int BoardID;
        private readonly byte OLEDNumber;
        private readonly string OledName;

        /// <summary>
        /// sNum is truncated to a byte for the packet's OLED number; MyName is only stored.
        /// </summary>
        public OLEDDrv(DeviceManager dm, int bID, int sNum, string MyName = "Name") : base(dm)
            {
            BoardID = bID;
            OLEDNumber = (byte)sNum;
            OledName = MyName;
            for (int i = 0; i < intLastbuffer.Length; i++)
                {
                intLastbuffer[i] = 0;
                intNextbuffer[i] = 0;
                }
            }

        /// <summary>
        /// Sends a 3-byte clear packet and zeroes both frame copies, so the next UpdateImage treats
        /// the screen as blank and sends only blocks holding a non-zero pixel.
        /// </summary>
        public void ClearScreen()
            {
            byte[] buff = new byte[3];          //MessageID + ByteCount + MessageOLEDnum

            buff[0] = (byte)eMsg.MOTORISED_FADER_CLEAR;
            buff[1] = (byte)buff.Length;
            buff[2] = OLEDNumber;
            for (int i = 0; i < intLastbuffer.Length; i++)
                {
                intLastbuffer[i] = 0;
                intNextbuffer[i] = 0;
                }
            Parent.CallUsbWriteFunction(BoardID, buff);
            }
        /// <summary>
        /// Needs at least 18432 input bytes, or Buffer.BlockCopy throws before anything is sent.
        /// The bytes become ushorts in machine byte order. Then each of the 384 blocks is compared
        /// and one packet is sent per block with any changed pixel. Finally the whole frame is
        /// recorded as sent.
        /// </summary>
        public void UpdateImage(byte[] BitmapBytes)
            {
            byte Xstart = 0, Ystart = 0;
            int TotalPixelCount = 0;
            byte BrokenpixelCount = PixelsPerBlock;

            Buffer.BlockCopy(BitmapBytes, 0, intNextbuffer, 0, ByteBufferSize);

            ushort ScreenPos = 0;       // A counter for the number of Rectangles we have processed
            ushort WordCounter = 0;         // A counter for the number of Pixels we have processed

            ushort Lastword;
            ushort Nextword;
            ushort LinesAreTheSame = 0;
            bool DisplayUpdated = false;

            do
                {
                // Compares pixel by pixel and stops at the first difference or after 24 pixels.
                // WordCounter is recomputed from ScreenPos afterwards, so stopping early does not
                // shift the next block.
                do
                    {
                    Lastword = intLastbuffer[WordCounter];
                    Nextword = intNextbuffer[WordCounter++];
                    if (Lastword != Nextword)
                        {
                        DisplayUpdated = true;
                        }
                    LinesAreTheSame += 1;
                    if (LinesAreTheSame >= BrokenpixelCount) 
                        {
                        break;
                        }
                    }
                while (!DisplayUpdated);
                if (DisplayUpdated)
                    {
                    // Example: block 5 starts at pixel 120, giving row 120 / 96 = 1 and column 120
                    // - 96 = 24.
                    int ypos = TotalPixelCount / PixelsPerLine;     // Integer division
                    int XposOffset = ypos * PixelsPerLine;
                    int Xpos = (TotalPixelCount - XposOffset);
                    Xstart = (byte)Xpos;
                    Ystart = (byte)ypos;

                    // 24 pixels × 2 bytes + 7 header bytes make a 55-byte packet; the pixels come
                    // from byte offset TotalPixelCount × 2 of the new frame.
                    byte[] buff = new byte[(PixelsPerBlock * 2) + (short)OledMessageOffsets.Header_Size];
                    Buffer.BlockCopy(intNextbuffer, TotalPixelCount * 2, buff, (short)OledMessageOffsets.Header_Size, PixelsPerBlock * 2);


                    buff[(short)OledMessageOffsets.MessageHeader] = (byte)eMsg.MOTORISED_FADER_BITMAP_IMAGE;
                    buff[(short)OledMessageOffsets.ByteCount] = (byte)buff.Length;
                    buff[(short)OledMessageOffsets.OledNumber] = OLEDNumber;
                    buff[(short)OledMessageOffsets.X_WriteStart] = Xstart;
                    // Both end coordinates are fixed at 95, the last column and row, while the
                    // start coordinates point at the block.
                    buff[(short)OledMessageOffsets.X_WriteEnd] = (byte)(PixelsPerLine - 1);
                    buff[(short)OledMessageOffsets.Y_WriteStart] = Ystart;
                    buff[(short)OledMessageOffsets.Y_WriteEnd] = (byte)(PixelsPerLine - 1);
                    Parent.CallUsbWriteFunction(BoardID, buff);
                    }
                ScreenPos++;            // Ready to send the next block
                TotalPixelCount += PixelsPerBlock;       // moves along to the next block we need to test for differences
                WordCounter = (ushort)(ScreenPos * PixelsPerBlock);
                DisplayUpdated = false;
                LinesAreTheSame = 0;
                }
            while (ScreenPos != ByteBufferSize / 2 / PixelsPerBlock);       // Loop to the end of the Oled screen
            // Stored only after every block has been checked, so this frame becomes the reference
            // for the next call.
            Buffer.BlockCopy(BitmapBytes, 0, intLastbuffer, 0, ByteBufferSize);
            }
        /// <summary>
        /// Run-length encodes the input into (byte, count) pairs, with runs capped at 255. Example:
        /// [5,5,5,7] gives [5,3,7,1]. The input is returned with wasCompressed false only when the
        /// encoding is longer; equal lengths return the encoding. At least one byte is expected,
        /// since the first read is element 0.
        /// </summary>
        private byte[] CompressBuffer(byte[] BitmapBytes, ref bool wasCompressed)
            {
            int BufferSize = BitmapBytes.Length;
            byte Numcount = 0;
            // In the worst case every byte stands alone, needing two output bytes per input byte.
            byte[] TempBuffer = new byte[BitmapBytes.Length * 2];
            byte Bytepos0 = 0, Bytepos;
            int TempBufferCount = 0;
            int Buffcount = 1;       // The main buffer Count
            int Outcount = 0;       // The count to the size of the Outbuff

            do
                {
                Bytepos0 = BitmapBytes[Buffcount - 1];     // Grab the first byte
                // A final byte reached on its own is written as a run of 1.
                if (Buffcount == BitmapBytes.Length)
                    {
                    TempBuffer[Outcount] = Bytepos0;
                    TempBuffer[Outcount + 1] = 1;       // Store last number
                    Outcount += 2;
                    break;
                    }
                Bytepos = BitmapBytes[Buffcount];
                Numcount = 1;       // Grab the first byte
                // A run ends at a different byte, at 255 repeats or at the end of the input; the
                // increments after this loop then step past the run's last byte.
                while (Bytepos0 == Bytepos && Numcount != 255)
                    {
                    Numcount += 1;
                    TempBufferCount += 1;
                    BufferSize -= 1;
                    Buffcount += 1;
                    if (Buffcount == BitmapBytes.Length)
                        {
                        break;
                        }
                    Bytepos = BitmapBytes[Buffcount];
                    if (BufferSize == 0) 
                        { break; }
                    }
                TempBuffer[Outcount] = Bytepos0;
                TempBuffer[Outcount + 1] = Numcount;
                BufferSize -= 1;
                Outcount += 2;
                TempBufferCount += 1;
                Buffcount += 1;
                }
            while (BufferSize != 0);
            byte[] FinalBuffer = new byte[Outcount];
            Array.Copy(TempBuffer, FinalBuffer, Outcount);

            if(BitmapBytes.Length < FinalBuffer.Length)
                {
                wasCompressed = false;
                return BitmapBytes;
                }
            else
                {
            wasCompressed = true;
            return FinalBuffer;
                }
            }
        /// <summary>
        /// Same encoding as the overload above, without the flag, and logs both sizes to the
        /// console.
        /// </summary>
        private byte[] CompressBuffer(byte[] BitmapBytes)
            {
            int BufferSize = BitmapBytes.Length;
            byte Numcount = 0;
            byte[] TempBuffer = new byte[BitmapBytes.Length * 2];
            byte Bytepos0 = 0, Bytepos;
            int TempBufferCount = 0;
            int Buffcount = 1;       // The main buffer Count
            int Outcount = 0;       // The count to the size of the Outbuff

            do
                {
                Bytepos0 = BitmapBytes[Buffcount - 1];     // Grab the first byte
                if (Buffcount == BitmapBytes.Length)
                    {
                    TempBuffer[Outcount] = Bytepos0;
                    TempBuffer[Outcount + 1] = 1;       // Store last number
                    Outcount += 2;
                    break;
                    }
                Bytepos = BitmapBytes[Buffcount];
                Numcount = 1;       // Grab the first byte
                while (Bytepos0 == Bytepos && Numcount != 255)
                    {
                    Numcount += 1;
                    TempBufferCount += 1;
                    BufferSize -= 1;
                    Buffcount += 1;
                    if (Buffcount == BitmapBytes.Length)
                        {
                        break;
                        }
                    Bytepos = BitmapBytes[Buffcount];
                    if (BufferSize == 0) 
                        break;
                    }
                TempBuffer[Outcount] = Bytepos0;
                TempBuffer[Outcount + 1] = Numcount;
                BufferSize -= 1;
                Outcount += 2;
                TempBufferCount += 1;
                Buffcount += 1;
                }
            while (BufferSize != 0);
            byte[] FinalBuffer = new byte[Outcount];
            Array.Copy(TempBuffer, FinalBuffer, Outcount);
            Console.WriteLine("Input Buffer Size = {0} Comp Buffer = {1}",BitmapBytes.Length,FinalBuffer.Length);

            if (BitmapBytes.Length < FinalBuffer.Length)
                {
                return BitmapBytes;
                }
            else
                return FinalBuffer;
            }
        /// <summary>
        /// Wraps raw RGB565 pixels in a 96 × 96 bitmap. It returns null if the data exceeds the
        /// locked area (192-byte stride × 96 rows = 18432 bytes) or if any step throws. Shorter
        /// data fills only the leading part.
        /// </summary>
        public System.Drawing.Bitmap CopyDataToBitmap(byte[] data)
            {
            try
                {
                //Here create the Bitmap to the know height, width and format
                System.Drawing.Bitmap bmp = new System.Drawing.Bitmap(96, 96, System.Drawing.Imaging.PixelFormat.Format16bppRgb565);

                //Create a BitmapData and Lock all pixels to be written 
                System.Drawing.Imaging.BitmapData bmpData = bmp.LockBits(
                                     new System.Drawing.Rectangle(0, 0, bmp.Width, bmp.Height),
                                     System.Drawing.Imaging.ImageLockMode.WriteOnly, bmp.PixelFormat);

                //Copy the data from the byte array into BitmapData.Scan0
                if (data.Length > bmpData.Stride * bmpData.Height)
                    {
                    // The pixels are unlocked before the oversize return, so the bitmap is not
                    // left locked.
                    bmp.UnlockBits(bmpData);
                    return null;
                    }
                System.Runtime.InteropServices.Marshal.Copy(data, 0, bmpData.Scan0, data.Length);

                //Unlock the pixels
                bmp.UnlockBits(bmpData);

                //Return the bitmap 
                return bmp;
                }
            catch
                {
                return null;
                }
            }
        }

    //====================================================================================================================
    #endregion

}
