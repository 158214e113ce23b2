/*
 * Declares, inside the partial ClientControlWindow class, a PermissionStates enum with eight
 * states numbered 0 through 7.
 */
using System.Windows;

namespace Etype_CentreSurface
{
    public partial class ClientControlWindow : Window
    {
        public enum PermissionStates
        {
            Any = 0,
            List = 1,
            None = 2,
            Pending = 3,
            Accepted = 4,
            Rejected = 5,
            AlwaysAccept = 6,
            AlwaysReject = 7,
        }
    }
}
