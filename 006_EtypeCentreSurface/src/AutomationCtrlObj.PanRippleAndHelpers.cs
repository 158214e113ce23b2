/*
 * Copies live pan, gain, balance and delay values into stored cues, looks up dynamics XML tags,
 * steps crossfades on a timer, and routes centre-screen callbacks to the central windows.
 * ApplyRippleForPan builds, for each selected channel, a list of CueRippleParam entries through
 * AddRippleParameter, which reads each value from the desk at that moment. It then writes that
 * list into the automation file of every target cue under CueLock and saves the Etype data for
 * that channel. The two tag getters turn fixed lists of dynamics IDs into XML tags through
 * AutoIpDynObj.SvIdInitTable. The crossfade handler works through XfadeGainlist on XFadeSendTimer
 * until no entry is left unfinished.
 */
using Galritra.Data;
using Galritra.MeteringObjects;
using Galritra.Objects;
using Galritra.Properties;
using Galritra.Objects.Revisions;
using MelriRa;
using LorroFen.DataAccess;
using CyneVex.Base;
using CyneVex.Function;
using Etype_CentreSurface.Controls;
using EcoControls.Controls.Enums;
using EtypeLibrary;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using NAudio.Wave;
using SharedResources;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using Galritra.Objects.StateVariablesIds;
using LorroFen;
using EcoIndependentWindows.EventArgs;
using SharedUserControls;
using Image = System.Drawing.Image;
using MeteringPage = Etype_CentreSurface.Controls.MeteringPage;
using Path = System.IO.Path;
using SelectableParams = LorroFen.SelectedRippleParams.SelectableParams;
using Timer = System.Timers.Timer;

namespace Etype_CentreSurface
{
    public partial class AutomationCtrlObj : AutomationSurfaceObject, IDisposable
    {
        /// <summary>
        /// These are static, so every instance of the class shares the same two lock objects.
        /// </summary>
        internal static object LockOutSaveSnapshot = new object();
        internal static object LockCueStore = new object();

        /// <summary>
        /// Returns true only if the whole loop ends without an exception and every
        /// AddRippleParameter call succeeded. A parameter that fails is left out while the rest are
        /// still stored. If an exception stops the loop, cues already saved for earlier channels
        /// stay written.
        /// </summary>
        private bool ApplyRippleForPan(List<string> TargetCueNums, CueRepository myCue, SelectedRippleParams SelectedParams, string ShowLocation)
        {
            bool tRet = false;
            bool tParamsOk = true;
            try
            {
                // A single thread-local cue master is reused for every store and save in the loop
                // below.
                CueMaster tCueMaster = GetThreadLocalCueMaster(StaticCueData.CueSaveType.CUE_SAVE_ETYPE);
                foreach (SelectedRippleParams.ChannelSelection ChannelItem in SelectedParams.SelectedItems)
                {
                    // Convert ChannelType to AutomationSurfaceObject
                    List<CueRippleParam> SourceParameterList = new List<CueRippleParam>();
                    // ChannelNo indexes the chosen pan array, and an index outside it throws here
                    // or below. The catch block then logs the exception and the method returns
                    // false.
                    AutomationSurfaceObject[] SourceArray = (ChannelItem.ChannelType == StaticCueData.ChannelType.Input)
                        ? (AutomationSurfaceObject[])IpPanAutoArray
                        : (AutomationSurfaceObject[])OpPanAutoArray;

                    // Each selectable value expands to a fixed group of IDs: eIpGainParam adds
                    // five, eOpGainParam four and eOpDelayRipple three. A channel that selects
                    // both output values therefore collects seven entries in one list. Values not
                    // handled in the switch add nothing.
                    foreach (SelectedRippleParams.SelectableParams SelectableParam in ChannelItem.ParamsList)
                    {
                        switch (SelectableParam)
                        {
                            case SelectableParams.eIpGainParam:
                                tParamsOk &= AddRippleParameter((uint)eIpPanRippleParams.eWidth, StaticCueData.ChannelType.Input, SourceArray[ChannelItem.ChannelNo], SourceParameterList);
                                tParamsOk &= AddRippleParameter((uint)eIpPanRippleParams.eRotation, StaticCueData.ChannelType.Input, SourceArray[ChannelItem.ChannelNo], SourceParameterList);
                                tParamsOk &= AddRippleParameter((uint)UniversalParameters.GainMaster, StaticCueData.ChannelType.Input, SourceArray[ChannelItem.ChannelNo], SourceParameterList);
                                tParamsOk &= AddRippleParameter((uint)UniversalParameters.Pan, StaticCueData.ChannelType.Input, SourceArray[ChannelItem.ChannelNo], SourceParameterList);
                                tParamsOk &= AddRippleParameter((uint)UniversalParameters.Balance, StaticCueData.ChannelType.Input, SourceArray[ChannelItem.ChannelNo], SourceParameterList);
                                break;

                            case SelectableParams.eOpGainParam:
                                tParamsOk &= AddRippleParameter((uint)eOpPanRippleParams.eWidth, StaticCueData.ChannelType.Output, SourceArray[ChannelItem.ChannelNo], SourceParameterList);
                                tParamsOk &= AddRippleParameter((uint)UniversalParameters.GainMaster, StaticCueData.ChannelType.Output, SourceArray[ChannelItem.ChannelNo], SourceParameterList);
                                tParamsOk &= AddRippleParameter((uint)UniversalParameters.Pan, StaticCueData.ChannelType.Output, SourceArray[ChannelItem.ChannelNo], SourceParameterList);
                                tParamsOk &= AddRippleParameter((uint)UniversalParameters.Balance, StaticCueData.ChannelType.Output, SourceArray[ChannelItem.ChannelNo], SourceParameterList);
                                break;

                            case SelectableParams.eOpDelayRipple:
                                tParamsOk &= AddRippleParameter((uint)eOpPanRippleParams.eDelay, StaticCueData.ChannelType.Output, SourceArray[ChannelItem.ChannelNo], SourceParameterList);
                                tParamsOk &= AddRippleParameter((uint)eOpPanRippleParams.eTDC, StaticCueData.ChannelType.Output, SourceArray[ChannelItem.ChannelNo], SourceParameterList);
                                tParamsOk &= AddRippleParameter((uint)eOpPanRippleParams.eDelayOnOff, StaticCueData.ChannelType.Output, SourceArray[ChannelItem.ChannelNo], SourceParameterList);
                                break;
                        }
                    }

                    // With an empty list the channel touches no cue file.
                    if (SourceParameterList.Count > 0)
                    {
                        foreach (string CueNum in TargetCueNums)
                        {
                            // The load flag, the store and the save for one cue run as one unit
                            // with respect to other code that takes CueLock.
                            lock (CueLock)
                            {
                                tCueMaster.EType.EtypeLoadFlag = true;
                                string CueReference = myCue.GetReferenceFromCueNum(CueNum);
                                // The cue file sits beside the show file. For example, a show at
                                // "C:\Shows\A\show.xml" and reference "Q5" give "C:\Shows\A\Q5".
                                string AutoFile = Path.Combine(Path.GetDirectoryName(ShowLocation), CueReference);

                                SourceArray[ChannelItem.ChannelNo].StoreRippleData(SourceParameterList, AutoFile, tCueMaster);
                                // The save is labelled with the channel's name. Input names come
                                // from the array, and output names come from the method, which
                                // takes a ushort.
                                string ChannelText = (ChannelItem.ChannelType == StaticCueData.ChannelType.Input) ? BaseObject.SystemInputChannelNames[ChannelItem.ChannelNo] : BaseObject.getSystemOutputChannelNames((ushort)ChannelItem.ChannelNo);
                                tCueMaster.EType.SaveEtype(ChannelText);
                            }
                        }
                    }
                }
                // Reached only after every channel and every target cue has been handled.
                tRet = true;
            }
            catch (Exception err)
            {
                Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.", MethodBase.GetCurrentMethod().Name, ExceptionHelper.GetExceptionLine(err), err.ToString()));
            }
            return tRet & tParamsOk;
        }

        /// <summary>
        /// Looks up the XML tag for the ID on the given object, builds the entry and fills it with
        /// the value live at this moment, so the stored cue takes the desk's present state. The
        /// entry is added last, so a failure at any step leaves the list unchanged and returns
        /// false.
        /// </summary>
        private bool AddRippleParameter(uint SViD, StaticCueData.ChannelType channelType, AutomationSurfaceObject automationObj, List<CueRippleParam> SourceParameterList)
        {
            bool tRet = false;
            try
            {
                string Xml_Tag = automationObj.GetAutoXmlTagFromSVid(SViD);
                CueRippleParam NewParam = new CueRippleParam(SViD, Xml_Tag, channelType);
                NewParam.AudioDataValue = automationObj.GetLiveData(NewParam.ParamSViD);
                SourceParameterList.Add(NewParam);
                tRet = true;
            }
            catch (Exception err)
            {
                Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.", MethodBase.GetCurrentMethod().Name, ExceptionHelper.GetExceptionLine(err), err.ToString()));
            }
            return tRet;
        }

        /// <summary>
        /// Returns twelve tags in this fixed order: the six shared gate timing and level IDs,
        /// followed by the HPF, sidechain, gain-max and output-gain IDs. If any lookup throws, for
        /// instance because the table has no row for an ID, the exception is logged and the caller
        /// gets null rather than a partial list.
        /// </summary>
        private List<string> GetIpDynamicsGateElementTags()
        {
            List<string> tRet = null;
            try
            {
                string[] ElementStrings =
                { 
                    (Array.Find(AutoIpDynObj.SvIdInitTable, p => p.AutoSvID == (UInt16)eCompGateIDs.GateDetectionAct)).AutoXmlTag,
                    (Array.Find(AutoIpDynObj.SvIdInitTable, p => p.AutoSvID == (UInt16)eCompGateIDs.GateRange)).AutoXmlTag,
                    (Array.Find(AutoIpDynObj.SvIdInitTable, p => p.AutoSvID == (UInt16)eCompGateIDs.GateThreshold)).AutoXmlTag,
                    (Array.Find(AutoIpDynObj.SvIdInitTable, p => p.AutoSvID == (UInt16)eCompGateIDs.GateAttack)).AutoXmlTag,
                    (Array.Find(AutoIpDynObj.SvIdInitTable, p => p.AutoSvID == (UInt16)eCompGateIDs.GateRelease)).AutoXmlTag,
                    (Array.Find(AutoIpDynObj.SvIdInitTable, p => p.AutoSvID == (UInt16)eCompGateIDs.GateHold)).AutoXmlTag,
                    (Array.Find(AutoIpDynObj.SvIdInitTable, p => p.AutoSvID == (UInt16)eCompGateIDs.GateHpfType)).AutoXmlTag,
                    (Array.Find(AutoIpDynObj.SvIdInitTable, p => p.AutoSvID == (UInt16)eCompGateIDs.GateHpfFrequency)).AutoXmlTag,
                    (Array.Find(AutoIpDynObj.SvIdInitTable, p => p.AutoSvID == (UInt16)eCompGateIDs.GateHpfQ)).AutoXmlTag,
                    (Array.Find(AutoIpDynObj.SvIdInitTable, p => p.AutoSvID == (UInt16)eCompGateIDs.GateSidechainInput)).AutoXmlTag,
                    (Array.Find(AutoIpDynObj.SvIdInitTable, p => p.AutoSvID == (UInt16)eCompGateIDs.GateGainMax)).AutoXmlTag,
                    (Array.Find(AutoIpDynObj.SvIdInitTable, p => p.AutoSvID == (UInt16)eCompGateIDs.GateOutputGain)).AutoXmlTag };
                // The list is filled only after every lookup has succeeded, so it always holds all
                // twelve tags in array order.
                tRet = new List<string>();
                foreach (string element in ElementStrings)
                {
                    tRet.Add(element);
                }
            }
            catch( Exception err )
            {
                Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.", MethodBase.GetCurrentMethod().Name, CentreSurfaceDm.GetExceptionLine(err), err.ToString()));
                tRet = null;
            }
            return tRet;
        }

        /// <summary>
        /// Returns thirteen tags: the same first six gate IDs as the gate list, then seven
        /// compressor IDs. A failed lookup returns null, as in the gate version.
        /// </summary>
        private List<string> GetIpDynamicsCompressionElementTags()
        {
            List<string> tRet = null;
            try
            {
                string[] ElementStrings =
                { 
                    (Array.Find(AutoIpDynObj.SvIdInitTable, p => p.AutoSvID == (UInt16)eCompGateIDs.GateDetectionAct)).AutoXmlTag,
                    (Array.Find(AutoIpDynObj.SvIdInitTable, p => p.AutoSvID == (UInt16)eCompGateIDs.GateRange)).AutoXmlTag,
                    (Array.Find(AutoIpDynObj.SvIdInitTable, p => p.AutoSvID == (UInt16)eCompGateIDs.GateThreshold)).AutoXmlTag,
                    (Array.Find(AutoIpDynObj.SvIdInitTable, p => p.AutoSvID == (UInt16)eCompGateIDs.GateAttack)).AutoXmlTag,
                    (Array.Find(AutoIpDynObj.SvIdInitTable, p => p.AutoSvID == (UInt16)eCompGateIDs.GateRelease)).AutoXmlTag,
                    (Array.Find(AutoIpDynObj.SvIdInitTable, p => p.AutoSvID == (UInt16)eCompGateIDs.GateHold)).AutoXmlTag,
                    (Array.Find(AutoIpDynObj.SvIdInitTable, p => p.AutoSvID == (UInt16)eCompGateIDs.CompKnee)).AutoXmlTag,
                    (Array.Find(AutoIpDynObj.SvIdInitTable, p => p.AutoSvID == (UInt16)eCompGateIDs.CompSidechainInput)).AutoXmlTag,
                    (Array.Find(AutoIpDynObj.SvIdInitTable, p => p.AutoSvID == (UInt16)eCompGateIDs.CompRatio)).AutoXmlTag,
                    (Array.Find(AutoIpDynObj.SvIdInitTable, p => p.AutoSvID == (UInt16)eCompGateIDs.CompMakeupGain)).AutoXmlTag,
                    (Array.Find(AutoIpDynObj.SvIdInitTable, p => p.AutoSvID == (UInt16)eCompGateIDs.CompRmsPeak)).AutoXmlTag,
                    (Array.Find(AutoIpDynObj.SvIdInitTable, p => p.AutoSvID == (UInt16)eCompGateIDs.CompClip)).AutoXmlTag,
                    (Array.Find(AutoIpDynObj.SvIdInitTable, p => p.AutoSvID == (UInt16)eCompGateIDs.CompOutputGain)).AutoXmlTag };
                // The array order becomes the list order, so callers can rely on the shared gate
                // tags coming first.
                tRet = new List<string>();
                foreach (string element in ElementStrings)
                {
                    tRet.Add(element);
                }
            }
            catch (Exception err)
            {
                Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.", MethodBase.GetCurrentMethod().Name, CentreSurfaceDm.GetExceptionLine(err), err.ToString()));
                tRet = null;
            }
            return tRet;
        }

        /// <summary>
        /// A System.Timers.Timer shared by every instance. The crossfade handler below changes its
        /// interval and stops it.
        /// </summary>
        private static Timer XFadeSendTimer = new Timer();

        /// <summary>
        /// On each tick every unfinished entry advances one step, and count records how many were
        /// stepped. With three entries of which two are finished, count is 1 and the timer keeps
        /// running. Only a tick that finds none unfinished, or an empty list, clears the list and
        /// stops the timer, so stopping comes one tick after the last entry finishes.
        /// </summary>
        public void UpdateXFadeStatusCallBackTimeout(Object sender, EventArgs e)
        {
            Console.WriteLine("UpdateXFadeStatusCallBackTimeout {0}", Stepcount);
            Stepcount++;
            var count = 0;

            // Only the first tick after FirstCall is set switches the interval to 45 ms. Later
            // ticks leave it unchanged.
            if (FirstCall)
            {
                FirstCall = false;
                XFadeSendTimer.Interval = 45;
            }
            if (XfadeGainlist.Count != 0)
            {
                for (int i = 0; i < XfadeGainlist.Count; i++)
                {
                    if (XfadeGainlist[i].Finished == false)
                    {
                        XfadeGainlist[i].process_XFade();
                        count++;
                    }
                }
            }
            if (count == 0)
            {
                XfadeGainlist.Clear();
                XFadeSendTimer.Stop();
            }
        }

        /// <summary>
        /// BeginInvoke queues the raise on the dispatcher and returns at once, so subscribers run
        /// later on that dispatcher's thread. When nobody is subscribed, nothing is raised.
        /// </summary>
        private void RaiseCentreScreenButtonPressedEvent(CentreScreenButtonPressed args)
        {
            Dispatcher.BeginInvoke(new Action(() => { CentreScreenButtonPressedEvent?.Invoke(this, args); }));
        }

        private void DisplayModelUsingPopupMessagebox()
        {
            CentreTouchScreenFunction((UInt16)OpenWindowParam.OpModelWindow);
        }

        /// <summary>
        /// Order matters here: the show model handles the update button if one exists, then the
        /// update flags are reset, then the model window is reopened, and finally the button event
        /// is raised with empty arguments.
        /// </summary>
        private void DismissUpdatePopupMessageboxCallback()
        {
            if (DM.CueController.ShowModel != null)
                DM.CueController.ShowModel.HandleUpdateButton();

            DM.CentreScreenStatus.IsUpdateEnabled = true;
            DM.CentreScreenStatus.Update = false;

            CentreTouchScreenFunction((UInt16)OpenWindowParam.OpModelWindow);
            RaiseCentreScreenButtonPressedEvent(new CentreScreenButtonPressed());

        }
        /// <summary>
        /// OpenMainDesk, OpenInpChannel and MoveToMeteringPage all make the same call, with true
        /// for both arguments. Nothing happens while MenuEx is null.
        /// </summary>
        private void OpenMainDesk()
        {
            DM.MenuEx?.MoveCentralWindows(true, true);
        }

        private void OpenInpChannel()
        {
            DM.MenuEx?.MoveCentralWindows(true, true);
        }

        /// <summary>
        /// Differs from the other window helpers only in passing false as the first argument.
        /// </summary>
        private void OpenOpChannel()
        {
            DM.MenuEx?.MoveCentralWindows(false, true);
        }

        private void MoveToMeteringPage()
        {
            DM.MenuEx?.MoveCentralWindows(true, true);
        }

        /// <summary>
        /// Handler signature that receives a single 16-bit state-variable ID.
        /// </summary>
        public delegate void CommandHandler(UInt16 SvID);

        /// <summary>
        /// Pairs a channel number with an input channel mode so the two can be passed and stored
        /// together.
        /// </summary>
        private struct ChannelModePair
        {
            public int ChannelNumber;
            public StateVariableIDs.InputChannelModes ChannelMode;

            public ChannelModePair(int channelNumber, StateVariableIDs.InputChannelModes channelMode)
            {
                this.ChannelNumber = channelNumber;
                this.ChannelMode = channelMode;
            }
        }

        /// <summary>
        /// Parameterless delegate type with no return value.
        /// </summary>
        private delegate void UpdateGui();

    }
}
