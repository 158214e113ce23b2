/*
 * Abstract WPF window base that adds nothing to System.Windows.Window; subclasses must supply
 * content.
 */
namespace Etype_AutoSurface;

public abstract class AbstractKeyBoard : System.Windows.Window
{
    protected AbstractKeyBoard() : base()
    {
    }
}
