/*
 * Event data for a centre screen button press, with no fields beyond those of EventArgs.
 */
using System;
using System.Dynamic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using SharedResources;

namespace Etype_CentreSurface
{
    public class CentreScreenButtonPressed : EventArgs
    {
        public CentreScreenButtonPressed()
        {
        }

    }

}
