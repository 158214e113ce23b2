// Test-only stand-in for the WPF assembly PresentationFramework, which Mono lacks: types only,
// present because the tested classes hold them in fields or derive from them (the main surface's
// windows and controls, which no test opens).
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace System.Windows
{
    public enum WindowStyle
    {
        None,
        SingleBorderWindow,
        ThreeDBorderWindow,
        ToolWindow
    }

    public enum WindowState
    {
        Normal,
        Minimized,
        Maximized
    }

    public partial struct Thickness
    {
        public double Left { get; set; }
        public double Top { get; set; }
        public double Right { get; set; }
        public double Bottom { get; set; }
    }

    public class Style
    {
    }

    public class DataTemplate
    {
    }

    /// <summary>
    /// Here because the launcher's MainWindow reads its App's static command line; no
    /// application runs.
    /// </summary>
    public partial class Application
    {
        /// <summary>
        /// Empty, so overrides lose nothing by not calling base.
        /// </summary>
        protected virtual void OnStartup(StartupEventArgs e)
        {
        }
    }

    public class StartupEventArgs : EventArgs
    {
    }

    /// <summary>
    /// Numbers are set explicitly and skip 3 to 5, so code that casts or compares these as integers
    /// sees fixed values; don't renumber to close the gap.
    /// </summary>
    public enum MessageBoxResult
    {
        None = 0,
        OK = 1,
        Cancel = 2,
        Yes = 6,
        No = 7
    }

    /// <summary>
    /// 2 is unused here, so YesNoCancel is 3.
    /// </summary>
    public enum MessageBoxButton
    {
        OK = 0,
        OKCancel = 1,
        YesNoCancel = 3,
        YesNo = 4
    }

    public sealed class MessageBox
    {
        public static MessageBoxResult Show(string messageBoxText)
        {
            // Throws instead of returning a result, so any tested path that reaches a message box
            // fails at once, with the text in the exception, rather than going on with an invented
            // answer.
            throw new NotSupportedException("No message box under Mono: " + messageBoxText);
        }
    }

    public partial class FrameworkPropertyMetadata : UIPropertyMetadata
    {
        public FrameworkPropertyMetadata()
        {
        }

        public FrameworkPropertyMetadata(object defaultValue) : base(defaultValue)
        {
        }

        public FrameworkPropertyMetadata(object defaultValue, PropertyChangedCallback propertyChangedCallback) : base(defaultValue, propertyChangedCallback)
        {
        }
    }
}

namespace System.Windows.Controls
{
    public partial class RadioButton : ToggleButton
    {
    }

    public class TabControl : Selector
    {
    }

    public partial class HeaderedItemsControl : ItemsControl
    {
    }

    public partial class MenuItem : HeaderedItemsControl
    {
    }

    public class Menu : MenuBase
    {
    }

    public class TabItem : HeaderedContentControl
    {
    }

    public class ContentPresenter : FrameworkElement
    {
    }

    public sealed class BooleanToVisibilityConverter : Data.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only a boxed true gives Visible; false, null or any non-bool value gives Collapsed.
            return (value is bool && (bool)value) ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Returns a boxed bool. Hidden, Collapsed, null or anything that is not a Visibility
            // all map to false, so Hidden goes through Convert and back as Collapsed.
            return (value is Visibility) && ((Visibility)value == Visibility.Visible);
        }
    }
}

namespace System.Windows.Controls.Primitives
{
    /// <summary>
    /// Numbered implicitly from Absolute = 0 to Custom = 11; inserting or reordering members
    /// changes every later value.
    /// </summary>
    public enum PlacementMode
    {
        Absolute,
        Relative,
        Bottom,
        Center,
        Right,
        AbsolutePoint,
        RelativePoint,
        Mouse,
        MousePoint,
        Left,
        Top,
        Custom
    }

    public abstract class MenuBase : ItemsControl
    {
    }
}

namespace System.Windows.Shapes
{
    public sealed partial class Polyline : Shape
    {
    }

    public sealed class Path : Shape
    {
    }

    public sealed class Ellipse : Shape
    {
    }

    public sealed class Line : Shape
    {
    }
}

namespace System.Windows.Documents
{
    public abstract class Adorner : FrameworkElement
    {
        /// <summary>
        /// The adorned element is not kept, so nothing can reach it afterwards.
        /// </summary>
        protected Adorner(UIElement adornedElement)
        {
        }
    }

    public class AdornerLayer : FrameworkElement
    {
    }
}

namespace System.Windows.Data
{
    public interface IValueConverter
    {
        object Convert(object value, Type targetType, object parameter, CultureInfo culture);
        object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture);
    }

    public interface IMultiValueConverter
    {
        object Convert(object[] values, Type targetType, object parameter, CultureInfo culture);
        object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture);
    }
}
