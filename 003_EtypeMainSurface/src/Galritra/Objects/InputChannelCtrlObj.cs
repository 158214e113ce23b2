/*
 * Keeps the surface-side state for one input channel strip and turns incoming parameter messages
 * into screen updates and encoder assignments. The constructor fills SvMap with the state-variable
 * fields, so each field and its map entry are the same object. EntryPointMessage decodes a data
 * message into the mapped state variable, runs a switch handler if one is registered, and queues
 * UpdateIpCtrl on the WPF control that WindObjMap holds for that ID. UpdateStereoSwitch and
 * UpdatePanSwitch pick which parameter number the mic-gain and pan encoders drive, using gain
 * modes, routing status and switch state that UpdateIpCtrl keeps current. updateMeters is called
 * from outside on each meter cycle; it holds decaying peaks and the gate hold/release counters
 * across calls and draws meter, compressor and gate indications. WindObjMap is filled outside this
 * class and must hold controls of the type each handler casts to.
 */
namespace Galritra.Objects
{
  using System;
  using System.Collections.Generic;
  using System.Windows;
  using System.Windows.Controls;
  using System.Windows.Media;
  using Galritra.Messages;
  using Etype_MainSurface;
  using Microsoft.Practices.EnterpriseLibrary.Logging;
  using MelriRa.Properties;
  using Galritra.Objects.StateVariablesIds;

  /// <summary>
  /// Subscriptions, state-variable decoding and dispatching come from SurfaceObject; this class
  /// adds the strip-specific maps, switch logic and meter drawing.
  /// </summary>
  public class InputChannelCtrlObj : SurfaceObject
  {
    /// <summary>
    /// Raw peak-hold values for the four meters. updateMeters raises each one to a louder reading
    /// at once and lowers it by one per call otherwise. It also forces all four to 206 or 211
    /// whenever the watched input status bits change.
    /// </summary>
    private ushort CurrentLeftPeak;
    private ushort CurrentRightPeak;
    private ushort CurrentLeftInsertPeak;
    private ushort CurrentRightInsertPeak;

    /// <summary>
    /// Written by UpdateIpCtrl on the UI thread from the TopControls ChannelMode when
    /// LeftInputStatus or RightInputStatus arrives. Read by UpdateStereoSwitch, which does nothing
    /// while it is false, and by UpdatePanSwitch, which picks its stereo or mono table from it.
    /// </summary>
    private bool inputChannelStereoMode = false;

    /// <summary>
    /// Copied from MainInputTypeLeft.Data in UpdateIpCtrl, and only there. UpdateStereoSwitch gives
    /// the values 0 and 2 their own branches; every other value takes its default branch.
    /// </summary>
    public byte GainModeLeft;  // Mic, line or AES
    public byte GainModeRight;  // Mic, line or AES
    /// <summary>
    /// Can be set by setupGuiObjects. updateMeters fills these from WindObjMap when the bottom
    /// control is still null. UpdatePanSwitch needs CurrentBottomGuiObj to be set before the pan
    /// switch changes in stereo mode with routing 11 or 12.
    /// </summary>
    public Etype_MainSurface.TopControls CurrentTopGuiObj { get; set; }

    public Etype_MainSurface.BottomControls CurrentBottomGuiObj { get; set; }

    public Etype_MainSurface.MiddleControls CurrentMiddleGuiObj { get; set; }

    /// <summary>
    /// One-shot gate on the encoder update in UpdateStereoSwitch. When it is false, the next call
    /// skips MicGainEncoders and sets it back to true. A caller that clears it therefore suppresses
    /// exactly one reassignment.
    /// </summary>
    public bool FromEncoder { get; set; }

    /// <summary>
    /// Works the same way as FromEncoder, but for the PanEncoders call at the end of
    /// UpdatePanSwitch.
    /// </summary>
    public bool FromPanEncoder { get; set; }

    /// <summary>
    /// Passed to every encoder assignment call. When it is true, SafeIndicator updates also redraw
    /// the matching strip in the custom strip controller.
    /// </summary>
    private bool IsCustomCtrl { get; set; }

    private int CustomStripLoc { get; set; }

    /// <summary> Maps the Stereo SV Data to the proper function </summary>
    public Dictionary<StateVariableIDs.InputChannelCtlSvIds, CommandHandler> SvFunctionMap =
              new Dictionary<StateVariableIDs.InputChannelCtlSvIds, CommandHandler>();

    /// <summary> "Map" of InputChannelCtlSvs by StateVarID; GetSv accesses this map. </summary>
    public Dictionary<StateVariableIDs.InputChannelCtlSvIds, StateVars> SvMap =
              new Dictionary<StateVariableIDs.InputChannelCtlSvIds, StateVars>();

    /// <summary>
    /// Maps a state-variable ID to the control that displays it. EntryPointMessage casts each entry
    /// to UserControl. UpdateIpCtrl then casts it to TopControls or BottomControls depending on the
    /// ID, so a wrong type fails on the UI thread. updateMeters reads the MeterLeft,
    /// Compressor_GainReduction and GateState entries, and UpdateStereoSwitch reads
    /// MicGainRightStatus.
    /// </summary>
    public Dictionary<StateVariableIDs.InputChannelCtlSvIds, object> WindObjMap =
                       new Dictionary<StateVariableIDs.InputChannelCtlSvIds, object>();

    private StateVarsString ChannelNameStatusSV = new StateVarsString("a1", false, false);

    /// <summary>
    /// Ten bytes is under the eleven-byte threshold in the SafeIndicator case of UpdateIpCtrl.
    /// While Data keeps this length, the strip draws every safe border off.
    /// </summary>
    private StateVarsBlock SafeIndicatorSv = new StateVarsBlock(
      new byte[]
          {
            Convert.ToByte(0), Convert.ToByte(0), Convert.ToByte(0), Convert.ToByte(0), Convert.ToByte(0),
            Convert.ToByte(0), Convert.ToByte(0), Convert.ToByte(0), Convert.ToByte(0), Convert.ToByte(0)
          },
      false,
      false);

    /// <summary>
    /// Bits 16, 128 and 512 of this value decide whether the left meter shows the insert reading or
    /// the main reading. When the combination of these bits changes, all four peaks are reset.
    /// </summary>
    private StateVarsSwitch32 InputStatusSV = new StateVarsSwitch32(0, false, false);

    /// <summary>
    /// Tested against the same three bits as InputStatusSV, but only for the right meter and only
    /// when updateMeters is told the channel is stereo.
    /// </summary>
    private StateVarsSwitch32 RightInputStatusSV = new StateVarsSwitch32(0, false, false);

    private StateVarsSwitch DanDuganSwSV = new StateVarsSwitch(0, false, false);

    private StateVarsTime DelayStatusSV = new StateVarsTime(0.0F, false, false);

    private StateVarsSwitch EQ_ByPassStatusSV = new StateVarsSwitch(0, false, false);

    private StateVarsSwitch EQ_FlatStatusSV = new StateVarsSwitch(0, false, false);

    private StateVarsFreq FilterFrequencySwStatusSV = new StateVarsFreq(0.0F, false, false);

    private StateVarsSwitch FilterSwStatusSV = new StateVarsSwitch(0, false, false);

    private StateVarsSwitch HF_ByPassStatusSV = new StateVarsSwitch(0, false, false);

    private StateVarsFreq HF_FreqStatusSV = new StateVarsFreq(0.0F, false, false);

    private StateVarsGain HF_GainStatusSV = new StateVarsGain(0.0F, false, false);

    private StateVarsQ HF_QStatusSV = new StateVarsQ(0.0F, false, false);

    private StateVarsSwitch HF_ShelfStatusSV = new StateVarsSwitch(0, false, false);

    private StateVarsSwitch HMF_ByPassStatusSV = new StateVarsSwitch(0, false, false);

    private StateVarsFreq HMF_FreqStatusSV = new StateVarsFreq(0.0F, false, false);

    private StateVarsGain HMF_GainStatusSV = new StateVarsGain(0.0F, false, false);

    private StateVarsQ HMF_QStatusSV = new StateVarsQ(0.0F, false, false);

    private StateVarsSwitch HPF_ByPassStatusSV = new StateVarsSwitch(0, false, false);

    private StateVarsFreq HPF_FreqStatusSV = new StateVarsFreq(0.0F, false, false);

    private StateVarsSwitch Mix_Routing_StatusSV = new StateVarsSwitch(0, false, false);

    private StateVarsSwitch LF_ByPassStatusSV = new StateVarsSwitch(0, false, false);

    private StateVarsFreq LF_FreqStatusSV = new StateVarsFreq(0.0F, false, false);

    private StateVarsGain LF_GainStatusSV = new StateVarsGain(0.0F, false, false);

    private StateVarsQ LF_QStatusSV = new StateVarsQ(0.0F, false, false);

    private StateVarsSwitch LF_ShelfStatusSV = new StateVarsSwitch(0, false, false);

    private StateVarsSwitch LMF_ByPassStatusSV = new StateVarsSwitch(0, false, false);

    private StateVarsFreq LMF_FreqStatusSV = new StateVarsFreq(0.0F, false, false);

    private StateVarsGain LMF_GainStatusSV = new StateVarsGain(0.0F, false, false);

    private StateVarsQ LMF_QStatusSV = new StateVarsQ(0.0F, false, false);

    private StateVarsSwitch LPF_ByPassStatusSV = new StateVarsSwitch(0, false, false);

    private StateVarsFreq LPF_FreqStatusSV = new StateVarsFreq(0.0F, false, false);

    private StateVarsSwitch InputGainControlMode = new StateVarsSwitch(1, false, false);

    private StateVarsSwitch InputGainControlModeChanged = new StateVarsSwitch(1, false, false);

    private StateVarsSwitch InputGainControlModeRight = new StateVarsSwitch(0, false, false);

    private StateVarsSwitch InputGainControlModeRightChanged = new StateVarsSwitch(0, false, false);

    private StateVarsGain MicGainStatusSV = new StateVarsGain(0.0F, false, false);

    private StateVarsGain MicGainChangedSV = new StateVarsGain(0.0F, false, false);

    private StateVarsGain MicGainRightChangedSV = new StateVarsGain(0.0F, false, false);

    private StateVarsGain MicGainRightStatusSV = new StateVarsGain(0.0F, false, false);

    /// <summary>
    /// Starts at 1 while GainModeLeft starts at 0. The first MainInputTypeLeft update that
    /// UpdateIpCtrl handles with Data 1 therefore counts as a change and reassigns the mic-gain
    /// encoder.
    /// </summary>
    private StateVarsSwitch MainInputTypeLeft = new StateVarsSwitch(1, false, false);

    private StateVarsSwitch MainInputTypeRight = new StateVarsSwitch(1, false, false);

    private StateVarsGain MicGainStereoOffsetChangedSV = new StateVarsGain(0.0F, false, false);

    private StateVarsGain MicGainStereoOffsetStatusSV = new StateVarsGain(0.0F, false, false);

    private StateVarsGain TrimStereoOffsetChangedSV = new StateVarsGain(0.0F, false, false);

    private StateVarsGain TrimStereoOffsetStatusSV = new StateVarsGain(0.0F, false, false);

    private StateVarsDegree Mix_BalanceChangedSV = new StateVarsDegree(0.0F, false, false);

    private StateVarsDegree Mix_BalanceStatusSV = new StateVarsDegree(0.0F, false, false);

    private StateVarsSwitch MuteStatusSV = new StateVarsSwitch(0, false, false);

    private StateVarsDegree PanLeftRightChangedSV = new StateVarsDegree(0.0F, false, false);

    private StateVarsDegree SubPanLeftRightChangedSV = new StateVarsDegree(0.0F, false, false);

    /// <summary>
    /// Its Data is compared with GroupPanState in UpdateIpCtrl to find changes. UpdatePanSwitch
    /// reads a value of 1 in the mono path to assign parameter 607.
    /// </summary>
    private readonly StateVarsByte PanToGroupActiveSV = new StateVarsByte(0, false, false);

    private StateVarsDegree PanLeftRightStatusSV = new StateVarsDegree(17F, false, false);

    private StateVarsDegree SubPanLeftRightStatusSV = new StateVarsDegree(17F, false, false);

    private StateVarsDegree PanRightChannelChangedSV = new StateVarsDegree(17F, false, false);

    private StateVarsDegree PanRightChannelStatusSV = new StateVarsDegree(0.0F, false, false);

    private StateVarsPercentage PanWidthChangedSV = new StateVarsPercentage(0.0F, false, false);

    private StateVarsPercentage PanWidthStatusSV = new StateVarsPercentage(0.0F, false, false);

    private StateVarsSwitch StereoBalanceChangedSwSV = new StateVarsSwitch(0, false, false);

    private StateVarsSwitch StereoBalanceStatusSwSV = new StateVarsSwitch(0, false, false);

    private StateVarsSwitch VCAStatusSV = new StateVarsSwitch(0, false, false);

    private StateVarsSwitch ChannelOpenStatusSV = new StateVarsSwitch(0, false, false);

    /// <summary>
    /// The decoded value is treated as an EncoderStates value. UpdateStereoSwitch may then step or
    /// reset it in place, so after the handler runs the stored value can differ from what the
    /// message carried.
    /// </summary>
    private StateVarsSwitch StereoSwitchSv = new StateVarsSwitch(0, false, false);

    private StateVarsSwitch PanSwitchSv = new StateVarsSwitch(0, false, false);

    /// <summary>
    /// A Data value of exactly 1 turns on compressor drawing in UpdateAllChannelMeters. Any other
    /// value leaves that meter untouched.
    /// </summary>
    private StateVarsSwitch Compressor_InOutSV = new StateVarsSwitch(0, false, false);

    private StateVarsGain Compressor_GainReductionSV = new StateVarsGain(0.0F, false, false);

    private StateVarsSwitch Gate_InOutSV = new StateVarsSwitch(0, false, false);

    private StateVarsSwitch Gate_StateSV = new StateVarsSwitch(0, false, false);

    /// <summary>
    /// Hold and release times are divided by 40 and truncated to give meter cycles. For example,
    /// 200 gives 5 cycles and 30 gives 0.
    /// </summary>
    private StateVarsTime Gate_HoldTimeSV = new StateVarsTime(0.0F, false, false);

    private StateVarsTime Gate_ReleaseTimeSV = new StateVarsTime(0.0F, false, false);

    private StateVarsGain TrimStatusValue = new StateVarsGain(0.0F, false, false);

    private StateVarsGain TrimStatusRightValue = new StateVarsGain(0.0F, false, false);

    /// <summary>
    /// These start at 255 so that the first reading differs from them and is drawn. After that, a
    /// meter is redrawn only when its value changes. Main and insert keep separate memories per
    /// side.
    /// </summary>
    public ushort oldLeftMain = 255;

    public ushort oldLeftInsert = 255;

    public ushort oldRightMain = 255;

    public ushort oldRightInsert = 255;

    private DeviceManager m_DeviceManager;

    /// <summary>
    /// Last PanToGroupActiveSV value that triggered a pan reassignment. Only UpdateIpCtrl reads or
    /// writes it.
    /// </summary>
    private byte GroupPanState = 0; // Off = 0, 1 = on

    /// <summary>
    /// Previous left gate reading as a signed byte. Hold starts when this was negative and the new
    /// reading is not, and the idle gate bits come from its sign.
    /// </summary>
    private sbyte NoiseGateLevel; // Current level

    private bool NoiseGateHold; // Hold State

    private int NoiseGateHoldCount; // Number of meter cycles to stay on

    private bool NoiseGateRelease; // Release State

    private int NoiseGateReleaseCount; // Number of meter cycles to stay on

    private object windObj;

    /// <summary>
    /// The masked input status bits from the previous updateMeters call, used to spot a change. It
    /// starts at 0, so a first reading with none of the bits set resets nothing.
    /// </summary>
    private uint SavedData;

    /// <summary>
    /// InputStatusSV.Data masked with 656, which is the bits 16, 128 and 512 combined.
    /// </summary>
    private uint newmeter;

    /// <summary>
    /// IsCustom and customstriplocation are forwarded unchanged to every encoder assignment. index
    /// is the strip index used for those calls and for I/O mapping lookups.
    /// </summary>
    public InputChannelCtrlObj(DeviceManager dm, int index, bool IsCustom = false, int customstriplocation = 0)
      : base(dm)
    {
      this.MyDeviceManager = dm;
      this.IpObjIndex = index;
      // This must run before the loop below, which parents only what is in SvMap. Dictionary.Add
      // throws on a repeated key, so the map can be filled only once per instance.
      this.addSvToMap(this.SvMap);
      this.IsCustomCtrl = IsCustom;
      this.CustomStripLoc = customstriplocation;

      // set the parents for these evil state variables
      foreach (var item in this.SvMap)
      {
        // Each state variable gets this object as its Parent, which gives decoding code a way back
        // from a state variable to its owning strip.
        item.Value.Parent = this;
      }

      // Only these two IDs have handlers. For every other data message, EntryPointMessage goes
      // straight from decoding to the UI update.
      this.SvFunctionMap.Add(StateVariableIDs.InputChannelCtlSvIds.StereoSwitch, this.UpdateStereoSwitch);
      this.SvFunctionMap.Add(StateVariableIDs.InputChannelCtlSvIds.PanSwitch, this.UpdatePanSwitch);
      this.LockStateStereoFlag = false; 
    }

    /// <summary>
    /// Signature of the switch handlers stored in SvFunctionMap. The ID of the state variable that
    /// arrived is passed in.
    /// </summary>
    public delegate void CommandHandler(StateVariableIDs.InputChannelCtlSvIds SvID);

    /// <summary>
    /// The values match what StereoSwitchSv and PanSwitchSv hold. UpdateStereoSwitch wraps any
    /// value above DownState back to LockState, so the stereo switch cycles through 0, 1 and 2.
    /// </summary>
    public enum EncoderStates
    {
      LockState = 0,
      UpState = 1,
      DownState = 2,
    }

    public DeviceManager MyDeviceManager
    {
      get
      {
        return this.m_DeviceManager;
      }

      set
      {
        this.m_DeviceManager = value;
      }
    }

    /// <summary>
    /// This sets all three GUI references directly. Without this call, updateMeters resolves the
    /// bottom and top controls from WindObjMap the first time it runs, but never the middle one.
    /// </summary>
    public void setupGuiObjects(
      Etype_MainSurface.TopControls Top, Etype_MainSurface.MiddleControls Middle, Etype_MainSurface.BottomControls Bottom)
    {
      this.CurrentTopGuiObj = Top;
      this.CurrentBottomGuiObj = Bottom;
      this.CurrentMiddleGuiObj = Middle;
    }

    public int IpObjIndex { get; set; }

    /// <summary>
    /// Only the CC_InputChannelTopBottom control code is acted on. Twelve Changed state variables
    /// subscribe to their parameter numbers for the given subscriber handle and server. These are
    /// the same numbers that UpdateStereoSwitch and UpdatePanSwitch hand to the encoders, except
    /// 612 and 650.
    /// </summary>
    private void ProcessSingleObjectConnect(SingleObjectConnectMsg Msg)
    {
      ushort subscriberHandle = Msg.AudioSubscriberHandle;
      Message.eServerIDs serverId = Msg.SourceServerID;
      Message.eConnectionControlCodes controlCode = Msg.SurfaceControlCode;
      if (controlCode == Message.eConnectionControlCodes.CC_InputChannelTopBottom)
      {
        this.MicGainChangedSV.SubscribeTo(52, subscriberHandle, serverId, false);
        this.MicGainStereoOffsetChangedSV.SubscribeTo(53, subscriberHandle, serverId, false);
        this.TrimStereoOffsetChangedSV.SubscribeTo(56, subscriberHandle, serverId, false);
        this.MicGainRightChangedSV.SubscribeTo(76, subscriberHandle, serverId, false);
        this.Mix_BalanceChangedSV.SubscribeTo(609, subscriberHandle, serverId, false);
        this.PanLeftRightChangedSV.SubscribeTo(607, subscriberHandle, serverId, false);
        this.SubPanLeftRightChangedSV.SubscribeTo(610, subscriberHandle, serverId, false);
        this.PanWidthChangedSV.SubscribeTo(608, subscriberHandle, serverId, false);
        this.PanRightChannelChangedSV.SubscribeTo(78, subscriberHandle, serverId, false);
        this.StereoBalanceChangedSwSV.SubscribeTo(79, subscriberHandle, serverId, false);
        this.TrimStatusValue.SubscribeTo(55, subscriberHandle, serverId, false);
        this.TrimStatusRightValue.SubscribeTo(77, subscriberHandle, serverId, false);
      }
    }

    /// <summary>
    /// Undoes ProcessSingleObjectConnect for the same control code, releasing the same twelve
    /// parameter numbers for the handle and server in the message. Other control codes are ignored.
    /// </summary>
    private void ProcessSingleObjectDisConnect(SingleObjectDisConnectMsg Msg)
    {
      ushort subscriberHandle = Msg.AudioSubscriberHandle;
      Message.eServerIDs serverId = Msg.SourceServerID;
      Message.eConnectionControlCodes controlCode = Msg.SurfaceControlCode;
      if (controlCode == Message.eConnectionControlCodes.CC_InputChannelTopBottom)
      {
        this.MicGainChangedSV.UnSubscribe(52, subscriberHandle, serverId);
        this.MicGainStereoOffsetChangedSV.UnSubscribe(53, subscriberHandle, serverId);
        this.TrimStereoOffsetChangedSV.UnSubscribe(56, subscriberHandle, serverId);
        this.MicGainRightChangedSV.UnSubscribe(76, subscriberHandle, serverId);
        this.PanLeftRightChangedSV.UnSubscribe(607, subscriberHandle, serverId);
        this.SubPanLeftRightChangedSV.UnSubscribe(610, subscriberHandle, serverId);
        this.PanWidthChangedSV.UnSubscribe(608, subscriberHandle, serverId);
        this.PanRightChannelChangedSV.UnSubscribe(78, subscriberHandle, serverId);
        this.Mix_BalanceChangedSV.UnSubscribe(609, subscriberHandle, serverId);
        this.StereoBalanceChangedSwSV.UnSubscribe(79, subscriberHandle, serverId);
        this.TrimStatusValue.UnSubscribe(55, subscriberHandle, serverId);
        this.TrimStatusRightValue.UnSubscribe(77, subscriberHandle, serverId);
      }
    }

    /// <summary>
    /// Add StateVars to the map so the EntryPoint can parse messages 
    /// </summary>
    /// <param name="MapforSV">the incoming map to merge</param>
    public void addSvToMap(Dictionary<StateVariableIDs.InputChannelCtlSvIds, StateVars> MapforSV)
    {
      MapforSV.Add(StateVariableIDs.InputChannelCtlSvIds.LeftInputStatus, this.InputStatusSV);
      MapforSV.Add(StateVariableIDs.InputChannelCtlSvIds.RightInputStatus, this.RightInputStatusSV);
      MapforSV.Add(StateVariableIDs.InputChannelCtlSvIds.DanDuganSwStatus, this.DanDuganSwSV);
      MapforSV.Add(StateVariableIDs.InputChannelCtlSvIds.ChannelName, this.ChannelNameStatusSV);
      MapforSV.Add(StateVariableIDs.InputChannelCtlSvIds.SafeIndicator, this.SafeIndicatorSv);
      MapforSV.Add(StateVariableIDs.InputChannelCtlSvIds.MicGainChanged, this.MicGainChangedSV);
      MapforSV.Add(StateVariableIDs.InputChannelCtlSvIds.MicGainStatus, this.MicGainStatusSV);
      MapforSV.Add(StateVariableIDs.InputChannelCtlSvIds.InputGainControlModeChanged, this.InputGainControlModeChanged);
      MapforSV.Add(StateVariableIDs.InputChannelCtlSvIds.InputGainControlMode, this.InputGainControlMode);
      MapforSV.Add(StateVariableIDs.InputChannelCtlSvIds.MainInputTypeLeft, this.MainInputTypeLeft);
      MapforSV.Add(StateVariableIDs.InputChannelCtlSvIds.MainInputTypeRight, this.MainInputTypeRight);
      MapforSV.Add(StateVariableIDs.InputChannelCtlSvIds.InputGainControlModeRightChanged, this.InputGainControlModeRightChanged);
      MapforSV.Add(StateVariableIDs.InputChannelCtlSvIds.InputGainControlModeRight, this.InputGainControlModeRight);
      MapforSV.Add(StateVariableIDs.InputChannelCtlSvIds.MicGainStereoOffsetChanged, this.MicGainStereoOffsetChangedSV);
      MapforSV.Add(StateVariableIDs.InputChannelCtlSvIds.MicGainStereoOffsetStatus, this.MicGainStereoOffsetStatusSV);
      MapforSV.Add(StateVariableIDs.InputChannelCtlSvIds.TrimStereoOffsetChanged, this.TrimStereoOffsetChangedSV);
      MapforSV.Add(StateVariableIDs.InputChannelCtlSvIds.TrimStereoOffsetStatus, this.TrimStereoOffsetStatusSV);
      MapforSV.Add(StateVariableIDs.InputChannelCtlSvIds.MicGainRightChanged, this.MicGainRightChangedSV);
      MapforSV.Add(StateVariableIDs.InputChannelCtlSvIds.MicGainRightStatus, this.MicGainRightStatusSV);
      MapforSV.Add(StateVariableIDs.InputChannelCtlSvIds.DelayValStatus, this.DelayStatusSV);
      MapforSV.Add(StateVariableIDs.InputChannelCtlSvIds.FilterSwStatus, this.FilterSwStatusSV);
      MapforSV.Add(StateVariableIDs.InputChannelCtlSvIds.FilterFrequency, this.FilterFrequencySwStatusSV);
      MapforSV.Add(StateVariableIDs.InputChannelCtlSvIds.Gate_InOut, this.Gate_InOutSV);
      MapforSV.Add(StateVariableIDs.InputChannelCtlSvIds.GateState, this.Gate_StateSV);
      MapforSV.Add(StateVariableIDs.InputChannelCtlSvIds.Compressor_InOut, this.Compressor_InOutSV);
      MapforSV.Add(StateVariableIDs.InputChannelCtlSvIds.Compressor_GainReduction, this.Compressor_GainReductionSV);
      MapforSV.Add(StateVariableIDs.InputChannelCtlSvIds.Gate_HoldTime, this.Gate_HoldTimeSV);
      MapforSV.Add(StateVariableIDs.InputChannelCtlSvIds.Gate_ReleaseTime, this.Gate_ReleaseTimeSV);
      MapforSV.Add(StateVariableIDs.InputChannelCtlSvIds.TrimStatus, this.TrimStatusValue);
      MapforSV.Add(StateVariableIDs.InputChannelCtlSvIds.TrimStatusRight, this.TrimStatusRightValue);
      MapforSV.Add(StateVariableIDs.InputChannelCtlSvIds.Mix_Routing_Status, this.Mix_Routing_StatusSV);
      MapforSV.Add(StateVariableIDs.InputChannelCtlSvIds.Mix_StereoBalanceSwChanged, this.StereoBalanceChangedSwSV);
      MapforSV.Add(StateVariableIDs.InputChannelCtlSvIds.Mix_StereoBalanceSwStatus, this.StereoBalanceStatusSwSV);
      MapforSV.Add(StateVariableIDs.InputChannelCtlSvIds.Mix_PanStatus, this.PanLeftRightStatusSV);
      MapforSV.Add(StateVariableIDs.InputChannelCtlSvIds.Mix_PanChanged, this.PanLeftRightChangedSV);
      MapforSV.Add(StateVariableIDs.InputChannelCtlSvIds.Mix_SubPanStatus, this.SubPanLeftRightStatusSV);
      MapforSV.Add(StateVariableIDs.InputChannelCtlSvIds.Mix_SubPanChanged, this.SubPanLeftRightChangedSV);
      MapforSV.Add(StateVariableIDs.InputChannelCtlSvIds.Mix_WidthStatus, this.PanWidthStatusSV);
      MapforSV.Add(StateVariableIDs.InputChannelCtlSvIds.Mix_WidthChanged, this.PanWidthChangedSV);
      MapforSV.Add(StateVariableIDs.InputChannelCtlSvIds.PanToGrpStatus, this.PanToGroupActiveSV);
      MapforSV.Add(StateVariableIDs.InputChannelCtlSvIds.VCA_Status, this.VCAStatusSV);
      MapforSV.Add(StateVariableIDs.InputChannelCtlSvIds.Mute_Status, this.MuteStatusSV);
      MapforSV.Add(StateVariableIDs.InputChannelCtlSvIds.ChannelOpenStatus, this.ChannelOpenStatusSV);
      MapforSV.Add(StateVariableIDs.InputChannelCtlSvIds.Mix_PanRightStatus, this.PanRightChannelStatusSV);
      MapforSV.Add(StateVariableIDs.InputChannelCtlSvIds.Mix_PanRightChanged, this.PanRightChannelChangedSV);
      MapforSV.Add(StateVariableIDs.InputChannelCtlSvIds.Mix_BalanceStatus, this.Mix_BalanceStatusSV);
      MapforSV.Add(StateVariableIDs.InputChannelCtlSvIds.Mix_BalanceChanged, this.Mix_BalanceChangedSV);
      MapforSV.Add(StateVariableIDs.InputChannelCtlSvIds.EQ_BypassStatus, this.EQ_ByPassStatusSV);
      MapforSV.Add(StateVariableIDs.InputChannelCtlSvIds.EQ_FlatStatus, this.EQ_FlatStatusSV);
      MapforSV.Add(StateVariableIDs.InputChannelCtlSvIds.HPF_BypassStatus, this.HPF_ByPassStatusSV);
      MapforSV.Add(StateVariableIDs.InputChannelCtlSvIds.HPF_FreqStatus, this.HPF_FreqStatusSV);
      MapforSV.Add(StateVariableIDs.InputChannelCtlSvIds.LF_BypassStatus, this.LF_ByPassStatusSV);
      MapforSV.Add(StateVariableIDs.InputChannelCtlSvIds.LF_FreqStatus, this.LF_FreqStatusSV);
      MapforSV.Add(StateVariableIDs.InputChannelCtlSvIds.LF_GainStatus, this.LF_GainStatusSV);
      MapforSV.Add(StateVariableIDs.InputChannelCtlSvIds.LF_QStatus, this.LF_QStatusSV);
      MapforSV.Add(StateVariableIDs.InputChannelCtlSvIds.LF_ShelfStatus, this.LF_ShelfStatusSV);
      MapforSV.Add(StateVariableIDs.InputChannelCtlSvIds.LMF_BypassStatus, this.LMF_ByPassStatusSV);
      MapforSV.Add(StateVariableIDs.InputChannelCtlSvIds.LMF_FreqStatus, this.LMF_FreqStatusSV);
      MapforSV.Add(StateVariableIDs.InputChannelCtlSvIds.LMF_GainStatus, this.LMF_GainStatusSV);
      MapforSV.Add(StateVariableIDs.InputChannelCtlSvIds.LMF_QStatus, this.LMF_QStatusSV);
      MapforSV.Add(StateVariableIDs.InputChannelCtlSvIds.HMF_BypassStatus, this.HMF_ByPassStatusSV);
      MapforSV.Add(StateVariableIDs.InputChannelCtlSvIds.HMF_FreqStatus, this.HMF_FreqStatusSV);
      MapforSV.Add(StateVariableIDs.InputChannelCtlSvIds.HMF_GainStatus, this.HMF_GainStatusSV);
      MapforSV.Add(StateVariableIDs.InputChannelCtlSvIds.HMF_QStatus, this.HMF_QStatusSV);
      MapforSV.Add(StateVariableIDs.InputChannelCtlSvIds.HF_BypassStatus, this.HF_ByPassStatusSV);
      MapforSV.Add(StateVariableIDs.InputChannelCtlSvIds.HF_FreqStatus, this.HF_FreqStatusSV);
      MapforSV.Add(StateVariableIDs.InputChannelCtlSvIds.HF_GainStatus, this.HF_GainStatusSV);
      MapforSV.Add(StateVariableIDs.InputChannelCtlSvIds.HF_QStatus, this.HF_QStatusSV);
      MapforSV.Add(StateVariableIDs.InputChannelCtlSvIds.HF_ShelfStatus, this.HF_ShelfStatusSV);
      MapforSV.Add(StateVariableIDs.InputChannelCtlSvIds.LPF_BypassStatus, this.LPF_ByPassStatusSV);
      MapforSV.Add(StateVariableIDs.InputChannelCtlSvIds.LPF_FreqStatus, this.LPF_FreqStatusSV);
      MapforSV.Add(StateVariableIDs.InputChannelCtlSvIds.StereoSwitch, this.StereoSwitchSv);
      MapforSV.Add(StateVariableIDs.InputChannelCtlSvIds.PanSwitch, this.PanSwitchSv);
    }

    /// <summary>
    /// Decoding is left entirely to SurfaceObject. The override adds no behaviour of its own.
    /// </summary>
    public override bool DecodeMessage(Message message, StateVars sv)
    {
      return base.DecodeMessage(message, sv);
    }

    public bool LockStateStereoFlag { get; set; }

    //this function checks if a parameter is an odd or not and returns a bool
    public bool IsOdd(int value)
    {
      if (value == 1)
        return true;
      if (value == 0)
        return false;
      return value % 2 != 0;
    }

    public bool InputChannelStereoMode
    {
      get
      {
        return this.inputChannelStereoMode;
      }

      set
      {
        this.inputChannelStereoMode = value;
      }
    }

    /// <summary>
    /// DataMsg decodes the value, runs any switch handler, then queues the UI.
    /// DataFloatMsg decodes and queues the UI without the handler. Any exception is
    /// logged and swallowed, and the method always returns 0.
    /// </summary>
    public override ushort EntryPointMessage(Message message)
    {
      // Everything below runs on the caller's thread. Only the final UI update is handed to the
      // control's dispatcher.
      try
      {
        switch (message.MessageType)
        {
          case Message.eMsgType.DataMsg:
            {
              // Casting a ushort to the enum never fails. An ID with no map entry gives a null
              // state variable and a null handler, and finds no control.
              ushort SvNum = message.SvParamID;
              StateVars sv;
              this.SvMap.TryGetValue((StateVariableIDs.InputChannelCtlSvIds)SvNum, out sv);
              this.DecodeMessage(message, sv);
              CommandHandler handler;
              // The handler runs after decoding, so UpdateStereoSwitch and UpdatePanSwitch see the
              // value just received. It also runs before the UI update is queued.
              this.SvFunctionMap.TryGetValue((StateVariableIDs.InputChannelCtlSvIds)SvNum, out handler);
              if (handler != null)
              {
                handler((StateVariableIDs.InputChannelCtlSvIds)SvNum);
              }
              object t;
              this.WindObjMap.TryGetValue((StateVariableIDs.InputChannelCtlSvIds)SvNum, out t);
              // Casting a missing entry gives null and skips the UI update. An entry of another
              // type throws InvalidCastException, which the catch below logs.
              var v = (UserControl)t;
              var u = this.ObjType;
              // BeginInvoke returns at once. UpdateIpCtrl reads the state-variable fields when the
              // dispatcher runs it, so it may show a newer value than this message carried. Its
              // exceptions are not caught by this try block.
              if (v != null)
                v.Dispatcher.BeginInvoke(
                  new UpdateIpChControllerStatus(this.UpdateIpCtrl), v, (int)u, (StateVariableIDs.InputChannelCtlSvIds)SvNum);
            }

            break;

          case Message.eMsgType.DataFloatMsg:
            {
              ushort SvNum = message.SvParamID;
              StateVars sv;
              this.SvMap.TryGetValue((StateVariableIDs.InputChannelCtlSvIds)SvNum, out sv);
              this.DecodeMessage(message, sv);
              object t;
              this.WindObjMap.TryGetValue((StateVariableIDs.InputChannelCtlSvIds)SvNum, out t);
              var v = (UserControl)t;
              var u = this.ObjType;
              if (v != null)
                v.Dispatcher.BeginInvoke(
                  new UpdateIpChControllerStatus(this.UpdateIpCtrl), v, (int)u, (StateVariableIDs.InputChannelCtlSvIds)SvNum);
            }

            break;

          // A layer's whole-strip link (or its removal), as the input fader's controller takes it.
          case Message.eMsgType.SingleObjectConnect:
            // A connect or disconnect message is expected to be of the matching subclass. Any
            // other object makes the cast throw, and the catch logs it.
            this.ProcessSingleObjectConnect((SingleObjectConnectMsg)message);
            break;
          case Message.eMsgType.SingleObjectDisConnect:
            this.ProcessSingleObjectDisConnect((SingleObjectDisConnectMsg)message);
            break;

          // Hardware descriptor messages are dropped here, without reaching the base class.
          case Message.eMsgType.AMS_HW_DESCRIPTOR:
            break;
          default:
            {
              // The base return value is discarded, and this method returns 0 whatever happens.
              base.EntryPointMessage(message); // let base object handle the rest
            }

            break;
        }
      }
      catch (Exception e)
      {
        // The same log line is written for any exception, including failed casts and failures in
        // handlers or encoder calls, not only a missing state variable.
        Logger.Write(string.Format("Can't find SV in this InputChannelCtrl object {0}", this.Name),
          ClassSettings.Default.ProcessName);
        Logger.Write(e, ClassSettings.Default.ProcessName);
      }

      return 0;
    }

    /// <summary>
    /// Same steps as EntryPointMessage (nothing calls it).
    /// AMS_HW_DESCRIPTOR falls through to the base class.
    /// </summary>
    public ushort EntryPointMessageCustom(Message message)
    {
      // This differs from EntryPointMessage only in that it has no separate AMS_HW_DESCRIPTOR
      // case.
      try
      {
        switch (message.MessageType)
        {
          case Message.eMsgType.DataMsg:
            {
              ushort SvNum = message.SvParamID;
              StateVars sv;
              this.SvMap.TryGetValue((StateVariableIDs.InputChannelCtlSvIds)SvNum, out sv);
              this.DecodeMessage(message, sv);
              CommandHandler handler;
              this.SvFunctionMap.TryGetValue((StateVariableIDs.InputChannelCtlSvIds)SvNum, out handler);
              if (handler != null)
              {
                handler((StateVariableIDs.InputChannelCtlSvIds)SvNum);
              }

              object t;
              this.WindObjMap.TryGetValue((StateVariableIDs.InputChannelCtlSvIds)SvNum, out t);
              var v = (UserControl)t;
              var u = this.ObjType;
              if (v != null)
                v.Dispatcher.BeginInvoke(
                  new UpdateIpChControllerStatus(this.UpdateIpCtrl), v, (int)u, (StateVariableIDs.InputChannelCtlSvIds)SvNum);
            }

            break;

          case Message.eMsgType.DataFloatMsg:
            {
              ushort SvNum = message.SvParamID;
              StateVars sv;
              this.SvMap.TryGetValue((StateVariableIDs.InputChannelCtlSvIds)SvNum, out sv);
              this.DecodeMessage(message, sv);
              object t;
              this.WindObjMap.TryGetValue((StateVariableIDs.InputChannelCtlSvIds)SvNum, out t);
              var v = (UserControl)t;
              var u = this.ObjType;
              if (v != null)
                v.Dispatcher.BeginInvoke(
                  new UpdateIpChControllerStatus(this.UpdateIpCtrl), v, (int)u, (StateVariableIDs.InputChannelCtlSvIds)SvNum);
            }

            break;
          default:
            {
              base.EntryPointMessage(message); // let base object handle the rest
            }

            break;
        }
      }
      catch (Exception e)
      {
        Logger.Write(string.Format("Can't find SV in this InputChannelCtrl object {0}", this.Name),
          ClassSettings.Default.ProcessName);
        Logger.Write(e, ClassSettings.Default.ProcessName);
      }

      return 0;
    }

    /// <summary>
    /// Returns null for an ID that addSvToMap did not register.
    /// </summary>
    public override StateVars getSV(ushort SvNumber)
    {
      StateVars sv;
      this.SvMap.TryGetValue((StateVariableIDs.InputChannelCtlSvIds)SvNumber, out sv);
      return sv;
    }

    /* *****************************************************************
     *  This function updates the mic gain widgets
     *******************************************************************/
    public void UpdateStereoSwitch(StateVariableIDs.InputChannelCtlSvIds SwID)
    {
      // The switch is acted on only in stereo mode, so in mono neither StereoSwitchSv nor the
      // encoder assignment changes.
      if (this.InputChannelStereoMode == false)
      {
        return;
      }

      // The active-bar index is drawn on whatever control is registered for MicGainRightStatus. If
      // there is none, the bar is skipped but the encoder is still assigned.
      object t;
      this.WindObjMap.TryGetValue(StateVariableIDs.InputChannelCtlSvIds.MicGainRightStatus, out t);
      var v = (UserControl)t;

      // These defaults are overwritten in every EncoderStates case. gainAssign becomes false only
      // where a trim parameter (55 or 77) is chosen.
      ushort newGainParamId = 53;
      bool gainAssign = true;

      // handle right side
      if (this.GainModeLeft == 2)
      {
        // The switch only steps on when exactly one side has mode 2. If both sides have it, or
        // neither does while left is not 0, Data keeps its value. Stepping past Down wraps to
        // Lock below.
        if (this.GainModeRight != 2)
          this.StereoSwitchSv.Data++;
      }
      else if (this.GainModeLeft == 0)
      {
        // A left gain mode of 0 pins the switch to LockState, whatever value was decoded.
        this.StereoSwitchSv.Data = 0;
      }
      else
      {
        if (this.GainModeRight == 2)
          this.StereoSwitchSv.Data++;
      }

      // This wraps the switch after DownState. For example, Data 2 stepped to 3 becomes 0, which
      // selects LockState.
      if (this.StereoSwitchSv.Data > (byte)EncoderStates.DownState)
        this.StereoSwitchSv.Data = 0;

      // Example: with GainModeLeft 2, GainModeRight 1 and a decoded Data of 0, the switch steps to
      // 1. That is UpState, so bar 1 is shown and parameter 52 is assigned with gainAssign true.
      switch ((EncoderStates)this.StereoSwitchSv.Data)
      {
        case EncoderStates.UpState:
          if (v != null)
          {
            v.Dispatcher.BeginInvoke(new UpdateIpChActiveBarIndex(this.UpdateIpChannelActiveBarIndex), v, (int)1, StateVariableIDs.InputChannelCtlSvIds.MicGainRightStatus);
          }

          // In UpState the left side is assigned: parameter 52 when GainModeLeft is 2, otherwise
          // parameter 55 with gainAssign false.
          if (this.GainModeLeft == 2)
            newGainParamId = 52;
          else
          {
            newGainParamId = 55;
            gainAssign = false;
          }
          break;
        case EncoderStates.DownState:
          if (v != null)
          {
            v.Dispatcher.BeginInvoke(new UpdateIpChActiveBarIndex(this.UpdateIpChannelActiveBarIndex), v, (int)2, StateVariableIDs.InputChannelCtlSvIds.MicGainRightStatus);
          }

          // In DownState the right side is assigned: parameter 76 when GainModeRight is 2,
          // otherwise parameter 77 with gainAssign false.
          if (this.GainModeRight == 2)
            newGainParamId = 76;
          else
          {
            newGainParamId = 77;
            gainAssign = false;
          }
          break;
        case EncoderStates.LockState:
          // In LockState the pair of modes decides the parameter. Both 0 gives 650. With left 0,
          // the right side alone gives 76 or 77. With right 0, the left side alone gives 52 or 55.
          // With neither 0, left mode 2 gives 53 and anything else gives 56.
          if (this.GainModeLeft == 0)
          {
            if (this.GainModeRight == 0)
              newGainParamId = 650;
            else
            {
              if (this.GainModeRight == 2)
                newGainParamId = 76;
              else
              {
                newGainParamId = 77;
                gainAssign = false;
              }
            }
          }
          else
          {
            if (this.GainModeRight == 0)
            {
              if (this.GainModeLeft == 2)
                newGainParamId = 52;
              else
              {
                newGainParamId = 55;
                gainAssign = false;
              }
            }
            else
            {
              if (this.GainModeLeft == 2)
                newGainParamId = 53;
              else
                newGainParamId = 56;
            }
          }

          // LockState shows bar 3, after the parameter is chosen.
          if (v != null)
          {
            v.Dispatcher.BeginInvoke(new UpdateIpChActiveBarIndex(this.UpdateIpChannelActiveBarIndex), v, (int)3, StateVariableIDs.InputChannelCtlSvIds.MicGainRightStatus);
          }

          break;
      }

      // The chosen parameter and flag go to the mic-gain encoders together with the strip index
      // and custom-strip details.
      if (this.FromEncoder == true)
      {
        ((Etype_MainSurface.MainSurfaceDm)this.MyDeviceManager).MicGainEncoders.UpdateAssignmentSetMicGainSwitch(
          this.IpObjIndex, newGainParamId, bool.Parse(gainAssign.ToString()), this.IsCustomCtrl, this.CustomStripLoc);
      }
      else
      {
        // Re-arms the gate, so only one switch change after FromEncoder is cleared skips the
        // encoder update.
        this.FromEncoder = true;
      }
    }

    /// <summary>
    /// Starts from parameter 650 with PanControl. That is assigned whenever no routing rule below
    /// matches, and also in the stereo routing 11 or 12 path when PanSwitchSv.Data is outside 0 to
    /// 2.
    /// </summary>
    public void UpdatePanSwitch(StateVariableIDs.InputChannelCtlSvIds SwID)
    {
      ushort newPanParamId = 650;
      var panarg = EncoderCtrlObj.PanSwitchStates.PanControl;

      // handle right side
      if (this.InputChannelStereoMode == true)
      {
        // In stereo with routing 11 or 12, the pan switch chooses among 612, 607 and 610. The
        // bottom control's display mode is set to 2, 0 or 1 to match. Unlike the stereo switch,
        // the pan switch value is not wrapped here.
        if ((this.Mix_Routing_StatusSV.Data == 11) || (this.Mix_Routing_StatusSV.Data == 12))
        {
          switch ((EncoderStates)this.PanSwitchSv.Data)
          {
            case EncoderStates.LockState:
              newPanParamId = 612;
              // Dispatcher.Invoke blocks this thread until the UI thread has run the display
              // change. A null CurrentBottomGuiObj throws here, which EntryPointMessage logs.
              this.CurrentBottomGuiObj.Dispatcher.Invoke(() => { this.CurrentBottomGuiObj.Setup_LR_LR_Display(2); });
              break;
            case EncoderStates.UpState:
              newPanParamId = 607;
              this.CurrentBottomGuiObj.Dispatcher.Invoke(() => { this.CurrentBottomGuiObj.Setup_LR_LR_Display(0); });
              break;
            case EncoderStates.DownState:
              newPanParamId = 610;
              this.CurrentBottomGuiObj.Dispatcher.Invoke(() => { this.CurrentBottomGuiObj.Setup_LR_LR_Display(1); });
              break;
          }
        }
        else if ((this.Mix_Routing_StatusSV.Data == 10) || (this.Mix_Routing_StatusSV.Data == 8)
                 || (this.Mix_Routing_StatusSV.Data == 9))
        {
          // Stereo routing 8, 9 or 10 always assigns 609, whatever the switch state.
          newPanParamId = 609;
        }
      }
      else if (this.Mix_Routing_StatusSV.Data == 10)
      {
        // In mono with routing 10, LockState assigns 607 and UpState assigns 608 as width control.
        // DownState keeps the default 650.
        switch ((EncoderStates)this.PanSwitchSv.Data)
        {
          case EncoderStates.LockState:
            newPanParamId = 607;
            break;
          case EncoderStates.UpState:
            newPanParamId = 608;
            panarg = EncoderCtrlObj.PanSwitchStates.WidthControl;
            break;
        }
      }
      else if ((this.Mix_Routing_StatusSV.Data == 8) || (this.Mix_Routing_StatusSV.Data == 9) || (this.PanToGroupActiveSV.Data == 1))
      {
        // In mono, routing 8 or 9 or an active pan-to-group value of 1 assigns 607.
        newPanParamId = 607;
      }

      // The one-shot gate works the same way as FromEncoder in UpdateStereoSwitch. Every
      // assignment passes false as the third argument.
      if (this.FromPanEncoder == true)
      {
        ((Etype_MainSurface.MainSurfaceDm)this.MyDeviceManager).PanEncoders.UpdateAssignmentSetPan(this.IpObjIndex, newPanParamId, false, panarg, this.IsCustomCtrl, this.CustomStripLoc);
      }
      else
      {
        // Re-arms the gate, so only one pan switch change after FromPanEncoder is cleared skips
        // the encoder update.
        this.FromPanEncoder = true;
      }
    }

    /// <summary>
    /// Hardware events are not handled by this object; the override does nothing.
    /// </summary>
    public override void HardwareEvent(byte[] DataBlock, HardwareEventIds locHardwareID)
    {
    }

    /// <summary>
    /// updateInputMeters  Method
    /// </summary>
    /// <param name="LeftMeter">
    /// A ushort - indicates the new left input meter value
    /// </param>
    /// <param name="RightMeter">
    /// A ushort - indicates the new right input meter value
    /// </param>
    /// <param name="LeftCompMeter">
    /// A ushort - indicates the new left Compressor GR value
    /// </param>
    /// <param name="RightCompMeter">
    /// A ushort - indicates the new right Compressor GR value
    /// </param>
    /// <param name="LeftGateMeter">
    /// A ushort - indicates the new left Gate State
    /// </param>
    /// <param name="RightGateMeter">
    /// A ushort - indicates the new right Gate State
    /// </param>
    /// <param name="isStereo">
    /// A bool - indicates if the channel is in stereo mode
    /// </param>
    public void updateMeters(ushort LeftMeter, ushort RightMeter, ushort LeftCompMeter, ushort RightCompMeter, ushort LeftGateMeter, ushort RightGateMeter, ushort LeftInsertMeter, ushort RightInsertMeter, bool isStereo)
    {
      // Each peak follows the same rule. A reading at or above the held peak replaces it, and a
      // lower reading makes the peak fall by one per call without going below zero. For example, a
      // peak of 120 with readings of 100 shows 119, then 118, and so on.
      if (LeftMeter >= this.CurrentLeftPeak)
      {
        this.CurrentLeftPeak = LeftMeter;
      }
      else if (this.CurrentLeftPeak != 0)
      {
        this.CurrentLeftPeak--;
      }

      // inserts
      if (LeftInsertMeter >= this.CurrentLeftInsertPeak)
      {
        this.CurrentLeftInsertPeak = LeftInsertMeter;
      }
      else if (this.CurrentLeftInsertPeak != 0)
      {
        this.CurrentLeftInsertPeak--;
      }

      if (RightInsertMeter >= this.CurrentRightInsertPeak)
      {
        this.CurrentRightInsertPeak = RightInsertMeter;
      }
      else if (this.CurrentRightInsertPeak != 0)
      {
        this.CurrentRightInsertPeak--;
      }

      if (RightMeter >= this.CurrentRightPeak)
      {
        this.CurrentRightPeak = RightMeter;
      }
      else if (this.CurrentRightPeak != 0)
      {
        this.CurrentRightPeak--;
      }

      // While no bottom control is known, this call only resolves the controls and returns without
      // drawing. The peaks have still been updated above. On a miss, TryGetValue writes null into
      // windObj, and a wrong entry type throws InvalidCastException, which this method does not
      // catch.
      if (this.CurrentBottomGuiObj == null)
      {
        this.WindObjMap.TryGetValue(StateVariableIDs.InputChannelCtlSvIds.MeterLeft, out this.windObj);
        this.CurrentBottomGuiObj = (Etype_MainSurface.BottomControls)this.windObj;
        this.WindObjMap.TryGetValue(StateVariableIDs.InputChannelCtlSvIds.Compressor_GainReduction, out this.windObj);
        this.CurrentTopGuiObj = (Etype_MainSurface.TopControls)this.windObj;
        this.WindObjMap.TryGetValue(StateVariableIDs.InputChannelCtlSvIds.GateState, out this.windObj);
        // The GateState entry overwrites the Compressor_GainReduction one. CurrentTopGuiObj
        // therefore ends as the GateState control, or null when that entry is missing.
        this.CurrentTopGuiObj = (Etype_MainSurface.TopControls)this.windObj;
        return;
      }

      // Only bits 16, 128 and 512 are kept, so changes in other status bits never reset the peaks.
      this.newmeter = this.InputStatusSV.Data & 656u;

      // When the watched bits change, all four peaks jump to 206 if none of the bits is set, or
      // 211 if any is set. They then track readings again from the next call. The reset values are
      // the ones drawn on this call.
      if (this.SavedData != this.newmeter)
      {
        if (((this.InputStatusSV.Data & 16u) != 16u)
         && ((this.InputStatusSV.Data & 512u) != 512u)
         && ((this.InputStatusSV.Data & 128u) != 128u))
        {
          this.CurrentLeftInsertPeak = 206;
          this.CurrentRightInsertPeak = 206;
          this.CurrentLeftPeak = 206;
          this.CurrentRightPeak = 206;
        }
        else
        {
          this.CurrentLeftInsertPeak = 211;
          this.CurrentRightInsertPeak = 211;
          this.CurrentLeftPeak = 211;
          this.CurrentRightPeak = 211;
        }
      }

      // Saved on every call, so a reset happens once per change and not once per call.
      this.SavedData = this.newmeter;
      // Each raw peak goes through Galritra.Meters.getmeterLookup before drawing. The compressor
      // and gate readings are passed through unconverted. The top control is passed for both C and
      // G, and both dynamics indications are drawn through C.
      UpdateAllChannelMeters(this.CurrentBottomGuiObj, this.CurrentTopGuiObj, this.CurrentTopGuiObj, Galritra.Meters.getmeterLookup(CurrentLeftPeak), Galritra.Meters.getmeterLookup(CurrentRightPeak), Galritra.Meters.getmeterLookup(CurrentLeftInsertPeak), Galritra.Meters.getmeterLookup(CurrentRightInsertPeak), LeftCompMeter, RightCompMeter, LeftGateMeter, RightGateMeter, isStereo);
    }

    /// <summary>
    /// Runs on the control's dispatcher when UpdateAllChannelMeters is called from another thread.
    /// </summary>
    private void UpdateLeftMeterUI(Etype_MainSurface.BottomControls obj, ushort Value)
    {
      obj.LeftRightCtrl.LMeterValue = Value;
    }

    private void UpdateRightMeterUI(Etype_MainSurface.BottomControls obj, ushort Value)
    {
      obj.LeftRightCtrl.RMeterValue = Value;
    }

    /// <summary>
    /// Queued through BeginInvoke for the compressor reading. It writes through obj itself, while
    /// the direct path in UpdateAllChannelMeters goes through obj.topctrl.
    /// </summary>
    private void UpdateCompMeterUI(Etype_MainSurface.TopControls obj, ushort Value)
    {
      obj.TopControls_DynamicsControl.Compressor_GainReduction_Value = Value;
    }

    private void UpdateGateMeterUI(Etype_MainSurface.TopControls obj, ushort Value)
    {
      obj.TopControls_DynamicsControl.Gate_GateState_Value = Value;
    }

    /// <summary>
    /// This signature matches UpdateAllChannelMeters.
    /// </summary>
    private delegate void UpdateAllChannelMetersStatus(System.Windows.Controls.UserControl M, System.Windows.Controls.UserControl C, System.Windows.Controls.UserControl G, ushort LeftMeter, ushort RightMeter, ushort LeftInsertMeter, ushort RightInsertMeter, ushort LeftCompMeter, ushort RightCompMeter, ushort LeftGateMeter, ushort RightGateMeter, bool isStereo);

    /// <summary>
    /// Signature used to queue UpdateIpChannelActiveBarIndex from UpdateStereoSwitch.
    /// </summary>
    private delegate void UpdateIpChActiveBarIndex(System.Windows.Controls.UserControl r, int activebarindex, StateVariableIDs.InputChannelCtlSvIds SvID);

    /// <summary>
    /// Signature used to queue UpdateIpCtrl from the entry points. The objtype argument carries
    /// ObjType as an int.
    /// </summary>
    private delegate void UpdateIpChControllerStatus(System.Windows.Controls.UserControl r, int objtype, StateVariableIDs.InputChannelCtlSvIds SvID);

    // deligate function for the meters 
    private delegate void UpdateUIMeterDelegate(Etype_MainSurface.BottomControls obj, ushort Value);

    // deligate function for the comp/gate
    private delegate void UpdateUIDynMeterDelegate(Etype_MainSurface.TopControls obj, ushort Value);

    // this function updates the meter.. it is generic
    private void UpdateAllChannelMeters(System.Windows.Controls.UserControl M, System.Windows.Controls.UserControl C, System.Windows.Controls.UserControl G, ushort LeftMeter, ushort RightMeter, ushort LeftInsertMeter, ushort RightInsertMeter, ushort LeftCompMeter, ushort RightCompMeter, ushort LeftGateMeter, ushort RightGateMeter, bool isStereo)
    {
      // The left meter shows the insert reading when any of bits 16, 512 or 128 is set in
      // InputStatusSV, and the main reading otherwise. Either way it is drawn only when the value
      // differs from the last one drawn from that source.
      if (((this.InputStatusSV.Data & 16u) == 16u)
         || ((this.InputStatusSV.Data & 512u) == 512u)
         || ((this.InputStatusSV.Data & 128u) == 128u))
      {
        // Check to see if values have changed
        if (this.oldLeftInsert != LeftInsertMeter)
        {
          // Memorize it
          this.oldLeftInsert = LeftInsertMeter;
          // The old value is recorded before the draw is queued, so a queued draw that has not yet
          // run still counts as drawn.
          if (((System.Windows.Threading.DispatcherObject)((Etype_MainSurface.BottomControls)M).LeftRightCtrl).Dispatcher.CheckAccess())
          {
            // If we have access to the control's dispatcher, then update the UI
            ((Etype_MainSurface.BottomControls)M).LeftRightCtrl.LMeterValue = LeftInsertMeter;
          }
          else
          {
            // If we DO NOT have access to the controls's dispatcher, then
            // use an asynchronous method (i.e. BeginInvoke) to update the UI
            ((System.Windows.Threading.DispatcherObject)((Etype_MainSurface.BottomControls)M).LeftRightCtrl).Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, 
              new UpdateUIMeterDelegate(this.UpdateLeftMeterUI), (Etype_MainSurface.BottomControls)M, new object[1] { LeftInsertMeter });
          }
        }
      }
      else
      {
        // Check to see if values have changed
        if (this.oldLeftMain != LeftMeter)
        {
          // Memorize it
          this.oldLeftMain = LeftMeter;
          if (((System.Windows.Threading.DispatcherObject)((Etype_MainSurface.BottomControls)M).LeftRightCtrl).Dispatcher.CheckAccess())
          {
            // If we have access to the control's dispatcher, then update the UI
            ((Etype_MainSurface.BottomControls)M).LeftRightCtrl.LMeterValue = LeftMeter;
          }
          else
          {
            // If we DO NOT have access to the controls's dispatcher, then
            // use an asynchronous method (i.e. BeginInvoke) to update the UI
            ((System.Windows.Threading.DispatcherObject)((Etype_MainSurface.BottomControls)M).LeftRightCtrl).Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, 
              new UpdateUIMeterDelegate(this.UpdateLeftMeterUI), (Etype_MainSurface.BottomControls)M, new object[1] { LeftMeter });
          }
        }
      }

      // The right meter is drawn only for stereo. In mono it keeps whatever it last showed, and
      // its old values are left alone.
      if (isStereo)
      {
        if (((this.RightInputStatusSV.Data & 16u) == 16u)
         || ((this.RightInputStatusSV.Data & 512u) == 512u)
         || ((this.RightInputStatusSV.Data & 128u) == 128u))
        {
          // Check to see if values have changed
          if (this.oldRightInsert != RightInsertMeter)
          {
            // Memorize it
            this.oldRightInsert = RightInsertMeter;
            if (((System.Windows.Threading.DispatcherObject)((Etype_MainSurface.BottomControls)M).LeftRightCtrl).Dispatcher.CheckAccess())
            {
              // If we have access to the control's dispatcher, then update the UI
              ((Etype_MainSurface.BottomControls)M).LeftRightCtrl.RMeterValue = RightInsertMeter;
            }
            else
            {
              // If we DO NOT have access to the controls's dispatcher, then
              // use an asynchronous method (i.e. BeginInvoke) to update the UI
              ((System.Windows.Threading.DispatcherObject)((Etype_MainSurface.BottomControls)M).LeftRightCtrl).Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, 
                new UpdateUIMeterDelegate(this.UpdateRightMeterUI), (Etype_MainSurface.BottomControls)M, new object[1] { RightInsertMeter });
            }
          }
        }
        else
        {
          // Check to see if values have changed
          if (this.oldRightMain != RightMeter)
          {
            // Memorize it
            this.oldRightMain = RightMeter;
            if (((System.Windows.Threading.DispatcherObject)((Etype_MainSurface.BottomControls)M).LeftRightCtrl).Dispatcher.CheckAccess())
            {
              // If we have access to the control's dispatcher, then update the UI
              ((Etype_MainSurface.BottomControls)M).LeftRightCtrl.RMeterValue = RightMeter;
            }
            else
            {
              // If we DO NOT have access to the controls's dispatcher, then
              // use an asynchronous method (i.e. BeginInvoke) to update the UI
              ((System.Windows.Threading.DispatcherObject)((Etype_MainSurface.BottomControls)M).LeftRightCtrl).Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, 
                new UpdateUIMeterDelegate(this.UpdateRightMeterUI), (Etype_MainSurface.BottomControls)M, new object[1] { RightMeter });
            }
          }
        }
      }

      // Comp Meter
      // Since Comp and Gate share on meter we use the following to test between the two
      // and find which one is using the meter display
      ushort FinalValue = 0;
      // The compressor indication is redrawn on every call while the compressor is in, with no
      // old-value check.
      if (this.Compressor_InOutSV.Data == 1)
      {
        // The larger of the two sides is drawn only when both are 90 or less. If either is above
        // 90, FinalValue stays 0. For example, left 40 and right 95 draw 0, while left 30 and
        // right 50 draw 50.
        if ((RightCompMeter <= 90) && (LeftCompMeter <= 90))
        {
          if (RightCompMeter > LeftCompMeter)
          {
            FinalValue = RightCompMeter;
          }
          else
          {
            FinalValue = LeftCompMeter;
          }
        }

        // FinalValue never exceeds 90 at this point, so the compressor indication is drawn on
        // every call while the compressor is in.
        if (FinalValue <= 90)
        {
          if (((System.Windows.Threading.DispatcherObject)((Etype_MainSurface.TopControls)C).topctrl).Dispatcher.CheckAccess())
          {
            ((Etype_MainSurface.TopControls)C).topctrl.TopControls_DynamicsControl.Compressor_GainReduction_Value = FinalValue;
          }
          else
          {
            ((System.Windows.Threading.DispatcherObject)((Etype_MainSurface.TopControls)C).topctrl).Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal,
                new UpdateUIDynMeterDelegate(this.UpdateCompMeterUI), (Etype_MainSurface.TopControls)C, new object[1] { FinalValue });
          }
        }
      }

      // Gate Meter
      byte GateByte = 0;

      // calc the Hold + Release times in meter cycles
      int NoiseGateHoldTimeCycles = (int)(this.Gate_HoldTimeSV.Data / 40f);
      // Cycles are whole meter calls. A time under 40 gives 0, so a hold started with 0 cycles
      // ends on the very next call, because 0 - 1 is 0 or less.
      int NoiseGateReleaseTimeCycles = (int)(this.Gate_ReleaseTimeSV.Data / 40f);

      // convert to signed
      sbyte NoiseGateLevel_S = (sbyte)LeftGateMeter;

      // The gate logic runs only when Gate_InOutSV.Data is 1. While the gate is out, nothing is
      // drawn, the counters stand still and NoiseGateLevel is not updated. Only the left gate
      // reading is used; in the default unchecked context its low byte is taken as signed, so 200
      // becomes -56.
      if (this.Gate_InOutSV.Data == 1)
      {
        // While holding, bits 4 and 2 are set and the count falls by one each call. When it
        // reaches 0 or less, hold ends and release starts with the release cycle count, and
        // release starts counting down on this same call.
        if (this.NoiseGateHold == true)
        {
          this.NoiseGateHoldCount--;
          // Example: with a hold of 120, which is 3 cycles, the calls after hold starts leave
          // counts of 2, 1 and 0. On the third of these calls, release begins.
          if (this.NoiseGateHoldCount <= 0)
          {
            this.NoiseGateHold = false;
            this.NoiseGateRelease = true;
            this.NoiseGateReleaseCount = NoiseGateReleaseTimeCycles;
          }

          // The bits are OR-ed into a byte that starts at 0 on each call, so the value drawn
          // depends only on this call's state.
          GateByte = (byte)(GateByte | 4);
          GateByte = (byte)(GateByte | 2);
        }
        else
        {
          GateByte = (byte)(GateByte & 0xFB); // 11111011
        }

        if (this.NoiseGateRelease == true)
        {
          this.NoiseGateReleaseCount--;
          if (this.NoiseGateReleaseCount <= 0)
          {
            this.NoiseGateRelease = false;
          }

          GateByte = (byte)(GateByte | 8);
          GateByte = (byte)(GateByte | 2);
        }
        else
        {
          GateByte = (byte)(GateByte & 0xF7); // 11110111
        }

        // When neither hold nor release is active, the previous reading decides. A negative
        // previous reading gives bit 1. Otherwise the byte gets bit 2, and a negative new reading
        // starts a release that sets bit 8 at once.
        if ((this.NoiseGateHold == false) && (this.NoiseGateRelease == false))
        {
          if (this.NoiseGateLevel < 0)
          {
            GateByte = (byte)(GateByte & 0xFC); // 11111100
            GateByte = (byte)(GateByte | 1);
          }
          else
          {
            GateByte = (byte)(GateByte & 0xFC); // 11111100
            GateByte = (byte)(GateByte | 2);
            // Release is started here, after the release block above has run, so its count first
            // falls on the next call.
            if (NoiseGateLevel_S < 0)
            {
              this.NoiseGateRelease = true;
              this.NoiseGateReleaseCount = NoiseGateReleaseTimeCycles;
              GateByte = (byte)(GateByte | 8);
            }
          }
        }

        // A rise from a negative reading to zero or above starts a fresh hold. This cancels any
        // release and uses the full hold count. For example, a previous reading of -5 and a new
        // one of 10 start a hold of 3 cycles when the hold time is 120.
        if ((this.NoiseGateLevel < 0) && (NoiseGateLevel_S >= 0))
        {
          this.NoiseGateHold = true;
          this.NoiseGateRelease = false;
          this.NoiseGateHoldCount = NoiseGateHoldTimeCycles;
        }

        // Two zero readings in a row cancel a release, while leaving the bits already set in this
        // call's byte unchanged.
        if ((NoiseGateLevel_S == 0) && (this.NoiseGateLevel == 0))
        {
          this.NoiseGateRelease = false;
        }

        // The new reading becomes the previous one for the next call. Then the gate byte is drawn,
        // directly or through BeginInvoke, on every call while the gate is in.
        this.NoiseGateLevel = NoiseGateLevel_S;
        if (((System.Windows.Threading.DispatcherObject)((Etype_MainSurface.TopControls)C).topctrl).Dispatcher.CheckAccess())
        {
          ((Etype_MainSurface.TopControls)C).topctrl.TopControls_DynamicsControl.Gate_GateState_Value = GateByte;
        }
        else
        {
          ((System.Windows.Threading.DispatcherObject)((Etype_MainSurface.TopControls)C).topctrl).Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, 
            new UpdateUIDynMeterDelegate(this.UpdateGateMeterUI), (Etype_MainSurface.TopControls)C, new object[1] { GateByte });
        }
      }
    }

    /// <summary>
    /// Both known IDs set the same active-bar property on the TopControls. For any other ID nothing
    /// happens.
    /// </summary>
    private void UpdateIpChannelActiveBarIndex(UserControl r, int activebarindex, StateVariableIDs.InputChannelCtlSvIds SvID)
    {
      switch (SvID)
      {
        case StateVariableIDs.InputChannelCtlSvIds.MicGainStatus:
          ((Etype_MainSurface.TopControls)r).TopControls_InputGainControl.ActiveBar_Value = activebarindex;
          break;
        case StateVariableIDs.InputChannelCtlSvIds.MicGainRightStatus:
          ((Etype_MainSurface.TopControls)r).TopControls_InputGainControl.ActiveBar_Value = activebarindex;
          break;
      }
    }

    /* ***************************************************************
     * On Entry Point this functions updates the UI elements
     * ***************************************************************/
    private void UpdateIpCtrl(UserControl r, int objtype, StateVariableIDs.InputChannelCtlSvIds SvID)
    {
      // This runs on the control's dispatcher after EntryPointMessage queued it. Each case casts r
      // to the control type that shows that ID, so WindObjMap must register a TopControls or
      // BottomControls to match. IDs without a case are ignored.
      switch (SvID)
      {
        case StateVariableIDs.InputChannelCtlSvIds.ChannelName:
          {
            var bottom = (Etype_MainSurface.BottomControls)r;
            bottom.StripeChannelName.TextValue_Value = this.ChannelNameStatusSV.Data;
            // ChannelMode values 0, 1, 2 and 4 pick the name colours from the control's resources.
            // FindResource throws if a key is missing. Only mode 2 puts the pan/meter control into
            // stereo. Any other mode changes only the name text.
            if (bottom.ChannelMode == 0)
            {
              bottom.StripeChannelName.Background = (SolidColorBrush)bottom.FindResource("MonoChannelColorResource");
              bottom.StripeChannelName.Foreground = (SolidColorBrush)bottom.FindResource("MonoChannelColorResourceFG");
              bottom.LeftRightCtrl.StereoChannelModeValue = false;
            }
            else if (bottom.ChannelMode == 1)
            {
              bottom.StripeChannelName.Background = (SolidColorBrush)bottom.FindResource("LinkedChannelColorResource");
              bottom.StripeChannelName.Foreground = Brushes.Black;
              bottom.LeftRightCtrl.StereoChannelModeValue = false;
            }
            else if (bottom.ChannelMode == 2)
            {
              bottom.StripeChannelName.Background = (SolidColorBrush)bottom.FindResource("StereoChannelColorResource");
              bottom.StripeChannelName.Foreground = (SolidColorBrush)bottom.FindResource("StereoChannelColorResourceFG");
              bottom.LeftRightCtrl.StereoChannelModeValue = true;
            }
            else if (bottom.ChannelMode == 4)
            {
              bottom.StripeChannelName.Background = (SolidColorBrush)bottom.FindResource("TalkBackChannelColorResource");
              bottom.StripeChannelName.Foreground = (SolidColorBrush)bottom.FindResource("TalkBackChannelColorResourceFG");
              bottom.LeftRightCtrl.StereoChannelModeValue = false;
            }

            break;
          }

        case StateVariableIDs.InputChannelCtlSvIds.EQ_BypassStatus:
          {
            ((Etype_MainSurface.TopControls)r).TopControls_FGQControl.GENERALByPassValue = this.EQ_ByPassStatusSV.Data;
            break;
          }

        case StateVariableIDs.InputChannelCtlSvIds.HPF_FreqStatus:
          {
            ((Etype_MainSurface.TopControls)r).TopControls_FGQControl.FrequencyValueHP = this.HPF_FreqStatusSV.Data;
            break;
          }

        case StateVariableIDs.InputChannelCtlSvIds.HPF_BypassStatus:
          {
            ((Etype_MainSurface.TopControls)r).TopControls_FGQControl.HPByPassValue = this.HPF_ByPassStatusSV.Data;
            break;
          }

        case StateVariableIDs.InputChannelCtlSvIds.LPF_FreqStatus:
          {
            ((Etype_MainSurface.TopControls)r).TopControls_FGQControl.FrequencyValueLP = this.LPF_FreqStatusSV.Data;
            break;
          }

        case StateVariableIDs.InputChannelCtlSvIds.LPF_BypassStatus:
          {
            ((Etype_MainSurface.TopControls)r).TopControls_FGQControl.LPByPassValue = this.LPF_ByPassStatusSV.Data;
            break;
          }

        case StateVariableIDs.InputChannelCtlSvIds.LF_BypassStatus:
          {
            ((Etype_MainSurface.TopControls)r).TopControls_FGQControl.Filter0ByPassValue = this.LF_ByPassStatusSV.Data;
            break;
          }

        case StateVariableIDs.InputChannelCtlSvIds.LF_FreqStatus:
          {
            ((Etype_MainSurface.TopControls)r).TopControls_FGQControl.FrequencyValue0 = this.LF_FreqStatusSV.Data;
            break;
          }

        case StateVariableIDs.InputChannelCtlSvIds.LF_GainStatus:
          {
            ((Etype_MainSurface.TopControls)r).TopControls_FGQControl.GainValue0 = this.LF_GainStatusSV.Data;
            break;
          }

        case StateVariableIDs.InputChannelCtlSvIds.LF_QStatus:
          {
            ((Etype_MainSurface.TopControls)r).TopControls_FGQControl.QValue0 = this.LF_QStatusSV.Data;
            break;
          }

        case StateVariableIDs.InputChannelCtlSvIds.LF_ShelfStatus:
          {
            ((Etype_MainSurface.TopControls)r).TopControls_FGQControl.LowBandShelfValue = this.LF_ShelfStatusSV.Data;
            break;
          }

        case StateVariableIDs.InputChannelCtlSvIds.LMF_BypassStatus:
          {
            ((Etype_MainSurface.TopControls)r).TopControls_FGQControl.Filter1ByPassValue = this.LMF_ByPassStatusSV.Data;
            break;
          }

        case StateVariableIDs.InputChannelCtlSvIds.LMF_FreqStatus:
          {
            ((Etype_MainSurface.TopControls)r).TopControls_FGQControl.FrequencyValue1 = this.LMF_FreqStatusSV.Data;
            break;
          }

        case StateVariableIDs.InputChannelCtlSvIds.LMF_GainStatus:
          {
            ((Etype_MainSurface.TopControls)r).TopControls_FGQControl.GainValue1 = this.LMF_GainStatusSV.Data;
            break;
          }

        case StateVariableIDs.InputChannelCtlSvIds.LMF_QStatus:
          {
            ((Etype_MainSurface.TopControls)r).TopControls_FGQControl.QValue1 = this.LMF_QStatusSV.Data;
            break;
          }

        case StateVariableIDs.InputChannelCtlSvIds.HMF_BypassStatus:
          {
            ((Etype_MainSurface.TopControls)r).TopControls_FGQControl.Filter2ByPassValue = this.HMF_ByPassStatusSV.Data;
            break;
          }

        case StateVariableIDs.InputChannelCtlSvIds.HMF_FreqStatus:
          {
            ((Etype_MainSurface.TopControls)r).TopControls_FGQControl.FrequencyValue2 = this.HMF_FreqStatusSV.Data;
            break;
          }

        case StateVariableIDs.InputChannelCtlSvIds.HMF_GainStatus:
          {
            ((Etype_MainSurface.TopControls)r).TopControls_FGQControl.GainValue2 = this.HMF_GainStatusSV.Data;
            break;
          }

        case StateVariableIDs.InputChannelCtlSvIds.HMF_QStatus:
          {
            ((Etype_MainSurface.TopControls)r).TopControls_FGQControl.QValue2 = this.HMF_QStatusSV.Data;
            break;
          }

        case StateVariableIDs.InputChannelCtlSvIds.HF_BypassStatus:
          {
            ((Etype_MainSurface.TopControls)r).TopControls_FGQControl.Filter3ByPassValue = this.HF_ByPassStatusSV.Data;
            break;
          }

        case StateVariableIDs.InputChannelCtlSvIds.HF_FreqStatus:
          {
            ((Etype_MainSurface.TopControls)r).TopControls_FGQControl.FrequencyValue3 = this.HF_FreqStatusSV.Data;
            break;
          }

        case StateVariableIDs.InputChannelCtlSvIds.HF_ShelfStatus:
          {
            ((Etype_MainSurface.TopControls)r).TopControls_FGQControl.HFBandShelfValue = this.HF_ShelfStatusSV.Data;
            break;
          }

        case StateVariableIDs.InputChannelCtlSvIds.HF_GainStatus:
          {
            ((Etype_MainSurface.TopControls)r).TopControls_FGQControl.GainValue3 = this.HF_GainStatusSV.Data;
            break;
          }

        case StateVariableIDs.InputChannelCtlSvIds.HF_QStatus:
          {
            ((Etype_MainSurface.TopControls)r).TopControls_FGQControl.QValue3 = this.HF_QStatusSV.Data;
            break;
          }

        case StateVariableIDs.InputChannelCtlSvIds.DanDuganSwStatus:
          {
            ((Etype_MainSurface.TopControls)r).TopControls_InputGainControl.Dugan_Value = this.DanDuganSwSV.Data;
            break;
          }

        // ChannelMode 0 or 1 sets mono and shows active bar 1 without touching the encoders. Mode
        // 2 sets stereo and reassigns the mic-gain encoder only on the change from mono, so
        // repeated status messages do not reassign it again.
        case StateVariableIDs.InputChannelCtlSvIds.LeftInputStatus:
          {
            if (((Etype_MainSurface.TopControls)r).ChannelMode == 0)
            {
              ((Etype_MainSurface.TopControls)r).TopControls_InputGainControl.StereoChannelModeValue = false;
              this.InputChannelStereoMode = false;
              ((Etype_MainSurface.TopControls)r).TopControls_InputGainControl.ActiveBar_Value = 1;
            }
            else if (((Etype_MainSurface.TopControls)r).ChannelMode == 1)
            {
              ((Etype_MainSurface.TopControls)r).TopControls_InputGainControl.StereoChannelModeValue = false;
              this.InputChannelStereoMode = false;
              ((Etype_MainSurface.TopControls)r).TopControls_InputGainControl.ActiveBar_Value = 1;
            }
            else if (((Etype_MainSurface.TopControls)r).ChannelMode == 2)
            {
              ((Etype_MainSurface.TopControls)r).TopControls_InputGainControl.StereoChannelModeValue = true;

              // This flag is the one UpdateStereoSwitch reads on the message thread, so stereo
              // switch handling starts only after this code has run.
              if (this.InputChannelStereoMode == false)
              {
                this.InputChannelStereoMode = true;
                ((Etype_MainSurface.MainSurfaceDm)this.MyDeviceManager).MicGainEncoders.UpdateAssignmentSingleMicGain(this.IpObjIndex, this.IsCustomCtrl, this.CustomStripLoc);
              }
            }

            ((Etype_MainSurface.TopControls)r).TopControls_InputGainControl.LeftDisplayIcons_Value = this.InputStatusSV.Data;
            break;
          }

        case StateVariableIDs.InputChannelCtlSvIds.RightInputStatus:
          {
            if (((Etype_MainSurface.TopControls)r).ChannelMode == 0)
            {
              ((Etype_MainSurface.TopControls)r).TopControls_InputGainControl.StereoChannelModeValue = false;
              this.InputChannelStereoMode = false;
              ((Etype_MainSurface.TopControls)r).TopControls_InputGainControl.ActiveBar_Value = 1;
            }
            else if (((Etype_MainSurface.TopControls)r).ChannelMode == 1)
            {
              ((Etype_MainSurface.TopControls)r).TopControls_InputGainControl.StereoChannelModeValue = false;
              this.InputChannelStereoMode = false;
              ((Etype_MainSurface.TopControls)r).TopControls_InputGainControl.ActiveBar_Value = 1;
            }
            else if (((Etype_MainSurface.TopControls)r).ChannelMode == 2)
            {
              ((Etype_MainSurface.TopControls)r).TopControls_InputGainControl.StereoChannelModeValue = true;

              if (this.InputChannelStereoMode == false)
              {
                this.InputChannelStereoMode = true;
                ((Etype_MainSurface.MainSurfaceDm)this.MyDeviceManager).MicGainEncoders.UpdateAssignmentSingleMicGain(this.IpObjIndex, this.IsCustomCtrl, this.CustomStripLoc);
              }
            }

            ((Etype_MainSurface.TopControls)r).TopControls_InputGainControl.RightDisplayIcons_Value = this.RightInputStatusSV.Data;
            break;
          }

        case StateVariableIDs.InputChannelCtlSvIds.MicGainStatus:
          {
            ((Etype_MainSurface.TopControls)r).TopControls_InputGainControl.MicGainLeft_Value = this.MicGainStatusSV.Data;
            break;
          }

        case StateVariableIDs.InputChannelCtlSvIds.MicGainRightStatus:
          {
            ((Etype_MainSurface.TopControls)r).TopControls_InputGainControl.MicGainRight_Value = this.MicGainRightStatusSV.Data;
            break;
          }

        case StateVariableIDs.InputChannelCtlSvIds.TrimStatus:
          {
            ((Etype_MainSurface.TopControls)r).TopControls_InputGainControl.TrimSV_Value = this.TrimStatusValue.Data;
            break;
          }

        case StateVariableIDs.InputChannelCtlSvIds.TrimStatusRight:
          {
            ((Etype_MainSurface.TopControls)r).TopControls_InputGainControl.TrimSVRight_Value = this.TrimStatusRightValue.Data;
            break;
          }

        // The socket type is shown on every update. GainModeLeft is refreshed, and the encoder
        // reassigned, only when the type differs from the stored mode. UpdateStereoSwitch then
        // reads the new mode.
        case StateVariableIDs.InputChannelCtlSvIds.MainInputTypeLeft:
          {
            ((Etype_MainSurface.TopControls)r).TopControls_InputGainControl.InputTypeLeft_Value = (BaseObject.RackInputSocketTypes)this.MainInputTypeLeft.Data;
            // GainModeLeft is a byte, so this comparison and copy assume MainInputTypeLeft.Data
            // fits in one.
            if (this.GainModeLeft != this.MainInputTypeLeft.Data)
            {
              this.GainModeLeft = this.MainInputTypeLeft.Data;
              ((Etype_MainSurface.MainSurfaceDm)this.MyDeviceManager).MicGainEncoders.UpdateAssignmentSingleMicGain(this.IpObjIndex, this.IsCustomCtrl, this.CustomStripLoc);
            }

            break;
          }

        case StateVariableIDs.InputChannelCtlSvIds.MainInputTypeRight:
          {
            ((Etype_MainSurface.TopControls)r).TopControls_InputGainControl.InputTypeRight_Value = (BaseObject.RackInputSocketTypes)this.MainInputTypeRight.Data;
            if (this.GainModeRight != this.MainInputTypeRight.Data)
            {
              this.GainModeRight = this.MainInputTypeRight.Data;
              ((Etype_MainSurface.MainSurfaceDm)this.MyDeviceManager).MicGainEncoders.UpdateAssignmentSingleMicGain(this.IpObjIndex, this.IsCustomCtrl, this.CustomStripLoc);
            }

            break;
          }

        case StateVariableIDs.InputChannelCtlSvIds.DelayValStatus:
          {
            ((Etype_MainSurface.TopControls)r).TopControls_InputGainControl.DelayValue_Value = this.DelayStatusSV.Data;
            break;
          }

        case StateVariableIDs.InputChannelCtlSvIds.FilterSwStatus:
          {
            ((Etype_MainSurface.TopControls)r).TopControls_InputGainControl.FilterSV_Value = this.FilterSwStatusSV.Data;
            break;
          }

        case StateVariableIDs.InputChannelCtlSvIds.Gate_InOut:
          {
            ((Etype_MainSurface.TopControls)r).TopControls_DynamicsControl.Gate_InOut_Value = this.Gate_InOutSV.Data;
            break;
          }

        case StateVariableIDs.InputChannelCtlSvIds.Compressor_InOut:
          {
            ((Etype_MainSurface.TopControls)r).TopControls_DynamicsControl.Compressor_InOut_Value = this.Compressor_InOutSV.Data;
            break;
          }

        // The pan display always follows the value. Only a change from GroupPanState makes the pan
        // encoders look up the input's pan type again and reassign it as pan control.
        case StateVariableIDs.InputChannelCtlSvIds.PanToGrpStatus:
          {
            ((Etype_MainSurface.BottomControls)r).LeftRightCtrl.DisplayPanControlValue = this.PanToGroupActiveSV.Data;
            // GroupPanState is stored after the reassignment call, so if that call throws, the
            // next status message tries again.
            if (this.GroupPanState != this.PanToGroupActiveSV.Data)
            {
              var mainSurfaceDm = (Etype_MainSurface.MainSurfaceDm)this.MyDeviceManager;
              ushort newPanParamId = mainSurfaceDm.PanEncoders.FindInputPanType((ushort)this.IpObjIndex, this.CustomStripLoc, this.IsCustomCtrl);
              mainSurfaceDm.PanEncoders.UpdateAssignmentSetPan(this.IpObjIndex, newPanParamId, false, EncoderCtrlObj.PanSwitchStates.PanControl, this.IsCustomCtrl, this.CustomStripLoc);
              this.GroupPanState = this.PanToGroupActiveSV.Data;
            }

            break;
          }

        case StateVariableIDs.InputChannelCtlSvIds.Mix_PanStatus:
          {
            ((Etype_MainSurface.BottomControls)r).LeftRightCtrl.LeftRightValue = this.PanLeftRightStatusSV.Data;
            break;
          }

        case StateVariableIDs.InputChannelCtlSvIds.Mix_SubPanStatus:
          {
            ((Etype_MainSurface.BottomControls)r).LeftRightCtrl.SubLeftRightValue = this.SubPanLeftRightStatusSV.Data;
            break;
          }

        case StateVariableIDs.InputChannelCtlSvIds.Mix_WidthStatus:
          {
            ((Etype_MainSurface.BottomControls)r).LeftRightCtrl.WidthValue = this.PanWidthStatusSV.Data;
            break;
          }

        case StateVariableIDs.InputChannelCtlSvIds.Mix_BalanceStatus:
          {
            ((Etype_MainSurface.BottomControls)r).LeftRightCtrl.LeftRightBalancetValue = this.Mix_BalanceStatusSV.Data;
            break;
          }

        // Both branches write the status value to the VCA indicator, 255 included.
        case StateVariableIDs.InputChannelCtlSvIds.VCA_Status:
          {
            if (this.VCAStatusSV.Data == 255)
            {
              ((Etype_MainSurface.BottomControls)r).VCA_Mute_Ctrl.VCAValue_Value = 255;
            }
            else
            {
              ((Etype_MainSurface.BottomControls)r).VCA_Mute_Ctrl.VCAValue_Value = this.VCAStatusSV.Data;
            }

            break;
          }

        case StateVariableIDs.InputChannelCtlSvIds.Mute_Status:
          {
            if (this.MuteStatusSV.Data == 255)
            {
              ((Etype_MainSurface.BottomControls)r).VCA_Mute_Ctrl.MUTEValue_Value = 255;
            }
            else
            {
              ((Etype_MainSurface.BottomControls)r).VCA_Mute_Ctrl.MUTEValue_Value = this.MuteStatusSV.Data;
            }

            break;
          }

        case StateVariableIDs.InputChannelCtlSvIds.ChannelOpenStatus:
          {
            ((Etype_MainSurface.BottomControls)r).ChannelOpen_Value = this.ChannelOpenStatusSV.Data;
            break;
          }

        // The five safe flags, at indices 0 to 4, go to the input gain, EQ and dynamics borders,
        // the bus border's visibility and the pan/meter border. A nonzero byte means on, and
        // BooleanToVisibilityConverter turns false into Collapsed.
        case StateVariableIDs.InputChannelCtlSvIds.SafeIndicator:
          {
            StateVars sv;
            // The block is fetched through SvMap, which holds the same SafeIndicatorSv instance.
            this.SvMap.TryGetValue(StateVariableIDs.InputChannelCtlSvIds.SafeIndicator, out sv);
            StateVarsBlock st = (StateVarsBlock)sv;

            var b = new System.Windows.Controls.BooleanToVisibilityConverter();
            byte[] processedSafeInput;
            var bottom = (Etype_MainSurface.BottomControls)r;
            var mainSurfaceDm = (Etype_MainSurface.MainSurfaceDm)this.MyDeviceManager;
            // The mapped input channel is passed to RecallSafeWnd when the flags are worked out.
            int locMappedInputChannel = mainSurfaceDm.I_O_MappingObj.getMappedInputChannel((ushort)this.IpObjIndex);
            Etype_MainSurface.TopControls TopToPathKeeper = bottom.myMainSurfaceDm.MyMultiChannelWindow.myStripController.SingleTopControl(bottom.bottomctrlclass.StripIndex);
            Etype_MainSurface.MiddleControls MiddleToPathKeeper = bottom.myMainSurfaceDm.MyMultiChannelWindow.myStripController.SingleMiddleControl(bottom.bottomctrlclass.StripIndex);
            // A block shorter than 11 bytes yields 20 zero bytes, which turns every border off. A
            // longer block is processed by RecallSafeWnd, whose result must have at least five
            // entries.
            if (st.Data.Length < 11)
            {
              processedSafeInput = new byte[20];
            }
            else
            {
              processedSafeInput = mainSurfaceDm.RecallSafeWnd.CheckandReturnSafeIndication(st.Data, false, 3, true, locMappedInputChannel);
            }

            // The main strip's top and middle controls are found by the bottom control's strip
            // index, not through CurrentTopGuiObj.
            TopToPathKeeper.TopControls_InputGainControl.setSafeBorder(Convert.ToBoolean(processedSafeInput[0]));
            TopToPathKeeper.TopControls_FGQControl.setSafeBorder(Convert.ToBoolean(processedSafeInput[1]));
            TopToPathKeeper.TopControls_DynamicsControl.setSafeBorder(Convert.ToBoolean(processedSafeInput[2]));
            MiddleToPathKeeper.BusSafeBorder.Visibility = (System.Windows.Visibility)b.Convert(Convert.ToBoolean(processedSafeInput[3]), null, null, null);

            bottom.LeftRightCtrl.setSafeBorder(Convert.ToBoolean(processedSafeInput[4]));

            // Custom strips also redraw the same five flags on the custom controller's strip. Any
            // failure there is logged and does not reach the dispatcher.
            if (this.IsCustomCtrl)
            {
              try
              {
                if (bottom.myMainSurfaceDm.MyMultiChannelWindow.CustomStripController != null)
                {
                  var bLocal = bottom.myMainSurfaceDm.MyMultiChannelWindow.CustomStripController.GetStripChannelIndex(bottom.bottomctrlclass.StripIndex, true);
                  // A negative strip index is logged and leaves the handler early. The main strip
                  // has already been updated by then.
                  if (bLocal < 0)
                  {
                    Logger.Write(string.Format("CUSTOM CHAN OUT OF RANGE {0}", bottom.bottomctrlclass.StripIndex));
                    return;
                  }

                  Etype_MainSurface.TopControls TopToPathKeeperC = bottom.myMainSurfaceDm.MyMultiChannelWindow.CustomStripController.SingleTopControl(bLocal);
                  // The middle-control local is reused, so from here on it refers to the custom
                  // strip's middle control.
                  MiddleToPathKeeper = bottom.myMainSurfaceDm.MyMultiChannelWindow.CustomStripController.SingleMiddleControl(bLocal);
                  Etype_MainSurface.BottomControls BottomToPathKeeperC = bottom.myMainSurfaceDm.MyMultiChannelWindow.CustomStripController.SingleBottomControl(bLocal);
                  TopToPathKeeperC.TopControls_InputGainControl.setSafeBorder(Convert.ToBoolean(processedSafeInput[0]));
                  TopToPathKeeperC.TopControls_FGQControl.setSafeBorder(Convert.ToBoolean(processedSafeInput[1]));
                  TopToPathKeeperC.TopControls_DynamicsControl.setSafeBorder(Convert.ToBoolean(processedSafeInput[2]));
                  MiddleToPathKeeper.BusSafeBorder.Visibility = (System.Windows.Visibility)b.Convert(Convert.ToBoolean(processedSafeInput[3]), null, null, null);

                  BottomToPathKeeperC.LeftRightCtrl.setSafeBorder(Convert.ToBoolean(processedSafeInput[4]));
                }
              }
              catch (Exception exp)
              {
                Logger.Write(string.Format("Can't find Object in {0}", this.Name), ClassSettings.Default.ProcessName);
                Logger.Write(exp, ClassSettings.Default.ProcessName);
              }
            }

            break;
          }

        // Shows the new routing on the pan control and asks the pan encoders to recompute this
        // strip's assignment. UpdatePanSwitch uses routing values 8 to 12 when the pan switch
        // changes.
        case StateVariableIDs.InputChannelCtlSvIds.Mix_Routing_Status:
          {
            ((Etype_MainSurface.BottomControls)r).LeftRightCtrl.PanStatusValue = this.Mix_Routing_StatusSV.Data;
            ((Etype_MainSurface.MainSurfaceDm)this.MyDeviceManager).PanEncoders.UpdatePanAssignmentfromCtrl(this.IpObjIndex, false, this.IsCustomCtrl, this.CustomStripLoc);
          }

          break;
      }
    }
  }
}
