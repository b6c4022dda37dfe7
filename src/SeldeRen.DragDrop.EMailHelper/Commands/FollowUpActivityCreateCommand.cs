namespace SeldeRen.DragDrop.EMailHelper.Commands
{
    /// <summary>
    /// Command-Class for FollowUpActivityCreateCommand;
    /// </summary>
    public class FollowUpActivityCreateCommand : RelayCommand
    {
        // Private Member
        private ViewModels.DropViewModel _dropViewModel;


        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="dropViewModel"></param>
        public FollowUpActivityCreateCommand(ViewModels.DropViewModel dropViewModel)
            : base()
        {
            this.ExecuteProp = x => CreateActivity();
            this.CanExecuteProp = x => CanCreateActivity();


            _dropViewModel = dropViewModel;
        }


        /// <summary>
        /// Creates the activity with follow-up.
        /// </summary>
        private void CreateActivity()
        {
            _dropViewModel.InsertActivityCommand.IsFollowUp = true;

            _dropViewModel.InsertActivityCommand.Execute(null);

            //Close popup
            _dropViewModel.IsFollowVisible = false;
        }

        /// <summary>
        /// true, if CanCreateActivity.
        /// </summary>
        /// <returns></returns>
        private bool CanCreateActivity()
        {
            return true;
        }
    }
}
