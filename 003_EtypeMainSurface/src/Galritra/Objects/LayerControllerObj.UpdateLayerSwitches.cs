/*
 * Sets the lit state of the layer-select buttons on the surface and a meter mode number on the
 * shared MainSurfaceDm object from the controller's current layer and strip position. The VCA
 * layer flag is checked first, then whether the input layer is active, and then the current input
 * or output strip index picks one fixed pattern. Each pattern writes a colour code to all eleven
 * input and output layer buttons and the VCA button, so no earlier state is left behind. Most
 * patterns also refresh the LCR colour, and on the input layer the bus follow state can then
 * recolour the three output buttons.
 */
using System.Timers;
using System.Xml.Serialization;

namespace Galritra.Objects
{
	public partial class LayerControllerObj : SurfaceObject
	{
		/// <summary>
		/// Reads only fields of the controller and writes its results through updateSwitchStatus,
		/// meterMods and UpdateLCRColour, so it has no return value and can be called again at any
		/// time to redraw the buttons.
		/// </summary>
		private void UpdateLayerSwitches()
		{
			// While the controller is not running, nothing is written at all and the buttons keep
			// whatever state they last showed.
			if (RunningFlag == false) return;

			// The VCA layer takes priority: when it is active, the input and output strip indices
			// are ignored and the branch at the end is used.
			if (VcaLayerActive == false)
			{
				// When the input layer is not active, the output strip index drives the pattern
				// instead of CurrentStripIndex.
				if (InputLayerActive == true)
				{
					// The input strips are split into eight blocks of sixteen, each tied to one
					// button. Within a block, the first index lights only that block's button in
					// single colour, and any other index lights that button and the next block's
					// button in double colour. For example, strip 5 lights the 1-16 and 17-32
					// buttons in double colour, while strip 0 lights only the 1-16 button.
					if ((CurrentStripIndex >= 0) && (CurrentStripIndex <= 15))
					{
						// Block start for strips 0 to 15; meterMods is 0 for this block and the
						// next.
						if (CurrentStripIndex == 0)
						{
							InputLayerSw1_16.updateSwitchStatus((byte)OnSingleColour);
							InputLayerSw17_32.updateSwitchStatus((byte)OffSingleColour);
							InputLayerSw33_48.updateSwitchStatus((byte)OffSingleColour);
							InputLayerSw49_64.updateSwitchStatus((byte)OffSingleColour);
							InputLayerSw65_80.updateSwitchStatus((byte)OffSingleColour);
							InputLayerSw81_96.updateSwitchStatus((byte)OffSingleColour);
							InputLayerSw97_112.updateSwitchStatus((byte)OffSingleColour);
							InputLayerSw113_128.updateSwitchStatus((byte)OffSingleColour);
							OutputLayerSw1_16.updateSwitchStatus((byte)OffSingleColour);
							OutputLayerSw17_32.updateSwitchStatus((byte)OffSingleColour);
							OutputLayerSw33_48.updateSwitchStatus((byte)OffSingleColour);
							Etype_MainSurface.MainSurfaceDm.meterMods = 0;
							VcaLayerSw.updateSwitchStatus((byte)OffSingleColour);
							UpdateLCRColour(false);
						}
						else
						{
							// Any strip from 1 to 15 lights the 1-16 and 17-32 buttons together in
							// double colour.
							InputLayerSw1_16.updateSwitchStatus((byte)OnDoubleColour);
							InputLayerSw17_32.updateSwitchStatus((byte)OnDoubleColour);
							InputLayerSw33_48.updateSwitchStatus((byte)OffSingleColour);
							InputLayerSw49_64.updateSwitchStatus((byte)OffSingleColour);
							InputLayerSw65_80.updateSwitchStatus((byte)OffSingleColour);
							InputLayerSw81_96.updateSwitchStatus((byte)OffSingleColour);
							InputLayerSw97_112.updateSwitchStatus((byte)OffSingleColour);
							InputLayerSw113_128.updateSwitchStatus((byte)OffSingleColour);
							OutputLayerSw1_16.updateSwitchStatus((byte)OffSingleColour);
							OutputLayerSw17_32.updateSwitchStatus((byte)OffSingleColour);
							OutputLayerSw33_48.updateSwitchStatus((byte)OffSingleColour);
							Etype_MainSurface.MainSurfaceDm.meterMods = 0;
							VcaLayerSw.updateSwitchStatus((byte)OffSingleColour);
							UpdateLCRColour(false);
						}
					}
					else if ((CurrentStripIndex >= 16) && (CurrentStripIndex <= 31))
					{
						// Strip 16 exactly lights the 17-32 button alone in single colour.
						if (CurrentStripIndex == 16)
						{
							InputLayerSw1_16.updateSwitchStatus((byte)OffSingleColour);
							InputLayerSw17_32.updateSwitchStatus((byte)OnSingleColour);
							InputLayerSw33_48.updateSwitchStatus((byte)OffSingleColour);
							InputLayerSw49_64.updateSwitchStatus((byte)OffSingleColour);
							InputLayerSw65_80.updateSwitchStatus((byte)OffSingleColour);
							InputLayerSw81_96.updateSwitchStatus((byte)OffSingleColour);
							InputLayerSw97_112.updateSwitchStatus((byte)OffSingleColour);
							InputLayerSw113_128.updateSwitchStatus((byte)OffSingleColour);
							OutputLayerSw1_16.updateSwitchStatus((byte)OffSingleColour);
							OutputLayerSw17_32.updateSwitchStatus((byte)OffSingleColour);
							OutputLayerSw33_48.updateSwitchStatus((byte)OffSingleColour);
							Etype_MainSurface.MainSurfaceDm.meterMods = 0;
							VcaLayerSw.updateSwitchStatus((byte)OffSingleColour);
							UpdateLCRColour(false);
						}
						else
						{
							// Strips 17 to 31 light the 17-32 and 33-48 buttons in double colour;
							// for example, strip 20 takes this path.
							InputLayerSw1_16.updateSwitchStatus((byte)OffSingleColour);
							InputLayerSw17_32.updateSwitchStatus((byte)OnDoubleColour);
							InputLayerSw33_48.updateSwitchStatus((byte)OnDoubleColour);
							InputLayerSw49_64.updateSwitchStatus((byte)OffSingleColour);
							InputLayerSw65_80.updateSwitchStatus((byte)OffSingleColour);
							InputLayerSw81_96.updateSwitchStatus((byte)OffSingleColour);
							InputLayerSw97_112.updateSwitchStatus((byte)OffSingleColour);
							InputLayerSw113_128.updateSwitchStatus((byte)OffSingleColour);
							OutputLayerSw1_16.updateSwitchStatus((byte)OffSingleColour);
							OutputLayerSw17_32.updateSwitchStatus((byte)OffSingleColour);
							OutputLayerSw33_48.updateSwitchStatus((byte)OffSingleColour);
							Etype_MainSurface.MainSurfaceDm.meterMods = 0;
							VcaLayerSw.updateSwitchStatus((byte)OffSingleColour);
							UpdateLCRColour(false);
						}
					}
					else if ((CurrentStripIndex >= 32) && (CurrentStripIndex <= 47))
					{
						// Strip 32 begins the third block, and from here meterMods switches to 1
						// for strips 32 to 63.
						if (CurrentStripIndex == 32)
						{
							InputLayerSw1_16.updateSwitchStatus((byte)OffSingleColour);
							InputLayerSw17_32.updateSwitchStatus((byte)OffSingleColour);
							InputLayerSw33_48.updateSwitchStatus((byte)OnSingleColour);
							InputLayerSw49_64.updateSwitchStatus((byte)OffSingleColour);
							InputLayerSw65_80.updateSwitchStatus((byte)OffSingleColour);
							InputLayerSw81_96.updateSwitchStatus((byte)OffSingleColour);
							InputLayerSw97_112.updateSwitchStatus((byte)OffSingleColour);
							InputLayerSw113_128.updateSwitchStatus((byte)OffSingleColour);
							OutputLayerSw1_16.updateSwitchStatus((byte)OffSingleColour);
							OutputLayerSw17_32.updateSwitchStatus((byte)OffSingleColour);
							OutputLayerSw33_48.updateSwitchStatus((byte)OffSingleColour);
							// meterMods changes in steps of 32 strips, not 16: 0 for 0-31, 1 for
							// 32-63, 2 for 64-95 and 3 for 96-127.
							Etype_MainSurface.MainSurfaceDm.meterMods = 1;
							VcaLayerSw.updateSwitchStatus((byte)OffSingleColour);
							UpdateLCRColour(false);
						}
						else
						{
							// Strips 33 to 47 light the 33-48 and 49-64 buttons in double colour.
							InputLayerSw1_16.updateSwitchStatus((byte)OffSingleColour);
							InputLayerSw17_32.updateSwitchStatus((byte)OffSingleColour);
							InputLayerSw33_48.updateSwitchStatus((byte)OnDoubleColour);
							InputLayerSw49_64.updateSwitchStatus((byte)OnDoubleColour);
							InputLayerSw65_80.updateSwitchStatus((byte)OffSingleColour);
							InputLayerSw81_96.updateSwitchStatus((byte)OffSingleColour);
							InputLayerSw97_112.updateSwitchStatus((byte)OffSingleColour);
							InputLayerSw113_128.updateSwitchStatus((byte)OffSingleColour);
							OutputLayerSw1_16.updateSwitchStatus((byte)OffSingleColour);
							OutputLayerSw17_32.updateSwitchStatus((byte)OffSingleColour);
							OutputLayerSw33_48.updateSwitchStatus((byte)OffSingleColour);
							Etype_MainSurface.MainSurfaceDm.meterMods = 1;
							VcaLayerSw.updateSwitchStatus((byte)OffSingleColour);
							UpdateLCRColour(false);
						}
					}
					else if ((CurrentStripIndex >= 48) && (CurrentStripIndex <= 63))
					{
						// Strip 48 exactly lights the 49-64 button alone; the rest of this block
						// pairs it with the 65-80 button.
						if (CurrentStripIndex == 48)
						{
							InputLayerSw1_16.updateSwitchStatus((byte)OffSingleColour);
							InputLayerSw17_32.updateSwitchStatus((byte)OffSingleColour);
							InputLayerSw33_48.updateSwitchStatus((byte)OffSingleColour);
							InputLayerSw49_64.updateSwitchStatus((byte)OnSingleColour);
							InputLayerSw65_80.updateSwitchStatus((byte)OffSingleColour);
							InputLayerSw81_96.updateSwitchStatus((byte)OffSingleColour);
							InputLayerSw97_112.updateSwitchStatus((byte)OffSingleColour);
							InputLayerSw113_128.updateSwitchStatus((byte)OffSingleColour);
							OutputLayerSw1_16.updateSwitchStatus((byte)OffSingleColour);
							OutputLayerSw17_32.updateSwitchStatus((byte)OffSingleColour);
							OutputLayerSw33_48.updateSwitchStatus((byte)OffSingleColour);
							Etype_MainSurface.MainSurfaceDm.meterMods = 1;
							VcaLayerSw.updateSwitchStatus((byte)OffSingleColour);
							UpdateLCRColour(false);
						}
						else
						{
							// Strips 49 to 63 light the 49-64 and 65-80 buttons in double colour.
							InputLayerSw1_16.updateSwitchStatus((byte)OffSingleColour);
							InputLayerSw17_32.updateSwitchStatus((byte)OffSingleColour);
							InputLayerSw33_48.updateSwitchStatus((byte)OffSingleColour);
							InputLayerSw49_64.updateSwitchStatus((byte)OnDoubleColour);
							InputLayerSw65_80.updateSwitchStatus((byte)OnDoubleColour);
							InputLayerSw81_96.updateSwitchStatus((byte)OffSingleColour);
							InputLayerSw97_112.updateSwitchStatus((byte)OffSingleColour);
							InputLayerSw113_128.updateSwitchStatus((byte)OffSingleColour);
							OutputLayerSw1_16.updateSwitchStatus((byte)OffSingleColour);
							OutputLayerSw17_32.updateSwitchStatus((byte)OffSingleColour);
							OutputLayerSw33_48.updateSwitchStatus((byte)OffSingleColour);
							Etype_MainSurface.MainSurfaceDm.meterMods = 1;
							VcaLayerSw.updateSwitchStatus((byte)OffSingleColour);
							UpdateLCRColour(false);
						}
					}
					else if ((CurrentStripIndex >= 64) && (CurrentStripIndex <= 79))
					{
						// Strip 64 is the one index whose pattern depends on the console type, and
						// meterMods becomes 2 from this block on.
						if (CurrentStripIndex == 64)
						{
							InputLayerSw1_16.updateSwitchStatus((byte)OffSingleColour);
							InputLayerSw17_32.updateSwitchStatus((byte)OffSingleColour);
							InputLayerSw33_48.updateSwitchStatus((byte)OffSingleColour);
							// With the Wix48 console type, strip 64 lights the 49-64 button in
							// OnSubSingleColour and leaves the 65-80 button off. Every other type
							// lights the 65-80 button in single colour, like the other block
							// starts.
							if (DALRIVIK_Consoletype == eDALRIVIK_ConsoleType.Wix48)
							{
								InputLayerSw49_64.updateSwitchStatus((byte)OnSubSingleColour);
								InputLayerSw65_80.updateSwitchStatus((byte)OffSingleColour);
							}
							else
							{
								InputLayerSw49_64.updateSwitchStatus((byte)OffSingleColour);
								InputLayerSw65_80.updateSwitchStatus((byte)OnSingleColour);
							}
							InputLayerSw81_96.updateSwitchStatus((byte)OffSingleColour);
							InputLayerSw97_112.updateSwitchStatus((byte)OffSingleColour);
							InputLayerSw113_128.updateSwitchStatus((byte)OffSingleColour);
							OutputLayerSw1_16.updateSwitchStatus((byte)OffSingleColour);
							OutputLayerSw17_32.updateSwitchStatus((byte)OffSingleColour);
							OutputLayerSw33_48.updateSwitchStatus((byte)OffSingleColour);
							Etype_MainSurface.MainSurfaceDm.meterMods = 2;
							VcaLayerSw.updateSwitchStatus((byte)OffSingleColour);
							UpdateLCRColour(false);
						}
						else
						{
							// Strips 65 to 79 do not look at the console type: they always light
							// the 65-80 and 81-96 buttons in double colour.
							InputLayerSw1_16.updateSwitchStatus((byte)OffSingleColour);
							InputLayerSw17_32.updateSwitchStatus((byte)OffSingleColour);
							InputLayerSw33_48.updateSwitchStatus((byte)OffSingleColour);
							InputLayerSw49_64.updateSwitchStatus((byte)OffSingleColour);
							InputLayerSw65_80.updateSwitchStatus((byte)OnDoubleColour);
							InputLayerSw81_96.updateSwitchStatus((byte)OnDoubleColour);
							InputLayerSw97_112.updateSwitchStatus((byte)OffSingleColour);
							InputLayerSw113_128.updateSwitchStatus((byte)OffSingleColour);
							OutputLayerSw1_16.updateSwitchStatus((byte)OffSingleColour);
							OutputLayerSw17_32.updateSwitchStatus((byte)OffSingleColour);
							OutputLayerSw33_48.updateSwitchStatus((byte)OffSingleColour);
							Etype_MainSurface.MainSurfaceDm.meterMods = 2;
							VcaLayerSw.updateSwitchStatus((byte)OffSingleColour);
							UpdateLCRColour(false);
						}
					}
					else if ((CurrentStripIndex >= 80) && (CurrentStripIndex <= 95))
					{
						// Strip 80 exactly lights the 81-96 button alone; the meterMods value
						// stays at 2.
						if (CurrentStripIndex == 80)
						{
							InputLayerSw1_16.updateSwitchStatus((byte)OffSingleColour);
							InputLayerSw17_32.updateSwitchStatus((byte)OffSingleColour);
							InputLayerSw33_48.updateSwitchStatus((byte)OffSingleColour);
							InputLayerSw49_64.updateSwitchStatus((byte)OffSingleColour);
							InputLayerSw65_80.updateSwitchStatus((byte)OffSingleColour);
							InputLayerSw81_96.updateSwitchStatus((byte)OnSingleColour);
							InputLayerSw97_112.updateSwitchStatus((byte)OffSingleColour);
							InputLayerSw113_128.updateSwitchStatus((byte)OffSingleColour);
							OutputLayerSw1_16.updateSwitchStatus((byte)OffSingleColour);
							OutputLayerSw17_32.updateSwitchStatus((byte)OffSingleColour);
							OutputLayerSw33_48.updateSwitchStatus((byte)OffSingleColour);
							Etype_MainSurface.MainSurfaceDm.meterMods = 2;
							VcaLayerSw.updateSwitchStatus((byte)OffSingleColour);
							UpdateLCRColour(false);
						}
						else
						{
							// Strips 81 to 95 light the 81-96 and 97-112 buttons in double colour.
							InputLayerSw1_16.updateSwitchStatus((byte)OffSingleColour);
							InputLayerSw17_32.updateSwitchStatus((byte)OffSingleColour);
							InputLayerSw33_48.updateSwitchStatus((byte)OffSingleColour);
							InputLayerSw49_64.updateSwitchStatus((byte)OffSingleColour);
							InputLayerSw65_80.updateSwitchStatus((byte)OffSingleColour);
							InputLayerSw81_96.updateSwitchStatus((byte)OnDoubleColour);
							InputLayerSw97_112.updateSwitchStatus((byte)OnDoubleColour);
							InputLayerSw113_128.updateSwitchStatus((byte)OffSingleColour);
							OutputLayerSw1_16.updateSwitchStatus((byte)OffSingleColour);
							OutputLayerSw17_32.updateSwitchStatus((byte)OffSingleColour);
							OutputLayerSw33_48.updateSwitchStatus((byte)OffSingleColour);
							Etype_MainSurface.MainSurfaceDm.meterMods = 2;
							VcaLayerSw.updateSwitchStatus((byte)OffSingleColour);
							UpdateLCRColour(false);
						}
					}
					else if ((CurrentStripIndex >= 96) && (CurrentStripIndex <= 111))
					{
						// Strip 96 begins the block where meterMods becomes 3, which also covers
						// the last block up to strip 127.
						if (CurrentStripIndex == 96)
						{
							InputLayerSw1_16.updateSwitchStatus((byte)OffSingleColour);
							InputLayerSw17_32.updateSwitchStatus((byte)OffSingleColour);
							InputLayerSw33_48.updateSwitchStatus((byte)OffSingleColour);
							InputLayerSw49_64.updateSwitchStatus((byte)OffSingleColour);
							InputLayerSw65_80.updateSwitchStatus((byte)OffSingleColour);
							InputLayerSw81_96.updateSwitchStatus((byte)OffSingleColour);
							InputLayerSw97_112.updateSwitchStatus((byte)OnSingleColour);
							InputLayerSw113_128.updateSwitchStatus((byte)OffSingleColour);
							OutputLayerSw1_16.updateSwitchStatus((byte)OffSingleColour);
							OutputLayerSw17_32.updateSwitchStatus((byte)OffSingleColour);
							OutputLayerSw33_48.updateSwitchStatus((byte)OffSingleColour);
							Etype_MainSurface.MainSurfaceDm.meterMods = 3;
							VcaLayerSw.updateSwitchStatus((byte)OffSingleColour);
							UpdateLCRColour(false);
						}
						else
						{
							// Strips 97 to 111 light the 97-112 and 113-128 buttons in double
							// colour. meterMods is written last here, after UpdateLCRColour, but
							// the end result is the same as in the other branches.
							InputLayerSw1_16.updateSwitchStatus((byte)OffSingleColour);
							InputLayerSw17_32.updateSwitchStatus((byte)OffSingleColour);
							InputLayerSw33_48.updateSwitchStatus((byte)OffSingleColour);
							InputLayerSw49_64.updateSwitchStatus((byte)OffSingleColour);
							InputLayerSw65_80.updateSwitchStatus((byte)OffSingleColour);
							InputLayerSw81_96.updateSwitchStatus((byte)OffSingleColour);
							InputLayerSw97_112.updateSwitchStatus((byte)OnDoubleColour);
							InputLayerSw113_128.updateSwitchStatus((byte)OnDoubleColour);
							OutputLayerSw1_16.updateSwitchStatus((byte)OffSingleColour);
							OutputLayerSw17_32.updateSwitchStatus((byte)OffSingleColour);
							OutputLayerSw33_48.updateSwitchStatus((byte)OffSingleColour);
							VcaLayerSw.updateSwitchStatus((byte)OffSingleColour);
							UpdateLCRColour(false);
							Etype_MainSurface.MainSurfaceDm.meterMods = 3;
						}
					}
					else if ((CurrentStripIndex >= 112) && (CurrentStripIndex <= 127))
					{
						// The last block is not split: every strip from 112 to 127 lights only the
						// 113-128 button in single colour, because there is no later button to
						// pair with.
						InputLayerSw1_16.updateSwitchStatus((byte)OffSingleColour);
						InputLayerSw17_32.updateSwitchStatus((byte)OffSingleColour);
						InputLayerSw33_48.updateSwitchStatus((byte)OffSingleColour);
						InputLayerSw49_64.updateSwitchStatus((byte)OffSingleColour);
						InputLayerSw65_80.updateSwitchStatus((byte)OffSingleColour);
						InputLayerSw81_96.updateSwitchStatus((byte)OffSingleColour);
						InputLayerSw97_112.updateSwitchStatus((byte)OffSingleColour);
						InputLayerSw113_128.updateSwitchStatus((byte)OnSingleColour);
						OutputLayerSw1_16.updateSwitchStatus((byte)OffSingleColour);
						OutputLayerSw17_32.updateSwitchStatus((byte)OffSingleColour);
						OutputLayerSw33_48.updateSwitchStatus((byte)OffSingleColour);
						// With a strip index below 0 or above 127, none of the range tests match
						// and no input pattern or meterMods value is written; only the follow
						// check below can still change the output buttons.
						Etype_MainSurface.MainSurfaceDm.meterMods = 3;
						VcaLayerSw.updateSwitchStatus((byte)OffSingleColour);
						UpdateLCRColour(false);
					}

					//If we are in "Follow Mode" then show the status of our Following Bus.
					if (BusFollowMode == FollowModes.FaderFollowOutputs)
					{
						// BusFollowIndex is matched against the exact values 0, 16, 32 and 40. Any
						// other value leaves the output buttons off as the strip pattern set them.
						if (BusFollowIndex == 0)
						{
							//Outputs 1 - 16
							OutputLayerSw1_16.updateSwitchStatus((byte)OnFollowColour);
							// Only the followed bank shows OnFollowColour; the other two output
							// buttons are written off again so that each call leaves at most one
							// of them lit.
							OutputLayerSw17_32.updateSwitchStatus((byte)OffSingleColour);
							OutputLayerSw33_48.updateSwitchStatus((byte)OffSingleColour);
						}
						else if (BusFollowIndex == 16)
						{
							//Outputs 17 - 32
							OutputLayerSw1_16.updateSwitchStatus((byte)OffSingleColour);
							OutputLayerSw17_32.updateSwitchStatus((byte)OnFollowColour);
							OutputLayerSw33_48.updateSwitchStatus((byte)OffSingleColour);
						}
						else if (BusFollowIndex == 32)
						{
							//Outputs 33 - 48
							OutputLayerSw1_16.updateSwitchStatus((byte)OffSingleColour);
							OutputLayerSw17_32.updateSwitchStatus((byte)OffSingleColour);
							OutputLayerSw33_48.updateSwitchStatus((byte)OnFollowColour);
						}
						else if (BusFollowIndex == 40)
						{
							//Outputs 33 - 48
							OutputLayerSw1_16.updateSwitchStatus((byte)OffSingleColour);
							// Index 40 lights the same 33-48 button as index 32, but in
							// OnAltFollowColour, so the two cases can be told apart on the
							// surface.
							OutputLayerSw17_32.updateSwitchStatus((byte)OffSingleColour);
							OutputLayerSw33_48.updateSwitchStatus((byte)OnAltFollowColour);
						}
					}
				}
				else
				{
					// The output strip positions are shifted down by BaseObject.GlobalBusOffset.
					// With an offset of 0, bus outputs 1-16 are indices 3 to 18, outputs 17-32 are
					// 19 to 34, the next range starts at 35, and LCR is 0 to 2. With an offset of
					// 3, the same ranges become 0 to 15, 16 to 31, 32 upward and -3 to -1.
					if ((CurrentOutputStripIndex >= (3 - BaseObject.GlobalBusOffset)) && (CurrentOutputStripIndex <= ((3 - BaseObject.GlobalBusOffset) + 15)))
					{
						//BusOutput 1 - 16
						if (CurrentOutputStripIndex == (3 - BaseObject.GlobalBusOffset))
						{
							// The first index of the range lights the 1-16 output button alone in
							// single colour and sets meterMods to 4, which is shared with the
							// 17-32 range and the LCR range.
							InputLayerSw1_16.updateSwitchStatus((byte)OffSingleColour);
							InputLayerSw17_32.updateSwitchStatus((byte)OffSingleColour);
							InputLayerSw33_48.updateSwitchStatus((byte)OffSingleColour);
							InputLayerSw49_64.updateSwitchStatus((byte)OffSingleColour);
							InputLayerSw65_80.updateSwitchStatus((byte)OffSingleColour);
							InputLayerSw81_96.updateSwitchStatus((byte)OffSingleColour);
							InputLayerSw97_112.updateSwitchStatus((byte)OffSingleColour);
							InputLayerSw113_128.updateSwitchStatus((byte)OffSingleColour);
							OutputLayerSw1_16.updateSwitchStatus((byte)OnSingleColour);
							OutputLayerSw17_32.updateSwitchStatus((byte)OffSingleColour);
							OutputLayerSw33_48.updateSwitchStatus((byte)OffSingleColour);
							Etype_MainSurface.MainSurfaceDm.meterMods = 4;
							VcaLayerSw.updateSwitchStatus((byte)OffSingleColour);
							UpdateLCRColour(false);
						}
						else
						{
							// Any later index in this range lights the 1-16 and 17-32 output
							// buttons together in double colour, as the input blocks do. For
							// example, with an offset of 0, index 10 takes this path.
							InputLayerSw1_16.updateSwitchStatus((byte)OffSingleColour);
							InputLayerSw17_32.updateSwitchStatus((byte)OffSingleColour);
							InputLayerSw33_48.updateSwitchStatus((byte)OffSingleColour);
							InputLayerSw49_64.updateSwitchStatus((byte)OffSingleColour);
							InputLayerSw65_80.updateSwitchStatus((byte)OffSingleColour);
							InputLayerSw81_96.updateSwitchStatus((byte)OffSingleColour);
							InputLayerSw97_112.updateSwitchStatus((byte)OffSingleColour);
							InputLayerSw113_128.updateSwitchStatus((byte)OffSingleColour);
							OutputLayerSw1_16.updateSwitchStatus((byte)OnDoubleColour);
							OutputLayerSw17_32.updateSwitchStatus((byte)OnDoubleColour);
							OutputLayerSw33_48.updateSwitchStatus((byte)OffSingleColour);
							VcaLayerSw.updateSwitchStatus((byte)OffSingleColour);
							Etype_MainSurface.MainSurfaceDm.meterMods = 4;
							UpdateLCRColour(false);
						}
					}
					else if ((CurrentOutputStripIndex >= (35 - BaseObject.GlobalBusOffset)) && (CurrentOutputStripIndex <= 58 + BaseObject.NumberOfExtraSlots - BaseObject.GlobalBusOffset))
					{
						// The range start lights the 33-48 output button alone in single colour,
						// and meterMods becomes 5, a value used only for this range.
						if (CurrentOutputStripIndex == (35 - BaseObject.GlobalBusOffset))
						{
							InputLayerSw1_16.updateSwitchStatus((byte)OffSingleColour);
							InputLayerSw17_32.updateSwitchStatus((byte)OffSingleColour);
							InputLayerSw33_48.updateSwitchStatus((byte)OffSingleColour);
							InputLayerSw49_64.updateSwitchStatus((byte)OffSingleColour);
							InputLayerSw65_80.updateSwitchStatus((byte)OffSingleColour);
							InputLayerSw81_96.updateSwitchStatus((byte)OffSingleColour);
							InputLayerSw97_112.updateSwitchStatus((byte)OffSingleColour);
							InputLayerSw113_128.updateSwitchStatus((byte)OffSingleColour);
							OutputLayerSw1_16.updateSwitchStatus((byte)OffSingleColour);
							OutputLayerSw17_32.updateSwitchStatus((byte)OffSingleColour);
							OutputLayerSw33_48.updateSwitchStatus((byte)OnSingleColour);
							Etype_MainSurface.MainSurfaceDm.meterMods = 5;
							VcaLayerSw.updateSwitchStatus((byte)OffSingleColour);
							UpdateLCRColour(false);
						}
						else
						{
							// Later indices in this range light only the 33-48 button in double
							// colour, because there is no later output button to pair with. The
							// calls are in a different order here, but all twelve buttons are
							// still written.
							OutputLayerSw17_32.updateSwitchStatus((byte)OffSingleColour);
							OutputLayerSw33_48.updateSwitchStatus((byte)OnDoubleColour);
							InputLayerSw1_16.updateSwitchStatus((byte)OffSingleColour);
							InputLayerSw17_32.updateSwitchStatus((byte)OffSingleColour);
							InputLayerSw33_48.updateSwitchStatus((byte)OffSingleColour);
							InputLayerSw49_64.updateSwitchStatus((byte)OffSingleColour);
							InputLayerSw65_80.updateSwitchStatus((byte)OffSingleColour);
							InputLayerSw81_96.updateSwitchStatus((byte)OffSingleColour);
							InputLayerSw97_112.updateSwitchStatus((byte)OffSingleColour);
							InputLayerSw113_128.updateSwitchStatus((byte)OffSingleColour);
							OutputLayerSw1_16.updateSwitchStatus((byte)OffSingleColour);
							VcaLayerSw.updateSwitchStatus((byte)OffSingleColour);
							Etype_MainSurface.MainSurfaceDm.meterMods = 5;
							UpdateLCRColour(false);
						}
					}
					else if ((CurrentOutputStripIndex >= (19 - BaseObject.GlobalBusOffset)) && (CurrentOutputStripIndex <= (19 - BaseObject.GlobalBusOffset) + 15))
					{
						// The start of the 17-32 range lights that button alone; meterMods stays
						// at 4, the same value as for outputs 1-16.
						if (CurrentOutputStripIndex == 19 - BaseObject.GlobalBusOffset)
						{
							//BusOutput 17 - 32
							InputLayerSw1_16.updateSwitchStatus((byte)OffSingleColour);
							InputLayerSw17_32.updateSwitchStatus((byte)OffSingleColour);
							InputLayerSw33_48.updateSwitchStatus((byte)OffSingleColour);
							InputLayerSw49_64.updateSwitchStatus((byte)OffSingleColour);
							InputLayerSw65_80.updateSwitchStatus((byte)OffSingleColour);
							InputLayerSw81_96.updateSwitchStatus((byte)OffSingleColour);
							InputLayerSw97_112.updateSwitchStatus((byte)OffSingleColour);
							InputLayerSw113_128.updateSwitchStatus((byte)OffSingleColour);
							OutputLayerSw1_16.updateSwitchStatus((byte)OffSingleColour);
							OutputLayerSw17_32.updateSwitchStatus((byte)OnSingleColour);
							OutputLayerSw33_48.updateSwitchStatus((byte)OffSingleColour);
							VcaLayerSw.updateSwitchStatus((byte)OffSingleColour);
							Etype_MainSurface.MainSurfaceDm.meterMods = 4;
							UpdateLCRColour(false);
						}
						else
						{
							// Indices 20 to 34 (with an offset of 0) light the 17-32 and 33-48
							// output buttons together in double colour.
							InputLayerSw1_16.updateSwitchStatus((byte)OffSingleColour);
							InputLayerSw17_32.updateSwitchStatus((byte)OffSingleColour);
							InputLayerSw33_48.updateSwitchStatus((byte)OffSingleColour);
							InputLayerSw49_64.updateSwitchStatus((byte)OffSingleColour);
							InputLayerSw65_80.updateSwitchStatus((byte)OffSingleColour);
							InputLayerSw81_96.updateSwitchStatus((byte)OffSingleColour);
							InputLayerSw97_112.updateSwitchStatus((byte)OffSingleColour);
							InputLayerSw113_128.updateSwitchStatus((byte)OffSingleColour);
							OutputLayerSw1_16.updateSwitchStatus((byte)OffSingleColour);
							OutputLayerSw17_32.updateSwitchStatus((byte)OnDoubleColour);
							OutputLayerSw33_48.updateSwitchStatus((byte)OnDoubleColour);
							VcaLayerSw.updateSwitchStatus((byte)OffSingleColour);
							Etype_MainSurface.MainSurfaceDm.meterMods = 4;
							UpdateLCRColour(false);
						}
					}
					else if ((CurrentOutputStripIndex >= (0 - BaseObject.GlobalBusOffset)) && (CurrentOutputStripIndex <= (2 - BaseObject.GlobalBusOffset)))
					{
						//LCR
						InputLayerSw1_16.updateSwitchStatus((byte)OffSingleColour);
						// The LCR range is 0 to 2 minus GlobalBusOffset, so the offset is
						// subtracted here, as in the bus ranges. Because this test comes
						// after the bus ranges, any index that also falls in a bus range takes the
						// bus pattern. The LCR range shows the 1-16 button in double colour.
						InputLayerSw17_32.updateSwitchStatus((byte)OffSingleColour);
						InputLayerSw33_48.updateSwitchStatus((byte)OffSingleColour);
						InputLayerSw49_64.updateSwitchStatus((byte)OffSingleColour);
						InputLayerSw65_80.updateSwitchStatus((byte)OffSingleColour);
						InputLayerSw81_96.updateSwitchStatus((byte)OffSingleColour);
						InputLayerSw97_112.updateSwitchStatus((byte)OffSingleColour);
						InputLayerSw113_128.updateSwitchStatus((byte)OffSingleColour);
						// The LCR pattern lights the 1-16 output button in double colour and turns
						// every input button off.
						OutputLayerSw1_16.updateSwitchStatus((byte)OnDoubleColour);
						OutputLayerSw17_32.updateSwitchStatus((byte)OffSingleColour);
						OutputLayerSw33_48.updateSwitchStatus((byte)OffSingleColour);
						VcaLayerSw.updateSwitchStatus((byte)OffSingleColour);
						Etype_MainSurface.MainSurfaceDm.meterMods = 4;
						// This is the only call in the method that passes true to UpdateLCRColour.
						// Every other pattern that calls it passes false, so LCR colouring is on
						// only while the output index is in this range.
						UpdateLCRColour(true);
					}
					else
					{
						//VCA
						InputLayerSw1_16.updateSwitchStatus((byte)OffSingleColour);
						// Any output index not matched above falls through to here. This includes
						// indices past the end of the extended range and indices below the LCR
						// range, and all of them light the VCA button and set meterMods to 6.
						InputLayerSw17_32.updateSwitchStatus((byte)OffSingleColour);
						InputLayerSw33_48.updateSwitchStatus((byte)OffSingleColour);
						InputLayerSw49_64.updateSwitchStatus((byte)OffSingleColour);
						InputLayerSw65_80.updateSwitchStatus((byte)OffSingleColour);
						InputLayerSw81_96.updateSwitchStatus((byte)OffSingleColour);
						InputLayerSw97_112.updateSwitchStatus((byte)OffSingleColour);
						InputLayerSw113_128.updateSwitchStatus((byte)OffSingleColour);
						OutputLayerSw1_16.updateSwitchStatus((byte)OffSingleColour);
						OutputLayerSw17_32.updateSwitchStatus((byte)OffSingleColour);
						OutputLayerSw33_48.updateSwitchStatus((byte)OffSingleColour);
						VcaLayerSw.updateSwitchStatus((byte)OnSingleColour);
						// meterMods 6 is shared with the VCA-active branch below, so both routes
						// onto the VCA button give the same meter mode.
						Etype_MainSurface.MainSurfaceDm.meterMods = 6;
						UpdateLCRColour(false);
					}

				}
			}
			else
			{
				// When the VCA layer flag is set, every input and output button is turned off
				// whatever the strip indices hold.
				InputLayerSw1_16.updateSwitchStatus((byte)OffSingleColour);
				InputLayerSw17_32.updateSwitchStatus((byte)OffSingleColour);
				InputLayerSw33_48.updateSwitchStatus((byte)OffSingleColour);
				InputLayerSw49_64.updateSwitchStatus((byte)OffSingleColour);
				InputLayerSw65_80.updateSwitchStatus((byte)OffSingleColour);
				InputLayerSw81_96.updateSwitchStatus((byte)OffSingleColour);
				InputLayerSw97_112.updateSwitchStatus((byte)OffSingleColour);
				InputLayerSw113_128.updateSwitchStatus((byte)OffSingleColour);
				OutputLayerSw1_16.updateSwitchStatus((byte)OffSingleColour);
				OutputLayerSw17_32.updateSwitchStatus((byte)OffSingleColour);
				OutputLayerSw33_48.updateSwitchStatus((byte)OffSingleColour);
				// This branch does not call UpdateLCRColour, so the LCR colour keeps the value
				// from the last call that did.
				VcaLayerSw.updateSwitchStatus((byte)OnSingleColour);
				// Like the output fallback, this sets meterMods to 6. It is written last here,
				// after all the buttons have been updated.
				Etype_MainSurface.MainSurfaceDm.meterMods = 6;
			}
		}
	}
}
