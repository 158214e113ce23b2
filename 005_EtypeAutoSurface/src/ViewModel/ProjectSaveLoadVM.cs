using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using Galritra;
using Galritra.Objects;
using Galritra.Utils.Commands;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using SharedUserControls;

namespace Etype_AutoSurface.ViewModel
{
  /// <summary>
  /// Class ProjectSaveLoadVM
  /// </summary>
  public class ProjectSaveLoadVM : ViewModelBase
  {
    /// <summary>
    /// The my instance
    /// </summary>
    public static ProjectSaveLoadVM _myInstance;
    /// <summary>
    /// My view
    /// </summary>
    private ProjectSaveLoadView _myView;


    // option buttons ---------------------
    /// <summary>
    /// Gets or sets the option buttons.
    /// </summary>
    /// <value>The option buttons.</value>
    public ObservableCollection<MyButtons> OptionButtons { get; set; }

    private int _MyOffsetX;
    /// <summary>
    /// Gets or sets the X Offset of my
    /// </summary>
    public int MyOffsetX
    {
      get { return _MyOffsetX; }
      set
      {
        _MyOffsetX = value;
        OnPropertyChanged("MyOffsetX");
      }
    }
    private int _MyOffsetY;
    /// <summary>
    /// Gets or sets the Y Offset of my
    /// </summary>
    public int MyOffsetY
    {
      get { return _MyOffsetY; }
      set
      {
        _MyOffsetY = value;
        OnPropertyChanged("MyOffsetY");
      }
    }


    /// <summary>
    /// The header
    /// </summary>
    private string _Header;
    /// <summary>
    /// The message
    /// </summary>
    private string _Message;

    /// <summary>
    /// Gets or sets the header.
    /// </summary>
    /// <value>The header.</value>
    public string Header
    {
      get { return _Header; }
      set
      {
        _Header = value;
        OnPropertyChanged("Header");
      }
    }

    /// <summary>
    /// Gets or sets the message.
    /// </summary>
    /// <value>The message.</value>
    public string Message
    {
      get { return _Message; }
      set
      {
        _Message = value;
        OnPropertyChanged("Message");
      }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ProjectSaveLoadVM"/> class.
    /// </summary>
    private ProjectSaveLoadVM()
    {
      // option button vis.
      OptionButtons = new ObservableCollection<MyButtons>();
      // The button count comes from AutomationVM.NoOfOptionButtons; DisplayProjectLoadSave indexes
      // this collection by the flags array, so flags must not be longer.
      for (int index = 0; index < AutomationVM.NoOfOptionButtons; index++)
      {
        MyButtons btn = new MyButtons { IsEnabled = true, IsOptionOn = false };
        OptionButtons.Add(btn);
      }
    }

    /// <summary>
    /// Factories this instance.
    /// </summary>
    /// <returns>ProjectSaveLoadVM.</returns>
    public static ProjectSaveLoadVM Factory()
    {
      if (_myInstance == null)
        _myInstance = new ProjectSaveLoadVM();
      return _myInstance;
    }


    #region Display methods

    /// <summary>
    /// Displays the project load save.
    /// </summary>
    public void DisplayProjectLoadSave(bool project, ref bool[] flags)
    {
      
      try
      {
        _myView = ProjectSaveLoadView.Factory(this);
        // Fixed offset of the dialog, reset on every display.
        MyOffsetX = 200;
        MyOffsetY = 100;

        // Each button is replaced, not updated, so state from an earlier display does not carry
        // over; flags[i] sets whether button i can be toggled.
        for (int index = 0; index < flags.Length; index++)
        {
          MyButtons btn = new MyButtons { IsEnabled = flags[index], IsOptionOn = false };
          OptionButtons[index] = btn;
        }
        // Button 0 is shown and switched on only for a project load or save; otherwise it stays
        // hidden and off.
        OptionButtons[0].IsVisible = project;
        OptionButtons[0].IsOptionOn = project;

        // Blocks until the dialog closes; the toggled states are then copied back into the
        // caller's flags by position.
        _myView.ShowDialog();
        for (int index = 0; index < flags.Length; index++)
          flags[index] = OptionButtons[index].IsOptionOn;
      }
      catch (Exception exception)
      {
          Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.", System.Reflection.MethodBase.GetCurrentMethod().Name,
                                                                   SharedResources.ExceptionHelper.GetExceptionLine(exception), exception.ToString()));
      }
    }

    #endregion

    // RelayCommand  ======================================================
      /// <summary>
    /// The exit command
    /// </summary>
    RelayCommand<object> _exitCommand;
    /// <summary>
    /// The option button command
    /// </summary>
    RelayCommand<object> _OptionButtonCommand;

    /// <summary>
    /// Gets the command exit.
    /// </summary>
    /// <value>The command exit.</value>
    public ICommand CommandExit
    {
      get
      {
        return _exitCommand ?? (_exitCommand = new RelayCommand<object>(
                                                                          param => this.CanExit(),
                                                                          param => this.Exit()));
      }
    }

    /// <summary>
    /// Gets the command option buttons.
    /// </summary>
    /// <value>The command option buttons.</value>
    public ICommand CommandOptionButtons
    {
      get
      {
        return _OptionButtonCommand ?? (_OptionButtonCommand = new RelayCommand<object>(
                                                                          param => this.CanOptionButton(),
                                                                          param => this.OptionButton(param)));
      }
    }

    // main ACTION Methods

    /// <summary>
    /// Options the button.
    /// </summary>
    /// <param name="param">The param.</param>
    private void OptionButton(object param)
    {
      if (null != param)
      {
        int parsedInt;
        // The command parameter is the button index as text, e.g. "2" toggles OptionButtons[2];
        // text that is not a number is ignored, while an out-of-range index throws.
        bool canParse = int.TryParse(param.ToString(), out parsedInt);
        if (canParse)
        {
          // Toggle the setting
          MyButtons btn = OptionButtons[parsedInt];
          btn.IsOptionOn = !btn.IsOptionOn;
        }

      }

    }

    /// <summary>
    /// Exits this instance.
    /// </summary>
    private void Exit()
    {
      // Collapsing the view is how the modal dialog is expected to end, so ShowDialog can return
      // the choices.
      _myView.Visibility = Visibility.Collapsed;
    }

    /// <summary>
    /// Determines whether this instance can exit.
    /// </summary>
    /// <returns><c>true</c> if this instance can exit; otherwise, <c>false</c>.</returns>
    private bool CanExit()
    {
        return true;
    }

    /// <summary>
    /// Determines whether this instance can option button.
    /// </summary>
    /// <returns><c>true</c> if this instance can option button; otherwise, <c>false</c>.</returns>
    private bool CanOptionButton()
    {
        return true;
    }


  }

  /// <summary>
  /// Class MyButtons
  /// </summary>
  public class MyButtons : ViewModelBase
  {
      /// <summary>
      /// The opacit y_ DISABLEd
      /// </summary>
    private const float OPACITY_DISABLED = 0.1f;
      /// <summary>
      /// The opacit y_ on
      /// </summary>
    private const float OPACITY_ON = 1.0f;
      /// <summary>
      /// The opacit y_ off
      /// </summary>
    private const float OPACITY_OFF = 0.6f;
      /// <summary>
      /// The Colou r_ DISABLEd
      /// </summary>
    private readonly System.Windows.Media.Color COLOUR_DISABLED = System.Windows.Media.Colors.DimGray;
      /// <summary>
      /// The Colou r_ on
      /// </summary>
    private readonly System.Windows.Media.Color COLOUR_ON = System.Windows.Media.Colors.Yellow;
      /// <summary>
      /// The Colou r_ off
      /// </summary>
    private readonly System.Windows.Media.Color COLOUR_OFF = System.Windows.Media.Colors.Gray;

      /// <summary>
      /// Initializes a new instance of the <see cref="MyButtons"/> class.
      /// </summary>
      public MyButtons()
      {
          IsVisible = true;
      }
      /// <summary>
      /// Gets or sets the brush.
      /// </summary>
      /// <value>The brush.</value>
      public System.Windows.Media.SolidColorBrush Brush
      {
          get { return _Brush; }
          set
          {
              _Brush = value;
              OnPropertyChanged("Brush");
          }
      }

      /// <summary>
      /// Gets or sets the opacity.
      /// </summary>
      /// <value>The opacity.</value>
      public float Opacity
      {
          get { return _Opacity; }
          set
          {
              _Opacity = value;
              OnPropertyChanged("Opacity");
          }
      }

      /// <summary>
      /// Gets or sets a value indicating whether this instance is option on.
      /// </summary>
      /// <value><c>true</c> if this instance is option on; otherwise, <c>false</c>.</value>
      public bool IsOptionOn
      {
          // Setting this also recomputes colour and opacity: on is yellow at 1.0, off is gray at
          // 0.6, and off while disabled is dim gray at 0.1.
          get { return _IsOptionOn; }
          set
          {
              _IsOptionOn = value;
              if (_IsOptionOn)
              {
                  Opacity = OPACITY_ON;
                  Brush = new System.Windows.Media.SolidColorBrush(COLOUR_ON);
              }
              else
              {
                  // IsEnabled is read here, so it must be set before IsOptionOn for the disabled
                  // look to apply; DisplayProjectLoadSave's initializer keeps that order.
                  if (IsEnabled)
                  {
                      Opacity = OPACITY_OFF;
                      Brush = new System.Windows.Media.SolidColorBrush(COLOUR_OFF);
                  }
                  else
                  {
                      Opacity = OPACITY_DISABLED;
                      Brush = new System.Windows.Media.SolidColorBrush(COLOUR_DISABLED);
                  }
              }
              OnPropertyChanged("IsOptionOn");
          }
      }

      /// <summary>
      /// Gets or sets a value indicating whether this instance is enabled.
      /// </summary>
      /// <value><c>true</c> if this instance is enabled; otherwise, <c>false</c>.</value>
      public bool IsEnabled
      {
          get { return _IsEnabled; }
          set
          {
              // Changing this alone does not refresh Brush or Opacity; they update on the next
              // IsOptionOn set.
              _IsEnabled = value;
              OnPropertyChanged("IsEnabled");
          }
      }

      /// <summary>
      /// Gets or sets a value indicating whether this instance is visible.
      /// </summary>
      /// <value><c>true</c> if this instance is visible; otherwise, <c>false</c>.</value>
      public bool IsVisible
      {
          get { return _IsVisible; }
          set
          {
              _IsVisible = value;
              OnPropertyChanged("IsVisible");
          }
      }

      /// <summary>
      /// The brush
      /// </summary>
      private System.Windows.Media.SolidColorBrush _Brush;
      /// <summary>
      /// The opacity
      /// </summary>
      private float _Opacity;
      /// <summary>
      /// The is option on
      /// </summary>
    private bool _IsOptionOn;
      /// <summary>
      /// The is enabled
      /// </summary>
    private bool _IsEnabled;
      /// <summary>
      /// The is visible
      /// </summary>
    private bool _IsVisible;
  }

}
