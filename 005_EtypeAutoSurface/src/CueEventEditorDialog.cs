/*
 * Shows a window where the user picks a cue event's channel number from one tumbler and enters two
 * parameter values through a number pad. Factory closes any earlier dialog, stores the view model
 * in a static field, and then builds a new window. The constructor reads that static view model
 * through ChannelTumbler, so Factory must set it before construction. The tumbler shows channels
 * 1..NoOfChannels but uses a 0-based index, and each change is parsed back into the view model's
 * ChannelNo.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Galritra.Data;
using Galritra.Objects;
using Etype_AutoSurface;
using Etype_AutoSurface.ViewModel;
using SharedResources;
using System.Collections.Generic;

namespace Etype_AutoSurface
{
    /// <summary>
    /// Interaction logic for EventEditorDialog.xaml
    /// </summary>
    public partial class CueEventEditorDialog : Window
    {
        #region private variables

        private static CueEventEditorDialog instance;
        private TumblerPickerLib.TumblerData _tumblerData;
        private static CueEventEditorVM myVM;
        private bool WindowIsClosing = false;


        #endregion

        #region C'tor, etc.

        private CueEventEditorDialog(int screenNumber)
        {
            // The ChannelTumbler getter runs before InitializeComponent. As a side effect it
            // assigns _tumblerData, and the PropertyChanged subscription below depends on that
            // field.
            List<TumblerPickerLib.TumblerData> tumblerList = ChannelTumbler;
            this.InitializeComponent();
            Tumblers.ItemsSource = tumblerList;

            // Centres the window on the screen, for example X=0, W=1920, Width=600 gives Left = 0
            // + (960 - 300) = 660. Top is worked out the same way.
            Left = SharedResources.ScreenData.X(screenNumber) +
                (SharedResources.ScreenData.W(screenNumber) / 2 - this.Width / 2);

            Top = SharedResources.ScreenData.Y(screenNumber) +
                (SharedResources.ScreenData.H(screenNumber) / 2 - this.Height / 2);

            // The handler is attached before SelectedValueIndex is set, so any notification raised
            // by that assignment already reaches OnTumblerIndexChanged.
            this._tumblerData.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(OnTumblerIndexChanged);

            // ChannelNo 0 is treated like channel 1 (index 0). Channel n maps to index n-1, for
            // example ChannelNo 3 selects index 2.
            if ( myVM.ChannelNo == 0)
            {
                this._tumblerData.SelectedValueIndex = 0;
            }
            else
            {
                this._tumblerData.SelectedValueIndex = myVM.ChannelNo - 1;
            }

        }
        /// <summary>
        /// Keeps at most one editor open by closing the previous instance before creating a new one
        /// on screen 0.
        /// </summary>
        public static CueEventEditorDialog Factory(CueEventEditorVM VM)
        {
            Debug.Assert(VM != null);

            // kill off the last editor
            if (instance != null)
            {
                Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write(
                    string.Format("HIDING EVENT EDITOR 5, Thread {0}", System.Threading.Thread.CurrentThread.ManagedThreadId.ToString()));
                instance.Close();
                instance = null;
            }

            //set statics that won't vary across editor instances
            myVM = VM;

            Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write(
                string.Format("Creating NEW EVENT EDITOR 6, Thread {0}", System.Threading.Thread.CurrentThread.ManagedThreadId.ToString()));
            instance = new CueEventEditorDialog(0);
            instance.DataContext = myVM;

            return instance;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Builds a fresh one-element list on every call and replaces _tumblerData. A second call
        /// would leave the constructor's PropertyChanged handler on the older TumblerData.
        /// </summary>
        public List<TumblerPickerLib.TumblerData> ChannelTumbler
        {
            get
            {
                List<TumblerPickerLib.TumblerData> tumblerData = new List<TumblerPickerLib.TumblerData>();
                List<int> tumblerValues = new List<int>();

                // Values run from 1 to NoOfChannels. If NoOfChannels is 0 or less, the tumbler
                // gets an empty list.
                for (int i = 1; i <= myVM.NoOfChannels; i++)
                    tumblerValues.Add(i);

                if (myVM.ChannelNo == 0 )
                {
                    _tumblerData = new TumblerPickerLib.TumblerData(tumblerValues, 0);
                }
                else
                {
                    _tumblerData = new TumblerPickerLib.TumblerData(tumblerValues, myVM.ChannelNo - 1);
                }

                tumblerData.Add(_tumblerData);
                return tumblerData;
            }

        }
        #endregion
        #region Event Functions

        private void OnTumblerIndexChanged(object sender, System.ComponentModel.PropertyChangedEventArgs args)
        {
            // Runs for any property change on the tumbler, not only index changes. A null
            // SelectedValue leaves ChannelNo unchanged; otherwise its text is parsed as an int.
            if (((TumblerPickerLib.TumblerData)sender).SelectedValue != null)
                myVM.ChannelNo = int.Parse((((TumblerPickerLib.TumblerData)sender).SelectedValue).ToString());
        }

        private void EventEditor_Deactivated(object sender, EventArgs e)
        {
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The flag is true only between Closing and Closed.
            WindowIsClosing = true;
            Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write(
                string.Format("Window CLOSING  8, Thread {0}", System.Threading.Thread.CurrentThread.ManagedThreadId.ToString()));
        }
        private void Window_Closed(object sender, EventArgs e)
        {
            WindowIsClosing = false;
            Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write(
                string.Format("Window CLOSED 9, Thread {0}", System.Threading.Thread.CurrentThread.ManagedThreadId.ToString()));
        }
        #endregion
        #region Methods

        /// <summary>
        /// Works as a toggle: the first press points the number pad at this box and loads
        /// Param1Value, and a press while it is highlighted clears the highlight.
        /// </summary>
        private void textBox1_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (NumberPadControl.TextHighlight == false)
            {
                NumberPadControl.KbTextBox = (TextBox)sender;
                NumberPadControl.TextHighlight = true;
                NumberPadControl.Text = myVM.Param1Value;
            }
            else
            {
                NumberPadControl.TextHighlight = false;
            }
        }

        /// <summary>
        /// Same toggle as textBox1_PreviewMouseDown, but it loads Param2Value.
        /// </summary>
        private void textBox2_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (NumberPadControl.TextHighlight == false)
            {
                NumberPadControl.KbTextBox = (TextBox)sender;
                NumberPadControl.TextHighlight = true;
                NumberPadControl.Text = myVM.Param2Value;
            }
            else
            {
                NumberPadControl.TextHighlight = false;
            }
        }

        /// <summary>
        /// Clears the number pad highlight on any press in the panel. Handled stays false so the
        /// event keeps travelling to the text box handlers.
        /// </summary>
        private void MainPanel_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            System.Console.WriteLine("Mouse Down");

            NumberPadControl.TextHighlight = false;

            e.Handled = false;
        }
        #endregion
    }
}
