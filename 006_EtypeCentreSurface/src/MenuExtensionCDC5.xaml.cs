/*
 * Implements a borderless, topmost menu window that slides down together with the central windows
 * when shown and back above the screen when hidden. One instance is created and reused through
 * Factory. Its buttons report each press and release to the centre surface data model as a
 * hardware event chosen from the button's name. Dragging on the button area moves this window and
 * every central window together, and on release or leave MoveCentralWindows animates them all
 * closed or open depending on the last drag direction. The number pad section toggles between
 * collapsed and expanded, which changes how far the window is moved up when hidden.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Xml.Serialization;
using System.Windows.Shapes;
using System.Windows.Interop;
using System.Reflection;
using Microsoft.Practices.EnterpriseLibrary.Logging;

using MelriRa.Properties;
using Galritra.Data;
using Galritra.Objects;
using System.Timers;
using Microsoft.VisualBasic;

namespace Etype_CentreSurface
{
    /// <summary>
    /// Interaction logic for MenuExtensionCDC5.xaml
    /// </summary>
    public partial class MenuExtensionCDC5 : Window
    {
        /// <summary>
        /// Single shared window handed out by Factory; once set it is not cleared anywhere in this
        /// class.
        /// </summary>
        private static MenuExtensionCDC5 instance;
        /// <summary>
        /// Distance the window is parked above the screen when hidden; UpdateNumpad overwrites this
        /// starting value before the constructor uses it.
        /// </summary>
        private double MenuextensionHeight = (BaseObject.CentralScrenHeight * 2.25) - BaseObject.NotificationbarHeight - 2;
        private CentreSurfaceDm MyCDM;
        /// <summary>
        /// Set true when MoveCentralWindows opens the menu and false when it closes it;
        /// SolidColourBorder_MouseUp uses it to toggle.
        /// </summary>
        public bool IShown;

        /// <summary>
        /// Drag state shared by the AreaForButtons handlers: set on mouse down, updated on each
        /// move, and consumed on mouse up or mouse leave.
        /// </summary>
        bool AreaMouseDown;
        private bool MovingUp;
        bool DirectionSet;
        /// <summary>
        /// Fixed on the first move of each drag and kept until the next mouse down.
        /// </summary>
        private bool IsVertical;
        TranslateTransform AreaTransform;
        System.Drawing.Point AreaMouseStartPoint;
        System.Drawing.Point AreaMouseEndPoint;
        double XOffsetLeft;
        double YOffsetTop;
        /// <summary>
        /// Vertical offset from the previous move, compared with the latest one to tell whether the
        /// pointer went up or down.
        /// </summary>
        double LastOffset;
        int direction;

        /// <summary>
        /// Creates the menu extension window for the given centre surface data model.
        /// </summary>
        /// <param name="cdm">The centre surface data model this menu works with.</param>
        public MenuExtensionCDC5(CentreSurfaceDm cdm)
        {
            InitializeComponent();
            MyCDM = cdm;

            // The window is 2.25 central screen heights tall and exactly one central screen wide.
            this.Height = BaseObject.CentralScrenHeight * 2.25;
            this.Width = BaseObject.CentralScreenWidth;

            // Because padpressed starts at 0, this first call collapses the number pad and sets
            // MenuextensionHeight before Top is computed from it.
            UpdateNumpad();

            // Starts parked above the screen; for example, with CentralScrenHeight 400 and
            // NotificationbarHeight 20, the collapsed height gives Top = -613.25.
            this.Top = -MenuextensionHeight;
            this.Left = App.CentralLeft;
            this.WindowStyle = WindowStyle.None;
            this.ResizeMode = ResizeMode.NoResize;
            this.Topmost = true;
            this.Cursor = Cursors.None;

        }

        /// <summary>
        /// The cdm argument is used only when the window is first created; later calls return the
        /// existing window bound to the original model and just activate it.
        /// </summary>
        public static MenuExtensionCDC5 Factory(CentreSurfaceDm cdm)
        {
            if (instance == null)
            {
                instance = new MenuExtensionCDC5(cdm);
            }
            instance.Activate();
            return instance;
        }

        private void OnButtonMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e != null)
            {
                // Get the id of this encoder, and send the message
                BaseObject.HardwareEventIds encoderHardwareId = BaseObject.HardwareEventIds.None;

                try
                {
                    // Events go to the client thread's surface model rather than MyCDM.
                    CentreSurfaceDm surfaceDataModel = (CentreSurfaceDm)MainWindow.ClientThread.SurfaceDM;
                    // Create a data block that contains the pressed value
                    byte[] DataBlock = new byte[] { Convert.ToByte(1) };
                    encoderHardwareId = ProcessGuiMessage(encoderHardwareId, surfaceDataModel, DataBlock, (sender as Button).Name);

                    // Make sure, to call the base class
                    base.OnMouseDown(e);
                }
                catch (Exception ex)
                {
                    // The exception is logged with method name and line, and not rethrown.
                    string message = string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.", MethodBase.GetCurrentMethod().Name, SharedResources.ExceptionHelper.GetExceptionLine(ex), ex.ToString());
                    Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write(message);
                }
            }
        }

        private void OnButtonMouseUp(object sender, MouseButtonEventArgs e)
        {
            if (e != null)
            {
                // Get the id of this encoder, and send the message
                BaseObject.HardwareEventIds encoderHardwareId = BaseObject.HardwareEventIds.None;

                try
                {
                    CentreSurfaceDm surfaceDataModel = (CentreSurfaceDm)MainWindow.ClientThread.SurfaceDM;
                    // Create a data block that contains the released value
                    byte[] DataBlock = new byte[] { Convert.ToByte(0) };
                    encoderHardwareId = ProcessGuiMessage(encoderHardwareId, surfaceDataModel, DataBlock, (sender as Button).Name);

                    // Make sure, to call the base class
                    base.OnMouseUp(e);
                }
                catch (Exception ex)
                {
                    // Unlike the press handler, this logs under the process name category.
                    Logger.Write(string.Format("Exception {0}", ex), MelriRa.Properties.ClassSettings.Default.ProcessName);
                }
            }
        }

        /// <summary>
        /// Maps the button's Name to a hardware event id; a name not listed keeps the id passed in,
        /// which both callers set to None, and the event is still sent with that id. The returned
        /// id is the one that was sent.
        /// </summary>
        private BaseObject.HardwareEventIds ProcessGuiMessage(BaseObject.HardwareEventIds EncoderHardwareID, CentreSurfaceDm sDm, byte[] DataBlock, string ButtonName)
        {

            if (ButtonName == "Store")
            {
                EncoderHardwareID = BaseObject.HardwareEventIds.StorePressed;
            }
            else if (ButtonName == "Last")
            {
                EncoderHardwareID = BaseObject.HardwareEventIds.LastPressed;
            }
            else if (ButtonName == "Next")
            {
                EncoderHardwareID = BaseObject.HardwareEventIds.NextPressed;
            }
            else if (ButtonName == "Up")
            {
                EncoderHardwareID = BaseObject.HardwareEventIds.UpPressed;
            }
            else if (ButtonName == "Down")
            {
                EncoderHardwareID = BaseObject.HardwareEventIds.DownPressed;
            }

            else if (ButtonName == "Update")
            {
                EncoderHardwareID = BaseObject.HardwareEventIds.UpdatePressed;
            }
            else if (ButtonName == "Numpad0")
            {
                EncoderHardwareID = BaseObject.HardwareEventIds.NumPad0Pressed;
            }
            else if (ButtonName == "Numpad1")
            {
                EncoderHardwareID = BaseObject.HardwareEventIds.NumPad1Pressed;
            }
            else if (ButtonName == "Numpad2")
            {
                EncoderHardwareID = BaseObject.HardwareEventIds.NumPad2Pressed;
            }
            else if (ButtonName == "Numpad3")
            {
                EncoderHardwareID = BaseObject.HardwareEventIds.NumPad3Pressed;
            }
            else if (ButtonName == "Numpad4")
            {
                EncoderHardwareID = BaseObject.HardwareEventIds.NumPad4Pressed;
            }
            else if (ButtonName == "Numpad5")
            {
                EncoderHardwareID = BaseObject.HardwareEventIds.NumPad5Pressed;
            }
            else if (ButtonName == "Numpad6")
            {
                EncoderHardwareID = BaseObject.HardwareEventIds.NumPad6Pressed;
            }
            else if (ButtonName == "Numpad7")
            {
                EncoderHardwareID = BaseObject.HardwareEventIds.NumPad7Pressed;
            }
            else if (ButtonName == "Numpad8")
            {
                EncoderHardwareID = BaseObject.HardwareEventIds.NumPad8Pressed;
            }
            else if (ButtonName == "Numpad9")
            {
                EncoderHardwareID = BaseObject.HardwareEventIds.NumPad9Pressed;
            }
            else if (ButtonName == "NumpadEX1")
            {
                EncoderHardwareID = BaseObject.HardwareEventIds.NumPadPlusMinusPressed;
            }
            else if (ButtonName == "NumpadEX2")
            {
                EncoderHardwareID = BaseObject.HardwareEventIds.NumPadDecimalPressed;
            }


            // Runs for every call, including names that matched no case.
            sDm.HardwareEventFunction(DataBlock, EncoderHardwareID);

            return EncoderHardwareID;
        }

        #region Menus mouse down
        private void AreaForButtons_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // A fresh zero transform clears any render offset, so the drag moves the window only
            // through Top.
            AreaTransform = new TranslateTransform();
            AreaTransform.X = 0;
            AreaTransform.Y = 0;
            this.RenderTransform = AreaTransform;
            // The WinForms cursor position is in screen pixels, so offsets stay correct while the
            // window itself moves under the pointer.
            AreaMouseStartPoint = System.Windows.Forms.Cursor.Position;
            Point Pttt = (Point)this.TransformToVisual(this).Transform(new Point(0, 0));
            LastOffset = YOffsetTop;
            // Passing null removes any running or held Top animation; otherwise the animated value
            // would override the Top values set during the drag.
            this.BeginAnimation(Window.TopProperty, null);
            foreach (Window w in CentreSurfaceDm.DM.CentralWindows)
            {
                w.BeginAnimation(Window.TopProperty, null);
            }

            // MovingUp starts false, so a drag that never steps upward ends by opening the menu.
            AreaMouseDown = true;
            MovingUp = false;
            DirectionSet = false;
        }

        /// <summary>
        /// This method will be called when there os mouse movement on the area that allows the user to drag/ move the app around.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e">Contains parameters that are useful to the MouseEvents, such as the Mouse Location.</param>
        private void AreaForButtons_MouseMove(object sender, MouseEventArgs e)
        {
            if (AreaMouseDown)
            {
                AreaMouseEndPoint = System.Windows.Forms.Cursor.Position;
                // Example: start (100, 500) and current (103, 455) give offsets 3 and -45.
                XOffsetLeft = AreaMouseEndPoint.X - AreaMouseStartPoint.X;
                YOffsetTop = AreaMouseEndPoint.Y - AreaMouseStartPoint.Y;

                // The first move only fixes the axis; windows start following on the second move.
                if (DirectionSet)
                {
                    // Only vertical drags above the start point move the windows; horizontal drags
                    // and drags below the start leave them in place.
                    if (IsVertical == true && YOffsetTop < 0)
                    {
                        this.Top = YOffsetTop;
                        foreach (Window w in CentreSurfaceDm.DM.CentralWindows)
                        {
                            w.Top = YOffsetTop;
                        }
                        // Example: LastOffset -40 and YOffsetTop -55 give 15, so MovingUp becomes
                        // true; equal values leave MovingUp unchanged.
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
                    DirectionSet = true;
                    // Ties count as vertical, so a first step of (5, -5) gives IsVertical true.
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

        /// <summary>
        /// This method will be call whenever the user releases the left mouse button, on a monitor.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e">Containing parameters that are useful to the MouseEvent.</param>
        private void AreaForButtons_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // mark the eventargs as handled, so that no unwanted mousebutton up event overwrittes this point.
            e.Handled = true;
            // The release hands MovingUp to MoveCentralWindows: the menu closes if the last step
            // went up and opens otherwise.
            if (AreaMouseDown)
            {
                {
                    LastOffset = 0;
                    AreaMouseDown = false;
                    MoveCentralWindows(MovingUp);
                }
            }
        }
        private void AreaForButtons_MouseLeave(object sender, MouseEventArgs e)
        {
            // Leaving the area ends the drag the same way as a release, so the windows do not stay
            // partly dragged.
            if (AreaMouseDown)
            {
                AreaMouseDown = false;
                LastOffset = 0;
                MoveCentralWindows(MovingUp);
            }
        }
        #endregion
        #region Menu Movements
        #region Moving The Menu
        /// <summary>
        /// True closes the menu and false opens it; both paths use 0.4 second Top animations, which
        /// keep their final value until removed, which is why a new drag clears them first.
        /// </summary>
        public void MoveCentralWindows(bool IsMoved, bool IsCueW = true)
        {
            if (IsMoved)
            {
                IShown = false;
                // Any partly entered number pad value is discarded when the menu closes.
                MyCDM._numberPadDisplay.ClearString();
                // Central windows rise by one screen height, while this window rises by
                // MenuextensionHeight, which depends on the number pad state.
                DoubleAnimation d = new DoubleAnimation((-BaseObject.CentralScrenHeight), new Duration(TimeSpan.FromSeconds(0.4)));
                foreach (Window w in CentreSurfaceDm.DM.CentralWindows)
                {
                    w.BeginAnimation(Window.TopProperty, d);
                }
                d = new DoubleAnimation(-(MenuextensionHeight), new Duration(TimeSpan.FromSeconds(0.4)));
                this.BeginAnimation(Window.TopProperty, d);
                MyCDM.CentreScreenStatus.CueListDisplay = true;
                MyCDM.CentreScreenStatus.MenuDisplay = true;
                MyCDM.AutomationController.CentreTouchScreenFunction(0);
                // IShown is already false here, so the LEDs are updated for the closed state.
                MyCDM.MonitorControllerProperty.MenuClosedUpdateLeds(IShown);
            }
            else
            {
                IShown = true;
                {
                    // The same animation is applied to every central window and to this one, so
                    // they all arrive at App.CentralTop together.
                    DoubleAnimation d = new DoubleAnimation(App.CentralTop, new Duration(TimeSpan.FromSeconds(0.4)));
                    foreach (Window w in CentreSurfaceDm.DM.CentralWindows)
                    {
                        w.BeginAnimation(Window.TopProperty, d);
                    }
                    this.BeginAnimation(Window.TopProperty, d);
                    this.Topmost = true;
                    this.Focus();

                    {
                        // Focus moves to the first entry of the back history only when it holds
                        // more than one window.
                        List<Window> WindowBackList = MyCDM.MainMenu.WindowsBackHistory.GetBackList();
                        if (WindowBackList.Count > 1)
                        {
                            WindowBackList[0].Focus();
                            Window[] FormList = WindowBackList.ToArray();
                        }
                        // With IsCueW left at its default of true and a CueWindow at the head of
                        // the history, the cue list display flag is cleared.
                        if (IsCueW && WindowBackList.Count > 0 && WindowBackList[0].GetType() == typeof(CueWindow))
                        {
                            MyCDM.CentreScreenStatus.CueListDisplay = false;
                        }
                        MyCDM.AutomationController.CentreTouchScreenFunction(0);
                    }
                }

            }
        }
        #endregion
        #endregion
        #region Numberpad
        /// <summary>
        /// 0 means the next UpdateNumpad call collapses the pad; 1 means it expands it.
        /// </summary>
        int padpressed = 0;
        private void Numberpadtitle_MouseDown(object sender, MouseButtonEventArgs e)
        {
            UpdateNumpad();
        }
        private void UpdateNumpad()
        {
            if (padpressed == 0)
            {
                // Collapsed example: with CentralScrenHeight 400 and NotificationbarHeight 20, 900
                // - 264.75 - 20 - 2 gives 613.25; the new height takes effect on the next close,
                // not immediately.
                Menutxt3.Text = "Show Number Pad";
                NumPad.Height = 30;
                MenuextensionHeight = (BaseObject.CentralScrenHeight * 2.25) - 264.75 - BaseObject.NotificationbarHeight - 2;
                padpressed = 1;

            }
            else
            {
                Menutxt3.Text = "Hide Number Pad";
                // Expanded, the hide distance is the full window height less the notification bar
                // and 2, for example 878 with the numbers above.
                NumPad.Height = 383;
                MenuextensionHeight = (BaseObject.CentralScrenHeight * 2.25) - BaseObject.NotificationbarHeight - 2;
                padpressed = 0;

            }
        }
        #endregion

        bool previewmenubarmove = false;
        private void SolidColourBorder_PreviewMouseMove(object sender, MouseEventArgs e)
        {
        }

        private void SolidColourBorder_MouseLeave(object sender, MouseEventArgs e)
        {
            // Acts only while previewmenubarmove is set, then closes or opens according to
            // MovingUp.
            if (previewmenubarmove)
            {
                previewmenubarmove = false;
                LastOffset = 0;
                MoveCentralWindows(MovingUp);
            }
        }

        private void Window_MouseEnter(object sender, MouseEventArgs e)
        {

        }

        private void SolidColourBorder_MouseUp(object sender, MouseButtonEventArgs e)
        {
            if (AreaMouseDown)
            {
                previewmenubarmove = false;
                AreaMouseDown = false;
                LastOffset = 0;
                // Passing IShown makes a tap a toggle: an open menu closes and a closed one opens,
                // but only after a mouse down on the button area started a drag.
                MoveCentralWindows(IShown);
            }
        }
    }
}
