/*
 * Creates and runs the automation state variables for one delay group on the centre surface. The
 * constructor goes through the static SvIdInitTable and creates one state variable object for each
 * entry. It sets this object as each variable's Parent and stores the variable in SvMap under its
 * ID, and every other method finds variables through that map. ActivateAssignments builds a bulk
 * audio subscription from the ChannelLinkData rows and subscribes the matching variables.
 * EntryPointMessage sends each incoming message to the variable it names, and RecallCue and
 * StoreCue move variable values between cue storage and the audio side, with recall running under
 * CueLock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Galritra.Objects;
using Galritra.Objects.StateVariableAuto;
using Galritra.Messages;
using Galritra.Data;
using MelriRa.Properties;
using SharedResources;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using CyneVex;



/* Automatic created mixer source file

Creates the automation structure objects

 */

namespace Etype_CentreSurface
{
	/// <summary>
	/// Automation surface object for one delay group. It is built with a device manager and an
	/// index that selects which AutoDelayGroup element its state variables are bound to.
	/// </summary>
	public class AutoDelayGroupObj: AutomationSurfaceObject
	{
		/// <summary>
		/// Maps each delay group control ID to the state variable object created for it. The
		/// constructor fills it, and message routing, getAutoSV, assignment activation and cue
		/// recall and storage all read from it. A lookup of an ID that is not in the map returns
		/// null.
		/// </summary>
		public Dictionary<StateVariableAutoIDs.AutoDelayGroupCtrlGroupIDs, AutoStateVars> SvMap; 
		
		/// <summary>
		/// Holds the same device manager that is passed to the base constructor.
		/// ActivateAssignments casts it to CentreSurfaceDm to get handles and the server ID.
		/// </summary>
		private DeviceManager m_DeviceManager;
        public DeviceManager MyDeviceManager
        {
            get { return m_DeviceManager; }
            set { m_DeviceManager = value; }
        }
		/// <summary>
		/// ind_index picks the AutoDelayGroup element that every state variable created here
		/// receives by reference, so all variables of one instance share that one element.
		/// </summary>
		public AutoDelayGroupObj(DeviceManager dm, int ind_index)
			:base(dm)
        // --- Constructor ---
		{
            // Creates the map before the loop fills it. If construction fails partway, the map
            // keeps only the variables added before the failure.
            SvMap = new Dictionary<StateVariableAutoIDs.AutoDelayGroupCtrlGroupIDs, AutoStateVars>();
            MyDeviceManager = dm;
            // Parent is set to this object for every variable, so non-library cue recall reads
            // this tag through AutoMod.Parent and uses it as the XML sequence root.
            XmlAutoObjTag = "DelayGroup";
            // Create all state variables
            int numOfStateVars = SvIdInitTable.Length;
            // Any exception, such as Dictionary.Add throwing on a duplicate ID in SvIdInitTable,
            // ends the loop. It is then only logged, so the object stays usable but has only the
            // variables added before the failure.
            try
            {
                // Variables are created in table order. With the current table, that is the
                // assignment block, then the name string, then the delay time, then the channel
                // assign switch.
                for (int variableIdx = 0; variableIdx < numOfStateVars; variableIdx++)
                {
                    // The table's type code selects the concrete state variable class. A type code
                    // with no case here is skipped without creating a variable, so no map entry
                    // exists for that ID.
                    switch ((AutoStateVarsTypes)SvIdInitTable[variableIdx].AutoSvType)
                    {
                        case AutoStateVarsTypes.AutoSvBlock:
                            // Block variables get two-byte buffers in both directions. Cue recall
                            // compares these buffers by length and by byte, so a recalled block of
                            // a different length always counts as changed.
                            AutoStateVarsBlock AutoSvBlock = new AutoStateVarsBlock(SvIdInitTable[variableIdx].AutoXmlTag, ref AutoDelayGroup[ind_index]);
                            AutoSvBlock.DataFromAudio = new byte[2];
                            AutoSvBlock.DataToAudio = new byte[2];

                            // The replay scope from the table is copied to each variable. Every
                            // current table entry uses NotReplayable.
                            AutoSvBlock.SvReplayMask = SvIdInitTable[variableIdx].ReplayScope;

                            // The table's UInt16 ID is cast back to the control group enum so it
                            // matches the key type that getAutoSV, EntryPointMessage and
                            // ActivateAssignments use for lookups.
                            SvMap.Add((StateVariableAutoIDs.AutoDelayGroupCtrlGroupIDs)(SvIdInitTable[variableIdx].AutoSvID), AutoSvBlock);
                            // Setting Parent lets LocalRecallCueData reach this object's
                            // XmlAutoObjTag from a variable alone.
                            AutoSvBlock.Parent = this;
                            break;
                        case AutoStateVarsTypes.AutoSvByte:
                            AutoStateVarsByte AutoSvByte = new AutoStateVarsByte(SvIdInitTable[variableIdx].AutoXmlTag, ref AutoDelayGroup[ind_index]);
                            AutoSvByte.SvReplayMask = SvIdInitTable[variableIdx].ReplayScope;

                            SvMap.Add((StateVariableAutoIDs.AutoDelayGroupCtrlGroupIDs)(SvIdInitTable[variableIdx].AutoSvID), AutoSvByte);
                            AutoSvByte.Parent = this;
                            break;
                        case AutoStateVarsTypes.AutoSvFreq:
                            AutoStateVarsFreq AutoSvFreq = new AutoStateVarsFreq(SvIdInitTable[variableIdx].AutoXmlTag, ref AutoDelayGroup[ind_index]);
                            AutoSvFreq.SvReplayMask = SvIdInitTable[variableIdx].ReplayScope;

                            SvMap.Add((StateVariableAutoIDs.AutoDelayGroupCtrlGroupIDs)(SvIdInitTable[variableIdx].AutoSvID), AutoSvFreq);
                            AutoSvFreq.Parent = this;
                            break;
                        case AutoStateVarsTypes.AutoSvGain:
                            AutoStateVarsGain AutoSvGain = new AutoStateVarsGain(SvIdInitTable[variableIdx].AutoXmlTag, ref AutoDelayGroup[ind_index]);
                            AutoSvGain.SvReplayMask = SvIdInitTable[variableIdx].ReplayScope;

                            SvMap.Add((StateVariableAutoIDs.AutoDelayGroupCtrlGroupIDs)(SvIdInitTable[variableIdx].AutoSvID), AutoSvGain);
                            AutoSvGain.Parent = this;
                            break;
                        // The AutoSvGain10 type code creates the same AutoStateVarsGain class as
                        // AutoSvGain. Cue recall therefore handles it through the
                        // "AutoStateVarsGain" branch, which matches on the runtime class name.
                        case AutoStateVarsTypes.AutoSvGain10:
                            AutoStateVarsGain AutoSvGain10 = new AutoStateVarsGain(SvIdInitTable[variableIdx].AutoXmlTag, ref AutoDelayGroup[ind_index]);
                            AutoSvGain10.SvReplayMask = SvIdInitTable[variableIdx].ReplayScope;

                            SvMap.Add((StateVariableAutoIDs.AutoDelayGroupCtrlGroupIDs)(SvIdInitTable[variableIdx].AutoSvID), AutoSvGain10);
                            AutoSvGain10.Parent = this;
                            break;
                        case AutoStateVarsTypes.AutoSvSwitch:
                            AutoStateVarsSwitch AutoSvSwitch = new AutoStateVarsSwitch(SvIdInitTable[variableIdx].AutoXmlTag, ref AutoDelayGroup[ind_index]);
                            AutoSvSwitch.SvReplayMask = SvIdInitTable[variableIdx].ReplayScope;

                            SvMap.Add((StateVariableAutoIDs.AutoDelayGroupCtrlGroupIDs)(SvIdInitTable[variableIdx].AutoSvID), AutoSvSwitch);
                            AutoSvSwitch.Parent = this;
                            break;
                        case AutoStateVarsTypes.AutoSvString:
                            AutoStateVarsString AutoSvString = new AutoStateVarsString(SvIdInitTable[variableIdx].AutoXmlTag, ref AutoDelayGroup[ind_index]);
                            AutoSvString.SvReplayMask = SvIdInitTable[variableIdx].ReplayScope;

                            SvMap.Add((StateVariableAutoIDs.AutoDelayGroupCtrlGroupIDs)(SvIdInitTable[variableIdx].AutoSvID), AutoSvString);
                            AutoSvString.Parent = this;
                            break;
                        case AutoStateVarsTypes.AutoSvTime:
                            AutoStateVarsTime AutoSvTime = new AutoStateVarsTime(SvIdInitTable[variableIdx].AutoXmlTag, ref AutoDelayGroup[ind_index]);
                            AutoSvTime.SvReplayMask = SvIdInitTable[variableIdx].ReplayScope;

                            SvMap.Add((StateVariableAutoIDs.AutoDelayGroupCtrlGroupIDs)(SvIdInitTable[variableIdx].AutoSvID), AutoSvTime);
                            AutoSvTime.Parent = this;
                            break;

                    }
                }
            }
            catch (Exception ex)
            {
                // Writes a fixed error line first, then the exception text under the process name
                // from settings. Construction still completes, so the caller gets an object that
                // may have an incomplete SvMap.
                Logger.Write("CenterSurface Error in AutoDelayGroup"); Logger.Write(string.Format("Exception {0}", ex), ClassSettings.Default.ProcessName);
            }
        }  // Constructor


        //---- Add audio assingments of a DelayGroup
        public BulkAudioSubscriptionMsg ActivateAssignments(int Index, BulkAudioSubscriptionMsg bulkAudioMessage)
        {
            // This cast throws InvalidCastException if the device manager is not a
            // CentreSurfaceDm, and nothing in this method catches that exception.
            CentreSurfaceDm myDm = (CentreSurfaceDm)MyDeviceManager;
            // GetLength(0) counts the rows of the two-column link table. With the current data it
            // is 4, so four links are added and four subscriptions are made.
            int numOfLinks = ChannelLinkData.GetLength(0);
            bulkAudioMessage.SrcHandle = myDm.Handle;
            // Index is offset by one when reading DelaygroupControllerNames, so Index 0 resolves
            // the controller stored at position 1. The resulting handle is also used for every
            // subscription below.
            bulkAudioMessage.DestHandle = myDm.GetAudioHandle(DelaygroupControllerNames[Index + 1]);
            bulkAudioMessage.SourceServerID = myDm.DeviceServerID;
            for (int linkIdx = 0; linkIdx < numOfLinks; linkIdx++)
            {
                // Each row becomes one audio link. Column 0 is passed first, this object's handle
                // second, and column 1 third, so the same pair of values drives both the link and
                // the subscription.
                bulkAudioMessage.addedAudioChannelIn(
                        new SingleAudioLink(ChannelLinkData[linkIdx, 0],
                                            this.Handle,
                                            ChannelLinkData[linkIdx, 1]));


                AutoStateVars Av;
                // Column 1 of the row must be the ID of a variable in SvMap. Otherwise Av stays
                // null and the SubscribeTo call below throws, which stops the loop with the
                // message only partly filled.
                SvMap.TryGetValue((StateVariableAutoIDs.AutoDelayGroupCtrlGroupIDs)ChannelLinkData[linkIdx, 1], out Av);
                // Each linked variable subscribes to the column 0 value at the destination handle
                // through the meter server. For example, the row {0x03, 0x02} subscribes the
                // variable with ID 2 to value 3.
                Av.SubscribeTo(ChannelLinkData[linkIdx, 0],
                                      bulkAudioMessage.DestHandle,
                                      Message.eServerIDs.MeterServer);



            }
            // Returns the same message object the caller passed in, after setting its handles and
            // server ID and adding one link per table row.
            return bulkAudioMessage;
        }

		/// <summary>
		/// Routes one incoming message and always returns 0, whether the message was handled or
		/// raised an exception.
		/// </summary>
		public override UInt16 EntryPointMessage(Message message)
		// --- Audio message processing
		{
            UInt16 SvNumber = 0;
            try
            {


                // Init and data messages go to the state variable named by their SvParamID. Every
                // other message type is handled by the base class's AutoEntryPointMessage.
                switch (message.MessageType)
                {
                    case Message.eMsgType.InitMsgType:
                        SvNumber = message.SvParamID;
                        AutoStateVars Mod;
                        // If SvParamID has no entry in SvMap, Mod is null and is still passed to
                        // DecodeMessage. The null case is left to DecodeMessage.
                        SvMap.TryGetValue((StateVariableAutoIDs.AutoDelayGroupCtrlGroupIDs)SvNumber, out Mod);
                        DecodeMessage(message, Mod);
                        break;
                    case Message.eMsgType.DataMsg:
                        // A DataMsg type code must come with an object of class DataMsg, or this
                        // cast throws. Any such exception is handed to ReportMsgError by the catch
                        // below.
                        DataMsg LocalMessage = (DataMsg)message;
                        SvNumber = LocalMessage.SvParamID;
                        AutoStateVars ModMod;
                        SvMap.TryGetValue((StateVariableAutoIDs.AutoDelayGroupCtrlGroupIDs)SvNumber, out ModMod);
                        DecodeMessage(LocalMessage, ModMod);
                        break;
                    default:
                        AutoEntryPointMessage(message);
                        break;
                }
            }
            catch (Exception ex) { Galritra.Globals.ReportMsgError(ex); };
            // The return value carries no status, so callers cannot tell handled messages from
            // failed ones.
            return 0;

        }


        /// <summary>
        /// Returns the state variable for the given ID, or null when SvMap has no entry for it. The
        /// result comes from TryGetValue, which leaves the out value as null on a miss.
        /// </summary>
        public override AutoStateVars getAutoSV(UInt16 SvNumber)
		{
            AutoStateVars AutoMod;
            SvMap.TryGetValue((StateVariableAutoIDs.AutoDelayGroupCtrlGroupIDs)SvNumber, out AutoMod);
            return AutoMod;
		}

		
        /// <summary>
        /// Recalls every variable from the cue at cueLocation. The mask is boxed as a UInt64, so
        /// LocalRecallCueData treats it as the replay scope rather than a channel name. For
        /// example, RecallCue("x", 4) notifies with scope 4.
        /// </summary>
        public void RecallCue(string cueLocation, UInt64 replayScopeMask)
        {
            LocalRecallCueData(SvMap, new Object[] { cueLocation, replayScopeMask});
        }

        /// <summary>
        /// Hands the whole SvMap to the base StoreCueItem, tagged with the DelayGroup channel type.
        /// </summary>
        public void StoreCue(StaticCueData.CueSaveType saveType)
        {
            StoreCueItem(saveType, SvMap, StaticCueData.ChannelType.DelayGroup);
        }

		
        /// <summary>
        /// OptParams[0] is the cue file name and is required. A UInt64 in OptParams[1] sets the
        /// replay scope. A string in OptParams[1] selects library mode, which reads every value
        /// from that named channel. In library mode, OptParams[2] can be a filter tag string or a
        /// tag list that limits which variables are recalled.
        /// </summary>
        private void LocalRecallCueData<Tkey>(Dictionary<Tkey, AutoStateVars> SvMap, params Object[] OptParams)
        // Recall from memory the channel data and write it to the State vars	
        {
            String CueValue = null;
            bool ParsingError = false;
            // The whole recall, including the cache clear at the end, runs under CueLock, so two
            // recalls on the same lock cannot interleave their reads and notifications.
            lock (CueLock)
            {

                // The scope defaults to 1 when OptParams[1] is missing, null, or a string, so
                // library-mode recalls always notify with scope 1.
                UInt64 ReplayScopeMask = 1;
                String ReadfromChannelName = String.Empty;
                String FilterTagName = null;
                bool bChristmasTree = false;
                bool bRecallStateFilter = false;
                List<String> TagNameList = null;
                // Calling ToString on the first argument throws NullReferenceException if it is
                // null. The OptParams array must also hold at least one element.
                String CueFileName = OptParams[0].ToString();              // Mandatory
                if ((OptParams.Length > 1) && (OptParams[1] != null))
                {
                    // The type is checked with an exact match, so a mask passed as another integer
                    // type, such as int or long, matches neither branch and the defaults stay in
                    // place.
                    if (OptParams[1].GetType() == typeof(UInt64))
                    {
                        ReplayScopeMask = Convert.ToUInt64(OptParams[1]);
                    }
                    else if (OptParams[1].GetType() == typeof(String))
                    {
                        // In library mode, this one channel name replaces each variable's own
                        // ChannelName for every read below.
                        ReadfromChannelName = OptParams[1].ToString();
                        bChristmasTree = true;
                        if ((OptParams.Length > 2) && (OptParams[2] != null))
                        {
                            // Any non-string third argument is cast to List<String>. An object of
                            // another type throws InvalidCastException here, outside the
                            // per-variable try.
                            Type varidate = OptParams[2].GetType();
                            if (varidate == typeof(String))
                            {
                                FilterTagName = OptParams[2].ToString();
                            }
                            else
                            {
                                // An empty or null list leaves filtering off, so every variable is
                                // recalled, just as if no list were given.
                                TagNameList = (List<String>)OptParams[2];
                                if ((TagNameList != null) && (TagNameList.Count > 0))
                                    bRecallStateFilter = true;
                            }
                        }
                    }
                }

                // The map holds the variables from the constructor. With the current table, that
                // is a block, a string, a time and a switch variable.
                foreach (var Av in SvMap)
                {
                    // A failed read is caught only when the next entry starts. The method then
                    // logs and returns, which skips the remaining variables and the library cache
                    // clear. A failure on the last entry is not logged.
                    if (ParsingError)
                    {
                        Logger.Write(String.Format("XML Parsing ERROR {0}", CueFileName));
                        return;
                    }
                    var AutoMod = Av.Value;
                    // Outside library mode, each variable's own channel name is used, so the reads
                    // follow each variable's channel.
                    ReadfromChannelName = !bChristmasTree ? AutoMod.ChannelName : ReadfromChannelName;

                    // Library mode reads under the fixed root "LIB_Sequence". Otherwise the root
                    // is the parent's XML tag, which is "DelayGroup" for variables created by this
                    // class.
                    String SequenceRoot = bChristmasTree ? "LIB_Sequence" : ((AutomationSurfaceObject)AutoMod.Parent).XmlAutoObjTag;

                    String xTagName = AutoMod.XmlTag;

                    // With a tag list active, any variable whose XmlTag is not in the list is
                    // skipped. Find returns null when no string matches, and a skipped variable is
                    // neither read nor notified.
                    if ((bRecallStateFilter)
                     && (TagNameList.Find(s => s == xTagName) == null))
                        continue;

                    try
                    {
                        // Dispatch uses the runtime class name, so a subclass with a different
                        // name, or a class not listed here, is skipped without a read or an error.
                        switch (AutoMod.GetType().Name)
                        {

                            case "AutoStateVarsPercentage":
                                // Each scalar case follows the same steps. A failed read sets
                                // ParsingError. An empty value leaves the variable untouched.
                                // Otherwise the text is parsed with CultureNumberFormat into
                                // DataToAudio and a notification goes out.
                                if (CueMaster.ReadCueValue(CueFileName, FilterTagName, ReadfromChannelName, SequenceRoot, xTagName, out CueValue))
                                {
                                    if (!String.IsNullOrEmpty(CueValue))
                                    {
                                        ((AutoStateVarsPercentage)AutoMod).DataToAudio = Convert.ToSingle(CueValue, AutomationSurfaceObject.CultureNumberFormat);
                                        // Notification is sent only when the new value differs
                                        // from the last value received from audio. When
                                        // reportOnDiff is false, it is sent every time. For
                                        // example, recalling 0.5 over a current 0.5 stays silent
                                        // only when reportOnDiff is true.
                                        if (((AutoStateVarsPercentage)AutoMod).DataToAudio != ((AutoStateVarsPercentage)AutoMod).DataFromAudio || !AutomationSurfaceObject.reportOnDiff)
                                        {
                                            ((AutoStateVarsPercentage)AutoMod).NotifySubscriber(true, ReplayScopeMask, true);
                                        }
                                    }
                                }
                                else
                                {
                                    ParsingError = true;
                                }
                                break;
                            case "AutoStateVarsDegree":
                                if (CueMaster.ReadCueValue(CueFileName, FilterTagName, ReadfromChannelName, SequenceRoot, xTagName, out CueValue))
                                {
                                    if (!String.IsNullOrEmpty(CueValue))
                                    {
                                        ((AutoStateVarsDegree)AutoMod).DataToAudio = Convert.ToSingle(CueValue, AutomationSurfaceObject.CultureNumberFormat);
                                        if (((AutoStateVarsDegree)AutoMod).DataToAudio != ((AutoStateVarsDegree)AutoMod).DataFromAudio || !AutomationSurfaceObject.reportOnDiff)
                                        {
                                            ((AutoStateVarsDegree)AutoMod).NotifySubscriber(true, ReplayScopeMask, true);
                                        }
                                    }
                                }
                                else
                                {
                                    ParsingError = true;
                                }
                                break;
                            // The block case checks a failed read first and breaks straight away.
                            // This matches the other cases, where the flag is set and the switch
                            // is left.
                            case "AutoStateVarsBlock":
                                if (!CueMaster.ReadCueValue(CueFileName, FilterTagName, ReadfromChannelName, SequenceRoot, xTagName, out CueValue))
                                {
                                    ParsingError = true;
                                    break;
                                }
                                // An empty value leaves the block untouched. A string that is not
                                // valid Base64 makes FromBase64String throw FormatException, and
                                // the catch below logs it and moves on to the next variable.
                                if (!string.IsNullOrEmpty(CueValue))
                                {
                                    ((AutoStateVarsBlock)AutoMod).DataToAudio = Convert.FromBase64String(CueValue);
                                    bool different = false;
                                    byte[] src1 = ((AutoStateVarsBlock)AutoMod).DataToAudio;
                                    byte[] src2 = ((AutoStateVarsBlock)AutoMod).DataFromAudio;
                                    // A length mismatch always counts as a change. For example, a
                                    // one-byte recalled block against the two-byte buffer made in
                                    // the constructor notifies without comparing any bytes.
                                    if (src1.Length != src2.Length || !AutomationSurfaceObject.reportOnDiff)
                                    {
                                        ((AutoStateVarsBlock)AutoMod).NotifySubscriber(true, ReplayScopeMask, true);
                                    }
                                    else
                                    {
                                        // When lengths match, the comparison stops at the first
                                        // differing byte, and that single difference is enough to
                                        // trigger a notification.
                                        for (int i = 0; i < src1.Length; i++)
                                        {
                                            if (src1[i] != src2[i])
                                            {
                                                different = true;
                                                break;
                                            }
                                        }
                                        if (different || !AutomationSurfaceObject.reportOnDiff)
                                            ((AutoStateVarsBlock)AutoMod).NotifySubscriber(true, ReplayScopeMask, true);
                                        else if (src1.Length == 1)
                                        {
                                            // Identical one-byte blocks normally stay silent, but
                                            // a single byte of 255 still notifies. For example,
                                            // {255} recalled over {255} sends a notification,
                                            // while {7} recalled over {7} does not.
                                            if (src1[0] == 255)
                                                // src changed from (255,255) to (255)
                                                // We need to send notification  because audio must update
                                                ((AutoStateVarsBlock)AutoMod).NotifySubscriber(true, ReplayScopeMask, true); ;
                                        }
                                    }
                                }
                                break;
                            // Byte values are parsed as floats and then cast, so the text "3"
                            // gives 3 and the text "3.7" gives 3, because the cast truncates
                            // toward zero.
                            case "AutoStateVarsByte":
                                if (CueMaster.ReadCueValue(CueFileName, FilterTagName, ReadfromChannelName, SequenceRoot, xTagName, out CueValue))
                                {
                                    if (!String.IsNullOrEmpty(CueValue))
                                    {
                                        ((AutoStateVarsByte)AutoMod).DataToAudio = (Byte)Convert.ToSingle(CueValue, AutomationSurfaceObject.CultureNumberFormat);
                                        if (((AutoStateVarsByte)AutoMod).DataToAudio != ((AutoStateVarsByte)AutoMod).DataFromAudio || !AutomationSurfaceObject.reportOnDiff)
                                        {
                                            ((AutoStateVarsByte)AutoMod).NotifySubscriber(true, ReplayScopeMask, true);
                                        }
                                    }
                                }
                                else
                                {
                                    ParsingError = true;
                                }
                                break;
                            case "AutoStateVarsFloat":
                                if (CueMaster.ReadCueValue(CueFileName, FilterTagName, ReadfromChannelName, SequenceRoot, xTagName, out CueValue))
                                {
                                    if (!String.IsNullOrEmpty(CueValue))
                                    {
                                        ((AutoStateVarsFloat)AutoMod).DataToAudio = Convert.ToSingle(CueValue, AutomationSurfaceObject.CultureNumberFormat);
                                        if (((AutoStateVarsFloat)AutoMod).DataToAudio != ((AutoStateVarsFloat)AutoMod).DataFromAudio || !AutomationSurfaceObject.reportOnDiff)
                                        {
                                            ((AutoStateVarsFloat)AutoMod).NotifySubscriber(true, ReplayScopeMask, true);
                                        }
                                    }
                                }
                                else
                                {
                                    ParsingError = true;
                                }
                                break;
                            case "AutoStateVarsFreq":
                                if (CueMaster.ReadCueValue(CueFileName, FilterTagName, ReadfromChannelName, SequenceRoot, xTagName, out CueValue))
                                {
                                    if (!String.IsNullOrEmpty(CueValue))
                                    {
                                        ((AutoStateVarsFreq)AutoMod).DataToAudio = Convert.ToSingle(CueValue, AutomationSurfaceObject.CultureNumberFormat);
                                        if (((AutoStateVarsFreq)AutoMod).DataToAudio != ((AutoStateVarsFreq)AutoMod).DataFromAudio || !AutomationSurfaceObject.reportOnDiff)
                                        {
                                            ((AutoStateVarsFreq)AutoMod).NotifySubscriber(true, ReplayScopeMask, true);
                                        }
                                    }
                                }
                                else
                                {
                                    ParsingError = true;
                                }
                                break;
                            case "AutoStateVarsGain":
                                if (CueMaster.ReadCueValue(CueFileName, FilterTagName, ReadfromChannelName, SequenceRoot, xTagName, out CueValue))
                                {
                                    if (!String.IsNullOrEmpty(CueValue))
                                    {
                                        ((AutoStateVarsGain)AutoMod).DataToAudio = Convert.ToSingle(CueValue, AutomationSurfaceObject.CultureNumberFormat);
                                        if (((AutoStateVarsGain)AutoMod).DataToAudio != ((AutoStateVarsGain)AutoMod).DataFromAudio || !AutomationSurfaceObject.reportOnDiff)
                                        {
                                            ((AutoStateVarsGain)AutoMod).NotifySubscriber(true, ReplayScopeMask, true);
                                        }
                                    }
                                }
                                else
                                {
                                    ParsingError = true;
                                }
                                break;
                            case "AutoStateVarsRatio":
                                if (CueMaster.ReadCueValue(CueFileName, FilterTagName, ReadfromChannelName, SequenceRoot, xTagName, out CueValue))
                                {
                                    if (!String.IsNullOrEmpty(CueValue))
                                    {
                                        ((AutoStateVarsRatio)AutoMod).DataToAudio = Convert.ToSingle(CueValue, AutomationSurfaceObject.CultureNumberFormat);
                                        if (((AutoStateVarsRatio)AutoMod).DataToAudio != ((AutoStateVarsRatio)AutoMod).DataFromAudio || !AutomationSurfaceObject.reportOnDiff)
                                        {
                                            ((AutoStateVarsRatio)AutoMod).NotifySubscriber(true, ReplayScopeMask, true);
                                        }
                                    }
                                }
                                else
                                {
                                    ParsingError = true;
                                }
                                break;
                            case "AutoStateVarsQ":
                                if (CueMaster.ReadCueValue(CueFileName, FilterTagName, ReadfromChannelName, SequenceRoot, xTagName, out CueValue))
                                {
                                    if (!String.IsNullOrEmpty(CueValue))
                                    {
                                        ((AutoStateVarsQ)AutoMod).DataToAudio = Convert.ToSingle(CueValue, AutomationSurfaceObject.CultureNumberFormat);
                                        if (((AutoStateVarsQ)AutoMod).DataToAudio != ((AutoStateVarsQ)AutoMod).DataFromAudio || !AutomationSurfaceObject.reportOnDiff)
                                        {
                                            ((AutoStateVarsQ)AutoMod).NotifySubscriber(true, ReplayScopeMask, true);
                                        }
                                    }
                                }
                                else
                                {
                                    ParsingError = true;
                                }
                                break;
                            // String values are stored as read, with no parsing. The inequality
                            // test on strings compares their contents, not their references.
                            case "AutoStateVarsString":
                                if (CueMaster.ReadCueValue(CueFileName, FilterTagName, ReadfromChannelName, SequenceRoot, xTagName, out CueValue))
                                {
                                    if (!String.IsNullOrEmpty(CueValue))
                                    {
                                        ((AutoStateVarsString)AutoMod).DataToAudio = CueValue;
                                        if (((AutoStateVarsString)AutoMod).DataToAudio != ((AutoStateVarsString)AutoMod).DataFromAudio || !AutomationSurfaceObject.reportOnDiff)
                                        {
                                            ((AutoStateVarsString)AutoMod).NotifySubscriber(true, ReplayScopeMask, true);
                                        }
                                    }
                                }
                                else
                                {
                                    ParsingError = true;
                                }
                                break;
                            // Switch values are converted the same way as byte values: a float
                            // parse followed by a truncating cast to Byte.
                            case "AutoStateVarsSwitch":
                                if (CueMaster.ReadCueValue(CueFileName, FilterTagName, ReadfromChannelName, SequenceRoot, xTagName, out CueValue))
                                {
                                    if (!String.IsNullOrEmpty(CueValue))
                                    {
                                        ((AutoStateVarsSwitch)AutoMod).DataToAudio = (Byte)Convert.ToSingle(CueValue, AutomationSurfaceObject.CultureNumberFormat);
                                        if (((AutoStateVarsSwitch)AutoMod).DataToAudio != ((AutoStateVarsSwitch)AutoMod).DataFromAudio || !AutomationSurfaceObject.reportOnDiff)
                                        {
                                            ((AutoStateVarsSwitch)AutoMod).NotifySubscriber(true, ReplayScopeMask, true);
                                        }
                                    }
                                }
                                else
                                {
                                    ParsingError = true;
                                }
                                break;
                            // Sixteen-bit switch values are parsed as floats and then truncated to
                            // UInt16.
                            case "AutoStateVarsSwitch16":
                                if (CueMaster.ReadCueValue(CueFileName, FilterTagName, ReadfromChannelName, SequenceRoot, xTagName, out CueValue))
                                {
                                    if (!String.IsNullOrEmpty(CueValue))
                                    {
                                        ((AutoStateVarsSwitch16)AutoMod).DataToAudio = (UInt16)Convert.ToSingle(CueValue, AutomationSurfaceObject.CultureNumberFormat);
                                        if (((AutoStateVarsSwitch16)AutoMod).DataToAudio != ((AutoStateVarsSwitch16)AutoMod).DataFromAudio || !AutomationSurfaceObject.reportOnDiff)
                                        {
                                            ((AutoStateVarsSwitch16)AutoMod).NotifySubscriber(true, ReplayScopeMask, true);
                                        }
                                    }
                                }
                                else
                                {
                                    ParsingError = true;
                                }
                                break;
                            case "AutoStateVarsTime":
                                if (CueMaster.ReadCueValue(CueFileName, FilterTagName, ReadfromChannelName, SequenceRoot, xTagName, out CueValue))
                                {
                                    if (!String.IsNullOrEmpty(CueValue))
                                    {
                                        ((AutoStateVarsTime)AutoMod).DataToAudio = (float)Convert.ToDouble(CueValue, AutomationSurfaceObject.CultureNumberFormat);
                                        // Time values are parsed as double and then narrowed to
                                        // float before comparison, so the stored value has float
                                        // precision.
                                        if (((AutoStateVarsTime)AutoMod).DataToAudio != ((AutoStateVarsTime)AutoMod).DataFromAudio || !AutomationSurfaceObject.reportOnDiff)
                                        {
                                            ((AutoStateVarsTime)AutoMod).NotifySubscriber(true, ReplayScopeMask, true);
                                        }
                                    }
                                }
                                else
                                {
                                    ParsingError = true;
                                }
                                break;
                        }
                    }
                    catch (Exception ex)
                    {
                        // An exception in one variable, such as a conversion error, is logged and
                        // does not set ParsingError, so recall continues with the next variable.
                        Logger.Write(String.Format("Recall Cue exception {0}", ex), ClassSettings.Default.ProcessName);
                    }
                }
                // The cue cache is cleared only after a library-mode recall that finishes the
                // loop. An early return on a parsing error skips the clear.
                if (bChristmasTree)
                    CueMaster.ClearCache();
            }
        }

                /// <summary>
                /// Each row pairs a value for the link's first argument with a state variable ID in
                /// column 1. ActivateAssignments looks up column 1 in SvMap, so every column 1
                /// value must map to a variable created by the constructor.
                /// </summary>
                public static ushort[,] ChannelLinkData = new ushort[,] {{0x01,0x01}
                      ,{0x0,0x0}
                      ,{0x03,0x02}
                      ,{0x0b,0x05}
                      };


        	    				 
	
		/// <summary>
		/// Drives variable creation. Each entry gives the control ID, the state variable type, the
		/// XML tag used in cues, the replay type and a flag. The array is static, so every delay
		/// group instance builds the same four variables: block, name string, delay time and
		/// channel assign switch.
		/// </summary>
		public static cSvDataTable[] SvIdInitTable = { 	new cSvDataTable((UInt16)StateVariableAutoIDs.AutoDelayGroupCtrlGroupIDs.AssignmentBlock,		    					AutoStateVarsTypes.AutoSvBlock, 	"DGAssignmentBlock", AutoStateVars.eAutomationReplaytypes.NotReplayable, true),
		 										new cSvDataTable((UInt16)StateVariableAutoIDs.AutoDelayGroupCtrlGroupIDs.Name,		    					AutoStateVarsTypes.AutoSvString, 	"DelayGroupName", AutoStateVars.eAutomationReplaytypes.NotReplayable, true),
		 										new cSvDataTable((UInt16)StateVariableAutoIDs.AutoDelayGroupCtrlGroupIDs.DelayTime,		    					AutoStateVarsTypes.AutoSvTime, 	"DelayGroupTime", AutoStateVars.eAutomationReplaytypes.NotReplayable, true),
		 										new cSvDataTable((UInt16)StateVariableAutoIDs.AutoDelayGroupCtrlGroupIDs.ChannelAssignInd,		    					AutoStateVarsTypes.AutoSvSwitch, 	"DGChannelAssign", AutoStateVars.eAutomationReplaytypes.NotReplayable, true),
					  };
		
	}
	
}
