using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Galritra.Objects;
using Galritra.Objects.StateVariablesIds;
using Galritra.Utils.Commands;
using MelriRa.Utils;
using Etype_AutoSurface;
using Etype_AutoSurface.ViewModel;
using Microsoft.Practices.EnterpriseLibrary.Logging;

using SharedResources;
using SharedUserControls;
using StateVariableIDs = Galritra.Objects.StateVariablesIds.StateVariableIDs;

namespace Etype_AutoSurface.ViewModel
{
  /// <summary>
  /// View model for the cue selector panel, created once through Factory and reused; its cue
  /// collection is the same one the cue list owns, so loading cues fills the panel directly.
  /// </summary>
  public class CueSelectorVM : ViewModelBase, System.ComponentModel.IDataErrorInfo
  {
    // ######################################################################
    // Public names
    // ######################################################################
    #region Public

    /// <summary>
    /// The instance
    /// </summary>
    public static CueSelectorVM instance;

    /// <summary>
    /// The cue list
    /// </summary>
    private CueList myCueList;

    /// <summary>
    /// The selected project
    /// </summary>
    private string _SelectedProject;
    /// <summary>
    /// The selected show
    /// </summary>
    private string _SelectedShow;

    /// <summary>
    /// The STR select all text
    /// </summary>
    private const string STR_SelectAllText = "Select All";
    /// <summary>
    /// The STR clear sel button text
    /// </summary>
    private const string STR_ClearSelButtonText = "Clear Selection";
    /// <summary>
    /// The STR close button text
    /// </summary>
    private const string STR_CloseBtnText = "Done";

    // stuff for the Button panel ------------------
    /// <summary>
    /// The un select all command
    /// </summary>
    Galritra.Utils.Commands.RelayCommand<object> _UnSelectAllCommand;
    /// <summary>
    /// The select all command
    /// </summary>
    Galritra.Utils.Commands.RelayCommand<object> _SelectAllCommand;
    /// <summary>
    /// The exit command
    /// </summary>
    Galritra.Utils.Commands.RelayCommand<object> _ExitCommand;
    /// <summary>
    /// The close button text
    /// </summary>
    private string _CloseButtonText;
    /// <summary>
    /// The clear sel button text
    /// </summary>
    private string _ClearSelButtonText;
    /// <summary>
    /// The select all button text
    /// </summary>
    private string _SelectAllButtonText;
    /// <summary>
    /// The can un select all
    /// </summary>
    private bool _canUnSelectAll;
    /// <summary>
    /// The can select all
    /// </summary>
    private bool _canSelectAll;

    #endregion


    /// <summary>
    /// The cue list items
    /// </summary>
    private ObservableCollection<CueItem> _cueListItems = new ObservableCollection<CueItem>();
    /// <summary>
    /// The shows
    /// </summary>
    private ObservableCollection<string> _shows = new ObservableCollection<string>();

    /// <summary>
    /// Initializes a new instance of the <see cref="CueSelectorVM"/> class.
    /// </summary>
    private CueSelectorVM()
    {
      myCueList = new CueList();
      // This shares the cue list's own collection rather than copying it, so NoCuesSelected (which
      // walks myCueList) and CueListItems count the same items.
      _cueListItems = myCueList.Cues;

      SelectAllButtonText = STR_SelectAllText;
      ClearSelButtonText  = STR_ClearSelButtonText;
      CloseButtonText = STR_CloseBtnText;

    }

    /// <summary>
    /// Factories this instance.
    /// </summary>
    /// <returns>CueSelectorVM.</returns>
    public static CueSelectorVM Factory()
    {
      // Not guarded by a lock, so Factory is expected to be called from the UI thread only.
      if (instance == null)
      {
          instance = new CueSelectorVM();
      }
      return instance;
    }

    /// <summary>
    /// Setups the selector panel.
    /// </summary>
    /// <param name="SvID">The sv unique identifier.</param>
    public void SetupSelectorPanel(StateVariableIDs.AutoSurfaceDeviceIDs SvID)
    {
      // The panel is fetched again on every setup, so the project and show are re-read from the
      // device state each time it opens.
      CueSelectorPanel = CueSelectorPanel.Factory(this);

      _SelectedProject = AutoSurfaceDm.DM.GetStringValue(StateVariableIDs.AutoSurfaceDeviceIDs.ProjectActiveName);
      _SelectedShow = AutoSurfaceDm.DM.GetStringValue(StateVariableIDs.AutoSurfaceDeviceIDs.ShowActiveName);
      // Passing the show just read means RequestCues4Show stores it again; an empty value falls
      // back to the previous _SelectedShow, which here is that same empty value.
      RequestCues4Show(_SelectedShow);
      CueSelectorPanel.Show();
    }


    /// <summary>
    /// Gets the shows.
    /// </summary>
    /// <value>The shows.</value>
    public ObservableCollection<string> Shows
    {
        get { return _shows; }
    }

    /// <summary>
    /// Gets the cue list items.
    /// </summary>
    /// <value>The cue list items.</value>
    public ObservableCollection<CueItem> CueListItems
    {
      get { return _cueListItems; }
    }

    /// <summary>
    /// Gets or sets the MSG WND.
    /// </summary>
    /// <value>The MSG WND.</value>
    public SharedUserControls.MessageBoxWnd MsgWnd { get; set; }
    /// <summary>
    /// The event request close
    /// </summary>
    public event EventHandler RequestClose;

    /// <summary>
    /// Delegate Message
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
    public delegate void Message(object sender, EventArgs e);


    #region RelayCommand

    /// <summary>
    /// Gets the command un select all.
    /// </summary>
    /// <value>The command un select all.</value>
    public ICommand CommandUnSelectAll
    {
      get
      {
        // The command is built on first use and cached, so the view binds the same instance every
        // time.
        return _UnSelectAllCommand ?? (_UnSelectAllCommand = new Galritra.Utils.Commands.RelayCommand<object>(
                                                                          param => this.CanUnSelectAll(),
                                                                          param => this.UnSelectAll()));
      }
    }

    /// <summary>
    /// Gets the command select all.
    /// </summary>
    /// <value>The command select all.</value>
    public ICommand CommandSelectAll
    {
      get
      {
        return _SelectAllCommand ?? (_SelectAllCommand = new Galritra.Utils.Commands.RelayCommand<object>(
                                                                          param => this.CanSelectAll(),
                                                                          param => this.SelectAll()));
      }
    }

    /// <summary>
    /// Gets the command exit.
    /// </summary>
    /// <value>The command exit.</value>
    public ICommand CommandExit
    {
      get
      {
        return _ExitCommand ?? (_ExitCommand = new Galritra.Utils.Commands.RelayCommand<object>(
                                                                          param => this.CanExit(),
                                                                          param => this.Exit()));
      }
    }
    /// <summary>
    /// Gets or sets the cue selector panel.
    /// </summary>
    /// <value>The cue selector panel.</value>
    private CueSelectorPanel CueSelectorPanel { get; set; }
    #endregion

    /// <summary>
    /// Gets or sets the close button text.
    /// </summary>
    /// <value>The close button text.</value>
    public string CloseButtonText
    {
      get { return _CloseButtonText; }
      set
      {
        _CloseButtonText = value;
        OnPropertyChanged("CloseButtonText");
      }
    }

    /// <summary>
    /// Gets or sets the clear sel button text.
    /// </summary>
    /// <value>The clear sel button text.</value>
    public string ClearSelButtonText
    {
      get { return _ClearSelButtonText; }
      set
      {
        _ClearSelButtonText = value;
        OnPropertyChanged("ClearSelButtonText");
      }
    }

    /// <summary>
    /// Gets or sets the select all button text.
    /// </summary>
    /// <value>The select all button text.</value>
    public string SelectAllButtonText
    {
      get { return _SelectAllButtonText; }
      set
      {
        _SelectAllButtonText = value;
        OnPropertyChanged("SelectAllButtonText");
      }
    }

    #region accessors for the can state
    /// <summary>
    /// Gets or sets a value indicating whether [can un select all].
    /// </summary>
    /// <value><c>true</c> if [can un select all]; otherwise, <c>false</c>.</value>
    private bool _CanUnSelectAll
    {
      get { return _canUnSelectAll; }
      set
      {
        // Requery is only forced on a real change, since InvalidateRequerySuggested makes WPF call
        // every CanExecute again.
        if (value != _canUnSelectAll)
        {
          _canUnSelectAll = value;
          CommandManager.InvalidateRequerySuggested();
        }
      }
    }
    /// <summary>
    /// Gets or sets a value indicating whether [can select all].
    /// </summary>
    /// <value><c>true</c> if [can select all]; otherwise, <c>false</c>.</value>
    private bool _CanSelectAll
    {
      get { return _canSelectAll; }
      set
      {
        if (value != _canSelectAll)
        {
          _canSelectAll = value;
          CommandManager.InvalidateRequerySuggested();
        }
      }
    }
    #endregion

    /// <summary>
    /// Gets the no cues selected.
    /// </summary>
    /// <value>The no cues selected.</value>
    private int NoCuesSelected
    {
      get
      {
        int cnt = 0;
        // Walks the whole list on every call, and CanExecute runs often, so cost grows with the
        // number of cues.
        foreach (CueItem cue in myCueList)
        {
          if (cue.IsSelected)
            cnt += 1;
        }
        return cnt;
      }
    }


    // ######################################################################
    // 
    // ######################################################################
    #region Private Methods

    /// <summary>
    /// Gets the <see cref="System.String"/> with the specified property name.
    /// </summary>
    /// <value>The <see cref="System.String"/>.</value>
    /// <param name="propertyName">Name of the property.</param>
    /// <returns>System.String.</returns>
    public string this[string propertyName]
    {
      get { return GetValidationError(propertyName); }
    }

    /// <summary>
    /// Loads the cues.
    /// </summary>
    /// <param name="XCueList">The cue list.</param>
    public void LoadCues(string XCueList)
    {
        myCueList.LoadCues(XCueList, StaticCueData.CueStatus.Active);
    }
    /// <summary>
    /// Sends the selected cues.
    /// </summary>
    private void SendSelectedCues()
    {
      try
      {
        // The selected cues are sent with the project and show captured at setup, so a show change
        // must go through RequestCues4Show first.
        string msg = myCueList.GetSelectedCues( _SelectedProject, _SelectedShow);
        XmlMsgSplitter xs = new XmlMsgSplitter();
        // The message may be too long for one state variable write, so it is split and each part
        // is written in order to the same variable.
        xs.TxMessage(msg);
        foreach (string msgpart in xs.MsgPartsToSend)
          AutoSurfaceDm.DM.SetStringValue(StateVariableIDs.AutoSurfaceDeviceIDs.Cmd_AutoManual, msgpart);
      }
      catch (Exception exception)
      {
        Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.", System.Reflection.MethodBase.GetCurrentMethod().Name, 
                                                                 SharedResources.ExceptionHelper.GetExceptionLine(exception), exception.ToString()));
      }
    }

    /// <summary>
    /// Requests the cues4 show.
    /// </summary>
    /// <param name="show">The show.</param>
    private void RequestCues4Show(string show)
    {
      // A null or empty show reuses the last stored show; any other value replaces it for later
      // calls.
      if (String.IsNullOrEmpty(show))
        show = _SelectedShow;
      else
        // store for reuse
        _SelectedShow = show;

      try
      {
        // Sent as "project,show", e.g. "P1,Main"; a comma inside either name would shift the split
        // on the receiving side.
        string args = string.Format("{0},{1}", _SelectedProject, _SelectedShow);
        AutoSurfaceDm.DM.SetStringValue(StateVariableIDs.AutoSurfaceDeviceIDs.CmdRequestCueData, args);
        Logger.Write(string.Format("Function {0} : CmdCueListProject, project,show:{1} ", System.Reflection.MethodBase.GetCurrentMethod().Name, args));
      }
      catch (Exception exception)
      {
        Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.", System.Reflection.MethodBase.GetCurrentMethod().Name, 
                                                                 SharedResources.ExceptionHelper.GetExceptionLine(exception), exception.ToString()));
      }
    }

    /// <summary>
    /// Exits the specified silent exit.
    /// </summary>
    /// <param name="silentExit">if set to <c>true</c> [silent exit].</param>
    public void Exit(bool silentExit = false)
    {
      try
      {
        // Raise a request close for this viewmodel
        EventHandler handler = this.RequestClose;

        // if this is a silent exit don't show any cues as selected.
        if (!silentExit)
          SendSelectedCues();

        // The send must happen before the list is cleared, otherwise nothing would be selected
        // when the message is built.
        CueListItems.Clear();
        if( handler != null)
          handler(this, EventArgs.Empty);

        if (null != CueSelectorPanel)
        {
          // stop the cueselectorpanel from being displayed.
          this.CueSelectorPanel.Hide();
          StateVars visible;
          // If the key is missing, visible stays null and the cast and NotifySubscriber throw; the
          // catch below then logs it and MsgWnd is not closed.
          AutoSurfaceDm.DM.SvMap.TryGetValue(StateVariableIDs.AutoSurfaceDeviceIDs.PO_Visible, out visible);
          StateVarsSwitch _switch = (StateVarsSwitch)visible;
          _switch.Data = (byte)11;
          visible.NotifySubscriber();
        }
        if (null != MsgWnd)
          MsgWnd.Close();

      }
      catch (Exception exception)
      {
        Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.", System.Reflection.MethodBase.GetCurrentMethod().Name, 
                                                                 SharedResources.ExceptionHelper.GetExceptionLine(exception), exception.ToString()));
      }
    }

    /// <summary>
    /// Determines whether this instance can exit.
    /// </summary>
    /// <returns><c>true</c> if this instance can exit; otherwise, <c>false</c>.</returns>
    private bool CanExit()
    {
        return true;
    }

    #region CanUnSelect All UnSelect All 
    /// <summary>
    /// Determines whether this instance [can un select all].
    /// </summary>
    /// <returns><c>true</c> if this instance [can un select all]; otherwise, <c>false</c>.</returns>
    private bool CanUnSelectAll()
    {
      // Clearing is offered only while at least one cue is selected; with an empty list it stays
      // disabled.
      _CanUnSelectAll = (NoCuesSelected == 0) ? false : true;
      return _CanUnSelectAll;
    }
    /// <summary>
    /// Uns the select all.
    /// </summary>
    private void UnSelectAll()
    {
      foreach (CueItem thisCue in CueListItems)
      {
        thisCue.IsSelected = false;
      }
    }
    /// <summary>
    /// Determines whether this instance can select all.
    /// </summary>
    /// <returns><c>true</c> if this instance can select all; otherwise, <c>false</c>.</returns>
    private bool CanSelectAll()
    {
      // Select All is offered while any cue is unselected; with zero cues, 0 < 0 is false, so it
      // is disabled.
      _CanSelectAll = (NoCuesSelected < CueListItems.Count) ? true : false;
      return _CanSelectAll;
    }
    /// <summary>
    /// Selects all.
    /// </summary>
    private void SelectAll()
    {
      foreach (CueItem thisCue in CueListItems)
      {
        thisCue.IsSelected = true;
      }
    }
    #endregion

    /// <summary>
    /// Gets the validation error.
    /// </summary>
    /// <param name="propertyName">Name of the property.</param>
    /// <returns>System.String.</returns>
    string GetValidationError(string propertyName)
    {
      return null;
    }

    #endregion

    /// <summary>
    /// Gets the error.
    /// </summary>
    /// <value>The error.</value>
    public string Error
    {
        get { return null; }
    }

  }
}
