/*
 * A window that implements the dispose pattern with a finalizer; Dispose(bool) does no work, so
 * disposing only suppresses finalization of this instance.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
namespace Etype_CentreSurface {
  public partial class StatusMsgWindow : Window, IDisposable {
    
    public StatusMsgWindow() {
      this.InitializeComponent();
    }

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool disposing)
    {
     
    }

    ~StatusMsgWindow()
    { 
      Dispose(false);
    }



    }
}
