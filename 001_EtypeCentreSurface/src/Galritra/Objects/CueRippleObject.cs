/*
 * Links the cue ripple controls on the surface to state variables on the audio rack, and turns
 * what the rack sends back into a cue ripple request. The constructor registers four state
 * variables in SvMap and a handler for each in SvFunctionMap, all under the same ids.
 * AudioRackRunnin then binds each variable to a remote index and activates the set. For an
 * incoming data message, the value is decoded into the matching variable and then its handler
 * runs. The cue list and the parameter list arrive as XML split over several messages and are put
 * back together before parsing. ApplyCueRipple passes the stored project, show, cues and
 * parameters to the automation controller.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.Eventing.Reader;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

using Microsoft.Practices.EnterpriseLibrary.Logging;

using Galritra;
using Galritra.Messages;
using Galritra.Objects.StateVariablesIds;
using MelriRa.Utils;
using LorroFen;
using Etype_CentreSurface;
using Etype_CentreSurface.ViewModel;

using ExceptionHelper = SharedResources.ExceptionHelper;

namespace Galritra.Objects
{
    /// <summary>
    /// State variables are found by casting their ushort id to CueRippleSurfaceCtrlIDs, so a
    /// message id must match one of the four entries registered in the constructor.
    /// </summary>
    internal class CueRippleObject : SurfaceObject
    {
        #region Public state variables
        /// <summary>
        /// State variable to toggle Parameter Selection Control
        /// </summary>
        public StateVarsSwitch SelectCueRippleParams_Sv;
        /// <summary>
        /// State variable to toggle Cue Selection Control
        /// </summary>
        public StateVarsSwitch SelectCueRippleCues_Sv;
        /// <summary>
        /// State variable for Cue Ripple selected parameters.
        /// </summary>
        public StateVarsString CueRippleXCommand_Sv;
        /// <summary>
        /// State variable for Cue Ripple selected cues.
        /// </summary>
        public StateVarsString XCueRippleSelectionCues_Sv;

        #endregion
        #region Private fields
        /// <summary>
        /// Project, show and cue numbers stay null until the first complete selected-cue message
        /// has been parsed, and each later one replaces all three.
        /// </summary>
        private string _ProjectName;
        private string _ShowName;
        private List<string> _SelectedCueNumbers;
        private List<int> _SelectedChannelNumbers;
        /// <summary>
        /// Read and then released by SaveSelectedChannelsList.
        /// </summary>
        private EcoIndependentWindows.ChannelsSelectorWnd _ChannelSelectorWnd;
        private AssignmentSet _CueRippleAssignmentSet;  // holds assignments
        /// <summary>
        /// Reassembles the selected-cue XML. It is created on the first part and dropped after a
        /// full message, after an error, or when the cue screen is toggled.
        /// </summary>
        private XmlMsgSplitter _xmlMsgSplitter = null;
        /// <summary>
        /// Parsed parameter list. It is null until a complete parameter message arrives, and each
        /// later one replaces it whole.
        /// </summary>
        private LorroFen.SelectedRippleParams _selectedRippleParams = null;
        /// <summary>
        /// A separate reassembler for the parameter XML, so parts of the cue transfer and the
        /// parameter transfer never mix.
        /// </summary>
        private XmlMsgSplitter _xmlRxMsgSplitter = null;
        #endregion

        public bool RunningFlag = false;

        public delegate void CommandHandler(ushort SvID);

        /// <summary>
        /// Maps each control id to its state variable; getSV reads from this map.
        /// </summary>
        public Dictionary<StateVariableIDs.CueRippleSurfaceCtrlIDs, StateVars> SvMap = new Dictionary<StateVariableIDs.CueRippleSurfaceCtrlIDs, StateVars>();
        /// <summary>
        /// Keyed by the same ids, cast to ushort; EntryPointMessage runs the handler after the data
        /// has been decoded into the variable.
        /// </summary>
        public Dictionary<UInt16, CommandHandler> SvFunctionMap = new Dictionary<UInt16, CommandHandler>();

        private AutomationCtrlObj _myAutomationController;

        public CueRippleObject(DeviceManager dm)
            : base(dm)
        {
            MyDeviceManager = dm;
            // The cast expects the manager to be a CentreSurfaceDm; any other type throws
            // InvalidCastException here.
            _myAutomationController = ((CentreSurfaceDm)MyDeviceManager).AutomationController;

            // Static reference to the instance built most recently, so a second construction
            // replaces it.
            MyReference = this;

            // Each variable is added to both maps under one id and gets this object as Parent;
            // adding the same id twice would make Dictionary.Add throw ArgumentException.
            SelectCueRippleParams_Sv = new StateVarsSwitch(0, false, false);
            SvMap.Add(StateVariableIDs.CueRippleSurfaceCtrlIDs.cmd_cuerippleSelectparams, SelectCueRippleParams_Sv);
            SvFunctionMap.Add((ushort)StateVariableIDs.CueRippleSurfaceCtrlIDs.cmd_cuerippleSelectparams, SelectCueRippleParametersHandler);
            SelectCueRippleParams_Sv.Parent = this;

            SelectCueRippleCues_Sv = new StateVarsSwitch(0, false, false);
            SvMap.Add(StateVariableIDs.CueRippleSurfaceCtrlIDs.cmd_cuerippleSelectCuelist, SelectCueRippleCues_Sv);
            SvFunctionMap.Add((ushort)StateVariableIDs.CueRippleSurfaceCtrlIDs.cmd_cuerippleSelectCuelist, CmdCueRipplePanelHandler);
            SelectCueRippleCues_Sv.Parent = this;

            XCueRippleSelectionCues_Sv = new StateVarsString(null, false, false);
            SvMap.Add(StateVariableIDs.CueRippleSurfaceCtrlIDs.cmd_cuerippleSelectedCueList, XCueRippleSelectionCues_Sv);
            SvFunctionMap.Add((ushort)StateVariableIDs.CueRippleSurfaceCtrlIDs.cmd_cuerippleSelectedCueList, CmdCueRippleSelectedCuesHandler);
            XCueRippleSelectionCues_Sv.Parent = this;

            CueRippleXCommand_Sv = new StateVarsString(null, false, false);
            SvMap.Add(StateVariableIDs.CueRippleSurfaceCtrlIDs.XCmd_cuerippleSelectedParamList, CueRippleXCommand_Sv);
            SvFunctionMap.Add((ushort)StateVariableIDs.CueRippleSurfaceCtrlIDs.XCmd_cuerippleSelectedParamList, XmlSelectedParametersHandler);
            CueRippleXCommand_Sv.Parent = this;
        }

        public DeviceManager MyDeviceManager { get; set; }
        public static CueRippleObject MyReference { get; private set; }
        internal CueRippleVM MyViewModel { private get; set; }

        /// <summary>
        /// Binds each local variable to a remote index on the rack named by
        /// Globals.STR_AudioRackName, then activates the set. Each call builds a new set and
        /// replaces the previous one in the field.
        /// </summary>
        public void AudioRackRunnin()
        {
            _CueRippleAssignmentSet = new AssignmentSet("CueRipple_Assignments", MyDeviceManager);

            _CueRippleAssignmentSet.AddAssignment(
                this.Name, // remote object
                Globals.STR_AudioRackName, // big rack name
                (ushort)565, // remote SV index
                (ushort)StateVariableIDs.CueRippleSurfaceCtrlIDs.cmd_cuerippleSelectparams, // self controller index ( SV Index)
                1,
                Message.eConnectionControlCodes.ControlRequests,   // The big Rack will respond with a port address
                Message.eEventMode.Local_to_Remote_Event);

            _CueRippleAssignmentSet.AddAssignment(
                this.Name, // remote object
                Globals.STR_AudioRackName, // big rack name
                (ushort)546, // remote SV index
                (ushort)StateVariableIDs.CueRippleSurfaceCtrlIDs.cmd_cuerippleSelectCuelist, // self controller index ( SV Index)
                2,
                Message.eConnectionControlCodes.ControlRequests,   // The big Rack will respond with a port address
                Message.eEventMode.Local_to_Remote_Event);

            _CueRippleAssignmentSet.AddAssignment(
                this.Name, // remote object
                Globals.STR_AudioRackName, // big rack name
                (ushort)547, // remote SV index
                (ushort)StateVariableIDs.CueRippleSurfaceCtrlIDs.cmd_cuerippleSelectedCueList, // self controller index ( SV Index)
                3,
                Message.eConnectionControlCodes.ControlRequests,   // The big Rack will respond with a port address
                Message.eEventMode.Local_to_Remote_Event);

            _CueRippleAssignmentSet.AddAssignment(
                this.Name, // remote object
                Globals.STR_AudioRackName, // big rack name
                (ushort)566, // remote SV index
                (ushort)StateVariableIDs.CueRippleSurfaceCtrlIDs.XCmd_cuerippleSelectedParamList, // self controller index ( SV Index)
                4,
                Message.eConnectionControlCodes.ControlRequests,   // The big Rack will respond with a port address
                Message.eEventMode.Local_to_Remote_Event);

            // Activation comes after all four AddAssignment calls, so the set holds every binding
            // when it goes live.
            _CueRippleAssignmentSet.ActivateSet();
        }

        /// <summary>
        /// Entry point used by the engines for passing messages to this object
        /// </summary>
        /// <param name="message">The message under consideration.</param>
        /// <returns>Error code</returns>
        public override ushort EntryPointMessage(Message message)
        {
            ushort retVal = 0;

            try
            {
                StateVars sv;

                switch (message.MessageType)
                {
                    // Subscription handling is left to the base class.
                    case Message.eMsgType.AudioSubscription:
                        AudioSubscriptionMsg sub = (AudioSubscriptionMsg)message;
                        base.EntryPointMessage(message);
                        break;

                    case Message.eMsgType.DataMsg:
                        {
                            // Find out who needs changing
                            ushort svID = message.SvParamID;
                            // getSV logs and returns null for an id that is not in SvMap, which
                            // sends control to the throw below.
                            sv = getSV(svID);

                            // Make the change
                            if (sv != null)
                            {
                                // The value is decoded into the variable before the handler runs,
                                // so handlers read the new Data.
                                DecodeMessage(message, sv);

                                // Now find related methods
                                CommandHandler handler;
                                // An id with no entry leaves handler null, and no handler is
                                // called.
                                SvFunctionMap.TryGetValue(svID, out handler);
                                if (handler != null) 
                                    handler(svID);

                                Logger.Write(String.Format("Centre -  Settings lib Object Message:  SvID = {0} ({1}), Handler = \"{2}\".", (int)svID, ((StateVariableIDs.AutoSurfaceDeviceIDs)svID).ToString(),
                                            handler.Method.ToString()));
                            }
                            else
                            {
                                // Thrown inside the try block so the catch below logs it.
                                throw new InvalidOperationException(
                                    String.Format("*ERROR* SV  not found - SvID = {0} ({1})", (int)svID, ((StateVariableIDs.AutoSurfaceDeviceIDs)svID).ToString()));
                            }
                        }
                        break;

                    case Message.eMsgType.SurfaceSubscription:
                        {
                            SurfaceSubscriptionMsg ssm = (SurfaceSubscriptionMsg)message;

                            // Subscribes the local variable named in the message to the audio-side
                            // variable, handle and server that the message carries.
                            StateVars svv = getSV(ssm.SurfaceSubscriberSvID);
                            svv.SubscribeTo(ssm.AudioSubscriberSvID, ssm.AudioSubscriberHandle, ssm.AudioServerID, false);
                            Logger.Write(String.Format("Centre - Settings lib Object Subscription Message: SvID = {0}, {1}.", (int)@ssm.SurfaceSubscriberSvID,
                                            ((StateVariableIDs.AutoSurfaceDeviceIDs)@ssm.SurfaceSubscriberSvID).ToString()));
                        }
                        break;

                    default:
                        Logger.Write("*ERROR* Centre - AES Surface Object - Unknown Message - Passing it to base class");
                        base.EntryPointMessage(message);
                        break;
                }
            }
            catch (SystemException ex)
            {
                // InvalidOperationException is a SystemException, so the unknown-id error thrown
                // above is logged here and does not reach the caller.
                Logger.Write(String.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.", MethodBase.GetCurrentMethod().Name, ExceptionHelper.GetExceptionLine(ex), ex));
            }

            // Returns 0 on every path, including after a logged exception.
            return 0;
        }

        /// <summary>
        /// Writes 1 or 0 into the switch variable and pushes it to its subscriber; the default
        /// argument turns the mode on.
        /// </summary>
        public void SetParameterSelectionMode(bool onOffFlag = true)
        {
            SelectCueRippleParams_Sv.Data = (onOffFlag == true) ? (byte)1 : (byte)0;
            SelectCueRippleParams_Sv.NotifySubscriber();
        }

        public void CmdCueSelectionScreen(bool onOffFlag = true)
        {
            // Drops any half-received cue list, so the next transfer starts from its first part.
            _xmlMsgSplitter = null;

            SelectCueRippleCues_Sv.Data = (onOffFlag == true) ? (byte)1 : (byte)0;
            SelectCueRippleCues_Sv.NotifySubscriber();
        }

        /// <summary>
        /// Copies the selection from the channel selector window, closes the window if it is active
        /// and clears the reference; the window field must be set before this call.
        /// </summary>
        public void SaveSelectedChannelsList()
        {
            // Save the selection:
            _SelectedChannelNumbers = _ChannelSelectorWnd.SelectedItems;

            // Close windows:
            if (_ChannelSelectorWnd.IsActive)  _ChannelSelectorWnd.Close();
            _ChannelSelectorWnd = null;
        }

        #region Handlers
        /// <summary>
        /// Receives the selected ripple parameters as split xml
        /// </summary>
        /// <param name="SvId">Variable addressed</param>
        private void XmlSelectedParametersHandler(ushort SvId)
        {
            try
            {
                var sv = getSV(SvId);
                StateVarsString myString = sv as StateVarsString;

                // Empty data, or a variable that is not a string, is ignored and the reassembler
                // is left as it is.
                if (myString != null && !String.IsNullOrEmpty(myString.Data))
                {
                    // A new reassembler is created on the first part. The code treats a true
                    // return from RxMessage as the whole message having arrived, which it then
                    // reads from ReceivedMessage.
                    if (_xmlRxMsgSplitter == null) _xmlRxMsgSplitter = new XmlMsgSplitter();
                    if (_xmlRxMsgSplitter.RxMessage(myString.Data))
                    {
                        // The new parameter object replaces any earlier selection.
                        _selectedRippleParams = new LorroFen.SelectedRippleParams(_xmlRxMsgSplitter.ReceivedMessage);
                        Logger.Write(string.Format("RECEIVED SELECTED PARAMETER LIST:{0}", _xmlRxMsgSplitter.ReceivedMessage));

                        // Clearing and discarding the reassembler lets the next parameter transfer
                        // start clean.
                        _xmlRxMsgSplitter.MsgPartsToSend.Clear();
                        _xmlRxMsgSplitter = null;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Write(String.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.", MethodBase.GetCurrentMethod().Name, ExceptionHelper.GetExceptionLine(ex), ex));
            }
        }

        /// <summary>
        /// Parameter Selection Handler
        /// </summary>
        /// <param name="SvId"></param>
        private void SelectCueRippleParametersHandler(ushort SvId)
        {

        }


        /// <summary>
        /// Cue Selection Panel Handler
        /// </summary>
        /// <param name="SvId"></param>
        private void CmdCueRipplePanelHandler(ushort SvId)
        {
        }

        /// <summary>
        /// Reassembles the selected-cue XML, stores the project, show and cue numbers from it, then
        /// tells the view model the selection is complete.
        /// </summary>
        private void CmdCueRippleSelectedCuesHandler(ushort SvId)
        {
            try
            {
                var sv = getSV(SvId);
                // A null or non-string variable throws at this cast, and the catch below logs it.
                string data = ((StateVarsString)sv).Data;

                if (!String.IsNullOrEmpty(data))
                {
                    if (_xmlMsgSplitter == null) _xmlMsgSplitter = new XmlMsgSplitter();
                    if (_xmlMsgSplitter.RxMessage(data))
                    {
                        var strMsg = _xmlMsgSplitter.ReceivedMessage;

                        // XElement.Parse throws XmlException on malformed text; that is a
                        // SystemException, so the catch logs it and drops the reassembler.
                        XElement receivedXml = XElement.Parse(strMsg);
                        var cueList = new SelectedCuesList(receivedXml);
                        // For example, a root with Project="P" and Show="S" holding Cue children
                        // with Number "1" and "2" stores "P", "S" and the list ["1", "2"].
                        _SelectedCueNumbers = cueList.CueNumbers;
                        _ProjectName = cueList.ProjectName;
                        _ShowName = cueList.ShowName;

                        _xmlMsgSplitter.MsgPartsToSend.Clear();
                        _xmlMsgSplitter = null;

                        // The view model is notified through Dispatcher.BeginInvoke, so the call
                        // is queued and not run inline; MyViewModel must be set by the time it
                        // runs.
                        Dispatcher.BeginInvoke(
                           new Action(() =>
                           {
                               MyViewModel.OnCueSelectionComplete();
                           }));
                    }
                }
            }
            catch (SystemException ex)
            {
                Logger.Write(String.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.", MethodBase.GetCurrentMethod().Name, ExceptionHelper.GetExceptionLine(ex), ex));
                // Discarding the partial parts keeps a failed transfer from mixing into the next
                // one.
                _xmlMsgSplitter = null;
            }
        }

        /// <summary>
        /// Call AutomationController to do the Ripple
        /// </summary>
        public bool ApplyCueRipple()
        {
            // Passes whatever has been received so far, so the fields are null until their
            // transfers complete. Returns false if the controller throws.
            var result = false;
            try
            {
                result = _myAutomationController.ApplyAllCueRippleUpdates(_ProjectName, _ShowName,
                    _SelectedCueNumbers, _selectedRippleParams);
            }
            catch (Exception ex)
            {
                Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.", MethodBase.GetCurrentMethod().Name, ExceptionHelper.GetExceptionLine(ex), ex));
            }

            return result;
        }
        #endregion

        /// <summary>
        /// Casts the id to CueRippleSurfaceCtrlIDs; for an unknown id it logs and returns null, so
        /// callers must check the result.
        /// </summary>
        public override StateVars getSV(ushort SvNumber)
        {
            StateVars SV;
            SvMap.TryGetValue((StateVariableIDs.CueRippleSurfaceCtrlIDs)SvNumber, out SV);
            if (SV == null)
            {
                Logger.Write(String.Format("Can't find SV ", Array.Empty<object>()), MelriRa.Properties.ClassSettings.Default.ProcessName);
            }
            return SV;
        }
    }

    /// <summary>
    /// Used to extract selected cues 
    /// </summary>
    internal class SelectedCuesList
    {
        public string ProjectName { get; private set; }
        public string ShowName { get; private set; }
        public List<string> CueNumbers { get; private set; }

        /// <summary>
        /// Reads the Project and Show attributes of the root and the Number attribute of each
        /// direct Cue child, in document order.
        /// </summary>
        internal SelectedCuesList(XElement XmlCueList)
        {
            try
            {
                // The list is created first, so CueNumbers is never null even if parsing fails.
                this.CueNumbers = new List<string>();

                // A missing attribute makes Attribute return null, and .Value then throws
                // NullReferenceException, which is caught below; cues read before the failure stay
                // in the list.
                this.ProjectName = XmlCueList.Attribute("Project").Value;
                this.ShowName = XmlCueList.Attribute("Show").Value;

                // Only direct children named Cue are read; deeper descendants are skipped.
                IEnumerable<XElement> desc = XmlCueList.Elements("Cue").Select(el => el);
                foreach (var nd in desc)
                {
                    var cueStr = nd.Attribute("Number").Value;
                    this.CueNumbers.Add(cueStr);
                }
            }
            catch (SystemException ex)
            {
                Logger.Write(String.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.", MethodBase.GetCurrentMethod().Name, ExceptionHelper.GetExceptionLine(ex), ex));
            }
        }
    }

}
