// Stand-in for the Blend SDK's Microsoft.Expression.Drawing assembly: maps the XAML namespace that
// the console's views use for ed:BlockArrow to the stand-in shapes.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/expression/2010/drawing", "Microsoft.Expression.Shapes")]
[assembly: XmlnsPrefix("http://schemas.microsoft.com/expression/2010/drawing", "ed")]
