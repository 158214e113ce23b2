/*
 * Creates and registers the per-bus pan sub-objects and routes state-variable messages for the pan
 * control. CreateSubObjects fills BusPanArray and records each sub-object in the surface manager's
 * handle and name maps. MapSVIdsToWndObjMap then hands the popup window to every sub-object, so it
 * must run after CreateSubObjects has filled the array. EntryPointMessage decodes poll and change
 * messages through SvMap, runs any SvFunctionMap handler for polls only, and passes all other
 * message types to the base class.
 */
using System;
using System.Collections.Generic;
using Galritra.Messages;
using Galritra.Objects.StateVariablesIds;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Etype_MainSurface;

namespace Galritra.Objects
{
    public class BusPanControlObj : SurfaceObject
    {
        /// <summary>
        /// MyDm and SurfaceDm hold the same manager instance: one as the base type for the
        /// sub-object constructors, the other cast so the handle counter and registries can be
        /// reached.
        /// </summary>
        private DeviceManager MyDm;

        public Dictionary<BusPanControlSvIds, StateVars> SvMap = new Dictionary<BusPanControlSvIds, StateVars>();
        public Dictionary<BusPanControlSvIds, object> WindObjMap = new Dictionary<BusPanControlSvIds, object>();
        public Dictionary<BusPanControlSvIds, CommandHandler> SvFunctionMap = new Dictionary<BusPanControlSvIds, CommandHandler>();
        MainSurfaceDm SurfaceDm;

        public delegate void CommandHandler(BusPanControlSvIds SvID);
        MultiBusInfoBar PopWnd;

        /// <summary>
        /// Entries stay null until CreateSubObjects runs.
        /// </summary>
        private BusPanObj[] BusPanArray = new BusPanObj[NumberOfLayerFaders];


        public BusPanControlObj(DeviceManager dm)
            : base(dm)
        {
            MyDm = dm;
            // The cast throws InvalidCastException unless dm is a MainSurfaceDm.
            SurfaceDm = (MainSurfaceDm)dm;

            foreach (var kvp in SvMap)
            {
                var sv = kvp.Value;
                sv.Parent = this;
            }
        }

        public void CreateSubObjects()
        {
            for (int lupe = 0; lupe < BusPanArray.Length; lupe++)
            {
                BusPanArray[lupe] = new BusPanObj(MyDm);
                // Post-increment hands out the current counter and advances it, so with
                // currentHandle 10 the sub-objects get handles 10, 11, 12 and so on.
                BusPanArray[lupe].Handle = SurfaceDm.currentHandle++;
                // Names are one-based, so index 0 becomes BusPanControl_1.
                BusPanArray[lupe].Name = string.Format("BusPanControl_{0}", lupe + 1);
                // Dictionary.Add throws on a duplicate key, so a second call fails at the name map
                // because the names repeat.
                SurfaceDm.ObjectHandleMap.Add(BusPanArray[lupe].Handle, BusPanArray[lupe]);
                SurfaceDm.ObjectNameMap.Add(BusPanArray[lupe].Name, BusPanArray[lupe]);
            }
        }

        public override ushort EntryPointMessage(Message message)
        {
            try
            {
                if (message.MessageType == Message.eMsgType.POLL_SV_MSG)
                {
                    var svID = message.SvParamID;
                    StateVars sv;
                    // Casting the raw id to the enum does no range check, and an unknown id leaves
                    // sv null before decoding.
                    SvMap.TryGetValue((BusPanControlSvIds)svID, out sv);
                    this.DecodeMessage(message, sv);
                    CommandHandler ch;
                    // The handler runs after decoding, so it sees the value just received.
                    SvFunctionMap.TryGetValue((BusPanControlSvIds)svID, out ch);
                    if (ch != null)
                    {
                        ch((BusPanControlSvIds)svID);
                    }

                    object windObj;
                    WindObjMap.TryGetValue((BusPanControlSvIds)svID, out windObj);
                    var r = (UserControl)windObj;
                }
                else if (message.MessageType == Message.eMsgType.CHNG_SV_MSG)
                {
                    var svID = message.SvParamID;
                    StateVars sv;
                    SvMap.TryGetValue((BusPanControlSvIds)svID, out sv);
                    this.DecodeMessage(message, sv);

                    object windObj;
                    WindObjMap.TryGetValue((BusPanControlSvIds)svID, out windObj);
                    var r = (UserControl)windObj;
                }
                else
                {
                    base.EntryPointMessage(message);
                }
            }
            catch (Exception e)
            {
                var msgString0 = string.Format("Can't find SV in this BusPanControl object {0}", Name);
                Logger.Write(msgString0, MelriRa.Properties.ClassSettings.Default.ProcessName);

                var msgString1 = string.Format("{0}", e.ToString());
                Logger.Write(msgString1, MelriRa.Properties.ClassSettings.Default.ProcessName);
            }

            return 0;
        }

        public void MapSVIdsToWndObjMap(Window wnd)
        {
            PopWnd = (MultiBusInfoBar)wnd;
            WindObjMap.Clear();

            for (int lupe = 0; lupe < BusPanArray.Length; lupe++)
            {
                // Each sub-object receives its own array index so it binds to the matching control
                // in the window.
                BusPanArray[lupe].MapSVIdsToWndObjMap(wnd, lupe);
            }
        }

        public override StateVars getSV(ushort SvNumber)
        {
            StateVars sv;
            SvMap.TryGetValue((BusPanControlSvIds)SvNumber, out sv);

            // An unknown id is logged, and null is returned, so callers must allow for null.
            if (sv == null)
            {
                var msgString0 = string.Format("Can't find SV ");
                Logger.Write(msgString0, MelriRa.Properties.ClassSettings.Default.ProcessName);
            }

            return sv;
        }

        public override void HardwareEvent(byte[] DataBlock, HardwareEventIds HardwareEvent)
        {
        }

        public enum BusPanControlSvIds : ushort
        {
            ChannelName
        }
    }
}
