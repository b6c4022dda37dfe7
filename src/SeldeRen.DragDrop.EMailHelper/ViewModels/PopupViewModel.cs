/*
 * Supplies the info popup with the active table's title, its current record, and the parent and
 * top-master records, all read from Server.OrgApplication through a DatabaseAccessor. Opening the
 * popup through PopUpOpen is refused while another overlay of the DropViewModel is visible. Each
 * successful open refreshes every value through SetValues, so the popup shows the state at the
 * moment it opens.
 */
using System;

namespace SeldeRen.DragDrop.EMailHelper.ViewModels
{
    /// <summary>
    /// View-Model-Class for the info popup of the <see cref="DropWindow"/>.
    /// </summary>
    public class PopupViewModel : ViewModelBase
    {
        // Private Member
        private Boolean _popUpOpen;
        private Boolean _isAppropriateTable;
        private Boolean _parentVisible;
        private Boolean _masterVisible;
        private string _tableTitle;
        private string _activeRecord;
        private string _parentRecord;
        private string _masterRecord;
        private ViewModels.DropViewModel _dropViewModel;
        private DatabaseAccessor _dbAccessor;

        /// <summary>
        /// The PopUpOpen-Binding-Property.
        /// </summary>
        public Boolean PopUpOpen
        {
            get { return _popUpOpen; }

            set
            {
                // The value is stored first and then forced back to false if any message, close,
                // about or follow-up view is showing. The change notification is still raised, so
                // a binding that asked for true is reset to false.
                _popUpOpen = value;

                // Do not open pop up together with other windows
                if (_dropViewModel.IsMessageVisible 
                    || _dropViewModel.CloseMessageViewModel.IsVisible 
                    || _dropViewModel.AboutViewModel.IsVisible
                    || _dropViewModel.IsFollowVisible)
                {
                    _popUpOpen = false;
                }

                if (_popUpOpen)
                {
                    // Values are refreshed on every successful open, not on close.
                    SetValues();
                }

                OnPropertyChanged("PopUpOpen");
            }
        }
        
        public Boolean IsAppropriateTable
        {
            get { return _isAppropriateTable; }

            set
            {
                _isAppropriateTable = value;

                OnPropertyChanged("IsAppropriateTable");
            }
        }

        public Boolean ParentVisible
        {
            get { return _parentVisible; }

            set
            {
                _parentVisible = value;

                OnPropertyChanged("ParentVisible");
            }
        }

        
        public Boolean MasterVisible
        {
            get { return _masterVisible; }

            set
            {
                _masterVisible = value;

                OnPropertyChanged("MasterVisible");
            }
        }


        /// <summary>
        /// The TableTitle-Binding-Property.
        /// </summary>
        public string TableTitle
        {
            // The getter ignores _tableTitle and reads the live title each time; the setter only
            // stores the value and raises the change notification.
            get
            {
                return GetActiveTableName();
            }

            set
            {
                _tableTitle = value;

                OnPropertyChanged("TableTitle");
            }
        }

        private string GetActiveTableName()
        {
            // Returns an empty title when there is no application or no active table.
            if(Server.OrgApplication== null || Server.OrgApplication.ActiveTable == null)
            {
                return "";
            }

            return Server.OrgApplication.ActiveTable.Title;
        }
        

        /// <summary>
        /// The ActiveRecord-Binding-Property.
        /// </summary>
        public string ActiveRecord
        {
            get { return _activeRecord; }

            set
            {
                _activeRecord = value;

                OnPropertyChanged("ActiveRecord");
            }
        }

        public string ParentRecord
        {
            get 
            {
                return _parentRecord; 
            }

            set
            {
                _parentRecord = value;

                OnPropertyChanged("ParentRecord");
            }
        }

        public string MasterRecord
        {
            get
            {
                return _masterRecord;
            }

            set
            {
                _masterRecord = value;

                OnPropertyChanged("MasterRecord");
            }
        }

        public PopupViewModel(DropViewModel dropViewModel)
        {
            _dropViewModel = dropViewModel;

            // One accessor is created per view model and reused on every refresh.
            _dbAccessor = new DatabaseAccessor();
        }

        public void SetValues()
        {
            // Without an application or active table, the texts are cleared and the table is
            // marked unsuitable; ParentVisible and MasterVisible keep their previous values.
            if (Server.OrgApplication == null || Server.OrgApplication.ActiveTable == null)
            {
                TableTitle = "";
                ActiveRecord = "";
                ParentRecord = "";
                MasterRecord = "";
                IsAppropriateTable = false;

                return;
            }

            TableTitle = Server.OrgApplication.ActiveTable.Title;
            ActiveRecord = _dbAccessor.GetItemExpressionEvaluation(Server.OrgApplication.ActiveTable);

            // Only activity tables and document tables count as suitable targets.
            if (!_dbAccessor.IsActiveTableActivityTable() 
                && !_dbAccessor.IsActiveTableDocumentTable())
            {
                IsAppropriateTable = false;
            }
            else
            {
                IsAppropriateTable = true;
            }

            // A parent line appears only when the active table has an ActiveMaster. The top table
            // is found separately through the PrimaryMaster chain.
            if(Server.OrgApplication.ActiveTable.ActiveMaster != null)
            {
                ParentRecord =  _dbAccessor.GetItemExpressionEvaluation(Server.OrgApplication.ActiveTable.ActiveMaster);
                ParentVisible = true;

                orgAnice.Interop.DbServer.Table topTable = FindTopTable(Server.OrgApplication.ActiveTable);

                MasterRecord = _dbAccessor.GetItemExpressionEvaluation(topTable);

                // The master line is hidden when its text equals the parent's, so the same record
                // text is not shown twice.
                if (MasterRecord == ParentRecord)
                {
                    MasterVisible = false;
                }
                else
                {
                    MasterVisible = true;
                }
            }
            else
            {
                MasterVisible = false;
                ParentVisible = false;
            }
        }

        private orgAnice.Interop.DbServer.Table FindTopTable(orgAnice.Interop.DbServer.Table table)
        {
            // Follows PrimaryMaster until it is null. A table with no primary master returns
            // itself, and a chain A → B → C returns C.
            if (table.PrimaryMaster != null)
            {
                return FindTopTable(table.PrimaryMaster);
            }

            return table;
        }

    }
}
