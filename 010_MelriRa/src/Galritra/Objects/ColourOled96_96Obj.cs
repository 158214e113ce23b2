/*
 * Drives one 96×96 colour OLED by keeping its display state in a WPF user control and pushing
 * rendered frames to a hardware driver. Data and float messages are decoded into state variables
 * registered in SvMap by OLedSvIds, or the update methods write those variables directly. Each
 * change queues UpdateSingleOled on the control's dispatcher at idle priority, which copies the
 * changed text or colour scheme into the control. For some ids it also queues UpdateRenderOled,
 * which snapshots the control, converts it to 16-bit colour and sends the bytes through the driver
 * given to AddDriverFunction. Both are queued at the same priority, so the property update runs
 * before the snapshot.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using Galritra.Messages;
using Galritra.Objects.StateVariablesIds;
using Microsoft.Practices.EnterpriseLibrary.Logging;  // for logging
using MelriRa.Properties;
using static Galritra.Objects.StateVariablesIds.StateVariableIDs;

namespace Galritra.Objects
{
    /// <summary>
    /// Holds one OLED's state variables, the user control that draws them and the driver that
    /// receives the frames.
    /// </summary>
    public class ColourOled96_96Obj : SurfaceObject
    {
        // for private use
        private Brush VCAColour;

        /// <summary>
        /// These four brushes stay null until updateVCATextColours or updateBusextColours supplies
        /// them, and the colour-scheme code copies them as they stand.
        /// </summary>
        private Brush VCATextColour;
        private Brush BvTextColour;
        private Brush BusVCAColour;
        private Brush BusVCATextColour;

        /// <summary>
        /// Each field keeps the DispatcherOperation most recently returned by one BeginInvoke call
        /// site; a new call replaces the stored operation.
        /// </summary>
        private DispatcherOperation TestBegin1;
        private DispatcherOperation TestBegin2;
        private DispatcherOperation TestBegin3;
        private DispatcherOperation TestBegin4;
        private DispatcherOperation TestBegin5;
        private DispatcherOperation TestBegin6;
        private DispatcherOperation TestBegin7;
        private DispatcherOperation TestBegin8;
        private DispatcherOperation TestBegin9;
        private DispatcherOperation TestBegin10;
        /// <summary>
        /// Set by AddDriverFunction. ClearScreen and UpdateRenderOled both go through it, so a
        /// driver has to be set before either runs.
        /// </summary>
        private OLEDDrv OledMainDriver;
        /// <summary>
        /// When this is null, every method here still updates its state variable, but nothing is
        /// queued for display.
        /// </summary>
        private MelriRa.ColourOled_96_96 MyOledRef;

        /// <summary>
        /// Handle and Name are set by the object initializer after the constructor has returned, so
        /// the constructor cannot use them.
        /// </summary>
        public static ColourOled96_96Obj Factory(DeviceManager dm, ushort handle, string name, ref MelriRa.ColourOled_96_96 MyOled)
        {
            // The ref argument is read once. MyOledRef keeps the control reference it held at that
            // moment, and a later reassignment of the caller's variable does not reach this
            // object.
            return new ColourOled96_96Obj(dm, ref MyOled) { Handle = handle, Name = name };
        }

        /// <summary>
        /// Registers every state variable under its id, then points each one back at this object.
        /// Dictionary.Add throws on a repeated key, so each id can be registered only once.
        /// </summary>
        private ColourOled96_96Obj(DeviceManager dm, ref MelriRa.ColourOled_96_96 Oled)
            : base(dm)
        {
            MyOledRef = Oled;


            SvMap.Add(OLedSvIds.DisplayType, DisplayTypeSv);
            SvMap.Add(OLedSvIds.FaderDisplay_Text1, FaderDisplay_Text1Sv);
            SvMap.Add(OLedSvIds.FaderDisplay_Text2, FaderDisplay_Text2Sv);
            SvMap.Add(OLedSvIds.FaderDisplay_Text3, FaderDisplay_Text3Sv);
            SvMap.Add(OLedSvIds.FaderDisplay_Text4, FaderDisplay_Text4Sv);

            SvMap.Add(OLedSvIds.FaderDisplay1_Mode, FaderDisplay1_ModeSv);
            SvMap.Add(OLedSvIds.FaderDisplay2_Mode, FaderDisplay2_ModeSv);
            SvMap.Add(OLedSvIds.FaderDisplay3_Mode, FaderDisplay3_ModeSv);
            SvMap.Add(OLedSvIds.FaderDisplay4_Mode, FaderDisplay4_ModeSv);
            SvMap.Add(OLedSvIds.BoarderColour, BoarderColourSv);
            SvMap.Add(OLedSvIds.PopMode, PopModeSv);
            SvMap.Add(OLedSvIds.BusDisplay1_Mode, BusDisplay1_ModeSv);
            SvMap.Add(OLedSvIds.BusDisplay2_Mode, BusDisplay2_ModeSv);
            SvMap.Add(OLedSvIds.BusDisplay3_Mode, BusDisplay3_ModeSv);
            SvMap.Add(OLedSvIds.BusDisplay4_Mode, BusDisplay4_ModeSv);
            // After these two lines VCAColour holds White. The VCA and Undefined modes use it as
            // the row 1 background until updateVCATextColours replaces it.
            VCAColour = Brushes.Black;
            VCAColour = Brushes.White;

            SvMap.Add(OLedSvIds.UserDisplay_Text1, UserDisplay_Text1Sv);
            SvMap.Add(OLedSvIds.UserDisplay_Text2, UserDisplay_Text2Sv);
            SvMap.Add(OLedSvIds.UserDisplay_Text1_Mode, UserDisplay_Text1_ModeSv);
            SvMap.Add(OLedSvIds.UserDisplay_Text2_Mode, UserDisplay_Text2_ModeSv);

            // This loop runs after every Add above, so each registered variable gets its Parent. A
            // variable added after this point would not have one.
            foreach (KeyValuePair<OLedSvIds, StateVars> kv in SvMap)
            {
                var stateVar = kv.Value;
                stateVar.Parent = this;
            }
        }

        /// <summary>
        /// Reads or writes the raw fader mode byte directly. Setting it queues no display update,
        /// so the control changes only when a later FaderDisplay1_Mode update runs.
        /// </summary>
        public byte FaderDisplay1_ModeSv_Property
        { get => FaderDisplay1_ModeSv.Data;
            set => FaderDisplay1_ModeSv.Data = value;
        }
        #region declaration

        /// <summary>
        /// A value of 0 shows the fader layout and 1 shows the user-button layout. Any other value
        /// leaves the layout's visibility as it was.
        /// </summary>
        private StateVarsSwitch DisplayTypeSv = new StateVarsSwitch(0, false, false);

        /// <summary>
        /// The initial "Test" reaches the control only when an update for this id is processed,
        /// because UpdateSingleOled copies just the id that changed.
        /// </summary>
        private StateVarsString FaderDisplay_Text1Sv = new StateVarsString("Test", false, false);

        private StateVarsString FaderDisplay_Text2Sv = new StateVarsString("Test", false, false);

        private StateVarsString FaderDisplay_Text3Sv = new StateVarsString("Test", false, false);

        private StateVarsString FaderDisplay_Text4Sv = new StateVarsString("Test", false, false);

        /// <summary>
        /// FaderDisplay1_ModeSv holds an OLED_Mode value that selects the eight row brushes in
        /// UpdateSingleOledDisplayMode.
        /// </summary>
        private StateVarsSwitch FaderDisplay1_ModeSv = new StateVarsSwitch(0, false, false);
        private StateVarsSwitch FaderDisplay2_ModeSv = new StateVarsSwitch(0, false, false);
        private StateVarsSwitch FaderDisplay3_ModeSv = new StateVarsSwitch(0, false, false);
        private StateVarsSwitch FaderDisplay4_ModeSv = new StateVarsSwitch(0, false, false);

        /// <summary>
        /// BusDisplay1_ModeSv holds an OLED_Mode bus value that UpdateSingleOledBusDisplayMode
        /// turns into the same eight row brushes.
        /// </summary>
        private StateVarsSwitch BusDisplay1_ModeSv = new StateVarsSwitch(0, false, false);
        private StateVarsSwitch BusDisplay2_ModeSv = new StateVarsSwitch(0, false, false);
        private StateVarsSwitch BusDisplay3_ModeSv = new StateVarsSwitch(0, false, false);
        private StateVarsSwitch BusDisplay4_ModeSv = new StateVarsSwitch(0, false, false);

        /// <summary>
        /// Compared with BorderColours values when a BoarderColour update is processed.
        /// </summary>
        private StateVarsSwitch BoarderColourSv = new StateVarsSwitch(0, false, false);
        /// <summary>
        /// In Calibrate mode this picks the row 1 colours. It is also copied into
        /// CurrentchannelMode whenever a PopMode update is processed.
        /// </summary>
        public StateVarsSwitch PopModeSv = new StateVarsSwitch(0, false, false);
        private StateVarsString UserDisplay_Text1Sv = new StateVarsString("Test", false, false);

        private StateVarsString UserDisplay_Text2Sv = new StateVarsString("Test", false, false);

        /// <summary>
        /// Every value of this switch gives row 1 white text on black.
        /// </summary>
        private StateVarsSwitch UserDisplay_Text1_ModeSv = new StateVarsSwitch(0, false, false);

        /// <summary>
        /// A value of 0 gives row 2 white text on black. It is read only during a
        /// UserDisplay_Text1_Mode update.
        /// </summary>
        private StateVarsSwitch UserDisplay_Text2_ModeSv = new StateVarsSwitch(0, false, false);

        /// <summary>
        /// The 'Command Handler' delegate. This type is used to cast the various
        /// command handler methods that are placed in the handler map.
        /// </summary>
        /// <param name="SvID"></param>
        public delegate void CommandHandler(OLedSvIds SvID);

        public Dictionary<OLedSvIds, OLEDDrv> DriverObjMap = new Dictionary<OLedSvIds, OLEDDrv>();

        public Dictionary<OLedSvIds, CommandHandler> SvFunctionMap = new Dictionary<OLedSvIds, CommandHandler>();
        public Dictionary<OLedSvIds, object> WindObjMap = new Dictionary<OLedSvIds, object>();
        /// <summary>
        /// Field initializers run before the constructor body, so this map and all the state
        /// variables above already exist when the constructor registers them.
        /// </summary>
        public Dictionary<OLedSvIds, StateVars> SvMap = new Dictionary<OLedSvIds, StateVars>();
        /// <summary>
        /// Stays Blank until the first PopMode update, which casts PopModeSv's byte into this
        /// field.
        /// </summary>
        private InputChannelModes CurrentchannelMode = InputChannelModes.Blank;
        #endregion declaration

        /// <summary>
        /// Keeps only the driver, whatever SvId is passed. The last driver given is the one
        /// ClearScreen and every render use.
        /// </summary>
        public void AddDriverFunction(ushort SvId, OLEDDrv Drv)
        {
            OledMainDriver = Drv;
        }

        /// <summary>
        /// Runs on the calling thread, not through the dispatcher, and throws
        /// NullReferenceException if no driver has been set.
        /// </summary>
        public void ClearScreen()
        {
            OledMainDriver.ClearScreen();
        }

        /// <summary>
        /// Data and float messages take the same path: look up the state variable, decode the
        /// message into it, queue the control update, then queue a render for selected ids. Other
        /// message types go to the base class. Exceptions are logged and 0 is returned in every
        /// case.
        /// </summary>
        public override ushort EntryPointMessage(Message message)
        {
            try
            {
                if (message.MessageType == Message.eMsgType.DataMsg)
                {
                    ushort recSVID = message.SvParamID;
                    // An unknown id leaves State_v null, and that null is what DecodeMessage
                    // receives.
                    SvMap.TryGetValue((OLedSvIds)recSVID, out StateVars State_v);
                    DecodeMessage(message, State_v);
                    // ObjType is read here and passed to the queued call as its objtype argument.
                    int myInt1 = ObjType;
                    if (MyOledRef != null)
                    {
                        // BeginInvoke returns at once, and the update runs later on the control's
                        // UI thread when it is idle. Because this is queued before the render at
                        // the same priority, it runs first, so the snapshot shows the new value.
                        TestBegin1 = MyOledRef.Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle,
                            new UpdateSingleOledStatus(UpdateSingleOled), MyOledRef, myInt1, (OLedSvIds)recSVID);
                        //bull every data entry does not need to generate a render !!!!!
                        switch ((OLedSvIds)recSVID)
                        {
                            case OLedSvIds.FaderDisplay_Text1:
                            case OLedSvIds.FaderDisplay_Text2:
                            case OLedSvIds.FaderDisplay_Text3:
                            case OLedSvIds.FaderDisplay_Text4:
                            case OLedSvIds.FaderDisplay1_Mode:
                            case OLedSvIds.FaderDisplay3_Mode:
                            case OLedSvIds.FaderDisplay4_Mode:
                            case OLedSvIds.BusDisplay1_Mode:
                            case OLedSvIds.BoarderColour:
                            case OLedSvIds.UserDisplay_Text1:
                            case OLedSvIds.UserDisplay_Text2:
                                TestBegin2 = MyOledRef.Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle,
                                    new RenderOledStatus(UpdateRenderOled), MyOledRef);
                                break;
                        }
                    }
                }
                else if (message.MessageType == Message.eMsgType.DataFloatMsg)
                {
                    ushort recSVID = message.SvParamID;
                    SvMap.TryGetValue((OLedSvIds)recSVID, out StateVars State_v);
                    DecodeMessage(message, State_v);
                    int myInt1 = ObjType;
                    if (MyOledRef != null)
                    {
                        TestBegin3 = MyOledRef.Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, new UpdateSingleOledStatus(UpdateSingleOled), MyOledRef, myInt1, (OLedSvIds)recSVID);
                        switch ((OLedSvIds)recSVID)
                        {
                            case OLedSvIds.FaderDisplay_Text1:
                            case OLedSvIds.FaderDisplay_Text3:
                            case OLedSvIds.FaderDisplay_Text4:
                            case OLedSvIds.BusDisplay1_Mode:
                            case OLedSvIds.UserDisplay_Text1:
                            case OLedSvIds.UserDisplay_Text2:
                                TestBegin4 = MyOledRef.Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle,
                                    new RenderOledStatus(UpdateRenderOled), MyOledRef);
                                break;
                        }
                    }
                }
                else
                {
                    // The value the base class returns is discarded, and this method still returns
                    // 0.
                    base.EntryPointMessage(message);
                }
            }
            catch (Exception e)
            {
                // The first line is logged for any exception raised during lookup, decoding or
                // queuing, and the full exception text follows it. Exceptions thrown later inside
                // the queued delegates happen on the dispatcher thread and are not caught here.
                Logger.Write(String.Format("Can't find SV in this Single OLed object {0}", Name), ClassSettings.Default.ProcessName);
                Logger.Write(String.Format(e.ToString()), ClassSettings.Default.ProcessName);
            }
            return 0;
        }

        /// <summary>
        /// Logs and returns null for an id that was never registered, so callers have to check the
        /// result.
        /// </summary>
        public override StateVars getSV(ushort SvNumber)
        {
            SvMap.TryGetValue((OLedSvIds)SvNumber, out StateVars retSvcVarable);
            if (retSvcVarable == null)
            {
                Logger.Write(String.Format("Can't find SV "), ClassSettings.Default.ProcessName);
            }
            return retSvcVarable;
        }

        /// <summary>
        /// Sets a text variable without a message, then queues the same update and render pair as
        /// the float path. An unknown id leaves t null and gives a NullReferenceException. An id
        /// mapped to a switch gives an InvalidCastException. Neither is caught here.
        /// </summary>
        public void updateTextData(UInt16 TextID, string data)
        {
            SvMap.TryGetValue((OLedSvIds)TextID, out StateVars t);
            ((StateVarsString)t).Data = data;
            int myInt1 = ObjType;
            if (MyOledRef != null)
            {
                TestBegin5 = MyOledRef.Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle,
                new UpdateSingleOledStatus(UpdateSingleOled), MyOledRef, myInt1, (OLedSvIds)TextID);
                // Example: updateTextData for FaderDisplay_Text2 updates the control, but no
                // render is queued, so the OLED shows the new text only after the next render.
                switch ((OLedSvIds)TextID)
                {
                    case OLedSvIds.FaderDisplay_Text1:
                    case OLedSvIds.FaderDisplay_Text3:
                    case OLedSvIds.FaderDisplay_Text4:
                    case OLedSvIds.BusDisplay1_Mode:
                    case OLedSvIds.UserDisplay_Text1:
                    case OLedSvIds.UserDisplay_Text2:
                        TestBegin6 = MyOledRef.Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle,
                            new RenderOledStatus(UpdateRenderOled), MyOledRef);
                        break;
                }
            }
        }

        /// <summary>
        /// Accepts any id mapped to a switch variable and queues only the control update. A caller
        /// that wants the hardware refreshed must follow it with updateRenderwhenIdle.
        /// </summary>
        public void updateTextColours(UInt16 TextID, byte data)
        {
            SvMap.TryGetValue((OLedSvIds)TextID, out StateVars sv);
            ((StateVarsSwitch)sv).Data = data;

            int myInt1 = ObjType;
            if (MyOledRef != null)
            {
                TestBegin7 = MyOledRef.Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle,
               new UpdateSingleOledStatus(UpdateSingleOled), MyOledRef, myInt1, (OLedSvIds)TextID);
            }
        }

        /// <summary>
        /// Stores the bus brushes before queuing, so the queued update reads the new brushes.
        /// Calibrate mode writes BusVCAColour to TextColour2_Value and BusVCATextColour to
        /// BackgroundColour2_Value. No render is queued.
        /// </summary>
        public void updateBusextColours(UInt16 TextID, byte data, Brush Busbrush, Brush Bustextbrush)
        {
            SvMap.TryGetValue((OLedSvIds)TextID, out StateVars sv);
            ((StateVarsSwitch)sv).Data = data;
            BusVCAColour = Busbrush;
            BusVCATextColour = Bustextbrush;
            int myInt1 = ObjType;
            if (MyOledRef != null)
            {
                TestBegin8 = MyOledRef.Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle,
               new UpdateSingleOledStatus(UpdateSingleOled), MyOledRef, myInt1, (OLedSvIds)TextID);
            }
        }

        /// <summary>
        /// Stores the three brushes used by the VCA and Undefined modes before queuing the update.
        /// They are cast to SolidColorBrush there, so any other Brush type throws
        /// InvalidCastException on the dispatcher thread.
        /// </summary>
        public void updateVCATextColours(UInt16 TextID, byte data, Brush VCAbrush, Brush VCAtextbrush,Brush BusName)
        {
            SvMap.TryGetValue((OLedSvIds)TextID, out StateVars sv);
            ((StateVarsSwitch)sv).Data = data;
            VCAColour = VCAbrush;
            VCATextColour = VCAtextbrush;
            BvTextColour = BusName;
            int myInt1 = ObjType;
            if (MyOledRef != null)
            {
                TestBegin9 = MyOledRef.Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle,
                    new UpdateSingleOledStatus(UpdateSingleOled), MyOledRef, myInt1, (OLedSvIds)TextID);
            }
        }

        /// <summary>
        /// Queues a render only, whatever TextID is. Each call queues its own render, and every
        /// render resends the whole frame.
        /// </summary>
        public void updateRenderwhenIdle(UInt16 TextID)
        {
            if (MyOledRef != null)
            {
                TestBegin10 = MyOledRef.Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle,
               new RenderOledStatus(UpdateRenderOled), MyOledRef);
            }
        }

        /// <summary>
        /// Matches UpdateRenderOled so the method can be passed to BeginInvoke.
        /// </summary>
        private delegate void RenderOledStatus(MelriRa.ColourOled_96_96 display);

        /// <summary>
        /// Sized 96×96 at 96 DPI, so one layout unit maps to one pixel. This single bitmap is
        /// reused by every render.
        /// </summary>
        private RenderTargetBitmap bmp = new RenderTargetBitmap(96, 96, 96, 96, PixelFormats.Pbgra32);
        /// <summary>
        /// 96 × 96 pixels at 2 bytes each for Bgr565, which is 18432 bytes, the size of one full
        /// frame sent to the driver.
        /// </summary>
        private byte[] BitmapBytes = new byte[96 * 96 * 2];
        private byte[] RenderedMap;
        /// <summary>
        /// Holds the format-converted copy from the most recent render.
        /// </summary>
        private FormatConvertedBitmap newbmp;

        /// <summary>
        /// Runs on the control's dispatcher thread. It renders the control into bmp, converts the
        /// result to Bgr565 and copies the pixels into BitmapBytes with a stride of 192. That
        /// stride is 96 pixels × 2 bytes, and 192 × 96 rows fills the 18432-byte buffer exactly.
        /// The buffer then goes to the driver.
        /// </summary>
        private void UpdateRenderOled(MelriRa.ColourOled_96_96 display)
        {

            // Any failure in this sequence, including a driver that was never set, drops this
            // frame. The next queued render starts from the beginning again.
            try
            {
                //// Triggers a render to be painted telling the xaml to update
                bmp.Render(display);
                //create the bitmap in local scope change the colours to bg5565
                newbmp = new FormatConvertedBitmap(bmp, PixelFormats.Bgr565, new BitmapPalette(bmp, 256), 0);
                // clear the render buffer to take a snapshot
                Array.Clear(BitmapBytes, 0, BitmapBytes.Length);
                // copy the result to the byte array for a screen transfer
                newbmp.CopyPixels(BitmapBytes, 192, 0);
                // Transfer the data to the display using the driver
                OledMainDriver.UpdateImage(BitmapBytes);
            }

            catch (Exception e)
            {
                // Render errors go only to the console, not to the application log used elsewhere
                // in this class.
                Console.WriteLine(e);           // log exception
            }
        }

        #region DisplayUpdate

        /// <summary>
        /// Matches UpdateSingleOled's parameters so BeginInvoke can pass the control, the object
        /// type and the id.
        /// </summary>
        private delegate void UpdateSingleOledStatus(UserControl r, int objtype, OLedSvIds SvID);
        /// <summary>
        /// Chooses the brushes for all four text rows from FaderDisplay1_ModeSv. Every branch sets
        /// all eight brushes, so the result never depends on the previous mode.
        /// </summary>
        private void UpdateSingleOledDisplayMode(UserControl control)
        {
            var r = (MelriRa.ColourOled_96_96)control;
            switch (FaderDisplay1_ModeSv.Data)
            {
                case (byte)OLED_Mode.FaderOled_Active:
                    r.BackgroundColour1_Value = Brushes.Black;
                    r.TextColour1_Value = Brushes.Gray;
                    r.TextColour2_Value = Brushes.Black;
                    r.BackgroundColour2_Value = Brushes.Black;
                    r.BackgroundColour3_Value = Brushes.Black;
                    r.TextColour3_Value = Brushes.White;
                    r.BackgroundColour4_Value = Brushes.Black;
                    r.TextColour4_Value = Brushes.White;
                    break;

                case (byte)OLED_Mode.FaderOled_Normal:
                    r.BackgroundColour1_Value = Brushes.DarkGray;
                    r.TextColour1_Value = Brushes.Black;
                    r.TextColour2_Value = Brushes.Black;
                    r.BackgroundColour2_Value = Brushes.Black;
                    r.BackgroundColour3_Value = Brushes.Black;
                    r.TextColour3_Value = Brushes.White;
                    r.BackgroundColour4_Value = Brushes.Black;
                    r.TextColour4_Value = Brushes.White;
                    break;

                case (byte)OLED_Mode.FaderOled_Snapshot_Selected:
                    r.BackgroundColour1_Value = Brushes.Black;
                    r.TextColour1_Value = Brushes.White;
                    r.TextColour2_Value = Brushes.Black;
                    r.BackgroundColour2_Value = Brushes.Black;
                    r.BackgroundColour3_Value = Brushes.Black;
                    r.TextColour3_Value = Brushes.Black;
                    r.BackgroundColour4_Value = Brushes.Black;
                    r.TextColour4_Value = Brushes.Black;
                    break;
                case (byte)OLED_Mode.FaderOled_Snapshot_NSelected:
                    r.BackgroundColour1_Value = Brushes.Black;
                    r.TextColour1_Value = Brushes.White;
                    r.TextColour2_Value = Brushes.Black;
                    r.BackgroundColour2_Value = Brushes.Black;
                    r.BackgroundColour3_Value = Brushes.Black;
                    r.TextColour3_Value = Brushes.White;
                    r.BackgroundColour4_Value = Brushes.Black;
                    r.TextColour4_Value = Brushes.White;
                    break;

                // Takes row 1 from the stored VCA brushes, which are null until
                // updateVCATextColours sets them.
                case (byte)OLED_Mode.FaderOled_VCAMode:
                    r.BackgroundColour1_Value = (SolidColorBrush)VCAColour;
                    r.TextColour1_Value = (SolidColorBrush)VCATextColour;
                    r.TextColour2_Value = Brushes.Black;
                    r.BackgroundColour2_Value = Brushes.Black;
                    r.BackgroundColour3_Value = Brushes.Black;
                    r.TextColour3_Value = Brushes.White;
                    r.BackgroundColour4_Value = Brushes.Black;
                    r.TextColour4_Value = Brushes.White;
                    break;

                // Row 1 colours follow PopModeSv and row 2 comes from the bus brushes. A change to
                // PopMode alone does not rerun this code; it takes effect at the next
                // FaderDisplay1_Mode update.
                case (byte)OLED_Mode.FaderOled_Calibrate:
                    switch (PopModeSv.Data)
                    {
                        case (byte)ChannelPopCal.Destroyed:
                        case (byte)ChannelPopCal.Lock_Req:
                        case (byte)ChannelPopCal.Locked:
                            r.TextColour1_Value = Brushes.OrangeRed;
                            r.BackgroundColour1_Value = Brushes.Black;
                            r.BackgroundColour3_Value = Brushes.Black;
                            r.TextColour3_Value = Brushes.White;
                            r.BackgroundColour4_Value = Brushes.Black;
                            r.TextColour4_Value = Brushes.White;
                            break;

                        case (byte)ChannelPopCal.Created:
                        case (byte)ChannelPopCal.Calib:
                        case (byte)ChannelPopCal.FadeUp:
                            r.TextColour1_Value = Brushes.Yellow;
                            r.BackgroundColour1_Value = Brushes.Black;
                            r.BackgroundColour3_Value = Brushes.Black;
                            r.TextColour3_Value = Brushes.White;
                            r.BackgroundColour4_Value = Brushes.Black;
                            r.TextColour4_Value = Brushes.White;
                            break;

                        case (byte)ChannelPopCal.None:
                            r.TextColour1_Value = Brushes.DarkGray;
                            r.BackgroundColour1_Value = Brushes.Black;
                            r.BackgroundColour3_Value = Brushes.Black;
                            r.TextColour3_Value = Brushes.White;
                            r.BackgroundColour4_Value = Brushes.Black;
                            r.TextColour4_Value = Brushes.White;
                            break;

                        case (byte)ChannelPopCal.Unlock_Req:
                        case (byte)ChannelPopCal.NewLoc:
                            r.TextColour1_Value = Brushes.Green;
                            r.BackgroundColour1_Value = Brushes.Yellow;
                            r.BackgroundColour3_Value = Brushes.Black;
                            r.TextColour3_Value = Brushes.White;
                            r.BackgroundColour4_Value = Brushes.Black;
                            r.TextColour4_Value = Brushes.White;
                            break;

                        // Any PopModeSv value not listed above gives black text on a white
                        // background.
                        default:
                            r.TextColour1_Value = new SolidColorBrush(Colors.Black);
                            r.BackgroundColour1_Value = Brushes.White;
                            r.BackgroundColour3_Value = Brushes.Black;
                            r.TextColour3_Value = Brushes.White;
                            r.BackgroundColour4_Value = Brushes.Black;
                            r.TextColour4_Value = Brushes.White;
                            break;
                    }
                    // update the bus part
                    r.TextColour2_Value = (SolidColorBrush)BusVCAColour;
                    r.BackgroundColour2_Value = (SolidColorBrush)BusVCATextColour;

                    break;

                // Row 2's background comes from the BvTextColour brush passed to
                // updateVCATextColours.
                case (byte)OLED_Mode.FaderOled_Undefined:
                    r.BackgroundColour1_Value = (SolidColorBrush)VCAColour;
                    r.TextColour1_Value = (SolidColorBrush)VCATextColour;
                    r.BackgroundColour2_Value = (SolidColorBrush)BvTextColour;
                    r.TextColour2_Value = Brushes.Black;
                    r.BackgroundColour3_Value = Brushes.Black;
                    r.TextColour3_Value = Brushes.Black;
                    r.BackgroundColour4_Value = Brushes.Black;
                    r.TextColour4_Value = Brushes.Black;
                    break;

                // All three muted variants share one OrangeRed row 1 scheme.
                case (byte)OLED_Mode.FaderOled_Muted:
                case (byte)OLED_Mode.FaderOled_MutedWhenSelected:
                case (byte)OLED_Mode.FaderOled_MutedWhenSNSelected:
                    r.BackgroundColour1_Value = Brushes.OrangeRed;
                    r.TextColour1_Value = Brushes.Black;
                    r.TextColour2_Value = Brushes.Black;
                    r.BackgroundColour2_Value = Brushes.Black;
                    r.BackgroundColour3_Value = Brushes.Black;
                    r.TextColour3_Value = Brushes.White;
                    r.BackgroundColour4_Value = Brushes.Black;
                    r.TextColour4_Value = Brushes.White;
                    break;

                // All three after-muted variants share a yellow row 1 background.
                case (byte)OLED_Mode.FaderOled_AfterMuted:
                case (byte)OLED_Mode.FaderOled_AfterMutedWhenSelected:
                case (byte)OLED_Mode.FaderOled_AfterMutedWhenSNSelected:
                    r.BackgroundColour1_Value = Brushes.Yellow;
                    r.TextColour1_Value = Brushes.Black;
                    r.TextColour2_Value = Brushes.Black;
                    r.BackgroundColour2_Value = Brushes.Black;
                    r.BackgroundColour3_Value = Brushes.Black;
                    r.TextColour3_Value = Brushes.White;
                    r.BackgroundColour4_Value = Brushes.Black;
                    r.TextColour4_Value = Brushes.White;
                    break;

                case (byte)OLED_Mode.FaderOled_AfterSoloed:
                case (byte)OLED_Mode.FaderOled_AfterSoloedSelected:
                    r.BackgroundColour1_Value = Brushes.Green;
                    r.TextColour1_Value = Brushes.Yellow;
                    r.TextColour2_Value = Brushes.Black;
                    r.BackgroundColour2_Value = Brushes.Black;
                    r.BackgroundColour3_Value = Brushes.Black;
                    r.TextColour3_Value = Brushes.White;
                    r.BackgroundColour4_Value = Brushes.Black;
                    r.TextColour4_Value = Brushes.White;
                    break;
                // Any mode byte not matched above falls back to white text on black.
                default:
                    r.BackgroundColour1_Value = new SolidColorBrush(Colors.Black);
                    r.TextColour1_Value = Brushes.White;
                    r.TextColour2_Value = Brushes.Black;
                    r.BackgroundColour2_Value = Brushes.Black;
                    r.BackgroundColour3_Value = Brushes.Black;
                    r.TextColour3_Value = Brushes.White;
                    r.BackgroundColour4_Value = Brushes.Black;
                    r.TextColour4_Value = Brushes.White;
                    break;
            }
        }

        /// <summary>
        /// Writes the same eight control brushes as the fader scheme, keyed on BusDisplay1_ModeSv.
        /// Whichever of FaderDisplay1_Mode or BusDisplay1_Mode was processed last decides the
        /// colours shown.
        /// </summary>
        private void UpdateSingleOledBusDisplayMode(UserControl control)
        {
            var r = (MelriRa.ColourOled_96_96)control;
            switch (BusDisplay1_ModeSv.Data)
            {
                case (byte)OLED_Mode.BusOled_Active:
                    r.BackgroundColour1_Value = Brushes.DodgerBlue;
                    r.TextColour1_Value = Brushes.Black;
                    r.TextColour2_Value = Brushes.Black;
                    r.BackgroundColour2_Value = Brushes.Black;
                    r.BackgroundColour3_Value = Brushes.Black;
                    r.TextColour3_Value = Brushes.White;
                    r.BackgroundColour4_Value = Brushes.Black;
                    r.TextColour4_Value = Brushes.White;
                    break;

                case (byte)OLED_Mode.BusOled_Normal:
                    r.BackgroundColour1_Value = Brushes.Magenta;
                    r.TextColour1_Value = Brushes.Black;
                    r.TextColour2_Value = Brushes.Black;
                    r.BackgroundColour2_Value = Brushes.Black;
                    r.BackgroundColour3_Value = Brushes.Black;
                    r.TextColour3_Value = Brushes.White;
                    r.BackgroundColour4_Value = Brushes.Black;
                    r.TextColour4_Value = Brushes.White;
                    break;

                case (byte)OLED_Mode.BusOled_Selected:
                    r.BackgroundColour1_Value = Brushes.Yellow;
                    r.TextColour1_Value = Brushes.Black;
                    r.TextColour2_Value = Brushes.Black;
                    r.BackgroundColour2_Value = Brushes.Black;
                    r.BackgroundColour3_Value = Brushes.Black;
                    r.TextColour3_Value = Brushes.White;
                    r.BackgroundColour4_Value = Brushes.Black;
                    r.TextColour4_Value = Brushes.White;
                    break;

                case (byte)OLED_Mode.BusOled_MuteSolo_Selected:
                case (byte)OLED_Mode.BusOled_MuteSolo_NSelected:
                case (byte)OLED_Mode.BusOled_Muted_Selected:
                case (byte)OLED_Mode.BusOled_Muted_NSelected:
                    r.BackgroundColour1_Value = Brushes.Olive;
                    r.TextColour1_Value = Brushes.White;
                    r.TextColour2_Value = Brushes.Black;
                    r.BackgroundColour2_Value = Brushes.Black;
                    r.BackgroundColour3_Value = Brushes.Black;
                    r.TextColour3_Value = Brushes.White;
                    r.BackgroundColour4_Value = Brushes.Black;
                    r.TextColour4_Value = Brushes.White;
                    break;

                default:
                    r.BackgroundColour1_Value = new SolidColorBrush(Colors.Black);
                    r.TextColour1_Value = Brushes.White;
                    r.TextColour2_Value = Brushes.Black;
                    r.BackgroundColour2_Value = Brushes.Black;
                    r.BackgroundColour3_Value = Brushes.Black;
                    r.TextColour3_Value = Brushes.White;
                    r.BackgroundColour4_Value = Brushes.Black;
                    r.TextColour4_Value = Brushes.White;
                    break;
            }
        }

        /// <summary>
        /// Row 1 gets white on black whatever its mode. Row 2 is set only when its mode is 0, so
        /// any other value leaves row 2's brushes as they were.
        /// </summary>
        private void UpdateSingleOledDisplayUserMode(UserControl control)
        {
            var r = (MelriRa.ColourOled_96_96)control;
            switch (UserDisplay_Text1_ModeSv.Data)
            {
                default:
                    r.UserTextColour1_Value = Brushes.White;
                    r.UserBackgroundColour1_Value = Brushes.Black;
                    break;
            }
            switch (UserDisplay_Text2_ModeSv.Data)
            {
                case 0:
                    r.UserTextColour2_Value = Brushes.White;
                    r.UserBackgroundColour2_Value = Brushes.Black;
                    break;
            }
        }

        /// <summary>
        /// Runs on the UI thread. It applies the layout from DisplayTypeSv on every call, then
        /// copies only the value or scheme for the id that changed.
        /// </summary>
        private void UpdateSingleOled(UserControl control, int objtype, OLedSvIds SvID)
        {
            var r = (MelriRa.ColourOled_96_96)control;
            // The layout is reapplied whatever the id is. BackgroundImage and GeqDisplay are
            // collapsed in both layouts.
            switch (DisplayTypeSv.Data)
            {
                // FaderDisplay
                case 0:
                    r.BackgroundImage.Visibility = Visibility.Collapsed;
                    r.GeqDisplay.Visibility = Visibility.Collapsed;
                    r.UserButtonDisplay.Visibility = Visibility.Collapsed;
                    r.FaderDisplay.Visibility = Visibility.Visible;
                    break;

                // UserDisplay
                case 1:
                    r.BackgroundImage.Visibility = Visibility.Collapsed;
                    r.GeqDisplay.Visibility = Visibility.Collapsed;
                    r.UserButtonDisplay.Visibility = Visibility.Visible;
                    r.FaderDisplay.Visibility = Visibility.Collapsed;
                    break;
            }

            //*****************************  Application Logic *********************************************
            switch (SvID)
            {
                // Only the cached mode changes here; no control property is touched.
                case OLedSvIds.PopMode:
                    CurrentchannelMode = (InputChannelModes)PopModeSv.Data;
                    break;

                // Nothing more is needed here, because the layout switch above has already applied
                // the new display type.
                case OLedSvIds.DisplayType:
                    break;

                case OLedSvIds.FaderDisplay_Text1:
                    r.FaderDisplay_Text1_Value = FaderDisplay_Text1Sv.Data;
                    break;

                case OLedSvIds.FaderDisplay_Text2:
                    r.FaderDisplay_Text2_Value = FaderDisplay_Text2Sv.Data;
                    break;

                case OLedSvIds.FaderDisplay_Text3:
                    r.FaderDisplay_Text3_Value = FaderDisplay_Text3Sv.Data;
                    break;

                case OLedSvIds.FaderDisplay_Text4:
                    r.FaderDisplay_Text4_Value = FaderDisplay_Text4Sv.Data;
                    break;

                case OLedSvIds.UserDisplay_Text1:
                    r.UserDisplay_Text1_Value = UserDisplay_Text1Sv.Data;
                    break;

                case OLedSvIds.UserDisplay_Text2:
                    r.UserDisplay_Text2_Value = UserDisplay_Text2Sv.Data;
                    break;

                case OLedSvIds.FaderDisplay1_Mode:
                    UpdateSingleOledDisplayMode(r);
                    break;

                case OLedSvIds.BusDisplay1_Mode:
                    UpdateSingleOledBusDisplayMode(r);
                    break;

                case OLedSvIds.UserDisplay_Text1_Mode:
                    UpdateSingleOledDisplayUserMode(r);
                    break;

                // Off hides the border. The four colours show it, with Cyan drawn as LightCyan.
                // Any other value leaves the border's visibility and colour unchanged.
                case OLedSvIds.BoarderColour:
                    switch (BoarderColourSv.Data)
                    {
                        case (int)BorderColours.Off:
                            r.DisplayBoarder.Visibility = Visibility.Collapsed;
                            break;

                        case (int)BorderColours.Yellow:
                            r.DisplayBoarder.Visibility = Visibility.Visible;
                            r.BoarderColour_Value = Brushes.Yellow;
                            break;

                        case (int)BorderColours.Red:
                            r.DisplayBoarder.Visibility = Visibility.Visible;
                            r.BoarderColour_Value = Brushes.Red;
                            break;

                        case (int)BorderColours.Green:
                            r.DisplayBoarder.Visibility = Visibility.Visible;
                            r.BoarderColour_Value = Brushes.Green;
                            break;

                        case (int)BorderColours.Cyan:
                            r.DisplayBoarder.Visibility = Visibility.Visible;
                            r.BoarderColour_Value = Brushes.LightCyan;
                            break;
                    }
                    break;
            }
        }

        #endregion DisplayUpdate
    }
}
