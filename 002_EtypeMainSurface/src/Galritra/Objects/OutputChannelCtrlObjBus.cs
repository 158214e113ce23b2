/*
 * Keeps the state of one output channel's bus matrix assignment on the surface and routes incoming
 * bus messages into it. The constructor builds four state variables per channel and registers each
 * in SvMap under its own id. EntryPointMessage decodes a data or float message into the matching
 * state variable, runs any handler registered in SvFunctionMap, and queues UpdateOpCtrl on the
 * dispatcher of any control registered in WindObjMap. UpdateOpCtrl turns the id back into a
 * channel row and a field column and copies that one value onto the control.
 */
using Galritra.Messages;
using MelriRa;
using MelriRa.GUIControls;
using MelriRa.Properties;
using Galritra.Objects.StateVariablesIds;
using static Galritra.Objects.StateVariablesIds.StateVariableIDs;
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using Microsoft.Practices.EnterpriseLibrary.Logging;


namespace Galritra.Objects
{
	public class OutputChannelCtrlObjBus : SurfaceObject
	{
		/// <summary>
		/// Four rows of two ids each; the second column, 45 to 48, is the same set of ids the
		/// constructor gives to channel 0's four matrix fields.
		/// </summary>
		public static ushort[,] ChannelLinkData = new ushort[,]   // OpCh Matrix Assign
		{
		{(ushort)95,(ushort)45},
		{(ushort)96,(ushort)46},
		{(ushort)97,(ushort)47},
		{(ushort)98,(ushort)48},

		};

		public delegate void CommandHandler(OutputChannelCtlSvIds SvID);
		private delegate void UpdateOpChControllerStatus(UserControl r, int objtype, OutputChannelCtlSvIds SvID);

		/// <summary>
		/// Handlers looked up by state variable id after each decode; the constructor creates this
		/// map empty.
		/// </summary>
		public Dictionary<OutputChannelCtlSvIds, CommandHandler> SvFunctionMap;
		public Dictionary<OutputChannelCtlSvIds, StateVars> SvMap;
		/// <summary>
		/// Controls looked up by state variable id; an entry must be a UserControl, since
		/// EntryPointMessage casts it to one, and UpdateOpCtrl further casts it to
		/// BusControlSmallOutput.
		/// </summary>
		public Dictionary<OutputChannelCtlSvIds, object> WindObjMap;

		/// <summary>
		/// Indexed by channel row, 0 to MaxOutputChannels - 1; these four arrays hold the same
		/// objects that SvMap maps to, so a decode through SvMap is what UpdateOpCtrl later reads
		/// here.
		/// </summary>
		private readonly StateVarsSwitch[] MatrixEnableArray = new StateVarsSwitch[MaxOutputChannels];
		private readonly StateVarsString[] MatrixNameArray = new StateVarsString[MaxOutputChannels];
		private readonly StateVarsSwitch[] MatrixOnArray = new StateVarsSwitch[MaxOutputChannels];
		private readonly StateVarsGain[] MatrixGainArray = new StateVarsGain[MaxOutputChannels];
        private DeviceManager m_DeviceManager;

        #region Properties
        public int OpObjIndex { get; set; }  //channel number index Range 0 - MaxOutputChannels

		#endregion Properties

		#region Constructor
		/// <summary>
		/// Index is stored as OpObjIndex and takes no part in the ids below, so every instance
		/// registers the same id range.
		/// </summary>
		public OutputChannelCtrlObjBus( DeviceManager dm, int index ) : base( dm )
		{
            SvFunctionMap = new Dictionary<OutputChannelCtlSvIds, CommandHandler>();
            SvMap = new Dictionary<OutputChannelCtlSvIds, StateVars>();
            WindObjMap = new Dictionary<OutputChannelCtlSvIds, object>();

            this.MyDeviceManager = dm;  //Needed for the message bus transmit
            this.OpObjIndex = index;

            // Ids are laid out in blocks of four per channel, in the order enable, name, on, gain,
            // so the field's position in the block is its column in UpdateOpCtrl.
            ushort MxOpLeftSvIdBase = (ushort)45;     //Start of Array of Matrix  
            ushort MxOpNameSvIdBase = (ushort)46;     //Start of Array of Matrix  
            ushort MxOpOnSvIdBase = (ushort)47;     //Start of Array of Matrix  
            ushort MxOpGainSvIdBase = (ushort)48;     //Start of Array of Matrix  
            ushort Offset = (ushort)4;

            // Channel i gets ids 45 + 4i through 48 + 4i, so channel 2 gets 53, 54, 55 and 56; the
            // blocks never overlap, so SvMap.Add meets no duplicate key.
            for ( ushort i = 0; i < MaxOutputChannels; i++)
            {
                // Parent links each state variable back to this object.
                MatrixEnableArray[i] = new StateVarsSwitch((byte)1, false) { Parent = this };
                MatrixNameArray[i] = new StateVarsString("MMatr", false) { Parent = this };
                MatrixOnArray[i] = new StateVarsSwitch((byte)1, false) { Parent = this };
                MatrixGainArray[i] = new StateVarsGain(0.0F, false) { Parent = this };

                SvMap.Add((OutputChannelCtlSvIds)MxOpLeftSvIdBase, MatrixEnableArray[i]);
                SvMap.Add((OutputChannelCtlSvIds)MxOpNameSvIdBase, MatrixNameArray[i]);
                SvMap.Add((OutputChannelCtlSvIds)MxOpOnSvIdBase, MatrixOnArray[i]);
                SvMap.Add((OutputChannelCtlSvIds)MxOpGainSvIdBase, MatrixGainArray[i]);

                MxOpLeftSvIdBase += Offset;             //increment for next array of Matrix
                MxOpNameSvIdBase += Offset;             //increment for next array of Matrix
                MxOpOnSvIdBase += Offset;               //increment for next array of Matrix
                MxOpGainSvIdBase += Offset;             //increment for next array of Matrix

            }
        }
        #endregion Constructor

        public DeviceManager MyDeviceManager
        {
            get { return m_DeviceManager; }
            set { m_DeviceManager = value; }
        }   // MyDeviceManager

        #region Base Object Overrides
        /// <summary>
        /// Returns 0 on every path, including after a logged exception, so callers cannot see
        /// whether the id was found.
        /// </summary>
        public override UInt16 EntryPointMessage(Message message)
        {
            try
            {
                // DataMsg and DataFloatMsg are handled by identical steps: decode, run the
                // handler, then refresh the control.
                if (message.MessageType == Message.eMsgType.DataMsg)
                {
                    var svId = message.SvParamID;

                    // Get the current value
                    StateVars svi;
                    // TryGetValue leaves svi null when the id is not one of this object's, and
                    // DecodeMessage is still called with it.
                    SvMap.TryGetValue((OutputChannelCtlSvIds)svId, out svi);
                    DecodeMessage(message, svi);  //we do not broadcast bus status

                    CommandHandler f;
                    // The handler runs after the decode, so it sees the new value.
                    SvFunctionMap.TryGetValue((OutputChannelCtlSvIds)svId, out f);
                    if (f != null)
                    {
                        f((OutputChannelCtlSvIds)svId);
                    }

                    object tmpObj;
                    WindObjMap.TryGetValue((OutputChannelCtlSvIds)svId, out tmpObj);
                    
                    UserControl myuc = (UserControl)tmpObj;
                    var myObjType = (int)this.ObjType;
                    if (myuc != null)
                    {
                        // BeginInvoke only queues the update on the control's own dispatcher and
                        // returns at once, so the control's properties are set on the thread that
                        // owns it, not on the thread delivering the message.
                        myuc.Dispatcher.BeginInvoke(new UpdateOpChControllerStatus(UpdateOpCtrl), myuc, myObjType, (InputChannelCtlSvIds)svId);

                    }

                }
                else if (message.MessageType == Message.eMsgType.DataFloatMsg)
                {
                    // Have to decode the message into the respective SM.

                    var svId = message.SvParamID;

                    // Get the current value
                    StateVars svi;
                    SvMap.TryGetValue((OutputChannelCtlSvIds)svId, out svi);

                     //sort of loopback to the surface
                        DecodeMessage(message, svi);

                    // Update Display 
                    // SvFunctionMap is an array of functions defined in the constructor
                    // It provides gui update, sets other outputs, sets the
                    // internal objects state etc.
                    CommandHandler f;
                    SvFunctionMap.TryGetValue((OutputChannelCtlSvIds)svId, out f);
                    if (f != null)
                    {
                        f((OutputChannelCtlSvIds)svId);
                    }
                    object tmpObj;
                    WindObjMap.TryGetValue((OutputChannelCtlSvIds)svId, out tmpObj);
                    
                    UserControl myuc = (UserControl)tmpObj;
                    var myObjType = (int)this.ObjType;
                    if (myuc != null)
                    {
                       myuc.Dispatcher.BeginInvoke(new UpdateOpChControllerStatus(UpdateOpCtrl), myuc, myObjType, (InputChannelCtlSvIds)svId);

                    }
                    //else did not exist ignore the invalidate call

                }
                else
                {
                    // Any other message type goes to the SurfaceObject handling.
                    base.EntryPointMessage(message);
                }

            }

            catch (Exception e)
            {
                // Any exception in the steps above, including a failed cast of the WindObjMap
                // entry, ends here; it is logged with this object's Name and swallowed.
                Logger.Write(String.Format("Can't find SV in this OutputChannelCtrl Bus object {0}", Name), ClassSettings.Default.ProcessName);
                Logger.Write(String.Format(e.ToString()), ClassSettings.Default.ProcessName);

            }
            return 0;
        }
        // For the Custom DV hack as per I/O channel objects
        public UInt16 EntryPointMessageCustom(Message message)
        {
            try
            {
                if (message.MessageType == Message.eMsgType.DataMsg)
                {
                    var svId = message.SvParamID;

                    // Get the current value
                    StateVars svi;
                    SvMap.TryGetValue((OutputChannelCtlSvIds)svId, out svi);
                    DecodeMessage(message, svi);  //we do not broadcast bus status

                    CommandHandler f;
                    SvFunctionMap.TryGetValue((OutputChannelCtlSvIds)svId, out f);
                    if (f != null)
                    {
                        f((OutputChannelCtlSvIds)svId);
                    }

                    object tmpObj;
                    WindObjMap.TryGetValue((OutputChannelCtlSvIds)svId, out tmpObj);

                    UserControl myuc = (UserControl)tmpObj;
                    var myObjType = (int)this.ObjType;
                    if (myuc != null)
                    {
                        myuc.Dispatcher.BeginInvoke(new UpdateOpChControllerStatus(UpdateOpCtrl), myuc, myObjType, (InputChannelCtlSvIds)svId);

                    }

                }
                else if (message.MessageType == Message.eMsgType.DataFloatMsg)
                {
                    // Have to decode the message into the respective SM.

                    var svId = message.SvParamID;

                    // Get the current value
                    StateVars svi;
                    SvMap.TryGetValue((OutputChannelCtlSvIds)svId, out svi);

                    //sort of loopback to the surface
                    DecodeMessage(message, svi);

                    // Update Display 
                    // SvFunctionMap is an array of functions defined in the constructor
                    // It provides gui update, sets other outputs, sets the
                    // internal objects state etc.
                    CommandHandler f;
                    SvFunctionMap.TryGetValue((OutputChannelCtlSvIds)svId, out f);
                    if (f != null)
                    {
                        f((OutputChannelCtlSvIds)svId);
                    }
                    object tmpObj;
                    WindObjMap.TryGetValue((OutputChannelCtlSvIds)svId, out tmpObj);

                    UserControl myuc = (UserControl)tmpObj;
                    var myObjType = (int)this.ObjType;
                    if (myuc != null)
                    {
                        myuc.Dispatcher.BeginInvoke(new UpdateOpChControllerStatus(UpdateOpCtrl), myuc, myObjType, (InputChannelCtlSvIds)svId);

                    }
                    //else did not exist ignore the invalidate call

                }
                else
                {
                    base.EntryPointMessage(message);
                }

            }

            catch (Exception e)
            {
                Logger.Write(String.Format("Can't find SV in this OutputChannelCtrl Bus object {0}", Name), ClassSettings.Default.ProcessName);
                Logger.Write(String.Format(e.ToString()), ClassSettings.Default.ProcessName);

            }
            return 0;
        }
        /// <summary>
        /// Returns null, after logging, when SvNumber is not one of the ids the constructor
        /// registered.
        /// </summary>
        public override StateVars getSV(ushort SvNumber)
		{
			StateVars myStateVar;
			SvMap.TryGetValue((OutputChannelCtlSvIds)SvNumber, out myStateVar);
			if (myStateVar == null)
			{
				Logger.Write("Can't find SV ", ClassSettings.Default.ProcessName);
			}

			return myStateVar;

		}


		/// <summary>
		/// Takes no action on the hardware event beyond logging its id; DataBlock is not read.
		/// </summary>
		public override void HardwareEvent(Byte[] DataBlock, HardwareEventIds HardwareID)
		{

			try
			{
				Logger.Write(String.Format("HardwareID {0}",HardwareID), ClassSettings.Default.ProcessName);
            }
            catch (Exception e)
            {
                // A failure while logging is passed to Globals.ReportMsgError, not rethrown.
                Globals.ReportMsgError(e);
            }

        }
        #endregion


        /// <summary>
        /// Reverses the constructor's id layout: subtracting the base gives the position in the
        /// whole range, dividing by four gives the channel row, and the remainder gives the field
        /// column.
        /// </summary>
        private void UpdateOpCtrl(UserControl r, int objtype, OutputChannelCtlSvIds SvID)
		{

			{
				ushort BusSvMatrixOffset = (ushort)4;
				ushort OpBase = (ushort)45;                  //first matrix assign state variable, ch0
                // Example: id 54 gives 9, so row 9 / 4 = 2, offset 8, and column 9 - 8 = 1, the
                // name field of channel 2.
                ushort MysvId = (ushort)((int)SvID - (int)OpBase);
				ushort MyArrayRow = (ushort)(MysvId / BusSvMatrixOffset);
				ushort MyOffset = (ushort)(BusSvMatrixOffset * MyArrayRow);
				ushort MyArrayColumn = (ushort)(MysvId - MyOffset);

				// Only the one field that changed is copied, and it always goes to the BusA_Left
				// properties of the control, whichever channel row it came from.
				switch (MyArrayColumn)
				{
					// Switch data is cast to int for the control's enable property.
					case 0:
						((BusControlSmallOutput)r).BusA_LeftEnable_Value = (int)MatrixEnableArray[MyArrayRow].Data;
						break;
					case 1:
						((BusControlSmallOutput)r).BusA_LeftName_Value = MatrixNameArray[MyArrayRow].Data.ToString();
						break;
					case 2:
						((BusControlSmallOutput)r).BusA_LeftOn_Value = (int)MatrixOnArray[MyArrayRow].Data;
						break;
					case 3:
						((BusControlSmallOutput)r).BusA_LeftGain_Value = (float)MatrixGainArray[MyArrayRow].Data;
						break;

				}
			}
		}
	}
}
