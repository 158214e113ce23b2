using System.Windows;

namespace SurfaceSelfTester {
    public partial class App : Application
    {
    }
}
