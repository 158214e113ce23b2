/*
 * Keeps a device's graphic EQ state and a WPF graphic EQ control in step: 31 band levels plus
 * bypass and flat switches, each tracked as a state variable. The constructor registers every
 * state variable in SvMap and makes this object its parent, and CreateAssignementSetForGEQ builds
 * the assignment set that connects the status ids to the device. MapSVIdsToWndObjMap must be
 * called with a BusGEQ window before data arrives, because EntryPointMessage decodes each data
 * message into its state variable, runs any switch handler, and then queues UpdateSingleGEQ on
 * that window control's dispatcher. Bypass and flat status replies make the matching Changed
 * switch hold the opposite value, and HardwareEvent publishes that Changed switch when the
 * matching button is clicked.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using EcoIndependentWindows;
using Galritra.Messages;
using Etype_MainSurface;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using MelriRa.Properties;

namespace Galritra.Objects
{
    #region FollowGEQObj

    public class FollowGEQObj : SurfaceObject
    {
        /// <summary>
        /// DeviceManager passed to the constructor; kept so that CreateAssignementSetForGEQ can
        /// give it to each new AssignmentSet.
        /// </summary>
        private DeviceManager MyDm;

        /// <summary>
        /// State variable ids, numbered implicitly from ChannelName = 0: BAND1..BAND31 Changed are
        /// 1..31, BYPASS_Changed is 32, FLAT_Changed is 33, BAND1..BAND31 Status are 34..64,
        /// BYPASS_Status is 65 and FLAT_Status is 66. These numbers are the ushort keys of SvMap,
        /// SvFunctionMap and WindObjMap and the ids sent in the assignments, so inserting or
        /// reordering a member shifts every later value.
        /// </summary>
        public enum GraphicEQSvIds : ushort
        {

            /// <summary>
            /// Zero is also the last argument of the first assignment in
            /// CreateAssignementSetForGEQ.
            /// </summary>
            ChannelName = 0,
            /// <summary>
            /// The Changed ids hold values that are published back out; EntryPointMessage does not
            /// send them to the window, because WindObjMap has no Changed keys.
            /// </summary>
            GEQ_BAND1_ChangedSV,
            GEQ_BAND2_ChangedSV,
            GEQ_BAND3_ChangedSV,
            GEQ_BAND4_ChangedSV,
            GEQ_BAND5_ChangedSV,
            GEQ_BAND6_ChangedSV,
            GEQ_BAND7_ChangedSV,
            GEQ_BAND8_ChangedSV,
            GEQ_BAND9_ChangedSV,
            GEQ_BAND10_ChangedSV,
            GEQ_BAND11_ChangedSV,
            GEQ_BAND12_ChangedSV,
            GEQ_BAND13_ChangedSV,
            GEQ_BAND14_ChangedSV,
            GEQ_BAND15_ChangedSV,
            GEQ_BAND16_ChangedSV,
            GEQ_BAND17_ChangedSV,
            GEQ_BAND18_ChangedSV,
            GEQ_BAND19_ChangedSV,
            GEQ_BAND20_ChangedSV,
            GEQ_BAND21_ChangedSV,
            GEQ_BAND22_ChangedSV,
            GEQ_BAND23_ChangedSV,
            GEQ_BAND24_ChangedSV,
            GEQ_BAND25_ChangedSV,
            GEQ_BAND26_ChangedSV,
            GEQ_BAND27_ChangedSV,
            GEQ_BAND28_ChangedSV,
            GEQ_BAND29_ChangedSV,
            GEQ_BAND30_ChangedSV,
            GEQ_BAND31_ChangedSV,
            /// <summary>
            /// Set by processSwitchReturn to the opposite of GEQ_BYPASS_StatusSV and published when
            /// the bypass button is clicked.
            /// </summary>
            GEQ_BYPASS_ChangedSV,
            GEQ_FLAT_ChangedSV,
            /// <summary>
            /// Status ids receive the device's reported values; each one is connected in
            /// CreateAssignementSetForGEQ and mapped to the window control in MapSVIdsToWndObjMap.
            /// </summary>
            GEQ_BAND1_StatusSV,
            GEQ_BAND2_StatusSV,
            GEQ_BAND3_StatusSV,
            GEQ_BAND4_StatusSV,
            GEQ_BAND5_StatusSV,
            GEQ_BAND6_StatusSV,
            GEQ_BAND7_StatusSV,
            GEQ_BAND8_StatusSV,
            GEQ_BAND9_StatusSV,
            GEQ_BAND10_StatusSV,
            GEQ_BAND11_StatusSV,
            GEQ_BAND12_StatusSV,
            GEQ_BAND13_StatusSV,
            GEQ_BAND14_StatusSV,
            GEQ_BAND15_StatusSV,
            GEQ_BAND16_StatusSV,
            GEQ_BAND17_StatusSV,
            GEQ_BAND18_StatusSV,
            GEQ_BAND19_StatusSV,
            GEQ_BAND20_StatusSV,
            GEQ_BAND21_StatusSV,
            GEQ_BAND22_StatusSV,
            GEQ_BAND23_StatusSV,
            GEQ_BAND24_StatusSV,
            GEQ_BAND25_StatusSV,
            GEQ_BAND26_StatusSV,
            GEQ_BAND27_StatusSV,
            GEQ_BAND28_StatusSV,
            GEQ_BAND29_StatusSV,
            GEQ_BAND30_StatusSV,
            GEQ_BAND31_StatusSV,
            /// <summary>
            /// Bypass and flat status ids are the only keys in SvFunctionMap, so only these two run
            /// extra logic on arrival.
            /// </summary>
            GEQ_BYPASS_StatusSV,
            GEQ_FLAT_StatusSV,
        }

        /// <summary>
        /// Signature of the per-id handlers kept in SvFunctionMap; EntryPointMessage passes the id
        /// of the message it just decoded.
        /// </summary>
        public delegate void CommandHandler(GraphicEQSvIds SvID);


        /// <summary>
        /// Id-to-state-variable lookup used by message decoding, getSV, the switch handler and
        /// HardwareEvent; filled with all 67 ids in the constructor, and Add throws on a duplicate
        /// key.
        /// </summary>
        public Dictionary<GraphicEQSvIds, StateVars> SvMap = new Dictionary<GraphicEQSvIds, StateVars>();

        /// <summary>
        /// Extra handlers keyed by the raw ushort id; an id with no entry is simply skipped by
        /// EntryPointMessage through the null-conditional invoke.
        /// </summary>
        public Dictionary<UInt16, FollowGEQObj.CommandHandler> SvFunctionMap = new Dictionary<UInt16, FollowGEQObj.CommandHandler>();

        /// <summary>
        /// Id-to-control lookup; it stays null until MapSVIdsToWndObjMap runs, and
        /// EntryPointMessage reads it on every data message, so that call has to come first or the
        /// lookup throws and the message is only logged.
        /// </summary>
        public Dictionary<UInt16, object> WindObjMap;
        /// <summary>
        /// Window most recently given to MapSVIdsToWndObjMap.
        /// </summary>
        public Window geq_wnd;

        /// <summary>
        /// The state variables are fields so that processSwitchReturn and UpdateSingleGEQ can reach
        /// them directly; the constructor puts these same instances into SvMap, so a value decoded
        /// through SvMap is the value read from the field.
        /// </summary>
        StateVarsString ChannelSV = new StateVarsString("Test Name", false, false);
        /// <summary>
        /// Band state variables use StateVarsGain; the starting values differ per field, and each
        /// is overwritten when the device sends that id.
        /// </summary>
        StateVarsGain GEQ_BAND1_StatusSV = new StateVarsGain(100.0f, false, false);
        StateVarsGain GEQ_BAND1_ChangedSV = new StateVarsGain(100.0f, false, false);
        StateVarsGain GEQ_BAND2_StatusSV = new StateVarsGain(100.0f, false, false);
        StateVarsGain GEQ_BAND2_ChangedSV = new StateVarsGain(100.0f, false, false);
        StateVarsGain GEQ_BAND3_StatusSV = new StateVarsGain(700.0f, false, false);
        StateVarsGain GEQ_BAND3_ChangedSV = new StateVarsGain(100.0f, false, false);
        StateVarsGain GEQ_BAND4_StatusSV = new StateVarsGain(39.0f, false, false);
        StateVarsGain GEQ_BAND4_ChangedSV = new StateVarsGain(100.0f, false, false);
        StateVarsGain GEQ_BAND5_StatusSV = new StateVarsGain(100.0f, false, false);
        StateVarsGain GEQ_BAND5_ChangedSV = new StateVarsGain(100.0f, false, false);
        StateVarsGain GEQ_BAND6_StatusSV = new StateVarsGain(10.0f, false, false);
        StateVarsGain GEQ_BAND6_ChangedSV = new StateVarsGain(100.0f, false, false);
        StateVarsGain GEQ_BAND7_StatusSV = new StateVarsGain(100.0f, false, false);
        StateVarsGain GEQ_BAND7_ChangedSV = new StateVarsGain(100.0f, false, false);
        StateVarsGain GEQ_BAND8_StatusSV = new StateVarsGain(100.0f, false, false);
        StateVarsGain GEQ_BAND8_ChangedSV = new StateVarsGain(100.0f, false, false);
        StateVarsGain GEQ_BAND9_StatusSV = new StateVarsGain(100.0f, false, false);
        StateVarsGain GEQ_BAND9_ChangedSV = new StateVarsGain(100.0f, false, false);
        StateVarsGain GEQ_BAND10_StatusSV = new StateVarsGain(100.0f, false, false);
        StateVarsGain GEQ_BAND10_ChangedSV = new StateVarsGain(100.0f, false, false);
        StateVarsGain GEQ_BAND11_StatusSV = new StateVarsGain(100.0f, false, false);
        StateVarsGain GEQ_BAND11_ChangedSV = new StateVarsGain(100.0f, false, false);
        StateVarsGain GEQ_BAND12_StatusSV = new StateVarsGain(100.0f, false, false);
        StateVarsGain GEQ_BAND12_ChangedSV = new StateVarsGain(100.0f, false, false);
        StateVarsGain GEQ_BAND13_StatusSV = new StateVarsGain(100.0f, false, false);
        StateVarsGain GEQ_BAND13_ChangedSV = new StateVarsGain(-50.0f, false, false);
        StateVarsGain GEQ_BAND14_StatusSV = new StateVarsGain(100.0f, false, false);
        StateVarsGain GEQ_BAND14_ChangedSV = new StateVarsGain(100.0f, false, false);
        StateVarsGain GEQ_BAND15_StatusSV = new StateVarsGain(100.0f, false, false);
        StateVarsGain GEQ_BAND15_ChangedSV = new StateVarsGain(100.0f, false, false);
        StateVarsGain GEQ_BAND16_StatusSV = new StateVarsGain(-100.0f, false, false);
        StateVarsGain GEQ_BAND16_ChangedSV = new StateVarsGain(100.0f, false, false);
        StateVarsGain GEQ_BAND17_StatusSV = new StateVarsGain(100.0f, false, false);
        StateVarsGain GEQ_BAND17_ChangedSV = new StateVarsGain(100.0f, false, false);
        StateVarsGain GEQ_BAND18_StatusSV = new StateVarsGain(100.0f, false, false);
        StateVarsGain GEQ_BAND18_ChangedSV = new StateVarsGain(100.0f, false, false);
        StateVarsGain GEQ_BAND19_StatusSV = new StateVarsGain(100.0f, false, false);
        StateVarsGain GEQ_BAND19_ChangedSV = new StateVarsGain(100.0f, false, false);
        StateVarsGain GEQ_BAND20_StatusSV = new StateVarsGain(100.0f, false, false);
        StateVarsGain GEQ_BAND20_ChangedSV = new StateVarsGain(100.0f, false, false);
        StateVarsGain GEQ_BAND21_StatusSV = new StateVarsGain(100.0f, false, false);
        StateVarsGain GEQ_BAND21_ChangedSV = new StateVarsGain(100.0f, false, false);
        StateVarsGain GEQ_BAND22_StatusSV = new StateVarsGain(100.0f, false, false);
        StateVarsGain GEQ_BAND22_ChangedSV = new StateVarsGain(100.0f, false, false);
        StateVarsGain GEQ_BAND23_StatusSV = new StateVarsGain(100.0f, false, false);
        StateVarsGain GEQ_BAND23_ChangedSV = new StateVarsGain(100.0f, false, false);
        StateVarsGain GEQ_BAND24_StatusSV = new StateVarsGain(100.0f, false, false);
        StateVarsGain GEQ_BAND24_ChangedSV = new StateVarsGain(100.0f, false, false);
        StateVarsGain GEQ_BAND25_StatusSV = new StateVarsGain(100.0f, false, false);
        StateVarsGain GEQ_BAND25_ChangedSV = new StateVarsGain(100.0f, false, false);
        StateVarsGain GEQ_BAND26_StatusSV = new StateVarsGain(100.0f, false, false);
        StateVarsGain GEQ_BAND26_ChangedSV = new StateVarsGain(100.0f, false, false);
        StateVarsGain GEQ_BAND27_StatusSV = new StateVarsGain(100.0f, false, false);
        StateVarsGain GEQ_BAND27_ChangedSV = new StateVarsGain(100.0f, false, false);
        StateVarsGain GEQ_BAND28_StatusSV = new StateVarsGain(100.0f, false, false);
        StateVarsGain GEQ_BAND28_ChangedSV = new StateVarsGain(100.0f, false, false);
        StateVarsGain GEQ_BAND29_StatusSV = new StateVarsGain(100.0f, false, false);
        StateVarsGain GEQ_BAND29_ChangedSV = new StateVarsGain(100.0f, false, false);
        StateVarsGain GEQ_BAND30_StatusSV = new StateVarsGain(-55.0f, false, false);
        StateVarsGain GEQ_BAND30_ChangedSV = new StateVarsGain(100.0f, false, false);
        StateVarsGain GEQ_BAND31_StatusSV = new StateVarsGain(60.0f, false, false);
        StateVarsGain GEQ_BAND31_ChangedSV = new StateVarsGain(100.0f, false, false);
        /// <summary>
        /// Bypass and flat use StateVarsSwitch, whose Data is compared with 1 in
        /// processSwitchReturn and copied to the control in UpdateSingleGEQ.
        /// </summary>
        StateVarsSwitch GEQ_BYPASS_StatusSV = new StateVarsSwitch(0, false, false);
        StateVarsSwitch GEQ_BYPASS_ChangedSV = new StateVarsSwitch(0, false, false);
        StateVarsSwitch GEQ_FLAT_StatusSV = new StateVarsSwitch(0, false, false);
        StateVarsSwitch GEQ_FLAT_ChangedSV = new StateVarsSwitch(0, false, false);

        /// <summary>
        /// Registers the switch handlers, fills SvMap and sets each state variable's parent; the
        /// window map is left for MapSVIdsToWndObjMap.
        /// </summary>
        public FollowGEQObj(DeviceManager dm) : base(dm)
        {
            MyDm = dm;

            // Both status switches share one handler, which tells the two cases apart by the id it
            // is given.
            SvFunctionMap[(ushort)GraphicEQSvIds.GEQ_FLAT_StatusSV] = new CommandHandler(this.processSwitchReturn);
            SvFunctionMap[(ushort)GraphicEQSvIds.GEQ_BYPASS_StatusSV] = new CommandHandler(this.processSwitchReturn);

            /// Build SV map
            ///
            SvMap.Add(GraphicEQSvIds.ChannelName, ChannelSV);
            // Each band's Status and Changed variables are added in pairs; every enum member gets
            // exactly one entry, so any id that EntryPointMessage casts from a message and that
            // lies in 0..66 finds its variable.
            SvMap.Add(GraphicEQSvIds.GEQ_BAND1_StatusSV, GEQ_BAND1_StatusSV);
            SvMap.Add(GraphicEQSvIds.GEQ_BAND1_ChangedSV, GEQ_BAND1_ChangedSV);
            SvMap.Add(GraphicEQSvIds.GEQ_BAND2_StatusSV, GEQ_BAND2_StatusSV);
            SvMap.Add(GraphicEQSvIds.GEQ_BAND2_ChangedSV, GEQ_BAND2_ChangedSV);
            SvMap.Add(GraphicEQSvIds.GEQ_BAND3_StatusSV, GEQ_BAND3_StatusSV);
            SvMap.Add(GraphicEQSvIds.GEQ_BAND3_ChangedSV, GEQ_BAND3_ChangedSV);
            SvMap.Add(GraphicEQSvIds.GEQ_BAND4_StatusSV, GEQ_BAND4_StatusSV);
            SvMap.Add(GraphicEQSvIds.GEQ_BAND4_ChangedSV, GEQ_BAND4_ChangedSV);
            SvMap.Add(GraphicEQSvIds.GEQ_BAND5_StatusSV, GEQ_BAND5_StatusSV);
            SvMap.Add(GraphicEQSvIds.GEQ_BAND5_ChangedSV, GEQ_BAND5_ChangedSV);
            SvMap.Add(GraphicEQSvIds.GEQ_BAND6_StatusSV, GEQ_BAND6_StatusSV);
            SvMap.Add(GraphicEQSvIds.GEQ_BAND6_ChangedSV, GEQ_BAND6_ChangedSV);
            SvMap.Add(GraphicEQSvIds.GEQ_BAND7_StatusSV, GEQ_BAND7_StatusSV);
            SvMap.Add(GraphicEQSvIds.GEQ_BAND7_ChangedSV, GEQ_BAND7_ChangedSV);
            SvMap.Add(GraphicEQSvIds.GEQ_BAND8_StatusSV, GEQ_BAND8_StatusSV);
            SvMap.Add(GraphicEQSvIds.GEQ_BAND8_ChangedSV, GEQ_BAND8_ChangedSV);
            SvMap.Add(GraphicEQSvIds.GEQ_BAND9_StatusSV, GEQ_BAND9_StatusSV);
            SvMap.Add(GraphicEQSvIds.GEQ_BAND9_ChangedSV, GEQ_BAND9_ChangedSV);
            SvMap.Add(GraphicEQSvIds.GEQ_BAND10_StatusSV, GEQ_BAND10_StatusSV);
            SvMap.Add(GraphicEQSvIds.GEQ_BAND10_ChangedSV, GEQ_BAND10_ChangedSV);
            SvMap.Add(GraphicEQSvIds.GEQ_BAND11_StatusSV, GEQ_BAND11_StatusSV);
            SvMap.Add(GraphicEQSvIds.GEQ_BAND11_ChangedSV, GEQ_BAND11_ChangedSV);
            SvMap.Add(GraphicEQSvIds.GEQ_BAND12_StatusSV, GEQ_BAND12_StatusSV);
            SvMap.Add(GraphicEQSvIds.GEQ_BAND12_ChangedSV, GEQ_BAND12_ChangedSV);
            SvMap.Add(GraphicEQSvIds.GEQ_BAND13_StatusSV, GEQ_BAND13_StatusSV);
            SvMap.Add(GraphicEQSvIds.GEQ_BAND13_ChangedSV, GEQ_BAND13_ChangedSV);
            SvMap.Add(GraphicEQSvIds.GEQ_BAND14_StatusSV, GEQ_BAND14_StatusSV);
            SvMap.Add(GraphicEQSvIds.GEQ_BAND14_ChangedSV, GEQ_BAND14_ChangedSV);
            SvMap.Add(GraphicEQSvIds.GEQ_BAND15_StatusSV, GEQ_BAND15_StatusSV);
            SvMap.Add(GraphicEQSvIds.GEQ_BAND15_ChangedSV, GEQ_BAND15_ChangedSV);
            SvMap.Add(GraphicEQSvIds.GEQ_BAND16_StatusSV, GEQ_BAND16_StatusSV);
            SvMap.Add(GraphicEQSvIds.GEQ_BAND16_ChangedSV, GEQ_BAND16_ChangedSV);
            SvMap.Add(GraphicEQSvIds.GEQ_BAND17_StatusSV, GEQ_BAND17_StatusSV);
            SvMap.Add(GraphicEQSvIds.GEQ_BAND17_ChangedSV, GEQ_BAND17_ChangedSV);
            SvMap.Add(GraphicEQSvIds.GEQ_BAND18_StatusSV, GEQ_BAND18_StatusSV);
            SvMap.Add(GraphicEQSvIds.GEQ_BAND18_ChangedSV, GEQ_BAND18_ChangedSV);
            SvMap.Add(GraphicEQSvIds.GEQ_BAND19_StatusSV, GEQ_BAND19_StatusSV);
            SvMap.Add(GraphicEQSvIds.GEQ_BAND19_ChangedSV, GEQ_BAND19_ChangedSV);
            SvMap.Add(GraphicEQSvIds.GEQ_BAND20_StatusSV, GEQ_BAND20_StatusSV);
            SvMap.Add(GraphicEQSvIds.GEQ_BAND20_ChangedSV, GEQ_BAND20_ChangedSV);
            SvMap.Add(GraphicEQSvIds.GEQ_BAND21_StatusSV, GEQ_BAND21_StatusSV);
            SvMap.Add(GraphicEQSvIds.GEQ_BAND21_ChangedSV, GEQ_BAND21_ChangedSV);
            SvMap.Add(GraphicEQSvIds.GEQ_BAND22_StatusSV, GEQ_BAND22_StatusSV);
            SvMap.Add(GraphicEQSvIds.GEQ_BAND22_ChangedSV, GEQ_BAND22_ChangedSV);
            SvMap.Add(GraphicEQSvIds.GEQ_BAND23_StatusSV, GEQ_BAND23_StatusSV);
            SvMap.Add(GraphicEQSvIds.GEQ_BAND23_ChangedSV, GEQ_BAND23_ChangedSV);
            SvMap.Add(GraphicEQSvIds.GEQ_BAND24_StatusSV, GEQ_BAND24_StatusSV);
            SvMap.Add(GraphicEQSvIds.GEQ_BAND24_ChangedSV, GEQ_BAND24_ChangedSV);
            SvMap.Add(GraphicEQSvIds.GEQ_BAND25_StatusSV, GEQ_BAND25_StatusSV);
            SvMap.Add(GraphicEQSvIds.GEQ_BAND25_ChangedSV, GEQ_BAND25_ChangedSV);
            SvMap.Add(GraphicEQSvIds.GEQ_BAND26_StatusSV, GEQ_BAND26_StatusSV);
            SvMap.Add(GraphicEQSvIds.GEQ_BAND26_ChangedSV, GEQ_BAND26_ChangedSV);
            SvMap.Add(GraphicEQSvIds.GEQ_BAND27_StatusSV, GEQ_BAND27_StatusSV);
            SvMap.Add(GraphicEQSvIds.GEQ_BAND27_ChangedSV, GEQ_BAND27_ChangedSV);
            SvMap.Add(GraphicEQSvIds.GEQ_BAND28_StatusSV, GEQ_BAND28_StatusSV);
            SvMap.Add(GraphicEQSvIds.GEQ_BAND28_ChangedSV, GEQ_BAND28_ChangedSV);
            SvMap.Add(GraphicEQSvIds.GEQ_BAND29_StatusSV, GEQ_BAND29_StatusSV);
            SvMap.Add(GraphicEQSvIds.GEQ_BAND29_ChangedSV, GEQ_BAND29_ChangedSV);
            SvMap.Add(GraphicEQSvIds.GEQ_BAND30_StatusSV, GEQ_BAND30_StatusSV);
            SvMap.Add(GraphicEQSvIds.GEQ_BAND30_ChangedSV, GEQ_BAND30_ChangedSV);
            SvMap.Add(GraphicEQSvIds.GEQ_BAND31_StatusSV, GEQ_BAND31_StatusSV);
            SvMap.Add(GraphicEQSvIds.GEQ_BAND31_ChangedSV, GEQ_BAND31_ChangedSV);
            SvMap.Add(GraphicEQSvIds.GEQ_BYPASS_StatusSV, GEQ_BYPASS_StatusSV);
            SvMap.Add(GraphicEQSvIds.GEQ_BYPASS_ChangedSV, GEQ_BYPASS_ChangedSV);
            SvMap.Add(GraphicEQSvIds.GEQ_FLAT_StatusSV, GEQ_FLAT_StatusSV);
            SvMap.Add(GraphicEQSvIds.GEQ_FLAT_ChangedSV, GEQ_FLAT_ChangedSV);


            // Runs after SvMap is complete so that every registered state variable, including
            // ChannelSV, gets this object as its parent.
            foreach (KeyValuePair<GraphicEQSvIds, StateVars> kvp in this.SvMap)
            {
                StateVars sv = kvp.Value;
                sv.Parent = this;
            }
        }

        /// <summary>
        /// Called from EntryPointMessage right after a bypass or flat status value has been
        /// decoded; it prepares the matching Changed switch so that the next button click sends the
        /// opposite state. Example: a bypass status of 1 leaves GEQ_BYPASS_ChangedSV.Data at 0, and
        /// a status of 0 or any value other than 1 leaves it at 1.
        /// </summary>
        public void processSwitchReturn(GraphicEQSvIds SvID)
        {
            try
            {
                // Ids other than the two status switches fall through with no effect.
                switch (SvID)
                {
                    case GraphicEQSvIds.GEQ_BYPASS_StatusSV:
                        StateVars GEQ_BYPASS_Status;
                        // The status value is read back through SvMap, which holds the same object
                        // as the GEQ_BYPASS_StatusSV field, and cast to StateVarsSwitch so its
                        // Data can be compared.
                        SvMap.TryGetValue(GraphicEQSvIds.GEQ_BYPASS_StatusSV, out GEQ_BYPASS_Status);
                        StateVarsSwitch result1 = (StateVarsSwitch)GEQ_BYPASS_Status;
                        // Only a value of exactly 1 counts as on; every other value makes the
                        // Changed switch 1.
                        if (result1.Data == 1)
                        {
                            GEQ_BYPASS_ChangedSV.Data = 0;
                        }
                        else
                        {
                            GEQ_BYPASS_ChangedSV.Data = 1;
                        }
                        break;
                    // Same inversion for the flat switch: a status of 1 gives
                    // GEQ_FLAT_ChangedSV.Data = 0, and anything else gives 1.
                    case GraphicEQSvIds.GEQ_FLAT_StatusSV:
                        StateVars fltStatus;
                        SvMap.TryGetValue(GraphicEQSvIds.GEQ_FLAT_StatusSV, out fltStatus);
                        StateVarsSwitch result2 = (StateVarsSwitch)fltStatus;
                        if (result2.Data == 1)
                        {
                            GEQ_FLAT_ChangedSV.Data = 0;
                        }
                        else
                        {
                            GEQ_FLAT_ChangedSV.Data = 1;
                        }
                        break;
                }
            }
            catch (Exception e)
            {
                // A failed lookup or cast is written to the log rather than thrown back into
                // EntryPointMessage.
                Logger.Write(string.Format(e.ToString())
                    , ClassSettings.Default.ProcessName);
            }
        }

        private AssignmentSet AssSetGEQ;
        /// <summary>
        /// The assignment set last built by CreateAssignementSetForGEQ, or one assigned from
        /// outside; the setter replaces it without any other change.
        /// </summary>
        public AssignmentSet SingleGEQAssignementSet
        {
            get { return AssSetGEQ; }
            set { AssSetGEQ = value; }
        }

        /// <summary>
        /// Builds a new assignment set named "FollowGEQ" for the given object name and stores it in
        /// AssSetGEQ, replacing any earlier one, then returns it. Each assignment uses
        /// getSystemOutputChannelNames(0) and the Connect control code, and its last argument is an
        /// id from GraphicEQSvIds, in the same numbering EntryPointMessage uses for its lookups.
        /// </summary>
        public AssignmentSet CreateAssignementSetForGEQ(string objname)
        {

            AssSetGEQ = new AssignmentSet("FollowGEQ", MyDm);

            // The first assignment is added before any status entry; its last argument 0 is the
            // value of ChannelName.
            AssSetGEQ.AddAssignment(objname, getSystemOutputChannelNames(0), 1, 0, 0, Message.eConnectionControlCodes.Connect, Message.eEventMode.NULL);

            /////
            ///// Status Variables
            /////

            //// EQ Bands
            AssSetGEQ.AddAssignment(objname, getSystemOutputChannelNames(0), 469, 1, (ushort)GraphicEQSvIds.GEQ_BAND1_StatusSV, Message.eConnectionControlCodes.Connect, Message.eEventMode.NULL);
            // Band assignments follow one pattern: band N uses parameter 468 + N, index N and the
            // id of GEQ_BAND{N}_StatusSV. Example: band 2 gives 470, index 2 and id 35.
            AssSetGEQ.AddAssignment(objname, getSystemOutputChannelNames(0), 470, 2, (ushort)GraphicEQSvIds.GEQ_BAND2_StatusSV, Message.eConnectionControlCodes.Connect, Message.eEventMode.NULL);
            AssSetGEQ.AddAssignment(objname, getSystemOutputChannelNames(0), 471, 3, (ushort)GraphicEQSvIds.GEQ_BAND3_StatusSV, Message.eConnectionControlCodes.Connect, Message.eEventMode.NULL);
            AssSetGEQ.AddAssignment(objname, getSystemOutputChannelNames(0), 472, 4, (ushort)GraphicEQSvIds.GEQ_BAND4_StatusSV, Message.eConnectionControlCodes.Connect, Message.eEventMode.NULL);
            AssSetGEQ.AddAssignment(objname, getSystemOutputChannelNames(0), 473, 5, (ushort)GraphicEQSvIds.GEQ_BAND5_StatusSV, Message.eConnectionControlCodes.Connect, Message.eEventMode.NULL);
            AssSetGEQ.AddAssignment(objname, getSystemOutputChannelNames(0), 474, 6, (ushort)GraphicEQSvIds.GEQ_BAND6_StatusSV, Message.eConnectionControlCodes.Connect, Message.eEventMode.NULL);
            AssSetGEQ.AddAssignment(objname, getSystemOutputChannelNames(0), 475, 7, (ushort)GraphicEQSvIds.GEQ_BAND7_StatusSV, Message.eConnectionControlCodes.Connect, Message.eEventMode.NULL);
            AssSetGEQ.AddAssignment(objname, getSystemOutputChannelNames(0), 476, 8, (ushort)GraphicEQSvIds.GEQ_BAND8_StatusSV, Message.eConnectionControlCodes.Connect, Message.eEventMode.NULL);
            AssSetGEQ.AddAssignment(objname, getSystemOutputChannelNames(0), 477, 9, (ushort)GraphicEQSvIds.GEQ_BAND9_StatusSV, Message.eConnectionControlCodes.Connect, Message.eEventMode.NULL);
            AssSetGEQ.AddAssignment(objname, getSystemOutputChannelNames(0), 478, 10, (ushort)GraphicEQSvIds.GEQ_BAND10_StatusSV, Message.eConnectionControlCodes.Connect, Message.eEventMode.NULL);
            AssSetGEQ.AddAssignment(objname, getSystemOutputChannelNames(0), 479, 11, (ushort)GraphicEQSvIds.GEQ_BAND11_StatusSV, Message.eConnectionControlCodes.Connect, Message.eEventMode.NULL);
            AssSetGEQ.AddAssignment(objname, getSystemOutputChannelNames(0), 480, 12, (ushort)GraphicEQSvIds.GEQ_BAND12_StatusSV, Message.eConnectionControlCodes.Connect, Message.eEventMode.NULL);
            AssSetGEQ.AddAssignment(objname, getSystemOutputChannelNames(0), 481, 13, (ushort)GraphicEQSvIds.GEQ_BAND13_StatusSV, Message.eConnectionControlCodes.Connect, Message.eEventMode.NULL);
            AssSetGEQ.AddAssignment(objname, getSystemOutputChannelNames(0), 482, 14, (ushort)GraphicEQSvIds.GEQ_BAND14_StatusSV, Message.eConnectionControlCodes.Connect, Message.eEventMode.NULL);
            AssSetGEQ.AddAssignment(objname, getSystemOutputChannelNames(0), 483, 15, (ushort)GraphicEQSvIds.GEQ_BAND15_StatusSV, Message.eConnectionControlCodes.Connect, Message.eEventMode.NULL);
            AssSetGEQ.AddAssignment(objname, getSystemOutputChannelNames(0), 484, 16, (ushort)GraphicEQSvIds.GEQ_BAND16_StatusSV, Message.eConnectionControlCodes.Connect, Message.eEventMode.NULL);
            AssSetGEQ.AddAssignment(objname, getSystemOutputChannelNames(0), 485, 17, (ushort)GraphicEQSvIds.GEQ_BAND17_StatusSV, Message.eConnectionControlCodes.Connect, Message.eEventMode.NULL);
            AssSetGEQ.AddAssignment(objname, getSystemOutputChannelNames(0), 486, 18, (ushort)GraphicEQSvIds.GEQ_BAND18_StatusSV, Message.eConnectionControlCodes.Connect, Message.eEventMode.NULL);
            AssSetGEQ.AddAssignment(objname, getSystemOutputChannelNames(0), 487, 19, (ushort)GraphicEQSvIds.GEQ_BAND19_StatusSV, Message.eConnectionControlCodes.Connect, Message.eEventMode.NULL);
            AssSetGEQ.AddAssignment(objname, getSystemOutputChannelNames(0), 488, 20, (ushort)GraphicEQSvIds.GEQ_BAND20_StatusSV, Message.eConnectionControlCodes.Connect, Message.eEventMode.NULL);
            AssSetGEQ.AddAssignment(objname, getSystemOutputChannelNames(0), 489, 21, (ushort)GraphicEQSvIds.GEQ_BAND21_StatusSV, Message.eConnectionControlCodes.Connect, Message.eEventMode.NULL);
            AssSetGEQ.AddAssignment(objname, getSystemOutputChannelNames(0), 490, 22, (ushort)GraphicEQSvIds.GEQ_BAND22_StatusSV, Message.eConnectionControlCodes.Connect, Message.eEventMode.NULL);
            AssSetGEQ.AddAssignment(objname, getSystemOutputChannelNames(0), 491, 23, (ushort)GraphicEQSvIds.GEQ_BAND23_StatusSV, Message.eConnectionControlCodes.Connect, Message.eEventMode.NULL);
            AssSetGEQ.AddAssignment(objname, getSystemOutputChannelNames(0), 492, 24, (ushort)GraphicEQSvIds.GEQ_BAND24_StatusSV, Message.eConnectionControlCodes.Connect, Message.eEventMode.NULL);
            AssSetGEQ.AddAssignment(objname, getSystemOutputChannelNames(0), 493, 25, (ushort)GraphicEQSvIds.GEQ_BAND25_StatusSV, Message.eConnectionControlCodes.Connect, Message.eEventMode.NULL);
            AssSetGEQ.AddAssignment(objname, getSystemOutputChannelNames(0), 494, 26, (ushort)GraphicEQSvIds.GEQ_BAND26_StatusSV, Message.eConnectionControlCodes.Connect, Message.eEventMode.NULL);
            AssSetGEQ.AddAssignment(objname, getSystemOutputChannelNames(0), 495, 27, (ushort)GraphicEQSvIds.GEQ_BAND27_StatusSV, Message.eConnectionControlCodes.Connect, Message.eEventMode.NULL);
            AssSetGEQ.AddAssignment(objname, getSystemOutputChannelNames(0), 496, 28, (ushort)GraphicEQSvIds.GEQ_BAND28_StatusSV, Message.eConnectionControlCodes.Connect, Message.eEventMode.NULL);
            AssSetGEQ.AddAssignment(objname, getSystemOutputChannelNames(0), 497, 29, (ushort)GraphicEQSvIds.GEQ_BAND29_StatusSV, Message.eConnectionControlCodes.Connect, Message.eEventMode.NULL);
            AssSetGEQ.AddAssignment(objname, getSystemOutputChannelNames(0), 498, 30, (ushort)GraphicEQSvIds.GEQ_BAND30_StatusSV, Message.eConnectionControlCodes.Connect, Message.eEventMode.NULL);
            // Band 31 ends the band run at parameter 499, index 31 and id 64; only Status ids are
            // connected, none of the Changed ids.
            AssSetGEQ.AddAssignment(objname, getSystemOutputChannelNames(0), 499, 31, (ushort)GraphicEQSvIds.GEQ_BAND31_StatusSV, Message.eConnectionControlCodes.Connect, Message.eEventMode.NULL);

            //// Bypass and Flat Bypass Switch
            AssSetGEQ.AddAssignment(objname, getSystemOutputChannelNames(0), 466, 32, (ushort)GraphicEQSvIds.GEQ_BYPASS_StatusSV, Message.eConnectionControlCodes.Connect, Message.eEventMode.NULL);
            // Bypass takes index 32 with parameter 466 and flat takes index 33 with parameter 468;
            // their ids, 65 and 66, are the two keys that trigger processSwitchReturn when data
            // for them arrives.
            AssSetGEQ.AddAssignment(objname, getSystemOutputChannelNames(0), 468, 33, (ushort)GraphicEQSvIds.GEQ_FLAT_StatusSV, Message.eConnectionControlCodes.Connect, Message.eEventMode.NULL);
            // The same instance is kept in AssSetGEQ, so SingleGEQAssignementSet returns it
            // afterwards.
            return AssSetGEQ;
        }

        /// <summary>
        /// Handles an incoming message for this object: data and float data are decoded into the
        /// state variable named by SvParamID and then pushed to the window control, while every
        /// other message type goes to the base class. Any exception is caught and logged with the
        /// object's Name, and the return value is always 0.
        /// </summary>
        public override ushort EntryPointMessage(Message message)
        {
            try
            {
                // Plain data messages are the only ones that run SvFunctionMap handlers, so bypass
                // and flat inversion happens only for this type.
                if (message.MessageType == Message.eMsgType.DataMsg)
                {
                    // The parameter id doubles as the key for all three maps in this class.
                    ushort svpid = message.SvParamID;
                    StateVars Sv;
                    // TryGetValue leaves Sv null when the id is not in SvMap, and that null is
                    // passed on to DecodeMessage unchanged.
                    SvMap.TryGetValue((GraphicEQSvIds)svpid, out Sv);

                    // Decoding happens before the handler and the UI update, so both see the new
                    // value.
                    DecodeMessage(message, Sv);

                    // Example: a message with id 65 (bypass status) finds processSwitchReturn
                    // here, while a band id such as 34 finds nothing and skips the call.
                    FollowGEQObj.CommandHandler foo;
                    SvFunctionMap.TryGetValue(svpid, out foo);
                    foo?.Invoke((GraphicEQSvIds)svpid);

                    Object framework;
                    // Throws when MapSVIdsToWndObjMap has not been called yet, because WindObjMap
                    // is still null; the catch below then logs the message instead of updating the
                    // UI.
                    WindObjMap.TryGetValue(svpid, out framework);
                    // An id that is not in WindObjMap leaves framework null, the cast of null
                    // succeeds, and the null check below skips the UI update.
                    System.Windows.Controls.UserControl usc = (System.Windows.Controls.UserControl)framework;

                    int objtype = ObjType;

                    // The update is queued on the control's dispatcher with BeginInvoke, so this
                    // method returns without waiting and UpdateSingleGEQ runs later on the UI
                    // thread, reading the state variable's value at that time.
                    if (usc != null)
                        usc.Dispatcher.BeginInvoke(new UpdateSingleGEQStatus(this.UpdateSingleGEQ), usc, objtype, (GraphicEQSvIds)svpid);
                }
                else if (message.MessageType == Message.eMsgType.DataFloatMsg)
                {
                    // Float data follows the same decode-and-refresh path but never runs a
                    // SvFunctionMap handler.
                    ushort svpid = message.SvParamID;
                    StateVars Sv;
                    SvMap.TryGetValue((GraphicEQSvIds)svpid, out Sv);

                    DecodeMessage(message, Sv);

                    Object framework;
                    WindObjMap.TryGetValue(svpid, out framework);
                    System.Windows.Controls.UserControl usc = (System.Windows.Controls.UserControl)framework;

                    int objtype = ObjType;

                    // Same queued refresh as for plain data, keyed by the same id.
                    if (usc != null)
                        usc.Dispatcher.BeginInvoke(new UpdateSingleGEQStatus(this.UpdateSingleGEQ), usc, objtype, (GraphicEQSvIds)svpid);
                }
                else
                {
                    // Message types other than the two data kinds are handled entirely by the base
                    // class.
                    base.EntryPointMessage(message);
                }
            }
            catch (Exception e)
            {
                // The first line names this object and the second records the full exception,
                // whichever step threw.
                Logger.Write(string.Format("Can't find SV in this FollowGEQ object {0}", Name)
                    , ClassSettings.Default.ProcessName);
                Logger.Write(string.Format(e.ToString())
                    , ClassSettings.Default.ProcessName);
            }
            // The result is 0 for every path, including caught failures.
            return 0;
        }

        /// <summary>
        /// MapSVIdsToWndObjMap stores the given graphic EQ window and, on the first call,
        /// maps every status state variable id to the window's graphic EQ control so that
        /// a status update refreshes that control.
        /// </summary>
        /// <param name="wnd"></param>
        public void MapSVIdsToWndObjMap(Window wnd)
        {
            // Replaced on every call, even when the map has already been built.
            geq_wnd = wnd;
            // The map is built only once; later calls with another window keep the controls taken
            // from the first window.
            if (WindObjMap == null)
            {
                // Only the 33 Status ids are added, all pointing at the same MainGEQ control, so
                // Changed ids and ChannelName never trigger a UI update.
                WindObjMap = new Dictionary<ushort, Object>();

                //// Status Variables
                WindObjMap.Add((ushort)GraphicEQSvIds.GEQ_BAND1_StatusSV, ((BusGEQ)wnd).MainGEQ);
                // Each entry casts wnd to BusGEQ, so a window of another type throws
                // InvalidCastException here.
                WindObjMap.Add((ushort)GraphicEQSvIds.GEQ_BAND2_StatusSV, ((BusGEQ)wnd).MainGEQ);
                WindObjMap.Add((ushort)GraphicEQSvIds.GEQ_BAND3_StatusSV, ((BusGEQ)wnd).MainGEQ);
                WindObjMap.Add((ushort)GraphicEQSvIds.GEQ_BAND4_StatusSV, ((BusGEQ)wnd).MainGEQ);
                WindObjMap.Add((ushort)GraphicEQSvIds.GEQ_BAND5_StatusSV, ((BusGEQ)wnd).MainGEQ);
                WindObjMap.Add((ushort)GraphicEQSvIds.GEQ_BAND6_StatusSV, ((BusGEQ)wnd).MainGEQ);
                WindObjMap.Add((ushort)GraphicEQSvIds.GEQ_BAND7_StatusSV, ((BusGEQ)wnd).MainGEQ);
                WindObjMap.Add((ushort)GraphicEQSvIds.GEQ_BAND8_StatusSV, ((BusGEQ)wnd).MainGEQ);
                WindObjMap.Add((ushort)GraphicEQSvIds.GEQ_BAND9_StatusSV, ((BusGEQ)wnd).MainGEQ);
                WindObjMap.Add((ushort)GraphicEQSvIds.GEQ_BAND10_StatusSV, ((BusGEQ)wnd).MainGEQ);
                WindObjMap.Add((ushort)GraphicEQSvIds.GEQ_BAND11_StatusSV, ((BusGEQ)wnd).MainGEQ);
                WindObjMap.Add((ushort)GraphicEQSvIds.GEQ_BAND12_StatusSV, ((BusGEQ)wnd).MainGEQ);
                WindObjMap.Add((ushort)GraphicEQSvIds.GEQ_BAND13_StatusSV, ((BusGEQ)wnd).MainGEQ);
                WindObjMap.Add((ushort)GraphicEQSvIds.GEQ_BAND14_StatusSV, ((BusGEQ)wnd).MainGEQ);
                WindObjMap.Add((ushort)GraphicEQSvIds.GEQ_BAND15_StatusSV, ((BusGEQ)wnd).MainGEQ);
                WindObjMap.Add((ushort)GraphicEQSvIds.GEQ_BAND16_StatusSV, ((BusGEQ)wnd).MainGEQ);
                WindObjMap.Add((ushort)GraphicEQSvIds.GEQ_BAND17_StatusSV, ((BusGEQ)wnd).MainGEQ);
                WindObjMap.Add((ushort)GraphicEQSvIds.GEQ_BAND18_StatusSV, ((BusGEQ)wnd).MainGEQ);
                WindObjMap.Add((ushort)GraphicEQSvIds.GEQ_BAND19_StatusSV, ((BusGEQ)wnd).MainGEQ);
                WindObjMap.Add((ushort)GraphicEQSvIds.GEQ_BAND20_StatusSV, ((BusGEQ)wnd).MainGEQ);
                WindObjMap.Add((ushort)GraphicEQSvIds.GEQ_BAND21_StatusSV, ((BusGEQ)wnd).MainGEQ);
                WindObjMap.Add((ushort)GraphicEQSvIds.GEQ_BAND22_StatusSV, ((BusGEQ)wnd).MainGEQ);
                WindObjMap.Add((ushort)GraphicEQSvIds.GEQ_BAND23_StatusSV, ((BusGEQ)wnd).MainGEQ);
                WindObjMap.Add((ushort)GraphicEQSvIds.GEQ_BAND24_StatusSV, ((BusGEQ)wnd).MainGEQ);
                WindObjMap.Add((ushort)GraphicEQSvIds.GEQ_BAND25_StatusSV, ((BusGEQ)wnd).MainGEQ);
                WindObjMap.Add((ushort)GraphicEQSvIds.GEQ_BAND26_StatusSV, ((BusGEQ)wnd).MainGEQ);
                WindObjMap.Add((ushort)GraphicEQSvIds.GEQ_BAND27_StatusSV, ((BusGEQ)wnd).MainGEQ);
                WindObjMap.Add((ushort)GraphicEQSvIds.GEQ_BAND28_StatusSV, ((BusGEQ)wnd).MainGEQ);
                WindObjMap.Add((ushort)GraphicEQSvIds.GEQ_BAND29_StatusSV, ((BusGEQ)wnd).MainGEQ);
                WindObjMap.Add((ushort)GraphicEQSvIds.GEQ_BAND30_StatusSV, ((BusGEQ)wnd).MainGEQ);
                WindObjMap.Add((ushort)GraphicEQSvIds.GEQ_BAND31_StatusSV, ((BusGEQ)wnd).MainGEQ);
                // Bypass and flat status also refresh MainGEQ, where UpdateSingleGEQ sets
                // GEQ_BYPASS and GEQ_FLAT.
                WindObjMap.Add((ushort)GraphicEQSvIds.GEQ_BYPASS_StatusSV, ((BusGEQ)wnd).MainGEQ);
                WindObjMap.Add((ushort)GraphicEQSvIds.GEQ_FLAT_StatusSV, ((BusGEQ)wnd).MainGEQ);

            }

        }

        /// <summary>
        /// Looks up a state variable by raw id; an unknown id writes a log line and returns null to
        /// the caller.
        /// </summary>
        public override StateVars getSV(ushort SvNumber)
        {
            StateVars result;
            // The ushort is cast straight to the enum, so any number is accepted and only the
            // dictionary decides whether it exists.
            SvMap.TryGetValue((GraphicEQSvIds)SvNumber, out result);
            if (result == null)
                Logger.Write(string.Format("Can't find SV ")
                , ClassSettings.Default.ProcessName);
            return result;
        }


        /// <summary>
        /// Handles the bypass and flat button clicks by publishing the matching Changed switch,
        /// whose value processSwitchReturn last set to the opposite of the reported status. Other
        /// event ids do nothing.
        /// </summary>
        public override void HardwareEvent(byte[] DataBlock, BaseObject.HardwareEventIds HardwareEvent)
        {
            // The incoming event is cast to this class's HardwareEventIds type so that the switch
            // can match the button cases.
            HardwareEventIds hwevt = (HardwareEventIds)HardwareEvent;
            switch (hwevt)
            {
                // Bypass click: the Changed switch is taken from SvMap and its subscribers are
                // notified. Example: after a status of 1, Data is 0, so the published value asks
                // for bypass off.
                case HardwareEventIds.GEQ_BYPASS_BTN_CLICK:
                    StateVars GEQ_BYPASS_Changed;
                    SvMap.TryGetValue(GraphicEQSvIds.GEQ_BYPASS_ChangedSV, out GEQ_BYPASS_Changed);
                    StateVarsSwitch bypassMVS = (StateVarsSwitch)GEQ_BYPASS_Changed;
                    // NotifySubscriber is called on the value found in SvMap; the id is always
                    // registered by the constructor, so the lookup finds it.
                    GEQ_BYPASS_Changed.NotifySubscriber();
                    break;
                // Flat click follows the same pattern with GEQ_FLAT_ChangedSV.
                case HardwareEventIds.GEQ_FLAT_BTN_CLICK:
                    StateVars GEQ_FLAT_Changed;
                    SvMap.TryGetValue(GraphicEQSvIds.GEQ_FLAT_ChangedSV, out GEQ_FLAT_Changed);
                    StateVarsSwitch flatMVS = (StateVarsSwitch)GEQ_FLAT_Changed;
                    GEQ_FLAT_Changed.NotifySubscriber();
                    break;

            }
        }


        /// <summary>
        /// Delegate type matching UpdateSingleGEQ, needed to pass the method and its three
        /// arguments to Dispatcher.BeginInvoke.
        /// </summary>
        private delegate void UpdateSingleGEQStatus(System.Windows.Controls.UserControl usc, int objtype, GraphicEQSvIds GEQ_SvID);
        /// <summary>
        /// Runs on the control's UI thread via the dispatcher queued in EntryPointMessage; it casts
        /// the control to GraphicEQ and copies the current value of one Status field into the
        /// matching property. The objtype argument is passed in but not read here, and ids with no
        /// case leave the control unchanged.
        /// </summary>
        private void UpdateSingleGEQ(System.Windows.Controls.UserControl usc, int objtype, GraphicEQSvIds GEQ_SvID)
        {

            // Values are read from the fields at run time, not from the message, so a newer decode
            // that happens before this runs is what the control shows.
            switch (GEQ_SvID)
            {
                // Flat and bypass copy the switch Data into GEQ_FLAT and GEQ_BYPASS.
                case GraphicEQSvIds.GEQ_FLAT_StatusSV:
                    ((MelriRa.GUIControls.GraphicEQ)usc).GEQ_FLAT = GEQ_FLAT_StatusSV.Data;
                    break;
                // Bypass status is handled the same way as flat.
                case GraphicEQSvIds.GEQ_BYPASS_StatusSV:
                    ((MelriRa.GUIControls.GraphicEQ)usc).GEQ_BYPASS = GEQ_BYPASS_StatusSV.Data;
                    break;

                //// EQ Bands
                case GraphicEQSvIds.GEQ_BAND1_StatusSV:
                    ((MelriRa.GUIControls.GraphicEQ)usc).GEQ_BAND1_Value = GEQ_BAND1_StatusSV.Data;
                    break;
                // Each band case copies GEQ_BAND{N}_StatusSV.Data into GEQ_BAND{N}_Value; for
                // example id 35 updates GEQ_BAND2_Value.
                case GraphicEQSvIds.GEQ_BAND2_StatusSV:
                    ((MelriRa.GUIControls.GraphicEQ)usc).GEQ_BAND2_Value = GEQ_BAND2_StatusSV.Data;
                    break;
                case GraphicEQSvIds.GEQ_BAND3_StatusSV:
                    ((MelriRa.GUIControls.GraphicEQ)usc).GEQ_BAND3_Value = GEQ_BAND3_StatusSV.Data;
                    break;
                case GraphicEQSvIds.GEQ_BAND4_StatusSV:
                    ((MelriRa.GUIControls.GraphicEQ)usc).GEQ_BAND4_Value = GEQ_BAND4_StatusSV.Data;
                    break;
                case GraphicEQSvIds.GEQ_BAND5_StatusSV:
                    ((MelriRa.GUIControls.GraphicEQ)usc).GEQ_BAND5_Value = GEQ_BAND5_StatusSV.Data;
                    break;
                case GraphicEQSvIds.GEQ_BAND6_StatusSV:
                    ((MelriRa.GUIControls.GraphicEQ)usc).GEQ_BAND6_Value = GEQ_BAND6_StatusSV.Data;
                    break;
                case GraphicEQSvIds.GEQ_BAND7_StatusSV:
                    ((MelriRa.GUIControls.GraphicEQ)usc).GEQ_BAND7_Value = GEQ_BAND7_StatusSV.Data;
                    break;
                case GraphicEQSvIds.GEQ_BAND8_StatusSV:
                    ((MelriRa.GUIControls.GraphicEQ)usc).GEQ_BAND8_Value = GEQ_BAND8_StatusSV.Data;
                    break;
                case GraphicEQSvIds.GEQ_BAND9_StatusSV:
                    ((MelriRa.GUIControls.GraphicEQ)usc).GEQ_BAND9_Value = GEQ_BAND9_StatusSV.Data;
                    break;
                case GraphicEQSvIds.GEQ_BAND10_StatusSV:
                    ((MelriRa.GUIControls.GraphicEQ)usc).GEQ_BAND10_Value = GEQ_BAND10_StatusSV.Data;
                    break;
                case GraphicEQSvIds.GEQ_BAND11_StatusSV:
                    ((MelriRa.GUIControls.GraphicEQ)usc).GEQ_BAND11_Value = GEQ_BAND11_StatusSV.Data;
                    break;
                case GraphicEQSvIds.GEQ_BAND12_StatusSV:
                    ((MelriRa.GUIControls.GraphicEQ)usc).GEQ_BAND12_Value = GEQ_BAND12_StatusSV.Data;
                    break;
                case GraphicEQSvIds.GEQ_BAND13_StatusSV:
                    ((MelriRa.GUIControls.GraphicEQ)usc).GEQ_BAND13_Value = GEQ_BAND13_StatusSV.Data;
                    break;
                case GraphicEQSvIds.GEQ_BAND14_StatusSV:
                    ((MelriRa.GUIControls.GraphicEQ)usc).GEQ_BAND14_Value = GEQ_BAND14_StatusSV.Data;
                    break;
                case GraphicEQSvIds.GEQ_BAND15_StatusSV:
                    ((MelriRa.GUIControls.GraphicEQ)usc).GEQ_BAND15_Value = GEQ_BAND15_StatusSV.Data;
                    break;
                case GraphicEQSvIds.GEQ_BAND16_StatusSV:
                    ((MelriRa.GUIControls.GraphicEQ)usc).GEQ_BAND16_Value = GEQ_BAND16_StatusSV.Data;
                    break;
                case GraphicEQSvIds.GEQ_BAND17_StatusSV:
                    ((MelriRa.GUIControls.GraphicEQ)usc).GEQ_BAND17_Value = GEQ_BAND17_StatusSV.Data;
                    break;
                case GraphicEQSvIds.GEQ_BAND18_StatusSV:
                    ((MelriRa.GUIControls.GraphicEQ)usc).GEQ_BAND18_Value = GEQ_BAND18_StatusSV.Data;
                    break;
                case GraphicEQSvIds.GEQ_BAND19_StatusSV:
                    ((MelriRa.GUIControls.GraphicEQ)usc).GEQ_BAND19_Value = GEQ_BAND19_StatusSV.Data;
                    break;
                case GraphicEQSvIds.GEQ_BAND20_StatusSV:
                    ((MelriRa.GUIControls.GraphicEQ)usc).GEQ_BAND20_Value = GEQ_BAND20_StatusSV.Data;
                    break;
                case GraphicEQSvIds.GEQ_BAND21_StatusSV:
                    ((MelriRa.GUIControls.GraphicEQ)usc).GEQ_BAND21_Value = GEQ_BAND21_StatusSV.Data;
                    break;
                case GraphicEQSvIds.GEQ_BAND22_StatusSV:
                    ((MelriRa.GUIControls.GraphicEQ)usc).GEQ_BAND22_Value = GEQ_BAND22_StatusSV.Data;
                    break;
                case GraphicEQSvIds.GEQ_BAND23_StatusSV:
                    ((MelriRa.GUIControls.GraphicEQ)usc).GEQ_BAND23_Value = GEQ_BAND23_StatusSV.Data;
                    break;
                case GraphicEQSvIds.GEQ_BAND24_StatusSV:
                    ((MelriRa.GUIControls.GraphicEQ)usc).GEQ_BAND24_Value = GEQ_BAND24_StatusSV.Data;
                    break;
                case GraphicEQSvIds.GEQ_BAND25_StatusSV:
                    ((MelriRa.GUIControls.GraphicEQ)usc).GEQ_BAND25_Value = GEQ_BAND25_StatusSV.Data;
                    break;
                case GraphicEQSvIds.GEQ_BAND26_StatusSV:
                    ((MelriRa.GUIControls.GraphicEQ)usc).GEQ_BAND26_Value = GEQ_BAND26_StatusSV.Data;
                    break;
                case GraphicEQSvIds.GEQ_BAND27_StatusSV:
                    ((MelriRa.GUIControls.GraphicEQ)usc).GEQ_BAND27_Value = GEQ_BAND27_StatusSV.Data;
                    break;
                case GraphicEQSvIds.GEQ_BAND28_StatusSV:
                    ((MelriRa.GUIControls.GraphicEQ)usc).GEQ_BAND28_Value = GEQ_BAND28_StatusSV.Data;
                    break;
                case GraphicEQSvIds.GEQ_BAND29_StatusSV:
                    ((MelriRa.GUIControls.GraphicEQ)usc).GEQ_BAND29_Value = GEQ_BAND29_StatusSV.Data;
                    break;
                case GraphicEQSvIds.GEQ_BAND30_StatusSV:
                    ((MelriRa.GUIControls.GraphicEQ)usc).GEQ_BAND30_Value = GEQ_BAND30_StatusSV.Data;
                    break;
                // Band 31, id 64, is the last case; adding a band would need a new enum member,
                // field, SvMap entry, assignment, WindObjMap entry and case here.
                case GraphicEQSvIds.GEQ_BAND31_StatusSV:
                    ((MelriRa.GUIControls.GraphicEQ)usc).GEQ_BAND31_Value = GEQ_BAND31_StatusSV.Data;
                    break;

            }
        }
    }

    #endregion
}
