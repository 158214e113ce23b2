/*
 * Nests the PermissionStates enum inside the partial ClientControlWindow class.
 */
namespace Etype_CentreSurface
{
    using System.ComponentModel;

    /// <summary>
    /// Interaction logic for ClientControlWindow.xaml
    /// </summary>
    public partial class ClientControlWindow : INotifyPropertyChanged
    {
        public enum PermissionStates
        {
            /// <summary>
            /// Any has value zero, so it is the default for an unset field.
            /// </summary>
            Any,
            List,
            None,
            Pending,
            Accepted,
            Rejected,
            AlwaysAccept,
            AlwaysReject
        }
    }
}
