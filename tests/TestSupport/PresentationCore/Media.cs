// Test-only stand-in for the WPF assembly PresentationCore, which Mono lacks (System.Windows.Media):
// only the types and members that the tested code paths touch at run time. The tests compile
// against the real reference assembly; Mono loads this one from the test output.
using System;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Windows;
using System.Windows.Media.Animation;

namespace System.Windows.Media.Animation
{
    public abstract partial class Animatable : Freezable
    {
    }
}

namespace System.Windows.Media
{
    public abstract partial class Visual : DependencyObject
    {
    }

    public struct Color
    {
        public byte A { get; set; }
        public byte R { get; set; }
        public byte G { get; set; }
        public byte B { get; set; }

        public static Color FromArgb(byte a, byte r, byte g, byte b)
        {
            return new Color { A = a, R = r, G = g, B = b };
        }

        public static Color FromRgb(byte r, byte g, byte b)
        {
            return FromArgb(255, r, g, b);
        }

        public static bool operator ==(Color color1, Color color2)
        {
            return color1.A == color2.A && color1.R == color2.R && color1.G == color2.G && color1.B == color2.B;
        }

        public static bool operator !=(Color color1, Color color2)
        {
            return !(color1 == color2);
        }

        public override bool Equals(object o)
        {
            // Only a boxed Color can be equal; null or any other type gives false.
            return (o is Color) && (this == (Color)o);
        }

        public override int GetHashCode()
        {
            // Packs the four bytes into one int, so equal colours hash alike. Any alpha from 0x80
            // up makes the hash negative.
            return (A << 24) | (R << 16) | (G << 8) | B;
        }

        public override string ToString()
        {
            // Invariant hex, two digits per channel in A, R, G, B order: Red prints as #FFFF0000.
            return String.Format(CultureInfo.InvariantCulture, "#{0:X2}{1:X2}{2:X2}{3:X2}", A, R, G, B);
        }
    }

    /// <summary>
    /// The named colours the tested code uses, with their standard values.
    /// </summary>
    public static partial class Colors
    {
        private static Color Argb(uint argb)
        {
            // Splits 0xAARRGGBB: 0xFFFAEBD7 gives A 255, R 250, G 235, B 215.
            return Color.FromArgb((byte)(argb >> 24), (byte)(argb >> 16), (byte)(argb >> 8), (byte)argb);
        }

        public static Color AntiqueWhite { get { return Argb(0xFFFAEBD7); } }
        public static Color Black { get { return Argb(0xFF000000); } }
        public static Color Blue { get { return Argb(0xFF0000FF); } }
        public static Color BlueViolet { get { return Argb(0xFF8A2BE2); } }
        public static Color Brown { get { return Argb(0xFFA52A2A); } }
        public static Color CornflowerBlue { get { return Argb(0xFF6495ED); } }
        public static Color Crimson { get { return Argb(0xFFDC143C); } }
        public static Color Cyan { get { return Argb(0xFF00FFFF); } }
        public static Color DarkBlue { get { return Argb(0xFF00008B); } }
        public static Color DarkOliveGreen { get { return Argb(0xFF556B2F); } }
        public static Color DarkOrange { get { return Argb(0xFFFF8C00); } }
        public static Color DarkSlateBlue { get { return Argb(0xFF483D8B); } }
        public static Color DarkSlateGray { get { return Argb(0xFF2F4F4F); } }
        public static Color DimGray { get { return Argb(0xFF696969); } }
        public static Color Fuchsia { get { return Argb(0xFFFF00FF); } }
        public static Color Gray { get { return Argb(0xFF808080); } }
        public static Color Green { get { return Argb(0xFF008000); } }
        public static Color IndianRed { get { return Argb(0xFFCD5C5C); } }
        public static Color LawnGreen { get { return Argb(0xFF7CFC00); } }
        public static Color LemonChiffon { get { return Argb(0xFFFFFACD); } }
        public static Color LightGray { get { return Argb(0xFFD3D3D3); } }
        public static Color LightSkyBlue { get { return Argb(0xFF87CEFA); } }
        public static Color LightSlateGray { get { return Argb(0xFF778899); } }
        public static Color LightSteelBlue { get { return Argb(0xFFB0C4DE); } }
        public static Color LimeGreen { get { return Argb(0xFF32CD32); } }
        /// <summary>
        /// Same value as Fuchsia, so the two compare equal.
        /// </summary>
        public static Color Magenta { get { return Argb(0xFFFF00FF); } }
        public static Color NavajoWhite { get { return Argb(0xFFFFDEAD); } }
        public static Color Olive { get { return Argb(0xFF808000); } }
        public static Color Orange { get { return Argb(0xFFFFA500); } }
        public static Color OrangeRed { get { return Argb(0xFFFF4500); } }
        public static Color Pink { get { return Argb(0xFFFFC0CB); } }
        public static Color Purple { get { return Argb(0xFF800080); } }
        public static Color Red { get { return Argb(0xFFFF0000); } }
        public static Color SkyBlue { get { return Argb(0xFF87CEEB); } }
        public static Color SlateBlue { get { return Argb(0xFF6A5ACD); } }
        public static Color Tomato { get { return Argb(0xFFFF6347); } }
        /// <summary>
        /// Alpha 0 with white channels, so it is not equal to default(Color), which has every
        /// channel 0.
        /// </summary>
        public static Color Transparent { get { return Argb(0x00FFFFFF); } }
        public static Color White { get { return Argb(0xFFFFFFFF); } }
        public static Color Yellow { get { return Argb(0xFFFFFF00); } }
    }

    /// <summary>
    /// Reads "#RRGGBB", "#AARRGGBB" and the names of Colors.
    /// </summary>
    public sealed partial class ColorConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext td, Type t)
        {
            return t == typeof(string);
        }

        public override object ConvertFrom(ITypeDescriptorContext td, CultureInfo ci, object value)
        {
            // Surrounding spaces are ignored, so " Red " still finds the name.
            string text = ((string)value).Trim();
            // Names are tried before the hex form. GetProperty matches case-sensitively, so "red"
            // fails as a name and then as hex.
            PropertyInfo named = typeof(Colors).GetProperty(text);
            if (named != null)
            {
                return named.GetValue(null);
            }
            // Only 6 or 8 characters may follow the '#'. Any other length, such as #FFF, throws
            // here before parsing.
            if (!text.StartsWith("#") || ((text.Length != 7) && (text.Length != 9)))
            {
                throw new FormatException("Token is not valid.");
            }
            // A non-hex character makes Parse throw a FormatException.
            uint argb = UInt32.Parse(text.Substring(1), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            if (text.Length == 7)
            {
                // Six digits carry no alpha, so the colour is opaque: #102030 becomes 0xFF102030.
                argb |= 0xFF000000;
            }
            return Color.FromArgb((byte)(argb >> 24), (byte)(argb >> 16), (byte)(argb >> 8), (byte)argb);
        }
    }

    public abstract class Brush : Animatable
    {
    }

    public sealed class SolidColorBrush : Brush
    {
        public SolidColorBrush()
        {
        }

        public SolidColorBrush(Color color)
        {
            Color = color;
        }

        public Color Color { get; set; }

        /// <summary>
        /// Freezable requires a fresh instance of the same type; this one is empty.
        /// </summary>
        protected override Freezable CreateInstanceCore()
        {
            return new SolidColorBrush();
        }
    }

    /// <summary>
    /// One shared brush per colour, as WPF hands out.
    /// </summary>
    public static partial class Brushes
    {
        /// <summary>
        /// Each brush is built once, when the class is first used, and then shared. Setting a
        /// brush's Color therefore changes it for every user.
        /// </summary>
        public static SolidColorBrush Black { get; } = new SolidColorBrush(Colors.Black);
        public static SolidColorBrush Blue { get; } = new SolidColorBrush(Colors.Blue);
        public static SolidColorBrush BlueViolet { get; } = new SolidColorBrush(Colors.BlueViolet);
        public static SolidColorBrush Brown { get; } = new SolidColorBrush(Colors.Brown);
        public static SolidColorBrush Cyan { get; } = new SolidColorBrush(Colors.Cyan);
        public static SolidColorBrush DarkOliveGreen { get; } = new SolidColorBrush(Colors.DarkOliveGreen);
        public static SolidColorBrush Green { get; } = new SolidColorBrush(Colors.Green);
        public static SolidColorBrush IndianRed { get; } = new SolidColorBrush(Colors.IndianRed);
        public static SolidColorBrush LemonChiffon { get; } = new SolidColorBrush(Colors.LemonChiffon);
        public static SolidColorBrush LightGray { get; } = new SolidColorBrush(Colors.LightGray);
        public static SolidColorBrush LightSkyBlue { get; } = new SolidColorBrush(Colors.LightSkyBlue);
        public static SolidColorBrush LightSlateGray { get; } = new SolidColorBrush(Colors.LightSlateGray);
        public static SolidColorBrush LightSteelBlue { get; } = new SolidColorBrush(Colors.LightSteelBlue);
        public static SolidColorBrush LimeGreen { get; } = new SolidColorBrush(Colors.LimeGreen);
        public static SolidColorBrush Magenta { get; } = new SolidColorBrush(Colors.Magenta);
        public static SolidColorBrush Olive { get; } = new SolidColorBrush(Colors.Olive);
        public static SolidColorBrush OrangeRed { get; } = new SolidColorBrush(Colors.OrangeRed);
        public static SolidColorBrush Pink { get; } = new SolidColorBrush(Colors.Pink);
        public static SolidColorBrush Red { get; } = new SolidColorBrush(Colors.Red);
        public static SolidColorBrush White { get; } = new SolidColorBrush(Colors.White);
        public static SolidColorBrush Purple { get; } = new SolidColorBrush(Colors.Purple);
        public static SolidColorBrush SkyBlue { get; } = new SolidColorBrush(Colors.SkyBlue);
        public static SolidColorBrush Yellow { get; } = new SolidColorBrush(Colors.Yellow);
    }
}
