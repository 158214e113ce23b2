/*
 * View model for one cue: its number, name, status, bit mask, attached events and channel filter
 * selections. Assigning Mask or CueNum, or setting IsChanged, also sets the static
 * CueList.IsChanged, so any edit marks the whole list dirty. The two loader methods read the cue's
 * XML element into EventList and FilterChannelSelList. Each leaves its list null, rather than
 * empty, when nothing was read. ColourList is stored through a dependency property and, per the
 * class summary, lists the colours for the mask bits.
 */
using Galritra.Objects;
using LorroFen;
using LorroFen.DataAccess;
using LorroFen.Model;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using SharedResources;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Xml.Linq;

namespace Etype_AutoSurface
{
	/// <summary>
	/// CueItem class for Cues,
	/// also define DependencyProperty ColourList that reflects the Mask property.
	/// ColourList is defined to list the colours associated with the bits in the Mask.
	/// </summary>
	public class CueItem : SharedUserControls.ViewModelBase, ListDragDrop.IDragDropListItem
	{
		// DependencyProperty
		public static readonly DependencyProperty ColourListProperty =
			DependencyProperty.Register(
			 "ColourList",
			 typeof(List<Color>),
			 typeof(CueEventSettingsPanel),
			 new PropertyMetadata(null));

		private ulong _Mask;

		private float _CueNum;

		private string _CueName;

		private bool _IsSelected;

		private bool _IsChanged;

		/// <summary>
		/// constructor
		/// </summary>
		/// <param name="cuenum"></param>
		/// <param name="cuename"></param>
		/// <param name="status"></param>
		/// <param name="mask"></param>
		public CueItem(float cuenum, string cuename, StaticCueData.CueStatus status, ulong mask = 0)
		{
			CueNum = cuenum;
			// Records the starting number; later changes to CueNum do not touch it.
			OriginalCueNum = cuenum;
			CueName = cuename;
			Status = status;
			Mask = mask;
			// This clears the item's own flag, but the IsChanged setter still sets
			// CueList.IsChanged to true. So creating a CueItem leaves the list flagged as changed,
			// as the Mask and CueNum setters above already did.
			IsChanged = false;
			IsChecked = false;
			IsSelected = false;
			Valid = true; //  validity flag for debugging
		}

		public ulong Mask
		{
			get
			{
				return _Mask;
			}

			// Every assignment, even of the same value, marks the item and the list as changed.
			// Unlike CueNum, this setter raises no change notification.
			set
			{
                _Mask = value;
                CueList.IsChanged = true;
                IsChanged = true;
            }
		}

		public float CueNum
		{
			get
			{
				return _CueNum;
			}

			// Like Mask, this marks the item and the list as changed on every assignment, and it
			// also notifies bindings.
			set
			{
                _CueNum = value;
                CueList.IsChanged = true;
                IsChanged = true;
				OnPropertyChanged("CueNum");
			}
		}

		public float OriginalCueNum { get; set; }

		public int SeqNum { get; set; }

		public string CueName
		{
			get
			{
				return _CueName;
			}

			// Renaming raises a notification but does not mark the cue as changed.
			set
			{
				_CueName = value;
				OnPropertyChanged("CueName");
			}
		}

		public List<Color> ColourList
		{
			get
			{
				return (List<Color>)this.GetValue(CueItem.ColourListProperty);
			}

			set
			{
				this.SetValue(CueItem.ColourListProperty, value);
			}
		}

		public StaticCueData.CueStatus Status { get; set; }

		/// <summary>
		/// use for events thatneed to be sent do GALRITRA to be associated with the cue sound effects etc.
		/// </summary>
		public List<CueEventItem> EventList { get; set; }

		/// <summary>
		/// use to associate which channel selections are used in this cue - specified by the user
		/// </summary>
		public List<CueFilterSelection> FilterChannelSelList { get; set; }

		/// <summary>
		/// check box  - does not influence operation
		/// </summary>
		public bool IsChecked { get; set; }

		public bool IsSelected
		{
			get
			{
				return _IsSelected;
			}

			// Selection raises a notification but does not mark the cue as changed.
			set
			{
				_IsSelected = value;
				OnPropertyChanged("IsSelected");
			}
		}

		public bool IsChanged
		{
			get
			{
				return _IsChanged;
			}

			// Any assignment, including false, sets CueList.IsChanged to true; this setter never
			// clears the list flag.
			set
			{
				_IsChanged = value;
                CueList.IsChanged = true;
            }
		}

		public bool Valid { get; set; }

		public int OriginalSeqNum { get; set; }

        /// <summary>
        /// Load list of CueEvents from the XML elements stored in the file eclipsecuesetting
        /// </summary>
        public void LoadCueEventListfromXML(XElement xmlEls)
        {
            // Reset first, so a cue with no events, or one whose first event fails to parse, ends
            // with a null list.
            EventList = null;
            try
            {
                var events = xmlEls.Elements("CueEvent");
                if (events != null && events.Count() > 0)
                {
                    EventList = new List<CueEventItem>();
                    foreach (var xElement in events)
                    {
                        CueEventItem cueEvent = new CueEventItem();

                        XAttribute cueEvAttrib;
                        if ((cueEvAttrib = xElement.Attribute("Code")) != null)
                            cueEvent.Code = Convert.ToUInt32(cueEvAttrib.Value.ToString(CultureInfo.InvariantCulture.NumberFormat), 16);
                        if ((cueEvAttrib = xElement.Attribute("Channel")) != null)
                            cueEvent.ChannelNo = Convert.ToInt32(cueEvAttrib.Value.ToString(CultureInfo.InvariantCulture.NumberFormat));
                        if ((cueEvAttrib = xElement.Attribute("Param1")) != null)
                            cueEvent.Parameter1 = Convert.ToUInt32(cueEvAttrib.Value.ToString(CultureInfo.InvariantCulture.NumberFormat));
                        if ((cueEvAttrib = xElement.Attribute("Param2")) != null)
                            cueEvent.Parameter2 = Convert.ToUInt32(cueEvAttrib.Value.ToString(CultureInfo.InvariantCulture.NumberFormat));

                        EventList.Add(cueEvent);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Write(
                     String.Format(
                     "Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.",
                     MethodBase.GetCurrentMethod().Name,
                     ExceptionHelper.GetExceptionLine(ex),
                     ex.ToString())
                     );
            }
            finally
            {
                // An empty list is turned back into null, so callers only need to test for null.
                if (EventList != null)
                    if (EventList.Count < 1)
                        EventList = null;
            }
        }

        /// <summary>
        /// Load list of FilterSelections from the XML elements stored in the file eclipsecuesetting
        /// </summary>
        public void LoadFilterChannelSelectionfromXML(XElement xmlEls)
        {
            FilterChannelSelList = null;
            try
            {
                XElement filterSelections = xmlEls.Element("FilterSelection");
                if (filterSelections != null)
                {
                    var sels = filterSelections.Elements("Filter");
                    if (sels != null && sels.Count() > 0)
                    {
                        FilterChannelSelList = new List<CueFilterSelection>(BaseObject.MaxInputChannels);
                        foreach (var xElement in sels)
                        {
                            CueFilterSelection cueFilterSels = new CueFilterSelection(-1);
                            XAttribute cueEvAttrib;
                            if ((cueEvAttrib = xElement.Attribute("Type")) != null)
                            {
                                // Type is hexadecimal; the selection itself is parsed from the
                                // element's text.
                                cueFilterSels.Type = Convert.ToUInt32(cueEvAttrib.Value.ToString(CultureInfo.InvariantCulture.NumberFormat), 16);
                                cueFilterSels.Selection = CueRepository.FilterSelectionFromString(xElement.Value);
                            }

                            FilterChannelSelList.Add(cueFilterSels);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Write(
                     String.Format(
                     "Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.",
                     MethodBase.GetCurrentMethod().Name,
                     ExceptionHelper.GetExceptionLine(ex),
                     ex.ToString())
                     );
            }
            finally
            {
                // As with events, an empty result becomes null.
                if (FilterChannelSelList != null)
                    if (FilterChannelSelList.Count < 1)
                        FilterChannelSelList = null;
            }
        }
    }
}
