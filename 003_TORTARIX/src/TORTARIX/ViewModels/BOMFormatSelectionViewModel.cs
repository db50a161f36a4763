/*
 * Backs a dialog for choosing an export format from two combo entries. The first entry is
 * preselected. OK maps the choice to a stored value, sets IsOk and closes the main window's
 * BOMChildWindow. Cancel closes the same window with IsOk still false. After closing, the caller
 * reads IsOk and SelectedItem.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using TORTARIX.Command;
using TORTARIX.Resources;

namespace TORTARIX.ViewModels
{
    class BOMFormatSelectionViewModel : ViewModelBase
    {
        public bool IsCancel { get; set; }
        public bool IsOk { get; set; }
        List<string> _comboItems = new List<string>();
        public List<string> ComboItems
        {
            get { return _comboItems; }
        }

        /// <summary>
        /// The string equals the name of the SelectedItem property.
        /// </summary>
        public const string SelectedFormatPropName = "SelectedItem";
        // get or set selected format type
        string _selectedItem;
        public string SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                _selectedItem = value;
            }
        }

        /// <summary>
        /// IsOk starts false, so the dialog counts as cancelled unless OK runs. Both commands can
        /// always execute.
        /// </summary>
        public BOMFormatSelectionViewModel()
        {
            IsOk = false;
            IsCancel = true;
            _comboItems.Add("CSV Files (*.csv)");
            _comboItems.Add("Other");
            SelectedItem = _comboItems.First();
        }

        ICommand _oKCommand;
        public ICommand OKCommand
        {
            get
            {
                if (_oKCommand == null)
                {
                    _oKCommand = new RelayCommand(param => OK(), (param) => true);
                }
                return _oKCommand;
            }
        }

        /// <summary>
        /// After OK runs, SelectedItem holds AppResource.CSVFile in place of the CSV display text;
        /// any other choice becomes "Other". The backing field is written directly, and IsOk is set
        /// before Close so that Close knows the dialog was accepted.
        /// </summary>
        private void OK()
        {
            Validate();
            if (SelectedItem.Contains("CSV Files (*.csv)"))
            {
                _selectedItem = AppResource.CSVFile;
            }
            else
            {
                _selectedItem = "Other";
            }
            IsOk = true;
            Close();
        }

        public Action OnCancel { get; set; }
        ICommand _cancelCommand;
        public ICommand CancelCommand
        {
            get
            {
                if (_cancelCommand == null)
                {
                    _cancelCommand = new RelayCommand(param => Close(), (param) => true);
                }
                return _cancelCommand;
            }
        }

        /// <summary>
        /// OK and Cancel both close through this method, and it marks the dialog as cancelled only
        /// when IsOk was never set.
        /// </summary>
        private void Close()
        {
            if (!IsOk) {
                IsCancel = true;
            }

            (App.Current.MainWindow as MainWindow).BOMChildWindow.Close();
        }
    }
}
