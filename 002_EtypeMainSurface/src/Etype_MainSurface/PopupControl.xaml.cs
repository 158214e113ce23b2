/*
 * A WPF control that briefly shows a fader level in dB when the value moves, then fades out after
 * a hold time. UpdateFaderValue drives it: while hidden, a change larger than
 * faderWindowSizeProperty from the last recorded value calls DisplayUp, which plays FadeUp and
 * starts PopUpTimer; while shown, each update restarts that timer. When PopUpTimer ticks,
 * DisplayDown plays FadeDown. Disable stops new pop-ups but keeps tracking the value, and Enable
 * clears that only after DisabledTimer's delay.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Threading;

namespace Etype_MainSurface
{
    /// <summary>
    /// Interaction logic for PopupControl.xaml
    /// </summary>
    public partial class PopupControl
        : UserControl
    {
        public bool IsDisabledProperty { get; set; }
        public float faderWindowSizeProperty { get; set; }
        public ushort UpCountlimitProperty { get; set; }

        /// <summary>
        /// True from the first DisplayUp until DisplayDown or DisplayDownFast; decides whether an
        /// update only restarts the hold or must first exceed the window.
        /// </summary>
        private bool UpFlag = false;

        /// <summary>
        /// Level treated as off; both the comparison baseline and currentDataProperty start here
        /// and are reset to it on fade-down.
        /// </summary>
        const float FaderOffData = -80.0F;

        private readonly DispatcherTimer PopUpTimer = new DispatcherTimer();
        private readonly DispatcherTimer DisabledTimer = new DispatcherTimer();
        private float OldFaderData = FaderOffData;


        private float _HoldTimeProperty;
        public float HoldTimeProperty
        {
            get { return _HoldTimeProperty; }
            // Also sets PopUpTimer's interval in milliseconds, so 1500 keeps the display up for
            // 1.5 s after the last update.
            set { _HoldTimeProperty = value; PopUpTimer.Interval = TimeSpan.FromMilliseconds(_HoldTimeProperty); }
        }

        private float _DisableTimeProperty;
        public float DisableTimeProperty
        {
            get { return _DisableTimeProperty; }
            // Also sets how long DisabledTimer waits between Enable and clearing
            // IsDisabledProperty.
            set { _DisableTimeProperty = value; DisabledTimer.Interval = TimeSpan.FromMilliseconds(_DisableTimeProperty); }
        }


        public PopupControl()
            : base()
        {
            this.InitializeComponent();
            currentDataProperty = FaderOffData;
            UpCountlimitProperty = 1;
            faderWindowSizeProperty = 0.4F;

            HoldTimeProperty = 1500.0F;
            PopUpTimer.Tick += new EventHandler(UpStatusCallBackTimeout);
            DisabledTimer.Tick += new EventHandler(DisableCallBackTimeout);
            IsDisabledProperty = false;
            DisableTimeProperty = 500.0F;
        }

        public float currentDataProperty
        {
            get;
            set;
        }

        public void DisplayUp()
        {
            Storyboard sb;
            if (!UpFlag)
            {
                sb = FindResource("FadeUp") as Storyboard;
                Storyboard.SetTarget(sb, this);
                sb.Begin();
                UpFlag = true;
                PopUpTimer.Start();
            }
            else
            {
                // Stopping then starting restarts the countdown, so the display stays up a full
                // hold time after the latest update.
                PopUpTimer.Stop();
                PopUpTimer.Start();
            }
        }

        public void DisplayDown()
        {
            Storyboard sb;
            sb = FindResource("FadeDown") as Storyboard;
            Storyboard.SetTarget(sb, this);
            sb.Begin();
            UpFlag = false;
            currentDataProperty = FaderOffData;
        }
        public void DisplayDownFast()
        {
            Storyboard sb;
            sb = FindResource("FadeDownFast") as Storyboard;
            Storyboard.SetTarget(sb, this);
            sb.Begin();
            UpFlag = false;
            currentDataProperty = FaderOffData;
            // Stops any pending countdown, because this fade-down does not come from the timer's
            // own tick.
            PopUpTimer.Stop();
        }

        public void Disable()
        {
            IsDisabledProperty = true;
        }
        public void Enable()
        {
            // Pop-ups stay suppressed until DisableCallBackTimeout fires after
            // DisableTimeProperty.
            DisabledTimer.Start();
        }

        public void UpdateFaderValue(float Data)
        {
            DisplayText.Text = String.Format("{0:0.0}dBs", Data);

            if (!UpFlag)
            {
                // Tracking the value while disabled stops changes made in that time from
                // triggering a pop-up once re-enabled.
                if (IsDisabledProperty) { OldFaderData = Data; }

                else
                {
                    // With a 0.4 window and a baseline of -10.0, an update of -10.5 (difference
                    // 0.5) pops up, while -10.3 does not. The baseline is kept in that case, so
                    // several small steps add up until they pass 0.4.
                    if (Math.Abs(OldFaderData - Data) > faderWindowSizeProperty)
                    {
                        OldFaderData = Data;
                        DisplayUp();
                    }

                }
            }
            else
            {
                OldFaderData = Data;

                DisplayUp();
            }
        }

        public void UpStatusCallBackTimeout(object sender, EventArgs e)
        {
            PopUpTimer.Stop();
            // Guards against hiding again if DisplayDownFast already took the control down.
            if (UpFlag == true)
            {
                DisplayDown();
            }
        }
        public void DisableCallBackTimeout(object sender, EventArgs e)
        {
            DisabledTimer.Stop();
            IsDisabledProperty = false;
        }




        private void DumpKey(object sender, KeyEventArgs e)
        {
            // Marking the key event handled keeps later handlers on the route from processing it.
            e.Handled = true;

            var key = e.Key;
        }
    }



}
