/*
 * Owns a row of bus pan child objects, one per layer fader, registers each with the main surface
 * device manager by handle and name, and binds each to its matching control in a multi-bus info
 * bar window. CreateSubObjects must run before MapSVIdsToWndObjMap, since the latter forwards to
 * every array slot and a slot is null until filled. Status and style messages for this object are
 * decoded through its own state variable map, and status messages can also run an optional handler
 * for their id. Other message types go to the base class.
 */
namespace Galritra.Objects
{
    using Galritra.Messages;
    using Galritra.Objects.StateVariablesIds;
    using Etype_MainSurface;
    using Microsoft.Practices.EnterpriseLibrary.Logging;
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;

    public class BusPanControlObj : SurfaceObject
    {
        /// <summary>
        /// Sized by BaseObject.NumberOfLayerFaders; every slot stays null until CreateSubObjects
        /// fills it.
        /// </summary>
        private BusPanObj[] BusPanArray = new BusPanObj[BaseObject.NumberOfLayerFaders];
        private DeviceManager MyDm;
        private MainSurfaceDm SurfaceDm;
        private MultiBusInfoBar PopWnd;

        public Dictionary<BusPanControlSvIds, StateVars> SvMap = new Dictionary<BusPanControlSvIds, StateVars>();
        public Dictionary<BusPanControlSvIds, object> WindObjMap = new Dictionary<BusPanControlSvIds, object>();
        public Dictionary<BusPanControlSvIds, CommandHandler> SvFunctionMap = new Dictionary<BusPanControlSvIds, CommandHandler>();

        public BusPanControlObj(DeviceManager dm)
            : base(dm)
        {
            this.MyDm = dm;
            this.SurfaceDm = (MainSurfaceDm) dm;

            foreach (var item in SvMap)
            {
                item.Value.Parent = this;
            }
        }

        public void CreateSubObjects()
        {
            int i;

            for (i = 0; i < BusPanArray.Length; i++)
            {
                BusPanArray[i] = new BusPanObj(MyDm);
                // Post-increment gives this child the surface's current handle and advances the
                // shared counter, so successive children take consecutive handles in array order.
                BusPanArray[i].Handle = SurfaceDm.currentHandle++;
                // Names are 1-based, so index 0 becomes BusPanControl_1.
                BusPanArray[i].Name = String.Format("BusPanControl_{0}", i + 1);
                SurfaceDm.ObjectHandleMap.Add(BusPanArray[i].Handle, BusPanArray[i]);
                SurfaceDm.ObjectNameMap.Add(BusPanArray[i].Name, BusPanArray[i]);
            }
        }

        public override UInt16 EntryPointMessage(Message message)
        {
            try
            {
                if (message.MessageType == Message.eMsgType.eGetSingleStatusMsg) //GetStarus message for SV in an Object
                {
                    UInt16 nParam = message.SvParamID;
                    StateVars sv;

                    // Casting the id to the enum does not check that it is defined, and
                    // TryGetValue leaves sv null for an id not in SvMap; that null goes to
                    // DecodeMessage as is.
                    SvMap.TryGetValue((BusPanControlSvIds)nParam, out sv);
                    this.DecodeMessage(message, sv); //Store value of SV

                    //Call the update function in the main surface
                    CommandHandler commandHandler;
                    SvFunctionMap.TryGetValue((BusPanControlSvIds)nParam, out commandHandler);
                    // Handlers are optional, so an id without an entry in SvFunctionMap only has
                    // its value decoded.
                    if (commandHandler != null)
                    {
                        commandHandler((BusPanControlSvIds)nParam);
                    }

                    object obj;
                    WindObjMap.TryGetValue((BusPanControlSvIds)nParam, out obj);
                    UserControl r = (UserControl)obj;
                }
                else if (message.MessageType == Message.eMsgType.eGetSingleStyleMsg) //GetStyle Message for SV in an object
                {
                    UInt16 nParam = message.SvParamID;
                    StateVars sv;

                    SvMap.TryGetValue((BusPanControlSvIds)nParam, out sv);
                    this.DecodeMessage(message, sv);

                    object obj;
                    WindObjMap.TryGetValue((BusPanControlSvIds)nParam, out obj);
                    UserControl r = (UserControl)obj;
                }
                else
                {
                    // Any other message type falls through to SurfaceObject's handling.
                    base.EntryPointMessage(message);
                }
            }
            catch (Exception ex)
            {
                // Any exception from decoding, a handler or the base call is logged under the
                // process name and swallowed, and the method still returns 0.
                Logger.Write(string.Format("Can't find SV in this BusPanControl object {0}", Name), MelriRa.Properties.ClassSettings.Default.ProcessName);
                Logger.Write(string.Format(ex.ToString(), new object[0]), MelriRa.Properties.ClassSettings.Default.ProcessName);
            }

            return 0;
        }

        public void MapSVIdsToWndObjMap(Window wnd)
        {
            PopWnd = (MultiBusInfoBar)wnd;

            // Clearing first lets the method run again for a new window; each child then rebuilds
            // its own bindings.
            WindObjMap.Clear();

            for (int i = 0; i < BusPanArray.Length; i++)
            {
                // Passing the index makes child i bind to the control at the same index in the
                // window's BusPanArray.
                BusPanArray[i].MapSVIdsToWndObjMap(wnd, i);
            }
        }

        public override StateVars getSV(UInt16 SvNumber)
        {
            StateVars sv;
            // Returns null for an id not present in SvMap.
            SvMap.TryGetValue((BusPanControlSvIds)SvNumber, out sv);
            return sv;
        }

        /// <summary>
        /// Signature of the per-id callbacks stored in SvFunctionMap, run after a status value has
        /// been decoded.
        /// </summary>
        public delegate void CommandHandler(BusPanControlSvIds SvID);

        public enum BusPanControlSvIds : ushort
        {
            ChannelName = 0
        }

        public override void HardwareEvent(byte[] DataBlock, HardwareEventIds HardwareEvent)
        {
        }
    }
}
