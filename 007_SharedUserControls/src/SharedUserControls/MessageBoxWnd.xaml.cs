/*
 * A custom message box window kept as a single live instance. GetMessagWnd closes any earlier
 * window and builds a new one with sizing options; MessageBoxWind then fills in the text, sizes
 * the box to fit it, sets colours and buttons, and centres it on a screen. Showing the window is
 * left to the caller. Each close path writes Result before closing, so the caller reads the answer
 * afterwards. Two DispatcherTimers can close the box on their own: a 4-second cancel for the
 * restart type, and an optional one-second countdown started by AddTimer that ends with OK.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using SharedResources;
using System.Windows.Input;

namespace SharedUserControls
{
    /// <summary>
    /// Interaction logic for MessageBoxWnd.xaml
    /// </summary>
    /// 
    public partial class MessageBoxWnd : Window
    {
        /// <summary>
        /// The one window the factory handed out last; a new request closes it first.
        /// </summary>
        private static MessageBoxWnd _Instance = null;
        private int _MaxWidthIncrease;
        private int _HeightIncrease;

        public enum MessageType { MSG_NORMAL, MSG_WARNING, MSG_RESTART,
            // The names the callers use. Each shows one of the looks above: the warning look
            // (red heavy subject), the normal one, or the restart one, whose YesNoCancel box
            // offers OK, Restart (Yes) and Cancel, the answers the power and watchdog boxes handle.
            Normal = MSG_NORMAL, NORMAL = MSG_NORMAL, MT_INFO = MSG_NORMAL, MsgInfo = MSG_NORMAL,
            Information = MSG_NORMAL, MessageOnly = MSG_NORMAL, MESSAGE = MSG_NORMAL, NoIcon = MSG_NORMAL,
            Yes = MSG_NORMAL, RecallMessage = MSG_NORMAL,
            Warning = MSG_WARNING, WARNING = MSG_WARNING, WarningOnly = MSG_WARNING,
            Error = MSG_WARNING, MsgError = MSG_WARNING, Critical = MSG_WARNING, CRITICAL = MSG_WARNING,
            Question = MSG_RESTART, Exclamation = MSG_RESTART };
        /// <summary>
        /// Multiplies the text box height when long single-line text is wrapped; set by the
        /// factory, 2 by default.
        /// </summary>
        private int _TextMessageHeight = 2;
        private readonly DispatcherTimer AbortTimer = new DispatcherTimer();
        private readonly DispatcherTimer CloseTimer = new DispatcherTimer();
        /// <summary>
        /// Seconds left on the countdown started by AddTimer.
        /// </summary>
        int WhentoClose = 0;


        private MessageBoxWnd()
        {
            this.InitializeComponent();
        }




        /// <summary>
        /// If closing the old window throws, the error is logged and a new window is still created
        /// and stored. The three arguments are kept for MessageBoxWind to use.
        /// </summary>
        public static MessageBoxWnd GetMessagWnd(int maxWidthIncrease = 200, int addHeight = 0, int textboxheight = 2)
        {
            if (_Instance != null)
            {
                try
                {
                    _Instance.Close();
                    _Instance = null;
                }
                catch (Exception ex)
                {
                    Logger.Write("NNNN" + string.Format(
                                       "Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.",
                                       System.Reflection.MethodBase.GetCurrentMethod().Name,
                                       ExceptionHelper.GetExceptionLine(ex), ex));
                }
            }
            _Instance = new MessageBoxWnd();
            _Instance._MaxWidthIncrease = maxWidthIncrease;
            _Instance._HeightIncrease = addHeight;
            _Instance._TextMessageHeight = textboxheight;

            return _Instance;
        }

        public void MessageBoxWind(int screenNumber, string subject, string content,
                                MessageBoxButton buttons = MessageBoxButton.OK, MessageType msgType = MessageType.MSG_NORMAL, bool RecallWarningNote = false)
        {
            AbortTimer.Interval = new TimeSpan(0, 0, 0, 0, 4000); // 4sec
            AbortTimer.Tick += AbortTimerStatusCallBackTimeout;

            // Measured with the text box's own font and no width limit, so the width is that of
            // the longest line.
            Size TextSize = this.MeasureString(content);
            bool check_cr = content.IndexOf("\n") >= 0;

            this.lblSubject.Content = subject;
            this.txtMessage.Text = content;
            this.txtMessage.Height = TextSize.Height;
            // Example: with a 300-wide text box, text measuring 420 gives 120, which is below the
            // default limit of 200, so the window grows by 130 and the box by 120. A gap of 200 or
            // more, or text that already fits, falls to the next branch. Without a newline, that
            // branch multiplies the height by _TextMessageHeight and turns on wrapping.
            double diffWidth = TextSize.Width - this.txtMessage.Width;
            if (diffWidth > 0 && (diffWidth < this._MaxWidthIncrease))
            {
                this.Width = this.Width + diffWidth + 10; // 10 extra
                this.txtMessage.Width = this.txtMessage.Width + diffWidth;
            }
            else if ( !check_cr )
            {
                this.txtMessage.Height = this.txtMessage.Height * this._TextMessageHeight;
                this.txtMessage.TextWrapping = TextWrapping.Wrap;
            }
            // Applied in every case, after the text sizing.
            this.Height = this.Height + this._HeightIncrease;

            // Cancel is the answer left in place if the window is closed by anything other than
            // the handlers below.
            this.Result = MessageBoxResult.Cancel;
            // Question and Exclamation equal MSG_RESTART, so they also start the 4-second
            // auto-cancel.
            if (msgType == MessageType.MSG_RESTART)
                AbortTimer.Start();
            else
                AbortTimer.Stop();

            switch (msgType)
            {
                case MessageType.MSG_WARNING:
                case MessageType.MSG_RESTART:
                    this.lblSubject.Foreground = new SolidColorBrush(Colors.Red);
                    this.lblSubject.FontWeight = FontWeights.Heavy;
                    break;
                default:
                    this.lblSubject.Foreground =
                                    new SolidColorBrush(Color.FromArgb(0xFF, 0x59, 0xF4, 0x17));
                    break;
            }

            // OK and any button value not listed here show only btnOkInfo. OKCancel and YesNo show
            // the same pair of buttons. YesNoCancel adds btnReStart for the restart type, or
            // btnNoAnswer otherwise.
            switch (buttons)
            {
                case MessageBoxButton.OK:
                default:
                    this.btnOkInfo.Visibility = Visibility.Visible;
                    this.btnOkQuestion.Visibility = Visibility.Hidden;
                    this.btnCancelQuestion.Visibility = Visibility.Hidden;
                    this.btnReStart.Visibility = Visibility.Hidden;
                    this.btnNoAnswer.Visibility = Visibility.Hidden;
                    break;
                case MessageBoxButton.OKCancel:
                    this.btnOkInfo.Visibility = Visibility.Hidden;
                    this.btnOkQuestion.Visibility = Visibility.Visible;
                    this.btnCancelQuestion.Visibility = Visibility.Visible;
                    this.btnReStart.Visibility = Visibility.Hidden;
                    this.btnNoAnswer.Visibility = Visibility.Hidden;
                    break;
                case MessageBoxButton.YesNo:
                    this.btnOkInfo.Visibility = Visibility.Hidden;
                    this.btnOkQuestion.Visibility = Visibility.Visible;
                    this.btnCancelQuestion.Visibility = Visibility.Visible;
                    this.btnReStart.Visibility = Visibility.Hidden;
                    this.btnNoAnswer.Visibility = Visibility.Hidden;
                    break;
                case MessageBoxButton.YesNoCancel:
                    if (msgType == MessageType.MSG_RESTART)
                    {
                        this.btnOkInfo.Visibility = Visibility.Hidden;
                        this.btnOkQuestion.Visibility = Visibility.Visible;
                        this.btnCancelQuestion.Visibility = Visibility.Visible;
                        this.btnReStart.Visibility = Visibility.Visible;
                        this.btnNoAnswer.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        this.btnOkInfo.Visibility = Visibility.Hidden;
                        this.btnOkQuestion.Visibility = Visibility.Visible;
                        this.btnCancelQuestion.Visibility = Visibility.Visible;
                        this.btnReStart.Visibility = Visibility.Hidden;
                        this.btnNoAnswer.Visibility = Visibility.Visible;
                    }
                    break;
            }


            if (RecallWarningNote)
                this.SafeNote.Visibility = Visibility.Visible;
            else
                this.SafeNote.Visibility = Visibility.Collapsed;

            // Stays hidden unless AddTimer is called after this method.
            this.txtMessageTimer.Visibility = Visibility.Collapsed;



            // Centring uses the final Width and Height, so it has to come after the resizing
            // above. Example: a screen at X 1920 and 1920 wide, with a 600-wide window, gives Left
            // = 1920 + 960 - 300 = 2580.
            this.Left = ScreenData.X(screenNumber) + (ScreenData.W(screenNumber) / 2 - this.Width / 2);
            this.Top = ScreenData.Y(screenNumber) + (ScreenData.H(screenNumber) / 2 - this.Height / 2);
            this.Topmost = true;
        }


        public MessageBoxResult Result { get; set; }



        /// <summary>
        /// FormattedText with no maximum width lays the text out without wrapping; the height
        /// covers every line break in it.
        /// </summary>
        private Size MeasureString(string inString)
        {
            FormattedText formattedText = new FormattedText(
                                inString,
                                System.Globalization.CultureInfo.CurrentUICulture,
                                FlowDirection.LeftToRight,
                                new Typeface(this.txtMessage.FontFamily, this.txtMessage.FontStyle, this.txtMessage.FontWeight, this.txtMessage.FontStretch),
                                this.txtMessage.FontSize,
                                Brushes.Black);

            return new Size(formattedText.Width, formattedText.Height);
        }

        private void OnClickCancel(object sender, RoutedEventArgs e)
        {
            this.Result = MessageBoxResult.Cancel;
            this.Close();
        }

        private void OnClickOK(object sender, RoutedEventArgs e)
        {
            this.Result = MessageBoxResult.OK;
            this.Close();
        }

        private void OnClickRestart(object sender, RoutedEventArgs e)
        {
            this.Result = MessageBoxResult.Yes;
            this.Close();
        }

        private void OnClickNo(object sender, RoutedEventArgs e)
        {
            this.Result = MessageBoxResult.No;
            this.Close();
        }

        /// <summary>
        /// Stops first so the timer cannot fire again on a closed window, then reports Cancel.
        /// </summary>
        public void AbortTimerStatusCallBackTimeout(object sender, EventArgs e)
        {
            this.AbortTimer.Stop();
            this.Result = MessageBoxResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// Escape gives Cancel and Return gives OK. Other keys are left unhandled and keep routing.
        /// </summary>
        private void HandlePhysicalKey(KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Escape:
                    this.Result = MessageBoxResult.Cancel;
                    this.Close();
                    break;
                case Key.Return:
                    this.Result = MessageBoxResult.OK;
                    this.Close();
                    break;
                default:
                    return;
            }
        }

        private void border_KeyDown(object sender, KeyEventArgs e)
        {
            this.HandlePhysicalKey(e);
        }


        /// <summary>
        /// With AddTimer(3), the text shows "3" at once. The ticks then show 3, 2 and 1 while
        /// counting down to 0, and the fourth tick, after about four seconds, closes the window
        /// with OK.
        /// </summary>
        private void CloseTimerStatusCallBackTimeout(object sender, EventArgs e)
        {
            if (WhentoClose > 0)
            {
                this.txtMessageTimer.Text = WhentoClose.ToString();
                WhentoClose--;
            }
            else
            {
                this.txtMessageTimer.Visibility = Visibility.Collapsed;
                CloseTimer.Stop();
                OnClickOK(this.btnOkQuestion, new RoutedEventArgs());
            }

        }

        /// <summary>
        /// Each call attaches the tick handler again. A time of 0 or less closes the window with OK
        /// on the first tick, one second later.
        /// </summary>
        public void AddTimer(int time)
        {
            CloseTimer.Interval = new TimeSpan(0, 0, 0, 1); // 1sec
            CloseTimer.Tick += CloseTimerStatusCallBackTimeout;
            this.txtMessageTimer.Text = time.ToString();
            this.txtMessageTimer.Visibility = Visibility.Visible;
            WhentoClose = time;
            CloseTimer.Start();
        }
    }
}
