/*
 * Keeps the eight AES port settings, a sample rate and a clock source for each of four ports, as
 * byte state variables, and moves their values between the surface GUI model and remote
 * subscribers. The constructor registers the object by name with the CentreSurfaceDm, maps each
 * setting id to its variable and to the shared MyUpdateHandler, and makes itself every variable's
 * parent. AudioRackRunnin then activates one assignment set that links each setting to
 * AESController with SubscribeOnConnect. Incoming data messages pass through EntryPointMessage
 * into a variable and on to the GUI model given by AES3guiReference, while GUI changes come in
 * through UpdateAesSampleRate and UpdateAesClockSource, which store the value and call
 * NotifySubscriber.
 */
namespace Galritra.Objects
{
    using System;
    using System.Collections.Generic;
    using System.Reflection;
    using Galritra;
    using LorroFen;
    using Etype_CentreSurface;
    using Messages;
    using Microsoft.Practices.EnterpriseLibrary.Logging;
    using SharedResources;

    /// <summary>
    /// The DeviceManager passed in must be a CentreSurfaceDm. Any other type makes the registration
    /// cast throw, which is logged, and then none of the variables is created.
    /// </summary>
    public class AESobj : SurfaceObject
    {
        // Local variables
        private const string STR_AESObj = "AESobj";
        /// <summary>
        /// STR_AESObj is the name this object is registered under and the local name in every
        /// assignment; this constant names the remote end of each assignment.
        /// </summary>
        private const string STR_AESController = "AESController";

        // State Variables, one per port setting
        public StateVarsByte AES_Port1_SampleRate_Sv;
        /// <summary>
        /// Each port setting is held in its own field and is also reachable through SvMap. The
        /// update methods and the handler find the settings only by id.
        /// </summary>
        public StateVarsByte AES_Port2_SampleRate_Sv;
        public StateVarsByte AES_Port3_SampleRate_Sv;
        public StateVarsByte AES_Port4_SampleRate_Sv;
        public StateVarsByte AES_Port1_ClockSource_Sv;
        public StateVarsByte AES_Port2_ClockSource_Sv;
        public StateVarsByte AES_Port3_ClockSource_Sv;
        public StateVarsByte AES_Port4_ClockSource_Sv;

        /// <summary>
        /// Signature of every entry in SvFunctionMap; the id passed in is the one the data message
        /// carried.
        /// </summary>
        public delegate void CommandHandler(ushort SvID);

        public delegate void HardwareCommandHandler(byte[] DataBlock, BaseObject.HardwareEventIds HardwareEvent);

        /// <summary>
        /// Null until AES3guiReference is set, and while it is null MyUpdateHandler forwards
        /// nothing to the GUI.
        /// </summary>
        private Etype_CentreSurface.Aes3ConfigDataModel _myAESGuiDataModel = null;
        /// <summary>
        /// Built by AudioRackRunnin and null before it runs.
        /// </summary>
        private AssignmentSet AESAssignmentSet;

        public Dictionary<BaseObject.HardwareEventIds, HardwareCommandHandler> HardwareEventMap = new Dictionary<BaseObject.HardwareEventIds, HardwareCommandHandler>();

        public bool RunningFlag = false;

        /// <summary>
        /// Keyed by the raw ushort id, while SvMap uses the AESControlIDs enum. The constructor
        /// fills both with the same eight ids.
        /// </summary>
        public Dictionary<ushort, CommandHandler> SvFunctionMap = new Dictionary<ushort, CommandHandler>();

        public Dictionary<StateVariablesIds.StateVariableIDs.AESControlIDs, StateVars> SvMap = new Dictionary<StateVariablesIds.StateVariableIDs.AESControlIDs, StateVars>();

        private StateVarsString NameSv = new StateVarsString(BaseObject.AESControllerName, false, false);

        public AESobj(DeviceManager dm) : base(dm)
        {
            // Set here as well as in the base constructor, because the registration below and
            // AudioRackRunnin both cast this property to surface types.
            MyDeviceManager = dm;
            // Any exception stops registration at that point: the variables after it stay null,
            // the Parent loop is skipped and the error is only logged. Adding an id already
            // present in SvMap or SvFunctionMap throws ArgumentException, which is a
            // SystemException and lands in the same catch.
            try
            {
                // Add a handle to the Surface object's map of objects.
                ((Etype_CentreSurface.CentreSurfaceDm)MyDeviceManager).ObjectNameMap.Add(STR_AESObj, this);

                // Create a new StateVarsByte object and store a reference to it in the
                // SvMap so you can access it later
                // PortSampleR
                this.AES_Port1_SampleRate_Sv = new StateVarsByte(2, false, false);
                // Add it to our state variable map, so I can look it up by id
                this.SvMap.Add(StateVariablesIds.StateVariableIDs.AESControlIDs.AES_1_SampleRate, this.AES_Port1_SampleRate_Sv);
                // Register a command handler for the SV - We are not allocating a subscription for this SV
                this.SvFunctionMap.Add((ushort)StateVariablesIds.StateVariableIDs.AESControlIDs.AES_1_SampleRate, this.MyUpdateHandler);

                // repeat for each state variable
                this.AES_Port2_SampleRate_Sv = new StateVarsByte(2, false, false);
                this.SvMap.Add(StateVariablesIds.StateVariableIDs.AESControlIDs.AES_2_SampleRate, this.AES_Port2_SampleRate_Sv);
                this.SvFunctionMap.Add((ushort)StateVariablesIds.StateVariableIDs.AESControlIDs.AES_2_SampleRate, this.MyUpdateHandler);

                this.AES_Port3_SampleRate_Sv = new StateVarsByte(2, false, false);
                this.SvMap.Add(StateVariablesIds.StateVariableIDs.AESControlIDs.AES_3_SampleRate, this.AES_Port3_SampleRate_Sv);
                this.SvFunctionMap.Add((ushort)StateVariablesIds.StateVariableIDs.AESControlIDs.AES_3_SampleRate, this.MyUpdateHandler);

                this.AES_Port4_SampleRate_Sv = new StateVarsByte(2, false, false);
                this.SvMap.Add(StateVariablesIds.StateVariableIDs.AESControlIDs.AES_4_SampleRate, this.AES_Port4_SampleRate_Sv);
                this.SvFunctionMap.Add((ushort)StateVariablesIds.StateVariableIDs.AESControlIDs.AES_4_SampleRate, this.MyUpdateHandler);

                // AES Clock
                this.AES_Port1_ClockSource_Sv = new StateVarsByte(1, false, false);
                // The clock-source ids use the same handler as the sample rates, and
                // MyUpdateHandler tells the two groups apart by id range.
                this.SvMap.Add(StateVariablesIds.StateVariableIDs.AESControlIDs.AES_1_ClockSource, this.AES_Port1_ClockSource_Sv);
                this.SvFunctionMap.Add((ushort)StateVariablesIds.StateVariableIDs.AESControlIDs.AES_1_ClockSource, this.MyUpdateHandler);

                // repeat for each clock
                this.AES_Port2_ClockSource_Sv = new StateVarsByte(1, false, false);
                this.SvMap.Add(StateVariablesIds.StateVariableIDs.AESControlIDs.AES_2_ClockSource, this.AES_Port2_ClockSource_Sv);
                this.SvFunctionMap.Add((ushort)StateVariablesIds.StateVariableIDs.AESControlIDs.AES_2_ClockSource, this.MyUpdateHandler);

                this.AES_Port3_ClockSource_Sv = new StateVarsByte(1, false, false);
                this.SvMap.Add(StateVariablesIds.StateVariableIDs.AESControlIDs.AES_3_ClockSource, this.AES_Port3_ClockSource_Sv);
                this.SvFunctionMap.Add((ushort)StateVariablesIds.StateVariableIDs.AESControlIDs.AES_3_ClockSource, this.MyUpdateHandler);

                this.AES_Port4_ClockSource_Sv = new StateVarsByte(1, false, false);
                this.SvMap.Add(StateVariablesIds.StateVariableIDs.AESControlIDs.AES_4_ClockSource, this.AES_Port4_ClockSource_Sv);
                this.SvFunctionMap.Add((ushort)StateVariablesIds.StateVariableIDs.AESControlIDs.AES_4_ClockSource, this.MyUpdateHandler);

                // Set the parent of all state vars in this object.
                // This enables the call chain from the state var back to the device
                // manager which owns it.
                foreach (KeyValuePair<StateVariablesIds.StateVariableIDs.AESControlIDs, StateVars> entry in this.SvMap)
                {
                    StateVars sv = entry.Value;
                    // Runs after all eight variables are in SvMap, so every registered variable
                    // gets this object as its parent.
                    sv.Parent = this;
                }
            }
            catch (SystemException ex)
            {
                Logger.Write(
                    string.Format(
                        "Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.",
                        MethodBase.GetCurrentMethod().Name,
                        ExceptionHelper.GetExceptionLine(ex),
                        ex.ToString()));
            }
        }

        /// <summary>
        /// Write-only. Setting it connects MyUpdateHandler to the GUI model, and until then the
        /// handler does nothing.
        /// </summary>
        public Etype_CentreSurface.Aes3ConfigDataModel AES3guiReference
        {
            set
            {
                _myAESGuiDataModel = value;
            }
        }

        // Device manager this object belongs to
        public DeviceManager MyDeviceManager { get; set; }

        // Start the interest subscriptions
        public void AudioRackRunnin()
        {
            // Builds one assignment set on the device manager, which must be a SurfaceDevice, then
            // activates it. Each of the eight settings is linked from this object's name to the
            // controller's name, with its own id in all three id positions and with
            // SubscribeOnConnect and ValueUpdate. A failure is logged, and a set that threw before
            // ActivateSet stays inactive.
            try
            {
                //     AssignmentSet - A label for this set of assignments (Can have more
                //     than one assignment set aka: Live, Rec, etc).
                //     SVName - State Variable name
                //     SvId - Id of the State Variable on the Local device manager
                //     LocalHandle - "User specified" value used to identify a local interest when it
                //     is returned as an audio subscription call.
                //     RemoteHandle - "User specified" value used to identify a subscriber/interest.
                AESAssignmentSet = new AssignmentSet("AES_Assignments", (SurfaceDevice)MyDeviceManager);
                AESAssignmentSet.AddAssignment(
                    STR_AESObj,
                    STR_AESController,
                    (ushort)StateVariablesIds.StateVariableIDs.AESControlIDs.AES_1_SampleRate,
                    (ushort)StateVariablesIds.StateVariableIDs.AESControlIDs.AES_1_SampleRate,
                    (ushort)StateVariablesIds.StateVariableIDs.AESControlIDs.AES_1_SampleRate,
                    Message.eConnectionControlCodes.SubscribeOnConnect,
                    Message.eEventMode.ValueUpdate);

                AESAssignmentSet.AddAssignment(
                    STR_AESObj,
                    STR_AESController,
                    (ushort)StateVariablesIds.StateVariableIDs.AESControlIDs.AES_2_SampleRate,
                    (ushort)StateVariablesIds.StateVariableIDs.AESControlIDs.AES_2_SampleRate,
                    (ushort)StateVariablesIds.StateVariableIDs.AESControlIDs.AES_2_SampleRate,
                    Message.eConnectionControlCodes.SubscribeOnConnect,
                    Message.eEventMode.ValueUpdate);

                AESAssignmentSet.AddAssignment(
                    STR_AESObj,
                    STR_AESController,
                    (ushort)StateVariablesIds.StateVariableIDs.AESControlIDs.AES_3_SampleRate,
                    (ushort)StateVariablesIds.StateVariableIDs.AESControlIDs.AES_3_SampleRate,
                    (ushort)StateVariablesIds.StateVariableIDs.AESControlIDs.AES_3_SampleRate,
                    Message.eConnectionControlCodes.SubscribeOnConnect,
                    Message.eEventMode.ValueUpdate);

                AESAssignmentSet.AddAssignment(
                    STR_AESObj,
                    STR_AESController,
                    (ushort)StateVariablesIds.StateVariableIDs.AESControlIDs.AES_4_SampleRate,
                    (ushort)StateVariablesIds.StateVariableIDs.AESControlIDs.AES_4_SampleRate,
                    (ushort)StateVariablesIds.StateVariableIDs.AESControlIDs.AES_4_SampleRate,
                    Message.eConnectionControlCodes.SubscribeOnConnect,
                    Message.eEventMode.ValueUpdate);

                AESAssignmentSet.AddAssignment(
                   STR_AESObj,
                   STR_AESController,
                   (ushort)StateVariablesIds.StateVariableIDs.AESControlIDs.AES_1_ClockSource,
                   (ushort)StateVariablesIds.StateVariableIDs.AESControlIDs.AES_1_ClockSource,
                   (ushort)StateVariablesIds.StateVariableIDs.AESControlIDs.AES_1_ClockSource,
                   Message.eConnectionControlCodes.SubscribeOnConnect,
                   Message.eEventMode.ValueUpdate);

                AESAssignmentSet.AddAssignment(
                    STR_AESObj,
                    STR_AESController,
                    (ushort)StateVariablesIds.StateVariableIDs.AESControlIDs.AES_2_ClockSource,
                    (ushort)StateVariablesIds.StateVariableIDs.AESControlIDs.AES_2_ClockSource,
                    (ushort)StateVariablesIds.StateVariableIDs.AESControlIDs.AES_2_ClockSource,
                    Message.eConnectionControlCodes.SubscribeOnConnect,
                    Message.eEventMode.ValueUpdate);

                AESAssignmentSet.AddAssignment(
                   STR_AESObj,
                   STR_AESController,
                   (ushort)StateVariablesIds.StateVariableIDs.AESControlIDs.AES_3_ClockSource,
                   (ushort)StateVariablesIds.StateVariableIDs.AESControlIDs.AES_3_ClockSource,
                   (ushort)StateVariablesIds.StateVariableIDs.AESControlIDs.AES_3_ClockSource,
                   Message.eConnectionControlCodes.SubscribeOnConnect,
                   Message.eEventMode.ValueUpdate);

                AESAssignmentSet.AddAssignment(
                    STR_AESObj,
                    STR_AESController,
                    (ushort)StateVariablesIds.StateVariableIDs.AESControlIDs.AES_4_ClockSource,
                    (ushort)StateVariablesIds.StateVariableIDs.AESControlIDs.AES_4_ClockSource,
                    (ushort)StateVariablesIds.StateVariableIDs.AESControlIDs.AES_4_ClockSource,
                    Message.eConnectionControlCodes.SubscribeOnConnect,
                    Message.eEventMode.ValueUpdate);

                // Activate it
                // Never de-activate this assignment again for the life
                // of the device
                AESAssignmentSet.ActivateSet();
            }
            catch (SystemException ex)
            {
                Logger.Write(
                    string.Format(
                        "Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.",
                        MethodBase.GetCurrentMethod().Name,
                        ExceptionHelper.GetExceptionLine(ex),
                        ex.ToString()));
            }
        }

        /// <summary>
        /// Dispatches on message type and returns 0 in every case. Every SystemException, including
        /// the one thrown for an unknown SV id, is logged here and not passed on.
        /// </summary>
        public override ushort EntryPointMessage(Message message)
        {
            ushort SvID = 0;

            // See what type of message this is
            try
            {
                // Message type table
                switch (message.MessageType)
                {
                    // Audio subscriptions change no state in this object. If the message is not an
                    // AudioSubscriptionMsg, the cast throws and the catch logs it.
                    case Message.eMsgType.AudioSubscription:

                        // cast the message to the generic message type
                        AudioSubscriptionMsg amsg = (AudioSubscriptionMsg)message;

                        // Increment the message counter belonging to base object
                        base.EntryPointMessage(message);

                        break;

                    // For a data message the id picks the variable, DecodeMessage receives the
                    // message and the variable, and the handler registered for that id then runs.
                    // Every id the constructor adds to SvMap also maps to MyUpdateHandler, so any
                    // of the eight AES ids reaches the GUI path.
                    case Message.eMsgType.DataMsg:

                        // Extract the state variable id from the message
                        SvID = message.SvParamID;

                        // Get the state variable
                        StateVars sv = getSV(SvID);
                        if (sv != null)
                        {
                            // Extract the data from the message
                            this.DecodeMessage(message, sv);

                            // Send it to the command handler
                            CommandHandler command;

                            // TryGetValue leaves command null when the id has no handler, and the
                            // null check then skips the call.
                            this.SvFunctionMap.TryGetValue(SvID, out command);

                            if (command != null) command(SvID);

                            Logger.Write(
                                string.Format(
                                    "Centre - AES Surface Object Message:  SvID = {0} ({1}), Handler = \"{2}\".",
                                    (int)SvID,
                                    (StateVariablesIds.StateVariableIDs.AutoSurfaceDeviceIDs)SvID,
                                    command.Method.ToString()));
                        }
                        else
                        {
                            throw new InvalidOperationException(
                                string.Format(
                                    "*ERROR* SV  not found - SvID = {0} ({1})",
                                    (int)SvID,
                                    (StateVariablesIds.StateVariableIDs.AutoSurfaceDeviceIDs)SvID));
                        }

                        break;

                    // For a surface subscription, SubscribeTo is called on the variable named by
                    // SurfaceSubscriberSvID, with the audio subscriber's id, handle and server
                    // taken from the message.
                    case Message.eMsgType.SurfaceSubscription:

                        // Cast the message to the generic message type
                        SurfaceSubscriptionMsg smsg = (SurfaceSubscriptionMsg)message;

                        //  Get the state variable
                        StateVars ssv = getSV(smsg.SurfaceSubscriberSvID);

                        ssv.SubscribeTo(smsg.AudioSubscriberSvID, smsg.AudioSubscriberHandle, smsg.AudioServerID);

                        Logger.Write(
                            string.Format(
                                "Centre - AES Surface Object Subscription Message: SvID = {0}.",
                                (int)SvID,
                                (StateVariablesIds.StateVariableIDs.AutoSurfaceDeviceIDs)SvID));

                        break;
                    // Any other message type is logged as unknown and handed to the base class.
                    default:

                        Logger.Write("*ERROR* Centre - AES Surface Object - Unknown Message - Passing it to base class");

                        base.EntryPointMessage(message);
                        break;
                }
            }
            catch (SystemException ex)
            {
                Logger.Write(
                    string.Format(
                        "Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.",
                        MethodBase.GetCurrentMethod().Name,
                        ExceptionHelper.GetExceptionLine(ex),
                        ex.ToString()));
            }
            return 0;
        }

        /// <summary>
        /// Turns a GUI port change into a sample-rate variable update. The id is PortNo - 1, so
        /// ports 1 to 4 give ids 0 to 3, and the lookup succeeds only if AES_n_SampleRate has id
        /// n-1. The stored byte is one more than portdata.SampleRate (0 stores 1), and
        /// NotifySubscriber is called after it is set. An unknown id throws, and that exception is
        /// only logged.
        /// </summary>
        public void UpdateAesSampleRate(Aes3ConfigDataModel.AESPortData portdata)
        {
            try
            {
                ushort SvID;
                // For port 1, (ushort)1 - 1 becomes the int 0 before Convert.ToUInt16. A PortNo of
                // 0 gives -1, which Convert.ToUInt16 rejects with an OverflowException that the
                // catch logs.
                SvID = Convert.ToUInt16((ushort)portdata.PortNo - 1);

                StateVarsByte sv = getSV(SvID) as StateVarsByte;

                if (sv != null)
                {
                    // The enum cast keeps the number, and Convert.ToByte converts its value,
                    // throwing OverflowException above 255.
                    sv.Data = Convert.ToByte((Aes3ConfigDataModel.AESSampleRate)(Convert.ToInt16(portdata.SampleRate + 1)));
                    sv.NotifySubscriber();
                }
                else
                {
                    throw new Exception(
                        string.Format(
                            "*ERROR* SV  not found - SvID = {0} ({1})",
                            (int)SvID,
                            (StateVariablesIds.StateVariableIDs.AESSurfaceCtrlIDs)SvID));
                }
            }
            catch (Exception ex)
            {
                Logger.Write(
                    string.Format(
                        "Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.",
                        MethodBase.GetCurrentMethod().Name,
                        ExceptionHelper.GetExceptionLine(ex),
                        ex.ToString()));
            }
        }

        /// <summary>
        /// Follows the same flow for clock sources with id 4 + PortNo - 1, so port 1 gives 4 and
        /// port 4 gives 7, which matches AES_n_ClockSource only if those ids are n+3. The stored
        /// byte is again one more than portdata.ClockSource.
        /// </summary>
        public void UpdateAesClockSource(Aes3ConfigDataModel.AESPortData portdata)
        {
            try
            {
                ushort SvID;
                SvID = Convert.ToUInt16(4 + ((ushort)portdata.PortNo - 1));

                StateVarsByte sv = getSV(SvID) as StateVarsByte;

                if (sv != null)
                {
                    sv.Data = Convert.ToByte((Aes3ConfigDataModel.AESClockSource)(Convert.ToInt16(portdata.ClockSource + 1)));
                    sv.NotifySubscriber();
                }
                else
                {
                    throw new Exception(
                        string.Format(
                            "*ERROR* SV  not found - SvID = {0} ({1})",
                            (int)SvID,
                            (StateVariablesIds.StateVariableIDs.AESSurfaceCtrlIDs)SvID));
                }
            }
            catch (Exception ex)
            {
                Logger.Write(
                    string.Format(
                        "Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.",
                        MethodBase.GetCurrentMethod().Name,
                        ExceptionHelper.GetExceptionLine(ex),
                        ex.ToString()));
            }
        }

        /// <summary>
        /// Runs for every data message on the eight registered ids and passes the stored byte
        /// unchanged to the GUI model. With no model set, or for an id not in SvMap, it does
        /// nothing.
        /// </summary>
        private void MyUpdateHandler(ushort SvId)
        {
            StateVarsByte a = this.getSV(SvId) as StateVarsByte;
            if (a != null && _myAESGuiDataModel != null)
            {
                // Sample rates
                if (SvId >= (ushort)StateVariablesIds.StateVariableIDs.AESControlIDs.AES_1_SampleRate &&
                    SvId <= (ushort)StateVariablesIds.StateVariableIDs.AESControlIDs.AES_4_SampleRate)
                {
                    // The port number is id + 1, the inverse of UpdateAesSampleRate, so id 2 gives
                    // port 3. This relies on AES_1_SampleRate having id 0, as that method does.
                    int isPort = SvId + 1;
                    _myAESGuiDataModel.UpdatePortValue(
                        Aes3ConfigDataModel.AESConfigChangeType.SampleRate,
                        isPort,
                        a.Data);
                }
                else if (SvId >= (ushort)StateVariablesIds.StateVariableIDs.AESControlIDs.AES_1_ClockSource &&
                         SvId <= (ushort)StateVariablesIds.StateVariableIDs.AESControlIDs.AES_4_ClockSource)
                {
                    // Clock sources
                    int isPort = SvId - 4 + 1;
                    // The port number is id - 3, the inverse of UpdateAesClockSource's 4 + PortNo
                    // - 1, so id 6 gives port 3.
                    _myAESGuiDataModel.UpdatePortValue(
                        Aes3ConfigDataModel.AESConfigChangeType.ClockSource,
                        isPort,
                        a.Data);
                }
            }

            // This function is effectively the "stateVariableChanged" function
            // Okay, the SV value has been changed from hardware or software. Do whatever you need to here.
        }

        /// <summary>
        /// Casts the id to AESControlIDs and returns null for any id not in SvMap. Each caller
        /// decides what null means: data messages throw, the update methods throw and log, and
        /// MyUpdateHandler does nothing.
        /// </summary>
        public override StateVars getSV(ushort SvNumber)
        {
            StateVars ab = null;
            // Look up the state variable using its id (which we have to cast from a byte to an enumeration)
            // and return it
            this.SvMap.TryGetValue((StateVariablesIds.StateVariableIDs.AESControlIDs)SvNumber, out ab);
            return ab;
        }
    }
}
