/*
 * Keeps a single save/load window whose data context is the view model passed to Factory when the
 * window was created; the window has a fixed 1920 by 1080 content size and its left edge at -1920.
 */
using System.Diagnostics;
using Etype_AutoSurface.ViewModel;
using SharedUserControls;

namespace Etype_AutoSurface{
    /// <summary>
    /// Interaction logic for ProjectSaveLoadView.xaml
    /// </summary>
    public partial class ProjectSaveLoadView{
        #region Private fields
        private static ViewModelBase _myVM;
        private static ProjectSaveLoadView _myInstance;
        #endregion Private Fields
        #region Constructors
        private ProjectSaveLoadView(){
            InitializeComponent();
            MetaContainer.Height = 1080;
            MetaContainer.Width = 1920;
            Top = 0;
            Left = 0;
            Left = -1920;
            DataContext = _myVM;
        }//constructor
       
        public static ProjectSaveLoadView Factory(ViewModelBase VM){
            Debug.Assert(VM != null);
            // Stored before construction because the constructor reads it as DataContext.
            _myVM = VM;
            if(_myInstance == null){
                _myInstance = new ProjectSaveLoadView();
                _myInstance.DataContext = _myVM; 
            }
            return _myInstance;
        }
        #endregion Constructors

    }//ProjectSaveLoadView
}//name space
