/*
 * When run, opens a PDF manual that sits next to the running assembly, and reports any problem
 * through the shared DropViewModel instead of throwing. The constructor points RelayCommand's
 * execute delegate at OpenHelp and its can-execute delegate at CanOpenHelp. Both failure paths
 * hide the about panel and put text into MessageText.
 */
using SeldeRen.DragDrop.EMailHelper.ViewModels;
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;

namespace SeldeRen.DragDrop.EMailHelper.Commands
{
    public class OpenHelpCommand : RelayCommand
    {
        const string HelpFileName = "Drag And Drop Utility-Manual.pdf";
        const string MissingFileInfoText = "Leider fehlt die betreffende Datei an erwarteter Stelle. Bitte kontaktieren Sie den Support unter info@vendor.example";
        DropViewModel _dropViewModel;
        public OpenHelpCommand(DropViewModel dropViewModel)
        {
            _dropViewModel = dropViewModel;
            ExecuteProp = (x) => { OpenHelp(); };
            CanExecuteProp = (x) =>
            {
                return CanOpenHelp();
            };
        }

        private void OpenHelp()
        {
            try
            {
                // Location is the assembly file's full path, so wrapping it in a DirectoryInfo and
                // taking Parent gives the folder that holds the assembly.
                DirectoryInfo di = new DirectoryInfo(Assembly.GetExecutingAssembly().Location);
                string filePath = Path.Combine(di.Parent.FullName, HelpFileName);
                if (File.Exists(filePath))
                {
                    Process.Start(filePath);
                }
                else
                {
                    // A missing manual gets the fixed message from MissingFileInfoText rather than
                    // an exception.
                    _dropViewModel.AboutViewModel.IsVisible = false;
                    _dropViewModel.MessageText = MissingFileInfoText;
                }
            }
            catch (Exception ex)
            {
                // Any exception, including one from Process.Start or the path calls above, is
                // shown by its Message text and not rethrown.
                _dropViewModel.AboutViewModel.IsVisible = false;
                _dropViewModel.MessageText = ex.Message;
            }
        }

        private bool CanOpenHelp()
        {
            return true;
        }
    }
}
