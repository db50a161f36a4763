/*
 * Backs a data grid of expansion modules, wrapping each ExpansionModuleModel in an
 * ExpansionModulesData row that exposes a quantity as text plus display strings from its metadata.
 * InitExpansionModulesView must run first, because Validate and HasChanges both loop over the rows
 * and would throw on the null collection. Validation and change state are combined across all rows
 * on top of the base view model's own state.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

using TORTARIX.Models;
using TORTARIX.Validators;

namespace TORTARIX.ViewModels
{
    class ExpansionModulesDataGridViewViewModel : ViewModelBase
    {
        #region ExpansionModulesData Class

        /// <summary>
        /// Holds the quantity text apart from the model: the setter never writes it back to
        /// ExpansionModule.Quantity.
        /// </summary>
        public class ExpansionModulesData : ViewModelBase
        {
            public ExpansionModuleModel ExpansionModule { get; private set; }

            public string Quantity
            {
                get
                {
                    return _quantity;
                }
                set
                {
                    if (_quantity != value)
                    {
                        int parsedQuantity;
                        // Text that is not a whole number, such as "12a" or "1.5", clears the
                        // field to empty and still notifies, so a bound cell refreshes; "-3"
                        // parses and is kept.
                        if (int.TryParse(value, out parsedQuantity))
                        {
                            _quantity = value;
                        }
                        else
                        {
                            _quantity = string.Empty;
                        }
                        NotifyPropertyChanged("Quantity");
                    }
                }
            }

            public string LongDescription
            {
                get
                {
                    return string.Format("{0} ({1})", ExpansionModule.MetadataModel.Name, ExpansionModule.MetadataModel.Description);
                }
            }

            public string PartNumber
            {
                get
                {
                    return ExpansionModule.MetadataModel.PartNumber.ToString();
                }
            }

            #region Constructor

            public ExpansionModulesData(ExpansionModuleModel expansionModule)
            {
                ExpansionModule = expansionModule;
                // A zero or negative model quantity leaves the field null, so the grid shows a
                // blank cell instead of "0".
                if (ExpansionModule.Quantity > 0)
                {
                    Quantity = ExpansionModule.Quantity.ToString();
                }
            }

            #endregion Constructor

            #region Private members

            public string _quantity = null;

            #endregion Private members
        }

        #endregion ExpansionModulesData Class

        public override void Validate()
        {
            // The base result is ANDed with each row's result, so one invalid row makes the whole
            // grid invalid.
            base.Validate();

            foreach (var expansionModulesDataGridViewModel in _models)
            {
                expansionModulesDataGridViewModel.Validate();
                IsValid = IsValid && expansionModulesDataGridViewModel.IsValid;
            }
        }


        public override bool HasChanges
        {
            get
            {
                foreach (var expansionModulesDataGridViewModel in _models)
                {
                    // Reading has a side effect: any row's change is ORed into the stored flag,
                    // which then stays set until the setter clears it.
                    base.HasChanges = base.HasChanges || expansionModulesDataGridViewModel.HasChanges;
                }

                return base.HasChanges;
            }
            set
            {
                base.HasChanges = value;
            }
        }

        public ObservableCollection<ExpansionModulesData> ExpansionModulesDataGridViewModels
        {
            get 
            {
                return _models; 
            }
            set 
            {
                if (_models != value)
                {
                    _models = value;
                    NotifyPropertyChanged("ExpansionModulesDataGridViewModels");
                }
            }
        }

        public void InitExpansionModulesView(List<ExpansionModuleModel> models)
        {
            // Going through the property setter replaces any earlier rows and raises a change
            // notification; each Add then notifies through the ObservableCollection.
            ExpansionModulesDataGridViewModels = new ObservableCollection<ExpansionModulesData>();
            if (ExpansionModulesDataGridViewModels != null)
            {
                foreach (var model in models)
                {
                    ExpansionModulesDataGridViewModels.Add(new ExpansionModulesData(model));
                }
            }
        }

        #region Private members

        private ObservableCollection<ExpansionModulesData> _models;

        #endregion Private members
    }
}
