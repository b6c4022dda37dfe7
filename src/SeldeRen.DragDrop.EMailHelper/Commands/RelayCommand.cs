using System;
using System.Windows.Input;

namespace SeldeRen.DragDrop.EMailHelper.Commands
{
    /// <summary>
    /// Command that relays Execute and CanExecute to the delegates set by its subclasses.
    /// </summary>
    public class RelayCommand : ICommand
    {
        /// <summary>
        /// Called by <see cref="Execute"/>.
        /// </summary>
        public Action<object> ExecuteProp { get; set; }

        /// <summary>
        /// Called by <see cref="CanExecute"/>.
        /// </summary>
        public Func<object, bool> CanExecuteProp { get; set; }

        /// <summary>
        /// Raised when WPF suggests that CanExecute may have changed.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter)
        {
            return CanExecuteProp == null || CanExecuteProp(parameter);
        }

        public void Execute(object parameter)
        {
            ExecuteProp(parameter);
        }
    }
}
