/*
 * WPF window base that keeps the DeviceManager given to its constructor in a protected Parent
 * property for derived windows; the parameterless constructor leaves it null.
 */
using System.Windows;
using Galritra.Objects;

namespace Etype_CentreSurface
{
    public class CentreWindowBase:Window
    {
        private DeviceManager m_Parent;

        public CentreWindowBase(DeviceManager dm)
        {
            Parent = dm;
        }

        //constructor included to satisfy 'no Publics' rule
        public CentreWindowBase()
        {
        }
        #region Parent Window Pointer to access functions
        protected DeviceManager Parent { get => m_Parent; set => m_Parent = value; }

        #endregion
    }
}
