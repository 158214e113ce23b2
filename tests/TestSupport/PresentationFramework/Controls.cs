// Test-only stand-in for the WPF assembly PresentationFramework, which Mono lacks: only the types
// and members that the tested code paths touch at run time. Most are here only because the tested
// objects and view-models hold windows and controls in fields; none is ever drawn.
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace System.Windows
{
    public partial class FrameworkElement : UIElement
    {
        public event RoutedEventHandler Loaded;
    }

    public class FrameworkContentElement : ContentElement
    {
    }

    public partial class Window : ContentControl
    {
        public string Title { get; set; }
        public WindowState WindowState { get; set; }
        public event ComponentModel.CancelEventHandler Closing;

        /// <summary>
        /// Marks the window shown; nothing is drawn under Mono.
        /// </summary>
        public void Show()
        {
            // Show changes nothing but Visibility, so reading it is the only way a test can tell a
            // window was shown; Loaded is not raised here.
            Visibility = Visibility.Visible;
        }

        public bool? ShowDialog()
        {
            // Any path that reaches a modal dialog fails here with NotSupportedException; no
            // dialog result is ever returned.
            throw new NotSupportedException("No windows under Mono");
        }

        /// <summary>
        /// Leaves Visibility as it is.
        /// </summary>
        public void Hide()
        {
        }

        /// <summary>
        /// Neither Closing nor Closed is raised and Visibility is left as it is, so handlers on
        /// them do not run when a window is closed.
        /// </summary>
        public void Close()
        {
        }
    }
}

namespace System.Windows.Controls
{
    public partial class Control : FrameworkElement
    {
        public Brush Background { get; set; }
    }

    public class ContentControl : Control
    {
        public object Content { get; set; }
    }

    public class HeaderedContentControl : ContentControl
    {
        public object Header { get; set; }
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

    public partial class ItemsControl : Control
    {
        public ItemCollection Items { get; } = new ItemCollection();
        public Collections.IEnumerable ItemsSource { get; set; }
    }

    public sealed partial class ItemCollection
    {
        private readonly Collections.ArrayList items = new Collections.ArrayList();

        public int Add(object newItem)
        {
            // Returns the index the item took, as IList.Add does: 0 for the first item.
            return items.Add(newItem);
        }
    }

    public partial class ListBox : Selector
    {
    }

    public class ComboBox : Selector
    {
    }

    public partial class TextBox : TextBoxBase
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
        public virtual UIElement Child { get; set; }
    }

    public partial class Border : Decorator
    {
    }

    public class Viewbox : Decorator
    {
    }

    public abstract partial class Panel : FrameworkElement
    {
        public UIElementCollection Children { get; } = new UIElementCollection();
    }

    public partial class UIElementCollection
    {
        private readonly Collections.Generic.List<UIElement> elements = new Collections.Generic.List<UIElement>();

        public virtual int Add(UIElement element)
        {
            elements.Add(element);
            // The index just taken, as with ItemCollection.Add: after the third Add this returns
            // 2.
            return elements.Count - 1;
        }
    }

    public partial class Grid : Panel
    {
    }

    public partial class StackPanel : Panel
    {
    }

    public class WrapPanel : Panel
    {
    }

    public partial class Canvas : Panel
    {
    }

    public partial class TextBlock : FrameworkElement
    {
        public string Text { get; set; }
        /// <summary>
        /// Made once with the TextBlock; Text and Inlines are kept apart, so setting one does not
        /// change the other.
        /// </summary>
        public Documents.InlineCollection Inlines { get; } = new Documents.InlineCollection();
    }

    public partial class Image : FrameworkElement
    {
    }
}

namespace System.Windows.Controls.Primitives
{
    public abstract class ButtonBase : ContentControl
    {
        public event RoutedEventHandler Click;
    }

    public partial class ToggleButton : ButtonBase
    {
    }

    public class RepeatButton : ButtonBase
    {
    }

    public abstract partial class Selector : ItemsControl
    {
    }

    public abstract partial class TextBoxBase : Control
    {
    }

    public abstract partial class RangeBase : Control
    {
    }
}

namespace System.Windows.Shapes
{
    public abstract partial class Shape : FrameworkElement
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
        public string Text { get; set; }
    }

    /// <summary>
    /// Items are kept in the order added; no member here reads them back.
    /// </summary>
    public class TextElementCollection<TextElementType> where TextElementType : TextElement
    {
        private readonly Collections.Generic.List<TextElementType> elements = new Collections.Generic.List<TextElementType>();

        public void Add(TextElementType item)
        {
            elements.Add(item);
        }
    }

    public class InlineCollection : TextElementCollection<Inline>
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
