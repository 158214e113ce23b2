/*
 * Wraps the CueList list box and exposes ListHeight and ListWidth dependency properties whose
 * change callbacks size both the inner list and the control itself, plus a CueFieldWidth value
 * with no callback. The constructor subscribes to the item collection's change notification, so
 * whenever the list holds exactly one item, that item is selected.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.Surface.Presentation.Controls;
using LorroFen;
using System.Collections.Specialized;

namespace CueControls
{
    /// <summary>
    /// Interaction logic for CueListCtl.xaml
    /// </summary>
    public partial class CueListCtl : UserControl
    {
        // dependency properties

        //* ListHeight
        public static readonly DependencyProperty ListHeightProperty =
            DependencyProperty.Register("ListHeight", typeof(int? /* allow nullable type support for assignment */), typeof(CueListCtl),
            new UIPropertyMetadata(null, OnListHeightPropertyChanged));

        public int ListHeight
        {
            get
            {
                return (int)(GetValue(ListHeightProperty));
            }
            set
            {
                SetValue(ListHeightProperty, value);
            }
        }

        static void OnListHeightPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            CueListCtl me = (CueListCtl)sender;
            // The height goes to the inner list and the outer control together so the two stay the
            // same size; for example, setting 400 gives both a height of 400.
            me.CueList.Height = me.ListHeight;
            me.Height = me.ListHeight;
        }

        //*ListWidth
        public static readonly DependencyProperty ListWidthProperty =
            DependencyProperty.Register("ListWidth", typeof(int), typeof(CueListCtl), new UIPropertyMetadata(600, OnListWidthtPropertyChanged));

        public int ListWidth
        {
            get
            {
                return (int)(GetValue(ListWidthProperty));
            }
            set
            {
                SetValue(ListWidthProperty, value);
            }
        }

        static void OnListWidthtPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            CueListCtl me = (CueListCtl)sender;
            // Width follows the same pattern; the metadata default of 600 is not pushed to the
            // elements here, because callbacks do not run for defaults.
            me.CueList.Width = me.ListWidth;
            me.Width = me.ListWidth;
        }

        // CueFieldWidth
        public static readonly DependencyProperty CueFieldWidthProperty =
            DependencyProperty.Register("CueFieldWidth", typeof(int), typeof(CueListCtl), new PropertyMetadata(1));

        // CueFieldWidth - the width of the cue number field 
        public int CueFieldWidth
        {
            get
            {
                return (int)(GetValue(CueFieldWidthProperty));
            }
            set
            {
                SetValue(CueFieldWidthProperty, value);
            }
        }

        public CueListCtl()
        {
            InitializeComponent();

            ((INotifyCollectionChanged)CueList.Items).CollectionChanged += new NotifyCollectionChangedEventHandler(onCueList_CollectionChanged);

        }

        void onCueList_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Runs on any collection change, so both going from zero to one item and removing
            // items down to one select index 0; any other count leaves the selection as it is.
            if (CueList.Items.Count == 1)
                CueList.SelectedIndex = 0;
        }

    }

}
