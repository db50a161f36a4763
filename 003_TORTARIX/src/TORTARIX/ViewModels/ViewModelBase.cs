using System.ComponentModel;
using System.Reflection;

namespace TORTARIX.ViewModels
{
    /// <summary>
    /// Base of the view models: change notification, pending changes and validation.
    /// </summary>
    public abstract class ViewModelBase : INotifyPropertyChanged
    {
        #region Fields

        private bool _hasChanges;

        #endregion

        #region Events

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets whether the last validation found no error.
        /// </summary>
        public bool IsValid { get; set; }

        /// <summary>
        /// Gets or sets whether the validation rules are applied.
        /// </summary>
        public bool NeedValidate { get; set; }

        /// <summary>
        /// Gets or sets whether a property changed since the values were last saved.
        /// </summary>
        public virtual bool HasChanges
        {
            get { return _hasChanges; }
            set { _hasChanges = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Applies the validation rules of every property: <see cref="IsValid"/> is false when one fails.
        /// </summary>
        public virtual void Validate()
        {
            NeedValidate = true;
            IsValid = true;

            IDataErrorInfo dataErrorInfo = this as IDataErrorInfo;
            if (dataErrorInfo == null)
            {
                return;
            }

            foreach (PropertyInfo property in GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (property.GetIndexParameters().Length == 0 && dataErrorInfo[property.Name] != null)
                {
                    IsValid = false;
                }
            }
        }

        /// <summary>
        /// Marks the view model changed and raises <see cref="PropertyChanged"/> for the named property, or for all when the name is null.
        /// </summary>
        /// <param name="propertyName">The name of the property that changed.</param>
        protected void NotifyPropertyChanged(string propertyName)
        {
            HasChanges = true;

            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion
    }
}
