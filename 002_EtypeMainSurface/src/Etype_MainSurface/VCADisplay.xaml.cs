/*
 * Shows one strip for each VCA and opens the shared VCA setup window when a strip is pressed. Each
 * strip raises PropertyChanged with its VCA index as the property name, and OnPressVCAExtracted
 * then reads the console type from the registry to place the setup window on the sidecar or on the
 * main screen. The window is shown and hidden by animating its Top to 0 or -2200, not by Show and
 * Hide, and the IsShown setter also turns the VCA display object on and off. The state switches in
 * myDm.SvMap are written and their subscribers notified whenever the setup window shows or moves
 * away.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;

using Microsoft.Expression.Shapes;
using MelriRa.GUIControls;
using Galritra.Objects;
using Microsoft.Win32;
using CDC_Globals;
using System.ComponentModel;
using Galritra.Objects.StateVariablesIds;

using Button = System.Windows.Controls.Button;
using Binding = System.Windows.Data.Binding;

namespace Etype_MainSurface
{
    public partial class VCADisplayWnd : Window
    {
        // VCA Attributes

        public int VCAViewboxHeight
        {
            get { return VCAHeight; }
            set { VCAHeight = value; }
        }

        public int VCAViewboxWidth
        {
            get { return VCAWidth; }
            set { VCAWidth = value; }
        }

        /// <summary>
        /// Default viewbox size of 1920 by 1080; the two properties above only expose these fields.
        /// </summary>
        private int VCAHeight = 1080;
        private int VCAWidth = 1920;

        private MainSurfaceDm myDm;

        /// <summary>
        /// Filled in the constructor with one strip per VCA index, from 0 to MaxVcas - 1.
        /// </summary>
        public List<VCAstrip> VCAStrips = new List<VCAstrip>();

        /// <summary>
        /// Subscribed on first show; when the setup window reports "VCA_Window_MOVEDAWAY", it
        /// writes 11 to the closing switch and notifies that switch's subscribers.
        /// </summary>
        void VCA_STATE_LISTEN(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "VCA_Window_MOVEDAWAY")
            {
                StateVars svMain;
                myDm.SvMap.TryGetValue(StateVariableIDs.SurfaceDeviceIDs.VCA_WND_MAIN_CLOSING, out svMain);
                ((StateVarsSwitch)svMain).Data = 11;
                svMain.NotifySubscriber();
            }
        }

        private void OnDone(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private bool isShown = false;

        /// <summary>
        /// Makes sure the setup-window handler is attached only once; without it each show would
        /// add another subscription, and one event would write the closing switch several times.
        /// </summary>
        private bool wndshownonce = false;

        public bool IsShown
        {
            get { return isShown; }
            set
            {
                isShown = value;

                if (isShown)
                {
                    myDm.vcadisplayObj.EnableVcaWindow();

                    // show
                    DoubleAnimation an = new DoubleAnimation(0, new Duration(TimeSpan.FromSeconds(0)));

                    this.Left = myDm.MyMultiChannelWindow.Left;
                    // Top is always moved by an animation, because a held animation value masks
                    // any later direct assignment to Top.
                    this.BeginAnimation(Window.TopProperty, an);

                    if (!wndshownonce)
                    {
                        myDm.vcaSetupWndMain.PropertyChanged += new PropertyChangedEventHandler(VCA_STATE_LISTEN);
                        wndshownonce = true;
                    }
                }
                else
                {
                    // hide
                    DoubleAnimation an = new DoubleAnimation(-2200, new Duration(TimeSpan.FromSeconds(0)));

                    this.Left = myDm.MyMultiChannelWindow.Left;

                    // -2200 puts the window above the visible area without closing it.
                    this.BeginAnimation(Window.TopProperty, an);

                    myDm.vcadisplayObj.DisableVcaWindow();
                }
            }
        }

        /// <summary>
        /// Moves the window without changing isShown or the VCA display object; the in-view
        /// position is 1100 pixels left of the screen origin and not topmost.
        /// </summary>
        public void MoveVCADisplayWnd(bool inview)
        {

            if (inview)
            {
                DoubleAnimation an = new DoubleAnimation(0, new Duration(TimeSpan.FromSeconds(0.02)));

                this.Left = -1100;
                this.BeginAnimation(Window.TopProperty, an);
                Topmost = false;

                this.Focus();
            }
            else
            {
                DoubleAnimation an = new DoubleAnimation(-2200, new Duration(TimeSpan.FromSeconds(0.02)));

                this.Left = myDm.MyMultiChannelWindow.Left;

                this.BeginAnimation(Window.TopProperty, an);
            }
        }

        private void OnKeyDown(object sender, KeyEventArgs e)
        {
        }


        private void OnMouseDown(object sender, MouseButtonEventArgs e)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="mdm"></param>
        public VCADisplayWnd(MainSurfaceDm mdm)
        {
            InitializeComponent();

            myDm = mdm;

            int i;

            for (i = 0; i < BaseObject.MaxVcas; i++)
            {
                VCAstrip vcas = new VCAstrip(i);

                VCAStrips.Add(vcas);

                // Every strip reports presses through the same handler.
                vcas.PropertyChanged += new PropertyChangedEventHandler(OnPressVCA);
            }

            // ToArray gives the control a copy, so strips added to VCAStrips later would not
            // appear.
            VCAControl.ItemsSource = VCAStrips.ToArray();

            VCAControl.UpdateLayout();
        }

        private void OnPressVCA(object sender, PropertyChangedEventArgs e)
        {
            // The property name carries the VCA index, so "3" selects VCA 3; a non-numeric name
            // throws FormatException.
            int vcachosen = Convert.ToInt16(e.PropertyName);

            OnPressVCAExtracted(vcachosen);
        }

        /// <summary>
        /// Chooses where the setup window appears, updates the state switches and selects the
        /// pressed VCA in the window's list.
        /// </summary>
        public void OnPressVCAExtracted(int vca)
        {
                bool isConsoleDesignCenter = false;
                // Open registry path
                RegistryKey key;
                // Opened writable; a missing key leaves isConsoleDesignCenter false.
                if ((key = Registry.CurrentUser.OpenSubKey(CDC_Strings.STR_CDC_InfoKey, true)) != null)
                {
                    string cdcType = (string)key.GetValue("CDC8_ConsoleType");
                    if (cdcType != null)
                    {
                        // Only the three sidecar console type strings set the flag; any other
                        // value leaves it false.
                        if (cdcType == "CDC8-16 1PC Sidecar A")
                        {
                            isConsoleDesignCenter = true;

                        }
                        else if (cdcType == "CDC8-16 1PC Sidecar B")
                        {
                            isConsoleDesignCenter = true;

                        }
                        else if (cdcType == "CDC8-16 1PC Sidecar DEMO")
                        {
                            isConsoleDesignCenter = true;

                        }

                    }
                    key.Close(); // Regardless of success..., we close the key here.
                }


                myDm.vcaSetupWndMain.Left = myDm.LeftOfCurrentScreen;

                // update State Vars
                StateVars svMain;
                myDm.SvMap.TryGetValue(StateVariableIDs.SurfaceDeviceIDs.VCA_WND_MAIN_SHOWING, out svMain);

                // Returns before the state switches are written, but after Left has already been
                // moved.
                if (svMain == null)
                    return;

                // On the left-hand surface, 1 is written to the closing switch before the window
                // is shown.
                if (myDm.IsThistheLefthandSurface)
                {
                    StateVars svMain2;
                    myDm.SvMap.TryGetValue(StateVariableIDs.SurfaceDeviceIDs.VCA_WND_MAIN_CLOSING, out svMain2);

                    ((StateVarsSwitch)svMain2).Data = 1;
                    svMain2.NotifySubscriber();
                }


                // The sidecar branch neither writes the showing switch nor hands it to the setup
                // window.
                if (isConsoleDesignCenter)
                {
                    myDm.vcaSetupWndMain.Topmost = true;

                    myDm.vcaSetupWndMain.IsOnSideCarScreen = true;

                    // show
                    DoubleAnimation an = new DoubleAnimation(0, new Duration(TimeSpan.FromSeconds(0.1)));

                    ((UIElement)myDm.vcaSetupWndMain).BeginAnimation(Window.TopProperty, an);
                }
                else
                {

                    if (myDm.IsThistheLefthandSurface)
                    {
                        myDm.vcaSetupWndMain.IsOnLeftScreen = true;

                        ((StateVarsSwitch)svMain).Data = 111;
                        svMain.NotifySubscriber();
                    }
                    else
                    {
                        myDm.vcaSetupWndMain.IsOnLeftScreen = false;
                    }

                    myDm.vcaSetupWndMain.IsOnSideCarScreen = false;

                    myDm.vcaSetupWndMain.Topmost = true;

                    myDm.vcaSetupWndMain.ResizeMode = ResizeMode.NoResize;

                    // show
                    DoubleAnimation an = new DoubleAnimation(0, new Duration(TimeSpan.FromSeconds(0.1)));

                    ((UIElement)myDm.vcaSetupWndMain).BeginAnimation(Window.TopProperty, an);

                    // Gives the setup window the showing switch it uses to disable and re-enable
                    // the VCA.
                    myDm.vcaSetupWndMain.StateVarsSwitchDisable_ReEnableVCA = (StateVarsSwitch)svMain;
                }

                // Both branches end by selecting the pressed VCA.
                myDm.vcaSetupWndMain.SelectItemInList(vca);
        }

        
        /// <summary>
        /// Marking the key handled stops the key event from being routed any further.
        /// </summary>
        private void DumpKey(object sender, KeyEventArgs e)
        {
            // Mark key as handled!
            e.Handled = true;

            Key pressedKey = e.Key;
        }
    }
}
