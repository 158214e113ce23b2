/*
 * A WPF window that offers a left/right pan control for the surface's "Bottom Encoder Controller",
 * which it looks up by name in the shared MainSurfaceDm object map. On load it plays an entry
 * storyboard chosen by the model's swap state. When panning is done, it slides itself off screen
 * and clears the shown flags in its host controls and the multichannel window. bottomctrls starts
 * as null and must be assigned before OnDonePan runs.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Threading;

using Galritra;
using Galritra.Objects;
using MelriRa.GUIControls;
using Galritra.Data;

namespace Etype_MainSurface
{
    /// <summary>
    /// Interaction logic for LeftRightPanExtendedWnd.xaml
    /// </summary>
    public partial class LeftRightPanExtendedWnd : Window
    {
        public BottomControls bottomctrls { get; set; }

        public bool IsShown { get; set; }

        private Galritra.Objects.EncoderCtrlObj myHorizontalEncoderCtrlObj = null;
        private MainSurfaceDm myMainSurfaceDm { get; set; }

        private SurfaceObject.EncoderControllerModes currentEncoderMode = SurfaceObject.EncoderControllerModes.LEFT_RIGHT_PAN;

        public LeftRightPanExtendedWnd(MainSurfaceDm dm)
        {
            InitializeComponent();
            this.myMainSurfaceDm = dm;
            BaseObject eObj;
            // If the name is absent, TryGetValue leaves eObj null, so the cast below stores null
            // instead of throwing.
            this.myMainSurfaceDm.ObjectNameMap.TryGetValue("Bottom Encoder Controller", out eObj);

            this.myHorizontalEncoderCtrlObj = (EncoderCtrlObj)eObj;
            this.bottomctrls = null;
           
            // Goes through the property setter, so it must follow InitializeComponent, which
            // creates border1; with false the border's left margin becomes 0.
            this.Allign5171ToLeft = false;
            // The window is widened to 220 only while border1 is visible.
            if (border1.Visibility != Visibility.Collapsed)
                this.Width = 220;
        }
        /// <summary>
        /// With the swap window shown, OnLoaded2 plays only when its ControlType is 1, and
        /// otherwise no storyboard plays. With no swap window, OnLoaded1 plays.
        /// </summary>
        private void LeftRightPanExtendedWnd_Loaded(object sender, RoutedEventArgs e)
        {
            //start the swap animation only
            if (this.myMainSurfaceDm.SwapIsShown==true) 
            {
                if (this.myMainSurfaceDm.topswapwnd.ControlType == 1)
                {
                    Storyboard s = (Storyboard)this.FindResource("OnLoaded2");
                    this.BeginStoryboard(s);
                }
            }
            else
            {
                Storyboard s = (Storyboard)this.FindResource("OnLoaded1");
                this.BeginStoryboard(s);
            }
        }
        bool isLeftWnd;
        /// <summary>
        /// When true, border1 is pushed 110 units to the right. Both cases keep the same -19 top
        /// offset.
        /// </summary>
        public bool Allign5171ToLeft 
        {
            get
            {
                return this.isLeftWnd;
            }
            set
            {
                this.isLeftWnd = value;
                if (value == true)
                    this.border1.Margin = new Thickness(110, -19, 0, 0);
                else
                    this.border1.Margin = new Thickness(0, -19, 0, 0);
            }
        }
        public SurfaceObject.EncoderControllerModes CurrentEncoderMode
        {
            get
            {
                return this.currentEncoderMode;
            }
            set
            {
                this.currentEncoderMode = value;
            }
        }
        /// <summary>
        /// The encoder is fetched from the map again here instead of using the cached field.
        /// ShiftStripData(6) runs before ShiftToStrip, as the comment above the lookup requires.
        /// </summary>
        public void ShiftToSelectedIndex(int selectedindex)
        {
            //ShiftToStrip is not right for only left right pan wnd, because the encoder has to move once only, using pgdn just for the left right wnd 
            BaseObject eObj;
            this.myMainSurfaceDm.ObjectNameMap.TryGetValue("Bottom Encoder Controller", out eObj);
            EncoderCtrlObj myHorizontalEncoderCtrlObj3 = (EncoderCtrlObj)eObj;
            myHorizontalEncoderCtrlObj3.ShiftStripData(6); //first move sets the data stream
            myHorizontalEncoderCtrlObj3.ShiftToStrip(selectedindex, false);

        }
        private void OnClickLeftRightPan(object sender, RoutedEventArgs e)
        {
            OnDonePan();
        }

        /// <summary>
        /// The window is not closed or hidden. Its Top is animated to -1450 over 0.2 seconds,
        /// moving it above the visible area, and then the shown flags are reset.
        /// </summary>
        public void OnDonePan()
        {
            //animate mte out up
            DoubleAnimation doubleAnimation = new DoubleAnimation(-1450, new System.Windows.Duration(TimeSpan.FromSeconds(0.2)));
            this.BeginAnimation(LeftRightPanExtendedWnd.TopProperty, doubleAnimation);

            this.IsShown = false;
            bottomctrls.PanLeftRightWndExists = false;
            this.myMainSurfaceDm.MyMultiChannelWindow.middlemousedown = false;
        }


        /// <summary>
        /// Only the host flag is cleared; IsShown is left unchanged. A null bottomctrls is skipped.
        /// </summary>
        public void PanChangedChannel()
        {
            if (this.bottomctrls != null)
                this.bottomctrls.PanLeftRightWndExists = false;
        }
        /// <summary>
        /// Marking each key event handled stops it from routing any further.
        /// </summary>
        private void DumpKey(object sender, KeyEventArgs e)
        {
            e.Handled = true;
        }
    }
}
