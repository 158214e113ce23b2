/*
 * Keeps the state behind a set of VCA strips and pushes each change onto those strips. The
 * constructor registers every state variable under an AssignVCASvIds key in SvMap.
 * CreateAssignementSetForVCADisplayObj links those local ids to state variables on the audio rack,
 * the VCA controllers and the input channels, and EnableVcaWindow and DisableVcaWindow switch that
 * link on and off. Data messages reach EntryPointMessage, which decodes into the matching state
 * variable and then refreshes either the one strip found in WindObjMap or every strip in
 * DisplayedVCAStrips. Channel names are resolved together with their pair's mode, so a stereo pair
 * shows one name with .L and .R suffixes.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Diagnostics;
using MelriRa.Properties;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Galritra;
using Galritra.Messages;
using Etype_MainSurface;

using MelriRa.GUIControls;

namespace Galritra.Objects
{
    /// <summary>
    /// Surface object for the VCA display; it owns the state variables and the assignment set,
    /// while the VCAstrip controls only receive values pushed from here on their own dispatchers.
    /// </summary>
    public class VCADisplayObj : SurfaceObject
    {
        #region declarations
        /// <summary>
        /// The numeric values are the local state variable ids and drive every range check and
        /// offset below: blocks 0-15, setup names 16-31, channel names 32-159, pair modes 160-224,
        /// colour mode 225. Inserting or reordering members shifts all of these and breaks the
        /// arithmetic in CreateAssignementSetForVCADisplayObj, MapSVIdsToWndObjMap and the update
        /// methods.
        /// </summary>
        public enum AssignVCASvIds : ushort
        {
            Vca1Block,
            Vca2Block,
            Vca3Block,
            Vca4Block,
            Vca5Block,
            Vca6Block,
            Vca7Block,
            Vca8Block,
            Vca9Block,
            Vca10Block,
            Vca11Block,
            Vca12Block,
            Vca13Block,
            Vca14Block,
            Vca15Block,
            Vca16Block,
            VcaSetupNameSv1,
            VcaSetupNameSv2,
            VcaSetupNameSv3,
            VcaSetupNameSv4,
            VcaSetupNameSv5,
            VcaSetupNameSv6,
            VcaSetupNameSv7,
            VcaSetupNameSv8,
            VcaSetupNameSv9,
            VcaSetupNameSv10,
            VcaSetupNameSv11,
            VcaSetupNameSv12,
            VcaSetupNameSv13,
            VcaSetupNameSv14,
            VcaSetupNameSv15,
            VcaSetupNameSv16,
            ChannelNameSv1,
            ChannelNameSv2,
            ChannelNameSv3,
            ChannelNameSv4,
            ChannelNameSv5,
            ChannelNameSv6,
            ChannelNameSv7,
            ChannelNameSv8,
            ChannelNameSv9,
            ChannelNameSv10,
            ChannelNameSv11,
            ChannelNameSv12,
            ChannelNameSv13,
            ChannelNameSv14,
            ChannelNameSv15,
            ChannelNameSv16,
            ChannelNameSv17,
            ChannelNameSv18,
            ChannelNameSv19,
            ChannelNameSv20,
            ChannelNameSv21,
            ChannelNameSv22,
            ChannelNameSv23,
            ChannelNameSv24,
            ChannelNameSv25,
            ChannelNameSv26,
            ChannelNameSv27,
            ChannelNameSv28,
            ChannelNameSv29,
            ChannelNameSv30,
            ChannelNameSv31,
            ChannelNameSv32,
            ChannelNameSv33,
            ChannelNameSv34,
            ChannelNameSv35,
            ChannelNameSv36,
            ChannelNameSv37,
            ChannelNameSv38,
            ChannelNameSv39,
            ChannelNameSv40,
            ChannelNameSv41,
            ChannelNameSv42,
            ChannelNameSv43,
            ChannelNameSv44,
            ChannelNameSv45,
            ChannelNameSv46,
            ChannelNameSv47,
            ChannelNameSv48,
            ChannelNameSv49,
            ChannelNameSv50,
            ChannelNameSv51,
            ChannelNameSv52,
            ChannelNameSv53,
            ChannelNameSv54,
            ChannelNameSv55,
            ChannelNameSv56,
            ChannelNameSv57,
            ChannelNameSv58,
            ChannelNameSv59,
            ChannelNameSv60,
            ChannelNameSv61,
            ChannelNameSv62,
            ChannelNameSv63,
            ChannelNameSv64,
            ChannelNameSv65,
            ChannelNameSv66,
            ChannelNameSv67,
            ChannelNameSv68,
            ChannelNameSv69,
            ChannelNameSv70,
            ChannelNameSv71,
            ChannelNameSv72,
            ChannelNameSv73,
            ChannelNameSv74,
            ChannelNameSv75,
            ChannelNameSv76,
            ChannelNameSv77,
            ChannelNameSv78,
            ChannelNameSv79,
            ChannelNameSv80,
            ChannelNameSv81,
            ChannelNameSv82,
            ChannelNameSv83,
            ChannelNameSv84,
            ChannelNameSv85,
            ChannelNameSv86,
            ChannelNameSv87,
            ChannelNameSv88,
            ChannelNameSv89,
            ChannelNameSv90,
            ChannelNameSv91,
            ChannelNameSv92,
            ChannelNameSv93,
            ChannelNameSv94,
            ChannelNameSv95,
            ChannelNameSv96,
            ChannelNameSv97,
            ChannelNameSv98,
            ChannelNameSv99,
            ChannelNameSv100,
            ChannelNameSv101,
            ChannelNameSv102,
            ChannelNameSv103,
            ChannelNameSv104,
            ChannelNameSv105,
            ChannelNameSv106,
            ChannelNameSv107,
            ChannelNameSv108,
            ChannelNameSv109,
            ChannelNameSv110,
            ChannelNameSv111,
            ChannelNameSv112,
            ChannelNameSv113,
            ChannelNameSv114,
            ChannelNameSv115,
            ChannelNameSv116,
            ChannelNameSv117,
            ChannelNameSv118,
            ChannelNameSv119,
            ChannelNameSv120,
            ChannelNameSv121,
            ChannelNameSv122,
            ChannelNameSv123,
            ChannelNameSv124,
            ChannelNameSv125,
            ChannelNameSv126,
            ChannelNameSv127,
            ChannelNameSv128,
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
            VCAColourMode
        }

        /// <summary>
        /// Stays null until CreateAssignementSetForVCADisplayObj runs; EnableVcaWindow and
        /// DisableVcaWindow do nothing while it is null.
        /// </summary>
        private AssignmentSet AssVCA;

        /// <summary>
        /// After construction this holds one entry for every AssignVCASvIds member, which is 226 in
        /// all; getSV and EntryPointMessage look up state variables only through it.
        /// </summary>
        public Dictionary<AssignVCASvIds, StateVars> SvMap = new Dictionary<AssignVCASvIds, StateVars>();
        /// <summary>
        /// Filled only by MapSVIdsToWndObjMap with the ids that belong to exactly one strip; values
        /// are cast to UserControl in EntryPointMessage and to VCAstrip in the update code.
        /// </summary>
        public Dictionary<AssignVCASvIds, Object> WindObjMap = new Dictionary<AssignVCASvIds, Object>();
        public Window vcadisplay_wnd;
        /// <summary>
        /// The position in this list decides which VCA block and setup name a strip receives in
        /// MapSVIdsToWndObjMap, and the whole list receives broadcast updates and meter data.
        /// </summary>
        public List<VCAstrip> DisplayedVCAStrips = new List<VCAstrip>();
        /// <summary>
        /// Kept so the assignment set built later can be tied to the same device manager the base
        /// class received.
        /// </summary>
        private DeviceManager MyDeviceManager;

        /// <summary>
        /// Each block starts as a one-byte array holding 255 until a message replaces it; its Data
        /// is passed unchanged to the strip as ChannelToVCA_Value and to UpdateVCAStatus.
        /// </summary>
        private StateVarsBlock Vca1Block = new StateVarsBlock(new Byte[] { Convert.ToByte(255) }, false, false);
        private StateVarsBlock Vca2Block = new StateVarsBlock(new Byte[] { Convert.ToByte(255) }, false, false);
        private StateVarsBlock Vca3Block = new StateVarsBlock(new Byte[] { Convert.ToByte(255) }, false, false);
        private StateVarsBlock Vca4Block = new StateVarsBlock(new Byte[] { Convert.ToByte(255) }, false, false);
        private StateVarsBlock Vca5Block = new StateVarsBlock(new Byte[] { Convert.ToByte(255) }, false, false);
        private StateVarsBlock Vca6Block = new StateVarsBlock(new Byte[] { Convert.ToByte(255) }, false, false);
        private StateVarsBlock Vca7Block = new StateVarsBlock(new Byte[] { Convert.ToByte(255) }, false, false);
        private StateVarsBlock Vca8Block = new StateVarsBlock(new Byte[] { Convert.ToByte(255) }, false, false);
        private StateVarsBlock Vca9Block = new StateVarsBlock(new Byte[] { Convert.ToByte(255) }, false, false);
        private StateVarsBlock Vca10Block = new StateVarsBlock(new Byte[] { Convert.ToByte(255) }, false, false);
        private StateVarsBlock Vca11Block = new StateVarsBlock(new Byte[] { Convert.ToByte(255) }, false, false);
        private StateVarsBlock Vca12Block = new StateVarsBlock(new Byte[] { Convert.ToByte(255) }, false, false);
        private StateVarsBlock Vca13Block = new StateVarsBlock(new Byte[] { Convert.ToByte(255) }, false, false);
        private StateVarsBlock Vca14Block = new StateVarsBlock(new Byte[] { Convert.ToByte(255) }, false, false);
        private StateVarsBlock Vca15Block = new StateVarsBlock(new Byte[] { Convert.ToByte(255) }, false, false);
        private StateVarsBlock Vca16Block = new StateVarsBlock(new Byte[] { Convert.ToByte(255) }, false, false);

        /// <summary>
        /// Setup names start empty, so a strip's VCA name stays blank until its controller reports
        /// one.
        /// </summary>
        private StateVarsString VcaSetupNameSv1 = new StateVarsString("", false, false);
        private StateVarsString VcaSetupNameSv2 = new StateVarsString("", false, false);
        private StateVarsString VcaSetupNameSv3 = new StateVarsString("", false, false);
        private StateVarsString VcaSetupNameSv4 = new StateVarsString("", false, false);
        private StateVarsString VcaSetupNameSv5 = new StateVarsString("", false, false);
        private StateVarsString VcaSetupNameSv6 = new StateVarsString("", false, false);
        private StateVarsString VcaSetupNameSv7 = new StateVarsString("", false, false);
        private StateVarsString VcaSetupNameSv8 = new StateVarsString("", false, false);
        private StateVarsString VcaSetupNameSv9 = new StateVarsString("", false, false);
        private StateVarsString VcaSetupNameSv10 = new StateVarsString("", false, false);
        private StateVarsString VcaSetupNameSv11 = new StateVarsString("", false, false);
        private StateVarsString VcaSetupNameSv12 = new StateVarsString("", false, false);
        private StateVarsString VcaSetupNameSv13 = new StateVarsString("", false, false);
        private StateVarsString VcaSetupNameSv14 = new StateVarsString("", false, false);
        private StateVarsString VcaSetupNameSv15 = new StateVarsString("", false, false);
        private StateVarsString VcaSetupNameSv16 = new StateVarsString("", false, false);

        /// <summary>
        /// Channel names start as "*", so before any name arrives a stereo pair is shown as "*.L"
        /// and "*.R". The field names differ from the enum names; the constructor pairs
        /// ChannelNName with ChannelNameSvN.
        /// </summary>
        private StateVarsString Channel1Name = new StateVarsString("*", false, false);
        private StateVarsString Channel2Name = new StateVarsString("*", false, false);
        private StateVarsString Channel3Name = new StateVarsString("*", false, false);
        private StateVarsString Channel4Name = new StateVarsString("*", false, false);
        private StateVarsString Channel5Name = new StateVarsString("*", false, false);
        private StateVarsString Channel6Name = new StateVarsString("*", false, false);
        private StateVarsString Channel7Name = new StateVarsString("*", false, false);
        private StateVarsString Channel8Name = new StateVarsString("*", false, false);
        private StateVarsString Channel9Name = new StateVarsString("*", false, false);
        private StateVarsString Channel10Name = new StateVarsString("*", false, false);
        private StateVarsString Channel11Name = new StateVarsString("*", false, false);
        private StateVarsString Channel12Name = new StateVarsString("*", false, false);
        private StateVarsString Channel13Name = new StateVarsString("*", false, false);
        private StateVarsString Channel14Name = new StateVarsString("*", false, false);
        private StateVarsString Channel15Name = new StateVarsString("*", false, false);
        private StateVarsString Channel16Name = new StateVarsString("*", false, false);
        private StateVarsString Channel17Name = new StateVarsString("*", false, false);
        private StateVarsString Channel18Name = new StateVarsString("*", false, false);
        private StateVarsString Channel19Name = new StateVarsString("*", false, false);
        private StateVarsString Channel20Name = new StateVarsString("*", false, false);
        private StateVarsString Channel21Name = new StateVarsString("*", false, false);
        private StateVarsString Channel22Name = new StateVarsString("*", false, false);
        private StateVarsString Channel23Name = new StateVarsString("*", false, false);
        private StateVarsString Channel24Name = new StateVarsString("*", false, false);
        private StateVarsString Channel25Name = new StateVarsString("*", false, false);
        private StateVarsString Channel26Name = new StateVarsString("*", false, false);
        private StateVarsString Channel27Name = new StateVarsString("*", false, false);
        private StateVarsString Channel28Name = new StateVarsString("*", false, false);
        private StateVarsString Channel29Name = new StateVarsString("*", false, false);
        private StateVarsString Channel30Name = new StateVarsString("*", false, false);
        private StateVarsString Channel31Name = new StateVarsString("*", false, false);
        private StateVarsString Channel32Name = new StateVarsString("*", false, false);
        private StateVarsString Channel33Name = new StateVarsString("*", false, false);
        private StateVarsString Channel34Name = new StateVarsString("*", false, false);
        private StateVarsString Channel35Name = new StateVarsString("*", false, false);
        private StateVarsString Channel36Name = new StateVarsString("*", false, false);
        private StateVarsString Channel37Name = new StateVarsString("*", false, false);
        private StateVarsString Channel38Name = new StateVarsString("*", false, false);
        private StateVarsString Channel39Name = new StateVarsString("*", false, false);
        private StateVarsString Channel40Name = new StateVarsString("*", false, false);
        private StateVarsString Channel41Name = new StateVarsString("*", false, false);
        private StateVarsString Channel42Name = new StateVarsString("*", false, false);
        private StateVarsString Channel43Name = new StateVarsString("*", false, false);
        private StateVarsString Channel44Name = new StateVarsString("*", false, false);
        private StateVarsString Channel45Name = new StateVarsString("*", false, false);
        private StateVarsString Channel46Name = new StateVarsString("*", false, false);
        private StateVarsString Channel47Name = new StateVarsString("*", false, false);
        private StateVarsString Channel48Name = new StateVarsString("*", false, false);
        private StateVarsString Channel49Name = new StateVarsString("*", false, false);
        private StateVarsString Channel50Name = new StateVarsString("*", false, false);
        private StateVarsString Channel51Name = new StateVarsString("*", false, false);
        private StateVarsString Channel52Name = new StateVarsString("*", false, false);
        private StateVarsString Channel53Name = new StateVarsString("*", false, false);
        private StateVarsString Channel54Name = new StateVarsString("*", false, false);
        private StateVarsString Channel55Name = new StateVarsString("*", false, false);
        private StateVarsString Channel56Name = new StateVarsString("*", false, false);
        private StateVarsString Channel57Name = new StateVarsString("*", false, false);
        private StateVarsString Channel58Name = new StateVarsString("*", false, false);
        private StateVarsString Channel59Name = new StateVarsString("*", false, false);
        private StateVarsString Channel60Name = new StateVarsString("*", false, false);
        private StateVarsString Channel61Name = new StateVarsString("*", false, false);
        private StateVarsString Channel62Name = new StateVarsString("*", false, false);
        private StateVarsString Channel63Name = new StateVarsString("*", false, false);
        private StateVarsString Channel64Name = new StateVarsString("*", false, false);
        private StateVarsString Channel65Name = new StateVarsString("*", false, false);
        private StateVarsString Channel66Name = new StateVarsString("*", false, false);
        private StateVarsString Channel67Name = new StateVarsString("*", false, false);
        private StateVarsString Channel68Name = new StateVarsString("*", false, false);
        private StateVarsString Channel69Name = new StateVarsString("*", false, false);
        private StateVarsString Channel70Name = new StateVarsString("*", false, false);
        private StateVarsString Channel71Name = new StateVarsString("*", false, false);
        private StateVarsString Channel72Name = new StateVarsString("*", false, false);
        private StateVarsString Channel73Name = new StateVarsString("*", false, false);
        private StateVarsString Channel74Name = new StateVarsString("*", false, false);
        private StateVarsString Channel75Name = new StateVarsString("*", false, false);
        private StateVarsString Channel76Name = new StateVarsString("*", false, false);
        private StateVarsString Channel77Name = new StateVarsString("*", false, false);
        private StateVarsString Channel78Name = new StateVarsString("*", false, false);
        private StateVarsString Channel79Name = new StateVarsString("*", false, false);
        private StateVarsString Channel80Name = new StateVarsString("*", false, false);
        private StateVarsString Channel81Name = new StateVarsString("*", false, false);
        private StateVarsString Channel82Name = new StateVarsString("*", false, false);
        private StateVarsString Channel83Name = new StateVarsString("*", false, false);
        private StateVarsString Channel84Name = new StateVarsString("*", false, false);
        private StateVarsString Channel85Name = new StateVarsString("*", false, false);
        private StateVarsString Channel86Name = new StateVarsString("*", false, false);
        private StateVarsString Channel87Name = new StateVarsString("*", false, false);
        private StateVarsString Channel88Name = new StateVarsString("*", false, false);
        private StateVarsString Channel89Name = new StateVarsString("*", false, false);
        private StateVarsString Channel90Name = new StateVarsString("*", false, false);
        private StateVarsString Channel91Name = new StateVarsString("*", false, false);
        private StateVarsString Channel92Name = new StateVarsString("*", false, false);
        private StateVarsString Channel93Name = new StateVarsString("*", false, false);
        private StateVarsString Channel94Name = new StateVarsString("*", false, false);
        private StateVarsString Channel95Name = new StateVarsString("*", false, false);
        private StateVarsString Channel96Name = new StateVarsString("*", false, false);
        private StateVarsString Channel97Name = new StateVarsString("*", false, false);
        private StateVarsString Channel98Name = new StateVarsString("*", false, false);
        private StateVarsString Channel99Name = new StateVarsString("*", false, false);
        private StateVarsString Channel100Name = new StateVarsString("*", false, false);
        private StateVarsString Channel101Name = new StateVarsString("*", false, false);
        private StateVarsString Channel102Name = new StateVarsString("*", false, false);
        private StateVarsString Channel103Name = new StateVarsString("*", false, false);
        private StateVarsString Channel104Name = new StateVarsString("*", false, false);
        private StateVarsString Channel105Name = new StateVarsString("*", false, false);
        private StateVarsString Channel106Name = new StateVarsString("*", false, false);
        private StateVarsString Channel107Name = new StateVarsString("*", false, false);
        private StateVarsString Channel108Name = new StateVarsString("*", false, false);
        private StateVarsString Channel109Name = new StateVarsString("*", false, false);
        private StateVarsString Channel110Name = new StateVarsString("*", false, false);
        private StateVarsString Channel111Name = new StateVarsString("*", false, false);
        private StateVarsString Channel112Name = new StateVarsString("*", false, false);
        private StateVarsString Channel113Name = new StateVarsString("*", false, false);
        private StateVarsString Channel114Name = new StateVarsString("*", false, false);
        private StateVarsString Channel115Name = new StateVarsString("*", false, false);
        private StateVarsString Channel116Name = new StateVarsString("*", false, false);
        private StateVarsString Channel117Name = new StateVarsString("*", false, false);
        private StateVarsString Channel118Name = new StateVarsString("*", false, false);
        private StateVarsString Channel119Name = new StateVarsString("*", false, false);
        private StateVarsString Channel120Name = new StateVarsString("*", false, false);
        private StateVarsString Channel121Name = new StateVarsString("*", false, false);
        private StateVarsString Channel122Name = new StateVarsString("*", false, false);
        private StateVarsString Channel123Name = new StateVarsString("*", false, false);
        private StateVarsString Channel124Name = new StateVarsString("*", false, false);
        private StateVarsString Channel125Name = new StateVarsString("*", false, false);
        private StateVarsString Channel126Name = new StateVarsString("*", false, false);
        private StateVarsString Channel127Name = new StateVarsString("*", false, false);
        private StateVarsString Channel128Name = new StateVarsString("*", false, false);

        /// <summary>
        /// One switch per channel pair; the update methods treat a pair as stereo only when Data
        /// equals ChannelModeStatusFlags.Channel_Stereo, and any other value, including the
        /// starting 0, takes the mono path.
        /// </summary>
        private StateVarsSwitch IpChannelMode_001_002 = new StateVarsSwitch(0, ReSettableSV, false);
        private StateVarsSwitch IpChannelMode_003_004 = new StateVarsSwitch(0, ReSettableSV, false);
        private StateVarsSwitch IpChannelMode_005_006 = new StateVarsSwitch(0, ReSettableSV, false);
        private StateVarsSwitch IpChannelMode_007_008 = new StateVarsSwitch(0, ReSettableSV, false);
        private StateVarsSwitch IpChannelMode_009_010 = new StateVarsSwitch(0, ReSettableSV, false);
        private StateVarsSwitch IpChannelMode_011_012 = new StateVarsSwitch(0, ReSettableSV, false);
        private StateVarsSwitch IpChannelMode_013_014 = new StateVarsSwitch(0, ReSettableSV, false);
        private StateVarsSwitch IpChannelMode_015_016 = new StateVarsSwitch(0, ReSettableSV, false);
        private StateVarsSwitch IpChannelMode_017_018 = new StateVarsSwitch(0, ReSettableSV, false);
        private StateVarsSwitch IpChannelMode_019_020 = new StateVarsSwitch(0, ReSettableSV, false);
        private StateVarsSwitch IpChannelMode_021_022 = new StateVarsSwitch(0, ReSettableSV, false);
        private StateVarsSwitch IpChannelMode_023_024 = new StateVarsSwitch(0, ReSettableSV, false);
        private StateVarsSwitch IpChannelMode_025_026 = new StateVarsSwitch(0, ReSettableSV, false);
        private StateVarsSwitch IpChannelMode_027_028 = new StateVarsSwitch(0, ReSettableSV, false);
        private StateVarsSwitch IpChannelMode_029_030 = new StateVarsSwitch(0, ReSettableSV, false);
        private StateVarsSwitch IpChannelMode_031_032 = new StateVarsSwitch(0, ReSettableSV, false);
        private StateVarsSwitch IpChannelMode_033_034 = new StateVarsSwitch(0, ReSettableSV, false);
        private StateVarsSwitch IpChannelMode_035_036 = new StateVarsSwitch(0, ReSettableSV, false);
        private StateVarsSwitch IpChannelMode_037_038 = new StateVarsSwitch(0, ReSettableSV, false);
        private StateVarsSwitch IpChannelMode_039_040 = new StateVarsSwitch(0, ReSettableSV, false);
        private StateVarsSwitch IpChannelMode_041_042 = new StateVarsSwitch(0, ReSettableSV, false);
        private StateVarsSwitch IpChannelMode_043_044 = new StateVarsSwitch(0, ReSettableSV, false);
        private StateVarsSwitch IpChannelMode_045_046 = new StateVarsSwitch(0, ReSettableSV, false);
        private StateVarsSwitch IpChannelMode_047_048 = new StateVarsSwitch(0, ReSettableSV, false);
        private StateVarsSwitch IpChannelMode_049_050 = new StateVarsSwitch(0, ReSettableSV, false);
        private StateVarsSwitch IpChannelMode_051_052 = new StateVarsSwitch(0, ReSettableSV, false);
        private StateVarsSwitch IpChannelMode_053_054 = new StateVarsSwitch(0, ReSettableSV, false);
        private StateVarsSwitch IpChannelMode_055_056 = new StateVarsSwitch(0, ReSettableSV, false);
        private StateVarsSwitch IpChannelMode_057_058 = new StateVarsSwitch(0, ReSettableSV, false);
        private StateVarsSwitch IpChannelMode_059_060 = new StateVarsSwitch(0, ReSettableSV, false);
        private StateVarsSwitch IpChannelMode_061_062 = new StateVarsSwitch(0, ReSettableSV, false);
        private StateVarsSwitch IpChannelMode_063_064 = new StateVarsSwitch(0, ReSettableSV, false);
        private StateVarsSwitch IpChannelMode_065_066 = new StateVarsSwitch(0, ReSettableSV, false);
        private StateVarsSwitch IpChannelMode_067_068 = new StateVarsSwitch(0, ReSettableSV, false);
        private StateVarsSwitch IpChannelMode_069_070 = new StateVarsSwitch(0, ReSettableSV, false);
        private StateVarsSwitch IpChannelMode_071_072 = new StateVarsSwitch(0, ReSettableSV, false);
        private StateVarsSwitch IpChannelMode_073_074 = new StateVarsSwitch(0, ReSettableSV, false);
        private StateVarsSwitch IpChannelMode_075_076 = new StateVarsSwitch(0, ReSettableSV, false);
        private StateVarsSwitch IpChannelMode_077_078 = new StateVarsSwitch(0, ReSettableSV, false);
        private StateVarsSwitch IpChannelMode_079_080 = new StateVarsSwitch(0, ReSettableSV, false);
        private StateVarsSwitch IpChannelMode_081_082 = new StateVarsSwitch(0, ReSettableSV, false);
        private StateVarsSwitch IpChannelMode_083_084 = new StateVarsSwitch(0, ReSettableSV, false);
        private StateVarsSwitch IpChannelMode_085_086 = new StateVarsSwitch(0, ReSettableSV, false);
        private StateVarsSwitch IpChannelMode_087_088 = new StateVarsSwitch(0, ReSettableSV, false);
        private StateVarsSwitch IpChannelMode_089_090 = new StateVarsSwitch(0, ReSettableSV, false);
        private StateVarsSwitch IpChannelMode_091_092 = new StateVarsSwitch(0, ReSettableSV, false);
        private StateVarsSwitch IpChannelMode_093_094 = new StateVarsSwitch(0, ReSettableSV, false);
        private StateVarsSwitch IpChannelMode_095_096 = new StateVarsSwitch(0, ReSettableSV, false);
        private StateVarsSwitch IpChannelMode_097_098 = new StateVarsSwitch(0, ReSettableSV, false);
        private StateVarsSwitch IpChannelMode_099_100 = new StateVarsSwitch(0, ReSettableSV, false);
        private StateVarsSwitch IpChannelMode_101_102 = new StateVarsSwitch(0, ReSettableSV, false);
        private StateVarsSwitch IpChannelMode_103_104 = new StateVarsSwitch(0, ReSettableSV, false);
        private StateVarsSwitch IpChannelMode_105_106 = new StateVarsSwitch(0, ReSettableSV, false);
        private StateVarsSwitch IpChannelMode_107_108 = new StateVarsSwitch(0, ReSettableSV, false);
        private StateVarsSwitch IpChannelMode_109_110 = new StateVarsSwitch(0, ReSettableSV, false);
        private StateVarsSwitch IpChannelMode_111_112 = new StateVarsSwitch(0, ReSettableSV, false);
        private StateVarsSwitch IpChannelMode_113_114 = new StateVarsSwitch(0, ReSettableSV, false);
        private StateVarsSwitch IpChannelMode_115_116 = new StateVarsSwitch(0, ReSettableSV, false);
        private StateVarsSwitch IpChannelMode_117_118 = new StateVarsSwitch(0, ReSettableSV, false);
        private StateVarsSwitch IpChannelMode_119_120 = new StateVarsSwitch(0, ReSettableSV, false);
        private StateVarsSwitch IpChannelMode_121_122 = new StateVarsSwitch(0, ReSettableSV, false);
        private StateVarsSwitch IpChannelMode_123_124 = new StateVarsSwitch(0, ReSettableSV, false);
        private StateVarsSwitch IpChannelMode_125_126 = new StateVarsSwitch(0, ReSettableSV, false);
        private StateVarsSwitch IpChannelMode_127_128 = new StateVarsSwitch(0, ReSettableSV, false);
        private StateVarsSwitch IpChannelMode_129_130 = new StateVarsSwitch(0, ReSettableSV, false);

        /// <summary>
        /// Its Data is handed to VCAstrip.VCAColour whenever the colour mode id arrives.
        /// </summary>
        private StateVarsSwitch VCA_ColourMode = new StateVarsSwitch(0, false, false);

        private Byte[] m_Data = new Byte[5];
        #endregion
        /// <summary>
        /// Builds SvMap from the fields below; Dictionary.Add throws on a repeated key, so each
        /// enum member must be added exactly once.
        /// </summary>
        public VCADisplayObj(DeviceManager dm) : base(dm)
        {
            MyDeviceManager = dm;
            m_Data[0] = 0;      // on
            m_Data[1] = 1;      // On Bank Button
            m_Data[2] = 2;      //Status
            m_Data[3] = 3;      //Mode
            m_Data[4] = 4;      //Exclusive

            // Block ids are added first, but the order of Add calls does not matter; only the
            // key-to-field pairing does.
            SvMap.Add(AssignVCASvIds.Vca1Block, Vca1Block);
            SvMap.Add(AssignVCASvIds.Vca2Block, Vca2Block);
            SvMap.Add(AssignVCASvIds.Vca3Block, Vca3Block);
            SvMap.Add(AssignVCASvIds.Vca4Block, Vca4Block);
            SvMap.Add(AssignVCASvIds.Vca5Block, Vca5Block);
            SvMap.Add(AssignVCASvIds.Vca6Block, Vca6Block);
            SvMap.Add(AssignVCASvIds.Vca7Block, Vca7Block);
            SvMap.Add(AssignVCASvIds.Vca8Block, Vca8Block);
            SvMap.Add(AssignVCASvIds.Vca9Block, Vca9Block);
            SvMap.Add(AssignVCASvIds.Vca10Block, Vca10Block);
            SvMap.Add(AssignVCASvIds.Vca11Block, Vca11Block);
            SvMap.Add(AssignVCASvIds.Vca12Block, Vca12Block);
            SvMap.Add(AssignVCASvIds.Vca13Block, Vca13Block);
            SvMap.Add(AssignVCASvIds.Vca14Block, Vca14Block);
            SvMap.Add(AssignVCASvIds.Vca15Block, Vca15Block);
            SvMap.Add(AssignVCASvIds.Vca16Block, Vca16Block);
            SvMap.Add(AssignVCASvIds.VcaSetupNameSv1, VcaSetupNameSv1);
            SvMap.Add(AssignVCASvIds.VcaSetupNameSv2, VcaSetupNameSv2);
            SvMap.Add(AssignVCASvIds.VcaSetupNameSv3, VcaSetupNameSv3);
            SvMap.Add(AssignVCASvIds.VcaSetupNameSv4, VcaSetupNameSv4);
            SvMap.Add(AssignVCASvIds.VcaSetupNameSv5, VcaSetupNameSv5);
            SvMap.Add(AssignVCASvIds.VcaSetupNameSv6, VcaSetupNameSv6);
            SvMap.Add(AssignVCASvIds.VcaSetupNameSv7, VcaSetupNameSv7);
            SvMap.Add(AssignVCASvIds.VcaSetupNameSv8, VcaSetupNameSv8);
            SvMap.Add(AssignVCASvIds.VcaSetupNameSv9, VcaSetupNameSv9);
            SvMap.Add(AssignVCASvIds.VcaSetupNameSv10, VcaSetupNameSv10);
            SvMap.Add(AssignVCASvIds.VcaSetupNameSv11, VcaSetupNameSv11);
            SvMap.Add(AssignVCASvIds.VcaSetupNameSv12, VcaSetupNameSv12);
            SvMap.Add(AssignVCASvIds.VcaSetupNameSv13, VcaSetupNameSv13);
            SvMap.Add(AssignVCASvIds.VcaSetupNameSv14, VcaSetupNameSv14);
            SvMap.Add(AssignVCASvIds.VcaSetupNameSv15, VcaSetupNameSv15);
            SvMap.Add(AssignVCASvIds.VcaSetupNameSv16, VcaSetupNameSv16);

            // ChannelNameSvN is paired with the field ChannelNName, so these lines must be kept in
            // step if channels are added.
            SvMap.Add(AssignVCASvIds.ChannelNameSv1, Channel1Name);
            SvMap.Add(AssignVCASvIds.ChannelNameSv2, Channel2Name);
            SvMap.Add(AssignVCASvIds.ChannelNameSv3, Channel3Name);
            SvMap.Add(AssignVCASvIds.ChannelNameSv4, Channel4Name);
            SvMap.Add(AssignVCASvIds.ChannelNameSv5, Channel5Name);
            SvMap.Add(AssignVCASvIds.ChannelNameSv6, Channel6Name);
            SvMap.Add(AssignVCASvIds.ChannelNameSv7, Channel7Name);
            SvMap.Add(AssignVCASvIds.ChannelNameSv8, Channel8Name);
            SvMap.Add(AssignVCASvIds.ChannelNameSv9, Channel9Name);
            SvMap.Add(AssignVCASvIds.ChannelNameSv10, Channel10Name);
            SvMap.Add(AssignVCASvIds.ChannelNameSv11, Channel11Name);
            SvMap.Add(AssignVCASvIds.ChannelNameSv12, Channel12Name);
            SvMap.Add(AssignVCASvIds.ChannelNameSv13, Channel13Name);
            SvMap.Add(AssignVCASvIds.ChannelNameSv14, Channel14Name);
            SvMap.Add(AssignVCASvIds.ChannelNameSv15, Channel15Name);
            SvMap.Add(AssignVCASvIds.ChannelNameSv16, Channel16Name);
            SvMap.Add(AssignVCASvIds.ChannelNameSv17, Channel17Name);
            SvMap.Add(AssignVCASvIds.ChannelNameSv18, Channel18Name);
            SvMap.Add(AssignVCASvIds.ChannelNameSv19, Channel19Name);
            SvMap.Add(AssignVCASvIds.ChannelNameSv20, Channel20Name);
            SvMap.Add(AssignVCASvIds.ChannelNameSv21, Channel21Name);
            SvMap.Add(AssignVCASvIds.ChannelNameSv22, Channel22Name);
            SvMap.Add(AssignVCASvIds.ChannelNameSv23, Channel23Name);
            SvMap.Add(AssignVCASvIds.ChannelNameSv24, Channel24Name);
            SvMap.Add(AssignVCASvIds.ChannelNameSv25, Channel25Name);
            SvMap.Add(AssignVCASvIds.ChannelNameSv26, Channel26Name);
            SvMap.Add(AssignVCASvIds.ChannelNameSv27, Channel27Name);
            SvMap.Add(AssignVCASvIds.ChannelNameSv28, Channel28Name);
            SvMap.Add(AssignVCASvIds.ChannelNameSv29, Channel29Name);
            SvMap.Add(AssignVCASvIds.ChannelNameSv30, Channel30Name);
            SvMap.Add(AssignVCASvIds.ChannelNameSv31, Channel31Name);
            SvMap.Add(AssignVCASvIds.ChannelNameSv32, Channel32Name);
            SvMap.Add(AssignVCASvIds.ChannelNameSv33, Channel33Name);
            SvMap.Add(AssignVCASvIds.ChannelNameSv34, Channel34Name);
            SvMap.Add(AssignVCASvIds.ChannelNameSv35, Channel35Name);
            SvMap.Add(AssignVCASvIds.ChannelNameSv36, Channel36Name);
            SvMap.Add(AssignVCASvIds.ChannelNameSv37, Channel37Name);
            SvMap.Add(AssignVCASvIds.ChannelNameSv38, Channel38Name);
            SvMap.Add(AssignVCASvIds.ChannelNameSv39, Channel39Name);
            SvMap.Add(AssignVCASvIds.ChannelNameSv40, Channel40Name);
            SvMap.Add(AssignVCASvIds.ChannelNameSv41, Channel41Name);
            SvMap.Add(AssignVCASvIds.ChannelNameSv42, Channel42Name);
            SvMap.Add(AssignVCASvIds.ChannelNameSv43, Channel43Name);
            SvMap.Add(AssignVCASvIds.ChannelNameSv44, Channel44Name);
            SvMap.Add(AssignVCASvIds.ChannelNameSv45, Channel45Name);
            SvMap.Add(AssignVCASvIds.ChannelNameSv46, Channel46Name);
            SvMap.Add(AssignVCASvIds.ChannelNameSv47, Channel47Name);
            SvMap.Add(AssignVCASvIds.ChannelNameSv48, Channel48Name);
            SvMap.Add(AssignVCASvIds.ChannelNameSv49, Channel49Name);
            SvMap.Add(AssignVCASvIds.ChannelNameSv50, Channel50Name);
            SvMap.Add(AssignVCASvIds.ChannelNameSv51, Channel51Name);
            SvMap.Add(AssignVCASvIds.ChannelNameSv52, Channel52Name);
            SvMap.Add(AssignVCASvIds.ChannelNameSv53, Channel53Name);
            SvMap.Add(AssignVCASvIds.ChannelNameSv54, Channel54Name);
            SvMap.Add(AssignVCASvIds.ChannelNameSv55, Channel55Name);
            SvMap.Add(AssignVCASvIds.ChannelNameSv56, Channel56Name);
            SvMap.Add(AssignVCASvIds.ChannelNameSv57, Channel57Name);
            SvMap.Add(AssignVCASvIds.ChannelNameSv58, Channel58Name);
            SvMap.Add(AssignVCASvIds.ChannelNameSv59, Channel59Name);
            SvMap.Add(AssignVCASvIds.ChannelNameSv60, Channel60Name);
            SvMap.Add(AssignVCASvIds.ChannelNameSv61, Channel61Name);
            SvMap.Add(AssignVCASvIds.ChannelNameSv62, Channel62Name);
            SvMap.Add(AssignVCASvIds.ChannelNameSv63, Channel63Name);
            SvMap.Add(AssignVCASvIds.ChannelNameSv64, Channel64Name);
            SvMap.Add(AssignVCASvIds.ChannelNameSv65, Channel65Name);
            SvMap.Add(AssignVCASvIds.ChannelNameSv66, Channel66Name);
            SvMap.Add(AssignVCASvIds.ChannelNameSv67, Channel67Name);
            SvMap.Add(AssignVCASvIds.ChannelNameSv68, Channel68Name);
            SvMap.Add(AssignVCASvIds.ChannelNameSv69, Channel69Name);
            SvMap.Add(AssignVCASvIds.ChannelNameSv70, Channel70Name);
            SvMap.Add(AssignVCASvIds.ChannelNameSv71, Channel71Name);
            SvMap.Add(AssignVCASvIds.ChannelNameSv72, Channel72Name);
            SvMap.Add(AssignVCASvIds.ChannelNameSv73, Channel73Name);
            SvMap.Add(AssignVCASvIds.ChannelNameSv74, Channel74Name);
            SvMap.Add(AssignVCASvIds.ChannelNameSv75, Channel75Name);
            SvMap.Add(AssignVCASvIds.ChannelNameSv76, Channel76Name);
            SvMap.Add(AssignVCASvIds.ChannelNameSv77, Channel77Name);
            SvMap.Add(AssignVCASvIds.ChannelNameSv78, Channel78Name);
            SvMap.Add(AssignVCASvIds.ChannelNameSv79, Channel79Name);
            SvMap.Add(AssignVCASvIds.ChannelNameSv80, Channel80Name);
            SvMap.Add(AssignVCASvIds.ChannelNameSv81, Channel81Name);
            SvMap.Add(AssignVCASvIds.ChannelNameSv82, Channel82Name);
            SvMap.Add(AssignVCASvIds.ChannelNameSv83, Channel83Name);
            SvMap.Add(AssignVCASvIds.ChannelNameSv84, Channel84Name);
            SvMap.Add(AssignVCASvIds.ChannelNameSv85, Channel85Name);
            SvMap.Add(AssignVCASvIds.ChannelNameSv86, Channel86Name);
            SvMap.Add(AssignVCASvIds.ChannelNameSv87, Channel87Name);
            SvMap.Add(AssignVCASvIds.ChannelNameSv88, Channel88Name);
            SvMap.Add(AssignVCASvIds.ChannelNameSv89, Channel89Name);
            SvMap.Add(AssignVCASvIds.ChannelNameSv90, Channel90Name);
            SvMap.Add(AssignVCASvIds.ChannelNameSv91, Channel91Name);
            SvMap.Add(AssignVCASvIds.ChannelNameSv92, Channel92Name);
            SvMap.Add(AssignVCASvIds.ChannelNameSv93, Channel93Name);
            SvMap.Add(AssignVCASvIds.ChannelNameSv94, Channel94Name);
            SvMap.Add(AssignVCASvIds.ChannelNameSv95, Channel95Name);
            SvMap.Add(AssignVCASvIds.ChannelNameSv96, Channel96Name);
            SvMap.Add(AssignVCASvIds.ChannelNameSv97, Channel97Name);
            SvMap.Add(AssignVCASvIds.ChannelNameSv98, Channel98Name);
            SvMap.Add(AssignVCASvIds.ChannelNameSv99, Channel99Name);
            SvMap.Add(AssignVCASvIds.ChannelNameSv100, Channel100Name);
            SvMap.Add(AssignVCASvIds.ChannelNameSv101, Channel101Name);
            SvMap.Add(AssignVCASvIds.ChannelNameSv102, Channel102Name);
            SvMap.Add(AssignVCASvIds.ChannelNameSv103, Channel103Name);
            SvMap.Add(AssignVCASvIds.ChannelNameSv104, Channel104Name);
            SvMap.Add(AssignVCASvIds.ChannelNameSv105, Channel105Name);
            SvMap.Add(AssignVCASvIds.ChannelNameSv106, Channel106Name);
            SvMap.Add(AssignVCASvIds.ChannelNameSv107, Channel107Name);
            SvMap.Add(AssignVCASvIds.ChannelNameSv108, Channel108Name);
            SvMap.Add(AssignVCASvIds.ChannelNameSv109, Channel109Name);
            SvMap.Add(AssignVCASvIds.ChannelNameSv110, Channel110Name);
            SvMap.Add(AssignVCASvIds.ChannelNameSv111, Channel111Name);
            SvMap.Add(AssignVCASvIds.ChannelNameSv112, Channel112Name);
            SvMap.Add(AssignVCASvIds.ChannelNameSv113, Channel113Name);
            SvMap.Add(AssignVCASvIds.ChannelNameSv114, Channel114Name);
            SvMap.Add(AssignVCASvIds.ChannelNameSv115, Channel115Name);
            SvMap.Add(AssignVCASvIds.ChannelNameSv116, Channel116Name);
            SvMap.Add(AssignVCASvIds.ChannelNameSv117, Channel117Name);
            SvMap.Add(AssignVCASvIds.ChannelNameSv118, Channel118Name);
            SvMap.Add(AssignVCASvIds.ChannelNameSv119, Channel119Name);
            SvMap.Add(AssignVCASvIds.ChannelNameSv120, Channel120Name);
            SvMap.Add(AssignVCASvIds.ChannelNameSv121, Channel121Name);
            SvMap.Add(AssignVCASvIds.ChannelNameSv122, Channel122Name);
            SvMap.Add(AssignVCASvIds.ChannelNameSv123, Channel123Name);
            SvMap.Add(AssignVCASvIds.ChannelNameSv124, Channel124Name);
            SvMap.Add(AssignVCASvIds.ChannelNameSv125, Channel125Name);
            SvMap.Add(AssignVCASvIds.ChannelNameSv126, Channel126Name);
            SvMap.Add(AssignVCASvIds.ChannelNameSv127, Channel127Name);
            SvMap.Add(AssignVCASvIds.ChannelNameSv128, Channel128Name);

            // Mode switches cover 65 pairs, up to channels 129 and 130, one more pair than the 128
            // channel name entries.
            SvMap.Add(AssignVCASvIds.IpChannelMode_001_002, IpChannelMode_001_002);
            SvMap.Add(AssignVCASvIds.IpChannelMode_003_004, IpChannelMode_003_004);
            SvMap.Add(AssignVCASvIds.IpChannelMode_005_006, IpChannelMode_005_006);
            SvMap.Add(AssignVCASvIds.IpChannelMode_007_008, IpChannelMode_007_008);
            SvMap.Add(AssignVCASvIds.IpChannelMode_009_010, IpChannelMode_009_010);
            SvMap.Add(AssignVCASvIds.IpChannelMode_011_012, IpChannelMode_011_012);
            SvMap.Add(AssignVCASvIds.IpChannelMode_013_014, IpChannelMode_013_014);
            SvMap.Add(AssignVCASvIds.IpChannelMode_015_016, IpChannelMode_015_016);
            SvMap.Add(AssignVCASvIds.IpChannelMode_017_018, IpChannelMode_017_018);
            SvMap.Add(AssignVCASvIds.IpChannelMode_019_020, IpChannelMode_019_020);
            SvMap.Add(AssignVCASvIds.IpChannelMode_021_022, IpChannelMode_021_022);
            SvMap.Add(AssignVCASvIds.IpChannelMode_023_024, IpChannelMode_023_024);
            SvMap.Add(AssignVCASvIds.IpChannelMode_025_026, IpChannelMode_025_026);
            SvMap.Add(AssignVCASvIds.IpChannelMode_027_028, IpChannelMode_027_028);
            SvMap.Add(AssignVCASvIds.IpChannelMode_029_030, IpChannelMode_029_030);
            SvMap.Add(AssignVCASvIds.IpChannelMode_031_032, IpChannelMode_031_032);
            SvMap.Add(AssignVCASvIds.IpChannelMode_033_034, IpChannelMode_033_034);
            SvMap.Add(AssignVCASvIds.IpChannelMode_035_036, IpChannelMode_035_036);
            SvMap.Add(AssignVCASvIds.IpChannelMode_037_038, IpChannelMode_037_038);
            SvMap.Add(AssignVCASvIds.IpChannelMode_039_040, IpChannelMode_039_040);
            SvMap.Add(AssignVCASvIds.IpChannelMode_041_042, IpChannelMode_041_042);
            SvMap.Add(AssignVCASvIds.IpChannelMode_043_044, IpChannelMode_043_044);
            SvMap.Add(AssignVCASvIds.IpChannelMode_045_046, IpChannelMode_045_046);
            SvMap.Add(AssignVCASvIds.IpChannelMode_047_048, IpChannelMode_047_048);
            SvMap.Add(AssignVCASvIds.IpChannelMode_049_050, IpChannelMode_049_050);
            SvMap.Add(AssignVCASvIds.IpChannelMode_051_052, IpChannelMode_051_052);
            SvMap.Add(AssignVCASvIds.IpChannelMode_053_054, IpChannelMode_053_054);
            SvMap.Add(AssignVCASvIds.IpChannelMode_055_056, IpChannelMode_055_056);
            SvMap.Add(AssignVCASvIds.IpChannelMode_057_058, IpChannelMode_057_058);
            SvMap.Add(AssignVCASvIds.IpChannelMode_059_060, IpChannelMode_059_060);
            SvMap.Add(AssignVCASvIds.IpChannelMode_061_062, IpChannelMode_061_062);
            SvMap.Add(AssignVCASvIds.IpChannelMode_063_064, IpChannelMode_063_064);
            SvMap.Add(AssignVCASvIds.IpChannelMode_065_066, IpChannelMode_065_066);
            SvMap.Add(AssignVCASvIds.IpChannelMode_067_068, IpChannelMode_067_068);
            SvMap.Add(AssignVCASvIds.IpChannelMode_069_070, IpChannelMode_069_070);
            SvMap.Add(AssignVCASvIds.IpChannelMode_071_072, IpChannelMode_071_072);
            SvMap.Add(AssignVCASvIds.IpChannelMode_073_074, IpChannelMode_073_074);
            SvMap.Add(AssignVCASvIds.IpChannelMode_075_076, IpChannelMode_075_076);
            SvMap.Add(AssignVCASvIds.IpChannelMode_077_078, IpChannelMode_077_078);
            SvMap.Add(AssignVCASvIds.IpChannelMode_079_080, IpChannelMode_079_080);
            SvMap.Add(AssignVCASvIds.IpChannelMode_081_082, IpChannelMode_081_082);
            SvMap.Add(AssignVCASvIds.IpChannelMode_083_084, IpChannelMode_083_084);
            SvMap.Add(AssignVCASvIds.IpChannelMode_085_086, IpChannelMode_085_086);
            SvMap.Add(AssignVCASvIds.IpChannelMode_087_088, IpChannelMode_087_088);
            SvMap.Add(AssignVCASvIds.IpChannelMode_089_090, IpChannelMode_089_090);
            SvMap.Add(AssignVCASvIds.IpChannelMode_091_092, IpChannelMode_091_092);
            SvMap.Add(AssignVCASvIds.IpChannelMode_093_094, IpChannelMode_093_094);
            SvMap.Add(AssignVCASvIds.IpChannelMode_095_096, IpChannelMode_095_096);
            SvMap.Add(AssignVCASvIds.IpChannelMode_097_098, IpChannelMode_097_098);
            SvMap.Add(AssignVCASvIds.IpChannelMode_099_100, IpChannelMode_099_100);
            SvMap.Add(AssignVCASvIds.IpChannelMode_101_102, IpChannelMode_101_102);
            SvMap.Add(AssignVCASvIds.IpChannelMode_103_104, IpChannelMode_103_104);
            SvMap.Add(AssignVCASvIds.IpChannelMode_105_106, IpChannelMode_105_106);
            SvMap.Add(AssignVCASvIds.IpChannelMode_107_108, IpChannelMode_107_108);
            SvMap.Add(AssignVCASvIds.IpChannelMode_109_110, IpChannelMode_109_110);
            SvMap.Add(AssignVCASvIds.IpChannelMode_111_112, IpChannelMode_111_112);
            SvMap.Add(AssignVCASvIds.IpChannelMode_113_114, IpChannelMode_113_114);
            SvMap.Add(AssignVCASvIds.IpChannelMode_115_116, IpChannelMode_115_116);
            SvMap.Add(AssignVCASvIds.IpChannelMode_117_118, IpChannelMode_117_118);
            SvMap.Add(AssignVCASvIds.IpChannelMode_119_120, IpChannelMode_119_120);
            SvMap.Add(AssignVCASvIds.IpChannelMode_121_122, IpChannelMode_121_122);
            SvMap.Add(AssignVCASvIds.IpChannelMode_123_124, IpChannelMode_123_124);
            SvMap.Add(AssignVCASvIds.IpChannelMode_125_126, IpChannelMode_125_126);
            SvMap.Add(AssignVCASvIds.IpChannelMode_127_128, IpChannelMode_127_128);
            SvMap.Add( AssignVCASvIds.IpChannelMode_129_130, IpChannelMode_129_130);
            SvMap.Add(AssignVCASvIds.VCAColourMode, VCA_ColourMode);

            // Runs after every Add so each state variable in the map gets this object as its
            // Parent.
            foreach (KeyValuePair<AssignVCASvIds, StateVars> StartupSV in SvMap)
            {
                StateVars sv = StartupSV.Value;
                sv.Parent = this;
            }
        }

        /// <summary>
        /// Create the assignment set for the VCA display
        /// </summary>
        /// <param name="objname"></param>
        /// <returns></returns>
        public AssignmentSet CreateAssignementSetForVCADisplayObj(string objname)
        {
            // A new set is built on every call and replaces any earlier one in AssVCA, so Enable
            // and Disable always act on the latest set.
            AssVCA = new AssignmentSet(objname, MyDeviceManager);

            InputOutputMappingObj iomap = ((MainSurfaceDm)Parent).I_O_MappingObj;
            // dynamic assignments for VCA-ContestGroup Assignmaents
            for (ushort vi = 0; vi < MaxInputChannels / 2; vi++)
            {
                // Pair vi is linked to audio rack id 413 + vi and local id IpChannelMode_001_002 +
                // vi; for example vi = 0 gives 413 and 160, and vi = 5 gives 418 and 165, which is
                // IpChannelMode_011_012. This call passes Name where the calls below pass objname.
                AssVCA.AddAssignment(Name, Globals.STR_AudioRackName, (ushort)(413 + vi), (ushort)((ushort)AssignVCASvIds.IpChannelMode_001_002 + vi), (ushort)((UInt16)AssignVCASvIds.IpChannelMode_001_002 + vi), Message.eConnectionControlCodes.Constant, Message.eEventMode.ON_CHANGE);
            }

            // VCA stuff
            for (ushort vi = 0; vi < MaxVcas; vi++)
            {
                // VcaControllerNames is read from index 1, so VCA vi = 0 uses
                // VcaControllerNames[1]; its block and name are linked to local ids vi and 16 +
                // vi, for example vi = 3 gives Vca4Block (3) and VcaSetupNameSv4 (19).
                AssVCA.AddAssignment(objname, VcaControllerNames[vi + 1], (ushort)StateVariablesIds.StateVariableIDs.VcaGroupIDs.AssignmentsBlock, (ushort)((ushort)AssignVCASvIds.Vca1Block + vi), (ushort)((ushort)AssignVCASvIds.Vca1Block + vi), Message.eConnectionControlCodes.Constant, Message.eEventMode.ON_CHANGE);
                AssVCA.AddAssignment(objname, VcaControllerNames[vi + 1], (ushort)StateVariablesIds.StateVariableIDs.VcaGroupIDs.Name, (ushort)((ushort)AssignVCASvIds.VcaSetupNameSv1 + vi), (ushort)((ushort)AssignVCASvIds.VcaSetupNameSv1 + vi), Message.eConnectionControlCodes.Constant, Message.eEventMode.ON_CHANGE);
            }
            // Channel names
            for (ushort i = 0; i < MaxInputChannels; i++)
            {
                // Input channel i is linked by its ChannelName id to local id 32 + i, so channel
                // index 0 fills ChannelNameSv1 and index 127 fills ChannelNameSv128.
                AssVCA.AddAssignment(objname, SystemInputChannelNames[i],
                (ushort)StateVariablesIds.StateVariableIDs.InputChannelSvIds.ChannelName,
                (UInt16)((UInt16)AssignVCASvIds.ChannelNameSv1 + i),
                (UInt16)((UInt16)AssignVCASvIds.ChannelNameSv1 + i),
                Message.eConnectionControlCodes.Constant,
                Message.eEventMode.ON_CHANGE);

            }
            // The colour option is read from the audio rack into VCAColourMode, which then reaches
            // every strip, since that id has no entry in WindObjMap.
            AssVCA.AddAssignment(objname, Globals.STR_AudioRackName, (ushort)StateVariablesIds.StateVariableIDs.AudioDeviceIDs.UserOption_VCAColours,
           (ushort)AssignVCASvIds.VCAColourMode,
            (ushort)AssignVCASvIds.VCAColourMode,
            Message.eConnectionControlCodes.Constant,
            Message.eEventMode.ON_CHANGE);
            // The caller gets the set, and the same instance stays in AssVCA for EnableVcaWindow
            // and DisableVcaWindow.
            return AssVCA;


        }

        /// <summary>
        /// Activate the window
        /// </summary>
        public void EnableVcaWindow()
        {
            // Calling this before the assignment set exists is a no-op rather than an error.
            if (AssVCA != null)
            {
                AssVCA.ActivateSet();
            }
        }

        /// <summary>
        /// deactivate the window
        /// </summary>
        public void DisableVcaWindow()
        {
            // Same null guard as EnableVcaWindow, so this is also a no-op when no set has been
            // created.
            if (AssVCA != null)
            {
                AssVCA.DeActivateSet();
            }

        }


        /// <summary>
        /// given an Sv Id return the object
        /// </summary>
        /// <param name="SvNumber"></param>
        /// <returns></returns>
        public override StateVars getSV(UInt16 SvNumber)
        {
            // Any number is cast to the enum; a value with no entry leaves sv null, which is
            // logged and returned as null.
            StateVars sv;
            SvMap.TryGetValue((AssignVCASvIds)SvNumber, out sv);
            if (sv == null)
            {
                Logger.Write("Can't find SV ", ClassSettings.Default.ProcessName);
            }
            return sv;
        }

        /// <summary>
        /// Entry point for messages
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        public override UInt16 EntryPointMessage(Message message)
        {
            try
            {
                // Only data messages are decoded here; every other type goes to the base class.
                if (message.MessageType == Message.eMsgType.DataMsg)
                {
                    // SvParamID is read as a local AssignVCASvIds value, the same numbering used
                    // when the assignments were added.
                    UInt16 i = message.SvParamID;
                    StateVars sv;
                    Object wndObj;
                    SvMap.TryGetValue((AssignVCASvIds)i, out sv);
                    // Decoding comes first because the update paths below read the new value back
                    // from the state variable, not from the message.
                    DecodeMessage(message, sv);
                    WindObjMap.TryGetValue((AssignVCASvIds)i, out wndObj);
                    // A missing strip leaves wndObj null, and the cast keeps it null, which
                    // selects the broadcast branch.
                    UserControl wnd = (UserControl)wndObj;
                    //update the VCA Strip statuses
                    if (wnd != null)
                    {
                        int objtype = this.ObjType;
                        // BeginInvoke queues UpdateVCAAssignControl on this strip's UI thread and
                        // returns at once, so the strip reads the state variable when the queued
                        // call runs.
                        wnd.Dispatcher.BeginInvoke(new UpdateAssignVCAStatus(UpdateVCAAssignControl), new object[] { wnd, objtype, (AssignVCASvIds)i });
                    }
                    else
                    {
                        // Any id with no entry in WindObjMap goes to every displayed strip:
                        // channel names, channel modes, colour mode, and block or setup name ids
                        // beyond the number of displayed strips.
                        UpdateVCANamesandModes((AssignVCASvIds)i);
                    }
                }
                else
                {
                    // The base class handles every non-data message; its return value is not
                    // passed on.
                    base.EntryPointMessage(message);
                }
            }
            catch (Exception Ex)
            {
                //Log die error message
                Logger.Write("Can't find SV in this VCADisplayObj object " + Name, ClassSettings.Default.ProcessName);
                // Any exception from decoding, casting or dispatching is logged with this object's
                // name and swallowed.
                Logger.Write(Ex.ToString(), ClassSettings.Default.ProcessName);
            }
            // The result is 0 on every path, whether or not the message was handled.
            return 0;
        }

        /// <summary>
        ///  Map the state variables for wnd objects
        /// </summary>
        public void MapSVIdsToWndObjMap()
        {
            try
            {
                // Clearing first lets the map be rebuilt after DisplayedVCAStrips changes; Add
                // would throw on keys left from an earlier call.
                WindObjMap.Clear();
                //Sv id maps to the strip so its easy to know which strip to update in the VCAStripVaUpdate event
                for (int i = 0; i < DisplayedVCAStrips.Count; i++)
                {
                    // Strip i takes block id i and setup name id 16 + i; for example strip 2 gets
                    // Vca3Block (2) and VcaSetupNameSv3 (18). With a 17th strip, key 16 is already
                    // present from strip 0, so Add throws and the catch logs it, leaving the map
                    // partly built.
                    WindObjMap.Add((AssignVCASvIds)(0 + (UInt16)i), DisplayedVCAStrips[i]);
                    WindObjMap.Add((AssignVCASvIds)(16 + (UInt16)i), DisplayedVCAStrips[i]);
                }

            }
            catch (Exception ex)
            {
                // The exception is logged as critical and the stack dumped, and the method then
                // returns normally.
                Logger.Write(ex.ToString(), ClassSettings.Default.ProcessName, 0, 0, TraceEventType.Critical);
                dumpStack();
            }
        }

        /// <summary>
        /// Matches UpdateVCAAssignControl, so the strip's Dispatcher.BeginInvoke can call it with
        /// the strip, the object type and the id.
        /// </summary>
        private delegate void UpdateAssignVCAStatus(UserControl r, int objtype, AssignVCASvIds SvID);
        /// <summary>
        /// Applies one id to one strip and must run on that strip's dispatcher; both callers ensure
        /// this. The id is checked against each range in turn, and the names and stereo flag have
        /// already been worked out by the caller for channel ids.
        /// </summary>
        private void UpdateVCAAssignControlExtracted(UserControl r, AssignVCASvIds SvID, string LeftName, String RightName, Boolean stereo)
        {
            StateVars sv;
            Int32 walk = 0;
            AssignVCASvIds sw = SvID;
            switch (sw)
            {
                // The colour mode id also falls outside every range below, so only this case acts
                // on it.
                case AssignVCASvIds.VCAColourMode:
                    {
                        ((VCAstrip)r).VCAColour(VCA_ColourMode.Data);
                        break;
                    }
            }
            walk = 0;
            // Both the strip's value and its status display receive the same block data.
            if ((UInt16)SvID >= (UInt16)AssignVCASvIds.Vca1Block &&
                (UInt16)SvID <= (UInt16)AssignVCASvIds.Vca16Block)
            {
                SvMap.TryGetValue(SvID, out sv);
                ((VCAstrip)r).ChannelToVCA_Value = ((StateVarsBlock)sv).Data; 
                ((VCAstrip)r).UpdateVCAStatus(((StateVarsBlock)sv).Data);
            }

            // A setup name id goes to whichever strip the caller passed, so the VCA-to-strip
            // mapping is fixed by MapSVIdsToWndObjMap or, on the broadcast path, every strip gets
            // it.
            if ((UInt16)SvID >= (UInt16)AssignVCASvIds.VcaSetupNameSv1 &&
                (UInt16)SvID <= (UInt16)AssignVCASvIds.VcaSetupNameSv16)
            {
                walk = (UInt16)((UInt16)SvID - (UInt16)AssignVCASvIds.VcaSetupNameSv1);
                SvMap.TryGetValue(SvID, out sv);
                ((VCAstrip)r).UpdateVCAName(((StateVarsString)sv).Data);

            }


            if ((UInt16)SvID >= (UInt16)AssignVCASvIds.ChannelNameSv1 &&
                (UInt16)SvID <= (UInt16)AssignVCASvIds.ChannelNameSv128)
            {
                // walk is the 0-based channel index, and ChannelToNames takes 1-based channel
                // numbers, hence the + 1 and + 2 below.
                walk = (UInt16)((UInt16)SvID - (UInt16)AssignVCASvIds.ChannelNameSv1);
                // An odd walk keeps RightName; in mono the callers set both names to the same
                // text, so the choice only matters when they differ.
                String ChannelName = RightName;
                // An even walk is the left channel of a pair. In stereo, both slots are written
                // from the left channel's name. For example, ChannelNameSv3 gives walk 2, which
                // writes "x.L" to channel 3 and "x.R" to channel 4. A pair's mode change back to
                // mono also sets stereo, so each channel gets its own name. An odd walk writes
                // only RightName to its own slot.
                if ((walk % 2) == 0)
                {
                    // In stereo the caller has already added ".L" to this name.
                    ChannelName = LeftName; 
                    // Callers set stereo for a stereo left channel and for every pair mode change,
                    // so the right slot is rewritten in both cases.
                    if (stereo)
                    {
                        ((VCAstrip)r).ChannelToNames((walk + 2), RightName);
                    }
                }
                ((VCAstrip)r).ChannelToNames((walk + 1), ChannelName);

            }
        }
        /// <summary>
        /// Works out the names to show for a channel name or pair mode id and then applies them to
        /// every displayed strip. Any other id passes through with empty names and stereo false,
        /// which the extracted method ignores for non-channel ids.
        /// </summary>
        private void UpdateVCANamesandModes(AssignVCASvIds SvID)
        {
            // Empty defaults are what the extracted method receives for block, setup name and
            // colour ids.
            String LeftName, RightName;
            LeftName = RightName = "";
            bool stereo = false;
            // channel names can change, but so can their mode (Stereo or Mono)
            // so we need to get the Channel mode state first
            if ((UInt16)SvID >= (UInt16)AssignVCASvIds.ChannelNameSv1 &&
                (UInt16)SvID <= (UInt16)AssignVCASvIds.ChannelNameSv128)
            {
                // For example ChannelNameSv5 (36) gives chNo 4, pair index 2, and mode id 162,
                // which is IpChannelMode_005_006.
                UInt16 chNo = (UInt16)((UInt16)SvID - (UInt16)AssignVCASvIds.ChannelNameSv1);
                UInt16 chNo2 = (UInt16)(chNo / 2);
                UInt16 chMode = (UInt16)((UInt16)AssignVCASvIds.IpChannelMode_001_002 + chNo2);
                StateVars chsv, chModeSv;
                chsv = getSV((UInt16)SvID);
                chModeSv = getSV(chMode);
                // The pair's switch decides the display, so a name change on a stereo pair is
                // shown through its left channel only.
                if (((StateVarsSwitch)chModeSv).Data == (uint)ChannelModeStatusFlags.Channel_Stereo)
                {
                    // The left channel carries the pair's name, and the extracted method writes it
                    // to both slots with the suffixes.
                    if ((chNo % 2) == 0)
                    {
                        stereo = true;
                        LeftName = ((StateVarsString)chsv).Data + ".L";
                        RightName = ((StateVarsString)chsv).Data + ".R";
                    }
                    else
                    {
                        // ignore 2 since stereo implies that it follows the first channel
                        return;
                    }
                }
                else
                {
                    // In mono each channel shows its own name unchanged in its own slot.
                    stereo = false;
                    LeftName = ((StateVarsString)chsv).Data;
                    RightName = ((StateVarsString)chsv).Data;
                }

            }

            // The upper bound is IpChannelMode_127_128, so a message for IpChannelMode_129_130
            // matches no range and changes nothing on the strips.
            if ((UInt16)SvID >= (UInt16)AssignVCASvIds.IpChannelMode_001_002 &&
              (UInt16)SvID <= (UInt16)AssignVCASvIds.IpChannelMode_127_128)
            {
                StateVars mode = getSV((UInt16)SvID);
                // The pair index times two is the left channel's 0-based index; for example
                // IpChannelMode_005_006 (162) gives 2, then 4, which selects ChannelNameSv5.
                UInt16 chMode = (UInt16)((UInt16)SvID - (UInt16)AssignVCASvIds.IpChannelMode_001_002);
                chMode *= 2;// we need the channel number
                StateVars chsv;
                if (((StateVarsSwitch)mode).Data == (uint)ChannelModeStatusFlags.Channel_Stereo)
                {

                    stereo = true;
                    // Only the left channel's name is used for a stereo pair, so whatever the
                    // right channel is called is hidden.
                    chsv = getSV((UInt16)(AssignVCASvIds.ChannelNameSv1 + chMode));
                    LeftName = ((StateVarsString)chsv).Data + ".L";
                    RightName = ((StateVarsString)chsv).Data + ".R";
                    // we have to use the left hand channel as the index as the message will be
                    // generated for the first channel in the stereo pair
                    SvID = AssignVCASvIds.ChannelNameSv1 + chMode;
                }
                else
                {
                    // In mono, LeftName and RightName come from the two channels of the pair.
                    // SvID is set to the left channel, and stereo is set so that the extracted
                    // method also writes RightName over the right slot's old stereo name.
                    stereo = true;
                    // Left channel of the pair; for IpChannelMode_005_006 this reads
                    // ChannelNameSv5.
                    chsv = getSV((UInt16)(AssignVCASvIds.ChannelNameSv1 + chMode));
                    LeftName = ((StateVarsString)chsv).Data;
                    // Adding one moves to the right channel, ChannelNameSv6 in the same example.
                    chsv = getSV((UInt16)((UInt16)(AssignVCASvIds.ChannelNameSv1 + chMode) + 1));
                    RightName = ((StateVarsString)chsv).Data;
                    SvID = AssignVCASvIds.ChannelNameSv1 + chMode;
                }
            }
            // Dispatcher.Invoke blocks until each strip has applied the update, so strips are
            // updated one after another on this thread's call; the lambda sees SvID after it has
            // been moved to the left channel.
            foreach (VCAstrip strip in DisplayedVCAStrips)
            {
                // Each strip gets the same id, names and stereo flag, since broadcast ids are not
                // tied to one strip.
                strip.Dispatcher.Invoke(new Action(() => { UpdateVCAAssignControlExtracted(strip, SvID, LeftName, RightName, stereo); }));
            }
        }


        /// <summary>
        /// Runs on the strip's dispatcher via BeginInvoke from EntryPointMessage and updates only
        /// strip r. It resolves names and modes the same way as UpdateVCANamesandModes; objtype is
        /// passed in by the delegate.
        /// </summary>
        private void UpdateVCAAssignControl(UserControl r, int objtype, AssignVCASvIds SvID)
        {
            // channel names can change, but so can their mode (Stereo or Mono)
            // so we need to get the Channel mode state first

            String LeftName, RightName;
            // Empty defaults reach the extracted method for ids outside the channel name and mode
            // ranges.
            LeftName = RightName = "";
            bool stereo = false;

            // Channel name ids build the names here and then fall through to the final else, which
            // applies them.
            if ((UInt16)SvID >= (UInt16)AssignVCASvIds.ChannelNameSv1 &&
                (UInt16)SvID <= (UInt16)AssignVCASvIds.ChannelNameSv128)
            {
                // Same arithmetic as the broadcast path: ChannelNameSv5 gives chNo 4 and mode id
                // IpChannelMode_005_006.
                UInt16 chNo = (UInt16)((UInt16)SvID - (UInt16)AssignVCASvIds.ChannelNameSv1);
                UInt16 chNo2 = (UInt16)(chNo / 2);
                UInt16 chMode = (UInt16)((UInt16)AssignVCASvIds.IpChannelMode_001_002 + chNo2);
                StateVars chsv, chModeSv;
                chsv = getSV((UInt16)SvID);
                chModeSv = getSV(chMode);
                // A stereo pair is shown only from its left channel, as on the broadcast path.
                if (((StateVarsSwitch)chModeSv).Data == (uint)ChannelModeStatusFlags.Channel_Stereo)
                {
                    // A right channel of a stereo pair returns here without touching the strip.
                    if ((chNo %2) == 0)
                    {
                        stereo = true;
                        LeftName = ((StateVarsString)chsv).Data + ".L";
                        RightName = ((StateVarsString)chsv).Data + ".R";
                    }
                    else
                    {
                        // ignore 2 since stereo implies that it follows the first channel
                        return;
                    }
                }
                else 
                {
                    // Both names are the channel's own name, so the extracted method shows it
                    // unchanged.
                    stereo = false;
                    LeftName = ((StateVarsString)chsv).Data;
                    RightName = ((StateVarsString)chsv).Data;
                }
     
            }

            // IpChannelMode_129_130 is outside this range and goes to the final else, where it
            // matches nothing in the extracted method.
            if ((UInt16)SvID >= (UInt16)AssignVCASvIds.IpChannelMode_001_002 &&
              (UInt16)SvID <= (UInt16)AssignVCASvIds.IpChannelMode_127_128)
            {
                StateVars mode = getSV((UInt16)SvID);
                // Pair index times two gives the left channel's 0-based index, as on the broadcast
                // path.
                UInt16 chMode = (UInt16)((UInt16)SvID - (UInt16)AssignVCASvIds.IpChannelMode_001_002);
                chMode *= 2;// we need the channel number
                StateVars chsv;
                if (((StateVarsSwitch)mode).Data == (uint)ChannelModeStatusFlags.Channel_Stereo)
                {

                    stereo = true;
                    chsv = getSV((UInt16)(AssignVCASvIds.ChannelNameSv1 + chMode));
                    LeftName = ((StateVarsString)chsv).Data + ".L";
                    RightName = ((StateVarsString)chsv).Data + ".R";
                    // we have to use the left hand channel as the index as the message will be
                    // generated for the first channel in the stereo pair
                    SvID = AssignVCASvIds.ChannelNameSv1 + chMode;
                    // Applied directly here because the else below only serves ids outside the
                    // mode range.
                    UpdateVCAAssignControlExtracted(r, SvID, LeftName, RightName, stereo);
                }
                else
                {
                    // As on the all-strips path, both channels of the pair take their own names.
                    stereo = true;
                    // Left and right channels are read separately so each keeps its own name after
                    // leaving stereo.
                    chsv = getSV((UInt16)(AssignVCASvIds.ChannelNameSv1 + chMode));
                    LeftName = ((StateVarsString)chsv).Data;
                    chsv = getSV((UInt16)((UInt16)(AssignVCASvIds.ChannelNameSv1 + chMode) + 1));
                    RightName = ((StateVarsString)chsv).Data;
                    SvID = AssignVCASvIds.ChannelNameSv1 + chMode;
                    UpdateVCAAssignControlExtracted(r, SvID, LeftName, RightName, stereo);
                }
            }
            else
            {
                // Handles blocks, setup names, colour mode and channel names, using the names
                // built in the first branch when there were any.
                UpdateVCAAssignControlExtracted(r, SvID, LeftName, RightName, stereo);
            }
        }



        /// <summary>
        /// Passes the whole MeterData array, unfiltered, to each displayed strip; with no strips
        /// displayed the data is dropped.
        /// </summary>
        public void UpdateVCAMeters(byte[] MeterData)
        {
            foreach (VCAstrip Strip in DisplayedVCAStrips)
            {
               //send the meter data to the vca strip
               // and it will figure out what to do with it
                Strip.MetersVals = MeterData;
            }
        }
    }
}
