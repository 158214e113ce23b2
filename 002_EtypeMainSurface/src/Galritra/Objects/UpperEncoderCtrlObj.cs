/*
 * Drives the upper bank of encoder switches on the main surface. It creates one encoder switch per
 * multichannel slot, registers each one with the device manager's handle and name maps, and
 * rebuilds the active assignment set whenever the encoder mode or the selected strip changes.
 * setEncoderModes is the central path: it takes a static mutex, swaps MicGain and Pan while a
 * screen swap is shown, deactivates the current set, builds and activates a set for the new mode,
 * and in MicGain or Pan then adds per-slot custom surface assignments through
 * SetCustomEncoderModes. ShiftToStrip holds the same mutex and, in EQF mode, renames the channel
 * inside the existing set instead of rebuilding it. ResetEncoderMode and FindEncoderMode work out
 * the strip and output flag from the layer controller and then call setEncoderModes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Surface.Presentation.Controls;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Galritra.Messages;
using Galritra;
using Galritra.Objects;
using MelriRa.GUIControls;
using MelriRa.SplineData;
using LorroFen.LayerLibItem;
using System.Dynamic;
using System.Runtime.CompilerServices;
using LorroFen;
using System.Diagnostics;
using System.Threading;
using Etype_MainSurface;

namespace Galritra.Objects
{
  /// <summary>
  /// Encoder controller for the upper encoders; it keeps the assignment set that ties the hardware
  /// encoder switches to channel parameters for the current mode.
  /// </summary>
  public class UpperEncoderCtrlObj : EncoderCtrlObj
  {
    /// <summary> Set of assignments, empty set </summary>
    private AssignmentSet AssBlank;

    /// <summary> Current set of assignments </summary>
    private AssignmentSet CurrentSet;

    /// <summary> Set of assignments, mic gain default for this controller </summary>
    private AssignmentSet UpperEncoderSet;

    private ushort m_CurrentChannelIndex;
    /// <summary>
    /// Starts at Null. setEncoderModes sets it after any screen-swap flip, so it holds the mode
    /// that was actually applied; ResetEncoderMode and ShiftToStrip branch on it.
    /// </summary>
    public SurfaceObject.EncoderControllerModes CurrentEncoderMode = SurfaceObject.EncoderControllerModes.Null;

    /// <summary>
    /// Array of switches that correspond to the encoder slot number.
    /// </summary>
    EncoderSwObj[] EncoderArray = new EncoderSwObj[NumberOfMultiChannelSlots];
    BaseObject[] LastAssigned = new BaseObject[NumberOfMultiChannelSlots];

    /// <summary> Constructor </summary>
    /// <param name="dm"> Device manager </param>
    public UpperEncoderCtrlObj(DeviceManager dm)
      : base(dm)
    {
      // Later code casts this reference to MainSurfaceDm and SurfaceDevice, so the manager passed
      // in must be usable as both.
      MyDeviceManager = dm;

      // Points every state variable in SvMap at this controller as its parent before any messages
      // are decoded.
      foreach (KeyValuePair<EncoderCtrlObj.EncCtrlSvIds, StateVars> svpair in SvMap)
      {
        StateVars sv = svpair.Value;
        sv.Parent = this;
      }

      // The blank set gives CurrentSet a non-null starting value, so the first mode change has
      // something to deactivate; Null mode returns to it.
      AssBlank = new AssignmentSet("Blank Set", MyDeviceManager as SurfaceDevice);
      CurrentSet = AssBlank;

      // Each switch takes the manager's currentHandle and then post-increments it, so the switches
      // get consecutive handles; each is then registered by handle and by name under
      // UpperEncoderNames[i].
      for (int i = 0; i < NumberOfMultiChannelSlots; i++)
      {
        EncoderArray[i] = EncoderSwObj.Factory(dm, (dm as MainSurfaceDm).currentHandle++, UpperEncoderNames[i]);
        (dm as MainSurfaceDm).ObjectHandleMap.Add(EncoderArray[i].Handle, EncoderArray[i]);
        (dm as MainSurfaceDm).ObjectNameMap.Add(EncoderArray[i].Name, EncoderArray[i]);
        StateVars sv = null;
        // Looks up the switch-mode state variable on the new switch and sets it to the Inifinite
        // switch mode before the interval is changed.
        EncoderArray[i].SvMap.TryGetValue((ushort)SwitchObj.SwitchSvIds.SwitchMode, out sv);
        (sv as StateVarsSwitch).Data = (byte)BaseObject.SwitchModes.Inifinite;
        EncoderArray[i].ChangeInterval(600);
      }

    }

    /// <summary>
    /// Static, so one mutex serialises setEncoderModes and ShiftToStrip across every instance. Both
    /// methods wait up to 5 seconds; on timeout they throw TimeoutException, their outer catch
    /// prints the stack trace, and the call does nothing.
    /// </summary>
    private static readonly Mutex UpperEncoderAssignmentMutex = new Mutex();

    public ushort CurrentChannelIndex
    {
      get { return m_CurrentChannelIndex; }
      set { m_CurrentChannelIndex = value; }
    }


    /// <summary> Entry Point Message: decodes state variable updates for this controller,
    ///                                passes all other messages to the base class </summary>
    /// <param name="message"> Message to process </param>
    /// <returns> return code for success; 0 = OK </returns>
    public override ushort EntryPointMessage(Message message)
    {
      try
      {
        // We got a StateVarUpdate to the UpperEncoderCtrl
        if (message.MessageType == Message.eMsgType.SVUpdate)
        {
          // The SV parameter ID is cast to an EncCtrlSvIds key; when it is not in SvMap,
          // TryGetValue leaves sv null and DecodeMessage still receives it.
          ushort svid = message.SvParamID;
          StateVars sv;
          SvMap.TryGetValue((EncoderCtrlObj.EncCtrlSvIds)svid, out sv);
          DecodeMessage(message, sv);
        }
        else
        {
          base.EntryPointMessage(message);
        }
      }
      catch (Exception e)
      {
        Globals.ReportMsgError(e);
      }
      // Returns 0 in every case, including when an exception was caught and reported above.
      return 0;
    }

    /// <summary> Gets a state variable from a UpperEncoderCtrl (in a lot of
    /// cases using the base class version works, but a channel/lrswitch
    /// may need to override this method)
    /// </summary>
    /// <param name="SvNumber">State Variable Number</param>
    /// <returns>Statevar or null if not found</returns>
    public override StateVars getSV(ushort SvNumber)
    {
      // Get the object from container
      StateVars sv;
      // On a miss the lookup leaves sv null; the miss is logged and null goes back to the caller.
      SvMap.TryGetValue((EncoderCtrlObj.EncCtrlSvIds)SvNumber, out sv);
      if (sv == null)
        Logger.Write(string.Format("Can't find SV ", new object[] { }), MelriRa.Properties.ClassSettings.Default.ProcessName);
      return sv; ;
    }

    /// <summary>
    /// Only logs the hardware event ID; DataBlock is not read here.
    /// </summary>
    public override void HardwareEvent(byte[] DataBlock, BaseObject.HardwareEventIds HardwareID)
    {

      try
      {
        Logger.Write(string.Format("HardwareID {0}", HardwareID), MelriRa.Properties.ClassSettings.Default.ProcessName);
      }
      catch (Exception e)
      {
        Globals.ReportMsgError(e);
      }
    }

    /// <summary>
    /// Adds per-slot assignments for the custom surface on top of CurrentSet. slot counts every
    /// item in CurrentCustSurface, and ei is the encoder that slot drives. On the left side ei
    /// equals slot; on the right ei = slot + NumberOfMultiChannelSlots − ScreenOffsett, e.g. with
    /// 16 slots and an offset of 12, slot 2 drives encoder 6.
    /// </summary>
    public void SetCustomEncoderModes(SurfaceObject.EncoderControllerModes EncoderMode)
    {
      try
      {
        int ei = 0;
        switch (EncoderMode)
        {
          // Mic Gain mode 
          case SurfaceObject.EncoderControllerModes.MicGain:
            int slot = 0;
            foreach (Libitem item in (MyDeviceManager as MainSurfaceDm).CurrentCustSurface)
            {

              if ((MyDeviceManager as MainSurfaceDm).CustomScreenSideIsLeft)
              {
                ei = slot;
              }
              else
              {
                ei = (slot + NumberOfMultiChannelSlots) - (MyDeviceManager as MainSurfaceDm).ScreenOffsett;
              }

              switch (item.Type)
                {
                  case Libitem.Types.InputChannel:
                    // Input channels use item.Number directly with the output flag false.
                    CurrentSet = CreateSingleMicGainAssignment(CurrentSet, (ushort)item.Number, false, ei, slot, this.EncoderArray[ei], UpperEncoderNames[ei], true);
                    break;
                  // Function and Floaters will share same encoder  
                  case Libitem.Types.OutputChannel:
                  case Libitem.Types.MasterChannel:
                // The name is read by slot index, which matches item because slot advances once
                // per enumerated item. The listed names get no encoder assignment.
                switch (((MyDeviceManager as MainSurfaceDm).CurrentCustSurface)[slot].Name)
                {
                  case "LCR":
                  case "Wedge":
                  case "Phones":
                  case "Monitor LR":
                    break;
                  default:
                    var num = item.Number;
                    // Output and master numbers at or above MaxInputChannels are made zero-based,
                    // so MaxInputChannels + 3 becomes 3 before the output assignment is built.
                    if (num >= MaxInputChannels)
                    {
                      num -= MaxInputChannels;
                    }
                    CurrentSet = CreateSingleMicGainAssignment(CurrentSet, (ushort)num, true, ei, slot, this.EncoderArray[ei], UpperEncoderNames[ei], true);
                  break;
                }
                  break;
                  case Libitem.Types.Empty:

                    break;
                  case Libitem.Types.VCASetup:


                    break;

                }
                // Empty and VCASetup items also advance slot, so later items still line up with
                // their physical positions.
                slot++;
            }

            break;

          // MicGain Pan mode
          case SurfaceObject.EncoderControllerModes.Pan:
            // Follows the same slot-to-encoder mapping and exclusions as MicGain, but builds pan
            // assignments.
            int slot2 = 0;
            foreach (Libitem item in (MyDeviceManager as MainSurfaceDm).CurrentCustSurface)
            {

              if ((MyDeviceManager as MainSurfaceDm).CustomScreenSideIsLeft)
              {
                ei = slot2;
              }
              else
              {
                ei = (slot2 + NumberOfMultiChannelSlots) - (MyDeviceManager as MainSurfaceDm).ScreenOffsett;
              }
              switch (item.Type)
              {
                case Libitem.Types.InputChannel:
                  CurrentSet = createSinglePanAssignmentSet(CurrentSet, (ushort)item.Number, false, ei, slot2, this.EncoderArray[ei], UpperEncoderNames[ei], true);
                  break;
                // Function and Floaters will share same encoder  
                case Libitem.Types.OutputChannel:
                case Libitem.Types.MasterChannel:
                switch (((MyDeviceManager as MainSurfaceDm).CurrentCustSurface)[slot2].Name)
                {
                  case "LCR":
                  case "Wedge":
                  case "Phones":
                  case "Monitor LR":
                    break;
                  default:
                    var num = item.Number;
                    if (num >= MaxInputChannels)
                    {
                      num -= MaxInputChannels;
                    }
                    CurrentSet = createSinglePanAssignmentSet(CurrentSet, (ushort)num, true, ei, slot2, this.EncoderArray[ei], UpperEncoderNames[ei], true);
                  break;
                }
                  break;
                case Libitem.Types.Empty:

                  break;
                case Libitem.Types.VCASetup:


                  break;

              }
              slot2++;
            }

            break;
          default:

            break;
        }
      }
      catch (Exception sv)
      {
        // An exception stops the loop; assignments already placed into CurrentSet for earlier
        // slots stay in it.
        System.Console.WriteLine(sv.StackTrace);
      }
    }

    /// <summary>
    /// wnd is needed only for EQF, where it must be an EQSectionWindow. FXNum is used only for FX.
    /// stripindex is a combined strip index, and output strips are reduced by MaxInputChannels.
    /// </summary>
    public override void setEncoderModes(SurfaceObject.EncoderControllerModes EncoderMode, Window wnd, int stripindex, bool output, string FXNum="")
    {

      try
      {
        // The wait comes before the inner try, so the finally releases the mutex only after it has
        // been acquired.
        if (!UpperEncoderAssignmentMutex.WaitOne(TimeSpan.FromSeconds(5)))
        {
          throw new TimeoutException("UpperEncoderAssignmentMutex Mutex timed out.");
        }
          try
          {

            // Check to see if this is the beginning of a Screen Swap
            // and process it accordingly.
            if ((MyDeviceManager as MainSurfaceDm).SwapIsShown)
            {
              // While the swap screen is shown, MicGain and Pan trade places; all other modes pass
              // through unchanged.
              switch (EncoderMode)
              {
                case SurfaceObject.EncoderControllerModes.MicGain:
                  EncoderMode = SurfaceObject.EncoderControllerModes.Pan;
                  break;
                case SurfaceObject.EncoderControllerModes.Pan:
                  EncoderMode = SurfaceObject.EncoderControllerModes.MicGain;
                  break;
              }
            }

            // Set curretn mode for the base class
            CurrentEncoderMode = EncoderMode;

            switch (EncoderMode)
            {
              // The Do Nothing Case        
              case SurfaceObject.EncoderControllerModes.Null:
                // Null mode deactivates and clears the old set, empties the single EQ
                // window-object map, and falls back to the blank set.
                if (CurrentSet != null)
                {
                  CurrentSet.DeActivateSet();
                  CurrentSet.ClearSet();
                }
                (MyDeviceManager as MainSurfaceDm).SingleEq.WindObjMap.Clear();
                CurrentSet = AssBlank;
                break;

              // Mic Gain mode 
              case SurfaceObject.EncoderControllerModes.MicGain:

                // In MicGain the old set is deactivated but not cleared before it is passed to the
                // builder; the Pan case also clears it.
                if (CurrentSet != null)
                {
                  CurrentSet.DeActivateSet();
                }

                if (output == true)
                {
                  // Output strips are indexed after the inputs, so strip MaxInputChannels + 2 is
                  // passed to the builder as output 2.
                  if (stripindex >= MaxInputChannels)
                    stripindex -= MaxInputChannels;
                  CurrentSet = createAssignmentSetMicGain(CurrentSet, (ushort)stripindex, output, EncoderArray, UpperEncoderNames);
                  CurrentSet.ActivateSet();
                }
                else
                {
                  CurrentSet = createAssignmentSetMicGain(CurrentSet, (ushort)stripindex, output, EncoderArray, UpperEncoderNames);
                  CurrentSet.ActivateSet();
                }

                // Runs after the strip-wide set is active, so the custom surface slot assignments
                // are added to the set just built.
                SetCustomEncoderModes(SurfaceObject.EncoderControllerModes.MicGain);

                break;
              // Custom Pan mode
              case SurfaceObject.EncoderControllerModes.Pan:

                if (CurrentSet != null)
                {
                  CurrentSet.DeActivateSet();
                  CurrentSet.ClearSet();
                }
                if (output == true)
                {
                  if (stripindex >= MaxInputChannels)
                    stripindex -= MaxInputChannels;
                  CurrentSet = createAssignmentSetPan(CurrentSet, (ushort)stripindex, output, EncoderArray, UpperEncoderNames);
                  CurrentSet.ActivateSet();
                }
                else
                {
                  CurrentSet = createAssignmentSetPan(CurrentSet, (ushort)stripindex, output, EncoderArray, UpperEncoderNames);
                  CurrentSet.ActivateSet();
                }

                SetCustomEncoderModes(SurfaceObject.EncoderControllerModes.Pan);

                break;


              // EQ mode
              //
              //  The EQStrip index and output are threaded through the button selection
              //  code.
              //
              case SurfaceObject.EncoderControllerModes.EQF:

                if (CurrentSet != null)
                {
                  CurrentSet.DeActivateSet();
                }

                if (output == true)
                {
                  // Output EQ: roll switches come off the encoders, the window's state variables
                  // are mapped onto SingleEqOutput, and each filter control is pointed at it. The
                  // set is built with the output channel name, and EQStripIndex is stored so
                  // ShiftToStrip can rename from it later.
                  RemoveAllRollSwitchesonEncoder(EncoderArray);

                  (MyDeviceManager as MainSurfaceDm).SingleEqOutput.MapSVIdsToWndObjMap(wnd);

                  foreach (var item in (wnd as EQSectionWindow).EQFilters)
                  {
                    item.SurfaceObjectSV_Value = (MyDeviceManager as MainSurfaceDm).SingleEqOutput;
                  }
                  CurrentSet = this.createAssignmentSetEQOutput(CurrentSet, (MyDeviceManager as MainSurfaceDm).SingleEqOutput.Name, getSystemOutputChannelNames((ushort)stripindex), (MyDeviceManager as MainSurfaceDm).SingleEqOutput.EncoderOffset, EncoderArray, UpperEncoderNames, "Upper", false, (MyDeviceManager as MainSurfaceDm).SingleEqOutput.EQ_FREQUENCYRANGE_Value);
                  (MyDeviceManager as MainSurfaceDm).SingleEqOutput.EQStripIndex = stripindex;
                  CurrentSet.ActivateSet();
                }
                else
                {
                  // The input EQ path matches the output path but uses SingleEq and
                  // SystemInputChannelNames indexed by the unreduced stripindex.
                  RemoveAllRollSwitchesonEncoder(EncoderArray);

                  (MyDeviceManager as MainSurfaceDm).SingleEq.MapSVIdsToWndObjMap(wnd);

                  foreach (var item in (wnd as EQSectionWindow).EQFilters)
                  {
                    item.SurfaceObjectSV_Value = (MyDeviceManager as MainSurfaceDm).SingleEq;
                  }

                  // The input EQ set takes its frequency range from SingleEq.
                  CurrentSet = this.createAssignmentSetEQInput(CurrentSet, (MyDeviceManager as MainSurfaceDm).SingleEq.Name, BaseObject.SystemInputChannelNames[stripindex], (MyDeviceManager as MainSurfaceDm).SingleEq.EncoderOffset, EncoderArray, UpperEncoderNames, "Upper", false, (MyDeviceManager as MainSurfaceDm).SingleEq.EQ_FREQUENCYRANGE_Value);

                  (MyDeviceManager as MainSurfaceDm).SingleEq.EQStripIndex = stripindex;
                  CurrentSet.ActivateSet();
                }

                break;
              // FX mode clears the old set and formats the strip index as two digits, so 3 becomes
              // "03", before building the upper FX set.
              case SurfaceObject.EncoderControllerModes.FX:

                if (CurrentSet != null)
                {
                  CurrentSet.DeActivateSet();
                  CurrentSet.ClearSet();
                }

                RemoveAllRollSwitchesonEncoder(EncoderArray);

                string ind = string.Format("{0:00}", stripindex);
                CurrentSet = createAssignmentSetFXUpper(CurrentSet, ind, FXNum, EncoderArray, UpperEncoderNames);
                CurrentSet.ActivateSet();

                break;
            }
          }
          finally
          {
            // The mutex is thread-affine, so the release happens on the thread that acquired it,
            // even when the set builders throw.
            UpperEncoderAssignmentMutex.ReleaseMutex();
          }

      }
      catch (Exception sv)
      {
        System.Console.WriteLine(sv.StackTrace);
      }
    }


    /// <summary> 
    /// Turn the current mode off, and then re-enable it,
    /// used for swapping surfaces in screen swap mode.
    /// </summary>
    /// <param name="EncoderMode"></param>
    public override void ResetEncoderMode(SurfaceObject.EncoderControllerModes EncoderMode)
    {
      // Acts only while the current mode is MicGain or Pan. The strip is an output when its index
      // is at least MaxInputChannels. No window is passed, which these two modes do not need;
      // setEncoderModes applies its swap flip again to the requested mode.
      bool output = false;
      if ((CurrentEncoderMode == SurfaceObject.EncoderControllerModes.MicGain) ||
          (CurrentEncoderMode == SurfaceObject.EncoderControllerModes.Pan))
      {
        if (((MyDeviceManager as MainSurfaceDm).LayerController.CurrentStripIndex >= BaseObject.MaxInputChannels))
          output = true;
        setEncoderModes(EncoderMode, null, (MyDeviceManager as MainSurfaceDm).LayerController.CurrentStripIndex, output);
      }
    }
    /// <summary>
    /// Chooses between EQ and mic gain for the layer controller's current strip. The output flag is
    /// worked out first because IsEQChannelInPosition needs it.
    /// </summary>
    public override void FindEncoderMode()
    {
      bool output = false;

      if ((MyDeviceManager as MainSurfaceDm).LayerController.CurrentStripIndex >= BaseObject.MaxInputChannels)
        output = true;
      /*
          * If EQ is selected display the EQ windows.
          * If a Channel strip is selected, check to see which of 
          * the ten positions it is in, if it is in Position three, then
          * display the EQ windows for all the EQ channels, but map
          * the Encoder inputs to the correct channel.
          * This works for both Upper and Lower Screens, as it's all 
          * built around if the channel is in position 3.
      */
      Tuple<bool, int, Window> isinpos3 = (MyDeviceManager as MainSurfaceDm).IsEQChannelInPosition(3, output);

      // The tuple gives whether an EQ channel is in position 3, the strip index to use and the EQ
      // window. When it is found, EQF gets that window and index; otherwise MicGain runs on the
      // current strip with no window.
      if (isinpos3.Item1)
      {
        setEncoderModes(SurfaceObject.EncoderControllerModes.EQF, isinpos3.Item3, isinpos3.Item2, output);
      }
      else
        setEncoderModes(SurfaceObject.EncoderControllerModes.MicGain, null, (MyDeviceManager as MainSurfaceDm).LayerController.CurrentStripIndex, output);
    }
    /// <summary>
    /// Sets the lock flag on every upper encoder switch.
    /// </summary>
    public override void LockEncoders(bool IsLocked)
    {
      foreach (EncoderSwObj e in EncoderArray)
      {
        e.IsLocked = IsLocked;
      }
    }

    /// <summary>
    /// Passes this controller's encoders to the shared frequency update with false as the third
    /// argument, together with the caller's offset and classic flag.
    /// </summary>
    public virtual void UpdateEQFrequency(bool IsClassic, int EncoderOffset)
    {
      UpdateEQFreqencyEncoders(this.EncoderArray, EncoderOffset, false, IsClassic);
    }

    /// <summary>
    /// Adds no sub-objects of its own and returns the next free handle from the base class.
    /// </summary>
    public override ushort setupSubObjects(ushort StartingHandle, string Name)
    {
      ushort Handle = StartingHandle;

      // Generate the base layers and sublayers
      Handle = base.setupSubObjects(Handle, Name);

      // Finish
      return Handle;
    }

    public override void ShiftStripData(int datatype)
    {
    }

    /// <summary>
    /// Deactivates the current set in every mode, but only EQF reactivates it here, after the
    /// channel name inside the set has been changed.
    /// </summary>
    public override void ShiftToStrip(int stripindex, bool output = false)
    {

      try
      {
        // Uses the same 5 second wait and TimeoutException handling as setEncoderModes.
        if (!UpperEncoderAssignmentMutex.WaitOne(TimeSpan.FromSeconds(5)))
        {
          throw new TimeoutException("UpperEncoderAssignmentMutex Mutex timed out.");
        }
          try
          {

            if (CurrentSet != null)
            {
              CurrentSet.DeActivateSet();
            }

            switch (CurrentEncoderMode)
            {
              // EQ mode
              case SurfaceObject.EncoderControllerModes.EQF:
                if (output == true)
                {
                  // The old name comes from the stored EQStripIndex, so the rename must happen
                  // before the index is updated; the new index then becomes the source for the
                  // next shift.
                  CurrentSet.RenameAudioChannel(getSystemOutputChannelNames((ushort)(this.MyDeviceManager as MainSurfaceDm).SingleEqOutput.EQStripIndex), getSystemOutputChannelNames((ushort)stripindex));
                  (this.MyDeviceManager as MainSurfaceDm).SingleEqOutput.EQStripIndex = stripindex;
                  CurrentSet.ActivateSet();
                }
                else
                {
                  // The input path indexes SystemInputChannelNames with both the stored and the
                  // new strip index unchanged.
                  CurrentSet.RenameAudioChannel(BaseObject.SystemInputChannelNames[(this.MyDeviceManager as MainSurfaceDm).SingleEq.EQStripIndex], BaseObject.SystemInputChannelNames[stripindex]);
                  (this.MyDeviceManager as MainSurfaceDm).SingleEq.EQStripIndex = stripindex;
                  CurrentSet.ActivateSet();
                }



                break;


            }
          }
          finally
          {
            UpperEncoderAssignmentMutex.ReleaseMutex();
          }
      }
      catch (Exception e)
      {
        Console.WriteLine(e.StackTrace);
      }
    }

    /// <summary>
    /// Maps hardware event IDs to upper encoder names in the device's HardwareEventMap. Each
    /// BankEventGGPP and MainEncoderChange_BEGGPP goes to name index (GG − 1) × 4 + (PP − 1), so
    /// BankEvent0302 maps to name 9. The map is a Dictionary, so calling this twice throws on
    /// duplicate keys.
    /// </summary>
    public void addHardwareEventsIn()
    {
      Dictionary<HardwareEventIds, String> m = (MyDeviceManager as SurfaceDevice).HardwareEventMap;

      #region Upper encoders

      m.Add(HardwareEventIds.BankEvent0101, UpperEncoderNames[0]);
      m.Add(HardwareEventIds.BankEvent0102, UpperEncoderNames[1]);
      m.Add(HardwareEventIds.BankEvent0103, UpperEncoderNames[2]);
      m.Add(HardwareEventIds.BankEvent0104, UpperEncoderNames[3]);
      m.Add(HardwareEventIds.BankEvent0201, UpperEncoderNames[4]);
      m.Add(HardwareEventIds.BankEvent0202, UpperEncoderNames[5]);
      m.Add(HardwareEventIds.BankEvent0203, UpperEncoderNames[6]);
      m.Add(HardwareEventIds.BankEvent0204, UpperEncoderNames[7]);
      m.Add(HardwareEventIds.BankEvent0301, UpperEncoderNames[8]);
      m.Add(HardwareEventIds.BankEvent0302, UpperEncoderNames[9]);
      m.Add(HardwareEventIds.BankEvent0303, UpperEncoderNames[10]);
      m.Add(HardwareEventIds.BankEvent0304, UpperEncoderNames[11]);
      m.Add(HardwareEventIds.BankEvent0401, UpperEncoderNames[12]);
      m.Add(HardwareEventIds.BankEvent0402, UpperEncoderNames[13]);
      m.Add(HardwareEventIds.BankEvent0403, UpperEncoderNames[14]);
      m.Add(HardwareEventIds.BankEvent0404, UpperEncoderNames[15]);

      // The encoder-change events reuse the same sixteen names, so a bank press and a turn on the
      // same encoder resolve to the same switch.
      m.Add(HardwareEventIds.MainEncoderChange_BE0101, UpperEncoderNames[0]);
      m.Add(HardwareEventIds.MainEncoderChange_BE0102, UpperEncoderNames[1]);
      m.Add(HardwareEventIds.MainEncoderChange_BE0103, UpperEncoderNames[2]);
      m.Add(HardwareEventIds.MainEncoderChange_BE0104, UpperEncoderNames[3]);
      m.Add(HardwareEventIds.MainEncoderChange_BE0201, UpperEncoderNames[4]);
      m.Add(HardwareEventIds.MainEncoderChange_BE0202, UpperEncoderNames[5]);
      m.Add(HardwareEventIds.MainEncoderChange_BE0203, UpperEncoderNames[6]);
      m.Add(HardwareEventIds.MainEncoderChange_BE0204, UpperEncoderNames[7]);
      m.Add(HardwareEventIds.MainEncoderChange_BE0301, UpperEncoderNames[8]);
      m.Add(HardwareEventIds.MainEncoderChange_BE0302, UpperEncoderNames[9]);
      m.Add(HardwareEventIds.MainEncoderChange_BE0303, UpperEncoderNames[10]);
      m.Add(HardwareEventIds.MainEncoderChange_BE0304, UpperEncoderNames[11]);
      m.Add(HardwareEventIds.MainEncoderChange_BE0401, UpperEncoderNames[12]);
      m.Add(HardwareEventIds.MainEncoderChange_BE0402, UpperEncoderNames[13]);
      m.Add(HardwareEventIds.MainEncoderChange_BE0403, UpperEncoderNames[14]);
      m.Add(HardwareEventIds.MainEncoderChange_BE0404, UpperEncoderNames[15]);

      #endregion

    }
  }
}
