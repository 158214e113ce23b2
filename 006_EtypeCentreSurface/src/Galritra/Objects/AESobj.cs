using System;
using System.Collections.Generic;
using System.Linq;
using MelriRa;
using LorroFen;
using Galritra;
using Galritra.Messages;
using Etype_CentreSurface;
using SharedResources;
using SharedUserControls.CentreK;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using System.Reflection;
using Galritra.Objects;


namespace Galritra.Objects
{
    /// <summary>
    /// Surface object holding eight byte state variables: sample rate and clock source for ports
    /// 1–4. Console changes flow in through EntryPointMessage to the settings model. Settings
    /// changes flow out through UpdateAesSampleRate and UpdateAesClockSource.
    /// </summary>
    public class AESobj : SurfaceObject
    {
        /// <summary>
        /// Registered in ObjectNameMap under this name and used as the object name in every
        /// assignment, so both must stay the same string.
        /// </summary>
        private const string STR_AESObj = "AESobj";
        private const string STR_AESController = "AESController";

        public bool RunningFlag = false;

       public delegate void CommandHandler(ushort SvID);
        public delegate void HardwareCommandHandler(byte[] DataBlock, HardwareEventIds HardwareEvent);

        /// <summary>
        /// These fields are the same objects stored in SvMap, so data written through either
        /// reaches the same state variable.
        /// </summary>
        public StateVarsByte AES_Port1_SampleRate_Sv = null;
        public StateVarsByte AES_Port2_SampleRate_Sv = null;
        public StateVarsByte AES_Port3_SampleRate_Sv = null;
        public StateVarsByte AES_Port4_SampleRate_Sv = null;
        public StateVarsByte AES_Port1_ClockSource_Sv = null;
        public StateVarsByte AES_Port2_ClockSource_Sv = null;
        public StateVarsByte AES_Port3_ClockSource_Sv = null;
        public StateVarsByte AES_Port4_ClockSource_Sv = null;

        private Aes3ConfigDataModel _myAESGuiDataModel;

       public Dictionary<BaseObject.HardwareEventIds, HardwareCommandHandler> HardwareEventMap
            = new Dictionary<BaseObject.HardwareEventIds, HardwareCommandHandler>();

        /// <summary>
        /// Keys are the SvMap IDs cast to ushort. All eight map to MyUpdateHandler.
        /// </summary>
        public Dictionary<ushort, CommandHandler> SvFunctionMap
            = new Dictionary<ushort, CommandHandler>();

        /// <summary>
        /// getSV casts its ushort argument to this key type, so lookups depend on the AESControlIDs
        /// numbering.
        /// </summary>
        public Dictionary<StateVariablesIds.StateVariableIDs.AESControlIDs, StateVars> SvMap
            = new Dictionary<StateVariablesIds.StateVariableIDs.AESControlIDs, StateVars>();

        AssignmentSet AESAssignmentSet;

        /// <summary>
        /// NameSv is not in SvMap, so getSV never returns it and the parent loop never reaches it.
        /// </summary>
        private StateVarsString NameSv = new StateVarsString(BaseObject.AESControllerName, false, false);

        /// <summary>
        /// Write-only. Until it is set, MyUpdateHandler passes nothing on and console changes stay
        /// in the state variables.
        /// </summary>
        public Aes3ConfigDataModel AES3guiReference
        {
            set
            {
                _myAESGuiDataModel = value;
            }

        }





        /*==================constructor=============constructor=================================*/

        public AESobj(DeviceManager dm) : base(dm)
        {
            MyDeviceManager = dm;

            // Adding the name throws if an AESobj is already registered on this DeviceManager. The
            // catch below handles it, and every state variable stays null and absent from SvMap.
            try
            {

                ((CentreSurfaceDm)MyDeviceManager).ObjectNameMap.Add(STR_AESObj, this);



                /*==================Port_One_Sample_Freq..................................*/
                // SV_AES.Port_One_Sample_Freq_Sv
                AES_Port1_SampleRate_Sv = new StateVarsByte((byte)2, false, false);


                // UpdateAesSampleRate, UpdateAesClockSource and MyUpdateHandler compute IDs
                // themselves. They use 0–3 for the port 1–4 sample rates and 4–7 for the port 1–4
                // clock sources, and the AESControlIDs values must keep that layout.
                SvMap.Add(StateVariablesIds.StateVariableIDs.AESControlIDs.AES_1_SampleRate, AES_Port1_SampleRate_Sv);


                /* This step adds a SV id entry to the SvFunctionMap.
                 * It provides the SvID key that maps to the user-defined method that handles change events.
                 * The keys are looked up when a message is received for the specific SV, and the user-defined 
                 * handler method is invoked.
                 */
                SvFunctionMap.Add((ushort)StateVariablesIds.StateVariableIDs.AESControlIDs.AES_1_SampleRate, MyUpdateHandler);



                /*==================Port_Two_Sample_Freq..................................*/
                // SV_AES.Port_Two_Sample_Freq_Sv
                AES_Port2_SampleRate_Sv = new StateVarsByte((byte)2, false, false);


                SvMap.Add(StateVariablesIds.StateVariableIDs.AESControlIDs.AES_2_SampleRate, AES_Port2_SampleRate_Sv);


                /* This step adds a SV id entry to the SvFunctionMap.
                 * It provides the SvID key that maps to the user-defined method that handles change events.
                 * The keys are looked up when a message is received for the specific SV, and the user-defined 
                 * handler method is invoked.
                 */
                SvFunctionMap.Add((ushort)StateVariablesIds.StateVariableIDs.AESControlIDs.AES_2_SampleRate, MyUpdateHandler);



                /*==================Port_Three_Sample_Freq..................................*/
                // SV_AES.Port_Three_Sample_Freq_Sv
                AES_Port3_SampleRate_Sv = new StateVarsByte((byte)2, false, false);


                SvMap.Add(StateVariablesIds.StateVariableIDs.AESControlIDs.AES_3_SampleRate, AES_Port3_SampleRate_Sv);


                /* This step adds a SV id entry to the SvFunctionMap.
                 * It provides the SvID key that maps to the user-defined method that handles change events.
                 * The keys are looked up when a message is received for the specific SV, and the user-defined 
                 * handler method is invoked.
                 */
                SvFunctionMap.Add((ushort)StateVariablesIds.StateVariableIDs.AESControlIDs.AES_3_SampleRate, MyUpdateHandler);


                /*==================Port_Four_Sample_Freq..................................*/
                // SV_AES.Port_Four_Sample_Freq_Sv
                AES_Port4_SampleRate_Sv = new StateVarsByte((byte)2, false, false);


                SvMap.Add(StateVariablesIds.StateVariableIDs.AESControlIDs.AES_4_SampleRate, AES_Port4_SampleRate_Sv);


                /* This step adds a SV id entry to the SvFunctionMap.
                 * It provides the SvID key that maps to the user-defined method that handles change events.
                 * The keys are looked up when a message is received for the specific SV, and the user-defined 
                 * handler method is invoked.
                 */
                SvFunctionMap.Add((ushort)StateVariablesIds.StateVariableIDs.AESControlIDs.AES_4_SampleRate, MyUpdateHandler);


                /*==================Port_One_ClockSource..................................*/
                // SV_AES.Port_One_ClockSource_Sv
                AES_Port1_ClockSource_Sv = new StateVarsByte((byte)1, false, false);


                SvMap.Add(StateVariablesIds.StateVariableIDs.AESControlIDs.AES_1_ClockSource, AES_Port1_ClockSource_Sv);


                /* This step adds a SV id entry to the SvFunctionMap.
                 * It provides the SvID key that maps to the user-defined method that handles change events.
                 * The keys are looked up when a message is received for the specific SV, and the user-defined 
                 * handler method is invoked.
                 */
                SvFunctionMap.Add((ushort)StateVariablesIds.StateVariableIDs.AESControlIDs.AES_1_ClockSource, MyUpdateHandler);


                /*==================Port_Two_ClockSource..................................*/
                // SV_AES.Port_Two_ClockSource_Sv
                AES_Port2_ClockSource_Sv = new StateVarsByte((byte)1, false, false);


                SvMap.Add(StateVariablesIds.StateVariableIDs.AESControlIDs.AES_2_ClockSource, AES_Port2_ClockSource_Sv);


                /* This step adds a SV id entry to the SvFunctionMap.
                 * It provides the SvID key that maps to the user-defined method that handles change events.
                 * The keys are looked up when a message is received for the specific SV, and the user-defined 
                 * handler method is invoked.
                 */
                SvFunctionMap.Add((ushort)StateVariablesIds.StateVariableIDs.AESControlIDs.AES_2_ClockSource, MyUpdateHandler);


                /*==================Port_Three_ClockSource..................................*/
                // SV_AES.Port_Three_ClockSource_Sv
                AES_Port3_ClockSource_Sv = new StateVarsByte((byte)1, false, false);


                SvMap.Add(StateVariablesIds.StateVariableIDs.AESControlIDs.AES_3_ClockSource, AES_Port3_ClockSource_Sv);


                /* This step adds a SV id entry to the SvFunctionMap.
                 * It provides the SvID key that maps to the user-defined method that handles change events.
                 * The keys are looked up when a message is received for the specific SV, and the user-defined 
                 * handler method is invoked.
                 */
                SvFunctionMap.Add((ushort)StateVariablesIds.StateVariableIDs.AESControlIDs.AES_3_ClockSource, MyUpdateHandler);


                /*==================Port_Four_ClockSource..................................*/
                // SV_AES.Port_Four_ClockSource_Sv
                AES_Port4_ClockSource_Sv = new StateVarsByte((byte)1, false, false);


                SvMap.Add(StateVariablesIds.StateVariableIDs.AESControlIDs.AES_4_ClockSource, AES_Port4_ClockSource_Sv);


                /* This step adds a SV id entry to the SvFunctionMap.
                 * It provides the SvID key that maps to the user-defined method that handles change events.
                 * The keys are looked up when a message is received for the specific SV, and the user-defined 
                 * handler method is invoked.
                 */
                SvFunctionMap.Add((ushort)StateVariablesIds.StateVariableIDs.AESControlIDs.AES_4_ClockSource, MyUpdateHandler);
                /*..Add parents to all SVs......................................*/
                foreach (KeyValuePair<StateVariablesIds.StateVariableIDs.AESControlIDs, StateVars> sv in SvMap)
                {
                    // Parent is set in one pass after all eight are added. An SV added after this
                    // loop gets no parent.
                    sv.Value.Parent = this;
                }
            }
            catch (SystemException Exc)
            {

                // A failure here leaves the object partly built, and getSV returns null for any SV
                // never added.
                Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.",
                                            MethodBase.GetCurrentMethod().Name, ExceptionHelper.GetExceptionLine(Exc),
                                            Exc.ToString()));
            }
        }



        //==============================SURFACE OBJECT====================================



        public DeviceManager MyDeviceManager { get; set; }



        /// <summary>
        /// Registers the eight SVs for change events under SVR_ECOC_CDC2IN_SERVICES. The
        /// constructor must have registered STR_AESObj first. MyDeviceManager must be a
        /// SurfaceDevice, or the cast throws and is logged.
        /// </summary>
        public void AudioRackRunnin()
        {
            try
            {
                // Create the Surface Input Module assignment set.
                AESAssignmentSet = new AssignmentSet("AES_Assignments", (SurfaceDevice)MyDeviceManager);
                /*================================================Port_One_Sample_Freq=============================*/
                AESAssignmentSet.AddAssignment(STR_AESObj, STR_AESController, (ushort)StateVariablesIds.StateVariableIDs.AESControlIDs.AES_1_SampleRate,
                (ushort)StateVariablesIds.StateVariableIDs.AESControlIDs.AES_1_SampleRate,
                (ushort)StateVariablesIds.StateVariableIDs.AESControlIDs.AES_1_SampleRate,
                Message.eConnectionControlCodes.SVR_ECOC_CDC2IN_SERVICES, Message.eEventMode.ON_CHANGE);

                /*================================================Port_Two_Sample_Freq=============================*/
                AESAssignmentSet.AddAssignment(STR_AESObj, STR_AESController, (ushort)StateVariablesIds.StateVariableIDs.AESControlIDs.AES_2_SampleRate,
                (ushort)StateVariablesIds.StateVariableIDs.AESControlIDs.AES_2_SampleRate,
                (ushort)StateVariablesIds.StateVariableIDs.AESControlIDs.AES_2_SampleRate,
                Message.eConnectionControlCodes.SVR_ECOC_CDC2IN_SERVICES, Message.eEventMode.ON_CHANGE);
                /*================================================Port_Three_Sample_Freq=============================*/
                AESAssignmentSet.AddAssignment(STR_AESObj, STR_AESController, (ushort)StateVariablesIds.StateVariableIDs.AESControlIDs.AES_3_SampleRate,
                (ushort)StateVariablesIds.StateVariableIDs.AESControlIDs.AES_3_SampleRate,
                (ushort)StateVariablesIds.StateVariableIDs.AESControlIDs.AES_3_SampleRate,
                Message.eConnectionControlCodes.SVR_ECOC_CDC2IN_SERVICES, Message.eEventMode.ON_CHANGE);

                /*================================================Port_Four_Sample_Freq=============================*/
                AESAssignmentSet.AddAssignment(STR_AESObj, STR_AESController, (ushort)StateVariablesIds.StateVariableIDs.AESControlIDs.AES_4_SampleRate,
                 (ushort)StateVariablesIds.StateVariableIDs.AESControlIDs.AES_4_SampleRate,
                (ushort)StateVariablesIds.StateVariableIDs.AESControlIDs.AES_4_SampleRate,
               Message.eConnectionControlCodes.SVR_ECOC_CDC2IN_SERVICES, Message.eEventMode.ON_CHANGE);


                /*================================================Port_One_ClockSource=============================*/
                AESAssignmentSet.AddAssignment(STR_AESObj, STR_AESController, (ushort)StateVariablesIds.StateVariableIDs.AESControlIDs.AES_1_ClockSource,
                (ushort)StateVariablesIds.StateVariableIDs.AESControlIDs.AES_1_ClockSource,
                (ushort)StateVariablesIds.StateVariableIDs.AESControlIDs.AES_1_ClockSource,
                Message.eConnectionControlCodes.SVR_ECOC_CDC2IN_SERVICES, Message.eEventMode.ON_CHANGE);

                /*================================================Port_Two_ClockSource=============================*/
                AESAssignmentSet.AddAssignment(STR_AESObj, STR_AESController, (ushort)StateVariablesIds.StateVariableIDs.AESControlIDs.AES_2_ClockSource,
                (ushort)StateVariablesIds.StateVariableIDs.AESControlIDs.AES_2_ClockSource,
                (ushort)StateVariablesIds.StateVariableIDs.AESControlIDs.AES_2_ClockSource,
                Message.eConnectionControlCodes.SVR_ECOC_CDC2IN_SERVICES, Message.eEventMode.ON_CHANGE);

                /*================================================Port_Three_ClockSource=============================*/
                AESAssignmentSet.AddAssignment(STR_AESObj, STR_AESController, (ushort)StateVariablesIds.StateVariableIDs.AESControlIDs.AES_3_ClockSource,
                (ushort)StateVariablesIds.StateVariableIDs.AESControlIDs.AES_3_ClockSource,
                (ushort)StateVariablesIds.StateVariableIDs.AESControlIDs.AES_3_ClockSource,
                Message.eConnectionControlCodes.SVR_ECOC_CDC2IN_SERVICES, Message.eEventMode.ON_CHANGE);

                /*================================================Port_Four_ClockSource=============================*/
                AESAssignmentSet.AddAssignment(STR_AESObj, STR_AESController, (ushort)StateVariablesIds.StateVariableIDs.AESControlIDs.AES_4_ClockSource,
                 (ushort)StateVariablesIds.StateVariableIDs.AESControlIDs.AES_4_ClockSource,
                (ushort)StateVariablesIds.StateVariableIDs.AESControlIDs.AES_4_ClockSource,
               Message.eConnectionControlCodes.SVR_ECOC_CDC2IN_SERVICES, Message.eEventMode.ON_CHANGE);

                // Activated only after all eight assignments are added. An exception partway skips
                // activation.
                AESAssignmentSet.ActivateSet();
            }
            catch (SystemException Exc)
            {

                Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.",
                                            MethodBase.GetCurrentMethod().Name, ExceptionHelper.GetExceptionLine(Exc),
                                            Exc.ToString()));
            }
        }

        /// <summary>
        /// The entry point method for all messages destined for this object. 
        /// This method runs in the ECOCOMM thread; It may not attempt to call a method or resource running
        /// in a different thread (i.e. the SurfaceUpdateThread) to avoid deadlocks.
        /// Processes AUDIO_SUBSCRIPTION, STATE_VAR and SURFACE_SUBSCRIPTION messages
        /// </summary>
        /// <param name="message">An ECOC message of type SurfaceObject</param>
        public override ushort EntryPointMessage(Message message)
        {

            try
            {
                switch (message.MessageType)
                {
                    case Message.eMsgType.AudioSubscription:
                        {
                            base.EntryPointMessage(message);
                            break;
                        }
                    case Message.eMsgType.STATE_VAR:
                        {
                            ushort SvID = message.SvParamID;
                            // Returns null for IDs not in SvMap. Only the low 8 bits of the ID are
                            // used.
                            StateVars CurrentSV = getSV(SvID);

                            if (CurrentSV != null)
                            {

                                /*
                                 * This method overrides the default behavior in the SurfaceObjectBase, which is to simply decode the message.
                                 * The user can override the base DecodeMessage behavior by calling a method that performs a specific decode.
                                 * passed into this method as an input of CurrentSV (in the this/specific object).
                                 */
                                DecodeMessage(message, CurrentSV);
                                // DecodeMessage has already run, so the handler reads the new
                                // value from the SV.
                                CommandHandler CmdHandler;

                                // TryGetValue leaves CmdHandler null when no handler is
                                // registered. The SV is still updated.
                                SvFunctionMap.TryGetValue(SvID, out CmdHandler);
                                if (CmdHandler != null)
                                {
                                    CmdHandler(SvID);
                                }

                            }
                            else
                            {
                                throw new InvalidOperationException(string.Format("*ERROR* SV  not found - SvID = {0} ({1})",
                                                                   (int)SvID,
                                                                   (StateVariablesIds.StateVariableIDs.AutoSurfaceDeviceIDs)SvID));
                            }
                            break;
                        }
                    case Message.eMsgType.SurfaceSubscription:
                        {

                            Galritra.Messages.SurfaceSubscriptionMsg SurfaceSub = (Galritra.Messages.SurfaceSubscriptionMsg)message;

                            // An unknown subscriber ID gives null here. The NullReferenceException
                            // on the next line is caught and logged.
                            StateVars sv = getSV(SurfaceSub.SurfaceSubscriberSvID);
                            sv.SubscribeTo(SurfaceSub.AudioSubscriberSvID, SurfaceSub.AudioSubscriberHandle,
                                           SurfaceSub.AudioServerID);

                            break;
                        }
                    default:
                        {
                            // Unknown message types are logged and still handed to the base class.
                            Logger.Write(string.Format("*ERROR* Centre - AES Surface Object - Unknown Message - Passing it to base class"));
                            base.EntryPointMessage(message);

                            break;
                        }
                }
            }
            catch (SystemException Exc)
            {

                Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.",
                                                        MethodBase.GetCurrentMethod().Name, ExceptionHelper.GetExceptionLine(Exc),
                                                        Exc.ToString()));
            }
            // Always returns 0, whatever the outcome.
            return 0;
        }




        /// <summary>
        /// Updates the sample rate of a physical port
        /// after its AES value has changed in the setting window.
        /// </summary>
        /// <param name="portdata"></param>
        public void UpdateAesSampleRate(Aes3ConfigDataModel.AESPortData portdata)
        {
            // Port n maps to SV n - 1, so PortNo 2 updates SV 1. A PortNo of 0 or less makes
            // Convert.ToUInt16 throw OverflowException, which is logged.
            try
            {
                //assign sample rate
                ushort SvID = Convert.ToUInt16(portdata.PortNo - 1);

                StateVarsByte CurrentSV = getSV(SvID) as StateVarsByte;

                if (CurrentSV != null)
                {
                    // Adds 1 to the zero-based enum, so HS96K (3) is stored as 4. The sum may lie
                    // past the last member, and the conversion to byte uses only the number.
                    CurrentSV.Data = Convert.ToByte((Aes3ConfigDataModel.AESSampleRate)portdata.SampleRate + 1);

                    // Data is set before NotifySubscriber, so subscribers see the new value.
                    CurrentSV.NotifySubscriber();
                }
                else
                {
                    throw new Exception(string.Format("*ERROR* SV  not found - SvID = {0} ({1})",
                                                                  (int)SvID,
                                                                  (StateVariablesIds.StateVariableIDs.AESSurfaceCtrlIDs)SvID));
                }
            }
            catch (Exception Exc)
            {
                Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.",
                                                MethodBase.GetCurrentMethod().Name, ExceptionHelper.GetExceptionLine(Exc),
                                                Exc.ToString()));
            }

        }

        /// <summary>
        /// Updates the clock source of a physical port
        /// after its AES value has changed in the setting window.
        /// </summary>
        /// <param name="portdata"></param>
        public void UpdateAesClockSource(Aes3ConfigDataModel.AESPortData portdata)
        {
            try
            {
                // Clock sources follow the four sample rates, so PortNo 3 gives SV 4 + 2 = 6.
                ushort SvID = Convert.ToUInt16((ushort)4 + (portdata.PortNo - 1));

                StateVarsByte CurrentSV = getSV(SvID) as StateVarsByte;

                if (CurrentSV != null)
                {
                    // WORDCLOCK (6) is stored as 7, and AUTO (0) as 1.
                    CurrentSV.Data = Convert.ToByte((Aes3ConfigDataModel.AESClockSource)portdata.ClockSource + 1);

                    CurrentSV.NotifySubscriber();
                }
                else
                {
                    throw new Exception(string.Format("*ERROR* SV  not found - SvID = {0} ({1})",
                                                                  (int)SvID,
                                                                  (StateVariablesIds.StateVariableIDs.AESSurfaceCtrlIDs)SvID));
                }
            }
            catch (Exception Exc)
            {

                Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.",
                                                MethodBase.GetCurrentMethod().Name, ExceptionHelper.GetExceptionLine(Exc),
                                                Exc.ToString()));
            }
        }









        /// <summary>
        /// 
        /// This handler, a part of the SvFunctionMap, is called when a message comes from the StateVariable
        /// 
        /// </summary>
        /// <param name="SvId"></param>
        private void MyUpdateHandler(ushort SvId)
        {
            // Runs after DecodeMessage for each of the eight SVs and turns the SV ID back into a
            // port number for the settings model.
            StateVarsByte CurrentSV = getSV(SvId) as StateVarsByte;
            int portNo;

            if (CurrentSV != null)
            {

                // With no settings model attached, the change stays in the state variable only.
                if (_myAESGuiDataModel != null)
                {

                    // A sample rate ID, so SV 2 is port 3.
                    if (SvId >= 0 && SvId <= 3)
                    {
                        portNo = SvId + 1;


                        _myAESGuiDataModel.UpdatePortValue(Aes3ConfigDataModel.AESConfigChangeType.SampleRate, portNo, CurrentSV.Data);
                    }
                    else if (SvId >= 4 && SvId <= 7)
                    {
                        // A clock source ID, so SV 5 is port 2.
                        portNo = (SvId - 4) + 1;

                        _myAESGuiDataModel.UpdatePortValue(Aes3ConfigDataModel.AESConfigChangeType.ClockSource, portNo, CurrentSV.Data);
                    }
                }
            }
        }

        /// <summary>
        /// This method provides an override of the StateVar method to Lookup a StateVars.
        /// SVs are stored in a dictionary indexed by the StateVariableID. This method provides the user 
        /// the capability to pass a SV index and receive back the SV.
        /// </summary>
        /// <param name="SvNumber"></param>
        /// <returns></returns>
        public override StateVars getSV(ushort SvNumber)
        {
            StateVars CurSV = null;
            // The byte cast keeps only the low 8 bits, so 256 finds the same SV as 0. A missing
            // key returns null.
            SvMap.TryGetValue((StateVariablesIds.StateVariableIDs.AESControlIDs)(byte)SvNumber, out CurSV);
            return CurSV;
        }






    }

}
