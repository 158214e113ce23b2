/*
 * A WPF window base that keeps the DeviceManager passed to it for subclasses through Parent; the
 * parameterless constructor leaves it null.
 */
using Galritra;
using Galritra.Objects;
using SharedResources;
using CdcGlobals;
using System.Windows;


namespace Etype_CentreSurface
{
    public class CentreWindowBase : Window
    {
        public CentreWindowBase(DeviceManager dm)
        {
            Parent = dm;
        }
        public CentreWindowBase() { }

        DeviceManager m_Parent;

        protected DeviceManager Parent { get { return m_Parent; } set { m_Parent = value; } }
    }
}
