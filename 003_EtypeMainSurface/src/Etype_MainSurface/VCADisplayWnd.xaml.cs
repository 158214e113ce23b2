/*
 * A full-screen window listing one strip per VCA, brought into view by moving its Top rather than
 * by showing or hiding it. Pressing a strip raises PropertyChanged with the VCA number as the
 * property name, which OnPressVCAExtracted uses to place and open the VCA setup window. Where the
 * setup window goes depends on a console-type value read from the current user's registry key and
 * on whether this is the left-hand surface. State variables in the device manager's map are
 * written and notified to tell other parts of the surface which screen is in use. Setting IsShown
 * also enables or disables the VCA display object and, on the first show, subscribes to the setup
 * window's property changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Input;

using Galritra;
using Galritra.Objects;
using MelriRa.GUIControls;

namespace Etype_MainSurface
{
    /// <summary>
    /// Interaction logic for VCADisplayWnd.xaml
    /// </summary>
    public partial class VCADisplayWnd : Window
    {
        public int VCAViewboxHeight
        {
            get => VCAHeight;
            set => VCAHeight = value;
        }

        public int VCAViewboxWidth
        {
            get => VCAWidth;
            set => VCAWidth = value;
        }

        private bool isShown = false;
        private int VCAHeight = 1080;
        private int VCAWidth = 1920;
        MainSurfaceDm myDm;
        /// <summary>
        /// Holds one strip per VCA, numbered from 0 in creation order.
        /// </summary>
        public List<VCAstrip> VCAStrips = new List<VCAstrip>();
        private bool wndshownonce = false;

        public VCADisplayWnd(MainSurfaceDm mdm)
        {
            InitializeComponent();
            myDm = mdm;

            for (var loop = 0; loop < BaseObject.MaxVcas; loop++)
            {
                VCAstrip temp = new VCAstrip(loop);
                VCAStrips.Add(temp);
                temp.PropertyChanged += OnPressVCA;
            }

            // The list is copied into an array for ItemsSource, so strips added to the list later
            // would not appear.
            VCAControl.ItemsSource = VCAStrips.ToArray();
            VCAControl.UpdateLayout();
        }

        private void VCA_STATE_LISTEN(object sender, PropertyChangedEventArgs e)
        {
            // Only the setup window's moved-away notification is acted on; it writes 11 to the
            // sidecar-screen state variable and notifies its subscriber.
            if(e.PropertyName == "VCA_Window_MOVEDAWAY")
            {
                myDm.SvMap.TryGetValue(StateVariablesIds.StateVariableIDs.SurfaceDeviceIDs.IsShowingSideCarScreenIfTrue, out StateVars elsv);
                ((StateVarsSwitch)elsv).Data = (byte)11;
                elsv.NotifySubscriber();
            }
        }

        private void OnDone(object sender, RoutedEventArgs e)
        {
            Close();
        }

        public bool IsShown
        {
            get { return this.isShown; }
            set { 
                this.isShown = value;
                if(isShown)
                {

                    myDm.vcadisplayObj.EnableVcaWindow();
                    // A zero-length animation moves the window to its on-screen Top of 0 at once,
                    // and it overrides any value set directly on Top.
                    var doubleAnim = new System.Windows.Media.Animation.DoubleAnimation(0, new Duration(System.TimeSpan.FromSeconds(0)));
                    this.Left = myDm.MyMultiChannelWindow.Left;
                    this.BeginAnimation(Window.TopProperty, doubleAnim);
                    // Subscribes only on the first show, so showing the window again does not add
                    // duplicate handlers.
                    if (wndshownonce == false)
                    {
                        myDm.vcaSetupWndMain.PropertyChanged += VCA_STATE_LISTEN;
                        wndshownonce = true;
                    }
                } else
                {
                    // Hiding moves the window to a Top of -2200, off screen, instead of closing
                    // it.
                    var doubleAnim = new System.Windows.Media.Animation.DoubleAnimation(-2200, new Duration(System.TimeSpan.FromSeconds(0)));
                    this.Left = myDm.MyMultiChannelWindow.Left;
                    this.BeginAnimation(Window.TopProperty, doubleAnim);
                    myDm.vcadisplayObj.DisableVcaWindow();
                }
            }
        }

        public void MoveVCADisplayWnd(bool inview)
        {
            if(inview == true)
            {
                // When in view, the window sits at Left -1100 and Top 0 after 0.02 s, is no longer
                // topmost and takes focus.
                var doubleAnim = new System.Windows.Media.Animation.DoubleAnimation(0, new Duration(System.TimeSpan.FromSeconds(0.02)));
                this.Left = -1100;
                this.BeginAnimation(Window.TopProperty, doubleAnim);
                this.Topmost = false;
                Focus();
            }
            else
            {
                var doubleAnim = new System.Windows.Media.Animation.DoubleAnimation(-2200, new Duration(System.TimeSpan.FromSeconds(0.02)));
                this.Left = myDm.MyMultiChannelWindow.Left;
                this.BeginAnimation(Window.TopProperty, doubleAnim);
            }
        }

        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            return;
        }

        private void OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            return;
        }

        private void OnPressVCA(object sender, PropertyChangedEventArgs e)
        {
            // The strip's property name carries its VCA number as text, for example "3" gives 3; a
            // non-numeric name would make Convert throw.
            int vcavalue = Convert.ToInt16(e.PropertyName);
            OnPressVCAExtracted(vcavalue);
        }

        public void OnPressVCAExtracted(int vca)
        {
            bool recallsentonsidecarA = false;
            // With no registry key or no console-type value, the sidecar flag stays false and the
            // normal screen placement is used.
            var registryKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(CDC_Globals.CDC_Strings.STR_CDC_InfoKey, true);
            if (registryKey != null)
            {
                string Consoleflag = (string)registryKey.GetValue("CDC8_ConsoleType");

                if (Consoleflag != null)
                {
                    // Any one of the three sidecar console-type strings sends the setup window to
                    // the sidecar screen.
                    if (Consoleflag == "CDC8-16 1PC Sidecar A")
                        recallsentonsidecarA = true;
                    else if (Consoleflag == "CDC8-16 1PC Sidecar B")
                        recallsentonsidecarA = true;
                    else if (Consoleflag == "CDC8-16 1PC Sidecar DEMO")
                        recallsentonsidecarA = true;
                }

                registryKey.Close();
            }
            myDm.vcaSetupWndMain.Left = myDm.LeftOfCurrentScreen;
            myDm.SvMap.TryGetValue(StateVariablesIds.StateVariableIDs.SurfaceDeviceIDs.IsLeftScreenIfTrue, out StateVars isLeftScreenSV);
            // Without the left-screen state variable the method returns before any strip is
            // selected.
            if (isLeftScreenSV == null)
                return;
            if (myDm.IsThistheLefthandSurface == true)
            {
                // On the left-hand surface the sidecar-screen state variable is set to 1 and
                // notified, whichever branch follows.
                myDm.SvMap.TryGetValue(StateVariablesIds.StateVariableIDs.SurfaceDeviceIDs.IsShowingSideCarScreenIfTrue, out StateVars elsv);
                ((StateVarsSwitch)elsv).Data = 1;
                elsv.NotifySubscriber();
            }
                // The sidecar branch only raises the setup window, while the other branch also
                // records the screen side, locks resizing and passes the left-screen state
                // variable to the setup window.
                if (recallsentonsidecarA)
                {
                    myDm.vcaSetupWndMain.Topmost = true;
                    myDm.vcaSetupWndMain.IsOnSideCarScreen = true;
                    var doubleAnim = new System.Windows.Media.Animation.DoubleAnimation(0, new Duration(System.TimeSpan.FromSeconds(0.1)));
                    myDm.vcaSetupWndMain.BeginAnimation(Window.TopProperty, doubleAnim);
                } 
                else
                {
                    if (myDm.IsThistheLefthandSurface)
                    {
                        myDm.vcaSetupWndMain.IsOnLeftScreen = true;
                ((StateVarsSwitch)isLeftScreenSV).Data = (byte)111;
                isLeftScreenSV.NotifySubscriber();
            }
                    else
                        myDm.vcaSetupWndMain.IsOnLeftScreen = false;
                    
                    myDm.vcaSetupWndMain.IsOnSideCarScreen = false;
                    myDm.vcaSetupWndMain.Topmost = true;
                    myDm.vcaSetupWndMain.ResizeMode = ResizeMode.NoResize;
                    var doubleAnim = new System.Windows.Media.Animation.DoubleAnimation(0, new Duration(System.TimeSpan.FromSeconds(0.1)));
                    myDm.vcaSetupWndMain.BeginAnimation(Window.TopProperty, doubleAnim);
                    myDm.vcaSetupWndMain.StateVarsSwitchDisable_ReEnableVCA = (StateVarsSwitch)isLeftScreenSV;
                }
            // Selects the pressed VCA in the setup window after it has been placed.
            myDm.vcaSetupWndMain.SelectItemInList(vca);
        }

        private void DumpKey(object sender, System.Windows.Input.KeyEventArgs e)
        {
            e.Handled = true;

            var key = e.Key;
        }
    }
}
