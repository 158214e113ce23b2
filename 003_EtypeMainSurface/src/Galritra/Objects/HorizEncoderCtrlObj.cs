/*
 * Gives a surface object a message entry point backed by a map from state-variable ids to
 * StateVars, plus empty virtual methods for encoder mode, sub-objects and strip shifting. The
 * constructor stores the device manager and points each mapped state variable's Parent back at
 * this object. Incoming system updates are looked up in that map and decoded; other messages go to
 * the base class.
 */
using System;
using System.Windows;
using System.Collections.Generic;

using Galritra;
using Galritra.Messages;

namespace Galritra.Objects
{
    public class HorizEncoderCtrlObj : SurfaceObject
    {
        public enum HorzCtrlSvIds : ushort
        {
            Dummy = 0,
        }

        protected const int EncoderCount = 16;

        private DeviceManager m_DeviceManager;

        public Dictionary<HorzCtrlSvIds, StateVars> SvMap = new Dictionary<HorzCtrlSvIds, StateVars>();

        public HorizEncoderCtrlObj(DeviceManager dm) : base(dm)
        {
            MyDeviceManager = dm;
            foreach (KeyValuePair<HorzCtrlSvIds, StateVars> sv in SvMap)
            {
                sv.Value.Parent = this;
            }
        }

        public DeviceManager MyDeviceManager
        {
            get { return m_DeviceManager; }

            set { m_DeviceManager = value; }
        }

        /// <summary>
        /// System updates are looked up by SvParamID cast to the enum. When no entry matches,
        /// TryGetValue leaves sv null and that null is still passed to DecodeMessage. Exceptions
        /// are reported through Globals.ReportMsgError, and 0 is returned in every case, with the
        /// base result discarded.
        /// </summary>
        public override ushort EntryPointMessage(Message message)
        {
            try
            {
                if (message.MessageType == Message.eMsgType.msgTypeSysUpdate)
                {
                    ushort svParamID = message.SvParamID;
                    StateVars sv;
                    SvMap.TryGetValue((HorzCtrlSvIds)svParamID, out sv);
                    DecodeMessage(message, sv);
                }
                else
                {
                    base.EntryPointMessage(message);
                }
            }
            catch (Exception e)
            {
                Globals.ReportMsgError(e);
            }
            return 0; /*error*/
        }

        /// <summary>
        /// Returns null when SvNumber has no entry in SvMap.
        /// </summary>
        public override StateVars getSV(ushort SvNumber)
        {
            StateVars sv;
            SvMap.TryGetValue((HorzCtrlSvIds)SvNumber, out sv);
            return sv;
        }

        public virtual void setEncoderModes(EncoderControllerModes EncoderMode, Window wnd, int stripindex, bool output = false)
        {

        }

        /// <summary>
        /// Returns StartingHandle unchanged, so no handles are used up here.
        /// </summary>
        public virtual ushort setupSubObjects(ushort StartingHandle, string Name)
        {
            ushort numHandle = StartingHandle;

            return numHandle;
        }

        public virtual void ShiftStripData(int datatype)
        {
        }

        public virtual void ShiftToStrip(int stripindex, bool output = false)
        {
        }
    }
}
