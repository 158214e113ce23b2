/*
 * Runs one input channel strip of the control surface: it keeps the channel's state variables,
 * decodes incoming state messages into them and shows them on WPF top, middle and bottom strip
 * controls. Messages enter through EntryPointMessage or EntryPointMessageCustom, which decode into
 * the SvMap entry, run any SvFunctionMap handler on the calling thread and then queue UpdateIpCtrl
 * on the mapped control's dispatcher. The two handlers, UpdateStereoSwitch and UpdatePanSwitch,
 * pick which ghosted state variable id the mic gain and pan encoders of the MainSurfaceDm device
 * manager should target, gated by the one-shot FromEncoder and FromPanEncoder flags. updateMeters
 * carries peak-hold values and a noise gate indicator phase from call to call and pushes the
 * results to the meters through the dispatchers. UpdateIpCtrl also writes InputChannelStereoMode
 * and GainModeLeft/Right on the UI thread, and the encoder handlers read these values when later
 * messages arrive.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using Galritra.Messages;
using MelriRa.Properties;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using System.Windows.Media;
using System.Windows;

using InputChannelCtlSvIds = Galritra.Objects.StateVariablesIds.StateVariableIDs.InputChannelCtlSvIds;


namespace Galritra.Objects
{
    /// <summary>
    /// Control class that manages the InputChannel Control surface strip.
    /// </summary>
    public class InputChannelCtrlObj : SurfaceObject
    {

        #region Class Fields
        
        /// <summary>
        /// Delegate method for single object connect messages when processElements are in use.
        /// </summary>
        /// <param name="Msg">Single Object connect message</param>
        private void ProcessSingleObjectConnect(SingleObjectConnectMsg Msg)
        {
            // The audio subscriber handle and source server id from the message identify the
            // subscriber, and both are passed to every subscription below.
            ushort subscriberhandle = Msg.AudioSubscriberHandle;
            Message.eServerIDs recipient = Msg.SourceServerID;

            // Only IDENTIFY registers subscriptions; ON reaches a bare break, and any other
            // control code matches no case and does nothing.
            switch (Msg.SurfaceControlCode)
            {
                case Message.eConnectionControlCodes.ON:    // On now includes identification
                    // No Longer Uses ON and OFF
                    break;

                case Message.eConnectionControlCodes.IDENTIFY:

                    // Each of the twelve calls registers this subscriber under a ghosted id,
                    // mostly on the 'Changed' state variables plus the two trim state variables.
                    // The disconnect handler removes the same twelve pairs, so a subscription
                    // added here needs a matching UnSubscribe there.
                    MicGainChangedSV.SubscribeTo(GhostMicGainId, subscriberhandle, recipient, false);
                    MicGainStereoOffsetChangedSV.SubscribeTo(GhostMicGainStereoOffsetId, subscriberhandle, recipient, false);
                    TrimStereoOffsetChangedSV.SubscribeTo(GhostTrimGainStereoOffsetId, subscriberhandle, recipient, false);
                    MicGainRightChangedSV.SubscribeTo(GhostMicGainRightId, subscriberhandle, recipient, false);
                    Mix_BalanceChangedSV.SubscribeTo(GhostMixBalanceId, subscriberhandle, recipient, false);
                    PanLeftRightChangedSV.SubscribeTo(GhostPanLeftRightId, subscriberhandle, recipient, false);
                    SubPanLeftRightChangedSV.SubscribeTo(GhostSubPanLeftRightId, subscriberhandle, recipient, false);
                    PanWidthChangedSV.SubscribeTo(GhostPanWidthId, subscriberhandle, recipient, false);
                    PanRightChannelChangedSV.SubscribeTo(GhostPanRightChannelId, subscriberhandle, recipient, false);
                    StereoBalanceChangedSwSV.SubscribeTo(GhostStereoSwitchId, subscriberhandle, recipient, false);
                    TrimStatusValue.SubscribeTo(GhostTrimGainId, subscriberhandle, recipient, false);
                    TrimStatusRightValue.SubscribeTo(GhostTrimGainRightId, subscriberhandle, recipient, false);
                    break;
            }
        }

        /// <summary>
        /// Delegate method for single object disconnect messages when processElements are in use.
        /// </summary>
        /// <param name="Msg">Single Object disconnect message</param>
        private void ProcessSingleObjectDisConnect(SingleObjectDisConnectMsg Msg)
        {
            // The same handle and source server are read as in the connect handler, so removal
            // uses exactly what the IDENTIFY branch subscribed with.
            ushort subscriberhandle = Msg.AudioSubscriberHandle;
            Message.eServerIDs recipient = Msg.SourceServerID;

            switch (Msg.SurfaceControlCode)
            {
                case Message.eConnectionControlCodes.ON:    // On now includes identification
                    // No Longer Uses ON and OFF
                    break;

                case Message.eConnectionControlCodes.IDENTIFY:
                    // Removes the same twelve ghost id and state variable pairs that the IDENTIFY
                    // branch of the connect handler adds, only listed in a different order.
                    MicGainChangedSV.UnSubscribe(GhostMicGainId, subscriberhandle, recipient);
                    MicGainStereoOffsetChangedSV.UnSubscribe(GhostMicGainStereoOffsetId, subscriberhandle, recipient);
                    TrimStereoOffsetChangedSV.UnSubscribe(GhostTrimGainStereoOffsetId, subscriberhandle, recipient);
                    MicGainRightChangedSV.UnSubscribe(GhostMicGainRightId, subscriberhandle, recipient);
                    PanLeftRightChangedSV.UnSubscribe(GhostPanLeftRightId, subscriberhandle, recipient);
                    SubPanLeftRightChangedSV.UnSubscribe(GhostSubPanLeftRightId, subscriberhandle, recipient);
                    PanWidthChangedSV.UnSubscribe(GhostPanWidthId, subscriberhandle, recipient);
                    PanRightChannelChangedSV.UnSubscribe(GhostPanRightChannelId, subscriberhandle, recipient);
                    Mix_BalanceChangedSV.UnSubscribe(GhostMixBalanceId, subscriberhandle, recipient);
                    StereoBalanceChangedSwSV.UnSubscribe(GhostStereoSwitchId, subscriberhandle, recipient);
                    TrimStatusValue.UnSubscribe(GhostTrimGainId, subscriberhandle, recipient);
                    TrimStatusRightValue.UnSubscribe(GhostTrimGainRightId, subscriberhandle, recipient);
                    break;
            }
        }

        #endregion

        #region PROPERTIES
        /// <summary>
        /// These are the top, bottom and middle strip controls that this channel drives.
        /// setupGuiObjects sets all three, and updateMeters fills the top and bottom ones from
        /// WindObjMap while the bottom one is still null.
        /// </summary>
        public Etype_MainSurface.TopControls CurrentTopGuiObj
        {
            get;
            set;
        }

        public Etype_MainSurface.BottomControls CurrentBottomGuiObj
        {
            get;
            set;
        }
        
        public Etype_MainSurface.MiddleControls CurrentMiddleGuiObj
        {
            get;
            set;
        }
        
        /// <summary>
        /// This is a one-shot gate for UpdateStereoSwitch: while false, the next call skips the
        /// push to the mic gain encoders and sets it back to true. It starts false, so the first
        /// stereo switch message after construction is not pushed.
        /// </summary>
        public bool FromEncoder
        {
            get;
            set;
        }
        
        /// <summary>
        /// This is the same one-shot gate for UpdatePanSwitch and the pan encoders, and it also
        /// starts false.
        /// </summary>
        public bool FromPanEncoder
        {
            get;
            set;
        }
        
        /// <summary>
        /// Together with CustomStripLoc, it is passed unchanged to every encoder assignment call,
        /// and it switches on the extra custom strip border update in the safe state branch of
        /// UpdateIpCtrl.
        /// </summary>
        private bool IsCustomCtrl
        {
            get;
            set;
        }

        private int CustomStripLoc
        {
            get;
            set;
        }
        #endregion

        #region Data Members

        #region Ghosted SV Ids
        // Ghosted state variable ids used for subscriptions and encoder assignments
        private const ushort GhostMicGainId = 52;
        /// <summary>
        /// These ghosted ids are the state variable numbers used as subscription ids in the connect
        /// handlers and as encoder targets in UpdateStereoSwitch and UpdatePanSwitch.
        /// GhostUnassignedId is the target when no gain or pan control applies, and
        /// GhostStereoPanLockId is only ever an encoder target.
        /// </summary>
        private const ushort GhostMicGainStereoOffsetId = 53;
        private const ushort GhostTrimGainId = 55;
        private const ushort GhostTrimGainStereoOffsetId = 56;
        private const ushort GhostMicGainRightId = 76;
        private const ushort GhostTrimGainRightId = 77;
        private const ushort GhostPanRightChannelId = 78;
        private const ushort GhostStereoSwitchId = 79;
        private const ushort GhostPanLeftRightId = 607;
        private const ushort GhostPanWidthId = 608;
        private const ushort GhostMixBalanceId = 609;
        private const ushort GhostSubPanLeftRightId = 610;
        private const ushort GhostStereoPanLockId = 612;
        private const ushort GhostUnassignedId = 650;
        #endregion

        #region STATE VAR LOOKUP
        /// <summary>
        ///  State Var Function Map, useful if reuse the id more than once
        /// Obsolte use Stase Var lookup for each unique Sv used
        /// </summary>
        public Dictionary<InputChannelCtlSvIds, CommandHandler> SvFunctionMap = new Dictionary<InputChannelCtlSvIds, CommandHandler>();

        /// <summary>
        /// Map for find the State Variables using the SV ID 
        /// </summary>
        /// 
        public Dictionary<InputChannelCtlSvIds, StateVars> SvMap = new Dictionary<InputChannelCtlSvIds, StateVars>();
                /// <summary>
        /// Map for find the Wind Object using the SV ID 
        /// </summary>
        /// 
        public Dictionary<InputChannelCtlSvIds, object> WindObjMap = new Dictionary<InputChannelCtlSvIds, object>();

        #endregion

        #region State Vars
        // The Stripe Channel Name Text Value 
        private StateVarsString ChannelNameStatusSV = new StateVarsString("a1");
        /// <summary>
        /// Its initial length of ten bytes is below the eleven bytes the safe state branch of
        /// UpdateIpCtrl needs. A block that short makes that branch clear every safe border instead
        /// of asking the recall safe window.
        /// </summary>
        private StateVarsBlock SafeIndicatorSv = new StateVarsBlock( new byte[10]{ Convert.ToByte(0x00),Convert.ToByte(0x00),Convert.ToByte(0x00),
                                                                                   Convert.ToByte(0x00),Convert.ToByte(0x00),Convert.ToByte(0x00),
                                                                                   Convert.ToByte(0x00),Convert.ToByte(0x00),Convert.ToByte(0x00),
                                                                                   Convert.ToByte(0x00)});
        // Num LEDs Indicators
        private StateVarsSwitch32 InputStatusSV = new StateVarsSwitch32(0x00);         //Left Channel LEDS + Gate LEDS
        /// <summary>
        /// Bits 0x10, 0x80 and 0x200 of this word, and of the left InputStatusSV, switch the
        /// matching meter between its main and insert reading in UpdateAllChannelMeters. The whole
        /// word is also shown as the right display icons.
        /// </summary>
        private StateVarsSwitch32 RightInputStatusSV = new StateVarsSwitch32(0x00);    //Right Channel LEDS

        private StateVarsSwitch DanDuganSwSV = new StateVarsSwitch(0x00);        //Use in input gain control does not change button

        //
        //      Filter Controls
        //      
        private StateVarsTime DelayStatusSV = new StateVarsTime(0);
        /// <summary>
        /// Most filter and EQ variables are copied by UpdateIpCtrl into the matching
        /// TopControls_FGQControl property when their id arrives. EQ flat and filter frequency have
        /// SvMap entries but no case there, so decoding them changes no UI.
        /// </summary>
        private StateVarsSwitch EQ_ByPassStatusSV = new StateVarsSwitch(0x00);
        private StateVarsSwitch EQ_FlatStatusSV = new StateVarsSwitch(0x00);
        private StateVarsFreq FilterFrequencySwStatusSV = new StateVarsFreq(0);
        private StateVarsSwitch FilterSwStatusSV = new StateVarsSwitch(0x00);
        private StateVarsSwitch HF_ByPassStatusSV = new StateVarsSwitch(0x00);
        private StateVarsFreq HF_FreqStatusSV = new StateVarsFreq(0);
        private StateVarsGain HF_GainStatusSV = new StateVarsGain(0);
        private StateVarsQ HF_QStatusSV = new StateVarsQ(0);
        private StateVarsSwitch HF_ShelfStatusSV = new StateVarsSwitch(0x00);
        private StateVarsSwitch HMF_ByPassStatusSV = new StateVarsSwitch(0x00);
        private StateVarsFreq HMF_FreqStatusSV = new StateVarsFreq(0);
        private StateVarsGain HMF_GainStatusSV = new StateVarsGain(0);
        private StateVarsQ HMF_QStatusSV = new StateVarsQ(0);
        private StateVarsSwitch HPF_ByPassStatusSV = new StateVarsSwitch(0x00);
        private StateVarsFreq HPF_FreqStatusSV = new StateVarsFreq(0);
        /// <summary>
        /// This is the backing field of InputChannelStereoMode. UpdateIpCtrl sets it from the
        /// control's channel mode on the UI thread, and both encoder handlers read it on the
        /// message thread.
        /// </summary>
        private bool inputChannelStereoMode = false;
        /// <summary>
        /// UpdatePanSwitch compares this routing value with Enums.PanSwitch values to choose the
        /// pan encoder target. Its own status message also triggers a pan reassignment in
        /// UpdateIpCtrl.
        /// </summary>
        private StateVarsSwitch Mix_Routing_StatusSV = new StateVarsSwitch(0x00);
        private StateVarsSwitch LF_ByPassStatusSV = new StateVarsSwitch(0x00);
        private StateVarsFreq LF_FreqStatusSV = new StateVarsFreq(0);
        private StateVarsGain LF_GainStatusSV = new StateVarsGain(0);
        private StateVarsQ LF_QStatusSV = new StateVarsQ(0);
        private StateVarsSwitch LF_ShelfStatusSV = new StateVarsSwitch(0x00);
        private StateVarsSwitch LMF_ByPassStatusSV = new StateVarsSwitch(0x00);
        private StateVarsFreq LMF_FreqStatusSV = new StateVarsFreq(0);
        private StateVarsGain LMF_GainStatusSV = new StateVarsGain(0);
        private StateVarsQ LMF_QStatusSV = new StateVarsQ(0);
        private StateVarsSwitch LPF_ByPassStatusSV = new StateVarsSwitch(0x00);
        private StateVarsFreq LPF_FreqStatusSV = new StateVarsFreq(0);

        //
        //      Gain Controls
        //    

        //  *** The Only Real State that as been identified 0x01, 0x02, 0x03
        private StateVarsSwitch InputGainControlMode = new StateVarsSwitch(0x01);
        /// <summary>
        /// The four input gain mode variables are decoded and mapped, but UpdateIpCtrl has empty
        /// cases for the mode ids, so their values reach no control.
        /// </summary>
        private StateVarsSwitch InputGainControlModeChanged = new StateVarsSwitch(0x01);

        private StateVarsSwitch InputGainControlModeRight = new StateVarsSwitch(0x00);
        private StateVarsSwitch InputGainControlModeRightChanged = new StateVarsSwitch(0x00);
       
        private StateVarsGain MicGainStatusSV = new StateVarsGain(0x00);        // This the Mic Gain SV, only used for the Left Channel in stereo mode
        /// <summary>
        /// The 'Changed' gain variables are the ones subscribed under ghost ids; the 'Status'
        /// variables are the ones UpdateIpCtrl shows on the input gain control.
        /// </summary>
        private StateVarsGain MicGainChangedSV = new StateVarsGain(0x00);   // Mic Gain Value Change for left and source SV
        
        private StateVarsGain MicGainRightChangedSV = new StateVarsGain(0x00);  // The Mic Gain right SV - object uses the Left SV above for mic gain
        private StateVarsGain MicGainRightStatusSV = new StateVarsGain(0x00);   // THE Right SV 

        // For the Switches
        private StateVarsSwitch MainInputTypeLeft = new StateVarsSwitch(0x01);
        /// <summary>
        /// These hold the socket type for each side. When a decoded value differs from GainModeLeft
        /// or GainModeRight, UpdateIpCtrl copies it there and reassigns the mic gain encoder.
        /// </summary>
        private StateVarsSwitch MainInputTypeRight = new StateVarsSwitch(0x01);

        /// <summary>
        /// These are copies of the last socket type seen for each side. UpdateStereoSwitch compares
        /// them with Gain_Mode.Stereo and Gain_Mode.None to choose between mic gain, trim and
        /// offset targets. Inside this class they start at zero and change only in the
        /// MainInputType cases of UpdateIpCtrl.
        /// </summary>
        public byte GainModeLeft = 0x00;
        public byte GainModeRight = 0x00;

        /// <summary>
        /// The stereo offset variables are subscribed under the offset ghost ids, which
        /// UpdateStereoSwitch targets in LockState when both sides have a gain mode.
        /// </summary>
        private StateVarsGain MicGainStereoOffsetChangedSV = new StateVarsGain(0x00);
        private StateVarsGain MicGainStereoOffsetStatusSV = new StateVarsGain(0x00);
        private StateVarsGain TrimStereoOffsetChangedSV = new StateVarsGain(0x00);
        private StateVarsGain TrimStereoOffsetStatusSV = new StateVarsGain(0x00);


        //
        //  Mixer Controls  ( not controller_2
        //    


        private StateVarsDegree Mix_BalanceChangedSV = new StateVarsDegree(0x00);     //  ? When in Mono the Pan is used, for all other modes this is the balance changed controls.
        private StateVarsDegree Mix_BalanceStatusSV = new StateVarsDegree(0x00);    
        private StateVarsSwitch MuteStatusSV = new StateVarsSwitch(0x00);


        private StateVarsDegree PanLeftRightChangedSV = new StateVarsDegree(0x00);
        private StateVarsDegree SubPanLeftRightChangedSV = new StateVarsDegree(0x00);

        /// <summary>
        /// A value of 1 makes UpdatePanSwitch target left/right pan on a non-stereo channel for
        /// routings other than Mono. Any change of value reassigns the pan encoder in UpdateIpCtrl.
        /// </summary>
        private readonly StateVarsByte PanToGroupActiveSV = new StateVarsByte(0x00);

        private StateVarsDegree PanLeftRightStatusSV = new StateVarsDegree(17);
        private StateVarsDegree SubPanLeftRightStatusSV = new StateVarsDegree(17);

        private StateVarsDegree PanRightChannelChangedSV = new StateVarsDegree(17);
        private StateVarsDegree PanRightChannelStatusSV = new StateVarsDegree(0x00);

        private StateVarsPercentage PanWidthChangedSV = new StateVarsPercentage(0x00);
        private StateVarsPercentage PanWidthStatusSV = new StateVarsPercentage(0x00);

        private StateVarsSwitch StereoBalanceChangedSwSV = new StateVarsSwitch(0x00);
        private StateVarsSwitch StereoBalanceStatusSwSV = new StateVarsSwitch(0x00);
        
        private StateVarsSwitch VCAStatusSV = new StateVarsSwitch(0x00);
        private StateVarsSwitch ChannelOpenStatusSV = new StateVarsSwitch(0x00);

        // Switches

        private StateVarsSwitch StereoSwitchSv = new StateVarsSwitch(0x00);
        /// <summary>
        /// StereoSwitchSv and PanSwitchSv hold encoder switch positions as EncoderStates values.
        /// UpdateStereoSwitch steps StereoSwitchSv itself, while UpdatePanSwitch uses PanSwitchSv
        /// exactly as decoded.
        /// </summary>
        private StateVarsSwitch PanSwitchSv = new StateVarsSwitch(0x00);

        //
        //  Dynamic Controls
        //
        private StateVarsSwitch Compressor_InOutSV = new StateVarsSwitch(0x00);
        /// <summary>
        /// Its id also serves as a WindObjMap key when updateMeters looks up the top control.
        /// </summary>
        private StateVarsGain Compressor_GainReductionSV = new StateVarsGain(0x00);
        private StateVarsSwitch Gate_InOutSV = new StateVarsSwitch(0x00);
        private StateVarsSwitch Gate_StateSV = new StateVarsSwitch(0x00);
        /// <summary>
        /// UpdateAllChannelMeters divides the hold and release times by 40 and truncates the result
        /// to get how many meter updates each gate indicator phase lasts. A time of 200 gives 5
        /// updates; anything below 40 gives 0, which still shows the phase for one update.
        /// </summary>
        private StateVarsTime Gate_HoldTimeSV = new StateVarsTime(0);
        private StateVarsTime Gate_ReleaseTimeSV = new StateVarsTime(0);
        
        private StateVarsGain TrimStatusValue = new StateVarsGain(0x00);    // Trim Controls
        private StateVarsGain TrimStatusRightValue = new StateVarsGain(0x00);

        #endregion
        #region local values
        /// <summary>
        /// Handler called when a mapped state variable changes
        /// </summary>
        /// <param name="SvID"></param>
        public delegate void CommandHandler(InputChannelCtlSvIds SvID);
        /// <summary>
        /// delegate for meters UI only in order to reduce meter data on the UI Thread
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="Value"></param>
        private delegate void UpdateUIMeterDelegate(Etype_MainSurface.BottomControls obj, ushort Value);
        /// <summary>
        /// delegate for dynmeters UI only in order to reduce meter data on the UI Thread
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="Value"></param>
        private delegate void UpdateUIDynMeterDelegate(Etype_MainSurface.TopControls obj, ushort Value);
        /// <summary>
        /// These are peak-hold values in raw meter units. updateMeters raises each one to any equal
        /// or higher reading and otherwise lowers it by one per call. They pass through
        /// Meters.getmeterLookup only on their way to the display.
        /// </summary>
        private ushort CurrentLeftPeak;                     // Current Meter Display Value Left Meter
        private ushort CurrentRightPeak;                    // Current Meter Display Value Right Meter
        private ushort CurrentLeftInsertPeak;               // Current Meter Display Value Left Meter
        private ushort CurrentRightInsertPeak;              // Current Meter Display Value Right Meter
        /// <summary>
        /// This is the backing field for MyDeviceManager. Every encoder, mapping and safe window
        /// call casts it to Etype_MainSurface.MainSurfaceDm, which throws InvalidCastException for
        /// any other DeviceManager.
        /// </summary>
        private DeviceManager m_DeviceManager;              // Reference to the  DeviceManager
        // GroupPan
        private byte GroupPanState;                         // Group Pan State for checking pan speed.
        // Noise gate handling
        private sbyte NoiseGateLevel;                       // Noise gate value used for speed control
        /// <summary>
        /// NoiseGateLevel holds the previous call's left gate reading. The hold and release flags
        /// and their counters carry the gate indicator phase from one updateMeters call to the
        /// next.
        /// </summary>
        private int NoiseGateHoldCount;                     // Counter used to control the speed of the indication led
        private int NoiseGateReleaseCount;                  // Counter used to control the speed of the indication led
        private bool NoiseGateHold = false;
        private bool NoiseGateRelease = false;
        private object windObj;
        /// <summary>
        /// SavedData holds bits 0x290 of InputStatusSV from the previous meter update; a change in
        /// those bits resets all four peak-hold values.
        /// </summary>
        private uint SavedData;
        private uint newmeter;

        /// <summary>
        /// These are the positions of the encoder switch cycle. UpdateStereoSwitch steps through
        /// LockState, UpState and DownState, and wraps any value above DownState back to LockState.
        /// </summary>
        public enum EncoderStates
        {
            LockState = 0x00,
            UpState = 0x01,
            DownState = 0x02,
        }
        #endregion
        #endregion

        #region Construction/Destruction

        /// <summary>
        /// Initializes the singleton object
        /// </summary>
        public InputChannelCtrlObj(DeviceManager dm, int index,bool IsCustom = false, int customstriplocation = 0)
            : base(dm)
        {
            MyDeviceManager = dm;
            IpObjIndex = index;
            // SvMap is filled before the loop below sets Parent, so only the state variables added
            // in addSvToMap get this object as parent. Dictionary.Add throws ArgumentException on
            // a repeated key, so each id may appear only once there.
            addSvToMap(SvMap);            
            // IsCustom and customstriplocation default to false and 0, which is what an ordinary
            // strip passes on to the encoder managers.
            IsCustomCtrl = IsCustom;
            CustomStripLoc = customstriplocation;
            
            foreach (KeyValuePair<InputChannelCtlSvIds, StateVars> keysv in SvMap)
            {
                StateVars sv = keysv.Value;
                sv.Parent = this;
            }

            // Only the stereo and pan switch ids have handlers. EntryPointMessage runs them
            // synchronously after decoding, before the UI update is queued.
            SvFunctionMap.Add(InputChannelCtlSvIds.StereoSwitch, UpdateStereoSwitch);
            SvFunctionMap.Add(InputChannelCtlSvIds.PanSwitch, UpdatePanSwitch);
            LockStateStereoFlag = false;
        }
            
        #endregion

        #region PROPERTIES
        
        public DeviceManager MyDeviceManager
        {
            get { return m_DeviceManager; }
            set { m_DeviceManager = value; }
        }

        /// <summary>
        /// used to bind the UI Objects to the state variables for updating
        /// </summary>
            public void setupGuiObjects(Etype_MainSurface.TopControls Top, Etype_MainSurface.MiddleControls Middle, Etype_MainSurface.BottomControls Bottom)
        {
            // All three controls are set in one call. updateMeters draws nothing until
            // CurrentBottomGuiObj is non-null.
            CurrentTopGuiObj = Top;
            CurrentBottomGuiObj = Bottom;
            CurrentMiddleGuiObj = Middle;
        }

        /// <summary>
        /// Since the system can have multiple objects of this type we store the index
        /// </summary>
        public int IpObjIndex
        {
            // It is passed as the channel index to every encoder assignment call and to the
            // input/output mapping lookup in the safe state branch.
            get;
            set;
        }

        #endregion

        #region helper methods

        /// <summary>
        /// Registers each state variable field under its id in the given map. The method is public,
        /// but a second call on the same map throws on the first id that is already present.
        /// </summary>
        public void addSvToMap(Dictionary<InputChannelCtlSvIds, StateVars> MapforSV)
        {
            MapforSV.Add(InputChannelCtlSvIds.InputStatus, InputStatusSV);
            MapforSV.Add(InputChannelCtlSvIds.RightInputStatus, RightInputStatusSV);
            MapforSV.Add(InputChannelCtlSvIds.DanDuganSwStatus, DanDuganSwSV);
            MapforSV.Add(InputChannelCtlSvIds.ChannelName, ChannelNameStatusSV);
            MapforSV.Add(InputChannelCtlSvIds.SafeStateStatus, SafeIndicatorSv);

            MapforSV.Add(InputChannelCtlSvIds.MicGainChanged, MicGainChangedSV);
            MapforSV.Add(InputChannelCtlSvIds.MicGainStatus, MicGainStatusSV);
            MapforSV.Add(InputChannelCtlSvIds.InputGainControlModeChanged, InputGainControlModeChanged);
            MapforSV.Add(InputChannelCtlSvIds.InputGainControlMode, InputGainControlMode);

            MapforSV.Add(InputChannelCtlSvIds.MainInputTypeLeft, MainInputTypeLeft);
            MapforSV.Add(InputChannelCtlSvIds.MainInputTypeRight, MainInputTypeRight);

            MapforSV.Add(InputChannelCtlSvIds.InputGainControlModeRightChanged, InputGainControlModeRightChanged);
            MapforSV.Add(InputChannelCtlSvIds.InputGainControlModeRight, InputGainControlModeRight);
            
            MapforSV.Add(InputChannelCtlSvIds.MicGainStereoOffsetChanged, MicGainStereoOffsetChangedSV);
            MapforSV.Add(InputChannelCtlSvIds.MicGainStereoOffsetStatus, MicGainStereoOffsetStatusSV);

            MapforSV.Add(InputChannelCtlSvIds.TrimStereoOffsetChanged, TrimStereoOffsetChangedSV);
            MapforSV.Add(InputChannelCtlSvIds.TrimStereoOffsetStatus, TrimStereoOffsetStatusSV);
                        
            MapforSV.Add(InputChannelCtlSvIds.MicGainRightChanged, MicGainRightChangedSV);
            MapforSV.Add(InputChannelCtlSvIds.MicGainRightStatus, MicGainRightStatusSV);
           
            MapforSV.Add(InputChannelCtlSvIds.DelayValue, DelayStatusSV);
            // In UpdateIpCtrl, FilterOn and DelayValue feed the input gain control rather than the
            // EQ panel.
            MapforSV.Add(InputChannelCtlSvIds.FilterOn, FilterSwStatusSV);
            
            MapforSV.Add(InputChannelCtlSvIds.FilterFrequency, FilterFrequencySwStatusSV);

            // Dynamic State Vars
            MapforSV.Add(InputChannelCtlSvIds.Gate_InOut, Gate_InOutSV);
            MapforSV.Add(InputChannelCtlSvIds.GateState, Gate_StateSV);

            MapforSV.Add(InputChannelCtlSvIds.Compressor_InOut, Compressor_InOutSV);
            MapforSV.Add(InputChannelCtlSvIds.Compressor_GainReduction, Compressor_GainReductionSV);

            MapforSV.Add(InputChannelCtlSvIds.Gate_HoldTime, Gate_HoldTimeSV);
            MapforSV.Add(InputChannelCtlSvIds.Gate_ReleaseTime, Gate_ReleaseTimeSV);

            // Trims
            MapforSV.Add(InputChannelCtlSvIds.TrimStatus, TrimStatusValue);
            MapforSV.Add(InputChannelCtlSvIds.TrimSVRightStatus, TrimStatusRightValue);

            MapforSV.Add(InputChannelCtlSvIds.Mix_Routing_Status, Mix_Routing_StatusSV);
            MapforSV.Add(InputChannelCtlSvIds.StereoSwitchChangedStatus, StereoBalanceChangedSwSV);
            MapforSV.Add(InputChannelCtlSvIds.StereoBalanceSwStatus, StereoBalanceStatusSwSV);
            
            // Mixer Stuff
            MapforSV.Add(InputChannelCtlSvIds.PanLeftRightStatus, PanLeftRightStatusSV);
            MapforSV.Add(InputChannelCtlSvIds.PanLeftRightChanged, PanLeftRightChangedSV);
            MapforSV.Add(InputChannelCtlSvIds.SubPanLeftRightStatus, SubPanLeftRightStatusSV);
            MapforSV.Add(InputChannelCtlSvIds.SubPanLeftRightChanged, SubPanLeftRightChangedSV);
            MapforSV.Add(InputChannelCtlSvIds.PanWidthStatus, PanWidthStatusSV);
            MapforSV.Add(InputChannelCtlSvIds.PanWidthChanged, PanWidthChangedSV);
            MapforSV.Add(InputChannelCtlSvIds.PanToGroupActiveStatus, PanToGroupActiveSV);
            MapforSV.Add(InputChannelCtlSvIds.VCA_Status, VCAStatusSV);
            MapforSV.Add(InputChannelCtlSvIds.Mute_Status, MuteStatusSV);
            MapforSV.Add(InputChannelCtlSvIds.ChannelOpenStatus, ChannelOpenStatusSV);
            
            MapforSV.Add(InputChannelCtlSvIds.PanRightChannelStatus, PanRightChannelStatusSV);
            MapforSV.Add(InputChannelCtlSvIds.PanRightChannelChanged, PanRightChannelChangedSV);

            MapforSV.Add(InputChannelCtlSvIds.Mix_BalanceStatus, Mix_BalanceStatusSV);
            MapforSV.Add(InputChannelCtlSvIds.Mix_BalanceChanged, Mix_BalanceChangedSV);
            
            MapforSV.Add(InputChannelCtlSvIds.EQ_BypassStatus, EQ_ByPassStatusSV);
            MapforSV.Add(InputChannelCtlSvIds.EQ_FlatStatus, EQ_FlatStatusSV);

            // Filter
            MapforSV.Add(InputChannelCtlSvIds.HPF_BypassStatus, HPF_ByPassStatusSV);
            MapforSV.Add(InputChannelCtlSvIds.HPF_FreqStatus, HPF_FreqStatusSV);

            MapforSV.Add(InputChannelCtlSvIds.LF_BypassStatus, LF_ByPassStatusSV);
            MapforSV.Add(InputChannelCtlSvIds.LF_FreqStatus, LF_FreqStatusSV);
            MapforSV.Add(InputChannelCtlSvIds.LF_GainStatus, LF_GainStatusSV);
            MapforSV.Add(InputChannelCtlSvIds.LF_QStatus, LF_QStatusSV);
            MapforSV.Add(InputChannelCtlSvIds.LF_ShelfStatus, LF_ShelfStatusSV);

            MapforSV.Add(InputChannelCtlSvIds.LMF_BypassStatus, LMF_ByPassStatusSV);
            MapforSV.Add(InputChannelCtlSvIds.LMF_FreqStatus, LMF_FreqStatusSV);
            MapforSV.Add(InputChannelCtlSvIds.LMF_GainStatus, LMF_GainStatusSV);
            MapforSV.Add(InputChannelCtlSvIds.LMF_QStatus, LMF_QStatusSV);

            MapforSV.Add(InputChannelCtlSvIds.HMF_BypassStatus, HMF_ByPassStatusSV);
            MapforSV.Add(InputChannelCtlSvIds.HMF_FreqStatus, HMF_FreqStatusSV);
            MapforSV.Add(InputChannelCtlSvIds.HMF_GainStatus, HMF_GainStatusSV);
            MapforSV.Add(InputChannelCtlSvIds.HMF_QStatus, HMF_QStatusSV);

            MapforSV.Add(InputChannelCtlSvIds.HF_BypassStatus, HF_ByPassStatusSV);
            MapforSV.Add(InputChannelCtlSvIds.HF_FreqStatus, HF_FreqStatusSV);
            MapforSV.Add(InputChannelCtlSvIds.HF_GainStatus, HF_GainStatusSV);
            MapforSV.Add(InputChannelCtlSvIds.HF_QStatus, HF_QStatusSV);
            MapforSV.Add(InputChannelCtlSvIds.HF_ShelfStatus, HF_ShelfStatusSV);
            MapforSV.Add(InputChannelCtlSvIds.LPF_BypassStatus, LPF_ByPassStatusSV);
            MapforSV.Add(InputChannelCtlSvIds.LPF_FreqStatus, LPF_FreqStatusSV);
            
            //Encoders Entrys
            MapforSV.Add(InputChannelCtlSvIds.StereoSwitch, StereoSwitchSv);
            MapforSV.Add(InputChannelCtlSvIds.PanSwitch, PanSwitchSv);

        }
        //
        //  MessageEntryPoint
        //
        public override bool DecodeMessage(Message message, StateVars sv)
        {
            // Forwards to the base class. sv is null when the message id has no SvMap entry, and
            // that null is passed on as it is.
            return base.DecodeMessage(message, sv);
        }

        private bool _lockstatestereoflag = false;
        public bool LockStateStereoFlag
        {
            get { return _lockstatestereoflag; }
            set
            {
                _lockstatestereoflag = value;
            }
        }
        /// <summary>
        /// Returns true when value has a nonzero remainder by two; the checks for 0 and 1 give the
        /// same answers as the general rule. For negative values the C# remainder is negative, so
        /// -3 gives -1 and counts as odd.
        /// </summary>
        public bool IsOdd(int value)
        {
            if (value == 1) return true;
            if (value == 0) return false;
            return ((value % 2) != 0);
        }

        public bool InputChannelStereoMode
        {
            get { return inputChannelStereoMode; }
            set { inputChannelStereoMode = value; }
        }

        /// <summary>
        /// Always returns 0. Any exception inside the try, whether from decoding, a handler or a
        /// WindObjMap entry that is not a UserControl, is caught and logged with this object's
        /// Name, so callers never see a failure.
        /// </summary>
        public override ushort EntryPointMessage(Message message)
        {                        

            try
            {
                switch (message.MessageType)
                  {
                      case Message.eMsgType.objstatevar:
                          // The id is cast to InputChannelCtlSvIds without a range check. An id
                          // missing from SvMap leaves sv null, and that null is still handed to
                          // DecodeMessage.
                          ushort SvParamID  = message.SvParamID;
                          StateVars sv;
                          SvMap.TryGetValue((InputChannelCtlSvIds)SvParamID, out sv);
                          DecodeMessage(message, sv);  // Update State SV

                          CommandHandler function;
                          SvFunctionMap.TryGetValue((InputChannelCtlSvIds)SvParamID, out function);
                        
                          // Only the stereo and pan switch ids find a handler. For them,
                          // UpdateStereoSwitch or UpdatePanSwitch runs here on the message thread,
                          // so their encoder update happens before UpdateIpCtrl is even queued.
                          if (function != null)       // If Function has been mapped 
                          {
                            function((InputChannelCtlSvIds)SvParamID);      // Call the Function to update                    
                          }

                          object windobj;
                          WindObjMap.TryGetValue((InputChannelCtlSvIds)SvParamID, out windobj);
                          // The direct cast throws InvalidCastException when the mapped object is
                          // not a UserControl, and the catch below logs it. A missing entry gives
                          // null and skips the UI step.
                          UserControl ipctrl = (UserControl)windobj;
                          int objtype = ObjType;
                              
                          if (ipctrl != null)
                          { 
                              // BeginInvoke queues UpdateIpCtrl on the control's own dispatcher
                              // and returns at once. The UI therefore reads the state variable
                              // later, possibly after further messages have changed it, and
                              // exceptions thrown there never reach this catch.
                              ipctrl.Dispatcher.BeginInvoke(new UpdateIpChControllerStatus(UpdateIpCtrl), ipctrl, objtype, (InputChannelCtlSvIds)SvParamID);
                          }
                          break;

                    // Lock messages decode and refresh the UI like plain state variable messages
                    // but skip SvFunctionMap. A lock on the stereo or pan switch therefore does
                    // not move any encoder assignment.
                    case Message.eMsgType.objstatevarlock:
                      ushort SvParamIDout = message.SvParamID;
                      StateVars svlock;
                      SvMap.TryGetValue((InputChannelCtlSvIds)SvParamIDout, out svlock);
                      DecodeMessage(message, svlock);  // Update State SV
                      
                      object windobjlock;
                      WindObjMap.TryGetValue((InputChannelCtlSvIds)SvParamIDout, out windobjlock);
                      UserControl ipctrllock = (UserControl)windobjlock;
                      int objtype2 = ObjType;

                      if (ipctrllock != null)
                      {
                          ipctrllock.Dispatcher.BeginInvoke(new UpdateIpChControllerStatus(UpdateIpCtrl), ipctrllock, objtype2, (InputChannelCtlSvIds)SvParamIDout);
                      }
                      break;
                    // Connect and disconnect messages stop here instead of reaching
                    // base.EntryPointMessage; EntryPointMessageCustom forwards them through its
                    // default case.
                    case Message.eMsgType.connect:
                      break;
                      
                    case Message.eMsgType.disconnect:
                      break;

                    default:
                      base.EntryPointMessage(message);
                      break;
                  }
            }
            catch (Exception ex)
            {
                // Every failure in the try logs this same text, whatever its cause, followed by
                // the exception itself.
                Logger.Write(string.Format("Can't find SV in this InputChannelCtrl object {0}", Name), ClassSettings.Default.ProcessName);
                Logger.Write(ex, ClassSettings.Default.ProcessName);
            }
            return 0;
        }

        //  ENTRY POINT
        /// <summary>
        /// Entry Point for Messages coming from the DEvice Manager
        /// </summary>
        /// <param name="Message">Message to be handled</param>
        /// <returns>an error code</returns>
        public ushort EntryPointMessageCustom(Message message)
        {
            try
            {
                switch (message.MessageType)
                {
                    case Message.eMsgType.objstatevar:
                        ushort SvParamID = message.SvParamID;
                        StateVars sv;
                        SvMap.TryGetValue((InputChannelCtlSvIds)SvParamID, out sv);
                        DecodeMessage(message, sv);  // Update State SV

                        CommandHandler function;
                        SvFunctionMap.TryGetValue((InputChannelCtlSvIds)SvParamID, out function);

                        if (function != null)       // If Function has been mapped 
                        {
                            function((InputChannelCtlSvIds)SvParamID);      // Call the Function to update                    
                        }

                        object windobj;
                        WindObjMap.TryGetValue((InputChannelCtlSvIds)SvParamID, out windobj);
                        UserControl ipctrl = (UserControl)windobj;
                        int objtype = ObjType;

                        if (ipctrl != null)
                        {

                            ipctrl.Dispatcher.BeginInvoke(new UpdateIpChControllerStatus(UpdateIpCtrl), ipctrl, objtype, (InputChannelCtlSvIds)SvParamID);
                        }
                        break;

                    case Message.eMsgType.objstatevarlock:
                        ushort SvParamIDout = message.SvParamID;
                        StateVars svlock;
                        SvMap.TryGetValue((InputChannelCtlSvIds)SvParamIDout, out svlock);
                        DecodeMessage(message, svlock);  // Update State SV

                        object windobjlock;
                        WindObjMap.TryGetValue((InputChannelCtlSvIds)SvParamIDout, out windobjlock);
                        UserControl ipctrllock = (UserControl)windobjlock;
                        int objtype2 = ObjType;

                        if (ipctrllock != null)
                        {
                            ipctrllock.Dispatcher.BeginInvoke(new UpdateIpChControllerStatus(UpdateIpCtrl), ipctrllock, objtype2, (InputChannelCtlSvIds)SvParamIDout);
                        }
                        break;

                    default:
                        base.EntryPointMessage(message);
                        break;
                }
            }
            catch (Exception ex)
            {
                // The log text is the same as in EntryPointMessage, so the log line alone does not
                // tell the two entry points apart.
                Logger.Write(string.Format("Can't find SV in this InputChannelCtrl object {0}", Name), ClassSettings.Default.ProcessName);
                Logger.Write(ex, ClassSettings.Default.ProcessName);
            }
            return 0;
        }

        #endregion
              
        #region update methods  
        /// <summary>
        /// state var fuctions are used to update the ui components
        /// </summary>
        /// <param name="SvNumber"></param>
        /// <returns></returns>
        public override StateVars getSV(ushort SvNumber)
        {
            // Returns null for an id missing from SvMap after writing a log line that omits the
            // id, so callers must check for null.
            StateVars sv;
            SvMap.TryGetValue((InputChannelCtlSvIds)SvNumber, out sv);

            if( sv == null)
            {
                Logger.Write("Can't find SV ", ClassSettings.Default.ProcessName);            
            }

            return sv;
        }
       
        //
        //  State Var Functions
        //

            #region Encoders
        /// <summary>
        /// updating the encoders
        /// </summary>
        /// <param name="SwID"></param>
        public void UpdateStereoSwitch(InputChannelCtlSvIds SwID)
        {
            // Does nothing outside stereo mode, which UpdateIpCtrl sets from the InputStatus
            // channel mode; the id argument is not consulted.
            if (!InputChannelStereoMode)
                return;
            object r;
            // The right mic gain control receives the active bar index. A missing entry leaves
            // tctrl null and skips the bar update, while the encoder assignment still goes ahead.
            WindObjMap.TryGetValue(InputChannelCtlSvIds.MicGainRightStatus, out r);
            UserControl tctrl = (UserControl)r;
            // Jump becomes false only when the target is GhostTrimGainId or GhostTrimGainRightId.
            // Every other target, including the trim offset and the unassigned id, keeps it true.
            ushort SvNumer = GhostMicGainStereoOffsetId;
            bool Jump = true;

            #region new jump code
            // The position advances by one when exactly one side is in stereo gain mode and the
            // left side is not None. A left side of None forces LockState; otherwise the position
            // stays. For example, left Stereo and right mono at DownState gives 3, which wraps to
            // LockState below.
            if (GainModeLeft == (byte)Gain_Mode.Stereo)   //Left Stereo
            {
                if (GainModeRight != (byte)Gain_Mode.Stereo)   //Right not Stereo
                {
                    StereoSwitchSv.Data++;
                }
            }
            else     //Left Gain is Mono
            {
                if (GainModeLeft == (byte)Gain_Mode.None)
                {
                    StereoSwitchSv.Data = 0x00;
                }
                else    //Left Mono with Mic Gain
                {
                    if (GainModeRight == (byte)Gain_Mode.Stereo)   //Right Stereo
                    {
                        StereoSwitchSv.Data++;
                    }
                }
            } 
          
            

            // Data is a byte, so after this wrap it holds only LockState, UpState or DownState,
            // and the switch below always takes one branch.
            if (StereoSwitchSv.Data > (byte)EncoderStates.DownState)
            {
                StereoSwitchSv.Data = 0x00;
            }

            switch ((EncoderStates)StereoSwitchSv.Data)
            {
                // UpState targets the left side: mic gain if the left is Stereo, otherwise left
                // trim with Jump cleared. Bar index 1 goes to the UI.
                case EncoderStates.UpState:
                    if (tctrl != null)
                    {
                        tctrl.Dispatcher.BeginInvoke(new UpdateIpChActiveBarIndex(UpdateIpChannelActiveBarIndex), tctrl, 1, InputChannelCtlSvIds.MicGainRightStatus);
                    }

                    if (GainModeLeft == (int)Gain_Mode.Stereo)
                    {
                        SvNumer = GhostMicGainId;
                    }
                    else
                    {
                        SvNumer = GhostTrimGainId;
                        Jump = false;
                    }
                    break;

                // DownState mirrors UpState for the right side and shows bar index 2.
                case EncoderStates.DownState:
                     if (tctrl != null)
                    {
                        tctrl.Dispatcher.BeginInvoke(new UpdateIpChActiveBarIndex(UpdateIpChannelActiveBarIndex), tctrl, 2, InputChannelCtlSvIds.MicGainRightStatus);
                    }

                     if (GainModeRight == (int)Gain_Mode.Stereo)
                     {
                         SvNumer = GhostMicGainRightId;
                     }
                     else
                     {
                         SvNumer = GhostTrimGainRightId;
                         Jump = false;
                     }
                     break;

                // LockState targets the stereo offset when both sides have a mode: the mic offset
                // if the left is Stereo, otherwise the trim offset. If only one side has a mode it
                // targets that side, and GhostUnassignedId if neither does. Bar index 3 is shown
                // in each LockState case.
                case EncoderStates.LockState:
                    if (GainModeLeft != (int)Gain_Mode.None)
                    {
                        if (GainModeRight != (int)Gain_Mode.None)
                        {
                            if (GainModeLeft == (int)Gain_Mode.Stereo)
                            {
                                SvNumer = GhostMicGainStereoOffsetId;
                            }
                            else
                            {
                                SvNumer = GhostTrimGainStereoOffsetId;
                            }
                        }
                        else  //Left side is assigned to either mic or trim gain
                        {
                            if (GainModeLeft == (int)Gain_Mode.Stereo)
                            {
                                SvNumer = GhostMicGainId;
                            }
                            else
                            {
                                SvNumer = GhostTrimGainId;
                                Jump = false;
                            }
                        }
                    }
                    else  // Right side is being acted upon
                    {
                        if (GainModeRight != (int)Gain_Mode.None)
                        {
                            if (GainModeRight == (int)Gain_Mode.Stereo)
                            {
                                SvNumer = GhostMicGainRightId;
                            }
                            else
                            {
                                SvNumer = GhostTrimGainRightId;
                                Jump = false;
                            }
                        }
                        else
                        {
                            SvNumer = GhostUnassignedId;
                        }
                    }
                    if (tctrl != null)
                    {
                        tctrl.Dispatcher.BeginInvoke(new UpdateIpChActiveBarIndex(UpdateIpChannelActiveBarIndex), tctrl, 3, InputChannelCtlSvIds.MicGainRightStatus);
                    }
                    break;
            }
            
            // FromEncoder makes this a one-shot skip. A caller that sets it false before the
            // switch message arrives suppresses exactly one push to the mic gain encoders, after
            // which pushes resume.
            if (FromEncoder)
            {
                ((Etype_MainSurface.MainSurfaceDm)MyDeviceManager).MicGainEncoders.UpdateAssignmentSetMicGainSwitch((int)IpObjIndex, SvNumer, Jump, IsCustomCtrl, CustomStripLoc);
            }
            else
            {
                FromEncoder = true;
            }
            #endregion
        }

        public void UpdatePanSwitch(InputChannelCtlSvIds SwID)
        {
            // Starts from GhostUnassignedId with PanControl, so any routing or switch position not
            // matched below assigns nothing. Only UpState on a non-stereo channel with Mono
            // routing changes the state to WidthControl.
            ushort newidvalue = GhostUnassignedId;
            EncoderCtrlObj.PanSwitchStates newsvstate = EncoderCtrlObj.PanSwitchStates.PanControl;
            if (InputChannelStereoMode)
            {
                // Stereo channels with DualMono or Stereo routing pick the target from PanSwitchSv
                // as decoded, without stepping it, and also set the bottom control's left/right
                // display. A value beyond DownState keeps the unassigned target.
                if(Mix_Routing_StatusSV.Data == (int)Enums.PanSwitch.DualMono || Mix_Routing_StatusSV.Data == (int)Enums.PanSwitch.Stereo)

                {
                    switch ((EncoderStates)PanSwitchSv.Data)
                    {
                        case EncoderStates.LockState:
                            newidvalue = GhostStereoPanLockId;

                            // Dispatcher.Invoke blocks this thread until the UI thread has run the
                            // display change. It throws NullReferenceException if
                            // CurrentBottomGuiObj was never set; when called from
                            // EntryPointMessage, that exception lands in its catch and the encoder
                            // push below is skipped.
                            CurrentBottomGuiObj.Dispatcher.Invoke(new Action(() => { CurrentBottomGuiObj.Setup_LR_LR_Display(0x02); }));

                            break;

                        case EncoderStates.UpState:
                            newidvalue = GhostPanLeftRightId;

                            CurrentBottomGuiObj.Dispatcher.Invoke(new Action(() => { CurrentBottomGuiObj.Setup_LR_LR_Display(0x00); }));

                            break;

                        case EncoderStates.DownState:

                            newidvalue = GhostSubPanLeftRightId;
                            CurrentBottomGuiObj.Dispatcher.Invoke(new Action(() => { CurrentBottomGuiObj.Setup_LR_LR_Display(0x01); }));
                            break;
                    }

                }
                else if (Mix_Routing_StatusSV.Data == (int)Enums.PanSwitch.Mono || Mix_Routing_StatusSV.Data == (int)Enums.PanSwitch.TalkBack || Mix_Routing_StatusSV.Data == (int)Enums.PanSwitch.MidSide)
                {
                    // The other stereo routings use the balance control whatever the switch
                    // position; routings outside both lists leave the target unassigned.
                    newidvalue = GhostMixBalanceId;
                }
            }
            else
            {
                // Non-stereo channels use the switch only with Mono routing. LockState targets the
                // pan and UpState the width; DownState and any other value keep the target
                // unassigned.
                if (Mix_Routing_StatusSV.Data == (int)Enums.PanSwitch.Mono)
                {

                    switch ((EncoderStates)PanSwitchSv.Data)
                    {
                        case EncoderStates.LockState:
                            newidvalue = GhostPanLeftRightId;
                            break;

                        case EncoderStates.UpState:
                            newidvalue = GhostPanWidthId;
                            newsvstate = EncoderCtrlObj.PanSwitchStates.WidthControl;
                            break;
                    }

                }
                else if (Mix_Routing_StatusSV.Data == (int)Enums.PanSwitch.TalkBack || Mix_Routing_StatusSV.Data == (int)Enums.PanSwitch.MidSide || PanToGroupActiveSV.Data == 1)
                {
                    newidvalue = GhostPanLeftRightId;
                }
            }
            
            // This is the same one-shot gate as FromEncoder: while false, one push to the pan
            // encoders is skipped and the flag is rearmed.
            if (FromPanEncoder)
            {
                ((Etype_MainSurface.MainSurfaceDm)MyDeviceManager).PanEncoders.UpdateAssignmentSetPan((int)IpObjIndex, newidvalue, false, newsvstate, IsCustomCtrl, CustomStripLoc);
            }
            else
            {
                FromPanEncoder = true;
            }
        }
            #endregion

        #region Pass to Server

        /// <summary>
        /// passing state change to server is not used in this hardware version
        /// </summary>
        /// <param name="DataBlock"></param>
        /// <param name="locHardwareID"></param>
        public override void HardwareEvent(byte[] DataBlock, BaseObject.HardwareEventIds locHardwareID)
        {
      
        }
        #endregion


            #region Meters

        //  UpdateMeter
        /// <summary>
        /// updating the left and right meters on the bottom of the strip
        /// time and resolution adjustments may be needed at a later date
        /// </summary>
        /// <param name="LeftMeter"></param>
        /// <param name="RightMeter"></param>
        /// <param name="LeftCompMeter"></param>
        /// <param name="RightCompMeter"></param>
        /// <param name="LeftGateMeter"></param>
        /// <param name="RightGateMeter"></param>
        /// <param name="isStereo"></param>
        public void updateMeters(ushort LeftMeter, ushort RightMeter, ushort LeftCompMeter, ushort RightCompMeter, ushort LeftGateMeter, ushort RightGateMeter, ushort LeftInsertMeter, ushort RightInsertMeter, bool isStereo)
        {
            // Basic Peak Hold Code
            // Main Meter
            if (LeftMeter >= CurrentLeftPeak)
            {
                // Peak hold works like this: an equal or higher reading replaces the held value,
                // and a lower one lowers it by one per call. For example, a held 100 with readings
                // of 90 gives 99, then 98, until a reading catches up.
                CurrentLeftPeak = LeftMeter;
            }
            else if (CurrentLeftPeak != 0x00)
            {
                // The nonzero check keeps the ushort from wrapping round to 65535.
                CurrentLeftPeak--;
            }

            // Insert Meter
            if (LeftInsertMeter >= CurrentLeftInsertPeak)
            {
                CurrentLeftInsertPeak = LeftInsertMeter;
            }
            else if (CurrentLeftInsertPeak != 0x00)
            {
                CurrentLeftInsertPeak--;
            }

            // Insert Meter
            if (RightInsertMeter >= CurrentRightInsertPeak)
            {
                CurrentRightInsertPeak = RightInsertMeter;
            }
            else if (CurrentRightInsertPeak != 0x00)
            {
                CurrentRightInsertPeak--;
            }

            // Main Meter
            if (RightMeter >= CurrentRightPeak)
            {
                CurrentRightPeak = RightMeter;
            }
            else if (CurrentRightPeak != 0x00)
            {
                CurrentRightPeak--;
            }

            // Until the bottom control is known, each call tries to fetch the controls from
            // WindObjMap and draws nothing. The top control becomes whatever is mapped under
            // GateState, or null if nothing is, because that lookup overwrites the
            // Compressor_GainReduction result. A missing bottom entry leaves it null so the next
            // call tries again, while an entry of the wrong type makes the cast throw out of this
            // method.
            if (CurrentBottomGuiObj == null)
            {
                WindObjMap.TryGetValue(InputChannelCtlSvIds.LeftRightControlStatus, out windObj);
                CurrentBottomGuiObj = (Etype_MainSurface.BottomControls)windObj;
                WindObjMap.TryGetValue(InputChannelCtlSvIds.Compressor_GainReduction, out windObj);
                CurrentTopGuiObj = (Etype_MainSurface.TopControls)windObj;
                WindObjMap.TryGetValue(InputChannelCtlSvIds.GateState, out windObj);
                CurrentTopGuiObj = (Etype_MainSurface.TopControls)windObj;
            }
            else
            {
                // The mask 0x290 keeps bits 0x200, 0x80 and 0x10, the same three bits that choose
                // insert over main metering in UpdateAllChannelMeters. Only the left InputStatusSV
                // is watched, so a change of those bits on the right side does not reset the
                // peaks.
                newmeter = InputStatusSV.Data & 0x290;
                if (SavedData != newmeter)
                {
                    // When those bits change, all four peaks jump to 206 if none of the bits is
                    // set, or to 211 if any is set. The display then restarts from that level and
                    // decays by one per call.
                    if (((InputStatusSV.Data & 0x10) != 0x10) && ((InputStatusSV.Data & 0x200) != 0x200) && ((InputStatusSV.Data & 0x80) != 0x80))
                    {
                        CurrentLeftInsertPeak = 206;
                        CurrentRightInsertPeak = 206;
                        CurrentLeftPeak = 206;
                        CurrentRightPeak = 206;
                    }
                    else
                    {
                        CurrentLeftInsertPeak = 211;
                        CurrentRightInsertPeak = 211;
                        CurrentLeftPeak = 211;
                        CurrentRightPeak = 211;
                    }
                }
                SavedData = newmeter;
                // The peaks pass through Meters.getmeterLookup, while the compressor and gate
                // readings are passed on unconverted. The same top control is passed for both the
                // compressor and the gate parameters.
                UpdateAllChannelMeters((Etype_MainSurface.BottomControls)CurrentBottomGuiObj, (Etype_MainSurface.TopControls)CurrentTopGuiObj, (Etype_MainSurface.TopControls)CurrentTopGuiObj, Galritra.Meters.getmeterLookup(CurrentLeftPeak), Galritra.Meters.getmeterLookup(CurrentRightPeak), Galritra.Meters.getmeterLookup(CurrentLeftInsertPeak), Galritra.Meters.getmeterLookup(CurrentRightInsertPeak), LeftCompMeter, RightCompMeter, LeftGateMeter, RightGateMeter, isStereo);
            }
        
        }

        #region Meter UPdated UI
        // The two meter delegates for UI updating are only used by the meters, but they need to be provided with each
        // Chnnels UI, so it is done here to reduce the meterdelta times.

        // Main Left Right Meter Update
        private void UpdateLeftMeterUI(Etype_MainSurface.BottomControls obj, ushort Value)
        {
            // These helpers run on the UI thread through BeginInvoke; each value was already
            // compared with the last one written before it was queued.
            obj.LeftRightCtrl.LMeterValue = Value;
        }

        private void UpdateRightMeterUI(Etype_MainSurface.BottomControls obj, ushort Value)
        {
            obj.LeftRightCtrl.RMeterValue = Value;
        }

        // Dynamics Meter Update

        private void UpdateCompMeterUI(Etype_MainSurface.TopControls obj, ushort Value)
        {
            // These queued helpers update the compressor and gate displays when the meter thread
            // has no access to the top control's dispatcher.
            obj.TopControls_DynamicsControl.Compressor_GainReduction_Value = Value;
        }

        private void UpdateGateMeterUI(Etype_MainSurface.TopControls obj, ushort Value)
        {
            obj.TopControls_DynamicsControl.Gate_GateState_Value = Value;
        }

        #endregion

        // Handle the meter updating for this channel 
        // needed to do all of any one single uicontrol as a single invoke to the uithread for  nice fast updating

        private delegate void UpdateAllChannelMetersStatus(UserControl M, UserControl C, UserControl G, ushort LeftMeter, ushort RightMeter, ushort LeftInsertMeter, ushort RightInsertMeter, ushort LeftCompMeter, ushort RightCompMeter, ushort LeftGateMeter, ushort RightGateMeter, bool isStereo);

        /// <summary>
        /// These are the last values written to each meter source. They start at 255, so the first
        /// value other than 255 is always written. Main and insert keep separate values, so a
        /// change of source compares against that source's own last write.
        /// </summary>
        public ushort oldLeftMain = 255;
        public ushort oldLeftInsert = 255;
        public ushort oldRightMain = 255;
        public ushort oldRightInsert = 255;

        private void UpdateAllChannelMeters(UserControl M, UserControl C, UserControl G, ushort LeftMeter, ushort RightMeter, ushort LeftInsertMeter, ushort RightInsertMeter, ushort LeftCompMeter, ushort RightCompMeter, ushort LeftGateMeter, ushort RightGateMeter, bool isStereo)
        {
            // If any of bits 0x10, 0x200 or 0x80 is set in InputStatusSV, the left meter shows the
            // insert reading, otherwise the main one. The right meter makes the same choice from
            // RightInputStatusSV, and only when isStereo is true.
            if (((InputStatusSV.Data & 0x10) == 0x10) || ((InputStatusSV.Data & 0x200) == 0x200) || ((InputStatusSV.Data & 0x80) == 0x80))
            {
                if (oldLeftInsert != LeftInsertMeter)
                {
                    oldLeftInsert = LeftInsertMeter;
                    // CheckAccess lets the meter thread write directly when it already owns the
                    // dispatcher. Otherwise the write is queued with BeginInvoke at Normal
                    // priority and the method does not wait for it.
                    if (((Etype_MainSurface.BottomControls)M).LeftRightCtrl.Dispatcher.CheckAccess())
                    {
                        ((Etype_MainSurface.BottomControls)M).LeftRightCtrl.LMeterValue = LeftInsertMeter;
                    }
                    else
                    {
                        ((Etype_MainSurface.BottomControls)M).LeftRightCtrl.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new UpdateUIMeterDelegate(UpdateLeftMeterUI), (Etype_MainSurface.BottomControls)M, LeftInsertMeter);
                    }
                }
            }
            else
            {
                if (oldLeftMain != LeftMeter)
                {
                    oldLeftMain = LeftMeter;
                    if (((Etype_MainSurface.BottomControls)M).LeftRightCtrl.Dispatcher.CheckAccess())
                    {
                        ((Etype_MainSurface.BottomControls)M).LeftRightCtrl.LMeterValue = LeftMeter;
                    }
                    else
                    {
                        ((Etype_MainSurface.BottomControls)M).LeftRightCtrl.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new UpdateUIMeterDelegate(UpdateLeftMeterUI), (Etype_MainSurface.BottomControls)M, LeftMeter);
                    }
                }
            }

            // When isStereo is false, the right meter is not written and keeps whatever value it
            // last showed.
            if (isStereo)
            {
                if (((RightInputStatusSV.Data & 0x10) == 0x10) || ((RightInputStatusSV.Data & 0x200) == 0x200) || ((RightInputStatusSV.Data & 0x80) == 0x80))
                {
                    if (oldRightInsert != RightInsertMeter)
                    {
                        oldRightInsert = RightInsertMeter;
                        if (((Etype_MainSurface.BottomControls)M).LeftRightCtrl.Dispatcher.CheckAccess())
                        {
                            ((Etype_MainSurface.BottomControls)M).LeftRightCtrl.RMeterValue = RightInsertMeter;
                        }
                        else
                        {
                            ((Etype_MainSurface.BottomControls)M).LeftRightCtrl.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new UpdateUIMeterDelegate(UpdateRightMeterUI), (Etype_MainSurface.BottomControls)M, RightInsertMeter);
                        }
                    }
                }
                else
                {
                    if (oldRightMain != RightMeter)
                    {
                        oldRightMain = RightMeter;
                        if (((Etype_MainSurface.BottomControls)M).LeftRightCtrl.Dispatcher.CheckAccess())
                        {
                            ((Etype_MainSurface.BottomControls)M).LeftRightCtrl.RMeterValue = RightMeter;
                        }
                        else
                        {
                            ((Etype_MainSurface.BottomControls)M).LeftRightCtrl.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new UpdateUIMeterDelegate(UpdateRightMeterUI), (Etype_MainSurface.BottomControls)M, RightMeter);
                        }
                    }
                }
            }

            // With the compressor in, the display gets the larger of the two readings when both
            // are at most 90, and 0 when either one is above 90. For example, 30 and 45 give 45,
            // while 95 and 10 give 0. With the compressor out, nothing is written and the display
            // keeps its last value.
            ushort CompMeterResult = 0;
            if (Compressor_InOutSV.Data == 1)
            {
                if ((RightCompMeter <= 90) && (LeftCompMeter <= 90))
                {
                    if (RightCompMeter > LeftCompMeter)
                    {
                        CompMeterResult = RightCompMeter;
                    }
                    else
                    {
                        CompMeterResult = LeftCompMeter;
                    }
                }

                if (CompMeterResult <= (90))
                {
                    if (((Etype_MainSurface.TopControls)C).topctrl.Dispatcher.CheckAccess())
                    {
                        ((Etype_MainSurface.TopControls)C).topctrl.TopControls_DynamicsControl.Compressor_GainReduction_Value = CompMeterResult;
                    }
                    else
                    {
                        ((Etype_MainSurface.TopControls)C).topctrl.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new UpdateUIDynMeterDelegate(UpdateCompMeterUI), (Etype_MainSurface.TopControls)C, CompMeterResult);
                    }
                }
            }

            byte mydata = 0x00;
            // These are the hold and release lengths counted in meter updates: a hold time of 200
            // gives 5, and 30 gives 0.
            int holdCount = (int)(Gate_HoldTimeSV.Data / 40.0f);
            int releaseCount = (int)(Gate_ReleaseTimeSV.Data / 40.0f);
            // The low byte of the left gate reading is taken as signed, so 0xFF gives -1 and 200
            // gives -56. Only the left reading drives the gate indicator.
            sbyte leftgate = (sbyte)LeftGateMeter;

            // mydata collects the indicator bits: 0x04 with 0x02 while holding, 0x08 with 0x02
            // while releasing, 0x01 alone when idle after a negative reading, and 0x02 when idle
            // after a non-negative one. Nothing is written while the gate is out.
            if (Gate_InOutSV.Data == 1)
            {
                if (NoiseGateHold)
                {
                    // When the hold count runs out, the release starts in the same call, so the
                    // release block below also runs now. With a release count of 3, this call
                    // shows 0x0E and leaves 2.
                    if (--NoiseGateHoldCount <= 0)
                    {
                        NoiseGateHold = false;
                        NoiseGateRelease = true;
                        NoiseGateReleaseCount = releaseCount;
                    }
                    mydata |= 0x04;
                    mydata |= 0x02;
                }
                else
                {
                    mydata &= 0xfb;
                }

                if (NoiseGateRelease)
                {
                    if (--NoiseGateReleaseCount <= 0)
                    {
                        NoiseGateRelease = false;
                    }
                    mydata |= 0x08;
                    mydata |= 0x02;
                }
                else
                {
                    mydata &= 0xf7;
                }

                // Only when neither phase is active does the previous reading decide the idle
                // bits. A negative current reading after a non-negative one starts a release
                // straight away and adds 0x08.
                if (!NoiseGateHold && !NoiseGateRelease)
                {
                    if (NoiseGateLevel < 0)
                    {
                        mydata &= 0xfc;
                        mydata |= 0x01;
                    }
                    else
                    {
                        mydata &= 0xfc;
                        mydata |= 0x02;

                        if (leftgate < 0)
                        {
                            NoiseGateRelease = true;
                            NoiseGateReleaseCount = releaseCount;
                            mydata |= 0x08;
                        }
                    }
                }

                // A negative previous reading followed by a non-negative one starts a hold and
                // cancels any release; its bits appear from the next call on. Example with a hold
                // count of 2, previous -5 and current 3, as long as readings stay non-negative:
                // this call shows 0x01, the next shows 0x06, and the one after shows 0x0E as the
                // hold gives way to the release.
                if ((NoiseGateLevel < 0) && (leftgate >= 0))   //Exiting Gate Hold Loop
                {
                    NoiseGateHold = true;
                    NoiseGateRelease = false;
                    NoiseGateHoldCount = holdCount;
                }

                // Two zero readings in a row end a release early.
                if (((leftgate == 0x00) && (NoiseGateLevel == 0x00)) && (NoiseGateRelease == true))   //Not in the Gate
                {
                    NoiseGateRelease = false;
                }
                // Saved as the previous reading for the next call's comparisons.
                NoiseGateLevel = leftgate;

                if (((Etype_MainSurface.TopControls)C).topctrl.Dispatcher.CheckAccess())
                {
                    ((Etype_MainSurface.TopControls)C).topctrl.TopControls_DynamicsControl.Gate_GateState_Value = mydata;
                }
                else
                {
                    ((Etype_MainSurface.TopControls)C).topctrl.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new UpdateUIDynMeterDelegate(UpdateGateMeterUI), (Etype_MainSurface.TopControls)C, mydata);
                }
            }
        }

        #endregion
                                
        //  UpdateIpStatus
        // channel active bar for stereo gain control needs to be handled away from the ui encoders because things are asynchronous due to encoder and daw presets.
        private delegate void UpdateIpChActiveBarIndex(UserControl r, int activebarindex, InputChannelCtlSvIds SvID);
        
        /// <summary>
        /// Runs on the UI thread. Both accepted ids set the same ActiveBar_Value on the input gain
        /// control, any other id is ignored, and the cast requires r to be TopControls.
        /// </summary>
        private void UpdateIpChannelActiveBarIndex(UserControl r, int activebarindex, InputChannelCtlSvIds SvID)
        {
            switch (SvID)
            {
                case InputChannelCtlSvIds.MicGainStatus:
                    ((Etype_MainSurface.TopControls)r).TopControls_InputGainControl.ActiveBar_Value = activebarindex;
                    break;

                case InputChannelCtlSvIds.MicGainRightStatus:
                    ((Etype_MainSurface.TopControls)r).TopControls_InputGainControl.ActiveBar_Value = activebarindex;
                    break;
                    
            }
        }

        private delegate void UpdateIpChControllerStatus(UserControl r, int objtype, InputChannelCtlSvIds SvID);

        /// <summary>
        /// Runs on the UI thread through BeginInvoke and reads the state variable fields as they
        /// are at that moment. r is cast to BottomControls or TopControls depending on the id, so a
        /// WindObjMap entry of the other type throws InvalidCastException on the dispatcher, not
        /// inside EntryPointMessage.
        /// </summary>
        private void UpdateIpCtrl(UserControl r, int objtype, InputChannelCtlSvIds SvID)
        {
            switch (SvID)
            {
                    //general
                case InputChannelCtlSvIds.ChannelName:
                    ((Etype_MainSurface.BottomControls)r).StripeChannelName.TextValue_Value = ChannelNameStatusSV.Data;

                    // The name strip colours come from resources chosen by channel mode, and
                    // FindResource throws if a resource name is missing. A mode outside the four
                    // listed keeps the previous colours and stereo flag.
                    if (((Etype_MainSurface.BottomControls)r).ChannelMode == (int)Enums.ControllerChannelMode.Mono)               //In Mono Mode
                    {
                        ((Etype_MainSurface.BottomControls)r).StripeChannelName.Background = (SolidColorBrush)((Etype_MainSurface.BottomControls)r).FindResource("MonoChannelColorResource");
                        ((Etype_MainSurface.BottomControls)r).StripeChannelName.Foreground = (SolidColorBrush)((Etype_MainSurface.BottomControls)r).FindResource("MonoChannelColorResourceFG");
                        ((Etype_MainSurface.BottomControls)r).LeftRightCtrl.StereoChannelModeValue = false;
                    }
                    else if (((Etype_MainSurface.BottomControls)r).ChannelMode == (int)Enums.ControllerChannelMode.Linked)
                    {
                        ((Etype_MainSurface.BottomControls)r).StripeChannelName.Background = (SolidColorBrush)((Etype_MainSurface.BottomControls)r).FindResource("LinkedChannelColorResource");
                        ((Etype_MainSurface.BottomControls)r).StripeChannelName.Foreground = Brushes.Black;
                        ((Etype_MainSurface.BottomControls)r).LeftRightCtrl.StereoChannelModeValue = false;
                    }
                    else if (((Etype_MainSurface.BottomControls)r).ChannelMode == (int)Enums.ControllerChannelMode.Stereo)
                    {
                        ((Etype_MainSurface.BottomControls)r).StripeChannelName.Background = (SolidColorBrush)((Etype_MainSurface.BottomControls)r).FindResource("StereoChannelColorResource");
                        ((Etype_MainSurface.BottomControls)r).StripeChannelName.Foreground = (SolidColorBrush)((Etype_MainSurface.BottomControls)r).FindResource("StereoChannelColorResourceFG");
                        ((Etype_MainSurface.BottomControls)r).LeftRightCtrl.StereoChannelModeValue = true;
                    }
                    else if (((Etype_MainSurface.BottomControls)r).ChannelMode == (int)Enums.ControllerChannelMode.TalkBack)      //TalkBack
                    {
                        ((Etype_MainSurface.BottomControls)r).StripeChannelName.Background = (SolidColorBrush)((Etype_MainSurface.BottomControls)r).FindResource("TalkBackChannelColorResource");
                        ((Etype_MainSurface.BottomControls)r).StripeChannelName.Foreground = (SolidColorBrush)((Etype_MainSurface.BottomControls)r).FindResource("TalkBackChannelColorResourceFG");
                        ((Etype_MainSurface.BottomControls)r).LeftRightCtrl.StereoChannelModeValue = false;
                    }
                    break;
                    
                //  EQ Filter Object Page
                case InputChannelCtlSvIds.EQ_BypassStatus:
                    ((Etype_MainSurface.TopControls)r).TopControls_FGQControl.GENERALByPassValue = (int)EQ_ByPassStatusSV.Data;
                    break;

                // Bypass and shelf values are cast to int for the control, while frequency, gain
                // and Q values are passed on in their own types.
                case InputChannelCtlSvIds.HPF_FreqStatus:
                    ((Etype_MainSurface.TopControls)r).TopControls_FGQControl.FrequencyValueHP = HPF_FreqStatusSV.Data;
                    break;
                case InputChannelCtlSvIds.HPF_BypassStatus:
                    ((Etype_MainSurface.TopControls)r).TopControls_FGQControl.HPByPassValue = (int)HPF_ByPassStatusSV.Data;
                    break;

                case InputChannelCtlSvIds.LPF_FreqStatus:
                    ((Etype_MainSurface.TopControls)r).TopControls_FGQControl.FrequencyValueLP = LPF_FreqStatusSV.Data;
                    break;
                case InputChannelCtlSvIds.LPF_BypassStatus:
                    ((Etype_MainSurface.TopControls)r).TopControls_FGQControl.LPByPassValue = (int)LPF_ByPassStatusSV.Data;
                    break;



                case InputChannelCtlSvIds.LF_BypassStatus:
                    ((Etype_MainSurface.TopControls)r).TopControls_FGQControl.Filter0ByPassValue = (int)LF_ByPassStatusSV.Data;
                    break;
                case InputChannelCtlSvIds.LF_FreqStatus:
                    ((Etype_MainSurface.TopControls)r).TopControls_FGQControl.FrequencyValue0 = LF_FreqStatusSV.Data;
                    break;
                case InputChannelCtlSvIds.LF_GainStatus:
                    ((Etype_MainSurface.TopControls)r).TopControls_FGQControl.GainValue0 = LF_GainStatusSV.Data;
                    break;
                case InputChannelCtlSvIds.LF_QStatus:
                    ((Etype_MainSurface.TopControls)r).TopControls_FGQControl.QValue0 = LF_QStatusSV.Data;
                    break;
                case InputChannelCtlSvIds.LF_ShelfStatus:
                    ((Etype_MainSurface.TopControls)r).TopControls_FGQControl.LowBandShelfValue = (int)LF_ShelfStatusSV.Data;
                    break;
               
                case InputChannelCtlSvIds.LMF_BypassStatus:
                    ((Etype_MainSurface.TopControls)r).TopControls_FGQControl.Filter1ByPassValue = (int)LMF_ByPassStatusSV.Data;
                    break;
                case InputChannelCtlSvIds.LMF_FreqStatus:
                    ((Etype_MainSurface.TopControls)r).TopControls_FGQControl.FrequencyValue1 = LMF_FreqStatusSV.Data;
                    break;
                case InputChannelCtlSvIds.LMF_GainStatus:
                    ((Etype_MainSurface.TopControls)r).TopControls_FGQControl.GainValue1 = LMF_GainStatusSV.Data;
                    break;
                case InputChannelCtlSvIds.LMF_QStatus:
                    ((Etype_MainSurface.TopControls)r).TopControls_FGQControl.QValue1 = LMF_QStatusSV.Data;
                    break;
               
                case InputChannelCtlSvIds.HMF_BypassStatus:
                    ((Etype_MainSurface.TopControls)r).TopControls_FGQControl.Filter2ByPassValue = (int)HMF_ByPassStatusSV.Data;
                    break;
                case InputChannelCtlSvIds.HMF_FreqStatus:
                    ((Etype_MainSurface.TopControls)r).TopControls_FGQControl.FrequencyValue2 = HMF_FreqStatusSV.Data;
                    break;
                case InputChannelCtlSvIds.HMF_GainStatus:
                    ((Etype_MainSurface.TopControls)r).TopControls_FGQControl.GainValue2 = HMF_GainStatusSV.Data;
                    break;
                case InputChannelCtlSvIds.HMF_QStatus:
                    ((Etype_MainSurface.TopControls)r).TopControls_FGQControl.QValue2 = HMF_QStatusSV.Data;
                    break;
               
                case InputChannelCtlSvIds.HF_BypassStatus:
                    ((Etype_MainSurface.TopControls)r).TopControls_FGQControl.Filter3ByPassValue = (int)HF_ByPassStatusSV.Data;
                    break;
                case InputChannelCtlSvIds.HF_FreqStatus:
                    ((Etype_MainSurface.TopControls)r).TopControls_FGQControl.FrequencyValue3 = HF_FreqStatusSV.Data;
                    break;
                case InputChannelCtlSvIds.HF_ShelfStatus:
                    ((Etype_MainSurface.TopControls)r).TopControls_FGQControl.HFBandShelfValue = (int)HF_ShelfStatusSV.Data;
                    break;
               
                case InputChannelCtlSvIds.HF_GainStatus:
                    ((Etype_MainSurface.TopControls)r).TopControls_FGQControl.GainValue3 = HF_GainStatusSV.Data;
                    break;
                case InputChannelCtlSvIds.HF_QStatus:
                    ((Etype_MainSurface.TopControls)r).TopControls_FGQControl.QValue3 = HF_QStatusSV.Data;
                    break;
                
                // Input Controller
                case InputChannelCtlSvIds.DanDuganSwStatus:
                    System.Console.WriteLine("DanDuganSwStatus {0}", DanDuganSwSV.Data);
                    ((Etype_MainSurface.TopControls)r).TopControls_InputGainControl.Dugan_Value = (int)DanDuganSwSV.Data;
                    break;
                case InputChannelCtlSvIds.InputStatus:
                    // Mono and Linked modes clear stereo mode and reset the active bar to 1.
                    // Stereo mode sets stereo mode and reassigns the mic gain encoder only on the
                    // change into stereo, so repeated status messages do not repeat the
                    // reassignment. TalkBack leaves stereo mode as it was.
                    if (((Etype_MainSurface.TopControls)r).ChannelMode == (int)Enums.ControllerChannelMode.Mono)      //Mono
                    {
                        ((Etype_MainSurface.TopControls)r).TopControls_InputGainControl.StereoChannelModeValue = false;
                        InputChannelStereoMode = false;
                        ((Etype_MainSurface.TopControls)r).TopControls_InputGainControl.ActiveBar_Value = 1;
                    }
                    else if (((Etype_MainSurface.TopControls)r).ChannelMode == (int)Enums.ControllerChannelMode.Linked)
                    {
                        ((Etype_MainSurface.TopControls)r).TopControls_InputGainControl.StereoChannelModeValue = false;
                        InputChannelStereoMode = false;
                        ((Etype_MainSurface.TopControls)r).TopControls_InputGainControl.ActiveBar_Value = 1;
                    }
                    else if (((Etype_MainSurface.TopControls)r).ChannelMode == (int)Enums.ControllerChannelMode.Stereo)
                    {
                        ((Etype_MainSurface.TopControls)r).TopControls_InputGainControl.StereoChannelModeValue = true;
                        if (!InputChannelStereoMode)
                        {
                            InputChannelStereoMode = true;
                            ((Etype_MainSurface.MainSurfaceDm)MyDeviceManager).MicGainEncoders.UpdateAssignmentSingleMicGain((int)IpObjIndex, IsCustomCtrl, CustomStripLoc);
                        }
                    }

                    ((Etype_MainSurface.TopControls)r).TopControls_InputGainControl.LeftDisplayIcons_Value = InputStatusSV.Data;              
                    break;

                // Mode handling is the same as for InputStatus, so either status word can switch
                // stereo mode; only the icon property differs.
                case InputChannelCtlSvIds.RightInputStatus:
                    if (((Etype_MainSurface.TopControls)r).ChannelMode == (int)Enums.ControllerChannelMode.Mono)      //Mono
                    {
                        ((Etype_MainSurface.TopControls)r).TopControls_InputGainControl.StereoChannelModeValue = false;
                        InputChannelStereoMode = false;
                        ((Etype_MainSurface.TopControls)r).TopControls_InputGainControl.ActiveBar_Value = 1;
                    }
                    else if (((Etype_MainSurface.TopControls)r).ChannelMode == (int)Enums.ControllerChannelMode.Linked)
                    {
                        ((Etype_MainSurface.TopControls)r).TopControls_InputGainControl.StereoChannelModeValue = false;
                        InputChannelStereoMode = false;
                        ((Etype_MainSurface.TopControls)r).TopControls_InputGainControl.ActiveBar_Value = 1;
                    }
                    else if (((Etype_MainSurface.TopControls)r).ChannelMode == (int)Enums.ControllerChannelMode.Stereo)
                    {
                        ((Etype_MainSurface.TopControls)r).TopControls_InputGainControl.StereoChannelModeValue = true;
                        if (!InputChannelStereoMode)
                        {
                            InputChannelStereoMode = true;
                            ((Etype_MainSurface.MainSurfaceDm)MyDeviceManager).MicGainEncoders.UpdateAssignmentSingleMicGain((int)IpObjIndex, IsCustomCtrl, CustomStripLoc);
                        }
                    }

                    ((Etype_MainSurface.TopControls)r).TopControls_InputGainControl.RightDisplayIcons_Value = RightInputStatusSV.Data;
                    break;
                
                case InputChannelCtlSvIds.MicGainStatus:
                    ((Etype_MainSurface.TopControls)r).TopControls_InputGainControl.MicGainLeft_Value = MicGainStatusSV.Data;
                    break;
                case InputChannelCtlSvIds.MicGainRightStatus:
                    ((Etype_MainSurface.TopControls)r).TopControls_InputGainControl.MicGainRight_Value = MicGainRightStatusSV.Data;
                    break;
                case InputChannelCtlSvIds.TrimStatus:
                    ((Etype_MainSurface.TopControls)r).TopControls_InputGainControl.TrimSV_Value = TrimStatusValue.Data;                    
                    break;
                case InputChannelCtlSvIds.TrimSVRightStatus:
                    ((Etype_MainSurface.TopControls)r).TopControls_InputGainControl.TrimSVRight_Value = TrimStatusRightValue.Data;
                    break;
                case InputChannelCtlSvIds.MainInputTypeLeft:
                    System.Console.WriteLine("MainInputType left {0}", (((BaseObject.RackInputSocketTypes)MainInputTypeLeft.Data)));
                    ((Etype_MainSurface.TopControls)r).TopControls_InputGainControl.InputTypeLeft_Value = (((BaseObject.RackInputSocketTypes)MainInputTypeLeft.Data));
                    //changeing the above value will update the switch gain control on the surface with the display and the little icon in the ui;
                    if (GainModeLeft != MainInputTypeLeft.Data)
                    {
                        // GainModeLeft is updated only when the socket type changes, and only then
                        // is the mic gain encoder reassigned. UpdateStereoSwitch later compares
                        // this value with Gain_Mode.
                        GainModeLeft = MainInputTypeLeft.Data;
                        //update the encoder ui to the new assigned svid for the individual channel being changed.
                        ((Etype_MainSurface.MainSurfaceDm)MyDeviceManager).MicGainEncoders.UpdateAssignmentSingleMicGain((int)IpObjIndex,IsCustomCtrl, CustomStripLoc);
                    }
                    break;
                case InputChannelCtlSvIds.MainInputTypeRight:
                    System.Console.WriteLine("MainInputType Right {0}", (((BaseObject.RackInputSocketTypes)MainInputTypeRight.Data)));
                    ((Etype_MainSurface.TopControls)r).TopControls_InputGainControl.InputTypeRight_Value = (((BaseObject.RackInputSocketTypes)MainInputTypeRight.Data));
                    //changeing the above value will update the switch gain control on the surface with the display and the little icon in the ui;
                    if (GainModeRight != MainInputTypeRight.Data)
                    {
                        GainModeRight = MainInputTypeRight.Data;
                        //update the encoder ui to the new assigned svid for the individual channel being changed.
                        ((Etype_MainSurface.MainSurfaceDm)MyDeviceManager).MicGainEncoders.UpdateAssignmentSingleMicGain((int)IpObjIndex, IsCustomCtrl, CustomStripLoc);
                    }
                    break;
                // The two mode ids are decoded into their state variables but need no UI update.
                case InputChannelCtlSvIds.InputGainControlMode:
                    break;
                case InputChannelCtlSvIds.InputGainControlModeRight:
                    break;

                //Input DElays and Fitlers
                case InputChannelCtlSvIds.DelayValue:
                    ((Etype_MainSurface.TopControls)r).TopControls_InputGainControl.DelayValue_Value = DelayStatusSV.Data;
                    break;
                case InputChannelCtlSvIds.FilterOn:
                    ((Etype_MainSurface.TopControls)r).TopControls_InputGainControl.FilterSV_Value = (int)FilterSwStatusSV.Data;                    
                    break;

                //Dynamics
                    case InputChannelCtlSvIds.Gate_InOut:
                        ((Etype_MainSurface.TopControls)r).TopControls_DynamicsControl.Gate_InOut_Value = (int)Gate_InOutSV.Data;               
                        break;
                        
                    case InputChannelCtlSvIds.Compressor_InOut:
                        ((Etype_MainSurface.TopControls)r).TopControls_DynamicsControl.Compressor_InOut_Value = (int)Compressor_InOutSV.Data;
                        break;
                        
                    case InputChannelCtlSvIds.PanToGroupActiveStatus:
                        
                        ((Etype_MainSurface.BottomControls)r).LeftRightCtrl.DisplayPanControlValue = PanToGroupActiveSV.Data;

                        // GroupPanState starts at 0, so the pan encoder is reassigned only when
                        // the value changes from the last one seen, including the first nonzero
                        // value. On such a change it looks up the channel's pan type and reassigns
                        // with PanControl.
                        if (GroupPanState != PanToGroupActiveSV.Data)
                        {
                            ushort findi = ((Etype_MainSurface.MainSurfaceDm)MyDeviceManager).PanEncoders.FindInputPanType((ushort)IpObjIndex, CustomStripLoc, IsCustomCtrl);
                            ((Etype_MainSurface.MainSurfaceDm)MyDeviceManager).PanEncoders.UpdateAssignmentSetPan(IpObjIndex, findi, false, EncoderCtrlObj.PanSwitchStates.PanControl, IsCustomCtrl, CustomStripLoc);
                            GroupPanState = PanToGroupActiveSV.Data;
                        }
                        break;
                        
                    case InputChannelCtlSvIds.PanLeftRightStatus:
                        ((Etype_MainSurface.BottomControls)r).LeftRightCtrl.LeftRightValue = PanLeftRightStatusSV.Data;
                        break;
                        
                    case InputChannelCtlSvIds.SubPanLeftRightStatus:
                        ((Etype_MainSurface.BottomControls)r).LeftRightCtrl.SubLeftRightValue = SubPanLeftRightStatusSV.Data;
                        break;
                        
                    case InputChannelCtlSvIds.PanWidthStatus:
                        ((Etype_MainSurface.BottomControls)r).LeftRightCtrl.WidthValue = PanWidthStatusSV.Data;
                        break;
                        
                    case InputChannelCtlSvIds.Mix_BalanceStatus:
                        ((Etype_MainSurface.BottomControls)r).LeftRightCtrl.LeftRightBalancetValue = Mix_BalanceStatusSV.Data;
                        break;
                        
                    case InputChannelCtlSvIds.VCA_Status:
                        if (VCAStatusSV.Data == 255) ((Etype_MainSurface.BottomControls)r).VCA_Mute_Ctrl.VCAValue_Value = 0xff;
                        else ((Etype_MainSurface.BottomControls)r).VCA_Mute_Ctrl.VCAValue_Value = VCAStatusSV.Data;
                        break;
                        
                    case InputChannelCtlSvIds.Mute_Status:
                        if (MuteStatusSV.Data == 255) ((Etype_MainSurface.BottomControls)r).VCA_Mute_Ctrl.MUTEValue_Value = 0xff;
                        else ((Etype_MainSurface.BottomControls)r).VCA_Mute_Ctrl.MUTEValue_Value = MuteStatusSV.Data;
                        break;

                    case InputChannelCtlSvIds.ChannelOpenStatus:
                        ((Etype_MainSurface.BottomControls)r).ChannelOpen_Value = ChannelOpenStatusSV.Data;
                        break;
                    
                    case InputChannelCtlSvIds.SafeStateStatus:
                        // Reads the block back from SvMap, which addSvToMap pointed at
                        // SafeIndicatorSv for this id.
                        StateVars svsafe;
                        SvMap.TryGetValue(InputChannelCtlSvIds.SafeStateStatus, out svsafe);
                        StateVarsBlock svsafeblock = (StateVarsBlock)svsafe;
                        
                        BooleanToVisibilityConverter visconvert = new BooleanToVisibilityConverter();
                        byte[] bdata;
                        InputOutputMappingObj thismap2 = ((Etype_MainSurface.MainSurfaceDm)MyDeviceManager).I_O_MappingObj;
                        // Maps the strip index to its physical input channel, which the recall
                        // safe window check receives.
                        int actualchan = (int)thismap2.getMappedInputChannel((ushort)IpObjIndex);

                        // The top and middle controls are fetched from the strip controller by the
                        // bottom control's StripIndex, not from this object's stored controls.
                        var UIObj = ((Etype_MainSurface.BottomControls)r).myMainSurfaceDm.MyMultiChannelWindow.myStripController.SingleTopControl(((Etype_MainSurface.BottomControls)r).bottomctrlclass.StripIndex);
                        var Miblock = ((Etype_MainSurface.BottomControls)r).myMainSurfaceDm.MyMultiChannelWindow.myStripController.SingleMiddleControl(((Etype_MainSurface.BottomControls)r).bottomctrlclass.StripIndex);


                        // Blocks shorter than 11 bytes give 20 zero bytes, which clear all five
                        // borders; longer blocks are checked by the recall safe window. Bytes 0 to
                        // 4 then drive the input gain, EQ, dynamics, bus and left/right borders,
                        // in that order.
                        if (svsafeblock.Data.Length < 11)
                        {
                            bdata = new byte[20];
                        }
                        else
                        {
                            bdata = ((Etype_MainSurface.MainSurfaceDm)MyDeviceManager).RecallSafeWnd.CheckandReturnSafeIndication(svsafeblock.Data, (bool)false, (ushort)3, true, actualchan);                    
                        }

                        UIObj.TopControls_InputGainControl.setSafeBorder(Convert.ToBoolean(bdata[0x00]));
                        UIObj.TopControls_FGQControl.setSafeBorder(Convert.ToBoolean(bdata[0x01]));
                        UIObj.TopControls_DynamicsControl.setSafeBorder(Convert.ToBoolean(bdata[0x02]));
                        // BooleanToVisibilityConverter turns true into Visible and false into
                        // Collapsed for the bus border.
                        Miblock.BusSafeBorder.Visibility = (System.Windows.Visibility)visconvert.Convert(Convert.ToBoolean(bdata[0x03]), null, null, null);
                        ((Etype_MainSurface.BottomControls)r).LeftRightCtrl.setSafeBorder(Convert.ToBoolean(bdata[0x04]));

                        // Custom strips repeat the five borders on the custom strip controller, at
                        // the index that GetStripChannelIndex returns. A negative index is logged
                        // and the break leaves the whole switch. Any exception here is logged and
                        // does not propagate out of UpdateIpCtrl.
                        if (IsCustomCtrl)
                        {
                            try
                            {
                                if (((Etype_MainSurface.BottomControls)r).myMainSurfaceDm.MyMultiChannelWindow.CustomStripController != null)
                                {
                                    int findadjustedlocation = ((Etype_MainSurface.BottomControls)r).myMainSurfaceDm.MyMultiChannelWindow.CustomStripController.GetStripChannelIndex(((Etype_MainSurface.BottomControls)r).bottomctrlclass.StripIndex, true);
                                    if (findadjustedlocation < 0)
                                    {
                                        Logger.Write(string.Format("CUSTOM CHAN OUT OF RANGE {0}", ((Etype_MainSurface.BottomControls)r).bottomctrlclass.StripIndex));
                                        break;
                                    }
                                    UIObj = ((Etype_MainSurface.BottomControls)r).myMainSurfaceDm.MyMultiChannelWindow.CustomStripController.SingleTopControl((int)findadjustedlocation);
                                    Miblock = ((Etype_MainSurface.BottomControls)r).myMainSurfaceDm.MyMultiChannelWindow.CustomStripController.SingleMiddleControl(findadjustedlocation);
                                    Etype_MainSurface.BottomControls UIObjBottom = ((Etype_MainSurface.BottomControls)r).myMainSurfaceDm.MyMultiChannelWindow.CustomStripController.SingleBottomControl(findadjustedlocation);
                                    
                                    UIObj.TopControls_InputGainControl.setSafeBorder(Convert.ToBoolean(bdata[0x00]));
                                    UIObj.TopControls_FGQControl.setSafeBorder(Convert.ToBoolean(bdata[0x01]));
                                    UIObj.TopControls_DynamicsControl.setSafeBorder(Convert.ToBoolean(bdata[0x02]));
                                    Miblock.BusSafeBorder.Visibility = (System.Windows.Visibility)visconvert.Convert(Convert.ToBoolean(bdata[0x03]), null, null, null);
                                    UIObjBottom.LeftRightCtrl.setSafeBorder(Convert.ToBoolean(bdata[0x04]));
                                }
                            }
                            catch (Exception ex)
                            {
                                Logger.Write(string.Format("Can't find Object in {0}", Name), ClassSettings.Default.ProcessName);
                                Logger.Write(ex, ClassSettings.Default.ProcessName);
                            }
                        }

                        break;

                    // Shows the routing, then asks the pan encoders to refresh this channel's
                    // assignment; UpdatePanSwitch reads this same routing value when it picks a
                    // pan target.
                    case InputChannelCtlSvIds.Mix_Routing_Status:
                        ((Etype_MainSurface.BottomControls)r).LeftRightCtrl.PanStatusValue = Mix_Routing_StatusSV.Data;
                        ((Etype_MainSurface.MainSurfaceDm)MyDeviceManager).PanEncoders.UpdatePanAssignmentfromCtrl((int)IpObjIndex, false, IsCustomCtrl, CustomStripLoc);
                        break;

                    //Encoder Entry
                    case InputChannelCtlSvIds.StereoSwitch:
                        break;

                    case InputChannelCtlSvIds.PanSwitch:
                        break;

                // Ids without a case, such as the 'Changed' gain and pan variables, are decoded
                // but leave the UI unchanged.
                default:
                    break;
            }
        }
        #endregion        
    }

}
