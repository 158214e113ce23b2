/*
 * Shows a single borderless, full-size window on the central screen for solo and monitor setup,
 * and also defines a small class that starts a background receive thread. The window is built
 * through a static factory that reuses one live instance until its close button clears it. Two
 * trim values are kept as integers, changed by step buttons or sliders, and each change is
 * formatted into a dB label. Monitor toggle presses and releases go out as hardware events to the
 * shared CentreSurfaceDm. Device state comes back through UpdateMonitorSetup into four bool
 * dependency properties.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Galritra.Objects;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace Etype_CentreSurface
{
  /// <summary>
  /// Interaction logic for SolosWindow.xaml
  /// </summary>
  public partial class SolosWindow
  {


    /// <summary>
    /// Only allow one instance of window at a time
    /// </summary>
    private static SolosWindow instance;
    private CentreSurfaceDm myCdm;
    /// <summary>
    /// Step size used by the trim buttons and assigned to both sliders' Interval.
    /// </summary>
    private const int interval = 12;
    private const int max = 100;
    private const int mid = 50;
    private const int min = 0;
    private const int dimmax = 90;
    private const int dimmid = 40;
    private const int dimmin = 0;
    private const string STR_dB = "{0} dB";
    /// <summary>
    /// Trim levels are stored as integer slider positions; the starting values 9 and 20 display as
    /// -81 dB and -70 dB.
    /// </summary>
    private int pflTrim = 9;
    private int dimTrim = 20;

    public static SolosWindow Factory(int screenNumber, CentreSurfaceDm cdm)
    {
      // The instance is reset only in Button_Click, so later calls return the same window with its
      // current state and just bring it to the front.
      if (instance == null)
      {
        instance = new SolosWindow(screenNumber, cdm);
      }
      instance.Activate();
      return instance;
    }
    
    private SolosWindow(int screenNumber, CentreSurfaceDm cdm)
    {
      InitializeComponent();
      myCdm = cdm;
      // Adds this window to the data model's collection of central windows.
      myCdm.CentralWindows.Add(this);
      Height = BaseObject.CentralScrenHeight;
      Width = BaseObject.CentralScreenWidth;
      // The content container is shortened by the notification bar height and pushed down by the
      // same margin, so it sits below the bar.
      MetaContainer.Height = BaseObject.CentralScrenHeight - BaseObject.NotificationbarHeight;
      MetaContainer.Width = BaseObject.CentralScreenWidth;
      MetaContainer.Margin = new Thickness(0, BaseObject.NotificationbarHeight, 0, 0);
      Top = App.CentralTop;
      Left = App.CentralLeft;
      // SoloWindow
      WindowStyle = WindowStyle.None;
      ResizeMode = ResizeMode.NoResize;
      pflTrimText.Content = pflTrim.ToString();
      pflTrimSlider.Maximum = 100;
      pflTrimSlider.Minimum = 0;
      pflTrimSlider.Interval = interval;

      SetTrimText();

      dimTrim_text.Content = dimTrim.ToString();
      DimTrimSlider.Maximum = 90;
      DimTrimSlider.Minimum = 0;
      DimTrimSlider.Interval = interval;

      SetDimTrimText();
    }

    private void Button_Click(object sender, RoutedEventArgs e)
    {
      // Clearing the static reference before closing lets the next Factory call build a fresh
      // window.
      instance = null;
      Close();
    }

    private void PFLTrimDown()
    {
      // Steps down by 12, then anything under 12 snaps to 0; for example 23 becomes 11 and then 0,
      // and 9 goes straight to 0.
      if (pflTrim >= interval - 1)
      { pflTrim = pflTrim - interval; }

      if (pflTrim < interval)
      { pflTrim = min; }
      SetTrimText();
    }

    private void ClickPFLTrimDown(object sender, RoutedEventArgs e)
    {
      PFLTrimDown();
    }

    private void SetTrimText()
    {
      // Multiplying and dividing by max cancels out, so the label is the position minus 90: 9
      // gives "-81 dB", and the slider's 0 to 100 range spans -90 to 10 dB.
      int textval = (int)(((pflTrim * max) / max) - 90);
      pflTrimText.Content = string.Format(STR_dB, textval.ToString());
    }

    private void SetDimTrimText()
    {
      // Same pattern with dimmax: the label is dimTrim minus 90, so 20 shows "-70 dB" and the 0 to
      // 90 slider range spans -90 to 0 dB.
      int textval = (int)(((dimTrim * dimmax) / dimmax) - dimmax);
      dimTrim_text.Content = string.Format(STR_dB, textval.ToString());
    }

    private void PFLTrimUp()
    {
      // Adds 12 only while the result stays within 100, so positions 89 to 99 don't move; the
      // clamp below keeps the value at most max.
      if (pflTrim <= max - interval)
      { pflTrim = pflTrim + interval; }
      if (pflTrim > max)
      { pflTrim = max; }
      SetTrimText();
    }

    private void ClickPFLTrimUp(object sender, RoutedEventArgs e)
    {
      PFLTrimUp();
    }

    private void Click_IPSoloMode_Auto(object sender, RoutedEventArgs e)
    {
      IPSoloMode_Auto.IsChecked = true;
    }

    private void Click_IPSoloMode_PFL(object sender, RoutedEventArgs e)
    {
      IPSoloMode_PFL.IsChecked = true;
    }

    private void Click_IPSoloMode_AFL(object sender, RoutedEventArgs e)
    {
      IPSoloMode_AFL.IsChecked = true;
    }

    private void Click_InputPriority(object sender, RoutedEventArgs e)
    {

    }

    private void Click_SIP(object sender, RoutedEventArgs e)
    {


    }

    private void InputPriority_Checked(object sender, RoutedEventArgs e)
    {

    }

    private void pflTrimSlider_ValueChanged_1(object sender, RoutedPropertyChangedEventArgs<double> e)
    {
      // The cast truncates the slider's double value toward zero before it is stored and
      // relabelled.
      pflTrim = (int)(pflTrimSlider.Value);
      SetTrimText();
    }

    private void dimTrimSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
    {
      dimTrim = (int)(DimTrimSlider.Value);
      SetDimTrimText();
    }

    private void WindowSelect(object sender, RoutedEventArgs e)
    {
      // Only the two named radio buttons switch panels, and Hidden keeps the other panel's layout
      // space; any other name leaves both panels as they are.
      switch (((RadioButton)sender).Name)
      {
        case "MSetup":
          SoloSetup.Visibility = Visibility.Hidden;
          MonitorSetup.Visibility = Visibility.Visible;
          break;
        case "SSetup":
          SoloSetup.Visibility = Visibility.Visible;
          MonitorSetup.Visibility = Visibility.Hidden;
          break;
      }
    }



    private void Monitor_MouseDown(object sender, MouseButtonEventArgs e)
    {
      // A press sends a one-byte payload of 1 for the pressed toggle; a sender whose name is
      // outside the four cases leaves the id at 0 and still sends it. Marking the event handled
      // stops it routing further.
      BaseObject.HardwareEventIds outVal = 0;
      var data = new[] { (byte)1 };
      switch (((ToggleButton)sender).Name)
      {
        case "MonitorLR":
          outVal = BaseObject.HardwareEventIds.CentreSurface_CentreSurface01_MonSelectMonitor_LR;
          break;
        case "MonitorC":
          outVal = BaseObject.HardwareEventIds.CentreSurface_CentreSurface01_MonSelectMonitor_B;
          break;
        case "MonoChk":
          outVal = BaseObject.HardwareEventIds.CentreSurface_CentreSurface01_MonSelectMonitor_MonoChk;
          break;
        case "MonDIM":
          outVal = BaseObject.HardwareEventIds.CentreSurface_CentreSurface01_MonSelectMonitor_DIM;
          break;
      }
      myCdm.HardwareEventFunction(data, outVal);
      e.Handled = true;
    }

    private void Monitor_MouseUp(object sender, MouseButtonEventArgs e)
    {
      BaseObject.HardwareEventIds outVal = 0;
      // A release sends the same ids as Monitor_MouseDown with a payload of 0, so each press and
      // release pair reaches the data model as 1 and then 0.
      var data = new[] { (byte)0 };
      switch (((ToggleButton)sender).Name)
      {
        case "MonitorLR":
          outVal = BaseObject.HardwareEventIds.CentreSurface_CentreSurface01_MonSelectMonitor_LR;
          break;
        case "MonitorC":
          outVal = BaseObject.HardwareEventIds.CentreSurface_CentreSurface01_MonSelectMonitor_B;
          break;
        case "MonoChk":
          outVal = BaseObject.HardwareEventIds.CentreSurface_CentreSurface01_MonSelectMonitor_MonoChk;
          break;
        case "MonDIM":
          outVal = BaseObject.HardwareEventIds.CentreSurface_CentreSurface01_MonSelectMonitor_DIM;
          break;
      }
      myCdm.HardwareEventFunction(data, outVal);
      e.Handled = true;
    }

    private void MonitorLR_Checked(object sender, RoutedEventArgs e)
    {
    }

    private void MonitorLR_Unchecked(object sender, RoutedEventArgs e)
    {
    }

    public void UpdateMonitorSetup(StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs SViD, byte data)
    {
      // Any nonzero byte becomes true, and the matching dependency property is set; ids other than
      // these four are ignored.
      var outbool = Convert.ToBoolean(data);
      switch (SViD)
      {
        case StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.CentreSurface01_MonSelectMonitor_MonoChk:
          MonoChk_value = outbool;
          break;
        case StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.CentreSurface01_MonSelectMonitor_DIM:
          MonitorDIM_Value = outbool;
          break;
        case StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.CentreSurface01_MonSelectMonitor_B:
          MonitorC_Value = outbool;
          break;
        case StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.CentreSurface01_MonSelectMonitor_LR:
          MonitorLR_Value = outbool;
          break;
      }
    }


    /// <summary>
    /// Each property is registered under the same name as its CLR wrapper below, and each wrapper
    /// only calls GetValue and SetValue.
    /// </summary>
    public static readonly DependencyProperty MonitorDIM_Property = DependencyProperty.Register("MonitorDIM_Value", typeof(bool), typeof(SolosWindow));
    public static readonly DependencyProperty MonoChk_Property = DependencyProperty.Register("MonoChk_value", typeof(bool), typeof(SolosWindow));
    public static readonly DependencyProperty MonitorLR_Property = DependencyProperty.Register("MonitorLR_Value", typeof(bool), typeof(SolosWindow));

    public static readonly DependencyProperty MonitorC_Property = DependencyProperty.Register("MonitorC_Value", typeof(bool), typeof(SolosWindow));

    public bool MonitorDIM_Value
    {
      get { return (bool)GetValue(MonitorDIM_Property); }
      set
      {
        SetValue(MonitorDIM_Property, value);
      }
    }

    public bool MonitorLR_Value
    {
      get { return (bool)GetValue(MonitorLR_Property); }
      set
      {
        SetValue(MonitorLR_Property, value);
      }
    }

    public bool MonoChk_value
    {
      get { return (bool)GetValue(MonoChk_Property); }
      set
      {
        SetValue(MonoChk_Property, value);
      }
    }

    public bool MonitorC_Value
    {
      get { return (bool)GetValue(MonitorC_Property); }
      set
      {
        SetValue(MonitorC_Property, value);
      }
    }
    private void DumpKey(object sender, System.Windows.Input.KeyEventArgs e)
    {
      // Marking every key event handled keeps key presses from travelling further along the routed
      // event path.
      e.Handled = true;
    }

    private void SoloSafe_Click(object sender, RoutedEventArgs e)
    {
      // Looks up the solo-safe switch state variable and reads its Data byte through a
      // StateVarsSwitch cast.
      myCdm.SvMap.TryGetValue(StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.CentreSurface01_SwitchSoloSafe, out var SViD);
      var soloSafeState = ((StateVarsSwitch)SViD).Data;
      // A state of 0 or above 1 shows the solo-safe setup window, animates its Top to 0 over 0.2
      // seconds and activates it; a state of exactly 1 calls NotifySubscriber on the switch
      // instead.
      if (soloSafeState == 0 || soloSafeState > 1)
      {
        myCdm.SoloSafeSetupWnd.Show();
        var animation = new DoubleAnimation(0, new Duration(TimeSpan.FromSeconds(0.2)));
        myCdm.SoloSafeSetupWnd.BeginAnimation(Window.TopProperty, animation);
        myCdm.SoloSafeSetupWnd.Activate();
      }
      else if (soloSafeState == 1)
      {
        ((StateVarsSwitch)SViD).NotifySubscriber();
      }
    }


  }

  /// <summary>
  /// Starts a receive server on its own thread as soon as it is constructed.
  /// </summary>
  internal class TestServer
  {
    public TestServerRX SurfaceRxServer;
    public System.Threading.Thread SurfaceRxThread;

    public CentreSurfaceDm Dm;

    public TestServer(CentreSurfaceDm DM)
    {
      Dm = DM;
      // The server gets the data model and 6667, and its GoRecieveThread method becomes the
      // thread's entry point.
      SurfaceRxServer = new TestServerRX(DM, 6667);
      SurfaceRxThread = new System.Threading.Thread(SurfaceRxServer.GoRecieveThread);
      SurfaceRxThread.Priority = System.Threading.ThreadPriority.Normal;
      // As a background thread it does not keep the process running once the foreground threads
      // end.
      SurfaceRxThread.IsBackground = true;

      SurfaceRxThread.Start();
    }
  }
}
