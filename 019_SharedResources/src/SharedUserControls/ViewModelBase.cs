using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;

namespace SharedUserControls
{
    /// <summary>
    /// Base class for the ViewModel classes in the MVVM design pattern.
    /// Provides support for property dataBinding change notification
    /// </summary>
    public abstract class ViewModelBase : DependencyObject, INotifyPropertyChanged
    {
        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        protected ViewModelBase()
        {
            // throw an exception when an invalid property name is bound to...
            ThrowOnInvalidPropertyName = true;
        }

        #endregion

        #region INotifyPropertyChanged Event

        /// <summary>
        /// Property change notification event
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region ThrowOnInvalidPropertyName

        /// <summary>
        /// Flag for throwing an exception when property name is not valid
        /// </summary>
        protected bool ThrowOnInvalidPropertyName { get; private set; }

        #endregion

        #region VerifyPropertyName

        /// <summary>
        /// Warns the developer if this object does not have a public property
        /// with the specified name. This method does not exist in a Release build.
        /// </summary>
        [Conditional("DEBUG")]
        [DebuggerStepThrough]
        public void VerifyPropertyName(string propertyName)
        {
            // verify that the property name matches a property that is an instance property of this object.

            Debug.Assert(!string.IsNullOrEmpty(propertyName), "propertyName is null or empty.");

            // TypeDescriptor sees the public properties of this instance, so a name raised for a
            // private or misspelled property lands here.
            if (TypeDescriptor.GetProperties(this)[propertyName] == null)
            {
                string msg = "Invalid property name: " + propertyName;

                // The constructor always sets this flag true and its setter is private, so from
                // this class only the throw branch is reached.
                if (ThrowOnInvalidPropertyName)
                {
                    throw new Exception(msg);
                }
                else
                {
                    Debug.Fail(msg);
                }
            }
        }

        #endregion

        #region IsStringMissing

        /// <summary>
        /// Checks for a missing string value.
        /// </summary>
        /// <param name="value">The string value to check.</param>
        /// <returns>
        /// true if the string is invalid, bad formed or incomlete in some way.
        /// </returns>
        protected static bool IsStringMissing(string value)
        {
            // Whitespace-only strings count as missing too, so "   " returns true just like null
            // or "".
            return string.IsNullOrEmpty(value) || value.Trim() == string.Empty;
        }

        #endregion

        #region OnPropertyChanged

        /// <summary>
        /// Raises the PropertyChanged event if needed.
        /// </summary>
        /// <param name="changedPropertyName">The name of the property that changed.</param>
        protected virtual void OnPropertyChanged(string changedPropertyName)
        {
            // Asserts and the name check run only in DEBUG builds; a Release build raises the
            // event with whatever name is passed.
            Debug.Assert(!string.IsNullOrEmpty(changedPropertyName), "propertyName is null or empty.");

            // verify that the property name matches a real, public, instance property, on this object.
            VerifyPropertyName(changedPropertyName);

            // Copy the handler to a local first so a subscriber removed on another thread between
            // the null test and the call cannot leave a null delegate to invoke.
            var changedPropHandler = PropertyChanged;

            if (null != changedPropHandler)
            {
                // create the arguments for the property changed event
                changedPropHandler(this, new PropertyChangedEventArgs(changedPropertyName));
            }
        }

        #endregion
    }
}
