/*
 * Shows a popup list window from which the user picks an item, plus two bool-to-brush converters.
 * Display shifts the point right by App.AutoLeft, positions, shows and activates the window, and
 * the Activated handler reapplies that position. When the list's selection lands on an item,
 * ItemSelected is raised with the item's text. After a 50 ms pause the selection is cleared and
 * the window hidden. Each converter returns one brush for true and the same shared brush for
 * false.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Markup;
using System.Xml;
using MelriRa;
using Galritra.Objects;
using System.Globalization;
using System.Threading;

// ReSharper disable CheckNamespace

namespace Etype_AutoSurface
{
    /// <summary>
    /// Interaction logic for pickLists.xaml
    /// </summary>
    public partial class PickList : Window
    {
        public event EventHandler<PickListEventArgs> ItemSelected;
        public PickList()
        {
            InitializeComponent();
        }

        Point myOrigin;
        private void list_Activated(object sender, EventArgs e)
        {
            Left = myOrigin.X;
            Top = myOrigin.Y;
        }

        public void Display(Point origin)
        {
            myOrigin = origin;
            myOrigin.X += App.AutoLeft; // Offset for auto panelwidth
            // Unlike CueActionPanel.Display, Left is set here directly as well as in the Activated
            // handler.
            Left = myOrigin.X;
            Top = myOrigin.Y;
            Show();
            Activate();
            Topmost = true;
        }
        public Point Origin
        {
            get;
            set;
        }

        private void ListItemSelected(object sender, SelectionChangedEventArgs e)
        {
            ListBox thelist = sender as ListBox;

            if (thelist.SelectedItem != null)
            {
                // Fire the event
                PickListEventArgs evntArgs = new PickListEventArgs();
                evntArgs.SelectedName = thelist.SelectedItem.ToString();
                ItemSelected(this, evntArgs);
                // Blocks the calling thread for 50 ms after subscribers have run.
                Thread.Sleep(50);
                // Clearing the selection lets the same item be picked again next time. The
                // SelectionChanged this raises arrives with no selected item and is ignored by the
                // check above.
                thelist.UnselectAll();
                Hide();
            }
        }
    }

    public class PickListEventArgs : EventArgs
    {
        public string SelectedName { get; set; }
    }


    [ValueConversion(typeof(XmlNode), typeof(XmlNode))]
    public class ActiveAutoElementValueConverterProject : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The bound value must be a boxed bool; any other value makes the unboxing cast throw.
            bool val = (bool)value;

            if (val)
            {
                return new SolidColorBrush(Color.FromRgb(0, 199, 255));
            }
            return new SolidColorBrush(Color.FromRgb(157, 129, 0));
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // These converters work one way only, so bindings using them must not write back.
            throw new NotImplementedException();
        }
    }

    [ValueConversion(typeof(XmlNode), typeof(XmlNode))]
    public class ActiveAutoElementValueConverterShow : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            bool val = (bool)value;

            if (val)
            {
                return new SolidColorBrush(Color.FromRgb(89, 244, 23));
            }
            // The false brush matches the project converter's; only the true colour differs
            // between the two.
            return new SolidColorBrush(Color.FromRgb(157, 129, 0));
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
// ReSharper restore CheckNamespace
