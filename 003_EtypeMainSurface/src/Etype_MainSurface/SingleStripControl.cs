/*
 * Builds the controls for one console strip according to its kind: input channel, output-type
 * channel, VCA strip, or empty slot. Input strips get top, middle and bottom input controls;
 * output, master and monitor strips get the output variants; VCA strips get a VCAstrip. Each
 * accessor returns only what was built, so the accessors for any kind that was not built return
 * null. Output-side strips below MaxMixChannels switch their pan control into matrix display mode.
 */
using MelriRa.GUIControls;
using LorroFen;
using System;
using System.ComponentModel;
using static Galritra.Objects.BaseObject;

namespace Etype_MainSurface
{
    /// <summary>
    /// Holds at most one family of controls per instance; the constructor decides which family.
    /// </summary>
    public class SingleStripControl
    {
        BottomControls bottom_controls_inputitem;
        BottomControlsOutputChannels bottom_controls_outputitem;
        bool isInputChannel;
        MiddleControls middle_controls_inputitem;
        MiddleControlsOutputChannels middle_controls_outputitem;
        TopControls top_controls_inputitem;
        TopControlsOutputChannels top_controls_outputitem;
        public bool CustomStrip;
        /// <summary>
        /// Strip index used to build the controls; for monitor strips the second constructor
        /// replaces it with the adjusted monitor number.
        /// </summary>
        public int channel;
        VCAstrip CustomVCAStrip;
        /// <summary>
        /// Set only by the layer-based constructor, which is also the only one that subscribes
        /// OnPressVCA, the one member that uses it.
        /// </summary>
        MainSurfaceDm MyMainSurface;
        /// <summary>
        /// Takes a boolean instead of a layer type, so it can build input or output strips only.
        /// The second argument passed to every control class is false in both branches.
        /// </summary>
        public SingleStripControl(int i, bool inputchannel, bool IsCustom = false)
        {
            this.channel = i;
            if (inputchannel == true)
            {
                IsInputChannel = true;
                top_controls_inputitem = new TopControls();
                top_controls_inputitem.TopCtrlCl = new TopControlsClass(channel,  false, IsCustom);
                middle_controls_inputitem = new MiddleControls();
                middle_controls_inputitem.MiddleCtrlCl = new MiddleControlsClass(channel, false, IsCustom);
                bottom_controls_inputitem = new BottomControls();
                bottom_controls_inputitem.BottomCtrlCl = new BottomControlsClass(channel, false, IsCustom);
            }
            else
            {
                IsInputChannel = false;
                top_controls_outputitem = new TopControlsOutputChannels();
                top_controls_outputitem.TopCtrlCl = new TopControlsClass(channel, false, IsCustom);
                middle_controls_outputitem = new MiddleControlsOutputChannels();
                middle_controls_outputitem.MiddleCtrlCl = new MiddleControlsClass(channel, false, IsCustom);
                bottom_controls_outputitem = new BottomControlsOutputChannels();
                bottom_controls_outputitem.BtmCtrlCl = new BottomControlsClass(channel, false, IsCustom);

                // handle output bus with pan control
                if (i < MaxMixChannels)
                {
                    bottom_controls_outputitem.OutputPanCtrl.GUIDisplayMatrixMode_Value = true;
                }
                else
                {
                    bottom_controls_outputitem.OutputPanCtrl.GUIDisplayMatrixMode_Value = false;
                }
            }
            CustomStrip = IsCustom;
        }
        /// <summary>
        /// Builds a strip from a layer-library entry type. Empty builds nothing, so IsInputChannel
        /// and IsVCAChannel stay false and all accessors return null.
        /// </summary>
        public SingleStripControl(int number, LayerLibItem.Libitem.Types Type, bool IsCustom, MainSurfaceDm MyDm, string LayerName)
        {
            this.channel = number;
            MyMainSurface = MyDm;
            switch (Type)
            {
                case LayerLibItem.Libitem.Types.InputChannel:

                    IsInputChannel = true;
                    IsVCAChannel = false;
                    top_controls_inputitem = new TopControls();
                    top_controls_inputitem.TopCtrlCl = new TopControlsClass(channel,  false, IsCustom);
                    middle_controls_inputitem = new MiddleControls();
                    middle_controls_inputitem.MiddleCtrlCl = new MiddleControlsClass(channel, false, IsCustom);
                    bottom_controls_inputitem = new BottomControls();
                    bottom_controls_inputitem.BottomCtrlCl = new BottomControlsClass(channel, false, IsCustom);
                    break;
                case LayerLibItem.Libitem.Types.Monitor:

                    // The layer name and position are mapped to a monitor number first, so the
                    // controls and the pan check below use the adjusted index.
                    int adjustedindex = MyMainSurface.getMonitorNumber(LayerName, channel);
                    channel = adjustedindex;

                    IsInputChannel = false;
                    IsVCAChannel = false;
                    top_controls_outputitem = new TopControlsOutputChannels();
                    top_controls_outputitem.TopCtrlCl = new TopControlsClass(channel,  false, IsCustom);
                    middle_controls_outputitem = new MiddleControlsOutputChannels();
                    middle_controls_outputitem.MiddleCtrlCl = new MiddleControlsClass(channel, false, IsCustom);
                    bottom_controls_outputitem = new BottomControlsOutputChannels();
                    bottom_controls_outputitem.BtmCtrlCl = new BottomControlsClass(channel, false, IsCustom);

                    // handle output bus with pan control
                    if (channel < MaxMixChannels)
                    {
                        bottom_controls_outputitem.OutputPanCtrl.GUIDisplayMatrixMode_Value = true;
                    }
                    else
                    {
                        bottom_controls_outputitem.OutputPanCtrl.GUIDisplayMatrixMode_Value = false;
                    }
                    break;

                // Output and master channels share one path, which is the same as the monitor path
                // without the remapping.
                case LayerLibItem.Libitem.Types.OutputChannel:
                case LayerLibItem.Libitem.Types.MasterChannel:

                    IsInputChannel = false;
                    IsVCAChannel = false;
                    top_controls_outputitem = new TopControlsOutputChannels();
                    top_controls_outputitem.TopCtrlCl = new TopControlsClass(channel,  false, IsCustom);
                    middle_controls_outputitem = new MiddleControlsOutputChannels();
                    middle_controls_outputitem.MiddleCtrlCl = new MiddleControlsClass(channel, false, IsCustom);
                    bottom_controls_outputitem = new BottomControlsOutputChannels();
                    bottom_controls_outputitem.BtmCtrlCl = new BottomControlsClass(channel, false, IsCustom);

                    // handle output bus with pan control
                    if (channel < MaxMixChannels)
                    {
                        bottom_controls_outputitem.OutputPanCtrl.GUIDisplayMatrixMode_Value = true;
                    }
                    else
                    {
                        bottom_controls_outputitem.OutputPanCtrl.GUIDisplayMatrixMode_Value = false;
                    }
                    break;
                case LayerLibItem.Libitem.Types.VCASetup:

                    IsInputChannel = false;
                    IsVCAChannel = true;

                    // Layer numbers for VCAs are one-based, so number 1 builds VCA strip 0.
                    CustomVCAStrip = new VCAstrip(number - 1); //VCA channels numbers start at 1, not 0
                    CustomVCAStrip.PropertyChanged += OnPressVCA;
                    break;
                case LayerLibItem.Libitem.Types.Empty:

                    break;
            }
            CustomStrip = IsCustom;
        }
        public bool IsInputChannel { get; set; }

        public bool IsVCAChannel { get; set; }

        public BottomControls SingleStripControl_InputBottom
        {
            get
            {
                return bottom_controls_inputitem;
            }
        }

        public MiddleControls SingleStripControl_InputMiddle
        {
            get
            {
                return middle_controls_inputitem;
            }
        }

        public TopControls SingleStripControl_InputTop
        {
            get
            {
                return top_controls_inputitem;
            }
        }

        public BottomControlsOutputChannels SingleStripControl_OutputBottom
        {
            get
            {
                return bottom_controls_outputitem;
            }
        }

        public MiddleControlsOutputChannels SingleStripControl_OutputMiddle
        {
            get
            {
                return middle_controls_outputitem;
            }
        }

        public TopControlsOutputChannels SingleStripControl_OutputTop
        {
            get
            {
                return top_controls_outputitem;
            }
        }

        public VCAstrip VCACustomStrip
        {
            get { return CustomVCAStrip; }
        }

        /// <summary>
        /// Reads the VCA number out of the property name, so "3" presses VCA 3; a property name
        /// that is not a number makes Convert throw a FormatException.
        /// </summary>
        private void OnPressVCA (object sender, PropertyChangedEventArgs e) 
        {
            int i = Convert.ToInt16(e.PropertyName);
            MyMainSurface.vcaDisplayWnd.OnPressVCAExtracted(i);
        }
    }
}
