/*
 * Polls a fixed-named folder beside the executing assembly once a second on the dispatcher thread
 * and passes any files found there to the drop view model. Start must be called after construction
 * for polling to begin. Each tick stops the timer, reads the folder and then restarts the timer,
 * so a slow folder read never overlaps the next tick.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Threading;
using System.IO;
using SeldeRen.DragDrop.EMailHelper.Commands;
using SeldeRen.DragDrop.EMailHelper.ViewModels;

namespace SeldeRen.DragDrop.EMailHelper
{
    public class FolderWatcher
    {
        private const string FolderName = "coDDU Watch";

        private DispatcherTimer _timer;
        private DropViewModel _dropViewModel;

        private string AssemblyLocation
        {
            get
            {
                return System.Reflection.Assembly.GetExecutingAssembly().Location;
            }
        }

        /// <summary>
        /// A one-second interval. Tick handlers run on the dispatcher of the thread that creates
        /// this watcher.
        /// </summary>
        public FolderWatcher(DropViewModel dropViewModel)
        {
            _dropViewModel = dropViewModel;
            _timer = new DispatcherTimer();
            _timer.Tick += _timer_Tick;
            _timer.Interval = new TimeSpan(0, 0, 1);
        }

        public void Start()
        {
            _timer.Start(); 
        }

        private void _timer_Tick(object sender, EventArgs e)
        {
            // Returning here, before the timer is stopped, leaves the timer running, so the check
            // repeats every second.
            if (_dropViewModel == null)
            {
                return;
            }

            _timer.Stop(); // Stop timer

            // The DirectoryInfo wraps the assembly file path, so its Parent is the install folder
            // that holds the watch folder.
            DirectoryInfo di = new DirectoryInfo(AssemblyLocation);
            DirectoryInfo watchFolder = new DirectoryInfo(Path.Combine(di.Parent.FullName, FolderName));
            
            if (watchFolder.Exists)
            {
                List<FileInfo> files = watchFolder.GetFiles().ToList();
                if (files != null && files.Count > 0)
                {
                    // The files are neither moved nor deleted here, so they are passed on again on
                    // every tick while they stay in the folder.
                    _dropViewModel.InsertWatchFolderFiles(files);
                }
            }

            _timer.Start();
        }

        public void Stop()
        {
            _timer.Stop();
        }
    }
}
