/*
 * Holds the state behind a channel setup window as state variables in SvMap, keyed by
 * ChannelsSvIds: a name string per input channel, a mode switch per channel pair, a default and a
 * custom channel-order block, a strip-index block, and a few switches and strings.
 * CreateAssignementSetForChannelsSetup binds these variables to remote parameters, and
 * MapSVIdsToWndObjMap records which window to refresh for each id. Incoming data messages enter
 * through EntryPointMessage, which decodes each one into the matching variable and queues
 * UpdateChannelsSetupControl on the window's dispatcher. The reordering methods edit the first
 * MaxInputChannels bytes of the custom layer through the shared ChannelNumbers list, write the
 * whole array back and call NotifySubscriber.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Galritra;
using Galritra.Objects;
using Galritra.Messages;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using MelriRa.Properties;
using SharedResources;
using SharedUserControls;
using System.Windows;

namespace EcoIndependentWindows
{
    public class ChannelsSetupObjIW : SurfaceObject
    {

        //-------------------------------------
        // Interface with the Galritra Framework
        //-------------------------------------

        #region ChannelsSetupObjIW

        // Device manager of object:
        private DeviceManager m_DeviceManager;

        //Add assignment set for Channels Setup to DeviceManager
        private AssignmentSet AssChannelIpChannels;

        //-------------------------------------
        //Lists of SVs with their numbers
        //-------------------------------------

        public enum ChannelsSvIds : ushort                      //It's subtracted by 1 to match the Console naming
        {
            /// <summary>
            /// SetChannelName, GetChannelName and the constructor reach these ids by adding a
            /// zero-based index to Channel1Name, and UpdateChannelsSetupControl adds one back when
            /// it passes the id to the window.
            /// </summary>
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

            /// <summary>
            /// Each mode id covers two adjacent channels. The id minus 128 is the pair index p,
            /// which UpdateChannelsSetupControl turns into one-based channels 2p+1 and 2p+2: id 130
            /// gives p = 2 and channels 5 and 6. SetChannelMode takes p directly.
            /// </summary>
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

            /// <summary>
            /// SetDefaultorCustom writes CustomLayerSwitch, while the window's Default and Custom
            /// buttons follow CustomLayerSwitchStatus in UpdateChannelsSetupControl.
            /// CustomLayerSwitch gets no entry in WindObjMap.
            /// </summary>
            CustomLayerSwitch = 193,
            InputChannelDefaultLayer = 194,
            InputChannelCustomLayer = 195,
            CurrentStripIndex = 196,
            CustomLayerSwitchStatus = 197,

            //Project Location
            ProjectLocation = 198,

            //Custom Layer Screen offsets
            CustomLayerLeftOffsett = 199,
            CustomLayerRightOffsett = 200,

            // The names the window reads these under.
            SV_CS_MULTI_CHANNEL_INDEX = CurrentStripIndex,
            SV_CS_CHANNEL_NAME_STORAGE_PATH = ProjectLocation
        }

        private StateVarsString strCH1Name = new StateVarsString("chan 1", false, false);
        private StateVarsString strCH2Name = new StateVarsString("chan 2", false, false);
        /// <summary>
        /// Working list that each reordering method reloads from one half of the custom layer,
        /// edits, and copies back into the array it stores.
        /// </summary>
        private List<byte> ChannelNumbers = new List<byte>();

        /// <summary>
        /// Every state variable of the object, keyed by id. getSV and EntryPointMessage resolve
        /// incoming parameter numbers here, so an id without an entry resolves to null.
        /// </summary>
        public Dictionary<ChannelsSvIds, StateVars> SvMap = new Dictionary<ChannelsSvIds, StateVars>();

        /// <summary>
        /// The one-byte array is a placeholder; the constructor replaces it with a 2 ×
        /// MaxInputChannels array before the block is registered.
        /// </summary>
        private StateVarsBlock InputChannelDefaultLayer = new StateVarsBlock(new byte[1], false, false);

        private StateVarsBlock InputChannelCustomLayer = new StateVarsBlock(new byte[1], false, false);

        /// <summary>
        /// Maps each id to the window to refresh after a message for that id. MapSVIdsToWndObjMap
        /// fills it, and while an id has no entry its messages refresh no window.
        /// </summary>
        public Dictionary<ChannelsSvIds, object> WindObjMap = new Dictionary<ChannelsSvIds, object>();

        public Window channel_wnd;

        // Constructor
        public ChannelsSetupObjIW(DeviceManager dm) : base(dm)
        {
            MyDeviceManager = dm;

            // One name variable per input channel, starting as "INIT", at ids 0 to
            // MaxInputChannels − 1.
            for (int i = 0; i < MaxInputChannels; i++)
            {
                StateVarsString newSV = new StateVarsString("INIT", false, false);
                SvMap.Add((ChannelsSvIds)((ushort)ChannelsSvIds.Channel1Name + i), newSV);
                newSV.Parent = this;
            }


            // One mode switch per channel pair, starting at 0. Integer division means an odd
            // MaxInputChannels leaves the last channel without a pair.
            for (int i = 0; i < MaxInputChannels / 2; i++)
            {
                StateVarsSwitch newSV1 = new StateVarsSwitch(0, false, false);
                SvMap.Add((ChannelsSvIds)((ushort)ChannelsSvIds.IpChannelMode_001_002 + i), newSV1);
                newSV1.Parent = this;
            }

            StateVarsSwitch newSV2 = new StateVarsSwitch(0, false, false);
            SvMap.Add(ChannelsSvIds.CustomLayerSwitch, newSV2);
            newSV2.Parent = this;

            StateVarsSwitch newSV3 = new StateVarsSwitch(0, false, false);
            SvMap.Add(ChannelsSvIds.CustomLayerSwitchStatus, newSV3);
            newSV3.Parent = this;


            StateVarsString newSV4 = new StateVarsString("", false, false);
            SvMap.Add(ChannelsSvIds.ProjectLocation, newSV4);
            newSV4.Parent = this;

            //Custom Layer screen viewport switches
            StateVarsSwitch newSV5 = new StateVarsSwitch(0, false, false);
            StateVarsSwitch newSV6 = new StateVarsSwitch(0, false, false);
            SvMap.Add(ChannelsSvIds.CustomLayerLeftOffsett, newSV5);
            SvMap.Add(ChannelsSvIds.CustomLayerRightOffsett, newSV6);
            newSV4.Parent = this;

            // Fill both layers with the channels in their default order
            byte[] num = new byte[MaxInputChannels * 2];
            byte[] num1 = new byte[MaxInputChannels * 2];

            // Both layers hold the channel sequence twice, because count wraps to 0 on reaching
            // MaxInputChannels: with four channels each array reads 0,1,2,3,0,1,2,3. The
            // reordering methods edit the first half, and DeleteChannelsCustomLayer uses the
            // second half to find slots.
            byte count = 0;
            for (int i = 0; i < num.Length; i++)
            {
                num[i] = count;
                num1[i] = count++;
                if (count == MaxInputChannels)
                    count = 0;
            }

            // The two layers get separate arrays, so they start with equal content without sharing
            // one buffer.
            InputChannelDefaultLayer.Data = num;
            InputChannelCustomLayer.Data = num1;

            SvMap.Add(ChannelsSvIds.InputChannelDefaultLayer, InputChannelDefaultLayer);
            InputChannelDefaultLayer.Parent = this;

            SvMap.Add(ChannelsSvIds.InputChannelCustomLayer, InputChannelCustomLayer);
            InputChannelCustomLayer.Parent = this;

            // Eight bytes, one per screen index. The reordering methods add the byte for their
            // ScreenIndex to a screen-relative position to get a position in the layer.
            StateVarsBlock newSV7 = new StateVarsBlock(new byte[8], false, false);
            SvMap.Add(ChannelsSvIds.CurrentStripIndex, newSV7);
            newSV7.Parent = this;

            // Starts as the full default array, with both halves, not just the first
            // MaxInputChannels entries.
            ChannelNumbers = InputChannelDefaultLayer.Data.ToList();
        }

        /// <summary>
        /// Binds each state variable to a remote parameter with read_dir_WR access and event mode
        /// NONE, passing the variable's id twice in each call. It then activates the set, keeps it
        /// in AssChannelIpChannels and returns it.
        /// </summary>
        public AssignmentSet CreateAssignementSetForChannelsSetup(string objname)
        {
            AssChannelIpChannels = new AssignmentSet(objname, MyDeviceManager);

            //Channel Names
            for (ushort wIndex = 0; wIndex < MaxInputChannels; wIndex++)
            {
                // Names are bound under objname, one per channel, each to the
                // SystemInputChannelNames entry at the same index with 0 as the third argument.
                // Everything below is bound under this.Name to Globals.STR_AudioRackName.
                AssChannelIpChannels.AddAssignment(objname, SystemInputChannelNames[wIndex], 0, (ushort)((ushort)ChannelsSvIds.Channel1Name + wIndex), (ushort)((ushort)ChannelsSvIds.Channel1Name + wIndex), Message.eConnectionControlCodes.read_dir_WR, Message.eEventMode.NONE);
            }

            //IP Channel Attributes
            for (ushort wIndex = 0; wIndex < MaxInputChannels / 2; wIndex++)
            {
                // The third argument counts up from 413 with the pair index, so pair 001_002 uses
                // 413 and pair 003_004 uses 414.
                AssChannelIpChannels.AddAssignment(this.Name, Globals.STR_AudioRackName, (ushort)(413 + wIndex), (ushort)((ushort)ChannelsSvIds.IpChannelMode_001_002 + wIndex), (ushort)((ushort)ChannelsSvIds.IpChannelMode_001_002 + wIndex), Message.eConnectionControlCodes.read_dir_WR, Message.eEventMode.NONE);
            }

            // The remaining variables each use a fixed number in that position: 600 to 604 for the
            // layers, switches and strip index, 515 for the project location, and 651 and 652 for
            // the offsets.
            AssChannelIpChannels.AddAssignment(this.Name, Globals.STR_AudioRackName, 602, (ushort)ChannelsSvIds.CustomLayerSwitch, (ushort)ChannelsSvIds.CustomLayerSwitch, Message.eConnectionControlCodes.read_dir_WR, Message.eEventMode.NONE);

            AssChannelIpChannels.AddAssignment(this.Name, Globals.STR_AudioRackName, 603, (ushort)ChannelsSvIds.CustomLayerSwitchStatus, (ushort)ChannelsSvIds.CustomLayerSwitchStatus, Message.eConnectionControlCodes.read_dir_WR, Message.eEventMode.NONE);

            AssChannelIpChannels.AddAssignment(this.Name, Globals.STR_AudioRackName, 601, (ushort)ChannelsSvIds.InputChannelCustomLayer, (ushort)ChannelsSvIds.InputChannelCustomLayer, Message.eConnectionControlCodes.read_dir_WR, Message.eEventMode.NONE);

            AssChannelIpChannels.AddAssignment(this.Name, Globals.STR_AudioRackName, 600, (ushort)ChannelsSvIds.InputChannelDefaultLayer, (ushort)ChannelsSvIds.InputChannelDefaultLayer, Message.eConnectionControlCodes.read_dir_WR, Message.eEventMode.NONE);

            AssChannelIpChannels.AddAssignment(this.Name, Globals.STR_AudioRackName, 604, (ushort)ChannelsSvIds.CurrentStripIndex, (ushort)ChannelsSvIds.CurrentStripIndex, Message.eConnectionControlCodes.read_dir_WR, Message.eEventMode.NONE);

            AssChannelIpChannels.AddAssignment(this.Name, Globals.STR_AudioRackName, 515, (ushort)ChannelsSvIds.ProjectLocation, (ushort)ChannelsSvIds.ProjectLocation, Message.eConnectionControlCodes.read_dir_WR, Message.eEventMode.NONE);

            AssChannelIpChannels.AddAssignment(this.Name, Globals.STR_AudioRackName, 651, (ushort)ChannelsSvIds.CustomLayerLeftOffsett, (ushort)ChannelsSvIds.CustomLayerLeftOffsett, Message.eConnectionControlCodes.read_dir_WR, Message.eEventMode.NONE);

            AssChannelIpChannels.AddAssignment(this.Name, Globals.STR_AudioRackName, 652, (ushort)ChannelsSvIds.CustomLayerRightOffsett, (ushort)ChannelsSvIds.CustomLayerRightOffsett, Message.eConnectionControlCodes.read_dir_WR, Message.eEventMode.NONE);

            AssChannelIpChannels.ActivateSet();
            return AssChannelIpChannels;
        }

        /// <summary>
        /// Points every id the window shows at wnd and keeps wnd in channel_wnd. Incoming messages
        /// can only refresh the window after this has run.
        /// </summary>
        public void MapSVIdsToWndObjMap(Window wnd)
        {
            channel_wnd = wnd;
            // Clearing first lets the method run again for a new window, since Dictionary.Add
            // throws on a key that already exists.
            WindObjMap.Clear();

            for (ushort wIndex = 0; wIndex < MaxInputChannels; wIndex++)
            {
                // The cast throws InvalidCastException unless wnd is a ChannelsSetupWndIW, so no
                // other window type gets entries.
                WindObjMap.Add((ChannelsSvIds)((ushort)ChannelsSvIds.Channel1Name + wIndex), (ChannelsSetupWndIW)wnd);
            }

            for (ushort wIndex = 0; wIndex < MaxInputChannels / 2; wIndex++)
            {
                WindObjMap.Add((ChannelsSvIds)((ushort)ChannelsSvIds.IpChannelMode_001_002 + wIndex), (ChannelsSetupWndIW)wnd);
            }

            // CustomLayerSwitch is left out, so messages for it update the variable but not the
            // window.
            WindObjMap.Add((ChannelsSvIds)ChannelsSvIds.CustomLayerSwitchStatus, (ChannelsSetupWndIW)wnd);

            WindObjMap.Add(ChannelsSvIds.InputChannelCustomLayer, (ChannelsSetupWndIW)wnd);

            WindObjMap.Add(ChannelsSvIds.InputChannelDefaultLayer, (ChannelsSetupWndIW)wnd);

            WindObjMap.Add(ChannelsSvIds.CurrentStripIndex, (ChannelsSetupWndIW)wnd);

            WindObjMap.Add(ChannelsSvIds.ProjectLocation, (ChannelsSetupWndIW)wnd);

            WindObjMap.Add(ChannelsSvIds.CustomLayerLeftOffsett, (ChannelsSetupWndIW)wnd);

            WindObjMap.Add(ChannelsSvIds.CustomLayerRightOffsett, (ChannelsSetupWndIW)wnd);

        }

        /// <summary>
        /// A negative odd value gives remainder −1, which also counts as odd.
        /// </summary>
        public static bool IsOdd(int value)
        {
            return value % 2 != 0;
        }

        /// <summary>
        /// channelindex is zero-based. If it matches no name id, the lookup leaves newSV null and
        /// the Data assignment throws. There is no check for an unchanged name, so every call
        /// notifies.
        /// </summary>
        public void SetChannelName(int channelindex, string channelname)
        {

            StateVars newSV = null;


            // Adding an integer to an enum value yields the member with the summed underlying
            // value, so index 2 resolves to Channel3Name.
            SvMap.TryGetValue(ChannelsSvIds.Channel1Name + (ushort)channelindex, out newSV);
            StateVarsString sv = (StateVarsString)newSV;
            sv.Data = channelname;
            newSV.NotifySubscriber();


        }

        /// <summary>
        /// Uses the same zero-based lookup as SetChannelName. The index has to hit a name id, or
        /// the cast or the Data read throws.
        /// </summary>
        public string GetChannelName(int channelindex)
        {
            string channelname = null;

            StateVars newSV = null;
            SvMap.TryGetValue(ChannelsSvIds.Channel1Name + (ushort)channelindex, out newSV);
            StateVarsString sv = (StateVarsString)newSV;
            channelname = sv.Data;


            return channelname;
        }

        /// <summary>
        /// channelindex here is the pair index, not a channel: 0 selects IpChannelMode_001_002 and
        /// 1 selects IpChannelMode_003_004. An index with no entry is ignored.
        /// </summary>
        public void SetChannelMode(int channelindex, int channelmode)
        {
            StateVars newSV = null;
            SvMap.TryGetValue(ChannelsSvIds.IpChannelMode_001_002 + (ushort)channelindex, out newSV);

            if (newSV != null)
            {
                StateVarsSwitch sv = (StateVarsSwitch)newSV;
                // Notifies only when the stored byte changes, so repeating the current mode causes
                // no NotifySubscriber call.
                if (sv.Data != (byte)channelmode)
                {
                    sv.Data = (byte)channelmode;
                    newSV.NotifySubscriber();
                }
            }
        }

        /// <summary>
        /// Writes 1 for true and 0 for false into CustomLayerSwitch, and notifies on every call
        /// even when the value is unchanged.
        /// </summary>
        public void SetDefaultorCustom(bool On)
        {
            StateVars newSV = null;
            SvMap.TryGetValue(ChannelsSvIds.CustomLayerSwitch, out newSV);

            if (newSV != null)
            {
                StateVarsSwitch sv = (StateVarsSwitch)newSV;
                sv.Data = Convert.ToByte(On);
                newSV.NotifySubscriber();
            }
        }

        /// <summary>
        /// Restores the custom layer to the default order. If CustomLayerSwitch currently reads 1,
        /// it is written and notified again through SetDefaultorCustom; a switch at 0 is left
        /// alone.
        /// </summary>
        public void ResetCustomLayer()
        {
            StateVars newSV = null;
            StateVars SwitchSV = null;
            StateVars DefaultLayerSV = null;
            SvMap.TryGetValue(ChannelsSvIds.CustomLayerSwitch, out SwitchSV);
            SvMap.TryGetValue(ChannelsSvIds.InputChannelCustomLayer, out newSV);
            SvMap.TryGetValue(ChannelsSvIds.InputChannelDefaultLayer, out DefaultLayerSV);

            if (newSV != null)
            {
                StateVarsBlock sv = (StateVarsBlock)newSV;

                // The custom block receives the default block's Data value, and ChannelNumbers is
                // reset to the full default array, both halves.
                sv.Data = ((StateVarsBlock)DefaultLayerSV).Data;
                newSV.NotifySubscriber();
                ChannelNumbers = ((StateVarsBlock)DefaultLayerSV).Data.ToList();

                if (((StateVarsSwitch)SwitchSV).Data == Convert.ToByte(true))
                {
                    this.SetDefaultorCustom(true);
                }
            }
        }

        //Used when a Mono Channel is moved over a Stereo Link or only one side of it.
        public void UpdateInsertCustomLayer(int position, List<ChannelControl> channel, ChannelControl[] FullList, int ScreenIndex)
        {
            // Moves the dragged controls in channel to a drop point in the first half of the
            // custom layer and shifts the channels in between. position arrives relative to the
            // screen, FullList is indexed by layer position, and each control's Tag minus one is
            // the channel number searched in the order. A control whose ModeLeft is Stereo_Link
            // also carries the next channel. The second half of the array is set aside and put
            // back unchanged.
            StateVars customlayerSV = null;
            StateVars CurrentstripindexSV = null;
            SvMap.TryGetValue(ChannelsSvIds.InputChannelCustomLayer, out customlayerSV);
            SvMap.TryGetValue(ChannelsSvIds.CurrentStripIndex, out CurrentstripindexSV);


            StateVarsBlock sv = (StateVarsBlock)customlayerSV;
            List<byte> customarray = sv.Data.ToList();

            //Make sure the position is relative to the strip.
            position += ((StateVarsBlock)CurrentstripindexSV).Data[ScreenIndex];

            // ChannelNumbers takes the first half, and customarray keeps only the second half,
            // which goes back behind the edited order at the end.
            ChannelNumbers = customarray.GetRange(0, MaxInputChannels);
            customarray.RemoveRange(0, MaxInputChannels);

            bool movingOntoStero = false;
            int temppos = position;
            // The loop bound is read on each pass, so each position++ widens the scan by one
            // control. A Stereo_Link control before the drop point whose name number is odd adds
            // one slot, because such a control stands for two entries in ChannelNumbers. If that
            // control is itself being dragged, movingOntoStero records it, and the extra slot is
            // taken back after the mono check.
            for (int i = 0; i < position; i++)
            {

                if (FullList[i].ModeLeft == (int)ChannelAttributes.Stereo_Link)
                {
                    String Name = FullList[i].Name;
                    // The first seven characters of the control name are dropped and the rest is
                    // read as an integer. Convert.ToInt32 throws FormatException if the rest is
                    // not a number.
                    Name = Name.Remove(0, 7);
                    int index = Convert.ToInt32(Name);

                    if (IsOdd(index))
                    {
                        if (!channel.Exists(x => x == FullList[i]))
                            position++;
                        else
                        {
                            movingOntoStero = true;
                            position++;
                        }
                    }

                }

                // Caps the drop point at MaxInputChannels while the scan widens.
                if (position > MaxInputChannels)
                {
                    position = MaxInputChannels;

                }
            }


            // A drop point beyond the last slot leaves the layer unchanged and notifies nothing.
            if (position > MaxInputChannels)
                return;

            // Position 0 has no control to its left. Otherwise, when that control is an
            // odd-numbered mono channel in a width control or width balance mode, the drop point
            // moves one further so the insert lands after its neighbour. If the dragged set holds
            // a linked control, the move is skipped only when that pair already sits before the
            // mono channel in the order and the drag is not onto a stereo control.
            if (position != 0)
                if (FullList[position - 1].ModeLeft == (int)ChannelAttributes.Mono_Width_Control || FullList[position - 1].ModeLeft == (int)ChannelAttributes.Mono_Width_Balance)
                {

                    String Name = FullList[position - 1].Name;
                    Name = Name.Remove(0, 7);
                    int index = Convert.ToInt32(Name);

                    if (IsOdd(index))
                    {
                        if (!channel.Exists(x => x.ModeLeft == (int)ChannelAttributes.Stereo_Link))
                            position++;
                        else
                        {
                            ChannelControl temp = channel.Find(x => x.ModeLeft == (int)ChannelAttributes.Stereo_Link);
                            int tempint = Convert.ToInt32(temp.Tag);
                            tempint--;
                            int tempindex = ChannelNumbers.IndexOf((byte)tempint);
                            int currentchanindex = ChannelNumbers.IndexOf((byte)index);
                            if (!(tempindex < currentchanindex))
                                position++;
                            else if (movingOntoStero)
                            {
                                if (tempindex < currentchanindex)
                                    position++;
                            }

                        }

                    }
                }



            if (movingOntoStero)
                position--;

            // Each dragged channel that sits before the drop point moves the drop point left by
            // one, because removing it below shifts later entries down. For example, with order
            // 0,1,2,3,4,5, strip offset 0, and Tag 2 (channel 1) dropped at 4 with no linked or
            // width-mode controls involved, channel 1 is at index 1, so position becomes 3. The
            // removal gives 0,2,3,4,5 and the insert gives 0,2,3,1,4,5.
            for (int i = 0; i < channel.Count; i++)
            {
                int tempint = Convert.ToInt32(channel[i].Tag);
                tempint--;
                int tempindex = ChannelNumbers.IndexOf((byte)tempint);

                if (tempindex < position)
                    position--;
            }


            // Each dragged channel is removed, and for a linked control the next channel as well.
            // List.Remove drops only the first match.
            for (int i = 0; i < channel.Count; i++)
            {
                int channelindex = Convert.ToInt32(channel[i].Tag);
                channelindex -= 1;


                if (ChannelNumbers.Exists(x => x == (byte)channelindex))
                {
                    int index = ChannelNumbers.IndexOf((byte)channelindex);
                    ChannelNumbers.Remove((byte)channelindex);

                    if (channel[i].ModeLeft == (int)ChannelAttributes.Stereo_Link)
                        ChannelNumbers.Remove((byte)(channelindex + 1));
                }
            }


            // Entries go back in at the drop point in drag order. position advances one per
            // control and one more for a linked partner, and the code switches to Add once
            // position passes the end of the list.
            for (int i = 0; i < channel.Count; i++)
            {

                int linkedtag = Convert.ToInt32(channel[i].Tag);
                linkedtag -= 1;

                if (position < ChannelNumbers.Count)
                {
                    ChannelNumbers.Insert(position, (byte)linkedtag);

                    if (channel[i].ModeLeft == (int)ChannelAttributes.Stereo_Link)
                    {
                        ChannelNumbers.Insert(position + 1, (byte)(linkedtag + 1));
                        position++;
                    }
                }
                else
                {
                    ChannelNumbers.Add((byte)linkedtag);

                    if (channel[i].ModeLeft == (int)ChannelAttributes.Stereo_Link)
                    {
                        ChannelNumbers.Add((byte)(linkedtag + 1));
                    }
                }
                position++;
            }



            //Insert the ChannelNumbers in the saved array and update the state
            customarray.InsertRange(0, ChannelNumbers);
            // The edited first half goes in front of the saved second half, the array is stored,
            // and subscribers are notified once.
            sv.Data = customarray.ToArray();
            customlayerSV.NotifySubscriber();
        }

        /// <summary>
        /// Places the dragged controls at the drop point by swapping rather than inserting, then
        /// pulls split stereo partners back together. Positions and Tags follow the same rules as
        /// in UpdateInsertCustomLayer, but customarray keeps both halves until the write-back.
        /// </summary>
        public void UpdateReplaceCustom(int position, List<ChannelControl> channel, ChannelControl[] FullList, int ScreenIndex)
        {
            StateVars customlayerSV = null;
            StateVars CurrentstripindexSV = null;
            SvMap.TryGetValue(ChannelsSvIds.InputChannelCustomLayer, out customlayerSV);
            SvMap.TryGetValue(ChannelsSvIds.CurrentStripIndex, out CurrentstripindexSV);


            StateVarsBlock sv = (StateVarsBlock)customlayerSV;
            List<byte> customarray = sv.Data.ToList();

            //Make sure the position is relative to the strip.
            position += ((StateVarsBlock)CurrentstripindexSV).Data[ScreenIndex];


            ChannelNumbers = customarray.GetRange(0, MaxInputChannels);


            //            CHANGING THE CHANNEL NUMBERS ARRAY
            //_________________________________________________________________

            bool movingOntoStero = false;
            bool camefromstereo = false;

            List<ChannelControl> lmono = new List<ChannelControl>();
            int channeldiff = 0;
            int temppos = position;
            // This scan matches the insert case: odd-numbered linked controls before the drop
            // point add one slot. channeldiff counts how many of them are being dragged and sets
            // movingOntoStero.
            for (int i = 0; i < position; i++)
            {

                if (FullList[i].ModeLeft == (int)ChannelAttributes.Stereo_Link)
                {
                    String Name = FullList[i].Name;
                    Name = Name.Remove(0, 7);
                    int index = Convert.ToInt32(Name);

                    if (IsOdd(index))
                    {
                        if (!channel.Exists(x => x == FullList[i]))
                            position++;
                        else
                        {
                            movingOntoStero = true;
                            position++;
                            channeldiff++;
                        }
                    }

                }

                if (position > MaxInputChannels)
                {
                    position = MaxInputChannels;

                }
            }

            // The swap needs a real slot at the drop point, so a position equal to
            // MaxInputChannels also returns without changes.
            if (!(position < MaxInputChannels))
                return;

            // Shifts the drop point left so the replaced run ends at the last slot. With
            // MaxInputChannels 64, position 62, four dragged controls and channeldiff 0, the run
            // would end at 66. The overflow of 2 moves the start to 60, covering slots 60 to 63.
            int temppostochange = position + channel.Count - channeldiff;
            if (temppostochange > MaxInputChannels)
            {
                temppostochange -= MaxInputChannels;
                position -= temppostochange;
            }


            foreach (ChannelControl temp in channel)
            {
                int tempint = Convert.ToInt32(temp.Tag);
                tempint--;
                int tempindex = ChannelNumbers.IndexOf((byte)tempint);

                // A linked control with an odd channel number is moved, not swapped: it is taken
                // out and reinserted at the drop point, which shifts the entries between. When
                // movingOntoStero is set, the drop point first steps back one. Every other control
                // swaps places with whatever channel is at the drop point.
                if ((temp.ModeLeft == (int)ChannelAttributes.Stereo_Link) && (IsOdd(tempint)))
                {
                    if (movingOntoStero)
                        position--;

                    ChannelNumbers.RemoveAt(tempindex);
                    ChannelNumbers.Insert(position, (byte)tempint);
                }
                else
                {
                    ChannelNumbers[tempindex] = ChannelNumbers[position];
                    ChannelNumbers[position] = (byte)tempint;
                }


                // If the control shown at the drop point is in a mono width mode, it is remembered
                // in lmono, because it may have been separated from its partner.
                if (FullList[position].ModeLeft == (int)ChannelAttributes.Mono_Width_Control || FullList[position].ModeLeft == (int)ChannelAttributes.Mono_Width_Balance)
                {
                    lmono.Add(FullList[position]);
                    camefromstereo = true;
                }
                position++;
            }

            // The edited order replaces the first half and is notified before any partner is
            // pulled back, since MoveForStereos rereads the stored array.
            customarray.RemoveRange(0, MaxInputChannels);
            customarray.InsertRange(0, ChannelNumbers);
            sv.Data = customarray.ToArray();
            customlayerSV.NotifySubscriber();


            //Check if we left a channel from a stereo link
            if (camefromstereo)
            {
                //Channel count of the channels left from a stereo link.
                int otherchancount = lmono.Count;

                int leftchan;
                int rightchan;
                // Each remembered mono control yields its pair in zero-based channel numbers. Tag
                // 4 gives 3, which is odd, so the pair is 2 and 3; Tag 3 gives 2, so the pair is
                // again 2 and 3. The partner's entry is removed from lmono, so a pair triggers
                // only one MoveForStereos call.
                for (int i = 0; i < lmono.Count; i++)
                {
                    int linkedtag = Convert.ToInt32(lmono[i].Tag);

                    if (IsOdd(linkedtag - 1))
                    {
                        rightchan = linkedtag - 1;
                        leftchan = linkedtag - 2;

                        // Equals compares the Tag object with a string, so the partner is found
                        // only when Tags hold strings.
                        if (lmono.Exists(x => Equals(x.Tag, (linkedtag - 1).ToString())))
                        {
                            lmono.Remove(lmono.Find(x => Equals(x.Tag, (linkedtag - 1).ToString())));
                        }
                    }
                    else
                    {
                        leftchan = linkedtag - 1;
                        rightchan = linkedtag;

                        if (lmono.Exists(x => Equals(x.Tag, (linkedtag + 1).ToString())))
                        {
                            lmono.Remove(lmono.Find(x => Equals(x.Tag, (linkedtag + 1).ToString())));
                        }
                    }

                    //If they remained together, a stereo slider must be moved next to it.
                    MoveForStereos(leftchan, rightchan);
                }

            }
        }

        /// <summary>
        /// Rewrites slots in the first half of the custom layer for each control, then switches to
        /// the custom layer. The second half serves as a lookup: the index where the control's
        /// channel (Tag minus one) sits there picks the first-half slot that receives the control's
        /// ChannelNumber.
        /// </summary>
        public void DeleteChannelsCustomLayer(List<ChannelControl> channel)
        {
            StateVars customlayerSV = null;
            SvMap.TryGetValue(ChannelsSvIds.InputChannelCustomLayer, out customlayerSV);

            StateVarsBlock sv = (StateVarsBlock)customlayerSV;
            List<byte> customarray = sv.Data.ToList();

            ChannelNumbers = customarray.GetRange(MaxInputChannels, MaxInputChannels);

            foreach (ChannelControl temp in channel)
            {
                int tempint = Convert.ToInt32(temp.Tag);
                tempint--;

                int tempindex = ChannelNumbers.IndexOf((byte)tempint);
                customarray[tempindex] = (temp.ChannelNumber);

                if (temp.ModeLeft == (int)ChannelAttributes.Stereo_Link)
                {
                    int tempindex1 = ChannelNumbers.IndexOf((byte)(tempint + 1));

                    byte tempint1 = ChannelNumbers[tempindex1];
                    // A linked control also writes its partner's slot. The slot gets 0xff when
                    // ChannelNumber is 0xff, and otherwise the partner's channel number taken from
                    // the second half.
                    if (temp.ChannelNumber == 0xff)
                        tempint1 = 0xff;

                    customarray[tempindex1] = (tempint1);
                }
            }
            // The second half is removed and appended again from ChannelNumbers, which this method
            // only reads, so it comes back as it was.
            customarray.RemoveRange(MaxInputChannels, MaxInputChannels);
            customarray.AddRange(ChannelNumbers);
            sv.Data = customarray.ToArray();
            customlayerSV.NotifySubscriber();

            // Ends by writing 1 to CustomLayerSwitch and notifying it.
            SetDefaultorCustom(true);
        }

        //Used to move a mono slider to the right of his stereo partner
        public void MoveForStereos(int left, int right)
        {
            // left and right are zero-based channel numbers. The method moves right to the slot
            // after left in the first half of the custom layer, writes the array back, notifies,
            // and writes 1 to CustomLayerSwitch. When the two are already adjacent, it returns
            // before any write.
            StateVars customlayerSV = null;
            SvMap.TryGetValue(ChannelsSvIds.InputChannelCustomLayer, out customlayerSV);

            StateVarsBlock sv = (StateVarsBlock)customlayerSV;
            List<byte> customarray = sv.Data.ToList();

            ChannelNumbers = customarray.GetRange(0, MaxInputChannels);
            int leftchannelindex = ChannelNumbers.IndexOf((byte)left);
            int rightchannelindex = ChannelNumbers.IndexOf((byte)right);

            // When left is in the last slot there is no room after it, so right is moved to the
            // end instead. If right came first, removing it shifts left down by one, and appending
            // puts right directly after left.
            if (!(leftchannelindex + 1 < MaxInputChannels))
            {
                customarray.RemoveRange(0, MaxInputChannels);

                ChannelNumbers.Remove((byte)right);
                ChannelNumbers.Add((byte)right);

                customarray.InsertRange(0, ChannelNumbers);
                sv.Data = customarray.ToArray();
                customlayerSV.NotifySubscriber();

                SetDefaultorCustom(true);
                return;
            }

            if (ChannelNumbers[leftchannelindex + 1] == (byte)right)
            {
                return;
            }

            byte originalchanneltomove = customarray.ElementAt((byte)rightchannelindex);

            ChannelNumbers.Remove((byte)right);

            // left is looked up again because removing right shifts it down when right stood
            // before it. With order 1,2,0,3 and pair 0 and 1, removal leaves 2,0,3, left is found
            // at 1, and the insert gives 2,0,1,3.
            leftchannelindex = ChannelNumbers.IndexOf((byte)left);
            ChannelNumbers.Insert(leftchannelindex + 1, (byte)right);

            customarray.RemoveRange(0, MaxInputChannels);
            customarray.InsertRange(0, ChannelNumbers);

            sv.Data = customarray.ToArray();
            customlayerSV.NotifySubscriber();

            SetDefaultorCustom(true);

        }

        /// <summary>
        /// Replaces the whole custom layer, both halves, with the caller's list as given, with no
        /// length check, and notifies.
        /// </summary>
        public void UpdateCustomLayer(List<byte> customarray)
        {
            StateVars customlayerSV = null;
            SvMap.TryGetValue(ChannelsSvIds.InputChannelCustomLayer, out customlayerSV);

            StateVarsBlock sv = (StateVarsBlock)customlayerSV;
            sv.Data = customarray.ToArray();
            customlayerSV.NotifySubscriber();

        }

        public DeviceManager MyDeviceManager
        {
            get
            {
                return m_DeviceManager;
            }
            set
            {
                // Set our device manager
                m_DeviceManager = value;
            }
        }

        /// <summary>
        /// Casts the number to an id and returns its variable, or null when SvMap has no entry,
        /// since TryGetValue sets the out value to its default.
        /// </summary>
        public override StateVars getSV(ushort SvNumber)
        {
            StateVars newSV = null;
            SvMap.TryGetValue((ChannelsSvIds)SvNumber, out newSV);

            return newSV;
        }

        /// <summary>
        /// A data message is decoded into the variable for its parameter id, and then the window
        /// mapped to that id is refreshed on its own dispatcher thread, as WPF requires for control
        /// access. Other message types go to the base class. Any exception is logged and swallowed,
        /// and 0 is returned after both paths.
        /// </summary>
        public override ushort EntryPointMessage(Message message)
        {
            try
            {
                if (message.MessageType == Message.eMsgType.DataMsg)
                {
                    ushort SvEnum = message.SvParamID;

                    StateVars newSV = null;

                    SvMap.TryGetValue((ChannelsSvIds)SvEnum, out newSV);




                    // newSV is null for an id with no entry and is passed to DecodeMessage as it
                    // is.
                    this.DecodeMessage(message, newSV);

                    object windobj = null;
                    WindObjMap.TryGetValue((ChannelsSvIds)SvEnum, out windobj);
                    Window wind = (Window)windobj;

                    int objtype = ObjType;
                    // BeginInvoke queues the update and returns at once, so the window reads the
                    // variable later, not at decode time.
                    if (wind != null)
                        wind.Dispatcher.BeginInvoke(new UpdateChannelsSetupStatus(this.UpdateChannelsSetupControl), wind, objtype, (ChannelsSvIds)SvEnum);

                }
                else
                {
                    base.EntryPointMessage(message);
                }
            }
            catch (Exception ex)
            {
                // The first entry carries the object name, and the second the full exception text.
                Logger.Write(String.Format("Can't find SV in this ChannelsSetup object {0}", Name), ClassSettings.Default.ProcessName);
                Logger.Write(string.Format(ex.ToString()), ClassSettings.Default.ProcessName);
            }

            return 0;
        }

        /// <summary>
        /// The signature matches UpdateChannelsSetupControl so that method can be queued through
        /// Dispatcher.BeginInvoke.
        /// </summary>
        private delegate void UpdateChannelsSetupStatus(Window r, int objtype, ChannelsSvIds SvID);

        /// <summary>
        /// Runs on the window's thread and pushes one variable's value into the ChannelsSetupWndIW.
        /// Each branch checks one id or id range, and ids with no branch, such as ProjectLocation,
        /// leave the window untouched. r must be a ChannelsSetupWndIW or the casts throw.
        /// </summary>
        private void UpdateChannelsSetupControl(Window r, int objtype, ChannelsSvIds SvID)
        {
            StateVars currentSV = null;

            if (SvID <= ChannelsSvIds.Channel128Name)
            {
                this.SvMap.TryGetValue(SvID, out currentSV);

                // The id is the zero-based channel, so the window gets index + 1: id 0 updates
                // channel 1.
                int index = (ushort)SvID;

                StateVarsString sv = (StateVarsString)currentSV;
                string svdata = ((StateVarsString)currentSV).Data;
                ((ChannelsSetupWndIW)r).SetChannelControlName(index + 1, svdata);

            }

            if (SvID >= ChannelsSvIds.IpChannelMode_001_002 && SvID <= ChannelsSvIds.IpChannelMode_129_130)
            {
                StateVars sNewSV = null;
                SvMap.TryGetValue(SvID, out sNewSV);

                // The pair index becomes one-based channels. IpChannelMode_005_006 (id 130) gives
                // 2, so the window gets channels 5 and 6 and MoveForStereos gets zero-based 4 and
                // 5.
                int intermindex = (ushort)SvID - (ushort)ChannelsSvIds.IpChannelMode_001_002;
                StateVarsSwitch sv = (StateVarsSwitch)sNewSV;
                int svdata = sv.Data;

                ((ChannelsSetupWndIW)r).SetChannelControlMode((intermindex * 2) + 1, (intermindex * 2) + 2, svdata);

                // A nonzero mode has the window run CheckStereoOff on the pair, then pulls the
                // right channel beside the left in the custom layer. MoveForStereos may notify the
                // layer and write CustomLayerSwitch from this UI thread.
                if (svdata > 0)
                {
                    ((ChannelsSetupWndIW)r).CheckStereoOff(intermindex * 2 + 1, (intermindex * 2) + 2);
                    MoveForStereos((intermindex * 2), (intermindex * 2) + 1);
                }

            }

            if (SvID == ChannelsSvIds.CustomLayerSwitchStatus)
            {
                StateVars newSV = null;
                SvMap.TryGetValue(ChannelsSvIds.CustomLayerSwitchStatus, out newSV);

                if (newSV != null)
                {
                    StateVarsSwitch sv = (StateVarsSwitch)newSV;


                    // Status 0 selects the Default button and any other value the Custom button.
                    // Each button is set only when it is not already checked.
                    if (sv.Data == 0)
                    {
                        if (((ChannelsSetupWndIW)r).DefaultButton.IsChecked != true)
                        {
                            ((ChannelsSetupWndIW)r).DefaultButton.IsChecked = true;
                        }
                    }
                    else
                    {
                        if (((ChannelsSetupWndIW)r).CustomButton.IsChecked != true)
                        {
                            ((ChannelsSetupWndIW)r).CustomButton.IsChecked = true;
                        }
                    }
                }
            }

            // The window gets the whole custom array, both halves, as a list.
            if (SvID == ChannelsSvIds.InputChannelCustomLayer)
            {
                StateVars newSV = null;
                SvMap.TryGetValue(ChannelsSvIds.InputChannelCustomLayer, out newSV);

                StateVarsBlock sv = (StateVarsBlock)newSV;

                List<byte> customarray = sv.Data.ToList();

                if (newSV != null)
                {
                    ((ChannelsSetupWndIW)r).SetViewCustom(customarray);
                }
            }

            // The eight strip bytes are handed to LayerOutOfBoundsCheck with null as the second
            // argument.
            if (SvID == ChannelsSvIds.CurrentStripIndex)
            {
                StateVars newSV = null;
                SvMap.TryGetValue(ChannelsSvIds.CurrentStripIndex, out newSV);

                if (newSV != null)
                {
                    ((ChannelsSetupWndIW)r).LayerOutOfBoundsCheck(((StateVarsBlock)newSV).Data, null);
                }
            }

            // The left and right offset switches are copied straight into the window's
            // LeftScreenOffsettforCustom and RightScreenOffsettforCustom.
            if (SvID == ChannelsSvIds.CustomLayerLeftOffsett)
            {
                StateVars newSV = null;
                SvMap.TryGetValue(ChannelsSvIds.CustomLayerLeftOffsett, out newSV);

                if (newSV != null)
                {
                    ((ChannelsSetupWndIW)r).LeftScreenOffsettforCustom = ((StateVarsSwitch)newSV).Data;
                }
            }

            if (SvID == ChannelsSvIds.CustomLayerRightOffsett)
            {
                StateVars newSV = null;
                SvMap.TryGetValue(ChannelsSvIds.CustomLayerRightOffsett, out newSV);

                if (newSV != null)
                {
                    ((ChannelsSetupWndIW)r).RightScreenOffsettforCustom = ((StateVarsSwitch)newSV).Data;
                }
            }
        }
        #endregion ChannelsSetupObjIW
    }
}
