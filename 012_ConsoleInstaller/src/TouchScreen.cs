using System;
using System.Threading;
using System.Diagnostics;
using System.Windows.Automation;
using System.Windows;

namespace ConsoleInstaller
{
    class TouchScreen : IDisposable
    {
        /// <summary>
        /// The exact order of button captions clicked in the eGalaxTouch installer. Adding,
        /// removing or moving an entry desynchronises the clicks from the installer pages.
        /// </summary>
        string[] EGalaxTouchInstallSequence = new string[] {
            "Next >",
            "Next >",
            "Install RS232 interface driver",
            "Next >",
            "None", "Next >",
            "OK",
            "Next >",
            "Next >",
            "Next >",
            "Next >",
        };

        MainWindow MainWnd;

        #region IDisposable

        /// <summary>
        /// This disposes the shared MainWindow, so no other object may use it after this call.
        /// </summary>
        public void Dispose()
        {
            if (MainWnd != null)
            {
                MainWnd.Dispose();
                MainWnd = null;
            }
        }

        #endregion // IDisposable

        public TouchScreen(MainWindow main)
        {
            MainWnd = main;
        }

        public void InstallTouchScreenSoftware()
        {
            MainWnd.InstructUserAndWaitForNext("Please press next, then do not touch the screen(s) until instructed.");
            MainWnd.UpdateDisplayText("Please do not touch the screen(s).");
            Thread.Sleep(500);

            MainWnd.LaunchApp(MainWnd.InstallerProcess, new ProcessStartInfo(MainWindow.RootDirectory + "\\Install\\eGalaxTouch_5.11.0.9126\\setup.exe"), 1);

            IntPtr egalaxHandle = IntPtr.Zero;
            // This waits without a timeout for a window titled "EGalaxTouch".
            do { egalaxHandle = MainWindow.FindWindow(null, "EGalaxTouch"); } while (egalaxHandle == IntPtr.Zero);

            Thread.Sleep(500);

            AutomationElement rootElement = AutomationElement.FromHandle(egalaxHandle);

            //already installed
            if (ElementExists(rootElement, "Uninstall eGalaxTouch"))
            {
                FindAndClickButton(rootElement, "Cancel");
                MainWnd.SetDisplayTextToDefault();
                return;
            }

            //install has not started
            if (ElementExists(rootElement, "Install eGalaxTouch"))
            {
                bool clicked = true;

                for (int i = 0; i < EGalaxTouchInstallSequence.Length; i++)
                {
                    if (FindAndClickButton(rootElement, EGalaxTouchInstallSequence[i]) == false)
                    {
                        clicked = false;
                        break;
                    }
                }

                if (clicked)
                {
                    // This polls every 500 ms with no limit until an element named "Question"
                    // appears.
                    do { Thread.Sleep(500); } while (ElementExists(rootElement, "Question") == false); //wait for question screen to open

                    clicked = FindAndClickButton(rootElement, "No");
                }

                if (clicked)
                {
                    MainWnd.InstructUserAndWaitForNext("When installation has completed, press next.");

                    MainWnd.SetDisplayTextToDefault();
                    return;
                }
            }

            MainWnd.InstructUserAndWaitForNext("Please install eGalaxTouch then press next.");
            MainWnd.SetDisplayTextToDefault();
        }

        private bool ElementExists(AutomationElement UIElement, string ElementName)
        {
            PropertyCondition c = new PropertyCondition(AutomationElement.NameProperty, ElementName);

            AutomationElementCollection elementsFound = UIElement.FindAll(TreeScope.Descendants, c);

            foreach (AutomationElement element in elementsFound)
            {
                if (element.Current.Name.Contains(ElementName))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// The last match in the tree is clicked, not the first. The 500 ms pause afterwards lets
        /// the next page load.
        /// </summary>
        private bool FindAndClickButton(AutomationElement UIElement, string ElementName)
        {
            AutomationElement nextButton = null;

            PropertyCondition c = new PropertyCondition(AutomationElement.NameProperty, ElementName);

            AutomationElementCollection elementsFound = UIElement.FindAll(TreeScope.Descendants, c);

            foreach (AutomationElement element in elementsFound)
            {
                if (element.Current.Name.Contains(ElementName))
                {
                    nextButton = element;
                }
            }

            if (nextButton == null) return false;

            Point p = nextButton.GetClickablePoint();

            MainWindow.SetCursorPos((int)p.X, (int)p.Y);
            MainWindow.mouse_event(MainWindow.MOUSEEVENTF_LEFTDOWN, (int)p.X, (int)p.Y, 0, 0);
            MainWindow.mouse_event(MainWindow.MOUSEEVENTF_LEFTUP, (int)p.X, (int)p.Y, 0, 0);
            Thread.Sleep(500);
            return true;
        }
    }
}
