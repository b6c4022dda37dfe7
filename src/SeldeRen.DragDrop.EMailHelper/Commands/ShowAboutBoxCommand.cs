/*
 * Makes the about panel visible by setting AboutViewModel.IsVisible on the shared DropViewModel,
 * and can always execute. The help and licence commands set the same flag back to false when they
 * show a message.
 */
using SeldeRen.DragDrop.EMailHelper.ViewModels;

namespace SeldeRen.DragDrop.EMailHelper.Commands
{
    public class ShowAboutBoxCommand : RelayCommand
    {
        DropViewModel _dropViewModel;

        public ShowAboutBoxCommand(DropViewModel dropViewModel)
        {
            ExecuteProp = (x) => { ShowAboutBox(); };
            CanExecuteProp = (x) =>
            {
                return CanShowAboutBox();
            };
            _dropViewModel = dropViewModel;
        }

        private void ShowAboutBox()
        {
            _dropViewModel.AboutViewModel.IsVisible = true;
        }

        private bool CanShowAboutBox()
        {
            return true;
        }
    }
}
