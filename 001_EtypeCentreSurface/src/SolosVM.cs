/*
 * Holds the centre surface's solo settings in one shared instance from Factory: input and output
 * solo modes, SIP solo, solo priority, auto cancel, and the PFL and monitor trims. Values flow two
 * ways. The Set... methods take incoming values, store them in the backing fields and raise
 * PropertyChanged without writing to the data model. The public property setters take changes from
 * the view and write them to CentreSurfaceDm.DM as switch or gain values, without raising
 * PropertyChanged. Trims are kept as map indices and converted to gains through the DspDriver
 * lookup tables, and validation reports no errors.
 */
using System;
using System.Diagnostics;
using System.ComponentModel;
using Galritra.Data;
using Galritra.Objects;
using Etype_CentreSurface.ViewModel;
using static Galritra.Objects.BaseObject;
using SharedUserControls;
using Galritra.Objects.StateVariablesIds;

namespace Etype_CentreSurface
{
   public class SolosVM : ViewModelBase, IDataErrorInfo
   {
      /// <summary>
      /// These strings go to OnPropertyChanged and must match the public property names exactly, or
      /// bound controls won't refresh; STR_InPrioMode carries the name "SoloPrioMode".
      /// </summary>
      private const string STR_InputsSoloModeIsAuto = "InputsSoloModeIsAuto";
      private const string STR_InputsSoloModeIsAFL = "InputsSoloModeIsAFL";
      private const string STR_InputsSoloModeIsPFL = "InputsSoloModeIsPFL";
      private const string STR_OutputsSoloModeIsAuto = "OutputsSoloModeIsAuto";
      private const string STR_OutputsSoloModeIsAFL = "OutputsSoloModeIsAFL";
      private const string STR_OutputsSoloModeIsPFL = "OutputsSoloModeIsPFL";
      private const string STR_SIPSoloMode = "SIPSoloMode";
      private const string STR_InPrioMode = "SoloPrioMode";
      private const string STR_AutoCancelMode = "AutoCancelMode";
      private const string STR_PFLTrim = "PFLTrim";
      private const string STR_MonitorTrim = "MonitorTrim";
      #region Singleton

      /// <summary>
      /// Created on the first Factory call and returned on every later call; because the
      /// constructor is private, Factory is the only way to get an instance.
      /// </summary>
      private static SolosVM instance = null;

      private SolosVM()
      {
      }

      /// <summary>
      /// Method to create the Singleton object
      /// </summary>
      /// <returns>returns  a instance to the solos view model</returns>
      public static SolosVM Factory()
      {
         if (instance == null)
            instance = new SolosVM();
         return instance;
      }

      #endregion

      public delegate void Message(object sender, System.EventArgs e);

      /// <summary>
      /// Handlers passed to add are only traced and never stored, and remove does nothing, so
      /// subscribers are never called.
      /// </summary>
      public event Message OnMessage
      {
         add
         {
            Trace.WriteLine("Etype_AutoSurface: AutomationVM: OnMessage: Not implemented.");
         }
         remove { }
      }

      public void SetIpSoloMode(SoloModes ipSoloMode)
      {      
         this.ipSoloMode = ipSoloMode;

         // Only non-SIP modes are remembered, so turning SIP off through SIPSoloMode can restore
         // the last real mode; for example, SetIpSoloMode(PFL_Mode) followed by
         // SetIpSoloMode(SIP_Mode) leaves previpSoloMode at PFL_Mode.
         if (ipSoloMode != SoloModes.SIP_Mode)
         {
            previpSoloMode = ipSoloMode;
         }

          if (CentreSurfaceDm.DM.notifactionBar != null)
          {
              CentreSurfaceDm.DM.notifactionBar.SetSIP(this.ipSoloMode);         
          }
         // All three input mode flags and SIPSoloMode are refreshed, because each of their getters
         // reads ipSoloMode.
         OnPropertyChanged(STR_InputsSoloModeIsAuto);
         OnPropertyChanged(STR_InputsSoloModeIsAFL);
         OnPropertyChanged(STR_InputsSoloModeIsPFL);
         OnPropertyChanged(STR_SIPSoloMode);         
      }


       public void SetOpSoloMode(SoloModes opSoloMode )
       {
           // Writes the field directly rather than the OpSoloMode property, so the incoming value
           // is not sent back to the data model.
           this.opSoloMode = opSoloMode;

           OnPropertyChanged(STR_OutputsSoloModeIsAuto);
           OnPropertyChanged(STR_OutputsSoloModeIsAFL);
           OnPropertyChanged(STR_OutputsSoloModeIsPFL);           
       }

       public void SetSIPSoloMode(bool sipSoloMode)
       {
           this.sipSoloMode = sipSoloMode;

           OnPropertyChanged(STR_SIPSoloMode);
       }

       public void SetSoloPrioMode(bool soloPrioMode)
       {
           this.soloPrioMode = soloPrioMode;

           OnPropertyChanged(STR_InPrioMode);
       }

       public void SetAudtoCancelMode(bool autoCanMode)
       {
           // Sets the backing field rather than AutoCancelMode, so the data model is not written.
           this.AutoCanMode = autoCanMode;

           OnPropertyChanged(STR_AutoCancelMode);
       }
       public void SetPFLTrim( float gain)
       {
           uint lookupgain;
           // Turns a gain into a map index. PflTrimVal holds that index rather than the gain, and
           // the PFLTrim setter later maps it back.
           DspDriver.RevSurfacePFLTrimGainMap.TryGetValue(gain, out lookupgain );

           this.PflTrimVal = lookupgain;

           OnPropertyChanged(STR_PFLTrim);
       }

       public void SetMonitorTrim(float gain)
       {
          uint lookupgain;
           // Uses the same reverse gain table as the PFL trim, so both trims share one index
           // scale.
           DspDriver.RevSurfacePFLTrimGainMap.TryGetValue(gain, out lookupgain );

           this.MonitorTrimVal = lookupgain;

           OnPropertyChanged(STR_MonitorTrim);
       }


        SoloModes ipSoloMode;
        public SoloModes IpSoloMode
        {
            set 
            {
                this.ipSoloMode = value;

                /* update the DM */
                CentreSurfaceDm.DM.SetSwitchValue(StateVariableIDs.CentreSurfaceDeviceIDs.CentreSurfaceIpSoloMode, (byte)this.ipSoloMode);
            }

            get { return this.ipSoloMode; }
        }

       SoloModes opSoloMode;
       public SoloModes OpSoloMode
       {
           set 
           {
               this.opSoloMode = value;

               /* update the DM */
               CentreSurfaceDm.DM.SetSwitchValue(StateVariableIDs.CentreSurfaceDeviceIDs.CentreSurfaceOpSoloMode, (byte)this.opSoloMode);
           }

           get { return this.opSoloMode; }
       }


      bool sipSoloMode;
      bool soloPrioMode;
      bool AutoCanMode;

       float PflTrimVal;
       public float PFLTrim
       {
           get{ return this.PflTrimVal; }

           set
           {
               this.PflTrimVal = value;

               float gain;
               // The stored index is cast to ushort to look up the gain; an index of 12 from the
               // view, for example, becomes key 12 in SurfacePFLTrimGainMap, and that gain is
               // written as the PFL trim.
               DspDriver.SurfacePFLTrimGainMap.TryGetValue((ushort)this.PflTrimVal, out gain);
               CentreSurfaceDm.DM.SetGainValue(StateVariableIDs.CentreSurfaceDeviceIDs.CentreSurfacePflTrim, gain);
           }

       }

       float MonitorTrimVal;
       public float MonitorTrim
       {
           get { return this.MonitorTrimVal; }

           set
           {
               this.MonitorTrimVal = value;

               float gain;
               // Same index-to-gain conversion as PFLTrim, written to the monitor trim instead.
               DspDriver.SurfacePFLTrimGainMap.TryGetValue((ushort)this.MonitorTrimVal, out gain);
               CentreSurfaceDm.DM.SetGainValue(StateVariableIDs.CentreSurfaceDeviceIDs.CentreSurfaceMonTrim, gain);
           }

       }
       
       public bool SoloPrioMode
       {
           get { return this.soloPrioMode; }
           set
           {
               this.soloPrioMode = value;
               // Booleans go to the data model as 1 for on and 0 for off; AutoCancelMode below
               // does the same.
               CentreSurfaceDm.DM.SetSwitchValue(  StateVariableIDs.CentreSurfaceDeviceIDs.CentreSurfaceSoloPriority, (byte)(soloPrioMode ? 1 : 0 ));
           }
       }
       
       public bool AutoCancelMode
       {
           get { return this.AutoCanMode ; }
           set
           {
               this.AutoCanMode = value;
               CentreSurfaceDm.DM.SetSwitchValue(  StateVariableIDs.CentreSurfaceDeviceIDs.CentreSurfaceAutoSoloCancel, (byte)(AutoCanMode ? 1 : 0 ));
           }
       }

       public bool SIPSoloMode
       {
           get 
           {
               // True only when the SIP flag is set and the input mode is SIP_Mode. In the else
               // branch the flag is false, so that expression is false as well.
               if (this.sipSoloMode == true)
               {
                   return (((this.IpSoloMode == SoloModes.SIP_Mode) && (this.sipSoloMode == true)));

               }
               else
               {
                   return ((this.IpSoloMode == this.previpSoloMode) && (this.sipSoloMode == true));
               }

           }
           set 
           { 
               this.sipSoloMode = value;
               // Writes the SIP switch first, then moves the input mode through IpSoloMode, which
               // sends the mode to the data model as well.
               CentreSurfaceDm.DM.SetSwitchValue(StateVariableIDs.CentreSurfaceDeviceIDs.CentreSurfaceSIPSolos, (byte)(sipSoloMode ? 1 : 0));

               if (sipSoloMode) //If we've switched sipmode on, switch solo mode to SIP
               {
                   this.IpSoloMode = SoloModes.SIP_Mode;
               }
               else //If we've switched siomode off, switch solo mode back to previous solo mode
               {
                   // previpSoloMode is updated only by SetIpSoloMode, so modes picked in the view
                   // through the InputsSoloModeIs... setters are not what gets restored here
                   // unless they came back through SetIpSoloMode.
                   this.IpSoloMode = this.previpSoloMode;
               }
           }
       }
       SoloModes previpSoloMode;

      public bool InputsSoloModeIsAuto
      {
         get 
         {
             return (this.IpSoloMode == SoloModes.Auto_PFL_AFL_Mode);
         }
         set 
         {
             // The assigned bool is ignored, so assigning false also selects the mode, just as
             // assigning true does. The AFL and PFL input setters below behave the same way.
             this.IpSoloMode = SoloModes.Auto_PFL_AFL_Mode;
             
             //if SIP mode is on and we switch to Auto solo mode, switch off sipmode
             if (this.sipSoloMode == true)
             {
                 // Choosing a non-SIP input mode turns SIP off in both the data model and the
                 // field, but previpSoloMode is left unchanged.
                 CentreSurfaceDm.DM.SetSwitchValue(StateVariableIDs.CentreSurfaceDeviceIDs.CentreSurfaceSIPSolos, 0);
                 this.sipSoloMode = false;
             }
         }
      }

      public bool InputsSoloModeIsAFL
      {
        get 
         {
             return (this.IpSoloMode == SoloModes.AFL_Mode);

         }
         set 
         {
             this.IpSoloMode = SoloModes.AFL_Mode;

             //if SIP mode is on and we switch to AFL solo mode, switch off sipmode
             if (this.sipSoloMode == true)
             {
                 CentreSurfaceDm.DM.SetSwitchValue(StateVariableIDs.CentreSurfaceDeviceIDs.CentreSurfaceSIPSolos, 0);
                 this.sipSoloMode = false;
             }
         }

      }

      public bool InputsSoloModeIsPFL
      {
        get 
         {
             return (this.IpSoloMode == SoloModes.PFL_Mode);

         }
         set 
         {
             this.IpSoloMode = SoloModes.PFL_Mode;
             //if SIP mode is on and we switch to PFL solo mode, switch off sipmode

            if (this.sipSoloMode == true)
            {
                 CentreSurfaceDm.DM.SetSwitchValue(StateVariableIDs.CentreSurfaceDeviceIDs.CentreSurfaceSIPSolos, 0);
                 this.sipSoloMode = false;
             }
         }
       }


      
      public bool OutputsSoloModeIsAuto
      {
         get 
         {
             return (this.OpSoloMode == SoloModes.Auto_PFL_AFL_Mode);

         }
         set 
         {
             // Output modes have no SIP handling; as with the input setters, the assigned bool is
             // ignored.
             this.OpSoloMode = SoloModes.Auto_PFL_AFL_Mode;
         }
      }

      public bool OutputsSoloModeIsAFL
      {           
         get 
         {
             return (this.OpSoloMode == SoloModes.AFL_Mode);

         }
         set 
         {
             this.OpSoloMode = SoloModes.AFL_Mode;
         }
      }

      public bool OutputsSoloModeIsPFL
      {
        get 
         {
             return (this.OpSoloMode == SoloModes.PFL_Mode);

         }
         set 
         {
             this.OpSoloMode = SoloModes.PFL_Mode;
         
         }
      }



      #region refer to information!!
      /// <summary>
      /// This class implicity implements the interface IDataErrorInfo.
      /// This is used by MVVM to validate the forms fields.
      /// </summary>

      #endregion

      // No validation required for this user control yet.
      public string Error
      {
         get
         {
             return null;
         }
      }

      // No validation required for this user control yet.
      public string this[string propertyName]
      {
         get
         {
             // Every property name yields null, so no field is ever reported as invalid.
             return GetValidationError(propertyName);
         }
      }


      private static bool CanExit()
      {
         return true;
      }

      private bool CanCreateShow()
      {
         return true;
      }

      string GetValidationError(string propertyName)
      {
         return null;
      }


   }
}
