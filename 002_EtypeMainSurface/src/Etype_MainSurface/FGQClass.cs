/*
 * Bindable model for a four-band filter set. Each band, numbered 0 to 3, has a frequency, a gain,
 * a Q and a boolean filter flag, and the whole set has one selected flag. Every property setter
 * stores its value and raises PropertyChanged with its own name. The constructor and the public
 * fields write the backing storage directly, so they raise no notification.
 */
using System.ComponentModel;

namespace Etype_MainSurface
{
    public class FGQClass : INotifyPropertyChanged
    {
        /// <summary>
        /// The backing fields are public; writing them directly bypasses NotifyUpdate, so bound
        /// views are not refreshed.
        /// </summary>
        public bool filtval0, filtval1, filtval2, filtval3;
        public double freqval0, freqval1, freqval2, freqval3;
        public double gainval0, gainval1, gainval2, gainval3;
        public double qval0, qval1, qval2, qval3;
        /// <summary>
        /// The constructor does not set this, so it starts as false until SelectedValue is
        /// assigned.
        /// </summary>
        public bool selected;

        /// <summary>
        /// The arguments come grouped per band in the order frequency, gain, Q, filter flag, which
        /// is not the order the fields are declared in.
        /// </summary>
        public FGQClass(double fval0, double gval0, double qval0, bool filter0,
                        double fval1, double gval1, double qval1, bool filter1,
                        double fval2, double gval2, double qval2, bool filter2,
                        double fval3, double gval3, double qval3, bool filter3)
                        
        {
            freqval0        = fval0;
            gainval0        = gval0;
            // The Q parameters share their names with the fields, so this. is needed; without it
            // the parameter would be assigned to itself.
            this.qval0      = qval0;
            filtval0        = filter0;
            freqval1        = fval1;
            gainval1        = gval1;
            this.qval1      = qval1;
            filtval1        = filter1;
            freqval2        = fval2;
            gainval2        = gval2;
            this.qval2      = qval2;
            filtval2        = filter2;
            freqval3        = fval3;
            gainval3        = gval3;
            this.qval3      = qval3;
            filtval3        = filter3;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Each filter flag, frequency, gain and Q property follows the same pattern: store the
        /// value, then notify using a literal string that must match the property name.
        /// </summary>
        public bool FilterValue0
        {
            get { return filtval0; }
            set
            {
                filtval0 = value;
                NotifyUpdate("FilterValue0");
            }
        }
        public bool FilterValue1
        {
            get { return filtval1; }
            set
            {
                filtval1 = value;
                NotifyUpdate("FilterValue1");
            }
        }
        public bool FilterValue2
        {
            get { return filtval2; }
            set
            {
                filtval2 = value;
                NotifyUpdate("FilterValue2");
            }
        }
        public bool FilterValue3
        {
            get { return filtval3; }
            set
            {
                filtval3 = value;
                NotifyUpdate("FilterValue3");
            }
        }
        /// <summary>
        /// The frequencies are raw doubles; no range or unit is enforced here.
        /// </summary>
        public double FrequencyValue0
        {
            get { return freqval0; }
            set
            {
                freqval0 = value;
                NotifyUpdate("FrequencyValue0");
            }
        }
        public double FrequencyValue1
        {
            get { return freqval1; }
            set
            {
                freqval1 = value;
                NotifyUpdate("FrequencyValue1");
            }
        }
        public double FrequencyValue2
        {
            get { return freqval2; }
            set
            {
                freqval2 = value;
                NotifyUpdate("FrequencyValue2");
            }
        }
        public double FrequencyValue3
        {
            get { return freqval3; }
            set
            {
                freqval3 = value;
                NotifyUpdate("FrequencyValue3");
            }
        }
        /// <summary>
        /// Gain setters accept any double, including negative values, without clamping.
        /// </summary>
        public double GainValue0
        {
            get { return gainval0; }
            set
            {
                gainval0 = value;
                NotifyUpdate("GainValue0");
            }
        }
        public double GainValue1
        {
            get { return gainval1; }
            set
            {
                gainval1 = value;
                NotifyUpdate("GainValue1");
            }
        }
        public double GainValue2
        {
            get { return gainval2; }
            set
            {
                gainval2 = value;
                NotifyUpdate("GainValue2");
            }
        }
        public double GainValue3
        {
            get { return gainval3; }
            set
            {
                gainval3 = value;
                NotifyUpdate("GainValue3");
            }
        }
        /// <summary>
        /// Q setters accept any double, including zero or negative values, without validation.
        /// </summary>
        public double QValue0
        {
            get { return qval0; }
            set
            {
                qval0 = value;
                NotifyUpdate("QValue0");
            }
        }
        public double QValue1
        {
            get { return qval1; }
            set
            {
                qval1 = value;
                NotifyUpdate("QValue1");

            }
        }
        public double QValue2
        {
            get { return qval2; }
            set
            {
                qval2 = value;
                NotifyUpdate("QValue2");
            }
        }
        public double QValue3
        {
            get { return qval3; }
            set
            {
                qval3 = value;
                NotifyUpdate("QValue3");
            }
        }
        /// <summary>
        /// This flag is separate from the four bands and is notified under the name
        /// "SelectedValue".
        /// </summary>
        public bool SelectedValue
        {
            get { return selected; }
            set
            {
                selected = value;
                NotifyUpdate("SelectedValue");
            }
        }
        /// <summary>
        /// With no subscribers the event is null and nothing is raised. A property renamed without
        /// updating its string leaves its bindings stale.
        /// </summary>
        private void NotifyUpdate(string fieldName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(fieldName));
            }
        }
    }
}
