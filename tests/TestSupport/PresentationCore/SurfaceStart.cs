// Test-only stand-in for the WPF assembly PresentationCore, which Mono lacks: the members that the
// main surface's start (its surface objects, the windows they make and the start-up thread) touches.
// Nothing is drawn: values are kept, layout and animation do nothing.
using System.ComponentModel;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace System.Windows
{
    public partial class UIElement : IInputElement
    {
        /// <summary>
        /// These are the defaults a new WPF element starts with: enabled, hit-testable and fully
        /// opaque.
        /// </summary>
        public bool IsEnabled { get; set; } = true;
        public bool IsHitTestVisible { get; set; } = true;
        public double Opacity { get; set; } = 1;
        public Transform RenderTransform { get; set; }
        public Point RenderTransformOrigin { get; set; }

        /// <summary>
        /// Focus is never taken, so callers see false, as for an element that cannot be focused.
        /// </summary>
        public bool Focus()
        {
            return false;
        }

        public void UpdateLayout()
        {
        }

        /// <summary>
        /// With no layout every element sits at the origin, so a point maps to itself.
        /// </summary>
        public Point TranslatePoint(Point point, UIElement relativeTo)
        {
            return point;
        }

        /// <summary>
        /// The property keeps its current value, so the animated value never arrives.
        /// </summary>
        public void BeginAnimation(DependencyProperty dp, AnimationTimeline animation)
        {
        }

        /// <summary>
        /// Handlers can be attached and removed, but nothing here ever raises these events.
        /// </summary>
        public event Input.MouseButtonEventHandler MouseUp;
        public event Input.MouseButtonEventHandler MouseDown;
        public event Input.MouseEventHandler MouseMove;
        public event Input.MouseEventHandler MouseEnter;
        public event Input.MouseEventHandler MouseLeave;
        public event Input.MouseEventHandler PreviewMouseMove;
        public event Input.MouseButtonEventHandler PreviewMouseUp;
        public event Input.MouseButtonEventHandler PreviewMouseLeftButtonDown;
        public event Input.MouseButtonEventHandler PreviewMouseLeftButtonUp;

        public bool Focusable { get; set; }
        public bool AllowDrop { get; set; }

        public void Measure(Size availableSize)
        {
        }

        public void Arrange(Rect finalRect)
        {
        }

        /// <summary>
        /// Capture always fails.
        /// </summary>
        public bool CaptureMouse()
        {
            return false;
        }

        public void ReleaseMouseCapture()
        {
        }
        public event Input.MouseButtonEventHandler PreviewMouseDown;
        public event Input.MouseButtonEventHandler PreviewMouseRightButtonUp;
    }

    public interface IInputElement
    {
    }

    public partial class RoutedEventArgs
    {
        /// <summary>
        /// Settable, so code can build its own event arguments with a source.
        /// </summary>
        public object OriginalSource { get; set; }
    }

    public struct Duration
    {
        /// <summary>
        /// Holds only a time span. The implicit conversion lets a TimeSpan go wherever a Duration
        /// is asked for.
        /// </summary>
        public Duration(TimeSpan timeSpan)
        {
            TimeSpan = timeSpan;
        }

        public TimeSpan TimeSpan { get; }

        public static implicit operator Duration(TimeSpan timeSpan)
        {
            return new Duration(timeSpan);
        }
    }

    /// <summary>
    /// With no fields every value is equal, so Bold, Normal and Heavy cannot be told apart.
    /// </summary>
    public struct FontWeight
    {
    }

    public static class FontWeights
    {
        public static FontWeight Bold { get; } = new FontWeight();
        public static FontWeight Normal { get; } = new FontWeight();
        public static FontWeight Heavy { get; } = new FontWeight();
    }

    /// <summary>
    /// LeftToRight comes first, so default(FlowDirection) is LeftToRight.
    /// </summary>
    public enum FlowDirection
    {
        LeftToRight,
        RightToLeft
    }

    public struct FontStretch
    {
    }

    public struct FontStyle
    {
    }

    /// <summary>
    /// Member order fixes the numbers: WrapWithOverflow 0, NoWrap 1, Wrap 2. So
    /// default(TextWrapping) is WrapWithOverflow.
    /// </summary>
    public enum TextWrapping
    {
        WrapWithOverflow,
        NoWrap,
        Wrap
    }
}

namespace System.Windows.Input
{
    public delegate void MouseButtonEventHandler(object sender, MouseButtonEventArgs e);

    public delegate void MouseEventHandler(object sender, MouseEventArgs e);

    /// <summary>
    /// Released comes first, so a new MouseEventArgs reports LeftButton as Released.
    /// </summary>
    public enum MouseButtonState
    {
        Released,
        Pressed
    }

    public static class Cursors
    {
        /// <summary>
        /// Three separate instances, told apart only by reference.
        /// </summary>
        public static Cursor Hand { get; } = new Cursor();
        public static Cursor Arrow { get; } = new Cursor();
        public static Cursor None { get; } = new Cursor();
    }

    public static class Stylus
    {
        /// <summary>
        /// Press-and-hold settings are accepted and dropped.
        /// </summary>
        public static void SetIsPressAndHoldEnabled(DependencyObject element, bool enabled)
        {
        }
    }

    public sealed partial class InputLanguageManager
    {
        /// <summary>
        /// Taken once from the current culture when the manager is built; later culture changes are
        /// not seen.
        /// </summary>
        public Globalization.CultureInfo CurrentInputLanguage { get; set; } = Globalization.CultureInfo.CurrentCulture;
    }

    public partial class MouseEventArgs
    {
        public MouseButtonState LeftButton { get; set; }

        /// <summary>
        /// Always (0, 0), whatever the element.
        /// </summary>
        public Point GetPosition(IInputElement relativeTo)
        {
            return new Point();
        }
    }
}

namespace System.Windows.Media
{
    public abstract partial class Visual
    {
        public GeneralTransform TransformToVisual(Visual visual)
        {
            // Visuals have no position, so any two get a translation whose X and Y stay 0.
            return new TranslateTransform();
        }
    }

    public abstract partial class GeneralTransform
    {
        /// <summary>
        /// Identity unless overridden: points pass through unchanged.
        /// </summary>
        public virtual Point Transform(Point point)
        {
            return point;
        }
    }

    public static partial class Colors
    {
        public static Color DarkGray { get { return Argb(0xFFA9A9A9); } }
        public static Color DeepPink { get { return Argb(0xFFFF1493); } }
        public static Color Gold { get { return Argb(0xFFFFD700); } }
        public static Color GreenYellow { get { return Argb(0xFFADFF2F); } }
        public static Color DodgerBlue { get { return Argb(0xFF1E90FF); } }
        public static Color Goldenrod { get { return Argb(0xFFDAA520); } }
        public static Color LightCyan { get { return Argb(0xFFE0FFFF); } }
        public static Color Silver { get { return Argb(0xFFC0C0C0); } }
        public static Color WhiteSmoke { get { return Argb(0xFFF5F5F5); } }
    }

    public static partial class Brushes
    {
        public static SolidColorBrush Crimson { get; } = new SolidColorBrush(Colors.Crimson);
        public static SolidColorBrush DarkGray { get; } = new SolidColorBrush(Colors.DarkGray);
        public static SolidColorBrush DeepPink { get; } = new SolidColorBrush(Colors.DeepPink);
        public static SolidColorBrush DimGray { get; } = new SolidColorBrush(Colors.DimGray);
        public static SolidColorBrush DodgerBlue { get; } = new SolidColorBrush(Colors.DodgerBlue);
        public static SolidColorBrush Gold { get; } = new SolidColorBrush(Colors.Gold);
        public static SolidColorBrush Goldenrod { get; } = new SolidColorBrush(Colors.Goldenrod);
        public static SolidColorBrush Gray { get; } = new SolidColorBrush(Colors.Gray);
        public static SolidColorBrush GreenYellow { get; } = new SolidColorBrush(Colors.GreenYellow);
        public static SolidColorBrush LawnGreen { get; } = new SolidColorBrush(Colors.LawnGreen);
        public static SolidColorBrush LightCyan { get; } = new SolidColorBrush(Colors.LightCyan);
        public static SolidColorBrush Silver { get; } = new SolidColorBrush(Colors.Silver);
        public static SolidColorBrush Transparent { get; } = new SolidColorBrush(Colors.Transparent);
        public static SolidColorBrush WhiteSmoke { get; } = new SolidColorBrush(Colors.WhiteSmoke);
    }

    public sealed partial class ColorConverter
    {
        public static object ConvertFromString(string value)
        {
            // Context and culture go in as null, and ConvertFrom reads neither. Unknown text
            // throws FormatException.
            return new ColorConverter().ConvertFrom(null, null, value);
        }
    }

    public sealed partial class Pen
    {
        public Pen()
        {
        }

        /// <summary>
        /// Brush and thickness are dropped.
        /// </summary>
        public Pen(Brush brush, double thickness)
        {
        }
    }

    /// <summary>
    /// Reads what ColorConverter reads, as a solid brush.
    /// </summary>
    public sealed class BrushConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, Globalization.CultureInfo culture, object value)
        {
            // Each call makes a new brush, never one of the shared Brushes instances.
            return new SolidColorBrush((Color)ColorConverter.ConvertFromString((string)value));
        }
    }

    public sealed partial class GradientStop
    {
        public GradientStop()
        {
        }

        public GradientStop(Color color, double offset)
        {
            Color = color;
            Offset = offset;
        }

        public Color Color { get; set; }
        public double Offset { get; set; }
    }

    public abstract partial class GradientBrush
    {
        /// <summary>
        /// Starts empty rather than null, so stops can be added at once.
        /// </summary>
        public GradientStopCollection GradientStops { get; set; } = new GradientStopCollection();
    }

    public sealed class GradientStopCollection : Animatable, Collections.Generic.IEnumerable<GradientStop>
    {
        private readonly Collections.Generic.List<GradientStop> stops = new Collections.Generic.List<GradientStop>();

        public int Count
        {
            get { return stops.Count; }
        }

        public Collections.Generic.IEnumerator<GradientStop> GetEnumerator()
        {
            return stops.GetEnumerator();
        }

        Collections.IEnumerator Collections.IEnumerable.GetEnumerator()
        {
            return stops.GetEnumerator();
        }

        /// <summary>
        /// Read-only; an index out of range throws ArgumentOutOfRangeException from the list.
        /// </summary>
        public GradientStop this[int index]
        {
            get { return stops[index]; }
        }

        public void Add(GradientStop value)
        {
            stops.Add(value);
        }

        protected override Freezable CreateInstanceCore()
        {
            return new GradientStopCollection();
        }
    }

    public sealed partial class LinearGradientBrush
    {
        public Point StartPoint { get; set; }
        public Point EndPoint { get; set; }
    }

    public abstract class TileBrush : Brush
    {
        public Stretch Stretch { get; set; }
    }

    public sealed class VisualBrush : TileBrush
    {
        public VisualBrush()
        {
        }

        public VisualBrush(Visual visual)
        {
            Visual = visual;
        }

        public Visual Visual { get; set; }

        protected override Freezable CreateInstanceCore()
        {
            return new VisualBrush();
        }
    }

    public sealed class ImageBrush : TileBrush
    {
        protected override Freezable CreateInstanceCore()
        {
            return new ImageBrush();
        }
    }

    public sealed partial class TranslateTransform
    {
        public static readonly DependencyProperty XProperty = DependencyProperty.Register("X", typeof(double), typeof(TranslateTransform));
        public static readonly DependencyProperty YProperty = DependencyProperty.Register("Y", typeof(double), typeof(TranslateTransform));

        /// <summary>
        /// Plain values, not stored through XProperty or YProperty, so setting one never shows in
        /// the other.
        /// </summary>
        public double X { get; set; }
        public double Y { get; set; }
    }

    public sealed partial class ScaleTransform
    {
        public ScaleTransform()
        {
        }

        /// <summary>
        /// The scale factors are dropped.
        /// </summary>
        public ScaleTransform(double scaleX, double scaleY)
        {
        }
    }

    public sealed partial class TransformGroup
    {
        /// <summary>
        /// Starts empty rather than null.
        /// </summary>
        public TransformCollection Children { get; set; } = new TransformCollection();
    }

    public sealed class TransformCollection : Animatable
    {
        private readonly Collections.Generic.List<Transform> transforms = new Collections.Generic.List<Transform>();

        /// <summary>
        /// Transforms are kept but never applied.
        /// </summary>
        public void Add(Transform value)
        {
            transforms.Add(value);
        }

        protected override Freezable CreateInstanceCore()
        {
            return new TransformCollection();
        }
    }

    public sealed partial class PathFigure
    {
        public PathFigure()
        {
        }

        /// <summary>
        /// Only the start point is kept; the segments and the closed flag are dropped.
        /// </summary>
        public PathFigure(Point start, Collections.Generic.IEnumerable<PathSegment> segments, bool closed)
        {
            StartPoint = start;
        }

        public Point StartPoint { get; set; }
        /// <summary>
        /// Filled by default, as in WPF.
        /// </summary>
        public bool IsFilled { get; set; } = true;
    }

    public sealed class PolyLineSegment : PathSegment
    {
        public PolyLineSegment()
        {
        }

        /// <summary>
        /// The points and the stroke flag are dropped.
        /// </summary>
        public PolyLineSegment(Collections.Generic.IEnumerable<Point> points, bool isStroked)
        {
        }

        protected override Freezable CreateInstanceCore()
        {
            return new PolyLineSegment();
        }
    }

    public abstract class Geometry : Animatable
    {
    }

    public sealed class PathGeometry : Geometry
    {
        public PathGeometry()
        {
        }

        /// <summary>
        /// Figures are dropped, so the geometry is always empty.
        /// </summary>
        public PathGeometry(Collections.Generic.IEnumerable<PathFigure> figures)
        {
        }

        protected override Freezable CreateInstanceCore()
        {
            return new PathGeometry();
        }
    }

    public sealed partial class ArcSegment
    {
        public Point Point { get; set; }
        public Size Size { get; set; }
    }

    public sealed class PointCollection : Freezable, Collections.Generic.IEnumerable<Point>
    {
        private readonly Collections.Generic.List<Point> points = new Collections.Generic.List<Point>();

        public int Count
        {
            get { return points.Count; }
        }

        /// <summary>
        /// The setter replaces an existing point and only Add appends. An index out of range
        /// throws.
        /// </summary>
        public Point this[int index]
        {
            get { return points[index]; }
            set { points[index] = value; }
        }

        public Collections.Generic.IEnumerator<Point> GetEnumerator()
        {
            return points.GetEnumerator();
        }

        Collections.IEnumerator Collections.IEnumerable.GetEnumerator()
        {
            return points.GetEnumerator();
        }

        public void Add(Point value)
        {
            points.Add(value);
        }

        public void Clear()
        {
            points.Clear();
        }

        protected override Freezable CreateInstanceCore()
        {
            return new PointCollection();
        }
    }

    public struct PixelFormat
    {
    }

    public static class PixelFormats
    {
        /// <summary>
        /// All four are the same empty value, so formats cannot be told apart.
        /// </summary>
        public static PixelFormat Pbgra32 { get; } = new PixelFormat();
        public static PixelFormat Bgra32 { get; } = new PixelFormat();
        public static PixelFormat Gray8 { get; } = new PixelFormat();
        public static PixelFormat Bgr565 { get; } = new PixelFormat();
    }

    public static class VisualTreeHelper
    {
        /// <summary>
        /// Always null: every element looks like a tree root, so a walk up the tree stops at once.
        /// </summary>
        public static DependencyObject GetParent(DependencyObject reference)
        {
            return null;
        }
    }

    public enum Stretch
    {
        /// <summary>
        /// None comes first, so a new TileBrush has Stretch None.
        /// </summary>
        None,
        Fill,
        Uniform,
        UniformToFill
    }

    public class FontFamily
    {
    }

    public class Typeface
    {
        /// <summary>
        /// Font settings are dropped.
        /// </summary>
        public Typeface(FontFamily fontFamily, FontStyle style, FontWeight weight, FontStretch stretch)
        {
        }
    }

    /// <summary>
    /// No text is laid out: the size is 0.
    /// </summary>
    public class FormattedText
    {
        public FormattedText(string textToFormat, Globalization.CultureInfo culture, FlowDirection flowDirection, Typeface typeface, double emSize, Brush foreground)
        {
        }

        /// <summary>
        /// Never set, so always 0. Dividing by them gives infinity, or NaN for 0/0.
        /// </summary>
        public double Width { get; }
        public double Height { get; }
    }
}

namespace System.Windows.Media.Imaging
{
    public abstract partial class BitmapSource
    {
        /// <summary>
        /// The array is left as the caller filled it.
        /// </summary>
        public virtual void CopyPixels(Array pixels, int stride, int offset)
        {
        }
    }

    public sealed partial class RenderTargetBitmap
    {
        public RenderTargetBitmap()
        {
        }

        /// <summary>
        /// Size, resolution and format are dropped, and Render draws nothing.
        /// </summary>
        public RenderTargetBitmap(int pixelWidth, int pixelHeight, double dpiX, double dpiY, PixelFormat pixelFormat)
        {
        }

        public void Render(Visual visual)
        {
        }
    }

    public sealed class BitmapPalette : Threading.DispatcherObject
    {
        /// <summary>
        /// The source and colour count are dropped.
        /// </summary>
        public BitmapPalette(BitmapSource bitmapSource, int maxColorCount)
        {
        }
    }

    public sealed partial class FormatConvertedBitmap
    {
        public FormatConvertedBitmap()
        {
        }

        /// <summary>
        /// The source and target format are dropped, so no conversion happens.
        /// </summary>
        public FormatConvertedBitmap(BitmapSource source, PixelFormat destinationFormat, BitmapPalette destinationPalette, double alphaThreshold)
        {
        }
    }

    /// <summary>
    /// The image is not read: only its source is kept.
    /// </summary>
    public sealed class BitmapImage : BitmapSource
    {
        public Uri UriSource { get; set; }

        /// <summary>
        /// No init state is tracked, so setting UriSource outside BeginInit and EndInit raises
        /// nothing.
        /// </summary>
        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        protected override Freezable CreateInstanceCore()
        {
            return new BitmapImage();
        }
    }
}

namespace System.Windows.Media.Animation
{
    public abstract partial class Animatable
    {
        /// <summary>
        /// As with the element version, the value never changes.
        /// </summary>
        public void BeginAnimation(DependencyProperty dp, AnimationTimeline animation)
        {
        }
    }

    public abstract partial class Timeline
    {
        public bool AutoReverse { get; set; }
        public Duration Duration { get; set; }
    }

    public partial class DoubleAnimation
    {
        public DoubleAnimation()
        {
        }

        /// <summary>
        /// From and By stay null; only To and Duration are kept.
        /// </summary>
        public DoubleAnimation(double toValue, Duration duration)
        {
            To = toValue;
            Duration = duration;
        }

        public double? By { get; set; }
        public double? From { get; set; }
        public double? To { get; set; }
    }

    public abstract class TimelineGroup : Timeline
    {
        /// <summary>
        /// Starts empty rather than null.
        /// </summary>
        public TimelineCollection Children { get; set; } = new TimelineCollection();
    }

    public sealed class TimelineCollection : Animatable
    {
        private readonly Collections.Generic.List<Timeline> timelines = new Collections.Generic.List<Timeline>();

        /// <summary>
        /// Children are kept but never started.
        /// </summary>
        public void Add(Timeline value)
        {
            timelines.Add(value);
        }

        protected override Freezable CreateInstanceCore()
        {
            return new TimelineCollection();
        }
    }

    public class ParallelTimeline : TimelineGroup
    {
        protected override Freezable CreateInstanceCore()
        {
            return new ParallelTimeline();
        }
    }
}
