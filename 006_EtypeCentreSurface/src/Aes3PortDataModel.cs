 using System;

using System.ComponentModel;

namespace Etype_CentreSurface
{
    /// <summary>
    /// View model for the four AES ports. Each port's settings sit in an AESPortData instance,
    /// which the setters swap by reference.
    /// </summary>
    public class Aes3PortDataModel : INotifyPropertyChanged
    {
        
        /// <summary>
        /// Zero-based: AUTO is 0 and PORT1 is 1.
        /// </summary>
        public enum AESClockSource
        {
            AUTO=0,
            PORT1,
            PORT2,
            PORT3,
            PORT4,
            INTERNAL,
            WORDCLOCK,
        }
        /// <summary>
        /// Zero-based, like AESClockSource: HS44K1 is 0 and HS48K is 1.
        /// </summary>
        public enum AESSampleRate
        {
            HS44K1 = 0,
            HS48K,
            HS88K2,
            HS96K,
        }

        public enum AESConfigChangeType
        {
            SampleRate,
            ClockSource,
            
        }





        #region INotifyPropertyChanged Members

        /// <summary>
        /// Keeps subscribed handlers out of any serialization of the model.
        /// </summary>
        [field: NonSerialized()]
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Properties

        /// <summary>
        /// This to get and set the Port First values.
        /// </summary>
        private AESPortData _firstPortData = new AESPortData { PortNo = 1 };
        /// <summary>
        /// This to get and set the Port First values. <br />
        /// Call OnPropertyChanged whenever the property is updated.
        /// </summary>
        public AESPortData FirstPortData
        {
            get
            {
                return _firstPortData;
            }
            set
            {
                // Reference comparison: AESPortData does not override equality. Assigning a new
                // instance with the same contents still raises PropertyChanged, and assigning the
                // instance already held raises nothing.
                if (value != _firstPortData)
                {
                    _firstPortData = value;
                    OnPropertyChanged("FirstPortData");
                }
            }
        }

        /// <summary>
        /// This to get and set the Port Second values.
        /// </summary>
        private AESPortData _secondPortData = new AESPortData { PortNo = 2, SampleRate = AESSampleRate.HS48K, ClockSource = AESClockSource.PORT1 };
        /// <summary>
        /// This to get and set the Port Second values. <br />
        /// Call OnPropertyChanged whenever the property is updated.
        /// </summary>
        public AESPortData SecondPortData
        {
            get { return _secondPortData; }
            set
            {
                if (value != _secondPortData)
                {
                    _secondPortData = value;
                    OnPropertyChanged("SecondPortData");
                }
            }
        }

        /// <summary>
        /// This to get and set the Port Third values.
        /// </summary>
        private AESPortData _thirdPortData = new AESPortData { PortNo = 3, SampleRate = AESSampleRate.HS48K, ClockSource = AESClockSource.PORT1 };
        /// <summary>
        /// This to get and set the Port Third values. <br />
        /// Call OnPropertyChanged whenever the property is updated.
        /// </summary>
        public AESPortData ThirdPortData
        {
            get { return _thirdPortData; }
            set
            {
                if (value != _thirdPortData)
                {
                    _thirdPortData = value;
                    OnPropertyChanged("ThirdPortData");
                }
            }
        }

        /// <summary>
        /// This to get and set the Port Fourth values.
        /// </summary>
        private AESPortData _fourthPortData = new AESPortData { PortNo = 4, SampleRate = AESSampleRate.HS48K, ClockSource = AESClockSource.PORT1 };
        /// <summary>
        /// This to get and set the Port Fourth values. <br />
        /// Call OnPropertyChanged whenever the property is updated.
        /// </summary>
        public AESPortData FourthPortData
        {
            get { return _fourthPortData; }
            set
            {
                if (value != _fourthPortData)
                {
                    _fourthPortData = value;
                    OnPropertyChanged("FourthPortData");
                }
            }
        }

        #endregion                               

        /// <summary>
        /// portNo outside 1–4 is ignored. dataValue is cast with no range check, so a byte beyond
        /// the enum's members is stored as an unnamed value.
        /// </summary>
        public void UpdatePortValue(AESConfigChangeType configType, int portNo, byte dataValue)
        {
            AESPortData portdata;
            if(configType == AESConfigChangeType.SampleRate)
            {

                switch(portNo)
                {
                    case 1:
                        //update the value of first port value otherwise notification wont be fired
                        portdata = new AESPortData { PortNo = _firstPortData.PortNo, ClockSource = _firstPortData.ClockSource };
                        portdata.SampleRate = (AESSampleRate)dataValue;
                        FirstPortData = portdata;
                        break;
                    case 2:
                        //update the value of second port value otherwise notification wont be fired
                        portdata = new AESPortData { PortNo = _secondPortData.PortNo, ClockSource = _secondPortData.ClockSource };
                        portdata.SampleRate = (AESSampleRate)dataValue;
                        SecondPortData = portdata;
                        break;
                    case 3:
                        //update the value of third port value otherwise notification wont be fired
                        portdata = new AESPortData { PortNo = _thirdPortData.PortNo, ClockSource = _thirdPortData.ClockSource };
                        portdata.SampleRate = (AESSampleRate)dataValue;
                        ThirdPortData = portdata;
                        break;
                    case 4:
                        //update the value of fourth port value otherwise notification wont be fired
                        portdata = new AESPortData { PortNo = _fourthPortData.PortNo, ClockSource = _fourthPortData.ClockSource };
                        portdata.SampleRate = (AESSampleRate)dataValue;
                        FourthPortData = portdata;
                        break;
                    default:
                        break;

                }                                                      
            }
            else if(configType == AESConfigChangeType.ClockSource)
            {

                switch(portNo)
                {

                    case 1:
                        portdata = _firstPortData;
                        portdata.ClockSource = (AESClockSource)dataValue;
                        FirstPortData = portdata;
                        break;
                    case 2:
                        portdata = _secondPortData;
                        portdata.ClockSource = (AESClockSource)dataValue;
                        SecondPortData = portdata;
                        break;
                    case 3:
                        portdata = _thirdPortData;
                        portdata.ClockSource = (AESClockSource)dataValue;
                        ThirdPortData = portdata;
                        break;
                    case 4:
                        portdata = _fourthPortData;
                        portdata.ClockSource = (AESClockSource)dataValue;
                        FourthPortData = portdata;
                        break;
                    default:
                        break;
                }
            }         
        }

        #region Methods

        /// <summary>
        /// Raises the PropertyChanged event. <br />
        /// Updates MVVM bindings whenever called.
        /// </summary>
        /// <param name="info">Name of the property attached.</param>
        private void OnPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        #endregion

        /// <summary>
        /// A plain mutable holder with no equality override. PortNo is 1–4, as the four port
        /// fields above set it.
        /// </summary>
        public class AESPortData
        {
            public int PortNo { get; set; }
            public AESSampleRate SampleRate { get; set; }
            public AESClockSource ClockSource { get; set; }
        }
    }
}
