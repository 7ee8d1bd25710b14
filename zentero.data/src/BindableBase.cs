/*
 * Base for data objects that raise PropertyChanged when a value changes. It also keeps a flag that
 * callers can poll and clear through hasPropertyChanged.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using Xamarin.Essentials;

namespace zentero.data
{
    [DataContract]
    public abstract class BindableBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private bool PropertyHasChanged  { get; set; }

        /// <summary>
        /// Returns whether any change was raised since the last reset; passing false reads the flag
        /// without clearing it.
        /// </summary>
        public bool hasPropertyChanged(bool reset = true) {
            bool result = PropertyHasChanged;
            if (reset)
            {
                PropertyHasChanged = false;
            }
            return result;
        }

        protected bool SetProperty<T>(
                    ref T storage,
                    T value,
                    string propertyName = null,
                    Action onChanged = null)
        {

            // Values that are equal by object.Equals return false and raise nothing.
            if (object.Equals(storage, value))
                return false;
            storage = value;
            onChanged?.Invoke();
            this.OnPropertyChanged(propertyName);
            return true;
        }

        public void OnPropertyChanged(string propertyName = null)
        {
            // The flag is set even when no handler is attached, and exceptions from handlers are
            // swallowed so a failing subscriber never breaks the setter.
            this.PropertyHasChanged = true;
            var eventHandler = this.PropertyChanged;
            if (eventHandler != null)
            {
                try
                {
                    eventHandler(this, new PropertyChangedEventArgs(propertyName));
                }
                catch (Exception)
                {
                }
            }
        }
    }
}
