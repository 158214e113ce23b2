/*
 * Routes surface messages for a vertical encoder control: state-variable get/set requests are
 * resolved through SvMap by their parameter ID and passed to DecodeMessage, while every other
 * message type goes to the SurfaceObject base. getSV uses the same map for lookups by ID. The
 * remaining virtual members are empty or pass-through hooks for subclasses to fill in.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Galritra;
using Galritra.Config;
using Galritra.Messages;
using Galritra.Properties;
using Galritra.Time;
using Microsoft.Practices.EnterpriseLibrary.Logging;


namespace Galritra.Objects
{
    public class VertEncoderCtrlObj : SurfaceObject
    {
        //Horz state variables definition
        public enum HorzCtrlSvIds : ushort { Dummy = 0 } ;
        public Dictionary<HorzCtrlSvIds,StateVars> SvMap = new Dictionary<HorzCtrlSvIds,StateVars>();

        private StateVarsByte PressedSV = new StateVarsByte(0);

        DeviceManager m_DeviceManager;
        private int offset;

        public VertEncoderCtrlObj(DeviceManager dm) : base(dm)
        {

            m_DeviceManager = dm;


            // Set the parents for all state variables to this object
            foreach (var kvp in SvMap)
            {
                kvp.Value.Parent = this;
            }
        }

        public DeviceManager MyDeviceManager
        {
            get { return m_DeviceManager;  }
            set { m_DeviceManager = value; }
        }

        public int Offset
        {
            get {
                return this.offset;
            }
            set
            {
                this.offset = value;
            }
        }

        public virtual void AllowRemap(SurfaceObject.EncoderControllerModes EncoderMode, bool remapvalue, bool IsOutput)
        { }

        public override UInt16 EntryPointMessage(Message message)
        {
            try
            {
                if (message.MessageType ==
                    Message.eMsgType.msg_GetSetSvValue)
                {
                    ushort svid = message.SvParamID;

                    StateVars sv;
                    // An unknown ID leaves sv null, and DecodeMessage is still called with it.
                    SvMap.TryGetValue((HorzCtrlSvIds)svid, out sv);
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
            // Always returns 0, whether the message was decoded, handled by the base or ended in a
            // caught exception; the base's return value is discarded.
            return 0;
        }

        public override StateVars getSV(ushort SvNumber)
        {
            StateVars sv;

            // Returns null for an ID not in the map.
            SvMap.TryGetValue((HorzCtrlSvIds)SvNumber, out sv);

            return sv;
        }

        public virtual void setEncoderModes(SurfaceObject.EncoderControllerModes EncoderMode, Window wnd, int stripindex, bool isoutput) { }

        public virtual UInt16 setupSubObjects(ushort StartingHandle, string Name)
        {

            // Returns StartingHandle unchanged, so this level consumes no handles.
            return StartingHandle;
        }

        public virtual void ShiftStripData(int datatype)
        { }

        public virtual void ShiftToStrip(int stripindex, bool output)
        { }

    }
}
