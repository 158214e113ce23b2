/*
 * Holds a creation time, a full name and a name for data binding. Setting CreationTime or FullName
 * raises PropertyChanged with that property's name; changing Name raises nothing.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Threading;
using Galritra;

namespace Etype_CentreSurface
{
    public class FileDirectoryInfo : System.ComponentModel.INotifyPropertyChanged
    {
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        System.DateTime _creationTime;
        public System.DateTime CreationTime
        {
            get { return _creationTime; }
            set { _creationTime = value; this.FirePropertyChangedEvent("CreationTime"); }
        }

        string _fullName;
        public string FullName
        {
            get { return _fullName; }
            set { _fullName = value; this.FirePropertyChangedEvent("FullName"); }
        }

        /// <summary>
        /// This is an auto-property with no notification, so a bound view does not refresh when
        /// only Name changes.
        /// </summary>
        public string Name { get; set; }

        private void FirePropertyChangedEvent(string propertyName)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }
}
