/*
 * Makes a WPF button act as a hardware switch on the centre surface: a mouse press sends a
 * one-byte block holding 1, and a release sends 0. Both handlers fetch the CentreSurfaceDm from
 * MainWindow.ClientThread.SurfaceDM and pass it to ProcessGuiMessage. That method picks a
 * HardwareEventIds value from the button's Name and forwards the block and the id to
 * HardwareEventFunction. The Name set on the control is the only link between a button and the
 * event it raises. Exceptions are logged and not rethrown, so a failed press never propagates out
 * of the input handler.
 */
using Etype_CentreSurface.Properties;
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Etype_CentreSurface
{
    /// <summary>
    /// Routing depends on the control's Name exactly equalling one of the string constants below,
    /// compared with ordinal, case-sensitive ==. A rename on either side makes the button fall
    /// through to the default id 0.
    /// </summary>
    public class EcoWpfButton : System.Windows.Controls.Button
    {
        // Switch processing...
        private const string STR_Back_Button = "Back_Button";
        /// <summary>
        /// Each constant must equal the Name of a button in the surface layout. The pairing with a
        /// HardwareEventIds value lives only in the if-chain of ProcessGuiMessage, so adding a
        /// switch means adding both a constant and a branch there.
        /// </summary>
        private const string STR_Cue_Button = "Cue_Button";
        private const string STR_Down_Button = "Down_Button";
        private const string STR_Last_Button = "Last_Button";
        private const string STR_Menu_Button = "Menu_Button";
        private const string STR_Update_Button = "Update_Button";

        /// <summary>
        /// Numpad0 to Numpad9 map one to one onto HardwareNumpad0 to HardwareNumpad9, and EX1 and
        /// EX2 map onto HardwareNumpadEX1 and HardwareNumpadEX2.
        /// </summary>
        private const string STR_Numpad0 = "Numpad0";
        private const string STR_Numpad1 = "Numpad1";
        private const string STR_Numpad2 = "Numpad2";
        private const string STR_Numpad3 = "Numpad3";
        private const string STR_Numpad4 = "Numpad4";
        private const string STR_Numpad5 = "Numpad5";
        private const string STR_Numpad6 = "Numpad6";
        private const string STR_Numpad7 = "Numpad7";
        private const string STR_Numpad8 = "Numpad8";
        private const string STR_Numpad9 = "Numpad9";
        private const string STR_NumpadEX1 = "NumpadEX1";
        private const string STR_NumpadEX2 = "NumpadEX2";

        /// <summary>
        /// The extra left and bottom switches map to HardwareEventIds members of the same names,
        /// without any Hardware prefix.
        /// </summary>
        private const string STR_ExtraLeft_01 = "ExtraLeft_01";
        private const string STR_ExtraLeft_02 = "ExtraLeft_02";
        private const string STR_ExtraLeft_03 = "ExtraLeft_03";
        private const string STR_ExtraBottom_01 = "ExtraBottom_01";
        private const string STR_ExtraBottom_02 = "ExtraBottom_02";
        private const string STR_ExtraBottom_03 = "ExtraBottom_03";

        /// <summary>
        /// Both this name and Mon_Src_LR below resolve to Hardware_MonitorSourceLR_SW, so either
        /// control name raises the same event.
        /// </summary>
        private const string STR_MonitorSourceLR = "Monitor_Source_LR";

        /// <summary>
        /// These monitor strings differ from their constant names: for example, STR_Monitor_Dim
        /// holds "MonitorDimSw". Search the layout by the string value, not the constant name.
        /// </summary>
        private const string STR_Monitor_Dim = "MonitorDimSw";
        private const string STR_Monitor_On = "MonitorOnSw";
        private const string STR_Mono_Chk = "MonoChkSw";
        private const string STR_Mon_Src_C = "SelectC_Sw";
        private const string STR_Mon_Src_LR = "Mon_Src_LR";

        /// <summary>
        /// MuteGrpSetup and MuteGrp_01 to MuteGrp_08 map to HardwareMuteGrpSetup and
        /// HardwareMuteGrp01 to HardwareMuteGrp08. The ids drop the underscore that the names keep.
        /// </summary>
        private const string STR_MuteGrpSetup = "MuteGrpSetup";
        private const string STR_MuteGrp_01 = "MuteGrp_01";
        private const string STR_MuteGrp_02 = "MuteGrp_02";
        private const string STR_MuteGrp_03 = "MuteGrp_03";
        private const string STR_MuteGrp_04 = "MuteGrp_04";
        private const string STR_MuteGrp_05 = "MuteGrp_05";
        private const string STR_MuteGrp_06 = "MuteGrp_06";
        private const string STR_MuteGrp_07 = "MuteGrp_07";
        private const string STR_MuteGrp_08 = "MuteGrp_08";
        /// <summary>
        /// Next_Button is declared among the monitor constants but is tested with the Store, Menu
        /// and Back group at the top of ProcessGuiMessage. Declaration order has no effect; only
        /// the order of the chain matters.
        /// </summary>
        private const string STR_Next_Button = "Next_Button";
        private const string STR_OffColour = "OffColour";
        private const string STR_OnColour = "OnColour";
        private const string STR_OnSwLCR = "OnSwLCR";
        private const string STR_Phones_On = "PhonesOnSw";
        private const string STR_SelectSwLCR = "SelectSwLCR";
        private const string STR_Solo_Clear = "SoloClearSwitch";
        private const string STR_Store_Button = "Store_Button";
        private const string STR_Up_Button = "Up_Button";
        private const string STR_VcaSetup = "VcaSetup";
        /// <summary>
        /// The string here is "DelaygroupSetup", not the constant's name, and it maps to
        /// HardwareDelayGrpSetup.
        /// </summary>
        private const string STR_DG_Setup = "DelaygroupSetup";
        private const string STR_TalkToBus = "Talk_To_Bus";
        private const string STR_TalkToBuses = "Talk_To_Buses";
        private const string STR_Talkback_On = "Talkback_On";
        private const string STR_Ext_TB_To_Monitor = "Ext_TB_To_Monitor"; // TalkToMonitor
        private const string STR_Ext_TB_To_Phones = "Ext_TB_To_Phones"; // TalkToExtTalkback
        private const string STR_Int_TB_To_Phones = "Int_TB_To_Phones"; // TalkToIntTalkback

        /// <summary>
        /// Mute_All and SIP are the last two branches of the chain, mapping to Hardware_MUTE_ALL_SW
        /// and Hardware_S_I_P_SW.
        /// </summary>
        private const string STR_Mute_All = "Mute_All";
        private const string STR_SIP = "SIP";

        // Switches associated with LoudSpeaker Mute ON/OFF switches.
        private const string STR_MasterSel1 = "MasterSel1";  // HWSW_MASTER_SEL1
        /// <summary>
        /// MasterSel1 to MasterSel4 map to Hardware_MasterSel1 to Hardware_MasterSel4 and are
        /// tested right after the number pad in ProcessGuiMessage.
        /// </summary>
        private const string STR_MasterSel2 = "MasterSel2";
        private const string STR_MasterSel3 = "MasterSel3";
        private const string STR_MasterSel4 = "MasterSel4";


        /// <summary>
        /// This is registered as a dependency property so the colour can be set from XAML, styles
        /// or bindings. When nothing sets it, reads return Gray.
        /// </summary>
        public static readonly DependencyProperty OffColourProperty
               = DependencyProperty.Register("OffColour", typeof(System.Windows.Media.Color),
               typeof(EcoWpfButton), new PropertyMetadata(Colors.Gray));  // Colour to suit old off.
        /// <summary>
        /// Same pattern as OffColourProperty, with a default of White.
        /// </summary>
        public static readonly DependencyProperty OnColourProperty
               = DependencyProperty.Register("OnColour", typeof(System.Windows.Media.Color),
               typeof(EcoWpfButton), new PropertyMetadata(Colors.White));

        /// <summary>
        /// CLR wrapper over OffColourProperty. XAML and bindings write the dependency property
        /// directly and bypass this setter, so any logic added here would not run for them.
        /// </summary>
        public Color OffColour
        {
            get { return (Color)GetValue(OffColourProperty); }
            set
            {
                SetValue(OffColourProperty, value);
            }
        }

        /// <summary>
        /// Wrapper for OnColourProperty; as with OffColour, it should stay limited to GetValue and
        /// SetValue.
        /// </summary>
        public Color OnColour
        {
            get { return (Color)GetValue(OnColourProperty); }
            set
            {
                SetValue(OnColourProperty, value);
            }
        }

        /// <summary>
        /// Press half of the switch: sends a block of {1} for this button's id, then lets Button
        /// run its own mouse-down handling. If anything throws first, the base handler is skipped
        /// for that event and only a log entry remains.
        /// </summary>
        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            if (e != null)
            {
                // Starts at 0, so a Name that matches no constant is forwarded as id 0.
                Galritra.Objects.BaseObject.HardwareEventIds HardwareButtonId = 0;
                try
                {
                    // The surface object is fetched on every press rather than cached. The cast
                    // throws InvalidCastException if SurfaceDM holds another type, and that is
                    // caught and logged below.
                    CentreSurfaceDm sDm = (CentreSurfaceDm)MainWindow.ClientThread.SurfaceDM;
                    // Byte 1 marks the switch as pressed; OnMouseUp sends the matching 0.
                    byte[] DataBlock = new byte[] { 1 };
                    // ---->
                    HardwareButtonId = ProcessGuiMessage(HardwareButtonId, sDm, DataBlock);
                    // < -----
                    // Call the base class implementation
                    base.OnMouseDown(e);
                }
                catch (Exception ex)
                {
                    // Logs the method name, the source line from ExceptionHelper and the full
                    // exception text. The exception is swallowed rather than propagated out of the
                    // handler.
                    Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write(
                        String.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.",
                        MethodBase.GetCurrentMethod().Name, SharedResources.ExceptionHelper.GetExceptionLine(ex),
                        ex.ToString()));
                }
            }
        }

        /// <summary>
        /// Release half: the same path as OnMouseDown, except the block is {0}. A press and release
        /// reach HardwareEventFunction as two calls with the same id, first 1 then 0, provided both
        /// events are delivered to this same control.
        /// </summary>
        protected override void OnMouseUp(MouseButtonEventArgs e)
        {
            if (e != null)
            {
                Galritra.Objects.BaseObject.HardwareEventIds HardwareButtonId = 0;
                try
                {
                    CentreSurfaceDm sDm = (CentreSurfaceDm)MainWindow.ClientThread.SurfaceDM;
                    // Byte 0 marks the switch as released.
                    byte[] DataBlock = new byte[] { 0 };
                    // ---->
                    HardwareButtonId = ProcessGuiMessage(HardwareButtonId, sDm, DataBlock);
                    // < -----
                    // Call the base class implementation
                    base.OnMouseUp(e);
                }
                catch (Exception ex)
                {
                    // Unlike OnMouseDown, this writes only the exception text and uses the
                    // ProcessName setting as the log category. Entries from the two handlers
                    // therefore differ in form.
                    Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write(
                        String.Format("Exception {0}", ex),
                        MelriRa.Properties.ClassSettings.Default.ProcessName);
                }
            }
        }

        /// <summary>
        /// Maps this.Name to a HardwareEventIds value through the else-if chain below, where the
        /// first match wins, then sends DataBlock with that id to sDm.HardwareEventFunction. The
        /// incoming EncoderHardwareID is the fallback: when no branch matches it goes out
        /// unchanged, and both callers pass 0. For example, releasing a button named "SelectC_Sw"
        /// sends Hardware_MonitorSourceC_SW with {0}. Matching is case-sensitive, so "numpad1"
        /// would not match "Numpad1".
        /// </summary>
        private Galritra.Objects.BaseObject.HardwareEventIds ProcessGuiMessage(
            Galritra.Objects.BaseObject.HardwareEventIds EncoderHardwareID, CentreSurfaceDm sDm,
            byte[] DataBlock)
        {
            // Main/Normal Panels*************************************************************
            // Store, Menu, Back, Cue, Last, Next Buttons
            if (this.Name == STR_Store_Button) // "Store_Button"
                EncoderHardwareID = Galritra.Objects.BaseObject.HardwareEventIds.HardwareAutoStore;
            else if (this.Name == STR_Menu_Button) // "Menu_Button"
                EncoderHardwareID = Galritra.Objects.BaseObject.HardwareEventIds.HardwareAutoMenu;
            else if (this.Name == STR_Back_Button) // "Back_Button"
                EncoderHardwareID = Galritra.Objects.BaseObject.HardwareEventIds.HardwareAutoBack;
            else if (this.Name == STR_Cue_Button) // "Cue_Button"
                EncoderHardwareID = Galritra.Objects.BaseObject.HardwareEventIds.HardwareAutoCue;
            else if (this.Name == STR_Last_Button) // "Last_Button"
                EncoderHardwareID = Galritra.Objects.BaseObject.HardwareEventIds.HardwareAutoLast;
            else if (this.Name == STR_Next_Button) // "Next_Button"
                EncoderHardwareID = Galritra.Objects.BaseObject.HardwareEventIds.HardwareAutoNext;
            else if (this.Name == STR_Up_Button) // "Up_Button"
                EncoderHardwareID = Galritra.Objects.BaseObject.HardwareEventIds.HardwareAutoUp;
            else if (this.Name == STR_Down_Button) // "Down_Button"
                EncoderHardwareID = Galritra.Objects.BaseObject.HardwareEventIds.HardwareAutoDown;
            else if (this.Name == STR_Update_Button) // "Update_Button"
                EncoderHardwareID = Galritra.Objects.BaseObject.HardwareEventIds.HardwareUPDATE;

            // NumberPad panel panel.
            else if (this.Name == STR_Numpad0) // "Numpad0"
                EncoderHardwareID = Galritra.Objects.BaseObject.HardwareEventIds.HardwareNumpad0;
            else if (this.Name == STR_Numpad1) // "Numpad1"
                EncoderHardwareID = Galritra.Objects.BaseObject.HardwareEventIds.HardwareNumpad1;
            else if (this.Name == STR_Numpad2) // "Numpad2"
                EncoderHardwareID = Galritra.Objects.BaseObject.HardwareEventIds.HardwareNumpad2;
            else if (this.Name == STR_Numpad3) // "Numpad3"
                EncoderHardwareID = Galritra.Objects.BaseObject.HardwareEventIds.HardwareNumpad3;
            else if (this.Name == STR_Numpad4) // "Numpad4"
                EncoderHardwareID = Galritra.Objects.BaseObject.HardwareEventIds.HardwareNumpad4;
            else if (this.Name == STR_Numpad5) // "Numpad5"
                EncoderHardwareID = Galritra.Objects.BaseObject.HardwareEventIds.HardwareNumpad5;
            else if (this.Name == STR_Numpad6) // "Numpad6"
                EncoderHardwareID = Galritra.Objects.BaseObject.HardwareEventIds.HardwareNumpad6;
            else if (this.Name == STR_Numpad7) // "Numpad7"
                EncoderHardwareID = Galritra.Objects.BaseObject.HardwareEventIds.HardwareNumpad7;
            else if (this.Name == STR_Numpad8) // "Numpad8"
                EncoderHardwareID = Galritra.Objects.BaseObject.HardwareEventIds.HardwareNumpad8;
            else if (this.Name == STR_Numpad9) // "Numpad9"
                EncoderHardwareID = Galritra.Objects.BaseObject.HardwareEventIds.HardwareNumpad9;
            else if (this.Name == STR_NumpadEX1) // "NumpadEX1"
                EncoderHardwareID = Galritra.Objects.BaseObject.HardwareEventIds.HardwareNumpadEX1;
            else if (this.Name == STR_NumpadEX2) // "NumpadEX2"
                EncoderHardwareID = Galritra.Objects.BaseObject.HardwareEventIds.HardwareNumpadEX2;

            // MasterSel1-4 switch.
            else if (this.Name == STR_MasterSel1) // "MasterSel1"
                EncoderHardwareID = Galritra.Objects.BaseObject.HardwareEventIds.Hardware_MasterSel1;
            else if (this.Name == STR_MasterSel2) // "MasterSel2"
                EncoderHardwareID = Galritra.Objects.BaseObject.HardwareEventIds.Hardware_MasterSel2;
            else if (this.Name == STR_MasterSel3) // "MasterSel3"
                EncoderHardwareID = Galritra.Objects.BaseObject.HardwareEventIds.Hardware_MasterSel3;
            else if (this.Name == STR_MasterSel4) // "MasterSel4"
                EncoderHardwareID = Galritra.Objects.BaseObject.HardwareEventIds.Hardware_MasterSel4;


            // Lower 3rd panel Left.
            else if (this.Name == STR_ExtraLeft_01) // "ExtraLeft_01"
                EncoderHardwareID = Galritra.Objects.BaseObject.HardwareEventIds.ExtraLeft_01;
            else if (this.Name == STR_ExtraLeft_02) // "ExtraLeft_02"
                EncoderHardwareID = Galritra.Objects.BaseObject.HardwareEventIds.ExtraLeft_02;
            else if (this.Name == STR_ExtraLeft_03) // "ExtraLeft_03"
                EncoderHardwareID = Galritra.Objects.BaseObject.HardwareEventIds.ExtraLeft_03;

            // Lower 4th panel
            else if (this.Name == STR_ExtraBottom_01) // "ExtraBottom_01"
                EncoderHardwareID = Galritra.Objects.BaseObject.HardwareEventIds.ExtraBottom_01;
            else if (this.Name == STR_ExtraBottom_02) // "ExtraBottom_02"
                EncoderHardwareID = Galritra.Objects.BaseObject.HardwareEventIds.ExtraBottom_02;
            else if (this.Name == STR_ExtraBottom_03) // "ExtraBottom_03"
                EncoderHardwareID = Galritra.Objects.BaseObject.HardwareEventIds.ExtraBottom_03;

            // Mue Group panel switches
            else if (this.Name == STR_MuteGrpSetup) // "MuteGrpSetup"
                EncoderHardwareID = Galritra.Objects.BaseObject.HardwareEventIds.HardwareMuteGrpSetup;
            else if (this.Name == STR_MuteGrp_01) //"MuteGrp_01"
                EncoderHardwareID = Galritra.Objects.BaseObject.HardwareEventIds.HardwareMuteGrp01;
            else if (this.Name == STR_MuteGrp_02) //"MuteGrp_02"
                EncoderHardwareID = Galritra.Objects.BaseObject.HardwareEventIds.HardwareMuteGrp02;
            else if (this.Name == STR_MuteGrp_03) //"MuteGrp_03"
                EncoderHardwareID = Galritra.Objects.BaseObject.HardwareEventIds.HardwareMuteGrp03;
            else if (this.Name == STR_MuteGrp_04) //"MuteGrp_04"
                EncoderHardwareID = Galritra.Objects.BaseObject.HardwareEventIds.HardwareMuteGrp04;
            else if (this.Name == STR_MuteGrp_05) //"MuteGrp_05"
                EncoderHardwareID = Galritra.Objects.BaseObject.HardwareEventIds.HardwareMuteGrp05;
            else if (this.Name == STR_MuteGrp_06) //"MuteGrp_06"
                EncoderHardwareID = Galritra.Objects.BaseObject.HardwareEventIds.HardwareMuteGrp06;
            else if (this.Name == STR_MuteGrp_07) //"MuteGrp_07"
                EncoderHardwareID = Galritra.Objects.BaseObject.HardwareEventIds.HardwareMuteGrp07;
            else if (this.Name == STR_MuteGrp_08) //"MuteGrp_08"
                EncoderHardwareID = Galritra.Objects.BaseObject.HardwareEventIds.HardwareMuteGrp08;


            // VCA panel switches.
            else if (this.Name == STR_VcaSetup) // "VcaSetup"
                EncoderHardwareID = Galritra.Objects.BaseObject.HardwareEventIds.HardwareVcaGrpSetup;
            // DG panel switches.
            else if (this.Name == STR_DG_Setup) // "DelaygroupSetup"
                EncoderHardwareID = Galritra.Objects.BaseObject.HardwareEventIds.HardwareDelayGrpSetup;

            // Monitor & Talkback panel switches.
            else if (this.Name == STR_MonitorSourceLR) //STR_MonitorSourceLR
                EncoderHardwareID = Galritra.Objects.BaseObject.HardwareEventIds.Hardware_MonitorSourceLR_SW;
            else if (this.Name == STR_OnSwLCR) // "OnSwLCR"
                EncoderHardwareID = Galritra.Objects.BaseObject.HardwareEventIds.Hardware_LCR_On_SW;
            else if (this.Name == STR_SelectSwLCR) // "SelectSwLCR"
                EncoderHardwareID = Galritra.Objects.BaseObject.HardwareEventIds.Hardware_LCR_Sel_SW;

            // Monitor & Source LR/C monitoring panel.
            else if (this.Name == STR_Mon_Src_LR) // "Mon_Src_LR"
                EncoderHardwareID = Galritra.Objects.BaseObject.HardwareEventIds.Hardware_MonitorSourceLR_SW;
            else if (this.Name == STR_Mon_Src_C) // "SelectC_Sw"
                EncoderHardwareID = Galritra.Objects.BaseObject.HardwareEventIds.Hardware_MonitorSourceC_SW;
            // Monitoring ON/OFF.
            else if (this.Name == STR_Mono_Chk) // "MonoChkSw"
                EncoderHardwareID = Galritra.Objects.BaseObject.HardwareEventIds.Hardware_MonitorMonoChk_SW;
            else if (this.Name == STR_Phones_On) // "PhonesOnSw"
                EncoderHardwareID = Galritra.Objects.BaseObject.HardwareEventIds.Hardware_PhonesOn_SW;
            else if (this.Name == STR_Monitor_On) // "MonitorOnSw"
                EncoderHardwareID = Galritra.Objects.BaseObject.HardwareEventIds.Hardware_MonitorOn_SW;
            else if (this.Name == STR_Monitor_Dim) // "MonitorDimSw"
                EncoderHardwareID = Galritra.Objects.BaseObject.HardwareEventIds.Hardware_MonitorDim_SW;

            // "SoloClearSwitch"
            else if (this.Name == STR_Solo_Clear)
                EncoderHardwareID = Galritra.Objects.BaseObject.HardwareEventIds.HardwareSoloClear;

            // Talk_To_Bus 
            else if (this.Name == STR_TalkToBus) // "Talk_To_Bus"
                EncoderHardwareID = Galritra.Objects.BaseObject.HardwareEventIds.Hardware_Talk_To_Bus_SW;
            else if (this.Name == STR_TalkToBuses) // "Talk_To_Buses"
                EncoderHardwareID = Galritra.Objects.BaseObject.HardwareEventIds.Hardware_Talk_To_Buses_SW;
            else if (this.Name == STR_Talkback_On) // "Talkback_On"
                EncoderHardwareID = Galritra.Objects.BaseObject.HardwareEventIds.Hardware_Talkback_On_SW;
            else if (this.Name == STR_Ext_TB_To_Monitor) // "Ext_TB_To_Monitor"
                EncoderHardwareID = Galritra.Objects.BaseObject.HardwareEventIds.Hardware_Ext_TB_To_Monitor_SW;
            else if (this.Name == STR_Ext_TB_To_Phones) // "Ext_TB_To_Phones"
                EncoderHardwareID = Galritra.Objects.BaseObject.HardwareEventIds.Hardware_Ext_TB_To_Phones_SW;
            else if (this.Name == STR_Int_TB_To_Phones) // "Int_TB_To_Phones"
                EncoderHardwareID = Galritra.Objects.BaseObject.HardwareEventIds.Hardware_Int_TB_To_Phones_SW;

            else if (this.Name == STR_Mute_All) // STR_Mute_All
                EncoderHardwareID = Galritra.Objects.BaseObject.HardwareEventIds.Hardware_MUTE_ALL_SW;
            else if (this.Name == STR_SIP) // STR_SIP
                EncoderHardwareID = Galritra.Objects.BaseObject.HardwareEventIds.Hardware_S_I_P_SW;

            // Runs for every button, matched or not. A null sDm throws NullReferenceException
            // here, and the calling handler catches it.
            sDm.HardwareEventFunction(DataBlock, EncoderHardwareID);
            // The id is returned only after the hardware call completes. If HardwareEventFunction
            // throws, nothing is returned and the caller's base handler is skipped.
            return EncoderHardwareID;
        }
    }
}
