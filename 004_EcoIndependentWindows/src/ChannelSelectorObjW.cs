/*
 * Keeps the state variables behind a channel selector and pushes their changes to a
 * ChannelsSelectorWnd. The constructor fills SvMap with one string variable per input channel name
 * and one switch variable per channel pair. MapSVIdsToWndObjMap binds every id to the window, and
 * CreateAssignementSetForChannelsSetup registers and activates assignments for the same ids.
 * EntryPointMessage decodes each data message into its variable, then queues
 * UpdateChannelSelectorControl on the window's dispatcher to show the new name or pair mode. Until
 * MapSVIdsToWndObjMap has run, decoded values are stored but no window is updated.
 */
namespace EcoIndependentWindows
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Reflection;
    using MelriRa;
    using Galritra.Objects;
    using Galritra.Messages;
    using Galritra;

    using SharedResources;
    using Microsoft.Practices.EnterpriseLibrary.Logging;

    public class ChannelSelectorObjW : SurfaceObject
    {
        #region Fields
        // Fields
        private DeviceManager m_DeviceManager;
        /// <summary>
        /// Set by CreateAssignementSetForChannelsSetup; each call replaces the previous set.
        /// </summary>
        private AssignmentSet AssChannelSelector;

        /// <summary>
        /// Ids 0-127 name single channels, and each id from 128 up covers one channel pair. Channel
        /// n (1-based) uses mode id 128 + (n-1)/2, so channel 5 maps to 128 + 2 = 130,
        /// IpChannelMode_005_006.
        /// </summary>
        public enum ChannelsSvIds: ushort
        {
            Channel1Name = 0,
            Channel2Name = 1,
            Channel3Name = 2,
            Channel4Name = 3,
            Channel5Name = 4,
            Channel6Name = 5,
            Channel7Name = 6,
            Channel8Name = 7,
            Channel9Name = 8,
            Channel10Name = 9,
            Channel11Name = 10,
            Channel12Name = 11,
            Channel13Name = 12,
            Channel14Name = 13,
            Channel15Name = 14,
            Channel16Name = 15,

            Channel17Name = 16,
            Channel18Name = 17,
            Channel19Name = 18,
            Channel20Name = 19,
            Channel21Name = 20,
            Channel22Name = 21,
            Channel23Name = 22,
            Channel24Name = 23,
            Channel25Name = 24,
            Channel26Name = 25,
            Channel27Name = 26,
            Channel28Name = 27,
            Channel29Name = 28,
            Channel30Name = 29,
            Channel31Name = 30,
            Channel32Name = 31,

            Channel33Name = 32,
            Channel34Name = 33,
            Channel35Name = 34,
            Channel36Name = 35,
            Channel37Name = 36,
            Channel38Name = 37,
            Channel39Name = 38,
            Channel40Name = 39,
            Channel41Name = 40,
            Channel42Name = 41,
            Channel43Name = 42,
            Channel44Name = 43,
            Channel45Name = 44,
            Channel46Name = 45,
            Channel47Name = 46,
            Channel48Name = 47,

            Channel49Name = 48,
            Channel50Name = 49,
            Channel51Name = 50,
            Channel52Name = 51,
            Channel53Name = 52,
            Channel54Name = 53,
            Channel55Name = 54,
            Channel56Name = 55,
            Channel57Name = 56,
            Channel58Name = 57,
            Channel59Name = 58,
            Channel60Name = 59,
            Channel61Name = 60,
            Channel62Name = 61,
            Channel63Name = 62,
            Channel64Name = 63,

            Channel65Name = 64,
            Channel66Name = 65,
            Channel67Name = 66,
            Channel68Name = 67,
            Channel69Name = 68,
            Channel70Name = 69,
            Channel71Name = 70,
            Channel72Name = 71,
            Channel73Name = 72,
            Channel74Name = 73,
            Channel75Name = 74,
            Channel76Name = 75,
            Channel77Name = 76,
            Channel78Name = 77,
            Channel79Name = 78,
            Channel80Name = 79,

            Channel81Name = 80,
            Channel82Name = 81,
            Channel83Name = 82,
            Channel84Name = 83,
            Channel85Name = 84,
            Channel86Name = 85,
            Channel87Name = 86,
            Channel88Name = 87,
            Channel89Name = 88,
            Channel90Name = 89,
            Channel91Name = 90,
            Channel92Name = 91,
            Channel93Name = 92,
            Channel94Name = 93,
            Channel95Name = 94,
            Channel96Name = 95,

            Channel97Name = 96,
            Channel98Name = 97,
            Channel99Name = 98,
            Channel100Name = 99,
            Channel101Name = 100,
            Channel102Name = 101,
            Channel103Name = 102,
            Channel104Name = 103,
            Channel105Name = 104,
            Channel106Name = 105,
            Channel107Name = 106,
            Channel108Name = 107,
            Channel109Name = 108,
            Channel110Name = 109,
            Channel111Name = 110,
            Channel112Name = 111,

            Channel113Name = 112,
            Channel114Name = 113,
            Channel115Name = 114,
            Channel116Name = 115,
            Channel117Name = 116,
            Channel118Name = 117,
            Channel119Name = 118,
            Channel120Name = 119,
            Channel121Name = 120,
            Channel122Name = 121,
            Channel123Name = 122,
            Channel124Name = 123,
            Channel125Name = 124,
            Channel126Name = 125,
            Channel127Name = 126,
            Channel128Name = 127,

            IpChannelMode_001_002 = 128,
            IpChannelMode_003_004 = 129,
            IpChannelMode_005_006 = 130,
            IpChannelMode_007_008 = 131,
            IpChannelMode_009_010 = 132,
            IpChannelMode_011_012 = 133,
            IpChannelMode_013_014 = 134,
            IpChannelMode_015_016 = 135,
            IpChannelMode_017_018 = 136,
            IpChannelMode_019_020 = 137,
            IpChannelMode_021_022 = 138,
            IpChannelMode_023_024 = 139,
            IpChannelMode_025_026 = 140,
            IpChannelMode_027_028 = 141,
            IpChannelMode_029_030 = 142,
            IpChannelMode_031_032 = 143,
            IpChannelMode_033_034 = 144,
            IpChannelMode_035_036 = 145,
            IpChannelMode_037_038 = 146,
            IpChannelMode_039_040 = 147,
            IpChannelMode_041_042 = 148,
            IpChannelMode_043_044 = 149,
            IpChannelMode_045_046 = 150,
            IpChannelMode_047_048 = 151,
            IpChannelMode_049_050 = 152,
            IpChannelMode_051_052 = 153,
            IpChannelMode_053_054 = 154,
            IpChannelMode_055_056 = 155,
            IpChannelMode_057_058 = 156,
            IpChannelMode_059_060 = 157,
            IpChannelMode_061_062 = 158,
            IpChannelMode_063_064 = 159,
            IpChannelMode_065_066 = 160,
            IpChannelMode_067_068 = 161,
            IpChannelMode_069_070 = 162,
            IpChannelMode_071_072 = 163,
            IpChannelMode_073_074 = 164,
            IpChannelMode_075_076 = 165,
            IpChannelMode_077_078 = 166,
            IpChannelMode_079_080 = 167,
            IpChannelMode_081_082 = 168,
            IpChannelMode_083_084 = 169,
            IpChannelMode_085_086 = 170,
            IpChannelMode_087_088 = 171,
            IpChannelMode_089_090 = 172,
            IpChannelMode_091_092 = 173,
            IpChannelMode_093_094 = 174,
            IpChannelMode_095_096 = 175,
            IpChannelMode_097_098 = 176,
            IpChannelMode_099_100 = 177,
            IpChannelMode_101_102 = 178,
            IpChannelMode_103_104 = 179,
            IpChannelMode_105_106 = 180,
            IpChannelMode_107_108 = 181,
            IpChannelMode_109_110 = 182,
            IpChannelMode_111_112 = 183,
            IpChannelMode_113_114 = 184,
            IpChannelMode_115_116 = 185,
            IpChannelMode_117_118 = 186,
            IpChannelMode_119_120 = 187,
            IpChannelMode_121_122 = 188,
            IpChannelMode_123_124 = 189,
            IpChannelMode_125_126 = 190,
            IpChannelMode_127_128 = 191,
            IpChannelMode_129_130 = 192,
        }
        #endregion

        #region Properties
        public DeviceManager MyDeviceManager
        {
            get
            {
                return this.m_DeviceManager;
            }
            set
            {
                this.m_DeviceManager = value;
            }
        }

        /// <summary>
        /// Id-to-variable table, filled once in the constructor and read by getSV,
        /// EntryPointMessage and UpdateChannelSelectorControl.
        /// </summary>
        public Dictionary<ChannelsSvIds, StateVars> SvMap = new Dictionary<ChannelsSvIds, StateVars>();
        /// <summary>
        /// Empty until MapSVIdsToWndObjMap runs, so EntryPointMessage finds no window and makes no
        /// UI update before then.
        /// </summary>
        public Dictionary<ChannelsSvIds, Object> WindObjMap = new Dictionary<ChannelsSvIds, Object>();
        /// <summary>
        /// Last window passed to MapSVIdsToWndObjMap.
        /// </summary>
        public Window channel_wnd;

        #endregion
        #region Stases
        private StateVarsBlock ChannelSelectorSV = new StateVarsBlock(new byte[] { Convert.ToByte(0) }, false, false);
        #endregion

        /// <summary>
        /// Builds every state variable up front, so message handling only looks them up and never
        /// creates them.
        /// </summary>
        public ChannelSelectorObjW(DeviceManager dm)
   : base(dm)
        {
            MyDeviceManager = dm;

            // The name id is Channel1Name (0) plus the index, so index 5 becomes Channel6Name.
            // MaxInputChannels must not exceed 128: a higher count would reach into the mode ids,
            // and Dictionary.Add would throw on the duplicate key.
            for (int index = 0; index < BaseObject.MaxInputChannels; index++)
            {
                // "INIT" is what the window shows for a channel until a name message arrives.
                StateVarsString name = new StateVarsString("INIT", false, false);
                ushort val = (ushort)((ushort)ChannelsSvIds.Channel1Name + (ushort)index);
                SvMap.Add((ChannelsSvIds)val, name);
                // Parent links the variable back to this object.
                name.Parent = this;
            }
            // One switch per pair, so MaxInputChannels / 2 switches with ids counted up from 128.
            // Each starts at 0, which SetChannelControlMode draws as mono.
            for (int index = 0; index < BaseObject.MaxInputChannels / 2; index++)
            {
                StateVarsSwitch sim = new StateVarsSwitch((byte)0, false, false);
                ushort val = (ushort)((ushort)ChannelsSvIds.IpChannelMode_001_002 + (ushort)index);
                SvMap.Add((ChannelsSvIds)val, sim);
                sim.Parent = this;
            }
        }
        /// <summary>
        /// Clears the map and binds again, so calling this with a new window takes the place of the
        /// old one rather than adding to it.
        /// </summary>
        public void MapSVIdsToWndObjMap(Window wnd)
        {
            this.channel_wnd = wnd;
            this.WindObjMap.Clear();  // clear map

            for (ushort index = 0; index < BaseObject.MaxInputChannels; index++)
            {
                // The cast throws InvalidCastException if wnd is not a ChannelsSelectorWnd,
                // because UpdateChannelSelectorControl relies on that type's setter methods.
                WindObjMap.Add((ChannelsSvIds)((ushort)ChannelsSvIds.Channel1Name + index), (ChannelsSelectorWnd)wnd);
            }
            for (ushort index = 0; index < BaseObject.MaxInputChannels / 2; index++)
            {
                // Uses the same pair ids as the constructor's mode loop, so every switch in SvMap
                // has a window here.
                WindObjMap.Add((ChannelsSvIds)((ushort)ChannelsSvIds.IpChannelMode_001_002 + index), (ChannelsSelectorWnd)wnd);
            }
        }

        /// <summary>
        /// Gives null for an id with no entry, since TryGetValue sets the out value to its default
        /// when the key is missing.
        /// </summary>
        public override StateVars getSV(ushort SvNumber)
        {
            StateVars val = null;
            SvMap.TryGetValue((ChannelsSvIds)SvNumber, out val);
            return val;
        }

        /// <summary>
        /// Registers one assignment per state variable, using the same ids the constructor put into
        /// SvMap. The device manager must be a SurfaceDevice, or the cast throws.
        /// </summary>
        public AssignmentSet CreateAssignementSetForChannelsSetup(string objname)
        {
            SurfaceDevice surDm = (SurfaceDevice)this.MyDeviceManager;
            this.AssChannelSelector = new AssignmentSet(objname, surDm);
            // Name assignments: channel index i uses objname, SystemInputChannelNames[i],
            // parameter 0 and id i for both id arguments.
            for (ushort index = 0; index < BaseObject.MaxInputChannels; index++)
            {
                this.AssChannelSelector.AddAssignment(objname, BaseObject.SystemInputChannelNames[index], 00, (ushort)(0 + index), (ushort)(0 + index), Constants.constEmptyConnectionAssignment, Message.eEventMode.RightOnMasterDeviceRight);
            }
            // Mode assignments run under base.Name and the audio rack name. Their parameter
            // numbers start at 413 and their ids at 128, so pair index 2 uses parameter 415 and id
            // 130 (IpChannelMode_005_006).
            for (ushort index = 0; index < BaseObject.MaxInputChannels / 2; index++)
            {
                this.AssChannelSelector.AddAssignment(base.Name, Galritra.Globals.STR_AudioRackName, (ushort)(413 + index), (ushort)(128 + index), (ushort)(128 + index), Constants.constEmptyConnectionAssignment, Message.eEventMode.RightOnMasterDeviceRight);
            }

            // The set is activated before it is returned, so the caller gets a set that is already
            // active.
            AssChannelSelector.ActivateSet();

            return AssChannelSelector;
        }
        #region Message Handling
        /*================================================================================
        Handle Message
        ================================================================================*/
        public override ushort EntryPointMessage(Message message)
        {
            // Returns 0 on every path. Any exception, including the one thrown for an unknown id,
            // is caught and logged below.
            try
            {

                if (message.MessageType == Message.eMsgType.DataMsg)
                {
                    ushort SvNum = message.SvParamID;
                    StateVars sv;
                    // Only ids created in the constructor are found. Any other id leaves sv null
                    // and leads to the throw below.
                    this.SvMap.TryGetValue((ChannelsSvIds)SvNum, out sv);
                    if (sv == null)
                        throw new Exception(string.Format("Cannot find SV for SVid: {0}", SvNum));

                    // Decoding comes before the dispatch so the UI callback reads the new value
                    // from SvMap.
                    this.DecodeMessage(message, sv);

                    object window;
                    this.WindObjMap.TryGetValue((ChannelsSvIds)SvNum, out window);
                    // If no window is mapped, window stays null and so does this cast, and the
                    // update below is skipped.
                    Window wnd = (Window)window;

                    int ObjType = this.ObjType;
                    if (wnd != null)
                    {
                        // BeginInvoke returns at once and runs the update later on the window's UI
                        // thread. The callback reads SvMap when it runs, so it may show a value
                        // written by a later message.
                        wnd.Dispatcher.BeginInvoke(new UpdateChannelSelectorStatus(UpdateChannelSelectorControl), wnd, ObjType, (ChannelsSvIds)SvNum);
                    }
                }
                else
                {
                    // Other message types go to the base class, and its return value is not passed
                    // on.
                    base.EntryPointMessage(message);
                }
                return 0;
            }
            catch (Exception ex)
            {
                // Logs the method name, the line the exception came from and its full text, then
                // falls through to return 0.
                Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.", MethodBase.GetCurrentMethod().Name,
                 ExceptionHelper.GetExceptionLine(ex), ex.ToString()));
            }
            return 0;
        }

        /// <summary>
        /// Signature that matches UpdateChannelSelectorControl, used to marshal the call through
        /// the dispatcher.
        /// </summary>
        delegate void UpdateChannelSelectorStatus(Window r, int objtype, ChannelsSvIds SvID);
        /// <summary>
        /// Runs on the UI thread and turns a state variable id back into channel numbers for the
        /// window. Ids outside both ranges do nothing.
        /// </summary>
        private void UpdateChannelSelectorControl(Window r, int objtype, ChannelsSvIds SvID)
        {
            int index;
            // Name ids are one per channel, so the window index is id + 1: id 0 updates button
            // "Channel1".
            if ((ushort)SvID <= (ushort)ChannelsSvIds.Channel128Name)
            {
                StateVars sv;
                this.SvMap.TryGetValue(SvID, out sv);
                index = (ushort)SvID;
                StateVarsString l_sv = (StateVarsString)sv;
                string name = l_sv.Data;
                ((ChannelsSelectorWnd)r).SetChannelControlName(((ushort)index + 1), name);
            }
            else if (((ushort)SvID >= (ushort)ChannelsSvIds.IpChannelMode_001_002) && ((ushort)SvID <= (ushort)ChannelsSvIds.IpChannelMode_129_130))
            {
                StateVars sv;
                this.SvMap.TryGetValue(SvID, out sv);
                // A pair index becomes its two 1-based channels. Id 130 gives index 2, which gives
                // channels 2*2+1 = 5 and 2*2+2 = 6.
                index = (ushort)SvID - (ushort)ChannelsSvIds.IpChannelMode_001_002;
                StateVarsSwitch l_sv2 = (StateVarsSwitch)sv;
                // The switch value is passed as the raw mode, and SetChannelControlMode decides
                // how to draw it.
                int mode = l_sv2.Data;
                ((ChannelsSelectorWnd)r).SetChannelControlMode((index * 2 + 1), (index * 2 + 2), mode);
            }
        }

        #endregion
    }
}
