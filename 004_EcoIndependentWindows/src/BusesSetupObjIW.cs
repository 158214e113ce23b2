/*
 * Keeps the buses setup state vars in step between the device and a bus setup window. The public
 * setters write a bus value into SvMap by one-based bus number and notify subscribers.
 * CreateAssignementSetForBusesSetup pairs rack state vars with the local ids and activates the
 * set. EntryPointMessage decodes incoming data messages into the matching state var. If a window
 * is registered for that id, it queues UpdateBusesSetupControl on that window's dispatcher to push
 * the new name, mode, stereo width or source to it.
 */
using Galritra;
using Galritra.Messages;
using Galritra.Objects;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using System;
using System.Windows;

namespace EcoIndependentWindows
{
    public class BusesSetupObjIW : BusCommonObj
    {
        private AssignmentSet AssChannelIpBuses;
        private Type _objectType;
        public Type ObjectType
        {
            get { return _objectType;}
            set { _objectType = value; }
        }

       

        public BusesSetupObjIW(DeviceManager dm) : base(dm)
        {
        }

        public static bool IsOdd(int value)
        {
            return value % 2 != 0;
        }

        public void SetBusStereoMode(int busindex, bool stereovalue)
        {
            StateVars sv;
            bool isOdd = IsOdd(busindex);
            // Stereo mode is stored once per bus pair: buses 1 and 2 map to offset 0, and buses 3
            // and 4 map to offset 1.
            int index = (busindex - 1) / 2;
            busindex = busindex - 1;
            SvMap.TryGetValue((BusesSvIds)((int)BusesSvIds.BUS_1_STEREO_MODE + index), out sv);
            StateVarsSwitch statevar = (StateVarsSwitch)sv;
            // The switch holds 1 when stereovalue is true and 0 otherwise; NotifySubscriber then
            // passes the new value on.
            if (stereovalue)
                statevar.Data = 1;
            else
                statevar.Data = 0;
           
            sv.NotifySubscriber();
        }

        public void SetBusName(int busindex, bool isleft, string busname)
        {
            StateVars sv;
            bool isOdd = IsOdd(busindex);
            int index = (busindex - 1) / 2;
            // Names are stored one per bus at offset busindex - 1 from BUS_1_NAME, so bus 1 uses
            // BUS_1_NAME itself. A bus number with no mapped id leaves sv null, and the Data write
            // then throws.
            busindex = busindex - 1;
            SvMap.TryGetValue((BusesSvIds)((int)BusesSvIds.BUS_1_NAME + busindex), out sv);
            StateVarsString statevar = (StateVarsString)sv;
            statevar.Data = busname;
            sv.NotifySubscriber();
        }

        public void SetBusControlMode(int busindex, bool isleft, int controlmode)
        {
            // Negative modes are ignored without notifying. Larger values are cut to a byte, so
            // 256 would be stored as 0.
            if (controlmode < 0)
                return;
            int index = (busindex - 1) / 2;
            busindex = busindex - 1;
            StateVars sv;
            SvMap.TryGetValue((BusesSvIds)((int)BusesSvIds.BUS_1_CONTROL_MODE + busindex), out sv);
            StateVarsSwitch statevar = (StateVarsSwitch)sv;
            statevar.Data = (byte)controlmode;
            
            sv.NotifySubscriber();
        }

        public void SetBusPostPreMode(int busindex, bool isleft, int postpremode)
        {
            // Same rules as SetBusControlMode: negative values skip the update, and only the low
            // byte is stored.
            if (postpremode < 0)
                return;
            int index = (busindex - 1) / 2;
            busindex = busindex - 1;
            StateVars sv;
            SvMap.TryGetValue((BusesSvIds)((int)BusesSvIds.BUS_1_POST_PRE + busindex), out sv);
            StateVarsSwitch statevar = (StateVarsSwitch)sv;
            statevar.Data = (byte)postpremode;
           
            sv.NotifySubscriber();
        }

        public AssignmentSet CreateAssignementSetForBusesSetup(string objname)
        {
            // Each call builds a new set and replaces any earlier one held in the field.
            AssChannelIpBuses = new AssignmentSet(objname, MyDeviceManager);

            // Each output channel gets three assignments, pairing the rack's VCA control, mic/line
            // and preamp state vars for that channel with the local control mode, name and
            // post/pre ids at the same offset.
            for (ushort i = 0; i < BaseObject.MaxOutputChannels; i++)
            {
                //Control mode
                AssChannelIpBuses.AddAssignment(
                   Name,
                   Globals.STR_AudioRackName,
                  (ushort)(SVMaps.SV_IP_CHANNEL_1_VCA_CONTROL + i),
                  (ushort)(BusesSvIds.BUS_1_CONTROL_MODE + i),
                  (ushort)(BusesSvIds.BUS_1_CONTROL_MODE + i),
                  Message.eConnectionControlCodes.F1_EVENT,
                  Message.eEventMode.NONE);
                //Name
                AssChannelIpBuses.AddAssignment(
                  Name,
                  Globals.STR_AudioRackName,
                  (ushort)(SVMaps.SV_IP_CH_1_MIC_LINE + i),
                  (ushort)(BusesSvIds.BUS_1_NAME + i),
                  (ushort)(BusesSvIds.BUS_1_NAME + i),
                  Message.eConnectionControlCodes.F1_EVENT,
                  Message.eEventMode.NONE);
                //Post/pre
                AssChannelIpBuses.AddAssignment(
                  Name,
                  Globals.STR_AudioRackName,
                  (ushort)(SVMaps.SV_IP_CH_1_PREAMP + i),
                  (ushort)(BusesSvIds.BUS_1_POST_PRE + i),
                  (ushort)(BusesSvIds.BUS_1_POST_PRE + i),
                  Message.eConnectionControlCodes.F1_EVENT,
                  Message.eEventMode.NONE);
            }

            // Stereo mode needs one assignment per bus pair, hence half as many.
            for (ushort i = 0; i < BaseObject.MaxOutputChannels/2; i++)
            {
                //Stereo mode
                AssChannelIpBuses.AddAssignment(
                  Name,
                  Globals.STR_AudioRackName,
                 (ushort)(SVMaps.SV_IP_BUSES_SETUP_STEREOMODE + i),
                  (ushort)(BusesSvIds.BUS_1_STEREO_MODE + i),
                  (ushort)(BusesSvIds.BUS_1_STEREO_MODE + i),
                  Message.eConnectionControlCodes.F1_EVENT,
                  Message.eEventMode.NONE);

                
            }

            // One more assignment covers the selected-channel id, so the set holds 3 ×
            // MaxOutputChannels + MaxOutputChannels / 2 + 1 entries, which is 57 with 16 channels.
            AssChannelIpBuses.AddAssignment(
                   Name,
                   Globals.STR_AudioRackName,
                   (ushort)(SVMaps.SV_EADRV_SOURCE_SELECT_MATRIX_OUTPUTS),
                  (ushort)(BusesSvIds.BusesSetup_Channel_Selected),
                  (ushort)(BusesSvIds.BusesSetup_Channel_Selected),
                  Message.eConnectionControlCodes.F1_EVENT,
                  Message.eEventMode.NONE);

            // Activation comes only after every assignment has been added, and the set is then
            // returned to the caller.
            AssChannelIpBuses.ActivateSet();
            
            return AssChannelIpBuses;
        }

        public override ushort EntryPointMessage(Message message)
        {
            try
            {
                //Decode the message and handle each state var of the buses setup.
                if (message.MessageType == Message.eMsgType.DataMsg)
                {
                    // SvParamID is used directly as a BusesSvIds key, both for the state var and
                    // for the window lookup.
                    ushort svIndex = message.SvParamID;

                    //Find the state var control entry
                    StateVars sv;
                    SvMap.TryGetValue((BusesSvIds)svIndex, out sv);

                    //Decode the message and update the state vars.
                    DecodeMessage(message, sv);

                    object wind;
                    // Only ids with a registered window update the display; for the others, only
                    // the state var changes.
                    WindObjMap.TryGetValue((BusesSvIds)svIndex, out wind);
                    Window bwind = (Window)wind;
                    int type = ObjType;



                    if (bwind != null)
                    {
                        // The window update is queued on the window's UI thread and runs later, so
                        // any exception it throws is not caught by the handler below.
                        bwind.Dispatcher.BeginInvoke(new UpdateBusesSetupStatus(UpdateBusesSetupControl), new Object[] { bwind, type, (BusesSvIds)svIndex });
                    }
                }
                else
                {
                    base.EntryPointMessage(message);
                }
            }
            catch(Exception e)
             {
                // Any failure in decoding, lookup or casting is logged with the object name and
                // the full exception text, and the method still returns 0.
                Logger.Write(string.Format("Can't find SV in this BusesSetup object {0}", Name), MelriRa.Properties.ClassSettings.Default.ProcessName);
                Logger.Write(string.Format((e.ToString())), MelriRa.Properties.ClassSettings.Default.ProcessName);
             }
            return 0;
        }

        public override StateVars getSV(ushort SvNumber)
        {
            StateVars statevars;
            // Returns null when SvNumber has no entry in SvMap.
            SvMap.TryGetValue((BusesSvIds)SvNumber, out statevars);
            return statevars;
        }

        /// <summary>
        /// Matches UpdateBusesSetupControl so BeginInvoke can pass the window, object type and id
        /// as an object array.
        /// </summary>
        private delegate void UpdateBusesSetupStatus(Window r, int objtype, BusesSvIds SvID);
        private void UpdateBusesSetupControl(Window r, int objtype, BusesSvIds SvID)
        {
            Type AS = r.GetType();
            // The id range picks what changed. Ids below MaxOutputChannels are taken as bus names
            // and passed on as a one-based bus number, so id 3 updates bus 4. The window must be a
            // BusesSetupWndIW, or the cast throws.
            if ((ushort)SvID < MaxOutputChannels)
            {
                StateVars sv;
                SvMap.TryGetValue(SvID, out sv);
                StateVarsString stateVarbool = (StateVarsString)sv;
                String busname = stateVarbool.Data;
                int x = (ushort)SvID;
                ((BusesSetupWndIW)r).SetBusControlName(x + 1, busname);
            }
            else if ((ushort)SvID >= (ushort)BusesSvIds.BUS_1_CONTROL_MODE && (ushort)SvID < (ushort)BusesSvIds.BUS_1_CONTROL_MODE + MaxOutputChannels)
            {
                StateVars sv;
                SvMap.TryGetValue(SvID, out sv);
                // The offset from BUS_1_CONTROL_MODE gives the zero-based bus, and the window
                // receives it one-based.
                int busindex = (ushort)SvID - (ushort)BusesSvIds.BUS_1_CONTROL_MODE;
               
                StateVarsSwitch statevar = (StateVarsSwitch)sv;
                int isnum = statevar.Data;
                ((BusesSetupWndIW)r).SetBusMode(busindex + 1, statevar.Data);
            }
           else if ((ushort)SvID >= (ushort)BusesSvIds.BUS_1_STEREO_MODE && (ushort)SvID < (ushort)BusesSvIds.BUS_1_STEREO_MODE + MaxOutputChannels/2)
            {
                StateVars sv;
                SvMap.TryGetValue(SvID, out sv);  
                

                // Each stereo id covers a bus pair, so offset k updates buses 2k + 1 and 2k + 2;
                // for example, offset 2 gives buses 5 and 6.
                int busindex = (ushort)SvID - (ushort)BusesSvIds.BUS_1_STEREO_MODE;
               
              
                StateVarsSwitch statevar = (StateVarsSwitch)sv;

                ((BusesSetupWndIW)r).SetBusWidth((busindex*2) + 1,(busindex*2) + 2, statevar.Data);
            }

            else if ((ushort)SvID >= (ushort)BusesSvIds.BUS_1_POST_PRE && (ushort)SvID < (ushort)BusesSvIds.BUS_1_POST_PRE + MaxOutputChannels)
            {
                StateVars sv;
                SvMap.TryGetValue(SvID, out sv);
                // The post/pre value is passed to the window as the bus source, again with a
                // one-based bus number.
                int busindex = (ushort)SvID - (ushort)BusesSvIds.BUS_1_POST_PRE;
                
                StateVarsSwitch statevar = (StateVarsSwitch)sv;
                
                int source = statevar.Data;
                ((BusesSetupWndIW)r).SetBusSource(busindex + 1, source);
            }
        }
    }

}
