/*
 * Keeps the settings of an audio bus selector as state variables in a dictionary keyed by a fixed
 * id layout, and pushes their changes to a window. The base class builds one variable per id for
 * half of MaxOutputChannels bus pairs, and MapSVIdsToWndObjMap links the same ids to a window. The
 * derived class registers the ids with the device manager through an assignment set and writes
 * values coming from the UI with its setters. EntryPointMessage decodes incoming data into the
 * matching variable, then queues a redraw of that id on the window's dispatcher thread. Window
 * updates happen only after MapSVIdsToWndObjMap has been called.
 */
using System;
using System.CodeDom.Compiler;
using Galritra.Objects;
using Galritra.Messages;
using System.Collections.Generic;
using System.Windows;
using Galritra;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using System.Runtime.CompilerServices;

namespace EcoIndependentWindows
{
    /// <summary>
    /// Holds the state variable table and the id-to-window table that bus objects share; the
    /// constructor and MapSVIdsToWndObjMap fill them, not each message.
    /// </summary>
    public class BusCommonObj : Galritra.Objects.SurfaceObject
    {

        /// <summary>
        /// Window last passed to MapSVIdsToWndObjMap; null until then.
        /// </summary>
        public Window bus_wnd;

        private DeviceManager m_DeviceManager;

        public DeviceManager MyDeviceManager
        {
            get
            {
                return m_DeviceManager;
            }
            set
            {
                m_DeviceManager = value;
            }
        }
        public enum BusStateVarsTypes : ushort // ushort
        {
            BusSvByte = 0,
            BusSvFreq = 1,
            BusSvGain = 2,
            BusSvQ = 3,
            BusSvSwitch = 4,
            BusSvString = 5,
            BusSvTime = 6,
            BusSvDegrees = 7
        }

        /// <summary>
        /// Id layout of the state variables: four blocks plus one extra id, each block addressed as
        /// base plus offset. Names take 0–63 and modes 64–127, alternating left (even) and right
        /// (odd) for each bus pair. Widths take 128–159 with one id per pair, sources take 160–223
        /// alternating like names, and 224 holds the project location. For the third pair, the name
        /// ids are 4 and 5, mode ids 68 and 69, width id 130, and source ids 164 and 165.
        /// </summary>
        public enum BusesSvIds : ushort
        {
            BusA_LeftName = 0,
            BusA_RightName = 1,
            BusB_LeftName = 2,
            BusB_RightName = 3,
            BusC_LeftName = 4,
            BusC_RightName = 5,
            BusD_LeftName = 6,
            BusD_RightName = 7,
            BusE_LeftName = 8,
            BusE_RightName = 9,
            BusF_LeftName = 10,
            BusF_RightName = 11,
            BusG_LeftName = 12,
            BusG_RightName = 13,
            BusH_LeftName = 14,
            BusH_RightName = 15,
            BusI_LeftName = 16,
            BusI_RightName = 17,
            BusJ_LeftName = 18,
            BusJ_RightName = 19,
            BusK_LeftName = 20,
            BusK_RightName = 21,
            BusL_LeftName = 22,
            BusL_RightName = 23,
            BusM_LeftName = 24,
            BusM_RightName = 25,
            BusN_LeftName = 26,
            BusN_RightName = 27,
            BusO_LeftName = 28,
            BusO_RightName = 29,
            BusP_LeftName = 30,
            BusP_RightName = 31,
            BusQ_LeftName = 32,
            BusQ_RightName = 33,
            BusR_LeftName = 34,
            BusR_RightName = 35,
            BusS_LeftName = 36,
            BusS_RightName = 37,
            BusT_LeftName = 38,
            BusT_RightName = 39,
            BusU_LeftName = 40,
            BusU_RightName = 41,
            BusV_LeftName = 42,
            BusV_RightName = 43,
            BusW_LeftName = 44,
            BusW_RightName = 45,
            BusX_LeftName = 46,
            BusX_RightName = 47,
            BusY_LeftName = 48,
            BusY_RightName = 49,
            BusZ_LeftName = 50,
            BusZ_RightName = 51,
            BusAA_LeftName = 52,
            BusAA_RightName = 53,
            BusAB_LeftName = 54,
            BusAB_RightName = 55,
            BusAC_LeftName = 56,
            BusAC_RightName = 57,
            BusAD_LeftName = 58,
            BusAD_RightName = 59,
            BusEC_LeftName = 60,
            BusAE_RightName = 61,
            BusAF_LeftName = 62,
            BusAF_RightName = 63,

            BusA_LeftMode = 64,
            BusA_RightMode = 65,
            BusB_LeftMode = 66,
            BusB_RightMode = 67,
            BusC_LeftMode = 68,
            BusC_RightMode = 69,
            BusD_LeftMode = 70,
            BusD_RightMode = 71,
            BusE_LeftMode = 72,
            BusE_RightMode = 73,
            BusF_LeftMode = 74,
            BusF_RightMode = 75,
            BusG_LeftMode = 76,
            BusG_RightMode = 77,
            BusH_LeftMode = 78,
            BusH_RightMode = 79,
            BusI_LeftMode = 80,
            BusI_RightMode = 81,
            BusJ_LeftMode = 82,
            BusJ_RightMode = 83,
            BusK_LeftMode = 84,
            BusK_RightMode = 85,
            BusL_LeftMode = 86,
            BusL_RightMode = 87,
            BusM_LeftMode = 88,
            BusM_RightMode = 89,
            BusN_LeftMode = 90,
            BusN_RightMode = 91,
            BusO_LeftMode = 92,
            BusO_RightMode = 93,
            BusP_LeftMode = 94,
            BusP_RightMode = 95,
            BusQ_LeftMode = 96,
            BusQ_RightMode = 97,
            BusR_LeftMode = 98,
            BusR_RightMode = 99,
            BusS_LeftMode = 100,
            BusS_RightMode = 101,
            BusT_LeftMode = 102,
            BusT_RightMode = 103,
            BusU_LeftMode = 104,
            BusU_RightMode = 105,
            BusV_LeftMode = 106,
            BusV_RightMode = 107,
            BusW_LeftMode = 108,
            BusW_RightMode = 109,
            BusX_LeftMode = 110,
            BusX_RightMode = 111,
            BusY_LeftMode = 112,
            BusY_RightMode = 113,
            BusZ_LeftMode = 114,
            BusZ_RightMode = 115,
            BusAA_LeftMode = 116,
            BusAA_RightMode = 117,
            BusAB_LeftMode = 118,
            BusAB_RightMode = 119,
            BusAC_LeftMode = 120,
            BusAC_RightMode = 121,
            BusAD_LeftMode = 122,
            BusAD_RightMode = 123,
            BusAE_LeftMode = 124,
            BusAE_RightMode = 125,
            BusAF_LeftMode = 126,
            BusAF_RightMode = 127,

            BusA_WidthMode = 128,
            BusB_WidthMode = 129,
            BusC_WidthMode = 130,
            BusD_WidthMode = 131,
            BusE_WidthMode = 132,
            BusF_WidthMode = 133,
            BusG_WidthMode = 134,
            BusH_WidthMode = 135,
            BusI_WidthMode = 136,
            BusJ_WidthMode = 137,
            BusK_WidthMode = 138,
            BusL_WidthMode = 139,
            BusM_WidthMode = 140,
            BusN_WidthMode = 141,
            BusO_WidthMode = 142,
            BusP_WidthMode = 143,
            BusQ_WidthMode = 144,
            BusR_WidthMode = 145,
            BusS_WidthMode = 146,
            BusT_WidthMode = 147,
            BusU_WidthMode = 148,
            BusV_WidthMode = 149,
            BusW_WidthMode = 150,
            BusX_WidthMode = 151,
            BusY_WidthMode = 152,
            BusZ_WidthMode = 153,
            BusAA_WidthMode = 154,
            BusAB_WidthMode = 155,
            BusAC_WidthMode = 156,
            BusAD_WidthMode = 157,
            BusAE_WidthMode = 158,
            BusAF_WidthMode = 159,

            BusA_LeftSource = 160,
            BusA_RightSource = 161,
            BusB_LeftSource = 162,
            BusB_RightSource = 163,
            BusC_LeftSource = 164,
            BusC_RightSource = 165,
            BusD_LeftSource = 166,
            BusD_RightSource = 167,
            BusE_LeftSource = 168,
            BusE_RightSource = 169,
            BusF_LeftSource = 170,
            BusF_RightSource = 171,
            BusG_LeftSource = 172,
            BusG_RightSource = 173,
            BusH_LeftSource = 174,
            BusH_RightSource = 175,
            BusI_LeftSource = 176,
            BusI_RightSource = 177,
            BusJ_LeftSource = 178,
            BusJ_RightSource = 179,
            BusK_LeftSource = 180,
            BusK_RightSource = 181,
            BusL_LeftSource = 182,
            BusL_RightSource = 183,
            BusM_LeftSource = 184,
            BusM_RightSource = 185,
            BusN_LeftSource = 186,
            BusN_RightSource = 187,
            BusO_LeftSource = 188,
            BusO_RightSource = 189,
            BusP_LeftSource = 190,
            BusP_RightSource = 191,
            BusQ_LeftSource = 192,
            BusQ_RightSource = 193,
            BusR_LeftSource = 194,
            BusR_RightSource = 195,
            BusS_LeftSource = 196,
            BusS_RightSource = 197,
            BusT_LeftSource = 198,
            BusT_RightSource = 199,
            BusU_LeftSource = 200,
            BusU_RightSource = 201,
            BusV_LeftSource = 202,
            BusV_RightSource = 203,
            BusW_LeftSource = 204,
            BusW_RightSource = 205,
            BusX_LeftSource = 206,
            BusX_RightSource = 207,
            BusY_LeftSource = 208,
            BusY_RightSource = 209,
            BusZ_LeftSource = 210,
            BusZ_RightSource = 211,
            BusAA_LeftSource = 212,
            BusAA_RightSource = 213,
            BusAB_LeftSource = 214,
            BusAB_RightSource = 215,
            BusAC_LeftSource = 216,
            BusAC_RightSource = 217,
            BusAD_LeftSource = 218,
            BusAD_RightSource = 219,
            BusAE_LeftSource = 220,
            BusAE_RightSource = 221,
            BusAF_LeftSource = 222,
            BusAF_RightSource = 223,

            ProjectLocation = 224,

            // The block starts under the names the setup objects and window use.
            BUS_1_NAME = BusA_LeftName,
            BUS_1_CONTROL_MODE = BusA_LeftMode,
            BUS_1_STEREO_MODE = BusA_WidthMode,
            BUS_1_POST_PRE = BusA_LeftSource,
            BusControlName = BusA_LeftName,
            BusControlMode = BusA_LeftMode,
            BusStereoMode = BusA_WidthMode,
            BusPostPreMode = BusA_LeftSource,
            UserSettingsPath = ProjectLocation,

            // No state variable is kept for it, so its updates are logged as unknown.
            BusesSetup_Channel_Selected = 225
        }
        /// <summary>
        /// Every state variable this object owns, keyed by id. The constructor fills it once, and a
        /// lookup for an id it never added gives null.
        /// </summary>
        public Dictionary<BusesSvIds, StateVars> SvMap = new Dictionary<BusesSvIds, StateVars>();
        /// <summary>
        /// Which window to refresh when each id changes. It stays empty until MapSVIdsToWndObjMap
        /// runs, so EntryPointMessage makes no UI updates before then.
        /// </summary>
        public Dictionary<BusesSvIds, object> WindObjMap = new Dictionary<BusesSvIds, object>();
        /// <summary>
        /// Builds the variables for every bus pair up front, so message decoding and the setters
        /// always find an existing object to write into.
        /// </summary>
        public BusCommonObj(DeviceManager dm) : base(dm)
        {

            MyDeviceManager = dm;


            // Any exception, such as Add meeting a key already present, stops the filling at that
            // point and is logged, which leaves the remaining ids without variables.
            try
            {
                
                // Each counter walks one block of BusesSvIds: i and m the left and right names, j
                // and n the left and right modes, k the pair width, l and p the left and right
                // sources.
                ushort i = 0;
                ushort j = 64;
                ushort k = 128;
                ushort l = 160;
                ushort m = 1;
                ushort n = 65;
                ushort p = 161;

                // One pass per bus pair, adding seven variables: pass 0 adds ids 0, 64, 128, 160,
                // 1, 65, 161, and pass 1 adds 2, 66, 129, 162, 3, 67, 163. Once the pair count
                // passes 32, the name counter reaches 64 and meets a mode id already added, so Add
                // throws.
                for (int busIndex = 0, loopTo = Convert.ToInt32(MaxOutputChannels / 2); busIndex < loopTo; busIndex++)
                {
                    // NOTE: When we write to these SVs, we can use either the BusesSvIds enum or we can just use Left Name + busIndex * 2 and Right Name +busIndex * 2, (considering memory mapping is correct)
                    SvMap.Add((BusesSvIds)i, new StateVarsString("Test Name LEFT A", false, false) { Parent = this });
                    // Modes, widths and sources all start at 1 and names start with placeholder
                    // strings, until decoded messages overwrite them.
                    SvMap.Add((BusesSvIds)j, new StateVarsSwitch(Convert.ToByte(1), false, false) { Parent = this });
                    SvMap.Add((BusesSvIds)k, new StateVarsSwitch(Convert.ToByte(1), false, false) { Parent = this });
                    SvMap.Add((BusesSvIds)l, new StateVarsSwitch(Convert.ToByte(1), false, false) { Parent = this });
                    SvMap.Add((BusesSvIds)m, new StateVarsString("Test Name RIGHT A", false, false) { Parent = this });
                    SvMap.Add((BusesSvIds)n, new StateVarsSwitch(Convert.ToByte(1), false, false) { Parent = this });
                    SvMap.Add((BusesSvIds)p, new StateVarsSwitch(Convert.ToByte(1), false, false) { Parent = this });

                    // Left and right counters step by 2 because the left and right ids of one pair
                    // sit side by side.
                    i += 2;
                    j += 2;
                    // The width counter steps by 1 because each pair has a single width id.
                    k += 1;
                    l += 2;
                    m += 2;
                    n += 2;
                    p += 2;
                }

                // Added outside the loop because there is one ProjectLocation for the whole
                // object, not one per bus.
                SvMap.Add(BusesSvIds.ProjectLocation, new StateVarsString("", false, false) { Parent = this });

                
            }
            catch (Exception e)
            {
                // Failures are only logged; the object still exists with whatever part of SvMap
                // was filled.
                Logger.Write(string.Format("Exception {0}", e), MelriRa.Properties.ClassSettings.Default.ProcessName);
            }
        }
        /// <summary>
        /// Points every bus id and ProjectLocation at the given window so EntryPointMessage knows
        /// where to send redraws. Unlike the constructor, it counts per channel: ids 0 to
        /// MaxOutputChannels - 1 in the name, mode and source blocks, plus half as many width ids.
        /// </summary>
        public void MapSVIdsToWndObjMap(Window wnd)
        {
            bus_wnd = wnd;
            // Clearing first lets a later call rebind every id to a new window without Add
            // throwing on keys from the previous call.
            WindObjMap.Clear();

            // If MaxOutputChannels is above 64, the name ids run into the mode ids and Add throws
            // to the caller, because this method has no catch.
            for (ushort id = 0; id < MaxOutputChannels; id++)
            {
                // When we write to these SVs, we can use either the BusesSvIds enum or we can just use Left Name + busIndex * 2 and Right Name +busIndex * 2, (considering memory mapping is correct)
                WindObjMap.Add((BusesSvIds)(Convert.ToUInt16(0 + id)), wnd);
                WindObjMap.Add((BusesSvIds)(64 + id), wnd);
                WindObjMap.Add((BusesSvIds)(160 + id), wnd);
            }

            // One width id per pair: with 8 channels this adds 128 through 131.
            for (ushort id = 0; id < MaxOutputChannels / 2; id++)
                WindObjMap.Add((BusesSvIds)(128 + id), wnd);

            WindObjMap.Add(BusesSvIds.ProjectLocation, wnd);
        }

    }
    /// <summary>
    /// Bus selector that ties the shared tables to the device and to a BusSelectorWnd. Incoming
    /// data reaches the window only after MapSVIdsToWndObjMap has bound it.
    /// </summary>
    public class BusSelectorObjW : BusCommonObj
    {
        private Type m_ObjectType;
        public Type ObjectType
        {
            get
            {
                return m_ObjectType;
            }
            set
            {
                m_ObjectType = value;
            }
        }
        /// <summary>
        /// The set built by the last CreateAssignementSetForBusSelector call; each call replaces
        /// it.
        /// </summary>
        private AssignmentSet AssChannelIpBuses;

        public BusSelectorObjW(DeviceManager dm) : base(dm)
        {

        }

        /// <summary>
        /// busindex is 1-based, and each pair of buses shares one width id at 128 + (busindex - 1)
        /// / 2. Bus 3 or 4 gives 2 / 2 or 3 / 2, which is 1, so id 129. Bus 0 gives -1 / 2, which
        /// C# truncates to 0, so it also lands on 128.
        /// </summary>
        public void SetBusStereoMode(int busindex, bool stereovalue)
        {
            StateVars sv;
            var isOdd = SharedResources.Utils.IsOdd(busindex);
            int idx = (busindex - 1) / 2;
            // An id missing from SvMap leaves sv null, and the write below then throws a
            // NullReferenceException to the caller.
            SvMap.TryGetValue((BusesSvIds)(128 + idx), out sv);
            var newval = (StateVarsSwitch)sv;
            // newval and sv are the same object, so the 1 or 0 written here is the value that
            // NotifySubscriber sends.
            if (stereovalue)
                newval.Data = 1;
            else
                newval.Data = 0;
            sv.NotifySubscriber();
        }
        /// <summary>
        /// Writes one bus's mode to id 64 + busindex - 1, so bus 3 maps to id 66 and bus 4 to id
        /// 67. Left and right follow from whether busindex is odd or even.
        /// </summary>
        public void SetBusControlMode(int busindex, bool isleft, int controlmode)
        {
            // A negative mode leaves the variable untouched and sends nothing.
            if (controlmode < 0)
                return;
            int idx = (busindex - 1) / 2;
            busindex = busindex - 1;
            StateVars sv;
            SvMap.TryGetValue((BusesSvIds)(64 + busindex), out sv);
            var newval = (StateVarsSwitch)sv;
            // In an unchecked context the cast keeps only the low 8 bits, so 256 would store 0.
            newval.Data = (byte)controlmode;
            sv.NotifySubscriber();
        }

        /// <summary>
        /// Builds and activates an assignment set that links this object, by Name, to the audio
        /// rack named in Globals for every bus id, each with monitor-and-control and on-change
        /// events. Each local id is paired with a number from its own block: modes 64+i with 205+i,
        /// names 0+i with 133+i, sources 160+i with 306+i, and widths 128+i with 274+i. For channel
        /// 2 that gives 66↔207, 2↔135 and 162↔308. ProjectLocation is not assigned.
        /// </summary>
        public AssignmentSet CreateAssignementSetForBusSelector(string objname)
        {
            AssChannelIpBuses = new AssignmentSet(objname, MyDeviceManager);
            for (ushort i = 0; i < MaxOutputChannels; i++)
            {
                AssChannelIpBuses.AddAssignment(Name, Globals.STR_AudioRackName, Convert.ToUInt16(205 + i), Convert.ToUInt16(64 + i), Convert.ToUInt16(64 + i), Message.eConnectionControlCodes.MONITOR_AND_CONTROL, Message.eEventMode.ON_CHANGE);
                AssChannelIpBuses.AddAssignment(Name, Globals.STR_AudioRackName, Convert.ToUInt16(133 + i), Convert.ToUInt16(0 + i), Convert.ToUInt16(0 + i), Message.eConnectionControlCodes.MONITOR_AND_CONTROL, Message.eEventMode.ON_CHANGE);
                AssChannelIpBuses.AddAssignment(Name, Globals.STR_AudioRackName, Convert.ToUInt16(306 + i), Convert.ToUInt16(160 + i), Convert.ToUInt16(160 + i), Message.eConnectionControlCodes.MONITOR_AND_CONTROL, Message.eEventMode.ON_CHANGE);
            }

            for (ushort i = 0; i < MaxOutputChannels / 2; i++)
                AssChannelIpBuses.AddAssignment(Name, Globals.STR_AudioRackName, Convert.ToUInt16(274 + i), Convert.ToUInt16(128 + i), Convert.ToUInt16(128 + i), Message.eConnectionControlCodes.MONITOR_AND_CONTROL, Message.eEventMode.ON_CHANGE);

            // The caller receives a set that is already active.
            AssChannelIpBuses.ActivateSet();
            return AssChannelIpBuses;
        }

        /// <summary>
        /// Handles device messages. A data message is decoded into the variable for its id, and if
        /// a window is bound to that id, a redraw is queued on that window's dispatcher. Other
        /// message types go to the base class.
        /// </summary>
        public override ushort EntryPointMessage(Message message)
        {
            try
            {
                if (message.MessageType == Message.eMsgType.DataMsg)
                {
                    var id = message.SvParamID;
                    
                    StateVars sv;
                    SvMap.TryGetValue((BusesSvIds)id, out sv);
                    this.DecodeMessage(message, sv);

                    object windobj;
                    WindObjMap.TryGetValue((BusesSvIds)id, out windobj);
                    // An id with no window gives null here, and casting null to Window does not
                    // throw, so the message is decoded but nothing is redrawn.
                    var wind = (Window)windobj;
                    // ObjType is read now and passed along with the window and the id.
                    int type = ObjType;
                    
                    // BeginInvoke only queues the call. The dispatcher thread reads the variable
                    // from SvMap later, so it shows the value held at that moment, which may come
                    // from a newer message.
                    if(wind != null)
                         wind.Dispatcher.BeginInvoke(new UpdateBusesSetupStatus(UpdateBusSelectorControl), wind, type, (BusesSvIds)id);
                }
                else
                    base.EntryPointMessage(message);
            }
            catch (Exception e)
            {
                // Any exception is logged with this object's Name and then the full exception
                // text, and the caller still gets 0.
                Logger.Write(string.Format("Can't find SV in this BusesSetup object {0}", Name), MelriRa.Properties.ClassSettings.Default.ProcessName);
                Logger.Write(string.Format(e.ToString()), MelriRa.Properties.ClassSettings.Default.ProcessName);
            }
            // The result of base.EntryPointMessage is not passed on, so every path returns 0.
            return 0;
        }

        /// <summary>
        /// Gives the variable for an id, or null when SvMap has none, as for
        /// BusesSetup_Channel_Selected.
        /// </summary>
        public override StateVars getSV(ushort SvNumber)
        {
            StateVars v;
            SvMap.TryGetValue((BusesSvIds)SvNumber, out v);
            return v;
        }

        /// <summary>
        /// Matches UpdateBusSelectorControl so it can be passed to Dispatcher.BeginInvoke with the
        /// window, type and id as arguments.
        /// </summary>
        private delegate void UpdateBusesSetupStatus(Window r, int objtype, BusesSvIds SvID);
        /// <summary>
        /// Runs on the window's dispatcher thread. It finds the block the id falls in, turns the id
        /// into 1-based bus numbers, and calls the matching setter on the window. Ids in no block,
        /// such as ProjectLocation, change nothing.
        /// </summary>
        private void UpdateBusSelectorControl(Window r, int objtype, BusesSvIds SvID)
        {
            // A window that is not a BusSelectorWnd gets no update.
            var wind = r as BusSelectorWnd;
            if(wind != null)
            {
                if ((ushort)SvID < MaxOutputChannels)
                {
                    StateVars tmp;
                    // If the id has no variable, reading Data throws here on the dispatcher
                    // thread, outside the catch in EntryPointMessage.
                    SvMap.TryGetValue(SvID, out tmp);
                    var newval = (StateVarsString)tmp;
                    var busname = newval.Data;
                    // Name ids map directly to buses: id 0 is bus 1 and id 5 is bus 6.
                    int index = (int)SvID;
                    wind.SetBusControlName(index + 1, busname);
                }
                else if ((ushort)SvID >= (ushort)64 && (ushort)SvID < (ushort)(64 + MaxOutputChannels))
                {
                    StateVars tmp;
                    SvMap.TryGetValue(SvID, out tmp);
                    // Mode id 66 gives index 2, so bus 3 is set.
                    var index = (int)SvID - 64;
                    var newval = (StateVarsSwitch)tmp;
                    var mode = newval.Data;
                    wind.SetBusMode(index + 1, newval.Data);
                }
                else if ((ushort)SvID >= (ushort)(128) && (ushort)SvID < (ushort)(128 + MaxOutputChannels / 2))
                {
                    StateVars tmp;
                    SvMap.TryGetValue(SvID, out tmp);
                    var index = (int)SvID - 128;
                    var newval = (StateVarsSwitch)tmp;
                    // A width id covers two buses: id 129 gives index 1, and buses 3 and 4 both
                    // get the value.
                    wind.SetBusWidth(index * 2 + 1, index * 2 + 2, newval.Data);
                }
                else if ((ushort)SvID >= (ushort)(160) && (ushort)SvID < (ushort)(160 + MaxOutputChannels))
                {
                    StateVars tmp;
                    SvMap.TryGetValue(SvID, out tmp);
                    // Source id 161 gives index 1, which is bus 2.
                    var index = (int)SvID - 160;
                    var newval = (StateVarsSwitch)tmp;
                    var isrc = newval.Data;
                    wind.SetBusSource(index + 1, isrc);
                }
            }
        }
    }
}
