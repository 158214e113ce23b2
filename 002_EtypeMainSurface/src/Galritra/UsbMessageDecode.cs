/*
 * Decodes one raw USB report from a control-surface board and turns it into hardware events on a
 * DeviceManager. The constructor splits the buffer into a type byte, a length byte and a payload,
 * keeps any bytes that follow as a further message, and sets MessageError when the buffer is
 * malformed. Decode picks a handler by the type character. Each handler walks the payload in
 * fixed-size records, maps board-local numbers through the static lookup tables chosen by the
 * board name, and calls dm.HardwareEventFunction. Handlers consume bytecount, so each instance
 * supports one Decode call, made after MessageError has been checked; the static calibration table
 * and FPGA flag are shared by every instance.
 */
using Galritra.Objects;
using System;
using System.Globalization;
using System.Text;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Microsoft.Win32;

namespace Galritra
{
    /// <summary>
    /// Each instance holds exactly one message taken from a buffer; the IDisposable part only
    /// releases the UsbComms handed to the constructor.
    /// </summary>
    class UsbMessageDecode : IDisposable
    {
        /// <summary>
        /// Format codes for 'd' debug messages, compared with payload byte 0 after a cast to byte,
        /// so STRING_ONLY is 0 and STRING_BUF is 7. The member order fixes the wire values, so
        /// inserting a member shifts every later code.
        /// </summary>
        enum UsbDebugFormat { STRING_ONLY, VAL_ONLY, STRING_VAL, VAL_STRING, STRING_BIN, STRING_BIN16, STRING_BIN8, STRING_BUF };

        /// <summary>
        /// Set when the constructor rejects the buffer: null, shorter than two bytes, a zero type
        /// or length byte, or a copy that threw. Decode does not look at it, so the caller has to.
        /// </summary>
        public bool MessageError;

        /// <summary>
        /// After construction this is the whole message length, type and length bytes included.
        /// Each handler first subtracts 2 to get the payload length and then counts it down as
        /// records are consumed, so after Decode it no longer holds the original length.
        /// </summary>
        private byte bytecount;
        /// <summary>
        /// Payload only, with the type and length bytes removed, so payload byte 0 is message byte
        /// 2. Stays null when the constructor exits early.
        /// </summary>
        private byte[] data;
        /// <summary>
        /// Message type; Decode casts it to char to choose a handler.
        /// </summary>
        private byte header;
        /// <summary>
        /// Kept only so Dispose can release it; no handler in this class calls it.
        /// </summary>
        private UsbComms m_UsbComms;
        /// <summary>
        /// Bytes that follow this message in the same buffer, set only when they start with a
        /// non-zero byte; otherwise null.
        /// </summary>
        private byte[] ReturnData;

        /// <summary>
        /// Maps button numbers from the CDC5 user-defined button boards. The left board indexes
        /// from 0, the right board from the position of CDC5_EncoderHWButton1, which is index 25.
        /// Several ids appear twice, and Array.IndexOf finds only the first copy, so reordering or
        /// inserting entries changes which physical button raises which event.
        /// </summary>
        public static BaseObject.HardwareEventIds[] UserDefButtonArray =
            {BaseObject.HardwareEventIds.CDC5_LCD_Button_1,          //0x320
            BaseObject.HardwareEventIds.CDC5_LCD_Button_2,
            BaseObject.HardwareEventIds.CDC5_LCD_Button_3,
            BaseObject.HardwareEventIds.CDC5_LCD_Button_4,
            BaseObject.HardwareEventIds.CDC5_LCD_Button_5,
            BaseObject.HardwareEventIds.CDC5_LCD_Button_6,
            BaseObject.HardwareEventIds.CDC5_LCD_Button_7,
            BaseObject.HardwareEventIds.CDC5_LCD_Button_8,              //0x327
            BaseObject.HardwareEventIds.CDC5_LCD_Button_9,
            BaseObject.HardwareEventIds.CDC5_LCD_Button_10,
            BaseObject.HardwareEventIds.CDC5_LCD_Button_16,
            BaseObject.HardwareEventIds.CDC5_LCD_Button_15,
            BaseObject.HardwareEventIds.CDC5_AutomationButton,          //0x1FE
            
            BaseObject.HardwareEventIds.CDC5_LCD_Button_25,             //no button
            BaseObject.HardwareEventIds.CDC5_LCD_Button_26,             //no button
            BaseObject.HardwareEventIds.CDC5_LCD_Button_27,             //no button

            BaseObject.HardwareEventIds.CDC5_DisabledUserLayerSelectButton,//0x271

            BaseObject.HardwareEventIds.CDC5_SelectButton1,            //0x1F7        
            BaseObject.HardwareEventIds.CDC5_SelectButton2,
            BaseObject.HardwareEventIds.CDC5_SelectButton3,            //0x1F9

            BaseObject.HardwareEventIds.CDC5_LCD_Button_30,            //0x209

            BaseObject.HardwareEventIds.MixStartButton,
            BaseObject.HardwareEventIds.LCDButton8,
            BaseObject.HardwareEventIds.EncKnobLED17,
            BaseObject.HardwareEventIds.LCDButton9,
           
            BaseObject.HardwareEventIds.CDC5_EncoderHWButton1,         //0x32A
            BaseObject.HardwareEventIds.CDC5_EncoderHWButton2,            
            BaseObject.HardwareEventIds.CDC5_EncoderHWButton3,         //0x32C
            BaseObject.HardwareEventIds.CDC5_LCD_Button_13,

            BaseObject.HardwareEventIds.CDC5_LCD_Button_17,            //0x32E
            BaseObject.HardwareEventIds.CDC5_LCD_Button_18,
            BaseObject.HardwareEventIds.CDC5_LCD_Button_19,
            BaseObject.HardwareEventIds.CDC5_LCD_Button_20,         
            BaseObject.HardwareEventIds.CDC5_LCD_Button_21,         //0x332
            BaseObject.HardwareEventIds.CDC5_LCD_Button_22,
            BaseObject.HardwareEventIds.CDC5_LCD_Button_23,
            BaseObject.HardwareEventIds.CDC5_LCD_Button_24,
            BaseObject.HardwareEventIds.CDC5_LCD_Button_11,

            BaseObject.HardwareEventIds.CDC5_LCD_Button_28,            //no button
            BaseObject.HardwareEventIds.CDC5_LCD_Button_29,            //no button
            BaseObject.HardwareEventIds.CDC5_LCD_Button_14,            //no button

            BaseObject.HardwareEventIds.CDC5_EncoderButton1,
            BaseObject.HardwareEventIds.CDC5_EncoderButton2,
                
            BaseObject.HardwareEventIds.CDC5_LCD_Button_1,            
            BaseObject.HardwareEventIds.CDC5_LCD_Button_2,
            BaseObject.HardwareEventIds.CDC5_LCD_Button_3,
            BaseObject.HardwareEventIds.CDC5_LCD_Button_4,
            BaseObject.HardwareEventIds.CDC5_LCD_Button_5,
            BaseObject.HardwareEventIds.CDC5_LCD_Button_6,
            BaseObject.HardwareEventIds.CDC5_LCD_Button_7,
            
            BaseObject.HardwareEventIds.CDC5_LCD_Button_8,
            BaseObject.HardwareEventIds.CDC5_LCD_Button_9,
            BaseObject.HardwareEventIds.CDC5_LCD_Button_10,
            BaseObject.HardwareEventIds.CDC5_LCD_Button_11,
            BaseObject.HardwareEventIds.CDC5_LCD_Button_12,
            BaseObject.HardwareEventIds.CDC5_LCD_Button_13,
            BaseObject.HardwareEventIds.CDC5_LCD_Button_14,
            BaseObject.HardwareEventIds.CDC5_LCD_Button_15,
            BaseObject.HardwareEventIds.CDC5_LCD_Button_16,
            
            BaseObject.HardwareEventIds.CDC5_LCD_Button_17,
            BaseObject.HardwareEventIds.CDC5_LCD_Button_24,
            BaseObject.HardwareEventIds.CDC5_LCD_Button_23,
            BaseObject.HardwareEventIds.CDC5_LCD_Button_22,

            BaseObject.HardwareEventIds.CDC5_SelectButton1R,
            BaseObject.HardwareEventIds.CDC5_SelectButton2R,
            BaseObject.HardwareEventIds.CDC5_SelectButton3R,
        // Remaining hardware assigned to simulated HW button presses
            BaseObject.HardwareEventIds.DebugA,
            BaseObject.HardwareEventIds.DebugB,
            BaseObject.HardwareEventIds.DebugC,             
            BaseObject.HardwareEventIds.DebugD,
            BaseObject.HardwareEventIds.DebugE,
            BaseObject.HardwareEventIds.DebugF,
            BaseObject.HardwareEventIds.DebugG,
            BaseObject.HardwareEventIds.DebugH,
            BaseObject.HardwareEventIds.DebugJ,
            BaseObject.HardwareEventIds.DebugK,
            BaseObject.HardwareEventIds.DebugL,
            BaseObject.HardwareEventIds.DebugM,
            BaseObject.HardwareEventIds.DebugN,
            BaseObject.HardwareEventIds.DebugO,
            BaseObject.HardwareEventIds.DebugP,
            BaseObject.HardwareEventIds.DebugQ,
            BaseObject.HardwareEventIds.DebugR,
            BaseObject.HardwareEventIds.DebugS,
            BaseObject.HardwareEventIds.DebugT,
            BaseObject.HardwareEventIds.DebugU,
            BaseObject.HardwareEventIds.DebugV,
            BaseObject.HardwareEventIds.DebugW,
            BaseObject.HardwareEventIds.DebugX,
            BaseObject.HardwareEventIds.DebugY,
            BaseObject.HardwareEventIds.DebugZ,
            };

        /// <summary>
        /// Used by EncoderEventFunction only for the right CDC5 user-defined board: encoder number
        /// n raises entry n, and a number past the 28 entries is logged instead.
        /// </summary>
        public static BaseObject.HardwareEventIds[] UserDefEncoderArray =
    {   BaseObject.HardwareEventIds.CDC5_EncoderKnob1,              //0x55
        BaseObject.HardwareEventIds.CDC5_EncoderKnob2,              
        BaseObject.HardwareEventIds.CDC5_EncoderKnob3,      
        BaseObject.HardwareEventIds.CDC5_EncoderKnob4,      
        BaseObject.HardwareEventIds.CDC5_EncoderKnob5,      
        BaseObject.HardwareEventIds.CDC5_EncoderKnob6,     
        BaseObject.HardwareEventIds.CDC5_EncoderKnob7,      
        BaseObject.HardwareEventIds.CDC5_EncoderKnob8,      
        BaseObject.HardwareEventIds.CDC5_EncoderKnob9,      
        BaseObject.HardwareEventIds.CDC5_EncoderKnob10,     
        BaseObject.HardwareEventIds.CDC5_EncoderKnob11,     
        BaseObject.HardwareEventIds.CDC5_EncoderKnob12,     
        BaseObject.HardwareEventIds.CDC5_EncoderKnob13,     
        BaseObject.HardwareEventIds.CDC5_EncoderKnob14,     
        BaseObject.HardwareEventIds.CDC5_EncoderKnob15,     
        BaseObject.HardwareEventIds.CDC5_EncoderKnob16,     
        
        BaseObject.HardwareEventIds.CDC5_EncoderKnob17,     
        BaseObject.HardwareEventIds.CDC5_EncoderKnob18,     
        BaseObject.HardwareEventIds.CDC5_EncoderKnob19,     
        BaseObject.HardwareEventIds.CDC5_EncoderKnob20,     
        BaseObject.HardwareEventIds.CDC5_EncoderKnob21,     
        BaseObject.HardwareEventIds.CDC5_EncoderKnob22,     
        BaseObject.HardwareEventIds.CDC5_EncoderKnob23,     
        BaseObject.HardwareEventIds.CDC5_EncoderKnob24,
        BaseObject.HardwareEventIds.CDC5_EncoderKnob25,
        BaseObject.HardwareEventIds.CDC5_EncoderKnob26,
        BaseObject.HardwareEventIds.CDC5_EncoderKnob27,
        BaseObject.HardwareEventIds.CDC5_EncoderKnob28 };   


        /// <summary>
        /// Alternates select buttons and touch-sense keys, so even indices are select buttons and
        /// odd indices touch keys. The left fader board uses indices 0 to 15 (strips 1 to 8) and
        /// the right board adds 16 to reach strips 9 to 16; for example right-board button 3
        /// becomes index 19, CDC6_TouchSenseKey10.
        /// </summary>
        public static BaseObject.HardwareEventIds[] ButtonArray =
            {BaseObject.HardwareEventIds.CDC6_SelectButton1, BaseObject.HardwareEventIds.CDC6_TouchSenseKey1, 
             BaseObject.HardwareEventIds.CDC6_SelectButton2, BaseObject.HardwareEventIds.CDC6_TouchSenseKey2,
             BaseObject.HardwareEventIds.CDC6_SelectButton3, BaseObject.HardwareEventIds.CDC6_TouchSenseKey3,
             BaseObject.HardwareEventIds.CDC6_SelectButton4, BaseObject.HardwareEventIds.CDC6_TouchSenseKey4,
             BaseObject.HardwareEventIds.CDC6_SelectButton5, BaseObject.HardwareEventIds.CDC6_TouchSenseKey5,
             BaseObject.HardwareEventIds.CDC6_SelectButton6, BaseObject.HardwareEventIds.CDC6_TouchSenseKey6,
             BaseObject.HardwareEventIds.CDC6_SelectButton7, BaseObject.HardwareEventIds.CDC6_TouchSenseKey7,
             BaseObject.HardwareEventIds.CDC6_SelectButton8, BaseObject.HardwareEventIds.CDC6_TouchSenseKey8,
             BaseObject.HardwareEventIds.CDC6_SelectButton9, BaseObject.HardwareEventIds.CDC6_TouchSenseKey9,
             BaseObject.HardwareEventIds.CDC6_SelectButton10,BaseObject.HardwareEventIds.CDC6_TouchSenseKey10,
             BaseObject.HardwareEventIds.CDC6_SelectButton11,BaseObject.HardwareEventIds.CDC6_TouchSenseKey11,
             BaseObject.HardwareEventIds.CDC6_SelectButton12,BaseObject.HardwareEventIds.CDC6_TouchSenseKey12,
             BaseObject.HardwareEventIds.CDC6_SelectButton13,BaseObject.HardwareEventIds.CDC6_TouchSenseKey13,
             BaseObject.HardwareEventIds.CDC6_SelectButton14,BaseObject.HardwareEventIds.CDC6_TouchSenseKey14,
             BaseObject.HardwareEventIds.CDC6_SelectButton15,BaseObject.HardwareEventIds.CDC6_TouchSenseKey15,
             BaseObject.HardwareEventIds.CDC6_SelectButton16,BaseObject.HardwareEventIds.CDC6_TouchSenseKey16};
        /// <summary>
        /// Lookup for 'b' messages from the central control surface board, indexed directly by the
        /// button number.
        /// </summary>
        public static BaseObject.HardwareEventIds[] CentreButtonArray =
            {BaseObject.HardwareEventIds.GoFwdButton,BaseObject.HardwareEventIds.GoRevButton,BaseObject.HardwareEventIds.StopButton,
             BaseObject.HardwareEventIds.PauseButton,BaseObject.HardwareEventIds.CueButton, BaseObject.HardwareEventIds.MarkInButton,
             BaseObject.HardwareEventIds.MarkOutButton,BaseObject.HardwareEventIds.MemsButton,BaseObject.HardwareEventIds.HistoryButton,
             BaseObject.HardwareEventIds.InterruptButton,BaseObject.HardwareEventIds.MessageButton,BaseObject.HardwareEventIds.RecButton,
             BaseObject.HardwareEventIds.IsoMic1Button,BaseObject.HardwareEventIds.IsoMic2Button,BaseObject.HardwareEventIds.IsoMic3Button,BaseObject.HardwareEventIds.IsoMic4Button,
             BaseObject.HardwareEventIds.SpeedSnBypassLamp,
             BaseObject.HardwareEventIds.SpeedSnLeftButton,BaseObject.HardwareEventIds.SpeedSnRightButton,BaseObject.HardwareEventIds.CueToEndButton,BaseObject.HardwareEventIds.StartStopButton,
             BaseObject.HardwareEventIds.SpotMixButton,BaseObject.HardwareEventIds.MixStopButton,
             BaseObject.HardwareEventIds.CueFromKeypadButton,BaseObject.HardwareEventIds.DuckButton,BaseObject.HardwareEventIds.MixStartButton,BaseObject.HardwareEventIds.PlusButton,
             BaseObject.HardwareEventIds.KeyNoButton,BaseObject.HardwareEventIds.KeyYesButton,
             BaseObject.HardwareEventIds.SystemButton1,BaseObject.HardwareEventIds.SystemButton2,BaseObject.HardwareEventIds.SystemButton3,
             BaseObject.HardwareEventIds.SystemButton4,BaseObject.HardwareEventIds.SystemButton5,BaseObject.HardwareEventIds.SystemButton6};
        /// <summary>
        /// Four entries used for 'f' messages from the master fader board, indexed directly by the
        /// fader number.
        /// </summary>
        public static BaseObject.HardwareEventIds[] CentreFaderPotArray =
            {BaseObject.HardwareEventIds.TransportKnob,BaseObject.HardwareEventIds.EqKnob,BaseObject.HardwareEventIds.PanKnob,BaseObject.HardwareEventIds.LEDTimer};
        /// <summary>
        /// Lookup for 'b' messages from the master fader board, indexed directly by the button
        /// number.
        /// </summary>
        public static BaseObject.HardwareEventIds[] CentreFaderButtonArray =
            {BaseObject.HardwareEventIds.ParButtonLeft,BaseObject.HardwareEventIds.ParButtonRight,BaseObject.HardwareEventIds.EqButtonLeft,BaseObject.HardwareEventIds.EqButtonRight,
             BaseObject.HardwareEventIds.PanButtonLeft,BaseObject.HardwareEventIds.PanButtonRight,BaseObject.HardwareEventIds.TransButtonLeft,BaseObject.HardwareEventIds.TransButtonRight,
             BaseObject.HardwareEventIds.LocateButton,BaseObject.HardwareEventIds.AutoBypassButton,BaseObject.HardwareEventIds.SelTypeButtonLeft,BaseObject.HardwareEventIds.UnitButton,
             BaseObject.HardwareEventIds.SelTypeButtonRight,BaseObject.HardwareEventIds.UnitButtonValueMark,BaseObject.HardwareEventIds.UnitButtonMinSec,BaseObject.HardwareEventIds.UnitButtonFrames            };

        /// <summary>
        /// Used for 'e' messages from every board except the right user-defined board, indexed by
        /// the encoder number in each record.
        /// </summary>
        public static BaseObject.HardwareEventIds[] EncoderArray =
            {   BaseObject.HardwareEventIds.EncLCDButton1,      BaseObject.HardwareEventIds.EncLCDButton2,      BaseObject.HardwareEventIds.EncLCDButton3,          BaseObject.HardwareEventIds.EncLCDButton4,
             BaseObject.HardwareEventIds.EncLCDButton5,      BaseObject.HardwareEventIds.EncLCDButton6,      BaseObject.HardwareEventIds.EncLCDButton7,          BaseObject.HardwareEventIds.EncLCDButton8,
             BaseObject.HardwareEventIds.EncSelButton1,      BaseObject.HardwareEventIds.EncSelButton2,      BaseObject.HardwareEventIds.EncSelButton3,          BaseObject.HardwareEventIds.EncSelButton4,
             BaseObject.HardwareEventIds.Encoder1,           BaseObject.HardwareEventIds.Encoder2,           BaseObject.HardwareEventIds.Encoder3,               
             BaseObject.HardwareEventIds.Encoder4,           BaseObject.HardwareEventIds.CueInMoniterSwitch, BaseObject.HardwareEventIds.CueOutMoniterSwitch,    BaseObject.HardwareEventIds.TransMonGainKnob,
             BaseObject.HardwareEventIds.ProcGainKnob,       BaseObject.HardwareEventIds.ProcOnButton,       BaseObject.HardwareEventIds.EncBargraphPressButton,
             BaseObject.HardwareEventIds.Encoder5,           BaseObject.HardwareEventIds.Encoder6,           BaseObject.HardwareEventIds.Encoder7,               BaseObject.HardwareEventIds.Encoder8,
             BaseObject.HardwareEventIds.Encoder9,           BaseObject.HardwareEventIds.Encoder10 };
        /// <summary>
        /// Lookup for 'b' messages from the layer surface board. The knob LED ids run in descending
        /// order from index 29 to index 48, so the entry position decides which button number maps
        /// to which id, not the number in the id's name.
        /// </summary>
        public static BaseObject.HardwareEventIds[] EncoderButtonArray =
            {    BaseObject.HardwareEventIds.EncKnobLED17,                       BaseObject.HardwareEventIds.LCDButton1,        BaseObject.HardwareEventIds.LCDButton2,     BaseObject.HardwareEventIds.LCDButton3,
             BaseObject.HardwareEventIds.LCDButton4,        BaseObject.HardwareEventIds.LCDButton5,         BaseObject.HardwareEventIds.LCDButton6,    BaseObject.HardwareEventIds.LCDButton7,
             BaseObject.HardwareEventIds.LCDButton8,        BaseObject.HardwareEventIds.LCDButton9,         BaseObject.HardwareEventIds.LCDButton10,    BaseObject.HardwareEventIds.LCDButton11,
             BaseObject.HardwareEventIds.LCDButton12,       BaseObject.HardwareEventIds.LCDButton13,        BaseObject.HardwareEventIds.LCDButton14,    BaseObject.HardwareEventIds.LCDButton15,
             BaseObject.HardwareEventIds.LCDButton16,       BaseObject.HardwareEventIds.LCDButton17,        BaseObject.HardwareEventIds.LCDButton18,    BaseObject.HardwareEventIds.LCDButton19,
             BaseObject.HardwareEventIds.LCDButton20,       BaseObject.HardwareEventIds.LCDButton21,        BaseObject.HardwareEventIds.LCDButton22,    BaseObject.HardwareEventIds.LCDButton23,
             BaseObject.HardwareEventIds.LCDButton24,       BaseObject.HardwareEventIds.SelButton1,         BaseObject.HardwareEventIds.SelButton2,     BaseObject.HardwareEventIds.SelButton3,
             BaseObject.HardwareEventIds.SelButton4,        BaseObject.HardwareEventIds.EncKnobLED37,       BaseObject.HardwareEventIds.EncKnobLED36,     BaseObject.HardwareEventIds.EncKnobLED35,
             BaseObject.HardwareEventIds.EncKnobLED34,       BaseObject.HardwareEventIds.EncKnobLED33,      BaseObject.HardwareEventIds.EncKnobLED32,     BaseObject.HardwareEventIds.EncKnobLED31,
             BaseObject.HardwareEventIds.EncKnobLED30,      BaseObject.HardwareEventIds.EncKnobLED29,       BaseObject.HardwareEventIds.EncKnobLED28,       BaseObject.HardwareEventIds.EncKnobLED27,
             BaseObject.HardwareEventIds.EncKnobLED26,      BaseObject.HardwareEventIds.EncKnobLED25,       BaseObject.HardwareEventIds.EncKnobLED24,       BaseObject.HardwareEventIds.EncKnobLED23,
             BaseObject.HardwareEventIds.EncKnobLED22,      BaseObject.HardwareEventIds.EncKnobLED21,       BaseObject.HardwareEventIds.EncKnobLED20,       BaseObject.HardwareEventIds.EncKnobLED19,
             BaseObject.HardwareEventIds.EncKnobLED18,      BaseObject.HardwareEventIds.EncLEDButton18,     BaseObject.HardwareEventIds.EncLEDButton19,     BaseObject.HardwareEventIds.EncLEDButton20,
             BaseObject.HardwareEventIds.EncLEDButton21,     BaseObject.HardwareEventIds.EncLEDButton22,     BaseObject.HardwareEventIds.EncLEDButton23,     BaseObject.HardwareEventIds.EncLEDButton24,
             BaseObject.HardwareEventIds.EncKnobLED25Hard,     BaseObject.HardwareEventIds.EncLEDButton25,     BaseObject.HardwareEventIds.EncKnobLED28Hard,     BaseObject.HardwareEventIds.EncLEDButton17,
             BaseObject.HardwareEventIds.EncLEDButton16,     BaseObject.HardwareEventIds.EncLEDButton15,     BaseObject.HardwareEventIds.EncLEDButton14,     BaseObject.HardwareEventIds.EncLEDButton13 };  


        /// <summary>
        /// In 'f' messages the left fader board's faders 0 to 7 map to indices 0 to 7, and the
        /// right board's 0 to 7 map to indices 8 to 15.
        /// </summary>
        public static BaseObject.HardwareEventIds[] FaderArray =
        {   BaseObject.HardwareEventIds.AnalogFader1,
            BaseObject.HardwareEventIds.AnalogFader2,
            BaseObject.HardwareEventIds.AnalogFader3,
            BaseObject.HardwareEventIds.AnalogFader4,
            BaseObject.HardwareEventIds.AnalogFader5,
            BaseObject.HardwareEventIds.AnalogFader6,
            BaseObject.HardwareEventIds.AnalogFader7,
            BaseObject.HardwareEventIds.AnalogFader8,
            BaseObject.HardwareEventIds.AnalogFader9,
            BaseObject.HardwareEventIds.AnalogFader10,
            BaseObject.HardwareEventIds.AnalogFader11,
            BaseObject.HardwareEventIds.AnalogFader12,
            BaseObject.HardwareEventIds.AnalogFader13,
            BaseObject.HardwareEventIds.AnalogFader14,
            BaseObject.HardwareEventIds.AnalogFader15,
            BaseObject.HardwareEventIds.AnalogFader16 };

        /// <summary>
        /// Sixteen fader key ids, FaderKey1 at index 0 through FaderKey16 at index 15.
        /// </summary>
        public static BaseObject.HardwareEventIds[] TouchArray =
        {   BaseObject.HardwareEventIds.FaderKey1,
            BaseObject.HardwareEventIds.FaderKey2,
            BaseObject.HardwareEventIds.FaderKey3,
            BaseObject.HardwareEventIds.FaderKey4,
            BaseObject.HardwareEventIds.FaderKey5,
            BaseObject.HardwareEventIds.FaderKey6,
            BaseObject.HardwareEventIds.FaderKey7,
            BaseObject.HardwareEventIds.FaderKey8,
            BaseObject.HardwareEventIds.FaderKey9,
            BaseObject.HardwareEventIds.FaderKey10,
            BaseObject.HardwareEventIds.FaderKey11,
            BaseObject.HardwareEventIds.FaderKey12,
            BaseObject.HardwareEventIds.FaderKey13,
            BaseObject.HardwareEventIds.FaderKey14,
            BaseObject.HardwareEventIds.FaderKey15,
            BaseObject.HardwareEventIds.FaderKey16 };



        /// <summary>
        /// Static, so every decoder shares it. A slot stays null until a 'c' message with an 'f'
        /// sub-record for that fader arrives. The left and master boards write slots 0 to 7 and the
        /// right board writes 8 to 15, so a master-board record replaces the left-board entry for
        /// the same number.
        /// </summary>
        public static UsbComms.FaderCalibrationTable[] FaderCalibrationArray = new UsbComms.FaderCalibrationTable[16];

        /// <summary>
        /// Static flag written by 'c' messages with a 'p' sub-record: false when the next byte is
        /// 0, true for any other value.
        /// </summary>
        public static bool FpgaProgramReady = false;


        #region DataEvents
        /// <summary>
        /// Raw access to the length counter, whose meaning changes over the object's life: the
        /// whole message length after construction, then counted down during Decode. The handlers
        /// assume it matches Data's length, so set the two together.
        /// </summary>
        public byte Bytecount
        {
            get { return bytecount; }
            set { bytecount = value; }
        }

        public byte[] Data
        {
            get { return data; }
            set { data = value; }
        }

        public byte Header
        {
            get { return header; }
            set { header = value; }
        }
        #endregion

        /// <summary>
        /// Disposes the UsbComms object given to the constructor, so the caller cannot keep using
        /// that object after disposing the decoder. Clearing the field makes a second Dispose do
        /// nothing.
        /// </summary>
        public void Dispose()
        {
            if (m_UsbComms != null)
            {
                m_UsbComms.Dispose();
                m_UsbComms = null;
            }
        }


        /// <summary>
        /// Bounds of the encoder-count movement bands used by CheckSpeed: band i runs from
        /// SpeedBand[i] to SpeedBand[i+1] inclusive and yields SpeedControl[i].
        /// </summary>
        private short[] SpeedBand = { 0, 5, 15, 25, 50 };
        /// <summary>
        /// Step multiplier per band, larger for smaller movement: 0 to 5 gives 4, 6 to 15 gives 3,
        /// 16 to 25 gives 2, and 26 to 50 gives 1. Adjacent bands share their edges and the first
        /// match wins, so a movement of exactly 5 gives 4.
        /// </summary>
        private short[] SpeedControl = { 4, 3, 2, 1, 1 };


        /// <summary>
        /// Splits a buffer laid out as type byte, length byte, payload, where the length byte
        /// counts the whole message including those two bytes. Example: {'f', 5, 3, 0x10, 0x02,
        /// 'f', ...} gives header 'f', payload {3, 0x10, 0x02}, bytecount 5, and the tail starting
        /// at the second 'f' as ReturnData.
        /// </summary>
        public UsbMessageDecode(byte[] message, UsbComms UsbComms)
        {
            // Stored before any check, so Dispose releases it even when the message is rejected.
            m_UsbComms = UsbComms;
            // Message Needs to be more than 2bytes long
            if (message == null)
            {
                MessageError = true;
                return;
            }
            else if (message.Length < 2)
            {
                MessageError = true;
                return;
            }
            //Filter "empty" messages
            else if (message.Length >= 2 && (message[0] == 0x00 || message[1] == 0x00))
            {
                MessageError = true;
                return;
            }


            header = message[0];
            // The subtraction is done on a byte, so a length byte of 1 wraps to 255. The copy
            // below then throws unless the buffer holds at least 257 bytes, and the catch marks
            // the message as an error. A length byte larger than the buffer fails the same way.
            bytecount = (byte)(message[1] - 2); //strip off header and bytecount

            try
            {
                // The payload array is sized from the length byte, not from the buffer, so padding
                // after the message never enters data.
                data = new byte[bytecount];
                Array.Copy(message, 2, data, 0, bytecount);
            }
            catch (Exception ex)
            {
                MessageError = true;
                Logger.Write(string.Format(ex.ToString()), MelriRa.Properties.ClassSettings.Default.ProcessName);
                return;
            }

            // Handlers depend on this: each begins by subtracting 2 again to get back to the
            // payload length.
            bytecount += 2;// adjust back for original number of bytes in message

            //Split for the remainder of the write buffer - if any
            if (bytecount < 63)
            {
                // Only messages shorter than 63 bytes look for a tail. The tail starts right after
                // this message, at message[bytecount], and is kept only when that byte is
                // non-zero, so zero padding after the message yields no ReturnData.
                try
                {
                    if (bytecount < message.Length && message[bytecount] != 0)
                    {
                        ReturnData = new byte[message.Length - bytecount];
                        Array.Copy(message, bytecount, ReturnData, 0, message.Length - bytecount);
                    }
                }
                catch (Exception ex)
                {
                    MessageError = true;
                    Logger.Write(string.Format(ex.ToString()), MelriRa.Properties.ClassSettings.Default.ProcessName);
                    return;
                }
            }

            // Reached only when the header, payload and any tail were taken without an exception.
            MessageError = false;
            return;
        }

        /// <summary>
        /// USB message
        /// </summary>
        /// <param name="dm"></param>
        /// <param name="BoardName"></param>
        private void DecodeExtracted_Msg_b(DeviceManager dm, string BoardName)
        {
            // Button messages: the payload is pairs of (button number, state byte). The board name
            // picks the lookup table and offset, and each pair raises one HardwareEventFunction
            // call carrying the one-byte state. Example: payload {3, 1, 4, 0} from the left fader
            // board raises ButtonArray[3] (CDC6_TouchSenseKey2) with {1}, then ButtonArray[4]
            // (CDC6_SelectButton3) with {0}. An odd payload length is logged and no pair is read.
            bytecount -= 2;
            //if the number of bytes is not even what is the last byte??
            if (bytecount % 2 == 0)
            {
                int counter = 0;
                // One single-byte buffer is refilled for every pair and passed to each call.
                byte[] datatosend = new byte[1];

                while (bytecount >= 2)
                {
                    try
                    {
                        // Guards the two reads below. With an even payload length the while
                        // condition already keeps counter inside the payload, so this branch logs
                        // only when Data and Bytecount were set to disagree.
                        if (counter < data.Length - 1)
                        {
                            int ButtonNum = data[counter++];
                            datatosend[0] = data[counter++];

                            // String == compares contents. A board name that matches none of the
                            // branches consumes its pairs without raising any event.
                            if (BoardName == BaseObject.CDC6424LeftFaderSurfaceUsbThreadString)
                            {
                                if (ButtonNum < ButtonArray.Length)
                                {
                                    Console.WriteLine("Left Fader Board HardwareEventFunction {0}", ButtonNum);
                                    dm.HardwareEventFunction(datatosend, ButtonArray[ButtonNum]);
                                }
                                else Logger.Write(string.Format("Invalid Button Number {0} {1}", ButtonNum, BoardName));
                            }
                            else if (BoardName == BaseObject.CDC6424RightFaderSurfaceUsbThreadString)
                            {
                                // Right fader board numbers are shifted by 16 into the second half
                                // of ButtonArray. A number that lands past the end is dropped
                                // without a log entry.
                                if (ButtonNum + 16 < ButtonArray.Length)
                                {
                                    Console.WriteLine("Right Fader Board HardwareEventFunction {0}", ButtonNum);
                                    dm.HardwareEventFunction(datatosend, ButtonArray[ButtonNum + 16]);
                                }
                            }
                            else if (BoardName == BaseObject.CDC5UserDefinedButtonsLeftSurfaceUsbThreadString)
                            {
                                if (ButtonNum < UserDefButtonArray.Length)
                                {
                                    Console.WriteLine("Left User Layer Board HardwareEventFunction {0}", ButtonNum);
                                    dm.HardwareEventFunction(datatosend, UserDefButtonArray[ButtonNum]);
                                }
                                else
                                { Logger.Write(string.Format("Invalid Button Number {0} {1}", ButtonNum, BoardName)); }
                            }
                            else if (BoardName == BaseObject.CDC5UserDefinedButtonsRightSurfaceUsbThreadString)
                            {
                                // This first test uses MaxUserDefButtons as the bound. The event
                                // itself is looked up from index xx, the first position of
                                // CDC5_EncoderHWButton1. Example: right-board button 4 gives index
                                // 25 + 4 = 29, CDC5_LCD_Button_17.
                                if (ButtonNum + BaseObject.MaxUserDefButtons < UserDefButtonArray.Length)
                                {
                                    Console.WriteLine("Right User Layer Board HardwareEventFunction {0}", ButtonNum);
                                    //abnormal handling!!!!  right user layer and right fader layer start at same value!

                                    int xx = Array.IndexOf(UserDefButtonArray, BaseObject.HardwareEventIds.CDC5_EncoderHWButton1);

                                    // Bounds the index that is actually used, which the test above
                                    // does not cover.
                                    if (ButtonNum + xx < UserDefButtonArray.Length)
                                    {
                                        dm.HardwareEventFunction(datatosend, UserDefButtonArray[ButtonNum + xx]);
                                    }
                                    else
                                    {
                                        Logger.Write(string.Format("Invalid Button Number {0} {1}", ButtonNum, BoardName));
                                    }
                                }
                                else
                                { Logger.Write(string.Format("Invalid Button Number {0} {1}", ButtonNum, BoardName)); }
                            }
                            else if (BoardName == BaseObject.CDC6424MasterFaderSurfaceUsbThreadString)
                            {
                                if (ButtonNum < CentreFaderButtonArray.Length)
                                {
                                    Console.WriteLine("Master Board HardwareEventFunction {0}", ButtonNum);
                                    dm.HardwareEventFunction(datatosend, CentreFaderButtonArray[ButtonNum]);
                                }
                                else Logger.Write(string.Format("Invalid Button Number {0} {1}", ButtonNum, BoardName));
                            }
                            else if (BoardName == BaseObject.CDC6424ControlSurfaceUsbThreadString)
                            {
                                if (ButtonNum < CentreButtonArray.Length)
                                {
                                    dm.HardwareEventFunction(datatosend, CentreButtonArray[ButtonNum]);
                                    Console.WriteLine("CentralLayer Board HardwareEventFunction {0}", ButtonNum);
                                }
                                else Logger.Write(string.Format("Invalid Button Number {0} {1}", ButtonNum, BoardName));
                            }

                            else if (BoardName == BaseObject.CDC6424LayerSurfaceUsbThreadString)
                            {
                                if (ButtonNum < EncoderButtonArray.Length)
                                {
                                    dm.HardwareEventFunction(datatosend, EncoderButtonArray[ButtonNum]);
                                    Console.WriteLine("Encoder Board HardwareEventFunction {0}", ButtonNum);
                                }
                                else Logger.Write(string.Format("Invalid Button Number {0} {1}", ButtonNum, BoardName));
                            }
                        }
                        else
                        {
                            // Reached only when the pair would start at or beyond the last payload
                            // byte.
                            Logger.Write(string.Format("Message Type b Error"));
                        }

                    }
                    catch (Exception ex)
                    { Logger.Write(string.Format(ex.ToString()), MelriRa.Properties.ClassSettings.Default.ProcessName); BaseObject.dumpStack(); }

                    // The step by 2 sits outside the try, so a pair that throws still moves the
                    // loop on instead of repeating.
                    bytecount -= 2;
                }

            }
            else
            { Logger.Write(string.Format("Message Type b Error odd bytes")); }

        }

        /// <summary>
        /// USB hwinfo
        /// </summary>
        /// <param name="dm"></param>
        /// <param name="BoardName"></param>
        private void DecodeExtracted_Msg_c(DeviceManager dm, string BoardName)
        {
            // Hardware-info messages: payload byte 0 is a sub-type character, and the bytes after
            // it are read according to that character. An unrecognized character does nothing.
            // Each sub-type adjusts bytecount on its own, but bytecount is zeroed after the switch
            // in every case.
            bytecount -= 2;
            int counter = 0;

            try
            {
                // The cast to char compares the raw byte with ASCII letters, so sub-type 'i' is
                // byte 0x69.
                switch ((char)data[counter++])
                {
                    case 'b':
                        // Sub-type 'b' carries three bytes that are stepped over.
                        counter += 3;
                        bytecount -= 3;
                        break;


                    case 'i':
                        byte[] databytes = new byte[2];

                        databytes[0] = data[counter++];
                        databytes[1] = data[counter++];

                        // Payload bytes 1 and 2 go to dm.ReceiveUSBMessage in a new two-byte array
                        // for each message.
                        dm.ReceiveUSBMessage(databytes);
                        counter++;
                        bytecount -= 4;
                        break;

                    case 'p':
                        // Only zero clears the flag; any non-zero byte sets it.
                        if (data[counter] == 0)
                            FpgaProgramReady = false;
                        else
                            FpgaProgramReady = true;

                        counter++;
                        bytecount--;
                        break;

                    case 'v':
                        bytecount--;
                        // The text starts at payload byte 1 and runs to the end of the payload,
                        // bytecount having just dropped by one for the sub-type byte. Newlines
                        // become spaces so the board's report lands on one log line.
                        string strx = Encoding.ASCII.GetString(data, 1, bytecount);
                        strx = strx.Replace("\n", " ");
                        string stry = "::: USB Board Found ::: [";
                        stry += strx;
                        stry += "]";
                        Logger.Write(stry);
                        break;

                    case 'w':
                        // Payload byte 1 gives the number of characters that follow, read as
                        // five-character records. A record containing "T1", "T2" or "T3" sets the
                        // board label and a part string chosen by characters 3 and 4 ("05", "02"
                        // or anything else). A record containing "V1", "V2" or "V3" appends
                        // "Version " and characters 2 and 3, then stores the result under that
                        // label.
                        int howmany = data[counter++];
                        bytecount--;

                        try
                        {
                            char[] databytess = new char[10];
                            string strxx;

                            // Opens HKCU\CDC_Hardware for writing, creating it when it does not
                            // exist yet.
                            RegistryKey hw = Registry.CurrentUser.OpenSubKey("CDC_Hardware", true);
                            if (hw == null)
                                hw = Registry.CurrentUser.CreateSubKey("CDC_Hardware");

                            string stri = "";
                            string BoardType = "";
                            // A version record has to follow its type record, because it appends
                            // to stri and writes under BoardType, and both are set by the type
                            // record. Example: howmany 10 with records "T1:05" then "V1123" writes
                            // "PCB190165 Version 12" under "Local I/O Board 1".
                            do
                            {

                                databytess[0] = (char)data[counter++];
                                databytess[1] = (char)data[counter++];
                                databytess[2] = (char)data[counter++];
                                databytess[3] = (char)data[counter++];
                                databytess[4] = (char)data[counter++];
                                strxx = new string(databytess);
                                // Only five of the ten characters are filled; the substring keeps
                                // those five and drops the unset ones.
                                strxx = strxx.Substring(0, 5);

                                if (strxx.Contains("T1"))
                                {
                                    BoardType = "Local I/O Board 1";
                                    if (strxx.Substring(3, 2) == "05")
                                        stri = "PCB190165 ";
                                    else if (strxx.Substring(3, 2) == "02")
                                        stri = "PCB190166 ";
                                    else
                                        stri = "Invalid type ";
                                }
                                else if (strxx.Contains("V1"))
                                {
                                    stri += "Version ";
                                    stri += strxx.Substring(2, 2);
                                    // SetValue stores a string value named after the board label,
                                    // so a later report for the same board replaces the earlier
                                    // one.
                                    hw.SetValue(BoardType, stri);
                                }

                                if (strxx.Contains("T2"))
                                {
                                    BoardType = "Local I/O Board 2";
                                    if (strxx.Substring(3, 2) == "05")
                                        stri = "PCB190165 ";
                                    else if (strxx.Substring(3, 2) == "02")
                                        stri = "PCB190166 ";
                                    else
                                        stri = "Invalid type ";
                                }
                                else if (strxx.Contains("V2"))
                                {
                                    stri += "Version ";
                                    stri += strxx.Substring(2, 2);
                                    hw.SetValue(BoardType, stri);
                                }

                                if (strxx.Contains("T3"))
                                {
                                    BoardType = "Local I/O Board 3";
                                    if (strxx.Substring(3, 2) == "05")
                                        stri = "PCB190165 ";
                                    else if (strxx.Substring(3, 2) == "02")
                                        stri = "PCB190166 ";
                                    else
                                        stri = "Invalid type ";
                                }
                                else if (strxx.Contains("V3"))
                                {
                                    stri += "Version ";
                                    stri += strxx.Substring(2, 2);
                                    hw.SetValue(BoardType, stri);
                                }

                                // howmany drops by 5 per record and the loop stops only at exactly
                                // zero. Reads past the payload throw, and the catch below logs
                                // them and ends the sub-record.
                                howmany -= 5;//five chars
                                Console.Write("{0}", strxx);
                            } while (howmany != 0);
                        }
                        catch (Exception ex)
                        {
                            Logger.Write(string.Format("ERROR! USB gave invalid Version Number: {0}", ex));
                        }
                        break;

                    case 'f':
                        byte[] fdata = new byte[4];
                        float[] FV = new float[2];

                        // Calibration: after the sub-type byte the payload holds five-byte records
                        // of fader number, then two little-endian 16-bit values stored as floats
                        // in FV. Example: {1, 0x10, 0x00, 0xF0, 0x0F} gives fader 1 with FV {16,
                        // 4080}. The loop takes whole records only, so fewer than five leftover
                        // bytes are ignored.
                        bytecount--;


                        while (bytecount >= 5)
                        {
                            try
                            {
                                int FaderNum = data[counter++];

                                //from here convert the calibration data from the board in 4 bytes and report back

                                fdata[0] = data[counter++];
                                fdata[1] = data[counter++];
                                fdata[2] = data[counter++];
                                fdata[3] = data[counter++];

                                // The low byte comes first on the wire, so the second byte of each
                                // pair is shifted up by 8.
                                FV[0] = ((fdata[1] << 8) | fdata[0]);
                                FV[1] = ((fdata[3] << 8) | fdata[2]);

                                // Valid fader numbers are 0 to 7 on each board. The board name
                                // then chooses the slot: the left and master boards use the number
                                // as is, the right board adds 8.
                                if (FaderNum < 8 && FaderNum >= 0)
                                {
                                    if (BoardName == BaseObject.CDC6424LeftFaderSurfaceUsbThreadString)
                                    {
                                        // A new table replaces whatever the slot held; it is
                                        // loaded with the fader number and values before
                                        // SetupCalibration runs against the DeviceManager.
                                        FaderCalibrationArray[FaderNum] = new UsbComms.FaderCalibrationTable();
                                        FaderCalibrationArray[FaderNum].SetCalibData(FaderNum, FV);
                                        FaderCalibrationArray[FaderNum].SetupCalibration(dm, FaderNum);
                                    }
                                    else if (BoardName == BaseObject.CDC6424RightFaderSurfaceUsbThreadString)
                                    {
                                        FaderCalibrationArray[FaderNum + 8] = new UsbComms.FaderCalibrationTable();
                                        FaderCalibrationArray[FaderNum + 8].SetCalibData(FaderNum + 8, FV);
                                        FaderCalibrationArray[FaderNum + 8].SetupCalibration(dm, FaderNum + 8);
                                    }
                                    else if (BoardName == BaseObject.CDC6424MasterFaderSurfaceUsbThreadString)
                                    {
                                        FaderCalibrationArray[FaderNum] = new UsbComms.FaderCalibrationTable();
                                        FaderCalibrationArray[FaderNum].SetCalibData(FaderNum, FV);
                                        FaderCalibrationArray[FaderNum].SetupCalibration(dm, FaderNum);
                                    }
                                }
                                else
                                {
                                    Logger.Write(string.Format("ERROR! USB gave invalid Fader Number: {0}",
                                        FaderNum), MelriRa.Properties.ClassSettings.Default.ProcessName);
                                }
                            }
                            catch (Exception ex)
                            { Logger.Write(string.Format(ex.ToString()), MelriRa.Properties.ClassSettings.Default.ProcessName); BaseObject.dumpStack(); }
                            // Kept outside the try, so a record that throws still advances the
                            // loop.
                            bytecount -= 5; //5 byes
                        }
                        break;

                }

                // Zeroed after every sub-type, so bytes beyond the first sub-record are not
                // decoded.
                bytecount = 0;


            }
            catch (Exception ex)
            {
                Logger.Write(string.Format(ex.ToString()), MelriRa.Properties.ClassSettings.Default.ProcessName);
                BaseObject.dumpStack();
            }
        }


        /// <summary>
        /// USB debug print
        /// </summary>
        /// <param name="dm"></param>
        /// <param name="BoardName"></param>
        private void DecodeExtracted_Msg_d(DeviceManager dm, string BoardName)
        {

            // Debug text messages: payload byte 0 is a UsbDebugFormat code, the next bytes hold
            // values, and text fills the rest of the payload after those value bytes. Output goes
            // only to the console, prefixed with the board name; nothing is sent to the
            // DeviceManager.
            int counter = 0; //local counter for multiple messages

            bytecount -= 2; //message type and byte count + last byte zero
            try
            {
                //Data[count] pointer to print type, count after that for
                // the rest of the message (all the same now, but we may add...)

                switch (data[counter++])
                {

                    case (byte)UsbDebugFormat.STRING_ONLY:
                        // The whole payload is decoded, so the format byte itself (0) is part of
                        // the printed string.
                        Console.WriteLine("{0}-> {1}", BoardName, Encoding.ASCII.GetString(data));
                        break;

                    case (byte)UsbDebugFormat.VAL_ONLY:
                        // Bytes 1 to 4, least significant first: {0x01, 0x02, 0x00, 0x00} prints
                        // 513.
                        int tempval1 = data[counter++];
                        tempval1 |= data[counter++] << 8;
                        tempval1 |= data[counter++] << 16;
                        tempval1 |= data[counter++] << 24;

                        Console.WriteLine("{0}-> {1}", BoardName, tempval1);
                        break;

                    case (byte)UsbDebugFormat.STRING_VAL:
                        // Bytes 1 to 4, most significant first: {0x00, 0x00, 0x02, 0x01} gives
                        // 513. The text starts at byte 5.
                        int tempval2 = data[counter++] << 24;
                        tempval2 |= data[counter++] << 16;
                        tempval2 |= data[counter++] << 8;
                        tempval2 |= data[counter++];

                        Console.WriteLine("{0}-> {1} = {2}", BoardName,
                            Encoding.ASCII.GetString(data, 5, bytecount - 5), tempval2);
                        break;

                    case (byte)UsbDebugFormat.VAL_STRING:
                        // Same little-endian value as VAL_ONLY, followed by the text from byte 5.
                        int tempval3 = data[counter++];
                        tempval3 |= data[counter++] << 8;
                        tempval3 |= data[counter++] << 16;
                        tempval3 |= data[counter++] << 24;

                        Console.WriteLine("{0}-> {1} {2}", BoardName, tempval3,
                            Encoding.ASCII.GetString(data, 5, bytecount - 5));
                        break;

                    case (byte)UsbDebugFormat.STRING_BIN:
                        // Convert.ToString(b, 2) drops leading zeros, so each byte is left-padded
                        // to eight digits and then split with a space after the fourth: 5 gives
                        // "101", then "00000101", then "0000 0101". For these ASCII digits
                        // LengthInTextElements equals the character count. The printed line shows
                        // the board name and the text from byte 5.
                        StringInfo s1 = new StringInfo();

                        string[] temp0 = new string[4];
                        for (int i = 0; i < 4; i++)
                        {
                            temp0[i] = Convert.ToString(data[counter++], 2);
                            s1.String = temp0[i];
                            while (s1.LengthInTextElements < 8)
                            {
                                temp0[i] = temp0[i].Insert(0, "0");
                                s1.String = temp0[i];
                            }
                            temp0[i] = temp0[i].Insert(4, " ");
                        }
                        Console.WriteLine("{0} {1}", BoardName,
                            Encoding.ASCII.GetString(data, 5, bytecount - 5));

                        break;

                    // Two value bytes, padded and split the same way, with the text starting at
                    // byte 3.
                    case (byte)UsbDebugFormat.STRING_BIN16:
                        StringInfo s2 = new StringInfo();

                        string[] temp2 = new string[2];
                        for (int i = 0; i < 2; i++)
                        {
                            temp2[i] = Convert.ToString(data[counter++], 2);
                            s2.String = temp2[i];
                            while (s2.LengthInTextElements < 8)
                            {
                                temp2[i] = temp2[i].Insert(0, "0");
                                s2.String = temp2[i];
                            }
                            temp2[i] = temp2[i].Insert(4, " ");
                        }
                        Console.WriteLine("{0}-> {1} = {2} {3}", BoardName,
                            Encoding.ASCII.GetString(data, 3, bytecount - 3), temp2[0], temp2[1]);

                        break;

                    // One value byte, with the text starting at byte 2; 0xA5 prints as "1010
                    // 0101".
                    case (byte)UsbDebugFormat.STRING_BIN8:
                        StringInfo s3 = new StringInfo();

                        string temp1 = Convert.ToString(data[counter++], 2);
                        s3.String = temp1;
                        while (s3.LengthInTextElements < 8)
                        {
                            temp1 = temp1.Insert(0, "0");
                            s3.String = temp1;
                        }
                        temp1 = temp1.Insert(4, " ");

                        Console.WriteLine("{0}-> {1} = {2}", BoardName,
                            Encoding.ASCII.GetString(data, 2, bytecount - 2), temp1);
                        break;

                    case (byte)UsbDebugFormat.STRING_BUF:
                        string temp3 = string.Empty;

                        // Byte 1 gives the count n of raw bytes that follow. They are printed in
                        // lowercase hex with "0x" and no zero padding, and the text starts at byte
                        // n + 2. Example: n = 2 with 0x0A and 0xFF gives "0xa 0xff ".
                        byte databytes = data[counter++];

                        for (int i = 0; i < databytes; i++)
                        {
                            temp3 += "0x";
                            temp3 += Convert.ToString(data[counter++], 16);
                            temp3 += " ";
                        }
                        Console.WriteLine("{0}-> {1} = {2}", BoardName,
                            Encoding.ASCII.GetString(data, databytes + 2, (bytecount - (databytes + 2))), temp3);

                        break;

                    // Unknown codes are printed like STRING_ONLY.
                    default:
                        Console.WriteLine("{0}-> {1}", BoardName, Encoding.ASCII.GetString(data));
                        break;
                }

                // One debug record fills the whole payload, so nothing is left to decode.
                bytecount = 0;
            }
            catch (Exception ex)
            {
                Logger.Write(string.Format(ex.ToString()), MelriRa.Properties.ClassSettings.Default.ProcessName);
                BaseObject.dumpStack();
            }

        }




        /// <summary>
        /// USB encoder
        /// </summary>
        /// <param name="dm"></param>
        /// <param name="BoardName"></param>
        private void DecodeExtracted_Msg_e(DeviceManager dm, string BoardName, long EncoderCount, long LastEncoderCount)
        {
            // Encoder messages: the payload is pairs of (encoder number, signed step). CheckSpeed
            // gets the same two counts for every pair, so all pairs in one message share one speed
            // factor. An odd payload length is logged and no pair is read.
            bytecount -= 2; //subtract the message type, message length
            //if the number of bytes is not even what is the last byte??

            if (bytecount % 2 == 0)
            {

                int counter = 0;    //local counter for multiple messages 
                byte[] encoderdata = new byte[2];

                while (bytecount >= 2)
                {
                    try
                    {
                        if (counter < data.Length)
                        {
                            int EncoderNumber = data[counter++];

                            // The encoder number and the step byte are each checked before they
                            // are read. EncoderEventFunction reads the step at counter and returns
                            // the index after it, which becomes the start of the next pair.
                            if (counter < data.Length)
                            {

                                Console.WriteLine("encoder count last {0} now {1} difference = {2}", LastEncoderCount, EncoderCount, EncoderCount - LastEncoderCount);

                                counter = EncoderEventFunction(dm, BoardName, counter, encoderdata, EncoderNumber, CheckSpeed(LastEncoderCount, EncoderCount));
                            }
                            else
                            {
                                Logger.Write(string.Format("Message Type c Error"));
                            }

                        }
                        else
                        {
                            Logger.Write(string.Format("Message Type c Error"));
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.Write(string.Format(ex.ToString()), MelriRa.Properties.ClassSettings.Default.ProcessName);
                        BaseObject.dumpStack();
                    }
                    // Kept outside the try, so a pair that throws still advances the loop.
                    bytecount -= 2;
                }
                LastEncoderCount = EncoderCount;

            }
            else
            { Logger.Write(string.Format("Message Type c Error odd bytes")); }

        }

        /// <summary>
        /// Returns the multiplier of the first band that contains newencoder minus oldencoder.
        /// Examples: 3 gives 4, 10 gives 3, 40 gives 1. A negative movement, or one above 50,
        /// matches no band and returns 1.
        /// </summary>
        private short CheckSpeed(long oldencoder, long newencoder)
        {

            long movement = newencoder - oldencoder;
            for (int index = 0; index < SpeedBand.Length - 1; index++)
            {
                if ((movement >= SpeedBand[index]) && (movement <= SpeedBand[index + 1]))
                {
                    return SpeedControl[index];

                }
            }
            return 1;
        }

        /// <summary>
        /// Reads the step at data[count] as a signed byte, multiplies it by speed, and sends the
        /// 16-bit result low byte first in encoderdata. Example: step 0xFE (-2) with speed 3 gives
        /// -6, sent as {0xFA, 0xFF}. The largest product, -128 × 4, still fits a short. Returns
        /// count moved past the step byte.
        /// </summary>
        private int EncoderEventFunction(DeviceManager dm, string BoardName, int count, byte[] encoderdata, int EncoderNumber, short speed)
        {
            short result;
            sbyte EncoderMove;

            //From here we should have eighter a normal encoder or a user defined encoder message
            //The number must be translated in to seperate hardware id:s (one for each encoder)
            //make an array and then use the number we got to send it out to the DM

            EncoderMove = (sbyte)data[count++];

            result = (short)(EncoderMove * speed);

            // result is widened to int with its sign, so masking 0xff00 and shifting by 8 gives
            // the high byte, 0xFF for any negative value from -256 to -1.
            encoderdata[0] = (byte)((result) & 0xff);
            encoderdata[1] = (byte)((result & 0xff00) >> 8);

            // Only the right user-defined board uses the user encoder table; every other board
            // name goes to EncoderArray.
            if (BoardName == BaseObject.CDC5UserDefinedButtonsRightSurfaceUsbThreadString)
            {
                if (EncoderNumber < UserDefEncoderArray.Length)
                    dm.HardwareEventFunction(encoderdata, UserDefEncoderArray[EncoderNumber]);
                else
                    Logger.Write(string.Format("Message Type c Error UserDefEncoderArray EncoderNumber"));

            }
            else
            {
                if (EncoderNumber < EncoderArray.Length)
                    dm.HardwareEventFunction(encoderdata, EncoderArray[EncoderNumber]);
                else
                    Logger.Write(string.Format("Message Type c Error EncoderArray EncoderNumber"));
            }

            return count;

        }





        /// <summary>
        /// USB fader
        /// </summary>
        /// <param name="dm"></param>
        /// <param name="BoardName"></param>
        private void DecodeExtracted_Msg_f(DeviceManager dm, string BoardName)
        {
            // Fader messages: the payload is triples of (fader number, low byte, high byte), and
            // the two value bytes are passed on unchanged, low byte first. Example: {2, 0x34,
            // 0x12} from the right fader board raises FaderArray[10] with the value 0x1234 (4660).
            bytecount -= 2;
            int counter = 0;
            // The same two-byte buffer is refilled for every triple.
            byte[] fdata = new byte[2];

            // There is no divisibility check here, unlike 'b' and 'e': when the payload length is
            // not a multiple of 3, the one or two leftover bytes fail the loop condition and are
            // ignored.
            while (bytecount >= 3)
            {
                try
                {
                    // Makes sure both value bytes exist before they are read; a shorter remainder
                    // is logged.
                    if (counter < data.Length - 2)
                    {
                        int FaderNum = data[counter++];

                        fdata[0] = data[counter++];
                        fdata[1] = data[counter++];

                        int FaderValue = ((fdata[1] << 8) | fdata[0]);

                        // Numbers 0 to 7 are accepted. The board name then chooses FaderArray at
                        // the same index (left), FaderArray at index + 8 (right) or
                        // CentreFaderPotArray (master).
                        if (FaderNum < 8 && FaderNum >= 0)
                        {
                            if (BoardName == BaseObject.CDC6424LeftFaderSurfaceUsbThreadString)
                            {
                                dm.HardwareEventFunction(fdata, FaderArray[FaderNum]);
                            }
                            else if (BoardName == BaseObject.CDC6424RightFaderSurfaceUsbThreadString)
                            {
                                dm.HardwareEventFunction(fdata, FaderArray[FaderNum + 8]);
                            }
                            else if (BoardName == BaseObject.CDC6424MasterFaderSurfaceUsbThreadString)
                            {
                                dm.HardwareEventFunction(fdata, CentreFaderPotArray[FaderNum]);
                            }
                        }
                        else
                        {
                            Logger.Write(string.Format("ERROR! USB gave invalid Fader Number: {0}", FaderNum), MelriRa.Properties.ClassSettings.Default.ProcessName);
                        }
                    }
                    else
                    {
                        Logger.Write(string.Format("Message Type f Error odd bytes"));
                    }
                }
                catch (Exception ex)
                {
                    Logger.Write(string.Format(ex.ToString()), MelriRa.Properties.ClassSettings.Default.ProcessName);
                    BaseObject.dumpStack();
                }

                bytecount -= 3; // '3 is 2 byte fader + 1 byte ident

            }

        }

        /// <summary>
        /// USB power
        /// </summary>
        /// <param name="dm"></param>
        /// <param name="BoardName"></param>
        private void DecodeExtracted_Msg_p(DeviceManager dm, string BoardName)
        {
            // Power messages, acted on only from the power control board. The loop runs once per
            // payload byte, and every pass tests data[0]. The value 1 raises the battery-power
            // event with the whole payload; the value 2 runs the Windows shutdown command with "/r
            // /t 0", which restarts the machine at once.
            bytecount -= 2;
            while (bytecount >= 1)
            {
                if ((data[0] == 1) && (BoardName == BaseObject.PowerControlSurfaceUsbThreadString))
                {
                    dm.HardwareEventFunction(data, BaseObject.HardwareEventIds.PowerControlSurfaceBatteryPowerOn051);
                }
                else if ((data[0] == 2) && (BoardName == BaseObject.PowerControlSurfaceUsbThreadString))
                {
                    System.Diagnostics.Process.Start("shutdown", "/r /t 0"); // Temp fix for hardware (no reset button).
                }
                bytecount--;
            }
        }

        private void DecodeExtracted_Msg_t(DeviceManager dm, string BoardName)
        {
            // Reads touch pairs (fader number, state byte) and logs each fader number outside 0 to
            // 7. An odd payload length skips the loop.
            bytecount -= 2;
            if (bytecount % 2 == 0)
            {

                int counter = 0;    //local counter for multiple messages 
                byte[] datatosend = new byte[1];

                while (bytecount >= 2)
                {
                    try
                    {
                        if (counter < data.Length - 2)
                        {
                            int FaderNumber = data[counter++];
                            datatosend[0] = data[counter++];

                            if (FaderNumber >= 8 || FaderNumber < 0)
                            {
                                Logger.Write(string.Format("ERROR! USB gave invalid Fader Number: {0}", FaderNumber), MelriRa.Properties.ClassSettings.Default.ProcessName);
                            }

                        }
                        else
                        {
                            Logger.Write(string.Format("Message Type t Error bytes"));
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.Write(string.Format(ex.ToString()), MelriRa.Properties.ClassSettings.Default.ProcessName);
                        BaseObject.dumpStack();
                    }
                    // Kept outside the try, so a pair that throws still advances the loop.
                    bytecount -= 2;
                }

            }
        }


        /// <summary>
        /// USB version
        /// </summary>
        /// <param name="dm"></param>
        /// <param name="BoardName"></param>
        private void DecodeExtracted_Msg_v(DeviceManager dm, string BoardName)
        {
            // Scans the payload from the start for the first 's', 't' or 'v', raises the matching
            // short-press, long-press or init-OK event with the whole payload, and stops. Other
            // characters are skipped one at a time. Example: payload {'x', 't'} raises the
            // long-press event on the second pass.
            int counter = 0; //local counter for multiple messages
            bytecount -= 2;
            while (bytecount >= 1)
            {
                if (counter < data.Length)
                {
                    switch ((char)data[counter++])
                    {
                        case 's'://short button pressed
                            dm.HardwareEventFunction(data, BaseObject.HardwareEventIds.PowerControlSurfaceShortButtonPressed051);
                            // Zeroing bytecount before returning leaves no count for anything
                            // after the matched character.
                            bytecount = 0;
                            return;

                        case 't'://long button pressed
                            dm.HardwareEventFunction(data, BaseObject.HardwareEventIds.PowerControlSurfaceLongButtonPressed051);
                            bytecount = 0;
                            return;

                        case 'v':// board init ok
                            dm.HardwareEventFunction(data, BaseObject.HardwareEventIds.PowerControlSurfaceInitOK051);
                            bytecount = 0;
                            return;
                    }
                }
                bytecount--;
            }
        }

        /// <summary>
        /// USB send error (watchdog, no response, communication error)
        /// </summary>
        /// <param name="dm"></param>
        /// <param name="BoardName"></param>
        private void DecodeExtracted_msg_x(DeviceManager dm, string BoardName)
        {
            // we don't actually do anything - we've lost the comms with the board
            bytecount = 0;
            try
            {
                // Payload byte 0 is the error code. 0x2A gets the watchdog reset log line, and any
                // other value is logged with its number and the board name. An empty payload makes
                // data[0] throw, and the catch logs that.
                if (data[0] == 0x2A)
                {
                    Logger.Write(string.Format("<><><><><><>< Board {0} RESET After WatchDog timout", BoardName));
                }
                else
                {
                    Logger.Write(string.Format("USB ERROR {0} : {1}", data[0], BoardName));
                }
            }
            catch (Exception ex)
            {
                Logger.Write(string.Format(ex.ToString()), MelriRa.Properties.ClassSettings.Default.ProcessName);
            }
        }

        /// <summary>
        /// Unknown USB message
        /// </summary>
        /// <param name="dm"></param>
        /// <param name="boardName"></param>
        /// <param name="ipHeader"></param>
        private void DecodeExtracted_msg_unknown(DeviceManager dm, string boardName, byte ipHeader)
        {
            Logger.Write(string.Format("Unknown USB msg from {0}", boardName));
            // The rest of the message is discarded; only the board name goes into the log.
            bytecount = 0;
        }


        /// <summary>
        /// Dispatches on the type byte read by the constructor, and only 'e' receives the two
        /// encoder counts. Each handler consumes bytecount, so call Decode once per instance. Check
        /// MessageError first: on a rejected buffer data is null, and handlers that index it
        /// outside a try block, such as 'p' and 'v', throw to the caller.
        /// </summary>
        public void Decode(DeviceManager dm, string BoardName, long EncoderCount, long LastEncoderCount)
        {
            switch ((char)header)
            {
                case 'b':
                    DecodeExtracted_Msg_b(dm, BoardName);
                    break;
                case 'c':
                    DecodeExtracted_Msg_c(dm, BoardName);
                    break;
                case 'd':
                    DecodeExtracted_Msg_d(dm, BoardName);
                    break;
                case 'e':
                    DecodeExtracted_Msg_e(dm, BoardName, EncoderCount, LastEncoderCount);
                    break;
                case 'f':
                    DecodeExtracted_Msg_f(dm, BoardName);
                    break;
                case 'p':
                    DecodeExtracted_Msg_p(dm, BoardName);
                    break;
                case 't':
                    DecodeExtracted_Msg_t(dm, BoardName);
                    break;
                case 'v':
                    DecodeExtracted_Msg_v(dm, BoardName);

                    break;
                case 'x':
                    DecodeExtracted_msg_x(dm, BoardName);
                    break;

                default:
                    DecodeExtracted_msg_unknown(dm, BoardName, header);
                    break;
            }
        }

        /// <summary>
        /// Returns the bytes that follow this message, or null when there are none. Pass them to a
        /// new UsbMessageDecode to decode the next message.
        /// </summary>
        public byte[] SplitMessage()
        {
            return ReturnData;
        }
    }
}
