/*
 * Keeps the bus setup state variables for the talkback setup window, writes user edits into them
 * and mirrors incoming device data back onto the window. The Set methods take 1-based bus numbers,
 * turn them into offsets from a BusesSvIds base, update the entry and notify its subscribers.
 * CreateAssignementSetForBusesSetup links these IDs to the audio rack. Data messages then reach
 * EntryPointMessage, which decodes them into SvMap and queues UpdateBusesSetupControl on the
 * window's dispatcher. That method picks the window call from the ID range: 0 for names, 64 for
 * control modes, 128 for stereo pairs and 160 for post/pre sources.
 */
using System;
using System.Windows;
using Galritra;
using Galritra.Messages;
using Galritra.Objects;
using AssignmentSet = Galritra.Objects.AssignmentSet;
using DeviceManager = Galritra.Objects.DeviceManager;
using Message = Galritra.Messages.Message;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using MelriRa.Properties;


namespace EcoIndependentWindows
{
    public class TalkBackSetupObjIW : BusCommonObj
    {
        private AssignmentSet AssChannelIpBuses;

        /// <summary>
        /// Hides the base ObjectType with a settable property; code holding a base-class reference
        /// still sees the base member.
        /// </summary>
        public new Type ObjectType { get; set; }
        
        public TalkBackSetupObjIW(DeviceManager dm) : base(dm) { }

        /// <summary>
        /// Also works for negative input, because -3 % 2 is -1, not 0.
        /// </summary>
        public static bool IsOdd(int value)
        {
            return value%2 != 0;
        }

        /// <summary>
        /// Stereo mode is stored once per pair of buses: bus 3 or bus 4 gives pairno 1, so
        /// BusStereoMode + 1 is set to 1 or 0.
        /// </summary>
        public void SetBusStereoMode(int busindex, bool stereovalue)
        {
            StateVars stat;
            bool isodd = IsOdd(busindex);
            int pairno = ((busindex -1) / 2);

            SvMap.TryGetValue(BusesSvIds.BusStereoMode + (ushort)pairno, out stat);
            StateVarsSwitch svswitch = (StateVarsSwitch)stat;
            if (stereovalue)
                svswitch.Data = 1;
            else
                svswitch.Data = 0;
            stat.NotifySubscriber();
        }
        
        public void SetBusName(int busindex, bool isleft, string busname)
        {
            StateVars stat;
            bool isodd = IsOdd(busindex);
            int pairno = ((busindex - 1) / 2);
            busindex--;
            SvMap.TryGetValue(BusesSvIds.BusControlName + (ushort)busindex, out stat);
            StateVarsString svstring = (StateVarsString)stat;
            svstring.Data = busname;
            stat.NotifySubscriber();
        }

        /// <summary>
        /// A negative mode returns before any lookup; other values are narrowed to a byte, so 256
        /// would be stored as 0.
        /// </summary>
        public void SetBusControlMode(int busindex, bool isleft, int controlmode)
        {
            if (controlmode < 0)
                return;
            int pairno = ((busindex - 1) / 2);
            busindex--;
            StateVars stat;
            SvMap.TryGetValue(BusesSvIds.BusControlMode + (ushort)busindex, out stat);
            StateVarsSwitch svswitch = (StateVarsSwitch)stat;
            svswitch.Data = (byte)controlmode;
            stat.NotifySubscriber();
        }

        /// <summary>
        /// Uses the same 1-based mapping as SetBusControlMode, here onto BusPostPreMode: bus 2
        /// writes BusPostPreMode + 1.
        /// </summary>
        public void SetBusPostPreMode(int busindex, bool isleft, int postpremode)
        {
            if (postpremode < 0)
                return;
            int pairno = ((busindex - 1) / 2);
            busindex--;
            StateVars stat;
            SvMap.TryGetValue(BusesSvIds.BusPostPreMode + (ushort)busindex, out stat);
            StateVarsSwitch svswitch = (StateVarsSwitch)stat;
            svswitch.Data = (byte)postpremode;
            stat.NotifySubscriber();
        }

        /// <summary>
        /// For each output channel, adds one assignment each for control mode, name and post/pre
        /// mode. For each bus pair, adds one for stereo mode. The local IDs 64+ii, 0+ii, 160+ii and
        /// 128+ii are the ranges UpdateBusesSetupControl decodes. The set is activated before it is
        /// returned.
        /// </summary>
        public AssignmentSet CreateAssignementSetForBusesSetup(string objname)
        {
            AssChannelIpBuses = new AssignmentSet(objname, MyDeviceManager);

            // download assignments
            for (UInt16 ii = 0; ii < BaseObject.MaxOutputChannels; ii++)
            {
                AssChannelIpBuses.AddAssignment(Name, Globals.STR_AudioRackName, (ushort)(205 + ii), (ushort)(64 + ii), (ushort)(64 + ii), Message.eConnectionControlCodes.Normal, Message.eEventMode.Normal); // BusesSvIds.BusControlMode
                AssChannelIpBuses.AddAssignment(Name, Globals.STR_AudioRackName, (ushort)(133 + ii), (ushort)(0 + ii), (ushort)(0 + ii), Message.eConnectionControlCodes.Normal, Message.eEventMode.Normal); // BusesSvIds.BusControlName
                AssChannelIpBuses.AddAssignment(Name, Globals.STR_AudioRackName, (ushort)(306 + ii), (ushort)(160 + ii), (ushort)(160 + ii), Message.eConnectionControlCodes.Normal, Message.eEventMode.Normal);// StateVariableIDs.BusesSvIds.BusPostPreMode
            }
            
            // Half as many stereo assignments, since stereo mode is held per pair.
            for (UInt16 ii = 0; ii < (BaseObject.MaxOutputChannels / 2); ii++)
            {
                AssChannelIpBuses.AddAssignment(Name, Globals.STR_AudioRackName, (ushort)(274 + ii), (ushort)(128 + ii), (ushort)(128 + ii), Message.eConnectionControlCodes.Normal, Message.eEventMode.Normal);// StateVariableIDs.BusesSvIds.BusStereoMode
            }

            AssChannelIpBuses.ActivateSet();

            return AssChannelIpBuses;
        }

        /// <summary>
        /// Data messages are decoded into the matching state variable. If a window was registered
        /// for that ID, the refresh is queued with BeginInvoke, so the window is touched only on
        /// its own UI thread. Other message types go to the base handler. Any exception is logged
        /// and swallowed, and 0 is returned in every case.
        /// </summary>
        public override ushort EntryPointMessage(Message message)
        {
            try
            {
                if (message.MessageType == Message.eMsgType.DataMsg)
                {
                    ushort svID = message.SvParamID;
                    StateVars sv;
                    SvMap.TryGetValue((BusesSvIds)svID, out sv);
                    DecodeMessage(message, sv);
                    object wind;
                    WindObjMap.TryGetValue((BusesSvIds)svID, out wind);

                    Window w = (Window)wind;
                    int x = this.ObjType;
                    
                    if (w != null)
                    {
                        w.Dispatcher.BeginInvoke(new UpdateBusesSetupStatus(this.UpdateBusesSetupControl), new object[] { w, x ,(BusesSvIds)svID });
                    }
                }
                else
                {
                    base.EntryPointMessage(message);
                }
            }
            catch (Exception e)
            {
                Logger.Write(string.Format("Can't find SV in this BusesSetup object {0}", Name),ClassSettings.Default.ProcessName );
                Logger.Write(string.Format(e.ToString()), ClassSettings.Default.ProcessName); 
            }
            return 0;
        }
        //If a control has been mapped to this object then find a StateVar based on the request.
        //The general device code will then get this and ask the control to refresh itself.
        public override StateVars getSV(ushort SvNumber)
        {
            //The map contains a map of state vars indexed by IDs types so see what we can find.
            StateVars sv;
            // Returns null when the number is not a key, because TryGetValue leaves sv at its
            // default.
            SvMap.TryGetValue((BusesSvIds)SvNumber, out sv);
            return sv;
        }

        private delegate void UpdateBusesSetupStatus(Window r, int objtype, BusesSvIds SvID);

        /// <summary>
        /// Runs on the window's dispatcher, and r must be a TalkBackSetupWnd. Example: SvID 70
        /// falls in the 64 range, giving busno 6 and SetBusMode(7, ...). SvID 130 gives pairno 2
        /// and SetBusWidth(5, 6, ...), which covers both buses of the third pair.
        /// </summary>
        private void UpdateBusesSetupControl(Window r, int objtype, BusesSvIds SvID)
        {
            Type t;
            t = r.GetType();

            if ((ushort)SvID < MaxOutputChannels)
            {
                StateVars sv;
                SvMap.TryGetValue((BusesSvIds)SvID, out sv);
                StateVarsString svstring = (StateVarsString)sv;
                string data = svstring.Data;
                int pairno = ((int)(ushort)SvID );
                ((TalkBackSetupWnd)r).SetBusControlName(pairno+1, data);
            }
            else if ((ushort)SvID >= 64 && (ushort)SvID < (MaxOutputChannels+64))
            {
                StateVars sv;
                SvMap.TryGetValue((BusesSvIds)SvID, out sv);
                int busno = ((int)(ushort)SvID - 64);
                StateVarsSwitch svswitch = (StateVarsSwitch)sv;
                int data = svswitch.Data;
                ((TalkBackSetupWnd)r).SetBusMode(busno+1, svswitch.Data);
            }
            else if ((ushort)SvID >= 128 && (ushort)SvID < (MaxOutputChannels/2 + 128))
            {
                StateVars sv;
                SvMap.TryGetValue((BusesSvIds)SvID, out sv);
                int pairno = ((int)(ushort)SvID - 128);
                StateVarsSwitch svswitch = (StateVarsSwitch)sv;
                ((TalkBackSetupWnd)r).SetBusWidth(pairno*2+1, pairno*2+2, svswitch.Data);
            }
            else if ((ushort)SvID >= 160 && (ushort)SvID < (MaxOutputChannels + 160))
            {
                StateVars sv;
                SvMap.TryGetValue((BusesSvIds)SvID, out sv);
                int pairno = ((int)(ushort)SvID - 160);
                StateVarsSwitch svswitch = (StateVarsSwitch)sv;
                int data = svswitch.Data;
                ((TalkBackSetupWnd)r).SetBusSource(pairno+1, data);
            }
        }
    }
}
