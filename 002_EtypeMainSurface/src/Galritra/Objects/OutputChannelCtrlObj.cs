using Galritra.Messages;
using MelriRa;
using MelriRa.GUIControls;
using Galritra.Objects.StateVariablesIds;
using static Galritra.Objects.StateVariablesIds.StateVariableIDs;
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using MelriRa.Properties;
using Microsoft.Practices.EnterpriseLibrary.Logging;

namespace Galritra.Objects
{
    /// <summary>
    /// Output channel strip object (the output counterpart of InputChannelCtrlObj): one per output
    /// channel, and one per custom-layer output slot. Its SVs are linked to the console's output
    /// channel block by the layer controller's assignment sets (ChannelLinkData); WindObjMap holds the
    /// strip's on-screen controls, filled by MainSurfaceDm.
    /// </summary>
    public class OutputChannelCtrlObj : SurfaceObject
    {
        /// <summary>
        /// One row per link: the output channel's SV, the strip's status SV, the strip's event SV
        /// (the layer controller's output sets pass columns 0, 2, 1 to AddAssignment). The strip's
        /// signal routing, which FindOutputPanType reads (Route_LR to Route_LCR, 8 to 10), is the
        /// channel's pan state, as the output pan object links it (449).
        /// </summary>
        public static ushort[,] ChannelLinkData = new ushort[,]
        {
            { (ushort)OutputChannelSvIds.Pan_State, (ushort)OutputChannelCtlSvIds.SignalRoutingSource, (ushort)OutputChannelCtlSvIds.SignalRoutingSource },
        };

        public delegate void CommandHandler(OutputChannelCtlSvIds SvID);
        private delegate void UpdateOpChControllerStatus(UserControl r, int objtype, OutputChannelCtlSvIds SvID);

        public Dictionary<OutputChannelCtlSvIds, CommandHandler> SvFunctionMap = new Dictionary<OutputChannelCtlSvIds, CommandHandler>();
        public Dictionary<OutputChannelCtlSvIds, StateVars> SvMap = new Dictionary<OutputChannelCtlSvIds, StateVars>();
        public Dictionary<OutputChannelCtlSvIds, object> WindObjMap = new Dictionary<OutputChannelCtlSvIds, object>();

        /// <summary>
        /// Last meter values drawn (255: none yet); a custom slot resets them when it is rebound.
        /// </summary>
        public ushort oldLeftMain = 255;
        public ushort oldLeftInsert = 255;
        public ushort oldRightMain = 255;
        public ushort oldRightInsert = 255;

        private ushort CurrentLeftPeak;
        private ushort CurrentRightPeak;

        public int OpObjIndex { get; set; }  // output channel number

        public bool FromPanEncoder { get; set; }

        private bool IsCustomCtrl { get; set; }

        private int CustomStripLoc { get; set; }

        public OutputChannelCtrlObj(DeviceManager dm, int index, bool IsCustom = false, int customstriplocation = 0) : base(dm)
        {
            OpObjIndex = index;
            IsCustomCtrl = IsCustom;
            CustomStripLoc = customstriplocation;

            // The EQ block (21 to 44) is laid out as the input strip's (40 to 63): EQ bypass, flat,
            // HPF bypass and frequency, LF bypass, frequency, gain, Q and shelf, LMF and HMF
            // bypass, frequency, gain and Q, HF as LF, LPF bypass and frequency.
            ushort[] switches = { 21, 22, 23, 25, 29, 30, 34, 38, 42, 43 };
            ushort[] freqs = { 24, 26, 31, 35, 39, 44 };
            ushort[] gains = { 27, 32, 36, 40 };
            ushort[] qs = { 28, 33, 37, 41 };
            foreach (ushort id in switches) SvMap.Add((OutputChannelCtlSvIds)id, new StateVarsSwitch(0, false, false));
            foreach (ushort id in freqs) SvMap.Add((OutputChannelCtlSvIds)id, new StateVarsFreq(0.0F, false, false));
            foreach (ushort id in gains) SvMap.Add((OutputChannelCtlSvIds)id, new StateVarsGain(0.0F, false, false));
            foreach (ushort id in qs) SvMap.Add((OutputChannelCtlSvIds)id, new StateVarsQ(0.0F, false, false));
            foreach (OutputChannelCtlSvIds id in new[] { OutputChannelCtlSvIds.TRIMInputGain, OutputChannelCtlSvIds.DYNAMICCurrentOutputValue,
                OutputChannelCtlSvIds.OutputLevelGain, OutputChannelCtlSvIds.OutputCompLevel })
                SvMap.Add(id, new StateVarsGain(0.0F, false, false));
            SvMap.Add(OutputChannelCtlSvIds.DYNAMICPanPresetValue, new StateVarsDegree(0.0F, false, false));
            SvMap.Add(OutputChannelCtlSvIds.DYNAMICGainRampTime, new StateVarsTime(0.0F, false, false));
            foreach (OutputChannelCtlSvIds id in new[] { OutputChannelCtlSvIds.TRIMPhaseInverted, OutputChannelCtlSvIds.DYNAMICOutputControl,
                OutputChannelCtlSvIds.DynamicsIsOn, OutputChannelCtlSvIds.AUTOMixerIsOn, OutputChannelCtlSvIds.DYNAMICStereoEnabled,
                OutputChannelCtlSvIds.DYNAMICDynamicsIsOn, OutputChannelCtlSvIds.TrimVUScale, OutputChannelCtlSvIds.DYNAMICComplementPairIsEnabled,
                OutputChannelCtlSvIds.OutputBusMode, OutputChannelCtlSvIds.OutputMonoStereoMode, OutputChannelCtlSvIds.SignalRoutingSource,
                OutputChannelCtlSvIds.Feed })
                SvMap.Add(id, new StateVarsSwitch(0, false, false));
            // the pan encoder's roll, which EncoderCtrlObj.AddPanControl subscribes the strip to
            SvMap.Add((OutputChannelCtlSvIds)OutputChannelSvIds.FaderLevelTrim, new StateVarsSwitch(0, false, false));
            foreach (var item in SvMap)
            {
                item.Value.Parent = this;
            }
        }

        /// <summary>
        /// As InputChannelCtrlObj: DataMsg decodes the value, runs any handler and queues the
        /// screen update; DataFloatMsg does the same without the handler; the rest goes to the base
        /// class (subscriptions). Exceptions are logged.
        /// </summary>
        public override ushort EntryPointMessage(Message message)
        {
            try
            {
                switch (message.MessageType)
                {
                    case Message.eMsgType.DataMsg:
                    case Message.eMsgType.DataFloatMsg:
                        {
                            OutputChannelCtlSvIds id = (OutputChannelCtlSvIds)message.SvParamID;
                            StateVars sv;
                            SvMap.TryGetValue(id, out sv);
                            DecodeMessage(message, sv);
                            CommandHandler handler;
                            if (message.MessageType == Message.eMsgType.DataMsg && SvFunctionMap.TryGetValue(id, out handler))
                                handler(id);
                            object t;
                            WindObjMap.TryGetValue(id, out t);
                            var v = (UserControl)t;
                            if (v != null)
                                v.Dispatcher.BeginInvoke(new UpdateOpChControllerStatus(UpdateOpCtrl), v, ObjType, id);
                        }
                        break;
                    default:
                        base.EntryPointMessage(message);
                        break;
                }
            }
            catch (Exception e)
            {
                Logger.Write(string.Format("Can't find SV in this OutputChannelCtrl object {0}", Name), ClassSettings.Default.ProcessName);
                Logger.Write(e, ClassSettings.Default.ProcessName);
            }
            return 0;
        }

        /// <summary>
        /// Returns null for an id that is not in SvMap.
        /// </summary>
        public override StateVars getSV(ushort SvNumber)
        {
            StateVars sv;
            SvMap.TryGetValue((OutputChannelCtlSvIds)SvNumber, out sv);
            return sv;
        }

        /// <summary>
        /// Runs on the control's dispatcher: the EQ ids draw on the strip's FGQ control as the
        /// input strip's, the pan preset and stereo flag on its pan control. The other ids keep
        /// their value for the encoders and draw nothing.
        /// </summary>
        private void UpdateOpCtrl(UserControl r, int objtype, OutputChannelCtlSvIds SvID)
        {
            StateVars sv = SvMap[SvID];
            FreqGainQControl1 fgq = r as FreqGainQControl1;
            if (fgq != null)
            {
                switch ((ushort)SvID)
                {
                    case 21: fgq.GENERALByPassValue = ((StateVarsSwitch)sv).Data; break;
                    case 23: fgq.HPByPassValue = ((StateVarsSwitch)sv).Data; break;
                    case 24: fgq.FrequencyValueHP = ((StateVarsFreq)sv).Data; break;
                    case 25: fgq.Filter0ByPassValue = ((StateVarsSwitch)sv).Data; break;
                    case 26: fgq.FrequencyValue0 = ((StateVarsFreq)sv).Data; break;
                    case 27: fgq.GainValue0 = ((StateVarsGain)sv).Data; break;
                    case 28: fgq.QValue0 = ((StateVarsQ)sv).Data; break;
                    case 29: fgq.LowBandShelfValue = ((StateVarsSwitch)sv).Data; break;
                    case 30: fgq.Filter1ByPassValue = ((StateVarsSwitch)sv).Data; break;
                    case 31: fgq.FrequencyValue1 = ((StateVarsFreq)sv).Data; break;
                    case 32: fgq.GainValue1 = ((StateVarsGain)sv).Data; break;
                    case 33: fgq.QValue1 = ((StateVarsQ)sv).Data; break;
                    case 34: fgq.Filter2ByPassValue = ((StateVarsSwitch)sv).Data; break;
                    case 35: fgq.FrequencyValue2 = ((StateVarsFreq)sv).Data; break;
                    case 36: fgq.GainValue2 = ((StateVarsGain)sv).Data; break;
                    case 37: fgq.QValue2 = ((StateVarsQ)sv).Data; break;
                    case 38: fgq.Filter3ByPassValue = ((StateVarsSwitch)sv).Data; break;
                    case 39: fgq.FrequencyValue3 = ((StateVarsFreq)sv).Data; break;
                    case 40: fgq.GainValue3 = ((StateVarsGain)sv).Data; break;
                    case 41: fgq.QValue3 = ((StateVarsQ)sv).Data; break;
                    case 42: fgq.HFBandShelfValue = ((StateVarsSwitch)sv).Data; break;
                    case 43: fgq.LPByPassValue = ((StateVarsSwitch)sv).Data; break;
                    case 44: fgq.FrequencyValueLP = ((StateVarsFreq)sv).Data; break;
                }
                return;
            }
            LeftRightControl pan = r as LeftRightControl;
            if (pan != null)
            {
                if (SvID == OutputChannelCtlSvIds.DYNAMICPanPresetValue)
                    pan.LeftRightValue = ((StateVarsDegree)sv).Data;
                else if (SvID == OutputChannelCtlSvIds.DYNAMICStereoEnabled)
                    pan.StereoChannelModeValue = ((StateVarsSwitch)sv).Data == 1;
            }
        }

        /// <summary>
        /// Peak hold with a linear fall, as the input strips: the held value drops by one per call
        /// until the reading catches up. The main meters go to the strip's pan control (the bottom
        /// control's meters), the compressor gain reduction to the strip's compressor.
        /// </summary>
        public void updateMeters(ushort LeftMeter, ushort RightMeter, ushort LeftCompMeter, ushort RightCompMeter, ushort LeftInsertMeter, ushort RightInsertMeter)
        {
            if (LeftMeter >= CurrentLeftPeak)
                CurrentLeftPeak = LeftMeter;
            else if (CurrentLeftPeak != 0)
                CurrentLeftPeak--;

            if (RightMeter >= CurrentRightPeak)
                CurrentRightPeak = RightMeter;
            else if (CurrentRightPeak != 0)
                CurrentRightPeak--;

            object panObj;
            object compObj;
            WindObjMap.TryGetValue(OutputChannelCtlSvIds.DYNAMICPanPresetValue, out panObj);
            WindObjMap.TryGetValue(OutputChannelCtlSvIds.OutputCompLevel, out compObj);
            ushort left = Galritra.Meters.getmeterLookup(CurrentLeftPeak);
            ushort right = Galritra.Meters.getmeterLookup(CurrentRightPeak);

            oldLeftMain = left;
            oldRightMain = right;
            oldLeftInsert = LeftInsertMeter;
            oldRightInsert = RightInsertMeter;

            LeftRightControl pan = panObj as LeftRightControl;
            DynamicsControlSmallOutput comp = compObj as DynamicsControlSmallOutput;
            if (pan != null)
            {
                pan.Dispatcher.BeginInvoke(new Action(() =>
                {
                    pan.LMeterValue = left;
                    pan.RMeterValue = right;
                    if (comp != null)
                        comp.Compressor_GainReduction_Value = LeftCompMeter;
                }));
            }
        }
    }
}
