/*
 * Shows a popup window with a cue's number and name, where the user picks rename, delete or
 * cancel. Display stores the given point shifted right by App.AutoLeft, then shows and activates
 * the window, and the Activated handler reapplies that stored position. Setting CueName or
 * CueNumber rebuilds the caption from both values. Each button hides the window and raises
 * CueActionRequest with the choice, while losing focus only hides it.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Galritra.Objects;
// ReSharper disable CheckNamespace

namespace Etype_AutoSurface
{
    /// <summary>
    /// This is the Edit cue panel
    /// </summary>
    public partial class CueActionPanel : Window
    {
        public event EventHandler<CueActionEventArgs> CueActionRequest;
        public enum ReturnValues
        {
            RET_RENAME,
            RET_DELETE,
            RET_CANCEL
        }

        public CueActionPanel()
        {
            InitializeComponent();
        }

        public Point Origin
        {
            get;
            set;
        }

        Point myOrigin;
        public void Display(Point origin)
        {
            myOrigin = origin;
            // Only X is shifted, so the panel sits App.AutoLeft to the right of the requested
            // point at the same height.
            myOrigin.X += App.AutoLeft; // Offset for auto panelwidth
            Top = myOrigin.Y;
            Show();
            // Display sets only Top itself; Left comes from myOrigin when the Activated handler
            // runs.
            Activate();
            Topmost = true;
        }

        private string _CueName;
        public string CueName
        {
            get
            {
                return _CueName;
            }
            set
            {
                _CueName = value;
                UpdateCueNameTxt(_CueNumber, _CueName);
            }
        }
        private float _CueNumber;
        public float CueNumber
        {
            get
            {
                return _CueNumber;
            }
            set
            {
                _CueNumber = value;
                UpdateCueNameTxt(_CueNumber, _CueName);
            }
        }

        public List<string> CueNames
        {
            private get;
            set;
        }

        public ReturnValues ReturnValue
        {
            get;
            private set;
        }

        private void CueActionPanel_Activated(object sender, EventArgs e)
        {
            // Reapplied on every activation, so the position chosen in the last Display call holds
            // each time the window regains focus.
            Left = myOrigin.X;
            Top = myOrigin.Y;
        }

        private void UpdateCueNameTxt(float Number, string Name)
        {
            // Both setters pass both stored values. For example, number 3.5 with name "Intro"
            // gives "3.5 Intro", using BaseObject.CultureNumberFormat for the number.
            CueNameTxt.Text = String.Format(BaseObject.CultureNumberFormat, "{0} {1}", Number, Name);
        }

        private void OnClickDelete(object sender, RoutedEventArgs e)
        {
            CueActionRequested(ReturnValues.RET_DELETE);
        }
        private void OnClickRename(object sender, RoutedEventArgs e)
        {
            CueActionRequested(ReturnValues.RET_RENAME);
        }
        private void OnClickCancel(object sender, RoutedEventArgs e)
        {
            CueActionRequested(ReturnValues.RET_CANCEL);
        }

        private void CueActionRequested(ReturnValues req)
        {
            // The window is hidden before subscribers run. With no subscriber the choice is simply
            // dropped.
            Hide();

            // Fire the event
            CueActionEventArgs evntArgs = new CueActionEventArgs();
            evntArgs.Request = req;
            CueActionRequest?.Invoke(this, evntArgs);
        }

        private void CueAction_Deactivated(object sender, EventArgs e)
        {
            // No event is raised here, so listeners hear nothing when the user clicks away; it
            // counts as none of the three choices.
            Hide();
        }
    }

    public class CueActionEventArgs : EventArgs
    {
        public CueActionPanel.ReturnValues Request { get; set; }
    }
}
// ReSharper restore CheckNamespace
