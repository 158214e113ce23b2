// Test-only stand-in for the WPF assembly PresentationCore, which Mono lacks: types only, present
// because the tested classes hold them in fields or derive from them (the main surface's windows
// and controls, which no test opens).
namespace System.Windows
{
    /// <summary>
    /// Visible is listed first, so it is 0: a Visibility field or property that was never set reads
    /// as Visible.
    /// </summary>
    public enum Visibility : byte
    {
        Visible,
        Hidden,
        Collapsed
    }

    /// <summary>
    /// Adds nothing to PropertyMetadata: each constructor only passes its arguments to the matching
    /// base constructor.
    /// </summary>
    public class UIPropertyMetadata : PropertyMetadata
    {
        public UIPropertyMetadata()
        {
        }

        public UIPropertyMetadata(object defaultValue) : base(defaultValue)
        {
        }

        public UIPropertyMetadata(PropertyChangedCallback propertyChangedCallback) : base(propertyChangedCallback)
        {
        }

        public UIPropertyMetadata(object defaultValue, PropertyChangedCallback propertyChangedCallback) : base(defaultValue, propertyChangedCallback)
        {
        }
    }
}

namespace System.Windows.Input
{
    public class InputEventArgs : RoutedEventArgs
    {
    }

    public partial class MouseEventArgs : InputEventArgs
    {
    }

    public class MouseButtonEventArgs : MouseEventArgs
    {
    }
}

namespace System.Windows.Media
{
    public abstract partial class GradientBrush : Brush
    {
    }

    public sealed partial class LinearGradientBrush : GradientBrush
    {
        /// <summary>
        /// Every concrete Freezable here overrides this the same way: it returns a new, empty
        /// instance of its own class, never one carrying this instance's values.
        /// </summary>
        protected override Freezable CreateInstanceCore()
        {
            return new LinearGradientBrush();
        }
    }

    public sealed partial class GradientStop : Animation.Animatable
    {
        protected override Freezable CreateInstanceCore()
        {
            return new GradientStop();
        }
    }

    public abstract partial class GeneralTransform : Animation.Animatable
    {
    }

    public abstract class Transform : GeneralTransform
    {
    }

    public sealed partial class TranslateTransform : Transform
    {
        protected override Freezable CreateInstanceCore()
        {
            return new TranslateTransform();
        }
    }

    public sealed partial class ScaleTransform : Transform
    {
        protected override Freezable CreateInstanceCore()
        {
            return new ScaleTransform();
        }
    }

    public sealed partial class TransformGroup : Transform
    {
        protected override Freezable CreateInstanceCore()
        {
            return new TransformGroup();
        }
    }

    public sealed class RotateTransform : Transform
    {
        protected override Freezable CreateInstanceCore()
        {
            return new RotateTransform();
        }
    }

    public sealed partial class PathFigure : Animation.Animatable
    {
        protected override Freezable CreateInstanceCore()
        {
            return new PathFigure();
        }
    }

    public abstract class PathSegment : Animation.Animatable
    {
    }

    public sealed partial class ArcSegment : PathSegment
    {
        protected override Freezable CreateInstanceCore()
        {
            return new ArcSegment();
        }
    }

    public sealed partial class Pen : Animation.Animatable
    {
        protected override Freezable CreateInstanceCore()
        {
            return new Pen();
        }
    }

    public abstract class ImageSource : Animation.Animatable
    {
    }
}

namespace System.Windows.Media.Imaging
{
    public abstract partial class BitmapSource : ImageSource
    {
    }

    public sealed partial class RenderTargetBitmap : BitmapSource
    {
        protected override Freezable CreateInstanceCore()
        {
            return new RenderTargetBitmap();
        }
    }

    public sealed partial class FormatConvertedBitmap : BitmapSource
    {
        protected override Freezable CreateInstanceCore()
        {
            return new FormatConvertedBitmap();
        }
    }
}

namespace System.Windows.Media.Animation
{
    public abstract partial class Timeline : Animatable
    {
    }

    public abstract class AnimationTimeline : Timeline
    {
    }

    public abstract class DoubleAnimationBase : AnimationTimeline
    {
    }

    public partial class DoubleAnimation : DoubleAnimationBase
    {
        /// <summary>
        /// DoubleAnimation is not sealed: a class derived from it that does not override this again
        /// gets a plain DoubleAnimation back, not an instance of its own class.
        /// </summary>
        protected override Freezable CreateInstanceCore()
        {
            return new DoubleAnimation();
        }
    }
}
