/*
 * Drives one side's bank of user-defined surface buttons, their set-select switches and the small
 * colour OLEDs that label them, binding each button to a mute option, a control-object option, a
 * GoTo target or a custom layer. Initdata builds the switches, OLEDs, drivers and state variables
 * and registers them with the DeviceManager. addHardwareEventsIn maps hardware ids to those names,
 * and AudioRackRunnin creates and activates the assignment set, so ButtonAssignment exists only
 * after that call. DataMsg messages reach EntryPointMessage, which decodes into SvMap and runs the
 * handler from SvFunctionMap. A button's stored string goes through UserLayerButtonProcessor to
 * UserButtonAssignments, which rewires the switch under a mutex shared by every instance; choosing
 * a set reruns this for that set's buttons.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using MelriRa;
using MelriRa.Properties;
using Galritra.Messages;
using System.Threading;
using System.Windows.Media;
using SharedUserControls;
using LorroFen;
using CDC_Globals;
using Galritra.Objects.StateVariablesIds;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using System.Xml.Linq;
using System.IO;
using Etype_MainSurface;


namespace Galritra.Objects
{
    /// <summary>
    /// IsLeftSide decides which set switches exist (mute-group on the left, option on the right)
    /// and how UserButtonAssignments maps button numbers, while BaseAddress decides which slice of
    /// the global name tables is used; addHardwareEventsIn and the OLED driver label test
    /// BaseAddress == 0 instead, so a left object needs BaseAddress 0 and a right one a non-zero
    /// BaseAddress for the names to agree.
    /// </summary>
    public class UserDefsButtonsObj : SurfaceObject
    {
        #region Public Variables
        /// <summary>
        /// Each handler receives the SV id it was registered under, so one method can serve a whole
        /// range of ids.
        /// </summary>
        public delegate void CommandHandler(ushort SvID);
        /// <summary>
        /// Keyed by the full ushort id, unlike SvMap, whose keys are the id cut to a byte. Initdata
        /// sends ids 0 up to MaxUserButtons / 2 - 1 to UserLayerButtonProcessor, ids from 70 to
        /// UserLayerActivateFunction, both set ids to UserSetFunction and the edit-page id to
        /// UserWindowFunction.
        /// </summary>
        public Dictionary<ushort, CommandHandler> SvFunctionMap = new Dictionary<ushort, CommandHandler>();
        /// <summary>
        /// Becomes true only at the end of AudioRackRunnin, after ActivateSet has run.
        /// </summary>
        public bool RunningFlag = false;
        /// <summary>
        /// Every state variable this object answers for. Initdata fills it with Dictionary.Add, so
        /// the ranges starting at 0, 30 and 70 and the named set, edit-page and remote-activate ids
        /// must not overlap, or Add throws ArgumentException.
        /// </summary>
        public Dictionary<StateVariableIDs.UserDefButtonsCtrl, StateVars> SvMap = new Dictionary<StateVariableIDs.UserDefButtonsCtrl, StateVars>();
        public DeviceManager MyDeviceManager { get; set; }
        #endregion

        #region Private Variables
        // Switch Objects
        private SwitchObj[] UserSw_Array = new SwitchObj[BaseObject.MaxUserDefButtons];
        /// <summary>
        /// Set1Sw and Set2Sw exist on both sides and UserSetFunction lights one at a time; OptionSw
        /// is built only on the right and MuteGroupSw only on the left, so the other stays null for
        /// the object's lifetime.
        /// </summary>
        private SwitchObj Set1Sw;
        private SwitchObj Set2Sw;
        private SwitchObj OptionSw;
        private SwitchObj MuteGroupSw;
        /// <summary>
        /// Each OLED labels two neighbouring buttons: an even local button writes text tile 16 and
        /// an odd one tile 17 of the OLED at index button / 2.
        /// </summary>
        private ColourOled96_96Obj[] OledArray = new ColourOled96_96Obj[BaseObject.MaxUserDefOleds];
        /// <summary>
        /// Null until AudioRackRunnin creates it, so UserButtonAssignments, and any button data
        /// that leads to it, must not run before that call.
        /// </summary>
        private AssignmentSet ButtonAssignment;
        private delegate void UpdateSwitchStatus(Button Sw, ushort SvID);
        private int[] UserSwData_Array = new int[BaseObject.MaxUserDefButtons];
        /// <summary>
        /// Static, so one mutex serializes UserButtonAssignments across every instance, left and
        /// right. A Mutex belongs to the thread that acquired it, which is why the release sits in
        /// a finally block in the same method.
        /// </summary>
        private static readonly Mutex UserOptionAssignmentMutex = new Mutex();
        /// <summary>
        /// Rebuilt from disk by CreateLayerList on every custom-layer lookup; no content carries
        /// over between calls.
        /// </summary>
        private List<LayerLibItem> layertolist = new List<LayerLibItem>();

        // Set and option state variables
        private StateVarsSwitch UserSetLeftSv;
        /// <summary>
        /// The Set 1 variable starts at 1 and the Set 2 variable at 0, matching WhichSet's default
        /// of Set 1.
        /// </summary>
        private StateVarsSwitch UserSetRightSv;
        private StateVarsSwitch UserOptionEditSV;

        // Layer Send Objects
        private StateVarsString[] LayerActivates = new StateVarsString[BaseObject.MaxUserButtons / 2];
        /// <summary>
        /// Holds the layer name for each custom-layer button, indexed by the side-adjusted button
        /// number from UserButtonAssignments; UserLayerActivateFunction reads it back at SV id -
        /// 70. An entry never assigned stays null and is published as null. Both this array and the
        /// SVs from 70 cover MaxUserButtons / 2 slots, so the index must stay below that.
        /// </summary>
        private string[] LayerActivatesStrings = new string[BaseObject.MaxUserButtons / 2];
        /// <summary>
        /// Outgoing carrier for a layer name: UserLayerActivateFunction writes Data and notifies
        /// subscribers. Initdata registers it in SvMap under RemoteLayer_Activate.
        /// </summary>
        private StateVarsString RemoteActivateSv = new StateVarsString("Master", false, false);

        // Window's Objects
        private Dictionary<ushort, Button> windObjMap = new Dictionary<ushort, Button>();
        public Dictionary<ushort, Button> WindObjMap
        {
            get { return windObjMap; }
            set { windObjMap = value; }
        }

        /// <summary>
        /// One switch variable per entry of UserControlObjNames, registered in SvMap at 30 + index.
        /// The GoTo branch of UserButtonAssignments writes a target number into one and notifies,
        /// and AudioRackRunnin pairs each with SV 41 of the control object at the same index.
        /// </summary>
        private StateVarsSwitch[] GoToSvs = new StateVarsSwitch[BaseObject.MaxUserButtons];

        // Misc
        StateVariableIDs.UserDefButtonsCtrl WhichSet = StateVariableIDs.UserDefButtonsCtrl.UserSet1;
        /// <summary>
        /// Stays false until Set 1 has been selected once. Until then a Set 2 request leaves
        /// WhichSet at Set 1 and does not light the Set 2 switch or move StartButton to 10.
        /// </summary>
        private bool startflag = false;

        #endregion

        /// <summary>
        /// Only stores the manager and side; nothing is built until Initdata runs.
        /// </summary>
        public UserDefsButtonsObj(DeviceManager dm, bool IsLeft): base(dm)
        {
            MyDeviceManager = dm;
            IsLeftSide = IsLeft;
        }
        /// <summary>
        /// Left at its default of 0 unless set; it must be set before Initdata and
        /// addHardwareEventsIn, which both derive their name offsets from it.
        /// </summary>
        public int BaseAddress { get; set; }
        public int OffsetAddress { get; set; }
        public bool IsLeftSide { get; set; }
        /// <summary>
        /// Must run once, before AudioRackRunnin, InitOleds or any message, because it creates
        /// every switch, OLED and state variable the other methods index into. SvMap and
        /// SvFunctionMap are filled with Dictionary.Add, so a second call throws on the first
        /// repeated id.
        /// </summary>
        public void Initdata()
        {
            // Set it up
            OffsetAddress = BaseObject.MaxUserDefButtons * BaseAddress;
            // Each side owns MaxUserDefButtons consecutive button names starting at OffsetAddress;
            // with ten buttons and BaseAddress 1 the switches take names 10 to 19.
            for (int x = 0; x < UserSw_Array.Length; x++)
            {
                // currentHandle is post-incremented, so each object created here takes the next
                // handle in creation order and the manager's counter moves past it.
                UserSw_Array[x] = SwitchObj.Factory(MyDeviceManager, ((MainSurfaceDm)MyDeviceManager).currentHandle++, BaseObject.UserDefButtonsNames[x + OffsetAddress]);
                UserSw_Array[x].SetOffOnColours(SwitchDrv.SwitchColours.SWITCH_OFF, SwitchDrv.SwitchColours.SWITCH_GREEN);
                MyDeviceManager.ObjectHandleMap.Add(UserSw_Array[x].Handle, UserSw_Array[x]);
                MyDeviceManager.ObjectNameMap.Add(UserSw_Array[x].Name, UserSw_Array[x]);
                UserSwData_Array[x] = 0;
            }
            // count indexes the set-switch names that follow the 2 * MaxUserDefButtons button
            // names: the left side takes offsets 0 and 1 and the right side 3, 4 and 5. The left
            // mute-group switch takes its name from MuteControllerNames[1] instead.
            int count = 0;
            if (IsLeftSide)
            {
                count = 0;
                Set1Sw = new SwitchObj(MyDeviceManager);
                Set1Sw = SwitchObj.Factory(MyDeviceManager, ((MainSurfaceDm)MyDeviceManager).currentHandle++, BaseObject.UserDefButtonsNames[BaseObject.MaxUserDefButtons * 2 + count++]);
                Set1Sw.SetOffOnColours(SwitchDrv.SwitchColours.SWITCH_OFF, SwitchDrv.SwitchColours.SWITCH_AMBER);
                MyDeviceManager.ObjectHandleMap.Add(Set1Sw.Handle, Set1Sw);
                MyDeviceManager.ObjectNameMap.Add(Set1Sw.Name, Set1Sw);
                Set2Sw = new SwitchObj(MyDeviceManager);
                Set2Sw = SwitchObj.Factory(MyDeviceManager, ((MainSurfaceDm)MyDeviceManager).currentHandle++, BaseObject.UserDefButtonsNames[BaseObject.MaxUserDefButtons * 2 + count++]);
                Set2Sw.SetOffOnColours(SwitchDrv.SwitchColours.SWITCH_OFF, SwitchDrv.SwitchColours.SWITCH_AMBER);
                MyDeviceManager.ObjectHandleMap.Add(Set2Sw.Handle, Set2Sw);
                MyDeviceManager.ObjectNameMap.Add(Set2Sw.Name, Set2Sw);

                MuteGroupSw = new SwitchObj(MyDeviceManager);
                MuteGroupSw = SwitchObj.Factory(MyDeviceManager, ((MainSurfaceDm)MyDeviceManager).currentHandle++, BaseObject.MuteControllerNames[1]);
                MuteGroupSw.SetOffOnColours(SwitchDrv.SwitchColours.SWITCH_OFF, SwitchDrv.SwitchColours.SWITCH_RED);
                MyDeviceManager.ObjectHandleMap.Add(MuteGroupSw.Handle, MuteGroupSw);
                MyDeviceManager.ObjectNameMap.Add(MuteGroupSw.Name, MuteGroupSw);
            }
            else
            {
                count = 3;
                Set1Sw = new SwitchObj(MyDeviceManager);
                Set1Sw = SwitchObj.Factory(MyDeviceManager, ((MainSurfaceDm)MyDeviceManager).currentHandle++, BaseObject.UserDefButtonsNames[BaseObject.MaxUserDefButtons * 2 + count++]);
                Set1Sw.SetOffOnColours(SwitchDrv.SwitchColours.SWITCH_OFF, SwitchDrv.SwitchColours.SWITCH_AMBER);
                MyDeviceManager.ObjectHandleMap.Add(Set1Sw.Handle, Set1Sw);
                MyDeviceManager.ObjectNameMap.Add(Set1Sw.Name, Set1Sw);
                Set2Sw = new SwitchObj(MyDeviceManager);
                Set2Sw = SwitchObj.Factory(MyDeviceManager, ((MainSurfaceDm)MyDeviceManager).currentHandle++, BaseObject.UserDefButtonsNames[BaseObject.MaxUserDefButtons * 2 + count++]);
                Set2Sw.SetOffOnColours(SwitchDrv.SwitchColours.SWITCH_OFF, SwitchDrv.SwitchColours.SWITCH_AMBER);
                MyDeviceManager.ObjectHandleMap.Add(Set2Sw.Handle, Set2Sw);
                MyDeviceManager.ObjectNameMap.Add(Set2Sw.Name, Set2Sw);
                OptionSw = new SwitchObj(MyDeviceManager);
                OptionSw = SwitchObj.Factory(MyDeviceManager, ((MainSurfaceDm)MyDeviceManager).currentHandle++, BaseObject.UserDefButtonsNames[BaseObject.MaxUserDefButtons * 2 + count++]);
                OptionSw.SetOffOnColours(SwitchDrv.SwitchColours.SWITCH_OFF, SwitchDrv.SwitchColours.SWITCH_GREEN);
                MyDeviceManager.ObjectHandleMap.Add(OptionSw.Handle, OptionSw);
                MyDeviceManager.ObjectNameMap.Add(OptionSw.Name, OptionSw);
            }

            // One string variable per user button id from 0; data for any of them makes
            // EntryPointMessage call UserLayerButtonProcessor with that id.
            for (int x = 0; x < BaseObject.MaxUserButtons / 2; x++)
            {
                StateVarsString ButtonSv = new StateVarsString("UserBtnSv", false, false);
                SvMap.Add((StateVariableIDs.UserDefButtonsCtrl)(byte)x, ButtonSv);
                ButtonSv.Parent = this;
                SvFunctionMap.Add((ushort)x, UserLayerButtonProcessor);
            }
            SvMap.Add(StateVariableIDs.UserDefButtonsCtrl.RemoteLayer_Activate, RemoteActivateSv);
            // These variables sit at ids 70 and up; a switch subscribed to one by the custom-layer
            // branch of UserButtonAssignments lands in UserLayerActivateFunction.
            for (int x = 0; x < BaseObject.MaxUserButtons / 2; x++)
            {
                LayerActivates[x] = new StateVarsString("", false, false);
                SvMap.Add((StateVariableIDs.UserDefButtonsCtrl)(byte)(70 + x), LayerActivates[x]);
                SvFunctionMap.Add((ushort)(70 + x), UserLayerActivateFunction);
            }

            // When we press the SET switch
            UserSetLeftSv = new StateVarsSwitch(1, false, false);
            // Both set ids share UserSetFunction, which tells them apart by the id it is given.
            SvMap.Add(StateVariableIDs.UserDefButtonsCtrl.UserSet1, UserSetLeftSv);
            SvFunctionMap.Add((ushort)StateVariableIDs.UserDefButtonsCtrl.UserSet1, UserSetFunction);
            UserSetRightSv = new StateVarsSwitch(0, false, false);
            SvMap.Add(StateVariableIDs.UserDefButtonsCtrl.UserSet2, UserSetRightSv);
            SvFunctionMap.Add((ushort)StateVariableIDs.UserDefButtonsCtrl.UserSet2, UserSetFunction);
            UserOptionEditSV = new StateVarsSwitch(0, false, false);
            SvMap.Add(StateVariableIDs.UserDefButtonsCtrl.UserEditPage, UserOptionEditSV);
            SvFunctionMap.Add((ushort)StateVariableIDs.UserDefButtonsCtrl.UserEditPage, UserWindowFunction);

            // Unlike the two loops above, this covers all MaxUserButtons ids, 30 to 30 +
            // MaxUserButtons - 1, and registers no handler, so data arriving for them is only
            // decoded.
            for (int x = 0; x < BaseObject.MaxUserButtons; x++)
            {
                GoToSvs[x] = new StateVarsSwitch(0, false, false);
                SvMap.Add((StateVariableIDs.UserDefButtonsCtrl)(byte)(30 + x), GoToSvs[x]);
            }

            // OffsetAddress is overwritten with the OLED slice, MaxUserDefOleds * BaseAddress, so
            // after Initdata it no longer holds the button offset; addHardwareEventsIn recomputes
            // its own.
            OffsetAddress = BaseObject.MaxUserDefOleds * BaseAddress;
            for (int x = 0; x < OledArray.Length; x++)
            {
                // Each OLED object is bound by ref to the display slot with the same global index
                // in UserOledDisplay, so OLED names and display slots move together with
                // BaseAddress.
                OledArray[x] = ColourOled96_96Obj.Factory(MyDeviceManager, ((MainSurfaceDm)MyDeviceManager).currentHandle++, BaseObject.UserDefButtonsOledNames[OffsetAddress+x], ref ((MainSurfaceDm)MyDeviceManager).UserOledDisplay.getDisplay(OffsetAddress + x));
                MyDeviceManager.ObjectHandleMap.Add(OledArray[x].Handle, OledArray[x]);
                MyDeviceManager.ObjectNameMap.Add(OledArray[x].Name, OledArray[x]);
                StateVars SvTmp = OledArray[x].getSV((ushort)StateVariableIDs.OLedSvIds.USE_NEW_COLOUR);
                OledArray[x].WindObjMap.Add(StateVariableIDs.OLedSvIds.TEXT_TO_TILE, null);
                OledArray[x].WindObjMap.Add(StateVariableIDs.OLedSvIds.TEXT_TO_TILE1, null);
                OledArray[x].WindObjMap.Add(StateVariableIDs.OLedSvIds.TEXT_TO_TILE2, null);
                OledArray[x].WindObjMap.Add(StateVariableIDs.OLedSvIds.TEXT_TO_TILE3, null);
                ((StateVarsSwitch)SvTmp).Data = 1;
                OledArray[x].updateTextColours(18, 0);
                OLEDDrv drvtmp;
                // The driver label is chosen by BaseAddress, not IsLeftSide, and the address is 6
                // + BaseAddress, so BaseAddress 0 gives address 6 and the left label.
                if (BaseAddress == 0)
                {
                     drvtmp = new OLEDDrv(MyDeviceManager, 6 + (ushort)BaseAddress, (ushort)x, "LeftUserButtons");
                }
                else
                {
                     drvtmp = new OLEDDrv(MyDeviceManager, 6 + (ushort)BaseAddress, (ushort)x, "RightUserButtons");
                }
                OledArray[x].AddDriverFunction(1, drvtmp);
            }

            SwitchDrv SwitchDriver;
            // The ten user switches are wired one by one under driver key 2, so UserSw_Array must
            // hold at least ten entries; index 9 is the last one given a driver.
            SwitchDriver = new SwitchDrv(MyDeviceManager, BaseObject.UserLayerSwitchRef.UserLayer_01, IsLeftSide);
            UserSw_Array[0].AddDriverFunction(2, SwitchDriver);
            SwitchDriver = new SwitchDrv(MyDeviceManager, BaseObject.UserLayerSwitchRef.UserLayer_02, IsLeftSide);
            UserSw_Array[1].AddDriverFunction(2, SwitchDriver);
            SwitchDriver = new SwitchDrv(MyDeviceManager, BaseObject.UserLayerSwitchRef.UserLayer_03, IsLeftSide);
            UserSw_Array[2].AddDriverFunction(2, SwitchDriver);
            SwitchDriver = new SwitchDrv(MyDeviceManager, BaseObject.UserLayerSwitchRef.UserLayer_04, IsLeftSide);
            UserSw_Array[3].AddDriverFunction(2, SwitchDriver);
            SwitchDriver = new SwitchDrv(MyDeviceManager, BaseObject.UserLayerSwitchRef.UserLayer_05, IsLeftSide);
            UserSw_Array[4].AddDriverFunction(2, SwitchDriver);
            SwitchDriver = new SwitchDrv(MyDeviceManager, BaseObject.UserLayerSwitchRef.UserLayer_06, IsLeftSide);
            UserSw_Array[5].AddDriverFunction(2, SwitchDriver);
            SwitchDriver = new SwitchDrv(MyDeviceManager, BaseObject.UserLayerSwitchRef.UserLayer_07, IsLeftSide);
            UserSw_Array[6].AddDriverFunction(2, SwitchDriver);
            SwitchDriver = new SwitchDrv(MyDeviceManager, BaseObject.UserLayerSwitchRef.UserLayer_08, IsLeftSide);
            UserSw_Array[7].AddDriverFunction(2, SwitchDriver);
            SwitchDriver = new SwitchDrv(MyDeviceManager, BaseObject.UserLayerSwitchRef.UserLayer_09, IsLeftSide);
            UserSw_Array[8].AddDriverFunction(2, SwitchDriver);
            SwitchDriver = new SwitchDrv(MyDeviceManager, BaseObject.UserLayerSwitchRef.UserLayer_10, IsLeftSide);
            UserSw_Array[9].AddDriverFunction(2, SwitchDriver);

            // Top_2 drives Set 1 and Top_1 drives Set 2; the Top_3 driver goes to OptionSw on the
            // right and MuteGroupSw on the left, the only one of the two built on each side.
            SwitchDriver = new SwitchDrv(MyDeviceManager, BaseObject.UserLayerSwitchRef.Top_2, IsLeftSide);
            Set1Sw.AddDriverFunction(2, SwitchDriver);
            SwitchDriver = new SwitchDrv(MyDeviceManager, BaseObject.UserLayerSwitchRef.Top_1, IsLeftSide);
            Set2Sw.AddDriverFunction(2, SwitchDriver);
            if (!IsLeftSide)
            {
                SwitchDriver = new SwitchDrv(MyDeviceManager, BaseObject.UserLayerSwitchRef.Top_3, IsLeftSide);
                OptionSw.AddDriverFunction(2, SwitchDriver);
            }
            else
            {
                SwitchDriver = new SwitchDrv(MyDeviceManager, BaseObject.UserLayerSwitchRef.Top_3, IsLeftSide);
                MuteGroupSw.AddDriverFunction(2, SwitchDriver);
            }

            // Mirrors each switch to a debug-window button under key 2, taking the _L buttons for
            // the left side and the _R buttons for the right.
            if (IsLeftSide)
            {
                UserSw_Array[0].WindObjMap.Add(2, ((MainSurfaceDm)MyDeviceManager).MyDebugWindows.Userbtn1_L);
                UserSw_Array[1].WindObjMap.Add(2, ((MainSurfaceDm)MyDeviceManager).MyDebugWindows.Userbtn2_L);
                UserSw_Array[2].WindObjMap.Add(2, ((MainSurfaceDm)MyDeviceManager).MyDebugWindows.Userbtn3_L);
                UserSw_Array[3].WindObjMap.Add(2, ((MainSurfaceDm)MyDeviceManager).MyDebugWindows.Userbtn4_L);
                UserSw_Array[4].WindObjMap.Add(2, ((MainSurfaceDm)MyDeviceManager).MyDebugWindows.Userbtn5_L);
                UserSw_Array[5].WindObjMap.Add(2, ((MainSurfaceDm)MyDeviceManager).MyDebugWindows.Userbtn6_L);
                UserSw_Array[6].WindObjMap.Add(2, ((MainSurfaceDm)MyDeviceManager).MyDebugWindows.Userbtn7_L);
                UserSw_Array[7].WindObjMap.Add(2, ((MainSurfaceDm)MyDeviceManager).MyDebugWindows.Userbtn8_L);
                UserSw_Array[8].WindObjMap.Add(2, ((MainSurfaceDm)MyDeviceManager).MyDebugWindows.Userbtn9_L);
                UserSw_Array[9].WindObjMap.Add(2, ((MainSurfaceDm)MyDeviceManager).MyDebugWindows.Userbtn10_L);
                Set1Sw.WindObjMap.Add(2, ((MainSurfaceDm)MyDeviceManager).MyDebugWindows.Lbtn1);
                Set2Sw.WindObjMap.Add(2, ((MainSurfaceDm)MyDeviceManager).MyDebugWindows.Lbtn2);
                MuteGroupSw.WindObjMap.Add(2, ((MainSurfaceDm)MyDeviceManager).MyDebugWindows.Mutegrpbtn);
            }
            else
            {
                UserSw_Array[0].WindObjMap.Add(2, ((MainSurfaceDm)MyDeviceManager).MyDebugWindows.Userbtn1_R);
                UserSw_Array[1].WindObjMap.Add(2, ((MainSurfaceDm)MyDeviceManager).MyDebugWindows.Userbtn2_R);
                UserSw_Array[2].WindObjMap.Add(2, ((MainSurfaceDm)MyDeviceManager).MyDebugWindows.Userbtn3_R);
                UserSw_Array[3].WindObjMap.Add(2, ((MainSurfaceDm)MyDeviceManager).MyDebugWindows.Userbtn4_R);
                UserSw_Array[4].WindObjMap.Add(2, ((MainSurfaceDm)MyDeviceManager).MyDebugWindows.Userbtn5_R);
                UserSw_Array[5].WindObjMap.Add(2, ((MainSurfaceDm)MyDeviceManager).MyDebugWindows.Userbtn6_R);
                UserSw_Array[6].WindObjMap.Add(2, ((MainSurfaceDm)MyDeviceManager).MyDebugWindows.Userbtn7_R);
                UserSw_Array[7].WindObjMap.Add(2, ((MainSurfaceDm)MyDeviceManager).MyDebugWindows.Userbtn8_R);
                UserSw_Array[8].WindObjMap.Add(2, ((MainSurfaceDm)MyDeviceManager).MyDebugWindows.Userbtn9_R);
                UserSw_Array[9].WindObjMap.Add(2, ((MainSurfaceDm)MyDeviceManager).MyDebugWindows.Userbtn10_R);
                Set1Sw.WindObjMap.Add(2, ((MainSurfaceDm)MyDeviceManager).MyDebugWindows.Rbtn1);
                Set2Sw.WindObjMap.Add(2, ((MainSurfaceDm)MyDeviceManager).MyDebugWindows.Rbtn2);
                OptionSw.WindObjMap.Add(2, ((MainSurfaceDm)MyDeviceManager).MyDebugWindows.Usergrpbtn);
            }

            // Runs last so that every entry added above, including the set, GoTo and
            // layer-activate variables, gets this object as Parent.
            foreach (KeyValuePair<StateVariableIDs.UserDefButtonsCtrl, StateVars> kvp in SvMap)
            {
                StateVars SvTemp = (StateVars)kvp.Value;
                SvTemp.Parent = this;
            }

         }

        /// <summary>
        /// Turns the string stored for one button into an assignment. The string is either an
        /// option name, optionally followed by a comma and a GoTo target, which UserOptionDataObj
        /// resolves to an option id, or a number of 23 or more naming a custom layer. Option ids of
        /// 8 and above get a caption written straight to the button's OLED tile; lower ids get
        /// theirs through the tile link UserButtonAssignments makes.
        /// </summary>
        public void UserLayerButtonProcessor(ushort SwitchSvid)
        {
             int button = SwitchSvid;

            // Passed on as the mute-group SV number: it stays 3 for option ids 8 and above and
            // becomes 3 + id below 8, so id 2 gives 5.
            ushort Sw = 3;
            // Buttons 0 to 9 belong to Set 1 and 10 and up to Set 2; a button outside the current
            // set returns here, so its switch keeps whatever it was last given.
            if ((button > 9 && WhichSet == StateVariableIDs.UserDefButtonsCtrl.UserSet1) || (button < 10 && WhichSet == StateVariableIDs.UserDefButtonsCtrl.UserSet2))
            {
                // if we not use given set of buttons => exit
                return;
            }
            string NextLayerName = "";

            StateVars SvTemp;

            // The id must have a string variable in SvMap: a missing key leaves SvTemp null and
            // reading Data throws, which EntryPointMessage then logs.
            SvMap.TryGetValue((StateVariableIDs.UserDefButtonsCtrl)(byte)SwitchSvid, out SvTemp);
            string NewText = ((StateVarsString)SvTemp).Data;

            #region Split GOTO data
            // A button with no stored string is skipped and keeps its current assignment.
            if (NewText == null)
                return;
            string LayerName = NewText;
            // A GoTo string needs a comma: "GoTo,Mix 3" gives LayerName "GoTo" and NextLayerName
            // "Mix 3", text after a second comma is dropped, and a GoTo string with no comma
            // throws when Tmp[1] is read.
            if (NewText.Contains("GoTo"))
            {
                string[] Tmp = NewText.Split(',');
                LayerName = Tmp[0];
                NextLayerName = Tmp[1];
            }
            #endregion

            // A null result sends the text down the numeric path; anything else is used as the
            // option id, compared with 8 and passed on as OptionSVID.
            dynamic tmpSvId = UserOptionDataObj.GetSvidFromName(LayerName);
                if (tmpSvId == null)
                {
                    // Here the text must be a number: Convert.ToUInt16 throws on other text or
                    // values over 65535, and the byte cast below wraps values over 255, so "300"
                    // becomes 44 and opens custom layer 21.
                    ushort tmpOptionNum = Convert.ToUInt16(NewText);
                    if (tmpOptionNum >= 23) // LayerLib numbers, 0 to 22 reserved for StateVariablesUserDef Enum
                    {
                        UpdateButtontoLayer(button, (byte)tmpOptionNum);
                    }
                    else
                    {
                        // case when showconfig didn't get some names or empty data
                    }
                }
                else
                {
                    //Compose OLED Text
                    string OLedText = UserOptionDataObj.GetButtonNameFromSvid(tmpSvId);
                    Color OLedColour = UserOptionDataObj.GetColorFromSvid(tmpSvId);
                    SwitchDrv.SwitchColours[] SwColour = UserOptionDataObj.GetSwitchDrvColorFromSvid(tmpSvId);

                    // Only ids 8 and above write the caption here; for lower ids
                    // UserButtonAssignments links the OLED tile to a mute controller instead.
                    if (tmpSvId >= (ushort)8)
                    {
                        // Folds a Set 2 button back to its position on this side: with ten
                        // buttons, button 13 becomes 3, which is odd, so OLED 1 tile 17 shows the
                        // text.
                        int OledButton = button;
                        if (OledButton >= BaseObject.MaxUserDefButtons)
                            OledButton -= BaseObject.MaxUserDefButtons;
                        if (IsOdd(OledButton))
                        {
                            OledArray[OledButton / 2].updateTextData(17, OLedText + UserOptionDataObj.GoToNameButton(NextLayerName));
                        }
                        else
                        {
                            OledArray[OledButton / 2].updateTextData(16, OLedText + UserOptionDataObj.GoToNameButton(NextLayerName));
                        }
                    }
                    else
                    {
                        Sw = (ushort)(Sw + (ushort)tmpSvId);
                    }

                    // NewText, not LayerName, is passed as ButtonName, so a GoTo button hands over
                    // the whole "X,Y" string, while NextLayerName supplies the GoTo target.
                    UserButtonAssignments((ushort)button, Sw, tmpSvId, SwColour, NewText, NextLayerName);
                }

        }

        /// <summary>
        /// Option 23 is custom layer 0, so option 25 looks for the file whose Number attribute is
        /// 2. Only the first match is used; with no match the button and its OLED stay as they
        /// were.
        /// </summary>
        private void UpdateButtontoLayer(int button, byte optionum)
        {
            int customLayerNumber = optionum - 23;

            // The layer folder is reread on every call, and errors from it are outside the try
            // below, so they reach the caller.
            CreateLayerList();

            foreach (LayerLibItem item in layertolist)
            {
                if (item.Number == customLayerNumber)
                {

                    try
                    {
                        string OLedText = item.Name;

                        int layerColorCode = item.Colour;
                        // Both the off and on colours come from the layer's Colour code, so the
                        // switch shows one colour in both states; a code outside
                        // CustomLayerColourOrderSwitch throws and is logged below.
                        SwitchDrv.SwitchColours[] SwColour = new SwitchDrv.SwitchColours[2]
                        {
                            BaseObject.CustomLayerColourOrderSwitch[layerColorCode],
                            BaseObject.CustomLayerColourOrderSwitch[layerColorCode]
                        };

                        ushort Sw = 3;
                        int OledButton = button;
                        if (OledButton >= BaseObject.MaxUserDefButtons)
                            OledButton -= BaseObject.MaxUserDefButtons;
                        if (IsOdd(OledButton))
                        {
                            OledArray[OledButton / 2].updateTextData(17, OLedText);
                        }
                        else
                        {
                            OledArray[OledButton / 2].updateTextData(16, OLedText);
                        }

                        // Sw stays 3, and the layer name goes in as ButtonName, which the
                        // custom-layer branch of UserButtonAssignments stores for
                        // UserLayerActivateFunction to publish later.
                        UserButtonAssignments((ushort)button, Sw, (ushort)optionum, SwColour, OLedText);
                    }
                    catch (Exception ex)
                    {
                        // Any failure after a match, including a mutex timeout in
                        // UserButtonAssignments, is only logged; the break that follows still ends
                        // the search.
                        Logger.Write(string.Format(ex.ToString()), ClassSettings.Default.ProcessName);
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Rebuilds layertolist with one LayerLibItem per file in the user-defined layer folder,
        /// read from the root element's Name, Type, Colour, Active and Number attributes. The list
        /// is cleared first, so a file that fails to parse or lacks an attribute stops the build
        /// with the earlier files already added, and a missing folder makes EnumerateFiles throw.
        /// </summary>
        private void CreateLayerList()
        {
            layertolist.Clear();
            IEnumerable<string> filepaths = System.IO.Directory.EnumerateFiles(EcoProp.GalritraUserDefinedLayers);

            string content = string.Empty;
            XDocument LayerFileXml;
            foreach (string f in filepaths)
            {
                using (StreamReader sr = new StreamReader(f))
                {
                    content = sr.ReadToEnd();
                    sr.Close();
                    sr.Dispose();
                }
                LayerFileXml = XDocument.Parse(content); // goes through all files in dir

                // Type, Colour and Number go through Convert.ToInt16 and Active through
                // Convert.ToBoolean, so each attribute must hold text those accept, such as "true"
                // for Active; a missing attribute throws when Value is read.
                LayerLibItem layer = new LayerLibItem()
                {
                    Name = LayerFileXml.Root.Attribute("Name").Value,
                    Type = (LayerLibItem.LayerType)Convert.ToInt16(LayerFileXml.Root.Attribute("Type").Value),
                    Colour = Convert.ToInt16(LayerFileXml.Root.Attribute("Colour").Value),
                    Active = Convert.ToBoolean(LayerFileXml.Root.Attribute("Active").Value),
                    Number = Convert.ToInt16(LayerFileXml.Root.Attribute("Number").Value),
                };

                layertolist.Add(layer);
            }
        }
        /// <summary>
        /// The checks for 0 and 1 give the same answers as the modulo test; negative odd numbers
        /// also count as odd, since -3 % 2 is -1.
        /// </summary>
        public bool IsOdd(int value)
        {
            if (value == 1)
                return true;
            if (value == 0)
                return false;
            return (value % 2) != 0;
        }
        /// <summary>
        /// Rewires one button's switch, and for some options its OLED tile, for option id
        /// OptionSVID. Each branch first clears the switch's current links; below 8 it links to the
        /// mute controllers, 8 links two control-object variables, 9 to 21 link the option's own
        /// variable, 22 sets a GoTo target and 23 and up make the switch trigger a custom layer. It
        /// waits up to five seconds for the shared mutex and throws TimeoutException if the mutex
        /// is still held.
        /// </summary>
        public void UserButtonAssignments(ushort UserButton, ushort MuteGroupSvID, ushort OptionSVID, SwitchDrv.SwitchColours[] SwColour, string ButtonName = "", string GoToData = "")
        {
            if (!UserOptionAssignmentMutex.WaitOne(TimeSpan.FromSeconds(5)))
            {
                throw new TimeoutException("MicGainEncoderAssignmentMutex Mutex timed out.");
            }
            try
            {
                // x is the global index into the name tables and y the button number as given:
                // with ten buttons, right-side button 3 gives x = 13 and y = 3, and left-side
                // button 13 gives x = 3 and y = 13.
                ushort x = UserButton;
                ushort y = x;
                if (x >= BaseObject.MaxUserDefButtons) x -= (ushort)BaseObject.MaxUserDefButtons;
                if (!IsLeftSide) x += (ushort)BaseObject.MaxUserDefButtons;

                // status starts at 1 so that each removal loop runs at least once and repeats
                // while RemoveandDeactivateAssignment keeps returning 1.
                int status = 1;
                if (OptionSVID < 8)
                {
                    // Unassigned colours..
                    // Remove assignment from current button
                    BaseObject SwObj;
                    // The switch is found by its global name, not through UserSw_Array, because on
                    // the right side x is MaxUserDefButtons or more, past the end of this side's
                    // array.
                    MyDeviceManager.ObjectNameMap.TryGetValue(BaseObject.UserDefButtonsNames[x], out SwObj);
                    ((SwitchObj)SwObj).SurfaceUnSubscription(((SwitchObj)SwObj).SvMap, 0, Parent.DeviceServerID);

                    while (status == 1)
                    {
                        status = ButtonAssignment.RemoveandDeactivateAssignment(BaseObject.UserDefButtonsNames[x]);
                    }
                    // The switch gets two links: MuteGroupSvID on MuteControllerNames[0], and SV 4
                    // on MuteControllerNames[2 + OptionSVID], so option 0 uses the controller at
                    // index 2.
                    ButtonAssignment.AddandActivateAssignment(BaseObject.UserDefButtonsNames[x], BaseObject.MuteControllerNames[0], MuteGroupSvID, 0, 2, Message.eConnectionControlCodes.SUBSCRIBE_DONT_SEND_DISCRETE_DEFERRED, Message.eEventMode.MSG_BY_EVENT);
                    ButtonAssignment.AddandActivateAssignment(BaseObject.UserDefButtonsNames[x], BaseObject.MuteControllerNames[2 + OptionSVID], 4, 5, 5, Message.eConnectionControlCodes.SUBSCRIBE_DONT_SEND_DISCRETE_DEFERRED, Message.eEventMode.MSG_BY_EVENT);

                    // Now check its colour..
                    int TempX = x;
                    status = 1;
                    // The OLED name index is x / 2 and the tile is 16 for even x and 17 for odd x,
                    // so x = 13 gives OLED 6, tile 17. The old tile link is removed before the new
                    // one to MuteControllerNames[2 + OptionSVID] is added.
                    if (IsOdd(TempX))
                    {
                        TempX = (TempX - 1) / 2;
                        while (status == 1)
                        {
                            status = ButtonAssignment.RemoveandDeactivateAssignment(BaseObject.UserDefButtonsOledNames[TempX], 17);
                        }
                        ButtonAssignment.AddandActivateAssignment(BaseObject.UserDefButtonsOledNames[TempX], BaseObject.MuteControllerNames[2 + OptionSVID], 0, 17, 17, Message.eConnectionControlCodes.SUBSCRIBE_DONT_SEND_DISCRETE_DEFERRED, Message.eEventMode.MSG_BY_EVENT);
                    }
                    else
                    {
                        TempX = TempX / 2;
                        while (status == 1)
                        {
                            status = ButtonAssignment.RemoveandDeactivateAssignment(BaseObject.UserDefButtonsOledNames[TempX], 16);
                        }
                        ButtonAssignment.AddandActivateAssignment(BaseObject.UserDefButtonsOledNames[TempX], BaseObject.MuteControllerNames[2 + OptionSVID], 0, 16, 16, Message.eConnectionControlCodes.SUBSCRIBE_DONT_SEND_DISCRETE_DEFERRED, Message.eEventMode.MSG_BY_EVENT);
                    }
                }
                else
                {
                    // Send the rest to the audiorac
                    while (status == 1)
                    {
                        // For options 8 and up, the switch links and the tile link are removed and
                        // no new tile link is added; the callers write the caption text for these
                        // options directly before this method runs.
                        status = ButtonAssignment.RemoveandDeactivateAssignment(BaseObject.UserDefButtonsNames[x]);
                    }

                    int TempX = x;
                    status = 1;
                    if (IsOdd(TempX))
                    {
                        TempX = (TempX - 1) / 2;
                        while (status == 1)
                        {
                            status = ButtonAssignment.RemoveandDeactivateAssignment(BaseObject.UserDefButtonsOledNames[TempX], 17);
                        }
                    }
                    else
                    {
                        TempX = TempX / 2;
                        while (status == 1)
                        {
                            status = ButtonAssignment.RemoveandDeactivateAssignment(BaseObject.UserDefButtonsOledNames[TempX], 16);
                        }
                    }

                    BaseObject SwObj;
                    MyDeviceManager.ObjectNameMap.TryGetValue(BaseObject.UserDefButtonsNames[x], out SwObj);
                    ((SwitchObj)SwObj).SurfaceUnSubscription(((SwitchObj)SwObj).SvMap, 0, Parent.DeviceServerID);
                    // Option 8 links the switch to two variables of the control object at index y:
                    // SV 8, and SV 40 on the switch's variable 2.
                    if (OptionSVID == 8)
                    {
                        ButtonAssignment.AddandActivateAssignment(BaseObject.UserDefButtonsNames[x], BaseObject.UserControlObjNames[y], 8, 0, 0, Message.eConnectionControlCodes.SET_IMMEDIATE, Message.eEventMode.MSG_BY_EVENT);
                        ButtonAssignment.AddandActivateAssignment(BaseObject.UserDefButtonsNames[x], BaseObject.UserControlObjNames[y], 40, 2, 2, Message.eConnectionControlCodes.SET_IMMEDIATE, Message.eEventMode.MSG_BY_EVENT);
                        ((SwitchObj)SwObj).SetupSwitchColours(SwColour[0], SwColour[1]); // In case we need updates from any other Layer sends..
                    }
                    else if (OptionSVID >= 23) // we assign ConXMenu layers starting from 23
                    {
                        // Stores the layer name for slot x, then subscribes the switch to this
                        // object's SV 70 + x without notifying, so a press reaches
                        // UserLayerActivateFunction, which publishes this name. x must be below
                        // MaxUserButtons / 2, the size of LayerActivatesStrings.
                        LayerActivatesStrings[x] = ButtonName;
                        ((SwitchObj)SwObj).SurfaceUnSubscription(((SwitchObj)SwObj).SvMap, 0, Parent.DeviceServerID);
                        ((SwitchObj)SwObj).SurfaceSubscriptionNoNotify(((SwitchObj)SwObj).SvMap, 0, (ushort)(70 + x), Handle, Parent.DeviceServerID);
                        ((SwitchObj)SwObj).SetupSwitchColours(SwColour[0], SwColour[1]);
                    }
                    else if (OptionSVID == 22) // we capture GoTo layers button
                    {
                        // Builds the target number from GoToData's digits plus a base chosen by
                        // keyword: "Chan 4" gives 0 + 4, "Mon 2" gives the monitor base and drops
                        // the digits, and anything else, such as "Mix 3", gives MaxInputChannels +
                        // 3. "Chan" is tested first, so text holding both keywords counts as a
                        // channel.
                        ushort TmpSvid = 0;
                        // All digits are joined wherever they sit, so "Mix1a2" gives 12; text with
                        // no digits gives 0, and a number beyond the Int16 range throws
                        // OverflowException.
                        string Tmp3 = new string(GoToData.Where(char.IsDigit).ToArray());
                        int buttonnum = Tmp3.Length > 0 ? Convert.ToInt16(Tmp3) : 0;

                        if (GoToData.Contains("Chan"))
                        {
                            TmpSvid = 0;
                        }
                        else if (GoToData.Contains("Mon"))
                        {
                            buttonnum = 0;
                            TmpSvid = (ushort)(BaseObject.MaxInputChannels + BaseObject.MaxOutputChannels + BaseObject.NumberOfExtraSlots + BaseObject.MaxMixChannels);
                        }
                        else
                        {
                            // Assume its a Mix
                            TmpSvid = (ushort)BaseObject.MaxInputChannels;
                        }
                        // The target is stored below in a byte variable, so sums over 255 wrap,
                        // with 260 becoming 4.
                        TmpSvid += (ushort)buttonnum;


                        ((SwitchObj)SwObj).SetupSwitchColours(SwColour[0], SwColour[1]);
                        // Tmp4 picks the GoTo variable and, on the left, the control object: y on
                        // the right and y + 20 on the left, so left button 3 uses SV 53 and
                        // UserControlObjNames[23]. SV 30 + Tmp4 must exist, which needs Tmp4 below
                        // MaxUserButtons, or the cast of a null SvTmp throws.
                        ushort Tmp4 = y;
                        if (IsLeftSide) Tmp4 += 20;
                        StateVars SvTmp;
                        SvMap.TryGetValue((StateVariableIDs.UserDefButtonsCtrl)(byte)(30 + Tmp4), out SvTmp);
                        ((StateVarsSwitch)SvTmp).Data = (byte)TmpSvid;
                        // Pushes the new target to the variable's subscribers; AudioRackRunnin
                        // pairs SV 30 + x with SV 41 of UserControlObjNames[x].
                        SvTmp.NotifySubscriber();

                        if (IsLeftSide)
                        {
                            ButtonAssignment.AddandActivateAssignment(BaseObject.UserDefButtonsNames[x], BaseObject.UserControlObjNames[Tmp4], 22, 0, 2, Message.eConnectionControlCodes.SET_IMMEDIATE, Message.eEventMode.MSG_BY_EVENT);
                        }
                        else
                        {
                            ButtonAssignment.AddandActivateAssignment(BaseObject.UserDefButtonsNames[x], BaseObject.UserControlObjNames[y], 22, 0, 2, Message.eConnectionControlCodes.SET_IMMEDIATE, Message.eEventMode.MSG_BY_EVENT);
                        }
                    }
                    else
                    {
                        // Options 9 to 21 link the switch to the control object's variable whose
                        // number equals the option id.
                        ButtonAssignment.AddandActivateAssignment(BaseObject.UserDefButtonsNames[x], BaseObject.UserControlObjNames[y], OptionSVID, 0, 2, Message.eConnectionControlCodes.SET_IMMEDIATE, Message.eEventMode.MSG_BY_EVENT);
                        ((SwitchObj)SwObj).SetupSwitchColours(SwColour[0], SwColour[1]);
                    }

                }
            }
            finally
            {
                UserOptionAssignmentMutex.ReleaseMutex();
            }

        }

        /// <summary>
        /// Runs when a custom-layer switch writes SV 70 + slot. The name sent out through
        /// RemoteActivateSv comes from LayerActivatesStrings[SvID - 70], set when the button was
        /// assigned, not from the incoming data, so SV 72 publishes slot 2's name.
        /// </summary>
        private void UserLayerActivateFunction(ushort SvID)
        {
            StateVars SvTemp;
            SvMap.TryGetValue((StateVariableIDs.UserDefButtonsCtrl)(byte)SvID, out SvTemp);
            int Index = SvID - 70;
            string LayerName;
            LayerName = ((StateVarsString)SvTemp).Data;

            LayerName = LayerActivatesStrings[Index];
            RemoteActivateSv.Data = LayerName;
            RemoteActivateSv.NotifySubscriber();
        }

        /// <summary>
        /// Runs for every DataMsg on either set id, whatever value it carries; it lights the chosen
        /// set's switch and rebuilds that set's buttons from their stored strings.
        /// </summary>
        public void UserSetFunction(ushort SwitchSvid)
        {
            StateVars SvTemp;
            SvMap.TryGetValue((StateVariableIDs.UserDefButtonsCtrl)(byte)SwitchSvid, out SvTemp);
            // While startflag is still false, Set 2 is ignored and WhichSet stays Set 1, so the
            // loop below reruns buttons 0 to 9, the set the switches still show.
            WhichSet = startflag ? (StateVariableIDs.UserDefButtonsCtrl)(byte)SwitchSvid : StateVariableIDs.UserDefButtonsCtrl.UserSet1;
            // StartButton 0 reprocesses buttons 0 to MaxUserDefButtons - 1; 10 starts from button
            // 10, so with ten buttons Set 2 covers 10 to 19.
            ushort StartButton = 0;

            switch (((StateVariableIDs.UserDefButtonsCtrl)(byte)SwitchSvid))
            {
                case StateVariableIDs.UserDefButtonsCtrl.UserSet1:
                    Set1Sw.updateSwitchStatus(1);
                    Set2Sw.updateSwitchStatus(0);
                    startflag = true;
                    break;
                case StateVariableIDs.UserDefButtonsCtrl.UserSet2:
                    if (startflag)
                    {
                        Set2Sw.updateSwitchStatus(1);
                        Set1Sw.updateSwitchStatus(0);
                        StartButton = 10;
                    }
                    break;
            }
            // Force a reevaluate on all layersendbuttons
            for (int x = 0; x < BaseObject.MaxUserDefButtons; x++)
            {
                // The id passes through the MasterLayerCtrl enum only as a cast; the number handed
                // on is StartButton + x.
                StateVariableIDs.MasterLayerCtrl SvId = (StateVariableIDs.MasterLayerCtrl)(byte)(StartButton + x);
                UserLayerButtonProcessor((ushort)SvId);
            }
        }

        public void UserWindowFunction(ushort SwitchSvid) //Edit Button clicked
        {

        }

        /// <summary>
        /// Takes no action for any type; the switch and keyboard cases break at once.
        /// </summary>
        public override void HardwareCallback(int Type, int Index, float Data)
        {
            switch (Type)
            {
                case (int)SurfaceHardware.eInterfaceTypes.SWITCH:
                    {
                        break;
                    }
                case (int)SurfaceHardware.eInterfaceTypes.KEYBOARD:
                    {
                        break;
                    }
            }
        }

        /// <summary>
        /// Needs Initdata to have run, because OledArray holds null entries until then.
        /// </summary>
        public void InitOleds()
        {
            for (int x = 0; x < OledArray.Length; x++)
            {
                OledArray[x].ClearScreen();
            }
        }

        /// <summary>
        /// Maps each hardware event id to the object name that should receive it, using the same
        /// name slots Initdata gave the switches. With N as MaxUserDefButtons, BaseAddress 0 uses
        /// names 0 to 9, 2N and 2N + 1 plus MuteControllerNames[1]; any other BaseAddress uses N *
        /// BaseAddress to that plus 9, and 2N + 3 to 2N + 5. HardwareEventMap is a Dictionary, so a
        /// second call for the same side throws on Add.
        /// </summary>
        public void addHardwareEventsIn()
        {
            Dictionary<BaseObject.HardwareEventIds, string> HardwareEventMap = MyDeviceManager.HardwareEventMap;
            // Recomputed because Initdata leaves OffsetAddress holding the OLED offset.
            OffsetAddress = BaseObject.MaxUserDefButtons * BaseAddress;
            if (BaseAddress == 0)
            {
                //User defined buttons thats used when using this one control object multiple times..
                HardwareEventMap.Add(BaseObject.HardwareEventIds.HardwareUserLayerLeft_01, BaseObject.UserDefButtonsNames[OffsetAddress]);
                HardwareEventMap.Add(BaseObject.HardwareEventIds.HardwareUserLayerLeft_02, BaseObject.UserDefButtonsNames[1 + OffsetAddress]);
                HardwareEventMap.Add(BaseObject.HardwareEventIds.HardwareUserLayerLeft_03, BaseObject.UserDefButtonsNames[2 + OffsetAddress]);
                HardwareEventMap.Add(BaseObject.HardwareEventIds.HardwareUserLayerLeft_04, BaseObject.UserDefButtonsNames[3 + OffsetAddress]);
                HardwareEventMap.Add(BaseObject.HardwareEventIds.HardwareUserLayerLeft_05, BaseObject.UserDefButtonsNames[4 + OffsetAddress]);
                HardwareEventMap.Add(BaseObject.HardwareEventIds.HardwareUserLayerLeft_06, BaseObject.UserDefButtonsNames[5 + OffsetAddress]);
                HardwareEventMap.Add(BaseObject.HardwareEventIds.HardwareUserLayerLeft_07, BaseObject.UserDefButtonsNames[6 + OffsetAddress]);
                HardwareEventMap.Add(BaseObject.HardwareEventIds.HardwareUserLayerLeft_08, BaseObject.UserDefButtonsNames[7 + OffsetAddress]);
                HardwareEventMap.Add(BaseObject.HardwareEventIds.HardwareUserLayerLeft_09, BaseObject.UserDefButtonsNames[8 + OffsetAddress]);
                HardwareEventMap.Add(BaseObject.HardwareEventIds.HardwareUserLayerLeft_10, BaseObject.UserDefButtonsNames[9 + OffsetAddress]);
                HardwareEventMap.Add(BaseObject.HardwareEventIds.HardwareUserLayerLeft_Set1, BaseObject.UserDefButtonsNames[BaseObject.MaxUserDefButtons * 2]);
                HardwareEventMap.Add(BaseObject.HardwareEventIds.HardwareUserLayerLeft_Set2, BaseObject.UserDefButtonsNames[BaseObject.MaxUserDefButtons * 2 + 1]);
                HardwareEventMap.Add(BaseObject.HardwareEventIds.HardwareMuteGrpSetup, BaseObject.MuteControllerNames[1]);
            }
            else 
            {
                //User defined buttons thats used when using this one control object multiple times..
                HardwareEventMap.Add(BaseObject.HardwareEventIds.HardwareUserLayerRight_01, BaseObject.UserDefButtonsNames[OffsetAddress]);
                HardwareEventMap.Add(BaseObject.HardwareEventIds.HardwareUserLayerRight_02, BaseObject.UserDefButtonsNames[1 + OffsetAddress]);
                HardwareEventMap.Add(BaseObject.HardwareEventIds.HardwareUserLayerRight_03, BaseObject.UserDefButtonsNames[2 + OffsetAddress]);
                HardwareEventMap.Add(BaseObject.HardwareEventIds.HardwareUserLayerRight_04, BaseObject.UserDefButtonsNames[3 + OffsetAddress]);
                HardwareEventMap.Add(BaseObject.HardwareEventIds.HardwareUserLayerRight_05, BaseObject.UserDefButtonsNames[4 + OffsetAddress]);
                HardwareEventMap.Add(BaseObject.HardwareEventIds.HardwareUserLayerRight_06, BaseObject.UserDefButtonsNames[5 + OffsetAddress]);
                HardwareEventMap.Add(BaseObject.HardwareEventIds.HardwareUserLayerRight_07, BaseObject.UserDefButtonsNames[6 + OffsetAddress]);
                HardwareEventMap.Add(BaseObject.HardwareEventIds.HardwareUserLayerRight_08, BaseObject.UserDefButtonsNames[7 + OffsetAddress]);
                HardwareEventMap.Add(BaseObject.HardwareEventIds.HardwareUserLayerRight_09, BaseObject.UserDefButtonsNames[8 + OffsetAddress]);
                HardwareEventMap.Add(BaseObject.HardwareEventIds.HardwareUserLayerRight_10, BaseObject.UserDefButtonsNames[9 + OffsetAddress]);
                HardwareEventMap.Add(BaseObject.HardwareEventIds.HardwareUserLayerRight_Set1, BaseObject.UserDefButtonsNames[BaseObject.MaxUserDefButtons * 2 + 3]);
                HardwareEventMap.Add(BaseObject.HardwareEventIds.HardwareUserLayerRight_Set2, BaseObject.UserDefButtonsNames[BaseObject.MaxUserDefButtons * 2 + 4]);
                HardwareEventMap.Add(BaseObject.HardwareEventIds.HardwareUserLayerRight_UserOptions, BaseObject.UserDefButtonsNames[BaseObject.MaxUserDefButtons * 2 + 5]);
            }
        }

        /// <summary>
        /// Builds the assignment set that links this object's button and set variables to
        /// AudioRack, the mute controller and the control objects, then activates it.
        /// UserButtonAssignments uses ButtonAssignment, so this must run before any button data is
        /// processed.
        /// </summary>
        public void AudioRackRunnin()
        {
            ButtonAssignment = new AssignmentSet("User Button Assignments", MyDeviceManager);

            if (!IsLeftSide)
            {
                // In each call the third number belongs to the other object and the last two to
                // the first-named one, as the OLED calls in UserButtonAssignments pass their own
                // tiles 16 and 17 there. On the right, this object's SVs 10 to 19 pair with
                // AudioRack 51 to 60 and SVs 0 to 9 with 31 to 40.
                ButtonAssignment.AddAssignment(Name, "AudioRack", 51, 10, 10, Message.eConnectionControlCodes.SET_IMMEDIATE, Message.eEventMode.MSG_BY_EVENT);
                ButtonAssignment.AddAssignment(Name, "AudioRack", 52, 11, 11, Message.eConnectionControlCodes.SET_IMMEDIATE, Message.eEventMode.MSG_BY_EVENT);
                ButtonAssignment.AddAssignment(Name, "AudioRack", 53, 12, 12, Message.eConnectionControlCodes.SET_IMMEDIATE, Message.eEventMode.MSG_BY_EVENT);
                ButtonAssignment.AddAssignment(Name, "AudioRack", 54, 13, 13, Message.eConnectionControlCodes.SET_IMMEDIATE, Message.eEventMode.MSG_BY_EVENT);
                ButtonAssignment.AddAssignment(Name, "AudioRack", 55, 14, 14, Message.eConnectionControlCodes.SET_IMMEDIATE, Message.eEventMode.MSG_BY_EVENT);
                ButtonAssignment.AddAssignment(Name, "AudioRack", 56, 15, 15, Message.eConnectionControlCodes.SET_IMMEDIATE, Message.eEventMode.MSG_BY_EVENT);
                ButtonAssignment.AddAssignment(Name, "AudioRack", 57, 16, 16, Message.eConnectionControlCodes.SET_IMMEDIATE, Message.eEventMode.MSG_BY_EVENT);
                ButtonAssignment.AddAssignment(Name, "AudioRack", 58, 17, 17, Message.eConnectionControlCodes.SET_IMMEDIATE, Message.eEventMode.MSG_BY_EVENT);
                ButtonAssignment.AddAssignment(Name, "AudioRack", 59, 18, 18, Message.eConnectionControlCodes.SET_IMMEDIATE, Message.eEventMode.MSG_BY_EVENT);
                ButtonAssignment.AddAssignment(Name, "AudioRack", 60, 19, 19, Message.eConnectionControlCodes.SET_IMMEDIATE, Message.eEventMode.MSG_BY_EVENT);
                ButtonAssignment.AddAssignment(Name, "AudioRack", 31, 0, 0, Message.eConnectionControlCodes.SET_IMMEDIATE, Message.eEventMode.MSG_BY_EVENT);
                ButtonAssignment.AddAssignment(Name, "AudioRack", 32, 1, 1, Message.eConnectionControlCodes.SET_IMMEDIATE, Message.eEventMode.MSG_BY_EVENT);
                ButtonAssignment.AddAssignment(Name, "AudioRack", 33, 2, 2, Message.eConnectionControlCodes.SET_IMMEDIATE, Message.eEventMode.MSG_BY_EVENT);
                ButtonAssignment.AddAssignment(Name, "AudioRack", 34, 3, 3, Message.eConnectionControlCodes.SET_IMMEDIATE, Message.eEventMode.MSG_BY_EVENT);
                ButtonAssignment.AddAssignment(Name, "AudioRack", 35, 4, 4, Message.eConnectionControlCodes.SET_IMMEDIATE, Message.eEventMode.MSG_BY_EVENT);
                ButtonAssignment.AddAssignment(Name, "AudioRack", 36, 5, 5, Message.eConnectionControlCodes.SET_IMMEDIATE, Message.eEventMode.MSG_BY_EVENT);
                ButtonAssignment.AddAssignment(Name, "AudioRack", 37, 6, 6, Message.eConnectionControlCodes.SET_IMMEDIATE, Message.eEventMode.MSG_BY_EVENT);
                ButtonAssignment.AddAssignment(Name, "AudioRack", 38, 7, 7, Message.eConnectionControlCodes.SET_IMMEDIATE, Message.eEventMode.MSG_BY_EVENT);
                ButtonAssignment.AddAssignment(Name, "AudioRack", 39, 8, 8, Message.eConnectionControlCodes.SET_IMMEDIATE, Message.eEventMode.MSG_BY_EVENT);
                ButtonAssignment.AddAssignment(Name, "AudioRack", 40, 9, 9, Message.eConnectionControlCodes.SET_IMMEDIATE, Message.eEventMode.MSG_BY_EVENT);

                // OptionSw's SV 0 pairs with AudioRack 71; Set1Sw and Set2Sw pair with 72 and 73,
                // which are also tied to this object's SVs 20 and 21 below.
                ButtonAssignment.AddAssignment(OptionSw.Name, "AudioRack", 71, 0, 2, Message.eConnectionControlCodes.SET_IMMEDIATE, Message.eEventMode.MSG_BY_EVENT);

                ButtonAssignment.AddAssignment(Set1Sw.Name, "AudioRack", 72, 0, 0, Message.eConnectionControlCodes.SET_IMMEDIATE, Message.eEventMode.MSG_BY_EVENT);
                ButtonAssignment.AddAssignment(Set2Sw.Name, "AudioRack", 73, 0, 0, Message.eConnectionControlCodes.SET_IMMEDIATE, Message.eEventMode.MSG_BY_EVENT);

                ButtonAssignment.AddAssignment(Name, "AudioRack", 73, 21, 21, Message.eConnectionControlCodes.SET_IMMEDIATE, Message.eEventMode.MSG_BY_EVENT);
                ButtonAssignment.AddAssignment(Name, "AudioRack", 72, 20, 20, Message.eConnectionControlCodes.SET_IMMEDIATE, Message.eEventMode.MSG_BY_EVENT);

            }
            else
            {
                // The left side uses the next blocks: AudioRack 61 to 70 for SVs 10 to 19, 41 to
                // 50 for SVs 0 to 9, and 74 and 75 for the set switches and for SVs 20 and 21.
                ButtonAssignment.AddAssignment(Name, "AudioRack", 61, 10, 10, Message.eConnectionControlCodes.SET_IMMEDIATE, Message.eEventMode.MSG_BY_EVENT);
                ButtonAssignment.AddAssignment(Name, "AudioRack", 62, 11, 11, Message.eConnectionControlCodes.SET_IMMEDIATE, Message.eEventMode.MSG_BY_EVENT);
                ButtonAssignment.AddAssignment(Name, "AudioRack", 63, 12, 12, Message.eConnectionControlCodes.SET_IMMEDIATE, Message.eEventMode.MSG_BY_EVENT);
                ButtonAssignment.AddAssignment(Name, "AudioRack", 64, 13, 13, Message.eConnectionControlCodes.SET_IMMEDIATE, Message.eEventMode.MSG_BY_EVENT);
                ButtonAssignment.AddAssignment(Name, "AudioRack", 65, 14, 14, Message.eConnectionControlCodes.SET_IMMEDIATE, Message.eEventMode.MSG_BY_EVENT);
                ButtonAssignment.AddAssignment(Name, "AudioRack", 66, 15, 15, Message.eConnectionControlCodes.SET_IMMEDIATE, Message.eEventMode.MSG_BY_EVENT);
                ButtonAssignment.AddAssignment(Name, "AudioRack", 67, 16, 16, Message.eConnectionControlCodes.SET_IMMEDIATE, Message.eEventMode.MSG_BY_EVENT);
                ButtonAssignment.AddAssignment(Name, "AudioRack", 68, 17, 17, Message.eConnectionControlCodes.SET_IMMEDIATE, Message.eEventMode.MSG_BY_EVENT);
                ButtonAssignment.AddAssignment(Name, "AudioRack", 69, 18, 18, Message.eConnectionControlCodes.SET_IMMEDIATE, Message.eEventMode.MSG_BY_EVENT);
                ButtonAssignment.AddAssignment(Name, "AudioRack", 70, 19, 19, Message.eConnectionControlCodes.SET_IMMEDIATE, Message.eEventMode.MSG_BY_EVENT);
                ButtonAssignment.AddAssignment(Name, "AudioRack", 41, 0, 0, Message.eConnectionControlCodes.SET_IMMEDIATE, Message.eEventMode.MSG_BY_EVENT);
                ButtonAssignment.AddAssignment(Name, "AudioRack", 42, 1, 1, Message.eConnectionControlCodes.SET_IMMEDIATE, Message.eEventMode.MSG_BY_EVENT);
                ButtonAssignment.AddAssignment(Name, "AudioRack", 43, 2, 2, Message.eConnectionControlCodes.SET_IMMEDIATE, Message.eEventMode.MSG_BY_EVENT);
                ButtonAssignment.AddAssignment(Name, "AudioRack", 44, 3, 3, Message.eConnectionControlCodes.SET_IMMEDIATE, Message.eEventMode.MSG_BY_EVENT);
                ButtonAssignment.AddAssignment(Name, "AudioRack", 45, 4, 4, Message.eConnectionControlCodes.SET_IMMEDIATE, Message.eEventMode.MSG_BY_EVENT);
                ButtonAssignment.AddAssignment(Name, "AudioRack", 46, 5, 5, Message.eConnectionControlCodes.SET_IMMEDIATE, Message.eEventMode.MSG_BY_EVENT);
                ButtonAssignment.AddAssignment(Name, "AudioRack", 47, 6, 6, Message.eConnectionControlCodes.SET_IMMEDIATE, Message.eEventMode.MSG_BY_EVENT);
                ButtonAssignment.AddAssignment(Name, "AudioRack", 48, 7, 7, Message.eConnectionControlCodes.SET_IMMEDIATE, Message.eEventMode.MSG_BY_EVENT);
                ButtonAssignment.AddAssignment(Name, "AudioRack", 49, 8, 8, Message.eConnectionControlCodes.SET_IMMEDIATE, Message.eEventMode.MSG_BY_EVENT);
                ButtonAssignment.AddAssignment(Name, "AudioRack", 50, 9, 9, Message.eConnectionControlCodes.SET_IMMEDIATE, Message.eEventMode.MSG_BY_EVENT);

                // On the left the Top_3 switch goes to SV 1 of MuteControllerNames[0] instead of
                // to AudioRack.
                ButtonAssignment.AddAssignment(MuteGroupSw.Name, BaseObject.MuteControllerNames[0], 1, 0, 2, Message.eConnectionControlCodes.SET_IMMEDIATE, Message.eEventMode.MSG_BY_EVENT);

                ButtonAssignment.AddAssignment(Set1Sw.Name, "AudioRack", 74, 0, 0, Message.eConnectionControlCodes.SET_IMMEDIATE, Message.eEventMode.MSG_BY_EVENT);
                ButtonAssignment.AddAssignment(Set2Sw.Name, "AudioRack", 75, 0, 0, Message.eConnectionControlCodes.SET_IMMEDIATE, Message.eEventMode.MSG_BY_EVENT);

                ButtonAssignment.AddAssignment(Name, "AudioRack", 75, 21, 21, Message.eConnectionControlCodes.SET_IMMEDIATE, Message.eEventMode.MSG_BY_EVENT);
                ButtonAssignment.AddAssignment(Name, "AudioRack", 74, 20, 20, Message.eConnectionControlCodes.SET_IMMEDIATE, Message.eEventMode.MSG_BY_EVENT);
            }
            // Unlike the entries above, these GoTo links are added and activated one at a time;
            // each control object's SV 41 pairs with this object's SV 30 + x.
            for (int x = 0; x < BaseObject.MaxUserButtons; x++)
            {
                ButtonAssignment.AddandActivateAssignment(Name, BaseObject.UserControlObjNames[x], 41, (ushort)(30 + x), (ushort)(30 + x), Message.eConnectionControlCodes.SET_IMMEDIATE, Message.eEventMode.MSG_BY_EVENT);

            }
            // Added on both sides; ActivateSet then turns on the entries added with AddAssignment,
            // and only after that is RunningFlag set.
            ButtonAssignment.AddAssignment(Name, "AudioRack", 76, 90, 90, Message.eConnectionControlCodes.SET_IMMEDIATE, Message.eEventMode.MSG_BY_EVENT);
            ButtonAssignment.ActivateSet();
            RunningFlag = true;
        }

        /// <summary>
        /// DataMsg decodes the value and then runs any handler. DataFloatMsg only decodes. Any
        /// exception, including those from handlers, is logged, and the method still returns 0.
        /// </summary>
        public override ushort EntryPointMessage(Message message)
        {
            StateVariableIDs.UserDefButtonsCtrl SvId;
            StateVars SvTemp;
            try
            {
                if (message.MessageType == Message.eMsgType.DataMsg)
                {
                    ushort Svid = message.SvParamID;
                    // SvMap is looked up with the id cut to a byte, while SvFunctionMap uses the
                    // full id, so an id of 300 decodes into key 44 and runs no handler.
                    SvId = (StateVariableIDs.UserDefButtonsCtrl)(byte)Svid;
                    SvMap.TryGetValue(SvId, out SvTemp);
                    // A missing key leaves SvTemp null, and it is passed to DecodeMessage as it
                    // is.
                    DecodeMessage(message, SvTemp);
                    CommandHandler ch;
                    SvFunctionMap.TryGetValue(Svid, out ch);
                    if (ch != null)
                    {
                        ch(Svid);
                    }
                }
                else if (message.MessageType == Message.eMsgType.DataFloatMsg)
                {
                    ushort Svid = message.SvParamID;
                    SvId = (StateVariableIDs.UserDefButtonsCtrl)(byte)Svid;
                    SvMap.TryGetValue(SvId, out SvTemp);
                    DecodeMessage(message, SvTemp);
                }
                else
                {
                    base.EntryPointMessage(message);
                }
            }
            catch (Exception e)
            {
                Logger.Write(string.Format("Can't find SV in this UserDefsButtons object {0}", Name), ClassSettings.Default.ProcessName);
                Logger.Write(string.Format("Exception {0}", e), ClassSettings.Default.ProcessName);
            }
            return (0);
        }
        /// <summary>
        /// Returns null for an id with no entry; ids over 255 wrap, so 256 looks up key 0.
        /// </summary>
        public override StateVars getSV(ushort SvNumber)
        {
            StateVars SvTemp;
            SvMap.TryGetValue((StateVariableIDs.UserDefButtonsCtrl)(byte)SvNumber, out SvTemp);
            return SvTemp;
        }

    }
}
