/*
 * Vertical encoder controller surface object. It sends state-change messages to state variables
 * looked up by id in an enum-keyed map and passes all other messages to the base SurfaceObject.
 * The map starts empty, and the constructor sets Parent only on entries present at that moment.
 * The mode, strip and sub-object methods are empty virtual hooks for derived classes to override.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Practices.EnterpriseLibrary.Logging;
using System.Windows;
using MelriRa.Properties;


namespace Galritra.Objects
    {
    public class VertEncoderCtrlObj : SurfaceObject
        {
        // Used for quick reference for manipulation of devices.
        public enum HorzCtrlSvIds:ushort
            {
            Dummy= 0
         
            };
		public Dictionary<HorzCtrlSvIds, StateVars> SvMap = 
            new Dictionary<HorzCtrlSvIds, StateVars>
            {
            };

        private DeviceManager m_DeviceManager;
        private int offset = 0;     //only used for color encoders zomooting
        private StateVarsByte PressedSV = new StateVarsByte(
            0, false, false);

        public VertEncoderCtrlObj(DeviceManager dm):base (dm)
            {
            m_DeviceManager = dm;
            foreach (var varKeyVal in SvMap)
                {
                var item = varKeyVal.Value;
                // Entries added to SvMap after construction do not get their Parent set here.
                item.Parent = this;
                }
            }
		public DeviceManager MyDeviceManager 
			{
            get { return m_DeviceManager; }
            set { m_DeviceManager = value; }
            }
        public int Offset
            {
            get {return offset;}
            set{ offset = value;}
            }
        //for future
		public virtual void AllowRemap(SurfaceObject.EncoderControllerModes EncoderMode,bool remapvalue, bool IsOutput)
			{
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
                    // The cast accepts any ushort, even ids not named in the enum; an unmapped id
                    // leaves item null, and that null is still passed to DecodeMessage.
                    SvMap.TryGetValue((HorzCtrlSvIds)SVnum, out item);
                    DecodeMessage(message, item);
					}
				else
					{
					base.EntryPointMessage(message);
					}
				}
			catch (Exception ex)
				{
				//Paranoid message handler is last ditch attempt to catch errors.
				Globals.ReportMsgError(ex);
				}
			// Returns 0 whether the message was decoded, forwarded, or threw and was reported.
			return 0;
			}
		
		// Routine to look up a device state variable from the member list/map
		public override StateVars getSV(ushort SvNumber)
			{
            StateVars retValue;
            SvMap.TryGetValue((HorzCtrlSvIds)(SvNumber), out retValue);
            // An unknown id is only logged, and null is still returned, so callers must check the
            // result.
            if (retValue == null)
				{
				Logger.Write(string.Format("Can't find SV "),
						MelriRa.Properties.ClassSettings.Default.ProcessName);
				}
			return retValue;
			}
		
		public virtual void setEncoderModes(EncoderControllerModes EncoderMode, Window wnd, int stripindex,bool isoutput)
			{
			}
		public virtual ushort setupSubObjects(ushort StartingHandle, string Name)
			{
			// Returns the starting handle unchanged because this class allocates no sub-objects.
			return StartingHandle;
			}
		public virtual void ShiftStripData(int datatype)
			{
			}
		public virtual void ShiftToStrip(int stripindex,bool output)
			{
			}

   
	
		}
	}
