namespace SeldeRen.DragDrop.EMailHelper.Commands
{
    /// <summary>
    /// Command-Class for CloseMessage;
    /// </summary>
    public class CloseMessageCommand : RelayCommand
    {
        // Private Member
        private ViewModels.DropViewModel _dropViewModel;


        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="dropViewModel"></param>
        public CloseMessageCommand(ViewModels.DropViewModel dropViewModel)
            : base()
        {
            this.ExecuteProp = x => CloseMessage();
            this.CanExecuteProp = x => CanCloseMessage();


            _dropViewModel = dropViewModel;
        }


        /// <summary>
        /// Closes the MessageBox.
        /// </summary>
        private void CloseMessage()
        {
            _dropViewModel.MessageText = string.Empty;
            _dropViewModel.IsMessageVisible = false;
        }

        /// <summary>
        /// true, if CanCloseMessage.
        /// </summary>
        /// <returns></returns>
        private bool CanCloseMessage()
        {
            return true;
        }
    }
}
