/*
 * Presents the system section of the surface as a message endpoint. Cmd messages are decoded into
 * the state variable found in SvMap and then handed to any handler in SvFunctionMap; Sync messages
 * are only decoded; other types go to the base class. Construction only stores the device manager,
 * and both maps start empty, so lookups yield null until entries are added.
 */
using Galritra.Messages;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Galritra.Objects.StateVariablesIds;
using System.Collections.Generic;
using System.Windows.Controls;
using MelriRa.Properties;
using Galritra.EqFilters;
using System;

namespace Galritra.Objects
{
   
    public class SystemControllerObj : SurfaceObject
    {

        public delegate void CallBackFunction(ushort offset);

        public delegate void CommandHandler(ushort SvID);

        public delegate void HardwareCommandHandler(byte[] DataBlock, BaseObject.HardwareEventIds HardwareEvent);

        private StateVarsString channelName;
        private DeviceManager m_DeviceManager;

        private StateVarsString NewName;

        public Dictionary<BaseObject.HardwareEventIds, HardwareCommandHandler> HardwareEventMap = new Dictionary<BaseObject.HardwareEventIds, HardwareCommandHandler>();

        public bool RunningFlag = false;
        public Dictionary<ushort, CommandHandler> SvFunctionMap = new Dictionary<ushort, CommandHandler>();
        public Dictionary<StateVariableIDs.SystemSurfaceCtrlIDs, StateVars> SvMap = new Dictionary<StateVariableIDs.SystemSurfaceCtrlIDs, StateVars>();


        public SystemControllerObj(DeviceManager dm) : base(dm)
        {
            MyDeviceManager = dm;
         }

        /// <summary>
        /// Readable from outside, but only this class can replace the string state variable behind
        /// each property.
        /// </summary>
        public StateVarsString BusName { get => NewName; private set => NewName = value; }
        public StateVarsString ChannelName { get => channelName; private set => channelName = value; }
        private DeviceManager MyDeviceManager { get => m_DeviceManager; set => m_DeviceManager = value; }

     

        // Gets called when a hardware event element is encountered during hardware reading in device manager
        public void addHardwareEventsIn()
        {
      }

        public void AudioRackRunnin()
        {

         }

        public void DummyFunction(ushort data)
        {
            // this exists purely to null command map entries for SVs that don't have incoming command maps
        }

        public override ushort EntryPointMessage(Message message)
        {
            // Declared before the try so the catch can log the id; it stays 0 when the failure
            // comes before an id is read.
            ushort SvNumber = 0;
            try
            {
                if (message.MessageType == Message.eMsgType.Cmd)
                {
                    SvNumber = message.SvParamID;

                    StateVars SV;
                    // An id missing from SvMap gives DecodeMessage a null SV.
                    SvMap.TryGetValue((StateVariableIDs.SystemSurfaceCtrlIDs)SvNumber, out SV);

                    DecodeMessage(message, SV);

                    CommandHandler svCommand;
                    SvFunctionMap.TryGetValue(SvNumber, out svCommand);
                    svCommand?.Invoke(SvNumber);
                }
                else if (message.MessageType == Message.eMsgType.Sync)
                {
                    SvNumber = message.SvParamID;

                    StateVars SV;
                    SvMap.TryGetValue((StateVariableIDs.SystemSurfaceCtrlIDs)SvNumber, out SV);

                    DecodeMessage(message, SV);

                }
                else
                {
                    base.EntryPointMessage(message);
                }
            }
            catch (Exception e)
            {
                // Logs the object name and id, dumps the stack and swallows the exception, so the
                // method still returns 0.
                Logger.Write(string.Format("Can't find SV in this object {0} sv {1}", Name, SvNumber));
                Logger.Write(string.Format("Exception {0}", e));
                BaseObject.dumpStack();
                
            }
            return 0;
        }

        /// <summary>
        /// Logs and returns null for any id without an entry, so callers must check the result.
        /// </summary>
        public override StateVars getSV(ushort SvNumber)
        {
            StateVars SV;
            SvMap.TryGetValue((StateVariableIDs.SystemSurfaceCtrlIDs)SvNumber, out SV);
            if (!(SV == null)) return SV;
            Logger.Write(string.Format("Can't find SV "),
                ClassSettings.Default.ProcessName);
            return SV;
        }

        public override void InitObject()
        {
            
         }

     }
}
