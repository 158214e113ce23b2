/*
 * Connects a set of remote state variables to a user-defined button window: mute group names, user
 * option strings, an option page switch and four set switches, all kept in SvMap by ButtonSvIds.
 * CreateButtonWndAssignments pairs the local ids with source parameters and activates them, and
 * MapSVIdsToWndObjMap records the window that shows each id. An incoming data message is decoded
 * into its state variable, then either queued on the window's UI thread for display or, for an id
 * with no window, handed to a handler in SvFunctionMap. UpdateUserOption sends edits from the
 * window back out to subscribers.
 */
using Galritra;
using Galritra.Messages;
using Galritra.Objects;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using MelriRa.Properties;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace EcoIndependentWindows
{
    public class UserButtonObjW : SurfaceObject
    {

        /// <summary>
        /// Values are the SV ids: MuteName1..8 are 0-7, UserOption1..40 are 8-47, UserOptionPage is
        /// 48, and LSet1, LSet2, RSet1, RSet2 are 49-52. SV_ID_USR_BT_WIN is another name for 48.
        /// The range checks in UpdateButtonSetupControl depend on this order.
        /// </summary>
        public enum ButtonSvIds : ushort
        {
            MuteName1 = 0,
            MuteName2,
            MuteName3,
            MuteName4,
            MuteName5,
            MuteName6,
            MuteName7,
            MuteName8,
            UserOption1,
            UserOption2,
            UserOption3,
            UserOption4,
            UserOption5,
            UserOption6,
            UserOption7,
            UserOption8,
            UserOption9,
            UserOption10,
            UserOption11,
            UserOption12,
            UserOption13,
            UserOption14,
            UserOption15,
            UserOption16,
            UserOption17,
            UserOption18,
            UserOption19,
            UserOption20,
            UserOption21,
            UserOption22,
            UserOption23,
            UserOption24,
            UserOption25,
            UserOption26,
            UserOption27,
            UserOption28,
            UserOption29,
            UserOption30,
            UserOption31,
            UserOption32,
            UserOption33,
            UserOption34,
            UserOption35,
            UserOption36,
            UserOption37,
            UserOption38,
            UserOption39,
            UserOption40,
            UserOptionPage = 48,
            LSet1,
            LSet2,
            RSet1,
            RSet2,

            // The switch of the user button window.
            SV_ID_USR_BT_WIN = UserOptionPage
        }; 

        public delegate void CommandHandler(ButtonSvIds SvID);

        public DeviceManager MyDeviceManager { get; set; }
        private Window UserButtonWnd { get; set; }

        /// <summary>
        /// Client/Server class for UserButtonSetupWnd Array
        /// </summary>
        public Dictionary<ButtonSvIds, StateVars> SvMap = new Dictionary<ButtonSvIds, StateVars>();        

        /// <summary>
        /// Used only for ids that have no window in WindObjMap; this class adds no entries itself.
        /// </summary>
        public Dictionary<ButtonSvIds, CommandHandler> SvFunctionMap = new Dictionary<ButtonSvIds, CommandHandler>();

        /// <summary>
        /// Maps SV Ids to the Window object Control
        /// </summary>
        public Dictionary<ButtonSvIds, object> WindObjMap = new Dictionary<ButtonSvIds, object>();        

        /// <summary>
        /// Fills SvMap with a state variable for each id in use and makes this object the parent of
        /// each one.
        /// </summary>
        public UserButtonObjW(DeviceManager dm) : base(dm)
        {
            MyDeviceManager = dm;

            //MUTE GROUP NAMES
            for (int i = 0; i < MaxMuteGrps; i++)
            {
                var muteNameSv = new StateVarsString("VCA", false, false);
                // MuteName1 + i gives id i, so i = 3 is MuteName4.
                var muteNameIndex = (ushort)((ushort)ButtonSvIds.MuteName1 + i);
                SvMap.Add((ButtonSvIds)(muteNameIndex), muteNameSv);
                muteNameSv.Parent = this;
            }

            //USER DEFINED OPTIONS
            for (int i = 0; i < MaxUserButtons; i++)
            {
                var userButtonSv = new StateVarsString("UserOp", false, false);
                // UserOption1 + i gives id 8 + i, so i = 0 is UserOption1 (8).
                var userButtonIndex = (ushort)((ushort)ButtonSvIds.UserOption1 + i);
                SvMap.Add((ButtonSvIds)userButtonIndex, userButtonSv);
                userButtonSv.Parent = this;
            }

            var userButtonPageSv = new StateVarsSwitch(0, false, false);
            SvMap.Add(ButtonSvIds.UserOptionPage, userButtonPageSv);
            userButtonPageSv.Parent = this;

            // Start values: RSet1 and LSet1 are 1, RSet2 and LSet2 are 0.
            var dedSetLeft1Sv = new StateVarsSwitch(1, false, false);
            SvMap.Add(ButtonSvIds.RSet1, dedSetLeft1Sv);

            var dedSetRight1Sv = new StateVarsSwitch(0, false, false);
            SvMap.Add(ButtonSvIds.RSet2, dedSetRight1Sv);

            var dedSetLeft2Sv = new StateVarsSwitch(1, false, false);
            SvMap.Add(ButtonSvIds.LSet1, dedSetLeft2Sv);

            var dedSetRight2Sv = new StateVarsSwitch(0, false, false);
            SvMap.Add(ButtonSvIds.LSet2, dedSetRight2Sv);

            // Sets the parent on every entry, which includes the four set switches that were not
            // given one above.
            foreach (KeyValuePair<ButtonSvIds, StateVars> pairs in SvMap)
            {
                StateVars sv = pairs.Value;
                sv.Parent = this;
            }

        }

        /// <summary>
        /// Create the Assignments for the Static Button Setup app
        /// </summary>
        /// <param name="objname"></param>
        /// <returns></returns>
        public AssignmentSet CreateButtonWndAssignments(string objname)
        {
            // Mute name i reads MuteControllerNames[i + 2]. UserOption id 8 + i is paired with
            // number 31 + i (UserOption1 with 31), the page with 71, and RSet1, RSet2, LSet1,
            // LSet2 with 72, 73, 74, 75. The set is activated before it is returned.
            AssignmentSet AS = new AssignmentSet(objname, MyDeviceManager);
            for (int i = 0; i < MaxMuteGrps; i++)
                AS.AddAssignment(Name, MuteControllerNames[1 + i + 1], 0, (ushort)i, (ushort)i, Message.eConnectionControlCodes.SPASS_ALL_UPDATES, Message.eEventMode.ON_CHANGE);

            for (int i = 0; i < MaxUserButtons; i++)
                AS.AddAssignment(Name, Globals.STR_AudioRackName, (ushort)(31 + i), (ushort)(8 + i), (ushort)(8 + i), Message.eConnectionControlCodes.SPASS_ALL_UPDATES, Message.eEventMode.ON_CHANGE);

            AS.AddAssignment(Name, Globals.STR_AudioRackName, 71, (ushort)ButtonSvIds.UserOptionPage, (ushort)ButtonSvIds.UserOptionPage, Message.eConnectionControlCodes.SPASS_ALL_UPDATES, Message.eEventMode.ON_CHANGE);
            AS.AddAssignment(Name, Globals.STR_AudioRackName, 75, (ushort)ButtonSvIds.LSet2, (ushort)ButtonSvIds.LSet2, Message.eConnectionControlCodes.SPASS_ALL_UPDATES, Message.eEventMode.ON_CHANGE);
            AS.AddAssignment(Name, Globals.STR_AudioRackName, 73, (ushort)ButtonSvIds.RSet2, (ushort)ButtonSvIds.RSet2, Message.eConnectionControlCodes.SPASS_ALL_UPDATES, Message.eEventMode.ON_CHANGE);
            AS.AddAssignment(Name, Globals.STR_AudioRackName, 72, (ushort)ButtonSvIds.RSet1, (ushort)ButtonSvIds.RSet1, Message.eConnectionControlCodes.SPASS_ALL_UPDATES, Message.eEventMode.ON_CHANGE);
            AS.AddAssignment(Name, Globals.STR_AudioRackName, 74, (ushort)ButtonSvIds.LSet1, (ushort)ButtonSvIds.LSet1, Message.eConnectionControlCodes.SPASS_ALL_UPDATES, Message.eEventMode.ON_CHANGE);


            AS.ActivateSet();
            return AS;
        }

        /// <summary>
        /// This sets the window object for each SV id.
        /// </summary>
        /// <param name="wnd"></param>
        public void MapSVIdsToWndObjMap(Window wnd)
        {
            // Clearing first lets this run again without Dictionary.Add throwing on duplicate
            // keys. UserOptionPage gets no window, so its updates go the SvFunctionMap route.
            UserButtonWnd = wnd;

            WindObjMap.Clear();
            // loop through all the sv's and set the object they are applied to.
            for (ushort i = 0; i < MaxMuteGrps; i++)
                WindObjMap.Add((ButtonSvIds)(ButtonSvIds.MuteName1 + i), wnd);

            for (ushort i = 0; i < MaxUserButtons; i++)
                WindObjMap.Add((ButtonSvIds)(ButtonSvIds.UserOption1 + i), wnd);

            WindObjMap.Add(ButtonSvIds.LSet2, wnd);
            WindObjMap.Add(ButtonSvIds.RSet2, wnd);
            WindObjMap.Add(ButtonSvIds.LSet1, wnd);
            WindObjMap.Add(ButtonSvIds.RSet1, wnd);
        }

        /// <summary>
        /// Updates the button window variables/handlers from the messages.
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        public override ushort EntryPointMessage(Message message)
        {
            // Any exception is logged with the object name and swallowed; the method returns 0 in
            // every case.
            try
            {
                if (message.MessageType == Message.eMsgType.DataMsg)
                {
                    var svId = message.SvParamID;

                    StateVars SV;
                    SvMap.TryGetValue((ButtonSvIds) svId, out SV);

                    DecodeMessage(message, SV);

                    object obj;
                    WindObjMap.TryGetValue((ButtonSvIds) svId, out obj);

                    // An id with no window leaves obj null, so the cast gives null and the handler
                    // route is taken.
                    var wnd = (Window) obj;
                    var myobjtype = this.ObjType;

                    // BeginInvoke queues the update on the window's UI thread and returns without
                    // waiting for it.
                    if (wnd != null)
                        wnd.Dispatcher.BeginInvoke(new UpdateButtonSetupStatus(UpdateButtonSetupControl),
                            wnd, (int) myobjtype, (ButtonSvIds) svId);
                    else
                    {
                        CommandHandler ch;
                        SvFunctionMap.TryGetValue((ButtonSvIds)svId, out ch);
                        if (ch != null)
                            ch((ButtonSvIds)svId);
                    }

                }
                else
                    base.EntryPointMessage(message);
            }
            catch (Exception ex)
            {
                Logger.Write(string.Format("Can't find SV in this ButtonSetup object {0}", Name), ClassSettings.Default.ProcessName);
                Logger.Write(string.Format(ex.ToString()), ClassSettings.Default.ProcessName);
            }

            return 0;
        }

        /// <summary>
        /// Returns a reference to the client's SV with the same ID.
        /// </summary>
        /// <param name="SvNumber"></param>
        /// <returns></returns>
        public override StateVars getSV(ushort SvNumber)
        {
            // Returns null for an id that has no entry in SvMap.
            StateVars sv;
            SvMap.TryGetValue((ButtonSvIds)SvNumber, out sv);
            return sv;
        }

        /// <summary>
        /// Called when button wnd changes a button value. This propagates the value back to other users.
        /// </summary>
        /// <param name="option"></param>
        /// <param name="data"></param>
        public void UpdateUserOption(int option, string data)
        {
            // The option is zero-based: option 0 maps to UserOption1 (id 8). The string is stored,
            // then sent to subscribers.
            StateVars sv;
            SvMap.TryGetValue((ButtonSvIds)((ushort)ButtonSvIds.UserOption1 + (ushort)option), out sv);
            ((StateVarsString)sv).Data = data;
            ((StateVarsString)sv).NotifySubscriber();
        }

        /// <summary>
        /// Signature used to queue UpdateButtonSetupControl on the window's dispatcher.
        /// </summary>
        private delegate void UpdateButtonSetupStatus(Window r, int objtype, ButtonSvIds SvID);

        /// <summary>
        /// Runs on the window's UI thread, and the window must be a UserDefinedButtonWnd. Each id
        /// falls into at most one range: mute names use index SvID - 0, options use SvID - 8, and
        /// sets use SvID - 49, so RSet1 passes 2.
        /// </summary>
        private void UpdateButtonSetupControl(Window r, int objtype, ButtonSvIds SvID)
        {
            // MuteGroup name changes
            if (SvID >= ButtonSvIds.MuteName1 && SvID <= ButtonSvIds.MuteName8)
            {
                StateVars sv;
                SvMap.TryGetValue(SvID, out sv);
                var string_sv = (StateVarsString)sv;
                var string_val = string_sv.Data;
                ((UserDefinedButtonWnd)r).SetUpMuteNames((ushort)(SvID - ButtonSvIds.MuteName1), string_val);
            }

            // User defined options
            if (SvID >= ButtonSvIds.UserOption1 && SvID <= ButtonSvIds.UserOption40)
            {
                StateVars sv;
                SvMap.TryGetValue(SvID, out sv);
                var index = SvID - ButtonSvIds.UserOption1;
                var string_sv = (StateVarsString)sv;
                ((UserDefinedButtonWnd)r).UpdateUserOptionBoxes(index, string_sv.Data);
            }

            // DED SETS
            if (SvID >= ButtonSvIds.LSet1 && SvID <= ButtonSvIds.RSet2)
            {
                StateVars sv;
                SvMap.TryGetValue(SvID, out sv);
                var index = SvID - ButtonSvIds.LSet1;
                var switch_sv = (StateVarsSwitch)sv;
                ((UserDefinedButtonWnd)r).UpdateSet(index);
            }
        }

    }
}
