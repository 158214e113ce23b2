/*
 * Keeps the layer controller's strip indices and layer flags. The output strip index is
 * range-checked and falls back to 0 with a log entry. Setting the current strip index also writes
 * it into the parent surface's shared strip-index array, at a slot derived from the screen index
 * and the registry's console type, and then notifies subscribers.
 */
using System;
using System.Linq;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Media.Animation;
using Galritra.Data;
using CDC_Globals;
using Etype_MainSurface;
using Microsoft.Practices.EnterpriseLibrary.Logging;

namespace Galritra.Objects
{
    public partial class LayerControllerObj: SurfaceObject
    {
        public ushort CurrentOutputStripIndex 
        { 
            get 
            { 
                return m_CurrentOutputStripIndex; 
            } 
            set 
            { 
                // The upper bound is exclusive. With 8 output and 4 listen channels, 0 to 11 are
                // accepted and 12 resets to 0.
                if (value >= 0 && value < MaxOutputChannels + MaxListenChannels)
                    m_CurrentOutputStripIndex = value;
                else
                {
                    m_CurrentOutputStripIndex = 0;
                    string logString = string.Format("CurrentOutputStripIndex Out Of Range {0}",value);
                    Logger.Write(logString);
                }
                    
            } 
        }



        public ushort CurrentStripIndex 
        { 
            get 
            { 
                return m_CurrentStripIndex; 
            } 
            set 
            {
                m_CurrentStripIndex = value;
                // The slot starts at the screen index, and sidecar console types add an offset.
                // For example, screen 1 on Sidecar B writes slot 4.
                int mySCindex = App.ScreenIndex;
                Microsoft.Win32.RegistryKey myRegKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(CDC_Globals.CDC_Strings.STR_CDC_InfoKey, true);
                // If the key or the value is missing, no offset is added.
                if (myRegKey != null)
                {
                    String ConsoleType = (String)myRegKey.GetValue("CDC8_ConsoleType");

                    if (ConsoleType != null)
                    {
                    
                        if ((ConsoleType == "CDC8-16 1PC Sidecar A") || (ConsoleType == "CDC8-16 1PC Sidecar DEMO"))
                        {
                            mySCindex+=2;
                        }
                        else if (ConsoleType == "CDC8-16 1PC Sidecar B")
                        {
                           mySCindex+=3;
                        }
                   
                    }

                    myRegKey.Close();
                }
           
                // Parent must be a MainSurfaceDm or these casts throw. Only the low eight bits of
                // the value reach the shared array.
                if (mySCindex < ((MainSurfaceDm)Parent).CurrentStripIndexSv.Data.Length) // protect array from crash 
                {
                    ((MainSurfaceDm)Parent).CurrentStripIndexSv.Data[mySCindex] = (byte)value;
                    ((MainSurfaceDm)Parent).CurrentStripIndexSv.NotifySubscriber();
                }
                else
                {
                    // The local field has already been updated even when publishing is skipped.
                    Logger.Write("CurrentStripIndex Error");
                }
            } 
        }
     

        public ushort SelectedIndex { get; set; }

        public ushort BusFollowIndex { get; set; }

        /// <summary>
        /// These flags have no setter logic, so setting one does not clear the others.
        /// </summary>
        public bool InputLayerActive { get; set; }
        public bool VcaLayerActive { get; set; }
        public bool GEQLayerActive { get; set; }

        public bool PressandHoldSelectActive { get; set; }

        public bool AssignActive { get; set; }
  
        public MainSurfaceDm MySurfaceDM { get; set; }

    }
}
