/*
 * Event-argument type that carries no data; its only constructor sets nothing, so raising it
 * signals just that the event happened.
 */
using System;
using Galritra;
using Galritra.Messages;
using Galritra.Objects;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Galritra.Objects.StateVariableAuto;
using System.Windows;
using System.Windows.Controls;
using SharedResources;
using Galritra.Data;



namespace Etype_CentreSurface
{
    public class CentreScreenButtonPressed : System.EventArgs
    {
        public CentreScreenButtonPressed()
        {
        }
    }

}
