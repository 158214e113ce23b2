using System.Windows;

namespace RepairCDC8
{
    public partial class App : Application
    {
    }
}
