/*
 * Declares the state held by LayerControllerObj, a SurfaceObject: switch objects paired with
 * StateVarsSwitch state variables for layer selection, scrolling, multibus and meter LEDs,
 * assignment sets, bus colour brushes, two fixed tables of per-bus state-variable IDs, and flags,
 * counters and indices. Readonly fields without an initializer can only get their value in a
 * LayerControllerObj constructor. Every other field starts at its default (null, false or 0) until
 * assigned. The two Queue fields are static, so one pair of queues is shared by every instance of
 * the class.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using System.Xml;
using Galritra.Data;
using Galritra.Objects.StateVariablesIds;
using Microsoft.Surface.Presentation.Controls;
using System.Timers;
#endregion

namespace Galritra.Objects
{
    public partial class LayerControllerObj : SurfaceObject
    {
        #region Bus Colours

        /// <summary>
        /// Three brush references declared together; each stays null until assigned, so code that
        /// reads them must run after they are set.
        /// </summary>
        private SolidColorBrush BusTextColour, BusBackgroundColour, BusColor;

        #endregion

        #region Layer Switches

        /// <summary>
        /// Switch objects are stored separately from the StateVarsSwitch fields below; most switch
        /// has a matching state variable by name, such as FollowSw and FollowSv.
        /// </summary>
        private SwitchObj FollowSw, GEQSw;

        /// <summary>
        /// Eight input layer switches whose name ranges step by 16 with no gap or overlap, from
        /// 1_16 to 113_128.
        /// </summary>
        private SwitchObj InputLayerSw1_16,
            InputLayerSw17_32,
            InputLayerSw33_48,
            InputLayerSw49_64,
            InputLayerSw65_80,
            InputLayerSw81_96,
            InputLayerSw97_112,
            InputLayerSw113_128;

        /// <summary>
        /// Only three output layer switches are declared, covering 1_16 to 48.
        /// </summary>
        private SwitchObj OutputLayerSw1_16, OutputLayerSw17_32, OutputLayerSw33_48;

        private SwitchObj ScrollLeftSw, ScrollRightSw, VcaLayerSw;

        /// <summary>
        /// Two-dimensional byte table with no initializer, so it is null until created and both
        /// dimensions are fixed at creation.
        /// </summary>
        private byte[,] SoloSwitchDriverArray;

        private SwitchObj SwapSw;

        /// <summary>
        /// XmlReader and XmlWriter are IDisposable, so any instance stored here keeps its
        /// underlying stream open until it is disposed.
        /// </summary>
        private XmlReader Xmlreader;
        private XmlWriter Xmlwriter;

        #endregion

        #region Constructor

        #region Readonly Fields ID Array

        /// <summary>
        /// Holds 12 IDs in bus order, so index i selects bus i + 1; for example, index 4 gives
        /// BUS5_GAIN_SvId. Valid indices run from 0 to 11, and index 12 throws
        /// IndexOutOfRangeException.
        /// </summary>
        private readonly StateVariableIDs.InputChannelSvIds[] BusGainSvArray =
        {
            StateVariableIDs.InputChannelSvIds.BUS1_GAIN_SvId,
            StateVariableIDs.InputChannelSvIds.BUS2_GAIN_SvId,
            StateVariableIDs.InputChannelSvIds.BUS3_GAIN_SvId,
            StateVariableIDs.InputChannelSvIds.BUS4_GAIN_SvId,
            StateVariableIDs.InputChannelSvIds.BUS5_GAIN_SvId,
            StateVariableIDs.InputChannelSvIds.BUS6_GAIN_SvId,
            StateVariableIDs.InputChannelSvIds.BUS7_GAIN_SvId,
            StateVariableIDs.InputChannelSvIds.BUS8_GAIN_SvId,
            StateVariableIDs.InputChannelSvIds.BUS9_GAIN_SvId,
            StateVariableIDs.InputChannelSvIds.BUS10_GAIN_SvId,
            StateVariableIDs.InputChannelSvIds.BUS11_GAIN_SvId,
            StateVariableIDs.InputChannelSvIds.BUS12_GAIN_SvId
        };

        /// <summary>
        /// Same length and order as BusGainSvArray, so one index picks the gain and pan IDs of the
        /// same bus. Readonly fixes the array reference only; its elements can still be
        /// overwritten.
        /// </summary>
        private readonly StateVariableIDs.InputChannelSvIds[] BusPanSvArray =
        {
            StateVariableIDs.InputChannelSvIds.BUS1_PAN_SvId,
            StateVariableIDs.InputChannelSvIds.BUS2_PAN_SvId,
            StateVariableIDs.InputChannelSvIds.BUS3_PAN_SvId,
            StateVariableIDs.InputChannelSvIds.BUS4_PAN_SvId,
            StateVariableIDs.InputChannelSvIds.BUS5_PAN_SvId,
            StateVariableIDs.InputChannelSvIds.BUS6_PAN_SvId,
            StateVariableIDs.InputChannelSvIds.BUS7_PAN_SvId,
            StateVariableIDs.InputChannelSvIds.BUS8_PAN_SvId,
            StateVariableIDs.InputChannelSvIds.BUS9_PAN_SvId,
            StateVariableIDs.InputChannelSvIds.BUS10_PAN_SvId,
            StateVariableIDs.InputChannelSvIds.BUS11_PAN_SvId,
            StateVariableIDs.InputChannelSvIds.BUS12_PAN_SvId
        };


        #endregion

        #region SwitchSV

        /// <summary>
        /// Readonly with no initializer, so these are assigned once in a constructor and cannot be
        /// replaced afterwards.
        /// </summary>
        private readonly StateVarsSwitch FollowSv;
        private readonly StateVarsSwitch GEQSv;
        private readonly StateVarsSwitch SwapSv;
        private readonly StateVarsSwitch InputLayer113_128Sv; //Button Layer at LHS Page
        private readonly StateVarsSwitch InputLayer17_32Sv; //Button Layer at LHS Page
        private readonly StateVarsSwitch InputLayer1_16Sv; //Button Layer at LHS Page
        private readonly StateVarsSwitch InputLayer33_48Sv; //Button Layer at LHS Page
        private readonly StateVarsSwitch InputLayer49_64Sv; //Button Layer at LHS Page
        private readonly StateVarsSwitch InputLayer65_80Sv; //Button Layer at LHS Page
        private readonly StateVarsSwitch InputLayer81_96Sv; //Button Layer at LHS Page
        private readonly StateVarsSwitch InputLayer97_112Sv; //Button Layer at LHS Page
        private readonly StateVarsSwitch GoToLayerSv;
        private readonly StateVarsSwitch ScreenSwipeSv;

        #endregion

        #region Assignment Setup

        /// <summary>
        /// Non-readonly, so these assignment sets can be swapped at run time, unlike the readonly
        /// state variables.
        /// </summary>
        private AssignmentSet EqDynamicsControlLayerAssignment;
        private AssignmentSet FaderLayerAssignment;
        private AssignmentSet FaderLayerDummyAssignment;
        private AssignmentSet TopBottomControlLayerAssignment;
        private AssignmentSet CentreBusLayerAssignment;

        /// <summary>
        /// Public and mutable, so any holder of the controller can replace this set.
        /// </summary>
        public AssignmentSet InputSelectAssignment;
        /// <summary>
        /// Responsible for driving LEDs
        /// </summary>
        private readonly StateVarsSwitch MeterLed1_32Sv;
        /// <summary>
        /// Four input ranges of 32 cover 1 to 128. The bus fields cover 1_32 and 33_40.
        /// </summary>
        private readonly StateVarsSwitch MeterLed33_64Sv;
        private readonly StateVarsSwitch MeterLed65_96Sv;
        private readonly StateVarsSwitch MeterLed97_128Sv;
        private readonly StateVarsSwitch MeterLedBus1_32Sv;
        private readonly StateVarsSwitch MeterLedBus33_40Sv;
        #endregion

        #region Variables

        /// <summary>
        /// Value fields start at their defaults: flags are false and ushort counters and indices
        /// are 0 until set.
        /// </summary>
        private bool LocalscrollCall;
        private ushort LocalStartingBusNumber;
        private ushort LocalStartingChannel;
        private bool startup;
        private double GEQ_SELECTEDINDEX;
        private ushort GEQ_startingnumber;
        private ushort GEQ_Selectedswitch;

        /// <summary>
        /// Readonly colour values, so each must be set in a constructor.
        /// </summary>
        private readonly SwitchDrv.SwitchColours OffFollowColour;
        private readonly SwitchDrv.SwitchColours OffScrollColour;
        private readonly SwitchDrv.SwitchColours OffSingleColour;
        private readonly SwitchDrv.SwitchColours OffChannelOpen;
        #endregion

        #endregion

        #region State Variables

        /// <summary>
        /// Besides the three numbered output layers, this group adds two LCR variables, which have
        /// no matching SwitchObj field.
        /// </summary>
        private readonly StateVarsSwitch
            OutputLayer1_16Sv, OutputLayer17_32Sv, OutputLayer33_48Sv, OutputLayerLCRSv, OutputlayerLCRstatusSv;

        private readonly StateVarsSwitch ScrollLeftSv, ScrollRightSv;

        private SwitchObj MenuSw, BackSw, CueSw, MuteAllSw, SoloClearSw, TB_OnSw, ShiftSw;
        private StateVarsSwitch ShiftSv; //Button Layer at LHS Page

        //Multibus Button controls
        //SVs
        private readonly StateVarsSwitch
            MultiBus_CollaspedSwitchSv,
            MultiBus_CopyFromMainSv,
            MultiBus_CopyFromBusSv,
            MultiBus_PasteSv,
            MultiBus_SoloFollowSv,
            MultiBus_BusVCASv,
            MultiBus_BusGEQSv,
            MultiBus_FreqGEQSv,
            MultiBus_DoneGEQSv;

        /// <summary>
        /// Public fields, so other objects can read or replace these multibus switch references
        /// directly.
        /// </summary>
        public SwitchObj MultiBus_CollaspedSwitch,
            MultiBus_CopyFromMainSwitch,
            MultiBus_CopyFromBusSwitch,
            MultiBus_PasteSwitch,
            MultiBus_SoloFollowSwitch,
            MultiBus_BusVCASwitch,
            MultiBus_BusGEQSwitch,
            MultiBus_FreqGEQSwitch,
            MultiBus_DoneGEQSwitch;

        private readonly StateVarsSwitch VcaLayerSv; //Button Layer at LHS Page

        #endregion

        #region LockScreen

        /// <summary>
        /// Null until a LockScreen is assigned.
        /// </summary>
        private Etype_MainSurface.LockScreen FullScreenLock;

        #endregion

        #region Assignment Sets

        /// <summary>
        /// A second group of assignment sets, split between input, output and VCA, separate from
        /// those in the Assignment Setup region.
        /// </summary>
        private AssignmentSet InputEqDynAss;
        private AssignmentSet InputTopBottomAss;
        private AssignmentSet InputBusAss;
        private AssignmentSet OutputEqDynAss;
        private AssignmentSet OutputTopBottomAss;
        private AssignmentSet VCAAss;

        #endregion

        #region Variables

        //Boolean to indicate that the custom ini layer is to be activated at a startup
        private bool CustomActiveatStart;
        /// <summary>
        /// Defaults to false, as does CustomActiveatStart above it.
        /// </summary>
        private bool CustomStarted;

        /// <summary>
        /// Static and without an initializer, so the queue is null until created and then shared by
        /// all controllers. The non-generic Queue stores entries as object, so readers must cast
        /// what they dequeue.
        /// </summary>
        private static
            System.Collections.Queue
            CustomQueue; //Queue to activate a layer in tandem as opposed to driving it, so that it has processing power

        /// <summary>
        /// Shares the same static lifetime and object-typed storage as CustomQueue.
        /// </summary>
        private static System.Collections.Queue myLayerList;

        private bool RemoteVcaPopupActive;
        private ushort SwitchNumberIndex; //Switch Number to start at

        //Mouse Has been pressed, and if it is a singleswitchpress
        private bool localMouseDown;

        #endregion

        #region VCA Popout Variables

        /// <summary>
        /// Holds a delegate of the nested UIUpdate type; invoking it while it is still null throws
        /// NullReferenceException.
        /// </summary>
        private LayerControllerObj.UIUpdate UIUpdateDelegate;
        /// <summary>
        /// Public flags that outside code can set directly.
        /// </summary>
        public bool RunningFlag;

        public bool ActivateVcaPopOut;

        private InputOutputMappingObj InputSelectMapping; //Mapping Object for Input Output Mapping
        private OutputOutputMappingObj OutputSelectMapping; //Mapping Object for Output Output Mapping

        /// <summary>
        /// Defaults to 0, so until a selection is made the index points at the first channel.
        /// </summary>
        private ushort
            BUS_PopoutChannelSelectedIndex; //Selected Channel for the Multibus Popout, used for Copy Paste functionality

        private bool _VCA_PopoutActive; //Is the VCA Popout Active
        private bool _BUS_PopoutActive; //Is the Bus Popout Active

        /// <summary>
        /// Null until assigned, so its length is only known once an array is stored.
        /// </summary>
        private byte[] _CueRippleSelectedChannels;

        /// <summary>
        /// Public field of the nested StartLayerHandler delegate type, so callers can assign or
        /// combine handlers on it.
        /// </summary>
        public LayerControllerObj.StartLayerHandler LayerStart;

        #endregion VCA Popout Variables

        #region Main Engine Classes

        #region Layer Controller

        #region Input Control Task Thread

        /// <summary>
        /// Both strip indices start at 0.
        /// </summary>
        private ushort
            m_CurrentOutputStripIndex,
            m_CurrentStripIndex;

        #endregion


        #region Output Control Main Task Thread

        //Scrollcounter to check Surround / Stereo off when performing a scroll/change function

        private ushort ScrollCounter;

        /// <summary>
        /// Starts at the default FollowModes value, the enum member equal to 0.
        /// </summary>
        private FollowModes BusFollowMode;

        //Boolean Check for shift button state
        private bool SavedVcaLayer, Alt33_48, Alt65_80;

        #endregion


        #region Utility Methods and Handling Functions

        /// <summary>
        /// Starts at 0, which as an index into the 12-entry bus arrays above selects bus 1.
        /// </summary>
        private ushort
            CurrentBusIndex;

        #endregion

        #endregion

        #endregion

        #region Bus Handling Methods

        /// <summary>
        /// Unlike the gain and pan tables, this array has no initializer, so it is null until
        /// assigned and indexing it before then throws NullReferenceException.
        /// </summary>
        private Galritra.Objects.StateVariablesIds.StateVariableIDs.InputChannelSvIds[] BusOnSvArray;


        #endregion
    }
}
