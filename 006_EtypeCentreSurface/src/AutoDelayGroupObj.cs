/*
 * Models one delay group on the centre surface as a set of typed automation state variables, each
 * bound by reference to one slot of BaseObject.AutoDelayGroup chosen by the constructor's index.
 * The constructor builds SvMap from SvIdInitTable, and every later method reaches a variable
 * through that map by its control-group ID, so the map must be filled before messages,
 * subscriptions or cue operations arrive. ActivateAssignments fills a bulk subscription message
 * from ChannelLinkData and subscribes the matching variables to the delay group controller.
 * EntryPointMessage routes incoming data and RESTful messages to the variable named by the
 * message's parameter ID, while RecallCue and StoreCue move variable values to and from cue
 * storage, with recall running under CueLock.
 */
using System;
using System.Collections.Generic;
using Galritra;
using Galritra.Objects;
using Microsoft.Practices.EnterpriseLibrary.Logging;

using Galritra.Data;
using MelriRa.Properties;
using Galritra.Messages;
using SharedResources.StaticCueData;

namespace Etype_CentreSurface
{
  public class AutoDelayGroupObj : AutomationSurfaceObject
  {
      /// <summary>
      /// Backing store for MyDeviceManager; the constructor sets it to the same manager passed to
      /// the base class, and ActivateAssignments casts it to CentreSurfaceDm.
      /// </summary>
      private DeviceManager m_DeviceManager;

      //**** PUBLIC Member Variable declarations ******************************

      public Dictionary<StateVariableAuto.StateVariableAutoIDs.AutoDelayGroupCtrlGroupIDs, AutoStateVars> SvMap;

      /// <summary>
      /// Setting this replaces the manager used by ActivateAssignments; a value that is not a
      /// CentreSurfaceDm makes that method's cast throw InvalidCastException.
      /// </summary>
      public DeviceManager MyDeviceManager
      {
        get
        {
           return m_DeviceManager;
        }
        set
        {
          m_DeviceManager = value;
        }
      }

      //************************************************************************
      public static UInt16[,] ChannelLinkData = 
                          new UInt16[,] {
                                         {1,  (UInt16)StateVariableAuto.StateVariableAutoIDs.AutoDelayGroupCtrlGroupIDs.AssignmentBlock},
                                         {0,  (UInt16)StateVariableAuto.StateVariableAutoIDs.AutoDelayGroupCtrlGroupIDs.Name},
                                         {3,  (UInt16)StateVariableAuto.StateVariableAutoIDs.AutoDelayGroupCtrlGroupIDs.DelayTime},
                                         {11, (UInt16)StateVariableAuto.StateVariableAutoIDs.AutoDelayGroupCtrlGroupIDs.DGOutputMode}
                                        };

      //------------------------------------------------------------------------
      public static cSvDataTable[] SvIdInitTable = new cSvDataTable[] {
        new cSvDataTable((UInt16)StateVariableAuto.StateVariableAutoIDs.AutoDelayGroupCtrlGroupIDs.AssignmentBlock,        (byte)StateVariableAuto.eVariableType.VAR_TYPE_BLOCK,   "DGAssignmentBlock", AutoStateVars.eAutomationReplaytypes.Console, true),
        new cSvDataTable((UInt16)StateVariableAuto.StateVariableAutoIDs.AutoDelayGroupCtrlGroupIDs.Name,        (byte)StateVariableAuto.eVariableType.VAR_TYPE_STRING,   "DelayGroupName", AutoStateVars.eAutomationReplaytypes.Console, true),
        new cSvDataTable((UInt16)StateVariableAuto.StateVariableAutoIDs.AutoDelayGroupCtrlGroupIDs.DelayTime,        (byte)StateVariableAuto.eVariableType.VAR_TYPE_TIME,    "DelayGroupTime", AutoStateVars.eAutomationReplaytypes.Console, true),
        new cSvDataTable((UInt16)StateVariableAuto.StateVariableAutoIDs.AutoDelayGroupCtrlGroupIDs.DGOutputMode,        (byte)StateVariableAuto.eVariableType.VAR_TYPE_SWITCH,"DGChannelAssign", AutoStateVars.eAutomationReplaytypes.Console, true)
        };

      //**** Constructors ******************************************************
      public AutoDelayGroupObj(DeviceManager dm, int ind_index) : base(dm)
      {
        // Keys are control-group IDs taken from SvIdInitTable, so an ID that is not in that table
        // yields null from every lookup in this class.
        SvMap = new Dictionary<StateVariableAuto.StateVariableAutoIDs.AutoDelayGroupCtrlGroupIDs, AutoStateVars>();
        MyDeviceManager = dm;
        // This tag is read back in LocalRecallCueData as the cue control name for non-sequence
        // recall, so each variable's cue entries are filed under it.
        XmlAutoObjTag = "DelayGroup";
  
        int len = SvIdInitTable.Length;

        // Any exception, such as a duplicate ID making Dictionary.Add throw, is logged and
        // swallowed; rows already added stay in SvMap and later rows are skipped, leaving the
        // object partly built.
        try
        {
          // Each table row picks its wrapper class by AutoSvType, and every wrapper is given
          // BaseObject.AutoDelayGroup[ind_index] by ref, so all variables of one instance share
          // that slot; an ind_index outside the array throws on the first row.
          for (int i = 0 ; i < len   ; ++i)
          {

            // Cases compare against the numeric type code stored in the table; a type code with no
            // matching case adds nothing, so that ID never reaches SvMap.
            switch (SvIdInitTable[i].AutoSvType)
            {
              case (ushort)StateVariableAuto.eVariableType.VAR_TYPE_BLOCK:
                  AutoStateVarsBlock asvBlock = new AutoStateVarsBlock(SvIdInitTable[i].AutoXmlTag, ref BaseObject.AutoDelayGroup[ind_index]);
                  // Block values start as two-byte buffers in both directions; LocalRecallCueData
                  // compares DataToAudio with DataFromAudio, so both need to exist before a
                  // recall.
                  asvBlock.DataFromAudio = new byte[2];
                  asvBlock.DataToAudio = new byte[2];
                  // The replay mask is copied from the table row; every row here uses the Console
                  // scope.
                  asvBlock.SvReplayMask = SvIdInitTable[i].ReplayScope;
                  UInt16 blockID = SvIdInitTable[i].AutoSvID;
                  // The numeric ID from the table is cast back to the enum so it can key SvMap.
                  SvMap.Add((StateVariableAuto.StateVariableAutoIDs.AutoDelayGroupCtrlGroupIDs)(blockID), asvBlock);
                  // Parent is what LocalRecallCueData casts to AutomationSurfaceObject to read
                  // XmlAutoObjTag, so it must point at this object.
                  asvBlock.Parent = this;

                  break;

              case (ushort)StateVariableAuto.eVariableType.VAR_TYPE_BYTE:
                  AutoStateVarsByte asvByte = new AutoStateVarsByte(SvIdInitTable[i].AutoXmlTag, ref BaseObject.AutoDelayGroup[ind_index]);
                  UInt16 bytesID = SvIdInitTable[i].AutoSvID;

                  asvByte.SvReplayMask = SvIdInitTable[i].ReplayScope;
                  SvMap.Add((StateVariableAuto.StateVariableAutoIDs.AutoDelayGroupCtrlGroupIDs)bytesID, asvByte);
                  asvByte.Parent = this;

                  break;

              case (ushort)StateVariableAuto.eVariableType.VAR_TYPE_FREQ:
                  AutoStateVarsFreq asvFreq = new AutoStateVarsFreq(SvIdInitTable[i].AutoXmlTag, ref BaseObject.AutoDelayGroup[ind_index]);
                  UInt16 freqID = SvIdInitTable[i].AutoSvID;

                  asvFreq.SvReplayMask = SvIdInitTable[i].ReplayScope;
                  SvMap.Add((StateVariableAuto.StateVariableAutoIDs.AutoDelayGroupCtrlGroupIDs)freqID, asvFreq);
                  asvFreq.Parent = this;

                  break;

              case (ushort)StateVariableAuto.eVariableType.VAR_TYPE_GAIN:
                  AutoStateVarsGain asvGain = new AutoStateVarsGain(SvIdInitTable[i].AutoXmlTag, ref BaseObject.AutoDelayGroup[ind_index]);
                  UInt16 gainID = SvIdInitTable[i].AutoSvID;
                  asvGain.SvReplayMask = SvIdInitTable[i].ReplayScope;
                  SvMap.Add((StateVariableAuto.StateVariableAutoIDs.AutoDelayGroupCtrlGroupIDs)gainID, asvGain);
                  asvGain.Parent = this;

                  break;

              case (ushort)StateVariableAuto.eVariableType.VAR_TYPE_GAINS:
                  AutoStateVarsGain asvGains = new AutoStateVarsGain(SvIdInitTable[i].AutoXmlTag, ref BaseObject.AutoDelayGroup[ind_index]);
                  UInt16 gainsID = SvIdInitTable[i].AutoSvID;
                  asvGains.SvReplayMask = SvIdInitTable[i].ReplayScope;
                  SvMap.Add((StateVariableAuto.StateVariableAutoIDs.AutoDelayGroupCtrlGroupIDs)gainsID, asvGains);
                  asvGains.Parent = this;

                  break;

              case (UInt16)StateVariableAuto.eVariableType.VAR_TYPE_SWITCH:
                  AutoStateVarsSwitch asvSwitch = new AutoStateVarsSwitch(SvIdInitTable[i].AutoXmlTag, ref BaseObject.AutoDelayGroup[ind_index]);
                  UInt16 switchID = SvIdInitTable[i].AutoSvID;

                  asvSwitch.SvReplayMask = SvIdInitTable[i].ReplayScope;
                  SvMap.Add((StateVariableAuto.StateVariableAutoIDs.AutoDelayGroupCtrlGroupIDs)switchID, asvSwitch);
                  asvSwitch.Parent = this;

                  break;

                case (UInt16)StateVariableAuto.eVariableType.VAR_TYPE_STRING:
                  AutoStateVarsString asvString = new AutoStateVarsString(SvIdInitTable[i].AutoXmlTag, ref BaseObject.AutoDelayGroup[ind_index]);
                  UInt16 stringID = SvIdInitTable[i].AutoSvID;
                  asvString.SvReplayMask = SvIdInitTable[i].ReplayScope;
                  SvMap.Add((StateVariableAuto.StateVariableAutoIDs.AutoDelayGroupCtrlGroupIDs)stringID, asvString);
                  asvString.Parent = this;

                  break;

              case (ushort)StateVariableAuto.eVariableType.VAR_TYPE_TIME:
                  AutoStateVarsTime asvTime = new AutoStateVarsTime(SvIdInitTable[i].AutoXmlTag, ref BaseObject.AutoDelayGroup[ind_index]);
                  UInt16 timeID = SvIdInitTable[i].AutoSvID;

                  asvTime.SvReplayMask = SvIdInitTable[i].ReplayScope;
                  SvMap.Add((StateVariableAuto.StateVariableAutoIDs.AutoDelayGroupCtrlGroupIDs)timeID, asvTime);
                  asvTime.Parent = this;

                  break;
              }
            }
        }
        catch (Exception e)
        {
            // The first entry has no category; the second carries the full exception text under
            // the process name from settings.
            Logger.Write("CenterSurface Error in AutoDelayGroup");
            Logger.Write(string.Format("Exception {0}", e), MelriRa.Properties.ClassSettings.Default.ProcessName);
        }


      }

      //************************************************************************
      public BulkAudioSubscriptionMsg ActivateAssignments(int Index, BulkAudioSubscriptionMsg bulkAudioMessage)
      {
          //creates the audio message for channel assignements, 
          //activates subscriptions on the audio engine.
          CentreSurfaceDm dm = (CentreSurfaceDm)MyDeviceManager;
          // contSize is the row count of ChannelLinkData, four here; each row's first column is
          // the number passed to both SingleAudioLink and SubscribeTo, and its second column is
          // the state-variable ID looked up in SvMap.
          int contSize = ChannelLinkData.GetLength(0);

          // Handles and server ID are set before the loop because every subscription made in it
          // targets bulkAudioMessage.DestHandle.
          bulkAudioMessage.SrcHandle = dm.Handle;
          // Controller names are read at Index + 1, so Index 0 uses the name at position 1, and
          // Index must stay at least two below the array length.
          bulkAudioMessage.DestHandle = dm.GetAudioHandle(BaseObject.DelaygroupControllerNames[Index + 1]);
          bulkAudioMessage.SourceServerID = dm.DeviceServerID;

          for (int i = 0; i < contSize; i++)
          {
              // For the row {3, DelayTime}, this adds a link carrying 3, this object's base handle
              // and the DelayTime ID, and the lines below then subscribe the DelayTime variable on
              // 3 to the controller.
              bulkAudioMessage.addedAudioChannelIn(new SingleAudioLink(ChannelLinkData[i, 0], base.Handle, ChannelLinkData[i, 1]));
              AutoStateVars asv;
              // Every ID in column two must be in SvMap; if TryGetValue fails, asv is null, the
              // next line throws NullReferenceException, and with no catch here it reaches the
              // caller after links up to that row were added.
              SvMap.TryGetValue((StateVariableAuto.StateVariableAutoIDs.AutoDelayGroupCtrlGroupIDs)ChannelLinkData[i, 1], out asv);
              asv.SubscribeTo(ChannelLinkData[i, 0], bulkAudioMessage.DestHandle, Message.eServerIDs.CNTL_ENG);
          }
          // Returns the same message instance it was given, now filled in.
          return bulkAudioMessage;
      }
      //************************************************************************

      public override UInt16 EntryPointMessage(Message message)
      {
      UInt16 reply = 0;

      try
      {
        // Data and RESTful messages carry the parameter ID of the target variable; an ID not in
        // SvMap leaves the variable null, and that null is passed to DecodeMessage unchanged.
        switch (message.MessageType)
        {
          case Message.eMsgType.DataMsg:
            DataMsg dataMsg = (DataMsg)message;
            reply = dataMsg.SvParamID;
            AutoStateVars autosv;
            SvMap.TryGetValue((StateVariableAuto.StateVariableAutoIDs.AutoDelayGroupCtrlGroupIDs)reply, out autosv);
            DecodeMessage(message, autosv);

            break;
            
          // RESTful messages read SvParamID from the base Message without a cast, then follow the
          // same lookup and decode as DataMsg.
          case Message.eMsgType.RESTFUL_MSG:
              reply = message.SvParamID;
              AutoStateVars asv;
              SvMap.TryGetValue((StateVariableAuto.StateVariableAutoIDs.AutoDelayGroupCtrlGroupIDs)reply, out asv);
              DecodeMessage(message, asv);

              break;

          default:
            // Other message types go to the base handler without touching SvMap.
            AutoEntryPointMessage(message);

            break;
        }
      }
      catch (Exception e)
      {
          // Exceptions from casting or decoding are reported through Globals.ReportMsgError and do
          // not reach the caller.
          Globals.ReportMsgError(e);
      }

      // Returns 0 on every path, whichever ID was handled.
      return 0 ;
    }

     //************************************************************************
      public override AutoStateVars getAutoSV(ushort SvNumber)
      {
        AutoStateVars retVal ;

        // TryGetValue sets retVal to null when the ID is missing, so callers get null rather than
        // an exception for unknown numbers.
        SvMap.TryGetValue((StateVariableAuto.StateVariableAutoIDs.AutoDelayGroupCtrlGroupIDs)SvNumber, out retVal);

        return retVal;
      }
      //************************************************************************
      public void RecallCue(string cueLocation, ulong replayScopeMask)
      {
        // replayScopeMask is a ulong, so once boxed into OptParams it matches the UInt64 branch in
        // LocalRecallCueData and becomes recallCueScope; this entry point never takes the sequence
        // path.
        LocalRecallCueData<StateVariableAuto.StateVariableAutoIDs.AutoDelayGroupCtrlGroupIDs>(SvMap, cueLocation, replayScopeMask);
      }

      public void StoreCue(CueSaveType saveType)
      {
        // Storing delegates to the base StoreCueItem with the same SvMap, tagging the entries with
        // ChannelType.DelayGroup.
        StoreCueItem<StateVariableAuto.StateVariableAutoIDs.AutoDelayGroupCtrlGroupIDs>(saveType, SvMap, ChannelType.DelayGroup);
      }

      /// <summary>
      /// Reads a stored value for each variable in SvMap from CueMaster, writes it to DataToAudio
      /// and notifies subscribers when it differs from DataFromAudio or when reportOnDiff is false.
      /// OptParams[0] is the cue location; OptParams[1] is either a UInt64 replay scope or a string
      /// target that switches to sequence access, in which case OptParams[2] is a string subsection
      /// or a List&lt;string&gt; of XML tags limiting which variables are recalled.
      /// </summary>
      private void LocalRecallCueData<Tkey>(Dictionary<Tkey, AutoStateVars> SvMap, params object[] OptParams)
      {
          string CueValue = null;
          bool EncounteredProblem = false;
          // The whole recall runs under CueLock, and the early return inside the loop still
          // releases it.
          lock (CueLock)
          {
              //Get Params and set current values
              ulong recallCueScope = 1;
              string cueTarget = "";
              string cueSubSection = null;
              bool isSequenceAccess = false;
              bool hasCueAccessRestrictions = false;
              List<string> specificCueRecallParams = null;
              // OptParams[0] must be present and non-null; an empty array or a null first entry
              // throws here, outside the per-variable try.
              string cueLocation = OptParams[0].ToString();

              // Without a second parameter, recallCueScope stays at 1 and each variable is read
              // under its own ChannelName and parent tag.
              if ((OptParams.Length > 1) && OptParams[1] != null)
              {
                  // Types are matched exactly, so an int or long scope passes neither test and is
                  // ignored, leaving the scope at 1.
                  if (OptParams[1].GetType() == typeof(UInt64))
                  {
                      recallCueScope = Convert.ToUInt64(OptParams[1]);
                  }
                  else if (OptParams[1].GetType() == typeof(String))
                  {
                      cueTarget = OptParams[1].ToString();
                      // A string second parameter means every variable is read from that one
                      // target under the sequence control name.
                      isSequenceAccess = true;
                      if ((OptParams.Length > 2) && OptParams[2] != null)
                      {
                          if (OptParams[2].GetType() == typeof(String))
                          {
                              cueSubSection = OptParams[2].ToString();
                          }
                          else
                          {
                              // Any non-string third parameter is cast to List<string>, and
                              // another type throws InvalidCastException out of the method; an
                              // empty list leaves recall unrestricted.
                              specificCueRecallParams = (List<string>)OptParams[2];
                              if (specificCueRecallParams != null && specificCueRecallParams.Count > 0)
                              {
                                  hasCueAccessRestrictions = true;
                              }
                          }
                      }
                  }
              }

              foreach (KeyValuePair<Tkey, AutoStateVars> entry in SvMap)
              {
                  // A failed read on the previous variable ends the whole recall here, skipping
                  // later variables and the cache clear at the end, while earlier variables keep
                  // their new values; a failure on the last variable is not seen by this check, so
                  // the loop ends normally.
                  if (EncounteredProblem)
                  {
                      return;
                  }
                  AutoStateVars asv = entry.Value;
                  // In sequence mode every variable is looked up under the passed target;
                  // otherwise each pass overwrites cueTarget with that variable's own ChannelName.
                  cueTarget = !isSequenceAccess ? asv.ChannelName : cueTarget;
                  // The control name is the fixed "LIB_Sequence" in sequence mode, otherwise the
                  // parent's XmlAutoObjTag, which is "DelayGroup" for variables built by this
                  // class.
                  string cueCtrl = isSequenceAccess ? "LIB_Sequence" : ((AutomationSurfaceObject)asv.Parent).XmlAutoObjTag;
                  string xTagName = asv.XmlTag;
                  // With a restriction list, only variables whose XmlTag is in it are recalled; a
                  // list holding just "DelayGroupTime" recalls only the delay time variable.
                  if (!hasCueAccessRestrictions || (specificCueRecallParams.Find(s => s == xTagName) != null))
                  {
                      try
                      {
                          // Dispatch is on the exact runtime class name, so a subclass of one of
                          // these wrappers matches no case and is skipped.
                          switch (asv.GetType().Name)
                          {
                              case "AutoStateVarsPercentage":
                                  // ReadCueValue returning false sets the flag that stops the loop
                                  // on the next pass; returning true with a null or empty value
                                  // leaves this variable unchanged.
                                  if (CueMaster.ReadCueValue(cueLocation, cueSubSection, cueTarget, cueCtrl, xTagName, ref CueValue))//get the value
                                  {
                                      if (!string.IsNullOrEmpty(CueValue))
                                      {
                                          ((AutoStateVarsPercentage)asv).DataToAudio = Convert.ToSingle(CueValue, CultureNumberFormat);
                                          // The float comparison is exact, and reportOnDiff false
                                          // forces a notify even when the value is unchanged.
                                          if (((AutoStateVarsPercentage)asv).DataToAudio != ((AutoStateVarsPercentage)asv).DataFromAudio || !reportOnDiff)
                                          {
                                              ((AutoStateVars)(AutoStateVarsPercentage)asv).NotifySubscriber(true, recallCueScope, true);
                                          }
                                      }
                                  }
                                  else
                                  {
                                      EncounteredProblem = true;
                                  }
                                  break;

                              case "AutoStateVarsDegree":
                                  if (CueMaster.ReadCueValue(cueLocation, cueSubSection, cueTarget, cueCtrl, xTagName, ref CueValue))//get the value
                                  {
                                      if (!string.IsNullOrEmpty(CueValue))
                                      {
                                          ((AutoStateVarsDegree)asv).DataToAudio = Convert.ToSingle(CueValue, CultureNumberFormat);
                                          if (((AutoStateVarsDegree)asv).DataToAudio != ((AutoStateVarsDegree)asv).DataFromAudio || !reportOnDiff)
                                          {
                                              ((AutoStateVars)(AutoStateVarsDegree)asv).NotifySubscriber(true, recallCueScope, true);
                                          }
                                      }
                                  }
                                  else
                                  {
                                      EncounteredProblem = true;
                                  }
                                  break;

                              case "AutoStateVarsBlock":
                                  if (CueMaster.ReadCueValue(cueLocation, cueSubSection, cueTarget, cueCtrl, xTagName, ref CueValue))
                                  {
                                      if (!string.IsNullOrEmpty(CueValue))
                                      {
                                          ((AutoStateVarsBlock)asv).DataToAudio = Convert.FromBase64String(CueValue);
                                          byte[] replayData = ((AutoStateVarsBlock)asv).DataToAudio;
                                          byte[] lastData = ((AutoStateVarsBlock)asv).DataFromAudio;
                                          bool dataWasDifferent = false;
                                          // With equal lengths the arrays are compared byte by
                                          // byte; {0x00, 0x05} against {0x00, 0x04} differs at
                                          // index 1, so dataWasDifferent is set and subscribers
                                          // are notified.
                                          if (replayData.Length != lastData.Length || !reportOnDiff)
                                          {
                                              ((AutoStateVars)(AutoStateVarsBlock)asv).NotifySubscriber(true, recallCueScope, true);
                                          }
                                          else
                                          {
                                              for (int i = 0; i < replayData.Length; i++)
                                              {
                                                  if (replayData[i] != lastData[i])
                                                  {
                                                      dataWasDifferent = true;
                                                      break;
                                                  }
                                              }
                                          }
                                          if (dataWasDifferent || !reportOnDiff)
                                          {
                                              ((AutoStateVars)(AutoStateVarsBlock)asv).NotifySubscriber(true, recallCueScope, true);
                                          }
                                          else if (replayData.Length == 1 && replayData[0] == 0xFF)
                                          {
                                              ((AutoStateVars)(AutoStateVarsBlock)asv).NotifySubscriber(true, recallCueScope, true);
                                          }
                                      }
                                  }
                                  else
                                  {
                                      EncounteredProblem = true;
                                  }
                                  break;

                              case "AutoStateVarsByte":
                                  if (CueMaster.ReadCueValue(cueLocation, cueSubSection, cueTarget, cueCtrl, xTagName, ref CueValue))//get the value
                                  {
                                      if (!string.IsNullOrEmpty(CueValue))
                                      {
                                          ((AutoStateVarsByte)asv).DataToAudio = (byte)Convert.ToSingle(CueValue, CultureNumberFormat);
                                          if (((AutoStateVarsByte)asv).DataToAudio != ((AutoStateVarsByte)asv).DataFromAudio || !reportOnDiff)
                                          {
                                              ((AutoStateVars)(AutoStateVarsByte)asv).NotifySubscriber(true, recallCueScope, true);
                                          }
                                      }
                                  }
                                  else
                                  {
                                      EncounteredProblem = true;
                                  }
                                  break;

                              case "AutoStateVarsFloat":
                                  if (CueMaster.ReadCueValue(cueLocation, cueSubSection, cueTarget, cueCtrl, xTagName, ref CueValue))//get the value
                                  {
                                      if (!string.IsNullOrEmpty(CueValue))
                                      {
                                          ((AutoStateVarsFloat)asv).DataToAudio = Convert.ToSingle(CueValue, CultureNumberFormat);
                                          if (((AutoStateVarsFloat)asv).DataToAudio != ((AutoStateVarsFloat)asv).DataFromAudio || !reportOnDiff)
                                          {
                                              ((AutoStateVars)(AutoStateVarsFloat)asv).NotifySubscriber(true, recallCueScope, true);
                                          }
                                      }
                                  }
                                  else
                                  {
                                      EncounteredProblem = true;
                                  }
                                  break;

                              case "AutoStateVarsFreq":
                                  if (CueMaster.ReadCueValue(cueLocation, cueSubSection, cueTarget, cueCtrl, xTagName, ref CueValue))//get the value
                                  {
                                      if (!string.IsNullOrEmpty(CueValue))
                                      {
                                          ((AutoStateVarsFreq)asv).DataToAudio = Convert.ToSingle(CueValue, CultureNumberFormat);
                                          if (((AutoStateVarsFreq)asv).DataToAudio != ((AutoStateVarsFreq)asv).DataFromAudio || !reportOnDiff)
                                          {
                                              ((AutoStateVars)(AutoStateVarsFreq)asv).NotifySubscriber(true, recallCueScope, true);
                                          }
                                      }
                                  }
                                  else
                                  {
                                      EncounteredProblem = true;
                                  }
                                  break;

                              case "AutoStateVarsGain":
                                  if (CueMaster.ReadCueValue(cueLocation, cueSubSection, cueTarget, cueCtrl, xTagName, ref CueValue))//get the value
                                  {
                                      if (!string.IsNullOrEmpty(CueValue))
                                      {
                                          ((AutoStateVarsGain)asv).DataToAudio = Convert.ToSingle(CueValue, CultureNumberFormat);
                                          if (((AutoStateVarsGain)asv).DataToAudio != ((AutoStateVarsGain)asv).DataFromAudio || !reportOnDiff)
                                          {
                                              ((AutoStateVars)(AutoStateVarsGain)asv).NotifySubscriber(true, recallCueScope, true);
                                          }
                                      }
                                  }
                                  else
                                  {
                                      EncounteredProblem = true;
                                  }
                                  break;

                              case "AutoStateVarsRatio":
                                  if (CueMaster.ReadCueValue(cueLocation, cueSubSection, cueTarget, cueCtrl, xTagName, ref CueValue))//get the value
                                  {
                                      if (!string.IsNullOrEmpty(CueValue))
                                      {
                                          ((AutoStateVarsRatio)asv).DataToAudio = Convert.ToSingle(CueValue, CultureNumberFormat);
                                          if (((AutoStateVarsRatio)asv).DataToAudio != ((AutoStateVarsRatio)asv).DataFromAudio || !reportOnDiff)
                                          {
                                              ((AutoStateVars)(AutoStateVarsRatio)asv).NotifySubscriber(true, recallCueScope, true);
                                          }
                                      }
                                  }
                                  else
                                  {
                                      EncounteredProblem = true;
                                  }
                                  break;

                              case "AutoStateVarsQ":
                                  if (CueMaster.ReadCueValue(cueLocation, cueSubSection, cueTarget, cueCtrl, xTagName, ref CueValue))//get the value
                                  {
                                      if (!string.IsNullOrEmpty(CueValue))
                                      {
                                          ((AutoStateVarsQ)asv).DataToAudio = Convert.ToSingle(CueValue, CultureNumberFormat);
                                          if (((AutoStateVarsQ)asv).DataToAudio != ((AutoStateVarsQ)asv).DataFromAudio || !reportOnDiff)
                                          {
                                              ((AutoStateVars)(AutoStateVarsQ)asv).NotifySubscriber(true, recallCueScope, true);
                                          }
                                      }
                                  }
                                  else
                                  {
                                      EncounteredProblem = true;
                                  }
                                  break;

                              case "AutoStateVarsString":
                                  if (CueMaster.ReadCueValue(cueLocation, cueSubSection, cueTarget, cueCtrl, xTagName, ref CueValue))//get the value
                                  {
                                      if (!string.IsNullOrEmpty(CueValue))
                                      {
                                          ((AutoStateVarsString)asv).DataToAudio = CueValue;
                                          // Strings compare by value, so an identical stored text
                                          // causes no notify while reportOnDiff is true.
                                          if (((AutoStateVarsString)asv).DataToAudio != ((AutoStateVarsString)asv).DataFromAudio || !reportOnDiff)
                                          {
                                              ((AutoStateVars)(AutoStateVarsString)asv).NotifySubscriber(true, recallCueScope, true);
                                          }
                                      }
                                  }
                                  else
                                  {
                                      EncounteredProblem = true;
                                  }
                                  break;

                              case "AutoStateVarsSwitch":
                              if (CueMaster.ReadCueValue(cueLocation, cueSubSection, cueTarget, cueCtrl, xTagName, ref CueValue))//get the value
                              {
                                    if (!string.IsNullOrEmpty(CueValue))
                                    {
                                        ((AutoStateVarsSwitch)asv).DataToAudio = (byte)Convert.ToSingle(CueValue, CultureNumberFormat);
                                        if (((AutoStateVarsSwitch)asv).DataToAudio != ((AutoStateVarsSwitch)asv).DataFromAudio || !reportOnDiff)
                                        {
                                            ((AutoStateVars)(AutoStateVarsSwitch)asv).NotifySubscriber(true, recallCueScope, true);
                                        }
                                    }
                              }
                              else
                              {
                                  EncounteredProblem = true;
                              }
                              break;

                          case "AutoStateVarsSwitch16":
                              if (CueMaster.ReadCueValue(cueLocation, cueSubSection, cueTarget, cueCtrl, xTagName, ref CueValue))//get the value
                              {
                                  if (!string.IsNullOrEmpty(CueValue))
                                  {
                                      ((AutoStateVarsSwitch16)asv).DataToAudio = (UInt16)Convert.ToSingle(CueValue, CultureNumberFormat);
                                      if (((AutoStateVarsSwitch16)asv).DataToAudio != ((AutoStateVarsSwitch16)asv).DataFromAudio || !reportOnDiff)
                                      {
                                          ((AutoStateVars)(AutoStateVarsSwitch16)asv).NotifySubscriber(true, recallCueScope, true);
                                      }
                                  }
                              }
                              else
                              {
                                  EncounteredProblem = true;
                              }
                              break;

                          case "AutoStateVarsTime":
                            if (CueMaster.ReadCueValue(cueLocation, cueSubSection, cueTarget, cueCtrl, xTagName, ref CueValue))//get the value
                            {
                                  if (!string.IsNullOrEmpty(CueValue))
                                  {
                                      ((AutoStateVarsTime)asv).DataToAudio = (float)Convert.ToDouble(CueValue, CultureNumberFormat);
                                      if (((AutoStateVarsTime)asv).DataToAudio != ((AutoStateVarsTime)asv).DataFromAudio || !reportOnDiff)
                                      {
                                          ((AutoStateVars)(AutoStateVarsTime)asv).NotifySubscriber(true, recallCueScope, true);
                                      }
                                  }
                            }
                            else
                            {
                                EncounteredProblem = true;
                            }
                            break;
                          }
                      }
                      catch (Exception e)
                      {
                          // Parse and decode errors for one variable are logged and the loop
                          // carries on with the next; they do not set EncounteredProblem.
                          Logger.Write(string.Format("Recall Cue exception {0}", e), MelriRa.Properties.ClassSettings.Default.ProcessName);
                      }
                  }
              }
              // Sequence access clears CueMaster's cache once the loop finishes; the early return
              // after a failed read skips this.
              if (isSequenceAccess)
              {
                  CueMaster.ClearCache();
              }
          }
      }
  }
}
