/*
 * A borderless, topmost window that starts pushed above the screen and slides down as a menu
 * extension holding control buttons and a collapsible number pad. Each button press or release is
 * mapped by the button's Name to a hardware event id and sent, with a one-byte pressed/released
 * block, to the surface data model's HardwareEventFunction. A vertical drag over the button area
 * moves this window and every central window together. On release or leave, MoveCentralWindows
 * animates them either up to the hidden position or down to App.CentralTop. Factory hands out one
 * shared instance, and the number pad toggle changes MenuextensionHeight, which sets how far up
 * later hide animations go.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Galritra.Objects;
using Microsoft.Practices.EnterpriseLibrary.Logging;


namespace Etype_CentreSurface
{
    //-----------------------------------------------------------------------------
    public partial class MenuExtensionCDC5 : Window
    {
        /// <summary>
        /// How far above the screen top the window sits when hidden; the window is 2.25 screen
        /// heights tall, so with CentralScrenHeight 400 and NotificationbarHeight 30 this is 900 -
        /// 30 - 2 = 868, leaving a 32 px strip visible. The constructor's UpdateNumpad call
        /// overwrites this initial value.
        /// </summary>
        private double MenuextensionHeight = BaseObject.CentralScrenHeight * 2.25 - BaseObject.NotificationbarHeight - 2;
        /// <summary>
        /// Set false when the extension is hidden and true when it is shown;
        /// SolidColourBorder_MouseUp passes it to MoveCentralWindows so that a release on the bar
        /// flips the current state.
        /// </summary>
        public bool IShown = false;
        CentreSurfaceDm MyCDM;
        /// <summary>
        /// Created once by Factory; on later calls the cdm argument is ignored and the existing
        /// window is reused.
        /// </summary>
        static MenuExtensionCDC5 instance;

        //-----------------------------------------------------------------------------
        public MenuExtensionCDC5(CentreSurfaceDm cdm)
        {
            this.InitializeComponent();                      
            MyCDM = cdm;
            this.Height = BaseObject.CentralScrenHeight * 2.25;
            this.Width = BaseObject.CentralScreenWidth;
            // padpressed starts at 0, so this call collapses the number pad and shrinks
            // MenuextensionHeight; it has to run before Top is set from that height.
            UpdateNumpad();

            Top = -MenuextensionHeight;
            Left = App.CentralLeft;
            WindowStyle = System.Windows.WindowStyle.None;
            ResizeMode = System.Windows.ResizeMode.NoResize;
            Topmost = true;     
        }

        //-----------------------------------------------------------------------------
        public static MenuExtensionCDC5 Factory(CentreSurfaceDm cdm)
        {
            if (instance == null)
            {
                instance = new MenuExtensionCDC5(cdm);
            }
            // Runs on every Factory call, new or reused, so the window is brought to the front
            // each time.
            instance.Activate();
            return instance;

        }
      
        //Button Method
        //-----------------------------------------------------------------------------
        private void OnButtonMouseDown(object sender, MouseButtonEventArgs e)
        {

            if (e != null) //If Mouse is Down
            {
                // A button name that matches no case in ProcessGuiMessage leaves this 0 and that
                // value is still sent.
                BaseObject.HardwareEventIds EncoderHardwareID = 0; //set HardwareId to 0
                try
                {
                    // The data model is taken from the client thread rather than MyCDM; a failed
                    // cast or a null reference is caught below and only logged.
                    CentreSurfaceDm sDm = (CentreSurfaceDm)MainWindow.ClientThread.SurfaceDM; //get a referance
                    byte[] DataBlock = new byte[1];
                    DataBlock[0] = 1; //tell locallydev that the button is pressed
                    EncoderHardwareID = ProcessGuiMessage(EncoderHardwareID, sDm, DataBlock, ((Button)sender).Name); //send to encoder and return EncoderId
                    // Reached only when the send succeeded, so the base handler is skipped after
                    // an exception.
                    base.OnMouseDown(e);
                }
                catch (Exception ex)
                {
                    // Logs the method name, the line reported by the exception helper and the full
                    // exception text.
                    Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.",
                    System.Reflection.MethodBase.GetCurrentMethod().Name,
                    SharedResources.ExceptionHelper.GetExceptionLine(ex),
                    ex.ToString()));
                }
            }
        }

        //-----------------------------------------------------------------------------
        private void OnButtonMouseUp(object sender, MouseButtonEventArgs e)
        {
            if (e != null) //if button is up
            {
                BaseObject.HardwareEventIds EncoderHardwareID = 0; //set HardwareId to 0
                try
                {
                    CentreSurfaceDm sDm = (CentreSurfaceDm)MainWindow.ClientThread.SurfaceDM;//get a referance
                    byte[] DataBlock = new byte[1];
                    DataBlock[0] = 0; //tell locallydev the button is up
                    EncoderHardwareID = ProcessGuiMessage(EncoderHardwareID, sDm, DataBlock, ((Button)sender).Name);  //send to encoder and return EncoderId
                    base.OnMouseUp(e);
                }
                catch (Exception ex)
                {
                    // Unlike the press handler, this log call uses the overload that also passes
                    // the process name as the category.
                    Logger.Write(string.Format("Exception {0}", ex), MelriRa.Properties.ClassSettings.Default.ProcessName);
                }
            }
        }

        //Encoder,Hardware 
        //-----------------------------------------------------------------------------
        private BaseObject.HardwareEventIds ProcessGuiMessage(BaseObject.HardwareEventIds EncoderHardwareID, CentreSurfaceDm sDm, byte[] DataBlock, string ButtonName)
        {
            //Set HardwareIds => for encoder           
            switch (ButtonName)
            {
                // Cases match the x:Name of the buttons in the XAML, so renaming a button there
                // changes which id, if any, it sends.
                case "Store":
                    EncoderHardwareID = BaseObject.HardwareEventIds.CtrlBtn_STORE;
                    break;
                case "Last":
                    EncoderHardwareID = BaseObject.HardwareEventIds.CtrlBtn_LAST;
                    break;
                case "Next":
                    EncoderHardwareID = BaseObject.HardwareEventIds.CtrlBtn_NEXT;
                    break;
                case "Up":
                    EncoderHardwareID = BaseObject.HardwareEventIds.CtrlBtn_UP;
                    break;
                case "Down":
                    EncoderHardwareID = BaseObject.HardwareEventIds.CtrlBtn_DOWN;
                    break;
                case "Update":
                    EncoderHardwareID = BaseObject.HardwareEventIds.CtrlBtn_UPDATE;
                    break;
                case "Numpad0":
                    EncoderHardwareID = BaseObject.HardwareEventIds.CtrlBtn_0;
                    break;
                case "Numpad1":
                    EncoderHardwareID = BaseObject.HardwareEventIds.CtrlBtn_1;
                    break;
                case "Numpad2":
                    EncoderHardwareID = BaseObject.HardwareEventIds.CtrlBtn_2;
                    break;
                case "Numpad3":
                    EncoderHardwareID = BaseObject.HardwareEventIds.CtrlBtn_3;
                    break;
                case "Numpad4":
                    EncoderHardwareID = BaseObject.HardwareEventIds.CtrlBtn_4;
                    break;
                case "Numpad5":
                    EncoderHardwareID = BaseObject.HardwareEventIds.CtrlBtn_5;
                    break;
                case "Numpad6":
                    EncoderHardwareID = BaseObject.HardwareEventIds.CtrlBtn_6;
                    break;
                case "Numpad7":
                    EncoderHardwareID = BaseObject.HardwareEventIds.CtrlBtn_7;
                    break;
                case "Numpad8":
                    EncoderHardwareID = BaseObject.HardwareEventIds.CtrlBtn_8;
                    break;
                case "Numpad9":
                    EncoderHardwareID = BaseObject.HardwareEventIds.CtrlBtn_9;
                    break;
                case "NumpadEX1":
                    EncoderHardwareID = BaseObject.HardwareEventIds.CtrlBtn_POINT;
                    break;
                case "NumpadEX2":
                    EncoderHardwareID = BaseObject.HardwareEventIds.CtrlBtn_MINUUS;
                    break;


            }
            // Called for every name, matched or not, with the block as built by the handler: 1 for
            // pressed, 0 for released.
            sDm.HardwareEventFunction(DataBlock, EncoderHardwareID); //send to encoder, encoderid, Datablock
            return EncoderHardwareID; //return id
        }

        //Menu Extension Movement
        //***********************************************************************************************
        bool AreaMouseDown = false;
        /// <summary>
        /// Screen pixel positions from the Windows Forms cursor, not WPF device-independent
        /// coordinates.
        /// </summary>
        System.Drawing.Point AreaMouseStartPoint;
        System.Drawing.Point AreaMouseEndPoint;
        double XOffsetLeft;
        double YOffsetTop;

        /// <summary>
        /// Replaced by an identity transform on each press, which clears any render offset left
        /// from earlier.
        /// </summary>
        TranslateTransform AreaTransform;
        bool MovingUp = false;
        /// <summary>
        /// DirectionSet and IsVertical lock the gesture to one axis on the first move after a
        /// press; MovingUp, worked out from LastOffset and direction, picks the final state on
        /// release.
        /// </summary>
        bool DirectionSet = false;
        bool IsVertical = false;
        double LastOffset = 0;
        int direction = 0;


        //-----------------------------------------------------------------------------
        void AreaForButtons_MouseDown(object sender, MouseButtonEventArgs e)
        {
            AreaTransform = new TranslateTransform();
            AreaTransform.X = 0;
            AreaTransform.Y = 0;
            RenderTransform = AreaTransform;

            AreaMouseStartPoint = System.Windows.Forms.Cursor.Position;
            LastOffset = YOffsetTop;
            // Clearing the animations on Top is needed because an animated Top overrides the
            // values assigned in MouseMove; without it the windows would not follow the drag.
            BeginAnimation(Window.TopProperty, null);
            foreach (Window CW in CentreSurfaceDm.DM.CentralWindows)
            {
                CW.BeginAnimation(Window.TopProperty, null);
            }
            AreaMouseDown = true;
            MovingUp = false;
            DirectionSet = false;
            
        }

        //-----------------------------------------------------------------------------
        void AreaForButtons_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (AreaMouseDown == true)
            {
                AreaMouseEndPoint = System.Windows.Forms.Cursor.Position;
                // Offsets are taken from the press point, so they are the total drag so far and
                // not the change since the last event.
                XOffsetLeft = AreaMouseEndPoint.X - AreaMouseStartPoint.X;
                YOffsetTop = AreaMouseEndPoint.Y - AreaMouseStartPoint.Y;

                // The first move event only picks the axis: with dx 5 and dy -3 the gesture is
                // horizontal and later moves do nothing until release; ties, including 0 and 0,
                // count as vertical.
                if (DirectionSet == true)
                {
                    if (IsVertical == true)
                    {

                        // Only upward drags move anything, and Top is set to the raw offset rather
                        // than added to the starting Top: a 120 px upward drag gives Top = -120
                        // for this window and all central windows.
                        if (YOffsetTop < 0)
                        {
                            Top = YOffsetTop;
                            foreach (Window CW in CentreSurfaceDm.DM.CentralWindows)
                            {
                                CW.Top = YOffsetTop;
                            }
                            // Previous minus current offset: going from -50 to -80 gives 30, so
                            // MovingUp is set; a zero difference leaves MovingUp as it was.
                            direction = (int)LastOffset - (int)YOffsetTop;
                            if (direction > 0)
                            {
                                MovingUp = true;
                            }
                            else if (direction < 0)
                            {
                                MovingUp = false;
                            }
                            LastOffset = YOffsetTop;
                        }
                    }
                    else
                    {
                     
                    }
                }
                else
                {
                    DirectionSet = true;
                    if (Math.Abs(XOffsetLeft) > Math.Abs(YOffsetTop))
                    {
                        IsVertical = false;                        
                    }
                    else
                    {
                        IsVertical = true;
                    }
                }
            }
        }

        //-----------------------------------------------------------------------------
        void AreaForButtons_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // Marked handled so the release does not route further.
            e.Handled = true;
            if (AreaMouseDown == true)
            {
                LastOffset = 0;
                AreaMouseDown = false;
                // A last movement upward hides the extension; otherwise it is shown.
                MoveCentralWindows(MovingUp, true);
            }
        }

        //-----------------------------------------------------------------------------
        void AreaForButtons_MouseLeave(object sender, MouseEventArgs e)
        {
            if (AreaMouseDown == true)
            {
                // Leaving the area mid-drag ends the gesture the same way as a release.
                AreaMouseDown = false;
                LastOffset = 0;
                MoveCentralWindows(MovingUp, true);
            }
        }

        //Movement for Menu Extension
        //************************************************************************************************

        //-----------------------------------------------------------------------------
        public void MoveCentralWindows(bool IsMoved, bool IsCueW = true)
        {
            //they have been moved and menu extension needs to be shown
            if (IsMoved)
            {
                IShown = false;
                // Any digits typed into the number pad display are cleared whenever the extension
                // is hidden.
                MyCDM._numberPadDisplay.ClearString();               
                // Central windows go one screen height above the top while this window goes to
                // -MenuextensionHeight, both over 0.4 s; that target depends on whether the number
                // pad is open.
                DoubleAnimation CentralWindowAnimation = new DoubleAnimation(-BaseObject.CentralScrenHeight, new System.Windows.Duration(TimeSpan.FromSeconds(.4)));
                foreach (Window CW in CentreSurfaceDm.DM.CentralWindows)
                {
                    CW.BeginAnimation(Window.TopProperty, CentralWindowAnimation);
                }
                CentralWindowAnimation = new DoubleAnimation(-MenuextensionHeight, new System.Windows.Duration(TimeSpan.FromSeconds(.4)));
                BeginAnimation(Window.TopProperty, CentralWindowAnimation);

                MyCDM.CentreScreenStatus.CueListDisplay = true;
                MyCDM.CentreScreenStatus.MenuDisplay = true;
                MyCDM.AutomationController.CentreTouchScreenFunction(0);
                // IShown is always false at this point, so the LED update always receives false
                // here.
                MyCDM.MonitorControllerProperty.MenuClosedUpdateLeds(IShown);
            }
            else//They have not been moved and the menu extension need to be closed
            {
                IShown = true;               
                // One animation object drives the central windows and this window to the same
                // App.CentralTop.
                DoubleAnimation CentralWindowAnimation = new DoubleAnimation(App.CentralTop, new System.Windows.Duration(TimeSpan.FromSeconds(.4)));
                foreach (Window CW in CentreSurfaceDm.DM.CentralWindows)
                {
                    CW.BeginAnimation(Window.TopProperty, CentralWindowAnimation);
                }
                BeginAnimation(Window.TopProperty, CentralWindowAnimation);

                //bring it also forward onto focus
                Topmost = true;
                Focus();

                var t = MyCDM.MainMenu.WindowsBackHistory.GetBackList();
                // The first back-history window gets focus only when the history holds more than
                // one entry.
                if (t.Count > 1)
                {
                    t[0].Focus();
                }

                if (IsCueW == true && t.Count > 0)
                {
                    // With IsCueW true and a CueWindow at the front of the history, the cue list
                    // display flag is cleared.
                    if (t[0].GetType() == typeof(CueWindow))
                        this.MyCDM.CentreScreenStatus.CueListDisplay = false;
                }
                MyCDM.AutomationController.CentreTouchScreenFunction(0);
            }
        }

      
        //Numpad
        //==========================================================================
        bool previewmenubarmove = false;
        /// <summary>
        /// Says what the next UpdateNumpad call will do: 0 collapses the pad, 1 expands it.
        /// </summary>
        int padpressed = 0;

        //-----------------------------------------------------------------------------
        private void Numberpadtitle_MouseDown(object sender, MouseButtonEventArgs e)
        {
            UpdateNumpad();
        }

        //-----------------------------------------------------------------------------
        private void UpdateNumpad()
        {
            if (padpressed == 0)
            {
                Menutxt3.Text = "Show Number Pad";
                NumPad.Height = 30;
                // Collapsing shortens the hidden offset by 264.75; using the earlier example, 868
                // - 264.75 = 603.25, so the window hides at Top = -603.25.
                MenuextensionHeight = (BaseObject.CentralScrenHeight * 2.25) - 264.75 - BaseObject.NotificationbarHeight - 2;
                padpressed = 1;
            }
            else
            {
                Menutxt3.Text = "Hide Number Pad";
                // Expanding restores the full hidden offset, which takes effect at the next hide
                // animation.
                NumPad.Height = 383;
                MenuextensionHeight = BaseObject.CentralScrenHeight * 2.25 - BaseObject.NotificationbarHeight - 2;
                padpressed = 0;
            }
        }


        //Menu Extensionbar
        //==========================================================================

        //-----------------------------------------------------------------------------
        private void SolidColourBorder_PreviewMouseMove(object sender, MouseEventArgs e)
        {

        }
       
        //-----------------------------------------------------------------------------
        private void SolidColourBorder_MouseLeave(object sender, MouseEventArgs e)
        {
            if (previewmenubarmove == true)
            {
                previewmenubarmove = false;
                LastOffset = 0;
                MoveCentralWindows(MovingUp, true);
            }
        }

        //-----------------------------------------------------------------------------
        private void Window_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
           
        }

        //-----------------------------------------------------------------------------
        private void SolidColourBorder_MouseUp(object sender, MouseButtonEventArgs e)
        {
            if (AreaMouseDown == true)
            {
                previewmenubarmove = false;
                AreaMouseDown = false;
                LastOffset = 0;
                // Passing IShown makes this a toggle: a shown extension is hidden and a hidden one
                // is shown.
                MoveCentralWindows(IShown, true);
            }
        }
       
    }//class 
}//namespace
