using Galritra.Messages;
using MelriRa;
using MelriRa.GUIControls;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using StateVarIds = Galritra.Objects.StateVariablesIds.StateVariableIDs;


namespace Galritra.Objects
{
    /// <summary>
    /// Holds the four per-matrix values (enable, name, on, gain) for every output channel and maps
    /// each incoming SV ID to one of them. SV IDs for matrix i are laid out as enable = 45 + 4i,
    /// name = 46 + 4i, on = 47 + 4i, gain = 48 + 4i.
    /// </summary>
    public class OutputChannelCtrlObjBus : SurfaceObject
    {
        /// <summary>
        /// The second column is the SV IDs of matrix 0 (enable 45, name 46, on 47, gain 48), in the
        /// same order the constructor assigns them.
        /// </summary>
        public static ushort[,] ChannelLinkData = new ushort[,]
        {
            { 95, 45 },
            { 96, 46 },
            { 97, 47 },
            { 98, 48 },
        };

        private DeviceManager m_DeviceManager;
        public OutputChannelCtrlObjBus(DeviceManager dm, int index) : base(dm)
        {
            SvFunctionMap = new Dictionary<StateVarIds.OutputChannelCtlSvIds, CommandHandler>();
            SvMap = new Dictionary<StateVarIds.OutputChannelCtlSvIds, StateVars>();
            WindObjMap = new Dictionary<StateVarIds.OutputChannelCtlSvIds, object>();
            MyDeviceManager = dm;
            OpObjIndex = index;

            MatrixEnableArray = new StateVarsSwitch[MaxOutputChannels];
            MatrixNameArray = new StateVarsString[MaxOutputChannels];
            MatrixOnArray = new StateVarsSwitch[MaxOutputChannels];
            MatrixGainArray = new StateVarsGain[MaxOutputChannels];
            // These four starting IDs and the stride of 4 must stay in step with the constant 45
            // and the divisor 4 in UpdateOpCtrl. Otherwise an incoming ID will decode to the wrong
            // matrix or the wrong field.
            ushort firstMatrixEnableOffset = 45;
            ushort firstMatrixNameOffset = 46;
            ushort firstMatrixOnOffset = 47;
            ushort firstMatrixGainOffset = 48;
            ushort offsetIncrementBetweenChannels = 4;

            // Each pass claims four new IDs, so no key repeats; SvMap.Add would throw on a
            // duplicate. For example, matrix 2 gets 53, 54, 55 and 56.
            for (ushort imatrix = 0; imatrix < MaxOutputChannels; imatrix++)
            {
                // These are the values until the first control or dump message arrives: switches
                // start at 1, the name at "MMatr" and the gain at 0.
                MatrixEnableArray[imatrix] = new StateVarsSwitch(1, false) { Parent = this };
                MatrixNameArray[imatrix] = new StateVarsString("MMatr", false) { Parent = this };
                MatrixOnArray[imatrix] = new StateVarsSwitch(1, false) { Parent = this };
                MatrixGainArray[imatrix] = new StateVarsGain(0, false) {Parent = this};

                SvMap.Add((StateVarIds.OutputChannelCtlSvIds)(firstMatrixEnableOffset), MatrixEnableArray[imatrix]);
                SvMap.Add((StateVarIds.OutputChannelCtlSvIds)(firstMatrixNameOffset), MatrixNameArray[imatrix]);
                SvMap.Add((StateVarIds.OutputChannelCtlSvIds)(firstMatrixOnOffset), MatrixOnArray[imatrix]);
                SvMap.Add((StateVarIds.OutputChannelCtlSvIds)(firstMatrixGainOffset), MatrixGainArray[imatrix]);

                // Bump Offsets
                firstMatrixEnableOffset += offsetIncrementBetweenChannels;
                firstMatrixNameOffset += offsetIncrementBetweenChannels;
                firstMatrixOnOffset += offsetIncrementBetweenChannels;
                firstMatrixGainOffset += offsetIncrementBetweenChannels;
            }
        }

        #region StateVariable Array's
        readonly StateVarsSwitch[] MatrixEnableArray;
        readonly StateVarsString[] MatrixNameArray;

        readonly StateVarsSwitch[] MatrixOnArray;
        readonly StateVarsGain[] MatrixGainArray;
        #endregion
        #region Object Properties
        /// <summary>
        /// This is the Index into the Main Object list for the specific Output Channel Bus_Objects
        /// that this State Variable data object belongs to.
        /// </summary>
        public int OpObjIndex { get; set; }
        #endregion

        /// <summary>
        /// The callback function type that is called for StateVariable change.
        /// </summary>
        /// <param name="SvID">The SV ID</param>
        public delegate void CommandHandler(StateVarIds.OutputChannelCtlSvIds SvID);

        public Dictionary<StateVarIds.OutputChannelCtlSvIds, CommandHandler> SvFunctionMap;

        public Dictionary<StateVarIds.OutputChannelCtlSvIds, StateVars> SvMap;

         public Dictionary<StateVarIds.OutputChannelCtlSvIds, object> WindObjMap;
        private delegate void UpdateOpChControllerStatus(UserControl r, int objtype, StateVarIds.OutputChannelCtlSvIds SvID);

        /// <summary>
        /// Access to the Device Manager Object
        /// This SHOULD be set once the object is in the main data structure
        /// </summary>
        public DeviceManager MyDeviceManager
        {
            get { return m_DeviceManager; }
            set
            {
                m_DeviceManager = value;
            }
        }

        // The main entry point for all Output Channel Objects.
        // This is a public virtual function called by the Device Manager to feed messages into the 
        // Object Tree. Objects decide what to do with the message from here.
        public override ushort EntryPointMessage(Message message)
        {
            try
            {
                // Control and dump messages are handled identically: decode, then the registered
                // handler, then the UI refresh. The handler runs on the caller's thread, before
                // the UI update is queued.
                if (message.MessageType == Message.eMsgType.ControlSVCommand)
                {
                    ushort SvNumber = message.SvParamID;
                    //The type of message is a state variable command.
                    //First decode the message into the proper State Variable.
                    //Now look up the SV in our map.
                    // Message auto adjusts the param to account for an offset for the type of SV.

                    SvMap.TryGetValue((StateVarIds.OutputChannelCtlSvIds)SvNumber, out StateVars stateVar);
                    DecodeMessage(message, stateVar);

                    // See if there is a function to call for this message
                    SvFunctionMap.TryGetValue((StateVarIds.OutputChannelCtlSvIds)SvNumber, out CommandHandler Handler);
                    Handler?.Invoke((StateVarIds.OutputChannelCtlSvIds)SvNumber);

                    // Now update the window object
                    WindObjMap.TryGetValue((StateVarIds.OutputChannelCtlSvIds)SvNumber, out object WindObj);
                    // A window object that is not a UserControl throws InvalidCastException here.
                    // The catch below logs it under the same "Can't find SV" text.
                    var chCtrl = (UserControl)WindObj;
                    int objType = ObjType;
                    // Do we have a window object.
                    if (chCtrl != null)
                        chCtrl.Dispatcher.BeginInvoke(new UpdateOpChControllerStatus(UpdateOpCtrl), chCtrl, objType, (StateVarIds.OutputChannelCtlSvIds)SvNumber);
                }

                else if (message.MessageType == Message.eMsgType.DumpSVCommand)
                {
                    ushort SvNumber = message.SvParamID;
                    //The type of message is a state variable command.
                    //First decode the message into the proper State Variable.
                    //Now look up the SV in our map.
                    // Message auto adjusts the param to account for an offset for the type of SV.

                    SvMap.TryGetValue((StateVarIds.OutputChannelCtlSvIds)SvNumber, out StateVars stateVar);
                    DecodeMessage(message, stateVar);

                    // See if there is a function to call for this message
                    SvFunctionMap.TryGetValue((StateVarIds.OutputChannelCtlSvIds)SvNumber, out CommandHandler Handler);
                    Handler?.Invoke((StateVarIds.OutputChannelCtlSvIds)SvNumber);

                    // Now update the window object
                    WindObjMap.TryGetValue((StateVarIds.OutputChannelCtlSvIds)SvNumber, out object WindObj);
                    var chCtrl = (UserControl)WindObj;
                    int objType = ObjType;
                    // Do we have a window object.
                    if (chCtrl != null)
                        chCtrl.Dispatcher.BeginInvoke(new UpdateOpChControllerStatus(UpdateOpCtrl), chCtrl, objType, (StateVarIds.OutputChannelCtlSvIds)SvNumber);
                }

                else
                {
                    // We send up the base messages like Rf Status, Start Message etc.
                    base.EntryPointMessage(message);
                }
            }
            catch (Exception ex)
            {
                Logger.Write($"Can't find SV in this OutputChannelCtrl Bus object {Name}", MelriRa.Properties.ClassSettings.Default.ProcessName);
                Logger.Write($"{ex.ToString()}", MelriRa.Properties.ClassSettings.Default.ProcessName);
            }
            // The result is always 0, whatever path was taken or whether an exception was logged.
            return 0;
        }

        /// <summary>
        /// Same processing as EntryPointMessage, but this one is not an override, so it is reached
        /// only by direct calls.
        /// </summary>
        public ushort EntryPointMessageCustom(Message message)
        {
            try
            {
                if (message.MessageType == Message.eMsgType.ControlSVCommand)
                {
                    ushort SvNumber = message.SvParamID;
                    //The type of message is a state variable command.
                    //First decode the message into the proper State Variable.
                    //Now look up the SV in our map.
                    // Message auto adjusts the param to account for an offset for the type of SV.

                    SvMap.TryGetValue((StateVarIds.OutputChannelCtlSvIds)SvNumber, out StateVars stateVar);
                    DecodeMessage(message, stateVar);

                    // See if there is a function to call for this message
                    SvFunctionMap.TryGetValue((StateVarIds.OutputChannelCtlSvIds)SvNumber, out CommandHandler Handler);
                    Handler?.Invoke((StateVarIds.OutputChannelCtlSvIds)SvNumber);

                    // Now update the window object
                    WindObjMap.TryGetValue((StateVarIds.OutputChannelCtlSvIds)SvNumber, out object WindObj);
                    var chCtrl = (UserControl)WindObj;
                    int objType = ObjType;
                    // Do we have a window object.
                    if (chCtrl != null)
                        chCtrl.Dispatcher.BeginInvoke(new UpdateOpChControllerStatus(UpdateOpCtrl), chCtrl, objType, (StateVarIds.OutputChannelCtlSvIds)SvNumber);
                }

                else if (message.MessageType == Message.eMsgType.DumpSVCommand)
                {
                    ushort SvNumber = message.SvParamID;
                    //The type of message is a state variable command.
                    //First decode the message into the proper State Variable.
                    //Now look up the SV in our map.
                    // Message auto adjusts the param to account for an offset for the type of SV.

                    SvMap.TryGetValue((StateVarIds.OutputChannelCtlSvIds)SvNumber, out StateVars stateVar);
                    DecodeMessage(message, stateVar);

                    // See if there is a function to call for this message
                    SvFunctionMap.TryGetValue((StateVarIds.OutputChannelCtlSvIds)SvNumber, out CommandHandler Handler);
                    Handler?.Invoke((StateVarIds.OutputChannelCtlSvIds)SvNumber);

                    // Now update the window object
                    WindObjMap.TryGetValue((StateVarIds.OutputChannelCtlSvIds)SvNumber, out object WindObj);
                    var chCtrl = (UserControl)WindObj;
                    int objType = ObjType;
                    // Do we have a window object.
                    if (chCtrl != null)
                        chCtrl.Dispatcher.BeginInvoke(new UpdateOpChControllerStatus(UpdateOpCtrl), chCtrl, objType, (StateVarIds.OutputChannelCtlSvIds)SvNumber);
                }

                else
                {
                    // We send up the base messages like Rf Status, Start Message etc.
                    base.EntryPointMessage(message);
                }
            }
            catch (Exception ex)
            {
                Logger.Write($"Can't find SV in this OutputChannelCtrl Bus object {Name}", MelriRa.Properties.ClassSettings.Default.ProcessName);
                Logger.Write($"{ex.ToString()}", MelriRa.Properties.ClassSettings.Default.ProcessName);
            }
            return 0;
        }
        
        /// <summary>
        /// Get an SV if one is mapped to this Object
        /// </summary>
        /// <param name="SvNumber">The SV number</param>
        /// <returns>Returns SV object if found.</returns>
        public override StateVars getSV(ushort SvNumber)
        {
            // Returns null when the ID is not mapped to this object.
            SvMap.TryGetValue((StateVarIds.OutputChannelCtlSvIds)SvNumber, out StateVars sv);
            return sv;
        }

        public override void HardwareEvent(byte[] DataBlock, HardwareEventIds HardwareID)
        {
            try
            {
                // Hardware events are only logged here; nothing in this object's state changes.
                Logger.Write($"HardwareID {HardwareID}", MelriRa.Properties.ClassSettings.Default.ProcessName); 
            }
            catch (Exception ex)
            {
                Globals.ReportMsgError(ex);
            }
        }

        private void UpdateOpCtrl(UserControl r, int objtype, StateVarIds.OutputChannelCtlSvIds SvID)
        {
            // Trap anything that is not our message
            const ushort offsetIncrementBetweenChannels = 4;
            // Turns an SV ID into a matrix index and a field. For example, ID 54 gives EnumIndex
            // 9, so matrixSvType = 9 / 4 = 2 and Modifier = 9 - 8 = 1, which is the name of matrix
            // 2.
            ushort EnumIndex = (ushort)((ushort)SvID - 45);

            ushort matrixSvType = (ushort)(EnumIndex / offsetIncrementBetweenChannels);
            ushort temp1 = (ushort)(offsetIncrementBetweenChannels * matrixSvType);

            ushort Modifier = (ushort)((EnumIndex - temp1));
             
      
            // Modifier is always 0 to 3, matching the enable, name, on and gain order built in the
            // constructor. Every window object registered for these IDs must be a
            // BusControlSmallOutput, or the cast throws on the UI thread.
            switch (Modifier)
            {
                case 0:
                    BusControlSmallOutput BcPonSO = (BusControlSmallOutput)r;
                    BcPonSO.BusA_LeftEnable_Value = (int)MatrixEnableArray[matrixSvType].Data;
                 
                    break;
                case 1:
                    BusControlSmallOutput BcPonSOS = (BusControlSmallOutput)r;
                    BcPonSOS.BusA_LeftName_Value = MatrixNameArray[matrixSvType].Data.ToString();
                    break;

                case 2:
                    BusControlSmallOutput BcPonSO0 = (BusControlSmallOutput)r;
                    BcPonSO0.BusA_LeftOn_Value = (int)MatrixOnArray[matrixSvType].Data;
                    break;
                case 3:
                    BusControlSmallOutput BcPonSO1 = (BusControlSmallOutput)r;
                    BcPonSO1.BusA_LeftGain_Value = MatrixGainArray[matrixSvType].Data;
                    break;
            }
        }

    }


}
