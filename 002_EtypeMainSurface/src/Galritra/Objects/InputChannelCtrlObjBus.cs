/*
 * Keeps the bus state (pan, left/right on switches and left/right gains) for each output channel
 * of one input channel, and pushes changes to an attached WPF control. The constructor builds five
 * parallel arrays and registers each element in SvMap under state-variable IDs that start at 64
 * and advance in blocks of five. UpdateIpCtrl later reads the same instances back, so decoded
 * values and UI refreshes share one set of objects. Incoming messages are decoded into the mapped
 * state variable, an optional handler from SvFunctionMap may run, and a refresh is queued on the
 * control's Dispatcher.
 */
using System;
using System.Windows.Controls;
using MelriRa.GUIControls;
using MelriRa.Properties;
using Galritra.Messages;
using Galritra.Objects.StateVariablesIds;
using static Galritra.Objects.StateVariablesIds.StateVariableIDs;
using System.Collections.Generic;
using Microsoft.Practices.EnterpriseLibrary.Logging;

namespace Galritra.Objects
{
    public class InputChannelCtrlObjBus : SurfaceObject
    {
        /// <summary>
        /// Builds the arrays before calling addSvToMap, because addSvToMap writes into them;
        /// reversing that order would leave the fields null and throw.
        /// </summary>
        public InputChannelCtrlObjBus(DeviceManager dm, int index) : base(dm)
        {
            MyDeviceManager = dm;
            IpObjIndex = index;
            Bus_PanStatusArray = new StateVarsDegree[MaxOutputChannels];
            Bus_RightGainStatusArray = new StateVarsGain[MaxOutputChannels];
            Bus_RightOnSwStatusArray = new StateVarsSwitch[MaxOutputChannels];
            Bus_leftGainStatusArray = new StateVarsGain[MaxOutputChannels];
            Bus_leftOnSwStatusArray = new StateVarsSwitch[MaxOutputChannels];
            // The arrays are readonly and sized once, so the number of registered IDs is fixed at
            // five per output channel for the object's lifetime.
            addSvToMap(SvMap);
            foreach (KeyValuePair<InputChannelCtlSvIds, StateVars> item in SvMap) { var sv = item.Value; sv.Parent = this; }
        }

        public int IpObjIndex { get; set; }

        /// <summary>
        /// Handlers looked up by SV ID and run after a DataMsg is decoded; DataFloatMsg never runs
        /// them. Entries are added from outside, and an ID with no entry is skipped.
        /// </summary>
        public Dictionary<InputChannelCtlSvIds, CommandHandler> SvFunctionMap = new Dictionary<InputChannelCtlSvIds, CommandHandler>();
        readonly StateVarsDegree[] Bus_PanStatusArray;
        readonly StateVarsGain[] Bus_RightGainStatusArray;
        readonly StateVarsSwitch[] Bus_RightOnSwStatusArray;
        readonly StateVarsGain[] Bus_leftGainStatusArray;
        readonly StateVarsSwitch[] Bus_leftOnSwStatusArray;

        public Dictionary<InputChannelCtlSvIds, StateVars> SvMap = new Dictionary<InputChannelCtlSvIds, StateVars>();
        /// <summary>
        /// SV ID to the control that shows it. A non-null entry must be a UserControl for the cast
        /// in the message handlers and a BusControlSmall for the cast in UpdateIpCtrl, otherwise
        /// the cast throws.
        /// </summary>
        public Dictionary<InputChannelCtlSvIds, object> WindObjMap = new Dictionary<InputChannelCtlSvIds, object>();
        public static ushort[,] ChannelLinkData = {
                                                      { 163, 64 },
                                                      { 164, 65 },
                                                      { 167, 66 },
                                                      { 169, 67 },
                                                      { 172, 68 },
                                                  };
        public delegate void CommandHandler(InputChannelCtlSvIds SvID);
        private delegate void UpdateIpChControllerStatus(UserControl r, int objtype, InputChannelCtlSvIds SvID);
        private DeviceManager m_DeviceManager;

        public DeviceManager MyDeviceManager
        {
            get { return m_DeviceManager; }
            set { m_DeviceManager = value; }
        }


        /// <summary>
        /// Each output channel L2Ch gets IDs 64+5*L2Ch through 68+5*L2Ch in this order: pan, left
        /// on, left gain, right on, right gain. For example, L2Ch = 2 maps IDs 74 to 78.
        /// Dictionary.Add throws on a key it already holds, so running this twice on the same map
        /// fails.
        /// </summary>
        public void addSvToMap(Dictionary<InputChannelCtlSvIds, StateVars> MapforSV)
        {
            ushort SvIndex = 64;
            ushort LeftSwSvIndex = 65;
            ushort LeftGainSvIndex = 66;

            ushort RightSwSvIndex = 67;
            ushort RightGainSvIndex = 68;
            ushort SvIndexIncre = 5;

            for (int L2Ch = 0; L2Ch < MaxOutputChannels; L2Ch++)
            {
                // The starting values are pan 0, left gain 25, right gain 17, and both switches
                // off. Each entry is both stored in its array and registered in the map, so a
                // decode through the map changes what the array returns.
                Bus_PanStatusArray[L2Ch] = new StateVarsDegree(0f, false, false) { Parent = this };
                Bus_RightGainStatusArray[L2Ch] = new StateVarsGain(17f, false, false) { Parent = this };
                Bus_RightOnSwStatusArray[L2Ch] = new StateVarsSwitch((byte)0, false, false) { Parent = this };
                Bus_leftGainStatusArray[L2Ch] = new StateVarsGain(25f, false, false) { Parent = this };
                Bus_leftOnSwStatusArray[L2Ch] = new StateVarsSwitch((byte)0, false, false) { Parent = this };
                MapforSV.Add((InputChannelCtlSvIds)SvIndex, Bus_PanStatusArray[L2Ch]);
                MapforSV.Add((InputChannelCtlSvIds)LeftSwSvIndex, Bus_leftOnSwStatusArray[L2Ch]);
                MapforSV.Add((InputChannelCtlSvIds)LeftGainSvIndex, Bus_leftGainStatusArray[L2Ch]);
                MapforSV.Add((InputChannelCtlSvIds)RightSwSvIndex, Bus_RightOnSwStatusArray[L2Ch]);
                MapforSV.Add((InputChannelCtlSvIds)RightGainSvIndex, Bus_RightGainStatusArray[L2Ch]);

                SvIndex += SvIndexIncre;
                LeftSwSvIndex += SvIndexIncre;
                LeftGainSvIndex += SvIndexIncre;
                RightSwSvIndex += SvIndexIncre;
                RightGainSvIndex += SvIndexIncre;
            }
        }

        /// <summary>
        /// Always returns 0. Any exception raised while decoding, running a handler or queuing the
        /// refresh is caught and logged together with the SV ID and the mapped state variable.
        /// </summary>
        public override ushort EntryPointMessage(Message message)
        {
            ushort SV = message.SvParamID;
            try
            {
                switch (message.MessageType)
                {
                    case Message.eMsgType.DataMsg:
                        {
                            SV = message.SvParamID;
                            // If the ID is not in SvMap, sv is null and is still passed to
                            // DecodeMessage.
                            SvMap.TryGetValue((InputChannelCtlSvIds)SV, out StateVars sv);
                            DecodeMessage(message, sv);

                            // Manage Link ===========================================
                            SvFunctionMap.TryGetValue((InputChannelCtlSvIds)SV, out CommandHandler localEvent);
                            // The link handler runs synchronously on the calling thread, before
                            // the UI refresh is queued.
                            if (localEvent != default(CommandHandler)) localEvent((InputChannelCtlSvIds)SV);
                            // =======================================================

                            // User Control Update
                            WindObjMap.TryGetValue((InputChannelCtlSvIds)SV, out object obj1);
                            var r = (UserControl)obj1;
                            var ot = ObjType;
                            if (r != null)
                            {
                                // BeginInvoke queues UpdateIpCtrl on the control's UI thread and
                                // returns at once. An exception thrown there happens later and is
                                // not caught by this try block.
                                r.Dispatcher.BeginInvoke(
                                    new UpdateIpChControllerStatus(UpdateIpCtrl), r, ot, (InputChannelCtlSvIds)SV);
                            }
                            else
                            {
                                Logger.Write(
                                    $"No Windows control attached to this object {Name}",
                                    ClassSettings.Default.ProcessName);
                            }
                            break;
                        }

                    // Same path as DataMsg but without the SvFunctionMap step.
                    case Message.eMsgType.DataFloatMsg:
                        {
                            SV = message.SvParamID;
                            SvMap.TryGetValue((InputChannelCtlSvIds)SV, out StateVars sv1);
                            DecodeMessage(message, sv1);

                            // User Control Update
                            WindObjMap.TryGetValue((InputChannelCtlSvIds)SV, out object obj1);
                            var r = (UserControl)obj1;
                            var ot = ObjType;
                            if (r != null)
                            {
                                r.Dispatcher.BeginInvoke(
                                    new UpdateIpChControllerStatus(UpdateIpCtrl), r, ot, (InputChannelCtlSvIds)SV);
                            }
                            else
                            {
                                Logger.Write(
                                    $"No Windows control attached to this object {Name}",
                                    ClassSettings.Default.ProcessName);
                            }
                            break;
                        }

                    // Datagram and change notifications are dropped here and do not reach the base
                    // class.
                    case Message.eMsgType.SVDataGram:
                        break;

                    case Message.eMsgType.SVChange:
                        break;

                    default:
                        base.EntryPointMessage(message);
                        break;
                }
            }
            catch (Exception ex)
            {
                Logger.Write(
                    $"Can't find SV {SV} in this InputChannelCtrlObjBus object {Name}",
                    ClassSettings.Default.ProcessName);
                Logger.Write($"{ex}", ClassSettings.Default.ProcessName);
                SvMap.TryGetValue((InputChannelCtlSvIds)SV, out StateVars sv);
                Logger.Write($"SV {sv}", ClassSettings.Default.ProcessName);
            }
            return 0;
        }

        /// <summary>
        /// Works like EntryPointMessage except that SVDataGram and SVChange are not handled here
        /// and fall through to the base class by way of default. This method is not an override, so
        /// it runs only when called directly.
        /// </summary>
        public ushort EntryPointMessageCustom(Message message)
        {
            ushort SV = message.SvParamID;
            try
            {
                switch (message.MessageType)
                {
                    case Message.eMsgType.DataMsg:
                        {
                            SV = message.SvParamID;
                            SvMap.TryGetValue((InputChannelCtlSvIds)SV, out StateVars sv);
                            DecodeMessage(message, sv);

                            // Manage Link ===========================================
                            SvFunctionMap.TryGetValue((InputChannelCtlSvIds)SV, out CommandHandler localEvent);
                            if (localEvent != default(CommandHandler)) localEvent((InputChannelCtlSvIds)SV);
                            // =======================================================

                            // User Control Update
                            WindObjMap.TryGetValue((InputChannelCtlSvIds)SV, out object obj1);
                            var r = (UserControl)obj1;
                            var ot = ObjType;
                            if (r != null)
                            {
                                r.Dispatcher.BeginInvoke(
                                    new UpdateIpChControllerStatus(UpdateIpCtrl), r, ot, (InputChannelCtlSvIds)SV);
                            }
                            else
                            {
                                Logger.Write($"No Windows control attached to this object {Name}", ClassSettings.Default.ProcessName);
                            }
                            break;
                        }

                    case Message.eMsgType.DataFloatMsg:
                        {
                            SV = message.SvParamID;
                            SvMap.TryGetValue((InputChannelCtlSvIds)SV, out StateVars sv1);
                            DecodeMessage(message, sv1);

                            // User Control Update
                            WindObjMap.TryGetValue((InputChannelCtlSvIds)SV, out object obj1);
                            var r = (UserControl)obj1;
                            var ot = ObjType;
                            if (r != null)
                            {
                                r.Dispatcher.BeginInvoke(
                                    new UpdateIpChControllerStatus(UpdateIpCtrl), r, ot, (InputChannelCtlSvIds)SV);
                            }
                            else
                            {
                                Logger.Write($"No Windows control attached to this object {Name}", ClassSettings.Default.ProcessName);
                            }
                            break;
                        }

                    default:
                        base.EntryPointMessage(message);
                        break;
                }
            }
            catch (Exception ex)
            {
                Logger.Write($"Can't find SV {SV} in this InputChannelCtrlObjBus object {Name}", ClassSettings.Default.ProcessName);
                Logger.Write($"{ex}", ClassSettings.Default.ProcessName);
                SvMap.TryGetValue((InputChannelCtlSvIds)SV, out StateVars sv);
                Logger.Write($"SV {sv}", ClassSettings.Default.ProcessName);
            }
            return 0;
        }

        public override StateVars getSV(ushort SvNumber)
        {
            // Returns null and logs a message when the number is not registered, so callers must
            // check for null.
            SvMap.TryGetValue((InputChannelCtlSvIds)SvNumber, out StateVars stateVars);
            if (null == stateVars)
            {
                Logger.Write("Can't find SV ", ClassSettings.Default.ProcessName);
            }
            return stateVars;
        }

        /// <summary>
        /// Logs only the hardware ID. A failure while logging goes to Globals.ReportMsgError and is
        /// not thrown again.
        /// </summary>
        public override void HardwareEvent(byte[] DataBlock, HardwareEventIds HardwareID)
        {
            try
            {
                Logger.Write(
                    $"HardwareID {HardwareID}",
                    ClassSettings.Default.ProcessName);
            }
            catch (Exception e)
            {
                Globals.ReportMsgError(e);
            }
        }

        /// <summary>
        /// Runs on the UI thread. Splits the ID back into an output channel and a slot by using the
        /// block-of-five layout from addSvToMap. For example, SvID 77 gives myInd 13, myAud 2,
        /// myElem 10 and mySv 3, so the right on switch of channel 2 is copied to the control.
        /// </summary>
        private void UpdateIpCtrl(UserControl r, int objtype, InputChannelCtlSvIds SvID)
        {
            var extIndex = 5;
            // The ID must be one that addSvToMap registered. An ID below 64 wraps to a large
            // ushort here and the array index then goes out of range.
            var myInd = (ushort)((int)SvID - 64);
            var myAud = (ushort)(myInd / extIndex);
            var myElem = (ushort)(extIndex * myAud);
            var mySv = (ushort)(myInd - myElem);
            var pChController = (BusControlSmall)r;
            // mySv is a remainder of division by 5, so it is always between 0 and 4 and each value
            // has a case.
            switch (mySv)
            {
                case 0:
                    pChController.BusAPan_Value = Bus_PanStatusArray[myAud].Data;
                    break;
                case 1:
                    pChController.BusA_LeftOn_Value = Bus_leftOnSwStatusArray[myAud].Data;
                    break;
                case 2:
                    pChController.BusA_LeftGain_Value = Bus_leftGainStatusArray[myAud].Data;
                    break;
                case 3:
                    pChController.BusA_RightOn_Value = Bus_RightOnSwStatusArray[myAud].Data;
                    break;
                case 4:
                    pChController.BusA_RightGain_Value = Bus_RightGainStatusArray[myAud].Data;
                    break;
            }
        }
    }
}
