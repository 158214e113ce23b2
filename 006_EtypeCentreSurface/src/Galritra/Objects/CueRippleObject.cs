/*
 * Connects a cue-ripple panel to the surface's state-variable messages. The constructor registers
 * four state variables in SvMap by ID and a handler for each of those IDs in SvFunctionMap.
 * EntryPointMessage decodes each incoming status message into the matching variable and then runs
 * that variable's handler. Two string variables carry XML that an XmlMsgSplitter gathers until
 * RxMessage reports a complete message; the finished text then fills either the selected cues
 * (project, show, cue numbers) or the selected ripple parameters. ApplyCueRipple passes those
 * stored values to the automation controller.
 */
using Etype_CentreSurface;
using Etype_CentreSurface.ViewModel;
using EcoIndependentWindows;
using System;
using System.Collections.Generic;
using System.Linq;
using BaseObject = Galritra.Objects.BaseObject;
using DataLog = MelriRa.Utils.DataLog;
using Logger = Microsoft.Practices.EnterpriseLibrary.Logging.Logger;
using ExceptionHelper = SharedResources.ExceptionHelper;
using XmlMsgSplitter = MelriRa.Utils.XmlMsgSplitter;

using StateVariableIDs = Galritra.Objects.StateVariablesIds.StateVariableIDs;

namespace Galritra.Objects
{
    /// <summary>
    /// The static MyReference is set in the constructor, so it points to the most recently
    /// constructed instance.
    /// </summary>
    internal class CueRippleObject : SurfaceObject
    {
        // Member variables
        private string _ProjectName;
        /// <summary>
        /// Project, show and cue numbers are set together once a complete cue-list XML arrives, and
        /// stay null until then; ApplyCueRipple passes them on as they are.
        /// </summary>
        private string _ShowName;
        private List<string> _SelectedCueNumbers;
        /// <summary>
        /// Filled from the channel selector window in SaveSelectedChannelsList.
        /// </summary>
        private List<int> _SelectedChannelNumbers;
        private ChannelsSelectorWnd _ChannelSelectorWnd;

        /// <summary>
        /// Each variable goes into SvMap for lookup by getSV and into SvFunctionMap for dispatch
        /// under the same ID. Dictionary.Add throws on a repeated key, so each ID can be registered
        /// only once per instance.
        /// </summary>
        public CueRippleObject(DeviceManager dm) : base(dm)
        {
            MyDeviceManager = dm;
            _myAutomationController = ((CentreSurfaceDm)MyDeviceManager).AutomationController;
            // Overwritten by every new instance.
            MyReference = this;

            // Both switches start at 0 (off) until SetParameterSelectionMode or
            // CmdCueSelectionScreen sets them.
            SelectCueRippleParams_Sv = new StateVarsSwitch(0);
            SvMap.Add(StateVariableIDs.CueRippleSurfaceCtrlIDs.SelectCueRippleParametersSw, SelectCueRippleParams_Sv);
            SvFunctionMap.Add((ushort)StateVariableIDs.CueRippleSurfaceCtrlIDs.SelectCueRippleParametersSw, SelectCueRippleParametersHandler);
            SelectCueRippleParams_Sv.Parent = this;

            SelectCueRippleCues_Sv = new StateVarsSwitch(0);
            SvMap.Add(StateVariableIDs.CueRippleSurfaceCtrlIDs.CmdDisplayCueSelectionScreen, SelectCueRippleCues_Sv);
            SvFunctionMap.Add((ushort)StateVariableIDs.CueRippleSurfaceCtrlIDs.CmdDisplayCueSelectionScreen, CmdCueRipplePanelHandler);
            SelectCueRippleCues_Sv.Parent = this;

            // Receives cue-list XML parts; its handler is CmdCueRippleSelectedCuesHandler.
            XCueRippleSelectionCues_Sv = new StateVarsString();
            SvMap.Add(StateVariableIDs.CueRippleSurfaceCtrlIDs.XCmdApplySelectedCuesRipple, XCueRippleSelectionCues_Sv);
            SvFunctionMap.Add((ushort)StateVariableIDs.CueRippleSurfaceCtrlIDs.XCmdApplySelectedCuesRipple, CmdCueRippleSelectedCuesHandler);
            XCueRippleSelectionCues_Sv.Parent = this;
            
            // Receives selected-parameter XML parts; its handler is XmlSelectedParametersHandler.
            CueRippleXCommand_Sv = new StateVarsString();
            SvMap.Add(StateVariableIDs.CueRippleSurfaceCtrlIDs.XCueRippleSelectedParameters, CueRippleXCommand_Sv);
            SvFunctionMap.Add((ushort)StateVariableIDs.CueRippleSurfaceCtrlIDs.XCueRippleSelectedParameters, XmlSelectedParametersHandler);
            CueRippleXCommand_Sv.Parent = this;
        }

        public DeviceManager MyDeviceManager { get; set;}

        public static CueRippleObject MyReference { get; private set; }

        /// <summary>
        /// Only this class reads it, and only after a cue list is complete, so it must be set
        /// before that happens.
        /// </summary>
        internal CueRippleVM MyViewModel { private get; set; }

        // Variables
        public bool RunningFlag = false;

        AssignmentSet _CueRippleAssignmentSet;

        public StateVarsSwitch SelectCueRippleParams_Sv;
        public StateVarsSwitch SelectCueRippleCues_Sv;
        public StateVarsString CueRippleXCommand_Sv;
        public StateVarsString XCueRippleSelectionCues_Sv;

        // Dictionary Maps
        public Dictionary<StateVariableIDs.CueRippleSurfaceCtrlIDs, StateVars> SvMap = new Dictionary<StateVariableIDs.CueRippleSurfaceCtrlIDs, StateVars>();
        /// <summary>
        /// Keyed by the raw ushort ID, while SvMap is keyed by the enum. The registering code casts
        /// each enum to ushort so both maps hold the same numbers.
        /// </summary>
        public Dictionary<ushort, CommandHandler> SvFunctionMap = new Dictionary<ushort, CommandHandler>();

        // Callback delegate
        public delegate void CommandHandler(ushort SvID);

        AutomationCtrlObj _myAutomationController;
        /// <summary>
        /// Separate splitters keep the parts of cue-list messages and parameter messages from
        /// mixing.
        /// </summary>
        XmlMsgSplitter _xmlMsgSplitter;
        /// <summary>
        /// Null until a complete parameter message has been received.
        /// </summary>
        LorroFen.SelectedRippleParams _selectedRippleParams;
        XmlMsgSplitter _xmlRxMsgSplitter;

		/**************************************************************************/
		// Function        : AudioRackRunnin
		/**************************************************************************/
		public  void AudioRackRunnin()
        {
            // Builds an assignment set that links this object's Name to four audio-rack state
            // variables in slots 1 to 4, all with SynchSubscribeRead, and then activates the set.
            // Each call replaces the previous set in the field.
            _CueRippleAssignmentSet = new AssignmentSet("CueRipple_Assignments", (Galritra.SurfaceDevice)this.MyDeviceManager);
            _CueRippleAssignmentSet.AddAssignment(this.Name, Globals.STR_AudioRackName, (ushort)StateVariableIDs.AudioRack.AudioRackRunning_enum, 1, 1, Galritra.Messages.Message.eConnectionControlCodes.SynchSubscribeRead);
            _CueRippleAssignmentSet.AddAssignment(this.Name, Globals.STR_AudioRackName, (ushort)StateVariableIDs.AudioRack.DataMessageOut_enum, 2, 2, Galritra.Messages.Message.eConnectionControlCodes.SynchSubscribeRead);
            _CueRippleAssignmentSet.AddAssignment(this.Name, Globals.STR_AudioRackName, (ushort)StateVariableIDs.AudioRack.XDataMessageIn_enum, 3, 3, Galritra.Messages.Message.eConnectionControlCodes.SynchSubscribeRead);
            _CueRippleAssignmentSet.AddAssignment(this.Name, Globals.STR_AudioRackName, (ushort)StateVariableIDs.AudioRack.AudioRackErrorStatus_enum, 4, 4, Galritra.Messages.Message.eConnectionControlCodes.SynchSubscribeRead);
            _CueRippleAssignmentSet.ActivateSet();
        }

        /**************************************************************************/
        // Function        : EntryPointMessage
        /**************************************************************************/
        public override ushort EntryPointMessage(Galritra.Messages.Message message)
        {
            // Returns 0 whenever the method returns. Only SystemException is caught, so any other
            // exception type reaches the caller.
            ushort SvNumber = 0;

            try
            {
                switch (message.MessageType)
                {
                    // Recall messages are passed to the base class without local handling.
                    case Galritra.Messages.Message.eMsgType.RecallMessage:
                        {
                            Galritra.Messages.RecallMessage recallMessage = (Galritra.Messages.RecallMessage)message;
                            // do nothing
                            base.EntryPointMessage(message);
                        }
                        break;

                    case Galritra.Messages.Message.eMsgType.StatusVariableMessage:
                        {
                            SvNumber = message.SvParamID;
                            StateVars sv = getSV((ushort)SvNumber);
                            if (sv != null)
                            {
                                // The message is decoded first so the handler below reads the new
                                // Data.
                                this.DecodeMessage(message, sv); // decode the message

                                CommandHandler cmd = null;
                                // cmd stays null for an ID that has no handler, and then the
                                // message is only decoded.
                                SvFunctionMap.TryGetValue(SvNumber, out cmd);
                                if (cmd != null)
                                {
                                    cmd(SvNumber);
                                }
                            }
                            else
                            {
                                // InvalidOperationException is a SystemException, so the catch
                                // below logs it. The cast to AutoSurfaceDeviceIDs only affects how
                                // the ID is written in the text.
                                throw new InvalidOperationException(String.Format("*ERROR* SV  not found - SvID = {0} ({1})", SvNumber, (StateVariableIDs.AutoSurfaceDeviceIDs)SvNumber));
                            }
                        }
                        break;

                    case Galritra.Messages.Message.eMsgType.NewSurfaceSubscriptionMessage:
                        {
                            // Connects one of this object's state variables to an audio-side
                            // subscriber, identified by its ID, handle and server.
                            Galritra.Messages.SurfaceSubscriptionMsg ssm = (Galritra.Messages.SurfaceSubscriptionMsg)message;
                            StateVars sv = (StateVars)this.getSV((ushort)ssm.SurfaceSubscriberSvID);
                            sv.SubscribeTo(ssm.AudioSubscriberSvID, ssm.AudioSubscriberHandle, ssm.AudioServerID);
                        }
                        break;
                    default:
                        // Any other message type is logged and then passed to the base class.
                        Logger.Write("*ERROR* Centre - AES Surface Object - Unknown Message - Passing it to base class");
                        base.EntryPointMessage(message);
                        break;
                }
            }
            catch (SystemException ex)
            {
                Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.",
                    System.Reflection.MethodBase.GetCurrentMethod().Name,
                    ExceptionHelper.GetExceptionLine(ex), 
                    ex.ToString()));
            }

            return 0;

        }

		/**************************************************************************/
		/// Member        : SetParameterSelectionMode
		/// Description :   Handles selection of the CueRipple parameters features.
		/**************************************************************************/
		public void SetParameterSelectionMode(bool onOffFlag = true)
        {
            // The default true writes 1 and false writes 0. The subscriber is notified after the
            // value is set.
            SelectCueRippleParams_Sv.Data = onOffFlag ? (byte)1 : (byte)0;
            SelectCueRippleParams_Sv.NotifySubscriber();
        }

        public void CmdCueSelectionScreen(bool onOffFlag = true)
        {
            // Drops any partly received cue list, so the next selection starts with a new
            // splitter.
            _xmlMsgSplitter = null;
            SelectCueRippleCues_Sv.Data = onOffFlag ? (byte)1 : (byte)0;
            SelectCueRippleCues_Sv.NotifySubscriber();
        }

        public void SaveSelectedChannelsList()
        {
            // Takes the window's selected channels, closes the window only if it is active, and
            // releases the reference in either case.
            _SelectedChannelNumbers = _ChannelSelectorWnd.SelectedItems;
            if (_ChannelSelectorWnd.IsActive)
                _ChannelSelectorWnd.Close();
            _ChannelSelectorWnd = null;
        }

        /// <summary>
        /// Null or empty strings are ignored. Each call feeds the text to a splitter that is
        /// created when first needed. When RxMessage reports a complete message, the whole text
        /// becomes the new _selectedRippleParams, and the splitter is cleared and dropped so the
        /// next message starts fresh. Any exception is logged and the splitter is kept.
        /// </summary>
        private void XmlSelectedParametersHandler(ushort SvId)
        {
            try
            {
                StateVarsString sv = getSV(SvId) as StateVarsString;
                if (sv != null && (!String.IsNullOrEmpty(sv.Data)))
                {
                    if (_xmlRxMsgSplitter == null)
                        _xmlRxMsgSplitter = new XmlMsgSplitter();

                    if (_xmlRxMsgSplitter.RxMessage(sv.Data))
                    {
                        _selectedRippleParams = new LorroFen.SelectedRippleParams(_xmlRxMsgSplitter.ReceivedMessage);

                        _xmlRxMsgSplitter.MsgPartsToSend.Clear();
                        _xmlRxMsgSplitter = null;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.",
                                                System.Reflection.MethodBase.GetCurrentMethod().Name,
                                                ExceptionHelper.GetExceptionLine(ex),
                                                ex.ToString()));
            }
        }

        /// <summary>
        /// Function to apply the parameter values for the selected Cues
        /// </summary>
        /// <returns></returns>
        public bool ApplyCueRipple()
        {
            bool success = false;
            try
            {
                // Uses the values stored by the two XML handlers. The result stays false if the
                // call throws.
                success = _myAutomationController.ApplyAllCueRippleUpdates(_ProjectName, _ShowName, _SelectedCueNumbers, _selectedRippleParams);

            }
            catch (Exception ex)
            {
                Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.",
                    System.Reflection.MethodBase.GetCurrentMethod().Name,
                    ExceptionHelper.GetExceptionLine(ex),
                    ex.ToString()));
            }
            return success;
        }

        /***********************************************************************/
        // Member        : getSV
        /***********************************************************************/
        public override StateVars getSV(ushort SvNumber)
        {
            StateVars sv;
            // TryGetValue gives null for an ID that is not in SvMap.
            SvMap.TryGetValue((StateVariableIDs.CueRippleSurfaceCtrlIDs)SvNumber, out sv);

            return sv;
        }

        private void SelectCueRippleParametersHandler(ushort SvId)
        {
        }

        private void CmdCueRipplePanelHandler(ushort SvId)
        {
        }

        private void CmdCueRippleSelectedCuesHandler(ushort SvId)
        {
            try
            {
                // The cast throws InvalidCastException if the ID maps to a variable that is not a
                // StateVarsString. That exception is a SystemException and is logged below.
                string XMLsatus = ((StateVarsString)getSV(SvId)).Data;
                if (XMLsatus != null && !String.IsNullOrEmpty(XMLsatus))
                {
                    if (_xmlMsgSplitter == null)
                        _xmlMsgSplitter = new XmlMsgSplitter();

                    // Example: a complete element with Project and Show attributes and two Cue
                    // children numbered 1 and 2.5 sets _ProjectName and _ShowName and sets
                    // _SelectedCueNumbers to "1" and "2.5".
                    if (_xmlMsgSplitter.RxMessage(XMLsatus))
                    {
                        var cuesList = new SelectedCuesList(System.Xml.Linq.XElement.Parse(_xmlMsgSplitter.ReceivedMessage));
                        _SelectedCueNumbers = cuesList.CueNumbers;
                        _ProjectName = cuesList.ProjectName;
                        _ShowName = cuesList.ShowName;
                        _xmlMsgSplitter.MsgPartsToSend.Clear();
                        _xmlMsgSplitter = null;

                        // BeginInvoke queues the view-model notification on this object's
                        // dispatcher and returns without waiting for it.
                        this.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            MyViewModel.OnCueSelectionComplete();
                        }));
                    }
                }
            }
            catch (SystemException ex)
            {
                Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.",
                    System.Reflection.MethodBase.GetCurrentMethod().Name,
                    ExceptionHelper.GetExceptionLine(ex),
                    ex.ToString()));
                // After a failure the splitter is dropped, so leftover parts cannot join the next
                // message.
                _xmlMsgSplitter = null;
            }
        }

        /*******************************************************************/
    }


    /// <summary>
    /// Reads the project, show and cue numbers from one cue-list XML element.
    /// </summary>
    internal class SelectedCuesList
    {
        public string ProjectName { get; private set; }

        public string ShowName { get; private set; }

        public List<String> CueNumbers { get; private set; }

        /// <summary>
        /// If Project, Show or any Cue's Number attribute is missing, Attribute returns null and
        /// reading .Value throws NullReferenceException, which is logged. Properties already set
        /// keep their values, and CueNumbers keeps the cues read before the failure.
        /// </summary>
        internal SelectedCuesList(System.Xml.Linq.XElement XmlCueList)
        {
            try
            {
                this.CueNumbers = new List<String>();
                this.ProjectName = XmlCueList.Attribute("Project").Value;
                this.ShowName = XmlCueList.Attribute("Show").Value;
                // Elements("Cue") yields only direct children named Cue, in document order.
                foreach (var xelement in XmlCueList.Elements("Cue").Select(el => el))
                {
                    string cuenumber = xelement.Attribute("Number").Value;
                    this.CueNumbers.Add(cuenumber);
                }
            }
            catch (SystemException ex)
            {
                Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.",
                    System.Reflection.MethodBase.GetCurrentMethod().Name,
                    ExceptionHelper.GetExceptionLine(ex),
                    ex.ToString()));
            }
        }
    }
}
