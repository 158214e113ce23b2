/*
 * Extends ToggleButton so its checked state can be frozen: while the LockToggle dependency
 * property is true, OnToggle skips the base toggle, so clicks leave IsChecked unchanged.
 * LockToggle defaults to false, so the button acts as a plain toggle until locked.
 */
namespace MelriRa
{
    using System.Windows;
    using System.Windows.Automation.Peers;
    using System.Windows.Controls.Primitives;

    /// <summary>
    /// Toggle button that adds lockable feature
    /// </summary>
    public class LockableToggleButton : ToggleButton
    {
        #region Constructor
        public LockableToggleButton()
        {
        }
        #endregion

        #region Event Overrides
        protected override void OnToggle()
        {
            // Only the click-driven toggle passes through here; assigning IsChecked directly or by
            // binding still changes the state while locked.
            if (!this.LockToggle)
            {
                base.OnToggle();
            }
        }
        #endregion

        #region Dependency Properties

        public static readonly DependencyProperty LockToggleProperty = DependencyProperty.Register("LockToggle", typeof(bool), typeof(LockableToggleButton), new UIPropertyMetadata(false));

        #endregion

        #region Public Properties
        public bool LockToggle
        {
            get
            {
                return (bool)this.GetValue(LockToggleProperty);
            }

            set
            {
                this.SetValue(LockToggleProperty, value);
            }
        }
        #endregion
    }
}
