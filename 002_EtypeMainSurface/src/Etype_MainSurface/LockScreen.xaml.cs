using System.Windows;

namespace Etype_MainSurface
{
    /// <summary>
    /// Covers the multi-channel window while the console is locked, so its controls cannot be
    /// touched. The layer controller shows it on lock and hides it on unlock.
    /// </summary>
    public partial class LockScreen : Window
    {
        private readonly MainSurfaceDm MyDm;

        public LockScreen(MainSurfaceDm dm)
        {
            MyDm = dm;
            InitializeComponent();
        }

        public void ShowLockScreen(bool isLocked)
        {
            if (isLocked)
            {
                Window wnd = MyDm.MyMultiChannelWindow;
                if (wnd != null)
                {
                    Left = wnd.Left;
                    Top = wnd.Top;
                    Width = wnd.ActualWidth;
                    Height = wnd.ActualHeight;
                }
                Show();
            }
            else
            {
                Hide();
            }
        }
    }
}
