/*
 * Recalls saved library items into this surface's per-channel automation objects, and writes
 * ("ripples") selected parameter values into the cue files of a saved show. RecallLibraryItem
 * chooses one automation object by library type and channel type, then hands it the library path
 * and file stem. The ripple methods build lists of CueRippleParam values from a channel selection.
 * They resolve each target cue number to a file beside the show file and store the list there
 * through an automation object. They then save the etype under a channel or device name. All cue
 * reads and writes happen inside AutomationSurfaceObject.CueLock, and each method sets
 * EtypeLoadFlag on the thread-local cue master before storing.
 */
using MelriRa;
using Galritra.Data;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.IO;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Galritra;
using System.Security.Cryptography;
using System.Reflection.Emit;
using System.Xml.XPath;
using System.Reflection;
using Galritra.Objects.StateVariablesIds;
using Microsoft.Surface.Presentation;
using SharedResources;
using LorroFen;
using LorroFen.DataAccess;
using Galritra.Objects;

namespace Etype_CentreSurface
{
    /// <summary>
    /// Class to control and provide all the automation functionality for the 'CENTRE-8' functionality of the Active Control Surface Object
    /// </summary>
    public partial class AutomationCtrlObj : Galritra.Objects.AutomationSurfaceObject, IDisposable
    {
        #region Methods

        #region Library methods
        /// <summary>
        /// Recall the object automation to the console. 
        /// </summary>
        /// <param name="libType"></param>
        /// <param name="channelType"></param>
        /// <param name="channelNumber"></param>
        /// <param name="libPath"></param>
        /// <param name="fileNameStem">This is the full path and filename for the lib item without any time/date suffix.</param>
        internal void RecallLibraryItem(LorroFen.SettingsLibItem.Types libType, LorroFen.SettingsLibManager.ChannelType channelType, int channelNumber, string libPath, string fileNameStem, uint recallOptionMask = 0)
        {
            //First get the current Cue Master
            CueMaster thisCue = GetThreadLocalCueMaster(StaticCueData.CueSaveType.SaveLibrary);

            // Write into the etype bool so that we know to save at the end of our event cycle when the cue is safe.
            thisCue.EType.EtypeLoadFlag = true;

            //if type to recall is eq, get the individual channels
            switch (libType)
            {
                // EQ items are routed by channel type. Input and front-output channel numbers are
                // 1-based, so channel 3 lands in element 2. Front-fill, side and rear outputs sit
                // in the three slots after the first MinOutputChannels entries and ignore
                // channelNumber. A channel type with no case recalls nothing.
                case LorroFen.SettingsLibItem.Types.AudioItemEq:
                    switch (channelType)
                    {
                        case LorroFen.SettingsLibManager.ChannelType.InputChannel:
                            IpEqAutoArray[channelNumber - 1].RecallLibraryItem(libPath, fileNameStem);
                            break;
                        case LorroFen.SettingsLibManager.ChannelType.FRONT_OUTPUT:
                            OpEqAutoArray[channelNumber - 1].RecallLibraryItem(libPath, fileNameStem);
                            break;
                        case LorroFen.SettingsLibManager.ChannelType.FRONT_FILL_OUTPUT:
                            // The slot index comes only from BaseObject.MinOutputChannels, so
                            // every front-fill recall addresses the same element whatever
                            // channelNumber holds.
                            OpEqAutoArray[BaseObject.MinOutputChannels].RecallLibraryItem(libPath, fileNameStem);
                            break;
                        case LorroFen.SettingsLibManager.ChannelType.SIDE_OUTPUT:
                            OpEqAutoArray[BaseObject.MinOutputChannels + 1].RecallLibraryItem(libPath, fileNameStem);
                            break;
                        case LorroFen.SettingsLibManager.ChannelType.REAR_OUTPUT:
                            OpEqAutoArray[BaseObject.MinOutputChannels + 2].RecallLibraryItem(libPath, fileNameStem);
                            break;
                    }
                    break;

                // Dynamics items use the same slot layout as EQ for outputs, but input channels
                // also consult recallOptionMask to choose which part of the item to recall.
                case LorroFen.SettingsLibItem.Types.Dynamics:
                    switch (channelType)
                    {
                        case LorroFen.SettingsLibManager.ChannelType.InputChannel:
                            // BlockZero stands for the whole dynamics block. The gate and
                            // compressor bits select one section each.
                            bool getAll = (recallOptionMask & (uint)LorroFen.SettingsLibItem.RecallOption.BlockZero) != 0;
                            bool getGate = (recallOptionMask & (uint)LorroFen.SettingsLibItem.RecallOption.IpDynamicsGate) != 0;
                            bool getComp = (recallOptionMask & (uint)LorroFen.SettingsLibItem.RecallOption.IpDynamicsComp) != 0;
                            // Selecting both sections is treated the same as BlockZero, so the
                            // whole-item path runs once rather than two partial recalls.
                            if (getGate && getComp)
                                getAll = true;

                            // getAll passes null in place of a tag list. The single-section
                            // branches pass the tags from GetIpDynamicsCompressionElementTags or
                            // GetIpDynamicsGateElementTags. If none of the three bits is set, no
                            // input dynamics recall happens at all.
                            if (getAll)
                                IpDynAutoArray[channelNumber - 1].RecallLibraryItem(libPath, fileNameStem, null);
                            else if (getComp)
                                IpDynAutoArray[channelNumber - 1].RecallLibraryItem(libPath, fileNameStem, GetIpDynamicsCompressionElementTags());
                            else if (getGate)
                                IpDynAutoArray[channelNumber - 1].RecallLibraryItem(libPath, fileNameStem, GetIpDynamicsGateElementTags());
                            break;
                        // Output dynamics ignore recallOptionMask and use the 1-based channel
                        // number, or the fixed fill/side/rear slots.
                        case LorroFen.SettingsLibManager.ChannelType.FRONT_OUTPUT:
                            OpDynAutoArray[channelNumber - 1].RecallLibraryItem(libPath, fileNameStem);
                            break;
                        case LorroFen.SettingsLibManager.ChannelType.FRONT_FILL_OUTPUT:
                            OpDynAutoArray[BaseObject.MinOutputChannels].RecallLibraryItem(libPath, fileNameStem);
                            break;
                        case LorroFen.SettingsLibManager.ChannelType.SIDE_OUTPUT:
                            OpDynAutoArray[BaseObject.MinOutputChannels + 1].RecallLibraryItem(libPath, fileNameStem);
                            break;
                        case LorroFen.SettingsLibManager.ChannelType.REAR_OUTPUT: //note there is no 'REAR_FILL_OUTPUT' dyanamics node in I/O panel, so not required here
                            OpDynAutoArray[BaseObject.MinOutputChannels + 2].RecallLibraryItem(libPath, fileNameStem);
                            break;
                    }
                break;

                // Multi-effects recall is driven purely by the mask. BlockZero recalls all four
                // unit managers, while each effect bit recalls only its own unit. For example,
                // FxReverb | FxDelay recalls just the reverb and delay units. The single effects
                // unit is recalled only when BlockZero is set.
                case LorroFen.SettingsLibItem.Types.MultiFxItem:
                    if ((recallOptionMask & (uint)LorroFen.SettingsLibItem.RecallOption.BlockZero) != 0) //do the csu
                    {
                        // All four units read from the same libPath and fileNameStem. They differ
                        // only in the unit name passed as the third argument, and they share the
                        // 1-based channelNumber index.
                        AutoSingleFxUnitManager[channelNumber - 1].RecallLibraryItem(libPath, fileNameStem, BaseObject.SingleFxUnitName);
                    }
                    // For a uint mask, "> 0" and "!= 0" give the same answer, so this test matches
                    // the BlockZero check above.
                    if ((recallOptionMask & (uint)LorroFen.SettingsLibItem.RecallOption.BlockZero) > 0 || (recallOptionMask & (uint)LorroFen.SettingsLibItem.RecallOption.FxReverb) != 0 ) //do the reverb
                    {
                        AutoFxReverbUnitManager[channelNumber - 1].RecallLibraryItem(libPath, fileNameStem, BaseObject.SingleFxReverbName);
                    }
                    if ((recallOptionMask & (uint)LorroFen.SettingsLibItem.RecallOption.BlockZero) > 0 || (recallOptionMask & (uint)LorroFen.SettingsLibItem.RecallOption.FxModulation) != 0) //do the chorus
                    {
                        AutoFxModulationUnitManager[channelNumber - 1].RecallLibraryItem(libPath, fileNameStem, BaseObject.SingleFxModulationName);
                    }
                    if ((recallOptionMask & (uint)LorroFen.SettingsLibItem.RecallOption.BlockZero) > 0 || (recallOptionMask & (uint)LorroFen.SettingsLibItem.RecallOption.FxDelay) != 0) //do the delay
                    {
                        AutoFxDelayUnitManager[channelNumber - 1].RecallLibraryItem(libPath, fileNameStem, BaseObject.SingleFxDelayName);
                    }
                    break;
                // Graphic EQ recall uses channelNumber - 1 directly and ignores both channelType
                // and recallOptionMask.
                case LorroFen.SettingsLibItem.Types.GRAPHIC_EQUALIZER:
                    OpGEQAutoArray[channelNumber -1].RecallLibraryItem(libPath, fileNameStem);
                    break;
            }
        }
        #endregion //Library methods

        #region Ripple methods
        /// <summary>
        /// This method will attempt to apply ripple data to the supplied range of cues based on the supplied ripple selections
        /// </summary>
        /// <param name="projectName">The location of the show base on this</param>
        /// <param name="showName"></param>
        /// <param name="targetCueNums"></param>
        /// <param name="sourceParamSelection"></param>
        /// <returns>True is succcess</returns>
        public bool ApplyAllCueRippleUpdates(string projectName, string showName, List<string> targetCueNums, SelectedRippleParams sourceParamSelection)
        {
            // result records that the sequence finished without throwing. allSuccess collects each
            // helper's own return value. Both must be true for a true return.
            bool result = false;
            bool allSuccess = true;

            try
            {
                //First create the cueRepository for the show file:
                string showLocation = CueRepository.GetFullShowFilePathName(projectName, showName);
                // One repository is built for the show file and shared by every helper below. The
                // helpers use it to turn cue numbers into cue file references relative to
                // showLocation.
                CueRepository MyCue = new CueRepository(showLocation, BaseObject.MaxInputChannels);

                // The non-short-circuit &= evaluates each call even after an earlier helper has
                // returned false. The seven updates therefore always run in this order unless one
                // of them throws.
                allSuccess &= ApplyRippleForInputs(targetCueNums, MyCue, sourceParamSelection, showLocation);

                allSuccess &= ApplyRippleForEQ(targetCueNums, MyCue, sourceParamSelection, showLocation);

                allSuccess &= ApplyRippleForDynamics(targetCueNums, MyCue, sourceParamSelection, showLocation);

                allSuccess &= ApplyRippleForBusSends(targetCueNums, MyCue, sourceParamSelection, showLocation);

                allSuccess &= ApplyRippleForFadersAndMute(targetCueNums, MyCue, sourceParamSelection, showLocation);

                allSuccess &= ApplyRippleForGEQ(targetCueNums, MyCue, sourceParamSelection, showLocation);

                allSuccess &= ApplyRippleForPan(targetCueNums, MyCue, sourceParamSelection, showLocation);

                // Reaching here means no exception escaped. An exception from the path lookup, the
                // repository constructor or any helper skips the remaining helpers and leaves
                // result false.
                result = true;
            }
            catch (Exception e)
            {
                Logger.Write($"Unexpected exception in method: '{MethodBase.GetCurrentMethod().Name}', Line: {ExceptionHelper.GetExceptionLine(e)}, message: '{e.ToString()}'.");
            }

            // A partial failure reported by any helper's return value makes the whole call false,
            // even though the other helpers' changes stay written.
            return result && allSuccess;
        }

        /// <summary>
        /// Copies the live input-channel mode of each selected channel into every target cue. It
        /// builds a list of (index, mode) pairs from the live INPUT_CHANNEL_MODES blob. For each
        /// cue, it decodes that cue's own blob, patches only the listed bytes, and stores the
        /// re-encoded array as one ripple parameter. It returns true unless an exception is caught.
        /// </summary>
        private bool ApplyRippleForInputMode(List<string> TargetCueNums, CueRepository myCue, SelectedRippleParams SelectedParams, string ShowLocation)
        {
            bool result = false;

            try
            {
                // The thread-local cue master is fetched with the SaveRipple save type and reused
                // for every cue stored below.
                CueMaster thisCue = GetThreadLocalCueMaster(StaticCueData.CueSaveType.SaveRipple);

                // The input mode is sored as a single member of an array.  So we load up the array
                // for the input channel mode, loop thorough ach selected input channel, select the 
                // required INPUT_CHANNEL_MODES element of the array using the channel number and nodeListOffset,
                // then save the array back in the audio blob.

                var ChannelsModeList = new List<ChannelModePair>();

                // mc is the selected channel number reduced by the Mono entries below it, and is
                // used as the byte index into the mode arrays.
                int mc;

                // Convert the base64 string to binary before writing back into the properties.
                string AudioBlobStr = AutoAudioDeviceManager.GetLiveData(StateVariableIDs.INPUT_CHANNEL_MODES);
                // The live blob is base64 text. After decoding, each byte is one mode entry
                // indexed by the adjusted channel position.
                byte[] AudioDevArray = System.Convert.FromBase64String(AudioBlobStr);

                foreach (SelectedRippleParams.ChannelSelection objSelectedChannel in SelectedParams.SelectedItems)
                {
                    // Check if the current object has the required ripple selection
                    int paramIndex = objSelectedChannel.ParamsList.FindIndex(p => p == SelectedRippleParams.SelectableParams.INPUT_MODE);
                    // Channels whose parameter list lacks INPUT_MODE are skipped, so an unselected
                    // channel contributes no pair.
                    if (paramIndex >= 0)
                    {
                        // Channel numbers will need to be adjusted down by the number of mono channels below them.
                        mc = objSelectedChannel.ChannelNo;

                        // Every Mono byte among indices 0 to ChannelNo-1 lowers mc by one. For
                        // example, ChannelNo 5 with Mono at indices 1 and 3 gives mc = 3.
                        for (int u = 0; u < objSelectedChannel.ChannelNo; u++)
                        {
                            if (AudioDevArray[u] == (byte)StateVariableIDs.InputChannelModes.Mono)
                            {
                                mc--;
                            }
                        }

                        // The mode is read from the live array at the adjusted index mc, and that
                        // same index is used later to write into each cue's array.
                        ChannelModePair MyObj = new ChannelModePair(mc, (StateVariableIDs.InputChannelModes)AudioDevArray[mc]);
                        ChannelsModeList.Add(MyObj);
                    }
                }

                // Loop through each of the supplied cue numbers adding a request to udpate the ripple data 
                // individually on the Input_Objects_Main thread (the only one valid to for use in UI controls)

                if (ChannelsModeList.Count > 0)
                {
                    // The state variable, its XML element tag, its parent object's XML tag and its
                    // channel name are looked up once. All four are the same for every cue, and
                    // they locate the value inside each cue file.
                    AutoStateVarsBlock ipmodeSV = (AutoStateVarsBlock)AutoAudioDeviceManager.getAutoSV(StateVariableIDs.INPUT_CHANNEL_MODES);
                    string XmlElementTag = AutoAudioDeviceManager.GetAutoXmlTagFromSVid(StateVariableIDs.INPUT_CHANNEL_MODES);
                    string XmlParentNodeTag = ((AutomationSurfaceObject)ipmodeSV.Parent).XmlAutoObjTag;
                    string ChannelName = ipmodeSV.ChannelName;

                    string cueData = null;

                    foreach (string objCueNumber in TargetCueNums)
                    {
                        // Each cue's read, patch, store and save run as one unit under the shared
                        // cue lock, so another thread cannot change that cue file between the read
                        // and the write.
                        lock (AutomationSurfaceObject.CueLock)
                        {
                            // Cue files live in the same directory as the show file. The
                            // repository maps the cue number to the file reference that is joined
                            // to that directory.
                            string locationToUse = Path.Combine(Path.GetDirectoryName(ShowLocation), myCue.GetReferenceFromCueNum(objCueNumber));

                            thisCue.EType.EtypeLoadFlag = true;

                            // Read the current cue data from this file
                            Galritra.Data.CueMaster.ReadCueValue(locationToUse, null, ChannelName, XmlParentNodeTag, XmlElementTag, out cueData);

                            // The cue's own stored mode array is decoded. Only the indices in
                            // ChannelsModeList are overwritten, so every other channel keeps the
                            // mode already saved in that cue.
                            var memberStateArray = System.Convert.FromBase64String(cueData);

                            foreach (ChannelModePair pair in ChannelsModeList)
                            {
                                memberStateArray[pair.ChannelNumber] = (byte)pair.ChannelMode;
                            }

                            var rippleObjList = new List<CueRippleParam>();
                            // The whole patched array is stored as one MAIN_INPUT ripple
                            // parameter, re-encoded to base64 to match the format it was read in.
                            CueRippleParam rippleObj = new CueRippleParam(StateVariableIDs.INPUT_CHANNEL_MODES, XmlElementTag, StaticCueData.ChannelType.MAIN_INPUT)
                            {
                                AudioDataValue = System.Convert.ToBase64String(memberStateArray),
                            };
                            rippleObjList.Add(rippleObj);

                            // Store the ripple data in the specified cue
                            AutoAudioDeviceManager.StoreRippleData(rippleObjList, locationToUse, thisCue);
                            // The etype is saved under the audio device name because the mode
                            // array belongs to the audio device object rather than to a single
                            // channel.
                            thisCue.EType.SaveEtype(Globals.STR_AudioDeviceName);
                        }
                    }

                }
                // This is also reached when no channel selected INPUT_MODE, in which case no cue
                // file was touched.
                result = true;
            }
            catch (Exception e)
            {
                Logger.Write($"Unexpected exception in method: '{MethodBase.GetCurrentMethod().Name}', Line: {ExceptionHelper.GetExceptionLine(e)}, message: '{e.ToString()}'.");
            }

            return result;
        }

        /// <summary>
        /// Ripples output-mode settings for selected paired outputs into every target cue. For each
        /// selected channel, it builds a small list of audio-device node offsets and stores that
        /// list in each cue before moving on to the next channel. The return value reports only
        /// whether an exception was caught, not the AddRippleParameter results gathered in
        /// allPassed.
        /// </summary>
        private bool ApplyRippleForOutputMode(List<string> TargetCueNums, CueRepository myCue, SelectedRippleParams SelectedParams, string ShowLocation)
        {
            bool result = false;
            bool allPassed = true;

            try
            {
                CueMaster thisCue = GetThreadLocalCueMaster(StaticCueData.CueSaveType.SaveRipple);

                foreach (SelectedRippleParams.ChannelSelection objSelectedChannel in SelectedParams.SelectedItems)
                {
                    // A fresh list per selected channel means each channel's parameters are stored
                    // to all cues separately. A cue file is therefore written once for every
                    // channel that contributes a parameter.
                    var dataList = new List<CueRippleParam>();

                    // Check if the current object has the required ripple selection
                    int paramIndex = objSelectedChannel.ParamsList.FindIndex(p => p == SelectedRippleParams.SelectableParams.OUTPUT_MODE);
                    if (paramIndex >= 0)
                    {
                        // We have a selected outut mode from above.

                        // Calc which jointed output we have here from the channel number - 
                        if (objSelectedChannel.ChannelNo >= Galritra.Objects.BaseObject.MaxMixChannels)
                        {
                            // Output channels are numbered after the mix channels. Subtracting
                            // MaxMixChannels gives the position within the outputs. Channel
                            // numbers below MaxMixChannels never reach this point.
                            uint SelectedOutputVariant = (uint)(objSelectedChannel.ChannelNo - Galritra.Objects.BaseObject.MaxMixChannels);
                            // Only even positions contribute, since each offset step covers a pair
                            // of outputs and odd positions add nothing. Position 4 gives offset 2,
                            // which selects node offsets 197 + 2 = 199 for output mode and 71 + 4
                            // = 75 and 72 + 4 = 76 for the dynamics and graphic EQ mode nodes. All
                            // three are added to dataList through AddRippleParameter with
                            // AutoAudioDeviceManager.
                            if (SelectedOutputVariant >= 0)
                            {
                                // Calc the noce offset to use in the 'AutoAudioDeviceObj.AudioDeviceItem.ElementConfig[]' array
                                if (!SharedResources.Utils.IsOdd((int)SelectedOutputVariant))
                                {
                                    // We now increment along the range we require constant output mode nodes.
                                    // This will get us the right array offset into AudioDeviceItem.ElementConfig array.
                                    uint AudioDeviceNodeOutputOffset = SelectedOutputVariant / 2;

                                    // Add the output mode ripple object
                                    allPassed &= AddRippleParameter(
                                        nodeArrayOffset: 197u + AudioDeviceNodeOutputOffset,
                                        nodeType: StaticCueData.ChannelType.MAIN_INPUT,
                                        autoMgr: AutoAudioDeviceManager,
                                        paramList: dataList);

                                    // Add dynamic output mode ripple object
                                    allPassed &= AddRippleParameter(
                                        nodeArrayOffset: 71u + AudioDeviceNodeOutputOffset * 2,
                                        nodeType: StaticCueData.ChannelType.MAIN_INPUT,
                                        autoMgr: AutoAudioDeviceManager,
                                        paramList: dataList);

                                    // Add graphic EQ output mode ripple object which will be at next node offset
                                    allPassed &= AddRippleParameter(
                                        nodeArrayOffset: 72u + AudioDeviceNodeOutputOffset * 2,
                                        nodeType: StaticCueData.ChannelType.MAIN_INPUT,
                                        autoMgr: AutoAudioDeviceManager,
                                        paramList: dataList);
                                }
                            }
                        }
                    }

                    // Only store ripple data if we found a parameter to ripple
                    if (dataList.Count > 0)
                    {
                        // Store the ripple data in the specified cue FOR OUTPUT CHANNELS 
                        // Loop through each of the supplied cue numbers

                        foreach (string objCueNumber in TargetCueNums)
                        {
                            // As with input mode, storing and saving each cue is serialised on the
                            // shared cue lock.
                            lock (AutomationSurfaceObject.CueLock)
                            {
                                // The cue number is translated through the repository and then
                                // joined to the show file's directory to get the cue file path.
                                string cueRef = myCue.GetReferenceFromCueNum(objCueNumber);
                                string locationToUse = Path.Combine(Path.GetDirectoryName(ShowLocation), cueRef);

                                thisCue.EType.EtypeLoadFlag = true;

                                // Store the ripple data in the specified cue
                                AutoAudioDeviceManager.StoreRippleData(dataList, locationToUse, thisCue);

                                // Output-mode data belongs to the audio device object, so the
                                // etype is saved under the audio device name rather than an output
                                // channel name.
                                thisCue.EType.SaveEtype(Globals.STR_AudioDeviceName);
                            }
                        }
                    }

                    // Clearing the reference has no effect on the next pass, which always creates
                    // a new list.
                    dataList = null;
                }

                // This is reached whenever no exception occurred, including when no channel
                // selected OUTPUT_MODE.
                result = true;
            }
            catch (Exception e)
            {
                Logger.Write($"Unexpected exception in method: '{MethodBase.GetCurrentMethod().Name}', Line: {ExceptionHelper.GetExceptionLine(e)}, message: '{e.ToString()}'.");
            }

            return result;
        }

        /// <summary>
        /// Ripples EQ settings for each selected input or output channel into every target cue.
        /// Each selected EQ parameter expands into a fixed group of node offsets, added through
        /// AddRippleParameter against that channel's EQ automation object. That object stores the
        /// resulting list into each cue, and the etype is saved under the channel's name. The
        /// method returns false if an exception was caught or any AddRippleParameter call returned
        /// false.
        /// </summary>
        private bool ApplyRippleForEQ(List<string> TargetCueNums, CueRepository myCue, SelectedRippleParams SelectedParams, string ShowLocation)
        {
            bool result = false;
            bool allPassed = true;

            try
            {
                CueMaster thisCue = GetThreadLocalCueMaster(StaticCueData.CueSaveType.SaveRipple);

                foreach (SelectedRippleParams.ChannelSelection objSelectedChannel in SelectedParams.SelectedItems)
                {
                    var rippleData = new List<CueRippleParam>();

                    StaticCueData.ChannelType nodeType;
                    AutomationSurfaceObject[] eqAutoArray;
                    // MAIN_INPUT selections use the input EQ array. Every other channel type is
                    // treated as an output and uses the output EQ array with MAIN_OUTPUT nodes.
                    // ChannelNo indexes either array directly as a 0-based index, unlike the
                    // 1-based channelNumber in RecallLibraryItem.
                    if (objSelectedChannel.ChannelType == StaticCueData.ChannelType.MAIN_INPUT)
                    {
                        nodeType = StaticCueData.ChannelType.MAIN_INPUT;
                        eqAutoArray = IpEqAutoArray;
                    }
                    else
                    {
                        nodeType = StaticCueData.ChannelType.MAIN_OUTPUT;
                        eqAutoArray = OpEqAutoArray;
                    }

                    // Construct the filter and band param values and call the relevant ripple function for the relevant EQ
                    foreach (SelectedRippleParams.SelectableParams objFoundParameter in objSelectedChannel.ParamsList)
                    {
                        // Input and output variants of each parameter share one case, so they
                        // produce identical node groups. Parameters with no case here add nothing
                        // for this channel.
                        switch (objFoundParameter)
                        {
                            // Bypass is rippled together with the insert node, so the two always
                            // travel as a pair into the cue.
                            case SelectedRippleParams.SelectableParams.EQ_BYPASS:
                            case SelectedRippleParams.SelectableParams.OP_EQ_BYPASS:
                                allPassed &= AddRippleParameter(
                                    nodeArrayOffset: (uint)SelectableEqParams.EQ_Bypass,
                                    nodeType: nodeType,
                                    autoMgr: eqAutoArray[objSelectedChannel.ChannelNo],
                                    paramList: rippleData);
                                allPassed &= AddRippleParameter(
                                    nodeArrayOffset: (uint)SelectableEqParams.EQ_Insert,
                                    nodeType: nodeType,
                                    autoMgr: eqAutoArray[objSelectedChannel.ChannelNo],
                                    paramList: rippleData);
                                break;

                            // The filter on/off state is rippled together with its slope. The LPF
                            // case below follows the same pattern.
                            case SelectedRippleParams.SelectableParams.HPF_ON_OFF:
                            case SelectedRippleParams.SelectableParams.OP_HPF_ON_OFF:
                                allPassed &= AddRippleParameter(
                                    nodeArrayOffset: (uint)SelectableEqParams.HPF_OnOff,
                                    nodeType: nodeType,
                                    autoMgr: eqAutoArray[objSelectedChannel.ChannelNo],
                                    paramList: rippleData);
                                allPassed &= AddRippleParameter(
                                    nodeArrayOffset: (uint)SelectableEqParams.HPF_Slope,
                                    nodeType: nodeType,
                                    autoMgr: eqAutoArray[objSelectedChannel.ChannelNo],
                                    paramList: rippleData);
                                break;

                            case SelectedRippleParams.SelectableParams.LPF_ON_OFF:
                            case SelectedRippleParams.SelectableParams.OP_LPF_ON_OFF:
                                allPassed &= AddRippleParameter(
                                    nodeArrayOffset: (uint)SelectableEqParams.LPF_OnOff,
                                    nodeType: nodeType,
                                    autoMgr: eqAutoArray[objSelectedChannel.ChannelNo],
                                    paramList: rippleData);
                                allPassed &= AddRippleParameter(
                                    nodeArrayOffset: (uint)SelectableEqParams.LPF_Slope,
                                    nodeType: nodeType,
                                    autoMgr: eqAutoArray[objSelectedChannel.ChannelNo],
                                    paramList: rippleData);
                                break;

                            // Selecting a shelf band's Q ripples all five of its nodes: Q, on/off,
                            // frequency, shape and gain. The HI band case below follows the same
                            // pattern.
                            case SelectedRippleParams.SelectableParams.LO_Q:
                            case SelectedRippleParams.SelectableParams.OP_LO_Q:
                                allPassed &= AddRippleParameter(
                                    nodeArrayOffset: (uint)SelectableEqParams.LO_Q,
                                    nodeType: nodeType,
                                    autoMgr: eqAutoArray[objSelectedChannel.ChannelNo],
                                    paramList: rippleData);
                                allPassed &= AddRippleParameter(
                                    nodeArrayOffset: (uint)SelectableEqParams.LO_OnOff,
                                    nodeType: nodeType,
                                    autoMgr: eqAutoArray[objSelectedChannel.ChannelNo],
                                    paramList: rippleData);
                                allPassed &= AddRippleParameter(
                                    nodeArrayOffset: (uint)SelectableEqParams.LO_Freq,
                                    nodeType: nodeType,
                                    autoMgr: eqAutoArray[objSelectedChannel.ChannelNo],
                                    paramList: rippleData);
                                allPassed &= AddRippleParameter(
                                    nodeArrayOffset: (uint)SelectableEqParams.LO_Shape,
                                    nodeType: nodeType,
                                    autoMgr: eqAutoArray[objSelectedChannel.ChannelNo],
                                    paramList: rippleData);
                                allPassed &= AddRippleParameter(
                                    nodeArrayOffset: (uint)SelectableEqParams.LO_Gain,
                                    nodeType: nodeType,
                                    autoMgr: eqAutoArray[objSelectedChannel.ChannelNo],
                                    paramList: rippleData);
                                break;

                            case SelectedRippleParams.SelectableParams.HI_Q:
                            case SelectedRippleParams.SelectableParams.OP_HI_Q:
                                allPassed &= AddRippleParameter(
                                    nodeArrayOffset: (uint)SelectableEqParams.HI_Q,
                                    nodeType: nodeType,
                                    autoMgr: eqAutoArray[objSelectedChannel.ChannelNo],
                                    paramList: rippleData);
                                allPassed &= AddRippleParameter(
                                    nodeArrayOffset: (uint)SelectableEqParams.HI_OnOff,
                                    nodeType: nodeType,
                                    autoMgr: eqAutoArray[objSelectedChannel.ChannelNo],
                                    paramList: rippleData);
                                allPassed &= AddRippleParameter(
                                    nodeArrayOffset: (uint)SelectableEqParams.HI_Freq,
                                    nodeType: nodeType,
                                    autoMgr: eqAutoArray[objSelectedChannel.ChannelNo],
                                    paramList: rippleData);
                                allPassed &= AddRippleParameter(
                                    nodeArrayOffset: (uint)SelectableEqParams.HI_Shape,
                                    nodeType: nodeType,
                                    autoMgr: eqAutoArray[objSelectedChannel.ChannelNo],
                                    paramList: rippleData);
                                allPassed &= AddRippleParameter(
                                    nodeArrayOffset: (uint)SelectableEqParams.HI_Gain,
                                    nodeType: nodeType,
                                    autoMgr: eqAutoArray[objSelectedChannel.ChannelNo],
                                    paramList: rippleData);
                                break;

                            // The mid bands ripple four nodes each, Q, on/off, frequency and gain,
                            // with no shape node as the shelf bands have.
                            case SelectedRippleParams.SelectableParams.MID1_Q:
                            case SelectedRippleParams.SelectableParams.OP_MID1_Q:
                                allPassed &= AddRippleParameter(
                                    nodeArrayOffset: (uint)SelectableEqParams.MID1_Q,
                                    nodeType: nodeType,
                                    autoMgr: eqAutoArray[objSelectedChannel.ChannelNo],
                                    paramList: rippleData);
                                allPassed &= AddRippleParameter(
                                    nodeArrayOffset: (uint)SelectableEqParams.MID1_OnOff,
                                    nodeType: nodeType,
                                    autoMgr: eqAutoArray[objSelectedChannel.ChannelNo],
                                    paramList: rippleData);
                                allPassed &= AddRippleParameter(
                                    nodeArrayOffset: (uint)SelectableEqParams.MID1_Freq,
                                    nodeType: nodeType,
                                    autoMgr: eqAutoArray[objSelectedChannel.ChannelNo],
                                    paramList: rippleData);
                                allPassed &= AddRippleParameter(
                                    nodeArrayOffset: (uint)SelectableEqParams.MID1_Gain,
                                    nodeType: nodeType,
                                    autoMgr: eqAutoArray[objSelectedChannel.ChannelNo],
                                    paramList: rippleData);
                                break;

                            case SelectedRippleParams.SelectableParams.MID2_Q:
                            case SelectedRippleParams.SelectableParams.OP_MID2_Q:
                                allPassed &= AddRippleParameter(
                                    nodeArrayOffset: (uint)SelectableEqParams.MID2_Q,
                                    nodeType: nodeType,
                                    autoMgr: eqAutoArray[objSelectedChannel.ChannelNo],
                                    paramList: rippleData);
                                allPassed &= AddRippleParameter(
                                    nodeArrayOffset: (uint)SelectableEqParams.MID2_OnOff,
                                    nodeType: nodeType,
                                    autoMgr: eqAutoArray[objSelectedChannel.ChannelNo],
                                    paramList: rippleData);
                                allPassed &= AddRippleParameter(
                                    nodeArrayOffset: (uint)SelectableEqParams.MID2_Freq,
                                    nodeType: nodeType,
                                    autoMgr: eqAutoArray[objSelectedChannel.ChannelNo],
                                    paramList: rippleData);
                                allPassed &= AddRippleParameter(
                                    nodeArrayOffset: (uint)SelectableEqParams.MID2_Gain,
                                    nodeType: nodeType,
                                    autoMgr: eqAutoArray[objSelectedChannel.ChannelNo],
                                    paramList: rippleData);
                                break;
                        }
                    }

                    // Only store ripple data if we found a parameter to ripple
                    if (rippleData.Count > 0)
                    {
                        // Store the ripple data in the specified cue - loop through each of the supplied cue numbers
                        foreach (string objCueNumber in TargetCueNums)
                        {
                            lock (AutomationSurfaceObject.CueLock)
                            {
                                // The load flag is set again for every cue so that each store goes
                                // through the cue master with the flag set, inside the same lock
                                // as the store.
                                thisCue.EType.EtypeLoadFlag = true;

                                // Translate the cue ref allowing for INX cues
                                string currentCueRef = myCue.GetReferenceFromCueNum(objCueNumber);
                                // The repository reference is resolved against the show file's
                                // directory, as in the other ripple methods.
                                string locationToUse = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(ShowLocation), currentCueRef);

                                // Store the ripple data
                                eqAutoArray[objSelectedChannel.ChannelNo].StoreRippleData(rippleData, locationToUse, thisCue);

                                // The etype is saved under the channel's own name. Inputs take it
                                // from SystemInputChannelNames by ChannelNo, and outputs from
                                // getSystemOutputChannelNames with ChannelNo narrowed to ushort.
                                string eTypeName = (objSelectedChannel.ChannelType == StaticCueData.ChannelType.MAIN_INPUT) ? BaseObject.SystemInputChannelNames[objSelectedChannel.ChannelNo] : BaseObject.getSystemOutputChannelNames((ushort)objSelectedChannel.ChannelNo);
                                thisCue.EType.SaveEtype(eTypeName);
                            }
                        }
                    }
                }

                // This is reached once every selected channel has been processed without an
                // exception. Channels that produced no parameters leave all cue files unchanged.
                result = true;
            }
            catch (Exception e)
            {
                Logger.Write($"Unexpected exception in method: '{MethodBase.GetCurrentMethod().Name}', Line: {ExceptionHelper.GetExceptionLine(e)}, message: '{e.ToString()}'.");
            }

            // Unlike the output-mode method, this result also folds in every AddRippleParameter
            // return value collected in allPassed.
            return result && allPassed;
        }
        #endregion
        #endregion
    }
}
