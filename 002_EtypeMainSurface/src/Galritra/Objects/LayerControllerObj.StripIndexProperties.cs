/// Layer Controller Obj
/// Sends nothing to or receives anything from the DSP
/// Create this from MainSurface


using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using CDC_Globals;
using CDC_Strings = CDC_Globals.CDC_Strings;
using CDCGlobals = CDC_Globals.CDC_Constants;
using CDC_Constants = CDC_Globals.CDC_Constants;
using Etype_MainSurface;

namespace Galritra.Objects
{
    using Microsoft.Practices.EnterpriseLibrary.Logging;
    using Microsoft.Win32;
    using System.Reflection;
    using System.Windows.Media.Animation;


    /// <summary>
    /// This is the LayerController Object
    /// Container to hold 1 of each layers controllers
    /// Use this class to Process and distribue Touch and event Messages
    /// to the corresponding layer Controller
    /// There is 1 of for every screen or Surface
    /// To get here LayerController Button chose layer Input Vca or Etype
    /// That controller then processes the Touch up Event and executes any event behind that button
    /// </summary>
    public partial class LayerControllerObj : SurfaceObject
    {
        /// <summary>
        /// Current Output Strip Index
        /// </summary>
        public ushort CurrentOutputStripIndex
        {
            get
            {
                return this.m_CurrentOutputStripIndex;
            }

            set
            {

                // Valid range is 0 up to, but not including, output plus listen channels; ushort
                // can never be negative, so only the upper bound matters.
                if (value >= 0 && value < BaseObject.MaxOutputChannels + BaseObject.MaxListenChannels)
                {
                    this.m_CurrentOutputStripIndex = value;
                }
                else
                {
                    // An out-of-range value resets to strip 0 instead of keeping the old
                    // selection.
                    this.m_CurrentOutputStripIndex = 0;

                    Logger.Write(string.Format("CurrentOutputStripIndex Out Of Range {0}", value));
                }

            }
        }

        /// <summary>
        /// Current Strip index
        /// </summary>
        public ushort CurrentStripIndex
        {
            get
            {
                return this.m_CurrentStripIndex;
            }

            set
            {
                // Save call sign from StripEditorObj to LayerControllerObj

                this.m_CurrentStripIndex = value;

                // Start from this screen's own slot in the shared strip-index array; sidecar
                // console types move it further along so each physical surface writes its own
                // slot.
                int i = Etype_MainSurface.App.ScreenIndex;
                RegistryKey currUserMainKey;
                // The key is opened writable but only read here; if it is absent the screen index
                // is used as is.
                currUserMainKey = Registry.CurrentUser.OpenSubKey(CDC_Strings.STR_CDC_InfoKey, true);
                if (currUserMainKey != null)
                {
                    string value2 = (string)currUserMainKey.GetValue("CDC8_ConsoleType");
                    // A missing console type value leaves the screen index unchanged.
                    if (value2 != null)
                    {
                        if ((value2 == "CDC8-16 1PC Sidecar A") || (value2 == "CDC8-16 1PC Sidecar DEMO"))
                        {
                            // Sidecar A and the DEMO type both take the slot two past the screen
                            // index, and Sidecar B three past, so a Sidecar A on screen 0 writes
                            // slot 2.
                            i += 2;
                        }
                        else if (value2 == "CDC8-16 1PC Sidecar B")
                        {
                            i += 3;
                        }

                    }
                    // Close only when the open succeeded, since the key is null otherwise.
                    currUserMainKey.Close();
                }

                MainSurfaceDm surfaceDm = (MainSurfaceDm)(object)this.Parent;

                // A shifted index past the array end is logged and nothing is published, while the
                // local strip index above is still updated.
                if (i < surfaceDm.CurrentStripIndexSv.Data.Length)
                {
                    // Only the low byte of the strip index is stored, so 256 would publish as 0.
                    surfaceDm.CurrentStripIndexSv.Data[i] = (byte)value;
                    // Subscribers are notified only after the slot holds the new byte.
                    surfaceDm.CurrentStripIndexSv.NotifySubscriber();
                    
                }
                else
                {
                    Logger.Write("CurrentStripIndex Error");
                }
            }
        }

        /// <summary>
        /// SelectedIndex XU278,XU279
        /// </summary>
        public ushort SelectedIndex { get; set; }

        /// <summary>
        /// BusFollowIndex XU279,XU280
        /// </summary>
        public ushort BusFollowIndex { get; set; }

        /// <summary>
        /// InputLayerActive showing Input Layer
        /// </summary>
        public bool InputLayerActive { get; set; }

        /// <summary>
        /// VcaLayerActive showing Vca Layer
        /// </summary>
        public bool VcaLayerActive { get; set; }

        /// <summary>
        /// GEQLayerActive showing GEQ Layer
        /// </summary>
        public bool GEQLayerActive { get; set; }

        /// <summary>
        /// PressandHoldSelectActive showing EditEtype or EditInput layer for strip Indicator
        /// </summary>
        public bool PressandHoldSelectActive { get; set; }

        /// <summary>
        /// AssignActive showing layer Allows changing between input or bus layer In Layer Controls Panel
        /// </summary>
        public bool AssignActive { get; set; }

        /// <summary>
        /// Pointer to the SurfaceDM for this screen
        /// </summary>
        public MainSurfaceDm MySurfaceDM { get; set; }
    }
}
