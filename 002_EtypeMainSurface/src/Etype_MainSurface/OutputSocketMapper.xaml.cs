/*
 * Shows and drives a WPF output socket remapping view: a row of virtual sockets plus two racks of
 * 64 sockets each, looked up by name from the XAML in the constructor and labelled from
 * BaseObject.SystemOutPutSocketNames. Mouse presses on sockets and on the default and clear
 * buttons become an event id and a number that are sent to SocketReMapper_Property, and
 * GuiUpdateRacks reads assignments back from that same object. Every public update method can be
 * called from any thread: on the dispatcher thread it runs its private counterpart directly,
 * otherwise it queues that counterpart with BeginInvoke. Rack sockets show their state through
 * Selected_Value and opacity.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Galritra.Objects;


namespace Etype_MainSurface
{
  public partial class OutputSocketMapper
  {
    #region Properties

    public MainSurfaceDm MainSurfaceDm_Property { get; set; }

    /// <summary>
    /// Must be set before UpdateRacks or any mouse handler runs, since GuiUpdateRacks and every
    /// click handler dereference it without a null check.
    /// </summary>
    public SocketRemapperObj SocketReMapper_Property { get; set; }

    /// <summary>
    /// Set to 255 by the constructor, the same value the rack sockets hold in Selected_Value when
    /// free.
    /// </summary>
    public int SelectedProperty { get; set; }

    public bool ClearRack1_Property { get; set; }

    public bool ClearRack2_Property { get; set; }

    #endregion Properties

    /// <summary>
    /// Indexed zero-based by the virtual socket update methods, and the constructor fills every
    /// slot. UpdateRack2 reaches indices 64 to 127, so renaming rack 2 needs MaxInputChannels of at
    /// least 128.
    /// </summary>
    public SocketDisplayBox2Control[] VirtualSocketsArray;

    /// <summary>
    /// GetConsoleSize is called before MaxInputChannels is read to size the array. The slots stay
    /// null until the constructor looks up the controls, so this must run before those loops.
    /// </summary>
    private void InitAudioArrays()
    {
      BaseObject.GetConsoleSize();
      VirtualSocketsArray = new SocketDisplayBox2Control[BaseObject.MaxInputChannels];
    }

    /// <summary>
    /// Fixed at 64 each. A global output number below 64 maps to Rack1SocketsArray, and 64 and
    /// above maps to Rack2SocketsArray at the number minus 64, so output 70 is
    /// Rack2SocketsArray[6].
    /// </summary>
    public SocketDisplayBoxControl[] Rack1SocketsArray = new SocketDisplayBoxControl[64];
    public SocketDisplayBoxControl[] Rack2SocketsArray = new SocketDisplayBoxControl[64];

    public OutputSocketMapper()
    {
      // InitializeComponent must run first so FindName can resolve the named XAML controls used in
      // the loops below.
      InitializeComponent();
      InitAudioArrays();
      // Set some initial properties
      SelectedProperty = 255;
      ClearRack1_Property = false;
      ClearRack2_Property = false;

      RenameSocket.Opacity = 0.5;



      // Control names are one-based with three digits: i = 0 looks up "VirtSocket_001" and labels
      // it with SystemOutPutSocketNames[1]. A name missing from the XAML leaves null in the slot,
      // and the following DisplayText access throws.
      for (var i = 0; i < VirtualSocketsArray.Length; i++)
      {
        var name = String.Format("VirtSocket_{0:000}", i + 1);
        VirtualSocketsArray[i] = (SocketDisplayBox2Control)FindName(name);
        VirtualSocketsArray[i].DisplayText.Text = BaseObject.SystemOutPutSocketNames[i + 1];
      }

      for (var i = 0; i < Rack1SocketsArray.Length; i++)
      {
        var name = String.Format("Rack1Socket_{0:000}", i + 1);
        Rack1SocketsArray[i] = (SocketDisplayBoxControl)FindName(name);
        // Rack 1 takes names 1 to 64. The second text line stays empty until a source is assigned.
        Rack1SocketsArray[i].DisplayTextA.Text = BaseObject.SystemOutPutSocketNames[i + 1];
        Rack1SocketsArray[i].DisplayTextB.Text = "";
        Rack1SocketsArray[i].Opacity = 0.5;
      }

      for (var i = 0; i < Rack2SocketsArray.Length; i++)
      {
        var name = String.Format("Rack2Socket_{0:000}", i + 1);
        Rack2SocketsArray[i] = (SocketDisplayBoxControl)FindName(name);
        // Offset 65 continues the numbering, so Rack2Socket_001 shows name 65 and the two racks
        // together cover names 1 to 128.
        Rack2SocketsArray[i].DisplayTextA.Text = BaseObject.SystemOutPutSocketNames[i + 65];
        Rack2SocketsArray[i].DisplayTextB.Text = "";
        Rack2SocketsArray[i].Opacity = 0.5;
      }

    }

    /// <summary>
    /// SocketNo is a zero-based VirtualSocketsArray index. Off the UI thread the change is queued
    /// asynchronously, so it is not yet visible when this returns.
    /// </summary>
    public void UsedVirtualSocket(ushort SocketNo, bool Used)
    {
      if (Dispatcher.CheckAccess())
        // the dispatcher thread began to update the GUI
      {
        UpdateUsedVirtualSocket(SocketNo, Used);

      }
      else
      {
        Dispatcher.BeginInvoke(
            DispatcherPriority.Normal, new UpdateRacksVirtDelegate(UpdateUsedVirtualSocket), SocketNo, Used);
      }
    }

    private void UpdateUsedVirtualSocket(ushort SocketNo, bool Used)
    {
      System.Console.WriteLine("UpdateUsedVirtualSocket");
      // An index outside VirtualSocketsArray throws here, on the dispatcher thread.
      VirtualSocketsArray[SocketNo].HasOutputs_Property = Used;
    }

    public void UpdateRacks()
    {

      if (Dispatcher.CheckAccess())
        // the dispatcher thread began to update the GUI
      {
        GuiUpdateRacks();

      }
      else
      {
        Dispatcher.BeginInvoke(
            DispatcherPriority.Normal, new GuiUpdateRacksDelegate(GuiUpdateRacks));
      }
    }


    /// <summary>
    /// Rebuilds both racks from the remapper. Both racks are first reset to free and dimmed. Then
    /// each source entry with assignments marks its target sockets with Selected_Value 2, writes
    /// the source's custom name into them, and lights them if the source goes to the mixer.
    /// </summary>
    private void GuiUpdateRacks()
    {
      bool AssignedToMixer = false;
      string SocketSrcName = "";

      GuiRefreshDisplayRack1(false);
      GuiRefreshDisplayRack2(false);

      byte[] SrcSockets;

      // i is the source index handed to the three remapper getters, which each return data for
      // that one source.
      for (ushort i = 0; i < 128; i++)
      {
        SrcSockets = SocketReMapper_Property.get_AssignedOutputsRackArray(i);
        SocketSrcName = SocketReMapper_Property.get_CustomNameArray(i);
        AssignedToMixer = SocketReMapper_Property.get_AssignedToMixer(i);
        if (SrcSockets.Length >= 1)
        {
          // 255 marks an empty slot. A first entry of 255 skips the whole source, so later entries
          // in that array are not read.
          if (SrcSockets[0] == 255) continue;
          else
            for (ushort x = 0; x < SrcSockets.Length; x++)
            {
              // Each remaining byte is a global output number, so 3 updates Rack1SocketsArray[3]
              // and 66 updates Rack2SocketsArray[2]. Passing false for InEditMode yields
              // Selected_Value 2 rather than 1.
              if (SrcSockets[x] == 255) continue;
              else
                UpdateSelectRackSocket(SrcSockets[x], false, AssignedToMixer, true, SocketSrcName);
            }
        }
      }
    }

    /// <summary>
    /// Resets all 64 rack 1 sockets to free and dimmed, moving to the dispatcher thread when
    /// needed.
    /// </summary>
    public void refreshDisplayRack1(bool InEditMode)
    {
      if (Dispatcher.CheckAccess())
      {
        GuiRefreshDisplayRack1(InEditMode);
      }
      else
      {
        Dispatcher.BeginInvoke(
            DispatcherPriority.Normal, new UpdateGUIDelegate(GuiRefreshDisplayRack1), InEditMode);
      }
    }

    public void refreshDisplayRack2(bool InEditMode)
    {
      if (Dispatcher.CheckAccess())
      {
        GuiRefreshDisplayRack2(InEditMode);
      }
      else
      {
        Dispatcher.BeginInvoke(
            DispatcherPriority.Normal, new UpdateGUIDelegate(GuiRefreshDisplayRack2), InEditMode);
      }
    }

    /// <summary>
    /// Resets Selected_Value and opacity only. DisplayTextB keeps whatever source name it last
    /// showed.
    /// </summary>
    private void GuiRefreshDisplayRack1(bool InEditMode)
    {
      for (var i = 0; i < 64; i++)
      {
        Rack1SocketsArray[i].Opacity = 0.5;
        Rack1SocketsArray[i].Selected_Value = 255;
      }
    }


    private void GuiRefreshDisplayRack2(bool InEditMode)
    {
      for (var i = 0; i < 64; i++)
      {
        Rack2SocketsArray[i].Opacity = 0.5;
        Rack2SocketsArray[i].Selected_Value = 255;
      }
    }



    /// <summary>
    /// Outside edit mode, rack 1 sockets marked 1 become 2, the value GuiUpdateRacks uses for an
    /// assigned socket. In edit mode the values are left as they are.
    /// </summary>
    public void DeSelectDisplayRack1(bool InEditMode)
    {
      if (Dispatcher.CheckAccess())
      {
        GuiDeSelectDisplayRack1(InEditMode);
      }
      else
      {
        Dispatcher.BeginInvoke(
            DispatcherPriority.Normal, new UpdateGUIDelegate(GuiDeSelectDisplayRack1), InEditMode);
      }
    }

    public void DeSelectDisplayRack2(bool InEditMode)
    {
      if (Dispatcher.CheckAccess())
      {
        GuiDeSelectDisplayRack2(InEditMode);
      }
      else
      {
        Dispatcher.BeginInvoke(
            DispatcherPriority.Normal, new UpdateGUIDelegate(GuiDeSelectDisplayRack2), InEditMode);
      }
    }

    private void GuiDeSelectDisplayRack1(bool InEditMode)
    {
      for (var i = 0; i < 64; i++)
      {
        if (!InEditMode)
          if (Rack1SocketsArray[i].Selected_Value == 1)
            Rack1SocketsArray[i].Selected_Value = 2;
        // Every socket is dimmed either way, including ones lit because their source goes to the
        // mixer.
        Rack1SocketsArray[i].Opacity = 0.5;
      }
    }

    /// <summary>
    /// Mirrors GuiDeSelectDisplayRack1 for rack 2.
    /// </summary>
    private void GuiDeSelectDisplayRack2(bool InEditMode)
    {
      for (var i = 0; i < 64; i++)
      {
        if (!InEditMode)
          if (Rack2SocketsArray[i].Selected_Value == 1)
            Rack2SocketsArray[i].Selected_Value = 2;
        Rack2SocketsArray[i].Opacity = 0.5;
      }
    }


    /// <summary>
    /// Lights (State true, opacity 1.0) or dims (0.5) the virtual socket at zero-based index
    /// SocketNo, moving to the dispatcher thread when needed.
    /// </summary>
    public void VirtUpdateSocketSelection(ushort SocketNo, bool State)
    {
      if (Dispatcher.CheckAccess())
        // the dispatcher thread began to update the GUI
      {
        updateVirtSockets(SocketNo, State);

      }
      else
      {
        Dispatcher.BeginInvoke(
            DispatcherPriority.Normal, new UpdateRacksVirtDelegate(updateVirtSockets), SocketNo, State);
      }
    }

    /// <summary>
    /// Touches WPF controls directly, which throws when called off the dispatcher thread.
    /// VirtUpdateSocketSelection does the marshalling.
    /// </summary>
    public void updateVirtSockets(ushort SocketNo, bool State)
    {
      if (State == true)
      {
        VirtualSocketsArray[SocketNo].Opacity = 1.0;
      }
      else
      {
        VirtualSocketsArray[SocketNo].Opacity = 0.5;
      }
    }

    /// <summary>
    /// Although it uses the virtual socket delegate, this lights or dims a rack socket, and
    /// SocketNo is a global output number split between the two racks.
    /// </summary>
    public void AssignedUsedVirtualSocket(ushort SocketNo, bool State)
    {
      if (Dispatcher.CheckAccess())
        // the dispatcher thread began to update the GUI
      {
        updateUsedVirtSockets(SocketNo, State);

      }
      else
      {
        Dispatcher.BeginInvoke(
            DispatcherPriority.Normal, new UpdateRacksVirtDelegate(updateUsedVirtSockets), SocketNo, State);
      }
    }

    /// <summary>
    /// With State true, SocketNo 10 sets Rack1SocketsArray[10] to full opacity and SocketNo 100
    /// sets Rack2SocketsArray[36]. Numbers of 128 or more fall outside rack 2 and throw.
    /// </summary>
    private void updateUsedVirtSockets(ushort SocketNo, bool State)
    {
      if (State == true)
      {
        if (SocketNo < 64)
          Rack1SocketsArray[SocketNo].Opacity = 1.0;
        else
          Rack2SocketsArray[SocketNo - 64].Opacity = 1.0;
      }
      else
      {
        if (SocketNo < 64)
          Rack1SocketsArray[SocketNo].Opacity = 0.5;
        else
          Rack2SocketsArray[SocketNo - 64].Opacity = 0.5;
      }
    }

    /// <summary>
    /// Replaces the label of the virtual socket at zero-based index SocketNo. The constructor's
    /// label for that index was SystemOutPutSocketNames[SocketNo + 1].
    /// </summary>
    public void updateVirtualSocketsName(ushort SocketNo, String Name)
    {
      if (Dispatcher.CheckAccess())
      {
        localUpdateVirtualSocketsName(SocketNo, Name);
      }
      else
      {
        Dispatcher.BeginInvoke(DispatcherPriority.Normal, new UpdateVsocketNameDelegate(localUpdateVirtualSocketsName), SocketNo, Name);
      }
    }

    private void localUpdateVirtualSocketsName(ushort SocketNo, String Name)
    {
      VirtualSocketsArray[SocketNo].DisplayText.Text = Name;
    }

    /// <summary>
    /// SocketNo is a global output number, 0 to 127 across both racks.
    /// </summary>
    public void SelectRackSocket(ushort SocketNo, bool InEditMode, bool AssignedToMixer, bool Used, string SocketSrcName)
    {

      if (Dispatcher.CheckAccess())
        // the dispatcher thread began to update the GUI
      {

        UpdateSelectRackSocket(SocketNo, InEditMode, AssignedToMixer, Used, SocketSrcName);
      }
      else
      {
        Dispatcher.BeginInvoke(DispatcherPriority.Normal, new UpdateRacksVirtCellsDelegate(UpdateSelectRackSocket), SocketNo, InEditMode, AssignedToMixer, Used, SocketSrcName);


      }
    }


    /// <summary>
    /// Used together with InEditMode gives Selected_Value 1, Used alone gives 2, and not Used frees
    /// the socket with 255. DisplayTextB receives SocketSrcName in every case, and AssignedToMixer
    /// alone decides the opacity.
    /// </summary>
    private void UpdateSelectRackSocket(ushort SocketNo, bool InEditMode, bool AssignedToMixer, bool Used, string SocketSrcName)
    {
      // Numbers 0 to 63 belong to rack 1, and anything else is treated as rack 2 at SocketNo minus
      // 64.
      if (SocketNo < 64)
      {
        if (Used)
        {
          if (InEditMode)
          {
            Rack1SocketsArray[SocketNo].Selected_Value = 1;
            Rack1SocketsArray[SocketNo].DisplayTextB.Text = SocketSrcName;

          }
          else
          {
            Rack1SocketsArray[SocketNo].Selected_Value = 2;
            Rack1SocketsArray[SocketNo].DisplayTextB.Text = SocketSrcName;
          }
        }
        else
        {
          Rack1SocketsArray[SocketNo].Selected_Value = 255;
          Rack1SocketsArray[SocketNo].DisplayTextB.Text = SocketSrcName;
        }

        // updateUsedVirtSockets is given the global number, not the rack index, and repeats the
        // same rack split.
        if (AssignedToMixer)
          this.updateUsedVirtSockets(SocketNo, true);
        else
          this.updateUsedVirtSockets(SocketNo, false);

      }
      else
      {
        if (Used)
        {
          if (InEditMode)
          {
            Rack2SocketsArray[SocketNo - 64].Selected_Value = 1;
            Rack2SocketsArray[SocketNo - 64].DisplayTextB.Text = SocketSrcName;
          }
          else
          {
            Rack2SocketsArray[SocketNo - 64].Selected_Value = 2;
            Rack2SocketsArray[SocketNo - 64].DisplayTextB.Text = SocketSrcName;
          }
        }
        else
        {
          Rack2SocketsArray[SocketNo - 64].Selected_Value = 255;
          Rack2SocketsArray[SocketNo - 64].DisplayTextB.Text = SocketSrcName;
        }

        // Still the global number, so SocketNo 70 lights or dims Rack2SocketsArray[6].
        if (AssignedToMixer)
          this.updateUsedVirtSockets(SocketNo, true);
        else
          this.updateUsedVirtSockets(SocketNo, false);
      }
    }


    /// <summary>
    /// Relabels rack 1 and shows only its first MaxoutputSocketsRack sockets, hiding or showing
    /// virtual sockets 0 to 63 alongside.
    /// </summary>
    public void RenameRack1(String[] RackNames, ushort MaxoutputSocketsRack)
    {
      if (Dispatcher.CheckAccess())
        // the dispatcher thread began to update the GUI
      {
        UpdateRack1(RackNames, MaxoutputSocketsRack);

      }
      else
      {
        Dispatcher.BeginInvoke(
            DispatcherPriority.Normal, new UpdateRacksDelegate(UpdateRack1), RackNames, MaxoutputSocketsRack);
      }
    }

    public void RenameRack2(String[] RackNames, ushort MaxoutputSocketsRack)
    {
      if (Dispatcher.CheckAccess())
        // the dispatcher thread began to update the GUI
      {
        UpdateRack2(RackNames, MaxoutputSocketsRack);

      }
      else
      {
        Dispatcher.BeginInvoke(
            DispatcherPriority.Normal, new UpdateRacksDelegate(UpdateRack2), RackNames, MaxoutputSocketsRack);
      }
    }

    /// <summary>
    /// RackNames is read from index 1, so it needs at least 65 entries. With MaxoutputSocketsRack
    /// 48, rack sockets and virtual sockets 0 to 47 are visible and 48 to 63 are hidden, while 0
    /// hides all of them. Hidden, unlike Collapsed, keeps the layout space.
    /// </summary>
    private void UpdateRack1(String[] RackNames, ushort MaxoutputSocketsRack)
    {

      //MaxoutputSocketsRack is zero based therefore the logic is in reverse.
      for (var i = 0; i < Rack1SocketsArray.Length; i++)
      {
        Rack1SocketsArray[i].DisplayTextA.Text = RackNames[i + 1];
        if (i >= MaxoutputSocketsRack)
        {
          Rack1SocketsArray[i].Visibility = Visibility.Hidden;
          VirtualSocketsArray[i].Visibility = Visibility.Hidden;
        }
        else
        {
          Rack1SocketsArray[i].Visibility = Visibility.Visible;
          VirtualSocketsArray[i].Visibility = Visibility.Visible;
        }
      }
    }

    /// <summary>
    /// Rack index i pairs with virtual socket i + 64. With MaxoutputSocketsRack 16, virtual sockets
    /// 64 to 79 stay visible and 80 to 127 are hidden.
    /// </summary>
    private void UpdateRack2(String[] RackNames, ushort MaxoutputSocketsRack)
    {

      //MaxoutputSocketsRack is zero based therefore the logic is in reverse.
      for (var i = 0; i < Rack2SocketsArray.Length; i++)
      {
        Rack2SocketsArray[i].DisplayTextA.Text = RackNames[i + 1];
        if (i >= MaxoutputSocketsRack)
        {
          Rack2SocketsArray[i].Visibility = Visibility.Hidden;
          VirtualSocketsArray[i + 64].Visibility = Visibility.Hidden;
        }
        else
        {
          Rack2SocketsArray[i].Visibility = Visibility.Visible;
          VirtualSocketsArray[i + 64].Visibility = Visibility.Visible;
        }
      }
    }

    /// <summary>
    /// Each delegate matches the signature of the method it wraps, so Dispatcher.BeginInvoke can
    /// pass the arguments through when moving onto the UI thread.
    /// </summary>
    private delegate void UpdateRacksVirtDelegate(ushort socket, bool State);

    private delegate void UpdateRacksVirtCellsDelegate(ushort socket, bool selected, bool State, bool used, string SocketSrcName);

    private delegate void UpdateRacksCellsDelegate(ushort socket, bool master, bool deassign);

    private delegate void GuiUpdateRacksDelegate();

    private delegate void UpdateRacksDelegate(String[] names, ushort MaxoutputSocketsRack);

    private delegate void UpdateGUIDelegate(bool InEditMode);

    private delegate void UpdateVsocketNameDelegate(ushort socket, string name);



    /// <summary>
    /// Parses the number from the control name, so "VirtSocket_012" gives the substring "012" and
    /// 12. This is the one-based name suffix, one more than the VirtualSocketsArray index used by
    /// the update methods.
    /// </summary>
    private void VirtualSocketDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
    {
      SocketDisplayBox2Control SelectedSocketControl = (SocketDisplayBox2Control)sender;

      // Retrieve the name property of the button 
      // source.
      string name = SelectedSocketControl.Name;

      name = name.Substring("VirtSocket_".Length, 3);


      int message = Convert.ToInt32(name);
      SocketReMapper_Property.VirtualSocketEventHandler(BaseObject.SocketMapperEventIds.VirtualSocketDown_Event, (ushort)message);

    }

    /// <summary>
    /// Same parsing for rack 1, giving a one-based number within the rack, so Rack1Socket_001 sends
    /// 1.
    /// </summary>
    private void Rack1SocketDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
    {
      SocketDisplayBoxControl SelectedSocketControl = (SocketDisplayBoxControl)sender;

      // Retrieve the name property of the button 
      // source.
      string name = SelectedSocketControl.Name;

      name = name.Substring("Rack1Socket_".Length, 3);


      int message = Convert.ToInt32(name);
      SocketReMapper_Property.VirtualSocketEventHandler(BaseObject.SocketMapperEventIds.Rack1SocketDown_Event, (ushort)message);

    }


    /// <summary>
    /// Rack 2 numbers are also one-based within the rack, so Rack2Socket_001 sends 1, not 65. Only
    /// the event id tells the handler which rack was pressed.
    /// </summary>
    private void Rack2SocketDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
    {
      SocketDisplayBoxControl SelectedSocketControl = (SocketDisplayBoxControl)sender;

      // Retrieve the name property of the button 
      // source.
      string name = SelectedSocketControl.Name;

      name = name.Substring("Rack2Socket_".Length, 3);


      int message = Convert.ToInt32(name);
      SocketReMapper_Property.VirtualSocketEventHandler(BaseObject.SocketMapperEventIds.Rack2SocketDown_Event, (ushort)message);

    }


    /// <summary>
    /// The button actions carry no socket, so 0 is passed as the socket argument.
    /// </summary>
    private void DefaultRack1Map_Event(object sender, MouseButtonEventArgs e)
    {

      SocketReMapper_Property.VirtualSocketEventHandler(BaseObject.SocketMapperEventIds.DefaultRack1Map_Event, 0);
    }

    private void DefaultRack2Map_Event(object sender, MouseButtonEventArgs e)
    {

      SocketReMapper_Property.VirtualSocketEventHandler(BaseObject.SocketMapperEventIds.DefaultRack2Map_Event, 0);
    }

    private void ClearRack1_Event(object sender, MouseButtonEventArgs e)
    {

      SocketReMapper_Property.VirtualSocketEventHandler(BaseObject.SocketMapperEventIds.ClearRack1_Event, 0);
    }

    private void ClearRack2_Event(object sender, MouseButtonEventArgs e)
    {

      SocketReMapper_Property.VirtualSocketEventHandler(BaseObject.SocketMapperEventIds.ClearRack2_Event, 0);
    }

    private void RenameSocket_Event(object sender, MouseButtonEventArgs e)
    {
    }

    /// <summary>
    /// Marking the key event handled stops the routed event from reaching other handlers further
    /// along its route.
    /// </summary>
    private void DumpKey(object sender, System.Windows.Input.KeyEventArgs e)
    {
      e.Handled = true;
      System.Windows.Input.Key key = e.Key;
    }
  }
}
