using System.Collections.Generic;
using System.Collections.ObjectModel;
using TORTARIX.Models;
using TORTARIX.Repository;

namespace TORTARIX.ViewModels
{
    /// <summary>
    /// The view model of the product line step of the new plan wizard.
    /// </summary>
    public class SelectProductLineViewModel : ViewModelBase
    {
        #region Constants

        public const string SelectedProductLinePropName = "SelectedProductLine";

        #endregion

        #region Fields

        private readonly ObservableCollection<ProductLineModel> _productLines = new ObservableCollection<ProductLineModel>();
        private ProductLineModel _selectedProductLine;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the product lines that match the plan.
        /// </summary>
        public ObservableCollection<ProductLineModel> ProductLines
        {
            get { return _productLines; }
        }

        /// <summary>
        /// Gets or sets the product line chosen; it is the plan's choice.
        /// </summary>
        public ProductLineModel SelectedProductLine
        {
            get { return _selectedProductLine; }
            set
            {
                if (_selectedProductLine != value)
                {
                    _selectedProductLine = value;
                    AppRepository.Instance.NewPlanModel.SelectedProductLine = value;
                    NotifyPropertyChanged(SelectedProductLinePropName);
                }
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Shows the product lines to choose from; a choice no longer among them is dropped.
        /// </summary>
        public void AttachSource(IEnumerable<ProductLineModel> productLines)
        {
            _productLines.Clear();
            foreach (ProductLineModel productLine in productLines)
            {
                _productLines.Add(productLine);
            }

            if (!_productLines.Contains(SelectedProductLine))
            {
                SelectedProductLine = null;
            }
        }

        #endregion
    }
}
