using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SharedUserControls;

using System.Windows.Media;
using System.Windows.Media.Animation;
using Galritra;
using Galritra.Objects;


namespace EcoIndependentWindows
{
  /// <summary>
  /// Interaction logic for VcaSetupWindowIW.xaml -  IW_for Independent windows, where Data calls are in this window or passed to a supporting class.
  /// </summary>
  public partial class VcaSetupWindowIW : Window, INotifyPropertyChanged  // IW_for Independent windows, where Data calls are in VcaSetupWindowIW
  {
    /// <summary>
    /// Chooses the group count to clear. undefined falls through to the VCA count.
    /// </summary>
    public enum VCAMuteType
    {
      undefined,
      VCA,
      MuteGroup,
      DelayGroup
    }

    private int VCASetupHeight = 1080; //IW_for Independent windows, where Data calls are in this window
    private int VCASetupWidth = 1920;
    private bool _isShown = false;

    public bool IsVcaKeyBoardUp { get; set; } = false;


    #region NOTIFYIFY is used to create the NotifyUpdate(xxxx) code and move MUTE/DELAYGROUP/VCA windows onto the main screen

    private bool vCA_Window_MOVEDAWAY = false;  //always way over when we start....
    private bool delaygroup_Window_MOVEDAWAY = false;
    private bool mUTE_Window_MOVEDAWAY = false;
    #endregion NOTIFYIFY is used to bidirectionally tell the "Platform MixerScreen" manager about our location

    public MessageBoxWnd test = null;
    private TouchKeyboard keyb = null;
    public int TimerCount;

    private DeviceManager myDm;
    private const string STR_AreYouSure = "Are you sure?";
    private const string STR_ClearAll = "Clear All";

    private string CurrentVCA_string;
    private object mCurrentSelectedIndex;

    VCAMuteType type;  //IW control type

    private void NotifyUpdate(string fieldName)
    {
      if(PropertyChanged != null)
        PropertyChanged(this, new PropertyChangedEventArgs(fieldName));
    }

    public bool LaunchFromCenter { get; set; }  //IW there is no Centre or left window anymore.... IW move this elsewhere too...
 
    public bool VCA_Window_MOVEDAWAY  //IW can this be movedAWAY move Visible************************************************************************************
    {
      // The string passed to NotifyUpdate must match the property name, or bound listeners will
      // not see the change.
      set { vCA_Window_MOVEDAWAY = value; NotifyUpdate("VCA_Window_MOVEDAWAY"); }
      get { return vCA_Window_MOVEDAWAY; }
    }

    public bool DELAYGROUP_Window_MOVEDAWAY
    {
      set { delaygroup_Window_MOVEDAWAY = value; NotifyUpdate("DELAYGROUP_Window_MOVEDAWAY"); }
      get { return delaygroup_Window_MOVEDAWAY; }
    }
    public bool MUTE_Window_MOVEDAWAY
    {
      set { mUTE_Window_MOVEDAWAY = value; NotifyUpdate("MUTE_Window_MOVEDAWAY"); }
      get { return mUTE_Window_MOVEDAWAY; }
    }

    #region SIZE and movement AFTER launch
    //IW wat does this do?
    public int CurrentVCAHeight
    {
      get { return VCASetupHeight; }
      set { VCASetupHeight = value; }
    }

    public int CurrentVCAWidth
    {
      get { return VCASetupWidth; }
      set { VCASetupWidth = value; }
    }

    #endregion SIZE and movement AFTER launch


    /// <summary> set when window is shown and reset when hides/applscreen changes    </summary>
    public bool IsShown
    {
      get { return _isShown; }    //IW who sets this?
      set                         //Shouldnt this be set by the removal and creation of the different Windows classes on their different screens?   Not sure on this ...
      {
        _isShown = value;
      }
    }
    #region LaunchVCA_Setup 

    private VcaSetupWindowIW(VcaSetupWindowIW.VCAMuteType type, SurfaceObject surf_obj, DeviceManager cDm)
    {
      Debug.Assert(surf_obj != null, "surf_obj is null.");

      this.type = type;
      this.InitializeComponent();

      Height = 1080;
      Width = 1920;   //IW check alll these attributes....


      // On this console type the grid moves down by the notification bar height so the bar does
      // not cover it.
      if (BaseObject.CDC_Consoletype== BaseObject.eCDC_ConsoleType.GalritraOne)  //IW adjustment for galritra1
      {
        VCAsetupGrid.Margin = new Thickness(0, BaseObject.NotificationbarHeight, 0, 0);  //IW adjust for cadacone... likely better way?
      }

      VCA_SurfaceObjectSV_Value = surf_obj;
      myDm = cDm;

      // ChannelList starts empty for each window, so every instance builds its own channel
      // buttons.
      if(ChannelList.Count == 0)   //150 buttons used in window just one time....
      {
        for(int i = 0; i < BaseObject.MaxInputChannels; i++)
        {
          AssignButtonControl newControl = new AssignButtonControl();
          // The Name is one-based (ch1) and is what all the lookups by name use. The Tag is
          // zero-based (0) and is sent to the console.
          newControl.Name = "ch" + (i + 1).ToString();
          newControl.Titletext = "Channel " + (i + 1).ToString();
          newControl.Margin = new Thickness(6, 5, 0, 5);
          newControl.ChannelNumberText = "Ch " + (i + 1).ToString() ;
          newControl.ModeWidth = 113;
          newControl.SetWidth = 100;  //old mode
          newControl.AssignedCount = 0;
          newControl.Tag = i.ToString();
          newControl.PreviewMouseDown += this.OnPreviewMouseDown;

          ChannelList.Add(newControl);
        }
        ChannelView.ItemsSource = ChannelList;
        ChannelView.UpdateLayout();  //window is created, and initialized.  
                                   
      }

    }

    /// <summary>   Launch either of the "SideCar" or "MainAppScreen" Window   </summary>
    /// <param name="type">Mute, DelayGroup or VCA window type</param>
    /// <param name="surf_obj">Related Object</param>
    /// <param name="cDm">DeviceManager</param>
    /// <param name="title">window title "MUTE Setup", "DELAY Setup" or "VCA Setup"</param>
    /// <param name="leftMargin">left-margin to position List</param>
    /// <returns></returns>
    public static VcaSetupWindowIW Create(VCAMuteType type, SurfaceObject surf_obj, DeviceManager cDm, BaseObject.HardwareEventIds hwEvent, string title, double leftMargin)
    {
      Debug.Assert(surf_obj != null, "surf_obj is null.");

      // HwEvent is assigned after the constructor has run, so it must not be used during
      // construction.
      VcaSetupWindowIW window = new VcaSetupWindowIW(type, surf_obj, cDm) {
        HwEvent = hwEvent
      };

      window.lblTitle.Content = title;

      window.Left = 0;
      window.Top = 0;
      // Only the left margin changes. The top of 165 stays level with the channel grid.
      window.lstBox.Margin = new Thickness(leftMargin, 165, 0, 0);

      //IW we should now be able to PLACE Sidecar and main_applcatoin Screen VCA windows anywhere....
      window.Height = 1080;
      window.Width = 1920;

      return window;
    }

    #endregion LaunchVCA_Setup 

    public void tmr_Tick(object sender, EventArgs e)
    {   //IW appears unused
    
    }

    void ButtonPressTimer(object sender, EventArgs e)
    {
      this.TimerCount++;
    }

    void ClearAllTimerTick(object sender, EventArgs e)
    {
    }

    private void ClearAll_PreviewMouseDown(object sender, MouseButtonEventArgs e)
    {
      ConfirmClearAll();
    }

    private void ConfirmClearAll()
    {
      test = MessageBoxWnd.GetMessagWnd(200, 0, 2);
      test.MessageBoxWind(0, STR_ClearAll, STR_AreYouSure,
      MessageBoxButton.OKCancel, MessageBoxWnd.MessageType.NoIcon, false);

      // Centres the dialog on this window. With Left 0, Width 1920 and a 600-wide dialog, the
      // dialog's Left is 660.
      test.Left = Left + (Width / 2) - test.Width / 2;
      test.Top = Top + (Height / 2) - test.Height / 2;

      test.ShowDialog();

      // Only OK clears. Cancel leaves every assignment and the current selection as they are.
      if (test.Result == MessageBoxResult.OK)
      {
        byte[] d = new byte[2];
       
        int maxbuttons;

       // The number of groups to clear follows the window type. VCA and undefined both use
       // MaxVcas.
       if(type == VCAMuteType.MuteGroup)
          maxbuttons = BaseObject.MaxMuteGrps;
        else if(type == VCAMuteType.DelayGroup)
          maxbuttons = BaseObject.MaxDelayGroups;
        else
          maxbuttons = BaseObject.MaxVcas;

        for (int i = 0; i < maxbuttons; i++)
        {
          d[0] = (byte)i;

          // Each group index gets its own reset event at HwEvent + 2, the same event that the
          // per-item Reset button sends. The count therefore has to fit a byte.
          VCA_SurfaceObjectSV_Value.HardwareEvent(d, (BaseObject.HardwareEventIds)((ushort)this.HwEvent + 2));  //IW_for Independent windows, where Data calls are in VcaSetupWindowIW
        }

        test = null;
        // Deselecting afterwards means channel clicks are ignored until a group is picked again.
        lstBox.SelectedIndex = -1;
      }
    }

    public void SelectItemInList(int itemindex)
    {
      // Negative indices leave the selection as it is.
      if ((itemindex >= 0) && (itemindex <= lstBox.Items.Count))
        this.lstBox.SelectedIndex = itemindex;
    }
    private void ClearAll_PreviewMouseUp(object sender, MouseButtonEventArgs e)
    {
    }

    private void OnClickAll(object sender, RoutedEventArgs e)
    {
      byte[] d = new byte[2];
      // The Reset, All and Rename buttons are visible only on the selected item, so SelectedIndex
      // is that item's position when they are clicked.
      d[0] = (byte)(lstBox.SelectedIndex);
      VCA_SurfaceObjectSV_Value.HardwareEvent(d, (BaseObject.HardwareEventIds)((ushort)this.HwEvent + 3));  //IW_for Independent windows, where Data calls are in VcaSetupWindowIW
    }

    private void OnClickRename(object sender, RoutedEventArgs e)
    {
      int index = lstBox.SelectedIndex;
      VcaAssignButton selVCA = (VcaAssignButton)lstBox.SelectedItem;

      string curText = "";

      curText = selVCA.TitletextLeft;

      //IW we call KEYBOARD many times, but we could hid it and reuse it like the message box,   or better would probabyl be what is happening elsewhere in intro of SideCar, with intro of APPS STUB, every window has its own keyboard, it seems...
      if(keyb != null)
      {
        // Any keyboard still open is closed first, so at most one rename keyboard exists.
        keyb.CloseKeyboard(false);
        keyb = null;
      }
      
      // This regex class allows printable ASCII 32 to 126, and the keyboard limits names to 15
      // characters.
      string allowablechars = "[ -~]";   //IW all chars in range 32 thru 126   

      keyb = TouchKeyboard.GetTouchKeyboard(0,"Rename", curText, 15, allowablechars, "", true);
      keyb.Left = Left + (Width / 2) - keyb.Width / 2;
      keyb.Top = Top + (Height / 2) - keyb.Height /2;

      // IsVcaKeyBoardUp is true only for as long as ShowKbd runs.
      IsVcaKeyBoardUp = true;
      
      
      keyb.ShowKbd(this);
      
      IsVcaKeyBoardUp = false;
      
      if (keyb.Result == true)
      {
        // The name update goes by SetupControl.SetupModeType. Anything other than VCA or mute
        // group renames a delay group.
        if(SetupControl.SetupModeType == AssignVCAObjIW.WindowsModes.VcaSetup)
        {
          SetupControl.UpdateValue_VCAName(keyb.Text);
          selVCA.TitletextLeft = keyb.Text; 
        }
        else  if(SetupControl.SetupModeType == AssignVCAObjIW.WindowsModes.MuteGroupSetup)
        {
          SetupControl.UpdateValue_MuteName(keyb.Text);
          selVCA.TitletextLeft = keyb.Text; 
        }
        else
        {
          SetupControl.UpdateValue_DelaygroupName(keyb.Text);
          selVCA.TitletextLeft = keyb.Text; 
        }
      }
    }
    public void SetChannelControlName(int index, string name)
    {
      Object button;
      string buttonName = "ch";
      // index is the one-based channel number used in the button names, while Tag holds the
      // zero-based one.
      string searchstr = buttonName + index.ToString();

      button = ChannelList.Find(x => x.Name == searchstr);
      if (button != null)
      {
        ((AssignButtonControl)button).Title.Text = name;
      }
    }

    public void Update_WithChannelMode(int i1, int i2, int mode)
    {
      Object button1, button2;
      string buttonName = "ch";
      string searchstr1, searchstr2;

      searchstr1 = buttonName + i1.ToString();
      button1 = ChannelList.Find(x => x.Name == searchstr1);
      if (button1 != null)
      {
        searchstr2 = buttonName + i2.ToString();
        button2 = ChannelList.Find(x => x.Name == searchstr2);
        if (button2 != null)
        {
          // Mode 2 shows the pair as one 220-wide button and hides the second. Every other mode
          // shows both at width 100.
          if (mode == 2)
          {
            ((AssignButtonControl)button1).ModeWidth = 220;
            ((AssignButtonControl)button2).ModeWidth = 0;
            ((AssignButtonControl)button2).Visibility = Visibility.Collapsed;
          }
          else
          {
            ((AssignButtonControl)button1).ModeWidth = 100;
            ((AssignButtonControl)button2).ModeWidth = 100;
            ((AssignButtonControl)button2).Visibility = Visibility.Visible;
          }
        }
      }
    }

    public void SetChannelControlLinkedVisual(int index1, int index2, int mode)
    {
      object button1, button2;
      string buttonName = "ch";
      string searchstr;

      searchstr = buttonName + index1.ToString();
      button1 = ChannelList.Find(x => x.Name == searchstr);
      // Indexes are one-based channel numbers that match the "ch" names. If either channel is
      // missing, nothing changes.
      if (button1 != null)
      {
        searchstr = buttonName + index2.ToString();
        button2 = ChannelList.Find(x => x.Name == searchstr);
        if (button2 != null)
        {
          // Modes 1, 7 and 8 look the same as 4, 9 and 10: both buttons are shown, with link marks
          // on the second. Modes 2, 5 and 6 merge the pair. Any other mode value leaves both
          // buttons unchanged.
          if (mode == 0)    //No linking selected
          {
            ((AssignButtonControl)button1).ModeWidth = 100;
            ((AssignButtonControl)button2).ModeWidth = 100;
            ((AssignButtonControl)button2).Visibility = Visibility.Visible;

            ((AssignButtonControl)button1).topLink.Visibility = Visibility.Collapsed;
            ((AssignButtonControl)button1).bottomLink.Visibility = Visibility.Collapsed;
            ((AssignButtonControl)button2).topLink.Visibility = Visibility.Collapsed;
            ((AssignButtonControl)button2).bottomLink.Visibility = Visibility.Collapsed;
          }
          else
          if ((mode == 1) || (mode == 7) || (mode == 8))    //Phase Linked or Independent L/R selected (Possible for all surface types)
          {
            ((AssignButtonControl)button1).ModeWidth = 100;
            ((AssignButtonControl)button2).ModeWidth = 100;
            ((AssignButtonControl)button2).Visibility = Visibility.Visible;

            ((AssignButtonControl)button1).topLink.Visibility = Visibility.Collapsed;
            ((AssignButtonControl)button1).bottomLink.Visibility = Visibility.Collapsed;
            ((AssignButtonControl)button2).topLink.Visibility = Visibility.Visible;
            ((AssignButtonControl)button2).bottomLink.Visibility = Visibility.Visible;
          }
          else
          if ((mode == 4) || (mode == 9) || (mode == 10))    //Direct Linked or Independent M/S selected (Commandor Only)
          {
            ((AssignButtonControl)button1).ModeWidth = 100;
            ((AssignButtonControl)button2).ModeWidth = 100;
            ((AssignButtonControl)button2).Visibility = Visibility.Visible;

            ((AssignButtonControl)button1).topLink.Visibility = Visibility.Collapsed;
            ((AssignButtonControl)button1).bottomLink.Visibility = Visibility.Collapsed;
            ((AssignButtonControl)button2).topLink.Visibility = Visibility.Visible;
            ((AssignButtonControl)button2).bottomLink.Visibility = Visibility.Visible;
          }
          else
          if ((mode == 2) || (mode == 5) || (mode == 6))    //Stereo (Solo) Linked or Independent L/R selected (Commandor Only)
          {
            ((AssignButtonControl)button1).ModeWidth = 220;
            ((AssignButtonControl)button2).ModeWidth = 0;
            ((AssignButtonControl)button2).Visibility = Visibility.Collapsed;

            ((AssignButtonControl)button1).topLink.Visibility = Visibility.Collapsed;
            ((AssignButtonControl)button1).bottomLink.Visibility = Visibility.Collapsed;
            ((AssignButtonControl)button2).topLink.Visibility = Visibility.Collapsed;
            ((AssignButtonControl)button2).bottomLink.Visibility = Visibility.Collapsed;
          }
        }
      }
    }

    private void OnClickTestReset(object sender, RoutedEventArgs e)
    {
      byte[] d = new byte[2];
      d[0] = (byte)(lstBox.SelectedIndex);
      VCA_SurfaceObjectSV_Value.HardwareEvent(d, (BaseObject.HardwareEventIds)((ushort)this.HwEvent + 2));  //IW_for Independent windows, where Data calls are in VcaSetupWindowIW
    }
    private void OnExit(object sender, RoutedEventArgs e)   //you can close window in the sidecar....
    {
      this.Close();
    }

    private void OnMouseUp(object sender, MouseButtonEventArgs e)
    {
    }

    private void OnPreviewList(object sender, MouseButtonEventArgs e)
    {

    }

    #region NEW STUFF

    public AssignVCAObjIW SetupControl
    {
      get { return setupControl; }
      set { setupControl = value; }
    }

    public bool IsOnSideCarScreen { get; set; }   //IW is it possible to get rid of these with sliding screens?			            //IW************************

    public bool IsOnLeftScreen { get; set; }      //IW is it possible to get rid of these with sliding screens?				            //IW****************************

    

    private void OnPreviewMouseDown(object sender, MouseButtonEventArgs e)      //Matrix channel select for Mute, Delay and VCA assign
    {
      // Both guards are needed. selectedVCAIndex keeps its last value after the list is
      // deselected, so the selection count is the check that blocks a click with no group chosen.
      if (selectedVCAIndex < 0) return;
      if (lstBox.SelectedItems.Count <= 0) return;
      
      byte[] d = new byte[2];
      // Tag is the zero-based channel string set in the constructor. Convert.ToByte throws if it
      // is not a number from 0 to 255, so MaxInputChannels must stay at or below 256.
      byte ch = System.Convert.ToByte(((AssignButtonControl)sender).Tag);
      m_CurrentChannel = ch;

      d[0] = ch;
      // The base HwEvent toggles one channel in the selected group. The related events sit at
      // fixed offsets: +1 selects a group, +2 resets one, +3 assigns all. The enum values must
      // stay consecutive for this to hold.
      VCA_SurfaceObjectSV_Value.HardwareEvent(d, this.HwEvent);
    }
    
    private void OnClickMouseClearAll(object sender, MouseButtonEventArgs e)
    {
      ConfirmClearAll();      //IW is it part of the nomenclat []"VCA" to perform clear??
    }

    private void OnPreviewMouseDownVCAIndex(object sender, MouseButtonEventArgs e)
    {

    }


    #endregion NEW STUFF

    #region NOT YET USED BUT CAN BE

    // used for getting mix text for vca setup screen
    public void Update_VCA_MUTE_Name(int i, string title)
    {
      Object button;
      string buttonName = "VCA_Assign";
      string searchstr = buttonName + i.ToString();

      // FindName needs the XAML name, so i is one-based here (VCA_Assign1), unlike the zero-based
      // Tag.
      button = this.FindName(searchstr);
      if (button != null)
      {
        ((VcaAssignButton)button).TitletextLeft = title;
      }

    }

    #endregion NOT YET USED

    #region used

    // used for setting channel selected in Left screen
    public void DataBlockToControls_Value(int vcaind, byte[] vals)
    {
      object button;
      string buttonName = "ch";
      string searchstr;

      DataVals = vals;

      //Remove Vca from all channels
      for(int i = 0; i < ChannelList.Count; i++)
      {
        searchstr = buttonName + (i + 1).ToString();

        button = ChannelList.Find(x => x.Name == searchstr);
        if(button != null)
        {
          // Groups are stored zero-based in VCAList while vcaind arrives one-based. With vcaind =
          // 3, group 2 is removed here and added again below.
          if(((AssignButtonControl) button).VCAList.Contains(vcaind - 1))
          {
            ((AssignButtonControl) button).VCAList.Remove(vcaind - 1);
            ((AssignButtonControl) button).Update();
          }
        }
      }

      //  Assign new channels to vca and flag in display
      for(int i = 0; i < DataVals.Length; i++)
      {
        // Each byte in vals is a zero-based channel number, and the button names are one-based.
        // With vals {0, 4}, ch1 and ch5 get the group. A zero byte always marks ch1.
        searchstr = buttonName + (DataVals[i] + 1).ToString();
        button = ChannelList.Find(x => x.Name == searchstr);
        if(button != null)
        {
          ((AssignButtonControl) button).VCAList.Add(vcaind - 1);
          ((AssignButtonControl) button).Update();
        }
      }
    }

    private void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      ListBox currentListBox = (ListBox)sender;
      // mCurrentSelectedIndex holds the last selected item object, not an index.
      if(mCurrentSelectedIndex != null)
      {
        if(currentListBox.SelectedItem == mCurrentSelectedIndex)
        {
          // If the event reports the remembered item as still selected, it is removed from the
          // selection. That removal raises this handler again with no item selected.
          currentListBox.SelectedItems.RemoveAt(0);
        }
        else
        {
          mCurrentSelectedIndex = currentListBox.SelectedItem;
        }
      }
      else
      {
        mCurrentSelectedIndex = lstBox.SelectedItem;
      }

      byte[] d = new byte[2];
      if(lstBox.SelectedItems.Count > 0)
      {

        // Tag is the group position "0" to "15" from the XAML, so it matches the index that Reset,
        // All and the channel clicks send.
        byte ch = Convert.ToByte(((VcaAssignButton)lstBox.SelectedItem).Tag);
        CurrentVCA_string = ((VcaAssignButton)lstBox.SelectedItem).TitletextLeft;
        selectedVCAIndex = Convert.ToInt16(ch);
        d[0] = ch;
        // Group selection is sent as HwEvent + 1. Nothing is sent when the list ends up empty.
        VCA_SurfaceObjectSV_Value.HardwareEvent(d, (BaseObject.HardwareEventIds)((ushort)this.HwEvent + 1));  //IW_for Independent windows, where Data calls are in VcaSetupWindowIW
      }
    }

    #endregion used


    StateVarsSwitch stateVarsSwitchDisable_ReEnableVCA = null;   
    public StateVarsSwitch StateVarsSwitchDisable_ReEnableVCA   //IW_for Independent windows, where Data calls are in VcaSetupWindowIW
    {
      get { return stateVarsSwitchDisable_ReEnableVCA; }
      set { stateVarsSwitchDisable_ReEnableVCA = value; }
    }

    #region CloseWindow
    /// <summary>
    /// Close VCA|DelayGroup|Groups Window [click DONE] 
    /// </summary>

    public void Close_VCA_MUTE_Window()   //IW MAYBE WE DONT EVEN NEED THIS ANYMORE????
    {   //IW we need to move this VCAWINDOW to CLOSE position or raise rhe FLAG that does it!!!! IW mainsidewin
     
        // The flag is picked by SetupControl.SetupModeType, not by type. Any mode other than VCA
        // or mute group toggles the delay group flag. SetupControl must be set before Done is
        // pressed.
        if (this.SetupControl.SetupModeType == AssignVCAObjIW.WindowsModes.VcaSetup)
        this.VCA_Window_MOVEDAWAY = !this.VCA_Window_MOVEDAWAY;   //IW causes exceptions AND "sets up" the later move line : BeingAnimation.
      else if(this.SetupControl.SetupModeType == AssignVCAObjIW.WindowsModes.MuteGroupSetup)
        this.MUTE_Window_MOVEDAWAY = !this.MUTE_Window_MOVEDAWAY;
      else
        this.DELAYGROUP_Window_MOVEDAWAY = !this.DELAYGROUP_Window_MOVEDAWAY;

      #region move back to Default pos
      // The flag above is already toggled when this returns. A window already above the screen
      // keeps its position and gets no animation.
      if(Top < 0)  //even if its moved AWAY, its ok to MOVE IT BACK. IW maybe only do this when InVis
        return;

      if(this.IsOnSideCarScreen == false)     //sidecar window,Close it down with move offscreen 	ASK shouldnt it in fact , be moved Invisible only
      {
        
        
        if(IsOnLeftScreen)
        {
          if(stateVarsSwitchDisable_ReEnableVCA != null)
          {
            // Data is written and subscribers notified only when it is not already 110, so
            // repeated closes send no repeat notifications.
            if(stateVarsSwitchDisable_ReEnableVCA.Data != 110)      //IW in this case line nobody cares about the return value??????
            {
              stateVarsSwitchDisable_ReEnableVCA.Data = 110;
              stateVarsSwitchDisable_ReEnableVCA.NotifySubscriber();  //IW refresh
            }
          }
        }
        else
        { //IW this is for BUS master and Drama, VCA or MUTE matix buttons on CENTER-Console Mixer Screen, do we still have this case????????????????????????????????????//IW***********************************

        }

      }
      #endregion move back to Default pos
      else     //app_app main_appscreen window
      {
      }



      // Top moves to -3000 over 50 ms, which takes the window off the visible screen without
      // closing it.
      DoubleAnimation da = new DoubleAnimation(INVISIBLE_POSITION, new Duration(TimeSpan.FromSeconds(.05)));    //MUTE  & VCA & Delaygroup Window Move OnScreen
      this.BeginAnimation(Window.TopProperty, da);    //IW****************
    }
    #endregion CloseWindow


    //IW is used once to launch window at startup?
    #region LaunchWindow

    #endregion LaunchWindow

    #region ParameterChanges
    #endregion ParameterChanges

    #region ChangeModeVCA/MUTE/DELAY








    #endregion ChangeModeVCA/MUTE/DELAY



    #region VCA/MUTE/DelayGroup changes when MODE is changed and user closesVCA_MainWindow
    



    #region OldWindowCode

    private void OnClickDone(object sender, RoutedEventArgs e)
    {
      this.Close_VCA_MUTE_Window();
    }

    #endregion OldWindowCode
    #endregion VCA/MUTE/DelayGroup changes when MODE is changed and user closesVCA_MainWindow

    #region VariableDeclaration

    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// This value is well above any screen, so a window animated here cannot be seen.
    /// </summary>
    private const double INVISIBLE_POSITION = -3000;

    private AssignVCAObjIW setupControl;
    private int m_CurrentChannel = -1;
    private int selectedVCAIndex = -1;
    /// <summary>
    /// This starting array is replaced by the caller's array in DataBlockToControls_Value.
    /// </summary>
    private byte[] DataVals = new byte[BaseObject.MaxInputChannels];
    public List<AssignButtonControl> ChannelList = new List<AssignButtonControl>();

    public BaseObject.HardwareEventIds HwEvent { get; set; }

    public SurfaceObject VCA_SurfaceObjectSV_Value { get; set; }

    #endregion VariableDeclaration
  }
}
