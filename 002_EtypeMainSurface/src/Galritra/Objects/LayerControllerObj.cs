using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Resources;
using System.Timers;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Xml;
using Galritra.Properties;
using Galritra.Observers;
using Galritra.Objects;
using Galritra.Objects.Metering;
using Etype_MainSurface;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Microsoft.Expression.Drawing;

namespace Galritra.Objects
{
    //This class activates the various Assignments that control the faders and the various control sections
    public partial class LayerControllerObj : SurfaceObject
    {

        #region Header Information
        // Solo Switch Driver ArrayLook       
        private System.Windows.Media.SolidColorBrush BusTextColour;
        private System.Windows.Media.SolidColorBrush BusBackgroundColour;
        private SolidColorBrush BusColor;

        private SwitchObj FollowSw;
        private SwitchObj GEQSw;

        /// <summary>
        /// Input layers run in eight banks of sixteen channels, covering channels 1 to 128.
        /// </summary>
        private SwitchObj InputLayerSw1_16;
        private SwitchObj InputLayerSw17_32;
        private SwitchObj InputLayerSw33_48;
        private SwitchObj InputLayerSw49_64;
        private SwitchObj InputLayerSw65_80;
        private SwitchObj InputLayerSw81_96;
        private SwitchObj InputLayerSw97_112;
        private SwitchObj InputLayerSw113_128;
        /// <summary>
        /// Output layers run in three banks of sixteen, covering outputs 1 to 48.
        /// </summary>
        private SwitchObj OutputLayerSw1_16;
        private SwitchObj OutputLayerSw17_32;
        private SwitchObj OutputLayerSw33_48;
        private SwitchObj ScrollLeftSw;
        private SwitchObj ScrollRightSw;
        private SwitchObj VcaLayerSw;
        /// <summary>
        /// Two-dimensional byte table for driving the solo switches; its dimensions are fixed
        /// wherever it is allocated, not here.
        /// </summary>
        private byte[,] SoloSwitchDriverArray;
        private SwitchObj SwapSw;
        XmlReader Xmlreader;
        XmlWriter Xmlwriter;
        private SwitchObj MenuSw;
        private SwitchObj BackSw;
        private SwitchObj CueSw;
        private SwitchObj MuteAllSw;
        private SwitchObj SoloClearSw;
        private SwitchObj TB_OnSw;
        private SwitchObj ShiftSw;
        private StateVarsSwitch ShiftSv;
        private Etype_MainSurface.LockScreen FullScreenLock;

        #endregion Header Information

        #region Assignment Setup
        //This region sets core new Assignments used by the Factory Callback routines

        AssignmentSet InputEqDynAss;
        /// <summary>
        /// Each section has separate input and output assignment sets, so input and output routing
        /// can be swapped without rebuilding each other.
        /// </summary>
        AssignmentSet InputTopBottomAss;
        AssignmentSet InputBusAss;
        AssignmentSet OutputEqDynAss;
        AssignmentSet OutputTopBottomAss; 
        AssignmentSet VCAAss;

        /// <summary>
        /// Declared static, so this queue is shared by every LayerControllerObj instance rather
        /// than held one per controller.
        /// </summary>
        static Queue CustomQueue;
        UIUpdate UIUpdateDelegate;

        /// <summary>
        /// Flag set to true when all the preprocessing is complete and the surface objects have
        /// been fully created
        /// </summary>
        public bool RunningFlag;


        #endregion Assignment Setup

        #region Properties and Attributes
        // bus popout
        private bool _BUS_PopoutActive;

        // Attribute array of StateVariableId for Current Bus Gain/ On    
        readonly Galritra.Objects.StateVariablesIds.StateVariableIDs.InputChannelSvIds[] BusGainSvArray;
        /// <summary>
        /// Readonly fixes only the array reference to the one set in the constructor; its elements
        /// can still be written.
        /// </summary>
        readonly Galritra.Objects.StateVariablesIds.StateVariableIDs.InputChannelSvIds[] BusPanSvArray;
        /// <summary>
        /// Unlike the gain and pan arrays, this one is not readonly, so it can be replaced after
        /// construction as well as filled.
        /// </summary>
        Galritra.Objects.StateVariablesIds.StateVariableIDs.InputChannelSvIds[] BusOnSvArray;

        /// <summary>
        /// Readonly, so these state variable references can be set only at declaration or in a
        /// constructor.
        /// </summary>
        readonly StateVarsSwitch FollowSv;
        readonly StateVarsSwitch GEQSv;
        readonly StateVarsSwitch SwapSv;
       

        //Attribute for the InputLayer State varibales
        readonly StateVarsSwitch InputLayer113_128Sv;
        readonly StateVarsSwitch InputLayer17_32Sv;
        readonly StateVarsSwitch InputLayer1_16Sv;
        readonly StateVarsSwitch InputLayer33_48Sv;
        readonly StateVarsSwitch InputLayer49_64Sv;
        readonly StateVarsSwitch InputLayer65_80Sv;
        readonly StateVarsSwitch InputLayer81_96Sv;
        readonly StateVarsSwitch InputLayer97_112Sv;
        readonly StateVarsSwitch GoToLayerSv;
        readonly StateVarsSwitch ScreenSwipeSv;


        // Attribute for Equalizer/Dynamics Controls 
        AssignmentSet EqDynamicsControlLayerAssignment;
         

        // Attribute for Fader Layers
        AssignmentSet FaderLayerAssignment;
        /// <summary>
        /// Kept as its own set beside FaderLayerAssignment, so the two fader assignments can be set
        /// and cleared separately.
        /// </summary>
        AssignmentSet FaderLayerDummyAssignment;


        // Attribute for Top Bottom Control section use for metering
        AssignmentSet TopBottomControlLayerAssignment;
      
         // Attribute for Centre Bus
        AssignmentSet CentreBusLayerAssignment;
       
        // Attribute added for the Input Select Layer
        public AssignmentSet InputSelectAssignment;
       

        // This Region defines the Layer Control Switch Attribute array and assignments for the Metering led arrays  
        readonly StateVarsSwitch MeterLed1_32Sv;
        readonly StateVarsSwitch MeterLed33_64Sv;
        readonly StateVarsSwitch MeterLed65_96Sv;
        readonly StateVarsSwitch MeterLed97_128Sv;
        /// <summary>
        /// The bus meter LEDs are split as 1 to 32 and 33 to 40, covering 40 buses in total.
        /// </summary>
        readonly StateVarsSwitch MeterLedBus1_32Sv;
        readonly StateVarsSwitch MeterLedBus33_40Sv;

        // These local variables are a temporary fix to the bug found in the clearing of the soloswitches and 
        // stopping the actual Layer from scrolling to the newest Ch. 
        private bool LocalscrollCall;
        /// <summary>
        /// Saved starting bus number, held alongside LocalscrollCall and LocalStartingChannel for
        /// the solo-clear scroll handling.
        /// </summary>
        private UInt16 LocalStartingBusNumber;
        /// <summary>
        /// Saved starting channel, held alongside LocalscrollCall for the same handling as the bus
        /// number above.
        /// </summary>
        private UInt16 LocalStartingChannel;

        // Flag added to ensure scroll left and right do not execute on startup
        private bool startup; 

        // This region defines the Layer Control Switch Attribute array and assignments for the Output Layer Control switches
        readonly StateVarsSwitch OutputLayer1_16Sv;
        readonly StateVarsSwitch OutputLayer17_32Sv;
        readonly StateVarsSwitch OutputLayer33_48Sv;
        readonly StateVarsSwitch OutputLayerLCRSv;
        /// <summary>
        /// Held apart from OutputLayerLCRSv, so the LCR layer selection and its status are tracked
        /// by separate state variables.
        /// </summary>
        readonly StateVarsSwitch OutputlayerLCRstatusSv;


        // This Region defines the Scroll Left/Right Switch Attribute array and its No Assignments Set
        readonly StateVarsSwitch ScrollLeftSv;
        readonly StateVarsSwitch ScrollRightSv;


        // Multi-Bus Editing switches ( used to be part of Etype_FaderSelect_Layer) 
        readonly StateVarsSwitch MultiBus_CollaspedSwitchSv; 
        readonly StateVarsSwitch MultiBus_CopyFromMainSv;   
        readonly StateVarsSwitch MultiBus_CopyFromBusSv;    
        readonly StateVarsSwitch MultiBus_PasteSv;          
        readonly StateVarsSwitch MultiBus_SoloFollowSv;      
        readonly StateVarsSwitch MultiBus_BusVCASv;          
        readonly StateVarsSwitch MultiBus_BusGEQSv;     
        readonly StateVarsSwitch MultiBus_FreqGEQSv;     
        readonly StateVarsSwitch MultiBus_DoneGEQSv;    
        public SwitchObj MultiBus_CollaspedSwitch; 
        public SwitchObj MultiBus_CopyFromMainSwitch;
        public SwitchObj MultiBus_CopyFromBusSwitch;
        public SwitchObj MultiBus_PasteSwitch;
        public SwitchObj MultiBus_SoloFollowSwitch;
        public SwitchObj MultiBus_BusVCASwitch;
        public SwitchObj MultiBus_BusGEQSwitch;
        public SwitchObj MultiBus_FreqGEQSwitch;
        public SwitchObj MultiBus_DoneGEQSwitch;
 

        // Attribute for VCA Assignments
        readonly StateVarsSwitch VcaLayerSv;

        //Variable added for the InputSelect Matrix
        private InputOutputMappingObj InputSelectMapping;
        private OutputOutputMappingObj OutputSelectMapping;

        public delegate void StartLayerHandler();
        /// <summary>
        /// Callers attach to this delegate; invoking it while no handler is attached throws a
        /// NullReferenceException.
        /// </summary>
        public StartLayerHandler LayerStart;
       

        #endregion Properties and Attributes

        /// <summary>
        /// Declared static like CustomQueue, so every instance of this class reads and writes the
        /// same layer queue.
        /// </summary>
        static Queue myLayerList;


    }
}
