/*
 * Connects the bus sections of a console surface to state variables (SVs), to hardware events and
 * to WPF window controls. The partial LayerControllerObj only adds delegate types and a
 * follow-mode enum. BusObj (input buses) and BusObjOutput (output buses) each build their own
 * local SVs from SvDataTable and create one child per bus, passing it the shared SvMap and
 * SvFunctionMap. Incoming messages are decoded into the SV, sent to any registered handler, and
 * then queued to the mapped control's dispatcher. MapSVIdsToWndObjMap must run before UI updates,
 * because it fills WindObjMap and sets bus_wnd, which the VCA and channel-mode handlers cast and
 * use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Microsoft.Practices.EnterpriseLibrary.Logging;





namespace Galritra.Objects
  {
  public partial class LayerControllerObj : SurfaceObject
    {
    private delegate void UIUpdate();
    public delegate void StartLayerHandler();
    public delegate void CallBackFunction(ushort offset);
    private delegate void UpdateUiInputChangelayer (ushort Sv);
    private delegate void UpdateMainAssignWndToSelectedChannel ();
    public delegate void CommandHandler(ushort SvID);
    /// <summary>
    /// Same signature as the HardwareEvent overrides in the bus classes below.
    /// </summary>
    public delegate void HardwareCommandHandler (byte [] DataBlock, HardwareEventIds HardwareEvent);
    private delegate void UpdateSwitchStatus (Etype_MainSurface.DebugWindow r, StateVariablesIds.StateVariableIDs.LayerCtlSvIds SvID);
    public enum  FollowModes { NofollowMode, FaderFollowOutputs, FadersFollowSingleBus, FadersFollowMultiBus };
    }


  /// Bus Construct
  public class BusObj : SurfaceObject
    {
    public delegate void BusCommandHandler(ushort SvID);
    private delegate void CommandHandler(BusSvIds SvID);

    /// Bus

    public static int NumberofBusEncoders = 8;
    /// <summary>
    /// Read and written only through the Offset property; the constructor's local offset hides this
    /// field.
    /// </summary>
    private int offset = 0;
    public System.Windows.Window bus_wnd;
    public enum encoderNumbers : ushort { Mic_Gain, Trim_Gain };
    //Ids of Encoders (State variable mappings) starting from Bus 1
    public enum BusEncoders : ushort { Dummy1 = 0, Dummy2, Dummy3, Bus1, Bus2, Bus3, Bus4, Bus5, Bus6, Bus7, Bus8, Dummy12 };
    //StateVarible Types
    public enum BusStateVarsTypes : ushort { BusSvByte = 0, BusSvFreq = 1, BusSvGain = 2, BusSvQ = 3, BusSvSwitch = 4, BusSvString = 5, BusSvTime = 6 , BusSvDegrees = 7};
    /// <summary>
    /// Current assignment set for the input buses; CreateAssignementSetForBuses replaces it on
    /// every call.
    /// </summary>
    private AssignmentSet AssChannelIpBuses;
    /// <summary>
    /// One child per bus, MaxOutputChannels / 2 entries; readonly, so only the constructor fills
    /// it.
    /// </summary>
    private readonly SurfaceBusObj[] SurfaceBusObjArray;

    /// <summary>
    /// Handlers keyed by SV id and run after a LocalNoOut message is decoded; the same instance is
    /// handed to every SurfaceBusObj.
    /// </summary>
    private readonly Dictionary<ushort, BusCommandHandler> SvFunctionMap = new Dictionary<ushort, BusCommandHandler>();
    /// <summary>
    /// Every SV of this object keyed by id, holding the local SVs 0 to 2; the same dictionary
    /// instance is shared with the children.
    /// </summary>
    private readonly Dictionary<ushort, StateVars> SvMap = new Dictionary<ushort, StateVars>();
    private delegate void UpdateSingleBusStatus(UserControl r, int objtype, BusSvIds SvID);
    private delegate void UpdateSingleVcaStatus(Etype_MainSurface.BusExtendedWnd r, int objtype, bool flag);
    private delegate void UpdateChannelStatus(Etype_MainSurface.BusExtendedWnd r, bool mode);
    private DeviceManager MyDm;

    //This dictionary entry is needed to tie the Channel board number and channel number to a IP Buses
    private readonly Dictionary<ushort, object> WindObjMap = new Dictionary<ushort, object>();

    /// <summary>
    /// Each row is {SV id, type code}; the constructor switches on column 1 to pick the StateVars
    /// class to create for the id in column 0.
    /// </summary>
    public static ushort[,] SvDataTable = new ushort[,]
           {
          {(ushort)BusSvIds.ChannelName, (ushort)BusStateVarsTypes.BusSvString}, 
          {(ushort)BusSvIds.ChannelMode, (ushort)BusStateVarsTypes.BusSvSwitch},
          {(ushort)BusSvIds.AssignedVcaGrp, (ushort)BusStateVarsTypes.BusSvSwitch}
           };
        /// <summary>
        /// Local SV ids 0 to 2; EndOfLocalSv (3) is the boundary, and ids at or above it are split
        /// into a bus index and a per-bus value.
        /// </summary>
        private enum BusSvIds : ushort
        {
            ChannelName,
            ChannelMode,
            AssignedVcaGrp,
            EndOfLocalSv
        }
        public BusObj(DeviceManager dm)
           :base(dm)
           {
            MyDm = dm;
            // Length of a two-dimensional array counts all elements, so 3 rows × 2 columns = 6,
            // and 6 / 2 gives 3 rows.
            int SvDataTableRows = SvDataTable.Length / 2;
            try
            {
            // j never changes, so j * SvDataTableRows adds 0 and each key is the table's own SV
            // id: 0, 1 and 2 here.
            int j = 0;
            for (int i = 0; i < SvDataTableRows; i++)
                     {
                  switch (SvDataTable[i, 1])
                  {
                      case (ushort)BusStateVarsTypes.BusSvByte:
                          var sv = new StateVarsByte(0, false, false);
                          ushort ind = (ushort)(SvDataTable[i, 0] + (j * SvDataTableRows));
                          // Dictionary.Add throws on a duplicate id, and the catch below logs it,
                          // so the loop stops there.
                          SvMap.Add(ind, sv);
                          sv.Parent = this;
                          break;

                      case (ushort)BusStateVarsTypes.BusSvFreq:
                          var sv1 = new StateVarsFreq(0f, false, false);
                          ushort ind1 = (ushort)(SvDataTable[i, 0] + (j * SvDataTableRows));
                          SvMap.Add(ind1, sv1);
                          sv1.Parent = this;

                          break;

                      case (ushort)BusStateVarsTypes.BusSvGain:
                          var sv2 = new StateVarsGain(55f, false, false);
                          ushort ind2 = (ushort)(SvDataTable[i, 0] + (j * SvDataTableRows));
                          SvMap.Add(ind2, sv2);
                          sv2.Parent = this;

                          break;

                      case (ushort)BusStateVarsTypes.BusSvQ:
                          var sv3 = new StateVarsQ(1f, false, false);
                          ushort ind3 = (ushort)(SvDataTable[i, 0] + (j * SvDataTableRows));
                          SvMap.Add(ind3, sv3);
                          sv3.Parent = this;

                          break;

                      case (ushort)BusStateVarsTypes.BusSvSwitch:
                          var sv4 = new StateVarsSwitch(1, false, false);
                          ushort ind4 = (ushort)(SvDataTable[i, 0] + (j * SvDataTableRows));
                          SvMap.Add(ind4, sv4);
                          sv4.Parent = this;

                          break;

                      case (ushort)BusStateVarsTypes.BusSvString:
                          var sv5 = new StateVarsString("Test Name LEFT A", false, false);
                          ushort ind5 = (ushort)(SvDataTable[i, 0] + (j * SvDataTableRows));
                          SvMap.Add(ind5, sv5);
                          sv5.Parent = this;

                          break;

                      case (ushort)BusStateVarsTypes.BusSvTime:
                          var sv6 = new StateVarsTime(0f, false, false);
                          ushort ind6 = (ushort)(SvDataTable[i, 0] + (j * SvDataTableRows));
                          SvMap.Add(ind6, sv6);
                          sv6.Parent = this;

                          break;

                      case (ushort)BusStateVarsTypes.BusSvDegrees:
                          var sv7 = new StateVarsDegree(0f, false, false);
                          ushort ind7 = (ushort)(SvDataTable[i, 0] + (j * SvDataTableRows));
                          SvMap.Add(ind7, sv7);
                          sv7.Parent = this;

                          break;
                      default:
                          break;
                  }
                  }
                  // If the try block throws before this line, the readonly array stays null, and
                  // later indexing into it fails.
                  SurfaceBusObjArray = new SurfaceBusObj[MaxOutputChannels / 2];
                  ushort offset = (ushort) BusEncoders.Bus1;
                  for (ushort i = 0; i < MaxOutputChannels / 2; i++)
                     {
                     // Every child gets the same offset (Bus1 = 3) and tells itself apart by its
                     // index i.
                     SurfaceBusObjArray[i] = new SurfaceBusObj(this, i, offset, SvMap, SvFunctionMap);
                     }
                  }
                  catch (Exception e)
                  {
                  Logger.Write(string.Format("Exception {0}", e),MelriRa.Properties.ClassSettings.Default.ProcessName);
                  }
            /*Add "custom" Ids in Switchmap*/
            SvFunctionMap[2] = processVcaAssignMents;
            SvFunctionMap[1] = processChannelMode;
            }

        /// <summary>
        /// This Switch Method only need for Etype Console because of the different offsets of
        /// Sv's and Switch- and button Id's and also the strange odering of the Id's and Svids's
        /// </summary>
        /// <param name="SvID"></param>

        public void processSwitchReturn(ushort SvID)
        {
            // Local ids 0 to 2 need no switch return and are ignored.
            if (SvID < (ushort)BusSvIds.EndOfLocalSv)
            {
            }
            else
            {
                // Splits the id into 28-wide blocks. For example, SvID 61 gives 61 / 28 = bus 2
                // and 61 % 28 = 5, and 5 − 3 = value 2 is passed to that bus.
                var sv = (int)SvID;
                int modulo = (int)28;
                var inputChannel = sv / modulo;
                var Value = sv % modulo;
                Value -= (ushort)BusSvIds.EndOfLocalSv;
                // Ids whose block lies beyond the child array are dropped.
                if (inputChannel < SurfaceBusObjArray.Length)
                {
                    SurfaceBusObjArray[inputChannel].processSwitchReturn((ushort)inputChannel, (ushort)Value);
                }
            }
        }
    public AssignmentSet BusesAssignementSet
      {
      get {return AssChannelIpBuses;}
      set {AssChannelIpBuses = value;}
      }
    
    
    public int Offset
      {
      get {return this.offset;}
      set {this.offset = value;}
      }

        /// <summary>
        /// Builds a fresh "Buses" set: the three local SVs first, then each bus's assignments at
        /// its own offset.
        /// </summary>
        public AssignmentSet CreateAssignementSetForBuses(string objname, string InputChannel, System.Windows.Window wnd)
           {
           if (AssChannelIpBuses == null)
              {
              AssChannelIpBuses = new AssignmentSet ("Buses", MyDm);
              }
           else
              {
              // The old set is deactivated and cleared before it is replaced, so it no longer acts
              // on anything.
              AssChannelIpBuses.DeActivateSet ();
              AssChannelIpBuses.ClearSet ();
              AssChannelIpBuses = new AssignmentSet ("Buses", MyDm);
              }
           // These three calls cover the local SVs ChannelName (0), ChannelMode (1) and
           // AssignedVcaGrp (2) as Bulk, Local_Work_Copy assignments.
           AssChannelIpBuses.AddAssignment(objname, InputChannel, 0, 0, 0, Galritra.Messages.Message.eConnectionControlCodes.Bulk, Galritra.Messages.Message.eEventMode.Local_Work_Copy);
           AssChannelIpBuses.AddAssignment(objname, InputChannel, 1, 1, 1, Galritra.Messages.Message.eConnectionControlCodes.Bulk, Galritra.Messages.Message.eEventMode.Local_Work_Copy);

            AssChannelIpBuses.AddAssignment(objname, InputChannel, 602, (ushort)BusObj.BusSvIds.AssignedVcaGrp, (ushort)BusObj.BusSvIds.AssignedVcaGrp, Galritra.Messages.Message.eConnectionControlCodes.Bulk, Galritra.Messages.Message.eEventMode.Local_Work_Copy);


            // Each bus advances the offset by 10, so bus 0 starts at 0, bus 1 at 10 and bus 2 at
            // 20.
            ushort arrayoffset = 0;
           ushort totalSV = 10;
           for (ushort i = 0; i < MaxOutputChannels / 2; i++)
              {
              // Passed by ref, so if a child reassigns the set, the field returned below sees it.
              SurfaceBusObjArray[i].CreateAssignments(ref AssChannelIpBuses, arrayoffset, objname, InputChannel);
              arrayoffset += totalSV;
              }
           return AssChannelIpBuses;
           }

    /// <summary>
    /// Messages are decoded into the matching SV, and any UI change is queued on the control's
    /// dispatcher. Exceptions are logged, and the method returns 0 in every case.
    /// </summary>
    public override ushort EntryPointMessage (Galritra.Messages.Message message)
        {
        try
            {
            // LocalNoOut runs decode, then the handler, then the UI update, so the handler sees
            // the newly decoded value.
            if (message.MessageType == Galritra.Messages.Message.eMsgType.LocalNoOut)
               {
                ushort SvId = message.SvParamID;
                StateVars t;
                SvMap.TryGetValue(SvId, out t);
                DecodeMessage(message, t);


                BusCommandHandler SvHandler;
                SvFunctionMap.TryGetValue(SvId, out SvHandler);

                if (SvHandler != null)
                    {
                    SvHandler(SvId);
                    }
                WindObjMap.TryGetValue(SvId, out var o);
                var r = (UserControl)o;
                int objtype = ObjType;
                if (r != null)
                   {
                    // Queues UpdateSingleBusControl asynchronously on the thread that owns the
                    // control, which WPF requires before the control can be touched. The ushort id
                    // is cast to BusSvIds even when it is above the named values.
                    r.Dispatcher.BeginInvoke(new UpdateSingleBusStatus(UpdateSingleBusControl), r, objtype, (BusSvIds)SvId);
                   }
               }
           else if (message.MessageType == Galritra.Messages.Message.eMsgType.GroupAssignment)
               {
               var SvId = message.SvParamID;
               StateVars t;
               SvMap.TryGetValue(SvId, out t);
               DecodeMessage(message, t);
               object o;
               WindObjMap.TryGetValue(SvId, out o);
               var r = (UserControl)o;
               var dj = this.ObjType;
               if (r != null)
                  r.Dispatcher.BeginInvoke(new UpdateSingleBusStatus(UpdateSingleBusControl), r, dj, (BusSvIds)SvId);
               }
               

            else
               {
               // Other message types go to the base class unchanged.
               base.EntryPointMessage(message);
               }
            }
            catch (Exception e)
            {
            Logger.Write(string.Format("Can't find SV in this Bus object {0}",this.Name), MelriRa.Properties.ClassSettings.Default.ProcessName);
            Logger.Write(string.Format(e.ToString()), MelriRa.Properties.ClassSettings.Default.ProcessName);
            }

        return 0;
        }

   /// <summary>
   /// Returns null for an unknown id after logging it, so callers must check for null.
   /// </summary>
   public override StateVars getSV (ushort SvNumber)
      {
        SvMap.TryGetValue(SvNumber, out var SV);

      if (SV == null)
      {
      Logger.Write(string.Format("Can't find SV "), MelriRa.Properties.ClassSettings.Default.ProcessName);
      }
       return SV;
      }

   //Sets after the Gui bus encoders
   public void GUISwitchesHardwareEvent(byte[] DataBlock, HardwareEventIds HardwareEvent)
      {
      // Events come in blocks of 7 per bus, starting at 158. For example, event 180 gives Mframe
      // 22, which is bus 22 / 7 = 3, base 3·7 + 158 = 179, and value 180 − 179 = 1.
      ushort modulo = 7;
      ushort Mframe = (ushort)((ushort)HardwareEvent - 158);
      ushort inputChannel = (ushort)(Mframe / modulo);
      ushort baseOffset = (ushort)(inputChannel * modulo);
      baseOffset += 158;
      ushort Value = (ushort)((ushort)HardwareEvent - baseOffset);
      // A bus index past the array is ignored, and a null child is skipped through ?.
      if (inputChannel < SurfaceBusObjArray.Length)
          {
          SurfaceBusObjArray[inputChannel]?.processHardwareEvent(Value, DataBlock);
          }
      }
      
   public  override void HardwareEvent (byte[] DataBlock, HardwareEventIds HardwareEvent)
      {
      // Only events 158 to 374 inclusive reach the bus switch handling; all others are ignored
      // here.
      if ((ushort)HardwareEvent >= 158 && (ushort)HardwareEvent <= 374)
         {
         GUISwitchesHardwareEvent(DataBlock, HardwareEvent);
         }
      }


   /// <summary>
   /// Records the window for the handlers and rebuilds WindObjMap. wnd must be a BusExtendedWnd, or
   /// the casts throw.
   /// </summary>
   public void MapSVIdsToWndObjMap(System.Windows.Window wnd)
   {
    
    bus_wnd = wnd;
       var boffset = (ushort)BusEncoders.Bus1;
       WindObjMap.Clear();
       // Key 0 (ChannelName) maps to the window's name control, which UpdateSingleBusControl sets
       // as a TextControl.
       WindObjMap.Add(0, ((Etype_MainSurface.BusExtendedWnd)wnd).Buses_channelName);
       
       // BusList needs at least MaxOutputChannels / 2 items, because each bus index reads one item
       // from it.
       var encoderUiList = ((Etype_MainSurface.BusExtendedWnd)wnd).BusList.ToArray();
       
       for (int i = 0; i < MaxOutputChannels / 2; i++)
        {
        // Each child adds its own SV-to-control entries, using its index and the Bus1 offset.
        SurfaceBusObjArray[i]?.AddToGUI_map(i, encoderUiList[i], boffset, WindObjMap);
        }
   }
    /// <summary>
    /// Handler for AssignedVcaGrp. A switch value of 255 shows the VCA as inactive, and any other
    /// value shows it as active. It needs bus_wnd, so MapSVIdsToWndObjMap must have run first.
    /// </summary>
    private void processVcaAssignMents(ushort SvID)
    {
        SvMap.TryGetValue(SvID, out var sv);
        // Key 2 is created as a StateVarsSwitch by the constructor table, so this cast matches.
        var sw = (StateVarsSwitch)sv;

        var flag = true;
        if (sw.Data == 255)
        {
            flag = false;
        }

        var r = (Etype_MainSurface.BusExtendedWnd)bus_wnd;
        var objtype = ObjType;

        // The window update is queued on the window's dispatcher thread.
        r.Dispatcher.BeginInvoke(new UpdateSingleVcaStatus(UpdateVcaControl), r, objtype, flag);



    }
    /// <summary>
    /// Com callback for channelmode
    /// </summary>
    /// <param name="SvID"></param>

    private void processChannelMode(ushort SvID)
    {
        SvMap.TryGetValue(SvID, out var sv);
        var sw = (StateVarsSwitch)sv;

        var mode = false;
        // Switch values 2, 5 and 6 set mode true. Any other value sets it false, including the
        // initial 1.
        if (sw.Data == 2 || sw.Data == 6 || sw.Data == 5)
        {
            mode = true;
        }

        var r = (Etype_MainSurface.BusExtendedWnd)bus_wnd;
        var objtype = ObjType;

        r.Dispatcher.BeginInvoke(new UpdateChannelStatus(UpdateChannelMode), r, mode);

    }

        private void UpdateVcaControl(Etype_MainSurface.BusExtendedWnd r, int objtype, bool flag)
        {
            r.ChannelVcaActive(flag);
        }
        private void UpdateChannelMode(Etype_MainSurface.BusExtendedWnd r, bool mode)
        {
            r.ChannelMode(mode);
        }

        /// <summary>
        /// Updates single ui control, send message to control.
        /// </summary>
        /// <param name="r">Reference to ui control</param>
        /// <param name="SvId">State variable id.</param>
        /// <param name="objtype">Object type (Id).</param>

        private void UpdateSingleBusControl(UserControl r, int objtype, BusSvIds SvID)
        {
        
        // Runs on the UI thread. Ids from 3 up are split with the same 28-wide block rule as
        // processSwitchReturn and passed to that bus's processSv.
        if (SvID >= BusSvIds.EndOfLocalSv)
            {
            var sv = (int)SvID;
            int modulo = (int)28;
            var inputChannel = sv / modulo;
            var Value = sv % modulo;
            Value -= (ushort)BusSvIds.EndOfLocalSv;
            if (inputChannel < SurfaceBusObjArray.Length)
                {
                SurfaceBusObjArray[inputChannel].processSv(r, (ushort)Value);
                }
            }
        else
            {
            // Among the local ids, only ChannelName changes a control here; ChannelMode and
            // AssignedVcaGrp update the window through their handlers.
            if (SvID == BusSvIds.ChannelName)
                {
                SvMap.TryGetValue((ushort)SvID, out var sv);
                 (r as MelriRa.GUIControls.TextControl).Content = ((StateVarsString)sv)?.Data;
                }
            }
        }
    }
    //Bus obj end

    public class BusObjOutput : SurfaceObject
  {

  public delegate void BusCommandHandler(ushort SvID);
 // Ids of Encoders (State variable mappings) starting from Bus 1

 public enum BusEncoders : ushort {Dummy1 = 0, Dummy2, Dummy3, Dummy4, Bus1, Bus2, Bus3, Bus4, Bus5, Bus6, Bus7, Bus8};
  //StateVarible Types
  public enum BusStateVarsTypes : ushort {BusSvByte=0, BusSvFreq, BusSvGain, BusSvQ, BusSvSwitch, BusSvString, BusSvTime};
  /// <summary>
  /// Exposed through Offset; the constructor's local offset is separate from it.
  /// </summary>
  private int offset = 0;

  private AssignmentSet AssChannelOpBuses;
  /// <summary>
  /// One output child per channel, MaxOutputChannels entries, each built with offset 1.
  /// </summary>
  private readonly SurfaceOutBusObj[] SurfaceBusObjArray;

  /// <summary>
  /// Public and shared by reference with every SurfaceOutBusObj; this class registers no handlers
  /// of its own.
  /// </summary>
  public Dictionary<ushort, BusCommandHandler> SvFunctionMap = new Dictionary<ushort, BusCommandHandler>();
  public Dictionary<ushort, StateVars> SvMap = new Dictionary<ushort, StateVars>();
  public Dictionary<ushort, object> WindObjMap = new Dictionary<ushort, object>();
  
  private delegate void UpdateSingleBusStatus(UserControl r, int objtype, BusSvIds SvID);
  private DeviceManager MyDm;
  public System.Windows.Window bus_wnd;
  

  //This dictionary entry is needed to tie the Channel board number and channel number to a
  //IP Buses
  public Dictionary<int, int> MapOffsetToIndex = new Dictionary<int, int>();

    /// <summary>
    /// A single row, so only SV 0 (ChannelName, string) is local to this object.
    /// </summary>
    public static ushort[,] SvDataTable = new ushort[,]
               {
                {(ushort)BusSvIds.ChannelName, (ushort)BusStateVarsTypes.BusSvString},
               
               };

    private int NumberOfSvIDsInBus = 6;
    /// <summary>
    /// EndOfLocalSv (1) is the boundary: ids at or above it are split into a channel index and a
    /// per-channel value.
    /// </summary>
    private enum BusSvIds : ushort
    {
        ChannelName,
        EndOfLocalSv
    }

    public BusObjOutput(DeviceManager dm): base(dm)
  {
      MyDm = dm;
      // One row × 2 columns gives Length 2, so SvDataTableRows is 1.
      int SvDataTableRows = SvDataTable.Length / 2;
      try
      {
      int j = 0;
      for (int i = 0; i < SvDataTableRows; i++)
      {
          switch (SvDataTable[i, 1])
          {
              case (ushort)BusStateVarsTypes.BusSvByte:
                  var sv = new StateVarsByte(0, false, false);
                  // j stays 0, so the key is the table id itself: 0.
                  ushort ind = (ushort)(SvDataTable[i, 0] + (j * SvDataTableRows));
                  SvMap.Add(ind, sv);
                  sv.Parent = this;
                  break;

              case (ushort)BusStateVarsTypes.BusSvFreq:
                  var sv1 = new StateVarsFreq(0f, false, false);
                  ushort ind1 = (ushort)(SvDataTable[i, 0] + (j * SvDataTableRows));
                  SvMap.Add(ind1, sv1);
                  sv1.Parent = this;

                  break;

              case (ushort)BusStateVarsTypes.BusSvGain:
                  var sv2 = new StateVarsGain(55f, false, false);
                  ushort ind2 = (ushort)(SvDataTable[i, 0] + (j * SvDataTableRows));
                  SvMap.Add(ind2, sv2);
                  sv2.Parent = this;

                  break;

              case (ushort)BusStateVarsTypes.BusSvQ:
                  var sv3 = new StateVarsQ(1f, false, false);
                  ushort ind3 = (ushort)(SvDataTable[i, 0] + (j * SvDataTableRows));
                  SvMap.Add(ind3, sv3);
                  sv3.Parent = this;

                  break;

              case (ushort)BusStateVarsTypes.BusSvSwitch:
                  var sv4 = new StateVarsSwitch(1, false, false);
                  ushort ind4 = (ushort)(SvDataTable[i, 0] + (j * SvDataTableRows));
                  SvMap.Add(ind4, sv4);
                  sv4.Parent = this;

                  break;

              case (ushort)BusStateVarsTypes.BusSvString:
                  var sv5 = new StateVarsString("Test Name LEFT A", false, false);
                  ushort ind5 = (ushort)(SvDataTable[i, 0] + (j * SvDataTableRows));
                  SvMap.Add(ind5, sv5);
                  sv5.Parent = this;

                  break;

              case (ushort)BusStateVarsTypes.BusSvTime:
                  var sv6 = new StateVarsTime(0f, false, false);
                  ushort ind6 = (ushort)(SvDataTable[i, 0] + (j * SvDataTableRows));
                  SvMap.Add(ind6, sv6);
                  sv6.Parent = this;

                  break;
              default:
                  break;
          }
      }
      // If the try block throws before this line, the readonly array stays null.
      SurfaceBusObjArray = new SurfaceOutBusObj[MaxOutputChannels];
      ushort offset = 1;
      for (ushort i = 0; i < MaxOutputChannels; i++)
      {
          SurfaceBusObjArray[i] = new SurfaceOutBusObj(this, i, offset, SvMap, SvFunctionMap);
      }
      }
      catch (Exception e)
      {
          Logger.Write(string.Format("Exception {0}", e), MelriRa.Properties.ClassSettings.Default.ProcessName);
      }
  }

  public AssignmentSet BusesAssignementSet
    {
    get {return AssChannelOpBuses;}
    set {AssChannelOpBuses = value;}
    }
  public int Offset
    {
    get {return offset;}
    set {offset = value;}
    }

  /// <summary>
  /// Builds a fresh "BusesOutput" set with no local assignments and only the per-channel ones.
  /// Channel i starts at offset i × 4, so 0, 4, 8 and so on.
  /// </summary>
  public AssignmentSet CreateAssignementSetForBuses(string objname, string OutputChannel, System.Windows.Window wnd)
    {
    if (AssChannelOpBuses == null)
      {
      AssChannelOpBuses = new AssignmentSet ("BusesOutput", MyDm);
      }
        else
        {
        // The previous set is deactivated and cleared before it is replaced.
        AssChannelOpBuses.DeActivateSet ();
        AssChannelOpBuses.ClearSet ();
        AssChannelOpBuses = new AssignmentSet ("BusesOutput", MyDm);
        }
    ushort arrayoffset = 0;
    ushort totalSV = 4;
        for (ushort i = 0; i < MaxOutputChannels; i++)
        {
            // The set is passed by ref, so any reassignment inside the child is returned.
            SurfaceBusObjArray[i].CreateAssignments(ref AssChannelOpBuses, arrayoffset, objname, OutputChannel);
        arrayoffset += totalSV;
        }
        return AssChannelOpBuses;
    }

  /// <summary>
  /// Same flow as the input bus: decode, then the handler only for LocalNoOut, then a queued UI
  /// update for mapped ids. Always returns 0, and exceptions are logged.
  /// </summary>
  public override ushort EntryPointMessage (Galritra.Messages.Message message)
  {
      try
      {
          if (message.MessageType == Galritra.Messages.Message.eMsgType.LocalNoOut)
          {
              var SvId = message.SvParamID;
              StateVars t;
              SvMap.TryGetValue(SvId, out t);
              DecodeMessage(message, t);


              //delegate call
              BusCommandHandler SvHandler;
              SvFunctionMap.TryGetValue(SvId, out SvHandler);

              if (SvHandler != null)
              {
                  SvHandler(SvId);
              }

              object o;
              WindObjMap.TryGetValue(SvId, out o);
              var r = (UserControl)o;
              var objtype = ObjType;
              if (r != null)
              {
                  // BeginInvoke moves the control update onto the control's owning thread.
                  r.Dispatcher.BeginInvoke(new UpdateSingleBusStatus(UpdateSingleBusControl), r, objtype, (BusSvIds)SvId);
              }
          }
          else if (message.MessageType == Galritra.Messages.Message.eMsgType.GroupAssignment)
          {
              var SvId = message.SvParamID;
              StateVars t;
              SvMap.TryGetValue(SvId, out t);
              DecodeMessage(message, t);

              object o;
              WindObjMap.TryGetValue(SvId, out o);
              var r = (UserControl)o;
              var objtype = ObjType;
              if (r != null)
              {
                  r.Dispatcher.BeginInvoke(new UpdateSingleBusStatus(UpdateSingleBusControl), r, objtype, (BusSvIds)SvId);
              }
          }
          else
          {
              base.EntryPointMessage(message);
          }
      }
      catch (Exception e)
      {
          Logger.Write(string.Format("Can't find SV in this BusObjOutput object {0}", this.Name), MelriRa.Properties.ClassSettings.Default.ProcessName);
          Logger.Write(string.Format(e.ToString()), MelriRa.Properties.ClassSettings.Default.ProcessName);
      }

      return 0;
  }

   /// <summary>
   /// Returns null and logs when the id is unknown.
   /// </summary>
   public override StateVars getSV (ushort SvNumber)
      {
        SvMap.TryGetValue(SvNumber, out var SV);
     if (SV == null)
      {
      Logger.Write(string.Format("Can't find SV "), MelriRa.Properties.ClassSettings.Default.ProcessName);
      }
       return SV;
      }

  

  public void GUISwitchesHardwareEvent(byte[] DataBlock, HardwareEventIds HardwareEvent)
      {
      // With a block size of 1, each event is its own channel. For example, event 530 gives
      // channel 530 − 522 = 8 and value 0, so Value is always 0.
      ushort modulo = 1;
      ushort Mframe = (ushort)((ushort)HardwareEvent - 522);
      ushort inputChannel = (ushort)(Mframe / modulo);
      ushort baseOffset = (ushort)(inputChannel * modulo);
      baseOffset += 522;
      ushort Value = (ushort)((ushort)HardwareEvent - baseOffset);
      if (inputChannel < SurfaceBusObjArray.Length)
          {
          SurfaceBusObjArray[inputChannel]?.processHardwareEvent(Value, DataBlock);
          }
      }
      
   public  override void HardwareEvent (byte[] DataBlock, HardwareEventIds HardwareEvent)
      {
      // Only events 522 to 577 inclusive are handled; others are ignored.
      if ((ushort)HardwareEvent >= 522 && (ushort)HardwareEvent <= 577)

      {
         GUISwitchesHardwareEvent(DataBlock, HardwareEvent);
         }
      }


   /// <summary>
   /// wnd must be a BusExtendedWndOutput. The offset-to-index table is rebuilt first, then the
   /// control map for every channel.
   /// </summary>
   public void MapSVIdsToWndObjMap(System.Windows.Window wnd)
      {
      bus_wnd = wnd;

      //Update Offset mappings
      UpdateMapOffsetsToIndexes (wnd);

      // Unlike the input bus, no key-0 name control is added, so ChannelName updates reach no
      // control.
      ushort boffset = 1;
      WindObjMap.Clear();
      // BusList must hold at least MaxOutputChannels items, because each channel reads the item at
      // its own index.
      var encoderUiList = ((Etype_MainSurface.BusExtendedWndOutput)wnd).BusList.ToArray();

      for (int i = 0; i < MaxOutputChannels; i++)
         {
         SurfaceBusObjArray[i]?.AddToGUI_map(i, encoderUiList[i], boffset, WindObjMap);
         }

      }

      /// <summary>
      /// This method sets up lookup tables to match the offsets to the positions
      /// on the surface of the active channels.
      /// </summary>
      /// <param name="wnd">The windows handle for the main surface window</param>

      public void UpdateMapOffsetsToIndexes(System.Windows.Window wnd)
      {
      // Numbers the visible controls in order. For example, visibility [Visible, Collapsed,
      // Visible] gives {0→0, 1→2}.
      MapOffsetToIndex.Clear();
      int offset = 0;
      int index = 0;
      // Every BusList item is cast to BusControlOutput by the foreach.
      foreach (MelriRa.GUIControls.BusControlOutput channelObject in ((Etype_MainSurface.BusExtendedWndOutput)wnd).BusList)
      {
        if (channelObject.Visibility == Visibility.Visible)
            {
            MapOffsetToIndex.Add (offset, index);
            offset++;
            }
        index++;
      }

    }
      /// <summary>
      /// This Switch Method only need for Etype Console because of the different offsets of
      /// Sv's and Switch- and button Id's and also the strange odering of the Id's and Svids's
      /// </summary>
      /// <param name="SvID"></param>

      public void processSwitchReturn(ushort SvID)
      {
          // Local id 0 needs no switch return.
          if (SvID < (ushort)BusSvIds.EndOfLocalSv)
          {
              
          }
          else
          {
              // Blocks are 6 ids wide. For example, SvID 13 gives channel 13 / 6 = 2 and remainder
              // 1, and 1 − 1 = value 0.
              int sv = (int)((ushort)SvID);
              int modulo = 6;
              int inputChannel = sv / modulo;
              int Value = sv % modulo;
              Value -=(ushort)BusSvIds.EndOfLocalSv;
              if (inputChannel < SurfaceBusObjArray.Length)
              {
                  SurfaceBusObjArray[inputChannel].processSwitchReturn((ushort)inputChannel, (ushort)Value);
              }
          }
      }

      /// <summary>
      /// Updates single ui control, send message to control.
      /// </summary>
      /// <param name="r">Reference to ui control</param>
      /// <param name="SvId">State variable id.</param>
      /// <param name="objtype">Object type (Id).</param>

      private void UpdateSingleBusControl(UserControl r, int objtype, BusSvIds SvID)
      {

          // Runs on the UI thread. Per-channel ids use the same 6-wide split; id 0 changes no
          // control here.
          if (SvID >= BusSvIds.EndOfLocalSv)
          {
              var sv = (int)SvID;
              int modulo = 6;
              int inputChannel = sv / modulo;
              int Value = sv % modulo;
              Value -= (ushort)BusSvIds.EndOfLocalSv;
              if (inputChannel < SurfaceBusObjArray.Length)
              {
                  SurfaceBusObjArray[inputChannel].processSv(r, (ushort)Value);
              }
          }
      }
  }


  }
