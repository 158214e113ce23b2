// Test-only stand-in for the WPF assembly PresentationCore, which Mono lacks: types only, present
// because the tested classes hold them in fields or derive from them (the main surface's windows
// and controls, which no test opens).
namespace System.Windows
{
    public enum Visibility : byte
    {
        Visible,
        Hidden,
        Collapsed
    }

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

    public class MouseEventArgs : InputEventArgs
    {
    }

    public class MouseButtonEventArgs : MouseEventArgs
    {
    }
}

namespace System.Windows.Media
{
    public abstract class GradientBrush : Brush
    {
    }

    public sealed class LinearGradientBrush : GradientBrush
    {
        protected override Freezable CreateInstanceCore()
        {
            return new LinearGradientBrush();
        }
    }

    public sealed class GradientStop : Animation.Animatable
    {
        protected override Freezable CreateInstanceCore()
        {
            return new GradientStop();
        }
    }

    public abstract class GeneralTransform : Animation.Animatable
    {
    }

    public abstract class Transform : GeneralTransform
    {
    }

    public sealed class TranslateTransform : Transform
    {
        protected override Freezable CreateInstanceCore()
        {
            return new TranslateTransform();
        }
    }

    public sealed class ScaleTransform : Transform
    {
        protected override Freezable CreateInstanceCore()
        {
            return new ScaleTransform();
        }
    }

    public sealed class TransformGroup : Transform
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

    public sealed class PathFigure : Animation.Animatable
    {
        protected override Freezable CreateInstanceCore()
        {
            return new PathFigure();
        }
    }

    public abstract class PathSegment : Animation.Animatable
    {
    }

    public sealed class ArcSegment : PathSegment
    {
        protected override Freezable CreateInstanceCore()
        {
            return new ArcSegment();
        }
    }

    public sealed class Pen : Animation.Animatable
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
    public abstract class BitmapSource : ImageSource
    {
    }

    public sealed class RenderTargetBitmap : BitmapSource
    {
        protected override Freezable CreateInstanceCore()
        {
            return new RenderTargetBitmap();
        }
    }

    public sealed class FormatConvertedBitmap : BitmapSource
    {
        protected override Freezable CreateInstanceCore()
        {
            return new FormatConvertedBitmap();
        }
    }
}

namespace System.Windows.Media.Animation
{
    public abstract class Timeline : Animatable
    {
    }

    public abstract class AnimationTimeline : Timeline
    {
    }

    public abstract class DoubleAnimationBase : AnimationTimeline
    {
    }

    public class DoubleAnimation : DoubleAnimationBase
    {
        protected override Freezable CreateInstanceCore()
        {
            return new DoubleAnimation();
        }
    }
}
