// Test-only stand-in for the WPF assembly PresentationFramework, which Mono lacks: the members that
// the main surface's start (its surface objects, the windows they make and the start-up thread)
// touches. Nothing is drawn: values are kept, layout does nothing. LoadComponent makes a window's or
// control's named elements (the fields its generated Connect sets), each empty, so the code behind
// and FindName find them, with the plain values written on them, and keeps the keyed resources of
// its XAML for FindResource: a test that loads
// components sets the domain's "XamlSourceRoot" to the folder holding the projects, whose Page
// items name the XAML built for each class. The rest of the XAML is not read.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.CompilerServices;
using System.Xml.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace System.Windows
{
    public partial class Application
    {
        /// <summary>
        /// Every OpCode keyed by its Value, filled once on the first FieldsSetBy. Two-byte codes
        /// have negative keys: ceq, bytes FE 01, has Value (short)0xFE01, which is -511.
        /// </summary>
        private static readonly Dictionary<short, OpCode> OpCodesByValue = new Dictionary<short, OpCode>();

        private static readonly XNamespace XamlNamespace = "http://schemas.microsoft.com/winfx/2006/xaml";
        /// <summary>
        /// Built on the first load and never rebuilt: XamlSourceRoot must be set before any
        /// component loads, or the map stays empty for the whole domain.
        /// </summary>
        private static Dictionary<string, string> xamlByClass;
        /// <summary>
        /// Keyed weakly by component, but LoadedResources and LoadedNames hold the same
        /// dictionaries strongly, so FindResource and FindName still search them after their
        /// component is gone.
        /// </summary>
        internal static readonly ConditionalWeakTable<object, Dictionary<string, object>> ResourcesOf = new ConditionalWeakTable<object, Dictionary<string, object>>();
        internal static readonly List<Dictionary<string, object>> LoadedResources = new List<Dictionary<string, object>>();
        internal static readonly ConditionalWeakTable<object, Dictionary<string, object>> NamesOf = new ConditionalWeakTable<object, Dictionary<string, object>>();
        internal static readonly List<Dictionary<string, object>> LoadedNames = new List<Dictionary<string, object>>();
        /// <summary>
        /// The classes of each component whose XAML has already been taken, so a later call moves
        /// on to the class now loading.
        /// </summary>
        private static readonly ConditionalWeakTable<object, HashSet<Type>> LoadedClassesOf = new ConditionalWeakTable<object, HashSet<Type>>();

        public static void LoadComponent(object component, Uri resourceLocator)
        {
            // The class whose InitializeComponent is loading: a class and one derived from it may
            // each have their XAML; each marks itself loaded (_contentLoaded) before it calls here.
            HashSet<Type> loaded = LoadedClassesOf.GetOrCreateValue(component);
            Type xamlClass = component.GetType();
            // DeclaredOnly reads each class's own _contentLoaded, not an inherited one; a class
            // with no such field gives null, which counts as not loading. With Derived : Base,
            // both with XAML, Base's call comes first while Derived's flag is still false, so the
            // walk stops at Base; Derived's later call stops at Derived, its flag now set.
            while ((xamlClass != null) && (loaded.Contains(xamlClass) || !true.Equals(xamlClass.GetField("_contentLoaded", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly)?.GetValue(component))))
            {
                xamlClass = xamlClass.BaseType;
            }
            // No class is loading: nothing is kept for this call.
            if (xamlClass == null)
            {
                return;
            }
            loaded.Add(xamlClass);
            // Resources are kept before Connect is looked for, so a XAML with keyed resources but
            // no Connect still serves FindResource.
            KeepResources(component, xamlClass);
            // An explicit interface implementation is a private method named with the interface's
            // full name, hence NonPublic and the dotted name; DeclaredOnly keeps a base class's
            // Connect out.
            MethodInfo connect = xamlClass.GetMethod("System.Windows.Markup.IComponentConnector.Connect", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
            if (connect == null)
            {
                // With no Connect there are no named fields, and KeepValues is not run either: the
                // root's written values are not kept.
                return;
            }
            Dictionary<string, object> names;
            // One names map per component, shared by every class of it that loads; it joins
            // LoadedNames only once.
            if (!NamesOf.TryGetValue(component, out names))
            {
                names = new Dictionary<string, object>();
                NamesOf.Add(component, names);
                // LoadedNames is a plain List; FindName reads it under the same lock.
                lock (LoadedNames)
                {
                    LoadedNames.Add(names);
                }
            }
            // Fields come in the order Connect stores them; one stored twice comes twice and only
            // writes the same entry again.
            foreach (FieldInfo field in FieldsSetBy(connect))
            {
                Type type = field.FieldType;
                // A field already holding a value is kept as it is and only recorded.
                if (field.GetValue(component) != null)
                {
                    names[field.Name] = field.GetValue(component);
                    continue;
                }
                // a name on the root element names the component itself
                if (type == component.GetType())
                {
                    field.SetValue(component, component);
                }
                else if (!type.IsAbstract && (type.GetConstructor(Type.EmptyTypes) != null))
                {
                    field.SetValue(component, Activator.CreateInstance(type));
                }
                names[field.Name] = field.GetValue(component);
            }
            // Runs after every named field holds its object, so values written on named elements
            // reach them.
            KeepValues(component, xamlClass, names);
        }

        /// <summary>
        /// The XAML file built for each class: the Page items of the projects under the domain's
        /// "XamlSourceRoot".
        /// </summary>
        private static Dictionary<string, string> XamlByClass()
        {
            // The lock on LoadedResources also keeps the one-time build to a single run when loads
            // come from several threads.
            lock (LoadedResources)
            {
                if (xamlByClass == null)
                {
                    xamlByClass = new Dictionary<string, string>();
                    // With no root set the map is empty: components then get their named fields
                    // but no resources or written values.
                    var root = AppDomain.CurrentDomain.GetData("XamlSourceRoot") as string;
                    // Every project under the root, at any depth; a class found in two XAML files
                    // keeps the one read last.
                    foreach (string project in (root == null) ? new string[0] : Directory.GetFiles(root, "*.csproj", SearchOption.AllDirectories))
                    {
                        // ApplicationDefinition items count as well, so the application class's
                        // XAML is found the same way.
                        foreach (XElement page in XDocument.Load(project).Descendants().Where(e => (e.Name.LocalName == "Page") || (e.Name.LocalName == "ApplicationDefinition")))
                        {
                            // Include is relative to the project's folder, with backslashes turned
                            // to slashes: "Views\Main.xaml" in /src/App/App.csproj gives
                            // /src/App/Views/Main.xaml.
                            string include = Path.Combine(Path.GetDirectoryName(project), ((string)page.Attribute("Include")).Replace('\\', '/'));
                            // a wildcard item ("src/**/*.xaml") takes every XAML file under its folder
                            IEnumerable<string> files = include.Contains("*")
                                ? Directory.GetFiles(include.Substring(0, include.IndexOf('*')), "*.xaml", SearchOption.AllDirectories)
                                : new[] { include };
                            // Named files that do not exist are passed over without error.
                            foreach (string xaml in files.Where(File.Exists))
                            {
                                // The root's x:Class names the class; a file without it, such as a
                                // resource dictionary, is not mapped.
                                string className = (string)XDocument.Load(xaml).Root.Attribute(XamlNamespace + "Class");
                                if (className != null)
                                {
                                    xamlByClass[className] = Path.GetFullPath(xaml);
                                }
                            }
                        }
                    }
                }
                return xamlByClass;
            }
        }

        /// <summary>
        /// The keyed resources of the component's XAML, made when first looked up.
        /// </summary>
        private static void KeepResources(object component, Type xamlClass)
        {
            string xaml;
            // A class with no XAML found keeps no resources.
            if (!XamlByClass().TryGetValue(xamlClass.FullName, out xaml))
            {
                return;
            }
            Dictionary<string, object> resources;
            // One resource map per component, shared by every class of it that loads; a key in a
            // later class's XAML replaces the same key from an earlier one.
            if (!ResourcesOf.TryGetValue(component, out resources))
            {
                resources = new Dictionary<string, object>();
                ResourcesOf.Add(component, resources);
                lock (LoadedResources)
                {
                    LoadedResources.Add(resources);
                }
            }
            // Any element at any depth directly under a property element ending in ".Resources",
            // such as Window.Resources or Grid.Resources, if it has an x:Key; unkeyed ones such as
            // implicit styles are left out. The file is read again on each load.
            foreach (XElement resource in XDocument.Load(xaml).Descendants().Where(e => (e.Parent != null) && e.Parent.Name.LocalName.EndsWith(".Resources") && (e.Attribute(XamlNamespace + "Key") != null)))
            {
                // The element itself is stored; ResourceValue makes the value on first lookup.
                resources[(string)resource.Attribute(XamlNamespace + "Key")] = resource;
            }
        }

        /// <summary>
        /// The plain values written on the root and the named elements (sizes, text, content,
        /// flags), which the code behind reads; markup extensions are not read. With no layout, an
        /// element's actual size is the size written.
        /// </summary>
        private static void KeepValues(object component, Type xamlClass, Dictionary<string, object> names)
        {
            string xaml;
            if (!XamlByClass().TryGetValue(xamlClass.FullName, out xaml))
            {
                return;
            }
            XElement root = XDocument.Load(xaml).Root;
            foreach (XElement element in root.DescendantsAndSelf())
            {
                // A plain Name is also an attribute with no namespace, so it is written on the
                // Name property below, while x:Name never is.
                string name = (string)element.Attribute(XamlNamespace + "Name") ?? (string)element.Attribute("Name");
                // The root always maps to the component; another element only when its name is in
                // the names map, which holds only fields Connect sets.
                object target = (element == root) ? component : ((name != null) && names.ContainsKey(name) ? names[name] : null);
                if (target == null)
                {
                    continue;
                }
                // Only attributes with no namespace, so x: and xmlns ones are left out; a value
                // opening with '{' is a markup extension and is not read. Attached ones such as
                // Grid.Row match no property name and are passed over.
                foreach (XAttribute attribute in element.Attributes().Where(a => (a.Name.Namespace == XNamespace.None) && !a.Value.StartsWith("{")))
                {
                    PropertyInfo property = target.GetType().GetProperty(attribute.Name.LocalName, BindingFlags.Public | BindingFlags.Instance);
                    // A property that cannot be written, or text that does not convert, gives null
                    // and leaves the property as it was.
                    object value = (property == null) || !property.CanWrite ? null : PlainValue(property.PropertyType, attribute.Value);
                    if (value != null)
                    {
                        property.SetValue(target, value);
                    }
                }
                var framework = target as FrameworkElement;
                if (framework != null)
                {
                    // Runs after the attributes, so Width="200" gives ActualWidth 200; with no
                    // Width it stays NaN and the actual width is 0.
                    framework.ActualWidth = double.IsNaN(framework.Width) ? 0 : framework.Width;
                    framework.ActualHeight = double.IsNaN(framework.Height) ? 0 : framework.Height;
                }
            }
        }

        private static object PlainValue(Type type, string text)
        {
            Globalization.CultureInfo invariant = Globalization.CultureInfo.InvariantCulture;
            double number;
            // string and object take the text as written.
            if ((type == typeof(string)) || (type == typeof(object)))
            {
                return text;
            }
            if (type == typeof(double))
            {
                // Invariant culture: "1.5" gives 1.5, but "Auto" or "1,000" fails and gives null,
                // so Width="Auto" leaves Width NaN.
                return double.TryParse(text, Globalization.NumberStyles.Float, invariant, out number) ? (object)number : null;
            }
            if ((type == typeof(int)) || (type == typeof(bool)))
            {
                try
                {
                    // "True", "true" and "12" convert; text that does not parse gives null.
                    return Convert.ChangeType(text, type, invariant);
                }
                catch (FormatException)
                {
                    return null;
                }
            }
            // Names match exactly: "Collapsed" is read, "collapsed" and flag lists such as "A, B"
            // are not.
            if (type.IsEnum && Enum.GetNames(type).Contains(text))
            {
                return Enum.Parse(type, text);
            }
            // Any other type, such as Brush or Thickness, is not read and keeps its value.
            return null;
        }

        /// <summary>
        /// A resource's value: colours, solid brushes and references to another resource as
        /// written, anything else made empty.
        /// </summary>
        internal static object ResourceValue(Dictionary<string, object> resources, string key)
        {
            // The key must be in this dictionary; callers check first, and a StaticResource
            // reference is looked up here too.
            var element = resources[key] as XElement;
            if (element == null)
            {
                // Already made on an earlier lookup and returned as it is.
                return resources[key];
            }
            object value;
            switch (element.Name.LocalName)
            {
                case "Color":
                    value = Media.ColorConverter.ConvertFromString(element.Value);
                    break;
                case "StaticResource":
                    // The referenced key is looked up in this same dictionary only, not in other
                    // components' resources.
                    value = ResourceValue(resources, (string)element.Attribute("ResourceKey"));
                    break;
                case "SolidColorBrush":
                    // With no Color attribute the brush is #00000000, fully transparent.
                    value = new SolidColorBrush((Color)Media.ColorConverter.ConvertFromString((string)element.Attribute("Color") ?? "#00000000"));
                    break;
                default:
                    // The first type with the element's simple name in a loaded assembly whose
                    // name starts with "Presentation"; it is made with its parameterless
                    // constructor, and none of the element's attributes or children are read.
                    Type type = AppDomain.CurrentDomain.GetAssemblies().Where(a => a.GetName().Name.StartsWith("Presentation"))
                        .Select(a => a.GetTypes().FirstOrDefault(t => t.Name == element.Name.LocalName)).FirstOrDefault(t => t != null);
                    if (type == null)
                    {
                        throw new NotSupportedException("No stand-in for the resource " + element.Name.LocalName);
                    }
                    value = Activator.CreateInstance(type);
                    break;
            }
            // The made value replaces the element, so every later lookup returns the same object.
            resources[key] = value;
            return value;
        }

        /// <summary>
        /// The fields that a method's stfld instructions name, in order.
        /// </summary>
        private static IEnumerable<FieldInfo> FieldsSetBy(MethodInfo method)
        {
            // Built once, under a lock, from every public static OpCodes field.
            lock (OpCodesByValue)
            {
                if (OpCodesByValue.Count == 0)
                {
                    foreach (FieldInfo f in typeof(OpCodes).GetFields(BindingFlags.Public | BindingFlags.Static))
                    {
                        var op = (OpCode)f.GetValue(null);
                        OpCodesByValue[op.Value] = op;
                    }
                }
            }
            byte[] il = method.GetMethodBody().GetILAsByteArray();
            var fields = new List<FieldInfo>();
            int i = 0;
            while (i < il.Length)
            {
                // A byte of 0xFE opens a two-byte code; the second byte is joined on as 0xFE00 |
                // b, cast to short to match OpCode.Value.
                short value = il[i++];
                if (value == 0xFE)
                {
                    value = (short)(0xFE00 | il[i++]);
                }
                // A byte that opens no known code throws KeyNotFoundException.
                OpCode op = OpCodesByValue[value];
                if (op == OpCodes.Stfld)
                {
                    // The operand is a four-byte metadata token of the method's module, read
                    // before the skip below moves past it.
                    fields.Add(method.Module.ResolveField(BitConverter.ToInt32(il, i)));
                }
                // Steps over the operand by its size so the next read lands on the next code: a
                // switch has a four-byte count n and n four-byte targets, 4 + 4n bytes, 16 for
                // three targets; every kind not named takes 4, tokens, InlineI, long branches and
                // ShortInlineR included.
                switch (op.OperandType)
                {
                    case OperandType.InlineNone:
                        break;
                    case OperandType.ShortInlineBrTarget:
                    case OperandType.ShortInlineI:
                    case OperandType.ShortInlineVar:
                        i += 1;
                        break;
                    case OperandType.InlineVar:
                        i += 2;
                        break;
                    case OperandType.InlineI8:
                    case OperandType.InlineR:
                        i += 8;
                        break;
                    case OperandType.InlineSwitch:
                        i += 4 + (4 * BitConverter.ToInt32(il, i));
                        break;
                    default:
                        i += 4;
                        break;
                }
            }
            return fields;
        }
    }

    public partial class FrameworkElement
    {
        public static readonly DependencyProperty NameProperty = DependencyProperty.Register("Name", typeof(string), typeof(FrameworkElement));

        public Thickness Margin { get; set; }
        public double ActualHeight { get; set; }
        public double ActualWidth { get; set; }
        /// <summary>
        /// NaN means not set; KeepValues turns it into an actual size of 0.
        /// </summary>
        public double Height { get; set; } = double.NaN;
        public double Width { get; set; } = double.NaN;
        public double MaxHeight { get; set; } = double.PositiveInfinity;
        public double MinHeight { get; set; }
        public double MinWidth { get; set; }

        public event SizeChangedEventHandler SizeChanged;

        /// <summary>
        /// No layout: every element measures as zero size.
        /// </summary>
        protected virtual Size MeasureOverride(Size availableSize)
        {
            return new Size();
        }
        public object Tag { get; set; }
        /// <summary>
        /// Empty until a plain Name attribute sets it; x:Name is not copied here.
        /// </summary>
        public string Name { get; set; } = string.Empty;
        public Cursor Cursor { get; set; }
        public object DataContext { get; set; }
        public Transform LayoutTransform { get; set; }
        public Style Style { get; set; }
        public HorizontalAlignment HorizontalAlignment { get; set; }
        public VerticalAlignment VerticalAlignment { get; set; }

        /// <summary>
        /// The named elements of the element's own XAML; with no element tree, then those of every
        /// component loaded, the latest first.
        /// </summary>
        public object FindName(string name)
        {
            Dictionary<string, object> names;
            // The element's own names first, then every component's from the latest loaded: a name
            // used in two components gives the later one's element, whichever element asks. Null
            // when no component has it.
            if (Application.NamesOf.TryGetValue(this, out names) && names.ContainsKey(name))
            {
                return names[name];
            }
            lock (Application.LoadedNames)
            {
                names = Application.LoadedNames.LastOrDefault(n => n.ContainsKey(name));
            }
            return (names == null) ? null : names[name];
        }

        /// <summary>
        /// The element's own resources first; with no element tree, then those of every component
        /// loaded, the latest first.
        /// </summary>
        public object FindResource(object resourceKey)
        {
            // A key that is not a string, such as a type, throws InvalidCastException.
            var key = (string)resourceKey;
            Dictionary<string, object> resources;
            if (Application.ResourcesOf.TryGetValue(this, out resources) && resources.ContainsKey(key))
            {
                return Application.ResourceValue(resources, key);
            }
            lock (Application.LoadedResources)
            {
                resources = Application.LoadedResources.LastOrDefault(r => r.ContainsKey(key));
            }
            if (resources == null)
            {
                // Not found anywhere: the same exception type WPF throws, with the key kept on it.
                throw new ResourceReferenceKeyNotFoundException("'" + key + "' resource not found.", resourceKey);
            }
            return Application.ResourceValue(resources, key);
        }

        /// <summary>
        /// Nothing is bound.
        /// </summary>
        public Data.BindingExpressionBase SetBinding(DependencyProperty dp, Data.BindingBase binding)
        {
            // The binding is dropped and the property keeps its value.
            return null;
        }
    }

    public partial class Window
    {
        public static readonly DependencyProperty LeftProperty = DependencyProperty.Register("Left", typeof(double), typeof(Window));
        public static readonly DependencyProperty TopProperty = DependencyProperty.Register("Top", typeof(double), typeof(Window));

        public double Left { get; set; }
        public double Top { get; set; }
        public bool Topmost { get; set; }
        public Window Owner { get; set; }
        public ResizeMode ResizeMode { get; set; }
        public bool AllowsTransparency { get; set; }
        /// <summary>
        /// True, as in WPF.
        /// </summary>
        public bool ShowInTaskbar { get; set; } = true;
        public WindowStyle WindowStyle { get; set; }

        public event EventHandler Closed;

        public bool Activate()
        {
            // No window is ever activated.
            return false;
        }
    }

    public partial struct Thickness
    {
        public Thickness(double uniformLength)
        {
            Left = Top = Right = Bottom = uniformLength;
        }

        public Thickness(double left, double top, double right, double bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }
    }

    public enum HorizontalAlignment
    {
        Left,
        Center,
        Right,
        Stretch
    }

    public enum VerticalAlignment
    {
        Top,
        Center,
        Bottom,
        Stretch
    }

    public enum ResizeMode
    {
        NoResize,
        CanMinimize,
        CanResize,
        CanResizeWithGrip
    }

    [Flags]
    public enum FrameworkPropertyMetadataOptions
    {
        None = 0,
        AffectsMeasure = 1,
        AffectsArrange = 2,
        AffectsParentMeasure = 4,
        AffectsParentArrange = 8,
        AffectsRender = 16,
        Inherits = 32,
        OverridesInheritanceBehavior = 64,
        NotDataBindable = 128,
        BindsTwoWayByDefault = 256,
        Journal = 1024,
        SubPropertiesDoNotAffectRender = 2048
    }

    /// <summary>
    /// The console's screens: 1920 by 1080.
    /// </summary>
    public static class SystemParameters
    {
        public static double PrimaryScreenWidth { get; } = 1920;
        public static double PrimaryScreenHeight { get; } = 1080;
    }

    public abstract class FrameworkTemplate : Threading.DispatcherObject
    {
    }

    public class SizeChangedEventArgs : RoutedEventArgs
    {
    }

    public delegate void SizeChangedEventHandler(object sender, SizeChangedEventArgs e);

    public partial class FrameworkPropertyMetadata
    {
        /// <summary>
        /// The flags are not kept; only the default value reaches the base.
        /// </summary>
        public FrameworkPropertyMetadata(object defaultValue, FrameworkPropertyMetadataOptions flags) : base(defaultValue)
        {
        }
    }

    public class ResourceReferenceKeyNotFoundException : InvalidOperationException
    {
        public ResourceReferenceKeyNotFoundException(string message, object resourceKey) : base(message)
        {
            Key = resourceKey;
        }

        public object Key { get; }
    }

    public sealed class PropertyPath
    {
        public PropertyPath(object parameter)
        {
            // A parameter that is not a string, such as a DependencyProperty, leaves Path null.
            Path = parameter as string;
        }

        public PropertyPath(string path, params object[] pathParameters)
        {
            // The path parameters are not kept.
            Path = path;
        }

        public string Path { get; set; }
    }
}

namespace System.Windows.Controls
{
    public partial class Control
    {
        public static readonly DependencyProperty FontSizeProperty = DependencyProperty.Register("FontSize", typeof(double), typeof(Control));

        public Brush BorderBrush { get; set; }
        public Thickness BorderThickness { get; set; }
        public double FontSize { get; set; }
        public Brush Foreground { get; set; }
        public FontWeight FontWeight { get; set; }
        public ControlTemplate Template { get; set; }
    }

    public partial class StackPanel
    {
        public Orientation Orientation { get; set; }
    }

    public partial class Canvas
    {
        /// <summary>
        /// Only SetLeft/GetLeft and SetTop/GetTop reach these; a Canvas.Left attribute in XAML is
        /// not read.
        /// </summary>
        private static readonly DependencyProperty LeftProperty = DependencyProperty.RegisterAttached("Left", typeof(double), typeof(Canvas));
        private static readonly DependencyProperty TopProperty = DependencyProperty.RegisterAttached("Top", typeof(double), typeof(Canvas));

        public static void SetLeft(UIElement element, double length)
        {
            element.SetValue(LeftProperty, length);
        }

        public static double GetLeft(UIElement element)
        {
            return (double)element.GetValue(LeftProperty);
        }

        public static void SetTop(UIElement element, double length)
        {
            element.SetValue(TopProperty, length);
        }

        public static double GetTop(UIElement element)
        {
            return (double)element.GetValue(TopProperty);
        }
    }

    public partial class Grid
    {
        public RowDefinitionCollection RowDefinitions { get; } = new RowDefinitionCollection();

        /// <summary>
        /// Row, column and span are not kept anywhere.
        /// </summary>
        public static void SetRowSpan(UIElement element, int value)
        {
        }

        public static void SetRow(UIElement element, int value)
        {
        }

        public static void SetColumn(UIElement element, int value)
        {
        }
    }

    public class RowDefinition : FrameworkContentElement
    {
    }

    public sealed class RowDefinitionCollection
    {
        private readonly List<RowDefinition> rows = new List<RowDefinition>();

        public int Count
        {
            get { return rows.Count; }
        }

        public RowDefinition this[int index]
        {
            get { return rows[index]; }
        }

        public void Add(RowDefinition value)
        {
            rows.Add(value);
        }
    }

    public partial class ItemsControl
    {
        public int AlternationCount { get; set; }
    }

    public sealed partial class ItemCollection : Data.CollectionView, Collections.IEnumerable
    {
        public override int Count
        {
            get { return items.Count; }
        }

        public Collections.IEnumerator GetEnumerator()
        {
            return items.GetEnumerator();
        }

        public object this[int index]
        {
            get { return items[index]; }
        }

        public void Clear()
        {
            items.Clear();
        }
    }

    public partial class ListBox
    {
        public Collections.IList SelectedItems { get; } = new Collections.ArrayList();
    }

    public partial class HeaderedItemsControl
    {
        public object Header { get; set; }
    }

    public partial class MenuItem
    {
        public event RoutedEventHandler Click;

        public bool IsChecked { get; set; }
        public bool IsCheckable { get; set; }
        public bool StaysOpenOnClick { get; set; }
    }

    public partial class RadioButton
    {
        public string GroupName { get; set; }
    }

    public partial class TextBox
    {
        public string Text { get; set; } = string.Empty;
        public int MaxLength { get; set; }

        public void Select(int start, int length)
        {
        }
    }

    public partial class TextBlock
    {
        public static readonly DependencyProperty FontSizeProperty = DependencyProperty.Register("FontSize", typeof(double), typeof(TextBlock));

        public double FontSize { get; set; }
        public Brush Foreground { get; set; }
        public TextWrapping TextWrapping { get; set; }
        public FontWeight FontWeight { get; set; }
        public FontStretch FontStretch { get; set; }
        public FontStyle FontStyle { get; set; }
        public FontFamily FontFamily { get; set; }
    }

    public partial class Image
    {
        public ImageSource Source { get; set; }
    }

    public partial class Border
    {
        public Brush Background { get; set; }
        public Brush BorderBrush { get; set; }
        public Thickness BorderThickness { get; set; }
    }

    public abstract partial class Panel
    {
        public Brush Background { get; set; }
    }

    public partial class UIElementCollection : Collections.IEnumerable
    {
        public virtual int Count
        {
            get { return elements.Count; }
        }

        public virtual UIElement this[int index]
        {
            get { return elements[index]; }
            set { elements[index] = value; }
        }

        public Collections.IEnumerator GetEnumerator()
        {
            return elements.GetEnumerator();
        }

        public virtual void Clear()
        {
            elements.Clear();
        }

        /// <summary>
        /// Removes the first occurrence only.
        /// </summary>
        public virtual void Remove(UIElement element)
        {
            elements.Remove(element);
        }
    }

    public enum Orientation
    {
        Horizontal,
        Vertical
    }

    public class ControlTemplate : FrameworkTemplate
    {
    }

    public class ScrollViewer : ContentControl
    {
    }

    public class ListBoxItem : ContentControl
    {
    }
}

namespace System.Windows.Controls.Primitives
{
    public abstract partial class Selector
    {
        /// <summary>
        /// -1 means nothing selected; it is not kept in step with SelectedItem or Items.
        /// </summary>
        public int SelectedIndex { get; set; } = -1;
        public object SelectedItem { get; set; }
    }

    public abstract partial class RangeBase
    {
        public double Value { get; set; }
        /// <summary>
        /// 1, as in WPF; Value is not clamped to it.
        /// </summary>
        public double Maximum { get; set; } = 1;
    }

    public abstract partial class TextBoxBase
    {
        public void SelectAll()
        {
        }
    }

    public class Thumb : Control
    {
    }

    public partial class ToggleButton
    {
        /// <summary>
        /// null is the third, indeterminate state.
        /// </summary>
        public bool? IsChecked { get; set; } = false;
    }

    public class UniformGrid : Panel
    {
        public int Rows { get; set; }
        public int Columns { get; set; }
    }
}

namespace System.Windows.Shapes
{
    public abstract partial class Shape
    {
        public static readonly DependencyProperty StretchProperty = DependencyProperty.Register("Stretch", typeof(Stretch), typeof(Shape));

        protected virtual Geometry DefiningGeometry
        {
            get { return null; }
        }

        public Brush Fill { get; set; }
        public Brush Stroke { get; set; }
        public double StrokeThickness { get; set; }
    }

    public sealed partial class Polyline
    {
        public PointCollection Points { get; set; } = new PointCollection();
    }
}

namespace System.Windows.Data
{
    public class CollectionView : Threading.DispatcherObject
    {
        /// <summary>
        /// The base view is always empty; ItemCollection gives its own count.
        /// </summary>
        public virtual int Count
        {
            get { return 0; }
        }

        public virtual void Refresh()
        {
        }
    }

    public abstract class BindingBase
    {
    }

    public abstract class BindingExpressionBase : Expression
    {
    }

    /// <summary>
    /// Kept, never bound.
    /// </summary>
    public class Binding : BindingBase
    {
        public PropertyPath Path { get; set; }
        public object Source { get; set; }
        public BindingMode Mode { get; set; }
    }

    public enum BindingMode
    {
        TwoWay,
        OneWay,
        OneTime,
        OneWayToSource,
        Default
    }
}

namespace System.Windows.Media.Animation
{
    public class Storyboard : ParallelTimeline
    {
        public static void SetTarget(DependencyObject element, DependencyObject value)
        {
        }

        public static void SetTargetProperty(DependencyObject element, PropertyPath path)
        {
        }

        /// <summary>
        /// Begin runs nothing: targets and properties are not kept, so no animated value changes.
        /// </summary>
        public void Begin()
        {
        }

        protected override Freezable CreateInstanceCore()
        {
            return new Storyboard();
        }
    }
}
