/*
 * Builds the USB command packets for motorised faders and lit switches on the control surface.
 * Each packet starts with a message ID and its own total length, and goes to
 * Parent.CallUsbWriteFunction with the driver's board ID. FaderDrv sends calibration, touch and
 * position commands. SwitchDrv keeps on and off colours and flash modes and packs the pair chosen
 * by a switch state's Data into one LED byte, colour in the high nibble and flash in the low.
 */
using System;

namespace Galritra.Objects
{
    #region  Surface Board Drivers
    /// /////////////////////////////////////////////////////////////////////////////
    /// /////////////////////////////////////////////////////////////////////////////
    /// /////////////////////////////////////////////////////////////////////////////
    /// ///////////////Surface Drivers//////////////////////////// /////////////////

    public class FaderDrv : DriverObj
        {
        private readonly int BoardID;
        private readonly byte FaderNumber;

        /// <summary>
        /// fNum is truncated to a byte for the packets' fader number.
        /// </summary>
        public FaderDrv(DeviceManager dm, int bID, int fNum) : base(dm)
            {
            BoardID = bID;
            FaderNumber = (byte)fNum;
            }

        /// <summary>
        /// Sends a CHECK_VERSION packet whose third byte is FADER_SET_OFFSET; the packet carries no
        /// fader number.
        /// </summary>
        public void CheckStatus()
            {
            byte[] cmd = new byte[3];
            cmd[0] = (byte)eMsg.CHECK_VERSION;
            cmd[1] = (byte)cmd.Length;
            cmd[2] = (byte)eMsg.FADER_SET_OFFSET;

            Parent.CallUsbWriteFunction(BoardID, cmd);
            }
        /// <summary>
        /// Same CHECK_VERSION header, with FADER_UPDATE_CALIBRATION and the position byte appended.
        /// </summary>
        public void UpdateCalibration(byte position)
            {
            byte[] cmd = new byte[4];
            cmd[0] = (byte)eMsg.CHECK_VERSION;
            cmd[1] = (byte)cmd.Length;
            cmd[2] = (byte)eMsg.FADER_UPDATE_CALIBRATION;
            cmd[3] = position;

            Parent.CallUsbWriteFunction(BoardID, cmd);
            }

        /// <summary>
        /// enable is passed through unchanged; the fader number selects the fader on the board.
        /// </summary>
        public void EnableTouch(byte enable)
            {
            byte[] cmd = new byte[4];
            cmd[0] = (byte)eMsg.FADER_ENABLE_TOUCH;
            cmd[1] = (byte)cmd.Length;
            cmd[2] = FaderNumber;
            cmd[3] = enable;

            Parent.CallUsbWriteFunction(BoardID, cmd);
            }
        /// <summary>
        /// Position is sent high byte first: 0x0312 goes out as 0x03 then 0x12.
        /// </summary>
        public override void UpdateStatus(ushort sV)
            {
            byte[] cmd = new byte[5];
            cmd[0] = (byte)eMsg.FADER_POSITION;
            cmd[1] = (byte)cmd.Length;
            cmd[2] = FaderNumber;
            cmd[3] = (byte)((sV & 0xff00) >> 8);   // hi Byte pos
            cmd[4] = (byte)(sV & 0xff);

            Parent.CallUsbWriteFunction(BoardID, cmd);
            }
        
        /// <summary>
        /// Carries no position or fader number, only FADER_ZERO_CALIBRATE under the CHECK_VERSION
        /// header.
        /// </summary>
        public void UpdateZeroCalibration()
            {
            byte[] cmd = new byte[3];
            cmd[0] = (byte)eMsg.CHECK_VERSION;
            cmd[1] = (byte)cmd.Length;
            cmd[2] = (byte)eMsg.FADER_ZERO_CALIBRATE;

            Parent.CallUsbWriteFunction(BoardID, cmd);
            }
        }

    public class SwitchDrv : DriverObj
    {
        /// <summary>
        /// A switch board takes the colour as the high nibble of its LED command
        /// (updateColoursSetOnOFF), so only OFF to WHITE light a key: the main surface's key colours
        /// (SwitchOffColour, FlashingGreen, PurpleOn to RedHalfBright) stand for those, and the
        /// numbered members after them keep their numbers.
        /// </summary>
        public enum SwitchColours
        {
            OFF,
            RED,
            GREEN,
            YELLOW,
            BLUE,
            PINK,
            CYAN,
            WHITE,
            RedFlash,
            Colour1,
            Colour2,
            Colour3,
            Colour4,
            Colour6,
            Colour7,
            OffColour,
            RecOnColour,
            SclrOff,
            SclrGrn,
            SclrOrg,
            SclrAmb,
            SclrRed,
            SclrYel,
            switchWhite,
            switchLightstreel,
            switchDownBtn,
            BL,
            WH,
            Black,
            Green_OFF,
            Amber,
            Magenta,
            On,
            RED_LP,
            GREEN_LP,
            ROYAL_BLUE,
            ROUGE,
            SAPPHIRE,
            RED_HP,
            /// <summary>
            /// Aliases reuse earlier numbers: SwitchOffColour is 0 and FlashingGreen is 2.
            /// MasterFaderSelected = 40 and SWITCH_OFF = 43 restart the count, so Solo1IsoGrey is
            /// 41 and SWITCH_GREEN is 44.
            /// </summary>
            SwitchOffColour = OFF,
            MasterFaderSelected = 40,
            Solo1IsoGrey,
            FlashingGreen = GREEN,
            SWITCH_OFF = 43,
            SWITCH_GREEN,
            SWITCH_AMBER,
            SWITCH_RED,
            OffColour1,
            OnColour1,
            HALFWHITE,
            Lemon,
            statusYellow,
            statusOff,
            Off_marg,
            chan_fadr_sw_marg,
            Mid_marg,
            On_marg,
            go_marg,
            Group_marg,
            /// <summary>
            /// PurpleOn through RedHalfBright are 5, 1, 2, 3, 4 and 1; YellowDim = 65 restarts the
            /// count after them.
            /// </summary>
            PurpleOn = PINK,
            RedOn = RED,
            GreenOn = GREEN,
            YellowOn = YELLOW,
            BlueOn = BLUE,
            RedHalfBright = RED,
            YellowDim = 65,
            SWITCH_COLOUR_GREEN,
            SWITCH_COLOUR_MAGENTA,
            SWITCH_COLOUR_YELLOW,
            SWITCH_COLOUR_CYAN,
            SWITCH_COLOUR_RED,
            Nav_1,
            Nav_2,
            Nav_3,
            Nav_5,
            Nav_6,
            LIGHT_BLUE_INDICATOR_OFF,
            BLUE_INDICATOR_ON,
            YELLOW_INDICATOR_ON
        }

        /// <summary>
        /// Values 0 to 7, written into the low nibble of the LED byte.
        /// </summary>
        public enum SwitchFlash
        {
            LED_OFF,
            LED_SLOW_PHASE_1,
            LED_SLOW_PHASE_2,
            LED_FAST_PHASE_1,
            LED_FAST_PHASE_2,
            LED_LONG_OFF,
            LED_SHORT_OFF,
            LED_ON
        }

        /// <summary>
        /// A switch's on/off data: 1 shows the on colour (UpdateStatus).
        /// </summary>
        public enum SwitchData : byte
        {
            Off = 0,
            On = 1
        }

        /// <summary>
        /// Keys of a switch's drivers and SVs: its lamp driver sits under the Status SV, which
        /// SetupFlashOnOff and UpdateStatusFunction look up.
        /// </summary>
        public enum SwitchCommands : ushort
        {
            Switch1 = StateVariablesIds.StateVariableIDs.SwitchSvIds.Status
        }

        /// <summary>
        /// Audio SV IDs of a channel's dynamics / insert select, as the 002 copy of the layer controller
        /// numbers them.
        /// </summary>
        public enum SwitchId : ushort
        {
            OutputControlAutoRefClCSL = 420,
            OutputControlOutRefClCSL = 421,
            OutputControlSideChainRefClCSL = 422,
            OutputControlDlyRefClCSL = 423,
            OutputControlBypassRefClCSL = 424,
            InputControlAutoRefClCSL = 587,
            InputControlManRefClCSL = 588,
            InputControlSideChainRefClCSL = 589,
            InputControlInputRefClCSL = 590,
            InputControlBypassRefClCSL = 591
        }

        public enum SwitchCtrl : ushort
        {
            LedRef = StateVariablesIds.StateVariableIDs.SwitchSvIds.Status
        }

        /// <summary>
        /// The switch SVs a listener subscribes to: the press and the release.
        /// </summary>
        public enum SwitchViews : ushort
        {
            TextView = StateVariablesIds.StateVariableIDs.SwitchSvIds.Pressed,
            IndObj = StateVariablesIds.StateVariableIDs.SwitchSvIds.Released
        }

        /// <summary>
        /// Switch modes written into SwitchModeSV.
        /// </summary>
        public enum SwitchFunctions : short
        {
            OnlyMomentary = SwitchObj.SwitchModes.Momentary
        }

        /// <summary>
        /// Byte sent as the switch index in every LED packet.
        /// </summary>
        protected readonly byte SwitchNumber;

        /// <summary>
        /// Colours start at OFF (0). A non-zero ColourOFF forces FlashOFF to LED_ON whenever
        /// updateColoursSetOnOFF, updateFlashSetOnOff or UpdateStatus builds a packet.
        /// </summary>
        protected SwitchColours ColourOFF;
        protected SwitchFlash FlashOFF = SwitchFlash.LED_OFF;

        protected SwitchColours ColourON;
        protected SwitchFlash FlashON = SwitchFlash.LED_ON;
        /// <summary>
        /// Set by the board-specific constructors; the MonitorSwitchRef, single-argument
        /// UserLayerSwitchRef, byte and bare constructors leave it 0.
        /// </summary>
        protected readonly int BoardID;

        public SwitchDrv(DeviceManager dm, int bID, BaseObject.FaderSwitchRef sNum) : base(dm)
            {
            BoardID = bID;
            SwitchNumber = (byte)sNum;
            }
        public SwitchDrv(DeviceManager dm, BaseObject.MonitorSwitchRef sNum) : base(dm)
            {
            SwitchNumber = (byte)sNum;
            }
        public SwitchDrv(DeviceManager dm, BaseObject.UserLayerSwitchRef sNum) : base(dm)
            {
            SwitchNumber = (byte)sNum;
            }
        public SwitchDrv(DeviceManager dm, BaseObject.MasterSwitchRef sNum) : base(dm)
            {
            SwitchNumber = (byte)sNum;
            BoardID = 3;
            }
        public SwitchDrv(DeviceManager dm, BaseObject.UserLayerSwitchRef sNum, bool left) : base(dm)
            {
            SwitchNumber = (byte)sNum;
            if (left)
                BoardID = 6;
            else
                BoardID = 7;
            }
        public SwitchDrv(DeviceManager dm, BaseObject.EncoderSwitchRef sNum) : base(dm)
            {
            BoardID = 2;            // Dingo Boards
            SwitchNumber = (byte)sNum;
            }
        public SwitchDrv(DeviceManager dm, BaseObject.CDC5SideSwitchRef sNum) : base(dm)
            {
            SwitchNumber = (byte)sNum;
            BoardID = 6;
            }
        public SwitchDrv(DeviceManager dm, BaseObject.CDC5EncoderSwitchRef sNum) : base(dm)
            {
            SwitchNumber = (byte)sNum;
            BoardID = 7;
            }
        public SwitchDrv(DeviceManager dm, byte sNum) : base(dm)
        {
            SwitchNumber = sNum;
        }

        public SwitchDrv(DeviceManager dm) : base(dm)
        {
        }

        /// <summary>
        /// Stores the colours only; nothing is sent until one of the update methods runs.
        /// </summary>
        public void setupDriverColours(SwitchColours OnColour, SwitchColours OffColour)
        {
            ColourON = OnColour;
            ColourOFF = OffColour;
        }

        public void setupFlash(SwitchFlash OnFlash, SwitchFlash OffFlash)
        {
            FlashON = OnFlash;
            FlashOFF = OffFlash;
        }

        /// <summary>
        /// Stores both colours but always sends the on colour with FlashON, whatever the switch
        /// state. Only the low four bits of a colour survive the shift and byte cast: GREEN (2)
        /// with LED_ON (7) gives 0x27, while SclrOff (17) gives 0x110, cut to 0x10, the same nibble
        /// as RED.
        /// </summary>
        public void updateColours(StateVars sV, SwitchColours OffColour, SwitchColours OnColour)
        {
            ColourON = OnColour;
            ColourOFF = OffColour;

            byte[] cmd = new byte[4];
            cmd[0] = (byte)eMsg.SWITCH_DRIVER_LED_SET;
            cmd[1] = (byte)cmd.Length;
            cmd[2] = SwitchNumber;
            cmd[3] = (byte)(((byte)ColourON << 4) | (byte)FlashON);

            Parent.CallUsbWriteFunction(BoardID, cmd);
        }
        public void updateColoursSetOnOFF(StateVars sV, SwitchColours OffColour, SwitchColours OnColour)
        {
            ColourON = OnColour;
            ColourOFF = OffColour;
            // Throws InvalidCastException unless sV is a StateVarsSwitch.
            StateVarsSwitch SV = (StateVarsSwitch)sV;
            // The override persists: FlashOFF stays LED_ON until setupFlash or updateFlashSetOnOff
            // assigns it again.
            if (ColourOFF != 0)
            {
                FlashOFF = SwitchFlash.LED_ON;
            }
            byte[] cmd = new byte[4];
            cmd[0] = (byte)eMsg.SWITCH_DRIVER_LED_SET;
            cmd[1] = (byte)cmd.Length;
            cmd[2] = SwitchNumber;
            // Data of exactly 1 selects the on pair; 0 or any other value selects the off pair.
            if (SV.Data == 1)
                cmd[3] = (byte)(((byte)ColourON << 4) | (byte)FlashON);
            else
                cmd[3] = (byte)(((byte)ColourOFF << 4) | (byte)FlashOFF);

            Parent.CallUsbWriteFunction(BoardID, cmd);
        }
        /// <summary>
        /// Uses the stored off pair as it stands, without the LED_ON override that the other
        /// senders apply.
        /// </summary>
        public void updateColoursSetOff()
        {
            byte[] cmd = new byte[4];
            cmd[0] = (byte)eMsg.SWITCH_DRIVER_LED_SET;
            cmd[1] = (byte)cmd.Length;
            cmd[2] = SwitchNumber;
            cmd[3] = (byte)(((byte)ColourOFF << 4) | (byte)FlashOFF);
            Parent.CallUsbWriteFunction(BoardID, cmd);
        }
        /// <summary>
        /// A requested off flash is replaced by LED_ON whenever ColourOFF is not OFF, because the
        /// override runs after the assignment.
        /// </summary>
        public void updateFlashSetOnOff(StateVars sV, SwitchFlash OnFlash, SwitchFlash OffFlash)
        {
            FlashON = OnFlash;
            FlashOFF = OffFlash;
            if (ColourOFF != 0)
            {
                FlashOFF = SwitchFlash.LED_ON;
            }

            StateVarsSwitch SV = (StateVarsSwitch)sV;
            byte[] cmd = new byte[4];
            cmd[0] = (byte)eMsg.SWITCH_DRIVER_LED_SET;
            cmd[1] = (byte)cmd.Length;
            cmd[2] = SwitchNumber;
            if (SV.Data == 1)
                cmd[3] = (byte)(((byte)ColourON << 4) | (byte)FlashON);
            else
                cmd[3] = (byte)(((byte)ColourOFF << 4) | (byte)FlashOFF);

            Parent.CallUsbWriteFunction(BoardID, cmd);
        }
        /// <summary>
        /// Shows the stored colours for the switch's state without changing the colours themselves.
        /// </summary>
        public override void UpdateStatus(StateVars sV)
        {
            StateVarsSwitch SV = (StateVarsSwitch)sV;

            if (ColourOFF != 0)
            {
                FlashOFF = SwitchFlash.LED_ON;
            }
            byte[] cmd = new byte[4];
            cmd[0] = (byte)eMsg.SWITCH_DRIVER_LED_SET;
            cmd[1] = (byte)cmd.Length;
            cmd[2] = SwitchNumber;
            if (SV.Data == 1)
                cmd[3] = (byte)(((byte)ColourON << 4) | (byte)FlashON);
            else
                cmd[3] = (byte)(((byte)ColourOFF << 4) | (byte)FlashOFF);

            Parent.CallUsbWriteFunction(BoardID, cmd);
        }
    }
    //====================================================================================================================
    #endregion

}
