/*
 * Keeps a local copy of the state variables behind the solo safe setup window: one string per
 * input channel name, one switch per channel pair's input mode, and one byte block holding the
 * per-channel solo safe selection. CreateAssignementSetForChannelsSetup links these to the channel
 * objects and the audio rack. EntryPointMessage decodes each incoming data message into the
 * matching SV and then queues UpdateSoloSetupControl on the window's dispatcher to redraw it.
 * MapSVIdsToWndObjMap must be called with the setup window before any redraw can happen; until
 * then messages only update the SVs. In the other direction, the window hands its edited selection
 * to SoloSafeDataChanged, which stores it and notifies subscribers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

using Galritra;
using Galritra.Objects;
using Galritra.Messages;
using StateVarIDs = Galritra.Objects.StateVariablesIds.StateVariableIDs.AudioDeviceIDs;
using Microsoft.Practices.EnterpriseLibrary.Logging;

using MelriRa.Properties;


namespace EcoIndependentWindows
{
    /// <summary>
    /// Both maps are keyed by ChannelsSvIds, and ushort SV numbers are cast straight to that enum.
    /// The numeric enum values are therefore the SV numbers this object answers to in getSV and
    /// EntryPointMessage.
    /// </summary>
    public class SoloSafeObjW : SurfaceObject
    {
        private DeviceManager m_DeviceManager;
        public DeviceManager MyDeviceManager
        {
            get { return m_DeviceManager; }
            set { m_DeviceManager = value; }
        }

        #region variables and enumeration
        public System.Windows.Window channel_wnd; //associated window
        /// <summary>
        /// Holds the set built by the last CreateAssignementSetForChannelsSetup call; a later call
        /// replaces it.
        /// </summary>
        Galritra.Objects.AssignmentSet AssChannelSoloChannels;

        // SV map
        public Dictionary<ChannelsSvIds, Galritra.Objects.StateVars> SvMap = new Dictionary<ChannelsSvIds, StateVars>();

        // SV Id -> window object map
        public Dictionary<ChannelsSvIds, Object> WindObjMap = new Dictionary<ChannelsSvIds, Object>();

        /// <summary>
        /// SV Identifier enumeration
        /// </summary>
        public enum ChannelsSvIds : ushort
        {
            /// <summary>
            /// Values are consecutive from 0: Channel1Name to Channel128Name are 0 to 127,
            /// IpChannelMode_001_002 to IpChannelMode_129_130 are 128 to 192, and SoloSafeData is
            /// 193. IDs are computed by adding an offset to the first member of each run, and
            /// UpdateSoloSetupControl hard-codes 128 as the first mode ID, so inserting or
            /// reordering members shifts every computed ID.
            /// </summary>
            Channel1Name,
            Channel2Name,
            Channel3Name,
            Channel4Name,
            Channel5Name,
            Channel6Name,
            Channel7Name,
            Channel8Name,
            Channel9Name,
            Channel10Name,
            Channel11Name,
            Channel12Name,
            Channel13Name,
            Channel14Name,
            Channel15Name,
            Channel16Name,
            Channel17Name,
            Channel18Name,
            Channel19Name,
            Channel20Name,
            Channel21Name,
            Channel22Name,
            Channel23Name,
            Channel24Name,
            Channel25Name,
            Channel26Name,
            Channel27Name,
            Channel28Name,
            Channel29Name,
            Channel30Name,
            Channel31Name,
            Channel32Name,
            Channel33Name,
            Channel34Name,
            Channel35Name,
            Channel36Name,
            Channel37Name,
            Channel38Name,
            Channel39Name,
            Channel40Name,
            Channel41Name,
            Channel42Name,
            Channel43Name,
            Channel44Name,
            Channel45Name,
            Channel46Name,
            Channel47Name,
            Channel48Name,
            Channel49Name,
            Channel50Name,
            Channel51Name,
            Channel52Name,
            Channel53Name,
            Channel54Name,
            Channel55Name,
            Channel56Name,
            Channel57Name,
            Channel58Name,
            Channel59Name,
            Channel60Name,
            Channel61Name,
            Channel62Name,
            Channel63Name,
            Channel64Name,
            Channel65Name,
            Channel66Name,
            Channel67Name,
            Channel68Name,
            Channel69Name,
            Channel70Name,
            Channel71Name,
            Channel72Name,
            Channel73Name,
            Channel74Name,
            Channel75Name,
            Channel76Name,
            Channel77Name,
            Channel78Name,
            Channel79Name,
            Channel80Name,
            Channel81Name,
            Channel82Name,
            Channel83Name,
            Channel84Name,
            Channel85Name,
            Channel86Name,
            Channel87Name,
            Channel88Name,
            Channel89Name,
            Channel90Name,
            Channel91Name,
            Channel92Name,
            Channel93Name,
            Channel94Name,
            Channel95Name,
            Channel96Name,
            Channel97Name,
            Channel98Name,
            Channel99Name,
            Channel100Name,
            Channel101Name,
            Channel102Name,
            Channel103Name,
            Channel104Name,
            Channel105Name,
            Channel106Name,
            Channel107Name,
            Channel108Name,
            Channel109Name,
            Channel110Name,
            Channel111Name,
            Channel112Name,
            Channel113Name,
            Channel114Name,
            Channel115Name,
            Channel116Name,
            Channel117Name,
            Channel118Name,
            Channel119Name,
            Channel120Name,
            Channel121Name,
            Channel122Name,
            Channel123Name,
            Channel124Name,
            Channel125Name,
            Channel126Name,
            Channel127Name,
            Channel128Name,


            /// <summary>
            /// One entry per channel pair: 0-based pair number n covers channels 2n+1 and 2n+2.
            /// </summary>
            IpChannelMode_001_002,
            IpChannelMode_003_004,
            IpChannelMode_005_006,
            IpChannelMode_007_008,
            IpChannelMode_009_010,
            IpChannelMode_011_012,
            IpChannelMode_013_014,
            IpChannelMode_015_016,
            IpChannelMode_017_018,
            IpChannelMode_019_020,
            IpChannelMode_021_022,
            IpChannelMode_023_024,
            IpChannelMode_025_026,
            IpChannelMode_027_028,
            IpChannelMode_029_030,
            IpChannelMode_031_032,
            IpChannelMode_033_034,
            IpChannelMode_035_036,
            IpChannelMode_037_038,
            IpChannelMode_039_040,
            IpChannelMode_041_042,
            IpChannelMode_043_044,
            IpChannelMode_045_046,
            IpChannelMode_047_048,
            IpChannelMode_049_050,
            IpChannelMode_051_052,
            IpChannelMode_053_054,
            IpChannelMode_055_056,
            IpChannelMode_057_058,
            IpChannelMode_059_060,
            IpChannelMode_061_062,
            IpChannelMode_063_064,
            IpChannelMode_065_066,
            IpChannelMode_067_068,
            IpChannelMode_069_070,
            IpChannelMode_071_072,
            IpChannelMode_073_074,
            IpChannelMode_075_076,
            IpChannelMode_077_078,
            IpChannelMode_079_080,
            IpChannelMode_081_082,
            IpChannelMode_083_084,
            IpChannelMode_085_086,
            IpChannelMode_087_088,
            IpChannelMode_089_090,
            IpChannelMode_091_092,
            IpChannelMode_093_094,
            IpChannelMode_095_096,
            IpChannelMode_097_098,
            IpChannelMode_099_100,
            IpChannelMode_101_102,
            IpChannelMode_103_104,
            IpChannelMode_105_106,
            IpChannelMode_107_108,
            IpChannelMode_109_110,
            IpChannelMode_111_112,
            IpChannelMode_113_114,
            IpChannelMode_115_116,
            IpChannelMode_117_118,
            IpChannelMode_119_120,
            IpChannelMode_121_122,
            IpChannelMode_123_124,
            IpChannelMode_125_126,
            IpChannelMode_127_128,
            IpChannelMode_129_130,

            SoloSafeData

        }


        #region StateVars
        /// <summary>
        /// Starts as a one-byte block holding zero. The window ignores blocks of 16 bytes or fewer,
        /// so this initial value changes no selection until a longer block arrives.
        /// </summary>
        StateVarsBlock SoloSafeDataSV = new StateVarsBlock(new byte[] { Convert.ToByte(0) }, false, false);
        #endregion

        #endregion

        #region Constructors
        //*******************************************************************
        // Constructor
        //*******************************************************************
        public SoloSafeObjW(DeviceManager dm) : base(dm)
        {
            // The local copy is what CreateAssignementSetForChannelsSetup later casts to
            // SurfaceDevice.
            MyDeviceManager = dm;
            //fill the map with the statevariables

            // names of channel

            for (int i = 0; i < BaseObject.MaxInputChannels; i++)
            {
                StateVars sv = new StateVarsString("INIT", false, false);
                // Name IDs are Channel1Name plus the 0-based channel index. If MaxInputChannels
                // exceeded 128, these IDs would run into the mode IDs and Add would throw on a
                // duplicate key.
                SvMap.Add((ChannelsSvIds)((ushort)ChannelsSvIds.Channel1Name + i), sv);
                sv.Parent = this;
            }
            // Input channel modes
            for (int i = 0; i < BaseObject.MaxInputChannels / 2; i++)
            {
                // Half as many mode SVs as channels, one per pair, each starting at switch value
                // 0. If MaxInputChannels is 128, this fills IpChannelMode_001_002 to
                // IpChannelMode_127_128, IDs 128 to 191.
                StateVars sv = new StateVarsSwitch(0, false, false);
                SvMap.Add((ChannelsSvIds)((ushort)ChannelsSvIds.IpChannelMode_001_002 + i), sv);
                sv.Parent = this;
            }

            #region add solo safe state variable
            // The map entry is the SoloSafeDataSV field itself, so SoloSafeDataChanged and the map
            // share one instance.
            SvMap.Add(ChannelsSvIds.SoloSafeData, SoloSafeDataSV);
            SoloSafeDataSV.Parent = this;
            #endregion
        }
        #endregion

        #region Solo safe data
        /// <summary>
        /// The solo safe selection is written to the state variable and the subscribers are notified
        /// </summary>
        /// <param name="newData">new byte to be setup</param>
        public void SoloSafeDataChanged(byte[] newData)
        {
            // The SoloSafeData entry is added in the constructor, so the lookup finds it. The
            // whole block is replaced at once rather than patched per channel, and
            // NotifySubscriber then passes the change on.
            StateVars sv;
            // get the SV identifier
            SvMap.TryGetValue(ChannelsSvIds.SoloSafeData, out sv);

            ((StateVarsBlock)sv).Data = newData;
            sv.NotifySubscriber();
        }
        #endregion
        #region Setup

        /// <summary>
        /// Build the map between state variable ID and window object
        /// </summary>
        /// <param name="wnd">setup window</param>
        public void MapSVIdsToWndObjMap(System.Windows.Window wnd)
        {
            // Clearing first lets the method be called again without duplicate-key exceptions.
            // Every SV ID maps to the same window, and each cast throws InvalidCastException
            // unless wnd is a SoloSafeSetupWnd.
            channel_wnd = wnd;
            WindObjMap.Clear();

            // Channel configuration from channel 1 to 128
            for (ushort i = 0; i < BaseObject.MaxInputChannels; i++)
            {
                WindObjMap.Add(ChannelsSvIds.Channel1Name + i, (SoloSafeSetupWnd)wnd);
            }
            for (ushort i = 0; i < BaseObject.MaxInputChannels / 2; i++)
            {
                WindObjMap.Add(ChannelsSvIds.IpChannelMode_001_002 + i, (SoloSafeSetupWnd)wnd);
            }
            WindObjMap.Add(ChannelsSvIds.SoloSafeData, (SoloSafeSetupWnd)wnd);
        }

        /// <summary>
        /// Provide external access to the StateVars.
        /// </summary>
        /// <param name="SvNumber"></param>
        /// <returns></returns>
        public override StateVars getSV(ushort SvNumber)
        {
            // Returns null instead of throwing for any number the constructor did not add.
            StateVars sv;
            SvMap.TryGetValue((ChannelsSvIds)SvNumber, out sv);
            return sv;
        }

        #endregion

        /// <summary>
        /// Create an AssignmentSet subscribing this SOLO Object to all 128 channels.
        /// Make sure to remove this Assignmentset to unsubscribe this object.
        /// </summary>
        /// <returns>New AssignmentSet</returns>
        public AssignmentSet CreateAssignementSetForChannelsSetup(string objname)
        {
            AssChannelSoloChannels = new AssignmentSet(objname, (SurfaceDevice)MyDeviceManager);
            // Channel configuration from channel 1 to 128
            for (ushort i = 0; i < BaseObject.MaxInputChannels; i++)
            {
                // For channel i, the ChannelName SV of the object named SystemInputChannelNames[i]
                // is assigned to local ID Channel1Name + i, which is passed as both of the last
                // two arguments. For example, i = 4 gives local ID 4 for the fifth channel.
                AssChannelSoloChannels.AddAssignment(objname, BaseObject.SystemInputChannelNames[i], (ushort)Galritra.Objects.StateVariablesIds.StateVariableIDs.InputChannelSvIds.ChannelName, (ushort)(ChannelsSvIds.Channel1Name + i), (ushort)(ChannelsSvIds.Channel1Name + i));
            }
            for (ushort i = 0; i < BaseObject.MaxInputChannels / 2; i++)
            {
                // Pair i uses audio rack ID StateVarIDs.IpChannelMode_001_002 + i for local ID
                // IpChannelMode_001_002 + i, so both enums must keep their pair entries in the
                // same order.
                AssChannelSoloChannels.AddAssignment(this.Name, Globals.STR_AudioRackName, (ushort)((ushort)StateVarIDs.IpChannelMode_001_002 + i), (ushort)(ChannelsSvIds.IpChannelMode_001_002 + i), (ushort)(ChannelsSvIds.IpChannelMode_001_002 + i));
            }
            AssChannelSoloChannels.AddAssignment(this.Name, Globals.STR_AudioRackName, (ushort)StateVarIDs.SoloSafeData, (ushort)ChannelsSvIds.SoloSafeData, (ushort)ChannelsSvIds.SoloSafeData);
            AssChannelSoloChannels.ActivateSet();
            return AssChannelSoloChannels;
        }


        /// <summary>
        /// Parse the message and call messageentry-function in SurfaceObject for further processing
        /// </summary>
        public override ushort EntryPointMessage(Message message)
        {
            // Only data messages are handled here; all others go to the base class. The base
            // result is discarded, because this method always returns 0.
            try
            {
                if (message.MessageType == Message.eMsgType.DataMsg)
                {
                    // Retrieve the SV identifier and find the SV in the svMap.
                    ushort SvID = message.SvParamID;
                    StateVars sv;
                    // An unknown SvParamID leaves sv null, and it is still passed to
                    // DecodeMessage. Any exception from here on lands in the catch block and is
                    // logged with this object's name.
                    SvMap.TryGetValue((ChannelsSvIds)SvID, out sv);
                    //decode message and update data in state variables
                    DecodeMessage(message, sv);
                    // find the setup window connected to this object
                    object ch;
                    // A missing window entry leaves ch null, the cast yields null, and the redraw
                    // is skipped.
                    WindObjMap.TryGetValue((ChannelsSvIds)SvID, out ch);
                    Window chWnd = (Window)ch;
                    int ObjType = this.ObjType;
                    //update window
                    if (chWnd != null)
                    {
                        // BeginInvoke queues the redraw on the window's own thread without
                        // waiting, since WPF controls may only be touched there.
                        // UpdateSoloSetupControl reads the SV again when it runs, so it shows the
                        // value current at that moment.
                        chWnd.Dispatcher.BeginInvoke(new UpdateSolossSetupStatus(UpdateSoloSetupControl), new object[] { chWnd, ObjType, (ChannelsSvIds)SvID });
                    }
                }
                else
                    base.EntryPointMessage(message);    // standard handling
            }
            catch (Exception ex)
            {
                // Writes two log entries: a fixed text with the object name, then the full
                // exception text.
                Logger.Write(string.Format("Can't find SV in this SoloSafe object {0}", base.Name), ClassSettings.Default.ProcessName);
                Logger.Write(string.Format(ex.ToString()), ClassSettings.Default.ProcessName);
            }
            return 0;
        }


        #region Event handlers

        /// <summary>
        /// Matches the signature of UpdateSoloSetupControl so it can be queued through
        /// Dispatcher.BeginInvoke.
        /// </summary>
        private delegate void UpdateSolossSetupStatus(Window r, int objtype, ChannelsSvIds SvID);

        /*******************************************************************
         *                          UpdateSoloSetupControl
         * This Gets called on the window's dispatcher when a state
         * variable has been updated.
         *******************************************************************/
        private void UpdateSoloSetupControl(Window r, int objtype, ChannelsSvIds SvID)
        {
            StateVars sv;
            SvMap.TryGetValue(SvID, out sv);
            //
            if ((ushort)SvID <= (ushort)ChannelsSvIds.Channel128Name)       //128 names here
            {
                // Name IDs are 0-based while control names start at 1, so Channel1Name, ID 0,
                // updates the control named Channel1.
                int svnr = ((ushort)SvID);
                StateVarsString cn = (StateVarsString)sv;
                string name = cn.Data;
                ((SoloSafeSetupWnd)r).SetChannelControlName(svnr+1, name); //index -> 1
            }
            // Mode 
            else if ((ushort)SvID >= (ushort)ChannelsSvIds.IpChannelMode_001_002 && (ushort)SvID <= (ushort)ChannelsSvIds.IpChannelMode_129_130)
            {
                // 128 is the value of IpChannelMode_001_002, so subtracting it gives a 0-based
                // pair number. For example, IpChannelMode_003_004 is 129, giving pair 1, so
                // controls 3 and 4 are restyled.
                int svnr = ((ushort)SvID) - 128;
                StateVarsSwitch ch = (StateVarsSwitch)sv;
                int data = ch.Data;
                //setup the mode of the two controls here
                ((SoloSafeSetupWnd)r).SetChannelControlMode( svnr * 2 + 1, svnr * 2 + 2, data);
            }
            else if (SvID == ChannelsSvIds.SoloSafeData)
            {
                // The block is passed on unchanged; UpdateSoloSafe decides whether it is long
                // enough to apply.
                StateVars svb;
                SvMap.TryGetValue(SvID, out svb);
                byte[] data = ((StateVarsBlock)svb).Data;
                ((SoloSafeSetupWnd)r).UpdateSoloSafe(data);
            }

        }
        #endregion

        /// <summary>
        /// Tests for a nonzero remainder rather than a remainder of 1, so negative odd values also
        /// count: -3 % 2 is -1, which gives true.
        /// </summary>
        public static bool IsOdd(int value)
        {
            return value % 2 != 0;
        }
    }
}
