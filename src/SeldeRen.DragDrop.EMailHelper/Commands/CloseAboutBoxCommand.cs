namespace SeldeRen.DragDrop.EMailHelper.Commands
{
    /// <summary>
    /// Command-Class for CloseAboutBox;
    /// </summary>
    public class CloseAboutBoxCommand : RelayCommand
    {
        // Private Member
        private ViewModels.DropViewModel _dropViewModel;


        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="dropViewModel"></param>
        public CloseAboutBoxCommand(ViewModels.DropViewModel dropViewModel)
            : base()
        {
            this.ExecuteProp = x => CloseAboutBox();
            this.CanExecuteProp = x => CanCloseAboutBox();

            _dropViewModel = dropViewModel;
        }


        /// <summary>
        /// Closes the AboutBox.
        /// </summary>
        private void CloseAboutBox()
        {
            _dropViewModel.AboutViewModel.IsVisible = false;
        }

        /// <summary>
        /// true, if CanCloseAboutBox.
        /// </summary>
        /// <returns></returns>
        private bool CanCloseAboutBox()
        {
            return true;
        }
    }
}
