/*
 * Lets the user pick a licence file and passes its path to Licensor.InsertLicenceFile. It then
 * refreshes the about panel's licence text and the IsTrial flag on the shared DropViewModel. The
 * refresh runs on every execution, whether the dialog was cancelled, the file was accepted or it
 * was rejected.
 */
using SeldeRen.DragDrop.EMailHelper.ViewModels;
using Microsoft.Win32;
using System;

namespace SeldeRen.DragDrop.EMailHelper.Commands
{
    public class OpenLicenseDialogCommand : RelayCommand
    {
        DropViewModel _dropViewModel;

        public OpenLicenseDialogCommand(DropViewModel dropViewModel)
        {
            ExecuteProp = (x) => { OpenFileDialog(); };
            CanExecuteProp = (x) =>
            {
                return CanOpenFileDialog();
            };
            _dropViewModel = dropViewModel;
        }

        private void OpenFileDialog()
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Filter = "Licence File(*.lic)|*.lic|All Files(*.*)|*.*";
            // Setting the file name to a wildcard pre-fills the name box with the same pattern as
            // the first filter.
            dlg.FileName = "*.lic";

            if (dlg.ShowDialog() == true)
            {
                if (!Licensor.InsertLicenceFile(dlg.FileName, out string errorMessage, out Exception ex))
                {
                    _dropViewModel.AboutViewModel.IsVisible = false;
                    if (!string.IsNullOrEmpty(errorMessage))
                    {
                        _dropViewModel.MessageText = errorMessage;
                    }
                    // If both an error message and an exception come back, the exception's message
                    // is set last, so it is the one shown.
                    if (ex != null)
                    {
                        _dropViewModel.MessageText = ex.Message;
                    }
                }
            }
            // Outside the dialog branch, so a cancelled dialog still reloads the current licence
            // state.
            _dropViewModel.AboutViewModel.LicenseInfo = Licensor.LicenseInfo(out bool isTrial);
            _dropViewModel.IsTrial = isTrial;
        }

        private bool CanOpenFileDialog()
        {
            return true;
        }
    }
}
