using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Practices.EnterpriseLibrary.Logging;
using System.Windows;
using MelriRa.Properties;


namespace Galritra.Objects
    {
    /// <summary>
    /// Base for a horizontal row of encoders. Derived classes fill SvMap and override the empty
    /// hooks below.
    /// </summary>
    public class HorizEncoderCtrlObj : SurfaceObject
        {

        protected const int EncoderCount = 16;

        

        private DeviceManager m_DeviceManager;
        /// <summary>
        /// Keyed by SV number cast to HorzCtrlSvIds. Entries must be present when the constructor
        /// runs, or they never get Parent set.
        /// </summary>
        public Dictionary<HorzCtrlSvIds, StateVars> SvMap =
            new Dictionary<HorzCtrlSvIds, StateVars>
            {
                
            };
        public HorizEncoderCtrlObj(DeviceManager dm):base (dm)
            {
            MyDeviceManager = dm;
            // Only entries in the initializer get this object as Parent. Items added later are not
            // reparented here.
            foreach (var varKeyVal in SvMap)
                {
                    var item = varKeyVal.Value;
                item.Parent = this;
                }
            }
        // Used for quick reference for manipulation of devices.
        public enum HorzCtrlSvIds:ushort
            {
            Dummy= 0
            }
        public DeviceManager MyDeviceManager { 
			get 
				{
				return m_DeviceManager;
				} 
			set 
				{
				m_DeviceManager = value;
				
				}
		}
		public override ushort EntryPointMessage(Galritra.Messages.Message message)
			{
			try
				{

				if (message.MessageType == Galritra.Messages.Message.eMsgType.StateChange)
					{
					ushort SVnum;
					SVnum = message.SvParamID;
                    StateVars item;
                    // A number not in the map leaves item null, and null is still passed to
                    // DecodeMessage.
                    SvMap.TryGetValue((HorzCtrlSvIds)SVnum, out item);
                    DecodeMessage(message, item);
					}
				else
					{
					// Messages other than state changes go to the base handler.
					base.EntryPointMessage(message);
					}
				}
			catch (Exception ex)
				{
				//Paranoid message handler is last ditch attempt to catch errors.
				Globals.ReportMsgError(ex);
				}
			// Always returns 0, even when handling threw.
			return 0;
			}
		
		// Routine to look up a device state variable from the member list/map
		public override StateVars getSV(ushort SvNumber)
			{
            StateVars retValue;
            // The cast does not check the range, so any ushort is looked up. An unknown number
            // gives null.
            SvMap.TryGetValue((HorzCtrlSvIds)SvNumber, out retValue);
            if (retValue == null)
				{
				// The log text has no SV number in it, so it does not say which lookup failed.
				Logger.Write(string.Format("Can't find SV "),
						MelriRa.Properties.ClassSettings.Default.ProcessName);
				}
			return retValue;
			}
		// Instructs the encoder controller to put the encoder in a particular mode
		// window may be used for UIpreferences to do a currently used encoder e.g. in zoom mode but widnow may be null
		// for encoder only.
		// Stripindex is used for several purpose is is the stripindex for hbars, it is the current moent 
		// for timebased operations, and it is the height index for 2dplots
		public virtual void setEncoderModes(EncoderControllerModes EncoderMode, Window wnd, int stripindex, bool output = false)
			{
			}

		/// <summary>
		/// Default creates no sub-objects and hands back StartingHandle unchanged as the next free
		/// handle.
		/// </summary>
		public virtual ushort setupSubObjects(ushort StartingHandle, string Name)
			{
			return StartingHandle;
			}
		// The following function further shifts down or up one stripdata position
		// For timebased strips one is added to the datapoint only on one state var.
		// In case of XY all the svs are shifted down.
		public virtual void ShiftStripData(int datatype)
			{
			}
		// The usual routine allows user to scroll between strips. In this the data point is reset to the
		// beginning. For time strips these datapoints are accumulated and cleared when pressing F9.
		// for each strip the next available for accumulation is pointed to be the accumulateindex.
		// F9 clears that index. For time based strips the idle stripindex is always 0
			public virtual void ShiftToStrip(int stripindex, bool output = false)
			{
			}

    }
   

}
