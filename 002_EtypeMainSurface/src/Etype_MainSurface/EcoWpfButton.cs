/*
 * Turns presses and releases of named WPF buttons into hardware events for the surface data model,
 * so each on-screen button behaves like a physical switch. On mouse down and on mouse up, the
 * handler reads the MainSurfaceDm from MainWindow.ClientThread.SurfaceDM. It picks a
 * BaseObject.HardwareEventIds value by comparing the button's Name against a fixed list of
 * strings, then calls HardwareEventFunction with the Tag text, a one-byte value and that id. The
 * byte is 1 on press and 0 on release, so one click gives the data model two calls with the same
 * id and different values. Any exception during that work is written to the Enterprise Library log
 * and swallowed, and the base handler runs afterwards either way.
 */
using System;
using Galritra;
using Galritra.Objects;
using System.Windows.Controls;
using System.Windows.Input;
using Etype_MainSurface;
using System.Windows;
// The Enterprise Library Logging
using Microsoft.Practices.EnterpriseLibrary.Logging;

namespace Etype_MainSurface
{
    /// <summary>
    /// Each instance needs a Name found in the lists below and a non-null Tag: the Name chooses the
    /// event id, and the Tag text is passed on unchanged as the first argument. The class holds no
    /// fields, so any switch state lives in the data model, not here. The press list and the
    /// release list must be kept in step. A name present in only one of them would send its own id
    /// on one edge and the enum value 0 on the other.
    /// </summary>
    public class EcoWpfButton : Button
    {
        /// <summary>
        /// On Mouse DOWN - Define the button Output properties
        /// </summary>
        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            // Press handler. myHardwareEvent starts at the enum value 0, and that is the value
            // sent when the Name matches none of the strings below. The HardwareEventFunction call
            // runs whether or not a match was found. The data-model cast, the comparisons and the
            // Tag read all sit inside the try. A wrong data-model type or a missing Tag is
            // therefore logged rather than thrown out of the WPF input handler.
            BaseObject.HardwareEventIds myHardwareEvent = 0;

            // create Dm
            try
            {
                // The data model is looked up again on every press instead of being cached, so it
                // follows whatever object ClientThread holds at that moment. If that object is not
                // a MainSurfaceDm, the cast throws InvalidCastException, the catch below logs it,
                // and no event is sent for this press.
                MainSurfaceDm dm1 = (MainSurfaceDm)MainWindow.ClientThread.SurfaceDM;

                // A one-element array holding 1 marks the switch as pressed. OnMouseUp sends the
                // same id with 0, so for one click the data model receives
                // HardwareEventFunction(tag, {1}, id) followed by HardwareEventFunction(tag, {0},
                // id). A fresh array is allocated on every call.
                byte[] buttonValue = new byte[] { 1 };

                //.. define the button output event
                if (this.Name == "OnSw01")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareOnEventID_1; }
                // The comparisons are separate if statements, not an else-if chain, so every one
                // of them is evaluated on each press even after a match. Because the names are
                // distinct, at most one can match, and the result equals that of a chain. C#
                // string equality is ordinal and case-sensitive, so "onsw02" matches nothing and
                // falls through to the value 0.
                if (this.Name == "OnSw02")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareOnEventID_2; }
                if (this.Name == "OnSw03")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareOnEventID_3; }
                if (this.Name == "OnSw04")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareOnEventID_4; }
                if (this.Name == "OnSw05")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareOnEventID_5; }
                if (this.Name == "OnSw06")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareOnEventID_6; }
                if (this.Name == "OnSw07")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareOnEventID_7; }
                if (this.Name == "OnSw08")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareOnEventID_8; }
                // The sixteen OnSw names map one to one onto HardwareOnEventID_1 through _16 by
                // their two-digit suffix. For example, "OnSw09" gives HardwareOnEventID_9: the
                // leading zero is part of the Name but not of the enum member.
                if (this.Name == "OnSw09")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareOnEventID_9; }
                if (this.Name == "OnSw10")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareOnEventID_10; }
                if (this.Name == "OnSw11")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareOnEventID_11; }
                if (this.Name == "OnSw12")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareOnEventID_12; }
                if (this.Name == "OnSw13")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareOnEventID_13; }
                if (this.Name == "OnSw14")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareOnEventID_14; }
                if (this.Name == "OnSw15")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareOnEventID_15; }
                if (this.Name == "OnSw16")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareOnEventID_16; }

                // SelectSw01 to SelectSw16 follow the same suffix rule onto
                // HardwareSelectEventID_1 to _16. A single number n therefore links OnSwn,
                // SelectSwn and SoloSwn to the nth member of each id family.
                if (this.Name == "SelectSw01")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareSelectEventID_1; }
                if (this.Name == "SelectSw02")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareSelectEventID_2; }
                if (this.Name == "SelectSw03")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareSelectEventID_3; }
                if (this.Name == "SelectSw04")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareSelectEventID_4; }
                if (this.Name == "SelectSw05")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareSelectEventID_5; }
                if (this.Name == "SelectSw06")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareSelectEventID_6; }
                if (this.Name == "SelectSw07")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareSelectEventID_7; }
                if (this.Name == "SelectSw08")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareSelectEventID_8; }
                if (this.Name == "SelectSw09")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareSelectEventID_9; }
                if (this.Name == "SelectSw10")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareSelectEventID_10; }
                if (this.Name == "SelectSw11")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareSelectEventID_11; }
                if (this.Name == "SelectSw12")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareSelectEventID_12; }
                if (this.Name == "SelectSw13")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareSelectEventID_13; }
                if (this.Name == "SelectSw14")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareSelectEventID_14; }
                if (this.Name == "SelectSw15")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareSelectEventID_15; }
                if (this.Name == "SelectSw16")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareSelectEventID_16; }

                // SoloSw01 to SoloSw16 map onto HardwareSoloEventID_1 to _16 in the same way.
                // SoloClrbtn, further down, sends HardwareSoloClear, which is a separate id and
                // not one of these sixteen.
                if (this.Name == "SoloSw01")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareSoloEventID_1; }
                if (this.Name == "SoloSw02")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareSoloEventID_2; }
                if (this.Name == "SoloSw03")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareSoloEventID_3; }
                if (this.Name == "SoloSw04")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareSoloEventID_4; }
                if (this.Name == "SoloSw05")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareSoloEventID_5; }
                if (this.Name == "SoloSw06")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareSoloEventID_6; }
                if (this.Name == "SoloSw07")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareSoloEventID_7; }
                if (this.Name == "SoloSw08")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareSoloEventID_8; }
                if (this.Name == "SoloSw09")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareSoloEventID_9; }
                if (this.Name == "SoloSw10")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareSoloEventID_10; }
                if (this.Name == "SoloSw11")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareSoloEventID_11; }
                if (this.Name == "SoloSw12")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareSoloEventID_12; }
                if (this.Name == "SoloSw13")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareSoloEventID_13; }
                if (this.Name == "SoloSw14")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareSoloEventID_14; }
                if (this.Name == "SoloSw15")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareSoloEventID_15; }
                if (this.Name == "SoloSw16")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareSoloEventID_16; }

                // The eight input-layer names carry their number range in both the Name and the
                // enum member. For example, "IpLayer33_48" gives HardwareIpLayer33_48. The ranges
                // step by 16, from 1_16 up to 113_128.
                if (this.Name == "IpLayer1_16")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareIpLayer1_16; }
                if (this.Name == "IpLayer17_32")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareIpLayer17_32; }
                if (this.Name == "IpLayer33_48")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareIpLayer33_48; }
                if (this.Name == "IpLayer49_64")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareIpLayer49_64; }
                if (this.Name == "IpLayer65_80")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareIpLayer65_80; }
                if (this.Name == "IpLayer81_96")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareIpLayer81_96; }
                if (this.Name == "IpLayer97_112")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareIpLayer97_112; }
                if (this.Name == "IpLayer113_128")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareIpLayer113_128; }

                // The output-layer names span only 1 to 64, in four steps of 16, which is half the
                // span of the input layers. OpLayerVca just below adds a fifth output-layer id of
                // its own.
                if (this.Name == "OpLayer1_16")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareOpLayer1_16; }
                if (this.Name == "OpLayer17_32")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareOpLayer17_32; }
                if (this.Name == "OpLayer33_48")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareOpLayer33_48; }
                if (this.Name == "OpLayer49_64")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareOpLayer49_64; }

                if (this.Name == "OpLayerVca")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareOpLayerVCA; }

                // ScrollLeft and ScrollRight produce one press call and one release call per
                // click, like every other name here. This class sends nothing further while the
                // button is held down.
                if (this.Name == "ScrollLeft")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareLeftScroll; }
                if (this.Name == "ScrollRight")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareRightScroll; }
                // GEQ and FollowSw share their ids with GEQbtn and Followbtn further down. Either
                // button of a pair therefore produces the same call, differing only in the Tag
                // text it passes.
                if (this.Name == "GEQ")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareGEQ; }
                if (this.Name == "FollowSw")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareFollow; }

                // Swap, AssignTop and AssignBottom each map to one id of their own:
                // HardwareEncoderSwap, HardwareAssignTop and HardwareAssignBottom respectively.
                if (this.Name == "Swap")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareEncoderSwap; }
                if (this.Name == "AssignTop")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareAssignTop; }
                if (this.Name == "AssignBottom")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareAssignBottom; }

                // SocketRemapper is matched on both press and release.
                if (this.Name == "SocketRemapper")
                { myHardwareEvent = BaseObject.HardwareEventIds.SocketRemapper; }

                // The CMSoloSw and CMOnSw names use unpadded suffixes 1 to 4, unlike the
                // zero-padded OnSw01 style above. They map onto Hardware_MasterFaderSolo1-4 and
                // Hardware_MasterFaderOn1-4. Because the match is exact, "CMSoloSw01" would find
                // nothing.
                if (this.Name == "CMSoloSw1")
                { myHardwareEvent = BaseObject.HardwareEventIds.Hardware_MasterFaderSolo1; }
                if (this.Name == "CMSoloSw2")
                { myHardwareEvent = BaseObject.HardwareEventIds.Hardware_MasterFaderSolo2; }
                if (this.Name == "CMSoloSw3")
                { myHardwareEvent = BaseObject.HardwareEventIds.Hardware_MasterFaderSolo3; }
                if (this.Name == "CMSoloSw4")
                { myHardwareEvent = BaseObject.HardwareEventIds.Hardware_MasterFaderSolo4; }
                if (this.Name == "CMOnSw1")
                { myHardwareEvent = BaseObject.HardwareEventIds.Hardware_MasterFaderOn1; }
                if (this.Name == "CMOnSw2")
                { myHardwareEvent = BaseObject.HardwareEventIds.Hardware_MasterFaderOn2; }
                if (this.Name == "CMOnSw3")
                { myHardwareEvent = BaseObject.HardwareEventIds.Hardware_MasterFaderOn3; }
                if (this.Name == "CMOnSw4")
                { myHardwareEvent = BaseObject.HardwareEventIds.Hardware_MasterFaderOn4; }

                // :- MASTER - ACCESS
                if (this.Name == "Userbtn1")
                { myHardwareEvent = BaseObject.HardwareEventIds.Userbtn1; }
                // Userbtn1 to Userbtn8 map onto enum members with exactly the same names. The
                // whole Name is compared, so "Userbtn1" and "Userbtn1_L" are different strings and
                // produce different ids.
                if (this.Name == "Userbtn2")
                { myHardwareEvent = BaseObject.HardwareEventIds.Userbtn2; }
                if (this.Name == "Userbtn3")
                { myHardwareEvent = BaseObject.HardwareEventIds.Userbtn3; }
                if (this.Name == "Userbtn4")
                { myHardwareEvent = BaseObject.HardwareEventIds.Userbtn4; }
                if (this.Name == "Userbtn5")
                { myHardwareEvent = BaseObject.HardwareEventIds.Userbtn5; }
                if (this.Name == "Userbtn6")
                { myHardwareEvent = BaseObject.HardwareEventIds.Userbtn6; }
                if (this.Name == "Userbtn7")
                { myHardwareEvent = BaseObject.HardwareEventIds.Userbtn7; }
                if (this.Name == "Userbtn8")
                { myHardwareEvent = BaseObject.HardwareEventIds.Userbtn8; }
                // MuteAllbtn, Menubtn, Backbtn, Cuebtn and SoloClrbtn each send one fixed id. Like
                // every other name here, each sends it once with 1 on press and once with 0 on
                // release.
                if (this.Name == "MuteAllbtn")
                { myHardwareEvent = BaseObject.HardwareEventIds.Hardware_MUTE_ALL_SW; }
                if (this.Name == "Menubtn")
                { myHardwareEvent = BaseObject.HardwareEventIds.Menu_ButtonEventID; }
                if (this.Name == "Backbtn")
                { myHardwareEvent = BaseObject.HardwareEventIds.Back_ButtonEventID; }
                if (this.Name == "Cuebtn")
                { myHardwareEvent = BaseObject.HardwareEventIds.CueList_ButtonEventID; }
                if (this.Name == "SoloClrbtn")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareSoloClear; }
                //  :- dup action of GEQ and FollowSw
                if (this.Name == "GEQbtn")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareGEQ; }
                if (this.Name == "Followbtn")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareFollow; }

                // VCAbtn sends OpLayerVca, the same id the OpLayerVca button sends.
                if (this.Name == "VCAbtn")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareOpLayerVCA; }

                // Tb_enbtn sends Hardware_Talkback_On_SW with 1 when pressed and with 0 from
                // OnMouseUp. The data model therefore receives both the start and the end of the
                // time the button is held.
                if (this.Name == "Tb_enbtn")
                { myHardwareEvent = BaseObject.HardwareEventIds.Hardware_Talkback_On_SW; }

                // Lbtn1 and Lbtn2 map onto the left user-layer set ids, and Rbtn1 and Rbtn2
                // further down onto the right ones. These set ids are distinct from the ten
                // per-button ids HardwareUserLayerLeft_01 to _10.
                if (this.Name == "Lbtn1")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareUserLayerLeft_Set1; }
                if (this.Name == "Lbtn2")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareUserLayerLeft_Set2; }

                // Mutegrpbtn maps onto the enum member with the same name.
                if (this.Name == "Mutegrpbtn")
                { myHardwareEvent = BaseObject.HardwareEventIds.Mutegrpbtn; }

                // Userbtn1_L to Userbtn10_L map onto HardwareUserLayerLeft_01 to _10. The padding
                // is in the enum member and not in the Name, so "Userbtn9_L" gives
                // HardwareUserLayerLeft_09.
                if (this.Name == "Userbtn1_L")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareUserLayerLeft_01; }
                if (this.Name == "Userbtn2_L")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareUserLayerLeft_02; }
                if (this.Name == "Userbtn3_L")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareUserLayerLeft_03; }
                if (this.Name == "Userbtn4_L")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareUserLayerLeft_04; }
                if (this.Name == "Userbtn5_L")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareUserLayerLeft_05; }
                if (this.Name == "Userbtn6_L")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareUserLayerLeft_06; }
                if (this.Name == "Userbtn7_L")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareUserLayerLeft_07; }
                if (this.Name == "Userbtn8_L")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareUserLayerLeft_08; }
                if (this.Name == "Userbtn9_L")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareUserLayerLeft_09; }
                if (this.Name == "Userbtn10_L")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareUserLayerLeft_10; }

                // The right side mirrors the left: two set ids here, then ten per-button ids.
                if (this.Name == "Rbtn1")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareUserLayerRight_Set1; }
                if (this.Name == "Rbtn2")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareUserLayerRight_Set2; }
                // Usergrpbtn maps onto HardwareUserLayerRight_UserOptions. Only the right side has
                // an options id; the left side's nearest counterpart in this list is Mutegrpbtn,
                // which has an id of its own.
                if (this.Name == "Usergrpbtn")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareUserLayerRight_UserOptions; }

                // Userbtn1_R to Userbtn10_R map onto HardwareUserLayerRight_01 to _10, with the
                // same padding rule as the left side. For example, "Userbtn10_R" gives
                // HardwareUserLayerRight_10.
                if (this.Name == "Userbtn1_R")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareUserLayerRight_01; }
                if (this.Name == "Userbtn2_R")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareUserLayerRight_02; }
                if (this.Name == "Userbtn3_R")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareUserLayerRight_03; }
                if (this.Name == "Userbtn4_R")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareUserLayerRight_04; }
                if (this.Name == "Userbtn5_R")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareUserLayerRight_05; }
                if (this.Name == "Userbtn6_R")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareUserLayerRight_06; }
                if (this.Name == "Userbtn7_R")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareUserLayerRight_07; }
                if (this.Name == "Userbtn8_R")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareUserLayerRight_08; }
                if (this.Name == "Userbtn9_R")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareUserLayerRight_09; }
                if (this.Name == "Userbtn10_R")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareUserLayerRight_10; }

                // Shiftbtn is the last name tested. Each test overwrites myHardwareEvent only on a
                // match, so the order of the tests does not affect the result as long as every
                // name stays unique.
                if (this.Name == "Shiftbtn")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareShift; }

                // execute the hardware event
                dm1.HardwareEventFunction(this.Tag.ToString(), buttonValue, myHardwareEvent);
            }
            catch (Exception ex)
            {

                // Catching Exception stops a failed dispatch from leaving the WPF input handler.
                // That covers a null Tag, a wrong or null data model, and an exception thrown
                // inside HardwareEventFunction. The full exception text goes to the log under the
                // category given by ProcessName, and the press is not sent again.
                Logger.Write(ex.ToString(), MelriRa.Properties.ClassSettings.Default.ProcessName);
        
            }
                      
            // base.OnMouseDown runs after the dispatch, on success and on failure alike, so
            // Button's own mouse handling is kept. Nothing here sets e.Handled.
            base.OnMouseDown(e);
        }

   
    /// <summary>
    /// Release handler and the counterpart of OnMouseDown: the same name-to-id mapping, but with
    /// value 0. It runs only when WPF routes MouseUp to this button. If a release is not routed
    /// here, the data model is left holding the 1 from the press with no following 0 for that id.
    /// </summary>
    protected override void OnMouseUp(MouseButtonEventArgs e)
        {
            // As on press, the id stays at the enum value 0 when no name matches, and the call
            // below still sends it, this time with value 0.
            BaseObject.HardwareEventIds myHardwareEvent = 0;

            // create Dm
            try
            {
                // The data model is looked up on every release, just as on press. A failed cast is
                // logged by the catch below, and no release is sent.
                MainSurfaceDm dm1 = (MainSurfaceDm)MainWindow.ClientThread.SurfaceDM;

                // The 0 marks the release and pairs with the 1 that OnMouseDown sent for the same
                // Name and Tag.
                byte[] buttonValue = new byte[] { 0 };

                // define the hardware event
                if (this.Name == "OnSw01")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareOnEventID_1; }
                else if (this.Name == "OnSw02")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareOnEventID_2; }
                else if (this.Name == "OnSw03")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareOnEventID_3; }
                else if (this.Name == "OnSw04")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareOnEventID_4; }
                else if (this.Name == "OnSw05")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareOnEventID_5; }
                else if (this.Name == "OnSw06")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareOnEventID_6; }
                else if (this.Name == "OnSw07")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareOnEventID_7; }
                else if (this.Name == "OnSw08")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareOnEventID_8; }
                else if (this.Name == "OnSw09")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareOnEventID_9; }
                else if (this.Name == "OnSw10")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareOnEventID_10; }
                else if (this.Name == "OnSw11")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareOnEventID_11; }
                else if (this.Name == "OnSw12")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareOnEventID_12; }
                else if (this.Name == "OnSw13")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareOnEventID_13; }
                else if (this.Name == "OnSw14")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareOnEventID_14; }
                else if (this.Name == "OnSw15")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareOnEventID_15; }
                else if (this.Name == "OnSw16")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareOnEventID_16; }

                else if (this.Name == "SelectSw01")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareSelectEventID_1; }
                else if (this.Name == "SelectSw02")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareSelectEventID_2; }
                else if (this.Name == "SelectSw03")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareSelectEventID_3; }
                else if (this.Name == "SelectSw04")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareSelectEventID_4; }
                else if (this.Name == "SelectSw05")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareSelectEventID_5; }
                else if (this.Name == "SelectSw06")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareSelectEventID_6; }
                else if (this.Name == "SelectSw07")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareSelectEventID_7; }
                else if (this.Name == "SelectSw08")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareSelectEventID_8; }
                else if (this.Name == "SelectSw09")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareSelectEventID_9; }
                else if (this.Name == "SelectSw10")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareSelectEventID_10; }
                else if (this.Name == "SelectSw11")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareSelectEventID_11; }
                else if (this.Name == "SelectSw12")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareSelectEventID_12; }
                else if (this.Name == "SelectSw13")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareSelectEventID_13; }
                else if (this.Name == "SelectSw14")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareSelectEventID_14; }
                else if (this.Name == "SelectSw15")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareSelectEventID_15; }
                else if (this.Name == "SelectSw16")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareSelectEventID_16; }

                else if (this.Name == "SoloSw01")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareSoloEventID_1; }
                else if (this.Name == "SoloSw02")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareSoloEventID_2; }
                else if (this.Name == "SoloSw03")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareSoloEventID_3; }
                else if (this.Name == "SoloSw04")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareSoloEventID_4; }
                else if (this.Name == "SoloSw05")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareSoloEventID_5; }
                else if (this.Name == "SoloSw06")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareSoloEventID_6; }
                else if (this.Name == "SoloSw07")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareSoloEventID_7; }
                else if (this.Name == "SoloSw08")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareSoloEventID_8; }
                else if (this.Name == "SoloSw09")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareSoloEventID_9; }
                else if (this.Name == "SoloSw10")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareSoloEventID_10; }
                else if (this.Name == "SoloSw11")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareSoloEventID_11; }
                else if (this.Name == "SoloSw12")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareSoloEventID_12; }
                else if (this.Name == "SoloSw13")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareSoloEventID_13; }
                else if (this.Name == "SoloSw14")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareSoloEventID_14; }
                else if (this.Name == "SoloSw15")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareSoloEventID_15; }
                else if (this.Name == "SoloSw16")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareSoloEventID_16; }

                else if (this.Name == "IpLayer1_16")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareIpLayer1_16; }
                else if (this.Name == "IpLayer17_32")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareIpLayer17_32; }
                else if (this.Name == "IpLayer33_48")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareIpLayer33_48; }
                else if (this.Name == "IpLayer49_64")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareIpLayer49_64; }
                else if (this.Name == "IpLayer65_80")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareIpLayer65_80; }
                else if (this.Name == "IpLayer81_96")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareIpLayer81_96; }
                else if (this.Name == "IpLayer97_112")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareIpLayer97_112; }
                else if (this.Name == "IpLayer113_128")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareIpLayer113_128; }

                else if (this.Name == "OpLayer1_16")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareOpLayer1_16; }
                else if (this.Name == "OpLayer17_32")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareOpLayer17_32; }
                else if (this.Name == "OpLayer33_48")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareOpLayer33_48; }
                else if (this.Name == "OpLayer49_64")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareOpLayer49_64; }

                else if (this.Name == "OpLayerVca")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareOpLayerVCA; }

                else if (this.Name == "SocketRemapper")
                { myHardwareEvent = BaseObject.HardwareEventIds.SocketRemapper; }

                // After the else-if chain above, the tests go back to separate if statements. The
                // chain stops once it finds a match; these ifs are still evaluated but cannot
                // match a name the chain already took, because every string is distinct. The id
                // chosen on release is therefore the same as on press.
                if (this.Name == "ScrollLeft")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareLeftScroll; }
                if (this.Name == "ScrollRight")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareRightScroll; }
                // GEQ and FollowSw release with the same ids that GEQbtn and Followbtn use further
                // down, matching what the press handler sends for each of them.
                if (this.Name == "GEQ")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareGEQ; }
                if (this.Name == "FollowSw")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareFollow; }

                // From Swap onward the release list repeats the press list name for name. The only
                // difference is that SocketRemapper is tested at the end of the else-if chain
                // rather than after AssignBottom, and that position does not change the id chosen.
                if (this.Name == "Swap")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareEncoderSwap; }
                if (this.Name == "AssignTop")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareAssignTop; }
                if (this.Name == "AssignBottom")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareAssignBottom; }

                // The master-fader names again use unpadded suffixes 1 to 4 and release with the
                // same eight ids as on press.
                if (this.Name == "CMSoloSw1")
                { myHardwareEvent = BaseObject.HardwareEventIds.Hardware_MasterFaderSolo1; }
                if (this.Name == "CMSoloSw2")
                { myHardwareEvent = BaseObject.HardwareEventIds.Hardware_MasterFaderSolo2; }
                if (this.Name == "CMSoloSw3")
                { myHardwareEvent = BaseObject.HardwareEventIds.Hardware_MasterFaderSolo3; }
                if (this.Name == "CMSoloSw4")
                { myHardwareEvent = BaseObject.HardwareEventIds.Hardware_MasterFaderSolo4; }
                if (this.Name == "CMOnSw1")
                { myHardwareEvent = BaseObject.HardwareEventIds.Hardware_MasterFaderOn1; }
                if (this.Name == "CMOnSw2")
                { myHardwareEvent = BaseObject.HardwareEventIds.Hardware_MasterFaderOn2; }
                if (this.Name == "CMOnSw3")
                { myHardwareEvent = BaseObject.HardwareEventIds.Hardware_MasterFaderOn3; }
                if (this.Name == "CMOnSw4")
                { myHardwareEvent = BaseObject.HardwareEventIds.Hardware_MasterFaderOn4; }

                // :- MASTER - ACCESS
                if (this.Name == "Userbtn1")
                { myHardwareEvent = BaseObject.HardwareEventIds.Userbtn1; }
                // Userbtn2 to Userbtn8 release with enum members of the same names, so each
                // Userbtn press is closed by a 0 carrying the same id.
                if (this.Name == "Userbtn2")
                { myHardwareEvent = BaseObject.HardwareEventIds.Userbtn2; }
                if (this.Name == "Userbtn3")
                { myHardwareEvent = BaseObject.HardwareEventIds.Userbtn3; }
                if (this.Name == "Userbtn4")
                { myHardwareEvent = BaseObject.HardwareEventIds.Userbtn4; }
                if (this.Name == "Userbtn5")
                { myHardwareEvent = BaseObject.HardwareEventIds.Userbtn5; }
                if (this.Name == "Userbtn6")
                { myHardwareEvent = BaseObject.HardwareEventIds.Userbtn6; }
                if (this.Name == "Userbtn7")
                { myHardwareEvent = BaseObject.HardwareEventIds.Userbtn7; }
                if (this.Name == "Userbtn8")
                { myHardwareEvent = BaseObject.HardwareEventIds.Userbtn8; }
                // MuteAllbtn, Menubtn, Backbtn, Cuebtn and SoloClrbtn release with the same fixed
                // ids they sent on press.
                if (this.Name == "MuteAllbtn")
                { myHardwareEvent = BaseObject.HardwareEventIds.Hardware_MUTE_ALL_SW; }
                if (this.Name == "Menubtn")
                { myHardwareEvent = BaseObject.HardwareEventIds.Menu_ButtonEventID; }
                if (this.Name == "Backbtn")
                { myHardwareEvent = BaseObject.HardwareEventIds.Back_ButtonEventID; }
                if (this.Name == "Cuebtn")
                { myHardwareEvent = BaseObject.HardwareEventIds.CueList_ButtonEventID; }
                if (this.Name == "SoloClrbtn")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareSoloClear; }
                //  :- dup action of GEQ and FollowSw
                if (this.Name == "GEQbtn")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareGEQ; }
                if (this.Name == "Followbtn")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareFollow; }

                // VCAbtn maps to OpLayerVca, as the OpLayerVca button itself does, on both press
                // and release.
                if (this.Name == "VCAbtn")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareOpLayerVCA; }

                // This release ends the talkback press, sending Hardware_Talkback_On_SW with 0.
                if (this.Name == "Tb_enbtn")
                { myHardwareEvent = BaseObject.HardwareEventIds.Hardware_Talkback_On_SW; }

                // Lbtn1 and Lbtn2 release with the left user-layer set ids, matching the press.
                if (this.Name == "Lbtn1")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareUserLayerLeft_Set1; }
                if (this.Name == "Lbtn2")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareUserLayerLeft_Set2; }

                // Mutegrpbtn releases with its same-named id.
                if (this.Name == "Mutegrpbtn")
                { myHardwareEvent = BaseObject.HardwareEventIds.Mutegrpbtn; }

                // Userbtn1_L to Userbtn10_L release with HardwareUserLayerLeft_01 to _10. The same
                // padding rule applies: "Userbtn3_L" gives HardwareUserLayerLeft_03.
                if (this.Name == "Userbtn1_L")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareUserLayerLeft_01; }
                if (this.Name == "Userbtn2_L")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareUserLayerLeft_02; }
                if (this.Name == "Userbtn3_L")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareUserLayerLeft_03; }
                if (this.Name == "Userbtn4_L")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareUserLayerLeft_04; }
                if (this.Name == "Userbtn5_L")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareUserLayerLeft_05; }
                if (this.Name == "Userbtn6_L")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareUserLayerLeft_06; }
                if (this.Name == "Userbtn7_L")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareUserLayerLeft_07; }
                if (this.Name == "Userbtn8_L")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareUserLayerLeft_08; }
                if (this.Name == "Userbtn9_L")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareUserLayerLeft_09; }
                if (this.Name == "Userbtn10_L")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareUserLayerLeft_10; }

                // Rbtn1, Rbtn2 and Usergrpbtn release with the right user-layer set ids and with
                // HardwareUserLayerRight_UserOptions.
                if (this.Name == "Rbtn1")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareUserLayerRight_Set1; }
                if (this.Name == "Rbtn2")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareUserLayerRight_Set2; }
                if (this.Name == "Usergrpbtn")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareUserLayerRight_UserOptions; }

                // Userbtn1_R to Userbtn10_R release with HardwareUserLayerRight_01 to _10,
                // matching the press.
                if (this.Name == "Userbtn1_R")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareUserLayerRight_01; }
                if (this.Name == "Userbtn2_R")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareUserLayerRight_02; }
                if (this.Name == "Userbtn3_R")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareUserLayerRight_03; }
                if (this.Name == "Userbtn4_R")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareUserLayerRight_04; }
                if (this.Name == "Userbtn5_R")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareUserLayerRight_05; }
                if (this.Name == "Userbtn6_R")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareUserLayerRight_06; }
                if (this.Name == "Userbtn7_R")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareUserLayerRight_07; }
                if (this.Name == "Userbtn8_R")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareUserLayerRight_08; }
                if (this.Name == "Userbtn9_R")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareUserLayerRight_09; }
                if (this.Name == "Userbtn10_R")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareUserLayerRight_10; }

                // Shiftbtn sends HardwareShift with 1 on press and 0 here. Together the two calls
                // mark the interval during which the button was held.
                if (this.Name == "Shiftbtn")
                { myHardwareEvent = BaseObject.HardwareEventIds.HardwareShift; }
                // execute the hardware event
                dm1.HardwareEventFunction(this.Tag.ToString(), buttonValue, myHardwareEvent);
            }
            catch (Exception ex)
            {
                // Failures on release are logged in the same way as on press, under the
                // ProcessName category. No retry is made, so a failed release leaves the earlier
                // press value as the last one sent for that id.
                Logger.Write(ex.ToString(), MelriRa.Properties.ClassSettings.Default.ProcessName);
               
            }
           
            // base.OnMouseUp runs after the dispatch on both paths, so Button's own release
            // handling, including raising Click, is not skipped when the dispatch fails.
            base.OnMouseUp(e);
        }
    }
}
