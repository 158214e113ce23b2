/*
 * Builds and runs one side's bank of user-defined buttons on the main surface, together with the
 * OLED displays that label them. Initdata creates the switch and OLED objects, registers them with
 * the device manager by handle and by name, and fills SvMap with state variables and SvFunctionMap
 * with the handlers for them. addHardwareEventsIn maps the side's key events to those switch
 * names, and AudioRackRunnin builds the AssignmentSet that links the state variables to
 * "AudioRack". AudioRackRunnin must run after Initdata, because it reads the control switch names,
 * and before any reassignment, because UserButtonAssignments uses the set it creates. GUI messages
 * enter through EntryPointMessage, which stores the new value and runs the matching handler;
 * button data is then turned into OLED legends and new switch assignments under a static mutex.
 */
namespace Galritra.Objects
{
  using System;
  using System.Collections.Generic;
  using System.Windows;
  using System.Windows.Controls;
  using MelriRa.Logins;
  using Galritra;
  using Galritra.Objects.StateVariablesIds.StateVariableIDs;
  using Galritra.Messages;
  using System.Windows.Media;
  using LorroFen;
  using System.Threading;
  using System.Linq;
  using Etype_MainSurface;
  using Microsoft.Practices.EnterpriseLibrary.Logging;

  public class UserDefsButtonsObj : SurfaceObject
  {
    /// <summary>
    /// Signature of every handler in SvFunctionMap; the argument is the id of the state variable
    /// that just changed.
    /// </summary>
    public delegate void CommandHandler(ushort SvID);

    /// <summary>
    /// The mutex used to prevent simultaneous updates of user button option assignments
    /// </summary>
    private static readonly Mutex UserOptionAssignmentMutex = new Mutex();

    /// <summary>
    /// Maps a state variable id to the handler EntryPointMessage runs after decoding a
    /// GuiValueChange; ids with no entry only have their stored value updated.
    /// </summary>
    public Dictionary<ushort, CommandHandler> SvFunctionMap = new Dictionary<ushort, CommandHandler>();

    /// <summary>
    /// Every state variable this object exposes; all lookups cast the ushort id through byte first,
    /// so only the low 8 bits of an id select an entry.
    /// </summary>
    public Dictionary<UserDefButtonsCtrl, StateVars> SvMap = new Dictionary<UserDefButtonsCtrl, StateVars>();

    /// <summary>
    /// Set true only at the end of AudioRackRunnin, after the assignment set has been activated.
    /// </summary>
    public bool RunningFlag;

    /// <summary>
    /// One switch per user button on this side, filled by Initdata.
    /// </summary>
    private SwitchObj[] UserSw_Array = new SwitchObj[BaseObject.MaxUserDefButtons];

    /// <summary>
    /// Each OLED labels two adjacent buttons: button / 2 picks the display, an even button writes
    /// TextData1 and an odd one TextData2.
    /// </summary>
    private ColourOled96_96Obj[] OledArray = new ColourOled96_96Obj[BaseObject.MaxUserDefOleds];

    /// <summary>
    /// Set1Sw and Set2Sw exist on both sides; Initdata creates OptionSw only on the right side and
    /// MuteGroupSw only on the left, so the other one of the pair stays null.
    /// </summary>
    private SwitchObj Set1Sw;
    private SwitchObj Set2Sw;
    private SwitchObj OptionSw;
    private SwitchObj MuteGroupSw;

    /// <summary>
    /// Backing field of the WindObjMap property.
    /// </summary>
    private Dictionary<ushort, Button> windObjMap = new Dictionary<ushort, Button>();

    private int[] UserSwData_Array = new int[BaseObject.MaxUserDefButtons];

    /// <summary>
    /// Created by AudioRackRunnin; UserButtonAssignments dereferences it, so reassignment cannot
    /// happen before that call.
    /// </summary>
    private AssignmentSet ButtonAssignment;

    /// <summary>
    /// One switch state variable per user button, registered at ids 30 + i; UserButtonAssignments
    /// writes a channel reference into one of them when a GoTo option is assigned.
    /// </summary>
    private StateVarsSwitch[] GoToSvs = new StateVarsSwitch[BaseObject.MaxUserButtons];

    /// <summary>
    /// Initdata starts the left set variable at 1 and the right one at 0.
    /// </summary>
    private StateVarsSwitch UserSetLeftSv;
    private StateVarsSwitch UserSetRightSv;

    /// <summary>
    /// Registered at UserEditPage; its handler is UserWindowFunction.
    /// </summary>
    private StateVarsSwitch UserOptionEditSV;

    /// <summary>
    /// False until UserSet1 is handled once; until then UserSetFunction forces WhichSet to UserSet1
    /// and ignores a UserSet2 press.
    /// </summary>
    private bool startflag;

    /// <summary>
    /// The set currently shown; UserLayerButtonProcessor drops ids 10 and above while this is
    /// UserSet1, and ids below 10 while it is UserSet2.
    /// </summary>
    private UserDefButtonsCtrl WhichSet = UserDefButtonsCtrl.UserSet1;

    /// <summary>
    /// Layer descriptors read from disk; CreateLayerList clears and refills it on every layer
    /// lookup.
    /// </summary>
    private List<LayerLibItem> layertolist = new List<LayerLibItem>();

    /// <summary>
    /// String state variables registered at ids 70 + i; a GUI change to one of them runs
    /// UserLayerActivateFunction.
    /// </summary>
    private StateVarsString[] LayerActivates = new StateVarsString[BaseObject.MaxUserButtons / 2];

    /// <summary>
    /// Layer name per button index, written by UserButtonAssignments for layer options and read by
    /// UserLayerActivateFunction.
    /// </summary>
    private string[] LayerActivatesStrings = new string[BaseObject.MaxUserButtons / 2];

    /// <summary>
    /// Registered at RemoteLayer_Activate; UserLayerActivateFunction writes the chosen layer name
    /// here and notifies its subscribers.
    /// </summary>
    private StateVarsString RemoteActivateSv = new StateVarsString("Master", false, false);

    /// <summary>
    /// Only stores the device manager and side; every child object and state variable is created
    /// later by Initdata, so BaseAddress must be set before that call.
    /// </summary>
    public UserDefsButtonsObj(DeviceManager dm, bool IsLeft) : base(dm)
    {
      this.MyDeviceManager = dm;
      this.IsLeftSide = IsLeft;
    }

    private delegate void UpdateSwitchStatus(Button Sw, ushort SvID);

    public DeviceManager MyDeviceManager { get; set; }

    /// <summary>
    /// Selects the bank: 0 gives the left OLED driver name in Initdata and the left key events in
    /// addHardwareEventsIn, any other value the right ones; it also scales the name offsets.
    /// </summary>
    public int BaseAddress { get; set; }

    /// <summary>
    /// Recomputed before each use, in button units for switch names and in OLED units for display
    /// names.
    /// </summary>
    public int OffsetAddress { get; set; }

    public bool IsLeftSide { get; set; }

    public Dictionary<ushort, Button> WindObjMap { get { return this.windObjMap; } set { this.windObjMap = value; } }

    /// <summary>
    /// Must run once: it uses Dictionary.Add throughout, so a second call throws on the first
    /// repeated handle, name or id. Each created object takes the next handle from the device
    /// manager's currentHandle counter, which is post-incremented so handles stay unique.
    /// </summary>
    public void Initdata()
    {
      // In button units: with BaseAddress 1, switch i is named
      // UserDefButtonsNames[MaxUserDefButtons + i].
      this.OffsetAddress = BaseObject.MaxUserDefButtons * this.BaseAddress;
      for (int i = 0; i < this.UserSw_Array.Length; i++)
      {
        // Each switch is off in colour 0 and green when on, and is added to both the handle and
        // the name maps so assignments and hardware events can find it by name.
        this.UserSw_Array[i] =
          SwitchObj.Factory(
            this.MyDeviceManager, ((MainSurfaceDm)this.MyDeviceManager).currentHandle++, BaseObject.UserDefButtonsNames[i + this.OffsetAddress]);
        this.UserSw_Array[i].SetOffOnColours(0, SwitchDrv.SwitchColours.GREEN);
        ((MainSurfaceDm)this.MyDeviceManager).ObjectHandleMap.Add(this.UserSw_Array[i].Handle, this.UserSw_Array[i]);
        ((MainSurfaceDm)this.MyDeviceManager).ObjectNameMap.Add(this.UserSw_Array[i].Name, this.UserSw_Array[i]);
        this.UserSwData_Array[i] = 0;
      }

      int id = 0;
      // The control switch names follow the user button names at 2 * MaxUserDefButtons: the left
      // side takes entries +0 and +1, the right side +3, +4 and +5, because id starts at 3 there.
      if (this.IsLeftSide)
      {
        id = 0;
        this.Set1Sw = new SwitchObj(this.MyDeviceManager);
        this.Set1Sw =
          SwitchObj.Factory(
            this.MyDeviceManager, ((MainSurfaceDm)this.MyDeviceManager).currentHandle++, BaseObject.UserDefButtonsNames[(BaseObject.MaxUserDefButtons * 2) + id++]);
        this.Set1Sw.SetOffOnColours(0, SwitchDrv.SwitchColours.WHITE);
        ((MainSurfaceDm)this.MyDeviceManager).ObjectHandleMap.Add(this.Set1Sw.Handle, this.Set1Sw);
        ((MainSurfaceDm)this.MyDeviceManager).ObjectNameMap.Add(this.Set1Sw.Name, this.Set1Sw);

        this.Set2Sw = new SwitchObj(this.MyDeviceManager);
        this.Set2Sw =
          SwitchObj.Factory(
            this.MyDeviceManager, ((MainSurfaceDm)this.MyDeviceManager).currentHandle++, BaseObject.UserDefButtonsNames[(BaseObject.MaxUserDefButtons * 2) + id++]);
        this.Set2Sw.SetOffOnColours(0, SwitchDrv.SwitchColours.WHITE);
        ((MainSurfaceDm)this.MyDeviceManager).ObjectHandleMap.Add(this.Set2Sw.Handle, this.Set2Sw);
        ((MainSurfaceDm)this.MyDeviceManager).ObjectNameMap.Add(this.Set2Sw.Name, this.Set2Sw);

        // The left side's third control switch is the mute group switch, named from
        // MuteControllerNames[1] and lit red.
        this.MuteGroupSw = new SwitchObj(this.MyDeviceManager);
        this.MuteGroupSw =
          SwitchObj.Factory(
            this.MyDeviceManager, ((MainSurfaceDm)this.MyDeviceManager).currentHandle++, BaseObject.MuteControllerNames[1]);
        this.MuteGroupSw.SetOffOnColours(0, SwitchDrv.SwitchColours.RED);
        ((MainSurfaceDm)this.MyDeviceManager).ObjectHandleMap.Add(this.MuteGroupSw.Handle, this.MuteGroupSw);
        ((MainSurfaceDm)this.MyDeviceManager).ObjectNameMap.Add(this.MuteGroupSw.Name, this.MuteGroupSw);
      }
      else
      {
        id = 3;
        this.Set1Sw = new SwitchObj(this.MyDeviceManager);
        this.Set1Sw =
          SwitchObj.Factory(
            this.MyDeviceManager, ((MainSurfaceDm)this.MyDeviceManager).currentHandle++, BaseObject.UserDefButtonsNames[(BaseObject.MaxUserDefButtons * 2) + id++]);
        this.Set1Sw.SetOffOnColours(0, SwitchDrv.SwitchColours.WHITE);
        ((MainSurfaceDm)this.MyDeviceManager).ObjectHandleMap.Add(this.Set1Sw.Handle, this.Set1Sw);
        ((MainSurfaceDm)this.MyDeviceManager).ObjectNameMap.Add(this.Set1Sw.Name, this.Set1Sw);

        this.Set2Sw = new SwitchObj(this.MyDeviceManager);
        this.Set2Sw =
          SwitchObj.Factory(
            this.MyDeviceManager, ((MainSurfaceDm)this.MyDeviceManager).currentHandle++, BaseObject.UserDefButtonsNames[(BaseObject.MaxUserDefButtons * 2) + id++]);
        this.Set2Sw.SetOffOnColours(0, SwitchDrv.SwitchColours.WHITE);
        ((MainSurfaceDm)this.MyDeviceManager).ObjectHandleMap.Add(this.Set2Sw.Handle, this.Set2Sw);
        ((MainSurfaceDm)this.MyDeviceManager).ObjectNameMap.Add(this.Set2Sw.Name, this.Set2Sw);

        // The right side's third control switch is the option switch, lit amber.
        this.OptionSw = new SwitchObj(this.MyDeviceManager);
        this.OptionSw =
          SwitchObj.Factory(
            this.MyDeviceManager, ((MainSurfaceDm)this.MyDeviceManager).currentHandle++, BaseObject.UserDefButtonsNames[(BaseObject.MaxUserDefButtons * 2) + id++]);
        this.OptionSw.SetOffOnColours(0, SwitchDrv.SwitchColours.Amber);
        ((MainSurfaceDm)this.MyDeviceManager).ObjectHandleMap.Add(this.OptionSw.Handle, this.OptionSw);
        ((MainSurfaceDm)this.MyDeviceManager).ObjectNameMap.Add(this.OptionSw.Name, this.OptionSw);
      }

      // User button state variables take ids 0 up to MaxUserButtons / 2 - 1, and all share
      // UserLayerButtonProcessor, which receives the id and reads the matching variable.
      for (int i = 0; i < BaseObject.MaxUserButtons / 2; i++)
      {
        var sv = new StateVarsString("UserBtnSv", false, false);
        ushort index = (byte)((ushort)Convert.ToInt16(i));
        this.SvMap.Add((UserDefButtonsCtrl)index, sv);

        sv.Parent = this;
        this.SvFunctionMap.Add((ushort)i, this.UserLayerButtonProcessor);
      }

      // No handler is registered for RemoteLayer_Activate; it is only written and published by
      // this object.
      this.SvMap.Add(UserDefButtonsCtrl.RemoteLayer_Activate, this.RemoteActivateSv);

      // Layer activation variables start at id 70, each routed to UserLayerActivateFunction.
      for (int i = 0; i < BaseObject.MaxUserButtons / 2; i++)
      {
        this.LayerActivates[i] = new StateVarsString("", false, false);
        this.SvMap.Add((UserDefButtonsCtrl)(70 + (byte)i), this.LayerActivates[i]);
        this.SvFunctionMap.Add((ushort)(70 + i), this.UserLayerActivateFunction);
      }

      // Both set variables share UserSetFunction, which tells them apart by the id it is given.
      this.UserSetLeftSv = new StateVarsSwitch((byte)1, false, false);
      this.SvMap.Add(UserDefButtonsCtrl.UserSet1, this.UserSetLeftSv);
      this.SvFunctionMap.Add((ushort)UserDefButtonsCtrl.UserSet1, this.UserSetFunction);

      this.UserSetRightSv = new StateVarsSwitch((byte)0, false, false);
      this.SvMap.Add(UserDefButtonsCtrl.UserSet2, this.UserSetRightSv);
      this.SvFunctionMap.Add((ushort)UserDefButtonsCtrl.UserSet2, this.UserSetFunction);

      this.UserOptionEditSV = new StateVarsSwitch((byte)0, false, false);
      this.SvMap.Add(UserDefButtonsCtrl.UserEditPage, this.UserOptionEditSV);
      // UserEditPage is routed to UserWindowFunction.
      this.SvFunctionMap.Add((ushort)UserDefButtonsCtrl.UserEditPage, this.UserWindowFunction);

      // GoTo variables take ids 30 + i for every user button and get no handler; they are written
      // only by UserButtonAssignments.
      for (int i = 0; i < BaseObject.MaxUserButtons; i++)
      {
        this.GoToSvs[i] = new StateVarsSwitch((byte)0, false, false);
        this.SvMap.Add((UserDefButtonsCtrl)(30 + (byte)i), this.GoToSvs[i]);
      }

      // Switches to OLED units: with BaseAddress 1, display i uses
      // UserDefButtonsOledNames[MaxUserDefOleds + i] and display slot MaxUserDefOleds + i.
      this.OffsetAddress = BaseObject.MaxUserDefOleds * this.BaseAddress;

      for (int i = 0; i < this.OledArray.Length; i++)
      {
        this.OledArray[i] =
          ColourOled96_96Obj.Factory(
            this.MyDeviceManager, ((MainSurfaceDm)this.MyDeviceManager).currentHandle++, BaseObject.UserDefButtonsOledNames[this.OffsetAddress + i],
            ref ((MainSurfaceDm)this.MyDeviceManager).UserOledDisplay.getDisplay(this.OffsetAddress + i));
        ((MainSurfaceDm)this.MyDeviceManager).ObjectHandleMap.Add(this.OledArray[i].Handle, this.OledArray[i]);
        ((MainSurfaceDm)this.MyDeviceManager).ObjectNameMap.Add(this.OledArray[i].Name, this.OledArray[i]);

        // The OLED's state variable 1 is set to 1, its four text lines are registered in its
        // WindObjMap with no button attached, and TextData3's colour is set to 0.
        var sv = this.OledArray[i].getSV((ushort)1);

        this.OledArray[i].WindObjMap.Add(OLedSvIds.TextData1, null);
        this.OledArray[i].WindObjMap.Add(OLedSvIds.TextData2, null);
        this.OledArray[i].WindObjMap.Add(OLedSvIds.TextData3, null);
        this.OledArray[i].WindObjMap.Add(OLedSvIds.TextData4, null);

        ((StateVarsSwitch)sv).Data = 0x01;
        this.OledArray[i].updateTextColours((ushort)OLedSvIds.TextData3, 0);
        OLEDDrv driver;
        // The driver is addressed at 6 + BaseAddress with position i; only its name differs
        // between the two sides.
        if (this.BaseAddress == 0)
        {
          driver = new OLEDDrv(this.MyDeviceManager, 6 + this.BaseAddress, i, "LeftUserButtons");
        }
        else
        {
          driver = new OLEDDrv(this.MyDeviceManager, 6 + this.BaseAddress, i, "RightUserButtons");
        }

        this.OledArray[i].AddDriverFunction((ushort)UserDefOLedCtrl.DisplayLink, driver);
      }

      // Each of the first ten user switches gets an LED driver bound to its own UserLayer
      // reference, so UserSw_Array must hold at least ten entries.
      var driverSwitch = new SwitchDrv(this.MyDeviceManager, BaseObject.UserLayerSwitchRef.UserLayer_01, this.IsLeftSide);
      this.UserSw_Array[0].AddDriverFunction((ushort)SwitchDrv.SwitchCtrl.LedRef, driverSwitch);

      driverSwitch = new SwitchDrv(this.MyDeviceManager, BaseObject.UserLayerSwitchRef.UserLayer_02, this.IsLeftSide);
      this.UserSw_Array[1].AddDriverFunction((ushort)SwitchDrv.SwitchCtrl.LedRef, driverSwitch);

      driverSwitch = new SwitchDrv(this.MyDeviceManager, BaseObject.UserLayerSwitchRef.UserLayer_03, this.IsLeftSide);
      this.UserSw_Array[2].AddDriverFunction((ushort)SwitchDrv.SwitchCtrl.LedRef, driverSwitch);

      driverSwitch = new SwitchDrv(this.MyDeviceManager, BaseObject.UserLayerSwitchRef.UserLayer_04, this.IsLeftSide);
      this.UserSw_Array[3].AddDriverFunction((ushort)SwitchDrv.SwitchCtrl.LedRef, driverSwitch);

      driverSwitch = new SwitchDrv(this.MyDeviceManager, BaseObject.UserLayerSwitchRef.UserLayer_05, this.IsLeftSide);
      this.UserSw_Array[4].AddDriverFunction((ushort)SwitchDrv.SwitchCtrl.LedRef, driverSwitch);

      driverSwitch = new SwitchDrv(this.MyDeviceManager, BaseObject.UserLayerSwitchRef.UserLayer_06, this.IsLeftSide);
      this.UserSw_Array[5].AddDriverFunction((ushort)SwitchDrv.SwitchCtrl.LedRef, driverSwitch);

      driverSwitch = new SwitchDrv(this.MyDeviceManager, BaseObject.UserLayerSwitchRef.UserLayer_07, this.IsLeftSide);
      this.UserSw_Array[6].AddDriverFunction((ushort)SwitchDrv.SwitchCtrl.LedRef, driverSwitch);

      driverSwitch = new SwitchDrv(this.MyDeviceManager, BaseObject.UserLayerSwitchRef.UserLayer_08, this.IsLeftSide);
      this.UserSw_Array[7].AddDriverFunction((ushort)SwitchDrv.SwitchCtrl.LedRef, driverSwitch);

      driverSwitch = new SwitchDrv(this.MyDeviceManager, BaseObject.UserLayerSwitchRef.UserLayer_09, this.IsLeftSide);
      this.UserSw_Array[8].AddDriverFunction((ushort)SwitchDrv.SwitchCtrl.LedRef, driverSwitch);

      driverSwitch = new SwitchDrv(this.MyDeviceManager, BaseObject.UserLayerSwitchRef.UserLayer_10, this.IsLeftSide);
      this.UserSw_Array[9].AddDriverFunction((ushort)SwitchDrv.SwitchCtrl.LedRef, driverSwitch);

      // Set switches take Top_1 and Top_2 on both sides; Top_3 goes to whichever third switch
      // exists on this side.
      driverSwitch = new SwitchDrv(this.MyDeviceManager, BaseObject.UserLayerSwitchRef.Top_1, this.IsLeftSide);
      this.Set1Sw.AddDriverFunction((ushort)SwitchDrv.SwitchCtrl.LedRef, driverSwitch);
      driverSwitch = new SwitchDrv(this.MyDeviceManager, BaseObject.UserLayerSwitchRef.Top_2, this.IsLeftSide);
      this.Set2Sw.AddDriverFunction((ushort)SwitchDrv.SwitchCtrl.LedRef, driverSwitch);
      if (!this.IsLeftSide)
      {
        driverSwitch = new SwitchDrv(this.MyDeviceManager, BaseObject.UserLayerSwitchRef.Top_3, this.IsLeftSide);
        this.OptionSw.AddDriverFunction((ushort)SwitchDrv.SwitchCtrl.LedRef, driverSwitch);
      }
      else
      {
        driverSwitch = new SwitchDrv(this.MyDeviceManager, BaseObject.UserLayerSwitchRef.Top_3, this.IsLeftSide);
        this.MuteGroupSw.AddDriverFunction((ushort)SwitchDrv.SwitchCtrl.LedRef, driverSwitch);
      }

      // Sets Parent on every entry, including those created without it, so every variable in SvMap
      // refers back to this object.
      foreach (var kvp in this.SvMap)
      {
        kvp.Value.Parent = this;
      }
    }

    /// <summary>
    /// A button's data is either an option name, "option,target" when it contains "GoTo", or a
    /// number. A number of 23 or more is layer number - 23 and goes to UpdateButtontoLayer; a
    /// smaller one does nothing. Convert.ToUInt16 throws on text that is not a number, which
    /// EntryPointMessage logs when the call comes from there.
    /// </summary>
    public void UserLayerButtonProcessor(ushort SwitchSvid)
    {
      int temp = SwitchSvid;

      // Base for the mute group variable: an option below 8 is passed as 3 + option, so option 2
      // gives 5.
      ushort loopValue = 3;

      // Ids 0 to 9 belong to set 1 and 10 and above to set 2; for example id 12 is skipped while
      // set 1 is shown.
      if ((temp > 9 && this.WhichSet == UserDefButtonsCtrl.UserSet1) || (temp < 10 && this.WhichSet == UserDefButtonsCtrl.UserSet2))
      {
        return;
      }

      string goToData = string.Empty;

      StateVars hostsv;
      this.SvMap.TryGetValue((UserDefButtonsCtrl)((byte)SwitchSvid), out hostsv);
      var CurrentData = ((StateVarsString)hostsv).Data;

      // An unset button has null data and is left as it is.
      if (CurrentData == null)
      {
        return;
      }

      var layer = CurrentData;
      // The GoTo form is split at commas and only the first two fields are used: the option name
      // and the target passed on as goToData.
      if (CurrentData.Contains("GoTo"))
      {
        var split = CurrentData.Split(',');
        layer = split[0];
        goToData = split[1];
      }

      // A null result means the text is not an option name, so it is tried as a layer number.
      var opNum = UserOptionDataObj.GetSvidFromName(layer);

      if (opNum == null)
      {
        var value22 = Convert.ToUInt16(CurrentData);

        if (value22 >= 23)
        {
          this.UpdateButtontoLayer(temp, (byte)value22);
        }

        return;
      }

      string optionlegend = UserOptionDataObj.GetButtonNameFromSvid(opNum);
      Color butColour = UserOptionDataObj.GetColorFromSvid(opNum);

      SwitchDrv.SwitchColours[] swColour = UserOptionDataObj.GetSwitchDrvColorFromSvid(opNum);

      // Options 8 and above write the legend here, with the GoTo target name appended; options
      // below 8 get their legend from the mute controller through the assignment made in
      // UserButtonAssignments.
      if (opNum >= 8)
      {
        // Folds set 2 ids back onto the physical buttons: id 13 becomes 3, which is odd, so
        // display 1 shows it on TextData2.
        int button = temp;
        if (button >= BaseObject.MaxUserDefButtons)
        {
          button -= BaseObject.MaxUserDefButtons;
        }

        if (this.IsOdd(button))
        {
          this.OledArray[button / 2].updateTextData((ushort)OLedSvIds.TextData2, optionlegend + UserOptionDataObj.GoToNameButton(goToData));
        }
        else
        {
          this.OledArray[button / 2].updateTextData((ushort)OLedSvIds.TextData1, optionlegend + UserOptionDataObj.GoToNameButton(goToData));
        }
      }
      else
      {
        loopValue = (ushort)(loopValue + (ushort)opNum);
      }

      this.UserButtonAssignments((ushort)temp, loopValue, opNum, swColour, CurrentData, goToData);
    }

    /// <summary>
    /// Reloads the layer files, finds the layer whose Number equals optionum - 23 (optionum 25
    /// gives layer 2), shows its name and gives the switch one colour for both off and on, taken
    /// from the layer's Colour index. Only the first match is used; with no match nothing changes,
    /// and an exception during the update is logged, not thrown.
    /// </summary>
    private void UpdateButtontoLayer(int button, byte optionum)
    {
      var TempNum = optionum - 23;
      this.CreateLayerList();
      foreach (var li in this.layertolist)
      {
        if (li.Number == TempNum)
        {
          try
          {
            string name1 = li.Name;
            int layertype = li.Colour;
            var swColor =
              new SwitchDrv.SwitchColours[2] { BaseObject.CustomLayerColourOrderSwitch[layertype], BaseObject.CustomLayerColourOrderSwitch[layertype] };

            ushort loopValue = 3;

            int tempnum = button;

            if (tempnum >= BaseObject.MaxUserDefButtons)
            {
              tempnum -= BaseObject.MaxUserDefButtons;
            }

            if (this.IsOdd(tempnum))
            {
              this.OledArray[tempnum / 2].updateTextData((ushort)OLedSvIds.TextData2, name1);
            }
            else
            {
              this.OledArray[tempnum / 2].updateTextData((ushort)OLedSvIds.TextData1, name1);
            }

            // The unchanged option number is passed, so UserButtonAssignments sees a value of 23
            // or more and takes its layer branch.
            this.UserButtonAssignments((ushort)button, loopValue, (ushort)optionum, swColor, name1);
          }
          catch (Exception ex)
          {
            Logger.Write(string.Format(ex.ToString()), MelriRa.Properties.ClassSettings.Default.ProcessName);
          }

          return;
        }
      }
    }

    /// <summary>
    /// Reads each file in the user layer folder as XML and builds one item from the root element's
    /// Name, Type, Colour, Active and Number attributes. A missing attribute, bad number or bad XML
    /// throws out of this method, leaving only the items read before it.
    /// </summary>
    private void CreateLayerList()
    {
      this.layertolist.Clear();
      var fileEntries = System.IO.Directory.EnumerateFiles(EcoProp.GalritraUserDefinedLayers);
      string xmlevents = string.Empty;

      foreach (string fileName in fileEntries)
      {
        using (System.IO.StreamReader sr = new System.IO.StreamReader(fileName))
        {
          xmlevents = sr.ReadToEnd();
          sr.Close();
          sr.Dispose();
        }

        var doc = System.Xml.Linq.XDocument.Parse(xmlevents);
        var li = new LayerLibItem()
        {
          Name = doc.Root.Attribute("Name").Value,
          Type = (LayerLibItem.LayerType)Convert.ToInt16(doc.Root.Attribute("Type").Value),
          Colour = Convert.ToInt16(doc.Root.Attribute("Colour").Value),
          Active = Convert.ToBoolean(doc.Root.Attribute("Active").Value),
          Number = Convert.ToInt16(doc.Root.Attribute("Number").Value)
        };
        this.layertolist.Add(li);
      }
    }

    /// <summary>
    /// 0 and 1 return at once; any other value uses the remainder, so a negative odd value gives
    /// -1, which is non-zero and counts as odd.
    /// </summary>
    public bool IsOdd(int value)
    {
      if (value == 1)
      {
        return true;
      }

      if (value == 0)
      {
        return false;
      }

      return value % 2 != 0;
    }

    /// <summary>
    /// Clears the old assignments of one button and adds new ones for the option; the static mutex
    /// keeps calls from both banks from interleaving, and a wait over five seconds throws
    /// TimeoutException. Option below 8 is a mute group, 8 a control with two links, 22 a GoTo, 23
    /// or more a layer, and any other a single direct link. The finally block releases the mutex on
    /// every return.
    /// </summary>
    public void UserButtonAssignments(ushort UserButton, ushort MuteGroupSvID, ushort OptionSVID, SwitchDrv.SwitchColours[] SwColour, string ButtonName = "", string GoToData = "")
    {
      if (!UserOptionAssignmentMutex.WaitOne(TimeSpan.FromSeconds(5)))
      {
        throw new TimeoutException("MicGainEncoderAssignmentMutex Mutex timed out.");
      }

      try
      {
        ushort buttonIndex = UserButton;
        // controlIndex keeps the caller's raw index for UserControlObjNames, while buttonIndex is
        // turned into this side's position in the button name list.
        ushort controlIndex = buttonIndex;
        // Left side: 13 becomes 3. Right side: 13 becomes 3 and then 13 again, and 3 becomes 13,
        // because right switch names follow the left ones.
        if (buttonIndex >= BaseObject.MaxUserDefButtons)
        {
          buttonIndex -= (ushort)BaseObject.MaxUserDefButtons;
        }

        if (!this.IsLeftSide)
        {
          buttonIndex += (ushort)BaseObject.MaxUserDefButtons;
        }

        // RemoveandDeactivateAssignment is called until it stops returning 1, which removes every
        // assignment held for that name.
        int result = 1;
        // A mute group button is linked to MuteControllerNames[0] through MuteGroupSvID and to the
        // group's own controller MuteControllerNames[2 + option] through variables 4 and 5; its
        // OLED line is fed from that same group controller.
        if (OptionSVID < 8)
        {
          BaseObject muteSwitchObject;
          ((MainSurfaceDm)this.MyDeviceManager).ObjectNameMap.TryGetValue(BaseObject.UserDefButtonsNames[buttonIndex], out muteSwitchObject);
          var muteSwitch = (SwitchObj)muteSwitchObject;
          muteSwitch.SurfaceUnSubscription(muteSwitch.SvMap, (ushort)0, this.Parent.DeviceServerID);
          while (result == 1)
          {
            result = this.ButtonAssignment.RemoveandDeactivateAssignment(BaseObject.UserDefButtonsNames[buttonIndex]);
          }

          this.ButtonAssignment.AddandActivateAssignment(BaseObject.UserDefButtonsNames[buttonIndex], BaseObject.MuteControllerNames[0], MuteGroupSvID, (ushort)0, (ushort)2);
          this.ButtonAssignment.AddandActivateAssignment(BaseObject.UserDefButtonsNames[buttonIndex], BaseObject.MuteControllerNames[2 + OptionSVID], (ushort)4, (ushort)5, (ushort)5);

          int muteOledIndex = buttonIndex;
          result = 1;
          if (this.IsOdd(muteOledIndex))
          {
            // For a positive odd index (i - 1) / 2 equals i / 2, so the odd and even branches pick
            // the same display as UserLayerButtonProcessor.
            muteOledIndex = (muteOledIndex - 1) / 2;
            while (result == 1)
            {
              result = this.ButtonAssignment.RemoveandDeactivateAssignment(BaseObject.UserDefButtonsOledNames[muteOledIndex], (ushort)OLedSvIds.TextData2);
            }

            this.ButtonAssignment.AddandActivateAssignment(
              BaseObject.UserDefButtonsOledNames[muteOledIndex], BaseObject.MuteControllerNames[2 + OptionSVID], (ushort)0, (ushort)OLedSvIds.TextData2, (ushort)OLedSvIds.TextData2);
          }
          else
          {
            muteOledIndex /= 2;
            while (result == 1)
            {
              result = this.ButtonAssignment.RemoveandDeactivateAssignment(BaseObject.UserDefButtonsOledNames[muteOledIndex], (ushort)OLedSvIds.TextData1);
            }

            this.ButtonAssignment.AddandActivateAssignment(
              BaseObject.UserDefButtonsOledNames[muteOledIndex], BaseObject.MuteControllerNames[2 + OptionSVID], (ushort)0, (ushort)OLedSvIds.TextData1, (ushort)OLedSvIds.TextData1);
          }

          return;
        }

        // Other options drop the button's assignments and its OLED line feed before the switch is
        // unsubscribed and relinked.
        while (result == 1)
        {
          result = this.ButtonAssignment.RemoveandDeactivateAssignment(BaseObject.UserDefButtonsNames[buttonIndex]);
        }

        int oledIndex = buttonIndex;
        result = 1;
        if (this.IsOdd(oledIndex))
        {
          oledIndex = (oledIndex - 1) / 2;
          while (result == 1)
          {
            result = this.ButtonAssignment.RemoveandDeactivateAssignment(BaseObject.UserDefButtonsOledNames[oledIndex], (ushort)OLedSvIds.TextData2);
          }
        }
        else
        {
          oledIndex /= 2;
          while (result == 1)
          {
            result = this.ButtonAssignment.RemoveandDeactivateAssignment(BaseObject.UserDefButtonsOledNames[oledIndex], (ushort)OLedSvIds.TextData1);
          }
        }

        BaseObject switchObject;
        ((MainSurfaceDm)this.MyDeviceManager).ObjectNameMap.TryGetValue(BaseObject.UserDefButtonsNames[buttonIndex], out switchObject);
        var userSwitch = (SwitchObj)switchObject;
        userSwitch.SurfaceUnSubscription(userSwitch.SvMap, (ushort)0, this.Parent.DeviceServerID);

        // Option 8 links the switch to its control object twice: variable 8 to 0 and variable 40
        // to 2.
        if (OptionSVID == 8)
        {
          this.ButtonAssignment.AddandActivateAssignment(BaseObject.UserDefButtonsNames[buttonIndex], BaseObject.UserControlObjNames[controlIndex], (ushort)8, (ushort)0, (ushort)0);
          this.ButtonAssignment.AddandActivateAssignment(BaseObject.UserDefButtonsNames[buttonIndex], BaseObject.UserControlObjNames[controlIndex], (ushort)40, (ushort)2, (ushort)2);
          userSwitch.SetupSwitchColours(SwColour[0], SwColour[1]);
          return;
        }

        // A layer button stores its name for UserLayerActivateFunction and subscribes switch
        // variable 0 to this object's id 70 + buttonIndex without an immediate notify, so pressing
        // it changes that layer activation variable.
        if (OptionSVID >= 23)
        {
          this.LayerActivatesStrings[buttonIndex] = ButtonName;
          userSwitch.SurfaceUnSubscription(userSwitch.SvMap, (ushort)0, this.Parent.DeviceServerID);
          userSwitch.SurfaceSubscriptionNoNotify(userSwitch.SvMap, (ushort)0, (ushort)(70 + buttonIndex), this.Handle, this.Parent.DeviceServerID);
          userSwitch.SetupSwitchColours(SwColour[0], SwColour[1]);
          return;
        }

        // Digits are pulled from GoToData with "0" in front, so text without digits gives 0. "Chan
        // 5" gives 5; "Mon" gives the fixed slot after all input, output, extra and mix channels;
        // any other text gives MaxInputChannels + n. The sum is stored as a byte, so only its low
        // 8 bits are kept.
        if (OptionSVID == 22)
        {
          ushort tempRef = 0;
          int tempnum = Convert.ToInt16("0" + new string(GoToData.Where(c => char.IsDigit(c)).ToArray()));
          if (GoToData.Contains("Chan"))
          {
            tempRef = 0;
          }
          else if (GoToData.Contains("Mon"))
          {
            tempnum = 0;
            tempRef = (ushort)(BaseObject.MaxInputChannels + BaseObject.MaxOutputChannels + BaseObject.NumberOfExtraSlots + BaseObject.MaxMixChannels);
          }
          else
          {
            tempRef = (ushort)BaseObject.MaxInputChannels;
          }

          tempRef = (ushort)(tempRef + tempnum);
          userSwitch.SetupSwitchColours(SwColour[0], SwColour[1]);

          // On the left side the GoTo variable, and the control object it is linked to, are 20
          // places further on than on the right side.
          ushort goToIndex = controlIndex;
          if (this.IsLeftSide)
          {
            goToIndex += 20;
          }

          StateVars goToSv;
          this.SvMap.TryGetValue((UserDefButtonsCtrl)((byte)(30 + goToIndex)), out goToSv);
          ((StateVarsSwitch)goToSv).Data = (byte)tempRef;
          goToSv.NotifySubscriber();

          if (this.IsLeftSide)
          {
            this.ButtonAssignment.AddandActivateAssignment(BaseObject.UserDefButtonsNames[buttonIndex], BaseObject.UserControlObjNames[goToIndex], (ushort)22, (ushort)0, (ushort)2);
          }
          else
          {
            this.ButtonAssignment.AddandActivateAssignment(BaseObject.UserDefButtonsNames[buttonIndex], BaseObject.UserControlObjNames[controlIndex], (ushort)22, (ushort)0, (ushort)2);
          }

          return;
        }

        // Any other option links the switch straight to the control object's variable of the same
        // number, to its variable 2.
        this.ButtonAssignment.AddandActivateAssignment(BaseObject.UserDefButtonsNames[buttonIndex], BaseObject.UserControlObjNames[controlIndex], OptionSVID, (ushort)0, (ushort)2);
        userSwitch.SetupSwitchColours(SwColour[0], SwColour[1]);
      }
      finally
      {
        UserOptionAssignmentMutex.ReleaseMutex();
      }
    }

    public override void HardwareCallback(int Type, int Index, float Data)
    {
    }

    /// <summary>
    /// Clears every OLED this object owns.
    /// </summary>
    public void InitOleds()
    {
      for (int i = 0; i < this.OledArray.Length; i++)
      {
        this.OledArray[i].ClearScreen();
      }
    }

    /// <summary>
    /// Maps this side's ten key events to its user switch names and its middle keys to its control
    /// switches: left Middle01 and 02 to the set switches and Middle05 to the mute group, right
    /// Middle04 and 06 to the set switches and Middle03 to the option switch. It uses
    /// Dictionary.Add, so a second call throws.
    /// </summary>
    public void addHardwareEventsIn()
    {
      var tempMap = ((Galritra.SurfaceDevice)this.MyDeviceManager).HardwareEventMap;
      this.OffsetAddress = BaseObject.MaxUserDefButtons * this.BaseAddress;
      if (this.BaseAddress == 0)
      {
        tempMap.Add(HardwareEventIds.KeyBank0Left01, BaseObject.UserDefButtonsNames[this.OffsetAddress]);
        tempMap.Add(HardwareEventIds.KeyBank0Left02, BaseObject.UserDefButtonsNames[1 + this.OffsetAddress]);
        tempMap.Add(HardwareEventIds.KeyBank0Left03, BaseObject.UserDefButtonsNames[2 + this.OffsetAddress]);
        tempMap.Add(HardwareEventIds.KeyBank0Left04, BaseObject.UserDefButtonsNames[3 + this.OffsetAddress]);
        tempMap.Add(HardwareEventIds.KeyBank0Left05, BaseObject.UserDefButtonsNames[4 + this.OffsetAddress]);
        tempMap.Add(HardwareEventIds.KeyBank0Left06, BaseObject.UserDefButtonsNames[5 + this.OffsetAddress]);
        tempMap.Add(HardwareEventIds.KeyBank0Left07, BaseObject.UserDefButtonsNames[6 + this.OffsetAddress]);
        tempMap.Add(HardwareEventIds.KeyBank0Left08, BaseObject.UserDefButtonsNames[7 + this.OffsetAddress]);
        tempMap.Add(HardwareEventIds.KeyBank0Left09, BaseObject.UserDefButtonsNames[8 + this.OffsetAddress]);
        tempMap.Add(HardwareEventIds.KeyBank0Left10, BaseObject.UserDefButtonsNames[9 + this.OffsetAddress]);
        tempMap.Add(HardwareEventIds.KeyBank0Middle01, BaseObject.UserDefButtonsNames[BaseObject.MaxUserDefButtons * 2]);
        tempMap.Add(HardwareEventIds.KeyBank0Middle02, BaseObject.UserDefButtonsNames[(BaseObject.MaxUserDefButtons * 2) + 1]);
        tempMap.Add(HardwareEventIds.KeyBank0Middle05, BaseObject.MuteControllerNames[1]);
      }
      else
      {
        tempMap.Add(HardwareEventIds.KeyBank0Right01, BaseObject.UserDefButtonsNames[this.OffsetAddress]);
        tempMap.Add(HardwareEventIds.KeyBank0Right02, BaseObject.UserDefButtonsNames[1 + this.OffsetAddress]);
        tempMap.Add(HardwareEventIds.KeyBank0Right03, BaseObject.UserDefButtonsNames[2 + this.OffsetAddress]);
        tempMap.Add(HardwareEventIds.KeyBank0Right04, BaseObject.UserDefButtonsNames[3 + this.OffsetAddress]);
        tempMap.Add(HardwareEventIds.KeyBank0Right05, BaseObject.UserDefButtonsNames[4 + this.OffsetAddress]);
        tempMap.Add(HardwareEventIds.KeyBank0Right06, BaseObject.UserDefButtonsNames[5 + this.OffsetAddress]);
        tempMap.Add(HardwareEventIds.KeyBank0Right07, BaseObject.UserDefButtonsNames[6 + this.OffsetAddress]);
        tempMap.Add(HardwareEventIds.KeyBank0Right08, BaseObject.UserDefButtonsNames[7 + this.OffsetAddress]);
        tempMap.Add(HardwareEventIds.KeyBank0Right09, BaseObject.UserDefButtonsNames[8 + this.OffsetAddress]);
        tempMap.Add(HardwareEventIds.KeyBank0Right10, BaseObject.UserDefButtonsNames[9 + this.OffsetAddress]);
        tempMap.Add(HardwareEventIds.KeyBank0Middle04, BaseObject.UserDefButtonsNames[(BaseObject.MaxUserDefButtons * 2) + 3]);
        tempMap.Add(HardwareEventIds.KeyBank0Middle06, BaseObject.UserDefButtonsNames[(BaseObject.MaxUserDefButtons * 2) + 4]);
        tempMap.Add(HardwareEventIds.KeyBank0Middle03, BaseObject.UserDefButtonsNames[(BaseObject.MaxUserDefButtons * 2) + 5]);
      }
    }

    /// <summary>
    /// Pairs "AudioRack" parameters with this object's variables: the right side uses 51 to 60 for
    /// ids 10 to 19 and 31 to 40 for ids 0 to 9, and the left side uses 61 to 70 and 41 to 50. Most
    /// are added here and take effect together when ActivateSet is called; the GoTo links are
    /// activated at once.
    /// </summary>
    public void AudioRackRunnin()
    {
      this.ButtonAssignment = new AssignmentSet("User Button Assignments", (Galritra.SurfaceDevice)this.MyDeviceManager);

      if (!this.IsLeftSide)
      {
        this.ButtonAssignment.AddAssignment(this.Name, "AudioRack", (ushort)51, (ushort)10, 10);
        this.ButtonAssignment.AddAssignment(this.Name, "AudioRack", (ushort)52, (ushort)11, 11);
        this.ButtonAssignment.AddAssignment(this.Name, "AudioRack", (ushort)53, (ushort)12, 12);
        this.ButtonAssignment.AddAssignment(this.Name, "AudioRack", (ushort)54, (ushort)13, 13);
        this.ButtonAssignment.AddAssignment(this.Name, "AudioRack", (ushort)55, (ushort)14, 14);
        this.ButtonAssignment.AddAssignment(this.Name, "AudioRack", (ushort)56, (ushort)15, 15);
        this.ButtonAssignment.AddAssignment(this.Name, "AudioRack", (ushort)57, (ushort)16, 16);
        this.ButtonAssignment.AddAssignment(this.Name, "AudioRack", (ushort)58, (ushort)17, 17);
        this.ButtonAssignment.AddAssignment(this.Name, "AudioRack", (ushort)59, (ushort)18, 18);
        this.ButtonAssignment.AddAssignment(this.Name, "AudioRack", (ushort)60, (ushort)19, 19);
        this.ButtonAssignment.AddAssignment(this.Name, "AudioRack", (ushort)31, (ushort)0, 0);
        this.ButtonAssignment.AddAssignment(this.Name, "AudioRack", (ushort)32, (ushort)1, 1);
        this.ButtonAssignment.AddAssignment(this.Name, "AudioRack", (ushort)33, (ushort)2, 2);
        this.ButtonAssignment.AddAssignment(this.Name, "AudioRack", (ushort)34, (ushort)3, 3);
        this.ButtonAssignment.AddAssignment(this.Name, "AudioRack", (ushort)35, (ushort)4, 4);
        this.ButtonAssignment.AddAssignment(this.Name, "AudioRack", (ushort)36, (ushort)5, 5);
        this.ButtonAssignment.AddAssignment(this.Name, "AudioRack", (ushort)37, (ushort)6, 6);
        this.ButtonAssignment.AddAssignment(this.Name, "AudioRack", (ushort)38, (ushort)7, 7);
        this.ButtonAssignment.AddAssignment(this.Name, "AudioRack", (ushort)39, (ushort)8, 8);
        this.ButtonAssignment.AddAssignment(this.Name, "AudioRack", (ushort)40, (ushort)9, 9);
        // The third control switch of each side gets its own link: the option switch to AudioRack
        // 71, the mute group switch to the first mute controller's variable 1.
        this.ButtonAssignment.AddAssignment(this.OptionSw.Name, "AudioRack", (ushort)71, (ushort)0, 2);
        this.ButtonAssignment.AddAssignment(this.Set1Sw.Name, "AudioRack", (ushort)72, (ushort)0, 0);
        this.ButtonAssignment.AddAssignment(this.Set2Sw.Name, "AudioRack", (ushort)73, (ushort)0, 0);
        // The set switch and this object's matching set variable share one AudioRack parameter, 72
        // and 73 on the right, 74 and 75 on the left.
        this.ButtonAssignment.AddAssignment(this.Name, "AudioRack", (ushort)73, (ushort)UserDefButtonsCtrl.UserSet2, (ushort)UserDefButtonsCtrl.UserSet2);
        this.ButtonAssignment.AddAssignment(this.Name, "AudioRack", (ushort)72, (ushort)UserDefButtonsCtrl.UserSet1, (ushort)UserDefButtonsCtrl.UserSet1);
      }
      else
      {
        this.ButtonAssignment.AddAssignment(this.Name, "AudioRack", (ushort)61, (ushort)10, 10);
        this.ButtonAssignment.AddAssignment(this.Name, "AudioRack", (ushort)62, (ushort)11, 11);
        this.ButtonAssignment.AddAssignment(this.Name, "AudioRack", (ushort)63, (ushort)12, 12);
        this.ButtonAssignment.AddAssignment(this.Name, "AudioRack", (ushort)64, (ushort)13, 13);
        this.ButtonAssignment.AddAssignment(this.Name, "AudioRack", (ushort)65, (ushort)14, 14);
        this.ButtonAssignment.AddAssignment(this.Name, "AudioRack", (ushort)66, (ushort)15, 15);
        this.ButtonAssignment.AddAssignment(this.Name, "AudioRack", (ushort)67, (ushort)16, 16);
        this.ButtonAssignment.AddAssignment(this.Name, "AudioRack", (ushort)68, (ushort)17, 17);
        this.ButtonAssignment.AddAssignment(this.Name, "AudioRack", (ushort)69, (ushort)18, 18);
        this.ButtonAssignment.AddAssignment(this.Name, "AudioRack", (ushort)70, (ushort)19, 19);
        this.ButtonAssignment.AddAssignment(this.Name, "AudioRack", (ushort)41, (ushort)0, 0);
        this.ButtonAssignment.AddAssignment(this.Name, "AudioRack", (ushort)42, (ushort)1, 1);
        this.ButtonAssignment.AddAssignment(this.Name, "AudioRack", (ushort)43, (ushort)2, 2);
        this.ButtonAssignment.AddAssignment(this.Name, "AudioRack", (ushort)44, (ushort)3, 3);
        this.ButtonAssignment.AddAssignment(this.Name, "AudioRack", (ushort)45, (ushort)4, 4);
        this.ButtonAssignment.AddAssignment(this.Name, "AudioRack", (ushort)46, (ushort)5, 5);
        this.ButtonAssignment.AddAssignment(this.Name, "AudioRack", (ushort)47, (ushort)6, 6);
        this.ButtonAssignment.AddAssignment(this.Name, "AudioRack", (ushort)48, (ushort)7, 7);
        this.ButtonAssignment.AddAssignment(this.Name, "AudioRack", (ushort)49, (ushort)8, 8);
        this.ButtonAssignment.AddAssignment(this.Name, "AudioRack", (ushort)50, (ushort)9, 9);
        this.ButtonAssignment.AddAssignment(this.MuteGroupSw.Name, BaseObject.MuteControllerNames[0], (ushort)1, (ushort)0, 2);
        this.ButtonAssignment.AddAssignment(this.Set1Sw.Name, "AudioRack", (ushort)74, (ushort)0, 0);
        this.ButtonAssignment.AddAssignment(this.Set2Sw.Name, "AudioRack", (ushort)75, (ushort)0, 0);
        this.ButtonAssignment.AddAssignment(this.Name, "AudioRack", (ushort)75, (ushort)UserDefButtonsCtrl.UserSet2, (ushort)UserDefButtonsCtrl.UserSet2);
        this.ButtonAssignment.AddAssignment(this.Name, "AudioRack", (ushort)74, (ushort)UserDefButtonsCtrl.UserSet1, (ushort)UserDefButtonsCtrl.UserSet1);
      }

      // Links variable 41 of every user control object to this object's GoTo variable for that
      // button.
      for (int i = 0; i < BaseObject.MaxUserButtons; i++)
      {
        this.ButtonAssignment.AddandActivateAssignment(
          this.Name, BaseObject.UserControlObjNames[i], (ushort)41, (ushort)((byte)UserDefButtonsCtrl.GoTo1 + (byte)i), (ushort)((byte)UserDefButtonsCtrl.GoTo1 + (byte)i));
      }

      this.ButtonAssignment.AddAssignment(this.Name, "AudioRack", (ushort)76, (ushort)UserDefButtonsCtrl.RemoteLayer_Activate, (ushort)UserDefButtonsCtrl.RemoteLayer_Activate);

      this.ButtonAssignment.ActivateSet();
      this.RunningFlag = true;
    }

    /// <summary>
    /// GuiValueChange stores the value and then runs the handler for that id, GuiLongValueChange
    /// only stores it, and any other type goes to the base class. Any exception, including one
    /// thrown by a handler, is logged and not thrown; the return value is always 0.
    /// </summary>
    public override ushort EntryPointMessage(Message message)
    {
      try
      {
        if (message.MessageType == Message.eMsgType.GuiValueChange)
        {
          var index = message.SvParamID;

          StateVars tempsv2;
          this.SvMap.TryGetValue((UserDefButtonsCtrl)((byte)index), out tempsv2);
          this.DecodeMessage(message, tempsv2);

          CommandHandler handler;
          this.SvFunctionMap.TryGetValue(index, out handler);
          if (handler != null)
          {
            handler(index);
          }
        }
        else if (message.MessageType == Message.eMsgType.GuiLongValueChange)
        {
          var index = message.SvParamID;

          StateVars tempsv2;
          this.SvMap.TryGetValue((UserDefButtonsCtrl)((byte)index), out tempsv2);
          this.DecodeMessage(message, tempsv2);
        }
        else
        {
          base.EntryPointMessage(message);
        }
      }
      catch (Exception ex)
      {
        Logger.Write(string.Format("Can't find SV in this UserDefsButtons object {0}", this.Name), MelriRa.Properties.ClassSettings.Default.ProcessName);
        Logger.Write(string.Format("Exception {0}", ex), MelriRa.Properties.ClassSettings.Default.ProcessName);
      }

      return 0;
    }

    /// <summary>
    /// Returns null when the id, cut to its low byte, is not in SvMap.
    /// </summary>
    public override StateVars getSV(ushort SvNumber)
    {
      StateVars hostSv;
      this.SvMap.TryGetValue((UserDefButtonsCtrl)((byte)SvNumber), out hostSv);
      return hostSv;
    }

    /// <summary>
    /// Publishes the layer name stored for this button, not the variable's own data: id 72 sends
    /// LayerActivatesStrings[2] through RemoteActivateSv.
    /// </summary>
    private void UserLayerActivateFunction(ushort SvID)
    {
      StateVars sv;
      this.SvMap.TryGetValue((UserDefButtonsCtrl)((byte)SvID), out sv);

      var offset = SvID - 70;
      string value = ((StateVarsString)sv).Data;
      value = this.LayerActivatesStrings[offset];

      this.RemoteActivateSv.Data = value;
      this.RemoteActivateSv.NotifySubscriber();
    }

    /// <summary>
    /// Marks the chosen set on the two set switches, then replays UserLayerButtonProcessor for each
    /// physical button so every switch and legend is rebuilt for that set. Once set 1 has been
    /// chosen, a UserSet2 press uses offset 10 and replays ids 10 to 19.
    /// </summary>
    public void UserSetFunction(ushort SwitchSvid)
    {
      StateVars TempSV;
      this.SvMap.TryGetValue((UserDefButtonsCtrl)((byte)SwitchSvid), out TempSV);
      // WhichSet is set before the replay, so the set filter in UserLayerButtonProcessor lets
      // through only this set's ids.
      this.WhichSet = this.startflag ? (UserDefButtonsCtrl)((byte)SwitchSvid) : UserDefButtonsCtrl.UserSet1;
      ushort offset = 0;

      var temp = (UserDefButtonsCtrl)((byte)SwitchSvid);
      switch (temp)
      {
        case UserDefButtonsCtrl.UserSet1:
          this.Set1Sw.updateSwitchStatus(1);
          this.Set2Sw.updateSwitchStatus(0);
          this.startflag = true;
          break;
        case UserDefButtonsCtrl.UserSet2:
          // Set R only takes effect once set L has been chosen. Before that the offset stays 0
          // and WhichSet stays SetL, so the replay redraws set L's buttons.
          if (this.startflag)
          {
            this.Set2Sw.updateSwitchStatus(1);
            this.Set1Sw.updateSwitchStatus(0);
            offset = 10;
          }

          break;
        default:
          break;
      }

      for (int i = 0; i < BaseObject.MaxUserDefButtons; i++)
      {
        // The enum cast leaves the number unchanged; offset + i reaches the processor as the
        // button id.
        var set = (MasterLayerCtrl)((byte)(offset + i));
        this.UserLayerButtonProcessor((ushort)set);
      }
    }

    /// <summary>
    /// UserEditPage changes call this method, which does nothing, so they only update the stored
    /// value.
    /// </summary>
    public void UserWindowFunction(ushort SwitchSvid)
    {
    }
  }
}
