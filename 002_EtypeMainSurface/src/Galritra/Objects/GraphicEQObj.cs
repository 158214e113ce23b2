/*
 * Mirrors one 31-band graphic EQ on the desk, keeping per-band gains and the bypass and flat
 * switches as state variables. Desk messages update these variables, and the values are pushed
 * into a WPF window. The constructor fills SvMap and links every state variable back to this
 * object. CreateAssignementSetForGEQ then builds an AssignmentSet listing the Status IDs, and
 * MapSVIdsToWndObjMap binds those IDs to controls of a GraphicEQExtendedWnd. EntryPointMessage
 * decodes each data message, runs any handler from SvFunctionMap and queues UpdateSingleGEQ on the
 * control's dispatcher. For the two switches, processSwitchReturn keeps a Changed variable holding
 * the inverse of the reported status, which HardwareEvent later announces to subscribers.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using System.Collections.Generic;

using Galritra;
using Galritra.Messages;

using MelriRa.GUIControls;

namespace Galritra.Objects
{
  #region Methods

  #region Constructor(s) Etc.
  /// <summary>
  /// Surface object for one graphic EQ. Each control exists as a Status and a Changed state
  /// variable, both reachable by enum ID through SvMap. Only the Status copies are listed in the
  /// assignment set and bound to window controls.
  /// </summary>
  public class GraphicEQObj : SurfaceObject
  {

    /// <summary>
    /// Kept from the constructor so CreateAssignementSetForGEQ can hand the same device manager to
    /// each new AssignmentSet.
    /// </summary>
    DeviceManager MyDm;

    /// <summary>
    /// Window last passed to MapSVIdsToWndObjMap. UpdateSingleGEQ casts it to GraphicEQExtendedWnd
    /// to set the channel label, so it must be set before a ChannelName update is dispatched.
    /// </summary>
    public Window geq_wnd = null;

    /// <summary>
    /// Assignment set built by CreateAssignementSetForGEQ or set through SingleGEQAssignementSet.
    /// UpdateSingleGEQ reads its StripIndex, so a ChannelName update arriving before one exists
    /// throws on the UI thread.
    /// </summary>
    private AssignmentSet AssSetGEQ;

    //Assign Ws and Generic SVs as StateVars
    private StateVarsString ChannelSV = new StateVarsString("Test Name", false, false);
    
    /// <summary>
    /// One Status and one Changed gain variable per band, 31 bands in all. The first constructor
    /// argument differs between some bands. Only the Status copies are read by UpdateSingleGEQ.
    /// </summary>
    private StateVarsGain GEQ_BAND1_StatusSV = new StateVarsGain(100, false, false);
    /// <summary>
    /// Changed band variables are reachable by ID through SvMap and getSV; UpdateSingleGEQ has no
    /// case for them, so they never reach a window control.
    /// </summary>
    private StateVarsGain GEQ_BAND1_ChangedSV = new StateVarsGain(100, false, false);
    private StateVarsGain GEQ_BAND2_StatusSV = new StateVarsGain(100, false, false);
    private StateVarsGain GEQ_BAND2_ChangedSV = new StateVarsGain(100, false, false);
    private StateVarsGain GEQ_BAND3_StatusSV = new StateVarsGain(700, false, false);
    private StateVarsGain GEQ_BAND3_ChangedSV = new StateVarsGain(100, false, false);
    private StateVarsGain GEQ_BAND4_StatusSV = new StateVarsGain(39, false, false);
    private StateVarsGain GEQ_BAND4_ChangedSV = new StateVarsGain(100, false, false);
    private StateVarsGain GEQ_BAND5_StatusSV = new StateVarsGain(100, false, false);
    private StateVarsGain GEQ_BAND5_ChangedSV = new StateVarsGain(100, false, false);
    private StateVarsGain GEQ_BAND6_StatusSV = new StateVarsGain(10, false, false);
    private StateVarsGain GEQ_BAND6_ChangedSV = new StateVarsGain(100, false, false);
    private StateVarsGain GEQ_BAND7_StatusSV = new StateVarsGain(100, false, false);
    private StateVarsGain GEQ_BAND7_ChangedSV = new StateVarsGain(100, false, false);
    private StateVarsGain GEQ_BAND8_StatusSV = new StateVarsGain(100, false, false);
    private StateVarsGain GEQ_BAND8_ChangedSV = new StateVarsGain(100, false, false);
    private StateVarsGain GEQ_BAND9_StatusSV = new StateVarsGain(100, false, false);
    private StateVarsGain GEQ_BAND9_ChangedSV = new StateVarsGain(100, false, false);
    private StateVarsGain GEQ_BAND10_StatusSV = new StateVarsGain(100, false, false);
    private StateVarsGain GEQ_BAND10_ChangedSV = new StateVarsGain(100, false, false);
    private StateVarsGain GEQ_BAND11_StatusSV = new StateVarsGain(100, false, false);
    private StateVarsGain GEQ_BAND11_ChangedSV = new StateVarsGain(100, false, false);
    private StateVarsGain GEQ_BAND12_StatusSV = new StateVarsGain(100, false, false);
    private StateVarsGain GEQ_BAND12_ChangedSV = new StateVarsGain(100, false, false);
    private StateVarsGain GEQ_BAND13_StatusSV = new StateVarsGain(100, false, false);
    private StateVarsGain GEQ_BAND13_ChangedSV = new StateVarsGain(-50, false, false);
    private StateVarsGain GEQ_BAND14_StatusSV = new StateVarsGain(100, false, false);
    private StateVarsGain GEQ_BAND14_ChangedSV = new StateVarsGain(100, false, false);
    private StateVarsGain GEQ_BAND15_StatusSV = new StateVarsGain(100, false, false);
    private StateVarsGain GEQ_BAND15_ChangedSV = new StateVarsGain(100, false, false);
    private StateVarsGain GEQ_BAND16_StatusSV = new StateVarsGain(-100, false, false);
    private StateVarsGain GEQ_BAND16_ChangedSV = new StateVarsGain(100, false, false);
    private StateVarsGain GEQ_BAND17_StatusSV = new StateVarsGain(100, false, false);
    private StateVarsGain GEQ_BAND17_ChangedSV = new StateVarsGain(100, false, false);
    private StateVarsGain GEQ_BAND18_StatusSV = new StateVarsGain(100, false, false);
    private StateVarsGain GEQ_BAND18_ChangedSV = new StateVarsGain(100, false, false);
    private StateVarsGain GEQ_BAND19_StatusSV = new StateVarsGain(100, false, false);
    private StateVarsGain GEQ_BAND19_ChangedSV = new StateVarsGain(100, false, false);
    private StateVarsGain GEQ_BAND20_StatusSV = new StateVarsGain(100, false, false);
    private StateVarsGain GEQ_BAND20_ChangedSV = new StateVarsGain(100, false, false);
    private StateVarsGain GEQ_BAND21_StatusSV = new StateVarsGain(100, false, false);
    private StateVarsGain GEQ_BAND21_ChangedSV = new StateVarsGain(100, false, false);
    private StateVarsGain GEQ_BAND22_StatusSV = new StateVarsGain(100, false, false);
    private StateVarsGain GEQ_BAND22_ChangedSV = new StateVarsGain(100, false, false);
    private StateVarsGain GEQ_BAND23_StatusSV = new StateVarsGain(100, false, false);
    private StateVarsGain GEQ_BAND23_ChangedSV = new StateVarsGain(100, false, false);
    private StateVarsGain GEQ_BAND24_StatusSV = new StateVarsGain(100, false, false);
    private StateVarsGain GEQ_BAND24_ChangedSV = new StateVarsGain(100, false, false);
    private StateVarsGain GEQ_BAND25_StatusSV = new StateVarsGain(100, false, false);
    private StateVarsGain GEQ_BAND25_ChangedSV = new StateVarsGain(100, false, false);
    private StateVarsGain GEQ_BAND26_StatusSV = new StateVarsGain(100, false, false);
    private StateVarsGain GEQ_BAND26_ChangedSV = new StateVarsGain(100, false, false);
    private StateVarsGain GEQ_BAND27_StatusSV = new StateVarsGain(100, false, false);
    private StateVarsGain GEQ_BAND27_ChangedSV = new StateVarsGain(100, false, false);
    private StateVarsGain GEQ_BAND28_StatusSV = new StateVarsGain(100, false, false);
    private StateVarsGain GEQ_BAND28_ChangedSV = new StateVarsGain(100, false, false);
    private StateVarsGain GEQ_BAND29_StatusSV = new StateVarsGain(100, false, false);
    private StateVarsGain GEQ_BAND29_ChangedSV = new StateVarsGain(100, false, false);
    private StateVarsGain GEQ_BAND30_StatusSV = new StateVarsGain(-55, false, false);
    private StateVarsGain GEQ_BAND30_ChangedSV = new StateVarsGain(100, false, false);
    private StateVarsGain GEQ_BAND31_StatusSV = new StateVarsGain(60, false, false);
    private StateVarsGain GEQ_BAND31_ChangedSV = new StateVarsGain(100, false, false);

    /// <summary>
    /// Bypass switch pair. processSwitchReturn writes the Changed copy as the inverse of the Status
    /// copy, and HardwareEvent notifies subscribers of the Changed copy when the bypass hardware
    /// event arrives.
    /// </summary>
    private StateVarsSwitch GEQ_BYPASS_StatusSV = new StateVarsSwitch(0, false, false);
    private StateVarsSwitch GEQ_BYPASS_ChangedSV = new StateVarsSwitch(0, false, false);
    /// <summary>
    /// Flat switch pair, handled like bypass: Status is decoded from messages, and Changed holds
    /// its inverse for the Hardware_GEQ_FLAT event.
    /// </summary>
    private StateVarsSwitch GEQ_FLAT_StatusSV = new StateVarsSwitch(0, false, false);
    private StateVarsSwitch GEQ_FLAT_ChangedSV = new StateVarsSwitch(0, false, false);

    /// <summary>
    /// Maps an enum ID to its state variable and is filled once in the constructor.
    /// EntryPointMessage, getSV, processSwitchReturn and HardwareEvent all read through it. Because
    /// Dictionary.Add is used, each ID can appear only once.
    /// </summary>
    public Dictionary<GraphicEQSvIds, StateVars> SvMap = new Dictionary<GraphicEQSvIds, StateVars>();

    /// <summary>
    /// Maps an enum ID to the WPF control that shows it and is rebuilt by MapSVIdsToWndObjMap. An
    /// ID with no entry is still decoded but triggers no UI update.
    /// </summary>
    public Dictionary<GraphicEQSvIds, object> WindObjMap = new Dictionary<GraphicEQSvIds, object>();

    /// <summary>
    /// Optional per-ID handlers run by EntryPointMessage after decoding a DataMsg. Only the bypass
    /// and flat Status IDs have one, and DataFloatMsg messages never consult this map.
    /// </summary>
    public Dictionary<GraphicEQSvIds, CommandHandler> SvFunctionMap = new Dictionary<GraphicEQSvIds, CommandHandler>();
    /// <summary>
    /// Signature of the handlers in SvFunctionMap. The handler receives the ID, so one method can
    /// serve several IDs.
    /// </summary>
    public delegate void CommandHandler(GraphicEQSvIds SvID);

    /// <summary>
    /// Numeric IDs for every state variable. EntryPointMessage and getSV cast raw ushort values
    /// straight to this enum without range checks, so these numbers must match the IDs carried in
    /// assignments and messages. Band n has Changed ID n and Status ID 33 + n; for example, band 5
    /// uses 5 and 38.
    /// </summary>
    public enum GraphicEQSvIds : ushort
    {
      ChannelName = 0,

      /// <summary>
      /// Changed IDs take the low numbers 1 to 33, even though only the Status IDs are assigned or
      /// shown.
      /// </summary>
      GEQ_BAND1_ChangedSV = 1,
      GEQ_BAND2_ChangedSV = 2,
      GEQ_BAND3_ChangedSV = 3,
      GEQ_BAND4_ChangedSV = 4,
      GEQ_BAND5_ChangedSV = 5,
      GEQ_BAND6_ChangedSV = 6,
      GEQ_BAND7_ChangedSV = 7,
      GEQ_BAND8_ChangedSV = 8,
      GEQ_BAND9_ChangedSV = 9,
      GEQ_BAND10_ChangedSV = 10,
      GEQ_BAND11_ChangedSV = 11,
      GEQ_BAND12_ChangedSV = 12,
      GEQ_BAND13_ChangedSV = 13,
      GEQ_BAND14_ChangedSV = 14,
      GEQ_BAND15_ChangedSV = 15,
      GEQ_BAND16_ChangedSV = 16,
      GEQ_BAND17_ChangedSV = 17,
      GEQ_BAND18_ChangedSV = 18,
      GEQ_BAND19_ChangedSV = 19,
      GEQ_BAND20_ChangedSV = 20,
      GEQ_BAND21_ChangedSV = 21,
      GEQ_BAND22_ChangedSV = 22,
      GEQ_BAND23_ChangedSV = 23,
      GEQ_BAND24_ChangedSV = 24,
      GEQ_BAND25_ChangedSV = 25,
      GEQ_BAND26_ChangedSV = 26,
      GEQ_BAND27_ChangedSV = 27,
      GEQ_BAND28_ChangedSV = 28,
      GEQ_BAND29_ChangedSV = 29,
      GEQ_BAND30_ChangedSV = 30,
      GEQ_BAND31_ChangedSV = 31,

      GEQ_BYPASS_ChangedSV = 32,
      GEQ_FLAT_ChangedSV = 33,

      /// <summary>
      /// Status IDs start at 34, so band 31 ends at 64 and the switch Status IDs take 65 and 66.
      /// These are the values passed to AddAssignment.
      /// </summary>
      GEQ_BAND1_StatusSV = 34,
      GEQ_BAND2_StatusSV = 35,
      GEQ_BAND3_StatusSV = 36,
      GEQ_BAND4_StatusSV = 37,
      GEQ_BAND5_StatusSV = 38,
      GEQ_BAND6_StatusSV = 39,
      GEQ_BAND7_StatusSV = 40,
      GEQ_BAND8_StatusSV = 41,
      GEQ_BAND9_StatusSV = 42,
      GEQ_BAND10_StatusSV = 43,
      GEQ_BAND11_StatusSV = 44,
      GEQ_BAND12_StatusSV = 45,
      GEQ_BAND13_StatusSV = 46,
      GEQ_BAND14_StatusSV = 47,
      GEQ_BAND15_StatusSV = 48,
      GEQ_BAND16_StatusSV = 49,
      GEQ_BAND17_StatusSV = 50,
      GEQ_BAND18_StatusSV = 51,
      GEQ_BAND19_StatusSV = 52,
      GEQ_BAND20_StatusSV = 53,
      GEQ_BAND21_StatusSV = 54,
      GEQ_BAND22_StatusSV = 55,
      GEQ_BAND23_StatusSV = 56,
      GEQ_BAND24_StatusSV = 57,
      GEQ_BAND25_StatusSV = 58,
      GEQ_BAND26_StatusSV = 59,
      GEQ_BAND27_StatusSV = 60,
      GEQ_BAND28_StatusSV = 61,
      GEQ_BAND29_StatusSV = 62,
      GEQ_BAND30_StatusSV = 63,
      GEQ_BAND31_StatusSV = 64,

      /// <summary>
      /// Switch Status IDs; processSwitchReturn is registered for exactly these two.
      /// </summary>
      GEQ_BYPASS_StatusSV = 65,
      GEQ_FLAT_StatusSV = 66,
    }

    /// <summary>
    /// Wires the special handlers, registers all 67 state variables in SvMap, and sets each one's
    /// Parent to this object.
    /// </summary>
    public GraphicEQObj(DeviceManager dm)
      : base(dm)
    {
      // Stored here so later methods can pass the device manager to AssignmentSet.
      MyDm = dm;

      //List special command handlers here
      SvFunctionMap[GraphicEQSvIds.GEQ_BYPASS_StatusSV] = processSwitchReturn;
      // Both switch Status IDs share processSwitchReturn, which tells them apart by the ID it
      // receives.
      SvFunctionMap[GraphicEQSvIds.GEQ_FLAT_StatusSV] = processSwitchReturn;

      //List all the SV here via custom names above
      SvMap.Add(GraphicEQSvIds.ChannelName, ChannelSV);

      // Each band adds its Status and Changed variable under matching enum IDs. Adding an ID twice
      // would make Dictionary.Add throw during construction.
      SvMap.Add(GraphicEQSvIds.GEQ_BAND1_StatusSV, GEQ_BAND1_StatusSV);
      SvMap.Add(GraphicEQSvIds.GEQ_BAND1_ChangedSV, GEQ_BAND1_ChangedSV);
      SvMap.Add(GraphicEQSvIds.GEQ_BAND2_StatusSV, GEQ_BAND2_StatusSV);
      SvMap.Add(GraphicEQSvIds.GEQ_BAND2_ChangedSV, GEQ_BAND2_ChangedSV);
      SvMap.Add(GraphicEQSvIds.GEQ_BAND3_StatusSV, GEQ_BAND3_StatusSV);
      SvMap.Add(GraphicEQSvIds.GEQ_BAND3_ChangedSV, GEQ_BAND3_ChangedSV);
      SvMap.Add(GraphicEQSvIds.GEQ_BAND4_StatusSV, GEQ_BAND4_StatusSV);
      SvMap.Add(GraphicEQSvIds.GEQ_BAND4_ChangedSV, GEQ_BAND4_ChangedSV);
      SvMap.Add(GraphicEQSvIds.GEQ_BAND5_StatusSV, GEQ_BAND5_StatusSV);
      SvMap.Add(GraphicEQSvIds.GEQ_BAND5_ChangedSV, GEQ_BAND5_ChangedSV);
      SvMap.Add(GraphicEQSvIds.GEQ_BAND6_StatusSV, GEQ_BAND6_StatusSV);
      SvMap.Add(GraphicEQSvIds.GEQ_BAND6_ChangedSV, GEQ_BAND6_ChangedSV);
      SvMap.Add(GraphicEQSvIds.GEQ_BAND7_StatusSV, GEQ_BAND7_StatusSV);
      SvMap.Add(GraphicEQSvIds.GEQ_BAND7_ChangedSV, GEQ_BAND7_ChangedSV);
      SvMap.Add(GraphicEQSvIds.GEQ_BAND8_StatusSV, GEQ_BAND8_StatusSV);
      SvMap.Add(GraphicEQSvIds.GEQ_BAND8_ChangedSV, GEQ_BAND8_ChangedSV);
      SvMap.Add(GraphicEQSvIds.GEQ_BAND9_StatusSV, GEQ_BAND9_StatusSV);
      SvMap.Add(GraphicEQSvIds.GEQ_BAND9_ChangedSV, GEQ_BAND9_ChangedSV);
      SvMap.Add(GraphicEQSvIds.GEQ_BAND10_StatusSV, GEQ_BAND10_StatusSV);
      SvMap.Add(GraphicEQSvIds.GEQ_BAND10_ChangedSV, GEQ_BAND10_ChangedSV);
      SvMap.Add(GraphicEQSvIds.GEQ_BAND11_StatusSV, GEQ_BAND11_StatusSV);
      SvMap.Add(GraphicEQSvIds.GEQ_BAND11_ChangedSV, GEQ_BAND11_ChangedSV);
      SvMap.Add(GraphicEQSvIds.GEQ_BAND12_StatusSV, GEQ_BAND12_StatusSV);
      SvMap.Add(GraphicEQSvIds.GEQ_BAND12_ChangedSV, GEQ_BAND12_ChangedSV);
      SvMap.Add(GraphicEQSvIds.GEQ_BAND13_StatusSV, GEQ_BAND13_StatusSV);
      SvMap.Add(GraphicEQSvIds.GEQ_BAND13_ChangedSV, GEQ_BAND13_ChangedSV);
      SvMap.Add(GraphicEQSvIds.GEQ_BAND14_StatusSV, GEQ_BAND14_StatusSV);
      SvMap.Add(GraphicEQSvIds.GEQ_BAND14_ChangedSV, GEQ_BAND14_ChangedSV);
      SvMap.Add(GraphicEQSvIds.GEQ_BAND15_StatusSV, GEQ_BAND15_StatusSV);
      SvMap.Add(GraphicEQSvIds.GEQ_BAND15_ChangedSV, GEQ_BAND15_ChangedSV);
      SvMap.Add(GraphicEQSvIds.GEQ_BAND16_StatusSV, GEQ_BAND16_StatusSV);
      SvMap.Add(GraphicEQSvIds.GEQ_BAND16_ChangedSV, GEQ_BAND16_ChangedSV);
      SvMap.Add(GraphicEQSvIds.GEQ_BAND17_StatusSV, GEQ_BAND17_StatusSV);
      SvMap.Add(GraphicEQSvIds.GEQ_BAND17_ChangedSV, GEQ_BAND17_ChangedSV);
      SvMap.Add(GraphicEQSvIds.GEQ_BAND18_StatusSV, GEQ_BAND18_StatusSV);
      SvMap.Add(GraphicEQSvIds.GEQ_BAND18_ChangedSV, GEQ_BAND18_ChangedSV);
      SvMap.Add(GraphicEQSvIds.GEQ_BAND19_StatusSV, GEQ_BAND19_StatusSV);
      SvMap.Add(GraphicEQSvIds.GEQ_BAND19_ChangedSV, GEQ_BAND19_ChangedSV);
      SvMap.Add(GraphicEQSvIds.GEQ_BAND20_StatusSV, GEQ_BAND20_StatusSV);
      SvMap.Add(GraphicEQSvIds.GEQ_BAND20_ChangedSV, GEQ_BAND20_ChangedSV);
      SvMap.Add(GraphicEQSvIds.GEQ_BAND21_StatusSV, GEQ_BAND21_StatusSV);
      SvMap.Add(GraphicEQSvIds.GEQ_BAND21_ChangedSV, GEQ_BAND21_ChangedSV);
      SvMap.Add(GraphicEQSvIds.GEQ_BAND22_StatusSV, GEQ_BAND22_StatusSV);
      SvMap.Add(GraphicEQSvIds.GEQ_BAND22_ChangedSV, GEQ_BAND22_ChangedSV);
      SvMap.Add(GraphicEQSvIds.GEQ_BAND23_StatusSV, GEQ_BAND23_StatusSV);
      SvMap.Add(GraphicEQSvIds.GEQ_BAND23_ChangedSV, GEQ_BAND23_ChangedSV);
      SvMap.Add(GraphicEQSvIds.GEQ_BAND24_StatusSV, GEQ_BAND24_StatusSV);
      SvMap.Add(GraphicEQSvIds.GEQ_BAND24_ChangedSV, GEQ_BAND24_ChangedSV);
      SvMap.Add(GraphicEQSvIds.GEQ_BAND25_StatusSV, GEQ_BAND25_StatusSV);
      SvMap.Add(GraphicEQSvIds.GEQ_BAND25_ChangedSV, GEQ_BAND25_ChangedSV);
      SvMap.Add(GraphicEQSvIds.GEQ_BAND26_StatusSV, GEQ_BAND26_StatusSV);
      SvMap.Add(GraphicEQSvIds.GEQ_BAND26_ChangedSV, GEQ_BAND26_ChangedSV);
      SvMap.Add(GraphicEQSvIds.GEQ_BAND27_StatusSV, GEQ_BAND27_StatusSV);
      SvMap.Add(GraphicEQSvIds.GEQ_BAND27_ChangedSV, GEQ_BAND27_ChangedSV);
      SvMap.Add(GraphicEQSvIds.GEQ_BAND28_StatusSV, GEQ_BAND28_StatusSV);
      SvMap.Add(GraphicEQSvIds.GEQ_BAND28_ChangedSV, GEQ_BAND28_ChangedSV);
      SvMap.Add(GraphicEQSvIds.GEQ_BAND29_StatusSV, GEQ_BAND29_StatusSV);
      SvMap.Add(GraphicEQSvIds.GEQ_BAND29_ChangedSV, GEQ_BAND29_ChangedSV);
      SvMap.Add(GraphicEQSvIds.GEQ_BAND30_StatusSV, GEQ_BAND30_StatusSV);
      SvMap.Add(GraphicEQSvIds.GEQ_BAND30_ChangedSV, GEQ_BAND30_ChangedSV);
      SvMap.Add(GraphicEQSvIds.GEQ_BAND31_StatusSV, GEQ_BAND31_StatusSV);
      SvMap.Add(GraphicEQSvIds.GEQ_BAND31_ChangedSV, GEQ_BAND31_ChangedSV);

      SvMap.Add(GraphicEQSvIds.GEQ_BYPASS_StatusSV, GEQ_BYPASS_StatusSV);
      SvMap.Add(GraphicEQSvIds.GEQ_BYPASS_ChangedSV, GEQ_BYPASS_ChangedSV);
      SvMap.Add(GraphicEQSvIds.GEQ_FLAT_StatusSV, GEQ_FLAT_StatusSV);
      SvMap.Add(GraphicEQSvIds.GEQ_FLAT_ChangedSV, GEQ_FLAT_ChangedSV);

      //Link back
      foreach (KeyValuePair<GraphicEQSvIds, StateVars> kvp in SvMap)
      {
        // Runs after all Add calls, so every entry in SvMap gets this object as Parent.
        StateVars scratch = kvp.Value;
        scratch.Parent = this;
      }
    }

    /// <summary>
    /// Recomputes a switch's Changed variable from its freshly decoded Status. Status 1 gives
    /// Changed 0 and any other value gives Changed 1, so a later hardware event announces the
    /// opposite of the current state. Any exception, such as a failed cast, is logged and
    /// swallowed.
    /// </summary>
    public void processSwitchReturn(GraphicEQSvIds SvID)
    {
      StateVars SV;
      StateVarsSwitch SVP;

      try
      {
        // Any other ID falls through the switch and changes nothing.
        switch (SvID)
        {
          case GraphicEQSvIds.GEQ_BYPASS_StatusSV:
            // If the ID had no entry, SV would be null; the cast would then yield null, and
            // reading Data would throw into the catch below.
            SvMap.TryGetValue(GraphicEQSvIds.GEQ_BYPASS_StatusSV, out SV);

            SVP = (StateVarsSwitch)SV;
            // Example: a decoded bypass Status of 1 sets the bypass Changed variable to 0, while a
            // Status of 0, or any other byte, sets it to 1.
            if (SVP.Data == (byte)1)
              GEQ_BYPASS_ChangedSV.Data = (byte)0;
            else
              GEQ_BYPASS_ChangedSV.Data = (byte)1;

            break;
          case GraphicEQSvIds.GEQ_FLAT_StatusSV:
            SvMap.TryGetValue(GraphicEQSvIds.GEQ_FLAT_StatusSV, out SV);

            SVP = (StateVarsSwitch)SV;
            // Same inversion for the flat switch.
            if (SVP.Data == (byte)1)
              GEQ_FLAT_ChangedSV.Data = (byte)0;
            else
              GEQ_FLAT_ChangedSV.Data = (byte)1;

            break;
        }
      }
      catch (Exception ee)
      {
        // Errors are only logged, so the Changed variable keeps its previous value when this
        // handler fails.
        Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write(string.Format(ee.ToString()), MelriRa.Properties.ClassSettings.Default.ProcessName);
      }
    }

    /// <summary>
    /// Exposes the assignment set so callers can read it after CreateAssignementSetForGEQ or
    /// replace it. A replacement also changes the StripIndex that UpdateSingleGEQ uses.
    /// </summary>
    public AssignmentSet SingleGEQAssignementSet
    {
      get { return AssSetGEQ; }
      set { AssSetGEQ = value; }
    }

    #region Assignment Set Generator
    /// <summary>
    /// Builds a fresh AssignmentSet named GEQ for objname, replacing any earlier one, and returns
    /// it. Every entry uses the same getSystemOutputChannelNames(0) value, PrimaryA and
    /// PeriodicData_DirectSvAccess. Entries differ only in parameter number, index and Status ID.
    /// </summary>
    public AssignmentSet CreateAssignementSetForGEQ(string objname)
    {
      AssSetGEQ = new AssignmentSet("GEQ", MyDm);
      
      // ChannelName uses parameter 1 and index 0.
      AssSetGEQ.AddAssignment(objname, getSystemOutputChannelNames(0), (ushort)1, 0,
        (ushort)GraphicEQSvIds.ChannelName, Message.eConnectionControlCodes.PrimaryA, Message.eEventMode.PeriodicData_DirectSvAccess);

      // Bands use consecutive parameters 469 to 499 and indexes 1 to 31. Band n gets parameter 468
      // + n, index n and Status ID 33 + n, so band 10 is 478, 10 and 43.
      AssSetGEQ.AddAssignment(objname, getSystemOutputChannelNames(0), (ushort)469, 1,
        (ushort)GraphicEQSvIds.GEQ_BAND1_StatusSV, Message.eConnectionControlCodes.PrimaryA, Message.eEventMode.PeriodicData_DirectSvAccess);
      AssSetGEQ.AddAssignment(objname, getSystemOutputChannelNames(0), (ushort)470, 2,
        (ushort)GraphicEQSvIds.GEQ_BAND2_StatusSV, Message.eConnectionControlCodes.PrimaryA, Message.eEventMode.PeriodicData_DirectSvAccess);
      AssSetGEQ.AddAssignment(objname, getSystemOutputChannelNames(0), (ushort)471, 3,
        (ushort)GraphicEQSvIds.GEQ_BAND3_StatusSV, Message.eConnectionControlCodes.PrimaryA, Message.eEventMode.PeriodicData_DirectSvAccess);
      AssSetGEQ.AddAssignment(objname, getSystemOutputChannelNames(0), (ushort)472, 4,
        (ushort)GraphicEQSvIds.GEQ_BAND4_StatusSV, Message.eConnectionControlCodes.PrimaryA, Message.eEventMode.PeriodicData_DirectSvAccess);
      AssSetGEQ.AddAssignment(objname, getSystemOutputChannelNames(0), (ushort)473, 5,
        (ushort)GraphicEQSvIds.GEQ_BAND5_StatusSV, Message.eConnectionControlCodes.PrimaryA, Message.eEventMode.PeriodicData_DirectSvAccess);
      AssSetGEQ.AddAssignment(objname, getSystemOutputChannelNames(0), (ushort)474, 6,
        (ushort)GraphicEQSvIds.GEQ_BAND6_StatusSV, Message.eConnectionControlCodes.PrimaryA, Message.eEventMode.PeriodicData_DirectSvAccess);
      AssSetGEQ.AddAssignment(objname, getSystemOutputChannelNames(0), (ushort)475, 7,
        (ushort)GraphicEQSvIds.GEQ_BAND7_StatusSV, Message.eConnectionControlCodes.PrimaryA, Message.eEventMode.PeriodicData_DirectSvAccess);
      AssSetGEQ.AddAssignment(objname, getSystemOutputChannelNames(0), (ushort)476, 8,
        (ushort)GraphicEQSvIds.GEQ_BAND8_StatusSV, Message.eConnectionControlCodes.PrimaryA, Message.eEventMode.PeriodicData_DirectSvAccess);
      AssSetGEQ.AddAssignment(objname, getSystemOutputChannelNames(0), (ushort)477, 9,
        (ushort)GraphicEQSvIds.GEQ_BAND9_StatusSV, Message.eConnectionControlCodes.PrimaryA, Message.eEventMode.PeriodicData_DirectSvAccess);
      AssSetGEQ.AddAssignment(objname, getSystemOutputChannelNames(0), (ushort)478, 10,
        (ushort)GraphicEQSvIds.GEQ_BAND10_StatusSV, Message.eConnectionControlCodes.PrimaryA, Message.eEventMode.PeriodicData_DirectSvAccess);
      AssSetGEQ.AddAssignment(objname, getSystemOutputChannelNames(0), (ushort)479, 11,
        (ushort)GraphicEQSvIds.GEQ_BAND11_StatusSV, Message.eConnectionControlCodes.PrimaryA, Message.eEventMode.PeriodicData_DirectSvAccess);
      AssSetGEQ.AddAssignment(objname, getSystemOutputChannelNames(0), (ushort)480, 12,
        (ushort)GraphicEQSvIds.GEQ_BAND12_StatusSV, Message.eConnectionControlCodes.PrimaryA, Message.eEventMode.PeriodicData_DirectSvAccess);
      AssSetGEQ.AddAssignment(objname, getSystemOutputChannelNames(0), (ushort)481, 13,
        (ushort)GraphicEQSvIds.GEQ_BAND13_StatusSV, Message.eConnectionControlCodes.PrimaryA, Message.eEventMode.PeriodicData_DirectSvAccess);
      AssSetGEQ.AddAssignment(objname, getSystemOutputChannelNames(0), (ushort)482, 14,
        (ushort)GraphicEQSvIds.GEQ_BAND14_StatusSV, Message.eConnectionControlCodes.PrimaryA, Message.eEventMode.PeriodicData_DirectSvAccess);
      AssSetGEQ.AddAssignment(objname, getSystemOutputChannelNames(0), (ushort)483, 15,
        (ushort)GraphicEQSvIds.GEQ_BAND15_StatusSV, Message.eConnectionControlCodes.PrimaryA, Message.eEventMode.PeriodicData_DirectSvAccess);
      AssSetGEQ.AddAssignment(objname, getSystemOutputChannelNames(0), (ushort)484, 16,
        (ushort)GraphicEQSvIds.GEQ_BAND16_StatusSV, Message.eConnectionControlCodes.PrimaryA, Message.eEventMode.PeriodicData_DirectSvAccess);
      AssSetGEQ.AddAssignment(objname, getSystemOutputChannelNames(0), (ushort)485, 17,
        (ushort)GraphicEQSvIds.GEQ_BAND17_StatusSV, Message.eConnectionControlCodes.PrimaryA, Message.eEventMode.PeriodicData_DirectSvAccess);
      AssSetGEQ.AddAssignment(objname, getSystemOutputChannelNames(0), (ushort)486, 18,
        (ushort)GraphicEQSvIds.GEQ_BAND18_StatusSV, Message.eConnectionControlCodes.PrimaryA, Message.eEventMode.PeriodicData_DirectSvAccess);
      AssSetGEQ.AddAssignment(objname, getSystemOutputChannelNames(0), (ushort)487, 19,
        (ushort)GraphicEQSvIds.GEQ_BAND19_StatusSV, Message.eConnectionControlCodes.PrimaryA, Message.eEventMode.PeriodicData_DirectSvAccess);
      AssSetGEQ.AddAssignment(objname, getSystemOutputChannelNames(0), (ushort)488, 20,
        (ushort)GraphicEQSvIds.GEQ_BAND20_StatusSV, Message.eConnectionControlCodes.PrimaryA, Message.eEventMode.PeriodicData_DirectSvAccess);
      AssSetGEQ.AddAssignment(objname, getSystemOutputChannelNames(0), (ushort)489, 21,
        (ushort)GraphicEQSvIds.GEQ_BAND21_StatusSV, Message.eConnectionControlCodes.PrimaryA, Message.eEventMode.PeriodicData_DirectSvAccess);
      AssSetGEQ.AddAssignment(objname, getSystemOutputChannelNames(0), (ushort)490, 22,
        (ushort)GraphicEQSvIds.GEQ_BAND22_StatusSV, Message.eConnectionControlCodes.PrimaryA, Message.eEventMode.PeriodicData_DirectSvAccess);
      AssSetGEQ.AddAssignment(objname, getSystemOutputChannelNames(0), (ushort)491, 23,
        (ushort)GraphicEQSvIds.GEQ_BAND23_StatusSV, Message.eConnectionControlCodes.PrimaryA, Message.eEventMode.PeriodicData_DirectSvAccess);
      AssSetGEQ.AddAssignment(objname, getSystemOutputChannelNames(0), (ushort)492, 24,
        (ushort)GraphicEQSvIds.GEQ_BAND24_StatusSV, Message.eConnectionControlCodes.PrimaryA, Message.eEventMode.PeriodicData_DirectSvAccess);
      AssSetGEQ.AddAssignment(objname, getSystemOutputChannelNames(0), (ushort)493, 25,
        (ushort)GraphicEQSvIds.GEQ_BAND25_StatusSV, Message.eConnectionControlCodes.PrimaryA, Message.eEventMode.PeriodicData_DirectSvAccess);
      AssSetGEQ.AddAssignment(objname, getSystemOutputChannelNames(0), (ushort)494, 26,
        (ushort)GraphicEQSvIds.GEQ_BAND26_StatusSV, Message.eConnectionControlCodes.PrimaryA, Message.eEventMode.PeriodicData_DirectSvAccess);
      AssSetGEQ.AddAssignment(objname, getSystemOutputChannelNames(0), (ushort)495, 27,
        (ushort)GraphicEQSvIds.GEQ_BAND27_StatusSV, Message.eConnectionControlCodes.PrimaryA, Message.eEventMode.PeriodicData_DirectSvAccess);
      AssSetGEQ.AddAssignment(objname, getSystemOutputChannelNames(0), (ushort)496, 28,
        (ushort)GraphicEQSvIds.GEQ_BAND28_StatusSV, Message.eConnectionControlCodes.PrimaryA, Message.eEventMode.PeriodicData_DirectSvAccess);
      AssSetGEQ.AddAssignment(objname, getSystemOutputChannelNames(0), (ushort)497, 29,
        (ushort)GraphicEQSvIds.GEQ_BAND29_StatusSV, Message.eConnectionControlCodes.PrimaryA, Message.eEventMode.PeriodicData_DirectSvAccess);
      AssSetGEQ.AddAssignment(objname, getSystemOutputChannelNames(0), (ushort)498, 30,
        (ushort)GraphicEQSvIds.GEQ_BAND30_StatusSV, Message.eConnectionControlCodes.PrimaryA, Message.eEventMode.PeriodicData_DirectSvAccess);
      AssSetGEQ.AddAssignment(objname, getSystemOutputChannelNames(0), (ushort)499, 31,
        (ushort)GraphicEQSvIds.GEQ_BAND31_StatusSV, Message.eConnectionControlCodes.PrimaryA, Message.eEventMode.PeriodicData_DirectSvAccess);

      // Bypass and flat take parameters 466 and 468 with indexes 32 and 33. Only Status IDs are
      // registered here, never the Changed ones.
      AssSetGEQ.AddAssignment(objname, getSystemOutputChannelNames(0), (ushort)466, 32,
        (ushort)GraphicEQSvIds.GEQ_BYPASS_StatusSV, Message.eConnectionControlCodes.PrimaryA, Message.eEventMode.PeriodicData_DirectSvAccess);
      AssSetGEQ.AddAssignment(objname, getSystemOutputChannelNames(0), (ushort)468, 33,
        (ushort)GraphicEQSvIds.GEQ_FLAT_StatusSV, Message.eConnectionControlCodes.PrimaryA, Message.eEventMode.PeriodicData_DirectSvAccess);

      // The same instance stays in AssSetGEQ, where UpdateSingleGEQ reads StripIndex.
      return AssSetGEQ;
    }
    #endregion

    #endregion

    #region Methods

    /// <summary>
    /// Handles messages from the desk. DataMsg and DataFloatMsg messages are decoded into the matching
    /// state variable, and any other type goes to the base class. The method always returns 0, even
    /// after an exception.
    /// </summary>
    public override ushort EntryPointMessage(Message message)
    {
      // One try covers decoding, the handler and queuing the UI update. A failure in any step is
      // logged, and the remaining steps for that message are skipped.
      try
      {
        if (message.MessageType == Message.eMsgType.DataMsg)
        {
          // SvParamID is cast to GraphicEQSvIds unchecked, so an ID outside the enum finds no
          // entry in any of the maps.
          ushort SvNumber = message.SvParamID;

          StateVars SV;

          SvMap.TryGetValue((GraphicEQSvIds)SvNumber, out SV);
          // Decoding happens before the handler and the UI update, so both see the new value.
          DecodeMessage(message, SV);


          CommandHandler mr;

          // Handlers run synchronously on the calling thread before the UI update is queued. For
          // the switches, this refreshes the Changed variable.
          SvFunctionMap.TryGetValue((GraphicEQSvIds)SvNumber, out mr);
          if (mr != null)
            mr((GraphicEQSvIds)SvNumber);

          object objtmp;
          // Only IDs bound by MapSVIdsToWndObjMap have a control. Before that call, or for Changed
          // IDs, the lookup yields null and no update is queued.
          WindObjMap.TryGetValue((GraphicEQSvIds)SvNumber, out objtmp);

          // The direct cast throws if a mapped object is not a UserControl, and the catch below
          // then logs it.
          UserControl uc = (UserControl)objtmp;
          // ObjType is captured now and passed along with the queued update.
          int otype = ObjType;

          // BeginInvoke only queues UpdateSingleGEQ on the control's UI thread and returns.
          // Exceptions inside UpdateSingleGEQ therefore happen later on that thread and are not
          // caught by this method's catch.
          if (uc != null)
            uc.Dispatcher.BeginInvoke(new UpdateSingleGEQStatus(this.UpdateSingleGEQ), uc, otype, (GraphicEQSvIds)SvNumber);

        }
        else if (message.MessageType == Message.eMsgType.DataFloatMsg)
        {
          // Float messages follow the DataMsg path but skip SvFunctionMap, so a float message for
          // a switch Status does not refresh its Changed variable.
          ushort SvNumber = message.SvParamID;

          StateVars SV;

          SvMap.TryGetValue((GraphicEQSvIds)SvNumber, out SV);
          // Decodes into the same SvMap entry a DataMsg would use; DecodeMessage receives the
          // message itself and so can tell the two types apart.
          DecodeMessage(message, SV);

          object objtmp;
          WindObjMap.TryGetValue((GraphicEQSvIds)SvNumber, out objtmp);

          UserControl uc = (UserControl)objtmp;
          int otype = ObjType;

          // Same queued UI refresh as for DataMsg.
          if (uc != null)
            uc.Dispatcher.BeginInvoke(new UpdateSingleGEQStatus(this.UpdateSingleGEQ), uc, otype, (GraphicEQSvIds)SvNumber);

        }

        else
        {
          // Every other message type goes to the base class. Its return value is dropped, and this
          // method still returns 0.
          base.EntryPointMessage(message);
        }
      }
      catch (Exception ee)
      {
        // This line is written for any exception in the block, not only a missing SV. The next
        // line records the actual exception text.
        Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write(string.Format("Can't find SV in this GraphicEQ object {0}", this.Name), MelriRa.Properties.ClassSettings.Default.ProcessName);
        Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write(string.Format(ee.ToString()), MelriRa.Properties.ClassSettings.Default.ProcessName);
      }

      return 0;
    }

    /// <summary>
    /// Binds window controls to IDs for UI updates and remembers the window for UpdateSingleGEQ.
    /// wnd must be a GraphicEQExtendedWnd or the first cast throws. Clearing first lets the method
    /// run again for a new window without Dictionary.Add throwing on duplicate keys.
    /// </summary>
    public void MapSVIdsToWndObjMap(Window wnd)
    {
      // Assigned before any cast, so geq_wnd is set even if a later cast throws.
      geq_wnd = wnd;

      WindObjMap.Clear();

      // The channel name goes to its own text control. Every Status ID below shares the single
      // GEQCtrl, and UpdateSingleGEQ picks the property to set from the ID.
      WindObjMap.Add(GraphicEQSvIds.ChannelName, ((Etype_MainSurface.GraphicEQExtendedWnd)wnd).ChannelNameText);

      WindObjMap.Add(GraphicEQSvIds.GEQ_BAND1_StatusSV, ((Etype_MainSurface.GraphicEQExtendedWnd)wnd).GEQCtrl);
      WindObjMap.Add(GraphicEQSvIds.GEQ_BAND2_StatusSV, ((Etype_MainSurface.GraphicEQExtendedWnd)wnd).GEQCtrl);
      WindObjMap.Add(GraphicEQSvIds.GEQ_BAND3_StatusSV, ((Etype_MainSurface.GraphicEQExtendedWnd)wnd).GEQCtrl);
      WindObjMap.Add(GraphicEQSvIds.GEQ_BAND4_StatusSV, ((Etype_MainSurface.GraphicEQExtendedWnd)wnd).GEQCtrl);
      WindObjMap.Add(GraphicEQSvIds.GEQ_BAND5_StatusSV, ((Etype_MainSurface.GraphicEQExtendedWnd)wnd).GEQCtrl);
      WindObjMap.Add(GraphicEQSvIds.GEQ_BAND6_StatusSV, ((Etype_MainSurface.GraphicEQExtendedWnd)wnd).GEQCtrl);
      WindObjMap.Add(GraphicEQSvIds.GEQ_BAND7_StatusSV, ((Etype_MainSurface.GraphicEQExtendedWnd)wnd).GEQCtrl);
      WindObjMap.Add(GraphicEQSvIds.GEQ_BAND8_StatusSV, ((Etype_MainSurface.GraphicEQExtendedWnd)wnd).GEQCtrl);
      WindObjMap.Add(GraphicEQSvIds.GEQ_BAND9_StatusSV, ((Etype_MainSurface.GraphicEQExtendedWnd)wnd).GEQCtrl);
      WindObjMap.Add(GraphicEQSvIds.GEQ_BAND10_StatusSV, ((Etype_MainSurface.GraphicEQExtendedWnd)wnd).GEQCtrl);
      WindObjMap.Add(GraphicEQSvIds.GEQ_BAND11_StatusSV, ((Etype_MainSurface.GraphicEQExtendedWnd)wnd).GEQCtrl);
      WindObjMap.Add(GraphicEQSvIds.GEQ_BAND12_StatusSV, ((Etype_MainSurface.GraphicEQExtendedWnd)wnd).GEQCtrl);
      WindObjMap.Add(GraphicEQSvIds.GEQ_BAND13_StatusSV, ((Etype_MainSurface.GraphicEQExtendedWnd)wnd).GEQCtrl);
      WindObjMap.Add(GraphicEQSvIds.GEQ_BAND14_StatusSV, ((Etype_MainSurface.GraphicEQExtendedWnd)wnd).GEQCtrl);
      WindObjMap.Add(GraphicEQSvIds.GEQ_BAND15_StatusSV, ((Etype_MainSurface.GraphicEQExtendedWnd)wnd).GEQCtrl);
      WindObjMap.Add(GraphicEQSvIds.GEQ_BAND16_StatusSV, ((Etype_MainSurface.GraphicEQExtendedWnd)wnd).GEQCtrl);
      WindObjMap.Add(GraphicEQSvIds.GEQ_BAND17_StatusSV, ((Etype_MainSurface.GraphicEQExtendedWnd)wnd).GEQCtrl);
      WindObjMap.Add(GraphicEQSvIds.GEQ_BAND18_StatusSV, ((Etype_MainSurface.GraphicEQExtendedWnd)wnd).GEQCtrl);
      WindObjMap.Add(GraphicEQSvIds.GEQ_BAND19_StatusSV, ((Etype_MainSurface.GraphicEQExtendedWnd)wnd).GEQCtrl);
      WindObjMap.Add(GraphicEQSvIds.GEQ_BAND20_StatusSV, ((Etype_MainSurface.GraphicEQExtendedWnd)wnd).GEQCtrl);
      WindObjMap.Add(GraphicEQSvIds.GEQ_BAND21_StatusSV, ((Etype_MainSurface.GraphicEQExtendedWnd)wnd).GEQCtrl);
      WindObjMap.Add(GraphicEQSvIds.GEQ_BAND22_StatusSV, ((Etype_MainSurface.GraphicEQExtendedWnd)wnd).GEQCtrl);
      WindObjMap.Add(GraphicEQSvIds.GEQ_BAND23_StatusSV, ((Etype_MainSurface.GraphicEQExtendedWnd)wnd).GEQCtrl);
      WindObjMap.Add(GraphicEQSvIds.GEQ_BAND24_StatusSV, ((Etype_MainSurface.GraphicEQExtendedWnd)wnd).GEQCtrl);
      WindObjMap.Add(GraphicEQSvIds.GEQ_BAND25_StatusSV, ((Etype_MainSurface.GraphicEQExtendedWnd)wnd).GEQCtrl);
      WindObjMap.Add(GraphicEQSvIds.GEQ_BAND26_StatusSV, ((Etype_MainSurface.GraphicEQExtendedWnd)wnd).GEQCtrl);
      WindObjMap.Add(GraphicEQSvIds.GEQ_BAND27_StatusSV, ((Etype_MainSurface.GraphicEQExtendedWnd)wnd).GEQCtrl);
      WindObjMap.Add(GraphicEQSvIds.GEQ_BAND28_StatusSV, ((Etype_MainSurface.GraphicEQExtendedWnd)wnd).GEQCtrl);
      WindObjMap.Add(GraphicEQSvIds.GEQ_BAND29_StatusSV, ((Etype_MainSurface.GraphicEQExtendedWnd)wnd).GEQCtrl);
      WindObjMap.Add(GraphicEQSvIds.GEQ_BAND30_StatusSV, ((Etype_MainSurface.GraphicEQExtendedWnd)wnd).GEQCtrl);
      WindObjMap.Add(GraphicEQSvIds.GEQ_BAND31_StatusSV, ((Etype_MainSurface.GraphicEQExtendedWnd)wnd).GEQCtrl);

      // Switch Status IDs also map to GEQCtrl. Changed IDs get no entry, so they never trigger a
      // UI update.
      WindObjMap.Add(GraphicEQSvIds.GEQ_BYPASS_StatusSV, ((Etype_MainSurface.GraphicEQExtendedWnd)wnd).GEQCtrl);
      WindObjMap.Add(GraphicEQSvIds.GEQ_FLAT_StatusSV, ((Etype_MainSurface.GraphicEQExtendedWnd)wnd).GEQCtrl);
    }

    /// <summary>
    /// Returns the state variable for a raw ID, or logs and returns null when the ID has no entry,
    /// so callers must handle null.
    /// </summary>
    public override StateVars getSV(ushort SvNumber)
    {
      StateVars SV;

      // Same unchecked cast to the enum as in EntryPointMessage.
      SvMap.TryGetValue((GraphicEQSvIds)SvNumber, out SV);
      if (SV == null)
        Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write(string.Format(String.Format("Can't find SV ")), MelriRa.Properties.ClassSettings.Default.ProcessName);
      return SV;
    }

    /// <summary>
    /// Reacts to the bypass and flat hardware events by notifying subscribers of the matching
    /// Changed variable, which processSwitchReturn set to the inverse of the last decoded Status.
    /// This method has no exception handling, so any failure propagates to the caller.
    /// </summary>
    public override void HardwareEvent(byte[] DataBlock, HardwareEventIds HardwareEvent)
    {
      switch (HardwareEvent)
      {
        case HardwareEventIds.Hardware_GEQ_BYPASS:
          {
            StateVars SV;

            SvMap.TryGetValue((GraphicEQSvIds)GraphicEQSvIds.GEQ_BYPASS_ChangedSV, out SV);
            // The cast throws if the entry is not a StateVarsSwitch.
            StateVarsSwitch SVP = (StateVarsSwitch)SV;
            // Example: if the last bypass Status decoded was 1, the Changed variable holds 0, and
            // that is the value subscribers are notified about.
            SV.NotifySubscriber();

            break;
          }
        case HardwareEventIds.Hardware_GEQ_FLAT:
          {
            StateVars SV;

            // Same as bypass, for the flat switch's Changed variable.
            SvMap.TryGetValue((GraphicEQSvIds)GraphicEQSvIds.GEQ_FLAT_ChangedSV, out SV);
            StateVarsSwitch SVP = (StateVarsSwitch)SV;
            SV.NotifySubscriber();

            break;
          }

        // Any other hardware event leaves all state unchanged.
        default:
          {
            //nothing
            break;
          }
      }
    }
    #endregion

    #region Delegates
    #region Update All Single PCs Status By SV ID
    /// <summary>
    /// Delegate type used to queue UpdateSingleGEQ through Dispatcher.BeginInvoke with the control,
    /// object type and ID.
    /// </summary>
    delegate void UpdateSingleGEQStatus(UserControl r, int objtype, GraphicEQSvIds SvID);

    /// <summary>
    /// Runs on the UI thread and copies one state variable into the control found in WindObjMap,
    /// choosing the target property by ID. IDs without a case, including every Changed ID, do
    /// nothing.
    /// </summary>
    void UpdateSingleGEQ(UserControl r, int objtype, GraphicEQSvIds SvID)
    {
      switch (SvID)
      {
        case GraphicEQSvIds.ChannelName:
          // The decoded channel name becomes the window label, followed by a colon and two spaces.
          String namestr = ChannelSV.Data.ToString();
          // When the name text is null, both controls keep their old content.
          if (namestr != null)
          {
            ((Etype_MainSurface.GraphicEQExtendedWnd)geq_wnd).lblIG.Text = namestr + " :  ";
            // The text control shows the bus name at AssSetGEQ's strip index, not the decoded
            // name. CreateAssignementSetForGEQ and MapSVIdsToWndObjMap must both have run before
            // this case executes, and the index must lie inside BusNamesArr.
            namestr = Etype_MainSurface.MainSurfaceDm.BusNamesArr[AssSetGEQ.StripIndex].ToString();
            ((TextControl)r).Content = namestr;
          }
          break;
        // Switch values are cast to double for the GraphicEQ control. The cast of r throws if the
        // bound control is not a GraphicEQ.
        case GraphicEQSvIds.GEQ_FLAT_StatusSV:
          {
            ((GraphicEQ)r).GEQ_FLAT = (double)GEQ_FLAT_StatusSV.Data;
            break;
          }
        case GraphicEQSvIds.GEQ_BYPASS_StatusSV:
          {
            ((GraphicEQ)r).GEQ_BYPASS = (double)GEQ_BYPASS_StatusSV.Data;
            break;
          }

        // Each band case reads its Status field directly, not through SvMap, and sets the matching
        // band property; Status ID 33 + n selects GEQ_BANDn_Value.
        case GraphicEQSvIds.GEQ_BAND1_StatusSV:
          {
            ((GraphicEQ)r).GEQ_BAND1_Value = (double)GEQ_BAND1_StatusSV.Data;
            break;
          }
        case GraphicEQSvIds.GEQ_BAND2_StatusSV:
          {
            ((GraphicEQ)r).GEQ_BAND2_Value = (double)GEQ_BAND2_StatusSV.Data;
            break;
          }
        case GraphicEQSvIds.GEQ_BAND3_StatusSV:
          {
            ((GraphicEQ)r).GEQ_BAND3_Value = (double)GEQ_BAND3_StatusSV.Data;
            break;
          }
        case GraphicEQSvIds.GEQ_BAND4_StatusSV:
          {
            ((GraphicEQ)r).GEQ_BAND4_Value = (double)GEQ_BAND4_StatusSV.Data;
            break;
          }
        case GraphicEQSvIds.GEQ_BAND5_StatusSV:
          {
            ((GraphicEQ)r).GEQ_BAND5_Value = (double)GEQ_BAND5_StatusSV.Data;
            break;
          }
        case GraphicEQSvIds.GEQ_BAND6_StatusSV:
          {
            ((GraphicEQ)r).GEQ_BAND6_Value = (double)GEQ_BAND6_StatusSV.Data;
            break;
          }
        case GraphicEQSvIds.GEQ_BAND7_StatusSV:
          {
            ((GraphicEQ)r).GEQ_BAND7_Value = (double)GEQ_BAND7_StatusSV.Data;
            break;
          }
        case GraphicEQSvIds.GEQ_BAND8_StatusSV:
          {
            ((GraphicEQ)r).GEQ_BAND8_Value = (double)GEQ_BAND8_StatusSV.Data;
            break;
          }
        case GraphicEQSvIds.GEQ_BAND9_StatusSV:
          {
            ((GraphicEQ)r).GEQ_BAND9_Value = (double)GEQ_BAND9_StatusSV.Data;
            break;
          }
        case GraphicEQSvIds.GEQ_BAND10_StatusSV:
          {
            ((GraphicEQ)r).GEQ_BAND10_Value = (double)GEQ_BAND10_StatusSV.Data;
            break;
          }
        case GraphicEQSvIds.GEQ_BAND11_StatusSV:
          {
            ((GraphicEQ)r).GEQ_BAND11_Value = (double)GEQ_BAND11_StatusSV.Data;
            break;
          }
        case GraphicEQSvIds.GEQ_BAND12_StatusSV:
          {
            ((GraphicEQ)r).GEQ_BAND12_Value = (double)GEQ_BAND12_StatusSV.Data;
            break;
          }
        case GraphicEQSvIds.GEQ_BAND13_StatusSV:
          {
            ((GraphicEQ)r).GEQ_BAND13_Value = (double)GEQ_BAND13_StatusSV.Data;
            break;
          }
        case GraphicEQSvIds.GEQ_BAND14_StatusSV:
          {
            ((GraphicEQ)r).GEQ_BAND14_Value = (double)GEQ_BAND14_StatusSV.Data;
            break;
          }
        case GraphicEQSvIds.GEQ_BAND15_StatusSV:
          {
            ((GraphicEQ)r).GEQ_BAND15_Value = (double)GEQ_BAND15_StatusSV.Data;
            break;
          }
        case GraphicEQSvIds.GEQ_BAND16_StatusSV:
          {
            ((GraphicEQ)r).GEQ_BAND16_Value = (double)GEQ_BAND16_StatusSV.Data;
            break;
          }
        case GraphicEQSvIds.GEQ_BAND17_StatusSV:
          {
            ((GraphicEQ)r).GEQ_BAND17_Value = (double)GEQ_BAND17_StatusSV.Data;
            break;
          }
        case GraphicEQSvIds.GEQ_BAND18_StatusSV:
          {
            ((GraphicEQ)r).GEQ_BAND18_Value = (double)GEQ_BAND18_StatusSV.Data;
            break;
          }
        case GraphicEQSvIds.GEQ_BAND19_StatusSV:
          {
            ((GraphicEQ)r).GEQ_BAND19_Value = (double)GEQ_BAND19_StatusSV.Data;
            break;
          }
        case GraphicEQSvIds.GEQ_BAND20_StatusSV:
          {
            ((GraphicEQ)r).GEQ_BAND20_Value = (double)GEQ_BAND20_StatusSV.Data;
            break;
          }
        case GraphicEQSvIds.GEQ_BAND21_StatusSV:
          {
            ((GraphicEQ)r).GEQ_BAND21_Value = (double)GEQ_BAND21_StatusSV.Data;
            break;
          }
        case GraphicEQSvIds.GEQ_BAND22_StatusSV:
          {
            ((GraphicEQ)r).GEQ_BAND22_Value = (double)GEQ_BAND22_StatusSV.Data;
            break;
          }
        case GraphicEQSvIds.GEQ_BAND23_StatusSV:
          {
            ((GraphicEQ)r).GEQ_BAND23_Value = (double)GEQ_BAND23_StatusSV.Data;
            break;
          }
        case GraphicEQSvIds.GEQ_BAND24_StatusSV:
          {
            ((GraphicEQ)r).GEQ_BAND24_Value = (double)GEQ_BAND24_StatusSV.Data;
            break;
          }
        case GraphicEQSvIds.GEQ_BAND25_StatusSV:
          {
            ((GraphicEQ)r).GEQ_BAND25_Value = (double)GEQ_BAND25_StatusSV.Data;
            break;
          }
        case GraphicEQSvIds.GEQ_BAND26_StatusSV:
          {
            ((GraphicEQ)r).GEQ_BAND26_Value = (double)GEQ_BAND26_StatusSV.Data;
            break;
          }
        case GraphicEQSvIds.GEQ_BAND27_StatusSV:
          {
            ((GraphicEQ)r).GEQ_BAND27_Value = (double)GEQ_BAND27_StatusSV.Data;
            break;
          }
        case GraphicEQSvIds.GEQ_BAND28_StatusSV:
          {
            ((GraphicEQ)r).GEQ_BAND28_Value = (double)GEQ_BAND28_StatusSV.Data;
            break;
          }
        case GraphicEQSvIds.GEQ_BAND29_StatusSV:
          {
            ((GraphicEQ)r).GEQ_BAND29_Value = (double)GEQ_BAND29_StatusSV.Data;
            break;
          }
        case GraphicEQSvIds.GEQ_BAND30_StatusSV:
          {
            ((GraphicEQ)r).GEQ_BAND30_Value = (double)GEQ_BAND30_StatusSV.Data;
            break;
          }
        // Last band; any ID not listed falls out of the switch without touching the control.
        case GraphicEQSvIds.GEQ_BAND31_StatusSV:
          {
            ((GraphicEQ)r).GEQ_BAND31_Value = (double)GEQ_BAND31_StatusSV.Data;
            break;
          }

      }
    }
    #endregion

    #endregion
  }
  #endregion
}
