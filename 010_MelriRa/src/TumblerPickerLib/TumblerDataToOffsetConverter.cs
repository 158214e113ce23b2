/*
 * Scrolls a tumbler's content grid so the selected value sits in view, by animating its Canvas.Top
 * over 100 ms as a side effect of a multi-binding conversion; the binding's own result is its
 * third value passed through unchanged.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media.Animation;
using System.Windows.Controls;

namespace TumblerPickerLib
{
    public class TumblerDataToOffsetConverter : IMultiValueConverter
    {
        #region IMultiValueConverter Members

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // values[0] must be the Grid; its Tag carries the TumblerData.
            Grid TumblerContent = values[0] as Grid;
            TumblerData tumblerData = TumblerContent.Tag as TumblerData;
            if (tumblerData != null && tumblerData.Values.Count > 0)
            {
                
                // Each value gets an equal share of the grid height; e.g. 500 high with 10 values
                // gives 50 each.
                double valueHeight = TumblerContent.ActualHeight / tumblerData.Values.Count;
                // With 50 per value, SelectedValueIndex 5 gives -150, index 2 gives 0, and an
                // index of 0 or less gives 100.
                double newTop = (tumblerData.SelectedValueIndex > 0 ? -(tumblerData.SelectedValueIndex - 2) * valueHeight : valueHeight * 2); //if nothing is selected, the maximum offset will be attempted as default

                // Use a Storyboard instead of Canvas.SetTop() to make the offset change smooth
                DoubleAnimation offsetAnimation = new DoubleAnimation();
                // Starting from the current Canvas.Top makes each new selection animate from
                // wherever the previous one left the grid.
                offsetAnimation.From = Canvas.GetTop(TumblerContent);
                offsetAnimation.To = newTop;
                offsetAnimation.Duration = new Duration(TimeSpan.FromMilliseconds(100)); // repainting the tumbler

                TumblerContent.BeginAnimation(Canvas.TopProperty, offsetAnimation);
            }

            return values[2];
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
