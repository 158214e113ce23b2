// Stand-in for the Surface SDK's Microsoft.Surface.Presentation assembly: maps the XAML namespace
// that the console's views use (prefix s:) to the stand-in controls.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/surface/2008", "Microsoft.Surface.Presentation.Controls")]
[assembly: XmlnsPrefix("http://schemas.microsoft.com/surface/2008", "s")]
