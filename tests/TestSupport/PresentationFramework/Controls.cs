// Test-only stand-in for the WPF assembly PresentationFramework, which Mono lacks: only the types
// and members that the tested code paths touch at run time. Most are here only because the tested
// objects and view-models hold windows and controls in fields; none is ever shown.
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace System.Windows
{
    public class FrameworkElement : UIElement
    {
    }

    public class FrameworkContentElement : ContentElement
    {
    }

    public class Window : ContentControl
    {
        public string Title { get; set; }
        public WindowState WindowState { get; set; }
        public event ComponentModel.CancelEventHandler Closing;

        public void Show()
        {
            throw new NotSupportedException("No windows under Mono");
        }

        public bool? ShowDialog()
        {
            throw new NotSupportedException("No windows under Mono");
        }

        public void Hide()
        {
        }

        public void Close()
        {
        }
    }
}

namespace System.Windows.Controls
{
    public class Control : FrameworkElement
    {
        public Brush Background { get; set; }
    }

    public class ContentControl : Control
    {
    }

    public class HeaderedContentControl : ContentControl
    {
    }

    public class UserControl : ContentControl
    {
    }

    public class Label : ContentControl
    {
    }

    public class GroupBox : HeaderedContentControl
    {
    }

    public class Button : ButtonBase
    {
    }

    public class CheckBox : ToggleButton
    {
    }

    public class ItemsControl : Control
    {
        public ItemCollection Items { get; } = new ItemCollection();
        public Collections.IEnumerable ItemsSource { get; set; }
    }

    public sealed class ItemCollection
    {
        private readonly Collections.ArrayList items = new Collections.ArrayList();

        public int Add(object newItem)
        {
            return items.Add(newItem);
        }
    }

    public class ListBox : Selector
    {
    }

    public class ComboBox : Selector
    {
    }

    public class TextBox : TextBoxBase
    {
    }

    public class ProgressBar : RangeBase
    {
    }

    public class Slider : RangeBase
    {
    }

    public class Decorator : FrameworkElement
    {
    }

    public class Border : Decorator
    {
    }

    public class Viewbox : Decorator
    {
    }

    public abstract class Panel : FrameworkElement
    {
    }

    public class Grid : Panel
    {
    }

    public class StackPanel : Panel
    {
    }

    public class WrapPanel : Panel
    {
    }

    public class Canvas : Panel
    {
    }

    public class TextBlock : FrameworkElement
    {
        public string Text { get; set; }
    }

    public class Image : FrameworkElement
    {
    }
}

namespace System.Windows.Controls.Primitives
{
    public abstract class ButtonBase : ContentControl
    {
    }

    public class ToggleButton : ButtonBase
    {
    }

    public class RepeatButton : ButtonBase
    {
    }

    public abstract class Selector : ItemsControl
    {
    }

    public abstract class TextBoxBase : Control
    {
    }

    public abstract class RangeBase : Control
    {
    }
}

namespace System.Windows.Shapes
{
    public abstract class Shape : FrameworkElement
    {
    }

    public sealed class Rectangle : Shape
    {
    }
}

namespace System.Windows.Documents
{
    public abstract class TextElement : FrameworkContentElement
    {
    }

    public abstract class Inline : TextElement
    {
    }

    public class Run : Inline
    {
    }
}

namespace System.Windows.Markup
{
    public interface IStyleConnector
    {
        void Connect(int connectionId, object target);
    }
}
