/*
 * Runs a five-step wizard that builds a new plan. It creates a fresh NewPlanModel in
 * AppRepository, keeps one instance of each step control, and swaps them into TabHolder as the
 * user presses Next or Back. LoadTab is the only place that moves _currentIndex. The button
 * handlers first copy that index into _previousIndex, and LoadTab uses it to pick the step to
 * leave and, after the flow step, whether to skip ahead. Model property and collection events
 * re-run the Next-button check of the step that edits that data. Next on the last step copies the
 * chosen models and product line into AppRepository and raises NewPlanComplete.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using TORTARIX.Repository;
using TORTARIX.ViewModels;

namespace TORTARIX.Views.NewPlan {
    public partial class NewPlanContainer : UserControl {
        #region Private Members
        const String ClassName                          = "NewPlanContainer";
        const String NameSpace                          = "TORTARIX.Views.NewPlan";
        /// <summary>
        /// Grid cell of TabHolder in which every step control is placed.
        /// </summary>
        private const Int32 GridRow                     = 0;
        private const Int32 GridColumn                  = 1;

        /// <summary>
        /// One control per step, created once in the constructor and reused, so values entered on a
        /// step are still there when the user returns to it.
        /// </summary>
        SelectRegion        _selectRegionControl;
        SelectFlow          _selectFlowControl;
        SelectDeviceParameters _selectDeviceParametersControl;
        SelectNetworkSize   _selectNetworkSizeControl;
        SelectProductLine   _selectProductLineControl;

        /// <summary>
        /// _currentIndex is the step on screen, 1 to 5, and is 0 only before the first LoadTab;
        /// _previousIndex is the step being left, set by the button handlers just before LoadTab.
        /// </summary>
        Int32               _currentIndex       = 0;
        Int32               _previousIndex      = 0;

        TORTARIX.Models.NewPlanModel _newPlanModel;
        /// <summary>
        /// Product lines matching the model, refreshed by Next on steps 3 and 4 and when step 5
        /// loads; SelectProductLine reads it to build the selected models.
        /// </summary>
        List<TORTARIX.Models.FilteredProductLine> _filteredProductLines;
        #endregion

        #region Public Event Members
        /// <summary>
        /// Set to true only by SelectProductLine, when the wizard finishes.
        /// </summary>
        public bool IsPlanCompleted { get; private set; }
        public EventHandler NewPlanComplete;                             
        #endregion

        #region Constructor
        public NewPlanContainer() {
            // Required to initialize variables
            InitializeComponent();

            // Event handlers
            Unloaded    += NewPlanContainer_Unloaded;
            // Initialize the NewPlanDataModel in AppRepository once for new plan creation
            AppRepository.Instance.NewPlanModel = new TORTARIX.Models.NewPlanModel();
            _newPlanModel = AppRepository.Instance.NewPlanModel;
            // These handlers let edits made on any step re-evaluate the Next button; they are
            // detached again on Unloaded.
            _newPlanModel.PropertyChanged += NewPlanModel_PropertyChanged;
            _newPlanModel.SelectedFrequencies.CollectionChanged += SelectedFrequencies_CollectionChanged;
            _newPlanModel.SelectedSlaveInterfaces.CollectionChanged += SelectedSlaveInterfaces_CollectionChanged;
            
            // New instances of each tab for new plan creation wizard
            _selectRegionControl                = new SelectRegion();
            _selectFlowControl                  = new SelectFlow();
            _selectDeviceParametersControl      = new SelectDeviceParameters();
            _selectNetworkSizeControl           = new SelectNetworkSize();
            _selectProductLineControl           = new SelectProductLine();
            
            // With both indexes at 0, LoadTab takes the plain increment path and shows step 1,
            // Select Region.
            LoadTab(true);
        }

        private void NewPlanContainer_Unloaded(object sender, RoutedEventArgs e) {
            // Detaches from the model held by AppRepository so it no longer calls into this
            // control after unloading.
            _newPlanModel.PropertyChanged -= NewPlanModel_PropertyChanged;
            _newPlanModel.SelectedFrequencies.CollectionChanged -= SelectedFrequencies_CollectionChanged;
            _newPlanModel.SelectedSlaveInterfaces.CollectionChanged -= SelectedSlaveInterfaces_CollectionChanged;
        }
        #endregion

        #region Event Handlers

        void NewPlanModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) {
            // Maps each model property to the Next-button check of the step that edits it; other
            // property names are ignored. MinDeviceCount and MaxDeviceCount share one check, which
            // tests only MinDeviceCount.
            switch (e.PropertyName) {
                case "RegionCode":
                    ToggleNextButtonSelectRegionTab();                    
                    break;
                case "FlowBasedOnRegion":
                    ToggleNextButtonSelectFlowTab();
                    break;
                case "SelectedMasterInterface":
                    ToggleNextButtonSelectDeviceParametersTab();
                    break;
                case "MinDeviceCount":
                case "MaxDeviceCount":
                    ToggleNextButtonSelectNetworkSizeTab();
                    break;
                case "SelectedProductLine":
                    ToogleNextButtonSelectProductLineTab();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Adding or removing a frequency or slave interface can complete or break the
        /// device-parameter step, so its check runs again.
        /// </summary>
        void SelectedFrequencies_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e) {
            ToggleNextButtonSelectDeviceParametersTab();
        }

        void SelectedSlaveInterfaces_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e) {
            ToggleNextButtonSelectDeviceParametersTab();
        }

        #endregion

        /// <summary>
        /// Moves from _previousIndex to the next step and shows it. Forward from step 2 jumps to 5
        /// when FlowBasedOnRegion is true and otherwise goes to 3. Back from 5 returns to 2 or 4 by
        /// the same flag. Forward from 5 finishes the wizard instead of changing step. Every other
        /// move is plus or minus one. Example: the region-based flow runs 1, 2, 5, and Back from 5
        /// gives 2.
        /// </summary>
        private void LoadTab(Boolean navigateForward) {
            // Current Tab
            UserControl tab = null;
            Border currentTabBorder = null;
            // The border of the step being left is looked up before _currentIndex changes; for
            // index 0 there is none.
            switch (_previousIndex) {
                case 1: currentTabBorder = TabBorder1; break; // Select Region
                case 2: currentTabBorder = TabBorder2; break; // Select flow 
                case 3: currentTabBorder = TabBorder3; break; // Select Parameters
                case 4: currentTabBorder = TabBorder4; break; // Select Network Size
                case 5: currentTabBorder = TabBorder5; break; // Select Product Line
                default: break;
            }

            if (_previousIndex == 2 && navigateForward != false) { // User selected different value on SELECT FLOW (remember last selection for device, bac, mstp, etc)
                if (_newPlanModel.FlowBasedOnRegion == true) {
                    _currentIndex = 5;
                }
                else {
                    _currentIndex = 3; // Continue to select parameters
                }
            }
            else if (_previousIndex == 5) {
                if (navigateForward) {                                                    
                    SelectProductLine();                                  
                    // Returns before any tab switch, so step 5 stays on screen and its header
                    // stays highlighted.
                    return;
                }
                else {
                    if (_newPlanModel.FlowBasedOnRegion == true) {
                        _currentIndex = 2;
                    }
                    else {
                        _currentIndex = 4;
                    }
                }
            } else {
                if (navigateForward) {
                    _currentIndex++;
                } else {
                    _currentIndex--;
                }
            }

            // Next Tab
            if (currentTabBorder != null) {
                // Resets the header of the step being left to the normal brush; the new step's
                // header gets the pressed brush below.
                currentTabBorder.Background = Application.Current.Resources["DefaultNormalBackgroundBrush"] as System.Windows.Media.Brush;
            }

            Border nextTabBorder = null;
            switch (_currentIndex) {
                case 1: nextTabBorder = TabBorder1; tab = _selectRegionControl; ToggleNextButtonSelectRegionTab(); break; // Select Region
                case 2: nextTabBorder = TabBorder2; tab = _selectFlowControl; ToggleNextButtonSelectFlowTab(); break; // Select Mode of Operation
                // Before the device-parameter step is shown, its view model's
                // ToggleOperatingFrequency is called, then Next is checked against the current
                // model.
                case 3: nextTabBorder = TabBorder3; tab = _selectDeviceParametersControl; (_selectDeviceParametersControl.DataContext as SelectDeviceParametersViewModel).ToggleOperatingFrequency(); ToggleNextButtonSelectDeviceParametersTab(); break; // Select Parameters  
                case 4: nextTabBorder = TabBorder4; tab = _selectNetworkSizeControl; ToggleNextButtonSelectNetworkSizeTab(); break; // Select Network Size
                case 5: // Select Product Line
                    nextTabBorder = TabBorder5;
                    tab = _selectProductLineControl;
                    // The list is recomputed here because the region-based path reaches step 5
                    // without the filtering done by Next on steps 3 and 4.
                    _filteredProductLines = Helpers.CommonHelper.FilterProductLine(_newPlanModel, true);
                    (_selectProductLineControl.DataContext as SelectProductLineViewModel).AttachSource(_filteredProductLines.Select(f => f.ProductLine));
                    ToogleNextButtonSelectProductLineTab();
                    break;
                default: break;
            }
            // Runs after _currentIndex is final, so the label shows, for example, 3/5, or the
            // finish text on step 5.
            ToggleNavigateNextText();

            if (nextTabBorder != null) {
                nextTabBorder.Background = Application.Current.Resources["DefaultPressedBackgroundBrush"] as System.Windows.Media.Brush;
            }

            // Back is disabled only on step 1.
            NavigateBackImageTextButton.IsEnabled = _currentIndex == 1 ? false : true;

            // Only one step control sits in TabHolder at a time; clearing first keeps a reused
            // control from being added twice.
            TabHolder.Children.Clear();
            Grid.SetRow(tab, GridRow);
            Grid.SetColumn(tab, GridColumn);
            TabHolder.Children.Add(tab);
        }

        private void SelectProductLine() {
            // SelectedModels is cleared and refilled from the helper's dictionary, so models from
            // an earlier run are not kept.
            AppRepository.Instance.SelectedModels.Clear();
            Dictionary<String, TORTARIX.Models.ModelMetadataModel> selectedModels = Helpers.CommonHelper.SelectProductLine(_newPlanModel, _filteredProductLines);
            foreach(KeyValuePair<String, TORTARIX.Models.ModelMetadataModel> model in selectedModels) {
                AppRepository.Instance.SelectedModels.Add(model.Key, model.Value);
            }
            AppRepository.Instance.SelectedProductLine = _newPlanModel.SelectedProductLine;
            IsPlanCompleted = true;

            (App.Current.MainWindow as MainWindow).LocationMapControl.devicesGrid.ChangeSource();
            // An unsaved project gets the untitled file name, and an existing name is kept.
            if (AppRepository.Instance.ProjectInfo.FileName == null) {
                AppRepository.Instance.ProjectInfo.FileName = TORTARIX.Resources.AppResource.CurrentProjectFileNameUntitled;
            }
            // Raised last, after the repository holds the plan's models, product line and file
            // name.
            NewPlanComplete(this, new EventArgs());
        }

        #region Tab Handling

        /// <summary>
        /// Next needs a region code.
        /// </summary>
        private void ToggleNextButtonSelectRegionTab() {
            if (_newPlanModel.RegionCode == null) {
                NavigateNextImageTextButton.IsEnabled = false;
            }
            else {
                NavigateNextImageTextButton.IsEnabled = true;
            }
        }

        private void ToggleNextButtonSelectFlowTab() {
            // FlowBasedOnRegion is a nullable flag. Next is enabled once either value is chosen,
            // and that value then decides the route in LoadTab.
            if (_newPlanModel.FlowBasedOnRegion.HasValue) {
                NavigateNextImageTextButton.IsEnabled = true;
            }
            else {
                NavigateNextImageTextButton.IsEnabled = false;
            }
        }

        private void ToggleNextButtonSelectDeviceParametersTab() {
            // All three are required: a master interface, at least one frequency and at least one
            // slave interface.
            if (_newPlanModel.SelectedMasterInterface != null && _newPlanModel.SelectedFrequencies.Count > 0 && _newPlanModel.SelectedSlaveInterfaces.Count > 0) {
                NavigateNextImageTextButton.IsEnabled = true;
            }
            else {
                NavigateNextImageTextButton.IsEnabled = false;
            }
        }

        private void ToggleNextButtonSelectNetworkSizeTab() {
            // Only MinDeviceCount is tested, and any value above 0 enables Next.
            if (_newPlanModel.MinDeviceCount > 0) {
                NavigateNextImageTextButton.IsEnabled = true;
            }
            else {
                NavigateNextImageTextButton.IsEnabled = false;
            }
        }

        private void ToogleNextButtonSelectProductLineTab() {
            // Next, which shows the finish text on this step, needs a product line.
            if (_newPlanModel.SelectedProductLine == null) {
                NavigateNextImageTextButton.IsEnabled = false;
            }
            else {
                NavigateNextImageTextButton.IsEnabled = true;
            }
        }

        private void ToggleNavigateNextText() {
            // Change Next to Finish at the last tab
            if (_currentIndex == 5) {
                NavigateNextImageTextButton.Content = TORTARIX.Resources.AppResource.NewPlanContainerNavigateNextImageTextButtonFinish;
            }
            else {
                // The resource string is formatted with the step position, so step 2 gives 2/5.
                NavigateNextImageTextButton.Content = String.Format(TORTARIX.Resources.AppResource.NewPlanContainerNavigateNextImageTextButton, _currentIndex + "/5");
            }
        }

        #endregion
       
        #region Button Events

        private void NavigateNextImageTextButton_Click(object sender, RoutedEventArgs args) {
            // Steps 3 and 4 filter product lines before moving on. If none match, a message naming
            // the selected region is shown and the step stays put. Step 3 passes false and step 4
            // passes true to FilterProductLine.
            if (_currentIndex == 3) {
                _filteredProductLines = Helpers.CommonHelper.FilterProductLine(_newPlanModel, false);

                if (_filteredProductLines.Count() == 0) {
                    Helpers.CommonHelper.ShowMessage(String.Format(TORTARIX.Resources.AppResource.NewPlanContainerProductLineNotMatchParameterMessage, MetadataRepository.Instance.RegionDictionary[_newPlanModel.RegionCode].RegionName));
                    return;
                }
                // _previousIndex must be set before LoadTab, because LoadTab routes from it.
                _previousIndex = _currentIndex;
                LoadTab(true);
            }
            else if (_currentIndex == 4) {
                _filteredProductLines = Helpers.CommonHelper.FilterProductLine(_newPlanModel, true);

                if (_filteredProductLines.Count() == 0) {
                    Helpers.CommonHelper.ShowMessage(String.Format(TORTARIX.Resources.AppResource.NewPlanContainerProductLineNotMatchParameterMessage, MetadataRepository.Instance.RegionDictionary[_newPlanModel.RegionCode].RegionName));
                    return;
                }

                _previousIndex = _currentIndex;
                LoadTab(true);

            }
            else {              
                _previousIndex = _currentIndex;
                LoadTab(true);
            }
        }

        private void NavigateBackImageTextButton_Click(object sender, RoutedEventArgs args) {
            // Back uses the same index handoff, with navigateForward false.
            _previousIndex = _currentIndex;
            LoadTab(false);
        }

        /// <summary>
        /// Closes the StartupWindow held by the main window.
        /// </summary>
        private void CloseImageButton_Click(object sender, RoutedEventArgs args) {
            (App.Current.MainWindow as MainWindow).StartupWindow.Close();
        }
        #endregion
    }
}
