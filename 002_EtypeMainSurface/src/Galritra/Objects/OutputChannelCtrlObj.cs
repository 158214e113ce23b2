using Galritra.Messages;
using MelriRa;
using MelriRa.GUIControls;
using Galritra.Objects.StateVariablesIds;
using static Galritra.Objects.StateVariablesIds.StateVariableIDs;
using System;
using System.Collections.Generic;
using System.Windows.Controls;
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
        /// One row per linked range: starting destination SV, starting source SV, number of SVs. The
        /// output channel's SVs (OutputChannelCtlSvIds) are linked one to one, as a single range.
        /// </summary>
        public static ushort[,] ChannelLinkData = new ushort[,]
        {
            { 0, 0, (ushort)Enum.GetValues(typeof(OutputChannelCtlSvIds)).Length },
        };

        public delegate void CommandHandler(OutputChannelCtlSvIds SvID);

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
