/*
 * Models one surface switch whose state lives in StateVarsSwitch SVs held in svMap by SV id,
 * alongside handler delegates, hardware drivers and on-screen Buttons keyed the same way. Incoming
 * DataMsgs are decoded into the matching SV and then run its handler, which pushes status, colour
 * or flash settings to the Status driver and repaints the Button on its dispatcher. Physical
 * presses arrive through HardwareEvent, where the mode held in SwitchModeSV decides which SVs
 * notify subscribers and whether the press-and-hold timer runs. When that timer fires,
 * PressAndHoldCallback sends the held SV and sets AutoMomentary, which an Isolated release reads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Galritra.Messages;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using MelriRa.Properties;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Galritra.Objects.StateVariablesIds;

namespace Galritra.Objects
{
    // Switch Object
    public class SwitchObj : SurfaceObject
    {
        /// <summary>
        /// HardwareEvent casts SwitchModeSV.Data to this enum and has no case for EncoderRoll or
        /// for values outside 0 to 4, so in those modes hardware input changes nothing.
        /// </summary>
        public enum SwitchModes : short
        {
            StandardToggle = 0, //switch has to be toggled - will send the subscriber the direct status upon change
            Momentary = 1,      //switch has to be toggled - will send the subscriber the Pressed upon push then when released 0 (use second SV)
            Isolated = 2,       //switch has to be toggled  - will send the subscriber the Pressed upon push then when released 0 (SV needs to be cleared by sender)
            IsolatedMomentary = 3, //switch has to be toggled - will send the subscriber the Pressed upon push then upon push then when released 0 (SV needs to be cleared by sender)
            EncoderRoll = 4,    //switch has to be toggled and awit for 300ms if still pressed then start sending iteratively Pressed Switch messsage - when released 0 
        }

        #region "SV functions"

        /// <summary>
        /// Set by PressAndHoldCallback once a press outlasts the timer; only the Isolated release
        /// branch reads and clears it, sending PressedAndHold 0 instead of Released.
        /// </summary>
        private bool AutoMomentary;

        /// <summary>
        /// Being a DispatcherTimer, it ticks on the dispatcher of the thread that built this
        /// object; the constructor gives it 300 ms and ChangeInterval can change that.
        /// </summary>
        public readonly DispatcherTimer PressAndHoldTimer = new DispatcherTimer();

        /// <summary>
        /// Sent as 1 by PressAndHoldCallback and as 0 by an Isolated release after a hold.
        /// </summary>
        private readonly StateVarsSwitch PressedAndHoldSV = new StateVarsSwitch(1, false, false);
        /// <summary>
        /// Starts at 1, but UpdateStatusFunction rewrites it to the inverse of Status when not in
        /// colour status mode, so a later press can send 0.
        /// </summary>
        private readonly StateVarsSwitch PressedSV = new StateVarsSwitch(1, false, false);
        private readonly StateVarsSwitch ReleaseSV = new StateVarsSwitch(1, false, false);
        private readonly StateVarsSwitch StatusSV = new StateVarsSwitch(0, false, false);
        /// <summary>
        /// Its Data selects the SwitchModes case in HardwareEvent; setSwitchMode writes it and
        /// notifies subscribers.
        /// </summary>
        public readonly StateVarsSwitch SwitchModeSV = new StateVarsSwitch(0, false, false);
        /// <summary>
        /// Packs two colours in one value: the high nibble is the on colour and the low nibble the
        /// off colour, split by UpdateSwitchColourFunction.
        /// </summary>
        private readonly StateVarsSwitch SwitchOnOffColourSV = new StateVarsSwitch(32, false, false);
        /// <summary>
        /// Packs flash settings the same way: high nibble for the on state, low nibble for the off
        /// state, split by UpdateFlashFunction.
        /// </summary>
        private readonly StateVarsSwitch FLashStateOnOffSV = new StateVarsSwitch(112, false, false);
        /// <summary>
        /// When its Data is 1, UpdateStatusFunction hands this SV to the driver in place of
        /// StatusSV.
        /// </summary>
        private readonly StateVarsSwitch PressAndHoldStatusSv = new StateVarsSwitch(0, false, false);

        /// <summary>
        /// Handlers get the id of the SV whose new value has just been decoded.
        /// </summary>
        public delegate void CommandHandler(ushort SvID);

        /// <summary>
        /// Every lookup in this class uses the Status id, so only a driver added under that id
        /// receives status, colour and flash updates.
        /// </summary>
        protected Dictionary<ushort, SwitchDrv> driverObjMap = new Dictionary<ushort, SwitchDrv>();

        private Brush m_WindowsOffColour = Brushes.LightSlateGray;
        private Brush m_WindowsOnColour = Brushes.Green;

        // list of commands associated with an SV
        private Dictionary<ushort, CommandHandler> svFunctionMap = new Dictionary<ushort, CommandHandler>();
        /// <summary>
        /// Lookup table for every SV this switch exposes, filled in the constructor and read by
        /// EntryPointMessage, getSV and HardwareEvent.
        /// </summary>
        private Dictionary<ushort, StateVars> svMap = new Dictionary<ushort, StateVars>();
        /// <summary>
        /// On-screen Buttons keyed by SV id; repaints look up the Status id, and a missing entry
        /// just skips the repaint.
        /// </summary>
        protected Dictionary<ushort, Button> windObjMap = new Dictionary<ushort, Button>();
        /// <summary>
        /// Backs IsLocked; while true, HardwareEvent drops all hardware input.
        /// </summary>
        private bool m_lock = false;

        #endregion

        /// <summary>
        /// Dictionary.Add throws if two of these SwitchSvIds share a value, so each id registered
        /// here must be distinct.
        /// </summary>
        public SwitchObj(DeviceManager dm) : base(dm)
        {
            //add SV we support to our map, since we have to do it once anyway so no reflection!
            //the list is private and can not be added to outside this class!!!!
            svMap.Add((ushort) StateVariableIDs.SwitchSvIds.Pressed, PressedSV);
            svMap.Add((ushort) StateVariableIDs.SwitchSvIds.Released, ReleaseSV);
            svMap.Add((ushort) StateVariableIDs.SwitchSvIds.Status, StatusSV);
            svMap.Add((ushort) StateVariableIDs.SwitchSvIds.SwitchMode, SwitchModeSV);
            svMap.Add((ushort) StateVariableIDs.SwitchSvIds.PressedAndHold, PressedAndHoldSV);
            svMap.Add((ushort) StateVariableIDs.SwitchSvIds.SwitchOnOffColour, SwitchOnOffColourSV);
            // SvMap returns svMap itself, so this adds to the same dictionary.
            SvMap.Add((ushort) StateVariableIDs.SwitchSvIds.FlashStateOnOff, FLashStateOnOffSV);
            svMap.Add((ushort) StateVariableIDs.SwitchSvIds.PressAndHoldStatus, PressAndHoldStatusSv);



            // Only SVs already in svMap at this point get this object as Parent.
            foreach (KeyValuePair<ushort, StateVars> sv in
                svMap)
            {
                var value = sv.Value;
                value.Parent = this;
            }

            //place all the SVs that needs further actions when Received 
            //so basically all SV sent from editor have to be placed here?
            //They are automatically padded in as function parameter for easier code modification.
            svFunctionMap.Add((ushort) StateVariableIDs.SwitchSvIds.Status, UpdateStatusFunction);
            svFunctionMap.Add((ushort)StateVariableIDs.SwitchSvIds.SwitchOnOffColour, UpdateSwitchColourFunction);
            SvFunctionMap.Add((ushort) StateVariableIDs.SwitchSvIds.FlashStateOnOff, UpdateFlashFunction);
            svFunctionMap.Add((ushort) StateVariableIDs.SwitchSvIds.PressAndHoldStatus, UpdatePandHStatus);
            
            // Pressed and Released notifications carry 1 until UpdateStatusFunction or the
            // Isolated branch changes PressedSV.
            PressedSV.Data = 1;
            ReleaseSV.Data = 1;

            // A press held for 300 ms fires PressAndHoldCallback; the handler is attached once
            // here, and ChangeInterval keeps it at one attachment by removing it before adding it
            // back.
            PressAndHoldTimer.Interval = TimeSpan.FromMilliseconds(300);
            PressAndHoldTimer.Tick += PressAndHoldCallback;

        }

        /// <summary>
        /// When true, the Status value is read as a SwitchDrv.SwitchColours value to show, not as
        /// on or off.
        /// </summary>
        public bool ColourStatusMode { get; set; }

        public override bool IsLocked
        {
            get { return m_lock; }
            set { m_lock = value; }
        }

        public Dictionary<ushort, SwitchDrv> DriverObjMap
        {
            get { return driverObjMap; }
            set { driverObjMap = value; }
        }

        public Dictionary<ushort, CommandHandler> SvFunctionMap
        {
            get { return svFunctionMap; }
            set { svFunctionMap = value; }
        }

        public Dictionary<ushort, StateVars> SvMap
        {
            get { return svMap; }
            set { svMap = value; }
        }

        /// <summary>
        /// Enum colours given to each driver when AddDriverFunction runs; SwitchOffColour is also
        /// the off colour used in colour status mode.
        /// </summary>
        public SwitchDrv.SwitchColours SwitchOffColour { get; set; }
        public SwitchDrv.SwitchColours SwitchOnColour { get; set; }

        public Dictionary<ushort, Button> WindObjMap
        {
            get { return windObjMap; }
            set { windObjMap = value; }
        }

        public Brush WindowsOffColour
        {
            get { return m_WindowsOffColour; }
            set { m_WindowsOffColour = value; }
        }

        public Brush WindowsOnColour
        {
            get { return m_WindowsOnColour; }
            set { m_WindowsOnColour = value; }
        }

        //sets up the driver port
        public void AddDriverFunction(ushort SvId, SwitchDrv Drv)
        {
            // A second driver for the same SvId makes Add throw before any colours are set; the
            // driver gets the colours held now, since SetOffOnColours later does not reach
            // drivers.
            driverObjMap.Add(SvId, Drv);
            Drv.setupDriverColours(SwitchOnColour, SwitchOffColour);
        }

        // overridden in base class for subscription ability
        // UI functions
        public virtual void CallUsbWriteFunction(int device)
        {
        }

        //change the interval of the timer - when wanting to set to shorter time than usual. e.g momentary 
        public void ChangeInterval(int time)
        {
            PressAndHoldTimer.Tick -= PressAndHoldCallback;
            PressAndHoldTimer.Interval = TimeSpan.FromMilliseconds(time);
            PressAndHoldTimer.Tick += PressAndHoldCallback;
        }

        //handle generic server message (subscription)

        public override ushort EntryPointMessage(Message message)
        {
            // Stays 0 unless a DataMsg supplies the SV id, so failures in the subscription cases
            // log id 0; the method returns 0 in every case.
            ushort id = 0;
            try
            {
                switch (message.MessageType)
                {
                    //called by DM when subscriber
                    case Message.eMsgType.SubscribeDestination:
                        //making sure it's the right type of message
                        var subSvMsg = (SurfaceSubscriptionMsg) message;
                        // getSV returns null for an unknown id, so the call below then throws and
                        // the catch logs it; a message of the wrong type throws on the cast above
                        // the same way.
                        var stubSv = getSV(subSvMsg.SurfaceSubscriberSvID);
                        stubSv.SubscribeTo(subSvMsg.AudioSubscriberSvID, subSvMsg.AudioSubscriberHandle, subSvMsg.AudioServerID, false);

                    break;
                    //called by DM when subscriber
                    case Message.eMsgType.UnSubscribeDestination:

                        var unSubSvMsg = (SurfaceUnSubscribeMsg) message;
                        var nSv = getSV(unSubSvMsg.SurfaceSubscriberSvID);
                        nSv.UnSubscribe(unSubSvMsg.AudioSubscriberSvID, unSubSvMsg.SurfaceSubscriberHandle, unSubSvMsg.AudioServerID);
                        break;

                    //normal SV where the Surface subscribe to the sv of other Objects
                    case Message.eMsgType.DataMsg:
                        id = message.SvParamID;
                        StateVars mysv;
                        svMap.TryGetValue(id, out mysv);
                        // Decoding comes before the handler lookup so the handler reads the new
                        // value; TryGetValue leaves command null when the id has no handler, and
                        // nothing more runs.
                        DecodeMessage(message, mysv);
                        CommandHandler command;
                        svFunctionMap.TryGetValue(id, out command);
                        if (command != null)
                            command(id);

                        break;
                    default:
                        // Other message types are left to SurfaceObject.
                        base.EntryPointMessage(message);
                        break;
                }
            }
            catch (Exception ex)
            {
                Logger.Write(String.Format("SwitchObj [{1}] Can't find SV {0} in this object", id, Name),
                    ClassSettings.Default.ProcessName);
                Logger.Write(ex.ToString(), ClassSettings.Default.ProcessName);
            }
            return 0;
        }

        //send out the states of the object SV
        public override StateVars getSV(ushort SvNumber)
        {
            // Unknown ids log a message without the id and give the caller null.
            StateVars mysv;
            svMap.TryGetValue(SvNumber, out mysv);
            if (mysv == null)
            {
                Logger.Write(String.Format("Can't find SV "), ClassSettings.Default.ProcessName);
            }
            return mysv;
        }

        //used to get the data of the pressed switch - used for the execute protocol
        public byte getSwitchStatus()
        {

            byte data;
            ushort id = (ushort) StateVariableIDs.SwitchSvIds.Status;
            StateVars mysv;
            svMap.TryGetValue(id, out mysv);
            // The cast reads the Status SV the constructor registers, holding what putSwitchStatus
            // or updateSwitchStatus last stored.
            data = ((StateVarsSwitch) mysv).Data;

            return data;
        }

        // something physical has happpened (key press...)
        public override void HardwareEvent(byte[] DataBlock, HardwareEventIds HardwareEvent)
        {
            try
            {
                // While locked, input is dropped. In the handled modes DataBlock[0] == 1 means
                // pressed and any other value released; an empty block throws
                // IndexOutOfRangeException, which the catch reports.
                if (!IsLocked)
                {
                    switch ((SwitchModes) SwitchModeSV.Data)
                    {
                        // Sends Pressed or Released and stops the timer either way, so this mode
                        // never produces a press-and-hold; Status and the display are left alone.
                        case SwitchModes.StandardToggle:
                            if (DataBlock[0] == 1) //pressed
                            {
                                Console.WriteLine("Switch {0} Pressed", Name);
                                StateVars sv;
                                svMap.TryGetValue((ushort) StateVariableIDs.SwitchSvIds.Pressed, out sv);
                                sv.NotifySubscriber();
                                PressAndHoldTimer.Stop();
                            }
                            else //released
                            {
                                Console.WriteLine("Switch {0} released", Name);
                                StateVars sv;
                                svMap.TryGetValue((ushort) StateVariableIDs.SwitchSvIds.Released, out sv);
                                sv.NotifySubscriber();
                                PressAndHoldTimer.Stop();

                            }
                            break;
                        // Like StandardToggle but with hold detection and the display: a press
                        // sends Pressed, starts the timer and sets Status 1, a release sends
                        // Released, stops the timer and sets Status 0.
                        case SwitchModes.Momentary:
                            
                                Console.WriteLine("SwitchOBJ DataBlock {0}  Momentary  {1}", DataBlock[0], AutoMomentary);
                                if (DataBlock[0] == 1) //pressed
                                {
                                    Console.WriteLine("Switch {0} Pressed", Name);
                                    StateVars sv;
                                    SvMap.TryGetValue((ushort) StateVariableIDs.SwitchSvIds.Pressed, out sv);
                                    sv.NotifySubscriber();
                                    PressAndHoldTimer.Start();
                                    //switch cosmetic
                                    updateSwitchStatus(1);
                                }
                                else //released
                                {
                                    Console.WriteLine("Switch {0} released", Name);
                                    StateVars sv;
                                    SvMap.TryGetValue((ushort) StateVariableIDs.SwitchSvIds.Released, out sv);
                                    sv.NotifySubscriber();
                                    PressAndHoldTimer.Stop();
                                    updateSwitchStatus(0);
                                }
                            break;
                        // Press sets PressedSV back to 1 first, since UpdateStatusFunction may
                        // have left it 0. On release, a fired timer means the press was held: it
                        // sends PressedAndHold 0 and clears AutoMomentary instead of sending
                        // Released. Example: held 500 ms gives Pressed 1, PressedAndHold 1 at 300
                        // ms, then PressedAndHold 0; held 100 ms gives Pressed 1 then Released 1.
                        case SwitchModes.Isolated:
                            Console.WriteLine("SwitchOBJ DataBlock {0}  AutoMomentary {1}", DataBlock[0],
                                AutoMomentary);
                            if (DataBlock[0] == 1) //pressed
                            {
                                Console.WriteLine("isolated Switch {0} Pressed", Name);
                                PressedSV.Data = 1;
                                PressedSV.NotifySubscriber();
                                PressAndHoldTimer.Start();
                            }
                            else //released
                            {
                                if (AutoMomentary)
                                {
                                    Console.WriteLine("isolated Cleared Switch {0} released", Name);
                                    AutoMomentary = false;

                                    PressedAndHoldSV.Data = 0;
                                    PressedAndHoldSV.NotifySubscriber();
                                }
                                else
                                {
                                    Console.WriteLine("isolated Switch {0} released", Name);
                                    ReleaseSV.Data = 1;
                                    ReleaseSV.NotifySubscriber();
                                    PressAndHoldTimer.Stop();
                                }
                            }
                            break;
                        // Same notifications and timer handling as Momentary but without touching
                        // Status or the display.
                        case SwitchModes.IsolatedMomentary:
                            Console.WriteLine("SwitchOBJ DataBlock {0}  AutoMomentary {1}", DataBlock[0],
                                AutoMomentary);
                            if (DataBlock[0] == 1) //pressed
                            {
                                Console.WriteLine("Switch {0} Pressed", Name);
                                StateVars sv;
                                SvMap.TryGetValue((ushort) StateVariableIDs.SwitchSvIds.Pressed, out sv);
                                sv.NotifySubscriber();
                                PressAndHoldTimer.Start();
                            }
                            else //released
                            {
                                Console.WriteLine("Switch {0} released", Name);
                                StateVars sv;
                                SvMap.TryGetValue((ushort) StateVariableIDs.SwitchSvIds.Released, out sv);
                                sv.NotifySubscriber();
                                PressAndHoldTimer.Stop();
                            }
                            break;
                    }
                }
            }
            catch (Exception e)
            {
                Globals.ReportMsgError(e);
            }
        }

        // SV functions

        #region delegates

        private delegate void UpdateSwitchStatus(Button Sw, ushort SvID);

        #endregion

        #region Interval functions

        /// <summary>
        /// Stopping first makes the callback fire once per press; subscribers get PressedAndHold 1
        /// and AutoMomentary records the hold for the Isolated release.
        /// </summary>
        public void PressAndHoldCallback(Object sender, EventArgs e)
        {
            Console.WriteLine("Switch Time OUT");
            PressAndHoldTimer.Stop();
            AutoMomentary = true;
            PressedAndHoldSV.Data = 1;
            PressedAndHoldSV.NotifySubscriber();
        }

        #endregion

        #region SV Writing/Sending functions

        // set the status SV of the switch - use to adjust the pressed state of the switch SV

        public void putSwitchStatus(byte data)
        {
            // Only stores the value: unlike updateSwitchStatus it notifies nobody and updates no
            // driver or Button.
            ushort id = (ushort) StateVariableIDs.SwitchSvIds.Status;
            StateVars mysv;
            svMap.TryGetValue(id, out mysv);
            ((StateVarsSwitch) mysv).Data = data;
        }

        // this updates the on / off colour

        public void SetOffOnColours(SwitchDrv.SwitchColours OffSwitchColour, SwitchDrv.SwitchColours OnSwitchColour)
        {
            // Stores enum colours for drivers added later and the matching Brushes for the screen;
            // existing drivers and the Button are not updated here.
            SwitchOnColour = OnSwitchColour;
            SwitchOffColour = OffSwitchColour;

            WindowsOnColour = ConvertEnumToWindowsColour(OnSwitchColour);
            WindowsOffColour = ConvertEnumToWindowsColour(OffSwitchColour);
        }

        public void ClearSwitchLed()
        {
            SwitchDrv sdrv;
            // Only the driver registered under the Status id is cleared; with none, nothing
            // happens.
            driverObjMap.TryGetValue((ushort) StateVariableIDs.SwitchSvIds.Status, out sdrv);

            if (sdrv != null)
                sdrv.updateColoursSetOff();
        }

        //putUsbSwitchMode

        public void setSwitchMode(byte NewMode)
        {

            // The new mode takes effect at the next HardwareEvent, which casts this Data to
            // SwitchModes.
            SwitchModeSV.Data = NewMode;
            SwitchModeSV.NotifySubscriber();

        }

        // for RGB switch only

        public void SetupSwitchColours(SwitchDrv.SwitchColours OnColour, SwitchDrv.SwitchColours OffColour)
        {
            // Updates the Status driver, then the screen Brushes, then calls UpdateStatusFunction
            // so the driver and Button show the new colours at once; SwitchOnColour and
            // SwitchOffColour are not changed.
            SwitchDrv sdrv;
            driverObjMap.TryGetValue((ushort) StateVariableIDs.SwitchSvIds.Status, out sdrv);

            if (sdrv != null)
                sdrv.updateColoursSetOnOFF(StatusSV, OffColour, OnColour);
            WindowsOnColour = ConvertEnumToWindowsColour(OnColour);
            WindowsOffColour = ConvertEnumToWindowsColour(OffColour);
            UpdateStatusFunction((ushort) StateVariableIDs.SwitchSvIds.Status);
        }

        //sets the graphics of the on screen switch

        public void UpdateSwitch(Button sw, ushort SvID)
        {
            // Runs on the Button's dispatcher. Outside colour status mode Data 0 paints the off
            // brush and any other value, e.g. 3, the on brush; in colour status mode Data picks
            // the colour, which also becomes WindowsOnColour.
            StateVars sv;
            svMap.TryGetValue(SvID, out sv);

            var colour = (SwitchDrv.SwitchColours) ((StateVarsSwitch) sv).Data;
            if (!ColourStatusMode)
            {
                if (((StateVarsSwitch) sv).Data == 0)
                {
                    sw.Background = WindowsOffColour;
                }
                else
                {
                    sw.Background = WindowsOnColour;
                }
            }
            else
            {
                WindowsOnColour = ConvertEnumToWindowsColour(colour);
                sw.Background = WindowsOnColour;
            }
        }

        //updates the switch animation

        public void updateSwitchStatus(byte status)
        {
            // Stores the status and queues a repaint of the Status Button; UpdateStatusFunction
            // then updates PressedSV and the driver and queues a second repaint of the same
            // Button.
            StateVars sv;
            svMap.TryGetValue((ushort) StateVariableIDs.SwitchSvIds.Status, out sv);

            ((StateVarsSwitch) sv).Data = status;

            Button button;
            windObjMap.TryGetValue((ushort) StateVariableIDs.SwitchSvIds.Status, out button);
            if (button != null)
            {
                // WPF controls may only be touched on their own dispatcher thread, so the repaint
                // is queued there with BeginInvoke rather than run here.
                button.Dispatcher.BeginInvoke(new UpdateSwitchStatus(UpdateSwitch), new object[]
                {
                    button,
                    StateVariableIDs.SwitchSvIds.Status
                });
            }
            UpdateStatusFunction((ushort) StateVariableIDs.SwitchSvIds.Status);
        }

        #endregion

        #region features

        /// <summary>
        /// Any value not listed, including an undefined cast value, maps to Olive.
        /// </summary>
        private static Brush ConvertEnumToWindowsColour(SwitchDrv.SwitchColours colour)
        {
            switch (colour)
            {
                case SwitchDrv.SwitchColours.OFF:
                    return Brushes.LightSlateGray;
                case SwitchDrv.SwitchColours.RED:
                    return Brushes.Red;
                case SwitchDrv.SwitchColours.GREEN:
                    return Brushes.Green;
                case SwitchDrv.SwitchColours.YELLOW:
                    return Brushes.Yellow;
                case SwitchDrv.SwitchColours.BLUE:
                    return Brushes.Blue;
                case SwitchDrv.SwitchColours.PINK:
                    return Brushes.Pink;
                case SwitchDrv.SwitchColours.CYAN:
                    return Brushes.Cyan;
                case SwitchDrv.SwitchColours.WHITE:
                    return Brushes.White;
            }
            // return default
            return Brushes.Olive;
        }

        //set Colour Status mode - primary colour
        private void UpdateStatusFunction(ushort ID)
        {
            // Outside colour status mode PressedSV becomes the inverse of Status: Status 1 gives
            // 0, any other value gives 1. The driver then shows PressAndHoldStatusSv if its Data
            // is 1, else StatusSV. In colour status mode the driver gets SwitchOffColour and the
            // Status value as the on colour. Either way the Button for ID is repainted if one
            // exists.
            SwitchDrv sdrv;
            driverObjMap.TryGetValue(ID, out sdrv);
            if (!ColourStatusMode)
            {
                if (StatusSV.Data == 1)
                    PressedSV.Data = 0;
                else
                    PressedSV.Data = 1;
                if (sdrv != null)
                {
                    if (PressAndHoldStatusSv.Data == 1)
                    {
                        sdrv.UpdateStatus(PressAndHoldStatusSv);
                    }
                    else {
                        sdrv.UpdateStatus(StatusSV);
                    }
                }
            }
            else
            {
                if (sdrv != null)
                    sdrv.updateColours(StatusSV, SwitchOffColour, (SwitchDrv.SwitchColours) StatusSV.Data);
            }

            // update surface display
            Button sw;
            windObjMap.TryGetValue(ID, out sw);
            if (sw != null)
            {
                sw.Dispatcher.BeginInvoke(new UpdateSwitchStatus(UpdateSwitch), new object[] {sw, ID});
            }
        }

        //change drivers colours  - UI command
        public void UpdateSwitchColourFunction(ushort ID)
        {
            // Example: Data 0x21 gives on colour value 2 and off colour value 1, passed in that
            // order to SetupSwitchColours.
            var colour1 = (SwitchDrv.SwitchColours) (SwitchOnOffColourSV.Data >> 4);
            var colour2 = (SwitchDrv.SwitchColours) (SwitchOnOffColourSV.Data & 0x0F);
            SetupSwitchColours(colour1, colour2);
        }

        //change flash mode cmd
        public void SetupFlashOnOff(SwitchDrv.SwitchFlash FlashOn, SwitchDrv.SwitchFlash FlashOff)
        {
            // Updates the Status driver's flash settings, then refreshes status so the change
            // shows.
            SwitchDrv sdrv;
            DriverObjMap.TryGetValue((ushort) StateVariableIDs.SwitchSvIds.Status, out sdrv);
            if (sdrv != null)
                sdrv.updateFlashSetOnOff(StatusSV, FlashOn, FlashOff);

            UpdateStatusFunction((ushort) StateVariableIDs.SwitchSvIds.Status);
        }

        //called by DM message
        private void UpdateFlashFunction(ushort ID)
        {
            // Example: Data 0x10 gives flash value 1 for on and 0 for off.
            var On = (SwitchDrv.SwitchFlash) (FLashStateOnOffSV.Data >> 4);
            var Off = (SwitchDrv.SwitchFlash) (FLashStateOnOffSV.Data & 0x0F);

            SwitchDrv sdrv;
            DriverObjMap.TryGetValue((ushort) StateVariableIDs.SwitchSvIds.Status, out sdrv);

            if (sdrv != null)
                sdrv.updateFlashSetOnOff(StatusSV, On, Off);

            UpdateStatusFunction((ushort) StateVariableIDs.SwitchSvIds.Status);
        }

        // get called when Press And Hold Status is triggered
        private void UpdatePandHStatus(ushort ID)
        {
            // Only the Status driver is told; PressedSV and the Button are left unchanged.
            SwitchDrv sdrv;
            DriverObjMap.TryGetValue((ushort)StateVariableIDs.SwitchSvIds.Status, out sdrv);
            if (sdrv != null)
            {
                sdrv.UpdateStatus(PressAndHoldStatusSv);
            }
        }

        private void SettoDefault(ushort SVID)
        {
            switch (SVID)
            {
                case (ushort)StateVariableIDs.SwitchSvIds.FlashStateOnOff:

                    break;
                case (ushort)StateVariableIDs.SwitchSvIds.SwitchOnOffColour:
                    SwitchOnOffColourSV.Data = 0;
                    UpdateSwitchColourFunction(0);
                    break;
                case (ushort)StateVariableIDs.SwitchSvIds.PressAndHoldStatus:
                    PressedAndHoldSV.Data = 0;
                    UpdatePandHStatus(0);
                    break;
            }
        }

        /// <summary>
        /// Handle and Name are set by the initializer after the constructor runs, so the
        /// constructor cannot use them.
        /// </summary>
        public static SwitchObj Factory(DeviceManager dm, ushort handle, string name)
        {
            return new SwitchObj(dm) { Handle = handle, Name = name };
        }

        #endregion
    }
}
