using System;
using SeldeRen.DragDrop.EMailHelper.Commands;

namespace SeldeRen.DragDrop.EMailHelper.ViewModels
{
    /// <summary>
    /// View-Model-Class for the question before the drop window closes.
    /// </summary>
    public class CloseMessageViewModel : ViewModelBase
    {
        // Private Member
        private Boolean _isVisible;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="folderWatcher">The folder watcher that stops with the window.</param>
        public CloseMessageViewModel(FolderWatcher folderWatcher)
        {
            YesCommand = new RelayCommand
            {
                ExecuteProp = x =>
                {
                    folderWatcher.Stop();
                    IsVisible = false;
                    CloseConfirmed?.Invoke(this, EventArgs.Empty);
                }
            };
            NoCommand = new RelayCommand { ExecuteProp = x => IsVisible = false };
        }

        /// <summary>
        /// Raised when the user confirmed that the drop window closes.
        /// </summary>
        public event EventHandler CloseConfirmed;

        /// <summary>
        /// The IsVisible-Binding-Property.
        /// </summary>
        public Boolean IsVisible
        {
            get { return _isVisible; }

            set
            {
                _isVisible = value;

                OnPropertyChanged("IsVisible");
            }
        }

        /// <summary>
        /// Closes the drop window.
        /// </summary>
        public RelayCommand YesCommand { get; private set; }

        /// <summary>
        /// Hides the question, the window stays open.
        /// </summary>
        public RelayCommand NoCommand { get; private set; }
    }
}
