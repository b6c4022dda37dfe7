using System;
using System.Reflection;

namespace SeldeRen.DragDrop.EMailHelper.ViewModels
{
    /// <summary>
    /// View-Model-Class for the <see cref="Controls.AboutControl"/>.
    /// </summary>
    public class AboutViewModel : ViewModelBase
    {
        // Private Member
        private Boolean _isVisible;
        private string _licenseInfo;

        /// <summary>
        /// The IsVisible-Binding-Property.
        /// </summary>
        public Boolean IsVisible
        {
            get { return _isVisible; }

            set
            {
                _isVisible = value;

                // Raising the change is what updates a bound view; setting the same value raises
                // it again.
                OnPropertyChanged("IsVisible");
            }
        }

        /// <summary>
        /// The LicenseInfo-Binding-Property.
        /// </summary>
        public string LicenseInfo
        {
            get { return _licenseInfo; }

            set
            {
                _licenseInfo = value;

                OnPropertyChanged("LicenseInfo");
            }
        }

        /// <summary>
        /// These read-only values raise no change notification, since assembly metadata cannot
        /// change at run time.
        /// </summary>
        public string ProductName
        {
            get { return Assembly.GetCustomAttribute<AssemblyProductAttribute>().Product; }
        }

        public string Version
        {
            get { return Assembly.GetName().Version.ToString(); }
        }

        public string Copyright
        {
            get { return Assembly.GetCustomAttribute<AssemblyCopyrightAttribute>().Copyright; }
        }

        /// <summary>
        /// Returns the assembly that defines this class, so the values are this add-in's own,
        /// whichever process loaded it.
        /// </summary>
        private Assembly Assembly
        {
            get { return typeof(AboutViewModel).Assembly; }
        }
    }
}
