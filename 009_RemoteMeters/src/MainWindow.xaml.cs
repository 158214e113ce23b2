/*
 * Connects this window to a machine picked from a network scan and shows the meter levels and cue
 * list that come back over a pipe client. A combo-box selection calls StartSurfaceClient to build
 * the static SurfaceClient and its receive thread. DoConnect then creates the surface objects,
 * labels the 128 meters, initialises every object in the handle map and starts that thread.
 * Incoming byte arrays arrive through the RemoteMeters* property setters, which marshal each meter
 * write onto the UI thread. Button and cue-list handlers send values back by setting state
 * variables in RemoteMetersSurface.SvMap and notifying their subscribers. ClientThread,
 * rxThreadManager and RemoteMetersSurface are static, so every reconnect path disposes them and
 * rebuilds all three in the same order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Net;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Net.NetworkInformation;
using System.Windows.Threading;
using System.Windows.Media.Effects;
using Galritra.Objects;
using Galritra;
using Galritra.Messages;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using MelriRa.Properties;
using Galritra.Utils;
using System.Net.Sockets;

namespace RemoteMeters {
    public partial class MainWindow : IDisposable {
        public event PropertyChangedEventHandler PropertyChanged; 
        /// <summary>
        /// Shared by all instances. StartSurfaceClient creates it, and Dispose and both reconnect
        /// paths dispose it and set it to null. attachObjects and InitObjects read its SurfaceDM,
        /// so they need StartSurfaceClient to have run first.
        /// </summary>
        public static SurfaceClient ClientThread;
        /// <summary>
        /// Runs ClientThread.RunPipeThread. StartSurfaceClient creates it without starting it, and
        /// DoConnect calls Start as its last connection step.
        /// </summary>
        public static Thread rxThreadManager;
        /// <summary>
        /// Device model holding the handle map, name map and state variables. Each reconnect
        /// disposes it and replaces it with a fresh instance.
        /// </summary>
        public static RemoteMetersDm RemoteMetersSurface = null;
        /// <summary>
        /// Starts as the /Name command-line value and is overwritten with "TestSurface" before each
        /// connect. Lowercased, it becomes the pipe name.
        /// </summary>
        private string ipstring;
        public List<ComputerName> ComputerNames;
        public ObservableCollection<CueName> CueNames;
        /// <summary>
        /// Lowercased host name of this machine.
        /// </summary>
        static string LocalMachineName;

        public ConsoleLauncher.NetworkBrowser NetworkObjects = null;
        /// <summary>
        /// Meter source chosen by the buttons: 1 is pre-fader, 2 is insert, 3 is post-fader. The
        /// code shown only stores it.
        /// </summary>
        private int sourceForMeters=3;
        /// <summary>
        /// Chooses the Ch or Bus labels, which list the RemoteMetersVals setter walks, and which
        /// layout GUI_InputOutput_Update applies.
        /// </summary>
        private bool inputChannelsMode = true;
        ArrayList RemoteMetersList = new ArrayList();
        ArrayList RemoteMetersListOutput = new ArrayList();
        ArrayList RemoteMetersLR1List = new ArrayList();
        ArrayList RemoteMetersLR2List = new ArrayList();
        /// <summary>
        /// Set to false while the code itself moves the cue selection, so OnCueSelectionChanged
        /// does not send that index back to the server.
        /// </summary>
        bool LocalSwitch = true;

        /// <summary>
        /// Pairs one meter control with the zero-based index of its byte in the incoming level
        /// array.
        /// </summary>
        public struct RemoteMetersStruct
        {
            public SegMeterDisplayControl remotemeterctrl;
            public int channelind;
            public RemoteMetersStruct(SegMeterDisplayControl remmet, int chind)
            {
                remotemeterctrl = remmet;
                channelind = chind;
            }
        }

        /// <summary>
        /// Builds the four meter lookup lists from named XAML controls, then sets the initial
        /// button and cue-list state. It does not connect; the first combo-box selection does.
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();

            LocalMachineName = System.Net.Dns.GetHostName().ToLower();

            ipstring =  (string)(App.CommandLineArgs["/Name"]) ;

            string Servername = (string)(App.CommandLineArgs["/Server"]);

            // A device model is created here so the PropertyChanged subscription below has a
            // target before any connection exists.
            RemoteMetersSurface = new RemoteMetersDm(null);
            ConsoleCommands.RePositionWindow(0, 0);

            Top = 10;
            Left = 1300;
            String ver = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
            // Tags the device with the RemoteMeters server ID. Both reconnect paths repeat this on
            // their new instance.
            RemoteMetersSurface.DeviceServerID = Message.eServerIDs.RemoteMeters;
            RemoteMetersSurface.MyMainWindows = this;

            string MeterNames = "Meter_";
            string ObjName = "";
            object oMeterObject = null;
            // Maps Meter_N to byte N-1, so Meter_1 reads byte 0. If any Meter_N is not found the
            // whole constructor returns, which also skips the button, label and cue-list setup
            // below.
            for (int MeterInd = 1; MeterInd < (BaseObject.MaxInputChannels+1); MeterInd++)
            {
                ObjName = MeterNames + MeterInd.ToString();
                oMeterObject = FindName(ObjName);
                if (oMeterObject == null) return;
                RemoteMetersStruct MeterStr = new RemoteMetersStruct();
                MeterStr.remotemeterctrl = (SegMeterDisplayControl)oMeterObject;
                MeterStr.channelind = MeterInd - 1;
                RemoteMetersList.Add(MeterStr);
            }

            // Fills RemoteMetersListOutput from the same Meter_N controls with the same indices.
            // Input and output modes therefore write into identical controls and differ only in
            // which list the setter walks.
            for (int MeterInd = 1; MeterInd < (BaseObject.MaxInputChannels+1); MeterInd++)
            {
                ObjName = MeterNames + MeterInd.ToString();
                oMeterObject = FindName(ObjName);
                if (oMeterObject == null) return;
                RemoteMetersStruct MeterStr = new RemoteMetersStruct();
                MeterStr.remotemeterctrl = (SegMeterDisplayControl)oMeterObject;
                MeterStr.channelind = MeterInd - 1;
                RemoteMetersListOutput.Add(MeterStr);
            }

            // Collects LR_4, LR_5 and LR_6 with indices 0 to 2. For example, LR_4 shows
            // RemoteMetersLR1[0] and LR_6 shows RemoteMetersLR1[2].
            MeterNames = "LR_";
            for (int MeterInd = 1; MeterInd < (3+1); MeterInd++)
            {
                ObjName = MeterNames + (MeterInd + 3).ToString();
                oMeterObject = FindName(ObjName);
                if (oMeterObject == null) return;
                RemoteMetersStruct MeterStr = new RemoteMetersStruct();
                MeterStr.remotemeterctrl = (SegMeterDisplayControl)oMeterObject;
                MeterStr.channelind = MeterInd - 1;
                RemoteMetersLR1List.Add(MeterStr);
            }

            // Collects LR_1, LR_2 and LR_3, which show RemoteMetersLR2[0], [1] and [2].
            for (int MeterInd = 1; MeterInd < (3+1); MeterInd++)
            {
                ObjName = MeterNames + MeterInd.ToString();
                oMeterObject = FindName(ObjName);
                if (oMeterObject == null) return;
                RemoteMetersStruct MeterStr = new RemoteMetersStruct();
                MeterStr.remotemeterctrl = (SegMeterDisplayControl)oMeterObject;
                MeterStr.channelind = MeterInd - 1;
                RemoteMetersLR2List.Add(MeterStr);
            }

            // Starts in post-fader mode. The active button gets opacity 1.0 and the others are
            // dimmed to 0.7, the same convention the click handlers use.
            SourceForMeters = 3;
            btnPreFader.Opacity = 0.7;
            btnInsertMeter.Opacity = 0.7;
            btnPostFader.Opacity = 1.0;
            Connected = false;
            InputChannelsMode = true;

            btnOutputChannels.Opacity = 0.7;

            // LR_1 to LR_3 are labelled L, R, W, and LR_4 to LR_6 are labelled L, R, C.
            LR_1.MeterName.Text = "L";
            LR_2.MeterName.Text = "R"; 
            LR_3.MeterName.Text ="W";
            LR_4.MeterName.Text ="L";
            LR_5.MeterName.Text = "R";
            LR_6.MeterName.Text = "C";

            // The cue list binds to CueNames, so UpdateCueListBoxItems only has to add to the
            // collection for new rows to appear.
            CueNames = new ObservableCollection<CueName>();
            CueListRemote.DataContext = this;
            CueListRemote.ItemsSource = CueNames;

            RemoteMetersSurface.PropertyChanged += new PropertyChangedEventHandler(EQExtended_HPPropertyChanged);
            warn1.Visibility = Visibility.Hidden;
            warn2.Visibility = Visibility.Hidden;
        }

        private void EQExtended_HPPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "TriggerDisconnect")
            {
                int pos = 0;
                pos++;
            }
        }

        /// <summary>
        /// Calls Dispose(false), which releases nothing because all the work sits in the disposing
        /// branch.
        /// </summary>
        ~MainWindow()
        {
            Dispose(false);
        }

        public bool Connected { get; set; }

        /// <summary>
        /// Writes one log line per handle in the surface's ObjectHandleMap, giving the handle, the
        /// object and its Name.
        /// </summary>
        static public void attachObjects() {
            SurfaceDevice surf = ClientThread.SurfaceDM;
            foreach (KeyValuePair<ushort, BaseObject> par in surf.ObjectHandleMap) {
                BaseObject thisobj = par.Value;
                Logger.Write(string.Format("Handle:\t\t{0} [{1}] '{2}'", par.Key, par.Value, thisobj.Name));
            }
        }

        /// <summary>
        /// Calls InitObject on every object in the handle map. DoConnect calls this after
        /// CreateSurfaceObjects and before starting the receive thread.
        /// </summary>
        public static void InitObjects()
        {
            SurfaceDevice surf = ClientThread.SurfaceDM;
            foreach (KeyValuePair<ushort, BaseObject> par in surf.ObjectHandleMap) {
                BaseObject thisobj = par.Value;
                thisobj.InitObject();
            }
        }

        public void Dispose ()
        {
           Dispose(true);
           GC.SuppressFinalize(this);    
        }
        
        /// <summary>
        /// Disposes the static client and device model and sets them to null, so a second call
        /// skips both.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (ClientThread != null)
                {
                    ClientThread.Dispose();
                    ClientThread = null;
                }

                if (RemoteMetersSurface != null)
                {
                    RemoteMetersSurface.Dispose();
                    RemoteMetersSurface = null;
                }
            }
        }

        /// <summary>
        /// Links the client and the device model in both directions and prepares the receive thread
        /// without starting it. The pipe and server names are lowercased, so "TestSurface" becomes
        /// the pipe name "testsurface".
        /// </summary>
        private static void StartSurfaceClient(string ipstring, string ServerName, SurfaceDevice SurfaceDM)
        {
            ClientThread = new SurfaceClient { SurfaceDM = SurfaceDM };
            SurfaceDM.ClientServer = ClientThread;
            rxThreadManager = new Thread(ClientThread.RunPipeThread);
            rxThreadManager.Name = "Rx Thread Manager";

            ClientThread.PipeName = ipstring.ToLower();
            ClientThread.PipeServerName = ServerName.ToLower(); 
            ClientThread.ThreadName = ipstring + "Thread";
        }

        /// <summary>
        /// Runs the network scan once the window has loaded, which fills the machine combo box
        /// whose selection starts a connection.
        /// </summary>
        private void OnMainLoaded(object sender, RoutedEventArgs e)
        {
            ScanforNetworkDevices();
        }

        /// <summary>
        /// Must follow StartSurfaceClient, because attachObjects reads ClientThread and the final
        /// step starts rxThreadManager. Calling it a second time on the same thread object would
        /// try to start an already started thread.
        /// </summary>
        public void DoConnect()
        {
            RemoteMetersSurface.MyMainWindows = this;
            RemoteMetersSurface.CreateSurfaceObjects();

            // Fills the fixed 128-slot array so that MeterArrayObjects[i] is Meter_(i+1). The
            // labelling loops and the mode switches index through it.
            MeterArrayObjects[0] = Meter_1;
            MeterArrayObjects[1] = Meter_2;
            MeterArrayObjects[2] = Meter_3;
            MeterArrayObjects[3] = Meter_4;
            MeterArrayObjects[4] = Meter_5;
            MeterArrayObjects[5] = Meter_6;
            MeterArrayObjects[6] = Meter_7;
            MeterArrayObjects[7] = Meter_8;
            MeterArrayObjects[8] = Meter_9;
            MeterArrayObjects[9] = Meter_10;

            MeterArrayObjects[10] = Meter_11;
            MeterArrayObjects[11] = Meter_12;
            MeterArrayObjects[12] = Meter_13;
            MeterArrayObjects[13] = Meter_14;
            MeterArrayObjects[14] = Meter_15;
            MeterArrayObjects[15] = Meter_16;
            MeterArrayObjects[16] = Meter_17;
            MeterArrayObjects[17] = Meter_18;
            MeterArrayObjects[18] = Meter_19;
            MeterArrayObjects[19] = Meter_20;

            MeterArrayObjects[20] = Meter_21;
            MeterArrayObjects[21] = Meter_22;
            MeterArrayObjects[22] = Meter_23;
            MeterArrayObjects[23] = Meter_24;
            MeterArrayObjects[24] = Meter_25;
            MeterArrayObjects[25] = Meter_26;
            MeterArrayObjects[26] = Meter_27;
            MeterArrayObjects[27] = Meter_28;
            MeterArrayObjects[28] = Meter_29;
            MeterArrayObjects[29] = Meter_30;

            MeterArrayObjects[30] = Meter_31;
            MeterArrayObjects[31] = Meter_32;
            MeterArrayObjects[32] = Meter_33;
            MeterArrayObjects[33] = Meter_34;
            MeterArrayObjects[34] = Meter_35;
            MeterArrayObjects[35] = Meter_36;
            MeterArrayObjects[36] = Meter_37;
            MeterArrayObjects[37] = Meter_38;
            MeterArrayObjects[38] = Meter_39;
            MeterArrayObjects[39] = Meter_40;

            MeterArrayObjects[40] = Meter_41;
            MeterArrayObjects[41] = Meter_42;
            MeterArrayObjects[42] = Meter_43;
            MeterArrayObjects[43] = Meter_44;
            MeterArrayObjects[44] = Meter_45;
            MeterArrayObjects[45] = Meter_46;
            MeterArrayObjects[46] = Meter_47;
            MeterArrayObjects[47] = Meter_48;
            MeterArrayObjects[48] = Meter_49;
            MeterArrayObjects[49] = Meter_50;

            MeterArrayObjects[50] = Meter_51;
            MeterArrayObjects[51] = Meter_52;
            MeterArrayObjects[52] = Meter_53;
            MeterArrayObjects[53] = Meter_54;
            MeterArrayObjects[54] = Meter_55;
            MeterArrayObjects[55] = Meter_56;
            MeterArrayObjects[56] = Meter_57;
            MeterArrayObjects[57] = Meter_58;
            MeterArrayObjects[58] = Meter_59;
            MeterArrayObjects[59] = Meter_60;

            MeterArrayObjects[60] = Meter_61;
            MeterArrayObjects[61] = Meter_62;
            MeterArrayObjects[62] = Meter_63;
            MeterArrayObjects[63] = Meter_64;
            MeterArrayObjects[64] = Meter_65;
            MeterArrayObjects[65] = Meter_66;
            MeterArrayObjects[66] = Meter_67;
            MeterArrayObjects[67] = Meter_68;
            MeterArrayObjects[68] = Meter_69;
            MeterArrayObjects[69] = Meter_70;

            MeterArrayObjects[70] = Meter_71;
            MeterArrayObjects[71] = Meter_72;
            MeterArrayObjects[72] = Meter_73;
            MeterArrayObjects[73] = Meter_74;
            MeterArrayObjects[74] = Meter_75;
            MeterArrayObjects[75] = Meter_76;
            MeterArrayObjects[76] = Meter_77;
            MeterArrayObjects[77] = Meter_78;
            MeterArrayObjects[78] = Meter_79;
            MeterArrayObjects[79] = Meter_80;

            MeterArrayObjects[80] = Meter_81;
            MeterArrayObjects[81] = Meter_82;
            MeterArrayObjects[82] = Meter_83;
            MeterArrayObjects[83] = Meter_84;
            MeterArrayObjects[84] = Meter_85;
            MeterArrayObjects[85] = Meter_86;
            MeterArrayObjects[86] = Meter_87;
            MeterArrayObjects[87] = Meter_88;
            MeterArrayObjects[88] = Meter_89;
            MeterArrayObjects[89] = Meter_90;

            MeterArrayObjects[90] = Meter_91;
            MeterArrayObjects[91] = Meter_92;
            MeterArrayObjects[92] = Meter_93;
            MeterArrayObjects[93] = Meter_94;
            MeterArrayObjects[94] = Meter_95;
            MeterArrayObjects[95] = Meter_96;
            MeterArrayObjects[96] = Meter_97;
            MeterArrayObjects[97] = Meter_98;
            MeterArrayObjects[98] = Meter_99;
            MeterArrayObjects[99] = Meter_100;

            MeterArrayObjects[100] = Meter_101;
            MeterArrayObjects[101] = Meter_102;
            MeterArrayObjects[102] = Meter_103;
            MeterArrayObjects[103] = Meter_104;
            MeterArrayObjects[104] = Meter_105;
            MeterArrayObjects[105] = Meter_106;
            MeterArrayObjects[106] = Meter_107;
            MeterArrayObjects[107] = Meter_108;
            MeterArrayObjects[108] = Meter_109;
            MeterArrayObjects[109] = Meter_110;

            MeterArrayObjects[110] = Meter_111;
            MeterArrayObjects[111] = Meter_112;
            MeterArrayObjects[112] = Meter_113;
            MeterArrayObjects[113] = Meter_114;
            MeterArrayObjects[114] = Meter_115;
            MeterArrayObjects[115] = Meter_116;
            MeterArrayObjects[116] = Meter_117;
            MeterArrayObjects[117] = Meter_118;
            MeterArrayObjects[118] = Meter_119;
            MeterArrayObjects[119] = Meter_120;

            MeterArrayObjects[120] = Meter_121;
            MeterArrayObjects[121] = Meter_122;
            MeterArrayObjects[122] = Meter_123;
            MeterArrayObjects[123] = Meter_124;
            MeterArrayObjects[124] = Meter_125;
            MeterArrayObjects[125] = Meter_126;
            MeterArrayObjects[126] = Meter_127;
            MeterArrayObjects[127] = Meter_128;

            // Blanks each meter and labels it for the current mode. For example, slot 0 becomes
            // "Ch1" in input mode or "Bus1" in output mode.
            if (inputChannelsMode)
            {
                for (int MeterInd = 0; MeterInd < MeterArrayObjects.Length; MeterInd++)
                {
                    MeterArrayObjects[MeterInd].DisplayOff();
                    MeterArrayObjects[MeterInd].MeterName.Text = string.Format("Ch{0}", MeterInd + 1);
                }
            }
            else
            {
                for (int MeterInd = 0; MeterInd < MeterArrayObjects.Length; MeterInd++)
                {
                    MeterArrayObjects[MeterInd].DisplayOff();
                    MeterArrayObjects[MeterInd].MeterName.Text = string.Format("Bus{0}", MeterInd + 1);
                }
            }

            // Objects are logged and initialised before the receive thread starts, so incoming
            // messages find them ready.
            attachObjects();
            InitObjects();
            rxThreadManager.Start();

            // Resets the bus count to 0 and notifies its subscribers once the connection is up.
            RemoteMetersSurface.NumberOfOutputBuses.Data = 0;
            RemoteMetersSurface.NumberOfOutputBuses.NotifySubscriber();

        }

        private void FaderMoved(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider fader = (Slider)sender;
            Meter_1.maskrect.Height = -1 * (int)fader.Value;
        }

        SegMeterDisplayControl[] MeterArrayObjects = new SegMeterDisplayControl[128];

        /// <summary>
        /// Three-byte level buffer for the LR_1 to LR_3 meters.
        /// </summary>
        byte[] remoteMetersLR2 = new byte[3];
        public byte[] RemoteMetersLR2
        {
            get
            {
                return remoteMetersLR2;
            }
            // Replaces the buffer, then updates each control through a synchronous
            // Dispatcher.Invoke, so it can be called from the receive thread. The value must have
            // at least three bytes, and a control is written only when its level differs.
            set
            {
                remoteMetersLR2 = value;
                foreach (RemoteMetersStruct meterstr in RemoteMetersLR2List)
                {
                    Dispatcher.Invoke(() =>
                    {
                        if (meterstr.remotemeterctrl.MeterControlValue != remoteMetersLR2[meterstr.channelind])
                            meterstr.remotemeterctrl.MeterControlValue = remoteMetersLR2[meterstr.channelind];
                    });
                }
            }
        }
    
        /// <summary>
        /// Only indices 0 to 2 are read, through RemoteMetersLR1List, even though the buffer starts
        /// with five bytes.
        /// </summary>
        byte[] remoteMetersLR1 = new byte[5];
        public byte[] RemoteMetersLR1
        {
            get
            {
                return remoteMetersLR1;
            }
            // Same pattern as RemoteMetersLR2, but it drives LR_4 to LR_6.
            set
            {
                remoteMetersLR1 = value;
                foreach(RemoteMetersStruct meterstr in RemoteMetersLR1List) {
                    Dispatcher.Invoke(() =>
                    {
                        if (meterstr.remotemeterctrl.MeterControlValue != remoteMetersLR1[meterstr.channelind])
                            meterstr.remotemeterctrl.MeterControlValue = remoteMetersLR1[meterstr.channelind];
                    });
                }
            }
        }
       
        /// <summary>
        /// Per-channel level bytes, with index i driving Meter_(i+1).
        /// </summary>
        byte[] metersVals = new byte[BaseObject.MaxInputChannels];
        public byte[] RemoteMetersVals
        {
            get
            {
                return metersVals;
            }
            // Walks the input or output list according to the mode at the moment of the call. Each
            // control is updated on the UI thread only when its byte changed. The array must cover
            // every channelind in the chosen list.
            set
            {
                metersVals = value;
                if (InputChannelsMode)
                { 
                    foreach (RemoteMetersStruct meterstr in RemoteMetersList) {
                        Dispatcher.Invoke(() =>
                        {
                            if (meterstr.remotemeterctrl.MeterControlValue != metersVals[meterstr.channelind])
                                meterstr.remotemeterctrl.MeterControlValue = metersVals[meterstr.channelind];
                        });
                    }
                }
                else
                {
                    foreach (RemoteMetersStruct meterstr in RemoteMetersListOutput)
                    {
                        Dispatcher.Invoke(() =>
                        {
                            if (meterstr.remotemeterctrl.MeterControlValue != metersVals[meterstr.channelind])
                                meterstr.remotemeterctrl.MeterControlValue = metersVals[meterstr.channelind];
                        });
                    }
                }
            }
        }

        /// <summary>
        /// Lock object used only by GUI_InputOutput_Update.
        /// </summary>
        private object thisLock = new Object();
        public int SourceForMeters
        {
            get
            {
                return sourceForMeters;
            }
            set
            {
                sourceForMeters = value;
            }
        }

        public bool InputChannelsMode
        {
            get
            {
                return inputChannelsMode;
            }
            set
            {
                inputChannelsMode = value;

            }
        }

        /// <summary>
        /// Sets CCurrent on the cue at position cueind and clears it on every other cue. For
        /// example, with 4 cues and cueind 2, only the third cue is current. A negative or
        /// too-large index clears all of them.
        /// </summary>
        public void UpdateCurrentCueIndex(int cueind)
        {
            int index = 0;

            foreach (CueName cue in CueNames)
            {
                if(index==cueind)
                {
                    cue.CCurrent=true;
                } else
                {
                    cue.CCurrent = false;
                }
                index++;
            }
        }

       /// <summary>
       /// Same walk as UpdateCurrentCueIndex, applied to the CIsNext flag.
       /// </summary>
       public void UpdateIsNextCueIndex(int cueind)
        {
            int index = 0;

            foreach (CueName cue in CueNames)
            {
                if (index == cueind)
                {
                    cue.CIsNext = true;
                }
                else
                {
                    cue.CIsNext = false;
                }
                index++;
            }
        }

        /// <summary>
        /// Same walk again, applied to the CIsLast flag.
        /// </summary>
        public void UpdateIsLastCueIndex(int cueind)
        {
            int index = 0;

            foreach (CueName cue in CueNames)
            {
                if (index == cueind)
                {
                    cue.CIsLast=true;
                }
                else
                {
                    cue.CIsLast = false;
                }
                index++;
            }
        }


        /// <summary>
        /// Shows or hides meters and panels for the current mode, using NumberOfOutputBuses as the
        /// count in both modes.
        /// </summary>
        public void GUI_InputOutput_Update()
        {
            lock (thisLock)
            {
                if (InputChannelsMode)
                {
                    stckPanel4.Visibility = Visibility.Visible;
                    stckPanel5.Visibility = Visibility.Visible;
                    stckPanel6.Visibility = Visibility.Visible;
                    stckPanel7.Visibility = Visibility.Visible;
                    stckPanel8.Visibility = Visibility.Visible;

                    // A bus count of 0 or less returns after the panels are shown but before any
                    // meter's visibility is touched.
                    int NumInput = RemoteMetersSurface.NumberOfOutputBuses.Data;
                    if (NumInput <= 0)
                        return;

                    string MeterNames = "Meter_";
                    string ObjName = "";
                    object oMeterObject = null;
                    // Input mode makes every Meter_1 to Meter_128 that exists visible and hides
                    // the monitor section.
                    for (int MeterInd = 1; MeterInd <= 128; MeterInd++)
                    {
                        ObjName = MeterNames + MeterInd.ToString();
                        oMeterObject = FindName(ObjName);
                        if (oMeterObject != null)
                        {
                            ((SegMeterDisplayControl)oMeterObject).Visibility = Visibility.Visible;
                        }
                    }

                    grpBoxMonitorSection.Visibility = Visibility.Collapsed;

                }
                else
                {
                    int NumInput =RemoteMetersSurface.NumberOfOutputBuses.Data;
                    if (NumInput <= 0)
                        return;

                    string MeterNames = "Meter_";
                    string ObjName = "";
                    object oMeterObject = null;
                    // Rounds the count up to whole rows of 16. For example, 20 gives 1 full row
                    // plus 4, so visibleMeters is 32: Meter_1 to Meter_20 are shown, Meter_21 to
                    // Meter_32 are collapsed, and meters above 32 are left as they were.
                    int newRows = NumInput / 16;
                    int modRows = NumInput % 16;
                    int visibleMeters = 0;
                    if (modRows == 0)
                        visibleMeters = newRows * 16;
                    else
                        visibleMeters = (newRows + 1) * 16;

                    for (int MeterInd = 1; MeterInd <= visibleMeters;MeterInd++) //Look for maximum possible meters
                    {
                        ObjName = MeterNames + MeterInd.ToString();
                        oMeterObject = FindName(ObjName);
                        if (oMeterObject != null)
                        {
                            if (MeterInd <= NumInput)
                                ((SegMeterDisplayControl)oMeterObject).Visibility = Visibility.Visible;
                            else
                                ((SegMeterDisplayControl)oMeterObject).Visibility = Visibility.Collapsed; //clear
                        }
                    }

                    // stckPanel4 is left visible in output mode while panels 5 to 8 collapse and
                    // the monitor section appears.
                    stckPanel5.Visibility = Visibility.Collapsed;
                    stckPanel6.Visibility = Visibility.Collapsed;
                    stckPanel7.Visibility = Visibility.Collapsed;
                    stckPanel8.Visibility = Visibility.Collapsed;
                    grpBoxMonitorSection.Visibility = Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// Selects source 1 and highlights only the pre-fader button.
        /// </summary>
        private void OnClickMeterPreFader(object sender, RoutedEventArgs e)
        {
            SourceForMeters = 1;
            btnPreFader.Opacity = 1.0;
            btnInsertMeter.Opacity = 0.7;
            btnPostFader.Opacity = 0.7;

        }

        /// <summary>
        /// Selects source 2 and highlights only the insert button.
        /// </summary>
        private void OnClickInserMeter(object sender, RoutedEventArgs e)
        {
            SourceForMeters = 2;
            btnPreFader.Opacity = 0.7;
            btnInsertMeter.Opacity = 1.0;
            btnPostFader.Opacity = 0.7;

        }

        /// <summary>
        /// Selects source 3 and highlights only the post-fader button.
        /// </summary>
        private void OnClickMetersPostFader(object sender, RoutedEventArgs e)
        {
            SourceForMeters = 3;
            btnPreFader.Opacity = 0.7;
            btnInsertMeter.Opacity = 0.7;
            btnPostFader.Opacity = 1.0;
        }

        /// <summary>
        /// Rebuilds the machine list from scratch and clears the combo box items before binding the
        /// new list as ItemsSource.
        /// </summary>
        public void ScanforNetworkDevices()
        {
            ComputerNames = new List<ComputerName>();
            NetworkObjects = new ConsoleLauncher.NetworkBrowser();
            EcoMixerSelect.Items.Clear();
            try
            {

                string LocalComputerName = System.Net.Dns.GetHostName().ToLower();
                List<IPHostEntry> computers = ConsoleLauncher.NetworkBrowser.GetLocalNetworkComputers();


                // Keeps only the local host and names whose first 8 characters match
                // Globals.STR_EcoMixerHostName, compared ignoring case. Every other host is
                // dropped.
                foreach (IPHostEntry computer in computers)
                {
                    string computerName = computer.HostName.ToString();
                    if (computerName.ToLower() == LocalComputerName)
                    {
                        ComputerNames.Add(new ComputerName(computerName)); //local Machine 
                    }
                    else
                        if (String.Compare(computerName, 0, Globals.STR_EcoMixerHostName, 0, 8, true) == 0) //RemoteElement
                    {
                        ComputerNames.Add(new ComputerName(computerName));
                    }
                    else { }
                }

                EcoMixerSelect.DataContext = this;
                EcoMixerSelect.ItemsSource = ComputerNames;

            }
            catch (Exception exc)
            {
                // Any exception ends the scan silently. If it happens before the binding below,
                // the combo box stays unbound.
                string str = exc.ToString();
            }

        }

        /// <summary>
        /// Rebuilds the connection when the named machine is the one currently selected. An empty
        /// name returns at once, and the cast of SelectedItem expects a selection to exist.
        /// </summary>
        public void DisconnectedMachine(string machinename)
        {
            if (machinename == string.Empty) return;
            string upperMachineName = machinename.ToUpper();
            string CurrentComputerName = ((ComputerName)EcoMixerSelect.SelectedItem).Name;
            foreach (var cmpObj in ComputerNames)
            {
                if (cmpObj.Name == CurrentComputerName)
                {
                    // This matches when the selected name equals the argument uppercased,
                    // compared ignoring case, so a selected name in any case can
                    // trigger the reconnect.
                    if (string.Equals(CurrentComputerName, upperMachineName, StringComparison.OrdinalIgnoreCase))
                    {
                         //clear down
                                ClientThread.Dispose(); //this should cause a disconnect
                                ClientThread = null;
                                rxThreadManager.Abort();
                                rxThreadManager = null;
                                if (RemoteMetersSurface.SystemAssignment != null)
                                {
                                    RemoteMetersSurface.SystemAssignment.DeActivateSet();
                                    RemoteMetersSurface.SystemAssignment = null;
                                }
                                RemoteMetersSurface.Dispose();
                                RemoteMetersSurface = null;
                                RemoteMetersSurface = new RemoteMetersDm(null);
                                RemoteMetersSurface.DeviceServerID = Message.eServerIDs.RemoteMeters;
                                RemoteMetersSurface.MyMainWindows = this;

                                // Repeats the teardown and rebuild sequence of
                                // ComboBox_SelectionServer: dispose the client, stop the thread,
                                // deactivate the assignment, then create a new device, start a new
                                // client and call DoConnect.
                                ipstring = "TestSurface";
                                StartSurfaceClient(ipstring, CurrentComputerName, RemoteMetersSurface);
                                // The maps are cleared after the new client is wired and before
                                // DoConnect, so CreateSurfaceObjects starts from empty maps.
                                RemoteMetersSurface.ObjectHandleMap.Clear();
                                RemoteMetersSurface.ObjectNameMap.Clear();
                                DoConnect();
                                // Shows the machine name in the warning labels.
                                // UpdateCueListBoxItems or a new selection hides them again.
                                warn1.Content = CurrentComputerName;
                                warn1.Visibility = Visibility.Visible;
                                warn2.Visibility = Visibility.Visible;
                            break;
                    }
                }

            }
        }

        /// <summary>
        /// Negative indices are ignored. LocalSwitch stays false while the selection moves, so
        /// OnCueSelectionChanged does not send the index back.
        /// </summary>
        public void UpdateCueListSelectedItem(int index) {
            if(index<0)
                return;
            LocalSwitch = false;
            CueListRemote.SelectedIndex = index;
            ItemsControlExtensions.ScrollToCenterOfView(CueListRemote, CueListRemote.SelectedItem);
            LocalSwitch = true;
        }

        /// <summary>
        /// Numbers cues from 1 using the count before the add. For example, with 3 cues listed the
        /// new cue gets number 4.
        /// </summary>
        public void UpdateCueListBoxItems(string cuestr) {
            int newIndex = CueListRemote.Items.Count;
            CueNames.Add(new CueName(cuestr, false, newIndex + 1,false,false));
            warn1.Visibility = Visibility.Hidden;
            warn2.Visibility = Visibility.Hidden;

        }

        /// <summary>
        /// The first selection connects and sets Connected. Every later selection tears down the
        /// client, thread and device model, then rebuilds them for the newly selected machine. Any
        /// exception is logged under the process name from settings.
        /// </summary>
        private void ComboBox_SelectionServer(object sender, SelectionChangedEventArgs args)
        {
            try
            {
                if (EcoMixerSelect.SelectedItem != null)
                {
                    warn1.Visibility = Visibility.Hidden;
                    warn2.Visibility = Visibility.Hidden;
                    if (!Connected)
                    {
                        string remoteManName = ((ComputerName)EcoMixerSelect.SelectedItem).Name;

                        ipstring = "TestSurface";
                        StartSurfaceClient(ipstring, remoteManName, RemoteMetersSurface);
                        DoConnect();
                        Connected = true;
                    }
                    else
                    {
                        ClientThread.Dispose(); //this should cause a disconnect
                        ClientThread = null;
                        rxThreadManager.Abort();
                        rxThreadManager = null;
                        if (RemoteMetersSurface.SystemAssignment != null)
                        {
                            RemoteMetersSurface.SystemAssignment.DeActivateSet();
                            RemoteMetersSurface.SystemAssignment = null;
                        }
                        RemoteMetersSurface.Dispose();
                        RemoteMetersSurface = null;
                        RemoteMetersSurface = new RemoteMetersDm(null);
                        RemoteMetersSurface.DeviceServerID = Message.eServerIDs.RemoteMeters;
                        RemoteMetersSurface.MyMainWindows = this;
                        string remoteManName = ((ComputerName)EcoMixerSelect.SelectedItem).Name;

                        ipstring = "TestSurface";
                        StartSurfaceClient(ipstring, remoteManName, RemoteMetersSurface);
                        RemoteMetersSurface.ObjectHandleMap.Clear();
                        RemoteMetersSurface.ObjectNameMap.Clear();
                        DoConnect();
                    }

                    // Runs after either path, so the bus count always starts at 0 on a new
                    // connection.
                    RemoteMetersSurface.NumberOfOutputBuses.Data = 0;
                    RemoteMetersSurface.NumberOfOutputBuses.NotifySubscriber();

                    this.Focus();
                }
            }
            catch (Exception ex)
            {
                Logger.Write(String.Format("Exception {0}", ex), ClassSettings.Default.ProcessName);
            }

        }


        /// <summary>
        /// Does nothing before the first connection, so the mode can only change once
        /// MeterArrayObjects is filled. It resets the bus count before changing the mode and
        /// relabels all 128 meters as Ch1 to Ch128.
        /// </summary>
        private void ActivateInputChannels()
        {
            if (!Connected)
                return;
            RemoteMetersSurface.NumberOfOutputBuses.Data = 0;
            RemoteMetersSurface.NumberOfOutputBuses.NotifySubscriber();
            InputChannelsMode = true;
            if (Connected)
            {
                for (int i = 0; i < MeterArrayObjects.Length; i++)
                {
                    MeterArrayObjects[i].MeterName.Text = string.Format("Ch{0}", i + 1);
                }
            }
            btnInputChannels.Opacity = 1.0;
            btnOutputChannels.Opacity = 0.7;
        }

        private void OnClickInputChannels(object sender, RoutedEventArgs e)
        {
            ActivateInputChannels();
        }


        /// <summary>
        /// Mirror of ActivateInputChannels: resets the bus count, switches to output mode and
        /// labels the meters Bus1 to Bus128.
        /// </summary>
        private void ActivateOutputChannels()
        {
            if (!Connected)
                return;
            RemoteMetersSurface.NumberOfOutputBuses.Data = 0;
            RemoteMetersSurface.NumberOfOutputBuses.NotifySubscriber();
            InputChannelsMode = false;
            if (Connected)
            {
                for (int i = 0; i < MeterArrayObjects.Length; i++)
                {
                    MeterArrayObjects[i].MeterName.Text = string.Format("Bus{0}", i + 1);
                }
            }
            btnOutputChannels.Opacity = 1.0;
            btnInputChannels.Opacity = 0.7;
        }

        private void OnClickOutputChannels(object sender, RoutedEventArgs e)
        {
            ActivateOutputChannels();
        }

        /// <summary>
        /// Sends a single 1 to the GoNext switch state variable and notifies its subscribers.
        /// </summary>
        private void OnClickNext(object sender, RoutedEventArgs e)
        {
            StateVars sv;

            RemoteMetersSurface.SvMap.TryGetValue(Galritra.Objects.StateVariablesIds.StateVariableIDs.TestSurfaceDeviceIDs.GoNext, out sv);
            ((StateVarsSwitch) sv).Data=(byte)1;  
            sv.NotifySubscriber();

        }

        /// <summary>
        /// Sends a single 1 to the GoLast switch state variable and notifies its subscribers.
        /// </summary>
        private void OnClickLast(object sender, RoutedEventArgs e)
        {
            StateVars sv;

            RemoteMetersSurface.SvMap.TryGetValue(Galritra.Objects.StateVariablesIds.StateVariableIDs.TestSurfaceDeviceIDs.GoLast, out sv);
            ((StateVarsSwitch)sv).Data = (byte)1;
            sv.NotifySubscriber();

        }

        /// <summary>
        /// Sends a user's cue selection to the server and skips changes made by
        /// UpdateCueListSelectedItem. The index is cast to byte, so 256 would be sent as 0.
        /// </summary>
        private void OnCueSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!LocalSwitch)
                return;
            if (CueListRemote.SelectedIndex < 0)
                return;

            StateVars sv;

            RemoteMetersSurface.SvMap.TryGetValue(Galritra.Objects.StateVariablesIds.StateVariableIDs.TestSurfaceDeviceIDs.CueListIndex, out sv);
            ((StateVarsSwitch)sv).Data = (byte)CueListRemote.SelectedIndex;
            sv.NotifySubscriber();
        }

        /// <summary>
        /// Moves the selection up one row and stops at the first cue. The selection change handler
        /// then sends the new index.
        /// </summary>
        private void OnClickUp(object sender, RoutedEventArgs e)
        {
            if (CueListRemote.SelectedIndex > 0)
            {
                int newIndex = CueListRemote.SelectedIndex - 1;
                CueListRemote.SelectedIndex = newIndex;
            }
        }

        /// <summary>
        /// Moves the selection down one row and stops at the last cue. The selection change handler
        /// sends the new index.
        /// </summary>
        private void OnClickDown(object sender, RoutedEventArgs e)
        {
            if (CueListRemote.SelectedIndex < (CueListRemote.Items.Count - 1))
            {
                int newIndex = CueListRemote.SelectedIndex + 1;
                CueListRemote.SelectedIndex = newIndex;
            }
        }

        private void OnClickFullScreen(object sender, RoutedEventArgs e)
        {

        }
        /// <summary>
        /// Removes the border and maximises the window.
        /// </summary>
        private void OnCheckedFullScreen(object sender, RoutedEventArgs e)
        {
            this.WindowStyle = WindowStyle.None;
            WindowState = WindowState.Maximized;
            
        }

        /// <summary>
        /// Restores the border only; the window stays maximised until the user changes it.
        /// </summary>
        private void OnUncheckedFullScreen(object sender, RoutedEventArgs e)
        {
            this.WindowStyle = WindowStyle.SingleBorderWindow;
        }

        private void OnClickClose(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
