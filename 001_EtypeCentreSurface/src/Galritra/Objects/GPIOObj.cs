/*
 * Sets up a GPIO panel of sixteen switch objects, eight named GPI1–GPI8 and eight named GPO1–GPO8,
 * and connects them to the GPIO controller's state variables. The constructor creates each switch
 * and registers it by handle and by name with the device manager. It then gives each switch its
 * own GPIO driver and builds one pulse timer for each GPO hardware event id. After that,
 * addHardwareEventsIn maps hardware event ids to the switch names, and AudioRackRunnin builds and
 * activates the assignment set, then raises RunningFlag. Incoming messages pass through
 * EntryPointMessage, which decodes them into state variables from SvMap and may dispatch a handler
 * from SvFunctionMap.
 */
using System;
using System.Collections.Generic;
using System.Windows.Threading;
using static Galritra.Objects.StateVariablesIds.StateVariableIDs;
using Etype_CentreSurface;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using MelriRa.Properties;

namespace Galritra.Objects{

    /// <summary>
    /// Owns the sixteen switches, their assignment set and the eight pulse timers, and answers
    /// state variable messages for the GPIO control ids.
    /// </summary>
    public class GPIOObj : SurfaceObject
    {
        /// <summary>
        /// Called by EntryPointMessage with the id of the state variable that just changed, after
        /// DecodeMessage has run for that message.
        /// </summary>
        public delegate void CommandHandler(ushort SvID);

        /// <summary>
        /// Takes a raw data block and the hardware event id it belongs to; this has the same
        /// argument shape that GPIOpulse uses when it calls HardwareEventFunction.
        /// </summary>
        public delegate void HardwareCommandHandler(byte[] DataBlock,
                                                    BaseObject.HardwareEventIds HardwareEvent);

        public delegate void CallBackFunction(ushort offset);

        /// <summary>
        /// Hardware event handlers keyed by event id; nothing in this class adds entries.
        /// </summary>
        public Dictionary<BaseObject.HardwareEventIds, HardwareCommandHandler> HardwareEventMap =
            new Dictionary<BaseObject.HardwareEventIds, HardwareCommandHandler>();

        /// <summary>
        /// Stays false until AudioRackRunnin has activated the assignment set, so true means the
        /// GPIO assignments are live.
        /// </summary>
        public bool RunningFlag = false;

        /// <summary>
        /// Keyed by the raw ushort state variable id from the message. When an id has no entry, a
        /// state variable change is decoded but no handler runs.
        /// </summary>
        public Dictionary<ushort, CommandHandler> SvFunctionMap =
            new Dictionary<ushort, CommandHandler>();

        /// <summary>
        /// State variables keyed by GPIO control id. getSV and EntryPointMessage read it, and the
        /// constructor sets Parent on whatever entries it holds at that point.
        /// </summary>
        public Dictionary<GPIOSurfaceCtrlIDs, StateVars> SvMap = new Dictionary<GPIOSurfaceCtrlIDs, StateVars>();
        /// <summary>
        /// Input switches GPI1–GPI8. Each gets a SwitchDrvGPIO for its own GPIOSwitchRef and one
        /// assignment to its GPIx_GPIO control.
        /// </summary>
        private SwitchObj GPI1_SW; 
        private SwitchObj GPI2_SW;
        private SwitchObj GPI3_SW;
        private SwitchObj GPI4_SW;
        private SwitchObj GPI5_SW;
        private SwitchObj GPI6_SW;
        private SwitchObj GPI7_SW;
        private SwitchObj GPI8_SW;
        /// <summary>
        /// Replaced by a new set on each AudioRackRunnin call; null before the first call.
        /// </summary>
        private AssignmentSet GPIOAssignment ;

        /// <summary>
        /// Output switches GPO1–GPO8. Each gets a driver and two assignments, one to GPOn_GPIO and
        /// one to GPOn_PULSE_GPIO.
        /// </summary>
        private SwitchObj GPO1_SW;
        private SwitchObj GPO2_SW;
        private SwitchObj GPO3_SW;
        private SwitchObj GPO4_SW;
        private SwitchObj GPO5_SW;
        private SwitchObj GPO6_SW;
        private SwitchObj GPO7_SW;
        private SwitchObj GPO8_SW;
        /// <summary>
        /// Backing field for MyDeviceManager, filled in the constructor before any switch is
        /// created.
        /// </summary>
        private DeviceManager m_DeviceManager;
        

     
        /// <summary>
        /// Eight timers in GPO order, so index n serves output n+1; for example GPIOPulses[2] sends
        /// the switch-off event for Hardware_GPO3_SW.
        /// </summary>
        public List<GPIOpulse> GPIOPulses;

        /// <summary>
        /// The device manager must be a CentreSurfaceDm, or the casts below throw. Each Factory
        /// call reads CurrentHandle and then increments it, so the sixteen switches get consecutive
        /// handles. For example, if CurrentHandle starts at 10, GPI1 gets 10, GPO8 gets 25, and
        /// CurrentHandle is left at 26.
        /// </summary>
        public GPIOObj(DeviceManager dm) : base(dm)
        {
            
            // base(dm) does not fill m_DeviceManager. Without this line MyDeviceManager would be
            // null, and the first CurrentHandle access below would throw.
            MyDeviceManager = dm;
            // Every switch uses OffColour when off and RecOnColour when on, and is added to both
            // ObjectHandleMap and ObjectNameMap under its handle and its name.
            GPI1_SW = SwitchObj.Factory(MyDeviceManager, ((CentreSurfaceDm)MyDeviceManager).CurrentHandle++, "GPI1");
            GPI1_SW.SetOffOnColours(SwitchDrv.SwitchColours.OffColour, SwitchDrv.SwitchColours.RecOnColour);
            ((CentreSurfaceDm)MyDeviceManager).ObjectHandleMap.Add(GPI1_SW.Handle, GPI1_SW);
            ((CentreSurfaceDm)MyDeviceManager).ObjectNameMap.Add(GPI1_SW.Name, GPI1_SW);


            GPI2_SW = SwitchObj.Factory(MyDeviceManager, ((CentreSurfaceDm)MyDeviceManager).CurrentHandle++, "GPI2");
            GPI2_SW.SetOffOnColours(SwitchDrv.SwitchColours.OffColour, SwitchDrv.SwitchColours.RecOnColour);
            ((CentreSurfaceDm)MyDeviceManager).ObjectHandleMap.Add(GPI2_SW.Handle, GPI2_SW);
            ((CentreSurfaceDm)MyDeviceManager).ObjectNameMap.Add(GPI2_SW.Name, GPI2_SW);


            GPI3_SW = SwitchObj.Factory(MyDeviceManager, ((CentreSurfaceDm)MyDeviceManager).CurrentHandle++, "GPI3");
            GPI3_SW.SetOffOnColours(SwitchDrv.SwitchColours.OffColour, SwitchDrv.SwitchColours.RecOnColour);
            ((CentreSurfaceDm)MyDeviceManager).ObjectHandleMap.Add(GPI3_SW.Handle, GPI3_SW);
            ((CentreSurfaceDm)MyDeviceManager).ObjectNameMap.Add(GPI3_SW.Name, GPI3_SW);


            GPI4_SW = SwitchObj.Factory(MyDeviceManager, ((CentreSurfaceDm)MyDeviceManager).CurrentHandle++, "GPI4");
            GPI4_SW.SetOffOnColours(SwitchDrv.SwitchColours.OffColour, SwitchDrv.SwitchColours.RecOnColour);
            ((CentreSurfaceDm)MyDeviceManager).ObjectHandleMap.Add(GPI4_SW.Handle, GPI4_SW);
            ((CentreSurfaceDm)MyDeviceManager).ObjectNameMap.Add(GPI4_SW.Name, GPI4_SW);

            GPI5_SW = SwitchObj.Factory(MyDeviceManager, ((CentreSurfaceDm)MyDeviceManager).CurrentHandle++, "GPI5");
            GPI5_SW.SetOffOnColours(SwitchDrv.SwitchColours.OffColour, SwitchDrv.SwitchColours.RecOnColour);
            ((CentreSurfaceDm)MyDeviceManager).ObjectHandleMap.Add(GPI5_SW.Handle, GPI5_SW);
            ((CentreSurfaceDm)MyDeviceManager).ObjectNameMap.Add(GPI5_SW.Name, GPI5_SW);


            GPI6_SW = SwitchObj.Factory(MyDeviceManager, ((CentreSurfaceDm)MyDeviceManager).CurrentHandle++, "GPI6");
            GPI6_SW.SetOffOnColours(SwitchDrv.SwitchColours.OffColour, SwitchDrv.SwitchColours.RecOnColour);
            ((CentreSurfaceDm)MyDeviceManager).ObjectHandleMap.Add(GPI6_SW.Handle, GPI6_SW);
            ((CentreSurfaceDm)MyDeviceManager).ObjectNameMap.Add(GPI6_SW.Name, GPI6_SW);

            GPI7_SW = SwitchObj.Factory(MyDeviceManager, ((CentreSurfaceDm)MyDeviceManager).CurrentHandle++, "GPI7");
            GPI7_SW.SetOffOnColours(SwitchDrv.SwitchColours.OffColour, SwitchDrv.SwitchColours.RecOnColour);
            ((CentreSurfaceDm)MyDeviceManager).ObjectHandleMap.Add(GPI7_SW.Handle, GPI7_SW);
            ((CentreSurfaceDm)MyDeviceManager).ObjectNameMap.Add(GPI7_SW.Name, GPI7_SW);


            GPI8_SW = SwitchObj.Factory(MyDeviceManager, ((CentreSurfaceDm)MyDeviceManager).CurrentHandle++, "GPI8");
            GPI8_SW.SetOffOnColours(SwitchDrv.SwitchColours.OffColour, SwitchDrv.SwitchColours.RecOnColour);
            ((CentreSurfaceDm)MyDeviceManager).ObjectHandleMap.Add(GPI8_SW.Handle, GPI8_SW);
            ((CentreSurfaceDm)MyDeviceManager).ObjectNameMap.Add(GPI8_SW.Name, GPI8_SW);


            // Output switches are built the same way as the inputs and take the next eight handles
            // after GPI8.
            GPO1_SW = SwitchObj.Factory(MyDeviceManager, ((CentreSurfaceDm)MyDeviceManager).CurrentHandle++, "GPO1");
            GPO1_SW.SetOffOnColours(SwitchDrv.SwitchColours.OffColour, SwitchDrv.SwitchColours.RecOnColour);
            ((CentreSurfaceDm)MyDeviceManager).ObjectHandleMap.Add(GPO1_SW.Handle, GPO1_SW);
            ((CentreSurfaceDm)MyDeviceManager).ObjectNameMap.Add(GPO1_SW.Name, GPO1_SW);


            GPO2_SW = SwitchObj.Factory(MyDeviceManager, ((CentreSurfaceDm)MyDeviceManager).CurrentHandle++, "GPO2");
            GPO2_SW.SetOffOnColours(SwitchDrv.SwitchColours.OffColour, SwitchDrv.SwitchColours.RecOnColour);
            ((CentreSurfaceDm)MyDeviceManager).ObjectHandleMap.Add(GPO2_SW.Handle, GPO2_SW);
            ((CentreSurfaceDm)MyDeviceManager).ObjectNameMap.Add(GPO2_SW.Name, GPO2_SW);

            GPO3_SW = SwitchObj.Factory(MyDeviceManager, ((CentreSurfaceDm)MyDeviceManager).CurrentHandle++, "GPO3");
            GPO3_SW.SetOffOnColours(SwitchDrv.SwitchColours.OffColour, SwitchDrv.SwitchColours.RecOnColour);
            ((CentreSurfaceDm)MyDeviceManager).ObjectHandleMap.Add(GPO3_SW.Handle, GPO3_SW);
            ((CentreSurfaceDm)MyDeviceManager).ObjectNameMap.Add(GPO3_SW.Name, GPO3_SW);

            GPO4_SW = SwitchObj.Factory(MyDeviceManager, ((CentreSurfaceDm)MyDeviceManager).CurrentHandle++, "GPO4");
            GPO4_SW.SetOffOnColours(SwitchDrv.SwitchColours.OffColour, SwitchDrv.SwitchColours.RecOnColour);
            ((CentreSurfaceDm)MyDeviceManager).ObjectHandleMap.Add(GPO4_SW.Handle, GPO4_SW);
            ((CentreSurfaceDm)MyDeviceManager).ObjectNameMap.Add(GPO4_SW.Name, GPO4_SW);


            GPO5_SW = SwitchObj.Factory(MyDeviceManager, ((CentreSurfaceDm)MyDeviceManager).CurrentHandle++, "GPO5");
            GPO5_SW.SetOffOnColours(SwitchDrv.SwitchColours.OffColour, SwitchDrv.SwitchColours.RecOnColour);
            ((CentreSurfaceDm)MyDeviceManager).ObjectHandleMap.Add(GPO5_SW.Handle, GPO5_SW);
            ((CentreSurfaceDm)MyDeviceManager).ObjectNameMap.Add(GPO5_SW.Name, GPO5_SW);

            GPO6_SW = SwitchObj.Factory(MyDeviceManager, ((CentreSurfaceDm)MyDeviceManager).CurrentHandle++, "GPO6");
            GPO6_SW.SetOffOnColours(SwitchDrv.SwitchColours.OffColour, SwitchDrv.SwitchColours.RecOnColour);
            ((CentreSurfaceDm)MyDeviceManager).ObjectHandleMap.Add(GPO6_SW.Handle, GPO6_SW);
            ((CentreSurfaceDm)MyDeviceManager).ObjectNameMap.Add(GPO6_SW.Name, GPO6_SW);

            GPO7_SW = SwitchObj.Factory(MyDeviceManager, ((CentreSurfaceDm)MyDeviceManager).CurrentHandle++, "GPO7");
            GPO7_SW.SetOffOnColours(SwitchDrv.SwitchColours.OffColour, SwitchDrv.SwitchColours.RecOnColour);
            ((CentreSurfaceDm)MyDeviceManager).ObjectHandleMap.Add(GPO7_SW.Handle, GPO7_SW);
            ((CentreSurfaceDm)MyDeviceManager).ObjectNameMap.Add(GPO7_SW.Name, GPO7_SW);
           
            GPO8_SW = SwitchObj.Factory(MyDeviceManager, ((CentreSurfaceDm)MyDeviceManager).CurrentHandle++, "GPO8");
            GPO8_SW.SetOffOnColours(SwitchDrv.SwitchColours.OffColour, SwitchDrv.SwitchColours.RecOnColour);
            ((CentreSurfaceDm)MyDeviceManager).ObjectHandleMap.Add(GPO8_SW.Handle, GPO8_SW);
            ((CentreSurfaceDm)MyDeviceManager).ObjectNameMap.Add(GPO8_SW.Name, GPO8_SW);
            // Timers are created in GPO1..GPO8 order; this order is the index contract described
            // on GPIOPulses.
            GPIOPulses = new List<GPIOpulse>();
            GPIOPulses.Add(new GPIOpulse(BaseObject.HardwareEventIds.Hardware_GPO1_SW, dm));
            GPIOPulses.Add(new GPIOpulse(BaseObject.HardwareEventIds.Hardware_GPO2_SW, dm));
            GPIOPulses.Add(new GPIOpulse(BaseObject.HardwareEventIds.Hardware_GPO3_SW, dm));
            GPIOPulses.Add(new GPIOpulse(BaseObject.HardwareEventIds.Hardware_GPO4_SW, dm));
            GPIOPulses.Add(new GPIOpulse(BaseObject.HardwareEventIds.Hardware_GPO5_SW, dm));
            GPIOPulses.Add(new GPIOpulse(BaseObject.HardwareEventIds.Hardware_GPO6_SW, dm));
            GPIOPulses.Add(new GPIOpulse(BaseObject.HardwareEventIds.Hardware_GPO7_SW, dm));
            GPIOPulses.Add(new GPIOpulse(BaseObject.HardwareEventIds.Hardware_GPO8_SW, dm));
           
            // Must run after all sixteen switch fields are assigned, because it calls
            // AddDriverFunction on each of them.
            PlatformDependentDrivers();

            // Sets Parent only on state variables already in SvMap when the constructor runs;
            // entries added later are not touched here.
            foreach (KeyValuePair<GPIOSurfaceCtrlIDs, StateVars> kvp in SvMap)
            {
                StateVars sv = kvp.Value;
                sv.Parent = this;
            }

        }


        /// <summary>
        /// Reads and writes m_DeviceManager; the constructor, the drivers and the assignment set
        /// all take the manager from here.
        /// </summary>
        public DeviceManager MyDeviceManager
        {
            get
            {
                return m_DeviceManager;
            }
            set
            {
                m_DeviceManager = value;
            }
        }

        /// <summary>
        /// Creates a separate SwitchDrvGPIO for every switch, bound to the matching GPIOSwitchRef,
        /// and registers it with 2 as the first argument of AddDriverFunction. The local sdGPIO is
        /// reused, but each switch keeps its own driver instance.
        /// </summary>
        private void PlatformDependentDrivers()
        {
            SwitchDrvGPIO sdGPIO;
           
            sdGPIO = new SwitchDrvGPIO(MyDeviceManager, GPIOSwitchRef.GPI1);
            GPI1_SW.AddDriverFunction(2, sdGPIO);

            sdGPIO = new SwitchDrvGPIO(MyDeviceManager, GPIOSwitchRef.GPI2);
            GPI2_SW.AddDriverFunction(2, sdGPIO);

            sdGPIO = new SwitchDrvGPIO(MyDeviceManager, GPIOSwitchRef.GPI3);
            GPI3_SW.AddDriverFunction(2, sdGPIO);

            sdGPIO = new SwitchDrvGPIO(MyDeviceManager, GPIOSwitchRef.GPI4);
            GPI4_SW.AddDriverFunction(2, sdGPIO);

            sdGPIO = new SwitchDrvGPIO(MyDeviceManager, GPIOSwitchRef.GPI5);
            GPI5_SW.AddDriverFunction(2, sdGPIO);

            sdGPIO = new SwitchDrvGPIO(MyDeviceManager, GPIOSwitchRef.GPI6);
            GPI6_SW.AddDriverFunction(2, sdGPIO);

            sdGPIO = new SwitchDrvGPIO(MyDeviceManager, GPIOSwitchRef.GPI7);
            GPI7_SW.AddDriverFunction(2, sdGPIO);

            sdGPIO = new SwitchDrvGPIO(MyDeviceManager, GPIOSwitchRef.GPI8);
            GPI8_SW.AddDriverFunction(2, sdGPIO);

            
            sdGPIO = new SwitchDrvGPIO(MyDeviceManager, GPIOSwitchRef.GPO1);
            GPO1_SW.AddDriverFunction(2, sdGPIO);

            sdGPIO = new SwitchDrvGPIO(MyDeviceManager, GPIOSwitchRef.GPO2);
            GPO2_SW.AddDriverFunction(2, sdGPIO);

            sdGPIO = new SwitchDrvGPIO(MyDeviceManager, GPIOSwitchRef.GPO3);
            GPO3_SW.AddDriverFunction(2, sdGPIO);

            sdGPIO = new SwitchDrvGPIO(MyDeviceManager, GPIOSwitchRef.GPO4);
            GPO4_SW.AddDriverFunction(2, sdGPIO);

            sdGPIO = new SwitchDrvGPIO(MyDeviceManager, GPIOSwitchRef.GPO5);
            GPO5_SW.AddDriverFunction(2, sdGPIO);

            sdGPIO = new SwitchDrvGPIO(MyDeviceManager, GPIOSwitchRef.GPO6);
            GPO6_SW.AddDriverFunction(2, sdGPIO);

            sdGPIO = new SwitchDrvGPIO(MyDeviceManager, GPIOSwitchRef.GPO7);
            GPO7_SW.AddDriverFunction(2, sdGPIO);

            sdGPIO = new SwitchDrvGPIO(MyDeviceManager, GPIOSwitchRef.GPO8);
            GPO8_SW.AddDriverFunction(2, sdGPIO);
        }

        /// <summary>
        /// Casts the manager to SurfaceDevice and maps all sixteen GPI and GPO hardware event ids
        /// to names. The strings match the switch names given in the constructor.
        /// </summary>
        public void addHardwareEventsIn()
        {
            var hev_map = ((SurfaceDevice)MyDeviceManager).HardwareEventMap;

           
            hev_map.Add(BaseObject.HardwareEventIds.Hardware_GPI1_SW, "GPI1");
            hev_map.Add(BaseObject.HardwareEventIds.Hardware_GPI2_SW, "GPI2");
            hev_map.Add(BaseObject.HardwareEventIds.Hardware_GPI3_SW, "GPI3");
            hev_map.Add(BaseObject.HardwareEventIds.Hardware_GPI4_SW, "GPI4");
            hev_map.Add(BaseObject.HardwareEventIds.Hardware_GPI5_SW, "GPI5");
            hev_map.Add(BaseObject.HardwareEventIds.Hardware_GPI6_SW, "GPI6");
            hev_map.Add(BaseObject.HardwareEventIds.Hardware_GPI7_SW, "GPI7");
            hev_map.Add(BaseObject.HardwareEventIds.Hardware_GPI8_SW, "GPI8");

            hev_map.Add(BaseObject.HardwareEventIds.Hardware_GPO1_SW, "GPO1");
            hev_map.Add(BaseObject.HardwareEventIds.Hardware_GPO2_SW, "GPO2");
            hev_map.Add(BaseObject.HardwareEventIds.Hardware_GPO3_SW, "GPO3");
            hev_map.Add(BaseObject.HardwareEventIds.Hardware_GPO4_SW, "GPO4");
            hev_map.Add(BaseObject.HardwareEventIds.Hardware_GPO5_SW, "GPO5");
            hev_map.Add(BaseObject.HardwareEventIds.Hardware_GPO6_SW, "GPO6");
            hev_map.Add(BaseObject.HardwareEventIds.Hardware_GPO7_SW, "GPO7");
            hev_map.Add(BaseObject.HardwareEventIds.Hardware_GPO8_SW, "GPO8");


        }

        /// <summary>
        /// Needs the constructor's switches, since it reads their names. Each call builds a fresh
        /// set of 24 assignments, activates it and sets RunningFlag.
        /// </summary>
        public void AudioRackRunnin()
        {
            // Every assignment passes the switch name, the GPIO controller name, a control id cast
            // to ushort, then 0 or 1, then 2, Pressed and 0. Inputs use only the 0 form. Each
            // output appears twice, once with 0 towards GPOn_GPIO and once with 1 towards
            // GPOn_PULSE_GPIO.
            GPIOAssignment = new AssignmentSet("GPIO Assignments", (SurfaceDevice)MyDeviceManager);

            // GPI Assignments
            // Trigger on Hardware Press and Hoild (Fader = 6))
            

            // Multi to One Assignments
            GPIOAssignment.AddAssignment(GPI1_SW.Name, BaseObject.GPIOControllerName, (ushort)GPIOSurfaceCtrlIDs.GPI1_GPIO, 0, 2, Galritra.Messages.Message.eConnectionControlCodes.Pressed, 0);
            // The remaining inputs follow the same pattern as GPI1, one assignment each, from GPI2
            // through GPI8.
            GPIOAssignment.AddAssignment(GPI2_SW.Name, BaseObject.GPIOControllerName, (ushort)GPIOSurfaceCtrlIDs.GPI2_GPIO, 0, 2, Galritra.Messages.Message.eConnectionControlCodes.Pressed, 0);
            GPIOAssignment.AddAssignment(GPI3_SW.Name, BaseObject.GPIOControllerName, (ushort)GPIOSurfaceCtrlIDs.GPI3_GPIO, 0, 2, Galritra.Messages.Message.eConnectionControlCodes.Pressed, 0);
            GPIOAssignment.AddAssignment(GPI4_SW.Name, BaseObject.GPIOControllerName, (ushort)GPIOSurfaceCtrlIDs.GPI4_GPIO, 0, 2, Galritra.Messages.Message.eConnectionControlCodes.Pressed, 0);
            GPIOAssignment.AddAssignment(GPI5_SW.Name, BaseObject.GPIOControllerName, (ushort)GPIOSurfaceCtrlIDs.GPI5_GPIO, 0, 2, Galritra.Messages.Message.eConnectionControlCodes.Pressed, 0);
            GPIOAssignment.AddAssignment(GPI6_SW.Name, BaseObject.GPIOControllerName, (ushort)GPIOSurfaceCtrlIDs.GPI6_GPIO, 0, 2, Galritra.Messages.Message.eConnectionControlCodes.Pressed, 0);
            GPIOAssignment.AddAssignment(GPI7_SW.Name, BaseObject.GPIOControllerName, (ushort)GPIOSurfaceCtrlIDs.GPI7_GPIO, 0, 2, Galritra.Messages.Message.eConnectionControlCodes.Pressed, 0);
            GPIOAssignment.AddAssignment(GPI8_SW.Name, BaseObject.GPIOControllerName, (ushort)GPIOSurfaceCtrlIDs.GPI8_GPIO, 0, 2, Galritra.Messages.Message.eConnectionControlCodes.Pressed, 0);

            // First group for the outputs: GPOn goes to its plain GPOn_GPIO control id with 0 in
            // the fifth argument.
            GPIOAssignment.AddAssignment(GPO1_SW.Name, BaseObject.GPIOControllerName, (ushort)GPIOSurfaceCtrlIDs.GPO1_GPIO, 0, 2, Galritra.Messages.Message.eConnectionControlCodes.Pressed, 0);
            GPIOAssignment.AddAssignment(GPO2_SW.Name, BaseObject.GPIOControllerName, (ushort)GPIOSurfaceCtrlIDs.GPO2_GPIO, 0, 2, Galritra.Messages.Message.eConnectionControlCodes.Pressed, 0);
            GPIOAssignment.AddAssignment(GPO3_SW.Name, BaseObject.GPIOControllerName, (ushort)GPIOSurfaceCtrlIDs.GPO3_GPIO, 0, 2, Galritra.Messages.Message.eConnectionControlCodes.Pressed, 0);
            GPIOAssignment.AddAssignment(GPO4_SW.Name, BaseObject.GPIOControllerName, (ushort)GPIOSurfaceCtrlIDs.GPO4_GPIO, 0, 2, Galritra.Messages.Message.eConnectionControlCodes.Pressed, 0);
            GPIOAssignment.AddAssignment(GPO5_SW.Name, BaseObject.GPIOControllerName, (ushort)GPIOSurfaceCtrlIDs.GPO5_GPIO, 0, 2, Galritra.Messages.Message.eConnectionControlCodes.Pressed, 0);
            GPIOAssignment.AddAssignment(GPO6_SW.Name, BaseObject.GPIOControllerName, (ushort)GPIOSurfaceCtrlIDs.GPO6_GPIO, 0, 2, Galritra.Messages.Message.eConnectionControlCodes.Pressed, 0);
            GPIOAssignment.AddAssignment(GPO7_SW.Name, BaseObject.GPIOControllerName, (ushort)GPIOSurfaceCtrlIDs.GPO7_GPIO, 0, 2, Galritra.Messages.Message.eConnectionControlCodes.Pressed, 0);
            GPIOAssignment.AddAssignment(GPO8_SW.Name, BaseObject.GPIOControllerName, (ushort)GPIOSurfaceCtrlIDs.GPO8_GPIO, 0, 2, Galritra.Messages.Message.eConnectionControlCodes.Pressed, 0);



            // One to Multi assigments 
            // Press and Hold Switch Behaviour
             
            GPIOAssignment.AddAssignment(GPO1_SW.Name, BaseObject.GPIOControllerName, (ushort)GPIOSurfaceCtrlIDs.GPO1_PULSE_GPIO, 1, 2, Galritra.Messages.Message.eConnectionControlCodes.Pressed, 0);
            // Second group: the same GPO switches again, this time towards their GPOn_PULSE_GPIO
            // ids with 1 in the fifth argument. This gives each output sixteen-plus-eight, or 24,
            // assignments in total across the set.
            GPIOAssignment.AddAssignment(GPO2_SW.Name, BaseObject.GPIOControllerName, (ushort)GPIOSurfaceCtrlIDs.GPO2_PULSE_GPIO, 1, 2, Galritra.Messages.Message.eConnectionControlCodes.Pressed, 0);
            GPIOAssignment.AddAssignment(GPO3_SW.Name, BaseObject.GPIOControllerName, (ushort)GPIOSurfaceCtrlIDs.GPO3_PULSE_GPIO, 1, 2, Galritra.Messages.Message.eConnectionControlCodes.Pressed, 0);
            GPIOAssignment.AddAssignment(GPO4_SW.Name, BaseObject.GPIOControllerName, (ushort)GPIOSurfaceCtrlIDs.GPO4_PULSE_GPIO, 1, 2, Galritra.Messages.Message.eConnectionControlCodes.Pressed, 0);
            GPIOAssignment.AddAssignment(GPO5_SW.Name, BaseObject.GPIOControllerName, (ushort)GPIOSurfaceCtrlIDs.GPO5_PULSE_GPIO, 1, 2, Galritra.Messages.Message.eConnectionControlCodes.Pressed, 0);
            GPIOAssignment.AddAssignment(GPO6_SW.Name, BaseObject.GPIOControllerName, (ushort)GPIOSurfaceCtrlIDs.GPO6_PULSE_GPIO, 1, 2, Galritra.Messages.Message.eConnectionControlCodes.Pressed, 0);
            GPIOAssignment.AddAssignment(GPO7_SW.Name, BaseObject.GPIOControllerName, (ushort)GPIOSurfaceCtrlIDs.GPO7_PULSE_GPIO, 1, 2, Galritra.Messages.Message.eConnectionControlCodes.Pressed, 0);
            GPIOAssignment.AddAssignment(GPO8_SW.Name, BaseObject.GPIOControllerName, (ushort)GPIOSurfaceCtrlIDs.GPO8_PULSE_GPIO, 1, 2, Galritra.Messages.Message.eConnectionControlCodes.Pressed, 0);
            

            // Activation comes only after all 24 assignments are added, and RunningFlag is raised
            // only after activation.
            GPIOAssignment.ActivateSet();
            RunningFlag = true;

        }



        /// <summary>
        /// Has the ushort-in, void-out shape shared by CommandHandler and CallBackFunction, so it
        /// can be stored as either; it does nothing.
        /// </summary>
        public void DummyFunction (ushort data)
        {
            
        }


        /// <summary>
        /// Always returns 0, and any exception is passed to Globals.ReportMsgError instead of
        /// reaching the caller. State variable changes are decoded and may run a handler. Cue
        /// update requests and cue updates for record are only decoded. Every other message type
        /// goes to the base class, and its return value is dropped.
        /// </summary>
        public override ushort EntryPointMessage(Galritra.Messages.Message message)
        {
            ushort svid = 0;
            try
            {
            
                if (message.MessageType == Galritra.Messages.Message.eMsgType.StateVariableChange)
                {
                    StateVars sv;
                    // svid is kept outside the branches so it stays 0 for message types that do
                    // not set it.
                    svid = message.SvParamID;
                    // TryGetValue leaves sv null for an unknown id, and that null is still passed
                    // to DecodeMessage.
                    SvMap.TryGetValue((GPIOSurfaceCtrlIDs)svid, out sv);
                    DecodeMessage(message, sv);
                    CommandHandler handler;
                    // The handler lookup uses the raw ushort id, while the SvMap lookup above uses
                    // the same value cast to GPIOSurfaceCtrlIDs.
                    SvFunctionMap.TryGetValue(svid, out handler);
                    if (handler != null)
                    {
                        handler(svid);
                    }



                }
                else if (message.MessageType == Galritra.Messages.Message.eMsgType.CueUpdateRequest
                 ||  message.MessageType ==  Galritra.Messages.Message.eMsgType.CueUpdateForRecord)
                 {
                     // Cue traffic updates the state variable through DecodeMessage but never
                     // reaches SvFunctionMap, so no handler fires for it.
                     StateVars sv;
                     svid = message.SvParamID;
                     SvMap.TryGetValue((GPIOSurfaceCtrlIDs)svid, out sv);
                     DecodeMessage(message, sv);
                    
                }


                else
                    base.EntryPointMessage(message);
            }
            catch(Exception e)
            {
                // Errors from decoding, from a handler or from the base class all end up here.
                Globals.ReportMsgError(e);
            }
            return 0;
        }

        /// <summary>
        /// Returns null for an id not in SvMap, after writing a log entry under the process name
        /// from ClassSettings.
        /// </summary>
        public override StateVars getSV(ushort SvNumber)
        {
            StateVars sv;
            SvMap.TryGetValue((GPIOSurfaceCtrlIDs)SvNumber, out sv);
            if (sv == null)
                Logger.Write("Can't find SV ", ClassSettings.Default.ProcessName);

            return sv;
        }


        /// <summary>
        /// Nothing is done here; all setup happens in the constructor, addHardwareEventsIn and
        /// AudioRackRunnin.
        /// </summary>
        public override void InitObject()
        {
        }





        /// <summary>
        /// One-shot delay per output: once started, it sends a switch-off hardware event for its
        /// GPO after the given interval.
        /// </summary>
        public class GPIOpulse { 

            /// <summary>
            /// A DispatcherTimer raises Tick on the thread of the dispatcher it was created on, so
            /// the callback runs on the thread that built this GPIOObj. Send is the highest
            /// dispatcher priority.
            /// </summary>
            public readonly DispatcherTimer GPIOPulseTimer = new DispatcherTimer(DispatcherPriority.Send);
            private BaseObject.HardwareEventIds GPIOHardware;
            private DeviceManager MyDeviceManager;

            public GPIOpulse(BaseObject.HardwareEventIds ID, DeviceManager DM)
            {
                MyDeviceManager = DM;
                GPIOHardware = ID;
                // The Tick handler is attached once, here, so restarting the timer never adds a
                // second handler.
                GPIOPulseTimer.Tick += GPIOCallbackTimer;

            }
            

            /// <summary>
            /// intervaltime is in milliseconds; for example, 250 makes the off event fire about
            /// 0.25 s after Start.
            /// </summary>
            public void SetandStartTimer(uint intervaltime)
            {

                GPIOPulseTimer.Interval = TimeSpan.FromMilliseconds(intervaltime);
               
                GPIOPulseTimer.Start();

            }


            private void GPIOCallbackTimer(object sender, System.EventArgs e)
            {
                // Stopping first makes each start fire only once; without this line the off event
                // would repeat every interval.
                GPIOPulseTimer.Stop();

                // Builds a one-byte block holding Switch_OFF and hands it, together with this
                // timer's GPO event id, to HardwareEventFunction, the same call shape that
                // hardware input uses.
                byte[] ghw = new byte[1];
                ghw[0] = BaseObject.Switch_OFF;
                ((CentreSurfaceDm)MyDeviceManager).HardwareEventFunction(ghw, GPIOHardware);


            }


        }












    }
}
