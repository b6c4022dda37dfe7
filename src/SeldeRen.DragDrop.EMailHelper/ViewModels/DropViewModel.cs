/*
 * Holds the state of the drop window and decides what a drop does. The constructor builds the
 * child view models and commands, passing this view model to each, fills in the licence info and
 * starts the folder watcher. Drop stores the dropped object and, depending on the state of the
 * active tables, shows a message, asks for a follow-up or runs the insert command.
 * InsertWatchFolderFiles goes through that same command instance, which is configured through its
 * IsFollowUp and WatchFolderFiles properties before each Execute.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SeldeRen.DragDrop.EMailHelper.Commands;

namespace SeldeRen.DragDrop.EMailHelper.ViewModels
{
    /// <summary>
    /// View-Model-Class for the <see cref="DropWindow"/>.
    /// </summary>
    public class DropViewModel : ViewModelBase
    {
        // Private Member
        private Boolean _isMessageVisible;
        private Boolean _isTrial;
        private Boolean _isFollowVisible;
        private string _messageText;
        /// <summary>
        /// There is one watcher for the window's lifetime; the same instance goes to
        /// CloseMessageViewModel, whose yes command stops it.
        /// </summary>
        private FolderWatcher _folderWatcher;

        /// <summary>
        /// Constructor: reads the licence state and starts watching the watch folder.
        /// </summary>
        public DropViewModel()
        {
            AboutViewModel = new AboutViewModel();
            PopupViewModel = new PopupViewModel(this);
            _folderWatcher = new FolderWatcher(this);
            // The watcher is created first because CloseMessageViewModel needs it.
            CloseMessageViewModel = new CloseMessageViewModel(_folderWatcher);

            // Drop and InsertWatchFolderFiles both reuse this single insert command instance.
            InsertActivityCommand = new InsertActivityCommand(this) { IsInput = true };
            FollowUpActivityCreateCommand = new FollowUpActivityCreateCommand(this);
            NoFollowUpActivityCreateCommand = new NoFollowUpActivityCreateCommand(this);
            CloseMessageCommand = new CloseMessageCommand(this);
            ShowAboutBoxCommand = new ShowAboutBoxCommand(this);
            CloseAboutBoxCommand = new CloseAboutBoxCommand(this);
            OpenHelpCommand = new OpenHelpCommand(this);
            OpenLicenseDialogCommand = new OpenLicenseDialogCommand(this);

            // LicenseInfo returns the text for the about box and, through the out parameter,
            // whether a trial is running, which IsTrial then publishes to the view.
            AboutViewModel.LicenseInfo = Licensor.LicenseInfo(out bool isTrial);
            IsTrial = isTrial;

            // The watcher is started last, so every command and child view model exists before the
            // watcher can reach anything through this view model.
            _folderWatcher.Start();
        }

        public AboutViewModel AboutViewModel { get; private set; }

        public PopupViewModel PopupViewModel { get; private set; }

        public CloseMessageViewModel CloseMessageViewModel { get; private set; }

        public InsertActivityCommand InsertActivityCommand { get; private set; }

        public FollowUpActivityCreateCommand FollowUpActivityCreateCommand { get; private set; }

        public NoFollowUpActivityCreateCommand NoFollowUpActivityCreateCommand { get; private set; }

        public CloseMessageCommand CloseMessageCommand { get; private set; }

        public ShowAboutBoxCommand ShowAboutBoxCommand { get; private set; }

        public CloseAboutBoxCommand CloseAboutBoxCommand { get; private set; }

        public OpenHelpCommand OpenHelpCommand { get; private set; }

        public OpenLicenseDialogCommand OpenLicenseDialogCommand { get; private set; }

        /// <summary>
        /// The object dropped last onto the drop window.
        /// </summary>
        public DroppedObject DroppedObject { get; set; }

        /// <summary>
        /// The MessageText-Binding-Property: a text shows the message area.
        /// </summary>
        public string MessageText
        {
            get { return _messageText; }

            set
            {
                _messageText = value;
                // Setting the text also drives visibility: null or "" hides the message area, and
                // any other text shows it.
                IsMessageVisible = !String.IsNullOrEmpty(value);

                OnPropertyChanged("MessageText");
            }
        }

        /// <summary>
        /// The IsMessageVisible-Binding-Property.
        /// </summary>
        public Boolean IsMessageVisible
        {
            get { return _isMessageVisible; }

            set
            {
                _isMessageVisible = value;

                OnPropertyChanged("IsMessageVisible");
            }
        }

        /// <summary>
        /// The IsTrial-Binding-Property.
        /// </summary>
        public Boolean IsTrial
        {
            get { return _isTrial; }

            set
            {
                _isTrial = value;

                OnPropertyChanged("IsTrial");
            }
        }

        /// <summary>
        /// The IsFollowVisible-Binding-Property: shows the follow-up question.
        /// </summary>
        public Boolean IsFollowVisible
        {
            get { return _isFollowVisible; }

            set
            {
                _isFollowVisible = value;

                OnPropertyChanged("IsFollowVisible");
            }
        }

        /// <summary>
        /// Inserts the dropped object into the active table: an activity table asks for a follow-up first,
        /// a document table inserts at once, any other table gets a message.
        /// </summary>
        /// <param name="droppedObject">The dropped object.</param>
        public void Drop(DroppedObject droppedObject)
        {
            // The object is stored before any branch runs, so it stays available on the view model
            // after Drop returns, for example while the follow-up question is open.
            DroppedObject = droppedObject;
            DatabaseAccessor databaseAccessor = new DatabaseAccessor();
            bool isActivityTable = databaseAccessor.IsActiveTableActivityTable();

            // The master check comes first: without a selected master record nothing is inserted,
            // even into an activity or document table.
            if (databaseAccessor.IsMasterTableEOF())
            {
                MessageText = "In der Tabelle '" + databaseAccessor.ActiveMasterDisplayName + "' ist kein Datensatz ausgewählt."
                    + System.Environment.NewLine + "Es wird kein Datensatz in der gewählten Tabelle angelegt.";
            }
            else if (isActivityTable && !databaseAccessor.IsActiveTableEOF())
            {
                // An activity table with a current record asks about a follow-up, and nothing is
                // inserted here.
                IsFollowVisible = true;
            }
            else if (isActivityTable || databaseAccessor.IsActiveTableDocumentTable())
            {
                // Reached for an activity table whose active table is at EOF, so there is no
                // record to follow up, or for a document table. The document check runs only when
                // the table is not an activity table. IsFollowUp is set explicitly because the
                // command instance is shared.
                InsertActivityCommand.IsFollowUp = false;
                InsertActivityCommand.Execute(null);
            }
            else
            {
                MessageText = "Die gewählte Tabelle ist weder eine Aktivitäten- noch eine Dokumententabelle."
                    + System.Environment.NewLine + "Es wird kein Datensatz in der gewählten Tabelle angelegt.";
            }
        }

        /// <summary>
        /// Inserts the files found in the watch folder.
        /// </summary>
        /// <param name="files">The files of the watch folder.</param>
        public void InsertWatchFolderFiles(List<FileInfo> files)
        {
            // This view model does not clear the files after Execute.
            InsertActivityCommand.WatchFolderFiles = files;
            InsertActivityCommand.Execute(null);
        }
    }
}
