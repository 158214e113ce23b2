/*
 * Copies the live pan and framing values of selected input or output channels into the stored
 * E-type data of chosen cues, builds XML tag lists for the input dynamics gate and compression
 * elements, and drives crossfades from a shared timer. ApplyRippleForPan reads the values through
 * AddRippleParameter once per channel and writes that one snapshot to every target cue under
 * CueLock, saving each cue's E-type straight away. UpdateXFadeStatusCallBackTimeout runs on each
 * tick of the static XFadeSendTimer. It advances each unfinished entry in XfadeGainlist and stops
 * the timer once none is left. The centre-screen helpers act through DM and raise their event on
 * the dispatcher.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using System.Windows.Threading;
using System.Xml.Schema;
using MelriRa;
using LorroFen;
using LorroFen.DataAccess;
using CyneVex;
using CDC_Globals;
using Ionic.Zip;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Microsoft.Surface;
using NAudio.Midi;
using SharedResources;
// ReSharper disable CompareOfFloatsByEqualityOperator


// ReSharper disable RedundantUnsafeContext
// ReSharper disable ExceptionNotDocumented
// ReSharper disable ArrangeThisQualifier
// ReSharper disable EmptyGeneralCatchClause
// ReSharper disable SuggestVarOrType_Elsewhere
// ReSharper disable PossibleUnintendedReferenceComparison
// ReSharper disable RedundantOverriddenMember
// ReSharper disable ExceptionNotDocumentedOptional


// ReSharper disable RedundantBoolCompare
// ReSharper disable UseStringInterpolation
namespace Etype_CentreSurface
{
    public partial class AutomationCtrlObj : Galritra.Objects.AutomationSurfaceObject, IDisposable
    {
        public delegate void CommandHandler(UInt16 SvID);
        private delegate void UpdateGui();

        /// <summary>
        /// A value type pairing a channel index with an input channel mode; as a struct, every
        /// assignment copies both fields.
        /// </summary>
        private struct ChannelModePair
        {
            public int ChannelNumber;
            public Galritra.Objects.StateVariablesIds.StateVariableIDs.InputChannelModes ChannelMode;

            public ChannelModePair(int channelNumber, Galritra.Objects.StateVariablesIds.StateVariableIDs.InputChannelModes channelMode)
            {
                ChannelNumber = channelNumber;
                ChannelMode = channelMode;
            }
        }

        /// <summary>
        /// Both lock objects are static, so a single instance of each is shared by every
        /// AutomationCtrlObj.
        /// </summary>
        internal static object LockOutSaveSnapshot = new object();
        internal static object LockCueStore = new object();
        /// <summary>
        /// Shared by all instances; UpdateXFadeStatusCallBackTimeout sets its interval to 45 ms on
        /// its first run and stops it when no crossfade is left.
        /// </summary>
        private static System.Timers.Timer XFadeSendTimer = new System.Timers.Timer();


        /// <summary>
        /// Returns true only if the whole loop finishes without an exception and every
        /// AddRippleParameter call succeeds. Passed is AND-ed, so one failed parameter makes the
        /// result false while the other parameters and cues are still processed. An exception stops
        /// all remaining channels and cues, but cues already saved stay saved.
        /// </summary>
        private bool ApplyRippleForPan(List<string> TargetCueNums, CueRepository myCue, 
            SelectedRippleParams SelectedParams, string ShowLocation)
        {
            bool ReturnOk = false;
            bool Passed = true;
            try
            {
                // Fetched once per call and reused for every channel and cue in this call.
                Galritra.Data.CueMaster MasterCue = GetThreadLocalCueMaster();
                foreach (SelectedRippleParams.ChannelSelection SelectItem in SelectedParams.SelectedItems)
                {
                    Galritra.Objects.AutomationSurfaceObject[] AutomationObjectArray;
                    List<Galritra.Objects.CueRippleParam> SourceParameterList =
                        new List<Galritra.Objects.CueRippleParam>();
                    // Input channels index IpPanAutoArray and every other channel type indexes
                    // OpPanAutoArray, both by ChannelNo. An out-of-range number throws, the catch
                    // below handles it, and the method returns false.
                    if (SelectItem.ChannelType == StaticCueData.ChannelType.InputChannel)
                    {
                        AutomationObjectArray = IpPanAutoArray;
                    }
                    else
                    {
                        AutomationObjectArray = OpPanAutoArray;
                    }

                    foreach (SelectedRippleParams.SelectableParams param in SelectItem.ParamsList)
                    {
                        switch (param)
                        {
                            // Five ids are read in the order 0x9, 0x3, 0x0, 0x1, 0x2 and are
                            // always tagged as InputChannel. If ParamsList repeats an entry, its
                            // parameters are appended again.
                            case SelectedRippleParams.SelectableParams.IpPan:
                                // Add all the source variables we need.
                                // We need the surround common data and 4 speaker position items.
                                Passed &= AddRippleParameter(0x9, StaticCueData.ChannelType.InputChannel,
                                    AutomationObjectArray[SelectItem.ChannelNo], SourceParameterList);
                                Passed &= AddRippleParameter(0x3, StaticCueData.ChannelType.InputChannel,
                                    AutomationObjectArray[SelectItem.ChannelNo], SourceParameterList);
                                Passed &= AddRippleParameter(0x0, StaticCueData.ChannelType.InputChannel,
                                    AutomationObjectArray[SelectItem.ChannelNo], SourceParameterList);
                                Passed &= AddRippleParameter(0x1, StaticCueData.ChannelType.InputChannel,
                                    AutomationObjectArray[SelectItem.ChannelNo], SourceParameterList);
                                Passed &= AddRippleParameter(0x2, StaticCueData.ChannelType.InputChannel,
                                    AutomationObjectArray[SelectItem.ChannelNo], SourceParameterList);
                                break;

                            // Four ids are read in the order 0x8, 0x0, 0x1, 0x2, tagged as
                            // OutputChannel.
                            case SelectedRippleParams.SelectableParams.OpPan:
                                // Add all the source variables we need.
                                Passed &= AddRippleParameter(0x8, StaticCueData.ChannelType.OutputChannel,
                                    AutomationObjectArray[SelectItem.ChannelNo], SourceParameterList);
                                Passed &= AddRippleParameter(0x0, StaticCueData.ChannelType.OutputChannel,
                                    AutomationObjectArray[SelectItem.ChannelNo], SourceParameterList);
                                Passed &= AddRippleParameter(0x1, StaticCueData.ChannelType.OutputChannel,
                                    AutomationObjectArray[SelectItem.ChannelNo], SourceParameterList);
                                Passed &= AddRippleParameter(0x2, StaticCueData.ChannelType.OutputChannel,
                                    AutomationObjectArray[SelectItem.ChannelNo], SourceParameterList);
                                break;
                            // Three ids (0x9, 0xA, 0xB) are read as OutputChannel. Any
                            // SelectableParams value not listed in this switch adds nothing.
                            case SelectedRippleParams.SelectableParams.OpPframingInfo:
                                // Add all the source variables we need.
                                Passed &= AddRippleParameter(0x9, StaticCueData.ChannelType.OutputChannel,
                                    AutomationObjectArray[SelectItem.ChannelNo], SourceParameterList);
                                Passed &= AddRippleParameter(0xA, StaticCueData.ChannelType.OutputChannel,
                                    AutomationObjectArray[SelectItem.ChannelNo], SourceParameterList);
                                Passed &= AddRippleParameter(0xB, StaticCueData.ChannelType.OutputChannel,
                                    AutomationObjectArray[SelectItem.ChannelNo], SourceParameterList);
                                break;
                        }
                    }
                    // Now start the parameter storage process.
                    if (SourceParameterList.Count > 0)
                    {
                        // The values were read from live data before this loop, so each target cue
                        // receives the same snapshot.
                        foreach (string TargetCueNo in TargetCueNums)
                        {
                            // The lock is taken again for each cue rather than once around the
                            // loop, so other code holding CueLock can run between cues.
                            lock (Galritra.Objects.AutomationSurfaceObject.CueLock)
                            {
                                // Gather all the variable data whilst locked.
                                MasterCue.EType.EtypeLoadFlag = true;
                                string CueReference = myCue.GetReferenceFromCueNum(TargetCueNo);
                                // The cue folder sits beside the show file. For example, a
                                // ShowLocation of Shows\A\show.xml with a reference of Cue12 gives
                                // Shows\A\Cue12.
                                string CueLocation = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(ShowLocation), CueReference);
                                AutomationObjectArray[SelectItem.ChannelNo].StoreRippleData(SourceParameterList, CueLocation, MasterCue);
                                // Now save the Etype that we have changed.
                                string tag = SelectItem.ChannelType == StaticCueData.ChannelType.InputChannel
                                    ? Galritra.Objects.BaseObject.SystemInputChannelNames[SelectItem.ChannelNo]
                                    : Galritra.Objects.BaseObject.getSystemOutputChannelNames((ushort)SelectItem.ChannelNo);
                                // Saving inside the per-cue lock writes each cue's E-type before
                                // the next cue is started.
                                MasterCue.EType.SaveEtype(tag);
                            }
                        }
                    }
                }
                ReturnOk = true;
            }
            catch (Exception error)
            {
                // The exception is logged with the method name and line, then swallowed, and the
                // method returns false.
                Logger.Write(String.Format(@"Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.",
                    MethodBase.GetCurrentMethod().Name, ExceptionHelper.GetExceptionLine(error), error.ToString()));
            }
            return ReturnOk && Passed;
        }

        /// <summary>
        /// Builds one ripple parameter from the live value of nodeArrayOffset on the given automation object
        /// and appends it to paramList. Returns false and appends nothing if the tag
        /// lookup, construction or live read throws.
        /// </summary>
        private bool AddRippleParameter(uint nodeArrayOffset, StaticCueData.ChannelType nodeType, Galritra.Objects.AutomationSurfaceObject autoMgr,
            List<Galritra.Objects.CueRippleParam> paramList)
        {
            bool ReturnOk = false;
            try
            {
                string tag = autoMgr.GetAutoXmlTagFromSVid(nodeArrayOffset);
                Galritra.Objects.CueRippleParam SourceRipple = new Galritra.Objects.CueRippleParam(nodeArrayOffset, tag, nodeType);
                // Read current state variable value, and save it in the appropriate variable.
                SourceRipple.AudioDataValue = autoMgr.GetLiveData(SourceRipple.ParamSViD);
                // Adding only after the read succeeds means a failing read leaves paramList
                // unchanged.
                paramList.Add(SourceRipple);
                ReturnOk = true;
            }
            catch (Exception error)
            {
                Logger.Write(String.Format(@"Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.",
                    MethodBase.GetCurrentMethod().Name, ExceptionHelper.GetExceptionLine(error), error.ToString()));
            }
            return ReturnOk;
        }


        /// <summary>
        /// Returns the XML tags for ids 0 to 5 and 7 to 12, in that order, giving twelve entries
        /// with id 6 left out. Any exception while building the array makes the method return null
        /// instead of a partial list, so callers must check for null.
        /// </summary>
        private List<string> GetIpDynamicsGateElementTags()
        {
            List<string> ReturnList = null;
            try
            {
                string[] tagArray = {
                    Array.Find(AutoIpDynObj.SvIdInitTable, p => p.AutoSvID == 0)
                        .AutoXmlTag,
                    Array.Find(AutoIpDynObj.SvIdInitTable, p => p.AutoSvID == 1)
                        .AutoXmlTag,
                    Array.Find(AutoIpDynObj.SvIdInitTable, p => p.AutoSvID == 2)
                        .AutoXmlTag,
                    Array.Find(AutoIpDynObj.SvIdInitTable, p => p.AutoSvID == 3)
                        .AutoXmlTag,
                    Array.Find(AutoIpDynObj.SvIdInitTable, p => p.AutoSvID == 4)
                        .AutoXmlTag,
                    Array.Find(AutoIpDynObj.SvIdInitTable, p => p.AutoSvID == 5)
                        .AutoXmlTag,
                    Array.Find(AutoIpDynObj.SvIdInitTable, p => p.AutoSvID == 7)
                        .AutoXmlTag,
                    Array.Find(AutoIpDynObj.SvIdInitTable, p => p.AutoSvID == 8)
                        .AutoXmlTag,
                    Array.Find(AutoIpDynObj.SvIdInitTable, p => p.AutoSvID == 9)
                        .AutoXmlTag,
                    Array.Find(AutoIpDynObj.SvIdInitTable, p => p.AutoSvID == 10).AutoXmlTag,
                    Array.Find(AutoIpDynObj.SvIdInitTable, p => p.AutoSvID == 11).AutoXmlTag,
                    Array.Find(AutoIpDynObj.SvIdInitTable, p => p.AutoSvID == 12).AutoXmlTag };
                // The fixed array is copied into a new List, so each call returns its own list
                // that the caller can change.
                ReturnList = new List<string>();
                foreach (string element in tagArray) ReturnList.Add(element);
            }
            catch (Exception error)
            {
                Logger.Write(String.Format(@"Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.",
                    MethodBase.GetCurrentMethod().Name, CentreSurfaceDm.GetExceptionLine(error), error.ToString()));
                ReturnList = null;
            }
            return ReturnList;
        }

        /// <summary>
        /// Returns thirteen tags: ids 0 to 5 (the same first six as the gate list), then 14 to 18,
        /// then 21 and 22. The existing "5" and "10" marks are array positions, holding ids 5 and
        /// 18. On any exception it returns null.
        /// </summary>
        private List<string> GetIpDynamicsCompressionElementTags()
        {
            List<string> ReturnList = null;
            try
            {
                string[] tagArray = {
                    Array.Find(AutoIpDynObj.SvIdInitTable, p => p.AutoSvID == 0)
                        .AutoXmlTag,
                    Array.Find(AutoIpDynObj.SvIdInitTable, p => p.AutoSvID == 1)
                        .AutoXmlTag,
                    Array.Find(AutoIpDynObj.SvIdInitTable, p => p.AutoSvID == 2)
                        .AutoXmlTag,
                    Array.Find(AutoIpDynObj.SvIdInitTable, p => p.AutoSvID == 3)
                        .AutoXmlTag,
                    Array.Find(AutoIpDynObj.SvIdInitTable, p => p.AutoSvID == 4)
                        .AutoXmlTag,
                    Array.Find(AutoIpDynObj.SvIdInitTable, p => p.AutoSvID == 5)
                        .AutoXmlTag, // 5
                    Array.Find(AutoIpDynObj.SvIdInitTable, p => p.AutoSvID == 14)
                        .AutoXmlTag,
                    Array.Find(AutoIpDynObj.SvIdInitTable, p => p.AutoSvID == 15)
                        .AutoXmlTag,
                    Array.Find(AutoIpDynObj.SvIdInitTable, p => p.AutoSvID == 16)
                        .AutoXmlTag,
                    Array.Find(AutoIpDynObj.SvIdInitTable, p => p.AutoSvID == 17)
                        .AutoXmlTag,
                    Array.Find(AutoIpDynObj.SvIdInitTable, p => p.AutoSvID == 18)
                        .AutoXmlTag, // 10
                    Array.Find(AutoIpDynObj.SvIdInitTable, p => p.AutoSvID == 21)
                        .AutoXmlTag,
                    Array.Find(AutoIpDynObj.SvIdInitTable, p => p.AutoSvID == 22)
                        .AutoXmlTag };
                ReturnList = new List<string>();
                foreach (string element in tagArray) ReturnList.Add(element);
            }
            catch (Exception error)
            {
                Logger.Write(String.Format(@"Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.",
                    MethodBase.GetCurrentMethod().Name, CentreSurfaceDm.GetExceptionLine(error), error.ToString()));
                ReturnList = null;
            }
            return ReturnList;
        }



        /// <summary>
        /// Handles each timer tick. The first tick switches the interval to 45 ms, and each later
        /// tick advances every unfinished crossfade by one step. IsFinished counts the entries
        /// still running at the start of this tick. For example, with two entries of which one is
        /// done, the count is 1 and the timer continues. Once both report Finished, the count is 0,
        /// the list is cleared and the timer stops, which happens one tick after the last step.
        /// </summary>
        public void UpdateXFadeStatusCallBackTimeout(object sender, System.EventArgs e)
        {
            Console.WriteLine("UpdateXFadeStatusCallBackTimeout {0}", Stepcount);
            Stepcount++;


            int IsFinished = 0;

            // FirstCall is an instance field while the timer is static, so the interval change
            // depends on this instance's flag.
            if (FirstCall)
            {
                FirstCall = false;
                AutomationCtrlObj.XFadeSendTimer.Interval = 45;
            }
                

            if (XfadeGainlist.Count != 0)
            {
                for (int i = 0; i < XfadeGainlist.Count; i++)
                {
                    if (XfadeGainlist[i].Finished == false)
                    {
                        XfadeGainlist[i].process_XFade();
                        IsFinished += 1;
                    }
                }
            }

            // Clearing before Stop empties the list even if a tick already queued runs afterwards;
            // that tick finds nothing to process.
            if (IsFinished == 0)
            {
                XfadeGainlist.Clear();
                XFadeSendTimer.Stop();
            }

        }

        /// <summary>
        /// Raise the centre screen button pressed event on the dispatcher.
        /// </summary>
        /// <param name="args"> Event argument for the event to be raised.</param>
        private void RaiseCentreScreenButtonPressedEvent(CentreScreenButtonPressed args)
        {
            // BeginInvoke queues the raise without waiting. The handler runs later on the
            // dispatcher thread, and if no subscriber exists at that moment nothing happens.
            Dispatcher.BeginInvoke(new Action(() =>
            {
                CentreScreenButtonPressedEvent?.Invoke(this, args);
            }), null);
        }

        /// <summary>
        /// Makes the same CentreTouchScreenFunction(0) call that ConfirmCentreScreenUpdate ends
        /// with, but skips the update handling and the event.
        /// </summary>
        private void CancelCentreScreenFunction() => CentreTouchScreenFunction(0);

        /// <summary>
        /// The order matters: the show model handles the update only when one is loaded, the status
        /// flags are set next, the function is reset, and the event is raised last. Because the
        /// event is raised asynchronously, subscribers always see the flags already changed.
        /// </summary>
        private void ConfirmCentreScreenUpdate()
        {
            if (DM.CueController.ShowModel != null) DM.CueController.ShowModel.HandleUpdateButton();
            DM.CentreScreenStatus.IsUpdateEnabled = true;
            DM.CentreScreenStatus.Update = false;
            CentreTouchScreenFunction(0);
            RaiseCentreScreenButtonPressedEvent(new CentreScreenButtonPressed());
        }

        /// <summary>
        /// Calls MoveCentralWindows(true, true) when MenuEx is set and does nothing when it is
        /// null.
        /// </summary>
        private void ShowCentralWindows()
        {
            DM.MenuEx?.MoveCentralWindows(true, true);
        }

        /// <summary>
        /// Makes the same call as ShowCentralWindows.
        /// </summary>
        private void ShowCentralWindowsFromPage()
        {
            DM.MenuEx?.MoveCentralWindows(true, true);
        }

        /// <summary>
        /// Passes false as the first argument, unlike the three show variants, which all pass true;
        /// a null MenuEx again means no action.
        /// </summary>
        private void RestoreCentralWindows()
        {
            DM.MenuEx?.MoveCentralWindows(false, true);
        }

        /// <summary>
        /// Makes the same call as ShowCentralWindows.
        /// </summary>
        private void ShowCentralWindowsFromMenu()
        {
            DM.MenuEx?.MoveCentralWindows(true, true);
        }
    }
}
