/*
 * Recalls saved library settings (EQ, dynamics, multi-effects units, graphic EQ) into one
 * channel's automation objects, and ripples selected parameter values from the live state into a
 * list of stored cues in a show. RecallLibraryItem picks a target automation object from the
 * library type and channel type, then passes it the library path and file stem.
 * ApplyAllCueRippleUpdates opens the show's cue repository and runs the per-category ripple passes
 * in a fixed order, combining their boolean results. The input-mode, output-mode and EQ passes
 * work the same way. They collect CueRippleParam entries, then for each target cue, while holding
 * AutomationSurfaceObject.CueLock, they build the cue file path beside the show file, set the
 * thread-local cue master's EtypeLoadFlag, store the ripple data and save the Etype section.
 * Exceptions are logged and turned into a false result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Galritra.Data;
using Galritra.Objects;
using System.Reflection;
using System.Runtime.InteropServices;
using Galritra.Objects.StateVariablesIds;
using SharedResources;
using LorroFen; 
using Microsoft.Practices.EnterpriseLibrary.Logging;
using SharedResources.Runtime;
using LorroFen.DataAccess;

namespace Etype_CentreSurface
{
    public partial class AutomationCtrlObj : AutomationSurfaceObject, IDisposable
    {
        #region Private (field, const, prop, method) 

        /// <summary>
        /// channelNumber is 1-based for input, front-output, graphic-EQ and multi-FX targets, so
        /// channel 1 maps to element 0. Front-fill, side and rear outputs ignore channelNumber and
        /// use fixed slots. No exception is caught here, so channelNumber 0 gives index -1 and
        /// throws IndexOutOfRangeException. Any type and channel-type combination without a
        /// matching case recalls nothing.
        /// </summary>
        internal void RecallLibraryItem(LorroFen.SettingsLibItem.Types libType, LorroFen.SettingsLibManager.ChannelType channelType, int channelNumber, string libPath, string fileNameStem, uint recallOptionMask = 0)
        {
            int ethernetIndex;
            bool toRecallAllSettings;
            bool recallIpDynamicsCompressionElements;
            bool recallIpDynamicsGateElements;
            // The flag is raised before the dispatch, so it is set even when no case below matches
            // and nothing is recalled.
            base.GetThreadLocalCueMaster().EType.EtypeLoadFlag = true;

            switch (libType)
            {
                case LorroFen.SettingsLibItem.Types.AudioItemEq:
                    switch (channelType)
                    {
                        case LorroFen.SettingsLibManager.ChannelType.InputChannel:
                            // For example, channelNumber 3 recalls into IpEqAutoArray[2].
                            IpEqAutoArray[channelNumber-1].RecallLibraryItem(libPath, fileNameStem);
                            break;
                        case LorroFen.SettingsLibManager.ChannelType.FRONT_OUTPUT:
                            OpEqAutoArray[channelNumber-1].RecallLibraryItem(libPath, fileNameStem);
                            break;
                        case LorroFen.SettingsLibManager.ChannelType.FRONT_FILL_OUTPUT:
                            // Front-fill, side and rear outputs take the slots at
                            // MinOutputChannels, MinOutputChannels+1 and MinOutputChannels+2 of
                            // the same array, whatever channelNumber holds. The dynamics branch
                            // below uses the same layout.
                            OpEqAutoArray[Galritra.Objects.BaseObject.MinOutputChannels].RecallLibraryItem(libPath, fileNameStem);
                            break;
                        case LorroFen.SettingsLibManager.ChannelType.SIDE_OUTPUT:
                            OpEqAutoArray[Galritra.Objects.BaseObject.MinOutputChannels+1].RecallLibraryItem(libPath, fileNameStem);
                            break;
                        case LorroFen.SettingsLibManager.ChannelType.REAR_OUTPUT:
                            OpEqAutoArray[Galritra.Objects.BaseObject.MinOutputChannels+2].RecallLibraryItem(libPath, fileNameStem);
                            break;
                    }
                    break;
                case LorroFen.SettingsLibItem.Types.Dynamics:
                    switch (channelType)
                    {
                        case LorroFen.SettingsLibManager.ChannelType.InputChannel:
                            // BlockZero in the mask means the whole dynamics item is recalled.
                            toRecallAllSettings = (recallOptionMask & (uint)LorroFen.SettingsLibItem.RecallOption.BlockZero) != 0;
                            recallIpDynamicsGateElements = (recallOptionMask & (uint)LorroFen.SettingsLibItem.RecallOption.IpDynamicsGate) != 0;
                            recallIpDynamicsCompressionElements = (recallOptionMask & (uint)LorroFen.SettingsLibItem.RecallOption.IpDynamicsComp) != 0;
                            // Setting both the gate and compression bits is treated like
                            // BlockZero, so the full item is recalled rather than one subset of
                            // element tags.
                            if (recallIpDynamicsGateElements && recallIpDynamicsCompressionElements)
                                toRecallAllSettings = true;
                            // For example, a mask with only IpDynamicsComp recalls just the
                            // compression element tags, and a mask with only IpDynamicsGate
                            // recalls just the gate tags. A mask of 0 recalls nothing for an input
                            // channel.
                            if (toRecallAllSettings)
                                IpDynAutoArray[channelNumber-1].RecallLibraryItem(libPath, fileNameStem);
                            else if (recallIpDynamicsCompressionElements)
                                IpDynAutoArray[channelNumber - 1].RecallLibraryItem(libPath, fileNameStem, GetIpDynamicsCompressionElementTags());
                            else if (recallIpDynamicsGateElements)
                                IpDynAutoArray[channelNumber - 1].RecallLibraryItem(libPath, fileNameStem, GetIpDynamicsGateElementTags());
                            break;
                        case LorroFen.SettingsLibManager.ChannelType.FRONT_OUTPUT:
                            // Output dynamics ignore recallOptionMask and always recall the full
                            // item.
                            OpDynAutoArray[channelNumber-1].RecallLibraryItem(libPath, fileNameStem);
                            break;
                        case LorroFen.SettingsLibManager.ChannelType.FRONT_FILL_OUTPUT:
                            OpDynAutoArray[Galritra.Objects.BaseObject.MinOutputChannels].RecallLibraryItem(libPath, fileNameStem);
                            break;
                        case LorroFen.SettingsLibManager.ChannelType.SIDE_OUTPUT:
                            OpDynAutoArray[Galritra.Objects.BaseObject.MinOutputChannels+1].RecallLibraryItem(libPath, fileNameStem);
                            break;
                        case LorroFen.SettingsLibManager.ChannelType.REAR_OUTPUT:
                            OpDynAutoArray[Galritra.Objects.BaseObject.MinOutputChannels+2].RecallLibraryItem(libPath, fileNameStem);
                            break;
                    }
                    break;
                case LorroFen.SettingsLibItem.Types.MultiFxItem:
                    // ethernet unit to be recalled is always defined by the manager array index
                    if ((recallOptionMask & (uint)LorroFen.SettingsLibItem.RecallOption.BlockZero) > 0)
                    {
                        // BlockZero is the only bit that also recalls the single-FX unit. The
                        // reverb, modulation and delay checks below run as well.
                        ethernetIndex = channelNumber - 1;
                        AutoSingleFxUnitManager[ethernetIndex].RecallLibraryItem(libPath, fileNameStem, BaseObject.SingleFxUnitName);
                    }
                    // The four checks are independent, so several units can be recalled in one
                    // call. For example, FxReverb|FxDelay recalls reverb then delay, and a mask of
                    // 0 recalls no unit.
                    if ((recallOptionMask & (uint)LorroFen.SettingsLibItem.RecallOption.FxReverb) > 0 || (recallOptionMask & (uint)LorroFen.SettingsLibItem.RecallOption.BlockZero) > 0)
                    {
                        ethernetIndex = channelNumber-1;
                        AutoFxReverbUnitManager[ethernetIndex].RecallLibraryItem(libPath, fileNameStem, BaseObject.SingleFxReverbName);
                    }
                    if ((recallOptionMask & (uint)LorroFen.SettingsLibItem.RecallOption.FxModulation) > 0 || (recallOptionMask & (uint)LorroFen.SettingsLibItem.RecallOption.BlockZero) > 0)
                    {
                        ethernetIndex = channelNumber-1;
                        AutoFxModulationUnitManager[ethernetIndex].RecallLibraryItem(libPath, fileNameStem, BaseObject.SingleFxModulationName);
                    }
                    if ((recallOptionMask & (uint)LorroFen.SettingsLibItem.RecallOption.FxDelay) > 0 || (recallOptionMask & (uint)LorroFen.SettingsLibItem.RecallOption.BlockZero) > 0)
                    {
                        ethernetIndex = channelNumber-1;
                        AutoFxDelayUnitManager[ethernetIndex].RecallLibraryItem(libPath, fileNameStem, BaseObject.SingleFxDelayName);
                    }
                    break;
                case LorroFen.SettingsLibItem.Types.GRAPHIC_EQUALIZER:
                    // The graphic EQ ignores channelType and is always taken from the output GEQ
                    // array by the 1-based channelNumber.
                    OpGEQAutoArray[channelNumber-1].RecallLibraryItem(libPath, fileNameStem);
                    break;
            }
        }

        /* RIPPLE METHODS START */

        public bool ApplyAllCueRippleUpdates(
            string projectName,
            string showName,
            List<string> targetCueNums,
            SelectedRippleParams sourceParamSelection)
        {
            // results records that every pass ran without an exception. resultTally ANDs the
            // passes' own results. The bool &= operator does not short-circuit, so a pass that
            // returns false does not stop the later passes from running.
            var results = false;
            bool resultTally = true;
            try
            {
                // The show file path is resolved from the project and show names. The repository
                // opened on it maps cue numbers to cue file names for every pass below.
                string newShow = LorroFen.DataAccess.CueRepository.GetFullShowFilePathName(projectName, showName);
                DataAccess.CueRepository myCue = new CueRepository(newShow, BaseObject.MaxInputChannels);

                // The passes run in this fixed order and all share the same repository, target cue
                // list and parameter selection.
                resultTally &= ApplyRippleForInputs(targetCueNums, myCue, sourceParamSelection, newShow);

                resultTally &= ApplyRippleForEQ(targetCueNums, myCue, sourceParamSelection, newShow);

                resultTally &= ApplyRippleForDynamics(targetCueNums, myCue, sourceParamSelection, newShow);

                resultTally &= ApplyRippleForBusSends(targetCueNums, myCue, sourceParamSelection, newShow);

                resultTally &= ApplyRippleForFadersAndMute(targetCueNums, myCue, sourceParamSelection, newShow);

                resultTally &= ApplyRippleForGEQ(targetCueNums, myCue, sourceParamSelection, newShow);

                resultTally &= ApplyRippleForPan(targetCueNums, myCue, sourceParamSelection, newShow);

                // This is reached only when neither path resolution, repository creation nor any
                // pass threw.
                results = true;
            }
            catch (Exception ex)
            {
                Logger.Write($"Unexpected exception in method: '{MethodBase.GetCurrentMethod().Name}', Line: {SharedResources.ExceptionHelper.GetExceptionLine(ex)}, message: '{ex.ToString()}'.");
            }
            // The method returns true only when there was no exception and every pass reported
            // success.
            return results && resultTally;
        }

        /// <summary>
        /// For each selected item that includes INPUT_MODE, this takes that channel's live input
        /// mode byte. It then writes the byte into the InputChannelModes blob of every target cue,
        /// leaving the other channels' bytes in the cue unchanged. It returns true whenever no
        /// exception was thrown, including when no item selected INPUT_MODE.
        /// </summary>
        private bool ApplyRippleForInputMode(List<string> TargetCueNums,
            CueRepository myCue,
            SelectedRippleParams SelectedParams, string ShowLocation)
        {
            bool result = default;
            try
            {
                // The thread-local cue master is requested with the e_RippleModes save type. All
                // cue writes in this method go through it.
                var myCueMaster = GetThreadLocalCueMaster(StaticCueData.CueSaveType.e_RippleModes);

                List<ChannelModePair> channelSelections = new List<ChannelModePair>();
                // The live blob holds one byte per input channel. An invalid base64 string throws
                // FormatException, which the catch below turns into false.
                byte[] ChannelSetups = System.Convert.FromBase64String(AutoAudioDeviceManager.GetLiveData((uint)Galritra.Data.AudioDeviceStateVarIds.StateVarIDs.InputChannelModes));
                foreach (var cs in SelectedParams.SelectedItems)
                {
                    var stereoParamFound = cs.ParamsList.FindIndex(p => p == SelectedRippleParams.SelectableParams.INPUT_MODE);
                    if (stereoParamFound >= 0)
                    {
                        var chNode = cs.ChannelNo;
                        // The channel number is reduced by one for each RightChInLink byte at
                        // indices 0 to ChannelNo-1. For example, ChannelNo 4 with bytes 1 and 3
                        // set to RightChInLink gives chNode 2. That reduced index is used both to
                        // read the live mode and as the byte to overwrite in each cue.
                        for (int ChNumber = 0; ChNumber < cs.ChannelNo; ChNumber++)
                        {
                            if (ChannelSetups[ChNumber] == (byte)StateVariableIDs.InputChannelModes.RightChInLink)
                                chNode--;
                        }
                        var newChan = new ChannelModePair(chNode, (StateVariableIDs.InputChannelModes)ChannelSetups[chNode]);
                        channelSelections.Add(newChan);
                    }
                }
                // Cue files are opened only if at least one selected item asked for INPUT_MODE.
                if (channelSelections.Count > 0)
                {
                    // The channel name, owner XML tag and state-variable tag locate the stored
                    // InputChannelModes value inside a cue file. The casts throw
                    // InvalidCastException if the objects are not of these types.
                    var inputModeVariables = (Galritra.Objects.AutoStateVarsBlock)AutoAudioDeviceManager.getAutoSV((ushort)AudioDeviceStateVarIds.StateVarIDs.InputChannelModes);

                    var stateVarTag = AutoAudioDeviceManager.GetAutoXmlTagFromSVid((uint)AudioDeviceStateVarIds.StateVarIDs.InputChannelModes);
                    var ownerXMLTag = ((Galritra.Objects.AutomationSurfaceObject)(((Galritra.Objects.AutoStateVars)inputModeVariables).Parent)).XmlAutoObjTag;
                    var channelName = ((Galritra.Objects.AutoStateVars)inputModeVariables).ChannelName;

                    foreach (var targetCue in TargetCueNums)
                    {
                        // The lock is taken once per cue, so each read-modify-write of a cue file
                        // is serialised with other code that locks CueLock.
                        lock (AutomationSurfaceObject.CueLock)
                        {
                            // Cue files live in the same directory as the show file, and the
                            // repository supplies the file name for the cue number.
                            string cuePath = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(ShowLocation), myCue.GetReferenceFromCueNum(targetCue));
                            myCueMaster.EType.EtypeLoadFlag = true;

                            Galritra.Data.CueMaster.ReadCueValue(cuePath,
                                null,
                                channelName,
                                ownerXMLTag,
                                stateVarTag,
                                out string cuevalue);

                            // This is a read-modify-write. Only the selected channels' bytes are
                            // replaced, and an index past the stored blob's length throws.
                            var storedChannelinfo = Convert.FromBase64String(cuevalue);
                            foreach (var channel in channelSelections)
                            {
                                storedChannelinfo[channel.ChannelNumber] = (byte)channel.ChannelMode;
                            }
                            var rippleParams = new List<CueRippleParam>();
                            // One parameter carries the whole re-encoded blob, so a single store
                            // covers every selected channel.
                            var newParam = new CueRippleParam((uint)AudioDeviceStateVarIds.StateVarIDs.InputChannelModes,
                                stateVarTag,
                                StaticCueData.ChannelType.Input);
                            newParam.AudioDataValue = System.Convert.ToBase64String(storedChannelinfo);
                            rippleParams.Add(newParam);

                            /* Only need to ripple one item this time*/
                            AutoAudioDeviceManager.StoreRippleData(rippleParams, cuePath, myCueMaster);
                            // The save goes to the audio device's section of the cue.
                            myCueMaster.EType.SaveEtype(Galritra.Globals.STR_AudioDeviceName);
                        }
                    }
                }
                result = true;
            }
            catch (Exception ex)
            {
                Logger.Write($"Unexpected exception in method: '{MethodBase.GetCurrentMethod().Name}', Line: {SharedResources.ExceptionHelper.GetExceptionLine(ex)}, message: '{ex.ToString()}'.");
            }
            return result;
        }

        /// <summary>
        /// For selected items with OUTPUT_MODE whose ChannelNo is at least MaxMixChannels, this
        /// gathers the pair's linking mode and two digital gain state variables from the audio
        /// device. It then writes them to every target cue.
        /// </summary>
        private bool ApplyRippleForOutputMode(List<string> TargetCueNums,
            CueRepository myCue,
            SelectedRippleParams SelectedParams, string ShowLocation)
        {
            var results = false;
            bool resultTally = true;
            try
            {
                Galritra.Data.CueMaster myCueMaster = GetThreadLocalCueMaster(StaticCueData.CueSaveType.e_RippleModes);

                foreach (var cs in SelectedParams.SelectedItems)
                {
                    // A new list is created per selected item, so each item's parameters are
                    // written to all target cues separately and a cue may be saved once per item.
                    var rippleParams = new List<CueRippleParam>();
                    var outputModeParamFound = cs.ParamsList.FindIndex(p => p == SelectedRippleParams.SelectableParams.OUTPUT_MODE);
                    if (outputModeParamFound >= 0)
                    {
                        if (cs.ChannelNo >= BaseObject.MaxMixChannels)
                        {
                            // The subtraction happens after the >= check, so the value cast to
                            // uint is never negative.
                            var ChannelIndex = (uint)(cs.ChannelNo - BaseObject.MaxMixChannels);
                            // Only even offsets ripple, so each linked pair is handled once from
                            // its first channel. For example, offset 4 gives rippIdx 2, which
                            // yields LinkingMode1+2 and the two gain IDs +4. Offset 3 adds
                            // nothing.
                            if (ChannelIndex >= 0 && !Utils.IsOdd((int)ChannelIndex))
                            {
                                var rippIdx = ChannelIndex / 2;
                                resultTally &= AddRippleParameter((uint)Galritra.Data.AudioDeviceStateVarIds.StateVarIDs.LinkingMode1 + rippIdx, StaticCueData.ChannelType.Input, AutoAudioDeviceManager, rippleParams);
                                resultTally &= AddRippleParameter((uint)Galritra.Data.AudioDeviceStateVarIds.StateVarIDs.DigitalGainOploadNameip1 + rippIdx * 2, StaticCueData.ChannelType.Input, AutoAudioDeviceManager, rippleParams);
                                resultTally &= AddRippleParameter((uint)Galritra.Data.AudioDeviceStateVarIds.StateVarIDs.DigitalGainSaveName + rippIdx * 2, StaticCueData.ChannelType.Input, AutoAudioDeviceManager, rippleParams);
                            }
                        }
                    }
                    // Cue files are written only if this item produced at least one parameter.
                    if (rippleParams.Count > 0)
                    {
                        /* Write to Cue Files */
                        foreach (var targetCue in TargetCueNums)
                        {
                            lock (AutomationSurfaceObject.CueLock)
                            {
                                var cueID = myCue.GetReferenceFromCueNum(targetCue);
                                string cuePath = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(ShowLocation), cueID);
                                // The load flag is set inside the lock before each store, for
                                // every cue.
                                myCueMaster.EType.EtypeLoadFlag = true;

                                AutoAudioDeviceManager.StoreRippleData(rippleParams, cuePath, myCueMaster);
                                myCueMaster.EType.SaveEtype(Galritra.Globals.STR_AudioDeviceName);
                            }
                        }
                    }
                    rippleParams = null;
                }
                results = true;
            }
            catch (Exception ex)
            {
                Logger.Write($"Unexpected exception in method: '{MethodBase.GetCurrentMethod().Name}', Line: {SharedResources.ExceptionHelper.GetExceptionLine(ex)}, message: '{ex.ToString()}'.");
            }
            // The method returns true whenever no exception was thrown. The AddRippleParameter
            // results gathered in resultTally do not change it.
            return results;
        }

        /// <summary>
        /// For each selected channel, this maps each selected EQ parameter to its group of EQ state
        /// variables and takes their values from that channel's EQ automation object. It then has
        /// that object store them into every target cue. cs.ChannelNo is used directly as a 0-based
        /// index here.
        /// </summary>
        private bool ApplyRippleForEQ(List<string> TargetCueNums,
            CueRepository myCue,
            SelectedRippleParams SelectedParams, string ShowLocation)
        {
            var results = false;
            bool resultTally = true;
            try
            {
                Galritra.Data.CueMaster myCueMaster = GetThreadLocalCueMaster(StaticCueData.CueSaveType.e_RippleModes);

                /* For the selected channels, re-apply all values from UI space affected by this change*/
                foreach (var cs in SelectedParams.SelectedItems)
                {
                    SharedResources.StaticCueData.ChannelType channel_Type;
                    Galritra.Objects.AutomationSurfaceObject[] ActiveArray;

                    /* In our Ripple model, since a parameter change, is handled by its owning object, we need to do some prep here */
                    /* Determine source channel type in Ripple model and reset channel array obj ref for Active SData channel obj changes */
                    if ((uint)cs.ChannelType == 0 /*input chan*/)
                    {
                        channel_Type = SharedResources.StaticCueData.ChannelType.Input;
                        ActiveArray = IpEqAutoArray;

                    }
                    else /*Output*/
                    {
                        channel_Type = SharedResources.StaticCueData.ChannelType.Mix;
                        ActiveArray = OpEqAutoArray;
                    };

                    var rippleParams = new List<CueRippleParam>();  //Must init per channel for multichannel params
                    /* For the current channel, look at all selected param names and build up a list of CueRipple params to store */
                    foreach (var param in cs.ParamsList) /* Pick a param to act on */
                    {
                        // Each input-channel parameter shares a case with its master-output
                        // counterpart, so both add the same state variables. Selectable parameters
                        // with no case here add nothing.
                        switch (param)
                        {
                            case SelectedRippleParams.SelectableParams.CH_IN_GLOBAL_EQ_Enable:
                            case SelectedRippleParams.SelectableParams.OP_EQ_Enable:
                                resultTally &= AddRippleParameter((uint)EQIDModel.StateVarIDs.EqEnable,
                                    channel_Type, ActiveArray[cs.ChannelNo], rippleParams);
                                resultTally &= AddRippleParameter((uint)EQIDModel.StateVarIDs.SlopeEnable,
                                    channel_Type, ActiveArray[cs.ChannelNo], rippleParams);
                                break;

                            case SelectedRippleParams.SelectableParams.CH_IN_LPF_Enable:
                            case SelectedRippleParams.SelectableParams.EQ_MAST_LoPassEnable:
                                resultTally &= AddRippleParameter((uint)EQIDModel.StateVarIDs.FreqBandLoPass,
                                    channel_Type, ActiveArray[cs.ChannelNo], rippleParams);
                                resultTally &= AddRippleParameter((uint)EQIDModel.StateVarIDs.LowPassEnable,
                                    channel_Type, ActiveArray[cs.ChannelNo], rippleParams);
                                break;

                            case SelectedRippleParams.SelectableParams.CH_IN_HPF_Enable:
                            case SelectedRippleParams.SelectableParams.EQ_MAST_HiPassEnable:
                                resultTally &= AddRippleParameter((uint)EQIDModel.StateVarIDs.FreqBandHighPass,
                                    channel_Type, ActiveArray[cs.ChannelNo], rippleParams);
                                resultTally &= AddRippleParameter((uint)EQIDModel.StateVarIDs.HighPassEnable,
                                    channel_Type, ActiveArray[cs.ChannelNo], rippleParams);
                                break;

                            case SelectedRippleParams.SelectableParams.CH_IN_PEQ_FreqGain:
                            case SelectedRippleParams.SelectableParams.EQ_MAST_Parametric_FG:
                                // The parametric frequency/gain selection ripples the HF mid
                                // band's frequency, gain, Q and Q enable together.
                                resultTally &= AddRippleParameter((uint)EQIDModel.StateVarIDs.HFMidBandFreq_Dp,
                                    channel_Type, ActiveArray[cs.ChannelNo], rippleParams);
                                resultTally &= AddRippleParameter((uint)EQIDModel.StateVarIDs.HFMidBandGain_Dp,
                                    channel_Type, ActiveArray[cs.ChannelNo], rippleParams);
                                resultTally &= AddRippleParameter((uint)EQIDModel.StateVarIDs.HFMidBandQ_Dp,
                                    channel_Type, ActiveArray[cs.ChannelNo], rippleParams);
                                resultTally &= AddRippleParameter((uint)EQIDModel.StateVarIDs.HFMidBandQEnable,
                                    channel_Type, ActiveArray[cs.ChannelNo], rippleParams);
                                break;

                            case SelectedRippleParams.SelectableParams.CH_IN_PEQ_Q:
                            case SelectedRippleParams.SelectableParams.EQ_MAST_Parametric_Q:
                                // The parametric Q selection ripples the whole low-mid band,
                                // meaning frequency, gain, Q and Q enable, not only its Q.
                                resultTally &= AddRippleParameter((uint)EQIDModel.StateVarIDs.LowMidBandFreq_Dp,
                                    channel_Type, ActiveArray[cs.ChannelNo], rippleParams);
                                resultTally &= AddRippleParameter((uint)EQIDModel.StateVarIDs.LowMidBandGain_Dp,
                                    channel_Type, ActiveArray[cs.ChannelNo], rippleParams);
                                resultTally &= AddRippleParameter((uint)EQIDModel.StateVarIDs.LowMidBandQ_Dp,
                                    channel_Type, ActiveArray[cs.ChannelNo], rippleParams);
                                resultTally &= AddRippleParameter((uint)EQIDModel.StateVarIDs.LowMidBandQEnable,
                                    channel_Type, ActiveArray[cs.ChannelNo], rippleParams);
                                break;

                            case SelectedRippleParams.SelectableParams.CH_IN_HPF_EQ_Shelf:
                            case SelectedRippleParams.SelectableParams.EQ_MAST_Shelf_FG:
                                resultTally &= AddRippleParameter((uint)EQIDModel.StateVarIDs.HfParameticEnable,
                                    channel_Type, ActiveArray[cs.ChannelNo], rippleParams);
                                resultTally &= AddRippleParameter((uint)EQIDModel.StateVarIDs.HighPassFreq_Dp,
                                    channel_Type, ActiveArray[cs.ChannelNo], rippleParams);
                                resultTally &= AddRippleParameter((uint)EQIDModel.StateVarIDs.HighPassGain_Dp,
                                    channel_Type, ActiveArray[cs.ChannelNo], rippleParams);
                                resultTally &= AddRippleParameter((uint)EQIDModel.StateVarIDs.HighPassSlope_Dp,
                                    channel_Type, ActiveArray[cs.ChannelNo], rippleParams);
                                resultTally &= AddRippleParameter((uint)EQIDModel.StateVarIDs.HFMidPassSelect,
                                    channel_Type, ActiveArray[cs.ChannelNo], rippleParams);
                                break;

                            case SelectedRippleParams.SelectableParams.CH_IN_LPF_EQ_Shelf:
                            case SelectedRippleParams.SelectableParams.EQ_MAST_LoPassSlope:
                                resultTally &= AddRippleParameter((uint)EQIDModel.StateVarIDs.LfParameticEnable,
                                    channel_Type, ActiveArray[cs.ChannelNo], rippleParams);
                                resultTally &= AddRippleParameter((uint)EQIDModel.StateVarIDs.LowPassFreq_Dp,
                                    channel_Type, ActiveArray[cs.ChannelNo], rippleParams);
                                resultTally &= AddRippleParameter((uint)EQIDModel.StateVarIDs.LowPassGain_Dp,
                                    channel_Type, ActiveArray[cs.ChannelNo], rippleParams);
                                resultTally &= AddRippleParameter((uint)EQIDModel.StateVarIDs.LowPassSlope_Dp,
                                    channel_Type, ActiveArray[cs.ChannelNo], rippleParams);
                                resultTally &= AddRippleParameter((uint)EQIDModel.StateVarIDs.LowMidPassSelect,
                                    channel_Type, ActiveArray[cs.ChannelNo], rippleParams);
                                break;
                        }
                    }
                    // Cue files are touched only if this channel produced at least one parameter.
                    if (rippleParams.Count > 0)
                    {
                        /* Write to Cue Files */
                        foreach (var targetCue in TargetCueNums)
                        {
                            lock (AutomationSurfaceObject.CueLock)
                            {
                                myCueMaster.EType.EtypeLoadFlag = true;
                                var cueID = myCue.GetReferenceFromCueNum(targetCue);
                                string cuePath = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(ShowLocation), cueID);
                                // The owning EQ object stores the data, so the values are written
                                // under that channel's own tags.
                                ActiveArray[cs.ChannelNo].StoreRippleData(rippleParams, cuePath, myCueMaster);
                                string subDevName;

                                // The Etype section name comes from the channel: input channels
                                // index SystemInputChannelNames, and all other types ask
                                // getSystemOutputChannelNames for the channel number.
                                if (cs.ChannelType == SharedResources.StaticCueData.ChannelType.Input)
                                {
                                    subDevName = Galritra.Objects.BaseObject.SystemInputChannelNames[cs.ChannelNo];
                                }
                                else
                                {
                                    subDevName =
                                        Galritra.Objects.BaseObject.getSystemOutputChannelNames((ushort)cs.ChannelNo);
                                }
                                myCueMaster.EType.SaveEtype(subDevName);
                            }
                        }
                    }
                }
                results = true;
            }
            catch (Exception ex)
            {
                Logger.Write($"Unexpected exception in method: '{MethodBase.GetCurrentMethod().Name}', Line: {SharedResources.ExceptionHelper.GetExceptionLine(ex)}, message: '{ex.ToString()}'.");
            }
            // The cue writes above still run when some AddRippleParameter call returned false.
            // That failure shows up only in this return value, alongside any exception.
            return results && resultTally;
        }
        #endregion
    }
}
