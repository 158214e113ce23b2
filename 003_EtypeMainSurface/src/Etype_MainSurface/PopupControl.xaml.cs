using System;
using System.Windows;

namespace Etype_MainSurface
{
    /// <summary>
    /// Interaction logic for Pop-up Control
    /// </summary>
    public partial class PopupControl
    {
        //******************************************************
        // CLASS VARIABLES
        //******************************************************
        #region CLASS VARIABLES
        
        /// <summary>
        /// Amount of time to wait before closing pop up
        /// </summary>
        private readonly System.Windows.Threading.DispatcherTimer PopUpTimer = new System.Windows.Threading.DispatcherTimer();
        

        /// <summary>
        /// Amount of time to disable physical HW after pop-up goes down
        /// </summary>
        private readonly System.Windows.Threading.DispatcherTimer DisabledTimer = new System.Windows.Threading.DispatcherTimer();
        
        
        /// <summary>
        /// Flag to disable automatic fader change displaying
        /// </summary>
        public bool  IsDisabledProperty { get; set; }
        

        /// <summary>
        /// Old fader data 
        /// </summary>
        private float OldFaderData = FaderOffData;


        /// <summary>
        /// Minimum change that a fader has to update for us to display a pop-up
        /// </summary>
        public float faderWindowSizeProperty { get; set; }

        /// <summary>
        /// Starting level and the value the data is reset to on going down. With a 0.4 window, a
        /// first update of -79.5 differs by 0.5 and pops up.
        /// </summary>
        private const float FaderOffData = -80.0f;
        private bool UpFlag;
        public float currentDataProperty {get;set;}



        public ushort UpCountlimitProperty { get; set; }


        public float HoldTimeProperty
        {
            get { return _HoldTimeProperty; }
            set
            {
                _HoldTimeProperty = value;
                // The value is in milliseconds; 1500 gives a 1.5 s hold.
                PopUpTimer.Interval = TimeSpan.FromMilliseconds(_HoldTimeProperty);
            }
        }
        private float _HoldTimeProperty;



        public float DisableTimeProperty
        {
            get { return _DisableTimeProperty; }
            set
            {
                _DisableTimeProperty = value;
                DisabledTimer.Interval = TimeSpan.FromMilliseconds(_DisableTimeProperty);
            }
        }
        private float _DisableTimeProperty;



        #endregion




        //******************************************************
        //
        // PUBLIC METHODS
        //
        //******************************************************

        #region PUBLIC METHODS

        public PopupControl()
        {
            InitializeComponent();
            
            // Theoretically we should never be sitting in a adown state
            // but just in case...
            currentDataProperty = FaderOffData;

            // Set pop-up countlimit
            UpCountlimitProperty = 1;
            
            // Set min fader window size
            faderWindowSizeProperty = (float)0.4; // .4 db

            // Wait 1.5s to go down
            HoldTimeProperty = (float) 1500;

            // Set reverse callback property
            // Tell us when we're not up
            PopUpTimer.Tick += UpStatusCallBackTimeout;
            DisabledTimer.Tick += DisableCallBackTimeout;

            // Set our disable variable to false
            IsDisabledProperty = false;

            // Stay disabled for 0.5s after enabling
            DisableTimeProperty = (float) 500;
        }


        /// <summary>
        /// Bring popup up and keep it up
        /// </summary>
        public void DisplayUp()
        {
            if (!UpFlag)
            {
                // Find our fade up storyboard
                System.Windows.Media.Animation.Storyboard sb = (System.Windows.Media.Animation.Storyboard)FindResource("FadeUp");

                // Assign the UI Control to the up storyboard
                System.Windows.Media.Animation.Storyboard.SetTarget(sb, this);

                // Start the storyboard
                sb.Begin();
                
                // This flag keeps later updates from restarting the fade-in.
                UpFlag = true;

                PopUpTimer.Start();
            }
            else
            {
                // Stopping then starting makes the hold time count again from this latest update,
                // so the pop-up stays up while the fader keeps moving.
                PopUpTimer.Stop();
                PopUpTimer.Start();
            }
        }


        /// <summary> /// Fade Down to Negative Infinity /// </summary>
        public void DisplayDown()
        {
            // Find our fade down storyboard
            System.Windows.Media.Animation.Storyboard sb = (System.Windows.Media.Animation.Storyboard)FindResource("FadeDown");

            // Assign the UI Control to the down storyboard
            System.Windows.Media.Animation.Storyboard.SetTarget(sb, this);

            // Start the storyboard
            sb.Begin();

            // The hold timer is not stopped here. If it is still running, its tick finds UpFlag
            // false and only stops itself.
            UpFlag = false;

            //Since we're going down, let's clear our current fader data property
            currentDataProperty = FaderOffData;
        }


        /// <summary> /// Fade Down to Negative Infinity fast /// </summary>
        public void DisplayDownFast()
        {
            // Find our fast fade down storyboard
            System.Windows.Media.Animation.Storyboard sb = (System.Windows.Media.Animation.Storyboard)FindResource("FadeDownFast");

            // Assign the UI Control to the down storyboard
            System.Windows.Media.Animation.Storyboard.SetTarget(sb, this);

            // Start the storyboard
            sb.Begin();

            UpFlag = false;

            //Since we're going down, let's clear our current fader data property
            currentDataProperty = FaderOffData;
            
            // Stop the popupuptimer
            PopUpTimer.Stop();
        }


        /// <summary>
        /// Disable Automatic Display
        /// </summary>
        public void Disable()
        {
            // This only blocks new pop-ups while down; a pop-up already showing stays up.
            IsDisabledProperty = true;
        }


        /// <summary>
        /// Enable Automatic Display again after disabletime
        /// </summary>
        public void Enable()
        {
            // The flag is not cleared here but on the disable timer's tick, so automatic display
            // stays off for DisableTimeProperty more (500 ms by default).
            DisabledTimer.Start();
        }


        public void UpdateFaderValue(float Data)
        {
            // The text is updated even while hidden or disabled, so it is current when the pop-up
            // fades in. Example: -12.34 shows as "-12.3dBs".
            DisplayText.Text = string.Format("{0:0.0}dBs", Data);

            // While down, only a move wider than the window pops up. While up, every update keeps
            // it up, even when disabled, because the disabled check sits only in this branch.
            if (!UpFlag)
            {
                // Check if we're disabled
                if (IsDisabledProperty)
                {
                    // Track the baseline while disabled so that once re-enabled, only movement
                    // after that point counts. Example: window 0.4, old -10.0: -10.3 differs by
                    // 0.3 and stays hidden, -10.5 differs by 0.5 and pops up.
                    OldFaderData = Data;
                    return;
                }
                // Are we outside our fader window size?
                if( Math.Abs( OldFaderData - Data ) > faderWindowSizeProperty)
                {
                    // Reset old fader data
                    OldFaderData = Data;
                    DisplayUp();
                }
            }
            else
            {
                // Popup is up
                // Reset old fader data
                OldFaderData = Data;
                DisplayUp();
            }
        }
        

        /// <summary>
        /// Time Out the Control
        /// </summary>
        public void UpStatusCallBackTimeout(object sender, EventArgs e)
        {
            // First stop the timer
            PopUpTimer.Stop();

            // DisplayDownFast may already have taken it down; without this check the slow fade
            // would run again and reset the data.
            if( UpFlag )
            {
                // Fade it down
                DisplayDown();
            }
        }


        /// <summary>
        /// Time Out the Control
        /// </summary>
        public void DisableCallBackTimeout(object sender, EventArgs e)
        {
            // Stop timer
            DisabledTimer.Stop();

            // Reset Disabled flag
            IsDisabledProperty = false;
        }
        #endregion
        /// <summary>
        /// Throw away Key Events
        /// </summary>
        private void DumpKey(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Set Handled To TRUE
            e.Handled = true;
        }
    }
}
